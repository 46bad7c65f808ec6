/*
 * Looks up the active notification IDs for a set of panelists through one stored procedure and
 * maps the rows to PanelistTPSAppDeviceIds entities. The result is never null: no rows or an error
 * both yield an empty list, and errors are logged.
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
    public class PanelistTPSAPPDeviceManager : BaseParentChildEntity<PanelistTPSAppDeviceIds>
    {
        public PanelistTPSAPPDeviceManager()
        { }

        /// <summary>
        /// This method used to get the panelist device ids with active status
        /// </summary>
        /// <param name="PanelistIds"></param>
        /// <returns></returns>
        public List<PanelistTPSAppDeviceIds> GetPanelistNotificationIds(string PanelistIds)
        {
            DataTable dtPanelistDevice = new DataTable();
            List<PanelistTPSAppDeviceIds> lstpanelistnotification = new List<PanelistTPSAppDeviceIds>();
            try
            {
                // All panelist IDs travel as one string in @PanelistID, so their format is
                // whatever the procedure parses.
                SqlParameter[] sqlParam = 
                                        {
                                           new SqlParameter("@PanelistID", PanelistIds)
                                        };
                SqlCommand cmd = new SqlCommand("PanelistNotificationIDGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(sqlParam);
                SqlHelper objSql = new SqlHelper();
                dtPanelistDevice = objSql.GetDataTable(cmd);
                // Rows are converted through the inherited ConvertToEntityList; otherwise the
                // empty list created above is returned.
                if (dtPanelistDevice.Rows.Count > 0)
                {
                    lstpanelistnotification = ConvertToEntityList<PanelistTPSAppDeviceIds>(dtPanelistDevice);
                }
            }
            catch(Exception ex)
            {
                ExceptionLogger.Log(ex);
                // An empty list after logging makes a failure look the same as having no device
                // IDs.
                return lstpanelistnotification;
            }
            return lstpanelistnotification;
        }
    }
}
