/*
 * Runs two index-maintenance stored procedures and returns the DataTable each one produces.
 * Neither method catches exceptions or sets a command timeout, so failures propagate and the
 * command's default timeout applies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PMSBL.Entity;
using PMSDAL;

namespace PMSBL.Manager
{
    public class PerformanceManager
    {

        public PerformanceManager()
        { 

        }
        public DataTable ReindexingcalculationGet()
        {
            PMSDAL.SqlHelper objSql = new PMSDAL.SqlHelper();
            DataTable dt = null;
            SqlCommand cmd = new SqlCommand("dbo.Reindexingcalculation");
            cmd.CommandType = CommandType.StoredProcedure;
            dt = objSql.GetDataTable(cmd);
            return dt;
         
        }
        /// <summary>
        /// The table name and index name are passed as ordinary string parameters; how they are
        /// used is up to the procedure.
        /// </summary>
        public DataTable Autoreindexing(string Tablename,string Index)
        {
            PMSDAL.SqlHelper objSql = new PMSDAL.SqlHelper();
            DataTable dt = null;
            SqlCommand cmd = new SqlCommand("dbo.Autoreindexing");
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter[] sqlParam ={
                                  new SqlParameter("@Tablename", Tablename), 
                                  new SqlParameter("@Index", Index) 
                                     };
            cmd.Parameters.AddRange(sqlParam);
            dt = objSql.GetDataTable(cmd);
            return dt;

        }


    }


}
