// Stand-in: the native sftool engine, the objects behind the Pulsar app dispatcher, modules, actions and state.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Garnovia.Native {

internal class PulsarAppDispatcher {
  public Delegate FlowUISubscriber;
  public Delegate QuickActionUISubscriber;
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
