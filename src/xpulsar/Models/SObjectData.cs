/*
 * Defines the record data model contract and the related list contract. The data model loads a
 * record and keeps field values in memory, readable in formatted or raw form. It tracks which
 * fields changed and whether the user made a change, holds local PSL strings per validation
 * action, and saves the record. Each related list exposes its columns, sort, parent link and
 * pricebook choices.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace xpulsar.Models
{
    using Pulsar = xpulsar.Util;
    public delegate void DeleteRelatedObjectHandler(SObjectViewModel parentModel, DeleteRelatedObjectEventArgs e);

    public interface IObjectDataModel : INotifyPropertyChanged, Pulsar.LUDisposable
    {
        string FormattedValueForFieldInMemory(string fieldName);
        string ValueForFieldComponents(List<Pulsar.SFLayoutFieldInfo> fields);
        string RawValueForFieldInMemoryExceptNumeric(string fieldName);
        /// <summary>
        /// Returns a Task. The two trailing parameters default to true and null, so most callers
        /// pass only the field name and value.
        /// </summary>
        Task SaveFieldInMemory(string fieldName, string fieldValue, bool shouldUpdateDeprecatedPSLFormulaFields = true,
            string outputJSON = null);
        string RawValueForFieldInMemory(string fieldName);
        bool UserMadeAChange { get; }
        HashSet<string> UpdatedFields { get; set; }
        /// <summary>
        /// Add and Get are keyed by ValidationAction, and Get returns a list, so several PSL
        /// strings can be gathered under one action.
        /// </summary>
        void AddLocalPSLForValidationAction(ValidationAction vaction, string pslString);
        IList<string> GetLocalPSLForValidationAction(ValidationAction vaction);
        IDictionary<string, string> DefaultValues { get; }
        string SObjectType { get; }
        Pulsar.SFObjectInfo ObjectInfo { get; }
        Garnovia.SObjectData SObjectData { get; }
        Dictionary<string, string> ObjectDataDict { get; }
        string SObjectId { get; }
        string RecordTypeId { get; }
        ObjectRecordTypeInfo ObjectDetailRecordTypeInfo { get; }
        string ParentObjectType { get; }
        Dictionary<string, IRelatedListDataModel> RelatedLists { get; }
        bool IsUpdateable { get; }
        bool IsDeleteable { get; }

        bool IsPulsarFormulaField(string fieldName);

        bool ShouldEnableLabelLink(Pulsar.SFLayoutFieldInfo fieldInfo, out string linkString, out string displayString);

        /// <summary>
        /// Both return a Task of bool, so success or failure comes back as a value to check rather
        /// than only through an exception.
        /// </summary>
        Task<bool> LoadSObjectData();
        Task<bool> SaveSObject(bool suppressAlerts);

        RecurrenceDetails EventRecurrenceDetails { get; set; }
    }

    public interface IRelatedListDataModel 
    {
        string Label { get; }
        string Relationship { get; }

        /// <summary>
        /// Returns a bool and hands back a pricebook id through the out parameter;
        /// GetAvailablePricebooks lists the choices as an array.
        /// </summary>
        bool ShouldShowPricebookActionSheet(out string pricebook2Id);
        string[] GetAvailablePricebooks();

        string SObjectType { get; }
        string ParentObjectId { get; }
        string ParentObjectType { get; }
        string ReferenceFieldToParent { get; }
        List<Dictionary<string, string>> Columns { get; }
        List<Dictionary<string, string>> ListSort { get; }
        Dictionary<string, string> CreateAndInitDefaultValues(string objType);
    }
}
