/*
 * Serializable age band defined by a start number, an end number and display text, extending
 * BaseEntity.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class AgeGroup : BaseEntity
    {
        #region PrivateVariable

        /// <summary>
        /// byte keeps both bounds within 0 to 255; the setters store values as given, so keeping
        /// start at or below end is left to callers.
        /// </summary>
        private byte _startNumber;
        private byte _endNumber;
        private string _text= string.Empty;

        #endregion

        #region Properties

        public byte StartNumber
        {
            get
            {
                return _startNumber;
            }

            set
            {
                _startNumber = value;
            }
        }
        public byte EndNumber
        {
            get
            {
                return _endNumber;
            }

            set
            {
                _endNumber = value;
            }
        }
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        #endregion

    }
}
