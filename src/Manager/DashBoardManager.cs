/*
 * Runs two dashboard queries that return raw DataTables: a bid search driven by caller-supplied
 * parameter pairs, and the revision list for one bid. Both rethrow any exception to the caller
 * without logging it here.
 */
using PMSDAL;
using PMSLIB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace PMSBL.Manager
{
    public class DashBoardManager : BaseParentChildEntity<PMSBL.Entity.DashBoadEntity>
    {
        public DashBoardManager()
        {

        }
        public DataTable GetSearchList(List<KeyValuePair<String, Object>> lst)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("spGetListofBids");
                sqlcmd.CommandType = CommandType.StoredProcedure;
                // Each key must be a parameter name of spGetListofBids. AddWithValue infers the
                // SQL type from each value's .NET type, and a null lst throws before any query
                // runs.
                foreach (KeyValuePair<String, Object> item in lst)
                {
                    sqlcmd.Parameters.AddWithValue(item.Key, item.Value);
                }
                SqlHelper _helper = new SqlHelper();
                dt = _helper.GetDataTable(sqlcmd);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return dt;
        }

        public DataTable GetRevisions(int BidId)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("spGetRevisions");
                sqlcmd.CommandType = CommandType.StoredProcedure;
                // Only the bid id is sent, so the returned table holds whatever spGetRevisions
                // yields for that single bid.
                sqlcmd.Parameters.AddWithValue("@Bidid", BidId);
                SqlHelper _helper = new SqlHelper();
                dt = _helper.GetDataTable(sqlcmd);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return dt;
        }
    }
}
