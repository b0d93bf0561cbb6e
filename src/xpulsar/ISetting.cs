/*
 * Declares the app's settings contract: typed lookups of configuration keys, a separate store of
 * local properties, per-object and per-record-type UI and behavior switches, colors, fonts and
 * document options. Typed getters return a bool and deliver the value through a ref parameter, so
 * the caller must initialize that variable first. Whatever the implementation does not write keeps
 * the caller's value. Several methods declare optional parameters; for calls made through this
 * interface those defaults come from these declarations, not from the implementing class.
 */
using System;
using System.Collections.Generic;
using Garnovia;
using xpulsar.Util;
using Xamarin.Forms;

namespace xpulsar
{
    public interface ISetting
    {		
        void setupConfigurationDefaults();
        bool UserIsLicensed();
        /// <summary>
        /// Overload of the parameterless setupConfigurationDefaults that takes a specific
        /// configuration subsystem.
        /// </summary>
        void setupConfigurationDefaults(IConfigurationSubsystem confsub);

        /// <summary>
        /// The Get*Setting family shares one shape: key in, value by ref, bool out.
        /// </summary>
        bool GetBoolSetting(string key, ref bool value);
        bool GetIntSetting(string key, ref int value);
        bool GetInt64Setting(string key, ref Int64 value);
        bool GetDoubleSetting(string key, ref double value);
        bool GetSetting(string key, ref string value);
        bool GetSettingDate(string key, ref string value);
        bool GetSettingServerDate(string key, ref string value);
        /// <summary>
        /// Unlike the ref getters, this one and GetSettingAsSet use out, so the implementation must
        /// assign dict or set on every return path.
        /// </summary>
        bool GetSettingAsDictionary(string key, out IDictionary<string, string> dict);
        /// <summary>
        /// defaultValue defaults to null when omitted.
        /// </summary>
        bool GetSettingAsSet(string key, out HashSet<string> set, HashSet<string> defaultValue = null);
        bool GetAttachmentForSetting(string key, ref string value);
        bool GetSettingAttachmentDate(string key, ref string value);
        bool GetSettingAttachmentServerDate(string key, ref string value);
        string GetFormattedSetting(string settingFormat, string sobjectType, string recordTypeId);
        /// <summary>
        /// Local properties have their own get, set and delete methods, apart from the Get*Setting
        /// family.
        /// </summary>
        bool GetLocalProperty(string key, ref string value);
        bool GetLocalBoolProperty(string key, ref bool value);
        bool GetLocalIntProperty(string key, ref int value);
        bool GetLocalInt64Property(string key, ref long value);
        /// <summary>
        /// The setters take values directly and return bool, while the matching getters use ref.
        /// </summary>
        bool SetLocalProperty(string key, string value);
        bool SetLocalBoolProperty(string key, bool value);
        bool SetLocalIntProperty(string key, int value);
        bool SetLocalInt64Property(string key, long value);
        bool DeleteLocalProperty(string key);
        /// <summary>
        /// Deletes by key prefix rather than by exact key.
        /// </summary>
        bool DeleteLocalPropertyPrefix(string keyPrefix);
        string[] GetAllKeys();
        /// <summary>
        /// The parsed color comes back through out parsedColor alongside the bool.
        /// </summary>
        bool extractColorFromSetting(string colorSetting, out Color parsedColor);
        /// <summary>
        /// The out settingExists lets the caller tell a missing setting apart from a setting that
        /// lacks the item.
        /// </summary>
        bool IsItemInSetting(string item, string key, out bool settingExists);
        /// <summary>
        /// inEditMode defaults to false here and in NavigationBarColor.
        /// </summary>
        Color NavigationTextColor(bool inEditMode = false);
        Color NavigationBarColor(bool inEditMode = false);
        int DatePickerMinuteInterval();
        List<string> GetRecipientList(string settingKey);
        List<string> GetSettingEmails();
        List<string> GetCCSettingEmails();
        View GetHomePageBackgroundView(out string imagePath);
        View GetHomePageToolbarLogoImage();
        string LabelOverrideForTabLabel(string tabLabel);
        string GetDefaultAppName();
        string GetPinnedFilter(string sobjectType);
        bool SetPinnedFilter(string sobjectType, string filter);
        StringList GetSyncListViewDisabledObjectTypeList();
        HashSet<string> GetListViewContainsSearchFieldSet(string sobjectType);
        bool ObjectListExportEnabled(string sobjectType);
        bool HideTopLevelCreateButton(string sobjectType);
        bool ApiHideTopLevelCreateButton(string sobjectType);
        bool DenyObjectCreate(string sobjectType);
        bool DenyObjectModify(string sobjectType);
        bool ShouldDefaultToRelatedList(string sobjectType);
        bool IsRecentListViewEnabled();
        bool IsReferenceListViewSelectorEnabled();
        bool isSingleObjectRefreshEnabled(string objectType, string recordTypeId);
        bool IsAllRecordsListViewAlwaysEnabled();
        /// <summary>
        /// The bool return comes with the sort text through out sortOrderString.
        /// </summary>
        bool ListViewSortClauseForObjectType(string objectType, out string sortOrderString);
        string HTMLDocumentIdForObjectType(string objectType);
        bool IsProductFlow(string childSObjectType);
        /// <summary>
        /// The multi-create lookups key on both sobjectType and recordTypeId.
        /// </summary>
        List<string> GetMultiCreateListFields(string sobjectType, string recordTypeId);
        List<string> GetMultiCreateTitleFields(string sobjectType, string recordTypeId);
        List<string> GetMultiCreateStatusFields(string sobjectType, string recordTypeId);
        int GetMultiCreateInitialRowCount(string sobjectType, string recordTypeId);
        string GetInitialSyncRecordLimits();
        string GetSyncFilterForSObjectType(string sobjectType);
        bool cellularAutoSyncEnabled();
        bool cellularBase64SyncEnabled();
        bool serverDeletesShouldCascadeLocalDeletes();
        /// <summary>
        /// objectType defaults to null when omitted.
        /// </summary>
        string syncConflictResolvePolicy(string objectType = null);
        string syncFieldsForObject(string objectType);
        string GetAfterSyncTriggerPSL();
        List<string> GetRollupFields();
        Dictionary<string, string> GetOfflineUrlFields(string objectType);
        View GetViewFromIconSetting(string setting, LightningBaseIcon defaultIcon);
        View GetDocumentIcon(string objectType);
        View GetCustomButtonsIcon(string objectType);
        View GetCustomLinksIcon();
        string BarcodeScanAction(string sobjectType);
        string BarcodeScanLookupWhereClauseAction(string sobjectType);
        /// <summary>
        /// sobjectType defaults to null when omitted.
        /// </summary>
        string BarcodeScannerNextButtonName(string sobjectType = null);
        HashSet<string> BarcodeScannerTargetsForReferenceTable(string objectType);
        bool GetBarcodeScannerSkipNextButton(string sobjectType);
        IReadOnlyList<string> GetBarcodeFormatsForObject(string sobjectType);
        bool ReferenceLookupShortcutEnabledForObject(string objectType);
        bool IsEventRecurrenceEnabled();
        bool EnablePullToRefresh(string objectType);
        /// <summary>
        /// Returns three values through out parameters: a default color, a field name and a
        /// dictionary of colors keyed by string.
        /// </summary>
        void GetEventColorPulsarSettings(out Color sfEventDefaultColor, out string sfEventColorField, out Dictionary<string, Color> sfEventColorValues);
        bool IsTaskRecurrenceEnabled();
        bool IsMultiCreateEnabled(string childSObjectType, string parentRecordTypeId);
        bool FlattenedPicklistStyleEnabled();
        HashSet<string> GetAttachmentCreateOptions();
        int AttachmentImageQuality();
        int AttachmentMaxSidePixels();
        List<DocumentButtonAction> GetDocumentButtonActions(string sobjectType, string recordTypeId);
        List<CustomButtonAction> GetCustomButtons(string sobjectType, string recordTypeId);
        List<CustomLinkAction> GetCustomLinks(string sobjectType, string recordTypeId);
        bool IsProductChainingEnabled();
        string GetReferenceFieldPSLWhereClause(string sobjectType, string recordTypeId, string fieldName);
        string GetFieldAfterUpdatePSL(string sobjectType, string recordTypeId, string fieldName);

        /// <summary>
        /// SFDCFormulaEnabled and SFDCValidationRulesEnabled are read-only properties.
        /// </summary>
        bool SFDCFormulaEnabled { get; }
        bool SFDCValidationRulesEnabled { get; }
        /// <summary>
        /// Method form that also reports, through out settingExists, whether the setting was
        /// present; ExperimentalFeaturesEnabled is the property form.
        /// </summary>
        bool ExperimentalFeaturesEnabledBySetting(out bool settingExists);
        bool ExperimentalFeaturesEnabled { get; }
        /// <summary>
        /// The color properties are read-only.
        /// </summary>
        Color MainBackgroundColor { get; }
        Color defaultTabBackgroundColor { get; }
        Color MainTextColor { get; }
        Color labelTextColor { get; }
        Color darkGrayLabelTextColor { get; }
        Color obdelinOrange { get; }
        Color obdelinGreen { get; }
        Color PulsarBlueColor { get; }
        Color pulsarOrange { get; }
        Color defaultHomeTabColor { get; }
        Color colorForLinks { get; }
        Color colorForDestructiveAction { get; }
        Color colorForToolbarText { get; }
        /// <summary>
        /// The font, icon, border and size properties from here to buttonBorderRadius have setters.
        /// </summary>
        int labelFontSize { get; set; }
        int mainFontSize { get; set; }
        int ValueLabelFontSize { get; set; }
        int horizontalCellFontSize { get; set; }
        int horizontalHeaderFontSize { get; set; }
        int titleFontSize { get; set; }
        int sectionHeaderFontSize { get; set; }
        int toolbarIconSize { get; set; }
        int toolbarFontSize { get; set; }
        int buttonBorderRadius { get; set; }
        /// <summary>
        /// Unlike the sizes above it, this one is read-only.
        /// </summary>
        int toolbarButtonPaddingPhone { get; }
        string FontFamilyRegular { get; }
        string FontFamilyBold { get; }
        string FontFamilyBoldItalic { get; }
        string FontFamilyItalic { get; }
        string FontFamilyLight { get; }
        string FontFamilyLightItalic { get; }
        string FontFamilyThin { get; }
        string FontFamilyThinItalic { get; }

        IList<Models.ValidationRule> GetSFDCValidationRules(string objType);
        IDictionary<string, QuickActionPredefinedField> GetQuickActionPredefinedFields(string quickActionName);
        bool QuickActionsDisplayAfterCreate();
        bool GetFSLEnableFullEditOnRecords();
        /// <summary>
        /// relatedListName defaults to null when omitted.
        /// </summary>
        bool ShouldHideSpecificButton(string buttonName, string objectType, string recordTypeId, string relatedListName = null);
        string GetRelatedListPSLWhereClause(string parentSObjectType, string parentRecordTypeId, string relatedListName);
        string GetAttachmentDefaultFileNameForSObjectAndRecordTypeId(string sobjectType, string recordTypeId);
        string GetSignatureCaptureTextForSObjectTypeAndRecordTypeId(string sobjectType, string recordTypeId);
        string GetSignatureCaptureFileNameForSObjectTypeAndRecordTypeId(string sobjectType, string recordTypeId);
        string GetSignatureCaptureDynamicFileNameSourceForSObject(string sobjectType);
        bool SignatureCaptureImageOutputForSObjectTypeAndRecordTypeId(string sobjectType, string recordTypeId);
        string GetBeforeSignatureCapturePSLForSObjectTypeAndRecordTypeId(string sobjectType, string recordTypeId);
        string DocumentsHTMLResources();
        List<string> htmlResourceSettingKeysForId(string docId);
        string DocumentsHTMLResourcesForId(string docId);
        bool IsDocumentHTMLNavigationEnabled(string docId);
        bool ShouldHideEntireHTMLNavigationBar(string docId);
        /// <summary>
        /// Both settingExists and settingValue are ref, so the caller must initialize them, and
        /// either keeps its value if the implementation does not write it.
        /// </summary>
        void CheckGlobalAndDocumentSpecificSetting(string settingToCheck, string docId, ref bool settingExists, ref bool settingValue);
        bool JSDevelopmentServerEnabledForDocId(string docId);
        void InitTestUser();
        bool IsTestUser();
        bool ParsePulsarTestString();
        void UpdateLoggingLevel();
        HashSet<string> GetFSLToolbarItemsVisibleSet(string sobjectType, string recordTypeId);
    }
}
