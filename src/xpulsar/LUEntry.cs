/*
 * Entry preset with the app's font, placeholder and background colors plus a text validation
 * behavior. IsShowingCombo and FocusCount are plain settable state.
 */
using Xamarin.Forms;
using xpulsar.Behaviors;

namespace xpulsar
{
	public class LUEntry : Entry
	{
		public bool IsShowingCombo { get; set; }

		public int FocusCount { get; set; }

		public LUEntry()
		{

			Keyboard = Keyboard.Default;
			FontSize = Setting.Instance.mainFontSize;
			FontFamily = Setting.Instance.FontFamilyRegular;
			PlaceholderColor = Setting.Instance.labelTextColor;
			BackgroundColor = Setting.Instance.MainBackgroundColor;
			Behaviors.Add(new ValidateEntryTextBehavior());
		}
	}
}
