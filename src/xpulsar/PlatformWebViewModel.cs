/*
 * Backs a hybrid web view that shows a local document. Load turns the path into a local URL, or
 * into an inline HTML page when no URL results. The Jsapi bridge is created on first use, and its
 * exit action raises CloseWebPageEvent. InitializeBridge attaches the bridge and, when the
 * development server is enabled for this DocId, sends the page there after the first load. Cleanup
 * deletes the file only if the caller requested it, and disposal releases the bridge.
 */
using Xamarin.Forms;
using xpulsar.Windows.Shared;
using System;
using System.Threading.Tasks;
using xpulsar.Util;

namespace xpulsar
{
    class PlatformWebViewModel: DisposableObservable, IPlatformWebViewModel
    {
        public static readonly string DevelopmentServerUrl = "http://127.0.0.1:3002";
        public event EventHandler CloseWebPageEvent;

        private string _initialPath;
        private JSAPI _jsapi;

        private string QueryString { get; set; }
        public bool IsHTML { get; set; }
        public bool CleanupNeeded { get; private set; }
        public string DocId { get; private set; }
        /// <summary>
        /// The setter recomputes IsHTML on every assignment, so the flag always matches the current
        /// path. The constructor assigns through this property for the same reason.
        /// </summary>
        public string InitialPath
        {
            get { return _initialPath; }
            set
            {
                _initialPath = value;
                this.IsHTML = DocumentUtil.isHTMLFile(_initialPath);
            }
        }
        /// <summary>
        /// Created on first access, not in the constructor. SfSub is taken from the session current
        /// at that moment. After ManagedDispose clears the field, the next access builds a new
        /// bridge.
        /// </summary>
        public JSAPI Jsapi
        {
            get
            {
                if (this._jsapi == null)
                {
                    this._jsapi = new JSAPI();
                    this._jsapi.SfSub = App.currentSession.SfSub;
                    this._jsapi.ExitWebViewAction = () => {
                        this.CloseWebPageEvent?.Invoke(this, new EventArgs());
                    };
                }
                return this._jsapi;
            }
        }
        /// <summary>
        /// Reading Serializer creates the bridge if it does not exist yet.
        /// </summary>
        public IJsonSerializer Serializer { get => Jsapi.Serializer; }

        public bool DevelopmentServerEnabled { get; }

        public PlatformWebViewModel(string resourcePath, string queryString = null, bool shouldCleanupFile = false, string docId = null)
        {
            this.InitialPath = resourcePath;
            this.CleanupNeeded = shouldCleanupFile;
            this.QueryString = queryString;
            this.DocId = docId;
            // Read once per instance, so changing the setting later does not affect a view model
            // that already exists.
            this.DevelopmentServerEnabled = Setting.Instance.JSDevelopmentServerEnabledForDocId(docId);
        }
        public override void ManagedDispose()
        {
            if(this._jsapi != null)
            {
                this._jsapi.Dispose();
                this._jsapi = null;
            }
        }

        /// <summary>
        /// Looks up the file by the current InitialPath. Nothing happens if cleanup was not
        /// requested or no file is found.
        /// </summary>
        public async Task Cleanup()
        {
            if (this.CleanupNeeded) {
                IPulsarFile file = await FileUtil.GetFileFromPathAsync(this.InitialPath);
                if (file != null)
                {
                    await file.DeleteAsync();
                }
            }
        }
        public async Task<WebViewSource> Load(string path = null)
        {
            // A path argument is used for this load only: InitialPath and IsHTML keep their
            // values.
            var loadPath = path ?? this.InitialPath;            
            string htmlFilePath = await DocumentUtil.resolveDocFilePath(loadPath);
            string htmlURLPath = await FileUtil.GetLocalURLFromPathAsync(htmlFilePath);
            // QueryString is appended with no separator, so it must already start with whatever
            // the URL needs, such as '?'.
            htmlURLPath = this.QueryString == null ? htmlURLPath : htmlURLPath + this.QueryString;
            if (string.IsNullOrEmpty(htmlURLPath))
            {
                // In String.Format the doubled braces are literal CSS braces, and {0} is the only
                // placeholder. For a path such as docs/a.png, the page shows that path text
                // centred in a full-size table.
                return new HtmlWebViewSource
                {
                    Html = String.Format(@"<!DOCTYPE html>
                                                    <html style='height:100%; margin:0; padding:0'>
                                                        <style>
                                                            html,body{{margin:0;padding:0; height:100%; max-height:100%; overflow:hidden;}}
                                                            table{{height:100%; width:100%}}
                                                            td{{max-width:100%; max-height:100%; vertical-align:middle; text-align:center}}
                                                            img{{max-width:100%; max-height:100%; border:3px solid black;}}
                                                        </style>
                                                        <body>
                                                            <table>
                                                                <tr>
                                                                    <td>
                                                                        {0}
                                                                    </td>
                                                                </tr>
                                                            </table>
                                                        </body>
                                                    </html>", loadPath),
                };
            }

            return new UrlWebViewSource()
            {
                Url = htmlURLPath,
            };
        }
        /// <summary>
        /// The bridge is set up before the redirect handler is attached.
        /// </summary>
        public async Task InitializeBridge(HybridWebView webView)
        {
            await this.Jsapi.InitializeBridge(webView);
            if (DevelopmentServerEnabled)
            {
                // The handler is declared null first so the lambda can refer to itself and
                // unsubscribe on its first run. Otherwise the load caused by the redirect would
                // raise LoadFinished again and redirect repeatedly.
                EventHandler loadFinished = null;
                loadFinished = (object sender, EventArgs e) => {
                    var webview = sender as HybridWebView;
                    webview.LoadFinished -= loadFinished;
                    var devUrl = this.QueryString == null ? PlatformWebViewModel.DevelopmentServerUrl : PlatformWebViewModel.DevelopmentServerUrl + this.QueryString;
                    log.Warn("Routing request for DocId " + this.DocId + " to alternate server : " + devUrl);
                    webview.InjectJavaScript("window.location = '" + devUrl + "';");
                };
                webView.LoadFinished += loadFinished;
            }
        }
        
    }
}
