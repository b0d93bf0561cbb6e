/*
 * Shows a segmented switcher with four labels for day, week, month and year views. The labels sit
 * in a horizontal row with a spacing and padding of 1 over a highlight-colored background, so the
 * gaps appear as thin highlight borders around each segment. Each write-only Tap property attaches
 * a tap recognizer that runs the given action on its label. Select(mode) recolors the labels so
 * the chosen mode's label is shown inverted. Select does not run the tap actions and the taps do
 * not call Select, so callers must keep the highlight in step themselves.
 */
using System;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;

namespace xpulsar.Views.Controls
{
    // Mode switching (day/week/month etc)
    public class ModeSwitcher : StackLayout
    {
        private LULabel _lblDayView;
        private LULabel _lblWeekView;
        private LULabel _lblMonthView;
        private LULabel _lblYearView;
        /// <summary>
        /// Last mode passed to Select, used to skip repeated calls with the same mode.
        /// </summary>
        private CalendarMode _mode;

        public ModeSwitcher()
        {
            _lblDayView = getLabel(global::Resources.AppResources.Calendar_Day);
            _lblWeekView = getLabel(global::Resources.AppResources.Calendar_Week);
            _lblMonthView = getLabel(global::Resources.AppResources.Calendar_Month);
            _lblYearView = getLabel(global::Resources.AppResources.Calendar_Year);

            Children.Add(_lblDayView);
            Children.Add(_lblWeekView);
            Children.Add(_lblMonthView);
            Children.Add(_lblYearView);

            Orientation = StackOrientation.Horizontal;
            Spacing = 1;
            Margin = 0;
            Padding = new Thickness(1, 1, 1, 1);
            BackgroundColor = Cst.COLOR_CALENDAR_HIGHLIGHT;
        }

        /// <summary>
        /// Assigning null is ignored and keeps the previous handler; any other action first clears
        /// the label's recognizers, so each tap fires only the latest action.
        /// </summary>
        public Action DayTap
        {
            set
            {
                if (value == null)
                    return;

                _lblDayView.GestureRecognizers.Clear();
                _lblDayView.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() => {
                        value(); // invoke
                    })
                });
            }
        }

        /// <summary>
        /// Follows the same replace-on-assign rule as DayTap, for the week label.
        /// </summary>
        public Action WeekTap
        {
            set
            {
                if (value == null)
                    return;

                _lblWeekView.GestureRecognizers.Clear();
                _lblWeekView.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() => {
                        value(); // invoke
                    })
                });
            }
        }

        /// <summary>
        /// Follows the same replace-on-assign rule as DayTap, for the month label.
        /// </summary>
        public Action MonthTap
        {
            set
            {
                if (value == null)
                    return;

                _lblMonthView.GestureRecognizers.Clear();
                _lblMonthView.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() => {
                        value(); // invoke
                    })
                });
            }
        }

        /// <summary>
        /// Follows the same replace-on-assign rule as DayTap, for the year label.
        /// </summary>
        public Action YearTap
        {
            set
            {
                if (value == null)
                    return;

                _lblYearView.GestureRecognizers.Clear();
                _lblYearView.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() => {
                        value(); // invoke
                    })
                });
            }
        }

        /// <summary>
        /// The AutomationId is built from the display text, so it changes with the localized
        /// resource string.
        /// </summary>
        LULabel getLabel(string text)
        {
            return new LULabel
            {
                Text = text,
                AutomationId = "Calendar_HeaderModes_" + text,
                FontSize = 15,
                TextColor = Cst.COLOR_CALENDAR_HIGHLIGHT,
                BackgroundColor = Cst.COLOR_CALENDAR_LIGHTGRAY,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                WidthRequest = 100
            };
        }

        public void Select(CalendarMode mode)
        {
            // Returning early here skips the recoloring when the mode has not changed.
            if (_mode == mode)
                return;

            // Reset all to default colors
            _lblDayView.TextColor = Cst.COLOR_CALENDAR_HIGHLIGHT;
            _lblDayView.BackgroundColor = Cst.COLOR_CALENDAR_LIGHTGRAY;

            _lblWeekView.TextColor = Cst.COLOR_CALENDAR_HIGHLIGHT;
            _lblWeekView.BackgroundColor = Cst.COLOR_CALENDAR_LIGHTGRAY;

            _lblMonthView.TextColor = Cst.COLOR_CALENDAR_HIGHLIGHT;
            _lblMonthView.BackgroundColor = Cst.COLOR_CALENDAR_LIGHTGRAY;

            _lblYearView.TextColor = Cst.COLOR_CALENDAR_HIGHLIGHT;
            _lblYearView.BackgroundColor = Cst.COLOR_CALENDAR_LIGHTGRAY;

            // A mode with no case here, such as detail, leaves all four labels in their default
            // colors but is still stored in _mode.
            switch (mode)
            {
                case CalendarMode.day:
                    _lblDayView.TextColor = Color.White;
                    _lblDayView.BackgroundColor = Cst.COLOR_CALENDAR_HIGHLIGHT;
                    break;
                case CalendarMode.week:
                    _lblWeekView.TextColor = Color.White;
                    _lblWeekView.BackgroundColor = Cst.COLOR_CALENDAR_HIGHLIGHT;
                    break;
                case CalendarMode.month:
                    _lblMonthView.TextColor = Color.White;
                    _lblMonthView.BackgroundColor = Cst.COLOR_CALENDAR_HIGHLIGHT;
                    break;
                case CalendarMode.year:
                    _lblYearView.TextColor = Color.White;
                    _lblYearView.BackgroundColor = Cst.COLOR_CALENDAR_HIGHLIGHT;
                    break;
            }
            _mode = mode;
        }
    }
}
