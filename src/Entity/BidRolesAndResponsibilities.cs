/*
 * Join row linking a bid to a roles-and-responsibilities entry, carrying both that entry's id and
 * its text, on top of BaseEntity's audit fields.
 */
namespace PMSBL.Entity
{
    public class BidRolesAndResponsibilities : BaseEntity
    {
        #region PrivateVariable

        private int _ID;
        private int _BidID;
        private int _RolesAndResponsibilitiesID;
        private string _RolesAndResponsibilities;

        #endregion

        #region Properties

        /// <summary>
        /// new hides BaseEntity.ID with a separate _ID field; through a BaseEntity reference
        /// callers read the base value, which this setter never updates.
        /// </summary>
        public new int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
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
        public int RolesAndResponsibilitiesID
        {
            get
            {
                return _RolesAndResponsibilitiesID;
            }

            set
            {
                _RolesAndResponsibilitiesID = value;
            }
        }
        public string RolesAndResponsibilities
        {
            get
            {
                return _RolesAndResponsibilities;
            }

            set
            {
                _RolesAndResponsibilities = value;
            }
        }

        #endregion

    }
}
