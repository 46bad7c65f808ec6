/*
 * Saves one decoded email record through a stored procedure, copying the entity's address, encoded
 * text and three retention values into parameters and running the command with SqlHelper.
 * Exceptions are logged and reported as false rather than thrown to the caller.
 */
using System;
using PMSLIB;
using PMSDAL;
using System.Data;
using System.Data.SqlClient;

namespace PMSBL.Manager {
    public class EmailDecodeManager {

        public bool SaveDecodedEmail(Entity.EmailDecode emailDecode) {
            // The result stays false when the input is null or any step throws, so true comes back
            // only when ExecuteQuery returned true.
            var flag = false;
            try {
                if (emailDecode != null) {
                    var sqlCommand = new SqlCommand("sp_SaveDecodedMail");
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.AddWithValue("@Email", emailDecode.Email);
                    sqlCommand.Parameters.AddWithValue("@EncodedMail", emailDecode.EncodedMail);
                    sqlCommand.Parameters.AddWithValue("@ThirtyDaysRetention", emailDecode.ThirtyDaysRetention);
                    sqlCommand.Parameters.AddWithValue("@sixtyDaysRetention", emailDecode.SixtyDaysRetention);
                    sqlCommand.Parameters.AddWithValue("@ninetyDaysRetention", emailDecode.NinetyDaysRetention);
                    var sqlHelper = new SqlHelper();
                    flag = sqlHelper.ExecuteQuery(sqlCommand);
                }
            }
            catch (Exception ex) {
                ExceptionLogger.Log(ex);
            }
            return flag;
        }
    }
}
