/*
 * Lookup entity holding an integer lead ID and a name on top of BaseEntity's audit fields.
 * AccountLeadID has its own backing field, separate from the inherited ID, so the two values can
 * differ.
 */
namespace PMSBL.Entity
{
    public class AccountLead : BaseEntity
    {
        #region PrivateVariable

        private int _AccountLeadID;
        private string _AccountLeadName;

        #endregion

        #region Properties

        public int AccountLeadID
        {
            get
            {
                return _AccountLeadID;
            }
            set
            {
                _AccountLeadID = value;
            }
        }
        public string AccountLeadName
        {
            get
            {
                return _AccountLeadName;
            }

            set
            {
                _AccountLeadName = value;
            }
        }

        
        #endregion
    }
}
