/*
 * Join row linking one bid to one audience by their integer ids, on top of BaseEntity's audit
 * fields; BidDetails carries a list of these.
 */
namespace PMSBL.Entity
{
    public class BidAudience : BaseEntity
    {
        #region PrivateVariable

        private int _BidID;
        private int _AudienceID;

        #endregion

        #region Properties

        public int BidID
        {
            get
            {
                return _BidID;
            }
            set
            {
                _BidID = value;
            }
        }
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

        
        #endregion

    }
}
