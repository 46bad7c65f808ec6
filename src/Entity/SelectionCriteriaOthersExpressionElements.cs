/*
 * Holds one element of an "others" criteria expression, tied by SelectionCriteriaOthersID to a
 * SelectionCriteriaOthers row. Its question, answer, operator and display-text fields match
 * SelectionCriteriaExpressionElement.
 */
namespace PMSBL.Entity
{
    public class SelectionCriteriaOthersExpressionElements : BaseEntity
    {
        private int _selectionCriteriaOthersID;
        /// <summary>
        /// Starts empty rather than null; the text auto-properties below start null.
        /// </summary>
        private string _selectedCriteriaOthersExpression = string.Empty;

        public int SelectionCriteriaOthersID
        {
            get { return _selectionCriteriaOthersID; }
            set { _selectionCriteriaOthersID = value; }
        }

        public string SelectedCriteriaOthersExpression
        {
            get { return _selectedCriteriaOthersExpression; }
            set { _selectedCriteriaOthersExpression = value; }
        }

        public int Category { get; set; }

        public int QuestionId { get; set; }

        public int AnswerChoiceId { get; set; }

        public string OperatorText { get; set; }

        public string QuestionText { get; set; }

        public string AnswerText { get; set; }
    }
}
