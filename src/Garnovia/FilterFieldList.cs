/*
 * Wraps a native vector of FilterField values as an enumerable .NET collection with an indexer,
 * Count and Add. Reads go to the native vector each time: Count calls size, and the indexer calls
 * getitem, which wraps the element without taking ownership. Adding passes the item's native
 * pointer, so a null item arrives as a zero pointer. The nested enumerator steps through indexes
 * and ends early when the live Count stops matching the count it started with.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// SWIG std::vector&lt;FilterField&gt;: the filter fields of one object type.
/// </summary>
public class FilterFieldList : IDisposable, global::System.Collections.Generic.IEnumerable<FilterField> {
  /// <summary>
  /// Zeroed by Dispose; afterwards the wrapper passes a zero handle to every native call.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  private bool _dispose_lock = true;

  internal FilterFieldList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FilterFieldList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FilterFieldList() {
    _dispose_lock = false;
    Dispose();
  }

  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_FilterFieldList(swigCPtr);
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

  public FilterFieldList() : this(sftoolPINVOKE.new_FilterFieldList__SWIG_0(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public FilterField this[int index] {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      // The native size is unsigned and is cast to int for the .NET interfaces.
      return (int)size();
    }
  }

  global::System.Collections.Generic.IEnumerator<FilterField> global::System.Collections.Generic.IEnumerable<FilterField>.GetEnumerator() {
    return new FilterFieldListEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new FilterFieldListEnumerator(this);
  }

  public FilterFieldListEnumerator GetEnumerator() {
    return new FilterFieldListEnumerator(this);
  }

  /// <summary>
  /// Walks the vector by index. It stops, and Current throws, once the size differs from the size
  /// seen at construction.
  /// </summary>
  public sealed class FilterFieldListEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<FilterField> {
    private FilterFieldList collectionRef;
    private int currentIndex;
    private object currentObject;
    private int currentSize;

    public FilterFieldListEnumerator(FilterFieldList collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
      // Reading Count here makes a native call; the value fixes the size that MoveNext and Current
      // check against.
      currentSize = collectionRef.Count;
    }

    public FilterField Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        // Example: with 2 fields, a third MoveNext leaves currentIndex at 1, so this test does not
        // fire and the null check below throws instead.
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (FilterField)currentObject;
      }
    }

    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // Both must hold: another index remains and the size is unchanged since construction. For an
      // empty list size is 0, so the first call already returns false.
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
      // Reset clears the position first, so even when it throws for a changed size the enumerator
      // has no current item.
      if (collectionRef.Count != currentSize) {
        throw new InvalidOperationException("Collection modified.");
      }
    }

    public void Dispose() {
      currentIndex = -1;
      currentObject = null;
    }
  }

  public void Add(FilterField x) {
    sftoolPINVOKE.FilterFieldList_Add(swigCPtr, FilterField.getCPtr(x));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = sftoolPINVOKE.FilterFieldList_size(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public FilterField getitem(int index) {
    IntPtr cPtr = sftoolPINVOKE.FilterFieldList_getitem(swigCPtr, index);
    // The wrapper gets ownership false, so its Dispose leaves the vector element alone.
    FilterField ret = (cPtr == IntPtr.Zero) ? null : new FilterField(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
