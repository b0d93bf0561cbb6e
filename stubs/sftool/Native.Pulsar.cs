// Stand-in: the native sftool engine, the objects behind the Pulsar app dispatcher (which runs the describe file's flows), modules, actions and state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Garnovia.Native {

/// <summary>
/// The app's dispatcher: one for the whole app (the app makes a proxy each time it calls it). It
/// runs the describe file's flows: a screen step is sent to the flow UI subscriber and waits for
/// its values; a record step asks the app to create, update or delete the record (the CRUD function)
/// and waits for its answer; after the last step, or on a cancel or a failed record step, the flow
/// is finished.
/// </summary>
internal class PulsarAppDispatcher {
  public static Delegate FlowUISubscriber;
  public static Delegate QuickActionUISubscriber;

  sealed class Run {
    public string Id, Label, AppExtensionName;
    public JsonArray Steps;
    public int Step;
    public readonly Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
  }

  static readonly object gate = new object();
  static Run current;

  internal static void FlowRun(string name, string id, string title, string appExName, string user, string recordId, string parentId, Map<string> inputs) {
    string nameOrId = string.IsNullOrEmpty(name) ? id : name;
    JsonObject flow = Engine.Describe.Flow(nameOrId);
    Run run = new Run {
      Id = string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString("N") : id,
      Label = !string.IsNullOrEmpty(title) ? title : (string)flow?["label"] ?? name,
      AppExtensionName = appExName,
      Steps = flow?["steps"]?.AsArray() ?? new JsonArray(),
    };
    run.Values["recordId"] = recordId;
    run.Values["userId"] = user;
    run.Values["parentId"] = parentId;
    foreach (var kv in inputs ?? new Map<string>())
      run.Values[kv.Key] = kv.Value;
    lock (gate)
      current = run;
    Later(() => Go(run, flow == null ? "No flow named " + nameOrId : null));
  }

  internal static void ScreenFinished(string flowId, Map<string> data) {
    Run run = Find(flowId);
    if (run == null)
      return;
    foreach (var kv in data ?? new Map<string>())
      run.Values[kv.Key] = kv.Value;
    run.Step++;
    Later(() => Go(run, null));
  }

  internal static void Back(string flowId) {
    Run run = Find(flowId);
    if (run == null)
      return;
    int back = run.Step - 1;
    while (back >= 0 && run.Steps[back]["screen"] == null)
      back--;
    run.Step = Math.Max(back, 0);
    Later(() => Go(run, null));
  }

  internal static void Cancel(string flowId) {
    Run run = Find(flowId);
    if (run != null)
      Later(() => Finish(run, null));
  }

  internal static void Terminated(string flowId) {
    lock (gate)
      if (current?.Id == flowId)
        current = null;
  }

  /// <summary>The app's answer to a create step: a JSON list of results with resultId and success.</summary>
  internal static void CRUDFinished(string resultList) {
    Run run;
    lock (gate)
      run = current;
    string kind = run == null || run.Step >= run.Steps.Count ? null : Crud(run.Steps[run.Step].AsObject());
    if (kind == null)
      return;
    JsonObject result = null;
    try {
      result = JsonNode.Parse(string.IsNullOrEmpty(resultList) ? "[]" : resultList).AsArray().FirstOrDefault()?.AsObject();
    } catch (System.Text.Json.JsonException) {
    }
    string type = (string)run.Steps[run.Step][kind];
    if ((string)result?["success"] != "TRUE") {
      Later(() => Finish(run, "The " + type + " could not be " + kind + "d."));
      return;
    }
    run.Values[type + "Id"] = (string)result["resultId"];
    run.Step++;
    Later(() => Go(run, null));
  }

  /// <summary>The record step's kind: create, update or delete (its value names the object).</summary>
  static string Crud(JsonObject step) => new[] { "create", "update", "delete" }.FirstOrDefault(k => step[k] != null);

  static Run Find(string flowId) {
    lock (gate)
      return current != null && current.Id == flowId ? current : null;
  }

  static void Later(Action action) => System.Threading.Tasks.Task.Run(action);

  static void Go(Run run, string error) {
    if (error != null || run.Step >= run.Steps.Count) {
      Finish(run, error);
      return;
    }
    JsonObject step = run.Steps[run.Step].AsObject();
    if (step["screen"] != null) {
      JsonObject layout = Engine.Describe.FlowScreenLayout(step, run.Values);
      bool anyScreenBefore = run.Steps.Take(run.Step).Any(s => s["screen"] != null);
      Send(new JsonObject {
        ["FlowRunning"] = run.Id,
        ["FlowLabel"] = run.Label,
        ["FlowScreenLayout"] = layout.ToJsonString(),
        ["FlowAllowBack"] = anyScreenBefore ? "TRUE" : "FALSE",
      });
    } else if (Crud(step) is string kind) {
      JsonObject record = new JsonObject();
      foreach (var kv in step["values"]?.AsObject() ?? new JsonObject())
        record[kv.Key] = Regex.Replace((string)kv.Value ?? "", @"\{!(\w+)\}", m => run.Values.TryGetValue(m.Groups[1].Value, out string v) ? v ?? "" : "");
      Delegate crud = PulsarSObjectModule.Instance?.CRUDSObjectsFunc;
      if (crud == null)
        Finish(run, "No one creates records.");
      else
        Engine.Call(crud, kind, (string)step[kind], new JsonArray(record).ToJsonString());
    } else {
      run.Step++;
      Go(run, null);
    }
  }

  static void Finish(Run run, string error) {
    JsonObject message = new JsonObject { ["FlowFinished"] = run.Id, ["FlowLabel"] = run.Label };
    if (!string.IsNullOrEmpty(error))
      message["FlowErrorMessage"] = error;
    if (!string.IsNullOrEmpty(run.AppExtensionName))
      message["AppExtensionName"] = run.AppExtensionName;
    Send(message);
  }

  static void Send(JsonObject message) => Engine.Call(FlowUISubscriber, message.ToJsonString());
}

internal class PulsarBaseModel : NativeStruct {
}

internal class PulsarBaseAction : PulsarBaseModel {
  public int type;
  public Map<string> payload = new Map<string>();
}

internal class PulsarSObjectAction : PulsarBaseAction {
  public string sqlQuery = "";
  public string sobjectType = "";
  public List<Map<string>> objectDataList = new List<Map<string>>();

  public PulsarSObjectAction() {
  }

  public PulsarSObjectAction(int t, string query, string objectType, List<Map<string>> dataList) {
    this.type = t;
    this.sqlQuery = query;
    this.sobjectType = objectType;
    this.objectDataList = dataList;
  }

  public PulsarSObjectAction(int t, string query, string objectType) {
    this.type = t;
    this.sqlQuery = query;
    this.sobjectType = objectType;
  }

  public PulsarSObjectAction(int t, string query) {
    this.type = t;
    this.sqlQuery = query;
  }

  public PulsarSObjectAction(int t) {
    this.type = t;
  }
}

internal class PulsarLWCData : NativeStruct {
}

internal class PulsarNotifications : NativeStruct {
}

internal class PulsarState : NativeStruct {
}

internal class PulsarSObjectModule {
  internal static PulsarSObjectModule Instance;

  public Delegate CRUDSObjectsFunc;
}

internal class StateKey : NativeStruct {
}

internal class target_equal : NativeStruct {
}

internal class target_less : NativeStruct {
}

}
