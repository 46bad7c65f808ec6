/*
 * Runs the pre-screener stored procedures and turns their results into entities. Each method
 * builds its own SqlCommand of type StoredProcedure, adds parameters by name and runs it through a
 * new SqlHelper. Read methods map DataTable or DataSet rows with ConvertToList or ConvertToEntity.
 * Write methods read an integer or text output parameter back after the call. No state is kept
 * between calls, so methods may be called in any order. Every method catches Exception, logs it
 * through ExceptionLogger and does not rethrow, so callers get a fallback value instead: 0, an
 * empty list, a blank entity or a default pair.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PMSBL.Entity;
using PMSDAL;
using System.Data.SqlClient;
using PMSLIB;
using System.Web;
using PMSBL.Helper;

namespace PMSBL.Manager
{
    /// <summary>
    /// This class conatins all PreScreener business logic.
    /// </summary>
    public class PreScreenerManager : IDisposable
    {
        /// <summary>
        /// Holds no resources and does nothing; implementing IDisposable lets callers wrap the
        /// manager in a using block.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// This method is used to save PreScreener.
        /// </summary>
        /// <param name="prescreener"> represents PreScreener entity object that contains details 
        /// of PreScreener like PreScreenerName, CreatedBy, ModifiedBy, etc. </param>
        /// <returns> Returns an integer value. "0" if it is not saved (new or update) successfully. Otherwise, returns ReturnId. </returns>
        public int PreScreenerSave(PreScreener prescreener)
        {
            bool result = false;
            // returnId stays 0 unless ExecuteQuery succeeds and the output is read, so callers get
            // 0 both on a failed run and on an exception.
            int returnId = 0;
            try
            {
                // SqlCommand binds stored-procedure parameters by name, so each name here must
                // match a parameter of dbo.PreScreenerSave; the order in the array does not
                // matter.
                var preScreenerSaveParamList = new SqlParameter[]
                                      {
                                               new SqlParameter("@PreScreenerId", prescreener.PreScreenerID),
                                               new SqlParameter("@PreScreenerName", prescreener.PreScreenerName),
                                               new SqlParameter("@ProjectID",prescreener.ProjectID),
                                               new SqlParameter("@IsCloned",prescreener.IsCloned),
                                               new SqlParameter("@ClonedPreScreenerID",prescreener.ClonedPreScreenerID),
                                               new SqlParameter("@IsActive",prescreener.IsActive),
                                               new SqlParameter("@PreScreenerTestLink",prescreener.PreScreenerTestLink),
                                               new SqlParameter("@PreScreenerLiveLink",prescreener.PreScreenerLiveLink),
                                               new SqlParameter("@CreatedBy",prescreener.CreatedBy),
                                               new SqlParameter("@ModifiedBy",prescreener.ModifiedBy)
                                      };

                // Output parameter filled by the procedure; it is declared as Int so the value
                // comes back typed and can be read by name after execution.
                var returnIdParam = new SqlParameter("@ReturnId", SqlDbType.Int)
                {
                    Direction = ParameterDirection.Output
                };

                // The command carries no connection of its own; it is only executed through
                // SqlHelper below.
                var preScreenerSaveCmd = new SqlCommand("dbo.PreScreenerSave")
                {
                    CommandType = CommandType.StoredProcedure
                };

                preScreenerSaveCmd.Parameters.AddRange(preScreenerSaveParamList);

                preScreenerSaveCmd.Parameters.Add(returnIdParam);

                var sqlHelper = new SqlHelper();
                // ExecuteQuery reports success as a bool, and only a true result leads to reading
                // @ReturnId.
                result = sqlHelper.ExecuteQuery(preScreenerSaveCmd);

                if (result)
                {
                    // Value is an object, so it goes through ToIntSafe rather than a cast. For
                    // example, if the procedure sets @ReturnId to 42, the method returns 42.
                    returnId = preScreenerSaveCmd.Parameters["@ReturnId"].Value.ToIntSafe();
                }
                else
                {
                    // A false run gives 0, the same value as an exception, so 0 alone does not
                    // tell the caller which of the two happened.
                    returnId = 0;
                }

            }
            catch (Exception ex)
            {
                // The exception is swallowed and control falls through to the return, which still
                // holds 0 if the failure came before the output was read.
                ExceptionLogger.Log(ex);
            }
            return returnId;
        }

        /// <summary>
        /// This method used to get all PreScreeners details.
        /// </summary>
        /// <returns> Returns list of PreScreener. Empty list if records are not exist or on exception.</returns>
        public List<PreScreener> PreScreenerGet()
        {
            // Both locals start non-null, so callers get an empty list, never null, when no rows
            // come back or the call throws.
            DataTable dataTable = new DataTable();
            List<PreScreener> preScreener = new List<PreScreener>();
            try
            {
                // No parameters are sent, so the procedure alone decides which rows count as all
                // pre-screeners.
                var preScreenerGet = new SqlCommand("dbo.PreScreenerGet") { CommandType = CommandType.StoredProcedure };
                var dataHelper = new SqlHelper();
                dataTable = dataHelper.GetDataTable(preScreenerGet);
                // Checking Rows.Count keeps the initial empty list instead of converting an empty
                // table.
                if (dataTable.Rows.Count > 0)
                    preScreener = dataTable.ConvertToList<PreScreener >();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return preScreener;
        }

        /// <summary>
        /// This method is used to get PreScreener by name.
        /// </summary>
        /// <param name="preScreenerName"> represents PreScreener name that is to be searched. </param>
        /// <returns> Returns list of PreScreener. Empty list if records are not exist or on exception.</returns>
        public List< PreScreener> PreScreenerGetByName(string preScreenerName)
        {
            DataTable dataTable = new DataTable();
            List< PreScreener> preScreener = new List<PreScreener>();

            try
            {
                var preScreenerGetByName = new SqlCommand("dbo.PreScreenerGetByName");
                // The name is passed exactly as given; how it is matched (exact or partial) is
                // decided inside the procedure.
                var param4 = new SqlParameter("@PreScreenerName", preScreenerName);
                preScreenerGetByName.Parameters.Add(param4);
                // CommandType is set after the parameter is added; this order is fine because it
                // only has to be set before execution.
                preScreenerGetByName.CommandType = CommandType.StoredProcedure;

                var dataHelper = new SqlHelper();
                dataTable = dataHelper.GetDataTable(preScreenerGetByName);

                if (dataTable.Rows.Count > 0)
                    preScreener = dataTable.ConvertToList< PreScreener >();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return preScreener;
        }

        /// <summary>
        /// This method is used to get PreScreener by PreScreenerId.
        /// </summary>
        /// <param name="prescreenerid"> represents PreScreenerId </param>
        /// <param name="isActive"> represents active flag </param>
        /// <returns> Returns PreScreener. Empty PreScreener if records are not exist or on exception.</returns>
        public PreScreener  PreScreenerGetByPreScreenerId(int prescreenerid, bool isActive)
        {
            DataTable dataTable = new DataTable();
            // Starts as a new, blank PreScreener, so a missing record gives an empty object rather
            // than null, and callers must inspect its fields to tell found from not found.
            PreScreener prescreener = new PreScreener();

            try
            {
                var preScreenerGetByPreScreenerId = new SqlCommand("dbo.PreScreenerGetByPreScreenerId");
                var param1 = new SqlParameter("@PrescreenerId", prescreenerid);
                // @IsActive is sent as a second filter. The three-argument overload below calls
                // the same procedure with @PanelistUniqueId added.
                var param2 = new SqlParameter("@IsActive", isActive);
                preScreenerGetByPreScreenerId.CommandType = CommandType.StoredProcedure;
                preScreenerGetByPreScreenerId.Parameters.Add(param1);
                preScreenerGetByPreScreenerId.Parameters.Add(param2);

                var dataHelper = new SqlHelper();
                dataTable = dataHelper.GetDataTable(preScreenerGetByPreScreenerId);

                // Only the first row is mapped; any further rows the procedure returns are
                // ignored.
                if (dataTable.Rows.Count > 0)
                    prescreener = dataTable.Rows[0].ConvertToEntity<PreScreener >();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return prescreener;
        }

        /// <summary>
        /// This method is used to get PreScreener by ProjectId.
        /// </summary>
        /// <param name="projectId"> represents ProjectID </param>
        /// <returns> Returns list of PreScreener. Empty list if records are not exist or on exception.</returns>
        public List<PreScreener> PreScreenerGetByProjectId(int projectId)
        {
            DataTable dataTable = new DataTable();
            List<PreScreener> preScreener = new List<PreScreener>();
            try
            {
                var paramproject = new SqlParameter("@ProjectID", projectId);
                var preScreenerGetByPrescreenerId = new SqlCommand("dbo.PreScreenerGetByProjectId")
                {
                    CommandType = CommandType.StoredProcedure
                };
                // The project id is the only input, so every row the procedure returns for that
                // project becomes a list item.
                preScreenerGetByPrescreenerId.Parameters.Add(paramproject);

                var dataHelper = new SqlHelper();
                dataTable = dataHelper.GetDataTable(preScreenerGetByPrescreenerId);
                // Same empty-list rule as the other list reads: conversion runs only when at least
                // one row came back.
                if (dataTable.Rows.Count > 0)
                    preScreener = dataTable.ConvertToList<PreScreener >();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return preScreener;

        }

        /// <summary>
        /// Method to Save/Update PreScreener based on Client Xml.
        /// </summary>
        /// <param name="prescreener"></param>
        /// <returns></returns>
        public KeyValuePair<bool, string> PreScreenerXMLSave(PreScreener prescreener)
        {
            // Returns a pair whose Key is the ExecuteQuery success flag and whose Value is the
            // @Result text. On failure or exception it returns default(KeyValuePair<bool,
            // string>), which is (false, null).
            bool result = false;
            try
            {

                // Only the XML, id, ModifiedBy and MarketID are read from the entity; its name,
                // links and flags are not sent by this save.
                var preScreenerXMLSaveParamList = new SqlParameter[]
                                      {                                               
                                               new SqlParameter("@PreScreenerXML", prescreener.PrescreenerXML),
                                               new SqlParameter("@PreScreenerId", prescreener.PreScreenerID),
                                               new SqlParameter("@ModifiedBy",prescreener.ModifiedBy),
                                               new SqlParameter("@MarketId",prescreener.MarketID)
                                      };


                var preScreenerXMLSaveCmd = new SqlCommand("dbo.PreScreenerXMLSave")
                {
                    CommandType = CommandType.StoredProcedure
                };

                preScreenerXMLSaveCmd.Parameters.AddRange(preScreenerXMLSaveParamList);
                // @Result is an NVarChar output whose declared size of 8000 sets how much text it
                // can carry back. It is added after the inputs and read through the same sqlparam
                // reference after execution.
                SqlParameter sqlparam = new SqlParameter("@Result", SqlDbType.NVarChar, 8000);
                sqlparam.Value = "";
                sqlparam.Direction = ParameterDirection.Output;
                preScreenerXMLSaveCmd.Parameters.Add(sqlparam);

                var sqlHelper = new SqlHelper();
                result = sqlHelper.ExecuteQuery(preScreenerXMLSaveCmd);
                if (result == true)
                {
                    // For example, a successful run in which the procedure writes a message into
                    // @Result gives (true, that message); ToStringSafe turns the object Value into
                    // a string.
                    return new KeyValuePair<bool, string>(result, sqlparam.Value.ToStringSafe());
                }

                // Reached when ExecuteQuery returns false, giving the caller the same (false,
                // null) pair as the catch block.
                return default(KeyValuePair<bool, string>);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                return default(KeyValuePair<bool, string>);
            }
        }


        /// <summary>
        /// Method to get prescreener for panelist by panelistuniqueId.
        /// </summary>
        /// <param name="panelistUniqueId"></param>
        /// <returns></returns>
        public PreScreenerPanelistSurveySample GetPreScreenerByPanelistUniqueId(string panelistUniqueId)
        {
            DataTable dtPreScreener = new DataTable();
            // A blank entity is returned when the panelist has no row or the call throws, so the
            // result is never null.
            PreScreenerPanelistSurveySample PreScreenerPanelistSurveySample = new PreScreenerPanelistSurveySample();
            try
            {
                // Looks up the pre-screener sample for one panelist by unique id and maps the
                // first row returned.
                var cmdPreScreener = new SqlCommand("dbo.PreScreenerGetByPanelistUniqueId");
                var param = new SqlParameter[] { new SqlParameter("@PanelistUniqueId", panelistUniqueId) };
                cmdPreScreener.CommandType = CommandType.StoredProcedure;
                cmdPreScreener.Parameters.AddRange(param);

                var sqlHelper = new SqlHelper();
                dtPreScreener = sqlHelper.GetDataTable(cmdPreScreener);

                // This read also checks the table for null before counting its rows.
                if (dtPreScreener != null && dtPreScreener.Rows.Count > 0)
                {
                    PreScreenerPanelistSurveySample = dtPreScreener.Rows[0].ConvertToEntity<PreScreenerPanelistSurveySample>();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return PreScreenerPanelistSurveySample;
        }

        /// <summary>
        /// Reads two result sets from one call. Table 0 holds the pre-screener sample row, and
        /// table 1 holds the external-sample details for this sample and panelist. Returns a blank
        /// entity when table 0 has no row or an exception is logged.
        /// </summary>
        public PreScreenerPanelistSurveySample GetPreScreenerByExternalSampleId(int sampleId, string panelistUid)
        {
            DataSet dsPreScreener = new DataSet();
            PreScreenerPanelistSurveySample PreScreenerPanelistSurveySample = new PreScreenerPanelistSurveySample();
            try
            {
                var cmdPreScreener = new SqlCommand("dbo.PreScreenerGetByExternalSampleId");
                var param = new SqlParameter[] { new SqlParameter("@SampleId", sampleId), new SqlParameter("@PanelistUid", panelistUid) };
                cmdPreScreener.CommandType = CommandType.StoredProcedure;
                cmdPreScreener.Parameters.AddRange(param);

                var sqlHelper = new SqlHelper();
                // GetDataSet is used instead of GetDataTable because the procedure's second result
                // set is needed as well.
                dsPreScreener = sqlHelper.GetDataSet(cmdPreScreener);

                if (dsPreScreener != null && dsPreScreener.Tables[0] != null && dsPreScreener.Tables[0].Rows.Count > 0)
                {
                    PreScreenerPanelistSurveySample = dsPreScreener.Tables[0].Rows[0].ConvertToEntity<PreScreenerPanelistSurveySample>();

                    // Table 1 is looked at only when table 0 produced an entity, so external
                    // details are never applied to a blank result.
                    if (dsPreScreener != null && dsPreScreener.Tables[1] != null && dsPreScreener.Tables[1].Rows.Count > 0)
                    {
                        // When table 1 has a row, the entity is flagged as external, and its
                        // SurveyURL and PanelistUniqueId are overwritten with that row's SurveyURL
                        // and UniqueId columns, replacing whatever table 0 supplied.
                        PreScreenerPanelistSurveySample.IsExternalSample = true;
                        PreScreenerPanelistSurveySample.SurveyURL = dsPreScreener.Tables[1].Rows[0]["SurveyURL"].ToStringSafe();
                        PreScreenerPanelistSurveySample.PanelistUniqueId = dsPreScreener.Tables[1].Rows[0]["UniqueId"].ToStringSafe();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return PreScreenerPanelistSurveySample;
        }

        /// <summary>
        /// Method to save prescreener testing status in PanelistSurvey Table.
        /// </summary>
        /// <param name="statusId"></param>
        /// <param name="panelistUniqueId"></param>
        /// <param name="isStartTime"></param>
        /// <returns></returns>
        public int UpdatePreScreenerStatusInPanelistSurvey(int statusId, string panelistUniqueId, bool isStartTime)
        {
            // Follows the same flow as PreScreenerSave: it returns @ReturnId converted with
            // ToIntSafe when ExecuteQuery succeeds, and 0 on failure or exception.
            bool result = false;
            int returnId = 0;
            try
            {
                var savePanelistSurveyParamList = new SqlParameter[]
                                      {
                                               new SqlParameter("@StatusId", statusId),
                                               new SqlParameter("@PanelistUniqueId", panelistUniqueId),
                                               new SqlParameter("@IsStartTime", isStartTime),
                                      };

                var returnIdParam = new SqlParameter("@ReturnId", SqlDbType.Int)
                {
                    Direction = ParameterDirection.Output
                };

                var savePanelistSurveyCmd = new SqlCommand("dbo.UpdatePreScreenerStatusInPanelistSurvey")
                {
                    CommandType = CommandType.StoredProcedure
                };

                savePanelistSurveyCmd.Parameters.AddRange(savePanelistSurveyParamList);

                savePanelistSurveyCmd.Parameters.Add(returnIdParam);

                var sqlHelper = new SqlHelper();
                // Only a true result from ExecuteQuery leads to reading the output parameter.
                result = sqlHelper.ExecuteQuery(savePanelistSurveyCmd);

                if (result)
                {
                    returnId = savePanelistSurveyCmd.Parameters["@ReturnId"].Value.ToIntSafe();
                }
                else
                {
                    returnId = 0;
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return returnId;
        }

        public int SavePreScreenerTestingStatus(int panelistId, string uniqueId, int projectId, int sampleId, int statusId, string surveyUrl)
        {
            bool result = false;
            int returnId = 0;
            try
            {
                // Six inputs bound by name to dbo.SavePreScreenerTestingStatus; uniqueId and
                // surveyUrl are passed as given.
                var savePanelistSurveyParamList = new SqlParameter[]
                                      {
                                               new SqlParameter("@PanelistID", panelistId),
                                               new SqlParameter("@UniqueID", uniqueId),
                                               new SqlParameter("@ProjectID", projectId),
                                               new SqlParameter("@SampleID", sampleId),
                                               new SqlParameter("@StatusID", statusId),
                                               new SqlParameter("@SurveyUrl", surveyUrl)
                                      };

                var returnIdParam = new SqlParameter("@ReturnId", SqlDbType.Int)
                {
                    Direction = ParameterDirection.Output
                };

                var savePanelistSurveyCmd = new SqlCommand("dbo.SavePreScreenerTestingStatus")
                {
                    CommandType = CommandType.StoredProcedure
                };

                savePanelistSurveyCmd.Parameters.AddRange(savePanelistSurveyParamList);

                savePanelistSurveyCmd.Parameters.Add(returnIdParam);

                var sqlHelper = new SqlHelper();
                result = sqlHelper.ExecuteQuery(savePanelistSurveyCmd);

                if (result)
                {
                    // Value is an object read after the call; ToIntSafe converts it to the int
                    // returned to the caller.
                    returnId = savePanelistSurveyCmd.Parameters["@ReturnId"].Value.ToIntSafe();
                }
                else
                {
                    returnId = 0;
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return returnId;
        }

        /// <summary>
        /// This method is used to get Actiove PreScreener associated of specified projectId.        
        /// </summary>
        /// <param name="projectId"> represents projectId... </param>
        /// <returns> Returns list of PreScreener. Empty list if records are not exist or on exception. </returns>
        public List<PreScreener > GetActivePreScreenerByProjectId(int projectId)
        {
            DataTable dataTable = new DataTable();

            // Starts empty so the method returns an empty list, not null, when the project has no
            // matching pre-screeners or the call fails.
            List<PreScreener > preScreener = new List<PreScreener>();
            try
            {
                //SQL Parameters
                var paramproject = new SqlParameter("@ProjectID", projectId);

                // Which pre-screeners count as active for the project is decided by
                // dbo.GetActivePreScreenerByProjectId.
                var getActivePreScreenerByProjectIdCmd = new SqlCommand("dbo.GetActivePreScreenerByProjectId") { CommandType = CommandType.StoredProcedure };
                getActivePreScreenerByProjectIdCmd.Parameters.Add(paramproject);

                var dataHelper = new SqlHelper();
                dataTable = dataHelper.GetDataTable(getActivePreScreenerByProjectIdCmd);
                // The list is replaced only when rows came back; otherwise the empty list from
                // above is returned.
                if (dataTable.Rows.Count > 0)
                    preScreener = dataTable.ConvertToList<PreScreener >();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }

            return preScreener;
        }

        /// <summary>
        /// This method is used to get PreScreener by PreScreenerId for a panelist.
        /// </summary>
        /// <param name="prescreenerid"> represents PreScreenerId </param>
        /// <param name="isActive"> represents active flag </param>
        /// <param name="PanelistUniqueId"> represents panelist unique id </param>
        /// <returns> Returns PreScreener. Empty PreScreener if records are not exist or on exception.</returns>
        public PreScreener PreScreenerGetByPreScreenerId(int prescreenerid, bool isActive,string PanelistUniqueId)
        {
            // Calls the same dbo.PreScreenerGetByPreScreenerId procedure as the two-argument
            // overload, with @PanelistUniqueId sent as a third input.
            DataTable dataTable = new DataTable();
            PreScreener prescreener = new PreScreener();

            try
            {
                var preScreenerGetByPreScreenerId = new SqlCommand("dbo.PreScreenerGetByPreScreenerId");
                var param1 = new SqlParameter("@PrescreenerId", prescreenerid);
                var param2 = new SqlParameter("@IsActive", isActive);
                var param3 = new SqlParameter("@PanelistUniqueId", PanelistUniqueId);
                preScreenerGetByPreScreenerId.CommandType = CommandType.StoredProcedure;
                preScreenerGetByPreScreenerId.Parameters.Add(param1);
                preScreenerGetByPreScreenerId.Parameters.Add(param2);
                preScreenerGetByPreScreenerId.Parameters.Add(param3);
                var dataHelper = new SqlHelper();
                dataTable = dataHelper.GetDataTable(preScreenerGetByPreScreenerId);

                // As in the other overload, only the first row is mapped, and a blank PreScreener
                // is returned when there are none.
                if (dataTable.Rows.Count > 0)
                    prescreener = dataTable.Rows[0].ConvertToEntity<PreScreener >();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return prescreener;
        }
        
    }
}
