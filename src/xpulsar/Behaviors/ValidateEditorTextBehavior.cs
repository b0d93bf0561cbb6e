using System.Text;
using Xamarin.Forms;

namespace xpulsar.Behaviors
{
	/// <summary>
	/// Keeps an editor's text valid for storing: control characters other than line breaks and
	/// tabs, and unpaired surrogate halves, are dropped as the text changes.
	/// </summary>
	public class ValidateEditorTextBehavior : Behavior<Editor>
	{
		protected override void OnAttachedTo(Editor editor)
		{
			base.OnAttachedTo(editor);
			editor.TextChanged += Editor_TextChanged;
		}

		protected override void OnDetachingFrom(Editor editor)
		{
			editor.TextChanged -= Editor_TextChanged;
			base.OnDetachingFrom(editor);
		}

		void Editor_TextChanged(object sender, TextChangedEventArgs e)
		{
			var editor = (Editor)sender;
			var validText = ValidText(e.NewTextValue);
			// Setting the cleaned text raises TextChanged once more, and that pass finds nothing
			// left to drop.
			if (validText != e.NewTextValue)
			{
				editor.Text = validText;
			}
		}

		static string ValidText(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}

			var sb = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
				{
					sb.Append(c).Append(text[++i]);
				}
				else if (c == '\n' || c == '\r' || c == '\t' || (!char.IsControl(c) && !char.IsSurrogate(c)))
				{
					sb.Append(c);
				}
			}
			return sb.Length == text.Length ? text : sb.ToString();
		}
	}
}
