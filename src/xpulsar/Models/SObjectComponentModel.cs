/*
 * Builds the model behind one field cell of a record layout. It decides whether the field is shown
 * read-only, as an edit control, as a create control or as a placeholder, then builds the matching
 * Xamarin.Forms view and the bindable values a page shows around it. Construction runs in two
 * steps: the private constructor fixes ContentType from the parent view model's object model,
 * layout and field info, and the async factory then awaits CreateComponent, which sets the label
 * and style ids and builds the content view. Calculated image fields go through the layout
 * helper's shared ImageCache, keyed by field name, so a later component for the same field reuses
 * the image. Link, formula, border and help values are worked out again on each read.
 */
using Garnovia;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.UIHelpers;
using xpulsar.Util;
using Resources;
using System.Runtime.CompilerServices;

using xpulsar.XAMLControls;


namespace xpulsar.Models
{
    /// <summary>
    /// Bindable model for a single layout field. Instances can only be made through
    /// CreateSObjectComponentModel, so the content view and ShowInfo command already exist before
    /// anything binds to them.
    /// </summary>
    class SObjectComponentModel : BindableObject
    {
        /// <summary>
        /// Layout description of the field. Nearly every member reads it without a null check, and
        /// the constructor reads it through UpdateContentType, so the factory needs a non-null
        /// value here and a non-null parent view model.
        /// </summary>
        public readonly Util.SFLayoutFieldInfo SuperModel;
        public readonly ISObjectViewModel ParentViewModel;
        /// <summary>
        /// Fixed at construction; it selects which view builder CreateContentView runs.
        /// </summary>
        public readonly ComponentContentMode ContentType;

        /// <summary>
        /// Awaits CreateComponent before returning, so callers get a model whose content view is
        /// already built.
        /// </summary>
        public static async Task<SObjectComponentModel> CreateSObjectComponentModel(Util.SFLayoutFieldInfo superModel = null, ISObjectViewModel parentViewModel = null)
        {
            SObjectComponentModel m = new SObjectComponentModel(superModel, parentViewModel);
            await m.CreateComponent();

            return m;
        }

        /// <summary>
        /// These BindableProperty objects are readonly instance fields, so each model creates its
        /// own set. The ones that give a default use it until a setter runs.
        /// </summary>
        public readonly BindableProperty ComponentLabelTextProperty = BindableProperty.Create("ComponentLabelText", typeof(string), typeof(SObjectComponentModel));

        public readonly BindableProperty ComponentValueTextProperty = BindableProperty.Create("ComponentValueText", typeof(string), typeof(SObjectComponentModel));

        /// <summary>
        /// Defaults to the main text colour; the getter returns this value only when
        /// ShouldEnableLink is false.
        /// </summary>
        public readonly BindableProperty ComponentValueTextColorProperty = BindableProperty.Create("ComponentValueTextColor", typeof(Color), typeof(SObjectComponentModel), PulsarStyle.MainTextColor);

        /// <summary>
        /// A bare Frame is shown until CreateComponent replaces it with the real content view.
        /// </summary>
        public readonly BindableProperty ComponentContentViewProperty = BindableProperty.Create("ComponentContentView", typeof(View), typeof(SObjectComponentModel), new Frame());

        public readonly BindableProperty ComponentStyleIdProperty = BindableProperty.Create("ComponentStyleId", typeof(string), typeof(SObjectComponentModel));

        public readonly BindableProperty StackLayoutStyleIdProperty = BindableProperty.Create("StackLayoutStyleId", typeof(string), typeof(SObjectComponentModel));

        public readonly BindableProperty ComponentAutomationIdProperty = BindableProperty.Create("ComponentAutomationId", typeof(string), typeof(SObjectComponentModel));

        public readonly BindableProperty RecurrenceDetailTextProperty = BindableProperty.Create("RecurrenceDetailText", typeof(string), typeof(SObjectComponentModel));
        /// <summary>
        /// A height of 0.0 keeps the recurrence detail label collapsed; only the recurrence boolean
        /// branch of DisplayableContentView sets it.
        /// </summary>
        public readonly BindableProperty RecurrenceDetailLabelHeightProperty = BindableProperty.Create("RecurrenceDetailLabelHeight", typeof(double), typeof(SObjectComponentModel), 0.0);

        public readonly BindableProperty ShouldShowBorderProperty = BindableProperty.Create("ShouldShowBorder", typeof(bool), typeof(SObjectComponentModel), true);
        public readonly BindableProperty HelpTextProperty = BindableProperty.Create("HelpText", typeof(string), typeof(SObjectComponentModel));

        SObjectComponentModel(Util.SFLayoutFieldInfo superModel = null, ISObjectViewModel parentViewModel = null)
        {
            SuperModel = superModel;
            ParentViewModel = parentViewModel;
            // ContentType is computed here, so the parent's ObjectModel, LayoutUtilInstance.Layout
            // and LayoutMode must already be set when the factory runs.
            ContentType = UpdateContentType();
        }

        /// <summary>
        /// Sets the ids and label first, then builds the content view. For a field named Name at
        /// ItemIndex 3 this gives "Display_Field:Name" and "vertical3". TextForDisplayMode may
        /// later replace the style id when the field has sub-components.
        /// </summary>
        async Task CreateComponent()
        {
            ComponentStyleId = "Display_Field:" + SuperModel.Name;
            ComponentLabelText = SuperModel.Label;
            StackLayoutStyleId = string.Format("vertical{0}", SuperModel.ItemIndex);

            ComponentContentView = await CreateContentView();

            ShowInfo = new Command(async () => await ShowInfoAction());
        }

        async Task<View> CreateContentView()
        {
            // Editable and Creatable share the same edit builder. Placeholder and any other value
            // get the orange placeholder view.
            switch (ContentType)
            {
                case ComponentContentMode.Displayable:
                    var cv = await DisplayableContentView();
                    // The displayable view is expected to arrive without an automation id, because
                    // it is set here from the field name.
                    Util.ErrorUtil.LUAssert(cv.AutomationId == null);
                    cv.AutomationId = "Display_Field:" + SuperModel.Name;
                    return cv;
                case ComponentContentMode.Editable:
                    return EditableContentView();
                case ComponentContentMode.Creatable:
                    return EditableContentView();
                case ComponentContentMode.Placeholder:
                default:
                    return PlaceholderContentView();
            }
        }

        /// <summary>
        /// Returns the first match among a cached image, a rich text area, an HTML web view, a
        /// read-only checkbox and a text view. For the text view, the value travels through
        /// ComponentValueText rather than the view itself.
        /// </summary>
        async Task<View> DisplayableContentView()
        {
            // The cache must be filled first so that a calculated image field finds its image in
            // the lookup just below.
            await PopulateImageCache();

            if (ParentViewModel.LayoutUtilInstance.ImageCache.ContainsKey(SuperModel.Name))
            {
                Image image = ParentViewModel.LayoutUtilInstance.ImageCache[SuperModel.Name];
                // A cached null entry falls through to the type checks below.
                if (image != null)
                {
                    image.Aspect = Aspect.AspectFit;
                    image.VerticalOptions = LayoutOptions.Start;
                    image.HorizontalOptions = LayoutOptions.Start;
                    return new SObjectImageComponentView { Content = image };
                }
            }
            if (SuperModel.ExtraTypeInfo == "richtextarea")
            {
                return new SObjectRTFComponentView();
            }
            else if (SuperModel.HtmlFormatted == true)
            {
                var rawValue = ParentViewModel.ObjectModel.RawValueForFieldInMemoryExceptNumeric(SuperModel.Name);
                ExtendedWebView htmlView = new ExtendedWebView(rawValue)
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                log.Debug("HTML formatted component : " + rawValue);
              
                return htmlView;
            }
            else if (SuperModel.Type == "boolean")
            {
                var rawValue = ParentViewModel.ObjectModel.RawValueForFieldInMemoryExceptNumeric(SuperModel.Name);
                bool value = false;
                // An empty raw value leaves the checkbox unchecked rather than being parsed.
                if (rawValue.Length > 0)
                {
                    value = BoolUtil.ToBoolean(rawValue);
                }
                SObjectBooleanComponentView boolView = new SObjectBooleanComponentView() { ParentDisposable = ParentViewModel.ObjectModel };
                boolView.IsSelected = value;
                boolView.IsEditable = false;

                // Recurrence details are built from the record data only when the object model has
                // none. They are then stored on the object model, so a component for the other
                // recurrence field reuses them.
                if (SuperModel.Name == "IsRecurrence" || SuperModel.Name == "IsRecurrence2")
                {
                    var objectModel = ParentViewModel.ObjectModel;
                    var recurrenceDetails = objectModel.EventRecurrenceDetails;
                    if (recurrenceDetails == null)
                    {
                        recurrenceDetails = RecurrenceDetails.ConjureFromSObjectData(objectModel.SObjectData);
                        objectModel.EventRecurrenceDetails = recurrenceDetails;
                    }
                    RecurrenceDetailText = recurrenceDetails.TextDetails;
                    RecurrenceDetailLabelHeight = recurrenceDetails != null ? PulsarStyle.ComponentHeaderLabelHeight : 0; 
                }

                return boolView;
            }
            else
            {
                View mainView;
                mainView = new SObjectTextComponentView();
                // A placeholder field gets a hidden text view and no value text.
                if (SuperModel.PlaceHolder)
                {
                    mainView.IsVisible = false;
                    return mainView;
                }
                // TextForDisplayMode also sets ComponentStyleId and ComponentAutomationId as a
                // side effect.
                ComponentValueText = TextForDisplayMode();
                log.Debug(SuperModel.Name);
                return mainView;
            }
        }

        /// <summary>
        /// LayoutUtil.AddControlForEditField builds the edit control inside a fresh StackLayout and
        /// returns the view to show. It fills the out control and the ref type string.
        /// </summary>
        View EditableContentView()
        {
            var fieldInfo = SuperModel;
            View fieldEditControl = null;
            string createUpdateableForType = null;
            var layout = new StackLayout();
            var editField = ParentViewModel.LayoutUtilInstance.AddControlForEditField(fieldInfo, layout, ref createUpdateableForType, out fieldEditControl);
            // A placeholder field is returned hidden, before any style id is assigned.
            if (SuperModel.PlaceHolder)
            {
                editField.IsVisible = false;
                return editField;
            }
            var fieldInfoAndControl = new FieldInfoAndControl();
            fieldInfoAndControl.fieldInfo = fieldInfo;
            fieldInfoAndControl.controlParent = fieldEditControl.Parent ?? editField.Parent;
            // The style id comes from LayoutUtil's naming for detail fields, keyed on the field
            // name.
            editField.StyleId = Util.LayoutUtil.GetStyleIdForDetailFieldName(fieldInfo.Name, null);
            fieldInfoAndControl.control = fieldEditControl;
            return editField;
        }

        View PlaceholderContentView()
        {
            // Fills all available space with orange, marking a field that has no display mode.
            var placeholder = new ContentView() { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
            placeholder.BackgroundColor = Color.Orange;
            return placeholder;
        }

        /// <summary>
        /// A dotted field name is resolved as a relationship chain through the session's object
        /// metadata; for example "Account.Name" goes to ValueForRelationshipChain. A plain name
        /// uses the object model's formatted in-memory value. A null result becomes empty, and an
        /// empty result falls back to the combined value of any sub-components.
        /// </summary>
        string TextForDisplayMode()
        {
            string componentText = string.Empty;
            if (SuperModel.Name.Contains("."))
            {
                var sfSubInstance = App.currentSession.SfSub;
                var objectType = sfSubInstance.safeGetSObject(ParentViewModel.ObjectModel.SObjectType);
                componentText = Util.LayoutUtil.ValueForRelationshipChain(SuperModel.Name, objectType, ParentViewModel.ObjectModel.SObjectData, true, ParentViewModel.LayoutUtilInstance.Layout);
            }
            else
            {
                componentText = ParentViewModel.ObjectModel.FormattedValueForFieldInMemory(SuperModel.Name);
            }
            if (componentText == null)
            {
                componentText = string.Empty;
            }
            if (componentText.Length == 0 && SuperModel.SubComponents != null)
            {
                componentText = ParentViewModel.ObjectModel.ValueForFieldComponents(SuperModel.SubComponents);
            }
            // The style id points at the last sub-component. For example, sub-components [Street,
            // City] give "Display_Field:City".
            if (SuperModel.SubComponents != null && SuperModel.SubComponents.Count > 0)
            {
                Util.SFLayoutFieldInfo subInfo = SuperModel.SubComponents[SuperModel.SubComponents.Count - 1];
                ComponentStyleId = "Display_Field:" + subInfo.Name;
            }
            // The automation id always mirrors the final style id.
            ComponentAutomationId = ComponentStyleId;
            return componentText;
        }

        /// <summary>
        /// Wraps a value label in the field's Frame. A tap recognizer is added only when the object
        /// is updateable, the field is editable and the field is not a formula field.
        /// </summary>
        View FieldControl(Util.SFLayoutFieldInfo fieldInfo, bool objectIsUpdateable)
        {
            LULabel valueLabel = FieldValueLabel(fieldInfo);
            Frame fieldHolder = Util.LayoutUtil.FrameForField(fieldInfo);
            fieldHolder.Content = valueLabel;

            if (objectIsUpdateable && fieldInfo.isEditable && !ParentViewModel.ObjectModel.IsPulsarFormulaField(fieldInfo.Name))
            {
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                EventHandler tapGestureRecognizer_Tapped = (s, e) =>
                {
                    log.Debug("TODO: Handle this tap! Or don't!");
                   
                };
                tapGestureRecognizer.Tapped += tapGestureRecognizer_Tapped;
                // The parent is cast to SObjectViewModel so the unsubscribe action can be
                // registered with its disposables. The handler is then detached when the view
                // model disposes them.
                var vm = ParentViewModel as xpulsar.Models.SObjectViewModel;
                vm.AddDisposable(() => tapGestureRecognizer.Tapped -= tapGestureRecognizer_Tapped);
                fieldHolder.GestureRecognizers.Add(tapGestureRecognizer);
            }
            return fieldHolder;
        }

        LULabel FieldValueLabel(Util.SFLayoutFieldInfo fieldInfo)
        {
            // Address fields always use 5 lines, and other fields use DisplayLines. The label
            // height is that count times the header label height.
            double lines = fieldInfo.Type == "address" ? 5 : fieldInfo.DisplayLines;

            LULabel valueLabel = new LULabel
            {
                FontFamily = PulsarStyle.ComponentValueFontFamily,
                FontSize = PulsarStyle.ComponentValueFontSize,
                TextColor = PulsarStyle.MainTextColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = PulsarStyle.ComponentHeaderLabelHeight * lines,
                VerticalTextAlignment = TextAlignment.Center,
                StyleId = "Display_Field:" + fieldInfo.Name
            };

            // Same value lookup as TextForDisplayMode, but the result is written to the label
            // instead of the bindable property.
            if (fieldInfo.Name.Contains("."))
            {
                var sfSubInstance = App.currentSession.SfSub;
                var objectType = sfSubInstance.safeGetSObject(ParentViewModel.ObjectModel.SObjectType);
                valueLabel.Text = Util.LayoutUtil.ValueForRelationshipChain(fieldInfo.Name, objectType, ParentViewModel.ObjectModel.SObjectData, true, ParentViewModel.LayoutUtilInstance.Layout);
            }
            else
            {
                valueLabel.Text = ParentViewModel.ObjectModel.FormattedValueForFieldInMemory(fieldInfo.Name);
            }
            if (valueLabel.Text.Length == 0 && fieldInfo.SubComponents != null)
            {
                valueLabel.Text = ParentViewModel.ObjectModel.ValueForFieldComponents(fieldInfo.SubComponents);
            }
            // As in TextForDisplayMode, the ids point at the last sub-component.
            if (fieldInfo.SubComponents != null && fieldInfo.SubComponents.Count > 0)
            {
                Util.SFLayoutFieldInfo subInfo = fieldInfo.SubComponents[fieldInfo.SubComponents.Count - 1];
                valueLabel.StyleId = "Display_Field:" + subInfo.Name;
            }
            valueLabel.AutomationId = valueLabel.StyleId;
            return valueLabel;
        }

        /// <summary>
        /// Only a calculated field whose formatted value starts with "ImageResource:" produces an
        /// image, and the text after the prefix is the resource name. For example,
        /// "ImageResource:flag" looks up "flag". An empty name, an existing cache entry or a failed
        /// lookup leaves the cache unchanged.
        /// </summary>
        async Task PopulateImageCache()
        {
            var objectModel = ParentViewModel.ObjectModel;
            var imageSubsystem = App.currentSession.ImSub;
            LULabel defaultImageValue = new LULabel();
            if (SuperModel.IsCalculated)
            {
                string value = objectModel.FormattedValueForFieldInMemory(SuperModel.Name);
                string resourcePrefix = "ImageResource:";
                if (value.StartsWith(resourcePrefix))
                {
                    var resourceName = value.Substring(resourcePrefix.Length);
                    if (resourceName.Length == 0)
                    {
                        return;
                    }
                    if (!ParentViewModel.LayoutUtilInstance.ImageCache.ContainsKey(SuperModel.Name))
                    {
                        // The lookup runs on the thread pool. Its success flag comes back as the
                        // task result, and the out path comes back through the
                        // TaskCompletionSource, which is already set when the task finishes.
                        var tcs = new TaskCompletionSource<string>();
                        bool success = await Task.Run(() => {
                            string localImagePath;
                            var returnValue = imageSubsystem.getImageLocalPathFromImageName(resourceName, out localImagePath);
                            tcs.SetResult(localImagePath);
                            return returnValue;
                        });
                        string finalFilePath = await tcs.Task;

                        if (success)
                        {
                            // Backslashes are turned into forward slashes before the path is
                            // handed to ImageSource.FromFile.
                            finalFilePath = finalFilePath.TryReplace("\\", "/");
                            var image = new Image
                            {
                                Source = ImageSource.FromFile(finalFilePath)
                            };
                            // Stored under the field name, which is the key DisplayableContentView
                            // checks.
                            if (image != null) ParentViewModel.LayoutUtilInstance.ImageCache[SuperModel.Name] = image;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read from the object model on every get; nothing is cached here.
        /// </summary>
        public bool ComponentIsUpdateable
        {
            get { return ParentViewModel.ObjectModel.IsUpdateable; }
        }

        public string FieldName
        {
            get
            {
                return SuperModel.Name;
            }
        }

        public bool IsDependentPicklist => SuperModel.IsDependentPicklist;

        public bool IsFormulaField { get { return ParentViewModel.ObjectModel.IsPulsarFormulaField(FieldName); } }
        /// <summary>
        /// Asks the object model on every read whether the field's label acts as a link.
        /// </summary>
        public bool ShouldEnableLink
        {
            get
            {
                var objectModel = ParentViewModel.ObjectModel;
                string linkFieldName = null;
                string linkString = null;
                return objectModel.ShouldEnableLabelLink(SuperModel, out linkFieldName, out linkString);
            }
        }

        /// <summary>
        /// Runs the same object model check but returns its link field name output. The link string
        /// output is discarded.
        /// </summary>
        public string LinkString
        {
            get
            {
                var objectModel = ParentViewModel.ObjectModel;
                string linkFieldName = null;
                string linkString = null;
                objectModel.ShouldEnableLabelLink(SuperModel, out linkFieldName, out linkString);
                return linkFieldName;
            }
        }

        /// <summary>
        /// The four modes UpdateContentType chooses from.
        /// </summary>
        public enum ComponentContentMode
        {
            Displayable,
            Editable,
            Creatable,
            Placeholder
        };

        /// <summary>
        /// A field counts as editable only when the object is updateable, the layout is in edit
        /// mode and the field is not a formula field. BespokeShouldDisplayField may change the
        /// flags, and then Creatable wins over Editable, which wins over Displayable. For example,
        /// in create mode a createable field in an edit-mode layout becomes Creatable even when it
        /// is not updateable.
        /// </summary>
        ComponentContentMode UpdateContentType()
        {
            bool viewIsEditable = ParentViewModel.ObjectModel.IsUpdateable && ParentViewModel.LayoutUtilInstance.Layout.InEditMode && !ParentViewModel.ObjectModel.IsPulsarFormulaField(SuperModel.Name);
            bool viewIsUpdateable = viewIsEditable && SuperModel.Updateable;
            bool viewIsCreatable = viewIsEditable && SuperModel.Createable && ParentViewModel.LayoutMode == SFLayoutMode.LayoutModeCreate;
            var shouldDisplayField = BespokeShouldDisplayField(SuperModel, ref viewIsCreatable, ref viewIsUpdateable);
            if (viewIsCreatable)
            {
                return ComponentContentMode.Creatable;
            }
            if (viewIsUpdateable)
            {
                return ComponentContentMode.Editable;
            }
            if (shouldDisplayField)
            {
                return ComponentContentMode.Displayable;
            }

            return ComponentContentMode.Placeholder;
        }



        /// <summary>
        /// Applies special rules to the Event recurrence fields and to RecurrenceActivityId. Any
        /// other field is displayed with its flags unchanged.
        /// </summary>
        bool BespokeShouldDisplayField(Util.SFLayoutFieldInfo fieldInfo, ref bool isCreatable, ref bool isEditable)
        {
            var isRecurrenceField = fieldInfo.Name == "IsRecurrence";
            var isRecurrenceField2 = fieldInfo.Name == "IsRecurrence2";
            var isRecurrenceAnyField = isRecurrenceField || isRecurrenceField2;

            // True for every Event record, whatever the layout mode.
            var isActivityCreateLayout = ParentViewModel.ObjectModel.SObjectType == "Event";

            if (isActivityCreateLayout && isRecurrenceAnyField)
            {
                string rawIsRecurevalue = ParentViewModel.ObjectModel.RawValueForFieldInMemoryExceptNumeric("IsRecurrence");
                // Both recurrence fields read the IsRecurrence value, and an empty raw value
                // counts as false.
                bool isThisSeriesOfEventsToBeCreated = rawIsRecurevalue.Length > 0  ? BoolUtil.ToBoolean(rawIsRecurevalue) : false;

                if (isRecurrenceField2 && ParentViewModel.LayoutMode == SFLayoutMode.LayoutModeCreate)
                {
                    // IsRecurrence2 on a new Event is always made creatable, so a series can be
                    // started.
                    isCreatable = true;
                }
                // Otherwise, when the event is not a series, an editable recurrence field is
                // hidden.
                if ((isEditable || isCreatable) && isThisSeriesOfEventsToBeCreated == false)
                {
                    isEditable = false;
                    return false;
                }
                // Otherwise the field is displayed only when IsRecurrence is true. For example, a
                // read-only IsRecurrence2 on an Event with IsRecurrence true is displayed.
                return isThisSeriesOfEventsToBeCreated;
            }
            // RecurrenceActivityId is shown only on an Event outside create mode that has neither
            // recurrence flag set and has a non-blank formatted value.
            if(ParentViewModel.ObjectModel.SObjectType == "Event" && fieldInfo.Name == "RecurrenceActivityId")
            {
                string rawIsRecurevalue = ParentViewModel.ObjectModel.RawValueForFieldInMemoryExceptNumeric("IsRecurrence");
                bool isRecurrenceSeriesChild = rawIsRecurevalue.Length > 0 ? BoolUtil.ToBoolean(rawIsRecurevalue) : false;
                string rawIsRecurevalue2 = ParentViewModel.ObjectModel.RawValueForFieldInMemoryExceptNumeric("IsRecurrence2");
                bool isParentOrNonrecurringEvent = rawIsRecurevalue2.Length > 0 ? BoolUtil.ToBoolean(rawIsRecurevalue2) : false;

                bool isRecurrenceSeries = isRecurrenceSeriesChild || isParentOrNonrecurringEvent;
                if (isRecurrenceSeries || ParentViewModel.LayoutMode == SFLayoutMode.LayoutModeCreate)
                {
                    return false;
                }
                var valueString = ParentViewModel.ObjectModel.FormattedValueForFieldInMemory("RecurrenceActivityId");
                if (string.IsNullOrWhiteSpace(valueString))
                {
                    return false;
                }
            }

            return true;
        }



        /// <summary>
        /// Set by CreateComponent; it runs ShowInfoAction.
        /// </summary>
        public Command ShowInfo { get; set; }

        /// <summary>
        /// Looks up the controlling field in FieldInfoCache using create mode and shows its label
        /// in an alert. If the lookup fails, nothing is shown.
        /// </summary>
        async Task ShowInfoAction()
        {
            if (Util.FieldInfoCache.TryGetValue(SuperModel.ControllerName, SuperModel.LayoutInfo, SFLayoutMode.LayoutModeCreate, out Util.SFLayoutFieldInfo fieldInfo))
            {
                await Application.Current.MainPage.DisplayAlert("Dependent Picklist", AppResources.Depends_on + " " + fieldInfo.Label, AppResources.Cancel);
            }
        }


        #region BindableProperty Helpers

        public string ComponentLabelText
        {
            get { return (string)GetValue(ComponentLabelTextProperty); }
            set { SetValue(ComponentLabelTextProperty, value); }
        }
        public string ComponentValueText
        {
            get { return (string)GetValue(ComponentValueTextProperty); }
            set { SetValue(ComponentValueTextProperty, value); }
        }

        /// <summary>
        /// The link colour overrides the bound value. There is no setter, so otherwise the getter
        /// returns the property's main text colour default.
        /// </summary>
        public Color ComponentValueTextColor
        {
            get
            {
                if (ShouldEnableLink)
                {
                    return PulsarStyle.LinkColor;
                }
                else
                {
                    return (Color)GetValue(ComponentValueTextColorProperty);
                }
            }
        }

        public View ComponentContentView
        {
            get { return (View)GetValue(ComponentContentViewProperty); }
            set { SetValue(ComponentContentViewProperty, value); }
        }
        public string ComponentStyleId
        {
            get { return (string)GetValue(ComponentStyleIdProperty); }
            set { SetValue(ComponentStyleIdProperty, value); }
        }
        public string StackLayoutStyleId
        {
            get { return (string)GetValue(StackLayoutStyleIdProperty); }
            set { SetValue(StackLayoutStyleIdProperty, value); }
        }
        public string ComponentAutomationId
        {
            get { return (string)GetValue(ComponentAutomationIdProperty); }
            set { SetValue(ComponentAutomationIdProperty, value); }
        }

        public string RecurrenceDetailText
        {
            get { return (string)GetValue(RecurrenceDetailTextProperty); }
            set { SetValue(RecurrenceDetailTextProperty, value); }
        }

        public double RecurrenceDetailLabelHeight
        {
            get { return (double)GetValue(RecurrenceDetailLabelHeightProperty); }
            set { SetValue(RecurrenceDetailLabelHeightProperty, value); }
        }
        /// <summary>
        /// Computed from SuperModel rather than the bindable property. It is false only for
        /// placeholder fields, and a null SuperModel gives true.
        /// </summary>
        public bool ShouldShowBorder
        {
            get
            {
                if (SuperModel != null  && SuperModel.PlaceHolder == true)
                    return false;
                else
                    return true;
            }
            
        }

        /// <summary>
        /// Returns the inline help text, or an empty string when it is null or empty.
        /// </summary>
        public string HelpText
        {
            get 
            {
                if (SuperModel?.InlineHelpText!= null  && SuperModel?.InlineHelpText !="")
                {
                    if (SuperModel?.InlineHelpText != null)
                        return SuperModel.InlineHelpText;
                }
                return "";
                    
            }

        }

        #endregion
    }

}
