/*
 * Saves project closure invoices and vendor costs, and looks up a closure id by invoice number,
 * through stored procedures run by a private SqlHelper. Each method builds a StoredProcedure
 * SqlCommand with one AddWithValue per argument, runs it as a scalar and turns the text result
 * into an int through ToInt. SqlHelper drops the "dbo." prefix and checks each name here against
 * the procedure's own parameter list, so a name the procedure lacks throws ArgumentException.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace PMSDAL
{
    /// <summary>
    /// Project closure invoices and vendor costs, through stored procedures that return the id
    /// they saved or found as their first column.
    /// </summary>
    public class dbopDAL
    {
        /// <summary>
        /// No connection is ever opened on this helper, so each call opens a connection of its own
        /// and disposes it when the call ends.
        /// </summary>
        private SqlHelper sqlHelper = new SqlHelper();

        public int insertclosure(int Pid, string Invnum, DateTime InvDate, double Invamt, string InvCurr, int completes, double LOI, string notes, double Tcost, string TCurr, double Pcost, string PCurr, double Hcost, string HCurr, double Dcost, string DCurr, double Ocost, string OCurr, int created, DateTime cdate)
        {
            SqlCommand command = new SqlCommand("dbo.InsertClosure");
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.AddWithValue("@Pid", Pid);
            // A null string argument gives an input parameter whose Value is null; SqlHelper
            // leaves it out, and the procedure then gets NULL for it.
            command.Parameters.AddWithValue("@Invnum", Invnum);
            command.Parameters.AddWithValue("@InvDate", InvDate);
            command.Parameters.AddWithValue("@Invamt", Invamt);
            command.Parameters.AddWithValue("@InvCurr", InvCurr);
            command.Parameters.AddWithValue("@completes", completes);
            command.Parameters.AddWithValue("@LOI", LOI);
            command.Parameters.AddWithValue("@notes", notes);
            command.Parameters.AddWithValue("@Tcost", Tcost);
            command.Parameters.AddWithValue("@TCurr", TCurr);
            command.Parameters.AddWithValue("@Pcost", Pcost);
            command.Parameters.AddWithValue("@PCurr", PCurr);
            command.Parameters.AddWithValue("@Hcost", Hcost);
            command.Parameters.AddWithValue("@HCurr", HCurr);
            command.Parameters.AddWithValue("@Dcost", Dcost);
            command.Parameters.AddWithValue("@DCurr", DCurr);
            command.Parameters.AddWithValue("@Ocost", Ocost);
            command.Parameters.AddWithValue("@OCurr", OCurr);
            command.Parameters.AddWithValue("@created", created);
            command.Parameters.AddWithValue("@cdate", cdate);
            // The first column of the first row comes back as text; for example "42" gives 42, and
            // no row gives null and so 0.
            return ToInt(sqlHelper.ExecuteScalar(command));
        }

        public int insertVcost(int PCid, int Pid, int Vid, double CPI, string CPIcurr, int Completes, double cost, int created, DateTime cdate)
        {
            SqlCommand command = new SqlCommand("dbo.InsertVendorCost");
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.AddWithValue("@PCid", PCid);
            command.Parameters.AddWithValue("@Pid", Pid);
            command.Parameters.AddWithValue("@Vid", Vid);
            command.Parameters.AddWithValue("@CPI", CPI);
            command.Parameters.AddWithValue("@CPIcurr", CPIcurr);
            command.Parameters.AddWithValue("@Completes", Completes);
            command.Parameters.AddWithValue("@cost", cost);
            command.Parameters.AddWithValue("@created", created);
            command.Parameters.AddWithValue("@cdate", cdate);
            // As with insertclosure, 0 is returned both when the procedure returns no row and when
            // its first column is not an integer.
            return ToInt(sqlHelper.ExecuteScalar(command));
        }

        /// <summary>
        /// The id of the closure with this invoice number, or 0 when there is none.
        /// </summary>
        public int getClosureid(string Invnumber)
        {
            SqlCommand command = new SqlCommand("dbo.GetClosureId");
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.AddWithValue("@Invnumber", Invnumber);
            return ToInt(sqlHelper.ExecuteScalar(command));
        }

        /// <summary>
        /// The command runs on this class's own helper, which returns the first result set, or an
        /// empty table when there is none.
        /// </summary>
        public DataTable GetDataTable(SqlCommand command)
        {
            return sqlHelper.GetDataTable(command);
        }

        private static int ToInt(string value)
        {
            int result;
            // TryParse leaves result at 0 when it fails, so null, "" or a value such as "12.5" all
            // give 0 instead of throwing.
            int.TryParse(value, out result);
            return result;
        }
    }
}
