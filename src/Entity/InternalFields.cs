using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// An internal panelist field usable in selection criteria.
    /// </summary>
    [Serializable]
    public class InternalFields : BaseEntity
    {
        public byte QuestionTypeId { get; set; }
        public string FieldName { get; set; }
        public string ColumnName { get; set; }
    }
}
