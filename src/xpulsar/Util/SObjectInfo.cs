/*
 * Provides schema queries for object types, caching one SFObjectInfo per requested type name in a
 * static dictionary guarded by a lock on that dictionary. Some requested types are not single
 * schema objects but stand for one or more constituent types (Task and Event, Note and Attachment,
 * ContentDocumentLink, EventRelation), resolved through the current session's subsystem.
 * GetSFObjectInfo creates or reuses an instance only when at least one constituent exists. Each
 * instance lazily loads its constituent list and their SObject schemas on first use and keeps them
 * afterwards. The query methods then merge the constituents in different ways: some require all of
 * them, some accept any, and some use the first match. A second part converts SObjectData to and
 * from plain string dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Garnovia;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Resources;

namespace xpulsar.Util
{
    /**
    **  static info for object types
    **  is cached as used
    **
    **  includes some concessions for binding together some (!) object types that the native SDK
    **  does not (yet?) completely support - e.g. Activity History with combination of Task and/or Event
    */
    public class SFObjectInfo
    {
        /// first key: objectType
        /// second key: one of
        /// 	"label"
        /// 	"labelPlural"
        static Dictionary<string, Dictionary<string, string>> _metaObjectMapping = new Dictionary<string, Dictionary<string, string>>()
        {
            { "OpenActivity", new Dictionary<string,string>()
                        {
                            { "label", AppResources.SFObjectInfo__metaObjectMapping_Open_Activity },
                            { "labelPlural", AppResources.SFObjectInfo__metaObjectMapping_Open_Activities }
                        }
            },
            { "ActivityHistory", new Dictionary<string,string>()
                        {
                            { "label", AppResources.SFObjectInfo__metaObjectMapping_Activity_History },
                            { "labelPlural", AppResources.SFObjectInfo__metaObjectMapping_Activity_History }
                        }
            },
            { "CombinedAttachment", new Dictionary<string,string>()
                        {
                            { "label", AppResources.NotesAndAttachments },
                            { "labelPlural", AppResources.NotesAndAttachments }
                        }
            },
            { "NoteAndAttachment", new Dictionary<string,string>()
                        {
                            { "label", AppResources.NotesAndAttachments },
                            { "labelPlural", AppResources.NotesAndAttachments }
                        }
            }
        };

        /// key is object type
        static Dictionary<string, SFObjectInfo> _objectCache = new Dictionary<string, SFObjectInfo>();

        /// <summary>
        /// Filled once by ObjectTypes and never recomputed, so an instance reflects which
        /// constituents the subsystem had at first access, even after a later session change.
        /// </summary>
        List<string> _objectTypes;
        public List<string> ObjectTypes
        {
            get
            {
                if (_objectTypes == null)
                {
                    // May come back empty when the subsystem is null or no constituent exists.
                    // This is computed separately from the check made in GetSFObjectInfo.
                    _objectTypes = SFObjectInfo.getConstituentObjectTypes(_objectType);
                }
                return _objectTypes;
            }
        }

        /// <summary>
        /// Holds one schema per entry of ObjectTypes, in the same order. Indices produced by
        /// hasField(fieldName, out objIndex) refer to this order.
        /// </summary>
        List<SObject> _currentObjects;
        public List<SObject> CurrentObjects
        {
            get
            {
                if (_currentObjects == null)
                {
                    _currentObjects = new List<SObject>();
                    foreach (string objType in ObjectTypes)
                    {
                        var sfSubsystem = App.currentSession.SfSub;
                        // Adds whatever safeGetSObject returns for each constituent type, so the
                        // list length always equals the ObjectTypes count.
                        _currentObjects.Add(sfSubsystem.safeGetSObject(objType));
                    }
                }
                return _currentObjects;
            }
        }

        /// <summary>
        /// Returns the first constituent, e.g. Task for ActivityHistory when Task exists. With no
        /// constituents, the List indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public SObject Schema
        {
            get
            {
                return CurrentObjects[0];
            }
        }

        string _objectType;
        public string ObjectType
        {
            get { return _objectType; }
        }

        /// <summary>
        /// Registers itself in the cache under the requested type name. The shown caller already
        /// holds this lock; C# locks are reentrant, so the nested lock does not block.
        /// </summary>
        private SFObjectInfo(string objectType)
        {
            lock (_objectCache)
            {
                _objectCache[objectType] = this;
            }
            _objectType = objectType;
        }

        /// <summary>
        /// Drops every cached instance. Instances already handed out keep their loaded schemas, and
        /// the next GetSFObjectInfo call builds fresh ones.
        /// </summary>
        public static void InvalidateAllSchemas()
        {
            lock (_objectCache)
            {
                _objectCache.Clear();
            }
            log.Info("Cleared schema caches");
        }

        /// <summary>
        /// Removes only the entry keyed by this exact requested name. Invalidating "Task" therefore
        /// leaves a cached "ActivityHistory" instance in place. A null name is ignored, and the log
        /// line appears only when an entry was actually removed.
        /// </summary>
        public static void InvalidateSchema(string sobjectName)
        {
            if (sobjectName != null)
            {
                lock (_objectCache)
                {
                    bool cleared = _objectCache.Remove(sobjectName);
                    if (cleared)
                    {
                        log.Info("Cleared schema cache (object " + sobjectName + ")");
                    }
                }
            }
        }

        /// <summary>
        /// Maps a requested type to the real types behind it, in a fixed order that later index
        /// lookups depend on. For example, ActivityHistory with only Event available gives
        /// ["Event"]: its count is 1, so Label uses Event's own label rather than the mapping.
        /// </summary>
        private static List<string> getConstituentObjectTypes(string objectType)
        {
            var ret = new List<string>();
            var sfSubsystem = App.currentSession.SfSub;
            if(sfSubsystem == null)
            {
                return ret;
            }
            if (objectType == "OpenActivity" || objectType == "ActivityHistory")
            {
                if (sfSubsystem.haveSObject("Task"))
                {
                    ret.Add("Task");
                }
                if (sfSubsystem.haveSObject("Event"))
                {
                    ret.Add("Event");
                }
            }
            else if (objectType == "CombinedAttachment" || objectType == "NoteAndAttachment")
            {
                // Note is checked before Attachment, so Note takes index 0 when both exist and is
                // the one Schema returns.
                if (sfSubsystem.haveSObject("Note"))
                {
                    ret.Add("Note");
                }
                if (sfSubsystem.haveSObject("Attachment"))
                {
                    ret.Add("Attachment");
                }
            }
            else if (objectType == "AttachedContentDocument" || objectType == "AttachedContentNote")
            {
                // Both content types resolve to ContentDocumentLink alone, and only when all three
                // content objects exist. If any of them is missing, the result is empty.
                if (sfSubsystem.haveSObject("ContentDocumentLink")
                        && sfSubsystem.haveSObject("ContentDocument")
                        && sfSubsystem.haveSObject("ContentVersion"))
                {
                    ret.Add("ContentDocumentLink");
                }
            }
            else if (objectType == "AcceptedEventRelation"
                        || objectType == "DeclinedEventRelation"
                        || objectType == "UndecidedEventRelation")
            {
                // The three relation kinds all share the single EventRelation schema.
                if (sfSubsystem.haveSObject("EventRelation"))
                {
                    ret.Add("EventRelation");
                }
            }
            else if (sfSubsystem.haveSObject(objectType))
            {
                ret.Add(objectType);
            }
            return ret;
        }

        /// <summary>
        /// Returns false instead of throwing when there is no session or no subsystem.
        /// </summary>
        public static bool haveSObject(string objectType)
        {
            var sfSubsystem = App.currentSession?.SfSub;
            if(sfSubsystem == null)
            {
                return false;
            }
            return sfSubsystem.haveSObject(objectType);
        }

        /// <summary>
        /// A findSObjectforId result of 0 means the type was found. Any other code, or a null id,
        /// yields null, and the error container is not read.
        /// </summary>
        public static string SObjectTypeForId(string objectId)
        {
            var sfSubsystem = App.currentSession.SfSub;
            ErrorContainer sfErrorStr = new ErrorContainer();
            string objectType = "";
            if (objectId != null
                && sfSubsystem.findSObjectforId(sfErrorStr, objectId, out objectType) == 0)
            {
                return objectType;
            }
            return null;
        }

        /// <summary>
        /// Resolves the id to a type and then to cached info. objInfo stays null and the result is
        /// false if either step fails.
        /// </summary>
        public static bool GetSFObjectInfoForId(string objectId, out SFObjectInfo objInfo)
        {
            objInfo = null;
            var sfSubsystem = App.currentSession.SfSub;
            ErrorContainer sfErrorStr = new ErrorContainer();
            string objectType = "";
            if (objectId != null
                && sfSubsystem.findSObjectforId(sfErrorStr, objectId, out objectType) == 0
                && SFObjectInfo.GetSFObjectInfo(objectType, out objInfo))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Constituents are recomputed on every call, even on a cache hit. A cached type whose
        /// constituents have since disappeared therefore returns false without touching the cache.
        /// Lookup and creation happen under one lock, so concurrent callers get a single instance
        /// per name.
        /// </summary>
        public static bool GetSFObjectInfo(string objectType, out SFObjectInfo objInfo)
        {
            objInfo = null;
            if (objectType == null)
            {
                return false;
            }

            var constituents = SFObjectInfo.getConstituentObjectTypes(objectType);
            if (constituents.Count > 0)
            {
                lock (_objectCache)
                {
                    if (!_objectCache.TryGetValue(objectType, out objInfo))
                    {
                        objInfo = new SFObjectInfo(objectType);
                    }
                }
                return true;
            }

            // Reached for a null-free type with no constituents. objInfo is left null.
            log.Error("Failed to retrieve ObjectInfo (schema) for object: " + objectType);
            return false;
        }

        /// <summary>
        /// Only the four types in _metaObjectMapping can produce more than one constituent, so the
        /// mapping lookup never misses. For example, OpenActivity with Task and Event gives the
        /// mapped "label". A single constituent uses its own label, and none logs and returns an
        /// empty string.
        /// </summary>
        public string Label()
        {
            if (ObjectTypes.Count > 1)
            {
                return _metaObjectMapping[_objectType]["label"];
            }
            else if (CurrentObjects.Count > 0)
            {
                return CurrentObjects[0].getLabel();
            }
            else
            {
                log.Error("No current objects for " + _objectType + " #1");
                return "";
            }
        }
        /// <summary>
        /// Follows the same three cases as Label, using the plural forms.
        /// </summary>
        public string LabelPlural()
        {
            if (ObjectTypes.Count > 1)
            {
                return _metaObjectMapping[_objectType]["labelPlural"];
            }
            else if (CurrentObjects.Count > 0)
            {
                return CurrentObjects[0].getLabelPlural();
            }
            else
            {
                log.Error("No current objects for " + _objectType + " #2");
                return "";
            }
        }

        /// <summary>
        /// Takes the first constituent reporting a non-empty name field. Returns an empty string
        /// when there are no constituents or none has a name field.
        /// </summary>
        public string NameField()
        {
            string nameField = "";
            foreach (var obj in CurrentObjects)
            {
                obj.getNameField(out nameField);
                if (nameField.Length > 0)
                {
                    break;
                }
            }
            return nameField;
        }

        /// <summary>
        /// A field counts as nullable only if every constituent has it and allows nil. A
        /// constituent lacking the field returns false at once, while an empty constituent list
        /// yields true.
        /// </summary>
        public bool IsFieldNullable(string fieldName)
        {
            bool bIsNullable = true;
            foreach (var obj in CurrentObjects)
            {
                var dict = obj.getFieldsMap();
                if (dict.ContainsKey(fieldName))
                {
                    var schemaEntry = dict[fieldName];
                    bIsNullable = bIsNullable && schemaEntry.nillable;
                }
                else
                {
                    return false;
                }
            }
            return bIsNullable;
        }

        /// <summary>
        /// True if any constituent allows creation. Update and delete below instead require all
        /// constituents, so an empty list gives false here but true for those two.
        /// </summary>
        public bool isCreateable()
        {
            bool isCreateable = false;
            foreach (var obj in CurrentObjects)
            {
                isCreateable = isCreateable || obj.isCreateable();
            }
            return isCreateable;
        }
        public bool isUpdateable()
        {
            bool isUpdateable = true;
            foreach (var obj in CurrentObjects)
            {
                isUpdateable = isUpdateable && obj.isUpdateable();
            }
            return isUpdateable;
        }
        public bool isDeleteable()
        {
            bool isDeletable = true;
            foreach (var obj in CurrentObjects)
            {
                isDeletable = isDeletable && obj.isDeleteable();
            }
            return isDeletable;
        }

        /// the object must have a field of the specified name
        public bool hasField(string fieldName)
        {
            bool ret = true;
            foreach (var obj in CurrentObjects)
            {
                ret = ret && obj.hasField(fieldName);
            }
            return ret;
        }
        /// the object must have a field of the specified name
        public bool hasField(string fieldName, out int objIndex)
        {
            objIndex = -1;

            bool hasField = false;
            for (int idx = 0; idx < CurrentObjects.Count; idx++)
            {
                var obj = CurrentObjects[idx];
                hasField = obj.hasField(fieldName);
                if (hasField)
                {
                    objIndex = idx;
                    break;
                }
            }
            return hasField;
        }

        /// <summary>
        /// Reads the type from the first constituent that has the field. Returns an empty string
        /// when no constituent has it, which none of the type checks below accept.
        /// </summary>
        public string fieldType(string fieldName)
        {
            int objIndex;
            if (hasField(fieldName, out objIndex))
            {
                var schemaEntry = CurrentObjects[objIndex].getFieldSchema(fieldName);
                return schemaEntry.type;
            }
            return "";
        }
        /// <summary>
        /// Uses the same first-match lookup as fieldType, returning the field's label or an empty
        /// string.
        /// </summary>
        public string fieldLabel(string fieldName)
        {
            int objIndex;
            if (hasField(fieldName, out objIndex))
            {
                var schemaEntry = CurrentObjects[objIndex].getFieldSchema(fieldName);
                return schemaEntry.label;
            }
            return "";
        }

        /// <summary>
        /// Returns -1 for a missing field. Callers only index with it after fieldType has confirmed
        /// the field exists, so the index is always valid there.
        /// </summary>
        private int fieldObjectIndex(string fieldName)
        {
            int objIndex;
            hasField(fieldName, out objIndex);
            return objIndex;
        }

        /// <summary>
        /// The type check can succeed via a later constituent, and the scale is read from that same
        /// constituent. The same holds for precision and digits below.
        /// </summary>
        public bool getNumericFieldScale(string fieldName, out int scale)
        {
            scale = -1;
            if (isNumericFieldType(fieldType(fieldName)))
            {
                var schemaEntry = CurrentObjects[fieldObjectIndex(fieldName)].getFieldSchema(fieldName);
                scale = schemaEntry.scale;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns -1 for a missing or non-numeric field, so a real scale cannot be told apart from
        /// that marker. getNumericFieldScale reports the difference through its result.
        /// </summary>
        public int fieldScale(string fieldName)
        {
            if (isNumericFieldType(fieldType(fieldName)))
            {
                var schemaEntry = CurrentObjects[fieldObjectIndex(fieldName)].getFieldSchema(fieldName);
                return schemaEntry.scale;
            }
            return -1;
        }
        public bool getNumericFieldPrecision(string fieldName, out int precision)
        {
            precision = -1;
            if (isNumericFieldType(fieldType(fieldName)))
            {
                var schemaEntry = CurrentObjects[fieldObjectIndex(fieldName)].getFieldSchema(fieldName);
                precision = schemaEntry.precision;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Uses -1 as the not-numeric marker, as fieldScale does.
        /// </summary>
        public int fieldPrecision(string fieldName)
        {
            if (isNumericFieldType(fieldType(fieldName)))
            {
                var schemaEntry = CurrentObjects[fieldObjectIndex(fieldName)].getFieldSchema(fieldName);
                return schemaEntry.precision;
            }
            return -1;
        }
        public bool getNumericFieldDigits(string fieldName, out int digits)
        {
            digits = -1;
            if (isNumericFieldType(fieldType(fieldName)))
            {
                var schemaEntry = CurrentObjects[fieldObjectIndex(fieldName)].getFieldSchema(fieldName);
                digits = schemaEntry.digits;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Uses -1 as the not-numeric marker, as fieldScale does.
        /// </summary>
        public int fieldDigits(string fieldName)
        {
            if (isNumericFieldType(fieldType(fieldName)))
            {
                var schemaEntry = CurrentObjects[fieldObjectIndex(fieldName)].getFieldSchema(fieldName);
                return schemaEntry.digits;
            }
            return -1;
        }
        /// <summary>
        /// Only these four type names count as numeric. Any other, including the empty string
        /// returned for a missing field, gives false.
        /// </summary>
        public static bool isNumericFieldType(string fieldType)
        {
            if (fieldType == "int" || fieldType == "double" || fieldType == "currency" || fieldType == "percent")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a new list of the field's picklist values. It is empty when the field is missing
        /// or its type is anything other than "picklist".
        /// </summary>
        public List<string> getPicklistValuesForField(string fieldName)
        {
            var ret = new List<string>();

            var fieldType = this.fieldType(fieldName);
            if (fieldType == "picklist")
            {
                var schemaEntry = CurrentObjects[fieldObjectIndex(fieldName)].getFieldSchema(fieldName);
                var vals = schemaEntry.picklistValues;
                ret.AddRange(vals);
            }
            return ret;
        }

        /// <summary>
        /// Projects the label of each picklist entry, in entry order. It is empty for a missing or
        /// non-picklist field.
        /// </summary>
        public List<string> getPicklistLabelsForField(string fieldName)
        {
            var ret = new List<string>();

            var fieldType = this.fieldType(fieldName);
            if (fieldType == "picklist")
            {
                var schemaEntry = CurrentObjects[fieldObjectIndex(fieldName)].getFieldSchema(fieldName);
                var vals = schemaEntry.picklistEntries;
                ret = vals.Select((e) => { return e.label; }).ToList();
            }
            return ret;
        }


        /// <summary>
        /// Lists the object types a "reference" field may point to. It is empty for any other type
        /// or for a missing field.
        /// </summary>
        public List<string> referenceTablesForField(string fieldName)
        {
            var ret = new List<string>();

            var fieldType = this.fieldType(fieldName);
            if (fieldType == "reference")
            {
                var schemaEntry = CurrentObjects[fieldObjectIndex(fieldName)].getFieldSchema(fieldName);
                var refs = schemaEntry.referenceTo;
                ret.AddRange(refs);
            }
            return ret;
        }

        /// <summary>
        /// Decided by the first constituent alone, so it throws like Schema when there are none.
        /// </summary>
        public bool isLayoutable()
        {
            return CurrentObjects[0].isLayoutable();
        }


        #region convenience

        /// <summary>
        /// Builds a create-mode view model for the type to obtain picklist items for one field.
        /// Returns null when the field name is empty, the type has no schema, or the factory
        /// returns null.
        /// </summary>
        public static async Task<List<IDictionary<string,string>>> getPicklistValues(string fieldName, string objectType, IDictionary<string, string> filterDict = null)
        {
            SFObjectInfo objInfo;
            if (!string.IsNullOrEmpty(fieldName) && SFObjectInfo.GetSFObjectInfo(objectType, out objInfo))
            {
                log.Info("JSAPI getPicklist: " + objectType + "," + fieldName);
                // Copies the filter into a new Dictionary for the factory. The copy is null when
                // no filter was given.
                var dict = filterDict?.ToDictionary((pair) => pair.Key, (pair) => pair.Value);
                ObjectSplitPageViewModel newVM = await ObjectSplitPageViewModel.Factory(objectType,
                                                    null, SFLayoutMode.LayoutModeCreate,
                                                    dict,
                                                    null, false, null);
                if(newVM != null)
                {
                    List<IDictionary<string, string>> valueList = null;
                    var dVM = newVM.DetailPVM;
                    // A null filter makes the lifted comparison false, so a null filter and an
                    // empty one both take the unfiltered branch.
                    if (filterDict?.Count > 0)
                    {
                        valueList = dVM.GetValidPicklistItemsForField(fieldName);
                    }
                    else
                    {
                        var fieldInfo = dVM.FieldInfoForName(fieldName);
                        if (fieldInfo == null)
                        {
                            // When the layout lacks the field, a bare field info is used instead.
                            // A null PicklistValues from either source becomes an empty list, so
                            // this branch never returns null.
                            fieldInfo = new SFLayoutFieldInfo(fieldName);
                        }
                        valueList = fieldInfo.PicklistValues;
                        if(valueList == null)
                        {
                            valueList = new List<IDictionary<string, string>>();
                        }
                    }
                    return valueList;
                }
            }
            return null;
        }
        #endregion
    }

    public static partial class SObjectDataExtension
    {
        /// <summary>
        /// Builds a plain dictionary of field name to the field's value string, with no change
        /// notifications.
        /// </summary>
        public static Dictionary<string, string> toDictionary(this SObjectData source)
        {
            var dict = new Dictionary<string, string>();
            var fields = source.getFieldsCopy();
            var keys = fields.Keys;
            foreach (var key in keys)
            {
                var val = fields.getitem(key);
                dict[key] = val.value;
            }
            return dict;
        }

        /// <summary>
        /// Sets each pair as a field on a new SObjectData. An empty dictionary yields an
        /// SObjectData with no fields set.
        /// </summary>
        public static SObjectData toSObjectData(this Dictionary<string, string> thisDict)
        {
            SObjectData soData = new SObjectData();
            foreach (var kv in thisDict)
            {
                string key = kv.Key;
                string value = kv.Value;
                soData.setField(key, value);
            }
            return soData;
        }
    }
}
