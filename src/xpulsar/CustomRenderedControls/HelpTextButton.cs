/*
 * An icon button that stays hidden until HelpText is non-empty, because the property callback sets
 * IsVisible from each new value; a click shows HelpText in an alert with an empty title.
 */
using System;
using Xamarin.Forms;
using xpulsar.UIHelpers;
using xpulsar.Util;

namespace xpulsar.CustomRenderedControls
{
	/// <summary>
	/// Info icon beside a field label. It shows only while the field has help text, and a tap shows
	/// that text in an alert.
	/// </summary>
	public class HelpTextButton : LUButton
	{
		public static readonly BindableProperty HelpTextProperty =
			BindableProperty.Create("HelpText", typeof(string), typeof(HelpTextButton), null,
				propertyChanged: (bindable, oldValue, newValue) =>
				{
					((HelpTextButton)bindable).IsVisible = !string.IsNullOrEmpty(newValue as string);
				});

		public string HelpText
		{
			get { return (string)GetValue(HelpTextProperty); }
			set { SetValue(HelpTextProperty, value); }
		}

		public HelpTextButton() : base(LightningUtilityIcon.UtilityInfo)
		{
			// Starts hidden because HelpText starts null and the change callback has not run yet.
			IsVisible = false;
			BackgroundColor = Color.Transparent;
			TextColor = PulsarStyle.ComponentLabelTextColor;
			FontSize = PulsarStyle.ComponentLabelFontSize;
			Padding = 0;
			VerticalOptions = LayoutOptions.Start;
			HorizontalOptions = LayoutOptions.Start;

			Clicked += HelpTextButton_Clicked;
		}

		protected override void OnLUDisposableHooked(LUDisposable parentDisposable)
		{
			// Removing first keeps the handler from being attached twice when the button is hooked
			// again; the parent disposable removes it when it is disposed.
			Clicked -= HelpTextButton_Clicked;
			Clicked += HelpTextButton_Clicked;
			parentDisposable.AddDisposable(() => {
				Clicked -= HelpTextButton_Clicked;
			});
		}

		async void HelpTextButton_Clicked(object sender, EventArgs e)
		{
			await ErrorUtil.ShowAlertAsync("", HelpText);
		}
	}
}
