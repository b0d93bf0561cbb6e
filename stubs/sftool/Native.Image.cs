// Stand-in: the native sftool engine, the objects behind the image cache (NativeImageSubsystem), its callbacks and statistics.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Garnovia.Native {

internal class NativeImageSubsystem {
  internal static NativeImageSubsystem Instance;

  public ImageSubsystemCallbacks callbacks;
}

internal class ImageSubsystemCallbacks : NativeStruct {
  public Delegate UseIdlePreventionFunc;
  public Delegate FreeIdlePreventionFunc;
  public Delegate UseNetworkFunc;
  public Delegate FreeNetworkFunc;
  public Delegate SyncLogFunc;
  public Delegate SyncPercentDoneFunc;
}

internal class ImageSyncStats : NativeStruct {
  public int rtfObjectsAttempted;
  public int rtfObjectsSkipped;
  public int rtfFieldsSkipped;
  public int rtfAttachmentObjectSkips;
  public int rtfFileAlreadyExists;
  public int rtfToDownload;
  public int rtfFilesDropped;
  public int rtfLinkParseErrors;
  public int rtfFindObjectForIdErrors;
  public int rtfLocalPathFromIdErrors;
  public int rtfFileSystemMkdirErrors;
  public int rtfFileSystemRemoveErrors;
  public int rtfFileListStartSize;
  public bool rtfFileListSucceeded;
  public int namedURLsAttempted;
  public int namedURLFileAlreadyExists;
  public int namedURLToDownload;
  public int namedURLFilesDropped;
  public int namedURLFileSystemMkdirErrors;
  public int namedURLFileSystemRemoveErrors;
  public int namedURLFileListStartSize;
  public bool namedURLFileListSucceeded;
  public long startTimeMillis;
  public long rtfInitialFileListsDoneMillis;
  public long namedURLInitialFileListsDoneMillis;
  public long rtfQueryingDoneMillis;
  public long namedURLQueryingDoneMillis;
  public long downloadFilesDoneMillis;
  public long cleanupFilesDoneMillis;
  public long endTimeMillis;
  public int filesDownloaded;
  public bool didCompleteSync;
}

}
