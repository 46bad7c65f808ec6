/*
 * Serializable bucket row holding a name, a criteria string, a nullable include flag and a short
 * priority, extending BaseEntity. Buckets keeps a list of these in BucketTableList.
 */
namespace PMSBL.Entity
{
    /// <summary>
    /// Bucket row shape without the child list or flags of Buckets.
    /// </summary>
    [System.Serializable]
    public class BucketTable : BaseEntity
    {
        #region PrivateVariable


        /// <summary>
        /// String fields start empty rather than null.
        /// </summary>
        private string _bucketName = string.Empty;        
        private string _criteria = string.Empty;
        /// <summary>
        /// Nullable, so it can be true, false or unset.
        /// </summary>
        private bool? _isIncluded;
        /// <summary>
        /// short caps priority at 32767; nothing here orders rows by it.
        /// </summary>
        private short _priority;

        #endregion

        #region Properties

        public string BucketName
        {
            get
            {
                return _bucketName;
            }

            set
            {
                _bucketName = value;
            }
        }
        public bool? IsIncluded
        {
            get
            {
                return _isIncluded;
            }

            set
            {
                _isIncluded = value;
            }
        }
        public string Criteria
        {
            get
            {
                return _criteria;
            }

            set
            {
                _criteria = value;
            }
        }
        public short Priority
        {
            get
            {
                return _priority;
            }

            set
            {
                _priority = value;
            }
        }
        
        #endregion
    }
}
