/*
 * Reads and writes panelist session records, mostly through the inherited Get and Save of
 * BaseParentChildEntity, and looks up device IDs with a direct stored-procedure call. The Get and
 * Save wrappers set AppendGetSetAfterProcName on the instance before calling the base, so the flag
 * stays set for later calls on the same manager. PanelistSessionSave also replaces the instance's
 * ExcludedFieldsForSave.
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
    public class PanelistSessionManager : BaseParentChildEntity<PanelistSession>, IDisposable
    {
        public PanelistSessionManager()
        {
            // Both exclusion lists are assigned on the instance in the constructor, so they are in
            // place before any inherited Get or Save runs.
            ExcludedFieldsForSave = new[] {"CreatedDate,IsActive,ModifiedDate,CreatedBy,ModifiedBy"};
            ExcludedFieldsForGet = new[] { "CreatedDate,IsActive,ModifiedDate,CreatedBy,ModifiedBy" };
        }

        /// <summary>
        /// To Get Panelist Session Record
        /// </summary>
        /// <returns></returns>
        public List<PanelistSession> PanelistSessionGet()
        {
            AppendGetSetAfterProcName = true;
            List<PanelistSession> objSessionForPanelist = Get();
            return objSessionForPanelist;
        }

        /// <summary>
        /// Get the panelist Session Record
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<PanelistSession> PanelistSessionGet(List<KeyValuePair<string, object>> list)
        {
            AppendGetSetAfterProcName = true;
            List<PanelistSession> objSessionForPanelist = Get(list);
            return objSessionForPanelist;
        }


        /// <summary>
        /// this is used to save the panelist session record
        /// </summary>
        /// <param name="Obj"></param>
        /// <returns></returns>
        public PanelistSession PanelistSessionSave(PanelistSession Obj)
        {
            AppendGetSetAfterProcName = true;
            // This overwrites the constructor's list on the instance, so later saves through the
            // same manager keep these nine excluded fields, including ID and the session start and
            // end.
            ExcludedFieldsForSave = new[] {"CreatedDate","IsActive","ModifiedDate","CreatedBy","ModifiedBy","SessionStart","SessionEnd","ID","LogoutMessage"};
            PanelistSession objSess = Save(Obj, ExcludedFieldsForSave);
            return objSess;
        }

        public List<PanelistSession> GetPanelistDeviceID(string PanelistIds)
        {
            string PanelistDeviceIDs = string.Empty;
            DataTable dt = new DataTable();
            List<PanelistSession> lstpanelistdevicears = new List<PanelistSession>();

            try
            {
                // The whole PanelistIds string goes in as a single @PanelistID parameter, so any
                // list format is whatever the procedure parses.
                SqlParameter[] sqlParam = 
                                        {
                                            new SqlParameter("@PanelistID", PanelistIds)
                                        };
                SqlCommand cmd = new SqlCommand("PanelistDeviceIDGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(sqlParam);
                SqlHelper objSql = new SqlHelper();
                dt = objSql.GetDataTable(cmd);
                // With no rows, the method returns the empty list created above rather than null.
                if (dt.Rows.Count > 0)
                {
                    lstpanelistdevicears = ConvertToEntityList<PanelistSession>(dt);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                // On failure it logs and returns the list as it stands, usually empty, so callers
                // cannot tell an error from no devices.
                return lstpanelistdevicears;
            }
            return lstpanelistdevicears;
        }


        #region IDisposable Members
        /// <summary>
        /// Dispose Method.
        /// </summary>
        public void Dispose()
        {
            // Only suppresses finalization; the method releases nothing.
            GC.SuppressFinalize(this);
        }
        #endregion
    }


}
