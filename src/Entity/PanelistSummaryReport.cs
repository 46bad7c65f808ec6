/*
 * Summarises a panelist's points earned and redeemed, with the transaction lists behind each
 * total. Nothing here recomputes the totals from the lists.
 */
using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// A panelist's points earned and redeemed.
    /// </summary>
    [Serializable]
    public class PanelistSummaryReport : BaseEntity
    {
        public string Email { get; set; }
        public int PointsEarned { get; set; }
        public int PointsRedeemed { get; set; }
        public List<Transactiondetails> EarnedHistory { get; set; }
        public List<Transactiondetails> RedemptionHistory { get; set; }
    }
}
