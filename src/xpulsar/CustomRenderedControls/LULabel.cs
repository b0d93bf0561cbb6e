/*
 * A Label that shows either plain text or an icon glyph. Once LightningIcon is set, the hiding
 * Text setter ignores writes, so only UnderlyingText can change what is displayed. Each
 * constructor picks the font: the regular font for plain text, the icon's font at toolbar size for
 * icons, or the text, underline and color from LabelData.
 */
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar.CustomRenderedControls
{
	public class LULabel : Label
	{
		private LightningBaseIcon _lightningIcon;

		public static readonly BindableProperty CornerRadiusProperty =
			BindableProperty.Create("CornerRadius", typeof(double), 
				typeof(LULabel), 0d);

		public double CornerRadius
		{
			get { return (double)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}

		public static readonly BindableProperty IsUnderlinedProperty =
			BindableProperty.Create("IsUnderlined", typeof(bool),
				typeof(LULabel), false);

		public bool IsUnderlined
		{
			get { return (bool) GetValue(IsUnderlinedProperty); }
			set { SetValue(IsUnderlinedProperty, value); }
		}

		public string ApiName { get; set; }

		public LightningBaseIcon LightningIcon
		{
			get => _lightningIcon;
			set
			{
				_lightningIcon = value;
				// This goes through UnderlyingText because the Text setter discards writes while
				// an icon is present.
				UnderlyingText = _lightningIcon.ToString();
				FontFamily = _lightningIcon.FontFamily;
			}
		}

		public new string Text
		{
			get => base.Text;
			set
			{
				// Writes are dropped silently once an icon is assigned, which keeps the glyph in
				// place.
				if (LightningIcon == null)
				{
					base.Text = value;
				}
			}
		}

		public string UnderlyingText
		{
			set => base.Text = value;
		}
		
		public LULabel(): this((LightningBaseIcon)null)
		{
			
		}

		public LULabel(LightningBaseIcon icon)
		{
			// A null icon, as passed by the parameterless constructor, leaves the text alone and
			// only sets the regular font.
			if (icon == null)
			{
				this.FontFamily = Setting.Instance.FontFamilyRegular;
				return;
			}
			this.LightningIcon = icon;
			this.UnderlyingText = icon.ToString();
			this.FontFamily = icon.FontFamily;
			this.FontSize = Setting.Instance.toolbarIconSize;
		}

		public LULabel(LabelData labelData)
		{
			this.Text = labelData.LabelTextFamily.Text;
			this.FontFamily = labelData.LabelTextFamily.FontFamily;
			this.IsUnderlined = labelData.IsLinkEnabled;
			// Link labels get the blue color, and all others get the main text color.
			this.TextColor = labelData.IsLinkEnabled ? Setting.Instance.PulsarBlueColor : Setting.Instance.MainTextColor;
		}

	}
}
