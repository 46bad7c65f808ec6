/*
 * Holds the name of a validation field, which starts as an empty string rather than null.
 */
using System;
namespace PMSBL.Entity
{
    #region ValidationField Entity

    [Serializable]
    public class ValidationField : BaseEntity
    {
        private string _validationFieldName = string.Empty;

        public string ValidationFieldName
        {
            get { return _validationFieldName; }
            set { _validationFieldName = value; }
        }

    }
    #endregion
}
