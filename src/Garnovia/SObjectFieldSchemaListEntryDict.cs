/*
 * Wraps a native map from string keys to SObjectFieldSchemaListEntry values so .NET code can use
 * it through IDictionary. Each member forwards to a sftoolPINVOKE call that takes the stored
 * native handle, and after each call any pending SWIGPendingException is rethrown in managed code.
 * Keys walks the map with a native iterator: create_iterator_begin starts it, get_next_key is
 * called once per element, and destroy_iterator releases it. The enumerator and Values both build
 * on that key list and read each value back through the indexer. The indexer hands out owning
 * copies, while getitem hands out a wrapper that does not own its entry.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace Garnovia
{

public class SObjectFieldSchemaListEntryDict : global::System.IDisposable, global::System.Collections.Generic.IDictionary<string, SObjectFieldSchemaListEntry>
{
  /// <summary>
  /// Native map handle; Dispose resets it to a zero handle, and later Dispose calls see that and
  /// skip the delete.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native map; it is cleared before the delete so the map
  /// is freed at most once.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Chooses whether Dispose runs its body under lock(this); the finalizer sets it false first, so
  /// the finalizer path takes no lock.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native map; the HandleRef keeps this wrapper
  /// reachable while native calls use the handle.
  /// </summary>
  internal SObjectFieldSchemaListEntryDict(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }
  /// <summary>
  /// Gives the handle to pass to native calls; a null wrapper becomes a zero handle instead of
  /// throwing.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(SObjectFieldSchemaListEntryDict obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs the same cleanup as Dispose, but without taking the lock.
  /// </summary>
  ~SObjectFieldSchemaListEntryDict() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Deletes the native map only if owned, then zeroes the handle; a second call finds the zero
  /// handle and only repeats SuppressFinalize.
  /// </summary>
  public virtual void Dispose() {
  Action action = () => {
    if (swigCPtr.Handle != global::System.IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_SObjectFieldSchemaListEntryDict(swigCPtr);
      }
      swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
    }
    global::System.GC.SuppressFinalize(this);
  };
  if(_dispose_lock){lock(this){ action(); }} else {action();}
  }

  // Custom Code for inheriting from IDictionary
  public SObjectFieldSchemaListEntry this[string key] {
    // Reads through getitemcopy, so each get builds a new owning wrapper; two reads of the same
    // key give two distinct objects.
    get {
      return getitemcopy(key);
    }
    // Writes through setitem, which passes the value's native handle to the native map.
    set {
      setitem(key, value);
    }
  }

  /// <summary>
  /// ContainsKey runs first, so the indexer is read only for a present key; a missing key gives
  /// null and false. The check and the read are two separate native calls.
  /// </summary>
  public bool TryGetValue(string key, out SObjectFieldSchemaListEntry value) {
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
      return false;
    }
  }

  /// <summary>
  /// Builds a fresh List from the native map on every access; an empty map skips creating an
  /// iterator. The list is detached, so changing it does not change the map.
  /// </summary>
  public ICollection<string> Keys {
    get {
      ICollection<string> keys = new List<string>();
      int size = Count;
      if (size > 0) {
        global::System.IntPtr iter = this.create_iterator_begin();
        // The loop is bounded by the Count read before the iterator starts, not by the iterator
        // itself.
        for (int i = 0; i < size; i++) {
          keys.Add(this.get_next_key(iter));
        }
        this.destroy_iterator(iter);
      }
      return keys;
    }
  }

  /// <summary>
  /// Goes through this dictionary's enumerator, so each value is a new owning wrapper read by key
  /// through the indexer.
  /// </summary>
  public ICollection<SObjectFieldSchemaListEntry> Values {
    get {
      ICollection<SObjectFieldSchemaListEntry> vals = new List<SObjectFieldSchemaListEntry>();
      foreach (KeyValuePair<string, SObjectFieldSchemaListEntry> pair in this) {
        vals.Add(pair.Value);
      }
      return vals;
    }
  }

  public void Add(KeyValuePair<string, SObjectFieldSchemaListEntry> item) {
    Add(item.Key, item.Value);
  }

  /// <summary>
  /// Removes by key only after Contains reports the pair as present.
  /// </summary>
  public bool Remove(KeyValuePair<string, SObjectFieldSchemaListEntry> item) {
    if (Contains(item)) {
      return Remove(item.Key);
    } else {
      return false;
    }
  }

  public bool Contains(KeyValuePair<string, SObjectFieldSchemaListEntry> item) {
    if (this[item.Key] == item.Value) {
      return true;
    } else {
      return false;
    }
  }

  public void CopyTo(KeyValuePair<string, SObjectFieldSchemaListEntry>[] array) {
    CopyTo(array, 0);
  }

  /// <summary>
  /// Checks the arguments first, then writes the pairs from arrayIndex on, in the order Keys
  /// returns them. Example: with Count 3 and arrayIndex 2, array.Length must be at least 5.
  /// </summary>
  public void CopyTo(KeyValuePair<string, SObjectFieldSchemaListEntry>[] array, int arrayIndex) {
    if (array == null) {
      throw new ArgumentNullException("array");
    }
    if (arrayIndex < 0) {
      throw new ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
    }
    if (array.Rank > 1) {
      throw new ArgumentException("Multi dimensional array.", "array");
    }
    if (arrayIndex+this.Count > array.Length) {
      throw new ArgumentException("Number of elements to copy is too large.");
    }

    // Keys is read once so every index refers to the same snapshot; each value is then fetched by
    // key through the indexer.
    IList<string> keyList = new List<string>(this.Keys);
    for (int i = 0; i < keyList.Count; i++) {
      string k = keyList[i];
      array.SetValue(new KeyValuePair<string, SObjectFieldSchemaListEntry>(k, this[k]), arrayIndex+i);
    }
  }

  global::System.Collections.Generic.IEnumerator<KeyValuePair<string, SObjectFieldSchemaListEntry>> global::System.Collections.Generic.IEnumerable<KeyValuePair<string, SObjectFieldSchemaListEntry>>.GetEnumerator() {
    return new SObjectFieldSchemaListEntryDictEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new SObjectFieldSchemaListEntryDictEnumerator(this);
  }

  /// <summary>
  /// Lets foreach bind to the concrete enumerator type; both interface versions return the same
  /// type.
  /// </summary>
  public SObjectFieldSchemaListEntryDictEnumerator GetEnumerator() {
    return new SObjectFieldSchemaListEntryDictEnumerator(this);
  }

  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class SObjectFieldSchemaListEntryDictEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<KeyValuePair<string, SObjectFieldSchemaListEntry>>, global::System.IDisposable {
    private SObjectFieldSchemaListEntryDict collectionRef;
    /// <summary>
    /// Key snapshot taken at construction; MoveNext walks it by index.
    /// </summary>
    private IList<string> keyCollection;
    /// <summary>
    /// Stays -1 until the first successful MoveNext; Current throws while it is -1.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Boxed pair at the current position; a failed MoveNext sets it to null, and Current reports
    /// that as a modified collection.
    /// </summary>
    private object currentObject;
    /// <summary>
    /// Count captured at construction; MoveNext and Reset compare the live Count against it.
    /// </summary>
    private int currentSize;

    /// <summary>
    /// Snapshots the keys and the size now, so keys added later are never visited.
    /// </summary>
    public SObjectFieldSchemaListEntryDictEnumerator(SObjectFieldSchemaListEntryDict collection) {
      collectionRef = collection;
      keyCollection = new List<string>(collection.Keys);
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    public KeyValuePair<string, SObjectFieldSchemaListEntry> Current {
      get {
        // The checks run in order: not started, past the end, then the null pair left by a failed
        // MoveNext.
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new System.InvalidOperationException("Collection modified.");
        return (KeyValuePair<string, SObjectFieldSchemaListEntry>)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    /// <summary>
    /// Advances only while another key remains and the live Count still equals the snapshot.
    /// Example: with 2 keys, calls return true, true, false; if one key is removed after the first
    /// call, the second returns false and Current then throws "Collection modified."
    /// </summary>
    public bool MoveNext() {
      int size = collectionRef.Count;
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        string k = keyCollection[currentIndex];
        // The value is read by key from the live map at this step, not from the snapshot.
        currentObject = new KeyValuePair<string, SObjectFieldSchemaListEntry>(k, collectionRef[k]);
      } else {
        currentObject = null;
      }
      return moveOkay;
    }

    /// <summary>
    /// Rewinds to before the first element, then throws if the size has changed since construction;
    /// the rewind has already happened by then.
    /// </summary>
    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      if (collectionRef.Count != currentSize) {
        throw new System.InvalidOperationException("Collection modified.");
      }
    }

    /// <summary>
    /// Clears only the position; the collection and the key snapshot stay referenced.
    /// </summary>
    public void Dispose() {
        currentIndex = -1;
        currentObject = null;
    }
  }
// end code for inherit from IDictionary

  public SObjectFieldSchemaListEntryDict() : this(sftoolPINVOKE.new_SObjectFieldSchemaListEntryDict__SWIG_0(), true) {
    // Creates an empty native map owned by this wrapper; a native failure surfaces here as the
    // pending exception.
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a native copy of other's map, owned by the new wrapper; a null other is passed as a
  /// zero handle.
  /// </summary>
  public SObjectFieldSchemaListEntryDict(SObjectFieldSchemaListEntryDict other) : this(sftoolPINVOKE.new_SObjectFieldSchemaListEntryDict__SWIG_1(SObjectFieldSchemaListEntryDict.getCPtr(other)), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Native element count as an unsigned value; Count narrows it to int.
  /// </summary>
  private uint size() {
    uint ret = sftoolPINVOKE.SObjectFieldSchemaListEntryDict_size(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool empty() {
    bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntryDict_empty(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Clear() {
    sftoolPINVOKE.SObjectFieldSchemaListEntryDict_Clear(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  private SObjectFieldSchemaListEntry getitemcopy(string key) {
    global::System.IntPtr cPtr = sftoolPINVOKE.SObjectFieldSchemaListEntryDict_getitemcopy(swigCPtr, key);
    // The wrapper is created with cMemoryOwn true, so it owns the native copy and deletes it
    // on Dispose. A null pointer returns null.
    SObjectFieldSchemaListEntry ret = (cPtr == global::System.IntPtr.Zero) ? null : new SObjectFieldSchemaListEntry(cPtr, true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectFieldSchemaListEntry getitem(string key) {
    // Public counterpart of getitemcopy with the same null handling; the wrapper does not own the
    // native entry.
    global::System.IntPtr cPtr = sftoolPINVOKE.SObjectFieldSchemaListEntryDict_getitem(swigCPtr, key);
    SObjectFieldSchemaListEntry ret = (cPtr == global::System.IntPtr.Zero) ? null : new SObjectFieldSchemaListEntry(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Stores a value under a key; only the indexer setter reaches it.
  /// </summary>
  private void setitem(string key, SObjectFieldSchemaListEntry x) {
    sftoolPINVOKE.SObjectFieldSchemaListEntryDict_setitem(swigCPtr, key, SObjectFieldSchemaListEntry.getCPtr(x));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool ContainsKey(string key) {
    bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntryDict_ContainsKey(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes the key and the value's native handle; the native side decides what happens on a
  /// duplicate key.
  /// </summary>
  public void Add(string key, SObjectFieldSchemaListEntry val) {
    sftoolPINVOKE.SObjectFieldSchemaListEntryDict_Add(swigCPtr, key, SObjectFieldSchemaListEntry.getCPtr(val));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool Remove(string key) {
    bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntryDict_Remove(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// create_iterator_begin, get_next_key and destroy_iterator are used only by Keys, in that order.
  /// </summary>
  private global::System.IntPtr create_iterator_begin() {
    global::System.IntPtr ret = sftoolPINVOKE.SObjectFieldSchemaListEntryDict_create_iterator_begin(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private string get_next_key(global::System.IntPtr swigiterator) {
    string ret = sftoolPINVOKE.SObjectFieldSchemaListEntryDict_get_next_key(swigCPtr, swigiterator);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void destroy_iterator(global::System.IntPtr swigiterator) {
    sftoolPINVOKE.SObjectFieldSchemaListEntryDict_destroy_iterator(swigCPtr, swigiterator);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
