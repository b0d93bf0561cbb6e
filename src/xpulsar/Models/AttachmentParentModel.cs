namespace xpulsar.Models
{
    /// <summary>
    /// The record a new attachment is added to; its object and record type pick the default
    /// attachment file name.
    /// </summary>
    public class AttachmentParentModel : ContentParentModel
    {
        public AttachmentParentModel(string parentObjectId, string parentObjectType, string parentRecordTypeId = null)
            : base(parentObjectId, parentObjectType, parentRecordTypeId)
        {
        }
    }
}
