using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using StandIn;
using xpulsar.Util;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace xpulsar.Tests
{
    /// <summary>
    /// The program as a user meets it: started once per test run the way host/ starts it, on a
    /// phone whose home folder is a fresh temporary one, and driven by typing at the stand-in screen.
    /// </summary>
    public static class Phone
    {
        static readonly LineFeed _input = new LineFeed();
        static readonly Transcript _output = new Transcript();
        static readonly Thread _main;
        static int _mark;

        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "xpulsar-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>What the program printed from its start to its first wait for input.</summary>
        public static readonly string Startup;

        /// <summary>What the program printed since the last line typed.</summary>
        public static string Screen => _output.Since(_mark);

        [ModuleInitializer]
        internal static void UseFreshHome()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("HOME", Folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, ".local", "share"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, ".config"));
            Environment.SetEnvironmentVariable("STANDIN_ACCOUNTS_DIR", Path.Combine(Folder, "accounts"));
        }

        static Phone()
        {
            // The module initializer's first read of Folder runs this constructor, so the fresh
            // home is set here too, before the program starts.
            UseFreshHome();
            StandInConsole.In = _input;
            StandInConsole.Out = _output;
            StandInConsole.Echo = false;
            _main = new Thread(() => Program.Main()) { IsBackground = true, Name = "main" };
            _main.Start();
            Startup = WaitForInput(0);
        }

        /// <summary>Types a line and returns what the program printed until it waits for input again.</summary>
        public static string Type(string line)
        {
            _mark = _output.Length;
            _input.Add(line);
            return WaitForInput(_mark);
        }

        /// <summary>Taps the numbered item whose text starts with label (after its kind, "button: ").</summary>
        public static string Tap(string label) => Type(Number(label));

        /// <summary>Types text into the numbered item whose text starts with label.</summary>
        public static string Fill(string label, string text) => Type(Number(label) + "=" + text);

        /// <summary>The number of the item on the screen whose text starts with label.</summary>
        public static string Number(string label)
        {
            // Work the app starts after a timed wait (a search's delay) may show the item a moment
            // after the screen was printed; the screen prints the page again when it changes, and
            // after 10 s it is drawn again (a record page's toolbar may come later on a busy machine).
            var deadline = DateTime.UtcNow.AddSeconds(10);
            for (int redraws = 0; ; ) {
                var screen = Screen;
                var items = Regex.Matches(screen, @"\[(\d+)\] (?:([\w ]+): )?([^\[\r\n]*)").Cast<Match>().ToList();
                // A field holding the label as its text is not what a tap on that label means.
                var match = items.LastOrDefault(m => m.Groups[3].Value.Trim().Equals(label, StringComparison.OrdinalIgnoreCase)
                        && !new[] { "search", "entry", "editor" }.Contains(m.Groups[2].Value))
                    ?? items.LastOrDefault(m => m.Groups[3].Value.Trim().StartsWith(label, StringComparison.OrdinalIgnoreCase));
                if (match != null)
                    return match.Groups[1].Value;
                Assert.True(redraws < 10, $"no item \"{label}\" on the screen:\n{screen}");
                if (DateTime.UtcNow < deadline) {
                    Thread.Sleep(200);
                } else {
                    Type("");
                    redraws++;
                }
            }
        }

        /// <summary>The title line of the page or dialog on the screen ("--- Title ---", after the prompt when it came later).</summary>
        public static string Title => Regex.Matches(Screen.Length > 0 ? Screen : Startup, @"^(?:> )*--- (.*) ---\r?$", RegexOptions.Multiline)
            .Cast<Match>().Select(m => m.Groups[1].Value).LastOrDefault();

        /// <summary>
        /// Goes back to the home page, signing in as a new user of that name on the production
        /// server if the login page shows or another test's user is signed in.
        /// </summary>
        public static string Home(string username = "tester@example.com")
        {
            for (int i = 0; i < 10 && (Settled() != "(HomePage)" || App.currentSession?.SfSess?.getUsername() != username); i++) {
                if (Title == "(HomePage)") {
                    Tap("(Button_Settings)");
                    Tap("Switch / add user");
                } else if (Title == "(LoginPage)") {
                    // With accounts stored, a new sign-in starts from the picker's last item.
                    if (Screen.Contains("picker: Select user"))
                        Fill("Select user", "New user");
                    else
                        Tap("Sign in with Salesforce");
                    Tap("Production");
                    Type(username);
                } else if (Title.StartsWith("alert: ", StringComparison.Ordinal)) {
                    // A dialog a test left open (leaving unsaved changes, a result to confirm).
                    Type("1");
                } else {
                    Type("back");
                }
            }
            Assert.True(Title == "(HomePage)", "not on the home page:\n" + Screen);
            return Screen;
        }

        /// <summary>
        /// The title once the screen stays the same when drawn again (a page may come a moment
        /// after the screen was printed, when the app waited before pushing it).
        /// </summary>
        public static string Settled()
        {
            for (int i = 0; i < 10; i++) {
                var before = LastPage(Screen);
                if (LastPage(Type("")) == before)
                    break;
            }
            return Title;
        }

        /// <summary>The page or dialog printed last, from its title line.</summary>
        public static string LastPage(string screen = null)
        {
            screen ??= Screen;
            int start = screen.LastIndexOf("--- ", StringComparison.Ordinal);
            return start < 0 ? screen : screen.Substring(start);
        }

        /// <summary>Waits until the page printed last shows the text (work may end after the input is taken); returns that page.</summary>
        public static string Until(string text)
        {
            for (int i = 0; i < 200 && !LastPage().Contains(text); i++)
                Thread.Sleep(100);
            Assert.True(LastPage().Contains(text), $"\"{text}\" is not on the screen:\n{Screen}");
            return LastPage();
        }

        /// <summary>Waits until the page of that title is the one printed last; returns it.</summary>
        public static string Page(string title) => Until($"--- {title} ---");

        /// <summary>The number of the first item of that kind on the page shown last.</summary>
        public static string Item(string kind) => Regex.Match(LastPage(), $@"\[(\d+)\] {kind}:").Groups[1].Value;

        /// <summary>A record stored through the app's detail view model; returns its id.</summary>
        public static string NewRecord(string type, params (string Field, string Value)[] fields)
        {
            var vm = OnMain(() => new ObjectDetailPageViewModel(type, null, null, SFLayoutMode.LayoutModeCreate, fields.ToDictionary(f => f.Field, f => f.Value)));
            var saved = OnMain(() => vm.SaveSObject(true));
            Assert.True(saved.Wait(TimeSpan.FromSeconds(60)) && saved.Result);
            Assert.False(string.IsNullOrEmpty(vm.SObjectId));
            return vm.SObjectId;
        }

        /// <summary>A setting as the server would send it, in the signed-in user's settings store (null removes it).</summary>
        public static void ServerSetting(string key, string value)
        {
            var user = OnMain(() => App.currentSession.sessionDetails.Username);
            var file = Directory.GetFiles(Folder, "config-" + user + ".db", SearchOption.AllDirectories).Single();
            using var connection = new SqliteConnection("Data Source=" + file + ";Pooling=False");
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = value == null ? "DELETE FROM Settings WHERE Key = $k" : "INSERT OR REPLACE INTO Settings (Key, Value) VALUES ($k, $v)";
            command.Parameters.AddWithValue("$k", key);
            command.Parameters.AddWithValue("$v", (object)value ?? DBNull.Value);
            command.ExecuteNonQuery();
        }

        public static Dictionary<string, string>[] Query(string sql) => OnMain(() => QueryUtil.executeQuery(sql));

        /// <summary>Runs the function on the app's main thread and returns its result.</summary>
        public static T OnMain<T>(Func<T> function)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            MainLooper.Post(() => {
                try { done.SetResult(function()); } catch (Exception e) { done.SetException(e); }
            });
            return done.Task.Result;
        }

        // The program waits for input once it has printed a prompt ("> ", or a question ending in
        // a space) and printed nothing more for a while.
        static string WaitForInput(int mark)
        {
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (DateTime.UtcNow < deadline) {
                _output.WaitQuiet(TimeSpan.FromMilliseconds(700));
                var text = _output.Since(mark);
                if (text.EndsWith(" ") && _input.Waiting)
                    return text;
                if (!_main.IsAlive)
                    return text;
            }
            throw new TimeoutException("the program did not wait for input:\n" + _output.Since(mark));
        }

        sealed class LineFeed : TextReader
        {
            readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
            volatile bool _waiting;
            public bool Waiting => _waiting && _lines.Count == 0;
            public void Add(string line) => _lines.Add(line);
            public override string ReadLine()
            {
                _waiting = true;
                try { return _lines.Take(); } finally { _waiting = false; }
            }
        }

        sealed class Transcript : TextWriter
        {
            readonly StringBuilder _text = new StringBuilder();
            DateTime _last = DateTime.UtcNow;
            public override Encoding Encoding => Encoding.UTF8;
            public int Length { get { lock (_text) return _text.Length; } }
            public string Since(int mark) { lock (_text) return _text.ToString(mark, _text.Length - mark); }
            public override void Write(char value) { lock (_text) { _text.Append(value); _last = DateTime.UtcNow; } }
            public override void Write(string value) { lock (_text) { _text.Append(value); _last = DateTime.UtcNow; } }
            public void WaitQuiet(TimeSpan quiet)
            {
                while (true) {
                    DateTime last;
                    lock (_text) last = _last;
                    var left = last + quiet - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                        return;
                    Thread.Sleep(left);
                }
            }
        }
    }
}
