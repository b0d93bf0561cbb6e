// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init with the platform services Xamarin.Forms needs headless (main thread, timers, sizes, expression search, the store of Application.Properties), FormsAppCompatActivity, ExportRenderer and the renderer base classes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using StandIn;
using Xamarin.Forms.Internals;
using AView = Android.Views.View;

// The platform's own renderer for web views, as Xamarin.Forms.Platform.Android registers it.
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(Xamarin.Forms.Platform.Android.WebViewRenderer))]

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
        public ExportRendererAttribute(Type handler, Type target, Type[] supportedVisuals) : base(handler, target, supportedVisuals) { }
    }

    /// <summary>
    /// Xamarin.Forms' start on the stand-in phone. Init, called on the thread that is to be the main
    /// thread, makes it the main thread (StandIn.MainLooper) and installs the platform services;
    /// the host then runs StandIn.MainLooper.Run() there.
    /// </summary>
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Init(Context activity, Bundle bundle)
        {
            var appAssembly = Assembly.GetCallingAssembly();
            MainLooper.Prepare();
            Context = activity;
            if (IsInitialized)
                return;

            Device.PlatformServices = new Platform.Android.AndroidPlatformServices(appAssembly);
            Device.Info = new Platform.Android.PhoneDeviceInfo();
            // The idiom is always Phone and the flow direction always left to right, while the
            // platform's Init derives the idiom from the screen size and the direction from the
            // device's layout direction.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.ResourcesProvider>();
            DependencyService.Register<IDeserializer, Platform.Android.Deserializer>();
            ExpressionSearch.Default = new Platform.Android.ExpressionSearch();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>The stand-in phone's screen for Xamarin.Forms: 1080x1920 pixels, 411x731 dp at a scaling of 2.625, portrait.</summary>
    public sealed class PhoneDeviceInfo : DeviceInfo
    {
        public const double Width = 411, Height = 731, Scaling = 2.625;

        public PhoneDeviceInfo()
        {
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(Width, Height);
        public override double ScalingFactor => Scaling;
    }

    /// <summary>Application.Properties, kept in a file in the app's folder.</summary>
    public sealed class Deserializer : IDeserializer
    {
        static readonly object _lock = new object();

        static string FilePath => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.Create), "PropertyStore.forms");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            lock (_lock) {
                if (!File.Exists(FilePath))
                    return Task.FromResult<IDictionary<string, object>>(null);
                try {
                    using (var stream = File.OpenRead(FilePath))
                        return Task.FromResult<IDictionary<string, object>>((Dictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream));
                } catch (Exception e) when (e is SerializationException || e is System.Xml.XmlException) {
                    return Task.FromResult<IDictionary<string, object>>(null);
                }
            }
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            lock (_lock) {
                var temp = FilePath + ".tmp";
                using (var stream = File.Create(temp))
                    new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, new Dictionary<string, object>(properties));
                File.Move(temp, FilePath, true);
            }
            return Task.CompletedTask;
        }
    }

    /// <summary>Finds the objects of a type that an expression reads from its closure (RelativeLayout's constraints name the views they depend on this way).</summary>
    public sealed class ExpressionSearch : System.Linq.Expressions.ExpressionVisitor, IExpressionSearch
    {
        readonly List<object> _found = new List<object>();
        Type _type;

        public List<T> FindObjects<T>(System.Linq.Expressions.Expression expression) where T : class
        {
            lock (_found) {
                _found.Clear();
                _type = typeof(T);
                Visit(expression);
                return _found.Cast<T>().ToList();
            }
        }

        protected override System.Linq.Expressions.Expression VisitMember(System.Linq.Expressions.MemberExpression node)
        {
            if (node.Expression is System.Linq.Expressions.ConstantExpression constant && node.Member is FieldInfo field) {
                var value = field.GetValue(constant.Value);
                if (_type.IsInstanceOfType(value))
                    _found.Add(value);
            }
            return base.VisitMember(node);
        }
    }

    /// <summary>The system's styles (Device.Styles) for the application's resources.</summary>
    public sealed class ResourcesProvider : ISystemResourcesProvider
    {
        static Style LabelStyle(double fontSize) =>
            new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = fontSize } } };

        /// <summary>
        /// Fixed font sizes for each system style key, while the platform builds these styles from
        /// the Android theme's text appearances.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary {
            [Device.Styles.TitleStyleKey] = LabelStyle(24),
            [Device.Styles.SubtitleStyleKey] = LabelStyle(16),
            [Device.Styles.BodyStyleKey] = LabelStyle(16),
            [Device.Styles.CaptionStyleKey] = LabelStyle(12),
            [Device.Styles.ListItemTextStyleKey] = LabelStyle(16),
            [Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14),
        };
    }

    /// <summary>The platform services of the stand-in phone: its main thread, timers, named sizes and a plain measure of text.</summary>
    public sealed class AndroidPlatformServices : IPlatformServices
    {
        readonly Assembly _appAssembly;

        public AndroidPlatformServices(Assembly appAssembly)
        {
            _appAssembly = appAssembly;
        }

        public bool IsInvokeRequired => !MainLooper.IsMainThread;

        /// <summary>
        /// Always Light, while the platform reads the device's night-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => MainLooper.Post(action);

        public Ticker CreateTicker() => new LooperTicker();

        public Assembly[] GetAssemblies()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
            if (_appAssembly != null && !assemblies.Contains(_appAssembly))
                assemblies.Add(_appAssembly);
            return assemblies.ToArray();
        }

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            var bytes = MD5.HashData(Encoding.UTF8.GetBytes(input ?? ""));
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size) {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default, while the platform looks the name up among Android's
        /// system colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>Streams of local files; the phone reaches no other server.</summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            if (uri.IsFile && File.Exists(uri.LocalPath))
                return Task.FromResult<Stream>(File.OpenRead(uri.LocalPath));
            return Task.FromResult<Stream>(null);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage();

        /// <summary>
        /// Only prints the link; the platform starts an activity with a VIEW intent for it, so no
        /// browser or other app opens here.
        /// </summary>
        public void OpenUriAction(Uri uri) => StandInConsole.WriteLine("[open] " + uri);

        public void QuitApplication() => MainLooper.Quit();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            void Tick()
            {
                if (callback())
                    MainLooper.PostDelayed(Tick, interval);
            }
            MainLooper.PostDelayed(Tick, interval);
        }

        /// <summary>As the platform measures: the element's renderer, when the screen made one, gives its size (in pixels).</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var renderer = StandIn.Screen.RendererOf(view);
            if (renderer == null)
                return NativeSize.Estimate(view, widthConstraint, heightConstraint);
            double scale = PhoneDeviceInfo.Scaling;
            int Pixels(double c) => double.IsInfinity(c) ? -1 : (int)(c * scale);
            var px = renderer.GetDesiredSize(Pixels(widthConstraint), Pixels(heightConstraint));
            return new SizeRequest(new Size(px.Request.Width / scale, px.Request.Height / scale), new Size(px.Minimum.Width / scale, px.Minimum.Height / scale));
        }

        sealed class LooperTicker : Ticker
        {
            bool _enabled;

            protected override void EnableTimer()
            {
                if (_enabled)
                    return;
                _enabled = true;
                void Tick()
                {
                    if (!_enabled)
                        return;
                    SendSignals();
                    // Ticks every 16 ms on the main looper while enabled; the platform's ticker
                    // follows Android's animation frames instead. DisableTimer only clears the
                    // flag, so the tick already queued still runs once and then stops posting.
                    MainLooper.PostDelayed(Tick, TimeSpan.FromMilliseconds(16));
                }
                MainLooper.PostDelayed(Tick, TimeSpan.FromMilliseconds(16));
            }

            protected override void DisableTimer() => _enabled = false;
        }

        sealed class IsolatedStorage : IIsolatedStorageFile
        {
            static readonly string Root = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), ".isolated-storage");

            static string Full(string path) => Path.Combine(Root, path ?? "");

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.None);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }

    /// <summary>A plain measure of views in dp: text at half an em per character and 1.2 em per line, controls at the phone's usual sizes.</summary>
    public static class NativeSize
    {
        const double CharWidth = 0.5, LineSpacing = 1.2;

        /// <summary>
        /// Sizes here come from fixed rules, not from Android's measuring of native views with real
        /// font metrics. So layouts can differ from a device's. For example, a 16 dp label within
        /// 411 dp fits (int)(411 / 8) = 51 characters a line.
        /// </summary>
        public static SizeRequest Estimate(VisualElement view, double widthConstraint, double heightConstraint)
        {
            double maxWidth = double.IsInfinity(widthConstraint) || widthConstraint <= 0 ? PhoneDeviceInfo.Width : widthConstraint;
            switch (view) {
                case Label label: {
                    var size = Text(label.FormattedText?.ToString() ?? label.Text, label.FontSize, maxWidth - label.Padding.HorizontalThickness,
                        label.LineBreakMode == LineBreakMode.WordWrap || label.LineBreakMode == LineBreakMode.CharacterWrap, label.MaxLines);
                    return new SizeRequest(new Size(size.Width + label.Padding.HorizontalThickness, size.Height + label.Padding.VerticalThickness),
                        new Size(Math.Min(size.Width, label.FontSize * CharWidth), label.FontSize * LineSpacing));
                }
                case Button button: {
                    var text = Text(button.Text, button.FontSize, maxWidth - 32, false, 1);
                    var size = new Size(Math.Max(88, text.Width + 32 + button.Padding.HorizontalThickness), Math.Max(48, text.Height + 24));
                    return new SizeRequest(size, new Size(48, 48));
                }
                case Entry entry:
                    return Field(entry.Text ?? entry.Placeholder, entry.FontSize, maxWidth);
                case Editor editor: {
                    var text = Text(editor.Text ?? editor.Placeholder, editor.FontSize, maxWidth - 16, true, -1);
                    return new SizeRequest(new Size(maxWidth, Math.Max(48, text.Height + 24)));
                }
                case SearchBar searchBar:
                    return Field(searchBar.Text ?? searchBar.Placeholder, searchBar.FontSize, maxWidth);
                case Picker picker:
                    return Field((picker.SelectedItem?.ToString()) ?? picker.Title, picker.FontSize, maxWidth);
                case DatePicker datePicker:
                    return Field(datePicker.Date.ToString(datePicker.Format), datePicker.FontSize, maxWidth);
                case TimePicker timePicker:
                    return Field(DateTime.Today.Add(timePicker.Time).ToString(timePicker.Format), timePicker.FontSize, maxWidth);
                case Switch _:
                    return new SizeRequest(new Size(52, 32));
                case CheckBox _:
                    return new SizeRequest(new Size(40, 40));
                case ActivityIndicator _:
                    return new SizeRequest(new Size(48, 48));
                case ProgressBar _:
                    return new SizeRequest(new Size(maxWidth, 16), new Size(16, 16));
                case Slider _:
                case Stepper _:
                    return new SizeRequest(new Size(Math.Min(maxWidth, 120), 40));
                case ImageButton _:
                    return new SizeRequest(new Size(48, 48));
                case Image _:
                    return new SizeRequest(new Size(24, 24), new Size(0, 0));
                case WebView _:
                    // A web view gives way to the views beside it when space runs short.
                    return new SizeRequest(new Size(maxWidth, double.IsInfinity(heightConstraint) || heightConstraint <= 0 ? PhoneDeviceInfo.Height : heightConstraint), new Size(40, 40));
                default:
                    return new SizeRequest(new Size(40, 40));
            }
        }

        static SizeRequest Field(string text, double fontSize, double maxWidth)
        {
            var size = Text(text, fontSize, maxWidth - 16, false, 1);
            return new SizeRequest(new Size(Math.Min(maxWidth, Math.Max(size.Width + 16, 100)), Math.Max(48, size.Height + 24)), new Size(40, 48));
        }

        /// <summary>The size of a text at a font size within a width: lines wrap at words when wrap is on.</summary>
        public static Size Text(string text, double fontSize, double maxWidth, bool wrap, int maxLines)
        {
            if (fontSize <= 0)
                fontSize = 14;
            double charWidth = fontSize * CharWidth, lineHeight = fontSize * LineSpacing;
            if (string.IsNullOrEmpty(text))
                return new Size(0, lineHeight);
            int perLine = Math.Max(1, (int)(Math.Max(maxWidth, charWidth) / charWidth));
            int lines = 0, widest = 0;
            foreach (var paragraph in text.Replace("\r", "").Split('\n')) {
                if (!wrap || paragraph.Length <= perLine) {
                    lines++;
                    widest = Math.Max(widest, Math.Min(paragraph.Length, perLine));
                    continue;
                }
                int column = 0;
                foreach (var word in paragraph.Split(' ')) {
                    int length = word.Length;
                    int needed = column == 0 ? length : column + 1 + length;
                    if (column > 0 && needed > perLine) {
                        lines++;
                        widest = Math.Max(widest, column);
                        column = 0;
                        needed = length;
                    }
                    while (needed > perLine) {
                        lines++;
                        widest = perLine;
                        needed -= perLine;
                    }
                    column = needed;
                }
                lines++;
                widest = Math.Max(widest, column);
            }
            if (maxLines > 0)
                lines = Math.Min(lines, maxLines);
            return new Size(Math.Ceiling(widest * charWidth), Math.Ceiling(lines * lineHeight));
        }
    }

    /// <summary>
    /// The activity that hosts a Xamarin.Forms application. LoadApplication makes the application
    /// current and keeps it in LoadedApplication, where the stand-in screen finds it; the
    /// activity's start, restart and stop tell the application it starts, resumes and sleeps; a
    /// VIEW intent with a link (the one it started with, or a new one) is the application's app link.
    /// </summary>
    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        Application _application;
        bool _started, _restarting;

        /// <summary>The application that the last LoadApplication call loaded (null before).</summary>
        public static Application LoadedApplication { get; private set; }

        /// <summary>The activity that loaded it.</summary>
        public static FormsAppCompatActivity LoadedActivity { get; private set; }

        /// <summary>Raised on the main thread after an application is loaded.</summary>
        public static event EventHandler ApplicationLoaded;

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Xamarin.Forms.Application.SetCurrentApplication(application);
            SetContentView(new global::Android.Widget.FrameLayout(this));
            LoadedApplication = application;
            LoadedActivity = this;
            ApplicationLoaded?.Invoke(this, EventArgs.Empty);
            CheckForAppLink(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            CheckForAppLink(intent);
        }

        /// <summary>A VIEW intent with a link is an app link for the application.</summary>
        void CheckForAppLink(Intent intent)
        {
            if (intent?.Action == Intent.ActionView && !string.IsNullOrWhiteSpace(intent.Data?.ToString()))
                _application?.SendOnAppLinkRequestReceived(new Uri(intent.Data.ToString()));
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!_started)
                _application?.SendStart();
            else if (_restarting)
                _application?.SendResume();
            _started = true;
            _restarting = false;
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            _restarting = true;
        }

        protected override void OnStop()
        {
            base.OnStop();
            _application?.SendSleep();
        }

        /// <summary>The back button goes to the top modal page (which is popped if it does not handle it), else to the main page.</summary>
        public override void OnBackPressed()
        {
            var modal = _application?.MainPage?.Navigation.ModalStack.LastOrDefault();
            if (modal != null) {
                if (!modal.SendBackButtonPressed())
                    _application.MainPage.Navigation.PopModalAsync();
                return;
            }
            if (_application?.MainPage?.SendBackButtonPressed() == true)
                return;
            base.OnBackPressed();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement) { }
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        AView View { get; }
        event EventHandler<VisualElementChangedEventArgs> ElementChanged;
        SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint);
        void SetElement(VisualElement element);
    }

    /// <summary>A renderer: a native view group for one element, told when the element or its properties change.</summary>
    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public AView View => this;

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;
        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChangedGeneric;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null) {
                old.PropertyChanged -= OnElementPropertyChanged;
                old.SizeChanged -= OnElementSizeChanged;
            }
            Element = element;
            if (element != null) {
                element.PropertyChanged += OnElementPropertyChanged;
                element.SizeChanged += OnElementSizeChanged;
            }
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
            OnElementSizeChanged(element, EventArgs.Empty);
            MainLooper.Post(LayOutIfNotLaidOut);
        }

        /// <summary>
        /// The stand-in screen lays out pages but not always what is added to them later; an
        /// element with a renderer that has no size by then takes the size it asks for.
        /// </summary>
        void LayOutIfNotLaidOut()
        {
            if (Element == null || (Element.Width > 0 && Element.Height > 0))
                return;
            var size = Element.Measure(double.PositiveInfinity, double.PositiveInfinity, MeasureFlags.None).Request;
            if (size.Width > 0 && size.Height > 0)
                Element.Layout(new Rectangle(Math.Max(0, Element.X), Math.Max(0, Element.Y), size.Width, size.Height));
        }

        /// <summary>The native view takes the element's laid-out size, in pixels.</summary>
        void OnElementSizeChanged(object sender, EventArgs e)
        {
            if (Element != null && Element.Width > 0 && Element.Height > 0)
                Layout(0, 0, (int)Math.Ceiling(Element.Width * PhoneDeviceInfo.Scaling), (int)Math.Ceiling(Element.Height * PhoneDeviceInfo.Scaling));
        }

        /// <summary>
        /// Drawn as the platform would draw the element: its background, then the labels' text and
        /// the images (file or stream sources) of what it holds, each at its laid-out place.
        /// </summary>
        public override void Draw(global::Android.Graphics.Canvas canvas)
        {
            if (Element != null && !Element.BackgroundColor.IsDefault)
                canvas.DrawColor(Element.BackgroundColor.ToAndroid());
            base.Draw(canvas);
            if (Element == null)
                return;
            float scale = (float)PhoneDeviceInfo.Scaling;
            foreach (var view in Element.Descendants().OfType<View>().Where(v => v.IsVisible && v.Width > 0 && v.Height > 0)) {
                double x = 0, y = 0;
                for (Element e = view; e != null && e != Element; e = e.Parent)
                    if (e is VisualElement v) { x += v.X; y += v.Y; }
                var box = new SkiaSharp.SKRect((float)x * scale, (float)y * scale, (float)(x + view.Width) * scale, (float)(y + view.Height) * scale);
                if (view is Label label && !string.IsNullOrEmpty(label.Text))
                    DrawText(canvas, label, box, scale);
                else if (view is Image image)
                    DrawImage(canvas, image.Source, box);
            }
        }

        static void DrawText(global::Android.Graphics.Canvas canvas, Label label, SkiaSharp.SKRect box, float scale)
        {
            using (var font = new SkiaSharp.SKFont(SkiaSharp.SKTypeface.Default, (float)(label.FontSize > 0 ? label.FontSize : 14) * scale))
            using (var paint = new SkiaSharp.SKPaint { Color = (label.TextColor.IsDefault ? Color.Black : label.TextColor).ToAndroid().ToSK(), IsAntialias = true }) {
                float y = box.Top + font.Size;
                foreach (var line in label.Text.Split('\n')) {
                    canvas.SK.DrawText(line, box.Left, y, SkiaSharp.SKTextAlign.Left, font, paint);
                    y += font.Spacing;
                }
            }
        }

        static void DrawImage(global::Android.Graphics.Canvas canvas, ImageSource source, SkiaSharp.SKRect box)
        {
            SkiaSharp.SKBitmap bitmap = null;
            if (source is FileImageSource file && File.Exists(file.File))
                bitmap = SkiaSharp.SKBitmap.Decode(file.File);
            else if (source is StreamImageSource stream) {
                // The app's source may hand back the same stream each time: read it from its start.
                var data = stream.Stream?.Invoke(CancellationToken.None).GetAwaiter().GetResult();
                if (data != null && data.CanSeek)
                    data.Position = 0;
                if (data != null) {
                    var bytes = new MemoryStream();
                    data.CopyTo(bytes);
                    bitmap = SkiaSharp.SKBitmap.Decode(bytes.ToArray());
                }
            }
            if (bitmap == null)
                return;
            using (bitmap) {
                float fit = Math.Min(box.Width / bitmap.Width, box.Height / bitmap.Height);
                float w = bitmap.Width * fit, h = bitmap.Height * fit;
                var dst = SkiaSharp.SKRect.Create(box.Left + (box.Width - w) / 2, box.Top + (box.Height - h) / 2, w, h);
                using (var image = SkiaSharp.SKImage.FromBitmap(bitmap))
                    canvas.SK.DrawImage(image, dst, new SkiaSharp.SKSamplingOptions(SkiaSharp.SKFilterMode.Linear));
            }
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
            ElementChanged?.Invoke(this, new VisualElementChangedEventArgs(e.OldElement, e.NewElement));
            ElementChangedGeneric?.Invoke(this, e);
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        /// <summary>The element's plain measure, in pixels.</summary>
        public virtual SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
        {
            // The platform asks the native view to measure itself with Android's measure specs;
            // here the plain estimate is used, scaled through dp. For example, a 1080 px width
            // constraint becomes 1080 / 2.625 ≈ 411.4 dp, and a 100 dp request comes back as 262.5
            // px. A negative constraint stands for no limit.
            double scale = PhoneDeviceInfo.Scaling;
            var request = NativeSize.Estimate(Element, widthConstraint < 0 ? double.PositiveInfinity : widthConstraint / scale,
                heightConstraint < 0 ? double.PositiveInfinity : heightConstraint / scale);
            return new SizeRequest(new Size(request.Request.Width * scale, request.Request.Height * scale),
                new Size(request.Minimum.Width * scale, request.Minimum.Height * scale));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null) {
                Element.PropertyChanged -= OnElementPropertyChanged;
                Element.SizeChanged -= OnElementSizeChanged;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A renderer whose native view (Control) is made when the first element comes.</summary>
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);
            Control = control;
            if (control != null)
                AddView(control);
        }

        protected virtual TNativeView CreateNativeControl() => null;

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null) {
                var control = CreateNativeControl();
                if (control != null)
                    SetNativeControl(control);
            }
            base.OnElementChanged(e);
        }
    }

    public class FormsEditText : global::Android.Widget.EditText
    {
        public FormsEditText(Context context) : base(context) { }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(Context context) : base(context) { }

        protected override global::Android.Widget.TextView CreateNativeControl() => new global::Android.Widget.TextView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            // The text is copied only when an element arrives; unlike the platform's renderers,
            // which copy later Text changes to the control, this one leaves the control showing
            // the first text. EntryRenderer and EditorRenderer behave the same way.
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text ?? "";
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsEditText>
    {
        public EntryRenderer(Context context) : base(context) { }

        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text ?? "";
        }
    }

    public class EditorRenderer : ViewRenderer<Editor, FormsEditText>
    {
        public EditorRenderer(Context context) : base(context) { }

        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text ?? "";
        }
    }

    public class ImageRenderer : ViewRenderer<Image, global::Android.Widget.ImageView>
    {
        public ImageRenderer(Context context) : base(context) { }

        /// <summary>
        /// The image is never loaded into the ImageView; the platform's renderer decodes the
        /// element's Source into it.
        /// </summary>
        protected override global::Android.Widget.ImageView CreateNativeControl() => new global::Android.Widget.ImageView(Context);
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, global::Android.Widget.SearchView>
    {
        public SearchBarRenderer(Context context) : base(context) { }

        protected override global::Android.Widget.SearchView CreateNativeControl() => new global::Android.Widget.SearchView(Context);
    }

    public class TableViewRenderer : ViewRenderer<TableView, global::Android.Widget.ListView>
    {
        public TableViewRenderer(Context context) : base(context) { }

        /// <summary>
        /// The ListView gets no adapter, so it shows no cells, unlike the platform's renderer,
        /// which fills it from the table's sections.
        /// </summary>
        protected override global::Android.Widget.ListView CreateNativeControl() => new global::Android.Widget.ListView(Context);
    }

    /// <summary>
    /// Shows a Xamarin.Forms WebView's source in the native web view, goes back and forward when
    /// the element asks, and raises the element's Navigating and Navigated as the native pages
    /// start and finish.
    /// </summary>
    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        WebNavigationEvent _navigation = WebNavigationEvent.NewPage;

        public WebViewRenderer(Context context) : base(context) { }

        protected override global::Android.Webkit.WebView CreateNativeControl() => new global::Android.Webkit.WebView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement is IWebViewController old) {
                old.GoBackRequested -= OnGoBackRequested;
                old.GoForwardRequested -= OnGoForwardRequested;
            }
            if (e.NewElement is IWebViewController controller) {
                Control.SetWebViewClient(new FormsWebViewClient(this));
                controller.GoBackRequested += OnGoBackRequested;
                controller.GoForwardRequested += OnGoForwardRequested;
                Load(e.NewElement.Source);
            }
        }

        void OnGoBackRequested(object sender, EventArgs e)
        {
            _navigation = WebNavigationEvent.Back;
            Control.GoBack();
            UpdateCanGoBackForward();
        }

        void OnGoForwardRequested(object sender, EventArgs e)
        {
            _navigation = WebNavigationEvent.Forward;
            Control.GoForward();
            UpdateCanGoBackForward();
        }

        void UpdateCanGoBackForward()
        {
            ((IWebViewController)Element).CanGoBack = Control.CanGoBack();
            ((IWebViewController)Element).CanGoForward = Control.CanGoForward();
        }

        /// <summary>The client a platform's web view renderer gives its native view: it tells the element of each page.</summary>
        public class FormsWebViewClient : global::Android.Webkit.WebViewClient
        {
            readonly WebViewRenderer _renderer;

            public FormsWebViewClient(WebViewRenderer renderer) { _renderer = renderer; }

            public override void OnPageStarted(global::Android.Webkit.WebView view, string url, global::Android.Graphics.Bitmap favicon)
            {
                if (_renderer.Element is IWebViewController controller)
                    controller.SendNavigating(new WebNavigatingEventArgs(_renderer._navigation, new UrlWebViewSource { Url = url }, url));
            }

            public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
            {
                if (!(_renderer.Element is IWebViewController controller))
                    return;
                // Always reports Success; the platform reports failure when the native view
                // signals a load error. The element's eval and reload requests are not handled
                // either.
                controller.SendNavigated(new WebNavigatedEventArgs(_renderer._navigation, new UrlWebViewSource { Url = url }, url, WebNavigationResult.Success));
                _renderer.UpdateCanGoBackForward();
                _renderer._navigation = WebNavigationEvent.NewPage;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == WebView.SourceProperty.PropertyName)
                Load(Element.Source);
        }

        void Load(WebViewSource source)
        {
            switch (source) {
                case UrlWebViewSource url when url.Url != null:
                    Control.LoadUrl(url.Url);
                    break;
                case HtmlWebViewSource html:
                    Control.LoadDataWithBaseURL(html.BaseUrl, html.Html, "text/html", "UTF-8", null);
                    break;
            }
        }
    }

    public static class ColorExtensions
    {
        static byte Channel(double value) => (byte)Math.Round(255 * Math.Max(0, Math.Min(1, value)));

        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color(Channel(self.R), Channel(self.G), Channel(self.B), Channel(self.A));
    }

    public static class ViewExtensions
    {
        public static void RemoveFromParent(this AView view) => (view?.Parent as global::Android.Views.ViewGroup)?.RemoveView(view);
    }

    /// <summary>Drawables by name ("@drawable/x"): the app's resources are only ids here, so a drawable is a plain one.</summary>
    public static class ResourceManager
    {
        /// <summary>
        /// The name is ignored and a new empty Drawable is returned every time, while the platform
        /// resolves the named resource.
        /// </summary>
        public static global::Android.Graphics.Drawables.Drawable GetDrawable(Context context, string name) => new global::Android.Graphics.Drawables.Drawable();
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>The renderer of a master-detail page.</summary>
    public class MasterDetailPageRenderer : global::Android.Views.ViewGroup, IVisualElementRenderer
    {
        public MasterDetailPageRenderer(Context context) : base(context) { }

        public VisualElement Element { get; private set; }

        public AView View => this;

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = element;
            OnElementChanged(new VisualElementChangedEventArgs(old, element));
        }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e) => ElementChanged?.Invoke(this, e);

        public virtual SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint) =>
            new SizeRequest(new Size(Math.Max(0, widthConstraint), Math.Max(0, heightConstraint)));
    }
}

namespace AndroidX.AppCompat.App
{
    /// <summary>
    /// An empty body, so this class adds nothing to Activity, unlike the library's
    /// AppCompatActivity with its action bar and theming support.
    /// </summary>
    public class AppCompatActivity : global::Android.App.Activity
    {
    }
}
