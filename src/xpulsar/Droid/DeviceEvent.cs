/*
 * Reads events from the device's calendars through the calendar content provider, and opens a
 * chosen event in a calendar viewer. EventsBetween queries every calendar, then for each one
 * queries its non-deleted events that overlap the range. It converts their millisecond times to
 * local DateTime values and treats all-day events separately. Errors are logged rather than
 * thrown, so the caller gets whatever was gathered before the failure. ShowDeviceEvent takes the
 * LocalId set by EventsBetween and views that event through an intent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using Android.Content;
using Android.Net;
using Android.Provider;

using xpulsar.Models;
using xpulsar.Util;

[assembly: Xamarin.Forms.Dependency(typeof(xpulsar.Droid.DeviceEvent))]
namespace xpulsar.Droid
{
    public class DeviceEvent : IDeviceEventService
    {
        /// <summary>
        /// 24 × 60 × 60 × 1000, one day in milliseconds, used to detect all-day events that span at
        /// least a full day.
        /// </summary>
        public const int MillisecondsInDay = 86400000;
        public Task<IReadOnlyList<EventModel>> EventsBetween(DateTime startDate, DateTime endDate)
        {
            var results = new List<EventModel>();
            try
            {
                var uri = CalendarContract.Calendars.ContentUri;
                var calProj = new string[] { CalendarContract.Calendars.InterfaceConsts.Id };
                var eventUri = CalendarContract.Events.ContentUri;
                var eventProj = new string[] {
                        CalendarContract.Events.InterfaceConsts.Id,
                        CalendarContract.Events.InterfaceConsts.Title,
                        CalendarContract.Events.InterfaceConsts.Description,
                        CalendarContract.Events.InterfaceConsts.AllDay,
                        CalendarContract.Events.InterfaceConsts.Dtstart,
                        CalendarContract.Events.InterfaceConsts.Dtend,
                };
                var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                var cals = MainActivity.ActivityContext.ContentResolver.Query(uri, calProj, null, null, null);
                for (int i = 0, Count = cals.Count; i < Count; i++)
                {
                    cals.MoveToPosition(i);
                    var calID = cals.GetInt(cals.GetColumnIndex(calProj[0]));

                    // The provider's dtstart and dtend are milliseconds since the Unix epoch, so
                    // the range is converted to UTC and then to that unit; a start one day after
                    // the epoch becomes 86400000.
                    var startMS = startDate.ToUniversalTime().Subtract(epoch).TotalMilliseconds;
                    var localStart = epoch + TimeSpan.FromMilliseconds(startMS);
                    var endMS = endDate.ToUniversalTime().Subtract(epoch).TotalMilliseconds;
                    var localEnd = epoch + TimeSpan.FromMilliseconds(endMS);
                    // On Android the event range is inclusive, unlike iOS
                    var sql = "(calendar_id = ? AND (deleted == 0) AND (dtstart < ? AND dtend > ?))";
                    var sqlArgs = new string[] {
                        calID.ToString(CultureInfo.InvariantCulture),
                        endMS.ToString("R", CultureInfo.InvariantCulture),
                        startMS.ToString("R", CultureInfo.InvariantCulture),
                    };

                    var events = MainActivity.ActivityContext.ContentResolver.Query(eventUri, eventProj, sql, sqlArgs, null);
                    for (int j = 0, evtCnt = events.Count; j < evtCnt; j++)
                    {
                        events.MoveToPosition(j);

                        // Columns are looked up by name, not position. The id is kept as a string
                        // and parsed back to a long by ShowDeviceEvent.
                        var eventId = events.GetString(events.GetColumnIndex(eventProj[0]));
                        var eventName = events.GetString(events.GetColumnIndex(eventProj[1]));
                        var eventDesc = events.GetString(events.GetColumnIndex(eventProj[2]));
                        var isAllDay = events.GetInt(events.GetColumnIndex(eventProj[3]));

                        var startTime = events.GetDouble(events.GetColumnIndex(eventProj[4]));
                        // Adding the stored milliseconds to the UTC epoch gives a UTC DateTime.
                        var utcStartTimeForDroid = epoch + TimeSpan.FromMilliseconds(startTime);

                        var endTime = events.GetDouble(events.GetColumnIndex(eventProj[5]));
                        var utcEndTimeForDroid = epoch + TimeSpan.FromMilliseconds(endTime);
                        if (isAllDay != 0)
                        {
                            // An all-day span of at least one day has its end pulled back a day.
                            // An event stored as 0 to 86400000 ms therefore reports the same start
                            // and end day.
                            if ((utcEndTimeForDroid - utcStartTimeForDroid).TotalMilliseconds >= MillisecondsInDay)// all day event
                            {
                                utcEndTimeForDroid = utcEndTimeForDroid.AddDays(-1);
                            }
                            // All-day times go through DateUtil.ZonelessToLocal instead of the
                            // ToLocalTime conversion used for timed events.
                            utcStartTimeForDroid = DateUtil.ZonelessToLocal(utcStartTimeForDroid);
                            utcEndTimeForDroid = DateUtil.ZonelessToLocal(utcEndTimeForDroid);
                        }
                        else
                        {
                            utcStartTimeForDroid = utcStartTimeForDroid.ToLocalTime();
                            utcEndTimeForDroid = utcEndTimeForDroid.ToLocalTime();
                        }

                        // This could lead to events that start before startDate - which would technically be out of range,
                        //   but since we don't yet know recurrence - we are putting everything we find
                        results.Add(new EventModel
                        {
                            LocalId = eventId,
                            Name = eventName,
                            Description = eventDesc,
                            IsAllDay = (isAllDay != 0),
                            StartDate = utcStartTimeForDroid,
                            EndDate = utcEndTimeForDroid,
                        });
                    }
                    events.Close();
                }
                cals.Close();
            }
            catch (Exception ex)
            {
                // Any failure, such as a failed query, ends the loops, but the events collected so
                // far are still returned.
                log.Error($"Problem querying local calendar(s) : {ex}");
            }
            return Task.FromResult((IReadOnlyList<EventModel>)results);
        }

        public Task ShowDeviceEvent(EventModel ev)
        {
            try
            {
                // A LocalId that does not parse as a long, or an intent that fails to start, lands
                // in the catch and is only logged; the returned task completes normally either
                // way.
                var eventId = long.Parse((string)ev.LocalId);
                var uri = ContentUris.WithAppendedId(CalendarContract.Events.ContentUri, eventId);
                var intent = new Intent(Intent.ActionView).SetData(uri);
                MainActivity.ActivityContext.StartActivity(intent);
            }
            catch (Exception ex)
            {
                log.Error($"Problem showing local event : {ex}");
            }

            return Task.FromResult(0);
        }
    }
}
