/*
 * Converts selection-criteria expression elements between stored rows and in-memory QueryOutput
 * lists. The two save methods encode each QueryOutput as a "Q{question} {operator} A${value}"
 * string, pack one row per element into a DataTable, and send it as a single table-valued
 * parameter to a stored procedure. The four read methods load stored elements through the
 * inherited Get, pick an answer value by operator and question type, and fill each result's
 * PanelistIds from PanelistProfilingDataManager. GetSampleforPanelist walks a panelist's live
 * samples, evaluates each sample's criteria, and returns the first sample whose matching panelists
 * include that panelist.
 */
using PMSBL.Entity;
using PMSBL.Manager;
using PMSDAL;
using PMSLIB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace PMSBL.Manager
{
    /// <summary>
    /// The entity type argument binds the inherited Get to
    /// SelectionCriteriaOthersExpressionElements rows, and every read method here starts from that
    /// Get. The class declares no fields of its own, so each call builds its own helper managers
    /// and keeps nothing between calls apart from the inherited AppendGetSetAfterProcName flag,
    /// which the read methods set to true.
    /// </summary>
    public class SelectionCriteriaOthersExpressionElementManager : BaseParentChildEntity<SelectionCriteriaOthersExpressionElements>
    {

        /// <summary>
        /// Returns whatever SqlHelper.ExecuteQuery returns for
        /// dbo.SelectionCriteriaOthersExpressionElementsSave, with every element of outputList
        /// stored under the one criteriaId. A null list returns false without a database call. Any
        /// exception raised while building rows or executing is logged and swallowed, so callers
        /// get false instead of an exception and must check the result.
        /// </summary>
        public bool SelectionCriteriaOthersExpressionElementSave(List<QueryOutput> outputList, int criteriaId)
        {
            // Result changes only after ExecuteQuery returns, so a null list and every caught
            // exception both leave it false.
            bool Result = false;
            List<KeyValuePair<string, object>> conditions = new List<KeyValuePair<string, object>>();
            DataTable dt = new DataTable();
            OperatorManager operatorManager = new OperatorManager();

            // The ID column numbers the rows locally. With seed 1 and step 1, three added rows get
            // 1, 2 and 3, because each Rows.Add call below passes null in this position and the
            // table fills in its next counter value.
            DataColumn dc = new DataColumn("ID");
            dc.DataType = System.Type.GetType("System.Int32");
            dc.AutoIncrement = true;
            dc.AutoIncrementSeed = 1;
            dc.AutoIncrementStep = 1;

            dt.Columns.Add(dc);
            // Rows.Add fills these columns by position, and the table is sent as a whole to the
            // procedure's structured parameter, whose columns are matched by ordinal. Adding,
            // removing or reordering a column here means changing the Rows.Add argument order to
            // match.
            dt.Columns.Add("SelectionCriteriaID", typeof(int));
            dt.Columns.Add("SelectedCriteriaExpression", typeof(string));
            // Category is an Int16 column but receives the string form of Questioncategory, so the
            // table converts the text on Rows.Add. Text that is not a number, or a number outside
            // the Int16 range, makes Rows.Add throw, and the whole save ends in the catch with
            // false.
            dt.Columns.Add("Category", typeof(Int16));
            dt.Columns.Add("AnswerChoiceId", typeof(int));
            // QuestionId is also Int16, so a question id above 32767 cannot be stored and fails
            // the save the same way.
            dt.Columns.Add("QuestionId", typeof(Int16));
            dt.Columns.Add("OperatorText", typeof(string));

            try
            {
                // Null and empty are handled differently. A null list skips everything and returns
                // false. A non-null empty list passes this check, fails the count check, and still
                // runs the procedure with a table of zero rows.
                if (outputList != null)
                {
                    if (outputList.Count > 0)
                    {
                        // Rows are added in list order, so the auto IDs follow the caller's order:
                        // the first element gets ID 1, the second ID 2, and so on.
                        foreach (QueryOutput item in outputList)
                        {
                            // Despite its name, this local holds the answer value written after
                            // "A$" in the expression, not the operator. The operator itself always
                            // comes from item.OperatorText.
                            string OperatorText = string.Empty;
                            // Presence tests carry no answer, so the value stays empty and the
                            // expression ends in a bare "A$". For example, question 12 with "Is
                            // filled" gives "Q12 Is filled A$". The match is exact and
                            // case-sensitive, so "is filled" falls through to the last branch
                            // instead.
                            if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                            {
                                OperatorText = string.Empty;
                            }
                            else if (item.OperatorText == "=" || item.OperatorText == "!=")
                            {
                                // QuestionTypeID is turned into text and then into an int so it
                                // can be compared with the QuestionType enum codes. A type code
                                // that matches none of the cases leaves the value empty and
                                // produces an expression ending in "A$".
                                int OperatorType = item.QuestionTypeID.ToStringSafe().ToIntSafe();
                                switch (OperatorType)
                                {

                                    case (int)Enumerations.QuestionType.Text:
                                        // Text and Numeric call ToString() on AnswerText, so a
                                        // null answer throws here and the save returns false. A
                                        // Numeric question 7 with "=" and AnswerText "25" gives
                                        // "Q7 = A$25".
                                        OperatorText = item.AnswerText.ToString();
                                        break;

                                    case (int)Enumerations.QuestionType.Numeric:
                                        OperatorText = item.AnswerText.ToString();
                                        break;

                                    case (int)Enumerations.QuestionType.Date:
                                        // Date and DateTime assign AnswerText directly, so a null
                                        // answer is concatenated as nothing and the row is still
                                        // written with a bare "A$".
                                        OperatorText = item.AnswerText;
                                        break;

                                    case (int)Enumerations.QuestionType.DateTime:
                                        OperatorText = item.AnswerText;
                                        break;

                                    default:
                                        // Choice-based types reach this point through default and
                                        // store the chosen answer's id. AnswerId 45 on question 12
                                        // with "!=" gives "Q12 != A$45". Any other unmatched type
                                        // keeps the empty value.
                                        if (OperatorType == (int)Enumerations.QuestionType.Radio
                                            || OperatorType == (int)Enumerations.QuestionType.List
                                            || OperatorType == (int)Enumerations.QuestionType.MultiSelectList)
                                        {
                                            OperatorText = item.AnswerId.ToString();
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // Every operator other than the presence and equality ones takes
                                // this branch, "in list" included. It differs from the equality
                                // branch only in how it treats the choice-based types below.
                                int OperatorType = item.QuestionTypeID.ToStringSafe().ToIntSafe();
                                switch (OperatorType)
                                {

                                    case (int)Enumerations.QuestionType.Text:
                                        OperatorText = item.AnswerText.ToString();
                                        break;

                                    case (int)Enumerations.QuestionType.Numeric:
                                        OperatorText = item.AnswerText.ToString();
                                        break;

                                    case (int)Enumerations.QuestionType.Date:
                                        OperatorText = item.AnswerText;
                                        break;

                                    case (int)Enumerations.QuestionType.DateTime:
                                        OperatorText = item.AnswerText;
                                        break;

                                    case (int)Enumerations.QuestionType.Radio:
                                    case (int)Enumerations.QuestionType.List:
                                    case (int)Enumerations.QuestionType.MultiSelectList:
                                        // Text replaces the id only when all three tests hold: the
                                        // type is Radio or List (not MultiSelectList), the
                                        // operator is "in list" or "not in list" in any letter
                                        // case, and Questioncategory converts to the Secondary
                                        // code. The same operator on a MultiSelectList, or on a
                                        // non-Secondary category, stores AnswerId.
                                        if (OperatorType != (int)Enumerations.QuestionType.MultiSelectList
                                        && (item.OperatorText.ToLower() == "in list" || item.OperatorText.ToLower() == "not in list")
                                        && item.Questioncategory.ToStringSafe().ToIntSafe() == (int)Enumerations.QuestionCategory.Secondary)
                                        {

                                            // ToStringSafe is used here rather than ToString,
                                            // unlike the Text and Numeric cases above.
                                            OperatorText = item.AnswerText.ToStringSafe();
                                        }
                                        else
                                        {
                                            // For example, a List question 9 with "not in list"
                                            // and AnswerId 31 in a non-Secondary category gives
                                            // "Q9 not in list A$31".
                                            OperatorText = item.AnswerId.ToString();
                                        }
                                        break;
                                }
                            }

                            // The string is built as "Q" + question id + space + operator + " A$"
                            // + value, with nothing escaped. A value that contains spaces or the
                            // text "A$" is written exactly as it is.
                            string finalExpression = "Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + OperatorText;

                            // Arguments follow the column order: null for the auto ID, then
                            // criteria id, encoded expression, category, answer id, question id
                            // and the raw operator. The raw operator is stored alongside the
                            // expression, so it can be read back without parsing.
                            dt.Rows.Add(
                                null,
                                criteriaId,
                                finalExpression.ToString(),
                                item.Questioncategory.ToString(),
                                item.AnswerId,
                                item.QuestionId,
                                item.OperatorText);
                        }
                    }

                    // Sending the whole DataTable as one structured parameter stores every element
                    // in a single procedure call rather than one call per row.
                    SqlParameter[] parameters = { new SqlParameter("@SelectionCriteriaExpressionElementsTblSave", dt) };
                    parameters[0].SqlDbType = SqlDbType.Structured;

                    // The command is created with only the procedure name. SqlHelper.ExecuteQuery
                    // runs it, and its bool result becomes the return value.
                    SqlCommand cmd = new SqlCommand("dbo.SelectionCriteriaOthersExpressionElementsSave");
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(parameters);

                    SqlHelper sqlHelper = new SqlHelper();
                    Result = sqlHelper.ExecuteQuery(cmd);
                }

            }
            catch (Exception exc)
            {
                // The error is logged but not rethrown. The read methods below do rethrow after
                // logging, so failures surface differently depending on the direction.
                ExceptionLogger.Log(exc);
            }
            return Result;
        }

        /// <summary>
        /// Loads stored elements that match the key/value conditions and rebuilds a QueryOutput for
        /// each, filled with the ids of panelists who meet that single condition. Results keep the
        /// input order, but an element is dropped when its operator list is null or its question
        /// type fits no case, so the result can be shorter than the input. Exceptions are logged
        /// and rethrown.
        /// </summary>
        public List<QueryOutput> SelectionCriteriaExpressionElementGet(List<KeyValuePair<string, object>> list)
        {
            // The flag is set on this instance before Get so the inherited lookup runs with it on.
            // The other read overloads set it the same way.
            AppendGetSetAfterProcName = true;
            OperatorManager operatorManager = new OperatorManager();
            PanelistProfilingDataManager panelistProfilingDataManager = new PanelistProfilingDataManager();
            QueryOutput queryOutput;
            List<Operator> operatorList;

            List<QueryOutput> lstQryOutput = new List<QueryOutput>();
            try
            {
                // The list parameter is used only for this first query. Later it is reassigned to
                // fresh condition lists, which replaces the local reference and leaves the
                // caller's list untouched.
                List<SelectionCriteriaOthersExpressionElements> lstSelectionCriteriaOthersExpressionElements = Get(list);
                // A null or empty result from Get returns an empty list, never null, so callers
                // can iterate the result without a null check.
                if (lstSelectionCriteriaOthersExpressionElements != null)
                {
                    if (lstSelectionCriteriaOthersExpressionElements.Count > 0)
                    {
                        foreach (SelectionCriteriaOthersExpressionElements item in lstSelectionCriteriaOthersExpressionElements)
                        {
                            // A new QueryOutput for each element keeps PanelistIds separate
                            // between results. Fields are copied one to one, and the numeric
                            // Category is also stored as its string form in Questioncategory.
                            queryOutput = new QueryOutput();
                            queryOutput.QuestionId = item.QuestionId;
                            queryOutput.QuestionText = item.QuestionText;
                            queryOutput.OperatorText = item.OperatorText;
                            queryOutput.AnswerId = item.AnswerChoiceId;
                            queryOutput.AnswerText = item.AnswerText;
                            queryOutput.Questioncategory = item.Category.ToString();
                            // Category is compared as text against the Secondary code. Secondary
                            // questions add QuestionCategoryId to the operator lookup, and every
                            // other category looks up operators by QuestionId alone.
                            if (item.Category.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.Secondary).ToStringSafe())
                            {
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                list.Add(new KeyValuePair<string, object>("QuestionCategoryId", item.Category.ToIntSafe()));
                                // Further down, operatorList is used only to read the question
                                // type from its first entry. The operator names it holds are not
                                // checked against the element's operator.
                                operatorList = operatorManager.OperatorGet(list);

                            }
                            else
                            {
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                operatorList = operatorManager.OperatorGet(list);
                            }

                            // Presence operators skip the type check entirely. The answer argument
                            // is an empty string, and the element is always added, even when
                            // operatorList came back null.
                            if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                            {
                                // In this overload, the argument where the other overloads pass
                                // the resolved category name is an empty string, and there is no
                                // sample, campaign or market scope.
                                List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), "");
                                // When the data manager returns null, PanelistIds is left as the
                                // new QueryOutput had it, and the element is still added to the
                                // results.
                                if (panelistIds != null)
                                    queryOutput.PanelistIds = panelistIds;
                                lstQryOutput.Add(queryOutput);
                            }
                            else if (item.OperatorText == "=" || item.OperatorText == "!=")
                            {
                                // A null operator list drops this element from the results without
                                // logging anything.
                                if (operatorList != null)
                                {
                                    // The first operator's QuestionTypeID picks the branch. An
                                    // empty list gives 0, which matches no case, so the element is
                                    // dropped.
                                    int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                    switch (OperatorType)
                                    {
                                        // Text, Numeric, Date and DateTime all pass AnswerText
                                        // unchanged as the value to match. The four cases differ
                                        // only in the names of their local variables.
                                        case (int)Enumerations.QuestionType.Text:
                                            List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), "");
                                            if (panelistIds != null)
                                                queryOutput.PanelistIds = panelistIds;
                                            lstQryOutput.Add(queryOutput);
                                            break;

                                        case (int)Enumerations.QuestionType.Numeric:
                                            List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), "");
                                            if (panelistIds1 != null)
                                                queryOutput.PanelistIds = panelistIds1;
                                            lstQryOutput.Add(queryOutput);
                                            break;

                                        case (int)Enumerations.QuestionType.Date:
                                            List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), "");
                                            if (panelistIds2 != null)
                                                queryOutput.PanelistIds = panelistIds2;
                                            lstQryOutput.Add(queryOutput);
                                            break;

                                        case (int)Enumerations.QuestionType.DateTime:
                                            List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), "");
                                            if (panelistIds4 != null)
                                                queryOutput.PanelistIds = panelistIds4;
                                            lstQryOutput.Add(queryOutput);
                                            break;

                                        default:
                                            // Choice types pass AnswerChoiceId as text, so an id
                                            // of 45 becomes "45" and the match is on the chosen
                                            // option's id, not its label.
                                            if (OperatorType == (int)Enumerations.QuestionType.Radio
                                                || OperatorType == (int)Enumerations.QuestionType.List
                                                || OperatorType == (int)Enumerations.QuestionType.MultiSelectList)
                                            {
                                                // Only these three types are added from the default
                                                // branch. Any other type code ends the switch
                                                // without adding the element.
                                                List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), "");
                                                if (panelistIds3 != null)
                                                    queryOutput.PanelistIds = panelistIds3;
                                                lstQryOutput.Add(queryOutput);
                                            }
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                // Non-equality operators reach this branch. Unlike the equality
                                // branch, choice types are listed as explicit cases and may switch
                                // to AnswerText.
                                if (operatorList != null)
                                {
                                    int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                    switch (OperatorType)
                                    {

                                        case (int)Enumerations.QuestionType.Text:
                                            List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), "");
                                            if (panelistIds != null)
                                                queryOutput.PanelistIds = panelistIds;
                                            lstQryOutput.Add(queryOutput);
                                            break;

                                        case (int)Enumerations.QuestionType.Numeric:
                                            List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), "");
                                            if (panelistIds1 != null)
                                                queryOutput.PanelistIds = panelistIds1;
                                            lstQryOutput.Add(queryOutput);
                                            break;

                                        case (int)Enumerations.QuestionType.Date:
                                            List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), "");
                                            if (panelistIds2 != null)
                                                queryOutput.PanelistIds = panelistIds2;
                                            lstQryOutput.Add(queryOutput);
                                            break;

                                        case (int)Enumerations.QuestionType.DateTime:
                                            List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), "");
                                            if (panelistIds4 != null)
                                                queryOutput.PanelistIds = panelistIds4;
                                            lstQryOutput.Add(queryOutput);
                                            break;

                                        case (int)Enumerations.QuestionType.Radio:
                                        case (int)Enumerations.QuestionType.List:
                                        case (int)Enumerations.QuestionType.MultiSelectList:
                                            // This is the same three-part test as in the save
                                            // method. Here the category is compared as an int
                                            // taken from item.Category, rather than converted from
                                            // the Questioncategory string.
                                            if (OperatorType != (int)Enumerations.QuestionType.MultiSelectList
                                            && (item.OperatorText.ToLower() == "in list" || item.OperatorText.ToLower() == "not in list")
                                            && item.Category == (int)Enumerations.QuestionCategory.Secondary)
                                            {
                                                List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText.ToString(), item.OperatorText, item.Category.ToString(), "");
                                                if (panelistIds3 != null)
                                                    queryOutput.PanelistIds = panelistIds3;
                                                lstQryOutput.Add(queryOutput);
                                            }
                                            else
                                            {
                                                // If the test fails, the choice id is sent, so a
                                                // Secondary MultiSelectList with "in list" still
                                                // matches on AnswerChoiceId.
                                                List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), "");
                                                if (panelistIds3 != null)
                                                    queryOutput.PanelistIds = panelistIds3;
                                                lstQryOutput.Add(queryOutput);
                                            }
                                            break;

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
                // The rethrow keeps the original exception and stack trace, so the caller gets no
                // partial list.
                throw;
            }
            return lstQryOutput;
        }
        /// <summary>
        /// Works like the one-argument read, but also resolves each element's category name and
        /// limits panelist matching to SampleId. The name selects one of three paths. "Internal
        /// Fields" looks up operators by the field's question type, "Hybrid" matches with no answer
        /// value, and any other name looks up operators by QuestionId. In this overload, the
        /// operator lookup never adds QuestionCategoryId for Secondary questions.
        /// </summary>
        public List<QueryOutput> SelectionCriteriaOthersExpressionElementGet(List<KeyValuePair<string, object>> list, int SampleId)
        {
            AppendGetSetAfterProcName = true;
            OperatorManager operatorManager = new OperatorManager();
            PanelistProfilingDataManager panelistProfilingDataManager = new PanelistProfilingDataManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager questionCategoryManager = new QuestionCategoryManager();
            InternalFieldManager internalFieldManager = new InternalFieldManager();
            QueryOutput queryOutput;
            List<Operator> operatorList;
            // The name is declared outside the loop, so it carries over between elements. When the
            // category lookup returns null, the name from the previous element is reused, and for
            // the first element it is an empty string.
            string QuestionCategory = string.Empty;
            List<QuestionCategory> questionCategory;

            List<InternalFields> lstQuestions;
            List<QueryOutput> lstQryOutput = new List<QueryOutput>();
            try
            {
                List<SelectionCriteriaOthersExpressionElements> lstSelectionCriteriaOthersExpressionElements = Get(list);
                if (lstSelectionCriteriaOthersExpressionElements != null)
                {
                    if (lstSelectionCriteriaOthersExpressionElements.Count > 0)
                    {
                        foreach (SelectionCriteriaOthersExpressionElements item in lstSelectionCriteriaOthersExpressionElements)
                        {
                            queryOutput = new QueryOutput();
                            queryOutput.QuestionId = item.QuestionId;
                            queryOutput.QuestionText = item.QuestionText;
                            queryOutput.OperatorText = item.OperatorText;
                            queryOutput.AnswerId = item.AnswerChoiceId;
                            queryOutput.AnswerText = item.AnswerText;
                            queryOutput.Questioncategory = item.Category.ToString();

                            // The category id is looked up by ID to get its display name, and only
                            // the first match is used. A non-null but empty result sets the name
                            // to an empty string.
                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("ID", item.Category));
                            questionCategory = questionCategoryManager.QuestionCategoryGet(list);
                            if (questionCategory != null)
                            {
                                QuestionCategory obj = questionCategory.FirstOrDefault();
                                QuestionCategory = obj != null ? obj.CategoryName : string.Empty;
                            }

                            // The resolved name is stored on the output and also passed to every
                            // panelist query below, so the data manager receives both the numeric
                            // category and its name.
                            queryOutput.QuestioncategoryText = QuestionCategory;
                            // The name is compared after Trim and the comparison is
                            // case-sensitive. " Internal Fields " matches, but "internal fields"
                            // falls through to the generic path.
                            if (QuestionCategory.Trim() == "Internal Fields")
                            {
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("ID", item.QuestionId));
                                // Internal fields are looked up by an ID equal to the element's
                                // QuestionId. A null or empty result drops the element without any
                                // panelist query.
                                lstQuestions = internalFieldManager.InternalFieldsGet(list);
                                if (lstQuestions != null)
                                {
                                    InternalFields hybride = lstQuestions.FirstOrDefault();
                                    if (hybride != null)
                                    {
                                        list = new List<KeyValuePair<string, object>>();
                                        // Operators are keyed here by the field's QuestionTypeId
                                        // rather than by question, so all internal fields of one
                                        // type share the same operator list and therefore take the
                                        // same branch.
                                        list.Add(new KeyValuePair<string, object>("QuestionTypeId", hybride.QuestionTypeId));
                                        operatorList = operatorManager.OperatorGet(list);

                                        if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                        {
                                            // Every panelist call in this method adds the category
                                            // name and SampleId as its last two arguments, which
                                            // ties the match to one sample.
                                            List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                            if (panelistIds != null)
                                                queryOutput.PanelistIds = panelistIds;
                                            lstQryOutput.Add(queryOutput);
                                        }
                                        else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                        {
                                            if (operatorList != null)
                                            {
                                                // Because the list was fetched by type id, the
                                                // switch value comes from its first entry. An empty
                                                // list gives 0, and the element is dropped.
                                                int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                                switch (OperatorType)
                                                {
                                                    case (int)Enumerations.QuestionType.Text:
                                                        List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                        if (panelistIds != null)
                                                            queryOutput.PanelistIds = panelistIds;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Numeric:
                                                        List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                        if (panelistIds1 != null)
                                                            queryOutput.PanelistIds = panelistIds1;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Date:
                                                        List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                        if (panelistIds2 != null)
                                                            queryOutput.PanelistIds = panelistIds2;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.DateTime:
                                                        List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                        if (panelistIds4 != null)
                                                            queryOutput.PanelistIds = panelistIds4;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    default:
                                                        if (OperatorType == (int)Enumerations.QuestionType.Radio
                                                            || OperatorType == (int)Enumerations.QuestionType.List
                                                            || OperatorType == (int)Enumerations.QuestionType.MultiSelectList)
                                                        {
                                                            // When the question id is 3, the answer text is sent
                                                            // in place of the choice id. Every other
                                                            // internal-field choice question sends
                                                            // AnswerChoiceId. This literal check on the id
                                                            // appears only in the internal-field paths.
                                                            List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(
                                                                Convert.ToInt32(item.QuestionId),
                                                                Convert.ToInt32(item.QuestionId) == 3 ? item.AnswerText : item.AnswerChoiceId.ToString(),
                                                                item.OperatorText,
                                                                item.Category.ToString(),
                                                                QuestionCategory, SampleId);
                                                            if (panelistIds3 != null)
                                                                queryOutput.PanelistIds = panelistIds3;
                                                            lstQryOutput.Add(queryOutput);
                                                        }
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For non-equality operators on internal fields,
                                            // choice types follow the same question-3 rule. This
                                            // overload has no Secondary "in list" exception here.
                                            if (operatorList != null)
                                            {
                                                int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                                switch (OperatorType)
                                                {

                                                    case (int)Enumerations.QuestionType.Text:
                                                        List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                        if (panelistIds != null)
                                                            queryOutput.PanelistIds = panelistIds;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Numeric:
                                                        List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                        if (panelistIds1 != null)
                                                            queryOutput.PanelistIds = panelistIds1;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Date:
                                                        List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                        if (panelistIds2 != null)
                                                            queryOutput.PanelistIds = panelistIds2;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.DateTime:
                                                        List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                        if (panelistIds4 != null)
                                                            queryOutput.PanelistIds = panelistIds4;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Radio:
                                                    case (int)Enumerations.QuestionType.List:
                                                    case (int)Enumerations.QuestionType.MultiSelectList:
                                                        // In this branch all three choice types share one
                                                        // call, so MultiSelectList is treated exactly like
                                                        // Radio and List.
                                                        List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(
                                                            Convert.ToInt32(item.QuestionId),
                                                            Convert.ToInt32(item.QuestionId) == 3 ? item.AnswerText : item.AnswerChoiceId.ToString(),
                                                            item.OperatorText,
                                                            item.Category.ToString(),
                                                            QuestionCategory, SampleId);
                                                        if (panelistIds3 != null)
                                                            queryOutput.PanelistIds = panelistIds3;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (QuestionCategory.Trim() == "Hybrid")
                            {
                                // Hybrid elements skip the operator lookup entirely. One call is
                                // made with an empty answer and the stored operator, and the
                                // element is always added, whatever the operator.
                                List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                if (panelistIds != null)
                                    queryOutput.PanelistIds = panelistIds;
                                lstQryOutput.Add(queryOutput);
                            }
                            else
                            {
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                // Any other category name, an empty one included, uses the
                                // QuestionId-keyed operator lookup, with no category filter even
                                // for Secondary questions.
                                operatorList = operatorManager.OperatorGet(list);

                                // Presence tests in the generic path also pass an empty answer,
                                // but they are limited to SampleId and carry the category name.
                                if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                {
                                    List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                    if (panelistIds != null)
                                        queryOutput.PanelistIds = panelistIds;
                                    lstQryOutput.Add(queryOutput);
                                }
                                else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                {
                                    if (operatorList != null)
                                    {
                                        // The type comes from the question's first operator entry.
                                        // An empty list gives 0, which drops the element.
                                        int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                        switch (OperatorType)
                                        {
                                            case (int)Enumerations.QuestionType.Text:
                                                List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                if (panelistIds != null)
                                                    queryOutput.PanelistIds = panelistIds;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Numeric:
                                                List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                if (panelistIds1 != null)
                                                    queryOutput.PanelistIds = panelistIds1;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Date:
                                                List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                if (panelistIds2 != null)
                                                    queryOutput.PanelistIds = panelistIds2;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.DateTime:
                                                List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                if (panelistIds4 != null)
                                                    queryOutput.PanelistIds = panelistIds4;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            default:
                                                if (OperatorType == (int)Enumerations.QuestionType.Radio
                                                    || OperatorType == (int)Enumerations.QuestionType.List
                                                    || OperatorType == (int)Enumerations.QuestionType.MultiSelectList)
                                                {
                                                    // Outside internal fields, choice questions always
                                                    // send AnswerChoiceId, and the question-3 rule does
                                                    // not apply.
                                                    List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                    if (panelistIds3 != null)
                                                        queryOutput.PanelistIds = panelistIds3;
                                                    lstQryOutput.Add(queryOutput);
                                                }
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    if (operatorList != null)
                                    {
                                        // This overload's non-equality branch has no Secondary "in
                                        // list" exception. A Secondary Radio question with "in
                                        // list" sends AnswerChoiceId here, while the one-argument
                                        // overload sends AnswerText.
                                        int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                        switch (OperatorType)
                                        {
                                            case (int)Enumerations.QuestionType.Text:
                                                List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                if (panelistIds != null)
                                                    queryOutput.PanelistIds = panelistIds;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Numeric:
                                                List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                if (panelistIds1 != null)
                                                    queryOutput.PanelistIds = panelistIds1;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Date:
                                                List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                if (panelistIds2 != null)
                                                    queryOutput.PanelistIds = panelistIds2;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.DateTime:
                                                List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                if (panelistIds4 != null)
                                                    queryOutput.PanelistIds = panelistIds4;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Radio:
                                            case (int)Enumerations.QuestionType.List:
                                            case (int)Enumerations.QuestionType.MultiSelectList:
                                                // All three choice types send the choice id here,
                                                // whatever the operator or category.
                                                List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId);
                                                if (panelistIds3 != null)
                                                    queryOutput.PanelistIds = panelistIds3;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
                // Logging first and then rethrowing means the failure is both recorded and passed
                // to the caller.
                throw;
            }
            return lstQryOutput;
        }
        /// <summary>
        /// This is the same three-path read as the SampleId overload, with campaignIDAdhoc added to
        /// every panelist query. It also brings back two rules from the one-argument overload. In
        /// the generic path, Secondary questions add QuestionCategoryId to the operator lookup.
        /// Radio or List elements in a Secondary category with "in list" or "not in list" send
        /// AnswerText, and inside the internal-field path this test runs before the question-3
        /// rule.
        /// </summary>
        public List<QueryOutput> SelectionCriteriaExpressionElementGet(List<KeyValuePair<string, object>> list, int SampleId, int campaignIDAdhoc)
        {
            AppendGetSetAfterProcName = true;
            OperatorManager operatorManager = new OperatorManager();
            PanelistProfilingDataManager panelistProfilingDataManager = new PanelistProfilingDataManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager questionCategoryManager = new QuestionCategoryManager();
            InternalFieldManager internalFieldManager = new InternalFieldManager();
            QueryOutput queryOutput;
            List<Operator> operatorList;
            string QuestionCategory = string.Empty;
            List<QuestionCategory> questionCategory;

            List<InternalFields> lstQuestions;
            List<QueryOutput> lstQryOutput = new List<QueryOutput>();
            try
            {
                List<SelectionCriteriaOthersExpressionElements> lstSelectionCriteriaOthersExpressionElements = Get(list);
                if (lstSelectionCriteriaOthersExpressionElements != null)
                {
                    if (lstSelectionCriteriaOthersExpressionElements.Count > 0)
                    {
                        foreach (SelectionCriteriaOthersExpressionElements item in lstSelectionCriteriaOthersExpressionElements)
                        {
                            queryOutput = new QueryOutput();
                            queryOutput.QuestionId = item.QuestionId;
                            queryOutput.QuestionText = item.QuestionText;
                            queryOutput.OperatorText = item.OperatorText;
                            queryOutput.AnswerId = item.AnswerChoiceId;
                            queryOutput.AnswerText = item.AnswerText;
                            queryOutput.Questioncategory = item.Category.ToString();

                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("ID", item.Category));
                            questionCategory = questionCategoryManager.QuestionCategoryGet(list);
                            if (questionCategory != null)
                            {
                                QuestionCategory obj = questionCategory.FirstOrDefault();
                                QuestionCategory = obj != null ? obj.CategoryName : string.Empty;
                            }

                            queryOutput.QuestioncategoryText = QuestionCategory;
                            // As in the SampleId overload, a lookup that returns null leaves the
                            // name from the previous element in place, so this comparison can use
                            // a name that belongs to another element.
                            if (QuestionCategory.Trim() == "Internal Fields")
                            {
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("ID", item.QuestionId));
                                lstQuestions = internalFieldManager.InternalFieldsGet(list);
                                if (lstQuestions != null)
                                {
                                    InternalFields hybride = lstQuestions.FirstOrDefault();
                                    if (hybride != null)
                                    {
                                        list = new List<KeyValuePair<string, object>>();
                                        list.Add(new KeyValuePair<string, object>("QuestionTypeId", hybride.QuestionTypeId));
                                        // Operators for internal fields are keyed by the field's
                                        // QuestionTypeId, so the Secondary category filter used in
                                        // the generic path is never applied here.
                                        operatorList = operatorManager.OperatorGet(list);

                                        if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                        {
                                            // campaignIDAdhoc is passed unchanged on every call,
                                            // including 0 if that is what the caller supplies.
                                            // This method attaches no meaning to the value.
                                            List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                            if (panelistIds != null)
                                                queryOutput.PanelistIds = panelistIds;
                                            lstQryOutput.Add(queryOutput);
                                        }
                                        else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                        {
                                            if (operatorList != null)
                                            {
                                                int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                                switch (OperatorType)
                                                {
                                                    case (int)Enumerations.QuestionType.Text:
                                                        List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                        if (panelistIds != null)
                                                            queryOutput.PanelistIds = panelistIds;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Numeric:
                                                        List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                        if (panelistIds1 != null)
                                                            queryOutput.PanelistIds = panelistIds1;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Date:
                                                        List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                        if (panelistIds2 != null)
                                                            queryOutput.PanelistIds = panelistIds2;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.DateTime:
                                                        List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                        if (panelistIds4 != null)
                                                            queryOutput.PanelistIds = panelistIds4;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    default:
                                                        if (OperatorType == (int)Enumerations.QuestionType.Radio
                                                            || OperatorType == (int)Enumerations.QuestionType.List
                                                            || OperatorType == (int)Enumerations.QuestionType.MultiSelectList)
                                                        {
                                                            // For equality on internal-field choices, the
                                                            // question-3 rule applies with no Secondary check.
                                                            // Only the non-equality branch below adds that
                                                            // check.
                                                            List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(
                                                                Convert.ToInt32(item.QuestionId),
                                                                Convert.ToInt32(item.QuestionId) == 3 ? item.AnswerText : item.AnswerChoiceId.ToString(),
                                                                item.OperatorText,
                                                                item.Category.ToString(),
                                                                QuestionCategory, SampleId, campaignIDAdhoc);
                                                            if (panelistIds3 != null)
                                                                queryOutput.PanelistIds = panelistIds3;
                                                            lstQryOutput.Add(queryOutput);
                                                        }
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (operatorList != null)
                                            {
                                                // The non-equality branch for internal fields
                                                // selects the answer in two steps. The Secondary "in
                                                // list" test runs first, and the question-3 rule
                                                // applies only when that test fails.
                                                int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                                switch (OperatorType)
                                                {

                                                    case (int)Enumerations.QuestionType.Text:
                                                        List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                        if (panelistIds != null)
                                                            queryOutput.PanelistIds = panelistIds;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Numeric:
                                                        List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                        if (panelistIds1 != null)
                                                            queryOutput.PanelistIds = panelistIds1;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Date:
                                                        List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                        if (panelistIds2 != null)
                                                            queryOutput.PanelistIds = panelistIds2;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.DateTime:
                                                        List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                        if (panelistIds4 != null)
                                                            queryOutput.PanelistIds = panelistIds4;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Radio:
                                                    case (int)Enumerations.QuestionType.List:
                                                    case (int)Enumerations.QuestionType.MultiSelectList:
                                                        // If the Secondary test holds, AnswerText is sent.
                                                        // Otherwise question 3 still sends AnswerText
                                                        // through the else path, and every other question
                                                        // sends AnswerChoiceId.
                                                        if (OperatorType != (int)Enumerations.QuestionType.MultiSelectList
                                                        && (item.OperatorText.ToLower() == "in list" || item.OperatorText.ToLower() == "not in list")
                                                        && item.Category == (int)Enumerations.QuestionCategory.Secondary)
                                                        {
                                                            List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                            if (panelistIds3 != null)
                                                                queryOutput.PanelistIds = panelistIds3;
                                                            lstQryOutput.Add(queryOutput);
                                                        }
                                                        else
                                                        {
                                                            // This fallback is identical to the equality
                                                            // branch's choice call above, question-3 rule
                                                            // included.
                                                            List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(
                                                                Convert.ToInt32(item.QuestionId),
                                                                Convert.ToInt32(item.QuestionId) == 3 ? item.AnswerText : item.AnswerChoiceId.ToString(),
                                                                item.OperatorText,
                                                                item.Category.ToString(),
                                                                QuestionCategory, SampleId, campaignIDAdhoc);
                                                            if (panelistIds3 != null)
                                                                queryOutput.PanelistIds = panelistIds3;
                                                            lstQryOutput.Add(queryOutput);
                                                        }
                                                        break;

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (QuestionCategory.Trim() == "Hybrid")
                            {
                                // Hybrid elements again use an empty answer. They differ from the
                                // SampleId overload only by the extra campaign argument.
                                List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                if (panelistIds != null)
                                    queryOutput.PanelistIds = panelistIds;
                                lstQryOutput.Add(queryOutput);
                            }
                            else
                            {
                                // The generic path follows the one-argument overload. Secondary
                                // questions add QuestionCategoryId to the operator lookup, so the
                                // type that picks the branch comes from a list filtered by
                                // category.
                                if (item.Category.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.Secondary).ToStringSafe())
                                {
                                    list = new List<KeyValuePair<string, object>>();
                                    list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                    list.Add(new KeyValuePair<string, object>("QuestionCategoryId", item.Category.ToIntSafe()));
                                    // ToIntSafe is applied to Category before it is used as the
                                    // filter value. The lookup without a category filter below
                                    // passes only QuestionId.
                                    operatorList = operatorManager.OperatorGet(list);

                                }
                                else
                                {
                                    list = new List<KeyValuePair<string, object>>();
                                    list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                    operatorList = operatorManager.OperatorGet(list);
                                }
                                if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                {
                                    List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                    if (panelistIds != null)
                                        queryOutput.PanelistIds = panelistIds;
                                    lstQryOutput.Add(queryOutput);
                                }
                                else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                {
                                    if (operatorList != null)
                                    {
                                        // The type comes from the first entry of whichever list
                                        // was fetched above. An empty list gives 0, which matches
                                        // no case and drops the element.
                                        int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                        switch (OperatorType)
                                        {
                                            case (int)Enumerations.QuestionType.Text:
                                                List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                if (panelistIds != null)
                                                    queryOutput.PanelistIds = panelistIds;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Numeric:
                                                List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                if (panelistIds1 != null)
                                                    queryOutput.PanelistIds = panelistIds1;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Date:
                                                List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                if (panelistIds2 != null)
                                                    queryOutput.PanelistIds = panelistIds2;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.DateTime:
                                                List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                if (panelistIds4 != null)
                                                    queryOutput.PanelistIds = panelistIds4;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            default:
                                                if (OperatorType == (int)Enumerations.QuestionType.Radio
                                                    || OperatorType == (int)Enumerations.QuestionType.List
                                                    || OperatorType == (int)Enumerations.QuestionType.MultiSelectList)
                                                {
                                                    // Equality on choice questions in the generic path
                                                    // sends AnswerChoiceId, with no question-3 or
                                                    // Secondary exception.
                                                    List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                    if (panelistIds3 != null)
                                                        queryOutput.PanelistIds = panelistIds3;
                                                    lstQryOutput.Add(queryOutput);
                                                }
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    if (operatorList != null)
                                    {
                                        // Non-equality operators in the generic path apply the
                                        // Secondary "in list" rule below, but not the question-3
                                        // rule.
                                        int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                        switch (OperatorType)
                                        {
                                            case (int)Enumerations.QuestionType.Text:
                                                List<int> panelistIds = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                if (panelistIds != null)
                                                    queryOutput.PanelistIds = panelistIds;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Numeric:
                                                List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                if (panelistIds1 != null)
                                                    queryOutput.PanelistIds = panelistIds1;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Date:
                                                List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                if (panelistIds2 != null)
                                                    queryOutput.PanelistIds = panelistIds2;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.DateTime:
                                                List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                if (panelistIds4 != null)
                                                    queryOutput.PanelistIds = panelistIds4;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Radio:
                                            case (int)Enumerations.QuestionType.List:
                                            case (int)Enumerations.QuestionType.MultiSelectList:
                                                // This is the same three-part test. When it holds,
                                                // AnswerText is sent, and otherwise AnswerChoiceId
                                                // is sent.
                                                if (OperatorType != (int)Enumerations.QuestionType.MultiSelectList
                                            && (item.OperatorText.ToLower() == "in list" || item.OperatorText.ToLower() == "not in list")
                                            && item.Category == (int)Enumerations.QuestionCategory.Secondary)
                                                {
                                                    List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                    if (panelistIds3 != null)
                                                        queryOutput.PanelistIds = panelistIds3;
                                                    lstQryOutput.Add(queryOutput);
                                                }
                                                else
                                                {
                                                    // A MultiSelectList always lands here, even with "in
                                                    // list" in a Secondary category, because the first
                                                    // test excludes that type.
                                                    List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId),
                                                        item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), QuestionCategory, SampleId, campaignIDAdhoc);
                                                    if (panelistIds3 != null)
                                                        queryOutput.PanelistIds = panelistIds3;
                                                    lstQryOutput.Add(queryOutput);
                                                }
                                                break;

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
                // The exception is rethrown after logging, as in the other read overloads.
                throw;
            }
            return lstQryOutput;
        }
        /// <summary>
        /// this function is used to filter the panelists with the criteria to get the sample id
        /// </summary>
        public string GetSampleforPanelist(string UniqueID)
        {
            // Finds the first live sample whose criteria select the panelist identified by
            // UniqueID and returns "{sampleId}_{panelistId}", for example "57_1203", or "0_1203"
            // when no sample matches. Samples are tried in the row order of the first table, and
            // the loop stops at the first match. Exceptions are logged and rethrown. SampleId
            // holds the answer and stays 0 until a match, while SampleID holds the sample being
            // tested in the current row.
            int SampleId = 0;
            int SampleID = 0;
            int ProjectID = 0;
            int panelistID = 0;
            string sampleResult = string.Empty;
            ProjectSampleManager projectSampleManager = new ProjectSampleManager();
            SelectionCriteriaManager selectCriteriaManager = new SelectionCriteriaManager();
            PanelistProfilingDataManager panelistProfilingDataManager = new PanelistProfilingDataManager();
            List<KeyValuePair<string, object>> condition = new List<KeyValuePair<string, object>>();
            List<ProjectSample> lstProject;
            List<SelectionCriteria> lstselectCriteria;
            DataTable dt = new DataTable();
            DataSet dsProjectSample = new DataSet();
            try
            {
                // The returned DataSet must contain at least two tables. Table 0 holds candidate
                // rows with ProjectID and SampleID columns, and the first cell of table 1 holds
                // the panelist id.
                dsProjectSample = projectSampleManager.GetliveProjectsandSamples(UniqueID);
                dt = dsProjectSample.Tables[0];
                // If table 1 has no rows, this indexer throws, and the exception is logged and
                // rethrown from the catch below.
                panelistID = dsProjectSample.Tables[1].Rows[0][0].ToIntSafe();
                // An empty table 0 skips the loop, and the result becomes "0_" followed by the
                // panelist id.
                foreach (DataRow dr in dt.Rows)
                {
                    ProjectID = dr["ProjectID"].ToIntSafe();
                    SampleID = dr["SampleID"].ToIntSafe();
                    condition = new List<KeyValuePair<string, object>>();
                    condition.Add(new KeyValuePair<string, object>("SampleId", SampleID));
                    // Criteria are fetched separately for each sample. A sample with no criteria
                    // record is skipped.
                    lstselectCriteria = selectCriteriaManager.Get(condition);
                    if (lstselectCriteria != null)
                    {
                        if (lstselectCriteria.Count > 0)
                        {
                            // Only the first criteria record of a sample is used, even when Get
                            // returns several.
                            SelectionCriteria selectionCriteria = lstselectCriteria.FirstOrDefault();
                            if (selectionCriteria != null)
                            {
                                // The stored combined expression is converted once per sample. It
                                // is used only when more than one element has to be combined.
                                string combinedFinalExpression = panelistProfilingDataManager.GenerateFinalExpression(selectionCriteria.CombinedFinalExpression);

                                // Element lookup goes through a separate manager type, not this
                                // class. The flag is set on that new instance before the call, and
                                // it is queried with the same SampleId condition.
                                SelectionCriteriaExpressionElementManager selectionCriteriaOthersExpressionElementManager1 = new SelectionCriteriaExpressionElementManager();

                                selectionCriteriaOthersExpressionElementManager1.AppendGetSetAfterProcName = true;
                                condition = new List<KeyValuePair<string, object>>();
                                condition.Add(new KeyValuePair<string, object>("SampleId", SampleID));
                                // The SampleId is passed both in the condition list and as a
                                // separate argument.
                                List<QueryOutput> expressionOutput = selectionCriteriaOthersExpressionElementManager1.SelectionCriteriaExpressionElementGet(condition, SampleID);

                                if (expressionOutput != null)
                                {
                                    if (expressionOutput.Count > 0)
                                    {
                                        // The per-element results are turned into expression
                                        // entries, which are evaluated next. An empty or null
                                        // result skips the sample.
                                        List<ExpressionOutput> arrExpression = panelistProfilingDataManager.BindExpressionTable(expressionOutput);
                                        if (arrExpression != null)
                                        {
                                            if (arrExpression.Count > 0)
                                            {
                                                int[] arrRespId;
                                                // A single element needs no combining, so its
                                                // PanelistIds are converted straight to an int
                                                // array.
                                                if (arrExpression.Count == 1)
                                                {
                                                    arrRespId = panelistProfilingDataManager.GetIntRepondentList(arrExpression.FirstOrDefault().PanelistIds);
                                                    string Selectstr = String.Join(",", arrExpression.FirstOrDefault().PanelistIds);
                                                }
                                                else
                                                {
                                                    // With two or more elements, ValidateFinalExpression
                                                    // evaluates the converted combined expression over
                                                    // all of them to produce the final list of matching
                                                    // ids.
                                                    arrRespId = panelistProfilingDataManager.ValidateFinalExpression(combinedFinalExpression, arrExpression);
                                                }

                                                // The ids are copied into a List<int> so that
                                                // Contains can test membership. With ids {1203,
                                                // 1450} and panelist 1203, the current sample is
                                                // selected.
                                                List<int> list = new List<int>(arrRespId);
                                                if (list != null)
                                                {
                                                    if (list.Count > 0)
                                                    {
                                                        if (list.Contains(panelistID))
                                                        {
                                                            SampleId = SampleID;
                                                            // The break leaves the loop over samples, so later
                                                            // samples are never evaluated once one matches.
                                                            break;

                                                        }

                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
                throw;
            }
            // The string is formatted even when nothing matched, so callers always receive
            // "sample_panelist" and must treat a leading 0 as no match.
            sampleResult = string.Format("{0}_{1}", SampleId, panelistID);
            return sampleResult;
        }

        /// <summary>
        /// This function checks of the respondent cube countes contains the criteria sample is created for routing
        /// </summary>
        public List<QueryOutput> RoutingSelectionCriteriaExpressionElementGet(List<KeyValuePair<string, object>> list, int marketId)
        {
            // A routing variant of the SampleId read. It has the same three-path structure and
            // question-3 rule, but every lookup calls PanelistByCountCriteriaGet with marketId, so
            // matching is limited by market rather than by sample. Like the SampleId overload, it
            // has no Secondary handling. Operators are fetched by QuestionId alone, and outside
            // internal fields, non-equality choice questions always send AnswerChoiceId.
            AppendGetSetAfterProcName = true;
            OperatorManager operatorManager = new OperatorManager();
            PanelistProfilingDataManager panelistProfilingDataManager = new PanelistProfilingDataManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager questionCategoryManager = new QuestionCategoryManager();
            InternalFieldManager internalFieldManager = new InternalFieldManager();
            QueryOutput queryOutput;
            List<Operator> operatorList;
            string QuestionCategory = string.Empty;
            List<QuestionCategory> questionCategory;

            List<InternalFields> lstQuestions;
            List<QueryOutput> lstQryOutput = new List<QueryOutput>();
            try
            {
                // The incoming conditions are used only for this query. After this point, the
                // parameter is reused for each follow-up lookup.
                List<SelectionCriteriaOthersExpressionElements> lstSelectionCriteriaOthersExpressionElements = Get(list);
                if (lstSelectionCriteriaOthersExpressionElements != null)
                {
                    if (lstSelectionCriteriaOthersExpressionElements.Count > 0)
                    {
                        foreach (SelectionCriteriaOthersExpressionElements item in lstSelectionCriteriaOthersExpressionElements)
                        {
                            queryOutput = new QueryOutput();
                            queryOutput.QuestionId = item.QuestionId;
                            queryOutput.QuestionText = item.QuestionText;
                            queryOutput.OperatorText = item.OperatorText;
                            queryOutput.AnswerId = item.AnswerChoiceId;
                            queryOutput.AnswerText = item.AnswerText;
                            queryOutput.Questioncategory = item.Category.ToString();

                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("ID", item.Category));
                            // The category name is resolved once per element, and as in the other
                            // overloads, a null lookup reuses the previous element's name.
                            questionCategory = questionCategoryManager.QuestionCategoryGet(list);
                            if (questionCategory != null)
                            {
                                QuestionCategory obj = questionCategory.FirstOrDefault();
                                QuestionCategory = obj != null ? obj.CategoryName : string.Empty;
                            }

                            queryOutput.QuestioncategoryText = QuestionCategory;
                            if (QuestionCategory.Trim() == "Internal Fields")
                            {
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("ID", item.QuestionId));
                                // An internal field with no matching record is dropped from the
                                // routing results.
                                lstQuestions = internalFieldManager.InternalFieldsGet(list);
                                if (lstQuestions != null)
                                {
                                    InternalFields hybride = lstQuestions.FirstOrDefault();
                                    if (hybride != null)
                                    {
                                        list = new List<KeyValuePair<string, object>>();
                                        list.Add(new KeyValuePair<string, object>("QuestionTypeId", hybride.QuestionTypeId));
                                        operatorList = operatorManager.OperatorGet(list);

                                        if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                        {
                                            // Presence tests pass an empty answer, with the
                                            // category name and marketId as the last arguments.
                                            List<int> panelistIds = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                            if (panelistIds != null)
                                                queryOutput.PanelistIds = panelistIds;
                                            lstQryOutput.Add(queryOutput);
                                        }
                                        else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                        {
                                            if (operatorList != null)
                                            {
                                                int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                                switch (OperatorType)
                                                {
                                                    case (int)Enumerations.QuestionType.Text:
                                                        List<int> panelistIds = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                        if (panelistIds != null)
                                                            queryOutput.PanelistIds = panelistIds;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Numeric:
                                                        List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                        if (panelistIds1 != null)
                                                            queryOutput.PanelistIds = panelistIds1;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Date:
                                                        List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                        if (panelistIds2 != null)
                                                            queryOutput.PanelistIds = panelistIds2;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.DateTime:
                                                        List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                        if (panelistIds4 != null)
                                                            queryOutput.PanelistIds = panelistIds4;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    default:
                                                        if (OperatorType == (int)Enumerations.QuestionType.Radio
                                                            || OperatorType == (int)Enumerations.QuestionType.List
                                                            || OperatorType == (int)Enumerations.QuestionType.MultiSelectList)
                                                        {
                                                            // Question 3 sends the answer text here, and every
                                                            // other internal-field choice question sends its
                                                            // choice id.
                                                            List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCountCriteriaGet(
                                                                Convert.ToInt32(item.QuestionId),
                                                                Convert.ToInt32(item.QuestionId) == 3 ? item.AnswerText : item.AnswerChoiceId.ToString(),
                                                                item.OperatorText,
                                                                item.Category.ToString(),
                                                                QuestionCategory, marketId);
                                                            if (panelistIds3 != null)
                                                                queryOutput.PanelistIds = panelistIds3;
                                                            lstQryOutput.Add(queryOutput);
                                                        }
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (operatorList != null)
                                            {
                                                int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                                switch (OperatorType)
                                                {

                                                    case (int)Enumerations.QuestionType.Text:
                                                        List<int> panelistIds = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                        if (panelistIds != null)
                                                            queryOutput.PanelistIds = panelistIds;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Numeric:
                                                        List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                        if (panelistIds1 != null)
                                                            queryOutput.PanelistIds = panelistIds1;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Date:
                                                        List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                        if (panelistIds2 != null)
                                                            queryOutput.PanelistIds = panelistIds2;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.DateTime:
                                                        List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                        if (panelistIds4 != null)
                                                            queryOutput.PanelistIds = panelistIds4;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                    case (int)Enumerations.QuestionType.Radio:
                                                    case (int)Enumerations.QuestionType.List:
                                                    case (int)Enumerations.QuestionType.MultiSelectList:
                                                        // For non-equality operators, all three choice types
                                                        // share this one call. The question-3 rule is the
                                                        // only exception, and there is no Secondary test.
                                                        List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCountCriteriaGet(
                                                            Convert.ToInt32(item.QuestionId),
                                                            Convert.ToInt32(item.QuestionId) == 3 ? item.AnswerText : item.AnswerChoiceId.ToString(),
                                                            item.OperatorText,
                                                            item.Category.ToString(),
                                                            QuestionCategory, marketId);
                                                        if (panelistIds3 != null)
                                                            queryOutput.PanelistIds = panelistIds3;
                                                        lstQryOutput.Add(queryOutput);
                                                        break;

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (QuestionCategory.Trim() == "Hybrid")
                            {
                                // Hybrid elements are counted with an empty answer, whatever the
                                // operator.
                                List<int> panelistIds = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                if (panelistIds != null)
                                    queryOutput.PanelistIds = panelistIds;
                                lstQryOutput.Add(queryOutput);
                            }
                            else
                            {
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                // The generic path fetches operators by question id only, even for
                                // Secondary categories.
                                operatorList = operatorManager.OperatorGet(list);

                                if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                {
                                    List<int> panelistIds = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                    if (panelistIds != null)
                                        queryOutput.PanelistIds = panelistIds;
                                    lstQryOutput.Add(queryOutput);
                                }
                                else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                {
                                    if (operatorList != null)
                                    {
                                        int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                        switch (OperatorType)
                                        {
                                            case (int)Enumerations.QuestionType.Text:
                                                List<int> panelistIds = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                if (panelistIds != null)
                                                    queryOutput.PanelistIds = panelistIds;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Numeric:
                                                List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                if (panelistIds1 != null)
                                                    queryOutput.PanelistIds = panelistIds1;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Date:
                                                List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                if (panelistIds2 != null)
                                                    queryOutput.PanelistIds = panelistIds2;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.DateTime:
                                                List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                if (panelistIds4 != null)
                                                    queryOutput.PanelistIds = panelistIds4;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            default:
                                                if (OperatorType == (int)Enumerations.QuestionType.Radio
                                                    || OperatorType == (int)Enumerations.QuestionType.List
                                                    || OperatorType == (int)Enumerations.QuestionType.MultiSelectList)
                                                {
                                                    // Equality on generic choice questions sends the
                                                    // choice id, limited by market.
                                                    List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                    if (panelistIds3 != null)
                                                        queryOutput.PanelistIds = panelistIds3;
                                                    lstQryOutput.Add(queryOutput);
                                                }
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    if (operatorList != null)
                                    {
                                        int OperatorType = operatorList.Count > 0 ? operatorList.FirstOrDefault().QuestionTypeID : 0;

                                        switch (OperatorType)
                                        {
                                            case (int)Enumerations.QuestionType.Text:
                                                List<int> panelistIds = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                if (panelistIds != null)
                                                    queryOutput.PanelistIds = panelistIds;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Numeric:
                                                List<int> panelistIds1 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                if (panelistIds1 != null)
                                                    queryOutput.PanelistIds = panelistIds1;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Date:
                                                List<int> panelistIds2 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                if (panelistIds2 != null)
                                                    queryOutput.PanelistIds = panelistIds2;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.DateTime:
                                                List<int> panelistIds4 = panelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                if (panelistIds4 != null)
                                                    queryOutput.PanelistIds = panelistIds4;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                            case (int)Enumerations.QuestionType.Radio:
                                            case (int)Enumerations.QuestionType.List:
                                            case (int)Enumerations.QuestionType.MultiSelectList:
                                                // Non-equality generic choice questions also send
                                                // only the choice id. Unlike the campaign overload,
                                                // there is no "in list" exception.
                                                List<int> panelistIds3 = panelistProfilingDataManager.PanelistByCountCriteriaGet(
                                                    Convert.ToInt32(item.QuestionId),
                                                    item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), QuestionCategory, marketId);
                                                if (panelistIds3 != null)
                                                    queryOutput.PanelistIds = panelistIds3;
                                                lstQryOutput.Add(queryOutput);
                                                break;

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionLogger.Log(exc);
                // The exception is rethrown after logging, so routing callers see the failure
                // rather than an empty list.
                throw;
            }
            return lstQryOutput;
        }

        /// <summary>
        /// This function is used to create external sample
        /// </summary>
        public bool SelectionCriteriaExternalSampleSave(List<QueryOutput> outputList, int SampleId)
        {
            // Saves criteria for an external sample. Each QueryOutput becomes one row holding
            // SampleId, the encoded expression, answer id, question id, raw operator and
            // QuotaPercentage, and all rows are sent as one structured parameter to
            // dbo.InsertSelectionCriteriaExternalSample. It returns ExecuteQuery's result, false
            // for a null list, and false after logging any exception.
            bool Result = false;
            List<KeyValuePair<string, object>> conditions = new List<KeyValuePair<string, object>>();
            DataTable dt = new DataTable();
            OperatorManager operatorManager = new OperatorManager();

            // There is no auto-numbered ID or category column here. The six columns are filled by
            // position in Rows.Add, and their order has to match the procedure's table type.
            dt.Columns.Add("SampleID", typeof(int));
            // AnswerChoiceText receives the whole encoded expression, not just the answer, so a
            // Radio answer 45 on question 12 stores "Q12 = A$45" here.
            dt.Columns.Add("AnswerChoiceText", typeof(string));
            dt.Columns.Add("AnswerChoiceId", typeof(int));
            dt.Columns.Add("QuestionId", typeof(Int16));
            dt.Columns.Add("OperatorText", typeof(string));
            // QuotaPercentage is a decimal column, so a value that cannot convert to decimal makes
            // Rows.Add throw and the save returns false.
            dt.Columns.Add("QuotaPercentage", typeof(decimal));

            try
            {
                if (outputList != null)
                {
                    if (outputList.Count > 0)
                    {
                        foreach (QueryOutput item in outputList)
                        {
                            string OperatorText = string.Empty;
                            // The value after "A$" follows exactly the same operator and type
                            // rules as in SelectionCriteriaOthersExpressionElementSave, so a
                            // change to one method's rules needs the same change in the other.
                            if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                            {
                                OperatorText = string.Empty;
                            }
                            else if (item.OperatorText == "=" || item.OperatorText == "!=")
                            {
                                // An unmatched type code leaves the value empty, and the row is
                                // still written with an expression ending in "A$".
                                int OperatorType = item.QuestionTypeID.ToStringSafe().ToIntSafe();
                                switch (OperatorType)
                                {

                                    case (int)Enumerations.QuestionType.Text:
                                        OperatorText = item.AnswerText.ToString();
                                        break;

                                    case (int)Enumerations.QuestionType.Numeric:
                                        OperatorText = item.AnswerText.ToString();
                                        break;

                                    case (int)Enumerations.QuestionType.Date:
                                        OperatorText = item.AnswerText;
                                        break;

                                    case (int)Enumerations.QuestionType.DateTime:
                                        OperatorText = item.AnswerText;
                                        break;

                                    default:
                                        if (OperatorType == (int)Enumerations.QuestionType.Radio
                                            || OperatorType == (int)Enumerations.QuestionType.List
                                            || OperatorType == (int)Enumerations.QuestionType.MultiSelectList)
                                        {
                                            OperatorText = item.AnswerId.ToString();
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                // As in the other save method, non-equality operators reach this
                                // branch, and only the choice types differ from the equality
                                // rules.
                                int OperatorType = item.QuestionTypeID.ToStringSafe().ToIntSafe();
                                switch (OperatorType)
                                {

                                    case (int)Enumerations.QuestionType.Text:
                                        OperatorText = item.AnswerText.ToString();
                                        break;

                                    case (int)Enumerations.QuestionType.Numeric:
                                        OperatorText = item.AnswerText.ToString();
                                        break;

                                    case (int)Enumerations.QuestionType.Date:
                                        OperatorText = item.AnswerText;
                                        break;

                                    case (int)Enumerations.QuestionType.DateTime:
                                        OperatorText = item.AnswerText;
                                        break;

                                    case (int)Enumerations.QuestionType.Radio:
                                    case (int)Enumerations.QuestionType.List:
                                    case (int)Enumerations.QuestionType.MultiSelectList:
                                        // Text is stored only for Radio or List with "in list" or
                                        // "not in list" in a Secondary category. In every other
                                        // case the choice id is stored.
                                        if (OperatorType != (int)Enumerations.QuestionType.MultiSelectList
                                        && (item.OperatorText.ToLower() == "in list" || item.OperatorText.ToLower() == "not in list")
                                        && item.Questioncategory.ToStringSafe().ToIntSafe() == (int)Enumerations.QuestionCategory.Secondary)
                                        {

                                            OperatorText = item.AnswerText.ToStringSafe();
                                        }
                                        else
                                        {
                                            OperatorText = item.AnswerId.ToString();
                                        }
                                        break;
                                }
                            }

                            // The expression uses the raw operator from the item, not the local
                            // value, so the stored string shows the operator exactly as the caller
                            // supplied it.
                            string finalExpression = "Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + OperatorText;

                            // Every row carries the same SampleId. QuotaPercentage is copied from
                            // each element, so each condition of one sample keeps its own quota
                            // value.
                            dt.Rows.Add(
                                SampleId,
                                finalExpression.ToString(),
                                item.AnswerId,
                                item.QuestionId,
                                item.OperatorText, item.QuotaPercentage);

                        }
                    }

                    // One structured parameter sends every row in a single procedure call.
                    SqlParameter[] parameters = { new SqlParameter("@SelectionCriteriaExternalSample", dt) };
                    parameters[0].SqlDbType = SqlDbType.Structured;

                    SqlCommand cmd = new SqlCommand("dbo.InsertSelectionCriteriaExternalSample");
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(parameters);

                    SqlHelper sqlHelper = new SqlHelper();
                    // The bool from ExecuteQuery is returned as it is. Any exception thrown before
                    // this point leaves the result false.
                    Result = sqlHelper.ExecuteQuery(cmd);
                }

            }
            catch (Exception exc)
            {
                // As in the other save method, the error is logged and not rethrown, so the caller
                // learns of the failure only from the false result.
                ExceptionLogger.Log(exc);
            }
            return Result;
        }
    }
}
