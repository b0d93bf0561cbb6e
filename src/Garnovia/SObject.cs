/*
 * Wraps a native object reached through the sftoolPINVOKE entry points. Each instance keeps a
 * pointer to native memory in swigCPtr, and each public member forwards to a matching native
 * function with that pointer as its first argument. After every native call the wrapper checks
 * SWIGPendingException.Pending and rethrows the recorded error, so native failures reach .NET
 * callers as exceptions once the call has returned. swigCMemOwn records whether this wrapper must
 * delete the native memory; Dispose does that at most once, with the finalizer as a fallback.
 * Returned wrappers are built with an ownership flag of false, except for getBoolFieldsMap and
 * getBase64FieldsMap, which pass true.
 */
namespace Garnovia {
using System;
using System.Runtime.InteropServices;

public class SObject : IDisposable {
  /// <summary>
  /// Native pointer plus its managed owner. HandleRef keeps this wrapper reachable for the length
  /// of each P/Invoke call, so the finalizer cannot run while native code still uses the pointer.
  /// After Dispose it holds IntPtr.Zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper is responsible for deleting the native object. Dispose sets it
  /// back to false before calling delete_SObject, so the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Decides whether Dispose takes lock(this). It stays true for explicit calls; the finalizer sets
  /// it to false first so that its own call runs without the lock.
  /// </summary>
  private bool _dispose_lock = true;

  /// <summary>
  /// Wraps an existing native pointer without allocating. The public constructors pass true for
  /// cMemoryOwn, and the getters in other classes can pass false to build a view that Dispose will
  /// not delete.
  /// </summary>
  internal SObject(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Converts a possibly null wrapper into the handle that native calls expect. A null argument
  /// becomes a HandleRef over IntPtr.Zero instead of throwing, so the native side receives a zero
  /// pointer.
  /// </summary>
  internal static HandleRef getCPtr(SObject obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SObject() {
    // The finalizer clears the lock flag before calling Dispose, so this path runs the cleanup
    // directly and does not take a monitor on the object.
    _dispose_lock = false;
    Dispose();
  }

  /// <summary>
  /// Virtual, so a subclass can extend cleanup. Calling it several times is allowed: with an owned
  /// object, the first call deletes and zeroes the handle, and a second call sees IntPtr.Zero and
  /// only calls SuppressFinalize again.
  /// </summary>
  public virtual void Dispose() {
		Action a = () => {
			if(swigCPtr.Handle != IntPtr.Zero) {
				// Only owned memory is deleted. A wrapper built with cMemoryOwn false just drops
				// its pointer.
				if (swigCMemOwn) {
					swigCMemOwn = false;
					sftoolPINVOKE.delete_SObject(swigCPtr);
				}
				// Zeroes the handle after any delete, so later calls to Dispose skip this block.
				// Methods called after this point pass a zero pointer to native code.
				swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
			// Runs on every path, including when the handle was already zero, so the finalizer is
			// skipped once Dispose has run explicitly.
			GC.SuppressFinalize(this);
			return;
		};
		// The lock serializes concurrent explicit Dispose calls on one instance, so the owned
		// check and the delete cannot interleave.
		if(_dispose_lock) {
			lock(this) {
				a.Invoke();
			}
		}
		else {
			a.Invoke();
		}
	}
 
  /// <summary>
  /// Each public constructor allocates a new native object and owns it (true). It then checks the
  /// pending-error flag, because the native constructor reports failure there and not through its
  /// return value.
  /// </summary>
  public SObject() : this(sftoolPINVOKE.new_SObject__SWIG_0(), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public SObject(string objectType) : this(sftoolPINVOKE.new_SObject__SWIG_1(objectType), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a new owned native object from arg0's handle. A null arg0 passes a zero pointer through
  /// getCPtr.
  /// </summary>
  public SObject(SObject arg0) : this(sftoolPINVOKE.new_SObject__SWIG_2(SObject.getCPtr(arg0)), true) {
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Five-argument form that passes onlyFilterCustomFields. It maps to the native entry ending
  /// __SWIG_0, while the four-argument overload below maps to __SWIG_1 and omits that flag.
  /// </summary>
  public bool parseDescribeResponseJSON(string response, bool customFieldsMapValid, SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t customFieldsMap, bool ignoreCustomFields, bool onlyFilterCustomFields) {
    bool ret = sftoolPINVOKE.SObject_parseDescribeResponseJSON__SWIG_0(swigCPtr, response, customFieldsMapValid, SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t.getCPtr(customFieldsMap), ignoreCustomFields, onlyFilterCustomFields);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool parseDescribeResponseJSON(string response, bool customFieldsMapValid, SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t customFieldsMap, bool ignoreCustomFields) {
    bool ret = sftoolPINVOKE.SObject_parseDescribeResponseJSON__SWIG_1(swigCPtr, response, customFieldsMapValid, SWIGTYPE_p_std__mapT_std__string_unsigned_int_std__lessT_std__string_t_t.getCPtr(customFieldsMap), ignoreCustomFields);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Id is filled by the native call through an out parameter. The bool result comes from native
  /// code, and any pending error throws before it is returned.
  /// </summary>
  public bool parseCreateResponseJSON(string response, out string Id) {
    bool ret = sftoolPINVOKE.SObject_parseCreateResponseJSON(swigCPtr, response, out Id);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This overload writes parsed values into the caller's entries vector and returns
  /// lastModifiedDate through an out parameter. The next overload fills an SObjectData instead.
  /// </summary>
  public bool parseObjectResponseJSON(string response, SWIGTYPE_p_std__vectorT_SObjectFieldValueListEntry_t entries, out string lastModifiedDate) {
    bool ret = sftoolPINVOKE.SObject_parseObjectResponseJSON__SWIG_0(swigCPtr, response, SWIGTYPE_p_std__vectorT_SObjectFieldValueListEntry_t.getCPtr(entries), out lastModifiedDate);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool parseObjectResponseJSON(string response, SObjectData value) {
    bool ret = sftoolPINVOKE.SObject_parseObjectResponseJSON__SWIG_1(swigCPtr, response, SObjectData.getCPtr(value));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The JSON produced for the request comes back through the out parameter named responseBody. A
  /// null value passes a zero pointer to native code.
  /// </summary>
  public bool appendCreateRequestJSON(SObjectData value, out string responseBody) {
    bool ret = sftoolPINVOKE.SObject_appendCreateRequestJSON(swigCPtr, SObjectData.getCPtr(value), out responseBody);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool appendUpdateRequestJSON(SObjectData value, out string responseBody) {
    bool ret = sftoolPINVOKE.SObject_appendUpdateRequestJSON(swigCPtr, SObjectData.getCPtr(value), out responseBody);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Shorter form that passes only the suffix. The overload below adds a field list and a dropTable
  /// flag and maps to a separate native entry.
  /// </summary>
  public void appendSchemaCreateSql(string suffix, out string sql) {
    sftoolPINVOKE.SObject_appendSchemaCreateSql__SWIG_0(swigCPtr, suffix, out sql);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void appendSchemaCreateSql(string suffix, StringList fieldList, bool dropTable, out string sql) {
    sftoolPINVOKE.SObject_appendSchemaCreateSql__SWIG_1(swigCPtr, suffix, StringList.getCPtr(fieldList), dropTable, out sql);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Note the parameter order: sql comes before garnoviaOnly. The overload without garnoviaOnly
  /// maps to a different native entry, not to a default value.
  /// </summary>
  public void appendSchemaCreateIndexesSql(string suffix, out string sql, bool garnoviaOnly) {
    sftoolPINVOKE.SObject_appendSchemaCreateIndexesSql__SWIG_0(swigCPtr, suffix, out sql, garnoviaOnly);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void appendSchemaCreateIndexesSql(string suffix, out string sql) {
    sftoolPINVOKE.SObject_appendSchemaCreateIndexesSql__SWIG_1(swigCPtr, suffix, out sql);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public void appendSchemaCreateIndexSql(string suffix, out string sql, string fieldName) {
    sftoolPINVOKE.SObject_appendSchemaCreateIndexSql(swigCPtr, suffix, out sql, fieldName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns two strings through out parameters: the SQL and fieldsString, both filled by the
  /// native call from the given field list.
  /// </summary>
  public void appendSchemaCreateFTSSql(out string sql, StringList fields, out string fieldsString) {
    sftoolPINVOKE.SObject_appendSchemaCreateFTSSql(swigCPtr, out sql, StringList.getCPtr(fields), out fieldsString);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each of the three lists is converted with getCPtr, so any of them may be null and is then
  /// passed as a zero pointer.
  /// </summary>
  public void createIndexesFromFilterListSql(out string sql, StringList filterFields, StringList searchLayoutFields, StringList additionalFields) {
    sftoolPINVOKE.SObject_createIndexesFromFilterListSql(swigCPtr, out sql, StringList.getCPtr(filterFields), StringList.getCPtr(searchLayoutFields), StringList.getCPtr(additionalFields));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public string buildSoqlWaveQuery(SoqlWaveQueryArgs args) {
    string ret = sftoolPINVOKE.SObject_buildSoqlWaveQuery(swigCPtr, SoqlWaveQueryArgs.getCPtr(args));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Builds a filter string natively from the flags, the per-type map and ownerIdList. The map and
  /// the list are passed by handle, not copied on the managed side.
  /// </summary>
  public string calculateOwnerIdFilter(bool useOrClause, string sobjectType, SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t shouldIgnoreUserIdFilterObjectMap, bool filterByUserId, StringList ownerIdList) {
    string ret = sftoolPINVOKE.SObject_calculateOwnerIdFilter(swigCPtr, useOrClause, sobjectType, SWIGTYPE_p_std__mapT_std__string_bool_std__lessT_std__string_t_t.getCPtr(shouldIgnoreUserIdFilterObjectMap), filterByUserId, StringList.getCPtr(ownerIdList));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string buildSoqlTeamAccountsWaveQuery(bool firstSync, SoqlQueryType_t queryType, string beginDate, string endDate, StringList accountIdList, string ownerIdPredicate, int offset, int limit) {
    // The enum is cast to int for the native call, so the SoqlQueryType_t values must match the
    // integers the native side expects. offset and limit pass through unchanged.
    string ret = sftoolPINVOKE.SObject_buildSoqlTeamAccountsWaveQuery(swigCPtr, firstSync, (int)queryType, beginDate, endDate, StringList.getCPtr(accountIdList), ownerIdPredicate, offset, limit);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Fills the caller's dictionary through its handle and returns nothing. Results appear only in
  /// categoriesForStageType.
  /// </summary>
  public void forecastCategoriesForStageType(StringStringListDict categoriesForStageType) {
    sftoolPINVOKE.SObject_forecastCategoriesForStageType(swigCPtr, StringStringListDict.getCPtr(categoriesForStageType));
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public string getSoqlFieldList() {
    string ret = sftoolPINVOKE.SObject_getSoqlFieldList(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getObjectType() {
    string ret = sftoolPINVOKE.SObject_getObjectType(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isChatterFeedType() {
    bool ret = sftoolPINVOKE.SObject_isChatterFeedType(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getTableName() {
    string ret = sftoolPINVOKE.SObject_getTableName(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getKeyPrefix() {
    string ret = sftoolPINVOKE.SObject_getKeyPrefix(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getLabel() {
    string ret = sftoolPINVOKE.SObject_getLabel(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getLabelPlural() {
    string ret = sftoolPINVOKE.SObject_getLabelPlural(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getLastModifiedDateFieldName() {
    string ret = sftoolPINVOKE.SObject_getLastModifiedDateFieldName(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void setLastModifiedDateFieldName(string lastModifiedDateFieldName) {
    sftoolPINVOKE.SObject_setLastModifiedDateFieldName(swigCPtr, lastModifiedDateFieldName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public SObjectFieldSchemaListEntries getFields() {
    // Built with ownership false, so disposing the returned list does not delete the native memory
    // it points to. The same holds for getFieldsMap, getChildRelationships and
    // getChildRelationshipMap.
    SObjectFieldSchemaListEntries ret = new SObjectFieldSchemaListEntries(sftoolPINVOKE.SObject_getFields(swigCPtr), false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectFieldSchemaListEntryDict getFieldsMap() {
    SObjectFieldSchemaListEntryDict ret = new SObjectFieldSchemaListEntryDict(sftoolPINVOKE.SObject_getFieldsMap(swigCPtr), false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getFieldsCsv() {
    string ret = sftoolPINVOKE.SObject_getFieldsCsv(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getFieldsMinusBase64Csv() {
    string ret = sftoolPINVOKE.SObject_getFieldsMinusBase64Csv(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getLocalFieldsCsv() {
    string ret = sftoolPINVOKE.SObject_getLocalFieldsCsv(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string getLocalFieldsMinusBase64Csv() {
    string ret = sftoolPINVOKE.SObject_getLocalFieldsMinusBase64Csv(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool hasField(string fieldName) {
    bool ret = sftoolPINVOKE.SObject_hasField(swigCPtr, fieldName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool hasChildRelationship(string relationshipName) {
    bool ret = sftoolPINVOKE.SObject_hasChildRelationship(swigCPtr, relationshipName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool hasRelationship(string relationshipName) {
    bool ret = sftoolPINVOKE.SObject_hasRelationship(swigCPtr, relationshipName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_std__mapT_std__string_int_std__lessT_std__string_t_t getBoolFieldsMap() {
    // Unlike the schema getters, this wrapper is built with ownership true, so the returned map is
    // the caller's to dispose. getBase64FieldsMap follows the same rule.
    SWIGTYPE_p_std__mapT_std__string_int_std__lessT_std__string_t_t ret = new SWIGTYPE_p_std__mapT_std__string_int_std__lessT_std__string_t_t(sftoolPINVOKE.SObject_getBoolFieldsMap(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_std__mapT_std__string_int_std__lessT_std__string_t_t getBase64FieldsMap() {
    SWIGTYPE_p_std__mapT_std__string_int_std__lessT_std__string_t_t ret = new SWIGTYPE_p_std__mapT_std__string_int_std__lessT_std__string_t_t(sftoolPINVOKE.SObject_getBase64FieldsMap(swigCPtr), true);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectFieldSchemaListEntry getFieldSchema(string fieldName) {
    IntPtr cPtr = sftoolPINVOKE.SObject_getFieldSchema(swigCPtr, fieldName);
    // A zero pointer from native code becomes null, so a field that is not found yields null
    // instead of a wrapper over address zero. The wrapper is not owned. The error check runs after
    // the wrapper is built, so a pending error still throws.
    SObjectFieldSchemaListEntry ret = (cPtr == IntPtr.Zero) ? null : new SObjectFieldSchemaListEntry(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectRelationship getChildRelationshipSchema(string relationshipName) {
    IntPtr cPtr = sftoolPINVOKE.SObject_getChildRelationshipSchema(swigCPtr, relationshipName);
    // Null when native code returns a zero pointer. Otherwise the wrapper is built with ownership
    // false.
    SObjectRelationship ret = (cPtr == IntPtr.Zero) ? null : new SObjectRelationship(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectFieldSchemaListEntry getFieldSchemaForRelationship(string relationshipName) {
    IntPtr cPtr = sftoolPINVOKE.SObject_getFieldSchemaForRelationship(swigCPtr, relationshipName);
    SObjectFieldSchemaListEntry ret = (cPtr == IntPtr.Zero) ? null : new SObjectFieldSchemaListEntry(cPtr, false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The name comes back only through the out parameter; the method has no return value.
  /// </summary>
  public void getNameField(out string fieldName) {
    sftoolPINVOKE.SObject_getNameField(swigCPtr, out fieldName);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool isCreateable() {
    bool ret = sftoolPINVOKE.SObject_isCreateable(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isUpdateable() {
    bool ret = sftoolPINVOKE.SObject_isUpdateable(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isDeleteable() {
    bool ret = sftoolPINVOKE.SObject_isDeleteable(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isLayoutable() {
    bool ret = sftoolPINVOKE.SObject_isLayoutable(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isFeedEnabled() {
    bool ret = sftoolPINVOKE.SObject_isFeedEnabled(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isReplicable() {
    bool ret = sftoolPINVOKE.SObject_isReplicable(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool isCompactLayoutable() {
    bool ret = sftoolPINVOKE.SObject_isCompactLayoutable(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectRelationshipList getChildRelationships() {
    SObjectRelationshipList ret = new SObjectRelationshipList(sftoolPINVOKE.SObject_getChildRelationships(swigCPtr), false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SObjectRelationshipDict getChildRelationshipMap() {
    SObjectRelationshipDict ret = new SObjectRelationshipDict(sftoolPINVOKE.SObject_getChildRelationshipMap(swigCPtr), false);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Result taken directly from the native call on this instance, with no caching on the managed
  /// side.
  /// </summary>
  public bool hasBase64Field() {
    bool ret = sftoolPINVOKE.SObject_hasBase64Field(swigCPtr);
    if (sftoolPINVOKE.SWIGPendingException.Pending) throw sftoolPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
}
