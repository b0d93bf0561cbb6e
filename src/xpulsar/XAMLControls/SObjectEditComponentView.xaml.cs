/*
 * Passes a bound SObjectComponentModel's parent view model to the help-text button and copies its
 * stack layout style id onto the vertical stack layout.
 */
using xpulsar.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectEditComponentView : ContentView
    {
        public SObjectEditComponentView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var editingComponent = BindingContext as SObjectComponentModel;
            // Any other binding context, null included, leaves both controls unchanged.
            if (editingComponent == null)
                return;

            XamlHelpTextButton.ParentDisposable = editingComponent.ParentViewModel;
            VerticalStackLayout.StyleId = editingComponent.StackLayoutStyleId;
        }
    }
}
