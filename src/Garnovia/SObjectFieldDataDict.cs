/*
 * Wraps a native string-keyed map of SObjectFieldData and exposes it through the .NET IDictionary
 * interface. Lookups, inserts and removals are single native calls; Keys instead walks a native
 * iterator to build a managed list, and Values, CopyTo and the enumerator all build on that list,
 * fetching each value again by key. Reading through the indexer returns a wrapper that owns its
 * native object, while getitem returns an unowned wrapper into the map. Every call rethrows any
 * exception the native side left pending.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace Garnovia
{

/// <summary>
/// SWIG std::map&lt;std::string, SObjectFieldData&gt;: the fields of one record by name. Values
/// are references into the native map.
/// </summary>
public class SObjectFieldDataDict : global::System.IDisposable, global::System.Collections.Generic.IDictionary<string, SObjectFieldData>
{
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal SObjectFieldDataDict(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(SObjectFieldDataDict obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectFieldDataDict() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
  Action action = () => {
    if (swigCPtr.Handle != global::System.IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_SObjectFieldDataDict(swigCPtr);
      }
      swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
    }
    global::System.GC.SuppressFinalize(this);
  };
  // On an explicit call the release runs under lock(this); the finalizer clears _dispose_lock
  // first and runs it unlocked.
  if(_dispose_lock){lock(this){ action(); }} else {action();}
  }

  /// <summary>
  /// Get returns an owned wrapper from getitemcopy, which its Dispose frees; set writes through
  /// setitem, which passes the value's native pointer, or a zero pointer for null.
  /// </summary>
  public SObjectFieldData this[string key] {
    get {
      return getitemcopy(key);
    }
    set {
      setitem(key, value);
    }
  }

  /// <summary>
  /// Costs two native lookups, ContainsKey then the indexer; a missing key yields false with value
  /// null.
  /// </summary>
  public bool TryGetValue(string key, out SObjectFieldData value) {
    if (this.ContainsKey(key)) {
      value = this[key];
      return true;
    }
    value = null;
    return false;
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  /// <summary>
  /// Always false: Add, Remove, Clear and the indexer setter all write to the native map.
  /// </summary>
  public bool IsReadOnly {
    get {
      return false;
    }
  }

  public ICollection<string> Keys {
    get {
      ICollection<string> keys = new List<string>();
      // Count is read once and that many keys are pulled; an empty map returns an empty list
      // without creating a native iterator.
      int size = Count;
      if (size > 0) {
        // The iterator starts at the map's beginning and is released by destroy_iterator, which
        // runs only after all keys are read.
        global::System.IntPtr iter = this.create_iterator_begin();
        for (int i = 0; i < size; i++) {
          keys.Add(this.get_next_key(iter));
        }
        this.destroy_iterator(iter);
      }
      return keys;
    }
  }

  public ICollection<SObjectFieldData> Values {
    get {
      ICollection<SObjectFieldData> vals = new List<SObjectFieldData>();
      // Enumerates this dictionary, so each value is fetched by key through the indexer and is an
      // owned wrapper.
      foreach (KeyValuePair<string, SObjectFieldData> pair in this) {
        vals.Add(pair.Value);
      }
      return vals;
    }
  }

  public void Add(KeyValuePair<string, SObjectFieldData> item) {
    Add(item.Key, item.Value);
  }

  public bool Remove(KeyValuePair<string, SObjectFieldData> item) {
    if (Contains(item)) {
      return Remove(item.Key);
    } else {
      return false;
    }
  }

  public bool Contains(KeyValuePair<string, SObjectFieldData> item) {
    if (this[item.Key] == item.Value) {
      return true;
    } else {
      return false;
    }
  }

  public void CopyTo(KeyValuePair<string, SObjectFieldData>[] array) {
    CopyTo(array, 0);
  }

  public void CopyTo(KeyValuePair<string, SObjectFieldData>[] array, int arrayIndex) {
    if (array == null) {
      throw new ArgumentNullException("array");
    }
    if (arrayIndex < 0) {
      throw new ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
    }
    if (array.Rank > 1) {
      throw new ArgumentException("Multi dimensional array.", "array");
    }
    // Example: an array of length 5, arrayIndex 3 and 3 entries gives 6 > 5, so this throws before
    // anything is written.
    if (arrayIndex+this.Count > array.Length) {
      throw new ArgumentException("Number of elements to copy is too large.");
    }

    // Keys is snapshotted first, then each value is read again by key, so CopyTo makes one native
    // call per entry after the key walk.
    IList<string> keyList = new List<string>(this.Keys);
    for (int i = 0; i < keyList.Count; i++) {
      string k = keyList[i];
      array.SetValue(new KeyValuePair<string, SObjectFieldData>(k, this[k]), arrayIndex+i);
    }
  }

  global::System.Collections.Generic.IEnumerator<KeyValuePair<string, SObjectFieldData>> global::System.Collections.Generic.IEnumerable<KeyValuePair<string, SObjectFieldData>>.GetEnumerator() {
    return new SObjectFieldDataDictEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new SObjectFieldDataDictEnumerator(this);
  }

  public SObjectFieldDataDictEnumerator GetEnumerator() {
    return new SObjectFieldDataDictEnumerator(this);
  }

  /// <summary>
  /// Iterates over a key list captured at construction, looking up each value by key as it goes;
  /// only the entry count is checked to notice changes.
  /// </summary>
  public sealed class SObjectFieldDataDictEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<KeyValuePair<string, SObjectFieldData>>, global::System.IDisposable {
    private SObjectFieldDataDict collectionRef;
    private IList<string> keyCollection;
    private int currentIndex;
    private object currentObject;
    private int currentSize;

    public SObjectFieldDataDictEnumerator(SObjectFieldDataDict collection) {
      collectionRef = collection;
      // Taking Keys walks the whole native map once, so construction costs one pass before the
      // first MoveNext.
      keyCollection = new List<string>(collection.Keys);
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    public KeyValuePair<string, SObjectFieldData> Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new System.InvalidOperationException("Collection modified.");
        return (KeyValuePair<string, SObjectFieldData>)currentObject;
      }
    }

    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // Example: a map with keys a and b gives keys[0] then keys[1]; if an entry is removed
      // mid-walk, Count drops from 2 to 1 and the next call returns false.
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        string k = keyCollection[currentIndex];
        // Looked up by key rather than by position, so the value is an owned wrapper obtained
        // through getitemcopy for key k.
        currentObject = new KeyValuePair<string, SObjectFieldData>(k, collectionRef[k]);
      } else {
        currentObject = null;
      }
      return moveOkay;
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      if (collectionRef.Count != currentSize) {
        throw new System.InvalidOperationException("Collection modified.");
      }
    }

    public void Dispose() {
        currentIndex = -1;
        currentObject = null;
    }
  }

  public SObjectFieldDataDict() : this(sftoolPINVOKE.new_SObjectFieldDataDict__SWIG_0(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a new native map from other's handle and owns it; a null other passes a zero pointer.
  /// </summary>
  public SObjectFieldDataDict(SObjectFieldDataDict other) : this(sftoolPINVOKE.new_SObjectFieldDataDict__SWIG_1(SObjectFieldDataDict.getCPtr(other)), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = sftoolPINVOKE.SObjectFieldDataDict_size(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike Count, asks the native map directly and returns a bool without the uint-to-int cast.
  /// </summary>
  public bool empty() {
    bool ret = sftoolPINVOKE.SObjectFieldDataDict_empty(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Clear() {
    sftoolPINVOKE.SObjectFieldDataDict_Clear(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  private SObjectFieldData getitemcopy(string key) {
    global::System.IntPtr cPtr = sftoolPINVOKE.SObjectFieldDataDict_getitemcopy(swigCPtr, key);
    // Ownership true: this wrapper's Dispose or finalizer deletes the returned native object.
    SObjectFieldData ret = (cPtr == global::System.IntPtr.Zero) ? null : new SObjectFieldData(cPtr, true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectFieldData getitem(string key) {
    global::System.IntPtr cPtr = sftoolPINVOKE.SObjectFieldDataDict_getitem(swigCPtr, key);
    // Ownership false: the wrapper points at the entry held in the map, and disposing it leaves
    // the entry alone.
    SObjectFieldData ret = (cPtr == global::System.IntPtr.Zero) ? null : new SObjectFieldData(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(string key, SObjectFieldData x) {
    sftoolPINVOKE.SObjectFieldDataDict_setitem(swigCPtr, key, SObjectFieldData.getCPtr(x));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool ContainsKey(string key) {
    bool ret = sftoolPINVOKE.SObjectFieldDataDict_ContainsKey(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes the key and the value's native pointer; a null value passes a zero pointer.
  /// </summary>
  public void Add(string key, SObjectFieldData val) {
    sftoolPINVOKE.SObjectFieldDataDict_Add(swigCPtr, key, SObjectFieldData.getCPtr(val));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool Remove(string key) {
    bool ret = sftoolPINVOKE.SObjectFieldDataDict_Remove(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Opens a native iterator that Keys must pass to destroy_iterator when done.
  /// </summary>
  private global::System.IntPtr create_iterator_begin() {
    global::System.IntPtr ret = sftoolPINVOKE.SObjectFieldDataDict_create_iterator_begin(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Keys calls this exactly Count times with one iterator, reading one key per call.
  /// </summary>
  private string get_next_key(global::System.IntPtr swigiterator) {
    string ret = sftoolPINVOKE.SObjectFieldDataDict_get_next_key(swigCPtr, swigiterator);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void destroy_iterator(global::System.IntPtr swigiterator) {
    sftoolPINVOKE.SObjectFieldDataDict_destroy_iterator(swigCPtr, swigiterator);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
