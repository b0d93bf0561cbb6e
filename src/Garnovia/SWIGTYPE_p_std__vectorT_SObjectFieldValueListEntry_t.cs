/*
 * Stores a native pointer in a HandleRef that references this wrapper, keeping it reachable while
 * native code uses the pointer. It frees nothing, and getCPtr maps null to zero.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_std__vectorT_SObjectFieldValueListEntry_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_std__vectorT_SObjectFieldValueListEntry_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_std__vectorT_SObjectFieldValueListEntry_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_SObjectFieldValueListEntry_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
