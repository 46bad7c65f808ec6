/*
 * Fetches audience lists through two stored procedures and maps the rows to Audience objects with
 * the inherited ConvertToEntityList; each method returns an empty list when the query yields no
 * rows.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PMSDAL;


namespace PMSBL.Manager
{
    public class AudienceManager : BaseParentChildEntity<PMSBL.Entity.Audience>
    {
        public List<PMSBL.Entity.Audience> FillddlnichefromDB()
        {
            List<PMSBL.Entity.Audience> auddetails = new List<PMSBL.Entity.Audience>();
            var objaud = new DataTable();
            SqlCommand comm = new SqlCommand();
            SqlHelper objx1 = new SqlHelper();
            comm.CommandType = CommandType.StoredProcedure;
            comm.CommandText = "dbo.spBindNichedropdownlist";
            objaud = objx1.GetDataTable(comm);
            if (objaud != null && objaud.Rows.Count > 0)
            {
                auddetails = ConvertToEntityList<PMSBL.Entity.Audience>(objaud);
            }
            return auddetails;
        }
        public List<PMSBL.Entity.Audience> GetAudience(int? aud = null)
        {
            List<PMSBL.Entity.Audience> eObj = new List<PMSBL.Entity.Audience>();
            DataTable dt = new DataTable();
            SqlCommand comm = new SqlCommand();
            SqlHelper objx1 = new SqlHelper();
            comm.CommandType = CommandType.StoredProcedure;
            comm.CommandText = "dbo.GetAudience";
            // The @aud1 parameter is added only when aud has a value, so GetAudience() with no
            // argument runs the procedure with no parameters at all, while GetAudience(5) passes
            // 5.
            if (aud.HasValue)
            {
                comm.Parameters.AddWithValue("@aud1", aud);
            }
            dt = objx1.GetDataTable(comm);
            // A null table or zero rows keeps eObj as the empty list created above.
            if (dt != null && dt.Rows.Count > 0)
            {
                eObj = ConvertToEntityList<PMSBL.Entity.Audience>(dt);
            }

            return eObj;
        }

    }
}
