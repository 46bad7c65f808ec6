/*
 * Holds one voucher issued to a panelist: its code, pin, amount and expiry, the catalogue item,
 * and the e-mail and mobile number it belongs to.
 */
using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A voucher code given to a panelist.
    /// </summary>
    [Serializable]
    public class PanelistVoucherCode
    {
        public decimal Amount { get; set; }
        public string Email { get; set; }
        public DateTime ExpiryDate { get; set; }
        public int ID { get; set; }
        public string MobileNo { get; set; }
        public string Pin { get; set; }
        public int PSCatalogueID { get; set; }
        public string VoucherCode { get; set; }
    }
}
