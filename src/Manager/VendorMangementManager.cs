/*
 * Vendor management data access, where each public method runs one named stored procedure through
 * a new SqlHelper. Callers' arguments are bound as named parameters. Read methods return the
 * DataTable that SqlHelper.GetDataTable produces. Write and path-lookup methods call
 * ExecuteNonQuery and return the text the procedure leaves in a 250-character VarChar output
 * parameter named @status. Every method builds its own command and helper, so calls need no set
 * order. Table reads share only the dt field, which each of them overwrites before returning it.
 */
using System.Data;
using System.Data.SqlClient;
using System.Web;
using PMSDAL;

namespace PMSBL.Manager
{
    /// <summary>
    /// Holds no connection or transaction of its own; opening and closing connections is left to
    /// SqlHelper on every call.
    /// </summary>
    public class VendorMangementManager
    {
        /// <summary>
        /// Reassigned by every table-returning method. A table an earlier caller got back stays the
        /// same object when a later call replaces this reference.
        /// </summary>
        DataTable dt = new DataTable();
        private DataSet ds = new DataSet();
        bool IsSuccess = true;

        #region Vendor details

        /// <summary>
        /// To get all vendor count
        /// </summary>
        /// <returns></returns>
        public DataTable GetVendorCount()
        {
            // With CommandType.StoredProcedure the text is taken as the procedure name rather than
            // as a query, so no SQL is composed here.
            SqlCommand cmd = new SqlCommand("dbo.VendorCount ");
            cmd.CommandType = CommandType.StoredProcedure;
            SqlHelper helper = new SqlHelper();
            // The result is stored in the shared field and then returned.
            dt = helper.GetDataTable(cmd);
            return dt;
        }

        /// <summary>
        /// To get Countries list
        /// </summary>
        /// <returns></returns>
        public DataTable GetCountryList()
        {
            // Takes no parameters; the rows are whatever the procedure selects.
            SqlCommand cmd = new SqlCommand("dbo.GetCountryList ");
            cmd.CommandType = CommandType.StoredProcedure;
            SqlHelper helper = new SqlHelper();
            dt = helper.GetDataTable(cmd);
            return dt;
        }

        /// <summary>
        /// To get the vendor status list
        /// </summary>
        /// <returns></returns>
        public DataTable GetStatusList()
        {
            // Same pattern as the other list reads: no parameters, one table back.
            SqlCommand cmd = new SqlCommand("dbo.GetStatusforVendor ");
            cmd.CommandType = CommandType.StoredProcedure;
            SqlHelper helper = new SqlHelper();
            dt = helper.GetDataTable(cmd);
            return dt;
        }

        /// <summary>
        /// To get the list of vendors
        /// </summary>
        /// <returns></returns>
        public DataTable GetVendorDetails()
        {
            // The bracketed schema and name form resolves to the same procedure as the unbracketed
            // form used elsewhere.
            SqlCommand cmd = new SqlCommand("[dbo].[GetVendorDetails]");
            cmd.CommandType = CommandType.StoredProcedure;
            SqlHelper helper = new SqlHelper();
            dt = helper.GetDataTable(cmd);
            return dt;
        }


        /// <summary>
        /// To update the vendor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="address"></param>
        /// <param name="Tier"></param>
        /// <param name="VendorStatus"></param>
        /// <param name="Audience"></param>
        /// <param name="Methodolgy"></param>
        /// <param name="Remarks"></param>
        /// <param name="Country"></param>
        /// <param name="LogId"></param>
        /// <returns></returns>
        public string UpdateVendor(int id, string name, string address, int Tier, string VendorStatus, string Audience, string Methodolgy, string Remarks, string Country, int LogId)
        {
            // Starts empty and is replaced by the output parameter's text after execution.
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            SqlCommand cmd = new SqlCommand("dbo.UpdateVendor");
            cmd.CommandType = CommandType.StoredProcedure;
            // SqlClient matches stored procedure parameters by name, not by the order they are
            // added. The parameter names here must match those the procedure declares, including
            // their spelling.
            cmd.Parameters.AddWithValue("@ID", id);
            // AddWithValue infers the SQL type from the runtime value, so strings go as NVarChar.
            // A null string leaves the parameter with no value, and the procedure then treats it
            // as not supplied.
            cmd.Parameters.AddWithValue("@VendorName", name);
            cmd.Parameters.AddWithValue("@VenderAdress", address);
            // Tier is an int, so it is sent as Int with no range check here.
            cmd.Parameters.AddWithValue("@Tier", Tier);
            cmd.Parameters.AddWithValue("@Vendorstatus", VendorStatus);
            cmd.Parameters.AddWithValue("@Country", Country);
            cmd.Parameters.AddWithValue("@Audience", Audience);
            cmd.Parameters.AddWithValue("@Methodolgy", Methodolgy);
            cmd.Parameters.AddWithValue("@Remarks", Remarks);
            // The caller's log id is recorded as the modifier. Insert passes it as @CreatedBy and
            // delete as @UserID.
            cmd.Parameters.AddWithValue("@ModifiedBy", LogId);
            // Output-only parameter through which the procedure reports its outcome as text.
            cmd.Parameters.Add(new SqlParameter("@status", SqlDbType.VarChar)).Direction = ParameterDirection.Output;
            // A variable-length output parameter needs a Size before execution or SqlClient
            // rejects the command. Any text longer than 250 characters comes back cut to that
            // length.
            cmd.Parameters["@status"].Size = 250;
            // Output parameter values are filled in only after the command has run, so the read
            // below must follow this call.
            helper.ExecuteNonQuery(cmd);
            // If the procedure never sets @status, Value is DBNull and ToString gives an empty
            // string. The caller then gets "" instead of an exception.
            status = cmd.Parameters["@status"].Value.ToString();
            return status;
        }


/// <summary>
/// To update the vendor
/// </summary>
/// <param name="id"></param>
/// <param name="name"></param>
/// <param name="address"></param>
/// <param name="Tier"></param>
/// <param name="VendorStatus"></param>
/// <param name="Audience"></param>
/// <param name="Methodolgy"></param>
/// <param name="Remarks"></param>
/// <param name="Country"></param>
/// <param name="BookPath"></param>
/// <param name="RatePath"></param>
/// <param name="E28Path"></param>
/// <param name="LogId"></param>
/// <returns></returns>
        public string UpdateVendorDetails(int id, string name, string address, int Tier, string VendorStatus, string Audience, string Methodolgy, string Remarks, string Country,string BookPath,string RatePath,string E28Path, int LogId)
        {
            // Same flow as UpdateVendor, with three more file path values sent to a different
            // procedure.
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            SqlCommand cmd = new SqlCommand("dbo.UpdateVendorDetails");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ID", id);
            cmd.Parameters.AddWithValue("@VendorName", name);
            cmd.Parameters.AddWithValue("@VenderAdress", address);
            cmd.Parameters.AddWithValue("@Tier", Tier);
            cmd.Parameters.AddWithValue("@Vendorstatus", VendorStatus);
            cmd.Parameters.AddWithValue("@Country", Country);
            cmd.Parameters.AddWithValue("@Audience", Audience);
            cmd.Parameters.AddWithValue("@Methodolgy", Methodolgy);
            cmd.Parameters.AddWithValue("@Remarks", Remarks);
            // Parameters are bound by name, so the order here differs from the argument order
            // BookPath, RatePath, E28Path without any effect. Each argument still has to go to its
            // matching parameter name: E28Path to @E28Path, BookPath to @PanelBookPath, RatePath
            // to @RateCardPath.
            cmd.Parameters.AddWithValue("@E28Path", E28Path);
            cmd.Parameters.AddWithValue("@PanelBookPath", BookPath);
            cmd.Parameters.AddWithValue("@RateCardPath", RatePath);
            cmd.Parameters.AddWithValue("@ModifiedBy", LogId);
            cmd.Parameters.Add(new SqlParameter("@status", SqlDbType.VarChar)).Direction = ParameterDirection.Output;
            cmd.Parameters["@status"].Size = 250;
            helper.ExecuteNonQuery(cmd);
            status = cmd.Parameters["@status"].Value.ToString();
            return status;
        }

        /// <summary>
        /// To delete the vendor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="LogId"></param>
        /// <returns></returns>
        public string DeleteVendorDetails(int id, int LogId)
        {
            // Only the id and the acting user are sent. Whatever the delete does is decided by the
            // procedure, and its outcome comes back as the status text.
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            SqlCommand cmd = new SqlCommand("dbo.DeleteVendorDetails");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ID", id);
            cmd.Parameters.AddWithValue("@UserID", LogId);
            cmd.Parameters.Add(new SqlParameter("@status", SqlDbType.VarChar)).Direction = ParameterDirection.Output;
            cmd.Parameters["@status"].Size = 250;
            helper.ExecuteNonQuery(cmd);
            status = cmd.Parameters["@status"].Value.ToString();
            return status;
        }
        /// <summary>
        /// To insert the vendors
        /// </summary>
        /// <param name="name"></param>
        /// <param name="address"></param>
        /// <param name="Tier"></param>
        /// <param name="VendorStatus"></param>
        /// <param name="Audience"></param>
        /// <param name="Methodolgy"></param>
        /// <param name="Remarks"></param>
        /// <param name="Country"></param>
        /// <param name="BookPath"></param>
        /// <param name="RatePath"></param>
        /// <param name="E28Path"></param>
        /// <param name="LogId"></param>
        /// <returns></returns>
        public string InsertVendorDetails(string name, string address, int Tier, string VendorStatus, string Audience, string Methodolgy, string Remarks, string Country, string BookPath, string RatePath, string E28Path, int LogId)
        {
            // No @ID is passed on insert, and the method returns only the status text, not a new
            // row's id.
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            SqlCommand cmd = new SqlCommand("dbo.InsertVendorDetails");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@VendorName", name);
            cmd.Parameters.AddWithValue("@VenderAdress", address);
            cmd.Parameters.AddWithValue("@Tier", Tier);
            cmd.Parameters.AddWithValue("@Vendorstatus", VendorStatus);
            cmd.Parameters.AddWithValue("@Country", Country);
            cmd.Parameters.AddWithValue("@Audience", Audience);
            cmd.Parameters.AddWithValue("@Methodolgy", Methodolgy);
            cmd.Parameters.AddWithValue("@Remarks", Remarks);
            cmd.Parameters.AddWithValue("@E28Path", E28Path);
            cmd.Parameters.AddWithValue("@PanelBookPath", BookPath);
            cmd.Parameters.AddWithValue("@RateCardPath", RatePath);
            // The acting user goes in as @CreatedBy, not @ModifiedBy as in the update methods.
            cmd.Parameters.AddWithValue("@CreatedBy", LogId);
            // Same 250-character output status pattern as the update and delete methods.
            cmd.Parameters.Add(new SqlParameter("@status", SqlDbType.VarChar)).Direction = ParameterDirection.Output;
            cmd.Parameters["@status"].Size = 250;
            helper.ExecuteNonQuery(cmd);
            status = cmd.Parameters["@status"].Value.ToString();
            return status;
        }

        /// <summary>
        /// To Ssarch from the list based on the name
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        public DataTable SearchVendorDetails(string Name)
        {
            // Initialized here but never assigned or returned; the method returns only the table.
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            SqlCommand cmd = new SqlCommand("dbo.SearchBasedonName");
            cmd.CommandType = CommandType.StoredProcedure;
            // The name is passed through unchanged. How it is matched, whether exactly or
            // partially, is up to the procedure.
            cmd.Parameters.AddWithValue("@VendorName", Name);          
            dt = helper.GetDataTable(cmd);
            return dt;
        }

        /// <summary>
        /// To Ssarch from the list based on the Country
        /// </summary>
        /// <param name="Country"></param>
        /// <returns></returns>
        public DataTable SearchDetails(string Country)
        {
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            // Filters by country alone, through a procedure different from the name-only and
            // name-plus-country searches.
            SqlCommand cmd = new SqlCommand("dbo.SearchBasedonCountry");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@Country", Country);
            dt = helper.GetDataTable(cmd);
            return dt;
        }

        /// <summary>
        /// To Ssarch from the list based on the name and country
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Country"></param>
        /// <returns></returns>
        public DataTable SearchVendorDetails(string Name, string Country)
        {
            // Overload taking both filters. C# picks between the two SearchVendorDetails methods
            // by argument count, and each runs a different procedure.
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            SqlCommand cmd = new SqlCommand("dbo.SearchVendorDetails");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@VendorName", Name);
            cmd.Parameters.AddWithValue("@Country", Country);
            dt = helper.GetDataTable(cmd);
            return dt;
        }

        /// <summary>
        /// To Edit data
        /// </summary>
        /// <returns></returns>
        public DataTable GetDataonEdit(int ID)
        {
            SqlCommand cmd = new SqlCommand("dbo.GetDataonEdit ");
            cmd.CommandType = CommandType.StoredProcedure;
            // Looks up a single vendor id; an id with no matching row gives whatever empty result
            // the procedure returns.
            cmd.Parameters.AddWithValue("@ID", ID);
            SqlHelper helper = new SqlHelper();
            dt = helper.GetDataTable(cmd);
            return dt;
        }

        /// <summary>
        /// To link the rattings
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public DataTable GetDataonEditlink(int ID)
        {
            // Takes the same id as GetDataonEdit but runs a different procedure, so the two return
            // separate result sets for one vendor.
            SqlCommand cmd = new SqlCommand("dbo.GetDataonEditlink ");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ID", ID);
            SqlHelper helper = new SqlHelper();
            dt = helper.GetDataTable(cmd);
            return dt;
        }

        /// <summary>
        /// To Get the path for the file
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetFilepath(int ID)
        {
            // Returns a single string rather than a table, read through the output parameter. The
            // procedure's stored value is therefore limited to 250 characters.
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            SqlCommand cmd = new SqlCommand("dbo.[GetFilepath]");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ID", ID);
            cmd.Parameters.Add(new SqlParameter("@status", SqlDbType.VarChar)).Direction = ParameterDirection.Output;
            cmd.Parameters["@status"].Size = 250;
            // ExecuteNonQuery ignores any rows the procedure selects; only the output parameter is
            // read afterward.
            helper.ExecuteNonQuery(cmd);
            status = cmd.Parameters["@status"].Value.ToString();
            return status;
        }

        /// <summary>
        /// To Get the path for the file
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetRatepath(int ID)
        {
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            // Same output-parameter lookup as GetFilepath, run against a different procedure.
            SqlCommand cmd = new SqlCommand("dbo.[GetRatepath]");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ID", ID);
            cmd.Parameters.Add(new SqlParameter("@status", SqlDbType.VarChar)).Direction = ParameterDirection.Output;
            cmd.Parameters["@status"].Size = 250;
            helper.ExecuteNonQuery(cmd);
            status = cmd.Parameters["@status"].Value.ToString();
            return status;
        }

        /// <summary>
        /// To Get the path for the file
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetEpath(int ID)
        {
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            // Third path lookup with the same shape. Like the other two, it returns "" when the
            // procedure leaves the output null.
            SqlCommand cmd = new SqlCommand("dbo.[GetEpath]");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ID", ID);
            cmd.Parameters.Add(new SqlParameter("@status", SqlDbType.VarChar)).Direction = ParameterDirection.Output;
            cmd.Parameters["@status"].Size = 250;
            helper.ExecuteNonQuery(cmd);
            status = cmd.Parameters["@status"].Value.ToString();
            return status;
        }
        #endregion

        #region Ratings

        /// <summary>
        /// To Insert the ratings
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="VendorId"></param>
        /// <param name="Feasibility"></param>
        /// <param name="PriceCompetiveness"></param>
        /// <param name="QualityOfSamples"></param>
        /// <param name="Delivery"></param>
        /// <param name="PositiveComments"></param>
        /// <param name="NegativeComments"></param>
        /// <param name="Rating"></param>
        /// <param name="LogId"></param>
        /// <returns></returns>
        public string InsertRatings(int ProjectId,int VendorId,decimal Feasibility,decimal PriceCompetiveness,decimal QualityOfSamples,decimal Delivery,string PositiveComments,string NegativeComments,decimal Rating,int LogId)
        {
            // Each score is sent as a decimal, and AddWithValue sets precision and scale from the
            // value passed. The overall Rating comes from the caller and is not calculated or
            // checked against the other scores here.
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            SqlCommand cmd = new SqlCommand("dbo.InsertRating");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@ProjectId", ProjectId);
            cmd.Parameters.AddWithValue("@VendorId", VendorId);
            cmd.Parameters.AddWithValue("@Feasibility", Feasibility);
            cmd.Parameters.AddWithValue("@PriceCompetiveness", PriceCompetiveness);
            cmd.Parameters.AddWithValue("@QualityOfSamples", QualityOfSamples);
            cmd.Parameters.AddWithValue("@Delivery", Delivery);
            // Comment strings follow the same null rule as other string parameters: null is not
            // sent at all, while an empty string is sent as empty.
            cmd.Parameters.AddWithValue("@PositiveComments", PositiveComments);
            cmd.Parameters.AddWithValue("@NegativeComments", NegativeComments);
            cmd.Parameters.AddWithValue("@Rating", Rating);          
            cmd.Parameters.AddWithValue("@CreatedBy", LogId);
            // The procedure's outcome comes back as text through @status, with the same
            // 250-character limit.
            cmd.Parameters.Add(new SqlParameter("@status", SqlDbType.VarChar)).Direction = ParameterDirection.Output;
            cmd.Parameters["@status"].Size = 250;
            helper.ExecuteNonQuery(cmd);
            status = cmd.Parameters["@status"].Value.ToString();
            return status;
        }
        #endregion

        /// <summary>
        /// To get the vendor list for the corresponding project
        /// </summary>
        /// <param name="ProjectID"></param>
        /// <returns></returns>
        public DataTable GetVendorList(int ProjectID)
        {
            // Reads the vendors tied to one project id; no vendor filter is applied here.
            SqlCommand cmd = new SqlCommand("dbo.GetVendorFromProject");
            cmd.CommandType = CommandType.StoredProcedure; 
            cmd.Parameters.AddWithValue("@ProjectID", ProjectID);
            SqlHelper helper = new SqlHelper();
            dt = helper.GetDataTable(cmd);
            return dt;
        }

        /// <summary>
        /// To Get the information text
        /// </summary>
        /// <param name="VendorId"></param>
        /// <returns></returns>
        public DataTable GetInfoText(string VendorId)
        {
            // Initialized but never read in this method.
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            SqlCommand cmd = new SqlCommand("dbo.GetInfoText");
            cmd.CommandType = CommandType.StoredProcedure;
            // Unlike the other methods, the vendor id is a string here, so it is sent as NVarChar
            // rather than Int.
            cmd.Parameters.AddWithValue("@VendorID", VendorId);
            // This call runs the procedure once and discards its rows. The next line runs the same
            // command again to fill the table, so the procedure executes twice per call and any
            // side effects happen twice.
            helper.ExecuteNonQuery(cmd);
            // Reusing the command works because its parameters are unchanged; only this second
            // run's rows are returned.
            dt = helper.GetDataTable(cmd);
            return dt;
        }


        /// <summary>
        /// To Check for vendor ratings
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="VendorId"></param>
        /// <returns></returns>
        public DataTable CheckForRatings(int ProjectId, int VendorId)
        {
            string status = string.Empty;
            SqlHelper helper = new SqlHelper();
            SqlCommand cmd = new SqlCommand("dbo.CheckForRatings");
            cmd.CommandType = CommandType.StoredProcedure;
            // Both ids go as Int parameters. The returned rows are the procedure's result for that
            // project and vendor pair.
            cmd.Parameters.AddWithValue("@ProjectId", ProjectId);
            cmd.Parameters.AddWithValue("@VendorId", VendorId);
            // As in GetInfoText, the procedure runs once here with no result kept, then again
            // through GetDataTable. The caller sees only the second result.
            helper.ExecuteNonQuery(cmd);
            dt = helper.GetDataTable(cmd);
            return dt;
        }

        /// <summary>
        /// To the Get Detailed list of ratings
        /// </summary>
        /// <param name="VendorID"></param>
        /// <returns></returns>
        public DataTable GetdetailedRatinglist(int VendorID)
        {
            // Reads all rating rows for one vendor id across projects. Any grouping or ordering
            // comes from the procedure.
            SqlCommand cmd = new SqlCommand("dbo.GetdetailedRatinglist ");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@VendorID", VendorID);
            SqlHelper helper = new SqlHelper();
            // Stores the table in the shared field and returns that same reference.
            dt = helper.GetDataTable(cmd);
            return dt;
        }

    }
}
