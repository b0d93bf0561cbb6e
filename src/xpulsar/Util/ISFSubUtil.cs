/*
 * Declares a facade over the Salesforce subsystem. It covers sync state and settings, schema and
 * layout lookup, SQL reads, quick actions, field service settings and list views. Sfsub returns
 * the underlying subsystem itself for work this facade does not wrap. Members are synchronous
 * apart from GetGlobalActions and GetLightningActionList, which return Tasks.
 */
using System.Threading.Tasks;
using System.Json;
using Newtonsoft.Json;
using System.Collections.Generic;
using Garnovia;
using PCLStorage;
using Autofac;

namespace xpulsar.Util
{
    using Pulsar = xpulsar.Util;
    public interface ISFSubUtil
    {
	    ISalesforceSubsystem Sfsub();

        SalesforceSyncInfo GetSyncInfo();
        /// <summary>
        /// Hands back four values through out parameters in one call, so visibility, pass number,
        /// status text and percent done come from the same read.
        /// </summary>
        void GetSyncProgressInfo(out bool isVisible, out int passNumber, out string statusText, out double percentDone);
        Dictionary<string, string> GetSyncProgressDetails();

        bool HaveSObject(string sobjectType);
        bool SObjectHasField(string sobjectType, string fieldName);
        string ValueForSObjectField(string sobjectType, string sobjectId, string fieldName);
        string GetSObjectSchemaJson(string sobjectType);
        string GetSObjectLayoutJson(string sobjectType, string recordTypeId);
        DictList GetSObjectSearchLayoutFields(string sobjectType);
        /// <summary>
        /// Returns a new data list, unlike ISalesforceSubsystemAdapter.readSqlList, which fills a
        /// caller's list and reports through an ErrorContainer.
        /// </summary>
        SObjectDataList ReadSQLList(string sqlQuery);

        void SetSyncListViewDisabledObjectTypeList(StringList disabledObjectList);
        void SetSyncConflictResolvePolicy(SyncConflictResolvePolicy_t policyType);
        void UpdateGlobalSyncConflictResolvePolicy(SyncConflictResolvePolicy_t policyType);
        void ClearFieldLevelSyncPolicyMap();
        string FieldLevelPolicyKey(string objectType, string policyKey);
        void SetFieldLevelSyncPolicyMap(SyncConflictResolvePolicyDict policyMap);
        void UpdateIndividualSyncConflictPoliciesForObjects(IList<string> sObjects);
        void UpdateSyncFieldsForObjects(IList<string> sObjects);
        void SetMetadataSyncEnabled(bool isEnabled);
        void UpdateSyncObjectsLastModifiedDate();
        void SetReachabilityOnNextSync();
        void SetServerDeletesShouldCascadeLocalDeletes();

        /// <summary>
        /// Takes the list by ref, so the method can replace the caller's StringList instance, not
        /// only change its contents.
        /// </summary>
        void ParseSyncObjectSetting(ref StringList syncObjectList);
        StringList SortObjectListWithHacks(StringList unsortedList);

        /// <summary>
        /// Quick action and field service members follow a lowercase get/set naming style, unlike
        /// the rest of this interface.
        /// </summary>
        void setQuickActionsEnabled(bool quickActionsEnabled);
        bool getQuickActionsEnabled();
        Dictionary<string, string> getQuickActionDictionary(string quickActionName);
        string getQuickActionLayout(string quickActionName);
        List<LayoutObject.QuickActionListItem> getQuickActionListForSObjectType(string sobjectType, string recordTypeId);

        void setFieldServiceEnabled(bool fieldServiceEnabled);
        bool getFieldServiceEnabled();
        bool getFieldServiceFullEditOnRecordsEnabled();
        string getFieldServiceMobileSettingsId();
        Dictionary<string, string> getFieldServiceMobileSettings();
        bool getUserPermission(string permissionName);
        /// <summary>
        /// fsmsId defaults to null, so callers may pass only the object type.
        /// </summary>
        List<System.Collections.Generic.Dictionary<string, string>> getAppExtensionsForObjectType(string sobjectType, string fsmsId = null);
        Task<List<Dictionary<string,string>>> GetGlobalActions();
        Task<List<Dictionary<string,string>>> GetLightningActionList(string sobjectType,string objectId, string recordTypeId);
        Dictionary<string, string> getFieldServiceReportDictionary();
        string getFieldServiceDefaultTemplateId();
        string getFieldServiceTemplate(string templateId);
        Dictionary<string, string> getFieldServiceFlowDictionary();
        string getFieldServiceFlow(string flowId);

        Dictionary<string, string> GetListViewDictionaryForObject(string objectType);

        /// <summary>
        /// Same signature as ISalesforceSubsystemAdapter.GetListViewFullDictionary, giving a list
        /// view definition as string-to-object entries.
        /// </summary>
        Dictionary<string,object> GetListViewFullDictionary(string objectType, string listViewId);

        void SetInitialFilterLimits();
        /// <summary>
        /// Follows the try pattern: the bool says whether a clause was found, and orderBy carries
        /// it back.
        /// </summary>
        bool GetListOrderByClause(string listId, out string orderBy);
    }
}
