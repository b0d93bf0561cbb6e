using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
#if !__IOS__
using D = System.Diagnostics.Debug;
#endif
using xpulsar.CustomRenderedControls;
using xpulsar.DependencyServices;
using xpulsar.Models;
using xpulsar.Util;
using xpulsar.Views.Controls;
using xpulsar.Navigation;
using static xpulsar.Util.ErrorUtil;
using LUNavigation = xpulsar.Navigation.LUNavigation;

namespace xpulsar
{
    public class LUContentPage : ContentPage, IMessageObserver, ILockout, ICoalesceSizeAllocated, LUDisposable, IDisposable
    {
        public event EventHandler<PageOrientationEventArgs> OnOrientationChanged;
        public bool IsModal { get; set; }
        public bool ShowHomeButton { get; set; }
        private bool _showTopToolbar = true;
        private View _topToolbar;
        public View TopToolbar
        {
            get
            {
                if (_topToolbar == null)
                {
                    _topToolbar = GetTopToolbar();
                }

                return _topToolbar;
            }
        }
        public double PageWidth { get; private set; }
        public double PageHeight { get; private set; }

        public bool WaitForBackButton { get; set; }
        public String BackButtonConfirmationMessage { get; set; }

        private static Object _deletedObjectLock = new Object();
        private static HashSet<String> _deletedObjectIdSet = new HashSet<String>();

        public AbsoluteLayout AbLayout { get; private set; }
        public StackLayout MainLayout { get; private set; }
        public LUActivityPopup ActivityPopup { get; set; }
        public PopupLayout PopupList { get; set; }
        protected LUPopupBackground PopupBackground { get; private set; }

        private SyncProgressView SyncProgressView { get; set; }

        protected IDeviceOrientation DeviceOrientationImpl = DependencyService.Get<IDeviceOrientation>();

        public LUContentPage(bool showTopToolbar = true, bool showHomeButton = true)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.WaitForBackButton = false;
            this.BackButtonConfirmationMessage = global::Resources.AppResources.LUContentPage_LUContentPage_If_you_leave_this_page_any_unsaved_data_will_be_lost;
            this.ShowHomeButton = showHomeButton;
            this.PageWidth = -1;
            this.PageHeight = -1;
            this.IsModal = false;

            MainLayout = new StackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Setting.Instance.MainBackgroundColor, Spacing = 0 };
            _showTopToolbar = showTopToolbar;

            AbLayout = new AbsoluteLayout { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
            AbsoluteLayout.SetLayoutFlags(MainLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(MainLayout, new Rectangle(0, 0, 1, 1));
            AbLayout.Children.Add(MainLayout);

            // popup background 
            PopupBackground = new LUPopupBackground(this, AbLayout, HidePopup);

            // popup layout
            PopupList = new PopupLayout { Content = AbLayout };

            // make popuplayout main view of page
            Content = PopupList;

            // activity popup
            ActivityPopup = new LUActivityPopup(this, PopupList.ContentLayout);

            //sync in progress
            CreateSyncProgressView();

        }
        ~LUContentPage()
        {
            this.Dispose(false);
        }
        public virtual void Dispose()
        {
            this.Dispose(true);
        }
        public virtual void ManagedDispose()
        {
            this.UnsubscribeAll<UserSession>();
        }

        #region LUDisposable Handling
        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }
        #endregion LUDisposable Handling

        protected override void OnAppearing()
        {
            base.OnAppearing();
            log.Debug("ENTERED " + this.GetType().Name + ": " + CallerName());
            
            if (DeviceOrientationImpl.GetSupportedOrientations() != App.SupportedOrientation)
            {
                DeviceOrientationImpl.SetSupportedOrientations(App.SupportedOrientation);
            }
        }

        #region CoalesceSizeAllocated Handling
        public Size PageSize { get; set; }
        public bool SizeChangeRequested { get; set; }
        public bool SizeChangeTimerActive { get; set; }
        public object SizeLock { get; set; }
        public virtual bool TriggerActionOnWidthChanged => true;
        public virtual bool TriggerActionOnHeightChanged => true;

        public virtual async Task OnSizeAllocatedCoalesced(int width, int height)
        {

            await Task.FromResult<int>(0);

        }
        #endregion CoalesceSizeAllocated Handling




        protected sealed override async void OnSizeAllocated(double width, double height)
        {

            if (PageWidth != width || PageHeight != height)
            {
                base.OnSizeAllocated(width, height);

                double previousPageWidth = this.PageWidth;
                double previousPageHeight = this.PageHeight;

                PageWidth = width;
                PageHeight = height;

                await this.CoalesceOnSizeAllocated(width, height);

                /* check whether orientation changed */
                if (Device.RuntimePlatform.ToLowerInvariant() == "android")
                {
                    OrientationEnum currentOrientation = (height > width) ? OrientationEnum.Portrait : OrientationEnum.Landscape;
                    this.OnOrientationChanged?.Invoke(this, new PageOrientationEventArgs(){CurrentOrientation = currentOrientation});
                }
            }
        }
        void GetParentDimensionsThatMakeSense(out double parentW, out double parentH)
        {
            Page mainScreenPage;

            if (this.Parent is MasterDetailPage)
            {
                mainScreenPage = (((MasterDetailPage) this.Parent) as MasterDetailPage).Detail;
            }
            else
            {
                mainScreenPage = this;
            }

            parentW = mainScreenPage.Width;
            if (parentW <= 0)
            {
                parentW = App.ScreenWidth;
            }


            parentH = mainScreenPage.Height;
            if (parentH <= 0)
            {
                parentH = App.ScreenHeight;
            }
        }

        public async Task ShowPopup(LUContentPage page, bool useReferenceSizing = false, bool isModal = false)
        {
            await page.RenderPage();

            page.RemoveSyncProgressView();

            PopupBackground.Show(isModal);

            double parentW, parentH;
            GetParentDimensionsThatMakeSense(out parentW, out parentH);

            PopupList.Show(page.AbLayout, parentW, parentH);
            IDisposable luPage = page;
            if (luPage != null)
            {
                this.AddDisposable(luPage);
            }
        }

        public Task ShowModalPopup(View popupView, bool useReferenceSizing = false, bool allowTapAwayToDismiss = false)
        {
            if (!(popupView is ScrollView))
            {
                popupView = new ScrollView {Content = popupView, AutomationId = "Popup_ScrollView_Default"};
            }

            if (Device.Idiom == TargetIdiom.Phone)
            {
                popupView = new ContentView { Padding = 0, Margin = 0, Content = popupView };
            }

            PopupBackground.Show(!allowTapAwayToDismiss);

            double parentW, parentH;
            GetParentDimensionsThatMakeSense(out parentW, out parentH);

            PopupList.Show(popupView, parentW, parentH);
            
            return Task.FromResult(0);
        }

        public void HidePopup()
        {
            if (PopupList.IsPopupActive)
            {
                PopupBackground.Hide();
                PopupList.Hide(PopupLayout.PopupType.none);
            }
        }

        // note: if cancelText is null, we default to "Cancel", and if acceptText is null, we default to "Ok"
        public async Task<bool> ShowPopupConfirmAction(string title, string message, string cancelText = null, string acceptText = null)
        {
            if (cancelText == null) cancelText = global::Resources.AppResources.Cancel;
            if (acceptText == null) acceptText = global::Resources.AppResources.OK;

            var titleControl = new LULabel
            {
                Text = title,
                FontSize = Setting.Instance.titleFontSize,
                HorizontalOptions=LayoutOptions.Start,
            };
	    
            var messageControl = new LongLabel
            {
                Text = message,
            };

            var cancelButton = new LUButton
            {
                ParentDisposable = this,
                Text = cancelText,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions=LayoutOptions.Start,
            };
            var okButton = new LUButton
            {
                ParentDisposable = this,
                Text = acceptText,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions=LayoutOptions.End,
            };

            int result = 0;

            EventHandler okButton_Clicked = (sender, e) => { result = 1; };
			
            okButton.Clicked -= okButton_Clicked;
            okButton.Clicked += okButton_Clicked;
            this.AddDisposable(() => { okButton.Clicked -= okButton_Clicked; });        
		
            EventHandler cancelButton_Clicked = (sender, e) => { result = -1; };
            cancelButton.Clicked -= cancelButton_Clicked;
            cancelButton.Clicked += cancelButton_Clicked;
            this.AddDisposable(() => { cancelButton.Clicked -= cancelButton_Clicked; });        
		

            var popupView = new ContentView
            {
                BackgroundColor = Color.Black,
                Padding = 2,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    BackgroundColor = Color.White,
                    Padding = 10,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        titleControl,
                        messageControl,
                        new BoxView{VerticalOptions = LayoutOptions.FillAndExpand},
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions=LayoutOptions.FillAndExpand,
                            Children =
                            {
                                cancelButton,
                                new BoxView{HorizontalOptions=LayoutOptions.FillAndExpand},
                                okButton,
                            }
                        }
                    }
                }
            };
            
            await ShowModalPopup(popupView);

            bool ret = await Task.Run(async () => 
            {
                while (result == 0) await Task.Delay(100).ConfigureAwait(false);
                return result == 1;
            });

            // remove popup
            HidePopup();

            return ret;
        }

        public void UpdatePageTitle(string title)
        {
            if (this.TopToolbar is TopToolbar)
            {
                (this.TopToolbar as TopToolbar).UpdateTitle(title);
            }
        }

        protected virtual View GetTopToolbar()
        {
            if (_showTopToolbar)
            {
                if (_topToolbar == null)
                {
                    _topToolbar = GetStandardNavigationToolbar(this, this.Title);
                    this.MainLayout.Children.Add(_topToolbar);
                }
            }

            return _topToolbar;
        }

        public async Task RenderPage()


        {
            await DrawLayout();
        }

        public Task ForceDrawLayout()
        {
            return DrawLayout();
        }

        protected virtual async Task DrawLayout()
        {
            await DrawLayout(false);
        }

        protected virtual Task DrawLayout(bool startHidden = false)
        {
            this.MainLayout.Children.Clear();

            _topToolbar = GetTopToolbar();
            if (_topToolbar != null)
            {
                this.MainLayout.Children.Add(this._topToolbar);
            }

            return Task.FromResult<Object>(null);
        }

        public TopToolbar GetStandardNavigationToolbar(LUContentPage page, string pageTitle)
        {
            var standardLeftIcon = new LabelTextFamily((LightningBaseIcon)LightningUtilityIcon.UtilityBack);

            var leftButtonClickAction = GetBackButtonActionForPage(page);

            LabelTextFamily standardRightIcon;
            Action rightButtonClickAction;
            
            if(this.ShowHomeButton)
            {
                standardRightIcon = new LabelTextFamily((LightningBaseIcon)LightningUtilityIcon.UtilityHome);
                rightButtonClickAction = () => { page.AcquireLock(() => {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (this.IsModal)
                            {
                                await LUNavigation.PopModalAsync();
                            }
                            else if(App.currentSession.DispatchToHomeAppHandler != null) {
                                Dictionary<string, object> dict = new Dictionary<string, object>();
                                dict["action"] = "goHome";
                                App.currentSession.DispatchToHomeAppHandler.HandleDispatchToHomeApp(dict);
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    var topPage = App.CurrentApp.GetTopPage(); 
                                    IReadOnlyList<Page> pageStack = topPage?.Navigation?.NavigationStack;
                                    while (pageStack != null && pageStack.Count > 1)
                                    {
                                        await LUNavigation.PopAsync(true);
                                    }
                                });
                            }
                        });
                    }); }; 
            }
            else
            {
                standardRightIcon = new LabelTextFamily(string.Format("{0}",'\u00A0'), Font.Default.FontFamily);
                rightButtonClickAction = () => { return; };
            }

            var ret = new TopToolbar(this, pageTitle, leftButtonClickAction, standardLeftIcon, rightButtonClickAction,standardRightIcon,false);

            return ret;
        }

        public Action GetBackButtonActionForPage(LUContentPage page)
        {
            return () => 
            {
                page.AcquireLockAsync(async 
                    () => 
                    {
                        if (this.WaitForBackButton && this.BackButtonConfirmationMessage != null)
                        {
                            var performAction = await ShowConfirmAsync(global::Resources.AppResources.Continue + "?", BackButtonConfirmationMessage, global::Resources.AppResources.Yes + " - " + global::Resources.AppResources.Continue, global::Resources.AppResources.No + " - " + global::Resources.AppResources.Cancel);
                            if(performAction)await BackButtonActionNoLockout();
                        }
                        else
                        {
                            await BackButtonActionNoLockout();
                        }
                    }
                );
            };
        }

        public static bool IsObjectDeleted(String sobjectId)
        {
            lock(_deletedObjectLock)
            {
                return (_deletedObjectIdSet.Contains(sobjectId));
            }
        }

        public static void ClearDeletedObjectIdSet()
        {
            lock(_deletedObjectLock)
            {
                _deletedObjectIdSet.Clear();
            }
        }

        public static void AddDeletedObjectId(String sobjectId)
        {
            lock(_deletedObjectLock)
            {
                _deletedObjectIdSet.Add(sobjectId);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            _ = this.AcquireLockAsync(async ()=>
            {
                bool performAction = true;
                if(WaitForBackButton)
                {
                    performAction = await ShowConfirmAsync(global::Resources.AppResources.Continue + "?", BackButtonConfirmationMessage, global::Resources.AppResources.Yes + " - " + global::Resources.AppResources.Continue, global::Resources.AppResources.No + " - " + global::Resources.AppResources.Cancel);
                }
                if(performAction)
                {
                    await Hlp.MainThreadActionAsync(async () =>
                    {
                        base.OnBackButtonPressed();
                        await BackButtonActionNoLockout();
                    });
                }
            });

            return true;   
        }

        protected virtual async Task BackButtonAction()
        {
            await this.AcquireLockAsync(async () => {
                await BackButtonActionNoLockout();
            });            
        }

        protected async Task BackButtonActionNoLockout()
        {

            await PopPage(this);

            // iterate through pages removing any that are no longer valid, such as object details for objects that are no longer there
            while(true)
            {
                var page = App.CurrentApp.GetTopPage();
                if(ShouldAutoPopPage(page))
                {
                    await PopPage(page);
                }
                else
                {
                    break;
                }
            }
        }

        private static async Task PopPage(Page page)
        {
            LUContentPage lastPage = null;
            if(page is LUContentPage)
            {
                lastPage = (LUContentPage)page;
            }
            if(lastPage != null && lastPage.IsModal)
            {
                await LUNavigation.PopModalAsync();
            }
            else
            {
                await LUNavigation.PopAsync();
            }
        }

        private static bool ShouldAutoPopPage(Page page)
        {
            bool shouldPopPage = false;
            if(page.GetType() == typeof(ObjectSplitPage))
            {
                ObjectSplitPage split = (ObjectSplitPage)page;
                String sobjectId = split.ViewModel.DetailPVM.SObjectId;
                if(IsObjectDeleted(sobjectId))
                {
                    shouldPopPage = true;
                }
            }
            return shouldPopPage;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            log.Debug("ENTERED " + this.GetType().Name + ": " + CallerName());
        }

        protected string CallerName([CallerMemberName] string caller = "")
		{
			return caller;
		}

        public void RemoveSyncProgressView()
        {
            if (this.SyncProgressView != null)
            {

                this.AbLayout.Children.Remove(this.SyncProgressView);
            }
        }

        protected void CreateSyncProgressView()
        {
            bool syncBannerSetting = true;
            Setting.Instance.GetBoolSetting(Setting.kPulsarSettingEnableSyncInProgressBanner, ref syncBannerSetting);

            if ( syncBannerSetting )
            {
                this.SyncProgressView = new SyncProgressView();
                SyncUpdated(App.currentSession);
                AbsoluteLayout.SetLayoutFlags(this.SyncProgressView, (AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional));
                AbsoluteLayout.SetLayoutBounds(this.SyncProgressView, new Rectangle(0, 0.875, 1, AbsoluteLayout.AutoSize));

                this.AbLayout.Children.Add(this.SyncProgressView);

                this.Subscribe<UserSession>(Setting.NOTIF_SYNC_STARTED, SyncUpdated);
                this.Subscribe<UserSession>(Setting.NOTIF_SYNC_DONE, SyncUpdated);
                this.Subscribe<UserSession>(Setting.NOTIF_SYNC_UPDATE, SyncUpdated);
            }
        }

        protected virtual void SyncUpdated(Object ignored)
        {
            
            Device.BeginInvokeOnMainThread(() =>
            {
                LUAssert(this.SyncProgressView != null);
                SFSubUtilLocator.SubUtil.GetSyncProgressInfo(out bool isSyncActive, out int syncProgressPercentage, out string syncProgressStatus, out double syncProgressPhase);
                SyncProgressView.UpdateProgress(isSyncActive, syncProgressPercentage, syncProgressStatus, syncProgressPhase);
            });
            
        }
    }
}
