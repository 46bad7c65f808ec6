/*
 * Reads and saves panelist profiling answers and finds the panelist IDs that match a question
 * criterion, by calling SQL Server stored procedures through SqlHelper. The two save methods copy
 * PanelistProfilingData items into an eight-column DataTable and send it as a table-valued
 * parameter. The campaign save also forwards caller-supplied parameters and returns two output
 * IDs. The criterion lookups branch on the category: a "Hybrid" category (and, in two overloads,
 * the internal field category) is resolved in memory from the question's stored expression and its
 * element results, using helpers of this partial class, while any other category sends an answer
 * formatted by GetQuestionType to a procedure. Methods with a try block log exceptions with
 * ExceptionLogger and return what they have so far, except PanelistByIdsGet, which rethrows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using PMSBL.Entity;
using PMSDAL;
using PMSLIB;

namespace PMSBL.Manager
{
    public partial class PanelistProfilingDataManager : BaseParentChildEntity<PanelistProfilingData>
    {
        StringBuilder logger = new StringBuilder();

        public PanelistProfilingDataManager()
        {
        }

        /// <summary>
        /// Sets two base-class flags and then calls the inherited Get, so the flags are already in
        /// place when Get runs.
        /// </summary>
        public List<PanelistProfilingData> PanelistProfileGet()
        {
            this.AppendGetSetAfterProcName = true;
            this.ExcludedAllOneToManyFieldsForGet = true;
            List<PanelistProfilingData> list = this.Get();
            return list;
        }

        /// <summary>
        /// Same as the parameterless overload, but passes the caller's key/value pairs on to Get as
        /// filters.
        /// </summary>
        public List<PanelistProfilingData> PanelistProfileGet(List<KeyValuePair<string, Object>> list)
        {
            this.AppendGetSetAfterProcName = true;
            this.ExcludedAllOneToManyFieldsForGet = true;
            List<PanelistProfilingData> lst = this.Get(list);
            return lst;
        }
        /// <summary>
        /// Like the filtered overload, but sets CustomProcedure to "PanelistProfilingGetData"
        /// before calling Get.
        /// </summary>
        public List<PanelistProfilingData> PanelistProfileGetData(List<KeyValuePair<string, Object>> list)
        {
            this.AppendGetSetAfterProcName = true;
            this.CustomProcedure = "PanelistProfilingGetData";
            this.ExcludedAllOneToManyFieldsForGet = true;
            List<PanelistProfilingData> lst = this.Get(list);
            return lst;
        }

        /// <summary>
        /// Runs a stored procedure that takes no parameters and returns the bool from ExecuteQuery,
        /// or false when an exception was thrown and logged.
        /// </summary>
        public bool Panelistprofilingdataarchive()

        {
            bool IsValid = false;
            SqlCommand UpdColT_save;
            UpdColT_save = new SqlCommand("dbo.panelistprofilingdatadelete_unscreeneddata");


            UpdColT_save.CommandType = CommandType.StoredProcedure;
            try
            {
                SqlHelper UpdColT_save1 = new SqlHelper();
                IsValid = UpdColT_save1.ExecuteQuery(UpdColT_save);
            }
            catch (Exception ex)
            {

                ExceptionLogger.Log(ex);
            }
            return IsValid;
        }

        /// <summary>
        /// Returns false without touching the database when the list is null. An empty list still
        /// calls the procedure, with a table that has no rows.
        /// </summary>
        public bool PanelistProfileSave(List<PanelistProfilingData> panelistProfileList)
        {
            bool IsValid = false;

            List<KeyValuePair<string, Object>> outputlist = new List<KeyValuePair<string, Object>>();


            // The table goes to the procedure as a table-valued parameter, so the columns are
            // matched by position. The order of the columns below must stay the same as the order
            // of the values in Rows.Add.
            DataTable PanelistProfilingData = new DataTable();

            PanelistProfilingData.Columns.Add("ID", typeof(int));
            PanelistProfilingData.Columns.Add("PanelistId", typeof(int));
            PanelistProfilingData.Columns.Add("QuestionId", typeof(short));
            PanelistProfilingData.Columns.Add("Answer", typeof(string));
            PanelistProfilingData.Columns.Add("CreatedBy", typeof(short));
            PanelistProfilingData.Columns.Add("CreatedDate", typeof(DateTime));
            PanelistProfilingData.Columns.Add("ModifiedBy", typeof(short));
            PanelistProfilingData.Columns.Add("ModifiedDate", typeof(DateTime));

            try
            {
                if (panelistProfileList != null)
                {
                    if (panelistProfileList.Count > 0)
                    {

                        foreach (var item in panelistProfileList)
                        {
                            // Values are placed into the columns by position. A value that can't
                            // be stored in its column's type (the short columns in particular)
                            // throws here, and the catch below logs it, so the method returns
                            // false.
                            PanelistProfilingData.Rows.Add(item.ID, item.PanelistId, item.QuestionId, item.Answer, item.CreatedBy, item.CreatedDate.ToDateTimeSafe(), item.ModifiedBy, item.ModifiedDate.ToDateTimeSafe());
                        }
                    }

                    SqlParameter[] param = new SqlParameter[] {          
             
                 new SqlParameter("@PanelistProfilingData",PanelistProfilingData)

                 
                  };
                    // Structured marks the DataTable parameter as a table-valued parameter, not a
                    // scalar value.
                    param[0].SqlDbType = SqlDbType.Structured;

                    SqlCommand savePanelistProfileData = new SqlCommand("dbo.PanelistProfilingDataSave");
                    savePanelistProfileData.CommandType = CommandType.StoredProcedure;
                    // The timeout is in seconds, so 1800 allows the procedure to run for up to 30
                    // minutes.
                    savePanelistProfileData.CommandTimeout = 1800;
                    savePanelistProfileData.Parameters.AddRange(param);
                    SqlHelper savePanelistProfileData1 = new SqlHelper();
                    // IsValid keeps the result of ExecuteQuery and is the value returned.
                    IsValid = savePanelistProfileData1.ExecuteQuery(savePanelistProfileData);




                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return IsValid;
        }

        /// <summary>
        /// Returns one SamplingPanelists per row of the first result table. If PanelistIds is null,
        /// GetType throws, and that exception is logged and rethrown to the caller.
        /// </summary>
        public List<SamplingPanelists> PanelistByIdsGet(int[] PanelistIds, int count)
        {

            DataSet results = new DataSet();
            List<SamplingPanelists> ListPanelist = new List<SamplingPanelists>();

            string categoryId = string.Empty;
            try
            {
                SamplingPanelists PanelistObj;

                // Turns the int array into a DataTable by serializing it to XML and reading that
                // XML back into a DataSet. The first inferred table is what goes to the procedure
                // as @PanelistIds.
                XmlSerializer serializer = new XmlSerializer(PanelistIds.GetType());
                StringWriter stringWriter = new StringWriter();
                serializer.Serialize(stringWriter, PanelistIds);
                DataSet Panelistdataset = new DataSet();
                DataTable PanelistTable = new DataTable();
                StringReader reader = new StringReader(stringWriter.ToString());
                Panelistdataset.ReadXml(reader);
                // If the XML produces no table, no query runs and an empty list is returned.
                if (Panelistdataset != null & Panelistdataset.Tables.Count > 0)
                {
                    PanelistTable = Panelistdataset.Tables[0];

                    SqlParameter[] param = new SqlParameter[] {        
                     
                 new SqlParameter("@PanelistIds",PanelistTable),
                    new SqlParameter("@Count",count)                              
                  };

                    SqlCommand GetPanelist = new SqlCommand("dbo.PanelistByIdsGet");
                    GetPanelist.CommandType = CommandType.StoredProcedure;
                    // Both arguments are passed in the same call, with count as a scalar next to
                    // the ID table.
                    GetPanelist.CommandTimeout = 1800;
                    GetPanelist.Parameters.AddRange(param);
                    SqlHelper GetPanelist1 = new SqlHelper();
                    results = GetPanelist1.GetDataSet(GetPanelist);
                    if (results != null && results.Tables.Count > 0)
                    {
                        // Only the first result table is read; any later tables are ignored.
                        foreach (DataRow Panelist in results.Tables[0].Rows)
                        {
                            PanelistObj = new SamplingPanelists();
                            // A NULL column does not throw: it falls back to a default, which is 0
                            // for each numeric field here.
                            if (!Panelist.IsNull("PanelistId")) PanelistObj.PanelistId = Convert.ToInt32(Panelist["PanelistId"]); else PanelistObj.PanelistId = 0;
                            if (!Panelist.IsNull("ResponseRate")) PanelistObj.ResponseRate = Convert.ToDecimal(Panelist["ResponseRate"]); else PanelistObj.ResponseRate = 0;
                            if (!Panelist.IsNull("BucketId")) PanelistObj.BucketId = Convert.ToInt32(Panelist["BucketId"]); else PanelistObj.BucketId = 0;
                            if (!Panelist.IsNull("BucketPriority")) PanelistObj.BucketPriority = Convert.ToInt32(Panelist["BucketPriority"]); else PanelistObj.BucketPriority = 0;
                            // IsBucketIncluded falls back to 2, not 0, when the column is NULL, so
                            // a row with no value can be told apart from one that holds 0.
                            if (!Panelist.IsNull("IsBucketIncluded")) PanelistObj.IsBucketIncluded = Convert.ToInt32(Panelist["IsBucketIncluded"]); else PanelistObj.IsBucketIncluded = 2;
                            ListPanelist.Add(PanelistObj);


                        }

                    }

                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                // The bare throw keeps the original stack trace, so callers see the same exception
                // that was logged.
                throw;
            }

            return ListPanelist;


        }

        /// <summary>
        /// Joins the non-zero IDs with commas and skips zeros wherever they are. For example {0, 5,
        /// 0, 7} gives "5,7", because the first kept value starts the string with no leading comma.
        /// A null or empty array, or one with only zeros, gives an empty string.
        /// </summary>
        public string GetIntPanelistIdstoString(int[] objlist)
        {
            string res = string.Empty;
            if (objlist != null && objlist.Length > 0)
            {
                for (int i = 0; i < objlist.Length; i++)
                {
                    if (objlist[i] != 0)
                    {
                        if (res == "")
                            res = objlist[i].ToString();
                        else
                            res = res + "," + objlist[i].ToString();

                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Builds the same profiling table as PanelistProfileSave and sends it to the campaign save
        /// procedure together with the caller's parameters. It returns the two output IDs as
        /// "PanelistId" and "PanelistCampaignId". A null profile list, a null parameter list or any
        /// exception leaves the returned list empty.
        /// </summary>
        public List<KeyValuePair<string, Object>> PanelistCampaignSave(List<PanelistProfilingData> panelistProfileList, List<KeyValuePair<string, Object>> list)
        {
            int panelistId = 0;
            List<KeyValuePair<string, Object>> outputlist = new List<KeyValuePair<string, Object>>();
            List<KeyValuePair<string, Object>> output = new List<KeyValuePair<string, Object>>();

            DataTable PanelistProfilingData = new DataTable();

            PanelistProfilingData.Columns.Add("ID", typeof(int));
            PanelistProfilingData.Columns.Add("PanelistId", typeof(int));
            PanelistProfilingData.Columns.Add("QuestionId", typeof(short));
            PanelistProfilingData.Columns.Add("Answer", typeof(string));
            PanelistProfilingData.Columns.Add("CreatedBy", typeof(short));
            PanelistProfilingData.Columns.Add("CreatedDate", typeof(DateTime));
            PanelistProfilingData.Columns.Add("ModifiedBy", typeof(short));
            PanelistProfilingData.Columns.Add("ModifiedDate", typeof(DateTime));

            try
            {
                if (panelistProfileList != null)
                {
                    if (panelistProfileList.Count > 0)
                    {

                        foreach (var item in panelistProfileList)
                        {
                            PanelistProfilingData.Rows.Add(item.ID, item.PanelistId, item.QuestionId, item.Answer, item.CreatedBy, item.CreatedDate.ToDateTimeSafe(), item.ModifiedBy, item.ModifiedDate.ToDateTimeSafe());
                        }
                    }

                    // The table is passed as a table-valued parameter, as in PanelistProfileSave.
                    SqlParameter param = new SqlParameter("@PanelistProfilingData", PanelistProfilingData);
                    param.SqlDbType = SqlDbType.Structured;

                    // These two output parameters have no input value. The procedure fills them,
                    // and they are read back after execution.
                    SqlParameter paramOutput = new SqlParameter("@PanelistId", SqlDbType.Int);
                    paramOutput.Direction = ParameterDirection.Output;

                    SqlParameter paramOutput1 = new SqlParameter("@PanelistCampaignId", SqlDbType.Int);
                    paramOutput1.Direction = ParameterDirection.Output;

                    SqlCommand cmd = new SqlCommand();
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 1800;
                    cmd.CommandText = "dbo.PanelistCampaignDataSave";
                    // Each key is used exactly as given as the SQL parameter name, and its value
                    // as the input. The keys must therefore be names the procedure accepts,
                    // written in the form SqlParameter expects.
                    foreach (KeyValuePair<string, Object> li in list)
                    {
                        cmd.Parameters.Add(new SqlParameter(li.Key, li.Value));
                    }

                    cmd.Parameters.Add(param);
                    cmd.Parameters.Add(paramOutput);
                    cmd.Parameters.Add(paramOutput1);

                    SqlHelper sql = new SqlHelper();
                    // The bool that ExecuteQuery returns is not checked. The output parameter
                    // values are read whatever it returns.
                    sql.ExecuteQuery(cmd);

                    // Output parameter values are only filled once the command has run, so these
                    // reads must come after ExecuteQuery.
                    outputlist.Add(new KeyValuePair<string, object>("PanelistId", cmd.Parameters["@PanelistId"].Value));
                    outputlist.Add(new KeyValuePair<string, object>("PanelistCampaignId", cmd.Parameters["@PanelistCampaignId"].Value));
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return outputlist;
        }


        /// <summary>
        /// Returns the IDs of panelists who match one criterion. For the "Hybrid" category the
        /// question's expression is built and evaluated against its element results. For any other
        /// category the answer is formatted by GetQuestionType and passed to
        /// dbo.PanelistByCriteriaGet with three parameters. A null CategoryText, or a CategoryId
        /// that isn't an integer in the non-hybrid branch, throws inside the try and gives an empty
        /// list.
        /// </summary>
        public List<int> PanelistByCriteriaGet(int QusID, string Ans, string opr, string CategoryId, string CategoryText)
        {

            DataSet results = new DataSet();

            List<int> PanelistIds = new List<int>();
            HybrideCriteriaExpressionElementsManager expressionManager = new HybrideCriteriaExpressionElementsManager();

            HybrideQuestionManager QuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager catmanager = new QuestionCategoryManager();
            InternalFieldManager IntManager = new InternalFieldManager();
            List<KeyValuePair<string, object>> Qlist;
            string expression = string.Empty;
            try
            {

                // The check is an exact, case-sensitive match after trimming: " Hybrid " matches,
                // but "hybrid" does not.
                if (CategoryText.Trim() == "Hybrid")
                {
                    Qlist = new List<KeyValuePair<string, object>>();
                    Qlist.Add(new KeyValuePair<string, object>("ID", QusID));
                    // If no question is found, expression stays empty, but the element results are
                    // still loaded and evaluated.
                    HybrideQuestion question = QuestionManager.HybrideQuestionGet(Qlist).FirstOrDefault();
                    if (question != null)
                    {
                        expression = GenerateFinalExpression(question.ExpressionIdText);
                    }
                    Qlist = new List<KeyValuePair<string, object>>();
                    Qlist.Add(new KeyValuePair<string, object>("ID", QusID));
                    // This overload passes default(int) (0) for all three int arguments, where the
                    // overloads that take SampleId pass it through.
                    List<QueryOutput> lstoutput = expressionManager.HybrideCriteriaExpressionElementsGet(Qlist, default(int), default(int), default(int));
                    if (lstoutput != null)
                    {
                        var listdt = this.BindExpressionTable(lstoutput);
                        int[] respondentIds = ValidateFinalExpression(expression, listdt);

                        // With exactly one element table, its own PanelistIds are returned and the
                        // evaluated respondentIds are not used. Otherwise the evaluated IDs go
                        // through GetListRepondent.
                        if (listdt.Count == 1)
                            PanelistIds = listdt[0].PanelistIds;
                        else
                            PanelistIds = this.GetListRepondent(respondentIds);

                    }

                }
                else
                {


                    // Ans is replaced by the text GetQuestionType builds from the question,
                    // category, operator and raw answer. That built text, not the caller's answer,
                    // is what the procedure receives.
                    Ans = GetQuestionType(QusID, Convert.ToInt32(CategoryId), CategoryText, opr, Ans);


                    SqlParameter[] param = new SqlParameter[] {          
             
                 new SqlParameter("@QuesionId", QusID),
                 new SqlParameter("@Answer",Ans),
                 new SqlParameter("@Category",Convert.ToInt32(CategoryId))
                  };
                    SqlCommand GetPanelist = new SqlCommand("dbo.PanelistByCriteriaGet");
                    GetPanelist.CommandType = CommandType.StoredProcedure;
                    GetPanelist.CommandTimeout = 1800;
                    GetPanelist.Parameters.AddRange(param);
                    SqlHelper GetPanelist1 = new SqlHelper();
                    results = GetPanelist1.GetDataSet(GetPanelist);

                    if (results != null && results.Tables.Count > 0)
                    {
                        // The Select runs lazily inside AddRange. A NULL PanelistId throws there,
                        // and once the catch logs it, the list is returned holding only the IDs
                        // added before that row.
                        var res = results.Tables[0].AsEnumerable().Select(row => Convert.ToInt32(row["PanelistId"]));
                        PanelistIds.AddRange(res);
                    }

                }

            }

            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }

            return PanelistIds;

        }
        /// <summary>
        /// Works like the criteria lookup, but in the non-hybrid branch it trims the formatted
        /// answer and calls dbo.PanelistByCitiesGet_new, passing SampleId as well. The hybrid
        /// branch passes 0 instead of SampleId to the element fetch and to BindExpressionTable.
        /// </summary>
        public List<int> PanelistByCitiesGet(int QusID, string Ans, string opr, string CategoryId, string CategoryText, int SampleId)
        {

            DataSet results = new DataSet();

            List<int> PanelistIds = new List<int>();
            HybrideCriteriaExpressionElementsManager expressionManager = new HybrideCriteriaExpressionElementsManager();

            HybrideQuestionManager QuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager catmanager = new QuestionCategoryManager();
            InternalFieldManager IntManager = new InternalFieldManager();
            List<KeyValuePair<string, object>> Qlist;
            string expression = string.Empty;
            try
            {

                if (CategoryText.Trim() == "Hybrid")
                {
                    Qlist = new List<KeyValuePair<string, object>>();
                    Qlist.Add(new KeyValuePair<string, object>("ID", QusID));
                    HybrideQuestion question = QuestionManager.HybrideQuestionGet(Qlist).FirstOrDefault();
                    if (question != null)
                    {
                        expression = GenerateFinalExpression(question.ExpressionIdText);
                    }
                    Qlist = new List<KeyValuePair<string, object>>();
                    Qlist.Add(new KeyValuePair<string, object>("ID", QusID));
                    List<QueryOutput> lstoutput = expressionManager.HybrideCriteriaExpressionElementsGet(Qlist, default(int), default(int), default(int));
                    if (lstoutput != null)
                    {
                        var listdt = BindExpressionTable(lstoutput);
                        int[] respondentIds = ValidateFinalExpression(expression, listdt);

                        if (listdt.Count == 1)
                            PanelistIds = listdt[0].PanelistIds;
                        else
                            PanelistIds = this.GetListRepondent(respondentIds);

                    }

                }
                else
                {


                    Ans = GetQuestionType(QusID, Convert.ToInt32(CategoryId), CategoryText, opr, Ans);
                    // Removes the first three characters and the last one from the formatted
                    // answer. For example, a 10-character string is cut to its characters 4
                    // through 9. An answer shorter than 4 characters throws
                    // ArgumentOutOfRangeException, which is logged, and an empty list is returned.
                    Ans = Ans.Remove(0, 3);
                    Ans = Ans.Substring(0, Ans.Length - 1);

                    SqlParameter[] param = new SqlParameter[] {          
             
                 new SqlParameter("@QuesionId", QusID),
                 new SqlParameter("@Answer",Ans),
                 new SqlParameter("@Category",Convert.ToInt32(CategoryId)),
                 new SqlParameter("@SampleId",SampleId)
                  };

                    SqlCommand GetPanelist = new SqlCommand("dbo.PanelistByCitiesGet_new");
                    GetPanelist.CommandType = CommandType.StoredProcedure;
                    GetPanelist.CommandTimeout = 1800;
                    GetPanelist.Parameters.AddRange(param);
                    SqlHelper GetPanelist1 = new SqlHelper();
                    results = GetPanelist1.GetDataSet(GetPanelist);

                    if (results != null && results.Tables.Count > 0)
                    {
                        var res = results.Tables[0].AsEnumerable().Select(row => Convert.ToInt32(row["PanelistId"]));
                        PanelistIds.AddRange(res);
                    }

                }

            }

            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }

            return PanelistIds;

        }

        public List<DataRow> PanelistByCriteriaGetInternalFields(int QusID, string Ans, string opr, string CategoryId, string CategoryText, int SampleId, int projectID)
        {
            DataSet results = new DataSet();
            List<DataRow> rows = new List<DataRow>();

            HybrideCriteriaExpressionElementsManager expressionManager = new HybrideCriteriaExpressionElementsManager();

            HybrideQuestionManager QuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager catmanager = new QuestionCategoryManager();
            InternalFieldManager IntManager = new InternalFieldManager();
            List<KeyValuePair<string, object>> Qlist;
            string expression = string.Empty;

            try
            {
                // CategoryId is compared as text with InternalField's ToStringSafe result, so it
                // matches only if it has exactly that text. Internal-field requests therefore
                // never reach the Convert.ToInt32(CategoryId) calls in the else branch.
                if (CategoryText.Trim() == "Hybrid" || CategoryId == PMSLIB.Enumerations.QuestionCategory.InternalField.ToStringSafe())
                {
                    Qlist = new List<KeyValuePair<string, object>>();
                    Qlist.Add(new KeyValuePair<string, object>("ID", QusID));
                    HybrideQuestion question = QuestionManager.HybrideQuestionGet(Qlist).FirstOrDefault();
                    if (question != null)
                    {
                        expression = GenerateFinalExpression(question.ExpressionIdText);
                    }
                    Qlist = new List<KeyValuePair<string, object>>();
                    Qlist.Add(new KeyValuePair<string, object>("ID", QusID));
                    List<QueryOutput> lstoutput = expressionManager.HybrideCriteriaExpressionElementsGet(Qlist, SampleId, default(int), default(int));
                    if (lstoutput != null)
                    {
                        // The IDs from the expression are handed back as rows with one PanelistId column.
                        var listdt = BindExpressionTable(lstoutput, SampleId, default(int), default(int));
                        int[] respondentIds = ValidateFinalExpression(expression, listdt);
                        DataTable ids = new DataTable();
                        ids.Columns.Add("PanelistId", typeof(int));
                        // Uses the same rule as the other overloads: one element table gives its
                        // own IDs, and more than one gives the evaluated IDs passed through
                        // GetListRepondent.
                        foreach (int id in listdt.Count == 1 ? listdt[0].PanelistIds : this.GetListRepondent(respondentIds))
                            ids.Rows.Add(id);
                        rows = ids.AsEnumerable().ToList();
                    }
                }
                else
                {
                    // GetQuestionType formats the answer before it is sent as @Answer, as in the
                    // other criteria lookups.
                    Ans = GetQuestionType(QusID, Convert.ToInt32(CategoryId), CategoryText, opr, Ans);

                    SqlParameter[] param = new SqlParameter[] {          
             
                    new SqlParameter("@QuesionId",QusID),
                    new SqlParameter("@Answer",Ans),
                    new SqlParameter("@Category",Convert.ToInt32(CategoryId)),
                    new SqlParameter("@SampleId",SampleId),
                    new SqlParameter("@ProjectQuotaId",projectID)
                    };
                    SqlCommand GetPanelist = new SqlCommand("dbo.PanelistByCriteriaGetInternalFields");
                    GetPanelist.CommandType = CommandType.StoredProcedure;
                    GetPanelist.Parameters.AddRange(param);
                    GetPanelist.CommandTimeout = 1800;
                    SqlHelper GetPanelist1 = new SqlHelper();
                    results = GetPanelist1.GetDataSet(GetPanelist);

                    if (results != null && results.Tables.Count > 0)
                    {
                        var res = results.Tables[0].AsEnumerable();
                        // All rows of the first result table are returned as they are, with every
                        // column the procedure produced.
                        rows = res.ToList();
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }

            return rows;

        }

        public List<int> PanelistByCriteriaGet(int QusID, string Ans, string opr, string CategoryId, string CategoryText, int SampleId)
        {

            DataSet results = new DataSet();

            List<int> PanelistIds = new List<int>();
            HybrideCriteriaExpressionElementsManager expressionManager = new HybrideCriteriaExpressionElementsManager();

            HybrideQuestionManager QuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager catmanager = new QuestionCategoryManager();
            InternalFieldManager IntManager = new InternalFieldManager();
            List<KeyValuePair<string, object>> Qlist;
            string expression = string.Empty;
            try
            {

                // Compared as text in the same way as in PanelistByCriteriaGetInternalFields, so
                // only a CategoryId with exactly that text takes this branch.
                if (CategoryText.Trim() == "Hybrid" || CategoryId == PMSLIB.Enumerations.QuestionCategory.InternalField.ToStringSafe())
                {
                    Qlist = new List<KeyValuePair<string, object>>();
                    Qlist.Add(new KeyValuePair<string, object>("ID", QusID));
                    HybrideQuestion question = QuestionManager.HybrideQuestionGet(Qlist).FirstOrDefault();
                    if (question != null)
                    {
                        expression = GenerateFinalExpression(question.ExpressionIdText);
                    }
                    Qlist = new List<KeyValuePair<string, object>>();
                    Qlist.Add(new KeyValuePair<string, object>("ID", QusID));
                    List<QueryOutput> lstoutput = expressionManager.HybrideCriteriaExpressionElementsGet(Qlist, SampleId, default(int), default(int));
                    if (lstoutput != null)
                    {
                        var listdt = BindExpressionTable(lstoutput, SampleId, default(int), default(int));
                        int[] respondentIds = ValidateFinalExpression(expression, listdt);

                        // One element table gives its own IDs; otherwise the evaluated
                        // respondentIds go through GetListRepondent.
                        if (listdt.Count == 1)
                            PanelistIds = listdt[0].PanelistIds;
                        else
                            PanelistIds = this.GetListRepondent(respondentIds);

                    }

                }
                else
                {


                    Ans = GetQuestionType(QusID, Convert.ToInt32(CategoryId), CategoryText, opr, Ans);


                    SqlParameter[] param = new SqlParameter[] {          
             
                 new SqlParameter("@QuesionId", QusID),
                 new SqlParameter("@Answer",Ans),
                 new SqlParameter("@Category",Convert.ToInt32(CategoryId)),
                 new SqlParameter("@SampleId",SampleId)
                  };

                    SqlCommand GetPanelist = new SqlCommand("dbo.PanelistByCriteriaGet");
                    GetPanelist.CommandType = CommandType.StoredProcedure;
                    GetPanelist.Parameters.AddRange(param);
                    GetPanelist.CommandTimeout = 1800;
                    SqlHelper GetPanelist1 = new SqlHelper();
                    results = GetPanelist1.GetDataSet(GetPanelist);

                    if (results != null && results.Tables.Count > 0)
                    {
                        // As in the other overloads, a NULL PanelistId throws during AddRange, and
                        // the IDs added before that row are kept.
                        var res = results.Tables[0].AsEnumerable().Select(row => Convert.ToInt32(row["PanelistId"]));
                        PanelistIds.AddRange(res);
                    }

                }

            }

            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }

            return PanelistIds;

        }

        public List<int> PanelistByCriteriaGet(int QusID, string Ans, string opr, string CategoryId, string CategoryText, int SampleId, int campaignIDAdhoc)
        {

            DataSet results = new DataSet();

            List<int> PanelistIds = new List<int>();
            HybrideCriteriaExpressionElementsManager expressionManager = new HybrideCriteriaExpressionElementsManager();

            HybrideQuestionManager QuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager catmanager = new QuestionCategoryManager();
            InternalFieldManager IntManager = new InternalFieldManager();
            List<KeyValuePair<string, object>> Qlist;
            string expression = string.Empty;
            try
            {

                if (CategoryText.Trim() == "Hybrid")
                {
                    Qlist = new List<KeyValuePair<string, object>>();
                    Qlist.Add(new KeyValuePair<string, object>("ID", QusID));
                    HybrideQuestion question = QuestionManager.HybrideQuestionGet(Qlist).FirstOrDefault();
                    if (question != null)
                    {
                        expression = GenerateFinalExpression(question.ExpressionIdText);
                    }
                    Qlist = new List<KeyValuePair<string, object>>();
                    Qlist.Add(new KeyValuePair<string, object>("ID", QusID));
                    // Here the campaign ID takes the place that the SampleId overload fills with
                    // 0.
                    List<QueryOutput> lstoutput = expressionManager.HybrideCriteriaExpressionElementsGet(Qlist, SampleId, campaignIDAdhoc, default(int));
                    if (lstoutput != null)
                    {
                        var listdt = BindExpressionTable(lstoutput, SampleId, campaignIDAdhoc, default(int));
                        int[] respondentIds = ValidateFinalExpression(expression, listdt);

                        if (listdt.Count == 1)
                            PanelistIds = listdt[0].PanelistIds;
                        else
                            PanelistIds = this.GetListRepondent(respondentIds);

                    }

                }
                else
                {


                    // CategoryId must parse as an integer here; otherwise FormatException is
                    // thrown, logged, and an empty list is returned.
                    Ans = GetQuestionType(QusID, Convert.ToInt32(CategoryId), CategoryText, opr, Ans);


                    SqlParameter[] param = new SqlParameter[] {          
             
                 new SqlParameter("@QuesionId", QusID),
                 new SqlParameter("@Answer",Ans),
                 new SqlParameter("@Category",Convert.ToInt32(CategoryId)),
                 new SqlParameter("@SampleId",SampleId), 
                 new SqlParameter("@CampaignId",campaignIDAdhoc)
                  };

                    SqlCommand GetPanelist = new SqlCommand("dbo.PanelistByCriteriaGet");
                    GetPanelist.CommandType = CommandType.StoredProcedure;
                    GetPanelist.Parameters.AddRange(param);
                    GetPanelist.CommandTimeout = 1800;
                    SqlHelper GetPanelist1 = new SqlHelper();
                    results = GetPanelist1.GetDataSet(GetPanelist);

                    if (results != null && results.Tables.Count > 0)
                    {
                        // The IDs come only from the first result table's PanelistId column.
                        var res = results.Tables[0].AsEnumerable().Select(row => Convert.ToInt32(row["PanelistId"]));
                        PanelistIds.AddRange(res);
                    }

                }

            }

            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }

            return PanelistIds;

        }
    }
}
