using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using NodaTime;

namespace xpulsar.Util
{
    /// <summary>
    /// Conversions between the server's date strings and local time, and the date arithmetic of
    /// event recurrences. The server writes date-times as "yyyy-MM-ddTHH:mm:ss.fff+0000" (GMT),
    /// dates as "yyyy-MM-dd" and times as "HH:mm:ss.fffZ". A date has no zone: it is written and
    /// read as its own year, month and day.
    /// </summary>
    public static class DateUtil
    {
        private const string SalesforceDateTimeFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'+0000'";
        private const string SalesforceDateFormat = "yyyy-MM-dd";
        private const string PSLDateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        #region Salesforce strings

        public static string getSalesforceDateTimeGMTFromDate(DateTime date)
        {
            return date.ToUniversalTime().ToString(SalesforceDateTimeFormat, CultureInfo.InvariantCulture);
        }

        public static string getSalesforceDateGMTFromDate(DateTime date)
        {
            return date.ToString(SalesforceDateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The date of the given value, written as a date-time at midnight GMT.
        /// </summary>
        public static string getSalesforceDateFakeGMTZeroFromFromDate(DateTime date)
        {
            return getSalesforceDateTimeGMTFromDate(new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeKind.Utc));
        }

        public static string getSalesforceDateTimeGMTFromNow()
        {
            return getSalesforceDateTimeGMTFromDate(DateTime.UtcNow);
        }

        public static string getSalesforceDateTimeGMTMinutePrecisionFromNow()
        {
            var now = DateTime.UtcNow;
            return getSalesforceDateTimeGMTFromDate(new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Utc));
        }

        public static string getSalesforceDateFromToday()
        {
            return getSalesforceDateGMTFromDate(DateTime.Today);
        }

        /// <summary>
        /// Local midnight of today as a GMT date-time.
        /// </summary>
        public static string getSalesforceDateTimeFromToday()
        {
            return getSalesforceDateTimeGMTFromDate(DateTime.Today);
        }

        /// <summary>
        /// A PSL time string, local "yyyy-MM-dd HH:mm:ss" (or any date-time the server format
        /// reads), as a GMT date-time. Empty when it cannot be read.
        /// </summary>
        public static string getSalesforceDateTimeFromPSLDateTime(string pslDateTime)
        {
            if (string.IsNullOrWhiteSpace(pslDateTime))
                return "";
            DateTime local;
            if (DateTime.TryParseExact(pslDateTime.Trim(), new[] { PSLDateTimeFormat, "yyyy-MM-dd HH:mm", SalesforceDateFormat },
                                       CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out local))
                return getSalesforceDateTimeGMTFromDate(local);
            DateTime utc;
            if (TryParseSalesforceDateTime(pslDateTime, out utc))
                return getSalesforceDateTimeGMTFromDate(utc);
            return "";
        }

        /// <summary>
        /// A server date-time as a UTC DateTime; DateTime.MinValue (UTC) when it cannot be read.
        /// </summary>
        public static DateTime getDateTimeFromSalesforceDateTime(string salesforceDateTime)
        {
            DateTime utc;
            return TryParseSalesforceDateTime(salesforceDateTime, out utc) ? utc : DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
        }

        public static DateTime getLocalDateTimeFromSalesforceDateTime(string salesforceDateTime)
        {
            return getDateTimeFromSalesforceDateTime(salesforceDateTime).ToLocalTime();
        }

        /// <summary>
        /// All-day events are stored at midnight GMT of their day: that day and time, read as local.
        /// </summary>
        public static DateTime getAllDayGMTDateFromSalesforceDateTime(string salesforceDateTime)
        {
            return ZonelessToLocal(getDateTimeFromSalesforceDateTime(salesforceDateTime));
        }

        /// <summary>
        /// A server date ("yyyy-MM-dd", or the date part of a date-time string) at midnight, with no
        /// zone; DateTime.MinValue when it cannot be read.
        /// </summary>
        public static DateTime getDateFromSalesforceDate(string salesforceDate)
        {
            DateTime date;
            if (salesforceDate != null && salesforceDate.Trim().Length >= 10 &&
                DateTime.TryParseExact(salesforceDate.Trim().Substring(0, 10), SalesforceDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            return DateTime.MinValue;
        }

        /// <summary>
        /// The date a date picker shows for a field value: a date is taken as it reads, a date-time
        /// (with a time part) as its local date.
        /// </summary>
        public static DateTime getLocalDateFromSalesforceDateOrDateTime(string salesforceDate)
        {
            DateTime utc;
            if (salesforceDate != null && salesforceDate.Contains("T") && TryParseSalesforceDateTime(salesforceDate, out utc))
                return DateTime.SpecifyKind(utc.ToLocalTime().Date, DateTimeKind.Unspecified);
            return getDateFromSalesforceDate(salesforceDate);
        }

        /// <summary>
        /// A server time ("HH:mm:ss.fffZ") as a time of day. A date-time string gives its local
        /// time of day; anything else gives zero.
        /// </summary>
        public static TimeSpan GetTimeSpanFromSalesforceTimeString(string salesforceTime)
        {
            if (string.IsNullOrWhiteSpace(salesforceTime))
                return TimeSpan.Zero;
            var text = salesforceTime.Trim();
            DateTime utc;
            if (text.Contains("T") && TryParseSalesforceDateTime(text, out utc))
                return utc.ToLocalTime().TimeOfDay;
            TimeSpan time;
            if (TimeSpan.TryParseExact(text.TrimEnd('Z', 'z'), new[] { @"hh\:mm\:ss\.fff", @"hh\:mm\:ss", @"hh\:mm" }, CultureInfo.InvariantCulture, out time))
                return time;
            return TimeSpan.Zero;
        }

        public static string GetSalesforceTimeStringFromSpan(TimeSpan time)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}.{3:000}Z", time.Hours, time.Minutes, time.Seconds, time.Milliseconds);
        }

        /// <summary>
        /// True when both strings read as date-times (or dates) and the left one is later.
        /// </summary>
        public static bool IsLeftDateLaterThanRightDate(string leftDate, string rightDate)
        {
            DateTime left, right;
            if (!TryParseSalesforceDateTime(leftDate, out left) || !TryParseSalesforceDateTime(rightDate, out right))
                return false;
            return left > right;
        }

        /// <summary>
        /// The engine's callback for showing a date, date-time or time field value; the raw value
        /// when the type is another or the value does not read.
        /// </summary>
        public static string GetFormattedDateValue(string dateFieldType, string rawValue)
        {
            if (string.IsNullOrWhiteSpace(rawValue) || dateFieldType == null)
                return rawValue;
            switch (dateFieldType.ToLowerInvariant())
            {
                case "date":
                    var date = getDateFromSalesforceDate(rawValue);
                    return date == DateTime.MinValue ? rawValue : date.ToString(GetPrettyDateFormat(), CultureInfo.CurrentCulture);
                case "datetime":
                    DateTime utc;
                    return TryParseSalesforceDateTime(rawValue, out utc)
                        ? utc.ToLocalTime().ToString(GetPrettyDateFormat() + " " + GetPrettyTimeFormat(), CultureInfo.CurrentCulture)
                        : rawValue;
                case "time":
                    return DateTime.Today.Add(GetTimeSpanFromSalesforceTimeString(rawValue)).ToString(GetPrettyTimeFormat(), CultureInfo.CurrentCulture);
                default:
                    return rawValue;
            }
        }

        private static bool TryParseSalesforceDateTime(string text, out DateTime utc)
        {
            utc = DateTime.MinValue;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            // "+0000" is written without the colon that the round-trip parser expects.
            var normalized = Regex.Replace(text.Trim(), @"([+-]\d\d)(\d\d)$", "$1:$2");
            DateTimeOffset value;
            if (!DateTimeOffset.TryParse(normalized, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out value))
                return false;
            utc = value.UtcDateTime;
            return true;
        }

        #endregion

        #region Display and stamps

        public static string GetPrettyDateFormat()
        {
            return "MMM d, yyyy";
        }

        public static string GetPrettyTimeFormat()
        {
            return "h:mm tt";
        }

        public static string getPrettyDateTimeFromSalesforceDateTime(string salesforceDateTime, bool giveTime = true)
        {
            DateTime utc;
            if (!TryParseSalesforceDateTime(salesforceDateTime, out utc))
                return salesforceDateTime ?? "";
            return PrettyDateTime(utc.ToLocalTime(), giveTime);
        }

        public static string getPrettyDateTimeFromNow(bool giveTime = true)
        {
            return PrettyDateTime(DateTime.Now, giveTime);
        }

        private static string PrettyDateTime(DateTime local, bool giveTime)
        {
            var format = giveTime ? GetPrettyDateFormat() + " " + GetPrettyTimeFormat() : GetPrettyDateFormat();
            return local.ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Local time as "yyyyMMdd_HHmmss", for file names.
        /// </summary>
        public static string GetTimeStamp()
        {
            return DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
        }

        public static string getChatterImageTitleForNow()
        {
            return GetTimeStamp();
        }

        public static long GetEpochSeconds()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// The current instant, or the Unix epoch when epoch is true (a start long past).
        /// </summary>
        public static Instant GetInstant(bool epoch = false)
        {
            return epoch ? Instant.FromUnixTimeTicks(0) : SystemClock.Instance.GetCurrentInstant();
        }

        #endregion

        #region Zoneless dates

        /// <summary>
        /// The same day and time, as local time (all-day values are stored zoneless).
        /// </summary>
        public static DateTime ZonelessToLocal(DateTime date)
        {
            return DateTime.SpecifyKind(date, DateTimeKind.Local);
        }

        /// <summary>
        /// Midnight UTC of the value's own day, the reverse of ZonelessToLocal for all-day values.
        /// </summary>
        public static DateTime ZonelessToUTCMidnight(DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeKind.Utc);
        }

        /// <summary>
        /// The day of date with the time of day of time, in date's kind.
        /// </summary>
        public static DateTime DateWithTimeToMatch(DateTime date, DateTime time)
        {
            return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second, time.Millisecond, date.Kind);
        }

        #endregion

        #region Recurrences
        // Days of the week count from Sunday = 0, as DayOfWeek does. An instance runs 1 to 4 (first
        // to fourth) or 5 (last). Every result keeps the time of day and kind of the start date.

        public static DateTime FirstSelectedDayOfWeekFromStartDate(DateTime startDate, List<int> selectedDays)
        {
            for (var i = 0; i < 7; i++)
            {
                var date = startDate.AddDays(i);
                if (selectedDays != null && selectedDays.Contains((int)date.DayOfWeek))
                    return date;
            }
            return startDate;
        }

        public static DateTime DayOfMonthAfterAndIncluding(DateTime startDate, int dayOfMonth)
        {
            for (var month = 0; month < 24; month++)
            {
                var first = startDate.AddDays(1 - startDate.Day).AddMonths(month);
                var date = OnDay(startDate, first.Year, first.Month, dayOfMonth);
                if (date.Date >= startDate.Date)
                    return date;
            }
            return startDate;
        }

        public static DateTime SFNextOccurenceOfDay(DateTime startDate, int instance, int dayOfWeek)
        {
            for (var month = 0; month < 24; month++)
            {
                var first = startDate.AddDays(1 - startDate.Day).AddMonths(month);
                var date = NthDayOfWeekInMonth(startDate, first.Year, first.Month, instance, dayOfWeek);
                if (date.Date >= startDate.Date)
                    return date;
            }
            return startDate;
        }

        public static DateTime DateMatchingMonthAndDayAfterAndIncludingDate(DateTime startDate, int month, int day)
        {
            for (var year = startDate.Year; year <= startDate.Year + 8; year++)
            {
                var date = OnDay(startDate, year, month, day);
                if (date.Date >= startDate.Date)
                    return date;
            }
            return startDate;
        }

        public static DateTime NthDayOfWeekAfterOrIncludingDate(DateTime startDate, int instance, int dayOfWeek, int month)
        {
            for (var year = startDate.Year; year <= startDate.Year + 2; year++)
            {
                var date = NthDayOfWeekInMonth(startDate, year, month, instance, dayOfWeek);
                if (date.Date >= startDate.Date)
                    return date;
            }
            return startDate;
        }

        public static DateTime DateByAddingWeekdays(DateTime startDate, int weekdays)
        {
            var date = startDate;
            while (weekdays > 0)
            {
                date = date.AddDays(1);
                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday)
                    weekdays--;
            }
            return date;
        }

        public static DateTime DateAfterEveryXDays(DateTime startDate, int count, int interval)
        {
            return startDate.AddDays((double)count * Math.Max(1, interval));
        }

        /// <summary>
        /// The last selected day of the week that lies 99 intervals after the start's week.
        /// </summary>
        public static DateTime DateAfterWeeklyRecurrence(DateTime startDate, List<int> selectedDays, int interval)
        {
            var weeks = 99 * Math.Max(1, interval);
            if (selectedDays == null || selectedDays.Count == 0)
                return startDate.AddDays(7 * weeks);
            var weekStart = startDate.AddDays(-(int)startDate.DayOfWeek).AddDays(7 * weeks);
            return weekStart.AddDays(selectedDays.Max());
        }

        /// <summary>
        /// The last occurrence no more than months months after the first one.
        /// </summary>
        public static DateTime DateAfterMonthlyRecurrence(DateTime startDate, int dayOfMonth, int interval, int months)
        {
            var first = DayOfMonthAfterAndIncluding(startDate, dayOfMonth);
            var target = first.AddDays(1 - first.Day).AddMonths(LastStep(interval, months));
            return OnDay(startDate, target.Year, target.Month, dayOfMonth);
        }

        public static DateTime DateAfterMonthlyRecurrenceNth(DateTime startDate, int instance, int interval, int dayOfWeek, int months)
        {
            var first = SFNextOccurenceOfDay(startDate, instance, dayOfWeek);
            var target = first.AddDays(1 - first.Day).AddMonths(LastStep(interval, months));
            return NthDayOfWeekInMonth(startDate, target.Year, target.Month, instance, dayOfWeek);
        }

        public static DateTime DateAfterYearlyRecurrence(DateTime startDate, int month, int dayOfMonth, int years)
        {
            var first = DateMatchingMonthAndDayAfterAndIncludingDate(startDate, month, dayOfMonth);
            return OnDay(startDate, first.Year + years, month, dayOfMonth);
        }

        public static DateTime DateAfterYearlyRecurrenceNth(DateTime startDate, int instance, int dayOfWeek, int month, int years)
        {
            var first = NthDayOfWeekAfterOrIncludingDate(startDate, instance, dayOfWeek, month);
            return NthDayOfWeekInMonth(startDate, first.Year + years, month, instance, dayOfWeek);
        }

        private static int LastStep(int interval, int months)
        {
            interval = Math.Max(1, interval);
            return months / interval * interval;
        }

        /// <summary>
        /// Day dayOfMonth of the month, or its last day when the month is shorter.
        /// </summary>
        private static DateTime OnDay(DateTime timeSource, int year, int month, int dayOfMonth)
        {
            var day = Math.Max(1, Math.Min(dayOfMonth, DateTime.DaysInMonth(year, month)));
            return new DateTime(year, month, day, timeSource.Hour, timeSource.Minute, timeSource.Second, timeSource.Millisecond, timeSource.Kind);
        }

        private static DateTime NthDayOfWeekInMonth(DateTime timeSource, int year, int month, int instance, int dayOfWeek)
        {
            if (instance >= 5)
            {
                var last = OnDay(timeSource, year, month, 31);
                return last.AddDays(-(((int)last.DayOfWeek - dayOfWeek + 7) % 7));
            }
            var first = OnDay(timeSource, year, month, 1);
            return first.AddDays((dayOfWeek - (int)first.DayOfWeek + 7) % 7 + 7 * (Math.Max(1, instance) - 1));
        }

        #endregion

        #region Weeks

        /// <summary>
        /// The ISO 8601 week number (1 to 53): weeks start on Monday and week 1 holds the year's
        /// first Thursday, so 1 January can fall in week 52 or 53 of the year before.
        /// </summary>
        public static int GetIso8601WeekOfYear(this DateTime date)
        {
            return ISOWeek.GetWeekOfYear(date);
        }

        #endregion
    }
}
