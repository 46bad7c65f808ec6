using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A question type lookup row.
    /// </summary>
    [Serializable]
    public class QuestionType : BaseEntity
    {
        public string Name { get; set; }
    }
}
