/*
 * Request and response shapes for the panelist web service and mobile web API, most of them
 * derived from WSBaseEntity and marked serializable. Point totals in Incentives are strings, while
 * each EarnedPoints and SpentPoints history row holds an int Points, and WebAPIIncentives wraps an
 * Incentives together with its own IsMobileVerified flag. List containers differ in setup:
 * lstWSPanelistSurvey starts as an empty list, while the other lists stay null until assigned.
 */
using System;
using System.Collections.Generic;
using PMSBL.Manager;
using PMSBL.Entity.PSWebService;
using PMSBL.Entity;
using PMSBL.Common;
using System.Data;

namespace PMSBL.Entity.PSWebService
{
    /// <summary>
    /// Not marked serializable, unlike most types here, and it keeps progress, incentives and days
    /// left as strings, so callers format or parse them.
    /// </summary>
    public class CampaignFeaturesRatioforMobile
    {
        public int CampaignID { get; set; }
        public string CampaignName { get; set; }
        public string CampaignURL { get; set; }
        public string PercentageOfComplete { get; set; }
        public string PanelistCampaignId { get; set; }
        public string Incentives { get; set; }
        public string NumberOfDaysLeft { get; set; }

    }

    public class waListCampaignFeaturesRatio : WSBaseEntity
    {
        public List<CampaignFeaturesRatioforMobile> lstCampaignFeaturesRatio { get; set; }
        /// <summary>
        /// An int here, while each row's PercentageOfComplete is a string.
        /// </summary>
        public int OverallCompletionPercentage { get; set; }
    }

    [Serializable]
    public class IncentiveEntity : WSBaseEntity
    {
        /// <summary>
        /// Carries a whole DataSet, so its tables and columns are fixed by whoever fills it, not by
        /// this type.
        /// </summary>
        public DataSet dsPanelistIncentive { get; set; }
    }
    [Serializable]
    public class Incentives : WSBaseEntity
    {
        
      

        //for web api
        public string EarnedPoints { get; set; }
        /// <summary>
        /// Totals are strings, while history rows hold int Points, so any sum must be parsed from
        /// or formatted into these strings.
        /// </summary>
        public string SpentPoints { get; set; }
        public string AvailablePoints { get; set; }
        public bool IsMobileVerified { get; set; }
        public int ThresholdPoints { get; set; }
        /// <summary>
        /// Null until assigned; callers should check before enumerating.
        /// </summary>
        public List<EarnedPoints> EarnedPointHistory { get; set; }
        public List<SpentPoints> RedeemPointHistory { get; set; }
    }

    [Serializable]
    public class EarnedPoints
    {
        public string ProjectSource { get; set; }
        public string Name { get; set; }
        public DateTime TransactionDate { get; set; }
        public int Points { get; set; }
        public string CampSource { get; set; }
    }

    [Serializable]
    public class SpentPoints
    {
        public string Name { get; set; }
        public DateTime TransactionDate { get; set; }
        public int Points { get; set; }
        public string VoucherCode { get; set; }
        public string RedemptionStatus { get; set; }
        public string RedeemChoices { get; set; }
        /// <summary>
        /// Nullable, so a redemption may have no expiry, while TransactionDate always holds a
        /// value.
        /// </summary>
        public DateTime? ExpiryDate { get; set; }
        public string ImageUrl { get; set; }
    }

    [Serializable]
    public class WebAPIIncentives
    {
        public Incentives Incentives { get; set; }
        /// <summary>
        /// Separate from Incentives.IsMobileVerified; the two are set independently and need not
        /// agree.
        /// </summary>
        public bool IsMobileVerified { get; set; }
    }

    [Serializable]
    public class PSWebServicePanelistLogin : WSBaseEntity
    {
        
        public int ID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PanelistSessionID { get; set; }
        public string CommonUrl { get; set; }
    }
    
    [Serializable]
    public class PSWebServicePanelistLogot : WSBaseEntity
    {
        /// <summary>
        /// Nullable bool, so null stays distinct from false.
        /// </summary>
        public bool? IsSessionExpired { get; set; }
    }

    [Serializable]
    public class PSWebServicePanelistSurvey : WSBaseEntity
    {
        public bool? IsSessionExpired { get; set; }
        public int SurveyCount { get; set; }
        /// <summary>
        /// A public field created empty, so items can be added without a null check; SurveyCount is
        /// set on its own and is not derived from this list.
        /// </summary>
        public List<WSPanelistSurvey> lstWSPanelistSurvey = new List<WSPanelistSurvey>();
    }
    [Serializable]
    public class WSPanelistSurvey
    {
        public DateTime? EndDate { get; set; }
        public DateTime? StartTime { get; set; }
        /// <summary>
        /// Unset Points read as 0 and SurveyTitle as an empty string, while SurveyLink reads as
        /// null.
        /// </summary>
        private int _Points = 0;
        public int Points
        {
            get { return _Points; }
            set { _Points = value; }
        }
        private string _SurveyTitle = string.Empty;
        public string SurveyTitle
        {
            get { return _SurveyTitle; }
            set { _SurveyTitle = value; }
        }
        public DateTime? CreatedDate { get; set; }
        private string _SurveyLink;
        public string SurveyLink
        {
            get { return _SurveyLink; }
            set { _SurveyLink = value; }
        }
        private string _StartTime;
        public int Id { get; set; }
    }


    
    [Serializable]
    public class wsListCampaignFeaturesRatio : WSBaseEntity
    {
        /// <summary>
        /// Holds Entity.CampaignFeaturesRatio, a different type from CampaignFeaturesRatioforMobile
        /// above.
        /// </summary>
        public List<Entity.CampaignFeaturesRatio> lstCampaignFeaturesRatio { get; set; }
    }

    #region Panelist Mobile entities web app
    [Serializable]
    public class MobileAPIRegistration
    {
        /// <summary>
        /// Nullable, so null stays distinct from false.
        /// </summary>
        public bool? ISQualityFollup { get; set; }
        public int PanelistCampaignID { get; set; }
        public int LanguageId { get; set; }
        public Panelist Panalist { get; set; }
        public string ISDCode { get; set; }
        public string CountryCode { get; set; }
        public string TandCLink { get; set; }
        public string PPLink { get; set; }
        public string FBLink { get; set; }
        /// <summary>
        /// The same trio of links and this length limit also appear in WebAPIPanelistLogin and
        /// WebAPIIsValidUser, each set separately.
        /// </summary>
        public int MobileNumberMaxLength { get; set; }
    }

    [Serializable]
    public class WebAPIPanelistLogin : WSBaseEntity
    {
        public int ID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PanelistSessionID { get; set; }
        public string ISDCode { get; set; }
        public string CountryCode { get; set; }
        public string TandCLink { get; set; }
        public string PPLink { get; set; }
        public string FBLink { get; set; }
        public int MobileNumberMaxLength { get; set; }
    }

    [Serializable]
    public class WebAPIIsValidUser : WSBaseEntity
    {
        public int MobileNumberMaxLength { get; set; }
        public string TandCLink { get; set; }
        public string PPLink { get; set; }
        public List<City> CityList { get; set; }
    }
    [Serializable]
    public class City
    {
        public int CityAnsID { get; set; }
        public string CityName { get; set; }
    }

    #endregion


    #region Cash Withdrawal webapi
    
    /// <summary>
    /// Not marked serializable, unlike the API entities above.
    /// </summary>
    public class RewardsPartners
    {
        public int Id { get; set; }
        public string PartnerName { get; set; }
        public string Description { get; set; }
        public string ImageURL { get; set; }
    }

    public class waListRewardsPartners : WSBaseEntity
    {
        /// <summary>
        /// A public field with no initializer, so it is null until assigned.
        /// </summary>
        public List<RewardsPartners> lstRewardpartners;
    }
    #endregion

}
