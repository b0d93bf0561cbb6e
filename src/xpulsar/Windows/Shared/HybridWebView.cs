using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

using xpulsar.Util;

namespace xpulsar.Windows.Shared
{
    /// <summary>
    /// Web view with a JavaScript bridge. The page calls native functions registered by name
    /// through NativeFunc(action, data, callback), which the platform renderer hands over as a
    /// JSON message { a: action, d: data, c: callbackId }; the function answers through a
    /// JSCallback, which calls NativeFuncs[callbackId] in the page. Native code reaches the page's
    /// bridge handlers with CallJsHandler. Scripts, printing and PDF output are requested from the
    /// renderer through the delegates and events below.
    /// </summary>
    public class HybridWebView : WebView
    {
        /// <summary>
        /// Hands the arguments to the page callback. When argsAreJson is true each argument is JSON
        /// text already and goes in as it is; otherwise each is serialized first.
        /// </summary>
        public delegate void JSCallback(object[] args, bool argsAreJson);

        public class LoadContentEventArgs : EventArgs
        {
            public LoadContentEventArgs(string content, string baseUri = null)
            {
                Content = content;
                BaseUri = baseUri;
            }

            public string Content { get; }

            public string BaseUri { get; }
        }

        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(nameof(Uri), typeof(Uri), typeof(HybridWebView), null);

        /// <summary>
        /// The page address; follows Source when Source is a URL.
        /// </summary>
        public Uri Uri
        {
            get { return (Uri)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        /// <summary>
        /// Raised by the renderer before it follows a link; the argument is the new address.
        /// </summary>
        public new EventHandler<EventArgs<Uri>> Navigating;

        /// <summary>
        /// Set by the renderer: runs a script in the page.
        /// </summary>
        public EventHandler<string> JavaScriptLoadRequested { get; set; }

        /// <summary>
        /// Set by the renderer: loads the given address, relative to BaseUri.
        /// </summary>
        public EventHandler<LoadContentEventArgs> LoadFromContentRequested { get; set; }

        /// <summary>
        /// Set by the renderer: loads the given HTML, with links resolved against BaseUri.
        /// </summary>
        public EventHandler<LoadContentEventArgs> LoadContentRequested { get; set; }

        public event EventHandler LoadFinished;
        public event EventHandler LeftSwipe;
        public event EventHandler RightSwipe;
        public event EventHandler PrintRequested;
        public event EventHandler<PDFEventArgs> PdfRequested;

        private readonly IJsonSerializer _serializer;
        private readonly Dictionary<string, Func<string, JSCallback, Task>> _nativeFunctions = new Dictionary<string, Func<string, JSCallback, Task>>();
        private readonly object _nativeFunctionsLock = new object();
        private Action<string> _pdfCompletion;

        /// <summary>
        /// The serializer writes the values handed to page callbacks and handlers.
        /// </summary>
        public HybridWebView(IJsonSerializer serializer)
        {
            _serializer = serializer;
        }

        public void RegisterNativeFunction(string name, Func<string, JSCallback, Task> function)
        {
            lock (_nativeFunctionsLock)
            {
                _nativeFunctions[name] = function;
            }
        }

        /// <summary>
        /// The native function registered under the name, called without an answer to the page.
        /// </summary>
        public bool TryGetAction(string name, out Action<string> action)
        {
            Func<string, JSCallback, Task> function;
            lock (_nativeFunctionsLock)
            {
                _nativeFunctions.TryGetValue(name, out function);
            }
            action = function == null ? (Action<string>)null : (data) => { Observe(name, function(data, (args, argsAreJson) => { })); };
            return action != null;
        }

        public void InjectJavaScript(string script)
        {
            JavaScriptLoadRequested?.Invoke(this, script);
        }

        /// <summary>
        /// Sends data to the bridge handler the page registered under handlerName.
        /// </summary>
        public void CallJsHandler(string handlerName, object data)
        {
            var message = new Dictionary<string, object>
            {
                ["handlerName"] = handlerName,
                ["data"] = data
            };
            var messageJson = _serializer.Serialize(message);
            InjectJavaScript($"if (window.WebViewJavascriptBridge) {{ window.WebViewJavascriptBridge._handleMessageFromNative({JsonConvert.ToString(messageJson)}); }}");
        }

        /// <summary>
        /// Called by the renderer with each message the page sends through NativeFunc.
        /// </summary>
        public void MessageReceived(string message)
        {
            JObject call;
            try
            {
                call = JObject.Parse(message);
            }
            catch (JsonException ex)
            {
                log.Error($"HybridWebView: unreadable message from page: {ex.Message}");
                return;
            }

            var name = (string)call["a"];
            var callbackId = (string)call["c"];
            var data = call["d"];

            Func<string, JSCallback, Task> function = null;
            lock (_nativeFunctionsLock)
            {
                if (name != null)
                {
                    _nativeFunctions.TryGetValue(name, out function);
                }
            }
            if (function == null)
            {
                log.Warn($"HybridWebView: no native function '{name}'");
                return;
            }

            // A string arrives as its text; any other value as its JSON.
            string dataText = data == null || data.Type == JTokenType.Null ? null
                : data.Type == JTokenType.String ? (string)data
                : data.ToString(Formatting.None);

            JSCallback callback = (args, argsAreJson) => CallPageCallback(callbackId, args, argsAreJson);
            Observe(name, function(dataText, callback));
        }

        void CallPageCallback(string callbackId, object[] args, bool argsAreJson)
        {
            if (callbackId == null)
            {
                return;
            }
            var jsArgs = (args ?? new object[0]).Select(arg =>
                argsAreJson && arg is string json ? json : _serializer.Serialize(arg));
            InjectJavaScript($"NativeFuncs[{JsonConvert.ToString(callbackId)}]({string.Join(",", jsArgs)});");
        }

        static async void Observe(string name, Task task)
        {
            try
            {
                if (task != null)
                {
                    await task;
                }
            }
            catch (Exception ex)
            {
                log.Error($"HybridWebView: native function '{name}' failed: {ex}");
            }
        }

        /// <summary>
        /// Asks the renderer for a PDF of the page (or of domNode), with optional header and footer
        /// nodes; completion gets the file path, or null when no PDF was made.
        /// </summary>
        public void GeneratePDF(string fileName, string domNode, string headerNode, string footerNode, Dictionary<string, object> options, Action<string> completion)
        {
            var handler = PdfRequested;
            if (handler == null)
            {
                // Nothing renders this view, so there is no page to print.
                completion?.Invoke(null);
                return;
            }

            _pdfCompletion = completion;
            var args = new PDFEventArgs
            {
                FileName = fileName,
                HeaderNode = headerNode,
                FooterNode = footerNode,
                PrintOptions = options
            };
            if (!string.IsNullOrEmpty(domNode))
            {
                args.DocumentNodeToSave = domNode;
            }
            handler(this, args);
        }

        /// <summary>
        /// Called by the renderer when the PDF is written, or with null when it failed.
        /// </summary>
        public void OnFileGenerated(string filePath)
        {
            var completion = _pdfCompletion;
            _pdfCompletion = null;
            completion?.Invoke(filePath);
        }

        public void Print()
        {
            PrintRequested?.Invoke(this, EventArgs.Empty);
        }

        public void OnLoadFinished(object sender, EventArgs e)
        {
            LoadFinished?.Invoke(this, e);
        }

        public void OnLeftSwipe(object sender, EventArgs e)
        {
            LeftSwipe?.Invoke(this, e);
        }

        public void OnRightSwipe(object sender, EventArgs e)
        {
            RightSwipe?.Invoke(this, e);
        }

        /// <summary>
        /// Drops the bridge: registered functions, handlers and a pending PDF request, so nothing
        /// the page held keeps the app's objects alive.
        /// </summary>
        public void Cleanup()
        {
            lock (_nativeFunctionsLock)
            {
                _nativeFunctions.Clear();
            }
            _pdfCompletion = null;
            LoadFinished = null;
            Navigating = null;
            LeftSwipe = null;
            RightSwipe = null;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == SourceProperty.PropertyName && Source is UrlWebViewSource urlSource)
            {
                Uri = Uri.TryCreate(urlSource.Url, UriKind.Absolute, out var uri) ? uri : null;
            }
        }
    }
}
