/*
 * Shows related objects in a list, choosing a compact or wide row layout by screen width whenever
 * the binding context is set, then asking the bound RelatedListViewModel to load its items. Row
 * selections go to the view model, and the selection is then cleared so the same row can be chosen
 * again.
 */
namespace xpulsar.XAMLControls
{
    using xpulsar.Models;
    using Xamarin.Forms;
    
    /// <summary>
    /// SObjectQuickRelatedListView
    /// </summary>
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SObjectQuickRelatedListView : global::Xamarin.Forms.ContentView
    {
        public Xamarin.Forms.ListView RelatedListView;
        private Xamarin.Forms.ContentView RelatedListViewHeader;

        public SObjectQuickRelatedListView()
        {
            this.InitializeComponent();
            // These fields hold the XAML-named elements, so they must be assigned after
            // InitializeComponent creates them.
            RelatedListView = relatedListView;
            RelatedListViewHeader = relatedListHeader;            

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();            
            if (this.BindingContext == null)
                return;

            // Below 600 width, rows get variable-height tall templates and the column header is
            // hidden; otherwise rows use a fixed height and the header shows.
            if(App.ScreenWidth < 600)
            {
                RelatedListView.HasUnevenRows = true;
                RelatedListView.ItemTemplate = (DataTemplate)this.Resources["TallTemplate"];
                RelatedListViewHeader.IsVisible = false;
            }
            else
            {
                RelatedListView.RowHeight = xpulsar.UIHelpers.PulsarStyle.RelatedObjectListRowHeight;
                RelatedListView.ItemTemplate = (DataTemplate)this.Resources["WideTemplate"];
                RelatedListViewHeader.IsVisible = true;
            }

            this.ViewModel.LoadRelatedObjects();
    
        }

        public RelatedListViewModel ViewModel
        {
            get
            {
                return BindingContext as RelatedListViewModel;
            }

        }

        protected void RelatedObject_Selected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, which this check
            // ignores.
            if (e.SelectedItem == null)
                return;

            var VM = this.BindingContext as RelatedListViewModel;
            VM.OnRelatedObjectSelectedHandler(e);
            RelatedListView.SelectedItem = null;
        }
    }
}
