/*
 * Reads account entities and saves client records through stored procedures, using SqlHelper for
 * database access and the inherited ConvertToEntity and ConvertToEntityList to map rows to
 * AccountEntity objects. Each method builds its own SqlHelper and command, so the methods share no
 * state and can be called in any order. The read methods fall back to a fresh empty entity or list
 * when the query yields no rows, and the save method hands back the DataSet the procedure
 * produces.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PMSBL.Entity;
using PMSDAL;

namespace PMSBL.Manager
{
    public class AccountEntityManager : BaseParentChildEntity<PMSBL.Entity.AccountEntity>
    {
        public AccountEntityManager() { }
        
        /// <summary>
        /// The id is sent as a string parameter, and only the first returned row is mapped, so any
        /// extra rows are ignored.
        /// </summary>
        public PMSBL.Entity.AccountEntity autofillbasedonaccountentity(int accountentityid)
        {
            var res = new PMSBL.Entity.AccountEntity();
            var objents = new DataTable();
            List<KeyValuePair<string, string>> kvp = new List<KeyValuePair<string, string>>();
            kvp.Add(new KeyValuePair<string, string>("@accountentityid", accountentityid.ToStringSafe()));
            var objx1 = new SqlHelper();
            objents = objx1.GetDataTable("dbo.spLoadFieldsbasedonAccountEntity", kvp);
            // A null table or zero rows leaves res as the new, empty AccountEntity, so an unknown
            // id yields an empty entity rather than procedure data.
            if (objents != null && objents.Rows.Count > 0)
            {
               res = ConvertToEntity<PMSBL.Entity.AccountEntity>(objents.Rows[0]);
            }
            return res;
        }

        public List<PMSBL.Entity.AccountEntity> FillaccountentityfromDB()
        {
            PMSBL.Entity.AccountEntity ents = new PMSBL.Entity.AccountEntity();
            List<PMSBL.Entity.AccountEntity> ents1 = new List<PMSBL.Entity.AccountEntity>();
            var objents = new DataTable();
            SqlCommand comm = new SqlCommand();
            SqlHelper objx1 = new SqlHelper();
            comm.CommandType = CommandType.StoredProcedure;
            comm.CommandText = "dbo.SPgetaccountentitydetails";
            objents = objx1.GetDataTable(comm);
            // With a null table or no rows the caller gets the empty list created above, not null.
            if (objents != null && objents.Rows.Count > 0)
            {
                ents1 = ConvertToEntityList<PMSBL.Entity.AccountEntity>(objents);
            }
            return ents1;
        }
        public DataSet SaveRfpClient(AccountEntityRequest request)
        {
            DataSet ds = new DataSet();
            // Any failure while building or running the command is logged and swallowed, so on
            // error the caller gets the empty DataSet created above and cannot tell it apart from
            // a procedure that returned no tables.
            try
            {
                SqlCommand commd = new SqlCommand();
                SqlHelper sqlobj = new SqlHelper();
                commd.CommandType = CommandType.StoredProcedure;
                commd.CommandText = "dbo.SaveRfpClientDetails";
                // The request's PhoneNumber property is bound to @PhoneNo; every other parameter
                // name matches its property name.
                SqlParameter[] param ={      
                             new SqlParameter("@OriginParentName", request.OriginParentName),
                            new SqlParameter("@AccountManager", request.AccountManager),
                            new SqlParameter("@ADLead", request.ADLead),
                            new SqlParameter("@AccountFocus", request.AccountFocus),
                            new SqlParameter("@City", request.City),
                            new SqlParameter("@ClientName", request.ClientName),
                            new SqlParameter("@OfficeLocation", request.OfficeLocation),
                            new SqlParameter("@EmailId", request.EmailId),
                            new SqlParameter("@CreatedBy", request.CreatedBy),
                            new SqlParameter("@Region", request.Region),
                            new SqlParameter("@SalesOwner", request.SalesOwner),
                            new SqlParameter("@Designation", request.Designation),
                             new SqlParameter("@PhoneNo", request.PhoneNumber)
                };
                commd.Parameters.AddRange(param);                
                ds = sqlobj.GetDataSet(commd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return ds;

        }
    }
}
