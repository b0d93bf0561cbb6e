/*
 * Builds the edit form for one flow screen from the view model set as BindingContext, and
 * refreshes single rows when that view model reports changed fields. On each binding change it
 * subscribes to RefreshFieldsEvent, registers cleanup with the view model, and then rebuilds
 * TopLevelStack: for each section an optional header, then one row view per row, each backed by an
 * SObjectEditRowViewModel. While building, it maps every field name to the row view model that
 * shows it, and RefreshViews uses that map to send each refresh to the right row. ManagedDispose
 * empties both the stack and the map.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using PulsarFlow;
using xpulsar.Models;
using xpulsar.Util;
using xpulsar.UIHelpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace xpulsar.XAMLControls
{
    /// <summary>
    /// The fields of one flow screen, section by section, as edit rows. BindingContext is the
    /// flow screen's view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PulsarFlowEditDetailView : ContentView, LUDisposable
    {
        /// <summary>
        /// Several fields in one row map to the same view model. The map is null until the first
        /// build and is replaced by a new one on every build and on ManagedDispose.
        /// </summary>
        Dictionary<string, SObjectRowViewModel> RowDictionary;

        public PulsarFlowEditDetailView()
        {
            InitializeComponent();
        }

        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            IFlowViewModel flowModel = BindingContext as IFlowViewModel;
            // A context that is not an IFlowViewModel, including null, leaves the current rows and
            // subscriptions as they are.
            if (flowModel == null)
            {
                return;
            }
            // Unsubscribing first keeps the handler registered once when the same view model is
            // bound again.
            flowModel.RefreshFieldsEvent -= RefreshViews;
            flowModel.RefreshFieldsEvent += RefreshViews;
            // When the view model is disposed, it drops the handler and disposes this view.
            flowModel.AddDisposable(() => { flowModel.RefreshFieldsEvent -= RefreshViews; });
            flowModel.AddDisposable(this);
            // The subscription is made before the build. Because BuildViews replaces the map
            // first, a refresh that arrives while rows are still being created reaches only the
            // rows already built.
            await BuildViews(flowModel);
        }

        /// <summary>
        /// The finalizer and Dispose both go through Dispose(bool), passing false from the
        /// finalizer and true from Dispose.
        /// </summary>
        ~PulsarFlowEditDetailView()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        public void ManagedDispose()
        {
            this.TopLevelStack.Children.Clear();
            // A fresh empty map makes any later refresh event a no-op.
            this.RowDictionary = new Dictionary<string, SObjectRowViewModel>();
        }

        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }

        /// <summary>
        /// Rows are refreshed one after another, in the order of the set. A row that shows several
        /// changed fields is refreshed once for each of those field names.
        /// </summary>
        protected async void RefreshViews(HashSet<string> viewsToRefresh, EventArgs e)
        {
            foreach (string fieldName in viewsToRefresh)
            {
                // Changed fields with no row on this screen are skipped.
                SObjectRowViewModel rowViewModel = null; RowDictionary?.TryGetValue(fieldName, out rowViewModel);
                if (rowViewModel != null)
                {
                    await rowViewModel.RefreshView(fieldName);
                }
            }
        }

        private async Task BuildViews(IFlowViewModel flowModel)
        {
            // For example, an SObjectType of "Account" gives "Page_Detail_Account_Edit".
            TopLevelStack.AutomationId = "Page_Detail_" + PulsarAppFlowViewModel.SObjectType + "_Edit";
            TopLevelStack.BackgroundColor = PulsarStyle.MainBackgroundColor;
            // Clearing the stack and starting a new map makes a rebind rebuild from scratch
            // instead of appending to the old rows.
            this.TopLevelStack.Children.Clear();
            RowDictionary = new Dictionary<string, SObjectRowViewModel>();
            List<SFLayout.HeadingStruct> headingStructs = flowModel.HeadingStructs;
            for (int sectionIndex = 0; sectionIndex < headingStructs.Count; sectionIndex++)
            {
                // The first section always counts as first, even when its header is hidden, so in
                // that case no header gets the top gap.
                this.AddSectionHeader(headingStructs[sectionIndex], sectionIndex, sectionIndex == 0);
                int numRows = flowModel.NumberOfRowsInSection(sectionIndex);
                for (int rowIndex = 0; rowIndex < numRows; rowIndex++)
                {
                    List<SFLayoutFieldInfo> rowFieldList = flowModel.FieldsForSection(sectionIndex, rowIndex);
                    // Each row's creation is awaited before the next one starts, which keeps the
                    // row views in layout order.
                    SObjectRowViewModel rowViewModel = await SObjectEditRowViewModel.Create(rowFieldList, flowModel);

                    this.TopLevelStack.Children.Add(new SObjectDetailRowView() { BindingContext = rowViewModel });
                    foreach (SFLayoutFieldInfo fieldInfo in rowFieldList)
                    {
                        // If a field name appears in more than one row, the later row wins.
                        this.RowDictionary[fieldInfo.Name] = rowViewModel;
                    }
                }
            }
        }

        private void AddSectionHeader(SFLayout.HeadingStruct headingStruct, int sectionIndex, bool isFirst)
        {
            if (headingStruct.shouldDisplay)
            {
                View sectionHeaderView = new SObjectSectionHeaderView() { BindingContext = new SObjectSectionHeadingModel(headingStruct, sectionIndex) };
                // Only the first section's header gets the top gap.
                if (isFirst)
                {
                    // Thickness takes left, top, right and bottom, so this adds 15 above the
                    // header only.
                    sectionHeaderView.Margin = new Thickness(0, 15, 0, 0);
                }
                this.TopLevelStack.Children.Add(sectionHeaderView);
            }
        }
    }
}
