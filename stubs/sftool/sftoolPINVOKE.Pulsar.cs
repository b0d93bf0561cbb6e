// Stand-in: the native sftool engine, entry points: the Pulsar app dispatcher, modules, actions and state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Garnovia.Native;
using H = Garnovia.Native.Handles;

namespace Garnovia {

/// <summary>
/// Entry points of PulsarAppDispatcher, PulsarAppModule, PulsarBaseAction, PulsarBaseModel, PulsarLWC, PulsarLWCData, PulsarNotifications, PulsarSObjectAction, PulsarSObjectModule, PulsarState, StateKey, target_equal, target_less. Objects are looked up through Handles (H).
/// </summary>
public static partial class sftoolPINVOKE {
  // PulsarAppDispatcher
  public static void delete_PulsarAppDispatcher(HandleRef self) => H.Delete(self);
  public static void PulsarAppDispatcher_initializePulsarApp(HandleRef self) { }
  public static void PulsarAppDispatcher_setFlowUISubscriber(HandleRef self, Delegate callback) => PulsarAppDispatcher.FlowUISubscriber = callback;
  public static void PulsarAppDispatcher_setQuickActionUISubscriber(HandleRef self, Delegate callback) => PulsarAppDispatcher.QuickActionUISubscriber = callback;
  public static void PulsarAppDispatcher_FlowRun(HandleRef self, string name, string Id, string title, string appExName, string user, string recordId, string parentId, HandleRef inputMap) => PulsarAppDispatcher.FlowRun(name, Id, title, appExName, user, recordId, parentId, H.Get<Map<string>>(inputMap));
  public static void PulsarAppDispatcher_FlowTerminated(HandleRef self, string flowId) => PulsarAppDispatcher.Terminated(flowId);
  public static void PulsarAppDispatcher_FlowBackAction(HandleRef self, string flowId) => PulsarAppDispatcher.Back(flowId);
  public static void PulsarAppDispatcher_FlowScreenDisplayInProgress(HandleRef self, string flowId) { }
  public static bool PulsarAppDispatcher_ValidateFlowScreenField(HandleRef self, string validationFormula, HandleRef screenData) => false;
  public static void PulsarAppDispatcher_FlowFinished(HandleRef self, string flowId) { }
  public static void PulsarAppDispatcher_FlowCancelAction(HandleRef self, string flowId) => PulsarAppDispatcher.Cancel(flowId);
  public static void PulsarAppDispatcher_FlowScreenFinished(HandleRef self, string flowId, HandleRef screenData) => PulsarAppDispatcher.ScreenFinished(flowId, H.Copy(H.Get<Map<string>>(screenData)));
  public static void PulsarAppDispatcher_QuickActionExecuting(HandleRef self, string actionName) { }
  public static void PulsarAppDispatcher_QuickActionFinished(HandleRef self, string actionName, string resId) { }
  public static void PulsarAppDispatcher_QuickActionFailed(HandleRef self, string actionName) { }
  public static void PulsarAppDispatcher_SObjectCRUDFinished(HandleRef self, string resultList) => PulsarAppDispatcher.CRUDFinished(resultList);
  public static IntPtr new_PulsarAppDispatcher() => H.Own(new PulsarAppDispatcher());

  // PulsarAppModule
  public static void delete_PulsarAppModule(HandleRef self) => H.Delete(self);
  public static string PulsarAppModule_getModuleName(HandleRef self) => "";
  public static IntPtr PulsarAppModule_reducerLogic(HandleRef self, HandleRef state, HandleRef action) => H.Own(new PulsarState());
  public static void PulsarAppModule_subscriberLogic(HandleRef self, HandleRef state) { }

  // PulsarBaseAction
  public static IntPtr PulsarBaseAction_SWIGSmartPtrUpcast(IntPtr cPtr) => cPtr;
  public static void delete_PulsarBaseAction(HandleRef self) => H.Delete(self);
  public static void PulsarBaseAction_type_set(HandleRef self, int value) => H.Self<PulsarBaseAction>(self).type = value;
  public static int PulsarBaseAction_type_get(HandleRef self) => H.Self<PulsarBaseAction>(self).type;
  public static void PulsarBaseAction_payload_set(HandleRef self, HandleRef value) => H.Self<PulsarBaseAction>(self).payload = H.Copy(H.Get<Map<string>>(value));
  public static IntPtr PulsarBaseAction_payload_get(HandleRef self) => H.Ref(H.Self<PulsarBaseAction>(self).payload);
  public static string PulsarBaseAction_module(HandleRef self) => "";
  public static string PulsarBaseAction_description(HandleRef self) => "";

  // PulsarBaseModel
  public static void delete_PulsarBaseModel(HandleRef self) => H.Delete(self);
  public static string PulsarBaseModel_describeType(HandleRef self) => "";
  public static IntPtr new_PulsarBaseModel() => H.Own(new PulsarBaseModel());

  // PulsarLWC
  public static void delete_PulsarLWC(HandleRef self) => H.Delete(self);
  public static string PulsarLWC_lwcCall(string requestDataJson) => "";

  // PulsarLWCData
  public static void delete_PulsarLWCData(HandleRef self) => H.Delete(self);
  public static IntPtr new_PulsarLWCData() => H.Own(new PulsarLWCData());
  public static bool PulsarLWCData_getLWCSyncEnabled(HandleRef self) => false;
  public static bool PulsarLWCData_getLWCAllSyncFlag(HandleRef self) => false;
  public static bool PulsarLWCData_getLWCObjectInfoSyncFlag(HandleRef self) => false;

  // PulsarNotifications
  public static void delete_PulsarNotifications(HandleRef self) => H.Delete(self);
  public static void PulsarNotifications_syncCustomNotifications() { }
  // The inbox: its JSON is kept among the signed-in user's local properties.
  const string NotificationsKey = "PulsarNotifications";

  public static string PulsarNotifications_getNotificationsJSON() {
    string json = "";
    NativeConfigurationSubsystem.Instance?.GetLocal(null, NotificationsKey, out json);
    return json ?? "";
  }

  /// <summary>The listed notifications are read: unread false, and the pending total counts the unread left.</summary>
  public static bool PulsarNotifications_markNotifications(HandleRef notificationIdList) {
    var inbox = System.Text.Json.Nodes.JsonNode.Parse(PulsarNotifications_getNotificationsJSON() is string json && json.Length > 0 ? json : "{}") as System.Text.Json.Nodes.JsonObject;
    var ids = H.Get<List<string>>(notificationIdList) ?? new List<string>();
    if (!(inbox?["notifications"] is System.Text.Json.Nodes.JsonArray notifications))
      return false;
    int unread = 0;
    foreach (var notification in notifications) {
      if (ids.Contains((string)notification?["id"]))
        notification["unread"] = false;
      if ((bool?)notification?["unread"] == true)
        unread++;
    }
    inbox["pendingNotificationTotal"] = unread;
    return PulsarNotifications_setLocalNotificationsJSON(inbox.ToJsonString());
  }

  public static bool PulsarNotifications_setLocalNotificationsJSON(string notificationsJSON) =>
    NativeConfigurationSubsystem.Instance?.SetLocal(null, NotificationsKey, notificationsJSON) == 0;
  public static IntPtr new_PulsarNotifications() => H.Own(new PulsarNotifications());

  // PulsarSObjectAction
  public static IntPtr PulsarSObjectAction_SWIGSmartPtrUpcast(IntPtr cPtr) => cPtr;
  public static void delete_PulsarSObjectAction(HandleRef self) => H.Delete(self);
  public static IntPtr new_PulsarSObjectAction__SWIG_0(int t, string query, string objectType, HandleRef dataList) => H.Own(new PulsarSObjectAction(t, query, objectType, H.Copy(H.Get<List<Map<string>>>(dataList))));
  public static IntPtr new_PulsarSObjectAction__SWIG_1(int t, string query, string objectType) => H.Own(new PulsarSObjectAction(t, query, objectType));
  public static IntPtr new_PulsarSObjectAction__SWIG_2(int t, string query) => H.Own(new PulsarSObjectAction(t, query));
  public static IntPtr new_PulsarSObjectAction__SWIG_3(int t) => H.Own(new PulsarSObjectAction(t));
  public static string PulsarSObjectAction_description(HandleRef self) => "";
  public static string PulsarSObjectAction_module(HandleRef self) => "";
  public static void PulsarSObjectAction_sqlQuery_set(HandleRef self, string value) => H.Self<PulsarSObjectAction>(self).sqlQuery = value;
  public static string PulsarSObjectAction_sqlQuery_get(HandleRef self) => H.Self<PulsarSObjectAction>(self).sqlQuery;
  public static void PulsarSObjectAction_sobjectType_set(HandleRef self, string value) => H.Self<PulsarSObjectAction>(self).sobjectType = value;
  public static string PulsarSObjectAction_sobjectType_get(HandleRef self) => H.Self<PulsarSObjectAction>(self).sobjectType;
  public static void PulsarSObjectAction_objectDataList_set(HandleRef self, HandleRef value) => H.Self<PulsarSObjectAction>(self).objectDataList = H.Copy(H.Get<List<Map<string>>>(value));
  public static IntPtr PulsarSObjectAction_objectDataList_get(HandleRef self) => H.Ref(H.Self<PulsarSObjectAction>(self).objectDataList);

  // PulsarSObjectModule
  public static void delete_PulsarSObjectModule(HandleRef self) => H.Delete(self);
  public static IntPtr PulsarSObjectModule_get_instance() => H.Ref(PulsarSObjectModule.Instance ?? (PulsarSObjectModule.Instance = new PulsarSObjectModule()));
  public static void PulsarSObjectModule_setCRUDSObjectsFunc(HandleRef self, Delegate func) => H.Self<PulsarSObjectModule>(self).CRUDSObjectsFunc = func;

  // PulsarState
  public static void delete_PulsarState(HandleRef self) => H.Delete(self);

  // StateKey
  public static void delete_StateKey(HandleRef self) => H.Delete(self);
  public static IntPtr new_StateKey() => H.Own(new StateKey());

  // target_equal
  public static void delete_target_equal(HandleRef self) => H.Delete(self);
  public static IntPtr new_target_equal() => H.Own(new target_equal());

  // target_less
  public static void delete_target_less(HandleRef self) => H.Delete(self);
  public static IntPtr new_target_less() => H.Own(new target_less());
}

}
