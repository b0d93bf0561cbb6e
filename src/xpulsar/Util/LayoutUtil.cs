/*
 * Builds the Xamarin.Forms controls for one record's layout fields and formats stored values for
 * display. AddControlForField chooses between an edit control and a display control. Each edit
 * control reads its starting value from ObjectModel's in-memory values and saves changes through
 * SaveEditedValue, which stores the value and then asks RefreshViews, or the page model, to redraw
 * the fields that this field controls. Event handlers are unhooked through
 * ObjectModel.AddDisposable, so the model owns their lifetime. The static half turns raw values
 * into display text by field type, follows dotted relationship names record by record on the
 * device, decides which labels act as links, and runs barcode lookups through the scanner and
 * picklist pages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Garnovia;
using Xamarin.Forms;

using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Navigation;
using xpulsar.UIHelpers;

namespace xpulsar.Util
{
    /// <summary>
    /// Turns a record's fields into text and controls. An instance serves one record and its
    /// layout: it builds the display and edit control of each field and writes edits back into the
    /// record's in-memory values. The static members format values, follow relationship chains and
    /// push the barcode scanner.
    /// </summary>
    public class LayoutUtil
    {
        public const string MASTER_RECORDTYPE_ID = sftool.MASTER_RECORD_TYPE_18CHAR_ID;

        // Fields the engine keeps on the record next to the server fields; they are flags.
        public const string kAutoAssignmentFieldName = sftool.GARNOVIA_AUTOASSIGNED;
        public const string kSendEmailNotificationsFieldName = sftool.GARNOVIA_EMAILSENT;
        // The recurrence flag the app adds to the Event layout.
        public const string kRecurringEventFieldName = sftool.EVENT_ISRECURRENCE;

        /// <summary>
        /// formattedValueForField returns this when neither the field info, the layout nor the
        /// object info gives a type, and the object lacks the field.
        /// </summary>
        public const string kFieldNotPresent = "(Field Not Present)";
        /// <summary>
        /// formattedValueForField assigns this as a marker type to a field the object does not
        /// have; it is never returned to callers.
        /// </summary>
        const string kMissingFieldType = "Missing Field";
        /// <summary>
        /// Prefix of every field's StyleId and AutomationId. AddControlForEditField strips it to
        /// compare a tapped id with a field name.
        /// </summary>
        const string kDetailFieldStyleIdPrefix = "Detail_Field:";
        /// <summary>
        /// RichTextLabelTapHandler strips this prefix to leave the HTML.
        /// </summary>
        const string kRichTextLinkPrefix = "RichTextField://";

        public LayoutUtil(IObjectDataModel objectModel, SFLayout layout)
        {
            ObjectModel = objectModel;
            Layout = layout;
            // The image cache starts empty, while FileInfoList stays null until an image is
            // picked.
            ImageCache = new Dictionary<string, Image>();
        }

        #region Instance properties

        public IObjectDataModel ObjectModel { get; private set; }
        /// <summary>
        /// SaveEditedValue reads it to find dependent fields, and DisplayTextForField passes it on
        /// for dotted names; it may be null.
        /// </summary>
        public SFLayout Layout { get; set; }

        /// <summary>
        /// Images shown for fields, by field name, so a redraw does not load them again.
        /// </summary>
        public Dictionary<string, Image> ImageCache { get; private set; }

        /// <summary>
        /// Images picked for file upload fields, waiting to be uploaded; null until one is picked.
        /// </summary>
        public List<FileInfo> FileInfoList { get; private set; }

        /// <summary>
        /// RichTextLabelTapHandler prefers ShowModalPopupAction and falls back to ContentPage.
        /// HidePopupAction closes whatever either of them showed.
        /// </summary>
        public LUContentPage ContentPage { get; set; }
        public Func<LUContentPage, bool, bool, Task> ShowPopupAction { get; set; }
        public Func<View, bool, bool, Task> ShowModalPopupAction { get; set; }
        public Action HidePopupAction { get; set; }

        /// <summary>
        /// Runs when a field shown in display mode is tapped; the sender is the field's view.
        /// </summary>
        public Action<object, EventArgs> DisplayModeAction { get; set; }
        /// <summary>
        /// ReferenceEditControl shows this while the reference list page is built and hides it
        /// after the push; when it is null, no progress is shown.
        /// </summary>
        public LUActivityPopup ActivityPopUp { get; set; }

        /// <summary>
        /// Told which fields to redraw after an edit changed others (dependent picklists).
        /// </summary>
        public RefreshFieldsHandler RefreshViews { get; set; }

        /// <summary>
        /// Opens the record for editing and returns the layout helper of the edit page.
        /// </summary>
        public Func<Task<LayoutUtil>> RTFFieldBeginEdit { get; set; }

        public void ClearImageCache()
        {
            ImageCache.Clear();
        }

        #endregion

        #region Controls

        /// <summary>
        /// Adds the field's control to layout: its edit control in an edit mode when it may be
        /// edited, otherwise its display control.
        /// </summary>
        public async Task<LayoutControlResult> AddControlForField(SFLayoutFieldInfo fieldInfo, StackLayout layout, string fieldTapped, bool isUpdateable, SFLayoutMode layoutMode)
        {
            var result = new LayoutControlResult();
            // A field is edited only when the record is updateable, the mode is not display, the
            // layout marks the field editable and the app does not compute it as a formula.
            // Everything else takes the display path.
            var editable = isUpdateable && layoutMode != SFLayoutMode.LayoutModeDisplay
                           && fieldInfo.isEditable && !ObjectModel.IsPulsarFormulaField(fieldInfo.Name);
            if (editable)
            {
                // tappableControl is discarded here. Only the possibly rewritten fieldTapped is
                // passed back in the result.
                result.Control = AddControlForEditField(fieldInfo, layout, ref fieldTapped, out View tappableControl);
            }
            else
            {
                result.Control = await AddControlForDisplayField(fieldInfo, layout, isUpdateable);
            }
            result.FieldTapped = fieldTapped;
            return result;
        }

        /// <summary>
        /// Adds a framed edit control for the field to layout and returns the frame; tappableControl
        /// is the control itself. When fieldTapped names this field (as a detail style id), it is
        /// set to the field's name, or to its compound parent's name.
        /// </summary>
        public View AddControlForEditField(SFLayoutFieldInfo fieldInfo, StackLayout layout, ref string fieldTapped, out View tappableControl)
        {
            var fieldName = fieldInfo.Name;
            // fieldTapped arrives as a detail style id. Example: "Detail_Field:City" matches the
            // field City and becomes City's ParentFieldName when it has one, otherwise "City".
            if (fieldTapped != null && fieldTapped.Replace(kDetailFieldStyleIdPrefix, "") == fieldName)
            {
                fieldTapped = fieldInfo.ParentFieldName ?? fieldName;
            }

            View control;
            // A null type falls through to the default text entry.
            var fieldType = fieldInfo.Type ?? "";
            // A field with a file upload parent id always gets the image picker, whatever its
            // type.
            if (!string.IsNullOrEmpty(fieldInfo.FileUploadParentId))
            {
                control = FileUploadControl(fieldInfo);
            }
            else
            {
                switch (fieldType)
                {
                    case "boolean":
                        control = BooleanEditControl(fieldInfo);
                        break;
                    case "picklist":
                    case "multipicklist":
                        control = PicklistEditControl(fieldInfo);
                        break;
                    case "reference":
                        control = ReferenceEditControl(fieldInfo);
                        break;
                    case "date":
                        control = DateEditControl(fieldInfo);
                        break;
                    case "datetime":
                        control = DateTimeEditControl(fieldInfo);
                        break;
                    case "textarea":
                        control = TextAreaEditControl(fieldInfo);
                        break;
                    default:
                        control = EntryEditControl(fieldInfo);
                        break;
                }
            }

            // Null subcomponents make this id use the field's own name. The frame's StyleId from
            // FrameForField is overwritten below so that frame and control share it.
            var styleId = GetStyleIdForDetailFieldName(fieldName, null);
            control.StyleId = styleId;
            control.AutomationId = styleId;
            tappableControl = control;

            var frame = FrameForField(fieldInfo);
            frame.StyleId = styleId;
            // Edit frames get a visible border; display frames keep the transparent one from
            // FrameForField.
            frame.BorderColor = PulsarStyle.ComponentBorderColor;
            frame.Content = new StackLayout { Spacing = 0, Children = { control } };
            layout.Children.Add(frame);
            return frame;
        }

        /// <summary>
        /// Adds a framed, read-only view of the field to layout and returns the frame. When the
        /// record may be updated and the field edited, a tap on it runs DisplayModeAction.
        /// </summary>
        public async Task<View> AddControlForDisplayField(SFLayoutFieldInfo fieldInfo, StackLayout layout, bool objectIsUpdateable)
        {
            var fieldName = fieldInfo.Name;
            // For a compound field the id names its last subcomponent, so a tap id taken from
            // display mode can later match that part's name in AddControlForEditField.
            var styleId = GetStyleIdForDetailFieldName(fieldName, fieldInfo.SubComponents);
            View content;

            if (fieldInfo.Type == "boolean")
            {
                // The display checkbox is built with false as its second argument, where the edit
                // checkbox passes true.
                var value = BoolUtil.ToBoolean(ObjectModel.RawValueForFieldInMemoryExceptNumeric(fieldName));
                content = new Checkbox(value, false) { HorizontalOptions = LayoutOptions.Start };
            }
            else if (ImageCache.TryGetValue(fieldName, out Image image) && image != null)
            {
                content = image;
            }
            else
            {
                var label = new LULabel
                {
                    FontFamily = PulsarStyle.ComponentValueFontFamily,
                    FontSize = PulsarStyle.ComponentValueFontSize,
                    TextColor = PulsarStyle.MainTextColor,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                // Rich text is shown as HTML with server image links rewritten; other fields show
                // formatted text.
                if (ShouldRewriteImgTags(fieldInfo))
                {
                    label.TextType = TextType.Html;
                    label.Text = await RewriteImgTagsForLocalViewing(fieldInfo, ObjectModel.RawValueForFieldInMemoryExceptNumeric(fieldName));
                }
                else
                {
                    label.Text = DisplayTextForField(fieldInfo);
                }
                content = label;
            }
            content.StyleId = styleId;
            content.AutomationId = styleId;

            var frame = FrameForField(fieldInfo);
            frame.Content = content;

            // The tap is wired only when the field could be edited, so read-only fields do
            // nothing. DisplayModeAction is read at tap time, so it may be set after the control
            // is built.
            if (objectIsUpdateable && fieldInfo.isEditable && !ObjectModel.IsPulsarFormulaField(fieldName))
            {
                frame.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() => DisplayModeAction?.Invoke(frame, EventArgs.Empty))
                });
            }

            layout.Children.Add(frame);
            return frame;
        }

        /// <summary>
        /// A dotted name is followed through the record's relationships; a compound field with no
        /// value of its own shows its parts.
        /// </summary>
        private string DisplayTextForField(SFLayoutFieldInfo fieldInfo)
        {
            string text;
            // The chain is read through the record's relationships and formatted, using Layout for
            // the field's type only when no hop was taken.
            if (fieldInfo.Name.Contains("."))
            {
                var so = App.currentSession.SfSub.safeGetSObject(ObjectModel.SObjectType);
                text = ValueForRelationshipChain(fieldInfo.Name, so, ObjectModel.SObjectData, true, Layout);
            }
            else
            {
                text = ObjectModel.FormattedValueForFieldInMemory(fieldInfo.Name);
            }
            // Example: a compound address whose own value is empty shows the joined values of its
            // parts.
            if (string.IsNullOrEmpty(text) && fieldInfo.SubComponents != null && fieldInfo.SubComponents.Count > 0)
            {
                text = ObjectModel.ValueForFieldComponents(fieldInfo.SubComponents);
            }
            // The result is never null.
            return text ?? "";
        }

        /// <summary>
        /// Stores an edited value in memory, then has the fields that depend on it redrawn.
        /// </summary>
        private async Task SaveEditedValue(SFLayoutFieldInfo fieldInfo, string value)
        {
            // The value is stored before dependents are told, so redrawn fields see the new
            // controller value.
            await ObjectModel.SaveFieldInMemory(fieldInfo.Name, value);

            // Dependents are the layout fields whose ControllerName is the edited field. A null
            // Layout or FieldInfoList yields none.
            var dependentFields = new HashSet<string>(
                (Layout?.FieldInfoList ?? new List<SFLayoutFieldInfo>())
                    .Where(fi => fi != null && fi.ControllerName == fieldInfo.Name)
                    .Select(fi => fi.Name));
            if (dependentFields.Count > 0)
            {
                // RefreshViews wins when set. Otherwise the page view model, if ObjectModel is
                // one, records the fields; with neither, nothing is redrawn.
                if (RefreshViews != null)
                {
                    RefreshViews(dependentFields, EventArgs.Empty);
                }
                else
                {
                    (ObjectModel as IObjectDetailPageViewModel)?.SetFieldsToRefresh(dependentFields);
                }
            }
        }

        /// <summary>
        /// Link-coloured label shared by the picklist, reference and file controls. An empty value
        /// shows the localized Select prompt, so there is always text to tap.
        /// </summary>
        private LULabel TappableValueLabel(string text)
        {
            return new LULabel
            {
                Text = string.IsNullOrEmpty(text) ? Resources.AppResources.Select : text,
                FontFamily = PulsarStyle.ComponentValueFontFamily,
                FontSize = PulsarStyle.ComponentEditTextFontSize,
                TextColor = PulsarStyle.LinkColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MinimumHeightRequest = PulsarStyle.ComponentHeaderLabelHeight,
            };
        }

        private View BooleanEditControl(SFLayoutFieldInfo fieldInfo)
        {
            var isSelected = BoolUtil.ToBoolean(ObjectModel.RawValueForFieldInMemoryExceptNumeric(fieldInfo.Name));
            var checkbox = new Checkbox(isSelected, true) { HorizontalOptions = LayoutOptions.Start };
            // Every toggle saves the checkbox state, converted to text by BoolUtil.
            CheckboxToggleHandler toggled = async (s, e) =>
            {
                await SaveEditedValue(fieldInfo, BoolUtil.fromBoolean(checkbox.IsSelected));
            };
            checkbox.CheckboxToggled += toggled;
            // Registering the removal with ObjectModel ties the handler's life to the model; every
            // edit control here follows the same pattern.
            ObjectModel.AddDisposable(() => checkbox.CheckboxToggled -= toggled);
            return checkbox;
        }

        /// <summary>
        /// Shows the chosen value; a tap opens the list of values the field may take now. For a
        /// multi-select picklist the chosen value is added to, or taken out of, the selection.
        /// </summary>
        private View PicklistEditControl(SFLayoutFieldInfo fieldInfo)
        {
            var label = TappableValueLabel(ObjectModel.FormattedValueForFieldInMemory(fieldInfo.Name));
            var isMulti = fieldInfo.Type == "multipicklist";

            label.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // Values are gathered at tap time, so a dependent picklist follows its
                    // controller's current value. The page model's valid items win, then the
                    // layout's values, then an empty list.
                    var values = (ObjectModel as IObjectDetailPageViewModel)?.GetValidPicklistItemsForField(fieldInfo.Name)
                                 ?? fieldInfo.PicklistValues
                                 ?? new List<IDictionary<string, string>>();

                    var vm = new PicklistPageViewModel();
                    var items = new List<IDictionary<string, string>>();
                    // Optional single-select picklists get a leading nil entry with an empty
                    // value, which clears the field. Required and multi-select fields get none.
                    if (!fieldInfo.Required && !isMulti)
                    {
                        items.Add(new Dictionary<string, string> { { vm.ItemName, PicklistPageViewModel.kPicklistItemNilText }, { "value", "" } });
                    }
                    foreach (var entry in values)
                    {
                        entry.TryGetValue("value", out string value);
                        entry.TryGetValue("label", out string itemLabel);
                        // Each item shows its label, or its value when it has no label; a missing
                        // value is stored as empty.
                        items.Add(new Dictionary<string, string> { { vm.ItemName, itemLabel ?? value }, { "value", value ?? "" } });
                    }
                    vm.Items = items;
                    vm.NavTitle = fieldInfo.Label;
                    // Cancel only pops the page and saves nothing.
                    vm.cancelAction = () => Device.BeginInvokeOnMainThread(async () => await LUNavigation.PopAsync());
                    vm.selectedPicklistItem = (item) =>
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            item.TryGetValue("value", out string chosen);
                            chosen = chosen ?? "";
                            // In multi-select the chosen value toggles. Example: with "A;B"
                            // stored, choosing B gives "A" and choosing C gives "A;B;C". The nil
                            // entry never reaches this branch because it is not offered for
                            // multi-select.
                            if (isMulti && chosen.Length > 0)
                            {
                                var current = (ObjectModel.RawValueForFieldInMemory(fieldInfo.Name) ?? "")
                                    .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                                if (!current.Remove(chosen))
                                {
                                    current.Add(chosen);
                                }
                                chosen = string.Join(";", current);
                            }
                            // The label is refreshed from the stored, formatted value after
                            // saving, and the page is popped last.
                            await SaveEditedValue(fieldInfo, chosen);
                            var text = ObjectModel.FormattedValueForFieldInMemory(fieldInfo.Name);
                            label.Text = string.IsNullOrEmpty(text) ? Resources.AppResources.Select : text;
                            await LUNavigation.PopAsync();
                        });
                    };
                    await LUNavigation.PushAsync(new PicklistPage(vm, false));
                })
            });
            return label;
        }

        /// <summary>
        /// Shows the referenced record's name; a tap opens the list of records to choose from.
        /// </summary>
        private View ReferenceEditControl(SFLayoutFieldInfo fieldInfo)
        {
            var label = TappableValueLabel(ObjectModel.FormattedValueForFieldInMemory(fieldInfo.Name));
            // ReferenceTable wins; otherwise the first entry of ReferenceTo is used.
            var referenceTable = !string.IsNullOrEmpty(fieldInfo.ReferenceTable) ? fieldInfo.ReferenceTable : fieldInfo.ReferenceTo?.FirstOrDefault();

            label.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // An unknown table, or one not on the device, is only logged, before any popup
                    // is shown.
                    if (string.IsNullOrEmpty(referenceTable) || !SFObjectInfo.haveSObject(referenceTable))
                    {
                        log.Warn("LayoutUtil: no reference table for field " + fieldInfo.Name);
                        return;
                    }
                    if (ActivityPopUp != null)
                    {
                        await ActivityPopUp.Show(Resources.AppResources.ObjectDetailPage_DrawLayout_Opening___);
                    }
                    // The scan option is offered when scanner targets are configured for the table
                    // or a lookup where clause exists for it.
                    var showScanBarcode = Setting.Instance.BarcodeScannerTargetsForReferenceTable(referenceTable).Count > 0
                                          || !string.IsNullOrEmpty(Setting.Instance.BarcodeScanLookupWhereClauseAction(referenceTable));
                    Action<IDictionary<string, string>> selected = (item) =>
                    {
                        // Only a selection with a non-empty Id is saved. The Id is stored, and the
                        // label then shows its formatted name.
                        if (item != null && item.TryGetValue("Id", out string id) && !string.IsNullOrEmpty(id))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await SaveEditedValue(fieldInfo, id);
                                var text = ObjectModel.FormattedValueForFieldInMemory(fieldInfo.Name);
                                label.Text = string.IsNullOrEmpty(text) ? Resources.AppResources.Select : text;
                            });
                        }
                    };
                    var page = ReferenceListPageViewModel.GetReferenceListPage(fieldInfo.Label, referenceTable, selected, null, showScanBarcode);
                    await LUNavigation.PushAsync(page);
                    // The activity popup is hidden only after the push has completed.
                    if (ActivityPopUp != null)
                    {
                        await ActivityPopUp.Hide();
                    }
                })
            });
            return label;
        }

        private View DateEditControl(SFLayoutFieldInfo fieldInfo)
        {
            var raw = ObjectModel.RawValueForFieldInMemoryExceptNumeric(fieldInfo.Name);
            var picker = new LUDatePicker(DateUtil.GetPrettyDateFormat()) { HorizontalOptions = LayoutOptions.FillAndExpand };
            // Only yyyy-MM-dd text is parsed; anything else leaves the picker without a date.
            if (DateTime.TryParseExact(raw, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                picker.NullableDate = date;
            }
            System.ComponentModel.PropertyChangedEventHandler changed = async (s, e) =>
            {
                // Clearing the date saves nothing, so the earlier stored date stays.
                if (e.PropertyName == nameof(LUDatePicker.NullableDate) && picker.NullableDate.HasValue)
                {
                    // Salesforce dates are plain calendar dates.
                    await SaveEditedValue(fieldInfo, picker.NullableDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                }
            };
            picker.PropertyChanged += changed;
            ObjectModel.AddDisposable(() => picker.PropertyChanged -= changed);
            return picker;
        }

        private View DateTimeEditControl(SFLayoutFieldInfo fieldInfo)
        {
            var raw = ObjectModel.RawValueForFieldInMemoryExceptNumeric(fieldInfo.Name);
            var control = new LUDateTimeControl(ObjectModel) { HorizontalOptions = LayoutOptions.FillAndExpand };
            // An empty stored value leaves the control at its default value.
            if (!string.IsNullOrEmpty(raw))
            {
                control.Value = DateUtil.getLocalDateTimeFromSalesforceDateTime(raw);
            }
            DateTimeSelectedHandler changed = async (s, e) =>
            {
                // The locally picked time is stored as GMT text, and is read back through
                // getLocalDateTimeFromSalesforceDateTime.
                await SaveEditedValue(fieldInfo, DateUtil.getSalesforceDateTimeGMTFromDate(control.Value));
            };
            control.DateTimeSelected += changed;
            ObjectModel.AddDisposable(() => control.DateTimeSelected -= changed);
            return control;
        }

        private View TextAreaEditControl(SFLayoutFieldInfo fieldInfo)
        {
            var editor = new LayoutEditor
            {
                Text = ObjectModel.RawValueForFieldInMemoryExceptNumeric(fieldInfo.Name),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = PulsarStyle.ComponentEditTextFontSize,
            };
            EventHandler<TextChangedEventArgs> changed = async (s, e) =>
            {
                // Every change saves the whole text; a null value becomes empty.
                await SaveEditedValue(fieldInfo, e.NewTextValue ?? "");
            };
            editor.TextChanged += changed;
            ObjectModel.AddDisposable(() => editor.TextChanged -= changed);
            return editor;
        }

        /// <summary>
        /// A number is typed as shown (grouped, localised) and stored as the engine's decimal; text
        /// that is not yet a number is not stored.
        /// </summary>
        private View EntryEditControl(SFLayoutFieldInfo fieldInfo)
        {
            var fieldType = fieldInfo.Type ?? "";
            // Numeric types get the numeric keyboard and conversion on save. Email, phone and url
            // get matching keyboards, and encryptedstring hides its input.
            var isNumeric = SFObjectInfo.isNumericFieldType(fieldType);
            var entry = new LUEntry
            {
                Text = ObjectModel.RawValueForFieldInMemoryExceptNumeric(fieldInfo.Name),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = PulsarStyle.ComponentEditTextFontSize,
                Keyboard = isNumeric ? Keyboard.Numeric
                         : fieldType == "email" ? Keyboard.Email
                         : fieldType == "phone" ? Keyboard.Telephone
                         : fieldType == "url" ? Keyboard.Url
                         : Keyboard.Default,
                IsPassword = fieldType == "encryptedstring",
            };
            EventHandler<TextChangedEventArgs> changed = async (s, e) =>
            {
                var text = e.NewTextValue ?? "";
                // Empty numeric text is saved as empty, with no conversion.
                if (isNumeric && text.Length > 0)
                {
                    // The typed text is converted into the stored decimal string using the field's
                    // scale, precision and digits; the third out value is ignored.
                    var formatted = NumberFormatUtil.FormatDecimalFromPrettyDecimal(text, fieldInfo.Scale, fieldInfo.Precision, fieldInfo.Digits,
                        out string decimalString, out string failureReason, out string _);
                    // Input that does not convert yet, such as a half-typed number, is only
                    // logged, so the last converted value stays stored.
                    if (!formatted)
                    {
                        log.Debug("LayoutUtil: not a number yet (" + fieldInfo.Name + "): " + failureReason);
                        return;
                    }
                    text = decimalString;
                }
                await SaveEditedValue(fieldInfo, text);
            };
            entry.TextChanged += changed;
            ObjectModel.AddDisposable(() => entry.TextChanged -= changed);
            return entry;
        }

        /// <summary>
        /// A field that uploads images (flow screens): the picked images wait in FileInfoList.
        /// </summary>
        private View FileUploadControl(SFLayoutFieldInfo fieldInfo)
        {
            var label = TappableValueLabel(Resources.AppResources.PhotoLibrary);
            label.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // Fields that allow a single image use the single-photo source.
                    var source = fieldInfo.ImageSelectorAllowMultiple ? AttachSource_t.PhotoLibrary : AttachSource_t.PhotoLibrarySingle;
                    var picked = await AttachmentUtil.CreateAttachment(source, null, null, null, false, false);
                    // Cancelling the picker leaves FileInfoList untouched.
                    if (picked == null)
                    {
                        return;
                    }
                    if (FileInfoList == null)
                    {
                        FileInfoList = new List<FileInfo>();
                    }
                    // For a single-image field, earlier picks for that field are replaced;
                    // multi-image fields keep adding.
                    if (!fieldInfo.ImageSelectorAllowMultiple)
                    {
                        FileInfoList.RemoveAll(f => f.fieldname == fieldInfo.Name);
                    }
                    foreach (var attachment in picked)
                    {
                        var path = attachment?.File?.Path;
                        // Attachments without a file path are skipped.
                        if (string.IsNullOrEmpty(path))
                        {
                            continue;
                        }
                        string base64;
                        using (var stream = System.IO.File.OpenRead(path))
                        {
                            base64 = AttachmentUtil.GetBase64StringFromStream(stream);
                        }
                        // idTag is the list's count before the add, counted across all fields.
                        // Example: with two files held, the new one gets 2.
                        FileInfoList.Add(new FileInfo
                        {
                            idTag = FileInfoList.Count,
                            fieldname = fieldInfo.Name,
                            filename = System.IO.Path.GetFileName(path),
                            base64 = base64,
                            image = new Image { Source = ImageSource.FromFile(path) },
                        });
                    }
                    // The label lists the file names held for this field, or shows the picker
                    // prompt when there are none.
                    var count = FileInfoList.Count(f => f.fieldname == fieldInfo.Name);
                    label.Text = count > 0 ? string.Join(", ", FileInfoList.Where(f => f.fieldname == fieldInfo.Name).Select(f => f.filename))
                                           : Resources.AppResources.PhotoLibrary;
                })
            });
            return label;
        }

        /// <summary>
        /// linkString is "RichTextField://" and the field's HTML. The text is shown in a popup; when
        /// the record opens for editing through RTFFieldBeginEdit, the popup offers Edit.
        /// </summary>
        public async Task RichTextLabelTapHandler(SFLayoutFieldInfo fieldInfo, string linkString)
        {
            var html = linkString ?? "";
            // Text without the prefix is used whole as HTML.
            if (html.StartsWith(kRichTextLinkPrefix))
            {
                html = html.Substring(kRichTextLinkPrefix.Length);
            }

            var webView = new LURichTextWebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = App.ScreenHeight / 2,
                WidthRequest = App.ScreenWidth,
            };
            await webView.SetupContent(html, fieldInfo.Name);

            var popup = new StackLayout { Padding = new Thickness(10), BackgroundColor = PulsarStyle.MainBackgroundColor };
            popup.Children.Add(new LULabel { Text = fieldInfo.Label, FontSize = PulsarStyle.ComponentLabelFontSize, TextColor = Setting.Instance.labelTextColor });
            popup.Children.Add(webView);

            var buttons = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End };
            // Edit is offered only when a begin-edit callback exists and both the record and the
            // field are updateable.
            if (RTFFieldBeginEdit != null && ObjectModel.IsUpdateable && fieldInfo.Updateable)
            {
                var editButton = new Button { Text = Resources.AppResources.Edit, TextColor = PulsarStyle.LinkColor, BackgroundColor = Color.Transparent };
                editButton.Clicked += async (s, e) =>
                {
                    // The popup closes before the record opens for editing.
                    HidePopupAction?.Invoke();
                    await RTFFieldBeginEdit();
                };
                buttons.Children.Add(editButton);
            }
            var doneButton = new Button { Text = Resources.AppResources.Done, TextColor = PulsarStyle.LinkColor, BackgroundColor = Color.Transparent };
            doneButton.Clicked += (s, e) => HidePopupAction?.Invoke();
            buttons.Children.Add(doneButton);
            popup.Children.Add(buttons);

            // When neither host is set, the popup is built but never shown.
            if (ShowModalPopupAction != null)
            {
                await ShowModalPopupAction(popup, false, true);
            }
            else if (ContentPage != null)
            {
                await ContentPage.ShowModalPopup(popup, false, true);
            }
        }

        #endregion

        #region Static helpers

        public static string GetStyleIdForDetailFieldName(string fieldName, List<SFLayoutFieldInfo> subComponents)
        {
            // Compound fields use their last part's name. Example: field Address with parts
            // [Street, City] gives "Detail_Field:City", and a plain field Name gives
            // "Detail_Field:Name".
            if (subComponents != null && subComponents.Count > 0)
            {
                return kDetailFieldStyleIdPrefix + subComponents[subComponents.Count - 1].Name;
            }
            return kDetailFieldStyleIdPrefix + fieldName;
        }

        /// <summary>
        /// The frame a field's control sits in, named by the field's detail style id.
        /// </summary>
        public static Frame FrameForField(SFLayoutFieldInfo fieldInfo)
        {
            // Placeholder fields get a frame that is built but not visible.
            return new Frame
            {
                Padding = new Thickness(4, 2),
                HasShadow = false,
                CornerRadius = 2,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                StyleId = GetStyleIdForDetailFieldName(fieldInfo.Name, fieldInfo.SubComponents),
                IsVisible = !fieldInfo.PlaceHolder,
            };
        }

        /// <summary>
        /// The display layout of the record's record type (the master one when it has none).
        /// </summary>
        public static SFLayout GetPageLayoutForRecord(IDictionary<string, string> record, string objectType)
        {
            if (string.IsNullOrEmpty(objectType))
            {
                return null;
            }
            string recordTypeId = null;
            // A null record, or one without RecordTypeId, passes a null id to SFLayout.
            record?.TryGetValue("RecordTypeId", out recordTypeId);
            var layout = new SFLayout(objectType, recordTypeId, SFLayoutMode.LayoutModeDisplay);
            // A layout that did not initialize comes back as null, so callers need only test for
            // null.
            return layout.Initialized ? layout : null;
        }

        /// <summary>
        /// Rich text may hold images stored on the server.
        /// </summary>
        public static bool ShouldRewriteImgTags(SFLayoutFieldInfo fieldInfo)
        {
            // Either the richtextarea extra type or the HtmlFormatted flag qualifies.
            return fieldInfo != null && (fieldInfo.ExtraTypeInfo == "richtextarea" || fieldInfo.HtmlFormatted);
        }

        /// <summary>
        /// Server image links become links to the images synced to the device; the HTML is kept
        /// as it is when that fails.
        /// </summary>
        public static async Task<string> RewriteImgTagsForLocalViewing(SFLayoutFieldInfo fieldInfo, string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                // Null becomes empty text, and no rewrite is attempted on empty HTML.
                return html ?? "";
            }
            var rewritten = await ImageUtil.ReplaceRichTextServerLinksWithLocalLinksAsync(html);
            // A null rewrite falls back to the HTML as given.
            return rewritten ?? html;
        }

        /// <summary>
        /// The engine's callback for a formatted value.
        /// </summary>
        public static string GetFormattedFieldValue(string sobjectType, string sobjectId, string fieldName, string rawValue)
        {
            // sobjectId is not used; the result depends only on the type's info, the field name
            // and the raw value.
            SFObjectInfo.GetSFObjectInfo(sobjectType, out SFObjectInfo objectInfo);
            return formattedValueForField(fieldName, rawValue, objectInfo);
        }

        /// <summary>
        /// The value as shown to the user, by the field's type: labels for picklist values, the
        /// name of a referenced record, grouped numbers, local dates, Yes/No. A field the object
        /// does not have gives "(Field Not Present)".
        /// </summary>
        public static string formattedValueForField(string fieldName, string value, SFObjectInfo objectInfo,
                                                    IReadOnlyDictionary<string, string> dataDict = null,
                                                    SFLayout layout = null, SFLayoutFieldInfo fieldInfo = null)
        {
            // A null value gives empty text before any type lookup is made.
            if (value == null)
            {
                return "";
            }

            // The type is looked up in order: the given field info, then the layout, then the
            // object info. Only the object info step can mark the field missing.
            string fieldType = fieldInfo?.Type;
            if (fieldType == null && layout != null && layout.ObjectInfo != null)
            {
                fieldType = layout.fieldTypeForField(fieldName);
            }
            if (fieldType == null && objectInfo != null)
            {
                fieldType = objectInfo.hasField(fieldName) ? objectInfo.fieldType(fieldName) : kMissingFieldType;
            }
            if (fieldType == kMissingFieldType)
            {
                return kFieldNotPresent;
            }
            // With no known type, or an empty value, the value is returned unchanged, so empty
            // stays empty for every type.
            if (string.IsNullOrEmpty(fieldType) || value.Length == 0)
            {
                return value;
            }

            switch (fieldType)
            {
                case "boolean":
                    return BoolUtil.ToBoolean(value) ? Resources.AppResources.Yes : Resources.AppResources.No;
                case "int":
                case "double":
                case "currency":
                case "percent":
                    {
                        // The scale is 0 for int; otherwise it comes from the field info, then the
                        // object info, then defaults to 0.
                        var scale = fieldType == "int" ? 0 : (fieldInfo != null ? fieldInfo.Scale : objectInfo?.fieldScale(fieldName) ?? 0);
                        var pretty = NumberFormatUtil.FormatPrettyDecimalFromSalesforceString(value, scale);
                        if (fieldType == "percent")
                        {
                            // Percent values only get a trailing "%"; the number itself is not
                            // scaled.
                            return pretty + "%";
                        }
                        // Currency gets the record's ISO code and a space in front when the data
                        // dictionary carries one. Example: code "EUR" gives "EUR " followed by the
                        // formatted amount.
                        if (fieldType == "currency" && dataDict != null
                            && dataDict.TryGetValue(Setting.CurrencyIsoCodeFieldName, out string isoCode) && !string.IsNullOrEmpty(isoCode))
                        {
                            return isoCode + " " + pretty;
                        }
                        return pretty;
                    }
                case "date":
                case "datetime":
                case "time":
                    return DateUtil.GetFormattedDateValue(fieldType, value);
                case "picklist":
                    return PicklistLabelForValue(fieldName, value, objectInfo, fieldInfo);
                case "multipicklist":
                    // Each ';' part is mapped to its label and the parts are joined with "; ".
                    // Example: "A;B" becomes "label of A; label of B".
                    return string.Join("; ", value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                                                  .Select(v => PicklistLabelForValue(fieldName, v, objectInfo, fieldInfo)));
                case "reference":
                    // A referenced record that is not on the device, or has no name, shows its raw
                    // id.
                    return NameForRecordId(value) ?? value;
                default:
                    return value;
            }
        }

        private static string PicklistLabelForValue(string fieldName, string value, SFObjectInfo objectInfo, SFLayoutFieldInfo fieldInfo)
        {
            // A label from the layout field's picklist values wins; next comes the object info,
            // matched by position in its value and label lists; otherwise the value itself is
            // returned.
            var entry = fieldInfo?.PicklistValues?.FirstOrDefault(pv => pv.TryGetValue("value", out string v) && v == value);
            if (entry != null && entry.TryGetValue("label", out string label) && !string.IsNullOrEmpty(label))
            {
                return label;
            }
            if (objectInfo != null && objectInfo.hasField(fieldName))
            {
                var values = objectInfo.getPicklistValuesForField(fieldName);
                var labels = objectInfo.getPicklistLabelsForField(fieldName);
                // Bounds are checked because the value and label lists are read separately.
                var index = values?.IndexOf(value) ?? -1;
                if (index >= 0 && labels != null && index < labels.Count && !string.IsNullOrEmpty(labels[index]))
                {
                    return labels[index];
                }
            }
            return value;
        }

        /// <summary>
        /// The referenced record's name, when the record is on the device.
        /// </summary>
        private static string NameForRecordId(string recordId)
        {
            // The id's type must be known on the device; otherwise null is returned and the caller
            // shows the id.
            if (!SFObjectInfo.GetSFObjectInfoForId(recordId, out SFObjectInfo info))
            {
                return null;
            }
            var nameField = info.NameField();
            if (string.IsNullOrEmpty(nameField))
            {
                return null;
            }
            var name = SFObjectDataUtil.GetStringFromObject(recordId, nameField);
            return string.IsNullOrEmpty(name) ? null : name;
        }

        /// <summary>
        /// Follows "Relationship.Field" hops from the record through the records they reference,
        /// reading each from the device. Null when a hop or the field cannot be read.
        /// </summary>
        private static bool ResolveRelationshipChain(string relationshipChain, SObject so, SObjectData sod,
                                                     out SObject fieldObject, out SObjectData fieldData, out string fieldName, out bool followedRelationship)
        {
            // The outputs start at the given record, so a chain with one name resolves to that
            // record with no hop.
            fieldObject = so;
            fieldData = sod;
            fieldName = null;
            followedRelationship = false;
            if (string.IsNullOrEmpty(relationshipChain) || sod == null)
            {
                return false;
            }

            // Empty parts from doubled or trailing dots are dropped. Example: "Account..Name" is
            // read as the hop Account followed by the field Name.
            var components = relationshipChain.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (components.Length == 0)
            {
                return false;
            }
            // Every part but the last is a relationship hop; the last part is the field read at
            // the end.
            for (int i = 0; i < components.Length - 1; i++)
            {
                var relationshipName = components[i].Trim();
                // Without a schema entry, the reference field follows the naming convention:
                // Owner__r becomes Owner__c, and Account becomes AccountId.
                var referenceField = fieldObject?.getFieldSchemaForRelationship(relationshipName)?.name;
                if (string.IsNullOrEmpty(referenceField))
                {
                    referenceField = relationshipName.EndsWith("__r")
                        ? relationshipName.Substring(0, relationshipName.Length - 3) + "__c"
                        : relationshipName + "Id";
                }
                // The chain stops when the reference field is absent or empty on the current
                // record.
                if (!fieldData.getField(referenceField, out string referenceId) || string.IsNullOrEmpty(referenceId))
                {
                    return false;
                }
                // The referenced record's type comes from its id, and its data must be on the
                // device.
                var referenceType = SFObjectInfo.SObjectTypeForId(referenceId);
                var referenceData = SFObjectDataUtil.ObjectDataForId(referenceId);
                if (string.IsNullOrEmpty(referenceType) || referenceData == null)
                {
                    return false;
                }
                fieldObject = App.currentSession.SfSub.safeGetSObject(referenceType);
                fieldData = referenceData;
                // followedRelationship marks that the final field belongs to another object, which
                // decides whether the caller's layout still applies.
                followedRelationship = true;
            }
            fieldName = components[components.Length - 1].Trim();
            return true;
        }

        public static string ValueForRelationshipChain(string relationshipChain, SObject so, SObjectData sod, bool formatValue)
        {
            return ValueForRelationshipChain(relationshipChain, so, sod, formatValue, null);
        }

        public static string ValueForRelationshipChain(string relationshipChain, SObject so, SObjectData sod, bool formatValue, SFLayout layout)
        {
            var value = ValueForRelationshipChain(relationshipChain, so, sod, false, formatValue, layout, out string formattedValue, out bool _);
            // When formatting is asked for but gives null, the raw value is returned instead.
            return formatValue ? formattedValue ?? value : value;
        }

        /// <summary>
        /// The value the chain leads to, as stored. With valueForSQL set (PSL puts it into SQL),
        /// typeOrFormattedValue gets the field's type; with wantFormattedValue set, it gets the
        /// formatted value. interpolated stays false: the value is the field's own, never an
        /// expression to put into SQL unescaped.
        /// </summary>
        public static string ValueForRelationshipChain(string relationshipChain, SObject so, SObjectData sod, bool valueForSQL,
                                                       bool wantFormattedValue, SFLayout layout,
                                                       out string typeOrFormattedValue, out bool interpolated)
        {
            // The outputs are set first, so every early return leaves them as null and false.
            typeOrFormattedValue = null;
            interpolated = false;

            if (!ResolveRelationshipChain(relationshipChain, so, sod, out SObject fieldObject, out SObjectData fieldData,
                                          out string fieldName, out bool followedRelationship))
            {
                return null;
            }
            // schema is null when the final object lacks the field.
            var schema = fieldObject?.hasField(fieldName) == true ? fieldObject.getFieldSchema(fieldName) : null;
            if (valueForSQL)
            {
                // If wantFormattedValue is also set, this type is overwritten by the formatted
                // value further down.
                typeOrFormattedValue = schema?.type;
            }
            if (!fieldData.getField(fieldName, out string rawValue))
            {
                // A field of the object that the data holds no value for reads as empty.
                return fieldObject?.hasField(fieldName) == true ? "" : null;
            }
            // A field present with a null value reads as empty text.
            rawValue = rawValue ?? "";

            if (!wantFormattedValue)
            {
                return rawValue;
            }

            SFObjectInfo objectInfo = null;
            var objectType = fieldObject?.getObjectType();
            if (!string.IsNullOrEmpty(objectType))
            {
                SFObjectInfo.GetSFObjectInfo(objectType, out objectInfo);
            }
            SFLayoutFieldInfo fieldInfo = null;
            // The caller's layout describes only the starting object, so it is dropped after any
            // hop.
            var fieldLayout = followedRelationship ? null : layout;
            if (fieldLayout != null)
            {
                SFLayoutFieldInfo.GetFieldInfoFromCache(fieldName, fieldLayout.LayoutInfo, fieldLayout.LayoutMode, out fieldInfo);
            }
            // The final record's whole dictionary is passed so currency formatting can find its
            // ISO code; the method still returns the raw value.
            typeOrFormattedValue = formattedValueForField(fieldName, rawValue, objectInfo, fieldData.toDictionary(), fieldLayout, fieldInfo);
            return rawValue;
        }

        /// <summary>
        /// The label of the field the chain leads to, found through the objects' schemas.
        /// </summary>
        public static string FieldLabelForRelationshipChain(string relationshipChain, SObject schema)
        {
            if (string.IsNullOrEmpty(relationshipChain))
            {
                return "";
            }
            var components = relationshipChain.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            var current = schema;
            // Each hop moves to the first type the relationship references. An unknown type ends
            // the walk with current null, and the chain itself is then returned.
            for (int i = 0; i < components.Length - 1 && current != null; i++)
            {
                var referenceTo = current.getFieldSchemaForRelationship(components[i].Trim())?.referenceTo;
                var nextType = referenceTo != null && referenceTo.Count > 0 ? referenceTo[0] : null;
                current = !string.IsNullOrEmpty(nextType) && App.currentSession.SfSub.haveSObject(nextType)
                    ? App.currentSession.SfSub.safeGetSObject(nextType)
                    : null;
            }
            // If splitting leaves no parts (for example "..."), the whole chain is used as the
            // field name.
            var fieldName = components.Length > 0 ? components[components.Length - 1].Trim() : relationshipChain;
            if (current != null && current.hasField(fieldName))
            {
                var label = current.getFieldSchema(fieldName)?.label;
                if (!string.IsNullOrEmpty(label))
                {
                    return label;
                }
            }
            return relationshipChain;
        }

        /// <summary>
        /// Whether a field's label opens something, and what: a referenced record, a web, mail or
        /// phone link, a map search for an address, or the target of an HTML link in the value
        /// (whose text is then what is shown).
        /// </summary>
        public static bool ShouldEnableLabelLink(string fieldName, string fieldType, string rawValue, string formattedValue, out string linkString, out string displayString)
        {
            linkString = null;
            displayString = formattedValue;
            // Blank raw values never link, even when a formatted value exists.
            if (string.IsNullOrWhiteSpace(rawValue))
            {
                return false;
            }

            switch (fieldType)
            {
                case "reference":
                    linkString = rawValue;
                    // A reference links only when its id's type is known on the device.
                    return SFObjectInfo.GetSFObjectInfoForId(rawValue, out SFObjectInfo _);
                case "url":
                case "email":
                case "phone":
                    linkString = rawValue;
                    return true;
                case "address":
                    // Addresses link to a map search, with the address escaped for use in a query
                    // string.
                    linkString = "https://maps.google.com/?q=" + Uri.EscapeDataString(rawValue);
                    return true;
            }

            // For other types, group 1 captures the href in single or double quotes and group 2
            // the inner HTML; only the first anchor counts.
            var anchor = Regex.Match(rawValue, "<a\\s[^>]*href\\s*=\\s*[\"']([^\"']+)[\"'][^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (anchor.Success)
            {
                // The href is HTML-decoded (for example, &amp; becomes &), and tags are stripped
                // from the anchor text shown.
                linkString = System.Net.WebUtility.HtmlDecode(anchor.Groups[1].Value);
                displayString = Regex.Replace(anchor.Groups[2].Value, "<[^>]+>", "");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pushes the barcode scanner; the scanned code goes to scanCallback.
        /// </summary>
        public static async Task pushBarcodeScanner(Action<string> scanCallback, string objectType, string nextButtonText = null)
        {
            // The next button text defaults to the name configured for the object type.
            var page = new BarcodeScannerPage(scanCallback, objectType, nextButtonText ?? Setting.Instance.BarcodeScannerNextButtonName(objectType));
            await LUNavigation.PushAsync(page);
        }

        /// <summary>
        /// Scans a code and looks for the objectType records (within whereClause) whose fields
        /// named in actionStrings hold it. One match is handed to selectionCallback, several are
        /// offered in a list, none gives an empty item.
        /// </summary>
        public static void showReferenceBarCodeScanner(HashSet<string> actionStrings, string objectType, string whereClause, Action<IDictionary<string, string>> selectionCallback)
        {
            Action<string> scanCallback = (scannedValue) =>
            {
                var matches = new List<Dictionary<string, string>>();
                // Matches are gathered across all listed fields, and seenIds keeps a record found
                // through two fields from being listed twice.
                var seenIds = new HashSet<string>();
                if (!string.IsNullOrEmpty(scannedValue) && actionStrings != null)
                {
                    foreach (var fieldName in actionStrings)
                    {
                        // Fields the object lacks are logged and skipped.
                        if (!App.currentSession.SfSub.sObjectHasField(objectType, fieldName))
                        {
                            log.Warn("showReferenceBarCodeScanner: no field " + fieldName + " on " + objectType);
                            continue;
                        }
                        // Each field is queried on its own for rows equal to the scanned value;
                        // the where clause is appended in parentheses with AND.
                        var query = QueryUtil.selectStatementFromDictionary(new Dictionary<string, string> { { fieldName, scannedValue } }, objectType);
                        if (!string.IsNullOrWhiteSpace(whereClause))
                        {
                            query += " AND (" + whereClause + ")";
                        }
                        // A null query result counts as no rows, and rows without an Id, or with
                        // one already seen, are ignored.
                        foreach (var row in QueryUtil.executeQuery(query) ?? new Dictionary<string, string>[0])
                        {
                            if (row.TryGetValue("Id", out string id) && seenIds.Add(id))
                            {
                                matches.Add(row);
                            }
                        }
                    }
                }

                // A single match is passed straight back. With no matches, an empty dictionary
                // signals that nothing was found.
                if (matches.Count == 1)
                {
                    selectionCallback?.Invoke(matches[0]);
                }
                else if (matches.Count == 0)
                {
                    selectionCallback?.Invoke(new Dictionary<string, string>());
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var nameField = SFDCUtil.identifyingNameForSObject(objectType);
                        var vm = new PicklistPageViewModel();
                        vm.Items = matches.Select(m =>
                        {
                            var item = new Dictionary<string, string>(m);
                            m.TryGetValue(nameField ?? "", out string name);
                            // Each item shows the object's identifying name field, or its Id when
                            // that is empty.
                            item[vm.ItemName] = string.IsNullOrEmpty(name) ? m["Id"] : name;
                            return (IDictionary<string, string>)item;
                        }).ToList();
                        vm.NavTitle = Resources.AppResources.LayoutUtil_showReferenceList_Scan_Barcode;
                        // Cancel pops the list and reports an empty dictionary, the same as
                        // finding no match.
                        vm.cancelAction = () => Device.BeginInvokeOnMainThread(async () =>
                        {
                            await LUNavigation.PopAsync();
                            selectionCallback?.Invoke(new Dictionary<string, string>());
                        });
                        // The list is popped before the callback runs.
                        vm.selectedPicklistItem = (item) => Device.BeginInvokeOnMainThread(async () =>
                        {
                            await LUNavigation.PopAsync();
                            selectionCallback?.Invoke(item);
                        });
                        await LUNavigation.PushAsync(new PicklistPage(vm, false));
                    });
                }
            };

            // The scanner is pushed on the main thread, and scanCallback runs each time the
            // scanner delivers a code.
            Device.BeginInvokeOnMainThread(async () => await pushBarcodeScanner(scanCallback, objectType));
        }

        #endregion
    }
}
