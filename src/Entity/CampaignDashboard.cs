/*
 * Serializable flat row of campaign metrics: identity and market fields, funnel counts with
 * cumulative counterparts, budget figures and rates. It does not extend BaseEntity and computes
 * nothing; every value, including percentages and ratios, is whatever a caller assigned.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class CampaignDashboard
    {
        public int CampaignId { get; set; }
        public string CampaignName { get; set; }
        public string PreScreener { get; set; }
        /// <summary>
        /// MarketId and CampaignTypeId are bytes, limiting them to 0 through 255.
        /// </summary>
        public byte MarketId { get; set; }
        public string MarketName { get; set; }
        public byte CampaignTypeId { get; set; }
        public string CampaignType { get; set; }
        public int VendorId { get; set; }
        public string VendorName { get; set; }
        public string RecruitmentType { get; set; }
        public int LeadsRequired { get; set; }
        public decimal Cpa { get; set; }
        public Int16 Loi { get; set; }
        /// <summary>
        /// Non-nullable, so an unset date reads DateTime.MinValue, unlike BaseEntity's nullable
        /// CreatedDate.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public string Status { get; set; }
        public int SOI { get; set; }
        public int DOI { get; set; }
        public int TOI { get; set; }
        public int Screened { get; set; }
        public int NoOfClicks { get; set; }
        public int UniqueClicks { get; set; }
        public int StartedNotCompleted { get; set; }
        public int Completed { get; set; }
        public int Terminated { get; set; }
        public int QoutaFull { get; set; }
        /// <summary>
        /// Cumulative counters are separate properties; nothing here adds the matching
        /// non-cumulative counts into them.
        /// </summary>
        public int CumulativeStartedNotCompleted { get; set; }
        public int CumulativeCompleted { get; set; }
        public int CumulativeTerminated { get; set; }
        public int CumulativeQuotaFull { get; set; }
        public decimal CumulativeTotalBudgetUtilised { get; set; }
        public decimal TotalBudget { get; set; }
        public decimal BudgetUtilisationInMoney { get; set; }
        /// <summary>
        /// Stored independently of BudgetUtilisationInMoney and TotalBudget, so nothing here ties
        /// it to their ratio.
        /// </summary>
        public decimal BudgetUtilisationInPercent { get; set; }
        public decimal CTR { get; set; }
        public decimal SoiDoiDifrencePercentage { get; set; }
        public decimal RR { get; set; }
        public decimal CR { get; set; }
        public decimal EPCA { get; set; }
        public decimal CumulativeRR { get; set; }
        public decimal CumulativeCR { get; set; }
        public decimal CumulativeEPCA { get; set; }
        public string CampaignDescription { get; set; }
        public string UtmSource { get; set; }
        public string UtmMedium { get; set; }
    }
}
