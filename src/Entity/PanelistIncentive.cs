/*
 * Records points credited to a panelist for a project, sample or campaign on a transaction date,
 * with optional voucher-code and offline-incentive lists.
 */
using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// Points given to a panelist, with voucher codes and offline incentives.
    /// </summary>
    [Serializable]
    public class PanelistIncentive : BaseEntity
    {
        public int CampaignID { get; set; }
        public List<PanelistOfflineIncentives> listPanelistOfflineIncentives { get; set; }
        public int PanelistId { get; set; }
        public List<PanelistVoucherCode> PanelistVoucherCode { get; set; }
        public int Points { get; set; }
        public int ProjectID { get; set; }
        public int PSCatalogueId { get; set; }
        public int SampleID { get; set; }
        /// <summary>
        /// This is non-nullable, so an unset date reads DateTime.MinValue rather than null.
        /// </summary>
        public DateTime TransactionDate { get; set; }
    }
}
