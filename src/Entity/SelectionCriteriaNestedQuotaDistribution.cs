/*
 * Holds one row of a nested quota split for a sample. Question and answer choice IDs are strings
 * here, unlike the int IDs in SelectionCriteriaQuotaDistribution.
 */
namespace PMSBL.Entity
{
   public class SelectionCriteriaNestedQuotaDistribution : BaseEntity
    {
        public int SampleID{ get; set; }
        public string QuestionID{ get; set; }
        public string Criteria { get; set; }
        public string AnswerChoiceID { get; set; }
        public string Options { get; set; }
        /// <summary>
        /// Null means no quota was set, which is distinct from zero.
        /// </summary>
        public decimal? Quota { get; set; }
        public string AnswerChoiceText { get; set; }
        public int? QlevelCount { get; set; }
        public bool? IsOpenEnded { get; set; }
    }
}
