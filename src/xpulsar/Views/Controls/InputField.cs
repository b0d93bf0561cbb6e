/*
 * Builds a labelled text entry whose typed text is mirrored in a bindable Text property, so
 * callers bind to the field rather than its inner entry. The constructor sets Text, binds the
 * entry to it, puts the entry in a row behind an optional bar, and stacks an optional label above
 * that row.
 */
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;

namespace xpulsar.Views.Controls
{
    /// <summary>
    /// Text entry with an optional label above it; a required field carries the red required bar at
    /// its left. Text follows the entry both ways.
    /// </summary>
    public class InputField : ContentView
    {
        /// <summary>
        /// Defaults to two-way, so an outside binding on Text receives edits without requesting
        /// TwoWay itself.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(InputField), null, BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public InputField() : this(null, null, null, editable: true, required: false)
        {
        }

        /// <summary>
        /// A null label shows no label; maxLength limits how many characters can be typed.
        /// </summary>
        public InputField(string label, string placeHolder, string text, bool editable, bool required, int maxLength = int.MaxValue)
        {
            // Assigned before the binding exists, so the entry starts out showing this value.
            Text = text;

            var entry = new cEntry
            {
                Placeholder = placeHolder,
                PlaceholderColor = Cst.COLOR_PHOLDER_FG,
                IsEnabled = editable,
                MaxLength = maxLength,
            };
            // The source is this view, not its BindingContext, so the link holds whatever context
            // a page sets.
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));

            var entryRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            if (required)
            {
                // Row spacing is 0, so the 3-wide bar sits flush against the entry.
                entryRow.Children.Add(new BoxView { Color = Cst.COLOR_REQUIRED_BAR, WidthRequest = 3 });
            }
            entryRow.Children.Add(entry);

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 2
            };
            if (label != null)
            {
                layout.Children.Add(new LULabel
                {
                    Text = label,
                    TextColor = Cst.COLOR_TEXT_GRAY,
                    FontSize = 12
                });
            }
            layout.Children.Add(entryRow);

            Content = layout;
        }
    }
}
