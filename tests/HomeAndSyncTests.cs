/*
 * Tests the home page tabs, the app picker, the online status page and syncs, driving the app by
 * typing item numbers read from the screen and waiting on conditions with Until. Records are
 * created and updated directly through SfSub on the main thread, and unpushed change counts come
 * from the same place. Tests that alter the server write a changed describe through Server and, in
 * finally, restore the built-in one and sync again, so later tests see the default settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Garnovia;
using xpulsar.Util;
using Xunit;

namespace xpulsar.Tests
{
    /// <summary>
    /// The home page, the online status page, syncs (now, in the background, of one record), their
    /// conflicts and the schema change page, typed at the screen. What the server holds is changed
    /// through the stand-in engine's describe file (STANDIN_DESCRIBE), put back after each test.
    /// </summary>
    public class HomeAndSyncTests
    {
        [Fact]
        public void HomeTabsFollowTheSettingAndTheAppAndATapOpensWhatItNames()
        {
            Phone.Home();
            // Waits for the last tab to appear, then checks that the tabs come in this order.
            InOrder(Wait("tap: Opportunities"), "tap: Calendar", "tap: Tasks", "tap: Content Library", "tap: Accounts", "tap: Contacts", "tap: Opportunities");
            Tap("Calendar", "--- (Calendar) ---");
        }

        [Fact]
        public void TopPositionsExpandMyDayTakeLabelsAndSkipUnknownNames()
        {
            try {
                // Five comma-separated entries: myday gives Calendar and Tasks, bogus is skipped,
                // a name after a semicolon is used as the label, and appTabs gives the app's own
                // tabs.
                Server(d => d["settings"] = new JsonObject { ["pulsar.home.topPositions"] = "myday, bogus, documents;Library, appTabs, tasks;To do" });
                // The setting only takes effect after a sync has brought the changed describe in.
                SyncNow();
                var home = Wait("tap: To do");
                InOrder(home, "tap: Calendar", "tap: Tasks", "tap: Library", "tap: Accounts", "tap: Opportunities", "tap: To do");
                // Looking for a fragment catches the unknown name in any case or with any label
                // around it.
                Assert.DoesNotContain("ogus", home);
            } finally {
                Server(null);
                SyncNow();
            }
        }

        [Fact]
        public void TheAppPickerListsTheAppsAndShowsTheChosenAppsTabs()
        {
            Phone.Home();
            // The app picker button is found by its current app, shown in square brackets, and it
            // lists both apps.
            InOrder(Step(Item(@"button: \[Sales\]"), "row: Service"), "row: Sales", "row: Service");
            var service = Tap("Service", "tap: Events");
            InOrder(service, "[Service]", "tap: Contacts", "tap: Events");
            // The Service app's tabs do not include Opportunities.
            Assert.DoesNotContain("tap: Opportunities", service);
            // Switches back to Sales so later tests see its tabs on the home page.
            Step(Item(@"button: \[Service\]"), "row: Sales");
            Tap("Sales", "tap: Opportunities");
        }

        [Fact]
        public void OnlineStatusCountsChangesSyncsNowAndSwitchesOfflineAndAutosync()
        {
            Phone.Home();
            Create("Account", "Status Co", "");
            // One new account gives at least one unsent change, so the count starts at 1 or more.
            Assert.Matches(@"You have [1-9]\d* sync change", Step(StatusButton(), "Autosync:"));
            // With work offline forced on, Sync now is disabled and the offline banner shows.
            Assert.Contains("button: Sync now (disabled)", Step(Switch("Force work offline:"), "Force work offline mode"));
            Phone.Type(Switch("Force work offline:"));
            // The switch must read off and the banner must be gone before the test goes on.
            Until(() => Regex.IsMatch(Phone.Screen, @"offline:\r?\n\[\d+\] switch: off") && !Phone.Screen.Contains("Force work offline mode"));
            // Autosync is turned on and then off again, leaving it as it was.
            Phone.Type(Switch("Autosync:"));
            Until(() => Regex.IsMatch(Phone.Screen, @"Autosync:\r?\n\[\d+\] switch: on"));
            Phone.Type(Switch("Autosync:"));
            Until(() => Regex.IsMatch(Phone.Screen, @"Autosync:\r?\n\[\d+\] switch: off"));
            SyncNow();
            // After a sync no changes are left and the last sync shows as successful.
            Assert.Contains("(Successful)", Step(StatusButton(), "You have 0 sync changes"));
        }

        [Fact]
        public void ARunningSyncShowsItsBannerAndAnInterruptLeavesItIncomplete()
        {
            try {
                // syncSeconds set to 40 keeps the sync running long enough for Interrupt to be
                // tapped.
                Server(d => d["syncSeconds"] = 40);
                Phone.Home();
                Step(StatusButton(), "Autosync:");
                Tap("Sync now", "Sync started (normal sync)");
                Step(StatusButton(), "button: Interrupt");
                Assert.Contains("Last sync incomplete", Tap("Interrupt", "(Incomplete)"));
            } finally {
                Server(null);
                // A full sync after the built-in describe is back leaves no incomplete sync for
                // later tests.
                SyncNow();
            }
        }

        [Fact]
        public void ARefusedChangeIsShownAndAbandoningItResyncs()
        {
            Phone.Home();
            // A phone of letters is stored offline but refused when the sync sends it.
            var id = Create("Account", "Refused Co", "call me");
            Step(StatusButton(), "Autosync:");
            Assert.Contains("Salesforce refused the created Account \"Refused Co\": Account Phone may hold only digits", Tap("Sync now", "--- alert: Fix offline created record ---"));
            Tap("Correct", "choice: Abandon offline create");
            Tap("Abandon offline create", "answer: Abandon");
            Tap("Abandon", "--- (HomePage) ---");
            int found = 0;
            // After abandoning, reading the account reports record not found in the result.
            Phone.OnMain(() => App.currentSession.SfSub.readSObjectData(new ErrorContainer(), "Account", id, ref found));
            Assert.Equal((int)DbResult_t.DB_RESULT_RECORD_NOT_FOUND, found);
            Step(StatusButton(), "(Successful)");
        }

        [Fact]
        public void TheAfterSyncTriggerRunsAfterASync()
        {
            try {
                // The trigger's default action shows an alert with the given message once a sync
                // ends.
                Server(d => d["settings"] = new JsonObject { ["pulsar.sync.aftersynctrigger"] = "DEFAULT{ Action=Alert; Message=after sync ran; }" });
                Phone.Home();
                Step(StatusButton(), "Autosync:");
                Tap("Sync now", "after sync ran");
                Tap("OK", "--- (HomePage) ---");
            } finally {
                Server(null);
                SyncNow();
            }
        }

        [Fact]
        public void PullToRefreshSendsOnlyTheRecordsChangeAndSaysSoWhenItFails()
        {
            Phone.Home();
            var id = Create("Account", "Pulled Co", "555 0100");
            Create("Account", "Not Pulled Co", "555 0102");
            // Counts the changes other than the pulled account's create: if five are unsent after
            // the two creates, others is four.
            var others = Unpushed() - 1;
            Phone.OnMain(() => ViewUtil.PushDetailPageForObject(id, "Account"));
            Wait("pull: refresh");
            Tap("refresh", "pull: refresh");
            // Pull to refresh sent only the pulled account's create, so the count falls to others
            // and the other account stays unsent.
            Until(() => Unpushed() == others);

            // A phone of letters makes the record's send fail, which pull to refresh reports in an
            // alert.
            Update(id, "not a phone");
            Tap("refresh", "Pull to refresh encountered an issue");
            Tap("OK", "pull: refresh");
            // With a valid phone the same pull succeeds and the count is back to others.
            Update(id, "555 0101");
            Tap("refresh", "pull: refresh");
            Until(() => Unpushed() == others);
        }

        [Fact]
        public void ASyncThatFindsTheSchemaChangedShowsTheSchemaChangePage()
        {
            // Signed in first: a sign-in takes the server's describes as they are.
            Phone.Home();
            try {
                Server(d => {
                    d["syncSeconds"] = 8;
                    // Adds a Rating__c field to Account in the changed describe, which the next
                    // sync finds as a schema change.
                    var account = d["sobjects"].AsArray().First(o => (string)o["name"] == "Account");
                    account["fields"].AsArray().Add(new JsonObject { ["name"] = "Rating__c", ["label"] = "Rating", ["type"] = "string" });
                });
                Step(StatusButton(), "Autosync:");
                Assert.Contains("Account: Rating__c added", Tap("Sync now", "--- (SchemaChangePage) ---"));
                string describe = null;
                // The app's local describe now holds the new field.
                Phone.OnMain(() => App.currentSession.SfSub.getDescribe(new ErrorContainer(), "Account", out describe));
                Assert.Contains("\"Rating__c\"", describe);
            } finally {
                // The built-in describes back by a sync that takes a moment, as a server's does: the
                // app's page for an instant schema change may come after the end that pops it.
                Server(d => d["syncSeconds"] = 2);
                SyncNow();
                // The variable is cleared only after the sync that brings back the built-in
                // describes has finished.
                Server(null);
            }
        }

        // The server's describe file: the built-in one as the change leaves it (none: the built-in one).
        static void Server(Action<JsonObject> change)
        {
            if (change == null) {
                Environment.SetEnvironmentVariable("STANDIN_DESCRIBE", null);
                return;
            }
            using var builtIn = typeof(sftoolPINVOKE).Assembly.GetManifestResourceStream("sftool.describe.json");
            var describe = JsonNode.Parse(builtIn).AsObject();
            change(describe);
            var path = Path.Combine(Phone.Folder, "describe-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, describe.ToJsonString());
            Environment.SetEnvironmentVariable("STANDIN_DESCRIBE", path);
        }

        static string SyncNow()
        {
            Phone.Home();
            Step(StatusButton(), "Autosync:");
            Phone.Tap("Sync now");
            // Done once the home page is back and no work indicator shows.
            Until(() => Phone.Title == "(HomePage)" && !Phone.Screen.Contains("(working...)"));
            return Phone.Screen;
        }

        // A tap or line, then the screen drawn again until it shows what the step leads to.
        static string Step(string line, string shows)
        {
            Phone.Type(line);
            return Wait(shows);
        }

        /// <summary>
        /// Taps the label through its number on the screen, then waits for what the tap leads to.
        /// </summary>
        static string Tap(string label, string shows) => Step(Phone.Number(label), shows);

        // Work the app hands to other threads shows on a later redraw: the screen is drawn again
        // (an empty line) until the condition holds.
        static void Until(Func<bool> condition)
        {
            // Tries for at most fifteen redraws, then fails with the whole screen.
            for (int i = 0; i < 15 && !condition(); i++)
                Phone.Type("");
            Assert.True(condition(), "not reached:\n" + Phone.Screen);
        }

        static string Wait(string text)
        {
            Until(() => Phone.Screen.Contains(text));
            return Phone.Screen;
        }

        /// <summary>
        /// Returns the number of the first item that matches the pattern.
        /// </summary>
        static string Item(string pattern) => Regex.Match(Phone.Screen, @"\[(\d+)\] " + pattern).Groups[1].Value;

        // The status button sits just before the settings button; its text is the count of changes.
        static string StatusButton() =>
            Regex.Match(Phone.Screen, @"\[(\d+)\] button: [^\r\n]*\r?\n\[\d+\] button: \(Button_Settings\)").Groups[1].Value;

        static string Switch(string label) =>
            Regex.Match(Phone.Screen, Regex.Escape(label) + @"\r?\n\[(\d+)\] switch:").Groups[1].Value;

        /// <summary>
        /// Each part is searched only after the end of the previous match, ordinally: parts A, B in
        /// "B A B" match A at index 2 and B at index 4.
        /// </summary>
        static void InOrder(string screen, params string[] parts)
        {
            int at = 0;
            foreach (var part in parts) {
                int next = screen.IndexOf(part, at, StringComparison.Ordinal);
                Assert.True(next >= 0, $"\"{part}\" not after \"{parts[0]}\" in:\n{screen}");
                at = next + part.Length;
            }
        }

        static string Create(string type, string name, string phone) => Phone.OnMain(() => {
            var data = new SObjectData();
            data.setField("Name", name);
            data.setField("Phone", phone);
            // A non-zero result fails the test; otherwise the new record's id is returned.
            Assert.Equal(0, App.currentSession.SfSub.createSObjectData(new ErrorContainer(), type, data, out string id));
            return id;
        });

        static void Update(string id, string phone) => Phone.OnMain(() => {
            var data = new SObjectData();
            data.setField("Phone", phone);
            return App.currentSession.SfSub.updateSObjectData(new ErrorContainer(), "Account", id, data);
        });

        static uint Unpushed() => Phone.OnMain(() => {
            uint count = 0;
            // The count is filled in through the ref argument.
            App.currentSession.SfSub.calcNumUnpushedChanges(new ErrorContainer(), ref count);
            return count;
        });
    }
}
