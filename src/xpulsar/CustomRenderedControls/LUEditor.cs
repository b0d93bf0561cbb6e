using Xamarin.Forms;

namespace xpulsar.CustomRenderedControls
{
	/// <summary>
	/// Multi-line text input with the app's font and colours.
	/// </summary>
	public class LUEditor : Editor
	{
		/// <summary>
		/// When shrink wrapping, the editor grows and shrinks with its text.
		/// </summary>
		public LUEditor(bool shrinkWrapContent)
		{
			FontSize = Setting.Instance.mainFontSize;
			FontFamily = Setting.Instance.FontFamilyRegular;
			TextColor = Setting.Instance.MainTextColor;
			BackgroundColor = Setting.Instance.MainBackgroundColor;
			if (shrinkWrapContent)
			{
				AutoSize = EditorAutoSizeOption.TextChanges;
			}
		}
	}
}
