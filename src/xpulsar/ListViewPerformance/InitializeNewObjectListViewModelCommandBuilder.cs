/*
 * Initializes a new object list view model for the object type named by its Parameter. Execution
 * first checks that schema info exists for that type; if it does not, it shows an error popup
 * whose OK pops the page. Otherwise it fills in the title, the filter fields, the list view
 * choices and the bottom toolbar, in that order. Each filter is wired so that a change clears the
 * loaded items and starts a fresh load. Create and export availability come from the injected
 * settings, the object's createable flag and the field service settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar.ListViewPerformance
{
    public class InitializeNewObjectListViewModelCommandBuilder: AsyncGuardedDataContextCommandBuilder<INewObjectListViewModel>, IInitializeNewObjectListViewModelCommandBuilder
    {
        private readonly ISetting _setting;
        public InitializeNewObjectListViewModelCommandBuilder(ISetting setting)
        {
            _setting = setting;
        }
        
        private ICommand _createNewCommand;

        public ICommand CreateNewCommand =>
            _createNewCommand ?? (_createNewCommand = new Command(async () => await ViewUtil.PushDetailPageForObject(null, DataContext.Parameter, null, false, SFLayoutMode.LayoutModeCreate, null, null)));

        public bool CreateButtonHidden => _setting.ApiHideTopLevelCreateButton(DataContext.Parameter);

        public bool ExportEnabled => _setting.ObjectListExportEnabled(DataContext.Parameter);

        private bool DenyCreate => _setting.DenyObjectCreate(DataContext.Parameter);

        private string ListViewNameDefault => Resources.AppResources.Default + " (" + Resources.AppResources.All + ")";
        private string ListViewNameRecent => $"{Resources.AppResources.Recent} {ObjectInfo.LabelPlural()}";

        private SFObjectInfo _objectInfo;
        /// <summary>
        /// Cached after a successful lookup. When no schema info exists, it logs a warning and
        /// returns null, which makes execution stop with the not-synced popup.
        /// </summary>
        public SFObjectInfo ObjectInfo
        {
            get
            {
                if (_objectInfo == null)
                {
                    if (!SFObjectInfo.GetSFObjectInfo(DataContext.Parameter, out _objectInfo))
                    {
                        log.Warn($"ListPageViewModel has no schema info ({DataContext.Parameter})!");
                        return null;
                    }
                    return _objectInfo;
                }
                return _objectInfo;
            }
        }

        /// <summary>
        /// Creation needs schema info, a createable object and no deny-create setting for this
        /// object type.
        /// </summary>
        public bool CreateEnabled => ObjectInfo != null && (ObjectInfo.isCreateable() && !DenyCreate);

        protected override async Task ExecuteCommandAction()
        {
            if (ObjectInfo == null)
            {
                log.Error("SObject is not synced!");
                DataContext.ShowErrorPopup(Resources.AppResources.ObjectListPage_DrawLayout_Not_Synced, 
                                           Resources.AppResources.ObjectListPage_DrawLayout_This_object_type_is_not_synced__Please_contact_your_admin_,
                                           Resources.AppResources.OK, () => Navigation.LUNavigation.PopAsync());
                return;
            }

            LoadTitle();
            LoadFilters();
            await LoadListViews();
            LoadToolbarItems();
        }

        private void LoadTitle()
        {
            DataContext.Title = ObjectInfo.LabelPlural();
        }

        private async Task LoadListViews()
        {
            Dictionary<string, string> listViewIdMap = SFSubUtilLocator.SubUtil.GetListViewDictionaryForObject(DataContext.Parameter);
            // Entries go in display order: the recent view first when list views and the recent
            // setting are both enabled, then the default all-records view when needed, then the
            // object's list views sorted by name ignoring case. For example, server views {a:
            // "beta", b: "Alpha"}, with recent enabled and the all-records setting off, give
            // Recent, Alpha, beta.
            Dictionary<string, string> filteredListViewIds = new Dictionary<string, string>();

            if (ListViewsEnabled && _setting.IsRecentListViewEnabled()) 
            { 
                filteredListViewIds.Add("GarnoviaLocalRecentListView", ListViewNameRecent);
            }

            if (ShouldAddDefaultListView(listViewIdMap))
            {
                filteredListViewIds.Add("GarnoviaLocalListView", ListViewNameDefault);
            }

            foreach (var kvPair in listViewIdMap.OrderBy(kvPair => kvPair.Value, new CaseInsensitiveStringEqualityComparer()))
            {
                filteredListViewIds.Add(kvPair.Key, kvPair.Value);
            }

            DataContext.ListViews.AddRange(filteredListViewIds.Select(l => new ListViewPresentationObject( l.Key, l.Value)));

            // We have to pause for a bit or else the component is not properly initialized.
            await Task.Delay(200);
            // A requested initial id takes priority, and if no list view has that id the selection
            // becomes null. Otherwise the pinned view is used, or else the first entry.
            if (!string.IsNullOrEmpty(DataContext.InitialListviewId))
            {
                DataContext.SelectedListView = DataContext.ListViews.FirstOrDefault(l => l.Id == DataContext.InitialListviewId);
            }
            else
            {
                var pinned = FindPinned();
                // First cannot run out of entries here: an empty server map makes
                // ShouldAddDefaultListView true, so at least one entry was just added.
                DataContext.SelectedListView = pinned ?? DataContext.ListViews.First(); 
            }
        }

        private IListViewPresentationObject FindPinned()
        { 
            // The pinned filter stored for this object type is matched against the list view ids;
            // no match gives null.
            var pinned = _setting.GetPinnedFilter(DataContext.Parameter);
            if (pinned != null && DataContext.ListViews.Count > 0)
            { 
                return DataContext.ListViews.FirstOrDefault(l => l.Id == pinned);
            }
            return null;
        }

        private bool ListViewsEnabled => App.currentSession.SfSub.getListViewsEnabled();

        private bool ShouldAddDefaultListView(Dictionary<string, string> listViewIdMap)
        {
            // The default all-records view is added when the object has no list views, when list
            // views are turned off for the session, or when the all-records setting forces it.
            var ret = listViewIdMap.Count == 0
                   || !ListViewsEnabled
                   || Setting.Instance.IsAllRecordsListViewAlwaysEnabled();

            return ret;
        }

        private void LoadToolbarItems()
        {
            bool fsl = SFSubUtilLocator.SubUtil.getFieldServiceEnabled();
            // Without field service the full-edit check counts as passed; with field service, the
            // setting decides.
            bool fslEnableFullEditOnRecords = fsl ? Setting.Instance.GetFSLEnableFullEditOnRecords() : true;
            var createEnabled = CreateEnabled
                            && !CreateButtonHidden
                            && fslEnableFullEditOnRecords;
            // The create condition already includes the hidden-button check, so both items appear
            // only when creation is allowed, and the export item also needs the export setting.
            if (createEnabled)
            {
                if (ExportEnabled)
                {
                    DataContext.BottomToolbarItems.Add(new BottomToolbarItemPresentationObject
                    {
                        Icon = LightningUtilityIcon.UtilityDownload
                    });
                }

                if (!CreateButtonHidden)
                {
                    DataContext.BottomToolbarItems.Add(new BottomToolbarItemPresentationObject
                    {
                        Icon = LightningUtilityIcon.UtilityAdd,
                        Text = Resources.AppResources.Create,
                        AutomationId = "Button_CreateNew",
                        Command = CreateNewCommand
                    });
                }
            }
        }

        private void LoadFilters()
        {
            ISalesforceSubsystem sfSub = App.currentSession.SfSub;
            var filterFieldList = sfSub.getFilterFieldList(DataContext.Parameter);

            // Each configured filter field is copied into a FilterFieldInfo, wrapped, subscribed
            // to OnFilterChanged and added in list order.
            for (int i = 0; i < filterFieldList.Count; ++i)
            {
                var garnoviaFilter = filterFieldList[i];
                FilterFieldInfo filterInfo = new FilterFieldInfo();
                filterInfo.fieldName = garnoviaFilter.sourceField;
                filterInfo.fieldLabel = garnoviaFilter.sourceLabel;
                filterInfo.sobjectType = garnoviaFilter.sourceObject;
                filterInfo.referenceFieldName = garnoviaFilter.relationshipIdField;
                filterInfo.whereClause = garnoviaFilter.referenceWhereClause;

                var presentationObject = new FilterFieldInfoPresentationObject(filterInfo);
                presentationObject.FilterChanged += OnFilterChanged;
                DataContext.Filters.Add(presentationObject);
            }
        }

        private void OnFilterChanged(object sender, IDictionary<string, string> e)
        {
            // The current items are cleared before the load so the list restarts under the new
            // filter instead of appending to old results.
            DataContext.Items.Clear();
            DataContext.LoadMoreItemsCommand.Execute(null);
        }
    }
}
