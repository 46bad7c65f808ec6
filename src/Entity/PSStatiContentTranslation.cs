/*
 * Holds one page's content text, tagged with a page name and a market number, as a serializable
 * entity derived from BaseEntity. Its string fields start as empty strings rather than null.
 */
using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// Entity class for StatiContentTranslation
    /// </summary>
    [Serializable]
    public class PSStatiContentTranslation : BaseEntity
    {
        #region Fields

        private string _pageName = string.Empty;
        private string _content = string.Empty;
        /// <summary>
        /// Byte-sized market number, so it only holds 0 through 255; it stays 0 until set.
        /// </summary>
        private byte _marketId = 0;
        #endregion

        #region Properties

        public string PageName
        {
            set { _pageName = value; }
            get { return _pageName; }
        }

        public string Content
        {
            set { _content = value; }
            get { return _content; }
        }

        public byte MarketId
        {
            set { _marketId = value; }
            get { return _marketId; }
        }

        #endregion


        #region ConstructorRegion

        #endregion
    }
}
