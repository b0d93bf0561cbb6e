/*
 * Builds a tappable horizontal row of an image followed by a text label. Each part hides itself
 * when given null, and the row's spacing switches between 0 and 3 to match. FontSize also sets the
 * image height, so the icon tracks the text size.
 */
using Xamarin.Forms;

using xpulsar.CustomRenderedControls;

namespace xpulsar.Views.Controls {
    public class ImageButton: StackLayout {
        private Image _img;
        private LULabel _lbl;

        /// <summary>
        /// Spacing follows only whichever of Source, Text or IsImageVisible was set last, not both
        /// parts together.
        /// </summary>
        public Xamarin.Forms.ImageSource Source {
            get => _img.Source;
            set {
                if (value == null) {
                    _img.IsVisible = false;
                    Spacing = 0;
                } else {
                    _img.IsVisible = true;
                    Spacing = 3;
                }
                _img.Source = value;
            }
        }

        public string Text {
            get => _lbl.Text;
            set {
                // Only null hides the label; an empty string keeps it visible with spacing 3.
                if (value == null) {
                    _lbl.IsVisible = false;
                    Spacing = 0;
                } else {
                    _lbl.IsVisible = true;
                    Spacing = 3;
                }
                _lbl.Text = value;
            }
        }

        public bool IsImageVisible {
            get => _img.IsVisible;
            set {
                if (!value) {
                    Spacing = 0;
                } else {
                    Spacing = 3;
                }
                _img.IsVisible = value;
            }
        }

        public double FontSize {
            get => _lbl.FontSize;
            set {
                _lbl.FontSize = value;
                // Image height follows the text size plus 3: the default 15 gives an 18-unit
                // image, and the constructor applies the same rule.
                _img.HeightRequest = value + 3;
            }
        }

        public Color TextColor {
            get => _lbl.TextColor;
            set {
                _lbl.TextColor = value;
            }
        }

        /// <summary>
        /// Write-only. Each assignment clears earlier gesture recognizers, so a tap runs only the
        /// latest command.
        /// </summary>
        public Command Clicked {
            set {
                this.GestureRecognizers.Clear();
                this.GestureRecognizers.Add(new TapGestureRecognizer { Command = value });
            }
        }

        public ImageButton() : base() {
            _img = new Image();

            _lbl = new LULabel();
            _lbl.TextColor = Color.Black;
            _lbl.FontSize = 15;
            _lbl.VerticalTextAlignment = TextAlignment.Center;
            _lbl.VerticalOptions = LayoutOptions.Center;
            _lbl.HorizontalOptions = LayoutOptions.Start;

            _img.HeightRequest = _lbl.FontSize + 3;
            _img.Aspect = Aspect.AspectFit;

            _img.VerticalOptions = LayoutOptions.Center;
            _img.HorizontalOptions = LayoutOptions.Start;

            Spacing = 0;

            BackgroundColor = Color.Transparent;
            Orientation = StackOrientation.Horizontal;
            Children.Add(_img);
            Children.Add(_lbl);
        }
    }
}
