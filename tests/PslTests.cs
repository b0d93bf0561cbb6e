/*
 * Runs the rule scripts end to end on the running app through the Phone helper. Each test goes
 * home, creates records with the detail view model, and stores scripts as default settings with
 * Set. It then runs the scripts by tapping through pages, or directly through PSL.Execute,
 * Validator.Validate or PSLTriggerHandler.Run. Every app call is wrapped in Phone.OnMain, and
 * returned tasks are awaited with Wait under a 60-second limit. A script that shows an alert keeps
 * its task pending, so Answer has to be called before Wait. The suffix U keeps each run's names,
 * messages and query matches apart from earlier runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using xpulsar.OnlineStatus;
using xpulsar.Util;
using Xunit;
using static xpulsar.Tests.Phone;

namespace xpulsar.Tests
{
    /// <summary>
    /// PSL, the rule scripts kept in settings: run from a setting as the record pages run them, and
    /// straight through PSL, Validator and PSLTriggerHandler on records the app's own view model saves.
    /// </summary>
    public class PslTests
    {
        /// <summary>
        /// Six hex characters of a fresh GUID, fixed for the class; tests append it to record names
        /// so equality queries and screen searches find only this run's records.
        /// </summary>
        static readonly string U = Guid.NewGuid().ToString("N").Substring(0, 6);

        [Fact]
        public void ABeforeSaveRuleRefusesOneNameAndTheOnSaveTriggerMarksTheNext()
        {
            Phone.Home();
            // In the interpolated string, doubled braces become single script braces and {U} is
            // filled in, so the before-save rule alerts only on the name Bad plus this run's
            // suffix.
            Set("pulsar.beforeSave.Account", $"FIELD{{ Name=Name; }} IF{{ Condition=EqualTo; Values=Bad{U}; Action=Alert; Message=No account may be called Bad{U}; }}");
            Set("pulsar.onSave.Account", $"FIELD{{ Name=Name; }} IF{{ Condition=EqualTo; Values=Good{U}; Action=SetField; FieldName=Description; FieldValue=Checked by PSL; }}");
            // Polls for up to 100 × 100 ms, about 10 seconds, while the title still shows the home
            // page.
            Phone.Tap("Accounts");
            // the list is pushed once the tab's access check has answered
            for (int i = 0; i < 100 && Phone.Title == "(HomePage)"; i++)
                Thread.Sleep(100);
            // Each alert that opens with the list is answered by typing 1 until the title no
            // longer starts with alert:, so the create button can be reached.
            while (Phone.Title.StartsWith("alert:"))
                Phone.Type("1");
            Phone.Tap("(Button_CreateNew)");
            // NameEntry reads the number of the Account Name entry from the screen, and "n=value"
            // fills that entry.
            Phone.Type(NameEntry() + "=Bad" + U);
            // The before-save alert refuses the save, so its message is part of the screen that
            // Tap returns.
            Assert.Contains("No account may be called Bad" + U, Phone.Tap("Save"));
            // Dismissing the alert leaves the edit page open because the refused save never left
            // it.
            Phone.Type("1");
            Assert.Equal("(SObjectEditPage)", Phone.Title);
            // The Good name passes the before-save rule; the on-save rule then sets Description,
            // which the detail page shows after the save.
            Phone.Type(NameEntry() + "=Good" + U);
            var detail = Phone.Tap("Save");
            Assert.Equal("(SObjectPage)", Phone.Title);
            Assert.Contains("Checked by PSL", detail);
        }

        [Fact]
        public void TheParserStripsCommentsKeepsEscapedBracesCallsBlocksByNameAndRefusesBadBlockNames()
        {
            Phone.Home();
            // A fresh record per test keeps the scripts' field reads independent of other tests.
            var id = NewAccount("Parse" + U);
            // The block comment is stripped, so its "=" does not start a key; the doubled braces
            // in a{{b}}c are kept as single braces, giving a{b}c.
            var run = Run("DEFAULT{ Action=SetResult; /* not = this */ Result=a{{b}}c; }", id);
            Assert.Equal("a{b}c", run.ResultString);
            // An action of two underscores plus a name calls the block of that name; here __Two
            // reaches the block written two.
            Assert.Equal("called", Run("DEFAULT{ Action=__Two; } two { Action=SetResult; Result=called; }", id).ResultString);
            // Run on the record's page, as its rules run: an empty or refused script leaves it free to use.
            Phone.OnMain(() => ViewUtil.PushDetailPageForObject(id, "Account"));
            Until("SYSTEM INFORMATION");
            var page = Phone.OnMain(() => App.CurrentApp.GetTopPage());
            // An empty script still counts as executed when it runs against the page.
            Assert.True(Run("", id, page: page).DidExecute);
            // One block name holds a space, and the other script has two blocks whose names differ
            // only by case; both scripts are refused whole, so even DEFAULT's SetResult never
            // runs.
            foreach (var bad in new[] { "DEFAULT{ Action=SetResult; Result=x; } MY BLOCK { Action=Log; }",
                                        "DEFAULT{ Action=SetResult; Result=x; } b { Action=Log; } B { Action=Log; }" }) {
                run = Run(bad, id, page: page);
                Assert.False(run.DidExecute);
                Assert.Equal("", run.ResultString);
            }
            // An empty Type refreshes the screen; no working indicator means the refused runs
            // released the page.
            Assert.DoesNotContain("(working...)", Phone.Type(""));
        }

        [Fact]
        public void VariablesTakeLiteralsSessionValuesFieldsAndFormulasAndGoIntoTextEscaped()
        {
            Phone.Home();
            // The apostrophe in the name checks how field values are escaped when put into text.
            var id = NewAccount("O'Neil" + U);
            // Steps in a block are separated by |. The quoted "7" is a literal, and %%A%% * 6 is
            // evaluated as a formula, giving 42. The @@ names read session and record values, and
            // the bare CreatedDate is read as a field. AppendToVar turns A into 7-more after B was
            // already computed from 7.
            var run = Run("DEFAULT{ Action=SetVar; VarName=A; VarValue=\"7\"; | Action=SetVar; VarName=B; VarValue=%%A%% * 6;" +
                          " | Action=SetVar; VarName=Who; VarValue=@@CurrentUsername; | Action=SetVar; VarName=N; VarValue=@@CurrentObject.Name;" +
                          " | Action=SetVar; VarName=C; VarValue=CreatedDate; | Action=AppendToVar; VarName=A; AppendText=-more;" +
                          " | Action=SetResult; Result=%%B%%/%%Who%%/%%N%%/%%A%%/%%C%%; }", id);
            var user = Phone.OnMain(() => App.currentSession.sessionDetails.Username);
            var created = Query($"SELECT CreatedDate FROM [Account] WHERE Id = '{id}'").Single()["CreatedDate"];
            // The name comes back with its apostrophe doubled (O''Neil), and the date is compared
            // with the stored value as the query returns it.
            Assert.Equal($"42/{user}/O''Neil{U}/7-more/{created}", run.ResultString);
            // ResolveUserVariables replaces @@CurrentUserId with the session's user id and leaves
            // the rest of the text as it is.
            Assert.Equal($"OwnerId = '{Phone.OnMain(() => App.currentSession.sessionDetails.UserId)}'", PSL.ResolveUserVariables("OwnerId = '@@CurrentUserId'"));

            // An unknown variable in AppendText is an error: the run is not validated and the
            // later SetResult is never reached.
            run = Run("DEFAULT{ Action=AppendToVar; VarName=A; AppendText=%%Nowhere%%; | Action=SetResult; Result=reached; }", id);
            Assert.False(run.IsValidated);
            Assert.Equal("", run.ResultString);
        }

        [Fact]
        public void ConditionsTakeTheFirstMatchingBranchOnTheValuesInMemoryAndAllAlwaysRuns()
        {
            Phone.Home();
            // The account starts with 12 employees, which picks the ELSF branch.
            var id = NewAccount("Cond" + U, ("NumberOfEmployees", "12"));
            // IF, ELSF and ELSE form one chain where the first matching branch runs, and ALL runs
            // after it whichever branch ran. Values=5,12 matches either value. With 12: 12 > 100
            // fails and 12 is in 5,12, so r becomes elsf.
            const string branches = "FIELD{ Name=NumberOfEmployees; } IF{ Condition=GreaterThan; ValueType=number; Values=100; Action=SetVar; VarName=r; VarValue=\"if\"; }" +
                                    " ELSF{ Condition=EqualTo; Values=5,12; Action=SetVar; VarName=r; VarValue=\"elsf\"; }" +
                                    " ELSE{ Action=SetVar; VarName=r; VarValue=\"else\"; } ALL{ Action=SetResult; Result=%%r%%+all; }";
            Assert.Equal("elsf+all", Run(branches, id).ResultString);
            // An edit-mode model lets SaveFieldInMemory change the values the script reads without
            // storing them.
            var vm = Model(id, SFLayoutMode.LayoutModeEdit);
            Wait(Phone.OnMain(() => vm.SaveFieldInMemory("NumberOfEmployees", "500")));
            // 500 > 100, so the IF branch runs.
            Assert.Equal("if+all", Run(branches, vm).ResultString);
            Wait(Phone.OnMain(() => vm.SaveFieldInMemory("NumberOfEmployees", "7")));
            // 7 is neither above 100 nor in 5,12, so ELSE runs.
            Assert.Equal("else+all", Run(branches, vm).ResultString);
            // The new account has no Phone. When IsEmpty matches, its result stands over DEFAULT;
            // when IsNotEmpty fails, DEFAULT's result is the one returned.
            Assert.Equal("empty", Run("FIELD{ Name=Phone; } IF{ Condition=IsEmpty; Action=SetResult; Result=empty; } DEFAULT{ Action=SetResult; Result=default; }", id).ResultString);
            Assert.Equal("default", Run("FIELD{ Name=Phone; } IF{ Condition=IsNotEmpty; Action=SetResult; Result=set; } DEFAULT{ Action=SetResult; Result=default; }", id).ResultString);
        }

        [Fact]
        public void RecordActionsChangeTheRecordInMemoryAndStoredCreateOthersAndDelete()
        {
            Phone.Home();
            var id = NewAccount("Rec" + U);
            // Edit mode lets the in-memory change be read back from ObjectDataDict.
            var vm = Model(id, SFLayoutMode.LayoutModeEdit);
            // SetFieldInMemory changes only the model, while SetField stores the value.
            // CreateAndMapFields makes a Contact with a literal LastName and AccountId mapped from
            // the record's Id. IsNew puts FALSE into n for this stored record.
            var run = Run("DEFAULT{ Action=SetFieldInMemory; FieldName=Website; FieldValue=psl.example.com; | Action=SetField; FieldName=Description; FieldValue=Stored by PSL;" +
                          $" | Action=CreateAndMapFields; ObjectType=Contact; LastName=\"Child{U}\"; AccountId=Id; ActionShouldComplete=TRUE; ActionShouldDisplay=FALSE;" +
                          " | Action=IsNew; ReturnValue=n; | Action=SetResult; Result=%%n%%; }", vm);
            Assert.True(run.IsValidated);
            Assert.Equal("FALSE", run.ResultString);
            Assert.Equal("psl.example.com", vm.ObjectDataDict["Website"]);
            // Description is read from the store, proving SetField saved it and did not only
            // change the model.
            Assert.Equal("Stored by PSL", Query($"SELECT Description FROM [Account] WHERE Id = '{id}'").Single()["Description"]);
            Assert.Equal($"Child{U}", Query($"SELECT LastName FROM [Contact] WHERE AccountId = '{id}'").Single()["LastName"]);

            // The record deletes itself through an id held in a variable; the result reports the
            // delete and the row is gone.
            run = Run("DEFAULT{ Action=SetVar; VarName=me; VarValue=@@CurrentObjectId; | Action=Delete; ObjectType=Account; ObjectId=%%me%%; }", id);
            Assert.True(run.DidDeleteObject);
            Assert.Empty(Query($"SELECT Id FROM [Account] WHERE Id = '{id}'"));
        }

        [Fact]
        public void QueriesLoadFieldsLoopOverRowsAndBranchOnTheirTest()
        {
            Phone.Home();
            var id = NewAccount("Query" + U);
            // B is created before A, so the ORDER BY in the script, not the insert order, sets the
            // loop order.
            foreach (var last in new[] { "B" + U, "A" + U })
                Save(Phone.OnMain(() => new ObjectDetailPageViewModel("Contact", null, null, SFLayoutMode.LayoutModeCreate,
                    new Dictionary<string, string> { ["LastName"] = last, ["AccountId"] = id })));
            // %%id%% is filled into the query before it runs. QueryReturnFields names column L as
            // Last and adds the row count as QueryCount, and the block Each runs once per row.
            // QueryTest then compares the count and branches to Match or Other.
            const string script = "DEFAULT{ Action=SetVar; VarName=id; VarValue=@@CurrentObjectId; | Action=SqlQuery;" +
                " QueryString=SELECT LastName AS L FROM [Contact] WHERE AccountId = '%%id%%' ORDER BY LastName; QueryReturnFields=L AS Last, @@QueryCount;" +
                " QueryLoop=Each; QueryTest=%%QueryCount%% = COUNT; QueryTestTrue=Match; QueryTestFalse=Other; }" +
                " Each{ Action=AppendToVar; VarName=all; AppendText=%%Last%%,; } Match{ Action=SetResult; Result=%%all%%; } Other{ Action=SetResult; Result=other; }";
            // Rows A and B make all equal to A…,B…, and 2 = 2 sends the run to Match.
            Assert.Equal($"A{U},B{U},", Run(script.Replace("COUNT", "2"), id).ResultString);
            // 2 = 3 fails, so Other sets the result.
            Assert.Equal("other", Run(script.Replace("COUNT", "3"), id).ResultString);
        }

        [Fact]
        public void ModeActionsSwitchOnlineModeAndSyncNowRunsTheAfterSyncTrigger()
        {
            Phone.Home();
            var id = NewAccount("Sync" + U);
            // The after-sync trigger is a script whose SqlQuery runs an UPDATE on this account.
            Set("pulsar.sync.aftersynctrigger", $"DEFAULT{{ Action=SqlQuery; QueryString=UPDATE [Account] SET Description = 'after sync' WHERE Id = '{id}'; }}");
            try {
                // SetOffline turns off the online manager's OnlineEnabled flag.
                Run("DEFAULT{ Action=SetOffline; }", id);
                Assert.False(Phone.OnMain(() => OnlineManager.Instance.OnlineEnabled));
                // SetOnline turns the flag back on before SyncNow starts a sync, and the
                // after-sync trigger runs when that sync completes.
                Run("DEFAULT{ Action=SetOnline; | Action=SyncNow; }", id);
                Assert.True(Phone.OnMain(() => OnlineManager.Instance.OnlineEnabled));
                // Polls up to 100 × 200 ms, about 20 seconds, for the trigger's update.
                for (int i = 0; i < 100 && Query($"SELECT Description FROM [Account] WHERE Id = '{id}'").Single()["Description"] != "after sync"; i++)
                    Thread.Sleep(200);
                Assert.Equal("after sync", Query($"SELECT Description FROM [Account] WHERE Id = '{id}'").Single()["Description"]);
            } finally {
                // Clearing the trigger keeps later syncs in other tests from running it.
                Set("pulsar.sync.aftersynctrigger", "");
            }
        }

        [Fact]
        public void ErrorsStopTheBlockAndLeaveTheRuleUnvalidated()
        {
            Phone.Home();
            var id = NewAccount("Err" + U);
            // An unknown action, an Alert with no Message and an unknown field each stop the block
            // before SetResult and leave the run unvalidated.
            foreach (var bad in new[] { "Action=Explode;", "Action=Alert; Title=no message;", "Action=SetFieldInMemory; FieldName=Nope__c; FieldValue=x;" }) {
                var run = Run("DEFAULT{ " + bad + " | Action=SetResult; Result=reached; }", id);
                Assert.False(run.IsValidated);
                Assert.Equal("", run.ResultString);
            }
            var parent = Model(id, SFLayoutMode.LayoutModeDisplay);
            // A multi-edit model over one empty row, with this account as its parent.
            var multi = Phone.OnMain(() => new MultiEditPageViewModel("Contact", null, MultiCreateMode_t.CreateNoMultiSelect, new List<IDictionary<string, string>> { new Dictionary<string, string>() }, parent));
            // On the multi-edit model even a plain variable script is not validated and gives an
            // empty result.
            var result = Wait(Phone.OnMain(() => new PSL(multi).Execute("DEFAULT{ Action=SetVar; VarName=a; VarValue=\"1\"; | Action=SetResult; Result=%%a%%; }", "")));
            Assert.False(result.IsValidated);
            Assert.Equal("", result.ResultString);
            // IsChanged reads FALSE on an untouched record; with the onSave tag passed to Execute,
            // the same script is not validated.
            const string isChanged = "DEFAULT{ Action=IsChanged; FieldName=Name; ReturnValue=c; | Action=SetResult; Result=%%c%%; }";
            Assert.Equal("FALSE", Run(isChanged, id).ResultString);
            Assert.False(Run(isChanged, id, "pulsar.onSave.Account").IsValidated);
            // Custom labels: a missing Labels key gives no names, and a repeated return name is overwritten.
            Assert.Equal("done", Run("DEFAULT{ Action=GetCustomLabels; ReturnLabels=x; | Action=GetCustomLabels; Labels=Nope; ReturnLabels=y;" +
                                     " | Action=GetCustomLabels; Labels=Nope; ReturnLabels=y; | Action=SetResult; Result=done%%y%%; }", id).ResultString);
        }

        [Fact]
        public void ABranchChoiceRunsTheChosenBlockBeforeTheScriptEnds()
        {
            // The branch alert needs a display-mode model of a stored record.
            Phone.Home();
            var vm = Model(NewAccount("Branch" + U), SFLayoutMode.LayoutModeDisplay);
            // Execute stays pending while the alerts wait for answers, so the task is kept and
            // answered before Wait.
            var asked = Phone.OnMain(() => new PSL(vm).Execute("DEFAULT{ Action=Alert; AlertType=BranchChoice; Message=Branch?; YesButtonAction=Sure; }" +
                " Sure{ Action=Alert; AlertType=ChoiceAlert; Message=Sure?; | Action=SetVar; VarName=r; VarValue=\"chosen\"; } ALL{ Action=SetResult; Result=%%r%%; }", ""));
            // The first Yes answers the branch choice and runs Sure; the second answers Sure's
            // choice alert, after which r is set and ALL reads it.
            Answer("Yes");
            Answer("Yes");
            Assert.Equal("chosen", Wait(asked).ResultString);
            // With no named blocks the choice has nowhere to go, and the block goes on.
            asked = Phone.OnMain(() => new PSL(vm).Execute("DEFAULT{ Action=Alert; AlertType=BranchChoice; Message=Go?; YesButtonAction=Gone; | Action=SetResult; Result=after; }", ""));
            // The answered choice names no block, so the run goes on to the next step.
            Answer("Yes");
            Assert.Equal("after", Wait(asked).ResultString);
        }

        [Fact]
        public void LaunchDocumentRunsFromACustomButtonButIsSkippedInAValidationAndRefusedElsewhere()
        {
            Phone.Home();
            var id = NewAccount("Doc" + U);
            var vm = Model(id, SFLayoutMode.LayoutModeDisplay);
            // One script is used three ways: from a custom button, in a validation run and under
            // the before-save tag.
            const string launch = "DEFAULT{ Action=LaunchDocument; DocumentId=069000000000001AAA; }";
            // The button setting pairs the key doc with the label Open Doc, and buttonActions
            // under that key holds the script; CustomButtonExecuteAction(0) presses the first
            // button.
            Set("pulsar.Account.default.buttons", "doc:Open Doc");
            Set("pulsar.buttonActions.Account.doc", launch);
            Set("pulsar.detail.custombuttons.show", "true");
            try {
                var pressed = Phone.OnMain(() => vm.CustomButtonExecuteAction(0));
                // The button runs the launch, which fails with an alert here and leaves the result
                // unvalidated.
                Assert.Contains("The documents could not be synced", Answer("OK"));
                Assert.False(Wait(pressed).IsValidated);
            } finally {
                // Custom buttons are hidden again even when an assertion fails.
                Set("pulsar.detail.custombuttons.show", "false");
            }
            // With Execute's last argument true, the validation run of the test's name,
            // LaunchDocument is skipped as a direct step and as an IF action, and both runs
            // validate.
            foreach (var script in new[] { launch, "FIELD{ Name=Name; } IF{ Condition=IsNotEmpty; Action=LaunchDocument; DocumentId=069000000000001AAA; }" })
                Assert.True(Wait(Phone.OnMain(() => new PSL(vm).Execute(script, "", null, null, null, true))).IsValidated);
            // Under the before-save tag the same launch is refused.
            Assert.False(Run(launch, id, "pulsar.beforeSave.Account").IsValidated);
        }

        [Fact]
        public void ValidatorsRefuseOnAFailedRuleAllowWithoutOneAndTriggersReportTheirSetting()
        {
            Phone.Home();
            var id = NewAccount("Val" + U);
            // The before-delete rule asks a yes-or-no question for this record's name, and the
            // onCreate rule for child Events refuses with a plain alert.
            Set("pulsar.beforeDelete.Account", $"FIELD{{ Name=Name; }} IF{{ Condition=EqualTo; Values=Val{U}; Action=Alert; AlertType=ChoiceAlert; Message=Delete Val{U}?; }}");
            Set("pulsar.validation.onCreate.Account.Event", $"FIELD{{ Name=Name; }} IF{{ Condition=EqualTo; Values=Val{U}; Action=Alert; Message=No events for Val{U}; }}");
            var vm = Model(id, SFLayoutMode.LayoutModeDisplay);
            var validator = Phone.OnMain(() => new Validator(vm));

            // No before-edit rule is set, so editing is allowed.
            Assert.True(Wait(Phone.OnMain(() => validator.Validate(ValidationAction.BeforeEdit))));
            // The delete choice alert keeps the task pending; No refuses the delete and Yes allows
            // it.
            var asked = Phone.OnMain(() => validator.Validate(ValidationAction.BeforeDelete));
            Answer("No");
            Assert.False(Wait(asked));
            asked = Phone.OnMain(() => validator.Validate(ValidationAction.BeforeDelete));
            Answer("Yes");
            Assert.True(Wait(asked));
            // Nothing is validated after a delete that passed.
            Assert.False(Wait(Phone.OnMain(() => validator.Validate(ValidationAction.BeforeEdit))));

            // A new validator is made because the old one refuses everything after its passed
            // delete.
            validator = Phone.OnMain(() => new Validator(vm));
            // The child type Event selects the validation.onCreate.Account.Event setting, whose
            // alert refuses the create.
            var refused = Phone.OnMain(() => validator.Validate(ValidationAction.BeforeChildCreate, "Event"));
            Assert.Contains("No events for Val" + U, Answer("OK"));
            Assert.False(Wait(refused));
            // ValidationAction.None faults the task, and task.Wait in Wait rethrows it as an
            // AggregateException.
            Assert.Throws<AggregateException>(() => Wait(Phone.OnMain(() => validator.Validate(ValidationAction.None))));

            var trigger = Phone.OnMain(() => new PSLTriggerHandler(vm));
            // With no trigger settings for this record, OnCreate and OnDelete report true and
            // OnCreatePreInit reports false; SettingExists shows that no delete trigger was found.
            Assert.True(Wait(Phone.OnMain(() => trigger.Run(PSLTriggerAction.OnCreate))));
            Assert.False(Wait(Phone.OnMain(() => trigger.Run(PSLTriggerAction.OnCreatePreInit))));
            Assert.True(Wait(Phone.OnMain(() => trigger.Run(PSLTriggerAction.OnDelete))));
            Assert.False(trigger.Result.SettingExists);
        }

        /// <summary>
        /// Setting values are written on the main thread; the 0 only gives OnMain a value to
        /// return.
        /// </summary>
        static void Set(string key, string value) => Phone.OnMain(() => { App.currentSession.ConfSub.setDefaultSetting(key, value); return 0; });

        static T Wait<T>(Task<T> task)
        {
            // A task that has not finished within 60 seconds fails the test; a faulted task throws
            // from task.Wait before its Result is read.
            Assert.True(task.Wait(TimeSpan.FromSeconds(60)), "the script did not finish");
            return task.Result;
        }

        static void Wait(Task task) => Assert.True(task.Wait(TimeSpan.FromSeconds(60)), "the task did not finish");

        /// <summary>
        /// Builds an Account view model for an existing id in the given mode.
        /// </summary>
        static ObjectDetailPageViewModel Model(string id, SFLayoutMode mode) =>
            Phone.OnMain(() => new ObjectDetailPageViewModel("Account", null, id, mode));

        /// <summary>
        /// SaveSObject(true) has to report success, or the test fails at once.
        /// </summary>
        static void Save(ObjectDetailPageViewModel vm) => Assert.True(Wait(Phone.OnMain(() => vm.SaveSObject(true))));

        static string NewAccount(string name, params (string Field, string Value)[] fields)
        {
            // Extra fields go in first, so a Name among them is overwritten by the name argument.
            var values = fields.ToDictionary(f => f.Field, f => f.Value);
            values["Name"] = name;
            var vm = Phone.OnMain(() => new ObjectDetailPageViewModel("Account", null, null, SFLayoutMode.LayoutModeCreate, values));
            Save(vm);
            // The id is read after the save has completed.
            return vm.SObjectId;
        }

        /// <summary>
        /// Builds a new display model for each run, so in-memory changes from an earlier run do not
        /// carry over.
        /// </summary>
        static PSLResult Run(string script, string id, string tag = null, Xamarin.Forms.Page page = null) => Run(script, Model(id, SFLayoutMode.LayoutModeDisplay), tag, page);

        /// <summary>
        /// The script runs with an empty second argument and an optional page and tag, and its
        /// result is awaited under Wait's limit.
        /// </summary>
        static PSLResult Run(string script, ObjectDetailPageViewModel vm, string tag = null, Xamarin.Forms.Page page = null) =>
            Wait(Phone.OnMain(() => new PSL(vm).Execute(script, "", page, null, tag)));

        /// <summary>Waits for the alert a script shows and answers it; returns what the screen showed.</summary>
        static string Answer(string answer)
        {
            // Polls up to 300 × 100 ms, about 30 seconds, for the alert's answer line before
            // tapping it.
            for (int i = 0; i < 300 && !Regex.IsMatch(Phone.Screen, @"\] answer: " + answer + @"\r?\n"); i++)
                Thread.Sleep(100);
            // The screen is captured before the tap, so the caller sees the alert's message.
            var alert = Phone.Screen;
            Phone.Tap(answer);
            return alert;
        }

        /// <summary>The number of the Account Name entry on the edit page.</summary>
        static string NameEntry() => Regex.Match(Phone.Screen, @"Account Name\r?\n\[(\d+)\] entry").Groups[1].Value;
    }
}
