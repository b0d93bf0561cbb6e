using System;
using System.Windows.Input;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
    /// <summary>
    /// Base of the view models: bindable state, and requests that the page shows or hides its
    /// popups or closes, raised as events the page subscribes to.
    /// </summary>
    public abstract class BaseViewModel : Bindable, IBaseViewModel
    {
        bool _isInEditMode;
        bool _isBusy;
        string _title;
        ICommand _closeCommand;

        /// <summary>
        /// The shared language binder, set when the container is built.
        /// </summary>
        public ILanguageBinder TextSource => LanguageBinderLocator.TextSource;

        public bool IsInEditMode
        {
            get => _isInEditMode;
            set => SetProperty(ref _isInEditMode, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new Command(() => CloseRequested?.Invoke(this, EventArgs.Empty)));

        /// <summary>
        /// Null until the container injects it.
        /// </summary>
        public IMessagingCenter Messenger { get; private set; }

        public event EventHandler CloseRequested;
        public event EventHandler<string> ShowActivityPopupRequested;
        public event EventHandler HideActivityPopupRequested;
        public event EventHandler<ErrorPopupEventsArgs> ShowErrorPopupRequested;
        public event EventHandler HideErrorPopupRequested;

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        public virtual void OnInitialize()
        {
        }

        public void ShowActivityPopup(string title)
        {
            ShowActivityPopupRequested?.Invoke(this, title);
        }

        public void TryHideActivityPopup()
        {
            HideActivityPopupRequested?.Invoke(this, EventArgs.Empty);
        }

        public void ShowErrorPopup(string title, string message, string okText, Action okAction)
        {
            ShowErrorPopupRequested?.Invoke(this, new ErrorPopupEventsArgs(title, message, okText, okAction));
        }

        public void TryHideErrorPopup()
        {
            HideErrorPopupRequested?.Invoke(this, EventArgs.Empty);
        }

        void IInjector<IMessagingCenter>.Inject(IMessagingCenter service)
        {
            Messenger = service;
        }

        #region LUDisposable Handling
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Drops the page's handlers so a disposed view model no longer reaches its page.
        /// </summary>
        public virtual void ManagedDispose()
        {
            CloseRequested = null;
            ShowActivityPopupRequested = null;
            HideActivityPopupRequested = null;
            ShowErrorPopupRequested = null;
            HideErrorPopupRequested = null;
        }

        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }
        #endregion LUDisposable Handling
    }

    /// <summary>
    /// Prepare stores the navigation parameter that Parameter returns.
    /// </summary>
    public abstract class BaseViewModel<TNavigationParameter> : BaseViewModel, IBaseViewModel<TNavigationParameter>
    {
        TNavigationParameter _parameter;

        public TNavigationParameter Parameter
        {
            get => _parameter;
            private set => SetProperty(ref _parameter, value);
        }

        public virtual void Prepare(TNavigationParameter parameter)
        {
            Parameter = parameter;
        }
    }
}
