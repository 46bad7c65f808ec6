/*
 * Fetches client version details for a unique id as a DataSet, and reports the study type through
 * the @typeofstudy output parameter, which is copied into the ref argument.
 */
using System.Data;
using System.Data.SqlClient;
using PMSDAL;
namespace PMSBL.Manager
{
    public class ClientVersionManager : PMSBL.Entity.BaseEntity
    {
        public ClientVersionManager()
        {

        }
       
        public DataSet GetClientData(string UniqueId,ref int typeofstudy)
        {
            
            DataSet ds = new DataSet();
            SqlCommand sqlcmd = new SqlCommand("spBindClientVersionDetails");
            sqlcmd.CommandType = CommandType.StoredProcedure;
            sqlcmd.Parameters.AddWithValue("@UniqueId", UniqueId);
            SqlParameter paratype = new SqlParameter("@typeofstudy",SqlDbType.Int);
            paratype.Direction = ParameterDirection.Output;
            sqlcmd.Parameters.Add(paratype);
            SqlHelper _helper = new SqlHelper();
            ds = _helper.GetDataSet(sqlcmd);
            // Read after GetDataSet because output parameters are filled only once the command has
            // run. The incoming typeofstudy value is ignored and overwritten.
            typeofstudy = paratype.Value.ToIntSafe();
            return ds;

        }


    }
}
