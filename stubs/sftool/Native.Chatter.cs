// Stand-in: the native sftool engine, its feed calls: posts and comments kept in the user's store, likes, and private messages with their conversations.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.Data.Sqlite;

namespace Garnovia.Native {

/// <summary>
/// The feed as the engine keeps it locally: a post is a FeedItem row and a comment a FeedComment
/// row of the user's store, sent by the next sync like any local change. As on the server, a text
/// post or comment needs a body, a comment needs its post, the post counts its comments and likes,
/// and the people mentioned are named at the end of the body. Private messages have no object
/// type; they are kept in a table of their own, one conversation for each set of members.
/// </summary>
internal partial class NativeSalesforceSubsystem {

  /// <summary>The feed object of a type as the server names it: Account gives AccountFeed, Foo__c gives Foo__Feed.</summary>
  internal bool FeedSObjectType(string parentType, out string feedType) {
    string key = parentType ?? "";
    if (key.EndsWith("__c", StringComparison.Ordinal))
      key = key.Substring(0, key.Length - 1);
    feedType = key + "Feed";
    return Have(feedType);
  }

  internal int CreateChatterPostOrComment(ErrorContainer ec, bool isComment, SObjectData postData, string mentionIds, out string id) {
    id = "";
    int denied = WriteDenied(ec, "createChatterPostOrComment");
    if (denied != Codes.OK)
      return denied;
    string type = isComment ? "FeedComment" : "FeedItem";
    string bodyField = isComment ? "CommentBody" : "Body";
    SObjectData data = Handles.Copy(postData);
    string body, kind, feedItemId;
    data.GetField(bodyField, out body);
    data.GetField(isComment ? "CommentType" : "Type", out kind);
    data.GetField("FeedItemId", out feedItemId);
    body = (body + MentionText(mentionIds)).Trim();
    if ((kind.Length == 0 || kind == "TextPost" || kind == "TextComment") && body.Length == 0)
      return Refuse(ec, "createChatterPostOrComment", "REQUIRED_FIELD_MISSING", "Required fields are missing: [" + bodyField + "]", Codes.DB_CONSTRAINT);
    if (isComment && Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM [FeedItem] WHERE Id = @p0", feedItemId), CultureInfo.InvariantCulture) == 0)
      return Refuse(ec, "createChatterPostOrComment", "INVALID_CROSS_REFERENCE_KEY", "no feed item " + feedItemId + " to comment on", Codes.DB_RECORD_NOT_FOUND);
    data.SetField(bodyField, body);
    int result = Create(ec, type, data, out id);
    if (result != Codes.OK)
      return result;
    if (isComment)
      db.Exec("UPDATE [FeedItem] SET CommentCount = COALESCE(CommentCount, 0) + 1, LastModifiedDate = @p1 WHERE Id = @p0", feedItemId, Engine.Now());
    else
      db.Exec("UPDATE [FeedItem] SET CommentCount = 0, LikeCount = 0 WHERE Id = @p0", id);
    return Codes.OK;
  }

  /// <summary>" @Name" for each mentioned user (ids joined with commas) that the store knows.</summary>
  string MentionText(string mentionIds) {
    string text = "";
    foreach (string mentionId in (mentionIds ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)) {
      string name = Have("User") ? db.Scalar("SELECT Name FROM [User] WHERE Id = @p0", mentionId) as string : null;
      if (!string.IsNullOrEmpty(name))
        text += " @" + name;
    }
    return text;
  }

  int Refuse(ErrorContainer ec, string what, string errorCode, string message, int result) {
    if (ec != null) {
      ec.sfError = errorCode;
      ec.sfErrorDescription = message;
      ec.Push(Logger.LOG_ERR, what + ": " + message);
    }
    return result;
  }

  /// <summary>
  /// The user likes a post or a comment: one FeedLike row a user and item, and a post counts its
  /// likes. The response is the like as the server answers it.
  /// </summary>
  internal int LikeFeedItem(ErrorContainer ec, string id, Response response) {
    string type = SchemaForId(id)?.objectType;
    string feedItemId = type == "FeedComment" ? db?.Scalar("SELECT FeedItemId FROM [FeedComment] WHERE Id = @p0", id) as string
      : type == "FeedItem" ? db?.Scalar("SELECT Id FROM [FeedItem] WHERE Id = @p0", id) as string : null;
    if (feedItemId == null) {
      response.sfResult = Codes.SF_NOT_FOUND;
      response.httpCode = 404;
      response.body = new JsonArray(new JsonObject { ["errorCode"] = "NOT_FOUND", ["message"] = "The requested resource does not exist" }).ToJsonString();
      return Refuse(ec, "doLikeChatterFeedItem", "NOT_FOUND", "no feed item or comment " + id, Codes.SF_NOT_FOUND);
    }
    string likeId = db.Scalar("SELECT Id FROM [FeedLike] WHERE FeedEntityId = @p0 AND CreatedById = @p1", id, UserId) as string;
    if (likeId == null) {
      SObjectData like = new SObjectData();
      like.SetField("FeedItemId", feedItemId);
      like.SetField("FeedEntityId", id);
      int result = Create(ec, "FeedLike", like, out likeId);
      if (result != Codes.OK)
        return result;
      if (type == "FeedItem")
        db.Exec("UPDATE [FeedItem] SET LikeCount = COALESCE(LikeCount, 0) + 1 WHERE Id = @p0", id);
    }
    response.sfResult = 0;
    response.httpCode = 201;
    response.body = new JsonObject {
      ["id"] = likeId,
      ["likedItem"] = new JsonObject { ["id"] = id },
      ["user"] = new JsonObject { ["id"] = UserId, ["name"] = session?.user.userFullName ?? "" },
    }.ToJsonString();
    return Codes.OK;
  }

  void OpenMessages() {
    db.Exec("CREATE TABLE IF NOT EXISTS GarnoviaChatterMessage (Id TEXT PRIMARY KEY, ConversationId TEXT, Members TEXT, SenderId TEXT, Body TEXT, SentDate TEXT, InReplyToId TEXT)");
  }

  /// <summary>The members of a conversation as one text: the user's id and the others', sorted and joined with commas.</summary>
  string Members(IEnumerable<string> others) {
    return string.Join(",", others.Append(UserId).Where(m => !string.IsNullOrWhiteSpace(m)).Select(m => m.Trim()).Distinct().OrderBy(m => m, StringComparer.Ordinal));
  }

  /// <summary>
  /// Sends a private message to the recipients, or in reply to a message of a conversation; the
  /// message joins the conversation of those members. A message needs text and someone to go to.
  /// </summary>
  internal int SendChatterPrivateMessage(ErrorContainer ec, string inReplyTo, List<string> recipients, string text, ref bool sendConfirmed) {
    sendConfirmed = false;
    int denied = WriteDenied(ec, "sendChatterPrivateMessage");
    if (denied != Codes.OK)
      return denied;
    OpenMessages();
    if (string.IsNullOrWhiteSpace(text))
      return Refuse(ec, "sendChatterPrivateMessage", "INVALID_INPUT", "the message has no text", Codes.DB_CONSTRAINT);
    string members = Members(recipients ?? new List<string>());
    string conversationId = null;
    if (!string.IsNullOrEmpty(inReplyTo)) {
      List<KeyValuePair<string, string>[]> replied = db.Rows("SELECT ConversationId, Members FROM GarnoviaChatterMessage WHERE Id = @p0", inReplyTo);
      if (replied.Count == 0)
        return Refuse(ec, "sendChatterPrivateMessage", "NOT_FOUND", "no message " + inReplyTo + " to reply to", Codes.DB_RECORD_NOT_FOUND);
      conversationId = replied[0][0].Value;
      members = replied[0][1].Value;
    } else if (members == Members(new string[0])) {
      return Refuse(ec, "sendChatterPrivateMessage", "INVALID_INPUT", "the message has no recipients", Codes.DB_CONSTRAINT);
    }
    conversationId = conversationId ?? db.Scalar("SELECT ConversationId FROM GarnoviaChatterMessage WHERE Members = @p0 LIMIT 1", members) as string ?? Engine.NewId("03M");
    db.Exec("INSERT INTO GarnoviaChatterMessage (Id, ConversationId, Members, SenderId, Body, SentDate, InReplyToId) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
      Engine.NewId("03d"), conversationId, members, UserId, text, Engine.Now(), string.IsNullOrEmpty(inReplyTo) ? null : inReplyTo);
    sendConfirmed = true;
    return Codes.OK;
  }

  /// <summary>The messages of the conversation with these members sent after the date (all of them for no date).</summary>
  internal int LatestConversationMessages(ErrorContainer ec, string sinceDate, List<string> userIds, List<SObjectData> list, string orderBy) {
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    OpenMessages();
    return Messages(ec, "Members = @p1", Members(userIds ?? new List<string>()), sinceDate, list, orderBy);
  }

  /// <summary>The latest message of each conversation that has one sent after the date.</summary>
  internal int LatestConversations(ErrorContainer ec, string sinceDate, List<SObjectData> list, string orderBy) {
    if (db == null)
      return Codes.DB_APP_UNAVAILABLE;
    OpenMessages();
    return Messages(ec, "SentDate = (SELECT MAX(SentDate) FROM GarnoviaChatterMessage m WHERE m.ConversationId = GarnoviaChatterMessage.ConversationId)", null, sinceDate, list, orderBy);
  }

  int Messages(ErrorContainer ec, string where, string members, string sinceDate, List<SObjectData> list, string orderBy) {
    string sql = "SELECT Id, ConversationId, Members, SenderId, Body, SentDate, InReplyToId FROM GarnoviaChatterMessage WHERE " + where
      + (string.IsNullOrEmpty(sinceDate) ? "" : " AND SentDate > @p0")
      + " ORDER BY " + (string.IsNullOrWhiteSpace(orderBy) ? "SentDate DESC" : orderBy);
    try {
      foreach (KeyValuePair<string, string>[] row in db.Rows(sql, sinceDate ?? "", members))
        list.Add(DataOf(row, null));
      return Codes.OK;
    } catch (SqliteException e) {
      ec?.Push(Logger.LOG_ERR, "conversations: " + e.Message);
      return Store.ResultOf(e);
    }
  }
}

}
