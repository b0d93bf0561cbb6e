/*
 * Shows a one-line summary of the bound SObjectViewModel and rebuilds it whenever the binding
 * context changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Models;

namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectHeaderDetailView : ContentView
    {
        const string _separator = " • ";

        public SObjectHeaderDetailView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Runs after base has applied the new context. UpdateLabelViews is public and can also
            // be called directly.
            UpdateLabelViews();
        }

        public void UpdateLabelViews()
        {
            var vm = BindingContext as SObjectViewModel;
            // A null context, or one of another type, leaves the label text as it was.
            if (vm == null)
                return;

            var description = vm.GenerateObjectDetails();

            // Joins the detail parts with a spaced bullet: parts "A" and "B" give "A • B".
            DetailLabel.Text = string.Join(_separator, description);
        }
    }
}
