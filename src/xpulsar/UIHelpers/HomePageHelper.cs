/*
 * Prepares and builds the app's first screen. When a setting names a web home document,
 * StageHomePage stages it, reporting progress to the activity popup. GetHomeScreen then loads that
 * document as a page, retrying once. It builds a HomePageViewModel from the current app's tabs and
 * turns off document sync suppression. It returns either the web page marked as the home page or a
 * native HomePage created on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.Models;
using xpulsar.Util;
using Plugin.Media;
using Plugin.Permissions.Abstractions;
using System.Runtime.CompilerServices;
using Salesforce;
using Resources;


namespace xpulsar.UIHelpers
{
    public static class HomePageHelper
    {
        /// <summary>
        /// Returns true when no web home document is configured, because there is nothing to stage.
        /// Returns false when the document is unknown or has a negative index. Otherwise it returns
        /// the staging task's result.
        /// </summary>
        public static Task<bool> StageHomePage(LUActivityPopup activityPopup)
        {
            string wh = null;
            bool specifiedHomeWebContent = Setting.Instance.GetSetting(Setting.kPulsarSettingHomeWebContent, ref wh);
            if (!specifiedHomeWebContent) return Task.FromResult(true);
            int idx = -1;
            // wh is passed by ref, so the lookup may replace the configured name; it also yields
            // the document's index.
            bool docKnown = DocumentUtil.DocumentExists(ref wh, out idx);
            if (!docKnown || idx < 0) return Task.FromResult(false);
            return DocumentUtil.StageDocument(idx, (pct) => WebHomePageProgress(activityPopup, pct));
        }

        private static void WebHomePageProgress(LUActivityPopup activityPopup, double pct)
        {
            // pct is a fraction, so 0.42 shows as "... - 42%"; the int cast truncates, so 0.999
            // shows 99%.
            if (activityPopup != null) activityPopup.SubtitleMessage = string.Format("{0} - {1}%",
                        AppResources.HomePageHelper_MaybeDisplayHomeScreen_Loading_Home_Screen,
                        (int)(pct * 100));
        }

        public static Task<Page> GetHomeScreen(LUActivityPopup activityPopup = null)
        {
            // Runs on a pool thread, which is why the native HomePage is built through the
            // main-thread helper below.
            return Task.Run(async () => {
                // Update the ui within an update statement...
                if (activityPopup != null)
                {
                    activityPopup.SubtitleMessage = AppResources.HomePageHelper_MaybeDisplayHomeScreen_Loading_Home_Screen;
                }
                string wh = null;
                bool specifiedHomeWebContent = Setting.Instance.GetSetting(Setting.kPulsarSettingHomeWebContent, ref wh);

                Page p = null;
                if (specifiedHomeWebContent)
                {
                    log.Info("Specified web home page document: " + wh);
                    int idx = -1;
                    bool docKnown = DocumentUtil.DocumentExists(ref wh, out idx);
                    log.Info(string.Format("Document {0} is known:{1} index:{2}", wh, docKnown, idx));
                    ErrorUtil.LUAssert(docKnown);
                    if (docKnown)
                    {
                        ErrorUtil.LUAssert(idx >= 0);
                        // Wrapped in a delegate so the same load, with the same progress
                        // reporting, can be repeated.
                        Func<Task<Page>> getWebHomePage = () => DocumentUtil.GetDocument(idx, null, (pct) => WebHomePageProgress(activityPopup, pct));
                        p = await getWebHomePage();
                        if (p == null)
                        {
                            // We did go through the step of staging it, but perhaps the sync of the files isn't complete
                            // Warn if we didn't get it...
                            log.Warn("Failed to load web home page, likely a network/sync issue at this point, making one more valiant attempt...");
                            // Waits two seconds and retries only once; if that also fails, p stays
                            // null and null is returned when web content was specified.
                            await Task.Delay(2000);
                            p = await getWebHomePage();
                        }
                    }
                }
                // Build the home page model, based on the current apps we are part of
                // Get the list of tabbed pages we want...
                HomePageViewModel hpvm = new HomePageViewModel();
                string startupAppName = hpvm.GetCurrentAppName();
                List<TabItem> appTabs = hpvm.GetAppTabs(startupAppName);
                ErrorUtil.LUAssert(appTabs?.Count > 0);
                IDocumentSubsystem docSub = App.currentSession.DocSub;
                // Done before either return, so suppression is lifted for both the web and the
                // native home page.
                docSub.setSuppressDocSync(false);
                if (specifiedHomeWebContent)
                {
                    // Only a PlatformWebPage gets the first-launch, home-page and model settings;
                    // any other page is returned unchanged.
                    if (p is PlatformWebPage pwp)
                    {
                        pwp.FirstLaunch = true;
                        pwp.IsHomePage = true;
                        pwp.HomePageModel = hpvm;
                    }
                    return p;
                }
                HomePage result = await Hlp.MainThreadActionAsync(() => new HomePage(hpvm));
                return result;
            });
        }

    }

}
