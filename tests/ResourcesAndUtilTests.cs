using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Xunit;
using xpulsar;
using xpulsar.Util;

namespace xpulsar.Tests
{
    public class ResourcesAndUtilTests
    {
        [Fact]
        public void AppResourcesReadTheBuiltInStrings()
        {
            Assert.Equal("Not Now", Resources.AppResources.AppUtil_pulsarAppNeedsUpgrade_Not_Now);
            Assert.Equal("Cancel", Resources.AppResources.Cancel);
            Assert.Equal("Pass 3", string.Format(Resources.AppResources.SyncProgressView_UpdatePassLabel_Pass__0_, 3));
            Assert.Equal("Records", Resources.AppResources.ResourceManager.GetString("Records", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void LicenceTextsAreEmbeddedUnderTheNamesThePagesAskFor()
        {
            var assembly = typeof(Resources.AppResources).GetTypeInfo().Assembly;
            foreach (var name in new[] { "xpulsar.Droid.eula.txt", "xpulsar.Droid.3rdPartyLicenses.txt" })
            {
                using (var stream = assembly.GetManifestResourceStream(name))
                {
                    Assert.NotNull(stream);
                    Assert.NotEmpty(new StreamReader(stream).ReadToEnd());
                }
            }
        }

        [Fact]
        public void TheBridgeScriptIsAnAssetBesideTheProgram()
        {
            Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "Assets", "WebViewJavascriptBridge.js")));
        }

        [Fact]
        public void SettingStringsParseIntoSetsListsAndDictionaries()
        {
            StringUtil.ParseStringToSet(" Bob ; alice,,Bob", out HashSet<string> set, true, true, ",;", true);
            Assert.Equal(new HashSet<string> { "bob", "alice" }, set);

            StringUtil.ParseStringToList("a, b,,c", out List<string> list);
            Assert.Equal(new List<string> { "a", "b", "c" }, list);

            StringUtil.ParseStringToDict2("img: https://host/x, other :y", out Dictionary<string, string> urls, true, false, ",", ':', true, false, false);
            Assert.Equal("https://host/x", urls["img"]);
            Assert.Equal("y", urls["other"]);

            StringUtil.ParseStringToDict2("workorder:a,b;case:c", out Dictionary<string, string> grouped, true, false, null, ':', true, true, false);
            Assert.Equal("a,b", grouped["workorder"]);
            Assert.Equal("c", grouped["case"]);
        }

        [Fact]
        public void SqlValuesDoubleTheirSingleQuotes()
        {
            Assert.Equal("O''Brien", StringUtil.SafenSQLString("O'Brien"));
            Assert.Equal("ab", StringUtil.SafenSQLString("a;b", true, "\"`;\\/"));
            Assert.Equal("O''Brien", "O'Brien".SafenSQLStringForMatchQuery());
        }

        [Fact]
        public void VersionsCompareByNumber()
        {
            Assert.Equal(-1, StringUtil.CompareVersionString("1.9.2", "1.10"));
            Assert.Equal(0, StringUtil.CompareVersionString("2.0", "2"));
            Assert.Equal(1, StringUtil.CompareVersionString("3.1", "3.0.9"));
        }

        [Fact]
        public void ServerDateStringsRoundTrip()
        {
            var utc = new DateTime(2018, 6, 7, 13, 45, 10, 250, DateTimeKind.Utc);
            var text = DateUtil.getSalesforceDateTimeGMTFromDate(utc);
            Assert.Equal("2018-06-07T13:45:10.250+0000", text);
            Assert.Equal(utc, DateUtil.getDateTimeFromSalesforceDateTime(text));
            Assert.Equal(DateTimeKind.Utc, DateUtil.getDateTimeFromSalesforceDateTime(text).Kind);
            Assert.Equal("2018-06-07", DateUtil.getSalesforceDateGMTFromDate(new DateTime(2018, 6, 7)));
            Assert.True(DateUtil.IsLeftDateLaterThanRightDate("2018-06-08T00:00:00.000+0000", text));
        }

        [Fact]
        public void RecurrenceDatesFollowTheirRules()
        {
            var start = new DateTime(2018, 6, 7, 9, 0, 0, DateTimeKind.Local); // a Thursday
            Assert.Equal(new DateTime(2018, 6, 11, 9, 0, 0), DateUtil.FirstSelectedDayOfWeekFromStartDate(start, new List<int> { 1 }));
            Assert.Equal(new DateTime(2018, 6, 30, 9, 0, 0), DateUtil.DayOfMonthAfterAndIncluding(start, 31));
            Assert.Equal(new DateTime(2018, 6, 26, 9, 0, 0), DateUtil.SFNextOccurenceOfDay(start, 5, 2));
            Assert.Equal(new DateTime(2018, 6, 8, 9, 0, 0), DateUtil.DateByAddingWeekdays(start, 1));
            Assert.Equal(new DateTime(2018, 6, 11, 9, 0, 0), DateUtil.DateByAddingWeekdays(start, 2));
        }
    }
}
