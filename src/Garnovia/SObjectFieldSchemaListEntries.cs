/*
 * Wraps a native vector of field schema entries as a read-only, enumerable collection. The wrapper
 * holds a handle to native memory and frees it on Dispose or finalization, but only when it owns
 * it. Count and the indexer each make one native call. The enumerator calls both on every step, so
 * element wrappers are created lazily, one per index visited. After each native call, a pending
 * native error is rethrown as a managed exception.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// SWIG std::vector&lt;SObjectFieldSchemaListEntry&gt;: the field describes of one object type, in
/// describe order.
/// </summary>
public class SObjectFieldSchemaListEntries : IDisposable, global::System.Collections.Generic.IEnumerable<SObjectFieldSchemaListEntry> {
  /// <summary>
  /// Handle to the native vector. It is reset to a zero handle after disposal, so a second Dispose
  /// finds nothing to do.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native vector. It is cleared before the delete, so the
  /// delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Only the finalizer sets this to false, so Dispose called from the finalizer runs without
  /// taking a lock on this object.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// The wrapper takes ownership only when cMemoryOwn is true; wrappers built over borrowed
  /// pointers never free them.
  /// </summary>
  internal SObjectFieldSchemaListEntries(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SObjectFieldSchemaListEntries obj) {
    // A null wrapper maps to a zero handle, which is what the native side receives in its place.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObjectFieldSchemaListEntries() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Frees native memory only when owned, then zeroes the handle and suppresses finalization
  /// whether or not anything was freed.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_SObjectFieldSchemaListEntries(swigCPtr);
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
  /// Creates a new, empty native vector that this wrapper owns and will delete.
  /// </summary>
  public SObjectFieldSchemaListEntries() : this(sftoolPINVOKE.new_SObjectFieldSchemaListEntries__SWIG_0(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public SObjectFieldSchemaListEntry this[int index] {
    get {
      return getitem(index);
    }
  }

  public int Count {
    get {
      // Casts the native unsigned size to int; every read is a fresh native call.
      return (int)size();
    }
  }

  global::System.Collections.Generic.IEnumerator<SObjectFieldSchemaListEntry> global::System.Collections.Generic.IEnumerable<SObjectFieldSchemaListEntry>.GetEnumerator() {
    return new SObjectFieldSchemaListEntriesEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new SObjectFieldSchemaListEntriesEnumerator(this);
  }

  public SObjectFieldSchemaListEntriesEnumerator GetEnumerator() {
    return new SObjectFieldSchemaListEntriesEnumerator(this);
  }

  /// <summary>
  /// Walks the vector by index. It stops, and Current throws, once the size differs from the size
  /// seen at construction.
  /// </summary>
  public sealed class SObjectFieldSchemaListEntriesEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<SObjectFieldSchemaListEntry> {
    private SObjectFieldSchemaListEntries collectionRef;
    private int currentIndex;
    private object currentObject;
    private int currentSize;

    /// <summary>
    /// Records the size now, and MoveNext compares against this value on every step.
    /// </summary>
    public SObjectFieldSchemaListEntriesEnumerator(SObjectFieldSchemaListEntries collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    public SObjectFieldSchemaListEntry Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (SObjectFieldSchemaListEntry)currentObject;
      }
    }

    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // With 3 entries, calls one to three move to indexes 0, 1 and 2. The fourth call sees 3 < 3
      // as false and returns false, as does any call made after the size changed.
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        // Fetches a new element wrapper from native code on each successful step.
        currentObject = collectionRef[currentIndex];
      } else {
        // Clearing the current element makes Current throw after a failed move.
        currentObject = null;
      }
      return moveOkay;
    }

    /// <summary>
    /// The index is rewound before the size check, so it is rewound even when the check throws.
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
    uint ret = sftoolPINVOKE.SObjectFieldSchemaListEntries_size(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectFieldSchemaListEntry getitem(int index) {
    IntPtr cPtr = sftoolPINVOKE.SObjectFieldSchemaListEntries_getitem(swigCPtr, index);
    // A zero pointer gives null. Otherwise the wrapper is built without ownership, so disposing an
    // element never frees memory held by the vector.
    SObjectFieldSchemaListEntry ret = (cPtr == IntPtr.Zero) ? null : new SObjectFieldSchemaListEntry(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
