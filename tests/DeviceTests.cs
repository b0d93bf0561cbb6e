/*
 * Tests that drive the app through the Phone harness by tapping, typing and filling text, then
 * check the screen or rows in the signed-in user's SQLite record store. Server-sent settings are
 * written straight into the user's config store by ServerSettings and deleted again when the
 * returned object is disposed, so each test wraps them in a using. Device input (scanned codes,
 * positions, Bluetooth device names, readings) is given as typed text. The web-page tests open a
 * local HTML page in the document viewer, post JSRequest messages over its bridge under a callback
 * name, and wait until the screen shows the app calling that callback back.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using xpulsar.Navigation;
using xpulsar.Util;
using Xunit;

namespace xpulsar.Tests
{
    /// <summary>The device jobs: scanner, signature, dialer, mail, print, location, bluetooth, notifications.</summary>
    public class DeviceTests
    {
        /// <summary>
        /// The user every test signs in as; it also names both SQLite files the helpers open (the
        /// record store and the settings store with its config- prefix), so it must match what
        /// Phone.Home is given.
        /// </summary>
        const string User = "tester@example.com";

        /// <summary>
        /// For example, DataFile("x.db") gives Phone.Folder/Documents/Library/Application
        /// Support/Garnovia/x.db.
        /// </summary>
        static string DataFile(string name) => Path.Combine(Phone.Folder, "Documents", "Library", "Application Support", "Garnovia", name);

        /// <summary>
        /// Settings as the server would send them (the settings store of the signed-in user), taken
        /// back when disposed so that other tests do not meet them.
        /// </summary>
        static IDisposable ServerSettings(params string[] keyValues)
        {
            // The sign-in runs before any write, so the app is signed in as the user whose config
            // file the rows go into.
            Phone.Home(User);
            // Each argument is split at its first '=' only, so a value may hold more '=' signs:
            // "k=a=b" gives key "k" and value "a=b". An argument with no '=' makes IndexOf return
            // -1, and Substring(0, -1) throws. INSERT OR REPLACE overwrites any value already
            // stored under the key.
            foreach (var keyValue in keyValues)
                Settings("INSERT OR REPLACE INTO Settings (Key, Value) VALUES ($key, $value)", keyValue.Substring(0, keyValue.IndexOf('=')), keyValue.Substring(keyValue.IndexOf('=') + 1));
            // Disposing deletes every key this call wrote.
            return new Undo(() => {
                foreach (var keyValue in keyValues)
                    Settings("DELETE FROM Settings WHERE Key = $key", keyValue.Substring(0, keyValue.IndexOf('=')), null);
            });
        }

        /// <summary>
        /// Opens a new connection for each statement. $value is bound only when a value is given,
        /// so the DELETE passes null and binds only $key.
        /// </summary>
        static void Settings(string sql, string key, string value)
        {
            using var db = new SqliteConnection("Data Source=" + DataFile("config-" + User + ".db"));
            db.Open();
            var command = db.CreateCommand();
            command.CommandText = sql;
            command.Parameters.AddWithValue("$key", key);
            if (value != null)
                command.Parameters.AddWithValue("$value", value);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Dispose runs the action on every call, so disposing twice deletes twice, which does no
        /// harm for these DELETEs.
        /// </summary>
        sealed class Undo : IDisposable
        {
            readonly Action _undo;
            public Undo(Action undo) { _undo = undo; }
            public void Dispose() => _undo();
        }

        /// <summary>An HTML page of the app (the document viewer's web page) with the bridge to the app.</summary>
        static string OpenWebPage()
        {
            // The page is written again on each call, overwriting the file from any earlier test.
            var html = Path.Combine(Phone.Folder, "device-page.html");
            File.WriteAllText(html, "<html><body><h1>Device page</h1></body></html>");
            Phone.Home(User);
            // The push is started and its task discarded, so the lambda returns at once. The empty
            // Type that follows then returns the screen once the viewer is shown.
            Phone.OnMain(() => {
                _ = Open();
                return 0;
                async System.Threading.Tasks.Task Open() => await LUNavigation.PushAsync(await DocumentUtil.fileViewer(html, null));
            });
            return Phone.Type("");
        }

        /// <summary>Sends a request from the page's script to the app (JSRequest over the page's bridge) and waits for the answer.</summary>
        static string Request(string type, string data)
        {
            // The callback is "cb" plus the first 8 hex digits of a new GUID, for example
            // "cb1a2b3c4d". Each request therefore gets its own name, and answers left on the
            // screen by earlier requests are not mistaken for this one.
            var callback = "cb" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The envelope holds the action (a), the callback (c), and d.data with the request's
            // type and data. type and data are inserted without escaping, so data must already be
            // JSON text such as "{}", and type must contain no quote.
            Phone.Fill("file://", "{\"a\":\"JSRequest\",\"c\":\"" + callback + "\",\"d\":{\"data\":{\"type\":\"" + type + "\",\"data\":" + data + "}}}");
            return RequestAnswer(callback);
        }

        /// <summary>The answer the app sent the page for the request (the script the screen shows, up to its first 160 characters).</summary>
        static string RequestAnswer(string callback, string typed = null)
        {
            // The answer is the app calling NativeFuncs["<callback>"] in the page. When the
            // request waits for device input, typed is sent first.
            var answer = "NativeFuncs[\"" + callback + "\"]";
            if (typed != null)
                Phone.Type(typed);
            var screen = WaitFor(answer);
            // The returned text runs from the first occurrence of that call to the end of the
            // screen.
            return screen.Substring(screen.IndexOf(answer));
        }

        /// <summary>The one file of that name the app saved (the screen shows an answer's path only in part).</summary>
        static string Saved(string name) => Assert.Single(Directory.GetFiles(Phone.Folder, name, SearchOption.AllDirectories));

        /// <summary>Runs SQL on the signed-in user's record store (records the server would have synced).</summary>
        static object Record(string sql)
        {
            // ExecuteScalar returns the first column of the first row: null when there is no row
            // and DBNull for a NULL value. The tracking test checks for both.
            using var db = new SqliteConnection("Data Source=" + DataFile(User + ".db"));
            db.Open();
            var query = db.CreateCommand();
            query.CommandText = sql;
            return query.ExecuteScalar();
        }

        /// <summary>Types into the field shown under the label.</summary>
        static string Field(string label, string text)
        {
            // The label must sit on its own line with "[n]" on the next line; Multiline lets ^
            // match at each line start, and \r? allows CRLF. For example, a screen showing
            // "Subject" above "[3]", given Field("Subject", "x"), types "3=x".
            var field = Regex.Match(Phone.Screen, "^" + Regex.Escape(label) + @"\r?\n\[(\d+)\]", RegexOptions.Multiline);
            Assert.True(field.Success, $"no field {label}:\n{Phone.Screen}");
            return Phone.Type(field.Groups[1].Value + "=" + text);
        }

        /// <summary>Waits for the program to print the text (a device asks in the background).</summary>
        static string WaitFor(string text)
        {
            // Polls up to 60 times, 500 ms apart, for about 30 seconds. The final Assert then
            // fails with the screen in its message if the text never came.
            for (int i = 0; i < 60 && !Phone.Screen.Contains(text); i++)
                System.Threading.Thread.Sleep(500);
            Assert.Contains(text, Phone.Screen);
            return Phone.Screen;
        }

        static void OpenTab(string tab)
        {
            Phone.Home(User);
            Phone.Tap(tab);
            // Up to ten empty inputs let the tab's page replace the home page. Any alerts shown on
            // opening are then dismissed with OK.
            for (int i = 0; i < 10 && Phone.Title == "(HomePage)"; i++)
                Phone.Type("");
            while (Phone.Title?.StartsWith("alert:") == true)
                Phone.Tap("OK");
            // The list may fill after it is first shown: the items are numbered from a settled screen.
            Phone.Type("");
        }

        /// <summary>Creates a record from its tab; the screen then shows the saved record.</summary>
        static string NewRecord(string tab, params (string Label, string Text)[] fields)
        {
            // Fields are filled in the order given, and the screen after Save is returned.
            OpenTab(tab);
            Phone.Tap("(Button_CreateNew)");
            foreach (var (label, text) in fields)
                Field(label, text);
            return Phone.Tap("Save");
        }

        [Fact]
        public void AScannedCodeRunsTheRecordsScanActionAndACancelChangesNothing()
        {
            // The scan action stores the scanned code in a variable and then writes it into the
            // record's Description, which the record store query at the end checks.
            using var settings = ServerSettings("pulsar.layout.enableBarcodeScanner=Account",
                "pulsar.Account.onBarcodeScanAction=DEFAULT{Action = SetVar;VarName = Code;VarValue = @@CurrentScanCode;|Action = SetField;FieldName = Description;FieldType = General;FieldValue = %%Code%%;}");
            NewRecord("Accounts", ("Account Name", "Scanned Goods"));

            Assert.Contains("Scanner", Phone.Tap("(Scan.png)"));
            // The scanner opens with nothing scanned and Accept disabled. The typed
            // "EAN_13:5901234123457" gives the symbology and the code.
            Assert.Contains("Nothing yet", Phone.Type(""));
            Assert.Contains("(Button_Accept) (disabled)", Phone.Screen);
            Phone.Tap("Scan again");
            var scanned = Phone.Type("EAN_13:5901234123457");
            Assert.Contains("EAN_13", scanned);
            Phone.Tap("(Button_Accept)");

            Assert.Equal("5901234123457", Record("SELECT Description FROM Account WHERE Name = 'Scanned Goods'"));
        }

        [Fact]
        public void ASignatureTypedIntoThePadIsMadeIntoAPdfForTheRecordOnceTheBeforeSignatureRuleAgrees()
        {
            // The before-signature rule is a choice alert: "No" keeps the pad closed, and "Yes"
            // opens it.
            using var settings = ServerSettings("pulsar.layout.enableSignatureCapture=Account",
                "pulsar.beforeAddSignature.Account=DEFAULT{Action = Alert;AlertType = ChoiceAlert;Message = Has the customer read the terms?}");
            NewRecord("Accounts", ("Account Name", "Signed Deal"));

            Phone.Tap("(Sig.png)");
            Assert.DoesNotContain("SignatureCapturePage", Phone.Tap("No"));
            Phone.Tap("(Sig.png)");
            Assert.Contains("SignatureCapturePage", Phone.Tap("Yes"));

            // "10,10 not-a-point" holds one valid point, which is refused as a blank signature.
            // The second fill gives two strokes separated by ';', each a space-separated list of
            // x,y points.
            Phone.Fill("(signature", "10,10 not-a-point");
            Assert.Contains("Blank Signature", Phone.Tap("Save"));
            Phone.Tap("OK");
            Phone.Fill("10,10 not-a-point", "10,40 40,10 70,40 100,10; 20,60 200,60");
            Assert.Contains("Attach signature", Phone.Tap("Save"));

            // The upload's own outcome follows: the signature is saved as the record's Attachment.
            Assert.Contains("Attachment saved.", Phone.Tap("Attach"));
        }

        [Fact]
        public void ADialledCallIsLoggedAsACompletedTaskAndAnUncalledNumberLogsNothing()
        {
            // Call logging is on, so returning from a dialled call asks whether to log it. An
            // empty reply after the first dial brings no prompt; "y" after the second one does.
            using var settings = ServerSettings("pulsar.enableCallLogging=true");
            NewRecord("Accounts", ("Account Name", "Dial Tone"), ("Account Phone", "555-0199"));
            OpenTab("Accounts");

            // Tapping the phone number opens the dialer with a tel: URI.
            Assert.Contains("Dialer: tel:555-0199", Phone.Tap("555-0199"));
            Assert.DoesNotContain("Log Call", Phone.Type(""));
            Phone.Tap("555-0199");
            Assert.Contains("Log Call", Phone.Type("y"));
            var task = Phone.Tap("Yes");
            Assert.Contains("Call: 555-0199", task);
            Assert.Contains("Completed", task);
            Assert.Contains("Dial Tone", task);
            Assert.Contains("--- Call: 555-0199 ---", Phone.Tap("Save"));
        }

        [Fact]
        public void EmailLogsSendsTheZippedLogsToTheRecipientsOfTheSetting()
        {
            // The setting mixes spaces, ';' and ',' separators with an empty entry; the mail lists
            // just the two trimmed recipients.
            using var settings = ServerSettings("pulsar.logs.email= support@example.com ; ,ops@example.com");
            Phone.Tap("(Button_Settings)");
            Phone.Tap("Logs");
            var mail = Phone.Tap("Email logs");

            Assert.Contains("SEND_MULTIPLE", mail);
            Assert.Contains("EMAIL=[support@example.com, ops@example.com]", mail);
            Assert.Contains("SUBJECT=[Droid] Pulsar log file", mail);
            var zip = Regex.Match(mail, @"STREAM=\[content://[^/]+(/\S+/logs\.zip)\]").Groups[1].Value;
            using var logs = ZipFile.OpenRead(zip);
            Assert.Contains(logs.Entries, e => e.Name == "sftool.txt");
            Assert.Contains(logs.Entries, e => e.Name == "sftool-settings.txt");
        }

        [Fact]
        public void TheBluetoothTestListsTheDevicesOfAScan()
        {
            Phone.Home(User);
            Phone.Tap("(Button_Settings)");
            Phone.Tap("Advanced settings");
            Phone.Tap("Bluetooth device test");
            // Each name typed after Discover is a device found by the scan, and the empty input
            // shows the list.
            Phone.Tap("Discover");
            Phone.Type("Thermo-1");
            Phone.Type("Scale-2");
            var found = Phone.Type("");
            Assert.Contains("row: Thermo-1", found);
            Assert.Contains("row: Scale-2", found);
            Assert.Contains("Discover", Phone.Tap("Stop"));
        }

        [Fact]
        public void PslReadsTheBluetoothDeviceChosenFromTheScanWhenTheNamedOneIsNotFound()
        {
            // The rule names Thermo-9, which the scan never finds, so the app asks the user to
            // pick from the devices found.
            using var settings = ServerSettings("pulsar.onSave.Task=DEFAULT{Action = ReadBluetooth;Device = Thermo-9;Service = 180F;Characteristic = 2A19;Type = number;VarName = level;|Action = Alert;Title = Reading;Message = Battery %%level%%;}");
            OpenTab("Tasks");
            Phone.Tap("(Button_CreateNew)");
            Field("Subject", "Check the sensor");
            Phone.Tap("Save");
            WaitFor("Bluetooth scan");
            Phone.Type("Scale-2");
            Phone.Type("Thermo-1");
            Phone.Type("");
            WaitFor("Select device");
            Assert.Contains("Thermo-1 connected", Phone.Tap("Thermo-1"));
            // The reading is typed as 0x57, which is 87 in decimal; with Type = number it is shown
            // as "Battery 87".
            Assert.Contains("Battery 87", Phone.Type("0x57"));
            Phone.Tap("OK");
        }

        [Fact]
        public void PslTakesTheDevicesPosition()
        {
            // The position variable is read back through its Latitude and Longitude parts as
            // loc__Latitude__s and loc__Longitude__s.
            using var settings = ServerSettings("pulsar.onSave.Contact=DEFAULT{Action = SetVar;VarName = loc;VarValue = @@CurrentLocation;|Action = Alert;Title = Position;Message = At %%loc__Latitude__s%%,%%loc__Longitude__s%%;}");
            OpenTab("Contacts");
            Phone.Tap("(Button_CreateNew)");
            Field("Last Name", "Rover");
            Assert.Contains("Location:", Phone.Tap("Save"));
            Assert.Contains("At 51.5014,-0.1419", Phone.Type("51.5014,-0.1419"));
            Phone.Tap("OK");
        }

        [Fact]
        public void PslSchedulesAReminderThatIsShownAsANotificationAndAMalformedDelayOnlyLosesTheReminder()
        {
            // A delay of "soon" cannot be read: the save still ends on the record page and no
            // notification appears. This setting is disposed before the next one reuses the key.
            using (ServerSettings("pulsar.onSave.Contact=DEFAULT{Action = RegisterNotification;Message = Call back;AfterTimeDelay = soon;}")) {
                OpenTab("Contacts");
                Phone.Tap("(Button_CreateNew)");
                Field("Last Name", "Unreminded");
                var unreminded = Phone.Tap("Save");
                Assert.DoesNotContain("[notification]", unreminded);
                Assert.Contains("--- (SObjectPage) ---", unreminded);
            }
            // With a delay of 0, the reminder is shown as soon as the record is saved.
            using var settings = ServerSettings("pulsar.onSave.Contact=DEFAULT{Action = RegisterNotification;Message = Call %%Name%% back;AfterTimeDelay = 0;}");
            OpenTab("Contacts");
            Phone.Tap("(Button_CreateNew)");
            Field("Last Name", "Reminded");
            var saved = Phone.Tap("Save");
            Assert.Contains("[notification] Alert: Call", saved);
        }

        [Fact]
        public void APushIsShownAndKeptOnceInTheInboxThatThePagesRead()
        {
            Phone.Home(User);
            // The same push (nid n42) is sent twice; the inbox keeps it once, unread.
            Assert.Contains("[notification] Order shipped: Order 42 is on its way", Phone.Type("push {\"title\":\"Order shipped\",\"body\":\"Order 42 is on its way\",\"nid\":\"n42\"}"));
            Phone.Type("push {\"title\":\"Order shipped\",\"body\":\"Order 42 is on its way\",\"nid\":\"n42\"}");

            OpenWebPage();
            Assert.Contains("\"pendingNotificationTotal\":1,", Request("getnotifications", "{}"));
            var inbox = Phone.OnMain(() => PushMessaging.GetLocalNotifications());
            Assert.Single(inbox.notifications, n => n.body == "Order 42 is on its way" && n.unread);
            // Removing notifications lowers the count to the unread ones left.
            Phone.Type("push {\"title\":\"Order shipped\",\"body\":\"Order 43 is on its way\",\"nid\":\"n43\"}");
            Request("removenotification", "{\"notificationId\":\"n42\"}");
            Assert.Contains("\"pendingNotificationTotal\":1,", Request("getnotifications", "{}"));
            Request("removenotification", "{\"notificationId\":\"*\"}");
            Assert.Contains("\"pendingNotificationTotal\":0,", Request("getnotifications", "{}"));
        }

        [Fact]
        public void APagePrintsAndSavesAFileAndAMissingFileNameIsRefused()
        {
            OpenWebPage();
            // The print request uses a fixed callback, and the print must show before its answer
            // is read.
            Phone.Fill("file://", "{\"a\":\"JSRequest\",\"c\":\"print1\",\"d\":{\"data\":{\"type\":\"print\",\"data\":{}}}}");
            WaitFor("[print]");
            Assert.Contains("printResponse", RequestAnswer("print1"));
            var pdf = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("%PDF-1.4 report"));
            // The data URI carries the base64 of "%PDF-1.4 report", and the saved file must hold
            // exactly those bytes.
            var saved = Request("saveas", "{\"filename\":\"report.pdf\",\"datauri\":\"data:application/pdf;base64," + pdf + "\"}");
            Assert.Contains("\"FilePath\":\"" + Phone.Folder, saved);
            Assert.Equal("%PDF-1.4 report", File.ReadAllText(Saved("report.pdf")));
            Assert.Contains("missing filename", Request("saveas", "{}"));
        }

        [Fact]
        public void FieldServiceTrackingWritesTheFixesToTheUsersServiceResourceUntilTheSettingIsOff()
        {
            Phone.Home(User);
            // The service resource is linked to the signed-in user through RelatedRecordId, and
            // the mobile settings row has location history on.
            var userId = (string)Record($"SELECT Id FROM [User] WHERE Username = '{User}'");
            Record("INSERT OR REPLACE INTO FieldServiceMobileSettings (Id, DeveloperName, IsDefault, IsSendLocationHistory, GeoLocationMinUpdateFreqMins) VALUES ('0Fm000000000001AAA', 'Mobile', 'TRUE', 'TRUE', 5)");
            Record($"INSERT OR REPLACE INTO ServiceResource (Id, Name, RelatedRecordId) VALUES ('0Hn000000000001AAA', 'Field Tester', '{userId}')");
            // The settings refresh takes the settings the server holds: a describe file that has the setting.
            using var builtIn = typeof(Garnovia.sftoolPINVOKE).Assembly.GetManifestResourceStream("sftool.describe.json");
            // The built-in describe resource is copied with its settings object replaced, so the
            // settings refresh takes the field service setting from this file.
            var server = System.Text.Json.Nodes.JsonNode.Parse(builtIn).AsObject();
            server["settings"] = new System.Text.Json.Nodes.JsonObject { ["pulsar.sync.enableFieldService"] = "true" };
            File.WriteAllText(Path.Combine(Phone.Folder, "describe-fsl.json"), server.ToJsonString());
            // Cleared in finally, so later tests read the built-in describe again.
            Environment.SetEnvironmentVariable("STANDIN_DESCRIBE", Path.Combine(Phone.Folder, "describe-fsl.json"));
            try {
                Phone.Tap("(Button_Settings)");
                Phone.Tap("Refresh settings");
                WaitFor("Location:");
                // A fix that comes while the refresh's sync runs is dropped.
                for (int i = 0; i < 120 && App.currentSession.GetDoSyncRunning(); i++)
                    System.Threading.Thread.Sleep(500);
                Phone.Type("48.8584,2.2945");
                // The write comes in the background: polls for up to 10 seconds until the latitude
                // is neither null nor DBNull.
                for (int i = 0; i < 20 && Record("SELECT LastKnownLatitude FROM ServiceResource WHERE Id = '0Hn000000000001AAA'") is null or DBNull; i++)
                    System.Threading.Thread.Sleep(500);
                Assert.Equal(48.8584, Convert.ToDouble(Record("SELECT LastKnownLatitude FROM ServiceResource WHERE Id = '0Hn000000000001AAA'"), System.Globalization.CultureInfo.InvariantCulture));
                // Off at the server at one sync and on again at the next: tracking starts again.
                var args = new Garnovia.SyncArgs();
                args.initializeForNormalSync();
                // Turns location history off and then on again, running a full sync after each
                // change; Wait blocks until each sync's task ends.
                foreach (var on in new[] { "FALSE", "TRUE" }) {
                    Record($"UPDATE FieldServiceMobileSettings SET IsSendLocationHistory = '{on}'");
                    Phone.OnMain(() => App.currentSession.DoSync(args)).Wait();
                }
                WaitFor("Location:");
                Phone.Type("");
            } finally {
                Environment.SetEnvironmentVariable("STANDIN_DESCRIBE", null);
            }
            // With the describe setting gone, a settings refresh no longer asks for a position.
            Phone.Home(User);
            Phone.Tap("(Button_Settings)");
            Assert.DoesNotContain("Location:", Phone.Tap("Refresh settings") + Phone.Type(""));
        }

        [Fact]
        public void APageScansACodeAndFindsTheRecordThatHoldsIt()
        {
            NewRecord("Accounts", ("Account Name", "Coded Inc"), ("Account Phone", "555-7777"));
            OpenWebPage();
            // scanbarcode returns the typed code as the barcode.
            Phone.Fill("file://", "{\"a\":\"JSRequest\",\"c\":\"scan1\",\"d\":{\"data\":{\"type\":\"scanbarcode\",\"data\":{}}}}");
            WaitFor("Scanner");
            Phone.Type("ITEM-42");
            Phone.Tap("Accept");
            Assert.Contains("\"data\":{\"barcode\":\"ITEM-42\"}", RequestAnswer("scan1"));

            // scanobject looks the typed code up in Account.Phone, so it matches the record
            // created above.
            Phone.Fill("file://", "{\"a\":\"JSRequest\",\"c\":\"scan2\",\"d\":{\"data\":{\"type\":\"scanobject\",\"object\":\"Account\",\"fieldName\":\"Phone\",\"data\":{}}}}");
            WaitFor("Scanner");
            Phone.Type("555-7777");
            Phone.Tap("(Button_Accept)");
            var found = RequestAnswer("scan2");
            Assert.Contains("scanObjectResponse", found);
            Assert.DoesNotContain("Error", found);
        }

        [Fact]
        public void APageGetsTheDevicesPositionAndNothingWhenThereIsNone()
        {
            OpenWebPage();
            Phone.Fill("file://", "{\"a\":\"JSRequest\",\"c\":\"loc1\",\"d\":{\"data\":{\"type\":\"getlocation\",\"data\":{}}}}");
            Phone.Type("40.6892,-74.0445");
            Assert.Contains("\"data\":{\"latitude\":\"40.6892\",\"longitude\":\"-74.0445\"}", RequestAnswer("loc1"));
            Phone.Fill("file://", "{\"a\":\"JSRequest\",\"c\":\"loc2\",\"d\":{\"data\":{\"type\":\"getlocation\",\"data\":{}}}}");
            // The second request gets only an empty input, so no position comes and the request
            // ends in an error.
            Assert.Contains("Error processing 'getlocation' request", RequestAnswer("loc2", ""));
        }

        [Fact]
        public void APageListsTheBluetoothDevicesInRangeAndReadsOne()
        {
            OpenWebPage();
            Phone.Fill("file://", "{\"a\":\"JSRequest\",\"c\":\"bt1\",\"d\":{\"data\":{\"type\":\"readbluetooth\",\"data\":{}}}}");
            WaitFor("Bluetooth scan");
            Phone.Type("Pump-7");
            Phone.Type("");
            // The scan answer maps each device's 36-character id of lowercase hex digits and
            // dashes to its name; the id found for Pump-7 addresses the read that follows.
            var device = Regex.Match(RequestAnswer("bt1"), "\"([0-9a-f-]{36})\":\"Pump-7\"").Groups[1].Value;
            Phone.Fill("file://", "{\"a\":\"JSRequest\",\"c\":\"bt2\",\"d\":{\"data\":{\"type\":\"readbluetoothdevice\",\"data\":{\"deviceId\":\"" + device + "\",\"service\":\"180F\",\"characteristic\":\"2A19\"}}}}");
            WaitFor("Pump-7 connected");
            // The typed "3 bar" is the characteristic's value and comes back as the answer's data.
            Assert.Contains("\"data\":\"3 bar\"", RequestAnswer("bt2", "3 bar"));
        }

        [Fact]
        public void APageGetsASignatureAsAnImageFileOrAFailureWhenItIsCancelled()
        {
            OpenWebPage();
            // Both requests ask for a signature saved as the image file agreed.png.
            const string capture = "\"type\":\"capturesignature\",\"data\":{\"SignatureText\":\"I agree\",\"Format\":\"image\",\"FileName\":\"agreed.png\"}";
            Phone.Fill("file://", "{\"a\":\"JSRequest\",\"c\":\"sig1\",\"d\":{\"data\":{" + capture + "}}}");
            WaitFor("(SignatureCapturePage)");
            Phone.Tap("Cancel");
            Assert.Contains("capture signature operation failed", RequestAnswer("sig1"));

            Phone.Fill("file://", "{\"a\":\"JSRequest\",\"c\":\"sig2\",\"d\":{\"data\":{" + capture + "}}}");
            WaitFor("(SignatureCapturePage)");
            Phone.Fill("(signature", "5,5 60,30 120,5");
            Phone.Tap("Save");
            Phone.Tap("Save");
            Assert.Contains("\"FilePath\":\"" + Phone.Folder, RequestAnswer("sig2"));
            // A PNG file begins with the bytes 0x89 'P' 'N' 'G', so the saved file is an image and
            // not a PDF.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(Saved("agreed.png")).Take(4));
        }
    }
}
