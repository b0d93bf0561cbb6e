/*
 * Wraps a native map from string keys to PulsarBaseModel values behind IDictionary. Each read,
 * write, lookup and removal goes to sftoolPINVOKE through the handle in swigCPtr. After every
 * native call the wrapper checks SWIGPendingException and rethrows what it holds, so native errors
 * surface as managed throws. Keys walks a native iterator for exactly Count steps. Values, CopyTo
 * and the nested enumerator all build on that key list and fetch each value by key through the
 * indexer, which returns an owned copy.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace Garnovia {

public class PulsarStateDict : global::System.IDisposable, global::System.Collections.Generic.IDictionary<string, PulsarBaseModel> {
  /// <summary>
  /// Handle to the native map; Dispose swaps it for a zero handle, after which the release path
  /// deletes nothing more.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper is responsible for deleting the native map; the public constructors
  /// pass true, and Dispose clears it before the delete so a second call cannot delete again.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Starts true so Dispose runs under lock(this); the finalizer sets it false first and so
  /// releases the handle without taking the lock.
  /// </summary>
  private bool _dispose_lock = true;

  internal PulsarStateDict(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Maps a null wrapper to a zero handle, so native calls receive a null pointer rather than a
  /// NullReferenceException being raised here.
  /// </summary>
  internal static HandleRef getCPtr(PulsarStateDict obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PulsarStateDict() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before the delete and the handle zeroed after it, so repeated calls only
  /// reach GC.SuppressFinalize.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if(swigCPtr.Handle != IntPtr.Zero) {
      if (swigCMemOwn) {
        swigCMemOwn = false;
        sftoolPINVOKE.delete_PulsarStateDict(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    };
    if(_dispose_lock) {
      lock(this) {
        a();
      }
    } else {
      a();
    }
  }

  public PulsarBaseModel this[string key]
  {
    get
    {
      // getitemcopy wraps the result with ownership, so each read yields a separate object that
      // deletes its own native copy when disposed; a zero pointer comes back as null.
      return getitemcopy(key);
    }
    set
    {
      setitem(key, value);
    }
  
  }

  /// <summary>
  /// Checks ContainsKey before reading through the indexer, so a hit costs two native calls and
  /// returns an owned copy; a miss sets value to null and returns false.
  /// </summary>
  public bool TryGetValue(string key, out PulsarBaseModel value)
  {
    if(ContainsKey(key)) {
      value = this[key];
      return true;
    }
    value = null;
    return false;
  } 

  public int Count
  {
    get
    {
      return (int)size();
    }
  }

  public bool IsReadOnly
  {
    get
    {
      return false;
    }
  }

  public ICollection<string> Keys
  {
    get 
    {
      ICollection<string> keys = new List<string>();
      // Count is read once and the native iterator is advanced exactly that many times; an empty
      // map never creates an iterator.
      int capacity = Count;
      if (capacity > 0) {
        IntPtr iter = create_iterator_begin();
        for (int i = 0; i < capacity; i++) {
          keys.Add(get_next_key(iter));
        }
        // Hands back the iterator created above once the last key has been read.
        destroy_iterator(iter);
      }
      return keys;
    }
  } 

  public ICollection<PulsarBaseModel> Values
  {
    get 
    {
      ICollection<PulsarBaseModel> vals = new List<PulsarBaseModel>();
      // Goes through PulsarStateDictEnumerator, so the keys are snapshotted first and each value
      // is a fresh copy fetched by key.
      foreach (KeyValuePair<string, PulsarBaseModel> pair in this) {
        vals.Add(pair.Value);
      }
      return vals;
    }
  }

  public void Add(KeyValuePair<string, PulsarBaseModel> item)
  {
    Add(item.Key, item.Value);
  } 

  public bool Remove(KeyValuePair<string, PulsarBaseModel> item)
  {
    // The && skips the removal unless Contains has reported a match for item.Value under item.Key.
    return Contains(item) && Remove(item.Key);
  } 

  public bool Contains(KeyValuePair<string, PulsarBaseModel> item)
  {
    if (this[item.Key] == item.Value) {
      return true;
    }
    return false;
  } 

  public void CopyTo(KeyValuePair<string, PulsarBaseModel>[] array)
  {
    CopyTo(array, 0);
  }

  public void CopyTo(KeyValuePair<string, PulsarBaseModel>[] array, int arrayIndex) 
  {
    if (array == null) {
      throw new ArgumentNullException("array");
    }
    if (arrayIndex < 0) {
      throw new ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
    }
    if (array.Rank > 1) {
      throw new ArgumentException("Multi dimensional array.", "array");
    }
    // Example: with Count 3 and array.Length 5, arrayIndex 2 passes because 2+3=5, while
    // arrayIndex 3 throws.
    if (arrayIndex+Count > array.Length) {
      throw new ArgumentException("Number of elements to copy is too large.");
    }

    // Snapshots the keys so the loop indexes a stable list; each value is then fetched by key,
    // giving one owned copy per entry.
    IList<string> keyList = new List<string>(Keys);
    for (int i = 0; i < keyList.Count; i++) {
      string currentKey = keyList[i];
      array.SetValue(new KeyValuePair<string, PulsarBaseModel>(currentKey, this[currentKey]), arrayIndex+i);
    }
  }

  System.Collections.Generic.IEnumerator<KeyValuePair<string, PulsarBaseModel>> global::System.Collections.Generic.IEnumerable<KeyValuePair<string, PulsarBaseModel>>.GetEnumerator() {
    return new PulsarStateDictEnumerator(this);
  }

  System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new PulsarStateDictEnumerator(this);
  }

  /// <summary>
  /// This public typed overload lets foreach use the concrete enumerator directly instead of the
  /// interface versions above.
  /// </summary>
  public PulsarStateDictEnumerator GetEnumerator() {
    return new PulsarStateDictEnumerator(this);
  }

  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class PulsarStateDictEnumerator : System.Collections.IEnumerator, System.Collections.Generic.IEnumerator<KeyValuePair<string, PulsarBaseModel>> {
    private PulsarStateDict collectionRef;
    /// <summary>
    /// Keys captured at construction; MoveNext walks this list by index and does not see keys added
    /// later.
    /// </summary>
    private System.Collections.Generic.IList<string> keyCollection;
    private int currentIndex;
    /// <summary>
    /// Boxed current pair; null before the first move, after a failed move and after Dispose, which
    /// Current reports as a modified collection once the index checks pass.
    /// </summary>
    private object currentObject;
    /// <summary>
    /// Count at construction; MoveNext compares the live Count against it on every step.
    /// </summary>
    private int currentSize;

    public PulsarStateDictEnumerator(PulsarStateDict collection) {
      collectionRef = collection;
      keyCollection = new List<string>(collection.Keys);
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    // Type-safe iterator Current
    public KeyValuePair<string, PulsarBaseModel> Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        // Example: with currentSize 2, index 2 is past the end and throws here, while index 1 is
        // the last readable pair.
        if (currentIndex > currentSize - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new System.InvalidOperationException("Collection modified.");
        return (KeyValuePair<string, PulsarBaseModel>)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // Example: with a snapshot of 3 keys, successive calls move the index to 0, 1 and 2, and the
      // fourth returns false; if the live Count has changed from 3, the move fails at once.
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        string key = keyCollection[currentIndex];
        // Reads through the indexer, so each step makes a native lookup and holds an owned copy of
        // the value.
        currentObject = new KeyValuePair<string, PulsarBaseModel>(key, collectionRef[key]);
      } else {
        currentObject = null;
      }
      return moveOkay;
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      // The position is reset before this check, so the enumerator is rewound even when the
      // exception is thrown.
      if (collectionRef.Count != currentSize) {
        throw new System.InvalidOperationException("Collection modified.");
      }
    }

    public void Dispose() {
        currentIndex = -1;
        currentObject = null;
    }
  }


  /// <summary>
  /// Creates a new native map that this wrapper owns.
  /// </summary>
  public PulsarStateDict() : this(sftoolPINVOKE.new_PulsarStateDict__SWIG_0(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds an owned native map from other's handle; a null other passes a zero handle.
  /// </summary>
  public PulsarStateDict(PulsarStateDict other) : this(sftoolPINVOKE.new_PulsarStateDict__SWIG_1(PulsarStateDict.getCPtr(other)), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = sftoolPINVOKE.PulsarStateDict_size(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool empty() {
    bool ret = sftoolPINVOKE.PulsarStateDict_empty(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Clear() {
    sftoolPINVOKE.PulsarStateDict_Clear(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  private PulsarBaseModel getitemcopy(string key) {
    IntPtr cPtr = sftoolPINVOKE.PulsarStateDict_getitemcopy(swigCPtr, key);
    // Ownership true: disposing or finalizing the returned wrapper releases this copy.
    PulsarBaseModel ret = (cPtr == IntPtr.Zero) ? null : new PulsarBaseModel(cPtr, true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public PulsarBaseModel getitem(string key) {
    IntPtr cPtr = sftoolPINVOKE.PulsarStateDict_getitem(swigCPtr, key);
    // Unlike getitemcopy, the map keeps ownership, so disposing the wrapper leaves the native
    // object in place.
    PulsarBaseModel ret = (cPtr == IntPtr.Zero) ? null : new PulsarBaseModel(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(string key, PulsarBaseModel x) {
    // A null x passes a zero handle to the native setter.
    sftoolPINVOKE.PulsarStateDict_setitem(swigCPtr, key, PulsarBaseModel.getCPtr(x));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool ContainsKey(string key) {
    bool ret = sftoolPINVOKE.PulsarStateDict_ContainsKey(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Add(string key, PulsarBaseModel val) {
    sftoolPINVOKE.PulsarStateDict_Add(swigCPtr, key, PulsarBaseModel.getCPtr(val));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool Remove(string key) {
    bool ret = sftoolPINVOKE.PulsarStateDict_Remove(swigCPtr, key);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Keys pairs each iterator returned here with one destroy_iterator call after its loop.
  /// </summary>
  private IntPtr create_iterator_begin() {
    IntPtr ret = sftoolPINVOKE.PulsarStateDict_create_iterator_begin(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private string get_next_key(IntPtr swigiterator) {
    string ret = sftoolPINVOKE.PulsarStateDict_get_next_key(swigCPtr, swigiterator);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void destroy_iterator(IntPtr swigiterator) {
    sftoolPINVOKE.PulsarStateDict_destroy_iterator(swigCPtr, swigiterator);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
