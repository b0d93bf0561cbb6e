/*
 * Wraps a platform file service, got from the Xamarin.Forms DependencyService, and builds the
 * app's folder tree on top of it: a Library root, Application Support, Garnovia, a shared
 * tab-image cache, and per-user image, tab and document staging folders. Most folder getters await
 * their parent getter, create the child with OpenIfExists and keep it in a private static field.
 * The Sync folder getters only assert and return that field, so the async getter or SetupPaths
 * must run first. Per-user folders are keyed by the current session's username or user id. The
 * deletion helpers remove one user's data by exact names, and an orphan scan reads names and ids
 * back out of stored item names to cull accounts no longer listed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Forms;

namespace xpulsar.Util
{
    /// <summary>
    /// All state lives in static fields shared by every caller. FS and then PATH_SEP are set in the
    /// type initializer in declaration order, so the IFileService implementation must be registered
    /// with DependencyService before FileUtil is first used.
    /// </summary>
    public static class FileUtil
    {
        /// <summary>
        /// Used to mark whether filter provided to DeleteItemsInDirectoryAsync should match with EQUALS or CONTAINS.
        /// </summary>
        public enum FileFilterType { EQUALS, CONTAINS }

        /// <summary>
        /// Platform-specific implementation of the IFileService interface.
        /// </summary>
        public static IFileService FS = DependencyService.Get<IFileService>();

        /// <summary>
        /// Data member storing PATH_SEP from FS.
        /// </summary>
        public static string PATH_SEP = FS.PATH_SEP;

        #region File and folder checks

        /// <summary>
        /// Returns true only for local schemes: file and the three ms-app variants. An http or
        /// https Uri gives false, and lower-casing first lets a scheme such as "FILE" match.
        /// </summary>
        public static bool IsFileUri(Uri uri)
        {
            var scheme = uri.Scheme.ToLower();
            if (scheme == "file" || scheme == "ms-appx" || scheme == "ms-appx-web" || scheme == "ms-appdata")
                return true;

            return false;
        }

        /// <summary>
        /// What counts as a null file is decided by FS, not by a plain null check here;
        /// IsNullFolder below works the same way for folders.
        /// </summary>
        public static bool IsNullFile(IPulsarFile file)
        {
            return FS.isNullFile(file);
        }

        public static bool IsNullFolder(IPulsarFolder folder)
        {
            return FS.isNullFolder(folder);
        }

        public static IPulsarFolder GetInstalledDirectory()
        {
            return FS.InstalledFolder;
        }

        /// <summary>
        /// A null name is invalid, but an empty string passes because All over no characters is
        /// true. Only characters from Path.GetInvalidFileNameChars are rejected, so a '/' in the
        /// name fails.
        /// </summary>
        public static bool IsFileNameValid(string fileName)
        {
            if (fileName == null)
                return false;

            char[] illegalChars = Path.GetInvalidFileNameChars();
            return fileName.All(c => !illegalChars.Contains(c));
        }

        /// <summary>
        /// Same check against Path.GetInvalidPathChars, a smaller set that leaves separators
        /// allowed, so "a/b.txt" passes here but not in IsFileNameValid; an empty path also passes.
        /// </summary>
        public static bool IsFilePathValid(string filePath)
        {
            char[] illegalChars = Path.GetInvalidPathChars();
            return filePath.All(c => !illegalChars.Contains(c));
        }

        #endregion

        #region Life-cycle singletons (fs draft after stabilization)

        /// <summary>
        /// Root folder for the app's library artifacts.
        /// </summary>
        private static IPulsarFolder _applicationLibraryDirectory = null;

        /// <summary>
        /// Answers the Library directory.
        /// </summary>
        public static async Task<IPulsarFolder> GetApplicationLibraryDirectory()
        {
            // Creates or opens "Library" under FS.BaseStorageFolder on the first call only; later
            // calls return the cached folder without touching storage.
            if (_applicationLibraryDirectory == null)
            {
                _applicationLibraryDirectory = await FS.BaseStorageFolder.CreateFolderAsync("Library", CollisionOption.OpenIfExists);
            }
            return _applicationLibraryDirectory;
        }

        /// <summary>
        /// Synchronous call to answer the Library directory.
        /// Relies on the async accessor having run once (to cache it).
        /// </summary>
        public static IPulsarFolder GetApplicationLibraryDirectorySync()
        {
            // Asserts instead of creating the folder, so it depends on
            // GetApplicationLibraryDirectory or SetupPaths having run; if the assertion does not
            // stop execution, the field is returned as is, which is null then.
            ErrorUtil.LUAssert(_applicationLibraryDirectory != null, "Assertion failure");

            return _applicationLibraryDirectory;
        }

        /// <summary>
        /// Folder for creating staging directories to upload or share files.
        /// </summary>
        private static IPulsarFolder _stagingBaseDirectory = null;

        /// <summary>
        /// Answers the base staging directory.
        /// </summary>
        public static async Task<IPulsarFolder> GetStagingBaseDirectory()
        {
            // Passes a null name to FS.GetStageFolder, unlike the named staging getters, and
            // caches the result; the orphan scan lists this folder's subfolders for Docs- names.
            if (_stagingBaseDirectory == null)
            {
                _stagingBaseDirectory = await FS.GetStageFolder(null);
            }
            return _stagingBaseDirectory;
        }

        public static async Task<IPulsarFolder> GetDocumentStagingDirectory()
        {
            // Not cached: the folder name is rebuilt from the current session's user id on each
            // call, so user id 42 gives "Docs-42". With no session or no user id the result is
            // null.
            var userid = App.currentSession?.sessionDetails?.UserId;
            return userid != null ? await FS.GetStageFolder($"Docs-{userid}") : null;
        }

        public static async Task<IPulsarFolder> GetChatterAttachmentDirectory()
        {
            // Same scheme as the document folder with a "Chatter-" prefix, so user 42 gets
            // "Chatter-42"; null without a user id.
            var userid = App.currentSession?.sessionDetails?.UserId;
            return userid != null ? await FS.GetStageFolder($"Chatter-{userid}") : null;
        }

        public static async Task<IPulsarFolder> GetDocumentStagingDirectoryForUserId(string userId)
        {
            // Builds the same "Docs-" name as GetDocumentStagingDirectory but for any given id,
            // which lets DeleteUserAccountFiles reach the folder of a user who is not the current
            // one.
            return userId != null ? await FS.GetStageFolder($"Docs-{userId}") : null;
        }

        /// <summary>
        /// Identifier string for resources directory (within document directory).
        /// </summary>
        public static readonly string DOCUMENT_RESOURCES_STRING = "resources";

        /// <summary>
        /// Folder for storing document resources.
        /// </summary>
        private static IPulsarFolder _documentStagingResourcesDirectory = null;
        /// <summary>
        /// Answers the user's document staging resources directory, used as scratch space for document resources.
        /// </summary>
        public static async Task<IPulsarFolder> GetDocumentStagingResourcesDirectory()
        {
            // Needs a current session with a user id, because the parent comes from
            // GetDocumentStagingDirectory, which returns null otherwise.
            var docdata = await GetDocumentStagingDirectory();
            // The field is assigned on every call rather than only when null, so the cache follows
            // the Docs folder of whichever user was current at the last call, and the Sync getter
            // returns that one.
            _documentStagingResourcesDirectory = await docdata.CreateFolderAsync(DOCUMENT_RESOURCES_STRING, CollisionOption.OpenIfExists);
            return _documentStagingResourcesDirectory;
        }

        /// <summary>
        /// Synchronous call to fetch document resource directory. Only valid after the async accessor has run.
        /// </summary>
        public static IPulsarFolder GetDocumentStagingResourcesDirectorySync()
        {
            // SetupPaths awaits the async resources getter, so after it this holds the resources
            // folder of the user signed in at that time.
            ErrorUtil.LUAssert(_documentStagingResourcesDirectory != null, "Assertion failure");

            return _documentStagingResourcesDirectory;
        }

        /// <summary>
        /// Identifier string for datacache directory (within document directory).
        /// </summary>
        public static readonly string DOCUMENT_DATACACHE_STRING = "datacache";

        /// <summary>
        /// Folder for storing document data cache.
        /// </summary>
        private static IPulsarFolder _documentStagingDataCacheDirectory = null;
        /// <summary>
        /// Answers the user's document staging data cache directory, used as scratch space.
        /// </summary>
        public static async Task<IPulsarFolder> GetDocumentStagingDataCacheDirectory()
        {
            var docdata = await GetDocumentStagingDirectory();
            // Same refresh-on-every-call pattern as the resources folder, creating "datacache"
            // beside "resources" inside the user's Docs folder.
            _documentStagingDataCacheDirectory = await docdata.CreateFolderAsync(DOCUMENT_DATACACHE_STRING, CollisionOption.OpenIfExists);
            return _documentStagingDataCacheDirectory;
        }

        /// <summary>
        /// Synchronous call to fetch document data cache directory. Only valid after the async accessor has run.
        /// </summary>
        public static IPulsarFolder GetDocumentStagingDataCacheDirectorySync()
        {
            // SetupPaths does not call GetDocumentStagingDataCacheDirectory, so that getter must
            // be awaited separately before this Sync form returns a folder.
            ErrorUtil.LUAssert(_documentStagingDataCacheDirectory != null, "Assertion failure");

            return _documentStagingDataCacheDirectory;
        }

        /// <summary>
        /// Caches "Application Support" under Library; once set it is not reset anywhere in this
        /// class.
        /// </summary>
        private static IPulsarFolder _appSupportDirectory = null;
        public static async Task<IPulsarFolder> GetApplicationSupportDirectory()
        {
            if (_appSupportDirectory == null)
            {
                // Awaiting the Library getter here also fills its cache, so
                // GetApplicationLibraryDirectorySync works after this getter has run.
                var library = await GetApplicationLibraryDirectory();
                _appSupportDirectory = await library.CreateFolderAsync("Application Support", CollisionOption.OpenIfExists);
            }
            return _appSupportDirectory;
        }

        public static IPulsarFolder GetApplicationSupportDirectorySync()
        {
            ErrorUtil.LUAssert(_appSupportDirectory != null, "Assertion failure");

            return _appSupportDirectory;
        }

        /// <summary>
        /// Location of the Garnovia folder within Application Support.
        /// </summary>
        private static IPulsarFolder _garnoviaDirectory = null;
        public static async Task<IPulsarFolder> GetApplicationGarnoviaDirectory()
        {
            // The chain is Library, then Application Support, then Garnovia. The first call
            // creates any missing level with OpenIfExists, and later calls reuse the cached field
            // without touching storage.
            if (_garnoviaDirectory == null)
            {
                var parent = await GetApplicationSupportDirectory();
                _garnoviaDirectory = await parent.CreateFolderAsync("Garnovia", CollisionOption.OpenIfExists);
            }
            return _garnoviaDirectory;
        }

        public static IPulsarFolder GetApplicationGarnoviaDirectorySync()
        {
            ErrorUtil.LUAssert(_garnoviaDirectory != null, "Assertion failure");

            return _garnoviaDirectory;
        }

        #endregion

        #region Life-cycle singletons (fs draft after stabilization)
        /// <summary>
        /// Contains the cached tab images, one folder per user.
        /// </summary>
        private static IPulsarFolder _tabCacheDirectory = null;
        public static async Task<IPulsarFolder> GetTabCacheDirectory()
        {
            // SFDC_Tabs is shared by all users. GetUserTabCacheDirectory adds the per-user
            // subfolders, and the orphan scan reads their names.
            if (_tabCacheDirectory == null) {
                var garnovia = await GetApplicationGarnoviaDirectory();
                _tabCacheDirectory = await garnovia.CreateFolderAsync("SFDC_Tabs", CollisionOption.OpenIfExists);
            }
            return _tabCacheDirectory;
        }

        public static IPulsarFolder GetTabCacheDirectorySync()
        {
            ErrorUtil.LUAssert(_tabCacheDirectory != null, "Assertion failure");

            return _tabCacheDirectory;
        }

        /// <summary>
        /// Per-user root for image caches, named "image-" plus the username; the UserPhoto and
        /// RichTextField folders live inside it.
        /// </summary>
        private static IPulsarFolder _userImageDirectory = null;
        /// <summary>
        /// Cached under the username of the current session and created again when that username
        /// changes. It needs a current session on first use.
        /// </summary>
        public static async Task<IPulsarFolder> GetUserImageDirectory()
        {
            var currentName = App.currentSession?.sessionDetails?.Username;
            // Rebuilt when nothing is cached, or when a session exists whose username differs from
            // the folder's name. With no session the cached folder is kept. Example: a cached
            // "image-alice" and a session user "bob" give a new "image-bob" folder.
            if (_userImageDirectory == null || (currentName != null && _userImageDirectory.name != "image-" + currentName))
            {
                // The child caches are cleared first, so the photo and rich-text getters create
                // their folders under the new user's image folder instead of returning the
                // previous user's.
                _userPhotoDirectory = null;
                _richTextImageCacheDirectory = null;
                var library = await GetApplicationGarnoviaDirectory();
                // Created under Garnovia, where the orphan scan matches "image-" folders and
                // DeleteUserAccountFiles removes "image-" plus the username.
                _userImageDirectory = await library.CreateFolderAsync("image-" + App.currentSession.sessionDetails.Username, CollisionOption.OpenIfExists);
            }
            return _userImageDirectory;
        }

        public static IPulsarFolder GetUserImageDirectorySync()
        {
            ErrorUtil.LUAssert(_userImageDirectory != null, "Assertion failure");

            return _userImageDirectory;
        }

        /// <summary>
        /// Cached "UserPhoto" folder inside the user image folder; GetUserImageDirectory sets it
        /// back to null when the user changes.
        /// </summary>
        private static IPulsarFolder _userPhotoDirectory = null;
        public static async Task<IPulsarFolder> GetUserPhotoDirectory()
        {
            // The parent getter runs before the null check because it may clear
            // _userPhotoDirectory on a user switch; checking the field first could return the
            // previous user's folder.
            var parent = await GetUserImageDirectory();
            if (_userPhotoDirectory == null)
            {
                _userPhotoDirectory = await parent.CreateFolderAsync("UserPhoto", CollisionOption.OpenIfExists);
            }
            return _userPhotoDirectory;
        }

        /// <summary>
        /// GetUserPhotoDirectory is not part of SetupPaths, so this assertion holds only after that
        /// getter has been awaited.
        /// </summary>
        public static IPulsarFolder GetUserPhotoDirectorySync()
        {
            ErrorUtil.LUAssert(_userPhotoDirectory != null, "Assertion failure");

            return _userPhotoDirectory;
        }

        /// <summary>
        /// Cached "RichTextField" folder under the user image folder, cleared together with the
        /// photo folder on a user switch.
        /// </summary>
        private static IPulsarFolder _richTextImageCacheDirectory = null;
        public static async Task<IPulsarFolder> GetRichTextImageCacheDirectory()
        {
            // Same order as the photo getter: resolve the parent first, so a stale child is
            // dropped before the null check.
            var parent = await GetUserImageDirectory();
            if (_richTextImageCacheDirectory == null)
            {
                _richTextImageCacheDirectory = await parent.CreateFolderAsync("RichTextField", CollisionOption.OpenIfExists);
            }
            return _richTextImageCacheDirectory;
        }

        public static IPulsarFolder GetRichTextImageCacheDirectorySync()
        {
            ErrorUtil.LUAssert(_richTextImageCacheDirectory != null, "Assertion failure");

            return _richTextImageCacheDirectory;
        }

        /// <summary>
        /// Per-user folder inside SFDC_Tabs, named by the bare username without any prefix.
        /// </summary>
        private static IPulsarFolder _userTabCacheDirectory = null;
        public static async Task<IPulsarFolder> GetUserTabCacheDirectory()
        {
            var currentName = App.currentSession?.sessionDetails?.Username;
            // Compared with the bare username, so a cached "alice" folder is replaced once the
            // session user becomes "bob". Unlike the image folder, no child caches hang off it.
            if (_userTabCacheDirectory == null || (currentName != null && _userTabCacheDirectory.name != currentName))
            {
                var tabCache = await GetTabCacheDirectory();
                // Like the image directory, this is cached under the current session's
                // username.
                var uname = App.currentSession.sessionDetails.Username;
                _userTabCacheDirectory = await tabCache.CreateFolderAsync(uname, CollisionOption.OpenIfExists);
            }
            return _userTabCacheDirectory;
        }

        public static IPulsarFolder GetUserTabCacheDirectorySync()
        {
            ErrorUtil.LUAssert(_userTabCacheDirectory != null, "Assertion failure");

            return _userTabCacheDirectory;
        }

        public static async Task<string> TabImageLocalPath(TabItem ti)
        {
            // make sure the user tab cache directory is cached before the synchronous lookup.
            await GetUserTabCacheDirectory();
            return TabImageLocalPathSync(ti);
        }

        /// <summary>
        /// Builds the PNG path from the cached user tab folder with "/" as separator, whatever
        /// PATH_SEP is, and then asks TryReplace to swap backslashes for slashes. A tab named
        /// "Home" for user alice ends in "SFDC_Tabs/alice/Home.png". It needs the async form or
        /// SetupPaths to have run first.
        /// </summary>
        public static string TabImageLocalPathSync(TabItem ti)
        {
            var dir = GetUserTabCacheDirectorySync();
            var path = dir.path + "/" + ti.name + ".png";
            path = path.TryReplace("\\", "/");
            return path;
        }

        public static IPulsarFolder UserPicturesLibrary()
        {
            return FS.UserPicturesLibrary();
        }

        #endregion

        #region File IO facilities (fs draft after stabilization)
        /// <summary>
        /// Answers the staging folder for media attachments.
        /// </summary>
        /// <returns>The "Media" staging folder.</returns>
        public static async Task<IPulsarFolder> GetAttachmentStagingFolder()
        {
            // Not cached: FS.GetStageFolder is asked for "Media" on each call, and the content
            // getter below does the same for "Content".
            var baseFolder = await FS.GetStageFolder("Media");
            return baseFolder;
        }

        public static async Task<IPulsarFolder> GetContentStagingFolder()
        {
            var baseFolder = await FS.GetStageFolder("Content");
            return baseFolder;
        }
        #endregion

        #region Logic for setting up directories in the app (fs stable)
        /// <summary>
        /// Sets up all of the directories in the app.
        /// </summary>
        public static async Task SetupPaths()
        {
            // Order matters, since each getter awaits its parents. After this chain every Sync
            // folder getter except the data cache and user photo ones can return a folder. The
            // document resources and user image steps need a current session.
            await GetApplicationLibraryDirectory();
            await GetDocumentStagingDirectory();
            await GetDocumentStagingResourcesDirectory();
            await GetApplicationSupportDirectory();
            await GetApplicationGarnoviaDirectory();
            await GetTabCacheDirectory();
            await GetUserImageDirectory();
            await GetRichTextImageCacheDirectory();
            await GetUserTabCacheDirectory();
            // A throwaway TabItem with an empty name drives the async tab path once; the returned
            // path, ending in ".png", is discarded.
            await TabImageLocalPath(new TabItem { name = string.Empty });
        }

        public static bool ResolveSpecialUserFolder(out IPulsarFolder specialFolder, ref string path)
        {
            // Both the out and the ref argument go straight to FS, which can set the folder and
            // rewrite path; the bool result is the one FS returns.
            return FS.ResolveSpecialUserFolder(out specialFolder, ref path);
        }

        public static async Task<IPulsarFolder> GetFolderFromPathAsync(String path)
        {
            return await FS.GetFolderFromPathAsync(path);
        }

        public static async Task<IPulsarFile> GetFileFromPathAsync(String path)
        {
            return await FS.GetFileFromPathAsync(path);
        }

        /// <summary>
        /// Returns null instead of throwing for an empty path, a null stream, an unknown parent
        /// folder, a path without PATH_SEP or one ending in it. Example with PATH_SEP "/":
        /// "docs/a/report.txt" gives folder "docs/a" and file name "report.txt".
        /// </summary>
        public static async Task<IPulsarFile> CreateFileFromPathAsync(string path, CollisionOption option, Stream stream)
        {
            if (string.IsNullOrEmpty(path) || stream == null)
                return null;

            // The parent folder comes from Path.GetDirectoryName, which splits on System.IO
            // separators, while the file name below is cut at PATH_SEP; the two have to agree for
            // the pieces to line up.
            var folder = await GetFolderFromFilePathAsync(path);
            if (folder == null)
                return null;

            var seppos = path.LastIndexOf(PATH_SEP);
            if (seppos == -1)
                return null;

            // Catches a separator in last position, such as "docs/a/", which would otherwise leave
            // an empty file name.
            if (seppos + 1 >= path.Length)
                return null;

            var fileName = path.Substring(seppos + 1);

            // The caller's CollisionOption decides what happens to an existing file; the stream is
            // handed on and is not disposed here.
            var file = await folder.CreateFileAsync(fileName, option, stream);
            return file;
        }

        public static async Task<String> GetLocalFullPathFromPathAsync(String path, bool isDirectory = false)
        {
            return await FS.GetLocalFullPathFromPathAsync(path, isDirectory);
        }

        public static async Task<IPulsarFolder> GetFolderFromFilePathAsync(String filePath)
        {
            String folderPath = null;
            try
            {
                // Path.GetDirectoryName can throw on a malformed path; that case is logged with an
                // app resource message and turned into a null folder.
                folderPath = Path.GetDirectoryName(filePath);
            }
            catch (Exception e) {
                log.Error(Resources.AppResources.DocumentUtil_setupDocIndexHTML_Cannot_access_file + " : " + e);
                return null;
            }

            var folder = await GetFolderFromPathAsync(folderPath);
            return folder;
        }

        public static async Task<String> GetLocalURLFromPathAsync(String path, bool isDirectory = false)
        {
            return await FS.GetLocalURLFromPathAsync(path, isDirectory);
        }

        public static async Task<Stream> GetFileStreamFromPathAsync(string filePath)
        {
            return await FS.GetFileStreamFromPathAsync(filePath);
        }

        public static async Task<Stream> GetStreamFromAssetAsync(String filePath)
        {
            return await FS.GetStreamFromAssetAsync(filePath);
        }

        /// <summary>
        /// Reads a file named by an app Uri. A missing file and any exception both yield an empty
        /// string, so callers cannot tell either from an empty file.
        /// </summary>
        public static async Task<String> ReadFile(Uri fileUri)
        {
            try
            {
                var file = await FS.GetFileFromAppUriAsync(fileUri);
                if (file != null)
                    return await FS.ReadFile(file);

                return String.Empty;
            }
            catch (Exception ex)
            {
                log.Error("Error reading Uri " + fileUri + " : " + ex);
                return String.Empty;
            }
        }

        /// <summary>
        /// Gives the same empty string for a missing file, but unlike the Uri overload it does not
        /// catch exceptions from FS.
        /// </summary>
        public static async Task<String> ReadFile(string filePath)
        {
            var file = await FS.GetFileFromPathAsync(filePath);
            if (file != null)
                return await FS.ReadFile(file);

            return String.Empty;
        }

        /// <summary>
        /// Copies a bundled asset into destfolder under the same name, replacing any existing file,
        /// and returns the folder path joined to the asset name with PATH_SEP. A null folder or a
        /// failed create returns null.
        /// </summary>
        public static async Task<String> CopyAsset(String resourceName, IPulsarFolder destfolder)
        {
            if (destfolder == null) return (null);
            // The using block disposes the asset stream once CreateFileAsync has consumed it,
            // including on the early null return.
            using (Stream fileStream = await GetStreamFromAssetAsync(resourceName))
            {
                var file = await destfolder.CreateFileAsync(resourceName, CollisionOption.ReplaceExisting, fileStream);
                if (file == null)
                {
                    log.Error("copy failed: " + resourceName + ".");
                    return (null);
                }
            }
            return destfolder.path + PATH_SEP + resourceName;
        }

        public static async Task CopyFile(string sourceFileName, IPulsarFolder destFolder)
        {
            // A missing source file returns without error or log; otherwise CopyAsync is called
            // with a null second argument and CollisionOption.ReplaceExisting.
            var file = await GetFileFromPathAsync(sourceFileName);
            if (file == null)
                return;

            await file.CopyAsync(destFolder, null, CollisionOption.ReplaceExisting);
        }

        /// <summary>
        /// Returns true only when the file existed, DeleteAsync did not throw and a fresh lookup
        /// then finds nothing. A missing file counts as a failure and is logged.
        /// </summary>
        public static async Task<bool> DeleteFileAsync(string filePath)
        {
            var file = await GetFileFromPathAsync(filePath);
            if (file == null)
            {
                log.Error("DeleteFileAsync: file not found (" + filePath + ")");
                return false;
            }

            try
            {
                await file.DeleteAsync();
            }
            catch (Exception e)
            {
                log.Error($"DeleteFileAsync for {filePath}: {e}");
                return false;
            }

            // verify the deletion by retrieving the file again.
            var vfile = await GetFileFromPathAsync(filePath);
            // A null lookup is taken as proof that the file is gone; a non-null one means FS still
            // reports the file.
            var res = vfile == null;          
            if (res) {
                log.Info("DeleteFileAsync: delete succeeded (" + filePath + ")");
            } else {
                log.Error("DeleteFileAsync: delete failed (" + filePath + ")");
            }

            return res;
        }

        /// <summary>
        /// Deletes files and subfolders of fol and returns how many items remain. With filters null
        /// every item is targeted; otherwise only names equal to a filter, or containing one with
        /// CONTAINS. Items that match no filter count as remaining, so a filtered call rarely
        /// returns zero. A null folder returns 0.
        /// </summary>
        public static async Task<int> DeleteItemsInDirectoryAsync(IPulsarFolder fol, string[] filters = null, FileFilterType filterType = FileFilterType.EQUALS)
        {
            int remaining = 0;
            if (fol == null) return 0;
            var files = await fol.GetFilesAsync();
            // The count starts at the total and drops by one per successful delete, while failures
            // are logged and leave it alone. Example: 3 files and 2 folders, with one matching
            // file and one matching folder removed, gives 3 - 1 + 2 - 1 = 3.
            remaining = files.Count;
            foreach (var fi in files)
            {
                if (filters != null)
                {
                    foreach (var filter in filters)
                    {
                        bool nuke = (filterType == FileFilterType.EQUALS) ? fi.name.Equals(filter) : fi.name.Contains(filter);
                        if (nuke)
                        {
                            try
                            {
                                await fi.DeleteAsync();
                                --remaining;
                            }
                            catch (Exception e)
                            {
                                log.Error("Error encountered deleting file " + fi.name + ". (" + e.Message + ")");
                            }
                        }
                    }
                }
                else
                {
                    try
                    {
                        await fi.DeleteAsync();
                        --remaining;
                    }
                    catch (Exception e)
                    {
                        log.Error("Error encountered deleting file " + fi.name + ". (" + e.Message + ")");
                    }
                }
            }
            var folders = await fol.GetFoldersAsync();
            // Folders are added only after the file pass, so the final number covers both kinds of
            // item.
            remaining += folders.Count;
            foreach (var di in folders)
            {
                if (filters != null)
                {
                    foreach (var filter in filters)
                    {
                        bool nuke = (filterType == FileFilterType.EQUALS) ? di.name.Equals(filter) : di.name.Contains(filter);
                        if (nuke)
                        {
                            // A matching folder is emptied by a recursive call without filters,
                            // which targets everything inside. The folder itself is deleted only
                            // when that call reports 0 remaining, so a folder holding an
                            // undeletable item stays and stays counted.
                            int remnantCount = await DeleteItemsInDirectoryAsync(di);
                            if (remnantCount == 0)
                            {
                                try
                                {
                                    await di.DeleteAsync();
                                    --remaining;
                                }
                                catch (Exception e)
                                {
                                    log.Error("Error encountered deleting directory " + di.name + ". (" + e.Message + ")");
                                }
                            }
                        }
                    }
                } else {
                    // Without filters, each subfolder gets a single DeleteAsync call, with no
                    // recursive emptying first as in the filtered branch.
                    try
                    {
                        await di.DeleteAsync();
                        --remaining;
                    }
                    catch (Exception e)
                    {
                        log.Error("Error encountered deleting directory " + di.name + ". (" + e.Message + ")");
                    }
                }
            }
            return remaining;
        }

        /// <summary>
        /// Deletes the off-line files associated with the given username and/or userid.
        /// Either argument may be null, in which case the data scoped by it is left alone.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="userid">Userid.</param>
        public static async Task DeleteUserAccountFiles(string username, string userid)
        {
            // databases and app-scoped directories with off-line data
            if (username != null)
            {
                
                // Every name in the list below is compared exactly against both files and folders
                // in Garnovia, so one list covers the database files as well as the config-, docs-
                // and image- folders.
                var garnovia = await GetApplicationGarnoviaDirectory();
                ErrorUtil.LUAssert(garnovia != null, "Assertion failure");
                // EQUALS matches only the exact names built from the username, such as
                // "config-jdoe.db", "config-jdoe.db.crypt.1", "jdoe.db.crypt.2" or "image-jdoe".
                await DeleteItemsInDirectoryAsync(garnovia, new string[] {
                    "config-" + username + ".db", "docs-" + username + ".db", username + ".db",
                    "config-" + username + ".db.crypt.1", "docs-" + username + ".db.crypt.1", username + ".db.crypt.1", username + ".db.crypt.2",
                    "config-" + username, "docs-" + username, "image-" + username }, FileFilterType.EQUALS);

                var tabcache = await GetTabCacheDirectory();
                ErrorUtil.LUAssert(tabcache != null, "Assertion failure");
                // Removes the per-user tab folder, which GetUserTabCacheDirectory names with the
                // bare username.
                await DeleteItemsInDirectoryAsync(tabcache, new string[] { username }, FileFilterType.EQUALS);
            }

            // user-scoped directories with off-line data
            if (userid != null)
            {
                var stagingFolder = await GetDocumentStagingDirectoryForUserId(userid);
                if (stagingFolder != null)
                {
                    // With no filters every item in the user's Docs-<id> folder is targeted, and
                    // then the folder itself; a failure on the folder is logged and does not stop
                    // the method.
                    await DeleteItemsInDirectoryAsync(stagingFolder, filterType: FileFilterType.EQUALS);
                    try
                    {
                        await stagingFolder.DeleteAsync();
                    }
                    catch (Exception ex)
                    {
                        log.Error("Error encountered deleting folder " + stagingFolder.name + " - (" + ex.Message + ")");
                    }
                }
            }
            // The log line is written even when both arguments were null and nothing was touched.
            log.Info("Deleted account files for user " + username + " (" + userid + ") ...");
        }

        /// <summary>
        /// Inspect cached files and delete off-line data associated with accounts that are no longer
        /// in the set of logged-in accounts.
        /// </summary>
        /// <param name="accountedList">Account-cached list.</param>
        public static async Task CheckForAndCullOrphanedAccounts(IList<ISalesforceUser> accountedList)
        {
            // A null or empty account list skips the whole scan, so nothing is culled when no
            // accounts are listed.
            if (accountedList?.Count > 0)
            {
                // collect the usernames and ids of the accounts still present
                HashSet<string> userNames = new HashSet<string>();
                HashSet<string> userIds = new HashSet<string>();
                // The sets use the default case-sensitive string comparer. A username captured
                // from a stored name must therefore match an account's username exactly, including
                // case, to be kept.
                foreach (var account in accountedList)
                {
                    userNames.Add(account.Username);
                    userIds.Add(account.UserId);
                }
                HashSet<string> orphanedNames = new HashSet<string>();

                // Check Garnovia for data associated with removed users.
                var garnoviaNames = await GetOrphanedNamesFromGarnoviaDirectory(userNames);
                // UnionWith drops duplicates, so a user found in both Garnovia and the tab cache
                // is deleted only once.
                orphanedNames.UnionWith(garnoviaNames);

                // Check tabcache for data associated with removed users.
                var tabCacheNames = await GetOrphanedNamesFromTabCache(userNames);
                orphanedNames.UnionWith(tabCacheNames);

                // Check Documents for data associated with removed users.
                var orphanedIds = await GetOrphanedIdsFromStagingDirectory(userIds);
                if (orphanedNames.Count > 0 || orphanedIds.Count > 0) {
                    log.Info($"REMOVING files/folders for {orphanedNames.Count + orphanedIds.Count} orphaned accounts...");
                }
                // Names and ids are culled in separate passes because a name scopes the Garnovia and
                // tab-cache data, while an id scopes the staging folders.
                foreach (var orphan in orphanedNames) {
                    // The orphan is the captured text, such as "bob" from "config-bob.db.crypt.1",
                    // and DeleteUserAccountFiles rebuilds every bob-based name from it.
                    await DeleteUserAccountFiles(orphan, null);
                }
                foreach (var orphan in orphanedIds) {
                    await DeleteUserAccountFiles(null, orphan);
                }
            }
        }

        /// <summary>
        /// Scans Garnovia for per-user files and folders whose captured username is not in
        /// userNames. Among files, only names ending in ".db.crypt.1" are examined. Other database
        /// files of that user are reached afterwards by DeleteUserAccountFiles, once the name is
        /// known.
        /// </summary>
        private static async Task<HashSet<string>> GetOrphanedNamesFromGarnoviaDirectory(HashSet<string> userNames)
        {
            var orphanedNames = new HashSet<string>();
            var garnoviaFolder = await GetApplicationGarnoviaDirectory();
            ErrorUtil.LUAssert(garnoviaFolder != null, "Assertion failure");
            if (garnoviaFolder == null) {
                return orphanedNames;
            }

            // Check the garnoviaFolder files for orphaned files that contain an ID.
            var files = await garnoviaFolder.GetFilesAsync();
            if (files != null) {
                var filePatterns = new Regex[] {
                    new Regex(@"^config-(.*)\.db\.crypt\.1$", RegexOptions.IgnoreCase),
                    new Regex(@"^docs-(.*)\.db\.crypt\.1$", RegexOptions.IgnoreCase),
                    // This entry must go last because it matches multiple branches of those above.
                    new Regex(@"^(.*)\.db\.crypt\.1$", RegexOptions.IgnoreCase)
                };
                // Example: files "config-bob.db.crypt.1" and "alice.db.crypt.1" with userNames
                // {alice} give {bob}. The first pattern catches the config file, so the catch-all
                // pattern never turns it into "config-bob".
                var garnoviaOrphans = GetMatchingOrphans(userNames, files.Cast<IPulsarStorageItem>().ToList(), filePatterns);
                orphanedNames.UnionWith(garnoviaOrphans);
            }

            // Check the garnoviaFolder folders for orphaned data that contains an ID.
            var folders = await garnoviaFolder.GetFoldersAsync();
            if (folders != null) {
                // The folder patterns have no end anchor and capture the rest of the name, so
                // "image-bob" gives "bob"; a Garnovia folder without one of these prefixes is
                // ignored.
                var folderPatterns = new Regex[] {
                    new Regex(@"^config-(.*)", RegexOptions.IgnoreCase),
                    new Regex(@"^docs-(.*)", RegexOptions.IgnoreCase),
                    new Regex(@"^image-(.*)", RegexOptions.IgnoreCase),
                };
                var folderOrphans = GetMatchingOrphans(userNames, folders.Cast<IPulsarStorageItem>().ToList(), folderPatterns);
                orphanedNames.UnionWith(folderOrphans);
            }
            return orphanedNames;
        }

        private static async Task<HashSet<string>> GetOrphanedNamesFromTabCache(HashSet<string> userNames)
        {
            var orphanedNames = new HashSet<string>();
            // Each subfolder of SFDC_Tabs is taken to be named by a username, so any folder whose
            // name is not a current username is reported as orphaned.
            var tabcache = await GetTabCacheDirectory();
            if (tabcache == null) {
                return orphanedNames;
            }
            var folders = await tabcache.GetFoldersAsync();
            if (folders != null) {
                foreach (var folder in folders) {
                    var name = folder.name;
                    if (!userNames.Contains(name)) {
                        orphanedNames.Add(name);
                    }
                }
            }
            return orphanedNames;
        }

        private static async Task<HashSet<string>> GetOrphanedIdsFromStagingDirectory(HashSet<string> userIds)
        {
            var stagingFolder = await GetStagingBaseDirectory();
            ErrorUtil.LUAssert(stagingFolder != null, "Assertion failure");
            var orphanedIds = new HashSet<string>();
            var stagingFolders = await stagingFolder.GetFoldersAsync();
            if (stagingFolders != null) {
                // Matches Docs- folders ignoring case and reads the id after the dash, so
                // "Docs-42" gives "42"; Chatter- folders are not scanned here.
                var folderPatterns = new Regex[] {
                    new Regex(@"^Docs-(.*)", RegexOptions.IgnoreCase),
                };
                var documentOrphans = GetMatchingOrphans(userIds, stagingFolders.Cast<IPulsarStorageItem>().ToList(), folderPatterns);
                orphanedIds.UnionWith(documentOrphans);
            }
            return orphanedIds;
        }

        /// <summary>
        /// For each item, returns the capture of the first regex that matches, keeping only
        /// captures not in expectedSet. The break makes regex order significant, since a general
        /// pattern placed earlier would capture prefixed names whole. Each regex must have exactly
        /// one capture group, which the assertion checks, and items matching no regex are skipped.
        /// </summary>
        private static HashSet<string> GetMatchingOrphans(HashSet<string> expectedSet, IEnumerable<IPulsarStorageItem> storageItems, Regex[] regexes) {
            var orphanSet = new HashSet<string>();
            foreach (var storageItem in storageItems) {
                foreach (var regex in regexes) {
                    var match = regex.Match(storageItem.name);
                    if (match.Success) {
                        var groups = match.Groups;
                        ErrorUtil.LUAssert(groups.Count == 2, "Assertion failure");

                        var truncatedName = groups[1].ToString();
                        // The lookup uses expectedSet's own comparer, so with a default HashSet a
                        // capture that differs from a username only in case counts as orphaned.
                        if (!expectedSet.Contains(truncatedName)) {
                            orphanSet.Add(truncatedName);
                        }
                        break;
                    }
                }
            }
            return orphanSet;
        }

        /// <summary>
        /// Deletes every other version of tmpFile in its directory and returns true whatever
        /// happens. DeleteFileAsync's false results are ignored, and the catch here handles
        /// exceptions it lets through, such as those from its path lookups.
        /// </summary>
        public static async Task<bool> CullOtherVersionsOfFile(IPulsarFile tmpFile) {
            var otherVersions = OtherVersionsOfFile(tmpFile);
            foreach (var filename in otherVersions)
            {
                try {
                    await DeleteFileAsync(filename);
                } catch {
                    log.Error("Exception trying to delete previous version of file at path : " + filename);
                    // continue - don't want a failure here to prevent file user intended from downloading.
                }
            }

            return true;
        }

        private static List<string> OtherVersionsOfFile(IPulsarFile tmpFile) {
            // Lists the directory through System.IO DirectoryInfo directly rather than through FS,
            // so tmpFile.path must be a real local path.
            var searchDir = new DirectoryInfo(Path.GetDirectoryName(tmpFile.path));
            // Example: "report (2).pdf" has its last '(' at 7, so index is 6 and the prefix is
            // "report". "report.pdf" has no paren, so index becomes the dot at 6 and the prefix is
            // again "report".
            int index = tmpFile.name.LastIndexOf("(") - 1;  // won't copy the space, so -1
            // A name with neither a paren nor a dot keeps the whole name as the prefix.
            // A paren at position 0 gives index -1, and the code switches to the dot rule.
            if (index < 0) {
                index = tmpFile.name.LastIndexOf("."); // no paren, just cut before dot
            }
            if (index < 0) {
                index = tmpFile.name.Length;
            }
            // The prefix is passed as a wildcard pattern to narrow the listing. Only files named
            // by the prefix, an optional " (n)" suffix and the same extension are returned for
            // deletion, except tmpFile itself.
            var versionPattern = new Regex("^" + Regex.Escape(tmpFile.name.Substring(0, index)) + @"( \(\d+\))?" + Regex.Escape(Path.GetExtension(tmpFile.name)) + "$");
            // The wildcard "report*" can also return names such as "reports.pdf" or "report
            // (1).txt"; the regex ^report( \(\d+\))?\.pdf$ then keeps only "report.pdf" and
            // "report (n).pdf".
            var matchFiles = searchDir.EnumerateFiles(tmpFile.name.Substring(0, index) + "*");
            var fileList = new List<string>();
            foreach(var existingFile in matchFiles) {
                // tmpFile itself is left out by an exact, case-sensitive name comparison, and full
                // paths are collected so DeleteFileAsync can look each file up.
                if (existingFile.Name != tmpFile.name && versionPattern.IsMatch(existingFile.Name)) {
                    fileList.Add(existingFile.FullName);
                }
            }
            return fileList;
        }

        #endregion
    }
}
