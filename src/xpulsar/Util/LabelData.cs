/*
 * Builds the display data for one label: its text, its font family, the field it shows and, for
 * linkable fields, a tap action that opens the linked page. The record constructor takes a field
 * name and a field-to-value dictionary. It finds the object info from the record's Id, falling
 * back to the info passed in, and formats the value. It then asks LayoutUtil whether the value is
 * a link. GetAllLabelDatas runs that constructor over a list of fields through ConcurrencyUtil and
 * writes each result into its own array slot, so the output keeps the input order.
 */
using System;
using System.Collections.Generic;
using Garnovia;
using xpulsar.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.Media.Abstractions;
using static xpulsar.Validator;

namespace xpulsar.Util
{
    /// <summary>
    /// Pairs a text with the font family it must be drawn in, so icon glyphs and plain text can
    /// travel in the same label type.
    /// </summary>
    public class LabelTextFamily
    {
        #region Properties

        public string Text { get; }

        public string FontFamily { get; }

        #endregion

        #region Constructors

        public LabelTextFamily(string text, string fontFamily)
        {
            this.Text = text;
            this.FontFamily = fontFamily;
        }

        /// <summary>
        /// The glyph text comes from the icon's ToString and the font from the icon itself, so the
        /// two always match.
        /// </summary>
        public LabelTextFamily(LightningBaseIcon icon)
        {
            this.Text = icon.ToString();
            this.FontFamily = icon.FontFamily;
        }

        #endregion
    }

    public class LabelData
    {
        #region Properties

        public LabelTextFamily LabelTextFamily { get; set; }

        public string FieldName { get; set; }

        public bool IsLinkEnabled { get; set; }

        public Action TapAction { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Empty label in the regular font, with no link and no tap action; GetAllLabelDatas falls
        /// back to it when building a label throws.
        /// </summary>
        public LabelData()
        {
            this.FieldName = "";
            this.LabelTextFamily = new LabelTextFamily("", Setting.Instance.FontFamilyRegular);
            this.IsLinkEnabled = false;
        }

        public LabelData(string fieldName, string labelText, bool isReferenceLink = false, Action tapAction = null)
        {
            this.FieldName = fieldName;
            this.LabelTextFamily = new LabelTextFamily(labelText, Setting.Instance.FontFamilyRegular);
            this.IsLinkEnabled = isReferenceLink;
            this.TapAction = tapAction;
        }

        public LabelData(
            string fieldName,
            IDictionary<string, string> source,
            SFObjectInfo objectInfo = null,
            SFLayout layout = null
        )
        {
            ErrorUtil.MethodTraceBegin();

            // toLabel(...) and convertCurrency(...) wrappers are stripped first, so value lookup,
            // type lookup and the link check all use the bare name; e.g. toLabel(Status) becomes
            // Status.
            fieldName = SFDCUtil.cleanupSOQLColumnName(fieldName);
            string labelText = "";
            string font = Setting.Instance.FontFamilyRegular;

            // A missing Id leaves objectId null. When no object info is found for it, the caller's
            // objectInfo is used instead, and the code below reads sfoi directly, so one of the
            // two must resolve.
            source.TryGetValue("Id", out string objectId);
            if (!SFObjectInfo.GetSFObjectInfoForId(objectId, out SFObjectInfo sfoi))
            {
                sfoi = objectInfo;
            }

            // The object-type pseudo field is shown as stored, with no formatting.
            if (fieldName == "FIELD_NAME_SOBJECT_TYPE")
            {
                source.TryGetValue(fieldName, out labelText);
            }
            else if (fieldName == "IsTask")
            {
                source.TryGetValue(fieldName, out string data);
                // Any non-empty value other than false shows a check-mark glyph, which is why the
                // font switches to the icon family.
                labelText = string.IsNullOrEmpty(data) || string.Equals(data.Trim(), bool.FalseString, StringComparison.OrdinalIgnoreCase) ? "" : LightningUtilityIcon.UtilityCheck.ToString();
                font = LightningBaseIcon.LightningIconsFontFamily;
            }
            else
            {
                // Event Status and Priority go straight through the field formatter, and its
                // placeholder text for an absent field is blanked so the cell shows nothing.
                if (sfoi.ObjectType == "Event" && (fieldName == "Status" || fieldName == "Priority"))
                {
                    if (source.safeGetItem(fieldName, out string data))
                    {
                        labelText = LayoutUtil.formattedValueForField(fieldName, data , sfoi, source as IReadOnlyDictionary<string, string>, layout);
                    }
                    if (labelText == "(Field Not Present)")
                    {
                        labelText = "";
                    }
                }
                else
                {

                    // Every other field is resolved by wrapping the whole source dictionary as
                    // object field data and walking the field name, which may be a relationship
                    // chain, against the first current object of the type.
                    ISalesforceSubsystem sfs = App.currentSession.SfSub;
                    SObject so = sfoi.CurrentObjects[0];
                    SObjectData sod = new SObjectData();
                    SObjectFieldDataDict fds = new SObjectFieldDataDict();
                    foreach (var kv in source) {
                        SObjectFieldData fd = new SObjectFieldData();
                        fd.setField(kv.Value);
                        KeyValuePair<string, SObjectFieldData> pair = new KeyValuePair<string, SObjectFieldData>(kv.Key, fd);
                        fds.Add(pair);
                    }
                    sod.setFields(fds);
                    labelText = LayoutUtil.ValueForRelationshipChain(fieldName, so, sod, true, layout);
                }
            }

            // rawValue is the unformatted stored value; a tap opens it unless LayoutUtil supplies
            // a separate link string.
            source.TryGetValue(fieldName, out string rawValue);
            string fieldType = SFDCUtil.FieldTypeForField(sfoi.ObjectType, fieldName);

            string linkString = null;
            bool isLinkEnabled = false;

            Action tapAction = null;

            // Only fields the object's schema has can become links; pseudo fields and unknown
            // names stay plain text.
            if (sfoi.hasField(fieldName))
            {
                isLinkEnabled = LayoutUtil.ShouldEnableLabelLink(fieldName, fieldType, rawValue, labelText, out linkString, out _);
            }

            if (isLinkEnabled)
            {
                // The action captures fieldName, fieldType, rawValue, linkString and objectId. On
                // the main thread it shows the busy popup on the top page, builds the target page
                // with PageForLabelTap, pushes it if one came back and then hides the popup. With
                // no top page it does nothing.
                tapAction = () =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        Page page;

                        Page topPage = App.CurrentApp.GetTopPage();
                        if (topPage == null)
                        {
                            return;
                        }

                        await ViewUtil.ShowHudIfPossible(topPage, Resources.AppResources.ObjectDetailPage_DrawLayout_Opening___, out LUActivityPopup popup);

                        if (string.IsNullOrEmpty(linkString))
                        {
                            page = await ViewUtil.PageForLabelTap(fieldName, fieldType, rawValue, null, objectId);
                        }
                        else
                        {
                            page = await ViewUtil.PageForLabelTap(fieldName, fieldType, linkString, null, objectId);
                        }

                        if (page != null)
                        {
                            await LUNavigation.PushAsync(page);
                        }
                        if (popup != null)
                        {
                            await popup.Hide();
                        }
                    });
                };
            }

            this.FieldName = fieldName;
            this.LabelTextFamily = new LabelTextFamily(labelText, font);
            this.IsLinkEnabled = isLinkEnabled;
            this.TapAction = tapAction;

            ErrorUtil.TraceEnd();
        }

        #endregion

        #region Utils

        /// <summary>
        /// Builds one LabelData per field name in input order. Each work item writes only its own
        /// index, so concurrent workers never share a slot, and the returned list has exactly
        /// fieldNames.Count entries. A field whose constructor throws is logged and becomes an
        /// empty label instead of aborting the whole list.
        /// </summary>
        public static List<LabelData> GetAllLabelDatas(
            List<string> fieldNames,
            IDictionary<string, string> source,
            SFObjectInfo objectInfo,
            SFLayout pageLayout
        )
        {
            var numPassed = fieldNames.Count;
            var labelDatas = new LabelData[numPassed];

            Action<int, string> GetLabelDataConcurrentWork = (int thisIdx, string fieldName) => {
                LabelData labelData = null;
                try
                {
                    labelData = new LabelData(fieldName, source, objectInfo, pageLayout);
                }
                catch (Exception ex)
                {
                    log.Error(String.Format("GetAllLabelDatas(): {0}", ex));
                    labelData = new LabelData();
                }
                // An out-of-range index is reported through the asserts instead of escaping from
                // the worker.
                try
                {
                    labelDatas[thisIdx] = labelData;
                }
                catch (Exception)
                {
                    ErrorUtil.LUAssert(thisIdx >= 0 && thisIdx < numPassed, "Assertion failure");
                    ErrorUtil.LUAssert(false, "Assertion failure");
                }
            };

            ConcurrencyUtil.ConcurrentForEach<string>(fieldNames, numPassed, GetLabelDataConcurrentWork);

            return new List<LabelData>(labelDatas);
        }

        #endregion
    }
}
