/*
 * Carries a native pointer it does not own, so there is no cleanup. getCPtr returns the stored
 * HandleRef, or a handle with no wrapper and a zero address when given null.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
