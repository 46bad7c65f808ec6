/*
 * Lookup entity holding only an executive name beyond BaseEntity's inherited ID and audit fields.
 */
namespace PMSBL.Entity
{
    public class BidExecutive : BaseEntity
    {
        #region PrivateVariable

        private string _BidExecutiveName;

        #endregion


        #region Properties

        public string BidExecutiveName
        {
            get
            {
                return _BidExecutiveName;
            }

            set
            {
                _BidExecutiveName = value;
            }
        }


        #endregion
    }
}
