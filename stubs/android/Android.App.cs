// Stand-in for Mono.Android's application model: Android, Android.App, Android.Content(.PM/.Res), Android.OS, Android.Runtime, Android.Util and the small system services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
        }
    }

    public static class Resource
    {
        public static class Id
        {
            public const int Content = 16908290;
        }
    }
}

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public static class Extensions
    {
        /// <summary>
        /// This cast succeeds only when the managed object already is a TResult. Xamarin's JavaCast
        /// checks the Java object instead, so a wrapper whose Java object implements the type casts
        /// there but throws InvalidCastException here.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            if (instance == null)
                return null;
            return instance as TResult ?? throw new InvalidCastException($"{instance.GetType()} is not a {typeof(TResult)}");
        }
    }

    /// <summary>A .NET stream over a Java output stream.</summary>
    public class OutputStreamInvoker : Stream
    {
        readonly Java.IO.OutputStream _stream;

        /// <summary>
        /// Dispose is not overridden, so disposing this stream never closes the Java stream;
        /// Xamarin's OutputStreamInvoker closes it.
        /// </summary>
        public OutputStreamInvoker(Java.IO.OutputStream stream)
        {
            _stream = stream;
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() => _stream.Flush();
        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => _stream.Write(buffer, offset, count);
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }

    /// <summary>Resource ids are the constants in the app's Resource class; nothing to update.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Util
{
    /// <summary>The log: each line prints to the stand-in console.</summary>
    public static class Log
    {
        static int Write(string level, string tag, string msg)
        {
            StandInConsole.WriteLine($"{level}/{tag}: {msg}");
            // This always returns 0, where Android's Log methods return the number of bytes
            // written.
            return 0;
        }

        public static int Warn(string tag, string msg) => Write("W", tag, msg);
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    public class AndroidRuntimeException : Java.Lang.RuntimeException
    {
        public AndroidRuntimeException() { }
        public AndroidRuntimeException(string message) : base(message) { }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        JellyBeanMr2 = 18,
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
    }

    /// <summary>The stand-in phone's build.</summary>
    public static class Build
    {
        public static string Brand => "StandIn";
        public static string Manufacturer => "StandIn";
        public static string Model => "Stand-in Phone";
        public static string Product => "standin_phone";
        public static string Display => "standin-11.0";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
            public static string Release => "11";
        }
    }

    /// <summary>The main thread's looper (the stand-in has only that one).</summary>
    public class Looper : Java.Lang.Object
    {
        Looper() { }

        public static Looper MainLooper { get; } = new Looper();
    }

    /// <summary>Runs actions on its looper's thread, now or after a delay.</summary>
    public class Handler : Java.Lang.Object
    {
        /// <summary>
        /// The looper argument is ignored: every post goes to the one main looper. Post and
        /// PostDelayed always return true, where Android returns false once the looper is quitting.
        /// </summary>
        public Handler(Looper looper) { }

        public bool Post(Action action)
        {
            StandIn.MainLooper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            StandIn.MainLooper.PostDelayed(action, TimeSpan.FromMilliseconds(Math.Max(0, delayMillis)));
            return true;
        }
    }

    /// <summary>A map of values by key.</summary>
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle() { }

        public Bundle(Bundle original)
        {
            if (original != null)
                foreach (var kv in original._values)
                    _values[kv.Key] = kv.Value;
        }

        public ICollection<string> KeySet() => _values.Keys.ToList();
        public object Get(string key) => _values.TryGetValue(key, out var v) ? v : null;
        internal void Put(string key, object value) => _values[key] = value;

        public void PutBoolean(string key, bool value) => _values[key] = value;
        public void PutInt(string key, int value) => _values[key] = value;
        public void PutString(string key, string value) => _values[key] = value;
        public void PutFloat(string key, float value) => _values[key] = value;

        public bool GetBoolean(string key, bool defaultValue = false) => _values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public float GetFloat(string key, float defaultValue = 0) => _values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public string GetString(string key) => _values.TryGetValue(key, out var v) ? v as string : null;
        public string GetString(string key, string defaultValue) => GetString(key) ?? defaultValue;
    }

    public class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }
        public void Cancel() => IsCanceled = true;
    }

    /// <summary>External storage is a folder of the host ("sdcard" in the user's folder), always mounted.</summary>
    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public const string MediaMountedReadOnly = "mounted_ro";
        public static readonly string DirectoryDcim = "DCIM";
        public static readonly string DirectoryPictures = "Pictures";

        static string Root => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "sdcard");

        public static string ExternalStorageState => MediaMounted;

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(Path.Combine(Root, type ?? ""));
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
        public Binder() { }
    }

    [Flags]
    public enum ParcelFileMode
    {
        WriteOnly = 0x20000000,
        ReadOnly = 0x10000000,
        ReadWrite = 0x30000000,
        Create = 0x08000000,
        Truncate = 0x04000000,
        Append = 0x02000000,
    }

    /// <summary>An open host file.</summary>
    public class ParcelFileDescriptor : Java.Lang.Object
    {
        readonly FileStream _stream;

        ParcelFileDescriptor(FileStream stream)
        {
            _stream = stream;
            FileDescriptor = NewDescriptor(stream);
        }

        static Java.IO.FileDescriptor NewDescriptor(Stream stream) =>
            (Java.IO.FileDescriptor)Activator.CreateInstance(typeof(Java.IO.FileDescriptor), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { stream }, null);

        public Java.IO.FileDescriptor FileDescriptor { get; }

        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode)
        {
            var access = (mode & ParcelFileMode.ReadWrite) == ParcelFileMode.ReadWrite ? FileAccess.ReadWrite
                : (mode & ParcelFileMode.WriteOnly) != 0 ? FileAccess.Write : FileAccess.Read;
            // Truncate maps to FileMode.Create, so a missing file is created even without the
            // Create flag. Append is never applied, so writes start at offset 0. Android fails the
            // first case with FileNotFoundException and appends in the second.
            var fileMode = (mode & ParcelFileMode.Truncate) != 0 ? FileMode.Create
                : (mode & ParcelFileMode.Create) != 0 ? FileMode.OpenOrCreate : FileMode.Open;
            try {
                return new ParcelFileDescriptor(new FileStream(file.Path, fileMode, access, FileShare.ReadWrite));
            } catch (FileNotFoundException e) {
                throw new Java.IO.FileNotFoundException(e.Message);
            }
        }

        internal Stream Stream => _stream;

        public void Close() => _stream.Dispose();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _stream.Dispose();
            base.Dispose(disposing);
        }
    }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        KeyboardHidden = 0x20,
        ScreenSize = 0x400,
        UiMode = 0x200,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MatchDefaultOnly = 0x10000,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        User = 2,
        Behind = 3,
        Sensor = 4,
        Nosensor = 5,
        FullUser = 13,
    }

    public class ResolveInfo : Java.Lang.Object
    {
        internal ResolveInfo(ComponentName component) { Component = component; }
        internal ComponentName Component { get; }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
    }

    /// <summary>
    /// Knows the app's own activities (by type) and one other app, the stand-in phone's system app,
    /// which takes every implicit intent (view, send, dial ...) and prints it.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        /// <summary>The app's package: its version is that of the assembly holding the app's Application class.</summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // The package name and flags are ignored, so any name gets the app's own version
            // rather than NameNotFoundException. A version of 2.3 (Build -1) gives "2.3.0", and an
            // assembly with no version gives "1.0.0".
            var version = Android.App.Application.Context.GetType().Assembly.GetName().Version ?? new Version(1, 0, 0);
            return new PackageInfo { VersionName = $"{version.Major}.{version.Minor}.{Math.Max(0, version.Build)}" };
        }

        public ResolveInfo ResolveActivity(Intent intent, PackageInfoFlags flags)
        {
            var component = intent?.ResolveActivity(this);
            return component == null ? null : new ResolveInfo(component);
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's assets: files in the "Assets" folder beside the program.</summary>
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");

        public Stream Open(string fileName)
        {
            var path = Path.Combine(Root, fileName ?? "");
            if (!File.Exists(path))
                throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(path);
        }

    }

    /// <summary>The system's named resources that the app looks up (only dimensions, in pixels).</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        static readonly Dictionary<string, int> _ids = new Dictionary<string, int> {
            { "android:dimen/status_bar_height", 17104912 },
            { "android:dimen/navigation_bar_height", 17104913 },
            { "android:id/search_plate", 16909340 },
            { "android:id/search_src_text", 16909341 },
            { "android:id/search_mag_icon", 16909342 },
            { "android:id/search_close_btn", 16909343 },
        };

        static readonly Dictionary<int, int> _dimensionPixels = new Dictionary<int, int> {
            { 17104912, 63 },   // 24 dp at 2.625
            { 17104913, 126 },  // 48 dp
        };

        /// <summary>The id of a named resource ("package:type/name", or the name with type and package apart); 0 if there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage) =>
            _ids.TryGetValue(name.Contains(':') ? name : $"{defPackage}:{defType}/{name}", out var id) ? id : 0;

        public int GetDimensionPixelSize(int id)
        {
            if (!_dimensionPixels.TryGetValue(id, out var px))
                throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            return px;
        }

        /// <summary>
        /// This derives from AndroidRuntimeException here. Android's Resources.NotFoundException
        /// extends RuntimeException directly, so on a device a catch of AndroidRuntimeException
        /// does not catch it.
        /// </summary>
        public class NotFoundException : Android.Util.AndroidRuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}

namespace Android.Content
{
    using Android.Content.PM;
    using Android.Content.Res;
    using Android.OS;

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x4000000,
        NewDocument = 0x80000,
    }

    public enum IntentUriType
    {
        None = 0,
        Scheme = 1,
    }

    public enum FileCreationMode
    {
        Private = 0,
    }

    public class ActivityNotFoundException : Android.Util.AndroidRuntimeException
    {
        public ActivityNotFoundException() { }
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        /// <summary>
        /// ClassName is the .NET full type name, whereas on Android a component of a Xamarin type
        /// carries the name of its Java callable wrapper.
        /// </summary>
        public ComponentName(Context context, Type type) : this(context?.PackageName ?? Context.StandInPackageName, type.FullName)
        {
            Type = type;
        }

        public string PackageName { get; }
        public string ClassName { get; }
        internal Type Type { get; }

        public override string ToString() => PackageName + "/" + ClassName;
    }

    /// <summary>
    /// The stand-in's context: the app's files, its assets and resources, and the phone's services.
    /// Activities of the app start in-process on the main thread; an intent for another app prints
    /// and goes nowhere.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        internal const string StandInPackageName = "com.melrafen.xpulsar";

        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string PrintService = "print";
        public const string TelephonyService = "phone";
        public const string WindowService = "window";
        public const string LocationService = "location";

        protected Context() { }
        protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual AssetManager Assets => AssetManager.Instance;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual Resources Resources => Resources.Instance;
        public virtual string PackageName => StandInPackageName;

        public virtual Java.Lang.Object GetSystemService(string name) => SystemServices.Get(name);

        /// <summary>
        /// There is no NewTask check here. Android throws AndroidRuntimeException when a
        /// non-activity context starts an activity without ActivityFlags.NewTask.
        /// </summary>
        public virtual void StartActivity(Intent intent) => Android.App.Activity.Launch(this, intent, null, 0);

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Named(name);

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => BroadcastReceiver.Register(this, receiver, filter);

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => BroadcastReceiver.Unregister(receiver);

        public virtual ComponentName StartService(Intent service) => Android.App.Service.Start(service);

        public virtual bool StopService(Intent name) => Android.App.Service.Stop(name);

        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) => Android.App.Service.BindTo(service, conn, flags);

        public virtual void UnbindService(IServiceConnection conn) => Android.App.Service.Unbind(conn);

    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        protected ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>The phone's system services, one of each, made when first asked for.</summary>
    static class SystemServices
    {
        static readonly Dictionary<string, Java.Lang.Object> _services = new Dictionary<string, Java.Lang.Object>();

        public static Java.Lang.Object Get(string name)
        {
            lock (_services) {
                if (!_services.TryGetValue(name ?? "", out var service)) {
                    service = name switch {
                        Context.ConnectivityService => new Android.Net.ConnectivityManager(),
                        Context.InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                        Context.NotificationService => new Android.App.NotificationManager(),
                        Context.PrintService => new Android.Print.PrintManager(),
                        Context.TelephonyService => new Android.Telephony.TelephonyManager(),
                        Context.WindowService => new Android.Views.WindowManager(),
                        Context.LocationService => new Android.Locations.LocationManager(),
                        _ => null,
                    };
                    if (service != null)
                        _services[name] = service;
                }
                return service;
            }
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraCc = "android.intent.extra.CC";
        public const string ExtraBcc = "android.intent.extra.BCC";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";

        Bundle _extras;
        readonly List<string> _categories = new List<string>();

        public Intent() { }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public ComponentName Component { get; set; }
        public Intent Selector { get; set; }
        public IList<string> Categories => _categories;
        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        Bundle Put(string name, object value)
        {
            (_extras ??= new Bundle()).Put(name, value);
            return _extras;
        }

        public Intent PutExtra(string name, bool value) { Put(name, value); return this; }
        public Intent PutExtra(string name, int value) { Put(name, value); return this; }
        public Intent PutExtra(string name, float value) { Put(name, value); return this; }
        public Intent PutExtra(string name, string value) { Put(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { Put(name, value); return this; }
        public Intent PutParcelableArrayListExtra(string name, IList<Android.OS.IParcelable> value) { Put(name, value?.ToList()); return this; }

        /// <summary>
        /// Duplicates are kept in the list; Android keeps categories as a set, so adding one twice
        /// has no effect there.
        /// </summary>
        public Intent AddCategory(string category) { _categories.Add(category); return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
        public Intent SetType(string type) { Type = type; Data = null; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public void SetSelector(Intent selector) => Selector = selector;

        /// <summary>The app's activity that the intent names, or the stand-in system app for an implicit intent with an action.</summary>
        public ComponentName ResolveActivity(PackageManager pm)
        {
            // An explicit intent built from package and class strings has no Type, so it resolves
            // to null even for a component Android could find.
            if (Component != null)
                return Component.Type != null && typeof(Android.App.Activity).IsAssignableFrom(Component.Type) ? Component : null;
            return string.IsNullOrEmpty(Action) ? null : new ComponentName("android", "StandInSystemApp");
        }

        /// <summary>Parses "intent:" and "intent://...#Intent;scheme=...;action=...;end" URIs (and plain URIs as VIEW).</summary>
        public static Intent ParseUri(string uri, IntentUriType flags)
        {
            var intent = new Intent(ActionView);
            int hash = uri.IndexOf("#Intent;", StringComparison.Ordinal);
            string data = hash >= 0 ? uri.Substring(0, hash) : uri;
            string scheme = null;
            if (hash >= 0) {
                foreach (var part in uri.Substring(hash + 8).Split(';')) {
                    int eq = part.IndexOf('=');
                    if (eq < 0)
                        continue;
                    var key = part.Substring(0, eq);
                    var value = Uri.UnescapeDataString(part.Substring(eq + 1));
                    switch (key) {
                        case "scheme": scheme = value; break;
                        case "action": intent.Action = value; break;
                        case "category": intent.AddCategory(value); break;
                        case "type": intent.Type = value; break;
                        case "component": {
                            var slash = value.IndexOf('/');
                            // A value such as "pkg/.Cls" keeps ".Cls" as the class name, whereas
                            // Android prefixes the package to a class starting with a dot. Only S.
                            // extras are read, so typed extras such as i. and B., and launchFlags,
                            // are dropped.
                            intent.Component = slash > 0 ? new ComponentName(value.Substring(0, slash), value.Substring(slash + 1)) : null;
                            break;
                        }
                        default:
                            if (key.StartsWith("S."))
                                intent.PutExtra(key.Substring(2), value);
                            break;
                    }
                }
            }
            if (data.StartsWith("intent:", StringComparison.Ordinal))
                data = (scheme ?? "intent") + data.Substring("intent".Length);
            if (data.Length > 0)
                intent.Data = Android.Net.Uri.Parse(data);
            return intent;
        }

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add(Action);
            if (Component != null) parts.Add("cmp=" + Component);
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (_extras != null)
                foreach (var key in _extras.KeySet())
                    parts.Add(key + "=" + Show(_extras.Get(key)));
            return "Intent { " + string.Join(" ", parts) + " }";
        }

        static string Show(object value) => value switch {
            null => "null",
            string s => s,
            System.Collections.IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]",
            _ => value.ToString(),
        };
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> _actions = new List<string>();

        public IntentFilter() { }
        public IntentFilter(string action) { AddAction(action); }

        public void AddAction(string action) => _actions.Add(action);
        public bool HasAction(string action) => _actions.Contains(action);
    }

    /// <summary>
    /// A receiver of broadcasts. Registering for the connectivity change gets the current state
    /// at once, as the phone's sticky broadcast does.
    /// </summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        static readonly List<(Context, BroadcastReceiver, IntentFilter)> _registered = new List<(Context, BroadcastReceiver, IntentFilter)>();

        public abstract void OnReceive(Context context, Intent intent);

        internal static Intent Register(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (_registered)
                _registered.Add((context, receiver, filter));
            Intent sticky = null;
            if (filter != null && filter.HasAction(Android.Net.ConnectivityManager.ConnectivityAction)) {
                // The sticky intent carries no extras, so a receiver reading ConnectivityManager's
                // extras gets their defaults, unlike Android's sticky connectivity broadcast.
                sticky = new Intent(Android.Net.ConnectivityManager.ConnectivityAction);
                var send = sticky;
                MainLooper.Post(() => receiver.OnReceive(context, send));
            }
            return sticky;
        }

        internal static void Unregister(BroadcastReceiver receiver)
        {
            // An unknown receiver is ignored here; Android throws IllegalArgumentException for a
            // receiver that is not registered.
            lock (_registered)
                _registered.RemoveAll(r => r.Item2 == receiver);
        }
    }

    public interface IServiceConnection : Android.Runtime.IJavaObject
    {
        void OnServiceConnected(ComponentName name, IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    [Flags]
    public enum Bind
    {
        AutoCreate = 1,
    }

    public class ContentValues : Java.Lang.Object
    {
    }

    /// <summary>The phone's content providers: it has no calendars and no media index, so queries find nothing.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            new Android.Database.EmptyCursor(projection ?? new string[0]);

        public int Delete(Android.Net.Uri url, string where, string[] selectionArgs) => 0;
    }

    public static class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id) =>
            Android.Net.Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id);
    }

    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        long GetLong(string key, long defValue);
        int GetInt(string key, int defValue);
        string GetString(string key, string defValue);
        bool Contains(string key);
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        void Apply();
        bool Commit();
    }

    /// <summary>Shared preferences, kept in memory for the life of the process.</summary>
    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> _byName = new Dictionary<string, SharedPreferences>();
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static SharedPreferences Named(string name)
        {
            lock (_byName) {
                if (!_byName.TryGetValue(name ?? "", out var prefs))
                    _byName[name ?? ""] = prefs = new SharedPreferences();
                return prefs;
            }
        }

        T Get<T>(string key, T defValue)
        {
            // A stored value of another type yields the default here, while Android's
            // SharedPreferences throws ClassCastException.
            lock (_values)
                return _values.TryGetValue(key, out var v) && v is T t ? t : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public string GetString(string key, string defValue) => Get(key, defValue);
        public bool Contains(string key) { lock (_values) return _values.ContainsKey(key); }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences _prefs;
            readonly Dictionary<string, object> _changes = new Dictionary<string, object>();

            public Editor(SharedPreferences prefs) { _prefs = prefs; }

            ISharedPreferencesEditor Put(string key, object value) { _changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);

            /// <summary>
            /// Apply commits at once and nothing reaches disk; Android applies in memory and writes
            /// the file in the background.
            /// </summary>
            public void Apply() => Commit();

            public bool Commit()
            {
                lock (_prefs._values)
                    foreach (var kv in _changes) {
                        if (kv.Value == null)
                            _prefs._values.Remove(kv.Key);
                        else
                            _prefs._values[kv.Key] = kv.Value;
                    }
                _changes.Clear();
                return true;
            }
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context) =>
            (context ?? Android.App.Application.Context).GetSharedPreferences(Android.Content.Context.StandInPackageName + "_preferences", Android.Content.FileCreationMode.Private);
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool MainLauncher { get; set; }
    }

    /// <summary>Names the app's Application class (the manifest's application element).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    /// <summary>
    /// The app's Application object. Application.Context is the one made last (a plain one if the
    /// app makes none). The host calls OnCreate, as the system does.
    /// </summary>
    public class Application : ContextWrapper
    {
        static Application _current;

        public Application()
        {
            _current = this;
        }

        protected Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            _current = this;
        }

        public static Context Context
        {
            get
            {
                if (_current == null)
                    _current = new Application();
                return _current;
            }
        }

        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }
    }

    /// <summary>
    /// An activity. The host drives the one it starts through PerformCreate/Start/Resume...; an
    /// activity of the app started with StartActivity runs the same way on the main thread.
    /// StartActivityForResult stands for another activity that finishes at once with Result.Ok.
    /// </summary>
    public class Activity : ContextWrapper
    {
        readonly Android.Widget.FrameLayout _content;

        public Activity()
        {
            _content = new Android.Widget.FrameLayout(this) { Id = Android.Resource.Id.Content };
            var decor = new Android.Widget.FrameLayout(this);
            decor.AddView(_content);
            decor.Layout(0, 0, Android.Views.Display.WidthPixels, Android.Views.Display.HeightPixels);
        }

        public Intent Intent { get; set; }
        public virtual ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        /// <summary>
        /// This is always null, unlike Android, which returns the focused view.
        /// </summary>
        public virtual Android.Views.View CurrentFocus => null;

        public virtual Android.Views.View FindViewById(int id) => _content.RootView.FindViewById(id);

        public virtual void SetContentView(Android.Views.View view)
        {
            _content.RemoveAllViews();
            _content.AddView(view);
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        protected virtual void OnNewIntent(Intent intent) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();

        // The system's calls into the activity, for the host.
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        public void PerformStart() => OnStart();
        public void PerformRestart() => OnRestart();
        public void PerformResume() => OnResume();
        public void PerformPause() => OnPause();
        public void PerformStop() => OnStop();
        public void PerformSaveInstanceState(Bundle outState) => OnSaveInstanceState(outState);
        public void PerformDestroy()
        {
            IsDestroyed = true;
            OnDestroy();
        }
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            StandIn.MainLooper.Post(() => {
                PerformPause();
                PerformStop();
                PerformDestroy();
            });
        }

        public void StartActivityForResult(Intent intent, int requestCode) => Launch(this, intent, this, requestCode);

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Every permission is granted without asking; on Android the user may refuse, giving
            // Permission.Denied entries.
            StandIn.MainLooper.Post(() => OnRequestPermissionsResult(requestCode, permissions,
                permissions.Select(p => Permission.Granted).ToArray()));
        }

        internal static void Launch(Context from, Intent intent, Activity forResult, int requestCode)
        {
            if (intent == null)
                throw new ArgumentNullException(nameof(intent));
            var type = intent.Component?.Type;
            if (forResult != null) {
                if (type == null && !string.IsNullOrEmpty(intent.Action))
                    StandInConsole.WriteLine("[intent to another app] " + intent);
                if (type == null && intent.Action == Intent.ActionDial)
                    Android.Telephony.TelephonyManager.Dial(intent.Data?.ToString());
                // Even one of the app's own activities is not started here: OnActivityResult gets
                // Result.Ok with the request intent as data. Android instead runs the activity and
                // reports what it set, or Canceled.
                StandIn.MainLooper.Post(() => forResult.PerformActivityResult(requestCode, Result.Ok, intent));
                return;
            }
            // Launch flags are ignored and a new instance is always made, so SingleTop and
            // ClearTop never lead to OnNewIntent. The calling activity is also not paused or
            // stopped, as it would be on Android.
            if (type != null && typeof(Activity).IsAssignableFrom(type)) {
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = intent;
                StandIn.MainLooper.Post(() => {
                    activity.PerformCreate(null);
                    activity.PerformStart();
                    activity.PerformResume();
                });
                return;
            }
            if (intent.ResolveActivity(from.PackageManager) == null)
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            StandInConsole.WriteLine("[intent to another app] " + intent);
        }
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1,
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }

    /// <summary>
    /// A service of the app, run in-process: StartService and BindService make it (OnCreate) on
    /// the main thread, a start calls OnStartCommand, a bind hands OnBind's binder to the
    /// connection; when it is neither started nor bound any more it is destroyed.
    /// </summary>
    public class Service : ContextWrapper
    {
        static readonly Dictionary<Type, Service> _running = new Dictionary<Type, Service>();
        static readonly Dictionary<IServiceConnection, Service> _bindings = new Dictionary<IServiceConnection, Service>();
        bool _started;
        int _startId;
        IBinder _binder;

        public Service() { }
        protected Service(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual IBinder OnBind(Intent intent) => null;
        public virtual void OnDestroy() { }
        public virtual void OnTaskRemoved(Intent rootIntent) { }

        public void StopSelf()
        {
            MainLooper.Post(() => {
                _started = false;
                DestroyIfUnused();
            });
        }

        static Type ServiceType(Intent intent)
        {
            var type = intent?.Component?.Type;
            if (type == null || !typeof(Service).IsAssignableFrom(type))
                throw new ArgumentException("Service Intent must be explicit: " + intent);
            return type;
        }

        static Service Running(Type type, bool create)
        {
            Service service;
            lock (_running) {
                if (_running.TryGetValue(type, out service) || !create)
                    return service;
                service = (Service)Activator.CreateInstance(type);
                _running[type] = service;
            }
            service.OnCreate();
            return service;
        }

        void DestroyIfUnused()
        {
            lock (_running) {
                if (_started || _bindings.ContainsValue(this) || !_running.Remove(GetType()))
                    return;
            }
            OnDestroy();
        }

        internal static ComponentName Start(Intent intent)
        {
            var type = ServiceType(intent);
            MainLooper.Post(() => {
                var service = Running(type, true);
                service._started = true;
                service.OnStartCommand(intent, 0, ++service._startId);
            });
            return intent.Component;
        }

        internal static bool Stop(Intent intent)
        {
            var type = ServiceType(intent);
            bool running;
            lock (_running)
                running = _running.ContainsKey(type);
            MainLooper.Post(() => {
                var service = Running(type, false);
                if (service == null)
                    return;
                service._started = false;
                service.DestroyIfUnused();
            });
            return running;
        }

        internal static bool BindTo(Intent intent, IServiceConnection conn, Bind flags)
        {
            var type = ServiceType(intent);
            MainLooper.Post(() => {
                // Without AutoCreate, a service that is not running is never connected, even if it
                // starts later, and BindTo still returns true. Android connects once the service
                // starts.
                var service = Running(type, (flags & Bind.AutoCreate) != 0);
                if (service == null)
                    return;
                service._binder ??= service.OnBind(intent);
                lock (_running)
                    _bindings[conn] = service;
                conn.OnServiceConnected(intent.Component, service._binder);
            });
            return true;
        }

        internal static void Unbind(IServiceConnection conn)
        {
            MainLooper.Post(() => {
                Service service;
                lock (_running) {
                    // An unknown connection is ignored; Android throws IllegalArgumentException
                    // for a connection that is not bound.
                    if (!_bindings.Remove(conn, out service))
                        return;
                }
                service.DestroyIfUnused();
            });
        }
    }

    public class Dialog : Java.Lang.Object
    {
        public virtual void Show() { }
    }

    /// <summary>An alert: prints its title, message and buttons on the console and reads the choice.</summary>
    public class AlertDialog : Dialog
    {
        string _title, _message, _positive, _negative;
        EventHandler<DialogClickEventArgs> _onPositive, _onNegative;

        public override void Show()
        {
            StandInConsole.WriteLine("[alert] " + _title);
            if (!string.IsNullOrEmpty(_message))
                StandInConsole.WriteLine(_message);
            var choices = new List<(string, EventHandler<DialogClickEventArgs>, int)>();
            if (_positive != null) choices.Add((_positive, _onPositive, -1));
            if (_negative != null) choices.Add((_negative, _onNegative, -2));
            for (int i = 0; i < choices.Count; i++)
                StandInConsole.WriteLine($"  {i + 1}. {choices[i].Item1}");
            if (choices.Count == 0)
                return;
            // Show blocks for a console answer and runs the handler before it returns, whereas
            // Android's Show returns at once and the handler runs on a later click. An unparsable
            // or out-of-range answer picks the last button, so with both buttons "x" gives 2, the
            // negative handler, with which -2.
            var answer = StandInConsole.Ask("choice:");
            int n = int.TryParse(answer?.Trim(), out var k) && k >= 1 && k <= choices.Count ? k : choices.Count;
            choices[n - 1].Item2?.Invoke(this, new DialogClickEventArgs(choices[n - 1].Item3));
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog _dialog = new AlertDialog();

            public Builder(Context context) { }

            public Builder SetTitle(string title) { _dialog._title = title; return this; }
            public Builder SetMessage(string message) { _dialog._message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog._positive = text; _dialog._onPositive = handler; return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog._negative = text; _dialog._onNegative = handler; return this; }
            /// <summary>
            /// This returns the same dialog on every call, where Android's Create makes a new one.
            /// </summary>
            public AlertDialog Create() => _dialog;
        }
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5,
    }

    public enum NotificationPriority
    {
        Min = -2,
        Low = -1,
        Default = 0,
        High = 1,
        Max = 2,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title;
        internal string Text;
        internal string ChannelId;
        internal PendingIntent ContentIntent;

        public override string ToString() => string.IsNullOrEmpty(Text) ? Title : Title + ": " + Text;
    }

    /// <summary>The notification shade: a posted notification prints.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();

        public void CreateNotificationChannel(NotificationChannel channel) => _channels[channel.Id] = channel;

        /// <summary>
        /// Every notification prints, even with no channel created for its ChannelId; on Android 8
        /// and later such a notification is not shown. The id is ignored, so posting again under
        /// the same id prints again instead of replacing it.
        /// </summary>
        public void Notify(int id, Notification notification) => StandInConsole.WriteLine("[notification] " + notification);

    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        UpdateCurrent = 0x8000000,
        Immutable = 0x4000000,
    }

    public class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent) { Intent = intent; }

        internal Intent Intent { get; }

        /// <summary>
        /// A new object is made on each call, ignoring requestCode and flags. Android returns the
        /// same PendingIntent for an equal intent and request code, and UpdateCurrent replaces its
        /// extras.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }
}

namespace Android.Content
{
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}
