/*
 * Configures the base Chatter list view model to query feed comments. It fixes the selected
 * columns, the labels, the name field and the sort order (newest first). Rows are filtered to the
 * feed item in FeedItemId unless the local recently-viewed list is requested. The page reads
 * FeedItemId and parentData, so both should be set before the page draws.
 */
using Garnovia;
using System;
using System.Collections.Generic;
using xpulsar.Util;

namespace xpulsar.ListViews
{
    class ChatterCommentListPageViewModel : ChatterListPageViewModel
    {
        /// <summary>
        /// Used in the where clause and as the target of the page header's Like button.
        /// </summary>
        public string FeedItemId;

        /// <summary>
        /// Fields of the parent feed item, read by the page to build its static header.
        /// </summary>
        public IDictionary<string, string> parentData;

        public ChatterCommentListPageViewModel(string objectType) : base(objectType)
        {
        }

        protected override string getSelectString(string objectType, StringList colFields, bool multiCurrency)
        {
            // The column order matches getColumnFields.
            return "[Id], [FeedItemId], [ParentId], [CreatedById], [CreatedDate], [CommentBody], [IsDeleted], [CommentType], [RelatedRecordId]";
        }

        protected override string getListWhereClause(string listId)
        {
            // Throws if listId is null.
            if (listId.Equals("GarnoviaLocalRecentListView"))
            {
                return "(GarnoviaViewed> 0)";
            }
            // Doubles single quotes to keep the value inside the SQL string literal. For example,
            // ab'c gives FeedItemId = 'ab''c'. A null FeedItemId gives FeedItemId = ''.
            return "FeedItemId = '" + FeedItemId?.Replace("'", "''") + "'";
        }

        protected override string getWhereClauseSettingValue(string objectType)
        {
            // Passes objectType as the list id, so the feed item filter applies unless objectType
            // equals the recent-list id.
            return getListWhereClause(objectType);
        }

        protected override string getNameField(string objectType)
        {
            return "CommentBody";
        }

        protected override string getSortClause(string listName, string nameField)
        {
            return "CreatedDate DESC";
        }


        protected override StringList getColumnFields(string objectType, string lookupId)
        {
            List<string> fields = new List<string> { "Id", "FeedItemId", "ParentId", "CreatedById", "CreatedDate", "CommentBody", "IsDeleted", "CommentType", "RelatedRecordId" };
            return new StringList(fields);
        }

        protected override StringList getColumnLabels(string objectType, string lookupId)
        {
            // The labels are the raw field names.
            List<string> fields = new List<string> { "Id", "FeedItemId", "ParentId", "CreatedById", "CreatedDate", "CommentBody", "IsDeleted", "CommentType", "RelatedRecordId" };
            return new StringList(fields);
        }

        protected override bool shouldShowOnlyDefaultListView()
        {
            return true;
        }
    }
}
