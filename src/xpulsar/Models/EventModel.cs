using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using xpulsar.Util;
using xpulsar.Views.Controls;
using xpulsar.ViewModels;

namespace xpulsar.Models
{
	public partial class EventModel : IComparable
	{
		public string Id { get; set; }
		DateTime _start;
		public DateTime StartDate
		{
			get { return _start; }
			set
			{
				_start = value;
				// Setting StartDate asserts UTC, and ToDictionary writes it out as GMT, so a value
				// with any other Kind trips the assert.
				ErrorUtil.LUAssert(_start.Kind == DateTimeKind.Utc);
			}
		}
		DateTime _end;
		public DateTime EndDate
		{
			get { return _end; }
			set
			{
				_end = value;
				ErrorUtil.LUAssert(_end.Kind == DateTimeKind.Utc);
			}
		}
		public bool IsAllDay { get; set; }
		public string Name { get; set; }
		public string Place { get; set; }
		public string Description { get; set; }

		public bool IsRecurrence { get; set; }

		public bool IsRecurrence2 { get; set; }

		public string WhatId { get; set; }
		public string RecordTypeId { get; set; }
		public IReadOnlyDictionary<string, string> Fields { get; set; }

		object _localId;
		public object LocalId
		{
			get { return _localId; }
			set
			{

				// LocalId may only be set while Id is null, empty or whitespace, so a record with
				// a server Id never also carries a local one.
				ErrorUtil.LUAssert(String.IsNullOrWhiteSpace(Id));
				_localId = value;
			}
		}

		public bool IsLocalEvent
		{
			// Any non-null LocalId marks the event as local, and CompareTo then matches events by
			// LocalId instead of Id.
			get { return LocalId != null; }
		}

		/// <summary>
		/// Builds a fresh non-recurring event from the given times and opens the Event detail page
		/// with no record Id. The times are turned into UTC, which the setters require.
		/// </summary>
		public static async Task PushDetailPageForNewEvent(DateTime startTime, DateTime endTime)
		{
			EventModel em = new EventModel();
			em.StartDate = startTime.ToUniversalTime();
			em.EndDate = endTime.ToUniversalTime();
			em.IsRecurrence = false;
			em.IsRecurrence2 = false;
			await ViewUtil.PushDetailPageForObject(null, "Event", em.ToDictionary(), false, SFLayoutMode.LayoutModeCreate);
		}

		/// <summary>
		/// Create an blank event with today's date
		/// </summary>
		public EventModel()
		{
			Id = "";
			StartDate = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
			EndDate = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
			IsAllDay = false;
			Name = "";
			Place = "";
			Description = "";
		}

		/// <summary>
		/// Creates a new Dictionary object that can be serialized
		/// </summary>
		/// <returns>The dictionary representation of the EventModel</returns>
		public Dictionary<string, string> ToDictionary()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary["StartDateTime"] = DateUtil.getSalesforceDateTimeGMTFromDate(StartDate);
			dictionary["EndDateTime"] = DateUtil.getSalesforceDateTimeGMTFromDate(EndDate);
			dictionary["Description"] = Description;
			dictionary["Subject"] = Name;
			dictionary["Location"] = Place;
			dictionary["IsAllDayEvent"] = IsAllDay.ToString();
			dictionary["IsRecurrence"] = IsRecurrence.ToString();
			dictionary["IsRecurrence2"] = IsRecurrence2.ToString();
			// WhatId and RecordTypeId keys are added only when set, so a null value leaves the key
			// out rather than sending an empty field.
			if (WhatId != null)
			{
				dictionary["WhatId"] = WhatId;
			}
			if(this.RecordTypeId != null)
			{
				dictionary["RecordTypeId"] = this.RecordTypeId;
			}
			return dictionary;
		}

		/// <summary>
		/// With no record type names the sheet is skipped and null is passed to
		/// RecordTypeNameSelected. An error alert appears only when a real name was picked but not
		/// applied. Cancel or no choice just returns false.
		/// </summary>
		async private Task<bool> ShowRecordTypeActionSheet(ObjectDetailPageViewModel odpvm)
		{
			List<string> recordTypeNames = odpvm.GetAvailableRecordTypeNames();
			
			var page = Views.Controls.Calendar.Instance;
			string recordTypeResponse = null;
			if (recordTypeNames.Count > 0)
			{
				recordTypeResponse = await page.DisplayActionSheet(Resources.AppResources.SelectRecordType,
					Resources.AppResources.Cancel, null, recordTypeNames.ToArray());
			}
			bool ret = await odpvm.RecordTypeNameSelected(recordTypeResponse);
			if (ret)
			{
				log.Debug("Updated!");
				return true;
			}
			if (!String.IsNullOrEmpty(recordTypeResponse) && recordTypeResponse!=Resources.AppResources.Cancel)
			{
				await ErrorUtil.ShowAlertWithEmailLogs(Resources.AppResources.Alert_Title_Error, string.Format(Resources.AppResources.ObjectDetailPage_ShowRecordTypeActionSheet_Error_Message, recordTypeResponse));
			}
			return false;
		}

        /// <summary>
		/// This returns the PSL rules for an editable Event in xpulsar.
		/// </summary>
		/// <returns>PSL script.</returns>
		/// <param name="vaction">Validation action to determine which PSL script to return</returns>
		public static IList<string> GetLocalPSLForValidationAction(ValidationAction vaction)
		{
			// Only BeforeSave yields scripts; any other action returns an empty list.
			var ret = new List<string>();

			switch (vaction)
			{
				// The first script touches only non-all-day events whose end is not strictly after
				// the start, resetting the end to start plus one hour: 10:00 to 10:00 becomes
				// 10:00 to 11:00. The second sets ActivityDateTime to the start, ActivityDate to
				// its date part and DurationInMinutes to the whole minutes between start and end,
				// so 09:00 to 10:30 gives 90. For all-day events it blanks DurationInMinutes.
				case ValidationAction.BeforeSave:
					// Validate that start date comes before (or on) end date
					
					// NOTE: I need to do that awkward isAllDayEvent conditional check because 
					// for some reason FP is returning string 'false' for $isAllDayEvent even
					// when isAllDayEvent was value 'false' from SobjectInfoPage.
					ret.Add(@"
DEFAULT{
Action=SetVar;
VarName=isAllDayEvent;
VarValue=IsAllDayEvent;
|
Action=SqlQuery;
QueryString=SELECT UPPER('%%isAllDayEvent%%') = 'TRUE' AS isAllDayEvent;
QueryReturnFields=isAllDayEvent;
QueryTest=%%isAllDayEvent%%;
QueryTestFalse=MAYBE_ADJUST_NONALLDAY_EVENT;
}

MAYBE_ADJUST_NONALLDAY_EVENT{
Action=SetVar;
VarName=startDate;
VarValue=@@ConvertFromSFTime;
TimeString=StartDateTime;
|
Action=SetVar;
VarName=endDate;
VarValue=@@ConvertFromSFTime;
TimeString=EndDateTime;
|
Action=SqlQuery;
QueryString=SELECT datetime('%%endDate%%') > datetime('%%startDate%%') AS isValidEndDate;
QueryReturnFields=isValidEndDate;
QueryTest=%%isValidEndDate%%;
QueryTestFalse=RESET_INVALID_ENDDATE;
}

RESET_INVALID_ENDDATE{
Action=SqlQuery;
QueryString=SELECT datetime('%%startDate%%', '+1 hour') AS newEndDate;
QueryReturnFields=newEndDate;
|
Action=SetVar;
VarName=newEndDateSF;
VarValue=@@ConvertToSFTime;
TimeString=%%newEndDate%%;
|
Action=SetFieldInMemory;
FieldType=General;
FieldName=EndDateTime;
FieldValue=%%newEndDateSF%%;
}");
					// Set fields appropriate for an event being saved locally
					ret.Add(@"
DEFAULT{
Action=SetVar;
VarName=startDateSF;
VarValue=StartDateTime;
|
Action=SetVar;
VarName=startDate;
VarValue=@@ConvertFromSFTime;
TimeString=StartDateTime;
|
Action=SetVar;
VarName=endDate;
VarValue=@@ConvertFromSFTime;
TimeString=EndDateTime;
|
Action=SqlQuery;
QueryString=SELECT strftime('%Y-%m-%d', replace('%%startDateSF%%', '+0000', '')) AS startDateOnlySF;
QueryReturnFields=startDateOnlySF;
|
Action=SqlQuery;
QueryString=SELECT (strftime('%s', '%%endDate%%') - strftime('%s', '%%startDate%%')) / 60 AS durationInMinutes;
QueryReturnFields=durationInMinutes;
|
Action=SetFieldInMemory;
FieldType=General;
FieldName=ActivityDateTime;
FieldValue=%%startDateSF%%;
|
Action=SetFieldInMemory;
FieldType=General;
FieldName=ActivityDate;
FieldValue=%%startDateOnlySF%%;
|
Action=SetFieldInMemory;
FieldType=General;
FieldName=DurationInMinutes;
FieldValue=%%durationInMinutes%%;
|
Action=SetVar;
VarName=isAllDayEvent;
VarValue=IsAllDayEvent;
|
Action=SqlQuery;
QueryString=SELECT UPPER('%%isAllDayEvent%%') = 'TRUE' AS isAllDayEvent;
QueryReturnFields=isAllDayEvent;
QueryTest=%%isAllDayEvent%%;
QueryTestTrue=ADJUST_ALLDAY_EVENT;
}

ADJUST_ALLDAY_EVENT{
Action=SetVar;
VarName=blankValue;
VarValue="""";
|
Action=SetFieldInMemory;
FieldType=General;
FieldName=DurationInMinutes;
FieldValue=%%blankValue%%;
}");
					break;
			}

			return ret;
		}

        #region IComparable implementation
        /// <summary>
        /// obj must be a non-null EventModel. Events with the same Id, or the same LocalId for
        /// local events, compare equal whatever their times.
        /// </summary>
        public int CompareTo(object obj)
        {
            var e = (EventModel)obj;

            // Check if equal
            if (this == e)
            {
                return 0;
            }
            // they may be different EventModel instances for the same event...
            if (IsLocalEvent) {
                if (this.LocalId == e.LocalId) {
                    return 0;
                }
            }
            else {
                if (this.Id == e.Id) {
                    return 0;
                }
            }

            // Precedence is based on start date
            if (this.StartDate > e.StartDate)
            {
                return 1;
            }
            if (this.StartDate < e.StartDate)
            {
                return -1;
            }

            // If start date is equal then we enforce a "bigger on top" rule
            if (this.EndDate > e.EndDate)
            {
                return -1;
            }
            if (this.EndDate < e.EndDate)
            {
                return 1;
            }

            // If exactly equal then we don't care, just sort by Id
            // otherwise xamarin freaks out
            if (IsLocalEvent) {
                return string.Compare(this.LocalId as string, e.LocalId as string);
            }
            else {
                return string.Compare(this.Id, e.Id);
            }
        }
        #endregion


    }
}
