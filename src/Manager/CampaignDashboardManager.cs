/*
 * Loads one campaign's dashboard figures by calling the CampaignDashboardGet procedure through
 * SqlHelper and copying the first returned row into a CampaignDashboard. Parameters are passed as
 * string pairs, and the optional date bounds are added only when supplied. Each column is read by
 * name, and a null value becomes zero, an empty string or DateTime.MinValue. Unlike the bucket
 * manager, errors are logged and then rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using PMSBL.Common;
using PMSDAL;
using System.Data;
using PMSBL.Entity;
using PMSLIB;

namespace PMSBL.Manager
{
    public class CampaignDashboardManager
    {
        /// <summary>
        /// Returns a populated CampaignDashboard, or a default-constructed one when the procedure
        /// yields a null table or no rows; any exception is logged and rethrown.
        /// </summary>
        public CampaignDashboard Get(int CampaignId, DateTime? startDate, DateTime? EndDate)
        {
            try
            {
                CampaignDashboard s = new CampaignDashboard();
                // All values are passed as text, so the procedure receives strings rather than
                // typed values; for example, CampaignId 42 is sent as "42".
                List<KeyValuePair<string, string>> Param = new List<KeyValuePair<string, string>>();
                Param.Add(new KeyValuePair<string, string>("@CampaignId", CampaignId.ToString()));
                // The nullable's ToString formats the date with the current culture, so the text
                // the procedure receives depends on that culture; a null bound simply leaves the
                // parameter out.
                if (startDate.HasValue)
                    Param.Add(new KeyValuePair<string, string>("@StartDate", startDate.ToString()));

                if (EndDate.HasValue)
                    Param.Add(new KeyValuePair<string, string>("@EndDate", EndDate.ToString()));


                SqlHelper Sqh = new SqlHelper();

                DataTable dtbl = Sqh.GetDataTable("CampaignDashboardGet", Param);

                // Only the first row is read, and any further rows are ignored.
                if (dtbl != null && dtbl.Rows.Count > 0)
                {
                    DataRow r = dtbl.Rows[0];

                    // DataRow.IsNull throws for a column name that is not in the table, so every
                    // name read below must be present in the procedure's result set, even when its
                    // value is null.
                    s.CampaignId = r.IsNull("CampaignId") ? 0 : Convert.ToInt32(r["CampaignId"]);
                    s.CampaignName = r.IsNull("CampaignName") ? string.Empty : r["CampaignName"].ToString();
                    // Convert.ToByte throws for values outside 0 to 255. For example, a MarketId
                    // of 300 raises an OverflowException, which is logged and rethrown; the same
                    // holds for CampaignTypeId.
                    s.MarketId = r.IsNull("MarketId") ? Convert.ToByte(0) : Convert.ToByte(r["MarketId"]);
                    s.MarketName = r.IsNull("MarketName") ? string.Empty : r["MarketName"].ToString();
                    s.RecruitmentType = r.IsNull("RecruitmentType") ? string.Empty : r["RecruitmentType"].ToString();
                    s.CampaignTypeId = r.IsNull("CampaignTypeId") ? Convert.ToByte(0) : Convert.ToByte(r["CampaignTypeId"]);
                    s.CampaignType = r.IsNull("CampaignType") ? string.Empty : r["CampaignType"].ToString();
                    s.VendorId = r.IsNull("VendorId") ? Convert.ToInt32(0) : Convert.ToInt32(r["VendorId"]);
                    s.VendorName = r.IsNull("VendorName") ? string.Empty : r["VendorName"].ToString();
                    // LeadsRequired and Loi are narrowed to Int16, so a value above 32767 throws
                    // an OverflowException.
                    s.LeadsRequired = r.IsNull("LeadsRequired") ? Convert.ToInt16(0) : s.LeadsRequired = Convert.ToInt16(r["LeadsRequired"]);
                    s.Cpa = r.IsNull("Cpa") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["Cpa"]);
                    s.Loi = r.IsNull("Loi") ? Convert.ToInt16(0) : Convert.ToInt16(r["Loi"]);
                    // Convert.ToDateTime(null) returns DateTime.MinValue, so a null CreatedDate
                    // reads as that value instead of failing.
                    s.CreatedDate = r.IsNull("CreatedDate") ? Convert.ToDateTime(null) : Convert.ToDateTime(r["CreatedDate"]);
                    s.Status = r.IsNull("Status") ? string.Empty : r["Status"].ToString();

                    s.SOI = r.IsNull("SOI") ? 0 : Convert.ToInt32(r["SOI"]);
                    s.DOI = r.IsNull("DOI") ? 0 : Convert.ToInt32(r["DOI"]);
                    s.TOI = r.IsNull("TOI") ? 0 : Convert.ToInt32(r["TOI"]);
                    s.Screened = r.IsNull("Screened") ? 0 : Convert.ToInt32(r["Screened"]);
                    s.NoOfClicks = r.IsNull("NoOfClicks") ? 0 : Convert.ToInt32(r["NoOfClicks"]);
                    s.UniqueClicks = r.IsNull("UniqueClicks") ? 0 : Convert.ToInt32(r["UniqueClicks"]);
                    s.StartedNotCompleted = r.IsNull("StartedNotCompleted") ? 0 : Convert.ToInt32(r["StartedNotCompleted"]);
                    s.Completed = r.IsNull("Completed") ? 0 : Convert.ToInt32(r["Completed"]);
                    s.Terminated = r.IsNull("Terminated") ? 0 : Convert.ToInt32(r["Terminated"]);
                    s.QoutaFull = r.IsNull("QoutaFull") ? 0 : Convert.ToInt32(r["QoutaFull"]);

                    // Money and rate columns go through Convert.ToDecimal, so any numeric column
                    // type converts, and a null becomes 0.
                    s.TotalBudget = r.IsNull("TotalBudget") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["TotalBudget"]);
                    s.BudgetUtilisationInMoney = r.IsNull("BudgetUtilisationInMoney") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["BudgetUtilisationInMoney"]);
                    s.BudgetUtilisationInPercent = r.IsNull("BudgetUtilisationInPercent") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["BudgetUtilisationInPercent"]);
                    s.CTR = r.IsNull("CTR") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["CTR"]);
                    s.SoiDoiDifrencePercentage = r.IsNull("SoiDoiDifrencePercentage") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["SoiDoiDifrencePercentage"]);
                    s.RR = r.IsNull("RR") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["RR"]);
                    s.CR = r.IsNull("CR") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["CR"]);
                    s.EPCA = r.IsNull("EPCA") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["EPCA"]);


                    // The cumulative figures are copied as the procedure returns them, the same
                    // way as the per-period ones above; no totals are computed here.
                    s.CumulativeRR = r.IsNull("CumulativeRR") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["CumulativeRR"]);
                    s.CumulativeCR = r.IsNull("CumulativeCR") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["CumulativeCR"]);
                    s.CumulativeEPCA = r.IsNull("CumulativeEPCA") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["CumulativeEPCA"]);
                    s.CumulativeStartedNotCompleted = r.IsNull("CumulativeStartedNotCompleted") ? 0 : Convert.ToInt32(r["CumulativeStartedNotCompleted"]);
                    s.CumulativeCompleted = r.IsNull("CumulativeCompleted") ? 0 : Convert.ToInt32(r["CumulativeCompleted"]);
                    s.CumulativeTerminated = r.IsNull("CumulativeTerminated") ? 0 : Convert.ToInt32(r["CumulativeTerminated"]);
                    s.CumulativeQuotaFull = r.IsNull("CumulativeQuotaFull") ? 0 : Convert.ToInt32(r["CumulativeQuotaFull"]);
                    s.CumulativeTotalBudgetUtilised = r.IsNull("CumulativeTotalBudgetUtilised") ? Convert.ToDecimal(0) : Convert.ToDecimal(r["CumulativeTotalBudgetUtilised"]);
                    s.PreScreener = r.IsNull("PreScreener") ? "" : r["PreScreener"].ToStringSafe();

                    s.CampaignDescription = r.IsNull("CampaignDescription") ? "" : r["CampaignDescription"].ToStringSafe();



                    // The result columns UTMSource and UTMMedium differ in casing from the
                    // properties they fill.
                    s.UtmSource = r.IsNull("UTMSource") ? "" : r["UTMSource"].ToStringSafe();
                    s.UtmMedium = r.IsNull("UTMMedium") ? "" : r["UTMMedium"].ToStringSafe();


                }
                // When nothing came back, this returns the dashboard with only its default values.
                return s;

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                // A bare throw rethrows after logging and keeps the original stack trace.
                throw;
            }
        }
    }
}
