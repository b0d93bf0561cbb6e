/*
 * Interprets a small scripting language stored as setting strings and runs it against the current
 * record or a multi-create page. Execute splits the script into named blocks in curly braces. Each
 * block holds actions separated by '|', and each action is a list of key=value pairs separated by
 * ';'. IF, ELSF, ELSE and DEFAULT form a chain in which the first matching condition wins, and ALL
 * runs unconditionally afterwards. ExecuteAction sends each action, by its lower-cased name, to a
 * handler; all handlers share one variable dictionary for the run and fill %%name%% markers from
 * it. Handlers may jump to other named blocks, and instance fields carry the validation flag, the
 * deletion flag, the result string and per-block stop flags back into the returned PSLResult.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Garnovia;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;
using xpulsar.DependencyServices;
using xpulsar.Util;
using xpulsar.Models;
using xpulsar.OnlineStatus;
using xpulsar.Navigation;
using Shiny.BluetoothLE;
using xpulsar.Bluetooth.Models;
using System.Reactive.Linq;

namespace xpulsar
{
    /// <summary>
    /// One instance is bound at construction to a record model or a multi-edit model. Fields such
    /// as _resultString and _settingTag keep their values across calls on the same instance, so
    /// they affect later runs unless those runs overwrite them.
    /// </summary>
    public class PSL
    {
        private static readonly string LogPrefix = "PSL:";

        /// <summary>
        /// Log gives its own logger call only to ERR, WARN and DEBUG. Every other level, including
        /// EMERG, ALERT and CRIT, is written at info level.
        /// </summary>
        private enum LOG_t
        {
            EMERG = 0,
            ALERT = 1,
            CRIT = 2,
            ERR = 3,
            WARN = 4,
            NOTICE = 5,
            INFO = 6,
            DEBUG = 7,
        }

        /// <summary>
        /// UNKNOWN is -1, so the remaining members number upward from 0. ShouldExecuteBlock treats
        /// UNKNOWN as a condition that never matches, so a block with a misspelled condition is
        /// simply skipped.
        /// </summary>
        private enum OPERATOR_t
        {
            UNKNOWN = (-1),
            NOT_EQUAL_TO,
            EQUAL_TO,
            GREATER_THAN,
            LESS_THAN,
            IS_EMPTY,
            IS_NOT_EMPTY,
            DEFAULT,
        }

        /// <summary>
        /// Added to every parsed action dictionary to record which block the action came from. It
        /// is upper case, while GetDictionaryForAction lower-cases every parsed key, so no
        /// key=value pair in a script can overwrite it.
        /// </summary>
        private static readonly string BlockNameKey = "OBDELIN_BLOCK_NAME";
        public static readonly string VarCurrentUserPrefix = "@@CurrentUser.";
        public static readonly string VarCurrentUserId = "@@CurrentUserId";
        public static readonly string VarCurrentProfileId = "@@CurrentProfileId";
        public static readonly string VarCurrentObjectId = "@@CurrentObjectId";
        public static readonly string VarCurrentUsername = "@@CurrentUsername";
        public static readonly string VarCurrentLocale = "@@CurrentUserLocale";
        public static readonly string VarCurrentUserFullName = "@@CurrentUserFullName";
        public static readonly string VarCurrentProfileName = "@@CurrentProfileName";
        public static readonly string VarCurrentRoleId = "@@CurrentRoleId";
        public static readonly string VarCurrentRoleName = "@@CurrentRoleName";
        public static readonly string VarCurrentOrganizationId = "@@CurrentOrganizationId";
        public static readonly string VarCurrentObjectPrefix = "@@CurrentObject.";
        public static readonly string VarCurrentLocation = "@@CurrentLocation";
        public static readonly string VarCurrentScanCode = "@@CurrentScanCode";
        public static readonly string VarToday = "@@Today";
        public static readonly string VarNow = "@@Now";
        /// <summary>
        /// This token is used inside an sqlQuery QueryReturnFields list rather than as a setVar
        /// value. SqlQueryAction stores the row count under the name with its '@' characters
        /// trimmed.
        /// </summary>
        public static readonly string VarQueryCount = "@@QueryCount";
        public static readonly string VarMultiCreateParentId = "@@MultiCreateParentId";
        public static readonly string VarConvertToSFTime = "@@ConvertToSFTime";
        public static readonly string VarConvertFromSFTime = "@@ConvertFromSFTime";
        public static readonly string VarCreatedObjectId = "@@CreatedObjectId";
        public static readonly string VarLastSyncTime = "@@LastSyncTime";
        public static readonly string VarAppVersion = "@@AppVersion";

        /// <summary>
        /// Lower case because GetDictionaryForAction lower-cases keys. A script may write VarName
        /// or VARNAME and still match 'varname' here.
        /// </summary>
        public static readonly string VarName = "varname";
        public static readonly string VarValue = "varvalue";

        /// <summary>
        /// Both flags are reset from the new PSLResult at the start of each Execute run, changed by
        /// actions during the run, and copied back into the result at the end.
        /// </summary>
        private bool _isValidated = false;
        private bool _didDeleteObject = false;
        /// <summary>
        /// Both subsystems are read from the current session once, when the instance is created,
        /// not on each call. ExecuteSetting checks ConfSub for null, but SfSub is used without a
        /// check.
        /// </summary>
        private ISalesforceSubsystem SfSub = App.currentSession.SfSub;
        private IConfigurationSubsystem ConfSub = App.currentSession.ConfSub;

        /// <summary>
        /// Set only by the multi-edit constructor. ExecuteAction reads it only when the target is
        /// MultiCreate, so it stays null for the other targets without harm.
        /// </summary>
        private HashSet<string> _supportedMultiCreateActions;

        /// <summary>
        /// Set only by the record constructor. Most handlers use this property directly, so they
        /// depend on that constructor; after the multi-edit or parameterless constructor it is
        /// null.
        /// </summary>
        private IObjectDataModel ObjectModel { get; set; }
        private MultiEditPageViewModel MultiEditPVM { get; set; }

        /// <summary>
        /// Stays Unknown after the parameterless constructor. Detail and MultiCreate decide which
        /// model the handlers use and, for MultiCreate, which actions may run.
        /// </summary>
        private PSLTarget _pslTarget = PSLTarget.Unknown;
        /// <summary>
        /// Set only by the setResult action and copied into PSLResult.ResultString. It is not
        /// cleared between runs on the same instance.
        /// </summary>
        private string _resultString = "";
        /// <summary>
        /// Execute sets this only when a non-blank tag is passed, so an untagged run keeps the tag
        /// of an earlier run. IsChangedAction and LaunchDocumentTypeAction decide what they allow
        /// by testing it.
        /// </summary>
        private string _settingTag = "";

        // Prevents alert from being shown as toast
        public bool AlertShown { get; set; }

        /// <summary>
        /// Keyed by block name and recreated for each Execute run. ExecuteBlock sets a block's
        /// entry to true before running its actions. A branching action sets it to false, so the
        /// actions after it in that block are skipped once the branch returns.
        /// </summary>
        private Dictionary<string, bool> shouldContinueBlockDict;

        /// <summary>
        /// Matches the condition text without regard to case, so 'EqualTo' and 'EQUALTO' both give
        /// EQUAL_TO. Null, empty or unrecognised text gives UNKNOWN.
        /// </summary>
        private OPERATOR_t GetOperatorType(string operatorString)
        {
            if (operatorString == null)
            {
                return OPERATOR_t.UNKNOWN;
            }

            string operatorStringLower = operatorString.ToLower();
            if (operatorStringLower == "notequalto")
            {
                return OPERATOR_t.NOT_EQUAL_TO;
            }
            else if (operatorStringLower == "equalto")
            {
                return OPERATOR_t.EQUAL_TO;
            }
            else if (operatorStringLower == "greaterthan")
            {
                return OPERATOR_t.GREATER_THAN;
            }
            else if (operatorStringLower == "lessthan")
            {
                return OPERATOR_t.LESS_THAN;
            }
            else if (operatorStringLower == "isempty")
            {
                return OPERATOR_t.IS_EMPTY;
            }
            else if (operatorStringLower == "isnotempty")
            {
                return OPERATOR_t.IS_NOT_EMPTY;
            }
            else if (operatorStringLower == "default")
            {
                return OPERATOR_t.DEFAULT;
            }
            else
            {
                return OPERATOR_t.UNKNOWN;
            }
        }

        /// <summary>
        /// Builds text such as 'PSL:B(if) A(alert) M(message)' and leaves out the B and A parts
        /// when they are blank. A call with block 'if' and no action therefore gives 'PSL:B(if)
        /// M(message)'.
        /// </summary>
        private void Log(LOG_t severity, string message, string block = "", string action = "")
        {
            string lm = LogPrefix;
            if (!string.IsNullOrWhiteSpace(block))
            {
                lm += "B(" + block + ") ";
            }
            if (!string.IsNullOrWhiteSpace(action))
            {
                lm += "A(" + action + ") ";
            }
            lm += "M(" + message + ")";
            if (severity == LOG_t.ERR)
            {
                log.Error(lm);
            }
            else if (severity == LOG_t.WARN)
            {
                log.Warn(lm);
            }
            else if (severity == LOG_t.DEBUG)
            {
                log.Debug(lm);
            }
            else
            {
                log.Info(lm);
            }
        }

        /// <summary>
        /// Binds the interpreter to a record model. Conditions, field actions, object ids and
        /// default values are all read from this model. A null argument throws immediately, so no
        /// later handler meets a null model through this constructor.
        /// </summary>
        public PSL(IObjectDataModel detailPVM)
        {
            if (detailPVM == null)
            {
                throw new System.ArgumentNullException("detailPVM");
            }

            ObjectModel = detailPVM;
            _pslTarget = PSLTarget.Detail;
        }

        public PSL(MultiEditPageViewModel multiEditPVM)
        {
            if (multiEditPVM == null)
            {
                throw new System.ArgumentNullException("multiEditPVM");
            }

            MultiEditPVM = multiEditPVM;
            _pslTarget = PSLTarget.MultiCreate;
            _supportedMultiCreateActions = new HashSet<string>()
            {
                // Action names must be all lower case!
                "alert",
                "setvar",
                "sqlquery",
                "printvars",
                "log"
            };
        }

        /// <summary>
        /// Leaves the target Unknown and ObjectModel null. The static ResolveUserVariables methods
        /// need no instance at all.
        /// </summary>
        public PSL()
        {
        }

        /// <summary>
        /// Runs on the main thread. If any field changed during the run, it hands the set of names
        /// to the detail page model so those fields are redrawn; then it hides the popup, if one
        /// was shown.
        /// </summary>
        private async Task hideHudIfNecessary(LUActivityPopup activityPopup, HashSet<string> fieldsUpdated)
        {
            await Hlp.MainThreadActionAsync(() =>
            {
                if (fieldsUpdated.Count > 0)
                {
                    (ObjectModel as IObjectDetailPageViewModel)?.SetFieldsToRefresh(fieldsUpdated);
                }
                activityPopup?.Hide();
            });
        }

        /// <summary>
        /// Looks up the script by key and runs it with the key as the setting tag. If the
        /// configuration subsystem is null or the setting is missing, it returns IsValidated true,
        /// DidExecute false and SettingExists false, without showing the HUD.
        /// </summary>
        public async Task<PSLResult> ExecuteSetting(string settingKey, string activityMessage, Page contentPage = null, IDictionary<string, string> defaultValuesIn = null, bool forValidation = false)
        {
            Log(LOG_t.INFO, "Executing setting: " + settingKey);

            if (ConfSub == null)
            {
                Log(LOG_t.ERR, "Confsub is null, exiting");
                PSLResult result = new PSLResult { IsValidated = true, DidExecute = false, SettingExists = false, SettingKey = settingKey };
                LogExitAndPSLResult(result);
                return result;
            }

            var psl = "";
            var settingExists = ConfSub.getSetting(settingKey, out psl);
            if (!settingExists)
            {
                Log(LOG_t.WARN, "setting not found");
                PSLResult result = new PSLResult { IsValidated = true, DidExecute = false, SettingExists = false, SettingKey = settingKey };
                LogExitAndPSLResult(result);
                return result;
            }

            var pslResult = await Execute(psl, activityMessage, contentPage, defaultValuesIn, settingKey, forValidation);
            return pslResult;
        }

        /// <summary>
        /// Parses the script into blocks and runs them. IF runs first, then each ELSF in order
        /// until one matches; ELSE and DEFAULT run only if nothing has matched yet, and ALL always
        /// runs. DidExecute reports whether some block in that chain ran its actions. A blank
        /// script counts as executed.
        /// </summary>
        public async Task<PSLResult> Execute(string pslString, string activityMessage, Page contentPage = null, IDictionary<string, string> defaultValuesIn = null, string settingTag = null, bool forValidation = false)
        {
            if (!string.IsNullOrWhiteSpace(settingTag))
            {
                _settingTag = settingTag;
                Log(LOG_t.INFO, "Executing setting: " + settingTag);
            }

            // The result starts out validated and not executed. Every parse failure below returns
            // it with DidExecute false.
            var result = new PSLResult();
            result.IsValidated = true;
            result.DidExecute = false;
            result.SettingExists = true;
            result.SettingKey = settingTag;

            // The HUD is shown before parsing and hidden on each way out, the early returns too.
            LUActivityPopup activityPopup = await ViewUtil.ShowHudIfPossible(contentPage, activityMessage);

            // Collects the names of fields that actions change, so that hideHudIfNecessary can ask
            // the page to refresh exactly those fields.
            HashSet<string> fieldsUpdated = new HashSet<string>();

            if (string.IsNullOrWhiteSpace(pslString))
            {
                Log(LOG_t.WARN, "setting is empty");
                result.DidExecute = true;
                await hideHudIfNecessary(activityPopup, fieldsUpdated);
                LogExitAndPSLResult(result);
                return result;
            }

            // Doubled braces are escapes. '{{' and '}}' are swapped for placeholder words before
            // the split on '}', and each placeholder later becomes a single brace inside the block
            // body. For example, 'IF { message=a {{b}} }' leaves the body ' message=a {b} '.
            var reservedLeftCurlyString = "_LEFT_CURLY_BRACE_";
            var reservedRightCurlyString = "_RIGHT_CURLY_BRACE_";
            var transparentPsl = pslString.TryReplace("{{", reservedLeftCurlyString);
            transparentPsl = transparentPsl.TryReplace("}}", reservedRightCurlyString);

            // Each piece ends where a '}' was, so it has the form 'NAME { body'. Pieces with no
            // '{', such as text after the last block, are skipped below. Because of this split, an
            // action value can hold a literal brace only in its doubled form.
            string[] blockStringArray = transparentPsl.Split("}".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            Dictionary<string, string> fieldActionDict = null;
            List<Dictionary<string, string>> ifActionList = null;
            List<Dictionary<string, string>> elseActionList = null;
            List<string> elseIfBlockStringList = null;
            List<Dictionary<string, string>> defaultActionList = null;
            List<Dictionary<string, string>> allActionList = null;
            Dictionary<string, List<Dictionary<string, string>>> logicBlockActionListDict = null;
            // Reset for each run, so stop flags left by an earlier run on this instance do not
            // carry over.
            shouldContinueBlockDict = new Dictionary<string, bool>();

            for (int i = 0; i < blockStringArray.Length; i++)
            {
                var blockString = blockStringArray[i].Trim(StringUtil.WhitespaceAndNewLineChars());
                // The index is found before the placeholders are turned back into braces, so the
                // first real '{' in the piece is what separates the block name from the body.
                int blockDelimiterIndex = blockString.IndexOf("{");
                if (blockDelimiterIndex != StringUtil.NotFound)
                {
                    blockString = blockString.TryReplace(reservedLeftCurlyString, "{");
                    blockString = blockString.TryReplace(reservedRightCurlyString, "}");
                    var blockContent = blockString.Substring(blockDelimiterIndex + 1, blockString.Length - (blockDelimiterIndex + 1));
                    // Block comments are removed from the body only, after the name has been split
                    // off, so comment text never reaches the key=value parser.
                    blockContent = RemoveBlockCommentsFromBody(blockContent);
                    if (blockContent == null)
                    {
                        Log(LOG_t.ERR, "Fatal: null block detected");
                        result.DidExecute = false;
                        await hideHudIfNecessary(activityPopup, fieldsUpdated);
                        LogExitAndPSLResult(result);
                        return result;
                    }
                    var blockName = blockString.Substring(0, blockDelimiterIndex).Trim(StringUtil.WhitespaceAndNewLineChars());
                    // Block names match without regard to case. A second IF, ELSE, DEFAULT, ALL or
                    // FIELD block replaces the earlier one, while ELSF blocks accumulate in the
                    // order they appear.
                    if (blockName.Equals("FIELD", StringComparison.OrdinalIgnoreCase))
                    {
                        // The FIELD block is a single key=value list, not an action list. Its
                        // 'name' key becomes the field tested by the IF, ELSF and ELSE conditions.
                        fieldActionDict = GetDictionaryForAction(blockContent, "FIELD");
                    }
                    else if (blockName.Equals("IF", StringComparison.OrdinalIgnoreCase))
                    {
                        ifActionList = GetActionListForBlock(blockContent, "IF");
                    }
                    else if (blockName.Equals("ELSE", StringComparison.OrdinalIgnoreCase))
                    {
                        elseActionList = GetActionListForBlock(blockContent, "ELSE");
                    }
                    else if (blockName.Equals("ELSF", StringComparison.OrdinalIgnoreCase))
                    {
                        if (elseIfBlockStringList == null)
                        {
                            elseIfBlockStringList = new List<string>();
                        }

                        // ELSF bodies are kept as raw text and parsed only when the chain reaches
                        // them. Each gets the block name ELSF-0, ELSF-1 and so on, which also keys
                        // its stop flag.
                        elseIfBlockStringList.Add(blockContent);
                    }
                    else if (blockName.Equals("DEFAULT", StringComparison.OrdinalIgnoreCase))
                    {
                        defaultActionList = GetActionListForBlock(blockContent, "DEFAULT");
                    }
                    else if (blockName.Equals("ALL", StringComparison.OrdinalIgnoreCase))
                    {
                        allActionList = GetActionListForBlock(blockContent, "ALL");
                    }
                    else
                    {
                        // Any other name is a named logic block, which an action can call by
                        // writing '__name' as its action or by naming it in a branch key. The name
                        // must be non-empty, contain no whitespace and be unique ignoring case;
                        // otherwise the whole run stops with DidExecute false.
                        if (string.IsNullOrEmpty(blockName))
                        {
                            Log(LOG_t.ERR, "block with missing block name detected");
                            result.DidExecute = false;
                            await hideHudIfNecessary(activityPopup, fieldsUpdated);
                            LogExitAndPSLResult(result);
                            return result;
                        }
                        if (blockName.IndexOfAny(StringUtil.WhitespaceAndNewLineChars()) != StringUtil.NotFound)
                        {
                            Log(LOG_t.ERR, "block name containing spaces or newlines detected (" + blockName + ")");
                            result.DidExecute = false;
                            await hideHudIfNecessary(activityPopup, fieldsUpdated);
                            LogExitAndPSLResult(result);
                            return result;
                        }

                        if (logicBlockActionListDict == null)
                        {
                            logicBlockActionListDict = new Dictionary<string, List<Dictionary<string, string>>>();
                        }

                        // Stored in lower case, which is why every lookup of a named block
                        // lower-cases the requested name first.
                        blockName = blockName.ToLower();
                        if (logicBlockActionListDict.ContainsKey(blockName))
                        {
                            Log(LOG_t.ERR, "duplicate block name detected (" + blockName + ")");
                            result.DidExecute = false;
                            await hideHudIfNecessary(activityPopup, fieldsUpdated);
                            LogExitAndPSLResult(result);
                            return result;
                        }

                        logicBlockActionListDict[blockName] = GetActionListForBlock(blockContent, blockName);
                    }
                }
            }

            // executeSuccess starts false. With no IF block and no ELSF blocks, the ELSE and
            // DEFAULT blocks therefore still get their turn.
            var executeSuccess = result.DidExecute;
            _isValidated = result.IsValidated;
            _didDeleteObject = result.DidDeleteObject;

            // Empty when there is no FIELD block or it has no 'name' key. ExecuteBlock then falls
            // back to the 'field' key of the block's first action.
            var fieldName = fieldActionDict != null && fieldActionDict.ContainsKey("name") ? fieldActionDict["name"] : "";

            var variableDict = new Dictionary<string, string>();

            // Defaults passed by the caller win. Otherwise a record target uses the model's own
            // DefaultValues, and actions such as cloneRecentObject then write into that same
            // dictionary.
            var defaultValues = defaultValuesIn;
            if (_pslTarget != PSLTarget.MultiCreate && defaultValues == null && ObjectModel != null)
            {
                defaultValues = ObjectModel.DefaultValues;
            }

            if (ifActionList != null && ifActionList.Count > 0)
            {
                // For conditional blocks, ExecuteBlock returns whether the condition matched, not
                // whether the actions succeeded. Failed actions show up in IsValidated instead.
                executeSuccess = await ExecuteBlock(ifActionList, fieldName, defaultValues, variableDict, logicBlockActionListDict, fieldsUpdated, false, forValidation);
            }

            if (elseIfBlockStringList != null)
            {
                // Stops at the first ELSF whose condition matches; later ELSF texts are never
                // parsed.
                for (int i = 0; i < elseIfBlockStringList.Count && !executeSuccess; i++)
                {
                    var elseIfBlockActionList = GetActionListForBlock(elseIfBlockStringList[i], "ELSF-" + i);
                    executeSuccess = await ExecuteBlock(elseIfBlockActionList, fieldName, defaultValues, variableDict, logicBlockActionListDict, fieldsUpdated, false, forValidation);
                }
            }

            // ELSE passes isElseClause true, so its condition keys are ignored and it always runs
            // when it is reached.
            if (!executeSuccess && elseActionList != null && elseActionList.Count > 0)
            {
                executeSuccess = await ExecuteBlock(elseActionList, fieldName, defaultValues, variableDict, logicBlockActionListDict, fieldsUpdated, true, forValidation);
            }

            if (!executeSuccess && defaultActionList != null && defaultActionList.Count > 0)
            {
                // The field name 'Default' makes ExecuteBlock run every action without a condition
                // test and report true.
                executeSuccess = await ExecuteBlock(defaultActionList, "Default", defaultValues, variableDict, logicBlockActionListDict, fieldsUpdated, false, forValidation);
            }

            if (allActionList != null && allActionList.Count > 0)
            {
                // ALL always runs after the chain, and its outcome does not change DidExecute.
                // Action failures inside it still clear IsValidated.
                await ExecuteBlock(allActionList, "All", defaultValues, variableDict, logicBlockActionListDict, fieldsUpdated, false, forValidation);
            }

            result.DidExecute = executeSuccess;
            result.IsValidated = _isValidated;
            result.DidDeleteObject = _didDeleteObject;

            ifActionList = elseActionList = defaultActionList = allActionList = null;
            logicBlockActionListDict = null;

            fieldName = null;
            defaultValues = null;

            // Holds whatever the last setResult action stored, in this run or an earlier one on
            // this instance.
            result.ResultString = _resultString;

            await hideHudIfNecessary(activityPopup, fieldsUpdated);

            LogExitAndPSLResult(result);

            return result;
        }

        // Have to remove the / ** and * - / - style comments from the body
        // string before executing.
        // General strategy here:
        //   1) Create a dictionary from comment-start index to comment-end index
        //   2) Compute the lengths of each dictionary entry
        //   3) Replace contents of the original strng with zero width
        //      spaces of the appropriate length
        //   4) Do a String.Replace on the zero width spaces in descending
        //      order by length. This will avoid the following situation:
        //      1) say you have two comment blocks: "/ * blah * /" and
        //         "/ * blah blahbalhbalbha * /".
        //      2) In the first pass of String.Replace, the first comemnt
        //         block will be removed
        //      3) In the second pass, the second comment block will
        //         consider "blahbalblahbalbla * /" to be part of itself,
        //         because it will have been updated to read:
        //         "/ * blah blahbalhbalbha * /blahbalblahbalbha * /". Which
        //         will cause an error.
        //      4) To avoid this, by replacing with zero width spaces first,
        //         the index positions for the original comment blocks are
        //         maintained until its String.Replace pass. Since the
        //         larger comment blocks are done first, this eliminates
        //         the above stated issue
        private string RemoveBlockCommentsFromBody(string block)
        {
            var materials = block;
            var strs = GetCommentedStringsToRemoveFromBody(ref materials);
            return strs.Aggregate(materials, (current, key) => current.Replace(key, string.Empty));
        }

        private List<string> GetCommentedStringsToRemoveFromBody(ref string body)
        {
            var dict = GetBlockCommentIndexesForBody(body);
            var toRemove = new List<string>();
            foreach (var (key, value) in dict)
            {
                var loc = int.Parse(key);
                var len = int.Parse(value) - loc + 2;
                var zeroWidthString = string.Empty;
                for (var i = 0; i < len; i++)
                {
                    zeroWidthString += "\u200B";
                }
                body = body?.Remove(loc, len);
                body = body?.Insert(loc, zeroWidthString);
                toRemove.Add(zeroWidthString);
            }
            toRemove = toRemove.OrderByDescending(a => a.Length).ToList();
            return toRemove;
        }

        private Dictionary<string, string> GetBlockCommentIndexesForBody(string body)
        {
            var startingIndexes = new List<int>();
            var endingIndexes = new List<int>();
            for (var i = 0; i < body.Length; i++)
            {
                var c = body[i];
                if (c != '/') continue;
                if (i + 1 < body.Length)
                {
                    var n = body[i + 1];
                    if (n == '*')
                    {
                        // starting
                        startingIndexes.Add(i);
                    }
                    else if (i > 0)
                    {
                        var p = body[i - 1];
                        if (p == '*')
                        {
                            // ending
                            endingIndexes.Add(i - 1);
                        }
                    }
                }
                else if (i > 0)
                {
                    var p = body[i - 1];
                    if (p == '*')
                    {
                        endingIndexes.Add(i - 1);
                    }
                }
            }
            return GetStartingClosingCommentBlocksDictionary(startingIndexes, endingIndexes);
        }

        /// <summary>
        /// Pairs each end with the nearest unused start at or before it. Starts are ascending and
        /// the loop breaks once it passes the end, so the last qualifying start wins. For starts 0
        /// and 10 and ends 5 and 15, end 5 takes 0 and end 15 takes 10. An end with no free start
        /// before it is dropped, and an unpaired start stays in the text.
        /// </summary>
        private Dictionary<string, string> GetStartingClosingCommentBlocksDictionary(
            List<int> startingBlockIndexes,
            List<int> endingBlockIndexes)
        {
            var dict = new Dictionary<string, string>();
            foreach (var ending in endingBlockIndexes)
            {
                var gClosest = int.MaxValue;
                foreach (var start in startingBlockIndexes)
                {
                    var key = start.ToString();
                    if (dict.ContainsKey(key)) continue;
                    if (start > ending) break;
                    var gDiff = Math.Abs(ending - gClosest);
                    var diff = Math.Abs(ending - start);
                    if (diff < gDiff)
                    {
                        gClosest = start;
                    }
                }

                if (gClosest != int.MaxValue)
                {
                    dict.Add(gClosest.ToString(), ending.ToString());
                }
            }

            return dict;
        }

        private void LogExitAndPSLResult(PSLResult result)
        {
            Log(LOG_t.INFO, string.Format(
                "Exiting setting {0} (SettingExists:{1}, DidExecute:{2}, IsValidated:{3})",
                result.SettingKey,
                result.SettingExists,
                result.DidExecute,
                result.IsValidated
            ));
        }

        /// <summary>
        /// fieldName selects one of two modes. 'DEFAULT' or 'ALL', in any case, runs the actions
        /// unconditionally and returns true. Any other value first tests the block's condition,
        /// using fieldName or else the first action's 'field' key, and returns whether the
        /// condition held. In both modes, actions run in order until one returns false or the
        /// block's stop flag is cleared.
        /// </summary>
        private async Task<bool> ExecuteBlock(List<Dictionary<string, string>> actionList, string fieldName, IDictionary<string, string> defaultValues, Dictionary<string, string> variableDict, Dictionary<string, List<Dictionary<string, string>>> logicBlockDict, HashSet<string> fieldsUpdated, bool isElseClause, bool forValidation = false)
        {
            bool ret = false;

            // GetActionListForBlock always returns at least one entry, because splitting even an
            // empty body gives one segment, so index 0 is present for parsed lists. The first
            // action's block name keys the stop flag for the whole list.
            string blockName = actionList[0][BlockNameKey];
            shouldContinueBlockDict[blockName] = true;
            if (actionList.Count > 0)
            {
                if (fieldName.Equals("DEFAULT", StringComparison.OrdinalIgnoreCase) ||
                    fieldName.Equals("ALL", StringComparison.OrdinalIgnoreCase))
                {
                    for (var i = 0; i < actionList.Count && shouldContinueBlockDict[blockName]; i++)
                    {
                        Dictionary<string, string> currAction = actionList[i];
                        ret = await ExecuteAction(currAction, defaultValues, variableDict, logicBlockDict, fieldsUpdated, forValidation);
                        if (!ret)
                        {
                            break;
                        }
                    }
                    // if any action in the list fails then the whole action execute will fail
                    if (ret == false)
                    {
                        _isValidated = false;
                    }
                }
                else
                {
                    bool executeThisBlock = false;
                    // The condition keys field, condition, values and valuetype are read from the
                    // first action only; the later actions in the block are simply run.
                    var block = actionList[0];
                    if (string.IsNullOrEmpty(fieldName))
                    {
                        fieldName = block.ContainsKey("field") ? block["field"] : "";
                    }
                    // An ELSE block skips the test entirely; every other block runs only when
                    // ShouldExecuteBlock reports a match.
                    executeThisBlock = isElseClause || ShouldExecuteBlock(fieldName, block);

                    if (executeThisBlock)
                    {
                        for (var i = 0; i < actionList.Count && shouldContinueBlockDict[blockName]; i++)
                        {
                            Dictionary<string, string> currAction = actionList[i];
                            ret = await ExecuteAction(currAction, defaultValues, variableDict, logicBlockDict, fieldsUpdated, forValidation);
                            if (!ret)
                            {
                                break;
                            }
                        }
                        // if any action in the list fails then the whole action execute will fail
                        if (ret == false)
                        {
                            _isValidated = false;
                        }
                    }

                    return executeThisBlock;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the field from the in-memory record through ValueForRelationshipChain and compares
        /// it with the comma-separated 'values'. The list is not trimmed, so 'values=Open,New'
        /// matches New, but with 'values=Open, New' the second entry is ' New'. GreaterThan and
        /// LessThan use only the first value. The method reads ObjectModel, so it needs the record
        /// constructor.
        /// </summary>
        private bool ShouldExecuteBlock(string fieldName, Dictionary<string, string> actionDict)
        {
            bool success = false;

            var obj = SfSub.safeGetSObject(ObjectModel.SObjectType);

            var fieldVal = LayoutUtil.ValueForRelationshipChain(fieldName, obj, ObjectModel.ObjectDataDict.toSObjectData(), false, null);

            string conditionText = actionDict.ContainsKey("condition") ? actionDict["condition"] : "";
            string valueType = actionDict.ContainsKey("valuetype") ? actionDict["valuetype"] : "";
            // A missing valuetype means string comparison; any other given text, whatever it says,
            // selects integer comparison.
            if (valueType.Length == 0)
            {
                valueType = "string";
            }
            OPERATOR_t conditionType = GetOperatorType(conditionText);
            string valuesString = actionDict.ContainsKey("values") ? actionDict["values"] : "";
            List<string> values = new List<string>(valuesString.Split(','));

            if (conditionType == OPERATOR_t.EQUAL_TO)
            {
                if (values.IndexOf(fieldVal) != StringUtil.NotFound)
                {
                    success = true;
                }
            }
            else if (conditionType == OPERATOR_t.NOT_EQUAL_TO)
            {
                if (values.IndexOf(fieldVal) == StringUtil.NotFound)
                {
                    success = true;
                }
            }
            else if (conditionType == OPERATOR_t.IS_EMPTY)
            {
                if (fieldVal.Length == 0)
                {
                    success = true;
                }
            }
            else if (conditionType == OPERATOR_t.IS_NOT_EMPTY)
            {
                if (fieldVal.Length > 0)
                {
                    success = true;
                }
            }
            else if (conditionType == OPERATOR_t.GREATER_THAN)
            {
                // With the default string type, the comparison is String.CompareTo, which follows
                // the current culture and compares text, not numbers: '10' sorts before '9'. Any
                // other value type converts both sides with Convert.ToInt32, which throws
                // FormatException on text such as '3.5'.
                if (valueType == "string")
                {
                    if (fieldVal.CompareTo(values[0]) > 0)
                    {
                        success = true;
                    }
                }
                else
                {
                    int fieldIntVal = Convert.ToInt32(fieldVal);
                    int valueIntVal = Convert.ToInt32(values[0]);
                    if (fieldIntVal > valueIntVal)
                    {
                        success = true;
                    }
                }
            }
            else if (conditionType == OPERATOR_t.LESS_THAN)
            {
                if (valueType == "string")
                {
                    if (fieldVal.CompareTo(values[0]) < 0)
                    {
                        success = true;
                    }
                }
                else
                {
                    int fieldIntVal = Convert.ToInt32(fieldVal);
                    int valueIntVal = Convert.ToInt32(values[0]);
                    if (fieldIntVal < valueIntVal)
                    {
                        success = true;
                    }
                }
            }
            else if (conditionType == OPERATOR_t.DEFAULT)
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Returns false to stop the current block. An action named '__x' jumps to logic block x
        /// after %% substitution, so '__%%next%%' can choose the target at run time. Every other
        /// name is lower-cased and dispatched to its handler below.
        /// </summary>
        private async Task<bool> ExecuteAction(Dictionary<string, string> actionDict, IDictionary<string, string> defaultValues, Dictionary<string, string> variableDict, Dictionary<string, List<Dictionary<string, string>>> logicBlockDict, HashSet<string> fieldsUpdated, bool forValidation = false)
        {
            string blockName = actionDict[BlockNameKey];
            string actionType = actionDict != null && actionDict.ContainsKey("action") ? actionDict["action"] : "";
            // A segment with no 'action' key, such as the empty segment left by a trailing '|', is
            // skipped as a success.
            if (actionType == "")
            {
                Log(LOG_t.WARN, "missing 'action' key for action", blockName);
                return true;
            }

            var prefix = "__";
            var actionPrefixIndex = actionType.IndexOf(prefix);
            if ((actionPrefixIndex == 0))
            {
                var blockString = ReplaceVariablesInString(actionType, variableDict);
                blockString = blockString.Substring(prefix.Length);
                blockString = blockString.ToLowerInvariant();
                // Unresolved markers are only logged; the lookup below then fails unless some
                // block literally has that name.
                if (blockString.IndexOf("%%") != StringUtil.NotFound)
                {
                    Log(LOG_t.ERR, "unresolved variables found (" + blockString + ")", blockName, actionType);
                }
                List<Dictionary<string, string>> actionsList = null;
                if (logicBlockDict == null || !logicBlockDict.ContainsKey(blockString))
                {
                    Log(LOG_t.ERR, "block does not exist (" + blockString + ")", blockName, actionType);
                    return false;
                }
                actionsList = logicBlockDict[blockString];
                if (actionsList != null)
                {
                    // A jump runs its target in DEFAULT mode with validation off, and that mode
                    // reports true whatever the target's actions return. Failures inside the
                    // target still clear the validated flag.
                    return await ExecuteBlock(actionsList, "default", defaultValues, variableDict, logicBlockDict, fieldsUpdated, false, false);
                }

                return false;
            }

            // Lower-cased with the invariant culture, so 'SetVar' and 'setvar' are the same
            // action, both for the multi-create check and for every comparison below.
            actionType = actionType.ToLowerInvariant();

            // This check comes after the '__' jump handling, so jumps are allowed in multi-create
            // even though they are not in the set.
            if (_pslTarget == PSLTarget.MultiCreate)
            {
                if (!_supportedMultiCreateActions.Contains(actionType))
                {
                    Log(LOG_t.ERR, "invalid action for Multi Create", blockName, actionType);
                    return false;
                }
            }

            if (actionType.Equals("getcustomlabels"))
            {
                return await GetCustomLabelsAction(actionDict, variableDict);
            }
            else if (actionType.Equals("alert"))
            {
                return await AlertAction(actionDict, defaultValues, variableDict, logicBlockDict, fieldsUpdated, blockName, actionType);
            }
            else if (actionType.Equals("display"))
            {
                return DisplayAction(actionDict, variableDict, blockName, actionType);
            }
            else if (actionType.Equals("create"))
            {
                return CreateAction(actionDict, defaultValues, blockName, actionType);
            }
            else if (actionType.Equals("createandmapfields"))
            {
                return await CreateAndMapFields(actionDict, defaultValues, variableDict, blockName, actionType);
            }
            else if (actionType.Equals("delete"))
            {
                return DeleteAction(actionDict, variableDict, blockName, actionType);
            }
            else if (actionType.Equals("save"))
            {
                return await SaveAction(actionDict, variableDict, blockName, actionType);
            }
            else if (actionType.Equals("wlink"))
            {
                string url = null;
                // The 'http' prefix is checked before %% substitution, so the configured value
                // itself must begin with http. WebPageAction later forces an http: address into
                // the external browser.
                if (!actionDict.TryGetValue("values", out url) || !url.StartsWith("http"))
                {
                    Log(LOG_t.ERR, "Perform custom action : Values URL is malformed", blockName, actionType);
                    return false;
                }

                url = ReplaceVariablesInString(url, variableDict);
                if (url.IndexOf("%%") != StringUtil.NotFound)
                {
                    Log(LOG_t.ERR, "unresolved variables found (" + url + ")", blockName, actionType);
                }

                actionDict["values"] = url;
                return WebPageAction(actionDict, blockName, actionType);
            }
            else if (actionType.Equals("slink"))
            {
                string url = null;
                if (!actionDict.TryGetValue("values", out url) || !url.StartsWith("http"))
                {
                    Log(LOG_t.ERR, "Perform custom action : Values URL is malformed", blockName, actionType);
                    return false;
                }

                // 'yes' or 'true', in any case, appends the current record id before substitution.
                // An id for which sftool.isGarnoviaId is true is rejected, and the action fails.
                bool appendObjectId = false;
                if (actionDict.TryGetValue("appendobjectid", out string appendObjectIdString))
                {
                    appendObjectIdString = appendObjectIdString.ToLower();
                    if (appendObjectIdString == "yes" || appendObjectIdString == "true")
                    {
                        appendObjectId = true;
                    }
                }

                if (appendObjectId)
                {
                    string objectId = ObjectModel.SObjectId;
                    if (sftool.isGarnoviaId(objectId))
                    {
                        Log(LOG_t.ERR, "Perform custom action : tried to send temporary id to Salesforce", blockName, actionType);
                        return false;
                    }

                    url += objectId;
                }

                url = ReplaceVariablesInString(url, variableDict);
                if (url.IndexOf("%%") != StringUtil.NotFound)
                {
                    Log(LOG_t.ERR, "unresolved variables found (" + url + ")", blockName, actionType);
                }

                // After substitution, the link is passed through the session's authenticated-URL
                // conversion before it is opened.
                url = App.currentSession.AuthenticatedUrlStringForSFDCLinkString(url);

                actionDict["values"] = url;

                // The WebPageAction result is not returned here; slink falls through to the final
                // return true.
                WebPageAction(actionDict, blockName, actionType);
            }
            else if (actionType.Equals("setfield"))
            {
                return await SetFieldAction(actionDict, defaultValues, variableDict, fieldsUpdated, blockName, actionType);
            }
            else if (actionType.Equals("setfieldinmemory"))
            {
                return await SetFieldInMemoryAction(actionDict, defaultValues, variableDict, fieldsUpdated, blockName, actionType);
            }
            else if (actionType.Equals("setlocation"))
            {
                return await SetLocationAction(actionDict, fieldsUpdated, blockName, actionType);
            }
            else if (actionType.Equals("setlocationinmemory"))
            {
                return await SetLocationInMemoryAction(actionDict, fieldsUpdated, blockName, actionType);
            }
            else if (actionType.Equals("setonline"))
            {
                return SetOnlineAction(blockName, actionType);
            }
            else if (actionType.Equals("setoffline"))
            {
                return SetOfflineAction(blockName, actionType);
            }
            else if (actionType.Equals("ischanged"))
            {
                return IsChangedAction(actionDict, variableDict, blockName, actionType);
            }
            else if (actionType.Equals("isnew"))
            {
                return IsNewAction(actionDict, variableDict, blockName, actionType);
            }
            else if (actionType.Equals("setvar"))
            {
                return await SetVariableAction(actionDict, variableDict, blockName, actionType);
            }
            else if (actionType.Equals("sqlquery"))
            {
                return await SqlQueryAction(actionDict, defaultValues, variableDict, logicBlockDict, fieldsUpdated, blockName, actionType);
            }
            else if (actionType.Equals("clonerecentobject"))
            {
                return CloneRecentObjectAction(actionDict, defaultValues, blockName, actionType);
            }
            else if (actionType.Equals("clonecurrentobject"))
            {
                return CloneCurrentObjectAction(actionDict, blockName, actionType);
            }
            else if (actionType.Equals("setresult"))
            {
                return SetResultAction(actionDict, variableDict, blockName, actionType);
            }
            else if (actionType.Equals("registernotification"))
            {
                return RegisterNotificationAction(actionDict, variableDict);
            }
            else if (actionType.Equals("appendtovar"))
            {
                return AppendToVarAction(actionDict, variableDict, blockName, actionType);
            }
            else if (actionType.Equals("printvars"))
            {
                // Shows every variable as a 'name:  value' line in one alert. The alert is queued
                // on the main thread, and the action falls through to the final return true
                // without waiting for it.
                var builder = new StringBuilder();
                foreach (var variable in variableDict)
                {
                    var current = variable.Key + ":  " + variable.Value;
                    builder.AppendLine(current);
                }
                Device.BeginInvokeOnMainThread(() => {
                    ErrorUtil.ShowAlert("Variable Values", builder.ToString());
                });
            }
            else if (actionType.Equals("flow"))
            {
                return FlowAction(actionDict, defaultValues, blockName, actionType);
            }
            else if (actionType.Equals("quickaction"))
            {
                return await QuickActionAction(actionDict, defaultValues, blockName, actionType);
            }
            else if (actionType.Equals("syncnow"))
            {
                return SyncNowAction(actionDict, defaultValues, blockName, actionType);
            }
            else if (actionType.Equals("getobjecttype"))
            {
                return GetObjectTypeAction(actionDict, variableDict, blockName, actionType);
            }
            else if (actionType.Equals("log"))
            {
                return LogTypeAction(actionDict, variableDict);
            }
            else if (actionType.Equals("launchdocument"))
            {
                // During validation runs the document is not opened, and the action counts as a
                // success.
                if (forValidation)
                {
                    return true;
                }
                else
                    return await LaunchDocumentTypeAction(actionDict, variableDict);
            }
            else if (actionType.Equals("calculatesaveformulas"))
            {
                return CalculateSaveFormulas(actionDict, variableDict, blockName, actionType);
            }
            else if (actionType.Equals("readbluetooth"))
            {
                return await ReadFromBluetooth(actionDict, variableDict, blockName, actionType);
            }
            else
            {
                Log(LOG_t.ERR, "unsupported action type (" + actionType + ")", blockName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Discovers devices for the given service and characteristic, picks the device named by
        /// 'device' or asks the user, reads the characteristic and stores the text under 'varname'.
        /// 'device', 'service' and 'characteristic' are read with the indexer outside the try, so a
        /// missing one throws KeyNotFoundException out of this method.
        /// </summary>
        private async Task<bool> ReadFromBluetooth(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict, string blockName, string actionType)
        {
            Log(LOG_t.DEBUG, "Will execute ReadBluetooth PSL action");

            var service = DependencyService.Get<IBluetoothDiscoveryService>();

            if (service == null)
            {
                Log(LOG_t.CRIT, "Bluetooth discovery service is not found. You are unable to read from any device. Contact Administrator");
                await ErrorUtil.ShowAlert("Critical", "Bluetooth discovery service is not found. You are unable to read from any device. Contact Administrator");
                return false;
            }

            var deviceName = actionDict["device"];

            IPeripheral peripheral = null;

            var services = new List<Guid>();

            // A service string shorter than 8 characters is treated as a short UUID and expanded
            // with ToGuidFromShortString; a longer one must parse as a full GUID. The
            // characteristic is always expanded from the short form. 'type' is optional and
            // defaults to empty.
            var characteristics = new BluetoothCharacteristic
            {
                Service = actionDict["service"].Length < 8 ? actionDict["service"].ToGuidFromShortString() : Guid.Parse(actionDict["service"]),
                Characteristics = new List<Guid> { actionDict["characteristic"].ToGuidFromShortString() },
                ValueType = actionDict.ContainsKey("type") ? actionDict["type"] : string.Empty
            };

            var results = await service.DiscoverDevices(characteristics);

            var found = results.Count();
            if (found > 0)
            {
                // The name match ignores case. When no discovered name matches, an action sheet
                // lists every device, and the chosen entry sets peripheral through the closure
                // before the read below.
                peripheral = results.FirstOrDefault(d => !string.IsNullOrEmpty(d.Name) && d.Name.Equals(deviceName, StringComparison.InvariantCultureIgnoreCase));
                if (peripheral == null)
                {
                    var items = new List<ActionSheetItem>();
                    foreach (var p in results)
                    {
                        items.Add(new ActionSheetItem { title = p.Name, action = () => { peripheral = results.FirstOrDefault(r => string.IsNullOrEmpty(r.Name) ? false : r.Name.Equals(p.Name, StringComparison.CurrentCultureIgnoreCase)); } }); 
                    }
                    await ErrorUtil.ShowActionSheet("Select device", items);
                }
            }
            else if (found == 0)
            {
                Log(LOG_t.DEBUG, "No device found");
                return false;
            }

            // Only the 'varname' lookup, the read and the store are inside the try, so their
            // failures are logged and return false instead of throwing.
            try
            {
                var variableName = actionDict["varname"];
                var serviceName = actionDict["service"];
                var characteristicName = actionDict["characteristic"];

                var value = await service.ReadCharacteristic(peripheral, characteristics);

                variableDict[variableName] = value;
            }
            catch (Exception ex)
            {
                Log(LOG_t.ERR, "Exception occured during reading from device. Inner exception: " + ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both 'message' and 'aftertimedelay' are required. The delay goes through int.Parse, so
        /// non-integer text throws FormatException. The title is always the Alert resource string,
        /// and the message gets %% substitution.
        /// </summary>
        private bool RegisterNotificationAction(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict)
        {
            INotificationManager localNotification = DependencyService.Get<INotificationManager>();
            var notification = String.Empty;
            if (actionDict.ContainsKey("message"))
            {
                notification = actionDict["message"];
                notification = ReplaceVariablesInString(notification, variableDict);
            }
            else
            {
                Log(LOG_t.ERR, "missing 'Message' key");
                return false;
            }
            var delay = 0;
            if (actionDict.ContainsKey("aftertimedelay"))
            {
                delay = int.Parse(actionDict["aftertimedelay"]);
            }
            else
            {
                Log(LOG_t.ERR, "missing 'AfterTimeDelay' key");
                return false;
            }

            localNotification.ScheduleNotification(Resources.AppResources.Alert, notification, delay);
            return true;
        }

        /// <summary>
        /// Pairs 'labels' with 'returnlabels' by position and stores each label's text in the
        /// variable at the same position. Spaces are removed from both lists first. With labels
        /// 'A,B,C' and returnlabels 'x,y', only x and y are set, because Zip stops at the shorter
        /// list. The action always returns true.
        /// </summary>
        private async Task<bool> GetCustomLabelsAction(
            Dictionary<string, string> actionDict,
            Dictionary<string, string> variableDict)
        {
            var hasLocaleOverride =
                actionDict.TryGetValue("locale", out var overridenLocale) &&
                !string.IsNullOrEmpty(overridenLocale);
            // Without a 'locale' key, the session's locale is used, and en_US when that is empty.
            // A given locale gets %% substitution instead.
            if (!hasLocaleOverride)
            {
                overridenLocale = App.currentSession?.CurrentUserLocale;
                if (string.IsNullOrEmpty(overridenLocale))
                {
                    log.Error("getCustomLabels: locale is null, using en_US");
                    overridenLocale = "en_US";
                }
            }
            else
            {
                overridenLocale = ReplaceVariablesInString(overridenLocale, variableDict);
            }
            log.Debug("getCustomLabels using locale: " + overridenLocale);

            // remove all whitespaces from string in `labels` and `returnlabels`
            var labels = new List<string>();
            if (actionDict
                .TryGetValue("labels", out var labelsString) &&
                !string.IsNullOrEmpty(labelsString))
            {
                labelsString = labelsString?.Replace(" ", string.Empty);
                labels = labelsString?.Split(",").ToList();
            }
            ErrorUtil.LUAssert(labels != null);
            var returnLabels = new List<string>();
            if (actionDict
                .TryGetValue("returnlabels", out var returnLabelsString) &&
                !string.IsNullOrEmpty(returnLabelsString))
            {
                returnLabelsString = returnLabelsString?.Replace(" ", string.Empty);
                returnLabels = returnLabelsString?.Split(",").ToList();
            }
            ErrorUtil.LUAssert(returnLabels != null);

            var pairs = labels.Zip(returnLabels, (label, returnLabel) => new
            {
                Label = label,
                ReturnLabel = returnLabel
            });

            foreach (var pair in pairs)
            {
                if (pair == null) continue;
                var key = Garnovia.sftool.CS_PROPERTY_CUSTOM_LABEL(pair.Label, overridenLocale);
                string value = null;

                if (Setting.Instance.GetLocalProperty(key, ref value))
                {
                    variableDict[pair.ReturnLabel] = value;
                    continue;
                }

                // try to fallback and return the first -<>- if it exists
                if (!hasLocaleOverride && overridenLocale != "en_US")
                {
                    var split = overridenLocale.Split(new char[] { '_', '-' });
                    if (split.Length > 1)
                    {
                        var firstLocaleInPair = split[0];
                        log.Debug(string.Format(
                            "getCustomLabels did not find value for label name `{0}`, falling back to `{1}`",
                            pair,
                            firstLocaleInPair));
                        key = Garnovia.sftool.CS_PROPERTY_CUSTOM_LABEL(pair.Label, firstLocaleInPair);
                        if (Setting.Instance.GetLocalProperty(key, ref value))
                        {
                            variableDict[pair.ReturnLabel] = value;
                            continue;
                        }
                    }
                    log.Debug(string.Format(
                        "getCustomLabels did not find value for label name `{0}`, falling back to `en_US`",
                        pair));
                    key = Garnovia.sftool.CS_PROPERTY_CUSTOM_LABEL(pair.Label, "en_US");
                    if (Setting.Instance.GetLocalProperty(key, ref value))
                    {
                        variableDict[pair.ReturnLabel] = value;
                        continue;
                    }
                }
                log.Debug(string.Format(
                    "getCustomLabels did not find any value for label name `{0}`",
                    pair));
                // A label found nowhere sets its variable to null, which ReplaceVariablesInString
                // later substitutes as empty text.
                variableDict[pair.ReturnLabel] = null;
            }

            return true;
        }
        
        /// <summary>
        /// The behaviour depends on 'alerttype', compared with case. Missing or DismissAlert shows
        /// the message and continues. DismissCurrentWindow shows it and pops the top page when it
        /// is dismissed. ChoiceAlert waits for the user and stops the block on No. BranchChoice
        /// waits, then runs the block named by 'yesbuttonaction' or 'nobuttonaction'. Any other
        /// type shows nothing and returns true with the run not validated.
        /// </summary>
        private async Task<bool> AlertAction(Dictionary<string, string> actionDict, IDictionary<string, string> defaultValues, Dictionary<string, string> variableDict, Dictionary<string, List<Dictionary<string, string>>> logicBlockDict, HashSet<string> fieldsUpdated, string blockName, string actionType)
        {
            // default to false, we don't want to override user set `_isValidated` to true
            // without an `alert` that sets the DismissCurrentWindow action
            _isValidated = false;

            string alertTitle = null;
            string alertMessage = null;

            string alertType = null;
            string yesButton = Resources.AppResources.Yes;
            string noButton = Resources.AppResources.No;

            if (actionDict.ContainsKey("yesbuttontitle"))
            {
                yesButton = actionDict["yesbuttontitle"];
            }

            if (actionDict.ContainsKey("nobuttontitle"))
            {
                noButton = actionDict["nobuttontitle"];
            }

            if (actionDict.ContainsKey("title"))
            {
                alertTitle = actionDict["title"];
            }

            if (actionDict.ContainsKey("message"))
            {
                alertMessage = actionDict["message"];
                alertMessage = ReplaceVariablesInString(alertMessage, variableDict);
            }
            else
            {
                Log(LOG_t.ERR, "missing 'Message' key", blockName, actionType);
                return false;
            }


            if (!actionDict.TryGetValue("alerttype", out alertType))
            {
                Log(LOG_t.INFO, "missing 'AlertType' key.. Using default 'DismissAlert'", blockName, actionType);
            }

            // Queued on the main thread without waiting, so the next action starts before the user
            // dismisses the alert.
            if (alertType == null || alertType.Equals("DismissAlert"))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    AlertShown = true;
                    ErrorUtil.ShowAlert(alertTitle ?? Resources.AppResources.Alert, alertMessage);
                });
            }
            else if (alertType.Equals("DismissCurrentWindow"))
            {
                // One of the ways the run can end validated despite the reset to false above.
                _isValidated = true;

                Device.BeginInvokeOnMainThread(() =>
                {
                    ErrorUtil.ShowAlert(alertTitle ?? Resources.AppResources.Dismiss, alertMessage, null, "", async (bool yesPressed) =>
                    {
                        Page topPage = App.CurrentApp.GetTopPage();
                        if (topPage != null)
                        {
                            await LUNavigation.PopAsync(false);
                        }
                    });
                });
            }
            else if (alertType.Equals("ChoiceAlert"))
            {
                // The completion source lets this flow wait for a dialog that runs on the main
                // thread; the button callback sets its result.
                var shouldContinueFlow = new TaskCompletionSource<bool>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var title = alertTitle ?? Resources.AppResources.Continue + "?";
                    var message = alertMessage;
                    string cancelButtonLabel = noButton;
                    string positiveButtonLabel = yesButton;
                    var callback = new Action<bool>((bool yesPressed) =>
                    {
                        if (yesPressed)
                        {
                            _isValidated = true;
                        }
                        shouldContinueFlow.SetResult(yesPressed);
                    });
                    await ErrorUtil.ShowAlertAsync(title, message, cancelButtonLabel, positiveButtonLabel, callback);
                });
                bool shouldContinue = await shouldContinueFlow.Task;
                // Returning false stops the block, and ExecuteBlock then clears _isValidated.
                if (!shouldContinue)
                {
                    return false;
                }
            }
            else if (alertType.Equals("BranchChoice"))
            {
                string yesButtonBlock = null;
                string noButtonBlock = null;
                if (actionDict.ContainsKey("yesbuttonaction"))
                {
                    yesButtonBlock = actionDict["yesbuttonaction"];
                }

                if (actionDict.ContainsKey("nobuttonaction"))
                {
                    noButtonBlock = actionDict["nobuttonaction"];
                }
                var tcs = new TaskCompletionSource<bool>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var result = await ErrorUtil.ShowConfirmAsync(
                        alertTitle ?? Resources.AppResources.Choose,
                        alertMessage,
                        yesButton,
                        noButton);
                    tcs.SetResult(result);
                });
                var didPressYes = await tcs.Task;
                // Any answer counts as validated for BranchChoice, whether Yes or No was pressed.
                _isValidated = true;
                // Block names are stored in lower case, so the configured name is lower-cased
                // before the lookup. A missing button key gives null, which lands in the 'does not
                // exist' log below.
                var lookupKey = didPressYes ? yesButtonBlock?.ToLower() : noButtonBlock?.ToLower();

                Log(LOG_t.DEBUG, "BranchChoice Alert, attempt to branch to block (" + lookupKey + ")", blockName, actionType);
                if (lookupKey != null && logicBlockDict != null && logicBlockDict.ContainsKey(lookupKey))
                {
                    var logicBlockActionList = logicBlockDict[lookupKey];
                    if (logicBlockActionList != null)
                    {
                        Log(LOG_t.DEBUG, "branching to block (" + lookupKey + ")", blockName, actionType);

                        // The current block is stopped first, so the actions after this alert do
                        // not run once the branch finishes. The branch's own result is ignored,
                        // and true is returned.
                        shouldContinueBlockDict[blockName] = false;

                        await ExecuteBlock(logicBlockActionList, "Default", defaultValues, variableDict, logicBlockDict, fieldsUpdated, false);
                        return true;
                    }
                }
                else
                {
                    Log(LOG_t.ERR, "block does not exist (" + lookupKey + ")", blockName, actionType);
                }
            }

            return true;
        }

        /// <summary>
        /// Collects record ids from 'objectids' and from running 'whereclause' against the local
        /// table, then asks the subsystem to recompute and store formula fields. An empty id list
        /// means every record of the type, and an empty field list means every formula field. The
        /// action returns true once that call returns; errCont is not read.
        /// </summary>
        private bool CalculateSaveFormulas(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict, string blockName, string actionType)
        {
            string objectType;
            actionDict.TryGetValue("objecttype", out objectType);
            if (objectType == null || !SfSub.haveSObject(objectType))
            {
                Log(LOG_t.ERR, "Object type (" + objectType + ") not found among synced objects", blockName, actionType);
                return false;
            }

            StringList objectIdList = new StringList();
            // if they specify any objectIds, we only calculate those objects
            if (actionDict.ContainsKey("objectids"))
            {
                var objectIds = ReplaceVariablesInString(actionDict["objectids"], variableDict);
                List<string> objectIdsList = new List<string>();
                StringUtil.ParseStringToList(objectIds, out objectIdsList);
                objectIdList.AddList(objectIdsList);
            }

            // for the items specified in the whereclause, we append it to the objectIds so we don't fail when both objectids and whereclause are present
            if (actionDict.ContainsKey("whereclause"))
            {
                // Where-clause values are filled from SQL-safened copies of the variables. The
                // object type is placed in square brackets as the table name.
                var sqlSafeVarDict = GetSQLSafeVarDict(variableDict);
                var whereClause = ReplaceVariablesInString(actionDict["whereclause"], sqlSafeVarDict);
                string sql = "SELECT Id from [" + objectType + "] WHERE " + whereClause;
                var results = QueryUtil.executeQuery(sql);
                if (results != null && results.Count() > 0)
                {
                    foreach (var result in results)
                    {
                        objectIdList.Add(result["Id"]);
                    }
                }
                else
                {
                    // A where clause that matches nothing, with no explicit ids, ends the action
                    // as a success. It does not fall through to the empty id list, which would
                    // mean all records.
                    if (objectIdList.Count <= 0)
                    {
                        Log(LOG_t.INFO, "No objects changed for given object " + objectType, blockName, actionType);
                        return true;
                    }
                }
            }

            // if they don't specify either (both are optional)
            // Default is to calculate and save all formula fields of the given object
            if (objectIdList.Count <= 0)
            {
                Log(LOG_t.WARN, "No WhereClause or ObjectIds specified, will iterate over all " + objectType + " records ...", blockName, actionType);
            }

            StringList fieldNameList = new StringList();
            if (actionDict.ContainsKey("formulafields"))
            {
                var fieldNames = ReplaceVariablesInString(actionDict["formulafields"], variableDict);
                List<string> fieldNamesList = new List<string>();
                StringUtil.ParseStringToList(fieldNames, out fieldNamesList);
                fieldNameList.AddList(fieldNamesList);
            }

            if (fieldNameList.Count <= 0)
            {
                Log(LOG_t.WARN, "No formulaFields specified, will calculate and save all formula fields of " + objectType + " ...", blockName, actionType);
            }

            var errCont = new ErrorContainer();
            SfSub.calculateAndPersistFormulas(errCont, objectType, objectIdList, fieldNameList);
            
            return true;
        }

        /// <summary>
        /// Opens the detail page for a record id given directly in 'objectid' (with substitution)
        /// or read from the current record's field named by 'objectidfield'. 'objecttype' must be
        /// present and synced but is only checked; the page is built from the id alone. Navigation
        /// is queued on the main thread, so true is returned before the page appears.
        /// </summary>
        private bool DisplayAction(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict, string blockName, string actionType)
        {
            string sobjectId = "";
            if (!actionDict.ContainsKey("objecttype"))
            {
                Log(LOG_t.ERR, "missing 'ObjectType' key", blockName, actionType);
                return false;
            }
            string objectType = actionDict["objecttype"];
            ObjectListPageViewModel pvm;
            if (actionDict.ContainsKey("objectid"))
            {
                sobjectId = ReplaceVariablesInString(actionDict["objectid"], variableDict);
            }
            else if (actionDict.ContainsKey("objectidfield"))
            {
                var objectIdField = actionDict["objectidfield"];
                ObjectModel.SObjectData.getField(objectIdField, out sobjectId);
            }
            else
            {
                Log(LOG_t.ERR, "missing 'ObjectId' and 'ObjectIdField' key (specify at least one)", blockName, actionType);
                return false;
            }

            if (string.IsNullOrWhiteSpace(sobjectId))
            {
                Log(LOG_t.ERR, "no value found for 'ObjectId' key", blockName, actionType);
                return false;
            }

            if (string.IsNullOrWhiteSpace(objectType))
            {
                Log(LOG_t.ERR, "no value found for 'ObjectType' key", blockName, actionType);
                return false;
            }

            if (!SfSub.haveSObject(objectType))
            {
                Log(LOG_t.ERR, "Object type (" + objectType + ") not found among synced objects", blockName, actionType);
                return false;
            }

            pvm = new ObjectListPageViewModel(objectType);

            // A 15-character id is converted to its 18-character form when that succeeds;
            // otherwise the id is kept as given.
            sobjectId = SFDCUtil.convert15CharTo18CharId(sobjectId) ?? sobjectId;
            Device.BeginInvokeOnMainThread(async () => {
                Page detailPage = await ViewUtil.DetailPageForObject(sobjectId);
                if (detailPage == null)
                {
                    log.Error("** DetailPage is null for sobjectId : " + sobjectId);
                    return;
                }
                await LUNavigation.PushAsync(detailPage);
            });
            return true;
        }

        /// <summary>
        /// Opens 'values' in an in-app WebPage or, when 'openinexternalbrowser' is true or the
        /// address is http:, through the platform URL handler on a background task. Without
        /// connectivity it shows the no-connectivity message and returns false. Both launch paths
        /// start without waiting, so true does not mean the page opened.
        /// </summary>
        private bool WebPageAction(Dictionary<string, string> actionDict, string blockName, string actionType)
        {
            if (!actionDict.ContainsKey("values"))
            {
                Log(LOG_t.ERR, "missing 'Values' key: needed to specify url string", blockName, actionType);
                return false;
            }
            string urlString = actionDict["values"]?.Trim(StringUtil.WhitespaceAndNewLineChars());
            if (string.IsNullOrEmpty(urlString))
            {
                Log(LOG_t.ERR, "missing url for web page", blockName, actionType);
                return false;
            }
            if (NetworkUtil.HasConnectivity())
            {
                var openInExternal = actionDict.ContainsKey("openinexternalbrowser") && BoolUtil.ToBoolean(actionDict["openinexternalbrowser"]);
                if (urlString.ToLower().StartsWith("http:"))
                {
                    log.Warn("Forcing launch of " + urlString + " in external browser because it is HTTP!");
                    openInExternal = true;
                }
                if (openInExternal)
                {
                    IExternalUrlHandler urlHandler = DependencyService.Get<IExternalUrlHandler>();
                    Task.Run(async () =>
                    {
                        try
                        {
                            await urlHandler.LaunchUrl(urlString);
                        }
                        catch (Exception ex)
                        {
                            log.Error(string.Format("Exception in launching external URL : {0}", ex));
                        }
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => {
                        var pvm = new WebPage(urlString);
                        await LUNavigation.PushAsync(pvm);
                    });
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => {
                    ErrorUtil.ShowNoConnectivityMessage();
                });
                Log(LOG_t.ERR, "action requires network connectivity", blockName, actionType);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts creating a record of 'objecttype', with defaultValues as its initial field
        /// values. If multi-create is enabled for that type and the current record's type id, a
        /// modal multi-create page is pushed; when it finishes, it is popped and the detail pane of
        /// a split page is re-rendered. Otherwise the single-record creation page is pushed. Both
        /// run on the main thread after this returns true.
        /// </summary>
        private bool CreateAction(Dictionary<string, string> actionDict, IDictionary<string, string> defaultValues, string blockName, string actionType)
        {
            if (!actionDict.ContainsKey("objecttype"))
            {
                Log(LOG_t.ERR, "missing 'ObjectType' key", blockName, actionType);
                return false;
            }
            var sobjectType = actionDict["objecttype"];
            if (string.IsNullOrWhiteSpace(sobjectType))
            {
                Log(LOG_t.ERR, "no value found for 'ObjectType' key", blockName, actionType);
                return false;
            }
            
            if (!SfSub.haveSObject(sobjectType))
            {
                Log(LOG_t.ERR, "Object type (" + sobjectType + ") not found among synced objects", blockName, actionType);
                return false;
            }

            if (Setting.Instance.IsMultiCreateEnabled(sobjectType, ObjectModel.RecordTypeId))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Page curr = App.CurrentApp.GetTopPage();
                    LUContentPage cp = null;
                    if (curr is ObjectSplitPage)
                    {
                        ObjectSplitPage osp = curr as ObjectSplitPage;
                        if (osp.Detail is LUContentPage)
                        {
                            cp = osp.Detail as LUContentPage;
                        }
                    }
                    var page = await ViewUtil.MultiCreatePage(ObjectModel, sobjectType,
                        defaultValues, new Action(async () =>
                    {
                        await LUNavigation.PopModalAsync();
                        if (cp != null)
                            await cp.RenderPage();
                    }));

                    var nav = new NavigationPage(page);
                    await LUNavigation.PushModalAsync(nav, false);
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () => {
                    await ViewUtil.HandleDetailPageForCreationAndPush(sobjectType, defaultValues, false);
                });
            }

            return true;
        }

        /// <summary>
        /// Finds the most recent record of 'objecttype' by 'sortclause', optionally limited to
        /// records whose 'matchfields' equal the current defaults. It copies that record's
        /// createable, non-empty, non-excluded fields into defaultValues, then opens creation
        /// through CreateAction. If no row matches, creation still opens with the defaults as they
        /// were.
        /// </summary>
        private bool CloneRecentObjectAction(Dictionary<string, string> actionDict, IDictionary<string, string> defaultValues, string blockName, string actionType)
        {
            // A null defaultValues means there is nothing to match against, so MatchFields is
            // skipped with a warning, and a new empty dictionary receives the copied fields.
            bool defaultsDisabled = defaultValues == null;
            defaultValues = defaultValues ?? new Dictionary<string, string>();

            if (!actionDict.ContainsKey("objecttype"))
            {
                Log(LOG_t.ERR, "missing 'ObjectType' key", blockName, actionType);
                return false;
            }
            var objectType = actionDict["objecttype"];
            if (!SfSub.haveSObject(objectType))
            {
                Log(LOG_t.ERR, "object type not among synced objects (" + objectType + ")", blockName, actionType);
                return false;
            }

            if (!actionDict.ContainsKey("sortclause"))
            {
                Log(LOG_t.ERR, "missing 'SortClause' key", blockName, actionType);
                return false;
            }
            var sortClause = actionDict["sortclause"];

            string[] matchFields = null;
            if (actionDict.ContainsKey("matchfields"))
            {
                if (defaultsDisabled)
                {
                    Log(LOG_t.WARN, "default values required to be passed in if using MatchFields, skipping", blockName, actionType);
                }
                else
                {
                    var matchFieldsStr = actionDict["matchfields"];
                    matchFields = matchFieldsStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                }
            }

            var excludeFieldSet = CreateExcludeFieldSet(actionDict);
            
            var whereConditions = new List<string>();
            
            if (matchFields != null)
            {
                foreach (var matchField in matchFields)
                {
                    var key = matchField.Trim(StringUtil.WhitespaceAndNewLineChars());
                    if (key.Length > 0)
                    {
                        string val = "";
                        // Default keys are lower case, so the match field is looked up lower-cased
                        // but written into the SQL as typed. Single quotes are doubled, so the
                        // default a'b gives Name = 'a''b'. Blank defaults add no condition.
                        if (defaultValues.ContainsKey(key.ToLower()))
                        {
                            val = defaultValues[key.ToLower()];
                            if (!string.IsNullOrWhiteSpace(val))
                            {
                                var condition = key + " = '" + val.Replace("'", "''") + "'";
                                whereConditions.Add(condition);
                            }
                        }
                    }
                }
            }

            string whereClause = "";
            if (whereConditions.Count > 0)
            {
                var whereConditionsString = string.Join(" AND ", whereConditions);
                whereClause = "WHERE " + whereConditionsString;

            }
            
            // Example: objecttype Case, sortclause 'CreatedDate DESC' and one match give SELECT *
            // FROM [Case] WHERE Status = 'New' ORDER BY CreatedDate DESC LIMIT 1. The sort clause
            // is inserted exactly as written.
            var sql = "SELECT * FROM [" + objectType + "] " + whereClause + " ORDER BY " + sortClause + " LIMIT 1";

            var ec = new ErrorContainer();
            var sObjectDataList = new SObjectDataList();
            var dbRes = (DbResult_t)SfSub.readSqlList(ec, sql, sObjectDataList);
            dbRes = ErrorUtil.handleDbResult(dbRes, ec);
            if (dbRes != DbResult_t.DB_RESULT_OK)
            {
                Log(LOG_t.ERR, string.Format("recent object query failed ({0}: {1})", dbRes, sql), blockName, actionType);
                return false;
            }

            if (sObjectDataList.Count == 1)
            {
                var sobj = SfSub.safeGetSObject(objectType);
                var objData = sObjectDataList[0];
                var objDataFields = objData.getFieldsCopy();
                foreach (var current in objDataFields)
                {
                    var fieldName = current.Key;
                    var fieldSchema = sobj.getFieldSchema(fieldName);
                    // Only createable fields are copied, since the values seed a new record;
                    // fields with no schema entry are skipped.
                    if (fieldSchema == null || !fieldSchema.createable)
                    {
                        continue;
                    }
                    var fieldVal = current.Value;
                    var fieldData = fieldVal.value;
                    if (fieldData.Length > 0 && !excludeFieldSet.Contains(fieldName.ToLower()))
                    {
                        // Writes into the dictionary that was passed in, which may be the record
                        // model's own DefaultValues, so the copied values remain there after this
                        // action.
                        defaultValues[fieldName.ToLower()] = fieldData;
                    }
                }
            }
            else
            {
                Log(LOG_t.WARN, "recent object query didn't return any results; will not set defaults...", blockName, actionType);
            }

            actionDict["objecttype"] = objectType;
            // CreateAction receives 'create' as its action name only for its log lines; its result
            // becomes this action's result.
            var ret = CreateAction(actionDict, defaultValues, blockName, "create");
            if (ret == false)
            {
                Log(LOG_t.ERR, "failed to clone", blockName, actionType);
            }

            return ret;
        }

        /// <summary>
        /// Parses 'excludefields' as a comma list of trimmed, lower-case names. Without the key the
        /// set is empty and nothing is excluded.
        /// </summary>
        private HashSet<string> CreateExcludeFieldSet(Dictionary<string, string> actionDict)
        {
            var excludeFieldSet = new HashSet<string>();
            if (actionDict.ContainsKey("excludefields"))
            {
                var excludeFieldsStr = actionDict["excludefields"];
                var excludeFields = excludeFieldsStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var exclude in excludeFields)
                {
                    var field = exclude.Trim(StringUtil.WhitespaceAndNewLineChars());
                    if (!string.IsNullOrEmpty(field))
                    {
                        excludeFieldSet.Add(field.ToLower());
                    }
                }
            }

            return excludeFieldSet;
        }

        /// <summary>
        /// Copies every createable field with a non-empty value from the current record, minus
        /// excluded ones, into a fresh defaults dictionary keyed by lower-case field name. It then
        /// opens creation of a record of the same type. The action dictionary's 'objecttype' is
        /// overwritten, so any type given in the script has no effect.
        /// </summary>
        private bool CloneCurrentObjectAction(Dictionary<string, string> actionDict, string blockName, string actionType)
        {
            var excludeFieldSet = CreateExcludeFieldSet(actionDict);
            var objectType = ObjectModel.SObjectType;
            var obj = SfSub.safeGetSObject(objectType);
            var defaultValues = new Dictionary<string, string>();
            var fieldSchemaList = obj.getFields();
            foreach (var current in fieldSchemaList)
            {
                if (current.createable)
                {
                    string val = "";
                    ObjectModel.SObjectData.getField(current.name, out val);
                    if (val.Length > 0)
                    {
                        string name = current.name.ToLower();
                        if (!excludeFieldSet.Contains(name))
                        {
                            defaultValues[name] = val;
                        }
                    }
                }
            }

            actionDict["objecttype"] = ObjectModel.SObjectType;
            var ret = CreateAction(actionDict, defaultValues, blockName, "create");
            if (ret == false)
            {
                Log(LOG_t.ERR, "failed to clone", blockName, actionType);
            }
            return ret;
        }

        /// <summary>
        /// Returns a new dictionary in which every value has been passed through
        /// StringUtil.SafenSQLString; the run's variables themselves are unchanged. Used wherever
        /// substituted text ends up in SQL or in the result string.
        /// </summary>
        private Dictionary<string, string> GetSQLSafeVarDict(Dictionary<string, string> variableDict)
        {
            var safeVarDict = new Dictionary<string, string>();
            foreach (var k in variableDict)
            {
                var conformed = StringUtil.SafenSQLString(k.Value);
                safeVarDict[k.Key] = conformed;
            }

            return safeVarDict;
        }

        /// <summary>
        /// Stores 'result', after substitution from the SQL-safened variables, as the run's result
        /// string. Unresolved markers are logged, but the text is still stored. A later setResult
        /// in the same run overwrites it.
        /// </summary>
        private bool SetResultAction(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict, string blockName, string actionType)
        {
            if (!actionDict.ContainsKey("result"))
            {
                Log(LOG_t.ERR, "missing 'Result' key", blockName, actionType);
                return false;
            }

            string result = actionDict["result"];
            if (result == null)
            {
                Log(LOG_t.ERR, "no value found for 'Result' key", blockName, actionType);
                return false;
            }

            var sqlSafeVarDict = GetSQLSafeVarDict(variableDict);
            result = ReplaceVariablesInString(result, sqlSafeVarDict);
            if (result.IndexOf("%%") != StringUtil.NotFound)
            {
                Log(LOG_t.ERR, "unresolved variables found (" + result + ")", blockName, actionType);
            }
            _resultString = result;
            return true;
        }

        /// <summary>
        /// Appends the substituted 'appendtext' to the variable named by 'varname', creating the
        /// variable when it is absent. Example: with x = 'ab' and y = 'Z', appendtext '%%y%%c'
        /// leaves x = 'abZc'. Unlike setResult, an unresolved marker fails the action. The appended
        /// values come from the SQL-safened copy of the variables.
        /// </summary>
        private bool AppendToVarAction(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict, string blockName, string actionType)
        {
            if (!actionDict.ContainsKey(VarName))
            {
                Log(LOG_t.ERR, "missing 'VarName' key", blockName, actionType);
                return false;
            }

            string varName = actionDict[VarName];
            if (varName == null)
            {
                Log(LOG_t.ERR, "no value found for 'VarName' key", blockName, actionType);
                return false;
            }

            if (!actionDict.ContainsKey("appendtext"))
            {
                Log(LOG_t.ERR, "missing 'AppendText' key", blockName, actionType);
                return false;
            }

            string appendText = actionDict["appendtext"];
            if (appendText == null)
            {
                Log(LOG_t.ERR, "no value found for 'AppendText' key", blockName, actionType);
                return false;
            }

            var sqlSafeVarDict = GetSQLSafeVarDict(variableDict);
            appendText = ReplaceVariablesInString(appendText, sqlSafeVarDict);
            if (appendText.IndexOf("%%") != StringUtil.NotFound)
            {
                Log(LOG_t.ERR, "'AppendText' value has unresolved variables (" + appendText + ")", blockName, actionType);
                return false;
            }

            bool varNameInDict = variableDict.ContainsKey(varName);
            if (varNameInDict)
            {
                var currVal = variableDict[varName];
                appendText = currVal + appendText;
            }
            variableDict[varName] = appendText;

            return true;
        }

        /// <summary>
        /// Loads each record in turn into the same variable names, so after several rows the
        /// variables hold the last row's values. With zero rows, they keep whatever they held
        /// before.
        /// </summary>
        private void LoadVariableDictFromObjectList(IDictionary<string, string> variableDict, SObjectDataList dataList, HashSet<string> fieldSet)
        {
            var recordCount = dataList.Count;
            for (var recordIndex = 0; recordIndex < recordCount; recordIndex++)
            {
                var recordData = dataList[recordIndex];
                LoadVariableDictFromObject(variableDict, recordData, fieldSet);
            }
        }

        /// <summary>
        /// Each entry is a field name, optionally followed by ' AS alias' with a capital AS and a
        /// space on each side; the alias, when present and non-empty, becomes the variable name.
        /// 'Name AS acctName' stores the Name field under acctName. A field the record lacks is
        /// skipped, so its variable keeps its earlier value.
        /// </summary>
        private void LoadVariableDictFromObject(IDictionary<string, string> variableDict, SObjectData recordData, HashSet<string> fieldSet)
        {
            foreach (var key in fieldSet)
            {
                string val = "";
                var parts = key.Split(new string[] { " AS " }, StringSplitOptions.RemoveEmptyEntries);
                var fieldName = parts[0].Trim(StringUtil.WhitespaceAndNewLineChars());
                var fieldData = new SObjectFieldData();

                bool success = recordData.getField(fieldName, fieldData);
                if (!success)
                {
                    continue;
                }

                val = fieldData.value;

                var actualKey = fieldName;

                if (parts.Length == 2)
                {
                    string alias = parts[1].Trim(StringUtil.WhitespaceAndNewLineChars());
                    if (!string.IsNullOrEmpty(alias))
                    {
                        actualKey = alias;
                    }
                }

                variableDict[actualKey] = val;
            }
        }

        /// <summary>
        /// Runs 'querystring' against the local database after substituting SQL-safened variables.
        /// Update statements go to QueryUtil.UpdateSQLQuery and end the action with its success
        /// flag. For selects, 'queryreturnfields' chooses which columns become variables,
        /// 'queryloop' names a logic block to run once per row, and 'querytest' evaluates an SQL
        /// expression whose result picks the 'querytesttrue' or 'querytestfalse' block.
        /// </summary>
        private async Task<bool> SqlQueryAction(Dictionary<string, string> actionDict, IDictionary<string, string> defaultValues, Dictionary<string, string> variableDict, Dictionary<string, List<Dictionary<string, string>>> logicBlockDict, HashSet<string> fieldsUpdated, string blockName, string actionType)
        {
            if (!actionDict.ContainsKey("querystring"))
            {
                Log(LOG_t.ERR, "missing 'QueryString' key", blockName, actionType);
                return false;
            }
            string queryString = actionDict["querystring"].Trim(StringUtil.WhitespaceAndNewLineChars());

            var sqlSafeVarDict = GetSQLSafeVarDict(variableDict);
            queryString = ReplaceVariablesInString(queryString, sqlSafeVarDict);

            var ec = new ErrorContainer();
            
            if (QueryUtil.isUpdateQuery(queryString))
            {
                var queryResult = await QueryUtil.UpdateSQLQuery(queryString);
                Log(queryResult.Success ? LOG_t.INFO : LOG_t.ERR, queryResult.Message, blockName, actionType);
                return queryResult.Success;
            }

            var dataList = new SObjectDataList();
            
            // A failed read ends the action with false before any variable is set.
            var dbRes = (DbResult_t)SfSub.readSqlList(ec, queryString, dataList);
            dbRes = ErrorUtil.handleDbResult(dbRes, ec);
            if (dbRes != DbResult_t.DB_RESULT_OK)
            {
                Log(LOG_t.ERR, string.Format("failed to process sqlQuery ({0}: {1})", dbRes, queryString), blockName, actionType);
                return false;
            }

            var returnFieldsSet = new HashSet<string>();

            if (actionDict.ContainsKey("queryreturnfields"))
            {
                var queryFieldsStr = actionDict["queryreturnfields"];
                var queryFields = queryFieldsStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var field in queryFields)
                {
                    var key = field.Trim(StringUtil.WhitespaceAndNewLineChars());
                    // @@QueryCount in the return list stores the row count instead of a column.
                    // Trimming the '@' characters gives the variable name, so three rows store
                    // QueryCount = '3'.
                    if (key.Equals(VarQueryCount, StringComparison.OrdinalIgnoreCase))
                    {
                        var val = string.Format("{0}", dataList.Count);
                        var cset = StringUtil.CreateCharArray(false, false, '@');
                        var actualKey = key.Trim(cset);
                        variableDict[actualKey] = val;
                    }
                    else
                    {
                        returnFieldsSet.Add(key);
                    }
                }
            }
            else
            {
                Log(LOG_t.WARN, "missing 'QueryReturnFields' key", blockName, actionType);
            }

            List<Dictionary<string, string>> loopActions = null;
            string logic;
            actionDict.TryGetValue("queryloop", out logic);
            if (logic != null)
            {
                logic = logic.ToLower();
                // Looked up in lower case, like every block name. An unknown name leaves
                // loopActions null, and the rows are then loaded in a single pass instead.
                logicBlockDict.TryGetValue(logic, out loopActions);
            }

            if (loopActions != null && loopActions.Count > 0)
            {
                var recordCount = dataList.Count;
                Log(LOG_t.DEBUG, string.Format("query loop entered ({0}) for {1} iterations", logic, recordCount), blockName, actionType);

                for (var recordIndex = 0; recordIndex < recordCount; recordIndex++)
                {
                    var recordData = dataList[recordIndex];
                    // Each iteration overwrites the return-field variables with that row before
                    // running the loop block, so the block sees one row at a time.
                    LoadVariableDictFromObject(variableDict, recordData, returnFieldsSet);

                    if (!await ExecuteBlock(loopActions, "Default", defaultValues, variableDict, logicBlockDict, fieldsUpdated, false, false))
                    {
                        Log(LOG_t.ERR, string.Format("failed to execute loop actions for the record index #{0}", recordIndex), blockName, actionType);
                        return false;
                    }
                }
            }
            else
            {
                LoadVariableDictFromObjectList(variableDict, dataList, returnFieldsSet);
            }

            if (actionDict.ContainsKey("querytest"))
            {
                var queryTest = actionDict["querytest"].Trim(StringUtil.WhitespaceAndNewLineChars());
                if (string.IsNullOrEmpty(queryTest))
                {
                    Log(LOG_t.ERR, "no value found for 'QueryTest' key", blockName, actionType);
                    return false;
                }
                queryTest = ReplaceVariablesInString(queryTest, GetSQLSafeVarDict(variableDict));
                if (queryTest.IndexOf("%%") != StringUtil.NotFound)
                {
                    Log(LOG_t.ERR, "'QueryTest' value has unresolved variables (" + queryTest + ")", blockName, actionType);
                    return false;
                }

                string queryResult = "";
                // The test runs as its own statement. With three rows, querytest '%%QueryCount%% >
                // 0' becomes SELECT 3 > 0 AS RESULT;. Only the text '1' counts as true.
                queryString = "SELECT " + queryTest + " AS RESULT;";
                var testDataList = new SObjectDataList();
                dbRes = (DbResult_t)SfSub.readSqlList(ec, queryString, testDataList);
                dbRes = ErrorUtil.handleDbResult(dbRes, ec);
                if (dbRes == DbResult_t.DB_RESULT_OK && testDataList.Count == 1)
                {
                    var testData = testDataList[0];
                    testData.getField("RESULT", out queryResult);
                }
                else
                {
                    Log(LOG_t.ERR, string.Format("sql expression failed ({0}: {1})", dbRes, queryString), blockName, actionType);
                    return false;
                }

                var queryTestKey = queryResult == "1" ? "querytesttrue" : "querytestfalse";
                Log(LOG_t.DEBUG, "query test result key (" + queryTestKey + ")", blockName, actionType);
                if (actionDict.ContainsKey(queryTestKey))
                {
                    string lookupKey = actionDict[queryTestKey].ToLower();

                    Log(LOG_t.DEBUG, "query test, attempt to branch to block (" + lookupKey + ")", blockName, actionType);
                    if (logicBlockDict.ContainsKey(lookupKey))
                    {
                        var logicBlockActionList = logicBlockDict[lookupKey];
                        if (logicBlockActionList != null)
                        {
                            Log(LOG_t.DEBUG, "branching to block (" + lookupKey + ")", blockName, actionType);

                            // Stops the rest of the current block; the branch's result becomes
                            // this action's result.
                            shouldContinueBlockDict[blockName] = false;

                            return await ExecuteBlock(logicBlockActionList, "Default", defaultValues, variableDict, logicBlockDict, fieldsUpdated, false, false);
                        }
                    }
                    else
                    {
                        Log(LOG_t.ERR, "block does not exist (" + lookupKey + ")", blockName, actionType);
                    }
                }
                else
                {
                    Log(LOG_t.DEBUG, "query test branch not taken, continuing...", blockName, actionType);
                }
            }
            else
            {
                Log(LOG_t.WARN, "missing 'QueryTest' key", blockName, actionType);
            }

            return true;
        }

        /// <summary>
        /// setOnline and setOffline both build the one-key dictionary that SetOnlineStatus expects,
        /// so the two actions share its logging and its no-change check.
        /// </summary>
        private bool SetOnlineAction(string blockName, string actionType)
        {
            var actionDict = new Dictionary<string, string>
            {
                ["OnlineStatusEnabled"] = "true",
            };
            return SetOnlineStatus(actionDict, blockName, actionType);
        }

        private bool SetOfflineAction(string blockName, string actionType)
        {
            var actionDict = new Dictionary<string, string>
            {
                ["OnlineStatusEnabled"] = "false"
            };
            return SetOnlineStatus(actionDict, blockName, actionType);
        }

        /// <summary>
        /// Switches OnlineManager only when the requested state differs from the current one.
        /// Either way it returns true, as long as the key is present and non-empty.
        /// </summary>
        private bool SetOnlineStatus(Dictionary<string, string> dict, string blockName, string actionType)
        {
            if (!dict.ContainsKey("OnlineStatusEnabled") || dict["OnlineStatusEnabled"].Length == 0)
            {
                Log(LOG_t.ERR, "missing or empty 'OnlineStatusEnabled' key", blockName, actionType);
                return false;
            }

            var status = dict["OnlineStatusEnabled"];

            var isOnlineRequested = BoolUtil.ToBoolean(status);
            var isCurrentlyOnline = OnlineManager.Instance.OnlineEnabled;

            var isCurrentlyOnlineString = isCurrentlyOnline ? "Online" : "Offline";
            var isOnlineRequestedString = isOnlineRequested ? "Online" : "Offline";

            log.Info("SetOnlineStatus: current (" + isCurrentlyOnlineString + ") requested (" + isOnlineRequestedString + ")");

            if (isOnlineRequested == isCurrentlyOnline)
            {
                return true;
            }

            OnlineManager.Instance.OnlineEnabled = isOnlineRequested;
            
            return true;
        }

        /// <summary>
        /// Sets the variable named by 'returnvalue' to TRUE when the in-memory value of 'fieldname'
        /// differs from the stored database value, and to FALSE otherwise. EvaluateFieldFormula
        /// computes both sides, so the name may also be a relationship chain or an expression.
        /// </summary>
        private bool IsChangedAction(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict, string blockName, string actionType)
        {
            if (!actionDict.ContainsKey("fieldname") || actionDict["fieldname"].Length == 0)
            {
                Log(LOG_t.ERR, "missing or empty 'FieldName' key", blockName, actionType);
                return false;
            }
            if (!actionDict.ContainsKey("returnvalue") || actionDict["returnvalue"].Length == 0)
            {
                Log(LOG_t.ERR, "missing or empty 'ReturnValue' key", blockName, actionType);
                return false;
            }

            var fieldName = actionDict["fieldname"];
            var returnVariable = actionDict["returnvalue"];

            variableDict[returnVariable] = "FALSE";

            // In a setting whose tag starts with 'pulsar.onsave', in any case, the action fails
            // and so stops the block, with the variable left at FALSE.
            if (_settingTag.ToLower().StartsWith("pulsar.onsave"))
            {
                log.Error("Calling PSL IsChanged in an onSave trigger is ALWAYS FALSE, did you mean to run this in a beforeSave trigger?");
                return false;
            }

            // A record without an id has no stored copy to compare against, so the result stays
            // FALSE and the block continues.
            if (string.IsNullOrWhiteSpace(ObjectModel.SObjectId))
            {
                log.Error("Calling PSL IsChanged before an object is created, which will always return FALSE!");
                return true;
            }

            string changedFieldValue = EvaluateFieldFormula(fieldName, blockName, actionType, true);
            string unchangedFieldValue = EvaluateFieldFormula(fieldName, blockName, actionType, false);

            if (changedFieldValue != unchangedFieldValue)
            {
                variableDict[returnVariable] = "TRUE";
            }

            return true;
        }

        /// <summary>
        /// Stores TRUE when the in-memory Id evaluates to empty, meaning the record has not been
        /// created yet, and FALSE otherwise.
        /// </summary>
        private bool IsNewAction(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict, string blockName, string actionType)
        {
            if (!actionDict.ContainsKey("returnvalue") || actionDict["returnvalue"].Length == 0)
            {
                Log(LOG_t.ERR, "missing or empty 'ReturnValue' key", blockName, actionType);
                return false;
            }

            var returnVariable = actionDict["returnvalue"];

            variableDict[returnVariable] = "FALSE";

            string idValue = EvaluateFieldFormula("Id", blockName, actionType, true);

            if (string.IsNullOrEmpty(idValue))
            {
                variableDict[returnVariable] = "TRUE";
            }

            return true;
        }

        private async Task<bool> SetVariableAction(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict, string blockName, string actionType)
        {
            if (!actionDict.ContainsKey(VarName))
            {
                Log(LOG_t.ERR, "missing 'VarName' key", blockName, actionType);
                return false;
            }
            if (!actionDict.ContainsKey(VarValue))
            {
                Log(LOG_t.ERR, "missing 'VarValue' key", blockName, actionType);
                return false;
            }

            var varName = actionDict[VarName];
            var varValue = actionDict[VarValue];

            if (string.IsNullOrEmpty(varName))
            {
                Log(LOG_t.ERR, "no value found for 'VarName' key", blockName, actionType);
                return false;
            }
            if (string.IsNullOrEmpty(varValue))
            {
                Log(LOG_t.ERR, "no value found for 'VarValue' key", blockName, actionType);
                return false;
            }

            varValue = ReplaceVariablesInString(varValue, variableDict);

            bool foundUserVar = false;
            // With isSingleVar true, a match is reported only when the entire value is a user
            // token. A null return means the session lacks that value, and the check below fails
            // the action.
            varValue = ResolveUserVariables(varValue, true, out foundUserVar);
            if (foundUserVar)
            {
                if (string.IsNullOrWhiteSpace(varValue))
                {
                    Log(LOG_t.ERR, "missing user value", blockName, actionType);
                    return false;
                }
            }
            else if (varValue.Equals(VarCurrentObjectId, StringComparison.OrdinalIgnoreCase))
            {
                // In multi-create, the token is kept as literal text, since ObjectModel is not set
                // for that target.
                if (_pslTarget != PSLTarget.MultiCreate)
                {
                    varValue = ObjectModel.RawValueForFieldInMemory("Id");
                    if (string.IsNullOrWhiteSpace(varValue))
                    {
                        Log(LOG_t.WARN, "current object id not found", blockName, actionType);
                    }
                }
            }
            else if (varValue.Equals(VarCurrentLocation, StringComparison.OrdinalIgnoreCase))
            {
                // Location is stored as two variables, varname__Latitude__s and
                // varname__Longitude__s, and varname itself is not set. A failed position lookup
                // stores empty strings and still succeeds.
                string varLat = varName + "__Latitude__s";
                string varLong = varName + "__Longitude__s";
                try
                {
                    Position pos = await LocationUtil.GetDevicePositionAsync();
                    variableDict[varLat] = string.Format("{0}", pos.Latitude);
                    variableDict[varLong] = string.Format("{0}", pos.Longitude);
                }
                catch (Exception e)
                {
                    log.Error("Unable to get location! (" + e.Message);
                    variableDict[varLat] = "";
                    variableDict[varLong] = "";
                }
                return true;
            }
            else if (varValue.Equals(VarCurrentScanCode, StringComparison.OrdinalIgnoreCase))
            {
                varValue = BarcodeScannerPage.CurrentScanCode;
                if (string.IsNullOrWhiteSpace(varValue))
                {
                    Log(LOG_t.WARN, "current scancode not found", blockName, actionType);
                }
            }
            else if (varValue.Equals(VarToday, StringComparison.OrdinalIgnoreCase))
            {
                varValue = DateUtil.getSalesforceDateFromToday();
                if (string.IsNullOrWhiteSpace(varValue))
                {
                    Log(LOG_t.ERR, "unable to calculate today's date", blockName, actionType);
                    return false;
                }
            }
            else if (varValue.Equals(VarNow, StringComparison.OrdinalIgnoreCase))
            {
                varValue = DateUtil.getSalesforceDateTimeGMTFromNow();
                if (string.IsNullOrWhiteSpace(varValue))
                {
                    Log(LOG_t.ERR, "unable to calculate the datetime from 'now'", blockName, actionType);
                    return false;
                }
            }
            else if (varValue.Equals(VarMultiCreateParentId, StringComparison.OrdinalIgnoreCase))
            {
                // Outside multi-create, this token is kept as literal text.
                if (_pslTarget == PSLTarget.MultiCreate)
                {
                    varValue = MultiEditPVM.ParentPVM.SObjectId;
                    if (string.IsNullOrWhiteSpace(varValue))
                    {
                        Log(LOG_t.ERR, "multi edit parent object id not found", blockName, actionType);
                        return false;
                    }
                }
            }
            else if (varValue.Equals(VarCreatedObjectId, StringComparison.OrdinalIgnoreCase))
            {
                varValue = ObjectModel.SObjectId;
                if (string.IsNullOrWhiteSpace(varValue))
                {
                    Log(LOG_t.ERR, "created object id not found", blockName, actionType);
                    return false;
                }
            }
            else if (varValue.Equals(VarConvertToSFTime, StringComparison.OrdinalIgnoreCase))
            {
                // Converts the substituted 'timestring' with
                // DateUtil.getSalesforceDateTimeFromPSLDateTime; an empty conversion fails the
                // action.
                if (!actionDict.ContainsKey("timestring"))
                {
                    Log(LOG_t.ERR, "missing 'TimeString' key", blockName, actionType);
                    return false;
                }
                var timeString = actionDict["timestring"];
                if (string.IsNullOrEmpty(timeString))
                {
                    Log(LOG_t.ERR, "no value found for 'TimeString' key", blockName, actionType);
                    return false;
                }

                timeString = ReplaceVariablesInString(timeString, variableDict);

                varValue = DateUtil.getSalesforceDateTimeFromPSLDateTime(timeString);
                if (string.IsNullOrWhiteSpace(varValue))
                {
                    Log(LOG_t.ERR, "unable to convert TimeString to Salesforce datetime (" + timeString + ")", blockName, actionType);
                    return false;
                }
            }
            else if (varValue.Equals(VarConvertFromSFTime, StringComparison.OrdinalIgnoreCase))
            {
                if (!actionDict.ContainsKey("timestring"))
                {
                    Log(LOG_t.ERR, "missing 'TimeString' key", blockName, actionType);
                    return false;
                }
                // Here 'timestring' names a field of the current record, not a time. Its raw value
                // is converted to local time and written as yyyy-MM-dd HH:mm:ss, with a four-digit
                // year and two digits for each other part.
                var fieldName = actionDict["timestring"];
                if (string.IsNullOrEmpty(fieldName))
                {
                    Log(LOG_t.ERR, "no value found for 'TimeString' key", blockName, actionType);
                    return false;
                }
                var timeString = ObjectModel.RawValueForFieldInMemory(fieldName);
                if (string.IsNullOrWhiteSpace(timeString))
                {
                    Log(LOG_t.ERR, string.Format("no current object field found for 'TimeString' key {0}", fieldName), blockName, actionType);
                    return false;
                }

                var dateTime = DateUtil.getLocalDateTimeFromSalesforceDateTime(timeString);
                varValue = string.Format("{0,4}-{1,2}-{2,2} {3,2}:{4,2}:{5,2}", dateTime.Year.ToString("D4"), dateTime.Month.ToString("D2"),
                    dateTime.Day.ToString("D2"), dateTime.Hour.ToString("D2"), dateTime.Minute.ToString("D2"), dateTime.Second.ToString("D2"));

                if (string.IsNullOrWhiteSpace(varValue))
                {
                    Log(LOG_t.ERR, "unable to convert Salesforce TimeString to timestamp (" + timeString + ")", blockName, actionType);
                    return false;
                }
            }
            else if (varValue.Equals(VarLastSyncTime, StringComparison.OrdinalIgnoreCase))
            {
                var syncInfo = SFSubUtilLocator.SubUtil.GetSyncInfo();
                if (syncInfo == null)
                {
                    Log(LOG_t.ERR, "missing sync information", blockName, actionType);
                    return false;
                }
                // A sync that has never succeeded gives the text NEVER instead of a time.
                varValue = (syncInfo.syncSuccessRuns > 0) ? syncInfo.syncWindowEndDate : "NEVER";
            }
            else if (varValue.Equals(VarAppVersion, StringComparison.OrdinalIgnoreCase))
            {
                varValue = GeneratedInfo.GENERATED_BUNDLE_VERSION ?? "0.0.0.0";
            }
            else if (varValue.StartsWith("\"") && varValue.EndsWith("\""))
            {
                // String literal is a quoted string literal
                if (varValue.Length < 2)
                {
                    Log(LOG_t.ERR, "invalid string literal", blockName, actionType);
                    return false;
                }
                varValue = varValue.Substring(1, varValue.Length - 2);
            }
            else if (varValue.StartsWith(VarCurrentObjectPrefix, StringComparison.OrdinalIgnoreCase))
            {
                if (_pslTarget != PSLTarget.MultiCreate)
                {
                    var fieldName = varValue.Substring(VarCurrentObjectPrefix.Length).Trim(StringUtil.WhitespaceAndNewLineChars());
                    if (string.IsNullOrEmpty(fieldName))
                    {
                        Log(LOG_t.ERR, "missing field name (" + varValue + ")", blockName, actionType);
                        return false;
                    }
                    var fieldValue = ObjectModel.RawValueForFieldInMemory(fieldName);
                    // A null value is accepted when the field exists in the schema, so the
                    // variable can end up null, which later substitutes as empty text.
                    if (fieldValue == null)
                    {
                        var exists = SfSub.sObjectHasField(ObjectModel.SObjectType, fieldName);
                        if (!exists)
                        { 
                            Log(LOG_t.ERR, "field name not found in current object (" + ObjectModel.SObjectType + "," + fieldName + ")", blockName, actionType);
                            return false;
                        }
                    }
                    varValue = fieldValue;
                }
            }
            else if (_pslTarget != PSLTarget.MultiCreate)
            {
                // Substitution has already happened above. An empty value fails here; otherwise
                // the text is evaluated, so 'Quantity__c * 2' with Quantity__c = 3 becomes 6.
                var needsFormulaResolve = ReplaceVariablesInString(varValue, variableDict);
                if (string.IsNullOrEmpty(needsFormulaResolve))
                {
                    Log(LOG_t.ERR, "formula resolved to empty string", blockName, actionType);
                    return false;
                }
                varValue = EvaluateFieldFormula(needsFormulaResolve, blockName, actionType);
            }

            variableDict[varName] = varValue;

            return true;
        }

        /// <summary>
        /// Splits the text on * / + -, replaces each operand that is not a number with the field
        /// value it names, and evaluates the result as an SQL expression with SELECT ... AS RESULT,
        /// unless it is a single plain value. useDataInMemory chooses between the record being
        /// edited and the copy stored in the database. Failures give empty text.
        /// </summary>
        private string EvaluateFieldFormula(string formulaString, string blockName, string actionType, bool useDataInMemory = true)
        {
            var ec = new ErrorContainer();

            Log(LOG_t.DEBUG, "evaluating field formula (" + formulaString + ")", blockName, actionType);

            char[] operatorChars = { '*', '/', '+', '-' };
            var operatorCharArray = StringUtil.CreateCharArray(true, true, '(', ')');

            IDictionary<string, string> formulaComponents = new Dictionary<string, string>();
            // Every '-' splits, including one inside a name or a value, so 'a-b' becomes the two
            // operands a and b.
            var formulaComponentsList = formulaString.Split(operatorChars, StringSplitOptions.RemoveEmptyEntries);

            var isInterpolated = false;

            var obj = SfSub.safeGetSObject(ObjectModel.SObjectType);


            foreach (var currComponentString in formulaComponentsList)
            {
                // Operands are trimmed with a character set that includes '(' and ')', so
                // '(Qty__c' gives Qty__c; an operand that trims to nothing is logged and skipped.
                var varName = currComponentString.Trim(operatorCharArray);
                if (string.IsNullOrEmpty(varName))
                {
                    Log(LOG_t.ERR, "empty formula component found", blockName, actionType);
                    continue;
                }
                decimal d;
                var isNumeric = NumberFormatUtil.IsDecimalFromSalesforceString(varName, out d);
                if (isNumeric)
                {
                    Log(LOG_t.DEBUG, "numeric component found (" + varName + ")", blockName, actionType);
                    formulaComponents[varName] = varName;
                }
                else
                {
                    string fieldType;
                    var layout = LayoutUtil.GetPageLayoutForRecord(ObjectModel.ObjectDataDict, ObjectModel.SObjectType);
                    var fieldVal = "";
                    if (useDataInMemory)
                    {
                        (ObjectModel.ObjectDataDict as IObjectDetailPageViewModel)?.RefreshObjectData();
                        var objData = ObjectModel.ObjectDataDict.toSObjectData();
                        
                        fieldVal = LayoutUtil.ValueForRelationshipChain(varName, obj, objData, true, false, layout, out fieldType, out isInterpolated);
                    }
                    else
                    {
                        ErrorUtil.LUAssert(ObjectModel.SObjectType != null);
                        var objectData = new SObjectData();
                        var soupId = ObjectModel.SObjectId ?? string.Empty;
                        // Reads the stored row by the record's id, or by an empty id when the
                        // record has none. A failed read gives an empty value for the operand.
                        var dbRes = (DbResult_t)SfSub.readSObjectData(ec, ObjectModel.SObjectType, soupId, objectData);
                        dbRes = ErrorUtil.handleDbResult(dbRes, ec);
                        if (dbRes != DbResult_t.DB_RESULT_OK)
                        {
                            Log(LOG_t.WARN, "using database - unable to load stored object data (" + ObjectModel.SObjectType + ", " + formulaString + ")", blockName, actionType);
                            fieldVal = "";
                        }
                        else
                        {
                            fieldVal = LayoutUtil.ValueForRelationshipChain(varName, obj, objectData, true, false, layout, out fieldType, out isInterpolated);
                        }
                    }
                    if (fieldVal != null)
                    {
                        Log(LOG_t.DEBUG, "field component found (" + fieldVal + ")", blockName, actionType);
                        // Field values go through SafenSQLString unless the lookup reports them as
                        // interpolated. isInterpolated keeps the flag from the last field operand
                        // and is read again below.
                        if (!isInterpolated)
                        {
                            fieldVal = StringUtil.SafenSQLString(fieldVal);
                        }
                        formulaComponents[varName] = fieldVal;
                    }
                    else
                    {
                        Log(LOG_t.ERR, "field component failed to resolve (" + varName + ")", blockName, actionType);
                    }
                }
            }

            IList<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            foreach (var item in formulaComponents) {
                list.Add(item);
            }
            
            ((List<KeyValuePair<string, string>>)list).Sort((KeyValuePair<string, string> firstPair, KeyValuePair<string, string> nextPair) =>
            {
                return nextPair.Key.Length.CompareTo(firstPair.Key.Length);
            });

            var sql = formulaString;
            for (var i = 0; i < list.Count; i++)
            {
                var currPair = list[i];
                Log(LOG_t.DEBUG, "sql expression, replacing (" + currPair.Key + ") with (" + currPair.Value + ")", blockName, actionType);
                sql = sql.TryReplace(currPair.Key, currPair.Value);
            }
            
            // A leftover %% means a variable marker was never filled, so the formula gives empty
            // text.
            if (sql.IndexOf("%%") != StringUtil.NotFound)
            {
                Log(LOG_t.ERR, "formula did not resolve all variables (" + sql + ")", blockName, actionType);
                return "";
            }

            Log(LOG_t.DEBUG, "sql expression (" + sql + ")", blockName, actionType);

            // A single operand that is not interpolated is returned as its value without SQL.
            // 'Name' gives the name text directly, and '5' gives 5.
            if (formulaComponents.Count == 1 && !isInterpolated)
            {
                return sql;
            }

            var result = "";
            string queryString = "SELECT " + sql + " AS RESULT;";
            var dataList = new SObjectDataList();
            var queryRes = (DbResult_t)SfSub.readSqlList(ec, queryString, dataList);
            if (queryRes == DbResult_t.DB_RESULT_OK && dataList.Count == 1)
            {
                var data = dataList[0];
                data.getField("RESULT", out result);
            }
            else
            {
                Log(LOG_t.ERR, string.Format("sql expression failed ({0}: {1})", queryRes, queryString), blockName, actionType);
            }

            return result;
        }

        /// <summary>
        /// Sets the field in memory, then writes the whole in-memory object to the database on a
        /// worker thread, reloads the model and redraws the top page. The in-memory step has
        /// already checked 'fieldname', so it can be read with the indexer here.
        /// </summary>
        private async Task<bool> SetFieldAction(Dictionary<string, string> actionDict, IDictionary<string, string> defaultValues, Dictionary<string, string> variableDict, HashSet<string> fieldsUpdated, string blockName, string actionType)
        {
            var ret = await SetFieldInMemoryAction(actionDict, defaultValues, variableDict, fieldsUpdated, blockName, actionType);
            if (ret == false)
            {
                Log(LOG_t.ERR, "failed to set field", blockName, actionType);
                return false;
            }

            string fieldName = actionDict["fieldname"];

            (ObjectModel.ObjectDataDict as IObjectDetailPageViewModel)?.RefreshObjectData();
            SObjectData objectData = ObjectModel.ObjectDataDict.toSObjectData();

            ErrorContainer ec = new ErrorContainer();
            DbResult_t dbRes = await Task.Run(() =>
                (DbResult_t)SfSub.updateSObjectData(ec, ObjectModel.SObjectType,
                    ObjectModel.SObjectId, objectData));
            dbRes = ErrorUtil.handleDbResult(dbRes, ec);
            if (dbRes != DbResult_t.DB_RESULT_OK)
            {
                Log(LOG_t.ERR, "failed to update database", blockName, actionType);
                return false;
            }
            
            // The reload after the write makes the model reflect what the database now holds
            // before the page is redrawn.
            await ObjectModel.LoadSObjectData();

            RedrawTopPageIfPossible();
            
            fieldsUpdated.Add(fieldName);
            
            return true;
        }

        /// <summary>
        /// Same steps as SetFieldAction, for the location subfields set in memory. fieldsUpdated
        /// here receives the name exactly as given in 'fieldname', such as Site__c.
        /// </summary>
        private async Task<bool> SetLocationAction(Dictionary<string, string> actionDict, HashSet<string> fieldsUpdated, string blockName, string actionType)
        {
            var success = await SetLocationInMemoryAction(actionDict, fieldsUpdated, blockName, actionType);

            if (!success)
            {
                Log(LOG_t.ERR, "failed to set Location", blockName, actionType);
                return false;
            }

            string fieldName = actionDict["fieldname"];

            (ObjectModel.ObjectDataDict as IObjectDetailPageViewModel)?.RefreshObjectData();
            SObjectData objectData = ObjectModel.ObjectDataDict.toSObjectData();

            ErrorContainer ec = new ErrorContainer();
            DbResult_t dbRes = await Task.Run(() =>
                (DbResult_t)SfSub.updateSObjectData(ec, ObjectModel.SObjectType,
                    ObjectModel.SObjectId, objectData));
            dbRes = ErrorUtil.handleDbResult(dbRes, ec);
            if (dbRes != DbResult_t.DB_RESULT_OK)
            {
                Log(LOG_t.ERR, "failed to update database", blockName, actionType);
                return false;
            }

            await ObjectModel.LoadSObjectData();

            RedrawTopPageIfPossible();


            fieldsUpdated.Add(fieldName);

            return true;
        }

        /// <summary>
        /// async void, so callers continue without waiting for the redraw. For a master-detail
        /// page, its detail page is used. A content page redraws its layout in place, while an
        /// SObjectBasePage is replaced by popping it and pushing a newly built detail page for the
        /// current record.
        /// </summary>
        private async void RedrawTopPageIfPossible()
        {
            Page page = App.CurrentApp.GetTopPage();
            if (page is MasterDetailPage)
            {
                MasterDetailPage mdPage = page as MasterDetailPage;
                page = mdPage.Detail;
            }

            if (page is LUContentPage)
            {
                var contentPage = (LUContentPage)page;
                var tcs = new TaskCompletionSource<bool>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await contentPage.ForceDrawLayout();
                    tcs.SetResult(true);
                });
                await tcs.Task;
            }
            if (page is SObjectBasePage)
            {
                // have to create a new page
                var tcs = new TaskCompletionSource<bool>();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var detailPage = await ViewUtil.DetailPageForObject(ObjectModel.SObjectId);
                    if (detailPage != null)
                    {
                        await LUNavigation.PopAsync(false);
                        await LUNavigation.PushAsync(detailPage);
                    }
                    
                    tcs.SetResult(true);
                });
                await tcs.Task;
            }
        }

        /// <summary>
        /// 'fieldtype' defaults to General. TimeStamp ignores 'fieldvalue' and uses the current GMT
        /// time at minute precision. General converts 15-character ids to 18 characters for
        /// reference and id fields. Image adds the prefix 'ImageResource:' when 'imagetype' is
        /// ImageResource. Any other field type returns false without a log line.
        /// </summary>
        private async Task<bool> SetFieldInMemoryAction(Dictionary<string, string> actionDict, IDictionary<string, string> defaultValues, Dictionary<string, string> variableDict, HashSet<string> fieldsUpdated, string blockName, string actionType)
        {
            var fieldType = actionDict.ContainsKey("fieldtype") ? actionDict["fieldtype"] : "general";
            string fieldValue = null;
            if (!actionDict.ContainsKey("fieldname"))
            {
                Log(LOG_t.ERR, "missing 'FieldName' key", blockName, actionType);
                return false;
            }
            string fieldName = actionDict["fieldname"];
            // The field must exist in the schema of the record's type; this is checked before any
            // work on the value.
            if (!SfSub.sObjectHasField(ObjectModel.SObjectType, fieldName))
            {
                Log(LOG_t.ERR, "no field schema found for field (" + ObjectModel.SObjectType + "," + fieldName + ")", blockName, actionType);
                return false;
            }
            if (!fieldType.Equals("TimeStamp", StringComparison.OrdinalIgnoreCase))
            {
                if (!actionDict.ContainsKey("fieldvalue"))
                {
                    Log(LOG_t.ERR, "missing 'FieldValue' key", blockName, actionType);
                    return false;
                }
                fieldValue = ReplaceVariablesInString(actionDict["fieldvalue"], variableDict);
            }
                
            if (fieldType.Equals("TimeStamp", StringComparison.OrdinalIgnoreCase))
            {
                fieldValue = DateUtil.getSalesforceDateTimeGMTMinutePrecisionFromNow();
            }
            else if (fieldType.Equals("General", StringComparison.OrdinalIgnoreCase))
            {
                if (fieldValue == null)
                {
                    Log(LOG_t.ERR, "no value found for 'FieldValue' key, 'General' field type", blockName, actionType);
                    return false;
                }
                string existingFieldType = SFDCUtil.FieldTypeForField(ObjectModel.SObjectType, fieldName);
                if (existingFieldType.Equals("reference") || existingFieldType.Equals("id"))
                {
                    fieldValue = SFDCUtil.convert15CharTo18CharId(fieldValue) ?? fieldValue;
                }
            }
            else if (fieldType.Equals("Image", StringComparison.OrdinalIgnoreCase))
            {
                if (!actionDict.ContainsKey("imagetype"))
                {
                    Log(LOG_t.ERR, "missing 'ImageType' key", blockName, actionType);
                    return false;
                }
                if (fieldValue == null)
                {
                    Log(LOG_t.ERR, "no value found for 'FieldValue' key, 'Image' field type", blockName, actionType);
                    return false;
                }
                string imagePrefix = "";
                string imageType = actionDict["imagetype"];
                if (imageType.Equals("ImageResource"))
                {
                    imagePrefix = "ImageResource:";
                }
                fieldValue = imagePrefix + fieldValue;
            }
            else
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(fieldName))
            {
                return false;
            }
            await ObjectModel.SaveFieldInMemory(fieldName, fieldValue);
            fieldsUpdated.Add(fieldName);
            
            return true;
        }

        /// <summary>
        /// Only 'DeviceLocation', with exact case, is supported. The field's '__c' suffix is
        /// removed at its last occurrence and the compound subfields are derived from the rest:
        /// Site__c gives Site__Latitude__s and Site__Longitude__s. The given field and both
        /// subfields must exist.
        /// </summary>
        private async Task<bool> SetLocationInMemoryAction(Dictionary<string, string> actionDict, HashSet<string> fieldsUpdated, string blockName, string actionType)
        {
            if (!actionDict.ContainsKey("locationtype"))
            {
                Log(LOG_t.ERR, "missing 'LocationType' key", blockName, actionType);
                return false;
            }

            var locationType = actionDict["locationtype"];

            if (!actionDict.ContainsKey("fieldname"))
            {
                Log(LOG_t.ERR, "missing 'FieldName' key", blockName, actionType);
                return false;
            }

            var fieldName = actionDict["fieldname"];

            string latpos = "";
            string longpos = "";

            if (locationType == "DeviceLocation")
            {
                var pos = await LocationUtil.GetDevicePositionAsync();
                if (pos != null)
                {
                    latpos = string.Format("{0}", pos.Latitude);
                    longpos = string.Format("{0}", pos.Longitude);
                }
            }
            else
            {
                return false;
            }
            if (!SfSub.sObjectHasField(ObjectModel.SObjectType, fieldName))
            {
                Log(LOG_t.ERR, "no field schema found for field (" + ObjectModel.SObjectType + "," + fieldName + ")", blockName, actionType);
                return false;
            }

            var index = fieldName.LastIndexOf("__c");
            if (index != StringUtil.NotFound)
            {
                fieldName = fieldName.Substring(0, index);
            }

            string latField = fieldName + "__Latitude__s";
            string longField = fieldName + "__Longitude__s";

            if (!SfSub.sObjectHasField(ObjectModel.SObjectType, latField))
            {
                Log(LOG_t.ERR, "no field schema found for field (" + ObjectModel.SObjectType + "," + latField + ")", blockName, actionType);
                return false;
            }
            if (!SfSub.sObjectHasField(ObjectModel.SObjectType, longField))
            {
                Log(LOG_t.ERR, "no field schema found for field (" + ObjectModel.SObjectType + "," + longField + ")", blockName, actionType);
                return false;
            }
            // Scale and precision are read from the latitude field and used for both values; a
            // missing or negative number becomes 0.
            int latScale = 0;
            var gotScale = ObjectModel.ObjectInfo.getNumericFieldScale(latField, out latScale);
            if (!gotScale || latScale < 0)
            {
                latScale = 0;
            }

            int latPrecision = 0;
            var gotPrecision = ObjectModel.ObjectInfo.getNumericFieldPrecision(latField, out latPrecision);
            if (!gotPrecision || latPrecision < 0)
            {
                latPrecision = 0;
            }

            string sfdcSafeLatString, prettyPrintValue, errorString;
            bool success = NumberFormatUtil.FormatDecimalFromPrettyDecimal(latpos, latScale, latPrecision, 0, out sfdcSafeLatString, out errorString, out prettyPrintValue);
            if (!success)
            {
                log.Error("SetLocationInMemory: unable to convert to transmission safe format (" + ObjectModel.SObjectType + ":" + latField + ":" + errorString + ")");
                await ErrorUtil.ShowAlertWithEmailLogs(Resources.AppResources.NumericValidation, string.Format(Resources.AppResources.UnableToUpdateXWithYBecauseZ, latField, latpos, errorString));
                return false;
            }

            string sfdcSafeLongString;
            success = NumberFormatUtil.FormatDecimalFromPrettyDecimal(longpos, latScale, latPrecision, 0, out sfdcSafeLongString, out errorString, out prettyPrintValue);
            if (!success)
            {
                log.Error("SetLocationInMemory: unable to convert to transmission safe format (" + ObjectModel.SObjectType + ":" + longField + ":" + errorString + ")");
                await ErrorUtil.ShowAlertWithEmailLogs(Resources.AppResources.NumericValidation, string.Format(Resources.AppResources.UnableToUpdateXWithYBecauseZ, longField, longpos, errorString));
                return false;
            }

            await ObjectModel.SaveFieldInMemory(latField, sfdcSafeLatString);
            await ObjectModel.SaveFieldInMemory(longField, sfdcSafeLongString);
            // Adds the base name without '__c' together with both subfields, so the page refresh
            // covers all three.
            fieldsUpdated.Add(fieldName);
            fieldsUpdated.Add(latField);
            fieldsUpdated.Add(longField);

            return true;
        }

        /// <summary>
        /// Builds field values for a new record of 'objecttype' from every other key in the action,
        /// then creates the record through the multi-create page, the creation page or a direct
        /// save. Keys arrive in lower case from the parser, so the field names in createValues are
        /// lower case, except RecordTypeId.
        /// </summary>
        private async Task<bool> CreateAndMapFields(Dictionary<string, string> actionDict, IDictionary<string, string> defaultValues, Dictionary<string, string> variableDict, string blockName, string actionType)
        {
            if (!actionDict.ContainsKey("objecttype"))
            {
                Log(LOG_t.ERR, "missing 'ObjectType' key", blockName, actionType);
                return false;
            }

            var sobjectType = actionDict["objecttype"];
            if (string.IsNullOrWhiteSpace(sobjectType))
            {
                Log(LOG_t.ERR, "no value found for 'ObjectType' key", blockName, actionType);
                return false;
            }

            if (!SFObjectInfo.GetSFObjectInfo(sobjectType, out SFObjectInfo objInfo))
            {
                Log(LOG_t.ERR, "Object type (" + sobjectType + ") not found among synced objects", blockName, actionType);
                return false;
            }

            var createValues = new Dictionary<string, string>();
            var actionShouldComplete = false;
            var actionShouldDisplay = true;

            foreach (var current in actionDict)
            {
                var key = current.Key;
                var value = current.Value;

                // validate
                if (key == "objecttype" || key == "action" || key == BlockNameKey)
                {
                    continue;
                }

                if (key == "actionshouldcomplete")
                {
                    actionShouldComplete = BoolUtil.ToBoolean(current.Value);
                    continue;
                }

                if (key == "actionshoulddisplay")
                {
                    actionShouldDisplay = BoolUtil.ToBoolean(current.Value);
                    continue;
                }

                // 'recordtypename' is turned into RecordTypeId by developer name. There is no
                // continue here, so its value also goes through the mapping below under the key
                // recordtypename.
                if (key == "recordtypename")
                {
                    var recordTypeId = RecordTypeInfo.GetRecordTypeIdFromDeveloperName(value);
                    if (!string.IsNullOrWhiteSpace(recordTypeId))
                    {
                        createValues["RecordTypeId"] = recordTypeId;
                    }
                }

                // A value wrapped in %% is split on %%. Each piece is a variable name, except a
                // single space, which is kept as is. '%%first%% %%last%%' with first = A and last
                // = B gives 'A B'. Unknown names are logged and left out.
                if (value.StartsWith("%%") && value.EndsWith("%%") && value.Length > 4)
                {
                    value.Split("%%").ToList().ForEach(possibleVariable =>
                    {
                        if (possibleVariable != "")
                        {
                            string variableValue = null;
                            if (possibleVariable == " ")
                            {
                                variableValue = possibleVariable;
                            }
                            else
                            {
                                variableDict.TryGetValue(possibleVariable, out variableValue);
                            }
                            if (variableValue != null)
                            {
                                if (createValues.ContainsKey(key))
                                {
                                    createValues[key] += variableValue;
                                }
                                else
                                {
                                    createValues[key] = variableValue;
                                }
                            }
                            else
                            {
                                Log(LOG_t.ERR, "unable to resolve variable (" + possibleVariable + ")", blockName, actionType);
                            }
                        }
                    });
                }
                else
                {
                    // A quoted value needs at least two characters; both single and double quotes
                    // are stripped, so 'Open' gives Open.
                    if (value.Length > 1)
                    {
                        if (value.StartsWith("\"") && value.EndsWith("\"") || value.StartsWith("'") && value.EndsWith("'"))
                        {
                            var literal = value.Substring(1, value.Length - 2);
                            createValues[key] = literal;
                            continue;
                        }
                    }
                    // it is a field...
                    var obj = SfSub.safeGetSObject(ObjectModel.SObjectType);
                    var val = LayoutUtil.ValueForRelationshipChain(value, obj, ObjectModel.SObjectData, false, null);
                    if (val != null)
                    {
                        createValues[key] = val;
                    }
                }
            }

            // Neither displaying nor completing would leave nothing to do, so display is forced
            // on.
            if (!actionShouldDisplay && !actionShouldComplete)
            {
                Log(LOG_t.WARN, "invalid display/complete state: must display object if not auto completing object", blockName, actionType);
                actionShouldDisplay = true;
            }

            // The multi-create path queues the page and returns true at once. The other path waits
            // on the main thread and, when saving without display, returns the save result.
            if (Setting.Instance.IsMultiCreateEnabled(sobjectType, ObjectModel.RecordTypeId))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Page curr = App.CurrentApp.GetTopPage();
                    LUContentPage cp = null;
                    if (curr is ObjectSplitPage)
                    {
                        ObjectSplitPage osp = curr as ObjectSplitPage;
                        if (osp.Detail is LUContentPage)
                        {
                            cp = osp.Detail as LUContentPage;
                        }
                    }
                    LUContentPage page = await ViewUtil.MultiCreatePage(ObjectModel, sobjectType,
                        createValues, new Action(async () =>
                        {
                            await LUNavigation.PopModalAsync();
                            if (cp != null)
                                await cp.RenderPage();
                        }));

                    var nav = new NavigationPage(page);
                    await LUNavigation.PushModalAsync(nav, false);
                });
            }
            else
            {
                var didCreate = await Hlp.MainThreadActionAsync<bool>(async () =>
                {
                    if (actionShouldDisplay && !actionShouldComplete)
                    {
                        await ViewUtil.HandleDetailPageForCreationAndPush(sobjectType, createValues);
                    }
                    else if (actionShouldDisplay && actionShouldComplete)
                    {
                        await ViewUtil.HandleDetailPageForCreationAndPush(sobjectType, createValues, true);
                    }
                    else
                    {
                        // Reached only when display is off and completion is on, because the check
                        // above forces display on when both are off.
                        return await ViewUtil.CreateAndSaveNewObject(sobjectType, createValues);
                    }

                    return true;
                });
                return didCreate;
            }
            return true;
        }

        /// <summary>
        /// Deletes a record from the local store. Both keys are checked before substitution, so
        /// 'objectid' may be a %% marker. When the deleted id is the current record's, the run is
        /// marked as having deleted its object and the id is registered with LUContentPage.
        /// </summary>
        private bool DeleteAction(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict, string blockName, string actionType)
        {
            log.Info("DeleteObject entered");
            
            
            string objectType;
            actionDict.TryGetValue("objecttype", out objectType);
            
            string objectId;
            actionDict.TryGetValue("objectid", out objectId);
            if (string.IsNullOrWhiteSpace(objectType) || string.IsNullOrWhiteSpace(objectId))
            {
                Log(LOG_t.ERR, "missing action ObjectType and/or ObjectId", blockName, actionType);
                return false;
            }
            if (!SfSub.haveSObject(objectType))
            {
                Log(LOG_t.ERR, "Object type (" + objectType + ") not found among synced objects", blockName, actionType);
                return false;
            }
            
            objectId = ReplaceVariablesInString(objectId, variableDict);

            var ec = new ErrorContainer();
            
            DbResult_t dbRes = (DbResult_t) SfSub.safeDeleteSObjectData(ec, objectType, objectId);
            dbRes = ErrorUtil.handleDbResult(dbRes, ec);
            if (dbRes != DbResult_t.DB_RESULT_OK)
            {
                Log(LOG_t.ERR, string.Format("delete: failed ({0})", dbRes), blockName, actionType);
                return false;
            }

            if (!_didDeleteObject && ObjectModel.SObjectId == objectId)
            {
                _didDeleteObject = true;
                LUContentPage.AddDeletedObjectId(objectId);
            }

            Log(LOG_t.INFO, "Delete Object succeeded for Id: " + objectId, blockName, actionType);
            return true;
        }

        /// <summary>
        /// Saves the current record through its model and always reports success; no keys of the
        /// action are read.
        /// </summary>
        private async Task<bool> SaveAction(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict, string blockName, string actionType)
        {
            await ObjectModel.SaveSObject(false);
            return true;
        }

        /// <summary>
        /// Starts a flow by Name for the current record and user, with the optional ParentId.
        /// </summary>
        private bool FlowAction(Dictionary<string, string> actionDict, IDictionary<string, string> defaultValues, string blockName, string actionType)
        {
            if (!actionDict.ContainsKey("name"))
            {
                Log(LOG_t.ERR, "missing 'Name' key", blockName, actionType);
                return false;
            }

            var name = actionDict["name"];
            if (string.IsNullOrWhiteSpace(name))
            {
                Log(LOG_t.ERR, "no value found for 'Name' key", blockName, actionType);
                return false;
            }

            var recordId = ObjectModel.RawValueForFieldInMemory("Id");
            var userId = App.currentSession.sessionDetails.UserId;
            // 'parentid' and 'label' are optional and are passed as null when absent; the record
            // id is the in-memory Id field.
            actionDict.TryGetValue("parentid", out var parentId);
            actionDict.TryGetValue("label", out var label);
            PulsarAppUtil.ExecuteFlow(name, null, label, actionDict["name"], userId, recordId, parentId, new Garnovia.StringStringDict(), null);
            return true;
        }

        /// <summary>
        /// Waits until the quick action's callback fires, then returns the value ExecuteQuickAction
        /// gave when it was started. The callback's success flag and object id only end the wait.
        /// </summary>
        private async Task<bool> QuickActionAction(Dictionary<string, string> actionDict, IDictionary<string, string> defaultValues, string blockName, string actionType)
        {
            if (!actionDict.ContainsKey("name"))
            {
                Log(LOG_t.ERR, "missing 'Name' key", blockName, actionType);
                return false;
            }

            var name = actionDict["name"];
            if (string.IsNullOrWhiteSpace(name))
            {
                Log(LOG_t.ERR, "no value found for 'Name' key", blockName, actionType);
                return false;
            }

            var recordId = ObjectModel.RawValueForFieldInMemory("Id");

            var completionSource = new TaskCompletionSource<Tuple<bool, string>>();
            var executed = QuickActionUtil.ExecuteQuickAction(name, recordId, null, (bool success, string objectId) => {
                completionSource.SetResult(new Tuple<bool, string>(success, objectId));
            });

            var result = await completionSource.Task;
            return executed;
        }

        /// <summary>
        /// Requests a normal background sync and returns true without waiting for it to finish.
        /// </summary>
        private bool SyncNowAction(Dictionary<string, string> actionDict, IDictionary<string, string> defaultValues, string blockName, string actionType)
        {
            log.Info("Manual sync requested (SyncNow Action)");

            var syncArgs = new SyncArgs();
            syncArgs.initializeForNormalSync();
            App.currentSession.SyncInBackgroundIfPossible(syncArgs, null, null);

            return true;
        }

        /// <summary>
        /// Stores the object type of the id in 'objectid' under 'varname'. Single quotes are
        /// trimmed after substitution, so '%%id%%' in quotes works as well as %%id%%. An unknown id
        /// stores an empty string.
        /// </summary>
        private bool GetObjectTypeAction(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict, string blockName, string actionType)
        {
            actionDict.TryGetValue("objectid", out string objectId);
            if (string.IsNullOrWhiteSpace(objectId))
            {
                Log(LOG_t.ERR, "missing ObjectId key", blockName, actionType);
                return false;
            }

            actionDict.TryGetValue(VarName, out string varName);
            if (string.IsNullOrWhiteSpace(varName))
            {
                Log(LOG_t.ERR, "missing VarName key", blockName, actionType);
                return false;
            }

            objectId = ReplaceVariablesInString(objectId, variableDict);
            objectId = objectId.Trim('\'');
            var objectType = SFObjectInfo.SObjectTypeForId(objectId) ?? "";
            variableDict[varName] = objectType;

            return true;
        }

        /// <summary>
        /// A missing 'message' still logs an empty line, and the action succeeds.
        /// </summary>
        private bool LogTypeAction(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict)
        {
            var logMessage = "";
            if (actionDict.ContainsKey("message"))
            {
                logMessage = ReplaceVariablesInString(actionDict["message"], variableDict);
            }

            Log(LOG_t.INFO, "[PSL] Log Action: " + logMessage);

            return true;
        }

        /// <summary>
        /// Opens the document named by 'documentid', with the record's id, type and default values
        /// added to the variables. The setting tag must contain one of the listed words.
        /// Default-value keys are added with Dictionary.Add, which throws ArgumentException if a
        /// variable of that name already exists.
        /// </summary>
        private async Task<bool> LaunchDocumentTypeAction(Dictionary<string, string> actionDict, Dictionary<string, string> variableDict)
        {
            var whitelistSettingTypes = new List<string>()
            {
                "onSave", "onCreate", "onDelete", "custom button"
            };

            if (SettingIsNotWhitelisted(whitelistSettingTypes))
            {
                Log(LOG_t.ERR, "Selected PSL Execution Point not supported for LaunchDocument");
                return false;
            }

            if (actionDict.ContainsKey("documentid"))
            {
                variableDict["ObjectId"] = ObjectModel.SObjectId;
                variableDict["ObjectType"] = ObjectModel.SObjectType;
                variableDict["ref_id"] = ObjectModel.SObjectId;

                ObjectModel.DefaultValues?.ToList().ForEach(value => {
                    variableDict.Add(value.Key, value.Value);
                });

                var docId = ReplaceVariablesInString(actionDict["documentid"], variableDict);

                if (docId.IndexOf("%%") != StringUtil.NotFound)
                {
                    Log(LOG_t.ERR, "PSL LaunchDocument: did not replace DocumentId variable (" + docId + ")");
                    return false;
                }
                
                // The 18-character form is used only to check the id and in the failure log; the
                // lookup below uses the id as substituted.
                var docId18Char = SFDCUtil.convert15CharTo18CharId(docId);

                if (string.IsNullOrEmpty(docId18Char))
                {
                    Log(LOG_t.ERR, "PSL LaunchDocument Action could not convert DocumentId (" + docId + ") to 18 character Id");
                    return false;
                }

                var documentAction = DocumentUtil.DocumentButtonActionForId(docId);
                if (documentAction != null)
                {
                    var hud = await ViewUtil.ShowHudIfPossible(documentAction.DocumentTitle ?? "");
                    // Progress is forwarded to the HUD on the main thread. The HUD may be null
                    // when it could not be shown.
                    var progressHud = new Action<double>(pctdone =>
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (hud != null)
                            {
                                await hud.UpdateProgress(pctdone);
                            }
                        });
                    });

                    var success = await DocumentUtil.OpenDocument(documentAction, variableDict, progressHud);
                    if (hud != null)
                    {
                        await hud.Hide();
                    }
                    if (success)
                        return true;
                }
                
                // Reached when the document is not found or OpenDocument reports failure; both
                // cases show the same alert.
                Log(LOG_t.ERR, "PSL LaunchDocument Action could not find Document with Id: (" + docId18Char + "), converted from (" + docId + ")");
                await ErrorUtil.ShowAlert(Resources.AppResources.Error, Resources.AppResources.ErrorDocSyncFailure, Resources.AppResources.OK);
                return false;
            }
            else
            {
                Log(LOG_t.ERR, "PSL LaunchDocument Action must be called with 'DocumentId' parameter!");
                return false;
            }
        }

        /// <summary>
        /// A substring test with String.Contains, which is ordinal and case-sensitive. Tag
        /// 'pulsar.onSave.x' is allowed, and 'pulsar.onsave.x' is not.
        /// </summary>
        private bool SettingIsNotWhitelisted(List<string> whitelistedSettings)
        {
            return !whitelistedSettings.Any(_settingTag.Contains);
        }

        /// <summary>
        /// Replaces each %%key%% with its value, and null values with empty text: with n = 5,
        /// 'Count %%n%%' gives 'Count 5'. Markers for unknown names stay in place, which is why
        /// callers search the result for %% to detect unresolved variables.
        /// </summary>
        private string ReplaceVariablesInString(string variableString, IDictionary<string, string> variableDict)
        {
            var returnString = variableString;
            foreach (var key in variableDict.Keys)
            {
                string value = variableDict[key];
                if (value == null)
                {
                    value = "";
                }
                string k = "%%" + key + "%%";
                returnString = returnString.TryReplace(k, value);

            }

            return returnString;
        }

        /// <summary>
        /// Splits on '|' and keeps empty segments, so each segment becomes one action dictionary.
        /// Even an empty body yields one entry, which ExecuteBlock needs when it reads the first
        /// action.
        /// </summary>
        private List<Dictionary<string, string>> GetActionListForBlock(string blockContent, string blockName)
        {
            var actionList = new List<Dictionary<string, string>>();

            var actionSplitArray = blockContent.Split("|", StringSplitOptions.None);
            foreach (var action in actionSplitArray)
            {
                actionList.Add(GetDictionaryForAction(action, blockName));
            }

            return actionList;
        }

        /// <summary>
        /// Splits on ';' and then at the first '=', so values may contain '=' but not ';'. Keys are
        /// trimmed and lower-cased; values are only trimmed. A pair with no '=' or an empty side is
        /// logged and dropped, and a repeated key keeps its last value. ' Action = setVar ;
        /// VarName=x ' gives action=setVar and varname=x.
        /// </summary>
        private Dictionary<string, string> GetDictionaryForAction(string actionString, string blockName)
        {
            var actionDict = new Dictionary<string, string>();

            var settingArray = actionString.Split(";", StringSplitOptions.RemoveEmptyEntries);
            foreach (var setting in settingArray)
            {
                var trimmedSetting = setting.Trim(StringUtil.WhitespaceAndNewLineChars());

                if (!String.IsNullOrEmpty(trimmedSetting))
                {
                    var indexOfEqual = trimmedSetting.IndexOf("=");
                    if (indexOfEqual == StringUtil.NotFound)
                    {
                        Log(LOG_t.ERR, "invalid setting pair: '=' sign is missing", blockName, trimmedSetting);
                    }
                    else
                    {
                        var key = trimmedSetting.Substring(0, indexOfEqual).Trim(StringUtil.WhitespaceAndNewLineChars()).ToLower();
                        var value = trimmedSetting.Substring(indexOfEqual + 1, trimmedSetting.Length - (indexOfEqual + 1)).Trim(StringUtil.WhitespaceAndNewLineChars());
                        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
                        {
                            Log(LOG_t.ERR, "invalid setting pair: key and value are not set properly", blockName, trimmedSetting);
                        }
                        else
                        {
                            actionDict[key] = value;
                        }
                    }
                }
            }

            actionDict[BlockNameKey] = blockName;

            return actionDict;
        }

        /// <summary>
        /// Replaces every user token found anywhere in the text, rather than requiring the whole
        /// string to be one token.
        /// </summary>
        public static string ResolveUserVariables(string inputString)
        {
            bool ignore;
            return ResolveUserVariables(inputString, false, out ignore);
        }

        /// \brief Attempts to replace user variables with the
        /// appropriate value from the current session
        /// if `isSingleVar` is false, will replace all matching substrings with values
        /// if `isSingleVar` is true, will return success if the string matches a given
        /// user variable (not case sensitive), and the result of that match
        /// \returns the resolved value, or nil if the variable should
        /// be there but doesn't exist (i.e. `inputString` is `@@CurrentUserLocale`
        /// but we aren't logged in)
        /// \param inputString the string to use
        /// \param isSingleVar whether or not the whole string is a single variable
        /// \param foundUserVar out variable that is set to true if
        /// the inputString contained (or is) a user variable
        public static string ResolveUserVariables(string inputString, bool isSingleVar, out bool foundUserVar)
        {
            foundUserVar = false;
            if (inputString == null)
            {
                log.Error("ResolveUserVariables: inputString is nil");
                return null;
            }
            // quick cut out a null/empty string
            if (inputString.Length == 0)
            {
                return inputString;
            }

            String userVarValue;

            if (isSingleVar)
            {
                foundUserVar = true;
                if (inputString.Equals(VarCurrentUserId, StringComparison.OrdinalIgnoreCase))
                {
                    userVarValue = App.currentSession.sessionDetails.UserId;
                    if (string.IsNullOrWhiteSpace(userVarValue))
                    {
                        log.Error("ResolveUserVariables: current userid not found!");
                        return null;
                    }
                    return userVarValue;
                }
                else if (inputString.Equals(VarCurrentUsername, StringComparison.OrdinalIgnoreCase))
                {
                    userVarValue = App.currentSession.sessionDetails.Username;
                    if (string.IsNullOrWhiteSpace(userVarValue))
                    {
                        log.Error("ResolveUserVariables: current username not found!");
                        return null;
                    }
                    return userVarValue;
                }
                else if (inputString.Equals(VarCurrentUserFullName, StringComparison.OrdinalIgnoreCase))
                {
                    userVarValue = App.currentSession.CurrentUserFullName;
                    if (string.IsNullOrWhiteSpace(userVarValue))
                    {
                        log.Error("ResolveUserVariables: current user full name not found!");
                        return null;
                    }
                    return userVarValue;
                }
                else if (inputString.Equals(VarCurrentLocale, StringComparison.OrdinalIgnoreCase))
                {
                    userVarValue = App.currentSession.CurrentUserLocale;
                    if (string.IsNullOrWhiteSpace(userVarValue))
                    {
                        log.Error("ResolveUserVariables: current locale not found!");
                        return null;
                    }
                    return userVarValue;
                }
                else if (inputString.Equals(VarCurrentRoleId, StringComparison.OrdinalIgnoreCase))
                {
                    userVarValue = App.currentSession.CurrentUserRoleId;
                    if (string.IsNullOrWhiteSpace(userVarValue))
                    {
                        log.Error("ResolveUserVariables: current role id not found!");
                        return null;
                    }
                    return userVarValue;
                }
                else if (inputString.Equals(VarCurrentRoleName, StringComparison.OrdinalIgnoreCase))
                {
                    userVarValue = App.currentSession.CurrentUserRoleName;
                    if (string.IsNullOrWhiteSpace(userVarValue))
                    {
                        log.Error("ResolveUserVariables: current role name not found!");
                        return null;
                    }
                    return userVarValue;
                }
                else if (inputString.Equals(VarCurrentProfileId, StringComparison.OrdinalIgnoreCase))
                {
                    userVarValue = App.currentSession.CurrentUserProfileId;
                    if (string.IsNullOrWhiteSpace(userVarValue))
                    {
                        log.Error("ResolveUserVariables: current profile id not found!");
                        return null;
                    }
                    return userVarValue;
                }
                else if (inputString.Equals(VarCurrentProfileName, StringComparison.OrdinalIgnoreCase))
                {
                    userVarValue = App.currentSession.CurrentUserProfileName;
                    if (string.IsNullOrWhiteSpace(userVarValue))
                    {
                        log.Error("ResolveUserVariables: current profile name not found!");
                        return null;
                    }
                    return userVarValue;
                }
                else if (inputString.Equals(VarCurrentOrganizationId, StringComparison.OrdinalIgnoreCase))
                {
                    userVarValue = App.currentSession.CurrentOrganizationId;
                    if (string.IsNullOrWhiteSpace(userVarValue))
                    {
                        log.Error("ResolveUserVariables: current organization id not found!");
                        return null;
                    }
                    return userVarValue;
                }
                else if (inputString.IndexOf(VarCurrentUserPrefix, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    userVarValue = ResolveUserRecordVar(inputString);
                    return userVarValue;
                }
                else
                {
                    foundUserVar = false;
                    return inputString;
                }
            }

            // In replace-all mode, tokens match in any case and are replaced in this order, and
            // the dotted @@CurrentUser. paths are resolved last on the already replaced text.
            var outputString = inputString;

            outputString = outputString.TryReplaceIgnoreCase(VarCurrentUserId, App.currentSession.sessionDetails.UserId);
            outputString = outputString.TryReplaceIgnoreCase(VarCurrentUsername, App.currentSession.sessionDetails.Username);
            outputString = outputString.TryReplaceIgnoreCase(VarCurrentUserFullName, App.currentSession.CurrentUserFullName);
            outputString = outputString.TryReplaceIgnoreCase(VarCurrentLocale, App.currentSession.CurrentUserLocale);
            outputString = outputString.TryReplaceIgnoreCase(VarCurrentRoleId, App.currentSession.CurrentUserRoleId);
            outputString = outputString.TryReplaceIgnoreCase(VarCurrentRoleName, App.currentSession.CurrentUserRoleName);
            outputString = outputString.TryReplaceIgnoreCase(VarCurrentProfileId, App.currentSession.CurrentUserProfileId);
            outputString = outputString.TryReplaceIgnoreCase(VarCurrentProfileName, App.currentSession.CurrentUserProfileName);
            outputString = outputString.TryReplaceIgnoreCase(VarCurrentOrganizationId, App.currentSession.CurrentOrganizationId);
            outputString = ResolveUserRecordVar(outputString);

            return outputString;
        }

        /// <summary>
        /// Resolves the user record variables in a given text.
        /// Replaces User variables.
        /// E.g - @@CurrentUser.Contact.Name is replaced with the user's current contact name.
        /// </summary>
        private static string ResolveUserRecordVar(string inputString)
        {
            return SFObjectDataUtil.ResolveUserRecordVar(inputString);
        }
    }
}
