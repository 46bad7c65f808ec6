/*
 * Reads, saves and deletes per-market header and footer style records and lists market themes
 * through dbo stored procedures called with SqlHelper. Error handling differs by method: the
 * parameterless StyleGet logs and rethrows, DeleteStyle and SaveStyle log and return false, and
 * MarketThemeGet and StyleGet(int) let exceptions propagate without logging.
 */
using System;
using System.Collections.Generic;
using PMSLIB;
using PMSDAL;
using PMSBL.Entity;
using System.Data;
using System.Data.SqlClient;
namespace PMSBL.Manager
{

    public class StyleManager : BaseParentChildEntity<PSStyle>
    {
        public List<PMSBL.Entity.PSStyle> StyleGet()
        {
            List<PMSBL.Entity.PSStyle> olstStyle = null;
            try
            {
                SqlCommand objSqlCommand = new SqlCommand("dbo.StyleGet");
                objSqlCommand.CommandType = CommandType.StoredProcedure;
                SqlHelper objDb = new SqlHelper();

                DataSet oDs = objDb.GetDataSet(objSqlCommand);
                // Returns null, not an empty list, when the procedure yields no table or no rows.
                if (oDs != null && oDs.Tables.Count > 0 && oDs.Tables[0].Rows.Count > 0)
                    olstStyle = oDs.Tables[0].ConvertToList<PMSBL.Entity.PSStyle>();

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                // Rethrown after logging, so the caller still sees the failure.
                throw;

            }
            return olstStyle;
        }

        public List<PMSBL.Entity.Market> MarketThemeGet()
        {
            List<PMSBL.Entity.Market> olstMarket = null;

            SqlCommand objSqlCommand = new SqlCommand("dbo.MarketThemeGet");
            objSqlCommand.CommandType = CommandType.StoredProcedure;
            SqlHelper objDb = new SqlHelper();

            DataTable objDataTbl = objDb.GetDataTable(objSqlCommand);
            // Unlike the parameterless StyleGet there is no row-count check; the whole table is
            // converted.
            olstMarket = objDataTbl.ConvertToList<PMSBL.Entity.Market>();

            return olstMarket;
        }

        public bool DeleteStyle(string MarketID)
        {
            bool retStatus = false;
            List<KeyValuePair<string, string>> paramlist = new List<KeyValuePair<string, string>>();
            try
            {
                // MarketID is passed as a string; the result table is discarded, and true means
                // only that no exception occurred.
                paramlist.Add(new KeyValuePair<string, string>("MarketID", MarketID));

                SqlHelper objDb = new SqlHelper();
                objDb.GetDataTable("dbo.StyleDelete", paramlist);
                retStatus = true;
            }
            catch (Exception ex)
            {
                retStatus = false;
                ExceptionLogger.Log(ex);
            }
            return retStatus;
        }

        public List<PMSBL.Entity.PSStyle> StyleGet(int MarketID)
        {
            List<PMSBL.Entity.PSStyle> olstStyle = null;

            SqlParameter[] arrParam = new SqlParameter[1];
            arrParam[0] = new SqlParameter("@MarketID", MarketID);
            // Same dbo.StyleGet procedure as the parameterless overload, narrowed by @MarketID,
            // with the whole result table converted and no row check.
            SqlCommand objSqlCommand = new SqlCommand("dbo.StyleGet");
            objSqlCommand.CommandType = CommandType.StoredProcedure;
            objSqlCommand.Parameters.AddRange(arrParam);
            SqlHelper objDb = new SqlHelper();
            DataTable objDataTbl = objDb.GetDataTable(objSqlCommand);
            olstStyle = objDataTbl.ConvertToList<PMSBL.Entity.PSStyle>();

            return olstStyle;
        }

        public bool SaveStyle(PMSBL.Entity.PSStyle _Style)
        {
            bool blnRetStatus = false;
            List<PSStyle> hvcStyle = null; ;
            List<string> olstStyle = new List<string>();
            try
            {
                SqlParameter[] arrParam = new SqlParameter[3];
                arrParam[0] = new SqlParameter("@MarketID", _Style.MarketID);
                arrParam[1] = new SqlParameter("@HeaderFilePath", _Style.HeaderFilePath);
                arrParam[2] = new SqlParameter("@FooterFilePath", _Style.FooterFilePath);

                SqlCommand objCmd = new SqlCommand("dbo.StyleSave");
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Parameters.AddRange(arrParam);
                SqlHelper objDb = new SqlHelper();


                DataTable objDataTbl = objDb.GetDataTable(objCmd);
                // Success is signalled by dbo.StyleSave returning at least one row; an empty
                // result or an exception gives false.
                if(objDataTbl.Rows.Count > 0)
                {
                    blnRetStatus = true;
                      
                }
              
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return blnRetStatus;
        }
    }
}
