/*
 * Defines the app's configuration key names and turns raw setting strings into typed answers for
 * the UI, layout and sync code. A single Setting object, reached through Instance, sends every
 * read to the current session's configuration subsystem. Normal setting reads use ConfSub.
 * Defaults, device-local properties, the test-user flag and key listing use
 * ConfSubMaybeUnprepared, which can be used before the cache is prepared.
 * setupConfigurationDefaults must run while that subsystem is still unprepared, because it refuses
 * once the cache is prepared. Most helpers build keys from an object type, a record type developer
 * name or a document id, try them from most to least specific, and split delimited strings into
 * sets, lists or dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Garnovia;
using Newtonsoft.Json;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Navigation;
using xpulsar.Util;
using Xamarin.Forms;

using static Resources.AppResources;
using static Garnovia.sftool;

namespace xpulsar
{
    /// <summary>
    /// Implements ISetting as a process-wide singleton. Its only instance state is the font-size
    /// properties near the end of the class. Everything else is either a constant or is read from
    /// App.currentSession on every call, so a new session is picked up without recreating this
    /// object.
    /// </summary>
    public class Setting : ISetting
    {
        /// <summary>
        /// Private, so the only instance is the one that Instance creates.
        /// </summary>
        private Setting()
        {
        }

        private static Setting _instance;
        /// <summary>
        /// Created on first access through ??. It is typed as ISetting, so callers see only the
        /// interface. Several methods below call back through Instance instead of this; both reach
        /// the same object.
        /// </summary>
        public static ISetting Instance => _instance ?? (_instance = new Setting());


        /// <summary>
        /// Characters treated as blank when trimming values. GetOfflineUrlFields trims each
        /// colon-separated part with this array.
        /// </summary>
        public static readonly char[] WhitespaceAndNewlineCharArray = new char[]
        {
            ' ',
            '\t',
            '\r',
            '\n',
        };

        /// <summary>
        /// The same four characters followed by ';' and ','. This depends on
        /// WhitespaceAndNewlineCharArray being declared above it. Static field initialisers run in
        /// text order, so if this field were moved above it, Concat would receive null and type
        /// initialisation would throw.
        /// </summary>
        public static readonly char[] WhitespaceNewlineSemiCommaArray =
            WhitespaceAndNewlineCharArray.Concat(new char[]
            {
                ';',
                ',',
            }).ToArray();

        /// <summary>
        /// Read-only list holding a copy of the same four characters.
        /// BarcodeScannerTargetsForReferenceTable turns it back into an array for Trim. Like the
        /// array above, it must stay declared after WhitespaceAndNewlineCharArray.
        /// </summary>
        public static readonly IReadOnlyList<char> WhitespaceAndNewlineCharSet = new List<char>(WhitespaceAndNewlineCharArray);

        /// <summary>
        /// Identifiers for home-screen buttons. setupConfigurationDefaults joins five of them with
        /// commas to form the default home button order.
        /// </summary>
        public static readonly string kPulsarHomeButtonUserImage       = "user";
        public static readonly string kPulsarHomeButtonPipeline        = "pipeline";
        public static readonly string kPulsarHomeButtonCalendar        = "calendar";
        public static readonly string kPulsarHomeButtonTasks           = "tasks";
        public static readonly string kPulsarHomeButtonMyDay           = "myday";
        public static readonly string kPulsarHomeButtonDocuments       = "documents";
        public static readonly string kPulsarHomeButtonContentLibraryTabs = "contentLibraryTabs";
        public static readonly string kPulsarHomeButtonAppTabs         = "appTabs";
        public static readonly string kPulsarHomeButtonEvents          = "events";

        public static readonly string kPulsarLocalPropertyUserInfoSent = "pulsar.userInfo.sent";
        public static readonly string kPulsarLocalPropertyShowDeviceEvents = "pulsar.calendar.showDeviceEvents"; // ios only

        public static readonly string kPulsarSettingCalendarDayViewDragDropObjects = "pulsar.calendar.dayView.dragDropObjects";
        public static readonly string kPulsarSettingCalendarDayViewDragDropDefaultEventRecordType = "pulsar.calendar.dayView.dragDropDefaultEventRecordType";
        /// <summary>
        /// The colour, field and valuesToColors keys are read together by
        /// GetEventColorPulsarSettings: a default event colour, the Event field to colour by, and a
        /// map from that field's values to colours.
        /// </summary>
        public static readonly string kPulsarSettingSalesforceEventColor = "pulsar.event.sfcolor";
        public static readonly string kPulsarSettingSalesforceEventColorField = "pulsar.event.sfcolor.field";
        public static readonly string kPulsarSettingSalesforceEventColorValues = "pulsar.event.sfcolor.valuesToColors";

        /// <summary>
        /// Per-object list filter keys follow the form pulsar.&lt;object&gt;.toplevellist.filters.
        /// setupConfigurationDefaults gives lead, account, contact, opportunity and task each a
        /// default field list.
        /// </summary>
        public static readonly string kPulsarSettingCalendarDefaultEventLength = "pulsar.calendar.defaultEventLength";
        public static readonly string kPulsarSettingCalendarDisplayFieldNames = "pulsar.calendar.event.displayFieldNames";
        public static readonly string kPulsarSettingListViewLeadFilterByFields = "pulsar.lead.toplevellist.filters";
        public static readonly string kPulsarSettingListViewAccountFilterByFields = "pulsar.account.toplevellist.filters";
        public static readonly string kPulsarSettingListViewContactFilterByFields = "pulsar.contact.toplevellist.filters";
        public static readonly string kPulsarSettingListViewOpportunityFilterByFields = "pulsar.opportunity.toplevellist.filters";
        public static readonly string kPulsarSettingListViewTaskFilterByFields = "pulsar.task.toplevellist.filters";
        public static readonly string kPulsarSettingListViewHideAddressbookButton = "pulsar.toplevellist.hideAddressbookButton";


        public static readonly string kPulsarSettingEnhancedAttachmentModeEnabled = "pulsar.attachment.enableEnhancedMode";
        /// <summary>
        /// GetAttachmentCreateOptions lowercases this value and splits it on ';' and ','. When the
        /// key is missing it offers camera, photo library and file system.
        /// </summary>
        public static readonly string kPulsarSettingAttachmentOptions = "pulsar.attachment.createOptions"; // hyphen separated list: library-photos, camera, stored-files
        /// <summary>
        /// AttachmentMaxSidePixels and AttachmentImageQuality set their result to -1 before looking
        /// up these keys.
        /// </summary>
        public static readonly string kPulsarSettingAttachmentMaxSidePixels = "pulsar.attachment.maxSidePixels";
        public static readonly string kPulsarSettingAttachmentThumbnailMaxSidePixels = "pulsar.attachment.thumbnailMaxSidePixels";
        public static readonly string kPulsarSettingAttachmentImageQuality = "pulsar.attachment.imageQuality";
        public static readonly string kPulsarSettingAttachmentDefaultFileName = "pulsar.attachmentDefaultFileName";
        /// <summary>
        /// GetFormattedSetting fills {0} with an object key such as 'Account.Retail', producing
        /// pulsar.Account.Retail.attachmentDefaultFileName. kPulsarSettingAttachmentDefaultFileName
        /// above is the global fallback read when no formatted key has a value.
        /// </summary>
        public static readonly string kPulsarSettingAttachmentDefaultFileNameTemplate = "pulsar.{0}.attachmentDefaultFileName";

        public static readonly string kPulsarSettingHomeStatusBarLightContent = "pulsar.home.enablewhitestatusbar"; // boolean for light status bar on iOS, warning: enabling this will require app restart before changes apply during testing on iOS

        public static readonly string kPulsarSettingNavBarStatusBarDarkContent = "pulsar.navigationbar.enabledarkstatusbar";

        public static readonly string kPulsarSettingDoNotEncryptDB    = "pulsar.donotencrypt";
        public static readonly string kPulsarSettingDatePickerMinuteInterval    = "pulsar.date.minuteinterval";
        public static readonly string kPulsarSettingAllowJailbreak    = "pulsar.allowjailbreak";
        public static readonly string kPulsarSettingAppIdleTimeoutMinutes    = "pulsar.applicationIdleTimeoutLimit";
        public static readonly string kPulsarSettingSessionTimeLimitDays    = "pulsar.session.limitdays";
        public static readonly string kPulsarSettingAppVersionMinimum = "pulsar.appVersion.minimum.android";
        public static readonly string kPulsarSettingBlockedDevices    = "pulsar.blockedDeviceModels"; // model names separated with semi-colon
        public static readonly string kPulsarSettingBlockedUsers      = "pulsar.blockedUserNames";    // usernames separated with semi-colon

        public static readonly string kPulsarSettingHomeWebContent = "pulsar.home.webContent";
        public static readonly string kPulsarSettingCustomTabs = "pulsar.home.customTabs";

        public static readonly string kPulsarSettingHomeDefaultApp = "pulsar.home.defaultApp";

        public static readonly string kPulsarSettingCommunityTabs = "pulsar.home.communityTabs";

        /// <summary>
        /// The value is a comma-separated list of Label:Override pairs, consumed by
        /// LabelOverrideForTabLabel.
        /// </summary>
        public static readonly string kPulsarSettingLabelOverride = "pulsar.home.labeloverride";

        public static readonly string kPulsarSettingHomeDaysLeftTextHidden = "pulsar.home.hideDaysLeftLabel";
        public static readonly string kPulsarSettingHomeLeadButtonEnabled = "pulsar.home.leadButtonEnabled";
        public static readonly string kPulsarSettingHomeBackgroundImage = "pulsar.home.backgroundImage";
        public static readonly string kPulsarSettingHomeBackgroundImageAndroid = "pulsar.home.backgroundImage.Android";
        public static readonly string kPulsarSettingHomeBackgroundImageWindows = "pulsar.home.backgroundImage.Windows";
        public static readonly string kPulsarSettingHomeLogoImage = "pulsar.home.logoImage";
        public static readonly string kPulsarSettingHomeLogoImageHighRes = "pulsar.home.logoImageHighRes";
        /// <summary>
        /// GetHomePageToolbarLogoImage adds a tap action that opens this value as a URL, but only
        /// when a logo image exists.
        /// </summary>
        public static readonly string kPulsarSettingHomeLogoAction = "pulsar.home.logoAction";
        public static readonly string kPulsarSettingHomeLogoSafariAction = "pulsar.home.enableLogoSafariAction"; // DEPRECATED
        /// <summary>
        /// setupConfigurationDefaults sets this to the grey '215,215,215', using the same
        /// comma-separated R,G,B form as the navigation colours.
        /// </summary>
        public static readonly string kPulsarSettingHomeToolbarColor = "pulsar.home.toolbar.color";
        public static readonly string kPulsarSettingHomeToolbarEnableappBrowser = "pulsar.home.toolbar.enableAppBrowser";
        public static readonly string kPulsarSettingHomeLabelColor = "pulsar.home.labelColor";
        public static readonly string kPulsarSettingHomeEnableGlobalSearch = "pulsar.home.enableGlobalSearch";
        public static readonly string kPulsarSettingEnableOnlineSearch = "pulsar.search.enableOnlineSearchOption";

        //DisplayOptions
        public static readonly string kPulsarSettingLayoutLabelTextColor = "pulsar.layout.labelTextColor";
        public static readonly string kPulsarSettingLayoutMainTextColor = "pulsar.layout.mainTextColor";
        public static readonly string kPulsarSettingLayoutSplitMasterTextColor = "pulsar.layout.splitMasterTextColor";
        public static readonly string kPulsarSettingLayoutSplitMasterHighlightedTextColor = "pulsar.layout.splitMasterHighlightedTextColor";
        public static readonly string kPulsarSettingLayoutSplitMasterBackgroundColor = "pulsar.layout.splitMasterBackgroundColor";
        /// <summary>
        /// setupConfigurationDefaults sets this to '255,255,255'. NavigationTextColor reads it only
        /// when no field-service colour or edit-mode colour has already been chosen.
        /// </summary>
        public static readonly string kPulsarSettingNavigationTitleTextColor = "pulsar.navigation.titleTextColor";
        public static readonly string kPulsarSettingLayoutTitleTextColor = "pulsar.home.titleTextColor"; // DEPRECATED, use kPulsarSettingNavigationTitleTextColor instead
        /// <summary>
        /// EnablePullToRefresh reads this as a set of object types, or as the single word 'all'.
        /// </summary>
        public static readonly string kPulsarSettingLayoutEnablePullToRefresh = "pulsar.layout.enablePullToRefresh";

        public static readonly string kPulsarSettingLoginBackgroundImage = "pulsar.loginPage.backgroundImage";
        public static readonly string kPulsarSettingLoginBackgroundImageAndroid = "pulsar.loginPage.backgroundImage.Android";
        public static readonly string kPulsarSettingLoginBackgroundImageWindows = "pulsar.loginPage.backgroundImage.Windows";

        public static readonly string kPulsarSettingAlwaysSendCrashes = "pulsar.crash.alwaysSendCrashes";

        public static readonly string kPulsarSettingHomeLoadLinks = "pulsar.home.loadlinks";

        public static readonly string kPulsarSettingHomeTopPostitions = "pulsar.home.topPositions"; // Comma-separated string of kPulsarHomeButton... items in order from left to right

        // Comma-separated string of Document Object IDs to display unified on the Content Library home screen button
        public static readonly string kPulsarSettingHomeContentLibraryDocumentIdList = "pulsar.home.contentLibraryTabs";

        public static readonly string kPulsarSettingHomeHideUnsyncedTabs = "pulsar.home.hideUnsyncedTabs";

        public static readonly string kPulsarSettingShowCustomButtons = "pulsar.detail.custombuttons.show"; // set to 'true' to turn on, otherwise they're turned off.

        public static readonly string kPulsarSettingMyDayDefaultScreen = "pulsar.myday.defaultScreen";

        public static readonly string kPulsarSettingAccountListCellFilterFieldsHidden = "pulsar.account.list.cell.filterFields.hidden";
        public static readonly string kPulsarSettingOpportunityPipelineHidden = "pulsar.opportunityList.pipelineHidden";
        public static readonly string kPulsarSettingOpportunityDefaultSortCloseDateAsc = "pulsar.opportunityList.defaultSort.closeDate.ascending";
        public static readonly string kPulsarSettingOpportunityStageFilterHidden = "pulsar.opportunityList.stageFilterHidden";
        public static readonly string kPulsarSettingOpportunityStageHidden = "pulsar.opportunityList.stageHidden";
        public static readonly string kPulsarSettingOpportunityClosedFilterHidden = "pulsar.opportunityList.closedFilterHidden";
        public static readonly string kPulsarSettingOpportunityListCellFilterFieldsHidden = "pulsar.opportunity.list.cell.filterFields.hidden";

        public static readonly string kPulsarSettingLeadDefaultSortAgeAsc = "pulsar.lead.defaultSort.age.ascending";
        public static readonly string kPulsarSettingLeadStatusFilterHidden = "pulsar.lead.statusFilterHidden";
        public static readonly string kPulsarSettingLeadStatusHidden = "pulsar.lead.statusHidden";
        public static readonly string kPulsarSettingLeadAgeFilterHidden = "pulsar.lead.AgeFilterHidden";
        public static readonly string kPulsarSettingLeadListFilterByField = "pulsar.leadList.filterByField1";
        public static readonly string kPulsarSettingLeadListFilterByField2 = "pulsar.leadList.filterByField2";
        public static readonly string kPulsarSettingLeadListCellFilterFieldsHidden = "pulsar.lead.list.cell.filterFields.hidden";

        public static readonly string kPulsarSettingContactListFilterField1 = "pulsar.contact.list.filterField1";
        public static readonly string kPulsarSettingNewContactCopiesAccountPhone = "pulsar.contact.create.copiesAccountPhone";
        public static readonly string kPulsarSettingNewContactCopiesAccountBusinessAddress = "pulsar.contact.create.copiesAccountBusinessAddress";

        public static readonly string kPulsarSettingEnableInitialAutoSync = "pulsar.sync.enableInitialAutoSync"; // determines if autosync should happen after first login
        public static readonly string kPulsarSettingInitialAutoSyncEnabled = "pulsar.sync.initialAutoSyncEnabled"; // read by sync controller after first login and then set to false
        public static readonly string kPulsarSettingAutoSyncEnabled = "pulsar.sync.autoSyncEnabled";
        public static readonly string kPulsarSettingEnableAutoSync = "pulsar.sync.enableAutoSync";
        public static readonly string kPulsarSettingAutoSyncTimeIntervalMinutes = "pulsar.sync.autoSyncIntervalMinutes";

        public static readonly string kPulsarSettingForceOfflinePermanently  = "pulsar.sync.enableForceOfflinePermanently"; // readonly
        public static readonly string kPulsarSettingInitialForceOfflineEnabled = "pulsar.sync.initialForceOfflineEnabled"; // readonly
        public static readonly string kPulsarSettingInitialFilterLimit = "pulsar.sync.initialFilterLimit";

        public static readonly string kPulsarSettingEnableSyncFilterOwnerId = "pulsar.sync.enableFilterOwnerId";   // readonly
        public static readonly string kPulsarSettingSyncFilterOwnerIdEnabled = "pulsar.sync.filterOwnerIdEnabled"; // read by sync controller after first login and then set to false

        /// <summary>
        /// setupConfigurationDefaults gives the max-waves key its default.
        /// </summary>
        public static readonly string kPulsarSettingSyncMaxWaves = "pulsar.sync.maxWaves";
        public static readonly string kPulsarSettingActivitySyncMaxWaves = "pulsar.sync.activityMaxWaves";
        public static readonly string kPulsarSettingObjectSyncMaxWaves = "pulsar.sync.objectHistoryInMonths";

        public static readonly string kPulsarSettingSyncObjects = "pulsar.sync.objects";
        public static readonly string kPulsarSettingSyncRelationshipDirectives = "pulsar.sync.relationship.directives";
        public static readonly string kPulsarSettingSyncObjectsNotFilteredByOwnerId = "pulsar.sync.objectsNotFilteredByOwnerId";

        /// <summary>
        /// cellularAutoSyncEnabled reads this deprecated key first. It reads enable3gautosync only
        /// when this key is missing.
        /// </summary>
        public static readonly string kPulsarSettingAllow3gAutoSync = "pulsar.sync.allow3gautosync"; // DEPRECATED
        public static readonly string kPulsarSettingEnable3gAutoSync = "pulsar.sync.enable3gautosync";

        public static readonly string kPulsarSetting3gOnlineEnabled = "pulsar.sync.3gOnlineEnabled"; // read by conf sub after login to enable cellular online syncs
        public static readonly string kPulsarSettingEnable3gOnline = "pulsar.sync.Enable3gOnline";

        public static readonly string kPulsarSettingEnable3gBase64Sync = "pulsar.sync.enable3gbase64sync";
        public static readonly string kPulsarSettingSyncBase64DownloadEnabledObjects = "pulsar.sync.base64download.enabledObjects"; // comma delimited list of objects to extract base64 images from html fields during base64 downloads

        public static readonly string kPulsarSettingSyncContentLibraryBarrierEnabled = "pulsar.sync.contentLibraryBarrierEnabled"; // read by sync controller after first to only allow syncs to proceed after downloads from the home screen complete

        /// <summary>
        /// GetSyncListViewDisabledObjectTypeList splits this value on ',' and on ';'.
        /// </summary>
        public static readonly string kPulsarSettingSyncListViewsDisabledObjects = "pulsar.sync.listViews.disabledObjects"; // comma delimited list of objects

        /// <summary>
        /// Defaults: the recent view and the all-records view are on, and the reference selector is
        /// off. The matching Is...Enabled getters start from the same values before reading.
        /// </summary>
        public static readonly string kPulsarSettingRecentListViewEnabled = "pulsar.listViews.recentView.enabled";
        public static readonly string kPulsarSettingReferenceListViewSelectorEnabled = "pulsar.listViews.enableReferenceListViewSelector";
        public static readonly string kPulsarSettingAllRecordsListViewAlwaysEnabled = "pulsar.listViews.allRecordsView.alwaysEnabled";

        public static readonly string kPulsarSettingSyncAnalyzeEnabled = "pulsar.sync.analyze.enabled"; // boolean value to control whether confsub automatically runs sfsub analyze operations

        public static readonly string kPulsarSettingShouldForceLayoutSync = "pulsar.sync.enableforcelayoutsync"; // readonly, control sync to delete and resync layouts

        public static readonly string kPulsarSettingEnableSyncInProgressBanner = "pulsar.sync.enableSyncInProgressBanner"; // readonly, control black banner for LUHome.cs

        public static readonly string kPulsarSettingAndroidWebViewAcceleration = "pulsar.webViewAcceleration.android";

        public static readonly string kPulsarSettingLoadHTMLDocumentObjects = "pulsar.layout.loadAsHTML.objects";

        public static readonly string kPulsarSettingSharedActivitiesEnabled = "pulsar.enableSharedActivities";

        // Deprecated as of 3.32
        public static readonly string kPulsarSettingSyncConflictResolvePolicy = "pulsar.sync.conflictResolvePolicy"; // default 'OVERWRITE_ALWAYS'

        public static readonly string kPulsarSettingSyncInactiveLayouts = "pulsar.sync.enableInactiveLayouts";

        public static readonly string kPulsarSettingSyncOneTimeSessionRefreshEnabled = "pulsar.sync.enableOneTimeSessionRefresh";
        public static readonly string kPulsarSettingSyncFromHomeRestriction = "pulsar.sync.enableSyncFromHomeRestriction";
        public static readonly string kPulsarSettingResumeBlockedSyncFromHome = "pulsar.sync.enableResumeBlockedSyncFromHome";
        public static readonly string kPulsarSettingSyncObjectsLastModifiedDateField = "pulsar.sync.objects.lastModifiedDateField";

        public static readonly string kPulsarSettingSyncAnalyzeFrequency = "pulsar.sync.analyze.frequency";

        /// <summary>
        /// serverDeletesShouldCascadeLocalDeletes treats a missing value as true.
        /// </summary>
        public static readonly string kPulsarSettingSyncServerDeletesLocalCascade = "pulsar.sync.serverDeletes.enableLocalCascade"; // readonly

        public static readonly string kPulsarSettingSyncCDLAllowedObjects = "pulsar.sync.cdl.objects"; // comma delimited list of objects
        public static readonly string kPulsarSettingSyncCDDirectSyncEnabled = "pulsar.sync.contentDocument.enableDirectSync"; // allow sync ContentDocumentLink ContentDocument records without latest version

        public static readonly string kPulsarSettingSyncRecordReachabilityObjects = "pulsar.sync.recordReachability.objects"; // comma delimited list of objects for periodic reachability check
        public static readonly string kPulsarSettingSyncRecordReachabilityFrequency = "pulsar.sync.recordReachability.frequency"; // number of syncs between periodic reachability checks, 0 = reachability checking for the sobject will be effectively disabled
        public static readonly string kPulsarSettingSyncRecordReachabilityIntervalDays = "pulsar.sync.recordReachability.intervalDays"; // number of days between periodic reachability checks. 0 = turned off
        public static readonly string kPulsarSettingRunReachabilityOnNextSync = "pulsar.sync.recordReachability.runOnNextSync"; // readonly
        public static readonly string kPulsarSettingSyncRecordReachabilityMaxRecordsInMemory = "pulsar.sync.recordReachability.maxRecordsInMemory"; // readonly

        public static readonly string kPulsarSettingImageFormulaFields = "pulsar.sync.images.richtextimagefields";
        public static readonly string kPulsarSettingImageURLs = "pulsar.sync.images.urls";

        public static readonly string kPulsarSettingEmailSignature = "pulsar.email.defaultsignature";
        public static readonly string kPulsarSettingDocsUnifiedLocalContentView = "pulsar.docs.unifiedLocalContentView";

        public static readonly string kPulsarSettingDocsExpirationThresholdSeconds = "pulsar.docs.expirationThresholdSeconds";
        public static readonly string kPulsarSettingDocsNoshareKeyword = "pulsar.docs.noshareKeyword";
        public static readonly string kPulsarSettingDocsShouldEmailLink = "pulsar.docs.shouldEmailLink";

        /// <summary>
        /// The per-document forms, built by htmlResourceSettingKeysForId, look like
        /// pulsar.docs.&lt;15- or 18-character id&gt;.enableHTMLResources.
        /// </summary>
        public static readonly string kPulsarSettingDocsHTMLResources = "pulsar.docs.enableHTMLResources";  //can be set globally * * *OR* * *  per doc(15 or 18 char doc ids)

        public static readonly string kPulsarSettingDocsHTMLNavigationEnabled = "pulsar.docs.enableHTMLNavigation"; // can be set globally * * *OR* * * per doc(15 or 18 char doc ids)
        /// <summary>
        /// {0} is replaced by an empty string for the global key, or by '.&lt;id&gt;' for the
        /// per-document keys built in CheckGlobalAndDocumentSpecificSetting.
        /// </summary>
        public static readonly string kPulsarSettingDocsHideNavigationTemplate = "pulsar.docs{0}.hideNavigation"; // if navigation is enabled, then hide it - note that if enabled is false then this setting has no effect because navigation will not be on in first place. OVERRIDES "pulsar.docs.enableHTMLNavigation"
        public static readonly string kPulsarSettingDocsHideEntireNavigationBar = "pulsar.docs{0}.hideNavigationBar"; // hides the entire top navigation bar. OVERRIDES pulsar.docs^.enableHTMLNavigation
        public static readonly string kPulsarSettingDocsHideDoneButton = "pulsar.docs.hideDoneButton"; // hides the done button for doc detail screen
        public static readonly string kPulsarSettingDocsHTMLBackButtonConfirmation = "pulsar.docs.backButtonConfirmation";
        public static readonly string kPulsarSettingDocsHTMLLeavePageConfirmation = "pulsar.docs.leavePageConfirmation";  // * * *DEPRECATED: USE denyHTMLLinks  * * *

        public static readonly string kPulsarSettingDevelopmentServerEnabled = "pulsar.developer.enableDevelopmentServer";
        /// <summary>
        /// JSDevelopmentServerEnabledForDocId formats this once with '.&lt;docId&gt;' and once with
        /// an empty string. Each value is a list of usernames separated by ';' or ','.
        /// </summary>
        public static readonly string kPulsarSettingDeveloperUsersTemplate = "pulsar.developer.users{0}";

        public static readonly string kPulsarSettingPasscodeTimeLimit = "pulsar.passcode.timelimit";
        public static readonly string kPulsarSettingPassword = "pulsar.password";

        public static readonly string kPulsarSettingHideAdvanced = "pulsar.settings.hideAdvancedSettings";
        public static readonly string kPulsarSettingHideSocial = "pulsar.hideSocialIcons";
        public static readonly string kPulsarSettingHideEmailSettings = "pulsar.hideEmailSettings";
        public static readonly string kPulsarSettingUseExperimentalFeatures = "pulsar.settings.useExperimentalFeatures";
        public static readonly string kPulsarSettingLogsPassword = "pulsar.logs.password";
        /// <summary>
        /// GetSettingEmails and GetCCSettingEmails split these keys on ',' or ';' to make recipient
        /// lists.
        /// </summary>
        public static readonly string kPulsarSettingLogsEmail = "pulsar.logs.email";
        public static readonly string kPulsarSettingLogsEmailCC = "pulsar.logs.email.cc";

        /// <summary>
        /// DenyObjectCreate and DenyObjectModify read the same key strings, written there as
        /// literals.
        /// </summary>
        public static readonly string kPulsarSettingDenyCreateObjects = "pulsar.denyCreate.objects";
        public static readonly string kPulsarSettingDenyModifyObjects = "pulsar.denyModify.objects";

        public static readonly string kPulsarSettingMainBackgroundImage = "pulsar.mainBackground.image";

        public static readonly string kPulsarSettingShowOnlineStatusButton = "pulsar.enableOnlineStatusForListAndDetail";

        public static readonly string kPulsarSettingAddressBookUpdateEnabled = "pulsar.addressBook.updateEnabled";
        public static readonly string kPulsarSettingLayoutSystemInfoSectionHidden = "pulsar.layout.systemInfoSection.hidden"; // deprecated
        public static readonly string kPulsarSettingHideLeadConvertButton = "pulsar.layout.hideConvertButton";
        public static readonly string kPulsarSettingPipelineStageName = "pulsar.pipeline.StageName";
        public static readonly string kPulsarSettingPipelineAmount = "pulsar.pipeline.Amount";
        public static readonly string kPulsarSettinghideEmailPDFButton = "pulsar.timeline.hideEmailPDFButton";
        public static readonly string kPulsarSettinghideOrgChartEmailPDFButton = "pulsar.orgchart.hideEmailPDFButton";
        public static readonly string kPulsarSettingHideOrgChartButton = "pulsar.layout.hideOrgChartButton";

        /// <summary>
        /// UserIsLicensed returns false unless this key reads as true.
        /// </summary>
        public static readonly string kPulsarSettingIsUserLicensed = "pulsar.user.isLicensed";

        public static readonly string kPulsarSettingSignatureCaptureEnabled = "pulsar.layout.enableSignatureCapture";

        public static readonly string kPulsarSettingBarcodeScannerEnabled = "pulsar.layout.enableBarcodeScanner";

        /// <summary>
        /// setupConfigurationDefaults sets this to PulsarBlueColor's channels as an 'R,G,B' string.
        /// NavigationBarColor falls back to it.
        /// </summary>
        public static readonly string kPulsarSettingNavigationBarColor = "pulsar.navigationBar.color";

        public static readonly string kPulsarSettingHideRelatedObjects = "pulsar.layout.hideRelatedObjects";
        public static readonly string kPulsarSettingRedirectRelatedObject = "pulsar.layout.redirectRelatedObject";
        public static readonly string kPulsarSettingHideAddActivityButton = "pulsar.layout.hideAddActivityButton";
        public static readonly string kPulsarSettingHideViewActivityButton = "pulsar.layout.hideViewActivityButton";

        public static readonly string kPulsarSettingActivityListItems = "pulsar.layout.activityListItems";

        public static readonly string kPulsarSettingHideOrgStructObjections = "pulsar.layout.orgStruct.hideObjectionsField";

        public static readonly string kPulsarSettingDefaultShowRelated = "pulsar.layout.defaultShowRelated";

        /// <summary>
        /// The value lists object types or objectType.RecordTypeDeveloperName entries.
        /// isSingleObjectRefreshEnabled matches them ignoring case.
        /// </summary>
        public static readonly string kPulsarSettingEnableSingleObjectRefresh = "pulsar.layout.enableSingleObjectRefresh";

        public static readonly string kPulsarSettingObjectEditSyncBarrier = "pulsar.layout.objectEditSyncBarrier";

        public static readonly string kPulsarSettingEnableAutoNumberTempData = "pulsar.layout.autoNumberNameFields.enableTempData";

        public static readonly string kPulsarSettingEnableEventRecurrence = "pulsar.activitySetting.enableEventRecurrence";
        public static readonly string kPulsarSettingEnableTaskRecurrence = "pulsar.activitySetting.enableTaskRecurrence";

        public static readonly string kPulsarSettingLayoutDefaultValues = "pulsar.layout.defaultValues";

        /// <summary>
        /// GetRollupFields returns null, not an empty list, when this key is missing or empty.
        /// </summary>
        public static readonly string kPulsarSettingLayoutHiddenFields = "pulsar.layout.hiddenFields";
        public static readonly string kPulsarSettingRollupFields = "pulsar.rollupFields";

        public static readonly string kPulsarSettingValidationRulesEnabled = "pulsar.validation.enableSFDCValidationRules";

        // offline url fields, f1=optional: object name, f2;docid, f3=optional: option subpath (don't include the /, Ex: /Vendors/Section/item.html)
        public static readonly string kPulsarSettingOfflineUrlFields = "pulsar.offlineUrlFields";
        public static readonly string kPulsarSettingFormulaFields = "pulsar.formulaFields";

        public static readonly string kPulsarSettingOpportunityProductChainingEnabled = "pulsar.opportunity.enableProductChaining";

        // Chatter
        public static readonly string kPulsarSettingChatterTrackedChangesHidden = "pulsar.chatter.hideTrackedChanges";
        public static readonly string kPulsarSettingChatterInstallPostEnabled = "pulsar.chatter.enableInstallPost";

        // security
        public static readonly string kPulsarSettingForceTokenValidationEveryLogin = "pulsar.session.forceTokenValidation";  // if true token will be hit with connectivity check after initial login

        public static readonly string kSettingSafeModeEnabled           = "setting.enableSafeMode";         // passcode prompts
        public static readonly string kSettingOnlineEnabled             = "setting.enableOnline";
        public static readonly string kSettingOnlineReadsEnabled        = "setting.enableOnlineReads";
        public static readonly string kSettingOfflineEnabled            = "setting.enableOffline";
        public static readonly string kSettingAutosyncEnabled           = "setting.enableAutosync";
        public static readonly string kSettingFilterByOwnerIdEnabled    = "setting.enableFilterByOwnerId"; // restricts to current user (owner)
        public static readonly string kSettingLastSyncResult            = "setting.lastSyncResult";
        public static readonly string kSettingOfflineWithSyncEnabled    = "setting.enableOfflineWithSync";

        public static readonly string kSettingConfSubInitialSyncSucceeded = "setting.confsub.synced";

        public static readonly string kPulsarSettingTestUsers = "pulsar.test.users"; // for logging purposes
        public static readonly string kPulsarSettingLoggingLevel = "pulsar.logLevel"; // for logging purposes

        public static readonly string kContentSelectorField  = "PULSAR_CONTENT_SELECTOR";  // we search these fields for controlling email attachment inclusion when doc has multiple htmls
        public static readonly string kSignatureField        = "PULSAR_SIGNATURE_BLOCK";  // we search these fields for controlling email body inclusion

        // confsubkeys
        public static readonly string kUserInfoLocale             = "userinfo.locale";
        public static readonly string kUserInfoLanguage           = "userinfo.language";
        public static readonly string kUserInfoCurrencySymbol     = "userinfo.currencySymbol";
        public static readonly string kUserInfoServerUrl          = "userinfo.serverUrl";
        public static readonly string kUserInfoServerName         = "userinfo.serverName";
        public static readonly string kUserProfileId              = "userinfo.profileId";

        // notifs
        public static readonly string NOTIF_ONLINE_STATUS_CHANGED   = "notification.onlineStatusChanged";

        public static readonly string NOTIF_SYNC_UPDATE     = "notification.syncUpdate";
        public static readonly string NOTIF_SYNC_DONE       = "notification.syncDone";
        public static readonly string NOTIF_SYNC_STARTED    = "notification.syncStarted";

        public static readonly string NOTIF_DOC_BADGE_UPDATE = "notification.docBadgeUpdate";
        public static readonly string NOTIF_DOC_DOWNLOAD_UPDATE = "notification.docDownloadUpdate";
        public static readonly string NOTIF_DOC_DOWNLOAD_FINISHED = "notification.docDownloadFinished";
        public static readonly string NOTIF_DOC_DOWNLOAD_ERROR = "notification.docSyncDownloadError";
        public static readonly string NOTIF_DOC_SYNC_FINISHED = "notification.docSyncFinished";

        public static readonly string NOTIF_SESSION_WILL_SHUTDOWN = "notification.sessionWillShutdown";

        // MSP
        public static readonly string MSP_MultiCreateObjectTypeKey = "MSP_MultiCreateObjectTypeKey";
        public static readonly string MSP_MultiSelectObjectTypeKey = "MSP_MultiSelectObjectTypeKey";
        public static readonly string MSP_MultiSelectWhereClauseKey = "MSP_MultiSelectWhereClauseKey";

        public static readonly string MSP_DefaultValuesKey = "MSP_DefaultValuesKey";
        public static readonly string MSP_FieldMappingDictKey = "MSP_FieldMappingDictKey";

        public static readonly string Pricebook2IdFieldName = "Pricebook2Id";
        public static readonly string CurrencyIsoCodeFieldName = "CurrencyIsoCode";

        public static readonly string SLDSIconTypeString = "slds.iconTypeString"; // for label, not actually a setting

        /// <summary>
        /// GetQuickActionPredefinedFields reads predefined fields only when at least one of these
        /// two flags is true.
        /// </summary>
        public static readonly string kPulsarSettingFieldServiceEnabled = "pulsar.sync.enableFieldService";
        public static readonly string kPulsarSettingQuickActionsEnabled = "pulsar.sync.enableQuickActions";
        public static readonly string kPulsarSettingEnableDisplayAfterQuickActionCreate = "pulsar.layout.enableQuickActionCreateDisplay";

        public static readonly string kPulsarSettingSyncExistingFiles = "pulsar.sync.files.enableCheckChanges";

        /// <summary>
        /// GetFSLToolbarItemsVisibleSet parses this into a map. Each key is a lower-cased object
        /// type, optionally followed by '.RecordTypeDeveloperName', and each value is a comma list
        /// of visible toolbar items.
        /// </summary>
        public static readonly string kPulsarSettingFSLToolbarItemsVisible = "pulsar.layout.toolbar.fslVisibleItems";

        public static readonly string kPulsarSettingEnableFlattenedPicklistStyle = "pulsar.layout.enableFlattenedPicklistStyle";

        /// <summary>
        /// Formatted with an object type, e.g. pulsar.Account.filter.pinned. SetPinnedFilter stores
        /// it as a device-local property.
        /// </summary>
        public static readonly string kPulsarFilterPinned = "pulsar.{0}.filter.pinned";

        /// <summary>
        /// Applies the defaults to the session's not-yet-prepared configuration subsystem. Any
        /// exception is reported through LUAssert with its message and then swallowed, so the
        /// caller never sees a failure.
        /// </summary>
        public void setupConfigurationDefaults()
        {
            try
            {
                setupConfigurationDefaults(ConfSubMaybeUnprepared);
            }
            catch (Exception ex)
            {
                ErrorUtil.LUAssert(false, "setupConfigurationDefaults() : " + ex.Message);
            }
        }
        /// <summary>
        /// Returns false when the key is missing, and also when the read throws, after reporting
        /// the exception message through LUAssert. Because the starting value is false, only a
        /// stored true licenses the user.
        /// </summary>
        public bool UserIsLicensed()
        {
            bool retval = false;
            try
            {
                GetBoolSetting(kPulsarSettingIsUserLicensed, ref retval);
            }
            catch (Exception ex)
            {
                ErrorUtil.LUAssert(false, "UserIsLicensed() : " + ex.Message);
            }
            return retval;
        }

        /// <summary>
        /// Registers fallback values for keys that carry no stored value. It works only before the
        /// subsystem's cache is prepared; once prepared it logs a warning and changes nothing, so
        /// it has to run early in session start-up. Each setDefault call pairs one key with a typed
        /// value. String, bool, int and int64 defaults go through separate setters, which match the
        /// typed getters used later.
        /// </summary>
        public void setupConfigurationDefaults(IConfigurationSubsystem confsub)
        {
            // 'default' settings for pulsar behavior

            if (confsub.isCachePrepared())
            {
                // Defaults can only be set while the ConfSub is unprepared.
                log.Warn("Cannot set defaults on prepared ConfSub!");
                return;
            }

            // The Account feed list uses Title as the name field and shows creator, creation date
            // and body as columns.
            confsub.setDefaultSetting("pulsar.AccountFeed.topLevelList.nameField", "Title");
            confsub.setDefaultSetting("pulsar.AccountFeed.topLevelList.fields", "CreatedById,CreatedDate,Body");

            // The localized resource's {0} is filled with a fixed string that contains an HTML
            // <br>, so the default signature contains HTML markup.
            string defaultEmailSignature = String.Format(Resources.AppResources.EmailDialog_EmailDialog_Sent_by__0__, "Pulsar for Salesforce.<br>https://www.vendor.example");
            confsub.setDefaultSetting(kPulsarSettingEmailSignature, defaultEmailSignature);

            confsub.setDefaultBoolSetting(kPulsarSettingHomeEnableGlobalSearch, true);

            // The limit is stored as a string of the form 'default : <n>', where n is the sftool
            // first-sync constant cast to int, not as an int setting. GetInitialSyncRecordLimits
            // returns this string without parsing it.
            string defaultStaticDataLimit = $"default : {(int)sftool.SYNC_WAVE_FIRST_SYNC_LIMIT}";
            confsub.setDefaultSetting(kPulsarSettingInitialFilterLimit, defaultStaticDataLimit);

            // isReleaseBuild returns true, so the SYNC_WAVE_MAX_WAVES constant becomes the
            // default. The literal 3 would apply only if that method returned false.
            int defaultSyncWaves = isReleaseBuild() ? (int) sftool.SYNC_WAVE_MAX_WAVES : 3;
            confsub.setDefaultIntSetting(kPulsarSettingSyncMaxWaves, defaultSyncWaves);

            confsub.setDefaultBoolSetting(kPulsarSettingSyncContentLibraryBarrierEnabled, false);

            confsub.setDefaultBoolSetting(kPulsarSettingSyncAnalyzeEnabled, true);
            // The analyze frequency and the reachability frequency both come from sftool constants
            // cast to int.
            confsub.setDefaultIntSetting(kPulsarSettingSyncAnalyzeFrequency, (int)sftool.SYNC_ANALYZE_FREQUENCY);

            confsub.setDefaultIntSetting(kPulsarSettingSyncRecordReachabilityFrequency, (int)sftool.SYNC_RECORD_REACHABILITY_FREQUENCY);

            confsub.setDefaultBoolSetting(kPulsarSettingHomeLeadButtonEnabled, true);

            confsub.setDefaultBoolSetting(kPulsarSettingHomeDaysLeftTextHidden, false);

            // Evaluates to 'user,pipeline,calendar,tasks,documents', ordered left to right. The
            // myday, events and tab buttons are not part of the default.
            string defaultTopLevelPositions = $"{kPulsarHomeButtonUserImage}," +
                                              $"{kPulsarHomeButtonPipeline}," +
                                              $"{kPulsarHomeButtonCalendar}," +
                                              $"{kPulsarHomeButtonTasks}," +
                                              $"{kPulsarHomeButtonDocuments}";

            confsub.setDefaultSetting(kPulsarSettingHomeTopPostitions, defaultTopLevelPositions);

            confsub.setDefaultBoolSetting(kPulsarSettingHomeHideUnsyncedTabs, false);

            confsub.setDefaultSetting(kPulsarSettingListViewAccountFilterByFields, "Type");

            confsub.setDefaultBoolSetting(kPulsarSettingAccountListCellFilterFieldsHidden, true);

            confsub.setDefaultSetting(kPulsarSettingListViewContactFilterByFields, "AccountId");
            confsub.setDefaultSetting(kPulsarSettingContactListFilterField1, "AccountId");

            confsub.setDefaultBoolSetting(kPulsarSettingNewContactCopiesAccountPhone, true);

            confsub.setDefaultBoolSetting(kPulsarSettingNewContactCopiesAccountBusinessAddress, true);

            // A fieldFilters value names a reference field, then a condition in parentheses,
            // ending with ';'. Here ReportsToId choices are limited to contacts with the same
            // AccountId as this contact and a different Id, so a contact cannot report to itself.
            confsub.setDefaultSetting("pulsar.Contact.fieldFilters",
                                      "ReportsToId=(AccountId=AccountId AND Id<>Id);");

            // A script-style where clause. Two SetVar steps capture the record's Id and AccountId.
            // SetResult then emits a clause in which each %%Var%% is replaced, giving for example
            // AccountId = '<account id>' AND Id <> '<contact id>'. Steps inside the DEFAULT block
            // are separated by '|'.
            confsub.setDefaultSetting("pulsar.Contact.Default.ReportsToId.whereClause",
                                      @"DEFAULT
                {
                Action=SetVar;
                VarName=ContactId;
                VarValue=Id;
                |
                Action=SetVar;
                VarName=ContactAccountId;
                VarValue=AccountId;
                |
                Action=SetResult;
                Result=AccountId = '%%ContactAccountId%%' AND Id <> '%%ContactId%%';
                }");

            // Opportunities filter by account and stage. The booleans below show the pipeline,
            // stage and closed filters, sort by close date ascending, and hide filter fields in
            // list cells.
            confsub.setDefaultSetting(kPulsarSettingListViewOpportunityFilterByFields, "AccountId,StageName");

            confsub.setDefaultBoolSetting(kPulsarSettingOpportunityPipelineHidden, false);
            confsub.setDefaultBoolSetting(kPulsarSettingOpportunityDefaultSortCloseDateAsc, true);
            confsub.setDefaultBoolSetting(kPulsarSettingOpportunityStageFilterHidden, false);
            confsub.setDefaultBoolSetting(kPulsarSettingOpportunityStageHidden, false);
            confsub.setDefaultBoolSetting(kPulsarSettingOpportunityClosedFilterHidden, false);
            confsub.setDefaultBoolSetting(kPulsarSettingOpportunityListCellFilterFieldsHidden, true);

            confsub.setDefaultBoolSetting(kPulsarSettingOpportunityProductChainingEnabled, false);

            // Contact roles may only pick contacts from the opportunity's account. The filter
            // reaches that account through OpportunityId.AccountId and the script below reaches it
            // through Opportunity.AccountId.
            confsub.setDefaultSetting("pulsar.OpportunityContactRole.fieldFilters",
                                      "ContactId=(AccountId=OpportunityId.AccountId);");

            confsub.setDefaultSetting("pulsar.OpportunityContactRole.Default.ContactId.whereClause",
                                      @"DEFAULT
                {
                Action=SetVar;
                VarName=AccountId;
                VarValue=Opportunity.AccountId;
                |
                Action=SetResult;
                Result=AccountId = '%%AccountId%%';
                }");

            // multiCreate lists the columns for bulk-created line items. In multiSelect, the first
            // line names the object to choose from and each later line is a Field=Field pair.
            confsub.setDefaultSetting("pulsar.OpportunityLineItem.multiCreate", "PricebookEntry.Product2Id, Quantity, UnitPrice, ServiceDate, Description");
            confsub.setDefaultSetting("pulsar.OpportunityLineItem.multiSelect",
                                      @"PricebookEntry
                               Product2Id=Product2Id
                               PricebookEntryId=Id
                               CurrencyIsoCode=CurrencyIsoCode
                               UnitPrice=UnitPrice
                               ListPrice=UnitPrice");

            // Price book entries are listed only when the entry is active and its price book is
            // active. The subquery counts matching active Pricebook2 rows, and that count must be
            // above zero.
            confsub.setDefaultSetting("pulsar.PricebookEntry.topLevelList.fields", "Name,ProductCode,UnitPrice,Pricebook2Id");

            confsub.setDefaultSetting("pulsar.PricebookEntry.toplevellist.filters", "Pricebook2Id");
            confsub.setDefaultSetting("pulsar.PricebookEntry.toplevellist.filters.whereclause", "Pricebook2Id : IsActive='TRUE'");
            confsub.setDefaultSetting("pulsar.PricebookEntry.toplevellist.whereclause", "IsActive='TRUE' AND ((Select COUNT() FROM Pricebook2 WHERE PricebookEntry.Pricebook2Id=Pricebook2.Id AND Pricebook2.IsActive='TRUE') > 0)");

            // Quote line items use the same PricebookEntry picker. Their multiCreate columns
            // include Discount and do not include ServiceDate or Description.
            confsub.setDefaultSetting("pulsar.QuoteLineItem.multiCreate", "PricebookEntry.Product2Id, UnitPrice, Quantity, Discount");
            confsub.setDefaultSetting("pulsar.QuoteLineItem.multiSelect",
                                      @"PricebookEntry
                               Product2Id=Product2Id
                               PricebookEntryId=Id
                               CurrencyIsoCode=CurrencyIsoCode
                               UnitPrice=UnitPrice
                               ListPrice=UnitPrice");

            // Leads use Company and Status both as the list filter set and as the two single
            // filter fields.
            confsub.setDefaultSetting(kPulsarSettingListViewLeadFilterByFields, "Company,Status");
            confsub.setDefaultSetting(kPulsarSettingLeadListFilterByField, "Company");
            confsub.setDefaultSetting(kPulsarSettingLeadListFilterByField2, "Status");

            confsub.setDefaultBoolSetting(kPulsarSettingLeadDefaultSortAgeAsc, true);
            confsub.setDefaultBoolSetting(kPulsarSettingLeadStatusFilterHidden, false);
            confsub.setDefaultBoolSetting(kPulsarSettingLeadStatusHidden, true);
            confsub.setDefaultBoolSetting(kPulsarSettingLeadAgeFilterHidden, false);
            confsub.setDefaultBoolSetting(kPulsarSettingLeadListCellFilterFieldsHidden, false);

            confsub.setDefaultBoolSetting(kPulsarSettingDocsUnifiedLocalContentView, true);
            // Stored through the Int64 setter, which matches reads through GetInt64Setting.
            confsub.setDefaultInt64Setting(kPulsarSettingDocsExpirationThresholdSeconds, -1);
            confsub.setDefaultBoolSetting(kPulsarSettingDocsShouldEmailLink, false);

            confsub.setDefaultBoolSetting(kPulsarSettingAddressBookUpdateEnabled, false);
            confsub.setDefaultSetting("pulsar.Event.topLevelList.fields","ActivityDate, Subject, WhoId, WhatId");

            // Events have no text search and are sorted newest ActivityDate first.
            confsub.setDefaultBoolSetting("pulsar.Event.showTextSearch", false);
            confsub.setDefaultSetting("pulsar.Event.topLevelList.defaultsortorder", "ActivityDate DESC");

            // Filter event relation records by restricting to the relation record instead of the creator
            confsub.setDefaultSetting("pulsar.EventRelation.fieldFilters", "RelationId=(Id<>CreatedById);");

            confsub.setDefaultSetting("pulsar.Task.topLevelList.fields", "ActivityDate, Subject, Status, WhoId, WhatId");

            confsub.setDefaultSetting(kPulsarSettingListViewTaskFilterByFields, "Status");

            confsub.setDefaultBoolSetting(kPulsarSettingChatterTrackedChangesHidden, true);
            confsub.setDefaultBoolSetting(kPulsarSettingChatterInstallPostEnabled, true);

            // Converts each 0–1 channel of PulsarBlueColor to a 0–255 integer by multiplying by
            // 255 and truncating, giving an 'R,G,B' string in the same form as the white title
            // colour below.
            string navbarColor = $"{(int)(PulsarBlueColor.R * 255)},{(int)(PulsarBlueColor.G * 255)},{(int)(PulsarBlueColor.B * 255)}";
            confsub.setDefaultSetting(kPulsarSettingNavigationBarColor, navbarColor);

            string titleTextColor = $"255,255,255"; // white
            confsub.setDefaultSetting(kPulsarSettingNavigationTitleTextColor, titleTextColor);

            confsub.setDefaultSetting(kPulsarSettingHomeToolbarColor, $"215,215,215");

            confsub.setDefaultBoolSetting(kPulsarSettingEnableAutoNumberTempData, true);

            confsub.setDefaultBoolSetting(kPulsarSettingSyncInactiveLayouts, true);

            confsub.setDefaultBoolSetting(kPulsarSettingRecentListViewEnabled, true);

            confsub.setDefaultBoolSetting(kPulsarSettingReferenceListViewSelectorEnabled, false);

            confsub.setDefaultBoolSetting(kPulsarSettingAllRecordsListViewAlwaysEnabled, true);

        }

        /// <summary>
        /// Both accessors read App.currentSession on every use, so they always reach the current
        /// session. ConfSubMaybeUnprepared serves defaults, local properties, the tester flag and
        /// key listing. ConfSub serves normal setting reads.
        /// </summary>
        private IConfigurationSubsystem ConfSubMaybeUnprepared => App.currentSession.ConfSubMaybeUnprepared;
        private IConfigurationSubsystem ConfSub => App.currentSession.ConfSub;

        // MARK: Public interface methods (SETTINGS METHODS)

        public bool GetBoolSetting(string key, ref bool value)
        {
            // Returns whether the key was found. value is passed by ref, and callers in this class
            // set it to their fallback before calling and read it afterwards.
            return ConfSub.getBoolSetting(key, ref value);
        }

        /// <summary>
        /// The integer, 64-bit and double readers follow the same pattern, each forwarding to the
        /// matching typed getter on ConfSub.
        /// </summary>
        public bool GetIntSetting(string key, ref int value)
        {
            return ConfSub.getIntSetting(key, ref value);
        }

        public bool GetInt64Setting(string key, ref long value)
        {
            return ConfSub.getInt64Setting(key, ref value);
        }

        public bool GetDoubleSetting(string key, ref double value)
        {
            return ConfSub.getDoubleSetting(key, ref value);
        }

        /// <summary>
        /// value is passed to ConfSub.getSetting as an out argument, so it is assigned on every
        /// call. Whatever the caller stored beforehand is replaced whether or not the key exists,
        /// so callers must test the returned flag instead of relying on a preset value.
        /// </summary>
        public bool GetSetting(string key, ref string value)
        {
            var result = ConfSub.getSetting(key, out value);
            return result;
        }

        public bool GetSettingDate(string key, ref string value)
        {
            var result = ConfSub.getSettingDate(key, out value);
            return result;
        }

        /// <summary>
        /// Asks for the server date only when NetworkUtil reports connectivity. Offline it returns
        /// false and leaves value as the caller passed it, because the ref is never written.
        /// </summary>
        public bool GetSettingServerDate(string key, ref string value)
        {
            bool retval = false;
            if (NetworkUtil.HasConnectivity())
            {
                retval = ConfSub.getSettingServerDate(key, out value);
            }
            return retval;
        }


        // comma-separated key-value pairs return success only if it exists
        public bool GetSettingAsDictionary(string key, out IDictionary<string, string> dict)
        {
            // Entries are separated by ',' or ';', and ':' separates key from value. When the key
            // is missing, dict is a new empty dictionary, never null, and the method returns
            // false.
            string settingValue = null;
            bool result = GetSetting(key, ref settingValue);

            // parse results to dictionary
            if (result)
            {
                Dictionary<string, string> d;
                StringUtil.ParseStringToDictWithOptions(settingValue, out d, true, false, ",;", ':', true, false, false);
                dict = d;
            }
            else
            {
                dict = new Dictionary<string, string>();
            }

            return result;
        }

        // semi comma or keyword sep
        public bool GetSettingAsSet(string key, out HashSet<string> set,  HashSet<string> defaultValue = null)
        {
            // Entries are separated by ';' or ','. When the key is missing, set is the caller's
            // defaultValue object itself, which is null if no default was passed, so such callers
            // must check for null.
            string settingValue = null;
            bool result = GetSetting(key, ref settingValue);

            if (result)
            {
                HashSet<string> s;
                StringUtil.ParseStringToSet(settingValue, out s, true, false, ";,", false);
                set = s;
            }
            else
            {
                set = defaultValue;
            }
            return result;
        }

        /// <summary>
        /// value receives what the subsystem stores as the attachment for the key.
        /// GetViewFromIconSetting and the home-page image helpers use it as an image file path.
        /// </summary>
        public bool GetAttachmentForSetting(string key, ref string value)
        {
            var result = ConfSub.getAttachmentForSetting(key, out value);
            return result;
        }

        public bool GetSettingAttachmentDate(string key, ref string value)
        {
            var result = ConfSub.getSettingAttachmentDate(key, out value);
            return result;
        }

        /// <summary>
        /// Same connectivity rule as GetSettingServerDate: offline it returns false without
        /// touching value.
        /// </summary>
        public bool GetSettingAttachmentServerDate(string key, ref string value)
        {
            bool retval = false;
            if (NetworkUtil.HasConnectivity())
            {
                retval = ConfSub.getSettingAttachmentServerDate(key, out value);
            }
            return retval;
        }

        /// <summary>
        /// Builds candidate keys from most to least specific by formatting settingFormat. With
        /// 'pulsar.{0}.signatureCaptureText', Account and a record type whose developer name is
        /// Retail, the list is pulsar.Account.Retail.signatureCaptureText, then the .default.,
        /// .master. and bare pulsar.Account.signatureCaptureText keys. When the developer-name
        /// lookup returns null, only the last three keys are produced.
        /// </summary>
        IList<string> PossibleKeysForSettingFormat(string settingFormat, string sobjectType, string recordTypeId)
        {
            //  # Greater specificity be placed higher in the list
            //  {MyObject__c.MyRecordType}, {MyObject__c.default}, {MyObject__c}
            IList<string> result = new List<string>();

            var recordTypeDeveloperName = RecordTypeInfo.GetDeveloperNameFromRecordTypeId(recordTypeId);

            if (recordTypeDeveloperName != null)
            {
                var key = String.Format(settingFormat, $"{sobjectType}.{recordTypeDeveloperName}");
                result.Add(key);
            }

            result.Add(String.Format(settingFormat, $"{sobjectType}.default"));
            result.Add(String.Format(settingFormat, $"{sobjectType}.master"));
            result.Add(String.Format(settingFormat, sobjectType));

            return result;
        }

        /// <summary>
        /// Returns the value of the first candidate key that exists, even if that value is false,
        /// so a specific false overrides a general true. Returns false when sobjectType is empty or
        /// no key exists.
        /// </summary>
        bool GetFormattedBoolSetting(string settingFormat, string sobjectType, string recordTypeId)
        {
            if (String.IsNullOrEmpty(sobjectType))
            {
                return false;
            }

            var keys = PossibleKeysForSettingFormat(settingFormat, sobjectType, recordTypeId);

            foreach (var key in keys)
            {
                var value = false;
                var result = GetBoolSetting(key, ref value);

                if (result)
                {
                    return value;
                }
            }

            return false;
        }
        /// <summary>
        /// Same walk for strings. The first key that exists wins even when its value is empty. null
        /// means sobjectType was empty or no key was found.
        /// </summary>
        public string GetFormattedSetting(string settingFormat, string sobjectType, string recordTypeId)
        {
            if (String.IsNullOrEmpty(sobjectType))
            {
                return null;
            }

            var keys = PossibleKeysForSettingFormat(settingFormat, sobjectType, recordTypeId);

            foreach (var key in keys)
            {
                string value = null;
                var result = GetSetting(key, ref value);

                if (result)
                {
                    return value;
                }
            }

            return null;
        }

        /// <summary>
        /// Local property calls go through ConfSubMaybeUnprepared with a fresh ErrorContainer each
        /// time. The error details are discarded, and only a zero return code counts as success.
        /// </summary>
        public bool GetLocalProperty(string key, ref string value)
        {
            return ConfSubMaybeUnprepared.getLocalProperty(new ErrorContainer(), key, out value) == 0; // sferr_NoError
        }

        public bool GetLocalBoolProperty(string key, ref bool value)
        {
            return ConfSubMaybeUnprepared.getLocalBoolProperty(new ErrorContainer(), key, ref value) == 0; // sferr_NoError
        }

        public bool GetLocalIntProperty(string key, ref int value)
        {
            return ConfSubMaybeUnprepared.getLocalIntProperty(new ErrorContainer(), key, ref value) == 0; // sferr_NoError
        }

        public bool GetLocalInt64Property(string key, ref long value)
        {
            return ConfSubMaybeUnprepared.getLocalInt64Property(new ErrorContainer(), key, ref value) == 0; // sferr_NoError
        }

        public bool SetLocalProperty(string key, string value)
        {
            return ConfSubMaybeUnprepared.setLocalProperty(new ErrorContainer(), key, value) == 0; // sferr_NoError
        }

        public bool SetLocalBoolProperty(string key, bool value)
        {
            return ConfSubMaybeUnprepared.setLocalBoolProperty(new ErrorContainer(), key, value) == 0; // sferr_NoError
        }

        public bool SetLocalIntProperty(string key, int value)
        {
            return ConfSubMaybeUnprepared.setLocalIntProperty(new ErrorContainer(), key, value) == 0; // sferr_NoError
        }

        public bool SetLocalInt64Property(string key, long value)
        {
            return ConfSubMaybeUnprepared.setLocalInt64Property(new ErrorContainer(), key, value) == 0; // sferr_NoError
        }

        public bool DeleteLocalProperty(string key)
        {
            return ConfSubMaybeUnprepared.deleteLocalProperty(new ErrorContainer(), key) == 0; // sferr_NoError
        }

        /// <summary>
        /// Removes every local property whose key starts with keyPrefix, so a short prefix can
        /// clear many unrelated entries at once.
        /// </summary>
        public bool DeleteLocalPropertyPrefix(string keyPrefix)
        {
            return ConfSubMaybeUnprepared.deleteLocalPropertyPrefix(new ErrorContainer(), keyPrefix) == 0; // sferr_NoError
        }

        /// <summary>
        /// Copies the key collection into a new array sized to its Count. Callers can change or
        /// keep the array without touching the subsystem's collection.
        /// </summary>
        public string[] GetAllKeys()
        {
            var settingKeyList = ConfSubMaybeUnprepared.getKeys();

            var settingKeyArray = new string[settingKeyList.Count];
            settingKeyList.CopyTo(settingKeyArray);

            return settingKeyArray;
        }

        /// <summary>
        /// Reads the raw string directly from ConfSub and parses it with StringUtil.GetColor.
        /// parsedColor is Color.Default when the key is missing or the text does not parse. The
        /// return value says whether a real colour was parsed, so each caller chooses its own
        /// fallback.
        /// </summary>
        public bool extractColorFromSetting(string colorSetting,
                                            out Color parsedColor)
        {
            string settingColorString;
            var setExists = ConfSub.getSetting(colorSetting, out settingColorString);
            Color? parsedColorMaybe = default(Color?);
            if (setExists)
            {
                parsedColorMaybe = StringUtil.GetColor(settingColorString);
            }

            parsedColor = parsedColorMaybe ?? Color.Default;

            return parsedColorMaybe != null;
        }

        /// <summary>
        /// settingExists only reports whether the key was found. It stays false when item is empty,
        /// because the key is then never read. The value is split on ';' or ',', and item must be
        /// one of the resulting elements, so 'Lead' is found in 'Account;Lead' but not in 'Leads'.
        /// </summary>
        public bool IsItemInSetting(string item, string key, out bool settingExists)
        {
            settingExists = false;
            if (String.IsNullOrEmpty(item))
            {
                return false;
            }

            var value = "";
            var result = GetSetting(key, ref value);
            if (!result)
            {
                return false;
            }
            else
            {
                settingExists = true;
            }

            HashSet<string> set;

            StringUtil.ParseStringToSet(value, out set, true, false, ";,", false);

            if (set == null)
            {
                return false;
            }

            return set.Contains(item);
        }

        /// <summary>
        /// Looks up a colour in the field-service mobile settings dictionary. Values shorter than
        /// six characters are ignored. A leading '#' is removed, so '#1A2B3C' becomes '1A2B3C'
        /// before Color.FromHex, while '#FFF' fails the length test and gives null.
        /// </summary>
        private Color? GetFSLColor(string colorKey)
        {
            string fslColor;
            var fslSettings = SFSubUtilLocator.SubUtil.getFieldServiceMobileSettings();
            if (fslSettings != null &&
                fslSettings.TryGetValue(colorKey, out fslColor) &&
                fslColor?.Length >= 6)
            {
                fslColor = fslColor.StartsWith("#") ? fslColor.Substring(1) : fslColor;
                return Color.FromHex(fslColor);
            }

            return null;
        }

        /// <summary>
        /// NavigationTextColor and NavigationBarColor swap the brand and inverted brand colours
        /// between normal mode and edit mode.
        /// </summary>
        private Color? GetFSLBrandColor()
        {
            return GetFSLColor("PrimaryBrandColor");
        }

        private Color? GetFSLInvertedBrandColor()
        {
            return GetFSLColor("BrandInvertedColor");
        }

        /// <summary>
        /// Chooses the title text colour in this order. With field service on, it uses the inverted
        /// brand colour normally or the brand colour in edit mode, if present. Without field
        /// service, edit mode uses MainTextColor, which is never null once wrapped, so the setting
        /// is not read in that case. Otherwise it uses the navigation title colour setting, and
        /// finally white.
        /// </summary>
        public Color NavigationTextColor(bool inEditMode = false)
        {
            Color? parsedColorMaybe = default(Color?);
            if (SFSubUtilLocator.SubUtil.getFieldServiceEnabled())
            {
                parsedColorMaybe = inEditMode ? GetFSLBrandColor() : GetFSLInvertedBrandColor();

                if (parsedColorMaybe != null)
                {
                    return parsedColorMaybe.Value;
                }
            }
            else if (inEditMode)
            {
                parsedColorMaybe = MainTextColor;

                if (parsedColorMaybe != null)
                {
                    return parsedColorMaybe.Value;
                }
            }

            // Reached when field service gave no colour, or outside edit mode without field
            // service.
            if (extractColorFromSetting(kPulsarSettingNavigationTitleTextColor, out var parsedColor))
            {
                parsedColorMaybe = parsedColor;
            }

            return parsedColorMaybe ?? Color.White;
        }

        /// <summary>
        /// Mirror of NavigationTextColor for the bar background. Edit mode without field service
        /// always gives MainBackgroundColor (white). The final fallback is PulsarBlueColor, not
        /// white.
        /// </summary>
        public Color NavigationBarColor(bool inEditMode = false)
        {
            Color? parsedColorMaybe = default(Color?);
            if (SFSubUtilLocator.SubUtil.getFieldServiceEnabled())
            {
                parsedColorMaybe = inEditMode ? GetFSLInvertedBrandColor() : GetFSLBrandColor();

                if (parsedColorMaybe != null)
                {
                    return parsedColorMaybe.Value;
                }
            }
            else if (inEditMode)
            {
                parsedColorMaybe = MainBackgroundColor;

                if (parsedColorMaybe != null)
                {
                    return parsedColorMaybe.Value;
                }
            }

            if (extractColorFromSetting(kPulsarSettingNavigationBarColor, out var parsedColor))
            {
                parsedColorMaybe = parsedColor;
            }

            return parsedColorMaybe ?? PulsarBlueColor;
        }

        // MARK: Public interface methods (MISC UTIL METHODS)
        private int DatePickerMinuteIntervalFromPulsarSetting()
        {
            // Starts at 1 and raises zero or negative values to 1, so the result is always at
            // least 1.
            int minuteInterval = 1;
            GetIntSetting(kPulsarSettingDatePickerMinuteInterval, ref minuteInterval);
            if (minuteInterval < 1)
                minuteInterval = 1;
            return minuteInterval;
        }

        /// <summary>
        /// Combines the field-service TimeIntervalSetupMins value with the app's minute interval
        /// setting. The app setting wins whenever it is above 1, and also when field service gives
        /// nothing usable.
        /// </summary>
        public int DatePickerMinuteInterval()
        {
            int minuteInterval = 0;
            int pulsarMinuteInterval;
            if (SFSubUtilLocator.SubUtil.getFieldServiceEnabled())
            {
                string fslMinuteIntervalStr;
                var fslSettings = SFSubUtilLocator.SubUtil.getFieldServiceMobileSettings();
                if (fslSettings != null &&
                    fslSettings.TryGetValue("TimeIntervalSetupMins", out fslMinuteIntervalStr) &&
                    fslMinuteIntervalStr?.Length > 0)
                {
                    // int.TryParse writes 0 when parsing fails, and a 0 here falls through to the
                    // app setting below.
                    int.TryParse(fslMinuteIntervalStr, out minuteInterval);
                }
            }
            pulsarMinuteInterval = DatePickerMinuteIntervalFromPulsarSetting();

            // Examples: field service 15 with the setting missing gives 15. Field service 15 with
            // the setting at 5 gives 5. Field service off with the setting at 0 gives 1.
            if (minuteInterval < 1 ||
                pulsarMinuteInterval > 1)
            {
                minuteInterval = pulsarMinuteInterval;
            }
            return minuteInterval;
        }

        /// <summary>
        /// Splits the value on ',' or ';'. Returns null when the key is missing, so callers must
        /// handle null separately from an empty list.
        /// </summary>
        public List<string> GetRecipientList(string settingKey)
        {
            List<string> toMailRecipients = null;
            var settingValue = "";
            var result = GetSetting(settingKey, ref settingValue);
            if (result)
            {
                StringUtil.ParseStringToList(settingValue, out toMailRecipients, true, true, ",;");
            }

            return toMailRecipients;
        }

        public List<string> GetSettingEmails()
        {
            return GetRecipientList(kPulsarSettingLogsEmail);
        }

        public List<string> GetCCSettingEmails()
        {
            return GetRecipientList(kPulsarSettingLogsEmailCC);
        }

        /// <summary>
        /// Tries the Android-specific attachment first, and the generic one only if the first is
        /// missing or blank. Returns an AspectFill Image, or null. imagePath holds whatever the
        /// last lookup produced, even when null is returned.
        /// </summary>
        public View GetHomePageBackgroundView(out string imagePath)
        {
            imagePath = null;
            var result = GetAttachmentForSetting(kPulsarSettingHomeBackgroundImageAndroid, ref imagePath);

            if (!result || string.IsNullOrWhiteSpace(imagePath))
                result = GetAttachmentForSetting(kPulsarSettingHomeBackgroundImage, ref imagePath);

            Image backgroundImage = null;
            if (result && !string.IsNullOrWhiteSpace(imagePath))
                backgroundImage = new Image()
                {
                    Aspect = Aspect.AspectFill,
                    Source = imagePath
                };

            return backgroundImage;
        }

        /// <summary>
        /// Uses the high-resolution logo first. The normal logo is read only when the high-res key
        /// is missing, not when it is blank. Returns null when neither gives a non-blank path, and
        /// no tap handler is added in that case.
        /// </summary>
        public View GetHomePageToolbarLogoImage()
        {
            var settingValue = "";
            var result = GetAttachmentForSetting(kPulsarSettingHomeLogoImageHighRes, ref settingValue);
            if (!result)
                GetAttachmentForSetting(kPulsarSettingHomeLogoImage, ref settingValue);

            Image toolbarLogoImage = null;
            if (!String.IsNullOrWhiteSpace(settingValue))
            {
                toolbarLogoImage = new Image()
                {
                   AutomationId = "Image_Logo",
                    Aspect = Aspect.AspectFit,
                    Source = settingValue
                };

                string logoUrlString = null;
                if (GetSetting(kPulsarSettingHomeLogoAction, ref logoUrlString) && !string.IsNullOrWhiteSpace(logoUrlString))
                {
                    // The URL is captured from the setting when the image is built, so later
                    // setting changes do not affect an existing logo. A null page from
                    // PageForLabelTap means nothing is pushed. A WebPage gets the URL as its title
                    // before the push.
                    ICommand cmd = new Command(async (sender) =>
                    {
                        Page page;
                        page = await ViewUtil.PageForLabelTap(null, "url", logoUrlString);
                        if (page != null)
                        {
                            if (page is WebPage)
                            {
                                WebPage wpage = (WebPage)page;
                                wpage.WebPageTitle = logoUrlString;
                            }
                            await LUNavigation.PushAsync(page);
                        }
                    });

                    var tapGestureRecognizer = new TapGestureRecognizer { Command = cmd };
                    toolbarLogoImage.GestureRecognizers.Add(tapGestureRecognizer);
                }
            }
            return toolbarLogoImage;
        }

        /// <summary>
        /// Entries are separated by ',' only, with ':' between the original label and its
        /// replacement. For example, 'Calendar:Agenda,Tasks:To Do' turns 'Calendar' into 'Agenda'.
        /// A blank setting, or a label with no entry, returns tabLabel unchanged.
        /// </summary>
        public string LabelOverrideForTabLabel(string tabLabel)
        {
            var value = "";

            // I use "Instance" here instead of "this" because I want to access this extension method as if I subscribed to ISetting protocol
            Instance.GetSetting(kPulsarSettingLabelOverride, ref value);
            if (String.IsNullOrWhiteSpace(value))
            {
                return tabLabel;
            }
            else
            {
                Dictionary<string, string> settingDictionary;
                StringUtil.ParseStringToDictWithOptions(value, out settingDictionary, true, false, ",", ':', true, false, false);

                if (settingDictionary.ContainsKey(tabLabel))
                {
                    return settingDictionary[tabLabel];
                }
                else
                {
                    return tabLabel;
                }
            }
        }

        /// <summary>
        /// Returns whatever GetSetting assigned. That replaces the starting empty string even when
        /// the key is missing, so callers cannot count on a non-null result.
        /// </summary>
        public string GetDefaultAppName()
        {
            var defaultAppName = "";

            GetSetting(kPulsarSettingHomeDefaultApp, ref defaultAppName);
            return defaultAppName;
        }

        /// <summary>
        /// Uses one key per object type in the device-local store, e.g.
        /// pulsar.Account.filter.pinned. Returns null when the read reports an error.
        /// </summary>
        public string GetPinnedFilter(string sobjectType)
        {
            var key = string.Format(kPulsarFilterPinned, sobjectType);
            var filterJson = string.Empty;
            // If we fail to read it, assume it doesn't exist -> no filter
            if (Instance.GetLocalProperty(key, ref filterJson))
                return filterJson;

            return null;
        }

        /// <summary>
        /// Writes the filter string to the same per-type local key. Returns false on a non-zero
        /// error code.
        /// </summary>
        public bool SetPinnedFilter(string sobjectType, string filter)
        {
            var key = string.Format(kPulsarFilterPinned, sobjectType);
            return Instance.SetLocalProperty(key, filter);
        }

        /// <summary>
        /// Returns null when the key is missing. Otherwise it splits the value on ',' or ';' and
        /// copies the entries into a new StringList.
        /// </summary>
        public StringList GetSyncListViewDisabledObjectTypeList()
        {
            var disabledObjectTypeString = "";

            var isValid = GetSetting(kPulsarSettingSyncListViewsDisabledObjects, ref disabledObjectTypeString);
            if (!isValid)
            {
                return null;
            }

            List<string> disabledObjectTypeList;
            StringUtil.ParseStringToList(disabledObjectTypeString, out disabledObjectTypeList, true, false, ",;");
            var disabledObjectTypeStringList = new StringList();
            disabledObjectTypeStringList.AddList(disabledObjectTypeList);

            return disabledObjectTypeStringList;
        }

        private string ListViewBaseSettingKey(string sobjectType)
        {
            return $"pulsar.{sobjectType}.toplevellist";
        }

        private string ListViewContainsSearchFieldsSettingKey(string sobjectType)
        {
            var settingKey = $"{ListViewBaseSettingKey(sobjectType)}.containsSearchFields";
            return settingKey;
        }

        /// <summary>
        /// For Account, reads pulsar.Account.toplevellist.containsSearchFields and returns its
        /// entries, separated by ';' or ',', as a set. Returns null when the key is missing.
        /// </summary>
        public HashSet<string> GetListViewContainsSearchFieldSet(string sobjectType)
        {
            var settingKey = ListViewContainsSearchFieldsSettingKey(sobjectType);
            var sobjectFieldSetString = "";
            var isValid = GetSetting(settingKey, ref sobjectFieldSetString);
            if (!isValid)
            {
                return null;
            }

            HashSet<string> sobjectFieldSet;
            StringUtil.ParseStringToSet(sobjectFieldSetString, out sobjectFieldSet, true, true, ";,", false);

            return sobjectFieldSet;
        }

        /// <summary>
        /// Checks, ignoring case, whether sobjectType appears in the ';'/','-separated list under
        /// pulsar.enableExport.objects. HideTopLevelCreateButton, DenyObjectCreate,
        /// DenyObjectModify and ShouldDefaultToRelatedList repeat this pattern with their own keys,
        /// and a missing key means false.
        /// </summary>
        public bool ObjectListExportEnabled(string sobjectType)
        {
            var settingKey = "pulsar.enableExport.objects";
            var sobjectListString = "";

            var isValid = GetSetting(settingKey, ref sobjectListString);
            if (!isValid)
            {
                return false;
            }

            HashSet<string> sobjectSet;
            StringUtil.ParseStringToSet(sobjectListString, out sobjectSet, true, true, ";,", false);

            // A loop is used instead of Contains so the comparison ignores case no matter how the
            // set compares strings.
            foreach (string sobject in sobjectSet)
            {
                if (sobject.Equals(sobjectType, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Key pulsar.topLevelList.hideCreateButton.objects. For example, 'lead;Account' hides the
        /// button for Lead and for Account, but not for Contact.
        /// </summary>
        public bool HideTopLevelCreateButton(string sobjectType)
        {
            var settingKey = "pulsar.topLevelList.hideCreateButton.objects";
            var sobjectListString = "";

            var isValid = GetSetting(settingKey, ref sobjectListString);
            if (!isValid)
            {
                return false;
            }

            HashSet<string> sobjectSet;
            StringUtil.ParseStringToSet(sobjectListString, out sobjectSet, true, true, ";,", false);

            foreach (string sobject in sobjectSet)
            {
                if (sobject.Equals(sobjectType, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// A per-object boolean stored as a string. For Account it reads
        /// pulsar.account.topLevelList.hideCreateButton, with the type lower-cased.
        /// Boolean.TryParse accepts true or false in any case, with surrounding whitespace. Any
        /// other text, or a missing key, gives false. A null sobjectType throws at ToLower.
        /// </summary>
        public bool ApiHideTopLevelCreateButton(string sobjectType)
        {
            var settingKey = $"pulsar.{sobjectType.ToLower()}.topLevelList.hideCreateButton";
            var booleanString = "";

            var isValid = GetSetting(settingKey, ref booleanString);
            if (!isValid)
            {
                return false;
            }

            bool value;
            if (Boolean.TryParse(booleanString, out value))
            {
                return value;
            }

            return false;
        }

        /// <summary>
        /// Same matching as ObjectListExportEnabled, on the deny-create list.
        /// </summary>
        public bool DenyObjectCreate(string sobjectType)
        {
            var settingKey = "pulsar.denyCreate.objects";
            var sobjectListString = "";

            var isValid = GetSetting(settingKey, ref sobjectListString);
            if (!isValid)
            {
                return false;
            }

            HashSet<string> sobjectSet;
            StringUtil.ParseStringToSet(sobjectListString, out sobjectSet, true, true, ";,", false);

            foreach (string sobject in sobjectSet)
            {
                if (sobject.Equals(sobjectType, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same matching as ObjectListExportEnabled, on the deny-modify list.
        /// </summary>
        public bool DenyObjectModify(string sobjectType)
        {
            var settingKey = "pulsar.denyModify.objects";
            var sobjectListString = "";

            var isValid = GetSetting(settingKey, ref sobjectListString);
            if (!isValid)
            {
                return false;
            }

            HashSet<string> sobjectSet;
            StringUtil.ParseStringToSet(sobjectListString, out sobjectSet, true, true, ";,", false);

            foreach (string sobject in sobjectSet)
            {
                if (sobject.Equals(sobjectType, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the object type is listed, ignoring case, under the default-show-related key.
        /// </summary>
        public bool ShouldDefaultToRelatedList(string sobjectType)
        {
            var settingValue = "";
            var result = GetSetting(kPulsarSettingDefaultShowRelated, ref settingValue);
            if (!result)
            {
                return false;
            }

            HashSet<string> set;

            StringUtil.ParseStringToSet(settingValue, out set, true, true, ";,", false);

            foreach (string value in set)
            {
                if (value.Equals(sobjectType, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The starting true matches the default registered in setupConfigurationDefaults.
        /// </summary>
        public bool IsRecentListViewEnabled()
        {
            bool enabled = true;
            GetBoolSetting(kPulsarSettingRecentListViewEnabled, ref enabled);
            return enabled;
        }

        /// <summary>
        /// The starting false matches the registered default.
        /// </summary>
        public bool IsReferenceListViewSelectorEnabled()
        {
            bool enabled = false;
            GetBoolSetting(kPulsarSettingReferenceListViewSelectorEnabled, ref enabled);
            return enabled;
        }

        /// <summary>
        /// Entries may be a bare type ('Account') or a type with a record type developer name
        /// ('Account.BigDeal'), compared ignoring case. With recordTypeId set to the BigDeal type,
        /// both 'Account' and 'Account.BigDeal' match. With no recordTypeId, only 'Account'
        /// matches.
        /// </summary>
        public bool isSingleObjectRefreshEnabled(string objectType, string recordTypeId) //objtype
        {
            // separted by ;, and allows objtype or objtype.MyRecordType

            if (String.IsNullOrEmpty(objectType))
            {
                return false;
            }

            var value = "";
            var result = GetSetting(kPulsarSettingEnableSingleObjectRefresh, ref value);

            if (!result)
            {
                return false;
            }

            HashSet<string> set;

            StringUtil.ParseStringToSet(value, out set, true, false, null, false);

            // make this function case insensitive comparison

            var recordTypeDefined = !String.IsNullOrEmpty(recordTypeId);

            var recordTypeDeveloperName = recordTypeDefined
                                              ? $"{objectType}.{RecordTypeInfo.GetDeveloperNameFromRecordTypeId(recordTypeId)}"
                                              : null;

            foreach (var i in set)
            {
                if (i.Equals(objectType, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if (!String.IsNullOrEmpty(recordTypeDeveloperName) &&
                    i.Equals(recordTypeDeveloperName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The starting true matches the registered default.
        /// </summary>
        public bool IsAllRecordsListViewAlwaysEnabled()
        {
            bool enabled = true;
            GetBoolSetting(kPulsarSettingAllRecordsListViewAlwaysEnabled, ref enabled);
            return enabled;
        }

        /// <summary>
        /// The key is pulsar.&lt;type&gt;.toplevellist.defaultsortorder. sortOrderString is set to
        /// empty first, so an early false return still leaves it assigned.
        /// </summary>
        public bool ListViewSortClauseForObjectType(string objectType, out string sortOrderString)
        {
            sortOrderString = "";
            if (String.IsNullOrEmpty(objectType))
            {
                return false;
            }

            var key = $"pulsar.{objectType}.toplevellist.defaultsortorder";
            var result = GetSetting(key, ref sortOrderString);

            return result;
        }

        /// <summary>
        /// Has three distinct outcomes. It returns null when objectType is empty or the key is
        /// missing, an empty string when the key exists but has no entry for the type, and
        /// otherwise the document id mapped to the type.
        /// </summary>
        public string HTMLDocumentIdForObjectType(string objectType) {
            if (String.IsNullOrEmpty(objectType))
            {
                return null;
            }

            // check a list which maps object type to htmldocument rows stored as attachments.
            // final result is a key string value.

            var value = (string)null;
            var result = GetSetting(kPulsarSettingLoadHTMLDocumentObjects, ref value);

            if (!result)
            {
                return null;
            }

            Dictionary<string, string> dict;
            StringUtil.ParseStringToDict(value, out dict, true, false, "");

            string docId = null;
            result = dict.TryGetValue(objectType, out docId);

            if (result) {
                return docId;
            }

            return "";
        }

        /// <summary>
        /// Exact, case-sensitive comparison against three line-item object types. A null argument
        /// throws.
        /// </summary>
        public bool IsProductFlow(string childSObjectType)
        {
            return (
                       childSObjectType.Equals("OpportunityLineItem") ||
                       childSObjectType.Equals("QuoteLineItem") ||
                       childSObjectType.Equals("OrderItem")
                   );
        }

        // MSP multiselect multicreate pipeline
        private string MultiCreateBaseKey(string sobjectType)
        {
            // For example, pulsar.OpportunityLineItem.multicreate.
            return "pulsar." + sobjectType + ".multicreate";
        }

        /// <summary>
        /// Falls back to the object-wide key when the record type id is blank or has no developer
        /// name. In that case both keys used by GetMultiCreateFields are the same key.
        /// </summary>
        private string MultiCreateBaseRecordTypeKey(string sobjectType, string recordTypeId)
        {
            if (String.IsNullOrWhiteSpace(recordTypeId))
            {
                return MultiCreateBaseKey(sobjectType);
            }
            
            var developerName = RecordTypeInfo.GetDeveloperNameFromRecordTypeId(recordTypeId);
            
            if (String.IsNullOrWhiteSpace(developerName))
            {
                return MultiCreateBaseKey(sobjectType);
            }
            
            return "pulsar." + sobjectType + "." + developerName + ".multicreate";
        }

        /// <summary>
        /// Reads the record-type key first and the object key only if that one is missing. With
        /// appendKey '.titleFields' and a Retail record type on OpportunityLineItem, the keys are
        /// pulsar.OpportunityLineItem.Retail.multicreate.titleFields and then
        /// pulsar.OpportunityLineItem.multicreate.titleFields. An empty value gives null, which
        /// IsMultiCreateEnabled treats as disabled.
        /// </summary>
        private List<string> GetMultiCreateFields(string sobjectType, string recordTypeId, string appendKey = "")
        {
            // variables necessary
            var baseKey = MultiCreateBaseKey(sobjectType) + appendKey;
            var baseRecordTypeKey = MultiCreateBaseRecordTypeKey(sobjectType, recordTypeId) + appendKey;

            // key to access setting
            var valueString = "";

            // masterObject.recordType
            var result = GetSetting(baseRecordTypeKey, ref valueString);

            // masterObject
            if (!result)
                result = GetSetting(baseKey, ref valueString);

            // value returned
            List<string> value = null;
            if (valueString.Length > 0)
            {
                StringUtil.ParseStringToList(valueString, out value, true, true, ",;");
            }

            return value;
        }

        public List<string> GetMultiCreateListFields(string sobjectType, string recordTypeId)
        {
            return GetMultiCreateFields(sobjectType, recordTypeId);
        }

        public List<string> GetMultiCreateTitleFields(string sobjectType, string recordTypeId)
        {
            return GetMultiCreateFields(sobjectType, recordTypeId, ".titleFields");
        }

        public List<string> GetMultiCreateStatusFields(string sobjectType, string recordTypeId)
        {
            return GetMultiCreateFields(sobjectType, recordTypeId, ".statusFields");
        }

        /// <summary>
        /// Starts at one row before the record-type and object-wide int lookups, in the same order
        /// as GetMultiCreateFields.
        /// </summary>
        public int GetMultiCreateInitialRowCount(string sobjectType, string recordTypeId)
        {
            var baseKey = MultiCreateBaseKey(sobjectType) + ".initialRecords";
            var baseRecordTypeKey = MultiCreateBaseRecordTypeKey(sobjectType, recordTypeId) + ".initialRecords";

            var value = 1;
            var result = GetIntSetting(baseRecordTypeKey, ref value);
            if (!result)
                result = GetIntSetting(baseKey, ref value);

            return value;
        }

        /// <summary>
        /// Returns the raw string, such as the 'default : &lt;n&gt;' value registered in
        /// setupConfigurationDefaults. Parsing is left to the caller.
        /// </summary>
        public string GetInitialSyncRecordLimits()
        {
            var setting = kPulsarSettingInitialFilterLimit;
            string value = null;
            Instance.GetSetting(setting, ref value);
            return value;
        }

        /// <summary>
        /// Uses a per-type key, e.g. pulsar.Account.syncFilter. Returns null for an empty type.
        /// </summary>
        public string GetSyncFilterForSObjectType(string sobjectType)
        {
            if (String.IsNullOrEmpty(sobjectType))
            {
                return null;
            }
            
            var setting = $"pulsar.{sobjectType}.syncFilter";
            string value = null;
            Instance.GetSetting(setting, ref value);
            return value;
        }
        
        /// <summary>
        /// Both keys write into retValue, but || stops at the first key found, so the deprecated
        /// allow3gautosync key takes precedence. When neither key exists, the result is true.
        /// </summary>
        public bool cellularAutoSyncEnabled() {
            bool retValue = true;
            
            bool found = Instance.GetBoolSetting(kPulsarSettingAllow3gAutoSync, ref retValue);
            found = found || Instance.GetBoolSetting(kPulsarSettingEnable3gAutoSync, ref retValue);
            return found ? retValue : true;
        }

        /// <summary>
        /// A missing key means base64 sync over cellular is allowed.
        /// </summary>
        public bool cellularBase64SyncEnabled() {
            bool retValue = true;
            bool found = Instance.GetBoolSetting(kPulsarSettingEnable3gBase64Sync, ref retValue);
            return found ? retValue : true;
        }
        
        public bool serverDeletesShouldCascadeLocalDeletes() {
            bool retValue = true;
            bool found = Instance.GetBoolSetting(kPulsarSettingSyncServerDeletesLocalCascade, ref retValue);
            return found ? retValue : true;
        }
        
        /// <summary>
        /// With an object type, only the per-object key (e.g.
        /// pulsar.sync.conflictResolvePolicy.Account) is read, with no fall back to the global key.
        /// Returns null when nothing was assigned.
        /// </summary>
        public string syncConflictResolvePolicy(string objectType=null) {
            string setting = objectType != null ?  kPulsarSettingSyncConflictResolvePolicy + "." + objectType : kPulsarSettingSyncConflictResolvePolicy;
            string retValue = null;
            GetSetting(setting, ref retValue);
            return retValue;
        }

        /// <summary>
        /// For example, pulsar.sync.Account.syncFields. Returns null for an empty type.
        /// </summary>
        public string syncFieldsForObject(string objectType)
        {
            if (String.IsNullOrEmpty(objectType))
            {
                return null;
            }
            string setting = $"pulsar.sync.{objectType}.syncFields";
            string retValue = null;
            GetSetting(setting, ref retValue);
            return retValue;
        }

        /// <summary>
        /// Returns the after-sync trigger script text, or null when the key is missing.
        /// </summary>
        public string GetAfterSyncTriggerPSL(){
            var setting = "pulsar.sync.aftersynctrigger";
            string result = null;
            var found = GetSetting(setting, ref result);
            if (found){
                return result;
            }else{
                return null;
            }
        }

        /// <summary>
        /// Returns null both when the key is missing and when its value is empty. A non-empty value
        /// is split by ParseStringToList with no explicit separators.
        /// </summary>
        public List<string> GetRollupFields()
        {

            var setting = kPulsarSettingRollupFields;

            var value = "";
            var result = GetSetting(setting, ref value);
            if(!result) {
                return null;
            }

            List<string> ret = null;
            if (value.Length > 0)
            {
                StringUtil.ParseStringToList(value, out ret, true, false, null);
            }

            return ret;
        }

        /// <summary>
        /// Each entry must have exactly three colon-separated parts: object, field and document id.
        /// For example, 'Account:Website:&lt;docId&gt;' maps Website to that id when objectType is
        /// Account. Entries for other objects, unknown objects, fields the object lacks, or blank
        /// parts are skipped. A later entry for the same field overwrites an earlier one. The
        /// result is a possibly empty dictionary whenever the value is non-empty.
        /// </summary>
        public Dictionary<string,string> GetOfflineUrlFields(string objectType)
        {
            Dictionary<string,string> ret = null;
            var setting = kPulsarSettingOfflineUrlFields;
            var value = "";
            GetSetting(setting, ref value);
            
            if (value.Length > 0)
            {
                ret = new Dictionary<string, string>();
                HashSet<string> valueSet = new HashSet<string>();
                StringUtil.ParseStringToSet(value, out valueSet, true, false, null, false);
                foreach (string v in valueSet)
                {
                    string[] list = v.Split(':');
                    // Any extra ':' inside a part, such as in a path, changes the part count, so
                    // that entry is dropped.
                    if (list.Length != 3) continue;

                    // The object name is compared case-sensitively with Equals after trimming.
                    string i = list[0]; i = i.Trim(WhitespaceAndNewlineCharArray.ToArray()); if (i.Length == 0) continue; if (!i.Equals(objectType)) continue;
                    SFObjectInfo sfoi;
                    if (!SFObjectInfo.GetSFObjectInfo(i, out sfoi)) {
                        log.Warn("GetOfflineUrlFields: object doesnt exist (" + i + ")");
                        continue;
                    }

                    string f = list[1]; f = f.Trim(WhitespaceAndNewlineCharArray.ToArray()); if (f.Length == 0) continue;
                    bool hasField = sfoi.hasField(f);
                    if (!hasField) continue;

                    // docid14
                    string d = list[2]; d = d.Trim(WhitespaceAndNewlineCharArray.ToArray()); if (d.Length == 0) continue;
                    ret[f] = d;
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Resolves an icon setting to a view. A stored attachment path becomes a 32×32 Image, with
        /// backslashes turned into forward slashes. A missing or blank path gives a centred LULabel
        /// glyph for defaultIcon.
        /// </summary>
        public View GetViewFromIconSetting(string setting, LightningBaseIcon defaultIcon) {
            string imageSource = null;

            // note we're calling this method not GetSetting to get the attachment path from disk
            GetAttachmentForSetting(setting, ref imageSource);
            imageSource = imageSource != null ? imageSource.TryReplace("\\", "/") : null;

            // default is the pulsar blue icon
            if (String.IsNullOrWhiteSpace(imageSource))
            {
                // The fallback glyph uses the app blue and toolbarIconSize, and is centred both
                // horizontally and vertically.
                return new LULabel(defaultIcon) {
                    TextColor = Instance.PulsarBlueColor,
                    FontSize = Instance.toolbarIconSize,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
            }

            Image image = new Image {
                Source = ImageSource.FromFile(imageSource),
                Aspect = Aspect.AspectFit
            };
            image.WidthRequest = 32;
            image.HeightRequest = 32;
            
            return image;
        }

        /// <summary>
        /// For Account the key is pulsar.layout.Account.doclist.icon. The fallback is the standard
        /// report glyph, which is enlarged to font size 32 when it is a label.
        /// </summary>
        public View GetDocumentIcon(string objectType) {
            // icon setting name is "pulsar.layout.<sfdc-doc-id>.doclist.icon"
            // pointing to path on disk.
            // if not exist, return default, KBLabel
        
            var setting = "pulsar.layout." + objectType + ".doclist.icon";
            View view = GetViewFromIconSetting(setting, LightningStandardIcon.StandardReport);
            view.AutomationId = "Button_DocButton";
            if (view is LULabel) {
                ((LULabel)view).FontSize = 32;
            }
            
            return view;
        }

        /// <summary>
        /// For Account the key is pulsar.layout.Account.customButtons.icon, with the three-dots
        /// glyph as fallback.
        /// </summary>
        public View GetCustomButtonsIcon(string objectType) {
            string setting = "pulsar.layout." + objectType + ".customButtons.icon";
            View view = GetViewFromIconSetting (setting, LightningUtilityIcon.UtilityThreedots);
            view.AutomationId = "Button_More";
            return view;
        }

        public View GetCustomLinksIcon() {
            string setting = "";
            View view = GetViewFromIconSetting (setting, LightningUtilityIcon.UtilityLink);
            view.AutomationId = "Button_Link";
            return view;
        }

        /// <summary>
        /// Each barcode setting has a current form pulsar.&lt;object&gt;.&lt;name&gt; and an _ALT
        /// form pulsar.&lt;name&gt;.&lt;object&gt;. The readers below try the current form first
        /// and fall back to _ALT. For Product2, the scan action keys are
        /// pulsar.Product2.onBarcodeScanAction and pulsar.onBarcodeScanAction.Product2.
        /// </summary>
        public static String kPulsarSettingBarcodeScanNextButtonName(string objectname)
        {
            return $"pulsar.{objectname}.barcodeScanNextButtonName";
        }

        // deprecate this setting in favor of kPulsarSettingBarcodeScanNextButtonName(objectname)
        public static String kPulsarSettingBarcodeScanNextButtonName_ALT(string objectname)
        {
            return $"pulsar.barcodeScanNextButtonName.{objectname}";
        }

        public static String kPulsarSettingBarcodeScanSkipNextButton(string objectname)
        {
            return $"pulsar.{objectname}.barcodeScanSkipNextButton";
        }

        // deprecate this setting in favor of kPulsarSettingBarcodeScanSkipNextButton(objectname)
        public static String kPulsarSettingBarcodeScanSkipNextButton_ALT(string objectname)
        {
            return $"pulsar.barcodeScanSkipNextButton.{objectname}";
        }

        public static String kPulsarSettingBarcodeScanAction(string objectname)
        {
            return $"pulsar.{objectname}.onBarcodeScanAction";
        }

        // deprecate this setting in favor of kPulsarSettingBarcodeScanAction(objectname)
        public static String kPulsarSettingBarcodeScanAction_ALT(string objectname)
        {
            return $"pulsar.onBarcodeScanAction.{objectname}";
        }

        public static String kPulsarSettingBarcodeValidFormats(string objectname)
        {
            return $"pulsar.{objectname}.barcodeValidFormats";
        }

        // deprecate this setting in favor of kPulsarSettingBarcodeValidFormats(objectname)
        public static String kPulsarSettingBarcodeValidFormats_ALT(string objectname)
        {
            return $"pulsar.barcodeValidFormats.{objectname}";
        }

        public static String kPulsarSettingBarcodeScannerLookupFields(string objectname)
        {
            return $"pulsar.{objectname}.barcodeLookupFields";
        }

        // deprecate this setting in favor of kPulsarSettingBarcodeScannerLookupFields(objectname)
        public static String kPulsarSettingBarcodeScannerLookupFields_ALT(string objectname)
        {
            return $"pulsar.barcodeLookupFields.{objectname}";
        }

        public static String kPulsarSettingBarcodeScannerLookupAction(string objectname)
        {
            return $"pulsar.{objectname}.barcodeLookupWhereClause";
        }

        // deprecate this setting in favor of kPulsarSettingBarcodeScannerLookupAction(objectname)
        public static String kPulsarSettingBarcodeScannerLookupAction_ALT(string objectname)
        {
            return $"pulsar.barcodeLookupWhereClause.{objectname}";
        }

        /// <summary>
        /// || stops at the first key found, so the _ALT key is read only when the current key is
        /// missing. result holds what the last lookup assigned.
        /// </summary>
        public string BarcodeScanAction(string sobjectType)
        {
            string result = null;
            
            var setting = kPulsarSettingBarcodeScanAction(sobjectType);
            var alt_setting = kPulsarSettingBarcodeScanAction_ALT(sobjectType);
            var exists = Instance.GetSetting(setting, ref result) || Instance.GetSetting(alt_setting, ref result);
            return result;
        }
        
        /// <summary>
        /// Same two-key lookup for the barcode lookup where clause.
        /// </summary>
        public string BarcodeScanLookupWhereClauseAction(string sobjectType)
        {
            string result = null;
            
            var setting = kPulsarSettingBarcodeScannerLookupAction(sobjectType);
            var alt_setting = kPulsarSettingBarcodeScannerLookupAction_ALT(sobjectType);
            var exists = Instance.GetSetting(setting, ref result) || Instance.GetSetting(alt_setting, ref result);
            return result;
        }

        /// <summary>
        /// result starts as the localized Next text. When a type is given, GetSetting's out
        /// argument then assigns it.
        /// </summary>
        public string BarcodeScannerNextButtonName(string sobjectType = null)
        {
            string result = Next;
            if (sobjectType != null)
            {
                var setting = kPulsarSettingBarcodeScanNextButtonName(sobjectType);
                var alt_setting = kPulsarSettingBarcodeScanNextButtonName_ALT(sobjectType);
                var exists = Instance.GetSetting(setting, ref result) || Instance.GetSetting(alt_setting, ref result);
            }

            return result;
        }

        /// <summary>
        /// Trims only leading and trailing whitespace, then splits on ',' alone. When no key exists
        /// or the value is blank, the new empty set is returned.
        /// </summary>
        public HashSet<string> BarcodeScannerTargetsForReferenceTable(string objectType)
        {
            var retval = new HashSet<string>();

            var resultStr = "";
            var ourSettings = new string[]{kPulsarSettingBarcodeScannerLookupFields(objectType),
                                             kPulsarSettingBarcodeScannerLookupFields_ALT(objectType)};
            var foundSetting = GetSetting(ourSettings[0], ref resultStr) || GetSetting(ourSettings[1], ref resultStr);
            
            if (foundSetting)
            {
                var nospaces = resultStr.Trim(WhitespaceAndNewlineCharSet.ToArray());
                
                if (nospaces.Length > 0)
                {
                    StringUtil.ParseStringToSet(nospaces, out retval, true, true, ",", false);
                }
            }

            return retval;
        }

        /// <summary>
        /// Tries four keys in order: current form with '.android', _ALT with '.android', current
        /// form, then _ALT. It stops at the first key that exists and keeps its value even if that
        /// value is false.
        /// </summary>
        public bool GetBarcodeScannerSkipNextButton(string sobjectType)
        {
            const string ANDROID_EXT = ".android";
            var retval = false;
            if (String.IsNullOrWhiteSpace(sobjectType))
            {
                return retval;
            }

            var ourSettings = new List<string>(){kPulsarSettingBarcodeScanSkipNextButton(sobjectType) + ANDROID_EXT,
                                                 kPulsarSettingBarcodeScanSkipNextButton_ALT(sobjectType) + ANDROID_EXT,
                                                 kPulsarSettingBarcodeScanSkipNextButton(sobjectType),
                                                 kPulsarSettingBarcodeScanSkipNextButton_ALT(sobjectType)};

            // if value for first settings doesn't exist we continue until we find one with an entry
            foreach (var setting in ourSettings)
            {
                if (GetBoolSetting(setting, ref retval))
                {
                    break;
                }
            }

            return retval;
        }

        /// <summary>
        /// Uses the same four keys, but stops at the first non-blank value rather than the first
        /// existing key. The chosen string is split on ',' or ';'. An empty type returns an empty
        /// list.
        /// </summary>
        public IReadOnlyList<string> GetBarcodeFormatsForObject(string sobjectType)
        {
            const string ANDROID_EXT = ".android";
            var resultList = new List<string>();
            if (String.IsNullOrWhiteSpace(sobjectType))
            {
                return resultList;
            }

            var ourSettings = new List<string>(){kPulsarSettingBarcodeValidFormats(sobjectType) + ANDROID_EXT,
                                                 kPulsarSettingBarcodeValidFormats_ALT(sobjectType) + ANDROID_EXT,
                                                 kPulsarSettingBarcodeValidFormats(sobjectType),
                                                 kPulsarSettingBarcodeValidFormats_ALT(sobjectType)};

            var resultValue = "";
            foreach (var setting in ourSettings)
            {
                GetSetting(setting, ref resultValue);
                if (!String.IsNullOrWhiteSpace(resultValue))
                {
                    break;
                }
            }

            StringUtil.ParseStringToList(resultValue, out resultList, true, false, ",;");

            return resultList;
        }

        public static String kPulsarSettingReferenceLookupShortCutEnabled(string objectname)
        {
            return $"pulsar.{objectname}.enableReferenceLookupShortcut";
        }

        /// <summary>
        /// For Account the key is pulsar.Account.enableReferenceLookupShortcut. The starting value
        /// is false.
        /// </summary>
        public bool ReferenceLookupShortcutEnabledForObject(string objectType)
        {
            bool retval = false;
            GetBoolSetting(kPulsarSettingReferenceLookupShortCutEnabled(objectType), ref retval);
            return retval;
        }

        public bool IsEventRecurrenceEnabled()
        {
            bool retval = false;
            GetBoolSetting(kPulsarSettingEnableEventRecurrence, ref retval);
            return retval;
        }

        /// <summary>
        /// With the key missing, the default set {'all'} enables every type.
        /// </summary>
        public bool EnablePullToRefresh(string objectType)
        {
            //       By default all controls can be refreshed with a pull.
            HashSet<string> defaultValue = new HashSet<string>();
            defaultValue.Add("all");

            HashSet<string> hashsetValue;
            GetSettingAsSet(kPulsarSettingLayoutEnablePullToRefresh, out hashsetValue, defaultValue);
            // The wildcard applies only when 'all' is the only entry. 'all' enables every type,
            // but 'all;Account' enables only Account.
            bool enablePullToRefreshAll = hashsetValue.Count == 1 && hashsetValue.Contains("all");
            bool enablePullToRefreshObject = hashsetValue.Contains(objectType);
            return enablePullToRefreshAll || enablePullToRefreshObject;
        }

        /// <summary>
        /// Fills three outputs. The default colour falls back to the calendar cell background
        /// colour. The field name is whatever the lookup assigned. The value-to-colour map is
        /// filled only when that field is non-blank and exists on Event. Values whose colour text
        /// does not parse are left out.
        /// </summary>
        public void GetEventColorPulsarSettings(out Color sfEventDefaultColor,
                                                out string sfEventColorField,
                                                out Dictionary<string, Color> sfEventColorValues)
        {
            if (!extractColorFromSetting(kPulsarSettingSalesforceEventColor, out sfEventDefaultColor))
            {
                sfEventDefaultColor = Cst.COLOR_CALENDAR_TIMEDATACELL_BG;
            }

            sfEventColorField = "";
            GetSetting(kPulsarSettingSalesforceEventColorField, ref sfEventColorField);

            sfEventColorValues = new Dictionary<string, Color>();
            if (!String.IsNullOrWhiteSpace(sfEventColorField) && App.currentSession.SfSub.sObjectHasField("Event", sfEventColorField))
            {
                string sfEventColorValuesStr = null;
                Instance.GetSetting(kPulsarSettingSalesforceEventColorValues, ref sfEventColorValuesStr);

                if (!String.IsNullOrWhiteSpace(sfEventColorValuesStr))
                {
                    Dictionary<string, string> sfEventColorValuesDict;
                    StringUtil.ParseStringToDict(sfEventColorValuesStr, out sfEventColorValuesDict, true, false, null);

                    foreach (var kvp in sfEventColorValuesDict)
                    {
                        var color = StringUtil.GetColor(kvp.Value);
                        if (color != null)
                        {
                            sfEventColorValues[kvp.Key] = color.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always returns false on this platform. The task recurrence key is not read.
        /// </summary>
        public bool IsTaskRecurrenceEnabled()
        {
            return false; // partial object is not supported on android
        }

        // cross object createtabs - should be deprecated shortly in favor of multicreate
        public bool IsMultiCreateEnabled(string childSObjectType, string parentRecordTypeId)
        {
            // True when a multicreate field list exists for the child type. parentRecordTypeId is
            // used as the record type in that lookup.
            return Instance.GetMultiCreateListFields(childSObjectType, parentRecordTypeId) != null;
        }

        public bool FlattenedPicklistStyleEnabled()
        {
            bool retval = false;
            GetBoolSetting(kPulsarSettingEnableFlattenedPicklistStyle, ref retval);
            return retval;
        }

        /// <summary>
        /// A stored value is lowercased and split on ';' or ','. A missing key gives camera, photo
        /// library and file system.
        /// </summary>
        public HashSet<string> GetAttachmentCreateOptions()
        {
            var retval = new HashSet<string>();
            
            var settingStr = "";
            var exists = GetSetting(Setting.kPulsarSettingAttachmentOptions, ref settingStr);
            if (exists)
            {
                settingStr = settingStr.ToLower();
                StringUtil.ParseStringToSet(settingStr, out retval, true, false, ";,", false);
            }
            else
            {
                retval.Add(AttachmentUtil.ATTACH_OPTION_CAMERA);
                retval.Add(AttachmentUtil.ATTACH_OPTION_PHOTOLIBRARY);
                retval.Add(AttachmentUtil.ATTACH_OPTION_FILESYSTEM);
            }

            return retval;
        }

        /// <summary>
        /// Set to -1 first, so a lookup that writes nothing leaves -1 as the 'not configured'
        /// answer.
        /// </summary>
        public Int32 AttachmentImageQuality()
        {
            var retval = -1;

            GetIntSetting(kPulsarSettingAttachmentImageQuality, ref retval);

            return retval;
        }
        
        public Int32 AttachmentMaxSidePixels()
        {
            var retval = -1;

            GetIntSetting(kPulsarSettingAttachmentMaxSidePixels, ref retval);

            return retval;
        }

        // Document button buttons

        public List<DocumentButtonAction> GetDocumentButtonActions(string sobjectType, string recordTypeId)
        {
            // Returns null unless both the type and the record type id are given and the
            // Salesforce subsystem knows the object.
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;

            if (String.IsNullOrEmpty(sobjectType) || String.IsNullOrEmpty(recordTypeId))
            {
                return null;
            }

            if (!sfSub.haveSObject(sobjectType))
            {
                return null;
            }

            var results = new List<DocumentButtonAction>();
            const string master = "pulsar.layout.{0}.doclist";
            // The key comes from GetFormattedSetting with 'pulsar.layout.{0}.doclist', trying for
            // example pulsar.layout.Account.Retail.doclist first.
            var settingValue = GetFormattedSetting(master, sobjectType, recordTypeId);

            // e.g. layoutId1, layoutId2, layoutId3
            List<String> docIdList;
            StringUtil.ParseStringToList(settingValue, out docIdList, true, false, ",;");

            // A non-empty id list always gives a non-empty result: either the resolved documents
            // or a single placeholder. An empty list returns null.
            if (docIdList.Count > 0)
            {
                for (int i = 0; i < docIdList.Count; i++)
                {
                    if (!String.IsNullOrEmpty(docIdList[i]))
                    {
                        var docId = docIdList[i];
                        var ec = new ErrorContainer();

                        // add document with title
                        var fullDocID = SFDCUtil.convert15CharTo18CharId(docId);

                        // 15-character ids are expanded to 18 characters. An entry whose
                        // conversion gives an empty string is skipped.
                        if (!String.IsNullOrEmpty(fullDocID))
                        {
                            IDocumentSubsystem docSub = App.currentSession.DocSub;

                            if (docSub != null)
                            {
                                var index = -1;
                                string docTitle;
                                // Fills the document's index and title. A non-zero code is logged
                                // and the entry skipped, and a blank title is also skipped.
                                var scerr = docSub.getDocumentIndexAndTitle(ec, fullDocID, ref index, out docTitle);
                                if (scerr != 0)
                                {
                                    log.Error($"docsub->getDocumentIndexAndTitle failed ({scerr})");
                                }
                                else if (String.IsNullOrEmpty(docTitle))
                                {
                                    log.Warn("LayoutDetailVC: loadCustomItems: docTitle is empty");
                                }
                                else
                                {
                                    var name = $"{docTitle}";
                                    var action = new DocumentButtonAction(name, fullDocID, index);
                                    results.Add(action);
                                }
                            }
                        }
                    }
                }

                // if single action
                if (results.Count == 0)
                {
                    // Placeholder with the localized no-content text, an empty id and index -1, so
                    // the list is never empty once ids were configured.
                    var dummy_action = new DocumentButtonAction(Setting_GetDocumentButtonActions_No_Content_Available, "", -1);
                    results.Add(dummy_action);
                }

                return results;
            }

            return null;
        }

        // Custom Button Action

        public List<CustomButtonAction> GetCustomButtons(string sobjectType, string recordTypeId)
        {
            // Returns null unless the type and record type id are given, the object is known, and
            // pulsar.detail.custombuttons.show reads as true.
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;

            if (String.IsNullOrEmpty(sobjectType) || String.IsNullOrEmpty(recordTypeId))
            {
                return null;
            }

            if (!sfSub.haveSObject(sobjectType))
            {
                return null;
            }

            const string showSettingKey = "pulsar.detail.custombuttons.show";
            var showSettingBool = false;
            GetBoolSetting(showSettingKey, ref showSettingBool);

            if (!showSettingBool)
            {
                return null;
            }

            // setting key format - "pulsar.objectname.recordname.buttons"
            // button setting names: support1:buttonName1,support2:buttonName2,support3:buttonName3
            // keys must be unique otherwise they will conflict

            var recordDeveloperName = RecordTypeInfo.GetDeveloperNameFromRecordTypeId(recordTypeId);

            // Tries the record-type list first, e.g. pulsar.Account.Retail.buttons, then
            // pulsar.Account.default.buttons. A blank value returns null.
            var buttonSettingKey = $"pulsar.{sobjectType}.{recordDeveloperName}.buttons";

            var settingVal = "";
            if (!GetSetting(buttonSettingKey, ref settingVal))
            {
                buttonSettingKey = $"pulsar.{sobjectType}.default.buttons";
                settingVal = "";

                if (!GetSetting(buttonSettingKey, ref settingVal))
                {
                    return null;
                }
            }

            if (String.IsNullOrWhiteSpace(settingVal))
            {
                return null;
            }

            var results = new List<CustomButtonAction>();

            List<string> nameButtonList;
            // Each entry has the form 'name:Button Label'. For example, 'support1:Call Support'
            // shows 'Call Support' and runs the action stored under
            // pulsar.buttonActions.Account.support1. Entries that do not split into exactly two
            // non-empty parts are ignored.
            StringUtil.ParseStringToList(settingVal, out nameButtonList, true, false, null);
            for (var i = 0; i < nameButtonList.Count; i++)
            {
                var nameButton = nameButtonList[i];
                var buttonSeparator = ":";
                var nameButtonArr = nameButton.Split(new[] {buttonSeparator}, StringSplitOptions.RemoveEmptyEntries);
                if (nameButtonArr.Length == 2)
                {
                    var name = nameButtonArr[0].Trim();
                    var button = nameButtonArr[1].Trim();
                    var buttonSettingValueKey = $"pulsar.buttonActions.{sobjectType}.{name}";

                    var actionVal = "";
                    if (GetSetting(buttonSettingValueKey, ref actionVal) && !String.IsNullOrEmpty(settingVal))
                    {
                        results.Add(new CustomButtonAction(button, actionVal));
                    }
                }
            }

            return results;
        }


        // Standard SFDC Custom Links (hard-coded not accessible yet)

        public List<CustomLinkAction> GetCustomLinks(string sobjectType, string recordTypeId)
        {
            // Lists WebLinks of link type 'url' and display type 'L' for the object, using the
            // local query layer. Both the object and WebLink must be known to the Salesforce
            // subsystem, otherwise it returns null.
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;

            if (String.IsNullOrEmpty(sobjectType) || String.IsNullOrEmpty(recordTypeId))
            {
                return null;
            }

            if (!sfSub.haveSObject(sobjectType))
            {
                return null;
            }

            if (!sfSub.haveSObject("WebLink"))
            {
                return null;
            }

            var ret = new List<CustomLinkAction>();

            // Single quotes in the type name are doubled before the name is placed inside the
            // quoted literal.
            string query =
                "SELECT Name, MasterLabel, Url FROM WebLink WHERE PageOrSobjectType = '" + sobjectType.Replace("'", "''") +
                "' AND LinkType = 'url' and DisplayType = 'L'";

            Dictionary<String, String>[] rows = QueryUtil.executeQuery(query);

            foreach (Dictionary<String, String> row in rows)
            {
                // Each row is read by column name, so the query must keep selecting MasterLabel
                // and Url.
                var linkLabel = row["MasterLabel"];
                var linkUrl = row["Url"];

                var vc = new CustomLinkAction(linkLabel, linkUrl);
                ret.Add(vc);
            }

            return ret;
        }

        public bool IsProductChainingEnabled()
        {
            var retval = false;

            GetBoolSetting(kPulsarSettingOpportunityProductChainingEnabled, ref retval);

            return retval;
        }

        /// <summary>
        /// Returns null for an empty type or field, an unknown object, or a field the object lacks.
        /// </summary>
        public string GetReferenceFieldPSLWhereClause(string sobjectType, string recordTypeId, string fieldName)
        {
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;

            if (String.IsNullOrEmpty(sobjectType) || String.IsNullOrEmpty(fieldName))
            {
                return null;
            }

            if (!sfSub.haveSObject(sobjectType))
            {
                return null;
            }

            if (!sfSub.sObjectHasField(sobjectType, fieldName))
            {
                return null;
            }

            // hierarchy
            // 1. objectName.recordTypeId.fieldName
            // 2. objectName.default.fieldName

            var recordDeveloperName = RecordTypeInfo.GetDeveloperNameFromRecordTypeId(recordTypeId) ?? "default";
            var settingKey1 = $"pulsar.{sobjectType}.default.{fieldName}.whereClause";
            var settingKey2 = $"pulsar.{sobjectType}.master.{fieldName}.whereClause";
            var settingKey3 = $"pulsar.{sobjectType}.{fieldName}.whereClause";
            // Keys are tried in this order: record type (or 'default' when the id has no developer
            // name), default, master, then bare. The first key that exists wins even if its value
            // is blank. For Contact, Retail and ReportsToId, the first key is
            // pulsar.Contact.Retail.ReportsToId.whereClause.
            var settingKey4 = $"pulsar.{sobjectType}.{recordDeveloperName}.{fieldName}.whereClause";
            var settingKeys = new[] {settingKey4, settingKey1, settingKey2, settingKey3};

            string settingValue = null;
            foreach (var settingKey in settingKeys)
                if (GetSetting(settingKey, ref settingValue))
                    break;
            return settingValue;
        }

        /// <summary>
        /// Uses the same key order as the where-clause lookup. Unlike that lookup, a blank value is
        /// skipped and the next key is tried. Returns null when all four keys are blank or missing.
        /// fieldName must not be null, because its Length is read first.
        /// </summary>
        public string GetFieldAfterUpdatePSL(string sobjectType, string recordTypeId, string fieldName)
        {
            if (fieldName.Length == 0)
            {
                return null;
            }

            var recordTypeDeveloperName = RecordTypeInfo.GetDeveloperNameFromRecordTypeId(recordTypeId);
            if (recordTypeDeveloperName == null)
            {
                recordTypeDeveloperName = "default";
            }

            var setting4 = $"pulsar.{sobjectType}.{recordTypeDeveloperName}.{fieldName}.afterUpdate";
            var setting1 = $"pulsar.{sobjectType}.default.{fieldName}.afterUpdate";
            var setting2 = $"pulsar.{sobjectType}.master.{fieldName}.afterUpdate";
            var setting3 = $"pulsar.{sobjectType}.{fieldName}.afterUpdate";

            string[] settings =
            {
                setting4,
                setting1,
                setting2,
                setting3
            };
            foreach (var setting in settings)
            {
                var outputString = "";
                GetSetting(setting, ref outputString);
                if (!String.IsNullOrWhiteSpace(outputString)){
                    return outputString;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads pulsar.formula.enableSFDCFormulas on each access. It is false unless the setting
        /// is true.
        /// </summary>
        public bool SFDCFormulaEnabled
        {
            get
            {
                bool retval = false;
                GetBoolSetting("pulsar.formula.enableSFDCFormulas", ref retval);
                return retval;
            }

        }
        
        /// <summary>
        /// Reads the validation-rules switch on each access, with false as the starting value.
        /// </summary>
        public bool SFDCValidationRulesEnabled
        {
            get
            {
                var retval = false;
                GetBoolSetting(kPulsarSettingValidationRulesEnabled, ref retval);
                return retval;
            }
        }

        public IList<ValidationRule> GetSFDCValidationRules(string objType)
        {
            var retval = new List<ValidationRule>();

            // For Account the prefix is pulsar.~auto.ValidationRule.Account. Each setting under
            // that prefix holds one rule as JSON.
            var validationRuleBaseSetting = $"pulsar.~auto.ValidationRule.{objType}.";
            var confSubResult = ConfSub.getSettingsPrefixed(validationRuleBaseSetting);
            var settingsCount = confSubResult.Count;

            // If rules exist but the switch is off, all of them are ignored with a warning and the
            // list stays empty. A bad JSON entry drops only that one rule.
            if (settingsCount > 0 && !SFDCValidationRulesEnabled)
            {
                log.Warn($"SFDC ValidationRules found in auto-generated settings, but {kPulsarSettingValidationRulesEnabled} is FALSE!");
            }
            else
            {
                foreach (var settingJSON in confSubResult)
                {
                    try
                    {
                        var validationRule = JsonConvert.DeserializeObject<ValidationRule>(settingJSON);
                        retval.Add(validationRule);
                    }
                    catch (Exception ex)
                    {
                        log.Error($"Exception: ValidationRule setting JSON is invalid, did someone screw with it? : {ex.Message}");
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Reads the predefined-field JSON only when field service or quick actions is switched on.
        /// The key is pulsar.~auto.QuickActionPredefinedFields.&lt;name&gt;.
        /// </summary>
        public IDictionary<string, QuickActionPredefinedField> GetQuickActionPredefinedFields(string quickActionName)
        {
            IConfigurationSubsystem confSub = ConfSub;
            var fslEnabled = false;
            confSub.getBoolSetting(kPulsarSettingFieldServiceEnabled, ref fslEnabled);
            var quickActionsEnabled = false;
            confSub.getBoolSetting(kPulsarSettingQuickActionsEnabled, ref quickActionsEnabled);

            Dictionary<string, QuickActionPredefinedField> retval = null;

            if (fslEnabled || quickActionsEnabled)
            {
                var quickActionSettingKey = "pulsar.~auto.QuickActionPredefinedFields." + quickActionName;
                string settingJSON;
                confSub.getSetting(quickActionSettingKey, out settingJSON);

                // If the setting doesn't exist, we'll get back an empty string and the deserialization will fail.
                try
                {
                    retval = JsonConvert.DeserializeObject<Dictionary<string, QuickActionPredefinedField>>(settingJSON);
                }
                catch (Exception ex)
                {
                    log.Error(
                        $"Exception: QuickActionPredefinedField setting JSON is invalid, did someone screw with it? : {ex.Message}");
                }
            }

            if (retval == null)
            {
                // We don't want to change our response type to nullable, so just return an empty dictionary in case the setting doesn't exist.
                return new Dictionary<string, QuickActionPredefinedField>();
            }

            return retval;
        }

        /// <summary>
        /// Read through Instance, with false as the starting value.
        /// </summary>
        public bool QuickActionsDisplayAfterCreate()
        {
            var retval = false;
            Instance.GetBoolSetting(kPulsarSettingEnableDisplayAfterQuickActionCreate, ref retval);

            return retval;
        }

        /// <summary>
        /// The field-service mobile settings value IsShowEditFullRecord decides, converted with
        /// BoolUtil.ToBoolean.
        /// </summary>
        public bool GetFSLEnableFullEditOnRecords()
        {
            var fslSettings = SFSubUtilLocator.SubUtil.getFieldServiceMobileSettings();
            string fslFullEditSetting;
            if (fslSettings != null &&
                fslSettings.TryGetValue("IsShowEditFullRecord", out fslFullEditSetting))
            {
                return BoolUtil.ToBoolean(fslFullEditSetting);
            }

            return true; // If the value is not set for some reason, we can default it to be true, meaning buttons should always be shown
        }

        /// <summary>
        /// When field service is on and full editing is switched off, every button is hidden,
        /// whatever buttonName is. Otherwise buttonName is the setting key. Its value lists
        /// object:recordType or object:recordType:relatedList entries, where any position may be
        /// 'default'. An entry matching this object, record type and related list hides the button.
        /// </summary>
        public bool ShouldHideSpecificButton(string buttonName, string objectType, string recordTypeId,
                                             string relatedListName = null)
        {
            var fslEnabled = SFSubUtilLocator.SubUtil.getFieldServiceEnabled();
            var showFullEditOnFSLRecords = fslEnabled ? GetFSLEnableFullEditOnRecords() : true;

            if (!showFullEditOnFSLRecords)
            {
                return true;
            }

            ISalesforceSubsystem sfSub = App.currentSession.SfSub;

            // After the field-service check, a missing type or record type id, or an unknown
            // object, means the button is shown.
            if (String.IsNullOrEmpty(objectType) || String.IsNullOrEmpty(recordTypeId))
            {
                return false;
            }

            if (!sfSub.haveSObject(objectType))
            {
                return false;
            }

            string hideButtonValue = null;
            GetSetting(buttonName, ref hideButtonValue);

            if (String.IsNullOrEmpty(hideButtonValue))
            {
                return false;
            }

            // Lowercasing happens here in addition to the case-insensitive comparisons below.
            hideButtonValue = hideButtonValue.ToLower();

            var recordDeveloperName = RecordTypeInfo.GetDeveloperNameFromRecordTypeId(recordTypeId);

            // A record type without a developer name, or the Master type, is matched as 'default'.
            if (String.IsNullOrEmpty(recordDeveloperName) ||
                recordDeveloperName.Equals("master", StringComparison.OrdinalIgnoreCase))
            {
                recordDeveloperName = "default";
            }

            HashSet<string> buttonNamesToHide;
            StringUtil.ParseStringToSet(hideButtonValue, out buttonNamesToHide, true, false, ",;", false);

            Func<string, string, bool> stringCompare = (a, b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

            string wildcardRelatedList = null;
            // With a related list, both suffixes start with ':', so every candidate has three
            // parts. Without one, both suffixes are null and add nothing, so every candidate has
            // two parts. Thus 'Account:Retail' hides a button on the record itself, and
            // 'Account:Retail:Contacts' hides it only in the Contacts related list.
            if (relatedListName != null)
            {
                relatedListName = $":{relatedListName}";
                wildcardRelatedList = ":default";
            }

            const string wildcard = "default";
            foreach (string buttonToHide in buttonNamesToHide)
            {
                // the setting might contain more than our key and value pairs, so we split and trim it up to make sure we discard those.
                var buttonToHideElementsRaw = buttonToHide.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                List<string> buttonToHideElements = new List<string>();
                for (var i = 0; i < buttonToHideElementsRaw.Length; i++)
                {
                    // if we somehow get more than 3 items then we use the first 3
                    if (i >= 3)
                    {
                        break;
                    }

                    buttonToHideElements.Add(buttonToHideElementsRaw[i].Trim());
                }

                // Rejoining the trimmed parts turns entries like ' Account : Retail ' into
                // 'Account:Retail'. Empty parts disappear because of RemoveEmptyEntries.
                var buttonToHideTrimmed = string.Join(":", buttonToHideElements);

                // object type and record type each match either exactly or via the default wildcard;
                // the related list matches either exactly or via the default wildcard when given
                if (stringCompare(buttonToHideTrimmed, wildcard + ":" + wildcard + wildcardRelatedList) ||
                    stringCompare(buttonToHideTrimmed, wildcard + ":" + wildcard + relatedListName) ||
                    stringCompare(buttonToHideTrimmed, wildcard + ":" + recordDeveloperName + wildcardRelatedList) ||
                    stringCompare(buttonToHideTrimmed, wildcard + ":" + recordDeveloperName + relatedListName) ||
                    stringCompare(buttonToHideTrimmed, objectType + ":" + wildcard + wildcardRelatedList) ||
                    stringCompare(buttonToHideTrimmed, objectType + ":" + wildcard + relatedListName) ||
                    stringCompare(buttonToHideTrimmed, objectType + ":" + recordDeveloperName + wildcardRelatedList) ||
                    stringCompare(buttonToHideTrimmed, objectType + ":" + recordDeveloperName + relatedListName)
                )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same key order and first-existing-key rule as GetReferenceFieldPSLWhereClause,
        /// with the related list name in place of the field. For Account, Retail and Contacts, the
        /// first key is pulsar.Account.Retail.Contacts.whereClause.
        /// </summary>
        public string GetRelatedListPSLWhereClause(string parentSObjectType, string parentRecordTypeId,
                                                   string relatedListName)
        {
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;

            if (String.IsNullOrEmpty(parentSObjectType) || String.IsNullOrEmpty(parentRecordTypeId) ||
                String.IsNullOrEmpty(relatedListName))
            {
                return null;
            }

            if (!sfSub.haveSObject(parentSObjectType))
            {
                return null;
            }

            // hierarchy
            // 1. objectName.recordTypeId.fieldName
            // 2. objectName.default.fieldName
            var recordDeveloperName = RecordTypeInfo.GetDeveloperNameFromRecordTypeId(parentRecordTypeId) ?? "default";
            var settingKey1 = $"pulsar.{parentSObjectType}.default.{relatedListName}.whereClause";
            var settingKey2 = $"pulsar.{parentSObjectType}.master.{relatedListName}.whereClause";
            var settingKey3 = $"pulsar.{parentSObjectType}.{relatedListName}.whereClause";
            var settingKey4 =
                $"pulsar.{parentSObjectType}.{recordDeveloperName}.{relatedListName}.whereClause";
            var settingKeys = new[] { settingKey4, settingKey1, settingKey2, settingKey3 };

            string settingValue = null;
            foreach (var settingKey in settingKeys)
            {
                if (GetSetting(settingKey, ref settingValue))
                    break;
            }

            return settingValue;
        }

        /// <summary>
        /// Walks the record-type candidates of the template first. A blank result there falls
        /// through to the single global default file name.
        /// </summary>
        public string GetAttachmentDefaultFileNameForSObjectAndRecordTypeId(string sobjectType, string recordTypeId)
        {
            // check for record-type-specific and master-object-wide setting and
            // return whichever one we find first
            var settingFormat = kPulsarSettingAttachmentDefaultFileNameTemplate;

            var found = GetFormattedSetting(settingFormat, sobjectType, recordTypeId);
            if (!String.IsNullOrEmpty(found))
            {
                return found;
            }

            found = null;
            GetSetting(kPulsarSettingAttachmentDefaultFileName, ref found);
            return found;
        }

        /// <summary>
        /// For Account with record type Retail, the first key is
        /// pulsar.Account.Retail.signatureCaptureText.
        /// </summary>
        public string GetSignatureCaptureTextForSObjectTypeAndRecordTypeId(string sobjectType, string recordTypeId)
        {
            const string settingFormat = "pulsar.{0}.signatureCaptureText";

            return GetFormattedSetting(settingFormat, sobjectType, recordTypeId);
        }

        /// <summary>
        /// Uses the same record-type walk for the signature file name.
        /// </summary>
        public string GetSignatureCaptureFileNameForSObjectTypeAndRecordTypeId(string sobjectType, string recordTypeId)
        {
            const string settingFormat = "pulsar.{0}.signatureCaptureFileName";

            return GetFormattedSetting(settingFormat, sobjectType, recordTypeId);
        }

        /// <summary>
        /// The global value is a comma-separated map from object type to a source. Returns null
        /// when the key or the type's entry is missing.
        /// </summary>
        public string GetSignatureCaptureDynamicFileNameSourceForSObject(string sobjectType)
        {
            var settingValue = "";
            var result = GetSetting("pulsar.signatureCaptureDynamicFileName", ref settingValue);
            if (result)
            {
                Dictionary<String, String> dict;
                StringUtil.ParseStringToDict(settingValue, out dict, true, false, ",");

                String outputVal;
                bool success = dict.TryGetValue(sobjectType, out outputVal);

                if (success)
                {
                    return outputVal;
                }
            }

            return null;
        }

        /// <summary>
        /// The first key that exists decides, so a record-type false overrides an object-wide true.
        /// </summary>
        public bool SignatureCaptureImageOutputForSObjectTypeAndRecordTypeId(string sobjectType, string recordTypeId)
        {
            const string settingFormat = "pulsar.{0}.enableSignatureCaptureImageOutput";

            return GetFormattedBoolSetting(settingFormat, sobjectType, recordTypeId);
        }

        /// <summary>
        /// For Account and Retail, the first key is pulsar.beforeAddSignature.Account.Retail.
        /// </summary>
        public string GetBeforeSignatureCapturePSLForSObjectTypeAndRecordTypeId(string sobjectType, string recordTypeId)
        {
            const string settingFormat = "pulsar.beforeAddSignature.{0}";

            return GetFormattedSetting(settingFormat, sobjectType, recordTypeId);
        }

        /// <summary>
        /// Global lookup, the same as calling DocumentsHTMLResourcesForId(null).
        /// </summary>
        public string DocumentsHTMLResources()
        {
            return DocumentsHTMLResourcesForId(null);
        }

        /// <summary>
        /// Returns the 15-character key and then the 18-character key for a document, e.g.
        /// pulsar.docs.&lt;first 15 characters&gt;.enableHTMLResources. The list is empty for a
        /// null id or when the conversion gives an empty string.
        /// </summary>
        public List<String> htmlResourceSettingKeysForId(string docId) {
            List<string> result = new List<string>();
            
            if (docId != null)
            {
                // perform two checks to see if there exists some doc id specific pulsar htmlResources setting.
                // 15

                string doc18 = SFDCUtil.convert15CharTo18CharId(docId);

                if (doc18.Length > 0)
                {
                    var suffix15 = doc18.Substring(0, 15);
                    var settingKey = $".{suffix15}";
                    var settingKey18 = $".{doc18}";

                    var htmlResourcesKeyFirst = $"pulsar.docs{settingKey}.enableHTMLResources";
                    var htmlResourcesKeySecond = $"pulsar.docs{settingKey18}.enableHTMLResources";
                    result.Add(htmlResourcesKeyFirst);
                    result.Add(htmlResourcesKeySecond);
                }
            }

            return result;
        }

        public string DocumentsHTMLResourcesForId(string docId)
        {
            // check for pulsar resources setting globally
            // or possibly on a document on a per doc basis
                var settingKeyArr = Instance.htmlResourceSettingKeysForId(docId);

            // Only a call with a null id reads the global key, spelled here as
            // pulsar.docs.enablehtmlresources. A document id gets only its two specific keys.
            if (docId == null){
                // backwards compatible only for non docid case.
                var htmlResourcesKeyFirstOverrun = $"pulsar.docs.enablehtmlresources";
                settingKeyArr.Add(htmlResourcesKeyFirstOverrun);
            }
            var htmlResource = false;
            string foundSettingKey = null;

            foreach (var settingKey in settingKeyArr)
            {
                if (Instance.GetBoolSetting(settingKey, ref htmlResource))
                {
                    foundSettingKey = settingKey;
                    break;
                }
            }

            // The bool only decides whether to continue. The returned value is the attachment
            // stored under the same key that matched, or null.
            if (htmlResource)
            {
                var settingsVal = "";
                if (Instance.GetAttachmentForSetting(foundSettingKey, ref settingsVal))
                {
                    return settingsVal;
                }
            }

            return null;
        }

        /// <summary>
        /// A hide-navigation key, if present, decides first and is inverted. Otherwise the enable
        /// key is read, starting from true. So with neither key set, navigation is enabled.
        /// </summary>
        public bool IsDocumentHTMLNavigationEnabled(string docId) {
            // check the precedence amongst the documentHTMLNavigation settings, more specific will override more general
            bool NavEnabled = false, NavVal = false;
            CheckGlobalAndDocumentSpecificSetting(kPulsarSettingDocsHideNavigationTemplate, docId, ref NavEnabled, ref NavVal);
            if (NavEnabled) return !NavVal; // !NavVal because of the negation in the setting name
            
            // default to enabling html navigation
            bool NavigationEnabled = true;
            GetBoolSetting(kPulsarSettingDocsHTMLNavigationEnabled, ref NavigationEnabled);
            return NavigationEnabled;
        }

        /// <summary>
        /// Returns the value of the first hide-bar key found, or the starting false when none
        /// exists.
        /// </summary>
        public bool ShouldHideEntireHTMLNavigationBar(string docId) {
            // check the precedence amongst the documentHide settings, more specific will override more general
            bool HideNavBarEnabled = false, HideNavBarVal = false;
            CheckGlobalAndDocumentSpecificSetting(kPulsarSettingDocsHideEntireNavigationBar, docId, ref HideNavBarEnabled, ref HideNavBarVal);
            return HideNavBarVal;
        }

        /// <summary>
        /// Formats settingToCheck with an empty string and reads that global key first. If it
        /// exists, it decides and the document keys are never read. Only when it is missing are the
        /// 15-character and then 18-character document keys tried. settingExists tells the caller
        /// whether any of them was found.
        /// </summary>
        public void CheckGlobalAndDocumentSpecificSetting(string settingToCheck, string docId, ref bool settingExists, ref bool settingValue) {
            var settingKey = String.Format(settingToCheck, "");

            settingExists = GetBoolSetting(settingKey, ref settingValue);
            if (settingExists) {
                return;
            }

            // only search within the documentHTML level of settings
            if (!String.IsNullOrEmpty(docId)) {

                var fullDocId = SFDCUtil.convert15CharTo18CharId(docId);

                // An id that cannot be converted is logged, and settingExists stays false.
                if (String.IsNullOrEmpty(fullDocId)) {
                    log.Error(settingToCheck + ": Invalid Document Id: " + docId);
                    return;
                }

                var suffix15 = fullDocId.Substring(0, 15);
                var settingKey15 = $".{suffix15}";
                var settingKey18 = $".{fullDocId}";

                var settingKeyFirst = String.Format(settingToCheck, settingKey15);
                var settingKeySecond = String.Format(settingToCheck, settingKey18);

                settingExists = GetBoolSetting(settingKeyFirst, ref settingValue) ||
                                GetBoolSetting(settingKeySecond, ref settingValue);
            }
        }

        /// <summary>
        /// A toggle in the current session, when present, overrides the setting. With no session or
        /// toggle, the setting's value is used.
        /// </summary>
        public bool ExperimentalFeaturesEnabled => App.currentSession?.ToggleExperimentalFeatures?.IsToggled ?? ExperimentalFeaturesEnabledBySetting(out _);

        public bool ExperimentalFeaturesEnabledBySetting(out bool settingExists) {
            var enabled = false;
            settingExists = GetBoolSetting(kPulsarSettingUseExperimentalFeatures, ref enabled);
            return enabled;
        }

        /// <summary>
        /// Three checks must all pass: the server switch setting, the session's development-server
        /// toggle, and the current username appearing in a developer list. The document-specific
        /// list pulsar.developer.users.&lt;docId&gt; is checked before the general
        /// pulsar.developer.users.
        /// </summary>
        public bool JSDevelopmentServerEnabledForDocId(string docId) {

            // check to see if we're allowing the server to be used at all
            var serverEnabled = false;
            GetBoolSetting(kPulsarSettingDevelopmentServerEnabled, ref serverEnabled);
            if (!serverEnabled) {
                return false;
            }

            // check that its also toggled in the session
            var session = App.currentSession;
            if (session.ToggleDevelopmentServer?.IsToggled != true)
            {
                log.Info($"Development Server enabled, but not toggled on locally for DocId {docId}, therefore local development not enabled.");
                return false;
            }
            
            // derive the users we should check local development setting for
            var currentUser = session.sessionDetails?.Username;
            if (currentUser ==  null)
            {
                return false;
            }

            // The first key contains the name of the document and the second contains a generic key
            var settingKeysToCheck = new[] { String.Format(kPulsarSettingDeveloperUsersTemplate, "." + docId),
                                             String.Format(kPulsarSettingDeveloperUsersTemplate, "") };

            foreach (var key in settingKeysToCheck) {
                // get the potential users who should have the local development server enabled for this doc
                var localDevUserSettings = "";
                if (GetSetting(key, ref localDevUserSettings))
                {
                    HashSet<string> localDevUsers = null;
                    StringUtil.ParseStringToSet(localDevUserSettings, out localDevUsers, true, false, ";,", false);
                    // if the current user is a member of them, then we can return that its enabled
                    if (localDevUsers.Contains(currentUser)) {
                        log.Info($"LOCAL DEVELOPMENT ENABLED for current user of document: {docId}");
                        return true;
                    }
                }
            }
            log.Info($"Development Server enabled and toggled on locally, but local development for DocId {docId} not enabled because current user not found in list of developers: {settingKeysToCheck}");
            return false;
        }

        // MARK: PrivateMembers
        public void InitTestUser()
        {
            // Computes test-user status from settings and stores it on the configuration
            // subsystem, where IsTestUser reads it back. IsTestUser therefore reflects the last
            // InitTestUser call, not the current setting.
            var isTester = ParsePulsarTestString();
            ConfSubMaybeUnprepared.setIsTester(isTester);
        }

        public bool IsTestUser()
        {
            return ConfSubMaybeUnprepared.isTester();
        }

        /// <summary>
        /// Reads the test users list, separated by ';' or ','. 'all_users' as the only entry marks
        /// everyone. Otherwise the current username, lower-cased, must be in the set. A missing key
        /// gives false, and a session with a username is needed past that point.
        /// </summary>
        public bool ParsePulsarTestString()
        {
            var settingValue = "";
            var result = GetSetting(kPulsarSettingTestUsers, ref settingValue);
            if (!result)
            {
                return false;
            }

            HashSet<string> set;
            StringUtil.ParseStringToSet(settingValue, out set, true, false, ";,", true);

            if (set == null)
            {
                return false;
            }

            if (set.Count == 1 && set.Contains("all_users"))
            {
                return true;
            }
            else
            {
                // get current user, lowercase it.
                var session = App.currentSession;
                return set.Contains(session.sessionDetails.Username.ToLower());
            }
        }
        
        private string LogLevelString()
        {
            // Returns the trimmed value. UpdateLoggingLevel compares it to level names ignoring
            // case.
            var logLevelString = "";
            var result = GetSetting(kPulsarSettingLoggingLevel, ref logLevelString);
            return logLevelString.Trim();
        }

        //enabled/disabled based on xpulsar.Setting.LogLevel
        public void UpdateLoggingLevel()
        {
            // Sets the level to DEBUG before anything is logged here, then replaces it with the
            // final choice at the end.
            sftool.setLogLevel((int) LOG_LEVEL_DEBUG);

            int savedLogLevel = (int)LOG_LEVEL_INFO;

            if (Xamarin.Forms.Application.Current.Properties.ContainsKey(App.XamPropLogLevel))
            {
                // The stored property is unboxed with (int), so a value of another type under that
                // key would throw InvalidCastException.
                savedLogLevel = (int)Xamarin.Forms.Application.Current.Properties[App.XamPropLogLevel];
                log.Info($"Saved log level is {savedLogLevel}");
            }
            var logLevelString = LogLevelString();

            // A recognised setting name overrides the saved level. Blank or unknown text keeps the
            // saved level, or INFO when nothing is saved.
            if (logLevelString.Length > 0)
            {
                if (logLevelString.Equals(log.KDEBUG, StringComparison.OrdinalIgnoreCase))
                {
                    savedLogLevel = (int)LOG_LEVEL_DEBUG;
                }
                else if (logLevelString.Equals(log.KINFO, StringComparison.OrdinalIgnoreCase))
                {
                    savedLogLevel = (int)LOG_LEVEL_INFO;
                }
                else if (logLevelString.Equals(log.KWARN, StringComparison.OrdinalIgnoreCase))
                {
                    savedLogLevel = (int)LOG_LEVEL_WARN;
                }
                else if (logLevelString.Equals(log.KERROR, StringComparison.OrdinalIgnoreCase))
                {
                    savedLogLevel = (int)LOG_LEVEL_ERROR;
                }
            }
            log.Info($"Setting session log level to {savedLogLevel}");
            sftool.setLogLevel(savedLogLevel);
        }

        //get toolbarvisible fsl items
        public HashSet<string> GetFSLToolbarItemsVisibleSet(string objectType, string recordTypeId)
        {
            // The object type is lower-cased but the record type developer name is not. For
            // WorkOrder with record type Retail, the specific key is 'workorder.Retail' and the
            // fallback is 'workorder'. The result is empty, never null, when the type is non-empty
            // but neither key is in the map.
            if (String.IsNullOrEmpty(objectType))
                return null;

            objectType = objectType.ToLower();

            var recordDeveloperName = RecordTypeInfo.GetDeveloperNameFromRecordTypeId(recordTypeId);

            var recordDeveloperNameStr = !String.IsNullOrEmpty(recordDeveloperName) ? $".{recordDeveloperName}" : "";

            var specificRecordTypeKey = $"{objectType}{recordDeveloperNameStr}";
            var defaultRecordTypeKey = $"{objectType}";

            var settingValue = "";

            GetSetting(kPulsarSettingFSLToolbarItemsVisible, ref settingValue);

            Dictionary<string, string> recordtypeMap;

            StringUtil.ParseStringToDictWithOptions(settingValue, out recordtypeMap, true, false, null, ':', true, true, false);

            // Default to no visible items on the toolbar.
            var set = new HashSet<string>();

            if (recordtypeMap.ContainsKey(specificRecordTypeKey))
            {
                StringUtil.ParseStringToSet(recordtypeMap[specificRecordTypeKey], out set, false, false, ",", false);
            }
            // Fallback to the default object type without the record type if the specific key is not found
            else if (recordtypeMap.ContainsKey(defaultRecordTypeKey))
            {
                StringUtil.ParseStringToSet(recordtypeMap[defaultRecordTypeKey], out set, false, false, ",", false);
            }

            return set;
        }

        /// <summary>
        /// Returns true, which makes setupConfigurationDefaults use the full max-waves default.
        /// </summary>
        private bool isReleaseBuild()
        {
            return true;
        }

        /// <summary>
        /// Static shortcuts that go through Instance, so static contexts get the same values as
        /// instance callers.
        /// </summary>
        public static Color StaticMainBackgroundColor => Instance.MainBackgroundColor;
        public static Color StaticPulsarBlueColor => Instance.PulsarBlueColor;
        public static double StaticToolbarIconSize => Instance.toolbarIconSize;

        /// <summary>
        /// Fixed colours built from RGB components. Several later members reuse PulsarBlueColor or
        /// the orange through their own getters.
        /// </summary>
        public Color MainBackgroundColor => Color.FromRgb(255, 255, 255);

        public Color defaultTabBackgroundColor => Color.FromRgba(187, 186, 193, 255);

        public Color MainTextColor => Color.FromRgb(75, 75, 75);

        public Color labelTextColor => Color.FromRgb(125, 125, 125);

        public Color darkGrayLabelTextColor => Color.FromRgb(95, 109, 135);

        public Color obdelinOrange => Color.FromRgb(255, 126, 0);

        public Color obdelinGreen => Color.FromRgb(46, 171, 191);
        
        public Color PulsarBlueColor => Color.FromRgb(50, 137, 204);

        public Color pulsarOrange => obdelinOrange;

        public Color defaultHomeTabColor => PulsarBlueColor;

        public Color colorForLinks => PulsarBlueColor;

        public Color colorForDestructiveAction => Color.Red;

        public Color colorForToolbarText => Color.Silver;

        /// <summary>
        /// Settable auto-properties with no initialiser, so each reads 0 until some other code
        /// assigns it. The existing typ numbers are only the typical values assigned.
        /// </summary>
        public int labelFontSize { get; set; }      // background: iMain fontSizeLabel, iListCell labelFontSize       //typ 8
        public int mainFontSize { get; set; }       // background: iMain fontSizeMain, iListCell fontSizeMainTitle   //typ 10

        public int ValueLabelFontSize { get; set; } //derived: label and value font sizes ought to be the same.

        public int horizontalCellFontSize { get; set; }  // background: table view cell horizontal         //typ 7 
        public int horizontalHeaderFontSize { get; set; } // background: table view cell horizontal header  //typ 12

        public int titleFontSize { get; set; }      // background: iMain fontSizeMain + 1                            //typ 8
        public int sectionHeaderFontSize { get; set; }      // background: iListCell fontSizeSecondaryTitle  //typ 12

        public int toolbarIconSize { get; set; }       // background: iMain settingToolbarIconSize                   // typ 32
        public int toolbarFontSize { get; set; }       // background: same as body

        public int buttonBorderRadius { get; set; }     // background: button border radius, 24 is a perfect oval    //typ 24

        /// <summary>
        /// Fixed at 16, unlike the settable sizes above.
        /// </summary>
        public int toolbarButtonPaddingPhone => 16;//button padding for the toolbar

        //Salesforce Sans Font Styles
        public string FontFamilyRegular => GetSalesforceSansFontFamily("Regular");
        public string FontFamilyBold => GetSalesforceSansFontFamily("Bold");
        public string FontFamilyBoldItalic => GetSalesforceSansFontFamily("BoldItalic");
        public string FontFamilyItalic => GetSalesforceSansFontFamily("Italic");
        public string FontFamilyLight => GetSalesforceSansFontFamily("Light");
        public string FontFamilyLightItalic => GetSalesforceSansFontFamily("LightItalic");
        public string FontFamilyThin => GetSalesforceSansFontFamily("Thin");
        public string FontFamilyThinItalic => GetSalesforceSansFontFamily("ThinItalic");

        /// <summary>
        /// The same type text is used both in the file name and in the family name after '#', so a
        /// new style needs both to follow that naming.
        /// </summary>
        private string GetSalesforceSansFontFamily(string type)
        {
            var str = $"SalesforceSans-{type}.ttf#SalesforceSans-{type}";
            return str;
        }
    }

}
