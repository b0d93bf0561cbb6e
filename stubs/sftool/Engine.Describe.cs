// Stand-in: the native sftool engine, the describe file (describe.json, built into the stubs assembly): object schemas, layouts, list views, apps and settings, in the shapes the server sends them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Garnovia.Native {

/// <summary>
/// The describe file. Field keys it leaves out take the defaults the engine gives them here
/// (nillable, createable and updateable true, text 255 long), so the describes it hands on are
/// complete.
/// </summary>
internal sealed class DescribeFile {
  internal const string MasterRecordTypeId = "012000000000000AAA";

  /// <summary>How long the server takes to answer a sync ("syncSeconds": for changed describes, and for the records; none when absent).</summary>
  internal readonly double SyncSeconds;

  readonly List<string> names = new List<string>();
  readonly Dictionary<string, JsonObject> objects = new Dictionary<string, JsonObject>();
  internal readonly JsonArray Apps;
  internal readonly JsonObject Settings;

  DescribeFile(JsonObject root) {
    SyncSeconds = root["syncSeconds"] != null ? (double)root["syncSeconds"] : 0;
    foreach (JsonNode node in root["sobjects"].AsArray()) {
      JsonObject o = node.AsObject();
      string name = (string)o["name"];
      names.Add(name);
      objects[name] = o;
    }
    Apps = root["apps"]?.AsArray() ?? new JsonArray();
    Settings = root["settings"]?.AsObject() ?? new JsonObject();
    QuickActions = root["quickActions"]?.AsArray() ?? new JsonArray();
    Flows = root["flows"]?.AsArray() ?? new JsonArray();
    ReportTemplates = root["reportTemplates"]?.AsArray() ?? new JsonArray();
  }

  /// <summary>The flows: name, id, label and steps (a screen of fields, or a record to create from the flow's values).</summary>
  internal readonly JsonArray Flows;

  internal JsonObject Flow(string nameOrId) => Flows.Select(n => n.AsObject()).FirstOrDefault(f => (string)f["name"] == nameOrId || (string)f["id"] == nameOrId);

  /// <summary>The field service report templates: name, id, label and sections; the first is the default.</summary>
  internal readonly JsonArray ReportTemplates;

  /// <summary>Flows or report templates, name to id, as the server lists them for field service.</summary>
  internal static Map<string> IdsByName(JsonArray items) {
    Map<string> map = new Map<string>();
    foreach (JsonNode n in items)
      map[(string)n["name"]] = (string)n["id"];
    return map;
  }

  /// <summary>A flow or report template as JSON, by its id; empty for an unknown id.</summary>
  internal static string ById(JsonArray items, string id) => items.FirstOrDefault(n => (string)n["id"] == id)?.ToJsonString() ?? "";

  /// <summary>
  /// A flow screen's layout: one section of the step's fields (field describes of their own), for
  /// display and edit; a field the flow holds a value for (a screen shown again) has it as default.
  /// </summary>
  internal JsonObject FlowScreenLayout(JsonObject step, IDictionary<string, string> values) {
    Dictionary<string, JsonObject> fields = (step["fields"]?.AsArray() ?? new JsonArray()).Select(n => FieldDescribe(n.AsObject())).ToDictionary(f => (string)f["name"]);
    foreach (JsonObject f in fields.Values) {
      if (!values.TryGetValue((string)f["name"], out string value) || value == null)
        continue;
      f["defaultValue"] = value;
      foreach (JsonNode p in f["picklistValues"]?.AsArray() ?? new JsonArray())
        p["defaultValue"] = (string)p["value"] == value;
    }
    int tab = 0;
    JsonObject section = Section(new JsonObject { ["heading"] = (string)step["screen"], ["fields"] = new JsonArray(fields.Keys.Select(k => (JsonNode)k).ToArray()) }, fields, ref tab);
    return new JsonObject {
      ["detailLayoutSections"] = new JsonArray(section),
      ["editLayoutSections"] = new JsonArray(section.DeepClone()),
      ["relatedLists"] = new JsonArray(),
    };
  }

  /// <summary>The quick actions: name, label, type (Create, Update), target object, parent field, default values, the layouts that list them ("Global" for the global ones) and the fields of their own layout.</summary>
  internal readonly JsonArray QuickActions;

  internal JsonObject QuickAction(string name) => QuickActions.Select(n => n.AsObject()).FirstOrDefault(q => (string)q["name"] == name);

  /// <summary>A quick action's layout: one section of its fields, as the target object's layout would show them.</summary>
  internal JsonObject QuickActionLayout(string name) {
    JsonObject action = QuickAction(name);
    JsonObject describe = action == null ? null : ObjectDescribe((string)action["targetSobjectType"]);
    if (describe == null)
      return null;
    Dictionary<string, JsonObject> fields = describe["fields"].AsArray().Select(n => n.AsObject()).ToDictionary(f => (string)f["name"]);
    int tab = 0;
    return Section(new JsonObject { ["heading"] = (string)action["label"], ["fields"] = action["fields"]?.DeepClone() ?? new JsonArray() }, fields, ref tab);
  }

  /// <summary>The describe file at the path given, else the one built in.</summary>
  internal static DescribeFile Load(string path = null) {
    if (path != null)
      return new DescribeFile(JsonNode.Parse(File.ReadAllText(path)).AsObject());
    Assembly assembly = typeof(DescribeFile).Assembly;
    using (Stream s = assembly.GetManifestResourceStream("sftool.describe.json")) {
      return new DescribeFile(JsonNode.Parse(s).AsObject());
    }
  }

  internal IReadOnlyList<string> ObjectNames => names;

  internal bool Has(string type) => type != null && objects.ContainsKey(type);

  /// <summary>The rules by which the server refuses a record: field, pattern its value must match, message.</summary>
  internal JsonArray ValidationRules(string type) => Raw(type)?["validationRules"]?.AsArray() ?? new JsonArray();

  JsonObject Raw(string type) {
    JsonObject o;
    return type != null && objects.TryGetValue(type, out o) ? o : null;
  }

  static bool Flag(JsonNode o, string key, bool otherwise) {
    JsonNode v = o?[key];
    return v == null ? otherwise : (bool)v;
  }

  static bool IsText(string type) {
    return type == "string" || type == "textarea" || type == "phone" || type == "email" || type == "url"
      || type == "picklist" || type == "multipicklist" || type == "combobox" || type == "encryptedstring";
  }

  /// <summary>A field's describe with every key the server sends, defaults filled in.</summary>
  static JsonObject FieldDescribe(JsonObject f) {
    string name = (string)f["name"];
    string type = (string)f["type"] ?? "string";
    bool system = type == "id";
    JsonObject d = new JsonObject {
      ["name"] = name,
      ["label"] = (string)f["label"] ?? name,
      ["type"] = type,
      ["soapType"] = type == "int" ? "xsd:int" : type == "boolean" ? "xsd:boolean" : type == "double" || type == "currency" || type == "percent" ? "xsd:double" : type == "date" ? "xsd:date" : type == "datetime" ? "xsd:dateTime" : type == "base64" ? "xsd:base64Binary" : system || type == "reference" ? "tns:ID" : "xsd:string",
      ["length"] = f["length"] != null ? (int)f["length"] : IsText(type) ? 255 : 0,
      ["byteLength"] = (f["length"] != null ? (int)f["length"] : IsText(type) ? 255 : 0) * 3,
      ["precision"] = f["precision"] != null ? (int)f["precision"] : 0,
      ["scale"] = f["scale"] != null ? (int)f["scale"] : 0,
      ["digits"] = f["digits"] != null ? (int)f["digits"] : 0,
      ["nillable"] = Flag(f, "nillable", true),
      ["createable"] = Flag(f, "createable", !system),
      ["updateable"] = Flag(f, "updateable", !system),
      ["defaultedOnCreate"] = Flag(f, "defaultedOnCreate", system),
      ["nameField"] = Flag(f, "nameField", false),
      ["custom"] = Flag(f, "custom", name.EndsWith("__c", StringComparison.Ordinal)),
      ["calculated"] = Flag(f, "calculated", false),
      ["calculatedFormula"] = null,
      ["autoNumber"] = false,
      ["externalId"] = false,
      ["idLookup"] = system || Flag(f, "nameField", false),
      ["filterable"] = type != "textarea" || (f["length"] != null && (int)f["length"] <= 255),
      ["sortable"] = type != "textarea" && type != "base64",
      ["groupable"] = type != "textarea" && type != "base64" && type != "double" && type != "currency" && type != "percent",
      ["htmlFormatted"] = false,
      ["dependentPicklist"] = Flag(f, "dependentPicklist", false),
      ["controllerName"] = (string)f["controllerName"],
      ["restrictedPicklist"] = Flag(f, "restrictedPicklist", false),
      ["defaultValue"] = null,
      ["defaultValueFormula"] = null,
      ["polymorphicForeignKey"] = Flag(f, "polymorphicForeignKey", false),
      ["relationshipName"] = (string)f["relationshipName"],
      ["referenceTo"] = new JsonArray((f["referenceTo"]?.AsArray() ?? new JsonArray()).Select(r => (JsonNode)(string)r).ToArray()),
      ["extraTypeInfo"] = null,
      ["inlineHelpText"] = null,
    };
    JsonArray picklist = new JsonArray();
    foreach (JsonNode p in f["picklistValues"]?.AsArray() ?? new JsonArray()) {
      picklist.Add(new JsonObject {
        ["active"] = Flag(p, "active", true),
        ["defaultValue"] = Flag(p, "defaultValue", false),
        ["label"] = (string)p["label"] ?? (string)p["value"],
        ["validFor"] = (string)p["validFor"],
        ["value"] = (string)p["value"],
      });
    }
    d["picklistValues"] = picklist;
    return d;
  }

  /// <summary>The object's describe as the server sends it (the REST describe shape).</summary>
  internal JsonObject ObjectDescribe(string type) {
    JsonObject o = Raw(type);
    if (o == null)
      return null;
    JsonArray fields = new JsonArray();
    foreach (JsonNode f in o["fields"].AsArray())
      fields.Add(FieldDescribe(f.AsObject()));
    JsonArray children = new JsonArray();
    foreach (JsonNode c in o["childRelationships"]?.AsArray() ?? new JsonArray()) {
      children.Add(new JsonObject {
        ["childSObject"] = (string)c["childSObject"],
        ["field"] = (string)c["field"],
        ["relationshipName"] = (string)c["relationshipName"],
        ["cascadeDelete"] = Flag(c, "cascadeDelete", false),
        ["restrictedDelete"] = false,
      });
    }
    return new JsonObject {
      ["name"] = type,
      ["label"] = (string)o["label"],
      ["labelPlural"] = (string)o["labelPlural"],
      ["keyPrefix"] = (string)o["keyPrefix"],
      ["custom"] = type.EndsWith("__c", StringComparison.Ordinal),
      ["createable"] = Flag(o, "createable", true),
      ["updateable"] = Flag(o, "updateable", true),
      ["deletable"] = Flag(o, "deletable", true),
      ["layoutable"] = Flag(o, "layoutable", true),
      ["compactLayoutable"] = Flag(o, "compactLayoutable", false),
      ["feedEnabled"] = Flag(o, "feedEnabled", false),
      ["queryable"] = true,
      ["replicateable"] = true,
      ["retrieveable"] = true,
      ["searchable"] = true,
      ["fields"] = fields,
      ["childRelationships"] = children,
      ["recordTypeInfos"] = new JsonArray(new JsonObject {
        ["recordTypeId"] = MasterRecordTypeId,
        ["name"] = "Master",
        ["developerName"] = "Master",
        ["master"] = true,
        ["available"] = true,
        ["defaultRecordTypeMapping"] = true,
      }),
    };
  }

  /// <summary>Field names of a compound name field (Contact.Name is FirstName and LastName).</summary>
  internal List<string> CompoundOf(string type, string field) {
    foreach (JsonNode f in Raw(type)?["fields"]?.AsArray() ?? new JsonArray()) {
      if ((string)f["name"] == field && f["compoundOf"] != null)
        return f["compoundOf"].AsArray().Select(n => (string)n).ToList();
    }
    return null;
  }

  internal List<string> Strings(string type, string key) {
    return (Raw(type)?[key]?.AsArray() ?? new JsonArray()).Select(n => (string)n).ToList();
  }

  internal List<JsonObject> ListViews(string type) {
    return (Raw(type)?["listViews"]?.AsArray() ?? new JsonArray()).Select(n => n.AsObject()).ToList();
  }

  /// <summary>The list view with that id, and the object it belongs to.</summary>
  internal JsonObject ListView(string listViewId, out string type) {
    foreach (string name in names) {
      foreach (JsonObject lv in ListViews(name)) {
        if ((string)lv["id"] == listViewId) {
          type = name;
          return lv;
        }
      }
    }
    type = null;
    return null;
  }

  /// <summary>A layout section of the fields the describe's section names, in rows of its columns.</summary>
  JsonObject Section(JsonNode s, Dictionary<string, JsonObject> fields, ref int tab) {
    int columns = s["columns"] != null ? (int)s["columns"] : 1;
    List<string> names = s["fields"].AsArray().Select(n => (string)n).Where(fields.ContainsKey).ToList();
    JsonArray rows = new JsonArray();
    for (int i = 0; i < names.Count; i += columns) {
      JsonArray items = new JsonArray();
      for (int c = 0; c < columns && i + c < names.Count; c++) {
        JsonObject f = fields[names[i + c]];
        bool createable = (bool)f["createable"];
        items.Add(new JsonObject {
          ["editableForNew"] = createable,
          ["editableForUpdate"] = (bool)f["updateable"],
          ["label"] = (string)f["label"],
          ["placeholder"] = false,
          ["required"] = createable && !(bool)f["nillable"] && !(bool)f["defaultedOnCreate"] && (string)f["type"] != "boolean",
          ["layoutComponents"] = new JsonArray(new JsonObject {
            ["type"] = "Field",
            ["value"] = (string)f["name"],
            ["displayLines"] = (string)f["type"] == "textarea" ? 3 : 1,
            ["tabOrder"] = ++tab,
            ["details"] = f.DeepClone(),
          }),
        });
      }
      rows.Add(new JsonObject { ["numItems"] = items.Count, ["layoutItems"] = items });
    }
    return new JsonObject {
      ["heading"] = (string)s["heading"],
      ["columns"] = columns,
      ["rows"] = rows.Count,
      ["tabOrder"] = "LeftRight",
      ["useCollapsibleSection"] = false,
      ["useHeading"] = true,
      ["layoutRows"] = rows,
    };
  }

  /// <summary>
  /// The page layout as the server describes it: sections of rows of items, each item a field
  /// component carrying that field's describe, then the related lists.
  /// </summary>
  internal JsonObject Layout(string type) {
    JsonObject o = Raw(type);
    JsonObject layout = type == "Global" ? new JsonObject { ["sections"] = new JsonArray() } : o?["layout"]?.AsObject();
    if (layout == null)
      return null;
    JsonObject describe = ObjectDescribe(type) ?? new JsonObject { ["fields"] = new JsonArray() };
    Dictionary<string, JsonObject> fields = describe["fields"].AsArray().Select(n => n.AsObject()).ToDictionary(f => (string)f["name"]);
    JsonArray detail = new JsonArray();
    JsonArray edit = new JsonArray();
    int tab = 0;
    foreach (JsonNode s in layout["sections"].AsArray()) {
      JsonObject section = Section(s, fields, ref tab);
      detail.Add(section);
      if (!Flag(s, "detailOnly", false))
        edit.Add(section.DeepClone());
    }
    JsonArray related = new JsonArray();
    foreach (JsonNode r in layout["relatedLists"]?.AsArray() ?? new JsonArray()) {
      string child = (string)r["sobject"];
      JsonObject childDescribe = ObjectDescribe(child);
      if (childDescribe == null && r["label"] == null)
        continue;
      // A list of several objects (files, notes and attachments) has no describe of its own: its entry gives the label.
      Dictionary<string, JsonObject> childFields = childDescribe?["fields"].AsArray().Select(n => n.AsObject()).ToDictionary(f => (string)f["name"]);
      JsonArray columns = new JsonArray();
      foreach (JsonNode c in r["columns"].AsArray()) {
        string name = (string)c;
        JsonObject f = new JsonObject { ["label"] = name };
        if (childFields != null && !childFields.TryGetValue(name, out f))
          continue;
        columns.Add(new JsonObject {
          ["field"] = child + "." + name,
          ["format"] = null,
          ["label"] = (string)f["label"],
          ["lookupId"] = null,
          ["name"] = name,
        });
      }
      related.Add(new JsonObject {
        ["accessLevelRequiredForCreate"] = null,
        ["buttons"] = new JsonArray(),
        ["columns"] = columns,
        ["custom"] = false,
        ["field"] = (string)r["field"],
        ["label"] = (string)r["label"] ?? (string)childDescribe["labelPlural"],
        ["limitRows"] = 5,
        ["name"] = (string)r["name"],
        ["sobject"] = child,
        ["sort"] = r["sort"]?.DeepClone() ?? new JsonArray(),
      });
    }
    return new JsonObject {
      ["id"] = (string)layout["id"],
      ["buttonLayoutSection"] = new JsonObject { ["detailButtons"] = new JsonArray() },
      ["detailLayoutSections"] = detail,
      ["editLayoutSections"] = edit,
      ["feedView"] = null,
      ["highlightsPanelLayoutSection"] = null,
      ["multirowEditLayoutSections"] = new JsonArray(),
      ["offlineLinks"] = new JsonArray(),
      ["quickActionList"] = new JsonObject { ["quickActionListItems"] = new JsonArray(QuickActions.Where(q => q["layouts"]?.AsArray().Any(l => (string)l == type) == true).Select(q => (JsonNode)new JsonObject {
        ["label"] = (string)q["label"],
        ["quickActionName"] = (string)q["name"],
        ["targetSobjectType"] = (string)q["targetSobjectType"],
        ["type"] = (string)q["type"],
      }).ToArray()) },
      ["relatedContent"] = null,
      ["relatedLists"] = related,
    };
  }

  /// <summary>
  /// The record types a user may choose from when creating (names, ids and availability side by
  /// side): the describe file gives each object only its master record type, so there is nothing
  /// to choose.
  /// </summary>
  internal JsonObject RecordTypeMappings(string type) {
    return new JsonObject {
      ["recordTypeNames"] = new JsonArray("Master"),
      ["recordTypeIds"] = new JsonArray(MasterRecordTypeId),
      ["recordTypeAvailable"] = new JsonArray(true),
      ["defaultRecordTypeId"] = MasterRecordTypeId,
      ["recordTypeSelectorRequired"] = false,
    };
  }
}

}
