/*
 * Turns database and sync result codes into user-facing alerts and status text, collects and
 * emails log files, and offers dialog, action-sheet, inline alert-box, assertion and tracing
 * helpers. handleDbResult and handleSyncResult each pass through the code they are given and only
 * add side effects: logging, out values, or a queued alert. Most dialogs go through ShowAlert,
 * which shows a one-button alert or, when an action title is given, hands off to ConfirmAction for
 * a two-button choice whose result is passed to the action. EMAIL_LOGS_ACTION joins GATHER_LOGS to
 * EMAIL_FILES_ACTION and is the extra button attached to several errors. Shared static state is
 * the set of already-shown alerts used by ShowAlertOnce, the last inline alert box (shown by
 * ShowAlertBox, removed by HideAlertBox) and the tracing switch with its trace service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Garnovia;
using Microsoft.AppCenter.Crashes;
using Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Droid;

namespace xpulsar.Util
{
    public static class ErrorUtil
    {
        /// <summary>
        /// Acts only when called with true, which is what ConfirmAction passes when the user taps
        /// the action button. The async lambda is held as an Action&lt;bool&gt;, so whoever invokes
        /// it regains control at the first await and does not wait for the logs to be gathered or
        /// the mail to be sent.
        /// </summary>
        public static readonly Action<bool> EMAIL_LOGS_ACTION =
            async performAction =>
            {
                if (performAction)
                {
                    var attachments = await ErrorUtil.GATHER_LOGS();
                    await ErrorUtil.EMAIL_FILES_ACTION("[Droid] Pulsar log file", attachments, "logs.zip");
                }
            };

        /// <summary>
        /// The caller attributes are filled in by the compiler at each call site; only the file
        /// name is kept, not its directory, and the priority enum is passed to the container as its
        /// integer value.
        /// </summary>
        public static void EC_PUSH(ErrorContainer ec, LOG_PRIORITY logPriority, string errorMessage, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            ec.pushMessage(Path.GetFileName(file), line, member, (int)logPriority, errorMessage);
        }

        /// <summary>
        /// Returns the settings file first, then every log file found next to the current log whose
        /// name matches the numbered-backup pattern. The build, device and session info is written
        /// to the log first so that it is part of the log being attached.
        /// </summary>
        public static async Task<List<string>> GATHER_LOGS()
        {
            string message = log.GetBuildInfo() + log.GetDeviceInfo() + log.GetSessionInfo();
            log.Info(message);


            List<string> attachments = new List<string>();
            string settingsFileName = sftool.getSettingsFileName();
            attachments.Add(settingsFileName);

            string logFileName = sftool.getLogFileName();
            string logDirectory = Path.GetDirectoryName(logFileName);
            string logFileNoExt = Path.GetFileNameWithoutExtension(logFileName);


            // The base is the log path without its extension, e.g. a log at "/d/logs/app.txt"
            // gives "/d/logs/app".
            string backupFileBase = logDirectory + FileUtil.PATH_SEP + logFileNoExt;
            try
            {
                var folder = await FileUtil.GetFolderFromPathAsync(logDirectory);
                var logFileList = await folder.GetFileNamesAsync();
                if (logFileList != null)
                {
                    // The base is escaped so path characters such as '.' are matched literally.
                    // The pattern allows zero or more ".N" numeric parts before ".txt",
                    // case-insensitively: with base "/d/logs/app" it matches "/d/logs/app.txt" and
                    // "/d/logs/app.2.txt" but not "/d/logs/app.txt.old". Because the directory is
                    // part of the pattern, only entries given as full paths under that directory
                    // can match.
                    var escapedFileName = Regex.Escape(backupFileBase);
                    Regex regex = new Regex("^" + escapedFileName + "(\\.[0-9]+)*\\.txt$",
                        RegexOptions.IgnoreCase);
                    foreach (string file in logFileList)
                    {
                        if (regex.IsMatch(file))
                        {
                            attachments.Add(file);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Info("Error retrieving log file paths: " + e.Message);
            }

            return attachments;
        }

        /// <summary>
        /// Sends the attachments with the build, device and session info plus the signature as
        /// body, to the To and CC addresses stored in settings, passing zipFileName along to the
        /// mailer. On failure it shows a "could not send" alert on the top page before returning
        /// false, so callers need not report the failure themselves.
        /// </summary>
        public static async Task<bool> EMAIL_FILES_ACTION(string subject, List<string> attachments,
            string zipFileName = "files.zip")
        {
            string message = log.GetBuildInfo() + log.GetDeviceInfo() + log.GetSessionInfo() + "\n\n";
            string signature = AppResources.EmailSignature;

            bool success = false;

            var emails = Setting.Instance.GetSettingEmails();
            var ccEmails = Setting.Instance.GetCCSettingEmails();
            success = await Mailer.sendEmail(emails, subject, message + signature, ccEmails, null, attachments, true,
                zipFileName);

            if (!success)
            {
                await App.CurrentApp.GetTopPage().DisplayAlert(AppResources.CouldNotSend, AppResources.CouldNotSendLong, AppResources.OK);
            }

            return success;
        }



        /// <summary>
        /// Always returns dbResult unchanged, so a caller can wrap a database call with it. OK and
        /// ignored-operation results, and any result when suppressAlert is set, return at once with
        /// no logging or alert. Every other result logs the call stack, is mapped to a title,
        /// message, dismiss text and optional extra button, and the alert is queued on the main
        /// thread; the method returns before the user sees it.
        /// </summary>
        public static DbResult_t handleDbResult(DbResult_t dbResult, ErrorContainer ec, bool suppressAlert = false, Action reloginAction = null)
        {
            if (dbResult == DbResult_t.DB_RESULT_OK ||
                dbResult == DbResult_t.DB_RESULT_IGNORE_OPERATION ||
                suppressAlert)
            {
                return dbResult;
            }

            // The captured frames start with this method and go up through its callers; only the
            // method names are logged, with no file or line information.
            var st = new StackTrace();
            StackFrame[] frames = st.GetFrames();
            log.Info($"Db method returned {dbResult}");
            log.Info($"------- BEGIN call stack of DB failure -------");
            for (int x = 0; x < frames.Length; x++) {
                string methodName = frames[x].GetMethod().Name;
                log.Info(methodName);
	        }
            log.Info($"------- END call stack -------");

            var dbErroredTitle = AppResources.DatabaseErrorMessage;
            var sfErroredTitle = AppResources.SalesforceErrorMessage;
            bool shouldRelogin = false;
            string message = "";
            string title = "";
            Action<bool> alertAction = null;
            string alertActionTitle = "";
            // Only the timeout and unreachable branches change this to Cancel, because those
            // alerts offer "Work Offline" as the other button.
            string dismissText = AppResources.OK;

            if (dbResult == DbResult_t.DB_RESULT_INTERRUPT)
            {
                title = dbErroredTitle;
                message = AppResources.Error_DBInterrupt;
            }
            else if (dbResult == DbResult_t.DB_RESULT_BUSY)
            {
                title = dbErroredTitle;
                message = AppResources.Error_DBBusy;
            }
            else if (dbResult == DbResult_t.DB_RESULT_APP_UNAVAILABLE)
            {
                title = dbErroredTitle;
                message = AppResources.Error_AppUnavailable;
            }
            else if (dbResult == DbResult_t.DB_RESULT_APP_INIT_FAILED)
            {
                title = dbErroredTitle;
                message = AppResources.Error_SyncAppInit;
                // An app-init failure offers emailing logs as the alternative to dismissing.
                alertActionTitle = AppResources.EmailLogs;
                alertAction = ErrorUtil.EMAIL_LOGS_ACTION;
            }
            else if (dbResult == DbResult_t.DB_RESULT_NO_SCHEMA)
            {
                title = dbErroredTitle;
                message = AppResources.Error_NoSchema;
            }
            else if (dbResult == DbResult_t.DB_RESULT_UNSUPPORTED_SCHEMA)
            {
                title = dbErroredTitle;
                message = AppResources.Error_UnsupportedSchema;
            }
            else if (dbResult == DbResult_t.DB_RESULT_CREATE_INVERSION)
            {
                title = dbErroredTitle;
                message = AppResources.Error_CreateInversion;
            }
            else if (dbResult == DbResult_t.DB_RESULT_RECORD_DEPENDENCY)
            {
                title = dbErroredTitle;

                // For dependency errors the text comes from the container's root cause rather than
                // from a resource string.
                message = ec.getRootCauseMessage();
            }
            else if (dbResult == DbResult_t.DB_RESULT_ONLINE_ONLY_OPERATION)
            {
                title = dbErroredTitle;
                message = AppResources.Error_OnlineOnly;
            }
            else if (dbResult == DbResult_t.DB_RESULT_DENIED_SYNC_IN_PROGRESS)
            {
                title = dbErroredTitle;
                message = AppResources.Error_ChangeDeniedSyncInProgress;
                dismissText = AppResources.OK;
            }
            else if (dbResult == DbResult_t.DB_RESULT_SYNC_SAFE_SPACE)
            {
                title = sfErroredTitle;
                message = AppResources.Error_SyncSafeSpace;
            }
            else if (dbResult == DbResult_t.DB_RESULT_SYNC_ENTITY_DELETED)
            {
                title = sfErroredTitle;
                message = AppResources.Error_EntityDeletedOnServer;
            }
            else if (dbResult == DbResult_t.DB_RESULT_SYNC_FIELD_DELETED)
            {
                title = sfErroredTitle;
                // The server's error description and code are appended after a blank line, giving
                // "<field deleted text>\n\n<Salesforce title>: D (C)" for description D and code
                // C.
                message = AppResources.Error_FieldDeletedOnServer + "\n\n" + AppResources.SalesforceErrorMessage + ": " +
                          ec.getSfErrorDescription() + " (" + ec.getSfError() + ")";
            }
            else if (dbResult == DbResult_t.DB_RESULT_SYNC_TIMEOUT)
            {
                title = AppResources.Error_SFRequestTimeOut;
                message = AppResources.Error_NetworkSlow;
                alertActionTitle = AppResources.WorkOffline;
                // Choosing "Work Offline" (true) sets the online manager's temporary-disable flag;
                // choosing Cancel (false) leaves the online state alone.
                alertAction = (performAction) =>
                 {
                     if (performAction)
                     {
                         OnlineStatus.OnlineManager.Instance.OnlineTemporarilyDisabled = true;
                     }
                 };
                dismissText = AppResources.Cancel;
            }
            else if (dbResult == DbResult_t.DB_RESULT_SYNC_UNREACHABLE)
            {
                title = AppResources.ErrorUtil_handleDbResult_Salesforce_network_issue;
                message = AppResources.Error_SFUnreachable;
                alertActionTitle = AppResources.WorkOffline;
                alertAction = (performAction) =>
                {
                    if (performAction)
                    {
                        OnlineStatus.OnlineManager.Instance.OnlineTemporarilyDisabled = true;
                    }
                };
                dismissText = AppResources.Cancel;
            }
            else if (dbResult == DbResult_t.DB_RESULT_SYNC_FIELD_VALIDATION)
            {
                title = sfErroredTitle;
                message = AppResources.Error_FieldValidation + ":\n\n" + ec.getSfErrorDescription() + " (" + ec.getSfError() + ")";
            }
            else if (dbResult == DbResult_t.DB_RESULT_NOTADB)
            {
                title = AppResources.Error;
                // The resource format takes the separators as arguments: {0} becomes two newlines
                // and {1} one.
                message = string.Format(AppResources.Error_NotADb,
                    Environment.NewLine + Environment.NewLine, Environment.NewLine);
            }
            else if (dbResult == DbResult_t.DB_RESULT_SYNC_INVALID_REFRESH_TOKEN || dbResult == DbResult_t.DB_RESULT_SYNC_INVALID_SESSION_ID)
            {
                title = sfErroredTitle;
                message = AppResources.Error_InvalidGrant;
                shouldRelogin = true;
                if (reloginAction == null)
                {
                    reloginAction = () => App.currentSession.RefreshLogin(false, null);
                }

                if (dbResult == DbResult_t.DB_RESULT_SYNC_INVALID_SESSION_ID)
                {
                    log.Error("Logging user out and revoking credentials - invalid session id");
                    alertActionTitle = AppResources.EmailLogs;
                    alertAction = ErrorUtil.EMAIL_LOGS_ACTION;
                }

            }
            else if (!string.IsNullOrWhiteSpace(ec.getSfErrorDescription()))
            {
                title = sfErroredTitle;
                message = $"{ec.getSfErrorDescription()} ({dbResult})";
            }
            else
            {
                // The container picks the title through the out parameter, given both the
                // Salesforce and the database title to choose from; the fallback always offers
                // emailing logs.
                message = ec.getAlertMessage(sfErroredTitle, dbErroredTitle, out title);
                alertActionTitle = AppResources.EmailLogs;
                alertAction = EMAIL_LOGS_ACTION;
                
            }

            // The alert is awaited before relogin so that reloginAction runs after the alert's
            // task completes. shouldRelogin is set only in the credential branch, which also
            // guarantees reloginAction is not null there.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await ErrorUtil.ShowAlert(title, message, dismissText, alertActionTitle, alertAction);
                if (shouldRelogin)
                {
                    reloginAction();
                }
            });
            

            log.Info($"handling db result: {dbResult}");
            return dbResult;
        }

        /// <summary>
        /// Fire-and-forget: the returned task is not awaited, so this returns before the alert is
        /// shown. Passing null dismiss text makes ShowAlert use OK, and the empty action title
        /// gives a one-button alert.
        /// </summary>
        public static void ShowNoConnectivityMessage()
        {
            var title = AppResources.NoNetworkDetected;
            var message = AppResources.YouAreNotCurrentlyConnected;
            ErrorUtil.ShowAlert(title, message, null, "", null);
        }


        /// <summary>
        /// Keys are "title-message" strings recorded by ShowAlertOnce. Nothing in this class
        /// removes entries, so each pair is shown at most once for the life of the process.
        /// </summary>
        private static HashSet<string> AlertsShown = new HashSet<string>();

        /// <summary>
        /// With a blank action title a single-button alert is shown and alertAction, if any, is
        /// called with true after it closes; otherwise ConfirmAction shows a two-button choice.
        /// Null dismiss text becomes OK. The work runs through the main-thread helper and its task
        /// is returned.
        /// </summary>
        public static Task ShowAlert(string title, string message, string dismissText = null, string alertActionTitle = "", Action<bool> alertAction = null)
        {
            if (dismissText == null)
            {
                dismissText = AppResources.OK;
            }

            return Hlp.MainThreadActionAsync(async () =>
            {
                if (string.IsNullOrWhiteSpace(alertActionTitle))
                {
                    // Both the app and its top page may still be missing early in startup; in that
                    // case the alert is logged instead of shown and alertAction is not called.
                    var currentPage = App.CurrentApp?.GetTopPage();
                    if (currentPage == null)
                    {
                        log.Error($"ShowAlert called before app is ready! Title: `{title}` Msg: `{message}`");
                        return;
                    }
                    log.Debug($"ShowAlert, on main thread ({App.IsMainThread}");
                    await currentPage.DisplayAlert(title, message, dismissText);
                    // A caller can pass an action without a title to have it run after the single
                    // button is pressed; it always receives true here.
                    alertAction?.Invoke(true);
                }
                else
                {
                    await ErrorUtil.ConfirmAction(title, message, dismissText, alertActionTitle, alertAction);
                }
                
            });
        }

        /// <summary>
        /// For example, title "Error" and message "Busy" give the key "Error-Busy". The key is
        /// recorded before the alert is shown, so a repeat call with the same pair returns an
        /// already completed task even if the first alert never appeared.
        /// </summary>
        public static Task ShowAlertOnce(string title, string message, string dismissText = null, string alertActionTitle = "", Action<bool> alertAction = null)
        {
            string key = title + "-" + message;
            if (AlertsShown.Contains(key))
            {
                return Task.FromResult(0);
            }

            AlertsShown.Add(key);
            return ShowAlert(title, message, dismissText, alertActionTitle, alertAction);
        }

        /// <summary>
        /// The action text is the accept button and the dismiss text the cancel button, so
        /// alertAction receives true for the action and false for dismissal. It is called
        /// unconditionally and the top page is not null-checked here, so both must exist whenever
        /// an action title is given.
        /// </summary>
        private static async Task ConfirmAction(string title, string message, string dismissText, string alertActionTitle, Action<bool> alertAction)
        {
            await Hlp.MainThreadActionAsync(async () =>
          {
              log.Info("Displaying ConfirmAction:  " + title);
              log.Debug("message:  " + message);

              bool positive = await App.CurrentApp.GetTopPage().DisplayAlert(title, message, alertActionTitle, dismissText);
              var response = positive ? alertActionTitle : dismissText;
              log.Info("ConfirmAction response:  " + response);

                

              alertAction(positive);
          });
                
        }


        /// <summary>
        /// Awaits the same task ShowAlert returns; it adds no behaviour of its own.
        /// </summary>
        public static async Task ShowAlertAsync(string title, string message, string dismissText = null, string alertActionTitle = "", Action<bool> alertAction = null)
        {
            await ShowAlert(title, message, dismissText, alertActionTitle, alertAction);

        }

        /// <summary>
        /// Null button titles default to Yes and No. The result is the bool from the main-thread
        /// helper: true when the positive button was pressed.
        /// </summary>
        public static async Task<bool> ShowConfirmAsync(string title, string message, string positiveTitle = null, string negativeTitle = null)
        {
            if (positiveTitle == null)
            {
                positiveTitle = AppResources.Yes;
            }

            if (negativeTitle == null)
            {
                negativeTitle = AppResources.No;
            }

            var confirmed = await Hlp.MainThreadActionAsync(async () =>
            {

            log.Info("Displaying ConfirmAsync:  " + title);
            log.Debug("message:  " + message);

            bool positive = await App.CurrentApp.GetTopPage().DisplayAlert(title, message, positiveTitle, negativeTitle);
            var response = positive ? positiveTitle : negativeTitle;
            log.Info("ConfirmAsync response:  " + response);
            return positive;

            });
            return confirmed;
        }

        /// <summary>
        /// Shows an OK alert whose alternative button emails the gathered logs through
        /// EMAIL_LOGS_ACTION.
        /// </summary>
        public static Task ShowAlertWithEmailLogs(string title, string message)
        {
            return Hlp.MainThreadActionAsync(async () =>
            {
                var emailActionTitle = AppResources.EmailLogs;
                var emailAction = ErrorUtil.EMAIL_LOGS_ACTION;
                await ShowAlert(title, message, AppResources.OK, emailActionTitle, emailAction);
            });
            
        }

        /// <summary>
        /// Only items with both a title and an action become buttons, and blank titles are dropped
        /// unless allowWhiteSpaceTitle is set. Items sharing a title collapse into one button bound
        /// to the last such item's action. A null response or one equal to cancelButtonText runs
        /// nothing, so an item titled like the cancel button can never run.
        /// </summary>
        public static async Task ShowActionSheet(string title, List<ActionSheetItem> actionItemList, string cancelButtonText = null, bool allowWhiteSpaceTitle = false)
        {
            Dictionary<string, Action> titleToActionDict = new Dictionary<string, Action>();
            for (int i = 0; i < actionItemList.Count; i++)
            {
                var item = actionItemList[i];
                if (item.action != null && item.title != null)
                {
                    if(allowWhiteSpaceTitle || !string.IsNullOrWhiteSpace(item.title))
                    titleToActionDict[item.title] = item.action;
                }
            }

            // The button titles are the dictionary's keys, so the sheet lists each distinct title
            // once.
            string[] titleArray = new string[titleToActionDict.Count];
            titleToActionDict.Keys.CopyTo(titleArray, 0);

            log.Info("Displaying ActionSheet:  " + title);
            var response = await Hlp.MainThreadActionAsync(async () =>
            {
                string actionResponse = await App.CurrentApp.GetTopPage().DisplayActionSheet(title, cancelButtonText, null, titleArray);
                
                return actionResponse;
            });
            
            if (response == null)
            {
                log.Info("ActionSheet response:" + "  none");
            }
            else if (response == cancelButtonText)
            {
                log.Info("ActionSheet response:" + "  user cancelled");
            }
            else
            {
                log.Info("ActionSheet response:" + "  " + response);
                Action action;
                if (titleToActionDict.TryGetValue(response, out action))
                {
                    action();
                }
            }
        }

        /// <summary>
        /// Coarse outcome reported by handleSyncResult; INTERRUPTED_WITH_LOGS marks an interruption
        /// for which logs are worth sending.
        /// </summary>
        public enum SyncStatus_t
        {
            SYNC_STATUS_UNKNOWN,
            SYNC_STATUS_SUCCESS,
            SYNC_STATUS_FAILED,
            SYNC_STATUS_INTERRUPTED,
            SYNC_STATUS_INTERRUPTED_WITH_LOGS
        };

        /// <summary>
        /// Always returns syncResult unchanged and reports through the out values. Every branch,
        /// including the final one, assigns a status other than UNKNOWN, so UNKNOWN is only the
        /// starting value. Interruptions (cancel, network read loss, device asleep, connect error)
        /// map to INTERRUPTED, an unsupported function to INTERRUPTED_WITH_LOGS, and everything
        /// else to FAILED.
        /// </summary>
        public static SyncResult_t handleSyncResult(SyncResult_t syncResult, ErrorContainer ec, out string statusMessage, out SyncStatus_t syncStatus)
        {
            log.Info($"{AppResources.SyncMethodReturned} {syncResult}");
            statusMessage = "";
            syncStatus = SyncStatus_t.SYNC_STATUS_UNKNOWN;

            if (syncResult == SyncResult_t.SYNC_RESULT_SUCCESS)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_SUCCESS;
                statusMessage = AppResources.SyncCompleteSuccess;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_INTERRUPTED || syncResult == SyncResult_t.SYNC_RESULT_CANCELLED)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_INTERRUPTED;
                statusMessage = AppResources.Error_SyncInterrupt;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_NETWORK_READ_ERROR)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_INTERRUPTED;
                statusMessage = AppResources.Error_SyncNetworkloss;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_SFDC_REQUEST_INTERRUPTED_DEVICE_ASLEEP)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_INTERRUPTED;
                statusMessage = AppResources.Error_SyncDeviceSleep;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_UNSUPPORTED_FUNCTION)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_INTERRUPTED_WITH_LOGS;
                statusMessage = AppResources.Error_SyncInterruptLogs;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_NETWORK_CONNECT_ERROR)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_INTERRUPTED;
                statusMessage = AppResources.Error_SyncTimeout;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_INVALID_JSON)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_FAILED;
                statusMessage = AppResources.Error_SyncInvalidJson;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_APP_INIT_FAILURE)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_FAILED;
                statusMessage = AppResources.Error_SyncAppInit;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_SAFE_SPACE_FAIL)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_FAILED;
                statusMessage = AppResources.Error_SyncSafeSpace;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_UNSUPPORTED_EDITION)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_FAILED;
                statusMessage = AppResources.Error_SyncStatusFail;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_CORE_DATA_REPLACE_ERROR)
            {
                // Reports a tracked error before setting the failure; LUAssert is async void and
                // is not awaited here.
                ErrorUtil.LUAssert(false);
                syncStatus = SyncStatus_t.SYNC_STATUS_FAILED;
                statusMessage = AppResources.ErrorUtil_handleSyncResult_There_was_an_error_while_performing_some_local_maintenance;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_TABLE_DELETED)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_FAILED;
                statusMessage = AppResources.Error_SyncTableDeleted;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_FIELD_VALIDATION)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_FAILED;
                // Built from the container, e.g. description D and code C give "D (C)".
                statusMessage = (ec.getSfErrorDescription() + " (" + ec.getSfError() + ")");
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_SYNC_LOW_DISK_SPACE || syncResult == SyncResult_t.SYNC_RESULT_SYNC_FAILED_LOW_DISK_SPACE)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_FAILED;
                statusMessage = AppResources.Error_SyncLowDiskSpace;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_SFDC_ENTITY_DELETED)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_FAILED;
                statusMessage = AppResources.Error_SyncEntityDeleted;
            }
            else if (syncResult == SyncResult_t.SYNC_RESULT_AUTH_FAILURE || syncResult == SyncResult_t.SYNC_RESULT_AUTH_EXPIRED || syncResult == SyncResult_t.SYNC_RESULT_FIELD_NOT_QUERIABLE || syncResult == SyncResult_t.SYNC_RESULT_RECORD_DELETE_CONFLICT)
            {
                syncStatus = SyncStatus_t.SYNC_STATUS_FAILED;
                // These auth and query failures show the server's description as-is, with no code
                // appended.
                statusMessage = ec.getSfErrorDescription();
            }
            else
            {
                // Any result not listed above becomes FAILED with a generic message, and the
                // container's formatted messages are logged at error level to aid diagnosis.
                if (syncResult != SyncResult_t.SYNC_RESULT_SUCCESS)
                {

                    syncStatus = SyncStatus_t.SYNC_STATUS_FAILED;
                    statusMessage = AppResources.Error_SyncUnexpected;
                    log.Error(ec.getFormattedMessages());

                }
            }

            log.Info($"{statusMessage}");
            return syncResult;
        }

        /// <summary>
        /// Holds only the most recently created inline alert; each ShowAlertBox call overwrites it,
        /// so HideAlertBox can remove only the latest one.
        /// </summary>
        private static View _alertBox;

        /// <summary>
        /// Builds a 300-wide centred frame holding a grid with the title in row 0, the message in
        /// row 1 and buttons in row 2. Colours are inverted: the label text colour is the
        /// background and the main background colour the text. A button is added only when its
        /// action is not null; the acknowledge button takes column 0 and the action button the next
        /// free column, so it sits in column 0 when there is no acknowledge button.
        /// </summary>
        public static View AlertBox(LUDisposable parentDisposable, string title, string message, string acknowledgeButtonText = null, Action acknowledgeAction = null, string actionButtonText = null, Action action = null)
        {
            Frame alertFrame = new Frame
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 300,
                Padding = 8,
                HasShadow = true,
                BorderColor = Setting.Instance.MainBackgroundColor,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Setting.Instance.labelTextColor,
            };

            Grid grid = new Grid
            {
                BackgroundColor = Setting.Instance.labelTextColor
            };

            grid.Children.Add(new LULabel
            {
                BackgroundColor = Setting.Instance.labelTextColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Setting.Instance.MainBackgroundColor,
                FontFamily = Setting.Instance.FontFamilyBold,
                Text = title
            }, 0, 0);

            grid.Children.Add(new LULabel
            {
                BackgroundColor = Setting.Instance.labelTextColor,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Setting.Instance.MainBackgroundColor,
                Text = message
            }, 0, 1);

            int column = 0;

            if (acknowledgeAction != null)
            {
                LUButton ackButton = new LUButton
                {
                    ParentDisposable = parentDisposable,
                    BackgroundColor = Setting.Instance.labelTextColor,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Setting.Instance.MainBackgroundColor,
                    Text = acknowledgeButtonText
                };

                EventHandler ackButton_Clicked = (s, e) =>
                     {
                         acknowledgeAction();
                     };

                ackButton.Clicked -= ackButton_Clicked;
                ackButton.Clicked += ackButton_Clicked;

                // Registering the unsubscription with parentDisposable detaches the click handler,
                // and with it the captured action, when the parent is disposed.
                parentDisposable.AddDisposable(() =>
                {
                    ackButton.Clicked -= ackButton_Clicked;
                });

                grid.Children.Add(ackButton, column, 2);

                column++;
            }

            if (action != null)
            {
                LUButton actionButton = new LUButton
                {
                    ParentDisposable = parentDisposable,
                    BackgroundColor = Setting.Instance.labelTextColor,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Setting.Instance.MainBackgroundColor,
                    Text = actionButtonText
                };

                EventHandler actionButton_Clicked = (s, e) =>
                    {
                        action();
                    };

                actionButton.Clicked -= actionButton_Clicked;
                actionButton.Clicked += actionButton_Clicked;

                // Same cleanup as for the acknowledge button, tied to the same parent disposable.
                parentDisposable.AddDisposable(() =>
                {
                    actionButton.Clicked -= actionButton_Clicked;
                });

                grid.Children.Add(actionButton, column, 2);
            }

            alertFrame.Content = grid;

            return alertFrame;
        }

        /// <summary>
        /// Builds the box, remembers it for HideAlertBox and overlays it on the container.
        /// </summary>
        public static void ShowAlertBox(Layout<View> container, LUDisposable parentDisposable, string title, string message, string acknowledgeButtonText = null, Action acknowledgeAction = null, string actionButtonText = null, Action action = null )
        {
            _alertBox = AlertBox(parentDisposable, title, message, acknowledgeButtonText, acknowledgeAction, actionButtonText, action);

            AddToParent(_alertBox, container);
        }

        /// <summary>
        /// Removes whatever ShowAlertBox created last; if that box is not in this layout, nothing
        /// is removed.
        /// </summary>
        public static void HideAlertBox(Layout<View> parentLayout)
        {
            parentLayout.Children.Remove(_alertBox);
        }

        /// <summary>
        /// Makes the view cover its parent where the layout type allows. In a RelativeLayout it is
        /// pinned at 0,0 and sized to the parent's width and height; in a Grid it spans from row 0
        /// and column 0 across all defined rows and columns. Any other layout just appends it after
        /// its existing children.
        /// </summary>
        private static void AddToParent(View view, Layout<View> parentLayout)
        {
            if (parentLayout is RelativeLayout)
            {
                RelativeLayout parent = parentLayout as RelativeLayout;
                Constraint xConstraint = Constraint.Constant(0);
                Constraint yConstraint = Constraint.Constant(0);
                Constraint widthConstraint = Constraint.RelativeToParent((RelativeLayout parent) => { return parent.Width; });
                Constraint heightConstraint = Constraint.RelativeToParent((RelativeLayout parent) => { return parent.Height; });
                parent.Children.Add(view, xConstraint, yConstraint, widthConstraint, heightConstraint);
            }
            else if (parentLayout is Grid)
            {
                Grid grid = parentLayout as Grid;

                Grid.SetRow(view, 0);
                Grid.SetRowSpan(view, grid.RowDefinitions.Count);
                Grid.SetColumn(view, 0);
                Grid.SetColumnSpan(view, grid.ColumnDefinitions.Count);
                grid.Children.Add(view);
            }
            else
            {
                parentLayout.Children.Add(view);
            }
        }

        // Logs a failed assertion and reports it as a tracked error
        public static async void LUAssert(bool expression,
            string message = "Assertion failure",
            [System.Runtime.CompilerServices.CallerFilePath] string fileName = "",
            [System.Runtime.CompilerServices.CallerMemberName] string member = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            if (!expression)
            {
                try
                {
                    if (line != 0)
                    {
                        message = $"{Path.GetFileName(fileName)}_{member}:{line} {message}";
                    }
                    log.Error(message);
                }
                catch (Exception)
                {
                }
                Crashes.TrackError(new Exception(message));
            }
        }

        #region Tracing
        /// <summary>
        /// While this is false every tracing method below returns without touching _debugTrace, and
        /// ScopeObj does nothing.
        /// </summary>
        private static bool _doTracing = false;
        /// <summary>
        /// Resolved once, when the class's static fields are initialized, so the platform
        /// implementation must be registered with DependencyService before ErrorUtil is first used.
        /// </summary>
        private static IDebugTrace _debugTrace = DependencyService.Get<IDebugTrace>();

        /// <summary>
        /// Begins a trace span on construction and ends it on Dispose, meant for a using block. The
        /// flag is read at both points, so changing it in between would leave a begin or end
        /// unmatched.
        /// </summary>
        public class ScopeObj : IDisposable
        {
            public ScopeObj(string traceMessage)
            {
                if (_doTracing)
                {
                    _debugTrace.TraceBegin(traceMessage);
                }
            }
            public void Dispose()
            {
                if (_doTracing)
                {
                    _debugTrace.TraceEnd();
                }
            }
        }

        public static void MethodTraceBegin([System.Runtime.CompilerServices.CallerFilePath] string fileName = "",
        [System.Runtime.CompilerServices.CallerMemberName] string member = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            if (!_doTracing)
            {
                return;
            }
            // Keeps only the text after the last '\' or '/', e.g. "C:\src\Page.cs" becomes
            // "Page.cs"; with no separator, -1 + 1 = 0 keeps the whole string.
            fileName = fileName.Substring(fileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            TraceBegin($"{fileName} {member}:{line}");
        }
        public static void MethodTraceEnd()
        {
            if (!_doTracing)
            {
                return;
            }
            _debugTrace.TraceEnd();
        }

        public static void TraceMark(string traceMessage)
        {
            if (!_doTracing)
            {
                return;
            }
            _debugTrace.TraceMark(traceMessage);
        }
        public static void TraceBegin(string traceMessage)
        {
            if (!_doTracing)
            {
                return;
            }
            _debugTrace.TraceBegin(traceMessage);
        }
        public static void TraceEnd()
        {
            if (!_doTracing)
            {
                return;
            }
            _debugTrace.TraceEnd();
        }

        /// <summary>
        /// Behaves exactly like TraceEnd(); the argument is not used.
        /// </summary>
        public static void TraceEnd(string ignored)
        {
            if (!_doTracing)
            {
                return;
            }
            _debugTrace.TraceEnd();
        }

        public static ScopeObj TraceScope(string message)
        {
            return new ScopeObj(message);
        }

        /// <summary>
        /// The label is built only when tracing is on; otherwise null is passed, which ScopeObj
        /// never reads in that case.
        /// </summary>
        public static ScopeObj MethodTraceScope([System.Runtime.CompilerServices.CallerFilePath] string fileName = "",
        [System.Runtime.CompilerServices.CallerMemberName] string member = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            string message = null;
            if (_doTracing)
            {
                fileName = fileName.Substring(fileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
                message = $"{fileName} {member}:{line}";
            }
            return new ScopeObj(message);

        }
        #endregion
    }
}
