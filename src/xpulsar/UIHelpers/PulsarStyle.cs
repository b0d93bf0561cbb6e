/*
 * Supplies the app's shared look as static read-only properties (colors, font family names and
 * device-dependent sizes) and turns object-type and icon names into icon labels. Every style
 * property is recomputed on each read, so values taken from Setting.Instance, LightningColors or
 * the device idiom show their current state rather than a cached copy. Many properties only
 * forward to another one, so changing a base value moves all of its aliases at once. Icon lookups
 * normalize a name, pick one of four static name-to-icon dictionaries by category, fall back to
 * the standard "Default" entry on a miss, and pass the result to IconLabel, which builds a
 * white-glyph label on the icon's own background color.
 */
using System;
using System.Collections.Generic;
using xpulsar;
using xpulsar.Util;
using xpulsar.CustomRenderedControls;
using Xamarin.Forms;

namespace xpulsar.UIHelpers
{
    /// <summary>
    /// Static holder with no per-instance state. The only stored data are the four icon
    /// dictionaries at the end of the class: their initializers fill them once, and every method
    /// shown here only reads them, through TryGetValue or the indexer.
    /// </summary>
    public static class PulsarStyle  
    {
        /// <summary>
        /// Read from a settings field on every access rather than from the LightningColors palette,
        /// so link color follows whatever Setting.Instance holds at the moment a view is built.
        /// </summary>
        public static Color LinkColor  =>  Setting.Instance.colorForLinks; 
        /// <summary>
        /// Base text color that most other text colors below forward to: related-list headers, list
        /// row labels, home labels, component values, checkboxes, recurrence text, rich-text and
        /// edit text, and section header text. Changing this palette index retints all of them
        /// together.
        /// </summary>
        public static Color MainTextColor => LightningColors.ColorForIndex(259);
        /// <summary>
        /// Forwards to MainTextColor instead of holding its own value, so it changes only when
        /// MainTextColor changes.
        /// </summary>
        public static Color RelatedListHeaderTextColor => MainTextColor;
        /// <summary>
        /// List rows alternate between this settings-driven main background and the fixed edit
        /// background used for odd rows. If Setting.Instance.MainBackgroundColor is set to the same
        /// color as SObjectEditBackgroundColor, the striping disappears.
        /// </summary>
        public static Color ListViewCellEvenRowBackgroundColor => MainBackgroundColor;
        /// <summary>
        /// Odd rows share SObjectEditBackgroundColor, so retinting edit forms also retints every
        /// odd list row.
        /// </summary>
        public static Color ListViewCellOddRowBackgroundColor => SObjectEditBackgroundColor;
        /// <summary>
        /// Taken from Setting.Instance on each read, so a settings change appears the next time a
        /// view reads this property. It also drives the even list rows through
        /// ListViewCellEvenRowBackgroundColor.
        /// </summary>
        public static Color MainBackgroundColor => Setting.Instance.MainBackgroundColor;
        /// <summary>
        /// The primary and secondary row labels both resolve to MainTextColor. They look different
        /// only if one of them is given its own value here.
        /// </summary>
        public static Color ListViewPrimaryRowLabelColor => MainTextColor;
        public static Color ListViewSecondaryRowLabelColor => MainTextColor;
        /// <summary>
        /// Cancel text uses its own palette index and is independent of MainTextColor.
        /// </summary>
        public static Color CancelTextColor => LightningColors.ColorForIndex(260);
        /// <summary>
        /// Uses the same palette index as ComponentBorderColor but is a separate property.
        /// ComponentCheckboxBorderColor follows this one, while section header backgrounds follow
        /// the other, so changing only one index splits the two groups apart.
        /// </summary>
        public static Color CellBorderColor => LightningColors.ColorForIndex(10);
        /// <summary>
        /// The master page and its header both borrow the bottom toolbar color. Changing
        /// BottomToolbarBackgroundColor therefore recolors the toolbar, the master page, the master
        /// header and the related-list headers together.
        /// </summary>
        public static Color MasterPageBackgroundColor => BottomToolbarBackgroundColor;
        public static Color MasterPageHeaderBackgroundColor => BottomToolbarBackgroundColor;
        /// <summary>
        /// A fixed RGB value rather than a setting, so edit forms and odd list rows do not follow
        /// theme changes made through Setting.Instance.
        /// </summary>
        public static Color SObjectEditBackgroundColor => Color.FromRgb(250, 250, 249);
        /// <summary>
        /// Related-list headers forward to the toolbar color and are not tied to the section header
        /// colors further down.
        /// </summary>
        public static Color SObjectRelatedListHeaderColor => BottomToolbarBackgroundColor;
        /// <summary>
        /// Home page labels share the main text color. Their font family and size are set
        /// separately below.
        /// </summary>
        public static Color HomePageLabelColor => MainTextColor;
        /// <summary>
        /// A fixed RGB base for four properties: itself, MasterPageBackgroundColor,
        /// MasterPageHeaderBackgroundColor and SObjectRelatedListHeaderColor.
        /// </summary>
        public static Color BottomToolbarBackgroundColor => Color.FromRgb(245, 245, 245);
        /// <summary>
        /// Read from Setting.Instance on every access, like LinkColor and MainBackgroundColor.
        /// </summary>
        public static Color PulsarBlueColor => Setting.Instance.PulsarBlueColor;

        /// <summary>
        /// Component labels take their own palette index, so labels can differ from component
        /// values, which all forward to MainTextColor.
        /// </summary>
        public static Color ComponentLabelTextColor => LightningColors.ColorForIndex(316);
        /// <summary>
        /// The read-only value color and the edit value color below both resolve to MainTextColor.
        /// </summary>
        public static Color ComponentValueTextColor => MainTextColor;
        public static Color ComponentEditValueTextColor => MainTextColor;
        /// <summary>
        /// Checkbox borders follow CellBorderColor, not ComponentBorderColor, even though both
        /// currently use the same palette index.
        /// </summary>
        public static Color ComponentCheckboxBorderColor => CellBorderColor;
        public static Color ComponentCheckboxTextColor => MainTextColor;
        public static Color ComponentRecurrenceTextColor => MainTextColor;
        /// <summary>
        /// The base for SObjectSectionHeaderBackgroundColor. Changing this index recolors component
        /// borders and section header backgrounds together.
        /// </summary>
        public static Color ComponentBorderColor => LightningColors.ColorForIndex(10);
        /// <summary>
        /// The color handed to the rich-text web view is the same MainTextColor used by native
        /// labels, which keeps both kinds of text alike.
        /// </summary>
        public static Color ComponentRichTextEditWebViewTextColor => MainTextColor;
        public static Color ComponentEditTextTextColor => MainTextColor;

        /// <summary>
        /// Section header backgrounds reuse the component border color rather than having a palette
        /// entry of their own.
        /// </summary>
        public static Color SObjectSectionHeaderBackgroundColor => ComponentBorderColor;
        /// <summary>
        /// A fixed RGB value, not derived from ComponentBorderColor like the darker section header
        /// background above.
        /// </summary>
        public static Color SObjectSectionHeaderLightBackgroundColor => Color.FromRgb(240, 240, 247);
        /// <summary>
        /// Section header text follows MainTextColor, so its contrast against ComponentBorderColor
        /// depends on two separate palette indexes.
        /// </summary>
        public static Color SObjectSectionHeaderTextColor => MainTextColor;
        /// <summary>
        /// Asks Setting.Instance for the navigation bar color, passing false. The value is
        /// recomputed on each read, so a settings change applies to the next bar that reads it.
        /// </summary>
        public static Color SObjectNavigationBarBackgroundColor => Setting.Instance.NavigationBarColor(false);
        /// <summary>
        /// Passes the same false argument as the bar color above, so the text and the bar ask
        /// settings for the same variant. Change both arguments together to keep them paired.
        /// </summary>
        public static Color SObjectNavigationBarTextColor => Setting.Instance.NavigationTextColor(false);
   
        /// <summary>
        /// Font family names come from settings as strings. Properties in this block use either the
        /// regular or the bold variant.
        /// </summary>
        public static string MainTextFontFamily => Setting.Instance.FontFamilyRegular;
        /// <summary>
        /// Home page labels and pickers use the bold variant. Switching settings' bold family
        /// changes both, along with the segmented control.
        /// </summary>
        public static string HomePageLabelFontFamily => Setting.Instance.FontFamilyBold;
        public static string PickerFontFamily => Setting.Instance.FontFamilyBold;
        
        /// <summary>
        /// Every component font family in this group uses the regular variant, including the one
        /// passed to the rich-text web view, so all component text changes together with
        /// Setting.Instance.FontFamilyRegular.
        /// </summary>
        public static string ComponentLabelFontFamily => Setting.Instance.FontFamilyRegular;
        public static string ComponentValueFontFamily => Setting.Instance.FontFamilyRegular;
        public static string ComponentEditValueFontFamily => Setting.Instance.FontFamilyRegular;
        public static string ComponentRecurrenceFontFamily => Setting.Instance.FontFamilyRegular;
        public static string ComponentRichTextEditWebViewFontFamily => Setting.Instance.FontFamilyRegular;
        public static string ComponentEditTextFontFamily => Setting.Instance.FontFamilyRegular;

        /// <summary>
        /// Section headers use the regular family. The segmented control on the next line uses
        /// bold, so the two can be changed independently.
        /// </summary>
        public static string SObjectSectionHeaderFontFamily => Setting.Instance.FontFamilyRegular;
        public static string SObjectSegmentedControlFontFamily => Setting.Instance.FontFamilyBold;
        /// <summary>
        /// Forwards to the icon type's own family name. Labels built by IconLabel instead take
        /// their family from each individual icon.
        /// </summary>
        public static string LightningIconsFontFamily => LightningBaseIcon.LightningIconsFontFamily;

        /// <summary>
        /// Every idiom other than Phone (tablet, desktop, TV and others) gets the larger value: 15
        /// against 13 on a phone. ComponentValueFontSize, ComponentEditValueFontSize and
        /// SObjectSectionHeaderFontSize follow it directly, and through ComponentValueFontSize so
        /// do the edit-text and rich-text sizes.
        /// </summary>
        public static double MainTextFontSize => Device.Idiom != TargetIdiom.Phone ? 15 : 13;
        /// <summary>
        /// Related-list text is 25 on non-phone idioms and 20 on phones. It is separate from
        /// RelatedHeaderFontSize, which uses 25 and 15.
        /// </summary>
        public static double RelatedListsFontSize => Device.Idiom != TargetIdiom.Phone ?  25 : 20;
        /// <summary>
        /// The icon in a related-object row is 60 on non-phone idioms and 40 on phones, smaller
        /// than the 80 and 50 row and header heights that contain it.
        /// </summary>
        public static double RelatedObjectIconSize => Device.Idiom != TargetIdiom.Phone ?  60 : 40;
        /// <summary>
        /// The related header is 80 high on non-phone idioms and 50 on phones, the same numbers as
        /// RelatedObjectListRowHeight. The two are separate literals, so changing one does not move
        /// the other.
        /// </summary>
        public static double RelatedHeaderViewHeight => Device.Idiom != TargetIdiom.Phone ? 80 : 50;
        /// <summary>
        /// Header margins halve on phones, from 10 to 5, in step with the smaller header height.
        /// </summary>
        public static double RelatedHeaderViewMargins => Device.Idiom != TargetIdiom.Phone ? 10 : 5;
        /// <summary>
        /// Header text is 25 on non-phone idioms and 15 on phones. The phone value differs from
        /// RelatedListsFontSize's 20.
        /// </summary>
        public static double RelatedHeaderFontSize => Device.Idiom != TargetIdiom.Phone ? 25 : 15;
        /// <summary>
        /// Returned as int, unlike its double neighbors, for callers that need an integral row
        /// height. The values are 80 on non-phone idioms and 50 on phones.
        /// </summary>
        public static int RelatedObjectListRowHeight => Device.Idiom != TargetIdiom.Phone ? 80 : 50;
        /// <summary>
        /// Component labels are 13 on non-phone idioms and 10 on phones, which keeps them below the
        /// 15 and 13 value sizes that come from MainTextFontSize.
        /// </summary>
        public static double ComponentLabelFontSize => Device.Idiom != TargetIdiom.Phone ? 13 : 10;
        /// <summary>
        /// The read and edit value sizes both follow MainTextFontSize. On a phone each reads 13.
        /// </summary>
        public static double ComponentValueFontSize => MainTextFontSize;
        public static double ComponentEditValueFontSize => MainTextFontSize;
        /// <summary>
        /// A fixed 18 on every idiom, unlike the idiom-dependent sizes above.
        /// </summary>
        public static double HomePageLabelFontSize => 18;

        /// <summary>
        /// The checkbox size is the same on every idiom and does not scale with MainTextFontSize.
        /// </summary>
        public static double ComponentCheckboxSize => 25;
        /// <summary>
        /// Component header labels get a fixed height of 26 on every idiom.
        /// </summary>
        public static double ComponentHeaderLabelHeight => 26;
        
        /// <summary>
        /// Two hops away from the base: ComponentValueFontSize, then MainTextFontSize. A phone
        /// therefore reads 13 and other idioms read 15.
        /// </summary>
        public static double ComponentEditTextFontSize => ComponentValueFontSize;
        /// <summary>
        /// The size given to the rich-text web view follows the same chain, so web-rendered text
        /// matches the size of native component text.
        /// </summary>
        public static double ComponentRichTextEditWebViewFontSize => ComponentValueFontSize;

        /// <summary>
        /// A fixed height of 30 on every idiom, while SObjectSectionHeaderFontSize changes with the
        /// idiom.
        /// </summary>
        public static double SObjectSectionHeaderHeight => 30;
        /// <summary>
        /// The record header title is 26 on non-phone idioms and 15 on phones.
        /// </summary>
        public static double SObjectHeaderTitleFontSize => Device.Idiom != TargetIdiom.Phone ? 26 : 15;
        /// <summary>
        /// The record header icon is 80 on non-phone idioms and 50 on phones, the same sizes as the
        /// related headers.
        /// </summary>
        public static double SObjectHeaderIconSize => Device.Idiom != TargetIdiom.Phone ? 80 : 50;
        /// <summary>
        /// Detail lines under the record header are 15 on non-phone idioms and 12 on phones.
        /// </summary>
        public static double SObjectHeaderDetailsFontSize => Device.Idiom != TargetIdiom.Phone ? 15 : 12;
        /// <summary>
        /// The edit page title is a fixed 20 on every idiom.
        /// </summary>
        public static double SObjectEditTitleFontSize => 20;
        /// <summary>
        /// Section header text follows MainTextFontSize, giving 15 or 13 inside the fixed 30
        /// height.
        /// </summary>
        public static double SObjectSectionHeaderFontSize => MainTextFontSize;
        /// <summary>
        /// The segmented control font is a fixed 15 on every idiom, with the bold family from
        /// SObjectSegmentedControlFontFamily.
        /// </summary>
        public static double SObjectSegmentedControlFontSize => 15;
        /// <summary>
        /// The navigation bar height is a fixed 60 on every idiom, while its text and icon sizes
        /// come from settings.
        /// </summary>
        public static double SObjectNavigationBarHeight => 60;
        /// <summary>
        /// The toolbar text and icon sizes are read from settings fields on every access. The icon
        /// size is shared with ToolbarContextMenuButtonFontSize.
        /// </summary>
        public static double SObjectNavigationBarTextSize => Setting.Instance.toolbarFontSize;
        public static double SObjectNavigationBarIconSize => Setting.Instance.toolbarIconSize;
        /// <summary>
        /// The record and home toolbars are both 44 high, set as separate literals. Changing one
        /// leaves the other, and the 44 context menu button, unchanged.
        /// </summary>
        public static double SObjectBottomToolbarHeight => 44;
        public static double HomePageBottomToolbarHeight => 44;
        /// <summary>
        /// The record page's context menu button: its glyph at the toolbar icon size, in a square as
        /// high as the toolbars.
        /// </summary>
        public static double ToolbarContextMenuButtonFontSize => Setting.Instance.toolbarIconSize;
        /// <summary>
        /// The 44 here matches the toolbar heights only by literal. Changing
        /// SObjectBottomToolbarHeight or HomePageBottomToolbarHeight does not change it, so edit
        /// these values together to keep the button square and as high as the bar.
        /// </summary>
        public static double ToolbarContextMenuButtonWidth => 44;
        /// <summary>
        /// Must equal ToolbarContextMenuButtonWidth for the button to stay square.
        /// </summary>
        public static double ToolbarContextMenuButtonHeight => 44;

        /// <summary>
        /// True for every non-phone idiom, the same test that picks the larger sizes above. It
        /// therefore also holds on desktop and other non-phone idioms.
        /// </summary>
        public static Boolean IsTablet => Device.Idiom != TargetIdiom.Phone;

        /// <summary>
        /// Dispatches on an exact, case-sensitive category string. "Standard" goes through
        /// StandardIconName normalization and the Default fallback. "Utility" uses the name as
        /// given. Every other category, including "Action" and "Custom", returns null without any
        /// lookup; use ActionIcon for action names.
        /// </summary>
        public static LULabel GetIcon(string iconCategory, string objectType, double size = 80)
        {
            switch(iconCategory) {
                case "Standard":
                    return StandardIcon(objectType, size);
                case "Utility":
                    return UtilityIcon(objectType, size);
                // An unrecognized category yields null here, whereas IconInfo would substitute the
                // standard Default icon for the same input.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Looks the name up in the action dictionary through IconInfo. IconInfo substitutes the
        /// standard Default icon on a miss, so an unknown name such as "Unknown" returns a Default
        /// label rather than null.
        /// </summary>
        public static LULabel ActionIcon(string iconName, double size = 80)
        {
            LightningBaseIcon iconInfo = IconInfo("Action", iconName);

            // Only reached when IconInfo returns null, which in the code shown happens only for an
            // empty iconName.
            if (iconInfo == null)
                return null;

            // The requested size becomes the label's font size, so a size of 40 gives a 40-point
            // glyph.
            return IconLabel(iconInfo, size);
        }

        /// <summary>
        /// Same flow as ActionIcon but over the utility dictionary. The name is not normalized, so
        /// keys must match exactly: "Chevronright" finds its icon, while "chevronright" misses and
        /// returns the standard Default label.
        /// </summary>
        public static LULabel UtilityIcon(string iconName, double size = 80)
        {
            LightningBaseIcon iconInfo = IconInfo("Utility", iconName);

            if (iconInfo == null)
                return null;

            // The label gets the utility icon's own font family and background color from
            // IconLabel.
            return IconLabel(iconInfo, size);
        }

        /// <summary>
        /// Repeats StandardIcon's normalization and dictionary choice but stops before the Default
        /// fallback, so it reports whether StandardIcon would return a specific icon rather than
        /// the generic one. Example: "standard-account" becomes "Account" and gives true;
        /// "Invoice__c" becomes "Invoice", which is not in the standard dictionary, and gives
        /// false.
        /// </summary>
        public static Boolean HasStandardIcon(string objectType)
        {
            // A null input stays null through StandardIconName and ends at the false return below.
            objectType = StandardIconName(objectType);

            if (objectType == null)
                return false;

            LightningBaseIcon iconInfo = null;
            
            // An ordinal prefix test. Renamed keys such as "Custom100", and any other name that
            // begins with "Custom", are looked up only in the custom dictionary. The standard
            // dictionary's own "Custom" and "CustomNotification" entries are therefore not reached
            // from here.
            if (objectType.StartsWith("Custom", StringComparison.Ordinal))
                customIconEnumMap.TryGetValue(objectType, out iconInfo);
            else
                standardIconMap.TryGetValue(objectType, out iconInfo);

            // TryGetValue leaves the out value null on a miss, so a non-null value means the key
            // was found in the chosen dictionary.
            return iconInfo != null;
        }

        /// <summary>
        /// Turns an object-type name into an icon key in four steps: strip a leading "standard-",
        /// drop the "__c" suffix, upper-case the first character, then apply the CustomObjectType
        /// renames. Examples: "standard-account" becomes "Account"; "Invoice__c" becomes "Invoice";
        /// "Chatter" becomes "Feed"; "Sites" becomes "Custom100". A null input returns null.
        /// </summary>
        public static string StandardIconName(string objectType)
        {
            // Null is passed through so that callers can test one null result instead of guarding
            // each step.
            if (objectType == null)
                return null;

            // The prefix test is ordinal and case-sensitive, so only the exact lower-case
            // "standard-" is stripped. "Standard-account" keeps its prefix and then misses every
            // dictionary.
            const string standardPrefix = "standard-";
            if (objectType.StartsWith(standardPrefix, StringComparison.Ordinal))
                objectType = objectType.Substring(standardPrefix.Length);

            // The suffix test is checked at the end of the name, but the cut uses IndexOf, which
            // finds the first "__c". For a name that ends in "__c", everything from its first
            // "__c" onward is dropped: "Invoice__c" becomes "Invoice".
            const string customObjPostfix = "__c";
            if (objectType.EndsWith(customObjPostfix, StringComparison.Ordinal))
                objectType = objectType.Substring(0, objectType.IndexOf(customObjPostfix, StringComparison.Ordinal));

            // Only the first character changes case and the rest is kept, so "workOrder" becomes
            // "WorkOrder" and matches, while "WORKORDER" stays as it is and misses. Char.ToUpper
            // uses the current culture. A one-character name goes through the else branch ("a"
            // becomes "A"), and an empty name stays empty.
            if (objectType.Length > 1)
                objectType = Char.ToUpper(objectType[0]) + objectType.Substring(1);
            else
                objectType = objectType.ToUpper();

            // The renames run after capitalization, so CustomObjectType compares against the
            // capitalized form of the name.
            objectType = CustomObjectType(objectType);

            return objectType;
        }

        /// <summary>
        /// Normalizes through StandardIconName and picks the custom or standard dictionary by the
        /// "Custom" prefix, exactly like HasStandardIcon. It then falls back to the standard
        /// "Default" entry. It looks up the dictionaries directly rather than through IconInfo, so
        /// an empty normalized name also ends at Default instead of null.
        /// </summary>
        public static LULabel StandardIcon(string objectType, double size = 80)
        {
            objectType = StandardIconName(objectType);

            // With the Default entry present, a null object type is the only input that reaches
            // this return.
            if (objectType == null)
                return null;

            LightningBaseIcon iconInfo = null;

            if (objectType.StartsWith("Custom", StringComparison.Ordinal))
                customIconEnumMap.TryGetValue(objectType, out iconInfo);
            else
                standardIconMap.TryGetValue(objectType, out iconInfo);

            // The fallback always reads the standard dictionary, even when the miss happened in
            // the custom dictionary, for example "Custom999".
            if (iconInfo == null)
                standardIconMap.TryGetValue("Default", out iconInfo);

            // Returns null only if the standard dictionary has no "Default" key.
            if (iconInfo == null)
                return null;

            // Each call builds a new label, so the returned view can be placed in a single layout
            // without being shared.
            return IconLabel(iconInfo, size);
        }

        /// <summary>
        /// Returns icon data rather than a label. It first looks for a stored custom icon type in
        /// local settings under SLDSIconTypeString + "." + objectType. For a name ending in "__c"
        /// it also tries the parent's key. Without a stored type it uses objectType itself as a
        /// standard key, and it ends at the standard Default when that key misses.
        /// </summary>
        public static LightningBaseIcon IconForObjectType(
            string objectType, 
            string parentObjectType = null
        ) {
            // These starting values apply when a stored type is found. GetLocalProperty fills
            // iconType by ref and reports through its bool whether a stored value exists.
            string iconCategory = "Custom";
            string iconType = "";
            // The key is the settings prefix, a dot and the raw object type. For example,
            // objectType "Account" reads the property named SLDSIconTypeString + ".Account".
            bool hasIconType = Setting.Instance.GetLocalProperty(Setting.SLDSIconTypeString + "." + objectType, ref iconType);
            // The parent is consulted only for names ending in "__c" that have no stored type of
            // their own, and only when a parent is given. For other names the parent is ignored.
            if (!hasIconType && objectType.EndsWith("__c", StringComparison.Ordinal) && parentObjectType != null)
                hasIconType = Setting.Instance.GetLocalProperty(Setting.SLDSIconTypeString + "." + parentObjectType, ref iconType);
            // With no stored type for either the object or its parent, the object name itself
            // becomes a standard-dictionary key.
            if (!hasIconType) {
                iconCategory = "Standard";
                // The raw name is used without StandardIconName, so "Account" matches, while
                // "account", "standard-account" or "Invoice__c" miss and fall through to the
                // Default icon inside IconInfo.
                iconType = objectType;
            }

            // A found stored value is looked up in the custom dictionary. An unknown stored value,
            // such as "Custom999", already becomes the standard Default inside IconInfo.
            LightningBaseIcon iconInfo = IconInfo(iconCategory, iconType);
            // IconInfo returns null only for an empty key. This covers a stored property whose
            // value is empty, or an empty objectType, both of which end at the standard Default
            // icon.
            if (iconInfo == null)
                iconInfo = IconInfo("Standard", "Default");
            // The caller receives a LightningBaseIcon and can pass it to IconLabel with whatever
            // size it needs.
            return iconInfo;
        }

        /// <summary>
        /// Maps a few object names to different icon keys by exact, ordinal, case-sensitive
        /// comparison, with the first match returning. A name that matches nothing is returned
        /// unchanged. Examples: "Product2" becomes "Product", "CollaborationGroup" becomes "Groups"
        /// and "CombinedAttachment" becomes "File".
        /// </summary>
        private static String CustomObjectType(String objectType) {
            if (objectType.Equals("Chatter", StringComparison.Ordinal))  return "Feed"; 

            if (objectType.Equals("Order", StringComparison.Ordinal))  return "Orders"; 

            if (objectType.Equals("Product2", StringComparison.Ordinal))  return "Product"; 

            if (objectType.Equals("CollaborationGroup", StringComparison.Ordinal))  return "Groups"; 

            // Targets that begin with "Custom" make HasStandardIcon and StandardIcon look in the
            // custom dictionary instead of the standard one, through their prefix test.
            if (objectType.Equals("Sites", StringComparison.Ordinal))  return "Custom100"; 

            if (objectType.Equals("Workspace", StringComparison.Ordinal))  return "Custom21"; 

            if (objectType.Equals("ContentSubscriptions", StringComparison.Ordinal))  return "Custom30"; 

            if (objectType.Equals("CombinedAttachment", StringComparison.Ordinal))  return "File"; 

            if (objectType.Equals("Calendar", StringComparison.Ordinal))  return "Event"; 

            if (objectType.Equals("meetings", StringComparison.Ordinal))  return "Custom103";

            if (objectType.Equals("Documents", StringComparison.Ordinal))  return "Document"; 

            if (objectType.Equals("events", StringComparison.Ordinal))  return "Timeslot"; 

            if (objectType.Equals("tasks", StringComparison.Ordinal))  return "Task";

            // Unmatched names pass through so that ordinary keys such as "Account" reach the
            // dictionaries as they are.
            return objectType;
        }

        /// <summary>
        /// The category picks one of the four dictionaries by exact, case-sensitive match. An
        /// unknown category, or a name missing from the chosen dictionary, both end at the standard
        /// "Default" entry. An empty name returns null before any lookup; this is the only null
        /// result in the code shown.
        /// </summary>
        public static LightningBaseIcon IconInfo(String iconCategory, String objectType) {
            // The length check runs before any lookup, so an empty name returns null even though a
            // missing name would return Default.
            if (objectType.Length == 0)
                return null;

            LightningBaseIcon iconInfo = null;
            // A category matching none of the cases skips every lookup and leaves iconInfo null
            // for the fallback below.
            switch (iconCategory) {
                case "Action":
                    actionIconEnumMap.TryGetValue(objectType, out iconInfo);
                    break;
                case "Custom":
                    customIconEnumMap.TryGetValue(objectType, out iconInfo);
                    break;
                case "Standard":
                    standardIconMap.TryGetValue(objectType, out iconInfo);
                    break;        
                case "Utility":
                    utilityIconEnumMap.TryGetValue(objectType, out iconInfo);
                    break;
            }
            // Both a key miss and an unknown category arrive here. Example: ("Action", "Unknown")
            // misses the action dictionary and returns the standard Default icon.
            if (iconInfo == null) {
                // The indexer throws KeyNotFoundException if the key is absent rather than
                // returning null. The "Default" entry in standardIconMap is what keeps this line
                // from throwing.
                iconInfo = standardIconMap["Default"];
                // Asserts that the fallback lookup produced a value before it is returned.
                ErrorUtil.LUAssert(iconInfo != null);
                
            }
            // The returned icon comes from the static dictionaries rather than a new object, so
            // every caller asking for the same key gets the same LightningBaseIcon value.
            return iconInfo;
        }

        /// <summary>
        /// Builds a new label on each call. Callers must pass a non-null icon, because its members
        /// are read without a check. The glyph text is the icon's ToString result in the icon's own
        /// font family, the size becomes the font size, and the glyph is white and centered on the
        /// icon's background color.
        /// </summary>
        public static LULabel IconLabel(LightningBaseIcon iconInfo, double size) {
            return new LULabel { 
                FontFamily = iconInfo.FontFamily,
                Text = iconInfo.ToString(),
                FontSize = size,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                BackgroundColor = iconInfo.GetBackgroundColor(), 
            };    
        }

        //Map between the action icon name string in the Salesforce API and a corresponding LightningActionIcon
        //type.
        static IDictionary<string, LightningBaseIcon> actionIconEnumMap = new Dictionary<string, LightningBaseIcon>
        {
            {"AddContact", LightningActionIcon.ActionAddContact},
            {"AddFile", LightningActionIcon.ActionAddFile},
            {"AddPhotoVideo", LightningActionIcon.ActionAddPhotoVideo},
            {"AddRelationship", LightningActionIcon.ActionAddRelationship},
            {"Announcement", LightningActionIcon.ActionAnnouncement},
            {"Apex", LightningActionIcon.ActionApex},
            {"Approval", LightningActionIcon.ActionApproval},
            {"Back", LightningActionIcon.ActionBack},
            {"Call", LightningActionIcon.ActionCall},
            {"Canvas", LightningActionIcon.ActionCanvas},
            {"ChangeOwner", LightningActionIcon.ActionChangeOwner},
            {"ChangeRecordType", LightningActionIcon.ActionChangeRecordType},
            {"Check", LightningActionIcon.ActionCheck},
            {"Clone", LightningActionIcon.ActionClone},
            {"Close", LightningActionIcon.ActionClose},
            {"Defer", LightningActionIcon.ActionDefer},
            {"Delete", LightningActionIcon.ActionDelete},
            {"Description", LightningActionIcon.ActionDescription},
            {"DialIn", LightningActionIcon.ActionDialIn},
            {"Download", LightningActionIcon.ActionDownload},
            {"Edit", LightningActionIcon.ActionEdit},
            {"EditGroups", LightningActionIcon.ActionEditGroups},
            {"EditRelationship", LightningActionIcon.ActionEditRelationship},
            {"Email", LightningActionIcon.ActionEmail},
            {"Fallback", LightningActionIcon.ActionFallback},
            {"Filter", LightningActionIcon.ActionFilter},
            {"Flow", LightningActionIcon.ActionFlow},
            {"Follow", LightningActionIcon.ActionFollow},
            {"Following", LightningActionIcon.ActionFollowing},
            {"FreezeUser", LightningActionIcon.ActionFreezeUser},
            {"Goal", LightningActionIcon.ActionGoal},
            {"GoogleNews", LightningActionIcon.ActionGoogleNews},
            {"Info", LightningActionIcon.ActionInfo},
            {"JoinGroup", LightningActionIcon.ActionJoinGroup},
            {"LeadConvert", LightningActionIcon.ActionLeadConvert},
            {"LeaveGroup", LightningActionIcon.ActionLeaveGroup},
            {"LogACall", LightningActionIcon.ActionLogACall},
            {"LogEvent", LightningActionIcon.ActionLogEvent},
            {"ManagePermSets", LightningActionIcon.ActionManagePermSets},
            {"Map", LightningActionIcon.ActionMap},
            {"More", LightningActionIcon.ActionMore},
            {"New", LightningActionIcon.ActionNew},
            {"NewAccount", LightningActionIcon.ActionNewAccount},
            {"NewCampaign", LightningActionIcon.ActionNewCampaign},
            {"NewCase", LightningActionIcon.ActionNewCase},
            {"NewChildCase", LightningActionIcon.ActionNewChildCase},
            {"NewContact", LightningActionIcon.ActionNewContact},
            {"NewCustom1", LightningActionIcon.ActionNewCustom1},
            {"NewCustom10", LightningActionIcon.ActionNewCustom10},
            {"NewCustom100", LightningActionIcon.ActionNewCustom100},
            {"NewCustom11", LightningActionIcon.ActionNewCustom11},
            {"NewCustom12", LightningActionIcon.ActionNewCustom12},
            {"NewCustom13", LightningActionIcon.ActionNewCustom13},
            {"NewCustom14", LightningActionIcon.ActionNewCustom14},
            {"NewCustom15", LightningActionIcon.ActionNewCustom15},
            {"NewCustom16", LightningActionIcon.ActionNewCustom16},
            {"NewCustom17", LightningActionIcon.ActionNewCustom17},
            {"NewCustom18", LightningActionIcon.ActionNewCustom18},
            {"NewCustom19", LightningActionIcon.ActionNewCustom19},
            {"NewCustom2", LightningActionIcon.ActionNewCustom2},
            {"NewCustom20", LightningActionIcon.ActionNewCustom20},
            {"NewCustom21", LightningActionIcon.ActionNewCustom21},
            {"NewCustom22", LightningActionIcon.ActionNewCustom22},
            {"NewCustom23", LightningActionIcon.ActionNewCustom23},
            {"NewCustom24", LightningActionIcon.ActionNewCustom24},
            {"NewCustom25", LightningActionIcon.ActionNewCustom25},
            {"NewCustom26", LightningActionIcon.ActionNewCustom26},
            {"NewCustom27", LightningActionIcon.ActionNewCustom27},
            {"NewCustom28", LightningActionIcon.ActionNewCustom28},
            {"NewCustom29", LightningActionIcon.ActionNewCustom29},
            {"NewCustom3", LightningActionIcon.ActionNewCustom3},
            {"NewCustom30", LightningActionIcon.ActionNewCustom30},
            {"NewCustom31", LightningActionIcon.ActionNewCustom31},
            {"NewCustom32", LightningActionIcon.ActionNewCustom32},
            {"NewCustom33", LightningActionIcon.ActionNewCustom33},
            {"NewCustom34", LightningActionIcon.ActionNewCustom34},
            {"NewCustom35", LightningActionIcon.ActionNewCustom35},
            {"NewCustom36", LightningActionIcon.ActionNewCustom36},
            {"NewCustom37", LightningActionIcon.ActionNewCustom37},
            {"NewCustom38", LightningActionIcon.ActionNewCustom38},
            {"NewCustom39", LightningActionIcon.ActionNewCustom39},
            {"NewCustom4", LightningActionIcon.ActionNewCustom4},
            {"NewCustom40", LightningActionIcon.ActionNewCustom40},
            {"NewCustom41", LightningActionIcon.ActionNewCustom41},
            {"NewCustom42", LightningActionIcon.ActionNewCustom42},
            {"NewCustom43", LightningActionIcon.ActionNewCustom43},
            {"NewCustom44", LightningActionIcon.ActionNewCustom44},
            {"NewCustom45", LightningActionIcon.ActionNewCustom45},
            {"NewCustom46", LightningActionIcon.ActionNewCustom46},
            {"NewCustom47", LightningActionIcon.ActionNewCustom47},
            {"NewCustom48", LightningActionIcon.ActionNewCustom48},
            {"NewCustom49", LightningActionIcon.ActionNewCustom49},
            {"NewCustom5", LightningActionIcon.ActionNewCustom5},
            {"NewCustom50", LightningActionIcon.ActionNewCustom50},
            {"NewCustom51", LightningActionIcon.ActionNewCustom51},
            {"NewCustom52", LightningActionIcon.ActionNewCustom52},
            {"NewCustom53", LightningActionIcon.ActionNewCustom53},
            {"NewCustom54", LightningActionIcon.ActionNewCustom54},
            {"NewCustom55", LightningActionIcon.ActionNewCustom55},
            {"NewCustom56", LightningActionIcon.ActionNewCustom56},
            {"NewCustom57", LightningActionIcon.ActionNewCustom57},
            {"NewCustom58", LightningActionIcon.ActionNewCustom58},
            {"NewCustom59", LightningActionIcon.ActionNewCustom59},
            {"NewCustom6", LightningActionIcon.ActionNewCustom6},
            {"NewCustom60", LightningActionIcon.ActionNewCustom60},
            {"NewCustom61", LightningActionIcon.ActionNewCustom61},
            {"NewCustom62", LightningActionIcon.ActionNewCustom62},
            {"NewCustom63", LightningActionIcon.ActionNewCustom63},
            {"NewCustom64", LightningActionIcon.ActionNewCustom64},
            {"NewCustom65", LightningActionIcon.ActionNewCustom65},
            {"NewCustom66", LightningActionIcon.ActionNewCustom66},
            {"NewCustom67", LightningActionIcon.ActionNewCustom67},
            {"NewCustom68", LightningActionIcon.ActionNewCustom68},
            {"NewCustom69", LightningActionIcon.ActionNewCustom69},
            {"NewCustom7", LightningActionIcon.ActionNewCustom7},
            {"NewCustom70", LightningActionIcon.ActionNewCustom70},
            {"NewCustom71", LightningActionIcon.ActionNewCustom71},
            {"NewCustom72", LightningActionIcon.ActionNewCustom72},
            {"NewCustom73", LightningActionIcon.ActionNewCustom73},
            {"NewCustom74", LightningActionIcon.ActionNewCustom74},
            {"NewCustom75", LightningActionIcon.ActionNewCustom75},
            {"NewCustom76", LightningActionIcon.ActionNewCustom76},
            {"NewCustom77", LightningActionIcon.ActionNewCustom77},
            {"NewCustom78", LightningActionIcon.ActionNewCustom78},
            {"NewCustom79", LightningActionIcon.ActionNewCustom79},
            {"NewCustom8", LightningActionIcon.ActionNewCustom8},
            {"NewCustom80", LightningActionIcon.ActionNewCustom80},
            {"NewCustom81", LightningActionIcon.ActionNewCustom81},
            {"NewCustom82", LightningActionIcon.ActionNewCustom82},
            {"NewCustom83", LightningActionIcon.ActionNewCustom83},
            {"NewCustom84", LightningActionIcon.ActionNewCustom84},
            {"NewCustom85", LightningActionIcon.ActionNewCustom85},
            {"NewCustom86", LightningActionIcon.ActionNewCustom86},
            {"NewCustom87", LightningActionIcon.ActionNewCustom87},
            {"NewCustom88", LightningActionIcon.ActionNewCustom88},
            {"NewCustom89", LightningActionIcon.ActionNewCustom89},
            {"NewCustom9", LightningActionIcon.ActionNewCustom9},
            {"NewCustom90", LightningActionIcon.ActionNewCustom90},
            {"NewCustom91", LightningActionIcon.ActionNewCustom91},
            {"NewCustom92", LightningActionIcon.ActionNewCustom92},
            {"NewCustom93", LightningActionIcon.ActionNewCustom93},
            {"NewCustom94", LightningActionIcon.ActionNewCustom94},
            {"NewCustom95", LightningActionIcon.ActionNewCustom95},
            {"NewCustom96", LightningActionIcon.ActionNewCustom96},
            {"NewCustom97", LightningActionIcon.ActionNewCustom97},
            {"NewCustom98", LightningActionIcon.ActionNewCustom98},
            {"NewCustom99", LightningActionIcon.ActionNewCustom99},
            {"NewEvent", LightningActionIcon.ActionNewEvent},
            {"NewGroup", LightningActionIcon.ActionNewGroup},
            {"NewLead", LightningActionIcon.ActionNewLead},
            {"NewNote", LightningActionIcon.ActionNewNote},
            {"NewNotebook", LightningActionIcon.ActionNewNotebook},
            {"NewOpportunity", LightningActionIcon.ActionNewOpportunity},
            {"NewPersonAccount", LightningActionIcon.ActionNewPersonAccount},
            {"NewTask", LightningActionIcon.ActionNewTask},
            {"PasswordUnlock", LightningActionIcon.ActionPasswordUnlock},
            {"Preview", LightningActionIcon.ActionPreview},
            {"Priority", LightningActionIcon.ActionPriority},
            {"Quote", LightningActionIcon.ActionQuote},
            {"Recall", LightningActionIcon.ActionRecall},
            {"Record", LightningActionIcon.ActionRecord},
            {"Refresh", LightningActionIcon.ActionRefresh},
            {"Reject", LightningActionIcon.ActionReject},
            {"Remove", LightningActionIcon.ActionRemove},
            {"RemoveRelationship", LightningActionIcon.ActionRemoveRelationship},
            {"ResetPassword", LightningActionIcon.ActionResetPassword},
            {"Share", LightningActionIcon.ActionShare},
            {"ShareFile", LightningActionIcon.ActionShareFile},
            {"ShareLink", LightningActionIcon.ActionShareLink},
            {"SharePoll", LightningActionIcon.ActionSharePoll},
            {"SharePost", LightningActionIcon.ActionSharePost},
            {"ShareThanks", LightningActionIcon.ActionShareThanks},
            {"Sort", LightningActionIcon.ActionSort},
            {"SubmitForApproval", LightningActionIcon.ActionSubmitForApproval},
            {"Update", LightningActionIcon.ActionUpdate},
            {"UpdateStatus", LightningActionIcon.ActionUpdateStatus},
            {"Upload", LightningActionIcon.ActionUpload},
            {"User", LightningActionIcon.ActionUser},
            {"UserActivation", LightningActionIcon.ActionUserActivation},
            {"ViewRelationship", LightningActionIcon.ActionViewRelationship},
            {"WebLink", LightningActionIcon.ActionWebLink},
        };

        //Map between the icon name string in the Salesforce API and a corresponding LightningCustomIcon
        //type.
        static IDictionary<string, LightningBaseIcon> customIconEnumMap = new Dictionary<string, LightningBaseIcon>
        {
            {"Custom", LightningCustomIcon.Custom},
            {"Custom1", LightningCustomIcon.Custom1},
            {"Custom10", LightningCustomIcon.Custom10},
            {"Custom100", LightningCustomIcon.Custom100},
            {"Custom101", LightningCustomIcon.Custom101},
            {"Custom102", LightningCustomIcon.Custom102},
            {"Custom103", LightningCustomIcon.Custom103},
            {"Custom104", LightningCustomIcon.Custom104},
            {"Custom105", LightningCustomIcon.Custom105},
            {"Custom106", LightningCustomIcon.Custom106},
            {"Custom107", LightningCustomIcon.Custom107},
            {"Custom108", LightningCustomIcon.Custom108},
            {"Custom109", LightningCustomIcon.Custom109},
            {"Custom11", LightningCustomIcon.Custom11},
            {"Custom110", LightningCustomIcon.Custom110},
            {"Custom111", LightningCustomIcon.Custom111},
            {"Custom112", LightningCustomIcon.Custom112},
            {"Custom113", LightningCustomIcon.Custom113},
            {"Custom12", LightningCustomIcon.Custom12},
            {"Custom13", LightningCustomIcon.Custom13},
            {"Custom14", LightningCustomIcon.Custom14},
            {"Custom15", LightningCustomIcon.Custom15},
            {"Custom16", LightningCustomIcon.Custom16},
            {"Custom17", LightningCustomIcon.Custom17},
            {"Custom18", LightningCustomIcon.Custom18},
            {"Custom19", LightningCustomIcon.Custom19},
            {"Custom2", LightningCustomIcon.Custom2},
            {"Custom20", LightningCustomIcon.Custom20},
            {"Custom21", LightningCustomIcon.Custom21},
            {"Custom22", LightningCustomIcon.Custom22},
            {"Custom23", LightningCustomIcon.Custom23},
            {"Custom24", LightningCustomIcon.Custom24},
            {"Custom25", LightningCustomIcon.Custom25},
            {"Custom26", LightningCustomIcon.Custom26},
            {"Custom27", LightningCustomIcon.Custom27},
            {"Custom28", LightningCustomIcon.Custom28},
            {"Custom29", LightningCustomIcon.Custom29},
            {"Custom3", LightningCustomIcon.Custom3},
            {"Custom30", LightningCustomIcon.Custom30},
            {"Custom31", LightningCustomIcon.Custom31},
            {"Custom32", LightningCustomIcon.Custom32},
            {"Custom33", LightningCustomIcon.Custom33},
            {"Custom34", LightningCustomIcon.Custom34},
            {"Custom35", LightningCustomIcon.Custom35},
            {"Custom36", LightningCustomIcon.Custom36},
            {"Custom37", LightningCustomIcon.Custom37},
            {"Custom38", LightningCustomIcon.Custom38},
            {"Custom39", LightningCustomIcon.Custom39},
            {"Custom4", LightningCustomIcon.Custom4},
            {"Custom40", LightningCustomIcon.Custom40},
            {"Custom41", LightningCustomIcon.Custom41},
            {"Custom42", LightningCustomIcon.Custom42},
            {"Custom43", LightningCustomIcon.Custom43},
            {"Custom44", LightningCustomIcon.Custom44},
            {"Custom45", LightningCustomIcon.Custom45},
            {"Custom46", LightningCustomIcon.Custom46},
            {"Custom47", LightningCustomIcon.Custom47},
            {"Custom48", LightningCustomIcon.Custom48},
            {"Custom49", LightningCustomIcon.Custom49},
            {"Custom5", LightningCustomIcon.Custom5},
            {"Custom50", LightningCustomIcon.Custom50},
            {"Custom51", LightningCustomIcon.Custom51},
            {"Custom52", LightningCustomIcon.Custom52},
            {"Custom53", LightningCustomIcon.Custom53},
            {"Custom54", LightningCustomIcon.Custom54},
            {"Custom55", LightningCustomIcon.Custom55},
            {"Custom56", LightningCustomIcon.Custom56},
            {"Custom57", LightningCustomIcon.Custom57},
            {"Custom58", LightningCustomIcon.Custom58},
            {"Custom59", LightningCustomIcon.Custom59},
            {"Custom6", LightningCustomIcon.Custom6},
            {"Custom60", LightningCustomIcon.Custom60},
            {"Custom61", LightningCustomIcon.Custom61},
            {"Custom62", LightningCustomIcon.Custom62},
            {"Custom63", LightningCustomIcon.Custom63},
            {"Custom64", LightningCustomIcon.Custom64},
            {"Custom65", LightningCustomIcon.Custom65},
            {"Custom66", LightningCustomIcon.Custom66},
            {"Custom67", LightningCustomIcon.Custom67},
            {"Custom68", LightningCustomIcon.Custom68},
            {"Custom69", LightningCustomIcon.Custom69},
            {"Custom7", LightningCustomIcon.Custom7},
            {"Custom70", LightningCustomIcon.Custom70},
            {"Custom71", LightningCustomIcon.Custom71},
            {"Custom72", LightningCustomIcon.Custom72},
            {"Custom73", LightningCustomIcon.Custom73},
            {"Custom74", LightningCustomIcon.Custom74},
            {"Custom75", LightningCustomIcon.Custom75},
            {"Custom76", LightningCustomIcon.Custom76},
            {"Custom77", LightningCustomIcon.Custom77},
            {"Custom78", LightningCustomIcon.Custom78},
            {"Custom79", LightningCustomIcon.Custom79},
            {"Custom8", LightningCustomIcon.Custom8},
            {"Custom80", LightningCustomIcon.Custom80},
            {"Custom81", LightningCustomIcon.Custom81},
            {"Custom82", LightningCustomIcon.Custom82},
            {"Custom83", LightningCustomIcon.Custom83},
            {"Custom84", LightningCustomIcon.Custom84},
            {"Custom85", LightningCustomIcon.Custom85},
            {"Custom86", LightningCustomIcon.Custom86},
            {"Custom87", LightningCustomIcon.Custom87},
            {"Custom88", LightningCustomIcon.Custom88},
            {"Custom89", LightningCustomIcon.Custom89},
            {"Custom9", LightningCustomIcon.Custom9},
            {"Custom90", LightningCustomIcon.Custom90},
            {"Custom91", LightningCustomIcon.Custom91},
            {"Custom92", LightningCustomIcon.Custom92},
            {"Custom93", LightningCustomIcon.Custom93},
            {"Custom94", LightningCustomIcon.Custom94},
            {"Custom95", LightningCustomIcon.Custom95},
            {"Custom96", LightningCustomIcon.Custom96},
            {"Custom97", LightningCustomIcon.Custom97},
            {"Custom98", LightningCustomIcon.Custom98},
            {"Custom99", LightningCustomIcon.Custom99},
            {"CustomApps", LightningCustomIcon.CustomApps},
            {"CustomNotification", LightningCustomIcon.CustomNotification},
        };

        //Map between the icon name string in the Salesforce API and a corresponding LightningStandardIcon
        //type.
        static IDictionary<string, LightningBaseIcon> standardIconMap = new Dictionary<string, LightningBaseIcon>
        {
            {"Account", LightningStandardIcon.StandardAccount},
            {"Address", LightningStandardIcon.StandardAddress},
            {"Announcement", LightningStandardIcon.StandardAnnouncement},
            {"AnswerBest", LightningStandardIcon.StandardAnswerBest},
            {"AnswerPrivate", LightningStandardIcon.StandardAnswerPrivate},
            {"AnswerPublic", LightningStandardIcon.StandardAnswerPublic},
            {"Apex", LightningStandardIcon.StandardApex},
            {"Approval", LightningStandardIcon.StandardApproval},
            {"Apps", LightningStandardIcon.StandardApps},
            {"AppsAdmin", LightningStandardIcon.StandardAppsAdmin},
            {"Article", LightningStandardIcon.StandardArticle},
            {"AssetRelationship", LightningStandardIcon.StandardAssetRelationship},
            {"AssignedResource", LightningStandardIcon.StandardAssignedResource},
            {"Avatar", LightningStandardIcon.StandardAvatar},
            {"AvatarLoading", LightningStandardIcon.StandardAvatarLoading},
            {"Bot", LightningStandardIcon.StandardBot},
            {"BusinessHours", LightningStandardIcon.StandardBusinessHours},
            {"Calibration", LightningStandardIcon.StandardCalibration},
            {"Call", LightningStandardIcon.StandardCall},
            {"CallHistory", LightningStandardIcon.StandardCallHistory},
            {"Campaign", LightningStandardIcon.StandardCampaign},
            {"CampaignMembers", LightningStandardIcon.StandardCampaignMembers},
            {"Canvas", LightningStandardIcon.StandardCanvas},
            {"Carousel", LightningStandardIcon.StandardCarousel},
            {"Case", LightningStandardIcon.StandardCase},
            {"CaseChangeStatus", LightningStandardIcon.StandardCaseChangeStatus},
            {"CaseComment", LightningStandardIcon.StandardCaseComment},
            {"CaseEmail", LightningStandardIcon.StandardCaseEmail},
            {"CaseLogACall", LightningStandardIcon.StandardCaseLogACall},
            {"CaseMilestone", LightningStandardIcon.StandardCaseMilestone},
            {"CaseTranscript", LightningStandardIcon.StandardCaseTranscript},
            {"Client", LightningStandardIcon.StandardClient},
            {"Cms", LightningStandardIcon.StandardCms},
            {"Coaching", LightningStandardIcon.StandardCoaching},
            {"ConnectedApps", LightningStandardIcon.StandardConnectedApps},
            {"Contact", LightningStandardIcon.StandardContact},
            {"ContactList", LightningStandardIcon.StandardContactList},
            {"Contract", LightningStandardIcon.StandardContract},
            {"ContractLineItem", LightningStandardIcon.StandardContractLineItem},
            {"Custom", LightningStandardIcon.StandardCustom},
            {"CustomNotification", LightningStandardIcon.StandardCustomNotification},
            {"Dashboard", LightningStandardIcon.StandardDashboard},
            {"Datadotcom", LightningStandardIcon.StandardDatadotcom},
            {"Default", LightningStandardIcon.StandardDefault},
            {"Document", LightningStandardIcon.StandardDocument},
            {"Drafts", LightningStandardIcon.StandardDrafts},
            {"Email", LightningStandardIcon.StandardEmail},
            {"EmailChatter", LightningStandardIcon.StandardEmailChatter},
            {"Empty", LightningStandardIcon.StandardEmpty},
            {"Endorsement", LightningStandardIcon.StandardEndorsement},
            {"Entitlement", LightningStandardIcon.StandardEntitlement},
            {"EntitlementProcess", LightningStandardIcon.StandardEntitlementProcess},
            {"EntitlementTemplate", LightningStandardIcon.StandardEntitlementTemplate},
            {"Entity", LightningStandardIcon.StandardEntity},
            {"EntityMilestone", LightningStandardIcon.StandardEntityMilestone},
            {"EnvironmentHub", LightningStandardIcon.StandardEnvironmentHub},
            {"Event", LightningStandardIcon.StandardEvent},
            {"Feed", LightningStandardIcon.StandardFeed},
            {"Feedback", LightningStandardIcon.StandardFeedback},
            {"File", LightningStandardIcon.StandardFile},
            {"Flow", LightningStandardIcon.StandardFlow},
            {"Folder", LightningStandardIcon.StandardFolder},
            {"Forecasts", LightningStandardIcon.StandardForecasts},
            {"GenericLoading", LightningStandardIcon.StandardGenericLoading},
            {"Goals", LightningStandardIcon.StandardGoals},
            {"GroupLoading", LightningStandardIcon.StandardGroupLoading},
            {"Groups", LightningStandardIcon.StandardGroups},
            {"Hierarchy", LightningStandardIcon.StandardHierarchy},
            {"Home", LightningStandardIcon.StandardHome},
            {"Household", LightningStandardIcon.StandardHousehold},
            {"Insights", LightningStandardIcon.StandardInsights},
            {"InvestmentAccount", LightningStandardIcon.StandardInvestmentAccount},
            {"Kanban", LightningStandardIcon.StandardKanban},
            {"Lead", LightningStandardIcon.StandardLead},
            {"LeadInsights", LightningStandardIcon.StandardLeadInsights},
            {"LeadList", LightningStandardIcon.StandardLeadList},
            {"Link", LightningStandardIcon.StandardLink},
            {"ListEmail", LightningStandardIcon.StandardListEmail},
            {"LiveChat", LightningStandardIcon.StandardLiveChat},
            {"Location", LightningStandardIcon.StandardLocation},
            {"LogACall", LightningStandardIcon.StandardLogACall},
            {"Macros", LightningStandardIcon.StandardMacros},
            {"MaintenanceAsset", LightningStandardIcon.StandardMaintenanceAsset},
            {"MaintenancePlan", LightningStandardIcon.StandardMaintenancePlan},
            {"MarketingActions", LightningStandardIcon.StandardMarketingActions},
            {"Merge", LightningStandardIcon.StandardMerge},
            {"Metrics", LightningStandardIcon.StandardMetrics},
            {"News", LightningStandardIcon.StandardNews},
            {"Note", LightningStandardIcon.StandardNote},
            {"OmniSupervisor", LightningStandardIcon.StandardOmniSupervisor},
            {"OperatingHours", LightningStandardIcon.StandardOperatingHours},
            {"Opportunity", LightningStandardIcon.StandardOpportunity},
            {"OpportunitySplits", LightningStandardIcon.StandardOpportunitySplits},
            {"Orders", LightningStandardIcon.StandardOrders},
            {"People", LightningStandardIcon.StandardPeople},
            {"Performance", LightningStandardIcon.StandardPerformance},
            {"PersonAccount", LightningStandardIcon.StandardPersonAccount},
            {"Photo", LightningStandardIcon.StandardPhoto},
            {"Poll", LightningStandardIcon.StandardPoll},
            {"Portal", LightningStandardIcon.StandardPortal},
            {"Post", LightningStandardIcon.StandardPost},
            {"Pricebook", LightningStandardIcon.StandardPricebook},
            {"Process", LightningStandardIcon.StandardProcess},
            {"Product", LightningStandardIcon.StandardProduct},
            {"ProductConsumed", LightningStandardIcon.StandardProductConsumed},
            {"ProductItem", LightningStandardIcon.StandardProductItem},
            {"ProductItemTransaction", LightningStandardIcon.StandardProductItemTransaction},
            {"ProductRequest", LightningStandardIcon.StandardProductRequest},
            {"ProductRequestLineItem", LightningStandardIcon.StandardProductRequestLineItem},
            {"ProductRequired", LightningStandardIcon.StandardProductRequired},
            {"ProductTransfer", LightningStandardIcon.StandardProductTransfer},
            {"QuestionBest", LightningStandardIcon.StandardQuestionBest},
            {"QuestionFeed", LightningStandardIcon.StandardQuestionFeed},
            {"QuickText", LightningStandardIcon.StandardQuickText},
            {"Quip", LightningStandardIcon.StandardQuip},
            {"QuipSheet", LightningStandardIcon.StandardQuipSheet},
            {"Quotes", LightningStandardIcon.StandardQuotes},
            {"Recent", LightningStandardIcon.StandardRecent},
            {"Record", LightningStandardIcon.StandardRecord},
            {"RecordCreate", LightningStandardIcon.StandardRecordCreate},
            {"RelatedList", LightningStandardIcon.StandardRelatedList},
            {"Relationship", LightningStandardIcon.StandardRelationship},
            {"Report", LightningStandardIcon.StandardReport},
            {"ResourceAbsence", LightningStandardIcon.StandardResourceAbsence},
            {"ResourceCapacity", LightningStandardIcon.StandardResourceCapacity},
            {"ResourcePreference", LightningStandardIcon.StandardResourcePreference},
            {"ResourceSkill", LightningStandardIcon.StandardResourceSkill},
            {"Reward", LightningStandardIcon.StandardReward},
            {"RtcPresence", LightningStandardIcon.StandardRtcPresence},
            {"SalesPath", LightningStandardIcon.StandardSalesPath},
            {"ScanCard", LightningStandardIcon.StandardScanCard},
            {"Search", LightningStandardIcon.StandardSearch},
            {"ServiceAppointment", LightningStandardIcon.StandardServiceAppointment},
            {"ServiceContract", LightningStandardIcon.StandardServiceContract},
            {"ServiceCrew", LightningStandardIcon.StandardServiceCrew},
            {"ServiceCrewMember", LightningStandardIcon.StandardServiceCrewMember},
            {"ServiceReport", LightningStandardIcon.StandardServiceReport},
            {"ServiceResource", LightningStandardIcon.StandardServiceResource},
            {"ServiceTerritory", LightningStandardIcon.StandardServiceTerritory},
            {"ServiceTerritoryLocation", LightningStandardIcon.StandardServiceTerritoryLocation},
            {"ServiceTerritoryMember", LightningStandardIcon.StandardServiceTerritoryMember},
            {"Shipment", LightningStandardIcon.StandardShipment},
            {"Skill", LightningStandardIcon.StandardSkill},
            {"SkillEntity", LightningStandardIcon.StandardSkillEntity},
            {"SkillRequirement", LightningStandardIcon.StandardSkillRequirement},
            {"Sms", LightningStandardIcon.StandardSms},
            {"Snippet", LightningStandardIcon.StandardSnippet},
            {"Social", LightningStandardIcon.StandardSocial},
            {"Solution", LightningStandardIcon.StandardSolution},
            {"Sossession", LightningStandardIcon.StandardSossession},
            {"Task", LightningStandardIcon.StandardTask},
            {"Task2", LightningStandardIcon.StandardTask2},
            {"TeamMember", LightningStandardIcon.StandardTeamMember},
            {"Template", LightningStandardIcon.StandardTemplate},
            {"Thanks", LightningStandardIcon.StandardThanks},
            {"ThanksLoading", LightningStandardIcon.StandardThanksLoading},
            {"Timesheet", LightningStandardIcon.StandardTimesheet},
            {"TimesheetEntry", LightningStandardIcon.StandardTimesheetEntry},
            {"Timeslot", LightningStandardIcon.StandardTimeslot},
            {"Today", LightningStandardIcon.StandardToday},
            {"Topic", LightningStandardIcon.StandardTopic},
            {"Topic2", LightningStandardIcon.StandardTopic2},
            {"Unmatched", LightningStandardIcon.StandardUnmatched},
            {"User", LightningStandardIcon.StandardUser},
            {"WorkOrder", LightningStandardIcon.StandardWorkOrder},
            {"WorkOrderItem", LightningStandardIcon.StandardWorkOrderItem},
            {"WorkType", LightningStandardIcon.StandardWorkType},
        };

        //Map between the icon name string in the Salesforce API and a corresponding LightningUtilityIcon
        //type.
        static IDictionary<string, LightningBaseIcon> utilityIconEnumMap = new Dictionary<string, LightningBaseIcon>
        {
            {"Activity", LightningUtilityIcon.UtilityActivity},
            {"AdSet", LightningUtilityIcon.UtilityAdSet},
            {"Add", LightningUtilityIcon.UtilityAdd},
            {"Adduser", LightningUtilityIcon.UtilityAdduser},
            {"Anchor", LightningUtilityIcon.UtilityAnchor},
            {"AnimalAndNature", LightningUtilityIcon.UtilityAnimalAndNature},
            {"Announcement", LightningUtilityIcon.UtilityAnnouncement},
            {"Answer", LightningUtilityIcon.UtilityAnswer},
            {"AnsweredTwice", LightningUtilityIcon.UtilityAnsweredTwice},
            {"Apex", LightningUtilityIcon.UtilityApex},
            {"Approval", LightningUtilityIcon.UtilityApproval},
            {"Apps", LightningUtilityIcon.UtilityApps},
            {"Arrowdown", LightningUtilityIcon.UtilityArrowdown},
            {"Arrowup", LightningUtilityIcon.UtilityArrowup},
            {"Attach", LightningUtilityIcon.UtilityAttach},
            {"Automate", LightningUtilityIcon.UtilityAutomate},
            {"Back", LightningUtilityIcon.UtilityBack},
            {"Ban", LightningUtilityIcon.UtilityBan},
            {"BlockVisitor", LightningUtilityIcon.UtilityBlockVisitor},
            {"Bold", LightningUtilityIcon.UtilityBold},
            {"Bookmark", LightningUtilityIcon.UtilityBookmark},
            {"Breadcrumbs", LightningUtilityIcon.UtilityBreadcrumbs},
            {"Broadcast", LightningUtilityIcon.UtilityBroadcast},
            {"Brush", LightningUtilityIcon.UtilityBrush},
            {"Bucket", LightningUtilityIcon.UtilityBucket},
            {"Builder", LightningUtilityIcon.UtilityBuilder},
            {"Call", LightningUtilityIcon.UtilityCall},
            {"Campaign", LightningUtilityIcon.UtilityCampaign},
            {"CancelFileRequest", LightningUtilityIcon.UtilityCancelFileRequest},
            {"CancelTransfer", LightningUtilityIcon.UtilityCancelTransfer},
            {"Capslock", LightningUtilityIcon.UtilityCapslock},
            {"Case", LightningUtilityIcon.UtilityCase},
            {"Cases", LightningUtilityIcon.UtilityCases},
            {"CenterAlignText", LightningUtilityIcon.UtilityCenterAlignText},
            {"ChangeOwner", LightningUtilityIcon.UtilityChangeOwner},
            {"ChangeRecordType", LightningUtilityIcon.UtilityChangeRecordType},
            {"Chart", LightningUtilityIcon.UtilityChart},
            {"Chat", LightningUtilityIcon.UtilityChat},
            {"Check", LightningUtilityIcon.UtilityCheck},
            {"Checkin", LightningUtilityIcon.UtilityCheckin},
            {"Chevrondown", LightningUtilityIcon.UtilityChevrondown},
            {"Chevronleft", LightningUtilityIcon.UtilityChevronleft},
            {"Chevronright", LightningUtilityIcon.UtilityChevronright},
            {"Chevronup", LightningUtilityIcon.UtilityChevronup},
            {"ClassicInterface", LightningUtilityIcon.UtilityClassicInterface},
            {"Clear", LightningUtilityIcon.UtilityClear},
            {"Clock", LightningUtilityIcon.UtilityClock},
            {"Close", LightningUtilityIcon.UtilityClose},
            {"CollapseAll", LightningUtilityIcon.UtilityCollapseAll},
            {"Comments", LightningUtilityIcon.UtilityComments},
            {"Company", LightningUtilityIcon.UtilityCompany},
            {"ConnectedApps", LightningUtilityIcon.UtilityConnectedApps},
            {"Contract", LightningUtilityIcon.UtilityContract},
            {"ContractAlt", LightningUtilityIcon.UtilityContractAlt},
            {"Copy", LightningUtilityIcon.UtilityCopy},
            {"CopyToClipboard", LightningUtilityIcon.UtilityCopyToClipboard},
            {"Crossfilter", LightningUtilityIcon.UtilityCrossfilter},
            {"CustomApps", LightningUtilityIcon.UtilityCustomApps},
            {"Cut", LightningUtilityIcon.UtilityCut},
            {"Dash", LightningUtilityIcon.UtilityDash},
            {"Database", LightningUtilityIcon.UtilityDatabase},
            {"Datadotcom", LightningUtilityIcon.UtilityDatadotcom},
            {"Dayview", LightningUtilityIcon.UtilityDayview},
            {"Delete", LightningUtilityIcon.UtilityDelete},
            {"Deprecate", LightningUtilityIcon.UtilityDeprecate},
            {"Description", LightningUtilityIcon.UtilityDescription},
            {"Desktop", LightningUtilityIcon.UtilityDesktop},
            {"Dislike", LightningUtilityIcon.UtilityDislike},
            {"DockPanel", LightningUtilityIcon.UtilityDockPanel},
            {"Down", LightningUtilityIcon.UtilityDown},
            {"Download", LightningUtilityIcon.UtilityDownload},
            {"Edit", LightningUtilityIcon.UtilityEdit},
            {"EditForm", LightningUtilityIcon.UtilityEditForm},
            {"Email", LightningUtilityIcon.UtilityEmail},
            {"Emoji", LightningUtilityIcon.UtilityEmoji},
            {"EndCall", LightningUtilityIcon.UtilityEndCall},
            {"EndChat", LightningUtilityIcon.UtilityEndChat},
            {"ErectWindow", LightningUtilityIcon.UtilityErectWindow},
            {"Error", LightningUtilityIcon.UtilityError},
            {"Event", LightningUtilityIcon.UtilityEvent},
            {"Expand", LightningUtilityIcon.UtilityExpand},
            {"ExpandAll", LightningUtilityIcon.UtilityExpandAll},
            {"ExpandAlt", LightningUtilityIcon.UtilityExpandAlt},
            {"Fallback", LightningUtilityIcon.UtilityFallback},
            {"Favorite", LightningUtilityIcon.UtilityFavorite},
            {"Feed", LightningUtilityIcon.UtilityFeed},
            {"File", LightningUtilityIcon.UtilityFile},
            {"Filter", LightningUtilityIcon.UtilityFilter},
            {"Flow", LightningUtilityIcon.UtilityFlow},
            {"FoodAndDrink", LightningUtilityIcon.UtilityFoodAndDrink},
            {"Forward", LightningUtilityIcon.UtilityForward},
            {"Frozen", LightningUtilityIcon.UtilityFrozen},
            {"FullWidthView", LightningUtilityIcon.UtilityFullWidthView},
            {"Graph", LightningUtilityIcon.UtilityGraph},
            {"Groups", LightningUtilityIcon.UtilityGroups},
            {"Help", LightningUtilityIcon.UtilityHelp},
            {"Hide", LightningUtilityIcon.UtilityHide},
            {"Hierarchy", LightningUtilityIcon.UtilityHierarchy},
            {"Home", LightningUtilityIcon.UtilityHome},
            {"Identity", LightningUtilityIcon.UtilityIdentity},
            {"Image", LightningUtilityIcon.UtilityImage},
            {"Inbox", LightningUtilityIcon.UtilityInbox},
            {"Info", LightningUtilityIcon.UtilityInfo},
            {"InfoAlt", LightningUtilityIcon.UtilityInfoAlt},
            {"InsertTagField", LightningUtilityIcon.UtilityInsertTagField},
            {"InsertTemplate", LightningUtilityIcon.UtilityInsertTemplate},
            {"InternalShare", LightningUtilityIcon.UtilityInternalShare},
            {"Italic", LightningUtilityIcon.UtilityItalic},
            {"JumpToBottom", LightningUtilityIcon.UtilityJumpToBottom},
            {"JumpToTop", LightningUtilityIcon.UtilityJumpToTop},
            {"JustifyText", LightningUtilityIcon.UtilityJustifyText},
            {"Kanban", LightningUtilityIcon.UtilityKanban},
            {"KeyboardDismiss", LightningUtilityIcon.UtilityKeyboardDismiss},
            {"KnowledgeBase", LightningUtilityIcon.UtilityKnowledgeBase},
            {"Layers", LightningUtilityIcon.UtilityLayers},
            {"Layout", LightningUtilityIcon.UtilityLayout},
            {"Left", LightningUtilityIcon.UtilityLeft},
            {"LeftAlignText", LightningUtilityIcon.UtilityLeftAlignText},
            {"LevelUp", LightningUtilityIcon.UtilityLevelUp},
            {"LightBulb", LightningUtilityIcon.UtilityLightBulb},
            {"Like", LightningUtilityIcon.UtilityLike},
            {"Link", LightningUtilityIcon.UtilityLink},
            {"List", LightningUtilityIcon.UtilityList},
            {"Location", LightningUtilityIcon.UtilityLocation},
            {"Lock", LightningUtilityIcon.UtilityLock},
            {"LogACall", LightningUtilityIcon.UtilityLogACall},
            {"Logout", LightningUtilityIcon.UtilityLogout},
            {"LowerFlag", LightningUtilityIcon.UtilityLowerFlag},
            {"Macros", LightningUtilityIcon.UtilityMacros},
            {"Magicwand", LightningUtilityIcon.UtilityMagicwand},
            {"MarkAllAsRead", LightningUtilityIcon.UtilityMarkAllAsRead},
            {"Matrix", LightningUtilityIcon.UtilityMatrix},
            {"Merge", LightningUtilityIcon.UtilityMerge},
            {"MergeField", LightningUtilityIcon.UtilityMergeField},
            {"Metrics", LightningUtilityIcon.UtilityMetrics},
            {"MinimizeWindow", LightningUtilityIcon.UtilityMinimizeWindow},
            {"Moneybag", LightningUtilityIcon.UtilityMoneybag},
            {"Monthlyview", LightningUtilityIcon.UtilityMonthlyview},
            {"Move", LightningUtilityIcon.UtilityMove},
            {"Muted", LightningUtilityIcon.UtilityMuted},
            {"New", LightningUtilityIcon.UtilityNew},
            {"NewDirectMessage", LightningUtilityIcon.UtilityNewDirectMessage},
            {"NewWindow", LightningUtilityIcon.UtilityNewWindow},
            {"News", LightningUtilityIcon.UtilityNews},
            {"Note", LightningUtilityIcon.UtilityNote},
            {"Notebook", LightningUtilityIcon.UtilityNotebook},
            {"Notification", LightningUtilityIcon.UtilityNotification},
            {"Office365", LightningUtilityIcon.UtilityOffice365},
            {"Offline", LightningUtilityIcon.UtilityOffline},
            {"OfflineCached", LightningUtilityIcon.UtilityOfflineCached},
            {"OmniChannel", LightningUtilityIcon.UtilityOmniChannel},
            {"Open", LightningUtilityIcon.UtilityOpen},
            {"OpenFolder", LightningUtilityIcon.UtilityOpenFolder},
            {"OpenedFolder", LightningUtilityIcon.UtilityOpenedFolder},
            {"Overflow", LightningUtilityIcon.UtilityOverflow},
            {"Package", LightningUtilityIcon.UtilityPackage},
            {"PackageOrg", LightningUtilityIcon.UtilityPackageOrg},
            {"PackageOrgBeta", LightningUtilityIcon.UtilityPackageOrgBeta},
            {"Page", LightningUtilityIcon.UtilityPage},
            {"Palette", LightningUtilityIcon.UtilityPalette},
            {"Paste", LightningUtilityIcon.UtilityPaste},
            {"Pause", LightningUtilityIcon.UtilityPause},
            {"People", LightningUtilityIcon.UtilityPeople},
            {"PhoneLandscape", LightningUtilityIcon.UtilityPhoneLandscape},
            {"PhonePortrait", LightningUtilityIcon.UtilityPhonePortrait},
            {"Photo", LightningUtilityIcon.UtilityPhoto},
            {"Picklist", LightningUtilityIcon.UtilityPicklist},
            {"Pin", LightningUtilityIcon.UtilityPin},
            {"Pinned", LightningUtilityIcon.UtilityPinned},
            {"Power", LightningUtilityIcon.UtilityPower},
            {"Preview", LightningUtilityIcon.UtilityPreview},
            {"Priority", LightningUtilityIcon.UtilityPriority},
            {"PrivatelyShared", LightningUtilityIcon.UtilityPrivatelyShared},
            {"Process", LightningUtilityIcon.UtilityProcess},
            {"Push", LightningUtilityIcon.UtilityPush},
            {"Puzzle", LightningUtilityIcon.UtilityPuzzle},
            {"Question", LightningUtilityIcon.UtilityQuestion},
            {"QuestionMark", LightningUtilityIcon.UtilityQuestionMark},
            {"QuestionsAndAnswers", LightningUtilityIcon.UtilityQuestionsAndAnswers},
            {"QuickText", LightningUtilityIcon.UtilityQuickText},
            {"QuotationMarks", LightningUtilityIcon.UtilityQuotationMarks},
            {"Rating", LightningUtilityIcon.UtilityRating},
            {"Record", LightningUtilityIcon.UtilityRecord},
            {"RecordCreate", LightningUtilityIcon.UtilityRecordCreate},
            {"Redo", LightningUtilityIcon.UtilityRedo},
            {"Refresh", LightningUtilityIcon.UtilityRefresh},
            {"Relate", LightningUtilityIcon.UtilityRelate},
            {"Reminder", LightningUtilityIcon.UtilityReminder},
            {"RemoveFormatting", LightningUtilityIcon.UtilityRemoveFormatting},
            {"RemoveLink", LightningUtilityIcon.UtilityRemoveLink},
            {"Replace", LightningUtilityIcon.UtilityReplace},
            {"Reply", LightningUtilityIcon.UtilityReply},
            {"ReplyAll", LightningUtilityIcon.UtilityReplyAll},
            {"ResetPassword", LightningUtilityIcon.UtilityResetPassword},
            {"ResourceAbsence", LightningUtilityIcon.UtilityResourceAbsence},
            {"ResourceCapacity", LightningUtilityIcon.UtilityResourceCapacity},
            {"ResourceTerritory", LightningUtilityIcon.UtilityResourceTerritory},
            {"Retweet", LightningUtilityIcon.UtilityRetweet},
            {"Richtextbulletedlist", LightningUtilityIcon.UtilityRichtextbulletedlist},
            {"Richtextindent", LightningUtilityIcon.UtilityRichtextindent},
            {"Richtextnumberedlist", LightningUtilityIcon.UtilityRichtextnumberedlist},
            {"Richtextoutdent", LightningUtilityIcon.UtilityRichtextoutdent},
            {"Right", LightningUtilityIcon.UtilityRight},
            {"RightAlignText", LightningUtilityIcon.UtilityRightAlignText},
            {"Rotate", LightningUtilityIcon.UtilityRotate},
            {"Rows", LightningUtilityIcon.UtilityRows},
            {"Rules", LightningUtilityIcon.UtilityRules},
            {"Salesforce1", LightningUtilityIcon.UtilitySalesforce1},
            {"Save", LightningUtilityIcon.UtilitySave},
            {"Search", LightningUtilityIcon.UtilitySearch},
            {"Settings", LightningUtilityIcon.UtilitySettings},
            {"Setup", LightningUtilityIcon.UtilitySetup},
            {"SetupAssistantGuide", LightningUtilityIcon.UtilitySetupAssistantGuide},
            {"Share", LightningUtilityIcon.UtilityShare},
            {"ShareFile", LightningUtilityIcon.UtilityShareFile},
            {"ShareMobile", LightningUtilityIcon.UtilityShareMobile},
            {"SharePost", LightningUtilityIcon.UtilitySharePost},
            {"Shield", LightningUtilityIcon.UtilityShield},
            {"ShoppingBag", LightningUtilityIcon.UtilityShoppingBag},
            {"SideList", LightningUtilityIcon.UtilitySideList},
            {"Signpost", LightningUtilityIcon.UtilitySignpost},
            {"SmileyAndPeople", LightningUtilityIcon.UtilitySmileyAndPeople},
            {"Sms", LightningUtilityIcon.UtilitySms},
            {"Snippet", LightningUtilityIcon.UtilitySnippet},
            {"Socialshare", LightningUtilityIcon.UtilitySocialshare},
            {"Sort", LightningUtilityIcon.UtilitySort},
            {"Spinner", LightningUtilityIcon.UtilitySpinner},
            {"StandardObjects", LightningUtilityIcon.UtilityStandardObjects},
            {"Stop", LightningUtilityIcon.UtilityStop},
            {"Strikethrough", LightningUtilityIcon.UtilityStrikethrough},
            {"Success", LightningUtilityIcon.UtilitySuccess},
            {"Summary", LightningUtilityIcon.UtilitySummary},
            {"Summarydetail", LightningUtilityIcon.UtilitySummarydetail},
            {"Switch", LightningUtilityIcon.UtilitySwitch},
            {"Symbols", LightningUtilityIcon.UtilitySymbols},
            {"Sync", LightningUtilityIcon.UtilitySync},
            {"Table", LightningUtilityIcon.UtilityTable},
            {"TabletLandscape", LightningUtilityIcon.UtilityTabletLandscape},
            {"TabletPortrait", LightningUtilityIcon.UtilityTabletPortrait},
            {"Tabset", LightningUtilityIcon.UtilityTabset},
            {"Task", LightningUtilityIcon.UtilityTask},
            {"TextBackgroundColor", LightningUtilityIcon.UtilityTextBackgroundColor},
            {"TextColor", LightningUtilityIcon.UtilityTextColor},
            {"Threedots", LightningUtilityIcon.UtilityThreedots},
            {"ThreedotsVertical", LightningUtilityIcon.UtilityThreedotsVertical},
            {"Thunder", LightningUtilityIcon.UtilityThunder},
            {"TileCardList", LightningUtilityIcon.UtilityTileCardList},
            {"Topic", LightningUtilityIcon.UtilityTopic},
            {"Topic2", LightningUtilityIcon.UtilityTopic2},
            {"TouchAction", LightningUtilityIcon.UtilityTouchAction},
            {"Trail", LightningUtilityIcon.UtilityTrail},
            {"TravelAndPlaces", LightningUtilityIcon.UtilityTravelAndPlaces},
            {"Trending", LightningUtilityIcon.UtilityTrending},
            {"TurnOffNotifications", LightningUtilityIcon.UtilityTurnOffNotifications},
            {"TypeTool", LightningUtilityIcon.UtilityTypeTool},
            {"Undelete", LightningUtilityIcon.UtilityUndelete},
            {"Undeprecate", LightningUtilityIcon.UtilityUndeprecate},
            {"Underline", LightningUtilityIcon.UtilityUnderline},
            {"Undo", LightningUtilityIcon.UtilityUndo},
            {"Unlock", LightningUtilityIcon.UtilityUnlock},
            {"Unmuted", LightningUtilityIcon.UtilityUnmuted},
            {"Up", LightningUtilityIcon.UtilityUp},
            {"Upload", LightningUtilityIcon.UtilityUpload},
            {"User", LightningUtilityIcon.UtilityUser},
            {"UserRole", LightningUtilityIcon.UtilityUserRole},
            {"Video", LightningUtilityIcon.UtilityVideo},
            {"VoicemailDrop", LightningUtilityIcon.UtilityVoicemailDrop},
            {"VolumeHigh", LightningUtilityIcon.UtilityVolumeHigh},
            {"VolumeLow", LightningUtilityIcon.UtilityVolumeLow},
            {"VolumeOff", LightningUtilityIcon.UtilityVolumeOff},
            {"Warning", LightningUtilityIcon.UtilityWarning},
            {"Weeklyview", LightningUtilityIcon.UtilityWeeklyview},
            {"Wifi", LightningUtilityIcon.UtilityWifi},
            {"WorkOrderType", LightningUtilityIcon.UtilityWorkOrderType},
            {"World", LightningUtilityIcon.UtilityWorld},
            {"YubiKey", LightningUtilityIcon.UtilityYubiKey},
            {"Zoomin", LightningUtilityIcon.UtilityZoomin},
            {"Zoomout", LightningUtilityIcon.UtilityZoomout},
        };
    }
}
