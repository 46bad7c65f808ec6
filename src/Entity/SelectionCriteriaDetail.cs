/*
 * Describes one cell of a row-by-column criteria grid. Each axis has a question and an answer
 * choice, and the cell is tied to its parent criteria by ID.
 */
namespace PMSBL.Entity
{
    public class SelectionCriteriaDetail : BaseEntity
    {
         /// <summary>
         /// Question IDs are short, so they hold only -32768 to 32767. Assigning an int needs an
         /// explicit cast, which wraps silently outside that range in unchecked code.
         /// </summary>
         private  short _rowQuestionId;
         private int _rowAnswerChoiceId;
         private short _columnQuestionId;
         private int _columnAnswerChoiceId;
         private int _selectionCriteriaId;

        public short RowQuestionId
        {
            get { return _rowQuestionId; }
            set { _rowQuestionId = value; }
        }

        public int RowAnswerChoiceId
        {
            get { return _rowAnswerChoiceId; }
            set { _rowAnswerChoiceId = value; }
        }

        public short ColumnQuestionId
        {
            get { return _columnQuestionId; }
            set { _columnQuestionId = value; }
        }

        public int ColumnAnswerChoiceId
        {
            get { return _columnAnswerChoiceId; }
            set { _columnAnswerChoiceId = value; }
        }

        public int SelectionCriteriaId
        {
            get { return _selectionCriteriaId; }
            set { _selectionCriteriaId = value; }
        }
    }
}
