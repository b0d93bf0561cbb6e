using System;
using System.Collections.Generic;
using Garnovia;

namespace xpulsar
{
    /// <summary>
    /// This class contains a representation of a Salesforce Mobile SDK Feed Native
    /// Layout.
    /// </summary>
    public class LayoutObject
    {
        public ButtonLayoutSection buttonLayoutSection { get; set; }
        public LayoutSection[] detailLayoutSections { get; set; }
        public LayoutSection[] editLayoutSections { get; set; }
        public object feedView { get; set; }
        public object highlightsPanelLayoutSection { get; set; }
        public string id { get; set; }
        public object[] multirowEditLayoutSections { get; set; }
        public object[] offlineLinks { get; set; }
        public QuickActionList quickActionList { get; set; }
        public object relatedContent { get; set; }
        public RelatedList[] relatedLists { get; set; }

        /// <summary>
        /// This class represents a color with a context, theme, and color value as a
        /// six-digit hexadecimal color code.
        /// </summary>
        public class Color
        {
            public string color { get; set; }
            public string context { get; set; }
            public string theme { get; set; }
        }

        /// <summary>
        /// This class represents an icon, including themes and content type.
        /// </summary>
        public class Icon
        {
            public string contentType { get; set; }
            public int? height { get; set; }
            public string theme { get; set; }
            public string url { get; set; }
            public int? width { get; set; }
        }

        /// <summary>
        /// This class represents a Salesforce Mobile SDK Feed Native detail button.
        /// </summary>
        public class DetailButton
        {
            public object behavior { get; set; }
            public Color[] colors { get; set; }
            public object content { get; set; }
            public object contentSource { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool custom { get; set; }
            public object encoding { get; set; }
            public object height { get; set; }
            public Icon[] icons { get; set; }
            public string label { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool menubar { get; set; }
            public string name { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool overridden { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool resizeable { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool scrollbars { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool showsLocation { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool showsStatus { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool toolbar { get; set; }
            public object url { get; set; }
            public object width { get; set; }
            public object windowPosition { get; set; }
        }

        /// <summary>
        /// This class represents the button layout section of a Salesforce Mobile SDK
        /// Feed Native layout.
        /// </summary>
        public class ButtonLayoutSection
        {
            public DetailButton[] detailButtons { get; set; }
        }

        /// <summary>
        /// This class represents a picklist value that can be selected for fields that
        /// provide more than one value to select from.
        /// </summary>
        public class PicklistValue
        {
            [System.ComponentModel.DefaultValue(false)]
            public bool active { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool defaultValue { get; set; }
            public string label { get; set; }
            public object validFor { get; set; }
            public string value { get; set; }

            public string outputJSON {get;set;}

            /// <summary>
            /// Booleans are written with Convert.ToString, giving True or False with a capital
            /// letter.
            /// </summary>
            public Dictionary<string, string> toDictionary()
            {
                Dictionary<string, string> output = new Dictionary<string, string>();

                output.Add("active", Convert.ToString(active));
                output.Add("defaultValue", Convert.ToString(defaultValue));
                output.Add("label", label);
                // A null validFor becomes an empty string so every key always has a non-null
                // value.
                output.Add("validFor", (validFor == null ? "" : validFor.ToString()));
                output.Add("value", value);
                // outputJSON becomes an empty string when null.
                output.Add("outputJSON", (outputJSON == null ? "" : outputJSON));

                return output;
            }
        }

        /// <summary>
        /// This class represents a Salesforce Mobile SDK Feed Native detail object.
        /// </summary>
        public class Details
        {
            [System.ComponentModel.DefaultValue(false)]
            public bool imageSelectorAllowMultiple { get; set; }
            
            public string fileUploadParentId { get; set; }         
            public string validationRule { get; set; }
            public string validationErrorMessage { get; set; }

            [System.ComponentModel.DefaultValue(false)]
            public bool autoNumber { get; set; }
            public int byteLength { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool formulaTreatNullNumberAsZero { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool calculated { get; set; }
            public object calculatedFormula { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool cascadeDelete { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool caseSensitive { get; set; }
            public object controllerName { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool createable { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool custom { get; set; }
            public string defaultValue { get; set; }
            public object defaultValueFormula { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool defaultedOnCreate { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool dependentPicklist { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool deprecatedAndHidden { get; set; }
            public int digits { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool displayLocationInDecimal { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool encrypted { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool externalId { get; set; }
            public string extraTypeInfo { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool filterable { get; set; }
            public object filteredLookupInfo { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool groupable { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool highScaleNumber { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool htmlFormatted { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool idLookup { get; set; }
            public object inlineHelpText { get; set; }
            public string label { get; set; }
            public int length { get; set; }
            public object mask { get; set; }
            public object maskType { get; set; }
            public string name { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool nameField { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool namePointing { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool nillable { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool permissionable { get; set; }
            public PicklistValue[] picklistValues { get; set; }
            public int precision { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool queryByDistance { get; set; }
            public object referenceTargetField { get; set; }
            public string[] referenceTo { get; set; }
            public string relationshipName { get; set; }
            public object relationshipOrder { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool restrictedDelete { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool restrictedPicklist { get; set; }
            public int scale { get; set; }
            public string soapType { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool sortable { get; set; }
            public string type { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool unique { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool updateable { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool writeRequiresMasterRead { get; set; }
        }

        /// <summary>
        /// This class represents a Salesforce Mobile SDK Feed Native component.
        /// </summary>
        public class Component
        {
            public Details details { get; set; }
            public int displayLines { get; set; }
            public int tabOrder { get; set; }
            public string type { get; set; }
            public string value { get; set; }
        }

        /// <summary>
        /// This class represents a Salesforce Mobile SDK Feed Native layout component.
        /// </summary>
        public class LayoutComponent
        {
            public Details details { get; set; }
            public int displayLines { get; set; }
            public int tabOrder { get; set; }
            public string type { get; set; }
            public string value { get; set; }
            public Component[] components { get; set; }
            public string fieldType { get; set; }
            public DetailButton customLink { get; set; }
        }

        /// <summary>
        /// This class represents a Salesforce Mobile SDK Feed Native layout item.
        /// </summary>
        public class LayoutItem
        {
            [System.ComponentModel.DefaultValue(false)]
            public bool editableForNew { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool editableForUpdate { get; set; }
            public string label { get; set; }
            public LayoutComponent[] layoutComponents { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool placeholder { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool required { get; set; }
        }

        /// <summary>
        /// This class represents a Salesforce Mobile SDK Feed Native layout row.
        /// </summary>
        public class LayoutRow
        {
            public LayoutItem[] layoutItems { get; set; }
            public int numItems { get; set; }
        }

        /// <summary>
        /// This class represents a Salesforce Mobile SDK Feed Native layout section.
        /// </summary>
        public class LayoutSection
        {
            public int columns { get; set; }
            public string heading { get; set; }
            public LayoutRow[] layoutRows { get; set; }
            public int rows { get; set; }
            public string tabOrder { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool useCollapsibleSection { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool useHeading { get; set; }
        }

        /// <summary>
        /// This class represents a Salesforce Mobile SDK Feed Native quick action list
        /// item.
        /// </summary>
        public class QuickActionListItem
        {
            public object accessLevelRequired { get; set; }
            public Color[] colors { get; set; }
            public object iconUrl { get; set; }
            public Icon[] icons { get; set; }
            public string label { get; set; }
            public string miniIconUrl { get; set; }
            public string quickActionName { get; set; }
            public string targetSobjectType { get; set; }
            public string type { get; set; }
            public object urls { get; set; }
        }

        /// <summary>
        /// This class represents a Salesforce Mobile SDK Feed Native quick action list.
        /// </summary>
        public class QuickActionList
        {
            public QuickActionListItem[] quickActionListItems { get; set; }
        }

        /// <summary>
        /// This class represents a Salesforce Mobile SDK Feed Native column. This class
        /// is the specification of a column that should be returned in a Salesforce
        /// Mobile SDK Feed Native query.
        /// </summary>
        public class Column
        {
            /// <summary>
            /// The underlying name of this column attribute.
            /// </summary>
            public string field { get; set; }
            /// <summary>
            /// The display format of this column.
            /// </summary>
            public string format { get; set; }
            /// <summary>
            /// The localized label that is displayed in Salesforce user interface
            /// elements and lookup configuration for related lists.
            /// </summary>
            public string label { get; set; }
            /// <summary>
            /// The object identifier that identifies the metadata for the column
            /// definition in the system.
            /// </summary>
            public string lookupId { get; set; }
            /// <summary>
            /// The optional field that identifies the name of the org-global, API-friendly
            /// column identifier for the column definition.
            /// </summary>
            public string name { get; set; }


            /// <summary>
            /// Null properties are stored as null values; Add accepts null values, only null keys
            /// would fail.
            /// </summary>
            public Dictionary<string, string> toDictionary()
            {
                Dictionary<string, string> output = new Dictionary<string, string>();

                output.Add("field", field);
                output.Add("format", format);
                output.Add("label", label);
                output.Add("lookupId", lookupId);
                output.Add("name", name);

                return output;
            }
        }

        /// <summary>
        /// This class represents a Salesforce Mobile SDK Feed Native sort specification
        /// for a column.
        /// </summary>
        public class Sort
        {
            /// <summary>
            /// Indicates whether the column should be ascending, if true, or descending
            /// if false.
            /// </summary>
            [System.ComponentModel.DefaultValue(false)]
            public bool ascending { get; set; }
            /// <summary>
            /// The name of the column to sort.
            /// </summary>
            public string column { get; set; }

            public Dictionary<string, string> toDictionary()
            {
                Dictionary<string, string> output = new Dictionary<string, string>();

                // Written in lowercase true or false, unlike PicklistValue, which uses
                // Convert.ToString.
                output.Add("ascending",(ascending ? "true": "false"));
                output.Add("column", column);

                return output;
            }
        }

        /// <summary>
        /// This class represents a Salesforce Mobile SDK Feed Native layout related
        /// list.
        /// </summary>
        public class RelatedList
        {
            public object accessLevelRequiredForCreate { get; set; }
            public DetailButton[] buttons { get; set; }
            public Column[] columns { get; set; }
            [System.ComponentModel.DefaultValue(false)]
            public bool custom { get; set; }
            public string field { get; set; }
            public string label { get; set; }
            public int limitRows { get; set; }
            public string name { get; set; }
            public string sobject { get; set; }
            public Sort[] sort { get; set; }


            /// <summary>
            /// Throws if columns or sort is null, because both are iterated without a check.
            /// </summary>
            public Dictionary<string, object> toDictionary()
            {
                List<Dictionary<string, string>> columnDictList = new List<Dictionary<string, string>>();
                foreach (var col in this.columns)
                {
                    columnDictList.Add(col.toDictionary());
                }

                List<Dictionary<string, string>> sortDictList = new List<Dictionary<string, string>>();
                foreach (var s in this.sort)
                {
                    sortDictList.Add(s.toDictionary());
                }

                Dictionary<string, object> output = new Dictionary<string, object>();

                output.Add("field", this.field);
                output.Add("label", this.label);
                output.Add("name", this.name);
                output.Add("sobject", this.sobject);
                // Columns and sort are stored as lists of string dictionaries, keeping their
                // original order.
                output.Add("columns", columnDictList);
                output.Add("sort", sortDictList);

                return output;
            }
        }
    }
}
