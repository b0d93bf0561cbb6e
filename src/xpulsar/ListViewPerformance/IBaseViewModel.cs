/*
 * Defines the view model contract for pages. It covers appearing and disappearing hooks, keyed
 * localized text, a messaging center, and popups that are shown or hidden by raising events. The
 * generic forms add a navigation parameter handed in through Prepare. Result-returning screens
 * also expose a TaskCompletionSource whose Task a caller can await.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
    public interface IBaseViewModel : IBindable, LUDisposable, IInjector<IMessagingCenter>
    {
        ILanguageBinder TextSource { get; }
        bool IsInEditMode { get; set; }
        bool IsBusy { get; set; }
        string Title { get; set; }

        void OnAppearing();
        void OnDisappearing();

        ICommand CloseCommand { get; }
        IMessagingCenter Messenger { get; }

        event EventHandler CloseRequested;
        event EventHandler<string> ShowActivityPopupRequested;
        event EventHandler HideActivityPopupRequested;
        event EventHandler<ErrorPopupEventsArgs> ShowErrorPopupRequested;
        event EventHandler HideErrorPopupRequested;

        void ShowActivityPopup(string title);
        void TryHideActivityPopup();
        void ShowErrorPopup(string title, string message, string okText, Action okAction);
        void TryHideErrorPopup();
        void OnInitialize();
    }

    public interface IBaseViewModel<TNavigationParameter> : IBaseViewModel
    {
        TNavigationParameter Parameter { get; }
        void Prepare(TNavigationParameter parameter);
    }

    public interface IBaseResultViewModel<TNavigationParameter, TResult> : IBaseViewModel<TNavigationParameter>
    {
        /// <summary>
        /// A TaskCompletionSource can complete only once, so only one result, fault or cancellation
        /// reaches whoever awaits ResultSource.Task.
        /// </summary>
        TaskCompletionSource<TResult> ResultSource { get; }
    }

    public interface IPreparableViewModel
    {
        void Prepare(object parameter);
    }

    public interface ILanguageBinder
    {
        /// <summary>
        /// The indexer and GetText both map a key to text; the params overload also takes format
        /// arguments.
        /// </summary>
        string this[string key] { get; }
        string GetText(string entryKey);
        string GetText(string entryKey, params object[] args);
    }
}
