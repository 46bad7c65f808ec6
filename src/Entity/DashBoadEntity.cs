using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// Filter criteria for the bid dashboard. Value-type fields default to 0 and DateTime.MinValue
    /// when not set, so callers cannot tell an unset filter from a real zero ID or the minimum
    /// date.
    /// </summary>
    public class DashBoadEntity : BaseEntity
    {
        int _BidID;
        int _GroupID;
        /// <summary>
        /// Both range dates are non-nullable, so an unset bound reads as DateTime.MinValue rather
        /// than null.
        /// </summary>
        DateTime _BidCreationFromDate;
        DateTime _BidCreationToDate;
        string _oppurtunityName;
        string _ClientName;
        string _CountryName;
        string _BidExecutiveName;
        string _AudienceName;
        /// <summary>
        /// Keyword has no XML doc comment, unlike the other properties, and defaults to null like
        /// the other string filters.
        /// </summary>
        string _keyword;

        public string Keyword
        {
            get { return _keyword; }
            set { _keyword = value; }
        }
        /// <summary>
        /// Gets or sets the bid ID.
        /// </summary>
        /// <value>The bid ID.</value>
        public int BidID
        {
            get { return _BidID; }
            set { _BidID = value; }
        }

        /// <summary>
        /// Gets or sets the group ID.
        /// </summary>
        /// <value>The group ID.</value>
        public int GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }

        /// <summary>
        /// Gets or sets the bid creation from date.
        /// </summary>
        /// <value>The bid creation from date.</value>
        public DateTime BidCreationFromDate
        {
            get { return _BidCreationFromDate; }
            set { _BidCreationFromDate = value; }
        }

        /// <summary>
        /// Gets or sets the bid creation to date.
        /// </summary>
        /// <value>The bid creation to date.</value>
        public DateTime BidCreationToDate
        {
            get { return _BidCreationToDate; }
            set { _BidCreationToDate = value; }
        }

        /// <summary>
        /// Gets or sets the name of the oppurtunity.
        /// </summary>
        /// <value>The name of the oppurtunity.</value>
        public string OppurtunityName
        {
            get { return _oppurtunityName; }
            set { _oppurtunityName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the client.
        /// </summary>
        /// <value>The name of the client.</value>
        public string ClientName
        {
            get { return _ClientName; }
            set { _ClientName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the country.
        /// </summary>
        /// <value>The name of the country.</value>
        public string CountryName
        {
            get { return _CountryName; }
            set { _CountryName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the bid executive.
        /// </summary>
        /// <value>The name of the bid executive.</value>
        public string BidExecutiveName
        {
            get { return _BidExecutiveName; }
            set { _BidExecutiveName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the audience.
        /// </summary>
        /// <value>The name of the audience.</value>
        public string AudienceName
        {
            get { return _AudienceName; }
            set { _AudienceName = value; }
        }

    }

}
