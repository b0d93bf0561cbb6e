using Xamarin.Forms;
using xpulsar.UIHelpers;
using xpulsar.Util;

namespace xpulsar
{
	/// <summary>
	/// Button showing one utility icon, chosen by its name ("Pin", "Pinned" ...) so a binding can
	/// switch it.
	/// </summary>
	public class UtilityButton : Button
	{
		public static readonly BindableProperty UtilityIconProperty =
			BindableProperty.Create("UtilityIcon", typeof(string), typeof(UtilityButton), null,
				propertyChanged: (bindable, oldValue, newValue) =>
				{
					((UtilityButton)bindable).SetIcon(newValue as string);
				});

		public string UtilityIcon
		{
			get { return (string)GetValue(UtilityIconProperty); }
			set { SetValue(UtilityIconProperty, value); }
		}

		public UtilityButton()
		{
			Padding = 0;
			TextColor = PulsarStyle.LinkColor;
		}

		void SetIcon(string iconName)
		{
			// An empty name leaves the button blank; an unknown one shows the default icon.
			LightningBaseIcon icon = string.IsNullOrEmpty(iconName) ? null : PulsarStyle.IconInfo("Utility", iconName);
			FontFamily = icon?.FontFamily;
			Text = icon?.ToString() ?? "";
		}
	}
}
