/*
 * Builds EventModel lists for the calendar from two sources: the device event service and query
 * rows read through the current session's Salesforce subsystem. Initialize must run first, because
 * query building, filter lists, picklists and search text all go through the shared view model it
 * creates. Rows are turned into events by eventFromSObjectData. The filter helpers record
 * selections in a shared dictionary and pass picklist and search work to the view model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.Models;
using xpulsar.ViewModels;
using xpulsar.Views.Controls;
using Garnovia;


namespace xpulsar.Util
{
    class CalendarUtil
    {
        /// <summary>
        /// Null until Initialize runs, so every method that uses it throws before then.
        /// </summary>
        static CalendarPageViewModel _viewModel = null;
        /// <summary>
        /// Keyed by filter label, with the chosen filter value as the value.
        /// </summary>
        static Dictionary<string, string> _filterOptions = new Dictionary<string, string>();

        /// <summary>
        /// Resolved once when the class first loads. It stays null if no implementation is
        /// registered, and deviceEventsBetween handles that case.
        /// </summary>
        static IDeviceEventService DeviceEvents = DependencyService.Get<IDeviceEventService>();

        public static void Initialize()
        {
            _viewModel = new CalendarPageViewModel("Event");
        }

        /// <summary>
        /// There are three outcomes: a null id gives an empty EventModel, while a failed query or
        /// no matching row gives null.
        /// </summary>
        public static EventModel salesforceEventForId(string id) {
            if (id == null) return new EventModel();

            ISalesforceSubsystem sub = App.currentSession.SfSub;
            // Single quotes are doubled to keep the id inside the literal, so an id of a'b becomes
            // 'a''b'.
            string queryStr = "SELECT * FROM [Event] WHERE Id = '" + id.Replace("'", "''") + "'";
            Garnovia.ErrorContainer errorContainer = new Garnovia.ErrorContainer();
            Garnovia.SObjectDataList queryResults = new Garnovia.SObjectDataList();

            DbResult_t result = (DbResult_t)sub.readSqlList(errorContainer, queryStr, queryResults);
            if (result != DbResult_t.DB_RESULT_OK) {
                return null;
            }
            // An id with no matching record gives null, the same as a failed query.
            if (queryResults.Count == 0) {
                return null;
            }
            // Only the first row is used if several match.
            EventModel eventModel = eventFromSObjectData(queryResults[0]);
            return eventModel;
        }

        /// <summary>
        /// Device events come first, then Salesforce events, with no sorting or merging of
        /// duplicates.
        /// </summary>
        public async static Task<List<EventModel>> eventsBetween(DateTime startDate, DateTime endDate) {
            List<EventModel> events = new List<EventModel>();

            bool showDeviceEvents = false;
            // showDeviceEvents starts false and is passed by ref, so device events are included
            // only when this call sets it to true.
            Setting.Instance.GetLocalBoolProperty(Setting.kPulsarLocalPropertyShowDeviceEvents, ref showDeviceEvents);
            if (showDeviceEvents)
            {
                IReadOnlyList<EventModel> deviceEvents = await deviceEventsBetween(startDate, endDate);
                events.AddRange(deviceEvents);
            }

            List<EventModel> salesforceEvents = salesforceEventsBetween(startDate, endDate);
            events.AddRange(salesforceEvents);
            return events;
        }

        private async static Task<IReadOnlyList<EventModel>> deviceEventsBetween(DateTime startDate, DateTime endDate)
        {
            // With no registered service, the result is simply an empty list.
            if (DeviceEvents == null)
            {
                return new List<EventModel>();
            }

            IReadOnlyList<EventModel> deviceEvents = await DeviceEvents.EventsBetween(startDate, endDate);
            
            return deviceEvents;
        }

        private static List<EventModel> salesforceEventsBetween(DateTime startDate, DateTime endDate) {
            List<EventModel> events = new List<EventModel>();

            string queryString = _viewModel.QueryFromDates(startDate, endDate);
            ISalesforceSubsystem sub = App.currentSession.SfSub;
            Garnovia.ErrorContainer errorContainer = new Garnovia.ErrorContainer();
            Garnovia.SObjectDataList queryResults = new Garnovia.SObjectDataList();
            DbResult_t result = (DbResult_t)sub.readSqlList(errorContainer, queryString, queryResults);

            // Each row left in queryResults becomes one EventModel, in the order the query
            // returned them.
            foreach (SObjectData sObj in queryResults) {
                EventModel em = eventFromSObjectData(sObj);
                events.Add(em);
            }

            return events;
        }
        
        /// <summary>
        /// IsAllDayEvent is read before the dates because it picks the parser. All-day events get a
        /// GMT date, and others get local time. Missing keys leave EventModel defaults, and empty
        /// date strings leave the dates unset.
        /// </summary>
        private static EventModel eventFromSObjectData(SObjectData sObj) {
            EventModel em = new EventModel();

            Dictionary<string, string> dataDict = sObj.toDictionary();
            string value = "";
            if (dataDict.TryGetValue("IsAllDayEvent", out value)) {
                em.IsAllDay = BoolUtil.ToBoolean(value);
            }
            if (dataDict.TryGetValue("IsRecurrence", out value)) {
                em.IsRecurrence = BoolUtil.ToBoolean(value);
            }
            if (dataDict.TryGetValue("IsRecurrence2", out value)) {
                em.IsRecurrence2 = BoolUtil.ToBoolean(value);
            }
            if (dataDict.TryGetValue("Description", out value)) {
                em.Description = value;
            }
            if (dataDict.TryGetValue("EndDateTime", out value)) {
                if (!String.IsNullOrEmpty(value)) {
                    if (em.IsAllDay) {
                        em.EndDate = DateUtil.getAllDayGMTDateFromSalesforceDateTime(value);
                    }
                    else {
                        em.EndDate = DateUtil.getLocalDateTimeFromSalesforceDateTime(value);
                    }
                }
            }
            if (dataDict.TryGetValue("Id", out value)) {
                em.Id = value;
            }
            if (dataDict.TryGetValue("Subject", out value)) {
                em.Name = value;
            }
            if (dataDict.TryGetValue("Location", out value)) {
                em.Place = value;
            }
            if (dataDict.TryGetValue("StartDateTime", out value)) {
                if (!String.IsNullOrEmpty(value)) {
                    if (em.IsAllDay) {
                        em.StartDate = DateUtil.getAllDayGMTDateFromSalesforceDateTime(value);
                    }
                    else {
                        em.StartDate = DateUtil.getLocalDateTimeFromSalesforceDateTime(value);
                    }
                }
            }

            // The whole row is kept, including the fields already mapped above.
            em.Fields = dataDict;
            return em;
        }

        public static List<FilterFieldInfo> filterList() {
            return _viewModel.FilterInfoList;
        }

        public static List<string> filterLabelStrings() {
            // Every non-null label is set to an empty string, so calling this also clears any
            // value set earlier through setFilterType.
            foreach (string labelStr in _viewModel.FilterLabelStrings) {
                if (labelStr != null) {
                    _filterOptions[labelStr] = "";
                }
            }
            return _viewModel.FilterLabelStrings;
        }

        public static Task<PicklistPage> PicklistPageForFilterIndex(int i, Action completion, Action cancelAction) {
            return _viewModel.PicklistPageForFilterIndex(i, completion, cancelAction);
        }

        /// <summary>
        /// async void returns to the caller before the refresh finishes, and it cannot be awaited.
        /// </summary>
        public async static void setFilterText(string text) {
            _viewModel.searchText = text;
            await Calendar.Instance.RefreshViews();
        }

        public static void setFilterType(string filterType, string filterValue) {
            // Adds the key if it is absent, and otherwise replaces the earlier value.
            _filterOptions[filterType] = filterValue;
        }
    }
}
