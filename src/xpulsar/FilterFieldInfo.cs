namespace xpulsar
{
    /// <summary>
    /// Every field starts null and nothing here checks or fills them.
    /// </summary>
    public class FilterFieldInfo
    {
        public string fieldName { get; set; }
        public string fieldLabel { get; set; }
        public string sobjectType { get; set; }
        public string referenceFieldName { get; set; }
        public string whereClause { get; set; } //adding a place to put the where clause.
    }
}
