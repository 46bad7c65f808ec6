/*
 * Reads QuestionCategory records through the base parent-child entity class, setting
 * AppendGetSetAfterProcName before every Get.
 */
namespace PMSBL.Manager
{
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using PMSBL.Entity;
    using PMSDAL;

    public class QuestionCategoryManager : BaseParentChildEntity<QuestionCategory>
    {
        public QuestionCategoryManager()
        {
        }

        public List<QuestionCategory> QuestionCategoryGet()
        {
            this.AppendGetSetAfterProcName = true;
            List<QuestionCategory> questionCategoryList = this.Get();
            return questionCategoryList;
        }

        /// <summary>
        /// Makes exactly the same base Get call as QuestionCategoryGet(), so both return the same
        /// list.
        /// </summary>
        public List<QuestionCategory> QuestionCategoryExternalSampleGet()
        {
            this.AppendGetSetAfterProcName = true;
            List<QuestionCategory> questionCategoryList = this.Get();
            return questionCategoryList;
        }

        /// <summary>
        /// Hands the caller's key/value filters straight to the base Get.
        /// </summary>
        public List<QuestionCategory> QuestionCategoryGet(List<KeyValuePair<string, object>> list)
        {
            this.AppendGetSetAfterProcName = true;
            List<QuestionCategory> questionCategoryList = this.Get(list);

            return questionCategoryList;
        }
    }
}
