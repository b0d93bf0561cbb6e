// Stand-in: the native sftool engine, the objects behind the windowed result cursor for lists (NativeResultsController).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Garnovia.Native {

internal class NativeResultsController {
  public string selectClause = "";
  public string fromClause = "";
  public string whereClause = "";
  public string likeClause = "";
  public string orderByClause = "";
  public string unionSelectClause = "";
  public string unionFromClause = "";
  public string unionWhereClause = "";
  public string unionLikeClause = "";
  public bool unionDistinctFlag;
  public bool distinctFlag;
  public bool typing;
  public uint windowSize;
  public List<Map<string>> cache = new List<Map<string>>();
  public NativeSalesforceSubsystem sfsub;

  public NativeResultsController() {
  }

  public NativeResultsController(NativeSalesforceSubsystem sfsub) {
    this.sfsub = sfsub;
  }
}

}
