/*
 * Defines the view model for an object list screen, prepared with a string parameter. It exposes
 * list views, filters, headers, rows and toolbar items as observable collections. It also offers a
 * search query, ItemsCount with LoadMoreItemsCommand for loading more rows, and the current where
 * clause. The reference variant also returns a string dictionary through its ResultSource and can
 * force the list view selector on.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace xpulsar.ListViewPerformance
{
    public interface INewObjectListViewModel : IBaseViewModel<string>
    {
        string ListViewKeyForObtainingFieldsInfo { get; }
        int ItemsCount { get; set; }
        string SearchQuery { get; set; }
        IExtendedObservableCollection<IListViewPresentationObject> ListViews { get; }
        IExtendedObservableCollection<IFilterFieldInfoPresentationObject> Filters { get; }
        IExtendedObservableCollection<IHeaderPresentationObject> Headers { get; }
        IExtendedObservableCollection<IListPresentationObject> Items { get; }
        IExtendedObservableCollection<IBottomToolbarItemPresentationObject> BottomToolbarItems { get; }
        IListViewPresentationObject SelectedListView { get; set; }
        ICommand LoadMoreItemsCommand { get; }
        string InitialListviewId { get; set; }
        bool CurrentListIsPinned { get; }
        string WhereClause { get; }
        string AutomationId { get; }
    }

    public interface INewReferenceListViewModel : INewObjectListViewModel, IBaseResultViewModel<string, IDictionary<string, string>>
    {
        bool ForceEnableListViewSelector { get; set; }
    }
}
