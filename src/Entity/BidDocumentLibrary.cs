/*
 * Link row tying a bid to a document link by integer ids, extending BaseEntity. Its lowercase id
 * property has its own backing field, independent of the inherited ID, so the two can hold
 * different numbers.
 */
namespace PMSBL.Entity
{
    public class BidDocumentLibrary : BaseEntity
    {
        #region PrivateVariable

        private int _id;
        private int _BidID;
        private int _documentsLinkID;
        
        #endregion

        #region Properties

        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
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
        public int DocumentsLinkID
        {
            get
            {
                return _documentsLinkID;
            }

            set
            {
                _documentsLinkID = value;
            }
        }

        #endregion

    }
}
