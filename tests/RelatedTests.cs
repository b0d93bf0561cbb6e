using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using xpulsar.Util;
using Xunit;

namespace xpulsar.Tests
{
    /// <summary>
    /// A record's related lists (add, open, search, delete), picking a lookup record (by search and
    /// by a scanned code), creating several child records at once, and the split screens.
    /// </summary>
    public class RelatedTests
    {
        static readonly string U = Guid.NewGuid().ToString("N").Substring(0, 6);

        [Fact]
        public void ALookupListNarrowsToTheRecordWhoseFieldHoldsTheScannedCode()
        {
            Phone.Home();
            NewRecord("Account", ("Name", $"Pick{U} A"), ("Phone", "5551" + U));
            NewRecord("Account", ("Name", $"Pick{U} B"), ("Phone", "5552" + U));
            Set("pulsar.Account.barcodeLookupFields", "Phone");
            try {
                OpenList("Contacts");
                Phone.Tap("(Button_CreateNew)");
                Page("(SObjectEditPage)");
                Phone.Type(Field("Account ID"));
                Page("Account ID");
                Phone.Type(Item("search") + "=Pick" + U);
                Assert.Contains("2 Records", Until($"row: Pick{U} B"));
                Phone.Tap("Scan Barcode");
                Phone.Type("5552" + U);
                Phone.Tap("(Button_Accept)");
                Assert.DoesNotContain($"Pick{U} A", Until("1 Records"));
                Phone.Tap($"Pick{U} B");
                Page("(SObjectEditPage)");
                Assert.Contains($"tap: Pick{U} B", LastPage());
                Phone.Tap("Cancel");
                Phone.Tap("Discard");
            } finally {
                Set("pulsar.Account.barcodeLookupFields", "");
            }
        }

        /// <summary>Goes to the list of all records of a home page tab.</summary>
        static void OpenList(string tab)
        {
            Phone.Home();
            Phone.Tap(tab);
            for (int i = 0; i < 200 && !LastPage().StartsWith($"--- {tab} ---"); i++) {
                if (LastPage().StartsWith("--- alert:"))
                    Phone.Type("1");
                else
                    Thread.Sleep(100);
            }
            Page(tab);
        }

        static void Set(string key, string value) => Phone.OnMain(() => {
            App.currentSession.ConfSub.setDefaultSetting(key, value);
            return 0;
        });

        /// <summary>A record stored through the app's detail view model; returns its id.</summary>
        static string NewRecord(string type, params (string Field, string Value)[] fields)
        {
            var vm = Phone.OnMain(() => new ObjectDetailPageViewModel(type, null, null, SFLayoutMode.LayoutModeCreate, fields.ToDictionary(f => f.Field, f => f.Value)));
            var saved = Phone.OnMain(() => vm.SaveSObject(true));
            Assert.True(saved.Wait(TimeSpan.FromSeconds(60)) && saved.Result);
            return vm.SObjectId;
        }

        static Dictionary<string, string>[] Query(string sql) => Phone.OnMain(() => QueryUtil.executeQuery(sql));

        /// <summary>The number of the first item of that kind on the page shown last.</summary>
        static string Item(string kind) => Regex.Match(LastPage(), $@"\[(\d+)\] {kind}:").Groups[1].Value;

        /// <summary>The number of the control under a field's label on a record page.</summary>
        static string Field(string label)
        {
            var match = Regex.Match(LastPage(), $@"^{Regex.Escape(label)}\r?\n(?:\[\d+\] tap: \(icon\)[^\n]*\n)?\[(\d+)\]", RegexOptions.Multiline);
            Assert.True(match.Success, $"no field {label} on the screen:\n{Phone.Screen}");
            return match.Groups[1].Value;
        }

        static string LastPage()
        {
            var screen = Phone.Screen;
            var start = screen.LastIndexOf("--- ", StringComparison.Ordinal);
            return start < 0 ? screen : screen.Substring(start);
        }

        /// <summary>Waits until the page printed last shows the text; returns that page.</summary>
        static string Until(string text)
        {
            for (int i = 0; i < 200 && !LastPage().Contains(text); i++)
                Thread.Sleep(100);
            Assert.True(LastPage().Contains(text), $"\"{text}\" is not on the screen:\n{Phone.Screen}");
            return LastPage();
        }

        static string Page(string title) => Until($"--- {title} ---");
    }
}
