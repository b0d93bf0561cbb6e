/*
 * Drives the app end to end through Phone: each test signs in at home, makes records and files
 * through the app's own code, then taps, types and reads the printed screen to check the result.
 * HTML documents are found and installed from the content library, and their script bridge is
 * exercised by typing a JSON message into the page's web item and waiting for the reply text. The
 * suffix U keeps each run's names apart, and _callback numbers every bridge message. OpenHtml must
 * run before Send or Bridge, since those type into the web item it leaves on screen. Tests that
 * change shared state (the home app handler, the describe file) undo it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Garnovia;
using xpulsar.Util;
using Xunit;
using static xpulsar.Tests.Phone;

namespace xpulsar.Tests
{
    /// <summary>
    /// Documents and files: a record's files, the content library, an HTML document and its script
    /// bridge (typed on the web view as the page's Xamarin.call message), the in-app web page, the
    /// HTML home app and dispatch to it.
    /// </summary>
    public class DocumentTests
    {
        /// <summary>
        /// Six hex characters from a new GUID, fixed for the whole run and added to every name,
        /// title and file name, so queries such as LIKE 'Br_{U}' match only this run's records.
        /// </summary>
        static readonly string U = Guid.NewGuid().ToString("N").Substring(0, 6);
        /// <summary>
        /// Raised by Send before each message, giving callback names cb1, cb2 and so on; it is
        /// static, so the count carries across tests.
        /// </summary>
        static int _callback;

        [Fact]
        public void FilesPickedOnAnAccountAreSavedListedAndOpen()
        {
            Phone.Home();
            var id = NewAccount("Att" + U);
            var one = Path.Combine(Phone.Folder, $"one{U}.txt");
            var two = Path.Combine(Phone.Folder, $"two{U}.html");
            File.WriteAllText(one, "plain one");
            File.WriteAllText(two, $"<html><body><p>Two{U}</p></body></html>");
            // Runs on the app's main thread through OnMain, which posts to the main looper and
            // waits for the result.
            Phone.OnMain(() => ViewUtil.PushDetailPageForObject(id, "Account"));
            Until("tap: Related");
            Phone.Tap("Related");
            // The count of 0 shows that the new account starts with no files.
            Tap("Files (0)");
            Tap("(Button_CreateNew)");
            Tap("Choose files from device");
            // Each typed path picks one file, and the empty line after the second ends the choice.
            Phone.Type(one);
            Phone.Type(two);
            Phone.Type("");
            Tap("Save all");
            Until("All attachments saved.");
            Phone.Tap("OK");
            Until($"row: one{U}");
            Tap($"two{U}");
            Assert.Contains($"<p>Two{U}</p>", Until($"two{U}.html"));
            // The query finds two documents because NewFile-style titles drop the extension, so
            // "one{U}.txt" is stored under the title "one{U}".
            Assert.Equal(2, Query($"SELECT Id FROM [ContentDocument] WHERE Title IN ('one{U}', 'two{U}')").Length);
        }

        [Fact]
        public void TheContentLibrarySearchesInstallsOpensAndSendsFiles()
        {
            Phone.Home();
            var parent = NewAccount("Lib" + U);
            NewFile(parent, $"Lib{U}A.txt", "text a");
            NewFile(parent, $"Lib{U}B.txt", "text b");
            // This contact's email is where the selected files are sent at the end.
            NewRecord("Contact", ("LastName", "Mail" + U), ("Email", $"m{U}@example.com"));
            Library($"Lib{U}A");
            // Searching for the A name must leave B out of the results.
            Assert.DoesNotContain($"Lib{U}B", Phone.Screen);
            // Downloading comes before Open, so the file is on the device when Open runs.
            Phone.Tap("Download update");
            Tap("Open");
            Assert.Contains("text a", Until("(PlatformWebPage)"));
            Library("Lib" + U);
            Until($"Checkbox_Select:Lib{U}B.txt");
            Phone.Type(Item("picker") + "=Send files");
            Phone.Tap($"(Checkbox_Select:Lib{U}B.txt)");
            Phone.Tap("(Button_MultiApply)");
            // Only A has been downloaded, so applying Send files with just B selected ends in this
            // message.
            Until("No downloaded documents selected");
            Phone.Tap("OK");
            Tap($"(Checkbox_Select:Lib{U}A.txt)");
            Phone.Tap("(Button_MultiApply)");
            Phone.Tap("Contact");
            Phone.Type(Item("search") + "=Mail" + U);
            Tap($"Mail{U} |");
            Phone.Tap("Send");
            // The send shows as a SEND_MULTIPLE request addressed to the contact's email.
            Assert.Contains($"EMAIL=[m{U}@example.com]", Until("SEND_MULTIPLE"));
        }

        [Fact]
        public void AnHtmlDocumentsScriptReadsAndChangesRecordsThroughTheBridge()
        {
            OpenHtml("Bridge" + U);
            Bridge("{\"type\":\"appversion\"}", "appversionResponse");
            // Reply takes the first string "data" value on the screen, which here is the new
            // record's id.
            var id = Reply(Bridge($"{{\"type\":\"create\",\"object\":\"Account\",\"data\":{{\"Name\":\"BrA{U}\"}}}}", "createResponse"));
            Bridge($"{{\"type\":\"create\",\"object\":\"Account\",\"data\":{{\"Name\":\"BrB{U}\"}}}}", "createResponse");
            Bridge($"{{\"type\":\"update\",\"object\":\"Account\",\"data\":{{\"Id\":\"{id}\",\"Phone\":\"5550111\"}}}}", "updateResponse");
            Bridge($"{{\"type\":\"updatequery\",\"data\":{{\"query\":\"UPDATE Account SET Phone = '5550122' WHERE Name = 'BrB{U}'\"}}}}", "updateQueryResponse");
            // The pattern 'Br_{U}' matches both BrA and BrB, because '_' stands for one character.
            // ORDER BY Name puts A's 5550111 before B's 5550122.
            Assert.Contains("\"data\":[{\"Phone\":\"5550111\"},{\"Phone\":\"5550122\"}]",
                Bridge($"{{\"type\":\"select\",\"object\":\"Account\",\"data\":{{\"query\":\"SELECT Phone FROM Account WHERE Name LIKE 'Br_{U}' ORDER BY Name\"}}}}", "selectResponse"));
            Bridge($"{{\"type\":\"delete\",\"object\":\"Account\",\"data\":{{\"Id\":\"{id}\"}}}}", "deleteResponse");
            Assert.Empty(Query($"SELECT Id FROM [Account] WHERE Name = 'BrA{U}'"));
            // The schema comes back as a JSON string inside the reply, so its quotes show escaped
            // on the screen.
            Assert.Contains("\"name\\\":\\\"Contact\\\"", Bridge("{\"type\":\"getsobjectschema\",\"object\":\"Contact\"}", "sobjectschemaResponse"));
            Bridge("{\"type\":\"syncdata\",\"data\":{}}", "syncDataFinished");
            var doc = NewFile(NewAccount("BrC" + U), $"BrC{U}.txt", "gone");
            Bridge($"{{\"type\":\"deletesffile\",\"data\":{{\"documentIdList\":[\"{doc}\"]}}}}", "deleteSFFileResponse");
            Assert.Empty(Query($"SELECT Id FROM [ContentDocument] WHERE Id = '{doc}'"));
            var path = Path.Combine(Phone.Folder, $"up{U}.txt");
            File.WriteAllText(path, "uploaded");
            Bridge($"{{\"type\":\"createattachmentfromfilepath\",\"data\":{{\"ParentId\":\"{NewAccount("BrD" + U)}\",\"FilePath\":\"{path}\",\"Name\":\"up{U}.txt\",\"ContentType\":\"text/csv\"}}}}", "createAttachmentResponse");
            Assert.Equal("text/csv", Query($"SELECT ContentType FROM [Attachment] WHERE Name = 'up{U}.txt'").Single()["ContentType"]);

            // A callout: an empty answer with no content type succeeds, and a lower-case content type header is the body's only one.
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            // Binding to port 0 gets a free loopback port, which is released again so that the
            // HttpListener can take the same URL.
            free.Start();
            var url = $"http://localhost:{((System.Net.IPEndPoint)free.LocalEndpoint).Port}/";
            free.Stop();
            using var server = new System.Net.HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            // Serves exactly two requests, in order. The first gets 204 with no body and no
            // content type; the second gets its own request Content-Type back as the body.
            var served = System.Threading.Tasks.Task.Run(() => {
                var empty = server.GetContext();
                empty.Response.StatusCode = 204;
                empty.Response.Close();
                var typed = server.GetContext();
                typed.Response.ContentType = "text/plain";
                typed.Response.Close(Encoding.UTF8.GetBytes(typed.Request.ContentType), false);
            });
            // A GET with no options gets the 204 answer, reported as NoContent with an empty body.
            Assert.Contains("\"status\":\"NoContent\",\"body\":\"\"", Bridge($"{{\"type\":\"callout\",\"data\":{{\"resource\":\"{url}\"}}}}", "calloutResponse"));
            // The body echoed back is exactly "application/json", which shows that the lower-case
            // header became the request's one content type.
            Assert.Contains("\"body\":\"application/json\"", Bridge($"{{\"type\":\"callout\",\"data\":{{\"resource\":\"{url}\",\"options\":{{\"method\":\"POST\",\"body\":\"{{}}\"," +
                "\"headers\":{\"content-type\":\"application/json\"}}}}", "calloutResponse"));
            // Waiting makes sure both requests were served, and it rethrows any failure from the
            // server task.
            served.Wait();
        }

        [Fact]
        public void AnHtmlDocumentsScriptFindsTheFieldServiceTemplateAndRunsAFlowByItsId()
        {
            OpenHtml("Fsl" + U);
            var id = NewAccount("FslP" + U);
            // The flows reply maps each flow name to its id.
            Assert.Contains("\"New_Phone\":\"300000000000002AAA\"", Bridge("{\"type\":\"getfslflows\"}", "fslFlowsResponse"));
            Assert.Contains("\\\"id\\\":\\\"0SL000000000001AAA\\\"", Bridge("{\"type\":\"getfsltemplate\",\"data\":{\"TemplateName\":\"Visit_Report\"}}", "fslTemplateResponse"));
            // Send is used rather than Bridge, because the flow opens a page instead of giving a
            // reply to wait for.
            Send($"{{\"type\":\"executefslflow\",\"data\":{{\"FlowId\":\"300000000000002AAA\",\"Id\":\"{id}\"}}}}");
            Until("Step 1 - New Phone");
            Phone.Type(Item("entry") + "=5550181");
            Phone.Tap("Next");
            Tap("Done");
            Assert.Equal("5550181", Query($"SELECT Phone FROM [Account] WHERE Id = '{id}'").Single()["Phone"]);
        }

        [Fact]
        public void AnHtmlAppBundleOpensFromTheLibraryAtItsIndexWithTheBridge()
        {
            Phone.Home();
            var zip = new MemoryStream();
            // The memory stream is left open (true) so it can still be read. The archive must be
            // disposed before ToArray, or the zip is not complete.
            using (var archive = new System.IO.Compression.ZipArchive(zip, System.IO.Compression.ZipArchiveMode.Create, true)) {
                using (var index = new StreamWriter(archive.CreateEntry("index.html").Open()))
                    index.Write($"<html><body><p>Bundle{U}</p></body></html>");
            }
            // text is null, so NewFile uploads the zip bytes instead.
            var doc = NewFile(NewAccount("Zip" + U), $"Zip{U}.pulsarapp", null, zip.ToArray());
            Library("Zip" + U);
            Phone.Tap("Download update");
            Tap("Open");
            // The page is loaded from a file named after the document id, with the bundle's
            // index.html content.
            Assert.Contains($"{doc}.html? <html><body><p>Bundle{U}</p>", Until("--- (PlatformWebPage) ---"));
            Bridge("{\"type\":\"appversion\"}", "appversionResponse");
        }

        [Fact]
        public void TheBridgeAnswersUnknownTypesMissingValuesAndFailedCreatesWithAnError()
        {
            OpenHtml("Err" + U);
            // Each failure comes back as a reply whose type is "error", carrying the message.
            Assert.Contains("invalid request type 'nosuchtype'", Bridge("{\"type\":\"nosuchtype\"}", "\"type\":\"error\""));
            Assert.Contains("missing folder parameter", Bridge("{\"type\":\"getfilelist\",\"data\":{}}", "\"type\":\"error\""));
            Bridge("{\"type\":\"displayurl\",\"data\":{}}", "No url provided");
            // Name is required and missing, so the app shows an alert and then the edit page
            // instead of replying at once.
            Send("{\"type\":\"create\",\"object\":\"Account\",\"data\":{\"Phone\":\"5550133\"}}");
            Until("Please fill in the required fields (Account Name)");
            Phone.Tap("OK");
            Until("--- (SObjectEditPage) ---");
            Phone.Tap("Cancel");
            // Cancelling the edit page is what sends the error reply, with the alert's text.
            Assert.Contains("\"type\":\"error\"", Until("Please fill in the required fields (Account Name)\",\"args\""));
            Assert.Empty(Query("SELECT Id FROM [Account] WHERE Phone = '5550133'"));
        }

        [Fact]
        public void ADisplayedHttpsUrlOpensTheWebPageAnHttpUrlGoesToAnotherAppAndABadUrlShowsAnError()
        {
            OpenHtml("Url" + U);
            // An https fullUrl opens inside the app's WebPage.
            Bridge($"{{\"type\":\"displayurl\",\"data\":{{\"fullUrl\":\"https://example.com/in{U}\"}}}}", "displayUrlResponse");
            Assert.Contains($"web: https://example.com/in{U}", Until("--- (WebPage) ---"));
            // Loaded, the page has no page to go back to: its back arrow is off and nothing is busy.
            Assert.DoesNotContain("(working...)", Until("tap: (icon) [icon] (disabled)"));
            Phone.Type("back");
            Until("--- (PlatformWebPage) ---");
            // scheme and path together make an http URL, which is handed to another app ("[open]")
            // while the document page stays on screen.
            Bridge($"{{\"type\":\"displayurl\",\"data\":{{\"scheme\":\"http://\",\"path\":\"example.com/out{U}\"}}}}", "displayUrlResponse");
            Assert.Contains($"[open] http://example.com/out{U}", Phone.Screen);
            Assert.Equal("(PlatformWebPage)", Phone.Title);
            Bridge($"{{\"type\":\"displayurl\",\"data\":{{\"fullUrl\":\"http://example.com/full{U}\"}}}}", "displayUrlResponse");
            Assert.Contains($"[open] http://example.com/full{U}", Phone.Screen);
            Assert.Equal("(PlatformWebPage)", Phone.Title);
            // A value that is not a URL still opens the WebPage, which shows the load error.
            Bridge("{\"type\":\"displayurl\",\"data\":{\"fullUrl\":\"no url\"}}", "displayUrlResponse");
            Assert.Contains("Unfortunately, this page cannot be loaded.", Until("--- (WebPage) ---"));
        }

        [Fact]
        public void TheHomeButtonDispatchesToTheRegisteredHomeAppAndElsePopsToRoot()
        {
            // finally clears the handler on the main thread, so the home button in later tests
            // pops to the root again.
            try {
                OpenHtml("Disp" + U);
                var id = NewAccount("Disp" + U);
                Assert.Contains("\"registered\":\"TRUE\"", Bridge("{\"type\":\"registerdispatchtohomeapp\",\"data\":{\"enabled\":\"true\",\"actions\":[\"goHome\"]}}", "registerdispatchtohomeappResponse"));
                Send($"{{\"type\":\"viewobject\",\"object\":\"Account\",\"data\":{{\"Id\":\"{id}\"}}}}");
                Until($"--- Disp{U} ---");
                Phone.Tap("(Button_RightAction)");
                Assert.Contains("\\\"action\\\":\\\"goH", Until("\\\"handlerName\\\":\\\"dispatchToHomeApp\\\""));
                Assert.Equal($"Disp{U}", Phone.Title);
                Phone.Type("back");
                Assert.Contains("\"registered\":\"FALSE\"", Bridge("{\"type\":\"registerdispatchtohomeapp\",\"data\":{\"enabled\":\"false\"}}", "registerdispatchtohomeappResponse"));
                Send($"{{\"type\":\"viewobject\",\"object\":\"Account\",\"data\":{{\"Id\":\"{id}\"}}}}");
                Until($"--- Disp{U} ---");
                Phone.Tap("(Button_RightAction)");
                // Once unregistered, the home button goes back to the home page.
                Until("--- (HomePage) ---");
            } finally {
                Phone.OnMain(() => App.currentSession.DispatchToHomeAppHandler = null);
            }
        }

        [Fact]
        public void TheHomeWebContentSettingMakesTheDocumentTheHomePage()
        {
            Phone.Home();
            var doc = NewFile(NewAccount("Web" + U), $"Web{U}.html", $"<html><body><h1>Home{U}</h1></body></html>");
            Library("Web" + U);
            try {
                // The setting names the document's id as the home web content.
                Server(d => d["settings"] = new JsonObject { ["pulsar.home.webContent"] = doc });
                Refresh();
                Assert.Contains($"<h1>Home{U}</h1>", Until("--- (PlatformWebPage) ---"));
                // Settled checks that the web page stays, rather than showing for a moment before
                // the home page returns.
                Assert.Equal("(PlatformWebPage)", Phone.Settled());
            } finally {
                // finally restores the built-in describe file and refreshes, so later tests start
                // from the normal home page.
                Server(null);
                Refresh();
                Until("--- (HomePage) ---");
            }
        }

        // ---- helpers ----

        static string NewAccount(string name) => NewRecord("Account", ("Name", name));

        /// <summary>A file on the record, uploaded as the app uploads one it was given; returns its document's id.</summary>
        static string NewFile(string parentId, string fileName, string text, byte[] data = null)
        {
            // An empty contentDocumentId makes a new document. base64 uses data when given, or
            // else the UTF-8 bytes of text; extension drops the dot, and title drops the
            // extension.
            var model = new SObjectContentModel {
                base64 = Convert.ToBase64String(data ?? Encoding.UTF8.GetBytes(text)), contentDocumentId = "", fileName = fileName,
                extension = Path.GetExtension(fileName).TrimStart('.'), title = Path.GetFileNameWithoutExtension(fileName),
                linkedEntityId = parentId, currentDateTime = DateUtil.getSalesforceDateTimeGMTFromNow()
            };
            var result = Phone.OnMain(() => ContentUtil.UploadLinkedContentFileData(model));
            // Fails at once if the upload did not succeed, instead of returning an empty id.
            Assert.True(result.WasSuccessful);
            return result.ContentDocumentId;
        }

        /// <summary>The content library, searched for the text.</summary>
        static void Library(string search)
        {
            Phone.Home();
            Phone.Tap("Content Library");
            Until("(Button_PerformSearch)");
            Phone.Type(Item("search") + "=" + search);
            Phone.Tap("(Button_PerformSearch)");
            // Waits for a result row whose checkbox label holds the search text.
            Until("Checkbox_Select:" + search);
        }

        /// <summary>An HTML document of the library, installed and opened.</summary>
        static void OpenHtml(string title)
        {
            Phone.Home();
            NewFile(NewAccount(title), title + ".html", $"<html><body><p>{title}</p></body></html>");
            Library(title);
            Phone.Tap("Download update");
            Tap("Open");
            Until($"<p>{title}</p>");
            Assert.Equal("(PlatformWebPage)", Phone.Title);
        }

        // The page's script calling Xamarin.call with a request (what NativeFunc posts), and the reply it gets.
        static void Send(string request) =>
            Phone.Type(Item("web") + "={\"a\":\"JSRequest\",\"d\":{\"action\":\"JSRequest\",\"data\":" + request + "},\"c\":\"cb" + (++_callback) + "\"}");

        static string Bridge(string request, string reply)
        {
            // The reply is looked for only in output printed after the message was sent.
            Send(request);
            return Until(reply);
        }

        static void Tap(string label)
        {
            // Waits, typing empty lines, until the label shows, because Phone.Tap gives up after
            // fewer redraws.
            Until(label);
            Phone.Tap(label);
        }

        /// <summary>
        /// Returns an empty string when no string-valued "data" is on the screen.
        /// </summary>
        static string Reply(string screen) => Regex.Match(screen, "\"data\":\"([^\"]*)\"").Groups[1].Value;

        static void Refresh()
        {
            // Takes up to five steps toward the settings page: it taps the settings button when it
            // is shown, and goes back otherwise. Phone.Tap then fails if "Refresh settings" never
            // showed.
            for (int i = 0; i < 5 && !Phone.Screen.Contains("Refresh settings"); i++)
                Phone.Type(Phone.Screen.Contains("(Button_Settings)") ? Phone.Number("(Button_Settings)") : "back");
            Phone.Tap("Refresh settings");
        }

        // The server's describe file: the built-in one as the change leaves it (none: the built-in one).
        static void Server(Action<JsonObject> change)
        {
            if (change == null) {
                // With the variable cleared, the app uses its built-in describe.
                Environment.SetEnvironmentVariable("STANDIN_DESCRIBE", null);
                return;
            }
            // The built-in describe is read from a resource in the assembly that holds
            // sftoolPINVOKE, and the change is applied to a copy of it.
            using var builtIn = typeof(sftoolPINVOKE).Assembly.GetManifestResourceStream("sftool.describe.json");
            var describe = JsonNode.Parse(builtIn).AsObject();
            change(describe);
            // A new file name on each call, so each change is written to a file of its own.
            var path = Path.Combine(Phone.Folder, "describe-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, describe.ToJsonString());
            Environment.SetEnvironmentVariable("STANDIN_DESCRIBE", path);
        }

        /// <summary>The number of the last item of that kind on the screen, once the screen shows one.</summary>
        static string Item(string kind) => Regex.Matches(Until($"] {kind}:"), $@"\[(\d+)\] {kind}:").Cast<Match>().Last().Groups[1].Value;

        /// <summary>The screen once it shows the text (work handed to other threads shows on a later redraw).</summary>
        static string Until(string text)
        {
            // Each empty line waits for the program to prompt again, so output from other threads
            // shows on a later redraw. That gives up to 60 redraws.
            for (int i = 0; i < 60 && !Phone.Screen.Contains(text); i++)
                Phone.Type("");
            // On failure, the message shows the text that was wanted and the whole screen.
            Assert.True(Phone.Screen.Contains(text), $"\"{text}\" not on the screen:\n{Phone.Screen}");
            return Phone.Screen;
        }
    }
}
