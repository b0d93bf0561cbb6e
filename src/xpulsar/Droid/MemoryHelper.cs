using Android.Content;

namespace xpulsar.Droid
{
    /// <summary>
    /// Reads the memory figures of the app's runtime: the heap it holds now, the part of it that
    /// is free, and the most it may grow to.
    /// </summary>
    public static class MemoryHelper
    {
        public static MemoryInfo GetMemoryInfo(Context context)
        {
            var runtime = Java.Lang.Runtime.GetRuntime();

            return new MemoryInfo
            {
                FreeMemory = (ulong)runtime.FreeMemory(),
                MaxMemory = (ulong)runtime.MaxMemory(),
                TotalMemory = (ulong)runtime.TotalMemory()
            };
        }
    }
}
