/*
 * Takes the whole object list behaviour of NewObjectListViewModel, with the same command builders
 * and setting. It adds a completion source through which the chosen record's values reach whoever
 * awaits the pick, and it replaces the base rule for showing the list view selector with a single
 * flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
    /// <summary>
    /// Object list used to pick a reference record; the caller awaits ResultSource for the chosen
    /// record. Its list view selector shows only when ForceEnableListViewSelector is set.
    /// </summary>
    public class NewReferenceListViewModel : NewObjectListViewModel, INewReferenceListViewModel
    {
        bool _forceEnableListViewSelector;

        public NewReferenceListViewModel(ILoadMoreItemsForObjectListCommandBuilder loadMoreItemsForObjectListCommandBuilder,
                                         ISearchQueryCommandBuilder searchQueryCommandBuilder,
                                         IObjectListHeaderSelectedCommandBuilder objectListHeaderSelectedCommandBuilder,
                                         IObjectListItemSelectedCommandBuilder objectListItemSelectedCommandBuilder,
                                         IInitializeNewObjectListViewModelCommandBuilder initializeNewObjectListViewModelCommandBuilder,
                                         ILoadObjectListHeadersCommandBuilder loadObjectListHeadersCommandBuilder,
                                         IPinListCommandBuilder pinListCommandBuilder,
                                         ISetting setting)
            : base(loadMoreItemsForObjectListCommandBuilder, searchQueryCommandBuilder, objectListHeaderSelectedCommandBuilder,
                   objectListItemSelectedCommandBuilder, initializeNewObjectListViewModelCommandBuilder, loadObjectListHeadersCommandBuilder,
                   pinListCommandBuilder, setting)
        {
        }

        /// <summary>
        /// Created once with the instance, and a TaskCompletionSource can be completed only once,
        /// so each view model hands back a single pick as a dictionary of field values.
        /// </summary>
        public TaskCompletionSource<IDictionary<string, string>> ResultSource { get; } = new TaskCompletionSource<IDictionary<string, string>>();

        public bool ForceEnableListViewSelector
        {
            get => _forceEnableListViewSelector;
            set
            {
                // ListViewsVisible is derived from this flag, so its change notice is raised too,
                // but only when SetProperty reports that the stored value changed.
                if (SetProperty(ref _forceEnableListViewSelector, value))
                    OnPropertyChanged(nameof(ListViewsVisible));
            }
        }

        /// <summary>
        /// Replaces the base rule entirely: whatever the base class would decide, the selector
        /// shows exactly when the flag is set.
        /// </summary>
        public override bool ListViewsVisible => ForceEnableListViewSelector;
    }
}
