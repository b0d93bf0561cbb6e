/*
 * Builds a vertical stack of section headers and field rows for the SObjectViewModel bound as
 * context, and refreshes single rows when that view model raises its refresh event. On each
 * binding-context change it subscribes RefreshViews, registers the unsubscription and itself with
 * the view model's disposables, then rebuilds. BuildViews fills RowDictionary, which maps each
 * field name to its row view model, so RefreshViews can find the row to update. A generation
 * counter makes an older, still-awaiting build stop once a newer one starts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using xpulsar.Models;
using xpulsar.Util;
using xpulsar.UIHelpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectEditDetailView : ContentView, LUDisposable
    {
        ObjectDetailPageViewModel _viewModel;
        Dictionary<string, SObjectRowViewModel> RowDictionary;
        /// <summary>
        /// Incremented by each BuildViews call; a build whose captured value no longer matches
        /// stops adding rows.
        /// </summary>
        private int _buildGeneration;

        public SObjectEditDetailView()
        {
            InitializeComponent();
        }

        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SObjectViewModel svm = BindingContext as SObjectViewModel;
            if (svm == null) return;
            _viewModel = svm.SuperModel.DetailPVM as ObjectDetailPageViewModel;
            // Removing before adding keeps a single subscription even when the same model is bound
            // again.
            svm.RefreshFieldsEvent -= RefreshViews;
            svm.RefreshFieldsEvent += RefreshViews;
            svm.AddDisposable(() => { svm.RefreshFieldsEvent -= RefreshViews; });    
            svm.AddDisposable(this);  
            await BuildViews();
        }

        ~SObjectEditDetailView()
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
            // A fresh empty dictionary means later RefreshViews lookups find no rows to refresh.
            this.RowDictionary = new Dictionary<string, SObjectRowViewModel>();
        }

        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }

        protected async void RefreshViews(HashSet<string> viewsToRefresh, EventArgs e)
        {
            foreach (string fieldName in viewsToRefresh)
            {
                // Field names with no built row are skipped.
                SObjectRowViewModel rowViewModel = null; RowDictionary.TryGetValue(fieldName, out rowViewModel);
                if (rowViewModel != null)
                {
                    await rowViewModel.RefreshView(fieldName);
                }
            }
        }

        private async Task BuildViews() {
            // Example: build 1 awaits Create, the context changes and build 2 takes generation 2;
            // when build 1 resumes it sees 1 != 2 and returns without touching the stack.
            int generation = ++_buildGeneration;
            TopLevelStack.AutomationId = _viewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay ? "Page_Detail_" + _viewModel.SObjectType : "Page_Detail_" + _viewModel.SObjectType + "_Edit";
            TopLevelStack.BackgroundColor = PulsarStyle.MainBackgroundColor;
            // Clearing here drops rows from any earlier or abandoned build.
            this.TopLevelStack.Children.Clear();
            RowDictionary = new Dictionary<string, SObjectRowViewModel>();
            SObjectViewModel viewModel = this.BindingContext as SObjectViewModel;
            List<SFLayout.HeadingStruct> headingStructs = _viewModel.HeadingStructs;
            for (int sectionIndex = 0; sectionIndex < headingStructs.Count; sectionIndex++)
            {
                this.AddSectionHeader(headingStructs[sectionIndex] , sectionIndex, sectionIndex == 0);
                int numRows = viewModel.NumberOfRowsInSection(sectionIndex);
                for (int rowIndex = 0; rowIndex < numRows; rowIndex++)
                {
                    List<SFLayoutFieldInfo> rowFieldList = viewModel.FieldsForSection(sectionIndex, rowIndex);
                    SObjectEditRowViewModel rowViewModel = await SObjectEditRowViewModel.Create(rowFieldList, viewModel);
                    if (generation != _buildGeneration) return;
                    SObjectRowViewModel svm = rowViewModel;

                    SObjectDetailRowView view = new SObjectDetailRowView() { BindingContext = svm };

                    this.TopLevelStack.Children.Add(view);
                    foreach (SFLayoutFieldInfo fieldInfo in rowFieldList)
                    {
                        // Every field in the row points to the same row view model; a field listed
                        // in several rows ends up mapped to the last one.
                        this.RowDictionary[fieldInfo.Name] = svm;
                    }
                }
            }
        }

        private void AddSectionHeader(SFLayout.HeadingStruct headingStruct, int sectionIndex, bool isFirst = false) {
            // A hidden heading adds nothing, but sectionIndex still advances in the caller, so
            // rows stay matched to their section.
            if (headingStruct.shouldDisplay) {
                SObjectSectionHeadingModel headingModel = new SObjectSectionHeadingModel(headingStruct, sectionIndex);
                View sectionHeaderView = new SObjectSectionHeaderView() { BindingContext = headingModel };
                if (isFirst) {
                    // Only the first section's header gets the top margin of 15; if that heading
                    // is hidden, no header gets it.
                    sectionHeaderView.Margin = new Thickness(0, 15, 0, 0);
                }
                this.TopLevelStack.Children.Add(sectionHeaderView);
            }            
        }
    }
}
