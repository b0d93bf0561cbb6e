/*
 * Builds page layouts in code, in the same shape as the LayoutObject model. CreateLayoutComponent
 * makes one field cell and, for picklist and reference fields, copies picklist entries or target
 * types from the current session's field metadata. CreateLayoutItem wraps a component, and
 * CreateLayoutRow wraps an item. NoteLayout and OpportunityContactRoleLayout stack those rows into
 * a single section, while QuickActionLayout deserializes a section from JSON. Each finished
 * LayoutObject puts one section instance in both its detail and edit arrays and gets an empty
 * related-list array.
 */
using System;
using Garnovia;
using System.Linq;
using Newtonsoft.Json;
using static xpulsar.LayoutObject;
using xpulsar.Util;

namespace xpulsar
{
    static class CustomLayout
    {
        /// <summary>
        /// Returns a component of type "Field" whose value is the API field name. When detailsObj
        /// is given, it is used as is: fieldType and fieldLabel are then ignored and no lookup
        /// runs. Otherwise a new Details gets the type and label. For "picklist" or "reference",
        /// the field is then looked up in the field map of sobjectType, and a name missing from
        /// that map leaves picklistValues or referenceTo null. fieldType ends up only in
        /// details.type, not in LayoutComponent.fieldType.
        /// </summary>
        public static LayoutComponent CreateLayoutComponent(string sobjectType, string fieldName, string fieldType, string fieldLabel, int fieldDisplayLines = 1, Details detailsObj = null)
        {
            var layoutComponent = new LayoutComponent();
            // assign details object
            layoutComponent.details = detailsObj ?? new Details()
            {
                type = fieldType,
                label = fieldLabel
            };
            layoutComponent.displayLines = fieldDisplayLines;
            layoutComponent.type = "Field";

            layoutComponent.value = fieldName;

            // Only built Details are filled in, so a caller-supplied object is never overwritten
            // here.
            if (detailsObj == null)
            {
                // if it is a picklist or reference, we want to add some additional info from the global describe call
                if (fieldType == "picklist" || fieldType == "reference")
                {
                    // The field map comes from whatever session is current at call time, so the
                    // copied entries reflect that session's metadata.
                    var sfSub = App.currentSession.SfSub;
                    var sObj = sfSub.safeGetSObject(sobjectType);
                    var fieldsMap = sObj.getFieldsMap();

                    if (fieldsMap.ContainsKey(fieldName))
                    {
                        var field = fieldsMap[fieldName];

                        if (fieldType == "picklist")
                        {
                            // let's get the picklist entries
                            var picklistEntries = field.picklistEntries;
                            // The array is sized to the entry count so each index below lines up.
                            // For example, three entries fill picklistValues[0] to [2] in the
                            // metadata's order.
                            layoutComponent.details.picklistValues = new PicklistValue[picklistEntries.Count];

                            // and we pass them over
                            for (int entryIndex = 0; entryIndex < picklistEntries.Count; entryIndex++)
                            {
                                // pass over all of the important properties
                                var entry = picklistEntries[entryIndex];

                                // Copies property by property into the layout's own PicklistValue
                                // type; outputJSON is left unset.
                                var picklistValue = new PicklistValue();
                                picklistValue.active = entry.active;
                                picklistValue.defaultValue = entry.defaultValue;
                                picklistValue.label = entry.label;
                                picklistValue.validFor = entry.validFor;
                                picklistValue.value = entry.value;
                                layoutComponent.details.picklistValues[entryIndex] = picklistValue;
                            }
                        }
                        else
                        {
                            // reference to
                            var referenceToEntries = field.referenceTo;
                            // Same index-for-index copy for target object types; a field with one
                            // target gives a one-element array.
                            layoutComponent.details.referenceTo = new string[referenceToEntries.Count];
                            // and we pass them over
                            for (int refEntryIndex = 0; refEntryIndex < referenceToEntries.Count; refEntryIndex++)
                            {
                                var referenceTo = referenceToEntries[refEntryIndex];

                                layoutComponent.details.referenceTo[refEntryIndex] = referenceTo;
                            }
                        }
                    }
                }
            }

            // return layout
            return layoutComponent;
        }

        /// <summary>
        /// Item builder over an explicit component array; placeholder is always false here. The
        /// array reference is stored as given, so later changes to its elements show in the item.
        /// </summary>
        static LayoutItem CreateLayoutItem(bool requiredIn, bool editableForNewIn, bool editableForUpdateIn, string itemLabel, LayoutComponent[] componentArray)
        {
            var layoutItem = new LayoutItem()
            {
                required = requiredIn,
                editableForNew = editableForNewIn,
                editableForUpdate = editableForUpdateIn,
                label = itemLabel,
                placeholder = false,
                layoutComponents = componentArray
            };
            return layoutItem;
        }

        /// <summary>
        /// Single-component form used by the fixed layouts, wrapping the component in a one-element
        /// array.
        /// </summary>
        public static LayoutItem CreateLayoutItem(bool requiredIn, bool editableForNewIn, bool editableForUpdateIn, string itemLabel, LayoutComponent component)
        {
            LayoutComponent[] layoutComponents = new LayoutComponent[1] { component };
            return CreateLayoutItem(requiredIn, editableForNewIn, editableForUpdateIn, itemLabel, layoutComponents);
        }

        /// <summary>
        /// Placeholder item with an empty label and no edit rights. layoutComponents is an empty
        /// array rather than null, so code walking it sees zero entries.
        /// </summary>
        static LayoutItem CreatePlaceholderLayoutItem()
        {
            var layoutItem = new LayoutItem()
            {
                required = false,
                editableForNew = false,
                editableForUpdate = false,
                label = "",
                placeholder = true
            };

            layoutItem.layoutComponents = new LayoutComponent[0];

            return layoutItem;
        }

        /// <summary>
        /// numItems is taken from the array length at build time, so it agrees with layoutItems
        /// only while that property is not replaced.
        /// </summary>
        static LayoutRow CreateLayoutRow(LayoutItem[] layoutItemArray)
        {
            var layoutRow = new LayoutRow();
            layoutRow.numItems = layoutItemArray.Length;
            layoutRow.layoutItems = layoutItemArray;
            return layoutRow;
        }

        /// <summary>
        /// One-item row; every row in the fixed layouts below comes from here, so each has numItems
        /// 1.
        /// </summary>
        public static LayoutRow CreateLayoutRow(LayoutItem layoutItem)
        {
            LayoutItem[] layoutItemArray = new LayoutItem[1] { layoutItem };
            return CreateLayoutRow(layoutItemArray);
        }

        /// <summary>
        /// One-column Note layout with four rows in order: ParentId as a read-only reference,
        /// IsPrivate as an editable boolean, Title as the only required field, and Body as a
        /// textarea shown over four lines. Because ParentId is a reference, building it reads
        /// referenceTo from the session's Note metadata.
        /// </summary>
        internal static LayoutObject NoteLayout()
        {
            string SobjectTypeNote = "Note";

            LayoutSection layoutSection = new LayoutSection()
            {
                columns = 1,
                heading = Resources.AppResources.CustomLayout_NoteLayout_Note_Information
            };
            
            var layoutComponentParentId = CreateLayoutComponent(SobjectTypeNote, "ParentId", "reference", Resources.AppResources.RelatedTo);

            LayoutItem layoutItem = CreateLayoutItem(false, false, false, Resources.AppResources.RelatedTo, layoutComponentParentId);

            LayoutRow layoutRow = CreateLayoutRow(layoutItem);

            var layoutComponent = CreateLayoutComponent(SobjectTypeNote, "IsPrivate", "boolean", Resources.AppResources.Private);

            LayoutItem layoutItemName = CreateLayoutItem(false, true, true, Resources.AppResources.Private, layoutComponent);

            LayoutRow layoutRowName = CreateLayoutRow(layoutItemName);

            var layoutComponentTitle = CreateLayoutComponent(SobjectTypeNote, "Title", "string", Resources.AppResources.Title);

            LayoutItem layoutItemTitle = CreateLayoutItem(true, true, true, Resources.AppResources.Title, layoutComponentTitle);

            LayoutRow layoutRowTitle = CreateLayoutRow(layoutItemTitle);

            var layoutComponentBody = CreateLayoutComponent(SobjectTypeNote, "Body", "textarea", Resources.AppResources.Body, 4);

            LayoutItem layoutItemBody = CreateLayoutItem(false, true, true, Resources.AppResources.Body, layoutComponentBody);

            LayoutRow layoutRowBody = CreateLayoutRow(layoutItemBody);
         
            layoutSection.layoutRows = new LayoutRow[] { layoutRow, layoutRowName, layoutRowTitle, layoutRowBody };


            // rows counts the array assigned just above, here 4, so it has to be set after
            // layoutRows.
            layoutSection.rows = layoutSection.layoutRows.Length;

            // Both arrays hold the same section object, so a change made through either one shows
            // in both views.
            var layoutObject = new LayoutObject()
            {
                detailLayoutSections = new LayoutSection[] { layoutSection },
                editLayoutSections = new LayoutSection[] { layoutSection },
                relatedLists = new RelatedList[] { }
            };

            return layoutObject;
        }

        /// <summary>
        /// Opportunity contact role layout in one section with columns set to 2, although each row
        /// still holds a single item. OpportunityId is required but not editable for new or updated
        /// records. ContactId and Role are required and editable, and Role is a picklist, so its
        /// entries are loaded from session metadata. IsPrimary is an optional boolean.
        /// </summary>
        internal static LayoutObject OpportunityContactRoleLayout()
        {
            string SobjectTypeOpportunityContactRole = "OpportunityContactRole";

            LayoutSection layoutSection = new LayoutSection()
            {
                columns = 2,
                heading = Resources.AppResources.CustomLayout_OpportunityContactRoleLayout_Opportunity_Contact_Role_Information
            };

            var layoutComponenOpportunityId = CreateLayoutComponent(SobjectTypeOpportunityContactRole, "OpportunityId", "reference", Resources.AppResources.CustomLayout_OpportunityContactRoleLayout_Opportunity);

            LayoutItem layoutItemOpportunityId = CreateLayoutItem(true, false, false, Resources.AppResources.CustomLayout_OpportunityContactRoleLayout_Opportunity, layoutComponenOpportunityId);

            LayoutRow layoutRowOpportunityId = CreateLayoutRow(layoutItemOpportunityId);

            var layoutComponentContactId = CreateLayoutComponent(SobjectTypeOpportunityContactRole, "ContactId", "reference", Resources.AppResources.CustomLayout_OpportunityContactRoleLayout_Contact);

            LayoutItem layoutItemContactId = CreateLayoutItem(true, true, true, Resources.AppResources.CustomLayout_OpportunityContactRoleLayout_Contact, layoutComponentContactId);

            LayoutRow layoutRowContactId = CreateLayoutRow(layoutItemContactId);

            var layoutComponent = CreateLayoutComponent(SobjectTypeOpportunityContactRole, "Role", "picklist", Resources.AppResources.CustomLayout_OpportunityContactRoleLayout_Role);

            LayoutItem layoutItemRole = CreateLayoutItem(true, true, true, Resources.AppResources.CustomLayout_OpportunityContactRoleLayout_Role, layoutComponent);

            LayoutRow layoutRowRole = CreateLayoutRow(layoutItemRole);

            var layoutComponentIsPrimary = CreateLayoutComponent(SobjectTypeOpportunityContactRole, "IsPrimary", "boolean", Resources.AppResources.CustomLayout_OpportunityContactRoleLayout_Primary);

            LayoutItem layoutItemIsPrimary = CreateLayoutItem(false, true, true, Resources.AppResources.CustomLayout_OpportunityContactRoleLayout_Primary, layoutComponentIsPrimary);

            LayoutRow layoutRowIsPrimary = CreateLayoutRow(layoutItemIsPrimary);
          
            layoutSection.layoutRows = new LayoutRow[] { layoutRowOpportunityId, layoutRowContactId, layoutRowRole, layoutRowIsPrimary };


            layoutSection.rows = layoutSection.layoutRows.Length;

            var layoutObject = new LayoutObject()
            {
                detailLayoutSections = new LayoutSection[] { layoutSection },
                editLayoutSections = new LayoutSection[] { layoutSection },
                relatedLists = new RelatedList[] { }
            };

            return layoutObject;
        }

        /// <summary>
        /// Builds a layout from a quick action layout JSON string.
        /// </summary>
        /// <returns>The quick action layout, or null if none could be built.</returns>
        internal static LayoutObject QuickActionLayout(string quickActionLayoutString)
        {
            // Stays null for null, empty or whitespace-only input, and that null is what the
            // method then returns.
            var layoutObject = (LayoutObject)null;

            if (!string.IsNullOrWhiteSpace(quickActionLayoutString))
            {
                LayoutSection layoutSection = null;

                // let's get the JSON as a string and print the length.
                var charCount = quickActionLayoutString.Length;
                // Length counts UTF-16 characters, not bytes. The value is only formatted with the
                // "en-US" culture for the log and does not affect parsing.
                var charCountStr = NumberFormatUtil.formatPrettyDecimalFromUnsignedInteger(charCount, "en-US");
                log.Info("json string unicode chars: " + charCountStr);

                // alright, let's try to parse
                log.Info("attempting to parse json string");

                // Create The Object
                layoutSection = JsonConvert.DeserializeObject<LayoutSection>(quickActionLayoutString);


                // DeserializeObject returns null for input such as the JSON literal null.
                // Malformed JSON throws instead, and that exception is not caught here, so it
                // reaches the caller.
                if (layoutSection == null)
                {
                    log.Error("JSON serialization error");
                    return null;
                }

                // there's a layout section here, let's create
                layoutObject = new LayoutObject()
                {
                    detailLayoutSections = new LayoutSection[] { layoutSection },
                    editLayoutSections = new LayoutSection[] { layoutSection },
                    relatedLists = new RelatedList[] { }
                };
            }

            // A parsed section is wrapped like the fixed layouts, with the same object in the
            // detail and edit arrays.
            return layoutObject;
        }
    }
}
