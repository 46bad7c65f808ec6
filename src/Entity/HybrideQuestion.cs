using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A hybrid question defined by an expression over other questions.
    /// </summary>
    [Serializable]
    public class HybrideQuestion : BaseEntity
    {
        public string QuestionText { get; set; }
        public string ExpressionIdText { get; set; }
    }
}
