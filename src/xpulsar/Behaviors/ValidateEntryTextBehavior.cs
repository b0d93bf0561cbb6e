using System.Text;
using Xamarin.Forms;

namespace xpulsar.Behaviors
{
	/// <summary>
	/// Keeps an entry's text valid for storing: control characters (a pasted line break or tab
	/// included, since an entry holds one line) and unpaired surrogate halves are dropped as the
	/// text changes.
	/// </summary>
	public class ValidateEntryTextBehavior : Behavior<Entry>
	{
		protected override void OnAttachedTo(Entry entry)
		{
			base.OnAttachedTo(entry);
			entry.TextChanged += Entry_TextChanged;
		}

		protected override void OnDetachingFrom(Entry entry)
		{
			entry.TextChanged -= Entry_TextChanged;
			base.OnDetachingFrom(entry);
		}

		void Entry_TextChanged(object sender, TextChangedEventArgs e)
		{
			var entry = (Entry)sender;
			var validText = ValidText(e.NewTextValue);
			// Setting the cleaned text raises TextChanged once more, and that pass finds nothing
			// left to drop.
			if (validText != e.NewTextValue)
			{
				entry.Text = validText;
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
				else if (!char.IsControl(c) && !char.IsSurrogate(c))
				{
					sb.Append(c);
				}
			}
			return sb.Length == text.Length ? text : sb.ToString();
		}
	}
}
