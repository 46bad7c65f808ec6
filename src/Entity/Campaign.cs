/*
 * Holds one campaign's settings, links, budget figures and questionnaire rows as settable
 * properties with no logic of its own. Most value members are nullable, so a value never supplied
 * stays null rather than turning into zero or false.
 */
using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// A campaign with its questionnaire rows.
    /// </summary>
    [Serializable]
    public class Campaign : BaseEntity
    {
        public string CampaignName { get; set; }
        public int? MarketId { get; set; }
        public string MarketName { get; set; }
        public int? VendorId { get; set; }
        public string VendorName { get; set; }
        public int? CampaignTypeId { get; set; }
        public string CampaignType { get; set; }
        public int? LeadsRequired { get; set; }
        public decimal? Cpa { get; set; }
        public short? Loi { get; set; }
        public DateTime? CampaignStartDate { get; set; }
        public DateTime? CampaignEndDate { get; set; }
        public string RecruitmentType { get; set; }
        /// <summary>
        /// QualityFollowUp and IsQualityFollowUp are separate properties. Nothing in this class
        /// copies one into the other, so code reading one will not see a value set on the other.
        /// </summary>
        public bool? QualityFollowUp { get; set; }
        public string PreScreener { get; set; }
        public string PreScreenerUrl { get; set; }
        public string SurveyLinkUrl { get; set; }
        public string ClientLink { get; set; }
        public string CampaignURL { get; set; }
        /// <summary>
        /// Status is free text and StatusId is a byte. They are independent properties, so callers
        /// have to keep them consistent themselves.
        /// </summary>
        public string Status { get; set; }
        public string PixelCode { get; set; }
        public int? Points { get; set; }
        public string CampaignXML { get; set; }
        public string Creator { get; set; }
        public int? CampaignThemeId { get; set; }
        public decimal? BudgetUtilisationInPercent { get; set; }
        public string UtmSource { get; set; }
        public string UtmMedium { get; set; }
        public decimal? TotalBudget { get; set; }
        public string CampaignDescription { get; set; }
        public int? CountryId { get; set; }
        public int? LanguageId { get; set; }
        public bool? IsQualityFollowUp { get; set; }
        public byte? StatusId { get; set; }
        public bool? IsPopProfilerEnable { get; set; }
        /// <summary>
        /// This stays null until a caller assigns a list, so code walking the rows should check for
        /// null first.
        /// </summary>
        public List<CampaignQuestionnaire> CampaignQuestionnaire { get; set; }
    }
}
