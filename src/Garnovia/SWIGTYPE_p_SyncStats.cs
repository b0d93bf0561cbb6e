/*
 * Holds an opaque native pointer in a HandleRef without owning or freeing it, and getCPtr turns a
 * null wrapper into a zero handle for native calls.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_SyncStats {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_SyncStats(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_SyncStats() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_SyncStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
