/*
 * Holds per-market style settings: a market ID, the paths of a header file and a footer file, and
 * a country name. Each value sits behind a plain get/set property over a private field.
 */
using System;

namespace PMSBL.Entity
{
    #region PSStyle Entity

    [Serializable]
    public class PSStyle : BaseEntity
    {
        /// <summary>
        /// The ID starts at 0 and the three strings start empty. A new instance returns no null
        /// until a caller assigns one.
        /// </summary>
        private int _MarketID = 0;
        private string _HeaderFilePath = string.Empty;
        private string _FooterFilePath = string.Empty;
        private string _CountryName = string.Empty;

        public string CountryName
        {
            get { return _CountryName; }
            set { _CountryName = value; }
        }

        public int MarketID
        {
            get { return _MarketID; }
            set { _MarketID = value; }
        }
        public string HeaderFilePath
        {
            get { return _HeaderFilePath; }
            set { _HeaderFilePath = value; }
        }

        public string FooterFilePath
        {
            get { return _FooterFilePath; }
            set { _FooterFilePath = value; }
        }

    }
    #endregion
}
