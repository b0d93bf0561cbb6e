// Stand-in for Mono.Android's views: Android.Views (+InputMethods), Android.Widget, Android.Text and Android.Webkit, as plain objects that keep their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using StandIn;

namespace Android.Views
{
    public enum LayerType
    {
        None = 0,
        Software = 1,
        Hardware = 2,
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3,
    }

    public interface IViewParent : Android.Runtime.IJavaObject
    {
    }

    /// <summary>The one screen of the stand-in phone: 1080x1920 px at 2.625 px per dp, in portrait.</summary>
    public class Display : Java.Lang.Object
    {
        internal const int WidthPixels = 1080;
        internal const int HeightPixels = 1920;
        internal const float Density = 2.625f;

        /// <summary>
        /// Always Rotation0 in this stub; on Android the value follows how the device is turned.
        /// </summary>
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        bool _pending;

        public event EventHandler GlobalLayout;

        internal void ScheduleGlobalLayout()
        {
            if (_pending)
                return;
            _pending = true;
            MainLooper.Post(() => {
                _pending = false;
                GlobalLayout?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class MotionEvent : Java.Lang.Object
    {
        readonly float _x;

        public MotionEvent(float x) { _x = x; }

        public float GetX() => _x;
    }

    public class GestureDetector : Java.Lang.Object
    {
        public class SimpleOnGestureListener : Java.Lang.Object
        {
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
        }
    }

    /// <summary>A view: it keeps its size, padding, background and place in the tree; drawing draws its background.</summary>
    public class View : Java.Lang.Object, IDisposable
    {
        static readonly IBinder _windowToken = new Binder();
        ViewTreeObserver _observer;
        int _left, _top, _right, _bottom;

        public View(Context context)
        {
            Context = context;
        }

        protected View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Context = Android.App.Application.Context;
        }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public bool Focusable { get; set; } = true;
        public bool NestedScrollingEnabled { get; set; }
        public Drawable Background { get; set; }
        /// <summary>
        /// The paddings are always 0 in this stub, unlike Android, where they return the padding
        /// set on the view, so the LineCount estimate here uses the full width.
        /// </summary>
        public int PaddingLeft => 0;
        public int PaddingTop => 0;
        public int PaddingRight => 0;
        public int PaddingBottom => 0;
        public int Width => _right - _left;
        public int Height => _bottom - _top;
        public LayerType LayerType { get; private set; }
        /// <summary>
        /// Here any view whose root is a ViewGroup gets the one shared token; on Android the token
        /// is null until the view is attached to a window.
        /// </summary>
        public IBinder WindowToken => RootView is ViewGroup ? _windowToken : null;

        public View RootView
        {
            get
            {
                View view = this;
                while (view.Parent is View parent)
                    view = parent;
                return view;
            }
        }

        public ViewTreeObserver ViewTreeObserver
        {
            get
            {
                var root = RootView;
                return root._observer ??= new ViewTreeObserver();
            }
        }

        public virtual View FindViewById(int id) => Id == id ? this : null;

        public void SetBackground(Drawable background) => Background = background;

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        /// <summary>
        /// The paint argument is ignored in this stub; Android uses it when compositing the layer.
        /// </summary>
        public void SetLayerType(LayerType layerType, Paint paint) => LayerType = layerType;

        public void Layout(int l, int t, int r, int b)
        {
            bool changed = l != _left || t != _top || r != _right || b != _bottom;
            _left = l; _top = t; _right = r; _bottom = b;
            OnLayout(changed, l, t, r, b);
            if (changed)
                ViewTreeObserver.ScheduleGlobalLayout();
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        /// <summary>
        /// Only schedules a GlobalLayout event in this stub; on Android it also asks for a new
        /// measure and layout pass over the tree.
        /// </summary>
        public void RequestLayout() => ViewTreeObserver.ScheduleGlobalLayout();

        /// <summary>
        /// Empty in this stub; on Android it marks the view to be laid out again on the next layout
        /// pass.
        /// </summary>
        public void ForceLayout() { }

        public void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            int statusBar = Context.Resources.GetDimensionPixelSize(Context.Resources.GetIdentifier("status_bar_height", "dimen", "android"));
            outRect.Set(0, statusBar, Display.WidthPixels, Display.HeightPixels);
        }

        public virtual void Draw(Canvas canvas)
        {
            (Background as ColorDrawable)?.DrawOn(canvas, Width, Height);
            DispatchDraw(canvas);
        }

        protected virtual void DispatchDraw(Canvas canvas) { }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        protected ViewGroup(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public virtual void AddView(View child)
        {
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent.");
            child.LayoutParameters ??= GenerateDefaultLayoutParams();
            child.Parent = this;
            _children.Add(child);
            if (Width > 0 || Height > 0)
                child.Layout(0, 0, Width, Height);
            RequestLayout();
        }

        public virtual void RemoveView(View child)
        {
            if (_children.Remove(child))
                child.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in _children)
                child.Parent = null;
            _children.Clear();
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

        public override View FindViewById(int id)
        {
            var found = base.FindViewById(id);
            for (int i = 0; found == null && i < _children.Count; i++)
                found = _children[i].FindViewById(id);
            return found;
        }

        /// <summary>Children take the group's whole area.</summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            // Android's ViewGroup leaves placement to each layout class, which uses the children's
            // layout parameters; here every group stretches every child over its whole area,
            // whatever LayoutParameters says.
            foreach (var child in _children)
                child.Layout(0, 0, right - left, bottom - top);
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            long time = Java.Lang.JavaSystem.CurrentTimeMillis();
            foreach (var child in _children.ToList())
                DrawChild(canvas, child, time);
        }

        protected virtual bool DrawChild(Canvas canvas, View child, long drawingTime)
        {
            child.Draw(canvas);
            return false;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }

    /// <summary>The stand-in phone has no soft keyboard to hide.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    /// <summary>A toast prints on the console.</summary>
    public class Toast : Java.Lang.Object
    {
        readonly string _text;

        Toast(string text) { _text = text; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => StandInConsole.WriteLine("[toast] " + _text);
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class TextView : View
    {
        float _textSizePx = 14 * Display.Density;
        int _maxLines = int.MaxValue;

        public TextView(Context context) : base(context) { }

        public string Text { get; set; } = "";
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public Color CurrentHintTextColor { get; private set; } = Color.Gray;
        public float TextSize => _textSizePx;
        public int LineHeight => (int)Math.Round(_textSizePx * 1.17f);

        /// <summary>Lines the text takes at the view's width (a plain estimate: half an em per character).</summary>
        public int LineCount
        {
            get
            {
                int perLine = Width > 0 ? Math.Max(1, (int)((Width - PaddingLeft - PaddingRight) / (_textSizePx * 0.5f))) : int.MaxValue;
                int lines = (Text ?? "").Split('\n').Sum(l => Math.Max(1, (l.Length + perLine - 1) / perLine));
                return Math.Min(lines, _maxLines);
            }
        }

        public void SetTextColor(Color color) => CurrentTextColor = color;
        public void SetHintTextColor(Color color) => CurrentHintTextColor = color;
        public void SetMaxLines(int maxLines) => _maxLines = maxLines;

        public void SetTextSize(Android.Util.ComplexUnitType unit, float size)
        {
            // Every unit but Px is treated as dp here; Android scales sp by the user's font scale
            // and converts pt, in and mm by the screen's physical density, so those sizes differ.
            _textSizePx = unit == Android.Util.ComplexUnitType.Px ? size : size * Display.Density;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public Bitmap Bitmap { get; private set; }
        public ScaleType CurrentScaleType { get; private set; } = ScaleType.FitCenter;
        public Color? ColorFilter { get; private set; }

        public void SetImageBitmap(Bitmap bm) => Bitmap = bm;
        public void SetScaleType(ScaleType scaleType) => CurrentScaleType = scaleType;
        public void SetColorFilter(Color color) => ColorFilter = color;

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            if (Bitmap != null && Width > 0 && Height > 0)
                canvas.DrawBitmap(Bitmap, new Rect(0, 0, Bitmap.Width, Bitmap.Height), FitCenter(Bitmap.Width, Bitmap.Height), null);
        }

        Rect FitCenter(int w, int h)
        {
            float scale = Math.Min((float)Width / w, (float)Height / h);
            int sw = (int)(w * scale), sh = (int)(h * scale);
            int x = (Width - sw) / 2, y = (Height - sh) / 2;
            return new Rect(x, y, x + sw, y + sh);
        }

        public sealed class ScaleType : Java.Lang.Object
        {
            readonly string _name;
            ScaleType(string name) { _name = name; }
            public static readonly ScaleType FitCenter = new ScaleType("FIT_CENTER");
            public override string ToString() => _name;
        }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context) { }

        public int DividerHeight { get; set; } = 1;
        public int SelectedItemPosition { get; private set; }

        /// <summary>
        /// Android scrolls the list without changing the selection; this stub only records the
        /// position as the selected one.
        /// </summary>
        public void SmoothScrollToPositionFromTop(int position, int offset) => SelectedItemPosition = position;
    }

    /// <summary>A search view with the parts the system builds it from (plate, text, icons), found by their system ids.</summary>
    public class SearchView : LinearLayout
    {
        internal static readonly int SearchPlateId = 16909340;
        internal static readonly int SearchSrcTextId = 16909341;
        internal static readonly int SearchMagIconId = 16909342;
        internal static readonly int SearchCloseBtnId = 16909343;

        public SearchView(Context context) : base(context)
        {
            var plate = new LinearLayout(context) { Id = SearchPlateId };
            plate.AddView(new EditText(context) { Id = SearchSrcTextId });
            plate.AddView(new ImageView(context) { Id = SearchCloseBtnId });
            AddView(new ImageView(context) { Id = SearchMagIconId });
            AddView(plate);
        }

        public bool IconifiedByDefault { get; private set; } = true;
        public Android.Text.InputTypes InputType { get; private set; }
        public int MaxWidth { get; private set; }

        public void SetIconifiedByDefault(bool iconified) => IconifiedByDefault = iconified;
        public void SetInputType(Android.Text.InputTypes inputType) => InputType = inputType;
        public void SetMaxWidth(int maxpixels) => MaxWidth = maxpixels;
    }
}

namespace Android.Webkit
{
    using Android.Views;

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }

    public interface IValueCallback : Android.Runtime.IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public interface IWebResourceRequest : Android.Runtime.IJavaObject
    {
        Android.Net.Uri Url { get; }
    }

    public interface IDownloadListener : Android.Runtime.IJavaObject
    {
        void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength);
    }

    public class GeolocationPermissions : Java.Lang.Object
    {
        public interface ICallback : Android.Runtime.IJavaObject
        {
            void Invoke(string origin, bool allow, bool retain);
        }
    }

    public class PermissionRequest : Java.Lang.Object
    {
        readonly string[] _resources;

        public PermissionRequest(string[] resources) { _resources = resources ?? new string[0]; }

        public string[] GetResources() => _resources;
        /// <summary>
        /// Grant and Deny do nothing in this stub; on Android they answer the page's request.
        /// </summary>
        public void Grant(string[] resources) { }
        public void Deny() { }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool AllowFileAccess { get; set; } = true;
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request.Url.ToString());
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public WebChromeClient() { }
        public virtual void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback) { }
        public virtual void OnPermissionRequest(PermissionRequest request) => request.Deny();
    }

    /// <summary>The cookie jar of the web views, in memory.</summary>
    public class CookieManager : Java.Lang.Object
    {
        readonly Dictionary<string, Dictionary<string, string>> _cookies = new Dictionary<string, Dictionary<string, string>>();

        public static CookieManager Instance { get; } = new CookieManager();

        public void SetCookie(string url, string value)
        {
            int eq = value.IndexOf('=');
            string name = eq >= 0 ? value.Substring(0, eq).Trim() : value.Trim();
            string rest = eq >= 0 ? value.Substring(eq + 1).Split(';')[0] : "";
            lock (_cookies) {
                // Cookies are kept per exact URL string, with everything after the first ';'
                // dropped; Android matches cookies by domain and path, so two URLs on one site
                // share cookies there but not here.
                if (!_cookies.TryGetValue(url, out var jar))
                    _cookies[url] = jar = new Dictionary<string, string>();
                jar[name] = rest;
            }
        }

        public string GetCookie(string url)
        {
            lock (_cookies)
                return _cookies.TryGetValue(url, out var jar) ? string.Join("; ", jar.Select(kv => kv.Key + "=" + kv.Value)) : null;
        }
    }

    /// <summary>
    /// A web view with no script engine: it loads a page (text of a file or the given data), tells
    /// its client the page finished, goes back and forward in the pages it has shown, and prints
    /// it (its text) to PDF. Scripts evaluate to null.
    /// </summary>
    public class WebView : ViewGroup
    {
        WebViewClient _client = new WebViewClient();
        WebChromeClient _chromeClient;
        readonly Dictionary<string, Java.Lang.Object> _interfaces = new Dictionary<string, Java.Lang.Object>();

        public WebView(Context context) : base(context) { }
        protected WebView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public string Title => Regex.Match(Html ?? "", "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1].Value;
        internal string Html { get; private set; }
        internal IDownloadListener DownloadListener { get; private set; }

        public void SetWebViewClient(WebViewClient client) => _client = client ?? new WebViewClient();
        public void SetWebChromeClient(WebChromeClient client) => _chromeClient = client;
        public void SetDownloadListener(IDownloadListener listener) => DownloadListener = listener;
        public void AddJavascriptInterface(Java.Lang.Object obj, string name) => _interfaces[name] = obj;
        public void RemoveJavascriptInterface(string name) => _interfaces.Remove(name);
        /// <summary>
        /// Both do nothing in this stub.
        /// </summary>
        public void ClearCache(bool includeDiskFiles) { }
        public void StopLoading() { }

        public void LoadUrl(string url)
        {
            string html = null;
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.IsFile && File.Exists(uri.LocalPath))
                html = File.ReadAllText(uri.LocalPath);
            Show(url, html);
        }

        public void LoadData(string data, string mimeType, string encoding) => Show("data:" + mimeType, data);

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) =>
            Show(baseUrl ?? "about:blank", data);

        readonly List<(string Url, string Html)> _history = new List<(string Url, string Html)>();
        int _shown = -1;

        public bool CanGoBack() => _shown > 0;
        public bool CanGoForward() => _shown < _history.Count - 1;

        public void GoBack()
        {
            if (CanGoBack())
                Show(--_shown);
        }

        public void GoForward()
        {
            if (CanGoForward())
                Show(++_shown);
        }

        void Show(string url, string html)
        {
            _history.RemoveRange(_shown + 1, _history.Count - _shown - 1);
            _history.Add((url, html));
            Show(++_shown);
        }

        void Show(int page)
        {
            (Url, Html) = _history[page];
            var client = _client;
            var url = Url;
            MainLooper.Post(() => {
                client.OnPageStarted(this, url, null);
                client.OnPageFinished(this, url);
            });
        }

        /// <summary>The scripts the app has run in the page, in order (the stand-in screen shows them).</summary>
        internal List<string> Scripts { get; } = new List<string>();

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            lock (Scripts)
                Scripts.Add(script);
            if (resultCallback != null)
                MainLooper.Post(() => resultCallback.OnReceiveValue(null));
        }

        /// <summary>
        /// A message from the page's script: it goes to the registered native function that the
        /// page's bridge calls (the "name.function(JSON.stringify(" in the scripts the app ran).
        /// False when the page has no such bridge.
        /// </summary>
        internal bool SendScriptMessage(string message)
        {
            Match call;
            lock (Scripts)
                call = Scripts.Select(s => Regex.Match(s, @"(\w+)\.(\w+)\(\s*JSON\.stringify\(")).LastOrDefault(m => m.Success);
            if (call == null || !_interfaces.TryGetValue(call.Groups[1].Value, out var target))
                return false;
            var method = target.GetType().GetMethods().FirstOrDefault(m =>
                m.GetCustomAttributes(typeof(JavascriptInterfaceAttribute), true).Length > 0
                && ((m.GetCustomAttributes(typeof(Java.Interop.ExportAttribute), true).FirstOrDefault() as Java.Interop.ExportAttribute)?.Name ?? m.Name) == call.Groups[2].Value);
            if (method == null)
                return false;
            method.Invoke(target, new object[] { message });
            return true;
        }

        public Android.Print.PrintDocumentAdapter CreatePrintDocumentAdapter(string documentName) =>
            new Android.Print.TextPrintDocumentAdapter(documentName, Html ?? "");
    }
}
