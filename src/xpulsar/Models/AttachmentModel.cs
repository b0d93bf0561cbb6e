namespace xpulsar.Models
{
    /// <summary>
    /// A picked or captured file to upload as an attachment, or, when IsContentDocument is set, as
    /// a file linked to the parent record. Message and MessageLocalized hold the reason a read of
    /// the file failed.
    /// </summary>
    public class AttachmentModel : ContentModel
    {
        public AttachmentModel(AttachmentParentModel p = null) : base(p)
        {
        }

        public bool IsContentDocument { get; set; }

        public string Message { get; set; }

        public string MessageLocalized { get; set; }
    }
}
