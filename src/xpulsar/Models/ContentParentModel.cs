/*
 * Holds the identity of a parent record, its object id, object type and an optional record type
 * id, all set once through the constructor.
 */
namespace xpulsar.Models
{
    public class ContentParentModel
    {
        public ContentParentModel(string parentObjectId, string parentObjectType, string parentRecordTypeId = null)
        {
            ObjectId = parentObjectId;
            ObjectType = parentObjectType;
            RecordTypeId = parentRecordTypeId;
        }

        public string ObjectId { get; private set; }

        public string ObjectType { get; private set; }
        
        public string RecordTypeId { get; private set; }
    }

}
