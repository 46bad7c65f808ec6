/*
 * Serializable bucket with the same name, criteria, include flag and priority as BucketTable, plus
 * a child list of BucketTable rows and separate Included and Excluded booleans. The list is
 * created with the object, so reading it yields an empty list rather than null unless a caller
 * assigns null.
 */
using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    [Serializable]
    public class  Buckets : BaseEntity
    {
        #region PrivateVariable

        private System.Collections.Generic.List<BucketTable> _BucketTableList = new System.Collections.Generic.List<BucketTable>();
        private string _bucketName = string.Empty;       
        private string _criteria = string.Empty;
        private bool? _isIncluded;
        private short _priority;
        /// <summary>
        /// Included and Excluded are independent bools with no code linking them to each other or
        /// to IsIncluded, so all three can be set at once.
        /// </summary>
        private bool _included;
        private bool _excluded;
        #endregion

        #region Properties

        public System.Collections.Generic.List<BucketTable> BucketTableList
        {
            get { return _BucketTableList; }
            // Replaces the list reference wholesale; assigning null here makes later reads return
            // null.
            set { _BucketTableList = value; }
        }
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
        public bool Included
        {
            get
            {
                return _included;
            }

            set
            {
                _included = value;
            }
        }
        public bool Excluded
        {
            get
            {
                return _excluded;
            }

            set
            {
                _excluded = value;
            }
        }
        #endregion

    }
}
