/*
 * Lets the user pick several records from a list by tapping them, then go on with a top-bar Next
 * button. The constructor rewires the base page's top bar: the left button runs the view model's
 * CancelAction, and the right button runs NextButtonPressed. Taps toggle items in the view model's
 * selection, and the ListView's own selection is cleared rather than used. Next either runs a
 * caller-supplied NextAction or asks the view model for a MultiEditPage and pushes it while an
 * activity popup is shown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;
using xpulsar.Navigation;
using xpulsar.ViewModels;

namespace xpulsar
{
    public class MultiSelectObjectListPage : ObjectListPage
    {
        /// <summary>
        /// Casts the base page's untyped _viewModel on every use, so _viewModel must always hold an
        /// IMultiSelectObjectListPageViewModel.
        /// </summary>
        IMultiSelectObjectListPageViewModel ViewModel => (IMultiSelectObjectListPageViewModel) _viewModel;
        
        /// <summary>
        /// When set, this fully replaces the default Next behaviour, and the view model's
        /// page-building path is skipped.
        /// </summary>
        public Action NextAction { get; set; }

        public string NextTitle
        {
            get
            {
                return _topBarRightActionTitle;
            }
            set
            {
                _topBarRightActionTitle = value;
            }
        }
        
        public MultiSelectObjectListPage(IMultiSelectObjectListPageViewModel viewModel, bool showNavigationBar = false) : base(viewModel, showNavigationBar)
        {
            _viewModel = viewModel;
            _topBarLeftActionTitle = global::Resources.AppResources.Cancel;
            _topBarLeftAction = ViewModel.CancelAction;
            _topBarRightActionTitle = global::Resources.AppResources.Next;
            _topBarRightAction = NextButtonPressed;
        }

        protected override async Task DrawLayout()
        {
            await base.DrawLayout();
            // If more than one child has this style id, only the last one found is removed.
            View toolbar = null;
            foreach (var next in MainLayout.Children)
            {
                if (next.StyleId == "BOTTOM_TOOLBAR")
                {
                    toolbar = next;
                }
            }

            if (toolbar != null)
            {
                // Removal waits until after the loop because changing Children while enumerating
                // it would throw.
                MainLayout.Children.Remove(toolbar);
            }
        }

        protected override void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            this.AcquireLock(() =>
            {
                // Clearing SelectedItem below raises the selection event again with a null item,
                // which returns here.
                if (e.SelectedItem == null)
                {
                    return; 
                }

                IDictionary<string, string> item = (IDictionary<string, string>) e.SelectedItem;
                ((ListView)sender).SelectedItem = null;
            });
        }

        protected override void OnTapped(object sender, ItemTappedEventArgs e)
        {
            this.AcquireLock(() =>
            {
                IDictionary<string, string> item = (IDictionary<string, string>) e.Item;
                // Selection is toggled on tap, so tapping the same row a second time removes it
                // from the selection.
                ViewModel.DidTapItem(item);
            });
        }

        async void NextButtonPressed()
        {
            await this.AcquireLockAsync(async () =>
            {
                if (NextAction != null)
                {
                    NextAction();
                    return;
                }
                else
                {
                    MultiEditPage mep = await ViewModel.MultiEditPageOnNextButtonPressed();
                    // A null page means the selection was empty, because the view model returns
                    // null in that case, so nothing happens.
                    if (mep != null)
                    {
                        // The popup stays up until the push has finished.
                        await ActivityPopup.Show(global::Resources.AppResources
                            .MultiSelectObjectListPage_NextButtonPressed_Opening_Multi_Create_Screen___);
                        await LUNavigation.PushAsync(mep);
                        await ActivityPopup.Hide();
                    }
                }
            });
        }
    }
}
