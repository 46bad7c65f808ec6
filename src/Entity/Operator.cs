using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A criteria operator and the question type it applies to.
    /// </summary>
    [Serializable]
    public class Operator : BaseEntity
    {
        public string OperatorText { get; set; }
        public int QuestionTypeID { get; set; }
    }
}
