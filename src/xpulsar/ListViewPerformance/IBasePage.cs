/*
 * Describes a disposable page bound to a view model, with flags for the navigation bar and the
 * home button. The generic form hides ViewModel with a typed one that carries a navigation
 * parameter.
 */
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
    public interface IBasePage : LUDisposable
    {
        IBaseViewModel ViewModel { get; set; }
        bool IsNavigationPage { get; }
        bool IsNavigationBarVisible { get; }
        bool ShowHomeButton { get; }
    }

    public interface IBasePage<TViewModel, TParameter> : IBasePage where TViewModel : IBaseViewModel<TParameter>
    {
        new TViewModel ViewModel { get; set; }
    }
}
