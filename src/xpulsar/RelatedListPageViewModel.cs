/*
 * Builds and runs the related list of one parent record, and creates child records from it. The
 * constructor reads a related-list description dictionary and resolves the parent id, redirecting
 * a person account to its contact. getListViewInfo turns the columns, sort and parent link into
 * one SELECT and one WHERE string per object type. LoadListViewIndex pushes these into ResultsCXR,
 * together with the FROM clauses from BuildFromClauseForRelatedList. Sort columns with a dot
 * become left joins aliased t0, t1 and so on, in both the FROM and ORDER BY clauses. Child
 * creation gathers default values and may first ask for a pricebook:
 * ShouldShowPricebookActionSheet fills PricebookList, and SavePricebookSelectionAsync then reads
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garnovia;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Reactive.Linq;
using xpulsar.Util;

namespace xpulsar
{
/// <summary>
/// Adds to the object list page a view of the child records that point at one parent record, plus
/// the creation and pricebook steps used when adding such a child.
/// </summary>
public class RelatedListPageViewModel : ObjectListPageViewModel, IRelatedListPageViewModel {
    /// <summary>
    /// Model of the parent record. Several methods cast it to ObjectDetailPageViewModel, so those
    /// paths need that concrete type at runtime.
    /// </summary>
    private Models.IObjectDataModel _objectModel;
    public Models.IObjectDataModel ObjectModel => _objectModel;
    /// <summary>
    /// ContextNavTitle reads NavTitle from this, so it must be assigned before that property is
    /// read.
    /// </summary>
    private ObjectSplitPageViewModel _splitPVM;
    public ObjectSplitPageViewModel SplitPVM { get { return _splitPVM; } set { _splitPVM = value; } }

    private string _parentObjectId;
    private string _parentObjectType;
    /// <summary>
    /// Name of the child field that holds the parent id. It is used in the default WHERE clause and
    /// as the default key in CreateAndInitDefaultValues.
    /// </summary>
    private string _referenceFieldToParent;
    /// <summary>
    /// Each entry has "name" and "label" keys. It is null when the related list has no "columns"
    /// key, and then the list-info overload that fills the tuple list returns false.
    /// </summary>
    private List<Dictionary<string, string>> _columns;
    /// <summary>
    /// Each entry has "column" and "ascending" keys. This is the same list object held in the
    /// constructor's relatedList, so the Clear in getListViewInfo empties it there too.
    /// </summary>
    private List<Dictionary<string, string>> _listSort;
    private string _relationship;

    public string SObjectType { get { return base.SObjectType; } }
    public string ParentObjectId { get { return _parentObjectId; } }
    public string ParentObjectType { get { return _parentObjectType; } }
    public string ReferenceFieldToParent { get { return _referenceFieldToParent; } }
    public List<Dictionary<string, string>> Columns { get { return _columns; } }
    public List<Dictionary<string, string>> ListSort { get { return _listSort; } }
    public Action ToggleMaster { get; set; }
    public Action InitializationAction { get; set; }
    /// <summary>
    /// Set by getListViewInfo when a sort column contains a dot. BuildFromClauseForRelatedList and
    /// AddTableNameToOrderClause read it, so getListViewInfo must run first for the joins and the
    /// ORDER BY aliases to line up.
    /// </summary>
    public bool HasRelatedSort { get; set; }


    public string Relationship {
        get { return _relationship; }
        set { _relationship = value; }
    }

    /// <summary>
    /// relatedList must contain the keys "sobject", "name", "field", "label" and "sort". The base
    /// class resolves ObjectInfo from the "sobject" value.
    /// </summary>
    public RelatedListPageViewModel(IDictionary<string, object> relatedList, string objectId, Models.IObjectDataModel objectModel)
        : base((string)relatedList["sobject"])
    {
        _objectModel = objectModel;

        // A null ObjectInfo means the base class could not find the child type, so the related
        // list cannot be built.
        if (ObjectInfo == null) {
            throw new Exception("ObjectType " + _sobjectType + " not valid related list for object id " + objectId);
        }

        // The resolved id can be a contact id rather than objectId. The type lookup below uses the
        // resolved id, so in that case the parent type becomes the contact's type. The log message
        // still names the original objectId.
        _parentObjectId = resolveRelatedListParentId(objectId, relatedList, objectModel);
        _relationship = (string)relatedList["name"];
        _referenceFieldToParent = (string)relatedList["field"];
        Label = (string)relatedList["label"];

        SFObjectInfo parentObjectInfo;
        if (SFObjectInfo.GetSFObjectInfoForId(_parentObjectId, out parentObjectInfo)) {
            _parentObjectType = parentObjectInfo.ObjectType;
        } else {
            log.Error("RelatedList Page View Model: Object type not found for parent object Id: " + objectId);
        }

        // Columns come from the built-in sets for some list names, and otherwise from the
        // description itself.
        _columns = GetColumnsForRelatedList(relatedList);
        _listSort = (List<Dictionary<string, string>>)relatedList["sort"];
    }

    /// <summary>
    /// Returns the id the child records actually point at. Example: objectId is a person Account
    /// and the list's field can reference Contact; the result is the account's PersonContactId. In
    /// every other case, including an empty PersonContactId, currentId is returned unchanged.
    /// </summary>
    public static string resolveRelatedListParentId(string currentId, IDictionary<string, object> relatedList, Models.IObjectDataModel objModel) {
        string relatedType = (string)relatedList["sobject"];

        SFObjectInfo objInfo;
        SFObjectInfo relatedInfo;
        // Every condition must hold: the current record is an Account whose schema has both
        // person-account fields, and the Contact table exists.
        if ( SFObjectInfo.GetSFObjectInfoForId(currentId,out objInfo) &&
             SFObjectInfo.GetSFObjectInfo(relatedType, out relatedInfo) &&
             objInfo.ObjectType == "Account" &&
             objInfo.hasField("IsPersonAccount") &&
             objInfo.hasField("PersonContactId") &&
             SFObjectInfo.haveSObject("Contact") ) {

            // The person flag is read from the parent model's in-memory values, not from the
            // database.
            string isPersonAccount = objModel.RawValueForFieldInMemoryExceptNumeric("IsPersonAccount");
            bool isPerson = BoolUtil.ToBoolean(isPersonAccount);
            if (isPerson) {
                string referenceField = (string)relatedList["field"];
                if ( relatedInfo.hasField(referenceField) ) {
                    List<string> referenceTypeList = relatedInfo.referenceTablesForField(referenceField);
                    // A reference field can target several types. The first Contact target with a
                    // non-empty contact id decides the result.
                    foreach(string referenceType in referenceTypeList) {
                        if (referenceType== "Contact") {
                            string contactId = objModel.RawValueForFieldInMemory("PersonContactId");
                            if (!String.IsNullOrEmpty(contactId)) {
                                return contactId;
                            }
                        }
                    }

                }
            }
        }

        return currentId;
    }
    
    /// <summary>
    /// Returns null when there is no "columns" key, even for the names handled below. When the key
    /// is present, the attachment, file and article lists ignore its value and use fixed column
    /// sets.
    /// </summary>
    private List<Dictionary<string, string>> GetColumnsForRelatedList(IDictionary<string, object> relatedList) {
        if (relatedList == null || !relatedList.ContainsKey("columns")) {
            return null;
        }

        string listName = (string)relatedList["name"];
        List<Dictionary<string, string>> columns;
        if (listName == "NotesAndAttachments" || listName == "CombinedAttachments") {
            columns                    = new List<Dictionary<string, string>>();
            // FIELD_NAME_SOBJECT_TYPE is not a real field. getListViewInfo replaces it with each
            // unioned type's label as a literal column.
            columns.Add(new Dictionary<string, string> { { "name", "FIELD_NAME_SOBJECT_TYPE" }, { "label", Resources.AppResources.Type } });
            columns.Add(new Dictionary<string, string> { { "name", "Title" }, { "label", Resources.AppResources.Title } });
            columns.Add(new Dictionary<string, string> { { "name", "Parent.Name" }, { "label", Resources.AppResources.RelatedTo } });
            columns.Add(new Dictionary<string, string> { { "name", "LastModifiedDate" }, { "label", Resources.AppResources.LastModified } });
            columns.Add(new Dictionary<string, string> { { "name", "CreatedBy.Name" }, { "label", Resources.AppResources.CreatedBy } });
        } else if (listName == "AttachedContentDocuments" || listName == "AttachedContentNotes") {
            columns = new List<Dictionary<string, string>>();
            columns.Add(new Dictionary<string, string> { {"name","ContentDocument.Title" }, { "label", Resources.AppResources.Title } });
            columns.Add(new Dictionary<string, string> { { "name", "ContentDocument.LastModifiedDate" }, { "label", Resources.AppResources.LastModified } });
            columns.Add(new Dictionary<string, string> { { "name","ContentDocument.CreatedById" }, { "label", Resources.AppResources.CreatedBy } });
        } else if (listName == "LinkedArticles") {
            columns = new List<Dictionary<string, string>>();
            columns.Add(new Dictionary<string, string> { { "name","KnowledgeArticleVersion.Title" }, { "label", Resources.AppResources.Title } });
            columns.Add(new Dictionary<string, string> { { "name", "KnowledgeArticleVersion.LastModifiedDate" }, { "label", Resources.AppResources.LastModified } });
            columns.Add(new Dictionary<string, string> { { "name","KnowledgeArticleVersion.CreatedById" }, { "label", Resources.AppResources.CreatedBy } });
        } else {
            columns = (List<Dictionary<string, string>>)relatedList["columns"];
        }
        return columns;
    }

    public override bool ListViewsEnabled => false;

    /// <summary>
    /// Copies the cached SELECT, WHERE and ORDER BY parts for one list index into ResultsCXR. Entry
    /// [0] of "Select" and "Where" is the main query and entry [1] is the union query. An index
    /// past the list returns without changing SelectedListViewIndex.
    /// </summary>
    public override async Task LoadListViewIndex(int index, Action<bool, string> callback) {
        if (index >= GetListViewList().Count) {
            return;
        }
        SelectedListViewIndex = index;

        var listDict = GetListViewDictList(index);
        if (listDict == null) {
            return;
        }
        string selectClause = listDict["Select"][0];
        ResultsCXR.setSelectClause(selectClause);

        if(listDict["Select"].Count > 1) {
            string unionSelectClause = listDict["Select"][1];
            ResultsCXR.setUnionSelectClause(unionSelectClause);
        }


        // The FROM clause is built fresh on each load rather than cached. It picks up the current
        // filter selections and any related-sort joins.
        var fromClauseList = BuildFromClauseForRelatedList();
        ResultsCXR.setFromClause(fromClauseList[0]);
        if (fromClauseList.Count > 1 ) {
            ResultsCXR.setUnionFromClause(fromClauseList[1]);
        }

        string whereClause = listDict["Where"][0];
        // appendFilterWhereClause rewrites the clause by reference, and it may leave it null. In
        // that case no WHERE clause is set.
        appendFilterWhereClause(ref whereClause);

        if(whereClause != null) {
            ResultsCXR.setWhereClause(whereClause);
        }

        if (listDict["Where"].Count > 1 ) {
            string unionWhereClause = listDict["Where"][1];
            appendFilterWhereClause(ref unionWhereClause);
            if (unionWhereClause != null) {
                ResultsCXR.setUnionWhereClause(unionWhereClause);
            }
        }

        List<string> orderClauseList = listDict["Sort"];
        // The sort terms are joined into one ORDER BY string. An empty list gives an empty string.
        var orderClause = string.Join(", ", orderClauseList);
        ResultsCXR.setOrderByClause(orderClause);

        ListDataSource.ResetAsync();
        // The record-count label is updated on the main thread from ResultsCXR's cached count.
        await Hlp.MainThreadActionAsync(() => {
            NumberOfRecordsLabelText = CreateNumberOfRecordsString((int)ResultsCXR.cacheCount());
        });
    }

    /// <summary>
    /// Returns exactly one list entry whenever columns exist, and false when they do not.
    /// </summary>
    protected override bool getListViewInfo(string objectType, ref List<Tuple<string, string>> listViewInfo) {
        if (_columns == null) {
            return false;
        }
        //Pulsar does not support server side list/review
        string listName = Resources.AppResources.Default + " (" + Resources.AppResources.All + ")";

        // Related Lists don't have ids so just coopt the name for the id
        Tuple<string, string> curlistViewInfo = new Tuple<string, string>(listName, "NO_LIST_ID");
        listViewInfo.Add(curlistViewInfo);

        return true;
    }

    public readonly string CreateButtonName = "pulsar.layout.hideRelatedListAddButton";
    public readonly string DeleteButtonName = "pulsar.layout.hideRelatedListDeleteButton";

    /// <summary>
    /// Hiding is looked up by setting name, parent object type, the parent model's record type and
    /// the relationship name. The delete check below uses the same key.
    /// </summary>
    public override bool CreateButtonHidden => Setting.Instance.ShouldHideSpecificButton(CreateButtonName, _parentObjectType, _objectModel.RecordTypeId, _relationship);
    public override bool DeleteButtonHiddenBySetting => Setting.Instance.ShouldHideSpecificButton(DeleteButtonName, _parentObjectType, _objectModel.RecordTypeId, _relationship);

    public override string ContextNavTitle => _splitPVM.NavTitle;
    public string Label { get; set; }

    /// <summary>
    /// Builds the list description dictionary. "Fields" and "Labels" stay parallel, one entry per
    /// kept column. "SqlFields" holds resolved names without duplicates, so two columns that
    /// resolve to the same field give two Fields and Labels entries but only one SqlFields entry.
    /// "Select" and "Where" hold one entry per object type, in the same order. Always returns true.
    /// </summary>
    protected override bool getListViewInfo(string objectType, string listName, string listId, out Dictionary<string, List<string>> listDict) {
        HasRelatedSort = false;

        string nameField = ObjectInfo.NameField();
        bool hasCurrencyIsoCode = ObjectInfo.hasField("CurrencyIsoCode");

        string objectLabel = ObjectInfo.LabelPlural();
        // Pulsar does not support remote list/review ids so we only have the default list.
        string customListName = Resources.AppResources.Default + " (" + Resources.AppResources.All + ")";

        // set up defaults in case the customer didn't give us anything
        listDict = new Dictionary<string, List<string>>();
        List<string> fieldList = new List<string>();
        List<string> labelList = new List<string>();
        List<string> rldFieldList = new List<string>();

        // _columns is read without a null check here, so it must be non-null when this overload
        // runs.
        foreach (var col in _columns) {
            string fieldName = resolveRelatedListColumnField(col["name"]);
            // An empty resolved name, such as FileType on attachment types, drops the column
            // together with its label.
            if (fieldName.Length > 0) {
                rldFieldList.Add(col["name"]);
                labelList.Add(col["label"]);
                if (!fieldList.Contains(fieldName)) {
                    fieldList.Add(fieldName);
                }
            }
        }

        // If we don't have any valid fields to show, insert name fields and log error
        if (rldFieldList.Count < 1) {
            // When no column survives, the object's name field is used so that the list still has
            // one column.
            rldFieldList.Add(nameField);
            fieldList.Add(nameField);
            labelList.Add(string.Format(Resources.AppResources.RelatedListPageViewModel_getListViewInfo__0__Name, objectType));
            log.Info("getListViewInfo (" + objectType + "): No relatedList columns available");
        }

        listDict["Name"] = new List<string> { customListName };
        listDict["Fields"] = new List<string>(rldFieldList);
        listDict["SqlFields"] = new List<string>(fieldList);
        listDict["Labels"] = new List<string>(labelList);

        List<string> sortClauseList = new List<string>();
        List<string> relatedFilterList = new List<string>();

        //Hack for Files/Notes list 
        if (objectType == "AttachedContentDocument" || objectType == "AttachedContentNote") {
            _listSort.Clear();
            sortClauseList.Add("SystemModstamp COLLATE NOCASE DESC");

        }
        // Example: {column "Amount", ascending "true"} on a numeric field gives "CAST ([Amount] AS
        // REAL) COLLATE NOCASE ASC". The cast makes "10" sort after "9". A dotted column only sets
        // HasRelatedSort here and is ordered later through a join.
        foreach (var s in _listSort) {
            string sortField = s["column"];
            if (sortField.Contains(".")) {
                HasRelatedSort = true;
                continue;
            }
            // The sort field joins the select list before the hasField check, so a field that is
            // then skipped is still selected, as an empty literal.
            relatedFilterList.Add(sortField);
            string sortclause = "[" + sortField + "]";
            string ascendingTxt = s["ascending"];
            bool ascending = ascendingTxt.Equals("true",StringComparison.OrdinalIgnoreCase);
            string sortOrder = ascending ? "ASC" : "DESC";
            if (SFObjectInfo.isNumericFieldType(ObjectInfo.fieldType(sortField))) {
                sortclause = "CAST (" + sortclause + " AS REAL)";
            }else if(!ObjectInfo.hasField(sortField)) {
                continue;
            }
            sortClauseList.Add(sortclause + " COLLATE NOCASE " + sortOrder);
        }
        listDict["Sort"] = sortClauseList;

        //Added filter fields so we will get filter values.
        List<string> sqlFieldPlusRelatedFilterList = new List<string>(fieldList);
        if (relatedFilterList.Count > 0) {
            sqlFieldPlusRelatedFilterList.AddRange(relatedFilterList);
        }
        if (hasCurrencyIsoCode) {
            sqlFieldPlusRelatedFilterList.Add("CurrencyIsoCode");
        }
        listDict["Select"] = new List<string>();
        listDict["Where"] = new List<string>();
        // One SELECT and one WHERE string is built per object type, and LoadListViewIndex unions
        // the first two.
        foreach (string objType in ObjectInfo.ObjectTypes) {
            string selectClause = "[" + objType + "].Id";
            SFObjectInfo.GetSFObjectInfo(objType, out SFObjectInfo oInfo);
            foreach (string fieldName in sqlFieldPlusRelatedFilterList) {
                string curFieldName = fieldName;
                // Every type emits the same columns under the same names: Attachment's Name stands
                // in for Title, the type column is a quoted label, IsTask is 'Y' for Task and
                // empty for Event, and a field a type lacks becomes ''. This keeps the branches of
                // the union aligned.
                if (fieldName == "Title" && objType == "Attachment") {
                    selectClause += ", [" + objType + "].Name as \'Title\'";
                } else if (fieldName == "FIELD_NAME_SOBJECT_TYPE") {
                    string label = oInfo?.Label() ?? ("[" + objType + "]");
                    // The label is escaped because it is placed inside a quoted SQL literal. A
                    // failed type lookup falls back to the bracketed type name.
                    selectClause += ", '" + EscapeSqlLiteral(label) + "' as 'FIELD_NAME_SOBJECT_TYPE'";
                } else if (fieldName == "IsTask" && (objType == "Event" || objType == "Task")) {
                    var isTask = objType == "Task" ? "Y" : "";
                    selectClause += ", '" + isTask + "' as 'IsTask'";
                    continue;
                } else if (oInfo.hasField(curFieldName)) {
                    selectClause += ", [" + objType + "]." + curFieldName;
                } else {
                    selectClause += ", '' as \'" + curFieldName + "\'";
                }
            }

            // Activity and Files/Notes lists use their own parent filters. Every other list
            // matches the parent reference field against the escaped parent id, for example
            // "([Contact].AccountId = 'x')".
            var whereClause = "";
            if (ObjectInfo.ObjectType == "OpenActivity" || ObjectInfo.ObjectType == "ActivityHistory") {
                whereClause = whereClauseForSFDCActivity(oInfo);
            } else if (ObjectInfo.ObjectType == "AttachedContentDocument") {
                whereClause = whereClauseForAttachedContentDocument();
            } else if (ObjectInfo.ObjectType == "AttachedContentNote") {
                whereClause = whereClauseForAttachedContentNote(); 
            } else {
                whereClause = "([" + objType + "]." + _referenceFieldToParent + " = \'" + EscapeSqlLiteral(_parentObjectId) + "\')";
            }

            // An extra filter from settings, written in PSL and keyed by parent type, record type
            // and relationship, is evaluated against the parent model. A non-blank result is ANDed
            // in parentheses. The .Result call blocks until the evaluation finishes.
            if ( ObjectInfo.ObjectType != "OpenActivity" &&  ObjectInfo.ObjectType != "ActivityHistory"
                 && ObjectInfo.ObjectType != "CombinedAttachment" ) {
                ObjectDetailPageViewModel rldOdpvm = (ObjectDetailPageViewModel)ObjectModel;
                string pslWClause = Setting.Instance.GetRelatedListPSLWhereClause(_parentObjectType, rldOdpvm.RecordTypeId, _relationship);
                if (!String.IsNullOrWhiteSpace(pslWClause)) {
                    PSL psl = new PSL(rldOdpvm);
                    string pslDbgMsg = $"related list where clause ({_parentObjectType},{rldOdpvm.RecordTypeId},{_relationship})";
                    PSLResult pslResult = psl.Execute(pslWClause, null, null, null, pslDbgMsg, false).Result;
                    string pslWClauseStr = pslResult.ResultString;
                    if (!String.IsNullOrWhiteSpace(pslWClauseStr)) {
                        whereClause = whereClause + " AND (" + pslWClauseStr + ")";
                    }
                }
            }

            listDict["Select"].Add(selectClause);
            listDict["Where"].Add(whereClause);
        }

        // Dotted sort columns are added only after all plain terms are known, because
        // AddRelatedAttributeToOrderClause rewrites the whole list.
        if (HasRelatedSort) {
            listDict["Sort"] = AddRelatedAttributeToOrderClause(listDict["Sort"]);
        }

        return true;
    }

    /// <summary>
    /// Doubles single quotes for use inside a SQL string literal, so "O'Brien" becomes "O''Brien".
    /// A null input returns null.
    /// </summary>
    private static string EscapeSqlLiteral(string value) {
        return value?.Replace("'", "''");
    }

    /// <summary>
    /// Inserts the list's table name after every "(" in the clause. Example with SObjectType Case:
    /// "(Status = 'New')" becomes "([Case].Status = 'New')".
    /// </summary>
    private string AddTableNameToWhereClause(string whereClause) {
        string whereWithTableName = whereClause.Replace("(", "([" + SObjectType + "].");
        return whereWithTableName;
    }

    /// <summary>
    /// Base of the join aliases. The n-th dotted sort column gets alias "t" followed by n, starting
    /// at t0.
    /// </summary>
    readonly string joinTableAlias = "t";

    /// <summary>
    /// Adds one left join per dotted sort column. It joins the first table in the relationship
    /// chain on the list's reference field equal to the alias's Id.
    /// </summary>
    private void AddJoinTableToFromClause(List<String> fromClause) {
        int joinIndex = 0;
        foreach (var s in ListSort) {
            string sortField = s["column"];
            if (!sortField.Contains(".")) {
                continue;
            }

            SFDCUtil.processSchemaRelationshipChain(SfSub, sortField, SObjectType, out var tableList, out var parentFieldName , out var parentNameFieldList , out var joinReferenceFieldName);

            // Only the first FROM clause gets the join, and each dotted sort column gets its own
            // numbered alias, matching the order clause built by AddRelatedAttributeToOrderClause.
            string alias = joinTableAlias + joinIndex++;
            fromClause[0] += " left join [" + tableList[0] + "] " + alias + " on [" + SObjectType + "]." + joinReferenceFieldName + " = " + alias + ".Id";
        }
    }

    /// <summary>
    /// Returns the sort terms with the list's own columns qualified by table name, followed by one
    /// alias-based term per dotted sort column. The aliases are numbered in the same ListSort order
    /// as AddJoinTableToFromClause uses, so each term matches its join.
    /// </summary>
    private List<string> AddRelatedAttributeToOrderClause(List<string> orderClauseList) {

        string orderClause = AddTableNameToOrderClause(orderClauseList);
        int joinIndex = 0;
        foreach (var s in ListSort) {
            string sortField = s["column"];
            if (!sortField.Contains(".")) {
                continue;
            }
            SFDCUtil.processSchemaRelationshipChain(SfSub, sortField, SObjectType, out var tableList, out var parentFieldName , out var parentNameFieldList , out var joinReferenceFieldName);

            string ascendingTxt = s["ascending"];
            bool ascending = ascendingTxt.Equals("true",StringComparison.OrdinalIgnoreCase);
            string sortOrder = ascending ? "ASC" : "DESC";

            // A separator is added only when earlier terms exist, so a list made only of related
            // sorts does not start with ", ".
            orderClause += orderClause.Length > 0 ? ", " : "";
            string alias = joinTableAlias + joinIndex++;
            if (SFObjectInfo.isNumericFieldType(ObjectInfo.fieldType(parentFieldName))) {
                // Numeric types are cast to REAL here as well, for the same numeric ordering as
                // the plain sort terms.
                orderClause += "CAST(" + alias + "." + parentFieldName + " AS REAL) COLLATE NOCASE " + sortOrder;
            } else {
                orderClause += alias + "." + parentFieldName  + " COLLATE NOCASE " + sortOrder;
            }
        }

        // The string is split back into a list because LoadListViewIndex joins the "Sort" list
        // with ", " again.
        return orderClause.Split(", ").ToList();
    }

    /// <summary>
    /// Without a related sort, the terms are only joined. With one, each term is qualified with the
    /// list's table so its columns are not ambiguous against the joined tables. Example with
    /// SObjectType Case: "CAST ([Amount] AS REAL) COLLATE NOCASE ASC" becomes "CAST
    /// ([Case].[Amount] AS REAL) COLLATE NOCASE ASC", and "[Name] COLLATE NOCASE DESC" becomes
    /// "[Case].[Name] COLLATE NOCASE DESC". Terms that contain "." or "'" are kept as they are.
    /// </summary>
    public string AddTableNameToOrderClause(List<String> orderClauseList) {
        if (!HasRelatedSort) {
            return string.Join(", ", orderClauseList);
        }
        List<String> allList = new List<String>();
        foreach (var s in orderClauseList) {
            if (s.Contains(".") || s.Contains("'")) {
                allList.Add(s);
                continue;
            }
            int parenIndex = s.IndexOf("(");
            var newClause = s.Insert(parenIndex == -1 ? 0 : parenIndex + 1, "[" + SObjectType + "].");

            allList.Add(newClause);
        }
        return string.Join(", ", allList);
    }

    /// <summary>
    /// Maps a configured column name to the field to select, and returns "" to drop the column.
    /// ActivityType becomes Type on activity lists. FileType and ContentSize are dropped on
    /// attachment types. A dotted name becomes the join reference field from the relationship chain
    /// when that field is non-empty.
    /// </summary>
    string resolveRelatedListColumnField(string fieldName) {
        string newFieldName = SFDCUtil.cleanupSOQLColumnName(fieldName);
        if (newFieldName == "ActivityType") {
            if (ObjectInfo.ObjectType == "OpenActivity" || ObjectInfo.ObjectType == "ActivityHistory") {
                return "Type";
            }
        }
        if (ObjectInfo.ObjectType == "NoteAndAttachment" || ObjectInfo.ObjectType == "CombinedAttachment" || ObjectInfo.ObjectType == "Attachment") {
            if (newFieldName == "FileType" ||newFieldName == "ContentSize") {
                return "";
            }
        }

        string[] fieldArray = newFieldName.Split(".");
        if (fieldArray.Length > 1) {
            SFDCUtil.processSchemaRelationshipChain(App.currentSession.SfSub, newFieldName, ObjectInfo.ObjectTypes[0], out var tableList, out var parentFieldName , out var parentNameFieldList , out var joinReferenceFieldName);

            if (joinReferenceFieldName.Length > 0) {
                return joinReferenceFieldName;
            }
        }
        return newFieldName;
    }

    /// <summary>
    /// Keeps links to the parent whose latest ContentVersion is not an SNOTE, which is the files
    /// half. The note variant below keeps only SNOTE. Both compare IsLatest with the text 'TRUE'.
    /// </summary>
    private string whereClauseForAttachedContentDocument() {
        string where = "(" + _referenceFieldToParent + " = \'" + EscapeSqlLiteral(_parentObjectId) + "\')";
        where += " AND ContentDocumentId IN (SELECT ContentDocumentId FROM ContentVersion WHERE IsLatest = \'TRUE\' AND (FileType IS NULL OR FileType <> \'SNOTE\'))";

        return where;
    }

    private string whereClauseForAttachedContentNote() {
        string where = "(" + _referenceFieldToParent + " = \'" + EscapeSqlLiteral(_parentObjectId) + "\')";
        where += " AND ContentDocumentId IN (SELECT ContentDocumentId FROM ContentVersion WHERE IsLatest = \'TRUE\' AND FileType = \'SNOTE\')";

        return where;
    }

    /// <summary>
    /// Builds the activity filter for one unioned type. It returns "1 == 2", which matches nothing,
    /// when the key field is missing or empty, when the parent id is empty, when the type is
    /// neither Event nor Task, or when it is Task and no closed statuses are known. That union
    /// branch then yields no rows.
    /// </summary>
    private string whereClauseForSFDCActivity(SFObjectInfo oInfo) {
        string keyField = SFDCUtil.KeyFieldForChildObjectType(oInfo.ObjectType, _parentObjectType);
        if (keyField.Length > 0 && oInfo.hasField(keyField) && _parentObjectId.Length > 0) {

            ObjectDetailPageViewModel rlpVM = ObjectModel as ObjectDetailPageViewModel;
            string accountContactIdWhere = "";
            // Activities linked through the parent's contact list (WhoId) or opportunity list
            // (WhatId) are included as alternatives. Example: contact ids a and b add " OR
            // Task.WhoId IN ('a', 'b')".
            if (rlpVM != null && oInfo.hasField("WhoId") && rlpVM.AccountContactIdList.Count > 0) {
                var accountContactListStr = string.Join("', '", rlpVM.AccountContactIdList.Select(EscapeSqlLiteral));
                accountContactIdWhere = " OR " + oInfo.ObjectType + ".WhoId IN ('" + accountContactListStr + "')";
            }
            string accountOpportunityIdWhere = "";
            if (rlpVM != null && oInfo.hasField("WhatId") && rlpVM.AccountOpportunityIdList.Count > 0) {
                var accountOpportunityListStr = string.Join("', '", rlpVM.AccountOpportunityIdList.Select(EscapeSqlLiteral));
                accountOpportunityIdWhere = " OR " + oInfo.ObjectType + ".WhatId IN ('" + accountOpportunityListStr + "')";
            }

            var recurrenceFilter = SFDCUtil.recurrenceFilterForObjectType(oInfo.ObjectType);

            // Open activities keep events that start after now, and history keeps those at or
            // before now. All-day events are compared against the fake GMT-zero date string, and
            // timed events against the GMT date-time.
            if (oInfo.ObjectType == "Event") {
                var nowDateTime = DateTime.UtcNow;
                var nowSfDateTimeGMT = DateUtil.getSalesforceDateTimeGMTFromDate(nowDateTime);
                var nowSfDateGMT = DateUtil.getSalesforceDateGMTFromDate(nowDateTime);
                var nowSfDateFakeGMTZero = DateUtil.getSalesforceDateFakeGMTZeroFromFromDate(nowDateTime);
                string futureTaskFilter = "";

                if (oInfo.hasField("StartDateTime")) {
                    bool allDayField = oInfo.hasField("IsAllDayEvent");
                    if (ObjectInfo.ObjectType == "OpenActivity") {
                        if (allDayField) {
                            futureTaskFilter = " AND ((IsAllDayEvent == 'TRUE' AND Event.StartDateTime > '" + nowSfDateFakeGMTZero + "') OR (IsAllDayEvent != 'TRUE' AND Event.StartDateTime > '" + nowSfDateTimeGMT + "'))";
                        } else {
                            futureTaskFilter = " AND (Event.StartDateTime > '" + nowSfDateTimeGMT + "')";
                        }
                    } else {
                        if (allDayField) {
                            futureTaskFilter = " AND ((IsAllDayEvent == 'TRUE' AND Event.StartDateTime <= '" + nowSfDateFakeGMTZero + "') OR (IsAllDayEvent != 'TRUE' AND Event.StartDateTime <= '" + nowSfDateTimeGMT + "'))";
                        } else {
                            futureTaskFilter = " AND (Event.StartDateTime <= '" + nowSfDateTimeGMT + "')";
                        }
                    }
                } else {
                    // Without StartDateTime, an event qualifies through either ActivityDate
                    // compared with today's date or ActivityDateTime compared with now.
                    if (ObjectInfo.ObjectType == "OpenActivity") {
                        futureTaskFilter = " AND ((Event.ActivityDate > '" + nowSfDateGMT + "') OR (Event.ActivityDateTime > '" + nowSfDateTimeGMT + "'))";
                    } else {
                        futureTaskFilter = " AND ((Event.ActivityDate <= '" + nowSfDateGMT + "') OR (Event.ActivityDateTime <= '" + nowSfDateTimeGMT + "'))";
                    }
                }

                // The parent, contact and opportunity matches are grouped in one set of
                // parentheses, so the time filter and recurrence filter that follow apply to all
                // of them.
                string selectWhere = String.Format(" ([{0}] == '{1}' {2} {3}) {4} {5}", keyField, EscapeSqlLiteral(_parentObjectId), accountContactIdWhere, accountOpportunityIdWhere, futureTaskFilter, recurrenceFilter);
                return selectWhere;

            } else if (oInfo.ObjectType == "Task" && ClosedTaskStatusList.Count > 0) {

                var selectWhere = String.Format(" ([{0}] == '{1}' {2} {3}) ", keyField, EscapeSqlLiteral(_parentObjectId), accountContactIdWhere, accountOpportunityIdWhere);
                var closedTaskStatusListStr = string.Join("', '", ClosedTaskStatusList.Select(EscapeSqlLiteral));
                string queryAddendum;
                if (ObjectInfo.ObjectType == "OpenActivity") { 
                    queryAddendum = String.Format("{0} AND (Task.Status NOT IN ('{1}')) {2}", selectWhere, closedTaskStatusListStr, recurrenceFilter);
                } else {
                    queryAddendum = String.Format("{0} AND (Task.Status IN ('{1}')) {2}", selectWhere, closedTaskStatusListStr, recurrenceFilter);
                }

                return queryAddendum;

            }
            

        }

        return "1 == 2";
    }

    /// <summary>
    /// Builds one FROM string per object type, in the same order as the Select and Where entries.
    /// Each selected filter with a reference field adds its table under an alias from
    /// objectAliasStringForFilterIndex. _filterInfoList is read at the same index as
    /// _selectedFilterItems, so the two lists must stay aligned. Related-sort joins go only on the
    /// first FROM string.
    /// </summary>
    public List<String> BuildFromClauseForRelatedList() {
        List<String> fromClauseList = new List<String>();
        foreach (string objType in ObjectInfo.ObjectTypes) {
            string table = "[" + objType + "]";

            //append the references to the FROM clause for each filterable Lookup field
            for (int i = 0; _selectedFilterItems != null && i < _selectedFilterItems.Count; i++) {
                if (_selectedFilterItems[i] == null ) {
                    continue;
                }

                FilterFieldInfo filterInfo = _filterInfoList[i];

                //special where clause could be in filter info and not in the _selectedFilterItems
                if ( String.IsNullOrEmpty(filterInfo.referenceFieldName) ) {
                    continue;
                }

                string tableAlias = objectAliasStringForFilterIndex(i);
                table += ", [" + filterInfo.sobjectType + "] AS " + tableAlias;
            }


            fromClauseList.Add(table);
        }
        if (HasRelatedSort) {
            AddJoinTableToFromClause(fromClauseList);
        }
        return fromClauseList;
    }
    
    /////////////////////////////// LOOKUP OPS FOR THIS PAGE   //////////////////////

    public Dictionary<string, string> CreateAndInitDefaultValues(string objType) {
        // The parent id is normally stored under the list's reference field. When the key-field
        // lookup for this child and parent type is non-empty, as for activities, that field is
        // used instead.
        string relationshipFieldName = _referenceFieldToParent; 
        string childKeyField = SFDCUtil.KeyFieldForChildObjectType(objType, _parentObjectType);
        if (!string.IsNullOrEmpty(childKeyField)) {
            relationshipFieldName = childKeyField;
        }

        Dictionary<string, string> defaultValues = new Dictionary<string, string>();
        defaultValues[relationshipFieldName] = _parentObjectId;

        // A Quote created under an Opportunity also copies currency, pricebook, Amount (into the
        // three totals), the account's name and addresses, and the primary contact's details.
        if ( objType == "Quote" && _parentObjectType == "Opportunity") {
            ErrorContainer ec = new ErrorContainer();
            ObjectDetailPageViewModel odpvm = (ObjectDetailPageViewModel)ObjectModel;
            defaultValues["CurrencyIsoCode"] = odpvm.RawValueForFieldInMemory("CurrencyIsoCode")??"";
            defaultValues["Pricebook2Id"] = odpvm.RawValueForFieldInMemory("Pricebook2Id") ?? "";
            
            string amount = odpvm.RawValueForFieldInMemory("Amount")??"";
            defaultValues["Subtotal"] = amount;
            defaultValues["TotalPrice"] = amount;
            defaultValues["GrandTotal"] = amount;
            string accountId = odpvm.RawValueForFieldInMemory("AccountId");
            if ( !String.IsNullOrEmpty(accountId) && SfSub.haveSObject("Account") ) {
                // numError is reset before each read, and any error skips all of the account's
                // fields.
                int numError = 0;
                var accountData = SfSub.readSObjectData(ec, "Account", accountId, ref numError);
                if (numError == 0 ) {
                    accountData.getField("Name", out string accountNameValue);
                    accountData.getField("BillingStreet", out string street);
                    accountData.getField("BillingCity", out string city);
                    accountData.getField("BillingState", out string region);
                    accountData.getField("BillingPostalCode", out string postal);
                    accountData.getField("BillingCountry", out string country);

                    accountData.getField("ShippingStreet", out string shippingStreet);
                    accountData.getField("ShippingCity", out string shippingCity);
                    accountData.getField("ShippingState", out string shippingRegion);
                    accountData.getField("ShippingPostalCode", out string shippingPostal);
                    accountData.getField("ShippingCountry", out string shippingCountry);

                    defaultValues["BillingName"] = accountNameValue;
                    defaultValues["BillingStreet"] = street;
                    defaultValues["BillingCity"] = city;
                    defaultValues["BillingState"] = region;
                    defaultValues["BillingPostalCode"] = postal;
                    defaultValues["BillingCountry"] = country;
                    defaultValues["ShippingName"] = accountNameValue;
                    defaultValues["ShippingStreet"] = shippingStreet;
                    defaultValues["ShippingCity"] = shippingCity;
                    defaultValues["ShippingState"] = shippingRegion;
                    defaultValues["ShippingPostalCode"] = shippingPostal;
                    defaultValues["ShippingCountry"] = shippingCountry;
                }
            }
            //Get primary OpportunityContactRole and make default on Quote
            if (SfSub.haveSObject("OpportunityContactRole") && SfSub.haveSObject("Contact")&& SfSub.sObjectHasField("OpportunityContactRole", "ContactId") && SfSub.sObjectHasField("OpportunityContactRole", "OpportunityId") && SfSub.sObjectHasField("OpportunityContactRole","IsPrimary") ) {
                // Finds the primary contact role of the parent opportunity. The id is escaped
                // because it sits inside a quoted literal.
                string primaryOppContactQ = "SELECT ContactId FROM OpportunityContactRole WHERE OpportunityId = '";
                primaryOppContactQ += EscapeSqlLiteral(_parentObjectId);
                primaryOppContactQ += "' AND IsPrimary = 'TRUE'";
                int numError = 0;
                SObjectDataList oppContactList = SfSub.readSqlList(ec, primaryOppContactQ, ref numError);
                // Contact defaults are set only when exactly one primary role is found. Zero or
                // several roles add nothing.
                if (numError == 0 && oppContactList.Count == 1) {
                    var pocData = oppContactList[0];
                    pocData.getField("ContactId", out string contactId);
                    if (!String.IsNullOrEmpty(contactId)) {
                        var conData = SfSub.readSObjectData(ec, "Contact", contactId, ref numError);
                        if (numError == 0) {
                            conData.getField("Phone", out string phone);
                            conData.getField("Email", out string email);
                            conData.getField("Fax", out string fax);
                            defaultValues["ContactId"] = contactId;
                            defaultValues["Phone"] = phone;
                            defaultValues["Email"] = email;
                            defaultValues["Fax"] = fax;
                        }
                    }
                }
            }
        }
        return defaultValues;
    }




    /// <summary>
    /// Checks run in this order: child-create validation, the pre-init trigger, then a trigger
    /// redirect. Any of them returns null instead of a page. After that, multi-create returns the
    /// multi-create page, asking for a pricebook first in the product flow. Otherwise a single
    /// new-record detail page is returned.
    /// </summary>
    public async Task<Page> DetailPageForNewRelatedObject(string objType, Func<Task<string>> pricebookAction, Action cancelAction) {
        var odpvm = (ObjectDetailPageViewModel)ObjectModel;
        if (!await odpvm.ObjectValidator.Validate(ValidationAction.BeforeChildCreate, objType) ) {
            log.Info("Related Object Creation failed validation: ("+ _parentObjectType+":"+objType+")");
            return null ;
        }

        if ( ! await odpvm.ObjectTrigger.Run(PSLTriggerAction.OnCreatePreInit,objType)) {
            log.Info("Related Object Creation failed trigger: (" + _parentObjectType + ":" + objType + ")");
            return null;
        }


        if ( odpvm.ObjectTrigger.Result.SettingExists ) {
            //trigger has redirected the g0
            return null;
        }

        IDictionary<string, string> defaultValues = CreateAndInitDefaultValues(objType);

        string pricebook2Id;
        // Multi-create is looked up by the child type and the parent model's record type.
        if (Setting.Instance.IsMultiCreateEnabled(objType, ObjectModel.RecordTypeId)) {
            if (Setting.Instance.IsProductFlow(objType)) {
               
                pricebook2Id = await pricebookAction();
                if(string.IsNullOrEmpty(pricebook2Id)) {
                    log.Debug("pricebook2Id not provided");
                    return null;
                }
            }

            var multiCreatePage = await ViewUtil.MultiCreatePage(_objectModel, objType, defaultValues, cancelAction);
            return multiCreatePage;
        }

        var contentpage = await ViewUtil.DetailPageForNewObject(objType, defaultValues as IDictionary<String, String>, odpvm);
        return contentpage;

    }

    /// <summary>
    /// Returns true only when the parent has no pricebook and PricebookList holds the choices for
    /// the action sheet. The out value is the parent's existing pricebook, or the single active
    /// pricebook after it is saved (null if the save failed), or null otherwise.
    /// </summary>
    public bool ShouldShowPricebookActionSheet(out string pricebook2Id) {
        pricebook2Id = null;
        bool hasPricebook2Id = SfSub.sObjectHasField(_parentObjectType, Setting.Pricebook2IdFieldName);
        if (!hasPricebook2Id ) {
            log.Error("ShouldShowPricebookActionSheet: " + _parentObjectType + " is missing the " + Setting.Pricebook2IdFieldName + " field");
            return false;
        }

        bool hasProductTable = SfSub.haveSObject("Product2");
        bool hasPricebookTable = SfSub.haveSObject("Pricebook2");
        bool hasPricebookEntryTable = SfSub.haveSObject("PricebookEntry");
        if (!hasProductTable || !hasPricebookTable || !hasPricebookEntryTable) {
            log.Error($"ShouldShowPricebookActionSheet: missing one or more product tables: Product2 ({hasProductTable}), Pricebook2 ({hasPricebookTable}), PricebookEntry ({hasPricebookEntryTable})");
            return false;
        }

        // A pricebook already set on the parent's in-memory data means there is nothing to ask.
        _objectModel.SObjectData.getField(Setting.Pricebook2IdFieldName, out pricebook2Id);
        if (!string.IsNullOrWhiteSpace(pricebook2Id)) {
            //no need to ask the user, we've already selected a valid pricebook that exists in the data
            return false;
        }

        //gather the list of active & non-deleted pricebooks from salesforce. if there is only one, save it to the parent object and continue the flow
        //otherwise, show the user an action sheet with the stored list of pricebook names
        ErrorContainer ec = new ErrorContainer();
        SObjectDataList dataList = new SObjectDataList();
        string query = "SELECT * FROM Pricebook2 WHERE IsActive = 'TRUE' AND IsDeleted = 'FALSE' ORDER BY Name";
        DbResult_t result = (DbResult_t)SfSub.readSqlList(ec, query, dataList);
        result = ErrorUtil.handleDbResult(result, ec, false, null);
        if (result != DbResult_t.DB_RESULT_OK) {
            log.Error($"ShouldShowPricebookActionSheet: failed to load pricebooks ({result}");
            return false;
        }
        if (dataList.Count == 0) {
            log.Error("ShouldShowPricebookActionSheet: no valid pricebooks found");
            return false;
        }
        if (dataList.Count == 1 ) {
            SObjectData defaultPricebook = dataList[0];
            defaultPricebook.getField("Id", out pricebook2Id);

            //if this saves the pricebook, we may as well skip the action sheet since we won't be showing it
            pricebook2Id = SavePricebookSelection(ec, pricebook2Id).Result;
            if (pricebook2Id == null) {
                log.Error("ShouldShowPricebookActionSheet: failed to update pricebook");
            }
            return false;
        }

        //store the pricebooks for later use (displaying the action sheet) by GetAvailablePricebooks
        PricebookList.Clear();
        for (int i = 0; i < dataList.Count; i++) {
            var curData = dataList[i];
            curData.getField("Id", out string curPricebookId);
            curData.getField("Name", out string curPricebookName);

            if (string.IsNullOrEmpty(curPricebookId) || string.IsNullOrEmpty(curPricebookName)) {
                log.Warn("ShouldShowPricebookActionSheet: pricebook missing Id or Name, skipping");
                continue;
            }

            PricebookList.Add(new KeyValuePair<string, string>(curPricebookName, curPricebookId));
        }

        return true;
    }

    //this can be called from the action sheet to save out the operator's selection
    public async Task<string> SavePricebookSelectionAsync(string pricebookName) 
        => await SavePricebookSelection(null, GetPricebookId(pricebookName));

    //performs the operation of saving the selected pricebook on the parent object, and setting the passed pricebook ID if successful. otherwise, returns null
    private Task<string> SavePricebookSelection(ErrorContainer ec, string pricebookId) {
        return Task.Run(() => {
            if (ec == null) {
                ec = new ErrorContainer();
            }
            if (string.IsNullOrWhiteSpace(pricebookId)) {
                log.Error($"SavePricebookSelection: attempted to save an empty pricebook2Id on parent object ({_parentObjectType})");
                return null;
            }

            _objectModel.SObjectData.setField(Setting.Pricebook2IdFieldName, pricebookId);
            DbResult_t result = (DbResult_t)SfSub.updateSObjectData(ec, _parentObjectType, _parentObjectId, _objectModel.SObjectData);
            result = ErrorUtil.handleDbResult(result, ec, false, null);
            if (result != DbResult_t.DB_RESULT_OK) {
                log.Error($"SavePricebookSelection: failed to update pricebook on parent object ({result}: {_parentObjectType})");
                return null;
            }

            return pricebookId;
        });
    }

    //builds an array of currently known pricebooks that were retrieved from salesforce, so they can be sent to an iOS action sheet, for example
    public string[] GetAvailablePricebooks() {
        if (PricebookList.Count == 0) {
            return null;
        }

        List<string> nameList = new List<string>();
        for(int i = 0; i < PricebookList.Count; i++) {
            KeyValuePair<string, string> cur = PricebookList[i];
            nameList.Add(cur.Key);
        }
        return nameList.ToArray();
    }

    //retrieves the pricebook ID from a name. returns null if it doesn't exist
    private string GetPricebookId(string pricebookName) {
        if(string.IsNullOrWhiteSpace(pricebookName) ) {
            return null;
        }

        for(int i = 0; i < PricebookList.Count; i++) {
            KeyValuePair<string, string> curPair = PricebookList[i];
            if ( curPair.Key.Equals(pricebookName) ) {
                return curPair.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Caches filled together by one loadTaskStatuses call. After the first access they are never
    /// null, even when loading failed, so a failed load is not retried.
    /// </summary>
    private List<string> _openTaskStatusList;
    private List<string> _closedTaskStatusList;
    private List<string> OpenTaskStatusList {
        get {
            if (_openTaskStatusList == null) {
                loadTaskStatuses();
            }
            return _openTaskStatusList;
        }
    }
    private List<string> ClosedTaskStatusList {
        get {
            if (_closedTaskStatusList == null) {
                loadTaskStatuses();
            }
            return _closedTaskStatusList;
        }
    }

    /// <summary>
    /// Creates both lists first, so the lists stay empty when the TaskStatus table is unknown or
    /// the query fails. Statuses are ordered by SortOrder cast to an integer.
    /// </summary>
    void loadTaskStatuses() {
        _closedTaskStatusList = new List<string>();
        _openTaskStatusList = new List<string>();

        if (!SFObjectInfo.GetSFObjectInfo("TaskStatus", out _)) {
            return;
        }

        string sql = "SELECT TaskStatus.MasterLabel AS TaskStatus, TaskStatus.IsClosed FROM TaskStatus ORDER BY CAST(SortOrder AS INTEGER)";
        ErrorContainer ec = new ErrorContainer();
        int numError = 0;
        Garnovia.SObjectDataList sObjectDataList = App.currentSession.SfSub.readSqlList(ec, sql, ref numError);
        numError = (int)ErrorUtil.handleDbResult((DbResult_t)numError, ec, false, null);
        if (numError != 0) {
            return;
        }

        for (int i = 0; i < sObjectDataList.Count; i++) {
            SObjectData cur = sObjectDataList[i];
            cur.getField("IsClosed", out string isClosed);
            cur.getField("TaskStatus", out string masterLabel);
            // IsClosed is stored as text, so only exact "TRUE" and "FALSE" values are sorted into
            // the two lists.
            if (isClosed == "TRUE") {
                _closedTaskStatusList.Add(masterLabel);
            } else if (isClosed == "FALSE") {
                _openTaskStatusList.Add(masterLabel);
            } else {
                log.Error("Task IsClosed did not return an expected value");
            }
        }
    }

    /// <summary>
    /// Pairs of pricebook name (key) and id (value), filled by ShouldShowPricebookActionSheet.
    /// </summary>
    List<KeyValuePair<string,string>> _pricebookList;
    /// <summary>
    /// if the pricebook selection information has not been initialized, it is assigned and returned as a new collection
    /// </summary>
    public List<KeyValuePair<string,string>> PricebookList { 
        get {
            if(_pricebookList == null) {
                _pricebookList = new List<KeyValuePair<string,string>>();
            }
            return _pricebookList;
        } 
    }

    /// <summary>
    /// Taken from the current session once, when the instance is created. A later session change
    /// does not update these references.
    /// </summary>
    readonly ISalesforceSubsystem SfSub = App.currentSession.SfSub;
    readonly IConfigurationSubsystem ConfSub = App.currentSession.ConfSub;

}
}
