/*
 * Audience record with its own AudienceID, a name and a GroupID, layered on BaseEntity's audit
 * fields. AudienceID is independent of the inherited ID; BidAudience refers to audiences through
 * an integer AudienceID.
 */
namespace PMSBL.Entity
{
    /// <summary>
    /// This is the entity class
    /// </summary>
    public class Audience : BaseEntity
    {
        #region PrivateVariable

        private int _AudienceID;
        private string _AudienceName;
        /// <summary>
        /// Plain int with no initializer, so it reads 0 until assigned.
        /// </summary>
        private int _GroupID;

        #endregion

        #region Properties

        public int AudienceID
        {
            get
            {
                return _AudienceID;
            }
            set
            {
                _AudienceID = value;
            }
        }
        public string AudienceName
        {
            get
            {
                return _AudienceName;
            }

            set
            {
                _AudienceName = value;
            }
        }
        public int GroupID
        {
            get
            {
                return _GroupID;
            }
            set
            {
                _GroupID = value;
            }
        }
        #endregion

    }
}
