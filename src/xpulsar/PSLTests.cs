/*
 * Builds test scripts as C# strings in a small text language: each DEFAULT or named block holds
 * key = value pairs ended by semicolons, and a '|' starts the next action in the same block. Most
 * scripts are static strings built once when the class is first used. The three methods rebuild
 * their script on every call and first bump the shared Counter, so successive calls produce
 * different field values or query results. Names such as CB1, IS_EVEN, IS_ODD and COMMON_ACTION
 * are blocks defined later in the same string, and %%Name%% marks a variable set by an earlier
 * SetVar or SqlQuery.
 */
using System;
using Xamarin.Forms;
using xpulsar.Models;
using xpulsar.Util;
using xpulsar;
using xpulsar.Navigation;
using Salesforce;

namespace xpulsar
{
    public static class PSLTests
    {
        /// <summary>
        /// Shared by all three script methods and only ever incremented, so the first call of any
        /// of them sees 1, the next 2, and so on.
        /// </summary>
        static int Counter = 0;
        /// <summary>
        /// In a verbatim string a doubled quote is one literal quote, so the message value reaches
        /// the script as "this is a test" in quotes.
        /// </summary>
        public static String Alert_Message =
            @"DEFAULT{ Action=Alert; Message=""this is a test""; }";
        /// <summary>
        /// Same Alert action as above, but the block has an unrelated key in place of Message.
        /// </summary>
        public static String Alert_Message_Missing =
            @"DEFAULT{ Action=Alert; foo=bar; }";

        // ============================ DISPLAY ================================================
        public static String Display_By_Field_AccountId =
            @"DEFAULT{ Action=Display; ObjectType=Account; ObjectIdField=AccountId; }";

        /// <summary>
        /// Identifies the record by a literal id, whereas the Account test above names a field
        /// (AccountId) to take the id from.
        /// </summary>
        public static String Display_By_ObjectId_Case =
            @"DEFAULT{ Action=Display; ObjectType=Case; ObjectId=500d00000033Xxz; }";

        // ============================== DISPLAY ENDS =========================================


        // ============================ CREATE =================================================
        public static String Create_By_ObjectType_Case =
            @"DEFAULT{ Action=Create; ObjectType=Case; }";
        // ============================== CREATE ENDS=========================================


        static String prettyDateTime = Util.DateUtil.getPrettyDateTimeFromNow(giveTime: false);
        /// <summary>
        /// Static initializers run in textual order, so prettyDateTime is already set here; moved
        /// below this field it would still be null and the Subject would end in an empty string.
        /// The date is fixed once per run, not per use. Only the first literal carries @, so the
        /// later pieces are regular strings where \" is one quote.
        /// </summary>
        public static String CreateAndMapFields =

            @"DEFAULT{" +
                "Action = CreateAndMapFields;" +
                "ActionShouldComplete = TRUE;" +
                "ActionShouldDisplay = TRUE;" +
                "ObjectType = Case;" +
                "Status = \"New\";" +
                "Reason = \"Test\";" +
                "Subject = \"PSL TEST 06, auto create: " + prettyDateTime + "\";" +
                "CurrencyIsoCode = \"EUR\";" +
                "Origin = \"Phone\";" +
                "Type = \"Electronic\";" +
            "}";




        /// <summary>
        /// The value is written without quotes, unlike the quoted Message values elsewhere.
        /// </summary>
        public static String WebLink =
            @"DEFAULT{ Action=WLink; Values=http://www.google.com; }";


        /// <summary>
        /// Shows the value forms a SetVar accepts: a quoted literal, @@ tokens, bare field names, a
        /// dotted path, arithmetic, and %%X%%, which refers to the X set first. PrintVars comes
        /// last, after every variable is set.
        /// </summary>
        public static String SetVar =

            "DEFAULT{ " +
                "Action = SetVar;" +
                "VarName = X;" +
                "VarValue = \"42\";" +

                "|Action = SetVar;" +
                "VarName = UserId;" +
                "VarValue = @@CurrentUserId;" +

                "|Action = SetVar;" +
                "VarName = ObjectId;" +
                "VarValue = @@CurrentObjectId;" +

                "|Action = SetVar;" +
                "VarName = Today;" +
                "VarValue = @@Today;" +

                "|Action = SetVar;" +
                "VarName = Name;" +
                "VarValue = Name;" +

                "|Action = SetVar;" +
                "VarName = LastModifiedDate;" +
                "VarValue = LastModifiedDate;" +

                "|Action = SetVar;" +
                "VarName = Rating;" +
                "VarValue = Rating;" +

                "|Action = SetVar;" +
                "VarName = CloseDate;" +
                "VarValue = @@CurrentObject.CloseDate;" +

                "|Action = SetVar;" +
                "VarName = AccountName;" +
                "VarValue = Account.Name;" +

                "|Action = SetVar;" +
                "VarName = Calc1;" +
                "VarValue = 2.3 + 4.7;" +

                "|Action = SetVar;" +
                "VarName = Calc2;" +
                "VarValue = ((2.3 + 4.7) / 3 * %%X%%);" +

                "|Action=PrintVars;" +
           "}";


        /// <summary>
        /// Three quoted strings are stored as S1..S3, then a printf query joins them into the
        /// single returned column C. With the values shown, C is the text 123456789, which the
        /// alert then inserts.
        /// </summary>
        public static String SetVar_Concat_Test =
            "DEFAULT{" +
                "Action = SetVar;" +
                "VarName = S1;" +
                "VarValue = \"123\";" +

                "|Action = SetVar;" +
                "VarName = S2;" +
                "VarValue = \"456\";" +

                "|Action = SetVar;" +
                "VarName = S3;" +
                "VarValue = \"789\";" +

                "|Action = SqlQuery;" +
                "QueryString = SELECT printf('%s%s%s', %%S1%%, %%S2%%, %%S3%%) AS C;" +
                "QueryReturnFields = C;" +

                "|Action = Alert;" +
                "Message = \"Strings (%%S1%%, %%S2%%, %%S3%%) combined into: '%%C%%' \";" +
            "}";


        /// <summary>
        /// Two in-memory edits: LastModifiedDate has a FieldType but no FieldValue, and Subject
        /// gets the counter. A third call yields "Robin (3)".
        /// </summary>
        public static String SetFieldInMemory_On_Object_Case()
        {
            PSLTests.Counter++;

            return
                "DEFAULT{" +
                "Action = SetFieldInMemory;" +
                "FieldName = LastModifiedDate;" +
                "FieldType = TimeStamp;" +

                "|Action = SetFieldInMemory;" +
                "FieldName = Subject;" +
                "FieldType = General;" +
                $"FieldValue = Robin ({PSLTests.Counter});" +
                "}";
        }

        /// <summary>
        /// Uses SetField in place of SetFieldInMemory. Its counter comes from the same Counter, so
        /// calling this after two other script methods gives "(3)".
        /// </summary>
        public static String SetField_On_Object_Case()
        {
            PSLTests.Counter++;

            return
                "DEFAULT{" +
                "Action = SetField;" +
                "FieldName = Subject;" +
                "FieldType = General;" +
                $"FieldValue = Auto saved Subject ({PSLTests.Counter});" +
                "}";
        }



        public static string CloneCurrentObject_All_Fields =
            "DEFAULT{Action = CloneCurrentObject;}";

        /// <summary>
        /// The names after ExcludeFields are one comma-separated value with no spaces.
        /// </summary>
        public static string CloneCurrentObject_Exclude_Fields =
            @"DEFAULT{Action = CloneCurrentObject;ExcludeFields = Name,CloseDate,Rating,AccountId;}";


        // In order to test this:
        //
        // From the SFDC UI
        // - Go to AccounTeam; Create new Account
        // - Click on Opportunities (you may need to add this tab)
        // - New opportunity ==> create multiple opportunities for the account just created
        // - Now go back to the created Account; Click More | Clone | [See some of the fields mapped back to Account]    
        //
        // From Pulsar - should build identical screen as above
        // Just follow instructions below
        public static string CloneRecentObject_All_Fields =
            @"DEFAULT { " +
                    "Action = CloneRecentObject;" +
                    "ObjectType = Opportunity;" +
                    "SortClause = CreatedDate DESC;" +
                    "MatchFields = AccountId;" +
            "}";


        /// <summary>
        /// Builds a branching script. DEFAULT checks X against the queried Y and on a match moves
        /// to CB1. CB1 selects the current Counter as CB_X and tests CB_X % 2 == 0, pairing
        /// QueryTestTrue with IS_EVEN and QueryTestFalse with IS_ODD. On a third call it selects 3.
        /// </summary>
        public static string SqlQuery()
        {
            PSLTests.Counter++;
            // Pieces with $ are interpolated strings, so "}}" and "{{" there produce single
            // braces, e.g. "} IS_EVEN {". The earlier "} CB1 {" has no $ and is written with
            // single braces.
            return
                "DEFAULT { " +
                    "Action = SetVar;" +
                    "VarName = X;" +
                    "VarValue = \"foobar\";" +

                    "|Action = SqlQuery;" +
                    "QueryString = SELECT 'foobar' AS Y;" +
                    "QueryReturnFields = Y;" +
                    "QueryTest = \"%%X%%\"==\"%%Y%%\";" +
                    "QueryTestTrue = CB1;" +

                    "|Action=PrintVars;" +
                "} CB1 {" +

                    "Action = SqlQuery;" +
                        $"QueryString = SELECT {PSLTests.Counter} AS CB_X;" +
                        $"QueryReturnFields = CB_X;" +
                        $"QueryTest = %%CB_X%% % 2 == 0 ;" +
                        $"QueryTestTrue = IS_EVEN;" +
                        $"QueryTestFalse = IS_ODD;" +

                        $"|Action = Alert;" +
                        $"Message = \"Should not get here\";" +
                    $"}} IS_EVEN {{" +

                        $"Action = SetVar;" +
                        $"VarName= EvenOrOdd;" +
                        $"VarValue= \"EVEN\";" +

                        $"|Action = __COMMON_ACTION;" +
                    $"}} IS_ODD {{" +

                        $"Action = SetVar;" +
                        $"VarName= EvenOrOdd;" +
                        $"VarValue= \"ODD\";" +

                        $"|Action = __COMMON_Action;" +
                    $"}} COMMON_ACTION {{" +
                        $"Action = Alert;" +
                        $"Message = \" RESULT IS:  '%%EvenOrOdd%%' \";" +
                $"}}";
        }
    }
}
