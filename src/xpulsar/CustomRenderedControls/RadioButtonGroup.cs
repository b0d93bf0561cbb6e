using System.Collections.Generic;
using Xamarin.Forms;
using xpulsar.Models;

namespace xpulsar.CustomRenderedControls
{
	/// <summary>
	/// One RadioControl per item of the view model, in item order; each toggle is reported to the
	/// view model, which applies single or multiple selection.
	/// </summary>
	public class RadioButtonGroup : StackLayout
	{
		public RadioButtonGroup(RadioButtonGroupViewModel viewModel)
		{
			Orientation = StackOrientation.Vertical;
			Spacing = 5;

			foreach (IDictionary<string, string> item in viewModel.Items)
			{
				// Items with no "label" show their "value".
				string text;
				if (!item.TryGetValue("label", out text))
				{
					item.TryGetValue("value", out text);
				}

				var radio = new RadioControl(text);
				radio.Toggled += (sender, e) => viewModel.RadioButtonSelected((RadioControl)sender);
				viewModel.GroupButtons.Add(radio);
				Children.Add(radio);
			}
		}
	}
}
