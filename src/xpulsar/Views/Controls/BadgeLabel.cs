/*
 * Shows a caption beside or above a number drawn on a filled circle, built into calendar day
 * headers and day numbers by the static factories. A RelativeLayout stacks the circle and the
 * number's label in the same square, and that wrap follows the caption in this StackLayout.
 * Assigning IsSelected or IsHighlighted runs SetColors, which picks fill and number colors and
 * then calls SetSpacing. Text and BadgeText call SetSpacing directly, and it hides whichever part
 * has no text.
 */
using System;

using ImageCircle.Forms.Plugin.Abstractions;

using Xamarin.Forms;

using xpulsar.CustomRenderedControls;

namespace xpulsar.Views.Controls {
    public class BadgeLabel: StackLayout {
        public DateTime Date { get; set; }

        /// <summary>
        /// Write-only. A null value is ignored; otherwise earlier gesture recognizers are cleared,
        /// so a tap runs only the latest action.
        /// </summary>
        public System.Action Tap {
            set {
                if (value != null) {
                    this.GestureRecognizers.Clear();
                    this.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { value(); }) });
                }
            }
        }

        private LULabel _label;
        private LULabel _badgeLabel;
        private CircleImage _badge;
        private RelativeLayout _badgeWrap;

        private int _badgeDiameter;
        private bool _isSelected;
        private bool _isHighlighted;

        public double FontSize {
            get => _label.FontSize;
            set {
                _label.FontSize = value;
            }
        }

        public double BadgeFontSize {
            get => _badgeLabel.FontSize;
            set {
                _badgeLabel.FontSize = value;
            }
        }

        public string Text {
            get => _label.Text;
            set {
                _label.Text = value;
                SetSpacing();
            }
        }

        public Color TextColor {
            get => _label.TextColor;
            set {
                _label.TextColor = value;
            }
        }

        /// <summary>
        /// Each assignment rebuilds the bounds of both the circle and its label so they stay one
        /// square at the wrap's origin, e.g. 28 gives a 28×28 box.
        /// </summary>
        public int BadgeDiameter {
            get => _badgeDiameter;
            set {
                _badgeDiameter = value;
                Render(value);
            }
        }

        public string BadgeText {
            get => _badgeLabel.Text;
            set {
                _badgeLabel.Text = value;
                SetSpacing();
            }
        }

        public Color BadgeTextColor {
            get => _badgeLabel.TextColor;
            set {
                _badgeLabel.TextColor = value;
            }
        }

        /// <summary>
        /// Border gets the same color so the circle shows no separate outline; SetSpacing compares
        /// this value with Transparent.
        /// </summary>
        public Color BadgeFillColor {
            get => _badge.FillColor;
            set {
                _badge.FillColor = _badge.BorderColor = value;
            }
        }

        /// <summary>
        /// The Normal, Selected and Highlighted colors are read only by SetColors, so changing one
        /// shows nothing until IsSelected or IsHighlighted is next assigned.
        /// </summary>
        public Color BadgeNormalTextColor { get; set; }
        public Color BadgeNormalFillColor { get; set; }

        public Color BadgeSelectedTextColor { get; set; }
        public Color BadgeSelectedFillColor { get; set; }
        public Color BadgeHighlightedColor { get; set; }

        public bool IsSelected {
            get => _isSelected;
            set {
                _isSelected = value;
                SetColors();
            }
        }

        public bool IsHighlighted {
            get => _isHighlighted;
            set {
                _isHighlighted = value;
                SetColors();
            }
        }

        /// <summary>
        /// Hides the layout's own AutomationId and puts the value on both inner labels; the getter
        /// returns only the caption's.
        /// </summary>
        public new string AutomationId {
            get => _label.AutomationId;
            set => _badgeLabel.AutomationId = _label.AutomationId = value;
        }

        public BadgeLabel() : base() {
            _label = new LULabel();

            _badgeLabel = new LULabel();
            _badge = new CircleImage();
            _badgeWrap = new RelativeLayout();

            FontSize = Hlp.IsTablet ? 18 : 12;
            BadgeFontSize = Hlp.IsTablet ? 18 : 16;

            TextColor = Setting.Instance.MainTextColor;

            // This yellow stays on the number until IsSelected or IsHighlighted is first assigned,
            // since only SetColors replaces it.
            BadgeTextColor = Color.Yellow;
            BadgeFillColor = Color.Transparent;

            BadgeNormalTextColor = Setting.Instance.MainTextColor;
            BadgeNormalFillColor = Color.Transparent;

            BadgeSelectedTextColor = Color.White;
            BadgeSelectedFillColor = Setting.Instance.PulsarBlueColor;

            BadgeHighlightedColor = Cst.COLOR_CALENDAR_HIGHLIGHT;

            BadgeDiameter = Hlp.IsTablet ? 32 : 28;

            _label.HorizontalTextAlignment = TextAlignment.Center;
            _label.VerticalTextAlignment = TextAlignment.Center;
            _label.VerticalOptions = LayoutOptions.Center;

            _badgeLabel.HorizontalTextAlignment = TextAlignment.Center;
            _badgeLabel.VerticalTextAlignment = TextAlignment.Center;
            _badgeLabel.VerticalOptions = LayoutOptions.Center;

            _badgeWrap.Children.Add(_badge, Constraint.Constant(0), Constraint.Constant(0), Constraint.Constant(BadgeDiameter), Constraint.Constant(BadgeDiameter));
            _badgeWrap.Children.Add(_badgeLabel, Constraint.Constant(0), Constraint.Constant(0), Constraint.Constant(BadgeDiameter), Constraint.Constant(BadgeDiameter));

            Orientation = Orientation;
            HorizontalOptions = LayoutOptions.Center;
            Children.Add(_label);
            Children.Add(_badgeWrap);
        }

        private void Render(int diameter) {
            RelativeLayout.SetBoundsConstraint(_badge, BoundsConstraint.FromExpression(() => new Rectangle(0, 0, diameter, diameter), null));
            RelativeLayout.SetBoundsConstraint(_badgeLabel, BoundsConstraint.FromExpression(() => new Rectangle(0, 0, diameter, diameter), null));
        }

        /// <summary>
        /// Selected and highlighted fills with BadgeHighlightedColor and uses the selected text
        /// color. Selected alone uses BadgeSelectedFillColor. Highlighted alone keeps the normal
        /// fill and draws the number in BadgeHighlightedColor. Neither uses the normal colors.
        /// SetSpacing runs last because the fill decides the gap.
        /// </summary>
        private void SetColors() {
            if (IsSelected && IsHighlighted) {
                BadgeFillColor = BadgeHighlightedColor;
                _badgeLabel.TextColor = BadgeSelectedTextColor;
            } else if (IsSelected) {
                BadgeFillColor = BadgeSelectedFillColor;
                _badgeLabel.TextColor = BadgeSelectedTextColor;
            } else if (IsHighlighted) {
                BadgeFillColor = BadgeNormalFillColor;
                _badgeLabel.TextColor = BadgeHighlightedColor;
            } else {
                BadgeFillColor = BadgeNormalFillColor;
                _badgeLabel.TextColor = BadgeNormalTextColor;
            }
            SetSpacing();
        }

        /// <summary>
        /// A null or empty Text or BadgeText hides that part. A gap of 5 is used only when the
        /// layout is horizontal, both parts are shown and the fill is not transparent, e.g. "Mon"
        /// beside a blue circle. A transparent circle sits flush at 0, and vertical stacking
        /// (StackLayout's default) always gets 0.
        /// </summary>
        private void SetSpacing() {
            _label.IsVisible = !String.IsNullOrEmpty(this.Text);
            _badgeWrap.IsVisible = !String.IsNullOrEmpty(this.BadgeText);

            if (this.Orientation == StackOrientation.Horizontal) {
                if (_label.IsVisible && _badgeWrap.IsVisible) {
                    if (BadgeFillColor == Color.Transparent) {
                        Spacing = 0;
                    } else {
                        Spacing = 5;
                    }
                } else {
                    Spacing = 0;
                }
            } else {
                Spacing = 0;
            }
        }

        /// <summary>
        /// Caption is the day name indexed by DayOfWeek and the badge is the day of the month.
        /// Highlighted defaults to true, so an unselected day draws its number in
        /// BadgeHighlightedColor on the normal fill.
        /// </summary>
        public static BadgeLabel DayLabel(DateTime dt, bool isSelected = false, bool IsHighlighted = true) => new BadgeLabel {
            Text = Calendar.DayNames[(int)dt.DayOfWeek],
            IsHighlighted = IsHighlighted,
            IsSelected = isSelected,
            BadgeText = dt.Day.ToString()
        };

        /// <summary>
        /// Caption only, with no number. DayOfWeek values 0 and 6 (Sunday and Saturday) use the
        /// holiday color and other days use black.
        /// </summary>
        public static BadgeLabel DayLabel(int weekDay) {
            BadgeLabel b = new BadgeLabel {
                Text = Calendar.DayNames[weekDay]
            };
            b.TextColor = (weekDay == 0 || weekDay == 6) ? Cst.COLOR_CALENDAR_HOLIDAY_FG : Color.Black;
            return b;
        }

        public static BadgeLabel DayNumber(DateTime dt) {
            int weekDay = (int)dt.DayOfWeek;
            Boolean isToday = DateTime.Today == dt.Date;

            BadgeLabel b = new BadgeLabel {
                HorizontalOptions = Hlp.IsTablet ? LayoutOptions.End : LayoutOptions.Center,
                BadgeText = dt.Day.ToString()
            };
            // Set before IsHighlighted and IsSelected because those setters are what apply
            // BadgeNormalTextColor; set afterwards, it would not show until the next state change.
            b.BadgeNormalTextColor = (weekDay == 0 || weekDay == 6) ? Cst.COLOR_CALENDAR_HOLIDAY_FG : Color.Black;
            // Today becomes both highlighted and selected, which gives a BadgeHighlightedColor
            // circle with the selected text color; other days get the normal colors.
            b.IsHighlighted = isToday;
            b.IsSelected = isToday;
            return b;
        }
    }
}
