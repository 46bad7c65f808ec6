/*
 * Extends Bid with child lists, an email id and string-typed id fields for a fuller bid view; the
 * lists have no initializers and stay null until assigned.
 */
using System.Collections.Generic;
namespace PMSBL.Entity
{
    public class BidDetails : Bid
    {
        #region PrivateVariable

        public string id { get; set; }
        /// <summary>
        /// new hides Bid's string AllowAccessTo with an array; each has its own storage, so which
        /// one a caller sees depends on the static type of its reference.
        /// </summary>
        public new string[] AllowAccessTo { get; set; }
        public string BidUniqueId { get; set; }

        #endregion

        #region Properties

        public List<BidAudience> BidAudience { get; set; }
        public List<BidvendorCost> BidVendorCost { get; set; }
        public List<StandardTemplate> StandardTemplate { get; set; }
        public List<OtherCosts> OtherCost { get; set; }
        public List<BidDocumentLibrary> BidDocumentLibrary { get; set; }
        public List<RolesandResponsibilities> BidRolesAndResponsibility { get; set; }
        public string EmailId { get; set; }
        #endregion

        /// <summary>
        /// Hides BaseEntity's int? CreatedBy with a string the same way; the base value stays
        /// separate.
        /// </summary>
        public new string CreatedBy { get; set; }

    }
}
