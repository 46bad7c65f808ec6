/*
 * Manages static page records through the generic base class, with two reads and the delete going
 * straight to stored procedures via SqlHelper. The constructor configures the base class once per
 * instance: it lists fields left out of saves and maps the Market and Country child entities. Each
 * base-delegating method sets AppendGetSetAfterProcName to true before calling into the base.
 */
using System.Collections.Generic;
using PMSLIB;
using System.Data.SqlClient;
using PMSDAL;
using PMSBL.Entity;
using System;

namespace PMSBL.Manager
{
    public class StaticPagesManager : BaseParentChildEntity<PMSBL.Entity.StaticPages>
    {
        public StaticPagesManager()
        {
            // These four entity fields are excluded from saves; SaveStaticPages hands this same
            // array to the base Save explicitly.
            ExcludedFieldsForSave = new string[] { "CreatedByName", "LanguageName", "Display", "LanguageCulture" };
            List<ChildEntityInfo> ocolChildEntityInfoList = new List<ChildEntityInfo>();
            // Each mapping links a parent entity property to a child table's ID column: Market is
            // matched through MarketID, Country through CountryID.
            ocolChildEntityInfoList.Add(new ChildEntityInfo() { ParentProperty = new FieldMapping() { EntityFieldName = "Market", DatabaseFieldName = "MarketID" }, ChildProperty = new FieldMapping() { EntityFieldName = "ID", DatabaseFieldName = "ID" }, TableName = "Market" });
            ocolChildEntityInfoList.Add(new ChildEntityInfo() { ParentProperty = new FieldMapping() { EntityFieldName = "Country", DatabaseFieldName = "CountryID" }, ChildProperty = new FieldMapping() { EntityFieldName = "ID", DatabaseFieldName = "ID" }, TableName = "Country" });
            ChildEntityInfoList = ocolChildEntityInfoList;
        }
        public bool SaveStaticPages(StaticPages staticPages)
        {
            AppendGetSetAfterProcName = true;
            StaticPages StaticPages = base.Save(staticPages,ExcludedFieldsForSave);
            // True only when the base Save returns an entity with a nonzero ID; a null result or
            // an ID of 0 gives false.
            if (StaticPages == null || StaticPages.ID == 0)
                return false;
            else
                return true;
        }
        public List<StaticPages> GetStaticPages(List<KeyValuePair<string, object>> list)
        {
            AppendGetSetAfterProcName = true;
            List<StaticPages> staticPages = base.Get(list);
            return staticPages;
        }
        public List<StaticPages> StaticPagesGet()
        {
            AppendGetSetAfterProcName = true;
            List<StaticPages> staticPages = base.Get();
            return staticPages;
        }
        public List<StaticPages> ParentStaticPagesGet()
        {
            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
            // Only pages whose ParentID is 0 are requested.
            list.Add(new KeyValuePair<string, object>("ParentID", 0));
            AppendGetSetAfterProcName = true;
            List<StaticPages> staticPages = base.Get(list);
            return staticPages;
        }

        public List<StaticPages> StaticPagesGetPortal()
        {
            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
            // Only pages with IsActive set to true are requested.
            list.Add(new KeyValuePair<string, object>("IsActive", true));
            AppendGetSetAfterProcName = true;
            List<StaticPages> staticPages = base.Get(list);
            return staticPages;
        }
        public List<StaticPages>  StaticPagesByPageName(string ID, string PageName)
        {
            List<KeyValuePair<string, string>> paramlist = new List<KeyValuePair<string, string>>();

            // The string ID is sent as MarketID; this method and StaticPagesByID have no
            // try/catch, so database and conversion errors reach the caller.
            paramlist.Add(new KeyValuePair<string, string>("MarketID", ID));
            paramlist.Add(new KeyValuePair<string, string>("PageName", PageName));
            SqlHelper objSqlHelper = new SqlHelper();
            System.Data.DataTable objDataTable = objSqlHelper.GetDataTable("StaticPagesGetPageName", paramlist);
            List<PMSBL.Entity.StaticPages> StaticPagesCollection = objDataTable.ConvertToList<PMSBL.Entity.StaticPages>();
            return StaticPagesCollection; 
        }
        public List<StaticPages> StaticPagesByID(string ID, string PageId)
        {
            List<KeyValuePair<string, string>> paramlist = new List<KeyValuePair<string, string>>();

            paramlist.Add(new KeyValuePair<string, string>("MarketID", ID));
            paramlist.Add(new KeyValuePair<string, string>("PageID", PageId));
            SqlHelper objSqlHelper = new SqlHelper();
            System.Data.DataTable objDataTable = objSqlHelper.GetDataTable("StaticPagesGetID", paramlist);
            List<PMSBL.Entity.StaticPages> StaticPagesCollection = objDataTable.ConvertToList<PMSBL.Entity.StaticPages>();
            return StaticPagesCollection;
        }

        public bool StaticPagesDelete(int StaticPageId)
        {
            bool retVal = false;

            List<KeyValuePair<string, string>> paramlist = new List<KeyValuePair<string, string>>();
            try
            {
                // Returns true whenever the procedure runs without throwing; errors are logged and
                // reported as false.
                paramlist.Add(new KeyValuePair<string, string>("ID", StaticPageId.ToString()));

                SqlHelper objDb = new SqlHelper();
                objDb.GetDataTable("dbo.StaticPagesDelete", paramlist);
                retVal = true;
            }
            catch (Exception ex)
            {
                retVal = false;
                ExceptionLogger.Log(ex);
            }
            return retVal;
        }
    }
}
