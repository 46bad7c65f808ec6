using PMSBL.Entity;
using System.Collections.Concurrent;

namespace PMSBL.Entity
{
    /// <summary>
    /// Entity for criteria expression elements
    /// </summary>
    public class HybrideCriteriaExpressionElements : BaseEntity
    {
        /// <summary>
        /// Gets or sets the hybride question id.
        /// </summary>
        /// <value>The hybride question id.</value>
        public string HybrideQuestionId { get; set; }
        /// <summary>
        /// Gets or sets the selected criteria expression.
        /// </summary>
        /// <value>The selected criteria expression.</value>
        public string SelectedCriteriaExpression { get; set; }
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        public int Category { get; set; }
        /// <summary>
        /// Gets or sets the answer choice id.
        /// </summary>
        /// <value>The answer choice id.</value>
        public int AnswerChoiceId { get; set; }
        /// <summary>
        /// Gets or sets the question id.
        /// </summary>
        /// <value>The question id.</value>
        public int QuestionId { get; set; }
        /// <summary>
        /// Gets or sets the operator text.
        /// </summary>
        /// <value>The operator text.</value>
        public string OperatorText { get; set; }
        /// <summary>
        /// Gets or sets the question text.
        /// </summary>
        /// <value>The question text.</value>
        public string QuestionText { get; set; }
        /// <summary>
        /// Gets or sets the answer text.
        /// </summary>
        /// <value>The answer text.</value>
        public string AnswerText { get; set; }
    }
}
