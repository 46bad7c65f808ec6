/*
 * Lookup entity for a region: an integer region ID and a name, plus BaseEntity's audit fields.
 * AccountRegionID is a separate field from the inherited ID, and neither setter checks its value.
 */
namespace PMSBL.Entity
{
    public class AccountRegion : BaseEntity
    {
        #region PrivateVariable

        private int _AccountRegionID;
        private string _AccountRegionName;

        #endregion

        #region Properties

        public int AccountRegionID
        {
            get
            {
                return _AccountRegionID;
            }
            set
            {
                _AccountRegionID = value;
            }
        }
        public string AccountRegionName
        {
            get
            {
                return _AccountRegionName;
            }

            set
            {
                _AccountRegionName = value;
            }
        }

        
        #endregion

    }
}
