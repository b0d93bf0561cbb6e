using Android.App;
using Android.Content.Res;
using Android.OS;
using PCLStorage;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using xpulsar.Droid;
using xpulsar.Util;
using Android.Views;
using Android.Content;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.FileService))]
namespace xpulsar.Droid
{
    /// <summary>
    /// File service for Android.
    /// </summary>
    /// <summary xml:lang="en">
    /// An implemention of <see cref="IFileService"> on Android, using PCL.Storage kit.
    /// </summary>
    /// <summary xml:lang="fr">
    /// Une version de <see cref="IFileService"> pour Android, utilisant le module PCL.Storage.
    /// </summary>
    public class FileService : IFileService
    {
        #region System Folders

        private static readonly string USER_PICTURES_FOLDER = "%USER_PICTURES%";
        private static readonly string DCIM_FOLDER = "%DCIM%";

        #endregion

        // cached so that it is only created once
        private PulsarFolder _baseStorageFolder = null;

        /// <summary>
        /// Where Apps are installed on the device (read-only)
        /// </summary>
        /// <summary xml:lang="en">
        /// Where apps are installed on the device
        /// </summary>
        /// <summary xml:lang="fr">
        /// Où les apps sont installées sur le dispositif
        /// </summary>
        public IPulsarFolder InstalledFolder
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Obtain PulsarFolder object from origin, or default base path otherwise.
        /// </summary>
        public IPulsarFolder BaseStorageFolder
        {
            get
            {
                // The folder is created lazily on first use, with no lock; concurrent first calls
                // may each build their own instance.
                if (_baseStorageFolder == null)
                {
                    _baseStorageFolder = new PulsarFolder(FileSystem.Current.LocalStorage);
                }
                return _baseStorageFolder;
            }
        }

        private IFolder PlatformBase
        {
            get
            {
                // This assumes BaseStorageFolder is always a PulsarFolder, which the getter above
                // guarantees.
                return (BaseStorageFolder as PulsarFolder).folder;
            }
        }

        public string AssetsURL
        { get { return "file:///android_asset/"; } }

        public string PATH_SEP
        {
            get { return "/"; }
        }

        /// <summary>
        /// Whether the IPulsarFile object refers to a real file
        /// </summary>
        /// <param name="file">The PulsarFile object</param>
        /// <returns>If the PCLFile property is not null yet</returns>
        public bool isNullFile(IPulsarFile file)
        {
#pragma warning disable RECS0017 // Possible compare of value type with 'null'
            // Any IPulsarFile that is not a PulsarFile makes the cast null and throws here.
            return file == null || (file as PulsarFile).file == null;
#pragma warning restore RECS0017 // Possible compare of value type with 'null'
        }

        /// <summary>
        /// Whether the IPulsarFolder object refers to a real file
        /// </summary>
        /// <param name="folder">The PulsarFolder object</param>
        /// <returns>If the PCLFolder property is not null yet</returns>
        public bool isNullFolder(IPulsarFolder folder)
        {
#pragma warning disable RECS0017 // Possible compare of value type with 'null'
            return folder == null || (folder as PulsarFolder).folder == null;
#pragma warning restore RECS0017 // Possible compare of value type with 'null'
        }

        public async Task<bool> LaunchFile(string path)
        {
            var ret = false;
            try
            {
                if (String.IsNullOrEmpty(path))
                {
                    throw new ArgumentException("Empty path could not be not launched");
                }
                // A path that does not resolve yields a null URL; the Uri constructor then throws,
                // and the catch returns false.
                var launchFileUrl = await GetLocalURLFromPathAsync(path, false);
                var uri = new Uri(launchFileUrl);
                ExternalUrlHandler_Android defaultApplicationToLaunchUrl = new ExternalUrlHandler_Android();
                await defaultApplicationToLaunchUrl.LaunchUrl(uri.AbsoluteUri);
                ret = true;
            }
            catch (Exception e)
            {
                ret = false;
                log.Warn("LaunchFile: Exception: " + e.Message);
            }
            return ret;
        }

        public async Task<bool> LaunchFile(IPulsarFile file)
        {
            var ret = false;
            try
            {
                // isNullFile also rejects a wrapper whose inner file is null.
                if ( isNullFile(file) )
                {
                   throw new FileNotFoundException("Empty file could not be not launched");
                }
                IFile filefile = (file as PulsarFile).file;
                bool res = await LaunchFile(filefile.Path);
                ret = res;
            }
            catch (Exception e)
            {
                ret = false;
                log.Warn("LaunchFile: Exception: " + e.Message);
            }
            return ret;
        }

        public string GetBasePath(bool useStoragePath)
        {
            if (useStoragePath)
            {
                return "file:///data/data/TalteriaLayouts.Droid/files/content/";
            }
            else
            {
                return "file:///android_asset/Content/";
            }
        }

        public Task<Stream> OpenAsset(string assetName)
        {
            return Task.Run<Stream>(() =>
            {
                AssetManager assets = MainActivity.AppContext.Assets;
                System.IO.Stream stream = assets.Open(assetName);
                return stream;
            });
        }

        public async Task WriteAsync(string filename, string text)
        {
            // Every call also ensures the "content" folder exists under the Personal folder, so
            // even FileExists can create a directory.
            string path = this.CreatePathToFile(filename);
            // File.Create truncates existing content; the writer emits a UTF-8 preamble before the
            // text.
            using (StreamWriter sw = new StreamWriter(File.Create(path), Encoding.UTF8))
            {
                await sw.WriteAsync(text);
            }
        }

        public async Task<string> ReadAsync(string filename)
        {
            if (this.FileExists(filename))
            {
                string path = this.CreatePathToFile(filename);
                using (var sr = new StreamReader(File.OpenRead(path), Encoding.UTF8))
                {
                    Hlp.Log("Encoding: " + sr.CurrentEncoding);
                    string text = await sr.ReadToEndAsync();
                    return text;
                }
            }
            // Reached only when the file is absent, so a missing file throws FileNotFoundException
            // rather than returning null.
            throw new FileNotFoundException();
        }

        public bool FileExists(string filename)
        {
            return File.Exists(this.CreatePathToFile(filename));
        }

        private string CreatePathToFile(string filename)
        {
            var docsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            string path = System.IO.Path.Combine(docsPath, "content");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return System.IO.Path.Combine(path, filename);
        }

        public async Task<IPulsarFolder> GetStageFolder(string stagingfoldername)
        {
            if (String.IsNullOrEmpty(stagingfoldername))
            {
                // An empty name means the base storage folder itself, with no subfolder created.
                return new PulsarFolder(PlatformBase);
            }
            IFolder tmpFolder = await PlatformBase.CreateFolderAsync(stagingfoldername, CreationCollisionOption.OpenIfExists);

            ErrorUtil.LUAssert(tmpFolder != null, "Assertion failure");

            return new PulsarFolder(tmpFolder);
        }

        private HttpWebRequest GetWebRequestForUrl(string uri)
        {
            HttpWebRequest req = WebRequest.CreateHttp(uri);
            req.UserAgent = App.CurrentApp.AppUserAgent;
            return req;
        }

        /// <summary>
        /// Downloads a file from the specified URI as a stream.
        /// </summary>
        /// <summary xml:lang="en">
        /// Downloads a file from the specified URI as a stream.
        /// </summary>
        public Task<Stream> DownloadAsStream(string uri)
        {
            try
            {
                HttpWebRequest req = GetWebRequestForUrl(uri);

                // The request is synchronous, so the returned task is already complete and the
                // calling thread blocks. The response is not disposed, and the caller owns the
                // stream. Any failure gives null.
                WebResponse resp = req.GetResponse();
                return Task.FromResult(resp.GetResponseStream());
            }
            catch (Exception e)
            {
                log.Error( String.Format("Error downloading URI {0} as stream : {1}", uri, e));
                return Task.FromResult((Stream)null);
            }
        }

        public Task<string> DownloadAsText(string uri)
        {
            HttpWebRequest req = GetWebRequestForUrl(uri);

            // Unlike DownloadAsStream, errors are thrown, synchronously, before any task is
            // returned.
            using (WebResponse resp = req.GetResponse())
            {
                using (Stream s = resp.GetResponseStream())
                {
                    using (StreamReader sr = new StreamReader(s))
                    {
                        return Task.FromResult(sr.ReadToEnd());
                    }
                }
            }
        }

        public async Task<IPulsarFile> StageFile(string filePath, string stagingfoldername)
        {
            if (String.IsNullOrEmpty(filePath))
            {
                return null;
            }

            IFolder basefolder = PlatformBase;
            // A null or empty staging name fails inside CreateFolderAsync here, unlike
            // GetStageFolder, which uses the base folder in that case.
            IFolder tmpFolder = await basefolder.CreateFolderAsync(stagingfoldername, CreationCollisionOption.OpenIfExists);

            if (tmpFolder != null)
            {
                // Throws if filePath cannot be resolved, as GetFileFromPathAsync in this class
                // catches but this call does not.
                IFile attachmentFile = await FileSystem.Current.GetFileFromPathAsync(filePath);

                if (attachmentFile != null)
                {
                    var filename = Path.GetFileName(filePath);
                    // This creates an empty target under the file name; the bytes are then written
                    // by WriteStageFile, which replaces it.
                    IFile file = await tmpFolder.CreateFileAsync(filename, CreationCollisionOption.OpenIfExists);

                    if (file != null)
                    {
                        using (var stream = await attachmentFile.OpenAsync(PCLStorage.FileAccess.Read, System.Threading.CancellationToken.None))
                        {
                            // The whole source is buffered in memory at once, sized from
                            // stream.Length, so very large files use matching memory. A single
                            // ReadAsync is taken to fill the buffer.
                            byte[] buf = new byte[stream.Length];
                            await stream.ReadAsync(buf, 0, buf.Length);
                            IPulsarFile written = await WriteStageFile(filename, buf, stagingfoldername);
                            // A failed write gives a PulsarFile wrapping null, not null, so
                            // callers should test the result with isNullFile.
                            file = written == null ? null : (written as PulsarFile).file;
                        }
                        return new PulsarFile(file);
                    }
                }
            }

            return null;
        }

        public async Task<IPulsarFile> WriteStageFile(string filename, string content, string stagingfoldername)
        {
            // Empty text is treated like a missing argument: no file is created and any existing
            // file is kept.
            if (String.IsNullOrEmpty(content) || String.IsNullOrEmpty(filename))
            {
                return null;
            }

            IFolder basefolder = PlatformBase;
            IFolder tmpFolder = await basefolder.CreateFolderAsync(stagingfoldername, CreationCollisionOption.OpenIfExists);

            if (tmpFolder != null)
            {
                // ReplaceExisting removes the old file first, so no trailing bytes from longer
                // earlier content remain.
                IFile file = await tmpFolder.CreateFileAsync(filename, CreationCollisionOption.ReplaceExisting);

                using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                using (var streamWriter = new StreamWriter(stream))
                {
                    await streamWriter.WriteAsync(content);
                }

                return new PulsarFile(file);
            }

            return null;
        }

        public async Task<IPulsarFile> WriteStageFile(string filename, byte[] content, string stagingfoldername)
        {
            // An empty array still passes and truncates the file to zero bytes; only a null array
            // is rejected.
            if (content == null || String.IsNullOrEmpty(filename))
            {
                return null;
            }

            IFolder basefolder = PlatformBase;
            IFolder tmpFolder = await basefolder.CreateFolderAsync(stagingfoldername, CreationCollisionOption.OpenIfExists);

            if (tmpFolder != null)
            {
                IFile file = await tmpFolder.CreateFileAsync(filename, CreationCollisionOption.ReplaceExisting);

                using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                {
                    await stream.WriteAsync(content, 0, content.Length);
                }

                return new PulsarFile(file);
            }

            return null;
        }

        public async Task ClearStageCache(string stagingfoldername)
        {
            // An empty name returns at once, which keeps the whole base storage folder from being
            // cleared.
            if (String.IsNullOrEmpty(stagingfoldername))
            {
                return;
            }

            var currentBase = PlatformBase;
            try
            {
                IFolder tmpFolder = await currentBase.GetFolderAsync(stagingfoldername);
                if (tmpFolder != null)
                {
                    // A null name with EQUALS is taken by FileUtil as "every item"; a missing
                    // folder throws and is logged as already empty.
                    await FileUtil.DeleteItemsInDirectoryAsync(new PulsarFolder(tmpFolder), null, FileUtil.FileFilterType.EQUALS);
                }
            }
            catch(Exception e)
            {
                log.Debug("Staging cache non-existent or already empty (" + stagingfoldername + ", " + e.Message + ")");
            }
        }

        /// Checks if external storage is available for read
        public bool isExternalStorageReadable()
        {
            string state = Android.OS.Environment.ExternalStorageState;

            // Read-only media still counts as readable, so a folder may be returned that cannot be
            // written to.
            if (Android.OS.Environment.MediaMounted.Equals(state) ||
              Android.OS.Environment.MediaMountedReadOnly.Equals(state))
            {
                return true;
            }
            return false;
        }

        /// Gets the path for accessing the device user's pictures folder if available
        public IPulsarFolder UserPicturesLibrary()
        {
            if (isExternalStorageReadable()) {
                Java.IO.File picturesDir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures);
                if (picturesDir == null) return null;
                String picturesFolderPath = picturesDir.AbsolutePath;
                // .Result blocks the calling thread until the PCLStorage lookup completes; the ?.
                // only guards a null task, not a null folder.
                IFolder result = FileSystem.Current.GetFolderFromPathAsync(picturesFolderPath)?.Result;
                if (result != null)
                { 
                    PulsarFolder pulsarResult = new PulsarFolder(result);
                    return pulsarResult;
                }
            }
            return null;
        }

        /// Gets the path for accessing the device user's camera dcim folder if accessible
        public IPulsarFolder DCIMFolder()
        {
            if (isExternalStorageReadable()) { 
                Java.IO.File dcimDir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim);
                if (dcimDir == null) return null;
                String dcimFolderPath = dcimDir.AbsolutePath;
                // .Result blocks the calling thread until the PCLStorage lookup completes; the ?.
                // only guards a null task, not a null folder.
                IFolder result = FileSystem.Current.GetFolderFromPathAsync(dcimFolderPath)?.Result;
                if (result != null)
                { 
                    PulsarFolder pulsarResult = new PulsarFolder(result);
                    return pulsarResult;
                }
            }
            return null;
        }

        private bool ParseSpecialFolder(string specialFolder, ref string path)
        {
            // The marker counts only as a prefix, at position 0; "a/%DCIM%" is not special and the
            // path is left unchanged.
            int specialFolderPosition = path.IndexOf(specialFolder);
            if (specialFolderPosition == 0)
            {
                // Remove it, and the leading path sep from the original path
                path = path.Substring(specialFolder.Length);
                path = path.TrimStart(PATH_SEP.ToCharArray()[0]);
                // Signal it was a special folder
                return true;
            }
            return false;
        }

        /// Resolve incoming path as special path like user pictures, or proceed without expression
        /// Outputs - The IPulsarFolder that has been determined, or null if none was resolved; the modified path string if origin is special
        /// If Inputs - The incoming path string, containing special paths, and optional string building up on it.
        /// Returns - Whether the path has ended up resolved as a special folder
        public bool ResolveSpecialUserFolder(out IPulsarFolder specialFolder, ref string path)
        {
            specialFolder = null;
            if (path == null) return false;
            if (ParseSpecialFolder(USER_PICTURES_FOLDER, ref path))
            {
                specialFolder = UserPicturesLibrary();
                return true;
            }
            if (ParseSpecialFolder(DCIM_FOLDER, ref path))
            {
                specialFolder = DCIMFolder();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Obtains a folder using an exact path.
        /// </summary>
        /// <param name="path">The exact path to the folder.</param>
        /// <returns>The non-null native folder object (if any), or null.</returns>
        /// <summary xml:lang="en">
        /// Obtains a folder using an exact path.
        /// </summary>
        /// <param name="path">The exact path to the folder.</param>
        /// <returns>The non-null native folder object (if any), or null.</returns>
        public async Task<IPulsarFolder> GetFolderFromPathAsync(string path) 
        {
            IPulsarFolder optionalStorageFolder;
            bool isSpecial = ResolveSpecialUserFolder(out optionalStorageFolder, ref path);
            if (isSpecial) { 
                // A special marker that resolved to no folder gives null; the path is not retried
                // as a normal path.
                if (optionalStorageFolder == null) return null;
                IPulsarFolder result;
                // A bare marker such as "%USER_PICTURES%" leaves an empty remainder and returns
                // the special folder itself.
                if (path.Length > 0) result = await optionalStorageFolder.GetFolderAsync(path);
                else result = optionalStorageFolder;
                return result;
            }

            try
            {
                IFolder result = await FileSystem.Current.GetFolderFromPathAsync(path);
                if (result != null)
                {
                    PulsarFolder pulsarResult = new PulsarFolder(result);
                    return pulsarResult;
                }
            }
            catch (Exception e) {
                log.Error("No folder found at path (" + path + "): " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Obtains a file using an exact path.
        /// </summary>
        /// <param name="path">The exact path to the file.</param>
        /// <returns>The non-null native file object (if any), or null.</returns>
        /// <summary xml:lang="en">
        /// Obtains a file using an exact path.
        /// </summary>
        /// <param name="path">The exact path to the file.</param>
        /// <returns>The non-null native file object (if any), otherwise null.</returns>
        public async Task<IPulsarFile> GetFileFromPathAsync(string path)
        {
            IPulsarFolder optionalStorageFolder;
            bool isSpecial = ResolveSpecialUserFolder(out optionalStorageFolder, ref path);
            if (isSpecial) { 
                if (optionalStorageFolder == null) return null;
                IPulsarFile result;
                // A bare marker names a folder, not a file, so an empty remainder gives null.
                if (path.Length > 0) result = await optionalStorageFolder.GetFileAsync(path);
                else result = null;
                return result;
            }            

            try
            {
                IFile result = await FileSystem.Current.GetFileFromPathAsync(path);
                if (result != null)
                {
                    PulsarFile pulsarResult = new PulsarFile(result);
                    return pulsarResult;
                }
            }
            catch (Exception e)
            {
                log.Error("No file found at path ("+path+"): " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Get a local full path from a relative or special platform path
        /// </summary>
        public async Task<string> GetLocalFullPathFromPathAsync(String path, bool isDirectory = false)
        {
            string actualPath = null;
            if (isDirectory) { 
                IPulsarFolder folder = await GetFolderFromPathAsync(path); 
                // A missing item gives "" here, while GetLocalURLFromPathAsync gives null in the
                // same case.
                if (isNullFolder(folder)) { return ""; }
                actualPath = folder.path; 
            }
            else 
            { 
                IPulsarFile file = await GetFileFromPathAsync(path); 
                if (isNullFile(file)) { return ""; }
                actualPath = file.path;                
            }
            // Paths from PCLStorage are absolute file paths, so the Uri forms a file URI and
            // AbsolutePath gives the escaped path part; a failure here gives "" just as a missing
            // item does.
            if (actualPath != null && Uri.TryCreate(actualPath, UriKind.Absolute, out Uri uri))
            {
                return uri.AbsolutePath;
            }
            return "";
        }

        /// <summary>
        /// Get a URL from a local PCL, relative, or file scheme path
        /// </summary>
        public async Task<string> GetLocalURLFromPathAsync(String path, bool isDirectory = false)
        {
            if (String.IsNullOrEmpty(path)) { return null; }
            string actualPath = null;
            if (isDirectory) { 
                IPulsarFolder folder = await GetFolderFromPathAsync(path); 
                if (folder != null) { actualPath = folder.path; } 
            }
            else 
            { 
                IPulsarFile file = await GetFileFromPathAsync(path); 
                if (file != null) { actualPath = file.path; }
            }
            if (actualPath != null && Uri.TryCreate(actualPath, UriKind.Absolute, out Uri uri))
            {
                return uri.AbsoluteUri;
            }
            return null;
        }

        public static string getRelativePath(String fullPath)
        {
            String localBasePath = PCLStorage.FileSystem.Current.LocalStorage.Path;
            String localBaseRelativePath = fullPath;
            // The base is matched anywhere in the string, not only at the start; with no match the
            // full path comes back unchanged. For example, with base "/data/files",
            // "/data/files/a/b.txt" becomes "/a/b.txt" and keeps its leading separator.
            int startAt = fullPath.IndexOf(localBasePath);
            if (startAt >= 0)
            {
                localBaseRelativePath = fullPath.Substring(startAt + localBasePath.Length);
            }
            return localBaseRelativePath;
        }

        /// <summary>
        /// Obtains the stream of a file from a path
        /// </summary>
        /// <param name="filePath">The path to the file.</param>
        /// <returns>The stream of the file if any, or null.</returns>
        /// <summary xml:lang="en">
        /// Obtains the stream of a file from a path
        /// </summary>
        /// <param name="filePath">The path to the file.</param>
        /// <returns>The stream of the file if any, or null.</returns>
        public async Task<Stream> GetFileStreamFromPathAsync(String filePath)
        {
            IPulsarFile file = await GetFileFromPathAsync(filePath);
            Stream result = await OpenFileStreamAsync(file);
            return result;
        }

        /// <summary>
        /// Obtains the stream of a file from a pulsar file object
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>The stream of the file if any, or null.</returns>
        /// <summary xml:lang="en">
        /// Opens a file stream from a known file object
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>The stream to the specified file if any, or null.</returns>
        public async Task<Stream> OpenFileStreamAsync(IPulsarFile file)
        {
            if (isNullFile(file)) return null;
            return await (file as PulsarFile).file.OpenStreamForReadAsync();
        }

        public async Task<Stream> GetStreamFromAssetAsync(string filePath)
        {
            try
            {
                // Assets open in a background task; a missing asset faults the task, and it is
                // logged and mapped to null here.
                return await OpenAsset(filePath);
            }
            catch (Exception e)
            {
                log.Error(String.Format("Error opening asset {0} : {1}", filePath, e));
                return null;
            }
        }

        public async Task<IPulsarFile> GetFileFromAppUriAsync(Uri fileUri)
        {
            // LocalPath decodes escapes, for example "%20" becomes a space, before the lookup.
            string path = fileUri.LocalPath;

            IFile file = await FileSystem.Current.GetFileFromPathAsync(path);

            return file == null ? null : new PulsarFile(file);
        }

        public async Task<string> ReadFile(IPulsarFile f)
        {
            string fileContents = await f.ReadAllTextAsync();
            return fileContents;
        }

        public async Task<string> CopyAsset(string resourceName, IPulsarFolder destfolder)
        {
            // A null asset stream still reaches CreateFileAsync; the file wrapper decides what
            // that yields.
            using (Stream fileStream = await GetStreamFromAssetAsync(resourceName))
            {
                IPulsarFile file = await destfolder.CreateFileAsync(resourceName, CollisionOption.ReplaceExisting, fileStream);
                if (file == null) {
                    log.Error("copy failed: " + resourceName + ".");
                    return null;
                }
            }
            // A plain "/" is appended, so a resourceName holding subfolders gives a nested path
            // string.
            return destfolder.path + "/" + resourceName;
        }

        public async Task CopyFile(string sourceFileName, IPulsarFolder destFolder)
        {
            IPulsarFile file = await GetFileFromPathAsync(sourceFileName);
            // GetFileFromPathAsync gives null for any lookup failure, so a missing source is
            // ignored silently.
            if (file == null) return;
            await file.CopyAsync(destFolder);
        }

        public async Task<bool> DeleteFileAsync(string filePath)
        {
            IPulsarFile file = await GetFileFromPathAsync(filePath);
            if (file == null) { 
                log.Error("DeleteFileAsync: file not found (" + filePath + ")");
                return false; 
            }
            // DeleteAsync can return without error even when nothing was removed, so success is
            // judged by a fresh lookup of the same path finding no file.
            await file.DeleteAsync();            
            IPulsarFile fileExisted = await GetFileFromPathAsync(filePath);
            bool deleteSuccess = fileExisted == null;
            if (deleteSuccess) { 
                log.Info("DeleteFileAsync: delete succeeded (" + filePath + ")");
            }
            else { 
                log.Error("DeleteFileAsync: delete failed (" + filePath + ")");
            }
            return deleteSuccess;
        }

        /// <summary>
        /// Performs a content resolver deletion on a file
        /// </summary>
        /// <param name="path">the path of the file</param>
        /// <returns>Whether or not the file existed and was deleted</returns>
        public static bool ContentResolverDeletePath(String path)
        {
            try
            {
                Java.IO.File nativeFile = new Java.IO.File(path);

                // CanonicalPath resolves links and ".." segments, so it can differ from the path
                // given; when it throws, the absolute path stands in for it.
                String canonical = null;
                try
                {
                    canonical = nativeFile.CanonicalPath;
                }
                catch (System.IO.IOException)
                {
                    canonical = nativeFile.AbsolutePath;
                }

                ContentResolver resolver = MainActivity.AppContext.ContentResolver;
                Android.Net.Uri content = Android.Provider.MediaStore.Files.GetContentUri("external");

                // Ask the media store to delete rows whose _data column equals the canonical path;
                // a count of zero means no row matched.
                int deleteCount = resolver.Delete(content, "_data=?", new string[] { canonical });
                // Media store rows may hold either the canonical or the absolute form of a path,
                // so a miss on the first is retried with the second; when both strings are equal
                // the retry is skipped.
                if (deleteCount <= 0)
                {
                    String absolute = nativeFile.AbsolutePath;
                    if (canonical != absolute)
                    {
                        deleteCount = resolver.Delete(content, "_data=?", new string[] { absolute });
                    }
                }

                // True only when at least one media store row was removed; the file on disk is not
                // touched directly here, and any exception makes the result false.
                return deleteCount > 0;
            }
            catch (Exception e)
            {
                log.Error(String.Format("ContentResolver caught error trying to delete path {0} : {1}", path, e));
                return false;
            }
        }
    }
}
