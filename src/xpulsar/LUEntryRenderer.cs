/*
 * Styles the native Android text box behind an LUEntry. On attach it replaces the stock background
 * with a rounded drawable filled with the element's background colour and takes the text colour
 * from the shared Setting instance. It then keeps the native text size in sp equal to the
 * element's FontSize whenever that property changes.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace xpulsar
{
	public class LUEntryRenderer : EntryRenderer
	{
        /// <summary>
        /// Rebuilt on every attach that has both a native control and a new element, so each attach
        /// gets a fresh drawable.
        /// </summary>
        private GradientDrawable _styledBackground;

        public LUEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);

			var element = (LUEntry)e.NewElement;
			// Control is null before the native view exists and NewElement is null while
			// detaching, so styling is skipped in both cases.
			if (Control != null && element != null)
			{
				Android.Graphics.Color tColor = Setting.Instance.MainTextColor.ToAndroid();
				_styledBackground = new GradientDrawable();
				_styledBackground.SetColor(element.BackgroundColor.ToAndroid());
				// A zero-width stroke draws no border, leaving only the fill and the 5-unit corner
				// radius.
				_styledBackground.SetStroke(0, element.BackgroundColor.ToAndroid());
				_styledBackground.SetCornerRadius(5f);//set corner radius
				Control.SetTextColor(tColor);
				Control.SetBackground(_styledBackground);
                // Sp units make the size follow the user's system font scale; for example, a
                // FontSize of 14 becomes 14sp.
                Control.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)element.FontSize);

            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only FontSize is re-applied later; background and text colour are fixed at attach
            // time.
            var element = (LUEntry)sender;

            //check to see which property has changed
            if (e.PropertyName == LUEntry.FontSizeProperty.PropertyName)
            {
                Control.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)element.FontSize);
            }
        }
    }
}
