/*
 * Shows one day or one week of events on a scrolling hour timeline for the calendar screen. On
 * tablets in day mode the width is split into a timeline on the left (5/8) and a side panel on the
 * right (3/8), which is either a tappable event list or a drag-and-drop list. Render reads the
 * calendar's current Date, loads events for that day or its week, fills the list and the timeline,
 * then scrolls to the hour. The layout constraints read ParentWidth when layout runs, so a width
 * change in Render moves the panels without rebuilding them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System;
using Xamarin.Forms;
using System.Threading.Tasks;

using xpulsar.Util;
using xpulsar.Models;
using xpulsar.CustomRenderedControls;
using Resources;
using Xamarin.Essentials;

namespace xpulsar.Views.Controls
{
    public class CalendarDayView : RelativeLayout
    {
        Calendar _cal;
        DateTime _date;
        CalendarMode _mode;

        CalendarTimeline _timeline { get; set; }
        TimelineScrollView _timelineScrollView { get; set; }
        StackLayout _eventList { get; set; }
        /// <summary>
        /// True only on tablets in day mode; it controls both the width split and whether a side
        /// panel exists.
        /// </summary>
        private bool DisplayEventsListAndDnDWidget { get; }
        private int ParentWidth { get; set; }

        /// <summary>
        /// Calendar.Instance is already set when updateContent builds this view, so this reads the
        /// existing shared calendar. DisplayEventsListAndDnDWidget is assigned before any width
        /// helper is called, because every helper depends on it.
        /// </summary>
        public CalendarDayView(CalendarMode mode, double width)
        {
            _cal = Calendar.Instance;
            ParentWidth = (int)width;
            VerticalOptions = LayoutOptions.StartAndExpand;

            _mode = mode;
            ErrorUtil.LUAssert(_mode == CalendarMode.day || _mode == CalendarMode.week);
            
            WidthRequest = width;
            DisplayEventsListAndDnDWidget = Hlp.IsTablet && _mode == CalendarMode.day;

            if (DisplayEventsListAndDnDWidget)
                _timeline = new CalendarTimeline(_mode, GetTimelineWidth(ParentWidth), null);
            else
                _timeline = new CalendarTimeline(_mode, ParentWidth, null);
            
            _timelineScrollView = new TimelineScrollView(_timeline)
            {
                Padding = 0,
                Margin = 0,
                WidthRequest = GetTimelineWidth(ParentWidth),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = _timeline,
                CalendarMode = _mode,
                AutomationId = _mode == CalendarMode.day ? "Calendar_View_Day" : "Calendar_View_Week"
            };

            Children.Add(
                _timelineScrollView,
                Constraint.RelativeToParent(parent => 0),
                Constraint.RelativeToParent(parent => 0),
                Constraint.RelativeToParent(parent => GetTimelineWidth(ParentWidth)),
                Constraint.RelativeToParent(parent => parent.Height)
                );

            // Only one side panel is added: the event list when drag-and-drop is disabled,
            // otherwise the drag-and-drop list.
            if (DisplayEventsListAndDnDWidget)
            {
                ErrorUtil.LUAssert(_mode == CalendarMode.day);
                bool displayDnDWidget = CalendarDragDropList.IsDnDListEnabled();
                double extraWidth = 0;
                extraWidth = GetEventListWidth(ParentWidth);
                // Because extraWidth ends at 0, the drag-and-drop list starts right at the
                // timeline's right edge.
                extraWidth = 0;     // #EventListWidth

                if (!displayDnDWidget)
                {
                    _eventList = new StackLayout()
                    {
                        Padding = new Thickness(40, 40, 20, 40),
                        Spacing = 6,
                        VerticalOptions = LayoutOptions.Fill
                    };

                    var eventListScrollView = new ScrollView()
                    {
                        Padding = 0,
                        Content = _eventList
                    };

                    Children.Add(
                        eventListScrollView,
                        Constraint.RelativeToParent(parent => GetTimelineWidth(ParentWidth)),
                        Constraint.RelativeToParent(parent => 0),
                        Constraint.RelativeToParent(parent => GetEventListWidth(ParentWidth)),
                        Constraint.RelativeToParent(parent => parent.Height)
                        );
                }

                if (displayDnDWidget)
                {
                    var dndList = new CalendarDragDropList(GetDnDWidth(ParentWidth));

                    Children.Add(
                        dndList,
                        Constraint.RelativeToParent(parent => GetTimelineWidth(ParentWidth) + extraWidth),
                        Constraint.RelativeToParent(parent => 0),
                        Constraint.RelativeToParent(parent => GetDnDWidth(ParentWidth)),
                        Constraint.RelativeToParent(parent => parent.Height)
                        );
                }
            }
        }

        /// <summary>
        /// Clears the timeline's events when the calendar screen is hidden; the next Render draws
        /// them again.
        /// </summary>
        public void OnCalendarDisappearing()
        {
            _timeline.ClearEvents();
        }

        /// <summary>
        /// The width is compared as an int, so changes of less than one unit do not reset child
        /// widths. Week mode loads from the culture's week start to seven days later; day mode
        /// loads from midnight to the next midnight.
        /// </summary>
        public async Task Render(CalendarMode mode, double width)
        {
            await Task.Yield();

            _date = _cal.Date;

            ErrorUtil.LUAssert(mode == _mode, "must not mix-n-match modes");
            if (ParentWidth != (int)width)
            {
                WidthRequest = width;
                ParentWidth = (int)width;
                Calendar.ResetWidths(Children, ParentWidth);
            }

            List<EventModel> events = null;
            if (_mode == CalendarMode.week)
            {
                var weekStart = Calendar.GetWeekStartDay(_cal.Date);
                DateTime weekFrom = weekStart.Date, weekTo = weekFrom.AddDays(7);

                events = await CalendarUtil.eventsBetween(weekFrom, weekTo);
            }
            else
            {
                events = await CalendarUtil.eventsBetween(_cal.Date.Date, _cal.Date.Date.AddDays(1));
            }

            if (DisplayEventsListAndDnDWidget)
                DisplayEvents(events);
            _timeline.Render(events, GetTimelineWidth(ParentWidth));

            _timelineScrollView.ScrollToHour();
        }

        /// <summary>
        /// Example with width 800 on a tablet in day mode: 800/2 + 800/8 = 500. Otherwise the full
        /// width is returned.
        /// </summary>
        private double GetTimelineWidth(double width)
        {
            if (DisplayEventsListAndDnDWidget)
            {
                width = width / 2 + width / 8;
            }
            return width;
        }

        /// <summary>
        /// Gives the space to the right of the timeline: 800 - 500 = 300 in the tablet day case, or
        /// the full width otherwise.
        /// </summary>
        private double GetEventListWidth(double width)
        {
            if (DisplayEventsListAndDnDWidget)
            {
                width -= width / 2 + width / 8;
            }
            return width;
        }

        /// <summary>
        /// Same split as GetEventListWidth; the drag-and-drop list gets the same right-hand space.
        /// </summary>
        private double GetDnDWidth(double width)
        {
            if (DisplayEventsListAndDnDWidget)
            {
                width -= width / 2 + width / 8;
            }
            return width;
        }

        /// <summary>
        /// Returns at once when the drag-and-drop list is shown instead of the event list. The
        /// SortedSet orders the events by EventModel's own comparison and keeps one of any events
        /// that compare equal. Each cell is followed by a divider; an empty result shows a single
        /// "no events" label.
        /// </summary>
        private void DisplayEvents(List<EventModel> events)
        {
            if (_eventList == null)
                return;

            _eventList.Children.Clear();

            var sortedEvents = new SortedSet<EventModel>(events.Where(ev => true));
            if (sortedEvents.Any())
            {
                foreach (var e in sortedEvents)
                {
                    _eventList.Children.Add(EventCell(e));
                    _eventList.Children.Add(new cHorizontalLine());
                }
            }
            else
            {
                _eventList.Children.Add(new LULabel
                {
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 22,
                    Text = AppResources.CalendarDayView_DisplayEvents_No_Events,
                    AutomationId = "Label_NoEvents",
                    TextColor = Setting.Instance.MainTextColor,
                    VerticalTextAlignment = TextAlignment.Center
                });
            }
        }

        private StackLayout EventCell(EventModel ev)
        {
            string timeText;

            if (ev.IsAllDay)
            {
                timeText = AppResources.CalendarDayView_Event_All_day;
            }
            else
            {
                // Events that start and end on the same day show times only, for example "09:00 -
                // 10:30"; events that span days add the month and day to both ends.
                var format = ev.StartDate.Date == ev.EndDate.Date ? "HH:mm" : "MMM d HH:mm";
                timeText = ev.StartDate.ToString(format) + " - " + ev.EndDate.ToString(format);
            }

            var cell = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 0,
                Spacing = 2,
                AutomationId = "Label_EventList:" + ev.Name,
                Children = {
                    new LULabel
                    {
                        Text = ev.Name,
                        FontSize = 15,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        VerticalOptions = LayoutOptions.Start,
                        FontFamily =  Setting.Instance.FontFamilyBold,
                        TextColor = ViewUtil.JustAShadeDarker(Setting.Instance.MainTextColor),
                        VerticalTextAlignment = TextAlignment.Center
                    },
                    new LULabel
                    {
                        Text = timeText,
                        TextColor = ViewUtil.ShadeLighter(Setting.Instance.MainTextColor),
                        LineBreakMode = LineBreakMode.TailTruncation,
                        VerticalOptions = LayoutOptions.Start,
                        VerticalTextAlignment = TextAlignment.Center
                    }
                }
            };

            // The description label is added only when there is text, so cells without one stay
            // two labels high.
            if (!String.IsNullOrEmpty(ev.Description))
            {
                cell.Children.Add(new LULabel
                {
                    Text = ev.Description,
                    TextColor = Setting.Instance.MainTextColor,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center
                });
            }

            cell.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    // Events stored on the device open through the platform event service, and all
                    // other events push the app's detail page built from the event's id and
                    // fields.
                    if (ev.IsLocalEvent)
                    {
                        IDeviceEventService EventService = DependencyService.Get<IDeviceEventService>();
                        await EventService.ShowDeviceEvent(ev);
                    }
                    else
                    {
                        await ViewUtil.PushDetailPageForObject(ev.Id, null, ev.ToDictionary());
                    }
                })
            });

            return cell;
        }
    }
}
