using Xamarin.Forms;

namespace xpulsar
{
	/// <summary>
	/// Picker drawn as a button: ButtonColor and CornerRadius shape the button, Text and TextSize
	/// what it shows.
	/// </summary>
	public class LUPicker : Picker
	{
		public static readonly BindableProperty ButtonColorProperty =
			BindableProperty.Create("ButtonColor", typeof(Color), typeof(LUPicker), Color.Default);

		public Color ButtonColor
		{
			get { return (Color)GetValue(ButtonColorProperty); }
			set { SetValue(ButtonColorProperty, value); }
		}

		public static readonly BindableProperty CornerRadiusProperty =
			BindableProperty.Create("CornerRadius", typeof(double), typeof(LUPicker), 0d);

		public double CornerRadius
		{
			get { return (double)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}

		/// <summary>
		/// The size of the button text, which is the picker's font size.
		/// </summary>
		public double TextSize
		{
			get { return FontSize; }
			set { FontSize = value; }
		}

		public static readonly BindableProperty TextProperty =
			BindableProperty.Create("Text", typeof(string), typeof(LUPicker), null);

		/// <summary>
		/// The text on the button.
		/// </summary>
		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		/// <summary>
		/// The hint shown while nothing is selected: the picker's Title.
		/// </summary>
		public string Placeholder => Title;

		/// <summary>
		/// Cleared by code that changes SelectedIndex itself, so the next SelectedIndexChanged
		/// handler can skip the action a user's choice would start.
		/// </summary>
		public bool IndexUpdateShouldTriggerAction { get; set; } = true;

		public LUPicker()
		{
			FontFamily = Setting.Instance.FontFamilyRegular;
			FontSize = Setting.Instance.mainFontSize;
		}
	}
}
