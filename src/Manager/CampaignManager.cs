/*
 * Campaign business rules built on the generic parent-child entity base. The constructors set
 * AppendGetSetAfterProcName, optional field-exclusion lists, and the mappings that tie a campaign
 * to its CampaignQuestionnaire and Question rows. Nearly every other method builds a
 * stored-procedure SqlCommand, hands it to a new SqlHelper and reshapes the result into a bool, a
 * scalar string, a DataTable, an ID-to-name pair list or mapped CampaignFeaturesRatio objects. The
 * static group properties return field-name arrays in the same form the exclusion properties take.
 * Inherited state is changed by the constructors and by SavePECampaign, which overwrites
 * ExcludedFieldsForSave before the base Save; the remaining methods keep nothing between calls.
 */
namespace PMSBL.Manager
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Linq;
    using PMSBL.Entity;
    using PMSDAL;
    using PMSLIB;
    using System.Xml;
    using PMSLIB.Enumerations;


    #endregion Using Directives

    /// <summary>
    /// Business rules for managing CampaignManager.cs
    /// </summary>
    public class CampaignManager : BaseParentChildEntity<Campaign>
    {
        /// <summary>
        /// Default constructor: turns on AppendGetSetAfterProcName and registers the child mappings
        /// for the questionnaire, but leaves every exclusion list as the base class has it.
        /// </summary>
        public CampaignManager()
        {
            AppendGetSetAfterProcName = true;

            // Two mappings. CampaignQuestionnaire rows belong to a campaign when their CampaignId
            // column equals the campaign's ID. Each questionnaire's QuestionId then matches
            // Question.ID, reached through the dotted path CampaignQuestionnaire.Question, so the
            // second entry depends on the property named in the first.
            List<ChildEntityInfo> childEntityInfo = new List<ChildEntityInfo>()
            {
                new ChildEntityInfo(){ParentProperty = new FieldMapping{EntityFieldName = "CampaignQuestionnaire",DatabaseFieldName = "ID"},ChildProperty = new FieldMapping{EntityFieldName = null,DatabaseFieldName="CampaignId"},TableName = "CampaignQuestionnaire"},
                new ChildEntityInfo(){ParentProperty = new FieldMapping{EntityFieldName = "CampaignQuestionnaire.Question",DatabaseFieldName = "QuestionId"},ChildProperty = new FieldMapping{EntityFieldName = "ID",DatabaseFieldName = "ID"},TableName = "Question"}
            };

            this.ChildEntityInfoList = childEntityInfo;
        }

        /// <summary>
        /// Same setup as the default constructor, plus one exclusion list chosen by
        /// excludeFieldType.
        /// </summary>
        public CampaignManager(string[] excludeParameter, ExcludeFieldType excludeFieldType)
        {
            AppendGetSetAfterProcName = true;

            #region To Execute the Get/List Method of Entity according to the passed exclude parameter
            // A null array leaves all three exclusion properties untouched. Otherwise exactly one
            // branch matches the enum value, and any value other than ForAll, ForGet or ForSave
            // sets nothing.
            if (excludeParameter != null)
            {
                if (excludeFieldType == ExcludeFieldType.ForAll)
                {
                    ExcludedFields = excludeParameter;
                }

                if (excludeFieldType == ExcludeFieldType.ForGet)
                {
                    ExcludedFieldsForGet = excludeParameter;
                }

                if (excludeFieldType == ExcludeFieldType.ForSave)
                {
                    ExcludedFieldsForSave = excludeParameter;
                }
            }
            #endregion To Execute the Get/List Method of Entity according to the passed exclude parameter

            // Same two mappings as the default constructor; a change to one list has to be made in
            // both constructors to keep them consistent.
            List<ChildEntityInfo> childEntityInfo = new List<ChildEntityInfo>()
            {
                new ChildEntityInfo(){ParentProperty = new FieldMapping{EntityFieldName = "CampaignQuestionnaire",DatabaseFieldName = "ID"},ChildProperty = new FieldMapping{EntityFieldName = null,DatabaseFieldName="CampaignId"},TableName = "CampaignQuestionnaire"},
                new ChildEntityInfo(){ParentProperty = new FieldMapping{EntityFieldName = "CampaignQuestionnaire.Question",DatabaseFieldName = "QuestionId"},ChildProperty = new FieldMapping{EntityFieldName = "ID",DatabaseFieldName = "ID"},TableName = "Question"}
            };
            this.ChildEntityInfoList = childEntityInfo;

        }

        /// <summary>
        /// Each read builds a new array, so a caller that edits the returned array does not change
        /// what the next caller gets.
        /// </summary>
        public static string[] ExcludeGroup1
        {
            get
            {
                string[] exclude = new string[] { "MarketName", "VendorName", "CampaignType", "PixelCode", "Points", "CampaignQuestionnaire", "PreScreenerUrl", "ClientLink", "Status", "BudgetUtilisationInPercent", "UtmSource", "UtmMedium" };
                return exclude;
            }
        }

        /// <summary>
        /// Identical to ExcludeGroup1 except that CampaignEndDate is excluded as well.
        /// </summary>
        public static string[] ExcludeGroup2
        {
            get
            {
                string[] exclude = new string[] { "MarketName", "VendorName", "CampaignType", "PixelCode", "Points", "CampaignQuestionnaire", "PreScreenerUrl", "ClientLink", "Status", "CampaignEndDate", "BudgetUtilisationInPercent", "UtmSource", "UtmMedium" };
                return exclude;
            }
        }

        /// <summary>
        /// A wide exclusion list; neither ID nor CampaignName appears in it, so a load that uses it
        /// still fills those two.
        /// </summary>
        public static string[] IDNameGroup
        {
            get
            {
                string[] exclude = new string[] { "MarketId", "MarketName", "VendorId", "VendorName", "CampaignTypeId", "CampaignType", "LeadsRequired", "Cpa", "Loi", "CampaignStartDate", "CampaignEndDate", "RecruitmentType", "QualityFollowUp", "PreScreener", "PreScreenerUrl", "SurveyLinkUrl", "ClientLink", "CampaignURL", "Status", "CampaignQuestionnaire", "PixelCode", "Points", "CampaignQuestionnaire", "CreatedDate", "ModifiedDate", "CreatedBy", "ModifiedBy", "IsActive", "CampaignXML" };
                return exclude;
            }
        }

        /// <summary>
        /// MarketId, VendorId, CampaignTypeId and CampaignXML are not named here, so a save using
        /// this list still writes them.
        /// </summary>
        public static string[] GroupForXMLSave
        {
            get
            {
                string[] exclude = new string[] { "MarketName", "VendorName", "CampaignType", "LeadsRequired", "Cpa", "Loi", "CampaignStartDate", "CampaignEndDate", "RecruitmentType", "QualityFollowUp", "PreScreener", "PreScreenerUrl", "SurveyLinkUrl", "SurveyLinkUrl", "ClientLink", "CampaignURL", "Status", "CampaignQuestionnaire", "PixelCode", "Points", "CampaignQuestionnaire", "CreatedDate", "ModifiedDate", "CreatedBy", "ModifiedBy", "IsActive", "Creator" };
                return exclude;
            }
        }

        /// <summary>
        /// To Get campaign ID and name  based on campaign type.
        /// </summary>
        /// <param name="campaignType">campaign type</param>
        /// <returns>List of KeyValuePair<int,string></returns>
        public List<KeyValuePair<string, string>> CampaignIDNameGet(string campaignType)
        {
            SqlCommand cmd;
            SqlParameter[] paramArray;
            DataTable dt;
            SqlHelper sql;

            // Only the campaign type is sent. The overloads below reuse dbo.PECampaignIDNameGet
            // with a market ID or a search term added.
            paramArray = new SqlParameter[] {
                new SqlParameter("@CampaignType", campaignType)
            };

            cmd = new SqlCommand("dbo.PECampaignIDNameGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            dt = sql.GetDataTable(cmd);

            dt = sql.GetDataTable(cmd);

            // Each row becomes a pair of ID text and CampaignName text. A list is used instead of
            // a dictionary, so rows sharing an ID are all kept, in the order the procedure returns
            // them. A null or empty table yields an empty list, never null.
            List<KeyValuePair<string, string>> dictionory = new List<KeyValuePair<string, string>>();

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    dictionory.Add(new KeyValuePair<string, string>(dr["ID"].ToString(), dr["CampaignName"].ToString()));
                }
            }

            return dictionory;
        }

        /// <summary>
        /// To Get campaign details based Ids
        /// </summary>
        /// <returns>Lis of datatable</returns>
        public List<KeyValuePair<string, string>> CampaignPBIDNameGet()
        {
            SqlCommand cmd;
            DataTable dt;
            SqlHelper sql;

            // Takes no parameters and builds the same ID-to-name list as CampaignIDNameGet, from a
            // different procedure.
            cmd = new SqlCommand("dbo.CampaignNameIdget");
            cmd.CommandType = CommandType.StoredProcedure;

            sql = new SqlHelper();
            dt = sql.GetDataTable(cmd);

            dt = sql.GetDataTable(cmd);

            // Empty list, not null, when the procedure returns nothing.
            List<KeyValuePair<string, string>> dictionory = new List<KeyValuePair<string, string>>();

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    dictionory.Add(new KeyValuePair<string, string>(dr["ID"].ToString(), dr["CampaignName"].ToString()));
                }
            }

            return dictionory;
        }

        /// <summary>
        /// To Get campaign ID and name  based on campaign type.
        /// </summary>
        /// <param name="campaignType">campaign type</param>
        /// <returns>List of KeyValuePair<int,string></returns>
        public List<KeyValuePair<string, string>> CampaignIDNameGetMarketSpecific(string campaignType, byte marketID)
        {
            SqlCommand cmd;
            SqlParameter[] paramArray;
            DataTable dt;
            SqlHelper sql;

            // Same procedure and result shape as CampaignIDNameGet, with @MarketId added. Because
            // marketID is a byte, only markets 0 to 255 can be requested.
            paramArray = new SqlParameter[] {
                new SqlParameter("@MarketId", marketID),
                new SqlParameter("@CampaignType", campaignType)
            };

            cmd = new SqlCommand("dbo.PECampaignIDNameGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            dt = sql.GetDataTable(cmd);

            dt = sql.GetDataTable(cmd);

            // Empty list when no rows come back.
            List<KeyValuePair<string, string>> dictionory = new List<KeyValuePair<string, string>>();

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    dictionory.Add(new KeyValuePair<string, string>(dr["ID"].ToString(), dr["CampaignName"].ToString()));
                }
            }

            return dictionory;
        }

        /// <summary>
        /// To save new campaign from designer portal.
        /// </summary>
        /// <param name="campaign">campaign entity</param>
        /// <returns>int</returns>
        public int SavePECampaign(Campaign campaign)
        {
            bool IsSaved = false;
            int indentityId = 0;  //campaignid Output

            // Assigned to the inherited property rather than a local, so this exclusion list stays
            // on the instance after the call. Fields not named here, such as MarketId and
            // CampaignTypeId, are still written by the save.
            ExcludedFieldsForSave = new string[] {"LeadsRequired", "Cpa", "Loi", "CampaignStartDate", "CampaignEndDate", "VendorId", "RecruitmentType", 
                                                  "QualityFollowUp", "PreScreener", "PreScreenerUrl", "SurveyLinkUrl", "ClientLink", "PixelCode", 
                                                  "CampaignUrl", "Status", "MarketName", "VendorName", "CampaignType", "Creator", "CampaignXML", "CampaignThemeId",
                                                  "BudgetUtilisationInPercent", "UtmMedium", "UtmSource"
            };

            // The base Save returns the entity after saving, and its ID is read as the new
            // campaign's identity.
            Campaign EntityAfterSave = Save(campaign, ExcludedFieldsForSave);

            // A non-positive ID leaves the result at 0, so callers read 0 as not saved. For
            // example, a returned ID of 57 gives 57, and 0 gives 0.
            if (EntityAfterSave.ID > 0)
                indentityId = EntityAfterSave.ID;

            return indentityId;
        }

        /// <summary>
        /// To save campaign url.
        /// </summary>
        /// <param name="campaignID">campaignID </param>
        /// <param name="campaignURL">campaignURL</param>
        /// <returns>bool</returns>
        public bool CampaignURLSave(int campaignID, string campaignURL)
        {
            // Returns whatever SqlHelper.ExecuteQuery reports for dbo.CampaignUrlSave.
            bool isSaved = false;
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            paramArray = new SqlParameter[] {
                new SqlParameter("@ID", campaignID),
                new SqlParameter("@CampaignUrl", campaignURL)
            };

            cmd = new SqlCommand("dbo.CampaignUrlSave");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            isSaved = sql.ExecuteQuery(cmd);
            return isSaved;
        }

        public bool CampaignStatusSave(int campaignID, byte campaignStatus, short modifiedBy, bool IsPopProfilerEnable = false)
        {
            bool isSaved = false;
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            paramArray = new SqlParameter[] {
                new SqlParameter("@ID", campaignID),
                new SqlParameter("@StatusId", campaignStatus),
                new SqlParameter("@ModifiedBy", modifiedBy),
                new SqlParameter("@ModifiedDate",DateTime.Now),
                new SqlParameter("@IsPopProfilerEnable",IsPopProfilerEnable)
            };

            cmd = new SqlCommand("dbo.CampaignStatusSave");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            isSaved = sql.ExecuteQuery(cmd);
            return isSaved;
        }

        public bool CampaignStatusSave(int? campaignID, byte campaignStatus)
        {
            bool isSaved = false;
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            paramArray = new SqlParameter[] {
                new SqlParameter("@ID", campaignID),
                new SqlParameter("@StatusId", campaignStatus),
                new SqlParameter("@ModifiedBy", null),
                new SqlParameter("@ModifiedDate",DateTime.Now)
            };

            cmd = new SqlCommand("dbo.CampaignStatusSave");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            isSaved = sql.ExecuteQuery(cmd);
            return isSaved;
        }

        /// <summary>
        /// To Get the email IDs to  be notified
        /// </summary>
        /// <returns>a comma separated string of the email IDs to  be notified</returns>
        public string PBEmailIDsGet()
        {
            // The starting empty string is replaced by whatever ExecuteScalar returns for
            // dbo.PBEmailIDsGet.
            string strReturn = string.Empty;

            SqlCommand cmd = new SqlCommand("dbo.PBEmailIDsGet");
            cmd.CommandType = CommandType.StoredProcedure;
            SqlHelper sql = new SqlHelper();

            strReturn = sql.ExecuteScalar(cmd);

            return strReturn;
        }

        /// <summary>
        /// To Get the email IDs to  be notified
        /// </summary>
        /// <returns>a comma separated string of the email IDs to  be notified</returns>
        public string PEEmailIDsGet()
        {
            // Same pattern as PBEmailIDsGet, using dbo.PEEmailIDsGet.
            string strReturn = string.Empty;

            SqlCommand cmd = new SqlCommand("dbo.PEEmailIDsGet");
            cmd.CommandType = CommandType.StoredProcedure;
            SqlHelper sql = new SqlHelper();

            strReturn = sql.ExecuteScalar(cmd);

            return strReturn;
        }

        public DataTable PECampaignMetricsGet(int campaignID, DateTime dojStart, DateTime dojEnd)
        {
            DataTable dtReturn = new DataTable();
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            // DateTime.MinValue is the marker for no bound and is sent as DBNull. For example,
            // default(DateTime) for dojStart sends NULL for @StartDate, while 1 March passes
            // through unchanged.
            paramArray = new SqlParameter[] {
                new SqlParameter("@CampaignId", campaignID),
                new SqlParameter("@StartDate",  (dojStart.Equals(DateTime.MinValue)?DBNull.Value:(object)dojStart)),
                new SqlParameter("@EndDate",  (dojEnd.Equals(DateTime.MinValue)?DBNull.Value:(object)dojEnd))
            };

            cmd = new SqlCommand("dbo.CampaignDashboardPEGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            dtReturn = sql.GetDataTable(cmd);

            return dtReturn;
        }

        public DataTable PEPopupProfilerCampaignMetricsGet(int campaignID, DateTime dojStart, DateTime dojEnd)
        {
            DataTable dtReturn = new DataTable();
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            // Same date convention as PECampaignMetricsGet, against the popup-profiler dashboard
            // procedure.
            paramArray = new SqlParameter[] {
                new SqlParameter("@CampaignId", campaignID),
                new SqlParameter("@StartDate",  (dojStart.Equals(DateTime.MinValue)?DBNull.Value:(object)dojStart)),
                new SqlParameter("@EndDate",  (dojEnd.Equals(DateTime.MinValue)?DBNull.Value:(object)dojEnd))
            };

            cmd = new SqlCommand("dbo.CampaignDashboardPEPopupProfilerGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            dtReturn = sql.GetDataTable(cmd);

            return dtReturn;
        }

        /// <summary>
        /// To Get the campaign details visible top he main page of the portal (both PE & PB)
        /// </summary>
        /// <param name="campaignIDs">comma separated Campaign IDs</param>
        /// <param name="statusId">Status ID of the campaigns (filter parameter for the query)</param>
        /// <param name="startDateOfMonth">Start date of the current month (filter parameter for the query)</param>
        /// <returns>DataTable with the Campaign details</returns>
        public DataTable PBHomeDetailsGet(string campaignIDs, short statusId, DateTime startDateOfMonth)
        {
            DataTable dtReturn = new DataTable();
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            //******************************************************
            //This stored procedure filters the campaigns based on the 
            //list of campaigns available for logged in panelist only
            //******************************************************
            paramArray = new SqlParameter[] {
                new SqlParameter("@CampaignTypeId", campaignIDs),
                new SqlParameter("@StatusId", statusId),
                new SqlParameter("@StartDate", startDateOfMonth)
            };

            cmd = new SqlCommand("dbo.PBHomeDetailsGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            dtReturn = sql.GetDataTable(cmd);

            return dtReturn;
        }

        /// <summary>
        /// To save campaign Xml.
        /// </summary>
        /// <param name="campaignID">campaignID </param>
        /// <param name="campaignURL">campaignURL</param>
        /// <returns>bool</returns>
        public KeyValuePair<bool, string> CampaignXMLSave(int campaignID, string campaignURL, int StatusId)
        {
            bool isSaved = false;
            SqlCommand cmd = new SqlCommand("CampaignXMLSave");

            SqlParameter paramCampaignID = new SqlParameter("@ID", SqlDbType.Int);
            cmd.CommandType = CommandType.StoredProcedure;
            paramCampaignID.Value = campaignID;
            cmd.Parameters.Add(paramCampaignID);

            // NVarChar with no size is given. The campaignURL argument carries the XML text that
            // is stored.
            SqlParameter paramCampaignXML = new SqlParameter("@CampaignXML", SqlDbType.NVarChar);
            paramCampaignXML.Value = campaignURL;
            cmd.Parameters.Add(paramCampaignXML);

            // An output nvarchar parameter needs an explicit size, otherwise SqlClient refuses to
            // execute. Up to 8000 characters of the procedure's message can come back here.
            SqlParameter paramResult = new SqlParameter("@Result", SqlDbType.NVarChar, 8000);
            paramResult.Value = "";
            paramResult.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(paramResult);

            //////if StatusId=0 then StatusId will not update
            if (StatusId != 0)
            {
                // Added only for a non-zero StatusId, so passing 0 leaves the procedure's own
                // default for @StatusId in effect.
                SqlParameter paramStatusId = new SqlParameter("@StatusId", SqlDbType.TinyInt);
                paramStatusId.Value = StatusId;
                cmd.Parameters.Add(paramStatusId);
            }
            
            SqlHelper sql = new SqlHelper();
            isSaved = sql.ExecuteQuery(cmd);
            // The output value is read after execution and paired with the success flag: Key is
            // whether ExecuteQuery succeeded, Value is the text returned in @Result.
            KeyValuePair<bool, string> kvp = new KeyValuePair<bool, string>(isSaved, paramResult.Value.ToStringSafe());
            return kvp;
        }

        /// <summary>
        /// To save campaign Client URL.
        /// </summary>
        /// <param name="campaignID">campaignID </param>
        /// <param name="ClientLink">ClientLink</param>
        /// <returns>bool</returns>
        public bool CampaignClientLinkSave(int campaignID, string ClientLink)
        {
            bool isSaved = false;
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            paramArray = new SqlParameter[] {
                new SqlParameter("@ID", campaignID),
                new SqlParameter("@ClientLink",ClientLink)
            };

            cmd = new SqlCommand("CampaignClientLinkSave");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            isSaved = sql.ExecuteQuery(cmd);
            return isSaved;
        }

        /// <summary>
        /// To save campaign Pre screener URL.
        /// </summary>
        /// <param name="campaignID">campaignID </param>
        /// <param name="PreScreener">PreScreenerUrl</param>
        /// <returns>bool</returns>
        public bool CampaignPreScreenerUrlSave(int campaignID, string PreScreenerUrl)
        {
            bool isSaved = false;
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            paramArray = new SqlParameter[] {
                new SqlParameter("@ID", campaignID),
                new SqlParameter("@PreScreenerUrl",PreScreenerUrl)
            };

            cmd = new SqlCommand("CampaignPreScreenerUrlSave");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            isSaved = sql.ExecuteQuery(cmd);
            return isSaved;
        }

        /// <summary>
        /// To save campaign Pixel Code.
        /// </summary>
        /// <param name="campaignID">campaignID </param>
        /// <param name="PixelCode">PixelCode</param>
        /// <returns>bool</returns>
        public bool CampaignPixelCodeSave(int campaignID, string PixelCode)
        {
            bool isSaved = false;
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            paramArray = new SqlParameter[] {
                new SqlParameter("@ID", campaignID),
                new SqlParameter("@PixelCode",PixelCode)
            };

            cmd = new SqlCommand("CampaignPixelCodeSave");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            isSaved = sql.ExecuteQuery(cmd);
            return isSaved;
        }

        /// <summary>
        /// This function will fetch campaign list according to panelist access rights.
        /// </summary>
        /// <param name="PanelistID"></param>
        /// <returns></returns>
        public List<CampaignFeaturesRatio> PECampaignIDNameGetByPanelistID(int PanelistID)
        {
            // This SqlHelper overload takes name/value string pairs, so the panelist ID is sent as
            // text.
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            list.Add(new KeyValuePair<string, string>("@PanelistID", PanelistID.ToStringSafe()));

            List<CampaignFeaturesRatio> CampaignList = new List<CampaignFeaturesRatio>();
            SqlHelper sql = new SqlHelper();
            DataTable dt = null;

            dt = sql.GetDataTable("PECampaignIDNameGetForPanelist", list);
            // Rows are mapped to CampaignFeaturesRatio objects. With no rows the empty list
            // created above is returned, not null.
            if (dt != null && dt.Rows.Count > 0)
                CampaignList = dt.ConvertToList<CampaignFeaturesRatio>();

            return CampaignList;
        }

        /// <summary>
        /// This Method will fetch campaign count according to panelist access rights.
        /// </summary>
        /// <param name="PanelistID"></param>
        /// <returns></returns>
        public int PECampaignCountGetByPanelistID(int PanelistID)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            list.Add(new KeyValuePair<string, string>("@PanelistID", PanelistID.ToStringSafe()));

            int Count = 0;
            SqlHelper sql = new SqlHelper();
            DataTable dt = null;

            // The count is expected in the first column of the result.
            dt = sql.GetDataTable("PECampaignCountGetForPanelist", list);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Every row overwrites Count, so the last row's first column wins. A null or empty
                // table leaves 0.
                foreach (DataRow dr in dt.Rows)
                {
                    Count = dr[0].ToIntSafe();
                }
            }

            return Count;
        }

        /// <summary>
        /// This function will fetch campaign list according to panelist Campaign, used By Survey Link Generation Process.
        /// </summary>
        /// <param name="PanelistID"></param>
        /// <returns></returns>
        public List<CampaignFeaturesRatio> GetCampaignListByPanelist(int PanelistID, out int LanguageId)
        {
            SqlCommand cmd = new SqlCommand("GetCampaignListByPanelist");

            SqlParameter paramPanelistID = new SqlParameter("@PanelistID", SqlDbType.Int);
            cmd.CommandType = CommandType.StoredProcedure;
            paramPanelistID.Value = PanelistID;
            cmd.Parameters.Add(paramPanelistID);

            // Output parameter. The initial 0 is overwritten by whatever the procedure sets.
            SqlParameter paramLanguage = new SqlParameter("@LanguageId", SqlDbType.Int);
            paramLanguage.Value = 0;
            paramLanguage.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(paramLanguage);

            SqlHelper sql = new SqlHelper();
            DataTable dt = sql.GetDataTable(cmd);

            List<CampaignFeaturesRatio> CampaignModelFeatureRatio = null;
            // Returns null, not an empty list, when no rows come back, so callers need a null
            // check.
            if (dt != null && dt.Rows.Count > 0)
            {
                CampaignModelFeatureRatio = dt.ConvertToList<CampaignFeaturesRatio>();
            }
            // LanguageId is assigned whether or not rows were returned.
            LanguageId = paramLanguage.Value.ToIntSafe();
            return CampaignModelFeatureRatio;
        }

        /// <summary>
        /// This function will fetch the dashboard progress bar data of a panelist.
        /// </summary>
        /// <param name="PanelistID"></param>
        /// <returns></returns>
        public CampaignFeaturesRatio GetPanelistDashboardProgressBarData(int PanelistID)
        {
            SqlCommand cmd = new SqlCommand("GetPanelistDashboardProgressBarData");

            SqlParameter paramPanelistID = new SqlParameter("@PanelistID", SqlDbType.Int);
            cmd.CommandType = CommandType.StoredProcedure;
            paramPanelistID.Value = PanelistID;
            cmd.Parameters.Add(paramPanelistID);

            SqlHelper sql = new SqlHelper();
            DataTable dt = sql.GetDataTable(cmd);

            CampaignFeaturesRatio Campaign = null;
            // Only the first row is mapped, and any further rows are ignored. Null is returned
            // when there are no rows.
            if (dt != null && dt.Rows.Count > 0)
            {
                Campaign = dt.Rows[0].ConvertToEntity<CampaignFeaturesRatio>();
            }

            return Campaign;
        }

        /// <summary>
        /// This function will fetch campaign details according to panelist Campaign Id.
        /// </summary>
        /// <param name="PanelistCampaignId"></param>
        /// <returns></returns>
        public List<KeyValuePair<string, string>> CampaignForPanelistCampaignId(int PanelistCampaignId)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            list.Add(new KeyValuePair<string, string>("@PanelistCampaignId", PanelistCampaignId.ToStringSafe()));

            List<KeyValuePair<string, string>> dictionory = new List<KeyValuePair<string, string>>();

             SqlHelper sql = new SqlHelper();
             DataTable dt = sql.GetDataTable("PECampaignGetForPanelistCampaignId", list);
             // Each row adds two pairs, both carrying CampaignName: one keyed by the campaign ID
             // and one keyed by PanelistId. The list therefore has twice as many entries as rows;
             // for example, a row with ID 12 and PanelistId 345 adds ("12", name) and then ("345",
             // name).
             foreach (DataRow dr in dt.Rows)
            {
                dictionory.Add(new KeyValuePair<string, string>(dr["ID"].ToString(), dr["CampaignName"].ToString()));
                dictionory.Add(new KeyValuePair<string, string>(dr["PanelistId"].ToString(), dr["CampaignName"].ToString()));
            }
          
            return dictionory;
        }

        /// <summary>
        /// Used for survey generation algorythm.
        /// </summary>
        /// <param name="list">Prarameters should be put in list</param>
        /// <param name="mode">implementation mode</param>
        /// <returns></returns>
        public List<KeyValuePair<string, string>> SurveyPageLoad(List<KeyValuePair<string, object>> list, int mode)
        {
            // Stays null when execution fails, so callers can tell a failed call from one that
            // succeeded.
            List<KeyValuePair<string, string>> ObjList = null;
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            // The mode selects one of four procedures. Only modes 0 to 3 are handled here.
            if (mode == 0)// Zero is when request is new
                cmd.CommandText = "dbo.SurveyPageLoadMode0";
            else if (mode == 1)// One is when the request is comming from initial invitation link
                cmd.CommandText = "dbo.SurveyPageLoadMode1";
            else if (mode == 2)// Two is when it is like back from Other Campaign
                cmd.CommandText = "dbo.SurveyPageLoadMode2";
            else if (mode == 3)// Three is when it is while retriving For Mobile URL
                cmd.CommandText = "dbo.SurveyPageLoadMode3";

            // Modes 0 and 2 expect a single output, @HistoryId. Modes 1 and 3 declare the same
            // four outputs: @PanelistId, @CampaignId, @LanguageId and @IdForMobile.
            if (mode == 0 | mode == 2 )
            {
                SqlParameter paramHistoryId = new SqlParameter("@HistoryId", SqlDbType.Int);
                paramHistoryId.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(paramHistoryId);
            }
            else if (mode == 3)
            {
                SqlParameter paramPanelistId = new SqlParameter("@PanelistId", SqlDbType.Int);
                paramPanelistId.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(paramPanelistId);

                SqlParameter paramCampaignId = new SqlParameter("@CampaignId", SqlDbType.Int);
                paramCampaignId.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(paramCampaignId);

                SqlParameter paramLanguageId = new SqlParameter("@LanguageId", SqlDbType.Int);
                paramLanguageId.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(paramLanguageId);

                SqlParameter paramIdForMobile = new SqlParameter("@IdForMobile", SqlDbType.Int);
                paramIdForMobile.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(paramIdForMobile);
            }
            else if (mode == 1)
            {
                SqlParameter paramPanelistId = new SqlParameter("@PanelistId", SqlDbType.Int);
                paramPanelistId.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(paramPanelistId);

                SqlParameter paramCampaignId = new SqlParameter("@CampaignId", SqlDbType.Int);
                paramCampaignId.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(paramCampaignId);

                SqlParameter paramLanguageId = new SqlParameter("@LanguageId", SqlDbType.Int);
                paramLanguageId.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(paramLanguageId);

                SqlParameter paramIdForMobile = new SqlParameter("@IdForMobile", SqlDbType.Int);
                paramIdForMobile.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(paramIdForMobile);
            }
            

            // Caller-supplied inputs are appended after the outputs. Their keys become the
            // parameter names as given, so they must not repeat an output name.
            foreach (KeyValuePair<string, object> pair in list)
            {
                SqlParameter parameterTemp = new SqlParameter(pair.Key, pair.Value);
                cmd.Parameters.Add(parameterTemp);
            }

            SqlHelper sql = new SqlHelper();
            bool success = sql.ExecuteQuery(cmd);
            if(success)
            {
                // The outputs are read back by mode and each is turned into text. Mode 0 or 2
                // yields one pair keyed "HistoryId"; modes 1 and 3 yield four pairs in a fixed
                // order.
                if (mode == 0 | mode == 2)
                {
                    ObjList = new List<KeyValuePair<string, string>>();
                    ObjList.Add(new KeyValuePair<string, string>("HistoryId", cmd.Parameters["@HistoryId"].Value.ToStringSafe()));
                }
                else
                {
                    
                    ObjList = new List<KeyValuePair<string, string>>();
                    ObjList.Add(new KeyValuePair<string, string>("PanelistId", cmd.Parameters["@PanelistId"].Value.ToStringSafe()));
                    ObjList.Add(new KeyValuePair<string, string>("CampaignId", cmd.Parameters["@CampaignId"].Value.ToStringSafe()));
                    ObjList.Add(new KeyValuePair<string, string>("LanguageId", cmd.Parameters["@LanguageId"].Value.ToStringSafe()));
                    ObjList.Add(new KeyValuePair<string, string>("IdForMobile", cmd.Parameters["@IdForMobile"].Value.ToStringSafe()));
                }
            }
            return ObjList;
        }

        /// <summary>
        /// This function will check whether market have campaign or not.
        /// </summary>
        /// <param name="marketID"></param>
        /// <returns></returns>
        public bool CampaignGetByMarketID(int marketID)
        {
            DataTable dtReturn = new DataTable();
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            paramArray = new SqlParameter[] {
                new SqlParameter("@MarketID", marketID)
            };

            cmd = new SqlCommand("dbo.CampaignGetByMarketID");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            dtReturn = sql.GetDataTable(cmd);

            // Returns true when the procedure finds no rows for the market, and false when it
            // finds at least one.
            if (dtReturn.Rows.Count == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// To Run a profiler in Schedule Server TaskManager
        /// </summary>
        /// <returns>bool</returns>
        public bool RunProfilerScheduler()
        {
            bool isSaved = false;
            SqlCommand cmd;
            SqlHelper sql;

            // No parameters; returns only ExecuteQuery's success flag for dbo.ProfilerAutomation.
            cmd = new SqlCommand("dbo.ProfilerAutomation");
            cmd.CommandType = CommandType.StoredProcedure;

            sql = new SqlHelper();
            isSaved = sql.ExecuteQuery(cmd);
            return isSaved;
        }

        /// <summary>
        ///  This function will fetch campaign details according to UtmSource, UtmMedium and UtmCampaign.
        /// </summary>
        /// <param name="strUTMSource"></param>
        /// <param name="strUTMMedium"></param>
        /// <param name="strUTMCampaignName"></param>
        /// <returns></returns>
        public DataTable getCampaignDetails(string strUTMSource, string strUTMMedium, string strUTMCampaignName)
        {
            DataTable dtReturn = new DataTable();
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            // The three UTM values are matched by dbo.GetCampaignDetails; the overload below calls
            // the same procedure with only a campaign ID.
            paramArray = new SqlParameter[] {
                new SqlParameter("@CampaignName", strUTMCampaignName),
                new SqlParameter("@UtmMedium", strUTMMedium),
                new SqlParameter("@UtmSource",  strUTMSource)
            };

            cmd = new SqlCommand("dbo.GetCampaignDetails");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            dtReturn = sql.GetDataTable(cmd);

            return dtReturn;
        }

        /// <summary>
        /// This function will fetch campaign details according to campaign id.
        /// </summary>
        /// <param name="CampaignId"></param>
        /// <returns></returns>
        public DataTable getCampaignDetails(int CampaignId)
        {
            DataTable dtReturn = new DataTable();
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            paramArray = new SqlParameter[] {
                new SqlParameter("@CampaignId", CampaignId)
            };

            // Same procedure as the UTM overload, given only @CampaignId.
            cmd = new SqlCommand("dbo.GetCampaignDetails");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            dtReturn = sql.GetDataTable(cmd);

            return dtReturn;
        }

        /// <summary>
        /// To Get campaign cpa budget utilised
        /// </summary>
        /// <returns>Lis of datatable</returns>
        public DataTable CampaignBudgetUtilization(int campaignid)
        {
            DataTable dtReport = new DataTable();
            // On any exception the error is logged and the empty table created above is returned,
            // so callers get an empty result instead of an exception.
            try
            {
                List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
                list.Add(new KeyValuePair<string, string>("@campaignid", campaignid.ToString()));
                PMSDAL.SqlHelper sql = new PMSDAL.SqlHelper();
                dtReport = sql.GetDataTable("dbo.getCampaignBudgetUtilisation", list);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtReport;
        }

        /// <summary>
        /// This function will get popup profiler campaign enable or not
        /// </summary>
        /// <param name="marketId"></param>
        /// <returns></returns>
        public DataTable ActivePopupProfiler(string marketId)
        {
            DataTable dtReport = new DataTable();
            try
            {
                // Same log-and-return-empty handling as CampaignBudgetUtilization. The market ID
                // is passed through as a string.
                List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
                list.Add(new KeyValuePair<string, string>("@MarketId", marketId));
                PMSDAL.SqlHelper sql = new PMSDAL.SqlHelper();
                dtReport = sql.GetDataTable("dbo.ActivePopupProfilerGet", list);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtReport;
        }

        /// <summary>
        /// To Save the mobile browser info of a profiler click
        /// </summary>
        /// <param name="PanelistCampaignId"></param>
        /// <param name="BrowserNameVersion"></param>
        /// <param name="BrowserExtraInfo"></param>
        public void ProfilerClickMobileBrowserInfo(int PanelistCampaignId,string BrowserNameVersion,string BrowserExtraInfo)
        {
            // Exceptions are logged and swallowed, and ExecuteQuery's result is not returned, so
            // the caller never learns whether the row was stored.
            try
            {
                
                PMSDAL.SqlHelper sql = new PMSDAL.SqlHelper();
                SqlParameter sqlParaPanelistCampaignId = new SqlParameter("@PanelistCampaignId", PanelistCampaignId);
                SqlParameter sqlParaBrowserNameVersion = new SqlParameter("@BrowserNameVersion", BrowserNameVersion);
                SqlParameter sqlParaBrowserExtraInfo = new SqlParameter("@BrowserExtraInfo", BrowserExtraInfo);
                SqlCommand sqlCmd = new SqlCommand();
                sqlCmd.CommandText = "ProfilerClickMobileBrowserInfo";
                sqlCmd.CommandType = CommandType.StoredProcedure;
                sqlCmd.Parameters.Add(sqlParaPanelistCampaignId);
                sqlCmd.Parameters.Add(sqlParaBrowserNameVersion);
                sqlCmd.Parameters.Add(sqlParaBrowserExtraInfo);
                sql.ExecuteQuery(sqlCmd);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }

        /// <summary>
        /// To Get campaign ID and name  based on campaign type.
        /// </summary>
        /// <param name="campaignType">campaign type</param>
        /// <returns>List of KeyValuePair<int,string></returns>
        /// Searching in map from Campaign Type Dropdowns
        public List<KeyValuePair<string, string>> CampaignIDNameGet(string campaignType,string strSearchTerm)
        {
            #region Fill Paramters
            SqlCommand cmd;
            SqlParameter[] paramArray;
            DataTable dt;
            SqlHelper sql;

            // Same procedure as the other CampaignIDNameGet overloads, with @SearchCampaignTerm
            // added to narrow the names returned.
            paramArray = new SqlParameter[] {
                new SqlParameter("@CampaignType", campaignType),
                new SqlParameter("@SearchCampaignTerm", strSearchTerm)
            };
            
            cmd = new SqlCommand("dbo.PECampaignIDNameGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);
            
            sql = new SqlHelper();
            dt = sql.GetDataTable(cmd);

            dt = sql.GetDataTable(cmd);
            #endregion

            // Built the same way as in the other overloads: ID-to-name pairs, empty when nothing
            // matches.
            List<KeyValuePair<string, string>> dictionory = new List<KeyValuePair<string, string>>();

            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    dictionory.Add(new KeyValuePair<string, string>(dr["ID"].ToString(), dr["CampaignName"].ToString()));
                }
            }

            return dictionory;
        }

        /// <summary>
        /// To clone campaign from old campaign Id
        /// </summary>
        /// <param name="campaignID">campaignID </param>
        /// <returns>bool</returns>
        public bool CloneCampaign(int campaignID,int UserId)
        {
            bool isSaved = false;
            SqlCommand cmd;
            SqlParameter[] paramArray;
            SqlHelper sql;

            // The source campaign's ID and the acting user are the only inputs. The copy itself is
            // made by dbo.CloneCampaign, and only its success flag is returned.
            paramArray = new SqlParameter[] {
                new SqlParameter("@ID", campaignID),
                new SqlParameter("@UserId",UserId)
            };

            cmd = new SqlCommand("dbo.CloneCampaign");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);

            sql = new SqlHelper();
            isSaved = sql.ExecuteQuery(cmd);
            return isSaved;
        }

    }
}
