/*
 * Models an event's recurrence rule and converts it to and from an SObjectData record.
 * ConjureFromSObjectData reads it, and AttachToSObjectData writes it back. FirstDate, LatestDate
 * and TextDetails compute dates and display text from the same fields. recurrenceType is the
 * shared switch: it picks the date branch, and the shouldInclude* predicates use it to decide
 * which record fields are read on load and which are written or blanked on save. startDate and
 * endDate must be Local-kind values, which their setters assert, so every path converts times
 * before assigning them. Day-of-week state comes in two encodings: recurrenceDayOfWeek is 1-based
 * (Sunday = 1), while selectedDays holds 0-based mask bit positions (Sunday = 0).
 */
using System;
using Garnovia;
using System.Collections.Generic;
using xpulsar.Views.Controls;
using xpulsar.Util;

namespace xpulsar.Models
{
    // This class encapsulates all the metadata regarding an Event's recurrence properties

    public partial class RecurrenceDetails
    {
        /// <summary>
        /// These strings are the stored values of the RecurrenceType field;
        /// DeserializeRecurrenceTypeString and recurrenceTypeString map them to and from
        /// SFRecurrenceType, so changing one changes what is both read and written.
        /// </summary>
        public const string SFRecursEveryWeekdayString = "RecursEveryWeekday";
        public const string SFRecursDailyString = "RecursDaily";
        public const string SFRecursWeeklyString = "RecursWeekly";
        public const string SFRecursMonthlyString = "RecursMonthly";
        public const string SFRecursMonthlyNthString = "RecursMonthlyNth";
        public const string SFRecursYearlyString = "RecursYearly";
        public const string SFRecursYearlyNthString = "RecursYearlyNth";

        // Reflects metadata properties

        // Common to all recurrences. Interpreted as number of days. Ex: RecursDaily every 10 days
        public int recurrenceInterval = 0;

        // Specified in monthly and yearly recurrences
        public int recurrenceDayOfMonth = 0;

        // Specified in  weekly or monthly recurrences
        // Sunday = 1, Monday = 2 ... September - 3 instance - Fourth Tuesday in September
        public int recurrenceDayOfWeek = 0;

        // January = 1, February = 2 etc
        public int recurrenceMonthOfYear = 0;

        // The nth instance, where n ranges between 1-5. #5 indicates the last instance in a month/year
        // 1 = First (ex: First Tuesday), 5 = Last (Last Tuesday)
        public int recurrenceInstance = 0;   

        // Specified for weekly recurrences. Noes NOT mean the days on which the event is scheduled to occur.
        // Indicates the days on which the recurring event may be scheduled
        public List<int> selectedDays = new List<int>();

        // Stored as local time
        DateTime _startDate;
        /// <summary>
        /// Every assignment must pass a Local-kind DateTime; Utc or Unspecified values trip the
        /// assertion, which is why callers run ToLocalTime first.
        /// </summary>
        public DateTime startDate
        {
            get { return _startDate; }
            set
            {
                ErrorUtil.LUAssert(value.Kind == DateTimeKind.Local, "Assertion failure");
                _startDate = value;
            }
        }

        // Stored as local time
        DateTime _endDate;
        /// <summary>
        /// Same Local-kind rule as startDate; only the date part is used as the recurrence end,
        /// with the time of day taken from the event's end time.
        /// </summary>
        public DateTime endDate
        {
            get { return _endDate; }
            set
            {
                ErrorUtil.LUAssert(value.Kind == DateTimeKind.Local, "Assertion failure");
                _endDate = value;
            }
        }

        /// <summary>
        /// SFRecursNone is the field default and is also what any missing or unrecognized type
        /// string deserializes to.
        /// </summary>
        public enum SFRecurrenceType
        {
            SFRecursEveryWeekday,
            SFRecursDaily,
            SFRecursWeekly,
            SFRecursMonthly,
            SFRecursMonthlyNth,
            SFRecursYearly,
            SFRecursYearlyNth,
            SFRecursNone
        };
        /// <summary>
        /// Changing this after loading changes which fields AttachToSObjectData writes and which it
        /// blanks, and which lookups TextDetails and FirstDate perform.
        /// </summary>
        public SFRecurrenceType recurrenceType = SFRecurrenceType.SFRecursNone;

        // True if we're creating a new recurrence instead of editing a prexisting recurrence
        public bool IsNewRecurrence { get; }

        // Example: "Daily every 3 days, 6/7/2018 - 7/15/2018"
        public string TextDetails
        {
            get
            {
                // The None case returns early, before FirstDate or the date formatting are
                // reached.
                if (recurrenceType == SFRecurrenceType.SFRecursNone)
                    return "[" + Resources.AppResources.None + "]";

                // The start shown is the first real occurrence from FirstDate, not the raw
                // startDate, so it can fall later than the chosen start.
                string startdateString = DateUtil.getSalesforceDateGMTFromDate(FirstDate());
                string enddateString = DateUtil.getSalesforceDateGMTFromDate(endDate);
                if (recurrenceType == SFRecurrenceType.SFRecursEveryWeekday)
                    return String.Format(Resources.AppResources.RecurrenceFormat_EveryWeekday, startdateString, enddateString);
                if (recurrenceType == SFRecurrenceType.SFRecursDaily)
                    return String.Format(Resources.AppResources.RecurrenceFormat_Daily, recurrenceInterval, startdateString, enddateString);
                if (recurrenceType == SFRecurrenceType.SFRecursMonthly)
                    return String.Format(Resources.AppResources.RecurrenceFormat_Monthly, recurrenceInterval, recurrenceDayOfMonth, startdateString, enddateString);
                // The 1-based month (January = 1) is shifted to a zero-based index, so
                // recurrenceMonthOfYear must be 1–12 here.
                if (recurrenceType == SFRecurrenceType.SFRecursYearly)
                    return String.Format(Resources.AppResources.RecurrenceFormat_Yearly, Calendar.MonthNames[recurrenceMonthOfYear - 1], recurrenceDayOfMonth, startdateString, enddateString);
                // Instance (1–5) and recurrenceDayOfWeek (1–7) are both shifted to zero-based
                // table indexes.
                if (recurrenceType == SFRecurrenceType.SFRecursMonthlyNth) 
                    return String.Format(Resources.AppResources.RecurrenceFormat_MonthlyNth, recurrenceInterval, 
                        Calendar.WeekOfMonthOrdinals[recurrenceInstance - 1], Calendar.LocalizedDayNamesFromSunday[recurrenceDayOfWeek - 1], startdateString, enddateString);
                if (recurrenceType == SFRecurrenceType.SFRecursYearlyNth)
                    return String.Format(Resources.AppResources.RecurrenceFormat_YearlyNth,
                        Calendar.WeekOfMonthOrdinals[recurrenceInstance - 1], Calendar.LocalizedDayNamesFromSunday[recurrenceDayOfWeek - 1], Calendar.MonthNames[recurrenceMonthOfYear - 1], startdateString, enddateString);
                
                // Only Weekly is left at this point; selectedDays values are already zero-based
                // (Sunday = 0), so they index the day names without a -1.
                string weekdaysString = "";
                // Sorting mutates selectedDays in place, so the names come out in week order; for
                // example {3, 1} becomes "Monday, Wednesday".
                selectedDays.Sort();
                foreach (int day in selectedDays)
                {
                    if (weekdaysString != "")
                        weekdaysString += ", ";
                    weekdaysString += Calendar.LocalizedDayNamesFromSunday[day];
                }
                // A Weekly recurrence with no selected days produces an empty list here and trips
                // the assertion.
                ErrorUtil.LUAssert(weekdaysString != "", "Assertion failure");

                if (recurrenceType == SFRecurrenceType.SFRecursWeekly)
                    return String.Format(Resources.AppResources.RecurrenceFormat_Weekly, recurrenceInterval,
                        weekdaysString, startdateString, enddateString);

                // Reached only for an enum value none of the branches above handle.
                ErrorUtil.LUAssert(false, "Assertion failure");
                return null;
            }
        }

        // Constructor. Use either DefaultForRecurrence or ConjureFromSObjectData instead of calling this directly.
        // isNewRecurrence should be true if this object is being constructed for a new recurrence,
        // and false if it encapsulates an already existing recurrence
        protected RecurrenceDetails(bool isNewRecurrence, DateTime? dateTime = null)
        {
            IsNewRecurrence = isNewRecurrence;
            // Without a date, the range starts at today's local midnight (DateTime.Today is Local
            // kind, so the setter assertion holds) and ends one day later.
            if (!dateTime.HasValue)
                dateTime = DateTime.Today;
            startDate = (DateTime)dateTime;
            endDate = ((DateTime)dateTime).AddDays(1);
        }

        /// <summary>
        /// Builds either a fresh recurrence seeded from the event's start or a loaded one whose
        /// fields are filled according to its type. Required fields that are missing only trip
        /// assertions.
        /// </summary>
        public static RecurrenceDetails ConjureFromSObjectData(SObjectData sObjectData) {

            // Figure out our type from the Recurrence Type string
            SFRecurrenceType recur = RecurrenceDetails.SFRecurrenceType.SFRecursNone;
            string sRecur;
            // A missing field and an unrecognized value both leave recur as SFRecursNone.
            if (sObjectData.getField("RecurrenceType", out sRecur))
            {
                recur = DeserializeRecurrenceTypeString(sRecur);
            }
            // Only StartDateTime is consulted on this path, falling back to the current local
            // time; no other recurrence field is read, and IsNewRecurrence is true.
            if (recur == RecurrenceDetails.SFRecurrenceType.SFRecursNone)
            {
                // If our type is "SFRecursNone", we're not actually reflecting a recurrence - we're creating one
                // so we can fill stuff in based on what we've been sent
                DateTime dateToLocal = DateTime.Now;
                string sDate;
                if (sObjectData.getField("StartDateTime", out sDate))
                {
                    dateToLocal = DateUtil.getLocalDateTimeFromSalesforceDateTime(sDate);
                }
                return (new RecurrenceDetails(true, dateToLocal));
            }

            // Common to all recurrence types
            bool alldayevent = IsAllDayEvent(sObjectData);
            // IsNewRecurrence is false, so AttachToSObjectData will not rewrite start or end
            // date-times. The constructor's today/tomorrow defaults remain if the date fields
            // below are absent.
            RecurrenceDetails ret = new RecurrenceDetails(false);
            ret.recurrenceType = recur;


            string s;
            if (sObjectData.getField("StartDateTime", out s))
            {
                DateTime dateTemp = DateUtil.getDateTimeFromSalesforceDateTime(s);
                if (alldayevent) dateTemp = DateUtil.ZonelessToLocal(dateTemp);
                // ToLocalTime makes the value Local kind so the startDate setter assertion passes;
                // an Unspecified value is treated as UTC by ToLocalTime.
                ret.startDate = dateTemp.ToLocalTime();
            }
            if (sObjectData.getField("RecurrenceEndDateOnly", out s))
            {
                // The recurrence end date is converted through ZonelessToLocal whether or not the
                // event is all-day.
                DateTime dateTemp = DateUtil.getDateFromSalesforceDate(s);
                dateTemp = DateUtil.ZonelessToLocal(dateTemp);
                ret.endDate = dateTemp.ToLocalTime();
            }

            // Timed events, use the End Time to determine the endDate even if it is on a different day.
            if (sObjectData.getField("EndDateTime", out s))
            {
                // This must run after the RecurrenceEndDateOnly step: it keeps the date already in
                // ret.endDate and takes the time of day from the event's end.
                DateTime endDateTime = DateUtil.getDateTimeFromSalesforceDateTime(s);
                if (alldayevent) endDateTime = DateUtil.ZonelessToLocal(endDateTime);
                DateTime endDateTimeLocal = endDateTime.ToLocalTime();
                ret.endDate = DateUtil.DateWithTimeToMatch(ret.endDate, endDateTimeLocal);
            }            

            // Each optional field is read only when the type uses it, matching what
            // AttachToSObjectData writes. If the field is absent, the assertion fires and n, which
            // starts at -1, is still stored.
            if (ret.shouldIncludeDayOfMonth()) {
                int n = -1;
                bool bRes = sObjectData.getFieldInt("RecurrenceDayOfMonth", ref n);
                if (!bRes) { ErrorUtil.LUAssert(false, "Assertion failure"); }
                ret.recurrenceDayOfMonth = n;
            }

            // ret.recurrenceType is already set at this point, which
            // DeserializeRecurrenceDayOfWeekMask needs because it branches on the type.
            if (ret.shouldIncludeDayOfWeekMask())
            {
                int n = -1;
                bool bRes = sObjectData.getFieldInt("RecurrenceDayOfWeekMask", ref n);
                if (!bRes) { ErrorUtil.LUAssert(false, "Assertion failure"); }
                ret.DeserializeRecurrenceDayOfWeekMask(n);
            }

            if (ret.shouldIncludeInterval())
            {
                int n = -1;
                bool bRes = sObjectData.getFieldInt("RecurrenceInterval", ref n);
                if (!bRes) { ErrorUtil.LUAssert(false, "Assertion failure"); }
                ret.recurrenceInterval = n;
            }

            if (ret.shouldIncludeInstance())
            {
                string str;
                bool bRes = sObjectData.getField("RecurrenceInstance", out str);
                if (!bRes) { ErrorUtil.LUAssert(false, "Assertion failure"); }
                // The instance arrives as a word; for example "Third" becomes 3.
                ret.recurrenceInstance = RecurrenceDetails.DeserializeRecurrenceInstanceString(str);
            }

            if (ret.shouldIncludeMonthOfYear())
            {
                string str;
                bool bRes = sObjectData.getField("RecurrenceMonthOfYear", out str);
                if (!bRes) { ErrorUtil.LUAssert(false, "Assertion failure"); }
                // The month arrives as an English name; for example "March" becomes 3.
                ret.recurrenceMonthOfYear = RecurrenceDetails.DeserializeRecurrenceMonthOfYearString(str);
            }

            return ret;


        }

        public void ToggleDay(int day)
        {
            // Adds the day if it is absent and removes it if present, so this method never creates
            // duplicates. Days use the zero-based numbering (Sunday = 0) of the mask bits, and no
            // range check is made.
            if (selectedDays.Contains(day))
                selectedDays.Remove(day);
            else
                selectedDays.Add(day);
        }

        // Updates time, but does not change date. Used by Date and Recurrence editors to ensure time is reliably persisted through edits
        public void UpdateTimesToMatchStartAndEnd(DateTime startTime, DateTime endTime)
        {
            // Converting non-Local inputs first keeps the results valid for the Local-only
            // setters.
            if (startTime.Kind != DateTimeKind.Local)
            {
                startTime = startTime.ToLocalTime();
            }
            if (endTime.Kind != DateTimeKind.Local)
            {
                endTime = endTime.ToLocalTime();
            }
            // startDate and endDate keep their dates and take only the times of day from the
            // arguments.
            startDate = DateUtil.DateWithTimeToMatch(startDate, startTime);
            endDate = DateUtil.DateWithTimeToMatch(endDate, endTime);
        }

        public DateTime FirstDate()
        {
            // Each type turns startDate into its first matching occurrence. The Nth types pass
            // recurrenceDayOfWeek - 1 (zero-based), while Weekly passes selectedDays, which are
            // already zero-based.
            switch (recurrenceType)
            {
                case SFRecurrenceType.SFRecursEveryWeekday:
                    return startDate;
                case SFRecurrenceType.SFRecursDaily:
                    return startDate;
                case SFRecurrenceType.SFRecursWeekly:
                    return DateUtil.FirstSelectedDayOfWeekFromStartDate(startDate, selectedDays);
                case SFRecurrenceType.SFRecursMonthly:
                    return DateUtil.DayOfMonthAfterAndIncluding(startDate, recurrenceDayOfMonth);
                case SFRecurrenceType.SFRecursMonthlyNth:
                    return DateUtil.SFNextOccurenceOfDay(startDate, recurrenceInstance, recurrenceDayOfWeek - 1);
                case SFRecurrenceType.SFRecursYearly:
                    return DateUtil.DateMatchingMonthAndDayAfterAndIncludingDate(startDate, recurrenceMonthOfYear, recurrenceDayOfMonth);
                case SFRecurrenceType.SFRecursYearlyNth:
                    return DateUtil.NthDayOfWeekAfterOrIncludingDate(startDate, recurrenceInstance, recurrenceDayOfWeek - 1, (int)recurrenceMonthOfYear);
                default:
                    return startDate;
            }
        }

        // The latest date at which an instance of this event could start
        // If the recurrence is infinite, we pick the latest date that we're willing to recur to
        public DateTime LatestDate()
        {
            // Each type passes a fixed horizon to DateUtil: 99 for the weekday and daily types, 60
            // (5 * 12) for both monthly types, and 9 for both yearly types. Weekly passes no
            // horizon.
            switch (recurrenceType)
            {
                case SFRecurrenceType.SFRecursEveryWeekday:
                    return DateUtil.DateByAddingWeekdays(startDate, 99); // I mean after 100 weekdays, nobody cares about 3 weekend days
                case SFRecurrenceType.SFRecursDaily:
                    return DateUtil.DateAfterEveryXDays(startDate, 99, recurrenceInterval);
                case SFRecurrenceType.SFRecursWeekly:
                    return DateUtil.DateAfterWeeklyRecurrence(startDate, selectedDays, recurrenceInterval);
                case SFRecurrenceType.SFRecursMonthly:
                    return DateUtil.DateAfterMonthlyRecurrence(startDate, recurrenceDayOfMonth, recurrenceInterval, 5 * 12);
                case SFRecurrenceType.SFRecursMonthlyNth:
                    return DateUtil.DateAfterMonthlyRecurrenceNth(startDate, recurrenceInstance, recurrenceInterval, recurrenceDayOfWeek - 1, 5 * 12);
                case SFRecurrenceType.SFRecursYearly:
                    return DateUtil.DateAfterYearlyRecurrence(startDate, (int)recurrenceMonthOfYear, recurrenceDayOfMonth, 9);
                case SFRecurrenceType.SFRecursYearlyNth:
                    return DateUtil.DateAfterYearlyRecurrenceNth(startDate, recurrenceInstance, recurrenceDayOfWeek - 1, recurrenceMonthOfYear, 9);
                default:
                    // With no recurrence, the current time is returned rather than startDate.
                    return DateTime.Now;
            }
        }

        // Implementation details
        // Serialization and deserialization
        static public bool IsAllDayEvent(SObjectData sObjectData)
        {
            string s;
            sObjectData.getField("IsAllDayEvent", out s);
            // The comparison is case-insensitive; a null or any other value yields false.
            return (s?.ToLower() == "true");
        }

        // We update the SObjectData to reflect the changes to the recurrence
        // If the event duration is invalid, nothing is changed
        public void AttachToSObjectData(SObjectData sObjectData)
        {
            // This combines the date of the first real occurrence with the time of day of
            // startDate.
            DateTime eventStartDateTime = DateUtil.DateWithTimeToMatch(FirstDate(), startDate);
            bool alldayevent = IsAllDayEvent(sObjectData);

            // All-day events skip the duration check entirely, so nDurationInMinutes stays 0 for
            // them.
            int nDurationInMinutes = 0;
            if (!alldayevent) {
                string sDuration = "";
                sObjectData.getField("DurationInMinutes", out sDuration);
                // An empty or non-numeric DurationInMinutes falls back to the gap between the
                // start and end date-times; for example, 09:00 to 10:30 gives 90.
                bool bRes = int.TryParse(sDuration, out nDurationInMinutes);
                if (!(bRes)) {
                    // If duration is not found, we calculate it from the start and end times.
                    string sStartDate; sObjectData.getField("StartDateTime", out sStartDate);
                    string sEndDate; sObjectData.getField("EndDateTime", out sEndDate);
                    DateTime dtStartDateTime = DateUtil.getDateTimeFromSalesforceDateTime(sStartDate);
                    DateTime dtEndDateTime = DateUtil.getDateTimeFromSalesforceDateTime(sEndDate);
                    nDurationInMinutes = (int)((dtEndDateTime - dtStartDateTime).TotalMinutes);
                }
                // The accepted range is 0 to 1440 inclusive. Validation runs before any setField
                // call, so a rejected duration leaves the record completely untouched.
                if (nDurationInMinutes < 0 || nDurationInMinutes > 24 * 60) {
                    log.Error("Event recurrence: duration cannot be less than 0 or greater than 1440 (" + nDurationInMinutes + ")");
                    return;
                }
            }

            // Okay, now let's start modifying the event
            sObjectData.setFieldBool("IsRecurrence", true);
            // For SFRecursNone, recurrenceTypeString returns an empty string, which is what gets
            // written here.
            sObjectData.setField("RecurrenceType", recurrenceTypeString());

            // The ActivityDate and DateTimes will update when it becomes the day of the recurrence
            // We only need to set StartDateTime, EndDateTime and RecurrenceStartDateTime on NEW RecurringEvent instances.
            // All other dates are automatically cascaded from the DT field.
            if (IsNewRecurrence) {
                // All-day events write both values from ZonelessToUTCMidnight of the start, while
                // timed events use the local start directly.
                string sActivityDateFieldToSFDateGMT = DateUtil.getSalesforceDateGMTFromDate(eventStartDateTime);
                string sDateTimeFieldToSFDateTimeGMT = DateUtil.getSalesforceDateTimeGMTFromDate(eventStartDateTime);
                if (alldayevent) {
                    sActivityDateFieldToSFDateGMT = DateUtil.getSalesforceDateGMTFromDate(DateUtil.ZonelessToUTCMidnight(eventStartDateTime));
                    sDateTimeFieldToSFDateTimeGMT = DateUtil.getSalesforceDateTimeGMTFromDate(DateUtil.ZonelessToUTCMidnight(eventStartDateTime));
                }
                sObjectData.setField("ActivityDate", sActivityDateFieldToSFDateGMT);
                sObjectData.setField("ActivityDateTime", sDateTimeFieldToSFDateTimeGMT);
                sObjectData.setField("StartDateTime", sDateTimeFieldToSFDateTimeGMT);
                sObjectData.setField("RecurrenceStartDateTime", sDateTimeFieldToSFDateTimeGMT);
            }

            // Only new timed events get an end time, computed as first start plus duration; for
            // example, 09:00 plus 90 minutes gives 10:30.
            if (IsNewRecurrence && !alldayevent) {
                DateTime eventEndDateTime = eventStartDateTime.AddMinutes(nDurationInMinutes);
                sObjectData.setField("EndDateTime", DateUtil.getSalesforceDateTimeGMTFromDate(eventEndDateTime));
            }

            // The recurrence end date is written on every save, new or existing, and all-day
            // events go through UTC midnight as the start does.
            string RecurrenceEndDateFieldToSFDateGMT = DateUtil.getSalesforceDateGMTFromDate(endDate);
            if (alldayevent) {
                RecurrenceEndDateFieldToSFDateGMT = DateUtil.getSalesforceDateGMTFromDate(DateUtil.ZonelessToUTCMidnight(endDate));
            }
            sObjectData.setField("RecurrenceEndDateOnly", RecurrenceEndDateFieldToSFDateGMT);

            // Fields the current type does not use are set to an empty string rather than left
            // alone. Switching Monthly to Weekly, for example, clears the old
            // RecurrenceDayOfMonth.
            if (shouldIncludeDayOfMonth())
                sObjectData.setFieldInt("RecurrenceDayOfMonth", recurrenceDayOfMonth);
            else
                sObjectData.setField("RecurrenceDayOfMonth", "");

            if (shouldIncludeDayOfWeekMask())
                sObjectData.setFieldInt("RecurrenceDayOfWeekMask", recurrenceDayOfWeekMask());
            else
                sObjectData.setField("RecurrenceDayOfWeekMask", "");

            if (shouldIncludeInterval())
                sObjectData.setFieldInt("RecurrenceInterval", recurrenceInterval);
            else
                sObjectData.setField("RecurrenceInterval", "");

            if (shouldIncludeInstance())
                sObjectData.setField("RecurrenceInstance", recurrenceInstanceString());
            else
                sObjectData.setField("RecurrenceInstance", "");

            if (shouldIncludeMonthOfYear())
                sObjectData.setField("RecurrenceMonthOfYear", recurrenceMonthOfYearString());
            else
                sObjectData.setField("RecurrenceMonthOfYear", "");
        }

        // The methods below determine which fields  are to be serialized for a specific recurrence type
        private bool shouldIncludeDayOfMonth() {
            // These predicates are shared by loading and saving, so the two stay in step. Day of
            // month is used only by Monthly and Yearly.
            return ((recurrenceType == SFRecurrenceType.SFRecursMonthly) ||
                (recurrenceType == SFRecurrenceType.SFRecursYearly));
        }

        private bool shouldIncludeDayOfWeekMask()
        {
            // Every type except Daily, Monthly and Yearly carries a day-of-week mask.
            return ((recurrenceType == SFRecurrenceType.SFRecursWeekly) ||
                (recurrenceType == SFRecurrenceType.SFRecursEveryWeekday) ||
                (recurrenceType == SFRecurrenceType.SFRecursMonthlyNth) ||
                (recurrenceType == SFRecurrenceType.SFRecursYearlyNth));
        }

        private bool shouldIncludeInterval() {
            // EveryWeekday and both yearly types carry no interval, so their recurrenceInterval
            // stays at 0 after loading.
            return ((recurrenceType == SFRecurrenceType.SFRecursWeekly) ||
                (recurrenceType == SFRecurrenceType.SFRecursDaily) ||
                (recurrenceType == SFRecurrenceType.SFRecursMonthly) ||
                (recurrenceType == SFRecurrenceType.SFRecursMonthlyNth));
        }

        private bool shouldIncludeInstance() {
            // Only the Nth types carry an instance.
            return ((recurrenceType == SFRecurrenceType.SFRecursMonthlyNth) ||
                (recurrenceType == SFRecurrenceType.SFRecursYearlyNth));
        }

        private bool shouldIncludeMonthOfYear() {
            // Only the yearly types carry a month.
            return ((recurrenceType == SFRecurrenceType.SFRecursYearly) ||
                (recurrenceType == SFRecurrenceType.SFRecursYearlyNth));
        }

        // We deserialize from the strings received in metadata to enums
        static private SFRecurrenceType DeserializeRecurrenceTypeString(string recurrenceString) {
            // The comparison is exact and case-sensitive; null or any unlisted string yields
            // SFRecursNone.
            if (recurrenceString == SFRecursDailyString)
                return SFRecurrenceType.SFRecursDaily;
            if (recurrenceString == SFRecursEveryWeekdayString)
                return SFRecurrenceType.SFRecursEveryWeekday;
            if (recurrenceString == SFRecursWeeklyString)
                return SFRecurrenceType.SFRecursWeekly;
            if (recurrenceString == SFRecursMonthlyString)
                return SFRecurrenceType.SFRecursMonthly;
            if (recurrenceString == SFRecursMonthlyNthString)
                return SFRecurrenceType.SFRecursMonthlyNth;
            if (recurrenceString == SFRecursYearlyString)
                return SFRecurrenceType.SFRecursYearly;
            if (recurrenceString == SFRecursYearlyNthString)
                return SFRecurrenceType.SFRecursYearlyNth;

            return SFRecurrenceType.SFRecursNone;
        }

        // And serialize from enums to strings
        private string recurrenceTypeString()
        {

            // This is the inverse of DeserializeRecurrenceTypeString.
            switch (recurrenceType)
            {
                case SFRecurrenceType.SFRecursDaily:
                    return SFRecursDailyString;
                case SFRecurrenceType.SFRecursEveryWeekday:
                    return SFRecursEveryWeekdayString;
                case SFRecurrenceType.SFRecursWeekly:
                    return SFRecursWeeklyString;
                case SFRecurrenceType.SFRecursMonthly:
                    return SFRecursMonthlyString;
                case SFRecurrenceType.SFRecursMonthlyNth:
                    return SFRecursMonthlyNthString;
                case SFRecurrenceType.SFRecursYearly:
                    return SFRecursYearlyString;
                case SFRecurrenceType.SFRecursYearlyNth:
                    return SFRecursYearlyNthString;
                default:
                    return "";
            }
        }

        static private int DeserializeRecurrenceInstanceString(string str)
        {
            // The comparison is exact; an unknown word asserts and falls back to 5 (Last).
            if (str == "First") return 1;
            if (str == "Second") return 2;
            if (str == "Third") return 3;
            if (str == "Fourth") return 4;
            if (str == "Last") return 5;

            ErrorUtil.LUAssert(false, "Assertion failure");
            return 5;
        }

        // RecurrenceInstance
        private string recurrenceInstanceString()
        {
            // Any value outside 1–5, including the field default 0, asserts and is written as
            // "Last".
            switch (recurrenceInstance)
            {
                case 1: return "First";
                case 2: return "Second";
                case 3: return "Third";
                case 4: return "Fourth";
                case 5: return "Last";
            }
            ErrorUtil.LUAssert(false, "Assertion failure");
            return "Last";
        }

        /// <summary>
        /// The English names are the stored values, kept apart from Calendar.MonthNames, which
        /// TextDetails uses for display.
        /// </summary>
        static private List<String> nonlocalizedMonths = new List<string>{"January", "February", "March", "April", "May", "June",
                "July", "August", "September", "October", "November", "December"};
        static private int DeserializeRecurrenceMonthOfYearString(string month)
        {
            // An unknown name asserts, and IndexOf returns -1, so the result is 0.
            ErrorUtil.LUAssert(nonlocalizedMonths.Contains(month), "Assertion failure");
            return nonlocalizedMonths.IndexOf(month) + 1;
        }

        private string recurrenceMonthOfYearString()
        {
            // The range check guards the zero-based index below.
            ErrorUtil.LUAssert(recurrenceMonthOfYear >= 1 && recurrenceMonthOfYear <= 12, "Assertion failure");
            return nonlocalizedMonths[recurrenceMonthOfYear - 1];
        }

        // This one is for RecurrenceDayOfWeekMask
        private void DeserializeRecurrenceDayOfWeekMask(int mask)
        {
            if (recurrenceType == SFRecurrenceType.SFRecursEveryWeekday)
            {
                // EveryWeekday only checks the mask and leaves selectedDays empty; 62 is bits 1–5
                // set, i.e. 2 + 4 + 8 + 16 + 32.
                ErrorUtil.LUAssert(mask == 62, "Assertion failure");  // 62 = 0111110 = Monday-Friday
                return;
            }

            // Only the seven day bits are read, so a mask of -1 (all bits) ends after Saturday.
            for (int i = 0; i < 7 && mask != 0; mask >>= 1, ++i)
            {
                // Bit i stands for day i, with Sunday = 0. For the Nth types, the lowest set bit
                // becomes the 1-based recurrenceDayOfWeek; for example, mask 8 (bit 3) gives 4.
                // Other types append every set bit to selectedDays without clearing it first; for
                // example, mask 10 gives {1, 3}.
                bool bit = ((mask & 1) == (int)1);
                if (recurrenceType == SFRecurrenceType.SFRecursMonthlyNth || recurrenceType == SFRecurrenceType.SFRecursYearlyNth)
                {
                    if (bit)
                    {
                        recurrenceDayOfWeek = i + 1;
                        break;
                    }
                }
                else
                {
                    if (bit)
                        selectedDays.Add(i);
                }
            }

            return;
        }

        // The reverse deserialization for RecurrenceDayOfWeekMask
        private int recurrenceDayOfWeekMask()
        {
            // This is the inverse of DeserializeRecurrenceDayOfWeekMask.
            if (recurrenceType == SFRecurrenceType.SFRecursEveryWeekday)
                return 62;  // 0111110 = 62 = Monday-Friday
            if (recurrenceType == SFRecurrenceType.SFRecursMonthlyNth) {
                // The 1-based day becomes a single bit; for example, recurrenceDayOfWeek 4 gives 1
                // << 3 = 8.
                return 1 << (recurrenceDayOfWeek - 1);
            }
            if (recurrenceType == SFRecurrenceType.SFRecursYearlyNth) {
                return 1 << (recurrenceDayOfWeek - 1);
            }
            // Weekly sums one bit per selected day; for example, {1, 3} gives 2 + 8 = 10.
            int mask = 0;
            foreach (int day in selectedDays)
            {
                mask += 1 << (day);
            }
            return mask;
        }

    }

}
