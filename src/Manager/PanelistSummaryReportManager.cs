/*
 * Loads one panelist's summary, earned history and redemption history from the three result tables
 * of a single procedure. The panelist ID and email act as optional filters. Exceptions are logged
 * and rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PMSBL.Entity;
using PMSLIB;

namespace PMSBL.Manager
{
  public class PanelistSummaryReportManager : BaseParentChildEntity<PanelistSummaryReport>
    {
        public PanelistSummaryReportManager()
        { }
        public PanelistSummaryReport PanelistSummaryGet(int PanelistId,string Email)
        {
            PanelistSummaryReport panelist = null;

            try
            {
                SqlCommand cmd = new SqlCommand("dbo.PanelistSummaryGet");
                cmd.CommandType = CommandType.StoredProcedure;

                // An ID of 0 and a null or empty email are left out of the call, so the procedure
                // receives only the filters that were supplied.
                if(PanelistId!=0)
                    cmd.Parameters.AddWithValue("@ID",PanelistId);

                if (Email != null && Email != string.Empty)
                    cmd.Parameters.AddWithValue("@Email", Email);

                PMSDAL.SqlHelper objSql = new PMSDAL.SqlHelper();
                DataSet ds = objSql.GetDataSet(cmd);

                // Returns null when the first table is missing or empty.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    panelist = ds.Tables[0].Rows[0].ConvertToEntity<PanelistSummaryReport>();

                // Tables one and two both convert to Transactiondetails lists and are attached to
                // the entity built from table zero.
                if (ds != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    panelist.EarnedHistory = ds.Tables[1].ConvertToList<Transactiondetails>();

                if (ds != null && ds.Tables.Count > 2 && ds.Tables[2].Rows.Count > 0)
                    panelist.RedemptionHistory = ds.Tables[2].ConvertToList<Transactiondetails>();

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                // Rethrown after logging, so the caller still sees the failure.
                throw;
            }

            return panelist;
        }
    }
}
