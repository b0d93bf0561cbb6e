namespace xpulsar.Models
{
    /// <summary>
    /// A content library folder, bound to its FolderLayout.
    /// </summary>
    public class FolderModel
    {
        public string FolderName { get; set; }
    }
}
