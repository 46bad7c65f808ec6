/*
 * Fetches the roles-and-responsibilities table from sp_GetRollesanResponsibility through
 * PMSDAL.SqlHelper and hands it back unchanged. Unlike the other managers it has no base class,
 * and exceptions are rethrown to the caller.
 */
using System;
using System.Data;

using System.MyExtensionMethods;
using System.Transactions;
using System.Data.SqlClient;

namespace PMSBL.Manager
{
  public  class RoleAndResponsibilityManager
    {
      public DataTable GetRolesandResponsibility()
        {
            DataTable roletable = new DataTable();
            try
            {
                
                System.Data.SqlClient.SqlCommand queryCommand = new System.Data.SqlClient.SqlCommand("sp_GetRollesanResponsibility");
                queryCommand.CommandType = CommandType.StoredProcedure;
                PMSDAL.SqlHelper helper = new PMSDAL.SqlHelper();
                roletable = helper.GetDataTable(queryCommand);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return roletable;
                      
        }


    }
}
