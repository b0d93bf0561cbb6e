// Stand-in: the native sftool engine, entry points: object describes (SObject, field and picklist entries, relationships) and records (SObjectData, SObjectFieldData).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using Garnovia.Native;
using H = Garnovia.Native.Handles;

namespace Garnovia {

/// <summary>
/// Entry points of SObject, SObjectContentModel, SObjectData, SObjectFieldData, SObjectFieldSchemaListEntry, SObjectFieldValueListEntry, SObjectLayoutRecordTypeInfo_t, SObjectPickListEntry, SObjectRelationship. Objects are looked up through Handles (H).
/// </summary>
public static partial class sftoolPINVOKE {
  // SObject
  public static void delete_SObject(HandleRef self) => H.Delete(self);
  public static IntPtr new_SObject__SWIG_0() => H.Own(new SObject());
  public static IntPtr new_SObject__SWIG_1(string objectType) => H.Own(new SObject(objectType));
  public static IntPtr new_SObject__SWIG_2(HandleRef arg0) => H.Own(H.Copy(H.Self<SObject>(arg0)));
  public static bool SObject_parseDescribeResponseJSON__SWIG_0(HandleRef self, string response, bool customFieldsMapValid, HandleRef customFieldsMap, bool ignoreCustomFields, bool onlyFilterCustomFields) => H.Self<SObject>(self).Parse(response);
  public static bool SObject_parseDescribeResponseJSON__SWIG_1(HandleRef self, string response, bool customFieldsMapValid, HandleRef customFieldsMap, bool ignoreCustomFields) => H.Self<SObject>(self).Parse(response);
  public static bool SObject_parseCreateResponseJSON(HandleRef self, string response, out string Id) { Id = ""; return false; }
  public static bool SObject_parseObjectResponseJSON__SWIG_0(HandleRef self, string response, HandleRef entries, out string lastModifiedDate) { lastModifiedDate = ""; return false; }
  public static bool SObject_parseObjectResponseJSON__SWIG_1(HandleRef self, string response, HandleRef value) => false;
  public static bool SObject_appendCreateRequestJSON(HandleRef self, HandleRef value, out string responseBody) { responseBody = ""; return false; }
  public static bool SObject_appendUpdateRequestJSON(HandleRef self, HandleRef value, out string responseBody) { responseBody = ""; return false; }
  public static void SObject_appendSchemaCreateSql__SWIG_0(HandleRef self, string suffix, out string sql) { sql = H.Self<SObject>(self).CreateSql(suffix ?? ""); }
  public static void SObject_appendSchemaCreateSql__SWIG_1(HandleRef self, string suffix, HandleRef fieldList, bool dropTable, out string sql) { sql = ""; }
  public static void SObject_appendSchemaCreateIndexesSql__SWIG_0(HandleRef self, string suffix, out string sql, bool garnoviaOnly) { sql = ""; }
  public static void SObject_appendSchemaCreateIndexesSql__SWIG_1(HandleRef self, string suffix, out string sql) { sql = ""; }
  public static void SObject_appendSchemaCreateIndexSql(HandleRef self, string suffix, out string sql, string fieldName) { sql = ""; }
  public static void SObject_appendSchemaCreateFTSSql(HandleRef self, out string sql, HandleRef fields, out string fieldsString) { sql = ""; fieldsString = ""; }
  public static void SObject_createIndexesFromFilterListSql(HandleRef self, out string sql, HandleRef filterFields, HandleRef searchLayoutFields, HandleRef additionalFields) { sql = ""; }
  public static string SObject_buildSoqlWaveQuery(HandleRef self, HandleRef args) => "";
  public static string SObject_calculateOwnerIdFilter(HandleRef self, bool useOrClause, string sobjectType, HandleRef shouldIgnoreUserIdFilterObjectMap, bool filterByUserId, HandleRef ownerIdList) => "";
  public static string SObject_buildSoqlTeamAccountsWaveQuery(HandleRef self, bool firstSync, int queryType, string beginDate, string endDate, HandleRef accountIdList, string ownerIdPredicate, int offset, int limit) => "";
  public static void SObject_forecastCategoriesForStageType(HandleRef self, HandleRef categoriesForStageType) { }
  public static string SObject_getSoqlFieldList(HandleRef self) => H.Self<SObject>(self).FieldsCsv(true);
  public static string SObject_getObjectType(HandleRef self) => H.Self<SObject>(self).objectType;
  public static bool SObject_isChatterFeedType(HandleRef self) => false;
  public static string SObject_getTableName(HandleRef self) => H.Self<SObject>(self).objectType;
  public static string SObject_getKeyPrefix(HandleRef self) => H.Self<SObject>(self).keyPrefix;
  public static string SObject_getLabel(HandleRef self) => H.Self<SObject>(self).label;
  public static string SObject_getLabelPlural(HandleRef self) => H.Self<SObject>(self).labelPlural;
  public static string SObject_getLastModifiedDateFieldName(HandleRef self) => H.Self<SObject>(self).lastModifiedDateFieldName;
  public static void SObject_setLastModifiedDateFieldName(HandleRef self, string lastModifiedDateFieldName) => H.Self<SObject>(self).lastModifiedDateFieldName = lastModifiedDateFieldName ?? "";
  public static IntPtr SObject_getFields(HandleRef self) => H.Ref(H.Self<SObject>(self).fields);
  public static IntPtr SObject_getFieldsMap(HandleRef self) => H.Ref(H.Self<SObject>(self).fieldsMap);
  public static string SObject_getFieldsCsv(HandleRef self) => H.Self<SObject>(self).FieldsCsv(true);
  public static string SObject_getFieldsMinusBase64Csv(HandleRef self) => H.Self<SObject>(self).FieldsCsv(false);
  public static string SObject_getLocalFieldsCsv(HandleRef self) => H.Self<SObject>(self).FieldsCsv(true);
  public static string SObject_getLocalFieldsMinusBase64Csv(HandleRef self) => H.Self<SObject>(self).FieldsCsv(false);
  public static bool SObject_hasField(HandleRef self, string fieldName) => H.Self<SObject>(self).HasField(fieldName);
  public static bool SObject_hasChildRelationship(HandleRef self, string relationshipName) => H.Self<SObject>(self).childRelationshipMap.ContainsKey(relationshipName ?? "");
  public static bool SObject_hasRelationship(HandleRef self, string relationshipName) => H.Self<SObject>(self).FieldForRelationship(relationshipName) != null;
  public static IntPtr SObject_getBoolFieldsMap(HandleRef self) => IntPtr.Zero;
  public static IntPtr SObject_getBase64FieldsMap(HandleRef self) => IntPtr.Zero;
  public static IntPtr SObject_getFieldSchema(HandleRef self, string fieldName) => H.Ref(Containers.Find(H.Self<SObject>(self).fieldsMap, fieldName));
  public static IntPtr SObject_getChildRelationshipSchema(HandleRef self, string relationshipName) => H.Ref(Containers.Find(H.Self<SObject>(self).childRelationshipMap, relationshipName));
  public static IntPtr SObject_getFieldSchemaForRelationship(HandleRef self, string relationshipName) => H.Ref(H.Self<SObject>(self).FieldForRelationship(relationshipName));
  public static void SObject_getNameField(HandleRef self, out string fieldName) { fieldName = H.Self<SObject>(self).nameField; }
  public static bool SObject_isCreateable(HandleRef self) => H.Self<SObject>(self).createable;
  public static bool SObject_isUpdateable(HandleRef self) => H.Self<SObject>(self).updateable;
  public static bool SObject_isDeleteable(HandleRef self) => H.Self<SObject>(self).deletable;
  public static bool SObject_isLayoutable(HandleRef self) => H.Self<SObject>(self).layoutable;
  public static bool SObject_isFeedEnabled(HandleRef self) => H.Self<SObject>(self).feedEnabled;
  public static bool SObject_isReplicable(HandleRef self) => H.Self<SObject>(self).replicateable;
  public static bool SObject_isCompactLayoutable(HandleRef self) => H.Self<SObject>(self).compactLayoutable;
  public static IntPtr SObject_getChildRelationships(HandleRef self) => H.Ref(H.Self<SObject>(self).childRelationships);
  public static IntPtr SObject_getChildRelationshipMap(HandleRef self) => H.Ref(H.Self<SObject>(self).childRelationshipMap);
  public static bool SObject_hasBase64Field(HandleRef self) => H.Self<SObject>(self).fields.Any(f => f.type == "base64");

  // SObjectContentModel
  public static void delete_SObjectContentModel(HandleRef self) => H.Delete(self);
  public static void SObjectContentModel_contentData_set(HandleRef self, string value) => H.Self<SObjectContentModel>(self).contentData = value;
  public static string SObjectContentModel_contentData_get(HandleRef self) => H.Self<SObjectContentModel>(self).contentData;
  public static void SObjectContentModel_base64_set(HandleRef self, string value) => H.Self<SObjectContentModel>(self).base64 = value;
  public static string SObjectContentModel_base64_get(HandleRef self) => H.Self<SObjectContentModel>(self).base64;
  public static void SObjectContentModel_title_set(HandleRef self, string value) => H.Self<SObjectContentModel>(self).title = value;
  public static string SObjectContentModel_title_get(HandleRef self) => H.Self<SObjectContentModel>(self).title;
  public static void SObjectContentModel_linkedEntityId_set(HandleRef self, string value) => H.Self<SObjectContentModel>(self).linkedEntityId = value;
  public static string SObjectContentModel_linkedEntityId_get(HandleRef self) => H.Self<SObjectContentModel>(self).linkedEntityId;
  public static void SObjectContentModel_contentDocumentId_set(HandleRef self, string value) => H.Self<SObjectContentModel>(self).contentDocumentId = value;
  public static string SObjectContentModel_contentDocumentId_get(HandleRef self) => H.Self<SObjectContentModel>(self).contentDocumentId;
  public static void SObjectContentModel_contentDocumentLinkId_set(HandleRef self, string value) => H.Self<SObjectContentModel>(self).contentDocumentLinkId = value;
  public static string SObjectContentModel_contentDocumentLinkId_get(HandleRef self) => H.Self<SObjectContentModel>(self).contentDocumentLinkId;
  public static void SObjectContentModel_contentVersionId_set(HandleRef self, string value) => H.Self<SObjectContentModel>(self).contentVersionId = value;
  public static string SObjectContentModel_contentVersionId_get(HandleRef self) => H.Self<SObjectContentModel>(self).contentVersionId;
  public static void SObjectContentModel_fileName_set(HandleRef self, string value) => H.Self<SObjectContentModel>(self).fileName = value;
  public static string SObjectContentModel_fileName_get(HandleRef self) => H.Self<SObjectContentModel>(self).fileName;
  public static void SObjectContentModel_extension_set(HandleRef self, string value) => H.Self<SObjectContentModel>(self).extension = value;
  public static string SObjectContentModel_extension_get(HandleRef self) => H.Self<SObjectContentModel>(self).extension;
  public static void SObjectContentModel_currentDateTime_set(HandleRef self, string value) => H.Self<SObjectContentModel>(self).currentDateTime = value;
  public static string SObjectContentModel_currentDateTime_get(HandleRef self) => H.Self<SObjectContentModel>(self).currentDateTime;
  public static void SObjectContentModel_origin_set(HandleRef self, string value) => H.Self<SObjectContentModel>(self).origin = value;
  public static string SObjectContentModel_origin_get(HandleRef self) => H.Self<SObjectContentModel>(self).origin;
  public static void SObjectContentModel_description_set(HandleRef self, string value) => H.Self<SObjectContentModel>(self).description = value;
  public static string SObjectContentModel_description_get(HandleRef self) => H.Self<SObjectContentModel>(self).description;
  public static IntPtr new_SObjectContentModel() => H.Own(new SObjectContentModel());

  // SObjectData
  public static void delete_SObjectData(HandleRef self) => H.Delete(self);
  public static IntPtr new_SObjectData() => H.Own(new SObjectData());
  public static bool SObjectData_getField__SWIG_0(HandleRef self, string fieldName, out string value) => H.Self<SObjectData>(self).GetField(fieldName, out value);
  public static bool SObjectData_getField__SWIG_1(HandleRef self, string fieldName, HandleRef fieldData) => H.Self<SObjectData>(self).GetField(fieldName, H.Self<SObjectFieldData>(fieldData));
  public static bool SObjectData_safeGetField(HandleRef self, string fieldName, out string value) => H.Self<SObjectData>(self).GetField(fieldName, out value);
  public static bool SObjectData_getFieldInt(HandleRef self, string fieldName, ref int value) => H.Self<SObjectData>(self).GetFieldInt(fieldName, ref value);
  public static void SObjectData_setField(HandleRef self, string fieldName, string value) => H.Self<SObjectData>(self).SetField(fieldName, value);
  public static void SObjectData_setFieldInt(HandleRef self, string fieldName, int value) => H.Self<SObjectData>(self).SetField(fieldName, value.ToString(CultureInfo.InvariantCulture));
  public static void SObjectData_setFieldBool(HandleRef self, string fieldName, bool value) => H.Self<SObjectData>(self).SetField(fieldName, value ? "true" : "false");
  public static void SObjectData_setFields(HandleRef self, HandleRef fields) => H.Self<SObjectData>(self).fields = H.Copy(H.Self<Map<SObjectFieldData>>(fields));
  public static void SObjectData_clear(HandleRef self) => H.Self<SObjectData>(self).fields.Clear();
  public static IntPtr SObjectData_getFieldsCopy(HandleRef self) => H.Own(H.Copy(H.Self<SObjectData>(self).fields));
  public static IntPtr SObjectData_getFieldsRef_DANGEROUS(HandleRef self) => H.Ref(H.Self<SObjectData>(self).fields);

  // SObjectFieldData
  public static void delete_SObjectFieldData(HandleRef self) => H.Delete(self);
  public static IntPtr new_SObjectFieldData() => H.Own(new SObjectFieldData());
  public static string SObjectFieldData_value_get(HandleRef self) => H.Self<SObjectFieldData>(self).value;
  public static bool SObjectFieldData_isNull_get(HandleRef self) => H.Self<SObjectFieldData>(self).isNull;
  public static void SObjectFieldData_setField(HandleRef self, string value) => H.Self<SObjectFieldData>(self).SetField(value);

  // SObjectFieldSchemaListEntry
  public static void delete_SObjectFieldSchemaListEntry(HandleRef self) => H.Delete(self);
  public static IntPtr new_SObjectFieldSchemaListEntry() => H.Own(new SObjectFieldSchemaListEntry());
  public static void SObjectFieldSchemaListEntry_appendSchemaCreateSql(HandleRef self, out string sql) { sql = H.Self<SObjectFieldSchemaListEntry>(self).ColumnSql(); }
  public static bool SObjectFieldSchemaListEntry_isNumeric(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).IsNumeric();
  public static void SObjectFieldSchemaListEntry_autoNumber_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).autoNumber = value;
  public static bool SObjectFieldSchemaListEntry_autoNumber_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).autoNumber;
  public static void SObjectFieldSchemaListEntry_calculated_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).calculated = value;
  public static bool SObjectFieldSchemaListEntry_calculated_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).calculated;
  public static void SObjectFieldSchemaListEntry_calculatedFormula_set(HandleRef self, string value) => H.Self<SObjectFieldSchemaListEntry>(self).calculatedFormula = value;
  public static string SObjectFieldSchemaListEntry_calculatedFormula_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).calculatedFormula;
  public static void SObjectFieldSchemaListEntry_formulaTreatNullNumberAsZero_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).formulaTreatNullNumberAsZero = value;
  public static bool SObjectFieldSchemaListEntry_formulaTreatNullNumberAsZero_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).formulaTreatNullNumberAsZero;
  public static void SObjectFieldSchemaListEntry_groupable_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).groupable = value;
  public static bool SObjectFieldSchemaListEntry_groupable_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).groupable;
  public static void SObjectFieldSchemaListEntry_sortable_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).sortable = value;
  public static bool SObjectFieldSchemaListEntry_sortable_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).sortable;
  public static void SObjectFieldSchemaListEntry_clientOnly_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).clientOnly = value;
  public static bool SObjectFieldSchemaListEntry_clientOnly_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).clientOnly;
  public static void SObjectFieldSchemaListEntry_length_set(HandleRef self, int value) => H.Self<SObjectFieldSchemaListEntry>(self).length = value;
  public static int SObjectFieldSchemaListEntry_length_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).length;
  public static void SObjectFieldSchemaListEntry_name_set(HandleRef self, string value) => H.Self<SObjectFieldSchemaListEntry>(self).name = value;
  public static string SObjectFieldSchemaListEntry_name_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).name;
  public static void SObjectFieldSchemaListEntry_nameField_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).nameField = value;
  public static bool SObjectFieldSchemaListEntry_nameField_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).nameField;
  public static void SObjectFieldSchemaListEntry_type_set(HandleRef self, string value) => H.Self<SObjectFieldSchemaListEntry>(self).type = value;
  public static string SObjectFieldSchemaListEntry_type_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).type;
  public static void SObjectFieldSchemaListEntry_label_set(HandleRef self, string value) => H.Self<SObjectFieldSchemaListEntry>(self).label = value;
  public static string SObjectFieldSchemaListEntry_label_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).label;
  public static void SObjectFieldSchemaListEntry_defaultValueNull_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).defaultValueNull = value;
  public static bool SObjectFieldSchemaListEntry_defaultValueNull_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).defaultValueNull;
  public static void SObjectFieldSchemaListEntry_defaultValue_set(HandleRef self, string value) => H.Self<SObjectFieldSchemaListEntry>(self).defaultValue = value;
  public static string SObjectFieldSchemaListEntry_defaultValue_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).defaultValue;
  public static void SObjectFieldSchemaListEntry_defaultValueFormulaNull_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).defaultValueFormulaNull = value;
  public static bool SObjectFieldSchemaListEntry_defaultValueFormulaNull_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).defaultValueFormulaNull;
  public static void SObjectFieldSchemaListEntry_defaultValueFormula_set(HandleRef self, string value) => H.Self<SObjectFieldSchemaListEntry>(self).defaultValueFormula = value;
  public static string SObjectFieldSchemaListEntry_defaultValueFormula_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).defaultValueFormula;
  public static void SObjectFieldSchemaListEntry_defaultedOnCreate_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).defaultedOnCreate = value;
  public static bool SObjectFieldSchemaListEntry_defaultedOnCreate_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).defaultedOnCreate;
  public static void SObjectFieldSchemaListEntry_nillable_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).nillable = value;
  public static bool SObjectFieldSchemaListEntry_nillable_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).nillable;
  public static void SObjectFieldSchemaListEntry_custom_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).custom = value;
  public static bool SObjectFieldSchemaListEntry_custom_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).custom;
  public static void SObjectFieldSchemaListEntry_updateable_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).updateable = value;
  public static bool SObjectFieldSchemaListEntry_updateable_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).updateable;
  public static void SObjectFieldSchemaListEntry_precision_set(HandleRef self, int value) => H.Self<SObjectFieldSchemaListEntry>(self).precision = value;
  public static int SObjectFieldSchemaListEntry_precision_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).precision;
  public static void SObjectFieldSchemaListEntry_scale_set(HandleRef self, int value) => H.Self<SObjectFieldSchemaListEntry>(self).scale = value;
  public static int SObjectFieldSchemaListEntry_scale_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).scale;
  public static void SObjectFieldSchemaListEntry_digits_set(HandleRef self, int value) => H.Self<SObjectFieldSchemaListEntry>(self).digits = value;
  public static int SObjectFieldSchemaListEntry_digits_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).digits;
  public static void SObjectFieldSchemaListEntry_createable_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).createable = value;
  public static bool SObjectFieldSchemaListEntry_createable_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).createable;
  public static void SObjectFieldSchemaListEntry_relationshipName_set(HandleRef self, string value) => H.Self<SObjectFieldSchemaListEntry>(self).relationshipName = value;
  public static string SObjectFieldSchemaListEntry_relationshipName_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).relationshipName;
  public static void SObjectFieldSchemaListEntry_picklistValues_set(HandleRef self, HandleRef value) => H.Self<SObjectFieldSchemaListEntry>(self).picklistValues = H.Copy(H.Get<List<string>>(value));
  public static IntPtr SObjectFieldSchemaListEntry_picklistValues_get(HandleRef self) => H.Ref(H.Self<SObjectFieldSchemaListEntry>(self).picklistValues);
  public static void SObjectFieldSchemaListEntry_referenceTo_set(HandleRef self, HandleRef value) => H.Self<SObjectFieldSchemaListEntry>(self).referenceTo = H.Copy(H.Get<List<string>>(value));
  public static IntPtr SObjectFieldSchemaListEntry_referenceTo_get(HandleRef self) => H.Ref(H.Self<SObjectFieldSchemaListEntry>(self).referenceTo);
  public static void SObjectFieldSchemaListEntry_picklistEntries_set(HandleRef self, HandleRef value) => H.Self<SObjectFieldSchemaListEntry>(self).picklistEntries = H.Copy(H.Get<List<SObjectPickListEntry>>(value));
  public static IntPtr SObjectFieldSchemaListEntry_picklistEntries_get(HandleRef self) => H.Ref(H.Self<SObjectFieldSchemaListEntry>(self).picklistEntries);
  public static void SObjectFieldSchemaListEntry_dependentPicklist_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).dependentPicklist = value;
  public static bool SObjectFieldSchemaListEntry_dependentPicklist_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).dependentPicklist;
  public static void SObjectFieldSchemaListEntry_restrictedPicklist_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).restrictedPicklist = value;
  public static bool SObjectFieldSchemaListEntry_restrictedPicklist_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).restrictedPicklist;
  public static void SObjectFieldSchemaListEntry_controllerName_set(HandleRef self, string value) => H.Self<SObjectFieldSchemaListEntry>(self).controllerName = value;
  public static string SObjectFieldSchemaListEntry_controllerName_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).controllerName;
  public static void SObjectFieldSchemaListEntry_extraTypeInfo_set(HandleRef self, string value) => H.Self<SObjectFieldSchemaListEntry>(self).extraTypeInfo = value;
  public static string SObjectFieldSchemaListEntry_extraTypeInfo_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).extraTypeInfo;
  public static void SObjectFieldSchemaListEntry_polymorphicForeignKey_set(HandleRef self, bool value) => H.Self<SObjectFieldSchemaListEntry>(self).polymorphicForeignKey = value;
  public static bool SObjectFieldSchemaListEntry_polymorphicForeignKey_get(HandleRef self) => H.Self<SObjectFieldSchemaListEntry>(self).polymorphicForeignKey;

  // SObjectFieldValueListEntry
  public static void delete_SObjectFieldValueListEntry(HandleRef self) => H.Delete(self);
  public static IntPtr new_SObjectFieldValueListEntry() => H.Own(new SObjectFieldValueListEntry());
  public static string SObjectFieldValueListEntry_name_get(HandleRef self) => H.Self<SObjectFieldValueListEntry>(self).name;
  public static void SObjectFieldValueListEntry_name_set(HandleRef self, string value) => H.Self<SObjectFieldValueListEntry>(self).name = value;
  public static bool SObjectFieldValueListEntry_isNull_get(HandleRef self) => H.Self<SObjectFieldValueListEntry>(self).isNull;
  public static void SObjectFieldValueListEntry_isNull_set(HandleRef self, bool value) => H.Self<SObjectFieldValueListEntry>(self).isNull = value;
  public static string SObjectFieldValueListEntry_value_get(HandleRef self) => H.Self<SObjectFieldValueListEntry>(self).value;
  public static void SObjectFieldValueListEntry_value_set(HandleRef self, string value) => H.Self<SObjectFieldValueListEntry>(self).value = value;

  // SObjectLayoutRecordTypeInfo_t
  public static void delete_SObjectLayoutRecordTypeInfo_t(HandleRef self) => H.Delete(self);
  public static IntPtr SObjectLayoutRecordTypeInfo_t_recordTypeNames_get(HandleRef self) => H.Ref(H.Self<SObjectLayoutRecordTypeInfo_t>(self).recordTypeNames);
  public static void SObjectLayoutRecordTypeInfo_t_recordTypeNames_set(HandleRef self, HandleRef value) => H.Self<SObjectLayoutRecordTypeInfo_t>(self).recordTypeNames = H.Copy(H.Get<List<string>>(value));
  public static IntPtr SObjectLayoutRecordTypeInfo_t_recordTypeIds_get(HandleRef self) => H.Ref(H.Self<SObjectLayoutRecordTypeInfo_t>(self).recordTypeIds);
  public static void SObjectLayoutRecordTypeInfo_t_recordTypeIds_set(HandleRef self, HandleRef value) => H.Self<SObjectLayoutRecordTypeInfo_t>(self).recordTypeIds = H.Copy(H.Get<List<string>>(value));
  public static IntPtr SObjectLayoutRecordTypeInfo_t_recordTypeAvailable_get(HandleRef self) => H.Ref(H.Self<SObjectLayoutRecordTypeInfo_t>(self).recordTypeAvailable);
  public static void SObjectLayoutRecordTypeInfo_t_recordTypeAvailable_set(HandleRef self, HandleRef value) => H.Self<SObjectLayoutRecordTypeInfo_t>(self).recordTypeAvailable = H.Get<object>(value);
  public static string SObjectLayoutRecordTypeInfo_t_defaultRecordTypeId_get(HandleRef self) => H.Self<SObjectLayoutRecordTypeInfo_t>(self).defaultRecordTypeId;
  public static void SObjectLayoutRecordTypeInfo_t_defaultRecordTypeId_set(HandleRef self, string value) => H.Self<SObjectLayoutRecordTypeInfo_t>(self).defaultRecordTypeId = value;
  public static bool SObjectLayoutRecordTypeInfo_t_recordTypeSelectorRequired_get(HandleRef self) => H.Self<SObjectLayoutRecordTypeInfo_t>(self).recordTypeSelectorRequired;
  public static void SObjectLayoutRecordTypeInfo_t_recordTypeSelectorRequired_set(HandleRef self, bool value) => H.Self<SObjectLayoutRecordTypeInfo_t>(self).recordTypeSelectorRequired = value;
  public static IntPtr new_SObjectLayoutRecordTypeInfo_t() => H.Own(new SObjectLayoutRecordTypeInfo_t());

  // SObjectPickListEntry
  public static void delete_SObjectPickListEntry(HandleRef self) => H.Delete(self);
  public static bool SObjectPickListEntry_active_get(HandleRef self) => H.Self<SObjectPickListEntry>(self).active;
  public static bool SObjectPickListEntry_defaultValue_get(HandleRef self) => H.Self<SObjectPickListEntry>(self).defaultValue;
  public static string SObjectPickListEntry_label_get(HandleRef self) => H.Self<SObjectPickListEntry>(self).label;
  public static string SObjectPickListEntry_validFor_get(HandleRef self) => H.Self<SObjectPickListEntry>(self).validFor;
  public static string SObjectPickListEntry_value_get(HandleRef self) => H.Self<SObjectPickListEntry>(self).value;

  // SObjectRelationship
  public static void delete_SObjectRelationship(HandleRef self) => H.Delete(self);
}

}
