/*
 * Holds a vendor's name, which starts empty, and a type string, which starts null as an
 * auto-property.
 */
using System;
namespace PMSBL.Entity
{
    #region Vendor Entity

    [Serializable]
    public class Vendor : BaseEntity
    {
        private string _vendorName = string.Empty;

        public string VendorName
        {
            get { return _vendorName; }
            set { _vendorName = value; }
        }
        public string VendorType { get; set; }

    }
    #endregion
}
