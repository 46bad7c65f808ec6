/*
 * Draws a quota-based sample of panelists and saves panelist profile answers. GetCombinationTabel
 * expands the answers of the chosen questions into answer combinations, one row each. It sets each
 * row's Count from the quota fractions that QuotaPercentage derives from the user's percentages.
 * DrawSamplePanelists then walks that table row by row: it builds one panelist id set per answer
 * column, evaluates the sample's stored selection expression over them, and fills each row's quota
 * from panelists not yet drawn. GetOverAllCountByQuota evaluates the same stored expression over
 * the whole query output, and PanelistMyProfileSave sends profile rows to a stored procedure as a
 * table-valued parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PMSDAL;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;
using PMSLIB;
using System.Security.Cryptography;

namespace PMSBL.Manager
{
    public partial class PanelistProfilingDataManager : BaseParentChildEntity<Entity.PanelistProfilingData>
    {
        /// <summary>
        /// Get count on basis of Quota entered by User
        /// </summary>
        /// <param name="outputList"></param>
        /// <param name="sampleId"></param>
        /// <returns></returns>
        public int[] GetOverAllCountByQuota(List<Entity.QueryOutput> outputList, int sampleId)
        {
            SelectionCriteriaManager objQuestionManager = new SelectionCriteriaManager();
            List<KeyValuePair<string, object>> parameterList;
            Entity.SelectionCriteria objMasterSelectionCriteria = new Entity.SelectionCriteria();
            string FinalExpression = string.Empty;
            // Sized from outputList, so a null criteria result still returns one zero per output
            // entry; a null outputList gives an empty array.
            int[] returnIds = new int[outputList == null ? 0 : outputList.Count];
            try
            {
                parameterList = new List<KeyValuePair<string, object>>();
                parameterList.Add(new KeyValuePair<string, object>("@SampleId", Convert.ToInt32(sampleId)));
                // Criteria are looked up by sample id and only the first record is used; an empty
                // result leaves a blank SelectionCriteria, whose CombinedFinalExpression is passed
                // on as is.
                List<Entity.SelectionCriteria> masterSelectionCriteria = objQuestionManager.SelectionCriteriaGet(parameterList);

                if (masterSelectionCriteria != null)
                {
                    if (masterSelectionCriteria.Count > 0)
                        objMasterSelectionCriteria = masterSelectionCriteria.FirstOrDefault();

                    //Generate Final Expression from Expression 
                    FinalExpression = GenerateFinalExpression(objMasterSelectionCriteria.CombinedFinalExpression);

                    if (outputList != null)
                    {
                        List<Entity.ExpressionOutput> bindExpTableforQuota = BindExpressionTableforQuota(outputList);
                        // The output entries are first turned into expression elements so
                        // ValidateFinalExpression can evaluate the criteria against them; its
                        // result replaces the zero-filled array.
                        returnIds = ValidateFinalExpression(FinalExpression, bindExpTableforQuota);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and then rethrown with the original stack, so callers still see the
                // failure.
                ExceptionLogger.Log(ex);
                throw;
            }
            return returnIds;
        }

        /// <summary>
        /// Copies each sampling panelist's PanelistId into an int array in list order; the array is
        /// sized from objlist before the loop, so a null list throws at once.
        /// </summary>
        public int[] GetIntRepondentListbySamplingPanelists(List<Entity.SamplingPanelists> objlist)
        {
            int[] returnIds = new int[objlist.Count];
            int i = 0;

            foreach (var item in objlist)
            {
                returnIds[i] = Convert.ToInt32(item.PanelistId);
                i++;
            }
            return returnIds;
        }

        /// <summary>
        /// Save Panelist Profile
        /// </summary>
        /// <param name="panelistProfileList"></param>
        /// <returns></returns>
        public bool PanelistMyProfileSave(List<Entity.PanelistProfilingData> panelistProfileList, List<KeyValuePair<string, object>> parameterList)
        {
            bool returnVal = false;
            List<KeyValuePair<string, object>> lstpara = new List<KeyValuePair<string, object>>();
            // The column order here must match the order of values passed to Rows.Add below;
            // QuestionId, CreatedBy and ModifiedBy are short columns, so values outside the short
            // range are rejected when a row is added.
            DataTable panelistProfileTable = new DataTable();

            panelistProfileTable.Columns.Add("ID", typeof(int));
            panelistProfileTable.Columns.Add("PanelistId", typeof(int));
            panelistProfileTable.Columns.Add("QuestionId", typeof(short));
            panelistProfileTable.Columns.Add("Answer", typeof(string));
            panelistProfileTable.Columns.Add("CreatedBy", typeof(short));
            panelistProfileTable.Columns.Add("CreatedDate", typeof(DateTime));
            panelistProfileTable.Columns.Add("ModifiedBy", typeof(short));
            panelistProfileTable.Columns.Add("ModifiedDate", typeof(DateTime));

            try
            {
                // A null list skips the database call and returns false; an empty list still calls
                // the procedure, with a table of no rows.
                if (panelistProfileList != null)
                {
                    if (panelistProfileList.Count > 0)
                    {
                        foreach (Entity.PanelistProfilingData objPanelistprofile in panelistProfileList)
                        {
                            panelistProfileTable.Rows.Add(
                                objPanelistprofile.ID, objPanelistprofile.PanelistId, objPanelistprofile.QuestionId, objPanelistprofile.Answer, objPanelistprofile.CreatedBy, objPanelistprofile.CreatedDate.ToDateTimeSafe(),
                                objPanelistprofile.ModifiedBy, objPanelistprofile.ModifiedDate.ToDateTimeSafe());
                        }
                    }
                    SqlParameter[] param =
                 {  
                        new SqlParameter("@PanelistProfilingData", panelistProfileTable)
                     };
                    // Marked Structured so the DataTable is sent as a table-valued parameter
                    // rather than as a scalar value.
                    param[0].SqlDbType = SqlDbType.Structured;
                    SqlCommand cmd = new SqlCommand("dbo.PanelistMyProfilingDataSave");
                    // 1800 seconds is 30 minutes; the SqlCommand default is 30 seconds.
                    cmd.CommandTimeout = 1800;
                    // Caller parameters are added before the table parameter; a null parameterList
                    // throws here, and that exception is caught below, so the method returns
                    // false.
                    foreach (KeyValuePair<string, object> param1 in parameterList)
                    {
                        cmd.Parameters.Add(new SqlParameter(param1.Key, param1.Value));
                    }
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(param);
                    SqlHelper sh = new SqlHelper();
                    // The method's result is whatever SqlHelper.ExecuteQuery reports for the
                    // procedure call.
                    returnVal = sh.ExecuteQuery(cmd);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods here, the error is logged and not rethrown, so a
                // failure reaches the caller only as false.
                ExceptionLogger.Log(ex);
            }
            return returnVal;
        }

        /// <summary>
        /// Compute number of panelists matching with quota
        /// </summary>
        /// <param name="quotaTable"></param>
        /// <param name="expTable"></param>
        /// <returns></returns>
        public DataTable GetCombinationTabel(List<Entity.QueryOutput> questionList, List<Entity.ExpressionOutput> expList, DataTable quotaTable, int samplesizeneeded)
        {
            //quotaTable consist of two columns .. first is description and the other is percentage

            DataTable cobmTable = new DataTable();
            try
            {
                // With either list null, an empty table with no columns is returned.
                if (expList != null && questionList != null)
                {
                    cobmTable = new DataTable();
                    List<string> newTableOfNames = new List<string>();
                    foreach (Entity.ExpressionOutput expObj in expList)
                    {
                        // One string column per expression element, named by the QuestionText of
                        // the first question with that id, so column positions follow expList
                        // order.
                        string colname = questionList.Where(temp => temp.QuestionId == Convert.ToInt32(expObj.QuestionId)).Select(temp => temp.QuestionText).FirstOrDefault().ToString();
                        cobmTable.Columns.Add(colname, typeof(string));
                        newTableOfNames.Add(colname);
                    }
                    // Count is added last; the quota loop below and DrawSamplePanelists read
                    // answers from every column before it and treat the final column as the target
                    // count.
                    cobmTable.Columns.Add("Count", typeof(string));
                    // Answers are grouped by QuestionId and passed to CartesianProduct; each
                    // element it yields is written below as one row.
                    var newlistTable = questionList.Select(temp1 => new { QuestionId = temp1.QuestionId, AnswerText = temp1.AnswerText }).ToList().GroupBy(t => t.QuestionId).CartesianProduct();
                    DataTable ctable = new DataTable();
                    string cstr0 = string.Empty;
                    foreach (var etr in newlistTable)
                    {
                        // Answer texts are joined with '#' and split back; res holds that single
                        // string, so the inner loop adds one row per element, with answer k in
                        // column k.
                        cstr0 = string.Join("#", etr.Select(x => x.AnswerText));
                        string[] res = new[] { cstr0 };
                        string cstr1 = "";
                        for (int j = 0; j < res.Length; j++)
                        {
                            string[] resstr = res[j].Split('#');
                            // Create a new Row
                            DataRow row1 = cobmTable.NewRow();
                            for (int k = 0; k < resstr.Length; k++)
                            {
                                row1[k] = resstr[k];
                            }
                            // Add the row to the cobmTable.Rows collection 
                            cobmTable.Rows.Add(row1);
                        }

                    }
                    // Quota fractions are matched to cells by answer text alone, so the first
                    // quota row with a given text applies to any column holding that text.
                    List<Entity.QuestionQuota> outList = QuotaPercentage(quotaTable);
                    decimal count = 0;
                    count = 0;
                    DataColumn countCol = cobmTable.Columns["Count"];
                    foreach (DataRow row in cobmTable.Rows)
                    {
                        //Count =Quota1*Quota2*Quota3*...  *samplesizeneeded
                        int colcount = row.Table.Columns.Count;
                        count = 0;
                        // Count is the product of the row's fractions times samplesizeneeded. For
                        // example, Male at 50% and 18-24 at 20% with 500 needed gives 0.5 × 0.2 ×
                        // 500 = 50.
                        for (int i = 0; i < colcount - 1; i++)
                        {
                            // An answer with no quota row gives 0 and is skipped, as an unset quota
                            // (100%) is.
                            var objlist = outList.Where(temp1 => temp1.AnswerText == row[i].ToStringSafe()).Select(temp1 => temp1.Percentage);
                            var temp = objlist.FirstOrDefault();
                            decimal d = temp.ToDecimalSafe();
                            if (d == 0)
                                continue;
                            if (count == 0)
                                count = d.ToDecimalSafe();
                            else
                                count = count * d.ToDecimalSafe();

                        }
                        // If no cell matched a quota row, count stays 0 and the row gets the whole
                        // samplesizeneeded. Math.Round rounds midpoints to even by default, so
                        // 12.5 becomes 12 and 13.5 becomes 14; the number is stored as a string.
                        if (count != 0)
                            row[countCol] = Math.Round(count * samplesizeneeded);
                        else
                            row[countCol] = Math.Round(samplesizeneeded.ToDecimalSafe());
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return cobmTable;
        }
        /// <summary>
        /// create query quota
        /// </summary>
        /// <param name="quotaTable"></param>
        /// <returns></returns>
        public List<Entity.QuestionQuota> QuotaPercentage(DataTable quotaTable)
        {
            List<Entity.QuestionQuota> objQuestionQuota = new List<Entity.QuestionQuota>();
            try
            {
                // A null table gives an empty list, so no answer in GetCombinationTabel finds a
                // quota and every row gets the full sample size.
                if (quotaTable != null)
                {
                    Entity.QuestionQuota objQuota;
                    // Options supplies the answer text and Quota the percentage for each row.
                    DataColumn colOptions = quotaTable.Columns["Options"];
                    DataColumn colPercentage = quotaTable.Columns["Quota"];
                    foreach (DataRow dr in quotaTable.Rows)
                    {
                        objQuota = new Entity.QuestionQuota();
                        decimal quotanum = 0;
                        quotanum = dr[colPercentage].ToDecimalSafe();
                        // Positive percentages become fractions, so 25 becomes 0.25; zero,
                        // negative or any value ToDecimalSafe turns into 0 becomes 1, which leaves
                        // the product in GetCombinationTabel unchanged.
                        if (quotanum > 0)
                            quotanum = quotanum / 100;
                        else
                            quotanum = 1;
                        objQuota.AnswerText = dr[colOptions].ToString();
                        objQuota.Percentage = quotanum;
                        objQuestionQuota.Add(objQuota);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return objQuestionQuota;
        }

        /// <summary>
        ///  Draw Sample panelists by matching combination with Panelist Ids belonging to overall query output    
        /// </summary>
        /// <param name="finalCombTable"></param>
        /// <param name="overallPanelistIds"></param>
        /// <returns></returns>
        public List<int> DrawSamplePanelists(DataTable quotaTable, List<Entity.QueryOutput> outputList, List<Entity.SamplingPanelists> overallPanelistIds, int sampleId, int samplesize)
        {
            SelectionCriteriaManager objQuestionManager = new SelectionCriteriaManager();
            List<int> TemppanellistofIds1 = new List<int>();
            List<Entity.ExpressionOutput> expObjTemp = new List<Entity.ExpressionOutput>();
            List<int> sampledPanelistIds = new List<int>();
            string FinalExpression = string.Empty;
            try
            {
                //Expression for final combination
                List<KeyValuePair<string, object>> parameterList;
                // The flag is set on the manager before Get; unlike GetOverAllCountByQuota, this
                // method loads criteria through Get rather than SelectionCriteriaGet.
                objQuestionManager.AppendGetSetAfterProcName = true;
                parameterList = new List<KeyValuePair<string, object>>();
                parameterList.Add(new KeyValuePair<string, object>("@SampleId", Convert.ToInt32(sampleId)));
                List<Entity.SelectionCriteria> masterSelectionCriteria = objQuestionManager.Get(parameterList);
                Entity.SelectionCriteria objMasterSelectionCriteria = new Entity.SelectionCriteria();
                // If no criteria come back, FinalExpression stays empty and is still passed to
                // ValidateFinalExpression for every row.
                if (masterSelectionCriteria != null)
                {
                    if (masterSelectionCriteria.Count > 0)
                        objMasterSelectionCriteria = masterSelectionCriteria.FirstOrDefault();
                    //Generate Final Expression from Expression 
                    FinalExpression = GenerateFinalExpression(objMasterSelectionCriteria.CombinedFinalExpression);
                }

                // Deferred query: it re-reads overallPanelistIds each time an Intersect below
                // runs, and panelist id 0 is left out.
                var memberIds = overallPanelistIds.Where(Qus => Qus.PanelistId != 0).Select(Qus => Qus.PanelistId);

                //quotatable count column index                 
                DataColumn countColumn = quotaTable.Columns["Count"];
                // Each row of the table built by GetCombinationTabel is one answer combination,
                // filled in table order.
                foreach (DataRow row in quotaTable.Rows)
                {
                    expObjTemp = new List<Entity.ExpressionOutput>();
                    // Element ids restart at 1 for each row and follow column positions, so
                    // element n holds the panelists for the nth answer column.
                    int elementId = 1;

                    int colcount = row.Table.Columns.Count;
                    for (int i = 0; i < colcount - 1; i++)
                    {
                        Entity.ExpressionOutput expOpt = new Entity.ExpressionOutput();

                        // Matches the output entry by trimmed answer text and takes the first
                        // match's PanelistIds; only ids also in the overall panelist list are
                        // kept.
                        var colval = outputList.Where(qus => qus.AnswerText.Trim() == row[i].ToStringSafe().Trim()).Select(qus => qus.PanelistIds);
                        var colval1 = colval.ToList();
                        var temppanellistofIds = colval1.FirstOrDefault();

                        if (temppanellistofIds != null)
                        {
                            var listIds = temppanellistofIds.Intersect(memberIds);
                            expOpt.ElementId = elementId;
                            expOpt.PanelistIds = new List<int>(listIds);
                            expObjTemp.Add(expOpt);
                            elementId++;
                        }
                        else
                        {
                            // An answer with no output entry still gets an element, with no
                            // panelists, so element numbering stays aligned with the columns.
                            expOpt.ElementId = elementId;
                            expOpt.PanelistIds = new List<int>();
                            expObjTemp.Add(expOpt);
                            elementId++;
                        }
                    }

                    int rcount = row[countColumn].ToIntSafe();
                    var result = ValidateFinalExpression(FinalExpression, expObjTemp);
                    // While nothing has been drawn, the row's matches are taken as is, cut down to
                    // rcount through GetPanelistByPriority when there are at least rcount of them.
                    if (sampledPanelistIds.Count == 0)
                    {

                        List<int> filteredresult = new List<int>(result);

                        if (!(filteredresult.Count < rcount))

                        {
                            filteredresult = GetPanelistByPriority(overallPanelistIds, filteredresult, rcount);

                            sampledPanelistIds = new List<int>(filteredresult);

                        }
                        else
                            sampledPanelistIds = new List<int>(filteredresult);
                    }
                    else
                    {
                        // Later rows first drop panelists already drawn, so each panelist fills at
                        // most one quota. For example, with 30 matches of which 10 are already
                        // drawn and rcount 15, the 20 left go to GetPanelistByPriority for 15.
                        var filteredresult = new List<int>(result);
                        var finalresult = filteredresult.Except(sampledPanelistIds);
                        filteredresult = new List<int>(finalresult);
                        if (!(filteredresult.Count < rcount))
                        {
                            filteredresult = GetPanelistByPriority(overallPanelistIds, filteredresult, rcount);
                        }
                        // Union keeps the earlier picks first and appends the new ones in their
                        // order, dropping duplicates.
                        var result1 = sampledPanelistIds.Union(filteredresult);
                        sampledPanelistIds = new List<int>(result1);
                    }
                }

                // Rows are rounded separately, so the total can pass samplesize. Three rows of
                // 33.5 each become 34, giving 102 for a sample of 100. GetRange keeps the earliest
                // picks, so rows earlier in the table keep their full quota.
                if (sampledPanelistIds.Count > samplesize)
                {
                    sampledPanelistIds = sampledPanelistIds.GetRange(0, samplesize);
                    TemppanellistofIds1 = sampledPanelistIds;
                }
                else
                {
                    TemppanellistofIds1 = new List<int>(sampledPanelistIds);
                }
            }
            catch (Exception)
            {
                // Rethrown without logging, unlike the other methods here.
                throw;
            }
            return TemppanellistofIds1;
        }

        /// <summary>
        /// Draw that pools the matching panelists of every quota row into one list and fills a
        /// single quota taken from the table's Count column.
        /// </summary>
        public List<int> DrawSamplePanelists_old(DataTable quotaTable, List<Entity.QueryOutput> outputList, List<Entity.SamplingPanelists> overallPanelistIds, int sampleId, int samplesize)
        {
            SelectionCriteriaManager objQuestionManager = new SelectionCriteriaManager();
            List<int> TemppanellistofIds1 = new List<int>();
            List<Entity.ExpressionOutput> expObjTemp = null;
            List<int> sampledPanelistIds = new List<int>();
            string FinalExpression = string.Empty;
            try
            {
                //Expression for final combination
                List<KeyValuePair<string, object>> parameterList;
                objQuestionManager.AppendGetSetAfterProcName = true;
                parameterList = new List<KeyValuePair<string, object>>();
                parameterList.Add(new KeyValuePair<string, object>("@SampleId", Convert.ToInt32(sampleId)));
                List<Entity.SelectionCriteria> masterSelectionCriteria = objQuestionManager.Get(parameterList);
                Entity.SelectionCriteria objMasterSelectionCriteria = new Entity.SelectionCriteria();
                if (masterSelectionCriteria != null)
                {
                    if (masterSelectionCriteria.Count > 0)
                        objMasterSelectionCriteria = masterSelectionCriteria.FirstOrDefault();
                    //Generate Final Expression from Expression 
                    FinalExpression = GenerateFinalExpression(objMasterSelectionCriteria.CombinedFinalExpression);
                }
                IEnumerable<int> memberIds;
                // Entries with a nonzero id and IsBucketIncluded of 0 are removed from the
                // caller's own overallPanelistIds list. This happens only when fewer entries are
                // excluded than the list holds; if every entry would be excluded, none is removed.
                List<Entity.SamplingPanelists> Excludepanelist = overallPanelistIds.Where(Qus1 => Qus1.PanelistId != 0 && Qus1.IsBucketIncluded == 0).ToList();
                if (Excludepanelist.Count() < overallPanelistIds.Count())
                {
                    overallPanelistIds.RemoveAll(a => Excludepanelist.Exists(w => w.PanelistId == a.PanelistId));
                    // GetPanelistByPriority below also receives the reduced list.
                    memberIds = overallPanelistIds.Where(Qus => Qus.PanelistId != 0).Select(Qus => Qus.PanelistId);
                }
                else
                {
                    memberIds = overallPanelistIds.Where(Qus => Qus.PanelistId != 0).Select(Qus => Qus.PanelistId);
                }


                //quotatable count column index
                DataColumn countColumn = quotaTable.Columns["Count"];
                int quotaNum = 0;
                // Created once outside the loop, so elements from every row pile up in one list;
                // their ids restart at 1 per row and repeat across rows.
                expObjTemp = new List<Entity.ExpressionOutput>();
                foreach (DataRow row in quotaTable.Rows)
                {
                    int elementId = 1;
                    int colcount = row.Table.Columns.Count;
                    for (int i = 0; i < colcount - 1; i++)
                    {
                        Entity.ExpressionOutput expOpt = new Entity.ExpressionOutput();
                        // Same trimmed-text match and member intersection as in
                        // DrawSamplePanelists.
                        var colval = outputList.Where(qus => qus.AnswerText.ToStringSafe().Trim() == row[i].ToStringSafe().Trim()).Select(qus => qus.PanelistIds);
                        var colval1 = colval.ToList().FirstOrDefault();
                        if (colval1 != null)
                        {
                            //Intersect between Panelist Ids based on criteria and overall panelistids in query output
                            var listIds = colval1.Intersect(memberIds);
                            expOpt.ElementId = elementId;
                            expOpt.PanelistIds = new List<int>(listIds);
                            expObjTemp.Add(expOpt);
                            elementId++;
                        }
                        else
                        {
                            expOpt.ElementId = elementId;
                            expOpt.PanelistIds = new List<int>();
                            expObjTemp.Add(expOpt);
                            elementId++;
                        }
                    }
                    // Overwritten on every row, so after the loop it holds the Count of the last
                    // row only.
                    quotaNum = row[countColumn].ToIntSafe();
                }
                //Fill Panelist Members 
                List<int> totalIntIds = new List<int>();
                // Ids of all elements are concatenated as is, so a panelist matching several cells
                // appears more than once.
                foreach (Entity.ExpressionOutput iteratorIds in expObjTemp)
                {
                    totalIntIds.AddRange(iteratorIds.PanelistIds);
                }
                var result = totalIntIds.ToArray();
                int qcount = quotaNum;
                // sampledPanelistIds is still empty here, so the pooled ids are taken, narrowed to
                // qcount by GetPanelistByPriority when there are at least that many.
                if (sampledPanelistIds.Count == 0)
                {
                    List<int> filteredresult = new List<int>(result);
                    if (!(filteredresult.Count < qcount))
                    {
                        filteredresult = GetPanelistByPriority(overallPanelistIds, filteredresult, qcount);
                        sampledPanelistIds = new List<int>(filteredresult);
                    }
                    else
                        sampledPanelistIds = new List<int>(filteredresult);
                }
                else
                {
                    var filteredresult = new List<int>(result);
                    var finalresult = filteredresult.Except(sampledPanelistIds);
                    filteredresult = new List<int>(finalresult);
                    if (!(filteredresult.Count < qcount))
                    {
                        filteredresult = GetPanelistByPriority(overallPanelistIds, filteredresult, qcount);
                    }
                    var result1 = sampledPanelistIds.Union(filteredresult);
                    sampledPanelistIds = new List<int>(result1);
                }
                // Same cut to samplesize as in DrawSamplePanelists, keeping the earliest ids.
                if (sampledPanelistIds.Count > samplesize)
                {
                    sampledPanelistIds = sampledPanelistIds.GetRange(0, samplesize);
                    TemppanellistofIds1 = sampledPanelistIds;
                }
                else
                {
                    TemppanellistofIds1 = new List<int>(sampledPanelistIds);
                }
            }
            catch (Exception ex)
            {
                // Logged and then rethrown, so callers still see the failure.
                ExceptionLogger.Log(ex);
                throw;
            }
            return TemppanellistofIds1;
        }
    }
}
