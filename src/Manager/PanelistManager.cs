/*
 * Wraps the database work for panelists: login checks, activation, unsubscribing, email and mobile
 * checks, survey lists, archive jobs and lookups for the mobile and web API clients. Most methods
 * build a parameter list or a SqlCommand for one stored procedure, give it to a new SqlHelper, and
 * turn the DataTable, DataSet, scalar or output parameters that come back into a Panelist, a bool,
 * an int, a string or the raw table. The inherited Get and Save from BaseParentChildEntity do the
 * generic reads and writes. Several methods set instance flags such as AppendGetSetAfterProcName,
 * ExcludedFieldsForSave and ExcludedAllOneToManyFieldsForGet before calling them, and nothing in
 * this class resets those flags, so a value set by one call is still set for later calls on the
 * same manager. Many methods log exceptions through ExceptionLogger and return a default value,
 * while some Web API methods and the plain pass-through methods let errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PMSBL.Common;
using PMSBL.Entity;
using PMSDAL;
using PMSLIB;
using System.MyExtensionMethods;
using PSWebService = PMSBL.Entity.PSWebService;

namespace PMSBL.Manager
{
    /// <summary>
    /// Manager for Panelist entities. Deriving from BaseParentChildEntity&lt;Panelist&gt; lets the
    /// inherited Get and Save handle the panelist row together with the child table registered in
    /// the constructor.
    /// </summary>
    public class PanelistManager : BaseParentChildEntity<Panelist>
    {
        #region Constructor

        /// <summary>
        /// Constructor for the Panelist manager
        /// </summary>
        public PanelistManager()
        {
            // IsActive is listed for both saves and gets, so the inherited Save and Get skip that
            // field unless a caller replaces these arrays later on this instance.
            ExcludedFieldsForSave = new string[] { "IsActive" };
            ExcludedFieldsForGet = new string[] { "IsActive" };
            List<ChildEntityInfo> childInfoList = new List<ChildEntityInfo>();
            // Registers PanelistProfilingData as the only child table. The parent's ID column is
            // matched to the child's PanelistId column, and the rows load into the
            // PanelistProfilingData property. The child side gives a database column but no entity
            // field name.
            childInfoList.Add(new ChildEntityInfo() { ParentProperty = new FieldMapping() { EntityFieldName = "PanelistProfilingData", DatabaseFieldName = "ID" }, ChildProperty = new FieldMapping() { EntityFieldName = null, DatabaseFieldName = "PanelistId" }, TableName = "PanelistProfilingData" });
            // Assigned after the list is filled, so the base sees the finished list of child
            // tables.
            ChildEntityInfoList = childInfoList;

        }
        #endregion

        #region Public Method

        /// <summary>
        /// Get the Panelist by email and password
        /// </summary>
        /// <returns>Return list of Panelist</returns>
        public List<Panelist> PanelistGetByIdPassword(string email, string pwd)
        {
            // The filter is a list of name/value pairs handed to the inherited Get. Unlike the
            // SqlHelper parameter lists further down, these names carry no @ prefix.
            List<KeyValuePair<string, object>> filter = new List<KeyValuePair<string, object>>();

            filter.Add(new KeyValuePair<string, object>("Email", email));
            filter.Add(new KeyValuePair<string, object>("Password", pwd));
            // Set before Get so the flag is in effect when Get runs. It is not cleared afterwards.
            AppendGetSetAfterProcName = true;
            List<Panelist> list = Get(filter);
            return list;
        }

        /// <summary>
        /// Sends the new password and the panelist Id, both as strings, to
        /// dbo.PanelisChangePassword and returns whatever table that procedure produces. There is
        /// no try/catch, so a database error reaches the caller.
        /// </summary>
        public DataTable ChangePassword(string Password, string Id)
        {
            DataTable dt;

            List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
            parameter.Add(new KeyValuePair<string, string>("@Password", Password));
            parameter.Add(new KeyValuePair<string, string>("@Id", Id));
            SqlHelper objSql = new SqlHelper();
            dt = objSql.GetDataTable("dbo.PanelisChangePassword", parameter);
            return dt;
        }

        /// <summary>
        /// Save the Panelist
        /// </summary>
        /// <returns>Return bool for success or failure</returns>
        public bool SavePanelist(Panelist panelist)
        {
            // Resets ExcludedFieldsForSave on the instance to only IsActive before saving. This
            // overrides any array a caller set earlier, and the reset stays in place for later
            // saves on this manager.
            AppendGetSetAfterProcName = true;
            ExcludedFieldsForSave = new string[] { "IsActive" };
            AppendGetSetAfterProcName = true;
            Panelist user = Save(panelist, ExcludedFieldsForSave);
            // Success means Save handed back an entity with a nonzero ID. A null result and an ID
            // of 0 both count as failure. For example, a panelist that comes back with ID 42
            // yields true.
            if (user != null)
            {
                if (user.ID != 0)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Save the Panelist
        /// </summary>
        /// <returns>Return bool for success or failure</returns>
        public bool SavePanelist(Panelist panelist, string[] ExcludedFieldsForSave)
        {
            // The parameter has the same name as the instance property and hides it. The caller's
            // list is used for this one Save and is not stored on the instance.
            AppendGetSetAfterProcName = true;
            Panelist user = Save(panelist, ExcludedFieldsForSave);
            if (user != null)
            {
                // Same success rule as the other overload: the result must be non-null and its ID
                // must not be 0.
                if (user.ID != 0)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Get Panelist
        /// </summary>
        /// <returns>Return list of Panelist</returns>
        public List<Panelist> PanelistGet()
        {
            // Calls Get with no filter and returns its list unchanged.
            AppendGetSetAfterProcName = true;
            List<Panelist> list = Get();
            return list;
        }


        /// <summary>
        /// Get Panelist
        /// </summary>
        /// <returns>Return list of Panelist</returns>
        public List<Panelist> PanelistGet(List<KeyValuePair<string, object>> list)
        {
            // The caller builds the filter as name/value pairs, in the same shape
            // PanelistGetByIdPassword uses.
            AppendGetSetAfterProcName = true;
            List<Panelist> _temppanelist = Get(list);
            return _temppanelist;
        }
        /// <summary>
        /// Get Panelist
        /// </summary>
        /// <returns>Return list of Panelist</returns>
        public List<Panelist> PanelistGet(List<KeyValuePair<string, object>> list, bool isExcludeChild)
        {
            // isExcludeChild is written to the instance. Passing true here leaves child loading
            // switched off for any later Get on this manager until something sets the flag back.
            ExcludedAllOneToManyFieldsForGet = isExcludeChild;
            AppendGetSetAfterProcName = true;
            List<Panelist> _temppanelist = Get(list);
            return _temppanelist;
        }

        /// <summary>
        /// this instance method insert or update a Panelist and its related child.
        /// </summary>
        /// <returns>Return the saved Panelist</returns>
        public Panelist PanelistSave(Panelist Obj)
        {
            // Returns the entity the inherited Save hands back, not a bool, so a caller can read
            // the stored ID or the loaded children. Unlike SavePanelist, no exclusion list is
            // passed explicitly.
            AppendGetSetAfterProcName = true;
            Panelist temppanelist = Save(Obj);
            return temppanelist;
        }

        /// <summary>
        /// Used to Validate the Login(Email/Username and Password) of Panelist 
        /// </summary>
        /// <param name="email">Email/Username of the Panelist</param>
        /// <param name="pwd">Password of the Panelist</param>
        /// <param name="panelistSessionObj">PanelistSession object which contains all the required data</param>
        /// <returns>Panelist entity</returns>
        public Panelist PanelistValidate(string email, string pwd, PanelistSession panelistSessionObj)
        {
            // Login by email and password runs through dbo.PANELISTVERIFY via
            // SqlHelper.GetDataTable, not through the inherited Get. The two flags set below stay
            // set on the instance afterwards.
            Panelist objPanelist = null;

            AppendGetSetAfterProcName = true;
            ExcludedAllOneToManyFieldsForGet = true;
            List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@EMAIL", email));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@PASSWORD", pwd));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@SESSIONID", panelistSessionObj.PSessionId));

            // A device id wins: when DeviceId is non-null it is sent as @DeviceId and @IP is left
            // out entirely. Only a null DeviceId sends @IP. An empty DeviceId string still counts
            // as set.
            if (panelistSessionObj.DeviceId != null)
            {
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@DeviceId", panelistSessionObj.DeviceId));
            }
            else
            {
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@IP", panelistSessionObj.IP));
            }

            SqlHelper objSql = new SqlHelper();
            // Every value goes in as a string because the parameter list is typed
            // KeyValuePair<string, string>.
            DataTable dt = objSql.GetDataTable("dbo.PANELISTVERIFY", parameter);
            // The procedure reports a refusal by returning a table that has an ErrorMessage
            // column. The method then returns a new Panelist carrying only that message, taken
            // from the first row. Callers must check ErrorMessage before relying on ID or other
            // fields.
            if (dt.Columns["ErrorMessage"] != null)
            {
                objPanelist = new Panelist();
                objPanelist.ErrorMessage = dt.Rows[0]["ErrorMessage"].ToString();
                return objPanelist;
            }
            // This leaves three outcomes: a Panelist carrying only ErrorMessage, a Panelist mapped
            // from the first row (later rows are ignored), or null when the table has no rows.
            if (dt != null && dt.Rows.Count > 0)
                objPanelist = ConvertToEntity<Panelist>(dt.Rows[0]);
            return objPanelist;
        }

        /// <summary>
        /// Same flow as the email/password PanelistValidate, including the DeviceId-or-IP choice
        /// and the ErrorMessage check. The only difference is that the query runs through
        /// SqlHelper.GetDataTablerussia instead of GetDataTable.
        /// </summary>
        public Panelist PanelistValidateRussia(string email, string pwd, PanelistSession panelistSessionObj)
        {
            Panelist objPanelist = null;

            AppendGetSetAfterProcName = true;
            ExcludedAllOneToManyFieldsForGet = true;
            List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@EMAIL", email));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@PASSWORD", pwd));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@SESSIONID", panelistSessionObj.PSessionId));

            if (panelistSessionObj.DeviceId != null)
            {
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@DeviceId", panelistSessionObj.DeviceId));
            }
            else
            {
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@IP", panelistSessionObj.IP));
            }

            SqlHelper objSql = new SqlHelper();
            // Same procedure name as the other login methods, sent through the helper's
            // GetDataTablerussia method.
            DataTable dt = objSql.GetDataTablerussia("dbo.PANELISTVERIFY", parameter);
            if (dt.Columns["ErrorMessage"] != null)
            {
                objPanelist = new Panelist();
                objPanelist.ErrorMessage = dt.Rows[0]["ErrorMessage"].ToString();
                return objPanelist;
            }
            // A mapped Panelist for a row, or null for an empty table, exactly as in
            // PanelistValidate.
            if (dt != null && dt.Rows.Count > 0)
                objPanelist = ConvertToEntity<Panelist>(dt.Rows[0]);
            return objPanelist;
        }

        /// <summary>
        /// Used to Validate the Login(Social Plugin User UD) of Panelist 
        /// </summary>
        /// <param name="panelistSessionObj">PanelistSession object which contains all the data send from PanelistSession object</param>
        /// <param name="TwitterUserID">Twitter Userid</param>
        /// <param name="FacebookUserID">Facebook Userid</param>
        /// <returns>Panelist entity</returns>
        public Panelist PanelistValidate(PanelistSession panelistSessionObj, string TwitterUserID = null, string FacebookUserID = null, string email = null, string pwd = null)
        {
            // Variant for social logins. Email, password, @TwitterId and @FacebookId are all added
            // as named parameters even when their argument is null, so the procedure gets every
            // identity value and the matching is done on the database side.
            Panelist objPanelist = null;

            AppendGetSetAfterProcName = true;
            ExcludedAllOneToManyFieldsForGet = true;
            List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@EMAIL", email));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@PASSWORD", pwd));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@SESSIONID", panelistSessionObj.PSessionId));
            // Both social ids default to null. A caller with only a Facebook id can pass it by
            // name and leave TwitterUserID unset.
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@TwitterId", TwitterUserID));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@FacebookId", FacebookUserID));


            // Same DeviceId-or-IP rule as the other login methods: @IP is sent only when DeviceId
            // is null.
            if (panelistSessionObj.DeviceId != null)
            {
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@DeviceId", panelistSessionObj.DeviceId));
            }
            else
            {
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@IP", panelistSessionObj.IP));
            }
            SqlHelper objSql = new SqlHelper();


            DataTable dt = objSql.GetDataTable("dbo.PANELISTVERIFY", parameter);
            // Same ErrorMessage convention, so a refused social login still comes back as a
            // non-null Panelist with only ErrorMessage filled.
            if (dt.Columns["ErrorMessage"] != null)
            {
                objPanelist = new Panelist();
                objPanelist.ErrorMessage = dt.Rows[0]["ErrorMessage"].ToString();
                return objPanelist;
            }
            if (dt != null && dt.Rows.Count > 0)
                objPanelist = ConvertToEntity<Panelist>(dt.Rows[0]);
            return objPanelist;
        }

        /// <summary>
        /// Social-login counterpart of the other PanelistValidateRussia. It sends the same five
        /// identity values and the same device-or-IP value, and reads the result through
        /// GetDataTablerussia.
        /// </summary>
        public Panelist PanelistValidateRussia(PanelistSession panelistSessionObj, string TwitterUserID = null, string FacebookUserID = null, string email = null, string pwd = null)
        {
            Panelist objPanelist = null;

            AppendGetSetAfterProcName = true;
            ExcludedAllOneToManyFieldsForGet = true;
            List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@EMAIL", email));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@PASSWORD", pwd));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@SESSIONID", panelistSessionObj.PSessionId));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@TwitterId", TwitterUserID));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@FacebookId", FacebookUserID));


            if (panelistSessionObj.DeviceId != null)
            {
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@DeviceId", panelistSessionObj.DeviceId));
            }
            else
            {
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@IP", panelistSessionObj.IP));
            }
            SqlHelper objSql = new SqlHelper();


            // Only this call differs from the social PanelistValidate overload; the result is
            // handled the same way.
            DataTable dt = objSql.GetDataTablerussia("dbo.PANELISTVERIFY", parameter);
            if (dt.Columns["ErrorMessage"] != null)
            {
                objPanelist = new Panelist();
                objPanelist.ErrorMessage = dt.Rows[0]["ErrorMessage"].ToString();
                return objPanelist;
            }
            if (dt != null && dt.Rows.Count > 0)
                objPanelist = ConvertToEntity<Panelist>(dt.Rows[0]);
            return objPanelist;
        }
        /// <summary>
        /// Used to Validate the Login(Email/Username and Password) and Social Plugin User UD) of Panelist 
        /// </summary>
        /// <param name="email">Email/Username of the Panelist</param>
        /// <param name="pwd">Password of the Panelist</param>
        /// <param name="panelistSessionObj">PanelistSession object which contains all the data send from PanelistSession object</param>
        /// <param name="TwitterUserID">Twitter Userid</param>
        /// <param name="FacebookUserID">Facebook Userid</param>
        /// <returns>Panelist entity</returns>
        public Panelist PanelistValidate(string email, string pwd, PanelistSession panelistSessionObj, string TwitterUserID = null, string FacebookUserID = null)
        {
            // A call written with just email, password and session binds to the three-parameter
            // PanelistValidate, because C# prefers the overload that needs no omitted optional
            // arguments. This overload is chosen only when a fourth or fifth argument is written
            // out, and then @TwitterId and @FacebookId are sent as well.
            Panelist objPanelist = null;

            AppendGetSetAfterProcName = true;
            ExcludedAllOneToManyFieldsForGet = true;
            List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@EMAIL", email));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@PASSWORD", pwd));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@SESSIONID", panelistSessionObj.PSessionId));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@TwitterId", TwitterUserID));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@FacebookId", FacebookUserID));

            // Device id takes priority over IP here too.
            if (panelistSessionObj.DeviceId != null)
            {
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@DeviceId", panelistSessionObj.DeviceId));
            }
            else
            {
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@IP", panelistSessionObj.IP));
            }

            SqlHelper objSql = new SqlHelper();


            DataTable dt = objSql.GetDataTable("dbo.PANELISTVERIFY", parameter);
            // Refusals come back as a message-only Panelist, and an empty table gives null.
            if (dt.Columns["ErrorMessage"] != null)
            {
                objPanelist = new Panelist();
                objPanelist.ErrorMessage = dt.Rows[0]["ErrorMessage"].ToString();
                return objPanelist;
            }
            if (dt != null && dt.Rows.Count > 0)
                objPanelist = ConvertToEntity<Panelist>(dt.Rows[0]);
            return objPanelist;
        }

        /// <summary>
        /// Used to Validate the Login(Email/Username and Password) of Panelist 
        /// </summary>
        /// <param name="email">Email/Username of the Panelist</param>
        /// <param name="pwd">Password of the Panelist</param>
        /// <param name="panelistSessionObj">PanelistSession object which contains all the required data</param>
        /// <returns>Panelist entity</returns>
        public Panelist PanelistValidateforMobileandDeskTopAPP(string email, string pwd, PanelistSession panelistSessionObj,
            int AppDeviceTypeID, string AppDeviceID)
        {
            // Same PANELISTVERIFY call as the basic email/password login, plus the app device type
            // and app device id.
            Panelist objPanelist = null;

            AppendGetSetAfterProcName = true;
            ExcludedAllOneToManyFieldsForGet = true;
            List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@EMAIL", email));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@PASSWORD", pwd));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@SESSIONID", panelistSessionObj.PSessionId));

            // The session's DeviceId still decides between @DeviceId and @IP, separately from the
            // AppDeviceID argument, which is always added below.
            if (panelistSessionObj.DeviceId != null)
            {
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@DeviceId", panelistSessionObj.DeviceId));
            }
            else
            {
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@IP", panelistSessionObj.IP));
            }

            // The int device type is converted to text with ToStringSafe because this parameter
            // list holds only strings.
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@AppDeviceTypeID", AppDeviceTypeID.ToStringSafe()));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@AppDeviceID", AppDeviceID));

            SqlHelper objSql = new SqlHelper();

            DataTable dt = objSql.GetDataTable("dbo.PANELISTVERIFY", parameter);
            // Same result handling as the other logins: an ErrorMessage column gives a
            // message-only Panelist, the first row is mapped otherwise, and an empty table gives
            // null.
            if (dt.Columns["ErrorMessage"] != null)
            {
                objPanelist = new Panelist();
                objPanelist.ErrorMessage = dt.Rows[0]["ErrorMessage"].ToString();
                return objPanelist;
            }
            if (dt != null && dt.Rows.Count > 0)
                objPanelist = ConvertToEntity<Panelist>(dt.Rows[0]);
            return objPanelist;
        }

        /// <summary>
        /// Used to Validate the Login(Username and Password) of Panelist for XML String
        /// </summary>
        /// <param name="Username">Email/Username of the Panelist</param>
        /// <param name="Password">Password of the Panelist</param>
        /// <returns>DataTable with the validation result</returns>
        public DataTable PanelistValidateXmlString(string Username, string Password, string DeviceId)
        {
            // Returns the raw verification table instead of a Panelist, so the caller has to look
            // for the ErrorMessage column itself. No session is involved: @SESSIONID is sent as an
            // empty string, and the DeviceId argument goes into the @IP slot, not @DeviceId.
            DataTable objPanelist;

            List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@EMAIL", Username));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@PASSWORD", Password));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@SESSIONID", string.Empty));
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@IP", DeviceId));

            SqlHelper objSql = new SqlHelper();
            // No try/catch, so database errors reach the caller.
            objPanelist = objSql.GetDataTable("dbo.PANELISTVERIFY", parameter);
            return objPanelist;
        }

        /// <summary>
        /// Passes both status values through to dbo.ProjectStatusCountOnList. On any exception the
        /// error is logged and the new empty DataTable is returned, so a caller sees zero rows
        /// rather than an exception.
        /// </summary>
        public DataTable ProjectStatusCountOnProjectList(string ProjectStatusLive,string ProjectStatusCompleted)
        {
            DataTable dt = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@ProjectStatusLive", ProjectStatusLive));
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@ProjectStatusCompleted", ProjectStatusCompleted));
                SqlHelper obdSql = new SqlHelper();
                dt = obdSql.GetDataTable("dbo.ProjectStatusCountOnList", parameter);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex); 
            }

            return dt;
        
        }
        #region OptIn functions

        /// <summary>
        /// Used to Activate the Panelist
        /// </summary>
        /// <param name="PanelistCampaignID">Chosen CampaignID for the Survey</param>
        /// <returns>Panelist entity</returns>
        public List<KeyValuePair<Panelist, PanelistIncentive>> PanelistActivate(string PanelistCampaignID, string mode, string IsDOI)
        {

            // Reads a result of two tables: table 0 becomes the Panelist and table 1 the
            // PanelistIncentive. Either half stays null when its table is missing or empty. When
            // no exception occurs, the returned list holds exactly one pair.
            Panelist objPanelist = null;
            PanelistIncentive objPanelistIncentive = null;
            List<KeyValuePair<Panelist, PanelistIncentive>> objResList = new List<KeyValuePair<Panelist, PanelistIncentive>>();

            // This builds a SqlCommand directly instead of a string parameter list, so values keep
            // the types AddWithValue infers from them.
            SqlCommand cmd = new SqlCommand("dbo.PANELISTACTIVATION");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@PanelistCampaignID", PanelistCampaignID.ToStringSafe());
            if(mode.ToStringSafe()!=null)
            cmd.Parameters.AddWithValue("@Mode", mode.ToStringSafe());
            if (mode.ToStringSafe() != null)
                cmd.Parameters.AddWithValue("@IsDOI", IsDOI);

            SqlHelper objSql = new SqlHelper();
            // The command has no connection of its own here; it goes to SqlHelper as it is.
            DataSet ds = objSql.GetDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                objPanelist = ConvertToEntity<Panelist>(ds.Tables[0].Rows[0]);
            // Tables.Count > 1 is checked before Tables[1] is touched, so a single-table result
            // leaves the incentive null instead of throwing.
            if (ds != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                objPanelistIncentive = ConvertToEntity<PanelistIncentive>(ds.Tables[1].Rows[0]);
            // The pair is added even when both halves are null, so the caller must check each half
            // rather than the list length.
            objResList.Add(new KeyValuePair<Panelist, PanelistIncentive>(objPanelist, objPanelistIncentive));
            return objResList;
        }


        #endregion


        #region Quality Follow Up
        /// <summary>
        /// Check Quality Follow Up
        /// </summary>
        /// <param name="PanelistCampaignID"></param>
        /// <returns></returns>
        public List<KeyValuePair<Panelist, Point>> CheckQualityFollowup(int PanelistCampaignID)
        {
            // Uses the same two-table shape as PanelistActivate: table 0 maps to Panelist and
            // table 1 to Point. If the call throws, the error is logged and the still-empty list
            // is returned, so a caller gets zero pairs on failure and one pair, possibly with null
            // halves, on success.
            DataSet ds = new DataSet();
            List<string> lst = new List<string>();
            List<KeyValuePair<Panelist, Point>> finalresult = new List<KeyValuePair<Panelist, Point>>(); ;
            SqlParameter[] param = new SqlParameter[] 
                                                    {      
                                                     new SqlParameter("@PanelistCampaignID", PanelistCampaignID)

                                                       };

            // The int campaign id is bound as a typed SqlParameter, not as a string.
            SqlCommand cmd = new SqlCommand("dbo.CheckQualityFollowup");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(param);
            Panelist objPanelist = null;
            Point objPoint = null;
            try
            {
                SqlHelper objSql = new SqlHelper();
                ds = objSql.GetDataSet(cmd);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    objPanelist = ConvertToEntity<Panelist>(ds.Tables[0].Rows[0]);
                if (ds != null && ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0)
                    objPoint = ConvertToEntity<Point>(ds.Tables[1].Rows[0]);
                finalresult.Add(new KeyValuePair<Panelist, Point>(objPanelist, objPoint));
                return finalresult;
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }

            return finalresult;
        }
        /// <summary>
        /// Unsubscribe a Panelist
        /// </summary>
        /// <param name="panelist"></param>
        /// <returns>Returns the panelist id.</returns>
        public int PanelistUnsubscribeSave(Panelist panelist)
        {
            // Sends the panelist's ID and ReasonForUnsubscription and converts the scalar result
            // with Convert.ToInt32. A null string converts to 0, and text that is not a number
            // throws. That exception, like a database error, is logged and 0 is returned.
            int Result = 0;
            SqlParameter[] param = new SqlParameter[]
                                                    {      
                                                     new SqlParameter("@ID", panelist.ID),
                                                     new SqlParameter("@ReasonForUnsubscription", panelist.ReasonForUnsubscription),
                                                       };

            SqlCommand cmd = new SqlCommand("dbo.PanelistUnsubscribeSave");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(param);
            try
            {
                SqlHelper objSql = new SqlHelper();
                // ExecuteScalar yields a string here, which is why it goes through
                // Convert.ToInt32.
                Result = Convert.ToInt32(objSql.ExecuteScalar(cmd));
                return Result;
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }

        /// <summary>
        /// Unsubscribes by id with a reason and a UniqueID. Returns whatever ExecuteQuery reports,
        /// passed through Convert.ToBoolean; an exception is logged and gives false.
        /// </summary>
        public bool PanelistUnsubscribe(int PanelistId, string ReasonForUnsubscription,string UniqueID)
        {
            bool Result = false;
            SqlParameter[] param = new SqlParameter[] {      
                                                     new SqlParameter("@ID", PanelistId),
                                                     new SqlParameter("@ReasonForUnsubscription", ReasonForUnsubscription),
                                                     new SqlParameter("@UniqueID",UniqueID)
                                                       };
            SqlCommand cmd = new SqlCommand("dbo.PanelistUnsubscribe");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(param);
            try
            {
                SqlHelper objSql = new SqlHelper();
                Result = Convert.ToBoolean(objSql.ExecuteQuery(cmd));
                return Result;
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }
        public bool PanelistUnsubscribenew(int PanelistId,string reason="")
        {
            bool Result = false;
            SqlParameter[] param = new SqlParameter[] {      
                                                     new SqlParameter("@ID", PanelistId),
                                                     new SqlParameter("@Reason", reason)
                                                       };
            SqlCommand cmd = new SqlCommand("dbo.PanelistUnsubscribenew");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(param);
            try
            {
                SqlHelper objSql = new SqlHelper();
                Result = Convert.ToBoolean(objSql.ExecuteQuery(cmd));
                return Result;
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }

        /// <summary>
        /// Update Panelist Data.
        /// </summary>
        /// <returns>Returns success or fail.</returns>
        public bool UPDATEPANELISTDATA()
        {
            // Takes no input. It runs SP_UPDATEPANELISTDATA and reports the ExecuteQuery result.
            // The name has no schema prefix, so SQL Server resolves it against the caller's
            // default schema and then dbo. Errors are logged and give false.
            bool Result = false;
            SqlCommand cmd = new SqlCommand("SP_UPDATEPANELISTDATA");
            cmd.CommandType = CommandType.StoredProcedure;
            try
            {
                SqlHelper objSql = new SqlHelper();
                Result = Convert.ToBoolean(objSql.ExecuteQuery(cmd));
                return Result;
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }

        #endregion

        /// <summary>
        /// Get all availabe Surveys for a specific panelist
        /// </summary>
        /// <returns>Survey Datatable</returns>
        public DataTable PanlistAvailableSurveyGet(int PanelistId)
        {
            // Starts with an empty table, so after a logged failure the caller gets zero rows. An
            // empty result can therefore mean either no surveys or an error.
            DataTable dt = new System.Data.DataTable();
            try
            {
                List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@PanelistID", PanelistId.ToString()));

                SqlHelper objSql = new SqlHelper();
                dt = objSql.GetDataTable("PanelistAvailableSurveyGet", parameter);

            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return dt;
        }

        /// <summary>
        /// The whole DataTable is sent as one parameter. ADO.NET passes a DataTable value as a
        /// table-valued parameter, so its columns must line up with the table type the procedure
        /// declares. Unlike the survey getters, this returns null on failure, not an empty table.
        /// </summary>
        public DataTable PanelistStatusupdate(DataTable PanelistStatusTable)
        {
            DataTable dt = null;
            try
            {
                SqlParameter[] param = new SqlParameter[]{
           new SqlParameter("@PanelistStatusTable", PanelistStatusTable)};
                SqlCommand cmd = new SqlCommand("dbo.PanelistStatusupdate");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);

                SqlHelper objSql = new SqlHelper();
                dt = objSql.GetDataTable(cmd);
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return dt;
        }
        public DataTable PanelistStatusupdateLog(DataTable PanelistStatusTable)
        {
            DataTable dt = null;
            try
            {

                SqlParameter[] param = new SqlParameter[]{
           new SqlParameter("@PanelistStatusTableLog", PanelistStatusTable)};
                SqlCommand cmd = new SqlCommand("dbo.PanelistStatusupdate");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);

                SqlHelper objSql = new SqlHelper();
                dt = objSql.GetDataTable(cmd);
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return dt;
        }

       
        /// <summary>
        /// Looks up by campaign id through dbo.Indiacityname and returns its table. Null is
        /// returned after a logged failure.
        /// </summary>
        public DataTable indiacityname(int Cid)
        {
            DataTable dt = null;
            try
            {

                SqlParameter[] param = new SqlParameter[]{
           new SqlParameter("@campaignid", Cid)};
                SqlCommand cmd = new SqlCommand("dbo.Indiacityname");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);

                SqlHelper objSql = new SqlHelper();
                dt = objSql.GetDataTable(cmd);
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return dt;
        }

        /// <summary>
        /// Get Email exists or not
        /// </summary>
        /// <param name="email"></param>
        /// <returns>int</returns>
        public int PanelistEmailVerify(string email)
        {
            // The answer comes back in the @EmailStatus output parameter, not as a result set, and
            // is read after ExecuteQuery finishes. A logged exception leaves the result at 0,
            // which is the same value a caller sees if the procedure itself reports 0.
            int Result = 0;
            try
            {
                // The output parameter is typed Int so the procedure can assign it. It can be read
                // from cmd.Parameters afterwards because the same command object was executed.
                SqlParameter param = new SqlParameter("@EmailStatus", SqlDbType.Int);
                param.Direction = ParameterDirection.Output;
                SqlCommand cmd = new SqlCommand("dbo.PanelistEmailVerify");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@PanelistEmail", email));
                cmd.Parameters.Add(param);

                SqlHelper objSql = new SqlHelper();
                objSql.ExecuteQuery(cmd);
                Result = cmd.Parameters["@EmailStatus"].Value.ToIntSafe();


            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }
        /// <summary>
        /// Get Mobile Number exists or not
        /// </summary>
        /// <param name="mobileno"></param>
        /// <returns>int</returns>
        public int PanelistmobileVerify(string mobileno)
        {
            // Same output-parameter pattern as PanelistEmailVerify, using @MobileStatus and
            // dbo.PanelistMobileVerify. It returns 0 when the call throws.
            int Result = 0;
            try
            {
                SqlParameter param = new SqlParameter("@MobileStatus", SqlDbType.Int);
                param.Direction = ParameterDirection.Output;
                SqlCommand cmd = new SqlCommand("dbo.PanelistMobileVerify");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@PanelistMobile", mobileno));
                cmd.Parameters.Add(param);

                SqlHelper objSql = new SqlHelper();
                objSql.ExecuteQuery(cmd);
                Result = cmd.Parameters["@MobileStatus"].Value.ToIntSafe();


            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }

        /// <summary>
        /// get invitation mail appended with campaign code
        /// </summary>
        /// <returns>Invitation Datatable</returns>
        public DataTable InvitePanelistForSurveyGet(int PanelistId)
        {
            // Returns the table from dbo.InvitePanelistForSurveyGet for one panelist id. After a
            // logged failure it returns an empty table.
            DataTable dt = new System.Data.DataTable();
            try
            {
                List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@PanelistID", PanelistId.ToString()));

                SqlHelper objSql = new SqlHelper();
                dt = objSql.GetDataTable("dbo.InvitePanelistForSurveyGet", parameter);

            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return dt;
        }

        /// <summary>
        /// get verified mobile no for panelist
        /// </summary>
        /// <returns>string</returns>
        public string GetIdForMobile(int PanelistId, out bool IsVerified)
        {
            // Returns the procedure's scalar as a string and the @IsVerified output bit through
            // the out parameter. The starting values "0" and false are what callers get if the
            // call throws before either is set.
            string Result = "0";
            IsVerified = false;
            try
            {
                SqlHelper objSql = new SqlHelper();
                SqlParameter objParam = new SqlParameter("@IsVerified", SqlDbType.Bit);
                objParam.Direction = ParameterDirection.Output;
                objParam.Value = IsVerified;
                SqlCommand cmd = new SqlCommand("dbo.GetIDForMobile");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@PanelistID", PanelistId.ToString()));
                // @IsVerified is added second, after @PanelistID, and the read below relies on
                // that position.
                cmd.Parameters.Add(objParam);
                Result = objSql.ExecuteScalar(cmd);
                // Index 1 is @IsVerified only because of the order of the Add calls above. If the
                // procedure leaves the bit NULL, Convert.ToBoolean on DBNull throws; that is
                // logged, and the method returns the scalar already stored with IsVerified still
                // false.
                IsVerified = Convert.ToBoolean(cmd.Parameters[1].Value);
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }

        /// <summary>
        /// Stores a mobile number and its verified flag for a panelist id given as a string.
        /// Returns the ExecuteQuery result, or false after a logged failure.
        /// </summary>
        public bool SaveMobile(string MobileNo, bool IsVerified, string PanelistId)
        {
            bool Result = false;
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.MobileSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@PanelistID", PanelistId));
                cmd.Parameters.Add(new SqlParameter("@IsVerified", IsVerified));
                cmd.Parameters.Add(new SqlParameter("@MobileNo", MobileNo));
                SqlHelper objSql = new SqlHelper();
                Result = objSql.ExecuteQuery(cmd);
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }

        public bool savetrackingmobileverification(string PanelistId, int codegen, int verify)
        {
            bool Result = false;
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.uspsavemoverificationtracking");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@panelistid", PanelistId));
                cmd.Parameters.Add(new SqlParameter("@codegenrated", codegen));
                cmd.Parameters.Add(new SqlParameter("@veryfied", verify));
                SqlHelper objSql = new SqlHelper();
                Result = objSql.ExecuteQuery(cmd);
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }
        /// <summary>
        /// Returns the scalar from dbo.VerifyMobile converted with ToIntSafe for this number and
        /// panelist. It returns 0 after a logged failure.
        /// </summary>
        public int CheckDuplicateNo(string MobileNo, int PanelistId)
        {
            int Result = 0;
            try
            {   
                SqlCommand cmd = new SqlCommand("dbo.VerifyMobile");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@PanelistID", PanelistId));
                cmd.Parameters.Add(new SqlParameter("@MobileNo", MobileNo));

                SqlHelper objSql = new SqlHelper();
                Result = objSql.ExecuteScalar(cmd).ToIntSafe();
                
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }
        /// <summary>
        /// userID arrives as text and is converted with ToIntSafe before binding. The scalar result
        /// is converted the same way, and 0 is returned after a logged failure.
        /// </summary>
        public int CheckPanelistSessionID(string userID,string sessionID)
        {
            int Result = 0;
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.PanelistSessionCheck");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@PanelistID", userID.ToIntSafe()));
                cmd.Parameters.Add(new SqlParameter("@SessionID", sessionID));

                SqlHelper objSql = new SqlHelper();
                Result = objSql.ExecuteScalar(cmd).ToIntSafe();
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;

        
        }
        /// <summary>
        /// Looks up by email through dbo.spGetPanelistsDetailsforIMI. There is no try/catch, so
        /// database errors reach the caller.
        /// </summary>
        public DataTable GetPanelistsDetailsforIMI(string EmailID)
        {
            DataTable dt;

            List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
            parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@EmailID", EmailID));
            SqlHelper objSql = new SqlHelper();
            dt = objSql.GetDataTable("dbo.spGetPanelistsDetailsforIMI", parameter);
            return dt;
        }

        /// <summary>
        /// Parameterless batch procedure. Its ExecuteQuery result is returned, or false after a
        /// logged failure.
        /// </summary>
        public bool Dateoflastparticipationupdate()
        {
            bool Result = false;
            SqlCommand cmd = new SqlCommand("dbo.Dateoflastparticipationupdate");
            cmd.CommandType = CommandType.StoredProcedure;
            try
            {
                SqlHelper objSql = new SqlHelper();
                Result = Convert.ToBoolean(objSql.ExecuteQuery(cmd));
                return Result;

            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }

        /// <summary>
        /// This and the next three archive methods share one shape: a parameterless procedure run
        /// through ExecuteQuery, with false returned after a logged failure. Only the procedure
        /// name differs.
        /// </summary>
        public bool PanelistSurveydataarchive()
        {
            bool Result = false;
            SqlCommand cmd = new SqlCommand("dbo.panelistsurveydelete_unscreeneddata");
            cmd.CommandType = CommandType.StoredProcedure;
            try
            {
                SqlHelper objSql = new SqlHelper();
                Result = objSql.ExecuteQuery(cmd);
                return Result;
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }
        /// <summary>
        /// Runs dbo.panelistsurveyremindersdelete_unscreeneddata.
        /// </summary>
        public bool Panelistsurveyremindersarchive()
        {
            bool Result = false;
            SqlCommand cmd = new SqlCommand("dbo.panelistsurveyremindersdelete_unscreeneddata");
            cmd.CommandType = CommandType.StoredProcedure;
            try
            {
                SqlHelper objSql = new SqlHelper();
                Result = objSql.ExecuteQuery(cmd);
                return Result;
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }


        /// <summary>
        /// Runs dbo.ReminderPanelistdelete_unscreeneddata.
        /// </summary>
        public bool ReminderPanelistarchive()
        {
            bool Result = false;
            SqlCommand cmd = new SqlCommand("dbo.ReminderPanelistdelete_unscreeneddata");
            cmd.CommandType = CommandType.StoredProcedure;
            try
            {
                SqlHelper objSql = new SqlHelper();
                Result = Result = objSql.ExecuteQuery(cmd);
                return Result;
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }

        /// <summary>
        /// Runs dbo.Panelistemailcommuniquedelete_unscreeneddata.
        /// </summary>
        public bool Panelistemailcommuniquearchive()
        {
            bool Result = false;
            SqlCommand cmd = new SqlCommand("dbo.Panelistemailcommuniquedelete_unscreeneddata");
            cmd.CommandType = CommandType.StoredProcedure;
            try
            {
                SqlHelper objSql = new SqlHelper();
                Result = Result = objSql.ExecuteQuery(cmd);
                return Result;
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }



        #region WebService methods
        /// <summary>
        /// Get all availabe Surveys for a specific panelist
        /// </summary>
        /// <returns>Survey Datatable</returns>
        public DataTable PanlistAvailableSurveyandProfilerGet(int PanelistId)
        {
            // Merges two result tables into one. Each row of table 1 has its SurveyLink rewritten
            // to a campaign URL that carries an encrypted id, and those rows are appended after
            // the rows of table 0. Both tables need the same column layout for the row copy to
            // line up.
            DataTable dtSurvey = new DataTable();
            DataSet dsSurvey = new DataSet();
            string QueryStr = string.Empty;
            string encCampaignId = string.Empty;
            string encSurveyUrl = string.Empty;
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "PanelistAvailableSurveyandProfilerGet";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PanelistID", PanelistId.ToString());

                SqlHelper objSql = new SqlHelper();
                dsSurvey = objSql.GetDataSet(cmd);
                if (dsSurvey != null && dsSurvey.Tables.Count > 0)
                {
                    if (dsSurvey.Tables[0] != null && dsSurvey.Tables[0].Rows.Count > 0)
                    {
                        // Copy makes a detached table with table 0's columns and rows, so adding
                        // rows to it does not change the DataSet's own table 0.
                        dtSurvey = dsSurvey.Tables[0].Copy();
                        // Tables[1] is used here without checking that the DataSet has a second
                        // table. An IndexOutOfRangeException would be caught below, logged, and
                        // the method would return what dtSurvey holds at that point.
                        if (dsSurvey.Tables[1] != null && dsSurvey.Tables[1].Rows.Count > 0)
                        {
                            foreach (DataRow infoRow in dsSurvey.Tables[1].Rows)
                            {
                                // For example, a row with ID 57 gives "?ID=57_3". That text is
                                // encrypted and placed after SurveyLink + "/Campaign/". Every row
                                // gets the same "_3" suffix.
                                QueryStr = "?ID=" + infoRow["ID"].ToIntSafe() + "_3";
                                encCampaignId = EncryptedQueryString.Encrypt(QueryStr);
                                encSurveyUrl = infoRow["SurveyLink"].ToStringSafe() + "/Campaign/" + encCampaignId;
                                // The new link is written back into the source row before
                                // ItemArray is read, so the copied row carries the rewritten link.
                                infoRow["SurveyLink"] = encSurveyUrl;
                                // Rows.Add(object[]) fills columns by position, not by name, so
                                // table 1's column order must match table 0's.
                                dtSurvey.Rows.Add(infoRow.ItemArray);
                            }
                        }
                    }
                    else
                    {
                        // With no rows in table 0, table 1's links are rewritten in place and then
                        // table 1 itself is copied as the result.
                        if (dsSurvey.Tables[1] != null && dsSurvey.Tables[1].Rows.Count > 0)
                        {
                            foreach (DataRow infoRow in dsSurvey.Tables[1].Rows)
                            {
                                QueryStr = "?ID=" + infoRow["ID"].ToIntSafe() + "_3";
                                encCampaignId = EncryptedQueryString.Encrypt(QueryStr);
                                encSurveyUrl = infoRow["SurveyLink"].ToStringSafe() + "/Campaign/" + encCampaignId;
                                infoRow["SurveyLink"] = encSurveyUrl;
                            }
                            dtSurvey = dsSurvey.Tables[1].Copy();
                        }
                    }
                }

            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            // An empty new table is returned when there are no tables, when both tables are empty,
            // or after a logged failure.
            return dtSurvey;
        }

        /// <summary>
        /// Save Unsubscribe Reasons
        /// </summary>
        public bool Panelistunsubscribereasonssave(int Panelistid,int ReasonId,string reason="")
        {
            // Saves a chosen reason id and an optional free-text reason, which defaults to an
            // empty string. Returns the ExecuteQuery result, or false after a logged failure.
            bool Result = false;
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.PanelistunsubscribeReasonssave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@PanelistID", Panelistid));
                cmd.Parameters.Add(new SqlParameter("@ReasonID", ReasonId));
                cmd.Parameters.Add(new SqlParameter("@Reason", reason));
                SqlHelper objSql = new SqlHelper();
                Result = objSql.ExecuteQuery(cmd);
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return Result;
        }

        #region Web API


        /// <summary>
        /// Used to Validate the Login(Email/Username and Password) of Panelist 
        /// </summary>
        /// <param name="email">Email/Username of the Panelist</param>
        /// <param name="pwd">Password of the Panelist</param>
        /// <param name="panelistSessionObj">PanelistSession object which contains all the required data</param>
        /// <returns>Panelist entity</returns>
        public Panelist PanelistValidateforWebAPI(string email, string pwd, PanelistSession panelistSessionObj,
            int AppDeviceTypeID, string AppDeviceID, ref PSWebService.WebAPIPanelistLogin PSWSLoginObj)
        {
            // Web API login through dbo.PanelistValidateforMobileandDeskTopAPP. It expects two
            // tables: table 1 holds the panelist row or an ErrorMessage, and table 0 holds country
            // and app settings that are copied into PSWSLoginObj. @DeviceId is sent here even when
            // it is null; there is no fallback to @IP.
            Panelist objPanelist = null;

            AppendGetSetAfterProcName = true;
            ExcludedAllOneToManyFieldsForGet = true;
            SqlHelper objSql = new SqlHelper();

            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "dbo.PanelistValidateforMobileandDeskTopAPP";

            SqlParameter[] param = new SqlParameter[]
                                                    {      
                                                        new SqlParameter("@EMAIL", email),
                                                        new SqlParameter("@PASSWORD", pwd),
                                                        new SqlParameter("@SESSIONID", panelistSessionObj.PSessionId),
                                                        new SqlParameter("@DeviceId", panelistSessionObj.DeviceId),
                                                        new SqlParameter("@AppDeviceTypeID", AppDeviceTypeID.ToStringSafe()),
                                                        new SqlParameter("@AppDeviceID", AppDeviceID.ToStringSafe()),
                                                    };
            cmd.Parameters.AddRange(param);

            // No try/catch, so database errors reach the caller.
            DataSet ds = objSql.GetDataSet(cmd);
            // Fewer than two tables, or an empty table 1, returns null and leaves PSWSLoginObj
            // exactly as the caller passed it.
            if (ds != null && ds.Tables.Count > 1)
            {
                if (ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                {
                    // An ErrorMessage column returns a message-only Panelist before any settings
                    // are read, so PSWSLoginObj is not replaced on a refused login.
                    if (ds.Tables[1].Columns["ErrorMessage"] != null)
                    {
                        objPanelist = new Panelist();
                        objPanelist.ErrorMessage = ds.Tables[1].Rows[0]["ErrorMessage"].ToString();
                        return objPanelist;
                    }
                    // Settings are read only after a panelist row has been mapped.
                    objPanelist = ConvertToEntity<Panelist>(ds.Tables[1].Rows[0]);
                    if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                    {
                        // A new WebAPIPanelistLogin replaces the caller's object through the ref
                        // parameter, so anything the caller had set on the old object is not
                        // carried over.
                        PSWSLoginObj = new PSWebService.WebAPIPanelistLogin();
                        PSWSLoginObj.ISDCode = ds.Tables[0].Rows[0]["ISDCode"].ToStringSafe();
                        PSWSLoginObj.CountryCode = ds.Tables[0].Rows[0]["CountryCode"].ToStringSafe();
                        PSWSLoginObj.TandCLink = ds.Tables[0].Rows[0]["TandCLink"].ToStringSafe();
                        PSWSLoginObj.PPLink = ds.Tables[0].Rows[0]["PPLink"].ToStringSafe();
                        PSWSLoginObj.FBLink = ds.Tables[0].Rows[0]["FBLink"].ToStringSafe();
                        // ToIntSafe converts the max length column to an int.
                        PSWSLoginObj.MobileNumberMaxLength = ds.Tables[0].Rows[0]["MobileNumberMaxLength"].ToIntSafe();
                    }
                }
            }
            return objPanelist;
        }

        /// <summary>
        /// Used to Validate the login through Social Media(Email/Username and Password and Social Media ID) of Panelist 
        /// </summary>
        /// <param name="panelistSessionObj">PanelistSession object which contains all the data send from PanelistSession object</param>
        /// <returns>Panelist entity</returns>
        public Panelist PanelistValidateSocialMediaLogin(PanelistSession panelistSessionObj, ref PSWebService.WebAPIPanelistLogin PSWSLoginObj,
            string SocialPlugInUserID = null, string SocialPlugInId = null, string email = null, string pwd = null, string DeviceId = null, string AppDeviceTypeID = null, string AppDeviceID = null)
        {
            // Social-media login for the Web API through dbo.PanelistSocialLoginVerify. The table
            // order is the reverse of PanelistValidateforWebAPI: table 0 carries the panelist or
            // an ErrorMessage, and table 1 carries the settings.
            Panelist objPanelist = null;

            SqlHelper objSql = new SqlHelper();

            // Every optional argument is bound even when it is null. The app device values go
            // through ToStringSafe first, while the others are passed as they are.
            SqlCommand cmd = new SqlCommand("dbo.PanelistSocialLoginVerify");
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter[] param = new SqlParameter[]
                                                    {      
                                                        new SqlParameter("@EMAIL", email),
                                                        new SqlParameter("@PASSWORD", pwd),
                                                        new SqlParameter("@SESSIONID", panelistSessionObj.PSessionId),
                                                        new SqlParameter("@SocialPlugInUserID", SocialPlugInUserID),
                                                        new SqlParameter("@SocialPlugInId", SocialPlugInId),
                                                        new SqlParameter("@DeviceId", panelistSessionObj.DeviceId),
                                                        new SqlParameter("@AppDeviceTypeID", AppDeviceTypeID.ToStringSafe()),
                                                        new SqlParameter("@AppDeviceID", AppDeviceID.ToStringSafe()),
                                                    };
            cmd.Parameters.AddRange(param);

            DataSet ds = objSql.GetDataSet(cmd);
            // An ErrorMessage column on table 0 returns a message-only Panelist, and the settings
            // in table 1 are not read.
            if (ds.Tables[0].Columns["ErrorMessage"] != null)
            {
                objPanelist = new Panelist();
                objPanelist.ErrorMessage = ds.Tables[0].Rows[0]["ErrorMessage"].ToString();
                return objPanelist;
            }
            if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                objPanelist = ConvertToEntity<Panelist>(ds.Tables[0].Rows[0]);
            // Settings are filled even when table 0 had no rows. In that case PSWSLoginObj can be
            // replaced while the returned Panelist is null.
            if (ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
            {
                PSWSLoginObj = new PSWebService.WebAPIPanelistLogin();
                PSWSLoginObj.ISDCode = ds.Tables[1].Rows[0]["ISDCode"].ToStringSafe();
                PSWSLoginObj.CountryCode = ds.Tables[1].Rows[0]["CountryCode"].ToStringSafe();
                PSWSLoginObj.TandCLink = ds.Tables[1].Rows[0]["TandCLink"].ToStringSafe();
                PSWSLoginObj.PPLink = ds.Tables[1].Rows[0]["PPLink"].ToStringSafe();
                PSWSLoginObj.FBLink = ds.Tables[1].Rows[0]["FBLink"].ToStringSafe();
                PSWSLoginObj.MobileNumberMaxLength = ds.Tables[1].Rows[0]["MobileNumberMaxLength"].ToIntSafe();
            }
            return objPanelist;
        }

        /// <summary>
        /// Builds per-campaign completion figures and an overall percentage for the mobile app.
        /// Each row's CampaignURL gets an encrypted campaign id, and PercentageOfComplete is set
        /// from FeaturesFilled and TotalFeatures. The two count columns are then dropped before the
        /// rows are mapped to CampaignFeaturesRatioforMobile.
        /// </summary>
        public List<PSWebService.CampaignFeaturesRatioforMobile> GetCampaignInfoByPanelist(string panelistId, ref int overallPercentage)
        {
            List<PSWebService.CampaignFeaturesRatioforMobile> lstCampaignFeaturesRatio = new List<PSWebService.CampaignFeaturesRatioforMobile>();

            try
            {
                SqlCommand cmd = new SqlCommand("GetCampaignInfoBypanelist");
                SqlParameter sqlparam = new SqlParameter("@PanelistID", SqlDbType.Int);

                cmd.CommandType = CommandType.StoredProcedure;
                // panelistId is converted with ToIntSafe and bound to an Int-typed parameter.
                sqlparam.Value = panelistId.ToIntSafe();
                cmd.Parameters.Add(sqlparam);

                string QueryStr = string.Empty;
                string encCampaignId = string.Empty;
                string encSurveyUrl = string.Empty;

                SqlHelper objSql = new SqlHelper();
                int totFetAvail = 0;
                int totFetFill = 0;
                DataTable dtCampaignFeaturesRatiook = objSql.GetDataTable(cmd);
                if (dtCampaignFeaturesRatiook != null && dtCampaignFeaturesRatiook.Rows.Count > 0)
                {
                    foreach (DataRow infoRow in dtCampaignFeaturesRatiook.Rows)
                    {
                        // Same encrypted link format as the survey list: "?ID=" +
                        // PanelistCampaignId + "_3", encrypted and placed after CampaignURL +
                        // "/Campaign/".
                        QueryStr = "?ID=" + infoRow["PanelistCampaignId"].ToIntSafe() + "_3";
                        encCampaignId = EncryptedQueryString.Encrypt(QueryStr);
                        encSurveyUrl = infoRow["CampaignURL"].ToStringSafe() + "/Campaign/" + encCampaignId;
                        infoRow["CampaignURL"] = encSurveyUrl;
                        // Integer division truncates, so 2 of 3 features gives 200/3 = 66, not 67.
                        // A TotalFeatures of 0 gives "0" instead of dividing by zero. The
                        // percentage is stored as text.
                        infoRow["PercentageOfComplete"] = infoRow["TotalFeatures"].ToIntSafe() == 0 ? "0" : ((infoRow["FeaturesFilled"].ToIntSafe() * 100) / infoRow["TotalFeatures"].ToIntSafe()).ToStringSafe();
                        totFetAvail = totFetAvail + infoRow["TotalFeatures"].ToIntSafe();
                        totFetFill = totFetFill + infoRow["FeaturesFilled"].ToIntSafe();

                    }
                    // The overall figure uses the summed counts, not the average of row
                    // percentages. Rows of 1/2 and 3/3 give (4*100)/5 = 80, whereas averaging 50
                    // and 100 would give 75. When the table has no rows, overallPercentage is left
                    // as the caller passed it.
                    overallPercentage = totFetAvail == 0 ? 0 : (totFetFill * 100) / totFetAvail;
                    // The counts are removed only after the loop because the loop reads them, so
                    // the mapped list never sees these two columns.
                    dtCampaignFeaturesRatiook.Columns.Remove("TotalFeatures");
                    dtCampaignFeaturesRatiook.Columns.Remove("FeaturesFilled");
                    lstCampaignFeaturesRatio = dtCampaignFeaturesRatiook.ConvertToList<PSWebService.CampaignFeaturesRatioforMobile>();
                }
            }
            catch (Exception ex)
            {
                // Errors are passed on to the caller here, not logged.
                throw ex;
            }
            return lstCampaignFeaturesRatio;
        }

        /// <summary>
        /// Returns the reward-partner table for a panelist id given as a string and converted with
        /// ToIntSafe. There is no try/catch.
        /// </summary>
        public DataTable GetPanelistGeneralRewards(string PanelistId)
        {
            DataTable dtRewardPartners = new DataTable();
            SqlCommand cmd = new SqlCommand("dbo.GetRewardPartnersforMobileApp");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@PanelistId", PanelistId.ToIntSafe());
            SqlHelper objSql = new SqlHelper();
            dtRewardPartners = objSql.GetDataTable(cmd);
            return dtRewardPartners;
        }

        /// <summary>
        /// Returns the procedure's scalar exactly as ExecuteScalar yields it as a string. There is
        /// no error handling.
        /// </summary>
        public string GetCampaignXml(int campaignid)
        {
            string xml_element;
            SqlCommand cmd = new SqlCommand("getCampaignXml");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ID", campaignid);
            SqlHelper spl = new SqlHelper();
            xml_element = spl.ExecuteScalar(cmd);
            return xml_element;
        }

        /// <summary>
        /// Returns the procedure's DataSet and also fills two ref strings from varchar(4000) output
        /// parameters. Both are read only after GetDataSet returns, so if the call throws they keep
        /// the caller's values while the exception is rethrown.
        /// </summary>
        public DataSet GetHelpdeskMailForContactUs(int PanelistId, ref string HelpDeskEmailId, ref string ErrorMessage)
        {
            DataSet dtHelpDeskMail = new DataSet();
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.GetHelpdeskMailForContactUs");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PanelistId", PanelistId);
                SqlParameter objparam1 = new SqlParameter("@HelpDeskEmailId", SqlDbType.VarChar, 4000);
                objparam1.Direction = ParameterDirection.Output;

                SqlParameter objparam2 = new SqlParameter("@ErrorMessage", SqlDbType.VarChar, 4000);
                objparam2.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(objparam1);
                cmd.Parameters.Add(objparam2);

                SqlHelper spl = new SqlHelper();
                dtHelpDeskMail = spl.GetDataSet(cmd);
                HelpDeskEmailId = objparam1.Value.ToStringSafe();
                ErrorMessage = objparam2.Value.ToStringSafe();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dtHelpDeskMail;
        }

        /// <summary>
        /// Returns the scalar as text and fills errorMessage from a varchar(250) output parameter.
        /// Errors are rethrown, and errorMessage is left unchanged in that case.
        /// </summary>
        public string MobileVerification(int PanelistId, string MobileNo, ref string errorMessage)
        {
            string Result;
            try
            {
                SqlCommand cmd = new SqlCommand("MobileVerification");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PanelistId", PanelistId);
                cmd.Parameters.AddWithValue("@MobileNumber", MobileNo);
                SqlParameter objparam = new SqlParameter("@ErrorMessage", SqlDbType.VarChar, 250);
                objparam.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(objparam);

                SqlHelper objSql = new SqlHelper();
                Result = objSql.ExecuteScalar(cmd).ToStringSafe();
                errorMessage = objparam.Value.ToStringSafe();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Result;
        }

        /// <summary>
        /// Saves the mobile number for the app and returns the ExecuteQuery result. ErrorMessage
        /// comes from a varchar(50) output parameter and is read after execution, so a rethrown
        /// error leaves it unchanged.
        /// </summary>
        public bool SaveMobileforMobileApp(int PanelistId, string MobileNo, bool IsVerified, ref string ErrorMessage)
        {
            bool Result = false;
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.MobileSaveforMobileApp");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@PanelistID", PanelistId));
                cmd.Parameters.Add(new SqlParameter("@IsVerified", IsVerified));
                cmd.Parameters.Add(new SqlParameter("@MobileNo", MobileNo));
                SqlParameter objparam = new SqlParameter("@ErrorMessage", SqlDbType.VarChar, 50);
                objparam.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(objparam);
                SqlHelper objSql = new SqlHelper();
                Result = objSql.ExecuteQuery(cmd);
                ErrorMessage = objparam.Value.ToStringSafe();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Result;
        }

        /// <summary>
        /// Get all availabe Surveys for a specific panelist
        /// </summary>
        /// <returns>Survey Datatable</returns>
        public DataTable PanlistSurveyGetWebAPI(int PanelistId, string AppDeviceTypeID, string NotificationID)
        {
            // Returns the survey list for the Web API, filtered by panelist, app device type and
            // notification id, all sent as strings. An empty table is returned after a logged
            // failure.
            DataTable dt = new System.Data.DataTable();
            try
            {
                List<KeyValuePair<string, string>> parameter = new System.Collections.Generic.List<KeyValuePair<string, string>>();
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@PanelistID", PanelistId.ToString()));
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@AppDeviceTypeID", AppDeviceTypeID));
                parameter.Add(new System.Collections.Generic.KeyValuePair<string, string>("@NotificationID", NotificationID));

                SqlHelper objSql = new SqlHelper();
                dt = objSql.GetDataTable("spWebAPIGetPanelistSurvey", parameter);

            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return dt;
        }

        /// <summary>
        /// Get the panelists for the DOI reminder mails.
        /// </summary>
        /// <returns>Returns the panelists Datatable.</returns>
        public DataTable Doireminderpanelists()
        {
            // Parameterless read of the panelists due a reminder mail. An empty table is returned
            // after a logged failure.
            DataTable dt = new DataTable();
            try
            {
                SqlHelper objSql = new SqlHelper();
                SqlCommand cmd = new SqlCommand("spGetDOIReminderMails");
                cmd.CommandType = CommandType.StoredProcedure;
                dt = objSql.GetDataTable(cmd);
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return dt;
        }
      
        /// <summary>
        /// Parameterless read from spGetSOIFailedMails. An empty table is returned after a logged
        /// failure.
        /// </summary>
        public DataTable GetSOIFailedMails()
        {
            DataTable dt = new DataTable();
            try
            {
                SqlHelper objSql = new SqlHelper();
                SqlCommand cmd = new SqlCommand("spGetSOIFailedMails");
                cmd.CommandType = CommandType.StoredProcedure;
                dt = objSql.GetDataTable(cmd);
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return dt;
        }

        /// <summary>
        /// Looks a panelist up by email and returns the procedure's table as it is. An empty table
        /// is returned after a logged failure.
        /// </summary>
        public DataTable getPanelistbyEmail(string email)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("spgetPanelistbyemail");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Email", email);

                SqlHelper objSql = new SqlHelper();
                  dt = objSql.GetDataTable(cmd);
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return dt;
        }

        /// <summary>
        /// Passes the email and the code to dbo.sp_VerifyOtp and returns its table unchanged. How a
        /// match is shown is left to the procedure. An empty table is returned after a logged
        /// failure.
        /// </summary>
        public DataTable verifyOtp(string email, string otp)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.sp_VerifyOtp");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Email", email);
                cmd.Parameters.AddWithValue("@OTP", otp);

                SqlHelper objSql = new SqlHelper();
                dt = objSql.GetDataTable(cmd);
            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return dt;
        }

        /// <summary>
        /// API will call to compare the data
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dtSelectedColumns"></param>
        /// <returns></returns>
        public DataTable ComparePanelist(DataTable dt, DataTable dtSelectedColumns)
        {
            // Sends two DataTables as table-valued parameters, the uploaded rows and the chosen
            // columns, and returns the procedure's comparison table. An empty table is returned
            // after a logged failure.
            DataTable dtResult = new DataTable();
            try
            {
                SqlHelper objSql = new SqlHelper();

                SqlCommand cmd = new SqlCommand("dbo.spCompareUploadedData_test");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@CustomeTable", dt));
                cmd.Parameters.Add(new SqlParameter("@SelectedColumn", dtSelectedColumns));

                dtResult = objSql.GetDataTable(cmd);

            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }

            return dtResult;
        }

        /// <summary>
        /// API will call to save the data
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool SaveExternalPanelist(DataTable dt)
        {
            // Sends the uploaded rows as one table-valued parameter and returns the ExecuteQuery
            // result. Unlike most writes here, errors are rethrown to the caller.
            bool result = false;

            try
            {
                SqlCommand cmd = new SqlCommand("dbo.spSaveExternalPanelist");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@tblExternalPanlst", dt));

                SqlHelper objSql = new SqlHelper();
                result = objSql.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
        /// <summary>
        /// API get the Specialty and subspecilaty
        /// </summary>
        /// <returns></returns>
        public DataSet GetSpecialtyandSubSpecialty()
        {
            // Parameterless read that returns the procedure's whole DataSet. An empty DataSet is
            // returned after a logged failure.
            DataSet ds=new DataSet();
            try
            {
                SqlHelper objSql = new SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.spGetSpecialtyandSubSpecialty");
                cmd.CommandType = CommandType.StoredProcedure;
                ds = objSql.GetDataSet(cmd);

            }
            catch (Exception EX)
            {
                PMSLIB.ExceptionLogger.Log(EX);
            }
            return ds;
        }
        #endregion
        #endregion
        #endregion
    }
}
