/*
 * Carries everything needed to create one Chatter post or comment: the target record, the parent
 * feed entry, the text, an optional attached file and the mentioned records.
 */
using Garnovia;
using System.Collections.Generic;
using System.Text;
using xpulsar.Util;

namespace xpulsar.Util
{
    internal class ChatterItem
    {
        public string SubjectId;
        public string ParentFeedId;
        public string Text;
        public string PostType;
        public string RelatedRecordId;
        public string ContentTitle;
        public string ContentUrlString;
        public string BaseFilename;
        public IPulsarFile ContentData;
        public List<Mention> Mentions;

        /// <summary>
        /// Gives the same IDs as MentionsString, in mention order, but as a StringList instead of
        /// one joined string.
        /// </summary>
        public StringList MentionIdStringList()
        {
            var mentionIdList = new StringList();
            foreach (var item in Mentions)
            {
                mentionIdList.Add(item.SObjectId);
            }
            return mentionIdList;
        }

        public string MentionsString()
        {
            var mentionsString = new StringBuilder();
            // A null Mentions list counts as zero items. Mentions with IDs A and B give "A,B", and
            // an empty list gives "".
            for (int i = 0; i < (Mentions?.Count ?? 0); i++)
            {
                var item = Mentions[i];
                if (i > 0)
                {
                    mentionsString.Append(",");
                }
                mentionsString.Append(item.SObjectId);
            }
            return mentionsString.ToString();
        }
    }
}
