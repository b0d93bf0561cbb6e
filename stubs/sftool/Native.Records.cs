// Stand-in: the native sftool engine, the objects behind object describes (SObject, field and picklist entries, relationships) and records (SObjectData, SObjectFieldData).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Garnovia.Native {

internal class SObject : NativeStruct {
  public List<SObjectFieldSchemaListEntry> fields = new List<SObjectFieldSchemaListEntry>();
  public Map<SObjectFieldSchemaListEntry> fieldsMap = new Map<SObjectFieldSchemaListEntry>();
  public List<SObjectRelationship> childRelationships = new List<SObjectRelationship>();
  public Map<SObjectRelationship> childRelationshipMap = new Map<SObjectRelationship>();
  public string objectType = "";

  public SObject() {
  }

  public SObject(string objectType) {
    this.objectType = objectType;
  }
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

internal class SObjectRelationship : NativeStruct {
}

internal class SObjectPickListEntry : NativeStruct {
  public bool active;
  public bool defaultValue;
  public string label = "";
  public string validFor = "";
  public string value = "";
}

}
