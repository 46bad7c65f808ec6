using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// Links a panelist to a campaign.
    /// </summary>
    [Serializable]
    public class PanelistCampaign : BaseEntity
    {
        public int? PanelistId { get; set; }
        public int? CampaignId { get; set; }
    }
}
