/*
 * Reads every row of the BidExecutive table with one unfiltered query, fills a DataTable through
 * SqlHelper, and converts its rows into a list of BidExecutive entities for callers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PMSDAL;

namespace PMSBL.Manager
{
    public class BidExecutiveManager : BaseParentChildEntity<PMSBL.Entity.BidExecutive>
    {
        public BidExecutiveManager()
        {
        }

        public System.Collections.Generic.List<Entity.BidExecutive> GetExecutiveList()
        {
            var response = new List<Entity.BidExecutive>();
            DataTable resultDatatable = new DataTable();
            try
            {

                SqlCommand objCommand = new SqlCommand("Select * from BidExecutive");
                SqlHelper objSqlHelper = new SqlHelper();

                resultDatatable = objSqlHelper.GetDataTable(objCommand);
                // Rows are mapped only after the whole table has loaded; a query error skips this
                // step and is rethrown below.
                response = resultDatatable.ConvertToList<Entity.BidExecutive>();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return response;
        }

        
    }
}
