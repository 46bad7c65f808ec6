using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// Panel summary of a PE campaign.
    /// </summary>
    [Serializable]
    public class PEPanelSummary
    {
        public int MarketId { get; set; }
        public string Market { get; set; }
        public int PanelistCount { get; set; }
        public int NoOfResponse { get; set; }
    }
}
