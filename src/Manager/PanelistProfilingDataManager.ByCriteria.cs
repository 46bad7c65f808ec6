/*
 * Turns one panel criterion (a question id with an answer, operator and category) into a list of
 * panelist ids, in several variants for plain selection, send-out reminders, reminders, quota
 * monitoring and market-wide counts. Every method takes one of two paths, chosen by CategoryText.
 * For a hybrid category it loads the hybrid question and builds its final expression. It then
 * fetches and binds the question's expression elements, validates them against that expression,
 * and takes the ids from the single expression or from GetListRepondent. Otherwise it rewrites the
 * answer with GetQuestionType and runs a stored procedure through SqlHelper, collecting the
 * PanelistId column of the first result table. The variants differ only in which element query,
 * binding overload, procedure and extra parameters they use, and each logs and swallows any
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PMSBL.Business;
using PMSBL.Entity;
using PMSDAL;
using PMSLIB;
using PMSBL.Common;
using PMSBL.Business.Operator;
namespace PMSBL.Manager
{
    public partial class PanelistProfilingDataManager : BaseParentChildEntity<PanelistProfilingData>
    {
        /// <summary>
        ///  this fucntion takes QusID, Ans, opr, CategoryId, CategoryText and SampleId as a parameter
        ///  and return the list of Integer
        /// </summary>
        /// <returns></returns>
        public List<int> PanelistByCriteriaGet(int QusID, string Ans, string opr, string CategoryId, string CategoryText, int SampleId, int campaignID, int emailCommuniqueId)
        {

            // Resolves a criterion for one sample, campaign and email communique. The dataset
            // starts empty and is replaced only in the non-hybrid path by whatever SqlHelper
            // returns.
            DataSet dt = new DataSet();
            // Starts empty so that every exit, including the catch, returns a non-null list; the
            // hybrid path may replace it with a list held by another object.
            List<int> listPanelist = new List<int>();

            HybrideCriteriaExpressionElementsManager hybrideCriteriaExpressionElementsManager = new HybrideCriteriaExpressionElementsManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager QuestionCatManager = new QuestionCategoryManager();
            InternalFieldManager internalFieldManager = new InternalFieldManager();

            List<KeyValuePair<string, object>> internalFieldCategory = new List<KeyValuePair<string, object>>();
            // Keeps its initial value when no hybrid question is found, and is then still handed
            // to ValidateFinalExpression below.
            String generateFinalExpres = string.Empty;

            try
            {
                // The match trims surrounding whitespace but is case-sensitive: " Hybrid " takes
                // this branch, while "hybrid" takes the stored-procedure branch. A null
                // CategoryText throws here, and the catch then returns the empty list. In this
                // branch Ans, opr and CategoryId are never read.
                if (CategoryText.Trim() == "Hybrid")
                {
                    // Filter keyed on "ID" with QusID, so the hybrid question is looked up by its
                    // own id; only the first match is used.
                    List<KeyValuePair<string, object>> Criterias = new List<KeyValuePair<string, object>>();
                    Criterias.Add(new KeyValuePair<string, object>("ID", QusID));
                    HybrideQuestion getHybridequestion = hybrideQuestionManager.HybrideQuestionGet(Criterias).FirstOrDefault();
                    if (getHybridequestion != null)
                    {
                        // ExpressionIdText of the found question is turned into the final
                        // expression that later has the bound expressions checked against it.
                        generateFinalExpres = GenerateFinalExpression(getHybridequestion.ExpressionIdText);
                    }
                    // A second filter with the same key and value selects the same question's
                    // expression elements, scoped here by sample, campaign and communique.
                    List<KeyValuePair<string, object>> Criteria = new List<KeyValuePair<string, object>>();
                    Criteria.Add(new KeyValuePair<string, object>("ID", QusID));
                    List<PMSBL.Entity.QueryOutput> getHybridequestionExpression = hybrideCriteriaExpressionElementsManager.HybrideCriteriaExpressionElementsGet(Criteria, SampleId, campaignID, emailCommuniqueId);
                    // A null element result leaves the list empty; a non-null but empty list still
                    // goes through binding and validation.
                    if (getHybridequestionExpression != null)
                    {
                        // Binding must run before validation, because ValidateFinalExpression
                        // works on the ExpressionOutput list produced here.
                        List<ExpressionOutput> AllExps = BindExpressionTable(getHybridequestionExpression, SampleId, campaignID, emailCommuniqueId); // 'Added new table

                        int[] validExpKeyIds = ValidateFinalExpression(generateFinalExpres, AllExps); // 'Compare in-memory datatable

                        // With exactly one bound expression its PanelistIds list itself is
                        // returned (the same list object, not a copy) and validExpKeyIds is not
                        // used; with zero or with several, for example two, the validated key ids
                        // go to GetListRepondent instead.
                        if (AllExps.Count == 1) //'if only single expression is
                            listPanelist = AllExps[0].PanelistIds;
                        else
                            listPanelist = GetListRepondent(validExpKeyIds);

                    }
                }
                else
                {
                    // Ans is overwritten with what GetQuestionType returns for this question,
                    // category, operator and raw answer, and that rewritten value is what @Answer
                    // receives. CategoryId must parse as an int: "12" gives 12, a null string
                    // gives 0, and "abc" throws FormatException, which the catch logs.
                    Ans = GetQuestionType(QusID, Convert.ToInt32(CategoryId), CategoryText, opr, Ans);

                    // Parameter names must match those declared by dbo.PanelistByCriteriaGet
                    // exactly as spelled here.
                    SqlParameter[] objSqlParameter = {
                                                         new SqlParameter("@QuesionId",QusID),
                                                         new SqlParameter("@Answer",Ans),
                                                         new SqlParameter("@Category",Convert.ToInt32(CategoryId)),
                                                         new SqlParameter("@SampleId",SampleId),

                                                         new SqlParameter("@CampaignId",campaignID),
                                                         new SqlParameter("@EmailCommuniqueId",emailCommuniqueId)
                                                      };

                    SqlCommand objnewCmd = new SqlCommand("dbo.PanelistByCriteriaGet"); //SP Name
                    objnewCmd.CommandType = CommandType.StoredProcedure;
                    objnewCmd.Parameters.AddRange(objSqlParameter);
                    // 30 * 60 gives 1800 seconds, that is 30 minutes.
                    objnewCmd.CommandTimeout = 30 * 60; // The time in seconds to wait for the command to execute. The default is 30 seconds.
                    SqlHelper objSqlHelpers = new SqlHelper();
                    dt = objSqlHelpers.GetDataSet(objnewCmd); //Execute the command                  
                    if (dt != null && dt.Tables.Count > 0)
                    {
                        // Only the first result table and its PanelistId column are read; each
                        // value goes through Convert.ToInt32, so a DBNull value throws
                        // InvalidCastException and ends in the catch. The query is lazy and runs
                        // when AddRange enumerates it.
                        var row = dt.Tables[0].AsEnumerable().Select(r => Convert.ToInt32(r["PanelistId"]));
                        listPanelist.AddRange(row);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed, so a caller cannot tell a failure from
                // a criterion that matched nobody; both can come back as an empty list.
                ExceptionLogger.Log(ex);
            }
            return listPanelist;

        }


        /// <summary>
        ///  this fucntion takes QusID, Ans, opr, CategoryId, CategoryText and SampleId as a parameter
        ///  and return the list of Integer
        /// </summary>
        /// <returns></returns>
        public List<int> SendOutReminderPanelistByCriteriaGet(int QusID, string Ans, string opr, string CategoryId, string CategoryText, int SampleId, int campaignID, int emailCommuniqueId, int SendOutID, List<Operator> oplist)
        {
            // Same two-path resolution for a send-out reminder. The hybrid path uses the reminder
            // element query, and the other path calls dbo.SendOutReminderPanelistByCriteriaGet
            // with SendOutID as an extra parameter. oplist is handed to GetQuestionType.
            DataSet dt = new DataSet();
            List<int> listPanelist = new List<int>();

            HybrideCriteriaExpressionElementsManager hybrideCriteriaExpressionElementsManager = new HybrideCriteriaExpressionElementsManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager QuestionCatManager = new QuestionCategoryManager();
            InternalFieldManager internalFieldManager = new InternalFieldManager();

            List<KeyValuePair<string, object>> internalFieldCategory = new List<KeyValuePair<string, object>>();
            String generateFinalExpres = string.Empty;

            try
            {
                // Same trimmed, case-sensitive test; SendOutID and oplist only affect the
                // non-hybrid branch.
                if (CategoryText.Trim() == "Hybrid")
                {
                    List<KeyValuePair<string, object>> Criterias = new List<KeyValuePair<string, object>>();
                    Criterias.Add(new KeyValuePair<string, object>("ID", QusID));
                    HybrideQuestion getHybridequestion = hybrideQuestionManager.HybrideQuestionGet(Criterias).FirstOrDefault();
                    if (getHybridequestion != null)
                    {
                        generateFinalExpres = GenerateFinalExpression(getHybridequestion.ExpressionIdText);
                    }
                    List<KeyValuePair<string, object>> Criteria = new List<KeyValuePair<string, object>>();
                    Criteria.Add(new KeyValuePair<string, object>("ID", QusID));
                    // The two trailing zeros fill the projectID and IsAProjectLevelReminder
                    // arguments, which ReminderPanelistByCriteriaGet passes with the caller's
                    // values; here they are always 0.
                    List<PMSBL.Entity.QueryOutput> getHybridequestionExpression = hybrideCriteriaExpressionElementsManager.HybrideCriteriaExpressionElementsGetForSendOutReminderAndSampleReminder(Criteria, SampleId, campaignID, emailCommuniqueId, 0, 0);
                    if (getHybridequestionExpression != null)
                    {
                        // Binding receives sample, campaign and communique ids but not SendOutID,
                        // so the send-out only influences the element fetch above.
                        List<ExpressionOutput> AllExps = BindExpressionTable(getHybridequestionExpression, SampleId, campaignID, emailCommuniqueId); // 'Added new table

                        int[] validExpKeyIds = ValidateFinalExpression(generateFinalExpres, AllExps); // 'Compare in-memory datatable

                        // Same rule as elsewhere: one expression returns its own list, any other
                        // count goes through GetListRepondent.
                        if (AllExps.Count == 1) //'if only single expression is
                            listPanelist = AllExps[0].PanelistIds;
                        else
                            listPanelist = GetListRepondent(validExpKeyIds);
                    }


                }
                else
                {

                    // Unlike the first method, oplist is passed to GetQuestionType together with
                    // opr, so the rewritten answer is computed with it as input.
                    Ans = GetQuestionType(QusID, Convert.ToInt32(CategoryId), CategoryText, opr, Ans, oplist);

                    // Seven parameters; @SendOutID is the only one not also sent to
                    // dbo.PanelistByCriteriaGet.
                    SqlParameter[] objSqlParameter = {
                                                         new SqlParameter("@QuesionId",QusID),
                                                         new SqlParameter("@Answer",Ans),
                                                         new SqlParameter("@Category",Convert.ToInt32(CategoryId)),
                                                         new SqlParameter("@SampleId",SampleId),
                                                         new SqlParameter("@CampaignId",campaignID),
                                                         new SqlParameter("@EmailCommuniqueId",emailCommuniqueId),
                                                         new SqlParameter("@SendOutID",SendOutID)
                    
                                                      };

                    SqlCommand objnewCmd = new SqlCommand("dbo.SendOutReminderPanelistByCriteriaGet"); //SP Name
                    objnewCmd.CommandType = CommandType.StoredProcedure;
                    objnewCmd.Parameters.AddRange(objSqlParameter);
                    // Same 1800-second limit as the other procedure calls.
                    objnewCmd.CommandTimeout = 30 * 60; // The time in seconds to wait for the command to execute. The default is 30 seconds.
                    SqlHelper objSqlHelpers = new SqlHelper();
                    dt = objSqlHelpers.GetDataSet(objnewCmd); //Execute the command                  
                    if (dt != null && dt.Tables.Count > 0)
                    {
                        // First table, PanelistId column only, with each value converted to int as
                        // the list is filled.
                        var row = dt.Tables[0].AsEnumerable().Select(r => Convert.ToInt32(r["PanelistId"]));
                        listPanelist.AddRange(row);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed; the caller receives the list as it stands.
                ExceptionLogger.Log(ex);
            }
            return listPanelist;

        }


        /// <summary>
        ///  this fucntion takes QusID, Ans, opr, CategoryId, CategoryText and SampleId as a parameter
        ///  and return the list of Integer
        /// </summary>
        /// <returns></returns>
        public List<int> PanelistByCriteriaGet(int QusID, string Ans, string opr, string CategoryId, string CategoryText, int SampleId, int campaignID, int emailCommuniqueId, List<Operator> oplist)
        {

            // Overload of PanelistByCriteriaGet that takes oplist. The hybrid path is identical to
            // the first overload. The non-hybrid path passes oplist to GetQuestionType and logs
            // the row count before copying the ids.
            DataSet dt = new DataSet();
            List<int> listPanelist = new List<int>();

            HybrideCriteriaExpressionElementsManager hybrideCriteriaExpressionElementsManager = new HybrideCriteriaExpressionElementsManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager QuestionCatManager = new QuestionCategoryManager();
            InternalFieldManager internalFieldManager = new InternalFieldManager();

            List<KeyValuePair<string, object>> internalFieldCategory = new List<KeyValuePair<string, object>>();
            String generateFinalExpres = string.Empty;

            try
            {
                // Same trimmed, case-sensitive test; oplist plays no part in the hybrid branch.
                if (CategoryText.Trim() == "Hybrid")
                {
                    List<KeyValuePair<string, object>> Criterias = new List<KeyValuePair<string, object>>();
                    Criterias.Add(new KeyValuePair<string, object>("ID", QusID));
                    HybrideQuestion getHybridequestion = hybrideQuestionManager.HybrideQuestionGet(Criterias).FirstOrDefault();
                    if (getHybridequestion != null)
                    {
                        generateFinalExpres = GenerateFinalExpression(getHybridequestion.ExpressionIdText);
                    }
                    List<KeyValuePair<string, object>> Criteria = new List<KeyValuePair<string, object>>();
                    Criteria.Add(new KeyValuePair<string, object>("ID", QusID));
                    List<PMSBL.Entity.QueryOutput> getHybridequestionExpression = hybrideCriteriaExpressionElementsManager.HybrideCriteriaExpressionElementsGet(Criteria, SampleId, campaignID, emailCommuniqueId);
                    if (getHybridequestionExpression != null)
                    {
                        List<ExpressionOutput> AllExps = BindExpressionTable(getHybridequestionExpression, SampleId, campaignID, emailCommuniqueId); // 'Added new table

                        int[] validExpKeyIds = ValidateFinalExpression(generateFinalExpres, AllExps); // 'Compare in-memory datatable

                        // One bound expression returns its own list object; zero or several go
                        // through GetListRepondent with the validated key ids.
                        if (AllExps.Count == 1) //'if only single expression is
                            listPanelist = AllExps[0].PanelistIds;
                        else
                            listPanelist = GetListRepondent(validExpKeyIds);

                    }
                }
                else
                {
                    // The answer is rewritten with oplist as an extra input before it is sent as
                    // @Answer.
                    Ans = GetQuestionType(QusID, Convert.ToInt32(CategoryId), CategoryText, opr, Ans, oplist);

                    SqlParameter[] objSqlParameter = {
                                                         new SqlParameter("@QuesionId",QusID),
                                                         new SqlParameter("@Answer",Ans),
                                                         new SqlParameter("@Category",Convert.ToInt32(CategoryId)),
                                                         new SqlParameter("@SampleId",SampleId),

                                                         new SqlParameter("@CampaignId",campaignID),
                                                         new SqlParameter("@EmailCommuniqueId",emailCommuniqueId)
                                                      };

                    // Same procedure and the same six parameters as the overload without oplist;
                    // only the rewritten @Answer value can differ.
                    SqlCommand objnewCmd = new SqlCommand("dbo.PanelistByCriteriaGet"); //SP Name
                    objnewCmd.CommandType = CommandType.StoredProcedure;
                    objnewCmd.Parameters.AddRange(objSqlParameter);
                    objnewCmd.CommandTimeout = 30 * 60; // The time in seconds to wait for the command to execute. The default is 30 seconds.
                    SqlHelper objSqlHelpers = new SqlHelper();
                    dt = objSqlHelpers.GetDataSet(objnewCmd); //Execute the command                  
                    if (dt != null && dt.Tables.Count > 0)
                    {
                        var row = dt.Tables[0].AsEnumerable().Select(r => Convert.ToInt32(r["PanelistId"]));
                        // row.Count() enumerates the query once to log the count and AddRange
                        // enumerates it again, so every PanelistId is converted twice; a bad value
                        // throws on the first pass, before anything is added to the list.
                        logger.Append("\r\ndata count--" + row.Count().ToStringSafe());
                        listPanelist.AddRange(row);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed like the other variants.
                ExceptionLogger.Log(ex);
            }
            return listPanelist;

        }


        /// <summary>
        ///  this fucntion takes QusID, Ans, opr, CategoryId, CategoryText and SampleId as a parameter
        ///  and return the list of Integer
        /// </summary>
        /// <returns></returns>
        public List<int> ReminderPanelistByCriteriaGet(int QusID, string Ans, string opr, string CategoryId, string CategoryText, int SampleId, int campaignID, int emailCommuniqueId, List<Operator> oplist, int projectID, int IsAProjectLevelReminder)
        {

            // Resolves a criterion for a reminder, carrying projectID and IsAProjectLevelReminder
            // into both paths: the hybrid element query receives them, and so does
            // dbo.ReminderPanelistByCriteriaGet.
            DataSet dt = new DataSet();
            List<int> listPanelist = new List<int>();

            HybrideCriteriaExpressionElementsManager hybrideCriteriaExpressionElementsManager = new HybrideCriteriaExpressionElementsManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager QuestionCatManager = new QuestionCategoryManager();
            InternalFieldManager internalFieldManager = new InternalFieldManager();

            List<KeyValuePair<string, object>> internalFieldCategory = new List<KeyValuePair<string, object>>();
            String generateFinalExpres = string.Empty;

            try
            {
                if (CategoryText.Trim() == "Hybrid")
                {
                    List<KeyValuePair<string, object>> Criterias = new List<KeyValuePair<string, object>>();
                    Criterias.Add(new KeyValuePair<string, object>("ID", QusID));
                    HybrideQuestion getHybridequestion = hybrideQuestionManager.HybrideQuestionGet(Criterias).FirstOrDefault();
                    if (getHybridequestion != null)
                    {
                        generateFinalExpres = GenerateFinalExpression(getHybridequestion.ExpressionIdText);
                    }
                    List<KeyValuePair<string, object>> Criteria = new List<KeyValuePair<string, object>>();
                    Criteria.Add(new KeyValuePair<string, object>("ID", QusID));
                    // Here the caller's projectID and IsAProjectLevelReminder reach the element
                    // query, where SendOutReminderPanelistByCriteriaGet passes 0 and 0.
                    List<PMSBL.Entity.QueryOutput> getHybridequestionExpression = hybrideCriteriaExpressionElementsManager.HybrideCriteriaExpressionElementsGetForSendOutReminderAndSampleReminder(Criteria, SampleId, campaignID, emailCommuniqueId, projectID, IsAProjectLevelReminder);
                    if (getHybridequestionExpression != null)
                    {
                        // Binding still takes only sample, campaign and communique ids; the
                        // project values affect the element fetch alone.
                        List<ExpressionOutput> AllExps = BindExpressionTable(getHybridequestionExpression, SampleId, campaignID, emailCommuniqueId); // 'Added new table

                        int[] validExpKeyIds = ValidateFinalExpression(generateFinalExpres, AllExps); // 'Compare in-memory datatable

                        // Same selection: one expression returns its list as is, otherwise
                        // GetListRepondent builds the result.
                        if (AllExps.Count == 1) //'if only single expression is
                            listPanelist = AllExps[0].PanelistIds;
                        else
                            listPanelist = GetListRepondent(validExpKeyIds);

                    }
                }
                else
                {
                    // Answer rewritten with oplist, as in the oplist overload.
                    Ans = GetQuestionType(QusID, Convert.ToInt32(CategoryId), CategoryText, opr, Ans, oplist);

                    // Eight parameters: the six of dbo.PanelistByCriteriaGet plus @ProjectID and
                    // @IsAProjectLevelReminder, the latter passed as an int.
                    SqlParameter[] objSqlParameter = {
                                                         new SqlParameter("@QuesionId",QusID),
                                                         new SqlParameter("@Answer",Ans),
                                                         new SqlParameter("@Category",Convert.ToInt32(CategoryId)),
                                                         new SqlParameter("@SampleId",SampleId),

                                                         new SqlParameter("@CampaignId",campaignID),
                                                         new SqlParameter("@EmailCommuniqueId",emailCommuniqueId),
                                                         new SqlParameter("@ProjectID",projectID),
                                                         new SqlParameter("@IsAProjectLevelReminder",IsAProjectLevelReminder)
                    
                                                      };

                    SqlCommand objnewCmd = new SqlCommand("dbo.ReminderPanelistByCriteriaGet"); //SP Name
                    objnewCmd.CommandType = CommandType.StoredProcedure;
                    objnewCmd.Parameters.AddRange(objSqlParameter);
                    objnewCmd.CommandTimeout = 30 * 60; // The time in seconds to wait for the command to execute. The default is 30 seconds.
                    SqlHelper objSqlHelpers = new SqlHelper();
                    dt = objSqlHelpers.GetDataSet(objnewCmd); //Execute the command                  
                    if (dt != null && dt.Tables.Count > 0)
                    {
                        // First table, PanelistId column only.
                        var row = dt.Tables[0].AsEnumerable().Select(r => Convert.ToInt32(r["PanelistId"]));
                        listPanelist.AddRange(row);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed; an empty list can mean either no match or a failure.
                ExceptionLogger.Log(ex);
            }
            return listPanelist;
        }

        /// <summary>
        /// Returns the panelists matching the criteria for quota monitoring
        /// </summary>
        /// <param name="QusID"></param>
        /// <param name="Ans"></param>
        /// <param name="opr"></param>
        /// <param name="CategoryId"></param>
        /// <param name="CategoryText"></param>
        /// <param name="SampleId"></param>
        /// <param name="campaignID"></param>
        /// <param name="emailCommuniqueId"></param>
        /// <param name="oplist"></param>
        /// <param name="projectID"></param>
        /// <param name="IsAProjectLevelReminder"></param>
        /// <returns></returns>
        public List<int> QuotaMonitorPanelistByCriteriaGet(int QusID, string Ans, string opr, string CategoryId, string CategoryText, int SampleId, int campaignID, int emailCommuniqueId, List<Operator> oplist, int projectID, int IsAProjectLevelReminder)
        {

            // Resolves a criterion for quota monitoring. Its signature matches
            // ReminderPanelistByCriteriaGet, but the hybrid path uses the plain element query. As
            // a result, projectID and IsAProjectLevelReminder reach only
            // dbo.QuotaMonitorPanelistByCriteriaGet.
            DataSet dt = new DataSet();
            List<int> listPanelist = new List<int>();

            HybrideCriteriaExpressionElementsManager hybrideCriteriaExpressionElementsManager = new HybrideCriteriaExpressionElementsManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager QuestionCatManager = new QuestionCategoryManager();
            InternalFieldManager internalFieldManager = new InternalFieldManager();

            List<KeyValuePair<string, object>> internalFieldCategory = new List<KeyValuePair<string, object>>();
            String generateFinalExpres = string.Empty;

            try
            {
                if (CategoryText.Trim() == "Hybrid")
                {
                    List<KeyValuePair<string, object>> Criterias = new List<KeyValuePair<string, object>>();
                    Criterias.Add(new KeyValuePair<string, object>("ID", QusID));
                    HybrideQuestion getHybridequestion = hybrideQuestionManager.HybrideQuestionGet(Criterias).FirstOrDefault();
                    if (getHybridequestion != null)
                    {
                        generateFinalExpres = GenerateFinalExpression(getHybridequestion.ExpressionIdText);
                    }
                    List<KeyValuePair<string, object>> Criteria = new List<KeyValuePair<string, object>>();
                    Criteria.Add(new KeyValuePair<string, object>("ID", QusID));
                    // This query takes no project arguments, so a hybrid criterion yields the same
                    // elements here as in PanelistByCriteriaGet for the same sample, campaign and
                    // communique.
                    List<PMSBL.Entity.QueryOutput> getHybridequestionExpression = hybrideCriteriaExpressionElementsManager.HybrideCriteriaExpressionElementsGet(Criteria, SampleId, campaignID, emailCommuniqueId);
                    if (getHybridequestionExpression != null)
                    {
                        List<ExpressionOutput> AllExps = BindExpressionTable(getHybridequestionExpression, SampleId, campaignID, emailCommuniqueId); // 'Added new table

                        int[] validExpKeyIds = ValidateFinalExpression(generateFinalExpres, AllExps); // 'Compare in-memory datatable

                        // One expression returns its own list object; any other count goes through
                        // GetListRepondent.
                        if (AllExps.Count == 1) //'if only single expression is
                            listPanelist = AllExps[0].PanelistIds;
                        else
                            listPanelist = GetListRepondent(validExpKeyIds);

                    }
                }
                else
                {

                    // Answer rewritten with oplist before being sent.
                    Ans = GetQuestionType(QusID, Convert.ToInt32(CategoryId), CategoryText, opr, Ans, oplist);

                    // Same eight parameters, in the same order, as the reminder call; only the
                    // procedure name differs.
                    SqlParameter[] objSqlParameter = {
                                                         new SqlParameter("@QuesionId",QusID),
                                                         new SqlParameter("@Answer",Ans),
                                                         new SqlParameter("@Category",Convert.ToInt32(CategoryId)),
                                                         new SqlParameter("@SampleId",SampleId),
                                                         new SqlParameter("@CampaignId",campaignID),
                                                         new SqlParameter("@EmailCommuniqueId",emailCommuniqueId),
                                                         new SqlParameter("@ProjectID",projectID),
                                                         new SqlParameter("@IsAProjectLevelReminder",IsAProjectLevelReminder)
                    
                                                      };

                    SqlCommand objnewCmd = new SqlCommand("dbo.QuotaMonitorPanelistByCriteriaGet"); //SP Name
                    objnewCmd.CommandType = CommandType.StoredProcedure;
                    objnewCmd.Parameters.AddRange(objSqlParameter);
                    // 1800 seconds, that is 30 minutes.
                    objnewCmd.CommandTimeout = 30 * 60; // The time in seconds to wait for the command to execute. The default is 30 seconds.
                    SqlHelper objSqlHelpers = new SqlHelper();
                    dt = objSqlHelpers.GetDataSet(objnewCmd); //Execute the command                  
                    if (dt != null && dt.Tables.Count > 0)
                    {
                        // First table, PanelistId column only.
                        var row = dt.Tables[0].AsEnumerable().Select(r => Convert.ToInt32(r["PanelistId"]));
                        listPanelist.AddRange(row);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed.
                ExceptionLogger.Log(ex);
            }
            return listPanelist;
        }
        /// <summary>
        /// code used to find out totalcount for respondent
        /// </summary>
        /// <param name="QusID"></param>
        /// <param name="Ans"></param>
        /// <param name="opr"></param>
        /// <param name="CategoryId"></param>
        /// <param name="CategoryText"></param>
        /// <param name="MarketID"></param>
        /// <returns></returns>
        public List<int> PanelistByCountCriteriaGet(int QusID, string Ans, string opr, string CategoryId, string CategoryText, int MarketID)
        {
            // Resolves a criterion across a market instead of a sample, campaign and communique.
            // The hybrid path uses the report element query and the MarketID overload of
            // BindExpressionTable, and the other path calls dbo.PanelistCountByCriteriaGet. The
            // result is still the id list, not a number.
            DataSet dt = new DataSet();
            List<int> listPanelist = new List<int>();
            HybrideCriteriaExpressionElementsManager hybrideCriteriaExpressionElementsManager = new HybrideCriteriaExpressionElementsManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager QuestionCatManager = new QuestionCategoryManager();
            InternalFieldManager internalFieldManager = new InternalFieldManager();
            List<KeyValuePair<string, object>> internalFieldCategory = new List<KeyValuePair<string, object>>();
            String generateFinalExpres = string.Empty;

            try
            {
                // Same trimmed, case-sensitive test as the other variants.
                if (CategoryText.Trim() == "Hybrid")
                {
                    List<KeyValuePair<string, object>> Criterias = new List<KeyValuePair<string, object>>();
                    Criterias.Add(new KeyValuePair<string, object>("ID", QusID));
                    HybrideQuestion getHybridequestion = hybrideQuestionManager.HybrideQuestionGet(Criterias).FirstOrDefault();
                    if (getHybridequestion != null)
                    {
                        generateFinalExpres = GenerateFinalExpression(getHybridequestion.ExpressionIdText);
                    }
                    List<KeyValuePair<string, object>> Criteria = new List<KeyValuePair<string, object>>();
                    Criteria.Add(new KeyValuePair<string, object>("ID", QusID));
                    // Report variant of the element query, filtered by the same ID key and by
                    // MarketID only.
                    List<PMSBL.Entity.QueryOutput> getHybridequestionExpression = hybrideCriteriaExpressionElementsManager.HybrideCriteriaExpressionElementsForReportGet(Criteria, MarketID);
                    if (getHybridequestionExpression != null)
                    {
                        // The MarketID overload is used, so no sample, campaign or communique
                        // scoping applies to the bound expressions.
                        List<ExpressionOutput> AllExps = BindExpressionTable(getHybridequestionExpression, MarketID); // 'Added new table

                        int[] validExpKeyIds = ValidateFinalExpression(generateFinalExpres, AllExps); // 'Compare in-memory datatable

                        // One expression returns its list object directly; any other count goes
                        // through GetListRepondent.
                        if (AllExps.Count == 1) //'if only single expression is
                            listPanelist = AllExps[0].PanelistIds;
                        else
                            listPanelist = GetListRepondent(validExpKeyIds);
                    }
                }
                else
                {
                    // GetQuestionType is called without oplist here, as in the first
                    // PanelistByCriteriaGet.
                    Ans = GetQuestionType(QusID, Convert.ToInt32(CategoryId), CategoryText, opr, Ans);
                    // Four parameters only: question, rewritten answer, category and @MarketId.
                    SqlParameter[] objSqlParameter = {
                                                         new SqlParameter("@QuesionId",QusID),
                                                         new SqlParameter("@Answer",Ans),
                                                         new SqlParameter("@Category",Convert.ToInt32(CategoryId)),
                                                         new SqlParameter("@MarketId",MarketID)
                                                      };
                    SqlCommand objnewCmd = new SqlCommand("dbo.PanelistCountByCriteriaGet"); //SP Name
                    objnewCmd.CommandType = CommandType.StoredProcedure;
                    objnewCmd.Parameters.AddRange(objSqlParameter);
                    // Same 1800-second (30-minute) limit as the other calls.
                    objnewCmd.CommandTimeout = 30 * 60;
                    SqlHelper objSqlHelpers = new SqlHelper();
                    dt = objSqlHelpers.GetDataSet(objnewCmd); //Execute the command                  
                    if (dt != null && dt.Tables.Count > 0)
                    {
                        // First table, PanelistId column only.
                        var row = dt.Tables[0].AsEnumerable().Select(r => Convert.ToInt32(r["PanelistId"]));
                        listPanelist.AddRange(row);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed.
                ExceptionLogger.Log(ex);
            }
            return listPanelist;
        }

        /// <summary>
        /// Code added to find for respondent but get total recipient too
        /// </summary>
        /// <param name="QusID"></param>
        /// <param name="Ans"></param>
        /// <param name="opr"></param>
        /// <param name="CategoryId"></param>
        /// <param name="CategoryText"></param>
        /// <param name="MarketID"></param>
        /// <param name="totalbasecount"></param>
        /// <returns></returns>
        public List<int> PanelistByCountCriteriaGet(int QusID, string Ans, string opr, string CategoryId, string CategoryText, int MarketID, out int totalbasecount)
        {
            // Same resolution as the other PanelistByCountCriteriaGet, plus totalbasecount. In the
            // hybrid path it is the sum of panelist counts over all raw expression elements. In
            // the other path it is the first cell of the procedure's second result table.
            DataSet dt = new DataSet();
            List<int> listPanelist = new List<int>();
            HybrideCriteriaExpressionElementsManager hybrideCriteriaExpressionElementsManager = new HybrideCriteriaExpressionElementsManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager QuestionCatManager = new QuestionCategoryManager();
            InternalFieldManager internalFieldManager = new InternalFieldManager();
            // Assigned before the try because C# requires an out parameter to be set on every
            // path, including an early exception.
            totalbasecount = 0;
            List<KeyValuePair<string, object>> internalFieldCategory = new List<KeyValuePair<string, object>>();
            String generateFinalExpres = string.Empty;

            try
            {
                if (CategoryText.Trim() == "Hybrid")
                {
                    List<KeyValuePair<string, object>> Criterias = new List<KeyValuePair<string, object>>();
                    Criterias.Add(new KeyValuePair<string, object>("ID", QusID));
                    HybrideQuestion getHybridequestion = hybrideQuestionManager.HybrideQuestionGet(Criterias).FirstOrDefault();
                    if (getHybridequestion != null)
                    {
                        generateFinalExpres = GenerateFinalExpression(getHybridequestion.ExpressionIdText);
                    }
                    List<KeyValuePair<string, object>> Criteria = new List<KeyValuePair<string, object>>();
                    Criteria.Add(new KeyValuePair<string, object>("ID", QusID));
                    // Report element query scoped by MarketID; its raw result is used twice below,
                    // for binding and for the total.
                    List<PMSBL.Entity.QueryOutput> getHybridequestionExpression = hybrideCriteriaExpressionElementsManager.HybrideCriteriaExpressionElementsForReportGet(Criteria, MarketID);
                    if (getHybridequestionExpression != null)
                    {
                        // MarketID binding overload, matching the report element query.
                        List<ExpressionOutput> AllExps = BindExpressionTable(getHybridequestionExpression, MarketID); // 'Added new table

                        int[] validExpKeyIds = ValidateFinalExpression(generateFinalExpres, AllExps); // 'Compare in-memory datatable

                        // The id list is settled before the total is summed, so an exception in
                        // the loop leaves the list filled but the count reset by the catch.
                        if (AllExps.Count == 1) //'if only single expression is
                            listPanelist = AllExps[0].PanelistIds;
                        else
                            listPanelist = GetListRepondent(validExpKeyIds);
                        // The total sums over the raw QueryOutput elements, not over AllExps or
                        // the combined result, and an id shared by several elements is counted
                        // once per element. For example, elements holding 120, 80 and 80 ids give
                        // 280 even when the final list is much shorter.
                        foreach (var Exp in getHybridequestionExpression)
                        {
                            totalbasecount = totalbasecount + Exp.PanelistIds.Count;
                        }
                    }
                    else
                    {
                        // Reset when the element query returns null; the value is already 0 from
                        // the start.
                        totalbasecount = 0;
                    }

                }
                else
                {
                    // GetQuestionType is called without oplist, as in the other market-wide
                    // overload.
                    Ans = GetQuestionType(QusID, Convert.ToInt32(CategoryId), CategoryText, opr, Ans);
                    SqlParameter[] objSqlParameter = {
                                                         new SqlParameter("@QuesionId",QusID),
                                                         new SqlParameter("@Answer",Ans),
                                                         new SqlParameter("@Category",Convert.ToInt32(CategoryId)),
                                                         new SqlParameter("@MarketId",MarketID)
                                                      };
                    // This procedure is expected to return the ids in its first table and the base
                    // count in a second one.
                    SqlCommand objnewCmd = new SqlCommand("dbo.PanelistCountByCriteriaGet_Overloaded"); //SP Name
                    objnewCmd.CommandType = CommandType.StoredProcedure;
                    objnewCmd.Parameters.AddRange(objSqlParameter);
                    objnewCmd.CommandTimeout = 30 * 60;
                    SqlHelper objSqlHelpers = new SqlHelper();
                    dt = objSqlHelpers.GetDataSet(objnewCmd); //Execute the command                  
                    if (dt != null && dt.Tables.Count > 0)
                    {
                        var row = dt.Tables[0].AsEnumerable().Select(r => Convert.ToInt32(r["PanelistId"]));
                        listPanelist.AddRange(row);
                        // Tables[1] is read whenever at least one table exists, so the procedure
                        // must return two tables. If it returns only one, the indexing throws and
                        // the catch sets the count to 0. An empty second table also gives 0.
                        if (dt.Tables[1].Rows.Count > 0)
                        {
                            // Only row 0, column 0 of the second table is used, converted with
                            // ToIntSafe.
                            totalbasecount = dt.Tables[1].Rows[0].ItemArray[0].ToIntSafe();
                        }
                        else
                        {
                            totalbasecount = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged like the other variants; the returned list may already hold ids at this
                // point.
                ExceptionLogger.Log(ex);
                // Reset so that a failure never reports a partial hybrid sum or a count that does
                // not belong to the returned list.
                totalbasecount = 0;
            }
            return listPanelist;
        }
    }
}
