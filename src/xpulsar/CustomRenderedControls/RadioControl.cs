/*
 * Shows a round framed mark next to a text label, and a tap anywhere on the layout flips
 * IsSelected and then raises Toggled. The IsSelected setter repaints the mark only when the value
 * actually changes. The control never clears other controls itself; whatever handles Toggled must
 * do that.
 */
using System;
using Xamarin.Forms;
using xpulsar.UIHelpers;
using xpulsar.Util;

namespace xpulsar.CustomRenderedControls
{
	/// <summary>
	/// A round mark and a text. A tap flips IsSelected and raises Toggled; the group decides what
	/// happens to the other controls.
	/// </summary>
	public class RadioControl : StackLayout
	{
		private const double RC_SIZE = 30;     // Radio mark height & width in device points.

		public event RadioToggleHandler Toggled;

		private readonly LULabel _mark;

		private bool _isSelected;
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					Repaint();
				}
			}
		}

		public RadioControl(string text)
		{
			Orientation = StackOrientation.Horizontal;
			Spacing = 10;

			_mark = new LULabel
			{
				FontFamily = LightningUtilityIcon.UtilityRecord.FontFamily,
				FontSize = Setting.Instance.mainFontSize,
				TextColor = PulsarStyle.PulsarBlueColor,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
			};

			var markFrame = new Frame
			{
				Padding = 0,
				HasShadow = false,
				BorderColor = PulsarStyle.ComponentCheckboxBorderColor,
				BackgroundColor = Color.White,
				CornerRadius = (float)(RC_SIZE / 2),
				WidthRequest = RC_SIZE,
				HeightRequest = RC_SIZE,
				VerticalOptions = LayoutOptions.Center,
				Content = _mark
			};

			var textLabel = new LULabel
			{
				Text = text,
				FontSize = Setting.Instance.mainFontSize,
				TextColor = PulsarStyle.MainTextColor,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			Children.Add(markFrame);
			Children.Add(textLabel);

			var tap = new TapGestureRecognizer();
			tap.Tapped += (sender, e) => Toggle(e);
			GestureRecognizers.Add(tap);

			// Paints the starting unselected state, which is an empty mark.
			Repaint();
		}

		private void Toggle(EventArgs e)
		{
			// Toggled is raised after the flip, so handlers read the new IsSelected.
			IsSelected = !IsSelected;
			Toggled?.Invoke(this, e);
		}

		private void Repaint()
		{
			// A selected control shows the record icon glyph; an unselected one shows an empty
			// string, leaving only the frame.
			_mark.Text = _isSelected ? LightningUtilityIcon.UtilityRecord.ToString() : "";
		}
	}
}
