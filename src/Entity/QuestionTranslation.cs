/*
 * Holds one question's text and instructions in a single language, keyed by question id and
 * language id, together with translated answer choices and translations of any sub-questions. An
 * English text property sits alongside, so the translated and English wording can travel in one
 * object.
 */
using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// Entity class for QuestionTranlstaion
    /// </summary>
    [Serializable]
    public class QuestionTranslation : BaseEntity
    {
        #region Fields

        /// <summary>
        /// Question ids are held here as 16-bit short values, ranging from -32768 to 32767, and
        /// language ids as bytes from 0 to 255.
        /// </summary>
        private short _questionId = 0;
        private string _questionText = string.Empty;
        private string _instructions = string.Empty;
        private byte _languageId = 0;
        private string _languageName = string.Empty;
        /// <summary>
        /// Starts empty so translated choices can be added directly; SubQuestionTranslation below
        /// has no initializer and stays null until set.
        /// </summary>
        private List<AnswerChoiceTranslation> _answerChoiceTranslation = new List<AnswerChoiceTranslation>();

        #endregion

        #region Properties
        public short QuestionId
        {
            set { _questionId = value; }
            get { return _questionId; }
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
        public byte LanguageId
        {
            set { _languageId = value; }
            get { return _languageId; }
        }

        public string LanguageName
        {
            set { _languageName = value; }
            get { return _languageName; }
        }

        public List<AnswerChoiceTranslation> AnswerChoiceTranslation
        {
            set { _answerChoiceTranslation = value; }
            get { return _answerChoiceTranslation; }
        }

        public List<QuestionTranslation> SubQuestionTranslation { get; set; }

        public string QuestionTextEnglish { get; set; }

        public string TextBeforeAnswer { get; set; }

        public string TextAfterAnswer { get; set; }

        #endregion
    }
}
