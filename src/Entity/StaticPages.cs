/*
 * Describes a content page: name, content, supporting files, sequence order, author name,
 * language, parent page, menu location, a display flag, landing-page and market-footer flags, and
 * the Market it belongs to. Most strings start empty, so reading them returns a value without null
 * checks until null is assigned. The nullable flags and the menu location start null.
 */
using System;
namespace PMSBL.Entity
{
    #region StaticPages Entity

    [Serializable]
    public class StaticPages : BaseEntity
    {
        private string _pageName = string.Empty;
        private string _pageContent = string.Empty;
        private string _supportingFiles = string.Empty;
        /// <summary>
        /// Sequence order is a string, so sorting on it follows text order: "10" sorts before "9".
        /// </summary>
        private string _sequenceOrder = string.Empty;
        private string _createdByName = string.Empty;
        private string _LanguageName = string.Empty;
        /// <summary>
        /// Defaults to 6, not null, so a new page already carries a language ID. byte? allows 0 to
        /// 255, or null.
        /// </summary>
        private byte? _LanguageId = 6;
        /// <summary>
        /// Starts at 0 rather than null, so HasValue is true on a new instance until null is
        /// assigned.
        /// </summary>
        private int? _ParentID=0;
        /// <summary>
        /// False until a caller sets it.
        /// </summary>
        private bool _Display = false;

        private string _LanguageCulture = string.Empty;
        private bool? _isLandingPage;
        private bool? _isMarketFooter;
        private int? _MenuLocation;
        /// <summary>
        /// Starts null. Binary serialization of this [Serializable] class also requires Market to
        /// be serializable.
        /// </summary>
        public Market Market { get; set; }

        public bool Display
        {
            get { return _Display; }
            set { _Display = value; }
        }
        public string LanguageCulture
        {
            get { return _LanguageCulture; }
            set { _LanguageCulture = value; }
        }

        public byte? LanguageId
        {
            get { return _LanguageId; }
            set { _LanguageId = value; }
        }

        public int? MenuLocation
        {
            get { return _MenuLocation; }
            set { _MenuLocation = value; }
        }

        public int? ParentID
        {
            get { return _ParentID; }
            set { _ParentID = value; }
        }

        public string LanguageName
        {
            get { return _LanguageName; }
            set { _LanguageName = value; }
        }

        public string PageName
        {
            get { return _pageName; }
            set { _pageName = value; }
        }

        public string PageContent
        {
            get { return _pageContent; }
            set { _pageContent = value; }
        }
        public string SupportingFiles
        {
            get { return _supportingFiles; }
            set { _supportingFiles = value; }
        }
        public string SequenceOrder
        {
            get { return _sequenceOrder; }
            set { _sequenceOrder = value; }
        }
        public string CreatedByName
        {
            get { return _createdByName; }
            set { _createdByName = value; }
        }
        public bool? IsLandingPage
        {
            get { return _isLandingPage; }
            set { _isLandingPage = value; }
        }
        public bool? IsMarketFooter
        {
            get { return _isMarketFooter; }
            set { _isMarketFooter = value; }
        }

    }
    #endregion
}
