namespace PMSBL.Manager
{
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.Generic;

    using PMSBL.Entity;
    using PMSDAL;
    using PMSLIB;
    using PMSBL.Common;
    using BizLogic.Manager;
    using System;

    public class FinishingPageTemplateManager : BaseParentChildEntity<FinishingPageTemplate>, IDisposable
    {
        #region Constructor
        public FinishingPageTemplateManager()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Function for Finishing Page Template Save.
        /// </summary>
        /// <param name="fpt">FinishingPageTemplate object</param>
        /// <returns>A Boolean value of True if the Data perfromed normally or False if any exception occure.</returns>
        public bool FinishingPageTemplateSave(FinishingPageTemplate fpt)
        {
            // MarketID is not saved, so it is excluded, and this list persists on the instance
            // afterwards.
            this.ExcludedFieldsForSave = new string[] { "MarketID" };
            this.AppendGetSetAfterProcName = true;
            FinishingPageTemplate finishingPageTemplate = this.Save(fpt, this.ExcludedFieldsForSave);
            // Save returns its argument when it fails, so a template still without an ID was not saved.
            if (finishingPageTemplate == null || finishingPageTemplate.ID == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Function for Finishing Page Template Get.
        /// </summary>
        /// /// <param name="list"></param>
        /// <returns></returns>
        public List<FinishingPageTemplate> GetFinishingPageTemplate(List<KeyValuePair<string, object>> list)
        {
            this.AppendGetSetAfterProcName = true;
            return this.Get(list);
        }


        /// <summary>
        /// Reads the ending-page content from dbo.FinishingPageTemplateContentGet, not from a
        /// procedure named after this method.
        /// </summary>
        public DataTable SurveyEndContentTemplateGet(int LanguageID)
        {
            List<KeyValuePair<string, string>> paramList = new List<KeyValuePair<string, string>>();
            // The language id is sent as text, for example 3 becomes "3".
            paramList.Add(new KeyValuePair<string, string>("@LanguageID", LanguageID.ToString()));

            SqlHelper sqlHelper = new SqlHelper();
            DataTable dt = sqlHelper.GetDataTable("dbo.FinishingPageTemplateContentGet", paramList);

            return dt;
        }

        /// <summary>
        /// To Dispose Object
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
