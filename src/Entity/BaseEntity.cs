/*
 * Root class for the entities here, supplying an integer ID plus nullable audit dates, user ids
 * and an active flag, where null means not set.
 */
using System;
namespace PMSBL.Entity
{
    /// <summary>
    /// This is the base entity class
    /// </summary>
    [Serializable]
    public class BaseEntity
    {
        #region PrivateVariable

        private int _ID;

        #endregion

        #region Properties
        /// <summary>
        /// ClientCategory and BidRolesAndResponsibilities hide ID with new properties of their own,
        /// so code holding a BaseEntity reference reads this field, not theirs.
        /// </summary>
        public int ID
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
        public DateTime? CreatedDate
        {
            get;
            set;
        }
        public DateTime? ModifiedDate
        {
            get;
            set;
        }

        public int? CreatedBy
        {
            get;
            set;
        }
        public int? ModifiedBy
        {
            get;
            set;
        }

        public bool? IsActive
        {
            get;
            set;
        }

        #endregion
    }
}
