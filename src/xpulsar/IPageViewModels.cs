/*
 * Declares the view-model contracts behind the app's pages. They cover a home page, list pages
 * with search and virtualized data, picklist and multi-picklist selectors, and object lists with
 * list views, filters and CSV export. They also cover multi-select and reference pickers, related
 * lists, object detail pages with layout, edit, save and delete, split master/detail pages,
 * multi-row editing, a hybrid web view and a popup list. The list contracts form a chain rooted at
 * IListPageViewModel, and each restates its base interfaces, so implementing a leaf such as
 * IReferenceListPageViewModel means satisfying every member up the chain. Several members are
 * awaitable and return the next Page to show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using AlphaChiTech.Virtualization;
using Xamarin.Forms;
using xpulsar.ListViewPerformance;
using xpulsar.Models;
using xpulsar.Util;
using xpulsar.Views.Controls;
using xpulsar.Windows.Shared;

namespace xpulsar {
    public interface IHomePageViewModel {
        string GetUserFullName();
        List<IDictionary<string, string>> GetAppList();
        string GetCurrentAppName();
        List<TabItem> GetAppTabs(string AppName);
        Task<ObjectListPage> ListPageForSObjectType(string sobjectType);
        /// <summary>
        /// Takes a ReloadTabImageFunc delegate from the caller rather than exposing a reload method
        /// itself.
        /// </summary>
        void SetReloadFunc(ReloadTabImageFunc reloadFunc);
        Task<NewObjectListPage> NewListPageForSObjectType(string sobjectType);
    }

    /// <summary>
    /// Offers record types both as name strings and as RecordType objects, and takes the choice
    /// back by name through an awaitable call that returns bool.
    /// </summary>
    public interface IRecordTypeObject {
        bool RecordTypeSelectorRequired();
        List<string> GetAvailableRecordTypeNames();
        List<RecordType> GetAvailableRecordTypes();
        Task<bool> RecordTypeNameSelected(string selectedName);
    }

    public interface IListPageViewModel : IPageViewModel, INotifyPropertyChanged, IDisposable {
        void SearchButtonPressed(string searchText);
        void ClearSearchIfNecessary();
        void ResetResultsUWPHACK();

        List<string> ListFields { get; }
        List<string> ListLabels { get; }
        SFObjectInfo ObjectInfo { get; }
        bool CellNeedsPageLayout { get; }
        /// <summary>
        /// Exposes two data sources: a VirtualizingObservableCollection for the list control and a
        /// plain IList for the rows being presented. Both hold each row as a string-to-string
        /// dictionary, the same shape that SelectedItems and the selection callbacks use.
        /// </summary>
        VirtualizingObservableCollection<IDictionary<string, string>> ListDataSource { get; }
        IList<IDictionary<string, string>> PresentingDataSource { get; }
        bool IsLoading { get; set; }
        bool IsReady { get; }
        string InitialSearchText { get; set; }
        List<IDictionary<string, string>> SelectedItems { get; }
        bool IsMultiSelect { get; }
        string ContextNavTitle { get; }

        event EventHandler<string> OnSearchReturnedNoResults;
    }

    /// <summary>
    /// Adds settable WhereClause and Items to the list contract, plus a selection callback that
    /// takes one row dictionary.
    /// </summary>
    public interface IPicklistPageViewModel : IListPageViewModel, IPageViewModel, INotifyPropertyChanged, IDisposable {
        string WhereClause { get; set; }
        List<IDictionary<string, string>> Items { get; set; }

        void DidSelectPicklistItem(IDictionary<string, string> item);

        /// <summary>
        /// Named cancelAction in lower case here and in IReferenceListPageViewModel, but
        /// CancelAction in IMultiSelectObjectListPageViewModel and IMultiEditPageViewModel. The
        /// casing must match exactly when implementing each one.
        /// </summary>
        Action cancelAction { get; }
    }

    public interface IMultiPicklistPageViewModel : IPicklistPageViewModel, IListPageViewModel, IPageViewModel, INotifyPropertyChanged, IDisposable {
        void DoneButtonPressed();
    }

    public interface IObjectListPageViewModel : IListPageViewModel, IPageViewModel, INotifyPropertyChanged, IDisposable {
        List<string> GetListViewList();

        bool IsInPortrait { get; set; }
        bool ShowDefaultListView { get; }
        int SelectedListViewIndex { get; }
        int DefaultListViewIndex { get; }
        int RecentListViewIndex { get; }
        string InitialListviewId { get; }
        List<FilterFieldInfo> FilterInfoList { get; }
        List<string> FilterLabelStrings { get; }
        string NumberOfRecordsLabelText { get; }

        /// <summary>
        /// The returned Task carries no value, so the outcome comes back through the
        /// Action&lt;bool, string&gt; callback.
        /// </summary>
        Task LoadListViewIndex(int index, Action<bool, string> callback);
        /// <summary>
        /// Takes completion and cancel actions along with the filter index and returns the
        /// PicklistPage when awaited.
        /// </summary>
        Task<PicklistPage> PicklistPageForFilterIndex(int i, Action completion, Action cancelAction);

        bool ListViewsEnabled { get; }
        bool CreateEnabled { get; }
        bool Layoutable { get; }
        bool CreateButtonHidden { get; }
        bool DeleteButtonHiddenBySetting { get; }
        bool ApiCreateButtonHidden { get; }
        bool ExportEnabled { get; }

        bool HasRecentRecords();
        List<LabelData> GetHeaderLabelDataList(LUContentPage contentPage = null);
        Task<string> GenerateCSVDataFile();

        /// <summary>
        /// List views appear twice: as pairs of strings in ListViewNameIds, and as a plain name
        /// list from GetListViewList.
        /// </summary>
        List<Tuple<string, string>> ListViewNameIds { get; }
        string SObjectType { get; }
        string ErrorMessage { get; }
        bool UsingOnlineSearch { get; }
        /// <summary>
        /// A Xamarin.Forms Command, so a view can bind to it directly. UsingOnlineSearch is
        /// read-only beside it.
        /// </summary>
        Command ToggleOnlineSearch { get; }

        /// <summary>
        /// Both events use plain EventArgs, so subscribers receive no payload beyond the sender.
        /// </summary>
        event EventHandler NoNetworkConnectivityHandler;
        event EventHandler DataSourceChangeHandler;

        string SearchText { get; set; }
        string SearchPlaceholderText { get; }
    }

    public interface IMultiSelectObjectListPageViewModel : IObjectListPageViewModel, IListPageViewModel, IPageViewModel, INotifyPropertyChanged, IDisposable {
        void DidTapItem(IDictionary<string, string> item);

        /// <summary>
        /// Unlike the other picker contracts, the cancel action here has a setter, so it can be
        /// assigned after construction.
        /// </summary>
        Action CancelAction { get; set; }

        Task<MultiEditPage> MultiEditPageOnNextButtonPressed();
    }

    public interface IReferenceListPageViewModel : IObjectListPageViewModel, IListPageViewModel, IPageViewModel, INotifyPropertyChanged, IDisposable {
        void DidSelectItem(IDictionary<string, string> item);

        Action cancelAction { get; }
        bool ShowScanBarcode { get; set; }
        bool ForceEnableListViewSelector { get; set; }

        /// <summary>
        /// Both events carry a string argument to subscribers.
        /// </summary>
        event EventHandler<string> PerformSearch;
        event EventHandler<string> BarcodeFilterFailure;

        Task UseBarcodeScannerToSearch();
        Task LoadDataWithBarcodeFiltersIfPresent();
    }

    /// <summary>
    /// Also takes on ISplitDetailPageViewModel and IRelatedListDataModel, so a related list can act
    /// as the detail side of a split page.
    /// </summary>
    public interface IRelatedListPageViewModel : IObjectListPageViewModel, IListPageViewModel, IPageViewModel, INotifyPropertyChanged, IDisposable, ISplitDetailPageViewModel, IRelatedListDataModel {
        /// <summary>
        /// pricebookAction is a function that returns Task&lt;string&gt;, so choosing a pricebook
        /// can itself be asynchronous. SavePricebookSelectionAsync has that same result type.
        /// </summary>
        Task<Page> DetailPageForNewRelatedObject(string objType, Func<Task<string>> pricebookAction, Action cancelAction);
        Task<string> SavePricebookSelectionAsync(string pricebookName);

        ObjectSplitPageViewModel SplitPVM { get; }
    }

    /// <summary>
    /// Inherits both LUDisposable and IDisposable, as IPlatformWebViewModel and IPopupList also do.
    /// </summary>
    public interface IObjectDetailPageViewModel : IPageViewModel, ISplitDetailPageViewModel, IObjectDataModel, INotifyPropertyChanged, LUDisposable, IDisposable, IRecordTypeObject {
        HashSet<string> RefreshFields { get; set; }
        bool IsValidObject { get; set; }
        SFLayout Layout { get; }
        List<SFLayout.HeadingStruct> HeadingStructs { get; }

        /// <summary>
        /// The layout is addressed by int section, then by section and row; numberOfRowsInSection
        /// gives the row count for a section.
        /// </summary>
        List<SFLayoutFieldInfo> fieldsForSection(int section);
        List<SFLayoutFieldInfo> fieldsForSectionAndRow(int section, int row);
        int numberOfRowsInSection(int section);

        bool InEditMode { get; }
        SFLayoutMode LayoutMode { get; }

        Task<bool> OnDisplayFieldTapped();
        List<IDictionary<string, string>> GetValidPicklistItemsForField(string field);
        string DefaultValueForPicklistField(SFLayoutFieldInfo fi);
        bool LayoutInitialized();
        bool CancelButtonPressed();
        Task<bool> SaveButtonPressedAsync(bool suppressAlerts = false);
        Task<bool> DeleteButtonPressedAsync();

        string SelectedSection { get; set; }

        bool ToggleToDisplayMode();
        /// <summary>
        /// Returns a bool and hands back a failure title and message through out parameters.
        /// skipLayoutRequiredFieldCheck defaults to false.
        /// </summary>
        bool ObjectDidPassValidation(out string failureTitle, out string failureMessage, bool skipLayoutRequiredFieldCheck = false);
        Task<ObjectSplitPage> DetailPageForReferenceField(string fieldName);
        int GetIndexOfSelectedSection();
        Task<Page> PageForLabelTap(SFLayoutFieldInfo fieldInfo, string linkString = "");

        string ContextNavTitle { get; }
        Dictionary<string, string> OfflineUrlFieldDict { get; }

        SFLayoutFieldInfo FieldInfoForName(string fieldName);

        ObjectSplitPageViewModel SplitPVM { get; }
        List<string> AccountContactIdList { get; }
        List<string> AccountOpportunityIdList { get; }

        /// <summary>
        /// Custom buttons, custom links and document buttons share one shape: a label list plus an
        /// execute method that takes an int selectedIndex. Only the custom button action is
        /// awaitable.
        /// </summary>
        List<string> CustomButtonLabelList();
        Task<PSLResult> CustomButtonExecuteAction(int selectedIndex);
        List<string> CustomLinkLabelList();
        CustomLinkAction CustomLinkExecuteAction(int selectedIndex);
        /// <summary>
        /// RefreshFields can be set through its property or through SetFieldsToRefresh.
        /// RefreshChangedFieldsIfNecessary is the awaitable step that follows.
        /// </summary>
        void SetFieldsToRefresh(HashSet<string> refreshFields);
        Task RefreshChangedFieldsIfNecessary();
        List<string> DocumentButtonLabelList();
        DocumentButtonAction DocumentButtonExecuteAction(int selectedIndex);

        PSLTriggerHandler ObjectTrigger { get; }

        bool IsObjectInSet(string setting);
        BarcodeScannerPage GetBarcodeScannerPage();
        void RefreshObjectData();

        bool BeforeDeleteValidationAlertAlreadyShown { get; set; }
    }

    /// <summary>
    /// DetailPage is read-only while MasterPage has a setter. The detail and related-list view
    /// models are exposed next to them.
    /// </summary>
    public interface IObjectSplitPageViewModel : IPageViewModel, INotifyPropertyChanged, IDisposable {
        Page DetailPage { get; }
        Page MasterPage { get; set; }
        MasterBehavior MasterBehavior { get; }
        bool AllowToggleMaster { get; }
        IObjectDetailPageViewModel DetailPVM { get; }
        IRelatedListPageViewModel RelatedPVM { get; }
        bool MasterPresented { get; }
    }

    public interface IMultiEditPageViewModel : IRecordTypeObject {
        Action CancelAction { get; }
        Action HidePopupAction { get; set; }
        /// <summary>
        /// The popup hook is a Func that takes the content page and two bools and returns a Task,
        /// so showing a popup can be awaited.
        /// </summary>
        Func<LUContentPage, bool, bool, Task> ShowPopupAction { get; set; }
        Action<object, EventArgs> DisplayModeAction { get; set; }
        LUContentPage ContentPage { get; set; }

        bool ObjectDidPassValidation(int rowIndex, out string failureTitle, out string failureMessage);
        /// <summary>
        /// Both parameters are optional. reloadRowAction takes an int and returns a Task, so
        /// per-row reloads can be awaited.
        /// </summary>
        Task<bool> SaveAllButtonPressed(LUActivityPopup activityPopup = null, Func<int, Task> reloadRowAction = null);
        Task<bool> SaveButtonPressed(int rowIndex);

        string NavTitle { get; }
        bool IsLayoutInitialized { get; }
        List<string> FieldList { get; }
        int NumberOfRows { get; }

        string ColumnHeader(int columnIndex);

        List<LayoutUtil> LayoutInstanceList { get; }

        bool AddNewRow();

        bool ShowAddNewButton { get; }

        /// <summary>
        /// Controls are addressed by int row and column and returned as a Xamarin.Forms View when
        /// awaited.
        /// </summary>
        Task<View> GetControl(int row, int column);
        bool ShouldShowSaveButton(int rowIndex);
        bool MakeRowEditable(int rowIndex);

        List<IObjectDetailPageViewModel> ObjectVMList { get; }
        IObjectDetailPageViewModel ParentPVM { get; }
        string SObjectType { get; }
        List<KeyValuePair<string, string>> TitleLabelAndValueList { get; }
        List<KeyValuePair<string, string>> StatusLabelAndValueList { get; }

        void RefreshStatusFields();
    }

    /// <summary>
    /// Sets up a bridge on a HybridWebView and then loads content as a WebViewSource. The path
    /// argument is optional. CleanupNeeded and the awaitable Cleanup pair with the close event.
    /// </summary>
    public interface IPlatformWebViewModel : LUDisposable, IDisposable {
        IJsonSerializer Serializer { get; }

        Task InitializeBridge(HybridWebView webView);

        string InitialPath { get; set; }
        bool IsHTML { get; }
        string DocId { get; }

        Task<WebViewSource> Load(string path = null);
        Task Cleanup();

        bool CleanupNeeded { get; }

        event EventHandler CloseWebPageEvent;
    }

    /// <summary>
    /// Exposes its parent element, size and popup background; only PopupList has a setter.
    /// </summary>
    public interface IPopupList : LUDisposable, IDisposable {
        Element Parent { get; }
        double Width { get; }
        double Height { get; }
        LUPopupBackground PopupBackground { get; }
        PopupLayout PopupList { get; set; }
    }
}
