/*
 * Shows an action sheet for choosing the logging level, with a tick beside the current one. The
 * current level is read from the app's persisted properties when present, otherwise from sftool.
 * Choosing an entry sets the level on sftool and stores it in the properties under
 * App.XamPropLogLevel, so the value stored there takes precedence the next time the sheet opens.
 * Choosing debug first shows a caution alert.
 */
using System;
using System.Collections.Generic;
using Garnovia;
using Xamarin.Forms;

namespace xpulsar.Util
{
    public static class LogLevelUtil
    {
        /// <summary>
        /// Numeric levels passed to sftool.setLogLevel and stored in the properties; the current
        /// level is compared against each to place the tick.
        /// </summary>
        private const int LogLevelError = 3;
        private const int LogLevelWarning = 4;
        private const int LogLevelInfo = 6;
        private const int LogLevelDebug = 7;

        /// <summary>
        /// The bool argument is ignored; every call just opens the sheet.
        /// </summary>
        public static readonly Action<bool> CHANGE_LOG_LEVEL_ACTION = new Action<bool>(async performAction =>
        {
            await ShowChangeLogLevelActionSheet();
        });

        public static async System.Threading.Tasks.Task ShowChangeLogLevelActionSheet()
        {
            int logLevel;
            List<ActionSheetItem> actionSheetItems = new List<ActionSheetItem>();

            // The stored value is cast to int, which holds because the actions below only ever
            // store int levels.
            if (Application.Current.Properties.ContainsKey(App.XamPropLogLevel))
                logLevel = (int)Application.Current.Properties[App.XamPropLogLevel];
            else
                logLevel = sftool.getLogLevel();

            actionSheetItems.Add(LogLevelChangeActionSheetItem(Resources.AppResources.Error, logLevel == LogLevelError, ChangeLogLevelAction(LogLevelError)));
            actionSheetItems.Add(LogLevelChangeActionSheetItem(Resources.AppResources.Warning, logLevel == LogLevelWarning, ChangeLogLevelAction(LogLevelWarning)));
            actionSheetItems.Add(LogLevelChangeActionSheetItem(Resources.AppResources.Info, logLevel == LogLevelInfo, ChangeLogLevelAction(LogLevelInfo)));
            // Debug has its own action so the caution alert is shown before the level is applied
            // and stored.
            actionSheetItems.Add(LogLevelChangeActionSheetItem(Resources.AppResources.Debug, logLevel == LogLevelDebug, new Action(async () =>
            {
                await ErrorUtil.ShowAlert(Resources.AppResources.SettingsPageViewModel_GetLogLevelActions_Debug_Logging_Selected, Resources.AppResources.SettingsPageViewModel_GetLogLevelActions_Please_only_use__Debug__logging_mode_when_instructed_to_by_your_Administrator);
                sftool.setLogLevel(LogLevelDebug);
                Application.Current.Properties[App.XamPropLogLevel] = LogLevelDebug;
            })));

            await ErrorUtil.ShowActionSheet(Resources.AppResources.ChangeLoggingLevel, actionSheetItems, Resources.AppResources.Cancel, false);
        }

        private static ActionSheetItem LogLevelChangeActionSheetItem(string logLabel, bool selectedLogLevel, Action action)
        {
            var check = selectedLogLevel ? " ✓" : "";
            return new ActionSheetItem
            {
                title = logLabel + check,
                action = action
            };
        }

        /// <summary>
        /// Each call captures its own level, so every sheet entry applies the level it was built
        /// for.
        /// </summary>
        private static Action ChangeLogLevelAction(int logLevel)
        {
            return new Action(() =>
            {
                sftool.setLogLevel(logLevel);
                Application.Current.Properties[App.XamPropLogLevel] = logLevel;
            });
        }
    }
}
