/*
 * Lookup entity pairing an integer CurrencyID with a name; Bid and BidvendorCost refer to
 * currencies by the same kind of integer id, and CurrencyID is separate from the inherited ID.
 */
namespace PMSBL.Entity
{
    public class Currency : BaseEntity
    {
        #region PrivateVariable

        private int _CurrencyID;
        private string _CurrencyName;

        #endregion

        #region Properties

        public int CurrencyID
        {
            get
            {
                return _CurrencyID;
            }
            set
            {
                _CurrencyID = value;
            }
        }
        public string CurrencyName
        {
            get
            {
                return _CurrencyName;
            }

            set
            {
                _CurrencyName = value;
            }
        }
        #endregion
    }
}
