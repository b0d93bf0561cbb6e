/*
 * Drives the settings page the way a user would, through the Phone helper: it taps items by their
 * label, waits by polling the screen text, and then checks the app's state with calls made on the
 * main thread. Shows and Tap wait for text to appear. OpenSettings always starts from the home
 * page. OpenTool waits until the tool's page is on top of the stack. NewResult polls a page's
 * result until it moves away from a baseline. Tests that change server settings or the online
 * state put them back in finally blocks, so later tests start from the same state.
 */
using System;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Garnovia;
using Xunit;
using static xpulsar.Tests.Phone;

namespace xpulsar.Tests
{
    /// <summary>The settings page (home page's settings button) and the tools it leads to.</summary>
    public class SettingsTests
    {
        /// <summary>
        /// Reads the signed-in username on the main thread through Phone.OnMain; the query tests
        /// look for it in their output.
        /// </summary>
        static string User => Phone.OnMain(() => App.currentSession.sessionDetails.Username);

        /// <summary>The screen once it shows the text (pages and results may come a moment after a tap); fails if it never does.</summary>
        static string Shows(string text)
        {
            // Up to 40 rounds of 250 ms, about 10 s, each followed by an empty Phone.Type; the
            // assertion below then decides.
            for (int i = 0; i < 40 && !Phone.Screen.Contains(text); i++) {
                Thread.Sleep(250);
                Phone.Type("");
            }
            // The failure message carries the whole screen, so a failing run shows what was there
            // instead.
            Assert.True(Phone.Screen.Contains(text), $"\"{text}\" is not on the screen:\n{Phone.Screen}");
            return Phone.Screen;
        }

        /// <summary>Taps the item once the screen shows it.</summary>
        static string Tap(string label)
        {
            Shows(label);
            return Phone.Tap(label);
        }

        /// <summary>The number of the first editor on the screen (on the query pages, the query's).</summary>
        static string FirstEditor() => Regex.Match(Phone.Screen, @"\[(\d+)\] editor:").Groups[1].Value;

        /// <summary>Home, the settings button, and the advanced section when asked.</summary>
        static void OpenSettings(bool advanced = false)
        {
            Phone.Home();
            Tap("(Button_Settings)");
            Shows("About Pulsar");
            // The tap is skipped when the advanced items already show, so a section that is
            // already open is left as it is.
            if (advanced && !Phone.Screen.Contains("Query local database")) {
                Tap("Advanced settings");
                Shows("Query local database");
            }
        }

        /// <summary>Taps the tool's button on the settings page and waits for the tool's page.</summary>
        static T OpenTool<T>(string button) where T : class
        {
            OpenSettings(advanced: true);
            Tap(button);
            T page = null;
            // Waits up to about 10 s for the top page, read on the main thread, to be a T; page
            // stays null if it never appears.
            for (int i = 0; i < 40 && (page = Phone.OnMain(() => App.CurrentApp.GetTopPage() as T)) == null; i++)
                Thread.Sleep(250);
            Phone.Type("");
            return page;
        }

        /// <summary>The page's result once it differs from before: the query runs off the main thread.</summary>
        static string NewResult(Func<string> result, string before)
        {
            // Up to 80 rounds of 250 ms, about 20 s. It returns the latest value even when it is
            // unchanged, so the caller's assertion reports the stale text.
            for (int i = 0; i < 80 && result() == before; i++)
                Thread.Sleep(250);
            return result();
        }

        [Fact]
        public void TheSettingsHubShowsTheBuildAndSetsTheLogLevel()
        {
            OpenSettings();
            Tap("About Pulsar");
            Shows("Build version:");
            Tap("OK");
            Tap("Log level");
            Tap("Warning");
            // Choosing Warning must leave sftool.getLogLevel at 4; the test ends by picking Info
            // again.
            Assert.Equal(4, sftool.getLogLevel());
            Tap("Log level");
            Shows("Warning ✓");
            Tap("Info");
        }

        [Fact]
        public void TheLogsPageShowsTheLogOrTheSettingsAndDeletesTheLog()
        {
            OpenSettings();
            Tap("Logs");
            // Waits for the logs block to begin with "20" and keeps the rest of that line; the
            // regex's dot stops at a newline, so only the first line is captured.
            var shown = Regex.Match(Shows("<pre id='logs'>20"), "<pre id='logs'>(20.*)").Groups[1].Value;
            Assert.NotEqual("", shown);
            Tap("Delete logs");
            Tap("Yes");
            // After the delete is confirmed, the captured first line must be gone from the page.
            Assert.DoesNotContain(shown, Shows("<pre id='logs'>"));
            // The "off" item switches the page to its settings view, which is confirmed by the
            // "(default)" text.
            Tap("off");
            Shows("(default)");
            Phone.Type("back");
        }

        [Fact]
        public void AQueryOfTheLocalDatabaseShowsItsRows()
        {
            var page = OpenTool<SqliteQueryPage>("Query local database");
            // Phone.Type with "<number>=text" fills the numbered editor with the query.
            Phone.Type(FirstEditor() + "=SELECT Username FROM [User]");
            Tap("QUERY");
            // The result is a header line "Username" followed by the signed-in user's name on its
            // own line.
            Assert.Contains("Username\n" + User + "\n", NewResult(() => page.ResultText, ""));
            Phone.Type("back");
        }

        [Fact]
        public void TheSqlitePageShowsTheErrorCapsLongOutputAndIgnoresAnEmptyQuery()
        {
            var page = OpenTool<SqliteQueryPage>("Query local database");
            var entry = FirstEditor();
            Phone.Type(entry + "=SELEC Id FROM Account");
            // The QUERY item's number is kept so the button can be pressed again by typing it.
            var query = Phone.Number("QUERY");
            Phone.Type(query);
            var error = NewResult(() => page.ResultText, "");
            Assert.Contains("syntax error", error);
            // The recursive query yields 30 000 rows of ten-digit zero-padded numbers, about 330
            // 000 characters with newlines (30 000 × 11). The page must say "too many results"
            // within its first 300 characters and stay under 300 200 characters.
            Phone.Type(entry + "=WITH RECURSIVE c(x) AS (SELECT 1 UNION ALL SELECT x + 1 FROM c LIMIT 30000) SELECT printf('%010d', x) FROM c");
            Phone.Type(query);
            var capped = NewResult(() => page.ResultText, error);
            Assert.Contains("too many results", capped.Substring(0, 300));
            Assert.True(capped.Length < 300200);
            // A query of a single space must leave the result empty; using capped as the baseline
            // lets NewResult see the change.
            Phone.Type(entry + "= ");
            Phone.Type(query);
            Assert.Equal("", NewResult(() => page.ResultText, capped));
            Phone.Type("back");
        }

        [Fact]
        public void ASoqlQueryShowsTheRecords()
        {
            var page = OpenTool<SOQLQueryPage>("SOQL");
            Phone.Type(FirstEditor() + "=SELECT Id, Username FROM User");
            Tap("QUERY");
            // SOQL records show as JSON, so the user appears as a "Username":"<name>" pair.
            Assert.Contains("\"Username\":\"" + User + "\"", NewResult(() => page.ResultText, ""));
            Phone.Type("back");
        }

        [Fact]
        public void TheSoqlPageShowsTheErrorOnItsOwnLinesAndIgnoresAnEmptyQuery()
        {
            var page = OpenTool<SOQLQueryPage>("SOQL");
            var entry = FirstEditor();
            var query = Phone.Number("QUERY");
            Phone.Type(entry + "=SELECT Nope FROM Account");
            Phone.Type(query);
            var error = NewResult(() => page.ResultText, "");
            // The first line names the result code, and the server's message follows on later
            // lines.
            Assert.StartsWith("doSoqlQuery returned SF_RESULT_INVALID_FIELD\n", error);
            Assert.Contains("No such column 'Nope'", error);
            Phone.Type(entry + "=  ");
            Phone.Type(query);
            Assert.Equal("", NewResult(() => page.ResultText, error));
            Phone.Type("back");
        }

        [Fact]
        public void DiscardingLocalChangesDropsARecordMadeHereAndPutsBackAnEditedOnesSyncedValues()
        {
            Phone.Home();
            // SfSub is fetched on the main thread; the record calls below go to it directly and
            // return 0 on success.
            var sfsub = Phone.OnMain(() => App.currentSession.SfSub);
            var data = new SObjectData();
            data.setField("Name", "Synced Settings Co");
            Assert.Equal(0, sfsub.createSObjectData(new ErrorContainer(), "Account", data, out string synced));
            // Syncing makes "Synced Settings Co" the record's synced value, so the update that
            // follows is a local edit on top of it.
            Phone.OnMain(() => Services.SingleObjectSyncService.SyncObjectWithId(synced)).Wait();
            data.setField("Name", "Edited Settings Co");
            Assert.Equal(0, sfsub.updateSObjectData(new ErrorContainer(), "Account", synced, data));
            data.setField("Name", "Discarded Settings Co");
            // This second record exists only locally and has never been synced.
            Assert.Equal(0, sfsub.createSObjectData(new ErrorContainer(), "Account", data, out string id));
            OpenSettings(advanced: true);
            Tap("Delete local changes");
            Shows("Local changes discarded");
            Tap("OK");
            int found = 0;
            sfsub.readSObjectData(new ErrorContainer(), "Account", id, ref found);
            // readSObjectData reports its outcome through found; the record made here must be
            // gone.
            Assert.Equal((int)DbResult_t.DB_RESULT_RECORD_NOT_FOUND, found);
            // The edited record's Name in the local table is back to its synced value.
            Assert.Equal("Synced Settings Co", Query($"SELECT Name FROM [Account] WHERE Id = '{synced}'").Single()["Name"]);
            // Starts at 1 so that a call which left the value untouched could not pass the
            // assertion.
            uint unpushed = 1;
            sfsub.calcNumUnpushedChanges(new ErrorContainer(), ref unpushed);
            Assert.Equal(0u, unpushed);
        }

        [Fact]
        public void FixingDirtyRecordsUnmarksOneEditedBackTheOtherRepairsReportAndResyncingIsRefusedOffline()
        {
            Phone.Home();
            var sfsub = Phone.OnMain(() => App.currentSession.SfSub);
            var data = new SObjectData();
            data.setField("Name", "Fixed Settings Co");
            Assert.Equal(0, sfsub.createSObjectData(new ErrorContainer(), "Account", data, out string id));
            Phone.OnMain(() => Services.SingleObjectSyncService.SyncObjectWithId(id)).Wait();
            // The synced record is edited away from its synced name and then back, leaving it
            // dirty but equal to what was synced.
            foreach (var name in new[] { "Edited Settings Co", "Fixed Settings Co" }) {
                data.setField("Name", name);
                Assert.Equal(0, sfsub.updateSObjectData(new ErrorContainer(), "Account", id, data));
            }
            // A new local record with the same data stays a real unpushed change.
            Assert.Equal(0, sfsub.createSObjectData(new ErrorContainer(), "Account", data, out _));
            // The inner NewRecord creates an account, and the attachment with a body is made under
            // it as its parent.
            NewRecord("Attachment", ("Name", "note.txt"), ("Body", "aGk="), ("ParentId", NewRecord("Account", ("Name", "Attached Co"))));
            uint before = 0, after = 0;
            sfsub.calcNumUnpushedChanges(new ErrorContainer(), ref before);
            OpenSettings(advanced: true);
            Tap("Fix dirty records");
            Shows("Dirty records fixed");
            Tap("OK");
            sfsub.calcNumUnpushedChanges(new ErrorContainer(), ref after);
            // Fixing dirty records unmarks only the record that was edited back, so exactly one
            // unpushed change goes away.
            Assert.Equal(before - 1, after);
            Tap("Delete local attachments");
            Shows("Deleted all local attachments");
            // After the delete, no local Attachment row keeps a Body.
            Assert.Empty(Query("SELECT Id FROM Attachment WHERE Body IS NOT NULL"));
            Tap("OK");
            Tap("Resync content libraries");
            Shows("Deleted all local content library documents");
            Tap("OK");
            // Going offline makes the resync refuse; finally turns online back on even if an
            // assertion fails.
            Phone.OnMain(() => OnlineStatus.OnlineManager.Instance.OnlineEnabled = false);
            try {
                Tap("Resync content libraries");
                Shows("Cannot resync content libraries");
                Tap("OK");
            } finally {
                Phone.OnMain(() => OnlineStatus.OnlineManager.Instance.OnlineEnabled = true);
            }
        }

        [Fact]
        public void AnObjectsSchemaAndLayoutAreMailedToTheLogsRecipients()
        {
            Phone.Home();
            // Sets the logs recipient as a server setting; passing null in finally removes it
            // again.
            ServerSetting("pulsar.logs.email", "admin@example.com");
            try {
                OpenSettings(advanced: true);
                Tap("Email object schema and layout");
                Shows("Choose Object");
                Tap("Account");
                // The mail intent shows on screen as text with EMAIL=, SUBJECT= and STREAM=
                // fields.
                var sent = Shows("SUBJECT=");
                Assert.Contains("EMAIL=[admin@example.com]", sent);
                Assert.Contains("SUBJECT=[Layout][Schema] Account", sent);
                var zip = Regex.Match(sent, @"STREAM=\[content://[^/]+(/[^\]]+)\]").Groups[1].Value;
                using var archive = ZipFile.OpenRead(zip);
                // The archive must hold exactly these two entries, compared after sorting by name.
                Assert.Equal(new[] { "Account_layouts.txt", "Account_schema.txt" }, archive.Entries.Select(e => e.Name).OrderBy(n => n));
            } finally {
                ServerSetting("pulsar.logs.email", null);
            }
        }

        [Fact]
        public void CancellingTheObjectPickerMailsNothing()
        {
            OpenSettings(advanced: true);
            Tap("Email object schema and layout");
            Shows("Choose Object");
            // Tap returns the screen after the tap: neither a mail intent nor the picker may
            // remain.
            var after = Tap("Cancel");
            Assert.DoesNotContain("[intent", after);
            Assert.DoesNotContain("Choose Object", after);
        }

        [Fact]
        public void TheDevelopmentServerSwitchShowsForListedDevelopersAndRoutesTheirApps()
        {
            const string docId = "069000000000001AAA";
            Phone.Home();
            // The feature is on, but the listed developers do not include the signed-in user, so
            // the switch stays hidden.
            ServerSetting(Setting.kPulsarSettingDevelopmentServerEnabled, "true");
            ServerSetting("pulsar.developer.users", "someone@example.com");
            try {
                OpenSettings(advanced: true);
                Assert.DoesNotContain("ENABLE DEVELOPMENT SERVER", Phone.Screen);
                // The list is comma-separated; adding the current user makes the switch appear.
                ServerSetting("pulsar.developer.users", "someone@example.com, " + User);
                OpenSettings(advanced: true);
                Shows("ENABLE DEVELOPMENT SERVER");
                Assert.False(Phone.OnMain(() => Setting.Instance.JSDevelopmentServerEnabledForDocId(docId)));
                // Tapping the switch's "off" item turns it on, and the development server is then
                // used for docId.
                Tap("off");
                Assert.True(Phone.OnMain(() => Setting.Instance.JSDevelopmentServerEnabledForDocId(docId)));
            } finally {
                ServerSetting(Setting.kPulsarSettingDevelopmentServerEnabled, null);
                ServerSetting("pulsar.developer.users", null);
            }
            // Once both settings are removed, the switch is hidden again.
            OpenSettings(advanced: true);
            Assert.DoesNotContain("ENABLE DEVELOPMENT SERVER", Phone.Screen);
        }

        [Fact]
        public void TheCrashTestsRaiseTheirFaultsAndTheAppGoesOn()
        {
            Phone.Home();
            // The crash page's button shows only while this server setting is "true".
            ServerSetting("pulsar.internal.showCrashButton", "true");
            try {
                OpenSettings(advanced: true);
                Tap("Crash Pulsar");
                Shows("SIGSEGV (native)");
                Tap("NullReferenceException");
                Shows("System.NullReferenceException");
                Tap("SIGSEGV (native)");
                Shows("[native crash test] SIGSEGV");
                // After both faults the crash page is still on top, so the app kept running.
                Assert.Equal("CRASH TESTS", Phone.Title);
            } finally {
                ServerSetting("pulsar.internal.showCrashButton", null);
            }
        }

        [Fact]
        public void TheEulaAndTheThirdPartyLicencesShowTheirTexts()
        {
            OpenSettings();
            Tap("EULA");
            Shows("END USER LICENSE AGREEMENT");
            Phone.Type("back");
            Shows("About Pulsar");
            Tap("Third party licenses");
            Shows("THIRD PARTY LICENSES");
            Phone.Type("back");
        }

        [Fact]
        public void TheLoginOptionsOpenTheProxySettings()
        {
            OpenSettings();
            // The user is captured before switching so that finally can return to that user with
            // Phone.Home(user).
            var user = User;
            Tap("Switch / add user");
            Shows("Options");
            try {
                Tap("Options");
                Tap("HTTP proxy settings");
                Shows("Use automatic configuration");
                // The page, shown as a popup, has no way to close itself; a tap on its background hides it.
                Tap("(background)");
                // With the popup hidden, the login options show again.
                Assert.DoesNotContain("Use automatic configuration", Shows("Options"));
            } finally {
                Phone.Home(user);
            }
        }
    }
}
