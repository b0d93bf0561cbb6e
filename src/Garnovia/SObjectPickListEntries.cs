/*
 * Wraps a native vector of picklist entries as a read-only collection that can be walked with
 * foreach. Ownership of the native vector decides whether Dispose or the finalizer deletes it.
 * Count and the indexer each cross into native code, and the enumerator reuses both on every step.
 * Each native call is followed by a check that rethrows any error the native side left pending.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// SWIG std::vector&lt;SObjectPickListEntry&gt;: the picklist entries of one field, in describe
/// order.
/// </summary>
public class SObjectPickListEntries : IDisposable, global::System.Collections.Generic.IEnumerable<SObjectPickListEntry> {
  /// <summary>
  /// Native vector handle; a zero handle marks the wrapper as disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Set only for vectors this wrapper created or was given ownership of. It is cleared before the
  /// native delete, so the delete cannot happen twice.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Left true for explicit Dispose calls, which lock on this object; the finalizer clears it to
  /// skip the lock.
  /// </summary>
  private bool _dispose_lock = true;

  internal SObjectPickListEntries(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Passing null yields a zero handle rather than throwing.
  /// </summary>
  internal static HandleRef getCPtr(SObjectPickListEntries obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectPickListEntries() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// A repeated call, or a call on a non-owning wrapper, frees nothing but still zeroes the handle
  /// and suppresses finalization.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SObjectPickListEntries(swigCPtr);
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

  /// <summary>
  /// Allocates a new, empty native vector owned by this wrapper.
  /// </summary>
  public SObjectPickListEntries() : this(sftoolPINVOKE.new_SObjectPickListEntries__SWIG_0(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public SObjectPickListEntry this[int index] {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      // Each read asks native code for the size and narrows it from unsigned to int.
      return (int)size();
    }
  }

  global::System.Collections.Generic.IEnumerator<SObjectPickListEntry> global::System.Collections.Generic.IEnumerable<SObjectPickListEntry>.GetEnumerator() {
    return new SObjectPickListEntriesEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new SObjectPickListEntriesEnumerator(this);
  }

  public SObjectPickListEntriesEnumerator GetEnumerator() {
    return new SObjectPickListEntriesEnumerator(this);
  }

  /// <summary>
  /// Walks the vector by index. It stops, and Current throws, once the size differs from the size
  /// seen at construction.
  /// </summary>
  public sealed class SObjectPickListEntriesEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<SObjectPickListEntry> {
    private SObjectPickListEntries collectionRef;
    private int currentIndex;
    private object currentObject;
    private int currentSize;

    public SObjectPickListEntriesEnumerator(SObjectPickListEntries collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
      // The size recorded here is the one later steps must match.
      currentSize = collectionRef.Count;
    }

    public SObjectPickListEntry Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (SObjectPickListEntry)currentObject;
      }
    }

    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // Moves only while the next index exists and the size still equals the recorded one. For
      // example, after 2 of 5 entries, a size change to 6 ends the walk with false.
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        // Each step builds a new wrapper for the element at the new index.
        currentObject = collectionRef[currentIndex];
      } else {
        currentObject = null;
      }
      return moveOkay;
    }

    /// <summary>
    /// Rewinds first and then compares sizes, so a changed size throws after the rewind has already
    /// happened.
    /// </summary>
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

  private uint size() {
    uint ret = sftoolPINVOKE.SObjectPickListEntries_size(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectPickListEntry getitem(int index) {
    IntPtr cPtr = sftoolPINVOKE.SObjectPickListEntries_getitem(swigCPtr, index);
    // A zero pointer becomes null. A non-zero pointer gets a non-owning wrapper, so the vector
    // keeps ownership of its elements.
    SObjectPickListEntry ret = (cPtr == IntPtr.Zero) ? null : new SObjectPickListEntry(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
