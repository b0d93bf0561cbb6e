/*
 * Builds a day or week calendar view laid out horizontally: a vertical header stack with one
 * all-day event row per day, followed by a timeline content area that draws the timed events. The
 * constructor creates both parts, sizes the header rows using the shared column-width calculation,
 * and then loads the event colour settings. Render resizes the children only when the integer
 * width changes, then hands the events to the content area. RenderAllDayEventsHeader refills one
 * day's header row with coloured, tappable labels.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using Salesforce;
using System.Linq;
using xpulsar.Util;
using xpulsar.Models;
using xpulsar.CustomRenderedControls;

namespace xpulsar.Views.Controls
{
    public partial class CalendarTimeline : StackLayout, ICalendarTimeline
    {
        /// <summary>
        /// Child 0 is a spacer as wide as the time column, and children 1 to ColumnsCount are the
        /// per-day rows, so day column d lives at child d+1.
        /// </summary>
        StackLayout _allDaysEvents;
        CalendarTimelineContent _timelineContent;
        CalendarMode _mode;
        /// <summary>
        /// Holds the last width applied by Render, truncated to int. It starts at 0, so the first
        /// Render with a width of 1 or more resets the widths.
        /// </summary>
        int _widthRequested;
        public Dictionary<string, Color> EventColorDict { get; private set; }
        public string EventColorField { get; private set; }
        public Color DefaultLocalEventColor { get; private set; }
        public Color DefaultSalesforceEventColor { get; private set; }

        public static double TimelineColumnWidth => Cst.CALENDAR_TIMELINE_TIMECELL_WIDTH;
        public int ColumnsCount { get; }

        public CalendarTimeline(CalendarMode mode, double width, List<EventModel> events)
        {
            _timelineContent = new CalendarTimelineContent(mode, width, events, this);
            _mode = mode;

            ErrorUtil.LUAssert(mode == CalendarMode.day || mode == CalendarMode.week);
            // Day mode gets one column and week mode gets seven; the assertion above limits mode
            // to these two.
            ColumnsCount = mode == CalendarMode.day ? 1 : 7;
            WidthRequest = width;
            Orientation = StackOrientation.Horizontal;

            // Create the all-days event header and add one column per day
            _allDaysEvents = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };

            _allDaysEvents.Children.Add(new StackLayout()
            {
                WidthRequest = TimelineColumnWidth,
                Orientation = StackOrientation.Horizontal,
            });

            for (int i = 0; i < ColumnsCount; i++)
            {
                _allDaysEvents.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                });
            }

            // This must run after the day rows are added, because it indexes children 1 to
            // ColumnsCount.
            AdjustAllDaysEventsHeaderWidths(width);

            // Add the all-days header and main grid to the timeline
            Children.Add(_allDaysEvents);
            Children.Add(_timelineContent);

            // Setup event colors
            SetupTimelineEventPulsarSettings();
        }

        private void SetupTimelineEventPulsarSettings()
        {
            Setting.Instance.GetEventColorPulsarSettings(out Color salesforceEventsDef, out string eventColorField, out Dictionary<string, Color> colorDict);
            DefaultSalesforceEventColor = salesforceEventsDef;
            DefaultLocalEventColor = Cst.COLOR_CALENDAR_TIMEDATACELL_LOCAL_BG;
            // Trimming makes field lookups ignore stray whitespace in the setting. A null value
            // stays null, and a blank field later turns off per-field colouring.
            EventColorField = eventColorField?.Trim();
            EventColorDict = colorDict;
        }

        void AdjustAllDaysEventsHeaderWidths(double width)
        {
            MeasureCalendarTimelineValuesForModeAndWidth(_mode, width, out double colWidth, out DateTime day);

            // The loop starts at 1 to skip the spacer. For example, with a 100-wide time column,
            // width 800 in week mode gives each row (800-100)/7 = 100.
            for (int i = 1; i < ColumnsCount + 1; i++)
            {
                var sl = _allDaysEvents.Children.ElementAt(i);
                sl.WidthRequest = colWidth;
            }
        }

        public void ClearEvents()
        {
            _timelineContent.ClearEvents();
        }

        public void Render(List<EventModel> events, double width)
        {
            ErrorUtil.MethodTraceBegin();

            // Adjust full widths if needed for this orientation
            if (_widthRequested != (int)width)
            {
                // Because the check compares truncated ints, a change such as 375.2 to 375.8 skips
                // the resize, but the content still renders with the exact width.
                WidthRequest = width;
                _widthRequested = (int)width;

                Calendar.ResetWidths(Children, width);
            }
            _timelineContent.Render(events, width);

            ErrorUtil.TraceEnd();
        }

        // Render a single day's set of all-day events (either from local device calendar, or some other source)
        public void RenderAllDayEventsHeader(IList<EventModel> events, double width, int weekdayCol, double fontHint)
        {
            ErrorUtil.MethodTraceBegin();

            AdjustAllDaysEventsHeaderWidths(width);

            ErrorUtil.LUAssert(events != null);
            // The order comes from EventModel's own comparison. Events that compare as equal are
            // kept only once.
            SortedSet<EventModel> filtered = new SortedSet<EventModel>(events.Where(ev => true));

            ErrorUtil.LUAssert(weekdayCol >= 0 && weekdayCol < 7);
            // The +1 skips the spacer, so in day mode only weekdayCol 0 passes this check.
            ErrorUtil.LUAssert(weekdayCol + 1 < _allDaysEvents.Children.Count);
            var parent = (StackLayout)_allDaysEvents.Children.ElementAt(weekdayCol + 1);

            // Clearing first means repeated renders replace the row's labels instead of adding to
            // them.
            parent.Children.Clear();
            int renderedSoFar = 0;
            foreach (var ev in filtered)
            {
                var item = new ContentView
                {
                    Padding = new Thickness(0),
                    Content = new LULabel
                    {
                        Text = ev.Name,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        VerticalOptions = LayoutOptions.Start,

                        FontSize = fontHint,
                        TextColor = Setting.Instance.MainTextColor,
                        VerticalTextAlignment = TextAlignment.Center
                    }
                };

                if (ev.IsLocalEvent)
                {
                    item.BackgroundColor = DefaultLocalEventColor;
                }
                else
                {
                    // Non-local events use the default colour unless a colour field is set, the
                    // event has a non-blank value in that field, and the dictionary maps that
                    // value. For example, a field value "Meeting" with a dictionary entry for
                    // "Meeting" uses that entry's colour.
                    item.BackgroundColor = DefaultSalesforceEventColor;

                    string colorAttribute;
                    if (!string.IsNullOrWhiteSpace(EventColorField) && !string.IsNullOrWhiteSpace(colorAttribute = ev.Fields?[EventColorField])
                        && EventColorDict.TryGetValue(colorAttribute, out var bgColor))
                    {
                        item.BackgroundColor = bgColor;
                    }
                }

                // On tap, local events open through the device event service, and other events
                // push a detail page built from the event's Id and fields.
                item.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(async () =>
                    {
                        if (ev.IsLocalEvent)
                        {
                            IDeviceEventService deviceEventService = DependencyService.Get<IDeviceEventService>();
                            await deviceEventService.ShowDeviceEvent(ev);
                        }
                        else
                        {
                            await ViewUtil.PushDetailPageForObject(ev.Id, null, ev.ToDictionary());
                        }
                    })
                });

                parent.Children.Add(item);
                // The 16th label is added before the check, so at most 16 events appear and the
                // rest are dropped.
                ++renderedSoFar;

                // If we're approaching 16's worth (out of 24 rect heights), stop rendering them.  Layouts
                // and positioning get way too dicey doing more than that.
                if (renderedSoFar >= 16)
                {
                    log.Log(LogSev.Debug, "Truncating calendar all-day header events");
                    break;
                }
            }

            ErrorUtil.TraceEnd();
        }

        // Generate column width and starting base date for the appropriate timeline mode.  This is used
        // both for rendering the timeline, as well as for testing each scrollable timeline view for the
        // availability of events.
        public static void MeasureCalendarTimelineValuesForModeAndWidth(CalendarMode mode, double width, out double colWidth,
                out DateTime day)
        {
            // For example, width 800 with a 100-wide time column leaves 700, which is the whole
            // column in day mode or 100 per day in week mode.
            colWidth = width - TimelineColumnWidth; // Reduce width to account for the left-side fixed-content.
            day = Calendar.Instance.Date;

            if (mode == CalendarMode.week)
            {
                // In week mode the base date moves to the start of the current calendar date's
                // week.
                day = Calendar.GetWeekStartDay(day);
                colWidth /= 7;
            }
            else
                ErrorUtil.LUAssert(mode == CalendarMode.day);
        }

        public int GetScrollableYOffsetForHour(int hour)
        {
            // The offset is the header height plus a share of the content height per hour. For
            // example, a header of 40 and content of 1200 give hour 9 an offset of 40 + 9*50 =
            // 490.
            return (int)_allDaysEvents.Height + (int)(hour * (_timelineContent.Height / 24));
        }
    }
}
