// Stand-in: the native sftool engine, the objects behind object describes (SObject, field and picklist entries, relationships) and records (SObjectData, SObjectFieldData).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Garnovia.Native {

internal class SObject : NativeStruct {
  public List<SObjectFieldSchemaListEntry> fields = new List<SObjectFieldSchemaListEntry>();
  public Map<SObjectFieldSchemaListEntry> fieldsMap = new Map<SObjectFieldSchemaListEntry>();
  public List<SObjectRelationship> childRelationships = new List<SObjectRelationship>();
  public Map<SObjectRelationship> childRelationshipMap = new Map<SObjectRelationship>();
  public string objectType = "";
  public string label = "";
  public string labelPlural = "";
  public string keyPrefix = "";
  public string nameField = "";
  public string lastModifiedDateFieldName = "LastModifiedDate";
  public bool createable;
  public bool updateable;
  public bool deletable;
  public bool layoutable;
  public bool compactLayoutable;
  public bool feedEnabled;
  public bool replicateable;
  public string describeJson = "";

  public SObject() {
  }

  public SObject(string objectType) {
    this.objectType = objectType;
  }

  /// <summary>Fills this schema from an object describe in the server's JSON shape.</summary>
  internal bool Parse(string json) {
    JsonObject d;
    try {
      d = JsonNode.Parse(json)?.AsObject();
    } catch (JsonException) {
      return false;
    }
    if (d == null || d["name"] == null || d["fields"] == null)
      return false;
    objectType = (string)d["name"];
    label = (string)d["label"] ?? objectType;
    labelPlural = (string)d["labelPlural"] ?? label;
    keyPrefix = (string)d["keyPrefix"] ?? "";
    createable = Flag(d, "createable");
    updateable = Flag(d, "updateable");
    deletable = Flag(d, "deletable");
    layoutable = Flag(d, "layoutable");
    compactLayoutable = Flag(d, "compactLayoutable");
    feedEnabled = Flag(d, "feedEnabled");
    replicateable = Flag(d, "replicateable");
    fields.Clear();
    fieldsMap.Clear();
    nameField = "";
    foreach (JsonNode n in d["fields"].AsArray()) {
      SObjectFieldSchemaListEntry f = SObjectFieldSchemaListEntry.FromDescribe(n.AsObject());
      fields.Add(f);
      fieldsMap[f.name] = f;
      if (f.nameField && nameField.Length == 0)
        nameField = f.name;
    }
    childRelationships.Clear();
    childRelationshipMap.Clear();
    foreach (JsonNode n in d["childRelationships"]?.AsArray() ?? new JsonArray()) {
      SObjectRelationship r = new SObjectRelationship {
        childSObject = (string)n["childSObject"] ?? "",
        field = (string)n["field"] ?? "",
        relationshipName = (string)n["relationshipName"] ?? "",
        cascadeDelete = Flag(n, "cascadeDelete"),
      };
      childRelationships.Add(r);
      if (r.relationshipName.Length > 0)
        childRelationshipMap[r.relationshipName] = r;
    }
    describeJson = d.ToJsonString();
    return true;
  }

  static bool Flag(JsonNode o, string key) {
    JsonNode v = o[key];
    return v != null && (bool)v;
  }

  internal bool HasField(string name) => name != null && fieldsMap.ContainsKey(name);

  internal SObjectFieldSchemaListEntry Field(string name) => Containers.Find(fieldsMap, name);

  /// <summary>The field whose relationship has that name (Account for AccountId).</summary>
  internal SObjectFieldSchemaListEntry FieldForRelationship(string relationshipName) {
    foreach (SObjectFieldSchemaListEntry f in fields) {
      if (f.relationshipName.Length > 0 && string.Equals(f.relationshipName, relationshipName, StringComparison.OrdinalIgnoreCase))
        return f;
    }
    return null;
  }

  internal string FieldsCsv(bool withBase64) {
    return string.Join(",", fields.Where(f => withBase64 || f.type != "base64").Select(f => f.name));
  }

  /// <summary>The table for this object: a column per field, and the engine's own columns.</summary>
  internal string CreateSql(string suffix) {
    StringBuilder sql = new StringBuilder("CREATE TABLE IF NOT EXISTS " + Store.Quote(objectType + suffix) + " (");
    foreach (SObjectFieldSchemaListEntry f in fields)
      sql.Append(f.ColumnSql()).Append(", ");
    sql.Append("GarnoviaViewed INTEGER DEFAULT 0, GarnoviaDirty INTEGER DEFAULT 0, GarnoviaDownloadNeeded TEXT DEFAULT 'FALSE')");
    return sql.ToString();
  }
}

internal class SObjectRelationship : NativeStruct {
  public string childSObject = "";
  public string field = "";
  public string relationshipName = "";
  public bool cascadeDelete;
}

internal class SObjectData : NativeStruct {
  public Map<SObjectFieldData> fields = new Map<SObjectFieldData>();

  internal bool GetField(string fieldName, out string value) {
    SObjectFieldData f = Containers.Find(fields, fieldName);
    value = f != null ? f.value : "";
    return f != null;
  }

  internal bool GetField(string fieldName, SObjectFieldData fieldData) {
    SObjectFieldData f = Containers.Find(fields, fieldName);
    if (f == null)
      return false;
    fieldData.value = f.value;
    fieldData.isNull = f.isNull;
    return true;
  }

  internal bool GetFieldInt(string fieldName, ref int value) {
    string s;
    int n;
    if (!GetField(fieldName, out s) || !int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
      return false;
    value = n;
    return true;
  }

  internal void SetField(string fieldName, string value) {
    SObjectFieldData f = new SObjectFieldData();
    f.SetField(value);
    fields[fieldName] = f;
  }

  /// <summary>The value given for a schema field, its name matched without regard to case as the store's columns are.</summary>
  internal SObjectFieldData FieldFor(string schemaName) {
    return Containers.Find(fields, schemaName) ?? fields.FirstOrDefault(kv => string.Equals(kv.Key, schemaName, StringComparison.OrdinalIgnoreCase)).Value;
  }
}

internal class SObjectFieldData : NativeStruct {
  public string value = "";
  public bool isNull;

  internal void SetField(string value) {
    this.value = value ?? "";
    isNull = false;
  }
}

internal class SObjectFieldSchemaListEntry : NativeStruct {
  public bool autoNumber;
  public bool calculated;
  public string calculatedFormula = "";
  public bool formulaTreatNullNumberAsZero;
  public bool groupable;
  public bool sortable;
  public bool clientOnly;
  public int length;
  public string name = "";
  public bool nameField;
  public string type = "";
  public string label = "";
  public bool defaultValueNull;
  public string defaultValue = "";
  public bool defaultValueFormulaNull;
  public string defaultValueFormula = "";
  public bool defaultedOnCreate;
  public bool nillable;
  public bool custom;
  public bool updateable;
  public int precision;
  public int scale;
  public int digits;
  public bool createable;
  public string relationshipName = "";
  public List<string> picklistValues = new List<string>();
  public List<string> referenceTo = new List<string>();
  public List<SObjectPickListEntry> picklistEntries = new List<SObjectPickListEntry>();
  public bool dependentPicklist;
  public bool restrictedPicklist;
  public string controllerName = "";
  public string extraTypeInfo = "";
  public bool polymorphicForeignKey;

  internal static SObjectFieldSchemaListEntry FromDescribe(JsonObject d) {
    SObjectFieldSchemaListEntry f = new SObjectFieldSchemaListEntry();
    f.name = (string)d["name"] ?? "";
    f.label = (string)d["label"] ?? f.name;
    f.type = (string)d["type"] ?? "string";
    f.length = Int(d, "length");
    f.precision = Int(d, "precision");
    f.scale = Int(d, "scale");
    f.digits = Int(d, "digits");
    f.nillable = Bool(d, "nillable");
    f.createable = Bool(d, "createable");
    f.updateable = Bool(d, "updateable");
    f.defaultedOnCreate = Bool(d, "defaultedOnCreate");
    f.nameField = Bool(d, "nameField");
    f.custom = Bool(d, "custom");
    f.calculated = Bool(d, "calculated");
    f.autoNumber = Bool(d, "autoNumber");
    f.sortable = Bool(d, "sortable");
    f.groupable = Bool(d, "groupable");
    f.dependentPicklist = Bool(d, "dependentPicklist");
    f.restrictedPicklist = Bool(d, "restrictedPicklist");
    f.polymorphicForeignKey = Bool(d, "polymorphicForeignKey");
    f.controllerName = (string)d["controllerName"] ?? "";
    f.relationshipName = (string)d["relationshipName"] ?? "";
    f.extraTypeInfo = (string)d["extraTypeInfo"] ?? "";
    f.calculatedFormula = (string)d["calculatedFormula"] ?? "";
    f.defaultValue = d["defaultValue"]?.ToString() ?? "";
    f.defaultValueNull = d["defaultValue"] == null;
    f.defaultValueFormula = (string)d["defaultValueFormula"] ?? "";
    f.defaultValueFormulaNull = d["defaultValueFormula"] == null;
    foreach (JsonNode r in d["referenceTo"]?.AsArray() ?? new JsonArray())
      f.referenceTo.Add((string)r);
    foreach (JsonNode p in d["picklistValues"]?.AsArray() ?? new JsonArray()) {
      SObjectPickListEntry e = new SObjectPickListEntry {
        active = Bool(p, "active"),
        defaultValue = Bool(p, "defaultValue"),
        label = (string)p["label"] ?? "",
        validFor = (string)p["validFor"] ?? "",
        value = (string)p["value"] ?? "",
      };
      f.picklistEntries.Add(e);
      if (e.active)
        f.picklistValues.Add(e.value);
    }
    return f;
  }

  static int Int(JsonNode o, string key) => o[key] != null ? (int)o[key] : 0;

  static bool Bool(JsonNode o, string key) => o[key] != null && (bool)o[key];

  internal bool IsNumeric() => type == "int" || type == "double" || type == "currency" || type == "percent";

  /// <summary>The column for this field: numbers keep numeric affinity, everything else is text.</summary>
  internal string ColumnSql() {
    string column = Store.Quote(name);
    if (type == "id")
      return column + " TEXT PRIMARY KEY";
    if (type == "int")
      return column + " INTEGER";
    if (IsNumeric())
      return column + " REAL";
    return column + " TEXT";
  }
}

internal class SObjectFieldValueListEntry : NativeStruct {
  public string name = "";
  public bool isNull;
  public string value = "";
}

internal class SObjectLayoutRecordTypeInfo_t : NativeStruct {
  public List<string> recordTypeNames = new List<string>();
  public List<string> recordTypeIds = new List<string>();
  public object recordTypeAvailable;
  public string defaultRecordTypeId = "";
  public bool recordTypeSelectorRequired;
}

internal class SObjectContentModel : NativeStruct {
  public string contentData = "";
  public string base64 = "";
  public string title = "";
  public string linkedEntityId = "";
  public string contentDocumentId = "";
  public string contentDocumentLinkId = "";
  public string contentVersionId = "";
  public string fileName = "";
  public string extension = "";
  public string currentDateTime = "";
  public string origin = "";
  public string description = "";
}


internal class SObjectPickListEntry : NativeStruct {
  public bool active;
  public bool defaultValue;
  public string label = "";
  public string validFor = "";
  public string value = "";
}

}
