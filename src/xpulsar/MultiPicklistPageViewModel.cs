/*
 * Keeps a multi-selection of picklist rows and turns it into text when Done is pressed.
 * DidSelectPicklistItem toggles a row in SelectedItems, and new rows are appended, so the list
 * keeps tap order. DoneButtonPressed joins each selected row's "label" and "value" entries into
 * two "; "-separated strings, then calls doneAction if one is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using xpulsar.Util;

namespace xpulsar
{
    public class MultiPicklistPageViewModel : PicklistPageViewModel, IMultiPicklistPageViewModel {
        public string SelectedItemsString { get; private set; }
        public string SelectedItemsValuesString { get; private set; }
        public Action doneAction { get; set; }

        public MultiPicklistPageViewModel(string sobjectType = "")
            : base (sobjectType) {
            IsMultiSelect = true;
        }
        public override void DidSelectPicklistItem(IDictionary<string, string> item)
        {
            // Removal builds a new list holding every entry that is not the same instance as item,
            // and assigns it, rather than editing the current list in place.
            if (SelectedItems.Contains(item))
            {
                var tmpItems = new List<IDictionary<string, string>>();
                for (int index = 0; index < SelectedItems.Count; index++)
                {
                    var tmpItem = SelectedItems[index];
                    if (tmpItem != item)
                        tmpItems.Add(tmpItem);
                }
                SelectedItems = tmpItems;
            }
            else
            {
                SelectedItems.Add(item);
            }
        }
        public void DoneButtonPressed()
        {
            string valueString = "";
            string valuesString = "";
            // Example: rows labelled A and B with values a and b give "A; B" and "a; b"; with no
            // selection both strings are empty.
            for (int index = 0; index < SelectedItems.Count; index++)
            {
                var item = SelectedItems[index];
                if (index > 0)
                {
                    valueString += "; ";
                    valuesString += "; ";
                }
                valueString += item["label"];
                valuesString += item["value"];
            }
            SelectedItemsString = valueString;
            SelectedItemsValuesString = valuesString;
            // Both strings are stored before doneAction runs, so the callback can read them.
            if (doneAction != null)
            {
                doneAction();
            }
        }
    }
}
