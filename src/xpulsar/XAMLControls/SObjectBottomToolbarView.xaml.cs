/*
 * Builds the row of buttons along the bottom of a record screen from the SObjectViewModel in the
 * binding context, and rebuilds it whenever that model raises its refresh event. Each rebuild
 * empties the row first and then follows one of two paths. The related-list path adds an online
 * status button, a spacer and an optional create button. The detail path adds the status button,
 * the spacer, then action, custom, link, signature, barcode, document, chatter and edit buttons,
 * each filtered by model flags and field service settings. Each button is a square tappable box
 * whose command calls back into the model.
 */
using System;
using System.Threading.Tasks;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NodaTime;
using Garnovia;

using xpulsar.Util;
using xpulsar.CustomRenderedControls;
using xpulsar.Views.Controls;

namespace xpulsar.XAMLControls
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class SObjectBottomToolbarView : ContentView
    {
        public SObjectBottomToolbarView ()
        {
            // Builds the XAML tree that defines BottomToolbarView, which every other method adds
            // to or clears, so it has to run before any binding context arrives.
            InitializeComponent ();
        }

        /// <summary>
        /// This expects the binding context to be an SObjectViewModel, and any other value is
        /// ignored. The refresh handler is removed only when the model disposes, so the
        /// subscription lives as long as the model, not this view.
        /// </summary>
        protected override async void OnBindingContextChanged() {

            base.OnBindingContextChanged ();

            Models.SObjectViewModel model = this.BindingContext as Models.SObjectViewModel;
            if (model == null) {
                return;
            }
            model.RefreshBottomToolbarEvent += RefreshBottomToolbarHandler;
            model.AddDisposable (() => { model.RefreshBottomToolbarEvent -= RefreshBottomToolbarHandler; });
            // The first build happens as soon as a model is bound; later builds come only through
            // the refresh event.
            await AddBottomToolbarItems ();
        }

        /// <summary>
        /// Rebuilds from the current binding context, not from the sender, so it always reflects
        /// whichever model the view is bound to when the event fires.
        /// </summary>
        protected async void RefreshBottomToolbarHandler(object sender, EventArgs e) {

            await AddBottomToolbarItems ();
        }

        protected void ClearToolbarItems()
        {
            BottomToolbarView.Children.Clear ();
        }

        protected StackLayout GetBottomToolbar()
        {
            return BottomToolbarView;
        }

        /// <summary>
        /// Clears first so each rebuild starts from an empty row. When related lists are showing
        /// but no single related list is selected, the row stays empty. Subclasses may override
        /// this to change which path is taken.
        /// </summary>
        protected virtual async Task AddBottomToolbarItems()
        {
            ClearToolbarItems ();

            Models.SObjectViewModel model = this.BindingContext as Models.SObjectViewModel;

            if (model.IsShowingRelatedLists)
            {
                if (model.IsShowingRelatedList)
                {
                    AddRelatedListToolbarItems ();
                }
            }
            else
            {
                await AddDetailToolbarItems ();
            }
        }

        /// <summary>
        /// Adds buttons only in display layout mode; in any other mode the row is left empty after
        /// clearing.
        /// </summary>
        protected async Task AddDetailToolbarItems()
        {
            Models.SObjectViewModel model = this.BindingContext as Models.SObjectViewModel;

            ObjectDetailPageViewModel _viewModel = model.SuperModel.DetailPVM as ObjectDetailPageViewModel;

            if (_viewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay) {

                // The first flag switches on both the per-button visibility filter and the extra
                // edit conditions below; the second is consulted only for the edit button.
                bool isFSLEnabled = SFSubUtilLocator.SubUtil.getFieldServiceEnabled();
                bool isFSLEditable = SFSubUtilLocator.SubUtil.getFieldServiceFullEditOnRecordsEnabled();

                var onlineStatusButton = BottomToolbar.GetOnlineStatusButton (model);
                if (onlineStatusButton != null) {

                    BottomToolbarView.Children.Add (onlineStatusButton);
                }

                // The spacer goes right after the status button, and every button added after it
                // is pushed toward the far end of the row.
                BottomToolbarView.Children.Add (CreateToolbarExpander ());

                // All optional buttons start visible. They are only narrowed when field service is
                // enabled and the configured set for this object and record type lacks "showall".
                var showChatter = true;
                var showSignature = true;
                var showBarcode = true;
                var showCustom = true;
                var showLinks = true;
                var showDocuments = true;
                var showSpecial = true;
                var showLightning = true;

                var showVisibleSet = Setting.Instance.GetFSLToolbarItemsVisibleSet (_viewModel.SObjectType, _viewModel.RecordTypeId);
                bool FSLShowAll = showVisibleSet.Contains ("showall");

                // Example: field service on and a visible set of {"chatter","custom"} turns off
                // every optional button except chatter and custom buttons. The status button,
                // spacer and edit button are not governed by this set.
                if (isFSLEnabled && !FSLShowAll) {
                    
                    showChatter = showVisibleSet.Contains ("chatter");
                    showSignature = showVisibleSet.Contains ("signature");
                    showBarcode = showVisibleSet.Contains ("barcode");
                    showCustom = showVisibleSet.Contains ("custom");
                    showLinks = showVisibleSet.Contains ("links");
                    showDocuments = showVisibleSet.Contains ("documents");
                    showSpecial = showVisibleSet.Contains ("special");
                    showLightning = showVisibleSet.Contains ("lightning");


                }
                // Awaited before the others because checking for a lightning action menu is
                // asynchronous. Awaiting here also fixes its place as the first button after the
                // spacer.
                var lightningButton = await GetLightningActionButton();
                if (lightningButton != null && showLightning) {
                    
                    BottomToolbarView.Children.Add (lightningButton);
                }

                // Each getter returns null when the model says the object has no such button. The
                // add happens only when the button exists and its visibility flag is true, and the
                // order of these blocks is the order shown on screen.
                var customButtons = GetCustomButtons ();
                if (customButtons != null && showCustom) {
                    BottomToolbarView.Children.Add (customButtons);
                }

                var customLinks = GetCustomLinks ();
                if (customLinks != null && showLinks) {
                    BottomToolbarView.Children.Add (customLinks);
                }
                var signatureCaptureButton = GetSignatureCaptureButton ();
                if (signatureCaptureButton != null && showSignature) {
                    BottomToolbarView.Children.Add (signatureCaptureButton);
                }
                var barcodeScannerButton = GetBarcodeScannerButton ();
                if (barcodeScannerButton != null && showBarcode) {
                    BottomToolbarView.Children.Add (barcodeScannerButton);
                }
                var documentButtons = GetDocumentButtons ();
                if (documentButtons != null && showDocuments) {
                    BottomToolbarView.Children.Add (documentButtons);
                }
                var chatterButton = GetChatterButton ();
                if (chatterButton != null && showChatter) {
                    BottomToolbarView.Children.Add (chatterButton);
                }

                // The edit button is always built, and the conditions below decide whether it is
                // added.
                var editButton = GetEditButton ();
                if (editButton != null) {

                    // T56099: hide the edit button if this is a submitted TimeSheet entry or the TimeSheet header
                    // (since we can't edit it without Salesforce throwing an error in the process of saving it)
                    bool isSubmittedTimeSheet = false;

                    // Only TimeSheet and TimeSheetEntry records go through the approval check;
                    // every other type keeps isSubmittedTimeSheet false.
                    if (_viewModel.SObjectType.Equals ("TimeSheet") || _viewModel.SObjectType.Equals ("TimeSheetEntry")) {

                        ObjectDetailPageViewModel pageVM = null;

                        if (_viewModel.SObjectType.Equals ("TimeSheet")) {

                            pageVM = _viewModel;
                        } else  {

                            // For an entry, the parent sheet is found through the in-memory
                            // TimeSheetId value, and a page model for that sheet is built so its
                            // Id and Status can be read like the header's.
                            string timeSheetId = _viewModel.RawValueForFieldInMemory ("TimeSheetId");
                            var splitPageVM = await ObjectSplitPageViewModel.Factory ("TimeSheet", timeSheetId, SFLayoutMode.LayoutModeDisplay, null, null, false, null);
                            pageVM = new ObjectDetailPageViewModel ("TimeSheet", splitPageVM, null, SFLayoutMode.LayoutModeCreate, null, null, false, null);
                        }

                        var targetObjectId = pageVM.SObjectId;
                        // Single quotes in the id are doubled so the value stays inside the SQL
                        // string literal. Ordering by CreatedDate descending with LIMIT 1 keeps
                        // only the most recent approval process for the sheet.
                        var processInstanceSql = "SELECT Status FROM ProcessInstance WHERE TargetObjectId = '" + targetObjectId?.Replace ("'", "''") + "' ORDER BY CreatedDate DESC LIMIT 1";

                        var processInstanceResults = SFSubUtilLocator.SubUtil.ReadSQLList (processInstanceSql);
                        // With no process rows the sheet counts as not submitted. Example: sheet
                        // Status "New" and a latest process Status of "Pending" gives true, while
                        // sheet Status "Submitted" gives false whatever the process status.
                        if (processInstanceResults.Count > 0) {

                            var currentStatus = pageVM.RawValueForFieldInMemory ("Status");
                            processInstanceResults [0].getField ("Status", out string submittedStatus);
                            isSubmittedTimeSheet = (currentStatus.Equals("New") && (submittedStatus.Equals("Started") || submittedStatus.Equals("Approved") || submittedStatus.Equals("Pending")));
                        }
                    }

                    // T57105: Hide the edit button if the object is not updateable
                    bool IsUpdateable = _viewModel.IsUpdateable;
                    // Without field service, only updateability and the hidden flag matter. With
                    // it, full edit must also be enabled and the sheet must not be submitted.
                    // Example: updateable, field service on, full edit on, submitted sheet gives
                    // showEdit false.
                    bool showEdit = (IsUpdateable && (!isFSLEnabled || (isFSLEditable && !isSubmittedTimeSheet)) && !_viewModel.EditButtonHidden);

                    if (showEdit) {
                        BottomToolbarView.Children.Add (editButton);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the related-list row: status button, spacer, and a create button only when the
        /// related list allows creation.
        /// </summary>
        protected void AddRelatedListToolbarItems()
        {
            var model = (this.BindingContext as Models.SObjectViewModel);

            // Prefers the page model of the currently selected related list and falls back to the
            // split page's related-list page model when there is none.
            var relatedVM = model.CurrentRelatedlistViewModel;
            RelatedListPageViewModel relatedPVM = relatedVM?.SuperModel;
            if (relatedPVM == null)
            {
                relatedPVM = model.SuperModel.RelatedPVM as RelatedListPageViewModel;
            }

            var bottomToolBar = GetBottomToolbar ();

            var onlineStatusButton = BottomToolbar.GetOnlineStatusButton (model);
            if (onlineStatusButton != null)
            {
                bottomToolBar.Children.Add (onlineStatusButton);
            }

            bottomToolBar.Children.Add (CreateToolbarExpander ());

            var splitPageVM = model.SuperModel;
            var detailPVM = splitPageVM.DetailPVM;

            // If the related list is for Attachments, we allow the Add button as long as the parent object can be updated
            string[] objTypes = relatedPVM.ObjectInfo.ObjectTypes.ToArray();

            // Any one Attachment or ContentDocumentLink type among the list's object types is
            // enough to mark the list as attachments.
            bool isAttachment = false;
            foreach(string objType in objTypes)
            {
                if (objType == "Attachment" || objType == "ContentDocumentLink")
                {
                    isAttachment = true;
                    break;
                }
            }

            // A list that is not layoutable still gets the create button when it holds
            // attachments. Example: CreateEnabled true, Layoutable false, types ["Attachment"],
            // not hidden gives the button; the same with ["Contact"] gives none.
            if (relatedPVM.CreateEnabled && (relatedPVM.Layoutable || (!relatedPVM.Layoutable && isAttachment)) && !relatedPVM.CreateButtonHidden)
            {

                // The AutomationId lets UI tests find this button; the right margin keeps it off
                // the row's edge.
                var addNewButton = new LightningIconButton (model, LightningUtilityIcon.UtilityAdd, null, true) {

                    TextColor = Setting.Instance.colorForLinks,
                    BackgroundColor = Color.Transparent,
                    FontSize = Setting.Instance.toolbarIconSize,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    AutomationId = "Button_CreateNew",
                    Margin = new Thickness (0, 0, 10, 0)
                };
                                               
                addNewButton.Clicked += AddNewButton_Clicked;
                // The handler is detached when the model disposes, tying the button's subscription
                // to the model's lifetime like the refresh handler.
                model.AddDisposable (() => { addNewButton.Clicked -= AddNewButton_Clicked; });
                
                bottomToolBar.Children.Add (addNewButton);
            }
        }

        /// <summary>
        /// Forwards the tap to the model with the original event args; nothing happens when no
        /// binding context is set.
        /// </summary>
        protected void AddNewButton_Clicked(object sender, EventArgs args)
        {
            if (this.BindingContext == null) {
                return;
            }

            var model = (this.BindingContext as Models.SObjectViewModel);
            model.OnRelatedListBottomToolbarCreateTapped (args);
        }

        /// <summary>
        /// An invisible box that only takes up spare space; opacity 0 hides it while it still
        /// occupies the layout.
        /// </summary>
        protected BoxView CreateToolbarExpander()
        {
            var expander = new BoxView ();
            expander.Opacity = 0;
            expander.HorizontalOptions = LayoutOptions.FillAndExpand;

            return expander;
        }

        /// <summary>
        /// Wraps any icon in a square box whose width and height both equal the toolbar height,
        /// with 10 units of horizontal margin. A tap anywhere on the box runs the given command, so
        /// the icon itself needs no tap handling.
        /// </summary>
        private ContentView CreateContentView(View content, Command command) 
        {
            ContentView contentView = new ContentView() { 
                Content = content, 
                HeightRequest = UIHelpers.PulsarStyle.SObjectBottomToolbarHeight,
                WidthRequest = UIHelpers.PulsarStyle.SObjectBottomToolbarHeight,
                Margin = new Thickness(10,0,10,0), 
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = UIHelpers.PulsarStyle.BottomToolbarBackgroundColor
            };

            contentView.GestureRecognizers.Add(new TapGestureRecognizer() { Command = command });
            return contentView;
        }

        /// <summary>
        /// Returns null unless the model reports custom buttons for this record. The icon comes
        /// from settings keyed by the detail page's object type, and a tap opens the model's custom
        /// button handling.
        /// </summary>
        private View GetCustomButtons() {

            Models.SObjectViewModel model = this.BindingContext as Models.SObjectViewModel;

            ObjectDetailPageViewModel _viewModel = model.SuperModel.DetailPVM as ObjectDetailPageViewModel;

            bool hasCustomBtnsForThisObj = model.HasCustomButton;
            if (hasCustomBtnsForThisObj == false) {
                return null;
            }

            View imageView = Setting.Instance.GetCustomButtonsIcon (_viewModel.SObjectType);

            ContentView contentView = CreateContentView (imageView, new Command (() => {
                model.OnCustomButtonTapped (null);
            }));

            return contentView;
        }

        /// <summary>
        /// Same pattern as the custom buttons, but gated on the model's custom link flag and using
        /// one link icon for all object types.
        /// </summary>
        private View GetCustomLinks() {

            Models.SObjectViewModel model = this.BindingContext as Models.SObjectViewModel;

            ObjectDetailPageViewModel _viewModel = model.SuperModel.DetailPVM as ObjectDetailPageViewModel;

            bool hasCustomLinksForThisObj = model.HasCustomLinkButton;
            if (hasCustomLinksForThisObj == false) {
                return null;
            }

            View imageView = Setting.Instance.GetCustomLinksIcon ();

            ContentView contentView = CreateContentView (imageView, new Command (() => {
                model.OnCustomLinkTapped (null);
            }));

            return contentView;
        }

        /// <summary>
        /// Gated on the model's documents flag; the icon depends on the object type, and a tap goes
        /// to the model's document handler.
        /// </summary>
        private View GetDocumentButtons() {

            Models.SObjectViewModel model = this.BindingContext as Models.SObjectViewModel;

            ObjectDetailPageViewModel _viewModel = model.SuperModel.DetailPVM as ObjectDetailPageViewModel;

            bool hasDocsBtnsForThisObj = model.HasDocumentsButton;
            if (hasDocsBtnsForThisObj == false) {
                return null;
            }

            View imageView = Setting.Instance.GetDocumentIcon (_viewModel.SObjectType);

            ContentView contentView = CreateContentView (imageView, new Command (() => {
                model.OnDocumentButtonTapped(null);
            }));

            return contentView;
        }

        /// <summary>
        /// Shown only when pull-to-refresh is enabled in settings for the detail view's object
        /// type; a tap runs the model's RefreshCommand.
        /// </summary>
        private View GetRefreshActionButton() {

            Models.SObjectViewModel model = this.BindingContext as Models.SObjectViewModel;

            bool hasRefreshButtonForThisObj = Setting.Instance.EnablePullToRefresh (model.DetailViewModel.SObjectType);
            if (hasRefreshButtonForThisObj == false) {
                return null;
            }

            LULabel actionIcon = UIHelpers.PulsarStyle.ActionIcon ("Refresh", UIHelpers.PulsarStyle.SObjectBottomToolbarHeight);
            actionIcon.TextColor = UIHelpers.PulsarStyle.PulsarBlueColor;
            actionIcon.BackgroundColor = UIHelpers.PulsarStyle.BottomToolbarBackgroundColor;

            ContentView contentView = CreateContentView (actionIcon, new Command (async () => {
                model.RefreshCommand.Execute(null);
            }));

            return contentView;
        }

        /// <summary>
        /// Asynchronous because the model's menu check is awaited; it returns null when the record
        /// has no lightning action menu.
        /// </summary>
        async private Task<View> GetLightningActionButton() {

            Models.SObjectViewModel model = this.BindingContext as Models.SObjectViewModel;

            var hasLightningActionMenu = await model.HasLightningActionMenu ();
            if (hasLightningActionMenu == false)
            {
                return null;
            }

            // The action icon is sized to the toolbar height so it fills the square box from
            // CreateContentView.
            LULabel actionIcon = UIHelpers.PulsarStyle.ActionIcon ("Fallback", UIHelpers.PulsarStyle.SObjectBottomToolbarHeight);
            actionIcon.TextColor = UIHelpers.PulsarStyle.PulsarBlueColor;
            actionIcon.BackgroundColor = UIHelpers.PulsarStyle.BottomToolbarBackgroundColor;

            ContentView contentView = CreateContentView (actionIcon, new Command (() => {
                model.OnLightningButtonTapped (null);
            }));

            return contentView;
        }

        /// <summary>
        /// Uses a 30 by 30 image file from the app image directory, and the automation id lets UI
        /// tests find it. It returns null when the model has no barcode scanner button.
        /// </summary>
        private View GetBarcodeScannerButton() {

            Models.SObjectViewModel model = this.BindingContext as Models.SObjectViewModel;

            var hasBarcodeScannerButton = model.HasBarcodeScannerButton;
            if (hasBarcodeScannerButton == false)
            {
                return null;
            }

            var icon = new Image()
            {
                Source = ImageSource.FromFile(App.ImageDirectory + "Scan.png"),
                Aspect = Aspect.AspectFit,
                WidthRequest = 30,
                HeightRequest = 30,
                AutomationId = "Button_BarCodeScanner"
            };

            ContentView contentView = CreateContentView(icon, new Command(() => {
                model.OnBarcodeScannerButtonTapped(null);
            }));

            return contentView;
        }

        /// <summary>
        /// Same structure as the barcode button, gated on the signature capture flag and using its
        /// own image and automation id.
        /// </summary>
        private View GetSignatureCaptureButton()
        {
            Models.SObjectViewModel model = this.BindingContext as Models.SObjectViewModel;

            var hasSignatureCaptureButton = model.HasSignatureCaptureButton;
            if (hasSignatureCaptureButton == false)
            {
                return null;
            }

            var icon = new Image()
            {
                Source = ImageSource.FromFile(App.ImageDirectory + "Sig.png"),
                Aspect = Aspect.AspectFit,
                WidthRequest = 30,
                HeightRequest = 30,
                AutomationId = "Button_SignatureCapture"
            };

            ContentView contentView = CreateContentView(icon, new Command(() => {
                model.OnSignatureCaptureButtonTapped(null);
            }));

            return contentView;
        }

        /// <summary>
        /// Never returns null and checks no model flag; whether it appears is decided in
        /// AddDetailToolbarItems. A tap switches the model into edit mode.
        /// </summary>
        private View GetEditButton() {

            Models.SObjectViewModel model = this.BindingContext as Models.SObjectViewModel;

            var icon = UIHelpers.PulsarStyle.GetIcon ("Utility", "Edit", Setting.Instance.toolbarIconSize);
            icon.TextColor = UIHelpers.PulsarStyle.LinkColor;
            icon.BackgroundColor = UIHelpers.PulsarStyle.BottomToolbarBackgroundColor;
            icon.AutomationId = "Button_Edit";

            ContentView contentView = CreateContentView (icon, new Command (() => {
                model.OnShowEditMode (null);
            }));

            return contentView;
        }

        /// <summary>
        /// Uses a smaller 24 by 24 image than the scanner and signature buttons, and returns null
        /// when the model has no chatter button.
        /// </summary>
        private View GetChatterButton()
        {
            Models.SObjectViewModel model = this.BindingContext as Models.SObjectViewModel;

            var hasChatterButton = model.HasChatterButton;
            if (hasChatterButton == false)
            {
                return null;
            }

            var icon = new Image()
            {
                Source = ImageSource.FromFile(App.ImageDirectory + "chatter_30.png"),
                Aspect = Aspect.AspectFit,
                WidthRequest = 24,
                HeightRequest = 24,
                AutomationId = "Button_Chatter"
            };

            ContentView contentView = CreateContentView(icon, new Command(() => {
                model.OnChatterButtonTapped(null);
            }));

            return contentView;
        }

    }
}
