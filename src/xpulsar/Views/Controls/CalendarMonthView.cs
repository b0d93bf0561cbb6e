/*
 * Shows a month as a grid of day cells for the date held by the shared Calendar instance, and
 * lists in each cell the events that overlap that day. Render drives the work. It compares the
 * month and size with cached values and rebuilds the grid through RerenderMonthGrid only when the
 * month changes; otherwise it resizes the existing rows and columns. It then fetches the month's
 * events and refills each cell. Both passes walk the cells row by row using IsValidMonthDayCell,
 * so the nth day cell stored in _monthDayCells is day n. Each cell keeps its event labels in its
 * second child, which OnCalendarDisappearing empties.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Util;
using System.Collections.Generic;
using Resources;
using System.Linq;


namespace xpulsar.Views.Controls
{
	public class CalendarMonthView : ContentView
    {
        private const int MAX_ROWS = 6;

        private Grid _grid;
        private Calendar _cal;
        private double _cellWidth;
        /// <summary>
        /// First day of the month last rendered, which Render compares to decide whether to rebuild
        /// the grid; its default value never equals a real month, so the first Render always
        /// rebuilds.
        /// </summary>
        private DateTime _thisMonth;
        /// <summary>
        /// Cached size, truncated to whole units, so a change of less than one unit is not treated
        /// as a resize.
        /// </summary>
        private int _widthRequested;
        private int _heightRequested;

        List<StackLayout> _monthDayCells = new List<StackLayout>();     // track month day cell views w/ associated day

        private Color _eventColorDefault;
        private string _eventColorField;
        private Dictionary<string, Color> _eventColorDict;


        public CalendarMonthView()
        {
            _cal = Calendar.Instance;
            _grid = new Grid
            {
                Padding = 0,
                ColumnSpacing = 1,
                RowSpacing = 1,
                BackgroundColor = Cst.COLOR_CALENDAR_HEADER_BG,
                VerticalOptions = LayoutOptions.StartAndExpand,
            };
            this.Content = _grid;

            SetupEventPulsarSettings();
        }

        /// <summary>
        /// Color settings are read once per instance, here from the constructor; the field name is
        /// trimmed before GetMonthCellEvent uses it as a lookup key.
        /// </summary>
        void SetupEventPulsarSettings()
        {
            Setting.Instance.GetEventColorPulsarSettings(out Color defaultClr, out string colorField, out Dictionary<string, Color> eventColorDict);

            _eventColorDefault = defaultClr;
            _eventColorField = colorField?.Trim();
            _eventColorDict = eventColorDict;
        }

        int DaysInMonth
        {
            get
            {
                return DateTime.DaysInMonth(_cal.Date.Year, _cal.Date.Month);
            }
        }

        /// <summary>
        /// Column of the month's first day, counted from the culture's first day of week. With
        /// Monday first (1) and a month starting on Wednesday (3): (3 + 6) % 7 = 2, the third
        /// column.
        /// </summary>
        int StartCol
        {
            get
            {
                int offset = (int)CultureInfoUtil.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                int startCol = (int)new DateTime(_cal.Date.Year, _cal.Date.Month, 1, 0, 0, 0, DateTimeKind.Utc).DayOfWeek;

                return (startCol + (7 - offset)) % 7;
            }
        }

        /// <summary>
        /// A cell holds a day while the running day counter is still within the month, and in the
        /// first row only from StartCol on; later rows never skip leading cells, so callers must
        /// visit cells in row-then-column order.
        /// </summary>
        private bool IsValidMonthDayCell(int monthDay, int row, int col)
        {
            return monthDay <= DaysInMonth && !(row == 0 && col < StartCol);
        }

        /// <summary>
        /// Week rows needed: StartCol plus the day count above 35 needs 6, so 30 days from column 6
        /// or 31 days from column 5 (both 36) give 6; 28 days from column 0 fill exactly 4; every
        /// other month gives 5.
        /// </summary>
        int RowsInMonth
        {
            get
            {
                int days = DaysInMonth;
                int offset = StartCol;

                if (days < 29 && offset == 0)
                {
                    ErrorUtil.LUAssert(_cal.Date.Month == 2);

                    return 4;
                }

                if (days == 30 && offset > 5) { return 6; }
                if (days == 31 && offset > 4) { return 6; }

                return 5;
            }
        }

        /// <summary>
        /// Empties every day cell's event container; the cells themselves stay, and the next Render
        /// refills them.
        /// </summary>
        public void OnCalendarDisappearing()
        {
            // flush all events ... no need to hold on to it until we're coming back
            int count = _monthDayCells.Count();
            for (int i = 0; i < count; i++)
            {
                StackLayout cell = _monthDayCells.ElementAt(i);

                View v = cell.Children.ElementAt(1);    // 1st is day, 2nd is container for events
                ((StackLayout)v).Children.Clear();
            }
        }

        /// <summary>
        /// Rebuilds the grid for the current month and records each day cell in day order, so
        /// Render can reach a day's cell by index.
        /// </summary>
        void RerenderMonthGrid()
        {
            ErrorUtil.MethodTraceBegin();

            ErrorUtil.TraceBegin("_grid reset");
            _grid.Children.Clear();
            _grid.RowDefinitions.Clear();
            _grid.ColumnDefinitions.Clear();
            _monthDayCells.Clear();
            ErrorUtil.TraceEnd();

            int day = 1;
            int rowCount = RowsInMonth;
            double rowHeight = _cal.Main.Height / rowCount;

            ErrorUtil.TraceBegin("rows");

            for (int row = 0; row < MAX_ROWS; row++)
            {
                // Each row definition is added before the row is filled, and the loop breaks after
                // the row holding the last day, so the grid gets exactly the rows it uses.
                _grid.RowDefinitions.Add(new RowDefinition { Height = rowHeight });

                ErrorUtil.TraceBegin($"row:{row}");
                for (int col = 0; col <= 6; col++)        // 7x columns
                {
                    ErrorUtil.TraceBegin($"col:{col}");

                    if (row == 0)
                    {
                        _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = _cellWidth });
                    }

                    if (IsValidMonthDayCell(day, row, col))
                    {
                        DateTime dt = new DateTime(_cal.Date.Year, _cal.Date.Month, day, 0, 0, 0, DateTimeKind.Utc);

                        StackLayout s = GetMonthCell(col, dt);
                        _monthDayCells.Add(s);
                        _grid.Children.Add(s, col, row);

                        day++;
                    }
                    else
                    {
                        // Leading and trailing slots get transparent placeholders, so the grid's
                        // background colour shows through them.
                        _grid.Children.Add(GetEmptyCell(col), col, row);
                    }
                    ErrorUtil.TraceEnd();
                }

                ErrorUtil.TraceEnd();

                if (day > DaysInMonth) { break; }
            }
            ErrorUtil.TraceEnd();
            ErrorUtil.TraceEnd();
        }

        /// <summary>
        /// Yields first, so the caller regains control before any layout work starts. It then
        /// handles month and size changes and refreshes the event labels of every day.
        /// </summary>
        public async Task Render(double width, double height)
        {
            ErrorUtil.MethodTraceBegin();

            await Task.Yield();

            DateTime thisMonth = new DateTime(_cal.Date.Year, _cal.Date.Month, 1, 0, 0, 0, DateTimeKind.Utc);
            bool monthChanged = _thisMonth != thisMonth;
            bool dimensionChanged = _widthRequested != (int)width || _heightRequested != (int)height;

            // One unit per column is subtracted, matching the grid's column spacing of 1; a width
            // of 700 gives columns of 99.
            _cellWidth = (width / 7) - 1;
            _thisMonth = thisMonth;

            if (dimensionChanged)
            {
                this.WidthRequest = width;
                _widthRequested = (int)width;

                this.HeightRequest = height;
                _heightRequested = (int)height;

                // A month change rebuilds the grid with the new sizes anyway, so only a pure
                // resize adjusts the existing rows and columns.
                if (!monthChanged) { ResetDimensions(width, height); }
            }

            if (monthChanged) { RerenderMonthGrid(); }

            List<EventModel> events = await CalendarUtil.eventsBetween(thisMonth, thisMonth.AddMonths(1));

            ErrorUtil.TraceBegin("month events");
            {
                int day = 1;
                int index = 0;  // index into passed-in event array for day

                // Landscape cells list up to 4 events, portrait cells up to 8.
                int noOfEventsInMonthCell = width > height ? 4 : 8;

                for (int row = 0; row < MAX_ROWS; row++)
                {
                    for (int col = 0; col <= 6; col++)
                    {
                        if (IsValidMonthDayCell(day, row, col))
                        {
                            // index counts valid cells in the same order RerenderMonthGrid added
                            // them, so it always points at the cell for day.
                            StackLayout cell = _monthDayCells.ElementAt(index);
                            StackLayout eventsContainer = (StackLayout)cell.Children.ElementAt(1);

                            eventsContainer.Children.Clear();   // let's throw out dangling/invalid event models

                            DateTime start = new DateTime(_cal.Date.Year, _cal.Date.Month, day, 0, 0, 0, DateTimeKind.Utc);
                            DateTime end = start.AddDays(1);

                            // Timed events must overlap the day strictly; all-day events also
                            // count when their EndDate equals this day's midnight start.
                            var filteredEvents = events.Where(x =>
                            {
                                // normal event overlapping calendar month day
                                if (!x.IsAllDay && x.StartDate < end && x.EndDate > start) { return true; }

                                // all day event overlapping the calendar month day
                                if (x.IsAllDay && x.StartDate < end && x.EndDate >= start) { return true; }

                                return false;
                            });
                            // The set orders events by EventModel's own comparison and keeps only
                            // one of any events that compare equal.
                            var filteredSortedEvents = new SortedSet<EventModel>(from ev in filteredEvents
                                                                                 where true
                                                                                 select ev);

                            int count = 0;

                            foreach (EventModel em in filteredSortedEvents)
                            {
                                // On reaching the limit, one summary label shows the remaining
                                // count and the loop stops; with 10 events in portrait, 8 are
                                // listed and the label reports 2 more.
                                if (count == noOfEventsInMonthCell)  // +x more events dandling
                                {
                                    eventsContainer.Children.Add(new LULabel
                                    {
                                        Text = $"+ {string.Format(AppResources.CalendarMonthView_Render__0__more, filteredSortedEvents.Count() - count)}",
                                        TextColor = Cst.COLOR_TEXT_FG,
                                        FontSize = 10
                                    });
                                    break;
                                }

                                eventsContainer.Children.Add(GetMonthCellEvent(em, start));
                                count++;
                            }

                            day++;
                            index++;
                        }
                    }

                    if (day > DaysInMonth) { break; }
                }
            }
            ErrorUtil.TraceEnd();
            ErrorUtil.TraceEnd();
        }

        /// <summary>
        /// Sets rows to share the main height and columns to _cellWidth, which Render must set
        /// first; nothing changes until the main view reports a positive height.
        /// </summary>
        void ResetDimensions(double width, double height)
        {
            double rowHeight = _cal.Main.Height / _grid.RowDefinitions.Count;

            if (rowHeight > 0)      // this value will become non-zero when layout is complete
            {
                // new layout
                foreach (RowDefinition row in _grid.RowDefinitions) { row.Height = rowHeight; }
                foreach (ColumnDefinition col in _grid.ColumnDefinitions) { col.Width = _cellWidth; }
            }
        }

        /// <summary>
        /// Child order matters: the day label comes first and the event container second, and the
        /// other methods reach the container at index 1. The first argument is the grid column, so
        /// columns 0 and 6 get the holiday background whichever weekdays they show.
        /// </summary>
        private StackLayout GetMonthCell(int day, DateTime dt)
        {
            bool highlightToday = DateTime.Today == dt.Date;

            LULabel dayLabel = new LULabel     // 1st level of stacklayout
            {
                Text = dt.Day.ToString(),
                FontSize = Hlp.IsTablet ? 16 : 12,
                TextColor = highlightToday ? Color.White : Setting.Instance.MainTextColor,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = highlightToday ? Cst.COLOR_CALENDAR_HIGHLIGHT : Color.Transparent,
                AutomationId = $"Cell_Day_{dt.Day}"
            };

            StackLayout dayEvents = new StackLayout     // 1st level of stacklayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 0,
                Padding = 0,
            };

            StackLayout container = new StackLayout           // Container for everything
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = (day == 0 || day == 6) ? Cst.COLOR_CALENDAR_HOLIDAY_BG : Color.White,
                Spacing = 0,
                Padding = new Thickness(3),
                Children =
                {
                    dayLabel,
                    dayEvents,
                },
            };
            // Tapping a day switches the shared calendar to day view for that date.
            container.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    await Calendar.Instance.SelectView(CalendarMode.day, dt);
                }),
            });

            return container;
        }

        /// <summary>
        /// The background keeps the default colour unless a colour field is configured, the event
        /// has a non-blank value in that field, and that value is a key of the colour dictionary.
        /// </summary>
        private View GetMonthCellEvent(EventModel ev, DateTime dt)
        {
            // desired color
            Color clr = _eventColorDefault;

            if (!string.IsNullOrWhiteSpace(_eventColorField))
            {
                string colorValue = ev.Fields?[_eventColorField];
                if (!string.IsNullOrWhiteSpace(colorValue))
                {
                    if (_eventColorDict.TryGetValue(colorValue, out Color value))
                    {
                        clr = value;
                    }
                }
            }

            string evTimeStr = "";
            // Timed events show their start time only on the day they begin: a 9:05 start reads
            // "Name 9:05" there and just "Name" on later days.
            if (!ev.IsAllDay)
            {
                if (ev.StartDate.Date == dt.Date) { evTimeStr = $" {ev.StartDate.ToString("H:mm")}"; }
            }

            return new LULabel
            {
                Text = $"{ev.Name}{evTimeStr}",
                AutomationId = $"Label_Event:{ev.Name}",
                TextColor = Cst.COLOR_TEXT_FG,
                LineBreakMode = LineBreakMode.NoWrap,
                FontSize = 12,
                BackgroundColor = clr,
            };
        }

        private View GetEmptyCell(int day)
        {
            ContentView c = new ContentView { BackgroundColor = Color.Transparent };
            return c;
        }
    }
}
