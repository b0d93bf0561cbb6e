/*
 * Wraps a native map from string keys to SyncConflictResolvePolicy_t values, held behind an
 * unmanaged pointer, and exposes it as an IDictionary. Every native operation passes swigCPtr to
 * an sftoolPINVOKE entry point and then checks SWIGPendingException, rethrowing any error the
 * native side recorded. Keys are read by walking a native iterator. Values, CopyTo and the nested
 * enumerator all work from that key snapshot and fetch each value again by key. The wrapper frees
 * the native map on Dispose or finalization only when it owns that memory.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace Garnovia {

public class SyncConflictResolvePolicyDict : IDisposable, IDictionary<string, SyncConflictResolvePolicy_t> {
  /// <summary>
  /// Native address of the map; reset to a zero handle after disposal so later Dispose calls skip
  /// the native delete.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native map; it is cleared before the delete so a second
  /// pass cannot delete it twice.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// True for explicit Dispose calls, which then lock on this object; the finalizer clears it so
  /// finalization releases without taking the lock.
  /// </summary>
  private bool _dispose_lock = true;

  internal SyncConflictResolvePolicyDict(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native calls receive a null pointer instead of this
  /// method throwing.
  /// </summary>
  internal static HandleRef getCPtr(SyncConflictResolvePolicyDict obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, since Dispose suppresses finalization.
  /// </summary>
  ~SyncConflictResolvePolicyDict() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
    // The release steps are shared by the locked and unlocked paths below.
    Action __dispose_func = new Action(() => {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SyncConflictResolvePolicyDict(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Called on every Dispose, so a disposed wrapper is not finalized again.
      GC.SuppressFinalize(this);
      });

    if (_dispose_lock)
    {
      lock (this)
          __dispose_func();
    }
    else
      __dispose_func();
  }

  /// <summary>
  /// Creates an empty native map that this wrapper owns and will delete.
  /// </summary>
  public SyncConflictResolvePolicyDict(): this(sftoolPINVOKE.new_SyncConflictResolvePolicyDict__SWIG_0(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Asks the native side to copy other's map; the new wrapper owns the copy, and a null other
  /// passes a zero pointer.
  /// </summary>
  public SyncConflictResolvePolicyDict(SyncConflictResolvePolicyDict other): this(sftoolPINVOKE.new_SyncConflictResolvePolicyDict__SWIG_1(SyncConflictResolvePolicyDict.getCPtr(other)), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Native size is unsigned; Count casts it to int.
  /// </summary>
  private uint size() {
    uint ret = sftoolPINVOKE.SyncConflictResolvePolicyDict_size(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool empty() {
    bool ret = sftoolPINVOKE.SyncConflictResolvePolicyDict_empty(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Clear() {
    sftoolPINVOKE.SyncConflictResolvePolicyDict_Clear(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  private SyncConflictResolvePolicy_t getitemcopy(string key) {
    // The native integer result is cast to the enum type.
    SyncConflictResolvePolicy_t ret = (SyncConflictResolvePolicy_t)sftoolPINVOKE.SyncConflictResolvePolicyDict_getitemcopy(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SyncConflictResolvePolicy_t getitem(string key) {
    SyncConflictResolvePolicy_t ret = (SyncConflictResolvePolicy_t)sftoolPINVOKE.SyncConflictResolvePolicyDict_getitem(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(string key, SyncConflictResolvePolicy_t x) {
    // The enum crosses the native boundary as its int value.
    sftoolPINVOKE.SyncConflictResolvePolicyDict_setitem(swigCPtr, key, (int)x);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool ContainsKey(string key) {
    bool ret = sftoolPINVOKE.SyncConflictResolvePolicyDict_ContainsKey(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Add(string key, SyncConflictResolvePolicy_t val) {
    sftoolPINVOKE.SyncConflictResolvePolicyDict_Add(swigCPtr, key, (int)val);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool Remove(string key) {
    bool ret = sftoolPINVOKE.SyncConflictResolvePolicyDict_Remove(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private IntPtr create_iterator_begin() {
    IntPtr ret = sftoolPINVOKE.SyncConflictResolvePolicyDict_create_iterator_begin(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private string get_next_key(IntPtr swigiterator) {
    string ret = sftoolPINVOKE.SyncConflictResolvePolicyDict_get_next_key(swigCPtr, swigiterator);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void destroy_iterator(IntPtr swigiterator) {
    sftoolPINVOKE.SyncConflictResolvePolicyDict_destroy_iterator(swigCPtr, swigiterator);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public SyncConflictResolvePolicy_t this[string key] {
    get {
      // Reads go through the copying getter, not the public getitem.
      return getitemcopy(key);
    }
    set {
      setitem(key, value);
    }
  }

  /// <summary>
  /// Does two native lookups, ContainsKey then the indexer; a missing key yields
  /// default(SyncConflictResolvePolicy_t), the zero value, and false.
  /// </summary>
  public bool TryGetValue(string key, out SyncConflictResolvePolicy_t value) {
    if (ContainsKey(key)) {
      value = this[key];
      return true;
    } else {
      value = default(SyncConflictResolvePolicy_t);
      return false;
    }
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
  /// Builds a fresh List of keys each call by stepping one native iterator Count times; an empty
  /// map never creates an iterator.
  /// </summary>
  public ICollection<string> Keys {
    get {
      ICollection<string> keyCollection = new List<string>();
      int curSize = Count;
      if (curSize > 0) {
        // The iterator must be destroyed after the loop; the loop length comes from the count read
        // before it was created.
        IntPtr iter = this.create_iterator_begin();
        for (int i = 0; i < curSize; ++i) {
          keyCollection.Add(get_next_key(iter));
        }
        destroy_iterator(iter);
      }
      return keyCollection;
    }
  }

  /// <summary>
  /// Enumerates this dictionary, so each value is a separate native lookup by key from the Keys
  /// snapshot.
  /// </summary>
  public ICollection<SyncConflictResolvePolicy_t> Values {
    get {
      ICollection<SyncConflictResolvePolicy_t> valueCollection = new List<SyncConflictResolvePolicy_t>();
      foreach (var pair in this) {
        valueCollection.Add(pair.Value);
      }
      return valueCollection;
    }
  }

  public void Add(KeyValuePair<string, SyncConflictResolvePolicy_t> item) {
    Add(item.Key, item.Value);
  }

  /// <summary>
  /// Removes only when the stored value for item.Key equals item.Value.
  /// </summary>
  public bool Remove(KeyValuePair<string, SyncConflictResolvePolicy_t> item) {
    if (Contains(item)) {
      return Remove(item.Key);
    } else {
      return false;
    }
  }

  /// <summary>
  /// Compares the value stored under item.Key with item.Value through the indexer.
  /// </summary>
  public bool Contains(KeyValuePair<string, SyncConflictResolvePolicy_t> item) {
    if (this[item.Key] == item.Value) {
      return true;
    } else {
      return false;
    }
  }

  public void CopyTo(KeyValuePair<string, SyncConflictResolvePolicy_t>[] array) {
    CopyTo(array, 0);
  }

  /// <summary>
  /// Checks run before any write. Example: with Count 3, array length 5 and arrayIndex 2, 2+3 is
  /// not above 5, so entries land at indices 2, 3 and 4.
  /// </summary>
  public void CopyTo(KeyValuePair<string, SyncConflictResolvePolicy_t>[] array, int arrayIndex) {
    if (array == null) {
      throw new ArgumentNullException("array");
    } else if (arrayIndex < 0) {
      throw new ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
    } else if (array.Rank > 1) {
      throw new ArgumentException("Multi dimensional array.", "array");
    } else if (arrayIndex+this.Count > array.Length) {
      throw new ArgumentException("Number of elements to copy is too large.");
    } 

    // Keys are snapshotted first, and each value is then read again by key.
    IList<string> keyList = new List<string>(this.Keys);
    for (int i = 0; i < keyList.Count; ++i) {
      string currentKey = keyList[i];
      array.SetValue(new KeyValuePair<string, SyncConflictResolvePolicy_t>(currentKey, this[currentKey]), arrayIndex+i);
    }
  }

  IEnumerator<KeyValuePair<string, SyncConflictResolvePolicy_t>> System.Collections.Generic.IEnumerable<KeyValuePair<string,SyncConflictResolvePolicy_t>>.GetEnumerator() {
    return new SyncConflictResolvePolicyDictEnumerator(this);
  }

  IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new SyncConflictResolvePolicyDictEnumerator(this);
  }

  public SyncConflictResolvePolicyDictEnumerator GetEnumerator() {
    return new SyncConflictResolvePolicyDictEnumerator(this);
  }

  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class SyncConflictResolvePolicyDictEnumerator : System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, SyncConflictResolvePolicy_t>>, IDisposable {
    /// <summary>
    /// The dictionary being walked; values are read from it live on each MoveNext.
    /// </summary>
    private SyncConflictResolvePolicyDict collectionRef;
    /// <summary>
    /// Keys copied once at construction; the enumerator walks this list by index.
    /// </summary>
    private IList<string> keyCollection;
    /// <summary>
    /// Minus one means MoveNext has not yet been called.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Boxed current pair, or null when there is no valid current entry.
    /// </summary>
    private object currentObject;
    /// <summary>
    /// Count at construction; a later mismatch with the live Count stops enumeration.
    /// </summary>
    private int currentSize;

    public SyncConflictResolvePolicyDictEnumerator(SyncConflictResolvePolicyDict collection) {
      collectionRef = collection;
      keyCollection = new List<string>(collection.Keys);
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    // Type-safe iterator Current
    public System.Collections.Generic.KeyValuePair<string, SyncConflictResolvePolicy_t> Current {
      get {
        // Checks are ordered: not started, past the end, then no current pair.
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (KeyValuePair<string, SyncConflictResolvePolicy_t>)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      // Movement stops if the live Count differs from the count at construction. Example: with two
      // entries, after index 1 the check 2 < 2 fails and false is returned.
      int size = collectionRef.Count;
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        string currentKey = keyCollection[currentIndex];
        currentObject = new KeyValuePair<string, SyncConflictResolvePolicy_t>(currentKey, collectionRef[currentKey]);
      } else {
        // Clearing the pair makes Current throw rather than return a stale entry.
        currentObject = null;
      }
      return moveOkay;
    }

    /// <summary>
    /// The position is reset before the size check, so it is reset even when the check throws.
    /// </summary>
    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      if (collectionRef.Count != currentSize) {
        throw new InvalidOperationException("Collection modified.");
      }
    }

    /// <summary>
    /// Only resets this enumerator's position; the dictionary is not touched.
    /// </summary>
    public void Dispose() {
        currentIndex = -1;
        currentObject = null;
    }
  }
}

}
