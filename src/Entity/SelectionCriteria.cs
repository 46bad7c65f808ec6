/*
 * Holds one sample's selection criteria: the sample, send-out and project IDs and a combined
 * expression string. The string starts empty rather than null.
 */
namespace PMSBL.Entity
{
    public class SelectionCriteria : BaseEntity
    {
        private int _sampleId;
        private int _sendOutPEId;
        private string _combinedFinalExpression = string.Empty;
        
        public int SampleId
        {
            get { return _sampleId; }
            set { _sampleId = value; }
        }

        public int SendOutPEId
        {
            get { return _sendOutPEId; }
            set { _sendOutPEId = value; }
        }

        public string CombinedFinalExpression
        {
            get { return _combinedFinalExpression; }
            set { _combinedFinalExpression = value; }
        }
        /// <summary>
        /// This auto-property acts like the field-backed ones above and defaults to 0.
        /// </summary>
        public int ProjectID { get; set; }       
    }
}
