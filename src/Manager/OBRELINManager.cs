/*
 * Collects static helpers that run stored procedures with key/value parameter lists and turn the
 * results into entities, lists, scalars, output values or DataTables. It also offers lookups over
 * integration configuration lists and a few integration-specific saves. Most generic helpers share
 * the single static SqlHelper declared below, while GetDataTableFromProcedure and the dedicated
 * save and lookup methods create their own. The helpers that build a SqlCommand themselves skip a
 * null parameter list. Two instance methods, SaveCompleteFeed and AddProject, take the procedure
 * name from the caller.
 */
namespace PMSBL.Manager
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Net.Mail;
    using System.Net.Mime;
    using System.Reflection;

    using System.Collections.Generic;
    using DataAccessLayer.Common;

    using PMSLIB;
    using PMSBL.Entity;
    using PMSBL.Entity.Common;
    using PMSDAL;
    using PMSBL.Common;

    public class OBRELINManager
    {
        #region Data Members
        /// <summary>
        /// This instance serves the static helpers that do not create their own SqlHelper; being
        /// static, it is shared by every caller of this class.
        /// </summary>
        static SqlHelper sqlHelper = new SqlHelper();
        #endregion

        #region Methods

        #region Database variable

        /// <summary>
        /// Gets entity object from procedure.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="procedureName"></param>
        /// <param name="paramList"></param>
        /// <returns></returns>
        public static T GetEntityFromProcedure<T>(string procedureName, List<KeyValuePair<string, string>> paramList) where T : new()
        {
            // The whole result set is converted, but only its first element is returned. An empty
            // result gives default(T), which is null for reference types.
            List<T> lst = sqlHelper.GetDataTable(procedureName, paramList).ConvertToList<T>();

            if (lst.Count > 0)
                return lst[0];
            return default(T);
        }

        /// <summary>
        /// Gets list object from procedure.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="procedureName"></param>
        /// <param name="paramList"></param>
        /// <returns></returns>
        public static List<T> GetListFromProcedure<T>(string procedureName, List<KeyValuePair<string, string>> paramList) where T : new()
        {
            List<T> lst = sqlHelper.GetDataTable(procedureName, paramList).ConvertToList<T>();
            return lst;
        }

        /// <summary>
        /// Function for executing SQL query
        /// </summary>
        /// <param name="procedureName">the query to execute</param>
        /// <param name="paramList">the parameters</param>
        /// <returns>A Boolean value wether success or not.</returns>
        public static bool ExecuteQuery(string procedureName, List<KeyValuePair<string, string>> paramList)
        {
            SqlCommand cmd = new SqlCommand(procedureName);
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            // A null list is allowed and sends the procedure with no parameters. Otherwise each
            // pair becomes an input SqlParameter holding its string value, added in list order.
            if (paramList != null)
            {
                foreach (KeyValuePair<string, string> paramValue in paramList)
                {
                    cmd.Parameters.Add(new SqlParameter(paramValue.Key, paramValue.Value));
                }
            }

            // The bool from SqlHelper.ExecuteQuery is passed straight back, so success means
            // whatever that helper reports.
            bool resultValue = sqlHelper.ExecuteQuery(cmd);
            return resultValue;
        }

        /// <summary>
        /// Function for executing SQL query
        /// </summary>
        /// <param name="procedureName">the query to execute</param>
        /// <param name="paramList">the parameters</param>
        /// <returns>A Integer value.</returns>
        public static int ExecuteQueryForIntegerOutput(string procedureName, List<KeyValuePair<string, int>> paramList)
        {
            SqlCommand cmd = new SqlCommand(procedureName);
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            if (paramList != null)
            {
                foreach (KeyValuePair<string, int> paramValue in paramList)
                {
                    // The values here are ints, so each parameter's type is inferred from an int
                    // rather than from a string as in the other helpers.
                    cmd.Parameters.Add(new SqlParameter(paramValue.Key, paramValue.Value));
                }
            }

            string resultValue = sqlHelper.ExecuteScalar(cmd);
            // Convert.ToInt32 turns the scalar string into the result: "7" gives 7, a null string
            // gives 0, and text that is not an integer throws FormatException.
            return Convert.ToInt32(resultValue);
        }

        /// <summary>
        /// Function for executing SQL query
        /// </summary>
        /// <param name="procedureName">the query to execute</param>
        /// <param name="paramList">the parameters</param>
        /// <returns>A string value.</returns>
        public static string ExecuteScalar(string procedureName, List<KeyValuePair<string, string>> paramList)
        {
            SqlCommand cmd = new SqlCommand(procedureName);
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            if (paramList != null)
            {
                foreach (KeyValuePair<string, string> paramValue in paramList)
                {
                    cmd.Parameters.Add(new SqlParameter(paramValue.Key, paramValue.Value));
                }
            }

            // Parameters are handled as in ExecuteQuery, but the procedure's scalar is returned as
            // the string SqlHelper.ExecuteScalar produces.
            string resultValue = sqlHelper.ExecuteScalar(cmd);
            return resultValue;
        }

        /// <summary>
        /// Function for executing SQL query
        /// </summary>
        /// <param name="procedureName">the query to execute</param>
        /// <param name="paramList">the parameters</param>
        /// <param name="outputParam">the output parameter</param>
        /// <returns>A string output as per query</returns>
        public static string GetOutputValueFromProcedure(string procedureName, List<KeyValuePair<string, string>> paramList, string outputParam)
        {
            SqlCommand cmd = new SqlCommand(procedureName);
            if (paramList != null)
            {
                foreach (KeyValuePair<string, string> paramValue in paramList)
                {
                    cmd.Parameters.Add(new SqlParameter(paramValue.Key, paramValue.Value));
                }
            }

            // The output parameter starts as null with InputOutput direction and is declared as
            // a string of maximum size, so a string output comes back whole.
            SqlParameter sqlParam = new SqlParameter(outputParam, null);
            sqlParam.SqlDbType = SqlDbType.NVarChar;
            sqlParam.Size = -1;
            sqlParam.Direction = ParameterDirection.InputOutput;
            cmd.Parameters.Add(sqlParam);

            // Setting the command type after adding parameters is fine, because only its value at
            // execution time matters.
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            bool resultValue = sqlHelper.ExecuteQuery(cmd);
            // The value the procedure writes back into the InputOutput parameter is read after
            // execution and converted with ToStringSafe. The bool from ExecuteQuery plays no part
            // in the returned string.
            return sqlParam.Value.ToStringSafe();
        }

        /// <summary>
        /// Function for executing SQL query
        /// </summary>
        /// <param name="procedureName">the query to execute</param>
        /// <param name="paramList">the parameters</param>
        /// <returns>A DataTable containing query result.</returns>
        public static DataTable GetDataTableFromProcedure(string procedureName, List<KeyValuePair<string, string>> paramList)
        {
            DataTable dt = new DataTable();

            SqlCommand cmd = new SqlCommand(procedureName);
            cmd.CommandType = System.Data.CommandType.StoredProcedure;

            // This local SqlHelper hides the static field of the same name, so this method, alone
            // among the generic helpers, runs on a fresh instance.
            SqlHelper sqlHelper = new SqlHelper();

            if (paramList != null)
            {
                foreach (KeyValuePair<string, string> paramValue in paramList)
                {
                    cmd.Parameters.Add(new SqlParameter(paramValue.Key, paramValue.Value));
                }
            }

            dt = sqlHelper.GetDataTable(cmd);
            return dt;
        }

        /// <summary>
        /// Function to get value from key
        /// </summary>
        /// <param name="fromList">the Integration_Configuration list</param>
        /// <param name="Key">the Integration_Configuration key</param>
        /// <returns>A string value of key</returns>
        public static string GetValueFromKey(List<Integration_Configuration> fromList, string Key)
        {
            // Keys match ignoring case and surrounding whitespace; for example, Key " PortalURL "
            // finds an entry named "portalurl". The first match wins, and a miss returns
            // String.Empty.
            Integration_Configuration res = fromList.FirstOrDefault(c => c.KeyName.ToLower().Trim() == Key.ToLower().Trim());
            return res != null ? res.KeyValue : String.Empty;
        }

        /// <summary>
        /// Function to get value from key
        /// </summary>
        /// <param name="fromList">the Integration_MarketConfiguration list</param>
        /// <param name="Key">the Integration_MarketConfiguration key</param>
        /// <returns>A string value of key</returns>
        public static string GetValueFromKey_MarketConfig(List<Integration_MarketConfiguration> fromList, string Key)
        {
            // Matching works as in GetValueFromKey but over market configuration entries, so an
            // absent key also yields String.Empty rather than null.
            Integration_MarketConfiguration res = fromList.FirstOrDefault(c => c.KeyName.ToLower().Trim() == Key.ToLower().Trim());
            return res != null ? res.KeyValue : String.Empty;
        }

        /// <summary>
        /// To Save Integration Input info
        /// </summary>
        /// <param name="InputZipFileName"></param>
        /// <param name="ExtractFilePath"></param>
        /// <returns></returns>
        public static bool SaveIntegrationInputInfo(string InputZipFileName, string ExtractFilePath)
        {
            bool res = false;
            // @IsProceed and @IsDiscarded are declared with a BigInt type only; no value or
            // direction is set on them here.
            SqlParameter[] paramArray = new SqlParameter[]
            {
                new SqlParameter("@InputZipFileName", InputZipFileName),
                new SqlParameter("@ExtractFilePath",  ExtractFilePath),
                new SqlParameter("@IsProceed", System.Data.SqlDbType.BigInt),
                new SqlParameter("@IsDiscarded", System.Data.SqlDbType.BigInt),
            };
            SqlCommand cmd = new SqlCommand("dbo.API_SaveIntegrationInputInfo");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);
            SqlHelper sqlHelper = new SqlHelper();
            res = sqlHelper.ExecuteQuery(cmd);

            return res;
        }

        public static List<Integration_Apilist> FetchIntegration_APIListDB(int surveyID)
        {
            List<KeyValuePair<string, string>> paramList = new List<KeyValuePair<string, string>>();
            // The surveyID argument is sent under the parameter name @SampleID as a string; for
            // example, 12 becomes "12".
            paramList.Add(new KeyValuePair<string, string>("@SampleID", Convert.ToString(surveyID)));

            List<Integration_Apilist> APIListlst = new List<Integration_Apilist>();
            // The call goes through GetListFromProcedure, so it runs on the shared static
            // SqlHelper, and the empty list created above is replaced by its result.
            APIListlst = PMSBL.Manager.OBRELINManager.GetListFromProcedure<Integration_Apilist>("dbo.API_ApilistGet", paramList);

            return APIListlst;
        }

        public static string GetPanelStationUrl()
        {
            // Three setting names are passed as one comma-separated Key to
            // SettingsMultipleValueGet, but only the Value of the first returned entry is used. A
            // null or empty result gives string.Empty.
            string Key = "InternalSurveyUrl,PushNotificationMessage,PortalURL";
            List<Settings> lstSettings = new List<Settings>();
            SettingsManager manager = new SettingsManager();
            Settings settings = new Settings();
            settings.Key = Key;
            lstSettings = manager.SettingsMultipleValueGet(settings);
            return lstSettings != null && lstSettings.Count > 0 ? lstSettings[0].Value : string.Empty;
        }

        public void SaveCompleteFeed(string ClientID, System.Data.DataTable dtFeed, string panelistCRUDOperationType, string stpName)
        {
            // Passing a DataTable as a SqlParameter value makes ADO.NET infer a structured,
            // table-valued parameter. The columns of dtFeed must therefore line up with the table
            // type that the procedure named in stpName declares for
            // @Integration_BAPartnerApiDataMap_UsType.
            SqlParameter[] paramArray = new SqlParameter[]
                {
                    new SqlParameter("@ClientID",ClientID),
                    new SqlParameter("@UpdateOperationType",panelistCRUDOperationType),
                    new SqlParameter ("@Integration_BAPartnerApiDataMap_UsType", dtFeed)
                };
            SqlCommand cmd = new SqlCommand(stpName);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);
            SqlHelper sqlHelper = new SqlHelper();
            bool success = sqlHelper.ExecuteQuery(cmd);
        }

        public void AddProject(Project project, string stpName)
        {
            ProjectManager pm = new ProjectManager();
            pm.AppendGetSetAfterProcName = true;
            // The project is saved twice through the caller's procedure. The first save uses
            // StepID 1 and writes its returned ID back onto the project; the second uses StepID 3
            // and carries that ID. The same two fields are excluded both times.
            project.StepID = 1;
            project.ID = pm.API_Save(project, stpName, new string[] { "CompletesPercentage", "ProjectNameWithID" }).ID;
            project.StepID = 3;
            // Reassigning project only rebinds the local variable. The caller's object keeps
            // StepID 3 and the ID from the first save, not the object this second save returns.
            project = pm.API_Save(project, stpName, new string[] { "CompletesPercentage", "ProjectNameWithID" }); // Save Info into database
        }

        public static string GetProjetIdByUniqueId(string UniqueId)
        {
            string surveyID = string.Empty;
            try
            {
                SqlParameter[] paramArray = new SqlParameter[]
                {
                    new SqlParameter("@UniqueId",UniqueId)
                };
                SqlCommand cmd = new SqlCommand("API_GetProjectIdByUniqueId");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(paramArray);
                try
                {
                    SqlHelper sqlHelper = new SqlHelper();
                    surveyID = sqlHelper.ExecuteScalar(cmd);
                    // A scalar such as "42" becomes "PID=42" before EncryptedQueryString.Encrypt
                    // turns it into the returned string.
                    surveyID = "PID=" + surveyID;
                    surveyID = EncryptedQueryString.Encrypt(surveyID);
                }
                catch (Exception ex)
                {
                    // A failure here is logged and swallowed, so the method returns whatever
                    // surveyID held at that point. That is empty if the query failed, or the
                    // unencrypted "PID=" value if encryption failed.
                    ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
                }
            }
            catch (Exception ex)
            {
                // Only failures outside the inner try, such as building the parameters or the
                // command, reach this rethrow to the caller.
                throw ex;
            }
            return surveyID;
        }
        #endregion
        #endregion
    }
}
