/*
 * Lays out one detail row from XAML and, when bound to an SObjectRowViewModel whose
 * RightColumnWidth value is zero, drops the grid's second column and the right frame.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Models;

namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectDetailRowView : ContentView
    {
        public SObjectDetailRowView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            //remove right view if no width specified
            var vm = BindingContext as SObjectRowViewModel;
            // The column-count check keeps later binding changes from removing another column once
            // the second is gone.
            if (vm != null && vm.RightColumnWidth.Value == 0 && RowGrid.ColumnDefinitions.Count > 1)
            {
                RowGrid.ColumnDefinitions.RemoveAt(1);
                RowGrid.Children.Remove(RightFrame);
            }
        }
    }
}
