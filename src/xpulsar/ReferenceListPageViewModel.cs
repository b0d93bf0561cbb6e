/*
 * Drives a list for picking a record of a reference table. GetReferenceListPage builds the view
 * model and its ReferenceListPage together from a table, an optional where clause and the caller's
 * callbacks. A barcode scan either becomes an extra where-clause filter or, when it adds nothing
 * new, is raised through PerformSearch so the page searches the scanned text. A stored filter is
 * applied in LoadDataWithBarcodeFiltersIfPresent: a COUNT query checks it, ResultsCXR is reloaded
 * with it once, and then the previous where clause is restored. Picking a row goes to
 * selectedReferenceItem, and cancelling pops the page before running the caller's action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Garnovia;
using xpulsar.CustomRenderedControls;
using xpulsar.Navigation;
using xpulsar.Util;
using System.Threading.Tasks;

namespace xpulsar
{
    public class ReferenceListPageViewModel : ObjectListPageViewModel, IReferenceListPageViewModel
    {
        //---------- FIELDS ----------//
        private Action _cancelAction;

        /// <summary>
        /// Pending barcode filter; while it is non-empty, the next
        /// LoadDataWithBarcodeFiltersIfPresent applies it once and then clears it.
        /// </summary>
        string _whereClauseFromBarcodeSetting = null;

        /// <summary>
        /// Read by the page constructor to decide whether a Scan Barcode action is added.
        /// </summary>
        public bool ShowScanBarcode { get; set; }

        string _whereClause;

        //---------- PROPERTIES ----------//
        #region PROPERTIES

        /// <summary>
        /// 
        /// </summary>
        public Action<IDictionary<string, string>> selectedReferenceItem { get; set; }

        public Action cancelAction
        {
            get
            {
                // Each read returns a new wrapper that queues the page pop on the main thread and
                // then runs the caller's action at once, so that action can run before the pop
                // finishes.
                return () =>
                {
                    Device.BeginInvokeOnMainThread(async () => await LUNavigation.PopAsync());
                    _cancelAction?.Invoke();
                };
            }
            set
            {
                _cancelAction = value;
            }
        }

        /// <summary>
        /// Raised when a scan adds no new filter; the page handles it by searching for the scanned
        /// text.
        /// </summary>
        public event EventHandler<string> PerformSearch;
        /// <summary>
        /// Raised with a failure message when the barcode-built clause fails the COUNT check.
        /// </summary>
        public event EventHandler<string> BarcodeFilterFailure;

        // added for reference types (ex. "WHERE devicetype = 'Native'")
        //   where clause for query into DB. This gets set before calling into buildListDataSource
        public string WhereClause
        {
            get
            {
                return _whereClause;
            }
            set
            {
                // A whole clause: its quoted values are escaped by whoever built it.
                _whereClause = value;
            }
        }
        /// <summary>
        /// The barcode scanner can also set WhereClause.
        /// </summary>
        #endregion

        //---------- CONSTRUCTOR ----------//
        #region CONSTRUCTOR
        public ReferenceListPageViewModel(string objectType) : base(objectType)
        {
        }
        #endregion

        //---------- BOOLS to DETERMINE BEHAVIOR ----------//
        #region BEHAVIOR

        public bool ForceEnableListViewSelector { get; set; }

        /// <summary>
        /// Overriding to enable "selected" ListView gesture (from settings) for ReferenceList endpoints.
        /// </summary>
        public override bool ListViewsEnabled
        {
            get
            {
                var base_enabled = base.ListViewsEnabled;
                var rl_enabled =
                    ForceEnableListViewSelector ||
                    Setting.Instance.IsReferenceListViewSelectorEnabled();

                // Both the base setting and either the force flag or the reference-list setting
                // must allow the selector; the force flag cannot override a base value of false.
                return base_enabled && rl_enabled;
            }
        }
        #endregion


        //---------- METHODS ----------//
        #region METHODS

        protected override string AdditionalWhereClause()
        {
            // Passes the caller's or the barcode's WhereClause into the base class's query
            // building.
            return WhereClause;
        }
        
        public void DidSelectItem(IDictionary<string, string> item)
        {
            // With no callback assigned, the selection is dropped.
            if (selectedReferenceItem != null)
            {
                selectedReferenceItem(item);
            }
        }
        public static ReferenceListPage
        GetReferenceListPage(string title,
                             string referenceTable,
                             Action<IDictionary<string, string>> selectionCallback,
                             Action cancelAction,
                             bool showScanBarcode = false,
                             string whereClause = null,
                             string listviewId = null)
        {
            // The page is created without a navigation bar, and every setting is applied before it
            // is constructed.
            var viewModel = new ReferenceListPageViewModel(referenceTable);
            viewModel.WhereClause = whereClause;
            viewModel.NavTitle = title;
            viewModel.cancelAction = cancelAction;
            viewModel.ShowScanBarcode = showScanBarcode;
            viewModel.InitialListviewId = listviewId;
            viewModel.selectedReferenceItem = selectionCallback;

            var listPage = new ReferenceListPage(viewModel, false);

            return listPage;
        }
        #endregion

        //---------- BARCODE METHODS ----------//
        #region BARCODE
        public async Task UseBarcodeScannerToSearch()
        {
            // Invoked by the scanner with each scanned value.
            Action<string> barcodeAction = barcodeValue =>
            {
                var barcodeScanWhereClause = SetWhereClauseFromBarcodeScannerIfNecessary(barcodeValue);
                if (BarcodeScanAddsANewFilter(barcodeScanWhereClause))
                {
                    // A new filter clears the old search text and LIKE clause so they do not
                    // narrow it further; the filter is only stored here and is applied when the
                    // page's DrawLayout calls LoadDataWithBarcodeFiltersIfPresent.
                    SearchText = "";
                    ResultsCXR.setLikeClause("");
                    _whereClauseFromBarcodeSetting = barcodeScanWhereClause;
                    return;
                }

                // Manually perform a search
                PerformSearch?.Invoke(this, barcodeValue);
            };
                
            // Push the barcode scanner.
            await LayoutUtil.pushBarcodeScanner(barcodeAction, this.SObjectType);
        }
        
        private bool BarcodeScanAddsANewFilter(string barcodeScanWhereClause)
        {
            // Examples: no targets and no lookup script gives "" and so false, which sends the
            // value to a text search; a clause equal to the current WhereClause also gives false.
            return !string.IsNullOrEmpty(barcodeScanWhereClause) && barcodeScanWhereClause != WhereClause;
        }

        public string SetWhereClauseFromBarcodeScannerIfNecessary(string scannedValue)
        {
            // Both the target field list and the lookup script are configured per reference table
            // in the settings.
            var targets = Setting.Instance.BarcodeScannerTargetsForReferenceTable(_sobjectType);
            var psl = Setting.Instance.BarcodeScanLookupWhereClauseAction(_sobjectType);

            // Returns "" only for an empty, non-null target list with no lookup script; a null
            // list does not satisfy Count == 0 and carries on to the script branch.
            if (targets?.Count == 0 && string.IsNullOrEmpty(psl))
            {
                return "";
            }

            var whereClause = WhereClause ?? "";

            // handle 'barcodescanner' specification targets
            if (targets?.Count > 0)
            {
                // Single quotes are doubled, so O'Neil becomes O''Neil inside the literal.
                var escapedValue = scannedValue?.Replace("'", "''");
                // Targets Name and Serial with value ABC give Name = 'ABC' and Serial = 'ABC'.
                var whereClauses = targets.Select(fieldName => fieldName + " = '" + escapedValue + "'").ToArray();
                
                // The whole OR group is joined with AND, giving e.g. "A AND (f1 = 'x' OR f2 = 'x')".
                if (whereClause.Length > 0)
                {
                    whereClause += " AND ";
                }

                var ors = string.Join(" OR ", whereClauses);
                // With no existing clause the result is just the parenthesised group, for example
                // (Name = 'ABC').
                whereClause = whereClause + "(" + ors + ")"; // if there are multiple lookups, at least wrap these in an with an outer AND
            }

            // handle 'barcodescanlookupwhereclause' specification target
            else
            {
            
                var pslWhereClause = Setting.Instance.BarcodeScanLookupWhereClauseAction(_sobjectType);
                var pslInstance = new PSL();
                var errorDetail = $"reference barcode scan lookup ({scannedValue})";
                // The lookup script runs synchronously by waiting on Result, and its ResultString
                // becomes the clause fragment.
                var result = pslInstance.Execute(pslWhereClause, null, null, null, errorDetail).Result;
            
                // AND is added only when both the existing clause and the script's result are
                // non-empty.
                if (whereClause.Length > 0 && result.ResultString.Length > 0)
                {
                    whereClause += " AND ";
                }
            
                whereClause += result.ResultString;
            }

            return whereClause;
        }

        public async Task LoadDataWithBarcodeFiltersIfPresent()
        {
            // Nothing is done unless a scan stored a filter.
            if(string.IsNullOrEmpty(_whereClauseFromBarcodeSetting))
            {
                return;
            }

            // Kept so that every exit path can put the caller's clause back.
            var oldWhereClause = WhereClause;
            // Puts the barcode clause into WhereClause, builds the full combined clause, sets it
            // on ResultsCXR and returns it for the check below.
            var sql = SetWhereClauseWithBarcodeFilters();
            var isMalformed = false;
            var returnsZeroRecords = false;
            CheckSQLFromBarcode(sql, ref isMalformed, ref returnsZeroRecords);
            if (isMalformed)
            {
                // A clause that fails the check is rolled back before the failure event is raised.
                ResetWhereClauseToPreBarcode(oldWhereClause);
                BarcodeFilterFailure?.Invoke(this, Resources.AppResources.ListView_QueryFailure);
                return;
            }
            try
            {
                var itemCount = 0;
                if (ListDataSource != null)
                {
                    // ResetAsync is awaited so the reload uses the barcode clause before it is
                    // replaced by the old one.
                    await ListDataSource.ResetAsync();
                    // The count is read after the reload completes.
                    itemCount = (int)ResultsCXR.cacheCount(); 

                    await Task.Delay(500);

                    // Restoring also clears the pending barcode filter, so it affects only this
                    // single reload.
                    ResetWhereClauseToPreBarcode(oldWhereClause);
                }
                // The label update runs on the main thread; itemCount stays 0 when there is no
                // data source.
                await Hlp.MainThreadActionAsync(() => { NumberOfRecordsLabelText = CreateNumberOfRecordsString(itemCount); });
            }
            catch (Exception ex)
            {
                // Any failure during the reload also restores the previous clause.
                ResetWhereClauseToPreBarcode(oldWhereClause);
                log.Error("Could not load reference results using barcode filters: " + ex.Message);
            }
        }

        private string SetWhereClauseWithBarcodeFilters()
        {
            WhereClause = _whereClauseFromBarcodeSetting;
            return SetWhereClause();
        }

        private void ResetWhereClauseToPreBarcode(string oldWhereClause)
        {
            WhereClause = oldWhereClause;
            SetWhereClause();
            _whereClauseFromBarcodeSetting = null;
        }

        /// <summary>
        /// The combined clause starts from the Where entry of the list view at
        /// SelectedListViewIndex, then gets the filter and additional (WhereClause) parts appended;
        /// a null result is not pushed to ResultsCXR.
        /// </summary>
        private string SetWhereClause()
        {
            var listViewDictList = GetListViewDictList(SelectedListViewIndex);
            string whereClause = listViewDictList["Where"][0];
            appendFilterWhereClause(ref whereClause);
            AppendAdditionalWhereClause(ref whereClause);

            if (whereClause != null)
            {
                ResultsCXR.setWhereClause(whereClause);
            }

            return whereClause;
        }

        private void CheckSQLFromBarcode(string whereClause, ref bool isMalformed, ref bool returnsZeroRecords)
        {
            // Use the various settings to build a FROM clause.
            var fromClause = buildFromClause();
            // A FROM part X with the clause A = 1 gives SELECT COUNT() AS RECORD_COUNT FROM X
            // WHERE A = 1; an empty clause leaves out the WHERE.
            var query = "SELECT COUNT() AS RECORD_COUNT FROM " + fromClause;
            query = string.IsNullOrEmpty(whereClause) ? query : query + " WHERE " + whereClause;
            var sfSub = App.currentSession.SfSub;
            var errCont = new ErrorContainer();
            var objList = new SObjectDataList();
            var rc = (DbResult_t)sfSub.readSqlList(errCont, query, objList);
            // The clause counts as malformed when the query fails or does not return exactly one
            // row.
            if (rc != DbResult_t.DB_RESULT_OK || objList.Count != 1)
            {
                log.Error($"LoadListViewIndex: failed to query list view count prior to loading list view ({SObjectType}, {rc}, {objList.Count})");
                if (whereClause == "(())")
                {
                    log.Error("Cannot construct 'where clause' for ListView. Necessary field(s) may not be synced.");
                }
                isMalformed = true;
                return;
            }
            var objData = objList[0];
            var recordCount = 0;
            objData.getFieldInt("RECORD_COUNT", ref recordCount);
            // A count of zero is reported through returnsZeroRecords and does not mark the clause
            // as malformed.
            if (recordCount == 0)
            {
                returnsZeroRecords = true;
            }
        }
        #endregion
    }
}
