/*
 * Gives QuestionType the inherited BaseParentChildEntity members through a parameterless
 * constructor and adds nothing else.
 */
using PMSBL.Entity;
namespace PMSBL.Manager
{
    public class QuestionTypeManager : BaseParentChildEntity<QuestionType>
    {
        #region Constructors

        public QuestionTypeManager()
            : base()
        {

        }

        #endregion
    }
}
