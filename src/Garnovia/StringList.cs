/*
 * Wraps a native string vector as a managed IList. Every member forwards to sftoolPINVOKE with the
 * handle in swigCPtr, then rethrows any exception the native side left in SWIGPendingException.
 * The vector is freed in Dispose or the finalizer only when swigCMemOwn is set, and the handle is
 * zero afterwards. Enumeration goes through StringListEnumerator, which reads by index and watches
 * Count to notice size changes.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// SWIG std::vector&lt;std::string&gt;: a native list of strings, seen as an IList of string.
/// </summary>
public class StringList : IDisposable, global::System.Collections.Generic.IList<string> {
  /// <summary>
  /// Address of the native vector, paired with this wrapper so the wrapper stays reachable during a
  /// native call; zero once disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the vector; a wrapper built with cMemoryOwn false never
  /// deletes it.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Only the finalizer sets this to false, so Dispose skips the lock when it runs during
  /// finalization.
  /// </summary>
  private bool _dispose_lock = true;

  internal StringList(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives native calls a handle to pass; a null list maps to a zero handle instead of throwing.
  /// </summary>
  internal static HandleRef getCPtr(StringList obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StringList() {
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Frees the vector at most once. Ownership is cleared before the delete call and the handle is
  /// zeroed after it, so a second call finds a zero handle and only suppresses finalization.
  /// </summary>
  public virtual void Dispose() {
    Action a = () => {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          sftoolPINVOKE.delete_StringList(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Once this has run there is nothing left for the finalizer to free, so the object leaves
      // the finalization queue.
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
  /// Creates a new empty native vector that this wrapper owns; a native failure is rethrown right
  /// after construction.
  /// </summary>
  public StringList() : this(sftoolPINVOKE.new_StringList__SWIG_0(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Fills a new native vector from any managed sequence, one Add per element.
  /// </summary>
  public StringList(global::System.Collections.Generic.IEnumerable<string> c) : this() {
    if (c == null)
      throw new ArgumentNullException("c");
    foreach (string element in c) {
      this.Add(element);
    }
  }

  public bool IsReadOnly {
    get {
      return false;
    }
  }

  public string this[int index] {
    get {
      return getitem(index);
    }
    set {
      setitem(index, value);
    }
  }

  public int Count {
    get {
      // The native size is unsigned, and the cast turns it into the int that IList needs.
      return (int)size();
    }
  }

  public void CopyTo(string[] array) {
    CopyTo(0, array, 0, this.Count);
  }

  public void CopyTo(string[] array, int arrayIndex) {
    CopyTo(0, array, arrayIndex, this.Count);
  }

  /// <summary>
  /// Checks every argument before copying, so a rejected call leaves array unchanged. Example: with
  /// Count 5, index 3 and count 3 throw, because 3+3 is more than 5.
  /// </summary>
  public void CopyTo(int index, string[] array, int arrayIndex, int count) {
    if (array == null)
      throw new ArgumentNullException("array");
    if (index < 0)
      throw new ArgumentOutOfRangeException("index", "Value is less than zero");
    if (arrayIndex < 0)
      throw new ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
    if (count < 0)
      throw new ArgumentOutOfRangeException("count", "Value is less than zero");
    if (array.Rank > 1)
      throw new ArgumentException("Multi dimensional array.", "array");
    if (index+count > this.Count || arrayIndex+count > array.Length)
      throw new ArgumentException("Number of elements to copy is too large.");
    for (int i=0; i<count; i++)
      array.SetValue(getitemcopy(index+i), arrayIndex+i);
  }

  global::System.Collections.Generic.IEnumerator<string> global::System.Collections.Generic.IEnumerable<string>.GetEnumerator() {
    // Both interface enumerators are the same StringListEnumerator that the public GetEnumerator
    // returns.
    return new StringListEnumerator(this);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return new StringListEnumerator(this);
  }

  public StringListEnumerator GetEnumerator() {
    return new StringListEnumerator(this);
  }

  /// <summary>
  /// Walks the vector by index. It stops, and Current throws, once the size differs from the size
  /// seen at construction.
  /// </summary>
  public sealed class StringListEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<string> {
    private StringList collectionRef;
    private int currentIndex;
    private object currentObject;
    /// <summary>
    /// Count taken at construction; any later size change ends the enumeration.
    /// </summary>
    private int currentSize;

    public StringListEnumerator(StringList collection) {
      collectionRef = collection;
      // -1 means MoveNext has not run yet, and Current throws until it has.
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    public string Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        // MoveNext sets currentObject to null every time it returns false.
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (string)currentObject;
      }
    }

    object global::System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // Advances only while a next index exists and the size still equals the snapshot. Example:
      // with a snapshot of 3, index 1 moves to 2, but after an Add makes the size 4 the call
      // returns false.
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        currentObject = collectionRef[currentIndex];
      } else {
        currentObject = null;
      }
      return moveOkay;
    }

    /// <summary>
    /// Rewinds first and checks the size second, so the position is already reset when this throws.
    /// </summary>
    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      if (collectionRef.Count != currentSize) {
        throw new InvalidOperationException("Collection modified.");
      }
    }

    /// <summary>
    /// Nothing native is held, so only the position is cleared.
    /// </summary>
    public void Dispose() {
      currentIndex = -1;
      currentObject = null;
    }
  }

  /// <summary>
  /// Each native wrapper below follows one pattern: make the call, then rethrow any pending native
  /// exception before the result is used.
  /// </summary>
  public void Clear() {
    sftoolPINVOKE.StringList_Clear(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Add(string x) {
    sftoolPINVOKE.StringList_Add(swigCPtr, x);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = sftoolPINVOKE.StringList_size(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Used only by CopyTo; the indexer and the enumerator read through getitem.
  /// </summary>
  private string getitemcopy(int index) {
    string ret = sftoolPINVOKE.StringList_getitemcopy(swigCPtr, index);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getitem(int index) {
    string ret = sftoolPINVOKE.StringList_getitem(swigCPtr, index);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, string val) {
    sftoolPINVOKE.StringList_setitem(swigCPtr, index, val);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Insert(int index, string x) {
    sftoolPINVOKE.StringList_Insert(swigCPtr, index, x);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveAt(int index) {
    sftoolPINVOKE.StringList_RemoveAt(swigCPtr, index);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool Contains(string value) {
    bool ret = sftoolPINVOKE.StringList_Contains(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int IndexOf(string value) {
    int ret = sftoolPINVOKE.StringList_IndexOf(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool Remove(string value) {
    bool ret = sftoolPINVOKE.StringList_Remove(swigCPtr, value);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
