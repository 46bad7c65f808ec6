using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// Entity class for QuestionCategory
    /// </summary>
    [Serializable]
    public class QuestionCategory : BaseEntity
    {
        #region Fields

        /// <summary>
        /// Defaults to empty so CategoryName never reads as null unless null is assigned.
        /// </summary>
        private string _categoryName=string.Empty;
        #endregion

        #region Properties

        /// <summary>
        /// Get and set CategoryName
        /// </summary>
        public string CategoryName
        {
            set { _categoryName = value; }
            get { return _categoryName; }
        }

        #endregion
    }
}
