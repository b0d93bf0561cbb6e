/*
 * Wraps a native vector of StringStringDict rows as an enumerable .NET collection with an indexer,
 * Count, Add and Clear. Every read of Count or the indexer is a native call, so the managed side
 * holds no copy of the rows. Rows handed out by the indexer are unowned wrappers pointing into the
 * vector, so disposing them frees nothing and they must not be used after the vector is gone. The
 * nested enumerator walks by index and compares the live Count with the count seen at its start.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// SWIG std::vector&lt;StringStringDict&gt;: rows of field name to value, as result windows and
/// action payloads carry them.
/// </summary>
public class DictList : IDisposable, global::System.Collections.Generic.IEnumerable<StringStringDict> {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal DictList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DictList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DictList() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// A second call finds a zero handle and only suppresses finalization; the native delete runs
  /// only while swigCMemOwn is still true.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_DictList(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    };
    if (_dispose_lock) {
      lock (this) {
        a();
      }
    } else {
      a();
    }
  }

  public DictList() : this(sftoolPINVOKE.new_DictList__SWIG_0(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each read builds a fresh wrapper, so two reads of one index give distinct objects over the
  /// same native row.
  /// </summary>
  public StringStringDict this[int index] {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  global::System.Collections.Generic.IEnumerator<StringStringDict> global::System.Collections.Generic.IEnumerable<StringStringDict>.GetEnumerator() {
    return new DictListEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new DictListEnumerator(this);
  }

  /// <summary>
  /// This typed overload is what foreach binds to; the two explicit ones serve callers that see
  /// only the interfaces.
  /// </summary>
  public DictListEnumerator GetEnumerator() {
    return new DictListEnumerator(this);
  }

  /// <summary>
  /// Walks the vector by index. It stops, and Current throws, once the size differs from the size
  /// seen at construction.
  /// </summary>
  public sealed class DictListEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<StringStringDict> {
    private DictList collectionRef;
    private int currentIndex;
    private object currentObject;
    private int currentSize;

    public DictListEnumerator(DictList collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    public StringStringDict Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (StringStringDict)currentObject;
      }
    }

    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // Example: with 3 rows the first three calls step to indexes 0, 1 and 2 and return true, and
      // the fourth returns false since 3 is not below 3. If a row is added mid-walk, the size 4 no
      // longer equals currentSize 3 and the walk stops.
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        currentObject = collectionRef[currentIndex];
      } else {
        // currentIndex stays put but the item is dropped, so Current throws after any failed move.
        currentObject = null;
      }
      return moveOkay;
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      if (collectionRef.Count != currentSize) {
        throw new InvalidOperationException("Collection modified.");
      }
    }

    public void Dispose() {
      currentIndex = -1;
      currentObject = null;
    }
  }

  public void Clear() {
    sftoolPINVOKE.DictList_Clear(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Add(StringStringDict x) {
    sftoolPINVOKE.DictList_Add(swigCPtr, StringStringDict.getCPtr(x));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = sftoolPINVOKE.DictList_size(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StringStringDict getitem(int index) {
    IntPtr cPtr = sftoolPINVOKE.DictList_getitem(swigCPtr, index);
    // A zero pointer becomes null; any other pointer gets a wrapper that does not own the row.
    StringStringDict ret = (cPtr == IntPtr.Zero) ? null : new StringStringDict(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
