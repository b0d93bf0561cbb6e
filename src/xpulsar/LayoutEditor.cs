/*
 * Xamarin.Forms Editor preset from app-wide Setting values for font size, font family and colors,
 * with a text-validation behavior attached. An optional constructor flag makes it re-measure
 * itself as its text changes.
 */
using Garnovia;
using xpulsar.Behaviors;
using Xamarin.Forms;

namespace xpulsar
{
	public class LayoutEditor : Editor
	{
		private bool _isReadOnly;

		public bool IsReadOnly
		{
			get { return _isReadOnly; }
			set { _isReadOnly = value; }
		}

		private double _fontSize = Setting.Instance.mainFontSize;

		public double FontSize
		{
			get { return base.FontSize; }
			set { _fontSize = value; base.FontSize = value; }
		}

		/// <summary>
		/// BackgroundColor and TextColor hide the Editor properties. Set through a LayoutEditor
		/// reference, they only store a value and do not change how the base control draws.
		/// </summary>
		private Color _bgColor;
		
		public new Color BackgroundColor
		{
			get { return _bgColor; }
			set { _bgColor = value; }
		}

        private Color _textColor;
		
		public new Color TextColor
		{
			get { return _textColor; }
			set { _textColor = value; }
		}

        public uint MinimumDisplayLines { get; set; } = 1;
        public bool InTwoColumnLayout { get; set; } = false;

		public LayoutEditor()
		{
			_bgColor = Setting.Instance.MainBackgroundColor;
			_textColor = Setting.Instance.MainTextColor;
            FontFamily = Setting.Instance.FontFamilyRegular;
            FontSize = _fontSize;
            // adding required behavior
            Behaviors.Add(new ValidateEditorTextBehavior());
		}

        public LayoutEditor(bool shrinkWrapContent): this()
        {
            if (shrinkWrapContent)
            {
                // Re-measures on each edit so the editor's size can follow its content.
                this.TextChanged += (sender, e) =>
                {
                    this.InvalidateMeasure();
                };
            }
        } 
	}
}
