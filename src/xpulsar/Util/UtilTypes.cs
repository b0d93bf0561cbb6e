/*
 * Shared utility types: an action sheet entry pairing a title with an Action, attach sources, and
 * a disposable contract with a retain count, a disposed flag and a pool.
 */
using System;

namespace xpulsar.Util
{
    /// <summary>
    /// A struct with public fields, so copies are independent; a default instance has a null title
    /// and a null action.
    /// </summary>
    public struct ActionSheetItem
    {
        public string title;
        public Action action;
    }

    public enum AttachSource_t
    {
        Camera = 0,
        PhotoLibrarySingle = 1,
        PhotoLibrary = 2,
        FileSystem = 3
    }

    public interface LUDisposable : IDisposable
    {
        void ManagedDispose();
        bool IsDisposed { get; set; }
        int RetainCount { get; set; }
        LUDisposePool Pool { get; set; }
    }
}
