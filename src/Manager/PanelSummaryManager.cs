/*
 * Runs two summary stored procedures and maps the first result table of each to a typed list. Both
 * methods follow the same steps: build a stored-procedure command with a 1800-second timeout,
 * fetch a DataSet through SqlHelper, and convert table zero. On failure they log the exception and
 * rethrow it to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PMSBL.Entity;
using PMSLIB;

namespace PMSBL.Manager
{
    public class PanelSummaryManager : BaseParentChildEntity<PanelistSummaryReport>
    {
        public PanelSummaryManager()
        { }
        public List<SurveyPanelSummary> SurveyPanelSummaryGet()
        {
            // Stays null unless the procedure returns at least one row in its first table, so
            // callers must handle null rather than an empty list.
            List<SurveyPanelSummary> lstSurveyPanelSummary = null;

            try
            {
                SqlCommand cmd = new SqlCommand("dbo.SurveyPanelSummary");
                cmd.CommandType = CommandType.StoredProcedure;
                // The value is in seconds, so 1800 allows the summary to run for up to thirty
                // minutes before the command times out.
                cmd.CommandTimeout = 1800;
                PMSDAL.SqlHelper objSql = new PMSDAL.SqlHelper();
                DataSet ds = objSql.GetDataSet(cmd);
                // A null DataSet, a DataSet with no tables, or a first table with zero rows all
                // skip the conversion and leave the result null.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    lstSurveyPanelSummary = ds.Tables[0].ConvertToList<SurveyPanelSummary>();

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                // A bare throw keeps the original stack trace after the exception has been logged.
                throw;
            }

            return lstSurveyPanelSummary;
        }

        public List<PEPanelSummary> PEPanelSummaryGet() {
            // Follows the same null-when-empty rule as SurveyPanelSummaryGet, but is filled from
            // the PEPanelSummary procedure.
            List<PEPanelSummary> lstSurveyPanelSummary = null;

            try
            {
                SqlCommand cmd = new SqlCommand("dbo.PEPanelSummary");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = 1800;
                PMSDAL.SqlHelper objSql = new PMSDAL.SqlHelper();
                DataSet ds = objSql.GetDataSet(cmd);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    lstSurveyPanelSummary = ds.Tables[0].ConvertToList<PEPanelSummary>();

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }

            return lstSurveyPanelSummary;
        
        
        }
    }
}
