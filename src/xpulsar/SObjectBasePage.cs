/*
 * Serves as a base page for record screens and sends popups, the modal popup and the activity
 * popup through one PopupLayout. The constructor points the view model's layout helper at this
 * page's popup methods. A subclass must call FinalizeBaseInitialization after setting Content to a
 * PopupLayout and filling AbLayout and RelLayout; it builds the background and activity popup and
 * then subscribes to events. The model and each page shown as a popup are added to this page's
 * disposables, and ManagedDispose removes the event handlers.
 */
using Salesforce;
using System;
using System.Json;
using System.Threading.Tasks;
using xpulsar.Models;
using xpulsar.Util;
using xpulsar.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace xpulsar
{
    public class SObjectBasePage : ContentPage, LUDisposable, IDisposable, ILockout
    {
        protected AbsoluteLayout AbLayout;
        protected RelativeLayout RelLayout;

        /// <summary>
        /// Hides the navigation bar and back button, and ties the model's lifetime to this page
        /// through AddDisposable.
        /// </summary>
        public SObjectBasePage(ISObjectViewModel model)
        {
            BindingContext = model;
            model.LayoutUtilInstance.ShowPopupAction = ShowPopUp;
            model.LayoutUtilInstance.ShowModalPopupAction = ShowModalPopup;
            model.LayoutUtilInstance.HidePopupAction = HidePopup;

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            this.AddDisposable(model);
        }

        protected LUActivityPopup ActivityPopup { get; set; }
        protected xpulsar.Views.Controls.PopupLayout PopupList { get; set; }
        protected LUPopupBackground PopupBackground { get; set; }

        /// <summary>
        /// Content must already be a PopupLayout, or PopupList is null and setting ContentLayout
        /// throws. Until this runs, the popup and activity methods below have nothing to show on.
        /// </summary>
        public void FinalizeBaseInitialization()
        {
            PopupBackground = new LUPopupBackground(this, AbLayout, HidePopup);
            PopupList = Content as xpulsar.Views.Controls.PopupLayout;
            PopupList.ContentLayout = RelLayout;
            ActivityPopup = new LUActivityPopup(this, PopupList.ContentLayout);

            var model = BindingContext as ISObjectViewModel;
            model.LayoutUtilInstance.ActivityPopUp = ActivityPopup;
            SubscribeToEvents();
        }

        public bool ShowHomeButton
        {
            // Without a view model the button counts as shown, and the setter does nothing.
            get
            {
                var model = BindingContext as ISObjectViewModel;
                if (model == null)
                    return true;

                return model.ShowHomeButton;
            }
            set
            {
                var model = BindingContext as ISObjectViewModel;
                if (model != null)
                    model.ShowHomeButton = value;
            }
        }

        public Action<bool, string> AfterDismissAction { get; set; }

        protected virtual void SubscribeToEvents() { }
        protected virtual void UnsubscribeFromEvents() { }

        ~SObjectBasePage()
        {
            this.Dispose(false);
        }
        public virtual void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Removes the handlers that SubscribeToEvents added, so subclasses should override the two
        /// methods as a pair.
        /// </summary>
        public virtual void ManagedDispose()
        {
            UnsubscribeFromEvents();
        }

        #region LUDisposable Support
        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }
        #endregion

        /// <summary>
        /// Renders the page before showing it, passes isModal to the background and shows the
        /// page's AbLayout at full screen size. The shown page then joins this page's disposables.
        /// </summary>
        private async Task ShowPopUp(LUContentPage page, bool useReferenceSizing = false, bool isModal = false)
        {
            await page.RenderPage();

            PopupBackground.Show(isModal);
            var width = App.ScreenWidth;
            var height = App.ScreenHeight;
            PopupList.Show(page.AbLayout, width, height);

            IDisposable disp = page;
            if (disp != null)
                this.AddDisposable(disp);
        }

        /// <summary>
        /// Content that is not already a ScrollView is wrapped so it can scroll on small screens,
        /// and on phones it is wrapped again in a zero-padding ContentView. The background gets the
        /// inverse of allowTapAwayToDismiss, and since the work is synchronous an already completed
        /// task is returned.
        /// </summary>
        public Task ShowModalPopup(View popupView, bool useReferenceSizing = false, bool allowTapAwayToDismiss = false)
        {

            //If content is not in a scrollview, put it in one so that small screens can scroll:
            if (!(popupView is ScrollView))
            {
                popupView = new ScrollView() { Content = popupView, AutomationId = "Popup_ScrollView_Default" };
            }

            if (Device.Idiom == TargetIdiom.Phone)
            {
                popupView = new ContentView() { Padding = 0, Margin = 0, Content = popupView };
            }

            PopupBackground.Show(!allowTapAwayToDismiss);
            var width = App.ScreenWidth;
            var height = App.ScreenHeight;
            PopupList.Show(popupView, width, height);

            return Task.FromResult(0);
        }

        public void UpdateActivityPopUp(string title, string message)
        {
            // Only this method checks for a missing activity popup; the Show and Hide methods
            // below assume FinalizeBaseInitialization has run.
            if (ActivityPopup == null)
            {
                log.Warn("Attempting to update a non-initialized ActivityPopUp.");
                return;
            }
            ActivityPopup.TitleMessage = title;
            ActivityPopup.SubtitleMessage = message;
        }

        public async Task ShowActivityPopUp()
        {
            await ActivityPopup.Show();
        }

        public async Task ShowActivityPopUp(string message)
        {
            await ActivityPopup.Show(message);
        }

        public async Task HideActivityPopUp()
        {
            await ActivityPopup.Hide();
        }

        public LUActivityPopup GetActivityPopup()
        {
            return ActivityPopup;
        }

        public void HidePopup()
        {
            // Does nothing unless a popup is showing, so a second call has no effect.
            if (PopupList.IsPopupActive)
            {
                PopupBackground.Hide();
                PopupList.Hide(xpulsar.Views.Controls.PopupLayout.PopupType.none, false);
            }
        }

    }
}
