/*
 * Runs a two-segment Details/Related switch for an SObjectViewModel by sliding a BoxView under the
 * chosen label. Binding-context and size changes resync the slider to the view model's
 * IsShowingRelatedLists flag. Taps move the slider and then notify the view model.
 */
using System;
using System.Linq;
using xpulsar.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Resources;
using xpulsar.UIHelpers;

namespace xpulsar.XAMLControls {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectSegmentedControl : ContentView {

		public string CurrentState = "Details";
        public SObjectSegmentedControl() {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged() {
			base.OnBindingContextChanged();

            var selectedVM = BindingContext as SObjectViewModel;
            if (selectedVM == null) return;

            var state = selectedVM.IsShowingRelatedLists ? "Related" : "Details";     
            UpdateToState(state);
        }
        protected override void OnSizeAllocated(double width, double height) {
            base.OnSizeAllocated(width, height);

            var selectedVM = BindingContext as SObjectViewModel;
            if (selectedVM == null) return;

            var state = selectedVM.IsShowingRelatedLists ? "Related" : "Details";

            // Skipped while the width is zero, before layout gives a real size to the slider whose
            // Width UpdateToState reads.
            if (width > 0) UpdateToState(state);
        }
        public void UpdateToState(string controlState) {            
            var selectedVM = BindingContext as SObjectViewModel;
            if (selectedVM == null) return;

            var hasRelated = selectedVM.RelatedLists.Any();
            
            // With no related lists, the Related label and BlankSlider are hidden.
            RelatedLabel.IsVisible = hasRelated;
            BlankSlider.IsVisible = hasRelated;    

            var slider = Content.FindByName<BoxView>("Slider");
            // Any state other than "Details" shifts the slider by its own width, so a 120-wide
            // slider moves to x=120.
            var x = controlState == "Details" ? 0 : slider.Width;
			
            // The 600 ms animation isn't awaited, so CurrentState changes at once.
            slider.TranslateTo(x, 0, 600, Easing.CubicInOut);
			CurrentState = controlState;
        }
        void TapHandler(object sender, EventArgs e) {
            var selectedVM = BindingContext as SObjectViewModel;

            // Any sender other than DetailsLabel selects Related.
            if (sender == DetailsLabel) {
                UpdateToState("Details");                
            }            
			else UpdateToState("Related");

            if (selectedVM == null) return;
            
			selectedVM.OnSegmentedControlChanged(this, null);

		}
	}
}
