/*
 * Holds one flat quota row for a sample, question and answer choice. It has a decimal quota and an
 * int count, and none of its values are nullable.
 */
namespace PMSBL.Entity
{
   public class SelectionCriteriaQuotaDistribution : BaseEntity
    {
        public int SampleID{ get; set; }
        public int QuestionID{ get; set; }
        public int AnswerChoiceID{ get; set; }
        public string AnswerChoiceText{ get; set; }
        public decimal Quota { get; set; }
        public int Counts { get; set; }
    }
}
