/*
 * Turns a list of query outputs into rows of an in-memory table and saves them for one selection
 * criterion with a single stored-procedure call that takes the whole table as one parameter. For
 * each output, the trimmed category text picks the path. Internal fields look up the field and
 * then fetch operators by its question type. "Hybrid" does no lookup. Other categories fetch
 * operators by question id. The first operator's type decides whether the answer text or the
 * answer id becomes the key, which is appended after "A$" in an expression string. Any exception
 * is logged and the method returns false.
 */
using PMSBL.Entity;
using PMSDAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PMSBL.Manager
{
    public partial class HybrideCriteriaExpressionElementsManager : BaseParentChildEntity<HybrideCriteriaExpressionElements>
    {


        /// <summary>
        /// Returns what the helper's ExecuteQuery returns, or false when the list is null or
        /// anything throws. Nothing is written until every output has been turned into a row, so
        /// one bad output stops the whole save.
        /// </summary>
        public bool HybrideCriteriaExpressionElementsSave(List<QueryOutput> outputList, int criteriaId)
        {
            bool result = false;
            List<KeyValuePair<string, object>> deleteConditions = new List<KeyValuePair<string, object>>();
            DataTable dataTable = new DataTable();
            OperatorManager operatormanager = new OperatorManager();
            PanelistProfilingDataManager panelistprofilingdatamanager = new PanelistProfilingDataManager();
            HybrideQuestionManager questionmanager = new HybrideQuestionManager();
            QuestionCategoryManager questioncategorymanager = new QuestionCategoryManager();
            InternalFieldManager internalfieldmanger = new InternalFieldManager();
            List<KeyValuePair<string, object>> conditions;
            List<Operator> operatorList;
            string value = string.Empty;
            List<QuestionCategory> QuestionCategoryList;
            List<InternalFields> internalfiledList;
            // Seed 1 and step 1 number the rows 1, 2, 3 in the order the outputs are read, because
            // each row is added with null in this column.
            DataColumn ID = new DataColumn("ID");
            ID.DataType = Type.GetType("System.Int32");
            ID.AutoIncrement = true;
            ID.AutoIncrementSeed = 1;
            ID.AutoIncrementStep = 1;
            dataTable.Columns.Add(ID);
            // The column order here must match the positional values passed to Rows.Add below.
            dataTable.Columns.Add("SelectionCriteriaId", typeof(int));
            dataTable.Columns.Add("SelectedCriteriaExpression", typeof(string));
            dataTable.Columns.Add("Category", typeof(short));
            dataTable.Columns.Add("AnswerChoiceId", typeof(int));
            dataTable.Columns.Add("QuestionId", typeof(short));
            dataTable.Columns.Add("OperatorText", typeof(string));
            try
            {
                // A null list skips the save and returns false. An empty list still calls the
                // procedure, with a table of zero rows.
                if (outputList != null)
                {
                    if (outputList.Count > 0)
                    {
                        foreach (QueryOutput query in outputList)
                        {
                            // The key starts empty. Any path that finds no matching type leaves
                            // the expression ending in "A$".
                            string dataKey = string.Empty;

                            #region InternalFields
                            // The match is exact and case-sensitive after trimming. Null category
                            // text throws here, and the catch below ends the whole save.
                            if (query.QuestioncategoryText.Trim() == "Internal Fields")
                            {

                                conditions = new List<KeyValuePair<string, object>>();
                                conditions.Add(new KeyValuePair<string, object>("ID", query.QuestionId));
                                // The field is looked up by an ID equal to the output's
                                // QuestionId, and only the first match is used.
                                internalfiledList = internalfieldmanger.InternalFieldsGet(conditions);
                                if (internalfiledList != null)
                                {
                                    InternalFields Idirect = internalfiledList.FirstOrDefault();
                                    if (Idirect != null)
                                    {

                                        conditions = new List<KeyValuePair<string, object>>();
                                        // In this branch, operators are fetched by the field's
                                        // QuestionTypeId. The general branch further down fetches
                                        // them by QuestionId.
                                        conditions.Add(new KeyValuePair<string, object>("QuestionTypeId", Idirect.QuestionTypeId));
                                        operatorList = operatormanager.OperatorGet(conditions);
                                        // These two operators take no answer, so the key stays
                                        // empty.
                                        if (query.OperatorText == "Is filled" || query.OperatorText == "Is not filled")
                                        {
                                            dataKey = "";
                                        }

                                        else if (query.OperatorText == "=" || query.OperatorText == "!=")
                                        {
                                            if (operatorList != null)
                                            {
                                                // Only the first operator's QuestionTypeID is read,
                                                // so every operator returned for this question type
                                                // is taken to share one type. An empty operator list
                                                // gives type 0, which leaves dataKey empty.
                                                int questiontypeid = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;
                                                if (questiontypeid != 0)
                                                {
                                                    // Types 1 and 2 use the answer text. Calling
                                                    // ToString on null text throws.
                                                    if (questiontypeid == 2 || questiontypeid == 1)
                                                    {
                                                        dataKey = query.AnswerText.ToString();
                                                    }
                                                    else if (questiontypeid == 4)
                                                    {
                                                        dataKey = query.AnswerText;
                                                    }
                                                    else if (questiontypeid == 3)
                                                    {
                                                        dataKey = query.AnswerText;
                                                    }
                                                    else if (questiontypeid == 8 || questiontypeid == 7 || questiontypeid == 6)
                                                    {
                                                        dataKey = query.AnswerId.ToString();
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Operators other than the four named above get the
                                            // same type-to-key mapping as the equality branch.
                                            if (operatorList != null)
                                            {
                                                int questiontypeid = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;
                                                if (questiontypeid != 0)
                                                {
                                                    if (questiontypeid == 2 || questiontypeid == 1)
                                                    {
                                                        dataKey = query.AnswerText.ToString();
                                                    }
                                                    else if (questiontypeid == 4)
                                                    {
                                                        dataKey = query.AnswerText;
                                                    }
                                                    else if (questiontypeid == 3)
                                                    {
                                                        dataKey = query.AnswerText;
                                                    }
                                                    else if (questiontypeid == 8 || questiontypeid == 7 || questiontypeid == 6)
                                                    {
                                                        dataKey = query.AnswerId.ToString();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion

                            else if (query.QuestioncategoryText.Trim() == "Hybrid")
                            {
                                // Hybrid rows fetch no operators and always get an empty key.
                                dataKey = "";
                            }
                            else
                            {
                                conditions = new List<KeyValuePair<string, object>>();
                                // Operators for ordinary questions are found by the question id
                                // itself.
                                conditions.Add(new KeyValuePair<string, object>("QuestionId", query.QuestionId));

                                operatorList = operatormanager.OperatorGet(conditions);
                                // As in the internal-field branch, the fill checks carry no
                                // answer.
                                if (query.OperatorText == "Is filled" || query.OperatorText == "Is not filled")
                                {
                                    dataKey = "";
                                }

                                else if (query.OperatorText == "=" || query.OperatorText == "!=")
                                {
                                    if (operatorList != null)
                                    {

                                        // The type comes from the first operator only. It is 0
                                        // when the list is empty, which skips every mapping below.
                                        int questiontypeid = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;
                                        if (questiontypeid != 0)
                                        {
                                            // Same mapping as in the internal-field branch: text
                                            // for types 1 to 4, id for types 6 to 8, empty
                                            // otherwise.
                                            if (questiontypeid == 2 || questiontypeid == 1)
                                            {
                                                dataKey = query.AnswerText.ToString();
                                            }
                                            else if (questiontypeid == 4)
                                            {
                                                dataKey = query.AnswerText;
                                            }
                                            else if (questiontypeid == 3)
                                            {
                                                dataKey = query.AnswerText;
                                            }
                                            else if (questiontypeid == 8 || questiontypeid == 7 || questiontypeid == 6)
                                            {
                                                dataKey = query.AnswerId.ToString();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The remaining operators repeat the same mapping, keyed by
                                    // the question's operator list.
                                    if (operatorList != null)
                                    {

                                        // An empty or type-0 operator list leaves the key empty
                                        // here as well.
                                        int questiontypeid = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;
                                        if (questiontypeid != 0)
                                        {
                                            if (questiontypeid == 2 || questiontypeid == 1)
                                            {
                                                dataKey = query.AnswerText.ToString();
                                            }
                                            else if (questiontypeid == 4)
                                            {
                                                dataKey = query.AnswerText;
                                            }
                                            else if (questiontypeid == 3)
                                            {
                                                dataKey = query.AnswerText;
                                            }
                                            else if (questiontypeid == 8 || questiontypeid == 7 || questiontypeid == 6)
                                            {
                                                dataKey = query.AnswerId.ToString();
                                            }
                                        }
                                    }
                                }
                            }
                            // Example: QuestionId 12, operator "=" and key "Yes" give "Q12 =
                            // A$Yes". The operator "Is filled" gives "Q12 Is filled A$".
                            string SelectedCriteriaExpression = "Q" + query.QuestionId.ToString() + " " + query.OperatorText + " A$" + dataKey;
                            // The null fills the auto-increment ID. The other values follow the
                            // column order set above, and criteriaId is the same on every row.
                            dataTable.Rows.Add(null, criteriaId, SelectedCriteriaExpression, query.Questioncategory, query.AnswerId, query.QuestionId, query.OperatorText);
                        }
                    }
                    // The whole table travels as one table-valued parameter. Marking it Structured
                    // is what lets a DataTable be sent as a parameter value.
                    SqlParameter[] sp = { new SqlParameter("@SelectionCriteriaExpressionElementsTblSave", dataTable) };
                    sp[0].SqlDbType = SqlDbType.Structured;
                    // The procedure is named with its schema and run as a stored procedure, not as
                    // text.
                    SqlCommand cmd = new SqlCommand("dbo.HybrideCriteriaExpressionElementsSave");
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(sp);
                    SqlHelper sqlhelper = new SqlHelper();
                    // The save's success is exactly the boolean the helper returns.
                    result = sqlhelper.ExecuteQuery(cmd);
                }
            }
            catch (Exception ex)
            {
                // Logging swallows the exception, so callers see only false and must not expect it
                // to be rethrown.
                PMSLIB.ExceptionLogger.Log(ex);
            }
            // The result is still false if the list was null or an exception came before the call
            // completed.
            return result;
        }
    }
}
