/*
 * Fills a header label with an icon for the bound SObject view model. Each time the binding
 * context changes, it looks up the icon for the model's object type and copies the icon's glyph
 * text, background color and font family onto the label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Formatting = Newtonsoft.Json.Formatting;
using xpulsar.ViewModels;
using static xpulsar.UIHelpers.PulsarStyle;
using xpulsar.CustomRenderedControls;

namespace xpulsar.XAMLControls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SObjectHeaderView : ContentView
	{
		public SObjectHeaderView ()
		{
			InitializeComponent ();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			
			var vm = BindingContext as Models.SObjectViewModel;
			var icon = UIHelpers.PulsarStyle.IconForObjectType(vm.SuperModel.SObjectType, null);

			// All three label settings come from one icon object, so they match for a given object
			// type.
			Label.Text = icon.ToString();
			Label.BackgroundColor = icon.GetBackgroundColor(); 
		    Label.FontFamily = icon.FontFamily;
		}
	}
}
