/*
 * Loads one RfpReport for a given year and month from spgetbidsforreport and maps only the first
 * returned row through the inherited ConvertToEntity. The result is also kept in a private field,
 * and each call replaces it.
 */
using PMSBL.Entity;
using System.Data;
using PMSDAL;
using System.Transactions;
using System.Data.SqlClient;
using System.MyExtensionMethods;


namespace PMSBL.Manager
{
    public class RfpReportManager:BaseParentChildEntity<RfpReport>
    {
        public RfpReport getreport(int Year, int Month)
        {
            SqlCommand cmd = new SqlCommand("dbo.spgetbidsforreport");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@bidyear", Year);
            cmd.Parameters.AddWithValue("@bidmonth", Month);
            SqlHelper helper = new SqlHelper();
            DataTable dt = new DataTable();
            dt = helper.GetDataTable(cmd);
            rfpreportobj = new RfpReport();
            if (dt != null && dt.Rows.Count > 0)
            {
                rfpreportobj = ConvertToEntity<PMSBL.Entity.RfpReport>(dt.Rows[0], null);
            }
            // When no rows come back, the result is an empty RfpReport.
            return rfpreportobj;
        }

        /// <summary>
        /// The report of the last call.
        /// </summary>
        private RfpReport rfpreportobj = new RfpReport();

        public RfpReportManager()
            : base()
        {

        }
    }
}
