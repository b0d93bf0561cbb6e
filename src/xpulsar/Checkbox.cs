using System;
using Xamarin.Forms;
using xpulsar.Util;

/* SF ADDITIONAL CONTROLS - CHECKBOX. */

namespace xpulsar
{
    public delegate void CheckboxToggleHandler(object sender, EventArgs args);
    /// <summary>
    /// A button whose label is the check icon glyph when selected and empty text when not. Clicks
    /// flip the state only while IsEditable is true.
    /// </summary>
    public class Checkbox:LUButton
    {

        private const double CB_SIZE = 44;     // Checkbox height & width denominated in device points.
        private const double CB_BORDER_WIDTH = 0;     // Checkbox device point width of the button border. 
        private const int CB_BORDER_RADIUS = 5;     // Checkbox device point width of the button rounded corners radius. 

        public event CheckboxToggleHandler? CheckboxToggled;

        /// <summary>
        /// When false, clicks still raise CheckboxToggled and repaint, but the selection keeps its
        /// value.
        /// </summary>
        public Boolean IsEditable;

        private Boolean _isSelected;
        public Boolean IsSelected                 // Set it initially and again whenever toggling by program instead of toggling display -- ie when user clicks button.                         
        {
            get { return _isSelected; }
            set 
            {
                if(_isSelected != value )
                {
                    _isSelected = value;
                    Repaint();
                }
            }
        }
        public Color CbTextColor                   // Set the color of both font & check colors.
        {
            set { TextColor = value; }
        }

        public Color CbBorderColor               // Set the border outline color of the checkbox.
        {
            set { BorderColor = value; }
        }
        public double CbFontSize                      // Sets the checkbox font size.
        {
            set { FontSize = value; }
        }

        public FontAttributes CbFontAttributes      // Sets the checkbox font attributes.
        {
            set { FontAttributes = value; }
        }

/*************************** PUBLIC METHODS...  ********************************/

        /* VIRTUAL OnToggled(EventArgs e) :  Toggles the check mark when the checkbox is editable, raises the CheckboxToggled event
        * and repaints the check mark.  Override to receive the toggle through a method callback instead of the event.
        */
        public virtual void OnToggled(EventArgs e)
        {
            if(IsEditable)
            {
                // Writes the field, not IsSelected, so the Repaint call below is what updates the
                // glyph.
                _isSelected = !_isSelected;
            }
            
            // Raised on every click, even when locked, so handlers should read IsSelected rather
            // than assume it changed.
            CheckboxToggled?.Invoke(this, e);
            Repaint();
        }

        /****** CONSTRUCTORS() *******    for every flavor: with & without options set.  */
        ///                  
        /// <summary>
        /// Constructors - just like that 
        /// </summary>
        /// <param name="isSelected"></param>
        /// <param name="isEditable"></param>
        public Checkbox() : this(false, false) { }
        public Checkbox(Boolean isSelected, Boolean isEditable) : base(Util.LightningUtilityIcon.UtilityCheck)
        {
            // Assigned to the field, bypassing the setter, so nothing is drawn until the final
            // Repaint.
            this._isSelected = isSelected;
            BackgroundColor = Color.White;
            WidthRequest = CB_SIZE;
            HeightRequest = CB_SIZE;
            Padding = 0;
            BorderWidth = CB_BORDER_WIDTH;
            HorizontalOptions = LayoutOptions.Start;
            VerticalOptions = LayoutOptions.Start;
            FontSize = Setting.Instance.toolbarIconSize;
            IsEditable = isEditable;
            Clicked += this.Checkbox_Clicked;
            Repaint(); //to set the checkbox image in case the value pgmatically set checked.
        }

        private void Checkbox_Clicked(object sender, EventArgs e)   // a method to field the click and pass it on as a toggle.
        {
            OnToggled(e);
        }
        protected override void OnLUDisposableHooked(LUDisposable? parentDisposable)
        {
            // The click handler is detached only when the parent disposes. With no parent it stays
            // attached.
            if(parentDisposable != null)
            {
                Clicked -= this.Checkbox_Clicked;
                Clicked += this.Checkbox_Clicked;
                parentDisposable.AddDisposable(() => {
                    Clicked -= this.Checkbox_Clicked;  }); 
            }
        }

        private void Repaint()   //this is where the check mark gets made visible.
        {
            // The fixed 44-point size keeps an unselected box in place even though its text is
            // empty.
            UnderlyingText = _isSelected ? LightningIcon.ToString() : "";
        }
    }

}
