// Stand-in: the P/Invoke seam to the native sftool engine (Garnovia.sftoolPINVOKE), written in C#.
using System;

namespace Garnovia {

/// <summary>
/// Every entry point the proxies in src/Garnovia call. The native objects behind the IntPtr
/// handles are managed objects in Garnovia.Native.Handles. The entry points are split by proxy
/// class over the partial files sftoolPINVOKE.*.cs; the objects they work on are in Native.*.cs.
/// </summary>
public static partial class sftoolPINVOKE {

  /// <summary>
  /// An error raised on the engine side during a call. The proxies check Pending right after each
  /// call and throw what Retrieve returns. Per thread, as the engine reports errors on the calling
  /// thread.
  /// </summary>
  public class SWIGPendingException {
    [ThreadStatic]
    private static Exception pendingException = null;

    public static bool Pending {
      get {
        return pendingException != null;
      }
    }

    /// <summary>
    /// Records e for the running call. Setting a second error before the first is retrieved is a
    /// fault in the engine and throws.
    /// </summary>
    public static void Set(Exception e) {
      if (pendingException != null)
        throw new ApplicationException("FATAL: An earlier pending exception from unmanaged code is missing and thus not thrown (" + pendingException.ToString() + ")", e);
      pendingException = e;
    }

    public static Exception Retrieve() {
      Exception e = pendingException;
      pendingException = null;
      return e;
    }
  }
}

}
