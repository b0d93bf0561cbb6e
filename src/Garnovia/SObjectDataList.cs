/*
 * Wraps a native vector of SObjectData records as an enumerable .NET collection with an indexer,
 * Count, Add and Clear. Each Count or indexer read is a native call, and the managed side stores
 * no rows of its own. Add hands over the record's native pointer and leaves the passed wrapper's
 * ownership unchanged. The nested enumerator reads by index and stops once the live Count no
 * longer matches its starting count.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// SWIG std::vector&lt;SObjectData&gt;: the records a query or read returns. The indexer hands out
/// a reference into the native vector, valid while the vector lives.
/// </summary>
public class SObjectDataList : IDisposable, global::System.Collections.Generic.IEnumerable<SObjectData> {
  /// <summary>
  /// Pairs the native pointer with this wrapper so the wrapper cannot be collected mid-call; zeroed
  /// by Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal SObjectDataList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SObjectDataList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectDataList() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Example: an owned list disposed twice deletes the vector on the first call, sets swigCMemOwn
  /// false and zeroes the handle; the second call finds a zero handle and only suppresses
  /// finalization.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SObjectDataList(swigCPtr);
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

  public SObjectDataList() : this(sftoolPINVOKE.new_SObjectDataList__SWIG_0(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Goes through getitem, so each read is one native call and yields a new unowned wrapper.
  /// </summary>
  public SObjectData this[int index] {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  global::System.Collections.Generic.IEnumerator<SObjectData> global::System.Collections.Generic.IEnumerable<SObjectData>.GetEnumerator() {
    return new SObjectDataListEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new SObjectDataListEnumerator(this);
  }

  public SObjectDataListEnumerator GetEnumerator() {
    return new SObjectDataListEnumerator(this);
  }

  /// <summary>
  /// Walks the vector by index. It stops, and Current throws, once the size differs from the size
  /// seen at construction.
  /// </summary>
  public sealed class SObjectDataListEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<SObjectData> {
    private SObjectDataList collectionRef;
    private int currentIndex;
    private object currentObject;
    private int currentSize;

    public SObjectDataListEnumerator(SObjectDataList collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
      // The starting size is read once here; later growth or shrinking ends the walk early.
      currentSize = collectionRef.Count;
    }

    public SObjectData Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (SObjectData)currentObject;
      }
    }

    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // Example: for 4 records, indexes 0 to 3 are visited, and a fifth call returns false because
      // 4 is not below 4. A Clear mid-walk drops size to 0, and the next call returns false.
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        currentObject = collectionRef[currentIndex];
      } else {
        currentObject = null;
      }
      return moveOkay;
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      // The index and item are reset before the check, so the enumerator is at its start even if
      // this throws.
      if (collectionRef.Count != currentSize) {
        throw new InvalidOperationException("Collection modified.");
      }
    }

    public void Dispose() {
      currentIndex = -1;
      currentObject = null;
    }
  }

  /// <summary>
  /// Clear destroys the vector's elements, so wrappers taken earlier from the indexer no longer
  /// point at live records.
  /// </summary>
  public void Clear() {
    sftoolPINVOKE.SObjectDataList_Clear(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Add(SObjectData x) {
    sftoolPINVOKE.SObjectDataList_Add(swigCPtr, SObjectData.getCPtr(x));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = sftoolPINVOKE.SObjectDataList_size(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectData getitem(int index) {
    IntPtr cPtr = sftoolPINVOKE.SObjectDataList_getitem(swigCPtr, index);
    // A zero pointer yields null; otherwise the record wrapper has ownership false and must not
    // outlive the list.
    SObjectData ret = (cPtr == IntPtr.Zero) ? null : new SObjectData(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
