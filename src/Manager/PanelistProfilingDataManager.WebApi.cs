/*
 * Sends panelist profiling answers and registration details to stored procedures. Two methods copy
 * a list of PanelistProfilingData into a DataTable and pass it as a table-valued parameter, then
 * add caller-supplied key/value pairs as further named parameters. One of them reads back an
 * output @Result, and the other reads up to two result tables into a MobileAPIRegistration. Every
 * method logs and swallows exceptions, so callers get a default value instead: 0, false, or a
 * partly filled registration.
 */
using PMSBL.Entity;
using PMSBL.Entity.PSWebService;
using PMSDAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Transactions;
using PMSLIB;

namespace PMSBL.Manager
{
    public partial class PanelistProfilingDataManager : BaseParentChildEntity<PanelistProfilingData>
    {
        /// <summary>
        /// This Method is use for Save Panelist profiling Data using the Web API
        /// </summary>
        /// <param name="panelistProfileList"></param>
        /// <returns> Panelist ID</returns>
        public int PanelistProfileDataSaveWebAPI(List<PanelistProfilingData> panelistProfileList, List<KeyValuePair<string, object>> list)
        {
            // Stays 0 when the profile list is null or the call fails, so a 0 return means no
            // panelist ID was obtained.
            int returnPanelistID = 0;
            List<KeyValuePair<string, object>> list2 = new List<KeyValuePair<string, object>>();

            // Rows.Add below fills columns by position, so the order and types here must match the
            // argument order there and the table type the procedure expects; QuestionId, CreatedBy
            // and ModifiedBy are Int16.
            DataTable dtPanelistProfileList = new DataTable();
            dtPanelistProfileList.Columns.Add("ID", typeof(int));
            dtPanelistProfileList.Columns.Add("PanelistId", typeof(int));
            dtPanelistProfileList.Columns.Add("QuestionId", typeof(Int16));
            dtPanelistProfileList.Columns.Add("Answer", typeof(string));
            dtPanelistProfileList.Columns.Add("CreatedBy", typeof(Int16));
            dtPanelistProfileList.Columns.Add("CreatedDate", typeof(DateTime));
            dtPanelistProfileList.Columns.Add("ModifiedBy", typeof(Int16));
            dtPanelistProfileList.Columns.Add("ModifiedDate", typeof(DateTime));

            try
            {
                // A null list skips the procedure call entirely and returns 0, while an empty list
                // still calls it with an empty table.
                if (panelistProfileList != null)
                {
                    if (panelistProfileList.Count > 0)
                    {
                        foreach (var defaultPanelistList in panelistProfileList)
                        {
                            // Values are positional. Adding a property here needs a matching
                            // column above, and both dates are converted with ToDateTimeSafe
                            // before they reach the DateTime columns.
                            dtPanelistProfileList.Rows.Add(
                                                defaultPanelistList.ID
                                                , defaultPanelistList.PanelistId
                                                , defaultPanelistList.QuestionId
                                                , defaultPanelistList.Answer
                                                , defaultPanelistList.CreatedBy
                                                , defaultPanelistList.CreatedDate.ToDateTimeSafe()
                                                , defaultPanelistList.ModifiedBy
                                                , defaultPanelistList.ModifiedDate.ToDateTimeSafe()
                                                );
                        }
                    }

                    SqlParameter[] parameters = {                                        
                                                    new SqlParameter("@PanelistProfilingData", dtPanelistProfileList)                                                                                                         
                                                };

                    // Marks the DataTable value as a table-valued parameter for the stored
                    // procedure.
                    parameters[0].SqlDbType = SqlDbType.Structured;

                    SqlParameter result;
                    result =
                    new SqlParameter("@Result", SqlDbType.Int);
                    // Registered as an output parameter so the procedure can return the saved
                    // panelist ID, which is read back after ExecuteQuery.
                    result.Direction = ParameterDirection.Output;
                    SqlCommand cmd = new SqlCommand("dbo.PanelistProfileDataSaveWebAPI");
                    cmd.CommandTimeout = 1800;
                    // Each pair becomes a parameter named by its key, so keys must match the
                    // procedure's parameter names; a null list throws here, which is caught and
                    // logged, and the method returns 0.
                    foreach (var keyValue in list)
                    {
                        cmd.Parameters.Add(new SqlParameter(keyValue.Key, keyValue.Value));
                    }

                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(parameters);
                    cmd.Parameters.Add(result);
                    SqlHelper objSql = new SqlHelper();
                    objSql.ExecuteQuery(cmd);
                    // Looked up by name after execution, when the output value has been filled in.
                    returnPanelistID = cmd.Parameters["@Result"].Value.ToIntSafe();
                }
            }
            catch (Exception ex)
            {                
                // The exception is logged but not rethrown, so the caller only sees the 0 return.
                ExceptionLogger.Log(ex);
            }

            return returnPanelistID;
        }
        /// <summary>
        /// Save the subid detail for co_registration
        /// </summary>
        /// <param name="panelistid"></param>
        /// <param name="subid"></param>
        /// <returns></returns>
        public bool saveSubidforCoregistration(int panelistid, int subid)
        {
            // Holds ExecuteQuery's boolean outcome; it stays false if the call throws, because the
            // exception is logged and swallowed.
            bool result = false;
            try
            {
                SqlCommand cmd = new SqlCommand("spSubidsave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@panelistid", panelistid);
                cmd.Parameters.AddWithValue("@subid", subid);
                SqlHelper objSql = new SqlHelper();
                result = objSql.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return result;
        }
        /// <summary>
        /// Registers a panelist from individual fields rather than a profiling table, and fills the
        /// same MobileAPIRegistration shape as RegisterPanelistWebAPI, minus the contact and link
        /// fields.
        /// </summary>
        public MobileAPIRegistration RegisterPanelistwithcar(string fname, string lname, string eid, string dob, string gender, int campaignId, string city = "", string zip = "", int Historyid=0, bool iscar=false)
        {

            DataSet ds = new DataSet();
            int showbstatus = 0;
            MobileAPIRegistration registration = new MobileAPIRegistration();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "dbo.spRegisterPanelistregistrationwithcar";
                cmd.Parameters.Add(new SqlParameter("@FirstName", fname));
                cmd.Parameters.Add(new SqlParameter("@LastName", lname));
                cmd.Parameters.Add(new SqlParameter("@EmailId", eid));
                cmd.Parameters.Add(new SqlParameter("@Gender", gender));
                cmd.Parameters.Add(new SqlParameter("@DateOfBirth", dob));
                cmd.Parameters.Add(new SqlParameter("@CampaignId", campaignId));

                // City and zip are left out of the call when they equal the empty-string defaults,
                // so only supplied values are sent.
                if (city != "")
                {
                    cmd.Parameters.Add(new SqlParameter("@City", city));
                }
                if (zip != "")
                {
                    cmd.Parameters.Add(new SqlParameter("@Zip", zip));
                }

                if (iscar == true)
                {
                    showbstatus = 1;
                }
                // The car flag is always sent, whether true or false, along with the history ID,
                // which defaults to 0.
                cmd.Parameters.Add(new SqlParameter("@ishavecar", iscar));

                cmd.Parameters.Add(new SqlParameter("@Historyid", Historyid));

                SqlHelper objSql = new SqlHelper();
                ds = objSql.GetDataSet(cmd);

                // The first table supplies the panelist row and the second supplies campaign
                // flags. Either one can be absent, leaving those fields at their defaults.
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        registration.Panalist = ConvertToEntity<Entity.Panelist>(ds.Tables[0].Rows[0]);
                    }
                    if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    {
                        // The column names must match the procedure's result columns exactly; the
                        // values are converted through the safe extension methods.
                        registration.ISQualityFollup = ds.Tables[1].Rows[0]["ISQUALITYFOLLOWUP"].ToBooleanSafe();
                        registration.PanelistCampaignID = ds.Tables[1].Rows[0]["PANELISTCAMPAIGNID"].ToIntSafe();
                        registration.LanguageId = ds.Tables[1].Rows[0]["LANGUAGEID"].ToIntSafe();
                    }
                }

            }
            catch (Exception ex)
            {
                // Swallowed after logging, so the caller receives the registration object with
                // whatever was filled before the failure.
                ExceptionLogger.Log(ex);
            }

            return registration;
        }
        /// <summary>
        /// This Method is use for Register Panelist With profiling
        /// </summary>
        /// <param name="panelistProfileList"></param>
        /// <returns> Panelist ID</returns>
        public MobileAPIRegistration RegisterPanelistWebAPI(List<PanelistProfilingData> panelistProfileList, List<KeyValuePair<string, object>> list, bool IsNew=false)
        {
            DataSet ds = new DataSet(); 
            DataTable dtPanelistProfileList = new DataTable();
            MobileAPIRegistration registration = new MobileAPIRegistration();
            dtPanelistProfileList.Columns.Add("ID", typeof(int));
            dtPanelistProfileList.Columns.Add("PanelistId", typeof(int));
            dtPanelistProfileList.Columns.Add("QuestionId", typeof(Int16));
            dtPanelistProfileList.Columns.Add("Answer", typeof(string));
            dtPanelistProfileList.Columns.Add("CreatedBy", typeof(Int16));
            dtPanelistProfileList.Columns.Add("CreatedDate", typeof(DateTime));
            dtPanelistProfileList.Columns.Add("ModifiedBy", typeof(Int16));
            dtPanelistProfileList.Columns.Add("ModifiedDate", typeof(DateTime));
            // The extra Comments column makes this table differ from the one in
            // PanelistProfileDataSaveWebAPI, so the two procedures expect different table layouts.
            dtPanelistProfileList.Columns.Add("Comments", typeof(string));
            try
            {
                // When the list is null, no procedure runs and an empty MobileAPIRegistration is
                // returned.
                if (panelistProfileList != null)
                {
                    if (panelistProfileList.Count > 0)
                    {
                        foreach (var defaultPanelistList in panelistProfileList)
                        {
                            dtPanelistProfileList.Rows.Add(
                                                  defaultPanelistList.ID
                                                , defaultPanelistList.PanelistId
                                                , defaultPanelistList.QuestionId
                                                , defaultPanelistList.Answer
                                                , defaultPanelistList.CreatedBy
                                                , defaultPanelistList.CreatedDate.ToDateTimeSafe()
                                                , defaultPanelistList.ModifiedBy
                                                , defaultPanelistList.ModifiedDate.ToDateTimeSafe()
                                                , defaultPanelistList.Comments.ToStringSafe()
                                                );
                        }
                    }

                    SqlParameter parameters =
                                           new SqlParameter("@PanelistProfilingData", dtPanelistProfileList)
                                           ;

                    parameters.SqlDbType = SqlDbType.Structured;

                    SqlCommand cmd = new SqlCommand();
                    cmd.CommandType = CommandType.StoredProcedure;
                    // IsNew only chooses which registration procedure runs; both receive the same
                    // parameters and are read the same way.
                    if (IsNew)
                    {
                        cmd.CommandText = "dbo.spWebAPIRegisterPanelist_new";
                    }
                    else
                    {
                        cmd.CommandText = "dbo.spWebAPIRegisterPanelist";
                    }
                    // With CommandType.StoredProcedure, parameters bind by name, so adding the
                    // caller pairs before the table parameter does not affect binding.
                    foreach (var keyValue in list)
                    {
                        cmd.Parameters.Add(new SqlParameter(keyValue.Key, keyValue.Value));
                    }

                    cmd.Parameters.Add(parameters);
                    SqlHelper objSql = new SqlHelper();
                    ds = objSql.GetDataSet(cmd);
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            registration.Panalist = ConvertToEntity<Entity.Panelist>(ds.Tables[0].Rows[0]);
                        }
                        // The second table carries campaign, language, dialling-code, country and
                        // link settings plus the maximum mobile number length, and all of them are
                        // read from its first row.
                        if (ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                        {
                            registration.ISQualityFollup = ds.Tables[1].Rows[0]["ISQUALITYFOLLOWUP"].ToBooleanSafe();
                            registration.PanelistCampaignID = ds.Tables[1].Rows[0]["PANELISTCAMPAIGNID"].ToIntSafe();
                            registration.LanguageId = ds.Tables[1].Rows[0]["LANGUAGEID"].ToIntSafe();
                            registration.ISDCode = ds.Tables[1].Rows[0]["ISDCode"].ToStringSafe();
                            registration.CountryCode = ds.Tables[1].Rows[0]["CountryCode"].ToStringSafe();
                            registration.FBLink = ds.Tables[1].Rows[0]["FBLink"].ToStringSafe();
                            registration.TandCLink = ds.Tables[1].Rows[0]["TandCLink"].ToStringSafe();
                            registration.PPLink = ds.Tables[1].Rows[0]["PPLink"].ToStringSafe();
                            registration.MobileNumberMaxLength = ds.Tables[1].Rows[0]["MobileNumberMaxLength"].ToIntSafe();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed; the caller gets the registration as filled so far, which
                // may have no Panalist set.
                ExceptionLogger.Log(ex);
            }

            return registration;
        }
    }
}
