/*
 * Wraps the stored procedures that run PE campaign send-outs. It creates a send-out record,
 * attaches panelists to a campaign (from filter values or from an ad hoc ID table) and stores
 * encrypted IDs. It reads the panelist, placeholder and schedule rows to send to, and records send
 * results and email opens. Each method builds its own SqlCommand and SqlHelper, so calls share no
 * state, and table inputs go as table-valued parameters. Every method logs and rethrows errors
 * except PECampaignSendOutCountBySendOutID, which logs the error and returns an empty table.
 */
using PMSBL.Entity;
using PMSDAL;
using PMSLIB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace PMSBL.Manager
{
	/// <summary>
	///  Class - SendOutPECampaignManager
	/// </summary>
    public class SendOutPECampaignManager : BaseParentChildEntity<SendOutPECampaign>
    {
		#region [Constructor 1.0.0.0]

		/// <summary>
		/// Purpose to initialize class variables
		/// </summary>
		public SendOutPECampaignManager()
		{
		}
		#endregion

        #region [Method 1.0.1.0]

        /// <summary>
        /// Method to save campaign and send out
        /// </summary>
        /// <param name="sendOutPEID"></param>
        /// <param name="campaignID"></param>
        /// <param name="maxReminderSent"></param>
        /// <param name="dojStart"></param>
        /// <param name="dojEnd"></param>
        /// <param name="filledCampaign"></param>
        /// <returns></returns>
        public DataTable PanelistCampaignPESendOutSave(int sendOutPEID, int campaignID, int maxReminderSent, DateTime dojStart, DateTime dojEnd, bool filledCampaign)
        {
            // The empty table is only a starting value; a failed call rethrows instead of
            // returning it.
            DataTable dt = new DataTable();
            try
            {

                // Sentinel inputs become SQL NULL: a maxReminderSent of -1, and a dojStart or
                // dojEnd equal to DateTime.MinValue, are sent as DBNull. For example,
                // maxReminderSent 3 with both dates at MinValue sends ReminderCount 3 and NULL for
                // both DOJ bounds. The (Object) casts give the conditional operator one common
                // type for DBNull and the int or DateTime. CreatedDate is this machine's local
                // clock at call time.
                SqlParameter[] parms = new SqlParameter[] 
			{
                        new SqlParameter("@SendOutPECampaignID",sendOutPEID),
						new SqlParameter("@CampaignID",campaignID),
                        new SqlParameter("@FilledCampaign",filledCampaign),
						new SqlParameter("@ReminderCount",maxReminderSent==-1?(Object)DBNull.Value:maxReminderSent),
						new SqlParameter("@DOJStart",dojStart==DateTime.MinValue?(Object)DBNull.Value:dojStart),
						new SqlParameter("@DOJEnd",dojEnd==DateTime.MinValue?(Object)DBNull.Value:dojEnd),
						new SqlParameter("@CreatedDate",DateTime.Now),
			};

                SqlCommand cmd = new SqlCommand("dbo.PanelistCampaignPESendOutSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parms);
                SqlHelper helper = new SqlHelper();
                // The procedure's result set is handed back to the caller unchanged.
                dt = helper.GetDataTable(cmd);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
                // Rethrown after logging, so the exception reaches the caller rather than being
                // turned into an empty result.
                throw;
            }
            return dt;
        }


        /// <summary>
        /// Method to insert panelist ID in campaign panelist table if sendout is adhoc
        /// </summary>
        /// <param name="sendOutPEID"></param>
        /// <param name="campaignID"></param>
        /// <param name="dtFilteredPanelistID"></param>
        /// <returns></returns>
        public DataTable PEAdhocSendOutSave(int sendOutPEID, int campaignID, DataTable dtFilteredPanelistID)
        {
            DataTable dt = new DataTable();
            try
            {

                // The filtered panelist IDs go as a table-valued parameter, so the DataTable's
                // columns must match the table type the procedure expects.
                SqlParameter[] parms = new SqlParameter[] 
			    {
                        new SqlParameter("@SendOutPECampaignID",sendOutPEID),
						new SqlParameter("@CampaignID",campaignID),	
						new SqlParameter("@CreatedDate",DateTime.Now),
                        new SqlParameter("@PanelistIDs",dtFilteredPanelistID)
			    };
                // Index 3 is @PanelistIDs in the array above; if the array is reordered, this
                // index must follow it or the wrong parameter becomes Structured.
                parms[3].SqlDbType = SqlDbType.Structured;

                SqlCommand cmd = new SqlCommand("dbo.PanelistCampaignPEAdhocSendOutSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parms);
                SqlHelper helper = new SqlHelper();
                // Returns the procedure's rows for this ad hoc send-out unchanged.
                dt = helper.GetDataTable(cmd);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
                throw;
            }
            return dt;
        }

        /// <summary>
        /// Saves a whole table of encrypted IDs in one call and returns SqlHelper.ExecuteQuery's
        /// flag; errors are logged and rethrown.
        /// </summary>
        public bool EncryptedIDSave(DataTable dtEncryptedID)
        {
            bool result = false;
            try
            {

                SqlParameter[] parms = new SqlParameter[] 
			    {
						new SqlParameter("@EncryptedIDTable",dtEncryptedID),
			        };
                // The array has one entry, so index 0 is @EncryptedIDTable, which must be
                // Structured to go as a table-valued parameter.
                parms[0].SqlDbType = SqlDbType.Structured;

                SqlCommand cmd = new SqlCommand("dbo.PanelistCampaignEncryptedIDSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parms);
                SqlHelper helper = new SqlHelper();
                result = helper.ExecuteQuery(cmd);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Method to save sendout ID when user sends the sendout first time
        /// </summary>
        /// <param name="campaignID"></param>
        /// <param name="createdBy"></param>
        /// <param name="sendOutID"></param>
        /// <returns></returns>
        public int SendOutSave(int campaignID, int createdBy, int sendOutID)
        {
            // Stays 0 when the procedure returns no rows.
            int recordID = 0;
            try
            {
                SqlParameter[] param = new SqlParameter[]
                {
                    new SqlParameter("@ID", sendOutID),
                    new SqlParameter("@CampaignID", campaignID),
                    new SqlParameter("@CreatedDate", DateTime.Now),
                    new SqlParameter("@CreatedBy", createdBy)
                };
                SqlCommand cmd = new SqlCommand("dbo.SendOutPECampaignSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper helper = new SqlHelper();
                DataTable dt = helper.GetDataTable(cmd);
                // The ID comes from the first column of the first row; for example, a one-row
                // result holding 57 returns 57. A NULL there makes Convert.ToInt32 throw, and the
                // error is logged and rethrown.
                if (dt != null && dt.Rows.Count > 0)
                    recordID = Convert.ToInt32(dt.Rows[0][0]);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }

            return recordID;
        }

        /// <summary>
        /// Method to get the list of panelist to whom send invite has to be sent for a particular sendout
        /// </summary>
        /// <param name="campaignID"></param>
        /// <param name="sendOutPEID"></param>
        /// <returns></returns>
        public DataTable SendOutPanelistListGet(int campaignID, int sendOutPEID)
        {
            // Returns the procedure's panelist rows for this campaign and send-out unchanged; no
            // columns are checked here.
            DataTable dt = new DataTable();

            try
            {
                SqlParameter[] param = new SqlParameter[]
                {
                    new SqlParameter("@CampaignID", campaignID),
                    new SqlParameter("@SendOutPEID", sendOutPEID)
                };

                SqlCommand cmd = new SqlCommand("dbo.SendOutPanelistGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper helper = new SqlHelper();
                dt = helper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }

            return dt;
        }

        /// <summary>
        /// get placeholder
        /// </summary>
        /// <param name="emailID"></param>
        /// <returns></returns>
        public DataTable SendOutPEMailPlaceholdersGet(int emailID)
        {
            // Looks up the placeholder rows for one email ID; the table is passed straight back,
            // so the caller must know the procedure's column layout.
            DataTable dt = new DataTable();

            try
            {
                SqlParameter[] param = new SqlParameter[]
                {
                    new SqlParameter("@EmailId", emailID)
                };

                SqlCommand cmd = new SqlCommand("dbo.PESendOutMailPlaceholdersGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper helper = new SqlHelper();
                dt = helper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }

            return dt;

        }

        /// <summary>
        /// Method to get the panlist for schedule 
        /// </summary>
        /// <param name="SampleID"></param>
        /// <returns></returns>
        public DataTable PanelistForScheduleGet(int SampleID)
        {
           
            // The helper is created before the try, and only the command and the query run inside
            // it.
            SqlHelper helper = new SqlHelper();
            DataTable dt = new DataTable();

            try
            {
                SqlCommand cmd = new SqlCommand("dbo.PanelistForScheduleGet");
                cmd.CommandType = CommandType.StoredProcedure;
                Boolean result = true;
                // The sample ID is the only parameter sent to PanelistForScheduleGet.
                cmd.Parameters.Add(new SqlParameter("@SampleID", SampleID));
                dt = helper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }

            return dt;

        }

        /// <summary>
        /// Method to update the schedule check list with email sent result
        /// </summary>
        /// <param name="emailScheduleID"></param>
        /// <param name="dtPanelistCampaignID"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool SendOutEmailSentResultSave(int emailScheduleID, DataTable dtPanelistCampaignID, Boolean status)
        {
            // Records one status against every panelist-campaign ID in the table in a single call.
            bool result = false;
            try
            {
                SqlParameter[] parms = new SqlParameter[] 
			{
                            new SqlParameter("@EmailScheduleID",emailScheduleID),
                            new SqlParameter("@Result",status),
                            new SqlParameter("@PanelistCampaignIDs",dtPanelistCampaignID)
                };
                // Index 2 is @PanelistCampaignIDs and must stay Structured so the DataTable goes
                // as a table-valued parameter.
                parms[2].SqlDbType = SqlDbType.Structured;

                SqlCommand cmd = new SqlCommand("dbo.SendOutEmailSentResultSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parms);
                SqlHelper helper = new SqlHelper();
                result = helper.ExecuteQuery(cmd);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Same parameters, Structured index and error handling as SendOutEmailSentResultSave, but
        /// sent to the SendOutEmailSentResultSave_SYMELOR procedure.
        /// </summary>
        public bool SendOutEmailSentResultSave_SYMELOR(int emailScheduleID, DataTable dtPanelistCampaignID, Boolean status)
        {
            bool result = false;
            try
            {
                SqlParameter[] parms = new SqlParameter[] 
			{
                            new SqlParameter("@EmailScheduleID",emailScheduleID),
                            new SqlParameter("@Result",status),
                            new SqlParameter("@PanelistCampaignIDs",dtPanelistCampaignID)
                };
                parms[2].SqlDbType = SqlDbType.Structured;

                SqlCommand cmd = new SqlCommand("dbo.SendOutEmailSentResultSave_SYMELOR");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parms);
                SqlHelper helper = new SqlHelper();
                result = helper.ExecuteQuery(cmd);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Read a email
        /// </summary>
        /// <param name="panelistCampaignID"></param>
        /// <returns></returns>
        public bool IsEmailOpenedUpdatePE(int panelistCampaignID)
        {
            // Only the panelist-campaign ID is sent. The result is ExecuteQuery's flag, and errors
            // are logged and rethrown.
            bool result = false;
            try
            {
                SqlParameter[] parms = new SqlParameter[] 
			    {
                    new SqlParameter("@PanelistCampaignID",panelistCampaignID),
                };

                SqlCommand cmd = new SqlCommand("dbo.IsEmailOpenedUpdatePE");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parms);
                SqlHelper helper = new SqlHelper();
                result = helper.ExecuteQuery(cmd);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Method to Get the panelistID In String Format BySendOutID
        /// </summary>
        /// <param name="sendoutID"></param>
        /// <returns></returns>
        public DataTable PanelistIDBySendOut(int sendoutID)
        {
            // Reads the panelist rows for one send-out through PanelistIDBySendOutGet and returns
            // them unchanged.
            SqlHelper sqlHelperObj = new SqlHelper();
            DataTable dt = new DataTable();

            try
            {

                SqlParameter[] param = new SqlParameter[] {

                       new SqlParameter("@SendOutID",sendoutID),
                
                };

                SqlCommand cmd = new SqlCommand("dbo.PanelistIDBySendOutGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                dt = sqlHelperObj.GetDataTable(cmd);

            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
                throw;
            }
            return dt;
        }


        /// <summary>
        /// Method to Get the PE campaign Count of Panelist using a particular sendout as a perticular time.
        /// </summary>
        /// <param name="SendOutID"></param>
        /// <returns></returns>
        public DataTable PECampaignSendOutCountBySendOutID(int SendOutID)
        {
            // On failure this stays the empty table created here, so the caller cannot tell an
            // error from a send-out with no rows.
            DataTable dt = new DataTable();

            try
            {
                SqlParameter[] param = new SqlParameter[]
                {
                    new SqlParameter("@SendOutID",SendOutID)
                };

                SqlCommand command = new SqlCommand("dbo.PECampaignSendOutCountBySendOutID");
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddRange(param);
                SqlHelper helper = new SqlHelper();
                dt = helper.GetDataTable(command);
            }
            catch (Exception ex)
            {
                // Unlike every other method in this class, the exception is only logged and not
                // rethrown.
                ExceptionLogger.Log(ex);
            }

            return dt;
        }

        #endregion
    }
}
