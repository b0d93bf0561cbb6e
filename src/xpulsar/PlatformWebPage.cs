/*
 * Hosts a hybrid web view whose source and JavaScript bridge come from an injected view model. It
 * adds browser-style back, forward and reload buttons to a top toolbar and, when the page acts as
 * home page, a bottom toolbar and an app and tab picker. The first OnAppearing draws the layout,
 * clears the web view cache, loads the source from the view model, sets up the bridge for HTML
 * content, and only then assigns the source. Each navigation shows or hides the top toolbar and
 * its arrow and reload items based on flags in the URL query. Toolbar actions run under the page
 * lock and, on a non-home page with a leave-page message set, ask the user to confirm first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using xpulsar.OnlineStatus;
using xpulsar.Util;
using Xamarin.Forms;
using xpulsar.UIHelpers;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using xpulsar.Windows.Shared;

namespace xpulsar
{
    using Resources;

    public class PlatformWebPage: LUContentPage, IHomePage, IPopupList, IMessageObserver {
        /// <summary>
        /// Arrow and reload glyphs shown as toolbar button text.
        /// </summary>
        private const Char WEB_BACK_CHAR = '⇦';
        private const Char WEB_FWD_CHAR = '⇨';
        private const Char WEB_RELOAD_CHAR = '↻';
        private IPlatformWebViewModel _viewModel;
        private HybridWebView _webview;
        /// <summary>
        /// Set only by initialize; OnAppearing checks it so drawing and loading happen only until
        /// initialization has completed.
        /// </summary>
        private bool _initialized = false;

        private string _leavePageConfirmationMessage = "";
        /// <summary>
        /// Assigned when the top toolbar is built; the view model's close event runs it on the main
        /// thread, with the same confirmation as the Done button.
        /// </summary>
        public Action DoneAction;
        
        public LUPopupBackground PopupBackground { get; private set; }


        public bool IsHomePage {get;set;}
        
        public OnlineStatusButton OnlineStatusButton {get; private set;}
        private View BottomToolbar {get;set;}

        public bool FirstLaunch {
            get;set;
        }
        /// <summary>
        /// For example, with IsHomePage false and a message of "Unsaved changes", this is true; on
        /// the home page it is always false.
        /// </summary>
        public bool WaitBeforeLeavingPage => !IsHomePage && _leavePageConfirmationMessage.Length > 0;
        public string LeavePageConfirmationMessage {
            get { return _leavePageConfirmationMessage; }
            set
            {
                // Null is stored as an empty string so the Length check above never sees null.
                // This setter only turns the back-button confirmation on; an empty value leaves
                // earlier WaitForBackButton and BackButtonConfirmationMessage values as they were.
                _leavePageConfirmationMessage = value != null ? value : "";
                if(WaitBeforeLeavingPage) {
                    WaitForBackButton = true;
                    BackButtonConfirmationMessage = _leavePageConfirmationMessage;
                }
            }
        }

        public IHomePageViewModel HomePageModel {
            get;internal set;
        }

        public bool IsStandardHome => false;
        public EventHandler AppButton_Clicked { get; private set; }

        /// <summary>
        /// The close handler's removal is registered with the view model's own disposables, and the
        /// view model is registered with this page, which ties unsubscribing to the view model's
        /// disposal.
        /// </summary>
        public PlatformWebPage(IPlatformWebViewModel viewModel): base(showTopToolbar: false)
        {
            this._viewModel = viewModel;
            ErrorUtil.LUAssert(this._viewModel != null, "Assertion failure");
            this.AppButton_Clicked = _appPickerButton_Clicked;
            this._viewModel.CloseWebPageEvent += CloseWebViewEvent;
            this._viewModel.AddDisposable(() => {
                this._viewModel.CloseWebPageEvent -= CloseWebViewEvent;
            });
            this.AddDisposable(this._viewModel);
        }

        /// <summary>
        /// The null check lets a second call skip web view cleanup, since the first call clears the
        /// layout and drops the reference.
        /// </summary>
        public override void ManagedDispose()
        {
            base.ManagedDispose();
            if (this._webview != null) {
                this._webview.Cleanup();
                this.MainLayout.Children.Clear();
                this._webview = null;
            }
        }

        /// <summary>
        /// An async void event handler that marshals DoneAction onto the main thread.
        /// </summary>
        async void CloseWebViewEvent(object sender,EventArgs e) 
        {
            await  Hlp.MainThreadActionAsync(DoneAction);
        }

        /// <summary>
        /// On the home page the back button does nothing and returns a completed task.
        /// </summary>
        protected override Task BackButtonAction()
        {
            if (IsHomePage) {
                return Task.FromResult(0);
            }
            return base.BackButtonAction();
        }

        /// <summary>
        /// The web view and its Navigating handler are created once, but the view is added to
        /// MainLayout on every call.
        /// </summary>
        protected async override Task DrawLayout()
        {
            await base.DrawLayout();
            if (this._webview == null) {
                _webview = new HybridWebView(this._viewModel.Serializer) {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // On each navigation the toolbar is first made visible with its navigation items
                // shown, then hidden for the home page or when the query contains
                // hideNavigationBar=true. For example, a query of ?hideNavigation=true on a
                // non-home page keeps the toolbar but hides the arrows and reload.
                _webview.Navigating += (object sender , EventArgs<Uri> args) => {
                    if (this.TopToolbar != null) { 
                       
                        if(this.TopToolbar is TopToolbar) {
                            ShowNavigationComponents();
                        }
                        this.TopToolbar.IsVisible = true;
                        var url = args.Arg;
                        if (IsHomePage) {
                            this.TopToolbar.IsVisible = false;
                        }

                        if (url.Query.Contains("hideNavigationBar=true"))
                        {
                            this.TopToolbar.IsVisible = false;
                        }
                        else if(this.TopToolbar is TopToolbar && url.Query.Contains("hideNavigation=true")) {
                            HideNavigationComponents();
                        }

                       

                    }
                };
            }
            this.MainLayout.Children.Add(_webview);
            // The bottom toolbar and its online status button are created once and reused on later
            // calls.
            if (IsHomePage) {
                this.TopToolbar.IsVisible = false;
                if (OnlineStatusButton == null) {
                    ErrorUtil.LUAssert(this.BottomToolbar == null, "Assertion failure");
                    this.BottomToolbar = this.CreateBottomToolbar(out var onlineStatusButton);
                    ErrorUtil.LUAssert(onlineStatusButton != null, "Assertion failure");
                    OnlineStatusButton = onlineStatusButton;
                }
                this.MainLayout.Children.Add(this.BottomToolbar);
            }
        }

        /// <summary>
        /// ShowAppsMenu returns the chosen app's label and name; the picklist page for its tabs is
        /// built and shown as a popup on the main thread.
        /// </summary>
        private void _appPickerButton_Clicked(object sender, EventArgs e)
        {

                this.ShowAppsMenu((string applabel, string appname) => {
                    // A null item only closes the popup; a selected item is turned into a TabItem
                    // and handled on the main thread, and the popup is closed as well.
                    void handlerForPicklistSelection(IDictionary<string, string> item)
                    {
                        if (item != null)
                        {
                            var chosenTab = TabItem.TabItemFromDictionary(item);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await tabSelectedAction(chosenTab);
                            });
                        }
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            HidePopup();
                        });
                    }
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var picklistPage = await this.PicklistPageForTabSelection(applabel, appname, handlerForPicklistSelection);
                        await ShowPopup(picklistPage);
                    });
                });


        }

        private List<TabItem> GetTabList(string appName = null){
            return HomePageModel.GetAppTabs(appName);
        }

        /// <summary>
        /// Task.Run unwraps the inner task, so the caller awaits the finished page. The item list
        /// is built off the main thread, but the page itself is created on the main thread and
        /// handed back through the TaskCompletionSource.
        /// </summary>
        public Task<PicklistPage> PicklistPageForTabSelection(string appLabel, string appName, Action<IDictionary<string, string>> selectionAction)
        {
            return Task.Run(() => {
                var vm = new ImagePicklistPageViewModel();
                vm.NavTitle = appLabel ?? "";
                vm.ItemName = "labelText";
                vm.ColorKey = "backgroundColor";
                vm.ImageKey = "imagePath";
                vm.StandardIconKey = "sobjectType";
                var tabItems = new List<IDictionary<string,string>>();
                var tabList = this.HomePageModel.GetAppTabs(appName);
                foreach(var ti in tabList) {
                    // Tabs with no label and document tabs are left out of the picklist.
                    if (string.IsNullOrEmpty(ti.labelText) || ti.IsDocument()) {
                        continue;
                    }
                    var item = ti.toPicklistDictionary();
                    tabItems.Add(item);
                }
                vm.Items = tabItems;
                // Cancelling only closes the popup; selection is passed through to the caller's
                // action.
                vm.cancelAction = () => {
                    HidePopup();
                };
                vm.selectedPicklistItem = selectionAction;
                TaskCompletionSource<PicklistPage> tcs = new TaskCompletionSource<PicklistPage>();
                Device.BeginInvokeOnMainThread(() => {
                    var imagePickList = new ImagePicklistPage(vm, animated: false);
                    tcs.SetResult(imagePickList);
                });
                return tcs.Task;
            });
        }

        /// <summary>
        /// Runs under the page lock; if the access check returns true, nothing else happens, and a
        /// tab that NonDocumentTabSelected does not handle shows an alert.
        /// </summary>
        private async Task tabSelectedAction(TabItem ti)
        {
            await this.AcquireLockAsync(async () => {
                if (await this.CheckAccessAndMaybeLogout())
                {
                    return;
                }
                var handled = await this.NonDocumentTabSelected(ti);
                if (!handled)
                {
                    var title = global::Resources.AppResources.HomePage_tabButton_Clicked_Tab_Action_Unrecognized;
                    var message = global::Resources.AppResources.HomePage_tabButton_Clicked_This_tab_cannot_be_accessed_within_Pulsar_at_this_time;
                    await this.DisplayAlert(title,message , global::Resources.AppResources.OK);
                }
            });
        }

        /// <summary>
        /// The cache is cleared before loading, and the source is assigned only after initialize
        /// has run.
        /// </summary>
        protected override async void OnAppearing()
        {

            base.OnAppearing();
            if (!_initialized) {
                await DrawLayout();
                var webviewService = DependencyService.Get<IWebViewService>();
                await webviewService.ClearWebViewCache();
                var src = await this._viewModel.Load();
                await initialize();
                _webview.Source = src;
            }

            // The home page asserts the view model needs no cleanup before running the shared home
            // page appearance logic.
            if (IsHomePage) {
                ErrorUtil.LUAssert(!_viewModel.CleanupNeeded, "Assertion failure");
                var resetApp = await this.OnAppearingCommon();
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleanup runs on every disappearance, not only when the page is closed.
            _viewModel.Cleanup();
            if (this.IsHomePage)
            {
                HomePageExtension.OnDisappearingCommon(this);
            }
        }

        /// <summary>
        /// The bridge is set up only for HTML content, but the flag is set in either case.
        /// </summary>
        private async Task initialize()
        {
            if (_viewModel.IsHTML)
            {
                await _viewModel.InitializeBridge(_webview);
            }
            _initialized = true;
        }

        /// <summary>
        /// HTML content is reloaded inside the page through JavaScript; other content is loaded
        /// again from the view model and reassigned.
        /// </summary>
        private async void RefreshButton_Clicked(object sender, EventArgs e){

            if (_viewModel.IsHTML)
            {
                _webview.InjectJavaScript("window.location.reload();");
            }
            else
            {
                var src = await this._viewModel.Load();
                if (!_initialized)
                {
                    await initialize();
                }
                _webview.Source = src;
            }
        }

        /// <summary>
        /// Both methods need GetTopToolbar to have run first, since it assigns these three items.
        /// </summary>
        public void HideNavigationComponents() {
            LeftArrowItem.View.IsVisible = false;
            RightArrowItem.View.IsVisible = false;
            RefreshItem.View.IsVisible = false;
        }

        public void ShowNavigationComponents() {
            LeftArrowItem.View.IsVisible = true;
            RightArrowItem.View.IsVisible = true;
            RefreshItem.View.IsVisible = true;
        }

        private ToolbarActionItem LeftArrowItem;
        private ToolbarActionItem RightArrowItem;
        private ToolbarActionItem RefreshItem;

        protected override View GetTopToolbar() {

            // Wraps each toolbar task under the page lock; when WaitBeforeLeavingPage holds, the
            // task runs only if the user confirms.
            Action<Func<Task>> confirmWrapperAction = async (Func<Task> toolbarTask) => {
                await this.AcquireLockAsync(async () => {
                    if (WaitBeforeLeavingPage && LeavePageConfirmationMessage != null) {
                        var confirmed = await ErrorUtil.ShowConfirmAsync(AppResources.Continue + "?", LeavePageConfirmationMessage, AppResources.Yes + " - " + AppResources.Continue, AppResources.No + " - " + AppResources.Cancel);
                        if (confirmed) {
                            await toolbarTask();
                        }
                    }
                    else {
                        await toolbarTask();
                    }
                });
            };

            DoneAction = () => {
                confirmWrapperAction(BackButtonActionNoLockout);
            };

            

            bool hideDoneButton = false;
            // Defaults to false; when the setting is true, no Done handler is passed to the
            // toolbar, although DoneAction is still set for the close event.
            Setting.Instance.GetBoolSetting(Setting.kPulsarSettingDocsHideDoneButton, ref hideDoneButton);
            var toolbar = new TopToolbar(this, Title ?? "", hideDoneButton ? null : DoneAction, new LabelTextFamily(AppResources.Done, Setting.Instance.FontFamilyRegular), iconsFont: null, iconsFontSize: null);

            var left = toolbar.LeftActions;


            // Back and forward move through the web view's own history via injected JavaScript.
            left.Add(new ToolbarActionItem(this, new LabelTextFamily($"{WEB_BACK_CHAR}", Setting.Instance.FontFamilyRegular), null,() =>{
                confirmWrapperAction(async () => {
                    _webview.InjectJavaScript("window.history.back();");
                    await Task.CompletedTask;
                });
            }){
                UseButton = true,
                FontSize = Setting.Instance.toolbarIconSize + 10,
                AutomationId = "Button_WebBack"});

            // Last() picks up the item just added, so the field refers to this arrow.
            LeftArrowItem = left.Last();
            left.Add(new ToolbarActionItem(this, new LabelTextFamily($"{WEB_FWD_CHAR}", Setting.Instance.FontFamilyRegular), null, () =>{
                confirmWrapperAction(async () => {
                    _webview.InjectJavaScript("window.history.forward();");
                    await Task.CompletedTask;
                });
            }){
                    UseButton = true,
                    FontSize = Setting.Instance.toolbarIconSize + 10,
                    AutomationId = "Button_WebForward"});

            RightArrowItem = left.Last();

            toolbar.LeftActions = left;

            var right = toolbar.RightActions;
            // The right actions are cleared so reload is the only right-side item.
            right.Clear();

            right.Add(new ToolbarActionItem(this, new LabelTextFamily($"{WEB_RELOAD_CHAR}", Setting.Instance.FontFamilyRegular), null, () => {
                confirmWrapperAction(async () => {
                    RefreshButton_Clicked(null, null);
                    await Task.CompletedTask;
                });
            }){
                UseButton = true,
                FontSize = Setting.Instance.toolbarIconSize + 10,
                AutomationId = "Button_Refresh"});

            RefreshItem = right.Last();
            toolbar.RightActions = right;

            return toolbar;
        }

        /// <summary>
        /// Satisfies IPopupList's Height with the page's own height.
        /// </summary>
        double IPopupList.Height => base.Height;
    }
}
