/*
 * Holds one question: its name, text and instructions, its category and type as both numeric ids
 * and display strings, its answer choices, and optional nested sub-questions for grid-style items.
 * Nullable flags and ids let callers tell a value that was never set apart from false or zero.
 */
using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// Entity class for Question.
    /// </summary>
    [Serializable]
    public class Question : BaseEntity
    {
        #region Fields


        private string _questionName = string.Empty;
        private byte _questionCategoryId = 0;
        private byte _questionTypeId = 0;
        private string _questionText = string.Empty;
        private string _instructions = string.Empty;
        /// <summary>
        /// Category and type names stay null until set, unlike the other strings here, which start
        /// empty.
        /// </summary>
        private string _questionCategory;
        private string _questionType;
        /// <summary>
        /// Starts as an empty list so callers can add choices without a null check, though the
        /// setter can replace it with null.
        /// </summary>
        private List<AnswerChoice> _answerChoice = new List<AnswerChoice>();
        private bool _isMandatory = false;
        private int? _oldFeatureID;
        #endregion

        #region Properties

        /// <summary>
        /// Nullable, so null marks the setting as unset, which is distinct from false.
        /// </summary>
        public bool? IsRandom { get; set; }
        public bool IsMandatory { get; set; }
        public string QuestionName
        {
            set { _questionName = value; }
            get { return _questionName; }
        }

        public byte QuestionCategoryId
        {
            set { _questionCategoryId = value; }
            get { return _questionCategoryId; }
        }

        public byte QuestionTypeId
        {
            set { _questionTypeId = value; }
            get { return _questionTypeId; }
        }

        public string QuestionText
        {
            set { _questionText = value; }
            get { return _questionText; }
        }

        public string Instructions
        {
            set { _instructions = value; }
            get { return _instructions; }
        }

        /// <summary>
        /// List of answer choice
        /// </summary>
        public List<AnswerChoice> AnswerChoice
        {
            set { _answerChoice = value; }
            get { return _answerChoice; }
        }

        public string QuestionCategory
        {
            set { _questionCategory = value; }
            get { return _questionCategory; }
        }

        public string QuestionType
        {
            set { _questionType = value; }
            get { return _questionType; }
        }

        public int? OldFeatureID
        {
            set { _oldFeatureID = value; }
            get { return _oldFeatureID; }
        }

        /// <summary>
        /// These two nullable flags, like IsRandom, use null for unset rather than false.
        /// </summary>
        public bool? IsHtmlType { get; set; }

        public bool? IsGridType { get; set; }

        public int? GroupId { get; set; }

        public string GridTypeSchema { get; set; }

        /// <summary>
        /// Unlike AnswerChoice, this list has no initializer and is null until assigned, so readers
        /// need a null check before iterating.
        /// </summary>
        public List<Question> SubQuestions { get; set; }

        public string TextBeforeAnswer { get; set; }

        public string TextAfterAnswer { get; set; }

        #endregion
    }
}
