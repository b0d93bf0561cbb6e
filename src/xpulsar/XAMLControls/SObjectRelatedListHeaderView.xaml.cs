/*
 * Header view for a related list, whose three buttons are driven by the bound RelatedListViewModel
 * and its SuperModel. Each binding context change recomputes whether the delete button shows.
 * Toggling delete mode flips flags shared by the parent view and the model, and removes the
 * selected records when the mode is left. The search button builds a RelatedListPageVM that
 * carries the current list view's where clause into a new ObjectListPage, created on the main
 * thread and then pushed.
 */
#pragma warning disable CS0618

using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Models;
using Xamarin.Forms.Internals;
using xpulsar.Util;
using Resources;
using xpulsar.Navigation;

namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectRelatedListHeaderView : ContentView
    {
        /// <summary>
        /// Write-only; the same disposable is handed to all three buttons.
        /// </summary>
        public LUDisposable ParentDisposable
        {
            set
            {
                XamlPushSearchPageButton.ParentDisposable = value;
                XamlCancelButton.ParentDisposable = value;
                XamlDeleteRelatedItemButton.ParentDisposable = value;
            }
        }

        public SObjectRelatedListHeaderView()
        {
            InitializeComponent();
        }
        override protected void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetDeleteButtonVisibility(BindingContext as RelatedListViewModel);
        }

        /// <summary>
        /// Shows the button only when the setting does not hide it, the object is deleteable, and
        /// either field service is off or full edit on records is on. For example, field service on
        /// with full edit off gives false. Without a SuperModel it returns early, so the visibility
        /// is left unchanged.
        /// </summary>
        protected void SetDeleteButtonVisibility(RelatedListViewModel relatedModel)
        {
            var sm = relatedModel?.SuperModel;
            if (sm == null) return;

            var shouldShow = false;
            if (!sm.DeleteButtonHiddenBySetting)
            {
                if (sm.ObjectInfo.isDeleteable())
                {
                    var fieldServiceEnabled = SFSubUtilLocator.SubUtil.getFieldServiceEnabled();
                    var fieldServiceFullEditOnRecordsEnabled = SFSubUtilLocator.SubUtil.getFieldServiceFullEditOnRecordsEnabled();
                    shouldShow = fieldServiceEnabled is false || fieldServiceFullEditOnRecordsEnabled;
                }
            }

            XamlDeleteRelatedItemButton.SetValue(IsVisibleProperty, shouldShow);


        }

        public RelatedListViewModel ViewModel => BindingContext as RelatedListViewModel;

        /// <summary>
        /// Two-state toggle keyed on the parent view's IsRelatedAltActionEnabled. Leaving the mode
        /// deletes the selected records first, then clears both flags and restores the white and
        /// black colours. Entering it marks the button red.
        /// </summary>
        protected void ToggleDeleteMode(object sender, EventArgs e)
        {
            var relatedListModel = BindingContext as RelatedListViewModel;
            var view = relatedListModel.ParentView;
            if (view.IsRelatedAltActionEnabled)
            {
                view.RemoveSelectedRecords(relatedListModel);
                relatedListModel.IsDeleteEnabled = false;
                view.IsRelatedAltActionEnabled = false;
                XamlDeleteRelatedItemButton.BackgroundColor = Color.White;
                XamlDeleteRelatedItemButton.TextColor = Color.Black;
            }
            else
            {
                relatedListModel.IsDeleteEnabled = true;
                view.IsRelatedAltActionEnabled = true;
                XamlDeleteRelatedItemButton.BackgroundColor = Color.Red;
                XamlDeleteRelatedItemButton.TextColor = Color.White;
            }
        }

        protected void RestoreRelatedLists(object sender, EventArgs e)
        {
            // With no binding context there is no model to notify, so nothing happens.
            if (BindingContext == null) return;
            var relatedListModel = BindingContext as RelatedListViewModel;
            relatedListModel.OnHideRelatedList(e);
        }

        protected async void PushSearchPage(object sender, EventArgs e)
        {
            if (BindingContext == null) return;
            var relatedListModel = BindingContext as RelatedListViewModel;
            var ot = relatedListModel.ObjectType;
            if (string.IsNullOrEmpty(ot)) return;

            var rlsm = relatedListModel.SuperModel;
            // The search page needs a name field, so an alert is shown and the push is skipped.
            if (rlsm.GetNameField() == null)
            {
                await ErrorUtil.ShowAlert(global::Resources.AppResources.Error, AppResources.RelatedListSearchButton_PushSearchPage_NoNameField);
                return;
            }
            // Only the first Where entry of the selected list view is used, so the search keeps
            // that list's filter.
            var whereANDOrderBy = rlsm.GetListViewDictList(rlsm.SelectedListViewIndex);
            var where = whereANDOrderBy["Where"][0];

            var rlpvm = new RelatedListPageVM(ot);
            rlpvm.ParentWhereClause = where;

            // The page is built on the main thread, and the TaskCompletionSource lets this method
            // await it before pushing.
            var tcs = new TaskCompletionSource<ObjectListPage>();
            Device.BeginInvokeOnMainThread(() =>
            {
                var lookupListPage = new ObjectListPage(rlpvm, true);
                tcs.SetResult(lookupListPage);
            });
            var subpage = await tcs.Task;

            if (subpage != null) 
            {
                await LUNavigation.PushAsync(subpage);
            }
        }
    }    

    /// <summary>
    /// Page model for the related search, which adds ParentWhereClause to the query and limits it
    /// to the default list view.
    /// </summary>
    public class RelatedListPageVM : ObjectListPageViewModel
    {
        public RelatedListPageVM(String objectType) : base(objectType) { }

        public String ParentWhereClause { get; set; }

        public String GetExposedNameField()
        {
            // A null ObjectInfo passes a null object type to getNameField.
            return getNameField(this.ObjectInfo?.ObjectType);
        }

        protected override String AdditionalWhereClause()
        {
            return ParentWhereClause;
        }

        protected override Boolean shouldShowOnlyDefaultListView()
        {
            return true;
        }
    }
}
