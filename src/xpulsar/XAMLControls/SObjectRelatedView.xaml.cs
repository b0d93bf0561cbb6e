/*
 * Switches between a list of related lists and a sub-view that shows one of them. Tapping an item
 * hooks that item's view model show and hide events to two handlers that flip which of the two
 * views is visible, then asks the view model to show itself. The view starts with the list
 * visible.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using xpulsar.Models;
using xpulsar.UIHelpers;
using xpulsar.Util;


namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SObjectRelatedView : ContentView
    {
        public RelatedListPageViewModel _viewModel;
        /// <summary>
        /// Write-only; the value is passed straight on to the header view.
        /// </summary>
        public LUDisposable ParentDisposable { set => XamlRelatedListHeaderView.ParentDisposable = value; }
        public SObjectRelatedView()
        {
            InitializeComponent();

            AutomationId = "RelatedListView";
            RelatedListsView.HeightRequest = this.Height;
            RelatedSubView.HeightRequest = this.Height;

            // Starts in list mode: list shown, sub-view hidden.
            RestoreRelatedLists(null, null);

            foreach (var childView in RelatedSubView.Children)
            {
                if (childView is SObjectQuickRelatedListView sQuickRelatedListView)
                {
                    sQuickRelatedListView.RelatedListView.HeightRequest = this.Height - 80d;
                    sQuickRelatedListView.RelatedListView.IsVisible = true;
                }
            }

        }

        private void RelatedListsView_ItemTapped(object sender, SelectedItemChangedEventArgs e)
        {

            if (e.SelectedItem == null)
                return; //ItemSelected is called on deselection, which results in SelectedItem being set to null

            var objListView = sender as ListView;

            var viewModel = e.SelectedItem as RelatedListViewModel;
            // Unsubscribing before subscribing keeps exactly one subscription per handler, even
            // when the same item is tapped repeatedly.
            viewModel.ShowRelatedListEvent -= ShowRelatedList;
            viewModel.HideRelatedListEvent -= RestoreRelatedLists;
            viewModel.ShowRelatedListEvent += ShowRelatedList;
            viewModel.HideRelatedListEvent += RestoreRelatedLists;
            viewModel.OnShowRelatedList(e);
           
            // Clearing the selection lets the same item be tapped again; it re-raises this
            // handler, which returns at the null check.
            objListView.SelectedItem = null;
        }

        private void ShowRelatedList(object sender, EventArgs e)
        {
           RelatedListsView.IsVisible = false;
            RelatedSubView.IsVisible = true;
        }

        private void RestoreRelatedLists(object sender, EventArgs args)
        {
            RelatedListsView.IsVisible = true;
            RelatedSubView.IsVisible = false;
        }

    }
}
