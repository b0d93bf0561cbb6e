/*
 * Exercises records around an account: lookups on a new Contact, an account's related lists, tasks
 * made for several contacts at once, a logged call, the experimental list and the barcode where
 * clause. Tests make records with NewRecord, walk screens by tapping labels or typing control
 * numbers read from the printed page, and check stored rows with Query. OpenList and OpenAccount
 * bring each test to its starting page. Settings go through this file's Set and are restored in
 * finally.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static xpulsar.Tests.Phone;

namespace xpulsar.Tests
{
    /// <summary>
    /// A record's related lists (add, open, search, delete), picking a lookup record (by search and
    /// by a scanned code), creating several child records at once, and the split screens.
    /// </summary>
    public class RelatedTests
    {
        // Digits only: the accounts' phones end in it, and the server refuses a phone with letters at the next sync.
        static readonly string U = new Random().Next(100000, 1000000).ToString();

        [Fact]
        public void ALookupListNarrowsToTheRecordWhoseFieldHoldsTheScannedCode()
        {
            Phone.Home();
            // The two phones differ only in their fourth digit, so scanning one phone matches one
            // account.
            NewRecord("Account", ("Name", $"Pick{U} A"), ("Phone", "5551" + U));
            NewRecord("Account", ("Name", $"Pick{U} B"), ("Phone", "5552" + U));
            // Barcode lookups on Account compare the scanned code with Phone.
            Set("pulsar.Account.barcodeLookupFields", "Phone");
            try {
                OpenList("Contacts");
                Phone.Tap("(Button_CreateNew)");
                Page("(SObjectEditPage)");
                // Opening the Account ID field shows the account lookup list.
                Phone.Type(Field("Account ID"));
                Page("Account ID");
                Phone.Type(Item("search") + "=Pick" + U);
                Assert.Contains("2 Records", Until($"row: Pick{U} B"));
                // The scan screen takes the code as typed text, and Accept applies it.
                Phone.Tap("Scan Barcode");
                Until("text of the code");
                Phone.Type("5552" + U);
                Phone.Tap("(Button_Accept)");
                Assert.DoesNotContain($"Pick{U} A", Until("1 Records"));
                Phone.Tap($"Pick{U} B");
                Page("(SObjectEditPage)");
                // Picking the account fills the lookup on the edit page.
                Assert.Contains($"tap: Pick{U} B", LastPage());
                // Cancel then Discard drops the unsaved contact.
                Phone.Tap("Cancel");
                Phone.Tap("Discard");
            } finally {
                Set("pulsar.Account.barcodeLookupFields", "");
            }
        }

        [Fact]
        public void AnAccountCreatedFromALookupListFillsTheLookupOnTheEditPage()
        {
            OpenList("Contacts");
            Phone.Tap("(Button_CreateNew)");
            Page("(SObjectEditPage)");
            Phone.Type(Field("Account ID"));
            Page("Account ID");
            // Create new on the lookup list opens an Account edit page.
            Phone.Tap("(Button_CreateNew)");
            Until("ACCOUNT INFORMATION");
            Phone.Type(Field("Account Name") + "=Made" + U);
            Phone.Type(Field("Account Phone") + "=5554" + U);
            Phone.Tap("Save");
            // Matches across lines: after CONTACT INFORMATION, the Account ID label followed by a
            // tap control showing the new name.
            var filled = $@"CONTACT INFORMATION[\s\S]*Account ID\r?\n\[\d+\] tap: Made{U}\r?\n";
            // Polls for up to 20 seconds until the saved account fills the lookup.
            for (int i = 0; i < 200 && !Regex.IsMatch(LastPage(), filled); i++)
                Thread.Sleep(100);
            Assert.Matches(filled, LastPage());
            Phone.Tap("Cancel");
            Phone.Tap("Discard");
        }

        [Fact]
        public void AnAccountsRelatedContactIsAddedOpenedFoundAndDeleted()
        {
            Phone.Home();
            var id = NewRecord("Account", ("Name", $"Rel{U}"));
            NewRecord("Contact", ("LastName", $"Kid{U} A"), ("AccountId", id));
            NewRecord("Contact", ("LastName", $"Kid{U} B"), ("AccountId", id));
            OpenAccount($"Rel{U}");
            Phone.Tap("Contacts (2)");
            Phone.Tap("(Button_CreateNew)");
            Page("(SObjectEditPage)");
            // A contact created from the related list starts with this account filled in.
            Assert.Contains($"tap: Rel{U}", LastPage());
            Phone.Tap("Save");
            // Saving without a Last Name is refused, and OK returns to the form.
            Until("Please fill in the required fields (Last Name)");
            Phone.Tap("OK");
            Phone.Type(Field("Last Name") + $"=Kid{U} C");
            Phone.Tap("Save");
            Until("SYSTEM INFORMATION");
            // back returns to the related list, which now holds C.
            Phone.Type("back");
            Until($"row: Kid{U} C");
            Phone.Tap($"Kid{U} A");
            Assert.Contains("--- (SObjectPage) ---", Until($"Kid{U} A"));
            Phone.Type("back");
            Until($"row: Kid{U} C");
            Phone.Tap("(Button_PushSearchPage)");
            Page("Contacts");
            // Searches Kid, the first three digits of U and then B. Only B is listed.
            Phone.Type(Item("search") + $"=Kid{U.Remove(3)} B");
            Assert.DoesNotContain($"Kid{U} A", Until("1 Records"));
            Phone.Type("back");
            Until($"row: Kid{U} C");
            // Reads the number of the delete checkbox printed under a row.
            string Mark(string row) => Regex.Match(LastPage(), $@"\] row: {row}[^\n]*\n\[(\d+)\] button: \(Checkbox_Delete\)").Groups[1].Value;
            // The first tap turns on delete mode. The second, after marking, asks whether to
            // delete the marked rows.
            Phone.Tap("(Button_DeleteRelatedItem)");
            Phone.Type(Mark($"Kid{U} B"));
            Phone.Tap("(Button_DeleteRelatedItem)");
            Until("Are you sure you want to delete 1 items?");
            Phone.Tap("No");
            // Delete mode again: the declined mark is gone.
            Phone.Tap("(Button_DeleteRelatedItem)");
            // No checkbox shows as marked with an icon.
            Assert.DoesNotContain("(Checkbox_Delete) [icon]", Until("(Checkbox_Delete)"));
            Phone.Type(Mark($"Kid{U} A"));
            Phone.Tap("(Button_DeleteRelatedItem)");
            Until("Are you sure you want to delete 1 items?");
            Phone.Tap("Yes");
            Until($"row: Kid{U} C");
            // Polls for up to 10 seconds for A to leave the list.
            for (int i = 0; i < 100 && LastPage().Contains($"Kid{U} A"); i++)
                Thread.Sleep(100);
            Assert.DoesNotContain($"Kid{U} A", LastPage());
            // Only A was deleted: B and C remain in the store.
            Assert.Equal(new[] { $"Kid{U} B", $"Kid{U} C" }, Query($"SELECT LastName FROM [Contact] WHERE AccountId = '{id}' ORDER BY LastName").Select(r => r["LastName"]));
        }

        [Fact]
        public void TasksAreMadeForTheContactsPickedAndTheDismissRuleAsksBeforeLeaving()
        {
            Phone.Home();
            var id = NewRecord("Account", ("Name", $"Multi{U}"));
            // These contacts have no account. They are picked for the tasks.
            var a = NewRecord("Contact", ("LastName", $"Who{U} A"));
            var b = NewRecord("Contact", ("LastName", $"Who{U} B"));
            // multicreate lists the Task fields entered for each record. multiselect picks
            // Contacts and maps each one's Id to WhoId. The dismiss rule asks before leaving.
            Set("pulsar.Task.multicreate", "Subject,Status");
            Set("pulsar.Task.multiselect", "Contact;WhoId=Id");
            Set("pulsar.beforeMultiCreateDismiss.Task", $"DEFAULT{{ Action=Alert; AlertType=ChoiceAlert; Message=Leave{U}?; }}");
            try {
                OpenAccount($"Multi{U}");
                Phone.Tap("Tasks (0)");
                Phone.Tap("(Button_CreateNew)");
                Page("Contacts");
                Phone.Type(Item("search") + $"=Who{U}");
                Until($"row: Who{U} B");
                // Next with nothing picked stays on the contact list.
                Phone.Tap("Next");
                Page("Contacts");
                Phone.Tap($"Who{U} A");
                Phone.Tap($"Who{U} B");
                Phone.Tap("Next");
                Page("(MultiEditPage)");
                // One entry per picked contact, and both are filled with the same subject.
                var entries = Regex.Matches(LastPage(), @"\[(\d+)\] entry:").Select(m => m.Groups[1].Value).ToList();
                Assert.Equal(2, entries.Count);
                Phone.Type(entries[0] + $"=Call{U}");
                Phone.Type(entries[1] + $"=Call{U}");
                // Save all stores both tasks, and the saved subject then shows as a tap.
                Phone.Tap("Save all");
                Until($"tap: Call{U}");
                Phone.Tap("Done");
                Until($"Leave{U}?");
                // No keeps the page. Yes, below, leaves for the related list with both tasks.
                Phone.Tap("No");
                Page("(MultiEditPage)");
                Phone.Tap("Done");
                Until($"Leave{U}?");
                Phone.Tap("Yes");
                Assert.Equal(2, Regex.Matches(Until($"row: Call{U}"), $"row: Call{U}").Count);
                var made = Query($"SELECT WhoId FROM [Task] WHERE WhatId = '{id}' AND Subject = 'Call{U}' ORDER BY WhoId").Select(r => r["WhoId"]);
                // The Ids are put in ordinal order to compare with the query's ORDER BY WhoId.
                Assert.Equal(new[] { a, b }.OrderBy(x => x, StringComparer.Ordinal), made);
            } finally {
                Set("pulsar.Task.multicreate", "");
                Set("pulsar.Task.multiselect", "");
                Set("pulsar.beforeMultiCreateDismiss.Task", "");
            }
        }

        [Fact]
        public void ACallMadeFromAnAccountsPhoneIsLoggedAsACompletedTaskOnTheSplitScreen()
        {
            Phone.Home();
            var id = NewRecord("Account", ("Name", $"Dial{U}"), ("Phone", "5553" + U));
            Set("pulsar.enableCallLogging", "true");
            try {
                OpenAccount($"Dial{U}");
                Phone.Tap("Detail");
                // Tapping the phone field hands tel: plus the number to the dialer.
                Phone.Type(Field("Account Phone"));
                Assert.Contains("Dialer: tel:5553" + U, Phone.Screen);
                // An empty answer returns to the record page with no task offered. Answering y
                // brings the offer.
                Phone.Type("");
                Assert.Equal("(SObjectPage)", Phone.Settled());
                Phone.Type(Field("Account Phone"));
                Phone.Type("y");
                Until("Would you like to create a task for this call?");
                Phone.Tap("Yes");
                // The task form starts with Subject "Call: " plus the number, and with the account
                // filled in.
                Assert.Contains($"entry: Call: 5553{U}", Page("Task"));
                Assert.Contains($"tap: Dial{U}", LastPage());
                Phone.Tap("Save");
                // After the save, the split screen's right action shows again.
                Until("(Button_RightAction)");
                var task = Query($"SELECT Subject, Status FROM [Task] WHERE WhatId = '{id}'").Single();
                // The stored task has the call subject and Completed status.
                Assert.Equal(("Call: 5553" + U, "Completed"), (task["Subject"], task["Status"]));
            } finally {
                Set("pulsar.enableCallLogging", "");
            }
        }

        [Fact]
        public void TheExperimentalListOpensFromAListTabWhileItsSwitchIsOnSearchesAndPinsItsListView()
        {
            Phone.Home();
            NewRecord("Account", ("Name", $"Exp{U} One"), ("Type", "Customer - Direct"));
            NewRecord("Account", ("Name", $"Exp{U} Two"), ("Type", "Customer - Direct"));
            // The current pin is kept so that finally can restore it.
            var pinned = Phone.OnMain(() => Setting.Instance.GetPinnedFilter("Account"));
            ServerSetting(Setting.kPulsarSettingUseExperimentalFeatures, "true");
            try {
                OpenList("Accounts");
                Phone.Type(Item("picker") + "=Customers");
                Phone.Type(Item("search") + "=Exp" + U);
                // This list prints its count as "records" in lower case.
                Assert.Contains($"row: Exp{U} Two", Until("2 records"));
                // The page's binding context is the experimental list's view model, read here for
                // its pinned state.
                var list = (ListViewPerformance.INewObjectListViewModel)Phone.OnMain(() => App.CurrentApp.GetTopPage().BindingContext);
                Assert.False(list.CurrentListIsPinned);
                // The icon button pins the current list view, and the pin is polled for up to 5
                // seconds.
                Phone.Type(Regex.Match(LastPage(), @"\[(\d+)\] button: \(icon\)").Groups[1].Value);
                for (int i = 0; i < 50 && !list.CurrentListIsPinned; i++)
                    Thread.Sleep(100);
                // The pin is saved as the selected list view's Id.
                Assert.Equal(list.SelectedListView.Id, Phone.OnMain(() => Setting.Instance.GetPinnedFilter("Account")));
                Assert.True(list.CurrentListIsPinned);
                // The search emptied: the whole list again, each row once.
                Phone.Type(Item("search") + "=");
                Settled();
                var whole = LastPage();
                Assert.Single(Regex.Matches(whole, $"row: Exp{U} One"));
                // The number in "N records" must equal the number of rows shown.
                Assert.Equal(Regex.Match(whole, @"(\d+) records").Groups[1].Value, Regex.Matches(whole, @"\] row: ").Count.ToString());
                // The settings page's switch, seeded from the setting, turned off: the tab opens the old list.
                Phone.Home();
                Phone.Tap("(Button_Settings)");
                Phone.Tap("Advanced settings");
                // Taps the switch under ENABLE EXPERIMENTAL LISTVIEWS, which shows on because of
                // the server setting.
                Phone.Type(Regex.Match(Until("ENABLE EXPERIMENTAL LISTVIEWS"), @"LISTVIEWS\r?\n\[(\d+)\] switch: on").Groups[1].Value);
                Until("switch: off");
                OpenList("Accounts");
                // The old list shows its (ListView_IsPinned) control.
                Until("(ListView_IsPinned)");
            } finally {
                // Clears the server setting and the session toggle, then restores the pin, empty
                // when there was none.
                ServerSetting(Setting.kPulsarSettingUseExperimentalFeatures, null);
                Phone.OnMain(() => App.currentSession.ToggleExperimentalFeatures = null);
                Phone.OnMain(() => Setting.Instance.SetPinnedFilter("Account", pinned ?? ""));
            }
        }

        [Fact]
        public void AScannedCodeIsEscapedAndJoinedToTheCallersWhereClauseWhichStaysAsGiven()
        {
            Phone.Home();
            Set("pulsar.Account.barcodeLookupFields", "Phone");
            try {
                var vm = Phone.OnMain(() => new ReferenceListPageViewModel("Account"));
                // The quote in 55'5 is doubled, and the condition is wrapped in parentheses.
                Assert.Equal("(Phone = '55''5')", Phone.OnMain(() => vm.SetWhereClauseFromBarcodeScannerIfNecessary("55'5")));
                Phone.OnMain(() => vm.WhereClause = "Type = 'Prospect'");
                // The setter keeps the clause exactly as given.
                Assert.Equal("Type = 'Prospect'", vm.WhereClause);
                // A later scan is joined to that clause with AND.
                Assert.Equal("Type = 'Prospect' AND (Phone = '5')", Phone.OnMain(() => vm.SetWhereClauseFromBarcodeScannerIfNecessary("5")));
            } finally {
                Set("pulsar.Account.barcodeLookupFields", "");
            }
        }

        /// <summary>Goes to the list of all records of a home page tab.</summary>
        static void OpenList(string tab)
        {
            Phone.Home();
            Phone.Tap(tab);
            // Waits up to 200 rounds for the tab's page. Alerts are answered with 1, otherwise the
            // round sleeps 100 ms.
            for (int i = 0; i < 200 && !LastPage().StartsWith($"--- {tab} ---"); i++) {
                if (LastPage().StartsWith("--- alert:"))
                    Phone.Type("1");
                else
                    Thread.Sleep(100);
            }
            Page(tab);
        }

        /// <summary>Opens an account's page from the list of all Accounts, on its related lists.</summary>
        static void OpenAccount(string name)
        {
            OpenList("Accounts");
            // All Accounts is chosen so any account can be found by the search.
            Phone.Type(Item("picker") + "=All Accounts");
            Page("Accounts");
            Phone.Type(Item("search") + "=" + name);
            // The space after the name keeps a longer name with the same start from matching.
            Phone.Type(Regex.Match(Until("row: " + name), $@"\[(\d+)\] row: {name} ").Groups[1].Value);
            Until("SYSTEM INFORMATION");
            // Related shows the related lists, where the tests begin.
            Phone.Tap("Related");
        }

        /// <summary>
        /// Only stores the setting. List layout fields are not parsed again here.
        /// </summary>
        static void Set(string key, string value) => Phone.OnMain(() => {
            App.currentSession.ConfSub.setDefaultSetting(key, value);
            return 0;
        });

        /// <summary>The number of the control under a field's label on a record page.</summary>
        static string Field(string label)
        {
            // Multiline lets ^ match the label's own line, and an info icon line under the label
            // is skipped. A missing label fails the test with the whole screen.
            var match = Regex.Match(LastPage(), $@"^{Regex.Escape(label)}\r?\n(?:\[\d+\] tap: \(icon\)[^\n]*\n)?\[(\d+)\]", RegexOptions.Multiline);
            Assert.True(match.Success, $"no field {label} on the screen:\n{Phone.Screen}");
            return match.Groups[1].Value;
        }
    }
}
