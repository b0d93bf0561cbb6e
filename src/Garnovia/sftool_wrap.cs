/*
 * Wraps native containers and opaque native pointers in managed classes that call into
 * sftoolPINVOKE. The two dictionary classes expose a native string-keyed map through IDictionary.
 * Each of their operations is a P/Invoke call on the handle in swigCPtr, followed by a check of
 * SWIGPendingException that rethrows any error recorded during the call. Enumeration never walks
 * native memory directly: it first copies the keys through a native iterator into a managed list,
 * then fetches each value by key. Native memory is freed at most once, by Dispose or the
 * finalizer, and only when the wrapper was created as its owner; the small pointer classes at the
 * end free nothing.
 */
namespace Garnovia {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Map of string to string kept in native memory. This object holds only a handle and an ownership
/// flag, so every read and write goes to the native side.
/// </summary>
public class StringStringDict : IDisposable, global::System.Collections.Generic.IDictionary<global::System.String, global::System.String>, global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String>>, global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String>> {
	/// <summary>
	/// Adopts an existing native pointer. cMemoryOwn decides whether Dispose will delete it, so
	/// pass true only for a pointer that nothing else frees.
	/// </summary>
	internal StringStringDict(IntPtr cPtr, bool cMemoryOwn) {
		this.swigCMemOwn = cMemoryOwn;
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	/// <summary>
	/// Lets other wrappers pass this map to native calls; a null wrapper becomes a HandleRef with a
	/// zero pointer instead of raising NullReferenceException.
	/// </summary>
	internal static HandleRef getCPtr(StringStringDict obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	/// <summary>
	/// Clears _dispose_lock first so that Dispose runs its body without taking a lock; the native
	/// delete still happens only if this wrapper owns the memory.
	/// </summary>
	~StringStringDict() {
		this._dispose_lock = false;
		this.Dispose();
	}

	/// <summary>
	/// Explicit calls lock on this, because _dispose_lock starts out true.
	/// </summary>
	public virtual void Dispose() {
		// The body can run more than once: ownership is cleared before the native delete and the
		// handle is reset to zero, so a second call deletes nothing.
		Action action = delegate() {
			bool flag = this.swigCPtr.Handle != IntPtr.Zero;
			if (flag) {
				bool flag2 = this.swigCMemOwn;
				if (flag2) {
					this.swigCMemOwn = false;
					sftoolPINVOKE.delete_StringStringDict(this.swigCPtr);
				}
				this.swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
			// Called even when the handle was already zero, so an explicitly disposed object is
			// always removed from finalization.
			GC.SuppressFinalize(this);
		};
		bool dispose_lock = this._dispose_lock;
		if (dispose_lock) {
			lock (this) {
				action();
				return;
			}
		}
		action();
	}

	/// <summary>
	/// The getter goes through the private getitemcopy rather than the public getitem, and the
	/// setter goes through setitem. A native error reaches the caller as the exception those
	/// helpers rethrow.
	/// </summary>
	public String this[String key] {
		get {
			return this.getitemcopy(key);
		}
		set {
			this.setitem(key, value);
		}
	}

	/// <summary>
	/// Makes two native calls, ContainsKey and then the indexer. For a missing key, value is null
	/// and false is returned.
	/// </summary>
	public bool TryGetValue(string key, out string value) {
		bool flag = this.ContainsKey(key);
		bool result;
		if (flag) {
			value = this[key];
			result = true;
		}
		else {
			value = default(string);
			result = false;
		}
		return result;
	}

	public int Count {
		get {
			// The native size is unsigned; this cast assumes the count fits in an int.
			return (int)this.size();
		}
	}

	public bool IsReadOnly {
		get {
			// Always reports writable; none of the mutators consult this flag.
			return false;
		}
	}

	/// <summary>
	/// Returns a new managed list, not a live view. Later changes to the map do not appear in it,
	/// and adding to it does not change the map.
	/// </summary>
	public global::System.Collections.Generic.ICollection<global::System.String> Keys {
		get {
			global::System.Collections.Generic.ICollection<global::System.String> result = new global::System.Collections.Generic.List<global::System.String>();
			int count = this.Count;
			// An empty map skips creating a native iterator altogether.
			bool flag = count > 0;
			if (flag) {
				IntPtr intPtr = this.create_iterator_begin();
				// Reads exactly Count keys in the order the native iterator yields them. The
				// iterator is never asked whether it has reached the end, so the map must not
				// change between reading Count and the end of this loop.
				for (int i = 0; i < count; i++) {
					result.Add(this.get_next_key(intPtr));
				}
				// Each iterator from create_iterator_begin is handed back here once its keys have
				// been read.
				this.destroy_iterator(intPtr);
			}
			return result;
		}
	}

	/// <summary>
	/// Built by enumerating this, so it takes one key snapshot plus one native lookup per key, and
	/// the values come out in the same order as Keys.
	/// </summary>
	public global::System.Collections.Generic.ICollection<global::System.String> Values {
		get {
			global::System.Collections.Generic.ICollection<global::System.String> result = new global::System.Collections.Generic.List<global::System.String>();
			foreach (global::System.Collections.Generic.KeyValuePair<string, string> keyValue in this) {
				result.Add(keyValue.Value);
			}
			return result;
		}
	}

	/// <summary>
	/// Forwards to Add(string, string), so a duplicate key is handled however the native Add
	/// handles it.
	/// </summary>
	public void Add(global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String> item) {
		this.Add(item.Key, item.Value);
	}

	public bool Remove(global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String> item) {
		// The && short-circuits: the key is removed only when its stored value equals item.Value,
		// and otherwise false is returned without a removal.
		return this.Contains(item) && this.Remove(item.Key);
	}

	public bool Contains(global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String> item) {
		// Uses the string == operator, so values are compared by content, ordinally, and two nulls
		// count as equal.
		bool flag = this[item.Key] == item.Value;
		return flag;
	}

	public void CopyTo(global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String>[] array) {
		// Starts at index 0, so array.Length must be at least Count.
		this.CopyTo(array, 0);
	}

	/// <summary>
	/// Checks run in this order: null, negative index, rank, then room. Example: with Count 3 and a
	/// 5-slot array, arrayIndex 2 passes (2 + 3 = 5, not above 5) and fills slots 2, 3 and 4, while
	/// arrayIndex 3 throws (3 + 3 = 6 &gt; 5).
	/// </summary>
	public void CopyTo(global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String>[] array, int arrayIndex) {
		bool flag = array == null;
		if (flag) {
			throw new ArgumentNullException("array");
		}
		bool flag2 = arrayIndex < 0;
		if (flag2) {
			throw new ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
		}
		bool flag3 = array.Rank > 1;
		if (flag3) {
			throw new ArgumentException("Multi dimensional array.", "array");
		}
		bool flag4 = arrayIndex + this.Count > array.Length;
		if (flag4) {
			throw new ArgumentException("Number of elements to copy is too large.");
		}
		// Takes a key snapshot first, then looks up each value separately, so every element costs
		// one more native call.
		global::System.Collections.Generic.IList<global::System.String> list = new global::System.Collections.Generic.List<global::System.String>(this.Keys);
		for (int i = 0; i < list.Count; i++) {
			String key = list[i];
			array.SetValue(new global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String>(key, this[key]), arrayIndex + i);
		}
	}

	/// <summary>
	/// Both interface forms return the same enumerator type as the public GetEnumerator.
	/// </summary>
	global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String>> global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String>>.GetEnumerator() {
		return new StringStringDict.StringStringDictEnumerator(this);
	}

	global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
		return new StringStringDict.StringStringDictEnumerator(this);
	}

	/// <summary>
	/// A foreach over a StringStringDict variable binds to this overload and gets the concrete
	/// enumerator without an interface cast.
	/// </summary>
	public StringStringDict.StringStringDictEnumerator GetEnumerator() {
		return new StringStringDict.StringStringDictEnumerator(this);
	}

	/// <summary>
	/// Allocates a native map and passes true for ownership, so this wrapper deletes it on Dispose.
	/// </summary>
	public StringStringDict() : this(sftoolPINVOKE.new_StringStringDict__SWIG_0(), true) {
		// Every native call in this class is followed by this check. An error raised during the
		// call is held in SWIGPendingException, and Retrieve returns it so it can be thrown as a
		// managed exception. Any new native call needs the same check directly after it.
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
	}

	/// <summary>
	/// Builds a new owned native map from the pointer of other; a null other is sent as a zero
	/// pointer.
	/// </summary>
	public StringStringDict(StringStringDict other) : this(sftoolPINVOKE.new_StringStringDict__SWIG_1(StringStringDict.getCPtr(other)), true) {
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
	}

	/// <summary>
	/// Private; callers read it through Count, which converts it to int.
	/// </summary>
	private uint size() {
		uint result = sftoolPINVOKE.StringStringDict_size(this.swigCPtr);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	/// <summary>
	/// Answers from the native side with one call and without the int conversion that Count
	/// applies.
	/// </summary>
	public bool empty() {
		bool result = sftoolPINVOKE.StringStringDict_empty(this.swigCPtr);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	/// <summary>
	/// Once the map's size changes, an enumerator created earlier stops at its next MoveNext,
	/// because the size no longer matches the one it recorded.
	/// </summary>
	public void Clear() {
		sftoolPINVOKE.StringStringDict_Clear(this.swigCPtr);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
	}

	/// <summary>
	/// Backs the indexer getter, and through it TryGetValue, Contains, CopyTo and enumeration.
	/// </summary>
	private string getitemcopy(string key) {
		string result = sftoolPINVOKE.StringStringDict_getitemcopy(this.swigCPtr, key);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	/// <summary>
	/// Public read that uses a separate native entry point from getitemcopy; for string values both
	/// return a managed string.
	/// </summary>
	public string getitem(string key) {
		string result = sftoolPINVOKE.StringStringDict_getitem(this.swigCPtr, key);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	/// <summary>
	/// Backs the indexer setter.
	/// </summary>
	private void setitem(string key, string x) {
		sftoolPINVOKE.StringStringDict_setitem(this.swigCPtr, key, x);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
	}

	/// <summary>
	/// TryGetValue calls this before reading a value.
	/// </summary>
	public bool ContainsKey(string key) {
		bool result = sftoolPINVOKE.StringStringDict_ContainsKey(this.swigCPtr, key);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	/// <summary>
	/// The Add(KeyValuePair) overload forwards here.
	/// </summary>
	public void Add(string key, string val) {
		sftoolPINVOKE.StringStringDict_Add(this.swigCPtr, key, val);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
	}

	/// <summary>
	/// Its result is also what Remove(KeyValuePair) returns once the value has matched.
	/// </summary>
	public bool Remove(string key) {
		bool result = sftoolPINVOKE.StringStringDict_Remove(this.swigCPtr, key);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	/// <summary>
	/// Returns a raw iterator pointer; Keys pairs each call with destroy_iterator.
	/// </summary>
	private IntPtr create_iterator_begin() {
		IntPtr result = sftoolPINVOKE.StringStringDict_create_iterator_begin(this.swigCPtr);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	/// <summary>
	/// Keys calls this Count times on the same iterator to collect every key.
	/// </summary>
	private string get_next_key(IntPtr swigiterator) {
		string result = sftoolPINVOKE.StringStringDict_get_next_key(this.swigCPtr, swigiterator);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	/// <summary>
	/// The iterator pointer must not be used after this call.
	/// </summary>
	private void destroy_iterator(IntPtr swigiterator) {
		sftoolPINVOKE.StringStringDict_destroy_iterator(this.swigCPtr, swigiterator);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
	}

	/// <summary>
	/// Walks a snapshot of the keys taken at construction and fetches each value from the map as it
	/// goes. The only check for changes is the map's Count recorded at construction.
	/// </summary>
	public sealed class StringStringDictEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String>>, IDisposable {
		/// <summary>
		/// Calls Keys once, which is one full native iterator pass, and records Count. An index of
		/// -1 with a null currentObject means enumeration has not started.
		/// </summary>
		public StringStringDictEnumerator(StringStringDict collection) {
			this.collectionRef = collection;
			this.keyCollection = new global::System.Collections.Generic.List<global::System.String>(collection.Keys);
			this.currentIndex = -1;
			this.currentObject = null;
			this.currentSize = this.collectionRef.Count;
		}

		/// <summary>
		/// Checks run in this order: not started (-1), past the recorded size, then no current
		/// pair. Example: on a 3-key map, if a key is added after the first MoveNext, the next
		/// MoveNext sees Count 4, which is not 3, returns false and clears currentObject, so
		/// Current then throws "Collection modified".
		/// </summary>
		public global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String> Current {
			get {
				bool flag = this.currentIndex == -1;
				if (flag) {
					throw new InvalidOperationException("Enumeration not started.");
				}
				bool flag2 = this.currentIndex > this.currentSize - 1;
				if (flag2) {
					throw new InvalidOperationException("Enumeration finished.");
				}
				bool flag3 = this.currentObject == null;
				if (flag3) {
					throw new InvalidOperationException("Collection modified.");
				}
				// currentObject holds the pair boxed as object so that null can mean there is no
				// current item.
				return (global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String>)this.currentObject;
			}
		}

		object global::System.Collections.IEnumerator.Current {
			get {
				return this.Current;
			}
		}

		/// <summary>
		/// Advances only while the next index is below the live Count and that Count still equals
		/// the size recorded at construction. Example: with 2 keys at index 0, 1 &lt; 2 and 2 == 2,
		/// so the index becomes 1; on the next call 2 &lt; 2 fails, and false is returned with the
		/// index left at 1.
		/// </summary>
		public bool MoveNext() {
			int num = this.collectionRef.Count;
			bool flag = this.currentIndex + 1 < num && num == this.currentSize;
			if (flag) {
				this.currentIndex++;
				global::System.String key = this.keyCollection[this.currentIndex];
				// The key comes from the snapshot, but the value is read through the indexer,
				// which is one native getitemcopy call per step.
				this.currentObject = new global::System.Collections.Generic.KeyValuePair<global::System.String, global::System.String>(key, this.collectionRef[key]);
			}
			else {
				this.currentObject = null;
			}
			return flag;
		}

		/// <summary>
		/// The position is cleared before the size check, so even when this throws, the enumerator
		/// is back before the first element. The key snapshot is not re-read.
		/// </summary>
		public void Reset() {
			this.currentIndex = -1;
			this.currentObject = null;
			bool flag = this.collectionRef.Count != this.currentSize;
			if (flag) {
				throw new InvalidOperationException("Collection modified.");
			}
		}

		/// <summary>
		/// Only clears the position; the key snapshot is a managed list, so there is no native
		/// iterator to release.
		/// </summary>
		public void Dispose() {
			this.currentIndex = -1;
			this.currentObject = null;
		}

		/// <summary>
		/// The map that values are read from on each step.
		/// </summary>
		private StringStringDict collectionRef;

		/// <summary>
		/// Keys copied at construction; the order of enumeration follows this list.
		/// </summary>
		private global::System.Collections.Generic.IList<global::System.String> keyCollection;

		/// <summary>
		/// -1 before the first MoveNext and after Reset or Dispose; otherwise the index into
		/// keyCollection.
		/// </summary>
		private int currentIndex;

		/// <summary>
		/// The boxed current pair, or null when there is none.
		/// </summary>
		private object currentObject;

		/// <summary>
		/// The map's Count at construction, compared on each MoveNext and Reset.
		/// </summary>
		private int currentSize;
	}

	/// <summary>
	/// The HandleRef keeps this wrapper reachable until a P/Invoke call that takes it returns. It
	/// holds a zero pointer after Dispose.
	/// </summary>
	private HandleRef swigCPtr;

	/// <summary>
	/// True while Dispose must delete the native map; it is cleared before the delete so the delete
	/// happens once.
	/// </summary>
	protected bool swigCMemOwn;

	/// <summary>
	/// True for explicit Dispose calls, which then lock on this; the finalizer sets it to false
	/// first.
	/// </summary>
	private bool _dispose_lock = true;
}

/// <summary>
/// Same design as StringStringDict, but each value is a StringList wrapper, so every value read
/// creates a new wrapper whose ownership decides who frees its native list.
/// </summary>
public class StringStringListDict : IDisposable, global::System.Collections.Generic.IDictionary<global::System.String, StringList>, global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<global::System.String, StringList>>, global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<global::System.String, StringList>> {
	/// <summary>
	/// Same ownership rule as StringStringDict: cMemoryOwn true makes Dispose delete the native
	/// map.
	/// </summary>
	internal StringStringListDict(IntPtr cPtr, bool cMemoryOwn) {
		this.swigCMemOwn = cMemoryOwn;
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(StringStringListDict obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	/// <summary>
	/// Same lock-free path as the StringStringDict finalizer.
	/// </summary>
	~StringStringListDict() {
		this._dispose_lock = false;
		this.Dispose();
	}

	public virtual void Dispose() {
		Action action = delegate() {
			bool flag = this.swigCPtr.Handle != IntPtr.Zero;
			if (flag) {
				bool flag2 = this.swigCMemOwn;
				if (flag2) {
					this.swigCMemOwn = false;
					sftoolPINVOKE.delete_StringStringListDict(this.swigCPtr);
				}
				this.swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
			GC.SuppressFinalize(this);
		};
		bool dispose_lock = this._dispose_lock;
		if (dispose_lock) {
			lock (this) {
				action();
				return;
			}
		}
		action();
	}

	/// <summary>
	/// The getter returns a new StringList from getitemcopy on every read. The setter passes the
	/// given list's pointer to setitem.
	/// </summary>
	public StringList this[String key] {
		get {
			return this.getitemcopy(key);
		}
		set {
			this.setitem(key, value);
		}
	}

	/// <summary>
	/// Costs a ContainsKey call plus a getitemcopy call; for a missing key, value is null.
	/// </summary>
	public bool TryGetValue(string key, out StringList value) {
		bool flag = this.ContainsKey(key);
		bool result;
		if (flag) {
			value = this[key];
			result = true;
		}
		else {
			value = null;
			result = false;
		}
		return result;
	}

	public int Count {
		get {
			return (int)this.size();
		}
	}

	public bool IsReadOnly {
		get {
			return false;
		}
	}

	/// <summary>
	/// Same snapshot rule as StringStringDict.Keys: exactly Count keys are read from one native
	/// iterator.
	/// </summary>
	public global::System.Collections.Generic.ICollection<global::System.String> Keys {
		get {
			global::System.Collections.Generic.ICollection<global::System.String> result = new global::System.Collections.Generic.List<global::System.String>();
			int count = this.Count;
			bool flag = count > 0;
			if (flag) {
				IntPtr intPtr = this.create_iterator_begin();
				for (int i = 0; i < count; i++) {
					result.Add(this.get_next_key(intPtr));
				}
				this.destroy_iterator(intPtr);
			}
			return result;
		}
	}

	/// <summary>
	/// Each element is a new StringList created with ownership, so each one frees its own native
	/// list when it is disposed or finalized.
	/// </summary>
	public global::System.Collections.Generic.ICollection<StringList> Values {
		get {
			global::System.Collections.Generic.ICollection<StringList> result = new global::System.Collections.Generic.List<StringList>();
			foreach (global::System.Collections.Generic.KeyValuePair<string, StringList> keyValue in this) {
				result.Add(keyValue.Value);
			}
			return result;
		}
	}

	public void Add(global::System.Collections.Generic.KeyValuePair<global::System.String, StringList> item) {
		this.Add(item.Key, item.Value);
	}

	public bool Remove(global::System.Collections.Generic.KeyValuePair<global::System.String, StringList> item) {
		return this.Contains(item) && this.Remove(item.Key);
	}

	public bool Contains(global::System.Collections.Generic.KeyValuePair<global::System.String, StringList> item) {
		bool flag = (object)this[item.Key] == (object)item.Value;
		return flag;
	}

	public void CopyTo(global::System.Collections.Generic.KeyValuePair<global::System.String, StringList>[] array) {
		this.CopyTo(array, 0);
	}

	/// <summary>
	/// Same checks and order as StringStringDict.CopyTo; each slot receives a StringList created by
	/// its own getitemcopy call.
	/// </summary>
	public void CopyTo(global::System.Collections.Generic.KeyValuePair<global::System.String, StringList>[] array, int arrayIndex) {
		bool flag = array == null;
		if (flag) {
			throw new ArgumentNullException("array");
		}
		bool flag2 = arrayIndex < 0;
		if (flag2) {
			throw new ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
		}
		bool flag3 = array.Rank > 1;
		if (flag3) {
			throw new ArgumentException("Multi dimensional array.", "array");
		}
		bool flag4 = arrayIndex + this.Count > array.Length;
		if (flag4) {
			throw new ArgumentException("Number of elements to copy is too large.");
		}
		global::System.Collections.Generic.IList<global::System.String> list = new global::System.Collections.Generic.List<global::System.String>(this.Keys);
		for (int i = 0; i < list.Count; i++) {
			String key = list[i];
			array.SetValue(new global::System.Collections.Generic.KeyValuePair<global::System.String, StringList>(key, this[key]), arrayIndex + i);
		}
	}

	global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<global::System.String, StringList>> global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<global::System.String, StringList>>.GetEnumerator() {
		return new StringStringListDict.StringStringListDictEnumerator(this);
	}

	global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
		return new StringStringListDict.StringStringListDictEnumerator(this);
	}

	public StringStringListDict.StringStringListDictEnumerator GetEnumerator() {
		return new StringStringListDict.StringStringListDictEnumerator(this);
	}

	/// <summary>
	/// Allocates a native map owned by this wrapper; the pending-exception check follows it as with
	/// every native call here.
	/// </summary>
	public StringStringListDict() : this(sftoolPINVOKE.new_StringStringListDict__SWIG_0(), true) {
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
	}

	/// <summary>
	/// A null other is passed to the native copy as a zero pointer.
	/// </summary>
	public StringStringListDict(StringStringListDict other) : this(sftoolPINVOKE.new_StringStringListDict__SWIG_1(StringStringListDict.getCPtr(other)), true) {
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
	}

	private uint size() {
		uint result = sftoolPINVOKE.StringStringListDict_size(this.swigCPtr);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	public bool empty() {
		bool result = sftoolPINVOKE.StringStringListDict_empty(this.swigCPtr);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	public void Clear() {
		sftoolPINVOKE.StringStringListDict_Clear(this.swigCPtr);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
	}

	/// <summary>
	/// Wraps the returned pointer with ownership true, so the new StringList deletes that native
	/// list when it is disposed.
	/// </summary>
	private StringList getitemcopy(string key) {
		StringList result = new StringList(sftoolPINVOKE.StringStringListDict_getitemcopy(this.swigCPtr, key), true);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	/// <summary>
	/// Wraps the returned pointer with ownership false: this StringList never deletes that native
	/// list, and its lifetime is left to the native side.
	/// </summary>
	public StringList getitem(string key) {
		StringList result = new StringList(sftoolPINVOKE.StringStringListDict_getitem(this.swigCPtr, key), false);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	/// <summary>
	/// StringList.getCPtr turns a null x into a zero pointer before the native call.
	/// </summary>
	private void setitem(string key, StringList x) {
		sftoolPINVOKE.StringStringListDict_setitem(this.swigCPtr, key, StringList.getCPtr(x));
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
	}

	public bool ContainsKey(string key) {
		bool result = sftoolPINVOKE.StringStringListDict_ContainsKey(this.swigCPtr, key);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	/// <summary>
	/// Passes only the pointer of val; the managed wrapper keeps its own ownership flag.
	/// </summary>
	public void Add(string key, StringList val) {
		sftoolPINVOKE.StringStringListDict_Add(this.swigCPtr, key, StringList.getCPtr(val));
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
	}

	public bool Remove(string key) {
		bool result = sftoolPINVOKE.StringStringListDict_Remove(this.swigCPtr, key);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	/// <summary>
	/// Keys pairs each call with destroy_iterator.
	/// </summary>
	private IntPtr create_iterator_begin() {
		IntPtr result = sftoolPINVOKE.StringStringListDict_create_iterator_begin(this.swigCPtr);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	private string get_next_key(IntPtr swigiterator) {
		string result = sftoolPINVOKE.StringStringListDict_get_next_key(this.swigCPtr, swigiterator);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
		return result;
	}

	private void destroy_iterator(IntPtr swigiterator) {
		sftoolPINVOKE.StringStringListDict_destroy_iterator(this.swigCPtr, swigiterator);
		bool pending = sftoolPINVOKE.SWIGPendingException.Pending;
		if (pending) {
			throw sftoolPINVOKE.SWIGPendingException.Retrieve();
		}
	}

	/// <summary>
	/// Same snapshot-and-count scheme as StringStringDictEnumerator; each step's value is a new
	/// owned StringList from the indexer.
	/// </summary>
	public sealed class StringStringListDictEnumerator : global::System.Collections.IEnumerator, global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<global::System.String, StringList>>, IDisposable {
		public StringStringListDictEnumerator(StringStringListDict collection) {
			this.collectionRef = collection;
			this.keyCollection = new global::System.Collections.Generic.List<global::System.String>(collection.Keys);
			this.currentIndex = -1;
			this.currentObject = null;
			this.currentSize = this.collectionRef.Count;
		}

		public global::System.Collections.Generic.KeyValuePair<global::System.String, StringList> Current {
			get {
				bool flag = this.currentIndex == -1;
				if (flag) {
					throw new InvalidOperationException("Enumeration not started.");
				}
				bool flag2 = this.currentIndex > this.currentSize - 1;
				if (flag2) {
					throw new InvalidOperationException("Enumeration finished.");
				}
				bool flag3 = this.currentObject == null;
				if (flag3) {
					throw new InvalidOperationException("Collection modified.");
				}
				return (global::System.Collections.Generic.KeyValuePair<global::System.String, StringList>)this.currentObject;
			}
		}

		object global::System.Collections.IEnumerator.Current {
			get {
				return this.Current;
			}
		}

		/// <summary>
		/// Same rule as StringStringDictEnumerator.MoveNext: it advances only while the next index
		/// is in range and Count is unchanged.
		/// </summary>
		public bool MoveNext() {
			int num = this.collectionRef.Count;
			bool flag = this.currentIndex + 1 < num && num == this.currentSize;
			if (flag) {
				this.currentIndex++;
				global::System.String key = this.keyCollection[this.currentIndex];
				this.currentObject = new global::System.Collections.Generic.KeyValuePair<global::System.String, StringList>(key, this.collectionRef[key]);
			}
			else {
				this.currentObject = null;
			}
			return flag;
		}

		/// <summary>
		/// Clears the position before the size check, so the enumerator is reset even when this
		/// throws.
		/// </summary>
		public void Reset() {
			this.currentIndex = -1;
			this.currentObject = null;
			bool flag = this.collectionRef.Count != this.currentSize;
			if (flag) {
				throw new InvalidOperationException("Collection modified.");
			}
		}

		public void Dispose() {
			this.currentIndex = -1;
			this.currentObject = null;
		}

		private StringStringListDict collectionRef;

		private global::System.Collections.Generic.IList<global::System.String> keyCollection;

		private int currentIndex;

		private object currentObject;

		private int currentSize;
	}

	/// <summary>
	/// Zero after Dispose; a HandleRef keeps the wrapper reachable during native calls.
	/// </summary>
	private HandleRef swigCPtr;

	/// <summary>
	/// True while Dispose must delete the native map.
	/// </summary>
	protected bool swigCMemOwn;

	/// <summary>
	/// The finalizer clears this so that Dispose skips the lock.
	/// </summary>
	private bool _dispose_lock = true;
}

/// <summary>
/// Carries a native pointer between native calls. It has no Dispose or finalizer and never frees
/// what it points to.
/// </summary>
public class SWIGTYPE_p_GarnoviaOp_ptr {
	/// <summary>
	/// futureUse is ignored; only the pointer is stored.
	/// </summary>
	internal SWIGTYPE_p_GarnoviaOp_ptr(IntPtr cPtr, bool futureUse) {
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	/// <summary>
	/// Creates an instance with a zero pointer, reachable only from derived classes.
	/// </summary>
	protected SWIGTYPE_p_GarnoviaOp_ptr() {
		this.swigCPtr = new HandleRef(null, IntPtr.Zero);
	}

	/// <summary>
	/// A null wrapper is passed to native code as a zero pointer.
	/// </summary>
	internal static HandleRef getCPtr(SWIGTYPE_p_GarnoviaOp_ptr obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	private HandleRef swigCPtr;
}

/// <summary>
/// Pointer carrier of the same shape as SWIGTYPE_p_GarnoviaOp_ptr; it frees nothing.
/// </summary>
public class SWIGTYPE_p_docbutton_t {
	internal SWIGTYPE_p_docbutton_t(IntPtr cPtr, bool futureUse) {
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	protected SWIGTYPE_p_docbutton_t() {
		this.swigCPtr = new HandleRef(null, IntPtr.Zero);
	}

	/// <summary>
	/// Null gives a zero-pointer HandleRef.
	/// </summary>
	internal static HandleRef getCPtr(SWIGTYPE_p_docbutton_t obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	private HandleRef swigCPtr;
}

/// <summary>
/// Pointer carrier with no ownership and no cleanup.
/// </summary>
public class SWIGTYPE_p_docstate_t {
	internal SWIGTYPE_p_docstate_t(IntPtr cPtr, bool futureUse) {
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	protected SWIGTYPE_p_docstate_t() {
		this.swigCPtr = new HandleRef(null, IntPtr.Zero);
	}

	internal static HandleRef getCPtr(SWIGTYPE_p_docstate_t obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	private HandleRef swigCPtr;
}

/// <summary>
/// Pointer carrier with no ownership and no cleanup.
/// </summary>
public class SWIGTYPE_p_docsyncstate_t {
	internal SWIGTYPE_p_docsyncstate_t(IntPtr cPtr, bool futureUse) {
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	protected SWIGTYPE_p_docsyncstate_t() {
		this.swigCPtr = new HandleRef(null, IntPtr.Zero);
	}

	internal static HandleRef getCPtr(SWIGTYPE_p_docsyncstate_t obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	private HandleRef swigCPtr;
}

/// <summary>
/// Pointer carrier; the wrapped memory is never released from this side.
/// </summary>
public class SWIGTYPE_p_fifo_work_queueT_std__string_t {
	internal SWIGTYPE_p_fifo_work_queueT_std__string_t(IntPtr cPtr, bool futureUse) {
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	protected SWIGTYPE_p_fifo_work_queueT_std__string_t() {
		this.swigCPtr = new HandleRef(null, IntPtr.Zero);
	}

	internal static HandleRef getCPtr(SWIGTYPE_p_fifo_work_queueT_std__string_t obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	private HandleRef swigCPtr;
}

/// <summary>
/// Pointer carrier; a protected constructor yields a zero pointer for subclasses.
/// </summary>
public class SWIGTYPE_p_f_bool__void {
	internal SWIGTYPE_p_f_bool__void(IntPtr cPtr, bool futureUse) {
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	protected SWIGTYPE_p_f_bool__void() {
		this.swigCPtr = new HandleRef(null, IntPtr.Zero);
	}

	internal static HandleRef getCPtr(SWIGTYPE_p_f_bool__void obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	private HandleRef swigCPtr;
}

/// <summary>
/// Pointer carrier with the same getCPtr null rule as the others.
/// </summary>
public class SWIGTYPE_p_f_p_q_const__char_v_______void {
	internal SWIGTYPE_p_f_p_q_const__char_v_______void(IntPtr cPtr, bool futureUse) {
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	protected SWIGTYPE_p_f_p_q_const__char_v_______void() {
		this.swigCPtr = new HandleRef(null, IntPtr.Zero);
	}

	internal static HandleRef getCPtr(SWIGTYPE_p_f_p_q_const__char_v_______void obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	private HandleRef swigCPtr;
}

/// <summary>
/// Pointer carrier; the futureUse flag of its constructor is unused.
/// </summary>
public class SWIGTYPE_p_f_q_const__bool__void {
	internal SWIGTYPE_p_f_q_const__bool__void(IntPtr cPtr, bool futureUse) {
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	protected SWIGTYPE_p_f_q_const__bool__void() {
		this.swigCPtr = new HandleRef(null, IntPtr.Zero);
	}

	internal static HandleRef getCPtr(SWIGTYPE_p_f_q_const__bool__void obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	private HandleRef swigCPtr;
}

/// <summary>
/// Pointer carrier with no Dispose.
/// </summary>
public class SWIGTYPE_p_f___void {
	internal SWIGTYPE_p_f___void(IntPtr cPtr, bool futureUse) {
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	protected SWIGTYPE_p_f___void() {
		this.swigCPtr = new HandleRef(null, IntPtr.Zero);
	}

	internal static HandleRef getCPtr(SWIGTYPE_p_f___void obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	private HandleRef swigCPtr;
}

/// <summary>
/// Pointer carrier; it stores only the HandleRef.
/// </summary>
public class SWIGTYPE_p_RelationshipSyncItem {
	internal SWIGTYPE_p_RelationshipSyncItem(IntPtr cPtr, bool futureUse) {
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	protected SWIGTYPE_p_RelationshipSyncItem() {
		this.swigCPtr = new HandleRef(null, IntPtr.Zero);
	}

	internal static HandleRef getCPtr(SWIGTYPE_p_RelationshipSyncItem obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	private HandleRef swigCPtr;
}

/// <summary>
/// Pointer carrier; nothing here opens, closes or frees the pointed-to object.
/// </summary>
public class SWIGTYPE_p_sqlite3 {
	internal SWIGTYPE_p_sqlite3(IntPtr cPtr, bool futureUse) {
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	protected SWIGTYPE_p_sqlite3() {
		this.swigCPtr = new HandleRef(null, IntPtr.Zero);
	}

	internal static HandleRef getCPtr(SWIGTYPE_p_sqlite3 obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	private HandleRef swigCPtr;
}

/// <summary>
/// Pointer carrier; unlike the dictionary classes, it exposes no operations on its contents.
/// </summary>
public class SWIGTYPE_p_std__listT_std__string_t {
	internal SWIGTYPE_p_std__listT_std__string_t(IntPtr cPtr, bool futureUse) {
		this.swigCPtr = new HandleRef(this, cPtr);
	}

	protected SWIGTYPE_p_std__listT_std__string_t() {
		this.swigCPtr = new HandleRef(null, IntPtr.Zero);
	}

	internal static HandleRef getCPtr(SWIGTYPE_p_std__listT_std__string_t obj) {
		bool flag = obj != null;
		HandleRef result;
		if (flag) {
			result = obj.swigCPtr;
		}
		else {
			result = new HandleRef(null, IntPtr.Zero);
		}
		return result;
	}

	/// <summary>
	/// The only state; it is set once in a constructor and never changed.
	/// </summary>
	private HandleRef swigCPtr;
}
}
