/*
 * Wraps a native image subsystem behind a managed handle so callers can set image URL and field
 * maps, run syncs and downloads, and resolve image links, names or ids to local file paths.
 * Instances come from create_instance, which builds one for a session and owns it, or from
 * get_instance, which wraps a shared object. Each forwarding method passes swigCPtr to its own
 * sftoolPINVOKE entry point, then throws any exception the native side left pending before
 * returning. Dispose deletes the native object only when this wrapper owns it, then zeroes the
 * handle so a second Dispose does nothing.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds no image data itself, only the native handle and two flags, so every query and update is
/// answered by the native object.
/// </summary>
public class NativeImageSubsystem : xpulsar.IImageSubsystem, global::System.IDisposable {
  /// <summary>
  /// Pairs the native pointer with this wrapper in a HandleRef, which keeps the wrapper reachable
  /// for the length of each native call; Dispose replaces it with a zero handle.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object; it is cleared before the delete
  /// call, so the delete runs at most once.
  /// </summary>
  private bool swigCMemOwnBase;
  /// <summary>
  /// Chooses whether Dispose locks on this instance; only the finalizer clears it, so finalization
  /// releases without taking the lock.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// Wraps an existing native pointer, and cMemoryOwn decides whether Dispose will delete it; a
  /// zero pointer is stored as is and makes Dispose skip the release.
  /// </summary>
  internal NativeImageSubsystem(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives the raw handle to pass into native calls; a null wrapper maps to a zero handle instead
  /// of throwing.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(NativeImageSubsystem obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs on the finalizer thread, so it turns off locking before running the same release steps as
  /// Dispose.
  /// </summary>
  ~NativeImageSubsystem() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Puts the release in one closure so the same steps run with or without the lock. An owning
  /// wrapper with a live pointer deletes the native object, clears ownership and zeroes the handle;
  /// a wrapper from get_instance only zeroes its handle, and the shared object stays alive.
  /// </summary>
  public virtual void Dispose() {
    System.Action action = () => {
        if(swigCPtr.Handle != global::System.IntPtr.Zero) {
          if (swigCMemOwnBase) {
            swigCMemOwnBase = false;
            sftoolPINVOKE.delete_NativeImageSubsystem(swigCPtr);
          }
          swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
        // Runs even when the handle was already zero, so finalization is cancelled on every
        // Dispose path.
        System.GC.SuppressFinalize(this);
    };
    if (_dispose_lock) {
      lock (this) {
        action();
      }
    } else {
      action();
    }
  }

  /// <summary>
  /// A null session is passed as a zero handle. The wrapper is built before the pending-exception
  /// check, so a native failure surfaces as a throw rather than a null return; a zero pointer with
  /// no pending exception returns null.
  /// </summary>
  public static NativeImageSubsystem create_instance(NativeSalesforceSession sess) {
    global::System.IntPtr cPtr = sftoolPINVOKE.NativeImageSubsystem_create_instance(NativeSalesforceSession.getCPtr(sess));
    NativeImageSubsystem ret = (cPtr == global::System.IntPtr.Zero) ? null : new NativeImageSubsystem(cPtr, true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// As with create_instance, a zero pointer yields null, but the returned wrapper does not own
  /// the shared object.
  /// </summary>
  public static NativeImageSubsystem get_instance() {
    global::System.IntPtr cPtr = sftoolPINVOKE.NativeImageSubsystem_get_instance();
    NativeImageSubsystem ret = (cPtr == global::System.IntPtr.Zero) ? null : new NativeImageSubsystem(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void shutdownNow() {
    sftoolPINVOKE.NativeImageSubsystem_shutdownNow(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The raw native status is cast straight to ImResult_t, so any value the native side returns is
  /// passed back unchanged.
  /// </summary>
  public ImResult_t init(string username) {
    ImResult_t ret = (ImResult_t)sftoolPINVOKE.NativeImageSubsystem_init(swigCPtr, username);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only the callbacks object's native handle crosses over; a null cb is sent as a zero handle.
  /// </summary>
  public void initCallbacks(ImageSubsystemCallbacks cb) {
    sftoolPINVOKE.NativeImageSubsystem_initCallbacks(swigCPtr, ImageSubsystemCallbacks.getCPtr(cb));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void loadAllImageUrls() {
    sftoolPINVOKE.NativeImageSubsystem_loadAllImageUrls(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void bridge_ping() {
    sftoolPINVOKE.NativeImageSubsystem_bridge_ping(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// ec and ss are passed by handle, so the native call can fill these caller-owned objects in
  /// place, to be read after it returns.
  /// </summary>
  public ImResult_t sync(ErrorContainer ec, ImageSyncStats ss) {
    ImResult_t ret = (ImResult_t)sftoolPINVOKE.NativeImageSubsystem_sync(swigCPtr, ErrorContainer.getCPtr(ec), ImageSyncStats.getCPtr(ss));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// downloadCount is passed by ref, so the native call can change the caller's counter as well as
  /// return a status.
  /// </summary>
  public ImResult_t downloadImages(ErrorContainer ec, StringStringDict downloadMap, ref int downloadCount) {
    ImResult_t ret = (ImResult_t)sftoolPINVOKE.NativeImageSubsystem_downloadImages(swigCPtr, ErrorContainer.getCPtr(ec), StringStringDict.getCPtr(downloadMap), ref downloadCount);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ImResult_t requestSyncInterrupt(ErrorContainer ec) {
    ImResult_t ret = (ImResult_t)sftoolPINVOKE.NativeImageSubsystem_requestSyncInterrupt(swigCPtr, ErrorContainer.getCPtr(ec));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// resultPath is set by the native side through the out parameter, and the bool result is
  /// returned unchanged.
  /// </summary>
  public bool downloadSingleImageIfNecessary(string url, string fileName, out string resultPath){
    bool ret = sftoolPINVOKE.NativeImageSubsystem_downloadSingleImageIfNecessary(swigCPtr, url, fileName, out resultPath);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getSyncThreadRunning() {
    bool ret = sftoolPINVOKE.NativeImageSubsystem_getSyncThreadRunning(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setObjectFieldMap(StringStringListDict objectFieldMap) {
    sftoolPINVOKE.NativeImageSubsystem_setObjectFieldMap(swigCPtr, StringStringListDict.getCPtr(objectFieldMap));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Wraps the returned pointer as owning, so the caller gets a dictionary wrapper that deletes its
  /// own native object on Dispose.
  /// </summary>
  public StringStringListDict getObjectFieldMap() {
    StringStringListDict ret = new StringStringListDict(sftoolPINVOKE.NativeImageSubsystem_getObjectFieldMap(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setImageURLMap(StringStringDict urlMap) {
    sftoolPINVOKE.NativeImageSubsystem_setImageURLMap(swigCPtr, StringStringDict.getCPtr(urlMap));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like getObjectFieldMap, the returned wrapper owns its native dictionary and must be disposed
  /// by the caller.
  /// </summary>
  public StringStringDict getImageURLMap() {
    StringStringDict ret = new StringStringDict(sftoolPINVOKE.NativeImageSubsystem_getImageURLMap(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getImageLocalPathFromImageName(string imageName, out string imagePath) {
    bool ret = sftoolPINVOKE.NativeImageSubsystem_getImageLocalPathFromImageName(swigCPtr, imageName, out imagePath);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getImageIdFromImageLinkString(string imageLinkString, string urlParameter, out string imageUrl, out string imageId) {
    bool ret = sftoolPINVOKE.NativeImageSubsystem_getImageIdFromImageLinkString(swigCPtr, imageLinkString, urlParameter, out imageUrl, out imageId);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Gives back the part of the link string left after the first match through remainder, so a
  /// caller can loop over it; ss is passed by handle for the native side to update.
  /// </summary>
  public bool getNextImageIdFromImageLinkString(string imageLinkString, string urlParameter, out string imageUrl, out string imageId, out string remainder, ImageSyncStats ss) {
    bool ret = sftoolPINVOKE.NativeImageSubsystem_getNextImageIdFromImageLinkString(swigCPtr, imageLinkString, urlParameter, out imageUrl, out imageId, out remainder, ImageSyncStats.getCPtr(ss));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes isRichText through; the overload without it calls a separate native entry point, so its
  /// behaviour is settled on the native side.
  /// </summary>
  public bool getImageLocalPathFromImageLinkString(string imageLinkString, string urlParameter, out string imagePath, bool isRichText) {
    bool ret = sftoolPINVOKE.NativeImageSubsystem_getImageLocalPathFromImageLinkString__SWIG_0(swigCPtr, imageLinkString, urlParameter, out imagePath, isRichText);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getImageLocalPathFromImageLinkString(string imageLinkString, string urlParameter, out string imagePath) {
    bool ret = sftoolPINVOKE.NativeImageSubsystem_getImageLocalPathFromImageLinkString__SWIG_1(swigCPtr, imageLinkString, urlParameter, out imagePath);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getImageLocalPathFromImageId(string imageId, out string imagePath) {
    bool ret = sftoolPINVOKE.NativeImageSubsystem_getImageLocalPathFromImageId(swigCPtr, imageId, out imagePath);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool replaceRichTextServerLinksWithLocalLinks(string inputString, string urlParameter, out string resolvedString) {
    bool ret = sftoolPINVOKE.NativeImageSubsystem_replaceRichTextServerLinksWithLocalLinks(swigCPtr, inputString, urlParameter, out resolvedString);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool getImageTempLocalPathFromField(string imageSubdirectory, string objectId, string fieldName, out string directory, out string fileName) {
    bool ret = sftoolPINVOKE.NativeImageSubsystem_getImageTempLocalPathFromField(swigCPtr, imageSubdirectory, objectId, fieldName, out directory, out fileName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getImageDirectory() {
    string ret = sftoolPINVOKE.NativeImageSubsystem_getImageDirectory(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool richTextStringIsSingleImageLink(string imageLinkString) {
    bool ret = sftoolPINVOKE.NativeImageSubsystem_richTextStringIsSingleImageLink(swigCPtr, imageLinkString);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void deleteAllImages() {
    sftoolPINVOKE.NativeImageSubsystem_deleteAllImages(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
