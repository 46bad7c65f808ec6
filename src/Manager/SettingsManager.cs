/*
 * Reads and writes application settings and fetches URL and error-log strings from stored
 * procedures. The list reads, the single-entity reads and the add go through the generic base
 * class, with AppendGetSetAfterProcName set to true first. Delete, multi-key lookup, error log and
 * URL lookups call SqlHelper directly, and each of those catches and logs exceptions, returning
 * false, null, an empty string or an empty list instead of throwing. GetSettings copies selected
 * setting values into static PMSLIBCommon fields, which are shared process-wide state.
 */
using System;
using System.Collections.Generic;
using PMSLIB;
using System.Data;
using PMSDAL;
using System.Data.SqlClient;

namespace PMSBL.Manager
{
    public class SettingsManager : BaseParentChildEntity<PMSBL.Entity.Settings>
    {
        public SettingsManager()
        { }

        public List<PMSBL.Entity.Settings> SettingsAllGet()
        {
            // The flag is instance state on the base class, so every base-delegating method sets
            // it again before its call instead of relying on an earlier call on the same instance.
            AppendGetSetAfterProcName = true;
            List<PMSBL.Entity.Settings> oSettingsCollection = base.Get();
            return oSettingsCollection;
        }

        public List<PMSBL.Entity.Settings> SettingsGet(List<KeyValuePair<string, object>> list)
        {
            AppendGetSetAfterProcName = true;
            List<PMSBL.Entity.Settings> oSettingsCollection = base.Get(list);
            return oSettingsCollection;
        }

        public PMSBL.Entity.Settings SettingsValueGet(int ID)
        {
            AppendGetSetAfterProcName = true;
            // Both branches return the same value, so the caller gets whatever the base Get yields
            // for this ID, including null or an entity whose ID is 0, and must check both.
            PMSBL.Entity.Settings oSettings = base.Get(ID);
            if (oSettings != null && oSettings.ID != 0)
                return oSettings;
            return oSettings;
        }

        public List<PMSBL.Entity.Settings> SettingsValueGet(PMSBL.Entity.Settings set)
        {
            AppendGetSetAfterProcName = true;

            // Looks up by the argument's Key property only; its other fields are ignored.
            List<PMSBL.Entity.Settings> oSettingsCollection = base.Get("Key", set.Key);
            return oSettingsCollection;

        }
        public bool SettingsAdd(PMSBL.Entity.Settings Set)
        {
            AppendGetSetAfterProcName = true;

            // Success means the base Save returned an entity with a nonzero ID; a null result or
            // an ID of 0 yields false.
            PMSBL.Entity.Settings oSettings = base.Save(Set);
            if (oSettings == null || oSettings.ID == 0)
                return false;
            else
                return true;
        }

        public bool SettingsDelete(PMSBL.Entity.Settings set)
        {
            bool blnRetStatus = false;

            List<KeyValuePair<string, string>> paramlist = new List<KeyValuePair<string, string>>();
            try
            {
                // The ID goes in as a string under the name "ID"; GetDataTable is used only to run
                // the procedure and its result is discarded.
                paramlist.Add(new KeyValuePair<string, string>("ID", set.ID.ToString()));

                SqlHelper objDb = new SqlHelper();
                objDb.GetDataTable("dbo.SettingsDelete", paramlist);
                // True here means only that no exception was thrown, not that any row was
                // affected.
                blnRetStatus = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return blnRetStatus;
        }
        public List<PMSBL.Entity.Settings> SettingsMultipleValueGet(PMSBL.Entity.Settings set)
        {
            bool blnRetStatus = false;
            List<PMSBL.Entity.Settings> SettingsCol = new List<PMSBL.Entity.Settings>();
            DataTable SettingsTable = new DataTable();
            List<KeyValuePair<string, string>> paramlist = new List<KeyValuePair<string, string>>();
            try
            {

                // A null Key throws here, is caught and logged below, and the method returns null.
                paramlist.Add(new KeyValuePair<string, string>("@Keys", set.Key.ToString()));
                SqlHelper objDb = new SqlHelper();
                SettingsTable = objDb.GetDataTable("dbo.SettingsMultipleValueGet", paramlist);
                // Rows are converted with the base ConvertToEntityList; an empty table falls
                // through and returns null, not an empty list.
                if (SettingsTable.Rows.Count > 0)
                {
                    return ConvertToEntityList<PMSBL.Entity.Settings>(SettingsTable);
                }
            
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return null;
        }
        public string ErrorlogGet(string logger)
        {
            string ErrorTable = string.Empty;
          
            try
            {

                SqlParameter[] arrParam = new SqlParameter[1];
                arrParam[0] = new SqlParameter("@logger", logger);
                SqlCommand objCmd = new SqlCommand("ErrorlogGet");
               
               
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Parameters.AddRange(arrParam);
                SqlHelper objDb = new SqlHelper();
                // The scalar result is returned as is; if the call throws, the empty string from
                // initialization is returned.
                ErrorTable = objDb.ExecuteScalar(objCmd);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return ErrorTable;
        }

        public bool GetSettings()
        {
      
                try
            {
                // Each setting is read by name and converted in order; if one read throws, the
                // fields assigned before it keep their new values, the later ones keep their old
                // values, and the method returns false.
                PMSLIBCommon.AdminEmail = System.Common.GetSettingValue("Error_Mail").ToStringSafe();
                PMSLIBCommon.EnableAutherization = System.Common.GetSettingValue("EnableAutherization").ToStringSafe();
                PMSLIBCommon.ShowErrorPage = System.Common.GetSettingValue("ShowErrorPage").ToStringSafe();

                PMSLIBCommon.PanelStationMailSetting = System.Common.GetSettingValue("PanelStationMailSetting").ToStringSafe();
                PMSLIBCommon.TestMailSetting = System.Common.GetSettingValue("TestMailSetting").ToStringSafe();
                // These last four settings are converted to booleans, the earlier ones to strings.
                PMSLIBCommon.UseTestMailSetting = System.Common.GetSettingValue("UseTestMailSetting").ToBooleanSafe();
                PMSLIBCommon.Localization = System.Common.GetSettingValue("Localization").ToBooleanSafe();
                PMSLIBCommon.EnableMarketListCaching = System.Common.GetSettingValue("EnableMarketListCaching").ToBooleanSafe();
                PMSLIBCommon.EnableQuestionListCaching = System.Common.GetSettingValue("EnableQuestionListCaching").ToBooleanSafe();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                return false;
            }  

      
            return true;
        }

        public string StaticUrlGet(int ProjectID, int SampleID)
        {
            
            string Url = string.Empty;
             
            try
            {
                SqlParameter[] arrParam = new SqlParameter[2];
                arrParam[0] = new SqlParameter("@ProjectID", ProjectID);
                arrParam[1] = new SqlParameter("@SampleID", SampleID);
                SqlCommand objCmd = new SqlCommand("StaticUrlGet");
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Parameters.AddRange(arrParam);
                SqlHelper objDb = new SqlHelper();
                // Returns the scalar from StaticUrlGet for the project and sample pair, or an
                // empty string if the call throws.
                Url = objDb.ExecuteScalar(objCmd);

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                
            }
            return Url;
        }

        public List<string> StaticorDynamicUrlGetExtension(int ProjectID, string mode)
        {

            List<string> lstUrls = new List<string>();
            try
            {
                SqlParameter[] arrParam = new SqlParameter[2];
                arrParam[0] = new SqlParameter("@ProjectID", ProjectID);
                arrParam[1] = new SqlParameter("@mode", mode);
                SqlCommand objCmd = new SqlCommand("StaticorDynamicUrlGet");
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Parameters.AddRange(arrParam);
                SqlHelper objDb = new SqlHelper();
                // Each row contributes its first two columns in order, so the list interleaves
                // them: two rows give row0col0, row0col1, row1col0, row1col1. An exception partway
                // through returns the entries added so far.
                foreach (DataRow row in objDb.GetDataTable(objCmd).Rows)
                {
                    lstUrls.Add(row[0].ToString());
                    lstUrls.Add(row[1].ToString());
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return lstUrls;
        }

        public List<string> StaticorDynamicUrlGet_1(int ProjectID, string mode)
        {
            List<string> lstUrls = new List<string>();
            try
            {
                SqlParameter[] arrParam = new SqlParameter[2];
                arrParam[0] = new SqlParameter("@ProjectID", ProjectID);
                arrParam[1] = new SqlParameter("@mode", mode);
                SqlCommand objCmd = new SqlCommand("StaticorDynamicUrlGet");
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Parameters.AddRange(arrParam);
                SqlHelper objDb = new SqlHelper();
                // Wraps the single scalar from the same StaticorDynamicUrlGet procedure in a
                // one-element list; if the call throws, the list comes back empty.
                lstUrls.Add(objDb.ExecuteScalar(objCmd));

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);

            }
            return lstUrls;
        }

        public string StaticorDynamicUrlGetNew(int ProjectID, string mode)
        {

            string Url = string.Empty; ;
            try
            {
                SqlParameter[] arrParam = new SqlParameter[2];
                arrParam[0] = new SqlParameter("@ProjectID", ProjectID);
                arrParam[1] = new SqlParameter("@mode", mode);
                SqlCommand objCmd = new SqlCommand("StaticorDynamicUrlGet");
                objCmd.CommandType = CommandType.StoredProcedure;
                objCmd.Parameters.AddRange(arrParam);
                SqlHelper objDb = new SqlHelper();
                // Same procedure and parameters as the two methods above, but returns only the
                // scalar string, or an empty string on failure.
                Url = objDb.ExecuteScalar(objCmd);

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);

            }
            return Url;
        }
    }
}
