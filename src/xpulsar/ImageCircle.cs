/*
 * Extends Image with a bindable fill color that defaults to transparent and binds one way from its
 * source.
 */
using Xamarin.Forms;

namespace xpulsar
{
    class ImageCircle: Image
    {
        public static readonly BindableProperty FillColorProperty =
            BindableProperty.Create(nameof(FillColor),
                                    typeof(Color),
                                    typeof(ImageCircle),
                                    Color.Transparent,
                                    BindingMode.OneWay);

        /// <summary>
        /// Goes through GetValue and SetValue, so bindings and styles share this value.
        /// </summary>
        public Color FillColor
        {
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

    }
}
