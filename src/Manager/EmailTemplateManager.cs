/*
 * Loads, saves and deletes email templates and their categories, links templates to samples, lists
 * sent mails, and writes template HTML to files under the folder named by the "filepath" app
 * setting. Some methods use the inherited Get and Save of BaseParentChildEntity after setting
 * AppendGetSetAfterProcName. The others build a stored-procedure SqlCommand on each call and run
 * it on a new SqlHelper. The only state kept between calls is that inherited flag, which stays
 * true for every later call on the same instance once it is set. Database methods log failures
 * through PMSLIB.ExceptionLogger and swallow them, returning null, an empty table or false, while
 * the file methods log and then rethrow, so callers must handle both styles.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.IO;

using PMSDAL;
using PMSBL.Entity;


namespace PMSBL.Manager
{
    /// <summary>
    /// Typed on EmailTemplate, so the inherited Get and Save produce and accept EmailTemplate
    /// objects. IDisposable is implemented with an empty Dispose, so a using block around an
    /// instance releases nothing here.
    /// </summary>
    public class EmailTemplateManager : BaseParentChildEntity<EmailTemplate>, IDisposable
    {
        public EmailTemplateManager()
        {

        }

        /// <summary>
        /// Loads templates with no filter through the inherited parameterless Get; the result on an
        /// empty table is whatever that Get returns.
        /// </summary>
        public List<EmailTemplate> GetEmailTemplate()
        {
            // Each inherited-Get path sets this flag before calling, because the flag lives on the
            // instance and is shared by every method; without it the call would depend on which
            // method ran earlier on this object.
            this.AppendGetSetAfterProcName = true;
            List<EmailTemplate> templates = this.Get();
            return templates;
        }

        public List<EmailTemplate> GetEmailTemplateCategoryWise(string category)
        {
            this.AppendGetSetAfterProcName = true;
            List<EmailTemplate> templates = this.Get("@Category", category);
            return templates;
        }

        public List<EmailTemplate> GetEmailTemplateCategoryandMarketWise(string category, int? Market = null)
        {
            List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
            KeyValuePair<string, object> keyValue = new KeyValuePair<string, object>("@Category", category);
            values.Add(keyValue);
            if (Market.HasValue)
            {
                KeyValuePair<string, object> keyValue2 = new KeyValuePair<string, object>("@Market", Market.Value);
                values.Add(keyValue2);
            }
            this.AppendGetSetAfterProcName = true;

            // Uses the Get overload that takes the parameter list plus the string "EmailTemplate",
            // unlike the other inherited-Get methods.
            return Get(values, "EmailTemplate");
        }

        public List<EmailTemplate> GetEmailTemplateMarketWise(int Market)
        {
            this.AppendGetSetAfterProcName = true;
            List<EmailTemplate> templates = this.Get("@Market", Market);
            return templates;
        }

        /// <summary>
        /// Reads templates for a project and sample through dbo.EmailtemplateBySampleget. It
        /// returns null, not an empty list, when the procedure yields no table or no rows, and also
        /// after a logged failure, so callers must check for null.
        /// </summary>
        public List<EmailTemplate> GetEmailTemplateCategorySampleWise(int ProjectId = 0, int Sampleid = 0)
        {
            DataSet objDs = null;
            List<EmailTemplate> templates = null;
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.EmailtemplateBySampleget");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlHelper ObjHelper = new SqlHelper();
                SqlParameter[] sqlParameters = new SqlParameter[2];
                // ProjectId and Sampleid are variables, so the (string, object) SqlParameter
                // constructor is chosen and the defaults send 0 as a value. A literal 0 written
                // here would bind to the SqlDbType constructor instead.
                sqlParameters[0] = new SqlParameter("@ProjectId", ProjectId);
                sqlParameters[1] = new SqlParameter("@SampleId", Sampleid);
                cmd.Parameters.AddRange(sqlParameters);
                objDs = ObjHelper.GetDataSet(cmd);
                // Conversion is skipped, leaving templates null, for a null DataSet, a DataSet
                // with no tables, or an empty first table. Only the first table is mapped; any
                // further result sets are ignored.
                if (objDs != null && objDs.Tables.Count > 0 && objDs.Tables[0].Rows.Count > 0)
                    templates = ConvertToEntityList<EmailTemplate>(objDs.Tables[0]);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a SQL error and a mapping error
                // both end with templates still null.
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return templates;
        }

        public List<EmailTemplate> GetEmailTemplateCategoryCampaignWise(int CampaignId = 0)
        {
            DataSet objDs = null;
            List<EmailTemplate> templates = null;
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.EmailtemplateByCampaignget");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlHelper ObjHelper = new SqlHelper();
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@CampaignId", CampaignId);
                cmd.Parameters.AddRange(sqlParameters);
                objDs = ObjHelper.GetDataSet(cmd);
                if (objDs != null && objDs.Tables.Count > 0 && objDs.Tables[0].Rows.Count > 0)
                    templates = ConvertToEntityList<EmailTemplate>(objDs.Tables[0]);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return templates;
        }

        /// <summary>
        /// Market-filtered lookup that calls dbo.EmailTemplateGetMarketwise directly rather than
        /// going through the inherited Get. Marketid defaults to 0 and is always sent, whereas
        /// GetEmailTemplateCategoryandMarketWise leaves the market out when none is given.
        /// </summary>
        public List<EmailTemplate> GetEmailTemplateCategoryMarketWise(string category, int Marketid = 0)
        {
            DataSet objDs = null;
            List<EmailTemplate> templates = null;
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.EmailTemplateGetMarketwise");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlHelper ObjHelper = new SqlHelper();
                SqlParameter[] sqlParameters = new SqlParameter[2];
                sqlParameters[0] = new SqlParameter("@Category", category);
                sqlParameters[1] = new SqlParameter("@Marketid", Marketid);
                cmd.Parameters.AddRange(sqlParameters);
                objDs = ObjHelper.GetDataSet(cmd);
                if (objDs != null && objDs.Tables.Count > 0 && objDs.Tables[0].Rows.Count > 0)
                    templates = ConvertToEntityList<EmailTemplate>(objDs.Tables[0]);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return templates;
        }

        /// <summary>
        /// Passes caller-built pairs straight to dbo.GetEmailTemplateForRedemption, so the caller
        /// picks both parameter names and values. An empty list runs the procedure with no
        /// parameters; a null list throws inside the try, is logged, and yields null.
        /// </summary>
        public List<EmailTemplate> GetEmailTemplateForRedemption(List<KeyValuePair<string, object>> list)
        {
            DataSet objDs = null;
            List<EmailTemplate> templates = null;
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.GetEmailTemplateForRedemption");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlHelper ObjHelper = new SqlHelper();
                foreach (var pair in list)
                {
                    // Keys become parameter names exactly as given, added in list order; a
                    // duplicate key adds a second parameter with the same name.
                    cmd.Parameters.Add(new SqlParameter(pair.Key, pair.Value));
                }
                objDs = ObjHelper.GetDataSet(cmd);
                if (objDs != null && objDs.Tables.Count > 0 && objDs.Tables[0].Rows.Count > 0)
                    templates = ConvertToEntityList<EmailTemplate>(objDs.Tables[0]);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }

            return templates;
        }

        /// <summary>
        /// Returns the points-expiry template table for a key from
        /// GetEmailTemplateForPoints_Expiry. The table is created before the try, so after a logged
        /// failure the caller gets an empty DataTable rather than null; on success it gets whatever
        /// SqlHelper.GetDataTable returned.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiry(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                // The procedure name has no schema prefix, unlike the dbo.-qualified names
                // elsewhere, so SQL Server resolves it through the connecting user's default
                // schema.
                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_Expiry");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                // A null key leaves the parameter's Value null, which SqlClient treats as not
                // supplying @Key at all, so only a procedure default could fill it.
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }

        public DataTable GetEmailtemplatePointsExpirynew(int MarketId)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_Expirynew");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@MarketId", MarketId);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }



        public DataTable GetEmailtemplatePointsExpiryIndia(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryIndia");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        public DataTable GetEmailtemplatePointsExpiryArgentina(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryArgentina");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow, here against GetEmailTemplateForPoints_ExpiryBrazil; it returns an
        /// empty table after a logged failure.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryBrazil(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryBrazil");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryChina; like the other
        /// expiry lookups, the name is unqualified.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryChina(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryChina");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryIndonesia.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryIndonesia(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryIndonesia");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        public DataTable GetEmailtemplatePointsExpiryMexico(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryMexico");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryPH.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryPH(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryPH");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryPL.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryPL(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryPL");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryRussia; the returned
        /// table's columns are whatever that procedure selects.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryRussia(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryRussia");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpirySK.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpirySK(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpirySK");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpirySA.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpirySA(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpirySA");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryTA.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryTA(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryTA");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryTR.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryTR(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryTR");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryCO.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryCO(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryCO");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryCL.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryCL(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryCL");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryTH.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryTH(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryTH");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryNG.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryNG(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryNG");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpirySG.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpirySG(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpirySG");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryAU.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryAU(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryAU");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }
        /// <summary>
        /// Same single-key flow against GetEmailTemplateForPoints_ExpiryNZ. Adding another market
        /// this way means copying the whole method with a new procedure name.
        /// </summary>
        public DataTable GetEmailtemplatePointsExpiryNZ(string key)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("GetEmailTemplateForPoints_ExpiryNZ");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Key", key);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }

        /// <summary>
        /// Forwards arbitrary filter pairs to the inherited Get. The GenerateEmailTemplate
        /// overloads call this with a single ("ID", id) pair, whose key has no @ prefix.
        /// </summary>
        public List<EmailTemplate> GetEmailTemplate(List<KeyValuePair<string, object>> list)
        {
            this.AppendGetSetAfterProcName = true;
            List<EmailTemplate> templates = this.Get(list);
            return templates;
        }

        /// <summary>
        /// Success is judged from what the inherited Save returns: a result with ID 42 gives true,
        /// while a null result or one whose ID is still 0 gives false. Exceptions from Save are not
        /// caught here.
        /// </summary>
        public bool EmailTemplateSave(EmailTemplate template)
        {
            this.AppendGetSetAfterProcName = true;
            EmailTemplate templates = this.Save(template);
            if (templates == null || templates.ID == 0)
                return false;
            else
                return true;

        }

        /// <summary>
        /// Deletes through SqlHelper's name-and-conditions overload with one ("ID", id-as-string)
        /// pair and discards the returned table. True therefore only means the call did not throw,
        /// not that a row existed; a failure is logged and gives false.
        /// </summary>
        public bool EmailTemplateDelete(int TemplateId)
        {
            bool result = false;
            List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();
            try
            {
                ocondition.Add(new KeyValuePair<string, string>("ID", TemplateId.ToString()));
                SqlHelper ObjHelper = new SqlHelper();
                ObjHelper.GetDataTable("dbo.EmailTemplateDelete", ocondition);
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                PMSLIB.ExceptionLogger.Log(ex);
            }

            return result;
        }

        /// <summary>
        /// Writes the template's Content to an HTML file named after the template and returns true.
        /// Any failure is logged and rethrown, so this method never returns false.
        /// </summary>
        public bool GenerateEmailTemplate(int templateid)
        {
            // If the "filepath" setting is missing, this is null; C# concatenation treats null as
            // empty, so the path becomes relative to the process's current directory.
            string destPath = System.Configuration.ConfigurationManager.AppSettings["filepath"];

            string modePath = string.Empty;
            try
            {
                destPath = destPath + "\\htmlfile\\";

                List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
                list.Add(new KeyValuePair<string, object>("ID", templateid));

                // When no template has this ID, FirstOrDefault gives null and the property access
                // on the next line throws, which the catch logs and rethrows.
                EmailTemplate template = GetEmailTemplate(list).FirstOrDefault();

                // Spaces are removed before Trim, so Trim only strips other leading or trailing
                // whitespace such as tabs. For a template named "Monthly Report" and a setting F,
                // the path becomes F + "\htmlfile\" + "\" + "MonthlyReport.html".
                destPath = destPath + "\\" + template.TemplateName.Replace(" ", "").Trim() + ".html";

                FileInfo fileInfo = new FileInfo(destPath);
                // Both branches leave the file holding the current Content; the second deletes the
                // old file first. WriteAllText creates the file but not the htmlfile folder, so a
                // missing folder throws.
                if (!fileInfo.Exists)
                {
                    modePath = destPath;
                    // If Content is null, calling ToString on it throws, which ends in the same
                    // log-and-rethrow path.
                    System.IO.File.WriteAllText(modePath, template.Content.ToString());
                    System.IO.File.Move(modePath, modePath);
                }
                else
                {
                    // delete and create new 
                    fileInfo.Delete();
                    modePath = destPath;
                    System.IO.File.WriteAllText(modePath, template.Content.ToString());
                    System.IO.File.Move(modePath, modePath);
                }
                return true;
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                // A bare throw keeps the original stack trace for the caller after logging.
                throw;
            }

        }

        /// <summary>
        /// Same as the one-argument overload except the file is named by the guid argument, so one
        /// template can yield several files. The guid is used exactly as given, with no space
        /// removal.
        /// </summary>
        public bool GenerateEmailTemplate(int templateid, string guid)
        {
            string destPath = System.Configuration.ConfigurationManager.AppSettings["filepath"];

            string modePath = string.Empty;
            try
            {
                destPath = destPath + "\\htmlfile\\";

                List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
                list.Add(new KeyValuePair<string, object>("ID", templateid));

                EmailTemplate template = GetEmailTemplate(list).FirstOrDefault();

                // For a guid "a1b2", the file is F + "\htmlfile\" + "\" + "a1b2.html", reached
                // through the same existing-file handling as the template-name overload.
                destPath = destPath + "\\" + guid + ".html";

                FileInfo fileInfo = new FileInfo(destPath);
                if (!fileInfo.Exists)
                {
                    modePath = destPath;
                    System.IO.File.WriteAllText(modePath, template.Content.ToString());
                    System.IO.File.Move(modePath, modePath);
                }
                else
                {
                    // delete and create new 
                    fileInfo.Delete();
                    modePath = destPath;
                    System.IO.File.WriteAllText(modePath, template.Content.ToString());
                    System.IO.File.Move(modePath, modePath);
                }
                return true;
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                throw;
            }

        }
        /// <summary>
        /// Writes caller-supplied HTML to a guid-named file with no database lookup, so no template
        /// ID is needed. It has the same folder and log-and-rethrow behaviour as the other
        /// overloads.
        /// </summary>
        public bool GenerateEmailTemplate(string guid, string Content)
        {
            string destPath = System.Configuration.ConfigurationManager.AppSettings["filepath"];

            string modePath = string.Empty;
            try
            {
                destPath = destPath + "\\htmlfile\\";
                destPath = destPath + "\\" + guid + ".html";

                FileInfo fileInfo = new FileInfo(destPath);
                if (!fileInfo.Exists)
                {
                    modePath = destPath;
                    System.IO.File.WriteAllText(modePath, Content);
                    System.IO.File.Move(modePath, modePath);
                }
                else
                {
                    // delete and create new 
                    fileInfo.Delete();
                    modePath = destPath;
                    System.IO.File.WriteAllText(modePath, Content);
                    System.IO.File.Move(modePath, modePath);
                }
                return true;
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                throw;
            }

        }

        /// <summary>
        /// Deletes files made by the template-name overload, stripping spaces and trimming the same
        /// way, so "Monthly Report" maps to MonthlyReport.html. Returns true only when the file
        /// existed and was deleted, false when it was absent, and logs and rethrows on any I/O
        /// failure.
        /// </summary>
        public bool DeleteGeneratedTemplate(string templateName)
        {
            string destPath = System.Configuration.ConfigurationManager.AppSettings["filepath"];

            string modePath = string.Empty;
            try
            {
                destPath = destPath + "\\htmlfile\\";
                // No extra separator is added here, giving F + "\htmlfile\" +
                // "MonthlyReport.html". Guid-named files are not covered unless the guid is passed
                // as the name.
                destPath = destPath + templateName.Replace(" ", "").Trim() + ".html";

                FileInfo fileInfo = new FileInfo(destPath);
                if (fileInfo.Exists)
                {
                    fileInfo.Delete();
                    return true;

                }

                return false;

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                throw;
            }

        }

        /// <summary>
        /// Lists template categories through dbo.EmailTemplateCategoryGet with no parameters;
        /// returns an empty table after a logged failure.
        /// </summary>
        public DataTable EmailTemplateCategoryGet()
        {
            DataTable objDs = new DataTable();

            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("dbo.EmailTemplateCategoryGet");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }

            return objDs;
        }

        /// <summary>
        /// Same no-parameter pattern for dbo.GetPortalName, returning the raw table.
        /// </summary>
        public DataTable GetPortalName()
        {
            DataTable objDs = new DataTable();

            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("dbo.GetPortalName");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }

            return objDs;
        }

        /// <summary>
        /// Saves a category and reads the procedure's scalar result as a string; only the exact
        /// string "0" counts as failure.
        /// </summary>
        public bool EmailTemplateCategorySave(int id, string category)
        {
            string result = "0";

            SqlParameter[] sqlParameters = new SqlParameter[2];
            sqlParameters[0] = new SqlParameter("@ID", id);
            sqlParameters[1] = new SqlParameter("@Category", category);

            SqlCommand cmd = new SqlCommand("dbo.EmailTemplateCategorySave");
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.Parameters.AddRange(sqlParameters);
            try
            {
                SqlHelper ObjHelper = new SqlHelper();
                // If this throws, result keeps its starting "0", so a logged failure reports
                // false. If the helper returned null, that would compare unequal to "0" and report
                // true.
                result = ObjHelper.ExecuteScalar(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }

            if (result != "0")
                return true;
            else
                return false;

        }

        /// <summary>
        /// Empty; nothing is released here, and each method creates its own SqlCommand and
        /// SqlHelper on every call.
        /// </summary>
        public void Dispose()
        {
        }
        public bool DeleteCategory(int id)
        {
            bool result = false;
            SqlParameter[] sqlParameters = new SqlParameter[1];
            sqlParameters[0] = new SqlParameter("@ID", id);

            SqlCommand cmd = new SqlCommand("dbo.EmailTemplateCategoryDelete");
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.Parameters.AddRange(sqlParameters);
            try
            {
                SqlHelper ObjHelper = new SqlHelper();
                result = ObjHelper.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }

            return result;
        }

        /// <summary>
        /// Links a template to a sample. The scalar result is stored but neither checked nor
        /// returned, and failures are only logged, so callers get no signal of success.
        /// </summary>
        public void SampleEmailTemplateSave(int sampleid, int templateid)
        {
            string result = "0";

            SqlParameter[] sqlParameters = new SqlParameter[2];
            sqlParameters[0] = new SqlParameter("@SampleId", sampleid);
            sqlParameters[1] = new SqlParameter("@TemplateId", templateid);

            SqlCommand cmd = new SqlCommand("dbo.SampleEmailTemplateSave");
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.Parameters.AddRange(sqlParameters);
            try
            {
                SqlHelper ObjHelper = new SqlHelper();
                result = ObjHelper.ExecuteScalar(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
        }

        /// <summary>
        /// Returns the templates linked to a sample as a raw DataTable from
        /// dbo.EmailTemplateSampleGet. GetEmailTemplateCategorySampleWise instead maps rows to
        /// EmailTemplate objects and also takes a project ID.
        /// </summary>
        public DataTable GetEmailtemplateSampleWise(int Sampleid)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("dbo.EmailTemplateSampleGet");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@Sampleid", Sampleid);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }

        /// <summary>
        /// Lists mails sent for a sample through dbo.Sp_SentMailsForSampleGet; returns an empty
        /// table after a logged failure.
        /// </summary>
        public DataTable GetSentEmailSampleWise(int Sampleid)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("dbo.Sp_SentMailsForSampleGet");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@sampleid", Sampleid);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }


        public DataTable GetSentEmailsViaCampaignID(int Campaignid)
        {
            DataTable objDs = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> ocondition = new List<KeyValuePair<string, string>>();

                SqlCommand cmd = new SqlCommand("dbo.Sp_SentMailsForCampaignGet");
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter[] sqlParameters = new SqlParameter[1];
                sqlParameters[0] = new SqlParameter("@CampaignID", Campaignid);

                cmd.Parameters.AddRange(sqlParameters);
                SqlHelper ObjHelper = new SqlHelper();
                objDs = ObjHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return objDs;
        }


    }
}
