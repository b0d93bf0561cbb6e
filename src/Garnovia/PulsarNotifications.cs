/*
 * Exposes static native calls for notification data: a custom-notification sync, a JSON read of
 * notifications, marking a list of IDs, and storing a JSON string locally. None of them passes an
 * instance handle, so they work without a PulsarNotifications object. The constructor and Dispose
 * manage only a native instance of this class's own.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class PulsarNotifications : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal PulsarNotifications(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PulsarNotifications obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PulsarNotifications() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() { Action action = () => {
    if (swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_PulsarNotifications(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
    GC.SuppressFinalize(this); };
    if (_dispose_lock) { lock (this) { action(); } } else { action(); }
  }

  public static void syncCustomNotifications() {
    sftoolPINVOKE.PulsarNotifications_syncCustomNotifications();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public static string getNotificationsJSON() {
    string ret = sftoolPINVOKE.PulsarNotifications_getNotificationsJSON();
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null list is sent as a null pointer; the native bool is returned only if no exception was
  /// flagged.
  /// </summary>
  public static bool markNotifications(StringList notificationIdList) {
    bool ret = sftoolPINVOKE.PulsarNotifications_markNotifications(StringList.getCPtr(notificationIdList));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native success flag for storing notificationsJSON, unless a pending native
  /// exception is thrown instead.
  /// </summary>
  public static bool setLocalNotificationsJSON(string notificationsJSON) {
    bool ret = sftoolPINVOKE.PulsarNotifications_setLocalNotificationsJSON(notificationsJSON);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public PulsarNotifications() : this(sftoolPINVOKE.new_PulsarNotifications(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
