/*
 * Serializable translation row for one answer choice in one language, holding the translated text
 * next to an English copy and optional leading text.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class AnswerChoiceTranslation : BaseEntity
    {
        #region PrivateVariable

        private int _answerChoiceId;        
        private string _answerChoiceText = string.Empty;       
        /// <summary>
        /// byte limits language ids to 0 through 255.
        /// </summary>
        private byte _languageId;

        #endregion

        #region Properties

        public string BeforeAnswerText { get; set; }
        public int AnswerChoiceId
        {
            get
            {
                return _answerChoiceId;
            }

            set
            {
                _answerChoiceId = value;
            }
        }
        /// <summary>
        /// Auto-property with no initializer, so it reads null until set, while AnswerChoiceText
        /// starts as an empty string.
        /// </summary>
        public string AnswerChoiceTextEnglish
        {
            get;
            set;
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
        public byte LanguageId
        {
            get
            {
                return _languageId;
            }

            set
            {
                _languageId = value;
            }
        }

        /// <summary>
        /// Nullable, so an unset value reads null rather than 0.
        /// </summary>
        public int? QtId
        {
            get;
            set;
        }
        #endregion
    }
}
