/*
 * Looks up a project id for a unique id through a stored procedure and returns it as an encrypted
 * query-string value built by EncryptedQueryString.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using PMSLIB;
using PMSDAL;


namespace PMSBL.Manager
{
    public class CintManager
    {
        public string GetProjetIdByUniqueId(string UniqueId)
        {
            string returnString = string.Empty;
            try
            {
              
                SqlParameter[] prm = { 
                                   new SqlParameter("@UniqueId",UniqueId),
                               };

                SqlCommand sqlCmd = new SqlCommand("API_GetProjectIdByUniqueId");
                sqlCmd.CommandType = CommandType.StoredProcedure;
                sqlCmd.Parameters.AddRange(prm);

                try
                {
                    SqlHelper _helper = new SqlHelper();
                    returnString = _helper.ExecuteScalar(sqlCmd);

                    // The raw id is prefixed before encryption, so an id of 42 becomes the text
                    // PID=42, which is then passed to Encrypt.
                    returnString = "PID=" + returnString;
                    returnString = EncryptedQueryString.Encrypt(returnString);
                    return returnString;
                }
                catch (Exception ex)
                {
                    // Errors in the lookup or encryption are logged against this class, and the
                    // method then returns whatever returnString held at that point, which is the
                    // empty string if ExecuteScalar itself threw.
                    ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnString;
        }
    }
}
