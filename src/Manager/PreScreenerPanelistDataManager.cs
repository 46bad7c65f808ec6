/*
 * Saves and reads a panelist's answers to a pre-screener. PreScreenerPanelistSave copies the
 * answer entities into a DataTable whose columns mirror a database table type, sends it as a
 * table-valued parameter in one stored-procedure call and returns the integer @Result.
 * PreScreenerPanelistGet sets a procedure name and two flags on this instance, then goes through
 * the inherited Get of BaseParentChildEntity.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using PMSBL.Helper;
using PMSDAL;
using PMSLIB;
using PMSBL.Entity;

namespace PMSBL.Manager
{
    public class PreScreenerPanelistDataManager : BaseParentChildEntity<PreScreenerPanelistData>, IDisposable
    {
        /// <summary>
        /// Holds no resources and does nothing; implementing IDisposable lets callers use the
        /// manager in a using block.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Saves the panelist answers of a PreScreener.
        /// </summary>
        /// <param name="lstPrescreenerdata"></param>
        /// <param name="preScreenerId"></param>
        /// <param name="panelistUniqueId"></param>
        /// <returns></returns>
        public int PreScreenerPanelistSave(List<PreScreenerPanelistData> lstPrescreenerdata, int preScreenerId, string panelistUniqueId )
        {
            // Stays 0 when the list is null, because no call is made then, and also when an
            // exception is logged.
            int result = 0;
            var prescreenerpanelistDataTable = new DataTable();
            // A DataTable sent as a table-valued parameter is matched to the table type by column
            // position, so this column order must stay in step with the database type and with the
            // Rows.Add call below.
            prescreenerpanelistDataTable.Columns.Add("ID", typeof(int));
            prescreenerpanelistDataTable.Columns.Add("PreScreenerId", typeof(int));
            prescreenerpanelistDataTable.Columns.Add("PanelistUniqueId", typeof(string));
            prescreenerpanelistDataTable.Columns.Add("PanelistId", typeof(int));
            prescreenerpanelistDataTable.Columns.Add("ProjectId", typeof(int));
            prescreenerpanelistDataTable.Columns.Add("QuestionId", typeof(int));
            prescreenerpanelistDataTable.Columns.Add("Answer", typeof(string));
            prescreenerpanelistDataTable.Columns.Add("CreatedBy", typeof(int));
            prescreenerpanelistDataTable.Columns.Add("CreatedDate", typeof(DateTime));
            prescreenerpanelistDataTable.Columns.Add("ModifiedBy", typeof(int));
            prescreenerpanelistDataTable.Columns.Add("ModifiedDate", typeof(DateTime));
            try
            {
                if (lstPrescreenerdata != null)
                {
                    // An empty list skips the loop but still reaches the procedure with an empty
                    // table.
                    if (lstPrescreenerdata.Count > 0)
                    {
                        foreach (PreScreenerPanelistData entity in lstPrescreenerdata)
                        {
                            // CreatedDate and ModifiedDate go through ToDateTimeSafe before being
                            // stored in the DateTime columns.
                            prescreenerpanelistDataTable.Rows.Add(entity.ID, entity.PreScreenerId, entity.PanelistUniqueId, entity.PanelistId, entity.ProjectId, entity.QuestionId, entity.Answer, entity.CreatedBy, entity.CreatedDate.ToDateTimeSafe(), entity.ModifiedBy, entity.ModifiedDate.ToDateTimeSafe());
                        }
                    }             

                    var Prescreenerparam = new SqlParameter[]
                                          {
                                                   new SqlParameter("@PreScreenerPanelistData", prescreenerpanelistDataTable),
                                                   new SqlParameter("@PanelistUniqueId",panelistUniqueId),
                                                   new SqlParameter("@PreScreenerId", preScreenerId)
                                          };

                    // Structured marks the DataTable as a table-valued parameter for the
                    // @PreScreenerPanelistData input.
                    Prescreenerparam[0].SqlDbType = System.Data.SqlDbType.Structured;

                    var returnIdParam = new SqlParameter("@Result", SqlDbType.Int) { Direction = ParameterDirection.Output };

                    // CommandTimeout is in seconds, so the call may run up to 3 minutes instead of
                    // the 30-second SqlCommand default.
                    var cmd = new SqlCommand("dbo.PreScreenerPanelistDataSave") { CommandTimeout = 180, CommandType = CommandType.StoredProcedure };

                    cmd.Parameters.AddRange(Prescreenerparam);
                    cmd.Parameters.Add(returnIdParam);

                    var sqlhelper = new SqlHelper();

                    sqlhelper.ExecuteQuery(cmd);

                    // The bool from ExecuteQuery is not checked; the method returns whatever
                    // @Result holds after the call, converted with ToIntSafe.
                    result = cmd.Parameters["@Result"].Value.ToIntSafe();
                }
                
                return result;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                return result;
            }
            
        }
        public List<PreScreenerPanelistData> PreScreenerPanelistGet(List<KeyValuePair<string, object>> list)
        {
            try
            {
                // These settings are assigned to this instance and stay in place after the call,
                // so later inherited calls on the same manager also run with them.
                AppendGetSetAfterProcName = true;
                ExcludedAllOneToManyFieldsForGet = true;
                CustomProcedure = "PreScreenerPanelistDataGet";
                var result = Get(list);
                return result;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                // Returns null on exception, not an empty list, so callers must check for null.
                return null;
            }

        }
    }
}
