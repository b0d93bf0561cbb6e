/*
 * Static Chatter helpers that act through the current session's Salesforce subsystem. To post or
 * comment, an attached image is first resized and written to the Chatter attachment folder. It is
 * then uploaded as a content file, the post or comment record is created with its mentions, and a
 * FeedAttachment record links the two. The class also checks whether feed support exists in the
 * schema, likes feed items, fetches download URLs, sends private messages and loads conversation
 * records into dictionary lists. Failures come back as false or an empty string, and several of
 * them are logged.
 */
using System;
using System.Collections.Generic;
using Garnovia;
using System.Threading.Tasks;
using System.IO;
using xpulsar.Views;

namespace xpulsar.Util
{
    class ChatterUtil
    {
        /// <summary>
        /// The button shows only when the object is feed-enabled and the FeedItem, FeedComment,
        /// FeedLike and per-object feed types all exist locally.
        /// </summary>
        public static bool ShouldShowToolbarButton(string sObjectType)
        {
            var sfSubsystem = App.currentSession.SfSub;
            var sObj = sfSubsystem.safeGetSObject(sObjectType);
            bool feedEnabled = sObj.isFeedEnabled();
            bool hasFeedItem = sfSubsystem.haveSObject("FeedItem");
            bool hasFeedComment = sfSubsystem.haveSObject("FeedComment");
            bool hasFeedLike = sfSubsystem.haveSObject("FeedLike");
            //get object feed
            bool hasObjectFeed = false;
            // The feed type name is built from the object name: "Account" becomes "AccountFeed",
            // and custom "Foo__c" (last "__c" at index 3) is cut to "Foo__" and gives "Foo__Feed".
            string key = sObjectType;
            int lastIndex = key.LastIndexOf("__c");
            // The check is greater than zero, so a name that starts with "__c" is left unchanged.
            if (lastIndex > 0) {
                key = key.Substring(0, lastIndex + 2);
            }
            string feedType = key + "Feed";
            hasObjectFeed = sfSubsystem.haveSObject(feedType);
            return (feedEnabled && hasFeedItem && hasFeedComment && hasFeedLike && hasObjectFeed);
        }

        /// <summary>
        /// Runs the like on a background thread. Only SF_RESULT_SUCCESS counts as success, and the
        /// response object is discarded.
        /// </summary>
        public static async Task<bool> likeChatterItem(string sObjectId) {
            var result = await Task.Run(() =>
            {
                var errorContainer = new ErrorContainer();
                var response = new Response();
                var sfResult = App.currentSession.SfSess.doLikeChatterFeedItem(errorContainer, sObjectId, response);
                return sfResult == SfResult_t.SF_RESULT_SUCCESS;
            });
            return result;
        }

        /// <summary>
        /// Creates a FeedItem post. If there is content and the schema supports attachments, the
        /// file is uploaded first so its ID can be stored as RelatedRecordId and the post typed
        /// ContentPost; otherwise it is a TextPost.
        /// </summary>
        public static async Task<bool> createChatterItem(ChatterItem item) {
            var result = await Task.Run(async () => {
                string attachmentId = null;
                // A file is ignored, and a text post is made, when ContentDocument, ContentVersion
                // or FeedAttachment is missing from the schema.
                var createChatterAttachment = item.ContentData != null && canCreateChatterAttachment();
                if (createChatterAttachment) {
                    attachmentId = await CreateChatterAttachment(item);
                    // CreateChatterAttachment returns null or "" on failure, so the post is never
                    // created without its upload.
                    if (string.IsNullOrEmpty(attachmentId)) {
                        return false;
                    }
                    item.RelatedRecordId = attachmentId;
                    item.PostType = "ContentPost";
                } else {
                    item.PostType = "TextPost";
                }

                var sfSubsystem = App.currentSession.SfSub;
                var sObj = sfSubsystem.safeGetSObject("FeedItem");
                var errorContainer = new ErrorContainer();
                string generatedFeedItemId;
                var valueList = new SObjectData();
                // Each field is set only if the local FeedItem schema has it.
                if (sObj.hasField("ParentId"))
                {
                    valueList.setField("ParentId", item.SubjectId);
                }
                if (sObj.hasField("Body"))
                {
                    valueList.setField("Body", item.Text);
                }
                if (sObj.hasField("Type"))
                {
                    valueList.setField("Type", item.PostType);
                }
                // Created and modified dates share one GMT timestamp taken from the local clock,
                // so both are identical.
                var currentDateTime = DateUtil.getSalesforceDateTimeGMTFromDate(DateTime.Now);
                if (sObj.hasField("CreatedDate"))
                {
                    valueList.setField("CreatedDate", currentDateTime);
                }
                if (sObj.hasField("LastModifiedDate"))
                {
                    valueList.setField("LastModifiedDate", currentDateTime);
                }
                if (sObj.hasField("CreatedById"))
                {
                    valueList.setField("CreatedById", App.currentSession.sessionDetails.UserId);
                }
                if (sObj.hasField("LastModifiedById"))
                {
                    valueList.setField("LastModifiedById", App.currentSession.sessionDetails.UserId);
                }
                if (sObj.hasField("Title"))
                {
                    valueList.setField("Title", !string.IsNullOrEmpty(item.ContentTitle) ? item.ContentTitle : "");
                }
                // The false flag creates a post; createChatterComment passes true for a comment.
                // The mention IDs travel as one comma-separated string.
                var dbRes = (DbResult_t)App.currentSession.SfSub.createChatterPostOrComment(errorContainer, out generatedFeedItemId, false, valueList, item.MentionsString());
                // DB_RESULT_ERROR_OK_TO_CONTINUE counts as success here, just like
                // DB_RESULT_OK.
                var dbResult = (dbRes == DbResult_t.DB_RESULT_OK || dbRes == DbResult_t.DB_RESULT_ERROR_OK_TO_CONTINUE);
                if (!dbResult)
                {
                    return false;
                }
                // The post is already saved at this point, so a false from linking the attachment
                // does not mean nothing was written.
                if (createChatterAttachment)
                {
                    var chatterParentId = item.SubjectId;
                    return createFeedAttachmentForAttachmentId(attachmentId, generatedFeedItemId, chatterParentId);
                }
                return dbResult;
            });
            return result;
        }

        /// <summary>
        /// Returns whatever the call leaves in the "downloadUrl" out value, starting from ""; the
        /// result code is not consulted.
        /// </summary>
        public static async Task<string> getChatterAttachmentUrl(string feedItemId) {
            var result = await Task.Run(() =>
            {
                var errorContainer = new ErrorContainer();
                var response = new Response();
                var downloadUrlString = "";
                var sfResult = App.currentSession.SfSess.doGetChatterFeedItemValueForKey(errorContainer, feedItemId, "downloadUrl", out downloadUrlString, response);
                return downloadUrlString;
            });
            return result;
        }

        /// <summary>
        /// Mirrors createChatterItem for a FeedComment on item.ParentFeedId. Unlike the post path,
        /// it runs on the caller's context rather than inside Task.Run.
        /// </summary>
        public static async Task<bool> createChatterComment(ChatterItem item)
        {
            string attachmentId = null;
            var createChatterAttachment = item.ContentData != null && canCreateChatterAttachment();
            if (createChatterAttachment) {
                attachmentId = await CreateChatterAttachment(item);
                if (string.IsNullOrEmpty(attachmentId)) {
                    return false;
                }
                item.RelatedRecordId = attachmentId;
                // ContentComment and TextComment are the comment counterparts of ContentPost and
                // TextPost.
                item.PostType = "ContentComment";
            } else {
                item.PostType = "TextComment";
            }

            var sfSubsystem = App.currentSession.SfSub;
            // Any field the FeedComment schema lacks is silently left out.
            var sObj = sfSubsystem.safeGetSObject("FeedComment");
            var errorContainer = new ErrorContainer();
            var valueList = new SObjectData();
            if (sObj.hasField("ParentId"))
            {
                valueList.setField("ParentId", item.SubjectId);
            }
            if (sObj.hasField("FeedItemId"))
            {
                valueList.setField("FeedItemId", item.ParentFeedId);
            }
            if (sObj.hasField("CommentBody"))
            {
                valueList.setField("CommentBody", item.Text);
            }
            if (sObj.hasField("CommentType"))
            {
                valueList.setField("CommentType", item.PostType);
            }
            var currentDateTime = DateUtil.getSalesforceDateTimeGMTFromDate(DateTime.Now);
            if (sObj.hasField("CreatedDate"))
            {
                valueList.setField("CreatedDate", currentDateTime);
            }
            if (sObj.hasField("CreatedById"))
            {
                valueList.setField("CreatedById", App.currentSession.sessionDetails.UserId);
            }
            if (sObj.hasField("LastModifiedById"))
            {
                valueList.setField("LastModifiedById", App.currentSession.sessionDetails.UserId);
            }
            string generatedCommentId = null;
            var dbRes = (DbResult_t)App.currentSession.SfSub.createChatterPostOrComment(errorContainer, out generatedCommentId, true, valueList, item.MentionsString());
            var dbResult = (dbRes == DbResult_t.DB_RESULT_OK || dbRes == DbResult_t.DB_RESULT_ERROR_OK_TO_CONTINUE);
            if (!dbResult) {
                return false;
            }
            // The comment already exists here, and only the FeedAttachment link is still to be
            // made.
            if (createChatterAttachment) {
                var chatterParentId = item.SubjectId;
                return createFeedAttachmentForAttachmentId(attachmentId, generatedCommentId, chatterParentId);
            }
            return dbResult;
        }

        /// <summary>
        /// Returns the uploaded ContentVersion ID, or null when there is no content or saving
        /// fails, or "" when the upload fails.
        /// </summary>
        public static async Task<string> CreateChatterAttachment(ChatterItem item) {
            string attachmentId = null;
            if (item.ContentData == null) {
                return attachmentId;
            }
            // save the attachment to the staging directory
            var savedAttachment = await saveChatterAttachmentAsync(item);
            // saveChatterAttachmentAsync has just overwritten item.ContentUrlString and
            // item.ContentTitle with the saved file's path and generated name, and the lines below
            // read those new values.
            if (savedAttachment == null) {
                return attachmentId;
            }
            var staginBaseDirectory = await FileUtil.GetStagingBaseDirectory();
            // Strips the staging base path from the saved path before taking the bare file name.
            var filePath = item.ContentUrlString.Replace(staginBaseDirectory.path, "");
            var fileExtension = string.IsNullOrEmpty(item.ContentTitle) ? Path.GetExtension(item.ContentTitle) : "jpg";
            var fileName = Path.GetFileName(filePath);
            // The bytes come from the saved, possibly shrunk copy, not from the original
            // ContentData.
            var ContentData = await FileUtil.GetFileStreamFromPathAsync(savedAttachment.path);
            byte[] bytes = BytesFromStream(ContentData);
            var chatterMessageAttachment = new SObjectContentModel();
            chatterMessageAttachment.base64 = Convert.ToBase64String(bytes);
            chatterMessageAttachment.contentDocumentId = "";
            // The extension is taken from the generated title, so "photo_<timestamp>.png" gives
            // "png" without the dot.
            chatterMessageAttachment.extension = Path.GetExtension(item.ContentTitle)?.TrimStart('.');
            chatterMessageAttachment.fileName = fileName;
            // Links the uploaded file to the record being posted on.
            chatterMessageAttachment.linkedEntityId = item.SubjectId;
            chatterMessageAttachment.title = item.ContentTitle;
            chatterMessageAttachment.origin = "H";
            var currentDateTime = DateUtil.getSalesforceDateTimeGMTFromNow();
            chatterMessageAttachment.currentDateTime = currentDateTime;
            var result = ContentUtil.UploadLinkedContentFileData(chatterMessageAttachment);
            return result.WasSuccessful ? result.ContentVersionId : "";
        }

        /// <summary>
        /// Reads exactly s.Length bytes, so the stream must support Length. Disposing the
        /// BinaryReader also closes the stream passed in.
        /// </summary>
        private static byte[] BytesFromStream(Stream s)
        {
            var streamLength = s.Length;
            using (BinaryReader br = new BinaryReader(s))
            {
                // The length is cast to int, so the whole file is read in one array.
                byte[] imgbyte = br.ReadBytes((int)streamLength);
                return imgbyte;
            }
        }

        /// <summary>
        /// Creates a FeedAttachment of type Content that joins the uploaded record to the new post
        /// or comment. It returns false if there is no session, if the parent's object type can't
        /// be found, or if that type has no feed table.
        /// </summary>
        public static bool createFeedAttachmentForAttachmentId(string attachmentId, string feedItemId, string parentId)
        {
            var attachmentValueList = new SObjectData();
            attachmentValueList.setField("FeedEntityId", feedItemId);
            attachmentValueList.setField("RecordId", attachmentId);
            attachmentValueList.setField("Type", "Content");

            var sfSubsystem = App.currentSession?.SfSub;
            if (sfSubsystem == null) {
                return false;
            }

            var errorContainer = new ErrorContainer();
            string parentSObjectType = null;
            // Finds the object type of the record the post is on. The feed table for that type is
            // then passed on to createSObjectData.
            var dbRes = (DbResult_t)sfSubsystem.findSObjectforId(errorContainer, parentId, out parentSObjectType);
            if (dbRes != DbResult_t.DB_RESULT_OK) {
                return false;
            }
            string generatedFeedAttachmentId;
            string feedTableName = null;
            bool feedTableNameAvailable = sfSubsystem.getFeedSObjectType(parentSObjectType, out feedTableName);
            if (!feedTableNameAvailable) {
                return false;
            }
            // As with posts, DB_RESULT_ERROR_OK_TO_CONTINUE is accepted as success.
            dbRes = (DbResult_t)sfSubsystem.createSObjectData(errorContainer, "FeedAttachment", attachmentValueList, out generatedFeedAttachmentId, feedTableName);
            return (dbRes == DbResult_t.DB_RESULT_OK || dbRes == DbResult_t.DB_RESULT_ERROR_OK_TO_CONTINUE);
        }

        /// <summary>
        /// Writes the content, shrunk first if needed, under a generated name into the Chatter
        /// attachment folder, replacing any file with that name. The item's ContentUrlString and
        /// ContentTitle are then pointed at the saved file.
        /// </summary>
        public static async Task<IPulsarFile> saveChatterAttachmentAsync(ChatterItem item)
        {
            //generate a filename and store to media path
            var newFileName = getChatterAttachmentTitle(item);
            var chatterFolder = await FileUtil.GetChatterAttachmentDirectory();
            var bytes = await ImageUtil.ShrinkImageIfNeeded(item.ContentData, 1024);
            var savedFile = await chatterFolder.CreateFileAsync(newFileName, CollisionOption.ReplaceExisting);
            await savedFile.WriteAllDataAsync(bytes);
            item.ContentUrlString = savedFile.path;
            item.ContentTitle = newFileName;
            return savedFile;
        }

        /// <summary>
        /// Builds "&lt;base&gt;_&lt;timestamp&gt;.&lt;ext&gt;". For example, ContentTitle
        /// "photo.png" gives "photo_&lt;timestamp&gt;.png", and an empty title with BaseFilename
        /// "scan" gives "scan_&lt;timestamp&gt;.jpg".
        /// </summary>
        public static string getChatterAttachmentTitle(ChatterItem item)
        {
            var filename = item.ContentTitle;
            var filenameMandatory = item.BaseFilename;
            string extension = "jpg"; // default to .jpg
            // A non-empty ContentTitle overrides BaseFilename and supplies its own extension.
            // Title "notes" has no extension, so the result is "notes_<timestamp>" with none.
            var explicitExtension = !string.IsNullOrEmpty(filename);
            if (explicitExtension)
            {
                filenameMandatory = Path.GetFileNameWithoutExtension(filename);
                extension = Path.GetExtension(filename).TrimStart('.');
            }
            var hasFilename = !string.IsNullOrEmpty(filenameMandatory);
            // When both names are empty, no underscore is added and the result is just
            // "<timestamp>.jpg".
            if (hasFilename)
            {
                filenameMandatory = filenameMandatory + "_";
            }
            var timestamp = DateUtil.getChatterImageTitleForNow();
            if (!string.IsNullOrEmpty(extension))
            {
                extension = "." + extension;
            }
            return filenameMandatory + timestamp + extension;
        }

        /// <summary>
        /// Null message and reply-to become "", and each recipient ID is trimmed of whitespace and
        /// newlines, with a null entry becoming "". A null toList is not handled.
        /// </summary>
        public static bool SendPrivateMessage(string message, StringList toList, string replyToId)
        {
            var errorContainer = new ErrorContainer();
            var replyTo = replyToId == null ? "" : replyToId;
            var msg = message == null ? "" : message;
            var toIdList = new StringList();
            for (int i = 0; i < toList.Count; i++)
            {
                var item = toList[i];
                var normalizedId = item?.Trim(Setting.WhitespaceAndNewlineCharArray) ?? "";
                toIdList.Add(normalizedId);
            }
            var sendConfirmed = false;
            // sendConfirmed is passed by reference and may be set even when the overall result is
            // not OK.
            var dbResult = (DbResult_t)App.currentSession.SfSub.sendChatterPrivateMessage(errorContainer, replyTo, toIdList, msg, ref sendConfirmed);
            if (dbResult != DbResult_t.DB_RESULT_OK)
            {
                log.Error($"sendPrivateMessage: failed during message response processing ({dbResult}), send confirmed ({sendConfirmed}),{"\n"}errors ({errorContainer.getFormattedMessages()})");
            }
            // A non-OK result is only logged; the caller learns only whether the send was
            // confirmed.
            return sendConfirmed;
        }

        /// <summary>
        /// Fills messageList with one dictionary per message among the given members since
        /// sinceDate, ordered by orderBy. It returns false on null arguments or a failed query.
        /// </summary>
        public static bool GetLatestMessagesSince(string sinceDate, StringList memberList, DictList messageList, string orderBy)
        {
            if (memberList == null)
            {
                log.Error("getLatestMessagesSince: memberList parameter cannot be nil");
                return false;
            }
            if (messageList == null)
            {
                log.Error("getLatestMessagesSince: messageList parameter cannot be nil");
                return false;
            }
            // The list is cleared before the query, so it comes back empty whenever the query
            // fails.
            messageList.Clear();
            var errorContainer = new ErrorContainer();
            // A null date or null orderBy is passed on as "".
            var since = sinceDate == null ? "" : sinceDate;
            var memberIdList = new StringList();
            for (int i = 0; i < memberList.Count; i++)
            {
                var item = memberList[i];
                var normalizedId = item?.Trim(Setting.WhitespaceAndNewlineCharArray) ?? "";
                memberIdList.Add(normalizedId);
            }
            var resultList = new SObjectDataList();
            //get all new values since and order them
            var dbResult = (DbResult_t)App.currentSession.SfSub.getLatestConversationMessages(errorContainer, since, memberIdList, resultList, orderBy ?? "");
            if (dbResult != DbResult_t.DB_RESULT_OK)
            {
                log.Error($"getLatestMessagesSince: failed ({dbResult}),{"\n"}errors ({errorContainer.getFormattedMessages()})");
                return false;
            }
            for (int i = 0; i < resultList.Count; i++)
            {
                SObjectData item = resultList[i];
                var dict = SFObjectDataUtil.DictionaryFromSObjectData(item);
                messageList.Add(dict);
            }
            return true;
        }

        /// <summary>
        /// Same flow as GetLatestMessagesSince, but fetches conversations with no member filter.
        /// </summary>
        public static bool GetLatestConversationsSince(string sinceDate, DictList messageList, string orderBy)
        {
            if (messageList == null)
            {
                log.Error("getLatestMessagesSince: messageList parameter cannot be nil");
                return false;
            }
            messageList.Clear();
            var errorContainer = new ErrorContainer();
            var since = sinceDate == null ? "" : sinceDate;
            var resultList = new SObjectDataList();
            //get all new values since and order them
            var dbResult = (DbResult_t)App.currentSession.SfSub.getLatestConversations(errorContainer, since, resultList, orderBy ?? "");
            if (dbResult != DbResult_t.DB_RESULT_OK)
            {
                log.Error($"getLatestConversationsSince: failed ({dbResult}),{"\n"}errors ({errorContainer.getFormattedMessages()})");
                return false;
            }
            for (int i = 0; i < resultList.Count; i++)
            {
                SObjectData item = resultList[i];
                var dict = SFObjectDataUtil.DictionaryFromSObjectData(item);
                messageList.Add(dict);
            }
            return true;
        }

        /// <summary>
        /// The return value says whether the check ran, and hasMessages says whether any
        /// conversations exist since sinceDate.
        /// </summary>
        public static bool HasConversationMessages(out bool hasMessages, string sinceDate)
        {
            hasMessages = false;
            // A null or empty date skips the query and returns false with hasMessages false.
            if (string.IsNullOrEmpty(sinceDate))
            {
                return false;
            }
            var errorContainer = new ErrorContainer();
            var resultList = new SObjectDataList();
            //get all new values since and order them
            var dbResult = (DbResult_t)App.currentSession.SfSub.getLatestConversations(errorContainer, sinceDate, resultList, "");
            if (dbResult != DbResult_t.DB_RESULT_OK)
            {
                log.Error($"getLatestConversationsSince: failed ({dbResult}),{"\n"}errors ({errorContainer.getFormattedMessages()})");
                return false;
            }
            hasMessages = resultList.Count > 0;
            return true;
        }

        /// <summary>
        /// Returns an empty list when FeedAttachment is not in the local schema. Otherwise it
        /// queries the Content attachments of one feed entry.
        /// </summary>
        public static async Task<List<AttachmentItem>> AttachmentsForChatterId(string sObjectId)
        {
            var canCheck = App.currentSession.SfSub.haveSObject("FeedAttachment");
            if (!canCheck)
            {
                return new List<AttachmentItem>(0);
            }
            var errorContainer = new ErrorContainer();
            // Backslashes are doubled before quotes are escaped, so the backslashes added for
            // quotes are not doubled again: O'x becomes O\'x.
            var escapedId = sObjectId?.Replace("\\", "\\\\").Replace("'", "\\'");
            var filter = $"SELECT Id, Title, RecordId, Value FROM FeedAttachment WHERE FeedEntityId = '{escapedId}' AND Type = 'Content'";
            var list = await SFObjectDataUtil.SObjectListForQuery(filter);
            return attachmentsFromList(list, sObjectId);
        }
        /// <summary>
        /// Maps each row's Title, Id, RecordId and Value onto an AttachmentItem. FeedEntityId comes
        /// from the argument rather than the row, and IsSelected stays false.
        /// </summary>
        private static List<AttachmentItem> attachmentsFromList(SObjectDataList list, string feedEntityId)
        {
            if (list == null || list.Count == 0)
            {
                return new List<AttachmentItem>(0);
            }
            var result = new List<AttachmentItem>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                item.getField("Title", out var title);
                item.getField("Id", out var sObjectId);
                item.getField("RecordId", out var recordId);
                item.getField("Value", out var value);
                var a = new AttachmentItem
                {
                    Name = title,
                    SObjectId = sObjectId,
                    RecordId = recordId,
                    FeedEntityId = feedEntityId,
                    Value = value,
                };
                result.Add(a);
            }
            return result;
        }

        /// <summary>
        /// Attachments need all three content-related object types present in the local schema.
        /// </summary>
        private static bool canCreateChatterAttachment()
        {
            var canCheckDocument = SFSubUtilLocator.SubUtil.HaveSObject("ContentDocument");
            var canCheckContentVersion = SFSubUtilLocator.SubUtil.HaveSObject("ContentVersion");
            var canCheckFeedAttachment = SFSubUtilLocator.SubUtil.HaveSObject("FeedAttachment");
            return (canCheckDocument && canCheckContentVersion && canCheckFeedAttachment);
        }
    }
}
