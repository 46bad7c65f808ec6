namespace PMSBL.Entity
{
    /// <summary>
    /// Pairs an entity property name with its database column name.
    /// </summary>
    public class FieldMapping
    {
        public string DatabaseFieldName { get; set; }
        public string EntityFieldName { get; set; }
    }
}
