/*
 * Reads FAQ categories through the generic base class. One overload fetches without criteria and
 * the other passes key/value filters; both set AppendGetSetAfterProcName first.
 */
namespace PMSBL.Manager
{
    using PMSBL.Entity;
    using PMSLIB;
    using PMSDAL;
    using System.Data.SqlClient;
    using System.Collections.Generic;

    public class FAQCategoryManager : BaseParentChildEntity<FAQCategory>
    {
        #region Methods

        #region FAQ Category
        /// <summary>
        /// Function for FAQ Category Get.
        /// </summary>
        public List<FAQCategory> GetFAQCategoy()
        {
            this.AppendGetSetAfterProcName = true;
            return this.Get();
        }

        /// <summary>
        /// Function for Get FAQ 
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<FAQCategory> GetFAQCategoy(List<KeyValuePair<string, object>> list)
        {
            // With no constructor in this class, each overload sets the flag itself before calling
            // Get, so either overload can be called first.
            this.AppendGetSetAfterProcName = true;
            return this.Get(list);
        }
        #endregion FAQ Category

        #endregion Methods

    }
}
