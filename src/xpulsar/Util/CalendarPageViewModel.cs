using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using xpulsar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media.Abstractions;
using Xamarin.Auth;
using xpulsar.Views.Controls;

using Debug = System.Diagnostics.Debug;

namespace xpulsar.Util
{
    class CalendarPageViewModel : ObjectListPageViewModel
    {
        public string searchText = "";

        public CalendarPageViewModel(string sObjectType)
            : base(sObjectType) {}

        // Gets a query string to return events between two dates
        public string QueryFromDates(DateTime startDate, DateTime endDate)
        {
            ISalesforceSubsystem subsystem = App.currentSession.SfSub;

            // Recurring series rows are kept only if created on or after the last calendar sync.
            // Non-recurring rows always pass.
            string filterRecurrenceClause = "AND ( (IsRecurrence IS NULL OR UPPER(IsRecurrence) = 'FALSE') OR (UPPER(IsRecurrence) = 'TRUE' AND " +
                                            $"(CreatedDate >= '{Calendar.LastSyncDate}') ) )";

            // We use two clauses to select the events. The first clause checks the events that are not all-day,
            // the second clause checks them if they are all day.

            var startDateSf = DateUtil.getSalesforceDateTimeGMTFromDate(startDate);
            var endDateSf = DateUtil.getSalesforceDateTimeGMTFromDate(endDate);
            
            // We don't want changes the GMT parameters to cause weird clipping of the hours around
            // midnight-UTC when getting only Events that are all-day in the end user's local timezone.
            // So, find out what the UTC date would be for the request, but without time and set it to midnight on that date.
            DateTime requestStart = DateUtil.ZonelessToUTCMidnight(startDate);
            DateTime requestEnd = DateUtil.ZonelessToUTCMidnight(endDate);
            var requestStartSf = DateUtil.getSalesforceDateTimeGMTFromDate(requestStart);
            var requestEndSf = DateUtil.getSalesforceDateTimeGMTFromDate(requestEnd);
            
            // Timed events overlap the range when they start before its end and end after its
            // start, so events that only touch a boundary are excluded.
            var filterNotAllDayClause = "( (IsAllDayEvent IS NULL OR UPPER(IsAllDayEvent) = 'FALSE') AND StartDateTime < " +
                                        $"'{endDateSf}' AND EndDateTime > '{startDateSf}' )";

            // Using the UTC midnight timestamps to gather the proper all-day Event range in the local time zone.
            var filterAllDayClause = "( UPPER(IsAllDayEvent) = 'TRUE' AND " +
                                     $"StartDateTime < '{requestEndSf}' AND EndDateTime >= '{requestStartSf}' )";

            // The recurrence clause begins with AND, so it applies to both the timed and the
            // all-day branches.
            var whereClause = $"WHERE ({filterNotAllDayClause} OR {filterAllDayClause}) {filterRecurrenceClause} AND OwnerId = '{App.currentSession.sessionDetails.UserId}'";

            var searchFields = new List<string>() { "Description", "Location", "Subject" };
            appendTextFilter(ref whereClause, searchFields);
            appendFilterWhereClause(ref whereClause);

            string query = $"SELECT * FROM [Event] {whereClause}";

            return query;
        }

        /// <summary>
        /// Out-of-range indexes and list views without a dictionary do nothing, and the callback is
        /// never invoked.
        /// </summary>
        public override async Task LoadListViewIndex(int index, Action<bool, string> callback)
        {
            if (index < GetListViewList().Count)
            {
                SelectedListViewIndex = index;
                var sectionDictList = GetListViewDictList(index);
                if (sectionDictList == null)
                    return;
                
                // The rebuilt where clause is not stored or passed on here. The refresh that
                // follows relies on Calendar's own query.
                var newWhereClause = sectionDictList["Where"][0];
                appendFilterWhereClause(ref newWhereClause);
                AppendAdditionalWhereClause(ref newWhereClause);
                await Calendar.Instance.RefreshViews();
            }
        }

        private void appendTextFilter(ref string whereClause, List<string> fields)
        {
            if (fields.Count == 0)
                return;

            // Single quotes are doubled so that the search text cannot end the SQL literal. A null
            // searchText gives an empty pattern, which matches any value.
            var escapedSearchText = searchText?.Replace("'", "''");
            var orString = "";
            foreach (var field in fields)
            {
                if (orString != string.Empty)
                {
                    orString += " OR ";
                }

                // Prefix match on each field. With fields A and B and the text "x", the result is
                // " AND (A LIKE 'x%' OR B LIKE 'x%')".
                orString += $"{field} LIKE '{escapedSearchText}%'";
            }

            whereClause += $" AND ({orString})";
        }
    }
}
