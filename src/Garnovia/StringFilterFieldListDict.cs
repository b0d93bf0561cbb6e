/*
 * Adapts a native string-keyed map of filter field lists to the IDictionary interface. Lookups,
 * inserts and removals each go straight to native code, and each call rethrows any error the
 * native side left pending. Key listing walks a native iterator exactly Count times and then
 * destroys it. Enumeration snapshots those keys once, then looks up each value by key as it goes.
 * Value wrappers never own native memory, so only this dictionary's own disposal frees anything.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace Garnovia
{

/// <summary>
/// SWIG std::map&lt;std::string, FilterFieldList&gt;: filter fields by object type. Values are
/// references into the native map.
/// </summary>
public class StringFilterFieldListDict : global::System.IDisposable, global::System.Collections.Generic.IDictionary<string, FilterFieldList>
{
  /// <summary>
  /// Native map handle, replaced by a zero handle after disposal.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True for maps created through the public constructors. It is cleared before the delete, so the
  /// native map is freed once.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// The finalizer turns this off so its Dispose call skips the lock on this object.
  /// </summary>
  private bool _dispose_lock = true;

  internal StringFilterFieldListDict(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(StringFilterFieldListDict obj) {
    // A null dictionary becomes a zero handle; the copy constructor relies on this to pass null
    // through.
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~StringFilterFieldListDict() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Frees the native map only when owned, then zeroes the handle and suppresses finalization.
  /// </summary>
  public virtual void Dispose() {
  Action action = () => {
    if (swigCPtr.Handle != global::System.IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_StringFilterFieldListDict(swigCPtr);
      }
      swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
    }
    global::System.GC.SuppressFinalize(this);
  };
  if(_dispose_lock){lock(this){ action(); }} else {action();}
  }

  public FilterFieldList this[string key] {
    get {
      // The getter goes through getitemcopy, while the setter stores through setitem.
      return getitemcopy(key);
    }
    set {
      setitem(key, value);
    }
  }

  /// <summary>
  /// Makes two native lookups when the key exists: ContainsKey, then the indexer. A missing key
  /// yields null and false without touching the indexer.
  /// </summary>
  public bool TryGetValue(string key, out FilterFieldList value) {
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

  public bool IsReadOnly {
    get {
      // Always false, since every mutating member is backed by a native call.
      return false;
    }
  }

  public ICollection<string> Keys {
    get {
      // Builds a new list on each read, so later changes to the map do not affect a list already
      // returned.
      ICollection<string> keys = new List<string>();
      int size = Count;
      // An empty map creates no native iterator at all.
      if (size > 0) {
        global::System.IntPtr iter = this.create_iterator_begin();
        // Calls get_next_key exactly Count times. For example, a map of 3 keys yields 3 keys in
        // native iteration order.
        for (int i = 0; i < size; i++) {
          keys.Add(this.get_next_key(iter));
        }
        // Releases the native iterator once all keys have been read.
        this.destroy_iterator(iter);
      }
      return keys;
    }
  }

  public ICollection<FilterFieldList> Values {
    get {
      ICollection<FilterFieldList> vals = new List<FilterFieldList>();
      // Goes through the enumerator, which costs one Keys walk plus one native lookup per key.
      foreach (KeyValuePair<string, FilterFieldList> pair in this) {
        vals.Add(pair.Value);
      }
      return vals;
    }
  }

  public void Add(KeyValuePair<string, FilterFieldList> item) {
    Add(item.Key, item.Value);
  }

  public bool Remove(KeyValuePair<string, FilterFieldList> item) {
    // Removes the key only when Contains reports that its current value matches the pair's value.
    if (Contains(item)) {
      return Remove(item.Key);
    } else {
      return false;
    }
  }

  public bool Contains(KeyValuePair<string, FilterFieldList> item) {
    // Compares the looked-up value with the pair's value using FilterFieldList's == operator.
    if (this[item.Key] == item.Value) {
      return true;
    } else {
      return false;
    }
  }

  public void CopyTo(KeyValuePair<string, FilterFieldList>[] array) {
    CopyTo(array, 0);
  }

  public void CopyTo(KeyValuePair<string, FilterFieldList>[] array, int arrayIndex) {
    if (array == null) {
      throw new ArgumentNullException("array");
    }
    if (arrayIndex < 0) {
      throw new ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
    }
    if (array.Rank > 1) {
      throw new ArgumentException("Multi dimensional array.", "array");
    }
    // Rejects arrays that are too small. For example, Count 3 with arrayIndex 2 needs at least 5
    // slots, so an array of length 4 throws.
    if (arrayIndex+this.Count > array.Length) {
      throw new ArgumentException("Number of elements to copy is too large.");
    }

    // Snapshots the keys first, then fills pairs in that order, doing one native lookup per key.
    IList<string> keyList = new List<string>(this.Keys);
    for (int i = 0; i < keyList.Count; i++) {
      string k = keyList[i];
      array.SetValue(new KeyValuePair<string, FilterFieldList>(k, this[k]), arrayIndex+i);
    }
  }

  global::System.Collections.Generic.IEnumerator<KeyValuePair<string, FilterFieldList>> global::System.Collections.Generic.IEnumerable<KeyValuePair<string, FilterFieldList>>.GetEnumerator() {
    return new StringFilterFieldListDictEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new StringFilterFieldListDictEnumerator(this);
  }

  public StringFilterFieldListDictEnumerator GetEnumerator() {
    return new StringFilterFieldListDictEnumerator(this);
  }

  public sealed class StringFilterFieldListDictEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<KeyValuePair<string, FilterFieldList>>, global::System.IDisposable {
    private StringFilterFieldListDict collectionRef;
    private IList<string> keyCollection;
    private int currentIndex;
    private object currentObject;
    private int currentSize;

    public StringFilterFieldListDictEnumerator(StringFilterFieldListDict collection) {
      collectionRef = collection;
      // Takes a snapshot of the keys now; later steps index into this list rather than walking a
      // native iterator.
      keyCollection = new List<string>(collection.Keys);
      currentIndex = -1;
      currentObject = null;
      // The size recorded here is what every MoveNext must still see.
      currentSize = collectionRef.Count;
    }

    public KeyValuePair<string, FilterFieldList> Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new System.InvalidOperationException("Collection modified.");
        return (KeyValuePair<string, FilterFieldList>)currentObject;
      }
    }

    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // Stops when the keys run out or the live count no longer matches the recorded one. With 2
      // keys, the third call returns false.
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        string k = keyCollection[currentIndex];
        // Looks up the value afresh for each key, so a value replaced under the same key is seen.
        currentObject = new KeyValuePair<string, FilterFieldList>(k, collectionRef[k]);
      } else {
        currentObject = null;
      }
      return moveOkay;
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      // Rewinds even when it then throws for a changed count.
      if (collectionRef.Count != currentSize) {
        throw new System.InvalidOperationException("Collection modified.");
      }
    }

    public void Dispose() {
        // Only resets position; it holds no native resource of its own.
        currentIndex = -1;
        currentObject = null;
    }
  }

  /// <summary>
  /// Creates a new, empty native map owned by this wrapper.
  /// </summary>
  public StringFilterFieldListDict() : this(sftoolPINVOKE.new_StringFilterFieldListDict__SWIG_0(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a new native map from the other dictionary's handle and owns the result; a null
  /// argument is passed as a zero handle.
  /// </summary>
  public StringFilterFieldListDict(StringFilterFieldListDict other) : this(sftoolPINVOKE.new_StringFilterFieldListDict__SWIG_1(StringFilterFieldListDict.getCPtr(other)), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = sftoolPINVOKE.StringFilterFieldListDict_size(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool empty() {
    bool ret = sftoolPINVOKE.StringFilterFieldListDict_empty(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Clear() {
    // Empties the native map; wrappers for values obtained earlier own nothing.
    sftoolPINVOKE.StringFilterFieldListDict_Clear(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  private FilterFieldList getitemcopy(string key) {
    global::System.IntPtr cPtr = sftoolPINVOKE.StringFilterFieldListDict_getitemcopy(swigCPtr, key);
    // A zero pointer gives null; any other pointer is wrapped without ownership.
    FilterFieldList ret = (cPtr == global::System.IntPtr.Zero) ? null : new FilterFieldList(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public FilterFieldList getitem(string key) {
    global::System.IntPtr cPtr = sftoolPINVOKE.StringFilterFieldListDict_getitem(swigCPtr, key);
    // Public lookup wrapped the same non-owning way as getitemcopy; it is not the path the indexer
    // uses.
    FilterFieldList ret = (cPtr == global::System.IntPtr.Zero) ? null : new FilterFieldList(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(string key, FilterFieldList x) {
    // Passes the value's native handle; a null value is sent as a zero handle.
    sftoolPINVOKE.StringFilterFieldListDict_setitem(swigCPtr, key, FilterFieldList.getCPtr(x));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool ContainsKey(string key) {
    bool ret = sftoolPINVOKE.StringFilterFieldListDict_ContainsKey(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Add(string key, FilterFieldList val) {
    // Passes a null value to native code as a zero handle.
    sftoolPINVOKE.StringFilterFieldListDict_Add(swigCPtr, key, FilterFieldList.getCPtr(val));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool Remove(string key) {
    // Returns the native result of removing the key.
    bool ret = sftoolPINVOKE.StringFilterFieldListDict_Remove(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private global::System.IntPtr create_iterator_begin() {
    global::System.IntPtr ret = sftoolPINVOKE.StringFilterFieldListDict_create_iterator_begin(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private string get_next_key(global::System.IntPtr swigiterator) {
    // Each call returns the key at the iterator and advances it. Keys calls it only while keys
    // remain, because it stops after Count calls.
    string ret = sftoolPINVOKE.StringFilterFieldListDict_get_next_key(swigCPtr, swigiterator);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void destroy_iterator(global::System.IntPtr swigiterator) {
    // Must be called for every iterator that create_iterator_begin returned, once reading is done.
    sftoolPINVOKE.StringFilterFieldListDict_destroy_iterator(swigCPtr, swigiterator);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
