/*
 * Serializable template record holding content text, a template type and market and language IDs.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public  class FinishingPageTemplate : BaseEntity
    {
        /// <summary>
        /// TemplateContent starts as string.Empty, so it reads as empty rather than null until
        /// assigned, while the three int fields start at zero.
        /// </summary>
        private string _templateContent = string.Empty;
        private int _marketID;
        private int _LanguageID;
        private int _templateType;

        public string TemplateContent
        {
            get { return _templateContent; }
            set { _templateContent = value; }
        }

        public int TemplateType
        {
            get { return _templateType; }
            set { _templateType = value; }
        }
        public int MarketID
        {
            get { return _marketID; }
            set { _marketID = value; }
        }

        public int LanguageID
        {
            get { return _LanguageID; }
            set { _LanguageID = value; }
        }

    }

}
