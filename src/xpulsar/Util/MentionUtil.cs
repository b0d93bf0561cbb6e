/*
 * Builds mention suggestions by querying users or collaboration groups whose names start with the
 * typed text. It converts server query results, or a dictionary list from a JavaScript API, into
 * Mention objects. Both suggestion methods double single quotes before putting the text into the
 * LIKE clause, so O'Br becomes 'O''Br%'. They then map each row's Name and Id through
 * mentionsFromList with the type User or Group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace xpulsar.Util
{
    internal class MentionUtil
    {
        public static async Task<List<Mention>> UserSuggestionsForString(string startOfString)
        {
            string query = "SELECT Name, Id FROM User WHERE " + "Name LIKE '" + startOfString?.Replace("'", "''") + "%'";
            Garnovia.SObjectDataList results = await SFObjectDataUtil.SObjectListForQuery(query);
            return mentionsFromList(results, "User");
        }

        public static async Task<List<Mention>> GroupSuggestionsForString(string startOfString)
        {
            // Archived groups are excluded. Public groups always match. Private groups match for
            // users with the view-all or modify-all data permission, or otherwise only where the
            // user is a member. Unlisted groups match only with the manage-unlisted permission.
            string query = "SELECT Name, Id FROM CollaborationGroup WHERE " + "Name LIKE '" + startOfString?.Replace("'", "''") + "%' AND (IsArchived IS NULL OR IsArchived = 'FALSE') AND ";

            query += "(";
            {
                query += "(CollaborationType = 'Public')";
                query += " OR ";

                if (App.currentSession.SfSub.getUserPermissionViewAllData() || 
                    App.currentSession.SfSub.getUserPermissionModifyAllData())
                {
                    query += "(CollaborationType = 'Private')";
                }
                else
                {
                    var userId = App.currentSession.sessionDetails.UserId;
                    query += "(CollaborationType = 'Private' AND Id IN (SELECT CollaborationGroupId FROM CollaborationGroupMember WHERE MemberId = '" + userId?.Replace("'", "''") + "'))";
                }

                if (App.currentSession.SfSub.getUserPermissionManageUnlistedGroups())
                {
                    query += " OR ";
                    query += "(CollaborationType = 'Unlisted')";
                }
            }
            query += ")";

            Garnovia.SObjectDataList results = await SFObjectDataUtil.SObjectListForQuery(query);
            return mentionsFromList(results, "Group");
        }

        private static List<Mention> mentionsFromList(Garnovia.SObjectDataList list, string mentionType)
        {
            // Null or empty results give an empty list rather than null.
            if (list == null || list.Count == 0)
            {
                return new List<Mention>(0);
            }

            var result = new List<Mention>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                Garnovia.SObjectData data = list[i];
                data.getField("Name", out string name);
                data.getField("Id", out string id);

                var mention = new Mention();
                mention.Name = name;
                mention.SObjectId = id;
                mention.Type = mentionType;

                result.Add(mention);
            }

            return result;
        }

        public static List<Mention> MentionsFromJSAPI(List<Dictionary<string, object>> mentionList)
        {
            var result = new List<Mention>();
            if (mentionList == null)
            {
                return result;
            }

            foreach (var dict in mentionList)
            {
                var mention = new Mention();

                dict.TryGetValue("name", out object name);
                dict.TryGetValue("type", out object type);
                dict.TryGetValue("sObjectId", out object objId);

                // A missing key or a value that isn't a string leaves the field null, so the entry
                // fails validation.
                mention.Name = name as String;
                mention.Type = type as String;
                mention.SObjectId = objId as String;

                result.Add(mention);

                // Backout and throw an exception if the data is invalid.
                if (!mention.IsDataValid())
                {
                    // The first invalid entry aborts the whole conversion, so callers get either
                    // every mention or an exception.
                    throw new Exception("All mentions must contain a name, type and object ID.");
                }
            }

            return result;
        }
    }
}
