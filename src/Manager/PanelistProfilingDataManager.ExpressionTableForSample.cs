/*
 * Turns a flat list of query rows into per-question filter expressions, each with its own set of
 * panelist ids. Rows are walked in order, and consecutive rows that share a question id and
 * category form one group. Each group yields readable text joined with " OR ", id text of the form
 * "Q<id> <operator> A$<value>", and a merged panelist list. The value after "A$" comes from the
 * row's answer text or answer id, chosen by the question type of the first operator that
 * OperatorManager returns; for internal fields, InternalFieldManager is looked up first. When a
 * group's first operator is "not in list" or "doesn’t contains all of", PanelistByCriteriaGet
 * replaces the merged list; any exception is logged through ExceptionLogger and rethrown.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSDAL;
using PMSLIB;

#endregion

namespace PMSBL.Manager
{
    public partial class PanelistProfilingDataManager : BaseParentChildEntity<PanelistProfilingData>
    {
        /// <summary>
        /// Cache PanelistList for AdhocEmail function
        /// </summary>
        public List<ExpressionOutput> BindExpressionTable(List<QueryOutput> outputList, int SampleID, int CampaignIDAdhoc, int emailCommuniqueId)
        {
            DataTable dt = new DataTable();
            // Result list, filled in input order with one ExpressionOutput per group of
            // consecutive rows. It stays empty when outputList is null or has no rows.
            List<ExpressionOutput> expressionOutputs = new List<ExpressionOutput>();
            ExpressionEvaluator eval = new ExpressionEvaluator();
            // Used only to fetch operator rows. Just the first row's QuestionTypeID is read, and
            // it decides which answer field becomes the condition value after "A$".
            OperatorManager operatorManager = new OperatorManager();
            List<Operator> lstOperator;
            HybrideQuestionManager hybridqustmgr = new HybrideQuestionManager();
            // Resolves an internal field from the row's QuestionId, so that the field's
            // QuestionTypeId can drive the operator lookup for Internal Fields rows.
            InternalFieldManager Internalmgr = new InternalFieldManager();
            // A separately created manager; PanelistByCriteriaGet is called on it, not on the
            // current instance, when a negated operator group is flushed.
            PanelistProfilingDataManager panelistProfilingdatamgr = new PanelistProfilingDataManager();
            string operatortext = string.Empty;

            // The whole build is wrapped so that any failure, including one from the data lookups
            // inside the loop, is logged once before it reaches the caller.
            try
            {
                // A null list skips all work and falls to the else branch at the end, which hands
                // back an empty list rather than null.
                if (outputList != null)
                {
                    // With no rows the loop never runs and the empty list created above is
                    // returned, so callers can rely on a non-null result whenever no exception
                    // escapes.
                    if (outputList.Count > 0)
                    {
                        // Get initial question Id and its category
                        string QusID = outputList.FirstOrDefault().QuestionId.ToString();
                        // QusID and CatID hold the key of the group being built. A row joins the
                        // group when its trimmed question id string and trimmed category equal
                        // these; otherwise the open group is flushed and the row starts a new one.
                        // Seeding them from the first row makes that row open the first group.
                        string CatID = outputList.FirstOrDefault().Questioncategory;
                        string AnswerText = string.Empty;
                        if (outputList.FirstOrDefault().AnswerText != null)
                        {
                            AnswerText = outputList.FirstOrDefault().AnswerText.ToStringSafe();
                        }
                        // Create string set which will be used to evaluate the expression
                        string ExpressionText = string.Empty;
                        // Create string set which will be used to evaluate the expression id
                        string ExpressionIdText = string.Empty;

                        // Set default operator
                        string operatorText = outputList.FirstOrDefault().OperatorText;

                        // Set default Category Text
                        string CategoryText = outputList.FirstOrDefault().QuestioncategoryText;

                        // Keeps count of expressions
                        int expressionCount = 1;

                        // Panelist ids for the open group only; a new list is assigned each time
                        // the group changes. Rows whose operator is not "contains all of" are
                        // appended without removing duplicates, so rows with {1,2} and {2,3} give
                        // {1,2,2,3} and a PanelistCount of 4.
                        List<int> panelistIds = new List<int>();

                        // Records that a "contains all of" row has already seeded panelistIds in
                        // this group. An empty list alone cannot tell "nothing added yet" from
                        // "the intersection became empty". With rows {1,2}, {3} and {4}, the list
                        // goes {1,2}, then {}, and then stays {} instead of being reseeded with
                        // {4}.
                        bool isFirstElement = false;
                        // Traverse through the outputList
                        foreach (QueryOutput query in outputList)
                        {
                            //Check the number of user based on the Filter Id Started
                            if (query.QuestionId.ToString().Trim() == QusID && query.Questioncategory.Trim() == CatID)
                            {
                                #region "Same as List of Queries in Min Query"

                                // Frame Question Condition
                                if (ExpressionText == "")
                                    ExpressionText = query.QuestionText.ToString() + " " + query.OperatorText + " " +
                                                     query.AnswerText;
                                else
                                    ExpressionText += " OR " + query.QuestionText.ToString() + " " + query.OperatorText +
                                                      " " + query.AnswerText;

                                // Frame Answer Condition
                                string ConditionValue = string.Empty;
                                #region Condition to check the question category based on that check for question text with qid as well for internal fields & Hybrid questions
                                // Internal Fields rows are recognised by their category text or by
                                // question text that contains the phrase. Their operators are
                                // fetched through the internal field's QuestionTypeId rather than
                                // the question id. If the field is not found, the row still adds
                                // to ExpressionText but adds nothing to ExpressionIdText.
                                if (query.QuestioncategoryText.Trim() == "Internal Fields" || query.QuestionText.Trim().Contains("Internal Fields"))
                                {
                                    List<KeyValuePair<string, object>> parameterList = new List<KeyValuePair<string, object>>();
                                    parameterList.Add(new KeyValuePair<string, object>("ID", query.QuestionId));
                                    // The field is requested with the row's QuestionId under the
                                    // "ID" key. A null or empty result skips both the condition
                                    // value and the id text for this row.
                                    List<InternalFields> internallst = Internalmgr.InternalFieldsGet(parameterList);

                                    if (internallst != null)
                                    {
                                        // Only the first matching internal field is used; any
                                        // further matches are ignored.
                                        InternalFields ifeilds = internallst.FirstOrDefault();
                                        if (ifeilds != null)
                                        {
                                            List<KeyValuePair<string, object>> InternalparameterList = new List<KeyValuePair<string, object>>();
                                            // Operators are requested by the field's question
                                            // type, not by question id. The type read back from
                                            // them then picks the answer field.
                                            InternalparameterList.Add(new KeyValuePair<string, object>("QuestionTypeId", ifeilds.QuestionTypeId));
                                            lstOperator = operatorManager.OperatorGet(InternalparameterList);

                                            // If condition is
                                            if (query.OperatorText == "Is filled" || query.OperatorText == "Is not filled")
                                            {
                                                // Fill checks test only whether an answer exists, so
                                                // no value follows "A$"; question 12 gives "Q12 Is
                                                // filled A$". These operator strings are matched
                                                // exactly and are case-sensitive.
                                                ConditionValue = "";
                                            }
                                            // else If condition '=", "!="
                                            else if (query.OperatorText == "=" || query.OperatorText == "!=")
                                            {
                                                // A null operator list leaves ConditionValue empty.
                                                // An empty list gives question type 0, which is
                                                // skipped the same way, so the id text ends in a
                                                // bare "A$".
                                                if (lstOperator != null)
                                                {
                                                    // Only the first operator's QuestionTypeID is read;
                                                    // the rest of the list has no effect here.
                                                    int questiontypeid = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                                    if (questiontypeid != 0)
                                                    {
                                                        // For equality, multiple choice, date part and
                                                        // slider questions compare on the shown answer text,
                                                        // while dropdown and non-quantified questions
                                                        // compare on the answer id. Any other type leaves
                                                        // the value empty.
                                                        if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceMultipleResponse)
                                                        {
                                                            // Multiple choice answers stay as text, so a row
                                                            // answering "Yes" gives "A$Yes".
                                                            ConditionValue = query.AnswerText.ToString();
                                                        }
                                                        else if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DatePart)
                                                        {
                                                            ConditionValue = query.AnswerText;
                                                        }
                                                        else
                                                            if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.Slider)
                                                            {
                                                                ConditionValue = query.AnswerText;
                                                            }
                                                            else
                                                                if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownMultipleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.NonQuantified)
                                                                {
                                                                    // A dropdown row with AnswerId 42 gives "A$42",
                                                                    // whatever its answer text is; this branch makes no
                                                                    // Geography exception.
                                                                    ConditionValue = query.AnswerId.ToString();
                                                                }
                                                    }

                                                }
                                            }
                                            // else
                                            else
                                            {
                                                // Covers every other operator, such as "in list",
                                                // "not in list" and the contains forms. It repeats
                                                // the equality mapping but adds a Geography list
                                                // case ahead of the generic dropdown case.
                                                if (lstOperator != null)
                                                {
                                                    // Same first-operator rule as above; an empty
                                                    // operator list yields 0 and no condition value.
                                                    int questiontypeid = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                                    if (questiontypeid != 0)
                                                    {
                                                        if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceMultipleResponse)
                                                        {
                                                            ConditionValue = query.AnswerText.ToString();
                                                        }
                                                        else if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DatePart)
                                                        {
                                                            ConditionValue = query.AnswerText;
                                                        }
                                                        else
                                                            if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.Slider)
                                                            {
                                                                ConditionValue = query.AnswerText;
                                                            }
                                                            else
                                                                if ((questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownMultipleResponse) && (query.OperatorText.ToLower() == "in list" || query.OperatorText.ToLower() == "not in list") && query.Questioncategory.ToIntSafe() == (int)PMSLIB.Enumerations.QuestionCategory.Geography)
                                                                {
                                                                    // Geography dropdowns with a list operator use the
                                                                    // answer text instead of the id. This test must stay
                                                                    // ahead of the generic dropdown test below, which
                                                                    // would otherwise take the id. The operator is
                                                                    // lowercased here, unlike the exact checks above.
                                                                    ConditionValue = query.AnswerText.ToStringSafe();
                                                                }
                                                                else
                                                                    if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownMultipleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.NonQuantified)
                                                                    {
                                                                        // Reached for dropdowns outside Geography or with
                                                                        // operators other than the two list forms, and for
                                                                        // non-quantified questions, all of which compare on
                                                                        // the answer id.
                                                                        ConditionValue = query.AnswerId.ToString();
                                                                    }
                                                    }

                                                }
                                            }

                                            // Form Condition
                                            if (ExpressionIdText == "")
                                                ExpressionIdText = "Q" + query.QuestionId + " " + query.OperatorText +
                                                                   " " + "A$" + ConditionValue;
                                            else
                                                ExpressionIdText += " OR Q" + query.QuestionId + " " + query.OperatorText +
                                                                    " " + "A$" + ConditionValue;

                                        }
                                    }
                                }
                                else if (query.QuestioncategoryText.Trim() == "Hybrid" || query.QuestionText.Trim().Contains("Hybrid"))
                                {
                                    // Hybrid rows get no operator lookup and always add an empty
                                    // value, for example "Q8 = A$". Their answer text still
                                    // appears in ExpressionText.
                                    ConditionValue = "";

                                    // Form Condition
                                    if (ExpressionIdText == "")
                                        ExpressionIdText = "Q" + query.QuestionId + " " + query.OperatorText +
                                                           " " + "A$" + ConditionValue;
                                    else
                                        ExpressionIdText += " OR Q" + query.QuestionId + " " + query.OperatorText + " " +
                                                            "A$" + ConditionValue;

                                }
                                else
                                {


                                    // Regular questions: the category string is compared with the
                                    // Geography enum's numeric value written as text. Only
                                    // Geography rows also pass QuestionCategoryId to the operator
                                    // lookup.
                                    if (query.Questioncategory.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.Geography).ToStringSafe())
                                    {
                                        List<KeyValuePair<string, object>> parameterList = new List<KeyValuePair<string, object>>();
                                        parameterList.Add(new KeyValuePair<string, object>("QuestionId", query.QuestionId));
                                        // The category id is converted with ToIntSafe, matching
                                        // the integer form of the enum compared above.
                                        parameterList.Add(new KeyValuePair<string, object>("QuestionCategoryId", query.Questioncategory.ToIntSafe()));
                                        lstOperator = operatorManager.OperatorGet(parameterList);
                                    }
                                    else
                                    {
                                        // Every non-Geography category looks up operators by
                                        // question id alone.
                                        List<KeyValuePair<string, object>> parameterList = new List<KeyValuePair<string, object>>();
                                        parameterList.Add(new KeyValuePair<string, object>("QuestionId", query.QuestionId));
                                        lstOperator = operatorManager.OperatorGet(parameterList);
                                    }
                                    // If condition is
                                    if (query.OperatorText == "Is filled" || query.OperatorText == "Is not filled")
                                    {
                                        // As for internal fields, fill checks carry no value after
                                        // "A$".
                                        ConditionValue = "";
                                    }
                                    // else If condition '=", "!="
                                    else if (query.OperatorText == "=" || query.OperatorText == "!=")
                                    {
                                        // Same equality mapping as for internal fields, but the
                                        // type comes from the question's own operators.
                                        if (lstOperator != null)
                                        {
                                            // An empty operator list gives type 0, and the row
                                            // then contributes "A$" with no value.
                                            int questiontypeid = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                            if (questiontypeid != 0)
                                            {
                                                if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceMultipleResponse)
                                                {
                                                    ConditionValue = query.AnswerText.ToString();
                                                }
                                                else if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DatePart)
                                                {
                                                    ConditionValue = query.AnswerText;
                                                }
                                                else
                                                    if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.Slider)
                                                    {
                                                        ConditionValue = query.AnswerText;
                                                    }
                                                    else
                                                        if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownMultipleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.NonQuantified)
                                                        {
                                                            ConditionValue = query.AnswerId.ToString();
                                                        }
                                            }

                                        }
                                    }
                                    // else
                                    else
                                    {
                                        // Non-equality operators; the Geography list case is again
                                        // tested before the generic dropdown case.
                                        if (lstOperator != null)
                                        {
                                            int questiontypeid = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                            if (questiontypeid != 0)
                                            {
                                                if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceMultipleResponse)
                                                {
                                                    ConditionValue = query.AnswerText.ToString();
                                                }
                                                else if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DatePart)
                                                {
                                                    ConditionValue = query.AnswerText;
                                                }
                                                else
                                                    if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.Slider)
                                                    {
                                                        ConditionValue = query.AnswerText;
                                                    }
                                                    else
                                                        if ((questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownMultipleResponse) && (query.OperatorText.ToLower() == "in list" || query.OperatorText.ToLower() == "not in list") && query.Questioncategory.ToIntSafe() == (int)PMSLIB.Enumerations.QuestionCategory.Geography)
                                                        {
                                                            // With a "not in list" operator on a Geography
                                                            // dropdown, the id text carries the answer text
                                                            // rather than the numeric id.
                                                            ConditionValue = query.AnswerText.ToStringSafe();
                                                        }
                                                        else
                                                            if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownMultipleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.NonQuantified)
                                                            {
                                                                ConditionValue = query.AnswerId.ToString();
                                                            }
                                            }
                                        }
                                    }
                                    // Form Condition
                                    if (ExpressionIdText == "")
                                        ExpressionIdText = "Q" + query.QuestionId + " " + query.OperatorText +
                                                           " " + "A$" + ConditionValue;
                                    else
                                        ExpressionIdText += " OR Q" + query.QuestionId + " " + query.OperatorText +
                                                            " " + "A$" + ConditionValue;
                                }
                                #endregion

                                // Cache Panelist Id's
                                if (query.PanelistIds != null)
                                {
                                    // Merging is decided per row by that row's own operator. The
                                    // replacement at flush time uses the group's first operator
                                    // instead, so a group that mixes operators can both append and
                                    // intersect. The test ignores case through ToLower.
                                    if (query.OperatorText.ToLower().Equals("contains all of"))
                                    {
                                        // Perform below only if no panelists have been added 
                                        if (panelistIds.Count == 0 && !isFirstElement)
                                        {
                                            // The first "contains all of" row in the group copies
                                            // its ids in as the starting set.
                                            foreach (int id in query.PanelistIds)
                                            {
                                                panelistIds.Add(id);
                                            }
                                            // Set even when the row brought no ids. A later
                                            // "contains all of" row then intersects with the empty
                                            // list instead of reseeding it.
                                            isFirstElement = true;
                                        }
                                        else
                                        {
                                            // Keeps only the ids present in both lists, and
                                            // Intersect also drops duplicates: {1,1,2} with
                                            // {1,2,3} gives {1,2}. Ids appended earlier by other
                                            // operators are narrowed too, because the list is
                                            // non-empty.
                                            panelistIds = panelistIds.Intersect(query.PanelistIds).ToList();
                                        }
                                    }
                                    else
                                    {
                                        // Every other operator appends the row's ids in order,
                                        // keeping repeats.
                                        foreach (int id in query.PanelistIds)
                                        {
                                            panelistIds.Add(id);
                                        }
                                    }
                                }

                                // This sets the category text from the current entry.
                                CategoryText = query.QuestioncategoryText.Trim();
                                #endregion
                            }
                            else
                            {
                                #region "Same as List of Queries in Min Query"
                                //If the Expression Text is not empty
                                if (ExpressionText != string.Empty)
                                {

                                    // Flushes the previous group. Its first operator decides
                                    // whether the merged per-row ids are replaced by a fresh
                                    // criteria query. The text to compare uses a typographic
                                    // apostrophe, so "doesn't" typed with a plain apostrophe does
                                    // not match.
                                    if (operatorText.ToLower().Equals("not in list") || operatorText.ToLower().Equals("doesn’t contains all of"))
                                    {
                                        // Actual panelist list can't get Here only become effected list
                                        // Therefore we will get the manually
                                        //     [Ma, {1, 3, 9, 10, 11}] + [Tab, {9, 11}]
                                        // ->                              {1, 3, 10)

                                        // Query the string

                                        var ResultExpected = from model in outputList where (model.QuestionId == Convert.ToInt32(QusID) && model.Questioncategory == CatID) select model;

                                        // Collects every row in the whole outputList with the
                                        // group's question id and category, not only the
                                        // consecutive ones, so matching rows elsewhere also feed
                                        // the criteria. QusID is parsed back to int for the
                                        // comparison.
                                        List<QueryOutput> listqueryOutput = new List<QueryOutput>(ResultExpected);
                                        // Comma-joined answer list handed to PanelistByCriteriaGet
                                        // together with the group key, operator, category text and
                                        // the sample, campaign and communique ids. The query's
                                        // result replaces panelistIds outright.
                                        string queryvalung = string.Empty;
                                        foreach (QueryOutput queryop in listqueryOutput)
                                        {
                                            // The Internal Fields test here ignores case, unlike
                                            // the exact check used when building the id text.
                                            if (queryop.QuestioncategoryText.Trim().ToLower() == "Internal Fields".ToLower())
                                            {
                                                // For the internal field with id 3 the answer texts
                                                // are joined, for example "A,B". Other internal
                                                // fields join answer ids, for example "10,11".
                                                if (QusID == (3).ToStringSafe())
                                                {
                                                    if (queryvalung == "")
                                                        queryvalung = queryop.AnswerText;
                                                    else
                                                        queryvalung = queryvalung + "," + queryop.AnswerText;
                                                }
                                                else
                                                {
                                                    // No quotes are added for internal field ids, so two
                                                    // rows with ids 10 and 11 give "10,11".
                                                    if (queryvalung == "")
                                                        queryvalung = queryop.AnswerId.ToStringSafe();
                                                    else
                                                        queryvalung = queryvalung + "," + queryop.AnswerId.ToStringSafe();
                                                }
                                            }
                                            else
                                            {
                                                // Non-internal rows wrap each answer id in single
                                                // quotes, so ids 10 and 11 give "'10','11'".
                                                if (queryvalung == "")
                                                    queryvalung = "'" + queryop.AnswerId + "'";
                                                else
                                                    queryvalung = queryvalung + ",'" + queryop.AnswerId + "'";
                                            }

                                        }

                                        //call new function
                                        panelistIds = panelistProfilingdatamgr.PanelistByCriteriaGet(Convert.ToInt32(QusID), queryvalung, operatorText, CatID, CategoryText, SampleID, CampaignIDAdhoc, emailCommuniqueId);
                                    }

                                    // Only groups with text are emitted. For two dropdown rows of
                                    // question 5 with operator "=" and answer ids 10 and 11,
                                    // ExpressionIdText is "Q5 = A$10 OR Q5 = A$11". ExpressionText
                                    // joins each row's question text, operator and answer text the
                                    // same way.
                                    ExpressionOutput output = new ExpressionOutput();
                                    output.ElementId = expressionCount;
                                    output.ExpressionText = ExpressionText;
                                    // The list reference itself is stored. The reset below assigns
                                    // a new list rather than clearing this one, so the emitted
                                    // output keeps its ids.
                                    output.PanelistIds = panelistIds;
                                    output.QuestionId = QusID;
                                    // Counted from the final list, so appended duplicates are
                                    // included; after a criteria replacement it reflects the query
                                    // result instead.
                                    output.PanelistCount = panelistIds.Count;
                                    output.ExpressionIdText = ExpressionIdText;
                                    // QuestionId and Questioncategory record the group key, which
                                    // is the trimmed form once the key has been reset from a later
                                    // row.
                                    output.Questioncategory = CatID;
                                    expressionOutputs.Add(output);
                                }
                                // Reset the expression text
                                ExpressionText = "";
                                // Both texts are cleared so that the current row starts the new
                                // group from scratch. The new-group code below therefore always
                                // takes its first-entry branches.
                                ExpressionIdText = "";
                                // Increment the element
                                expressionCount++;

                                // Just clear the Panelist Id's
                                panelistIds = new List<int>();
                                // The new group has not yet seen a "contains all of" row, so the
                                // next such row seeds rather than intersects.
                                isFirstElement = false;

                                // Avoid overriding the operatorText with the next question's operator
                                // Custom Group Question Items
                                operatorText = query.OperatorText.Trim();
                                // The new group's operator, category text and key come from the
                                // row that broke the previous group, so operatorText stays that
                                // group's first operator. CategoryText, by contrast, is refreshed
                                // by every later row in the group.
                                CategoryText = query.QuestioncategoryText.Trim();
                                // Stored trimmed, so the equality test in the loop matches the
                                // trimmed row values of later rows.
                                QusID = query.QuestionId.ToString().Trim();
                                // CatID is also what the negated-operator query filters outputList
                                // by at flush time.
                                CatID = query.Questioncategory.Trim();

                                // Frame Question Condition
                                if (ExpressionText == "")
                                    ExpressionText = query.QuestionText.ToString() + " " + query.OperatorText + " " +
                                                     query.AnswerText;
                                else
                                    ExpressionText += " OR " + query.QuestionText.ToString() + " " + query.OperatorText +
                                                      " " + query.AnswerText;

                                // Frame Answer Condition
                                string ConditionValue = string.Empty;

                                #region Condition to check the question category based on that check for question text with qid as well for internal fields & Hybrid questions
                                // The row that opened the new group is classified exactly as in
                                // the matching branch above. It is the group's first entry, so its
                                // id text is written rather than appended.
                                if (query.QuestioncategoryText.Trim() == "Internal Fields" || query.QuestionText.Trim().Contains("Internal Fields"))
                                {

                                    List<KeyValuePair<string, object>> parameterList = new List<KeyValuePair<string, object>>();
                                    parameterList.Add(new KeyValuePair<string, object>("ID", query.QuestionId));
                                    // Same internal field lookup by QuestionId; a miss leaves this
                                    // group's ExpressionIdText empty until a later row adds to it.
                                    List<InternalFields> internallst = Internalmgr.InternalFieldsGet(parameterList);
                                    if (internallst != null)
                                    {
                                        InternalFields ifeilds = internallst.FirstOrDefault();
                                        if (ifeilds != null)
                                        {
                                            List<KeyValuePair<string, object>> InternalparameterList = new List<KeyValuePair<string, object>>();
                                            InternalparameterList.Add(new KeyValuePair<string, object>("QuestionTypeId", ifeilds.QuestionTypeId));
                                            // The operator lookup is filtered by the internal
                                            // field's question type, as in the matching branch.
                                            lstOperator = operatorManager.OperatorGet(InternalparameterList);

                                            // If condition is
                                            if (query.OperatorText == "Is filled" || query.OperatorText == "Is not filled")
                                            {
                                                // Fill operators again carry no answer value.
                                                ConditionValue = "";
                                            }
                                            // else If condition '=", "!="
                                            else if (query.OperatorText == "=" || query.OperatorText == "!=")
                                            {
                                                if (lstOperator != null)
                                                {
                                                    // Only the first operator's type is consulted; an
                                                    // empty result means no condition value.
                                                    int questiontypeid = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                                    if (questiontypeid != 0)
                                                    {
                                                        if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceMultipleResponse)
                                                        {
                                                            ConditionValue = query.AnswerText.ToString();
                                                        }
                                                        else if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DatePart)
                                                        {
                                                            ConditionValue = query.AnswerText;
                                                        }
                                                        else
                                                            if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.Slider)
                                                            {
                                                                ConditionValue = query.AnswerText;
                                                            }
                                                            else
                                                                if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownMultipleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.NonQuantified)
                                                                {
                                                                    // Dropdown and non-quantified questions under an
                                                                    // equality operator use the answer id.
                                                                    ConditionValue = query.AnswerId.ToString();
                                                                }
                                                    }

                                                }
                                            }
                                            // else
                                            else
                                            {
                                                // Non-equality operators, with the Geography list
                                                // exception checked first.
                                                if (lstOperator != null)
                                                {
                                                    int questiontypeid = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                                    if (questiontypeid != 0)
                                                    {
                                                        if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceMultipleResponse)
                                                        {
                                                            ConditionValue = query.AnswerText.ToString();
                                                        }
                                                        else if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DatePart)
                                                        {
                                                            ConditionValue = query.AnswerText;
                                                        }
                                                        else
                                                            if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.Slider)
                                                            {
                                                                ConditionValue = query.AnswerText;
                                                            }
                                                            else
                                                                if ((questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownMultipleResponse) && (query.OperatorText.ToLower() == "in list" || query.OperatorText.ToLower() == "not in list") && query.Questioncategory.ToIntSafe() == (int)PMSLIB.Enumerations.QuestionCategory.Geography)
                                                                {
                                                                    // Geography dropdown under a list operator keeps the
                                                                    // answer text.
                                                                    ConditionValue = query.AnswerText.ToStringSafe();
                                                                }
                                                                else
                                                                    if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownMultipleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.NonQuantified)
                                                                    {
                                                                        ConditionValue = query.AnswerId.ToString();
                                                                    }
                                                    }

                                                }
                                            }


                                            // Form Condition
                                            if (ExpressionIdText == "")
                                                ExpressionIdText = "Q" + query.QuestionId + " " + query.OperatorText +
                                                                   " " + "A$" + ConditionValue;
                                            else
                                                ExpressionIdText += " OR Q" + query.QuestionId + " " + query.OperatorText +
                                                                    " " + "A$" + ConditionValue;

                                        }
                                    }
                                }
                                else if (query.QuestioncategoryText.Trim() == "Hybrid" || query.QuestionText.Trim().Contains("Hybrid"))
                                {
                                    // A Hybrid row opening a group adds a bare "A$" condition.
                                    ConditionValue = "";

                                    // Form Condition
                                    if (ExpressionIdText == "")
                                        ExpressionIdText = "Q" + query.QuestionId + " " + query.OperatorText +
                                                           " " + "A$" + ConditionValue;
                                    else
                                        ExpressionIdText += " OR Q" + query.QuestionId + " " + query.OperatorText + " " +
                                                            "A$" + ConditionValue;

                                }
                                else
                                {


                                    // Geography is detected by comparing the category string with
                                    // the enum's number, which adds QuestionCategoryId to the
                                    // operator query.
                                    if (query.Questioncategory.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.Geography).ToStringSafe())
                                    {
                                        List<KeyValuePair<string, object>> parameterList = new List<KeyValuePair<string, object>>();
                                        parameterList.Add(new KeyValuePair<string, object>("QuestionId", query.QuestionId));
                                        parameterList.Add(new KeyValuePair<string, object>("QuestionCategoryId", query.Questioncategory.ToIntSafe()));
                                        lstOperator = operatorManager.OperatorGet(parameterList);
                                    }
                                    else
                                    {
                                        List<KeyValuePair<string, object>> parameterList = new List<KeyValuePair<string, object>>();
                                        parameterList.Add(new KeyValuePair<string, object>("QuestionId", query.QuestionId));
                                        // Non-Geography questions are looked up by question id
                                        // only.
                                        lstOperator = operatorManager.OperatorGet(parameterList);
                                    }

                                    // If condition is
                                    if (query.OperatorText == "Is filled" || query.OperatorText == "Is not filled")
                                    {
                                        // Fill checks add no value after "A$".
                                        ConditionValue = "";
                                    }
                                    // else If condition '=", "!="
                                    else if (query.OperatorText == "=" || query.OperatorText == "!=")
                                    {
                                        if (lstOperator != null)
                                        {
                                            // An empty operator list gives type 0 and no value.
                                            int questiontypeid = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                            if (questiontypeid != 0)
                                            {
                                                if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceMultipleResponse)
                                                {
                                                    ConditionValue = query.AnswerText.ToString();
                                                }
                                                else if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DatePart)
                                                {
                                                    ConditionValue = query.AnswerText;
                                                }
                                                else
                                                    if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.Slider)
                                                    {
                                                        ConditionValue = query.AnswerText;
                                                    }
                                                    else
                                                        if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownMultipleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.NonQuantified)
                                                        {
                                                            ConditionValue = query.AnswerId.ToString();
                                                        }
                                            }

                                        }
                                    }
                                    // else
                                    else
                                    {
                                        // Non-equality operators for the new group's first row.
                                        if (lstOperator != null)
                                        {
                                            int questiontypeid = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                            if (questiontypeid != 0)
                                            {
                                                if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.MultipleChoiceMultipleResponse)
                                                {
                                                    ConditionValue = query.AnswerText.ToString();
                                                }
                                                else if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DatePart)
                                                {
                                                    ConditionValue = query.AnswerText;
                                                }
                                                else
                                                    if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.Slider)
                                                    {
                                                        ConditionValue = query.AnswerText;
                                                    }
                                                    else
                                                        if ((questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownMultipleResponse) && (query.OperatorText.ToLower() == "in list" || query.OperatorText.ToLower() == "not in list") && query.Questioncategory.ToIntSafe() == (int)PMSLIB.Enumerations.QuestionCategory.Geography)
                                                        {
                                                            // Geography list rows use answer text; generic
                                                            // dropdowns below use the id.
                                                            ConditionValue = query.AnswerText.ToStringSafe();
                                                        }
                                                        else
                                                            if (questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownSingleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.DropdownMultipleResponse || questiontypeid == (int)PMSLIB.Enumerations.QuestionType.NonQuantified)
                                                            {
                                                                ConditionValue = query.AnswerId.ToString();
                                                            }
                                            }
                                        }
                                    }

                                    // Form Condition
                                    if (ExpressionIdText == "")
                                        ExpressionIdText = "Q" + query.QuestionId + " " + query.OperatorText +
                                                           " " + "A$" + ConditionValue;
                                    else
                                        ExpressionIdText += " OR Q" + query.QuestionId + " " + query.OperatorText +
                                                            " " + "A$" + ConditionValue;

                                }
                                #endregion
                                // Cache Panelist Id's
                                if (query.PanelistIds != null)
                                {
                                    // Just after the reset, a "contains all of" row seeds the list
                                    // and any other operator starts it by appending, so the new
                                    // group never inherits ids from the previous one.
                                    if (query.OperatorText.ToLower().Equals("contains all of"))
                                    {
                                        // Perform below only if no panelists have been added 
                                        if (panelistIds.Count == 0 && !isFirstElement)
                                        {
                                            foreach (int id in query.PanelistIds)
                                            {
                                                panelistIds.Add(id);
                                            }
                                            isFirstElement = true;
                                        }
                                        else
                                        {
                                            // Reached when earlier rows of this group already put
                                            // ids in the list or a "contains all of" row already
                                            // seeded it; only shared ids survive.
                                            panelistIds = panelistIds.Intersect(query.PanelistIds).ToList();
                                        }
                                    }
                                    else
                                    {
                                        // Non-"contains all of" rows append, so duplicates across
                                        // rows of one group are kept.
                                        foreach (int id in query.PanelistIds)
                                        {
                                            panelistIds.Add(id);
                                        }
                                    }
                                }
                                #endregion
                            }
                            //Check the number of user based on the Filter Id Ended
                        }

                        //If the Expression Text is not empty
                        if (ExpressionText != string.Empty)
                        {
                            // The last group is still open after the loop, because the loop
                            // flushes only when a different key arrives. It is flushed here with
                            // the same rules.
                            ExpressionOutput output = new ExpressionOutput();
                            #region "Same as List of Queries in Min Query"

                            // Same negated-operator handling as the in-loop flush, based on the
                            // last group's first operator.
                            if (operatorText.ToLower().Equals("not in list") || operatorText.ToLower().Equals("doesn’t contains all of"))
                            {
                                /*
                                 * Excluified filter logic to modified and check with 
                                 *          correct panelist list as per the dbfunction we are 
                                 *          calling.
                                 *          Therefore we will get the manually
                                 *          [Ma, {1, 3, 9, 10, 11}] + [Tab, {9, 11}]
                                 *          ->                              {1, 3, 10}
                                 */

                                // Query the string

                                var ResultExpected = from model in outputList where (model.QuestionId == Convert.ToInt32(QusID) && model.Questioncategory == CatID) select model;

                                // Gathers all rows across outputList that share the last group's
                                // question id and category, including any not adjacent to it.
                                List<QueryOutput> listqueryOutput = new List<QueryOutput>(ResultExpected);
                                string queryvalung = string.Empty;
                                foreach (QueryOutput queryop in listqueryOutput)
                                {
                                    // The internal field test on each collected row ignores case.
                                    if (queryop.QuestioncategoryText.Trim().ToLower() == "Internal Fields".ToLower())
                                    {
                                        // Internal field 3 contributes answer texts; every other
                                        // internal field contributes answer ids.
                                        if (QusID == (3).ToStringSafe())
                                        {
                                            if (queryvalung == "")
                                                queryvalung = queryop.AnswerText;
                                            else
                                                queryvalung = queryvalung + "," + queryop.AnswerText;
                                        }
                                        else
                                        {
                                            if (queryvalung == "")
                                                queryvalung = queryop.AnswerId.ToStringSafe();
                                            else
                                                queryvalung = queryvalung + "," + queryop.AnswerId.ToStringSafe();
                                        }



                                    }
                                    else
                                    {
                                        // Other categories contribute quoted answer ids such as
                                        // "'7','9'". The joined string, group key, operator and
                                        // category text then go to PanelistByCriteriaGet, whose
                                        // result replaces the merged list.
                                        if (queryvalung == "")
                                            queryvalung = "'" + queryop.AnswerId + "'";
                                        else
                                            queryvalung = queryvalung + ",'" + queryop.AnswerId + "'";
                                    }
                                }

                                //call new function
                                panelistIds = panelistProfilingdatamgr.PanelistByCriteriaGet(Convert.ToInt32(QusID), queryvalung, operatorText, CatID, CategoryText, SampleID, CampaignIDAdhoc, emailCommuniqueId);
                            }
                            // ElementId is one more than the number of in-loop flushes, for
                            // example 3 after two earlier groups.
                            output.ElementId = expressionCount;
                            output.ExpressionText = ExpressionText;
                            output.PanelistIds = panelistIds;
                            // Counted from whichever list is final, either the merged per-row ids
                            // or the criteria result.
                            output.PanelistCount = panelistIds.Count;
                            output.QuestionId = QusID;
                            output.ExpressionIdText = ExpressionIdText;
                            output.Questioncategory = CatID;
                            expressionOutputs.Add(output);
                            #endregion
                        }
                    }
                }
                else
                {
                    // Null input gives an empty list instead of null, the same shape as an empty
                    // input.
                    expressionOutputs = new List<ExpressionOutput>();
                }
            }
            catch (Exception e)
            {
                // The exception is logged before it leaves the method; no partial result is
                // returned.
                ExceptionLogger.Log(e);
                // A bare throw keeps the original stack trace for callers.
                throw;
            }

            // Groups appear in the order their first rows occur in outputList.
            return expressionOutputs;
        }
    }
}
