/*
 * Carries the result of one selection criterion: the question and answer it tested, the operator
 * text, the matching panelist ids, the quota figures, and the size of the base it was run against.
 */
using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// Result of one selection criterion: the question, answer, operator and matching panelists.
    /// </summary>
    [Serializable]
    public class QueryOutput
    {
        public List<int> AllPanelistQuotaIds { get; set; }
        public int AnswerId { get; set; }
        public string AnswerText { get; set; }
        public string OperatorText { get; set; }
        public List<int> PanelistIds { get; set; }
        public List<int> PanelistQuotaIds { get; set; }
        public string Questioncategory { get; set; }
        public string QuestioncategoryText { get; set; }
        public int QuestionId { get; set; }
        public string QuestionText { get; set; }
        public int QuestionTypeID { get; set; }
        /// <summary>
        /// QuotaPercentage is a decimal and QuotaPersent an int; nothing here derives one from the
        /// other.
        /// </summary>
        public decimal QuotaPercentage { get; set; }
        public int QuotaPersent { get; set; }
        public int TotalPanelistBaseCount { get; set; }
    }
}
