/*
 * Data access for project samples and the panelists invited to them, built on a parent-child
 * entity base class plus many direct stored procedure calls made through SqlHelper. Most methods
 * follow one pattern: build parameters, run one procedure, and on an exception log it (or not) and
 * return a default such as an empty table, an empty string, false, zero or null, so callers must
 * read those defaults as possible failures. The invitation methods build one table-valued row per
 * panelist, with a unique id drawn from a shared cryptographic random source and a client survey
 * URL and panel station URL composed around the <#uniqueid#> placeholder, and send the whole table
 * in a single call. Reminder methods select panelists by sample or by send out and save them in
 * the same table shape, with the id and URL columns left blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using PMSDAL;
using PMSBL.Entity;
using System.Data;
using System.Security.Cryptography;
using PMSLIB;
namespace PMSBL.Manager
{
    /// <summary>
    /// Manager Class for [ProjectSample] DomainObject
    /// </summary>
    public class ProjectSampleManager : BaseParentChildEntity<ProjectSample>, IDisposable
    {
        /// <summary>
        /// Sets up the base class for every instance before any inherited Get or Save can run: the
        /// procedure-name flag is switched on and exactly one child mapping is registered.
        /// </summary>
        public ProjectSampleManager()
        {
            // Turned on here once per instance; ProjectSampleGetAll,
            // ProjectSampleGetAll_WithoutCustomSample and ProjectSampleSave set it to true again
            // right before their own work.
            AppendGetSetAfterProcName = true;

            List<ChildEntityInfo> childEntityInfo = new List<ChildEntityInfo>();
            // The single mapping pairs the entity field "ProjectSample" with database column
            // ProjectId on the parent side, gives the child side no entity field and column ID,
            // and names the table ProjectSample; the list is filled completely before it is handed
            // to ChildEntityInfoList.
            childEntityInfo.Add(new ChildEntityInfo()
            {
                ParentProperty = new FieldMapping()
                {
                    EntityFieldName = "ProjectSample",
                    DatabaseFieldName = "ProjectId"
                },
                ChildProperty = new FieldMapping()
                {
                    EntityFieldName = null,
                    DatabaseFieldName = "ID"
                },
                TableName = "ProjectSample"
            });

            ChildEntityInfoList = childEntityInfo;
        }

        /// <summary>
        /// get Project list for dropdown
        /// </summary>
        /// <returns></returns>
        public DataTable ProjectIDNameBind()
        {
            // An empty parameter list is passed, so the procedure runs with no arguments and its
            // result table is returned unchanged; there is no try/catch here, so a database error
            // reaches the caller rather than being logged.
            List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
            DataTable ldt = new DataTable();
            SqlHelper sqlhelper = new SqlHelper();
            ldt = sqlhelper.GetDataTable("ProjectIDNameGet", pslist);
            return ldt; 
        }

        /// <summary>
        /// get Project list for dropdown
        /// </summary>
        /// <param name="pslist"></param>
        /// <returns></returns>
        public List<KeyValuePair<string, string>> ProjectIDNameBind(List<KeyValuePair<string, string>> pslist)
        {
            // Runs the same procedure as the parameterless overload, but with arguments supplied
            // by the caller, and turns each row into a pair by position. Column 0 becomes the key
            // and column 1 the value, both as strings, so the procedure's column order matters:
            // rows (3, Alpha) and (7, Beta) give [("3","Alpha"), ("7","Beta")]. Errors are not
            // caught.
            List<KeyValuePair<string, string>> lst = new List<KeyValuePair<string, string>>();
            DataTable ldt = new DataTable();
            SqlHelper sqlhelper = new SqlHelper();
            ldt = sqlhelper.GetDataTable("ProjectIDNameGet", pslist);
            foreach (DataRow drL in ldt.Rows)
            {
                lst.Add(new KeyValuePair<string, string>(drL[0].ToString(), drL[1].ToString()));
            }
            return lst;
        }

        /// <summary>
        /// get survey Status list for dropdown
        /// </summary>
        /// <returns></returns>
        public List<KeyValuePair<string, string>> SurveyStatusIDNameBind()
        {
            List<KeyValuePair<string, string>> lst = new List<KeyValuePair<string, string>>();
            // No parameter list is built and null is handed to the helper; rows are then mapped by
            // position exactly as in the project list, first column to key and second to value,
            // with no try/catch around the call.
            List<KeyValuePair<string, string>> pslist = null;
            DataTable ldt = new DataTable();
            SqlHelper sqlhelper = new SqlHelper();
            ldt = sqlhelper.GetDataTable("SurveyStatusIDNameGet", pslist);
            foreach (DataRow drL in ldt.Rows)
            {
                lst.Add(new KeyValuePair<string, string>(drL[0].ToString(), drL[1].ToString()));
            }
            return lst;
        }

        /// <summary>
        /// Get All ProjectSample.
        /// </summary>
        /// <param name="pslist"></param>
        /// <returns></returns>
        public List<ProjectSample> ProjectSampleGetAll(List<KeyValuePair<string, object>> pslist)
        {
            // The flag lives on the base class instance, so it is set again before the base Get
            // runs with the caller's object-valued parameters; the base result is returned as is.
            AppendGetSetAfterProcName = true;
            List<ProjectSample> lstSamples = Get(pslist);
            return lstSamples;
        }

        /// <summary>
        /// Get All ProjectSample.
        /// </summary>
        /// <param name="pslist"></param>
        /// <returns></returns>
        public List<ProjectSample> ProjectSampleGetAll_WithoutCustomSample(List<KeyValuePair<string, string>> pslist)
        {
            // Unlike ProjectSampleGetAll, this bypasses the base Get and calls the procedure by
            // name with string-valued parameters, mapping the rows to entities itself.
            AppendGetSetAfterProcName = true;
            List<ProjectSample> lstSamples = new List<ProjectSample>();
            DataTable dt = new DataTable();
            try
            {
                SqlHelper helper = new SqlHelper();
                dt = helper.GetDataTable("dbo.ProjectSampleGetAll_WithoutCustomSample", pslist);

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            // Runs even after a failure: the rows of whatever table was obtained are converted to
            // ProjectSample objects through the ConvertToList extension, and after a logged
            // exception that table is the empty one created above.
            lstSamples = dt.ConvertToList<ProjectSample>();
            return lstSamples;



        }

        /// <summary>
        /// Save ProjectSample.
        /// </summary>
        /// <param name="pSample"></param>
        /// <returns></returns>
        public  int ProjectSampleSave(ProjectSample pSample)
        {
            // Property names handed to the base Save as fields to leave out; the array is stored
            // in the inherited ExcludedFieldsForSave property, so it remains set on this instance
            // after the call.
            ExcludedFieldsForSave = new string[] { "StatusName","projectName", "marketName", "isExternal", 
                "CountOfIdsNotIsUsed", "StatusID", "IsIdsProvidedByClient", "IsLinkTypeDynamic", 
                "isExclusive", "IncludedSamples", "IsOldSampleInclude","PreScreenerId"
            };
            AppendGetSetAfterProcName = true;
            ProjectSample ProjectSampleReturn = Save(pSample, ExcludedFieldsForSave);
            // A null result and an ID of 0 both come back as 0, which is the only failure value
            // this method returns; any other ID is converted to int, so a saved record with ID 42
            // returns 42.
            if (ProjectSampleReturn == null || ProjectSampleReturn.ID == 0)
                return 0;
            else
                return Convert.ToInt32(ProjectSampleReturn.ID);

        }
        
        /// <summary>
        /// method to Get Reminter count fo r single sample.
        /// </summary>
        /// <param name="SampleID"></param>
        /// <returns></returns>
        public DataTable SampleReminderCountGet(int SampleID)
        {
            // Returns the procedure's result table for one sample; on an exception the error is
            // logged and this empty table is returned, so an empty result can mean either no
            // reminders counted or a failed call.
            DataTable dt = new DataTable();
            try
            {
                //Prepare a parameter list
                List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
                // The helper's parameter list takes string values, so the int id is sent as its
                // decimal text under the name @SampleID.
                pslist.Add(new KeyValuePair<string, string>("@SampleID", SampleID.ToString()));
                //Invoke Stored procedure.
                SqlHelper sqlhelper = new SqlHelper();
                dt = sqlhelper.GetDataTable("dbo.SampleReminderCountGet", pslist);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return dt;
        }

        /// <summary>
        /// method to Get Reminter count for a send out.
        /// </summary>
        /// <param name="SendOutID"></param>
        /// <returns></returns>
        public DataSet SendOutReminderCountGet(int SendOutID)
        {
            // Uses a SqlCommand with a typed SqlParameter and GetDataSet instead of the string
            // list, so every result set the procedure produces is kept; after a logged failure the
            // empty DataSet, with no tables, is returned.
            DataSet dt = new DataSet();
            try
            {
                SqlParameter[] prms = {
                                        new SqlParameter("@SendOutID", SendOutID)
                                      };
                SqlCommand cmd = new SqlCommand("dbo.SendOutReminderCountGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);
                SqlHelper sqlhelper = new SqlHelper();
                dt = sqlhelper.GetDataSet(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return dt;
        }

        public DataTable SampleReminderCountForAllSampleGet(int Projectid)
        {
            DataTable dt = new DataTable();
            try
            {
                //Prepare a parameter list
                List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
                pslist.Add(new KeyValuePair<string, string>("@ProjectID", Projectid.ToString()));
                //Invoke Stored procedure.
                SqlHelper sqlhelper = new SqlHelper();
                dt = sqlhelper.GetDataTable("dbo.SampleReminderCountGetForAllSamples", pslist);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return dt;
        
        }
        /// <summary>
        /// method to Get Reminder panelists for single sample.
        /// </summary>
        /// <param name="SampleID"></param>
        /// <returns></returns>
        public DataTable SampleReminderPanelistGet(int SampleID)
        {
            // Reads the reminder panelists of one sample in a single call; a failure is logged and
            // leaves this empty table as the result.
            DataTable dt = new DataTable();
            try
            {
                //Prepare a parameter list
                List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
                pslist.Add(new KeyValuePair<string, string>("@SampleID", SampleID.ToString()));
                //Invoke Stored procedure.
                SqlHelper sqlhelper = new SqlHelper();
                dt = sqlhelper.GetDataTable("dbo.SampleReminderPanelistGet", pslist);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return dt;
        }
        /// <summary>
        /// method to Get Reminder panelist ids of a sample for a combined expression.
        /// </summary>
        /// <param name="CombinedFinalExpressionforReminderFilteration"></param>
        /// <param name="SampleID"></param>
        /// <param name="ProjectID"></param>
        /// <returns></returns>
        public List<int> ReminderPanelistGetForCombinedExpression( string CombinedFinalExpressionforReminderFilteration , int SampleID , int ProjectID )
        {
            // Sends a filter expression built by the caller as @mainqry, together with the sample
            // and project ids, and reads the ID column of every returned row through ToIntSafe,
            // keeping the procedure's row order.
            List<int> PanelistIds = new List<int>();
            DataTable dt = new DataTable();
            List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
            // The expression is converted before the try block, so a null expression throws
            // NullReferenceException straight to the caller instead of being logged; callers must
            // always pass a string.
            pslist.Add(new KeyValuePair<string, string>("@mainqry", CombinedFinalExpressionforReminderFilteration.ToString()));
            pslist.Add(new KeyValuePair<string, string>("@SampleID", SampleID.ToString()));
            pslist.Add(new KeyValuePair<string, string>("@ProjectID", ProjectID.ToString()));
            
            try
            {
                SqlHelper sqlhelper = new SqlHelper();
                dt = sqlhelper.GetDataTable("dbo.GetReminderPanelistForCombinedExpression", pslist);
                // The DataTableReader walks rows that are already loaded in memory; it does not go
                // back to the database.
                DataTableReader reader = dt.CreateDataReader();
                while (reader.Read())
                {
                    PanelistIds.Add(reader["ID"].ToIntSafe());
                }
            }
            catch (Exception ex)
            {
                // If the call or a conversion fails, the ids collected so far are returned after
                // logging, which may be an empty list or only part of the rows.
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return PanelistIds;
        }

        /// <summary>
        /// method to Get Reminder panelist ids of a send out for a combined expression.
        /// </summary>
        /// <param name="CombinedFinalExpressionforReminderFilteration"></param>
        /// <param name="SendOutID"></param>
        /// <param name="CampaignID"></param>
        /// <returns></returns>
        public List<int> SendOutReminderPanelistGetForCombinedExpression(string CombinedFinalExpressionforReminderFilteration, int SendOutID, int CampaignID)
        {
            // Send-out counterpart of ReminderPanelistGetForCombinedExpression: the same
            // expression parameter and ID-column reading, keyed by send out and campaign instead
            // of sample and project.
            List<int> PanelistIds = new List<int>();
            DataTable dt = new DataTable();
            List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
            pslist.Add(new KeyValuePair<string, string>("@mainqry", CombinedFinalExpressionforReminderFilteration.ToString()));
            pslist.Add(new KeyValuePair<string, string>("@SendOutID", SendOutID.ToString()));
            pslist.Add(new KeyValuePair<string, string>("@CampaignID", CampaignID.ToString()));

            try
            {
                SqlHelper sqlhelper = new SqlHelper();
                dt = sqlhelper.GetDataTable("dbo.GetSendOutReminderPanelistForCombinedExpression", pslist);
                DataTableReader reader = dt.CreateDataReader();
                while (reader.Read())
                {
                    PanelistIds.Add(reader["ID"].ToIntSafe());
                }
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return PanelistIds;
        }
        /// <summary>
        /// method to Get Reminder panelists for all samples of a project.
        /// </summary>
        /// <param name="projectid"></param>
        /// <returns></returns>
        public DataTable SampleReminderPanelistGetForAllSamples(int projectid)
        {
            // Project-wide version of SampleReminderPanelistGet, keyed by @ProjectID; failures are
            // logged and give an empty table.
            DataTable dt = new DataTable();
            try
            {
                //Prepare a parameter list
                List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
                pslist.Add(new KeyValuePair<string, string>("@ProjectID", projectid.ToString()));
                //Invoke Stored procedure.
                SqlHelper sqlhelper = new SqlHelper();
                dt = sqlhelper.GetDataTable("dbo.SampleReminderPanelistGetForAllSamples", pslist);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return dt;
        }
        /// <summary>
        /// method to Get Reminder for single sample.
        /// </summary>
        /// <param name="SampleID"></param>
        /// <returns></returns>
        public DataTable SampleReminderGet(int SampleID)
        {
            // Reads the reminder data of one sample; a logged failure returns the empty table
            // created here.
            DataTable dt = new DataTable();
            try
            {
                //Prepare a parameter list
                List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
                pslist.Add(new KeyValuePair<string, string>("@SampleID", SampleID.ToString()));
                //Invoke Stored procedure.
                SqlHelper sqlhelper = new SqlHelper();
                dt = sqlhelper.GetDataTable("dbo.SampleReminderGet", pslist);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return dt;
        }

        /// <summary>
        /// method to Get Reminder for a send out.
        /// </summary>
        /// <param name="SendOutID"></param>
        /// <returns></returns>
        public DataTable SendOutReminderGet(int SendOutID)
        {
            // Reads the reminder data of one send out, sending the id as text under @SendOutID; a
            // logged failure returns an empty table.
            DataTable dt = new DataTable();
            try
            {
                //Prepare a parameter list
                List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
                pslist.Add(new KeyValuePair<string, string>("@SendOutID", SendOutID.ToString()));
                //Invoke Stored procedure.
                SqlHelper sqlhelper = new SqlHelper();
                dt = sqlhelper.GetDataTable("dbo.SendOutReminderGet", pslist);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return dt;
        }

        /// <summary>
        /// method to Get Reminders for all samples of a project.
        /// </summary>
        /// <param name="Projectid"></param>
        /// <returns></returns>
        public DataTable SampleReminderGetForAllSamples(int Projectid)
        {
            // Reads reminders for every sample of one project in a single call; a logged failure
            // returns an empty table.
            DataTable dt = new DataTable();
            try
            {
                //Prepare a parameter list
                List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
                pslist.Add(new KeyValuePair<string, string>("@ProjectID", Projectid.ToString()));
                //Invoke Stored procedure.
                SqlHelper sqlhelper = new SqlHelper();
                dt = sqlhelper.GetDataTable("dbo.SampleReminderGetForAllSamples", pslist);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); 
            }
            return dt;
        }

        /// <summary>
        /// Get Project sample By id.
        /// </summary>
        /// <param name="sampleIds"></param>
        /// <returns></returns>
        public SampleListCount ProjectSampleByIdsGet(string sampleIds)
        {
            // Expects the procedure to return two result sets: the first with ProjectName and
            // SampleName on each row, the second with a Count column. The name pairs are collected
            // row by row, merged per project by GroupProjectSample, and stored with the count on
            // the returned SampleListCount.
            List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> tempSampleList = new List<KeyValuePair<string, string>>();
            KeyValuePair<string, string> tempSampleData;

            List<KeyValuePair<string, string>> ReuturnSampleList = new List<KeyValuePair<string, string>>();

            SampleListCount slResults = new SampleListCount();
            DataSet dsSampleList = new DataSet();

            try
            {
                // sampleIds travels as one string parameter and is not split or checked here; its
                // format is whatever the procedure parses.
                SqlParameter[] prms = {
                                        new SqlParameter("@SampleIds", sampleIds)
                                      };
                SqlCommand cmd = new SqlCommand("dbo.ProjectSampleByIdsGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);

                SqlHelper sqlhelper = new SqlHelper();
                dsSampleList = sqlhelper.GetDataSet(cmd);

                // A null DataSet or one with no tables skips all reading, so the result keeps an
                // empty list and the default panelist count.
                if (dsSampleList != null && dsSampleList.Tables.Count > 0)
                {
                    String _ProjectName;
                    String _SampleName;
                    foreach (DataRow drList in dsSampleList.Tables[0].Rows)
                    {
                        tempSampleData = new KeyValuePair<string, string>();
                        // Null name columns become empty strings, so every collected pair has
                        // non-null text.
                        if (!drList.IsNull("ProjectName"))
                            _ProjectName = Convert.ToString(drList["ProjectName"]);
                        else
                            _ProjectName = "";

                        if (!drList.IsNull("SampleName"))
                            _SampleName = Convert.ToString(drList["SampleName"]);
                        else
                            _SampleName = "";

                        tempSampleList.Add(new KeyValuePair<string, string>(_ProjectName, _SampleName));
                    }
                    // The count loop overwrites PanelistCount on every row, so with several rows
                    // the last one's value is kept; a null Count gives 0. A single row with Count
                    // 120 sets PanelistCount to 120.
                    if (dsSampleList.Tables[1] != null)
                    {
                        if (dsSampleList.Tables[1].Rows.Count > 0)
                        { // count
                            foreach (DataRow drList in dsSampleList.Tables[1].Rows)
                            {
                                if (!drList.IsNull("Count"))
                                    slResults.PanelistCount = Convert.ToInt32(drList["Count"]);
                                else
                                    slResults.PanelistCount = 0;
                            }

                        }
                    }
                }


            
            // Grouping runs only when at least one pair was read, so GroupProjectSample never
            // receives an empty list from here.
            if (tempSampleList.Count > 0)
            {
                ReuturnSampleList = GroupProjectSample(tempSampleList);
            }

            slResults.projectsampleList = ReuturnSampleList;
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                // Unlike most methods in this class, the exception is logged and then rethrown, so
                // the caller sees the failure and receives no partial result.
                throw;
            }

            return slResults;
        }


        /// <summary>
        /// Merges runs of consecutive pairs that share a project name into one pair whose value
        /// joins the sample names with ", ". Only neighbours are merged, so the input order decides
        /// the groups: [(A,s1),(A,s2),(B,s3),(A,s4)] becomes [(A,"s1, s2"),(B,"s3"),(A,"s4")].
        /// Errors are logged and rethrown.
        /// </summary>
        protected List<KeyValuePair<string, string>> GroupProjectSample(List<KeyValuePair<string, string>> ObjectList)
        {
            List<KeyValuePair<string, string>> tempProjectSampleList = new List<KeyValuePair<string, string>>();
            try
            {
                String SampleNameList = string.Empty;
                // The first key seeds the current group. With an empty list FirstOrDefault yields
                // a default pair whose key is null, the loop does nothing, and the result is the
                // single pair (null, "").
                String projectName=ObjectList.FirstOrDefault().Key;
                int countr = 0;
                foreach (KeyValuePair<string, string> kItem in ObjectList)
                {
                    if (projectName == kItem.Key)
                    {
                        if (SampleNameList == "")
                            SampleNameList = kItem.Value;
                        else
                            SampleNameList = SampleNameList + ", " + kItem.Value;
                        countr = countr + 1;
                    }
                    else
                    {
                        // A different key closes the current group: its joined names are stored,
                        // the buffer is cleared, and a new group starts with this item's name.
                        tempProjectSampleList.Add(new KeyValuePair<string, string>(projectName, SampleNameList));
                        SampleNameList = String.Empty;
                        projectName = kItem.Key;
                        countr = 0;
                        if (SampleNameList == "")
                            SampleNameList = kItem.Value;
                        else
                            SampleNameList = SampleNameList + ", " + kItem.Value;
                        countr = countr + 1;
                    }
                }

                // The last open group is never closed inside the loop, so it is added here; this
                // also makes a one-item list produce one pair.
                tempProjectSampleList.Add(new KeyValuePair<string, string>(projectName, SampleNameList));
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                throw;
            }
            return tempProjectSampleList;
        }
        /// <summary>
        /// Method to delete a sample
        /// </summary>
        /// <param name="sampleID">Sample id</param>
        public bool DeleteSample(int sampleID)
        {
            // Returns true as soon as the delete procedure runs without throwing; the returned
            // table is not examined, so true does not tell whether any row was actually removed. A
            // failure is logged and gives false.
            bool flag = false;
            List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
            try
            {
                pslist.Add(new KeyValuePair<string, string>("ID", sampleID.ToString()));
                var sqlhelper = new SqlHelper();
                DataTable dt = sqlhelper.GetDataTable("dbo.ProjectSampleDelete", pslist);
                flag = true;
            }
            catch (Exception ex)
            {
                flag = false;
                PMSLIB.ExceptionLogger.Log(ex);
            }

            return flag;
        }

        /// <summary>
        /// Dispose method called.
        /// </summary>
        public void Dispose()
        {
            // Each method creates its own SqlHelper locally, so nothing is released here; the call
            // only tells the garbage collector to skip finalization for this object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs IncludeSampleSave with the target sample, its project and a string of sample ids,
        /// and returns the PanelistID of every returned row in order. A null PanelistID becomes 0,
        /// so rows 5, null, 9 give [5, 0, 9]. No rows, a null table or a logged failure all return
        /// null rather than an empty array.
        /// </summary>
        public int[] PanelistSurveyPanelistSave(int sampleId, int ProjectID, string SampleIds)
        {
            DataTable dtRow = new DataTable();
            int[] rusultList = null;
            List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();

            try
            {

                //Define the SQL Parameters to be passed
                SqlParameter[] prms = {
                                new SqlParameter("@SampleIds", SampleIds),
                                 new SqlParameter("@ProjectID", ProjectID),
                                 new SqlParameter("@SampleId", sampleId)
                                               };

                //Define the Command Object
                SqlCommand cmd = new SqlCommand("dbo.IncludeSampleSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);

                //Invoke Stored procedure.
                SqlHelper sqlhelper = new SqlHelper();
                dtRow = sqlhelper.GetDataTable(cmd);

                int _panelId = 0;
                if (dtRow != null)
                {
                    if (dtRow.Rows.Count > 0)
                    {
                        // The array is sized from the row count, so incr ends exactly at its
                        // length after the loop.
                        rusultList = new int[dtRow.Rows.Count];
                        int incr = 0;
                        foreach (DataRow drwResult in dtRow.Rows)
                        {
                            if (!drwResult.IsNull("PanelistID"))
                                _panelId = Convert.ToInt32(drwResult["PanelistID"]);
                            else
                                _panelId = 0;
                            rusultList.SetValue(_panelId, incr);
                            incr = incr + 1;
                        }
                    }
                }
                return rusultList;
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                return rusultList;
            }
        }

        /// <summary>
        /// For Creating random upper case text of the given length
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        string RandomString(int size)
        {
            // Builds size uppercase letters: each draw is in 0..25 from NextRandomInt, and 65 is
            // the character code of 'A', so 0 gives 'A' and 25 gives 'Z'. A size of 0 or less
            // returns an empty string.
            StringBuilder builder = new StringBuilder();
            char ch;
            for (int i = 0; i < size; i++)
            {
                ch = Convert.ToChar(65 + NextRandomInt(26));
                builder.Append(ch);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns an integer in [0, maxExclusive) with no modulo bias, drawing from the shared
        /// cryptographic generator. Values at or above limit, the largest multiple of range that
        /// fits below uint.MaxValue, are drawn again. For 26: uint.MaxValue % 26 is 21, limit is
        /// 4294967274, and every residue then has the same number of accepted values. maxExclusive
        /// must be positive, since 0 makes the modulo throw DivideByZeroException.
        /// </summary>
        private static int NextRandomInt(int maxExclusive)
        {
            byte[] buffer = new byte[4];
            uint range = (uint)maxExclusive;
            uint limit = uint.MaxValue - (uint.MaxValue % range);
            uint value;
            do
            {
                random.GetBytes(buffer);
                // Four random bytes become one unsigned 32-bit value; for a range of 26 only 21 of
                // the 2^32 possible values are rejected, so a redraw is very rare.
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(value % range);
        }

        /// <summary>
        /// Replaces every occurrence of placeholder in text with value, ignoring letter case.
        /// </summary>
        private static string ReplaceIgnoreCase(string text, string placeholder, string value)
        {
            // The placeholder is escaped so any regex metacharacters in it match literally, and
            // the replacement comes from a MatchEvaluator, so a '$' in value is inserted as is
            // instead of being read as a substitution. Text "X/ID=<#UniqueID#>" with placeholder
            // "<#uniqueid#>" and value "AB12" becomes "X/ID=AB12".
            return Regex.Replace(text, Regex.Escape(placeholder), m => value, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Builds a mixed letter-and-digit id from a random integer in [0, 2147483646]. When the
        /// number has more than two digits, two random letters are inserted at its middle; two more
        /// letters then go on each end. "123456789" has startIndex 4, giving "1234XY56789" and then
        /// "AB1234XY56789CD"; a one-digit number such as "7" only gets the outer letters, e.g.
        /// "QR7ST". Results are 5 to 16 characters long.
        /// </summary>
        public string GenrateUniqueID(Random r1)
        {
            string id = string.Empty;
            int startIndex = 0;
            int increment = 2;
            string temp = string.Empty;
            // int.MaxValue is the exclusive bound, so the largest possible number is 2147483646,
            // which has ten digits.
            id = NextRandomInt(int.MaxValue).ToStringSafe();
            if (id != null)
            {
                if (id.Length > 2)
                {
                    // Integer division puts the insertion point at the middle, rounding down: 9
                    // digits give index 4, 10 digits give index 5.
                    startIndex = id.Length / 2;
                    temp = RandomString(increment);
                    id = id.Insert(startIndex, temp);
                }
                id = string.Format("{0}{1}{2}", RandomString(increment), id, RandomString(increment));
            }
            return id;
        }

        /// <summary>
        /// Concatenates two independent ids, giving 10 to 32 characters; this longer form is the
        /// generated unique id used by the invitation methods.
        /// </summary>
        public string GenrateUniqueIDLong(Random r)
        {
            return string.Format("{0}{1}", GenrateUniqueID(r), GenrateUniqueID(r));
        }

        /// <summary>
        /// method to save Reminder Panelist.
        /// </summary>
        /// <param name="PanelistIDs"></param>
        /// <param name="ProjectID"></param>
        /// <param name="SampleID"></param>
        /// <returns></returns>
        public bool ReminderPanelistSave(List<int> PanelistIDs, int ProjectID, int SampleID)
        {
            // Sends the chosen panelists of a sample reminder in one call as a table-valued
            // parameter. Every row repeats the project and sample ids and leaves UniqueID and both
            // URLs empty; the column names, types and order must match the table type the
            // procedure declares.
            bool flag = false;
            DataTable dtRow = new DataTable();

            dtRow.Columns.Add("PanelistID", typeof(int)); //0
            dtRow.Columns.Add("ProjectID", typeof(int)); //1
            dtRow.Columns.Add("SampleID", typeof(int)); //2
            dtRow.Columns.Add("UniqueID", typeof(string)); //3
            dtRow.Columns.Add("SurveyUrl", typeof(string));  //4
            dtRow.Columns.Add("PanelStationUrl", typeof(string));  //5

            try
            {
                // A null list skips the call and returns false; an empty list still calls the
                // procedure, with an empty table.
                if (PanelistIDs != null)
                {
                    if (PanelistIDs.Count() > 0)
                    {
                        for (int t = 0; t < PanelistIDs.Count(); t++)
                        {

                            dtRow.Rows.Add(PanelistIDs[t].ToIntSafe(), ProjectID, SampleID,
                                               "", "", "");


                        }
                    }
                    SqlParameter[] prms = {
                                new SqlParameter("@PanelistSurveyType", dtRow),
                                 new SqlParameter("@ProjectId", ProjectID),
                                 new SqlParameter("@SampleId", SampleID)
                                               };
                    // Structured marks the DataTable as a table-valued parameter; it is set after
                    // the array is built because the constructor only received the value.
                    prms[0].SqlDbType = System.Data.SqlDbType.Structured;

                    SqlCommand cmd = new SqlCommand("dbo.ReminderPanelistSave");
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(prms);
                    var sqlhelper = new SqlHelper();
                    // The result is whatever ExecuteQuery reports; a logged exception leaves the
                    // initial false.
                    flag = sqlhelper.ExecuteQuery(cmd);
                }
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return flag;
        }

        /// <summary>
        /// method to save send out Reminder Panelist.
        /// </summary>
        /// <param name="PanelistIDs"></param>
        /// <param name="CampaignID"></param>
        /// <param name="SendOutID"></param>
        /// <returns></returns>
        public bool SendOutReminderPanelistSave(List<int> PanelistIDs, int CampaignID, int SendOutID)
        {
            // Reuses the sample-reminder table shape for send outs: CampaignID is written into the
            // ProjectID column and SendOutID into the SampleID column, so the procedure reads
            // those columns with that meaning. A null list returns false without a call.
            bool flag = false;
            DataTable dtRow = new DataTable();

            dtRow.Columns.Add("PanelistID", typeof(int)); //0
            dtRow.Columns.Add("ProjectID", typeof(int)); //1
            dtRow.Columns.Add("SampleID", typeof(int)); //2
            dtRow.Columns.Add("UniqueID", typeof(string)); //3
            dtRow.Columns.Add("SurveyUrl", typeof(string));  //4
            dtRow.Columns.Add("PanelStationUrl", typeof(string));  //5

            try
            {
                if (PanelistIDs != null)
                {
                    if (PanelistIDs.Count() > 0)
                    {
                        for (int t = 0; t < PanelistIDs.Count(); t++)
                        {

                            dtRow.Rows.Add(PanelistIDs[t].ToIntSafe(), CampaignID, SendOutID,
                                               "", "", "");


                        }
                    }
                    SqlParameter[] prms = {
                                new SqlParameter("@PanelistSurveyType", dtRow),
                                 new SqlParameter("@CampaignID", CampaignID),
                                 new SqlParameter("@SendOutID", SendOutID)
                                               };
                    prms[0].SqlDbType = System.Data.SqlDbType.Structured;

                    SqlCommand cmd = new SqlCommand("dbo.SendOutReminderPanelistSave");
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(prms);
                    var sqlhelper = new SqlHelper();
                    flag = sqlhelper.ExecuteQuery(cmd);
                }
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return flag;
        }

        /// <summary>
        /// method to save Panelist for survey.
        /// </summary>
        /// <param name="PanelistIds"></param>
        /// <param name="ProjectId"></param>
        /// <param name="SampleId"></param>
        /// <param name="Samplesize"></param>
        /// <param name="IsExclusive"></param>
        /// <param name="IsSampleIncluded"></param>
        /// <param name="IsIdsorLink"></param>
        /// <param name="IdsOrLinks"></param>
        /// <returns></returns>
        public bool PanelistSurveyPanelistSave(int[] PanelistIds, int ProjectId, int SampleId, int Samplesize, 
                                                string ClntUrl, string PanelstatURL, string IncludesamplesIds, bool IsExclusive = false,
                                                bool IsSampleIncluded = false, bool IsIdsorLink = false, string[] IdsOrLinks = null)
        {
            // Creates one invitation row per panelist and saves them all together with the sample
            // size and the include-sample and exclusive settings. For each panelist it picks a
            // unique id and a client survey URL by one of three rules chosen by IsIdsorLink and
            // IdsOrLinks, then builds the panel station URL from the encrypted id. Returns
            // ExecuteQuery's result, or false after a logged failure.
            bool flag = false;
            DataTable dtRow = new DataTable();
            string ClntURL = PanelstatURL;
            string _idorLinks =null;
            string sUrl = ClntUrl;
            string plnstURL = PanelstatURL;
            string uniqueId =null;
            // uniqueIdbyPtnr is the placeholder replaced in every URL; uniqueIDPattern is appended
            // to partner links that do not already contain it.
            string uniqueIdbyPtnr = "<#uniqueid#>";
            string uniqueIDPattern = "/ID=<#uniqueid#>";
            string encryptedString = null;
            Random r1 = new Random();
            string requestId = string.Empty;
            dtRow.Columns.Add("PanelistID", typeof(int)); //0
            dtRow.Columns.Add("ProjectID", typeof(int));  //1
            dtRow.Columns.Add("SampleID",typeof(int));  //2
            dtRow.Columns.Add("UniqueID", typeof(string));  //3
            dtRow.Columns.Add("SurveyUrl", typeof(string));  //4
            dtRow.Columns.Add("PanelStationUrl", typeof(string));  //5
         

            try
            {
                if (PanelistIds != null)
                {
                    if (PanelistIds.Count() > 0)
                    {
                        for (int t = 0; t < PanelistIds.Count(); t++)
                        {
                            // A fresh long id is generated for every panelist, including the
                            // branch that uses a client-supplied id instead.
                            requestId = GenrateUniqueIDLong(r1);
                            // Partner links: IdsOrLinks[t] is this panelist's own link, and the
                            // generated id goes into it. A link without the placeholder, checked
                            // case-insensitively, gets "/ID=<#uniqueid#>" appended first, so link
                            // "L" with id "AB12CD" becomes "L/ID=AB12CD". IdsOrLinks needs at
                            // least as many entries as PanelistIds; a shorter array throws on the
                            // index, which is logged and returns false.
                            if (!IsIdsorLink && IdsOrLinks != null)
                            {
                                uniqueId = requestId;
                                if (!IdsOrLinks[t].ToLower().Contains("<#uniqueid#>"))
                                {
                                    _idorLinks = IdsOrLinks[t] + uniqueIDPattern;
                                }
                                else
                                {
                                    _idorLinks = IdsOrLinks[t];
                                }
                                sUrl = ReplaceIgnoreCase(_idorLinks, uniqueIdbyPtnr, uniqueId);
                            }
                            else if (IsIdsorLink && IdsOrLinks != null)
                            {
                                // Client ids: IdsOrLinks[t] is the id itself and the shared client
                                // URL is used. Without the placeholder the id is appended as a
                                // query string, so URL "S" and id "77" give "S?ID=77"; with it,
                                // every placeholder is replaced whatever its letter case. ClntUrl
                                // must not be null on this branch or the next.
                                uniqueId = IdsOrLinks[t];
                                if (!ClntUrl.ToLower().Contains("<#uniqueid#>"))
                                {
                                    sUrl = ClntUrl + "?ID=" + uniqueId;
                                }
                                else
                                {
                                    sUrl = ReplaceIgnoreCase(ClntUrl, "<#uniqueid#>", uniqueId);
                                }
                            }
                            else
                            {
                                // No id or link array: a generated id goes into the shared client
                                // URL by the same append-or-replace rule.
                                uniqueId = requestId;
                                encryptedString = PMSLIB.EncryptedQueryString.Encrypt(uniqueId);
                                if (!ClntUrl.ToLower().Contains("<#uniqueid#>"))
                                {
                                    sUrl = ClntUrl + "?ID=" + uniqueId;
                                }
                                else
                                {
                                    sUrl = ReplaceIgnoreCase(ClntUrl, "<#uniqueid#>", uniqueId);
                                }
                            }
                            // The panel station URL always carries the encrypted id. This Replace
                            // is ordinal and case-sensitive, unlike the client URL handling, so
                            // only the exact lowercase placeholder in PanelstatURL is substituted.
                            encryptedString = PMSLIB.EncryptedQueryString.Encrypt(uniqueId);
                            plnstURL = PanelstatURL.Replace(uniqueIdbyPtnr, encryptedString);

                            // Values are added in the order of the six columns declared above,
                            // which is the order the table type on the server expects.
                            dtRow.Rows.Add(PanelistIds[t].ToIntSafe(), ProjectId, int.Parse(SampleId.ToString()),
                                               uniqueId, sUrl, plnstURL);


                        }
                    }
                    // The procedure is called whenever PanelistIds is non-null; an empty array
                    // still sends an empty table together with the sample settings.
                    SqlParameter[] prms = {
                                new SqlParameter("@PanelistSurveyType", dtRow),
                                 new SqlParameter("@ProjectId", ProjectId),
                                 new SqlParameter("@SampleId", SampleId),
                                 new SqlParameter("@IncludeSampleIds", IncludesamplesIds),
                                 new SqlParameter("@IsIncludSample", IsSampleIncluded),
                                 new SqlParameter("@IsExclusive", IsExclusive),
                                 new SqlParameter("@SampleSize", Samplesize)
                                               };
                    prms[0].SqlDbType = System.Data.SqlDbType.Structured;

                    SqlCommand cmd = new SqlCommand("dbo.PanelistSurveyPanelistSave");
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(prms);
                    var sqlhelper = new SqlHelper();
                    flag = sqlhelper.ExecuteQuery(cmd);
                }
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return flag;
        }

        /// <summary>
        /// Fetches ids or links supplied by the client for a sample, also sending the sample size.
        /// Unlike most readers here the table starts as null and no logging happens, so a failure
        /// returns null rather than an empty table.
        /// </summary>
        public DataTable IdsAndLinkbyCientGet(int projectID, int samplesize,int SampleID)
        {
            DataTable dtRow = null;
            List<KeyValuePair<string, string>> pslist = new List<KeyValuePair<string, string>>();
            try
            {
                pslist.Add(new KeyValuePair<string, string>("@ProjectID", projectID.ToString()));
                pslist.Add(new KeyValuePair<string, string>("@SampleID", SampleID.ToString()));
                pslist.Add(new KeyValuePair<string, string>("@SampleSize", samplesize.ToString()));
                var sqlhelper = new SqlHelper();
                dtRow = sqlhelper.GetDataTable("dbo.IdsAndLinkbyCientGet", pslist);

            }
            catch (Exception)
            {
                return dtRow;
            }

            return dtRow;
        }

        /// <summary>
        /// Sends only the unique id to IsEmailOpenedUpdateSurvey and returns ExecuteQuery's result;
        /// an exception returns false without logging.
        /// </summary>
        public bool IsEmailOpenedUpdateSurvey(string UniqueID)
        {
            bool flag = false;
            try
            {
                SqlParameter[] prms = {                                      
                                 new SqlParameter("@UniqueID", UniqueID)
                                               };
                SqlCommand cmd = new SqlCommand("dbo.IsEmailOpenedUpdateSurvey");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);

                var sqlhelper = new SqlHelper();
                flag = sqlhelper.ExecuteQuery(cmd);

            }
            catch (Exception)
            {
                return flag;
            }

            return flag;
        }

        /// <summary>
        /// Returns the procedure's scalar as a string; a failure gives an empty string with no
        /// logging, so callers that need a number must parse it and handle empty text.
        /// </summary>
        public string GetProjectIDbySampleID(int SampleID)
        {
            string retVal = string.Empty;
            try
            {
                SqlParameter[] prms = {                                      
                                 new SqlParameter("@SampleID", SampleID)
                                               };
                SqlCommand cmd = new SqlCommand("dbo.GetProjectIDbySampleID");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);

                var sqlhelper = new SqlHelper();
                retVal = sqlhelper.ExecuteScalar(cmd);

            }
            catch (Exception)
            {
                return retVal;
            }

            return retVal;
        }

        /// <summary>
        /// Calls dbo.IsSampleEmailSchedule, whose name differs from this method's, and returns its
        /// table; a logged failure returns an empty table.
        /// </summary>
        public DataTable IsSampleExistsEmailSchedule(int sampleID)
        {
            DataTable dtRow = new DataTable();
            try
            {
                SqlParameter[] prms = {                                      
                                 new SqlParameter("@SampleID", sampleID)
                                               };
                SqlCommand cmd = new SqlCommand("dbo.IsSampleEmailSchedule");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);

                var sqlhelper = new SqlHelper();
                dtRow = sqlhelper.GetDataTable(cmd);

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }

            return dtRow;
        }

        /// <summary>
        /// The procedure name has no schema prefix, so SQL Server resolves it through the
        /// connection's default schema. The scalar comes back as a string, and an exception returns
        /// an empty string without logging.
        /// </summary>
        public string GetMarketFromProject(int ProjectID)
        {
            string retVal = string.Empty;
            try
            {
                SqlParameter[] prms = {                                      
                                 new SqlParameter("@ProjectID", ProjectID)
                                               };
                SqlCommand cmd = new SqlCommand("GetMarketFromProject");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);

                var sqlhelper = new SqlHelper();
                retVal = sqlhelper.ExecuteScalar(cmd);

            }
            catch (Exception)
            {
                return retVal;
            }

            return retVal;
        }

        /// <summary>
        /// Returns every result set of GetliveProjectsandSamples for the unique id, again called
        /// without a schema prefix; an exception returns the empty DataSet without logging.
        /// </summary>
        public DataSet GetliveProjectsandSamples(string UniqueID)
        {
            DataSet ds = new DataSet();
            try
            {
                SqlParameter[] prms = {                                      
                                 new SqlParameter("@UniqueID", UniqueID)
                                               };
                SqlCommand cmd = new SqlCommand("GetliveProjectsandSamples");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);

                var sqlhelper = new SqlHelper();
                ds = sqlhelper.GetDataSet(cmd);

            }
            catch (Exception)
            {
                return ds;
            }

            return ds;

        }

        /// <summary>
        /// Saves a single panelist's invitation with scalar parameters instead of a table, passing
        /// RoutedFromUniqueID alongside. The URLs are stored exactly as given, with no placeholder
        /// handling here; an exception returns false without logging.
        /// </summary>
        public bool PanelistSurveySaveRouting(int PanelistId, string UniqueID, int SampleId, string ClntUrl, string PanelstatURL, string RoutedFromUniqueID)
        {
            bool flag = false;
            try
            {
                SqlParameter[] prms = {
                                 new SqlParameter("@PanelistID", PanelistId),
                                 new SqlParameter("@UniqueID", UniqueID),
                                 new SqlParameter("@SampleID", SampleId),
                                 new SqlParameter("@SurveyUrl", ClntUrl),
                                 new SqlParameter("@PanelistStationUrl", PanelstatURL),
                                 new SqlParameter("@RoutedFromUniqueID", RoutedFromUniqueID)
                                               };

                SqlCommand cmd = new SqlCommand("PanelistSurveySaveRouting");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);
                var sqlhelper = new SqlHelper();
                flag = sqlhelper.ExecuteQuery(cmd);
            }
            catch (Exception)
            {
                return flag;
            }

            return flag;
        }

        /// <summary>
        /// Custom-sample variant of the invitation builder: rows come from dtCustomSample, each
        /// supplying PanelistID and possibly its own SurveyURL and UniqueID. The extra
        /// IsApiIntegrationPanelists flag is passed to the procedure, and the table it returns is
        /// handed back, or an empty table after a logged failure.
        /// </summary>
        public DataTable PanelistSurveyPanelistSaveCustomSample(DataTable dtCustomSample, int ProjectId, int SampleId, int Samplesize, 
                                                string ClntUrl, string PanelstatURL, string IncludesamplesIds, bool IsExclusive = false,
                                                bool IsSampleIncluded = false, bool IsIdsorLink = false, string[] IdsOrLinks = null,bool IsApiIntegrationPanelists = false)
        {   
            DataTable returnTable = new DataTable();   
            DataTable dtRow = new DataTable();           
            string ClntURL = PanelstatURL;
            string _idorLinks = null;
            string sUrl = ClntUrl;
            string plnstURL = PanelstatURL;
            string uniqueId = null;
            string uniqueIdbyPtnr = "<#uniqueid#>";
            string uniqueIDPattern = "/ID=<#uniqueid#>";
            string encryptedString = null;
            Random r1 = new Random();
            string requestId = string.Empty;

            dtRow.Columns.Add("PanelistID", typeof(int)); //0
            dtRow.Columns.Add("ProjectID", typeof(int));  //1
            dtRow.Columns.Add("SampleID", typeof(int));  //2
            dtRow.Columns.Add("UniqueID", typeof(string));  //3
            dtRow.Columns.Add("SurveyUrl", typeof(string));  //4
            dtRow.Columns.Add("PanelStationUrl", typeof(string));  //5
           

            try
            {
                if (dtCustomSample != null && dtCustomSample.Rows.Count > 0)
                {
                    foreach (DataRow r in dtCustomSample.Rows)
                    {
                        requestId = GenrateUniqueIDLong(r1);
                        // A row that has a non-empty UniqueID and a SurveyURL containing the exact
                        // lowercase placeholder keeps its own id and URL; this check and this
                        // Replace are case-sensitive, unlike ReplaceIgnoreCase in the other
                        // branches. Any other row falls through to the three rules of the
                        // array-based method.
                        if (r["SurveyURL"].ToStringSafe() != string.Empty && r["UniqueID"].ToStringSafe()!= string.Empty
                            && r["SurveyURL"].ToStringSafe().Contains("<#uniqueid#>"))
                        {
                            uniqueId = r["UniqueID"].ToStringSafe();
                            sUrl = r["SurveyURL"].ToStringSafe().Replace( "<#uniqueid#>", uniqueId );
                        }
                        else if (!IsIdsorLink && IdsOrLinks != null)
                        {
                            uniqueId = requestId;
                            // IndexOf(r) gives the row's position, so IdsOrLinks is matched to
                            // rows by order and must be at least as long as the table; each call
                            // scans the row collection.
                            if (!IdsOrLinks[dtCustomSample.Rows.IndexOf(r)].ToLower().Contains("<#uniqueid#>"))
                            {
                                _idorLinks = IdsOrLinks[dtCustomSample.Rows.IndexOf(r)] + uniqueIDPattern;
                            }
                            else
                            {
                                _idorLinks = IdsOrLinks[dtCustomSample.Rows.IndexOf(r)];
                            }
                            sUrl = ReplaceIgnoreCase(_idorLinks, uniqueIdbyPtnr, uniqueId);
                        }
                        else if (IsIdsorLink && IdsOrLinks != null)
                        {
                            uniqueId = IdsOrLinks[dtCustomSample.Rows.IndexOf(r)];
                            if (!ClntUrl.ToLower().Contains("<#uniqueid#>"))
                            {
                                sUrl = ClntUrl + "?ID=" + uniqueId;
                            }
                            else
                            {
                                sUrl = ReplaceIgnoreCase(ClntUrl, "<#uniqueid#>", uniqueId);
                            }
                        }
                        else
                        {
                            uniqueId = requestId;
                            encryptedString = PMSLIB.EncryptedQueryString.Encrypt(uniqueId);
                            if (!ClntUrl.ToLower().Contains("<#uniqueid#>"))
                            {
                                sUrl = ClntUrl + "?ID=" + uniqueId;
                            }
                            else
                            {
                                sUrl = ReplaceIgnoreCase(ClntUrl, "<#uniqueid#>", uniqueId);
                            }
                        }
                        encryptedString = PMSLIB.EncryptedQueryString.Encrypt(uniqueId);
                        plnstURL = PanelstatURL.Replace(uniqueIdbyPtnr, encryptedString);
                        dtRow.Rows.Add(r["PanelistID"].ToIntSafe(), ProjectId, SampleId,
                                           uniqueId, sUrl, plnstURL);

                    }
                }
                // This call sits outside the row check, so the procedure runs even when
                // dtCustomSample is null or empty, with an empty table parameter.
                SqlParameter[] prms = {
                                new SqlParameter("@PanelistSurveyType", dtRow),
                                 new SqlParameter("@ProjectId", ProjectId),
                                 new SqlParameter("@SampleId", SampleId),
                                 new SqlParameter("@IncludeSampleIds", IncludesamplesIds),
                                 new SqlParameter("@IsIncludSample", IsSampleIncluded),
                                 new SqlParameter("@IsExclusive", IsExclusive),
                                 new SqlParameter("@SampleSize", Samplesize),
                                 new SqlParameter("@IsApiIntegrationPanelists", IsApiIntegrationPanelists)
                                               };
                prms[0].SqlDbType = System.Data.SqlDbType.Structured;

                SqlCommand cmd = new SqlCommand("dbo.PanelistSurveyCustomSamplePanelistSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);
                var sqlhelper = new SqlHelper(); 
               returnTable =  sqlhelper.GetDataTable(cmd);
                

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
           
            }
            return returnTable;
          }

        /// <summary>
        /// method to save Panelist for survey.
        /// </summary>
        /// <param name="dtCustomSample"></param>
        /// <param name="ProjectId"></param>
        /// <param name="SampleId"></param>
        /// <param name="Samplesize"></param>
        /// <param name="PanelstatURL"></param>
        /// <returns></returns>
        public DataTable PanelistSurveyPanelistSaveCustomSample(DataTable dtCustomSample, int ProjectId, int SampleId, int Samplesize,
                                                 string PanelstatURL)
        {   
            // Simpler custom-sample save: every row must already hold UniqueID and
            // ClientSurveyUrl, which are copied unchanged; only the panel station URL is built
            // here, from the encrypted id. No include-sample, exclusive or API flags are sent.
            DataTable returnTable = new DataTable();   
            DataTable dtRow = new DataTable();      
            string plnstURL = PanelstatURL;
            string uniqueId = null;
            string uniqueIdbyPtnr = "<#uniqueid#>";          
            string encryptedString = null;            
            string requestId = string.Empty;
            Random r1 = new Random();

            dtRow.Columns.Add("PanelistID", typeof(int)); //0
            dtRow.Columns.Add("ProjectID", typeof(int));  //1
            dtRow.Columns.Add("SampleID", typeof(int));  //2
            dtRow.Columns.Add("UniqueID", typeof(string));  //3
            dtRow.Columns.Add("SurveyUrl", typeof(string));  //4
            dtRow.Columns.Add("PanelStationUrl", typeof(string));  //5


            try
            {
                
                // Here the procedure runs only when rows exist; otherwise the empty table is
                // returned without touching the database.
                if (dtCustomSample != null && dtCustomSample.Rows.Count > 0)
                {
                    foreach (DataRow r in dtCustomSample.Rows)
                    {
                        uniqueId = r["UniqueID"].ToStringSafe();
                        encryptedString = PMSLIB.EncryptedQueryString.Encrypt(uniqueId);
                        plnstURL = PanelstatURL.Replace(uniqueIdbyPtnr, encryptedString);
                        dtRow.Rows.Add(r["PanelistID"].ToIntSafe(), ProjectId, SampleId,
                                           r["UniqueID"].ToStringSafe(), r["ClientSurveyUrl"].ToStringSafe(), plnstURL);

                       
                    }

                    SqlParameter[] prms = {
                                new SqlParameter("@PanelistSurveyType", dtRow),
                                 new SqlParameter("@ProjectId", ProjectId),
                                 new SqlParameter("@SampleId", SampleId),
                                 new SqlParameter("@SampleSize", Samplesize)
                                               };
                    prms[0].SqlDbType = System.Data.SqlDbType.Structured;

                    SqlCommand cmd = new SqlCommand("dbo.PanelistSurveyCustomSamplePanelistSave");
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(prms);
                    var sqlhelper = new SqlHelper();

                    returnTable = sqlhelper.GetDataTable(cmd);
                }

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);             
            }
            return returnTable;
        }

        /// <summary>
        /// Rebuilds survey and panel station URLs for panelists who already have unique ids and
        /// sends them to the reinvite procedure, returning its DataSet or an empty one after a
        /// logged failure. The id always comes from the row's UniqueID; the branches only decide
        /// the survey URL, by the same rules as the first-invite methods.
        /// </summary>
        public DataSet PanelistSurveyReinvitePanelist(DataTable dtUniqueId, int ProjectId, int SampleId, int Samplesize,
                                                string ClntUrl, string PanelstatURL, string IncludesamplesIds, bool IsExclusive = false,
                                                bool IsSampleIncluded = false, bool IsIdsorLink = false, string[] IdsOrLinks = null)
        {
            DataSet result = new DataSet();
            DataTable dtRow = new DataTable();
            try
            {

                string ClntURL = PanelstatURL;
                string _idorLinks = null;
                string sUrl = ClntUrl;
                string plnstURL = PanelstatURL;
                string uniqueIdbyPtnr = "<#uniqueid#>";
                string uniqueIDPattern = "/ID=<#uniqueid#>";
                string uniqueId = null;
                string encryptedString = null;
                // Only four columns, with no project or sample in each row, so this table matches
                // a different table type from the invitation saves.
                dtRow.Columns.Add("PanelistID", typeof(int)); //0               
                dtRow.Columns.Add("UniqueID", typeof(string));  //1
                dtRow.Columns.Add("SurveyUrl", typeof(string));  //2
                dtRow.Columns.Add("PanelStationUrl", typeof(string));  //3
                if (dtUniqueId != null && dtUniqueId.Rows.Count > 0)
                {
                    foreach (DataRow r in dtUniqueId.Rows)
                    {
                        uniqueId = r["UniqueID"].ToStringSafe();
                        if (r["SurveyURL"].ToStringSafe() != string.Empty && r["UniqueID"].ToStringSafe() != string.Empty
                            && r["SurveyURL"].ToStringSafe().Contains("<#uniqueid#>"))
                        {
                            sUrl = r["SurveyURL"].ToStringSafe().Replace("<#uniqueid#>", uniqueId);
                        }
                        else if (!IsIdsorLink && IdsOrLinks != null)
                        {
                            if (!IdsOrLinks[dtUniqueId.Rows.IndexOf(r)].ToLower().Contains("<#uniqueid#>"))
                            {
                                _idorLinks = IdsOrLinks[dtUniqueId.Rows.IndexOf(r)] + uniqueIDPattern;
                            }
                            else
                            {
                                _idorLinks = IdsOrLinks[dtUniqueId.Rows.IndexOf(r)];
                            }
                            sUrl = ReplaceIgnoreCase(_idorLinks, uniqueIdbyPtnr, uniqueId);
                        }
                        else if (IsIdsorLink && IdsOrLinks != null)
                        {
                            if (!ClntUrl.ToLower().Contains("<#uniqueid#>"))
                            {
                                sUrl = ClntUrl + "?ID=" + uniqueId.ToStringSafe();
                            }
                            else
                            {
                                sUrl = ReplaceIgnoreCase(ClntUrl, "<#uniqueid#>", uniqueId.ToStringSafe());
                            }
                        }
                        else
                        {
                            encryptedString = PMSLIB.EncryptedQueryString.Encrypt(uniqueId.ToStringSafe());
                            if (!ClntUrl.ToLower().Contains("<#uniqueid#>"))
                            {
                                sUrl = ClntUrl + "?ID=" + uniqueId.ToStringSafe();
                            }
                            else
                            {
                                sUrl = ReplaceIgnoreCase(ClntUrl, "<#uniqueid#>", uniqueId.ToStringSafe());
                            }
                        }
                        encryptedString = PMSLIB.EncryptedQueryString.Encrypt(uniqueId);
                        plnstURL = PanelstatURL.Replace(uniqueIdbyPtnr, encryptedString);
                        dtRow.Rows.Add(r["PanelistID"].ToIntSafe(),
                                           uniqueId, sUrl, plnstURL);
                    }
                }

                // The table goes under @PanelistUniqueId rather than @PanelistSurveyType, and the
                // procedure is called even when dtUniqueId is null or empty.
                SqlParameter[] prms = {
                                        new SqlParameter("@PanelistUniqueId", dtRow),
                                 new SqlParameter("@ProjectId", ProjectId),
                                 new SqlParameter("@SampleId", SampleId),
                                 new SqlParameter("@IncludeSampleIds", IncludesamplesIds),
                                 new SqlParameter("@IsIncludSample", IsSampleIncluded),
                                 new SqlParameter("@IsExclusive", IsExclusive),
                                 new SqlParameter("@SampleSize", Samplesize)
                               };

                prms[0].SqlDbType = System.Data.SqlDbType.Structured;

                SqlCommand cmd = new SqlCommand("dbo.PanelistSurvey_Reinvite");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);

                SqlHelper sqlhelper = new SqlHelper();

                result = sqlhelper.GetDataSet(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }

            return result;
        }

        /// <summary>
        /// method to get the points of a sample.
        /// </summary>
        /// <param name="Sampleid"></param>
        /// <param name="ProjectID"></param>
        /// <returns></returns>
        public string GetSamplepointsBySampleID(int Sampleid, int ProjectID)
        {
            // Returns the sample's points as the procedure's scalar text; an exception returns an
            // empty string without logging.
            string retVal = string.Empty;
            try
            {
                SqlParameter[] prms = {                                      
                                 new SqlParameter("@SampleID", Sampleid),
                                   new SqlParameter("@ProjectID", ProjectID)
                                               };
                SqlCommand cmd = new SqlCommand("dbo.GetSamplePointsfromID");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);

                var sqlhelper = new SqlHelper();
                retVal = sqlhelper.ExecuteScalar(cmd);

            }
            catch (Exception)
            {
                return retVal;
            }

            return retVal;

        }

        public int UpdatePreScreenerInProjectSample(int? preScreener, int projectId, int sampleId, int modifiedBy)
        {
            // Sets the pre-screener on one sample and returns the id the procedure writes to
            // @ReturnId. Any failure, logged or reported by ExecuteQuery, returns 0, so 0 cannot
            // be told apart from a procedure that wrote 0.
            bool flag = false;
            int _returnID = 0;
            try
            {
                SqlParameter[] prms = {
                                 new SqlParameter("@PreScreenerId", preScreener),
                                 new SqlParameter("@ProjectId", projectId),
                                 new SqlParameter("@SampleId", sampleId),
                                 new SqlParameter("@ModifiedBy", modifiedBy),
                                       };
                // Declared as an output int and added after the inputs; its name must match the
                // procedure's parameter for a value to come back.
                SqlParameter returnID = new SqlParameter("@ReturnId", SqlDbType.Int);
                returnID.Direction = ParameterDirection.Output;
                SqlCommand cmd = new SqlCommand("dbo.UpdatePreScreenerInProjectSample");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);
                cmd.Parameters.Add(returnID);
                var sqlhelper = new SqlHelper();
                flag = sqlhelper.ExecuteQuery(cmd);

                // The output value is only filled in by a completed execution, so it is read only
                // when ExecuteQuery reports success.
                if (flag)
                {
                    _returnID = cmd.Parameters["@ReturnId"].Value.ToIntSafe();
                }
                else
                {
                    _returnID = 0;
                }
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return _returnID;
        }

        public int UpdatePreScreenerInMultipalProjectSample(int? preScreener, int projectId,  int modifiedBy)
        {
            // Applies a pre-screener across a project's samples and reads the output @Result in
            // the same way; 0 is returned on any failure.
            bool flag = false;
            int _returnID = 0;
            try
            {
                SqlParameter[] prms = {
                                 new SqlParameter("@PreScreenerId", preScreener),
                                 new SqlParameter("@ProjectId", projectId),                                 
                                 new SqlParameter("@ModifiedBy", modifiedBy),
                                       };
                SqlParameter returnID = new SqlParameter("@Result", SqlDbType.Int);
                returnID.Direction = ParameterDirection.Output;
                SqlCommand cmd = new SqlCommand("dbo.UpdatePreScreenerInMultipalProjectSample");
                // Allows 180 seconds instead of SqlCommand's default of 30 before the call times
                // out.
                cmd.CommandTimeout = 180;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);
                cmd.Parameters.Add(returnID);
                var sqlhelper = new SqlHelper();
                flag = sqlhelper.ExecuteQuery(cmd);

                if (flag)
                {
                    _returnID = cmd.Parameters["@Result"].Value.ToIntSafe();
                }
                else
                {
                    _returnID = 0;
                }
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return _returnID;
        }
        /// <summary>
        /// Updating CriteriaOthersid in EmailConfigration table.  
        /// </summary>
        /// <param name="emailrowid"></param>
        /// <param name="criteriaothersid"></param>
        /// <param name="ReminderType"></param>
        /// <returns></returns>
        public bool UpdateCriteriaOthers(int emailrowid, int criteriaothersid, String ReminderType = "SampleReminder")
        {
            // Passes the email row id, criteria-others id and reminder type to
            // UpdateCriteriaOthers with a 180 second timeout; the type defaults to
            // "SampleReminder" when the caller omits it. Returns ExecuteQuery's result, or false
            // after a logged failure.
            bool flag = false;
            try
            {
                SqlParameter[] prms = {
                                        new SqlParameter("@EmailrowID", emailrowid),
                                        new SqlParameter("@CriteriaOthersID", criteriaothersid),
                                        new SqlParameter("@ReminderType", ReminderType)
                                      };
                SqlCommand cmd = new SqlCommand("dbo.UpdateCriteriaOthers");
                cmd.CommandTimeout = 180;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);
                var sqlhelper = new SqlHelper();
                flag = sqlhelper.ExecuteQuery(cmd);

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return flag;
        }

        /// <summary>
        /// method to delete panelist for reminder.
        /// </summary>
        /// <param name="sampleID"></param>
        /// <returns></returns>
        public bool DeletePanelistSurveyForReleasePanelist(int sampleID)
        {
            // The command is built before the try block and only the execution is guarded, so a
            // failure while running is logged and returns false.
            bool flag = false;

            SqlParameter[] prms = {
                                 new SqlParameter("@SampleID", sampleID),

                                               };
            SqlCommand cmd = new SqlCommand("dbo.DeletePanelistSurveyForReleasePanelist");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(prms);


            try
            {
                var sqlhelper = new SqlHelper();
                flag = sqlhelper.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return flag;
        }

        public bool SavePanelistIdsforRouting(int sampleID, List<SamplingPanelists> lstSamplingPanelists)
        {
            // Sends the panelist ids of the list as a one-column table, keeping their order and
            // any duplicates. A null or empty list skips the call and returns false.
            bool flag = false;
            DataTable dtPanels = new DataTable();      
            try
            {
                dtPanels.Columns.Add("PanelistID", typeof(int)); //0            

                if (lstSamplingPanelists != null && lstSamplingPanelists.Count > 0)
                {
                    foreach (SamplingPanelists p in lstSamplingPanelists)
                    {
                        dtPanels.Rows.Add(p.PanelistId);
                   }

                    SqlParameter[] prms = {
                                 new SqlParameter("@PanelistIds", dtPanels),
                                 new SqlParameter("@SampleID", sampleID)
                                               };
                    SqlCommand cmd = new SqlCommand("dbo.SavePanelistIdsForRouting");
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(prms);
                    var sqlhelper = new SqlHelper();
                    flag = sqlhelper.ExecuteQuery(cmd);
                }
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return flag;
        }

        public string projectexist(int SampleID)
        {
            // The id passed as SampleID is sent as @pid to usp_projectexist; its scalar comes back
            // as a string, or an empty string without logging on failure.
            string pstatus = string.Empty;
            try
            {
                SqlParameter[] prms = {                                      
                                 new SqlParameter("@pid", SampleID)
                                               };
                SqlCommand cmd = new SqlCommand("dbo.usp_projectexist");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);
                SqlHelper sqlhelper = new SqlHelper();
                pstatus = sqlhelper.ExecuteScalar(cmd);
            }
            catch (Exception)
            {
                return pstatus;
            }
            return pstatus;
        }
        public string Sampledrawn(int SampleID)
        {
            // Returns dbo.Sampledrawn's scalar as a string; unlike the other scalar readers here,
            // a failure is logged before the empty string is returned.
            string status = "";
            try
            {
                SqlParameter[] prms = {                                      
                                 new SqlParameter("@Sampleid", SampleID)
                                               };
                SqlCommand cmd = new SqlCommand("dbo.Sampledrawn");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);
                SqlHelper sqlhelper = new SqlHelper();
                status = sqlhelper.ExecuteScalar(cmd);
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return status;
        }

        public void InsertNotificationintoDatabase(DataTable deviceToken, string message, int SampleID)
        {
            // Stores one message for a sample together with a table of device tokens sent as
            // @PanelistNotifications. The helper's connection is opened before the call and closed
            // after it; the result is discarded and every exception is ignored, so the caller gets
            // no sign of success or failure.
            try
            {
                SqlParameter[] prms = {
                                   
                                  new SqlParameter("@PanelistNotifications", deviceToken),
                                  new SqlParameter("@Message", message),
                                  new SqlParameter("@SampleID", SampleID)
                                                };
                SqlCommand cmd = new SqlCommand("dbo.PanelistNotificationsInsert");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(prms);
                var sqlhelper = new SqlHelper();
                sqlhelper.OpenConnection();
                bool flag = sqlhelper.ExecuteQuery(cmd);
                sqlhelper.CloseConnection();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// One cryptographic generator shared by every instance through NextRandomInt, created once
        /// when the class is first used.
        /// </summary>
        private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();
    }
}
