/*
 * Drives the running app through the Phone helper to cover global search, view, update, edit and
 * create links, the record's lightning menu, custom links and flows started from custom buttons.
 * Each test makes its records with NewRecord under names carrying the suffix U, acts through taps
 * and typed commands, and checks what comes back on the screen or in the local store through
 * Query. Waits poll the screen or the store because the app updates them on its own schedule.
 * Settings and helper records a test changes are restored or deleted in finally blocks, and each
 * test ends at home.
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
    /// Global search, deep links and the record API they reach, the record's lightning menu with
    /// its quick actions and app extensions, and a flow started from a custom button that creates a record.
    /// </summary>
    public class SearchAndActionTests
    {
        /// <summary>
        /// Six hex characters of a fresh GUID, fixed for the class, so names such as Srch plus U
        /// match only this run's records.
        /// </summary>
        static readonly string U = Guid.NewGuid().ToString("N").Substring(0, 6);

        [Fact]
        public void GlobalSearchFindsRecordsOfSeveralTypesAndOpensOne()
        {
            Phone.Home();
            // The account and the contact share the prefix Srch plus U, so one search term finds
            // both types.
            NewRecord("Account", ("Name", $"Srch{U} Co"));
            NewRecord("Contact", ("LastName", $"Srch{U} Person"));
            Phone.Tap("(SearchBar_Home)");
            Page("(GlobalSearchBarPage)");
            // A term no record has gives the no-results message that quotes it.
            Phone.Type(Item("search") + "=Nothing" + U);
            Until($"No results for \"Nothing{U}\"");
            // U.Remove(3) keeps the first three characters of the suffix, so the search term is a
            // prefix of both names and returns one Account and one Contact.
            Phone.Type(Item("search") + "=Srch" + U.Remove(3));
            var results = Until("Contacts (1)");
            Assert.Contains("Accounts (1)", results);
            Assert.Contains($"tap: Srch{U} Co", results);
            // Tapping the contact result opens its record page, confirmed by the contact section
            // heading.
            Phone.Tap($"Srch{U} Person");
            Page("(SObjectPage)");
            Until("CONTACT INFORMATION");
            Phone.Home();
        }

        [Fact]
        public void ALinkOpensTheRecordItNamesAndAlertsOnABadOne()
        {
            Phone.Home();
            NewRecord("Account", ("Name", $"Lnk{U} One"));
            // %20 encodes the space in the name, so the link selects the account by its full Name.
            Phone.Type($"link pulsar://view/Account?Name=Lnk{U}%20One");
            Page("(SObjectPage)");
            Until($"Lnk{U} One");
            Phone.Home();
            // A lookup by a plain Name key and one by a __field and __value pair both alert when
            // no record matches.
            foreach (var link in new[] { $"Name=Nobody{U}", $"__field=Name&__value=Nobody{U}" }) {
                Phone.Type($"link pulsar://view/Account?{link}");
                Until("A linked record could not be found");
                Phone.Tap("OK");
            }
            // An unknown link verb gives the Invalid Link alert.
            Phone.Type("link pulsar://frobnicate/Account");
            Until("--- alert: Invalid Link ---");
            Phone.Tap("OK");
            Phone.Home();
        }

        [Fact]
        public void ALinkBeforeSignInAsksForItAndOpensOnceSignedIn()
        {
            Phone.Home();
            // The username is read before switching users so the same user can sign in again.
            var username = App.currentSession.sessionDetails.Username;
            NewRecord("Account", ("Name", $"Gate{U}"));
            // After the user switch a link cannot open the record and asks for sign-in first; the
            // record opens once the same user signs in.
            SessionTests.SwitchUser();
            Phone.Type($"link pulsar://view/Account?Name=Gate{U}");
            Until("You must log in to open the linked content.");
            Phone.Tap("OK");
            Phone.Fill("Select user", "New user");
            Phone.Tap("Production");
            Phone.Type(username);
            Until($"Gate{U}");
            Assert.Equal("(SObjectPage)", Phone.Title);
            Phone.Home();
        }

        [Fact]
        public void LinksUpdateEditAndCreateRecordsThroughTheRecordApi()
        {
            Phone.Home();
            NewRecord("Account", ("Name", $"Api{U}"));
            // __field and __value pick the record, and the other keys are stored on it; the loop
            // polls up to 10 seconds for the new phone.
            Phone.Type($"link pulsar://update/Account?__field=Name&__value=Api{U}&Phone=5550161");
            for (int i = 0; i < 100 && PhoneOf($"Api{U}") != "5550161"; i++)
                Thread.Sleep(100);
            Assert.Equal("5550161", PhoneOf($"Api{U}"));
            // An empty Name blanks a required field, so the update is refused and the phone keeps
            // its earlier value.
            Phone.Type($"link pulsar://update/Account?__field=Name&__value=Api{U}&Name=&Phone=5550162");
            Until("Please fill in the required fields (Account Name)");
            Phone.Tap("OK");
            Assert.Equal("5550161", PhoneOf($"Api{U}"));
            // A key given twice takes its last value.
            Phone.Type($"link pulsar://update/Account?__field=Name&__value=Api{U}&Phone=5550164&Phone=5550165");
            for (int i = 0; i < 100 && PhoneOf($"Api{U}") != "5550165"; i++)
                Thread.Sleep(100);
            Assert.Equal("5550165", PhoneOf($"Api{U}"));
            Phone.Home();
            // The edit link shows the new phone in the edit page without storing it; Cancel and
            // Discard leave the record unchanged.
            Phone.Type($"link pulsar://edit/Account?__field=Name&__value=Api{U}&Phone=5550163");
            Until("entry: 5550163");
            Phone.Tap("Cancel");
            Phone.Tap("Discard");
            Phone.Home();
            // The create link fills the new contact's fields, and only Save stores it; the loop
            // then polls up to 10 seconds for the row.
            Phone.Type($"link pulsar://create/Contact?LastName=Made{U}&FirstName=Api");
            Page("(SObjectEditPage)");
            Until($"entry: Made{U}");
            Phone.Tap("Save");
            for (int i = 0; i < 100 && Query($"SELECT Id FROM [Contact] WHERE LastName = 'Made{U}'").Length == 0; i++)
                Thread.Sleep(100);
            Assert.Single(Query($"SELECT Id FROM [Contact] WHERE LastName = 'Made{U}'"));
            Phone.Home();
        }

        [Fact]
        public void ARecordsLightningMenuRunsAQuickActionForThatRecord()
        {
            Phone.Home();
            var id = NewRecord("Account", ("Name", $"Qa{U}"));
            // An app extension of type Android scoped to Account, whose launch value holds a
            // {!Account_Name} placeholder filled from the record.
            var extension = NewRecord("AppExtension", ("AppExtensionName", "Map" + U), ("AppExtensionLabel", "Map " + U), ("Type", "Android"),
                ("LaunchValue", "http://maps.example.com/?q={!Account_Name}"), ("ScopedToObjectTypes", "Account"));
            // Quick actions are turned on, and predefined fields give the New Contact action a
            // literal Title of Buyer.
            QuickActions(true);
            Set("pulsar.~auto.QuickActionPredefinedFields.Account.NewContact", "{\"Title\":{\"field\":\"Title\",\"literalValue\":\"Buyer\"}}");
            try {
                Phone.Type($"link pulsar://view/Account?Name=Qa{U}");
                Until("SYSTEM INFORMATION");
                // The first toolbar icon opens the lightning menu, and the Update Phone choice
                // shows it has loaded.
                Phone.Type(FirstToolbarIcon());
                Until("choice: Update Phone");
                // An app extension for the phone's platform opens its launch value filled from the record.
                Assert.Contains($"[open] http://maps.example.com/?q=Qa{U}", Phone.Tap("Map " + U));
                Phone.Type(FirstToolbarIcon());
                Until("choice: Update Phone");
                // The New Contact action opens with the account filled in as a lookup and Title
                // set to Buyer.
                Phone.Tap("New Contact");
                var page = Until("NEW CONTACT");
                Assert.Contains($"tap: Qa{U}", page);
                Assert.Contains("entry: Buyer", page);
                // A save without a Last Name is refused first, and the filled form then saves.
                Phone.Tap("Save");
                Until("Please fill in the required fields (Last Name)");
                Phone.Tap("OK");
                Phone.Type(Field("Last Name") + "=Qc" + U);
                Phone.Tap("Save");
                Until("CONTACT INFORMATION");
                // The created contact is linked to the account the menu was opened from.
                Assert.Equal(id, Query($"SELECT AccountId FROM [Contact] WHERE LastName = 'Qc{U}'").Single()["AccountId"]);
            } finally {
                // Quick actions, the predefined fields and the extension record are removed even
                // when an assertion fails.
                QuickActions(false);
                Set("pulsar.~auto.QuickActionPredefinedFields.Account.NewContact", "");
                Phone.OnMain(() => App.currentSession.SfSub.safeDeleteSObjectData(new Garnovia.ErrorContainer(), "AppExtension", extension));
            }
            Phone.Home();
        }

        [Fact]
        public void AFlowFromACustomButtonTakesItsScreensAndCreatesATask()
        {
            Phone.Home();
            var id = NewRecord("Account", ("Name", $"Flw{U}"));
            // The custom button visit runs the flow Log_Visit under the label Log a Visit.
            Set("pulsar.detail.custombuttons.show", "true");
            Set("pulsar.Account.default.buttons", "visit:Log Visit");
            Set("pulsar.buttonActions.Account.visit", "DEFAULT{ Action=Flow; Name=Log_Visit; Label=Log a Visit; }");
            try {
                Phone.Type($"link pulsar://view/Account?Name=Flw{U}");
                Until("SYSTEM INFORMATION");
                Phone.Type(FirstToolbarIcon());
                Phone.Tap("Log Visit");
                Until("Step 1 - Log a Visit");
                // Next on step 1 without a Subject is refused with the required-fields alert.
                Phone.Tap("Next");
                Until("Please fill in the required fields (Subject)");
                Phone.Tap("OK");
                Phone.Type(Field("Subject") + "=Visit" + U);
                Phone.Tap("Next");
                Until("Step 2 - Log a Visit");
                // Going Back keeps the entered Subject on step 1.
                Phone.Tap("Back");
                Assert.Contains($"entry: Visit{U}", Until("Step 1 - Log a Visit"));
                Phone.Tap("Next");
                Until("Step 2 - Log a Visit");
                Phone.Type(Field("Notes") + "=Went well");
                Phone.Tap("Next");
                Until("Log a Visit Completed.");
                Phone.Tap("Done");
                // Single fails unless exactly one task has this subject; its Description and
                // WhatId show what the flow stored and which record it was tied to.
                var task = Query($"SELECT Description, WhatId FROM [Task] WHERE Subject = 'Visit{U}'").Single();
                Assert.Equal(("Good: Went well", id), (task["Description"], task["WhatId"]));
            } finally {
                Set("pulsar.detail.custombuttons.show", "false");
                Set("pulsar.Account.default.buttons", "");
            }
            Phone.Home();
        }

        [Fact]
        public void AFlowUpdatesTheRecordThroughTheAppAndACancelledOneChangesNothing()
        {
            Phone.Home();
            // The starting phone is the value a cancelled flow has to leave unchanged.
            NewRecord("Account", ("Name", $"Upd{U}"), ("Phone", "5550170"));
            Set("pulsar.detail.custombuttons.show", "true");
            Set("pulsar.Account.default.buttons", "phone:New Phone");
            Set("pulsar.buttonActions.Account.phone", "DEFAULT{ Action=Flow; Name=New_Phone; Label=New Phone; }");
            try {
                Phone.Type($"link pulsar://view/Account?Name=Upd{U}");
                Until("SYSTEM INFORMATION");
                Phone.Type(FirstToolbarIcon());
                Phone.Tap("New Phone");
                Until("Step 1 - New Phone");
                Phone.Type(Field("New phone") + "=5550171");
                // Cancel asks for confirmation: No stays on the step, and Yes leaves the flow
                // without storing the typed phone.
                Phone.Tap("Cancel");
                Phone.Tap("No");
                Until("Step 1 - New Phone");
                Phone.Tap("Cancel");
                Phone.Tap("Yes");
                Until("SYSTEM INFORMATION");
                Assert.Equal("5550170", PhoneOf($"Upd{U}"));
                // A flow action with no Label runs under the flow's own label.
                Set("pulsar.buttonActions.Account.phone", "DEFAULT{ Action=Flow; Name=New_Phone; }");
                Phone.Type(FirstToolbarIcon());
                Phone.Tap("New Phone");
                Until("Step 1 - New Phone");
                // Finishing this run stores the new phone on the account.
                Phone.Type(Field("New phone") + "=5550172");
                Phone.Tap("Next");
                Until("New Phone Completed.");
                Phone.Tap("Done");
                Until("SYSTEM INFORMATION");
                Assert.Equal("5550172", PhoneOf($"Upd{U}"));
            } finally {
                Set("pulsar.detail.custombuttons.show", "false");
                Set("pulsar.Account.default.buttons", "");
            }
            Phone.Home();
        }

        [Fact]
        public void ARecordsCustomLinkOpensItsAddressFilledFromTheRecord()
        {
            Phone.Home();
            // An opportunity whose name holds a space, for the custom link to fill in.
            NewRecord("Opportunity", ("Name", $"Lk{U} Deal"), ("StageName", "Prospecting"), ("CloseDate", "2030-01-01"));
            // A web link on Opportunity whose Url holds a {!Opportunity_Name} placeholder filled
            // from the record.
            var link = NewRecord("WebLink", ("Name", "Map" + U), ("MasterLabel", "Map " + U), ("Url", "http://maps.example.com/?q={!Opportunity_Name}"),
                ("PageOrSobjectType", "Opportunity"), ("LinkType", "url"), ("DisplayType", "L"));
            try {
                Phone.Type($"link pulsar://view/Opportunity?Name=Lk{U}%20Deal");
                Until("SYSTEM INFORMATION");
                Phone.Type(FirstToolbarIcon());
                Phone.Tap("Map " + U);
                // The pattern accepts the space in the name either encoded as %20 or plain.
                var opened = $@"\[open\] http://maps\.example\.com/\?q=Lk{U}(%20| )Deal";
                for (int i = 0; i < 100 && !Regex.IsMatch(Phone.Screen, opened); i++)
                    Thread.Sleep(100);
                Assert.Matches(opened, Phone.Screen);
            } finally {
                // The web link record is deleted even when an assertion fails.
                Phone.OnMain(() => App.currentSession.SfSub.safeDeleteSObjectData(new Garnovia.ErrorContainer(), "WebLink", link));
            }
            Phone.Home();
        }

        /// <summary>Quick actions on or off, as the settings sync tells the engine.</summary>
        static void QuickActions(bool on) => Phone.OnMain(() => {
            // The setting and the engine flag are both set, as a settings sync would do.
            App.currentSession.ConfSub.setDefaultSetting("pulsar.sync.enableQuickActions", on ? "true" : "false");
            App.currentSession.SfSub.setQuickActionsEnabled(on);
            return 0;
        });

        static void Set(string key, string value) => Phone.OnMain(() => {
            App.currentSession.ConfSub.setDefaultSetting(key, value);
            return 0;
        });

        /// <summary>
        /// Single throws unless exactly one account has the name; the suffix U keeps names unique.
        /// </summary>
        static string PhoneOf(string name) => Query($"SELECT Phone FROM [Account] WHERE Name = '{name}'").Single()["Phone"];

        /// <summary>The number of the first icon of the record page's bottom toolbar, once it shows the action icon before the edit icon.</summary>
        static string FirstToolbarIcon()
        {
            // Polls up to 200 × 100 ms, about 20 seconds, for the icons to appear.
            MatchCollection icons = null;
            for (int i = 0; i < 200; i++, Thread.Sleep(100)) {
                var page = LastPage();
                // Only icons after the last Last Modified Date label on the last page count, so
                // icons higher up the page are ignored.
                int end = page.LastIndexOf("Last Modified Date", StringComparison.Ordinal);
                icons = Regex.Matches(end < 0 ? "" : page.Substring(end), @"\[(\d+)\] tap: \(icon\)");
                // At least two icons are needed because the action icon appears before the edit
                // icon; the first one is returned.
                if (icons.Count >= 2)
                    break;
            }
            Assert.True(icons.Count >= 2, "no action icon on the record page:\n" + Phone.Screen);
            return icons[0].Groups[1].Value;
        }

        /// <summary>The number of the control under a field's label.</summary>
        static string Field(string label)
        {
            // With Multiline, ^ requires the escaped label to start a line, and the number of the
            // control on the next line is captured.
            var match = Regex.Match(LastPage(), $@"^{Regex.Escape(label)}\r?\n\[(\d+)\]", RegexOptions.Multiline);
            Assert.True(match.Success, $"no field {label} on the screen:\n{Phone.Screen}");
            return match.Groups[1].Value;
        }
    }
}
