/*
 * Reads FAQs in two ways. GetFAQ delegates filtered lookups to the inherited Get. FAQGet calls the
 * dbo.FAQGet procedure itself for one category and returns the raw DataTable.
 */
namespace PMSBL.Manager
{
    using PMSBL.Entity;
    using PMSLIB;
    using PMSDAL;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.Generic;

    public class FAQManager : BaseParentChildEntity<FAQ>
    {
        #region Methods

        #region FAQ
        /// <summary>
        /// Function for Get FAQ 
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<FAQ> GetFAQ(List<KeyValuePair<string, object>> list)
        {
            this.AppendGetSetAfterProcName = true;
            return this.Get(list);
        }
        /// <summary>
        /// FAQ Get
        /// </summary>
        /// <param name="faqCategoryID">the FAQCategoryID</param>
        /// <returns>A DataTable object with FAQ</returns>
        public DataTable FAQGet(int faqCategoryID)
        {
            // FAQGet has no try/catch, so a database exception propagates to the caller. The empty
            // table assigned here is replaced by whatever SqlHelper.GetDataTable returns.
            DataTable dt = new DataTable();

            SqlParameter[] paramArray = new SqlParameter[] {
                new SqlParameter("@FAQCategoryID", faqCategoryID)
            };

            SqlCommand cmd = new SqlCommand("dbo.FAQGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(paramArray);
            
                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable(cmd);

            return dt;
        }

        #endregion FAQ

        #endregion Methods

    }
}
