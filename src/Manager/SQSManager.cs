/*
 * Reads SQS rows through the GETSQS stored procedure and sends a table of bounced-message
 * identifiers to dbo.BounceUpdate. Each method builds its own SqlHelper and SqlCommand, so calls
 * share no state.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using PMSDAL;
using PMSLIB;
using System.Data.SqlTypes;


namespace PMSBL.Manager
{
    public class SQSManager
    {
        public SQSManager() { }

        public List<PMSBL.Entity.SQS> GetSQS()
        {
            List<PMSBL.Entity.SQS> olstSQS = null;

            try
            {
                SqlHelper ObjDal = new SqlHelper();
                SqlCommand sqCommand = new SqlCommand("GETSQS");
                sqCommand.CommandType = CommandType.StoredProcedure;

                DataSet oDs = ObjDal.GetDataSet(sqCommand);

                // Only the first result table is read, and with no rows the method returns null
                // rather than an empty list, so callers must check for null.
                if (oDs.Tables[0] != null && oDs.Tables[0].Rows.Count > 0)
                {
                    olstSQS = oDs.Tables[0].ConvertToList<PMSBL.Entity.SQS>();
                }


            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown with its original stack, so callers
                // still see the failure.
                ExceptionLogger.Log(ex);
                throw;
            }


            return olstSQS;

        }

        public bool BounceEmailStatusUpdate(DataTable BounceMessageTable)
        {
            bool blnRetStatus = false;
            // A null or empty table skips the database call and returns false.
            if (BounceMessageTable != null)
                if (BounceMessageTable.Rows.Count > 0)
                {
                    blnRetStatus = false;
                    SqlHelper objDb = new SqlHelper();
                    SqlCommand objCmd = new SqlCommand("dbo.BounceUpdate");
                    objCmd.CommandType = CommandType.StoredProcedure;
                    objCmd.Parameters.Add(new SqlParameter("@MessageIdTable", BounceMessageTable));
                    blnRetStatus = objDb.ExecuteQuery(objCmd);
                }
            return blnRetStatus;
        }
    }
}
