/*
 * Drives the app through the Phone harness to check calendar events, event recurrence rules,
 * Chatter posts with their comments and likes, and the JSAPI bridge requests for feeds and private
 * messages. The screen tests move by tapping captions, or by typing item numbers that the helpers
 * read from Phone.Screen, where each tappable item is listed as "[n] ..." under its field caption.
 * Reach and OpenCalendarDay first bring the app to a known page. NewEventAt expects the day view
 * to be showing, and ItemAfter must run while the label's page is on screen. The recurrence and
 * bridge tests skip the screen: they call RecurrenceDetails and JSAPI directly, then read results
 * back through Phone.Query or the session.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Garnovia;
using Newtonsoft.Json;
using xpulsar.Models;
using xpulsar.Util;
using Xunit;

namespace xpulsar.Tests
{
    public class CalendarAndChatterTests
    {
        /// <summary>The number of the item that follows the line reading label (a field's caption), skip items further on.</summary>
        static string ItemAfter(string label, int skip = 0)
        {
            // The caption must start a line, and Multiline lets ^ match at any line start;
            // Regex.Escape makes the caption match literally. The match then skips `skip` whole
            // "[n] ..." lines and captures the next item's number. For example, "End Date
            // Time\n[7] tap: 1/6/2026\n[8] tap: 9:00 AM" with skip 1 gives "8".
            var match = Regex.Match(Phone.Screen, "^" + Regex.Escape(label) + @"\r?\n(?:\[\d+\][^\n]*\n){" + skip + @"}\[(\d+)\]", RegexOptions.Multiline);
            // On failure the message carries the whole screen, so the log shows what the page
            // actually held.
            Assert.True(match.Success, $"no item after \"{label}\":\n{Phone.Screen}");
            return match.Groups[1].Value;
        }

        /// <summary>Waits for the page of that title, answering the alerts on the way with OK.</summary>
        static void Reach(string title)
        {
            // At most ten rounds: an alert page is answered with OK, any other page gets an empty
            // entry, and the title is checked again. If the title is still wrong after ten rounds,
            // the assertion below fails with the title actually reached.
            for (int i = 0; i < 10 && Phone.Title != title; i++) {
                if (Phone.Title.StartsWith("alert:"))
                    Phone.Tap("OK");
                else
                    Phone.Type("");
            }
            Assert.Equal(title, Phone.Title);
        }

        /// <summary>The calendar's day view, days from today.</summary>
        static void OpenCalendarDay(int daysFromToday)
        {
            // Starts from home so the calendar always opens the same way. Tapping Today resets the
            // view, and each forward tap then moves one day. A count of 3 ends on today plus three
            // days; 0 or a negative count stays on today.
            Phone.Home();
            Phone.Tap("Calendar");
            Reach("(Calendar)");
            Phone.Tap("Today");
            for (int i = 0; i < daysFromToday; i++)
                Phone.Tap("(Button_Forward)");
        }

        /// <summary>Taps the hour's slot of the day view and saves a new event of that subject from the page it opens.</summary>
        static string NewEventAt(int hour, string subject, string endTime = null)
        {
            // Empty hour slots are the items showing "(no text)". There must be exactly 24 of
            // them, one per hour, so slots[hour] is that hour's slot; any other count fails the
            // test before anything is typed.
            var slots = Regex.Matches(Phone.Screen, @"\[(\d+)\] tap: \(no text\)").Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(24, slots.Count);
            Phone.Type(slots[hour]);
            Assert.Equal("(SObjectEditPage)", Phone.Title);
            // Items are numbered per screen, so the number is read from the edit page now showing
            // rather than fixed.
            Phone.Type(ItemAfter("Subject") + "=" + subject);
            if (endTime != null)
                Phone.Type(ItemAfter("End Date Time", 1) + "=" + endTime);
            Phone.Tap("Save");
            Assert.Equal("(SObjectPage)", Phone.Title);
            // Reads the end as the saved record page shows it. If the caption is missing, the
            // failed match gives an empty string rather than throwing.
            var end = Regex.Match(Phone.Screen, @"^End Date Time\r?\n\[\d+\] tap: ([^\r\n]*)", RegexOptions.Multiline).Groups[1].Value;
            // Going back returns to the day view, so a following NewEventAt again finds the 24
            // slots.
            Phone.Type("back");
            return end;
        }

        [Fact]
        public void TheCalendarShowsEventsOnTheirDaysAndMovesOneToAnother()
        {
            // Same day as OpenCalendarDay(3); the dates typed below are built from it.
            var day = DateTime.Today.AddDays(3);
            OpenCalendarDay(3);
            NewEventAt(9, "Standup");
            NewEventAt(14, "Review");
            Assert.Contains("tap: Standup", Phone.Screen);
            Assert.Contains("tap: Review", Phone.Screen);

            Phone.Tap("Standup");
            Phone.Tap("(icon)");
            // Dates are typed in invariant yyyy-MM-dd, so the input does not depend on the
            // machine's culture. If today were 2026-01-01, day is 2026-01-04 and both start and
            // end become 2026-01-05.
            Phone.Type(ItemAfter("Start Date Time") + "=" + day.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            Phone.Type(ItemAfter("End Date Time") + "=" + day.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            Phone.Tap("Save");
            Phone.Type("back");
            // Back on the original day, only Standup has left; one forward tap shows it on the
            // next day.
            Assert.DoesNotContain("tap: Standup", Phone.Screen);
            Assert.Contains("tap: Review", Phone.Screen);
            Phone.Tap("(Button_Forward)");
            Assert.Contains("tap: Standup", Phone.Screen);

            // The en-US month abbreviation (for example "Jan") is the caption of the month view.
            // That view lists an event as day number, subject and start time, such as "4 Review
            // 14:00".
            Phone.Tap(day.ToString("MMM", CultureInfo.GetCultureInfo("en-US")));
            Assert.Matches($@"tap: {day.Day} Review 14:00", Phone.Screen);
            Phone.Tap($"{day.Day} Review");
            Assert.Contains("tap: Review", Phone.Screen);

            // Opened again, the calendar still moves between days.
            OpenCalendarDay(1);
            // The new event is made from the day view of tomorrow, and its stored ActivityDate
            // must be that date as a yyyy-MM-dd string.
            NewEventAt(12, "Again");
            Assert.Equal(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                Phone.Query("SELECT ActivityDate FROM [Event] WHERE Subject = 'Again'").Single()["ActivityDate"]);
        }

        [Fact]
        public void AnEventEndingBeforeItStartsIsSavedAnHourLong()
        {
            OpenCalendarDay(5);
            // The end 08:00 is before the 09:00 start of the slot.
            var end = NewEventAt(9, "Backwards", "08:00");
            // Only the time is compared: Today.AddHours(10) formats as " 10:00 AM" in en-US, one
            // hour after the 9:00 start. EndsWith is used because the shown end also carries a
            // date before the time.
            Assert.EndsWith(DateTime.Today.AddHours(10).ToString(" h:mm tt", CultureInfo.GetCultureInfo("en-US")), end);
            // The save rule sets the stored start and its date.
            var saved = Phone.Query("SELECT StartDateTime, ActivityDateTime, ActivityDate FROM [Event] WHERE Subject = 'Backwards'").Single();
            // The tuple holds both checks: ActivityDateTime equals StartDateTime, and ActivityDate
            // equals the first ten characters of StartDateTime, which the test takes as its date.
            Assert.Equal((saved["StartDateTime"], saved["StartDateTime"].Substring(0, 10)), (saved["ActivityDateTime"], saved["ActivityDate"]));
        }

        /// <summary>
        /// Builds a timed, non-all-day event with GMT start and end strings from DateUtil. The
        /// duration is whole minutes, truncated: one hour gives "60" and 25 hours gives "1500".
        /// RecurrenceType is set only when given, so a null leaves a plain event.
        /// </summary>
        static SObjectData EventData(DateTime start, DateTime end, string recurrenceType = null)
        {
            var data = new SObjectData();
            data.setField("IsAllDayEvent", "false");
            data.setField("StartDateTime", DateUtil.getSalesforceDateTimeGMTFromDate(start));
            data.setField("EndDateTime", DateUtil.getSalesforceDateTimeGMTFromDate(end));
            data.setField("DurationInMinutes", ((int)(end - start).TotalMinutes).ToString(CultureInfo.InvariantCulture));
            if (recurrenceType != null)
                data.setField("RecurrenceType", recurrenceType);
            return data;
        }

        /// <summary>
        /// The bool result of getField is dropped, so callers cannot tell a missing field from its
        /// value.
        /// </summary>
        static string Field(SObjectData data, string name)
        {
            data.getField(name, out var value);
            return value;
        }

        [Fact]
        public void RecurrenceRulesReadAndWriteTheEventsRecurrenceFields()
        {
            Phone.Home();
            // 2026-01-01 is a Thursday, so none of the recurrence days below falls on the start
            // date itself.
            var thursday = new DateTime(2026, 1, 1, 10, 0, 0, DateTimeKind.Local);

            // An existing weekly series on Mondays and Wednesdays, every 2 weeks: read and written back.
            var weekly = EventData(thursday, thursday.AddHours(1), "RecursWeekly");
            weekly.setField("RecurrenceDayOfWeekMask", "10");
            weekly.setField("RecurrenceInterval", "2");
            weekly.setField("RecurrenceEndDateOnly", "2026-03-01");
            var details = RecurrenceDetails.ConjureFromSObjectData(weekly);
            // The record already carries a RecurrenceType, so it is read as an existing series.
            Assert.False(details.IsNewRecurrence);
            // The first Monday on or after Thursday 1 January 2026 is Monday 5 January.
            Assert.Equal(new DateTime(2026, 1, 5), details.FirstDate().Date);
            details.AttachToSObjectData(weekly);
            // Writing back leaves every field as read. A weekly series has no instance, so
            // RecurrenceInstance reads as empty.
            Assert.Equal(("RecursWeekly", "10", "2", "", "2026-03-01"), (Field(weekly, "RecurrenceType"), Field(weekly, "RecurrenceDayOfWeekMask"),
                Field(weekly, "RecurrenceInterval"), Field(weekly, "RecurrenceInstance"), Field(weekly, "RecurrenceEndDateOnly")));

            // A plain event made the third Tuesday of each month: it moves to its first occurrence and keeps its hour.
            var plain = EventData(thursday, thursday.AddHours(1));
            var monthly = RecurrenceDetails.ConjureFromSObjectData(plain);
            // Without a RecurrenceType the details start as a new recurrence.
            Assert.True(monthly.IsNewRecurrence);
            monthly.recurrenceType = RecurrenceDetails.SFRecurrenceType.SFRecursMonthlyNth;
            monthly.recurrenceInstance = 3;
            monthly.recurrenceDayOfWeek = 3;
            monthly.recurrenceInterval = 1;
            // The Tuesdays of January 2026 are the 6th, 13th and 20th, so the third is the 20th.
            // Attaching moves the start to 20 January at 10:00 and writes the day index 3 as the
            // mask "4".
            monthly.AttachToSObjectData(plain);
            var start = DateUtil.getSalesforceDateTimeGMTFromDate(new DateTime(2026, 1, 20, 10, 0, 0, DateTimeKind.Local));
            Assert.Equal(("RecursMonthlyNth", "Third", "4", start, start), (Field(plain, "RecurrenceType"), Field(plain, "RecurrenceInstance"),
                Field(plain, "RecurrenceDayOfWeekMask"), Field(plain, "StartDateTime"), Field(plain, "RecurrenceStartDateTime")));
            // The end moves with the start and keeps the one-hour length, so 11:00 on the same
            // day.
            Assert.Equal(DateUtil.getSalesforceDateTimeGMTFromDate(new DateTime(2026, 1, 20, 11, 0, 0, DateTimeKind.Local)), Field(plain, "EndDateTime"));

            // An event longer than a day cannot recur: the record is left as it was.
            var tooLong = EventData(thursday, thursday.AddHours(25));
            // The 25-hour span is more than a day, so the daily rule is refused.
            var daily = RecurrenceDetails.ConjureFromSObjectData(tooLong);
            daily.recurrenceType = RecurrenceDetails.SFRecurrenceType.SFRecursDaily;
            daily.AttachToSObjectData(tooLong);
            // getField returns false because no RecurrenceType was written.
            Assert.False(tooLong.getField("RecurrenceType", out _));
        }

        [Fact]
        public void ChatterPostsCommentsAndLikesOnARecord()
        {
            // Creates an account, then opens that record's feed from the chatter icon on its saved
            // page.
            Phone.Home();
            Phone.Tap("Accounts");
            Reach("Accounts");
            Phone.Tap("(Button_CreateNew)");
            Phone.Type(ItemAfter("Account Name") + "=Chatter Co");
            Phone.Tap("Save");
            Phone.Tap("(chatter_30.png)");
            Reach("Feed Items");
            Assert.Contains("Chatter Co - Feed", Phone.Screen);

            Phone.Tap("(Button_CreateNew)");
            Phone.Tap("Create");
            // An empty post is not created, so the feed still has no rows.
            Assert.DoesNotContain("row:", Phone.Screen);

            Phone.Tap("(Button_CreateNew)");
            Phone.Type(ItemAfter("What say you?") + "=Kickoff went well");
            // "+" opens the mention picker; typing the first three letters of the user name
            // filters the list, and tapping "@" plus the name adds the mention.
            Phone.Tap("+");
            // The signed-in user (whoever an earlier test left signed in) is the one mentioned.
            var me = Phone.OnMain(() => App.currentSession.sessionDetails.Username.Split('@')[0]);
            Phone.Fill("(User or group", me.Substring(0, 3));
            Phone.Tap("@" + me);
            Phone.Tap("Done");
            Phone.Tap("Create");
            Phone.Tap("(Button_CreateNew)");
            Phone.Type(ItemAfter("What say you?") + "=Contract signed");
            Phone.Tap("Create");
            // Newest first: "Contract signed" must come before the earlier "Kickoff went well"
            // post. The pattern allows the rest of the first row's line and one more line between
            // the two rows.
            Assert.Matches(@"row: Contract signed \| 0 Likes \| 0 Comments[^\n]*\n[^\n]*\n\[\d+\] row: Kickoff went well @" + me + @" \| 0 Likes", Phone.Screen);

            // The later feed shows one like on the Kickoff post and none on the other, so this
            // Like lands on the Kickoff post.
            Phone.Tap("Like");
            Phone.Tap("Kickoff went well");
            // Creating from inside an opened post adds a comment to that post.
            Phone.Tap("(Button_CreateNew)");
            Phone.Type(ItemAfter("What say you?") + "=Agreed");
            Phone.Tap("Create");
            Assert.Contains("row: Agreed", Phone.Screen);
            // Back twice and the feed is opened again, so the like and comment counts are read
            // afresh.
            Phone.Type("back");
            Phone.Type("back");
            Phone.Tap("(chatter_30.png)");
            Reach("Feed Items");
            Assert.Matches(@"row: Kickoff went well @" + me + @" \| 1 Likes \| 1 Comments", Phone.Screen);
            Assert.Contains("row: Contract signed | 0 Likes | 0 Comments", Phone.Screen);
        }

        static JSAPI.RequestObject Ask(string type, object data)
        {
            var answer = new TaskCompletionSource<JSAPI.RequestObject>();
            // The message has the shape {"action":"request","data":{"type":...,"data":...}}, with
            // the anonymous object's data serialised as given.
            var message = JsonConvert.SerializeObject(new { action = "request", data = new { type, data } });
            // The callback's first argument is the answer. TrySetResult ignores any later call, so
            // only the first answer counts.
            new JSAPI().handleJSRequest(message, (args, json) => answer.TrySetResult((JSAPI.RequestObject)args[0]));
            // .Result blocks the test until the callback has run.
            return answer.Task.Result;
        }

        [Fact]
        public void TheBridgePostsAndReadsTheFeedAndPrivateMessages()
        {
            Phone.Home();
            var account = new SObjectData();
            account.setField("Name", "Bridge Co");
            // A result of 0 is what the test takes as success; the new Id comes back through
            // accountId.
            Assert.Equal(0, App.currentSession.SfSub.createSObjectData(new ErrorContainer(), "Account", account, out string accountId));

            // A post with no Message is answered with type "error".
            Assert.Equal("error", Ask("chatterpostfeed", new { Parent = accountId }).Type);
            Assert.Equal("chatterPostFeedResponse", Ask("chatterpostfeed", new { Parent = accountId, Message = "From the web app" }).Type);
            var feed = Ask("chattergetfeed", new { ParentId = accountId });
            var posts = Assert.IsType<System.Collections.Generic.Dictionary<string, string>[]>(feed.Data);
            Assert.Equal("From the web app", Assert.Single(posts)["Body"]);
            // Passing the post's Id as ParentFeedItem makes the message a comment on that post.
            Assert.Equal("chatterPostFeedResponse", Ask("chatterpostfeed", new { Parent = accountId, ParentFeedItem = posts[0]["Id"], Message = "A reply" }).Type);
            // If Data is not the expected array, the expression yields null and the comparison
            // fails.
            Assert.Equal("1", Ask("chattergetfeed", new { ParentId = accountId }).Data is System.Collections.Generic.Dictionary<string, string>[] after ? after[0]["CommentCount"] : null);

            // An empty recipient list is refused.
            Assert.Equal("error", Ask("chattersendmessage", new { message = "Hello", toList = new string[0] }).Type);
            Assert.Equal("chatterSendMessageResponse", Ask("chattersendmessage", new { message = "Hello", toList = new[] { "005000000000001AAA" } }).Type);
            // A since date far in the past takes in the message just sent, so the answer is "YES".
            Assert.Equal("YES", Ask("chatterhasconversations", new { sinceDate = "2000-01-01T00:00:00.000+0000" }).Data);
            // Data is serialised back to JSON so the text can be searched whatever its shape.
            Assert.Contains("Hello", JsonConvert.SerializeObject(Ask("chattergetlatestmessages", new { memberList = new[] { "005000000000001AAA" } }).Data));
        }
    }
}
