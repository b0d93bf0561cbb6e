// Stand-in for the Java side of Mono.Android: Java.Lang, Java.IO, Java.Interop, Java.Text and Java.Util, on .NET.
using System;
using System.IO;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>The root of every Java-side object; on the stand-in it is a plain .NET object.</summary>
    public class Object : IJavaObject, IDisposable
    {
        /// <summary>
        /// Handles come from a counter, not from JNI as in Mono.Android, so they refer to no Java
        /// object and only tell instances apart.
        /// </summary>
        static long _nextHandle;
        readonly IntPtr _handle;

        public Object()
        {
            _handle = new IntPtr(System.Threading.Interlocked.Increment(ref _nextHandle));
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            _handle = handle != IntPtr.Zero ? handle : new IntPtr(System.Threading.Interlocked.Increment(ref _nextHandle));
        }

        public IntPtr Handle => _handle;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases nothing in this stub; in Mono.Android, disposing drops the object's JNI
        /// reference.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    /// <summary>The VM's memory figures, read from the .NET garbage collector.</summary>
    public class Runtime : Object
    {
        static readonly Runtime _runtime = new Runtime();

        public static Runtime GetRuntime() => _runtime;

        /// <summary>
        /// Memory figures come from the .NET garbage collector, not from a Java heap as on Android.
        /// </summary>
        public long TotalMemory() => GC.GetGCMemoryInfo().HeapSizeBytes > 0 ? GC.GetGCMemoryInfo().HeapSizeBytes : GC.GetTotalMemory(false);

        public long FreeMemory() => Math.Max(0, TotalMemory() - GC.GetTotalMemory(false));

        public long MaxMemory() => GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }
        public FileNotFoundException(string message) : base(message) { }
    }

    /// <summary>A path on the host's file system.</summary>
    public class File : Java.Lang.Object
    {
        readonly string _path;

        public File(string pathname)
        {
            _path = pathname ?? throw new ArgumentNullException(nameof(pathname));
        }

        public string Path => _path;
        public string AbsolutePath => System.IO.Path.GetFullPath(_path);
        public string CanonicalPath
        {
            get
            {
                var full = System.IO.Path.GetFullPath(_path);
                var info = new FileInfo(full);
                // Follows only a link at the full path itself, whereas Java's canonical path also
                // resolves links in the parent folders.
                return info.LinkTarget != null ? info.ResolveLinkTarget(true).FullName : full;
            }
        }

        public bool Exists() => System.IO.File.Exists(_path) || Directory.Exists(_path);

        public bool CreateNewFile()
        {
            if (Exists())
                return false;
            try
            {
                using (new FileStream(_path, FileMode.CreateNew)) { }
                return true;
            }
            catch (System.IO.IOException e)
            {
                throw new IOException(e.Message);
            }
        }

        public bool Delete()
        {
            try
            {
                if (System.IO.File.Exists(_path))
                    System.IO.File.Delete(_path);
                else if (Directory.Exists(_path))
                    Directory.Delete(_path);
                else
                    return false;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public bool SetReadable(bool readable, bool ownerOnly)
        {
            if (!Exists() || OperatingSystem.IsWindows())
                return Exists();
            var mode = System.IO.File.GetUnixFileMode(_path);
            var bits = ownerOnly ? UnixFileMode.UserRead : UnixFileMode.UserRead | UnixFileMode.GroupRead | UnixFileMode.OtherRead;
            System.IO.File.SetUnixFileMode(_path, readable ? mode | bits : mode & ~bits);
            return true;
        }

        public override string ToString() => _path;
    }

    /// <summary>An open file, as handed out by a ParcelFileDescriptor.</summary>
    public class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(Stream stream)
        {
            Stream = stream;
        }

        internal Stream Stream { get; }
    }

    public class OutputStream : Java.Lang.Object
    {
        public virtual void Write(byte[] buffer, int offset, int count) { }
        public virtual void Flush() { }
    }

    public class FileOutputStream : OutputStream
    {
        readonly Stream _stream;

        public FileOutputStream(FileDescriptor fdObj)
        {
            _stream = fdObj.Stream;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _stream.Write(buffer, offset, count);
            _stream.Flush();
        }

        public override void Flush() => _stream.Flush();
    }

    /// <summary>Reads a host file line by line ("r" mode is all the app asks for).</summary>
    public class RandomAccessFile : Java.Lang.Object
    {
        readonly StreamReader _reader;

        public RandomAccessFile(string name, string mode)
        {
            try
            {
                // Opens existing files only: a missing file throws even for "rw", where Java would
                // create it.
                _reader = new StreamReader(new FileStream(name, FileMode.Open, mode.Contains("w") ? FileAccess.ReadWrite : FileAccess.Read, FileShare.ReadWrite));
            }
            catch (System.IO.FileNotFoundException e)
            {
                throw new FileNotFoundException(e.Message);
            }
            catch (DirectoryNotFoundException e)
            {
                throw new FileNotFoundException(e.Message);
            }
        }

        /// <summary>
        /// Decodes with the StreamReader's encoding, UTF-8 by default, whereas Java's
        /// RandomAccessFile.readLine turns each byte into one character.
        /// </summary>
        public string ReadLine() => _reader.ReadLine();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _reader.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace Java.Interop
{
    /// <summary>Names a method for the Java side (the web view's script bridge).</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        public Date() : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) { }
        public Date(long date) { Time = date; }
        public long Time { get; set; }
        internal DateTime ToLocalDateTime() => DateTimeOffset.FromUnixTimeMilliseconds(Time).LocalDateTime;
    }
}

namespace Java.Text
{
    /// <summary>A date format of the current culture.</summary>
    public class DateFormat : Java.Lang.Object
    {
        readonly string _pattern;

        protected DateFormat(string pattern) { _pattern = pattern; }

        internal static DateFormat ForPattern(string pattern) => new DateFormat(pattern);

        /// <summary>
        /// The pattern is read as a .NET date format string, whose letters differ from those of
        /// Java's SimpleDateFormat.
        /// </summary>
        public string Format(Java.Util.Date date) => date.ToLocalDateTime().ToString(_pattern);
    }
}
