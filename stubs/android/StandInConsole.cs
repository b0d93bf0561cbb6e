// Stand-in: the console that the stand-in screen and the device stand-ins share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace StandIn
{
    /// <summary>
    /// The one console of the stand-in phone. One reader thread reads the input into a queue of
    /// lines, which the screen and Ask take from in order, so that input typed ahead (or piped in)
    /// goes to whoever asks next. What a device would sense (a file path for the camera,
    /// "latitude,longitude", a barcode's text) is asked here; an empty answer is a cancel.
    /// </summary>
    public static class StandInConsole
    {
        public static TextReader In = Console.In;
        public static TextWriter Out = Console.Out;

        /// <summary>Lines taken are written out, so that a transcript of piped input shows them.</summary>
        public static bool Echo = Console.IsInputRedirected;

        static readonly object _lock = new object();
        static readonly object _linesLock = new object();
        static readonly Queue<string> _lines = new Queue<string>();
        static Thread _reader;
        static bool _ended;
        static int _asking;

        public static void WriteLine(string text)
        {
            lock (_lock) {
                Out.WriteLine(text);
                Out.Flush();
            }
        }

        internal static void Write(string text)
        {
            lock (_lock) {
                Out.Write(text);
                Out.Flush();
            }
        }

        /// <summary>Prints the question and reads one line; null at the end of input.</summary>
        public static string Ask(string question)
        {
            Interlocked.Increment(ref _asking);
            try {
                Write(question + " ");
                var answer = ReadLine();
                if (Echo || answer == null)
                    WriteLine(answer ?? "");
                return answer;
            } finally {
                Interlocked.Decrement(ref _asking);
            }
        }

        /// <summary>
        /// As Ask, for a device that may stop listening: once the token is cancelled the question is
        /// withdrawn (null), and the next line goes to the screen.
        /// </summary>
        public static string Ask(string question, CancellationToken token)
        {
            Interlocked.Increment(ref _asking);
            try {
                Write(question + " ");
                var answer = ReadLine(token);
                if (Echo || answer == null)
                    WriteLine(answer ?? (token.IsCancellationRequested ? "(no longer asked)" : ""));
                return answer;
            } finally {
                Interlocked.Decrement(ref _asking);
                MainLooper.Wake();
            }
        }

        /// <summary>The next line, waiting for it; null at the end of input.</summary>
        public static string ReadLine() => ReadLine(CancellationToken.None);

        static string ReadLine(CancellationToken token)
        {
            StartReader();
            using (token.Register(() => { lock (_linesLock) Monitor.PulseAll(_linesLock); }))
            lock (_linesLock) {
                while (_lines.Count == 0 && !_ended && !token.IsCancellationRequested)
                    Monitor.Wait(_linesLock);
                return _lines.Count > 0 && !token.IsCancellationRequested ? _lines.Dequeue() : null;
            }
        }

        /// <summary>True when every line has been taken and the input has ended.</summary>
        internal static bool Ended
        {
            get {
                StartReader();
                lock (_linesLock)
                    return _ended && _lines.Count == 0;
            }
        }

        /// <summary>The next line if one has come and nobody is waiting in Ask for it.</summary>
        internal static bool TryTakeLine(out string line)
        {
            StartReader();
            line = null;
            if (Volatile.Read(ref _asking) > 0)
                return false;
            lock (_linesLock) {
                if (_lines.Count == 0)
                    return false;
                line = _lines.Dequeue();
                return true;
            }
        }

        static void StartReader()
        {
            lock (_linesLock) {
                if (_reader != null)
                    return;
                _reader = new Thread(ReadAll) { IsBackground = true, Name = "console input" };
                _reader.Start();
            }
        }

        static void ReadAll()
        {
            while (true) {
                string line;
                try {
                    line = In.ReadLine();
                } catch (IOException) {
                    line = null;
                }
                lock (_linesLock) {
                    if (line == null)
                        _ended = true;
                    else
                        _lines.Enqueue(line);
                    Monitor.PulseAll(_linesLock);
                }
                MainLooper.Wake();
                if (line == null)
                    return;
            }
        }
    }
}
