/*
 * Manages clients, partly through the Get and Save methods inherited from
 * BaseParentChildEntity<Client> and partly through direct SqlHelper calls for seed values, id/name
 * pairs, the grid table and deletion. AppendGetSetAfterProcName is set to true right before each
 * inherited Get or Save, since it is instance state on the base class. Dispose releases nothing,
 * so wrapping an instance in using has no effect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PMSDAL;
using System.Web;
using PMSLIB;
namespace PMSBL.Manager
{
    public class ClientManager : BaseParentChildEntity<PMSBL.Entity.Client>, IDisposable
    {
        /// <summary>
        /// To get the clients of the given market
        /// </summary>
        public List<PMSBL.Entity.Client> ClientGet(PMSBL.Entity.Client client)
        {
            AppendGetSetAfterProcName = true;
            var list = Get("MarketId", client.MarketId);
            return list;

        }
        public List<KeyValuePair<string, string>> GetSeedValue(int marketID)
        {
            List<KeyValuePair<string, string>> seedValue = new List<KeyValuePair<string, string>>();
            seedValue.Add(new KeyValuePair<string, string>("@MarketId", marketID.ToString()));
            var seedValueCollection = new List<KeyValuePair<string, string>>(); ;
            var helper = new SqlHelper();
            foreach (DataRow row in helper.GetDataTable("ClientGetSeedValues", seedValue).Rows)
            {
                seedValueCollection.Add(new KeyValuePair<string, string>(row[0].ToString(), row[1].ToString()));
            }
            return seedValueCollection;
        }

        public List<PMSBL.Entity.Client> ClientGet(List<KeyValuePair<string, object>> list)
        {
            AppendGetSetAfterProcName = true;
            var clientList = Get(list);
            return clientList;

        }
        public List<KeyValuePair<string, string>> ClientIDNameBind()
        {
            var list = new List<KeyValuePair<string, string>>();
            SqlHelper helper = new SqlHelper();
            // A null parameter list is passed, so ClientIDNameGet runs with no arguments. Column 0
            // of each row becomes the key and column 1 the value.
            foreach (DataRow row in helper.GetDataTable("ClientIDNameGet", null).Rows)
            {
                list.Add(new KeyValuePair<string, string>(row[0].ToString(), row[1].ToString()));
            }
            return list;
        }

        public int ClientAdd(PMSBL.Entity.Client client)
        {
            AppendGetSetAfterProcName = true;
            var returnedClient = Save(client);
            // A null result or an ID of 0 returns 0. Otherwise Convert.ToInt16 narrows the ID, so
            // an ID above 32767 throws OverflowException instead of returning a value.
            if (returnedClient == null || returnedClient.ID == 0)
                return 0;
            return Convert.ToInt16(returnedClient.ID);

        }


        public DataTable ClientBindGrid()
        {
            // Starts as an empty table, so when an exception is logged and swallowed the caller
            // still receives a table, not null.
            DataTable dt = new DataTable();
            try
            {
                SqlHelper _helper = new SqlHelper();
                SqlCommand sqlCmd = new SqlCommand();
                sqlCmd = new SqlCommand("dbo.ClientGetNew");
                sqlCmd.CommandType = CommandType.StoredProcedure;
                dt = _helper.GetDataTable(sqlCmd);
            }
            catch (Exception Ex)
            {
                ExceptionLogger.Log(Ex);
            }
            return dt;
        }

        public int DeleteClient(int ClientId)
        {
            int Flag;
            SqlHelper _helper = new SqlHelper();
            SqlCommand sqlCmd = new SqlCommand();

            try
            {
                sqlCmd = new SqlCommand("dbo.ClientDelete");
                sqlCmd.CommandType = CommandType.StoredProcedure;
                sqlCmd.Parameters.AddWithValue("@ID", ClientId);
            }
            catch (Exception Ex)
            {
                ExceptionLogger.Log(Ex);
            }
            // The flag is the scalar that dbo.ClientDelete returns. A null result becomes 0
            // through Convert.ToInt16.
            Flag = Convert.ToInt16(_helper.ExecuteScalar(sqlCmd));
            return Flag;
        }


        public void Dispose()
        {
        }
    }
}
