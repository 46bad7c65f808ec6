using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A quota percentage for one answer of a question.
    /// </summary>
    [Serializable]
    public class QuestionQuota
    {
        public string AnswerText { get; set; }
        public decimal Percentage { get; set; }
    }
}
