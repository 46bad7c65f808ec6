/*
 * Reads and writes campaign theme records through stored procedures. Each method builds its own
 * SqlCommand and runs it through a new SqlHelper, and no state is kept between calls, so the
 * methods can be called in any order. The list readers turn the returned DataTable into
 * CampaignTheme objects with ConvertToList, and give back an empty list when the table is null or
 * has no rows. The save, insert and default-language methods read their answer from an output
 * parameter, and GetDefaultThemeId reads a first-row column. Every catch logs through
 * ExceptionLogger. The list readers, UpdateCampaignTheme and GetCampaignWithTheme rethrow, while
 * the save, insert, delete and default lookups swallow the error and return 0, false or nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PMSDAL;
using PMSLIB;
using PMSBL.Entity;


namespace PMSBL.Manager
{
    /// <summary>
    /// Declares no fields, so one instance can serve any number of calls. Although it inherits
    /// BaseParentChildEntity, every method here builds its own command against SqlHelper instead of
    /// calling inherited members.
    /// </summary>
    public class CampaignThemeManager : BaseParentChildEntity<PMSBL.Entity.Language>
    {

        public CampaignThemeManager()
        {
        }

        /// <summary>
        /// Method to get campaign Theme 
        /// </summary>
        /// <param name="LanguageId">Language Id which need to fetch</param>
        public List<PMSBL.Entity.CampaignTheme> GetCampaignTheme(Int32 LanguageId)
        {
            try
            {
                SqlHelper _helper = new SqlHelper();

                List<PMSBL.Entity.CampaignTheme> campaignThemeList = new List<PMSBL.Entity.CampaignTheme>();

                // Only @LanguageId is passed here, while the overloads below call the same
                // dbo.CampaignThemeGet procedure with @Type and @CampaignId as well.
                SqlParameter[] param = { 	
                                       new SqlParameter("@LanguageId", LanguageId),
                                       
                                        };

                SqlCommand SqlCmd = new SqlCommand("dbo.CampaignThemeGet");

                SqlCmd.CommandType = CommandType.StoredProcedure;
                SqlCmd.Parameters.AddRange(param);



                DataTable dt = _helper.GetDataTable(SqlCmd);
                dt = _helper.GetDataTable(SqlCmd);
                // A null table or zero rows leaves the empty list created above, so callers get an
                // empty list rather than null when nothing matches.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // ConvertToList maps the table's columns onto CampaignTheme properties, and it
                    // runs only when at least one row came back.
                    campaignThemeList = dt.ConvertToList<PMSBL.Entity.CampaignTheme>();
                }
                return campaignThemeList;
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
                // A bare throw rethrows the same exception after logging, so the caller sees the
                // original error with its stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// A two-argument call such as GetCampaignTheme(1, 2) binds to this overload, not the
        /// three-parameter one below, because C# prefers a candidate that needs no default value
        /// for an omitted optional parameter.
        /// </summary>
        public List<PMSBL.Entity.CampaignTheme> GetCampaignTheme(Int32 LanguageId, Int32 Type)
        {
            try
            {

                List<PMSBL.Entity.CampaignTheme> campaignThemeList = new List<PMSBL.Entity.CampaignTheme>();

                SqlCommand SqlCmd = new SqlCommand("dbo.CampaignThemeGet");
                SqlCmd.Parameters.Add(new SqlParameter("@LanguageId", LanguageId));
                SqlCmd.Parameters.Add(new SqlParameter("@Type", Type));
                SqlCmd.CommandType = CommandType.StoredProcedure;

                SqlHelper _helper = new SqlHelper();

                DataTable dt = _helper.GetDataTable(SqlCmd);
                dt = _helper.GetDataTable(SqlCmd);
                if (dt != null && dt.Rows.Count > 0)
                {
                    campaignThemeList = dt.ConvertToList<PMSBL.Entity.CampaignTheme>();
                }
                return campaignThemeList;
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
                throw;
            }
        }

        /// <summary>
        /// Because two-argument calls bind to the overload above, the CampaignId default of 0 is
        /// never used that way. This overload runs only when a campaign id is passed explicitly,
        /// and it then sends the same three parameters as GetThemeForCampaign.
        /// </summary>
        public List<PMSBL.Entity.CampaignTheme> GetCampaignTheme(Int32 LanguageId, Int32 Type, Int32 CampaignId = 0)
        {
            try
            {

                List<PMSBL.Entity.CampaignTheme> campaignThemeList = new List<PMSBL.Entity.CampaignTheme>();

                SqlCommand SqlCmd = new SqlCommand("dbo.CampaignThemeGet");
                SqlCmd.Parameters.Add(new SqlParameter("@LanguageId", LanguageId));
                SqlCmd.Parameters.Add(new SqlParameter("@Type", Type));
                SqlCmd.Parameters.Add(new SqlParameter("@CampaignId", CampaignId));
                SqlCmd.CommandType = CommandType.StoredProcedure;

                SqlHelper _helper = new SqlHelper();

                DataTable dt = _helper.GetDataTable(SqlCmd);
                dt = _helper.GetDataTable(SqlCmd);
                if (dt != null && dt.Rows.Count > 0)
                {
                    campaignThemeList = dt.ConvertToList<PMSBL.Entity.CampaignTheme>();
                }
                return campaignThemeList;
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
                throw;
            }
        }

        /// <summary>
        /// Method to get all theme for campaign
        /// </summary>
        public List<PMSBL.Entity.CampaignTheme> GetThemeForCampaign(Int32 LanguageId, Int32 Type, Int32 CampaignId)
        {
            try
            {
                List<PMSBL.Entity.CampaignTheme> campaignThemeList = new List<PMSBL.Entity.CampaignTheme>();

                // Same procedure and the same three parameters as the three-argument
                // GetCampaignTheme overload. The only difference is that CampaignId is required
                // here.
                SqlCommand SqlCmd = new SqlCommand("dbo.CampaignThemeGet");
                SqlCmd.Parameters.Add(new SqlParameter("@LanguageId", LanguageId));
                SqlCmd.Parameters.Add(new SqlParameter("@Type", Type));
                SqlCmd.Parameters.Add(new SqlParameter("@CampaignId", CampaignId));
                SqlCmd.CommandType = CommandType.StoredProcedure;

                SqlHelper _helper = new SqlHelper();
                DataTable dt = _helper.GetDataTable(SqlCmd);
                dt = _helper.GetDataTable(SqlCmd);
                if (dt != null && dt.Rows.Count > 0)
                {
                    campaignThemeList = dt.ConvertToList<PMSBL.Entity.CampaignTheme>();
                }
                return campaignThemeList;
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
                throw;
            }
        }

        /// <summary>
        /// Filters by market and language through dbo.PreScreenerThemeGet instead of by campaign,
        /// and maps the rows onto the same CampaignTheme entity.
        /// </summary>
        public List<PMSBL.Entity.CampaignTheme> GetThemeForPreScreener(Int32 marketId, Int32 languageId)
        {
            try
            {
                List<PMSBL.Entity.CampaignTheme> campaignThemeList = new List<PMSBL.Entity.CampaignTheme>();

                SqlCommand SqlCmd = new SqlCommand("dbo.PreScreenerThemeGet");
                SqlCmd.Parameters.Add(new SqlParameter("@MarketId", marketId));
                SqlCmd.Parameters.Add(new SqlParameter("@LanguageId", languageId));
                SqlCmd.CommandType = CommandType.StoredProcedure;

                SqlHelper _helper = new SqlHelper();
                DataTable dt = _helper.GetDataTable(SqlCmd);
                dt = _helper.GetDataTable(SqlCmd);
                if (dt != null && dt.Rows.Count > 0)
                {
                    campaignThemeList = dt.ConvertToList<PMSBL.Entity.CampaignTheme>();
                }
                return campaignThemeList;
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
                throw;
            }
        }

        /// <summary>
        /// Gets the default themes based on the theme
        /// </summary>
        /// <param name="ThemeId">Theme id, pass null to get all defaults</param>
        public List<PMSBL.Entity.CampaignTheme> GetThemeForCampaignWithDefault(int? ThemeId, Int32 LanguageId, Int32 Type, Int32 CampaignId)
        {
            try
            {
                List<PMSBL.Entity.CampaignTheme> campaignThemeList = new List<PMSBL.Entity.CampaignTheme>();

                SqlCommand SqlCmd = new SqlCommand("dbo.DefaultCampaignThemeGet");

                // Each filter is added only when it is set, so a 0 (or null for ThemeId) means the
                // procedure gets no value for that filter. Example: ThemeId null, LanguageId 2,
                // Type 0, CampaignId 5 sends only @LanguageId = 2 and @CampaignId = 5.
                if (ThemeId != null && ThemeId != 0)
                {
                    SqlCmd.Parameters.Add(new SqlParameter("@Id", ThemeId));
                }
                if (LanguageId != 0)
                {
                    SqlCmd.Parameters.Add(new SqlParameter("@LanguageId", LanguageId));
                }
                if (Type != 0)
                {
                    SqlCmd.Parameters.Add(new SqlParameter("@Type", Type));
                }
                if (CampaignId != 0)
                {
                    SqlCmd.Parameters.Add(new SqlParameter("@CampaignId", CampaignId));
                }

                SqlCmd.CommandType = CommandType.StoredProcedure;

                SqlHelper _helper = new SqlHelper();
                DataTable dt = _helper.GetDataTable(SqlCmd);
                dt = _helper.GetDataTable(SqlCmd);
                if (dt != null && dt.Rows.Count > 0)
                {
                    campaignThemeList = dt.ConvertToList<PMSBL.Entity.CampaignTheme>();
                }
                return campaignThemeList;
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
                throw;
            }
        }

        public int SaveCampaignTheme(PMSBL.Entity.CampaignTheme CampaignTheme)
        {
            int returnValue = 0;

            try
            {
                SqlParameter[] prm = { 	
                                        new SqlParameter("@ThemeId", CampaignTheme.ThemeId),
										new SqlParameter("@Type", CampaignTheme.Type),
										new SqlParameter("@LanguageId", CampaignTheme.LanguageId),
										new SqlParameter("@ThemeURL", CampaignTheme.ThemeURL),
										new SqlParameter("@ThemeName", CampaignTheme.ThemeName),
                                        new SqlParameter("@IsDefault", CampaignTheme.IsDefault),
										new SqlParameter("@CreatedBy", CampaignTheme.CreatedBy),
										new SqlParameter("@ModifiedBy", CampaignTheme.ModifiedBy),
                                       };

                SqlParameter objSqlParm = new SqlParameter("@Return", SqlDbType.Int);
                objSqlParm.Direction = ParameterDirection.Output;
                objSqlParm.ParameterName = "@Return";

                SqlCommand SqlCmd = new SqlCommand("dbo.CampaignThemeSave");

                SqlCmd.CommandType = CommandType.StoredProcedure;
                // Adding the output parameter before the inputs causes no mismatch: with
                // CommandType.StoredProcedure, SqlClient binds parameters by name, not by
                // position.
                SqlCmd.Parameters.Add(objSqlParm);
                SqlCmd.Parameters.AddRange(prm);

                SqlHelper _helper = new SqlHelper();
                _helper.ExecuteQuery(SqlCmd);

                // Read only after ExecuteQuery, because ADO.NET fills output parameter values once
                // the command has run. ToIntSafe converts the boxed value to an int.
                returnValue = objSqlParm.Value.ToIntSafe();
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
            }
            return returnValue;
        }

        /// <summary>
        /// Errors are logged and rethrown, so the caller sees a failed update.
        /// </summary>
        public void UpdateCampaignTheme(PMSBL.Entity.CampaignTheme CampaignTh)
        {
            try
            {
                // Sends the theme id with the header, right bar, left bar and footer HTML taken
                // from the entity, each bound by name to dbo.CampaignThemeUpdate.
                SqlParameter[] prm = { 	
                                        new SqlParameter("@ThemeID", CampaignTh.ThemeId),
										new SqlParameter("@HeaderHtml", CampaignTh.HeaderHTML),
										new SqlParameter("@RightbarHtml", CampaignTh.RightbarHTML),
										new SqlParameter("@LeftbarHtml", CampaignTh.LefttbarHTML),
                                        new SqlParameter("@FooterHtml", CampaignTh.FooterHTML),
                                       };

                SqlCommand SqlCmd = new SqlCommand("dbo.CampaignThemeUpdate");

                SqlCmd.CommandType = CommandType.StoredProcedure;
                SqlCmd.Parameters.AddRange(prm);

                SqlHelper _helper = new SqlHelper();
                _helper.ExecuteQuery(SqlCmd);
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
                throw;
            }
        }

        public List<PMSBL.Entity.CampaignTheme> GetAllCampaignTheme(PMSBL.Entity.CampaignTheme campaignTheme)
        {
            try
            {
                DataTable dt = null;
                var objCampaignTheme = new List<PMSBL.Entity.CampaignTheme>();

                // The three string parameters are declared VarChar(50), so SqlClient transmits at
                // most 50 characters of each value and a longer name is cut before it reaches the
                // procedure.
                SqlParameter[] prm = { 
                                        new SqlParameter("@ThemeID",System.Data.SqlDbType.Int),
                                        new SqlParameter("@ThemeName",System.Data.SqlDbType.VarChar,50),
                                        new SqlParameter("@LanguageName",System.Data.SqlDbType.VarChar,50),
                                        new SqlParameter("@ThemeNameWithID",System.Data.SqlDbType.VarChar,50),
						               };
                // Values are assigned afterwards because the typed constructors above take only a
                // name, a type and a size. All four filters come from the passed entity.
                prm[0].Value = campaignTheme.ThemeId;
                prm[1].Value = campaignTheme.ThemeName;
                prm[2].Value = campaignTheme.LanguageName;
                prm[3].Value = campaignTheme.ThemeNameWithID;
                SqlCommand SqlCmd = new SqlCommand("dbo.GetAllCampaignTheme");
                SqlCmd.CommandType = CommandType.StoredProcedure;
                SqlCmd.Parameters.AddRange(prm);

                SqlHelper _helper = new SqlHelper();
                dt = _helper.GetDataTable(SqlCmd);
                if (dt != null && dt.Rows.Count > 0)
                {
                    objCampaignTheme = dt.ConvertToList<PMSBL.Entity.CampaignTheme>();
                }
                return objCampaignTheme;
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
                throw;
            }
        }

        public List<PMSBL.Entity.CampaignTheme> GetActiveTheme(List<KeyValuePair<String, Object>> filterList)
        {
            DataTable dt = null;

            try
            {
                var objCampaignTheme = new List<PMSBL.Entity.CampaignTheme>();
                SqlCommand sqlCmd = new SqlCommand("dbo.GetActiveTheme");
                SqlHelper _helper = new SqlHelper();

                // Each pair becomes one parameter, so keys must be the procedure's parameter
                // names. A null filterList makes the foreach throw NullReferenceException, which
                // is logged and rethrown.
                foreach (KeyValuePair<String, Object> item in filterList)
                {
                    sqlCmd.Parameters.Add(new SqlParameter(item.Key, item.Value));
                }

                dt = _helper.GetDataTable(sqlCmd);
                if (dt != null && dt.Rows.Count > 0)
                {
                    objCampaignTheme = dt.ConvertToList<PMSBL.Entity.CampaignTheme>();
                }
                return objCampaignTheme;
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
                throw;
            }
        }

        /// <summary>
        /// Errors are logged and not rethrown, so the method returns normally whether or not the
        /// delete succeeded.
        /// </summary>
        public void DeleteCampaignTheme(Int32? ThemeID)
        {
            try
            {
                SqlParameter[] prm ={
                                        new SqlParameter("@ThemeID",System.Data.SqlDbType.Int),
                                   };
                // A null ThemeID leaves Value as null rather than DBNull.Value, and ADO.NET treats
                // that as a parameter not supplied instead of as SQL NULL.
                prm[0].Value = ThemeID;
                SqlCommand SqlCmd = new SqlCommand("dbo.CampaignThemeDelete");
                SqlCmd.CommandType = CommandType.StoredProcedure;
                SqlCmd.Parameters.AddRange(prm);

                SqlHelper _helper = new SqlHelper();
                _helper.ExecuteQuery(SqlCmd);
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
            }
        }

        /// <summary>
        /// Insert Theme into Campaign
        /// </summary>
        /// <param name="ThemeId">THeme id</param>
        /// <param name="CampaignId">Selected Campaign id</param>
        /// <returns>whether it is inserted or not</returns>
        public Boolean InsertCampaignTheme(int? ThemeId, Int32 CampaignId, Int32 CreatedBy, Int32 ModifiedBy)
        {
            Boolean retValue = false;

            // 0 and null both become null, so @ThemeId gets a null Value, which ADO.NET omits as
            // not supplied rather than sending it as SQL NULL. Example: ThemeId 0 and ThemeId null
            // behave the same, while ThemeId 7 is sent as 7.
            ThemeId = ThemeId == 0 || ThemeId == null ? null : ThemeId;

            try
            {
                SqlHelper _helper = new SqlHelper();

                SqlCommand SqlCmd = new SqlCommand("dbo.CampaignThemeInsert");
                SqlCmd.CommandType = CommandType.StoredProcedure;

                SqlParameter[] prm = { 
                     
                                        new SqlParameter("@ThemeId", ThemeId),
										new SqlParameter("@CampaignId", CampaignId),
                                        new SqlParameter("@CreatedBy", CreatedBy),
                                        new SqlParameter("@ModifiedBy", ModifiedBy),
                                     };

                // @Return is declared Bit, so after execution its Value holds a boolean or DBNull.
                SqlParameter objSqlParm = new SqlParameter("@Return", SqlDbType.Bit);
                objSqlParm.Direction = ParameterDirection.Output;
                objSqlParm.ParameterName = "@Return";
                SqlCmd.Parameters.Add(objSqlParm);
                SqlCmd.Parameters.AddRange(prm);

                _helper.ExecuteQuery(SqlCmd);

                // Convert.ToBoolean throws on DBNull, so if the procedure leaves @Return unset the
                // conversion fails, is logged, and the method returns false.
                retValue = Convert.ToBoolean(objSqlParm.Value);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }

            return retValue;
        }

        /// <summary>
        /// Returns the raw DataTable instead of entities, so the procedure's column names reach the
        /// caller unchanged. It returns null only if GetDataTable does, since exceptions are logged
        /// and rethrown.
        /// </summary>
        public DataTable GetCampaignWithTheme(List<KeyValuePair<String, Object>> filterList)
        {
            DataTable dt = null;

            try
            {
                SqlCommand sqlCmd = new SqlCommand("dbo.GetCampaignWithTheme");
                sqlCmd.CommandType = CommandType.StoredProcedure;

                SqlHelper _helper = new SqlHelper();
                // Keys must be the procedure's parameter names, and a null filterList throws in
                // this loop, which is then logged and rethrown.
                foreach (KeyValuePair<String, Object> item in filterList)
                {
                    sqlCmd.Parameters.Add(new SqlParameter(item.Key, item.Value));
                }
                dt = _helper.GetDataTable(sqlCmd);

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }

            return dt;
        }

        /// <summary>
        /// Get Default Theme For Campaign
        /// </summary>
        /// <param name="MarketId">Market Id which will be used to form query</param>
        /// <returns>ThemeId of the default theme</returns>
        public int GetDefaultThemeId(int MarketId, Int32 campaigntypeid)
        {
            Int32 retValue = 0;

            try
            {
                SqlParameter[] prm =
                                         {
                                           new SqlParameter("@MarketId", System.Data.SqlDbType.Int),
                                           new SqlParameter("@campaigntypeid", System.Data.SqlDbType.Int)
                                         };

                prm[0].Value = MarketId;
                prm[1].Value = campaigntypeid;

                SqlCommand SqlCmd = new SqlCommand("dbo.GetDefaultTheme");

                SqlCmd.CommandType = CommandType.StoredProcedure;
                SqlCmd.Parameters.AddRange(prm);

                SqlHelper _helper = new SqlHelper();

                DataSet ds = _helper.GetDataSet(SqlCmd);
                // Only the ThemeId column of the first row of the first table is used. No table,
                // no rows, or an exception all leave the result at 0.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    retValue = ds.Tables[0].Rows[0]["ThemeId"].ToIntSafe();
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
            }

            return retValue;
        }

        public int GetDefaultLanguageForCampaign(Int32 Type, Int32 CampaignID)
        {
            int returnValue = 0;

            try
            {
                SqlParameter[] prm =
                                         {
                                           
                                           new SqlParameter("@CampaignId", CampaignID),
                                           new SqlParameter("@Type", Type),
                                         };

                SqlParameter objSqlParm = new SqlParameter("@DefaultLangForTheme", SqlDbType.Int);
                objSqlParm.Direction = ParameterDirection.Output;
                objSqlParm.ParameterName = "@DefaultLangForTheme";

                SqlCommand SqlCmd = new SqlCommand("dbo.GetDefaultLanguageForCampaignByMarket");

                SqlCmd.CommandType = CommandType.StoredProcedure;
                SqlCmd.Parameters.Add(objSqlParm);
                SqlCmd.Parameters.AddRange(prm);

                SqlHelper _helper = new SqlHelper();

                // ExecuteScalar is used only to run the procedure. Its result is discarded, and
                // the answer comes from the @DefaultLangForTheme output parameter read next.
                _helper.ExecuteScalar(SqlCmd);

                returnValue = objSqlParm.Value.ToIntSafe();
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
            }

            // Returns 0 when the call throws, because the error is only logged.
            return returnValue;

        }

        /// <summary>
        /// Method to get the theme for a temporary preview
        /// </summary>
        public List<PMSBL.Entity.CampaignTheme> GetThemeForTemPreviewCampaign(Int32 ThemeId, Int32 LanguageId, Int32 type)
        {
            try
            {
                List<PMSBL.Entity.CampaignTheme> campaignThemeList = new List<PMSBL.Entity.CampaignTheme>();

                // Looks up a preview by an explicit theme id, language and type through
                // dbo.GetPerviewForTempTheme, with no campaign involved.
                SqlCommand SqlCmd = new SqlCommand("dbo.GetPerviewForTempTheme");
                SqlCmd.Parameters.Add(new SqlParameter("@ThemeId", ThemeId));
                SqlCmd.Parameters.Add(new SqlParameter("@LanguageId", LanguageId));
                SqlCmd.Parameters.Add(new SqlParameter("@Type", type));
                SqlCmd.CommandType = CommandType.StoredProcedure;

                SqlHelper _helper = new SqlHelper();

                DataTable dt = _helper.GetDataTable(SqlCmd);
                dt = _helper.GetDataTable(SqlCmd);
                if (dt != null && dt.Rows.Count > 0)
                {
                    campaignThemeList = dt.ConvertToList<PMSBL.Entity.CampaignTheme>();
                }
                return campaignThemeList;
            }
            catch (Exception exp)
            {
                ExceptionLogger.Log(exp);
                throw;
            }
        }
    }

    
}
