/*
 * Saves, reads and deletes PSCatalog records on top of the base parent-child entity class. Reads
 * and the save turn on AppendGetSetAfterProcName before calling the base Get or Save. Delete skips
 * the base class and runs dbo.PSCatalogDelete through SqlHelper with a string parameter list,
 * logging any exception and reporting it as false.
 */
namespace PMSBL.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using PMSBL.Entity;
    using PMSDAL;
    using PMSLIB;
    public class PSCatalogueManager : BaseParentChildEntity<PSCatalog>
    {
        /// <summary>
        /// Leaves MarketName out of the saved fields and reports success only when the base Save
        /// returns an entity with a non-zero ID. A null result or a returned ID of 0 both give
        /// false, while a negative ID gives true. Exceptions thrown by Save are not caught here.
        /// </summary>
        public bool SavePSCatalog(PSCatalog psCatalog)
        {
            this.ExcludedFieldsForSave = new[] { "MarketName" };
            this.AppendGetSetAfterProcName = true;
            PSCatalog objPSCatalog = this.Save(psCatalog, this.ExcludedFieldsForSave);
            if (objPSCatalog != null)
                if (objPSCatalog.ID != 0)
                    return true;
                else return false;
            else
                return false;
        }

        /// <summary>
        /// Get all available samples
        /// </summary>
        public List<PSCatalog> PSCatalogAllGet()
        {
            this.AppendGetSetAfterProcName = true;
            List<PSCatalog> psCatalogList = this.Get();
            return psCatalogList;
        }

        public List<PSCatalog> PSCatalogGet(List<KeyValuePair<string, object>> list)
        {
            this.AppendGetSetAfterProcName = true;
            List<PSCatalog> psCatalogList = this.Get(list);
            return psCatalogList;

        }

        /// <summary>
        /// Both branches return the same object, so a null or zero-ID result reaches the caller
        /// unchanged and must be checked there.
        /// </summary>
        public PSCatalog PSCatalogValueGet(int ID)
        {
            this.AppendGetSetAfterProcName = true;
            PSCatalog objPSCatalog = this.Get(ID);
            if (objPSCatalog != null && objPSCatalog.ID > 0)
            {
                return objPSCatalog;
            }
            return objPSCatalog;

        }

        /// <summary>
        /// Success means only that the procedure call did not throw, since the returned table is
        /// ignored. A null psCatalog throws inside the try, so it is logged and reported as false.
        /// </summary>
        public bool PSCatalogDelete(PSCatalog psCatalog)
        {
            bool isDelete = false;
            List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
            try
            {
                parameters.Add(new KeyValuePair<string, string>("ID", psCatalog.ID.ToString()));
                SqlHelper sqlHelper = new SqlHelper();
                sqlHelper.GetDataTable("dbo.PSCatalogDelete", parameters);
                isDelete = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return isDelete;
        }

        /// <summary>
        /// Get all PSCatalog specific to passed name
        /// </summary>
        public List<PSCatalog> PSCatalogValueGet(PSCatalog pscatalog)
        {
            this.AppendGetSetAfterProcName = true;
            // Filters on ItemName only. A null pscatalog throws before any query runs.
            List<PSCatalog> objPSCatalog = this.Get("ItemName", pscatalog.ItemName);
            return objPSCatalog;
        }
    }

}
