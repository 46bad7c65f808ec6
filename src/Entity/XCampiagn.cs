/*
 * Defines a campaign as a tree of serializable objects. XCampiagn holds one XGlobalSetting of
 * feature toggles and a list of XPage. Each page holds questions, logic rules, and piping and
 * masking lists, and each XLogic holds XCondition items with XAnswer values and a MappedQuestion.
 * SelectedItem pairs two ItemDetails, an item and its parent. Every List property starts null, so
 * a caller must assign a list before adding to it. Binary serialization needs every referenced
 * type, including Question, to be serializable.
 */
using System.Collections.Generic;
using System;
using System.Web;
namespace PMSBL.Entity
{
    #region USERMANAGEMENT Entity

    [Serializable]
    public class XCampiagn
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public XGlobalSetting globalSetting { get; set; }
        public List<XPage> pages { get; set; }
    }
    [Serializable]
    public class XGlobalSetting
    {
        public XMobileNumberVerification mobileNumberVerification { get; set; }
        public XIPLogging iPLogging { get; set; }
        public XCaptcha captcha { get; set; }
        /// <summary>
        /// Each toggle object starts null, so reading its Enabled flag needs the object to be
        /// assigned first.
        /// </summary>
        public XGEOLocking xGEOLocking { get; set; }

        public string Name { get; set; }
        public int Sequence { get; set; }
        public bool Visible { get; set; }
    }
    [Serializable]
    public class XMobileNumberVerification
    {
        public bool Enabled { get; set; }
        /// <summary>
        /// Mandatory and Required are separate flags; setting one leaves the other unchanged.
        /// </summary>
        public bool Mandatory { get; set; }
        public bool Required { get; set; }
    }
    [Serializable]
    public class XIPLogging
    {
        public bool Enabled { get; set; }
    }
    [Serializable]
    public class XCaptcha
    {
        public bool Enabled { get; set; }
    }
    [Serializable]
    public class XGEOLocking
    {
        public bool Enabled { get; set; }
    }
    [Serializable]
    public class XPage
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public List<XPipingLogic> Pipinglogics { get; set; }
        public List<XQuestion> questions { get; set; }
        public List<XLogic> logics { get; set; }
        public int Sequence { get; set; }
        public string PageType { get; set; }
        public int Mode { get; set; }
        public List<XMaskingLogic> Maskinglogics { get; set; }
        public int? ThemeId { get; set; }
    }
    [Serializable]
    public class XQuestion : Question
    {
        /// <summary>
        /// Length and range limits are strings and must be parsed before numeric use. The date
        /// limits below are DateTime? and stay null until set.
        /// </summary>
        public string MaxLength { get; set; }
        public string Validation { get; set; }
        public int Sequence { get; set; }
        public bool Mandatory { get; set; }
        public bool IsNonEditable { get; set; }
        public string Answer { get; set; }
        public int MarketId { get; set; }
        public int LanguageId { get; set; }
        public bool isAllTranslationAvailable { get; set; }
        public string GridTypeQuestionView { get; set; }

        public string MinRange { get; set; }
        public string MaxRange { get; set; }
        public DateTime? MinDt { get; set; }
        public DateTime? MaxDt { get; set; }
        /// <summary>
        /// Lower-case required is a separate property from Mandatory, and neither one sets the
        /// other.
        /// </summary>
        public bool required { get; set; }
        public string MinLength { get; set; }
    }
    [Serializable]
    public class XLogic
    {
        public string Action { get; set; }
        public string ActionPageName { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public List<XCondition> conditions { get; set; }
        public int Sequence { get; set; }
        /// <summary>
        /// A plain int with no checks here.
        /// </summary>
        public int RoutingType { get; set; }
        public string ActionQuestion { get; set; }
    }
    [Serializable]
    public class XCondition
    {
        /// <summary>
        /// QuestionId is a string here but an int on MappedQuestion, so matching the two needs a
        /// conversion.
        /// </summary>
        public string QuestionId { get; set; }
        public string Operator { get; set; }
        public string Join { get; set; }
        public bool Status { get; set; }
        public List<XAnswer> answers { get; set; }
        public MappedQuestion mappedQuestion { get; set; }
        public int Sequence { get; set; }
    }
    [Serializable]
    public class MappedQuestion
    {
        public int QuestionId { get; set; }
        public string QuestionText { get; set; }
    }
    [Serializable]
    public class XAnswer : IEquatable<XAnswer>
    {
        public string Type { get; set; }
        public string Text { get; set; }
        public int Sequence { get; set; }
        /// <summary>
        /// Compares only Text and ignores Type and Sequence. Two answers with the same text but
        /// different types count as equal, and List&lt;XAnswer&gt;.Contains, IndexOf and Remove
        /// match on that basis.
        /// </summary>
        public bool Equals(XAnswer other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // A null Text matches only another null Text; comparison is ordinal and
            // case-sensitive.
            return string.Equals(Text, other.Text);
        }
    }
    [Serializable]
    public class SelectedItem
    {
        /// <summary>
        /// Item and Parent start null and are set independently.
        /// </summary>
        public ItemDetails Item { get; set; }
        public ItemDetails Parent { get; set; }
    }
    [Serializable]
    public class ItemDetails
    {
        public string Type { get; set; }
        public int ID { get; set; }
        /// <summary>
        /// Type, ID and Index are plain values, and nothing here checks them against each other.
        /// </summary>
        public int Index { get; set; }
    }
    #endregion
}
