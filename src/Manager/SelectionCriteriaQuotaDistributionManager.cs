/*
 * Wraps the stored procedures behind selection-criteria quota distribution. It saves flat and
 * nested quota rows as table-valued parameters, records included samples, reads de-dupe projects
 * with their samples, and reads the quota rows for a sample. The two GenerateOutPutList methods
 * take the quota rows that GetSelectionQuota or GetSelectionNestedQuotaList read, find the
 * matching entries in a caller's QueryOutput list, ask
 * PanelistProfilingDataManager.GetPanelistByPercent for panelists to fill each quota, and write
 * the picked IDs back into those same entries. Each database method builds its own SqlCommand and
 * SqlHelper, so calls share no state; only _disposed is kept between calls.
 */
using PMSBL.Entity;
using PMSDAL;
using PMSLIB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PMSBL.Manager
{
    /// <summary>
    ///  Class - SelectionCriteriaQuotaDistributionManager
    /// </summary>
    public class SelectionCriteriaQuotaDistributionManager : BaseParentChildEntity<SelectionCriteriaQuotaDistribution>, IDisposable
    {
        #region [Constructor 1.0.0.0]
        /// <summary>
        /// Purpose to initialize class variables
        /// </summary>
        public SelectionCriteriaQuotaDistributionManager()
        {
            // Hands the base class a list with one ChildEntityInfo whose
            // EnableSmartDBCallingForSave flag is set; none of the methods in this class read
            // ChildEntityInfoList themselves, since each builds its own SqlCommand.
            List<ChildEntityInfo> childEntityInfoList = new List<ChildEntityInfo>();
            childEntityInfoList.Add(new ChildEntityInfo() { EnableSmartDBCallingForSave = true });
            this.ChildEntityInfoList = childEntityInfoList;
        }

        /// <summary>
        /// Set once DisposeMe has run, so later Dispose calls do no further work.
        /// </summary>
        private Boolean _disposed;

        private void SelectionCriteriaQuotaDistributionManagerDestructor()
        {
        }

        #endregion

        #region Method 1.0.0.0
        /// <summary>
        /// Save Selection criteria Quota 
        /// </summary>
        /// <returns></returns>
        public bool SelectionCriteriaQuotaDistributionSave(DataTable dtSave)
        {
            // Stays false when the table is null or has no rows, in which case no database call is
            // made, and also when the call throws, since the exception is only logged.
            bool result = false;
            try
            {
                if (dtSave != null)
                {
                    if (dtSave.Rows.Count > 0)
                    {
                        // The whole DataTable goes as one table-valued parameter (Structured), so
                        // one call saves every row, and the table's columns must line up with the
                        // table type the procedure declares for
                        // @SelectionCriteriaQuotaDistributionTbl.
                        SqlParameter param0 = new SqlParameter("@SelectionCriteriaQuotaDistributionTbl", dtSave);
                        param0.SqlDbType = SqlDbType.Structured;

                        SqlCommand command = new SqlCommand("SelectionCriteriaQuotaDistributionSave");
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(param0);

                        SqlHelper helper = new SqlHelper();
                        // The result is whatever SqlHelper.ExecuteQuery reports for this procedure
                        // call.
                        result = helper.ExecuteQuery(command);
                    }
                }

            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so the caller sees only a false result.
                ExceptionLogger.Log(e);
            }
            return result;
        }

        public bool SelectionCriteriaNestedQuotaDistributionSave(DataTable dtSave)
        {
            bool result = false;
            try
            {
                if (dtSave != null)
                {
                    if (dtSave.Rows.Count > 0)
                    {
                        SqlParameter param0 = new SqlParameter("@SelectionCriteriaNestedQuotaDistributionTbl", dtSave);
                        param0.SqlDbType = SqlDbType.Structured;

                        SqlCommand command = new SqlCommand("SelectionCriteriaNestedQuotaDistributionSave");
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.Add(param0);

                        SqlHelper helper = new SqlHelper();
                        result = helper.ExecuteQuery(command);
                    }
                }

            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
            return result;
        }

        /// <summary>
        /// Include Sample Save
        /// </summary>
        /// <returns></returns>
        public bool IncludeSampleSave(Int32 ID, string SampleIDs)
        {
            // Unlike the two table saves, the inputs are not checked first; SampleIDs is sent as a
            // single string, so any list of IDs must already be joined in the form the procedure
            // parses.
            bool result = false;
            try
            {
                SqlParameter[] parms = new SqlParameter[] 
			{
						new SqlParameter("@ID",ID),
                        new SqlParameter("@SampleIDs",SampleIDs)
                };

                SqlCommand command = new SqlCommand("IncludeSampleSave");
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddRange(parms);

                SqlHelper helper = new SqlHelper();
                result = helper.ExecuteQuery(command);
            }
            catch (Exception e)
            {
                // As with the table saves, the error is logged and swallowed and the method
                // returns false.
                ExceptionLogger.Log(e);
            }
            return result;
        }

        /// <summary>
        /// Function th get the GetDeDupeProjectByProjectId.
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public List<Project> GetDeDupeProjectByProjectId(int projectId)
        {
            // Starts empty, so an empty list rather than null comes back when nothing is found or
            // the call fails.
            var projectList = new List<Project>();
            List<ProjectSample> projectSampleList = new List<ProjectSample>();
            try
            {
                DataSet ds = new DataSet();
                SqlCommand cmd = new SqlCommand("ProjectDeDupeProjectsGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProjectID", projectId);
                SqlHelper helper = new SqlHelper();
                ds = helper.GetDataSet(cmd);
                // The procedure returns two result sets: table 0 holds the projects and table 1
                // their samples. A null DataSet skips all mapping, while a DataSet with no tables
                // throws on Tables[0], which the catch logs.
                if (ds != null && ds.Tables[0].Rows.Count > 0)
                {
                    projectList = ds.Tables[0].ConvertToList<Project>();
                    if (projectList.Count > 0)
                    {
                        // If the sample table is empty, the projects are returned without
                        // ProjectSample being set here.
                        if (ds.Tables[1].Rows.Count > 0)
                        {
                            projectSampleList = ds.Tables[1].ConvertToList<ProjectSample>();
                            if (projectSampleList.Count > 0)
                            {
                                for (int i = 0; i < projectList.Count; i++)
                                {
                                    // Each sample goes to the project whose ID equals its
                                    // ProjectId. For example, projects 5 and 8 with samples (A,5),
                                    // (B,8) and (C,5) give project 5 the list [A,C] and project 8
                                    // the list [B]. A project with no matching sample gets an
                                    // empty list.
                                    var projectSampleListForCurrProject = projectSampleList.Where(p => p.ProjectId == projectList[i].ID).ToList();
                                    projectList[i].ProjectSample = projectSampleListForCurrProject.ToArray().ToList();
                                }

                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, and whatever projectList held at that point
                // is returned, so a failure while mapping samples can still return the projects
                // without them.
                ExceptionLogger.Log(e);
            }
            return projectList;
        }

        /// <summary>
        /// Reads the flat quota rows for a sample and maps them to
        /// SelectionCriteriaQuotaDistribution; there is no try/catch, so any database or mapping
        /// error reaches the caller.
        /// </summary>
        public List<SelectionCriteriaQuotaDistribution> GetSelectionQuota(int SampleID)
        {
            List<SelectionCriteriaQuotaDistribution> objSelectionCQDistro = new List<SelectionCriteriaQuotaDistribution>();
            DataTable dtSelectionCQDistro = new DataTable();

            SqlCommand cmd = new SqlCommand("dbo.SelectionQuotaGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@SampleID", SampleID);
            SqlHelper helper = new SqlHelper();
            dtSelectionCQDistro = helper.GetDataTable(cmd);
            objSelectionCQDistro = dtSelectionCQDistro.ConvertToList<SelectionCriteriaQuotaDistribution>();

            return objSelectionCQDistro;
        }

        /// <summary>
        /// Reads the nested quota rows through SelectionNestedQuotaGet and maps them to objects;
        /// errors pass to the caller.
        /// </summary>
        public List<SelectionCriteriaNestedQuotaDistribution> GetSelectionNestedQuotaList(int SampleID)
        {
            List<SelectionCriteriaNestedQuotaDistribution> objSelectionCQDistro = new List<SelectionCriteriaNestedQuotaDistribution>();
            DataTable dtSelectionCQDistro = new DataTable();

            SqlCommand cmd = new SqlCommand("SelectionNestedQuotaGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@SampleID", SampleID);
            SqlHelper helper = new SqlHelper();
            dtSelectionCQDistro = helper.GetDataTable(cmd);
            objSelectionCQDistro = dtSelectionCQDistro.ConvertToList<SelectionCriteriaNestedQuotaDistribution>();

            return objSelectionCQDistro;
        }

        /// <summary>
        /// Runs the same query as GetSelectionNestedQuotaList but returns the rows unmapped as a
        /// DataTable.
        /// </summary>
        public DataTable GetSelectionNestedQuota(int SampleID)
        {
            DataTable dtSelectionCQDistro = new DataTable();

            SqlCommand cmd = new SqlCommand("SelectionNestedQuotaGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@SampleID", SampleID);
            SqlHelper helper = new SqlHelper();
            dtSelectionCQDistro = helper.GetDataTable(cmd);

            return dtSelectionCQDistro;
        }

        /// <summary>
        /// For each quota row, finds the first entry with the same question, the same answer and a
        /// panelist count equal to the row's Counts. The answer is matched by ID when the row has
        /// no answer text, otherwise by text. The method then sets that entry's picked panelist IDs
        /// and QuotaPersent. Entries are changed in place and listTemp itself is returned, and rows
        /// with no match are skipped. Nothing runs if either list is null or listTemp is empty.
        /// </summary>
        public List<QueryOutput> GenerateOutPutList(List<SelectionCriteriaQuotaDistribution> QuotaDistributionList, List<QueryOutput> listTemp, int sizeneeded, List<SamplingPanelists> overallcountIds, List<ExpressionOutput> expressionList, DataTable dtExpression,int sampleId)
        {
            PanelistProfilingDataManager panelistProfilingDataManagerObj = new PanelistProfilingDataManager();
            try
            {
                if (QuotaDistributionList != null && listTemp != null)
                {
                    if (listTemp.Count > 0)
                    {
                        foreach (SelectionCriteriaQuotaDistribution quotaObj in QuotaDistributionList)
                        {
                            QueryOutput lstTemp = new QueryOutput();
                            
                            if (quotaObj.AnswerChoiceText == null)
                            {
                                // The match also needs PanelistIds.Count == Counts; for example, a
                                // row for question 4, answer 2 with Counts 30 skips an entry for
                                // 4/2 that holds 29 panelists.
                                lstTemp = listTemp.Find(Qus => Qus.QuestionId == Convert.ToInt32(quotaObj.QuestionID) && Qus.AnswerId == quotaObj.AnswerChoiceID && Qus.PanelistIds.Count == quotaObj.Counts);
                            }
                            else
                            {
                                lstTemp = listTemp.Find(Qus => Qus.QuestionId == Convert.ToInt32(quotaObj.QuestionID) && Qus.AnswerText == quotaObj.AnswerChoiceText.ToString() && Qus.PanelistIds.Count == quotaObj.Counts);
                            }
                            if (lstTemp != null)
                            {
                                // Asks the profiling manager to pick from this entry's
                                // PanelistIds, using the row's Quota as an int; sizeneeded,
                                // overallcountIds, expressionList, dtExpression and sampleId are
                                // passed through unchanged.
                                var pqo = panelistProfilingDataManagerObj.GetPanelistByPercent(lstTemp.PanelistIds, lstTemp.QuestionId, true, Convert.ToInt32(quotaObj.Quota), sizeneeded, overallcountIds, expressionList, dtExpression,sampleId);
                                // A null result leaves the entry's earlier panelist IDs in place,
                                // but QuotaPersent is still set below.
                                if (pqo != null)
                                {
                                    lstTemp.PanelistQuotaIds = pqo.PanelistQuotaIds;
                                    lstTemp.AllPanelistQuotaIds = pqo.AllPanelistQuotaIds;
                                }

                                lstTemp.QuotaPersent = Convert.ToInt32(quotaObj.Quota);
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                // Logged and rethrown, so a failure reaches the caller, and entries already
                // handled keep their changes.
                throw;
            }

            return listTemp;
        }

        /// <summary>
        /// Nested counterpart of GenerateOutPutList. A row with no answer text (null or "0")
        /// carries several question/answer pairs joined by '#', and each pair is matched on its
        /// own. A row with answer text is matched on its whole QuestionID string plus the text. IDs
        /// are compared as strings, and unlike the flat version, panelist counts are not checked.
        /// </summary>
        public List<QueryOutput> GenerateOutPutListNested(List<SelectionCriteriaNestedQuotaDistribution> QuotaDistributionList, List<QueryOutput> listTemp, int sizeneeded, List<SamplingPanelists> overallcountIds, List<ExpressionOutput> expressionList, DataTable dtExpression,int sampleId)
        {
            PanelistProfilingDataManager panelistProfilingDataManagerObj = new PanelistProfilingDataManager();
            try
            {
                if (QuotaDistributionList != null && listTemp != null)
                {
                    if (listTemp.Count > 0)
                    {
                        foreach (SelectionCriteriaNestedQuotaDistribution quotaObj in QuotaDistributionList)
                        {
                            QueryOutput lstTemp = new QueryOutput();

                            if (quotaObj.AnswerChoiceText == null || quotaObj.AnswerChoiceText == "0")
                            {
                                List<KeyValuePair<string, string>> kvpAns=new List<KeyValuePair<string,string>>();
                                string[] ques = quotaObj.QuestionID.Split(new char[] { '#' });
                                string[] ans = quotaObj.AnswerChoiceID.Split(new char[] { '#' });
                                // Pairs the parts by position, so QuestionID "12#15" with
                                // AnswerChoiceID "3#7" gives (12,3) and (15,7). AnswerChoiceID
                                // needs at least as many parts as QuestionID or ans[i] throws, and
                                // extra answer parts are ignored.
                                for (int i = 0; i < ques.Length; i++)
                                {
                                    kvpAns.Add(new KeyValuePair<string, string>(ques[i], ans[i]));
                                }
                                foreach(KeyValuePair<string, string> kvp in kvpAns){

                                    // Both sides are compared as strings, so pair (12,3) matches
                                    // the first entry whose QuestionId is 12 and AnswerId is 3.
                                    lstTemp = listTemp.Find(Qus => Qus.QuestionId.ToStringSafe() == kvp.Key && Qus.AnswerId.ToStringSafe() == kvp.Value);
                                    if (lstTemp != null)
                                    {
                                        // Every matched pair gets the same whole-row Quota, so a
                                        // row with two matched pairs asks for panelists once per
                                        // matched entry.
                                        var pqo = panelistProfilingDataManagerObj.GetPanelistByPercent(lstTemp.PanelistIds, lstTemp.QuestionId, true, Convert.ToInt32(quotaObj.Quota), sizeneeded, overallcountIds, expressionList, dtExpression,sampleId);
                                        if(pqo!=null){
                                            lstTemp.PanelistQuotaIds = pqo.PanelistQuotaIds;
                                            lstTemp.AllPanelistQuotaIds = pqo.AllPanelistQuotaIds;
                                        }
                                        lstTemp.QuotaPersent = Convert.ToInt32(quotaObj.Quota);
                                    }
                                }
                            }
                            else
                            {
                                // QuestionID is compared here as one string, so it only matches an
                                // entry whose QuestionId renders to exactly that text.
                                lstTemp = listTemp.Find(Qus => Qus.QuestionId.ToStringSafe() == quotaObj.QuestionID.ToStringSafe() && Qus.AnswerText == quotaObj.AnswerChoiceText.ToString());
                                if (lstTemp != null)
                                {
                                    var pqo = panelistProfilingDataManagerObj.GetPanelistByPercent(lstTemp.PanelistIds, lstTemp.QuestionId, true, Convert.ToInt32(quotaObj.Quota), sizeneeded, overallcountIds, expressionList, dtExpression,sampleId);
                                    if (pqo != null)
                                    {
                                        lstTemp.PanelistQuotaIds = pqo.PanelistQuotaIds;
                                        lstTemp.AllPanelistQuotaIds = pqo.AllPanelistQuotaIds;
                                    }
                                    lstTemp.QuotaPersent = Convert.ToInt32(quotaObj.Quota);
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                // Logged and rethrown, the same as the flat version.
                throw;
            }

            return listTemp;
        }

        public void Dispose()
        {
            DisposeMe(true);
            // Runs the disposal step, then tells the GC that no finalizer call is needed for this
            // object.
            GC.SuppressFinalize(this);
        }

        private void DisposeMe(bool disposing)
        {
            // The _disposed check makes a second call do nothing.
            if (!_disposed)
            {
                if (disposing)
                {
                    SelectionCriteriaQuotaDistributionManagerDestructor();
                }
            }
            _disposed = true;
        }

        #endregion
    }
}
