/*
 * Wraps the panelist incentive stored procedures. It covers Excel exports, saves of earned,
 * redeemed, sweepstakes and offline points, bulk voucher uploads, and history reads for the web
 * and mobile APIs. Each public method builds its parameters, runs one stored procedure through a
 * newly created SqlHelper, and returns a DataTable, bool or int. An exception raised inside a
 * method's try block is logged against this class and swallowed, so the caller gets the starting
 * value (an empty DataTable, false or 0) instead of the exception. The constructor only prepares
 * parent-child mapping for the base class, and the methods read no instance state, so they can be
 * called in any order.
 */
using System;
using System.Collections.Generic;
using PMSBL.Entity;
using System.Reflection;
using PMSBL.Common;
using System.Data;
using System.Data.SqlClient;
using PMSDAL;

namespace PMSBL.Manager
{
    public class PanelistIncentiveManager : BaseParentChildEntity<PanelistIncentive>
    {
        public PanelistIncentiveManager()
        {
            // The flag is set before the child mapping list is installed. Both settings are
            // consumed by the base class, not by any method here.
            this.AppendGetSetAfterProcName = true;
            List<ChildEntityInfo> list = new List<ChildEntityInfo>();
            // Registers a single child mapping. The parent's entity field "PanelistIncentive"
            // pairs with the database column PanelistId, and the child side uses column ID of
            // table PanelistIncentive with no entity field name.
            list.Add(new ChildEntityInfo() { ParentProperty = new FieldMapping { EntityFieldName = "PanelistIncentive", DatabaseFieldName = "PanelistId" }, ChildProperty = new FieldMapping { EntityFieldName = null, DatabaseFieldName = "ID" }, TableName = "PanelistIncentive" });
            this.ChildEntityInfoList = list;
        }
        /// <summary>
        /// To Convert PanelistIncentives List to Excel format
        /// </summary>
        public DataTable PanelistIncemtivesToExcelConvert(string marketId, string fromMonth)
        {
            // Created before the try so that a failed query still returns an empty, non-null
            // table.
            DataTable dt = new DataTable();
            try
            {

                // This overload passes every value as a string through SqlHelper's name/value
                // overload instead of building SqlParameter objects.
                List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
                // This overload sends the market as @MarketID, as the offline export does;
                // the name must match the procedure's declared parameter exactly.
                param.Add(new KeyValuePair<string, string>("@MarketID", marketId));
                param.Add(new KeyValuePair<string, string>("@FromMonth", fromMonth));
                SqlHelper sqlHelper = new SqlHelper();
                // Same procedure as the date-range and parameterless overloads; only the supplied
                // parameter set differs.
                dt = sqlHelper.GetDataTable("dbo.PanelistIncentivesToExcelGet", param);
            }
            catch (Exception ex)
            {
                // The exception is logged under the declaring type and not rethrown, so a caller
                // cannot tell a failure from an export with no rows.
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }
        /// <summary>
        /// To Convert PanelistIncentives List to Excel format
        /// </summary>
        public DataTable PanelistIncemtivesToExcelConvert(string marketId, DateTime dateFrom, DateTime dateTo)
        {
            DataTable dt = new DataTable();
            try
            {
                // The date-range overload sends typed DateTime values as @FromDate/@ToDate instead
                // of a month string, on the same procedure.
                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@MarketID", marketId);
                param[1] = new SqlParameter("@FromDate", dateFrom);
                param[2] = new SqlParameter("@ToDate", dateTo);
                SqlCommand cmd = new SqlCommand("dbo.PanelistIncentivesToExcelGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sqlHelper = new SqlHelper();
                // Uses the SqlCommand overload of GetDataTable, which keeps the parameter types
                // instead of sending strings.
                dt = sqlHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }
        /// <summary>
        /// To Convert Panelist Offline Incentives List to Excel format
        /// </summary>
        public DataTable PanelistOfflineIncentivesToExcelConvert(string marketId, string fromMonth)
        {
            DataTable dt = new DataTable();
            try
            {

                // Parameter names match the online export's month overload; only the procedure
                // name differs.
                List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
                param.Add(new KeyValuePair<string, string>("@MarketID", marketId));
                param.Add(new KeyValuePair<string, string>("@FromMonth", fromMonth));
                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable("dbo.PanelistOfflineIncentivesToExcelGet", param);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// To Convert Demo PanelistIncentives List to Excel format
        /// </summary>
        public DataTable PanelistIncemtivesToExcelConvertDemo()
        {
            DataTable dt = new DataTable();
            try
            {
                // Calls the demo procedure with no parameters, so the result is whatever that
                // procedure returns unfiltered.
                SqlCommand cmd = new SqlCommand("dbo.PanelistIncentivesToExcelGet_Demo1");
                cmd.CommandType = CommandType.StoredProcedure;
                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// PanelistRedemptionSave
        /// </summary>
        public bool PanelistRedemptionSave(PanelistIncentive pnlInc)
        {
            // Stays false if the command throws, because the assignment from ExecuteQuery is
            // skipped.
            bool result = false;
            // These parameters are built outside the try, so a null pnlInc raises an exception to
            // the caller instead of being logged.
            SqlParameter[] parameters = new SqlParameter[4];
            parameters[0] = new SqlParameter("@PanelistId", pnlInc.PanelistId);
            parameters[1] = new SqlParameter("@Points", pnlInc.Points);
            parameters[2] = new SqlParameter("@PSCatalogueId", pnlInc.PSCatalogueId);
            parameters[3] = new SqlParameter("@CreatedBy", pnlInc.CreatedBy);
            SqlCommand sqlComm = new SqlCommand("dbo.PanelistIncentivesRedeem");
            sqlComm.CommandType = CommandType.StoredProcedure;
            sqlComm.Parameters.AddRange(parameters);

            try
            {
                SqlHelper sqlHelper = new SqlHelper();
                // The bool comes straight from SqlHelper.ExecuteQuery. Unlike the mobile variant,
                // no error text is read back.
                result = sqlHelper.ExecuteQuery(sqlComm);
               
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return result;
        }

        /// <summary>
        /// PanelistSweepStakesave
        /// </summary>
        public DataTable PanelistSweepStakesave(int Panelistid, int Points, int Createdby)
        {
            // Returns the procedure's result set rather than a bool, so callers read the outcome
            // from the rows.
            DataTable result = new DataTable();
           
            SqlParameter[] parameters = new SqlParameter[3];
            parameters[0] = new SqlParameter("@PanelistId", Panelistid);
            parameters[1] = new SqlParameter("@Points", Points);
            parameters[2] = new SqlParameter("@CreatedBy", Createdby);
            SqlCommand sqlComm = new SqlCommand("dbo.PanelistIncentivesSweepstakes");
            sqlComm.CommandType = CommandType.StoredProcedure;
            sqlComm.Parameters.AddRange(parameters);

            try
            {
                SqlHelper sqlHelper = new SqlHelper();
                // If the call throws, the empty table created above is returned.
                result = sqlHelper.GetDataTable(sqlComm);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return result;
        }

        /// <summary>
        /// The id is converted to a string because the name/value overload of GetDataTable takes
        /// only strings. The procedure is named without the dbo schema prefix.
        /// </summary>
        public DataTable PanelistIncentivesHistoryGet(int PanelistId)
        {
            DataTable dt = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> param = new List<KeyValuePair<string, string>>();
                param.Add(new KeyValuePair<string, string>("@PanelistId", PanelistId.ToString()));
                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable("PanelistIncentivesHistoryGet", param);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }
        /// <summary>
        /// To Convert PanelistIncentives List to Excel format
        /// </summary>
        public DataTable PanelistIncemtivesToExcelConvert()
        {
            // This overload calls the same export procedure as the two above but supplies no
            // parameters at all.
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.PanelistIncentivesToExcelGet");
                cmd.CommandType = CommandType.StoredProcedure;
                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Save Excel Data
        /// </summary>
        public int PanelistIncentiveExcelSave(PanelistIncentive pnlInc)
        {
            // Table-valued parameter rows are matched to the SQL table type by column position.
            // The order and types added here must therefore stay aligned with that type, including
            // the trailing PSCatalogueId.
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int)); //ID,Email,MobileNo,VoucherCode,Pin,Amount,ExpiryDate
            dt.Columns.Add("Email", typeof(string));
            dt.Columns.Add("MobileNo", typeof(string));
            dt.Columns.Add("VoucherCode", typeof(string));
            dt.Columns.Add("Pin", typeof(string));
            dt.Columns.Add("Amount", typeof(decimal));
            dt.Columns.Add("ExpiryDate", typeof(DateTime));
            dt.Columns.Add("PSCatalogueId", typeof(int));

            // Stays 0 when pnlInc is null and nothing comes back, when the procedure returns no
            // rows, or when an exception is logged.
            int result = 0;

            DataTable redemptionsCount = new DataTable();
            try
            {
                // A null pnlInc is not rejected. An empty table is still sent to the procedure.
                if (pnlInc != null)
                {
                    foreach (PanelistVoucherCode pvc in pnlInc.PanelistVoucherCode)
                    {
                        // Values are passed in the same order as the columns above. Swapping two
                        // arguments would silently put data in the wrong column or fail type
                        // conversion.
                        dt.Rows.Add(pvc.ID, pvc.Email, pvc.MobileNo, pvc.VoucherCode, pvc.Pin, pvc.Amount, pvc.ExpiryDate, pvc.PSCatalogueID);
                    }
                }

                SqlParameter[] param = new SqlParameter[1];
                // The whole DataTable goes to the procedure as one parameter, so all voucher rows
                // reach the database in a single call.
                param[0] = new SqlParameter("@PanelistVoucherCodeTable", dt);

                SqlCommand sqlComm = new SqlCommand("dbo.PanelistIncentiveExcelSave");
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddRange(param);
                SqlHelper sqlHelper = new SqlHelper();
                redemptionsCount = sqlHelper.GetDataTable(sqlComm);
                // The count is taken from the first cell of the first row. For example, a result
                // row of (12) gives 12, while an empty result leaves 0.
                if (redemptionsCount != null && redemptionsCount.Rows.Count > 0)
                    result = redemptionsCount.Rows[0][0].ToIntSafe();
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return result;
        }

        /// <summary>
        /// Save Offline Incentive Excel Data
        /// </summary>
        public bool PanelistOfflineIncentiveExcelSave(PanelistIncentive pnlInc)
        {
            bool result = false;

            // Column order ID, PanelistID, Points must match the table type behind
            // @PanelistOfflineIncentivesTable, since rows are mapped by position.
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("PanelistID", typeof(int));
            dt.Columns.Add("Points", typeof(int));

            try
            {
                if (pnlInc != null)
                {
                    foreach (PanelistOfflineIncentives pvc in pnlInc.listPanelistOfflineIncentives)
                    {
                        // Each offline incentive becomes one row, so N list entries produce N rows
                        // in one procedure call.
                        dt.Rows.Add(pvc.ID, pvc.PanelistID, pvc.Points);
                    }
                }

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@PanelistOfflineIncentivesTable", dt);
                // CreatedBy is sent once as a scalar for the whole batch, not per row.
                param[1] = new SqlParameter("@CreatedBy", pnlInc.CreatedBy);

                SqlCommand sqlComm = new SqlCommand("dbo.PanelistOfflineIncentiveExcelSave");
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddRange(param);
                SqlHelper sqlHelper = new SqlHelper();
                // The result is only the bool from ExecuteQuery. No per-row outcome is returned.
                result = sqlHelper.ExecuteQuery(sqlComm);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return result;
        }

        /// <summary>
        /// PanelistIncentivesSave
        /// </summary>
        public bool PanelistIncentivesSave(PanelistIncentive pnlInc)
        {
            // Stays false if ExecuteQuery throws. Parameter construction sits outside the try, so
            // a null pnlInc propagates to the caller.
            bool result = false;
            SqlParameter[] parameters = new SqlParameter[10];
            parameters[0] = new SqlParameter("@PanelistId", pnlInc.PanelistId);
            // The entity's Points value is sent under the name @PointsEarned here, while the
            // redemption methods send it as @Points.
            parameters[1] = new SqlParameter("@PointsEarned", pnlInc.Points);
            parameters[2] = new SqlParameter("@TransactionDate", pnlInc.TransactionDate);
            parameters[3] = new SqlParameter("@CampaignID", pnlInc.CampaignID);
            parameters[4] = new SqlParameter("@PSCatalogueId", pnlInc.PSCatalogueId);
            parameters[5] = new SqlParameter("@ProjectID", pnlInc.ProjectID);
            parameters[6] = new SqlParameter("@CreatedBy", pnlInc.CreatedBy);
            parameters[7] = new SqlParameter("@ModifiedBy", pnlInc.ModifiedBy);
            parameters[8] = new SqlParameter("@ModifiedDate", pnlInc.ModifiedDate);
            parameters[9] = new SqlParameter("@SampleID", pnlInc.SampleID);
            SqlCommand sqlComm = new SqlCommand("dbo.PanelistIncentivesSave");
            sqlComm.CommandType = CommandType.StoredProcedure;
            sqlComm.Parameters.AddRange(parameters);
            try
            {
                SqlHelper sqlHelper = new SqlHelper();
                result = sqlHelper.ExecuteQuery(sqlComm);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return result;
        }

        #region Web API methods
        /// <summary>
        /// Returns the history rows and also writes two output values back through the ref
        /// arguments. If the call throws, both ref arguments keep whatever the caller passed in.
        /// </summary>
        public DataTable GetPanelistIncentivesHistoryforWebAPI(int PanelistId, ref bool IsMobileVerified,ref int thresholdpoints)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter parameters = new SqlParameter("@PanelistId", PanelistId);
                // Output parameters are declared with an explicit SqlDbType and direction so the
                // procedure can assign them. Their values can be read only after the command has
                // run.
                SqlParameter IsMobileVerifiedOut = new SqlParameter();
                IsMobileVerifiedOut.ParameterName = "@IsMobileVerified";
                IsMobileVerifiedOut.SqlDbType = SqlDbType.Bit;
                IsMobileVerifiedOut.Direction = ParameterDirection.Output;
                SqlParameter thresholdpointsOut = new SqlParameter();
                thresholdpointsOut.ParameterName = "@thresholdPoints";
                thresholdpointsOut.SqlDbType = SqlDbType.Int;
                thresholdpointsOut.Direction = ParameterDirection.Output;
                SqlCommand sqlComm = new SqlCommand();
                sqlComm.CommandText = "GetPanelistIncentivesWebAPI";
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.Add(parameters);
                sqlComm.Parameters.Add(IsMobileVerifiedOut);
                sqlComm.Parameters.Add(thresholdpointsOut);
                SqlHelper sqlHelper = new SqlHelper();
                // The table is loaded first; the output parameter values are read only after this
                // call completes.
                dt = sqlHelper.GetDataTable(sqlComm);                
                // Both outputs go through the Safe conversion helpers, because an output parameter
                // the procedure leaves unassigned comes back as DBNull.
                IsMobileVerified = IsMobileVerifiedOut.Value.ToBooleanSafe();
                thresholdpoints = thresholdpointsOut.Value.ToIntSafe();
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }
        /// <summary>
        /// PanelistRedemptionSave
        /// </summary>
        public bool PanelistRedemptionSaveforMobileAPI(PanelistIncentive pnlInc,ref string ErrorMessage)
        {
            // Result starts false and is forced back to false below whenever the procedure reports
            // an error message.
            bool result = false;
            SqlParameter[] parameters = new SqlParameter[4];
             parameters[0] = new SqlParameter("@PanelistId", pnlInc.PanelistId);
            parameters[1] = new SqlParameter("@Points", pnlInc.Points);
            parameters[2] = new SqlParameter("@PSCatalogueId", pnlInc.PSCatalogueId);
            parameters[3] = new SqlParameter("@CreatedBy", pnlInc.CreatedBy);
            // A variable-length output string needs an explicit Size. Here up to 500 characters of
            // the procedure's message are returned.
            SqlParameter ErrorMessageOut = new SqlParameter();
            ErrorMessageOut.ParameterName = "@ErrorMessage";
            ErrorMessageOut.SqlDbType = SqlDbType.VarChar;
            ErrorMessageOut.Size = 500;
            ErrorMessageOut.Direction = ParameterDirection.Output;

            SqlCommand sqlComm = new SqlCommand("dbo.spPanelistRedemptionSaveMobileAPI");
            sqlComm.CommandType = CommandType.StoredProcedure;
            sqlComm.Parameters.AddRange(parameters);
            // The output parameter is appended after the four inputs, so it is the fifth parameter
            // on the command.
            sqlComm.Parameters.Add(ErrorMessageOut);
            try
            {
                SqlHelper sqlHelper = new SqlHelper();
                // ExecuteQuery's bool is only a first answer, because the error message read next
                // can override it.
                result = sqlHelper.ExecuteQuery(sqlComm);
                // Read after execution. If ExecuteQuery throws, this line is skipped and the
                // caller's ErrorMessage is left unchanged.
                ErrorMessage = ErrorMessageOut.Value.ToStringSafe();
                // Any non-empty message counts as failure even when ExecuteQuery returned true.
                // For example, a true result with a message of "Insufficient points" returns false
                // with that text.
                if(ErrorMessage.Length > 0)
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return result;
        }
        #endregion

    }
}
