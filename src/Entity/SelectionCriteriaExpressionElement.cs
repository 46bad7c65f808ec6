/*
 * Holds one element of a selection criteria expression, linked to its parent by
 * SelectionCriteriaId. It carries the expression text, a category, the question, answer choice and
 * operator, and their display texts.
 */
namespace PMSBL.Entity
{
    public class SelectionCriteriaExpressionElement : BaseEntity
    {
        private int _selectionCriteriaId;
        /// <summary>
        /// Only this string starts empty; the auto-property texts below start null.
        /// </summary>
        private string _selectedCriteriaExpression = string.Empty;

        public int SelectionCriteriaId
        {
            get { return _selectionCriteriaId; }
            set { _selectionCriteriaId = value; }
        }

        public string SelectedCriteriaExpression
        {
            get { return _selectedCriteriaExpression; }
            set { _selectedCriteriaExpression = value; }
        }

        public int Category { get; set; }

        public int QuestionId { get; set; }

        public int AnswerChoiceId { get; set; }

        public string OperatorText { get; set; }

        public string QuestionText { get; set; }
        
        public string AnswerText { get; set; }
    }
}
