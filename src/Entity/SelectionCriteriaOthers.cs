/*
 * Holds extra selection criteria for a sample and project. It is shaped like SelectionCriteria,
 * but carries a criteria type number in place of the send-out ID.
 */
namespace PMSBL.Entity
{
    public class SelectionCriteriaOthers : BaseEntity
    {
        private int _sampleId;
        private int _projectId;
        /// <summary>
        /// A plain int; the setter accepts any value without checks.
        /// </summary>
        private int _criteriaType;
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        private string _combinedFinalExpression = string.Empty;

        public int SampleId
        {
            get { return _sampleId; }
            set { _sampleId = value; }
        }
        
        public int ProjectId
        {
            get { return _projectId; }
            set { _projectId = value; }
        }

        public int CriteriaType
        {
            get { return _criteriaType; }
            set { _criteriaType = value; }
        }

        public string CombinedFinalExpression
        {
            get { return _combinedFinalExpression; }
            set { _combinedFinalExpression = value; }
        }
       
    }
}
