/*
 * Displays a section header and, whenever its binding context changes to a section heading model,
 * copies that model's style id onto the XAML-defined stack container.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.UIHelpers;
using xpulsar.Models;

namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectSectionHeaderView : ContentView
    {
        public SObjectSectionHeaderView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The "as" cast gives null for a null context or any other type, so the container
            // keeps its previous StyleId.
            SObjectSectionHeadingModel sObjectSectionHeadingModel = BindingContext as SObjectSectionHeadingModel;

            if (sObjectSectionHeadingModel != null)
                StackContainer.StyleId = sObjectSectionHeadingModel.StackLayoutStyleId;

        }
    }
}
