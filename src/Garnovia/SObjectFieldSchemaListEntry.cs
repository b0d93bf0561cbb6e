/*
 * Wraps a native field-schema record behind a handle and forwards every property and method to a
 * matching sftoolPINVOKE call. After each native call, the code checks SWIGPendingException and
 * rethrows any exception the native side queued before a value reaches the caller. Whether this
 * wrapper deletes the native object is set once at construction by the ownership flag. Dispose and
 * the finalizer both clear that flag and the handle in the same shared routine. The list-valued
 * getters hand back non-owning wrappers around pointers read from this record, and the setters
 * pass a wrapper's handle into it.
 */
using System;
using System.Runtime.InteropServices;

namespace Garnovia {

public class SObjectFieldSchemaListEntry : IDisposable {
  /// <summary>
  /// Handle to the native object passed to every native call. HandleRef keeps this wrapper
  /// reachable for the length of each P/Invoke, so the finalizer cannot run mid-call. Dispose
  /// resets it to a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object. It is cleared before the delete
  /// call, so a second Dispose cannot delete it again.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Starts true for explicit Dispose calls. The finalizer sets it false so its pass skips the
  /// lock.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// Wraps an existing native pointer without creating anything. The getters below pass false for
  /// cMemoryOwn, so those wrappers never free what they point at.
  /// </summary>
  internal SObjectFieldSchemaListEntry(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so the list setters can forward a null value without
  /// dereferencing it.
  /// </summary>
  internal static HandleRef getCPtr(SObjectFieldSchemaListEntry obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose never ran, since Dispose suppresses finalization. It clears the lock flag
  /// first so the finalizer thread does not take the monitor on this object.
  /// </summary>
  ~SObjectFieldSchemaListEntry() {
      _dispose_lock = false;
      Dispose();
  }

  /// <summary>
  /// Both paths run the same delegate. The only difference is whether it runs under lock(this).
  /// Calling Dispose again finds a zero handle and deletes nothing.
  /// </summary>
  public virtual void Dispose() {
    Action d = delegate {
	    if(swigCPtr.Handle != IntPtr.Zero) {
	      if (swigCMemOwn) {
	        // Ownership is dropped before the delete, so even a reentrant or repeated call sees
	        // false and cannot free the native object twice.
	        swigCMemOwn = false;
	        sftoolPINVOKE.delete_SObjectFieldSchemaListEntry(swigCPtr);
	      }
	      // After this, every accessor passes a zero handle to the native side.
	      swigCPtr = new HandleRef(null, IntPtr.Zero);
	    }
	    // Runs even when the handle was already zero, so any explicit Dispose stops the finalizer
	    // from running later.
	    GC.SuppressFinalize(this);
	  };
	// The lock serializes concurrent Dispose calls on one instance. Outside code that locks on
	// this same instance contends for the same monitor.
	if(_dispose_lock) {
	  	lock(this) {
	    	d();
		}
	} else {
	    d();
	}
}

  /// <summary>
  /// Creates a new native object and owns it, so Dispose or the finalizer will delete it. Any
  /// exception the native constructor queued is raised here.
  /// </summary>
  public SObjectFieldSchemaListEntry() : this(sftoolPINVOKE.new_SObjectFieldSchemaListEntry(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Because sql is an out parameter, whatever the caller's variable held is not sent in. The
  /// result is only the string the native call writes back from this record's state.
  /// </summary>
  public void appendSchemaCreateSql(out string sql) {
    // If the native side queues an exception, sql is still assigned by the call before the check
    // below throws.
    sftoolPINVOKE.SObjectFieldSchemaListEntry_appendSchemaCreateSql(swigCPtr, out sql);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Only the handle is passed, so the answer comes from the native record's current fields, not
  /// from any managed state.
  /// </summary>
  public bool isNumeric() {
    // The result is captured first, but a pending native exception takes precedence over returning
    // it.
    bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_isNumeric(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// No managed copy is kept, so each get reads the native field again and sees writes made through
  /// any wrapper on the same object.
  /// </summary>
  public bool autoNumber {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_autoNumber_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_autoNumber_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool calculated {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_calculated_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_calculated_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Strings are marshalled across the boundary on every get and set. Repeated reads therefore cost
  /// a native call each time.
  /// </summary>
  public string calculatedFormula {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_calculatedFormula_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_calculatedFormula_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Stored as a plain native flag. Nothing in the managed code ties it to calculatedFormula.
  /// </summary>
  public bool formulaTreatNullNumberAsZero {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_formulaTreatNullNumberAsZero_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_formulaTreatNullNumberAsZero_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool groupable {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_groupable_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_groupable_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool sortable {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_sortable_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_sortable_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool clientOnly {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_clientOnly_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_clientOnly_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Passed through unchecked, so negative or oversized values reach the native field as given.
  /// </summary>
  public int length {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_length_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_length_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Like the other string properties, the getter makes a native call per read with no managed
  /// caching.
  /// </summary>
  public string name {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_name_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_name_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool nameField {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_nameField_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_nameField_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string type {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_type_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_type_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string label {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_label_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_label_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// A separate flag from defaultValue. Setting one does not touch the other in managed code.
  /// </summary>
  public bool defaultValueNull {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_defaultValueNull_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_defaultValueNull_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string defaultValue {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_defaultValue_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_defaultValue_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Paired with defaultValueFormula only by name. Both are independent native fields as far as
  /// this wrapper goes.
  /// </summary>
  public bool defaultValueFormulaNull {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_defaultValueFormulaNull_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_defaultValueFormulaNull_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string defaultValueFormula {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_defaultValueFormula_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_defaultValueFormula_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool defaultedOnCreate {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_defaultedOnCreate_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_defaultedOnCreate_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool nillable {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_nillable_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_nillable_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool custom {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_custom_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_custom_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool updateable {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_updateable_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_updateable_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// No managed check relates precision, scale and digits. Any int combination is stored as given.
  /// </summary>
  public int precision {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_precision_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_precision_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Stored without validation, like precision.
  /// </summary>
  public int scale {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_scale_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_scale_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Stored without validation, like precision and scale.
  /// </summary>
  public int digits {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_digits_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_digits_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool createable {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_createable_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_createable_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string relationshipName {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_relationshipName_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_relationshipName_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The setter passes the wrapper's handle, so null becomes a zero handle. The getter returns null
  /// for a zero pointer, otherwise a non-owning wrapper.
  /// </summary>
  public StringList picklistValues {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_picklistValues_set(swigCPtr, StringList.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SObjectFieldSchemaListEntry_picklistValues_get(swigCPtr);
      // A fresh wrapper is built on each read, so two reads never return the same C# reference.
      // Disposing one frees nothing because it was created with cMemoryOwn false.
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, false);
      // The wrapper is built before the pending-exception check. If a native exception is pending,
      // that wrapper is dropped and the exception is thrown instead.
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same shape as picklistValues: null maps to a zero handle on set, and get returns a new
  /// non-owning wrapper or null.
  /// </summary>
  public StringList referenceTo {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_referenceTo_set(swigCPtr, StringList.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SObjectFieldSchemaListEntry_referenceTo_get(swigCPtr);
      // Non-owning, so the returned list does not delete native memory when disposed or finalized.
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Follows the list pattern with SObjectPickListEntries. getCPtr turns a null value into a zero
  /// handle for the native setter.
  /// </summary>
  public SObjectPickListEntries picklistEntries {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_picklistEntries_set(swigCPtr, SObjectPickListEntries.getCPtr(value));
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = sftoolPINVOKE.SObjectFieldSchemaListEntry_picklistEntries_get(swigCPtr);
      // A zero pointer yields null. Otherwise the caller gets a new wrapper with no ownership of
      // the native entries.
      SObjectPickListEntries ret = (cPtr == IntPtr.Zero) ? null : new SObjectPickListEntries(cPtr, false);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Stored as an independent native flag. The wrapper does not check it against controllerName.
  /// </summary>
  public bool dependentPicklist {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_dependentPicklist_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_dependentPicklist_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Another plain native flag with a get and set round trip per access.
  /// </summary>
  public bool restrictedPicklist {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_restrictedPicklist_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_restrictedPicklist_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Passed straight through as a string, with no managed validation against other picklist fields.
  /// </summary>
  public string controllerName {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_controllerName_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_controllerName_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read and written through the native field on every access, with no managed caching.
  /// </summary>
  public string extraTypeInfo {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_extraTypeInfo_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_extraTypeInfo_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The last forwarded flag. It follows the same set-then-check and get-then-check order as every
  /// accessor above.
  /// </summary>
  public bool polymorphicForeignKey {
    set {
      sftoolPINVOKE.SObjectFieldSchemaListEntry_polymorphicForeignKey_set(swigCPtr, value);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      bool ret = sftoolPINVOKE.SObjectFieldSchemaListEntry_polymorphicForeignKey_get(swigCPtr);
      if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
