/*
 * Presents one native picklist entry as read-only properties. Each getter makes one native call,
 * caches nothing and rethrows any pending native error. Disposal frees the native entry only when
 * this wrapper owns it.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// One picklist entry from a field describe.
/// </summary>
public class SObjectPickListEntry : IDisposable {
  /// <summary>
  /// Native entry handle; it is zeroed on disposal.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Wrappers returned by the picklist vector's indexer are built with this false, so they never
  /// delete the entry.
  /// </summary>
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal SObjectPickListEntry(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SObjectPickListEntry obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectPickListEntry() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Locks on this object unless called from the finalizer. It deletes only owned memory, and later
  /// calls do nothing.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SObjectPickListEntry(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    };
    if (_dispose_lock) {
      lock (this) {
        a();
      }
    } else {
      a();
    }
  }

  public bool active {
    get {
      // Read from native memory on each access, so two reads can differ if the native entry
      // changes.
      bool ret = sftoolPINVOKE.SObjectPickListEntry_active_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public bool defaultValue {
    get {
      bool ret = sftoolPINVOKE.SObjectPickListEntry_defaultValue_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string label {
    get {
      // Each access returns a new managed string converted from native data.
      string ret = sftoolPINVOKE.SObjectPickListEntry_label_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string validFor {
    get {
      string ret = sftoolPINVOKE.SObjectPickListEntry_validFor_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string value {
    get {
      string ret = sftoolPINVOKE.SObjectPickListEntry_value_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

}

}
