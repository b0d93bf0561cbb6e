// Stand-in: the native sftool engine, entry points: the windowed result cursor for lists (NativeResultsController).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Garnovia.Native;
using H = Garnovia.Native.Handles;

namespace Garnovia {

/// <summary>
/// Entry points of NativeResultsController. Objects are looked up through Handles (H).
/// </summary>
public static partial class sftoolPINVOKE {
  // NativeResultsController
  public static void delete_NativeResultsController(HandleRef self) => H.Delete(self);
  public static IntPtr new_NativeResultsController(HandleRef sfsub) => H.Own(new NativeResultsController(H.Get<NativeSalesforceSubsystem>(sfsub)));
  public static void NativeResultsController_reset(HandleRef self) { NativeResultsController rc = H.Self<NativeResultsController>(self); NativeResultsController blank = new NativeResultsController(rc.sfsub); blank.CopyClausesTo(rc); rc.ClearCache(); }
  public static void NativeResultsController_memoryWarning(HandleRef self) => H.Self<NativeResultsController>(self).ClearCache();
  public static void NativeResultsController_clearCache(HandleRef self) => H.Self<NativeResultsController>(self).ClearCache();
  public static bool NativeResultsController_isReady(HandleRef self) => H.Self<NativeResultsController>(self).IsReady;
  public static void NativeResultsController_shallowBackupTo(HandleRef self, HandleRef rhs) => H.Self<NativeResultsController>(self).CopyClausesTo(H.Self<NativeResultsController>(rhs));
  public static void NativeResultsController_restoreAndTakeFrom(HandleRef self, HandleRef rhs) => H.Self<NativeResultsController>(self).TakeFrom(H.Self<NativeResultsController>(rhs));
  public static void NativeResultsController_selectClause_set(HandleRef self, string value) => H.Self<NativeResultsController>(self).selectClause = value;
  public static string NativeResultsController_selectClause_get(HandleRef self) => H.Self<NativeResultsController>(self).selectClause;
  public static void NativeResultsController_setSelectClause(HandleRef self, string selectClause) => Requery(self).selectClause = selectClause;
  public static void NativeResultsController_fromClause_set(HandleRef self, string value) => H.Self<NativeResultsController>(self).fromClause = value;
  public static string NativeResultsController_fromClause_get(HandleRef self) => H.Self<NativeResultsController>(self).fromClause;
  public static void NativeResultsController_setFromClause(HandleRef self, string fromClause) => Requery(self).fromClause = fromClause;
  public static void NativeResultsController_whereClause_set(HandleRef self, string value) => H.Self<NativeResultsController>(self).whereClause = value;
  public static string NativeResultsController_whereClause_get(HandleRef self) => H.Self<NativeResultsController>(self).whereClause;
  public static void NativeResultsController_setWhereClause(HandleRef self, string whereClause) => Requery(self).whereClause = whereClause;
  public static void NativeResultsController_likeClause_set(HandleRef self, string value) => H.Self<NativeResultsController>(self).likeClause = value;
  public static string NativeResultsController_likeClause_get(HandleRef self) => H.Self<NativeResultsController>(self).likeClause;
  public static void NativeResultsController_setLikeClause(HandleRef self, string likeClause) => Requery(self).likeClause = likeClause;
  public static void NativeResultsController_orderByClause_set(HandleRef self, string value) => H.Self<NativeResultsController>(self).orderByClause = value;
  public static string NativeResultsController_orderByClause_get(HandleRef self) => H.Self<NativeResultsController>(self).orderByClause;
  public static void NativeResultsController_setOrderByClause(HandleRef self, string value) => Requery(self).orderByClause = value;
  public static void NativeResultsController_unionSelectClause_set(HandleRef self, string value) => H.Self<NativeResultsController>(self).unionSelectClause = value;
  public static string NativeResultsController_unionSelectClause_get(HandleRef self) => H.Self<NativeResultsController>(self).unionSelectClause;
  public static void NativeResultsController_setUnionSelectClause(HandleRef self, string unionSelectClause) => H.Self<NativeResultsController>(self).unionSelectClause = unionSelectClause;
  public static void NativeResultsController_unionFromClause_set(HandleRef self, string value) => H.Self<NativeResultsController>(self).unionFromClause = value;
  public static string NativeResultsController_unionFromClause_get(HandleRef self) => H.Self<NativeResultsController>(self).unionFromClause;
  public static void NativeResultsController_setUnionFromClause(HandleRef self, string unionFromClause) => H.Self<NativeResultsController>(self).unionFromClause = unionFromClause;
  public static void NativeResultsController_unionWhereClause_set(HandleRef self, string value) => H.Self<NativeResultsController>(self).unionWhereClause = value;
  public static string NativeResultsController_unionWhereClause_get(HandleRef self) => H.Self<NativeResultsController>(self).unionWhereClause;
  public static void NativeResultsController_setUnionWhereClause(HandleRef self, string unionWhereClause) => H.Self<NativeResultsController>(self).unionWhereClause = unionWhereClause;
  public static void NativeResultsController_unionLikeClause_set(HandleRef self, string value) => H.Self<NativeResultsController>(self).unionLikeClause = value;
  public static string NativeResultsController_unionLikeClause_get(HandleRef self) => H.Self<NativeResultsController>(self).unionLikeClause;
  public static void NativeResultsController_setUnionLikeClause(HandleRef self, string unionLikeClause) => H.Self<NativeResultsController>(self).unionLikeClause = unionLikeClause;
  public static void NativeResultsController_unionDistinctFlag_set(HandleRef self, bool value) => H.Self<NativeResultsController>(self).unionDistinctFlag = value;
  public static bool NativeResultsController_unionDistinctFlag_get(HandleRef self) => H.Self<NativeResultsController>(self).unionDistinctFlag;
  public static void NativeResultsController_setUnionDistinctFlag(HandleRef self, bool unionDistinctFlag) => H.Self<NativeResultsController>(self).unionDistinctFlag = unionDistinctFlag;
  public static void NativeResultsController_distinctFlag_set(HandleRef self, bool value) => H.Self<NativeResultsController>(self).distinctFlag = value;
  public static bool NativeResultsController_distinctFlag_get(HandleRef self) => H.Self<NativeResultsController>(self).distinctFlag;
  public static void NativeResultsController_setDistinctFlag(HandleRef self, bool distinctFlag) => H.Self<NativeResultsController>(self).distinctFlag = distinctFlag;
  public static void NativeResultsController_typing_set(HandleRef self, bool value) => H.Self<NativeResultsController>(self).typing = value;
  public static bool NativeResultsController_typing_get(HandleRef self) => H.Self<NativeResultsController>(self).typing;
  public static void NativeResultsController_setTyping(HandleRef self, bool typing) => H.Self<NativeResultsController>(self).typing = typing;
  public static void NativeResultsController_setPreRows(HandleRef self, HandleRef rows) => H.Self<NativeResultsController>(self).preRows = H.Copy(H.Get<List<Map<string>>>(rows) ?? new List<Map<string>>());
  public static void NativeResultsController_windowSize_set(HandleRef self, uint value) => H.Self<NativeResultsController>(self).windowSize = value;
  public static uint NativeResultsController_windowSize_get(HandleRef self) => H.Self<NativeResultsController>(self).windowSize;
  public static uint NativeResultsController_cacheCount(HandleRef self) => H.Self<NativeResultsController>(self).CacheCount();
  public static uint NativeResultsController_numberOfRows(HandleRef self) => H.Self<NativeResultsController>(self).CacheCount();
  public static void NativeResultsController_updateData(HandleRef self, int currentRow) => H.Self<NativeResultsController>(self).Refresh(true);
  public static IntPtr NativeResultsController_getItemsAt(HandleRef self, int currentRow, int windowsize) => H.Own(H.Self<NativeResultsController>(self).ItemsAt(currentRow, windowsize));
  public static IntPtr NativeResultsController_cache(HandleRef self) { NativeResultsController rc = H.Self<NativeResultsController>(self); rc.Refresh(false); return H.Ref(rc.cache); }
  // A clause set through a setter drops the rows, so the next read runs the query again.
  static NativeResultsController Requery(HandleRef self) { NativeResultsController rc = H.Self<NativeResultsController>(self); rc.ClearCache(); return rc; }
}

}
