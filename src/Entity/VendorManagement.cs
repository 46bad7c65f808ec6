/*
 * Pairs a vendor name with a country, both starting empty. Unlike Vendor, it does not derive from
 * BaseEntity and is [Serializable] on its own.
 */
using System;
namespace PMSBL.Entity
{
    #region VendorManagement Entity

    [Serializable]
    public class VendorManagement
    {
        private string _vendorName = string.Empty;
        private string _country = string.Empty;

        public string VendorName
        {
            get { return _vendorName; }
            set { _vendorName = value; }
        }

        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }
    }
    #endregion
}
