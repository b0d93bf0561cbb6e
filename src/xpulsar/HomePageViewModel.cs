/*
 * Builds the home screen's tab strip from the session's app and tab data and from Pulsar settings,
 * and caches app icons in the background. GetAppTabs turns the configured list of home positions
 * into tabs, and its app-tabs entry expands to buildTabArray. buildTabArray fills the shared
 * _appList and _tabDictDict on first use, through BuildTabItemList or, as a fallback,
 * ParseTabsFromXml. It then picks one app's tabs and applies the custom-tab, hide-unsynced, label
 * and icon settings. Those builders queue icon downloads in _pendingImageUrlDict; background tasks
 * save each image and, under _tabLock, point matching tabs at the local file and fire the reload
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using AlphaChiTech.Virtualization;
using Garnovia;
using Xamarin.Essentials;
using xpulsar.ListViewPerformance;
using Resources;
using xpulsar.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Autofac;
using System.IO;

namespace xpulsar {
    /// <summary>
    /// Keeps all tab state in instance fields. _appList and _tabDictDict are filled once and reused
    /// by later calls. _tabLock is taken both while those structures are built and while background
    /// downloads update tab images.
    /// </summary>
    public class HomePageViewModel : IHomePageViewModel {
        /// <summary>
        /// Leaves _tabList null and _appList empty on purpose. Those states are what make the first
        /// buildTabArray call build the app and tab data. The download flag starts true, so icons
        /// are fetched at most once per instance.
        /// </summary>
        public HomePageViewModel() {
            _appList = new OrderedDictionary<string, string>();
            _tabDictDict = new Dictionary<string, List<TabItem>>();
            _shouldDownloadTabImages = true;
            _pendingImageUrlDict = new Dictionary<Uri, string>();
        }

        /// <summary>
        /// Stores the callback that ReloadTabImageIfNecessary calls for each tab whose icon has
        /// just been saved locally. That call runs on a background task while _tabLock is held.
        /// </summary>
        public void SetReloadFunc(ReloadTabImageFunc reloadFunc) {
            _tabImageReloadFunc = reloadFunc;
        }

        /// <summary>
        /// Reads the subsystem from App.currentSession on every call, so these helpers always reach
        /// whatever session is current at that moment.
        /// </summary>
        private static IConfigurationSubsystem Confsub()
        {
            return App.currentSession.ConfSub;
        }

        private static ISalesforceSubsystem Sfsub()
        {
            return App.currentSession.SfSub;
        }

        /// <summary>
        /// Projects each app entry, in _appList order, into a two-key dictionary. The key goes
        /// under "value" and the label under "label". After BuildTabItemList that means the
        /// developer name and the display label; after ParseTabsFromXml both are the label.
        /// </summary>
        public List<IDictionary<string, string>> GetAppList() {
            return _appList.Select(item => {
                IDictionary<string, string> itemDict = new Dictionary<string, string>();
                itemDict.Add("value", item.Key);
                itemDict.Add("label", item.Value);
                return itemDict;
            })
            .ToList();
        }

        public string GetUserFullName() {
            return App.currentSession.CurrentUserFullName;
        }

        /// <summary>
        /// Returns whatever buildTabArray or ParseTabsFromXml last chose. It is null before any
        /// build, and "" when no app matched or the community-tabs path was taken.
        /// </summary>
        public string GetCurrentAppName() {
            return _currentAppName;
        }

        /// <summary>
        /// Evaluated again on every access. It keeps layoutable types other than ContentDocument
        /// and ContentVersion that have at least one list-layout field; a null field list compares
        /// as not greater than zero. If there is no session, no SfSub or no type list, it yields an
        /// empty list.
        /// </summary>
        public static IReadOnlyList<string> GlobalSearchObjectList =>
            App.currentSession?.SfSub?.getLayoutableSObjectTypes()
                ?.Where(sobjectName => sobjectName != "ContentDocument"
                                       && sobjectName != "ContentVersion"
                                       && App.currentSession.SfSub.getListLayoutFields(sobjectName)?.Count > 0)
                ?.ToList() as IReadOnlyList<string> ?? new List<string>()
            ;

        /// <summary>
        /// Turns parsed setting pairs into tabs in dictionary enumeration order. Names run
        /// CUSTOM_0, CUSTOM_1 and so on, so two entries give CUSTOM_0 and CUSTOM_1. Every custom
        /// tab gets the community icon.
        /// </summary>
        public List<TabItem> setupCustomTabItems(Dictionary<string, string> tabLabelDict) {
            int customObjectTabIndex = 0;
            List<TabItem> retval = new List<TabItem>();
            Color defaultColor = Setting.Instance.defaultTabBackgroundColor;
            foreach (KeyValuePair<string, string> tabPair in tabLabelDict) {
                TabItem newTab = new TabItem();

                // A key containing "://" becomes a link tab with no sobjectType. new Uri throws if
                // the key is not a valid absolute URI. Any other key is treated as an object type
                // name.
                if (tabPair.Key.Contains("://")) {
                    newTab.sobjectType = null;
                    newTab.link = new Uri(tabPair.Key);
                } else {
                    newTab.sobjectType = tabPair.Key;
                }
                newTab.labelText = tabPair.Value;
                newTab.testLabelText = newTab.labelText;
                newTab.imagePath = App.ImageDirectory + "icon_community.png";
                newTab.name = string.Format("CUSTOM_{0}", customObjectTabIndex++);
                retval.Add(newTab);
            }
            return retval;
        }

        /// <summary>
        /// Chooses one app's tabs and decorates them. If the community-tabs setting is non-empty,
        /// those tabs alone are returned, and the cached app and tab data are cleared. Otherwise
        /// the custom-tabs setting, if any, is merged into the selected app's tabs. The merged list
        /// is then filtered by the hide-unsynced setting and given label overrides and custom
        /// icons. The result is also stored in _tabList.
        /// </summary>
        private List<TabItem> buildTabArray(String appName) {
            bool isCommunityTabs = false;
            string overridingSetting = "";

            // Returns true if found, default to init to false:
            bool communityTabsFound = Setting.Instance.GetSetting(Setting.kPulsarSettingCommunityTabs, ref overridingSetting);

            string customTabList = "";
            Setting.Instance.GetSetting(Setting.kPulsarSettingCustomTabs, ref customTabList);

            List<TabItem> customTabs = new List<TabItem>();

            // The community setting wins over the custom setting. Only one of them is ever parsed,
            // and overridingSetting ends up holding whichever is non-empty.
            if (overridingSetting.Length > 0) {
                isCommunityTabs = true;
                // This community tabs list takes precedence over the custom tabs list:
            } else if (customTabList.Length > 0) {
                overridingSetting = customTabList;
            }

            if (overridingSetting.Length > 0) {
                // Setting should be a set of key-value pairs (name:label,name:label) nonwhitespace string:
                // If an isCommunityTabs string is set, parse it and return it as the tab set:
                Dictionary<string, string> customTabDict;
                StringUtil.ParseStringToDictWithOptions(overridingSetting, out customTabDict, true, false, ",");

                customTabs = setupCustomTabItems(customTabDict);

                // Replacing _appList and _tabDictDict with empty collections means a later
                // non-community call will try the builders again. _tabList, however, is left
                // non-null here.
                if (isCommunityTabs) {
                    _tabDictDict = new Dictionary<string, List<TabItem>>();
                    _appList = new OrderedDictionary<string, string>();
                    _tabList = customTabs;
                    ApplyLabelOverrides(_tabList);
                    return _tabList;
                }
                // otherwise we add these to the list below, but the overriding Pulsar vs SFDC settings
                // (Hide/show unsynched objects) should still be enforced
            }

            // A null _tabList means nothing has been built yet. BuildTabItemList itself returns
            // early once _appList has entries.
            if (_tabList == null) {
                BuildTabItemList();
            }

            // If the app query produced no tab data, the describe-tabs XML is tried as a fallback.
            // ParseTabsFromXml is likewise guarded by _appList being non-empty.
            if (_tabDictDict.Count == 0) {
                ParseTabsFromXml();
            }

            // An empty request falls back to the app chosen earlier, which may itself be null or
            // empty on the first call.
            if (appName == null || appName.Length == 0) {
                appName = GetCurrentAppName();
            }

            // Default to empty in case we fail to find the app:
            _currentAppName = "";
            _tabList = new List<TabItem>();

            // With no app name at all, the first key of _tabDictDict is used. If the dictionary is
            // empty, the result stays an empty list and _currentAppName stays "".
            if (appName == null || appName.Length == 0) {
                if (_tabDictDict.Count > 0) {
                    _currentAppName = _tabDictDict.Keys.First();
                    _tabList = _tabDictDict[_currentAppName];
                }
            } else {
                if (_tabDictDict.ContainsKey(appName)) {
                    // Got an appname, and we have its tab list:
                    _currentAppName = appName;
                    _tabList = _tabDictDict[appName];
                } else {
                    // Got a bogus appName, so just take some app:
                    if (_tabDictDict.Count > 0 && _appList.Count > 0) {
                        // Only reached when the requested name is not a key of _tabDictDict. The
                        // first app in _appList order is used instead. This relies on every
                        // _appList key also being a _tabDictDict key, which both builders keep by
                        // adding to the two together.
                        string someAppName = _appList.Keys.First();
                        _currentAppName = someAppName;
                        _tabList = _tabDictDict[someAppName];
                    }
                }
            }

            // Add custom tabs. Don't just way _tabList.AddRange(customTabs), 
            // because the tabs might overlap (ie, any object can be both custom and standard):
            foreach (TabItem customTab in customTabs) {
                // Matching is by TabItem.name only. A custom tab is appended unless a tab with the
                // same name is already present, so duplicates collapse to the existing entry.
                bool foundTab = false;
                foreach (TabItem standardTab in _tabList) {
                    if (customTab.name == standardTab.name) {
                        foundTab = true;
                        break;
                    }
                }
                if (!foundTab) {
                    _tabList.Add(customTab);
                }
            }

            bool hideUnsyncedObjectTabs = false;
            // The setting defaults to false, so when it is absent every tab survives the filter
            // below.
            Confsub().getBoolSetting(Setting.kPulsarSettingHomeHideUnsyncedTabs, ref hideUnsyncedObjectTabs);

            ErrorUtil.LUAssert(_tabList != null, "Assertion failure");
            // Tabs with a null or empty sobjectType are always kept. Object tabs are dropped only
            // when the hide setting is true and SfSub reports that the object is not present.
            // ToList produces a new list holding the same TabItem objects.
            _tabList = _tabList.Where(ti => {
                // Will retain calendar, tasks, events, docs:
                // Also don't return null or "" strings:
                return string.IsNullOrEmpty(ti.sobjectType) 
                        || !hideUnsyncedObjectTabs || Sfsub().haveSObject(ti.sobjectType);
            }).ToList();

            // Label overrides run before the per-object .label settings in the loop below, so a
            // pulsar.home.<type>.label setting has the final say.
            ApplyLabelOverrides(_tabList);

            _tabList.ForEach(ti => {
                string updatedLabelText;
                string customIconPath;
                Color backgroundColor;
                // Looks up pulsar.home.<sobjectType>.image and .label. The returned background
                // color is applied only together with a found image path, so a color setting alone
                // does not recolor a tab. Changes are made on the TabItem objects, which are the
                // same instances held in _tabDictDict.
                customIconPath = GetCustomTabForegroundImagePath(ti.sobjectType, out backgroundColor, out updatedLabelText);
                if (!string.IsNullOrWhiteSpace(customIconPath)) {
                    ti.imagePath = customIconPath;
                    ti.backgroundColor = backgroundColor;
                }
                if (!string.IsNullOrWhiteSpace(updatedLabelText)) {
                    ti.labelText = updatedLabelText;
                }
            });

            return _tabList;
        }

        /// <summary>
        /// Replaces a tab label only when it appears as a key in the label-override setting. For
        /// example, with an override mapping "Accounts" to "Clients", a tab labelled "Accounts"
        /// becomes "Clients". Tabs with a null label are skipped.
        /// </summary>
        private void ApplyLabelOverrides(List<TabItem> tabs) {
            IDictionary<string, string> labelOverrides;
            Setting.Instance.GetSettingAsDictionary(Setting.kPulsarSettingLabelOverride, out labelOverrides);
            if (labelOverrides.Count > 0) {
                foreach (TabItem ti in tabs) {
                    if (ti.labelText != null) {
                        string newLabel = ti.labelText;
                        // When the key is missing, TryGetValue sets newLabel to null, and that
                        // null keeps the existing label.
                        labelOverrides.TryGetValue(ti.labelText, out newLabel);
                        if (newLabel != null) {
                            ti.labelText = newLabel;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the full home tab list from the home-positions setting, a comma-separated list of
        /// entries in order. Each entry may be "name" or "name;label". Known names become one tab
        /// each, the content-library entry expands to document tabs and the app-tabs entry expands
        /// to buildTabArray's result, all at that entry's position. Unknown or empty names add
        /// nothing, and a repeated entry is processed again.
        /// </summary>
        public List<TabItem> GetAppTabs(string appName) {
            List<string> tabNames = new List<string>();

            string tabsString="";
            Setting.Instance.GetSetting(Setting.kPulsarSettingHomeTopPostitions, ref tabsString);

            // If a MyDay setting is requested, switch to calendar and tasks:
            string myDayReplacement = Setting.kPulsarHomeButtonCalendar + ", " + Setting.kPulsarHomeButtonTasks;
            // The MyDay token is swapped for the calendar and tasks names before splitting. Those
            // two then go through the same per-name handling as if they had been configured
            // directly.
            tabsString = tabsString.TryReplace(Setting.kPulsarHomeButtonMyDay, myDayReplacement);

            // An empty setting splits into a single empty string. That entry matches no name, so
            // the result is just the app-tabs expansion appended below.
            List<string> tabsList = tabsString.Split(",").Select(p => p.Trim( new char[] {' ', '\t', '\n', '\r'})).ToList();
            tabNames.AddRange(tabsList);

            // AppTabs is always shown, so add it if the setting doesn't request it:
            if (!tabNames.Contains(Setting.kPulsarHomeButtonAppTabs, new CaseInsensitiveStringEqualityComparer())) {
                // The check ignores case, so an entry in any capitalisation counts as present.
                // When it is missing, app tabs are added last.
                tabNames.Add(Setting.kPulsarHomeButtonAppTabs);
            }

            List<TabItem> tabs = new List<TabItem>();
            for (int i=0; i < tabNames.Count; i++) {
                string tabName = tabNames[i];
                string labelOverride = "";
                // Text after the first semicolon is the inline label. Anything after a second
                // semicolon is ignored.
                string[] pieces = tabName.Split(";");
                tabName = pieces[0];
                tabName = tabName.Trim(new char[] { ' ', '\t', '\n', '\r' });
                if (pieces.Length > 1) {
                    labelOverride = pieces[1];
                    labelOverride = labelOverride.Trim(new char[] { ' ', '\t', '\n', '\r' });
                }
                string pulsarCustomTabForegroundImagePath;
                string labelOverrideTabLabelText;
                Color backgroundColor;
                // Home positions use the "pulsar_" prefix, so their settings are
                // pulsar.home.pulsar_<name>.image and pulsar.home.pulsar_<name>.label.
                pulsarCustomTabForegroundImagePath = GetCustomTabForegroundImagePath("pulsar_"+tabName, out backgroundColor, out labelOverrideTabLabelText);
                // The helper always sets labelText, to "" when there is no setting, so Length is
                // safe here. A .label setting overrides the inline ";label" text.
                if (labelOverrideTabLabelText.Length > 0) {
                    labelOverride = labelOverrideTabLabelText;
                }
                TabItem newItem = null;
                string tabLower = tabName.ToLower();
                // Lower-casing and then comparing with OrdinalIgnoreCase makes every name match
                // here case-insensitive. User-image and pipeline entries are configured in this
                // list but never become tabs.
                if (tabLower.Equals(Setting.kPulsarHomeButtonUserImage.ToLower(),StringComparison.OrdinalIgnoreCase) 
                    || tabLower.Equals(Setting.kPulsarHomeButtonPipeline.ToLower(), StringComparison.OrdinalIgnoreCase) ) {
                    // This doesn't really belong in the app tab list... just continue on:
                    continue;
                } else if (tabLower.Equals(Setting.kPulsarHomeButtonCalendar.ToLower(), StringComparison.OrdinalIgnoreCase)) {
                    newItem = new TabItem {sobjectType = "Calendar",
                                            testLabelText = "Calendar",
                                            labelText = string.IsNullOrWhiteSpace(labelOverride) ? AppResources.Calendar : labelOverride};
                    if (!string.IsNullOrWhiteSpace(pulsarCustomTabForegroundImagePath))
                    { 
                        newItem.imagePath = pulsarCustomTabForegroundImagePath;
                        newItem.backgroundColor = backgroundColor;
                    }
                } else if (tabLower.Equals(Setting.kPulsarHomeButtonTasks.ToLower(), StringComparison.OrdinalIgnoreCase)) {
                    // Without an explicit label, the plural label of the Task object is used. If
                    // the Task object is unknown, a warning is logged and the resource string is
                    // used instead.
                    if (labelOverride.Length == 0) {
                        SFObjectInfo taskInfo;
                        SFObjectInfo.GetSFObjectInfo("Task", out taskInfo);
                        if (taskInfo != null) {
                            labelOverride = taskInfo.LabelPlural();
                        } else {
                            log.Warn("Tasks is specified in tabs, but Task object is missing");
                            labelOverride = AppResources.HomePageViewModel_GetAppTabs_Tasks;
                        }
                    }
                    newItem = new TabItem {
                        name = tabName,
                        labelText = labelOverride,
                        sobjectType = "Task",
                        testLabelText = "Tasks",
                        contentDocumentIndex = -1,
                    };
                    if (!string.IsNullOrWhiteSpace(pulsarCustomTabForegroundImagePath)) {
                        newItem.imagePath = pulsarCustomTabForegroundImagePath;
                        newItem.backgroundColor = backgroundColor;
                    }
                } else if (tabLower.Equals(Setting.kPulsarHomeButtonEvents.ToLower(), StringComparison.OrdinalIgnoreCase)) {
                    if (labelOverride.Length == 0) {
                        SFObjectInfo eventInfo;
                        SFObjectInfo.GetSFObjectInfo("Event", out eventInfo);
                        if (eventInfo != null) {
                            labelOverride = eventInfo.LabelPlural();
                        } else {
                            log.Warn("Events is specified in tabs, but Event object is missing");
                            labelOverride = AppResources.HomePageViewModel_GetAppTabs_Events;
                        }
                    }
                    newItem = new TabItem {
                        name = tabName,
                        labelText = labelOverride,
                        sobjectType = "Event",
                        testLabelText = "Events",
                        contentDocumentIndex = -1
                    };
                    if (!string.IsNullOrWhiteSpace(pulsarCustomTabForegroundImagePath)) {
                        newItem.imagePath = pulsarCustomTabForegroundImagePath;
                        newItem.backgroundColor = backgroundColor;
                    }
                } else if (tabLower.Equals(Setting.kPulsarHomeButtonDocuments.ToLower(), StringComparison.OrdinalIgnoreCase)) {
                    newItem = new TabItem {sobjectType = "Documents",
                                            testLabelText = "Content_Library",
                                            labelText = (string.IsNullOrWhiteSpace(labelOverride)?AppResources.ContentLibrary:labelOverride)
                    };
                    if (!string.IsNullOrWhiteSpace(pulsarCustomTabForegroundImagePath))
                    {
                        newItem.imagePath = pulsarCustomTabForegroundImagePath;
                        newItem.backgroundColor = backgroundColor;
                    }
                } else if (tabLower.Equals(Setting.kPulsarHomeButtonContentLibraryTabs.ToLower(), StringComparison.OrdinalIgnoreCase)) {
                    // Document tabs are inserted in place of this entry. An empty result simply
                    // adds nothing.
                    List<TabItem> contentLibraryDocumentTabItems = addContentLibraryDocumentTabsIfNecessary();
                    if (contentLibraryDocumentTabItems.Count > 0)
                    {
                        tabs.AddRange(contentLibraryDocumentTabItems);
                    }
                    continue;
                } else if (tabLower.Equals(Setting.kPulsarHomeButtonAppTabs.ToLower(), StringComparison.OrdinalIgnoreCase)) {
                    // The app name passed in goes straight to buildTabArray, which falls back to
                    // the current or first app. A null result is skipped.
                    var moreTabItems = buildTabArray(appName);
                    if (moreTabItems == null) {
                        continue;
                    }
                    tabs.AddRange(moreTabItems);
                    continue;
                }
                // Only the calendar, tasks, events and documents branches set newItem, so
                // unrecognized names fall through without a tab.
                if (newItem != null) {
                    tabs.Add(newItem);
                }
            }

            return tabs;
        }

        /// <summary>
        /// Builds the setting names pulsar.home.&lt;tabName&gt;.image and
        /// pulsar.home.&lt;tabName&gt;.label. For "Account" these are pulsar.home.Account.image and
        /// pulsar.home.Account.label. The outputs always get a value: the default home color, ""
        /// and a null path when a setting is missing or tabName is null or empty.
        /// </summary>
        private string GetCustomTabForegroundImagePath(string tabName, out Color backgroundColor, out string labelText) {
            const string customTabPrefix = "pulsar.home.";
            string tabImageSetting = "";
            string tabLabelSetting = "";
            string retval = null;
            backgroundColor = Setting.Instance.defaultHomeTabColor;
            labelText = "";
            if (tabName?.Length > 0) {
                // e.g. pulsar.home.calendar.image
                tabImageSetting = customTabPrefix + tabName + ".image";
                tabLabelSetting = customTabPrefix + tabName + ".label";
            }
            if (tabImageSetting.Length > 0) {
                Color parsedColor;
                // The color comes from the same .image setting as the picture, and it is kept only
                // when extraction succeeds.
                bool success = Setting.Instance.extractColorFromSetting(tabImageSetting, out parsedColor);
                if (success) {
                    backgroundColor = parsedColor;
                }

                string pulsarCustomTabForegroundImagePath = "";
                // need this in fileattach file name format
                success = Setting.Instance.GetAttachmentForSetting(tabImageSetting, ref pulsarCustomTabForegroundImagePath);
                if (success && pulsarCustomTabForegroundImagePath.Length>0) {
                    retval = pulsarCustomTabForegroundImagePath.TryReplace("\\", "/");
                }
            }
            if (tabLabelSetting.Length > 0) {
                string tabLabelText = "";
                Setting.Instance.GetSetting(tabLabelSetting, ref tabLabelText);
                if (tabLabelText.Length>0) {
                    labelText = tabLabelText;
                }
            }
            return retval;
        }


        /// <summary>
        /// Builds one tab per document id listed in the content-library setting. For each id it
        /// also looks up optional color and image settings named &lt;setting name&gt;.&lt;id&gt;,
        /// trying the full id first and then its 15-character prefix. Ids that return any error
        /// other than 151 are skipped silently. Ids with an empty title are logged and skipped.
        /// </summary>
        public List<TabItem> addContentLibraryDocumentTabsIfNecessary()
        {
            // Code 151 still produces a tab, titled with the sync-needed text, so the user sees
            // the document slot before a sync.
            const int syncNeededErrorCode = 151;

            List<TabItem> retval = new List<TabItem>();

            string contentLibraryList = "";
            Setting.Instance.GetSetting(Setting.kPulsarSettingHomeContentLibraryDocumentIdList, ref contentLibraryList);

            if (contentLibraryList.Length > 0)
            {
                // Split on any white space or comma:

                List<char> charSetList = new List<char>(Setting.WhitespaceAndNewlineCharSet);
                charSetList.Add(',');

                // Separators are split one character at a time, so ", " or a trailing comma yields
                // empty strings, and those are passed to the lookup as well.
                string[] doclist = contentLibraryList.Split(charSetList.ToArray());

                // NOTE:  This must match the content provider category format:
                string settingNamePrefix = Setting.kPulsarSettingHomeContentLibraryDocumentIdList;
                settingNamePrefix += ".";

                for (int i = 0; i < doclist.Length; i++)
                {
                    int documentIndex = -1;
                    string documentTitle;
                    string documentId = doclist[i];
                    // documentId is passed by ref and may be rewritten by the lookup. Everything
                    // after this point uses the value the lookup leaves.
                    int errorCode = DocumentUtil.GetDocument18IdAndIndexAndTitle(ref documentId, out documentIndex, out documentTitle);

                    if (errorCode != 0)
                    {
                        if (errorCode != syncNeededErrorCode)
                        {
                            continue;
                        }

                        documentTitle = AppResources.SyncNeeded;
                    }
                    // Substring(0, 15) throws ArgumentOutOfRangeException if the id returned is
                    // shorter than 15 characters.
                    string documentId15 = documentId.Substring(0, 15);
                    if (documentTitle.Length == 0)
                    {
                        log.Error("addContentLibraryDocumentTabsIfNecessary: documentTitle is missing, for doc (" + documentId + ")");
                        continue;
                    }

                    Color tabColor;
                    string tabSigil = "";
                    bool foundSetting = false;

                    string fullDocumentIdString = settingNamePrefix + documentId;
                    string truncatedDocumentIdString = settingNamePrefix + documentId15;

                    // The color from the truncated-id lookup is used only when the full-id lookup
                    // fails. extractColorFromSetting is an out call, so tabColor always holds
                    // whatever the last attempt assigned.
                    foundSetting = Setting.Instance.extractColorFromSetting(fullDocumentIdString, out tabColor);
                    if (!foundSetting)
                    {
                        foundSetting = Setting.Instance.extractColorFromSetting(truncatedDocumentIdString, out tabColor);
                    }

                    // This reuses foundSetting; the color result above does not affect the image
                    // lookup.
                    foundSetting = Setting.Instance.GetAttachmentForSetting(fullDocumentIdString, ref tabSigil);
                    if (!foundSetting)
                    {
                        foundSetting = Setting.Instance.GetAttachmentForSetting(truncatedDocumentIdString, ref tabSigil);
                    }
                    TabItem newTabItem = new TabItem
                    {
                        backgroundColor = tabColor,
                        imagePath = tabSigil,
                        name = documentId,
                        labelText = documentTitle,
                        contentDocumentIndex = documentIndex
                    };
                    retval.Add(newTabItem);
                }
            }
            return retval;
        }

        /// <summary>
        /// Legacy fallback that builds _appList and _tabDictDict from a SOAP describeTabs response.
        /// Each child of describeTabsResponse is an app, keyed by its label. The app whose selected
        /// flag is true becomes _currentAppName. Object tabs are kept unless the object is User or
        /// has the ObdelinPulsar__ prefix. Tabs without an object are kept only when they have a
        /// URL, are not the standard home or settings-manager tab, and link loading is enabled.
        /// </summary>
        private void ParseTabsFromXml() {
            // Don't call this more than once:
            if (_appList.Count > 0) {
                return;
            }

            // The assertion and warning fire on every call that gets past the _appList guard and
            // so runs the XML path.
            string apologyText = "!!! WHOA !!! ParseTabsFromXml() is still in use!  Is this an olde org?";
            ErrorUtil.LUAssert(false, apologyText);
            log.Warn(apologyText);

            var conf = Confsub();
            ErrorContainer errorContainer = new ErrorContainer();
            string describeTabsData;
            conf.getDescribeTabs(errorContainer, out describeTabsData);
            if (describeTabsData == null || describeTabsData.Length==0) {
                return;
            }


            // Encodes to UTF-8 and decodes again before XDocument.Parse.
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(describeTabsData);
            describeTabsData = System.Text.Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);
            bool loadLinks = false;
            // Only loadLinks is used; the bool returned by getBoolSetting is not checked, so an
            // absent setting leaves link tabs off.
            bool result = Confsub().getBoolSetting(Setting.kPulsarSettingHomeLoadLinks, ref loadLinks);

            XDocument describeTabs = XDocument.Parse(describeTabsData);

            XNamespace soapenvNs = XNamespace.Get("http://schemas.xmlsoap.org/soap/envelope/");
            XNamespace sforceNs = XNamespace.Get("urn:enterprise.soap.sforce.com");
            XNamespace instanceNs = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");

            // Element returns null for a missing node, so a response without Envelope, Body or
            // describeTabsResponse fails with a NullReferenceException on the next step.
            XElement soapEnvelope = describeTabs.Element(soapenvNs+"Envelope");
            XElement body = soapEnvelope.Element(soapenvNs + "Body");
            XElement describeTabsResponse= body.Element(sforceNs + "describeTabsResponse");

            IEnumerable<XElement> describeTabsResults = describeTabsResponse.Elements();

            // Make sure nobody else is using the tab list while we're building it:
            lock (_tabLock) {
                // Parse the DescribeTabs XML:
                foreach (XElement describeTabResult in describeTabsResults) {
                    string label = describeTabResult.Element(sforceNs + "label").Value;

                    // Apps with these labels are skipped entirely, getting neither an _appList
                    // entry nor a tab list.
                    if (label == "Authenticated Website User" || 
                        label == "High Volume Customer Portal User" || 
                        label == "Profile (Self)" || 
                        label == "Profile (Others)" ||
                        label == "App Launcher" ||
                        label == "Pulsar Settings Manager") {

                        // Unproductive 
                        continue;
                    }

                    // This is a new app, keep track of it:
                    _appList[label] = label;

                    // If it's selected, then its tabs are those we display on our tabstrip:
                    string selected = describeTabResult.Element(sforceNs + "selected").Value;
                    // Convert.ToBoolean accepts "true" or "false" in any case. If several apps are
                    // marked selected, the last one wins.
                    bool tabSelected = Convert.ToBoolean(selected);
                    if (tabSelected) {
                        _currentAppName = label;
                    }
                    
                    // Add this app's tabs to our tab dictionary:
                    List<TabItem> tabList = new List<TabItem>();

                    IEnumerable<XElement> tabs = describeTabResult.Descendants(sforceNs + "tabs");
                    foreach (XElement tab in tabs) {
                        string name = tab.Element(sforceNs + "name").Value;
                        string tabLabel = tab.Element(sforceNs + "label").Value;
                        string sobjectName = tab.Element(sforceNs + "sobjectName").Value;
                        string url = tab.Element(sforceNs + "url").Value;

                        // Top-level tabs are those with object names; otherwise we skip the
                        // generated home, custom link, tab, and web tabs:
                        if (sobjectName.Length > 0) {
                            // This object that may not want to see in the Tabstrip:
                            if (sobjectName == "User") {
                                // Both object checks skip the tab outright. The prefix check needs
                                // more than 15 characters before comparing the first 15.
                                continue;
                            } else if (sobjectName.Length > 15 && sobjectName.Substring(0, 15) == "ObdelinPulsar__") {
                                continue;
                            }
                        } else {
                            // A link tab survives only when all four conditions pass. With
                            // loadLinks false, every tab without an object is dropped.
                            if (url.Length <= 0 || name == "standard-home" || tabLabel == "PulsarSettingsManager" || !loadLinks) {
                                continue;
                            }
                        }

                        // Grab the URL so we can load the tab's icon image:
                        string iconUrl = tab.Element(sforceNs + "iconUrl").Value;

                        // Iterate over icons to see if "custom" is defined; if not, take the
                        // largest icon no taller than 200 pixels:
                        string colorStringId = "";
                        // Picks the icon: a "custom" theme wins at once; otherwise the tallest
                        // icon no taller than 200 pixels. With heights 16, 32, 64 and 250, the 64
                        // icon is chosen. If no icon qualifies, colorStringId stays empty and the
                        // plain iconUrl element is used.
                        int largest = 0;
                        IEnumerable<XElement> iconOptions = tab.Descendants(sforceNs + "icons");
                        foreach (XElement iconOption in iconOptions) {
                            string theme = iconOption.Element(sforceNs + "theme").Value;
                            if (theme == "custom") {
                                colorStringId = theme;
                                iconUrl = iconOption.Element(sforceNs + "url").Value;
                                break;
                            }
                            const int maxSize = 200;
                            string heightText = iconOption.Element(sforceNs + "height").Value;
                            int iconHeight = Convert.ToInt32(heightText);
                            // Only strictly taller icons replace the current pick, so among equal
                            // heights the first one listed is kept.
                            if (iconHeight <= maxSize && iconHeight > largest) {
                                largest = iconHeight;
                                colorStringId = theme;
                                iconUrl = iconOption.Element(sforceNs + "url").Value;
                            }
                        }

                        // Trying for square 32x32 icons, but getting 64x64, so kludgily fix this up here:
                        if (largest == 32) {
                            // TryReplace acts on the whole URL string, so every "32" in it is
                            // changed, not only the size part.
                            string modifiedIconUrl = iconUrl.TryReplace("32", "64");
                            iconUrl = modifiedIconUrl;
                        }

                        // Iterate over colors to find the background color to the image:
                        Color tabColor = Setting.Instance.defaultTabBackgroundColor;
                        // With the custom theme, the first colors entry is taken whatever its
                        // theme. Otherwise the first entry whose theme matches the chosen icon's
                        // theme is used. Color.FromHex parses the value.
                        if (colorStringId.Length > 0) {
                            IEnumerable<XElement> colors = tab.Descendants(sforceNs + "colors");
                            foreach (XElement colorChoice in colors) {
                                string colorTheme = colorChoice.Element(sforceNs + "theme").Value;
                                if (colorStringId == "custom" || colorTheme == colorStringId) {
                                    string color = colorChoice.Element(sforceNs + "color").Value;
                                    tabColor = Color.FromHex(color);
                                    break;
                                }
                            }
                        }

                        TabItem item = new TabItem {
                            name = name,
                            labelText = tabLabel,
                            testLabelText = tabLabel,
                            sobjectType = sobjectName,
                            backgroundColor = tabColor,
                            contentDocumentIndex = -1
                        };
                        // new Uri throws here on a malformed URL. Unlike BuildTabItemList, there
                        // is no catch, so parsing of the whole response stops.
                        if (url.Length > 0) {
                            Uri linkUri = new Uri(url);
                            item.link = linkUri;
                        }

                        if (iconUrl.Length > 0) {
                            Uri targetIconUrl = new Uri(iconUrl);
                            item.iconUrl = targetIconUrl;
                        }

                        // Add this row's TabItem to the tab list:
                        tabList.Add(item);
                    }

                    // Add this list to the dictionary, under the requested app's name:
                    _tabDictDict[label] = tabList;
                }

            }

            // If we're online, let's update the (cacheable) tab item images:
            if (NetworkUtil.HasConnectivity()) {
                DownloadAllTabImages();
            }
        }

        /// <summary>
        /// Primary builder: queries the configured apps and then each app's tabs. Both _appList and
        /// _tabDictDict are keyed by DeveloperName, and _appList maps it to the display Label. It
        /// returns early if apps were already parsed or the query returned none. Afterwards it
        /// starts icon downloads when the device is online.
        /// </summary>
        private void BuildTabItemList() {
            // Don't re-build if we've already got things parsed:
            if (_appList.Count > 0) {
                return;
            }
            var conf = Confsub();
            ErrorContainer errorContainer = new ErrorContainer();
            SObjectDataList appList = new SObjectDataList();
            // errorContainer is shared by both queries and never inspected. A failed query shows
            // up only as an empty row list.
            conf.getApps(errorContainer, appList);
            if (appList.Count == 0) {
                return;
            }

            // Make sure nobody else is using the tab list while we're building it:
            lock (_tabLock) {
                // Parse the SObject Row cursor
                foreach (SObjectData row in appList) {
                    string rowLabel;
                    // Assigning by key means a repeated DeveloperName replaces the earlier label
                    // and tab list. It keeps its first position in the ordered dictionary.
                    row.getField("Label", out rowLabel);
                    string rowDevName;
                    row.getField("DeveloperName", out rowDevName);

                    // This is a new app, keep track of it:
                    _appList[rowDevName] = rowLabel;


                    // Now fetch the child tabs for this app:
                    SObjectDataList tabList = new SObjectDataList();
                    // The session's SObject types are passed along with each app name to the tab
                    // query.
                    conf.getAppTabs(errorContainer, tabList, rowDevName, Sfsub().getSObjectTypes());

                    // Add this app's tabs to our tab dictionary:
                    List<TabItem> thisAppsTabList = new List<TabItem>();

                    // Parse the SObject Row cursor
                    foreach (SObjectData tab in tabList) {
                        string name;
                        tab.getField("Name", out name);
                        string tabLabel;
                        tab.getField("Label", out tabLabel);
                        string sobjectName;
                        tab.getField("SobjectName", out sobjectName);
                        string url;
                        tab.getField("Url", out url);
                        string iconUrl;
                        tab.getField("IconUrl", out iconUrl);
                        string colorString;
                        tab.getField("Color", out colorString);

                        // An empty Color field falls back to the default tab background. A
                        // non-empty value is parsed by Color.FromHex.
                        Color tabColor = colorString.Length > 0 ? Color.FromHex(colorString) : Setting.Instance.defaultTabBackgroundColor;

                        TabItem item = new TabItem {
                            name = name,
                            labelText = tabLabel,
                            testLabelText = tabLabel,
                            sobjectType = sobjectName,
                            backgroundColor = tabColor,
                            contentDocumentIndex = -1
                        };

                        // A URL that fails to parse is logged and the tab is kept without a link.
                        // Icon URLs below get the same treatment.
                        if (url.Length > 0) {
                            try {
                                Uri linkUri = new Uri(url);
                                item.link = linkUri;

                            } catch (Exception e) {
                                log.Error("Failure to parse tab URI "+url+" : "+e.Message);
                            }
                        }

                        if (iconUrl.Length > 0) {
                            try {
                                Uri targetIconUrl = new Uri(iconUrl);
                                item.iconUrl = targetIconUrl;
                            } catch (Exception e) {
                                log.Error("Failure to parse icon URI " + iconUrl + " : " + e.Message);
                            }
                        }

                        // Add this row's TabItem to the tab list:
                        thisAppsTabList.Add(item);
                    }

                    // Add this list to the dictionary, under the requested app's name:
                    _tabDictDict[rowDevName] = thisAppsTabList;
                }

            }

            // If we're online, let's update the (cacheable) tab item images:
            if (NetworkUtil.HasConnectivity()) {
                DownloadAllTabImages();
            }
        }

        /// <summary>
        /// Queues every distinct tab icon URL that maps to a local cache path, then downloads the
        /// queue on one background task, one image at a time. It runs at most once per instance,
        /// and only after some app data exists. Callers do not wait for the downloads to finish.
        /// </summary>
        private void DownloadAllTabImages() {
            // The flag is cleared only after this check passes, so a call made while _appList is
            // still empty does not use up the single run.
            if (_appList.Count == 0 || !_shouldDownloadTabImages) {
                return;
            }

            // See that we don't early-bird call this func again:
            _shouldDownloadTabImages = false;

            // Decide what images are new and need to be downloaded ...

            foreach(KeyValuePair<string, string> keyValue in _appList) {
                // Indexing _tabDictDict by every _appList key relies on both builders adding the
                // two entries together. A missing key would throw KeyNotFoundException.
                string key = keyValue.Key;
                List<TabItem> items = _tabDictDict[key];
                foreach(TabItem item in items) {
                    // Ignore tabs with no icon url
                    if (item.iconUrl == null) {
                        continue;
                    }

                    // Ignore pending images we're already tracking:
                    if (!_pendingImageUrlDict.ContainsKey(item.iconUrl)) {
                        // See if we have the image, and toss if it's local but too large to be useful:
                        string localIconFilename = FileUtil.TabImageLocalPathSync(item);
                        if (localIconFilename == null || localIconFilename.Length == 0) {
                            continue;
                        }
                        _pendingImageUrlDict[item.iconUrl] = localIconFilename;
                    }

                    // Runs for every tab with an icon URL that is already queued or was just
                    // queued. It records icon types even if no download happens.
                    SetIconPropertyIfObjectHasCustomIcon(item);
                }
            }

            // Download all our pending images in the background:
            var pendingKeys = new List<Uri>(_pendingImageUrlDict.Keys);
            // pendingKeys is a copy, so entries removed from _pendingImageUrlDict by finished
            // downloads do not break this loop's enumeration.
            if (pendingKeys.Count > 0) {
                // The task is not awaited, so callers continue at once. Each URL is awaited in
                // turn, so downloads never overlap.
                Task.Run(async () => {
                    foreach (Uri url in pendingKeys) {
                        string localURL = _pendingImageUrlDict[url];
                        await DownloadTabImage(url, localURL);
                    }
                });
            }
        }

        /// <summary>
        /// For icon file names starting with "custom", stores the part before the first underscore,
        /// passed through Hlp.Capitalize, as a local setting named
        /// &lt;SLDSIconTypeString&gt;.&lt;sobjectType&gt;. For "custom57_120.png" the part used is
        /// "custom57". Names without an underscore, or tabs with no sobjectType, store nothing.
        /// </summary>
        private void SetIconPropertyIfObjectHasCustomIcon(TabItem ti) {
            string localImageFilename = Path.GetFileName(ti.iconUrl.LocalPath);
            if (!localImageFilename.StartsWith("custom")) {
                return;
            }
            int underscoreIdx = localImageFilename.IndexOf("_");
            if (underscoreIdx > -1 && ti.sobjectType != null) {
                string iconTypePrefix = Hlp.Capitalize(localImageFilename.Substring(0, underscoreIdx));
                Setting.Instance.SetLocalProperty(Setting.SLDSIconTypeString + "." + ti.sobjectType, iconTypePrefix);
            }
        }

        /// <summary>
        /// Downloads one icon into the user tab cache directory, replacing any existing file of
        /// that name. On success it updates matching tabs and then drops the URL from the pending
        /// map. A failed download or a write exception returns early, which leaves the URL pending
        /// and the tabs unchanged. Reloading must happen before removal, because the reload reads
        /// the local path from the pending map.
        /// </summary>
        private async Task DownloadTabImage(Uri imageUrl, string localPath) {
            using (Stream response = await Hlp.DownloadAsStream(imageUrl.AbsoluteUri)) {
                // A null stream is treated as a failed download.
                if (response == null) {
                    log.Warn("download failed, url: " + imageUrl.AbsolutePath + ", file: " + localPath);
                    return;
                }
                // Only the file-name part of the queued local path is used; the directory comes
                // from the user tab cache folder.
                IPulsarFolder parent = await FileUtil.GetUserTabCacheDirectory();
                string filename = Path.GetFileName(localPath);
                try {
                    // A null result is only logged as a warning. Execution still reaches the tab
                    // update below, unlike the exception path.
                    var pulsarFile = await parent.CreateFileAsync(filename, CollisionOption.ReplaceExisting, response);
                    if (pulsarFile != null) {
                        log.Debug("Downloaded tab image file (" + filename + ")");
                    }
                    else {
                        log.Warn("App tab image file creation failed: (" + filename + ")");
                    }
                } catch (Exception e) {
                    // An exception returns before the lock, so no tab is updated and the URL stays
                    // in _pendingImageUrlDict.
                    log.Warn("Error downloading tab image file (" + filename + "):  " + e.Message);
                    return;
                }
            }

            // Now that we've finished an image download, make sure we're not editing our tab list
            // while doing the update:
            lock (_tabLock) {
                // Replace any image items with the local filename / URL, and download any missing
                // icons we need:
                ReloadTabImageIfNecessary(imageUrl);
            
                // Now that the object is downloaded and pointed to by TabItem.imagePath, remove it from the pending list:
                _pendingImageUrlDict.Remove(imageUrl);
            }
        }

        /// <summary>
        /// Caller must hold _tabLock and must not yet have removed imageUrl from
        /// _pendingImageUrlDict. Each tab whose icon URL equals imageUrl gets imagePath set to the
        /// local path recorded for that URL, and the reload callback is fired. Tabs sharing one URL
        /// across apps are all updated.
        /// </summary>
        private void ReloadTabImageIfNecessary(Uri imageUrl) {
            Dictionary<string, List<TabItem>> allItemsReplacement = new Dictionary<string, List<TabItem>>();

            foreach (string key in _tabDictDict.Keys) {
                List<TabItem> items = _tabDictDict[key];
                foreach (TabItem item in items) {
                    // System.Uri overloads ==, so this compares URI values rather than object
                    // references.
                    if (item.iconUrl == imageUrl) {
                        item.imagePath = LocalImagePathForIconUrl(item.iconUrl);

                        // The callback is optional and runs on the background download task, not
                        // on the UI thread.
                        _tabImageReloadFunc?.Invoke(item);
                    }
                }
                allItemsReplacement[key] = items;
            }
            // Don't know why we have to reassign, but we do:
            _tabDictDict = allItemsReplacement;
        }

        /// <summary>
        /// Returns null for a null URL or for a URL that is not pending. TryGetValue leaves retval
        /// null when the key is absent.
        /// </summary>
        private string LocalImagePathForIconUrl(Uri iconUrl) {
            if (iconUrl == null) {
                return null;
            }
            string retval;
            _pendingImageUrlDict.TryGetValue(iconUrl, out retval);
            return retval;
        }

        /// <summary>
        /// The view model is created on a thread-pool thread, while the page itself is created in a
        /// main-thread callback. Task.Run unwraps the inner Task returned by the lambda, so the
        /// returned task completes only once the page exists.
        /// </summary>
        public Task<ObjectListPage> ListPageForSObjectType(string sobjectType) {
            return Task.Run(() => {
                // This has to occur within a main thread callback because we're building out new ObjectListPage with a
                // new ViewModel, and the AlphaList plugin's property change methods suffer a crash if the ViewModel is built
                // off the main thread. 
                ObjectListPageViewModel olpvm = new ObjectListPageViewModel(sobjectType);
                TaskCompletionSource<ObjectListPage> tcs = new TaskCompletionSource<ObjectListPage>();
                Device.BeginInvokeOnMainThread(() => {
                    var retval = new ObjectListPage(olpvm, showNavigationBar: true);
                    tcs.SetResult(retval);
                });
                // Returns the completion source's task rather than a page, so the outer Task.Run
                // waits for the main-thread callback to call SetResult.
                return tcs.Task;
            });
        }

        /// <summary>
        /// Resolves the view model and page from the IoC container synchronously, then wraps the
        /// page in a completed Task.
        /// </summary>
        public Task<NewObjectListPage> NewListPageForSObjectType(string sobjectType)
        {
            var resolver = IoCHelper.Container.Resolve<IViewAndViewModelResolver>();

            // Item2 of the resolved pair is the page. The view model is created and passed in by
            // the resolver.
            var x = resolver.ResolveViewModelAndPage<NewObjectListViewModel, string>(sobjectType);
            var obj = x.Item2;

            // The as cast returns null if the resolved page is not a NewObjectListPage.
            return Task.FromResult(obj as NewObjectListPage);
        }


        /// <summary>
        /// Maps app key to that app's tabs. The key is the DeveloperName from BuildTabItemList or
        /// the label from ParseTabsFromXml. Rebuilt under _tabLock by the builders and by each
        /// finished download.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, List<TabItem>> _tabDictDict;
        /// <summary>
        /// Selected app key. ParseTabsFromXml sets it from the selected flag; buildTabArray resets
        /// it on every call.
        /// </summary>
        private string _currentAppName;
        /// <summary>
        /// Ordered app key to label map. Any entry here stops both builders from running again.
        /// </summary>
        private OrderedDictionary<string, string> _appList;
        /// <summary>
        /// Serializes tab construction against background icon updates, which rewrite imagePath and
        /// replace _tabDictDict.
        /// </summary>
        private readonly object _tabLock = new object();
        /// <summary>
        /// Tabs returned by the last buildTabArray call. A null value tells buildTabArray that data
        /// has not been built yet.
        /// </summary>
        private List<TabItem> _tabList;
        /// <summary>
        /// One-shot flag: DownloadAllTabImages clears it the first time it gets past its checks.
        /// </summary>
        private bool _shouldDownloadTabImages;
        /// <summary>
        /// Icon URL to local cache path for images queued or still downloading. An entry is removed
        /// only after a successful save and tab update.
        /// </summary>
        private Dictionary<Uri, string> _pendingImageUrlDict;
        /// <summary>
        /// Optional callback set through SetReloadFunc and invoked from ReloadTabImageIfNecessary.
        /// </summary>
        private ReloadTabImageFunc _tabImageReloadFunc;
    }
}
