/*
 * Tests of signing in and out. They switch users through the settings page and read stored users
 * from the login page's client. They stop and restart the Android activity to read the flag that
 * decides auto-login. One test starts the program as a separate dotnet process in a temporary home
 * folder to see which page a fresh start reaches. SwitchUser and SignInAs are also used by other
 * test classes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Garnovia;
using Xamarin.Auth;
using Xamarin.Essentials;
using xpulsar.Droid;
using Xunit;

namespace xpulsar.Tests
{
    /// <summary>Existing users and auto-login, login options, the session's preparation, logout and refresh.</summary>
    public class SessionTests
    {
        /// <summary>From the home page: Settings, then "Switch / add user", which ends the session.</summary>
        internal static void SwitchUser()
        {
            Phone.Tap("(Button_Settings)");
            // Tapping this entry ends the session; the screen text is the assert's message, so a
            // failure shows where the app went instead.
            var screen = Phone.Tap("Switch / add user");
            Assert.True(Phone.Title == "(LoginPage)", screen);
        }

        /// <summary>Ends whatever session runs and signs in as that user (a new account on the production server if it has none).</summary>
        internal static void SignInAs(string username)
        {
            Phone.Home();
            SwitchUser();
            Phone.Home(username);
        }

        /// <summary>
        /// Blocks on the loader's task and returns null when the name has no stored entry.
        /// </summary>
        internal static ISalesforceUser Stored(string username) =>
            LoginPage.Client.LoadUsers().Result.FirstOrDefault(u => u.Username == username);

        /// <summary>
        /// The picker shows a user as its name followed by its server type in parentheses; the user
        /// must be stored, or reading ServerType throws.
        /// </summary>
        static string PickerItem(string username) =>
            $"{username} ({LoginPageData.ServerTypeString(Stored(username).ServerType)})";

        [Fact]
        public void AStoredUserPickedOnTheLoginPageLogsIn()
        {
            SignInAs("ann.session@example.com");
            SignInAs("ben.session@example.com");
            // Switching away after the second sign-in leaves a DummyUserSession in place until a
            // stored user is picked.
            SwitchUser();
            Assert.IsType<DummyUserSession>(App.currentSession);

            Phone.Fill("Select user", PickerItem("ann.session@example.com"));
            var home = Phone.Tap("ann.session@example.com");

            Assert.True(Phone.Title == "(HomePage)", home);
            Assert.Equal("ann.session@example.com", App.currentSession.SfSess.getUsername());
        }

        [Fact]
        public void QuittingFromTheHomePageLogsTheMostRecentUserInAtTheNextStart()
        {
            // A fresh temporary folder serves as the phone's home, so the second run sees only
            // what the first run stored.
            var home = Path.Combine(Path.GetTempPath(), "xpulsar-restart-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            try {
                // The first run signs a user in from the typed lines, then quits on the home page,
                // which must be the last page printed.
                var first = Run(home, "1", "Production", "amy.restart@example.com", "quit");
                Assert.EndsWith("--- (HomePage) ---", Pages(first).Last());

                // The second run types only quit; reaching the home page with no login page shows
                // the user was signed in at start.
                var second = Run(home, "quit");
                Assert.DoesNotContain("--- (LoginPage) ---", Pages(second));
                Assert.Contains("--- (HomePage) ---", Pages(second));
            } finally {
                Directory.Delete(home, true);
            }
        }

        [Fact]
        public void OnlyStoppingPastTheLoginPageCountsAsANormalEnd()
        {
            Phone.Home();
            // StopAndRead returns true when the app stops from the home page and false when it
            // stops from the login page.
            Assert.True(StopAndRead(), "stopped on the home page");
            SwitchUser();
            Assert.False(StopAndRead(), "stopped on the login page");
            Phone.Home();
        }

        [Fact]
        public void TheLoginOptionsSetTheLogLevel()
        {
            Phone.Home();
            SwitchUser();
            Phone.Tap("Options");
            Phone.Tap("Log level");
            Phone.Tap("Debug");
            Phone.Tap("OK");
            // Debug sets level 7 both in the engine and in the app's stored properties; Info below
            // sets 6.
            Assert.Equal(7, sftool.getLogLevel());
            Assert.Equal(7, App.CurrentApp.Properties[App.XamPropLogLevel]);

            Phone.Tap("Options");
            Phone.Tap("Log level");
            // The ✓ marks the level in force when the menu opens again.
            Assert.Contains("choice: Debug ✓", Phone.Screen);
            Phone.Tap("Info");
            Assert.Equal(6, sftool.getLogLevel());
        }

        [Fact]
        public void DeletingTheSelectedAccountAsksFirstThenRemovesItAndItsData()
        {
            // Another user whose name holds this one keeps its data.
            SignInAs("del.session@example.com.dev");
            SignInAs("del.session@example.com");
            SwitchUser();
            Phone.Fill("Select user", PickerItem("del.session@example.com"));
            // The file name is matched exactly, so the database of the user whose name ends in
            // .dev does not count.
            Func<bool> hasData = () => Directory.GetFiles(Phone.Folder, "del.session@example.com.db", SearchOption.AllDirectories).Any();
            Assert.True(hasData());

            Phone.Tap("Options");
            Phone.Tap("Delete selected account");
            // No keeps the stored user; Yes removes it and its database, while the .dev user's
            // database stays.
            Phone.Tap("No");
            Assert.NotNull(Stored("del.session@example.com"));

            Phone.Tap("Options");
            Phone.Tap("Delete selected account");
            Phone.Tap("Yes");
            Assert.Null(Stored("del.session@example.com"));
            Assert.False(hasData());
            Assert.Single(Directory.GetFiles(Phone.Folder, "del.session@example.com.dev.db", SearchOption.AllDirectories));
            Phone.Tap("Select user");
            Assert.DoesNotContain("choice: del.session@example.com (", Phone.Screen);
            // Closes the open user picker.
            Phone.Type("back");
        }

        [Fact]
        public void ThePreparedSessionRunsOnTheEnginesSubsystems()
        {
            Phone.Home();

            var session = App.currentSession;
            // Once signed in, the session holds the engine's native subsystems in place of
            // placeholders, and its user name matches the session details.
            Assert.IsType<NativeSalesforceSession>(session.SfSess);
            Assert.IsType<NativeConfigurationSubsystem>(session.ConfSub);
            Assert.IsType<NativeDocumentSubsystem>(session.DocSub);
            Assert.IsType<NativeSalesforceSubsystem>(session.SfSub);
            Assert.IsType<NativeImageSubsystem>(session.ImSub);
            Assert.Equal(session.sessionDetails.Username, session.SfSess.getUsername());
        }

        [Fact]
        public void LogoutMakesTheUserSignInAgain()
        {
            Phone.Home();
            var username = App.currentSession.sessionDetails.Username;
            Phone.Tap("(Button_Settings)");
            Phone.Tap("Advanced settings");
            Phone.Tap("Logout");
            Assert.Equal("(LoginPage)", Phone.Title);
            Assert.IsType<DummyUserSession>(App.currentSession);
            // Logout keeps the user stored but flags it for reauthentication and blanks its
            // refresh token; signing in again clears the flag and stores a new token.
            Assert.True(Stored(username).RequiresReauthentication);
            Assert.Equal("", Stored(username).Properties["refresh_token"]);

            Phone.Fill("Select user", PickerItem(username));
            var home = Phone.Tap(username);

            Assert.True(Phone.Title == "(HomePage)", home);
            Assert.False(Stored(username).RequiresReauthentication);
            Assert.NotEqual("", Stored(username).Properties["refresh_token"]);
        }

        [Fact]
        public void RefreshSettingsPreparesTheSessionAgain()
        {
            Phone.Home();
            // MainPage is read on the main thread before and after the refresh; a different page
            // object shows the session was prepared again.
            var before = Phone.OnMain(() => App.CurrentApp.MainPage);
            Phone.Tap("(Button_Settings)");
            var home = Phone.Tap("Refresh settings");

            Assert.True(Phone.Title == "(HomePage)", home);
            Assert.NotSame(before, Phone.OnMain(() => App.CurrentApp.MainPage));
            Assert.IsType<NativeSalesforceSubsystem>(App.currentSession.SfSub);
        }

        // The activity stops (the app sleeps), then starts again (the app resumes); returns the
        // flag the app's next launch reads to decide on auto-login.
        static bool StopAndRead()
        {
            var activity = MainActivity.ActivityContext;
            // Pause then Stop mirror the app going to sleep; the flag is read before the activity
            // restarts.
            Phone.OnMain(() => { activity.PerformPause(); activity.PerformStop(); return 0; });
            bool normalEnd = Preferences.Get(App.AppTerminationNormalBeyondLoginPage, false);
            Phone.OnMain(() => { activity.PerformRestart(); activity.PerformStart(); activity.PerformResume(); return 0; });
            // With true as the default, reading false proves the flag is stored as false after
            // resuming, not merely absent.
            Assert.False(Preferences.Get(App.AppTerminationNormalBeyondLoginPage, true));
            return normalEnd;
        }

        static string[] Pages(string output) =>
            output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith("--- (")).ToArray();

        // The program in a process of its own, started as host/ starts it, on a phone whose home
        // folder is the given one, with the lines typed in.
        static string Run(string home, params string[] lines)
        {
            var start = new ProcessStartInfo("dotnet") {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.ArgumentList.Add(typeof(Program).Assembly.Location);
            // HOME, both XDG folders and the accounts folder all point into the temporary home, so
            // the run's files stay inside it.
            start.Environment["HOME"] = home;
            start.Environment["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
            start.Environment["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
            start.Environment["STANDIN_ACCOUNTS_DIR"] = Path.Combine(home, "accounts");
            using var process = Process.Start(start);
            // Output and error are read asynchronously before any input is written, so a full pipe
            // cannot stall the program while the test waits.
            var output = process.StandardOutput.ReadToEndAsync();
            var errors = process.StandardError.ReadToEndAsync();
            foreach (var line in lines)
                process.StandardInput.WriteLine(line);
            // Closing input ends the typed lines, so the program sees end of input after the last
            // one.
            process.StandardInput.Close();
            // Waits up to 120000 ms, two minutes, for the program to exit before failing.
            Assert.True(process.WaitForExit(120000), "the program did not end:\n" + output);
            return output.Result + errors.Result;
        }
    }
}
