/*
 * Saves the conditions of a selection criteria and turns stored conditions back into QueryOutput
 * objects. Each QueryOutput carries the panelist ids that match one question, operator and answer.
 * Saving builds an in-memory table with one row per condition, including a text expression such as
 * "Q12 = A$5", and passes it to a stored procedure as a table-valued parameter. The Get overloads
 * load elements through the base-class Get and look up operators, and in most overloads the
 * category name, to learn each question's type. That type decides which answer value goes to the
 * panelist lookup. GetSampleforPanelist chains these steps per live sample to find the first
 * sample whose criteria include a given panelist; the routing members pass a market id to a
 * count-based lookup, or ask one stored procedure directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PMSDAL;
using PMSBL.Entity;
using PMSLIB;
using PMSDAL.Entity;
namespace PMSBL.Manager
{
    /// <summary>
    /// Business manager for selection criteria expression elements. It builds on the parent-child
    /// entity base class, whose Get(list) loads the raw elements and whose
    /// AppendGetSetAfterProcName flag each Get method sets on the instance before loading. Each
    /// method creates the other managers it needs as locals. Apart from that flag, no state is kept
    /// between calls.
    /// </summary>
    public class SelectionCriteriaExpressionElementManager : BaseParentChildEntity<SelectionCriteriaExpressionElement>
    {
        /// <summary>
        /// Replaces or stores the conditions for criteria criteriaId by turning each QueryOutput
        /// into one table row and sending the whole table to one stored procedure call. It returns
        /// the helper's result, or false when outputList is null or any step throws. A null list
        /// never reaches the database. An empty list still calls the procedure, with a table that
        /// has no rows.
        /// </summary>
        public Boolean SelectionCriteriaExpressionElementSave(List<QueryOutput> outputList, int criteriaId)
        {
            // Stays false unless the stored procedure call completes, so a caller cannot tell a
            // logged exception apart from a null input.
            Boolean Results = false;
            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
            // The table's column names, types and order form the shape of the table-valued
            // parameter. A table-valued parameter is matched by column position, so adding,
            // removing or reordering columns here must match the server-side table type.
            DataTable SelectionCriteriaExpressionElementsTblSave = new DataTable();
            OperatorManager operatormanager = new OperatorManager();
            // ID is an auto-increment column starting at 1 with step 1. Each Rows.Add call passes
            // null for it, so the rows are numbered 1, 2, 3 in the order of outputList. This
            // numbering is the only ordering key the rows carry.
            DataColumn column = new DataColumn("ID");
            column.DataType = Type.GetType("System.Int32");
            column.AutoIncrement = true;
            column.AutoIncrementSeed = 1;
            column.AutoIncrementStep = 1;
            SelectionCriteriaExpressionElementsTblSave.Columns.Add(column);

            // The remaining columns must stay in the same order as the values in Rows.Add below:
            // criteria id, expression text, category, answer choice id, question id, operator
            // text.
            SelectionCriteriaExpressionElementsTblSave.Columns.Add("SelectionCriteriaId", typeof(int));
            SelectionCriteriaExpressionElementsTblSave.Columns.Add("SelectedCriteriaExpression", typeof(string));
            SelectionCriteriaExpressionElementsTblSave.Columns.Add("Category", typeof(short));
            SelectionCriteriaExpressionElementsTblSave.Columns.Add("AnswerChoiceId", typeof(int));
            SelectionCriteriaExpressionElementsTblSave.Columns.Add("QuestionId", typeof(short));
            SelectionCriteriaExpressionElementsTblSave.Columns.Add("OperatorText", typeof(string));

            try
            {
                // A null list skips the whole block, including the database call, and Results
                // stays false.
                if (outputList != null)
                {
                    // With an empty list the loop is skipped, but the code still falls through to
                    // the procedure call with an empty table.
                    if (outputList.Count > 0)
                    {
                        foreach (QueryOutput query in outputList)
                        {
                            // Value is the right-hand side of the stored expression. Which
                            // property feeds it depends on the operator first and on the question
                            // type second. A question type that matches no case leaves it empty.
                            string Value = string.Empty;
                            // Presence checks take no answer, so their expressions end in a bare
                            // "A$". For example, question 7 gives "Q7 Is filled A$". The
                            // comparison is exact and case-sensitive, so "is filled" would fall
                            // into the last branch instead.
                            if (query.OperatorText == "Is filled" || query.OperatorText == "Is not filled")
                            {
                                Value = "";
                            }
                            else if (query.OperatorText == "=" || query.OperatorText == "!=")
                            {
                                // For equality operators, text, time and numeric questions store
                                // the typed answer text. Choice-based questions store the numeric
                                // answer id, so "Q12 = A$5" means answer choice 5, not the literal
                                // text "5".
                                switch (query.QuestionTypeID.ToIntSafe())
                                {
                                    // Both text types share one case. AnswerText.ToString()
                                    // returns the same string, so the result matches the Time and
                                    // Numeric cases that read AnswerText directly.
                                    case (int)Enumerations.QuestionType.SmallText:
                                    case (int)Enumerations.QuestionType.LargeText:
                                        Value = query.AnswerText.ToString();
                                        break;
                                    case (int)Enumerations.QuestionType.Time:
                                        Value = query.AnswerText;
                                        break;
                                    case (int)Enumerations.QuestionType.Numeric:
                                        Value = query.AnswerText;
                                        break;
                                    // All four choice-style types fall through to one case that
                                    // stores AnswerId, the same id that Rows.Add also writes to
                                    // the AnswerChoiceId column.
                                    case (int)Enumerations.QuestionType.Radio:
                                    case (int)Enumerations.QuestionType.Dropdown:
                                    case (int)Enumerations.QuestionType.CheckBox:
                                    case (int)Enumerations.QuestionType.Datalist:
                                        Value = query.AnswerId.ToString();
                                        break;
                                }
                            }
                            else
                            {
                                // Every operator other than the presence and equality operators,
                                // including list operators, comes here. The mapping is the same as
                                // in the equality branch except for the zip-code list case below.
                                switch (query.QuestionTypeID.ToIntSafe())
                                {
                                    case (int)Enumerations.QuestionType.SmallText:
                                    case (int)Enumerations.QuestionType.LargeText:
                                        Value = query.AnswerText.ToString();
                                        break;
                                    case (int)Enumerations.QuestionType.Time:
                                        Value = query.AnswerText;
                                        break;
                                    case (int)Enumerations.QuestionType.Numeric:
                                        Value = query.AnswerText;
                                        break;
                                    case (int)Enumerations.QuestionType.Radio:
                                    case (int)Enumerations.QuestionType.Dropdown:
                                    case (int)Enumerations.QuestionType.CheckBox:
                                    case (int)Enumerations.QuestionType.Datalist:
                                        // Only a dropdown or datalist question in the zip-code
                                        // category, used with "in list" or "not in list" (compared
                                        // case-insensitively), stores the answer text. In that
                                        // case the answer text carries the list itself rather than
                                        // a single choice id. The other choice-style questions
                                        // still store AnswerId.
                                        if ((query.QuestionTypeID.ToIntSafe() == (int)Enumerations.QuestionType.Dropdown
                                            || query.QuestionTypeID.ToIntSafe() == (int)Enumerations.QuestionType.Datalist)
                                            && (query.OperatorText.ToLower() == "in list" || query.OperatorText.ToLower() == "not in list")
                                            && query.Questioncategory.ToIntSafe() == (int)Enumerations.QuestionCategory.ZipCode
                                            )
                                        {
                                            Value = query.AnswerText.ToStringSafe();
                                        }
                                        else
                                        {
                                            Value = query.AnswerId.ToString();
                                        }
                                        break;
                                }
                            }

                            // The expression joins the question id, operator and value as
                            // "Q{QuestionId} {OperatorText} A${Value}". For example, question 12,
                            // operator "!=" and a radio answer id 5 give "Q12 != A$5". A zip list
                            // with text "10001,10002" gives "Q12 in list A$10001,10002".
                            string SelectedCriteriaExpression = "Q" + query.QuestionId.ToString() + " " + query.OperatorText + " A$" + Value;
                            // Values are positional and must line up with the columns added above.
                            // The null in the first slot lets the table fill in the auto-increment
                            // ID. Category and QuestionId columns are typed short, so the values
                            // assigned to them must fit a 16-bit integer.
                            SelectionCriteriaExpressionElementsTblSave.Rows.Add(null, criteriaId, SelectedCriteriaExpression, query.Questioncategory, query.AnswerId, query.QuestionId, query.OperatorText);
                        }
                    }

                    // The whole DataTable goes as one parameter, so every row is written in a
                    // single procedure call rather than one call per condition.
                    SqlParameter[] parameters ={
                        new SqlParameter("@SelectionCriteriaExpressionElementsTblSave" , SelectionCriteriaExpressionElementsTblSave)};
                    // Structured marks the parameter as table-valued. Without it, ADO.NET would
                    // not send the DataTable as a table type.
                    parameters[0].SqlDbType = SqlDbType.Structured;
                    SqlCommand command = new SqlCommand("dbo.SelectionCriteriaExpressionElementsSave");
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddRange(parameters);
                    SqlHelper helper = new SqlHelper();
                    // ExecuteQuery's boolean becomes the method's result. Its meaning comes from
                    // SqlHelper.
                    Results = helper.ExecuteQuery(command);


                }
            }
            catch (Exception Ex)
            {
                // Exceptions are logged and swallowed here, unlike the Get methods, which rethrow.
                // A failure therefore surfaces to the caller only as a false return.
                ExceptionLogger.Log(Ex);
            }
            return Results;
        }

        /// <summary>
        /// Loads the stored elements selected by list and, for each, asks PanelistByCriteriaGet for
        /// the panelists matching that condition. It passes empty strings for the last argument and
        /// does not look up the category name. Elements are returned in load order. An element is
        /// left out when its operator lookup returns null or its question type matches none of the
        /// cases.
        /// </summary>
        public List<QueryOutput> SelectionCriteriaExpressionElementGet(List<KeyValuePair<string, object>> list)
        {

            // Set on this instance before the base-class Get runs, so it is in place for that
            // call. It also stays set for any later call on the same instance.
            this.AppendGetSetAfterProcName = true;
            List<QueryOutput> outputlist = new List<QueryOutput>();
            OperatorManager operatormanager = new OperatorManager();

            PanelistProfilingDataManager panelistProfilingManager = new PanelistProfilingDataManager();
            try
            {

                // The caller's filter list is used only here. Later assignments to list inside the
                // loop replace the local reference and leave the caller's list object unchanged.
                List<SelectionCriteriaExpressionElement> _sceelist = Get(list);
                if (_sceelist != null && _sceelist.Count > 0)
                {

                    foreach (SelectionCriteriaExpressionElement _element in _sceelist)
                    {
                        // The output starts as a copy of the stored element's fields. Category
                        // becomes its string form because Questioncategory is a string, and that
                        // form is also what the panelist lookups receive.
                        QueryOutput output = new QueryOutput();
                        output.QuestionId = _element.QuestionId;
                        output.QuestionText = _element.QuestionText;
                        output.OperatorText = _element.OperatorText;
                        output.AnswerId = _element.AnswerChoiceId;
                        output.AnswerText = _element.AnswerText;
                        output.Questioncategory = _element.Category.ToString();
                        List<Operator> oList;

                        // The category and the ZipCode enum value are both turned into strings and
                        // compared as text. A zip-code element adds QuestionCategoryId to the
                        // operator lookup, while every other element filters operators by
                        // QuestionId alone.
                        if (_element.Category.ToStringSafe() == Convert.ToInt32((Enumerations.QuestionCategory.ZipCode)).ToStringSafe())
                        {
                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("QuestionId", _element.QuestionId));
                            list.Add(new KeyValuePair<string, object>("QuestionCategoryId", _element.Category.ToIntSafe()));
                            oList = operatormanager.OperatorGet(list);
                        }
                        else
                        {
                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("QuestionId", _element.QuestionId));
                            oList = operatormanager.OperatorGet(list);
                        }

                        // Presence checks call the panelist lookup with an empty answer and ignore
                        // oList entirely, so these elements are added even when no operators exist
                        // for the question.
                        if (_element.OperatorText == "Is filled" || _element.OperatorText == "Is not filled")
                        {
                            List<Int32> PanelistIds = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), "", _element.OperatorText, _element.Category.ToString(), "");
                            // A null result leaves PanelistIds at the QueryOutput default rather
                            // than replacing it. The same null guard appears after every lookup in
                            // this file.
                            if (PanelistIds != null) output.PanelistIds = PanelistIds;
                            outputlist.Add(output);
                        }
                        else if (_element.OperatorText == "=" || _element.OperatorText == "!=")
                        {
                            // With no operator list, the question type cannot be learned, and the
                            // element is dropped from the output without any error.
                            if (oList != null)
                            {
                                // The question type comes from the first operator returned. An
                                // empty list gives 0, and the element is kept only if 0 equals one
                                // of the listed cases.
                                switch (oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0)
                                {
                                    case (int)Enumerations.QuestionType.SmallText:
                                    case (int)Enumerations.QuestionType.LargeText:
                                        List<Int32> PanelistIds
                                             = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), "");
                                        if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                        outputlist.Add(output);
                                        break;
                                    case (int)Enumerations.QuestionType.Time:
                                        List<Int32> PanelistIdsTime
                                             = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), "");
                                        if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                        outputlist.Add(output);
                                        break;
                                    case (int)Enumerations.QuestionType.Numeric:
                                        List<Int32> PanelistIdsNumeric
                                             = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), "");
                                        if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                        outputlist.Add(output);
                                        break;
                                    // Choice-style questions send the answer choice id as text.
                                    // For example, choice 5 becomes "5", matching what the save
                                    // path stored after "A$".
                                    case (int)Enumerations.QuestionType.Radio:
                                    case (int)Enumerations.QuestionType.Dropdown:
                                    case (int)Enumerations.QuestionType.CheckBox:
                                    case (int)Enumerations.QuestionType.Datalist:
                                        List<Int32> PanelistIdsRadio
                                            = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerChoiceId.ToString(), _element.OperatorText, _element.Category.ToString(), "");
                                        if (PanelistIdsRadio != null) output.PanelistIds = PanelistIdsRadio;
                                        outputlist.Add(output);
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // The same type mapping serves all remaining operators, including
                            // comparisons and list operators. Only the zip-code list case below
                            // sends different data.
                            if (oList != null)
                            {
                                switch (oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0)
                                {
                                    case (int)Enumerations.QuestionType.SmallText:
                                    case (int)Enumerations.QuestionType.LargeText:
                                        List<Int32> PanelistIds
                                            = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), "");
                                        if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                        outputlist.Add(output);
                                        break;
                                    case (int)Enumerations.QuestionType.Time:
                                        List<Int32> PanelistIdsTime
                                            = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), "");
                                        if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                        outputlist.Add(output);
                                        break;
                                    case (int)Enumerations.QuestionType.Numeric:
                                        List<Int32> PanelistIdsNumeric
                                              = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), "");
                                        if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                        outputlist.Add(output);
                                        break;
                                    case (int)Enumerations.QuestionType.Radio:
                                    case (int)Enumerations.QuestionType.Dropdown:
                                    case (int)Enumerations.QuestionType.CheckBox:
                                    case (int)Enumerations.QuestionType.Datalist:
                                        // This repeats the save path's zip-code test, with two
                                        // differences: the type comes from the first operator
                                        // rather than from the element, and Category is compared
                                        // as a number.
                                        if ((oList.FirstOrDefault().QuestionTypeID == (int)Enumerations.QuestionType.Dropdown
                                            || oList.FirstOrDefault().QuestionTypeID == (int)Enumerations.QuestionType.Datalist)
                                            && (_element.OperatorText.ToLower() == "in list" || _element.OperatorText.ToLower() == "not in list")
                                            && _element.Category == (int)Enumerations.QuestionCategory.ZipCode)
                                        {
                                            // For the zip-code list case, the raw answer text,
                                            // which holds the list of codes, goes to the panelist
                                            // lookup instead of a single answer choice id.
                                            List<Int32> PanelistIdsZipCode
                                                = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText.ToString(), _element.OperatorText, _element.Category.ToString(), "");
                                            if (PanelistIdsZipCode != null) output.PanelistIds = PanelistIdsZipCode;
                                            outputlist.Add(output);
                                        }
                                        else
                                        {
                                            // All other choice-style conditions send the answer
                                            // choice id, whatever the operator.
                                            List<Int32> PanelistIds_Checkbox
                                                = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerChoiceId.ToString(), _element.OperatorText, _element.Category.ToString(), "");
                                            if (PanelistIds_Checkbox != null) output.PanelistIds = PanelistIds_Checkbox;
                                            outputlist.Add(output);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            catch (Exception Ex)
            {
                // Unlike the save method, failures are logged and then rethrown, so callers
                // receive the original exception and no partial list.
                ExceptionLogger.Log(Ex);
                throw;
            }
            return outputlist;
        }



        /// <summary>
        /// Works like the first overload but scopes every panelist lookup to SampleId. It also
        /// resolves the element's category name, sends that name to the lookup, and records the
        /// resolved question type on each output. Internal Fields and Hybrid categories take their
        /// own paths, selected by that name.
        /// </summary>
        public List<QueryOutput> SelectionCriteriaExpressionElementGet(List<KeyValuePair<string, object>> list, int SampleId)
        {

            this.AppendGetSetAfterProcName = true;
            List<QueryOutput> outputlist = new List<QueryOutput>();
            OperatorManager operatormanager = new OperatorManager();

            PanelistProfilingDataManager panelistProfilingManager = new PanelistProfilingDataManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager _questioncategoryManager = new QuestionCategoryManager();
            InternalFieldManager _internalfieldsManager = new InternalFieldManager();
            // Declared outside the loop, so the name carries from one element to the next until a
            // category lookup replaces it.
            string _questioncategoryName = string.Empty;
            List<QuestionCategory> _resultList;
            List<InternalFields> _ifresultList;

            try
            {

                List<SelectionCriteriaExpressionElement> _sceelist = Get(list);
                if (_sceelist != null && _sceelist.Count > 0)
                {

                    foreach (SelectionCriteriaExpressionElement _element in _sceelist)
                    {
                        QueryOutput output = new QueryOutput();
                        output.QuestionId = _element.QuestionId;
                        output.QuestionText = _element.QuestionText;
                        output.OperatorText = _element.OperatorText;
                        output.AnswerId = _element.AnswerChoiceId;
                        output.AnswerText = _element.AnswerText;
                        output.Questioncategory = _element.Category.ToString();
                        List<Operator> oList;

                        // The category is looked up by its id so that its display name can be
                        // copied to the output and used to pick a path below.
                        list = new List<KeyValuePair<string, object>>();
                        list.Add(new KeyValuePair<string, object>("ID", _element.Category));
                        _resultList = _questioncategoryManager.QuestionCategoryGet(list);
                        // When the lookup returns null, the name from the previous element, or the
                        // initial empty string for the first element, stays in effect. An empty
                        // result list sets the name to an empty string.
                        if (_resultList != null)
                        {
                            QuestionCategory quecat = _resultList.FirstOrDefault();
                            _questioncategoryName = quecat != null ? quecat.CategoryName : string.Empty;
                        }
                        output.QuestioncategoryText = _questioncategoryName;
                        // The name is trimmed before comparing, but the comparison stays
                        // case-sensitive. A category named "internal fields" would take the
                        // general path.
                        if (_questioncategoryName.Trim() == "Internal Fields")
                        {
                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("ID", _element.QuestionId));
                            // Internal fields are looked up with the element's QuestionId as their
                            // ID. Their operators are then found by question type rather than by
                            // question id.
                            _ifresultList = _internalfieldsManager.InternalFieldsGet(list);
                            if (_ifresultList != null)
                            {
                                InternalFields infield = _ifresultList.FirstOrDefault();
                                // An element whose internal field is missing is dropped, because
                                // neither the presence branch nor the operator branches run.
                                if (infield != null)
                                {
                                    list = new List<KeyValuePair<string, object>>();
                                    list.Add(new KeyValuePair<string, object>("QuestionTypeId", infield.QuestionTypeId));
                                    oList = operatormanager.OperatorGet(list);
                                    ////Internal Fields as other field
                                    if (_element.OperatorText == "Is filled" || _element.OperatorText == "Is not filled")
                                    {
                                        // For internal fields, the lookup receives the category
                                        // name and SampleId, which the first overload does not
                                        // pass.
                                        List<Int32> PanelistIds = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), "", _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                        if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                        outputlist.Add(output);
                                    }
                                    else if (_element.OperatorText == "=" || _element.OperatorText == "!=")
                                    {
                                        if (oList != null)
                                        {
                                            // The resolved type is stored on the output before the
                                            // switch, so it is set even when no case matches and
                                            // the element is then not added.
                                            int QTypeid = oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0;
                                            output.QuestionTypeID = QTypeid;
                                            switch (QTypeid)
                                            {
                                                case (int)Enumerations.QuestionType.SmallText:
                                                case (int)Enumerations.QuestionType.LargeText:
                                                    List<Int32> PanelistIds
                                                         = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                                    if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Time:
                                                    List<Int32> PanelistIdsTime
                                                         = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                                    if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Numeric:
                                                    List<Int32> PanelistIdsNumeric
                                                         = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                                    if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Radio:
                                                case (int)Enumerations.QuestionType.Dropdown:
                                                case (int)Enumerations.QuestionType.CheckBox:
                                                case (int)Enumerations.QuestionType.Datalist:
                                                    // Inside Internal Fields, the field whose QuestionId
                                                    // is 3 sends its answer text, and every other
                                                    // choice-style field sends its answer choice id. The
                                                    // same test appears in all the internal-field choice
                                                    // branches here.
                                                    List<Int32> PanelistIdsRadio
                                                        = panelistProfilingManager.PanelistByCriteriaGet
                                                        (Convert.ToInt32(_element.QuestionId), (Convert.ToInt32(_element.QuestionId) == 3 ? _element.AnswerText : _element.AnswerChoiceId.ToString()), _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                                    if (PanelistIdsRadio != null) output.PanelistIds = PanelistIdsRadio;
                                                    outputlist.Add(output);
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (oList != null)
                                        {
                                            int QTypeid = oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0;
                                            output.QuestionTypeID = QTypeid;
                                            switch (QTypeid)
                                            {
                                                case (int)Enumerations.QuestionType.SmallText:
                                                case (int)Enumerations.QuestionType.LargeText:
                                                    List<Int32> PanelistIds
                                                        = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                                    if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Time:
                                                    List<Int32> PanelistIdsTime
                                                        = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                                    if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Numeric:
                                                    List<Int32> PanelistIdsNumeric
                                                          = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                                    if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Radio:
                                                case (int)Enumerations.QuestionType.Dropdown:
                                                case (int)Enumerations.QuestionType.CheckBox:
                                                case (int)Enumerations.QuestionType.Datalist:
                                                    // Internal fields have no zip-code special case in
                                                    // this overload. Every choice-style field, under any
                                                    // remaining operator, uses the same question-id-3
                                                    // test as the equality branch.
                                                    List<Int32> PanelistIds_Checkbox
                                    = panelistProfilingManager.PanelistByCriteriaGet
                                        (Convert.ToInt32(_element.QuestionId),
                                        (Convert.ToInt32(_element.QuestionId) == 3 ? _element.AnswerText : _element.AnswerChoiceId.ToString()),
                                        _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                                    if (PanelistIds_Checkbox != null) output.PanelistIds = PanelistIds_Checkbox;
                                                    outputlist.Add(output);
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (_questioncategoryName.Trim() == "Hybrid")
                        {
                            // Hybrid elements skip the operator lookup and question types
                            // completely. They always send an empty answer with the element's
                            // operator, so the lookup has to rely on the question id and category
                            // name alone.
                            List<Int32> PanelistIds = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), "", _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                            if (PanelistIds != null) output.PanelistIds = PanelistIds;
                            outputlist.Add(output);
                        }
                        else
                        {

                            // General questions filter operators by QuestionId only. Unlike the
                            // first and third overloads, zip-code categories add no
                            // QuestionCategoryId here.
                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("QuestionId", _element.QuestionId));
                            oList = operatormanager.OperatorGet(list);
                            if (_element.OperatorText == "Is filled" || _element.OperatorText == "Is not filled")
                            {
                                // Presence checks again send an empty answer, now with the
                                // category name and SampleId, and are added without regard to
                                // oList.
                                List<Int32> PanelistIds = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), "", _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                outputlist.Add(output);
                            }
                            else if (_element.OperatorText == "=" || _element.OperatorText == "!=")
                            {
                                if (oList != null)
                                {
                                    // As in the internal-field path, the first operator's type, or
                                    // 0 when none exist, picks the case and is saved on the
                                    // output.
                                    int QTypeid = oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0;
                                    output.QuestionTypeID = QTypeid;
                                    switch (QTypeid)
                                    {
                                        case (int)Enumerations.QuestionType.SmallText:
                                        case (int)Enumerations.QuestionType.LargeText:
                                            List<Int32> PanelistIds
                                                 = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                            if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Time:
                                            List<Int32> PanelistIdsTime
                                                 = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                            if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Numeric:
                                            List<Int32> PanelistIdsNumeric
                                                 = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                            if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Radio:
                                        case (int)Enumerations.QuestionType.Dropdown:
                                        case (int)Enumerations.QuestionType.CheckBox:
                                        case (int)Enumerations.QuestionType.Datalist:
                                            // Equality on a choice-style question always sends the
                                            // answer choice id. The question-id-3 test is used
                                            // only under Internal Fields.
                                            List<Int32> PanelistIdsRadio
                                                = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerChoiceId.ToString(), _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                            if (PanelistIdsRadio != null) output.PanelistIds = PanelistIdsRadio;
                                            outputlist.Add(output);
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                if (oList != null)
                                {
                                    int QTypeid = oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0;
                                    output.QuestionTypeID = QTypeid;
                                    switch (QTypeid)
                                    {
                                        case (int)Enumerations.QuestionType.SmallText:
                                        case (int)Enumerations.QuestionType.LargeText:
                                            List<Int32> PanelistIds
                                                = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                            if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Time:
                                            List<Int32> PanelistIdsTime
                                                = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                            if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Numeric:
                                            List<Int32> PanelistIdsNumeric
                                                  = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                            if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Radio:
                                        case (int)Enumerations.QuestionType.Dropdown:
                                        case (int)Enumerations.QuestionType.CheckBox:
                                        case (int)Enumerations.QuestionType.Datalist:
                                            // The zip-code list test is inlined as one conditional
                                            // expression: dropdown or datalist, an "in list" or
                                            // "not in list" operator, and category ZipCode send
                                            // AnswerText; anything else sends AnswerChoiceId.
                                            List<Int32> PanelistIds_Checkbox
                                                = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), ((QTypeid == (int)Enumerations.QuestionType.Dropdown || QTypeid == (int)Enumerations.QuestionType.Datalist) && (_element.OperatorText.ToLower() == "in list" || _element.OperatorText.ToLower() == "not in list") && _element.Category == (int)Enumerations.QuestionCategory.ZipCode ? _element.AnswerText : _element.AnswerChoiceId.ToString()), _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId);
                                            if (PanelistIds_Checkbox != null) output.PanelistIds = PanelistIds_Checkbox;
                                            outputlist.Add(output);
                                            break;
                                    }
                                }
                            }
                        }// End
                    }
                }
            }

            catch (Exception Ex)
            {
                // Log and rethrow, as in the other Get overloads.
                ExceptionLogger.Log(Ex);
                throw;
            }
            return outputlist;
        }

        /// <summary>
        /// The same flow as the SampleId overload, with campaignIDAdhoc passed as one more argument
        /// to every panelist lookup. Two further differences: general zip-code elements add
        /// QuestionCategoryId to the operator lookup, and internal fields get the zip-code list
        /// case.
        /// </summary>
        public List<QueryOutput> SelectionCriteriaExpressionElementGet(List<KeyValuePair<string, object>> list, int SampleId, int campaignIDAdhoc)
        {

            this.AppendGetSetAfterProcName = true;
            List<QueryOutput> outputlist = new List<QueryOutput>();
            OperatorManager operatormanager = new OperatorManager();

            PanelistProfilingDataManager panelistProfilingManager = new PanelistProfilingDataManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager _questioncategoryManager = new QuestionCategoryManager();
            InternalFieldManager _internalfieldsManager = new InternalFieldManager();
            string _questioncategoryName = string.Empty;
            List<QuestionCategory> _resultList;
            List<InternalFields> _ifresultList;

            try
            {

                List<SelectionCriteriaExpressionElement> _sceelist = Get(list);
                if (_sceelist != null && _sceelist.Count > 0)
                {

                    foreach (SelectionCriteriaExpressionElement _element in _sceelist)
                    {
                        QueryOutput output = new QueryOutput();
                        output.QuestionId = _element.QuestionId;
                        output.QuestionText = _element.QuestionText;
                        output.OperatorText = _element.OperatorText;
                        output.AnswerId = _element.AnswerChoiceId;
                        output.AnswerText = _element.AnswerText;
                        output.Questioncategory = _element.Category.ToString();
                        List<Operator> oList;

                        list = new List<KeyValuePair<string, object>>();
                        list.Add(new KeyValuePair<string, object>("ID", _element.Category));
                        _resultList = _questioncategoryManager.QuestionCategoryGet(list);
                        if (_resultList != null)
                        {
                            QuestionCategory quecat = _resultList.FirstOrDefault();
                            _questioncategoryName = quecat != null ? quecat.CategoryName : string.Empty;
                        }
                        output.QuestioncategoryText = _questioncategoryName;
                        if (_questioncategoryName.Trim() == "Internal Fields")
                        {
                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("ID", _element.QuestionId));
                            _ifresultList = _internalfieldsManager.InternalFieldsGet(list);
                            if (_ifresultList != null)
                            {
                                InternalFields infield = _ifresultList.FirstOrDefault();
                                if (infield != null)
                                {
                                    list = new List<KeyValuePair<string, object>>();
                                    list.Add(new KeyValuePair<string, object>("QuestionTypeId", infield.QuestionTypeId));
                                    oList = operatormanager.OperatorGet(list);
                                    ////Internal Fields as other field
                                    if (_element.OperatorText == "Is filled" || _element.OperatorText == "Is not filled")
                                    {
                                        // Every lookup in this overload passes both SampleId and
                                        // campaignIDAdhoc, so the campaign value narrows the
                                        // lookup in every branch.
                                        List<Int32> PanelistIds = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), "", _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                        if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                        outputlist.Add(output);
                                    }
                                    else if (_element.OperatorText == "=" || _element.OperatorText == "!=")
                                    {
                                        if (oList != null)
                                        {
                                            // The type is stored on the output before the switch,
                                            // as in the SampleId overload.
                                            int QTypeid = oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0;
                                            output.QuestionTypeID = QTypeid;
                                            switch (QTypeid)
                                            {
                                                case (int)Enumerations.QuestionType.SmallText:
                                                case (int)Enumerations.QuestionType.LargeText:
                                                    List<Int32> PanelistIds
                                                         = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                                    if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Time:
                                                    List<Int32> PanelistIdsTime
                                                         = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                                    if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Numeric:
                                                    List<Int32> PanelistIdsNumeric
                                                         = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                                    if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Radio:
                                                case (int)Enumerations.QuestionType.Dropdown:
                                                case (int)Enumerations.QuestionType.CheckBox:
                                                case (int)Enumerations.QuestionType.Datalist:
                                                    List<Int32> PanelistIdsRadio
                                                        = panelistProfilingManager.PanelistByCriteriaGet
                                                        (Convert.ToInt32(_element.QuestionId), (Convert.ToInt32(_element.QuestionId) == 3 ? _element.AnswerText : _element.AnswerChoiceId.ToString()), _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                                    if (PanelistIdsRadio != null) output.PanelistIds = PanelistIdsRadio;
                                                    outputlist.Add(output);
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (oList != null)
                                        {
                                            int QTypeid = oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0;
                                            output.QuestionTypeID = QTypeid;
                                            switch (QTypeid)
                                            {
                                                case (int)Enumerations.QuestionType.SmallText:
                                                case (int)Enumerations.QuestionType.LargeText:
                                                    List<Int32> PanelistIds
                                                        = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                                    if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Time:
                                                    List<Int32> PanelistIdsTime
                                                        = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                                    if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Numeric:
                                                    List<Int32> PanelistIdsNumeric
                                                          = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                                    if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Radio:
                                                case (int)Enumerations.QuestionType.Dropdown:
                                                case (int)Enumerations.QuestionType.CheckBox:
                                                case (int)Enumerations.QuestionType.Datalist:
                                                    // Unlike the SampleId overload, internal fields
                                                    // check the zip-code list case too. It applies only
                                                    // when the category id also equals ZipCode, so an
                                                    // element that also passed the "Internal Fields"
                                                    // name test must have that category id.
                                                    if ((QTypeid == (int)Enumerations.QuestionType.Dropdown
                                                        || QTypeid == (int)Enumerations.QuestionType.Datalist)
                                                        && (_element.OperatorText.ToLower() == "in list" || _element.OperatorText.ToLower() == "not in list")
                                                        && _element.Category == (int)Enumerations.QuestionCategory.ZipCode)
                                                    {
                                                        List<Int32> PanelistIdsZipCode
                                                            = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                                        if (PanelistIdsZipCode != null) output.PanelistIds = PanelistIdsZipCode;
                                                        outputlist.Add(output);
                                                    }
                                                    else
                                                    {
                                                        // Other choice-style internal fields fall back to
                                                        // the question-id-3 test: answer text for question
                                                        // 3, answer choice id otherwise.
                                                        List<Int32> PanelistIds_Checkbox
                                        = panelistProfilingManager.PanelistByCriteriaGet
                                            (Convert.ToInt32(_element.QuestionId),
                                            (Convert.ToInt32(_element.QuestionId) == 3 ? _element.AnswerText : _element.AnswerChoiceId.ToString()),
                                            _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                                        if (PanelistIds_Checkbox != null) output.PanelistIds = PanelistIds_Checkbox;
                                                        outputlist.Add(output);
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (_questioncategoryName.Trim() == "Hybrid")
                        {
                            // Hybrid elements are handled as in the SampleId overload, with
                            // campaignIDAdhoc added.
                            List<Int32> PanelistIds = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), "", _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                            if (PanelistIds != null) output.PanelistIds = PanelistIds;
                            outputlist.Add(output);
                        }
                        else
                        {
                            // The string comparison from the first overload is repeated here.
                            // Zip-code categories narrow the operator lookup by category id, and
                            // other categories filter by question id alone.
                            if (_element.Category.ToStringSafe() == Convert.ToInt32((Enumerations.QuestionCategory.ZipCode)).ToStringSafe())
                            {
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("QuestionId", _element.QuestionId));
                                list.Add(new KeyValuePair<string, object>("QuestionCategoryId", _element.Category.ToIntSafe()));
                                oList = operatormanager.OperatorGet(list);
                            }
                            else
                            {
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("QuestionId", _element.QuestionId));
                                oList = operatormanager.OperatorGet(list);
                            }
                            if (_element.OperatorText == "Is filled" || _element.OperatorText == "Is not filled")
                            {
                                List<Int32> PanelistIds = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), "", _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                outputlist.Add(output);
                            }
                            else if (_element.OperatorText == "=" || _element.OperatorText == "!=")
                            {
                                if (oList != null)
                                {
                                    // A missing operator list drops the element, and an empty one
                                    // gives type 0.
                                    int QTypeid = oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0;
                                    output.QuestionTypeID = QTypeid;
                                    switch (QTypeid)
                                    {
                                        case (int)Enumerations.QuestionType.SmallText:
                                        case (int)Enumerations.QuestionType.LargeText:
                                            List<Int32> PanelistIds
                                                 = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                            if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Time:
                                            List<Int32> PanelistIdsTime
                                                 = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                            if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Numeric:
                                            List<Int32> PanelistIdsNumeric
                                                 = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                            if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Radio:
                                        case (int)Enumerations.QuestionType.Dropdown:
                                        case (int)Enumerations.QuestionType.CheckBox:
                                        case (int)Enumerations.QuestionType.Datalist:
                                            // Equality on choice-style questions sends the answer
                                            // choice id without any zip-code or question-3
                                            // exception.
                                            List<Int32> PanelistIdsRadio
                                                = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerChoiceId.ToString(), _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                            if (PanelistIdsRadio != null) output.PanelistIds = PanelistIdsRadio;
                                            outputlist.Add(output);
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                if (oList != null)
                                {
                                    int QTypeid = oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0;
                                    output.QuestionTypeID = QTypeid;
                                    switch (QTypeid)
                                    {
                                        case (int)Enumerations.QuestionType.SmallText:
                                        case (int)Enumerations.QuestionType.LargeText:
                                            List<Int32> PanelistIds
                                                = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                            if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Time:
                                            List<Int32> PanelistIdsTime
                                                = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                            if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Numeric:
                                            List<Int32> PanelistIdsNumeric
                                                  = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                            if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Radio:
                                        case (int)Enumerations.QuestionType.Dropdown:
                                        case (int)Enumerations.QuestionType.CheckBox:
                                        case (int)Enumerations.QuestionType.Datalist:
                                            // The zip-code list case sends the raw answer text,
                                            // and the else branch sends the answer choice id.
                                            if ((QTypeid == (int)Enumerations.QuestionType.Dropdown
                                            || QTypeid == (int)Enumerations.QuestionType.Datalist)
                                            && (_element.OperatorText.ToLower() == "in list" || _element.OperatorText.ToLower() == "not in list")
                                            && _element.Category == (int)Enumerations.QuestionCategory.ZipCode)
                                            {
                                                List<Int32> PanelistIdsZipCode
                                                    = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                                if (PanelistIdsZipCode != null) output.PanelistIds = PanelistIdsZipCode;
                                                outputlist.Add(output);
                                            }
                                            else
                                            {
                                                List<Int32> PanelistIds_Checkbox
                                                    = panelistProfilingManager.PanelistByCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerChoiceId.ToString(), _element.OperatorText, _element.Category.ToString(), _questioncategoryName, SampleId, campaignIDAdhoc);
                                                if (PanelistIds_Checkbox != null) output.PanelistIds = PanelistIds_Checkbox;
                                                outputlist.Add(output);
                                            }
                                            break;
                                    }
                                }
                            }

                        }// End
                    }
                }
            }

            catch (Exception Ex)
            {
                // Log and rethrow, as in the other Get overloads.
                ExceptionLogger.Log(Ex);
                throw;
            }
            return outputlist;
        }

        /// <summary>
        /// To get sampleid of live projects' samples which has criteria and respondents are on panel
        /// </summary>
        /// <param name="UniqueID"></param>
        /// <returns></returns>
        public string GetSampleforPanelist(string UniqueID)
        {
            // SampleIdMatched remains 0 unless a sample's evaluated criteria contain the panelist.
            // For samples listed as 40, 42, 45, where only 42 and 45 would match, the result is
            // built from 42, because the loop stops at the first match.
            int SampleId = 0;
            int SampleIdMatched = 0;
            int _projectId = 0;
            int _panelistId = 0;
            string _sampleIDforRouteUrl = string.Empty;
            ProjectSampleManager _projectManager = new ProjectSampleManager();
            SelectionCriteriaManager _sampleCriteriaManager = new SelectionCriteriaManager();
            PanelistProfilingDataManager panelistProfilingManager = new PanelistProfilingDataManager();
            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
            ////Get Live projects and relative samples
            try
            {
                ////Get the live Projects and sample count
                DataSet resultSet = _projectManager.GetliveProjectsandSamples(UniqueID);
                // The first table holds the live project and sample rows. The second table's first
                // cell is read below as the panelist id that each sample's result list is checked
                // against. The method assumes the second table has at least one row.
                DataTable dt = resultSet.Tables[0];
                ////Get the panelist count
                _panelistId = resultSet.Tables[1].Rows[0][0].ToIntSafe();
                // Samples are tried in the order the data set returns them. That order decides
                // which sample wins when several match.
                foreach (DataRow dr in dt.Rows)
                {
                    _projectId = dr["ProjectID"].ToIntSafe();
                    SampleId = dr["SampleID"].ToIntSafe();

                    //// Get the selection criteria for each sample
                    list = new List<KeyValuePair<string, object>>();
                    // Criteria are loaded per sample. Only the first criteria returned is used,
                    // even if several exist.
                    list.Add(new KeyValuePair<string, object>("SampleId", SampleId));
                    List<SelectionCriteria> resultCriteriaList = _sampleCriteriaManager.Get(list);
                    if (resultCriteriaList != null)
                    {
                        if (resultCriteriaList.Count > 0)
                        {
                            SelectionCriteria resultCriteria = resultCriteriaList.FirstOrDefault();
                            if (resultCriteria != null)
                            {
                                // The combined final expression is turned into the form the
                                // evaluation below takes. It is computed before the elements are
                                // loaded but used only when there are two or more bindings.
                                string _finalExpression = panelistProfilingManager.GenerateFinalExpression(resultCriteria.CombinedFinalExpression);
                                // A separate manager instance loads the elements, so the flag is
                                // set on that instance rather than on this one. The SampleId
                                // overload is used, which scopes each panelist lookup to this
                                // sample.
                                SelectionCriteriaExpressionElementManager _selcriteriaManager = new SelectionCriteriaExpressionElementManager();
                                _selcriteriaManager.AppendGetSetAfterProcName = true;
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("SampleId", SampleId));
                                List<QueryOutput> _queryOutput = _selcriteriaManager.SelectionCriteriaExpressionElementGet(list, SampleId);
                                if (_queryOutput != null)
                                {
                                    if (_queryOutput.Count > 0)
                                    {
                                        // The per-condition outputs are bound into expression
                                        // entries that each carry their own panelist ids. An empty
                                        // or null binding skips the sample.
                                        List<ExpressionOutput> _expressionBinding = panelistProfilingManager.BindExpressionTable(_queryOutput);
                                        if (_expressionBinding != null)
                                        {
                                            if (_expressionBinding.Count > 0)
                                            {
                                                int[] validationResult;
                                                List<int> intvalidationResult;
                                                // With one binding, there is nothing to combine, so
                                                // that binding's panelist ids are used directly and
                                                // the final expression is not evaluated.
                                                if (_expressionBinding.Count == 1)
                                                {
                                                    validationResult = panelistProfilingManager.GetIntRepondentList(_expressionBinding.FirstOrDefault().PanelistIds);
                                                    string str = string.Join(",", _expressionBinding.FirstOrDefault().PanelistIds);
                                                }
                                                else
                                                {
                                                    // With two or more bindings, the final expression
                                                    // combines the per-condition panelist sets, and the
                                                    // panelists it yields are returned as an int array.
                                                    validationResult = panelistProfilingManager.ValidateFinalExpression(_finalExpression, _expressionBinding);

                                                }
                                                // The array is copied into a list only to use
                                                // Contains. A null array would make the List
                                                // constructor throw ArgumentNullException, which the
                                                // catch logs and rethrows.
                                                intvalidationResult = new List<int>(validationResult);
                                                if (intvalidationResult != null)
                                                {
                                                    if (intvalidationResult.Count > 0)
                                                    {
                                                        // A sample matches only when the panelist id from
                                                        // the second table is in the combined result. For
                                                        // example, a result of [1001, 1002] matches panelist
                                                        // 1002.
                                                        if (intvalidationResult.Contains(_panelistId))
                                                        {
                                                            SampleIdMatched = SampleId;
                                                            // Stops at the first matching sample, so later
                                                            // samples are never evaluated.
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
                }// end- first foreach
            }
            catch (Exception Ex)
            {
                // Any failure, including a missing table or row in the data set, is logged and
                // rethrown rather than turned into a "0_" result.
                ExceptionLogger.Log(Ex);
                throw;
            }
            // The matched sample, 0 when none matched. For example, sample 42 and panelist 1001
            // give "42_1001".
            _sampleIDforRouteUrl = String.Format("{0}_{1}", SampleIdMatched, _panelistId);

            // The string is returned even when nothing matched, so callers must check the sample
            // part for 0.
            return _sampleIDforRouteUrl;
        }

        /// <summary>
        /// Get Criteria for Routing
        /// </summary>
        /// <param name="list">SelectCriteriaId</param>
        /// <param name="marketId">MarketId</param>
        /// <returns>Criteria</returns>
        public List<QueryOutput> RoutingSelectionCriteriaExpressionElementGet(List<KeyValuePair<string, object>> list, int marketId)
        {

            // Mirrors the SampleId overload but calls PanelistByCountCriteriaGet with marketId
            // instead of a sample. It does not record QuestionTypeID on the outputs. Internal
            // Fields, Hybrid and general questions keep the same paths and the same answer-value
            // rules.
            this.AppendGetSetAfterProcName = true;
            List<QueryOutput> outputlist = new List<QueryOutput>();
            OperatorManager operatormanager = new OperatorManager();

            PanelistProfilingDataManager panelistProfilingManager = new PanelistProfilingDataManager();
            HybrideQuestionManager hybrideQuestionManager = new HybrideQuestionManager();
            QuestionCategoryManager _questioncategoryManager = new QuestionCategoryManager();
            InternalFieldManager _internalfieldsManager = new InternalFieldManager();
            string _questioncategoryName = string.Empty;
            // Declared as null up front. Each is reassigned per element before use, and
            // _questioncategoryName carries over between elements as in the other overloads.
            List<QuestionCategory> _resultList = null;
            List<InternalFields> _ifresultList = null;

            try
            {

                List<SelectionCriteriaExpressionElement> _sceelist = Get(list);
                if (_sceelist != null && _sceelist.Count > 0)
                {

                    foreach (SelectionCriteriaExpressionElement _element in _sceelist)
                    {
                        QueryOutput output = new QueryOutput();
                        output.QuestionId = _element.QuestionId;
                        output.QuestionText = _element.QuestionText;
                        output.OperatorText = _element.OperatorText;
                        output.AnswerId = _element.AnswerChoiceId;
                        output.AnswerText = _element.AnswerText;
                        output.Questioncategory = _element.Category.ToString();
                        List<Operator> oList;

                        list = new List<KeyValuePair<string, object>>();
                        list.Add(new KeyValuePair<string, object>("ID", _element.Category));
                        // As in the other overloads, the category name comes from the first
                        // returned category and picks the Internal Fields, Hybrid or general path.
                        _resultList = _questioncategoryManager.QuestionCategoryGet(list);
                        if (_resultList != null)
                        {
                            QuestionCategory quecat = _resultList.FirstOrDefault();
                            _questioncategoryName = quecat != null ? quecat.CategoryName : string.Empty;
                        }
                        output.QuestioncategoryText = _questioncategoryName;
                        if (_questioncategoryName.Trim() == "Internal Fields")
                        {
                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("ID", _element.QuestionId));
                            _ifresultList = _internalfieldsManager.InternalFieldsGet(list);
                            if (_ifresultList != null)
                            {
                                InternalFields infield = _ifresultList.FirstOrDefault();
                                if (infield != null)
                                {
                                    list = new List<KeyValuePair<string, object>>();
                                    list.Add(new KeyValuePair<string, object>("QuestionTypeId", infield.QuestionTypeId));
                                    // Internal-field operators are looked up by the field's
                                    // question type, so fields of the same type share one operator
                                    // list.
                                    oList = operatormanager.OperatorGet(list);
                                    ////Internal Fields as other field
                                    if (_element.OperatorText == "Is filled" || _element.OperatorText == "Is not filled")
                                    {
                                        // Presence checks on internal fields send an empty answer
                                        // together with the category name and marketId.
                                        List<Int32> PanelistIds = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), "", _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                        if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                        outputlist.Add(output);
                                    }
                                    else if (_element.OperatorText == "=" || _element.OperatorText == "!=")
                                    {
                                        if (oList != null)
                                        {
                                            // The first operator's type picks the case, as
                                            // elsewhere, but the value is used only for the switch
                                            // and never written to the output.
                                            switch (oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0)
                                            {
                                                case (int)Enumerations.QuestionType.SmallText:
                                                case (int)Enumerations.QuestionType.LargeText:
                                                    List<Int32> PanelistIds
                                                         = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                                    if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Time:
                                                    List<Int32> PanelistIdsTime
                                                         = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                                    if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Numeric:
                                                    List<Int32> PanelistIdsNumeric
                                                         = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                                    if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Radio:
                                                case (int)Enumerations.QuestionType.Dropdown:
                                                case (int)Enumerations.QuestionType.CheckBox:
                                                case (int)Enumerations.QuestionType.Datalist:
                                                    // The question-id-3 rule from the sample-based
                                                    // overloads applies: question 3 sends answer text,
                                                    // other internal fields send the answer choice id.
                                                    List<Int32> PanelistIdsRadio
                                                        = panelistProfilingManager.PanelistByCountCriteriaGet
                                                        (Convert.ToInt32(_element.QuestionId), (Convert.ToInt32(_element.QuestionId) == 3 ? _element.AnswerText : _element.AnswerChoiceId.ToString()), _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                                    if (PanelistIdsRadio != null) output.PanelistIds = PanelistIdsRadio;
                                                    outputlist.Add(output);
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (oList != null)
                                        {
                                            switch (oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0)
                                            {
                                                case (int)Enumerations.QuestionType.SmallText:
                                                case (int)Enumerations.QuestionType.LargeText:
                                                    List<Int32> PanelistIds
                                                        = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                                    if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Time:
                                                    List<Int32> PanelistIdsTime
                                                        = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                                    if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Numeric:
                                                    List<Int32> PanelistIdsNumeric
                                                          = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                                    if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                                    outputlist.Add(output);
                                                    break;
                                                case (int)Enumerations.QuestionType.Radio:
                                                case (int)Enumerations.QuestionType.Dropdown:
                                                case (int)Enumerations.QuestionType.CheckBox:
                                                case (int)Enumerations.QuestionType.Datalist:
                                                    // For the remaining operators, internal fields use
                                                    // the same question-id-3 rule with no zip-code case,
                                                    // as in the SampleId overload.
                                                    List<Int32> PanelistIds_Checkbox
                                    = panelistProfilingManager.PanelistByCountCriteriaGet
                                        (Convert.ToInt32(_element.QuestionId),
                                        (Convert.ToInt32(_element.QuestionId) == 3 ? _element.AnswerText : _element.AnswerChoiceId.ToString()),
                                        _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                                    if (PanelistIds_Checkbox != null) output.PanelistIds = PanelistIds_Checkbox;
                                                    outputlist.Add(output);
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (_questioncategoryName.Trim() == "Hybrid")
                        {
                            // Hybrid elements send an empty answer with the element's operator and
                            // marketId, and they need no operator lookup.
                            List<Int32> PanelistIds = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), "", _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                            if (PanelistIds != null) output.PanelistIds = PanelistIds;
                            outputlist.Add(output);
                        }
                        else
                        {
                            // General questions filter operators by QuestionId only, with no
                            // QuestionCategoryId for zip codes, matching the SampleId overload.
                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("QuestionId", _element.QuestionId));
                            oList = operatormanager.OperatorGet(list);
                            if (_element.OperatorText == "Is filled" || _element.OperatorText == "Is not filled")
                            {
                                List<Int32> PanelistIds = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), "", _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                outputlist.Add(output);
                            }
                            else if (_element.OperatorText == "=" || _element.OperatorText == "!=")
                            {
                                if (oList != null)
                                {
                                    switch (oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0)
                                    {
                                        case (int)Enumerations.QuestionType.SmallText:
                                        case (int)Enumerations.QuestionType.LargeText:
                                            List<Int32> PanelistIds
                                                 = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                            if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Time:
                                            List<Int32> PanelistIdsTime
                                                 = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                            if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Numeric:
                                            List<Int32> PanelistIdsNumeric
                                                 = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                            if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Radio:
                                        case (int)Enumerations.QuestionType.Dropdown:
                                        case (int)Enumerations.QuestionType.CheckBox:
                                        case (int)Enumerations.QuestionType.Datalist:
                                            // Equality on choice-style questions sends the answer
                                            // choice id.
                                            List<Int32> PanelistIdsRadio
                                                = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerChoiceId.ToString(), _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                            if (PanelistIdsRadio != null) output.PanelistIds = PanelistIdsRadio;
                                            outputlist.Add(output);
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                if (oList != null)
                                {
                                    switch (oList.Count > 0 ? oList.FirstOrDefault().QuestionTypeID : 0)
                                    {
                                        case (int)Enumerations.QuestionType.SmallText:
                                        case (int)Enumerations.QuestionType.LargeText:
                                            List<Int32> PanelistIds
                                                = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                            if (PanelistIds != null) output.PanelistIds = PanelistIds;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Time:
                                            List<Int32> PanelistIdsTime
                                                = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                            if (PanelistIdsTime != null) output.PanelistIds = PanelistIdsTime;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Numeric:
                                            List<Int32> PanelistIdsNumeric
                                                  = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), _element.AnswerText, _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                            if (PanelistIdsNumeric != null) output.PanelistIds = PanelistIdsNumeric;
                                            outputlist.Add(output);
                                            break;
                                        case (int)Enumerations.QuestionType.Radio:
                                        case (int)Enumerations.QuestionType.Dropdown:
                                        case (int)Enumerations.QuestionType.CheckBox:
                                        case (int)Enumerations.QuestionType.Datalist:
                                            // Same inlined zip-code test as the SampleId overload,
                                            // except that the type is read from
                                            // oList.FirstOrDefault() instead of a stored local. A
                                            // zip-code dropdown or datalist under a list operator
                                            // sends the answer text, and all others send the
                                            // answer choice id.
                                            List<Int32> PanelistIds_Checkbox
                                                = panelistProfilingManager.PanelistByCountCriteriaGet(Convert.ToInt32(_element.QuestionId), ((oList.FirstOrDefault().QuestionTypeID == (int)Enumerations.QuestionType.Dropdown || oList.FirstOrDefault().QuestionTypeID == (int)Enumerations.QuestionType.Datalist) && (_element.OperatorText.ToLower() == "in list" || _element.OperatorText.ToLower() == "not in list") && _element.Category == (int)Enumerations.QuestionCategory.ZipCode ? _element.AnswerText : _element.AnswerChoiceId.ToString()), _element.OperatorText, _element.Category.ToString(), _questioncategoryName, marketId);
                                            if (PanelistIds_Checkbox != null) output.PanelistIds = PanelistIds_Checkbox;
                                            outputlist.Add(output);
                                            break;
                                    }
                                }
                            }
                        }// End
                    }
                }
            }

            catch (Exception Ex)
            {
                // Log and rethrow, so callers never get a partly built list.
                ExceptionLogger.Log(Ex);
                throw;
            }
            return outputlist;
        }

        /// <summary>
        /// Get panelist uniqueid for live projects' samples which has criteria and respondents are on panel
        /// </summary>
        /// <param name="UniqueID">unique Id</param>
        /// <returns>a string that contains SampleId and respondent Id </returns>
        public string GetRoutingSampleIdforPanelist(string UniqueID)
        {
            // Starts empty and keeps that value only if the scalar call itself returns one. An
            // exception is rethrown instead of returning the empty default.
            string _SampleIdforRouteUrl = "";
            try
            {
                // The unique id is the procedure's only input. All sample and criteria matching
                // happens on the server, unlike GetSampleforPanelist, which evaluates criteria
                // here.
                SqlParameter[] Parameters = {
                                                            new SqlParameter("@UniqueID",UniqueID)
                                                        };

                // The procedure name carries no schema prefix, unlike the save procedure, so it
                // resolves through the connection's default schema.
                SqlCommand command = new SqlCommand("GetRoutingSampleIdforPanelist");
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddRange(Parameters);
                SqlHelper helper = new SqlHelper();
                // The helper's ExecuteScalar result is used as the whole return value. Its format
                // is whatever the procedure's first column holds.
                _SampleIdforRouteUrl = helper.ExecuteScalar(command);
            }

            catch (Exception Ex)
            {
                // Log and rethrow, in line with the other lookup methods.
                ExceptionLogger.Log(Ex);
                throw;
            }
            // Returns the scalar string unchanged, with no parsing of the sample or respondent
            // parts.
            return _SampleIdforRouteUrl;
        }
    }
}
