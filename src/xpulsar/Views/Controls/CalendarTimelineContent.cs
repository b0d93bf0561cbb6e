/*
 * Draws the scrollable body of a day or week calendar: a left column of hour labels, a grid of
 * hour slots for one or seven day columns, and a colored, tappable box for each timed event.
 * Render is the entry point. It removes the previous event boxes and rebuilds the grid only when
 * the integer width changes. Then, for each day column, it filters the events, hands all-day ones
 * to the header control and lays out the timed ones. FitDailyEvents splits timed events into
 * stand-alone ones drawn at full column width and overlap clusters whose members share the column
 * in sub-columns. Vertical positions are minutes since midnight multiplied by HeightRatio.
 */
using NodaTime;
using Shiny.BluetoothLE;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using xpulsar.Util;
using xpulsar.Models;

namespace xpulsar.Views.Controls
{
    /// <summary>
    /// The hour-label column and slot grid are fixed children, while event boxes are removable
    /// children whose positions are tracked in EventIndices.
    /// </summary>
    internal class CalendarTimelineContent : RelativeLayout
    {
        /// <summary>
        /// Header control that draws all-day events and supplies the default colors, color field
        /// and color table used by GetTimeCell.
        /// </summary>
        CalendarTimeline _timelineHeader;
        StackLayout _timeline;
        CalendarMode _mode;
        /// <summary>
        /// Last width, truncated to int, for which the grid was built; it starts at 0, so the first
        /// Render with a width of at least 1 builds the grid.
        /// </summary>
        int _widthRequested;
        const int MinutesInHour = 60;
        
        // cache of the indices to display collections of event boxes
        // from bottom to top in the relative layout stack
        List<int> EventIndices { get; }

        /// <summary>
        /// Pixel height of one full day: 24 rows of CALENDAR_TIMELINE_ROW_HEIGHT.
        /// </summary>
        double ColumnHeight
        {
            get
            {
                return 24.0 * Cst.CALENDAR_TIMELINE_ROW_HEIGHT;
            }
        }

        /// <summary>
        /// Pixels per minute, from the day height over 1440 minutes; with a row height of 60 this
        /// is 1.0, so 9:30 sits 570 pixels down.
        /// </summary>
        double HeightRatio
        {
            get
            {
                return ColumnHeight / 1440.0;
            }
        }

        /// <summary>
        /// Equals one row height, since 60 × (24 × row height / 1440) reduces to the row height.
        /// </summary>
        double HourCellHeight
        {
            get
            {
                return MinutesInHour * HeightRatio;
            }
        }

        public int ColumnsCount { get; }
        /// <summary>
        /// Only builds the hour-label column; nothing is added to Children until Render runs.
        /// </summary>
        public CalendarTimelineContent(CalendarMode mode, double width, List<EventModel> events, CalendarTimeline timelineHeader)
        {
            _mode = mode;
            EventIndices = new List<int>();
            WidthRequest = width;
            // Day mode shows one column and any other mode shows seven.
            ColumnsCount = (mode == CalendarMode.day) ? 1 : 7;
            _timelineHeader = timelineHeader;
            
            _timeline = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Setting.Instance.MainBackgroundColor,
                HorizontalOptions = LayoutOptions.Fill,
                WidthRequest = CalendarTimeline.TimelineColumnWidth,
                Spacing = 0
            };
            // Steps from today's midnight to tomorrow's in 60-minute steps, giving 24 labels from
            // 0:00 to 23:00; only the clock part of each time is shown.
            var now = DateTime.Today;
            var today = DateTime.Today.AddDays(1);

            while (now < today)
            {
                _timeline.Children.Add(
                    GetTimeRow(   
                            now.ToString("H:mm"),
                            Cst.CALENDAR_TIMELINE_ROW_HEIGHT,
                            CalendarTimeline.TimelineColumnWidth
                    ));
                now = now.AddMinutes(MinutesInHour);
            }
        }

        /// <summary>
        /// Rebuilds the fixed layer: Children is emptied, the hour-label column goes at x = 0, and
        /// one TimeSlotCell per hour per column fills the area to its right. Render calls
        /// ClearEvents before this, so EventIndices is already empty when Clear drops every child.
        /// </summary>
        void RerenderSemiStaticContent(double width)
        {
            ErrorUtil.MethodTraceBegin();
            Children.Clear();

            Children.Add(_timeline, Constraint.Constant(0), Constraint.Constant(0), Constraint.Constant(CalendarTimeline.TimelineColumnWidth));
            // Lowering keeps the label column behind the event boxes, which RenderEventModel
            // raises.
            LowerChild(_timeline);

            // Logically this seems like it should be in the layout calc not in the renderer
            // but until we fix that up, this is how it works. Boxes are mutually exclusive so doesn't matter
            // really in terms of event handlers
            CalendarTimeline.MeasureCalendarTimelineValuesForModeAndWidth(_mode, width, out var timeCellWidth, out var startOfWeek);

            // RenderGridInCell Event Panel:
            var left = CalendarTimeline.TimelineColumnWidth;
            // Column col starts at TimelineColumnWidth + col × timeCellWidth, and hour i starts at
            // i × HourCellHeight.
            for (var col= 0; col < ColumnsCount; col++) {
                for (var i = 0; i < 24; i++) {
                    var height = HourCellHeight;
                    var callWidth = timeCellWidth;
                    var newCell = new TimeSlotCell(col, i, height, callWidth);

                    Children.Add(newCell,
                        Constraint.Constant(left),
                        Constraint.Constant(height * i),
                        Constraint.Constant(callWidth),
                        Constraint.Constant(height)
                        );
                    // Slot cells are lowered so event boxes added later are drawn over them.
                    LowerChild(newCell);
                }
                left += timeCellWidth;
            }
            ErrorUtil.TraceEnd();
        }

        /// <summary>
        /// Removes only event boxes, using the positions RenderEventModel recorded as each box was
        /// added. Positions were stored in ascending order, so walking from last to first removes
        /// higher positions first and leaves the lower stored positions pointing at the same
        /// children.
        /// </summary>
        public void ClearEvents()
        {
            var count = EventIndices.Count;
            ErrorUtil.LUAssert(Children.Count >= count, "Assertion failure");

            // removing items by index removes the children in a different order the event handlers are called... whatever
            // easier to clear by indexes that were stored when they were added
            for (var i = count - 1; i >= 0; i--)
            {
                var index = EventIndices.ElementAt(i);
                Children.RemoveAt(index);
            }
            EventIndices.Clear();
        }

        public void Render(List<EventModel> events, double width)
        {
            ErrorUtil.MethodTraceBegin();

            ClearEvents();

            // is the width changed?
            if (_widthRequested != (int)width)
            {
                WidthRequest = width;
                _widthRequested = (int)width;
                RerenderSemiStaticContent(width);
            }

            // timeCellWidth is the width of one day column and startOfWeek is the first day shown;
            // in week mode startOfWeek is advanced once per column.
            CalendarTimeline.MeasureCalendarTimelineValuesForModeAndWidth(_mode, width, out var timeCellWidth, out var startOfWeek);

            // RenderGridInCell Event Panel:
            var left = CalendarTimeline.TimelineColumnWidth;

            if (events == null)
            {
                events = new List<EventModel>();
            }

            ErrorUtil.TraceBegin("events");
            for (var chunkMultiplier = 0; chunkMultiplier < ColumnsCount; chunkMultiplier++)
            {
                // The half-open window [start, end) is the single day covered by this column.
                var start = startOfWeek;
                var end = startOfWeek.AddDays(1);

                ErrorUtil.TraceBegin("events query");
                // Timed events must strictly overlap the window, so one ending exactly at start or
                // starting exactly at end is left out; all-day events are also included when
                // EndDate equals start.
                var eventsDaily = events.Where(x => !x.IsAllDay && x.StartDate < end && x.EndDate > start).ToList();
                var eventsAllDay = events.Where(x => x.IsAllDay && x.StartDate < end && x.EndDate >= start).ToList();
                ErrorUtil.TraceEnd();

                ErrorUtil.TraceBegin("alldayevents");
                // All-day events go to the header, which receives the column index to place them.
                _timelineHeader.RenderAllDayEventsHeader(
                    eventsAllDay, 
                    width, 
                    chunkMultiplier, 
                    CalculateFontSizeForCellHeight(HourCellHeight)
                );
                ErrorUtil.TraceEnd();

                ErrorUtil.TraceBegin("daily");
                if (eventsDaily.Any())
                {
                    List<EventModel> eventsDailyNonOverlapping = null;
                    OverlappingEventsData eventsDailyOverlapping = null;
                    int clusterCount = 0;

                    // A single event cannot overlap anything, and FitDailyEvents requires more
                    // than one, so the lone event is drawn at full width directly.
                    if (eventsDaily.Count == 1)
                    {
                        eventsDailyNonOverlapping = eventsDaily;
                        clusterCount = 0;
                    }
                    else
                    {
                        ErrorUtil.TraceBegin("fit daily");
                        FitDailyEvents(eventsDaily, startOfWeek, out eventsDailyNonOverlapping, out eventsDailyOverlapping);
                        clusterCount = (int)eventsDailyOverlapping.OverlappingEventClusters.Count;
                        // Every cluster must have a matching sub-column count at the same index.
                        ErrorUtil.LUAssert(clusterCount == eventsDailyOverlapping.OverlappingEventClustersColumnCounts.Count, "Assertion failure");
                        ErrorUtil.TraceEnd();
                    }

                    ErrorUtil.TraceBegin("non-overlapping");

                    // Render the daily sets:
                    // FIRST PASS: Non-overlapping event boxes, show them full width:
                    foreach (var eventModel in eventsDailyNonOverlapping)
                    {
                        RenderEventModel(eventModel, left, timeCellWidth, start);
                    }
                    ErrorUtil.TraceEnd();

                    ErrorUtil.TraceBegin("overlapping");

                    // SECOND PASS: RenderGridInCell overlapping box stations
                    for (var c = 0; c < clusterCount; c++)
                    {
                        var clusterSet = eventsDailyOverlapping.OverlappingEventClusters[c];
                        var clusterColumCount = eventsDailyOverlapping.OverlappingEventClustersColumnCounts[(int)c];
                        var clusterLeft = left;
                        // The column is split evenly among the cluster's sub-columns, minus one
                        // pixel. With timeCellWidth 100 and 2 sub-columns, each box is 49 wide and
                        // sub-column 1 starts at left + 49. A cluster that stays empty keeps the
                        // count -1, but its inner loop has no members, so that width is never
                        // drawn.
                        var clusterWidth = timeCellWidth / (double)clusterColumCount;
                        clusterWidth--;

                        foreach (var eventModel in clusterSet)
                        {
                            var clusterData = eventsDailyOverlapping.OverlappingDrawParms[eventModel];
                            clusterLeft = left + (clusterData.SubColumn * clusterWidth);
                            RenderEventModel(eventModel, clusterLeft, clusterWidth, start);
                        }
                    }
                    ErrorUtil.TraceEnd();
                }
                ErrorUtil.TraceEnd();

                // Day mode has one column, so there is nothing to advance.
                if (_mode == CalendarMode.week)
                {
                    left += timeCellWidth;
                    startOfWeek = startOfWeek.AddDays(1);
                }
            }
            // One TraceEnd closes the "events" trace and the other closes the method trace begun
            // at the top.
            ErrorUtil.TraceEnd();
            ErrorUtil.TraceEnd();
        }

        /// <summary>
        /// Places one event box in the column starting at x with width w; start is the column's day
        /// and decides which part of a multi-day event falls on it.
        /// </summary>
        void RenderEventModel(EventModel ev, double x, double w, DateTime start)
        {
            var eventStartTime = ev.StartDate.TimeOfDay;
            var eventDuration = ev.EndDate.TimeOfDay - eventStartTime;

            ErrorUtil.LUAssert(ev.EndDate > ev.StartDate, "Assertion failure");

            double top = 0.0;
            double height = 0.0;

            // With HeightRatio 1.0, an event from 9:30 to 11:00 on one day gets top 570 and height
            // 90. An event from 22:00 on this day into the next gets top 1320 and height
            // ColumnHeight − 1320 = 120.
            if (ev.EndDate.Date == ev.StartDate.Date)
            {
                // event fits inside a day, no clipping
                top = eventStartTime.TotalMinutes * HeightRatio;
                height = eventDuration.TotalMinutes * HeightRatio;
            }
            else if (ev.StartDate.Date == start.Date)
            {
                // event is cut off at the bottom
                top = eventStartTime.TotalMinutes * HeightRatio;
                height = ColumnHeight - top;
            }
            else if (ev.EndDate.Date == start.Date)
            {
                // event is cut off at the top
                top = 0.0f;
                height = ev.EndDate.TimeOfDay.TotalMinutes * HeightRatio;
            }
            else
            {
                // event is cut at top and bottom
                top = 0.0;
                height = ColumnHeight;
            }

            var boxWidth = w - TimeSlotCell.CellHorizontalAdjustment;
            // Shifting the top down one pixel and adding the box with height − 1 leaves a
            // one-pixel gap above the box while its bottom edge stays at the computed end.
            top += 1.0;


            var timeCell = GetTimeCell(ev, height, boxWidth);

            Children.Add(timeCell,
                Constraint.Constant(x),
                Constraint.Constant(top),
                Constraint.Constant(boxWidth),
                Constraint.Constant(height - 1));

            // remember the indices to make it easy to clear
            EventIndices.Add(Children.Count - 1);

            // Brings the box in front of the slot cells lowered by RerenderSemiStaticContent.
            RaiseChild(timeCell);
        }

        /// <summary>
        /// One hour-label row, one hour tall, with a horizontal rule along its top and the time
        /// text centered below it.
        /// </summary>
        StackLayout GetTimeRow(string time, double cellHeight, double timeCellWidth)
        {
            var stack = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Fill,
                WidthRequest = timeCellWidth,
                Orientation = StackOrientation.Vertical,
                HeightRequest = cellHeight
            };

            var line = new cHorizontalLine()
            {
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = timeCellWidth
            };

            var label = new CustomRenderedControls.LULabel()
            {
                Text=time,
                TextColor = Cst.COLOR_CALENDAR_TIMECELL_FG,
                FontSize = Cst.CALENDAR_TIMELINE_TIMECELL_FONTSIZE,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = timeCellWidth,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            stack.Children.Add(line);
            stack.Children.Add(label);
            return stack;
        }

        /// <summary>
        /// The result depends only on device idiom and mode: 10 for a phone in week mode, 13
        /// otherwise.
        /// </summary>
        double CalculateFontSizeForCellHeight(double height)
        {
            return ((Device.Idiom== TargetIdiom.Phone)&&(_mode==CalendarMode.week))?10:13;
        }

        /// <summary>
        /// Builds one event box: a label holding GetTimeCellText, one pixel smaller than the box in
        /// each direction, on a background chosen by the kind of event.
        /// </summary>
        StackLayout GetTimeCell(EventModel ev, double height, double width)
        {
            var adjustedFontSize = CalculateFontSizeForCellHeight(height);
            var timeCellText = GetTimeCellText(ev);
            var stack = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Spacing = 0
            };

            stack.Children.Add(new CustomRenderedControls.LULabel()
            {
                WidthRequest = width - 1,
                HeightRequest = height - 1,
                Text = timeCellText,
                LineBreakMode=LineBreakMode.CharacterWrap,
                VerticalOptions = LayoutOptions.Start,
                FontSize = adjustedFontSize,
                TextColor = Setting.Instance.MainTextColor,
                VerticalTextAlignment = TextAlignment.Start
            });

            if (ev.IsLocalEvent)
            {
                stack.BackgroundColor = _timelineHeader.DefaultLocalEventColor;
            }
            else
            {
                stack.BackgroundColor = _timelineHeader.DefaultSalesforceEventColor;

                // if there is an event color, try using it
                if (!string.IsNullOrWhiteSpace(_timelineHeader.EventColorField))
                {
                    string pickListValue = null;
                    ev.Fields?.TryGetValue(_timelineHeader.EventColorField, out pickListValue);
                    if (!string.IsNullOrWhiteSpace(pickListValue) && _timelineHeader.EventColorDict.TryGetValue(pickListValue, out var color))
                    {
                        stack.BackgroundColor = color;
                    }
                }
            }

            // Tapping a local event opens it through the device event service; any other event
            // opens a display-mode detail page built from its fields.
            stack.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command( async () => {

                    if (ev.IsLocalEvent)
                    {
                        var svc = DependencyService.Get<IDeviceEventService>();
                        await svc.ShowDeviceEvent(ev);
                    }
                    else
                    {
                        var fields = ev.ToDictionary();
                        await ViewUtil.PushDetailPageForObject(ev.Id, null, fields, false, SFLayoutMode.LayoutModeDisplay);
                    }
                }) 
            }) ; 
            return stack;
        }

        /// <summary>
        /// Builds the box text from the configured list of field names, falling back to Subject,
        /// WhoId and WhatId when the setting is absent or yields no list.
        /// </summary>
        string GetTimeCellText(EventModel ev)
        {
            List<string> fieldsToDisplay = null;
            SFObjectInfo objInfo;
            var result = string.Empty;

            // what fields need to be displayed? - 
            // if it isn't specified, use Subject,WhoId,WhatId
            string displayFieldNames = null;
            if (Setting.Instance.GetSetting(Setting.kPulsarSettingCalendarDisplayFieldNames, ref displayFieldNames))
            {
                // use a repeatable separator character set
                StringUtil.ParseStringToList(displayFieldNames, out fieldsToDisplay);
            }

            // default is: Subject, WhoId, WhatId
            if (fieldsToDisplay == null)
            {
                fieldsToDisplay = new List<string>(new string[] { "Subject", "WhoId", "WhatId" });
            }

            // can't show HumanRead() value if its not supplied
            objInfo = Calendar.Instance.ObjectInfo;
            // With an empty field list or no object info for formatting, the event name is shown
            // instead.
            if (fieldsToDisplay.Count == 0 || objInfo == null)
            {
                return ev.Name;
            }

            // Each non-blank field is formatted and appended after a newline, so the text starts
            // with a line break: values "A" and "B" give "\nA\nB". If no listed field has a value,
            // the result is empty.
            foreach (var field in fieldsToDisplay)
            {
                // ignore if it isn't present
                string humanRead = null;
                ev.Fields?.TryGetValue(field, out humanRead);
                if (!string.IsNullOrWhiteSpace(humanRead))
                {
                    humanRead = LayoutUtil.formattedValueForField(field, humanRead, objInfo, ev.Fields);
                    result = result + "\n" + humanRead;
                }
            }
            return result;
        }

        /// <summary>
        /// perform the actual fitting of the overlapping events:
        /// 
        /// 
        /// </summary>
        /// <param name="eventsDaily"></param>
        void FitDailyEvents(List<EventModel> eventsDaily, DateTime day, out List<EventModel> nonOverlappingEvents, out OverlappingEventsData overlappingEvents)
        {
            ErrorUtil.LUAssert(eventsDaily != null && eventsDaily.Count > 1, "Assertion failure");

            // SortedSet orders the events by EventModel's own comparison and keeps only one of any
            // events that compare equal.
            var sorter = new SortedSet<EventModel>(eventsDaily.Where(ev => { return true; }  ));
            eventsDaily = null;
            nonOverlappingEvents = new List<EventModel>();

            var clusters = new List<SortedSet<EventModel>>();
            clusters.Add(new SortedSet<EventModel>());
            // -1 marks a cluster with no overlap yet; the first overlap sets it to 2.
            var clusterWidths = new List<int>() { -1 };
            var clusterLocations = new Dictionary<EventModel, OverlappingDrawParms>();

            EventModel CurrentEvent = sorter.ElementAt(0);
            EventModel NextEvent = null;
            var numEvents = sorter.Count;
            int assignedTo = 0;

            // Example, with events in this order: A 9:00-10:00, B 9:30-10:30, C 10:00-11:00, D
            // 12:00-13:00. B overlaps A, so cluster 0 = {A, B} with A in sub-column 0, B in 1,
            // count 2, and CurrentEvent becomes B. C starts before B ends; A has ended and B is
            // still active, so C reuses sub-column 0 and becomes CurrentEvent. D starts after C
            // ends, so cluster 1 opens empty with -1, and D, being last, is non-overlapping.
            for (int c = 1; c < numEvents; c++)
            {
                NextEvent = sorter.ElementAt(c);
                if (NextEvent.StartDate >= CurrentEvent.EndDate)
                {
                    // this section is finished, no overlaps, publish the non overlapping
                    // cluster and if this is the last event, publish this too
                    if (clusters[assignedTo].Contains(CurrentEvent))
                    {
                        // add a cluster set as well as a sub-column count(width) entry
                        clusters.Add(new SortedSet<EventModel>());
                        clusterWidths.Add(-1);
                        assignedTo++;
                    }
                    else
                    {
                        nonOverlappingEvents.Add(CurrentEvent);
                    }

                    // The last event has no successor to compare with, so after a gap it is
                    // published here as non-overlapping.
                    if (c == (numEvents - 1))
                    {
                        nonOverlappingEvents.Add(NextEvent);
                    }

                    CurrentEvent = NextEvent;
                }
                else
                {
                    var cluster = clusters[assignedTo];
                    cluster.Add(CurrentEvent);
                    cluster.Add(NextEvent);

                    // straight out 1 for the non-ov or the new event, 2 for the
                    // first encounter of an overlap handling
                    var NextDrawData = new OverlappingDrawParms
                    {
                        SubColumn = 1
                    };

                    clusterLocations[NextEvent] = NextDrawData;

                    // next event is overlapped by CurrentEvent 
                    OverlappingDrawParms OverlappedDrawData;
                    // The first overlap in a cluster puts CurrentEvent in sub-column 0 and
                    // NextEvent in 1, for two sub-columns.
                    if (!clusterLocations.TryGetValue(CurrentEvent, out OverlappedDrawData))
                    {
                        // initial location is always y = 0
                        clusterWidths[assignedTo] = 2;
                        clusterLocations[CurrentEvent] = new OverlappingDrawParms
                        {
                            SubColumn = 0
                        };
                    }
                    else
                    {
                        // test for display columns we can squeeze event 3 into in the overlapped region
                        List<int> FullyLayedOutRegion = new List<int>();
                        List<int> ActiveRegion = new List<int>();                          // can't use this region because its overlapped!
                        // A member's sub-column is free if the member ended by NextEvent's start,
                        // unless a member still running uses the same sub-column. The first free
                        // one found is reused; otherwise the cluster grows by one sub-column and
                        // NextEvent takes the new last one.
                        foreach (var ev in cluster)
                        {
                            if (ev != NextEvent)
                            {
                                var ClusterData = clusterLocations[ev];

                                if (NextEvent.StartDate >= ev.EndDate)
                                    FullyLayedOutRegion.Add(ClusterData.SubColumn);
                                else
                                    ActiveRegion.Add(ClusterData.SubColumn);
                            }
                        }

                        FullyLayedOutRegion = FullyLayedOutRegion.Except(ActiveRegion).ToList();
                        if (FullyLayedOutRegion.Count == 0)
                        {
                            clusterWidths[assignedTo]++;   // start of a new overlapped but non-active region i.e. end time is bigger than start time
                            NextDrawData.SubColumn = clusterWidths[assignedTo] - 1;
                        }
                        else
                        {
                            NextDrawData.SubColumn = FullyLayedOutRegion[0];
                        }
                    }

                    // Keeping the later end lets a following event join the cluster when it
                    // overlaps a long earlier event but not the event just before it.
                    if (NextEvent.EndDate > CurrentEvent.EndDate)
                        CurrentEvent = NextEvent;
                }
            }

            overlappingEvents = new OverlappingEventsData 
            { 
                OverlappingEventClusters = clusters, 
                OverlappingEventClustersColumnCounts = clusterWidths, 
                OverlappingDrawParms = clusterLocations 
            };
        }
    }

    /// <summary>
    /// Result of FitDailyEvents: the clusters and their sub-column counts are parallel lists
    /// matched by index, and OverlappingDrawParms gives each clustered event its sub-column.
    /// </summary>
    class OverlappingEventsData
    {
        public List<SortedSet<EventModel>> OverlappingEventClusters { get; set; }
        public List<int> OverlappingEventClustersColumnCounts { get; set; }
        public Dictionary<EventModel, OverlappingDrawParms> OverlappingDrawParms { get; set; }
    }

    class OverlappingDrawParms
    {
        public int SubColumn { get; set; }  // within the draw column i.e. what sub part of the column is reserved for this event- considering overlaps
    }
}
