/*
 * Backs a record detail page by taking an ObjectSplitPageViewModel, obtained directly or through
 * ObjectSplitPageViewModel.Factory, and deriving from it the header texts, the icon, a per-section
 * grid of layout fields and one RelatedListViewModel per related list. It also exposes toolbar
 * visibility flags computed from the detail page view model and the settings. Page gestures come
 * in through On... methods that raise matching events for the page to handle. The field grid in
 * FieldCache is built once in the constructor and then read through NumberOfRowsInSection and
 * FieldsForSection. The detail page's RefreshFieldsEvent, the LayoutUtil callback and
 * pull-to-refresh all end in RefreshFieldsEvent, so component views re-read their values.
 * Lightning action menu items are fetched once, cached and dispatched by their "type" entry.
 */
using Salesforce;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.Util;
using xpulsar.XAMLControls;
using xpulsar.DependencyServices;
using Garnovia;

using Xamarin.Essentials;
using System.Windows.Input;
using Autofac;
using System.IO;
using xpulsar.UIHelpers;
using Resources;

namespace xpulsar.Models
{
    /// <summary>
    /// The viewmodel/model for SObjectDetailPage.
    /// </summary>
    public class SObjectViewModel : PulsarBaseViewModel, ISObjectViewModel
    {

        #region Event delegates for the DetailPage

        //
        // Events
        //
        #region Top bar
        public event EventHandler ShowEditModeEvent;
        /// <summary>
        /// Every top-bar On... method in this region raises its event with this view model as
        /// sender, and the null-conditional invoke turns a tap with no subscriber into a no-op.
        /// </summary>
        public virtual void OnShowEditMode(EventArgs args)
        {
            ShowEditModeEvent?.Invoke(this, args);
        }

        public event EventHandler CancelButtonEvent;
        public virtual void OnCancelButtonTapped(EventArgs args)
        {
            CancelButtonEvent?.Invoke(this, args);
        }

        public event EventHandler DeleteButtonEvent;
        public virtual void OnDeleteButtonTapped(EventArgs args)
        {
            DeleteButtonEvent?.Invoke(this, args);
        }

        public event EventHandler SaveButtonEvent;
        public virtual void OnSaveButtonTapped(EventArgs args)
        {
            SaveButtonEvent?.Invoke(this, args);
        }

        public event EventHandler BackButtonEvent;
        public virtual void OnBackButtonTapped(EventArgs args)
        {
            BackButtonEvent?.Invoke(this, args);
        }

        public event EventHandler HomeButtonEvent;
        public virtual void OnHomeButtonTapped(EventArgs args)
        {
            HomeButtonEvent?.Invoke(this, args);
        }

        public event EventHandler LightningButtonEvent;
        public virtual void OnLightningButtonTapped(EventArgs args)
        {
            LightningButtonEvent?.Invoke(this, args);
        }

        public event EventHandler CustomButtonEvent;
        public virtual void OnCustomButtonTapped(EventArgs args)
        {
            CustomButtonEvent?.Invoke(this, args);
        }

        public event EventHandler CustomLinkEvent;
        public virtual void OnCustomLinkTapped(EventArgs args)
        {
            CustomLinkEvent?.Invoke(this, args);
        }

        public event EventHandler DocumentButtonEvent;
        public virtual void OnDocumentButtonTapped(EventArgs args)
        {
            DocumentButtonEvent?.Invoke(this, args);
        }

        public event EventHandler BarcodeScannerButtonEvent;
        public virtual void OnBarcodeScannerButtonTapped(EventArgs args)
        {
            BarcodeScannerButtonEvent?.Invoke(this, args);
        }

        public event EventHandler SignatureCaptureButtonEvent;
        public virtual void OnSignatureCaptureButtonTapped(EventArgs args)
        {
            SignatureCaptureButtonEvent?.Invoke(this, args);
        }

        public event EventHandler ChatterButtonEvent;
        public virtual void OnChatterButtonTapped(EventArgs args)
        {
            ChatterButtonEvent?.Invoke(this, args);
        }

        public event EventHandler ActivityButtonEvent;
        public virtual void OnActivityButtonTapped(EventArgs args)
        {
            ActivityButtonEvent?.Invoke(this, args);
        }

        #endregion

        #region SObjectSegmentedControl
        public event SegmentedControlHandler SegmentedControlChangedEvent;
        /// <summary>
        /// Unlike the top-bar events, the sender handed on here is the segmented control, not this
        /// view model.
        /// </summary>
        public virtual void OnSegmentedControlChanged(SObjectSegmentedControl control, EventArgs args)
        {
            SegmentedControlChangedEvent?.Invoke(control, args);
        }

        #endregion

        #region Bottom bar
        public event EventHandler RelatedListBottomToolbarCreateEvent;
        public virtual void OnRelatedListBottomToolbarCreateTapped(EventArgs args)
        {
            RelatedListBottomToolbarCreateEvent?.Invoke(this, args);
        }

        public event EventHandler RefreshBottomToolbarEvent;
        public virtual void OnRefreshBottomToolbar(EventArgs args)
        {
            RefreshBottomToolbarEvent?.Invoke(this, args);
        }

        public event DeleteRelatedObjectHandler DeleteRelatedObjectEvent;
        /// <summary>
        /// Raised by RemoveSelectedRecords with the pending ItemsToDelete and the related list they
        /// belong to; handlers perform the actual delete.
        /// </summary>
        public virtual void OnDeleteRelatedObjectEvent(DeleteRelatedObjectEventArgs args)
        {
            DeleteRelatedObjectEvent?.Invoke(this, args);
        }

        #endregion

        #region Related List List View

        public event SelectedItemChangedHandler RelatedObjectSelectedEvent;
        public virtual void OnRelatedObjectSelected(SelectedItemChangedEventArgs args)
        {
            RelatedObjectSelectedEvent?.Invoke(this, args);
        }

        // Used for swap deletes.
        public List<RelatedObjectViewModel> ItemsToDelete { get; } = new List<RelatedObjectViewModel>();
        #endregion

        #region SObjectComponentView

        public event RTFLabelTappedHandler RTFLabelTappedEvent;
        /// <summary>
        /// Passes the tapped component view on as the sender.
        /// </summary>
        public virtual void OnRTFLabelTapped(SObjectComponentView sender, EventArgs args)
        {
            RTFLabelTappedEvent?.Invoke(sender, args);
        }

        public event RefreshFieldsHandler RefreshFieldsEvent;
        /// <summary>
        /// The sender slot carries the set of field names to refresh; HandlePullToRefreshAsync
        /// passes an empty set, and RefreshFields forwards whatever the detail page or LayoutUtil
        /// supplied.
        /// </summary>
        public virtual void OnRefreshFields(HashSet<string> fieldsToUpdate, EventArgs args)
        {
            RefreshFieldsEvent?.Invoke(fieldsToUpdate, args);
        }

        public event ObjectLinkEventHandler ObjectLinkEvent;
        /// <summary>
        /// The sender slot carries the id of the linked record rather than an object.
        /// </summary>
        public virtual void OnObjectLinkEvent (string objectId, EventArgs args)
        {
            ObjectLinkEvent?.Invoke(objectId, args);
        }

        public event LinkEventHandler LinkEvent;
        public virtual void OnLinkEvent (SFLayoutFieldInfo info, string linkString, EventArgs e)
        {
            LinkEvent?.Invoke(info, linkString, e);
        }

        public event RefreshButtonHandler RefreshButtonEvent;
        public virtual void OnRefreshButtonEvent (EventArgs e)
        {
            RefreshButtonEvent?.Invoke(e);
        }

        public event LaunchDocumentEventHandler LaunchDocumentEvent;
        /// <summary>
        /// Raised from ExecuteLightningMenuAction for "Custom" menu items, with the document action
        /// and the objectType/id parameters built by parametersForObjectTypeAndId.
        /// </summary>
        public virtual void OnLaunchDocumentEvent (DocumentButtonAction action, Dictionary<string,string> parameters, EventArgs e)
        {
            LaunchDocumentEvent?.Invoke(action, parameters, e);
        }

        #endregion

        #endregion

        /// <summary>
        /// Two-step creation: the constructor builds the field cache and title, then the rest runs
        /// inside Hlp.MainThreadActionAsync and is awaited. The returned view model therefore
        /// already has its icon, related lists and header details set.
        /// </summary>
        public static async Task<SObjectViewModel> CreateNew(ObjectSplitPageViewModel superModel)
        {
            ErrorUtil.LUAssert(superModel != null);

            SObjectViewModel viewModel = new SObjectViewModel(superModel);

            await Hlp.MainThreadActionAsync(() =>
            {
                // set post-splitview creation state
                viewModel.ObjectIconView = PulsarStyle.StandardIcon(superModel.SObjectType, 80);
                // Related lists are built only outside edit mode, so a view model created in edit
                // mode keeps RelatedLists at its null default until RefreshRelatedLists is called.
                if (!superModel.DetailPVM.InEditMode)
                {
                    viewModel.RefreshRelatedLists();
                }
                // GenerateObjectDetails compares values against ObjectTitle, which the constructor
                // has already set from NavTitle.
                viewModel.PrimaryObjectDetails = viewModel.GenerateObjectDetails();
            });
            return viewModel;
        }


        /// <summary>
        /// Default factory created with a set of IDs
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public static async Task<SObjectViewModel> CreateNew (string objectType, string objectId)
        {
            // Only the id is asserted; objectType goes to the factory unchecked, and the page is
            // always opened in display mode.
            ErrorUtil.LUAssert(objectId != null);

			ObjectSplitPageViewModel superModel = await ObjectSplitPageViewModel.Factory(objectType, objectId, SFLayoutMode.LayoutModeDisplay);

            SObjectViewModel viewModel = await SObjectViewModel.CreateNew(superModel);  
            return viewModel;
        }

        #region Properties


        /// <summary>
        /// Order matters here: SuperModel must be set before anything reads it, CreateFieldCache
        /// needs the detail page layout, and ObjectTitle must be set before CreateNew calls
        /// GenerateObjectDetails.
        /// </summary>
        protected SObjectViewModel (ObjectSplitPageViewModel superModel)
        {
            SuperModel = superModel;
            // superModel and, below, the unsubscribe lambda are registered through AddDisposable
            // so their cleanup is tied to this view model's disposal.
            this.AddDisposable(superModel);

            // Precondition: DetailPVM must be an ObjectDetailPageViewModel; the as-cast yields
            // null for any other type and the subscription on the next line then throws.
            var odpvm = SuperModel.DetailPVM as ObjectDetailPageViewModel;
            // Field changes announced by the detail page are re-raised as this view model's
            // RefreshFieldsEvent via RefreshFields.
            odpvm.RefreshFieldsEvent += RefreshFields;
            this.AddDisposable(() => odpvm.RefreshFieldsEvent -= RefreshFields);

            // Built only here. If the layout is null FieldCache stays null, and
            // NumberOfRowsInSection and FieldsForSection index it without checks, so they need a
            // layout.
            CreateFieldCache();

            // The RefreshViews callback routes layout-driven changes into RefreshFields as well,
            // so component views hear about them the same way.
            LayoutUtilInstance = new LayoutUtil(SuperModel.DetailPVM, SuperModel.DetailPVM.Layout)
            {
                RefreshViews = RefreshFields
            };

            // Taken from the detail page nav title; HandlePullToRefreshAsync updates it again
            // after a sync.
            ObjectTitle = SuperModel.DetailPVM.NavTitle;

            // If we want to show the related lists more often
            if (Setting.Instance.ShouldDefaultToRelatedList(SuperModel.SObjectType))
            {
                // Switched on only when the per-object setting asks for it; otherwise it keeps its
                // false default.
                IsShowingRelatedLists = true;
            }
        }
        
        // We need to be able to get the related list object models from AccountSplitViewPage
        public LayoutUtil LayoutUtilInstance { get; private set; }
        
        //
        // Bindable Properties
        //

        public bool IsShowingRelatedLists { get; set; }
        /// <summary>
        /// Tracks whether a single related list is currently open. It is toggled by
        /// ShowRelatedListHandler and HideRelatedListHandler and is separate from
        /// IsShowingRelatedLists above.
        /// </summary>
        public bool IsShowingRelatedList { get; set; }
        public RelatedListViewModel CurrentRelatedlistViewModel { get; set; }

        /// <summary>
        /// These BindableProperty fields are per-instance readonly fields. For the header sizes,
        /// ShowHeaderDetails, PrimaryDisplayField, ShouldShowDelete and the delete/save button
        /// texts they only supply a default, because the matching CLR properties compute their
        /// values instead of calling GetValue.
        /// </summary>
        public readonly BindableProperty ObjectTitleProperty = BindableProperty.Create(nameof(ObjectTitle), typeof(string), typeof(SObjectViewModel), default(string), BindingMode.TwoWay);
        public readonly BindableProperty PrimaryDisplayFieldProperty = BindableProperty.Create(nameof(PrimaryDisplayField), typeof(string), typeof(SObjectViewModel), default(string), BindingMode.TwoWay);
        public readonly BindableProperty HeaderPaddingSizeProperty = BindableProperty.Create(nameof(HeaderPaddingSize), typeof(Thickness), typeof(SObjectViewModel), new Thickness(10), BindingMode.TwoWay);
        public readonly BindableProperty HeaderDetailsPaddingSizeProperty = BindableProperty.Create(nameof(HeaderDetailsPaddingSize), typeof(Thickness), typeof(SObjectViewModel), new Thickness(10), BindingMode.TwoWay);
        public readonly BindableProperty HeaderImageSizeProperty = BindableProperty.Create(nameof(HeaderImageSize), typeof(double), typeof(SObjectViewModel), 80.0, BindingMode.TwoWay);
        public readonly BindableProperty HeaderViewSizeProperty = BindableProperty.Create(nameof(HeaderViewSize), typeof(double), typeof(SObjectViewModel), 100.0, BindingMode.TwoWay);
        public readonly BindableProperty HeaderContainerViewSizeProperty = BindableProperty.Create(nameof(HeaderContainerViewSize), typeof(double), typeof(SObjectViewModel), 120.0, BindingMode.TwoWay);
        public readonly BindableProperty ShowHeaderDetailsProperty = BindableProperty.Create(nameof(ShowHeaderDetails), typeof(bool), typeof(SObjectViewModel), true, BindingMode.TwoWay);
        public readonly BindableProperty ObjectIconViewProperty = BindableProperty.Create(nameof(ObjectIconView), typeof(Xamarin.Forms.View), typeof(SObjectViewModel), default(Xamarin.Forms.View), BindingMode.TwoWay);
        public readonly BindableProperty RelatedListsProperty = BindableProperty.Create(nameof(RelatedLists), typeof(ObservableCollection<RelatedListViewModel>), typeof(SObjectViewModel), default(ObservableCollection<RelatedListViewModel>), BindingMode.TwoWay);
        public readonly BindableProperty SelectedRelatedListProperty = BindableProperty.Create(nameof(SelectedRelatedList), typeof(RelatedListViewModel), typeof(SObjectViewModel), default(RelatedListViewModel), BindingMode.TwoWay);
       
        // should detail show the Delete button?
        public readonly BindableProperty ShouldShowDeleteProperty = BindableProperty.Create(nameof(ShouldShowDelete), typeof(bool), typeof(SObjectViewModel), default(bool), BindingMode.TwoWay);
        public readonly BindableProperty DeleteButtonTextColorProperty = BindableProperty.Create(nameof(DeleteButtonTextColor), typeof(Color), typeof(SObjectViewModel), PulsarStyle.CancelTextColor, BindingMode.TwoWay);
        public readonly BindableProperty DeleteButtonTitleProperty = BindableProperty.Create(nameof(DeleteButtonTitle), typeof(string), typeof(SObjectViewModel), Resources.AppResources.Delete, BindingMode.TwoWay);
        public readonly BindableProperty ShowHomeButtonProperty = BindableProperty.Create(nameof(ShowHomeButton), typeof(bool), typeof(SObjectViewModel), true, BindingMode.TwoWay);
        public readonly BindableProperty SaveButtonTitleProperty = BindableProperty.Create(nameof(SaveButtonTitle), typeof(string), typeof(SObjectViewModel), Resources.AppResources.Save, BindingMode.TwoWay);

        /// <summary>
        /// Set once in the constructor; every record value, layout and related list in this class
        /// is read through it.
        /// </summary>
        public readonly ObjectSplitPageViewModel SuperModel;

        /// <summary>
        /// Stored flag only; the EnablePullToRefresh getter also requires the per-object setting.
        /// </summary>
        private bool _enablePullToRefresh = true;

        // Bindable viewmodels

        public SFLayoutMode LayoutMode
        {
            // Read live from the detail page view model, so it follows mode changes, but no change
            // notification is raised from here.
            get { return SuperModel.DetailPVM.LayoutMode; }
        }

        public IObjectDataModel ObjectModel
        {
            get { return DetailViewModel; }
        }

        public IObjectDetailPageViewModel DetailViewModel
        {
            get
            {
                // Null only when SuperModel is null; the derived Has... flags test for this and
                // return false.
                if (SuperModel == null)
                    return null;

                return SuperModel.DetailPVM;
            }
        }

        /// <summary>
        /// Indexed as [section][row][field]. On phones each row holds exactly one field. On other
        /// devices in display mode a row holds the layout row's fields minus hidden recurrence
        /// fields, and in the other modes a row pairs at most one left-column and one right-column
        /// field.
        /// </summary>
        public List<List<List<SFLayoutFieldInfo>>> FieldCache = null;
        /// <summary>
        /// Secondary header lines produced by GenerateObjectDetails; slots may be null when fewer
        /// values were found.
        /// </summary>
        public string[] PrimaryObjectDetails { get; set; }

        //
        // Derived properties used for display
        //
        public bool HasCustomButton
        {
            get
            {
                if (DetailViewModel == null) { return false; }

                // A null or empty label list both mean no button; the same pattern is used for
                // custom links and documents below.
                var labelList = DetailViewModel.CustomButtonLabelList();
                return labelList != null && labelList.Count > 0;
            }
        }

        public bool HasCustomLinkButton
        {
            get
            {
                if (DetailViewModel == null) { return false; }

                var labelList = DetailViewModel.CustomLinkLabelList();
                return labelList != null && labelList.Count > 0;
            }
        }

        public bool HasDocumentsButton
        {
            get
            {
                if (DetailViewModel == null) { return false; }

                var labelList = DetailViewModel.DocumentButtonLabelList();
                return labelList != null && labelList.Count > 0;
            }
        }

        public bool HasBarcodeScannerButton
        {
            get
            {
                if (DetailViewModel == null) { return false; }

                // Decided entirely by whether this record's object is in the barcode scanner
                // setting set; the signature capture flag below works the same way.
                var inSetting = DetailViewModel.IsObjectInSet(Setting.kPulsarSettingBarcodeScannerEnabled);
                return inSetting;
            }
        }

        public bool HasSignatureCaptureButton
        {
            get
            {
                if (DetailViewModel == null) { return false; }

                var inSetting = DetailViewModel.IsObjectInSet(Setting.kPulsarSettingSignatureCaptureEnabled);
                return inSetting;
            }
        }

        public bool HasChatterButton
        {
            get
            {
                if (DetailViewModel == null) { return false; }

                // Chatter visibility is delegated to ChatterUtil by object type alone.
                bool willShowChatter = ChatterUtil.ShouldShowToolbarButton(DetailViewModel.SObjectType);
                return willShowChatter;
            }
        }

        public bool HasActivityButton
        {
            get
            {
                if (DetailViewModel == null) { return false; }

                // Shown only when the hide-activity setting does not list this object type and at
                // least one activity type is creatable; the out inSetting value is not used.
                var notHiddenPerSetting = !Setting.Instance.IsItemInSetting(DetailViewModel.SObjectType, Setting.kPulsarSettingHideAddActivityButton, out bool inSetting);
                // StandardCreatableItems is recomputed, settings lookups included, on every read
                // of this property.
                var creatableActivities = StandardCreatableItems();
                var atLeastOneCreatableActivity = creatableActivities.Count > 0;
                return notHiddenPerSetting && atLeastOneCreatableActivity;
            }
        }

        public bool EnablePullToRefresh
        {
            get
            {
                // The setting takes precedence: if it disallows pull-to-refresh, or there is no
                // detail view model, the getter returns false even after the setter stored true.
                if (!SettingAllowsForPullToRefresh())
                    return false;

                return _enablePullToRefresh;
            }
            set
            {
                // Change notification is raised on every set, even when the value is unchanged.
                _enablePullToRefresh = value;
                OnPropertyChanged(nameof(EnablePullToRefresh));
            }
        }

        bool SettingAllowsForPullToRefresh()
        {
            if (DetailViewModel == null)
                return false;

            return Setting.Instance.EnablePullToRefresh(DetailViewModel.SObjectType);
        }

        public async Task<bool> HasLightningActionMenu()
        {
            // Goes through the cached menu list, so only the first call fetches; `?.Count > 0`
            // evaluates to false for a null list.
            var lightningItems = await LightningMenuItems();
            bool hasLightningMenuItems = lightningItems?.Count > 0;
            return hasLightningMenuItems;
        }

        public bool IsRelatedAltActionEnabled { get; set; }

        /// <summary>
        /// Remove the selected records from the list.
        /// </summary>
        public void RemoveSelectedRecords(RelatedListViewModel list)
        {
            // An empty ItemsToDelete raises nothing. The list is not cleared here, so clearing it
            // after a delete is up to the caller or handlers.
            if (!ItemsToDelete.Any())
                return;

            DeleteRelatedObjectEventArgs args = new DeleteRelatedObjectEventArgs(ItemsToDelete, list);
            OnDeleteRelatedObjectEvent(args);
        }

        public void UpdateForOrientation()
        {
            // Only phones re-notify, because ShowHeaderDetails depends on orientation only on
            // phones. The five header sizes are derived from it, so they are raised as well.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                OnPropertyChanged(nameof(ShowHeaderDetails));
                OnPropertyChanged(nameof(HeaderDetailsPaddingSize));
                OnPropertyChanged(nameof(HeaderPaddingSize));
                OnPropertyChanged(nameof(HeaderImageSize));
                OnPropertyChanged(nameof(HeaderViewSize));
                OnPropertyChanged(nameof(HeaderContainerViewSize));
            }
        }

        #region Visual Properties

        /// <summary>
        /// False when there is no LayoutUtil or no layout; it switches the delete and save buttons
        /// into Back and Next behaviour.
        /// </summary>
        bool InFlowContext { get => LayoutUtilInstance?.Layout?.IsFlowContext ?? false; }

        public string ObjectTitle                   // main call to action - name, description, etc.
        {
            get => (string)GetValue(ObjectTitleProperty);
            set => SetValue(ObjectTitleProperty, value);
        }

        // secondary attributes for tablet view when the header is expanded
        public string PrimaryDisplayField { get => GetPrimaryDisplayField(); }
        /// <summary>
        /// The object type's label, not a record value.
        /// </summary>
        public string ObjectTypeField { get => SuperModel.ObjectInfo.Label(); }
        public Thickness HeaderPaddingSize { get => ShowHeaderDetails ? new Thickness(10) : new Thickness(5); }
        public Thickness HeaderDetailsPaddingSize { get => ShowHeaderDetails ? new Thickness(0, 10, 10, 0) : new Thickness(0, 5, 5, 0); }
        /// <summary>
        /// Worked sizes: collapsed gives image 25, view 25+10=35, container 35+10=45; expanded
        /// gives image SObjectHeaderIconSize, view that +20, container a further +30.
        /// </summary>
        public double HeaderImageSize { get => ShowHeaderDetails ? PulsarStyle.SObjectHeaderIconSize : 25; }
        public double HeaderViewSize { get => ShowHeaderDetails ? HeaderImageSize + 20 : HeaderImageSize + 10; }
        public double HeaderContainerViewSize { get => ShowHeaderDetails ? HeaderViewSize + 30 : HeaderViewSize + 10; }
        public bool ShowHeaderDetails
        {
            get
            {
                // Non-phone idioms always show the expanded header.
                if (Device.Idiom != TargetIdiom.Phone)
                    return true;

                // If no IDeviceOrientation service is registered, the null result is not Portrait,
                // so a phone shows the collapsed header.
                var isPortrait = DependencyService.Get<IDeviceOrientation>()?.GetOrientation() == DeviceOrientation_t.Portrait;
                return isPortrait;
            }
        }
        public Xamarin.Forms.View ObjectIconView                                    // icon representing the object
        {
            get => (Xamarin.Forms.View)GetValue(ObjectIconViewProperty);
            set => SetValue(ObjectIconViewProperty, value);
        }

        // related lists

        public ObservableCollection<RelatedListViewModel> RelatedLists              // list of RelatedListViewModels associated with the data
        {
            get => (ObservableCollection<RelatedListViewModel>)GetValue(RelatedListsProperty);
            set => SetValue(RelatedListsProperty, value);
        }

        public RelatedListViewModel SelectedRelatedList
        {
            get => (RelatedListViewModel)GetValue(SelectedRelatedListProperty);
            set
            {
                // Null assignments are ignored, so a binding that pushes null cannot clear the
                // current selection.
                if (value == null)
                    return;
                SetValue(SelectedRelatedListProperty, value);
            }
        }

        public bool ShouldShowDelete
        {
            get
            {
                var isQuickAction = LayoutUtilInstance?.Layout?.IsQuickAction ?? false;

                // && binds tighter than ||, so the result is (not a quick action AND edit mode AND
                // deleteable) OR (in a flow AND the current flow page has a BackAction). The flow
                // branch ignores the quick-action check, e.g. a quick action in a flow with a
                // BackAction still shows the button.
                var result = !isQuickAction && (LayoutMode == SFLayoutMode.LayoutModeEdit && ((IObjectDataModel)SuperModel.DetailPVM).IsDeleteable)
                            || (InFlowContext && PulsarFlowBackgroundPage.CurrentInstance?.BackAction != null);
                return result;
            }
            //we need this property to be mutable, but we don't need to actually store any information, so this is just a filler for the bindings that need both sides of it
            set { }
        }


        public Color DeleteButtonTextColor
        {
            // In a flow the delete slot becomes a Back button, so it takes the link colour instead
            // of the cancel colour.
            get => InFlowContext ? PulsarStyle.LinkColor : PulsarStyle.CancelTextColor;

            //we need this to be mutable, but the line always overrides anything you try to set.
            set { }
        }


        public string DeleteButtonTitle
        {
            get => InFlowContext ? "Back" : AppResources.Delete;
            //we need this to be mutable, but the line always overrides anything you try to set.
            set { }
        }

        public bool ShowHomeButton
        {
            get => (bool)GetValue(ShowHomeButtonProperty);
            set => SetValue(ShowHomeButtonProperty, value);
        }

        public string SaveButtonTitle
        {
            // In a flow the save button advances the flow, hence Next instead of Save.
            get => InFlowContext ? AppResources.Next : AppResources.Save;
            //we need this to be mutable, but the line always overrides anything you try to set.
            set { }
        }

        #endregion

        #endregion

        /// <summary>
        /// Rebuilds the related lists, keeping the previously selected list selected.
        /// </summary>
        public void RefreshRelatedLists()
        {
            // The whole collection is replaced by fresh view models. The old SelectedRelatedList
            // instance is captured next and matched by ObjectType, because it is not an element of
            // the new collection.
            RelatedLists = CreateRelatedLists();

            var previouslySelected = SelectedRelatedList;
            if (previouslySelected == null)
                return;

            // There is no break, so when several lists share an ObjectType the last match becomes
            // selected; with no match the old instance stays selected.
            foreach (var relatedList in RelatedLists)
            {
                if (relatedList.ObjectType == previouslySelected.ObjectType)
                    SelectedRelatedList = relatedList;
            }
        }

        /// <summary>
        /// Selects the related list with the given relationship name.
        /// </summary>
        public void SetSelectedRelatedList(string relationshipName)
        {
            // A null name is ignored. With no match the selection is unchanged, and with several
            // matches the last one wins.
            if (relationshipName == null)
                return;

            foreach (var relatedList in RelatedLists)
            {
                if (relatedList.SuperModel.Relationship == relationshipName)
                    SelectedRelatedList = relatedList;
            }
        }

        /// <summary>
        /// Flattens the detail page layout into FieldCache, building the row shape per device idiom
        /// and layout mode as described on the field. Recurrence fields are filtered through
        /// ShouldSkipRecurrence in the phone and display branches.
        /// </summary>
        protected void CreateFieldCache()
        {
            ObjectDetailPageViewModel odpvm = (ObjectDetailPageViewModel)SuperModel.DetailPVM;

            if (odpvm.Layout == null)
            {
                return;
            }

            // Phones use the single-column shape regardless of layout mode.
            var compact = Xamarin.Forms.Device.Idiom == TargetIdiom.Phone;

            // Count Sections
            var sections = odpvm.HeadingStructs.Count;

            var allSectionsFields = new List<List<List<SFLayoutFieldInfo>>>();

            // numberOfRowsInSection already accounts for compact mode, so rows are walked as the
            // detail page reports them.
            for (int section = 0; section < sections; section++)
            {
                var sectionFields = new List<List<SFLayoutFieldInfo>>();

                // Count Rows (Note that numberOfRowsInSection already has compact logic curated)
                int numberOfRows = odpvm.numberOfRowsInSection(section);

                if (compact)
                {
                    // Each field becomes its own one-item row, with placeholders and hidden
                    // recurrence fields dropped; e.g. a layout row [A, placeholder] yields the
                    // single row [A].
                    for (int row = 0; row < numberOfRows; row++)
                    {
                        foreach (SFLayoutFieldInfo fieldInfo in odpvm.fieldsForSectionAndRow(section, row))
                        {
                            if (compact && fieldInfo.PlaceHolder)
                                continue;

                            if (ShouldSkipRecurrence(fieldInfo))
                                continue;

                            sectionFields.Add(new List<SFLayoutFieldInfo>() { fieldInfo });
                        }
                    }
                }
                else
                {
                    // In display mode on larger screens the layout's own row grouping is kept.
                    var ignoreCompactBecauseReadOnly = SuperModel.DetailPVM.LayoutMode == SFLayoutMode.LayoutModeDisplay;
                    if (ignoreCompactBecauseReadOnly)
                    {
                        // If we are in read only mode, we get all fields in a row
                        for (int row = 0; row < numberOfRows; row++)
                        {
                            var info = odpvm.fieldsForSectionAndRow(section, row);

                            var filteredInfo = new List<SFLayoutFieldInfo>();
                            foreach (var field in info)
                            {
                                if (ShouldSkipRecurrence(field))
                                    continue;

                                filteredInfo.Add(field);
                            }
                            sectionFields.Add(filteredInfo);
                        }
                    }

                    else
                    {
                        // In edit and create modes fields are regrouped by column. ItemIndex 0
                        // goes left, any other ItemIndex goes right, and the two lists are zipped;
                        // placeholders are kept and recurrence filtering is not applied in this
                        // branch.
                        var infos = odpvm.fieldsForSection(section);

                        var leftColumnFields = new List<SFLayoutFieldInfo>();
                        var rightColumnFields = new List<SFLayoutFieldInfo>();

                        foreach (var info in infos)
                        {
                            var appropriateList = info.ItemIndex == 0 ? leftColumnFields : rightColumnFields;
                            appropriateList.Add(info);
                        }

                        var numberOfLeftColumnFields = leftColumnFields.Count;
                        var numberOfRigthColumnFields = rightColumnFields.Count;
                        // Worked example: left [A, B, C] and right [D] give count 3 and the rows
                        // [A, D], [B], [C].
                        var count = System.Math.Max(numberOfLeftColumnFields, numberOfRigthColumnFields);

                        for (int i = 0; i < count; i++)
                        {
                            var oneFullRow = new List<SFLayoutFieldInfo>();
                            if (i < numberOfLeftColumnFields)
                                oneFullRow.Add(leftColumnFields[i]);
                            if (i < numberOfRigthColumnFields)
                                oneFullRow.Add(rightColumnFields[i]);

                            sectionFields.Add(oneFullRow);
                        }
                    }
                }

                allSectionsFields.Add(sectionFields);
            }
            // Assigned only once the whole grid is built, so FieldCache is never seen half-filled.
            FieldCache = allSectionsFields;
        }

        /// <summary>
        /// Returns true to hide a field. Only RecurrenceActivityId, IsRecurrence and IsRecurrence2
        /// are ever hidden; every other field, and any layout mode not listed, returns false.
        /// </summary>
        private bool ShouldSkipRecurrence (SFLayoutFieldInfo info)
        {
            if (info.Name == "RecurrenceActivityId" || info.Name == "IsRecurrence" || info.Name == "IsRecurrence2")
            {
                var mostCurrentRecurrenceActivityId = ((IObjectDataModel)SuperModel.DetailPVM).RawValueForFieldInMemoryExceptNumeric("RecurrenceActivityId");
                // True when the in-memory RecurrenceActivityId equals this record's own id.
                var isOmniReccurence = SuperModel.SObjectId == mostCurrentRecurrenceActivityId;

                switch (LayoutMode)
                {
                    // Create mode hides RecurrenceActivityId and shows IsRecurrence and
                    // IsRecurrence2.
                    case SFLayoutMode.LayoutModeCreate:
                        {
                            // We report that every other field is createable on the RecurrenceActivityId field. We have to hard code checks on it in create mode
                            if (info.Name == "RecurrenceActivityId")
                                return true;

                            if (info.Name == "IsRecurrence" || info.Name == "IsRecurrence2")
                                return false;

                            return true;
                        }
                    case SFLayoutMode.LayoutModeEdit:
                        {
                            // Edit mode: when the ids match, the IsRecurrence flags are shown and
                            // RecurrenceActivityId hidden; otherwise only RecurrenceActivityId is
                            // shown.
                            if (isOmniReccurence)
                            {
                                if (info.Name == "IsRecurrence" || info.Name == "IsRecurrence2")
                                    return false;
                            }
                            else
                            {
                                if (info.Name == "RecurrenceActivityId")
                                    return false;
                            }

                            return true;
                        }
                    case SFLayoutMode.LayoutModeDisplay:
                        {
                            // Display mode gives the same outcome as edit mode, expressed as hide
                            // rules: the ids match hides RecurrenceActivityId, a mismatch hides
                            // the IsRecurrence flags.
                            if (info.Name == "RecurrenceActivityId")
                                if (isOmniReccurence)
                                    return true;

                            if (info.Name == "IsRecurrence" || info.Name == "IsRecurrence2")
                                if (!isOmniReccurence)
                                    return true;

                            return false;
                        }
                }
            }
            return false;
        }

        public int NumberOfRowsInSection(int section)
        {
            // No bounds or null checks: section must be below the section count at build time, and
            // FieldCache must have been built.
            return this.FieldCache[section].Count;
        }

        public List<SFLayoutFieldInfo> FieldsForSection(int section, int rowIndex)
        {
            return this.FieldCache[section][rowIndex];
        }

        /// <summary>
        /// Returns the title to display in the header section, based on the organization's setting.
        /// </summary>
        /// <returns></returns>
        public string[] GenerateObjectDetails()
        {
            // Header lines come from the compact layout for this record type. Entry 0 is skipped
            // because GetPrimaryDisplayField uses it, and at most four non-empty formatted values
            // are collected; when the compact layout is unavailable a list view is used instead.
            var sfSub = App.currentSession.SfSub;
            var error = new ErrorContainer();
            var compactLayoutStrings = new StringList();
            

            var odpvm = SuperModel.DetailPVM as ObjectDetailPageViewModel;
            // Null object and record type values are passed as empty strings here, unlike
            // GetPrimaryDisplayField, which passes them unchanged.
            var r = sfSub.getCompactLayoutFieldList(error, odpvm.SObjectType ?? "", odpvm.RecordTypeId ?? "", compactLayoutStrings);
         
            // Count > 1 is needed because index 0 is the primary field; a compact layout with only
            // that field falls through to the list view path.
            if (r == (int)DbResult_t.DB_RESULT_OK && compactLayoutStrings.Count > 1)
            {
                StringList fieldValues = new StringList();
                var subtractFromField = 4;
                for (int i = 1; i < compactLayoutStrings.Count; i++)
                {
                    var field = compactLayoutStrings[i];
                    var mydisplay = odpvm.FormattedValueForFieldInMemory(field);
                    if (!string.IsNullOrEmpty(mydisplay))
                    {
                        fieldValues.Add(mydisplay);
                        // Stops at four values; e.g. fields [Name, Phone, Email, City, State, Zip]
                        // with an empty Email yield Phone, City, State, Zip.
                        if (fieldValues.Count >= subtractFromField)
                            break;
                    }
                }
                var displayFieldValues = new string[fieldValues.Count];
                fieldValues.CopyTo(displayFieldValues);
                return displayFieldValues;
            }
            // Fallback: up to three values from the named local list view. Empty field names,
            // empty values and values equal to ObjectTitle are skipped, and the array has a fixed
            // length of three, so unfilled slots stay null.
            var mylistViewFields = sfSub.getListViewFieldList(SuperModel.SObjectType, "GarnoviaLocalListView");
            var myDisplayFields = new string[3];
            int k = 0;
            foreach (var field in mylistViewFields)
            {
                if (field.Length == 0)  continue;
                
                var myvalue = odpvm.FormattedValueForFieldInMemory(field);
                if (myvalue.Length > 0 && myvalue != this.ObjectTitle)
                {
                    myDisplayFields[k++] = myvalue;
                }
                // k is already incremented, so the loop stops right after the third value is
                // stored.
                if (k > 2)
                    break;
            }
            return myDisplayFields;
        }

        /// <summary>
        /// Returns the primary display field, which is the primary display field.
        /// </summary>
        /// <returns></returns>
        private string GetPrimaryDisplayField()
        {
            // Recomputed on every read of PrimaryDisplayField, which queries the compact layout
            // each time.
            var sfSub = App.currentSession.SfSub;
            var error = new ErrorContainer();
            var compactLayoutStrings = new StringList();
            var odpvm = SuperModel.DetailPVM as ObjectDetailPageViewModel;
            var r = sfSub.getCompactLayoutFieldList(error, odpvm.SObjectType, odpvm.RecordTypeId, compactLayoutStrings);

            if (r == (int)DbResult_t.DB_RESULT_OK && compactLayoutStrings.Count > 0)
            {
                // We want the primary display field (first in the compact layout), which we already computed here.
                var field = compactLayoutStrings[0];
                // May return an empty string when the primary field has no value; ObjectTitle is
                // used only when the lookup fails or returns no fields.
                var display = odpvm.FormattedValueForFieldInMemory(field);
                return display;
            }

            // if nothing is found, return the object title
            return this.ObjectTitle;
        }

        private ObservableCollection<RelatedListViewModel> CreateRelatedLists()
        {
            var lists = SuperModel.RelatedLists;
            var vms = new ObservableCollection<RelatedListViewModel>();
            // The explicit loop variable type casts each element of SuperModel.RelatedLists to
            // RelatedListPageViewModel.
            foreach (RelatedListPageViewModel item in lists)
            {
                RelatedListViewModel viewModel = new RelatedListViewModel(item);
                // The three subscriptions route a list's show, hide and row-selection events into
                // this view model's handlers.
                viewModel.HideRelatedListEvent += HideRelatedListHandler;
                viewModel.ShowRelatedListEvent += ShowRelatedListHandler;
                viewModel.RelatedObjectSelectedEvent += RelatedObjectSelectedHandler;
                vms.Add(viewModel);
            }
            return vms;
        }

        /// <summary>
        /// The candidate list holds only "Attachment". A type is returned when it has object info,
        /// is allowed by the activity list setting (or that setting is absent), is creatable and
        /// not denied by settings, and has a parent relationship to this record's type.
        /// </summary>
        public List<string> StandardCreatableItems()
        {
            var objectDetailViewModel = SuperModel.DetailPVM as ObjectDetailPageViewModel;

            // other objects we may be able to create from the activity button
            List<string> allRelevantCreatableActivityTypes = new List<string>()
            {
                "Attachment"
            };

            // validate that we have accessibility to these objects, and then store them in this map object so we get the
            // sfobject info
            Dictionary<string, SFObjectInfo> createableActivityTypes = new Dictionary<string, SFObjectInfo>();
            foreach (string objectType in allRelevantCreatableActivityTypes)
            {
                // Types without object info are dropped before any permission check.
                if (SFObjectInfo.GetSFObjectInfo(objectType, out SFObjectInfo objInfo))
                {
                    createableActivityTypes.Add(objectType, objInfo);
                }
            }

            List<string> creatableElements = new List<string>();

            // using the object key, validate that it is accessible (createable) in settings and user perms
            // and that it doesnt have a hide create setting
            foreach (var kvp in createableActivityTypes)
            {
                var objInfo = kvp.Value;
                var objKey = kvp.Key;

                // allowed when listed in the activity list setting, or when that setting is not found
                bool isActivityObjectAllowed = Setting.Instance.IsItemInSetting(objKey, Setting.kPulsarSettingActivityListItems, out bool settingFound);
                // Worked case: with no activity list setting, settingFound is false, so the type
                // is allowed at this step.
                isActivityObjectAllowed = isActivityObjectAllowed || !settingFound;

                bool isCreateable = objInfo.isCreateable();
                isCreateable = isCreateable && !Setting.Instance.DenyObjectCreate(objKey);

                isActivityObjectAllowed = isActivityObjectAllowed && SFDCUtil.checkParentRelationshipExistsForActivity(objKey, objectDetailViewModel.SObjectType);

                if (isCreateable && isActivityObjectAllowed)
                {
                    creatableElements.Add(objKey);
                }
            }

            return creatableElements;
        }

        /// <summary>
        /// A new Command is created on every read; executing it runs the pull-to-refresh path with
        /// the spinner shown.
        /// </summary>
        public ICommand RefreshCommand => new Command(async () => { await HandlePullToRefreshAsync(); });

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        /// <summary>
        /// Flow: show the spinner, sync this single record, reload detail data once the sync task
        /// finishes, hide the spinner, then tell component views and the header to re-read.
        /// </summary>
        public async Task HandlePullToRefreshAsync(bool showRefresh = true)
        {
            if (showRefresh)
            {
                IsRefreshing = true;
            }

            SyncArgs args = new SyncArgs();
            args.initializeForSingleObjectSync();
            args.rootObjectId = SuperModel.SObjectId;

            // ContinueWith produces a Task of Task; Unwrap makes the await cover LoadSObjectData
            // as well. The continuation runs however the sync task ends, and the awaiter is
            // disposed only after both steps complete.
            using (var awaiter = new SyncAwaiter(null, args))
            await awaiter.Task.ContinueWith ( async arg => await DetailViewModel.LoadSObjectData()).Unwrap();

            if (showRefresh)
            {
                IsRefreshing = false;
            }

            // An empty set is passed; RefreshFields warns that handlers must not depend on these
            // arguments.
            OnRefreshFields(new HashSet<string>(), new EventArgs());
            var odpvm = SuperModel.DetailPVM as ObjectDetailPageViewModel;
            odpvm.UpdatePageTitle();
            ObjectTitle = odpvm.NavTitle;
            // Raised explicitly so bindings refresh even when the title text is unchanged;
            // PrimaryDisplayField is computed, so it only updates on this notification.
            OnPropertyChanged(nameof(ObjectTitle));
            OnPropertyChanged(nameof(PrimaryDisplayField));
        }

        private void RefreshFields(HashSet<string> fieldsToRefresh, EventArgs e)
        {
            // This communicates to the SObjectComponent views that data has changed; it must re-evaluate.
            // NOTE: This call is purely a trigger to mark things as dirty. Do not attempt to put logic in here that depends on the passed in event args.
            OnRefreshFields(fieldsToRefresh, e);
        }

        /// <summary>
        /// On tapping the Lightning Action Menu, we want to compute all menu items, indepedent of type.
        /// </summary>
        /// <value>The lightning action objects.</value>
        private List<Dictionary<string, string>> _lightningMenuItems = null;
        private bool _isRefreshing;

        /// <summary>
        /// Cached after the first fetch and never invalidated here; a null result leaves the cache
        /// null, so the next call fetches again.
        /// </summary>
        public async Task<List<Dictionary<string, string>>> LightningMenuItems()
        {
            if (_lightningMenuItems == null)
            {
                var items = await SFSubUtilLocator.SubUtil.GetLightningActionList(ObjectModel?.SObjectType, ObjectModel?.SObjectId, ObjectModel?.RecordTypeId);
                _lightningMenuItems = items;
            }

            return _lightningMenuItems;
        }

        /// <summary>
        /// Action menu clicked; find and run the actions based on the selection item.
        /// Currently four types are supported: Flashable, Salesforce QuickActions, and Flows, and Custom.
        /// </summary>
        /// <param name="index">The selected index</param>
        public async Task ExecuteLightningMenuAction(int index)
        {
            // Menu items whose type equals this platform name are treated as URL items.
            string platform = DeviceUtil.Platform(false);

            var menuItems = await LightningMenuItems();

            // index must be within the list; a null list or a null entry ends the method quietly.
            var menuItem = menuItems?[index];

            if (menuItem == null)
                return;

            // Dispatch relies on the "type" key being present. QuickAction, Flow, this platform's
            // name and Custom are handled; any other type does nothing.
            if (menuItem["type"].Equals("QuickAction"))
            {
                QuickActionUtil.ExecuteQuickAction(menuItem["value"], menuItem["contextId"]);
            }
            else if (menuItem["type"].Equals("Flow"))
            {
                PulsarAppUtil.ExecuteFlow(menuItem["value"], null, menuItem["label"], menuItem["name"],
                      App.currentSession.sessionDetails.UserId, menuItem["contextId"], null, new StringStringDict());
            }
            else if (menuItem["type"].Equals(platform))
            {
                if (menuItem.TryGetValue("value", out string urlString))
                {
                    // The check is case-insensitive through ToLower. Only http: links go to the
                    // external handler, and nothing happens if none is registered; all other URLs
                    // open in the in-app WebPage.
                    if (urlString.ToLower().StartsWith("http:"))
                    {//use open in browser to force http URLs out to an external browser, since they don't work in the web view
                        log.Warn("FORCING url " + urlString + " to launch in external browser because it's HTTP!");

                        IExternalUrlHandler externalUrlHandler = DependencyService.Get<IExternalUrlHandler>();

                        if (externalUrlHandler != null)
                        {
                            externalUrlHandler.LaunchUrl(urlString);
                        }
                    }
                    else
                    {
                        // The navigation is posted to the main thread and not awaited, so this
                        // method can return before the page is pushed.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            WebPage flashController = new WebPage(urlString);

                            await Navigation.LUNavigation.PushAsync(flashController);
                        });
                    }
                }
            }

            else if (menuItem["type"].Equals("Custom"))
            {
                // This requires a little more setup because we support both salesforce and flashable documents.
                // We need the type of document we are dealing with, the id of the document, and the index.
                // We also need to pass along the object ID and type as well.
                string documentId = menuItem?["documentId"];
                string documentTitle = menuItem?["label"];
                // The id is converted to its 18-character form before the emptiness check, and
                // DocumentUtil then normalises it again by ref and supplies the index.
                documentId = SFDCUtil.convert15CharTo18CharId(documentId);
                string contextId = menuItem?["contextId"];
                string objectType = menuItem?["objectType"];

                var parameters = parametersForObjectTypeAndId(objectType, contextId);

                // Now we just build the action to the detail page view model
                if (!string.IsNullOrEmpty(documentId))
                {
                    DocumentUtil.GetDocument18IdAndIndexAndTitle(ref documentId, out int value, out string title);
                    var flashAction = new DocumentButtonAction(documentTitle, documentId, value);
                    OnLaunchDocumentEvent(flashAction, parameters, new EventArgs());
                }
            }
        }

        private Dictionary<string, string> parametersForObjectTypeAndId(string objectType, string id)
        {
            // Always carries objectType and id. For ServiceAppointment, parentId and parentType
            // are added only when both fields are read; && short-circuits, so ParentRecordType is
            // not read when ParentRecordId is missing.
            var parameters = new Dictionary<string, string>
            {
                {"objectType", objectType},
                {"id", id}
            };

            //special cases
            if (objectType == "ServiceAppointment")
            {
                // add ParentRecordType (work order, illness, leave policy)

                var objectData = SFObjectDataUtil.ObjectDataForId(id);
                string parentId = null;
                string parentType = null;

                if (objectData.getField("ParentRecordId", out parentId)
                        && objectData.getField("ParentRecordType", out parentType))
                {
                    parameters["parentId"] = parentId;
                    parameters["parentType"] = parentType;
                }
            }

            return parameters;
        }

        protected void ShowRelatedListHandler(object sender, EventArgs e)
        {
            IsShowingRelatedList = true;
            // Precondition: sender must be a RelatedListViewModel, otherwise the next line throws
            // on null.
            CurrentRelatedlistViewModel = sender as RelatedListViewModel;
            CurrentRelatedlistViewModel.ParentView = this;
            // Pull-to-refresh moves to the open list: the list gets the setting's value and the
            // detail view's own flag is turned off.
            CurrentRelatedlistViewModel.EnablePullToRefresh = SettingAllowsForPullToRefresh();
            EnablePullToRefresh = false;

            // Refresh the bottom toolbar (page track) to make sure it displays correctly,
            // after the current related list data source changed.
            OnRefreshBottomToolbar(e);
        }

        protected void HideRelatedListHandler(object sender, EventArgs e)
        {
            IsShowingRelatedList = false;
            CurrentRelatedlistViewModel = null;
            // Gives pull-to-refresh back to the detail view; the getter still applies the
            // per-object setting.
            EnablePullToRefresh = true;

            // Update bottom toolbar (page track) every time tapping the detail tab
            // Or it will always display the old data
            OnRefreshBottomToolbar(e);
        }

        /// <summary>
        /// This is the event triggered every time a related object is tapped 
        /// inside a related list table. This function won't allow touches to a row when in
        /// RelatedAltAction mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void RelatedObjectSelectedHandler(object sender, SelectedItemChangedEventArgs e)
        {
            // Null selections, such as a deselect, are ignored, and while alternate-action mode is
            // on, row taps are not forwarded.
            if (e.SelectedItem == null)
            {
                return;
            }
            if (IsRelatedAltActionEnabled)
            {
                return;
            }

            // The related list view model is supposed to manage selecting/clearing
            // items, as well as RA mode, but this block is after that happens.
            // Let the list view model manage that, and just fall through below.
                
            OnRelatedObjectSelected(e);            
        }
    }
}
