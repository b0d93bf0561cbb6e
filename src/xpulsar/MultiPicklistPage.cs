/*
 * Provides the multi-select variant of the picklist page. The top bar's right action is titled
 * with the Done resource and calls the view model's DoneButtonPressed, and each tapped row is
 * passed to the view model's DidSelectPicklistItem. Selection events only clear the row highlight.
 * Both row handlers run their work through LockoutExtension.AcquireLock.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using xpulsar.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace xpulsar
{
    public class MultiPicklistPage : PicklistPage
    {
        public MultiPicklistPage(IMultiPicklistPageViewModel viewModel, bool showNavigatonBar = true)
            : base (viewModel, showNavigatonBar) {
            _topBarRightActionTitle = global::Resources.AppResources.Done;
            _topBarRightAction = () =>
            {
                viewModel.DoneButtonPressed();
            };
        }
        protected override async Task DrawLayout()
        {
            await base.DrawLayout();
        }
        protected override void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            LockoutExtension.AcquireLock(this, () =>
            {
                if (e.SelectedItem == null)
                    return; //This gets called on binding changes.

                //cancel highlight when return (back keyboard)
                ListView view = (ListView)sender;
                // Setting SelectedItem to null raises this handler again with a null item, which
                // the check above returns from; the selection work itself happens in OnTapped.
                view.SelectedItem = null;
            });
        }

        protected override void OnTapped(object sender, ItemTappedEventArgs e)
        {
            LockoutExtension.AcquireLock(this, () =>
            {
                // The cast expects every list item to be a string dictionary; any other item type
                // throws here.
                IDictionary<string, string> item = (IDictionary<string, string>)e.Item;
                ((IMultiPicklistPageViewModel)_viewModel).DidSelectPicklistItem(item);
            });
        }
    }
}
