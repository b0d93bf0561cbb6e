/*
 * Code-behind that only loads the view's compiled XAML layout in its constructor and adds no logic
 * of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Formatting = Newtonsoft.Json.Formatting;

namespace xpulsar.XAMLControls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SObjectImageComponentView : ContentView
	{
		public SObjectImageComponentView ()
		{
			InitializeComponent ();
		}
	}
}
