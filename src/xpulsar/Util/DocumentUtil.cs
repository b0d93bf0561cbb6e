/*
 * Reads the local Document table through the current session's document subsystem, turns
 * downloaded files into pages a web view can show, and stages those files with their HTML
 * resources. Opening a document starts at the public OpenDocument, GetDocument and
 * ExecuteDocumentAction wrappers, which each create a new DocumentOpener. The opener asks the
 * subsystem for the document's state, starts an install or update if one is needed, and waits for
 * a download-finished or download-error notification. It then either stages the file or builds a
 * PlatformWebPage through fileViewer. Staging copies the file into a staging directory, wraps
 * images and media in a generated index.html, unpacks .pulsarapp bundles with their index.html
 * renamed after the document id, and unzips the global and per-document resource ZIPs. Local
 * properties keyed by document id record the date each ZIP was installed, so later calls unzip
 * again only when the server date is later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Autofac;
using Garnovia;

using Xamarin.Essentials;
using xpulsar.Models;
using Setting = xpulsar.Setting;
using Resources;
using Xamarin.Forms;
using System.Diagnostics.CodeAnalysis;
using xpulsar.Navigation;

namespace xpulsar.Util
{
    /// <summary>
    /// Stateless helpers; every database call goes through Docsub(), so results depend on which
    /// session is current when a method runs.
    /// </summary>
    public static class DocumentUtil
    {
        /// <summary>
        /// Subfolder of the staging directory that receives the global resource ZIP; each
        /// per-document resource ZIP unpacks into a folder inside this one, named after the ZIP
        /// file.
        /// </summary>
        private const String HTML_RESOURCES_DIRNAME = "resources";

        /// <summary>
        /// GetFolderNames puts this pseudo-folder and UpdatesPseudoFolder at positions 0 and 1,
        /// ahead of the real workspace names. The brackets keep them apart from real names. The
        /// text comes from localized resources and is rebuilt on every read.
        /// </summary>
        public static String AllFilesPseudoFolder    { get { return "[" + global::Resources.AppResources.AllFiles + "]"; } }
        public static String UpdatesPseudoFolder     { get { return "[" + global::Resources.AppResources.Updates  + "]"; } }

        /// <summary>
        /// Looked up on each call rather than cached, so a new session is picked up without
        /// resetting anything here.
        /// </summary>
        private static IDocumentSubsystem Docsub()
        {
            return App.currentSession.DocSub;
        }

        /// <summary>
        /// Returns (hideNavigation, hideEntireNavigationBar). A null or empty id gives (false,
        /// false) without reading any settings. The Home Web Content document never hides
        /// navigation: when that setting exists and equals docId, both flags stay false.
        /// </summary>
        public static Tuple<bool,bool> GetUINavigationQueryParametersForId(String docId)
        {
            bool hideNav = false;
            bool hideEntireNavBar = false;

            if (string.IsNullOrEmpty(docId))
            {
                return Tuple.Create(hideNav, hideEntireNavBar);
            }
            
            // Don't hide navigation on the Home Web Content document indicated by its setting
            string homeDocId = null;
            // Because of the short-circuit, when no home document is configured the branch runs
            // and every document is subject to the hide settings.
            if (!Setting.Instance.GetSetting(Setting.kPulsarSettingHomeWebContent, ref homeDocId) || !docId.Equals(homeDocId))
            {
                bool hideTemplate = false;
                // Only the last ref argument reaches the caller; hideTemplate and hideBar are not
                // read after these calls.
                Setting.Instance.CheckGlobalAndDocumentSpecificSetting(Setting.kPulsarSettingDocsHideNavigationTemplate, docId, ref hideTemplate, ref hideNav);
                
                bool hideBar = false;
                Setting.Instance.CheckGlobalAndDocumentSpecificSetting(Setting.kPulsarSettingDocsHideEntireNavigationBar, docId, ref hideBar, ref hideEntireNavBar);
            }

            return Tuple.Create(hideNav, hideEntireNavBar);
        }

        /// <summary>
        /// Maps a database index to its document id and delegates. A failed lookup is logged and
        /// gives (false, false), so hide settings never apply to a document the subsystem cannot
        /// locate.
        /// </summary>
        public static Tuple<bool,bool> GetUINavigationQueryParametersForIdx(int idx)
        {
            IDocumentSubsystem docsub = Docsub();

            ErrorContainer ec = new ErrorContainer();
            // Only doc_id is used here; the filename output is ignored.
            int dbStatus = docsub.getLocalFullPathFilenameAndId(ec, idx, out var doc_filename, out var doc_id);
            if (dbStatus != (int)DbResult_t.DB_RESULT_OK)
            {
                log.Error($"docsub->getLocalFullPathFilenameAndId failed ({dbStatus})");
                return Tuple.Create(false, false);
            }

            return GetUINavigationQueryParametersForId(doc_id);
        }

        /// <summary>
        /// Every Document row in ascending index order, or null after executeQuery has shown an
        /// error alert.
        /// </summary>
        public static SObjectDataList GetAllFiles()
        {
            String query = "SELECT * FROM Document ORDER BY idx ASC";
            return executeQuery(query);
        }

        /// <summary>
        /// idx is an int, so the query holds only a number; for example idx 7 gives "SELECT * FROM
        /// Document WHERE idx=7 ". Returns null on query failure.
        /// </summary>
        public static SObjectDataList GetFile(int idx)
        {
            String query = String.Format("SELECT * FROM {0} WHERE {1}={2} ",
                                                 "Document",
                                                 "idx",
                                                 idx);
            return executeQuery(query);
        }

        /// <summary>
        /// Folder names from the server workspace column, with the two pseudo-folders first.
        /// </summary>
        public static String[] GetServerFolderNames()
        {
            return GetFolderNames("serverWorkspaceName",
                                  "serverTitle");
        }

        /// <summary>
        /// Same as GetServerFolderNames but reads the local workspace and title columns.
        /// </summary>
        public static String[] GetLocalFolderNames()
        {
            return GetFolderNames("localWorkspaceName",
                                  "localTitle");
        }

        /// <summary>
        /// The SQL orders by title, but folderNameList.Sort() then reorders by name, so the final
        /// order is by name. For workspace names "B" and "A" the result is AllFilesPseudoFolder,
        /// UpdatesPseudoFolder, "A", "B". If the query fails, an empty array is returned without
        /// the pseudo-folders.
        /// </summary>
        private static String[] GetFolderNames(String workSpaceName,
                                                 String title)
        {
            String query = String.Format("SELECT DISTINCT {0} FROM {1} ORDER BY {2}",
                                                 workSpaceName,
                                                 "Document",
                                                 title);
            // executeQuery has already shown an alert when it returns null.
            SObjectDataList sObjectDataList = executeQuery(query);

            if (sObjectDataList == null) {
                return new String[0];
            }

            int sObjectCount = sObjectDataList.Count;
            List<String> folderNameList = new List<String>(sObjectCount);
            for (int i = 0; i < sObjectCount; i++)
            {
                SObjectData sObject = sObjectDataList[i];
                // The return value of safeGetField is not checked; the out value is added as it
                // is, so each row takes one slot.
                sObject.safeGetField(workSpaceName, out var folderName);
                folderNameList.Add(folderName);
            }
            folderNameList.Sort();

            // '2' is the starting index of the folderNames in the new array.
            // '0' and '1' is where we will put the pseudoFolders
            String[] folderNames = new String[sObjectCount + 2];
            // The array is exactly sObjectCount + 2 long, so copying all sObjectCount names from
            // offset 2 fills it to the end.
            folderNameList.CopyTo(folderNames, 2);

            int c = 0;
            folderNames[c++] = AllFilesPseudoFolder;
            folderNames[c++] = UpdatesPseudoFolder;
            // Confirms that exactly the two slots reserved ahead of the CopyTo offset were filled.
            ErrorUtil.LUAssert(c == 2);
            return folderNames;
        }

        /// <summary>
        /// Runs the SQL text against the document subsystem into a new list. On any non-OK result
        /// it shows an error alert with the subsystem's error code and description and returns
        /// null. Callers must check for null and must be able to tolerate an alert.
        /// </summary>
        private static SObjectDataList executeQuery(String sqlQuery)
        {
            SObjectDataList sObjectDataList = new SObjectDataList();
            ErrorContainer ec = new ErrorContainer();
            DbResult_t dbResult = (DbResult_t)Docsub().readSqlList(ec, sqlQuery, sObjectDataList);

            if (dbResult != DbResult_t.DB_RESULT_OK)
            {
                ErrorUtil.ShowAlert(AppResources.Alert_Title_Error,
                                    $"{ec.getSfError()} : {ec.getSfErrorDescription()}");
                return null;
            }

            return sObjectDataList;
        }

        // We are handling the server path differently in order to make
        // the following assumptions:
        // - All HTML Files are in the same ContentVersion ZIP
        // - HTML files *may* be in a folder *within* the ZIP (e.g. "Folder2/file.html")
        // - Additional resources (e.g. img, video) may be in the top-level folder *within* the ZIP
        // - Embedded resources are referenced by their filename in an embed tag only
        // - Since ZIPs can be named arbitrarily, we have to allow for dereferencing from
        //   another, committable, location.
        public static async Task<String> resolveDocFilePath(String fullPathFilename)
        {
            String filename = Path.GetFileName(fullPathFilename);
            String modifiedHTMLFilename = null;
            
            // Lower-casing lets ".JPG" or ".Mp4" match the cases below.
            String ext = Path.GetExtension(fullPathFilename).ToLower();
            if(ext == null)
            {
                ext = "";
            }
            String filenameNoExt = filename.TryReplace(ext, "");

            // Only the image, .mp4, .mp3, .wav and .ogg cases produce markup. .html, .htm, .txt
            // and any other extension leave modifiedHTMLFilename null, so the original path is
            // returned unchanged.
            switch (ext)
            {
                case ".jpg":
                case ".jpeg":
                case ".png":
                case ".gif":
                case ".bmp":
                    {
                        // The doubled braces are CSS braces escaped for String.Format; {0} and {1}
                        // are the only placeholders. The image is referenced by bare file name, so
                        // it resolves relative to the index.html that setupDocIndexHTML writes in
                        // the same directory. The table cell centres the image, which is scaled to
                        // fit the viewport.
                        modifiedHTMLFilename = String.Format(
                        @"<html><head><style>body{{margin:0;padding:0; height:100%; max-height:100%; overflow:hidden;}} table{{height:100%; width:100%; table-layout: fixed;}} tr{{ max-width:100%; max-height:100%; }} td{{ max-width:100%; max-height:100%; vertical-align:middle; text-align:center}} img{{max-width:100%; max-height:100%; border:3px solid black;}}</style></head><body><table><tr><td><img id='image:{0}' src='{1}'/></td></tr></table></body></html>",
                            filenameNoExt,
                            filename);
                    }
                    break;

                case ".mp4":
                    {
                        // As with images, the video source is a bare file name, resolved beside
                        // the generated index.html; the page starts playback automatically and
                        // shows controls.
                        modifiedHTMLFilename = String.Format(@"<!DOCTYPE html>
                                                    <html>
                                                        <style>
                                                            html,body{{margin:0;padding:0; height:100%; max-height:100%; overflow:hidden;}}
                                                            video{{max-width:100%; max-height:100%; display:inline-block;}}
                                                        </style>
                                                        <video id='vid' style='width:100%;' controls autoplay>
                                                            <source src='{0}' type='video/mp4'>
                                                        </video>
                                                    </html>", filename);
                    }
                    break;

                // The three audio cases differ only in the MIME type given on the source element.
                case ".mp3":
                    {
                        modifiedHTMLFilename = String.Format(@"<!DOCTYPE html>
                                                    <html>
                                                        <audio style='width:100%;' controls autoplay>
                                                            <source src='{0}' type='audio/mpeg'>
                                                        </audio>
                                                    </html>", filename);
                    }
                    break;

                case ".wav":
                    {
                        modifiedHTMLFilename = String.Format(@"<!DOCTYPE html>
                                                    <html>
                                                        <audio style='width:100%;' controls autoplay>
                                                            <source src='{0}' type='audio/wav'>
                                                        </audio>
                                                    </html>", filename);
                    }
                    break;

                case ".ogg":
                    {
                        modifiedHTMLFilename = String.Format(@"<!DOCTYPE html>
                                                    <html>
                                                        <audio style='width:100%;' controls autoplay>
                                                            <source src='{0}' type='audio/ogg'>
                                                        </audio>
                                                    </html>", filename);
                    }
                    break;

                case ".html":
                case ".htm":
                case ".txt":
                {
                    // All other cases don't need converting at this time
                    break;
                }
            }

            // No wrapper was generated, so the document is shown from its own path.
            if (string.IsNullOrEmpty(modifiedHTMLFilename))
            {
                return fullPathFilename;
            }

            // Writes the markup as index.html beside the original file and returns that path. A
            // null result means the page could not be written, and it reaches the caller
            // unchanged.
            string otherHTMLpath = await setupDocIndexHTML(fullPathFilename, modifiedHTMLFilename);
            return otherHTMLpath;
        }

        /// <summary>
        /// Ready means the state lookup succeeded and neither an install nor an update is pending.
        /// A failed lookup counts as not ready. idx is a by-value parameter, so the ref passed to
        /// the subsystem cannot change the caller's variable.
        /// </summary>
        public static bool DocIsReady(int idx)
        {
            bool needInstall = false;
            bool needUpdate = false;
            ErrorContainer ec = new ErrorContainer();
            int dbStatus = Docsub().getDocumentState(ec, ref idx, ref needInstall, ref needUpdate);
            return dbStatus == (int)DbResult_t.DB_RESULT_OK && !(needInstall || needUpdate);
        }

        /// <summary>
        /// True only for an OK database status. documentId is passed on by ref, so the caller may
        /// receive it rewritten to its 18-character form.
        /// </summary>
        public static bool DocumentExists(ref string documentId, out int idx)
        {
            int dbStatus = GetDocument18IdAndIndex(ref documentId, out idx);

            return dbStatus == (int)DbResult_t.DB_RESULT_OK;
        }

        /// <summary>
        /// Looks up the index of the document; the index is -1 if none could be found.
        /// We also convert the documentId from its 15-character equivalent to its 18-character.
        /// </summary>
        /// <param name="documentId">The SFDC Id of the document to search for (15 or 18 chars)</param>
        /// <returns>The database status of the lookup</returns>

        public static int GetDocument18IdAndIndex(ref string documentId, out int idx)
        {
            // The title output is discarded; only the status, the index and the rewritten id reach
            // the caller.
            int r = GetDocument18IdAndIndexAndTitle(ref documentId, out idx, out _);

            return r;
        }

        public static int GetDocument18IdAndIndexAndTitle(ref string documentId, out int idx, out string docTitle)
        {
            // These are the values the caller receives when either early-error branch below
            // returns.
            idx = -1;
            docTitle = global::Resources.AppResources.SyncNeeded;

            IDocumentSubsystem docsub = Docsub();
            if (docsub == null)
            {
                return (int)DbResult_t.DB_RESULT_ERROR;
            }

            // The caller's id is replaced before the lookup, so even a failed lookup leaves the
            // caller holding the converted id. This does not happen when the subsystem is missing.
            documentId = SFDCUtil.convert15CharTo18CharId(documentId);
            // A conversion that yields an empty string counts as an error, and the database is not
            // queried.
            if (documentId.Length == 0)
            {
                return (int)DbResult_t.DB_RESULT_ERROR;
            }

            ErrorContainer ec = new ErrorContainer();
            int returnVal = docsub.getDocumentIndexAndTitle(ec, documentId, ref idx, out docTitle);

            return returnVal;
        }

        /// <summary>
        /// Builds a DocumentButtonAction from a 15- or 18-character id. It returns null when the
        /// subsystem is missing, the conversion yields an empty string, the lookup fails or the
        /// title is empty. Only the missing-subsystem, failed-lookup and empty-title cases are
        /// logged.
        /// </summary>
        public static DocumentButtonAction DocumentButtonActionForId(string documentId)
        {
            IDocumentSubsystem docsub = App.currentSession.DocSub;
            if (docsub == null)
            {
                log.Error("DocumentButtonActionForId() failed for " + documentId + " (docsub is null)");
                return null;
            }

            string documentId18 = SFDCUtil.convert15CharTo18CharId(documentId);
            if (documentId18.Length == 0)
            {
                return null;
            }

            int documentIdx = -1;
            ErrorContainer ec = new ErrorContainer();
            int returnVal = docsub.getDocumentIndexAndTitle(ec, documentId18, ref documentIdx, out string docTitle);
            if (returnVal != (int)DbResult_t.DB_RESULT_OK)
            {
                log.Error($"DocumentButtonActionForId() failed for {documentId} ({returnVal})");
                return null;
            }

            if (string.IsNullOrEmpty(docTitle))
            {
                log.Error("DocumentButtonActionForId() docTitle is empty");
                return null;
            }

            // The action carries the 18-character id and the index. ExecuteDocumentAction later
            // rejects any action whose index is -1.
            return new DocumentButtonAction(docTitle, documentId18, documentIdx);
        }

        // Writes 'html' as index.html beside 'fullPathFilename' and returns its path, or null.
        // E.g.:
        // - Video HTML page referencing filename
        // - Image HTML page referencing filename
        // - HTML content, etc 
        static async Task<String> setupDocIndexHTML(String fullPathFilename,
                                                          String html)
        {
            // Exceptions from GetDirectoryName are logged and shown in an alert, and the method
            // returns null. A missing folder or file later returns null without an alert.
            String toplevelPath = null;
            IPulsarFolder folder;
            try
            {
                toplevelPath = Path.GetDirectoryName(fullPathFilename);
            }
            catch (System.Exception e)
            {       
                log.Error($"Cannot access file : {e}");

                await ErrorUtil.ShowAlertAsync(
                                AppResources.DocumentUtil_setupDocIndexHTML_Cannot_access_file,
                                $"{AppResources.Error} : {e}");
                return null;
            }

            folder = await FileUtil.GetFolderFromPathAsync(toplevelPath);
            if (folder != null)
            {
                // toplevelPath now holds the returned path. For "/stage/Photo.jpg" it becomes
                // "/stage" + PATH_SEP + "index.html". ReplaceExisting means each wrapper written
                // into the same directory overwrites the previous index.html.
                toplevelPath = toplevelPath + FileUtil.PATH_SEP + "index.html"; 
                IPulsarFile file = await folder.CreateFileAsync("index.html", CollisionOption.ReplaceExisting);
                if (file != null)
                {
                    await file.WriteAllTextAsync(html);
                    return toplevelPath;
                }
            }
            return null;
        }

        public static Task<Page> GetDocument(int idx, Dictionary<string, string> additionalHTMLParameters = null,
                                             Action<double> progressCallback = null)
        {
            // Each call gets its own DocumentOpener, so message subscriptions from one call do not
            // outlive it or mix with another call's.
            return new DocumentOpener().GetDocument(idx, additionalHTMLParameters, progressCallback);
        }
        public static Task<Page> GetDocument(DocumentButtonAction documentAction, Dictionary<string, string> additionalHTMLParameters = null,
                                             Action<double> progressCallback = null)
        {
            return new DocumentOpener().GetDocument(documentAction, additionalHTMLParameters, progressCallback);
        }

        public static Task<Tuple<bool, Page>> ExecuteDocumentAction(docbutton_t buttonMode, int idx, Dictionary<string, string> additionalHTMLParameters = null,
                                                                    Action<double> progressCallback = null)
        {
            return new DocumentOpener().ExecuteDocumentAction(buttonMode, idx, additionalHTMLParameters, progressCallback);
        }

        public static Task<Tuple<bool, Page>> ExecuteDocumentAction(docbutton_t buttonMode, DocumentButtonAction documentAction, Dictionary<string, string> additionalHTMLParameters = null,
                                                                    Action<double> progressCallback = null)
        {
            return new DocumentOpener().ExecuteDocumentAction(buttonMode, documentAction, additionalHTMLParameters, progressCallback);
        }

        /// <summary>
        /// Pushes the viewer on the main thread through LUNavigation and returns true only when a
        /// page was produced. Nothing is pushed on failure.
        /// </summary>
        public static async Task<bool/*success*/> OpenDocument(int idx, Dictionary<string, string> additionalHTMLParameters = null,
                                                               Action<double> progressCallback = null)
        {
            Page viewer = await new DocumentOpener().GetDocument(idx, additionalHTMLParameters, progressCallback);
            if (viewer != null)
            {
                await Hlp.MainThreadActionAsync(async () => await LUNavigation.PushAsync(viewer));
            }
            return viewer != null;
        }
        /// <summary>
        /// Same as the index overload, but the action is first checked for null or an index of -1.
        /// </summary>
        public static async Task<bool/*success*/> OpenDocument(DocumentButtonAction documentAction, Dictionary<string, string> additionalHTMLParameters = null,
                                                               Action<double> progressCallback = null)
        {
            Page viewer = await new DocumentOpener().GetDocument(documentAction, additionalHTMLParameters, progressCallback);
            if (viewer != null)
            {
                await Hlp.MainThreadActionAsync(async () => await LUNavigation.PushAsync(viewer));
            }
            return viewer != null;
        }

        /// <summary>
        /// Runs the stage action, which installs or updates the document if needed but builds no
        /// page; the result is the readiness flag only.
        /// </summary>
        public static async Task<bool/*success*/> StageDocument(int idx, Action<double> progressCallback = null)
        {
            Tuple<bool, Page> result = await new DocumentOpener().ExecuteDocumentAction(docbutton_t.DS_BUTTON_STAGE, idx, null, progressCallback);
            return result.Item1;
        }

        /// <summary>
        /// Returns (staged, path). Attachments and null ids give (false, docPath) without staging.
        /// For "Photo.jpg", resolveDocFilePath writes index.html beside it; because that path
        /// passes isHTMLFile, StageHTMLFile copies it into the staging folder and that staged path
        /// is returned. A resolved path that is neither HTML nor .pulsarapp, such as a .txt file,
        /// is returned as it is.
        /// </summary>
        static async Task<Tuple<bool/*success*/,string> > StageDocument(string docPath, string docid)
        {
            if (docid == null || SFObjectInfo.SObjectTypeForId(docid) == "Attachment")
            {
                // We can't stage attachments, so just open the original path with the QuickLook/Enhanced preview.
                return new Tuple<bool,string>(false, docPath);
            }

            // We still need to get the FQ path of the HTML document
            String resolvedPath = await resolveDocFilePath(docPath);

            String toplevelPath = resolvedPath;
            bool resolvedIsHTML = DocumentUtil.isHTMLFile(resolvedPath) || DocumentUtil.isPulsarApp(resolvedPath);
            if(resolvedIsHTML)
            {
                toplevelPath = await StageHTMLFile(resolvedPath, docid);
            }

            // A null path here can come from resolveDocFilePath or from StageHTMLFile.
            if (toplevelPath == null)
            {
                log.Error("Error Staging HTML File (" + docid + "): " + resolvedPath);
                return new Tuple<bool, string>(false, null);
            }

            // Runs after every successful stage; CopyHTMLResources decides from the stored install
            // dates whether any ZIP actually needs unpacking.
            await SetupHTMLResources(docid);

            return new Tuple<bool, string>(true, toplevelPath);
        }

        /// <summary>
        /// Builds the web page for a downloaded file. It adds hide-navigation query parameters from
        /// the settings, stages the file unless it is an attachment, reads the confirmation
        /// messages, and builds the page on the main thread. It returns null if staging fails.
        /// </summary>
        public static async Task<Page> fileViewer(string docPath, string docid, 
                Dictionary<string, string> additionalHTMLparams = null, String title = null)
        {
            bool shouldDeleteAfterUse = false;
            bool shouldEnableBackButtonConfirmation = false;
            String backButtonConfirmationMessage = null;
            String leavePageConfirmationMessage = "";

            var (hideNav, hideEntireNavBar) = GetUINavigationQueryParametersForId(docid);

            if (additionalHTMLparams == null)
            {
                additionalHTMLparams = new Dictionary<string, string>();
            }

            // TryAdd leaves any value the caller already supplied for these keys. Hiding the
            // entire bar takes precedence, so only one of the two keys is added.
            if (hideEntireNavBar)
            {
                additionalHTMLparams.TryAdd("hideNavigationBar", "true");
            }
            else if (hideNav)
            {
                additionalHTMLparams.TryAdd("hideNavigation", "true");
            }

            // Built after the hide flags are added, so they are included in the query string.
            string queryString = Hlp.BuildHTMLQuery(additionalHTMLparams);

             /* Special Case:
             * 
             *  For Document Objects, and ContentDocument records, stage the document in the
             *  correct location BEFORE attempting to display it in the platform-specific WKWebView on iOS
             *  or Android 26. All other objects types should be left unchanged so that the original version
             *  can be presented in native Android or iOS previews, respectively.
             */
            IPulsarFolder stagingDir;
            string resultPath;
            // Attachments and null ids are shown from the original path with no staging and no
            // confirmation messages.
            if (docid == null || SFObjectInfo.SObjectTypeForId(docid) == "Attachment") 
            {
                resultPath = docPath;
            }
            else
            {
                stagingDir = await FileUtil.GetDocumentStagingDirectory();
                // Copying the original first puts images and media into the staging folder next to
                // the staged index.html, whose src refers to them by bare file name.
                await FileUtil.CopyFile(docPath, stagingDir);
                Tuple<bool, String> stageResult = await StageDocument(docPath, docid);
                resultPath = stageResult.Item2;
                // Staging failed; StageDocument has logged the cause, and no page is created.
                if (resultPath == null)
                {
                    return null;
                }

                // The back-button confirmation is turned on only when some level of the setting
                // exists. For the leave-page message the found flag is ignored, and the message
                // stays "" when no setting exists.
                shouldEnableBackButtonConfirmation =
                    ConfirmationMessageExistsForSetting(
                        Setting.kPulsarSettingDocsHTMLBackButtonConfirmation, docid,
                        ref backButtonConfirmationMessage);

                ConfirmationMessageExistsForSetting(
                    Setting.kPulsarSettingDocsHTMLLeavePageConfirmation, docid,
                    ref leavePageConfirmationMessage);
            }

            // shouldDeleteAfterUse is false on every path through this method.
            PlatformWebViewModel PWVM = new PlatformWebViewModel(resultPath, queryString,
                                                            shouldDeleteAfterUse, docid);

            // The page is built on the main thread and handed back through the
            // TaskCompletionSource, so this method can be awaited from any thread.
            var tcs = new TaskCompletionSource<Page>();

            Device.BeginInvokeOnMainThread(() =>
            {
                var page = new PlatformWebPage(PWVM);

                page.WaitForBackButton = shouldEnableBackButtonConfirmation;
                page.BackButtonConfirmationMessage = backButtonConfirmationMessage;
                page.LeavePageConfirmationMessage = leavePageConfirmationMessage;
                page.Title = title;

                tcs.SetResult(page);
            });

            Page p = await tcs.Task;
            return p;
        }

        /// <summary>
        /// Looks for the message in three places, in order: "settingKey.&lt;18-char id&gt;", then
        /// "settingKey.&lt;first 15 chars&gt;", then the bare settingKey. It stops at the first hit
        /// and returns whether any level was found. The converted id must be at least 15 characters
        /// long, or Substring throws ArgumentOutOfRangeException.
        /// </summary>
        static bool ConfirmationMessageExistsForSetting(string settingKey, string docId, ref string confirmationMessage)
        {
            String documentId18 = SFDCUtil.convert15CharTo18CharId(docId);
            String documentId15 = documentId18.Substring(0, 15);

            // Setting key name = <pulsar setting>.<document id>
            var fullKeyName = settingKey + "." + documentId18;

            // Document per-document Id
            bool gotSetting = Setting.Instance.GetSetting(fullKeyName, ref confirmationMessage);
            if (!gotSetting)
            {
                var shortenedFullKeyName = settingKey + "." + documentId15;

                // Per-document Short Id
                gotSetting = Setting.Instance.GetSetting(shortenedFullKeyName, ref confirmationMessage);

                if (!gotSetting)
                {
                    // Global none-at-all
                    gotSetting = Setting.Instance.GetSetting(settingKey, ref confirmationMessage);
                }
            }

            return gotSetting;
        }

        /// <summary>
        /// The comparison ignores case, so "Page.HTM" counts as HTML.
        /// </summary>
        public static bool isHTMLFile(String filepath)
        {
            return filepath.EndsWith(".htm", StringComparison.OrdinalIgnoreCase) 
                || filepath.EndsWith(".html", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A .pulsarapp file is a ZIP bundle; StageHTMLFile unpacks it instead of copying it.
        /// </summary>
        public static bool isPulsarApp(String filepath)
        {
            return filepath.EndsWith(".pulsarapp", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A null or empty id gives "docs.resources", which is both the key for the global
        /// resources and a prefix of every per-document key "docs.resources.&lt;id&gt;".
        /// </summary>
        public static String resourceDatePropertyForId(string docId)
        {
            if (!string.IsNullOrEmpty(docId))
            {
                return "docs.resources." + docId;
            }

            return "docs.resources";
        }

        public static void ClearResourceInstallDatePropertyForDocId(string docId)
        {
            String docDateProperty = resourceDatePropertyForId(docId);
            Setting.Instance.DeleteLocalProperty(docDateProperty);
        }

        /// <summary>
        /// The prefix matches the global key and every per-document key, so all recorded resource
        /// installs are forgotten and the next staging unzips everything again.
        /// </summary>
        public static void ClearResourceInstallDateProperties()
        {
            String docDateProperty = resourceDatePropertyForId(null);
            Setting.Instance.DeleteLocalPropertyPrefix(docDateProperty);
        }

        /// <summary>
        /// Stores in the local install-date property the server attachment date of the first
        /// resource setting that has one. "pulsar.docs.enablehtmlresources" is used when the id has
        /// no resource setting keys. It returns false when no key has a date, and otherwise the
        /// result of SetLocalProperty.
        /// </summary>
        public static Boolean setResourceInstallDatePropertyForDocId(string docId)
        {
            // Always default to Enabled HTML Resources
            String serverDateString = "";
            List<String> resourceSettingKeys = Setting.Instance.htmlResourceSettingKeysForId(docId);
            if (resourceSettingKeys.Count == 0)
            {
                resourceSettingKeys.Add("pulsar.docs.enablehtmlresources");
            }

            String docDateProperty = resourceDatePropertyForId(docId);

            foreach (String settingKey in resourceSettingKeys)
            {
                if (Setting.Instance.GetSettingAttachmentDate(settingKey, ref serverDateString))
                {
                    return Setting.Instance.SetLocalProperty(docDateProperty, serverDateString);
                }
            }

            return false;
        }

        /// <summary>
        /// Unzipping is needed when no install date is stored for this id. Otherwise the first
        /// resource setting key with a server date decides: unzip only if that date is later than
        /// the stored one, so equal dates return false. If no key has a server date, nothing is
        /// unzipped.
        /// </summary>
        public static bool shouldUnzipResourcesForDocId(string docId)
        {
            // Each document has a key so that it knows if its currently comitted resources need decompressing
            string resourceDateKey = resourceDatePropertyForId(docId);
            string committedContentVersionId = "";

            if (Setting.Instance.GetLocalProperty(resourceDateKey, ref committedContentVersionId))
            {
                // Since we support HTML Resources in either the new Setting or the Deprecated setting,
                // we won't know which one is in effect until its time to install. Therefore we should iterate
                // 
                // Since we are never using more than one of the Settings at a time, there is no danger of multiple
                // HTML Resource ZIP's with different versions existing in the Setting Files Int He org.
                List<String> resourceSettingKeys = Setting.Instance.htmlResourceSettingKeysForId(docId);
                if (resourceSettingKeys.Count == 0)
                {
                    resourceSettingKeys.Add("pulsar.docs.enablehtmlresources");
                }

                foreach (String settingKey in resourceSettingKeys)
                {
                    String serverContentVersionId = "";
                    if (Setting.Instance.GetSettingAttachmentServerDate(settingKey, ref serverContentVersionId))
                    {
                        if (DateUtil.IsLeftDateLaterThanRightDate(serverContentVersionId, committedContentVersionId))
                        {
                            log.Info("HTML Resources have been updated for this session, and should be re-installed");
                            return true;
                        }
                        return false;
                    }
                }

                return false;
            }
            else
            {
                log.Info("HTML Resources have not been installed for this session, and should be installed");
                // Not found
                return true;
            };
        }

        /// <summary>
        /// For a null id this returns "dotpulsarapp." with a trailing dot, so it serves only as a
        /// prefix of the per-document keys and matches no separate global entry.
        /// </summary>
        public static String DotPulsarAppDatePropertyForId(string docId)
        {
            if (!string.IsNullOrEmpty(docId))
            {
                return "dotpulsarapp." + docId;
            }

            return "dotpulsarapp.";
        }

        public static void ClearDotPulsarAppInstallDatePropertyForDocId(string docId)
        {
            String docDateProperty = DotPulsarAppDatePropertyForId(docId);
            Setting.Instance.DeleteLocalProperty(docDateProperty);
        }

        public static void ClearDotPulsarAppInstallDateProperties()
        {
            String docDateProperty = DotPulsarAppDatePropertyForId(null);
            Setting.Instance.DeleteLocalPropertyPrefix(docDateProperty);
        }

        /// <summary>
        /// Records the document's local latest content-version date from the Document table; an
        /// empty string is stored when no row is found.
        /// </summary>
        public static Boolean SetDotPulsarAppInstallDatePropertyForDocId(string docId)
        {
            string committedVersionDate = DotPulsarAppInstallDateForDocId(docId);
            string docDateProperty = DotPulsarAppDatePropertyForId(docId);
            return Setting.Instance.SetLocalProperty(docDateProperty, committedVersionDate);
        }

        /// <summary>
        /// Single quotes in the id are doubled so the id stays inside the SQL string literal. A
        /// null id yields crmId=''. It returns the first row's date or an empty string; a query
        /// failure also shows an alert.
        /// </summary>
        public static String DotPulsarAppInstallDateForDocId(string docId)
        {
            String query = "SELECT localLatestContentVersionDate FROM Document WHERE crmId='" + docId?.Replace("'", "''") + "'";
            SObjectDataList sObjectDataList = executeQuery(query);

            if (sObjectDataList != null && sObjectDataList.Count > 0)
            {
                SObjectData obj = sObjectDataList[0];
                obj.safeGetField("localLatestContentVersionDate", out var serverContentVersionDate);
                return serverContentVersionDate;
            }

            return string.Empty;
        }

        /// <summary>
        /// Checks in order: no stored install date, then no date in the Document table, then a
        /// database date later than the stored one. Each of these returns true; otherwise the
        /// bundle already in the staging folder is reused.
        /// </summary>
        public static bool ShouldUnzipDotPulsarApp(IPulsarFolder stagingFolder, string docId)
        {
            string docDateProperty = DotPulsarAppDatePropertyForId(docId);
            string committedContentVersionId = "";

            if (!Setting.Instance.GetLocalProperty(docDateProperty, ref committedContentVersionId))
            {
                log.Info("PulsarApp (" + docId + ") has not been installed this session, and should be installed");
                return true;
            }

            string serverContentVersionId = DotPulsarAppInstallDateForDocId(docId);
            if (string.IsNullOrEmpty(serverContentVersionId))
            {
                log.Info("PulsarApp (" + docId + ") has not been installed this session, and should be installed");
                return true;
            }

            if (DateUtil.IsLeftDateLaterThanRightDate(serverContentVersionId, committedContentVersionId))
            {
                log.Info("PulsarApp (" + docId + ") has been updated for this session, and should be re-installed");
                return true;
            }

            return false;
        }

        /// <summary>
        /// The global resources are handled first, under the null id, then the document's own
        /// resources. A successful unzip records the install date. A failed unzip clears it, so the
        /// next staging tries again.
        /// </summary>
        public static async Task CopyHTMLResources(IPulsarFolder stagingFolder, String docId)
        {
            // Create a directory from the contents of the resources Zip in the staging directory
            if (stagingFolder == null)
            {
                return;
            }

            IPulsarFolder globalDestPath = await stagingFolder.CreateFolderAsync(HTML_RESOURCES_DIRNAME, CollisionOption.OpenIfExists);
            if (globalDestPath != null)
            {

                // Always copy the global Template HTML Resources without checking versions
                // to ensure that the user doesn't need to install it if they expect it.
                // We use a completely separate "document id" to track these resources separately
                string globalZipPath = shouldUnzipResourcesForDocId(null) ? Setting.Instance.DocumentsHTMLResources() : null;
                if (globalZipPath != null)
                {
                    log.Info("Installing global HTML Resources...");
                    // Don't apply any tranapping magic to the real HTMLResourced directory within the ZIP
                    bool unzippedGlobal = await ZipUtil.UnzipFileAtPath(globalZipPath, globalDestPath);
                    if (unzippedGlobal == true)
                    {
                        log.Info("Global HTML Resources have been installed successfully");
                        setResourceInstallDatePropertyForDocId(null);
                    }
                    else
                    {
                        ClearResourceInstallDatePropertyForDocId(null);
                        log.Error($"Failed to unzip resources! Unable to unzip resources at path: {globalZipPath}");
                        log.Warn("A problem occurred, and Global HTML Resources have NOT been installed...");
                    }
                }
                else 
                {
                    log.Info("No Global HTML Resources found that need to be installed...");
                }

                // The per-document ZIP unpacks into a subfolder of resources named after the ZIP;
                // for example "Brand.zip" goes to resources/Brand.
                string docSpecificZipPath = shouldUnzipResourcesForDocId(docId) ? Setting.Instance.DocumentsHTMLResourcesForId(docId) : null; 
                
                if (docSpecificZipPath != null)
                {
                    log.Info("Installing HTML Resources for document (" + docId + ")...");

                    string docSpecificZipPathFilenameWithoutExtension = Path.GetFileNameWithoutExtension(docSpecificZipPath);
                    IPulsarFolder docSpecificDestPath = await globalDestPath.CreateFolderAsync(docSpecificZipPathFilenameWithoutExtension, CollisionOption.OpenIfExists);
                    if (docSpecificDestPath != null)
                    {
                        // Don't apply any tranapping magic to the real HTMLResourced directory within the ZIP
                        bool unzippedDocSpecific = await ZipUtil.UnzipFileAtPath(docSpecificZipPath, docSpecificDestPath);
                        if (unzippedDocSpecific)
                        {
                            log.Info("HTML Resources have been installed successfully for document (" + docId + ")...");
                            setResourceInstallDatePropertyForDocId(docId);
                        }
                        else
                        {
                            ClearResourceInstallDatePropertyForDocId(docId);
                            log.Error($"Failed to unzip resources! Unable to unzip resources at path: {docSpecificZipPath}");
                            log.Warn("A problem occurred, and HTML Resources have NOT been (re-)installed for document (" + docId + ")...");
                        }
                    }

                }
                else
                {
                    log.Info("No HTML Resources found that need to be installed for document (" + docId + ")...");
                }
            }
            else
            {
                log.Error("copyHTMLResources: Failed to open global resources directory");
            }
        }

        /// <summary>
        /// Runs the resource copy on a thread-pool thread and waits for it. A missing staging
        /// folder is logged, and no resources are installed.
        /// </summary>
        public static async Task SetupHTMLResources(String docId)
        {
            IPulsarFolder stagingFolder = await FileUtil.GetDocumentStagingDirectory();
            if (stagingFolder == null)
            {
                log.Error("Error retrieving Staging Folder for HTML Resources (" + docId + ")");
                return;
            }

            log.Info("Staging folder: " + stagingFolder.path);

            await Task.Run(async () => await CopyHTMLResources(stagingFolder, docId));
        }

        /// <summary>
        /// Returns the staged path or null. A plain HTML file is copied into the staging folder. A
        /// .pulsarapp bundle always maps to "&lt;docId&gt;.html" in the staging folder. It is
        /// unzipped only when ShouldUnzipDotPulsarApp says so; otherwise the existing staged copy
        /// is returned without checking that it exists.
        /// </summary>
        public static async Task<String> StageHTMLFile(String path, String docId)
        {
            if (String.IsNullOrWhiteSpace(path))
            {
                return null; // return a failure.
            }

            IPulsarFolder stagingFolder = await FileUtil.GetDocumentStagingDirectory();
            if (stagingFolder == null)
            {
                return null; // return a failure
            }

            String stagedPath = null;
            if (!isPulsarApp(path))
            {
                await FileUtil.CopyFile(path, stagingFolder);
                stagedPath = stagingFolder.path + FileUtil.PATH_SEP + Path.GetFileName(path);
            }
            else // We are dealing with an HTML Zip bundle with a ZIP-Level index.html. Stage the file 
            {
                string renamedPulsarAppIndexHtmlPath = docId + ".html";
                stagedPath = stagingFolder.path + FileUtil.PATH_SEP + renamedPulsarAppIndexHtmlPath;

                bool shouldUnzip = ShouldUnzipDotPulsarApp(stagingFolder, docId);

                if (shouldUnzip)
                {
                    log.Info("Installing Pulsarapp (" + docId + ")...");
                    /* Files are renamed as content is unpacked from the zip in the staging area 
                     * so that they don't overlap with resources/other files provided by Pulsar
                     * (e.g., style.css, index.html, etc)
                     */
                    var fileNameConversionMap = new Dictionary<string, string>();
                    // The bundle's root index.html is written as "<docId>.html", so bundles for
                    // different documents do not overwrite each other's entry page; all other
                    // entries keep their names.
                    fileNameConversionMap.Add("index.html", docId + ".html");

                    /* When unzipping the contents of a PulsarApp ZIP we need to apply a transform
                     * to the Unzip operation so that, as we go, the index.html in the zip itself
                     * is decompressed as the prefixed version within Pulsar's staging directory.
                     * This will avoid stomping on any other index.html files used by Pulsar,
                     * another Pulsar HTML file, and allows us to update a staged document while
                     * preserving its original id as its full path (minus the index.html).
                     * 
                     * In the statement below, we map the zip-level index.html to the newly
                     * named file within the staging folder.
                     * 
                     * All other files within the zip are unchanged.
                     *
                     * Without this, we would leave the existing index.html in the way of the download, cause
                     * conflicts on update, delted old files, etc
                     */
                    if (await ZipUtil.UnzipFileAtPath(path, stagingFolder, fileNameConversionMap))
                    {
                        log.Info("Pulsarapp (" + docId + ") installed successfully...");
                        // The install date is recorded before the existence check. A bundle
                        // without a root index.html therefore only logs a warning, and its path is
                        // still returned.
                        SetDotPulsarAppInstallDatePropertyForDocId(docId);

                        // Check that the unzipped bundle produced the renamed root-level index.html
                        if (!File.Exists(stagedPath))
                        {
                            log.Warn("Did not find root-level index.html file in " + Path.GetFileName(path));
                        }
                    }
                    else
                    {
                        log.Warn("A problem occurred, and Pulsarapp bundle (" + docId + ") has NOT been (re-)installed...");
                        ClearDotPulsarAppInstallDatePropertyForDocId(docId);
                        // Clearing the date makes the next staging retry the unzip; the null path
                        // makes the caller abandon this attempt.
                        stagedPath = null;
                    }
                }
            }

            return stagedPath;
        }

        /// <summary>
        /// Copies a file into the HTML data cache directory and returns its new path. It returns
        /// null for a blank path or when the directory cannot be obtained.
        /// </summary>
        public static async Task<String> CopyFileToHTMLDataCache(String path)
        {
            String stagedPath = null;
            if (!String.IsNullOrWhiteSpace(path))
            {
                IPulsarFolder stagingFolder = await FileUtil.GetDocumentStagingDataCacheDirectory();
                if (stagingFolder != null)
                {
                    await FileUtil.CopyFile(path, stagingFolder);
                    stagedPath = stagingFolder.path + FileUtil.PATH_SEP + Path.GetFileName(path);
                }
            }

            return stagedPath;
        }

        /// <summary>
        /// Holds the message subscriptions for one document action. Subscriptions are made on this
        /// instance and removed in ExecuteDocumentAction's finally block, which is why each public
        /// call creates a new instance.
        /// </summary>
        class DocumentOpener : IMessageObserver
        {
            public DocumentOpener() {}
            
            public async Task<Page> GetDocument(DocumentButtonAction documentAction, Dictionary<string, string> additionalHTMLParameters = null,
                                                Action<double> progressCallback = null)
            {
                Tuple<bool, Page> result = await ExecuteDocumentAction(docbutton_t.DS_BUTTON_OPEN,
                                                                          documentAction, additionalHTMLParameters, progressCallback);
                return result.Item2;
            }

            public async Task<Page> GetDocument(int idx, Dictionary<string, string> additionalHTMLParameters = null,
                                                Action<double> progressCallback = null)
            {
                Tuple<bool, Page> result = await ExecuteDocumentAction(docbutton_t.DS_BUTTON_OPEN, idx, additionalHTMLParameters, progressCallback);
                return result.Item2;
            }

            public Task<Tuple<bool, Page>> ExecuteDocumentAction(docbutton_t buttonMode, DocumentButtonAction documentAction, Dictionary<string, string> additionalHTMLParameters = null, 
                                                                                     Action<double> progressCallback = null)
            {
                // A null action or an index of -1 gives (false, null) without touching the
                // subsystem.
                if (documentAction == null || documentAction.DocumentIndex == -1)
                {
                    return Task.FromResult(new Tuple<bool, Page>(false, null));
                }

                int idx = documentAction.DocumentIndex;
                return ExecuteDocumentAction(buttonMode, idx, additionalHTMLParameters, progressCallback);
            }

            /// <summary>
            /// This method's purpose is to handle ultimately go from a SFDC Document Id to a <see cref="Tuple{bool, Page}"/> pair containing
            /// a boolean for success (or not), and the Page (and error message for not).
            /// 
            /// Importantly, the functions called here can all show an alert to the end user. So callers should be *extremely* cautious with
            /// this function as they will need to be able to handle showing alerts (or they shouldn't be using this function).
            /// </summary>
            /// <param name="idx">Index of Document</param>
            /// <returns></returns>
            public async Task<Tuple<bool, Page>> ExecuteDocumentAction(docbutton_t buttonMode, int idx, Dictionary<string, string> additionalHTMLParameters = null,
                                                                                                         Action<double> progressCallback = null)
            {
                log.Info($"ExecuteDocumentAction {buttonMode} for index:{idx}");
                ErrorUtil.LUAssert(buttonMode == docbutton_t.DS_BUTTON_INSTALL || buttonMode == docbutton_t.DS_BUTTON_OPEN ||
                                   buttonMode == docbutton_t.DS_BUTTON_STAGE   || buttonMode == docbutton_t.DS_BUTTON_UPDATE);

                bool docIsReady = false;
                Page viewer = null;

                try
                {
                    // The progress notification name ends with the index, so only progress for
                    // this document reaches the callback. Any older subscription under that name
                    // is removed first.
                    var notifName = $"{Setting.NOTIF_DOC_DOWNLOAD_UPDATE}{idx}";
                    this.Unsubscribe<UserSession, double>(notifName);
                    if (progressCallback != null)
                    {
                        this.Subscribe<UserSession, double>(notifName, (sender, pctdone) => progressCallback(pctdone));
                    }

                    // Looked up by index; a failed lookup leaves both flags false.
                    var (hideNav, hideEntireNavBar) = DocumentUtil.GetUINavigationQueryParametersForIdx(idx);
                    
                    if (additionalHTMLParameters == null)
                    {
                        additionalHTMLParameters = new Dictionary<string, string>();
                    }

                    if (hideEntireNavBar)
                    {
                        additionalHTMLParameters.Add("hideNavigationBar", "true");
                    }
                    else if (hideNav)
                    {
                        additionalHTMLParameters.Add("hideNavigation", "true");
                    }

                    // Callee shows an alert if there is an error of some kind.
                    (docIsReady, viewer) = await HandleDocAction(buttonMode, idx, additionalHTMLParameters);

                    if (UserSession.WouldSync(false))
                    {
                        App.currentSession.DocSub.notifySync();
                    }
                }
                catch (Exception e)
                {   
                    log.Error($"DocumentOpener.ExecuteDocumentAction() : {e}");
                }
                finally
                {
                    // Removes every UserSession subscription on this instance, including progress
                    // and any download handlers HandleDocAction left after a failed install or
                    // update.
                    this.UnsubscribeAll<UserSession>();
                }

                return new Tuple<bool, Page>(docIsReady, viewer);
            }

            /// <summary>
            /// First reads the install and update state. If work is needed, it requires
            /// connectivity, subscribes to download notifications, starts the install (which takes
            /// priority over update) and waits. It then rechecks readiness and, for open or stage,
            /// fetches the local file. Install and update stop after the readiness check.
            /// </summary>
            protected async Task<Tuple<bool, Page>> HandleDocAction(docbutton_t buttonMode, int idx, Dictionary<string, string> additionalHTMLParameters = null)
            {
                ErrorUtil.LUAssert(buttonMode == docbutton_t.DS_BUTTON_INSTALL || buttonMode == docbutton_t.DS_BUTTON_OPEN ||
                                   buttonMode == docbutton_t.DS_BUTTON_STAGE   || buttonMode == docbutton_t.DS_BUTTON_UPDATE);

                IDocumentSubsystem docsub = DocumentUtil.Docsub();
                Page viewer = null;
                bool docIsReady = false;
                ErrorContainer ec = new ErrorContainer();

                // update needed/install needed actions

                int dbStatus;
                bool needInstall = false;
                bool needUpdate = false;

                // Keeps the original index so the assert can confirm getDocumentState did not
                // change the by-ref idx.
                int _idx = idx;

                dbStatus = docsub.getDocumentState(ec, ref idx, ref needInstall, ref needUpdate);
                if (dbStatus != (int)DbResult_t.DB_RESULT_OK)
                {
                    log.Error($"docsub->getdocumentstate failed ({dbStatus})");
                    return new Tuple<bool, Page>(docIsReady, viewer);
                }

                ErrorUtil.LUAssert(idx == _idx);

                // Without connectivity a pending install or update cannot run, so the user is told
                // and (false, null) is returned before any download starts.
                if ((needInstall|needUpdate) && !NetworkUtil.HasConnectivity())
                {
                    log.Error("docsub needInstall || needUpdate and no connectivity");
                    ErrorUtil.ShowNoConnectivityMessage();
                    return new Tuple<bool, Page>(docIsReady, viewer);
                }

                TaskCompletionSource<bool> tcs = null;
                    
                // The finished notification carries the index, but the error notification has
                // none, so any download error posted to this observer ends the wait with false.
                var syncMsg = $"{Setting.NOTIF_DOC_DOWNLOAD_FINISHED}{idx}";
                this.Unsubscribe<UserSession>(syncMsg);
                this.Unsubscribe<UserSession>(Setting.NOTIF_DOC_DOWNLOAD_ERROR);

                // The subscriptions are made before install or update starts, so a notification
                // posted as soon as the download begins is not missed.
                if (needInstall | needUpdate)
                {
                    tcs = new TaskCompletionSource<bool>();

                    this.Subscribe<UserSession>(syncMsg,
                                        (sender) => {
                                            // Each handler removes both subscriptions before
                                            // completing the task, so only the first of the two
                                            // notifications sets the result.
                                            this.UnsubscribeAll<UserSession>();
                                            tcs.SetResult(true);
                                        });

                    this.Subscribe<UserSession>(Setting.NOTIF_DOC_DOWNLOAD_ERROR,
                                        (sender) => {
                                            this.UnsubscribeAll<UserSession>();
                                            tcs.SetResult(false);
                                        });
                }

                if (needInstall)
                {
                    log.Info($"HandleDocAction {buttonMode} for index:{idx} needs install...");
                    dbStatus = docsub.install(ec, idx, false);
                    if (dbStatus != (int)DbResult_t.DB_RESULT_OK)
                    {
                        log.Error($"docsub->install failed ({dbStatus})");
                        // Setting tcs to null skips the wait when the download could not be
                        // started; readiness is still checked below.
                        tcs = null;
                    }
                }
                else if (needUpdate)
                {
                    log.Info($"HandleDocAction {buttonMode} for index:{idx} needs update...");
                    dbStatus = docsub.update(ec, idx, false);
                    if (dbStatus != (int)DbResult_t.DB_RESULT_OK)
                    {
                        log.Error($"docsub->update failed ({dbStatus})");
                        tcs = null;
                    }
                }

                if (tcs != null)
                {
                    log.Info($"HandleDocAction {buttonMode} for index:{idx} awaiting docsubsystem task...");
                    // wasInstalled is only logged; whether the document can be used is decided by
                    // DocIsReady below.
                    bool wasInstalled = await tcs.Task;
                    log.Info($"HandleDocAction {buttonMode} for index:{idx} task finished ok: {wasInstalled}");
                }

                // open/stage document actions

                docIsReady = DocumentUtil.DocIsReady(idx);
                // The database state is read again here, so a failed download or a download still
                // pending shows up as not ready.
                if (!docIsReady)
                {
                    log.Error("** DocumentUtil HandleDocAction: document is not ready for viewing!");
                }
                else if (buttonMode == docbutton_t.DS_BUTTON_OPEN || buttonMode == docbutton_t.DS_BUTTON_STAGE)
                {
                    // Only open and stage need the local file path; install and update return
                    // readiness alone.
                    dbStatus = docsub.getLocalFullPathFilenameAndId(ec, idx, out string doc_filename, out string doc_id);
                    if (dbStatus != (int)DbResult_t.DB_RESULT_OK)
                    {
                        log.Error($"docsub->getLocalFullPathfilename failed ({dbStatus})");
                        docIsReady = false;
                    }
                    else if (buttonMode == docbutton_t.DS_BUTTON_STAGE)
                    {
                        // Staging reports success through Item1; an attachment id counts as not
                        // staged.
                        Tuple<bool,string> result = await DocumentUtil.StageDocument(doc_filename, doc_id);
                        docIsReady = result.Item1;
                    }
                    else
                    {
                        viewer = await DocumentUtil.fileViewer(doc_filename, doc_id, additionalHTMLParameters);
                        if (viewer == null)
                        {
                            docIsReady = false;
                        }
                        else
                        {
                            // Marks the document as viewed; a failure is only logged, and the page
                            // is still returned.
                            dbStatus = docsub.touchViewed(ec, idx);
                            if (dbStatus != (int)DbResult_t.DB_RESULT_OK)
                            {
                                log.Warn($"docsub->touchViewed failed ({dbStatus})");
                            }
                        }
                    }
                }

                return new Tuple<bool, Page>(docIsReady, viewer); 
            }
        }
    }
}
