/*
 * Drives the Accounts list and account pages through Phone. Each test makes its records with
 * NewRecord, opens the list with OpenAccounts, and checks both the screen and the stored rows by
 * Query. Controls are reached by the numbers printed on screen: Field and RowDelete read them from
 * the last page printed, and typing "number=text" fills an entry. Settings are changed through
 * this file's Set, which also re-reads the list layout so filters take effect. Every test that
 * changes a setting restores it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using xpulsar.Util;
using Xunit;
using static xpulsar.Tests.Phone;

namespace xpulsar.Tests
{
    /// <summary>
    /// Records of a type: the Accounts list (list views, search, filter, export, delete), an
    /// account's page, creating, editing and deleting one, and choosing from its picklists.
    /// </summary>
    public class RecordTests
    {
        /// <summary>
        /// Six hex characters unique to this run, added to the names so searches only match this
        /// run's records.
        /// </summary>
        static readonly string U = Guid.NewGuid().ToString("N").Substring(0, 6);

        [Fact]
        public void TheAccountsListPicksAListViewSearchesAndDeletesARow()
        {
            Phone.Home();
            // One direct customer and one prospect, so the Customers list view keeps only the
            // first.
            NewRecord("Account", ("Name", $"Row{U} One"), ("Type", "Customer - Direct"));
            NewRecord("Account", ("Name", $"Row{U} Two"), ("Type", "Prospect"));
            Set(Setting.kPulsarSettingEnableOnlineSearch, "true");
            try {
                OpenAccounts();
                Phone.Type(Item("picker") + "=Customers");
                Phone.Type(Item("search") + "=Row" + U);
                Assert.DoesNotContain($"Row{U} Two", Until($"row: Row{U} One"));
                Phone.Type(Item("picker") + "=All Accounts");
                // Only the first three characters of U are searched (for U abc123, Rowabc), which
                // still match both rows, so the count is 2.
                Phone.Type(Item("search") + "=Row" + U.Remove(3));
                Assert.Contains("2 Records", Until($"row: Row{U} Two"));
                // RowDelete finds the Delete action under Two's row, and Yes confirms it.
                Phone.Type(RowDelete($"Row{U} Two"));
                Phone.Tap("Yes");
                Until($"row: Row{U} One");
                Without($"Row{U} Two");
                // The delete has reached the store, not only the screen.
                Assert.Empty(Query($"SELECT Id FROM [Account] WHERE Name = 'Row{U} Two'"));
                // The online search finds what the server holds: the record that is left.
                Phone.Tap("Click to turn on online search");
                Until("Showing Salesforce results");
                Assert.DoesNotContain($"Row{U} Two", Until($"row: Row{U} One"));
            } finally {
                // Online search is turned off again even when an assertion failed.
                Set(Setting.kPulsarSettingEnableOnlineSearch, "false");
            }
        }

        [Fact]
        public void AnAccountsPageShowsItsHeaderSectionsFieldsAndRelatedLists()
        {
            Phone.Home();
            var id = NewRecord("Account", ("Name", $"View{U}"), ("Type", "Customer - Direct"), ("Phone", "5550100"), ("Industry", "Technology"));
            NewRecord("Contact", ("LastName", $"Kid{U}"), ("AccountId", id));
            OpenAccounts();
            Phone.Type(Item("search") + "=View" + U);
            Until($"row: View{U}");
            Phone.Tap("View" + U);
            var page = Until("SYSTEM INFORMATION");
            Assert.Equal("(SObjectPage)", Phone.Title);
            // The header joins Type and Phone with a bullet.
            Assert.Contains("Customer - Direct • 5550100", page);
            Assert.Contains("ACCOUNT INFORMATION", page);
            Assert.Contains("tap: Technology", page);
            Phone.Tap("Related");
            // The related list counts its rows: the one contact made above.
            Until("Contacts (1)");
        }

        [Fact]
        public void AnAccountIsCreatedEditedAndDeletedOnItsPages()
        {
            Phone.Home();
            OpenAccounts();
            Phone.Tap("(Button_CreateNew)");
            Page("(SObjectEditPage)");
            // Saving without a name brings the required-field alert, and OK returns to the still
            // open edit page.
            Phone.Tap("Save");
            Until("Please fill in the required fields (Account Name)");
            Phone.Tap("OK");
            Page("(SObjectEditPage)");
            Phone.Type(Field("Account Name") + "=Made" + U);
            Phone.Type(Field("Account Phone") + "=5550101");
            Phone.Tap("Save");
            Assert.Contains("tap: 5550101", Until("SYSTEM INFORMATION"));
            // The (icon) on the record page opens it for editing.
            Phone.Tap("(icon)");
            Page("(SObjectEditPage)");
            Phone.Type(Field("Account Phone") + "=5550102");
            Phone.Tap("Save");
            Assert.Contains("tap: 5550102", Until("SYSTEM INFORMATION"));
            // back leaves the record page for the list, where the search shows the new phone in
            // the row.
            Phone.Type("back");
            Page("Accounts");
            Phone.Type(Item("search") + "=Made" + U);
            Assert.Contains("5550102", Until($"row: Made{U}"));
            Phone.Tap("Made" + U);
            Until("SYSTEM INFORMATION");
            Phone.Tap("(icon)");
            Page("(SObjectEditPage)");
            // The first Delete is the edit page's button, and the second confirms the choice it
            // shows.
            Phone.Tap("Delete");
            Phone.Tap("Delete");
            Page("Accounts");
            Without("Made" + U);
            Assert.Empty(Query($"SELECT Id FROM [Account] WHERE Name = 'Made{U}'"));
        }

        [Fact]
        public void ChoosingAnIndustryLeavesOnlyItsOwnSubindustriesToChoose()
        {
            Phone.Home();
            OpenAccounts();
            Phone.Tap("(Button_CreateNew)");
            Page("(SObjectEditPage)");
            // Choose ends back on the edit page, so the Subindustry field can be opened next.
            Choose("Industry", "Technology");
            Phone.Type(Field("Subindustry"));
            var choices = Until("row: Software");
            // Technology offers Software but not Crops.
            Assert.DoesNotContain("row: Crops", choices);
            Phone.Tap("Hardware");
            Until("tap: Hardware");
            Choose("Industry", "Agriculture");
            Phone.Type(Field("Subindustry"));
            // Once the industry changes, Hardware is no longer offered, even though it was picked
            // before.
            Assert.DoesNotContain("row: Hardware", Until("row: Livestock"));
            // The first Cancel closes the choice list, the second leaves the edit page, and
            // Discard drops the unsaved record.
            Phone.Tap("Cancel");
            Phone.Tap("Cancel");
            Phone.Tap("Discard");
        }

        [Fact]
        public void AFilterNarrowsTheListAndTheExportHoldsTheRowsShown()
        {
            Phone.Home();
            // Two accounts share a billing city and a third does not, so the filter keeps exactly
            // two.
            NewRecord("Account", ("Name", $"Exp{U} A"), ("BillingCity", "City" + U));
            NewRecord("Account", ("Name", $"Exp{U} B"), ("BillingCity", "City" + U));
            NewRecord("Account", ("Name", $"Exp{U} C"), ("BillingCity", "Other" + U));
            Set("pulsar.enableExport.objects", "Account");
            try {
                FilterAccountsByCity("City" + U);
                var list = Until($"row: Exp{U} B");
                Assert.Contains("2 Records", list);
                Assert.DoesNotContain($"Exp{U} C", list);
                // Exports land in the DataExport stage folder, and only files written from the tap
                // on count.
                var folder = Phone.OnMain(() => FileUtil.FS.GetStageFolder("DataExport")).Result.path;
                // Starts one second early, so a file stamped within the second of the tap is still
                // found.
                var started = DateTime.UtcNow.AddSeconds(-1);
                Phone.Tap("(icon)");
                string[] files = null;
                // Polls for up to 20 seconds for a new Account CSV. The half-second sleep after
                // lets the writer finish before the file is read.
                for (int i = 0; i < 200 && (files == null || files.Length == 0); i++, Thread.Sleep(100))
                    files = Directory.GetFiles(folder, "Account-*.csv").Where(f => File.GetLastWriteTimeUtc(f) >= started).ToArray();
                Thread.Sleep(500);
                // Exactly one new file must appear. Its header may begin with a byte-order mark,
                // which is trimmed before the check.
                var rows = File.ReadAllLines(Assert.Single(files));
                Assert.StartsWith("\"Account Name\"", rows[0].TrimStart('\uFEFF'));
                // Each later row's first column, with quotes removed, must be a filtered name in
                // list order, A then B, with no third account.
                Assert.Equal(new[] { $"Exp{U} A", $"Exp{U} B" }, rows.Skip(1).Select(r => r.Split(',')[0].Trim('"')));
            } finally {
                Set("pulsar.enableExport.objects", "");
                // The list filter is cleared too, since FilterAccountsByCity set it.
                Set("pulsar.Account.toplevellist.filters", "");
            }
        }

        [Fact]
        public void AListWhoseLastRecordIsDeletedOnItsPageShowsNoRows()
        {
            Phone.Home();
            // The only account in Town plus U, so deleting it empties the filtered list.
            NewRecord("Account", ("Name", $"Last{U}"), ("BillingCity", "Town" + U));
            try {
                FilterAccountsByCity("Town" + U);
                Phone.Tap("Last" + U);
                Until("SYSTEM INFORMATION");
                Phone.Tap("(icon)");
                Page("(SObjectEditPage)");
                Phone.Tap("Delete");
                Phone.Tap("Delete");
                Page("Accounts");
                Assert.DoesNotContain("Last" + U, Until("0 Records"));
            } finally {
                Set("pulsar.Account.toplevellist.filters", "");
            }
        }

        [Fact]
        public void DeclinedConfirmationsLeaveTheAccountAsItWas()
        {
            Phone.Home();
            NewRecord("Account", ("Name", $"Keep{U}"), ("Phone", "5550103"));
            OpenAccounts();
            Phone.Type(Item("search") + "=Keep" + U);
            Until($"row: Keep{U}");
            Phone.Type(RowDelete("Keep" + U));
            // No keeps the row in the list.
            Phone.Tap("No");
            Until($"row: Keep{U}");
            Phone.Tap("Keep" + U);
            Until("SYSTEM INFORMATION");
            Phone.Tap("(icon)");
            Page("(SObjectEditPage)");
            Phone.Type(Field("Account Phone") + "=5550104");
            // Cancel with unsaved changes asks first, and that prompt's own Cancel keeps the
            // edited phone on screen.
            Phone.Tap("Cancel");
            Until("Discard unsaved changes?");
            Phone.Tap("Cancel");
            Assert.Contains("entry: 5550104", Page("(SObjectEditPage)"));
            Phone.Tap("Delete");
            // Delete shows its choice, and Cancel leaves the edit page as it was.
            Until("choice: Delete");
            Phone.Tap("Cancel");
            Assert.Contains("entry: 5550104", Page("(SObjectEditPage)"));
            Phone.Tap("Cancel");
            // Cancel then Discard drops the edit, so the page shows the old phone and the store
            // still holds it.
            Phone.Tap("Discard");
            Until("tap: 5550103");
            Assert.Equal("5550103", Query($"SELECT Phone FROM [Account] WHERE Name = 'Keep{U}'").Single()["Phone"]);
        }

        [Fact]
        public void ABeforeSaveRuleOnAFieldANewAccountLacksStopsTheSave()
        {
            Phone.Home();
            // The rule has no FIELD block: the IF names its own field, Website.
            Set("pulsar.beforeSave.Account", $"IF{{ Field=Website; Condition=IsEmpty; Action=Alert; Message=Website{U} is required; }}");
            try {
                OpenAccounts();
                Phone.Tap("(Button_CreateNew)");
                Page("(SObjectEditPage)");
                Phone.Type(Field("Account Name") + "=Web" + U);
                Phone.Tap("Save");
                Until($"Website{U} is required");
                Phone.Tap("OK");
                Assert.Equal("(SObjectEditPage)", Phone.Title);
                // The refused save wrote nothing.
                Assert.Empty(Query($"SELECT Id FROM [Account] WHERE Name = 'Web{U}'"));
                Phone.Tap("Cancel");
                Phone.Tap("Discard");
            } finally {
                Set("pulsar.beforeSave.Account", "");
            }
        }

        /// <summary>Goes to the list of all Accounts.</summary>
        static void OpenAccounts()
        {
            Phone.Home();
            Phone.Tap("Accounts");
            ListShown();
            // Choosing All Accounts may raise an alert of its own, so the list is awaited a second
            // time.
            Phone.Type(Item("picker") + "=All Accounts");
            ListShown();
        }

        /// <summary>Waits for the Accounts list, answering the alerts of list views that have no records.</summary>
        static void ListShown()
        {
            // Runs up to 200 rounds. Each alert is answered by typing 1, otherwise the round
            // sleeps 100 ms.
            for (int i = 0; i < 200 && !LastPage().StartsWith("--- Accounts ---"); i++) {
                if (LastPage().StartsWith("--- alert:"))
                    Phone.Type("1");
                else
                    Thread.Sleep(100);
            }
            Page("Accounts");
        }

        /// <summary>The Accounts list, all of them, filtered by a billing city chosen on the filter page.</summary>
        static void FilterAccountsByCity(string city)
        {
            // BillingCity is the only filter offered, and Set re-reads the layout so the list
            // shows it.
            Set("pulsar.Account.toplevellist.filters", "BillingCity");
            OpenAccounts();
            Phone.Tap("Billing City");
            // The search drops the last three characters (Cityabc123 becomes Cityabc), so the row
            // must still be found among the matches and tapped.
            Phone.Type(Item("search") + "=" + city.Remove(city.Length - 3));
            Until("row: " + city);
            Phone.Tap(city);
            Page("Accounts");
        }

        /// <summary>Sets a setting as the server would send it; the list filters are read again.</summary>
        static void Set(string key, string value) => Phone.OnMain(() => {
            // Parsing the list layout fields again makes filter settings apply to the next list
            // opened.
            App.currentSession.ConfSub.setDefaultSetting(key, value);
            SFDCUtil.parseListLayoutFields(App.currentSession.SfSub, App.currentSession.ConfSub);
            return 0;
        });

        /// <summary>The number of the Delete action of the row that starts with the text.</summary>
        static string RowDelete(string row) => Regex.Match(LastPage(), $@"\] row: {Regex.Escape(row)}[^\n]*\n\[(\d+)\] row action: Delete").Groups[1].Value;

        /// <summary>The number of the control under a field's label on a record page (not its info icon).</summary>
        static string Field(string label)
        {
            // Multiline anchors the label to a line start. An info icon line under the label is
            // skipped to reach the control's number.
            var match = Regex.Match(LastPage(), $@"^{Regex.Escape(label)}\r?\n(?:\[\d+\] tap: \(icon\)[^\n]*\n)?\[(\d+)\]", RegexOptions.Multiline);
            Assert.True(match.Success, $"no field {label} on the screen:\n{Phone.Screen}");
            return match.Groups[1].Value;
        }

        /// <summary>Waits until the page printed last no longer shows the text.</summary>
        static void Without(string text)
        {
            // Waits up to 10 seconds before the final check.
            for (int i = 0; i < 100 && LastPage().Contains(text); i++)
                Thread.Sleep(100);
            Assert.DoesNotContain(text, LastPage());
        }

        /// <summary>Picks a value of a picklist field on the edit page, back on that page.</summary>
        static void Choose(string field, string value)
        {
            // Opening the field lists its values as rows.
            Phone.Type(Field(field));
            Until("row: " + value);
            Phone.Tap(value);
            Page("(SObjectEditPage)");
        }
    }
}
