/*
 * Base for pages driven by one view model. Setting ViewModel moves the event subscriptions from
 * the old view model to the new one and makes it the binding context, so the Title binding and the
 * handlers below follow it. The handlers turn view model requests into navigation, activity popups
 * and error alerts, and title changes into toolbar updates on the main thread. The toolbar is
 * built on the first OnAppearing that finds a ToolbarContainer, appearing and disappearing are
 * passed on to the view model, and ManagedDispose drops the subscriptions.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using xpulsar.ListViewPerformance;
using xpulsar.Navigation;
using xpulsar.Util;

namespace xpulsar
{
    /// <summary>
    /// Page bound to a view model: the view model is the binding context, its popup and close
    /// requests are carried out here, and the standard top toolbar is placed in the first row of
    /// ToolbarContainer when the page first appears.
    /// </summary>
    public abstract class BasePage<TViewModel, TParameter> : ContentPage, IBasePage<TViewModel, TParameter>
        where TViewModel : class, IBaseViewModel<TParameter>
    {
        TViewModel _viewModel;
        TopToolbar _toolbar;
        LUActivityPopup _activityPopup;

        protected BasePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // The binding is by property name, so the title follows whichever view model becomes
            // the binding context.
            this.SetBinding(TitleProperty, nameof(IBaseViewModel.Title));
        }

        /// <summary>
        /// The grid that gets the toolbar in its first row and the activity popup over all rows.
        /// </summary>
        protected abstract Grid ToolbarContainer { get; }

        public TViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                // Assigning the same instance again does nothing, so handlers are never subscribed
                // twice to one view model.
                if (_viewModel == value)
                    return;

                // Unsubscribing first stops a replaced view model from driving this page.
                if (_viewModel != null)
                    DetachViewModel(_viewModel);

                _viewModel = value;
                BindingContext = value;

                if (_viewModel != null)
                    AttachViewModel(_viewModel);
            }
        }

        IBaseViewModel IBasePage.ViewModel
        {
            get => ViewModel;
            // The cast throws when the value is not a TViewModel.
            set => ViewModel = (TViewModel)value;
        }

        public bool ShowHomeButton { get; set; }

        public bool IsNavigationPage => Parent is NavigationPage;

        public bool IsNavigationBarVisible => NavigationPage.GetHasNavigationBar(this);

        /// <summary>
        /// Created on first use and tied to ToolbarContainer, so callers check that the container
        /// is non-null before using it.
        /// </summary>
        LUActivityPopup ActivityPopup => _activityPopup ?? (_activityPopup = new LUActivityPopup(this, ToolbarContainer));

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Checking _toolbar stops a second toolbar from being added when the page appears
            // again.
            if (_toolbar == null && ToolbarContainer != null)
            {
                _toolbar = this.GetStandardNavigationToolbar(ViewModel?.Title);
                Grid.SetRow(_toolbar, 0);
                // The toolbar spans every column; a grid with no column definitions still gets a
                // span of 1.
                Grid.SetColumnSpan(_toolbar, Math.Max(1, ToolbarContainer.ColumnDefinitions.Count));
                ToolbarContainer.Children.Add(_toolbar);
            }

            ViewModel?.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.OnDisappearing();
        }

        void AttachViewModel(TViewModel viewModel)
        {
            viewModel.PropertyChanged += ViewModel_PropertyChanged;
            viewModel.CloseRequested += ViewModel_CloseRequested;
            viewModel.ShowActivityPopupRequested += ViewModel_ShowActivityPopupRequested;
            viewModel.HideActivityPopupRequested += ViewModel_HideActivityPopupRequested;
            viewModel.ShowErrorPopupRequested += ViewModel_ShowErrorPopupRequested;
        }

        void DetachViewModel(TViewModel viewModel)
        {
            viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            viewModel.CloseRequested -= ViewModel_CloseRequested;
            viewModel.ShowActivityPopupRequested -= ViewModel_ShowActivityPopupRequested;
            viewModel.HideActivityPopupRequested -= ViewModel_HideActivityPopupRequested;
            viewModel.ShowErrorPopupRequested -= ViewModel_ShowErrorPopupRequested;
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only title changes count, and only once the toolbar exists; a title set earlier is
            // picked up when the toolbar is built.
            if (e.PropertyName == nameof(IBaseViewModel.Title) && _toolbar != null)
            {
                // The title is read here and the toolbar is updated on the main thread, whatever
                // thread raised the event.
                var title = ViewModel?.Title;
                Device.BeginInvokeOnMainThread(() => _toolbar?.UpdateTitle(title));
            }
        }

        async void ViewModel_CloseRequested(object sender, EventArgs e)
        {
            await LUNavigation.PopAsync();
        }

        async void ViewModel_ShowActivityPopupRequested(object sender, string title)
        {
            if (ToolbarContainer != null)
                await ActivityPopup.Show(title);
        }

        async void ViewModel_HideActivityPopupRequested(object sender, EventArgs e)
        {
            // A null _activityPopup means no popup was ever shown, so there is nothing to hide.
            if (_activityPopup != null && !_activityPopup.Hidden)
                await _activityPopup.Hide();
        }

        async void ViewModel_ShowErrorPopupRequested(object sender, ErrorPopupEventsArgs e)
        {
            await ErrorUtil.ShowAlert(e.Title, e.Message, e.OkText, alertAction: (ok) => e.OkAction?.Invoke());
        }

        #region LUDisposable Handling
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Drops the view model subscriptions on disposal; ViewModel itself stays set.
        /// </summary>
        public virtual void ManagedDispose()
        {
            if (_viewModel != null)
                DetachViewModel(_viewModel);
        }

        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }
        #endregion LUDisposable Handling
    }
}
