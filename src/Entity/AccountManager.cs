/*
 * Lookup entity pairing an integer manager ID and a name with BaseEntity's audit fields.
 * AccountManagerID is stored apart from the inherited ID, so setting one leaves the other
 * unchanged, and the name stays null until assigned.
 */
namespace PMSBL.Entity
{
    public class AccountManager : BaseEntity
    {
        #region PrivateVariable

        private int _AccountManagerID;
        private string _AccountManagerName;

        #endregion


        #region Properties

        public int AccountManagerID
        {
            get
            {
                return _AccountManagerID;
            }
            set
            {
                _AccountManagerID = value;
            }
        }
        public string AccountManagerName
        {
            get
            {
                return _AccountManagerName;
            }

            set
            {
                _AccountManagerName = value;
            }
        }

        
        #endregion

    }
}
