// Stand-in: the console that the stand-in screen and the device stand-ins share.
using System;
using System.IO;

namespace StandIn
{
    /// <summary>
    /// The one console of the stand-in phone. What a device would sense (a file path for the
    /// camera, "latitude,longitude", a barcode's text) is asked here; an empty answer is a cancel.
    /// </summary>
    public static class StandInConsole
    {
        public static TextReader In = Console.In;
        public static TextWriter Out = Console.Out;
        static readonly object _lock = new object();

        public static void WriteLine(string text)
        {
            lock (_lock) {
                Out.WriteLine(text);
                Out.Flush();
            }
        }

        /// <summary>Prints the question and reads one line; null at the end of input.</summary>
        public static string Ask(string question)
        {
            lock (_lock) {
                Out.Write(question + " ");
                Out.Flush();
                return In.ReadLine();
            }
        }
    }
}
