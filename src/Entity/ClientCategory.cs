/*
 * Category lookup whose new ID property hides BaseEntity.ID with a separate field, so a BaseEntity
 * reference reads the base value, which this class never sets.
 */
namespace PMSBL.Entity
{
    public class ClientCategory : BaseEntity
    {
        #region PrivateVariable

        private int _ID;
        private string _ClientCategoryName;

        #endregion


        #region Properties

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
        public string ClientCategoryName
        {
            get
            {
                return _ClientCategoryName;
            }

            set
            {
                _ClientCategoryName = value;
            }
        }


        #endregion
    }
}
