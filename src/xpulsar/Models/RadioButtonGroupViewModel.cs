/*
 * Backs a RadioButtonGroup control. It keeps the item dictionaries and the group's RadioControl
 * buttons side by side, so the button at index i stands for the item at index i. The static
 * factory builds the view model and the group, then applies preselected values. Each selection
 * change passes through RadioButtonSelected, which clears other buttons in single-select mode and
 * reports the selected item dictionaries to the callback.
 */
using xpulsar.CustomRenderedControls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace xpulsar.Models
{
    public class RadioButtonGroupViewModel
    {
        private RadioButtonGroupViewModel(List<IDictionary<string,string>> radioItems, bool multipleSelectionAllowed, Action<List<IDictionary<string, string>>> selectedCallback)
        {
            Callback = selectedCallback;
            Items = radioItems;
            MultiSelect = multipleSelectionAllowed;
            GroupButtons = new List<RadioControl>();
        }

        public bool MultiSelect { get; set; }
        public List<IDictionary<string,string>> Items { get; set; }
        public List<RadioControl> GroupButtons { get; set; }
        /// <summary>
        /// May be null, in which case selection changes are not reported.
        /// </summary>
        private Action<List<IDictionary<string, string>>> Callback { get; set; }

        /// <summary>
        /// The constructor is private, so groups are only built here.
        /// </summary>
        public static RadioButtonGroup GetRadioButtonGroup(List<IDictionary<string, string>> radioItems, bool multipleSelectionAllowed, List<string> preSelectedValues, Action<List<IDictionary<string, string>>>  selectedCallback)
        {
            RadioButtonGroupViewModel vm = new RadioButtonGroupViewModel(radioItems, multipleSelectionAllowed, selectedCallback);
            RadioButtonGroup radioBtnGrp = new RadioButtonGroup(vm);

            if(preSelectedValues != null)
            {
                // GroupButtons is indexed in step with radioItems, so this assumes the
                // RadioButtonGroup constructor has added one button per item in item order. Items
                // without a "value" key are never preselected.
                for(int i = 0; i < radioItems.Count; i++)
                {
                    string itemValue;
                    if(radioItems[i].TryGetValue("value", out itemValue) && preSelectedValues.Contains(itemValue))
                        vm.GroupButtons[i].IsSelected = true;
                }
            }

            return radioBtnGrp;
        }

        public void RadioButtonSelected(RadioControl sender)
        {
            // Only a newly selected button clears the others; deselecting a button leaves the rest
            // unchanged. In multi-select mode nothing is cleared.
            if (!MultiSelect && sender.IsSelected)
            {
                foreach(var radioBtn in GroupButtons)
                {
                    if (sender != radioBtn)
                        radioBtn.IsSelected = false;
                }
            }

            // The callback gets the full current selection, which can be an empty list.
            var selectedValues = SelectedValues();
            if(Callback != null)
                Callback(selectedValues);
        }

        private List<IDictionary<string,string>> SelectedValues()
        {
            List<IDictionary<string, string >> selectedItems = new List<IDictionary<string, string>>();
            try
            {
                // Pairs each button with the item at the same index and keeps the items whose
                // button is selected. For example, items [A, B, C] with buttons [off, on, on] give
                // [B, C]. If there are more buttons than items, Items[index] throws. The exception
                // is logged and the empty list is returned.
                selectedItems = GroupButtons
                            .Select((RadioControl radioBtn, int index) => (Items[index], radioBtn.IsSelected))
                            .Where(p1 => p1.Item2)
                            .Select(p2 => p2.Item1)
                            .ToList();
            }
            catch(Exception e)
            {
                log.Error($"Exception retrieving radio button values: '{e}'");
            }

            return selectedItems;
        }
    }
}
