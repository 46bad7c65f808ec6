/*
 * Serializable answer option for a question: its position, text, optional leading text and flags
 * for default, none-of-the-above and fixed position. Optional links to a parent choice and a
 * question use nullable ints, so an unset link reads null rather than 0.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class AnswerChoice : BaseEntity
    {
        #region PrivateVariable

        /// <summary>
        /// short caps the sequence at 32767; nothing here renumbers choices or checks for duplicate
        /// positions.
        /// </summary>
        private short _answerChoiceSequence;
        /// <summary>
        /// Starts as an empty string, unlike BeforeAnswerText, which stays null until set.
        /// </summary>
        private string _answerChoiceText = string.Empty;
        private bool _isThisDefaultAnswer;
        private bool _isNoneoftheAbove;       
        private bool _keepPosition;
        #endregion

        #region Properties

        public string BeforeAnswerText { get; set; }

        public short AnswerChoiceSequence
        {
            get
            {
                return _answerChoiceSequence;
            }

            set
            {
                _answerChoiceSequence = value;
            }
        }
        public string AnswerChoiceText
        {
            get
            {
                return _answerChoiceText;
            }

            set
            {
                _answerChoiceText = value;
            }
        }
        public bool IsThisDefaultAnswer
        {
            get
            {
                return _isThisDefaultAnswer;
            }

            set
            {
                _isThisDefaultAnswer = value;
            }
        }
        public bool IsNoneoftheAbove
        {
            get
            {
                return _isNoneoftheAbove;
            }

            set
            {
                _isNoneoftheAbove = value;
            }
        }
        public bool KeepPosition
        {
            get
            {
                return _keepPosition;
            }

            set
            {
                _keepPosition = value;
            }
        }

        /// <summary>
        /// Null means no parent has been set; 0 would be a distinct, assigned value.
        /// </summary>
        public int? ParentAnswerChoice
        {
            get;
            set;
        }
        public int? QId
        {
            get;
            set;
        }
        #endregion
    }
}
