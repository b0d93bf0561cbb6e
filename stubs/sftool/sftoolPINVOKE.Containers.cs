// Stand-in: the native sftool engine, entry points: the SWIG std::vector and std::map wrappers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Garnovia.Native;
using H = Garnovia.Native.Handles;

namespace Garnovia {

/// <summary>
/// Entry points of DictList, FilterFieldList, PulsarStateDict, SObjectDataList, SObjectFieldDataDict, SObjectFieldSchemaListEntries, SObjectFieldSchemaListEntryDict, SObjectPickListEntries, SObjectRelationshipDict, SObjectRelationshipList, StringFilterFieldListDict, StringList, SyncConflictResolvePolicyDict, TranslatedIdList, StringStringDict, StringStringListDict. Objects are looked up through Handles (H).
/// </summary>
public static partial class sftoolPINVOKE {
  // DictList
  public static void delete_DictList(HandleRef self) => H.Delete(self);
  public static IntPtr new_DictList__SWIG_0() => H.Own(new List<Map<string>>());
  public static void DictList_Clear(HandleRef self) => H.Self<List<Map<string>>>(self).Clear();
  public static void DictList_Add(HandleRef self, HandleRef x) => H.Self<List<Map<string>>>(self).Add(H.Copy(H.Get<Map<string>>(x)));
  public static uint DictList_size(HandleRef self) => (uint)H.Self<List<Map<string>>>(self).Count;
  public static IntPtr DictList_getitem(HandleRef self, int index) => H.Ref(Containers.Item(H.Self<List<Map<string>>>(self), index));

  // FilterFieldList
  public static void delete_FilterFieldList(HandleRef self) => H.Delete(self);
  public static IntPtr new_FilterFieldList__SWIG_0() => H.Own(new List<FilterField>());
  public static void FilterFieldList_Add(HandleRef self, HandleRef x) => H.Self<List<FilterField>>(self).Add(H.Copy(H.Get<FilterField>(x)));
  public static uint FilterFieldList_size(HandleRef self) => (uint)H.Self<List<FilterField>>(self).Count;
  public static IntPtr FilterFieldList_getitem(HandleRef self, int index) => H.Ref(Containers.Item(H.Self<List<FilterField>>(self), index));

  // PulsarStateDict
  public static void delete_PulsarStateDict(HandleRef self) => H.Delete(self);
  public static IntPtr new_PulsarStateDict__SWIG_0() => H.Own(new Map<PulsarBaseModel>());
  public static IntPtr new_PulsarStateDict__SWIG_1(HandleRef other) => H.Own(H.Copy(H.Self<Map<PulsarBaseModel>>(other)));
  public static uint PulsarStateDict_size(HandleRef self) => (uint)H.Self<Map<PulsarBaseModel>>(self).Count;
  public static bool PulsarStateDict_empty(HandleRef self) => H.Self<Map<PulsarBaseModel>>(self).Count == 0;
  public static void PulsarStateDict_Clear(HandleRef self) => H.Self<Map<PulsarBaseModel>>(self).Clear();
  public static IntPtr PulsarStateDict_getitemcopy(HandleRef self, string key) => H.Own(H.Copy(Containers.Item(H.Self<Map<PulsarBaseModel>>(self), key)));
  public static IntPtr PulsarStateDict_getitem(HandleRef self, string key) => H.Ref(Containers.Item(H.Self<Map<PulsarBaseModel>>(self), key));
  public static void PulsarStateDict_setitem(HandleRef self, string key, HandleRef x) => H.Self<Map<PulsarBaseModel>>(self)[key] = H.Copy(H.Get<PulsarBaseModel>(x));
  public static bool PulsarStateDict_ContainsKey(HandleRef self, string key) => H.Self<Map<PulsarBaseModel>>(self).ContainsKey(key);
  public static void PulsarStateDict_Add(HandleRef self, string key, HandleRef val) => Containers.Add(H.Self<Map<PulsarBaseModel>>(self), key, H.Copy(H.Get<PulsarBaseModel>(val)));
  public static bool PulsarStateDict_Remove(HandleRef self, string key) => H.Self<Map<PulsarBaseModel>>(self).Remove(key);
  public static IntPtr PulsarStateDict_create_iterator_begin(HandleRef self) => Containers.Begin(H.Self<Map<PulsarBaseModel>>(self));
  public static string PulsarStateDict_get_next_key(HandleRef self, IntPtr swigiterator) => Containers.Next(swigiterator);
  public static void PulsarStateDict_destroy_iterator(HandleRef self, IntPtr swigiterator) => H.Delete(swigiterator);

  // SObjectDataList
  public static void delete_SObjectDataList(HandleRef self) => H.Delete(self);
  public static IntPtr new_SObjectDataList__SWIG_0() => H.Own(new List<SObjectData>());
  public static void SObjectDataList_Clear(HandleRef self) => H.Self<List<SObjectData>>(self).Clear();
  public static void SObjectDataList_Add(HandleRef self, HandleRef x) => H.Self<List<SObjectData>>(self).Add(H.Copy(H.Get<SObjectData>(x)));
  public static uint SObjectDataList_size(HandleRef self) => (uint)H.Self<List<SObjectData>>(self).Count;
  public static IntPtr SObjectDataList_getitem(HandleRef self, int index) => H.Ref(Containers.Item(H.Self<List<SObjectData>>(self), index));

  // SObjectFieldDataDict
  public static void delete_SObjectFieldDataDict(HandleRef self) => H.Delete(self);
  public static IntPtr new_SObjectFieldDataDict__SWIG_0() => H.Own(new Map<SObjectFieldData>());
  public static IntPtr new_SObjectFieldDataDict__SWIG_1(HandleRef other) => H.Own(H.Copy(H.Self<Map<SObjectFieldData>>(other)));
  public static uint SObjectFieldDataDict_size(HandleRef self) => (uint)H.Self<Map<SObjectFieldData>>(self).Count;
  public static bool SObjectFieldDataDict_empty(HandleRef self) => H.Self<Map<SObjectFieldData>>(self).Count == 0;
  public static void SObjectFieldDataDict_Clear(HandleRef self) => H.Self<Map<SObjectFieldData>>(self).Clear();
  public static IntPtr SObjectFieldDataDict_getitemcopy(HandleRef self, string key) => H.Ref(Containers.Item(H.Self<Map<SObjectFieldData>>(self), key));
  public static IntPtr SObjectFieldDataDict_getitem(HandleRef self, string key) => H.Ref(Containers.Item(H.Self<Map<SObjectFieldData>>(self), key));
  public static void SObjectFieldDataDict_setitem(HandleRef self, string key, HandleRef x) => H.Self<Map<SObjectFieldData>>(self)[key] = H.Copy(H.Get<SObjectFieldData>(x));
  public static bool SObjectFieldDataDict_ContainsKey(HandleRef self, string key) => H.Self<Map<SObjectFieldData>>(self).ContainsKey(key);
  public static void SObjectFieldDataDict_Add(HandleRef self, string key, HandleRef val) => Containers.Add(H.Self<Map<SObjectFieldData>>(self), key, H.Copy(H.Get<SObjectFieldData>(val)));
  public static bool SObjectFieldDataDict_Remove(HandleRef self, string key) => H.Self<Map<SObjectFieldData>>(self).Remove(key);
  public static IntPtr SObjectFieldDataDict_create_iterator_begin(HandleRef self) => Containers.Begin(H.Self<Map<SObjectFieldData>>(self));
  public static string SObjectFieldDataDict_get_next_key(HandleRef self, IntPtr swigiterator) => Containers.Next(swigiterator);
  public static void SObjectFieldDataDict_destroy_iterator(HandleRef self, IntPtr swigiterator) => H.Delete(swigiterator);

  // SObjectFieldSchemaListEntries
  public static void delete_SObjectFieldSchemaListEntries(HandleRef self) => H.Delete(self);
  public static IntPtr new_SObjectFieldSchemaListEntries__SWIG_0() => H.Own(new List<SObjectFieldSchemaListEntry>());
  public static uint SObjectFieldSchemaListEntries_size(HandleRef self) => (uint)H.Self<List<SObjectFieldSchemaListEntry>>(self).Count;
  public static IntPtr SObjectFieldSchemaListEntries_getitem(HandleRef self, int index) => H.Ref(Containers.Item(H.Self<List<SObjectFieldSchemaListEntry>>(self), index));

  // SObjectFieldSchemaListEntryDict
  public static void delete_SObjectFieldSchemaListEntryDict(HandleRef self) => H.Delete(self);
  public static IntPtr new_SObjectFieldSchemaListEntryDict__SWIG_0() => H.Own(new Map<SObjectFieldSchemaListEntry>());
  public static IntPtr new_SObjectFieldSchemaListEntryDict__SWIG_1(HandleRef other) => H.Own(H.Copy(H.Self<Map<SObjectFieldSchemaListEntry>>(other)));
  public static uint SObjectFieldSchemaListEntryDict_size(HandleRef self) => (uint)H.Self<Map<SObjectFieldSchemaListEntry>>(self).Count;
  public static bool SObjectFieldSchemaListEntryDict_empty(HandleRef self) => H.Self<Map<SObjectFieldSchemaListEntry>>(self).Count == 0;
  public static void SObjectFieldSchemaListEntryDict_Clear(HandleRef self) => H.Self<Map<SObjectFieldSchemaListEntry>>(self).Clear();
  public static IntPtr SObjectFieldSchemaListEntryDict_getitemcopy(HandleRef self, string key) => H.Ref(Containers.Item(H.Self<Map<SObjectFieldSchemaListEntry>>(self), key));
  public static IntPtr SObjectFieldSchemaListEntryDict_getitem(HandleRef self, string key) => H.Ref(Containers.Item(H.Self<Map<SObjectFieldSchemaListEntry>>(self), key));
  public static void SObjectFieldSchemaListEntryDict_setitem(HandleRef self, string key, HandleRef x) => H.Self<Map<SObjectFieldSchemaListEntry>>(self)[key] = H.Copy(H.Get<SObjectFieldSchemaListEntry>(x));
  public static bool SObjectFieldSchemaListEntryDict_ContainsKey(HandleRef self, string key) => H.Self<Map<SObjectFieldSchemaListEntry>>(self).ContainsKey(key);
  public static void SObjectFieldSchemaListEntryDict_Add(HandleRef self, string key, HandleRef val) => Containers.Add(H.Self<Map<SObjectFieldSchemaListEntry>>(self), key, H.Copy(H.Get<SObjectFieldSchemaListEntry>(val)));
  public static bool SObjectFieldSchemaListEntryDict_Remove(HandleRef self, string key) => H.Self<Map<SObjectFieldSchemaListEntry>>(self).Remove(key);
  public static IntPtr SObjectFieldSchemaListEntryDict_create_iterator_begin(HandleRef self) => Containers.Begin(H.Self<Map<SObjectFieldSchemaListEntry>>(self));
  public static string SObjectFieldSchemaListEntryDict_get_next_key(HandleRef self, IntPtr swigiterator) => Containers.Next(swigiterator);
  public static void SObjectFieldSchemaListEntryDict_destroy_iterator(HandleRef self, IntPtr swigiterator) => H.Delete(swigiterator);

  // SObjectPickListEntries
  public static void delete_SObjectPickListEntries(HandleRef self) => H.Delete(self);
  public static IntPtr new_SObjectPickListEntries__SWIG_0() => H.Own(new List<SObjectPickListEntry>());
  public static uint SObjectPickListEntries_size(HandleRef self) => (uint)H.Self<List<SObjectPickListEntry>>(self).Count;
  public static IntPtr SObjectPickListEntries_getitem(HandleRef self, int index) => H.Ref(Containers.Item(H.Self<List<SObjectPickListEntry>>(self), index));

  // SObjectRelationshipDict
  public static void delete_SObjectRelationshipDict(HandleRef self) => H.Delete(self);

  // SObjectRelationshipList
  public static void delete_SObjectRelationshipList(HandleRef self) => H.Delete(self);

  // StringFilterFieldListDict
  public static void delete_StringFilterFieldListDict(HandleRef self) => H.Delete(self);
  public static IntPtr new_StringFilterFieldListDict__SWIG_0() => H.Own(new Map<List<FilterField>>());
  public static IntPtr new_StringFilterFieldListDict__SWIG_1(HandleRef other) => H.Own(H.Copy(H.Self<Map<List<FilterField>>>(other)));
  public static uint StringFilterFieldListDict_size(HandleRef self) => (uint)H.Self<Map<List<FilterField>>>(self).Count;
  public static bool StringFilterFieldListDict_empty(HandleRef self) => H.Self<Map<List<FilterField>>>(self).Count == 0;
  public static void StringFilterFieldListDict_Clear(HandleRef self) => H.Self<Map<List<FilterField>>>(self).Clear();
  public static IntPtr StringFilterFieldListDict_getitemcopy(HandleRef self, string key) => H.Ref(Containers.Item(H.Self<Map<List<FilterField>>>(self), key));
  public static IntPtr StringFilterFieldListDict_getitem(HandleRef self, string key) => H.Ref(Containers.Item(H.Self<Map<List<FilterField>>>(self), key));
  public static void StringFilterFieldListDict_setitem(HandleRef self, string key, HandleRef x) => H.Self<Map<List<FilterField>>>(self)[key] = H.Copy(H.Get<List<FilterField>>(x));
  public static bool StringFilterFieldListDict_ContainsKey(HandleRef self, string key) => H.Self<Map<List<FilterField>>>(self).ContainsKey(key);
  public static void StringFilterFieldListDict_Add(HandleRef self, string key, HandleRef val) => Containers.Add(H.Self<Map<List<FilterField>>>(self), key, H.Copy(H.Get<List<FilterField>>(val)));
  public static bool StringFilterFieldListDict_Remove(HandleRef self, string key) => H.Self<Map<List<FilterField>>>(self).Remove(key);
  public static IntPtr StringFilterFieldListDict_create_iterator_begin(HandleRef self) => Containers.Begin(H.Self<Map<List<FilterField>>>(self));
  public static string StringFilterFieldListDict_get_next_key(HandleRef self, IntPtr swigiterator) => Containers.Next(swigiterator);
  public static void StringFilterFieldListDict_destroy_iterator(HandleRef self, IntPtr swigiterator) => H.Delete(swigiterator);

  // StringList
  public static void delete_StringList(HandleRef self) => H.Delete(self);
  public static IntPtr new_StringList__SWIG_0() => H.Own(new List<string>());
  public static void StringList_Clear(HandleRef self) => H.Self<List<string>>(self).Clear();
  public static void StringList_Add(HandleRef self, string x) => H.Self<List<string>>(self).Add(x);
  public static uint StringList_size(HandleRef self) => (uint)H.Self<List<string>>(self).Count;
  public static string StringList_getitemcopy(HandleRef self, int index) => Containers.Item(H.Self<List<string>>(self), index);
  public static string StringList_getitem(HandleRef self, int index) => Containers.Item(H.Self<List<string>>(self), index);
  public static void StringList_setitem(HandleRef self, int index, string val) => Containers.SetItem(H.Self<List<string>>(self), index, val);
  public static void StringList_Insert(HandleRef self, int index, string x) => Containers.Insert(H.Self<List<string>>(self), index, x);
  public static void StringList_RemoveAt(HandleRef self, int index) => Containers.RemoveAt(H.Self<List<string>>(self), index);
  public static bool StringList_Contains(HandleRef self, string value) => H.Self<List<string>>(self).Contains(value);
  public static int StringList_IndexOf(HandleRef self, string value) => H.Self<List<string>>(self).IndexOf(value);
  public static bool StringList_Remove(HandleRef self, string value) => H.Self<List<string>>(self).Remove(value);

  // SyncConflictResolvePolicyDict
  public static void delete_SyncConflictResolvePolicyDict(HandleRef self) => H.Delete(self);
  public static IntPtr new_SyncConflictResolvePolicyDict__SWIG_0() => H.Own(new Map<int>());
  public static IntPtr new_SyncConflictResolvePolicyDict__SWIG_1(HandleRef other) => H.Own(H.Copy(H.Self<Map<int>>(other)));
  public static uint SyncConflictResolvePolicyDict_size(HandleRef self) => (uint)H.Self<Map<int>>(self).Count;
  public static bool SyncConflictResolvePolicyDict_empty(HandleRef self) => H.Self<Map<int>>(self).Count == 0;
  public static void SyncConflictResolvePolicyDict_Clear(HandleRef self) => H.Self<Map<int>>(self).Clear();
  public static int SyncConflictResolvePolicyDict_getitemcopy(HandleRef self, string key) => Containers.Item(H.Self<Map<int>>(self), key);
  public static int SyncConflictResolvePolicyDict_getitem(HandleRef self, string key) => Containers.Item(H.Self<Map<int>>(self), key);
  public static void SyncConflictResolvePolicyDict_setitem(HandleRef self, string key, int x) => H.Self<Map<int>>(self)[key] = x;
  public static bool SyncConflictResolvePolicyDict_ContainsKey(HandleRef self, string key) => H.Self<Map<int>>(self).ContainsKey(key);
  public static void SyncConflictResolvePolicyDict_Add(HandleRef self, string key, int val) => Containers.Add(H.Self<Map<int>>(self), key, val);
  public static bool SyncConflictResolvePolicyDict_Remove(HandleRef self, string key) => H.Self<Map<int>>(self).Remove(key);
  public static IntPtr SyncConflictResolvePolicyDict_create_iterator_begin(HandleRef self) => Containers.Begin(H.Self<Map<int>>(self));
  public static string SyncConflictResolvePolicyDict_get_next_key(HandleRef self, IntPtr swigiterator) => Containers.Next(swigiterator);
  public static void SyncConflictResolvePolicyDict_destroy_iterator(HandleRef self, IntPtr swigiterator) => H.Delete(swigiterator);

  // TranslatedIdList
  public static void delete_TranslatedIdList(HandleRef self) => H.Delete(self);

  // StringStringDict
  public static void delete_StringStringDict(HandleRef self) => H.Delete(self);
  public static IntPtr new_StringStringDict__SWIG_0() => H.Own(new Map<string>());
  public static IntPtr new_StringStringDict__SWIG_1(HandleRef other) => H.Own(H.Copy(H.Self<Map<string>>(other)));
  public static uint StringStringDict_size(HandleRef self) => (uint)H.Self<Map<string>>(self).Count;
  public static bool StringStringDict_empty(HandleRef self) => H.Self<Map<string>>(self).Count == 0;
  public static void StringStringDict_Clear(HandleRef self) => H.Self<Map<string>>(self).Clear();
  public static string StringStringDict_getitemcopy(HandleRef self, string key) => Containers.Item(H.Self<Map<string>>(self), key);
  public static string StringStringDict_getitem(HandleRef self, string key) => Containers.Item(H.Self<Map<string>>(self), key);
  public static void StringStringDict_setitem(HandleRef self, string key, string x) => H.Self<Map<string>>(self)[key] = x;
  public static bool StringStringDict_ContainsKey(HandleRef self, string key) => H.Self<Map<string>>(self).ContainsKey(key);
  public static void StringStringDict_Add(HandleRef self, string key, string val) => Containers.Add(H.Self<Map<string>>(self), key, val);
  public static bool StringStringDict_Remove(HandleRef self, string key) => H.Self<Map<string>>(self).Remove(key);
  public static IntPtr StringStringDict_create_iterator_begin(HandleRef self) => Containers.Begin(H.Self<Map<string>>(self));
  public static string StringStringDict_get_next_key(HandleRef self, IntPtr swigiterator) => Containers.Next(swigiterator);
  public static void StringStringDict_destroy_iterator(HandleRef self, IntPtr swigiterator) => H.Delete(swigiterator);

  // StringStringListDict
  public static void delete_StringStringListDict(HandleRef self) => H.Delete(self);
  public static IntPtr new_StringStringListDict__SWIG_0() => H.Own(new Map<List<string>>());
  public static IntPtr new_StringStringListDict__SWIG_1(HandleRef other) => H.Own(H.Copy(H.Self<Map<List<string>>>(other)));
  public static uint StringStringListDict_size(HandleRef self) => (uint)H.Self<Map<List<string>>>(self).Count;
  public static bool StringStringListDict_empty(HandleRef self) => H.Self<Map<List<string>>>(self).Count == 0;
  public static void StringStringListDict_Clear(HandleRef self) => H.Self<Map<List<string>>>(self).Clear();
  public static IntPtr StringStringListDict_getitemcopy(HandleRef self, string key) => H.Own(H.Copy(Containers.Item(H.Self<Map<List<string>>>(self), key)));
  public static IntPtr StringStringListDict_getitem(HandleRef self, string key) => H.Ref(Containers.Item(H.Self<Map<List<string>>>(self), key));
  public static void StringStringListDict_setitem(HandleRef self, string key, HandleRef x) => H.Self<Map<List<string>>>(self)[key] = H.Copy(H.Get<List<string>>(x));
  public static bool StringStringListDict_ContainsKey(HandleRef self, string key) => H.Self<Map<List<string>>>(self).ContainsKey(key);
  public static void StringStringListDict_Add(HandleRef self, string key, HandleRef val) => Containers.Add(H.Self<Map<List<string>>>(self), key, H.Copy(H.Get<List<string>>(val)));
  public static bool StringStringListDict_Remove(HandleRef self, string key) => H.Self<Map<List<string>>>(self).Remove(key);
  public static IntPtr StringStringListDict_create_iterator_begin(HandleRef self) => Containers.Begin(H.Self<Map<List<string>>>(self));
  public static string StringStringListDict_get_next_key(HandleRef self, IntPtr swigiterator) => Containers.Next(swigiterator);
  public static void StringStringListDict_destroy_iterator(HandleRef self, IntPtr swigiterator) => H.Delete(swigiterator);
}

}
