/*
 * Turns requests from the hosted web content into platform actions, with one handler per command:
 * object schema and layout lookups, Chatter feed and private-message calls, opening URLs, staging
 * cached images, local properties, local notifications, raw SOQL queries and formula
 * recalculation. Each handler reads loosely typed arguments from the request dictionary, does its
 * work through a utility or the current session, and wraps the outcome with Response or
 * ErrorResponse. It then passes that wrapper to the callback exactly once on every path, early
 * exits included. Only the image handler shares state between calls: a semaphore that makes image
 * requests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Garnovia;
using Newtonsoft.Json.Linq;
using xpulsar.Navigation;
using xpulsar.Util;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace xpulsar
{
    public partial class JSAPI : IDispatchToHomeAppHandler, IMessageObserver, IDisposable
    {
        /// <summary>
        /// Takes the object type from the request itself, not from the argument dictionary. A null
        /// or empty schema string becomes an error response, so callers never get an empty schema
        /// as a success.
        /// </summary>
        protected Task JSAPI_getsobjectschema(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;

            string objectType = request.ObjectType;

            string schemaJson = SFSubUtilLocator.SubUtil.GetSObjectSchemaJson(objectType);

            if (string.IsNullOrEmpty(schemaJson))
                response = ErrorResponse("Error returning " + objectType + " information");
            else
            {
                response = Response("sobjectschemaResponse", schemaJson);
            }

            callback(response);
            return Task.FromResult(true);
        }
                
        protected Task JSAPI_getsearchlayoutfields(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;

            string objectType = request.ObjectType;

            // A null list is the only failure signal here. An empty list is still a success and is
            // sent as an empty searchLayoutFields array.
            DictList fieldList = SFSubUtilLocator.SubUtil.GetSObjectSearchLayoutFields(objectType);

            if (fieldList == null)
                response = ErrorResponse("Error returning " + objectType + " search layout information");
            else
            {
                // Wraps the list under the "searchLayoutFields" key, so the caller reads a named
                // property rather than a bare array.
                response = Response("searchLayoutFieldsResponse", new Dictionary<string, DictList>(){ { "searchLayoutFields", fieldList} });
            }

            callback(response);
            return Task.FromResult(true);
        }
        
        protected Task JSAPI_displaynameforobject(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            // The response stays null unless every step succeeds: the ObjectId argument exists,
            // the id resolves to object info, and the name-field value is non-null. One check
            // further down then turns all of those failures into the same error.
            RequestObject response = null;
            // key: ObjectId
            string objectId;
            SFObjectInfo objInfo;
            if (dict.TryGetStringValue("ObjectId", out objectId) && SFObjectInfo.GetSFObjectInfoForId(objectId, out objInfo))
            {
                string nameField = objInfo.NameField();
                // determine name from base object type
                string name = SFSubUtilLocator.SubUtil.ValueForSObjectField(objInfo.ObjectType, objectId, nameField);
                if (name != null)
                {
                    response = Response("displayNameResponse", name);
                }
            }
            if (response == null)
                response = ErrorResponse("Error returning object display name");

            callback(response);
            return Task.FromResult(true);
        }
        
        /// <summary>
        /// Builds a FeedItem query filtered by ParentId and returns the matching rows. ParentId is
        /// required; without it, or when the query returns null, the handler falls through to a
        /// generic error.
        /// </summary>
        protected Task JSAPI_chattergetfeed(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;
            // key: ParentId
            string parentId;
            dict.TryGetStringValue("ParentId", out parentId);
            // key: @@before_date
            string beforeTime;
            dict.TryGetStringValue("@@before_date", out beforeTime);
            // key: @@after_date
            string afterTime;
            dict.TryGetStringValue("@@after_date", out afterTime);
            string orderBy;
            dict.TryGetStringValue("orderBy", out orderBy);

            string objectType = "FeedItem";
            if (parentId != null)
            {
                var fieldValueDict = new Dictionary<string, string> {["ParentId"] = parentId};
                // Starts from a SELECT that matches ParentId, so the date filters below are added
                // with AND rather than WHERE.
                var query = QueryUtil.selectStatementFromDictionary(fieldValueDict, objectType);
                // Doubles single quotes so a quote inside the value cannot end the string literal.
                // For example, 2021'x becomes 2021''x.
                if (beforeTime != null)
                    query += " AND (CreatedDate < '" + beforeTime.Replace("'", "''") + "')";
                if (afterTime != null)
                    query += " AND (CreatedDate > '" + afterTime.Replace("'", "''") + "')";
                // Without an orderBy argument, the newest feed items come first.
                if (orderBy != null)
                    query += " ORDER BY " + orderBy;
                else
                    query += " ORDER BY CreatedDate DESC";
                log.Info("JSAPI getFeed: " + query);

                var feeds = QueryUtil.executeQuery(query);

                if (feeds!= null)
                {
                    response = Response("chatterGetFeedResponse", feeds, objectType);
                    callback(response);
                    return Task.FromResult(false);
                }
            }
            response = ErrorResponse("get feed failed");
            callback(response);
            return Task.FromResult(false);
        }

        /// <summary>
        /// Async because the attachment read and the Chatter create calls are awaited. Parent and
        /// Message are both required, and a missing one leads to the generic post-failed error.
        /// </summary>
        protected async Task JSAPI_chatterpostfeed(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;
            // key: Parent
            string parentId;
            dict.TryGetStringValue("Parent", out parentId);
            // key: Message
            string message;
            dict.TryGetStringValue("Message", out message);
            string commentParentId;
            dict.TryGetStringValue("ParentFeedItem", out commentParentId);
            // key: attachmentURL
            string attachmentUrl;
            dict.TryGetStringValue("AttachmentUrl", out attachmentUrl);
            // key: Mentions
            object mentionsList;
            // Mentions is read as a plain object. It is cast below, and a value that is not a
            // List<Dictionary<string, object>> arrives at MentionsFromJSAPI as null.
            dict.TryGetValue("Mentions", out mentionsList);

            string objectType = "FeedItem";

            if (parentId != null && message !=null)
            {
                // if parent, find entity and spawn comment in chatter
                var item = new ChatterItem {SubjectId = parentId, Text = message};
                // Any exception while converting mentions is reported to the caller with its
                // message, and the post stops before anything is created.
                try
                {
                    item.Mentions = MentionUtil.MentionsFromJSAPI(mentionsList as List<Dictionary<string, object>>);
                }
                catch (Exception ex)
                {
                    response = ErrorResponse(ex.Message);
                    callback(response);
                    return;
                }

                // The attachment is loaded fully before the create call, so the item and its
                // content are sent together.
                if (!string.IsNullOrEmpty(attachmentUrl))
                {
                    item.ContentData = await FileUtil.GetFileFromPathAsync(attachmentUrl);
                }

                bool createSuccess = false;
                // A ParentFeedItem argument turns the post into a comment on that feed item.
                // Without it, a new top-level feed item is created on the Parent.
                if (commentParentId != null)
                {
                    item.ParentFeedId = commentParentId;
                    createSuccess = await ChatterUtil.createChatterComment(item);
                }
                else
                    createSuccess = await ChatterUtil.createChatterItem(item);
                if (createSuccess)
                {
                    response = Response("chatterPostFeedResponse",
                        new Dictionary<string, string> {{"success", "true"}}, objectType);
                    callback(response);
                    return;
                }
            }
            response = ErrorResponse("post feed failed");
            callback(response);
        }
        
        /// <summary>
        /// Sends a private message synchronously. Arguments are passed on without checks, and the
        /// reply is a plain Ok string or an error.
        /// </summary>
        protected Task JSAPI_chattersendmessage(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;
            // key: message
            string message;
            dict.TryGetStringValue("message", out message);
            // key: replyToId
            string replyToId;
            dict.TryGetStringValue("replyToId", out replyToId);
            // key: toList
            object toList;
            dict.TryGetValue("toList", out toList);

            // A toList that is not a List<string> arrives at the StringList constructor as null.
            var toStringList = new StringList(toList as List<string>);
            bool success = ChatterUtil.SendPrivateMessage(message, toStringList, replyToId);

            if (success) {
                response = Response("chatterSendMessageResponse", "Ok");
                callback(response);
                return Task.FromResult(false);
            }
            response = ErrorResponse("Error: unable to confirm message was sent");
            callback(response);
            return Task.FromResult(false);
        }
        
        protected Task JSAPI_chattergetlatestmessages(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;
            // key: sinceDate
            string sinceDate;
            dict.TryGetStringValue("sinceDate", out sinceDate);
            // key: orderBy
            string orderBy;
            dict.TryGetStringValue("orderBy", out orderBy);
            // key: memberList
            object memberList;
            dict.TryGetValue("memberList", out memberList);

            var memStringList = new StringList(memberList as List<string>);
            // The list is created here and filled by GetLatestMessagesSince. It is sent only when
            // that call reports success.
            DictList messagesList = new DictList();
            bool success = ChatterUtil.GetLatestMessagesSince(sinceDate, memStringList, messagesList, orderBy);
            response = success ? Response("chatterGetLatestMessagesResponse", messagesList) : ErrorResponse("Error: unable to request latest messages");
            callback(response);
            return Task.FromResult(false);
            
        }
        
        protected Task JSAPI_chatterhasconversations(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;
            // key: sinceDate
            string sinceDate;
            dict.TryGetStringValue("sinceDate", out sinceDate);
            
            bool hasConversations = false;
            // The bool return says whether the request worked, and the out value says whether
            // conversations exist. The reply is YES or NO only when the request worked.
            bool success = ChatterUtil.HasConversationMessages(out hasConversations, sinceDate);
            response = success ? Response("chatterHasConversationsResponse", hasConversations ? "YES" : "NO") : ErrorResponse("Error: unable to request latest conversations");
            callback(response);
            return Task.FromResult(false);
        }
        
        protected Task JSAPI_chattergetconversations(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;
            // key: sinceDate
            string sinceDate;
            dict.TryGetStringValue("sinceDate", out sinceDate);
            // key: orderBy
            string orderBy;
            dict.TryGetStringValue("orderBy", out orderBy);
            
            // This is filled by GetLatestConversationsSince, following the same pattern as the
            // latest-messages handler.
            DictList conversationsList = new DictList();
            bool success = ChatterUtil.GetLatestConversationsSince(sinceDate, conversationsList, orderBy);
            response = success ? Response("chatterGetConversationsResponse", conversationsList) : ErrorResponse("Error: unable to request new conversations");
            callback(response);
            return Task.FromResult(false);
        }
        
        /// <summary>
        /// Opens a URL either in an in-app web page or through an external handler. The URL comes
        /// from fullUrl, or else is assembled from scheme, path and queryParams.
        /// </summary>
        protected Task JSAPI_displayurl(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;

            // key: scheme 
            string scheme;
            dict.TryGetStringValue("scheme", out scheme);
            scheme = scheme ?? "https://";
            
            // key: path
            string path;
            dict.TryGetStringValue("path", out path);

            // key: queryParams
            object queryParams = null;
            Dictionary<string, object> queryParamsDict = null;
            if (dict.TryGetValue("queryParams", out queryParams))
            {
                // A direct cast, so a queryParams value must be a Dictionary<string, object>.
                queryParamsDict = (Dictionary<string, object>)queryParams;
            }

            // key: fullUrl - this supersedes all the above
            string fullUrl;
            dict.TryGetStringValue("fullUrl", out fullUrl);
            
            // At least one of path or fullUrl must be present, or no URL can be built.
            if (path == null && fullUrl == null)
            {
                response = ErrorResponse("Error: No url provided.");
                callback(response);
                return Task.FromResult(false);
            }

            // Build query param string
            string queryParamsString = "";
            if (queryParamsDict != null)
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder();
                foreach (string key in queryParamsDict.Keys)
                {
                    // Each pair is written as key=value& using the value's ToString. The trailing
                    // & is trimmed just below.
                    s.AppendFormat("{0}={1}&", key, queryParamsDict[key]);
                }
                // Trims the final separator. For example, {a:1, b:x} gives a=1&b=x& and then
                // a=1&b=x. An empty dictionary leaves the string empty.
                if (s.Length > 0) {
                    s.Length--; // Delete last '&'
                }
                queryParamsString = s.ToString();
            }

            //
            // NOTE: 2020-09-02 forcibly launch in external browser if HTTP (Because it could be a malicious app)
            //
            string maybeQuestionMark = queryParamsDict != null ? "?" : string.Empty;
            string urlString = string.IsNullOrEmpty(fullUrl) ? scheme + path + maybeQuestionMark + queryParamsString : fullUrl;
            
            if (urlString.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                log.Warn($"FORCING url {urlString} to launch in external browser because it's HTTP!");
                IExternalUrlHandler externalUrlHandler = DependencyService.Get<IExternalUrlHandler>();
                // When no external handler is registered, nothing is opened, but the success
                // response below is still sent.
                if (externalUrlHandler != null)
                {
                    externalUrlHandler.LaunchUrl(urlString);
                }
            }
            else
            {
                // BeginInvokeOnMainThread queues the push and returns at once. As a result, the
                // success response is sent before the page appears.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Keep this function on the main thread
                    // (See https://xamarinhelp.com/xamarin-forms-error-uiwebviewdelegate-webviewfinishedload/ and visit memory management.)
                    var page = new WebPage(urlString);
                    await LUNavigation.PushAsync(page);
                });
            }

            // Success here means only that a URL was built and handed off, not that it loaded.
            response = Response("displayUrlResponse", true);
            callback(response);
            return Task.FromResult(false);
        }

        /// <summary>
        /// For each URL, finds or downloads a cached image and copies it into the web view's data
        /// cache. It then reports where each copy can be reached.
        /// </summary>
        protected async Task JSAPI_images(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            // Image requests run one at a time. The finally block below releases the semaphore on
            // every exit, including the early return for bad input.
            await _apiCallImagesSemaphore.WaitAsync();
            try
            {
                RequestObject response = null;

                // key: urls
                object objUrlList;
                dict.TryGetValue("urls", out objUrlList);
                List<string> urlList = objUrlList as List<string>;
                // The urls argument must be a non-empty List<string>. Any other type or an empty
                // list ends the call with an error.
                if (urlList == null || urlList.Count == 0)
                {
                    response = ErrorResponse("Invalid/Empty TargetUrl Argument");
                    callback(response);
                    return;
                }

                // Maps each URL to its staged full path. resultPaths holds the same URLs with full
                // path, relative path and local URL.
                Dictionary<string /* url */, string /* local path */> imagePaths = new Dictionary<string, string>();
                Dictionary<string /* url */, Dictionary<string /* key */, string /* path */  >> resultPaths = new Dictionary<string, Dictionary<string, string>>();
                foreach (var targetUrl in urlList)
                {
                    string imgPath = ImageUtil.GetLocalPathFromImageLinkString(targetUrl);
                    if (string.IsNullOrEmpty(imgPath))
                    {
                        log.Error("JSAPI images: failed to get cached image file, attempting to download: " + targetUrl);
                        // On a cache miss, downloads under a new GUID-based name. The download's
                        // return value is used only to check for failure.
                        imgPath = ImageUtil.DownloadImageIfNecessary(targetUrl, Guid.NewGuid().ToString());
                        if (string.IsNullOrEmpty(imgPath))
                        {
                            log.Error("JSAPI images: failed to download and cache image file: " + targetUrl);
                            // URLs that cannot be downloaded are skipped, so they are missing from
                            // both result dictionaries rather than reported as errors.
                            continue;
                        }

                        // Looks the path up again by link string after the download, so the
                        // staging step below uses the cache's own mapping.
                        imgPath = ImageUtil.GetLocalPathFromImageLinkString(targetUrl);
                    }

                    Dictionary<string /* key */, string /* path */ > pathDict = new Dictionary<string, string>();

                    // 2020-08-28 stage file in WKWebView data cache
                    string stagedFullPath = await DocumentUtil.CopyFileToHTMLDataCache(imgPath);
                    // When the copy into the data cache fails, only a log line is written. The URL
                    // is left out of both results.
                    if (string.IsNullOrEmpty(stagedFullPath))
                    {
                        log.Error("JSAPI images: unable to read cached image file: " + imgPath);
                    }
                    else
                    {
                        imagePaths[targetUrl] = stagedFullPath;

                        pathDict["FullPath"] = stagedFullPath;

                        IPulsarFolder stageDirectory = await FileUtil.GetDocumentStagingDirectory();
                        // Makes the path relative to the staging directory. For example, staging
                        // dir C:\stage and path C:\stage\img\a.png give \img\a.png, then
                        // /img/a.png, then img/a.png.
                        string relativePath = stagedFullPath
                            .TryReplace(stageDirectory.path, "")
                            .TryReplace(@"\", "/")
                            .TrimStart('/');
                        pathDict["RelativePath"] = relativePath;
                        // Adds the platform's local URL for the staged file, so the web view can
                        // load it directly.
                        pathDict["URL"]          = await FileUtil.FS.GetLocalURLFromPathAsync(stagedFullPath);
                        resultPaths[targetUrl] = pathDict;
                    }
                }

                // The response is sent even when every URL failed, in which case both dictionaries
                // are empty.
                response = Response("imagesResponse", new Dictionary<string, object>()
                {
                    ["results"]     = imagePaths,
                    ["resultpaths"] = resultPaths
                });
                callback(response);
            }
            finally
            {
                _apiCallImagesSemaphore.Release();
            }
        }
        
        /// <summary>
        /// Reads one local setting by key. A missing key argument is the only error case; a missing
        /// setting still returns success with exists set to false.
        /// </summary>
        protected Task JSAPI_getlocalproperty(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;

            // Parse args
            string key = null;
            if (dict.TryGetStringValue("key", out key)){
                string value = null;
                // The value is passed by ref and filled by GetLocalProperty. The return value says
                // whether the property exists.
                bool exists = Setting.Instance.GetLocalProperty(key, ref value);
                
                var callbackDict = new Dictionary<string, string>();
                callbackDict.Add("exists", BoolUtil.fromBoolean(exists));

                // The value is returned under its own key name, and a null value is sent as an
                // empty string.
                callbackDict.Add(key, value ?? "");
                    
                response = Response("getLocalPropertyResponse", callbackDict);
            }
            else
            {
                response = ErrorResponse("getLocalProperty: property key not provided!");
            }

            callback(response);
            return Task.FromResult(true);
        }
        
        /// <summary>
        /// Takes no arguments and always succeeds. It returns the serialized local notifications
        /// under the notifications key.
        /// </summary>
        protected Task JSAPI_getnotifications(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            var callbackDict = new Dictionary<string, object>()
            {
                ["notifications"] = PushMessaging.GetSerializedLocalNotifications(),
            };
               
            callback(Response("getNotificationsResponse", callbackDict));
            return Task.FromResult(true);
        }
        
        /// <summary>
        /// Removes one local notification by id. The success flag from PushMessaging is converted
        /// to a string in the response.
        /// </summary>
        protected Task JSAPI_removenotification(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;

            string notifId = null;
            if (dict.TryGetStringValue("notificationId", out notifId)){
                bool success = PushMessaging.RemoveLocalNotification(notifId);
                var responseDict = new Dictionary<string, string>();
                responseDict.Add("success", BoolUtil.fromBoolean(success));
                
                response = Response("removeNotificationResponse", responseDict);
            }
            else
            {
                response = ErrorResponse("removeNotification: notificationId not provided!");
            }

            callback(response);
            return Task.FromResult(true);
        }
        
        /// <summary>
        /// Marks a list of local notifications. Only the presence of notificationIdList is
        /// required.
        /// </summary>
        protected Task JSAPI_marknotifications(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;

            List<string> notifIdList = new List<string>();
            if (dict.TryGetValue("notificationIdList", out object whoaIamAList))
            {
                (whoaIamAList as List<string>)?.ForEach(notificationId => notifIdList.Add(notificationId));
                bool success = PushMessaging.MarkLocalNotifications(notifIdList);
                
                var responseDict = new Dictionary<string, string>();
                responseDict.Add("success", BoolUtil.fromBoolean(success));
                
                response = Response("markNotificationsResponse", responseDict);
            }
            else
            {
                response = ErrorResponse("markNotifications: notificationIdList not provided!");
            }

            callback(response);
            return Task.FromResult(true);
        }
        
        protected Task JSAPI_soqlquery(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;

            string query = null;
            // Runs only when a query argument exists and there is an active session. Otherwise the
            // error message includes the query, which may be empty.
            if (dict.TryGetStringValue("query", out query) && App.currentSession?.SfSess != null)
            {
                ErrorContainer error = new ErrorContainer();
                Response sfResp = new Response();
                // The session fills sfResp, and its body is used on both branches: as error text
                // on failure, and unparsed on success.
                SfResult_t result = App.currentSession.SfSess.doSoqlQuery(error, query, sfResp);
                if (result != SfResult_t.SF_RESULT_SUCCESS)
                {
                    log.Error("JSAPI Soql query failed- server response: " + sfResp.body);
                    response = ErrorResponse("JSAPI: Soql query failed - server response: " + sfResp.body);
                    callback(response);
                }
                else
                {
                    var callbackDict = new Dictionary<string, string>();
                    // The server body is returned as a raw string under response, not as parsed
                    // rows.
                    callbackDict["response"] = sfResp.body;
                    response = Response("soqlQueryResponse", callbackDict);
                    callback(response);
                }
            }
            else
            {
                response = ErrorResponse("JSAPI: unable to send Soql query: " + query);
                callback(response);
            }


            return Task.FromResult(true);
        }

        /// <summary>
        /// Recalculates and saves formula fields for records of the request's object type. The
        /// records come from objectIds and/or a whereClause, and the fields from formulaFields.
        /// </summary>
        protected Task JSAPI_calculatesaveformulas(RequestObject request, Dictionary<string, object> dict, JSAPICallback callback)
        {
            RequestObject response = null;

            string objectType = request.ObjectType;
            if (objectType == null)
            {
                response = ErrorResponse("calculateSaveFormulas: you must specify an object type");
                callback(response);
                return Task.FromResult(false);
            }

            StringList objectIds = new StringList();
            string key_objectIds = "objectIds";
            if (dict.ContainsKey(key_objectIds))
            {
                object objectIdsArg = dict[key_objectIds];
                // objectIds may be one string, a string array or an IList<string>. Any other type
                // stops the call with an error before any work is done.
                if (objectIdsArg is string)
                    objectIds.Add(objectIdsArg as string);
                else if (objectIdsArg is string[] || objectIdsArg is IList<string>)
                    objectIds.AddList(objectIdsArg as IEnumerable<string>);
                else
                {
                    response = ErrorResponse("calculateSaveFormulas: objectIds parameter not correctly specified as an array of string Ids");
                    callback(response);
                    return Task.FromResult(false);
                }
            }
            
            string key_whereClause = "whereClause";
            if (dict.ContainsKey(key_whereClause))
            {
                var whereClause = dict[key_whereClause].ToString();
                // Ids found by the whereClause are added to any explicit objectIds, so the record
                // set is the union of both.
                var idsQuery = "SELECT Id from [" + objectType + "] WHERE " + whereClause;
                var idsResult = QueryUtil.executeQuery(idsQuery);
                if (idsResult != null && idsResult.Count() > 0)
                {
                    foreach (var row in idsResult)
                        objectIds.Add(row["Id"]);
                }
                else if (objectIds.Count <= 0)
                {
                    response = Response("calculateSaveFormulasResponse", new[]{ "NOTE: whereClause resulted in no objects changed"});
                    callback(response);
                    return Task.FromResult(false);
                }
            }
            
            // An empty id list is not an error. Per the warning, every record of the type is
            // processed.
            if (objectIds.Count <= 0)
                log.Warn("JSAPI calculateSaveFormulas: No whereClause or objectIds specified, will iterate over all " + objectType + " records ...");
            
            // format fields to calculate list if passed
            StringList formulaFields = new StringList();
            string key_fieldsArg = "formulaFields";
            if (dict.ContainsKey(key_fieldsArg))
            {
                object fieldsArg = dict[key_fieldsArg];
                // Same accepted shapes as objectIds: a single field name, a string array or an
                // IList<string>.
                if (fieldsArg is string)
                    formulaFields.Add(fieldsArg as string);
                else if (fieldsArg is string[] || fieldsArg is IList<string>)
                    formulaFields.AddList(fieldsArg as IEnumerable<string>);
                else
                {
                    response = ErrorResponse("calculateSaveFormulas: formulaFields parameter not correctly specified as an array of field names");
                    callback(response);
                    return Task.FromResult(false);
                }
            }

            if (formulaFields.Count <= 0)
                log.Warn("JSAPI calculateSaveFormulas: No formulaFields specified, will calculate and save all formula fields of " + objectType + " ...");

            // Calculation problems are gathered in error2 rather than thrown. They are read back
            // below.
            ISalesforceSubsystem subSys = SfSub;
            ErrorContainer error2 = new ErrorContainer();

            subSys.calculateAndPersistFormulas(error2, objectType, objectIds, formulaFields);

            StringList calculationMsgs = new StringList();
            // Copies the messages collected during calculation. The response is always the success
            // type carrying these messages, even if they describe failures.
            error2.loadMessages(calculationMsgs);
            response = Response("calculateSaveFormulasResponse", calculationMsgs.ToArray());
            callback(response);

            return Task.FromResult(false);
        }

        /// <summary>
        /// Stays null until assigned. While it is null, home-app dispatches are reported as not
        /// handled.
        /// </summary>
        private Func<IDictionary<string, object>, bool> GlobalDispatchToHomeAppHandler { get; set; }

        /// <summary>
        /// Returns false when no handler is set. Otherwise it returns the handler's own result for
        /// the given parameters.
        /// </summary>
        public bool HandleDispatchToHomeApp(IDictionary<string, object> parameters)
        {
            return GlobalDispatchToHomeAppHandler != null && GlobalDispatchToHomeAppHandler(parameters);
        }
    }
}
