/*
 * Loads currency entries for a dropdown from dbo.spbindcurrencydropdownlist, converting the rows
 * with the inherited ConvertToEntityList.
 */
using PMSDAL;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace PMSBL.Manager
{
    public class CurrencyManager : BaseParentChildEntity<PMSBL.Entity.Currency>
    {
        public List<PMSBL.Entity.Currency> Loadcurrencydropdown()
        {
            List<PMSBL.Entity.Currency> _currencydropdown = new List<PMSBL.Entity.Currency>();
            DataTable dt = new DataTable();
            SqlHelper _helper = new SqlHelper();
            SqlCommand SqlCmd = new SqlCommand();
            SqlCmd.CommandType = CommandType.StoredProcedure;
            SqlCmd.CommandText = "dbo.spbindcurrencydropdownlist";
            dt = _helper.GetDataTable(SqlCmd);
            // Mapping is skipped for a null or empty table, so callers get the empty list instead
            // of null.
            if (dt != null && dt.Rows.Count > 0)
            
            {
                _currencydropdown = ConvertToEntityList<Entity.Currency>(dt);
            }
            return _currencydropdown;
        }
    }
}
