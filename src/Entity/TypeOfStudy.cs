/*
 * Holds a study type's ID and name. The class is [Serializable], its fields default to 0 and null,
 * and the setters do no checks.
 */
using System;

namespace PMSBL.Entity
{
    #region TypeOfStudy Entity

    [Serializable]
    public class TypeOfStudy : BaseEntity
    {
        private int _TypeOfStudyID;
        private string _TypeOfStudyName;
       
        public int TypeOfStudyID
        {
            get { return _TypeOfStudyID; }
            set { _TypeOfStudyID = value; }
        }

        public string TypeOfStudyName
        {
            get { return _TypeOfStudyName; }
            set { _TypeOfStudyName = value; }
        }
        
    }
    #endregion
}
