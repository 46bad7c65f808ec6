/*
 * Supplies DataTables for account-entity and bid-executive lookups by calling stored procedures
 * through PMSDAL.SqlHelper. One method sends the chosen account entity id as a string parameter to
 * fetch that entity's details. The other two take no parameters and return whole lists. Tables are
 * passed back as SqlHelper returns them, with no row checks.
 */
using System.Collections.Generic;
using PMSBL.Entity;
using System.Data;
using PMSDAL;

using System.Transactions;
using System.Data.SqlClient;
using System.MyExtensionMethods;

namespace PMSBL.Manager
{
    public class RfpManager : BaseParentChildEntity<User>
    {
        public System.Data.DataTable autofillbasedonaccountentity(int accountentityid)
        {
            List<KeyValuePair<string, string>> plist = new List<KeyValuePair<string, string>>();

            // The id is sent as a string pair built with ToStringSafe, because this GetDataTable
            // overload takes List<KeyValuePair<string,string>>. For example, an id of 12 reaches
            // the procedure as "12".
            plist.Add(new KeyValuePair<string, string>("@accountentityid", accountentityid.ToStringSafe()));

            PMSDAL.SqlHelper helper = new PMSDAL.SqlHelper();
            DataTable bidentityDetails = helper.GetDataTable("dbo.SPgetdetails", plist);
            return bidentityDetails;
        }
        public System.Data.DataTable FillaccountentityfromDB()
        {
            PMSDAL.SqlHelper helper = new PMSDAL.SqlHelper();
            System.Data.SqlClient.SqlCommand queryCommand = new System.Data.SqlClient.SqlCommand();
            queryCommand.CommandType = System.Data.CommandType.StoredProcedure;
            queryCommand.CommandText = "dbo.SPgetaccountentitydetails";
            DataTable accountentityDetails = helper.GetDataTable(queryCommand);

            return accountentityDetails;
        }
        public System.Data.DataTable FillbidexecutivenamefromDB()
        {
            PMSDAL.SqlHelper helper = new PMSDAL.SqlHelper();
            System.Data.SqlClient.SqlCommand queryCommand = new System.Data.SqlClient.SqlCommand();
            queryCommand.CommandType = System.Data.CommandType.StoredProcedure;
            queryCommand.CommandText = "dbo.spgetbidexecutivename";
            // The local is named accountentityDetails, but it holds the spgetbidexecutivename
            // result.
            DataTable accountentityDetails = helper.GetDataTable(queryCommand);

            return accountentityDetails;
        }


        #region Constructors
        public RfpManager()
            : base()
        {

        }
        #endregion
    }
}
