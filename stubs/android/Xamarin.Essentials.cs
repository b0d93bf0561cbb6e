// Stand-in for Xamarin.Essentials on the stand-in phone (its build for this platform throws): Preferences in a file, DeviceInfo, DeviceDisplay, MainThread, AppInfo, Platform.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using StandIn;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Android.App.Activity CurrentActivity { get; private set; }

        /// <summary>
        /// Only records the activity it is given, so CurrentActivity stays fixed at that one; the
        /// library's Init also registers activity lifecycle callbacks and keeps CurrentActivity
        /// following whichever activity is current.
        /// </summary>
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle) => CurrentActivity = activity;
    }

    /// <summary>The app's preferences, kept in a JSON file in the app's folder.</summary>
    public static class Preferences
    {
        static readonly object _lock = new object();

        static string FilePath => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "shared_prefs", "xamarin.essentials.json");

        static Dictionary<string, JsonElement> Load()
        {
            try {
                if (File.Exists(FilePath))
                    return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, JsonElement>();
            } catch (JsonException) {
            }
            return new Dictionary<string, JsonElement>();
        }

        static void Save(Dictionary<string, JsonElement> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            var temp = FilePath + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(values));
            File.Move(temp, FilePath, true);
        }

        public static bool Get(string key, bool defaultValue)
        {
            lock (_lock)
                return Load().TryGetValue(key, out var value) && (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False) ? value.GetBoolean() : defaultValue;
        }

        public static void Set(string key, bool value)
        {
            lock (_lock) {
                var values = Load();
                values[key] = JsonSerializer.SerializeToElement(value);
                Save(values);
            }
        }
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string _name;

        DevicePlatform(string name) { _name = name; }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public bool Equals(DevicePlatform other) => _name == other._name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public override string ToString() => _name ?? "";
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    /// <summary>The stand-in phone, as Android.OS.Build describes it.</summary>
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static string Manufacturer => Android.OS.Build.Manufacturer;
        public static string Model => Android.OS.Build.Model;
        public static string VersionString => Android.OS.Build.VERSION.Release;
        public static Version Version => System.Version.TryParse(VersionString.Contains('.') ? VersionString : VersionString + ".0", out var v) ? v : new Version(0, 0);
    }

    public enum DisplayOrientation
    {
        Unknown = 0,
        Portrait = 1,
        Landscape = 2,
    }

    public enum DisplayRotation
    {
        Unknown = 0,
        Rotation0 = 1,
        Rotation90 = 2,
        Rotation180 = 3,
        Rotation270 = 4,
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
            Rotation = rotation;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
        public DisplayRotation Rotation { get; }
    }

    /// <summary>The phone's screen, in pixels.</summary>
    public static class DeviceDisplay
    {
        /// <summary>
        /// A fixed screen of 1080x1920 at density 2.625, portrait and unrotated, on every call; the
        /// library reads the real display's metrics and current rotation.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920, 2.625, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
    }

    public static class MainThread
    {
        public static bool IsMainThread => MainLooper.IsMainThread;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                MainLooper.Post(action);
        }
    }

    public static class AppInfo
    {
        public static string PackageName => Android.App.Application.Context.PackageName;

        /// <summary>Opens the phone's settings page for the app: a line prints, nothing more.</summary>
        public static void ShowSettingsUI() => StandInConsole.WriteLine("[settings] the app's system settings page opens (nothing to set on the stand-in phone)");
    }
}
