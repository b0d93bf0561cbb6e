/*
 * Builds a vertical list of a record's fields from a page view model. When the binding context
 * becomes an SObjectViewModel, the view takes the detail view model from its SuperModel,
 * subscribes to its refresh event, records the item as recently viewed, then rebuilds the stack.
 * BuildViews walks each section's rows and splits their fields into pairs, binding each pair to
 * one row view model that RowDictionary keys by field name. RefreshViews later uses that map to
 * refresh only the rows whose field names it receives.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using xpulsar.Util;
using xpulsar.Models;

namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectDetailView : ContentView, LUDisposable, ILockout
    {
        /// <summary>
        /// Set in OnBindingContextChanged before UpdateRecentlyViewedItems and BuildViews, which
        /// both dereference it.
        /// </summary>
        IObjectDetailPageViewModel _viewModel = null;
        /// <summary>
        /// Field name to the row view model showing it, so the two fields sharing a row map to the
        /// same model. It is replaced with a new map on every build.
        /// </summary>
        Dictionary<string, SObjectRowViewModel> RowDictionary;
        /// <summary>
        /// Replaced with an empty dictionary on each accepted binding context change.
        /// </summary>
        public Dictionary<string, Image> ImageCache { get; private set; }

        #region Static Fields

        private const String STYLEID_WRAPPER = "wrapper";
        private const String STYLEID_CONTAINER = "container";
        private const String STYLEID_VERTICAL = "vertical";
        private const String STYLEID_VERT_VALUE = "vert_value";

        #endregion

        public SObjectDetailView()
        {
            InitializeComponent();

            DetailScrollView.AutomationId = "DetailScrollView";
        }

        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var sObjectPageViewModel = BindingContext as SObjectViewModel;
            // Contexts that are not SObjectViewModel are ignored, and the existing children stay
            // as they are.
            if (sObjectPageViewModel == null) return;
            _viewModel = sObjectPageViewModel.SuperModel.DetailPVM;
            // Removing before adding keeps repeated binding changes from subscribing the handler
            // more than once. The next line registers the matching unsubscription with the model's
            // disposables.
            sObjectPageViewModel.RefreshFieldsEvent -= RefreshViews;
            sObjectPageViewModel.RefreshFieldsEvent += RefreshViews;
            sObjectPageViewModel.AddDisposable(() => sObjectPageViewModel.RefreshFieldsEvent -= RefreshViews);
            sObjectPageViewModel.AddDisposable(this);
            ImageCache = new Dictionary<string, Image>();

            UpdateRecentlyViewedItems();
            await BuildViews();
        }

        protected void RefreshViews(HashSet<string> viewsToRefresh, EventArgs e)
        {
            // An empty set means refresh everything. For example, if the map holds "Name" and
            // "Phone", both rows are refreshed.
            if (viewsToRefresh.Count == 0)
            {
                viewsToRefresh = new HashSet<string>(RowDictionary.Keys);
            }

            foreach (string viewToRefresh in viewsToRefresh)
            {
                SObjectRowViewModel rvm = null;
                // Names that have no row in the current build are skipped.
                RowDictionary.TryGetValue(viewToRefresh, out rvm);
                if (rvm != null)
                {
                    // Each refresh is queued on the main thread and not awaited, so this method
                    // returns before the rows finish refreshing.
                    Device.InvokeOnMainThreadAsync(async () =>
                    {
                        await rvm.RefreshView(viewToRefresh);
                    });
                }
            }
        }

        #region Build Methods
        async private Task BuildViews()
        {
            // Set only on the first build, so a later layout mode change leaves the automation id
            // unchanged.
            if (TopLevelStack.AutomationId == null)
            {
                TopLevelStack.AutomationId = _viewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay
                    ? "Page_Detail_" + _viewModel.SObjectType
                    : "Page_Detail_" + _viewModel.SObjectType + "_Edit";
            }
            
            TopLevelStack.BackgroundColor = xpulsar.UIHelpers.PulsarStyle.MainBackgroundColor;
            // Old children are dropped here, and the next steps rebuild both the stack and the
            // lookup map.
            TopLevelStack.Children.Clear();

            var sObjectPageViewModel = BindingContext as SObjectViewModel;

            RowDictionary = new Dictionary<string, SObjectRowViewModel>();
            List<SFLayout.HeadingStruct> headingStructs = _viewModel.HeadingStructs;
            for (int sectionIndex = 0; sectionIndex < headingStructs.Count; ++sectionIndex)
            {
                var headingStruct = headingStructs[sectionIndex];

                // Only the first displayed section's header gets a 15-unit top margin.
                bool isFirst = (sectionIndex == 0);
                AddSectionHeader(headingStruct, sectionIndex, isFirst);

                int numRowsInSection = sObjectPageViewModel.NumberOfRowsInSection(sectionIndex);
                for (int rowIndex = 0; rowIndex < numRowsInSection; ++rowIndex)
                {
                    List<SFLayoutFieldInfo> fieldsForRow = sObjectPageViewModel.FieldsForSection(sectionIndex, rowIndex);
                    await AddTwoFieldsMaxToEachRow(fieldsForRow);
                }
            }
        }

        /// <summary>
        /// Pairs fields in order. For fields A, B, C: A sets i to 1; B makes i 2, so row (A, B) is
        /// added and i resets to 0; C sets i to 1, and after the loop row (C) is added. An empty
        /// list adds nothing.
        /// </summary>
        async Task AddTwoFieldsMaxToEachRow(List<SFLayoutFieldInfo> rowFieldList)
        {
            SFLayoutFieldInfo currentField = null;
            int i = 0;

            using (var iterator = rowFieldList.GetEnumerator())
            {
                while (iterator.MoveNext())
                {
                    SFLayoutFieldInfo previousField = currentField;
                    currentField = iterator.Current;
                    ++i;
                    if (i == 2)
                    {
                        await AddRow(new List<SFLayoutFieldInfo> { previousField, currentField });
                        i = 0;
                    }
                }

                if (i > 0)
                {
                    await AddRow(new List<SFLayoutFieldInfo> { currentField });
                }
            }
        }

        async Task AddRow(List<SFLayoutFieldInfo> rowFieldList)
        {
            SObjectRowViewModel rowModel = await SObjectRowViewModel.Create(rowFieldList, BindingContext as SObjectViewModel);

            SObjectDetailRowView theView = new SObjectDetailRowView(){ BindingContext = rowModel };
            TopLevelStack.Children.Add(theView);

            foreach (var fInfo in rowFieldList)
            {
                // A later row holding the same field name overwrites the earlier entry.
                RowDictionary[fInfo.Name] = rowModel;
            }
        }

        private void AddSectionHeader(SFLayout.HeadingStruct headingStruct, int sectionIndex, bool isFirst = false)
        {
            // Hidden headings add no view, but the section's rows are still built by the caller.
            if (headingStruct.shouldDisplay)
            {
                SObjectSectionHeadingModel pageModel = new SObjectSectionHeadingModel(headingStruct, sectionIndex);
                View theView = new SObjectSectionHeaderView(){ BindingContext = pageModel };
                if (isFirst)
                {
                    theView.Margin = new Thickness(0,15,0,0);
                }
                TopLevelStack.Children.Add(theView);
            }
        }



        #endregion
        #region Field Display Logic
        private void UpdateRecentlyViewedItems()
        {
            // Items with a null or empty id are not recorded.
            if (!String.IsNullOrEmpty(_viewModel.SObjectId))
            {
                App.currentSession.AddRecentListItem(_viewModel.SObjectType, _viewModel.SObjectId);
            }
        }

        /// <summary>
        /// For Event records, decides whether recurrence-related fields appear, and may clear
        /// isEditable through the ref parameter. For example, IsRecurrence with an empty raw value
        /// in an editable layout gives shouldShow false, so isEditable becomes false and the result
        /// is false. RecurrenceActivityId is hidden in create mode, when either recurrence flag is
        /// true, or when its formatted value is blank. Every other field returns true.
        /// </summary>
        private bool BespokeShouldDisplayField(SFLayoutFieldInfo fieldInfo, ref bool isCreatable, ref bool isEditable)
        {
            bool isEvent = _viewModel.SObjectType == "Event";
            bool isRecurrence = fieldInfo.Name == "IsRecurrence" || fieldInfo.Name == "IsRecurrence2";
            if (isEvent && isRecurrence)
            {
                string val = _viewModel.RawValueForFieldInMemoryExceptNumeric(fieldInfo.Name);
                bool shouldShow = val.Length > 0 ? BoolUtil.ToBoolean(val) : false;
                if ((isEditable || isCreatable) && !shouldShow)
                {
                    isEditable = false;
                    return false;
                }
                else
                {
                    return shouldShow;
                }
            }

            if (isEvent && fieldInfo.Name == "RecurrenceActivityId")
            {
                string val = _viewModel.RawValueForFieldInMemoryExceptNumeric("IsRecurrence");
                bool prim = val.Length > 0 ? BoolUtil.ToBoolean(val) : false;

                val = _viewModel.RawValueForFieldInMemoryExceptNumeric("IsRecurrence2");
                bool second = val.Length > 0 ? BoolUtil.ToBoolean(val) : false;

                bool edit = prim || second;
                if (edit || _viewModel.LayoutMode == SFLayoutMode.LayoutModeCreate)
                {
                    return false;
                }
                else
                {
                    var formattedValue = _viewModel.FormattedValueForFieldInMemory("RecurrenceActivityId");
                    if (string.IsNullOrWhiteSpace(formattedValue))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion
        #region Disposal
        ~SObjectDetailView()
        {
            // The false flag marks the finalizer path, while Dispose passes true for explicit
            // disposal.
            LUDisposableExtension.Dispose(this, false);
        }

        public virtual void Dispose()
        {
            LUDisposableExtension.Dispose(this, true);
        }

        /// <summary>
        /// No managed resources are released by this class.
        /// </summary>
        public virtual void ManagedDispose()
        {
        }

        public bool IsDisposed { get; set; }

        /// <summary>
        /// Stored for the LUDisposable contract, and this class does not change it itself.
        /// </summary>
        public int RetainCount { get; set; }

        public LUDisposePool Pool { get; set; }
        #endregion
    }
}
