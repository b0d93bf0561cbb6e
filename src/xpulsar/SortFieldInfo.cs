/*
 * Pairs a field name with a sort direction; the constructor makes the direction ascending unless
 * told otherwise.
 */
namespace xpulsar
{
    public class SortFieldInfo
    {
        public string FieldName { get; set; }
        public bool IsAscending { get; set; }

        public SortFieldInfo(string fieldName, bool isAscending = true)
        {
            FieldName = fieldName;
            IsAscending = isAscending;
        }
    }
}
