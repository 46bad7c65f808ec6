/*
 * Loads every terms-and-conditions record by running dbo.spgettermsandconditions through SqlHelper
 * and mapping the rows with the inherited ConvertToEntityList. A null or empty result gives an
 * empty list.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PMSDAL;
using PMSBL.Entity;
using PMSBL;

namespace PMSBL.Manager
{
    public class TermsandConditionsManager : BaseParentChildEntity<TermsandConditions>
    {
        public List<TermsandConditions> LoadTermsandConditions()
        {
            TermsandConditions t = new TermsandConditions();
            List<TermsandConditions> l = new List<TermsandConditions>();
            DataTable objSet = new DataTable();
            SqlCommand cmd = new SqlCommand();
            SqlHelper SqlHelperobj = new SqlHelper();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.spgettermsandconditions";
            objSet = SqlHelperobj.GetDataTable(cmd);
            // There is no try/catch, so database errors reach the caller.
            if (objSet != null && objSet.Rows.Count > 0)
            {
                l = ConvertToEntityList<TermsandConditions>(objSet);
            }
            return l;
        }
    }

}
