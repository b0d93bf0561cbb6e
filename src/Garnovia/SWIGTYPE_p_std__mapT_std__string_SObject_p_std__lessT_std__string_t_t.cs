/*
 * Holds an opaque native pointer. It has no Dispose or finalizer, so it never frees what it points
 * to, and getCPtr gives native calls the stored handle or a zero one.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_std__mapT_std__string_SObject_p_std__lessT_std__string_t_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_std__mapT_std__string_SObject_p_std__lessT_std__string_t_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_std__mapT_std__string_SObject_p_std__lessT_std__string_t_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__mapT_std__string_SObject_p_std__lessT_std__string_t_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
