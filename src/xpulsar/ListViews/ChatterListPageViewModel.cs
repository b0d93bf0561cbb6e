/*
 * Supplies the query settings that the base object list uses to load feed items for one parent
 * record. It selects a fixed set of twelve feed columns and filters by ParentId, leaving out
 * ActivityEvent and TrackedChange entries. Rows are sorted by last modified date, newest first.
 * ParentId has to be set before the list is loaded, because the where clause reads it at that
 * point.
 */
using System;
using System.Collections.Generic;
using Garnovia;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar.ListViews
{
    internal class ChatterListPageViewModel : ObjectListPageViewModel
    {
        public string ParentId;
        public ChatterListPageViewModel(string objectType) : base(objectType)
        {
        }

        protected override string getSelectString(string objectType, StringList colFields, bool multiCurrency)
        {
            // Must list the same fields as getColumnFields, since the cells read these keys from
            // each row's dictionary.
            return "[Body], [CommentCount], [CreatedById], [CreatedDate], [Id], [LastModifiedDate], [LikeCount], [LinkUrl], [ParentId], [RelatedRecordId], [Title], [Type]";
        }

        protected override string getListWhereClause(string listId)
        {
            // The local recent list filters on the view counter instead of on the parent.
            if (listId.Equals("GarnoviaLocalRecentListView"))
            {
                return "(GarnoviaViewed> 0)";
            }
            // Single quotes are doubled for the query string; for example, a ParentId of a'b
            // becomes 'a''b'.
            return "ParentId = '" + ParentId?.Replace("'", "''") + "' AND Type <> 'ActivityEvent' AND Type <> 'TrackedChange'";
        }

        protected override string getWhereClauseSettingValue(string objectType)
        {
            return getListWhereClause(objectType);
        }

        protected override string getNameField(string objectType)
        {
            return "Body"; // The object on the cell needs a Body field, hence we return Body as the name field.
        }

        protected override string getSortClause(string listName, string nameField)
        {
            // Newest activity first, whatever list or name field is passed in.
            return "LastModifiedDate DESC";
        }

        protected override StringList getColumnFields(string objectType, string lookupId)
        {
            var colFields = new List<string>() {
                  "Body",
                  "CommentCount",
                  "CreatedById",
                  "CreatedDate",
                  "Id",
                  "LastModifiedDate",
                  "LikeCount",
                  "LinkUrl",
                  "ParentId",
                  "RelatedRecordId",
                  "Title",
                  "Type"
            };
            return new StringList(colFields);
        }

        protected override StringList getColumnLabels(string objectType, string lookupId)
        {
            // The labels are the raw field names, in the same order as the columns.
            var colLabels = new List<string>() {
                  "Body",
                  "CommentCount",
                  "CreatedById",
                  "CreatedDate",
                  "Id",
                  "LastModifiedDate",
                  "LikeCount",
                  "LinkUrl",
                  "ParentId",
                  "RelatedRecordId",
                  "Title",
                  "Type"
            };
            return new StringList(colLabels);
        }

        protected override bool shouldShowOnlyDefaultListView()
        {
            return true;
        }
    }
}
