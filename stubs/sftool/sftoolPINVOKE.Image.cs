// Stand-in: the native sftool engine, entry points: the image cache (NativeImageSubsystem), its callbacks and statistics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Garnovia.Native;
using H = Garnovia.Native.Handles;

namespace Garnovia {

/// <summary>
/// Entry points of ImageSubsystemCallbacks, ImageSyncStats, NativeImageSubsystem. Objects are looked up through Handles (H).
/// </summary>
public static partial class sftoolPINVOKE {
  // ImageSubsystemCallbacks
  public static void delete_ImageSubsystemCallbacks(HandleRef self) => H.Delete(self);
  public static IntPtr new_ImageSubsystemCallbacks() => H.Own(new ImageSubsystemCallbacks());
  public static void ImageSubsystemCallbacks_setUseIdlePreventionFunc(HandleRef self, Delegate func) => H.Self<ImageSubsystemCallbacks>(self).UseIdlePreventionFunc = func;
  public static void ImageSubsystemCallbacks_setFreeIdlePreventionFunc(HandleRef self, Delegate func) => H.Self<ImageSubsystemCallbacks>(self).FreeIdlePreventionFunc = func;
  public static void ImageSubsystemCallbacks_setUseNetworkFunc(HandleRef self, Delegate func) => H.Self<ImageSubsystemCallbacks>(self).UseNetworkFunc = func;
  public static void ImageSubsystemCallbacks_setFreeNetworkFunc(HandleRef self, Delegate func) => H.Self<ImageSubsystemCallbacks>(self).FreeNetworkFunc = func;
  public static void ImageSubsystemCallbacks_setSyncLogFunc(HandleRef self, Delegate func) => H.Self<ImageSubsystemCallbacks>(self).SyncLogFunc = func;
  public static void ImageSubsystemCallbacks_setSyncPercentDoneFunc(HandleRef self, Delegate func) => H.Self<ImageSubsystemCallbacks>(self).SyncPercentDoneFunc = func;

  // ImageSyncStats
  public static void delete_ImageSyncStats(HandleRef self) => H.Delete(self);
  public static IntPtr new_ImageSyncStats() => H.Own(new ImageSyncStats());
  public static void ImageSyncStats_clear(HandleRef self) { }
  public static void ImageSyncStats_log(HandleRef self) { }
  public static void ImageSyncStats_rtfObjectsAttempted_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfObjectsAttempted = value;
  public static int ImageSyncStats_rtfObjectsAttempted_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfObjectsAttempted;
  public static void ImageSyncStats_rtfObjectsSkipped_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfObjectsSkipped = value;
  public static int ImageSyncStats_rtfObjectsSkipped_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfObjectsSkipped;
  public static void ImageSyncStats_rtfFieldsSkipped_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfFieldsSkipped = value;
  public static int ImageSyncStats_rtfFieldsSkipped_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfFieldsSkipped;
  public static void ImageSyncStats_rtfAttachmentObjectSkips_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfAttachmentObjectSkips = value;
  public static int ImageSyncStats_rtfAttachmentObjectSkips_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfAttachmentObjectSkips;
  public static void ImageSyncStats_rtfFileAlreadyExists_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfFileAlreadyExists = value;
  public static int ImageSyncStats_rtfFileAlreadyExists_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfFileAlreadyExists;
  public static void ImageSyncStats_rtfToDownload_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfToDownload = value;
  public static int ImageSyncStats_rtfToDownload_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfToDownload;
  public static void ImageSyncStats_rtfFilesDropped_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfFilesDropped = value;
  public static int ImageSyncStats_rtfFilesDropped_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfFilesDropped;
  public static void ImageSyncStats_rtfLinkParseErrors_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfLinkParseErrors = value;
  public static int ImageSyncStats_rtfLinkParseErrors_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfLinkParseErrors;
  public static void ImageSyncStats_rtfFindObjectForIdErrors_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfFindObjectForIdErrors = value;
  public static int ImageSyncStats_rtfFindObjectForIdErrors_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfFindObjectForIdErrors;
  public static void ImageSyncStats_rtfLocalPathFromIdErrors_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfLocalPathFromIdErrors = value;
  public static int ImageSyncStats_rtfLocalPathFromIdErrors_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfLocalPathFromIdErrors;
  public static void ImageSyncStats_rtfFileSystemMkdirErrors_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfFileSystemMkdirErrors = value;
  public static int ImageSyncStats_rtfFileSystemMkdirErrors_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfFileSystemMkdirErrors;
  public static void ImageSyncStats_rtfFileSystemRemoveErrors_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfFileSystemRemoveErrors = value;
  public static int ImageSyncStats_rtfFileSystemRemoveErrors_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfFileSystemRemoveErrors;
  public static void ImageSyncStats_rtfFileListStartSize_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).rtfFileListStartSize = value;
  public static int ImageSyncStats_rtfFileListStartSize_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfFileListStartSize;
  public static void ImageSyncStats_rtfFileListSucceeded_set(HandleRef self, bool value) => H.Self<ImageSyncStats>(self).rtfFileListSucceeded = value;
  public static bool ImageSyncStats_rtfFileListSucceeded_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfFileListSucceeded;
  public static void ImageSyncStats_namedURLsAttempted_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).namedURLsAttempted = value;
  public static int ImageSyncStats_namedURLsAttempted_get(HandleRef self) => H.Self<ImageSyncStats>(self).namedURLsAttempted;
  public static void ImageSyncStats_namedURLFileAlreadyExists_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).namedURLFileAlreadyExists = value;
  public static int ImageSyncStats_namedURLFileAlreadyExists_get(HandleRef self) => H.Self<ImageSyncStats>(self).namedURLFileAlreadyExists;
  public static void ImageSyncStats_namedURLToDownload_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).namedURLToDownload = value;
  public static int ImageSyncStats_namedURLToDownload_get(HandleRef self) => H.Self<ImageSyncStats>(self).namedURLToDownload;
  public static void ImageSyncStats_namedURLFilesDropped_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).namedURLFilesDropped = value;
  public static int ImageSyncStats_namedURLFilesDropped_get(HandleRef self) => H.Self<ImageSyncStats>(self).namedURLFilesDropped;
  public static void ImageSyncStats_namedURLFileSystemMkdirErrors_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).namedURLFileSystemMkdirErrors = value;
  public static int ImageSyncStats_namedURLFileSystemMkdirErrors_get(HandleRef self) => H.Self<ImageSyncStats>(self).namedURLFileSystemMkdirErrors;
  public static void ImageSyncStats_namedURLFileSystemRemoveErrors_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).namedURLFileSystemRemoveErrors = value;
  public static int ImageSyncStats_namedURLFileSystemRemoveErrors_get(HandleRef self) => H.Self<ImageSyncStats>(self).namedURLFileSystemRemoveErrors;
  public static void ImageSyncStats_namedURLFileListStartSize_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).namedURLFileListStartSize = value;
  public static int ImageSyncStats_namedURLFileListStartSize_get(HandleRef self) => H.Self<ImageSyncStats>(self).namedURLFileListStartSize;
  public static void ImageSyncStats_namedURLFileListSucceeded_set(HandleRef self, bool value) => H.Self<ImageSyncStats>(self).namedURLFileListSucceeded = value;
  public static bool ImageSyncStats_namedURLFileListSucceeded_get(HandleRef self) => H.Self<ImageSyncStats>(self).namedURLFileListSucceeded;
  public static void ImageSyncStats_startTimeMillis_set(HandleRef self, long value) => H.Self<ImageSyncStats>(self).startTimeMillis = value;
  public static long ImageSyncStats_startTimeMillis_get(HandleRef self) => H.Self<ImageSyncStats>(self).startTimeMillis;
  public static void ImageSyncStats_rtfInitialFileListsDoneMillis_set(HandleRef self, long value) => H.Self<ImageSyncStats>(self).rtfInitialFileListsDoneMillis = value;
  public static long ImageSyncStats_rtfInitialFileListsDoneMillis_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfInitialFileListsDoneMillis;
  public static void ImageSyncStats_namedURLInitialFileListsDoneMillis_set(HandleRef self, long value) => H.Self<ImageSyncStats>(self).namedURLInitialFileListsDoneMillis = value;
  public static long ImageSyncStats_namedURLInitialFileListsDoneMillis_get(HandleRef self) => H.Self<ImageSyncStats>(self).namedURLInitialFileListsDoneMillis;
  public static void ImageSyncStats_rtfQueryingDoneMillis_set(HandleRef self, long value) => H.Self<ImageSyncStats>(self).rtfQueryingDoneMillis = value;
  public static long ImageSyncStats_rtfQueryingDoneMillis_get(HandleRef self) => H.Self<ImageSyncStats>(self).rtfQueryingDoneMillis;
  public static void ImageSyncStats_namedURLQueryingDoneMillis_set(HandleRef self, long value) => H.Self<ImageSyncStats>(self).namedURLQueryingDoneMillis = value;
  public static long ImageSyncStats_namedURLQueryingDoneMillis_get(HandleRef self) => H.Self<ImageSyncStats>(self).namedURLQueryingDoneMillis;
  public static void ImageSyncStats_downloadFilesDoneMillis_set(HandleRef self, long value) => H.Self<ImageSyncStats>(self).downloadFilesDoneMillis = value;
  public static long ImageSyncStats_downloadFilesDoneMillis_get(HandleRef self) => H.Self<ImageSyncStats>(self).downloadFilesDoneMillis;
  public static void ImageSyncStats_cleanupFilesDoneMillis_set(HandleRef self, long value) => H.Self<ImageSyncStats>(self).cleanupFilesDoneMillis = value;
  public static long ImageSyncStats_cleanupFilesDoneMillis_get(HandleRef self) => H.Self<ImageSyncStats>(self).cleanupFilesDoneMillis;
  public static void ImageSyncStats_endTimeMillis_set(HandleRef self, long value) => H.Self<ImageSyncStats>(self).endTimeMillis = value;
  public static long ImageSyncStats_endTimeMillis_get(HandleRef self) => H.Self<ImageSyncStats>(self).endTimeMillis;
  public static void ImageSyncStats_filesDownloaded_set(HandleRef self, int value) => H.Self<ImageSyncStats>(self).filesDownloaded = value;
  public static int ImageSyncStats_filesDownloaded_get(HandleRef self) => H.Self<ImageSyncStats>(self).filesDownloaded;
  public static void ImageSyncStats_didCompleteSync_set(HandleRef self, bool value) => H.Self<ImageSyncStats>(self).didCompleteSync = value;
  public static bool ImageSyncStats_didCompleteSync_get(HandleRef self) => H.Self<ImageSyncStats>(self).didCompleteSync;

  // NativeImageSubsystem
  public static void delete_NativeImageSubsystem(HandleRef self) => H.Delete(self);
  public static IntPtr NativeImageSubsystem_create_instance(HandleRef sess) => H.Ref(NativeImageSubsystem.Create());
  public static IntPtr NativeImageSubsystem_get_instance() => H.Ref(NativeImageSubsystem.Instance);
  public static void NativeImageSubsystem_shutdownNow(HandleRef self) { }
  public static int NativeImageSubsystem_init(HandleRef self, string username) => H.Self<NativeImageSubsystem>(self).Init(username);
  public static void NativeImageSubsystem_initCallbacks(HandleRef self, HandleRef cb) => H.Self<NativeImageSubsystem>(self).callbacks = H.Copy(H.Get<ImageSubsystemCallbacks>(cb));
  public static void NativeImageSubsystem_loadAllImageUrls(HandleRef self) { }
  public static void NativeImageSubsystem_bridge_ping(HandleRef self) { }
  public static int NativeImageSubsystem_sync(HandleRef self, HandleRef ec, HandleRef ss) => H.Self<NativeImageSubsystem>(self).Sync(H.Get<ImageSyncStats>(ss));
  public static int NativeImageSubsystem_downloadImages(HandleRef self, HandleRef ec, HandleRef downloadMap, ref int downloadCount) { downloadCount = 0; return 0; }
  public static int NativeImageSubsystem_requestSyncInterrupt(HandleRef self, HandleRef ec) => 0;
  public static bool NativeImageSubsystem_downloadSingleImageIfNecessary(HandleRef self, string url, string fileName, out string resultPath) => H.Self<NativeImageSubsystem>(self).LocalPath(fileName, out resultPath);
  public static bool NativeImageSubsystem_getSyncThreadRunning(HandleRef self) => false;
  public static void NativeImageSubsystem_setObjectFieldMap(HandleRef self, HandleRef objectFieldMap) => H.Self<NativeImageSubsystem>(self).objectFieldMap = H.Copy(H.Self<Map<List<string>>>(objectFieldMap));
  public static IntPtr NativeImageSubsystem_getObjectFieldMap(HandleRef self) => H.Own(H.Copy(H.Self<NativeImageSubsystem>(self).objectFieldMap));
  public static void NativeImageSubsystem_setImageURLMap(HandleRef self, HandleRef urlMap) => H.Self<NativeImageSubsystem>(self).imageUrlMap = H.Copy(H.Self<Map<string>>(urlMap));
  public static IntPtr NativeImageSubsystem_getImageURLMap(HandleRef self) => H.Own(H.Copy(H.Self<NativeImageSubsystem>(self).imageUrlMap));
  public static bool NativeImageSubsystem_getImageLocalPathFromImageName(HandleRef self, string imageName, out string imagePath) => H.Self<NativeImageSubsystem>(self).LocalPath(imageName, out imagePath);
  public static bool NativeImageSubsystem_getImageIdFromImageLinkString(HandleRef self, string imageLinkString, string urlParameter, out string imageUrl, out string imageId) { imageUrl = ""; imageId = ""; return false; }
  public static bool NativeImageSubsystem_getNextImageIdFromImageLinkString(HandleRef self, string imageLinkString, string urlParameter, out string imageUrl, out string imageId, out string remainder, HandleRef ss) { imageUrl = ""; imageId = ""; remainder = ""; return false; }
  public static bool NativeImageSubsystem_getImageLocalPathFromImageLinkString__SWIG_0(HandleRef self, string imageLinkString, string urlParameter, out string imagePath, bool isRichText) { imagePath = ""; return false; }
  public static bool NativeImageSubsystem_getImageLocalPathFromImageLinkString__SWIG_1(HandleRef self, string imageLinkString, string urlParameter, out string imagePath) { imagePath = ""; return false; }
  public static bool NativeImageSubsystem_getImageLocalPathFromImageId(HandleRef self, string imageId, out string imagePath) { imagePath = ""; return false; }
  public static bool NativeImageSubsystem_replaceRichTextServerLinksWithLocalLinks(HandleRef self, string inputString, string urlParameter, out string resolvedString) { resolvedString = inputString ?? ""; return false; }
  public static bool NativeImageSubsystem_getImageTempLocalPathFromField(HandleRef self, string imageSubdirectory, string objectId, string fieldName, out string directory, out string fileName) { directory = ""; fileName = ""; return false; }
  public static string NativeImageSubsystem_getImageDirectory(HandleRef self) => H.Self<NativeImageSubsystem>(self).folder;
  public static bool NativeImageSubsystem_richTextStringIsSingleImageLink(HandleRef self, string imageLinkString) => false;
  public static void NativeImageSubsystem_deleteAllImages(HandleRef self) { }
}

}
