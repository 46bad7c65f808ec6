/*
 * Serializable feature counts for a campaign, total and filled; the ratio itself is not stored
 * here.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class CampaignFeaturesRatio : BaseEntity
    {
        public string CampaignName { get; set; }
        public Int32 TotalFeatures { get; set; }
        public Int32 FeaturesFilled { get; set; }
        public Int32 PanelistCampaignId { get; set; }
        public Int32 Flag { get; set; }
    }
}
