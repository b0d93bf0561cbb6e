/*
 * Draws the calendar header row from the shared Calendar.Instance. The row starts with a spacer
 * cell as wide as the timeline's time column, followed by one BadgeLabel per day name, each
 * wrapped in a ContentView. Render(width) compares the calendar's date, its mode and the given
 * width with cached values. On a mode change it reruns Set() to decide whether the row and the
 * time cell are visible. On a date or mode change it relabels the seven days from the week start.
 * It resizes the columns on every call. Tapping a day in day or week mode switches the calendar
 * view through SelectView.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.Models;
using xpulsar.Util;

namespace xpulsar.Views.Controls
{
    public class HeaderDays : StackLayout
    {
        private Calendar _cal;
        /// <summary>
        /// _date and _mode hold the values from the previous Render, so relabeling only happens
        /// when either one changes.
        /// </summary>
        private DateTime _date;
        private double _width;
        private CalendarMode _mode;
        private StackLayout _timeCell;
        /// <summary>
        /// Cached visibility of the time cell, used to notice when Set() has toggled it and the
        /// column widths must change.
        /// </summary>
        private bool _isTimeCellVisible;
        private List<BadgeLabel> _dayLabels;
        

        public HeaderDays()
        {
            _dayLabels = new List<BadgeLabel>();
            _cal = Calendar.Instance;
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Padding = new Thickness(0, 0, 0, 10);
            Spacing = 0;

            // Cell for time
            _timeCell = new StackLayout
            {
                WidthRequest = Cst.CALENDAR_TIMELINE_TIMECELL_WIDTH
            };
            Children.Add(_timeCell);

            // Children[0] is the time cell and the day wrappers follow from index 1 on; the width
            // loop in Render depends on this order.
            foreach (var dayName in Calendar.DayNames)
            {
                var label = new BadgeLabel {
                    Text = Hlp.Capitalize(dayName),
                    Orientation = Hlp.IsTablet ? StackOrientation.Horizontal : StackOrientation.Vertical,
                };
                label.Tap = async () => await OnSelect(label);
                _dayLabels.Add(label);
                // In a ContentView for calculating the width
                Children.Add(new ContentView
                {
                    Content = label
                });
            }

            Set();
        }

        public void Render(double width)
        {
            bool rePostion = width != _width;
            // Only the date parts are compared, so a change in the time of day of _cal.Date does
            // not trigger relabeling.
            bool setChanged = _date.Date != _cal.Date.Date;
            bool modeChanged = _mode != _cal.Mode;
            _date = _cal.Date;
            _width = width;
            _mode = _cal.Mode;

            if(modeChanged)
                Set();

            if (setChanged || modeChanged)
            {
                // Labels receive consecutive dates starting from the week start: if the week
                // starts on the 3rd, they get the 3rd through the 9th, rolling into the next month
                // when needed.
                DateTime monday = Calendar.GetWeekStartDay(_date);
                var nDays = _dayLabels.Count;
                // The count comes from Calendar.DayNames, while the width loop below hardcodes
                // seven columns.
                ErrorUtil.LUAssert(nDays == 7, "Assertion failure");
                for (var i = 0; i < nDays; ++i)
                {
                    bool isToday     = DateTime.Today == monday.Date;
                    // In day mode the selected label is the one whose date equals _cal.Date; in
                    // week mode the selected label is today's.
                    bool isSelected  = (_cal.Mode == CalendarMode.day   && _cal.Date == monday.Date) ||
                                       (_cal.Mode == CalendarMode.week  && isToday);
                    
                    BadgeLabel l = _dayLabels[i];
                    l.IsHighlighted = isToday;
                    l.IsSelected = isSelected;
                    // Month mode shows only the day names; the other modes show the day number as
                    // a badge.
                    l.BadgeText = _cal.Mode != CalendarMode.month ? monday.Day.ToString() : null;
                    l.Date = monday;
                    monday = monday.AddDays(1);
                }
            }

            if (_isTimeCellVisible != _timeCell.IsVisible)
            {
                _isTimeCellVisible = _timeCell.IsVisible;
                rePostion = true;
            }

            // Example: with width 707 and the time cell hidden, each column gets 707 / 7 = 101;
            // with the time cell shown, its width is subtracted first.
            double colWidth = _isTimeCellVisible ? (width - Cst.CALENDAR_TIMELINE_TIMECELL_WIDTH) / 7 : width / 7;

            // Indexes 1 to 7 skip the time cell; labels lie horizontal on tablets or in landscape,
            // vertical otherwise.
            for (var i = 1; i <= 7; ++i)
            {
                var v = (ContentView)Children[i];
                v.WidthRequest = colWidth;
                ((BadgeLabel)v.Content).Orientation = ((Hlp.IsTablet || _cal.IsLandscape)? StackOrientation.Horizontal : StackOrientation.Vertical);
            }
        }

        /// <summary>
        /// Tablets show the time cell in both day and week mode, while phones show it in week mode
        /// only. Month mode hides it. Detail and year modes hide the whole row and leave the time
        /// cell as it was.
        /// </summary>
        private void Set()
        {
            if (Hlp.IsTablet)
            {
                switch (_cal.Mode)
                {
                    case CalendarMode.day:
                    case CalendarMode.week:
                        IsVisible = true;
                        _timeCell.IsVisible = true;
                        break;
                    case CalendarMode.month:
                        IsVisible = true;
                        _timeCell.IsVisible = false;
                        break;
                    case CalendarMode.detail:
                    case CalendarMode.year:
                        IsVisible = false;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (_cal.Mode)
                {
                    case CalendarMode.day:
                        IsVisible = true;
                        _timeCell.IsVisible = false;
                        break;
                    case CalendarMode.week:
                        IsVisible = true;
                        _timeCell.IsVisible = true;
                        break;
                    case CalendarMode.month:
                        IsVisible = true;
                        _timeCell.IsVisible = false;
                        break;
                    case CalendarMode.detail:
                    case CalendarMode.year:
                        IsVisible = false;
                        break;
                    default:
                        break;
                }
            }
        }
        


        private async Task OnSelect(BadgeLabel label)
        {
            // Taps are ignored outside day and week mode.
            if (_cal.Mode != CalendarMode.day && _cal.Mode != CalendarMode.week)
                return;

            // On a phone that is not in portrait, a toast asks the user to rotate, and the
            // calendar stays in week view at the tapped date instead of opening day view.
            if (!Hlp.IsTablet && !_cal.IsPortrait)
            {
                // Toast
                DependencyService.Get<IToast>().ShortFormat().MakeText(global::Resources.AppResources.RotateYourDeviceToPortraitToSeeDayView).Show();
                await _cal.SelectView(CalendarMode.week, label.Date);
                return;
            }

            await _cal.SelectView(CalendarMode.day, label.Date);
        }
    }
}
