/*
 * Wraps one filter field as a bindable object that shows its current selection and lets the user
 * pick a new value from a searchable picklist page. Running the show command builds the picklist
 * page and pushes it. Choosing an item stores that item's dictionary in SelectedFilterItems, which
 * refreshes the label and flag and fires FilterChanged, and then pops the page.
 * SelectedFilterValue turns the stored selection into an escaped value for querying.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using xpulsar.Navigation;
using xpulsar.Util;
using Xamarin.Forms;

namespace xpulsar.ListViewPerformance
{
    public class FilterFieldInfoPresentationObject : Bindable, IFilterFieldInfoPresentationObject
    {
        private IDictionary<string, string> _selectedFilterItems;
        /// <summary>
        /// Every assignment, even null or the same dictionary, raises change notices for the label
        /// and the selected flag and fires FilterChanged.
        /// </summary>
        public IDictionary<string, string> SelectedFilterItems
        {
            get { return _selectedFilterItems; }
            set
            {
                _selectedFilterItems = value;
                OnPropertyChanged(nameof(SelectedFilterLabel));
                OnPropertyChanged(nameof(HasFilterSelected));
                FilterChanged?.Invoke(this, value);
            }
        }

        public event EventHandler<IDictionary<string, string>> FilterChanged;
        public FilterFieldInfo FilterFieldInfo { get; }

        public FilterFieldInfoPresentationObject(FilterFieldInfo filterFieldInfo)
        {
            this.FilterFieldInfo = filterFieldInfo;
        }

        public string SelectedFilterValue
        {
            get
            {
                if (SelectedFilterItems == null) return null;

                // Requires the selection to contain an entry keyed by the field name; that value
                // is escaped with SafenSQLString.
                string filterValue = SelectedFilterItems[FilterFieldInfo.fieldName];
                filterValue = filterValue.SafenSQLString();

                // For a reference field, the selected item's Id, when present, replaces the value
                // after passing through the session's id translation cache.
                if (SFObjectInfo.GetSFObjectInfo(FilterFieldInfo.sobjectType, out var objectInfo) &&
                    objectInfo.fieldType(FilterFieldInfo.fieldName) == "reference"
                    && SelectedFilterItems.TryGetValue("Id", out var id))
                {
                    filterValue = App.currentSession.SfSub.translateIdFromCache(id);
                }
                return filterValue;
            }
        }

        public string AutomationId => "Button_ListFilter:" + SelectedFilterLabel;

        /// <summary>
        /// Reads the value of the first entry. A null selection, an empty one (default pair, null
        /// value) or the localized "(All)" text all fall back to the field label, so "(All)" on a
        /// Status field shows "Status".
        /// </summary>
        public string SelectedFilterLabel => SelectedFilterItems?.FirstOrDefault().Value switch
        {
            null => FilterFieldInfo.fieldLabel,
            var label when label == $"({Resources.AppResources.All})" => FilterFieldInfo.fieldLabel,
            var label => label,
        };

        /// <summary>
        /// False when nothing is selected and for any selection whose label equals the field label,
        /// including the "(All)" case.
        /// </summary>
        public bool HasFilterSelected => SelectedFilterItems != null && SelectedFilterLabel != FilterFieldInfo.fieldLabel;

        private Task<PicklistPage> PicklistPageForFilterIndex()
        {
            // The view model is built on a worker thread while the page itself is created on the
            // main thread. The TaskCompletionSource hands that page back, and Task.Run unwraps the
            // inner task.
            return Task.Run(() =>
            {
                FilterPageViewModel vm = new FilterPageViewModel(FilterFieldInfo);
                vm.NavTitle = $"{Resources.AppResources.FilterBy} {FilterFieldInfo.fieldLabel}";
                vm.cancelAction = async () => { await LUNavigation.PopAsync(); };
                vm.selectedPicklistItem = async item =>
                {
                    // A null item means nothing was chosen, so the filter stays unchanged and the
                    // page is only popped.
                    if (item != null)
                    {
                        SelectedFilterItems = item;

                        ErrorUtil.LUAssert(FilterFieldInfo != null, $"Assertion failure");
                        var keyName = FilterFieldInfo.fieldName;
                        if (!item.TryGetValue(keyName, out var selected))
                        {
                            log.Warn($"PicklistPageForFilterIndex: did not find key '{keyName}'");
                            selected = $"({Resources.AppResources.Unknown})";
                        }
                    }
                    await LUNavigation.PopAsync();
                };
                TaskCompletionSource<PicklistPage> tcs = new TaskCompletionSource<PicklistPage>();
                Device.BeginInvokeOnMainThread(() =>
                {
                    PicklistPage page = new PicklistPage(vm, false);
                    page.HasSearchBar = true;
                    tcs.SetResult(page);
                });
                return tcs.Task;
            });
        }

        private async Task ShowPicklist()
        {
            var page = await PicklistPageForFilterIndex();

            await LUNavigation.PushAsync(page);
        }

        private ICommand _showFilterSelectionCommand;
        public ICommand ShowFilterSelectionCommand => _showFilterSelectionCommand ?? (_showFilterSelectionCommand = new Command(async f => await ShowPicklist()));
    }
}
