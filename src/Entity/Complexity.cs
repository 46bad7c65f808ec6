/*
 * Lookup entity with an integer ComplexityID and a name over BaseEntity's audit fields;
 * ComplexityID is a field of its own, independent of the inherited ID.
 */
namespace PMSBL.Entity
{
    public class Complexity : BaseEntity
    {
        #region PrivateVariable

        private int _ComplexityID;
        private string _ComplexityName;

        #endregion


        #region Properties

        public int ComplexityID
        {
            get
            {
                return _ComplexityID;
            }
            set
            {
                _ComplexityID = value;
            }
        }
        public string ComplexityName
        {
            get
            {
                return _ComplexityName;
            }

            set
            {
                _ComplexityName = value;
            }
        }


        #endregion
    }
}
