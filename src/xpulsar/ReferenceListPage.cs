using Garnovia;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.UIHelpers;
using xpulsar.Util;
using xpulsar.CustomRenderedControls;
using xpulsar.Navigation;
using System.Threading.Tasks;

namespace xpulsar
{
    //=======================================================================
    //
    // View for displaying and selecting an CX referenceable object reference.
    //
    //=======================================================================
    /// <summary>
    /// 
    /// </summary>
    public class ReferenceListPage : ObjectListPage
    {
        //---------- PROPERTIES ----------//
        #region PROPERTIES

        //
        // Access the existing _viewModel attribute, casted as a IReferenceListPageViewModel.  This
        // allows us to support this derived environment without changing the interface of a lot of code.
        //
        private IReferenceListPageViewModel ViewModel => (IReferenceListPageViewModel)_viewModel;

        #endregion

        //---------- CONSTRUCTOR ----------//
        #region CONSTRUCTOR
        /// <summary>
        /// 
        /// </summary>
        /// <param name="viewModel"></param>
        public ReferenceListPage(IReferenceListPageViewModel viewModel,
                                 bool showNavigationBar = true) : base(viewModel, showNavigationBar)
        {
            // The editable style applies because this page is used to pick a value for a record
            // being edited.
            _overrideToEditStyle = true;
            _viewModel = viewModel;
            _topBarLeftActionTitle = global::Resources.AppResources.Cancel;
            _topBarLeftAction = viewModel.cancelAction;
            // These subscriptions are never removed here, so the view model keeps a reference to
            // this page for as long as it lives.
            ViewModel.PerformSearch += PerformSearch;
            ViewModel.BarcodeFilterFailure += ShowBarcodeFailureAlert;
            if (viewModel.ShowScanBarcode)
            {
                _topBarRightActionTitle = global::Resources.AppResources.LayoutUtil_showReferenceList_Scan_Barcode;
                // The scan button appears only when the caller asked for it at construction;
                // changing ShowScanBarcode later does not add it.
                _topBarRightAction = async () => await ViewModel.UseBarcodeScannerToSearch();
            }
            // A record created from this list's create button is picked: its edit page and this page close.
            this.Subscribe<SObjectEditPage, string>("SObjectCreated", async (sender, id) =>
            {
                await LUNavigation.PopAsync();
                ViewModel.DidSelectItem(new Dictionary<string, string> { { "Id", id } });
                await LUNavigation.PopAsync();
            });
        }
        #endregion

        public override void ManagedDispose()
        {
            this.UnsubscribeAll<SObjectEditPage, string>();
            base.ManagedDispose();
        }

        //---------- OVERRIDES ----------//
        #region OVERRIDES

        public void PerformSearch(object sender, string barcodeValue)
        {
            // A scanned value that adds no new filter is run as ordinary search text.
            SearchForString(barcodeValue);
        }

        public async void ShowBarcodeFailureAlert(object sender, string message)
        {
            // Reports a barcode filter that produced a query the count check rejected.
            await this.DisplayAlert(global::Resources.AppResources.ObjectDetailPageViewModel_GetBarcodeScannerPage_Barcode_Scan_Action,
                                    message, global::Resources.AppResources.OK);
        }

        /// <summary>
        /// Called when a list item is selected.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        protected override async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            await this.AcquireLockAsync(async () =>
            {
                if (e.SelectedItem == null)
                {
                    return;
                }

                var item = (IDictionary<string, string>)e.SelectedItem;
                var listViewControl = (ListView)sender;

                // Clearing the selection lets the same row be picked again and re-raises this
                // handler with null, which the check above ignores.
                listViewControl.SelectedItem = null;

                // An online-search record is synced first so the caller receives it as a local
                // record; the returned flag is not used.
                var handledAsOnlineSearchRecord = await SingleSyncRecordIfFromOnlineSearch(item);

                ViewModel.DidSelectItem(item);

                // The page pops itself after the callback has run, marshalled to the UI thread.
                Device.BeginInvokeOnMainThread(async () => await LUNavigation.PopAsync());
            });
        }
        
        /// <summary>
        /// 
        /// </summary>
        protected override async Task DrawLayout()
        {
            // Run standard layout
            await base.DrawLayout();

            // Runs after the base layout, so a barcode filter saved by an earlier scan is applied
            // once the list exists.
            await ViewModel.LoadDataWithBarcodeFiltersIfPresent();
        }

        #endregion
    }
}
