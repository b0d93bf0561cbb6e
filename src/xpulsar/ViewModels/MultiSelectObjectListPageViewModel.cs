/*
 * Backs the multi-select list. It is built from a parameters dictionary, narrows the base list
 * query with an extra where clause and extra select fields, and keeps a toggled set of tapped
 * rows. On Next, each selected row becomes a new field dictionary: a copy of the default values
 * plus fields copied through the mapping. These dictionaries feed a MultiEditPageViewModel, whose
 * page is created on the main thread. The mapping is read both ways: its values name fields on the
 * listed rows, and its keys name fields on the objects to create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace xpulsar.ViewModels
{
    public class MultiSelectObjectListPageViewModel : ObjectListPageViewModel, IMultiSelectObjectListPageViewModel
    {
        
        
        #region IVars
        
        IDictionary<string, string> _defaultValues;

        string _multiCreateObjectType;

        string _multiSelectWhereClause;

        /// <summary>
        /// Each value is a field read from a listed row, such as Product2Id. Each key is the field
        /// written on the new object.
        /// </summary>
        Dictionary<string, string> _fieldMappingDict;

        List<IDictionary<string, string>> _selectedObjectList;
        
        public Action CancelAction { get; set; }
        
        public IObjectDetailPageViewModel ParentPVM { get; set; }
        
        #endregion

        #region Ctors

        /// <summary>
        /// The object type, where clause, default values and mapping entries must all be present
        /// and of the cast types, or the indexer and casts throw. The multi-create type is
        /// optional: if it is missing or not a string, it becomes null.
        /// </summary>
        public MultiSelectObjectListPageViewModel(Dictionary<string, object> parameters, Action cancelAction) : base((string)parameters[Setting.MSP_MultiSelectObjectTypeKey])
        {
            _multiSelectWhereClause = (string)parameters[Setting.MSP_MultiSelectWhereClauseKey];
            _defaultValues = (Dictionary<string, string>)parameters[Setting.MSP_DefaultValuesKey];
            parameters.TryGetValue(Setting.MSP_MultiCreateObjectTypeKey, out var duplicateValueObj);
            _multiCreateObjectType = duplicateValueObj as string;
            _fieldMappingDict = (Dictionary<string, string>)parameters[Setting.MSP_FieldMappingDictKey];
            IsMultiSelect = true;
            CancelAction = cancelAction;
            if ((string) parameters[Setting.MSP_MultiSelectObjectTypeKey] == "PricebookEntry")
            {
                ExcludedFilterFields.Add(Setting.Pricebook2IdFieldName);
            }
        }

        #endregion
        
        protected override string AdditionalWhereClause()
        {
            return _multiSelectWhereClause;

        }

        protected override List<string> AdditionalSelectFields()
        {
            // Adds the mapping's values to the query so each row holds the fields that
            // MultiEditPageOnNextButtonPressed reads by indexer.
            List<string> retval = new List<string>();
            var newFields = _fieldMappingDict;
            foreach (var entry in newFields)
            {
                string key = entry.Value;
                retval.Add(key);
            }

            return retval;
        }

        public override bool ListViewsEnabled => false;

        public void DidTapItem(IDictionary<string, string> item)
        {
            // Contains and Remove use the item objects' own equality, so the same row object
            // tapped twice leaves the selection.
            if (SelectedItems.Contains(item))
            {  
                SelectedItems.Remove(item);
            }
            else
            {
                SelectedItems.Add(item);
            }
        }

        public Task<MultiEditPage> MultiEditPageOnNextButtonPressed()
        {
            // Runs on a thread-pool thread. Task.Run unwraps the inner Task<MultiEditPage>, so
            // callers await the page itself.
            return System.Threading.Tasks.Task.Run(() =>
            {
                if (SelectedItems.Count == 0)
                {
                    return Task.FromResult<MultiEditPage>(null);
                }
                
                // 1. Construct a list of dictionaries for MCVM 
                _selectedObjectList = new List<IDictionary<string, string>>();
                foreach (var item in SelectedItems)
                {
                    // Each row starts from its own copy of the defaults, so values set for one row
                    // never reach another.
                    var duplicateValues = new Dictionary<string, string>(_defaultValues);
                    var newFields = _fieldMappingDict;
                    foreach (var entry in newFields)
                    {
                        string fieldToCopyTo = entry.Value; // ex - Product2Id
                        string fieldToCopyFrom = entry.Key; //   'OpportunityLineItem.Product2.Id'
                        // The indexer throws if the row lacks the field. A null value is skipped,
                        // which leaves the default, or no entry, under the target key.
                        var result = item[fieldToCopyTo]; // gets value from this value, ex - queried id for Product2Id
                        if (result != null)
                        {
                            // A mapped value overwrites any default stored under the same target
                            // key.
                            duplicateValues[fieldToCopyFrom] = result;
                        }
                    } 
                    _selectedObjectList.Add(duplicateValues);
                }
                
                // _selectedObjectList is replaced on every non-empty Next press.
                MultiEditPageViewModel mcvm = new MultiEditPageViewModel(_multiCreateObjectType, CancelAction, MultiCreateMode_t.CreateFromMultiSelect, _selectedObjectList, ParentPVM);

                TaskCompletionSource<MultiEditPage> tcs = new TaskCompletionSource<MultiEditPage>();

                // The page is a Xamarin.Forms element, so it is constructed on the main thread,
                // and the returned task completes only after this callback sets the result.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MultiEditPage retval = new MultiEditPage(mcvm);

                    tcs.SetResult(retval);
                });

                return tcs.Task;
            });
        }
    }
}
