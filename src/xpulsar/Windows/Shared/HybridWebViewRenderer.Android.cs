/*
 * Renders a HybridWebView element as an Android WebView with JavaScript and DOM storage on, and
 * carries calls between page script and .NET in both directions. OnElementChanged builds the
 * native view once and attaches Client, ChromeClient and a Xamarin bridge object. Bind then gives
 * the element delegates that send script injection and content loading back to this renderer. When
 * a page finishes, Client calls back here and a NativeFunc helper is injected, so page script can
 * post JSON messages through Xamarin.call to the element's MessageReceived. EvalJS pairs an
 * injected script with a one-shot handler that the bridge's nativeJSResult fires, and the
 * element's print and PDF events go to the system print service and to an HTML-to-PDF conversion.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;

using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Runtime;

using xpulsar;
using xpulsar.Windows.Shared;
using Xamarin.Forms.Platform.Android;
using Java.Lang;
using Java.Interop;
using System.Threading.Tasks;
using xpulsar.Droid.Shared;
using Xamarin.Forms;
using xpulsar.Droid;
using Android.App;
using xpulsar.Droid.Renderers;
using Android.Print;
using Resources;

[assembly: ExportRenderer(typeof(HybridWebView), typeof(HybridWebViewRenderer))]

namespace xpulsar.Windows.Shared
{
    public partial class HybridWebViewRenderer : ViewRenderer<HybridWebView, HybridWebViewRenderer.NativeWebView>, IPrintPageSource, IMessageObserver
    {
        /// <summary>
        /// Name of the bridge method that page script calls: the "Xamarin" name given to
        /// AddJavascriptInterface plus the Export("call") method of the Xamarin class, so all three
        /// must stay in step.
        /// </summary>
        const string NativeFuncCall = "Xamarin.call";

        /// <summary>
        /// Optional factories that let other code supply its own Client or ChromeClient; when null,
        /// the default classes are built. Being static, a value set here applies to every renderer
        /// created afterwards.
        /// </summary>
        public static Func<HybridWebViewRenderer, Client> GetWebViewClientDelegate;
        public static Func<HybridWebViewRenderer, ChromeClient> GetWebChromeClientDelegate;

        public HybridWebViewRenderer(Android.Content.Context context) : base(context)
        {
          
        }

        /// <summary>
        /// Keeps the base width but requests zero height, so the surrounding layout, not the web
        /// content, decides how tall the view is.
        /// </summary>
        public override SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
        {
            var sz = base.GetDesiredSize(widthConstraint, heightConstraint);

            sz.Request = new Size(sz.Request.Width, 0);

            return sz;
        }
      
        /// <summary>
        /// Runs when the renderer is attached to an element or moved to another one. The native
        /// view is built only while Control is null, so a renderer reused for a new element keeps
        /// the same WebView and its clients.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<HybridWebView> e)
        {
            base.OnElementChanged(e);


            if (e.NewElement != null)
            {
                // Hooked on every new element; Unbind removes the same handlers from the old
                // element, so each element is subscribed once.
                e.NewElement.PrintRequested += PrintWebContentsToSystem;
                e.NewElement.PdfRequested += PrintPdfContentsToFile;

                if (Control == null)
                {
                    var webView = new NativeWebView(this);

                    webView.Settings.JavaScriptEnabled = true;
                    webView.Settings.DomStorageEnabled = true;

                    // The default true is passed by ref so the setting lookup can overwrite it;
                    // only a false value switches the view to software layer rendering.
                    var accelerated = true;
                    Setting.Instance.GetBoolSetting(Setting.kPulsarSettingAndroidWebViewAcceleration, ref accelerated);
                    if (!accelerated)
                    {
                        webView.SetLayerType(LayerType.Software, null);
                    }

                    // Transparent, so whatever is beneath the element shows where the page draws
                    // nothing.
                    webView.SetBackgroundColor(Color.Transparent.ToAndroid());

                    webView.SetWebViewClient(GetWebViewClient());
                    webView.SetWebChromeClient(GetWebChromeClient(this.Context));

                    // Exposes the bridge object to page script as window.Xamarin, which both the
                    // NativeFunc helper and the EvalJS wrapper call into.
                    webView.AddJavascriptInterface(new Xamarin(this), "Xamarin");

                    SetNativeControl(webView);
                    webView.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                }
            }


            // Unbind runs after the native view exists, then Bind wires the current Element and
            // starts loading its Uri or Source; with a null new element only the unbind has an
            // effect.
            Unbind(e.OldElement);
            Bind();
        }


        /// <summary>
        /// Stops any load and unhooks the element before the base disposal, only on explicit
        /// disposal and only while an element is still attached.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                if (Control != null)
                    Control.StopLoading();

                Unbind(Element);
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Called once a print job finishes: turns on overview mode and forces a layout so the
        /// WebView redraws. The layout is queued to the main thread, so the print service is
        /// disposed before that layout runs.
        /// </summary>
        private void RedrawWebviewContent(PrintService ps)
        {
            var webView = Control;

            Device.BeginInvokeOnMainThread(() =>
            {
                webView.Settings.LoadWithOverviewMode = true;
                webView.ForceLayout();
            });
            ps?.Dispose();
        }

        /// <summary>
        /// Handles PrintRequested. The job name is the Uri fragment, e.g. a page ending in #report
        /// gives "#report" and message id "PrintService_FINISHED:#report". The subscription is made
        /// before printing starts, and its handler unsubscribes itself first, so it runs once per
        /// job.
        /// </summary>
        async private void PrintWebContentsToSystem(object sender, EventArgs args)
        {
            var webView = Control;
            var uri = this.Element.Uri;
            var jobName = (uri != null) ? uri.Fragment : "Print Web";
            // CreatePrintDocumentAdapter hands the current page content to the Android print
            // framework under the job name.
            var ps = new PrintService(webView.CreatePrintDocumentAdapter(jobName));

            var messageId = $"PrintService_FINISHED:{jobName}";
            this.Subscribe<PrintService>(messageId, (s) =>
            {
                this.Unsubscribe<PrintService>(messageId);
                RedrawWebviewContent(ps);
            });
            await ps.PrintPages(null, jobName, null, 0, int.MaxValue);
        }
        /// <summary>
        /// Handles PdfRequested: serializes the chosen DOM node with its current form state,
        /// converts that HTML to a PDF file and reports the result through OnFileGenerated. If the
        /// native view or the element is gone it only logs a warning and reports nothing.
        /// </summary>
        private void PrintPdfContentsToFile(object sender, PDFEventArgs args)
        {
            var webView = Control;

            if (webView == null)
            {
                log.Warn("HWVR.PrintPDFContentsToFile: null NativeWebView...");
                return;
            }

            var hwv = Element;
            if (hwv == null)
            {
                log.Warn("HWVR.PrintPDFContentsToFile: null HybridWebView...");
                return;
            }
            var uri = hwv.Uri;
            // Default name when args.FileName is null: the Uri fragment, an underscore, the
            // 14-digit yyyyMMddHHmmss local time and ".pdf", e.g. "#report_" plus the timestamp;
            // with no Uri the prefix is "Web".
            var momentStr = DateTime.Now.ToString("yyyyMMddHHmmss");
            var filename = args.FileName ??
                (uri != null ?
                    $"{uri.Fragment}_{momentStr}.pdf" :
                    $"Web_{momentStr}.pdf");

            // Serialization keeps attributes, not live property values, so the script first copies
            // each checkbox's checked state, each selected option and each input or textarea value
            // into attributes, then returns the markup of the node's first element child.
            // DocumentNodeToSave is inserted as raw JavaScript, so it must be an expression that
            // yields a node, such as document; braces are doubled because the string is
            // interpolated.
            string htmlText = $@"(function () {{
    /* Handle inputs, textareas, and selects when copying content for use in printing */
    var idoc = {args.DocumentNodeToSave}; 
    var inps = idoc.querySelectorAll('input,textarea,select'); 
    for (var i = 0;i < inps.length;i++) {{ 
        var elem = inps[i];
        if (elem.type === 'checkbox') {{ 
            if (elem.checked) {{
                elem.setAttribute('checked','checked'); 
            }}
            else {{
                elem.removeAttribute('checked');
            }}
        }}
        else if (elem.tagName === 'SELECT') {{ 
            var opts = elem.selectedOptions;
            for (var j = 0;j < opts.length; j++) {{
                var o = opts[j];
                o.setAttribute('selected', true);
            }}
        }}
        else {{ 
            /* regular inputs and textareas */
            elem.setAttribute('value', elem.value); 
        }}
    }}; 
    return new XMLSerializer().serializeToString(idoc.firstElementChild);
}})();";
            // The result arrives through the bridge on a WebView background thread, so the
            // conversion is moved to the main thread.
            EvalJS(htmlText, (htmlResult) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var baseUri = new Uri((hwv.Source as UrlWebViewSource)?.Url ?? hwv.Uri?.AbsoluteUri ?? "file:///android_asset/");
                    var dpUri = new Uri(baseUri, ".");
                    var wtops = new WebToPdfService();
                    if (!wtops.IsAvailable)
                    {
                        log.Error("HTML To PDF conversion not available in this OS version. Consider upgrading.");
                    }
                    wtops.SetPrintOptions(args.PrintOptions);
                    // On error, Result is logged as text and OnFileGenerated gets null; otherwise
                    // Result is passed on as the generated file.
                    var result = await wtops.ToPdfAsync(htmlResult, dpUri.AbsoluteUri, filename);

                    if (result.IsError)
                    {
                        log.Error($"HTML To PDF conversion failure ({result.Result})");
                        hwv.OnFileGenerated(null);
                    }
                    else
                    {
                        hwv.OnFileGenerated(result.Result);
                    }
                });
            });
        }

        /// <summary>
        /// Hands the renderer's own view to the print page source, whatever page number or size is
        /// asked for.
        /// </summary>
        public Task<object> GetPage(uint pageNum, uint pageHeight, uint pageWidth)
        {
            Android.Views.View pageView = this;
            return Task.FromResult<object>(pageView);
        }

        /// <summary>
        /// Virtual so a subclass can replace the client; if the static delegate is set it takes
        /// precedence over new Client(this).
        /// </summary>
        protected virtual Client GetWebViewClient()
        {
            return GetWebViewClientDelegate != null ? GetWebViewClientDelegate(this) : new Client(this);
        }

        protected virtual ChromeClient GetWebChromeClient(Android.Content.Context context)
        {
            return GetWebChromeClientDelegate != null ? GetWebChromeClientDelegate(this) : new ChromeClient(context);
        }

        /// <summary>
        /// Called by Client.OnPageFinished after each load. The helper is injected again every time
        /// because a new page starts with fresh globals; Inject only queues the script, so
        /// OnLoadFinished may run before NativeFunc exists in the page.
        /// </summary>
        void OnPageFinished()
        {
            if (Element == null)
            {
                return;
            }

            Inject(GetFuncScript());

            Element.OnLoadFinished(this, EventArgs.Empty);
        }

        /// <summary>
        /// Single slot for the pending EvalJS callback. The setter wraps the given action so the
        /// slot clears itself after the first call, making each handler one-shot; assigning again
        /// replaces a handler still waiting.
        /// </summary>
        private Action<string> _evalJSResultHandler;
        private Action<string> EvalJSResultHandler
        {
            get
            {
                return _evalJSResultHandler;
            }
            set
            {
                _evalJSResultHandler = (result) => {
                    value?.Invoke(result);
                    _evalJSResultHandler = null;
                };
            }
        }

        /// <summary>
        /// Wraps the expression so its value is sent to window.Xamarin.nativeJSResult, which fires
        /// the stored handler; e.g. "document.title" becomes "var result = document.title;
        /// Xamarin.nativeJSResult(result);". Inject passes no result callback, so values always
        /// come back through the bridge.
        /// </summary>
        private void EvalJS(string jstoeval, Action<string> resultHandler)
        {
            EvalJSResultHandler = resultHandler;

            var script = $@"var result = {jstoeval}; Xamarin.nativeJSResult(result);";

            Inject(script);
        }

        /// <summary>
        /// Builds the script injected after each page load. NativeFunc(action, data, callback)
        /// stores the callback in NativeFuncs under a fresh key and sends {a, d, c} as JSON; the
        /// first call NativeFunc("save", {x:1}, f) sends {"a":"save","d":{"x":1},"c":"cb0"}.
        /// Re-running the script resets CallbackIdx and NativeFuncs, and a page that defines
        /// window.NativeFuncsReady is told NativeFunc can now be used.
        /// </summary>
        string GetFuncScript()
        {
            var script = new System.Text.StringBuilder();

            // create space for callbacks
            script.Append("CallbackIdx = 0;");
            script.Append("NativeFuncs = {};");

            // define NativeFunc call
            script.Append("function NativeFunc(action, data, callback){");
            script.Append("  var callbackIdx = 'cb' + CallbackIdx++;");
            script.Append("  NativeFuncs[callbackIdx] = callback;");
            // Produces Xamarin.call(JSON.stringify(...)), which reaches Xamarin.Call and then
            // Element.MessageReceived.
            script.Append(NativeFuncCall);
            script.Append("(JSON.stringify({ a: action, d: data, c: callbackIdx }));}");

            script.Append(" if (typeof(window.NativeFuncsReady) !== 'undefined') { ");
            script.Append("   window.NativeFuncsReady(); ");
            script.Append(" } ");
            return script.ToString();
        }

        /// <summary>
        /// Gives the element delegates so its script, load-from-content and load-content requests
        /// run in this renderer; when both are set, Uri takes priority over Source.
        /// </summary>
        void Bind()
        {
            if (Element != null)
            {
                Element.JavaScriptLoadRequested = OnInjectRequest;
                Element.LoadFromContentRequested = LoadFromContent;
                Element.LoadContentRequested = LoadContent;

                if (Element.Uri != null)
                {
                    Load(Element.Uri);
                }
                else
                {
                    LoadSource();
                }
            }
        }

        /// <summary>
        /// Load returns early for a null Uri, so clearing Element.Uri leaves the current page in
        /// place.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // A new address (Source as a URL, or LoadFromContent) is loaded.
            if (e.PropertyName == HybridWebView.UriProperty.PropertyName)
            {
                Load(Element.Uri);
            }
        }

        /// <summary>
        /// Reverses Bind and the event hookups of OnElementChanged for an element the renderer is
        /// leaving; a null element is ignored.
        /// </summary>
        void Unbind(HybridWebView oldElement)
        {
            if (oldElement != null)
            {
                oldElement.PrintRequested -= PrintWebContentsToSystem;
                oldElement.PdfRequested -= PrintPdfContentsToFile;
                oldElement.JavaScriptLoadRequested = null;
                oldElement.LoadFromContentRequested = null;
                oldElement.LoadContentRequested = null;
            }
        }

        /// <summary>
        /// HTML source is loaded as data without a base URL; a URL source goes through Load, so
        /// file URLs get the same extension checks, and a URL that new Uri cannot parse throws
        /// here.
        /// </summary>
        void LoadSource()
        {
            var htmlWebViewSource = Element.Source as HtmlWebViewSource;
            if (htmlWebViewSource != null)
            {
                LoadFromString(htmlWebViewSource.Html);
            }
            else
            {
                var urlWebViewSource = Element.Source as UrlWebViewSource;
                if (urlWebViewSource != null)
                {
                    Uri uri = new Uri(urlWebViewSource.Url);
                    Load(uri);
                }
            }
        }

        void OnInjectRequest(object sender, string script)
        {
            Inject(script);
        }



        /// <summary>
        /// All script execution goes through here: it is queued to the main thread, as WebView
        /// calls require, and skipped if the native view is gone by then. Errors are logged instead
        /// of thrown, and the script's own return value is discarded.
        /// </summary>
        private void Inject(string script)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Control != null)
                {
                    try
                    {
                        Control.EvaluateJavascript(script, null);
                    }
                    catch (System.Exception exc1)
                    {
                        log.Error($"Droid HWVR Inject : {exc1.Message}");
                    }
                }
            });
        }

        /// <summary>
        /// Loads a URL into the native view; nothing happens without a URL or a native view.
        /// </summary>
        void Load(Uri uri)
        {
            if (uri == null || Control == null)
            {
                return;
            }

            if (uri.Scheme == Uri.UriSchemeFile)
            {
                // A local file with an extension HandleUnsupportedLocalFileUri rejects has already
                // been launched externally; the top page is then popped instead of loading, the
                // modal stack first, otherwise the navigation stack.
                if (Client.HandleUnsupportedLocalFileUri(uri))
                {
                    Page pg = App.CurrentApp.GetTopPage();
                    if (pg != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (pg.Navigation.ModalStack.Count > 0)
                            {
                                await pg.Navigation.PopModalAsync();
                            }
                            else if (pg.Navigation.NavigationStack.Count > 0)
                            {
                                await pg.Navigation.PopAsync();
                            }
                        });
                    }
                    return;
                }
                // For supported local files this lets script in the page make requests to any
                // origin.
                Control.Settings.AllowUniversalAccessFromFileURLs = true;
            }

            Control.LoadUrl(uri.AbsoluteUri);
        }

        void LoadFromContent(object sender, HybridWebView.LoadContentEventArgs contentArgs)
        {
            var baseUri = new Uri(contentArgs.BaseUri ?? "file:///android_asset/");
            Element.Uri = new Uri(baseUri, contentArgs.Content);
        }

        /// <summary>
        /// Unlike LoadFromContent, Content here is the HTML itself, loaded with BaseUri so its
        /// relative links resolve against that location; Element.Uri is left unchanged.
        /// </summary>
        void LoadContent(object sender, HybridWebView.LoadContentEventArgs contentArgs)
        {
            if (Control == null)
            {
                return;
            }
            string baseUri = contentArgs.BaseUri ?? "file:///android_asset/";
            Control.LoadDataWithBaseURL(baseUri, contentArgs.Content, "text/html", "UTF-8", null);
        }

        /// <summary>
        /// Loads the HTML with no base URL, so relative links in it have nothing to resolve
        /// against.
        /// </summary>
        void LoadFromString(string html)
        {
            if (Control == null)
            {
                return;
            }
            Control.LoadData(html, "text/html", "UTF-8");
        }

        /// <summary>
        /// Blanks the page and detaches both clients and the bridge, so the native view no longer
        /// calls back into the renderer.
        /// </summary>
        void HandleCleanup()
        {
            if (Control == null)
            {
                return;
            }

            Control.LoadUrl("about:blank");
            Control.SetWebViewClient(null);
            Control.SetWebChromeClient(null);
            Control.RemoveJavascriptInterface("Xamarin");
        }

        /// <summary>
        /// Runs an action registered on the element by name with the given data; an unknown name or
        /// a detached element does nothing.
        /// </summary>
        void TryInvoke(string function, string data)
        {
            if (Element != null)
            {
                Action<string> action;
                if (Element.TryGetAction(function, out action))
                {
                    action(data);
                }
            }
        }

        /// <summary>
        /// Routes navigation inside the WebView. It holds the renderer weakly so the native view
        /// does not keep the renderer alive, and its callbacks reach the renderer only while it is
        /// still reachable.
        /// </summary>
        public class Client : WebViewClient
        {
            protected readonly WeakReference<HybridWebViewRenderer> WebHybrid;

            public Client(HybridWebViewRenderer webHybrid)
            {
                WebHybrid = new WeakReference<HybridWebViewRenderer>(webHybrid);
            }

            /// <summary>
            /// Forwards to the string overload so both overloads get the same handling.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, IWebResourceRequest request)
            {
                return ShouldOverrideUrlLoading(view, request.Url.ToString());
            }

            /// <summary>
            /// Returns true when the URL was handled outside this view. An intent is started if
            /// some activity resolves it, otherwise the URL goes to Device.OpenUri. Other URLs
            /// raise Navigating first; local files with unsupported extensions and pulsar: URLs
            /// then go to external handling, and everything else loads in the view. Any exception,
            /// such as an unparsable URL, falls through to false.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
            {
                try
                {
                    Intent intent = null;
                    if (url.StartsWith("intent://"))
                    {
                        intent = Intent.ParseUri(url, IntentUriType.Scheme);
                        // With component and selector cleared, only the intent's action, data and
                        // categories choose the target, and the browsable category limits it to
                        // activities that accept links.
                        intent.AddCategory(Intent.CategoryBrowsable);
                        intent.SetComponent(null);
                        intent.SetSelector(null);
                    }
                    else if (url.StartsWith("tel:") || url.StartsWith("sms:") || url.StartsWith("smsto:") ||
                        url.StartsWith("mms:") || url.StartsWith("mmsto:") || url.StartsWith("mailto:"))
                    {
                        intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                    }

                    if (intent != null)
                    {
                        // Loading is stopped because the link is handed to another app instead of
                        // loading here.
                        view.StopLoading();

                        Context context = view.Context;
                        PackageManager packageManager = context.PackageManager;
                        ResolveInfo resolveInfo = packageManager.ResolveActivity(intent, PackageInfoFlags.MatchDefaultOnly);

                        if (resolveInfo != null)
                        {
                            context.StartActivity(intent);
                        }
                        else
                        {
                            try
                            {
                                Device.OpenUri(new System.Uri(url));
                            }
                            catch (System.Exception exc1)
                            {
                                log.Warn($"LaunchUrl: {url} Exception : {exc1.Message}");
                            }
                        }

                        return true;
                    }
                    else
                    {
                        System.Uri uri = new System.Uri(url);
                        OnNavigating(uri);
                        if (uri.Scheme == Uri.UriSchemeFile)
                        {
                            if (HandleUnsupportedLocalFileUri(uri))
                            {
                                return true;
                            }
                        }
                        else if (uri.Scheme == "pulsar")
                        {
                            var external = new ExternalUrlHandler_Android();
                            external.LaunchUrl(uri.AbsoluteUri);
                            return true; // shouldn't open the URI in the same view!
                        }
                    }
                }
                catch (System.Exception)
                {
                    //eat it and fall through.  Letting the URI go through to the view
                    //means we'll end up with Android's error page, which is exactly what
                    //we're trying to avoid.
                }
                return false;
            }

            /// <summary>
            /// Raises the element's Navigating event before the file and pulsar checks, so it also
            /// fires for URLs that end up handled externally.
            /// </summary>
            void OnNavigating(Uri uri)
            {
                HybridWebViewRenderer hwvr;

                // WeakReference will evaluate to false if HybridWebViewRenderer has been GC'ed
                if (WebHybrid != null &&
                    WebHybrid.TryGetTarget(out hwvr))
                {
                    hwvr.Element.Navigating?.Invoke(this, new EventArgs<Uri>(uri));
                }
            }
            /// <summary>
            /// Returns true, after launching the URL externally, when the path's extension is not
            /// in the list; the check ignores case, so "REPORT.PDF" goes out and "Page.HTM" stays.
            /// A path with no extension gives an empty string and is sent out too. Both Load and
            /// ShouldOverrideUrlLoading use it.
            /// </summary>
            public static bool HandleUnsupportedLocalFileUri(System.Uri uri)
            {
                var localPath = uri.LocalPath;
                if (localPath != null)
                {
                    var fileExt = Path.GetExtension(localPath);
                    fileExt = fileExt ?? "";
                    switch (fileExt.ToLower())
                    {
                        case ".html":
                        case ".htm":
                        case ".txt":
                        case ".jpg":
                        case ".jpeg":
                        case ".png":
                        case ".gif":
                        case ".bmp":
                        case ".mp4":
                        case ".mp3":
                        case ".wav":
                        case ".ogg":
                            {
                                break;
                            }
                        default:
                            {
                                /* 
                                 * Unsupported file types are simply redirected to external URL handling.
                                 */
                                var external = new ExternalUrlHandler_Android();
                                external.LaunchUrl(uri.AbsoluteUri);
                                return true; // shouldn't open the URI in the same view!
                            }
                    }
                }
                return false;
            }

            /// <summary>
            /// Passes page completion to the renderer, which injects the NativeFunc helper and
            /// raises OnLoadFinished.
            /// </summary>
            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);

                HybridWebViewRenderer hwvr;

                // WeakReference will evaluate to false if HybridWebViewRenderer has been GC'ed
                if (WebHybrid != null && WebHybrid.TryGetTarget(out hwvr))
                {
                    hwvr.OnPageFinished();
                }
            }
        }

        /// <summary>
        /// Object exposed to page script as window.Xamarin; only methods marked with both Export
        /// and JavascriptInterface can be called from script, under their exported names, and these
        /// calls arrive on a WebView background thread.
        /// </summary>
        public class Xamarin : Java.Lang.Object
        {
            readonly WeakReference<HybridWebViewRenderer> webHybrid;

            public Xamarin(HybridWebViewRenderer webHybrid)
            {
                this.webHybrid = new WeakReference<HybridWebViewRenderer>(webHybrid);
            }

            /// <summary>
            /// Receives the value of an EvalJS expression and fires the pending one-shot handler;
            /// with no handler pending the value is dropped.
            /// </summary>
            [Export("nativeJSResult")]
            [Android.Webkit.JavascriptInterface]
            public void nativeJSResult(string jsResult)
            {
                HybridWebViewRenderer hwvr;

                // WeakReference will evaluate to false if HybridWebViewRenderer has been GC'ed
                if (webHybrid != null && webHybrid.TryGetTarget(out hwvr))
                {
                    if (hwvr.Element is HybridWebView)
                    {
                        hwvr.EvalJSResultHandler?.Invoke(jsResult);
                    }
                }
            }
            /// <summary>
            /// Entry point for NativeFunc: passes the JSON message text unchanged to the element's
            /// MessageReceived.
            /// </summary>
            [Export("call")]
            [Android.Webkit.JavascriptInterface]
            public void Call(string message)
            {
                HybridWebViewRenderer hwvr;

                // WeakReference will evaluate to false if HybridWebViewRenderer has been GC'ed
                if (webHybrid != null && webHybrid.TryGetTarget(out hwvr))
                {
                    if (hwvr.Element is HybridWebView)
                    {
                        hwvr.Element.MessageReceived(message);
                    }
                }
            }
        }

        /// <summary>
        /// Answers the page's geolocation and resource permission requests with a native allow or
        /// deny dialog built on the context passed at construction.
        /// </summary>
        public class ChromeClient : WebChromeClient
        {
            private Context currentContext;
            public ChromeClient(Context context)
            {
                this.currentContext = context;
            }

            /// <summary>
            /// The third argument false means the answer is not retained, so the prompt appears
            /// again on the next request.
            /// </summary>
            public override void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
            {
                string message = string.Format(AppResources.ChromeClient_OnPermissionRequest_The_app_is_requesting_permission_to_access_the_following_resources___0_, $"{origin} (geolocation)");

                var builder = new AlertDialog.Builder(currentContext);
                builder.SetTitle(AppResources.ChromeClient_OnPermissionRequest_Permission_Request);
                builder.SetMessage(message);
                builder.SetPositiveButton(AppResources.ChromeClient_OnPermissionRequest_Allow, (s, e) => callback.Invoke(origin, true, false));
                builder.SetNegativeButton(AppResources.ChromeClient_OnPermissionRequest_Deny, (s, e) => callback.Invoke(origin, false, false));

                builder.Create().Show();
            }

            /// <summary>
            /// Grants exactly the resources the page asked for, or denies all of them; the message
            /// lists them comma-separated. Dismissing the dialog without a button calls neither
            /// Grant nor Deny.
            /// </summary>
            public override void OnPermissionRequest(PermissionRequest request)
            {
                string[] perms = request.GetResources();
                string permissions = string.Join(",", perms);
                string message = string.Format(AppResources.ChromeClient_OnPermissionRequest_The_app_is_requesting_permission_to_access_the_following_resources___0_, permissions);

                var builder = new AlertDialog.Builder(currentContext);
                builder.SetTitle(AppResources.ChromeClient_OnPermissionRequest_Permission_Request);
                builder.SetMessage(message);
                builder.SetPositiveButton(AppResources.ChromeClient_OnPermissionRequest_Allow, (s, e) => request.Grant(perms));
                builder.SetNegativeButton(AppResources.ChromeClient_OnPermissionRequest_Deny, (s, e) => request.Deny());

                builder.Create().Show();
            }
        }

        /// <summary>
        /// The WebView subclass the renderer creates; the IntPtr constructor is the one the Android
        /// binding layer uses to wrap an existing Java instance.
        /// </summary>
        public class NativeWebView : global::Android.Webkit.WebView
        {
            public NativeWebView(HybridWebViewRenderer renderer) : base(renderer.Context)
            {
            }
            public NativeWebView(IntPtr ptr, JniHandleOwnership handle) : base(ptr, handle)
            {
            }

            /// <summary>
            /// Turns a horizontal fling into the element's left or right swipe event. A fling
            /// counts when horizontal speed exceeds 200 pixels per second and the finger moved more
            /// than 120 pixels sideways.
            /// </summary>
            class MyGestureListener : GestureDetector.SimpleOnGestureListener
            {
                private const int SWIPE_MIN_DISTANCE = 120;
                private const int SWIPE_MAX_OFF_PATH = 200;
                private const int SWIPE_THRESHOLD_VELOCITY = 200;
                private readonly WeakReference<HybridWebViewRenderer> webHybrid;

                public MyGestureListener(HybridWebViewRenderer renderer)
                {
                    webHybrid = new WeakReference<HybridWebViewRenderer>(renderer);
                }

                /// <summary>
                /// Returns the base result, false for SimpleOnGestureListener, so reporting a swipe
                /// does not mark the fling as consumed.
                /// </summary>
                public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
                {
                    if (webHybrid.TryGetTarget(out var hwvr))
                    {
		
                        if (System.Math.Abs(velocityX) > NativeWebView.MyGestureListener.SWIPE_THRESHOLD_VELOCITY)
                        {
                            // Start x minus end x is positive when the finger moved left: from 400
                            // to 250 gives 150 > 120, a left swipe, while 400 to 320 gives 80,
                            // neither.
                            if (e1.GetX() - e2.GetX() > NativeWebView.MyGestureListener.SWIPE_MIN_DISTANCE)
                            {
                                hwvr.Element.OnLeftSwipe(this, EventArgs.Empty);
                            }
                            else if (e2.GetX() - e1.GetX() > NativeWebView.MyGestureListener.SWIPE_MIN_DISTANCE)
                            {
                                hwvr.Element.OnRightSwipe(this, EventArgs.Empty);
                            }
                        }
		
                    }
                    return base.OnFling(e1, e2, velocityX, velocityY);
                }
            }
        }
    }
}
