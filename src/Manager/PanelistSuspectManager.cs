/*
 * Stores suspected-panelist records, fetches the rows that still need a notification mail, and
 * marks mail as sent. The save method copies a list into a DataTable passed as a table-valued
 * parameter; the update method passes a caller-built table in the same way. Error handling differs
 * by method: save logs and returns its DataSet, fetch rethrows, and the status update discards the
 * exception and returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using System.Data;
using PMSDAL;
using System.Data.SqlClient;
using PMSLIB;
using System.Reflection;


namespace PMSBL.Manager
{
    public class PanelistSuspectManager : BaseParentChildEntity<PanelistSuspectCS>
    {
        /// <summary>
        /// This method used to save the all excel data in database
        /// </summary>
        /// <param name="objSusspectedPanelistList"></param>
        /// <returns></returns>
        public DataSet PanelistSuspectExcelSave(List<PanelistSuspectCS> objSusspectedPanelistList)
        {

            // Returned exactly as the procedure's result; an empty DataSet comes back if the call
            // fails.
            DataSet dt = new DataSet();
            DataTable dtPanelistSuspect = new DataTable();
            // Column order matches the positional Rows.Add below, and SuspectedByClientName fills
            // the suspectedBy column.
            dtPanelistSuspect.Columns.Add("Panelistid", typeof(int));
            dtPanelistSuspect.Columns.Add("remark", typeof(string));
            dtPanelistSuspect.Columns.Add("suspectedBy", typeof(string));
            dtPanelistSuspect.Columns.Add("createdby", typeof(int));
            dtPanelistSuspect.Columns.Add("createdDate", typeof(DateTime));

            DataTable dtsucessRecords = new DataTable();
            try
            {
                // A null or empty list still calls the procedure, with an empty table.
                if (objSusspectedPanelistList != null && objSusspectedPanelistList.Count > 0)
                {
                    foreach (var panelistSuspectCS in objSusspectedPanelistList)
                    {
                        dtPanelistSuspect.Rows.Add(
                                            panelistSuspectCS.PanelistId
                                            , panelistSuspectCS.Remark
                                            , panelistSuspectCS.SuspectedByClientName
                                            , panelistSuspectCS.CreatedBy
                                            , panelistSuspectCS.CreatedDate
                                            );
                    }
                }

                SqlParameter[] sqlParam = 
                                        {
                                            new SqlParameter("@PanelistSuspectedTbl", dtPanelistSuspect)
                                        };
                SqlCommand cmd = new SqlCommand("dbo.PanelistSuspectedListSave");
                cmd.CommandType = CommandType.StoredProcedure;
                // Allows up to 5000 seconds, longer than the 1800 used elsewhere, for large
                // uploads.
                cmd.CommandTimeout = 5000;
                cmd.Parameters.AddRange(sqlParam);
                SqlHelper objSql = new SqlHelper();
                dt = objSql.GetDataSet(cmd);

            }
            catch (Exception ex)
            {
                // Logged with the declaring type and not rethrown, so the caller gets the empty
                // DataSet.
                MyExtensionMethods.Log(ex, MethodInfo.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// This method used to get the data from procedure which need to send mail
        /// </summary>
        /// <returns></returns>
        public DataTable PanelistSuspectedgetForSendingmail()
        {
            DataTable dtPanelistSuspect = null;
            try
            {
                SqlHelper objSql = new SqlHelper();

                SqlCommand cmd = new SqlCommand("dbo.SendmailSuspectedPanelist");
                cmd.CommandType = CommandType.StoredProcedure;
                dtPanelistSuspect = objSql.GetDataTable(cmd);
            }
            catch (Exception)
            {
                // Rethrown unchanged, so callers handle any failure themselves.
                throw;
            }
            return dtPanelistSuspect;
        }

        /// <summary>
        /// This method used to update the mail sent status of the given records
        /// </summary>
        /// <returns></returns>
        public bool PanelistSuspectisMailSentStatusUpdate(DataTable dtmailSentRecord)
        {
            bool Ispasscoupon = false;
            try
            {
                // A null or empty table skips the call and returns false.
                if (dtmailSentRecord != null && dtmailSentRecord.Rows.Count > 0)
                {
                    Ispasscoupon = false;
                    SqlHelper objSql = new SqlHelper();
                    SqlCommand cmd = new SqlCommand("dbo.PanelistSuspectisMaillSentStatusUpdate");
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The caller's table goes in as a table-valued parameter, so its columns must
                    // match the table type the procedure declares.
                    cmd.Parameters.Add(new SqlParameter("@IDTable", dtmailSentRecord));
                    // If this call throws, the empty catch below discards the exception and false
                    // is returned.
                    Ispasscoupon = objSql.ExecuteQuery(cmd);
                }
            }
            catch (Exception)
            {

            }
            return Ispasscoupon;
        }

    }
}
