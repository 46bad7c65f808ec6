/*
 * Loads complexity entries for a dropdown from dbo.spbindComplexityDropdown, mapping the rows with
 * the inherited ConvertToEntityList.
 */
using PMSDAL;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PMSBL.Manager
{
    public class ComplexityManager : BaseParentChildEntity<PMSBL.Entity.Complexity>
    {
        public ComplexityManager()
        {

        }
        public List<PMSBL.Entity.Complexity> LoadComplexitydropdown()
        {
            PMSBL.Entity.Complexity complexity = new Entity.Complexity();
            List<PMSBL.Entity.Complexity> _complexitydropdown = new List<PMSBL.Entity.Complexity>();
            DataTable dt = new DataTable();
            SqlCommand SqlCmd = new SqlCommand();
            SqlHelper _helper = new SqlHelper();
            SqlCmd.CommandType = CommandType.StoredProcedure;
            SqlCmd.CommandText = "dbo.spbindComplexityDropdown";
            dt = _helper.GetDataTable(SqlCmd);
            // A null or empty table leaves the empty list created above, so callers receive an
            // empty list rather than null.
            if (dt != null && dt.Rows.Count > 0)
            {
                _complexitydropdown = ConvertToEntityList<Entity.Complexity>(dt);

            }
            return _complexitydropdown;
        }

    }
}
