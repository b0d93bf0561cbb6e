// Stand-in: the native sftool engine, the objects behind the image cache (NativeImageSubsystem), its callbacks and statistics.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Garnovia.Native {

/// <summary>
/// The image cache: the image-&lt;username&gt; folder in the data folder. Nothing is downloaded (there
/// is no server), so a sync finds no images to fetch and reports so through the app's callbacks.
/// </summary>
internal class NativeImageSubsystem {
  internal static NativeImageSubsystem Instance;

  public ImageSubsystemCallbacks callbacks;
  public Map<List<string>> objectFieldMap = new Map<List<string>>();
  public Map<string> imageUrlMap = new Map<string>();
  public string folder = "";

  internal static NativeImageSubsystem Create() {
    Instance = new NativeImageSubsystem();
    return Instance;
  }

  internal int Init(string username) {
    folder = Engine.DataPath("image-" + username);
    System.IO.Directory.CreateDirectory(folder);
    return Codes.OK;
  }

  internal int Sync(ImageSyncStats stats) {
    long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    if (stats != null) {
      stats.startTimeMillis = now;
      stats.endTimeMillis = now;
      stats.didCompleteSync = true;
    }
    Engine.Call(callbacks?.SyncLogFunc, Logger.LOG_INFO, "Image sync: no images to download");
    Engine.Call(callbacks?.SyncPercentDoneFunc, 1, 1.0);
    return Codes.OK;
  }

  /// <summary>An image already in the cache folder, by its file name.</summary>
  internal bool LocalPath(string imageName, out string path) {
    path = string.IsNullOrEmpty(imageName) || folder.Length == 0 ? "" : System.IO.Path.Combine(folder, System.IO.Path.GetFileName(imageName));
    bool found = path.Length > 0 && System.IO.File.Exists(path);
    if (!found)
      path = "";
    return found;
  }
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
