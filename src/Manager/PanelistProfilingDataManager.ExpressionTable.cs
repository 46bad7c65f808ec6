/*
 * Turns a flat list of query rows into one expression entry for each run of consecutive rows that
 * share a question id and category. For each run it builds a readable condition text joined by OR,
 * a coded text of clauses shaped "Q<id> <operator> A$<value>", and a set of panelist ids. The
 * coded value is chosen from the first operator that the operator manager returns for the row; for
 * internal fields that lookup goes through the field's question type. Panelist ids are appended
 * from each row, or intersected for "contains all of" rows. When a run's first operator is
 * negated, the set is fetched again from PanelistByCriteriaGet. Each run is written out when the
 * next run begins, and the final run after the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using PMSBL.Entity;
using PMSDAL;
using System.Data;
using PMSLIB;
using PMSLIB.Enumerations;
using System.Data.SqlClient;
using System.Transactions;

namespace PMSBL.Manager
{
    public partial class PanelistProfilingDataManager : BaseParentChildEntity<PanelistProfilingData>
    {

        /// <summary>
        /// Runs are found only by adjacency: each row is compared with the current run's QusID and
        /// CatID. Two rows for the same question separated by another question therefore give two
        /// entries. Null or empty input returns an empty list. Otherwise each emitted
        /// ExpressionOutput carries the run's readable text, coded text, panelist ids and their
        /// count, numbered in encounter order.
        /// </summary>
        public List<ExpressionOutput> BindExpressionTable(List<QueryOutput> outputList)
        {

            DataTable dt = new DataTable();

            List<ExpressionOutput> updatedExpList = new List<ExpressionOutput>();

            ExpressionEvaluator exe = new ExpressionEvaluator();

            // One operator manager serves every row. OperatorGet is queried with key/value
            // filters, and only the QuestionTypeID of the first operator returned decides how the
            // answer is written into the coded text.
            OperatorManager ObjOpertorManager = new OperatorManager();
            // Assigned before it is read on every path that reads it, so a row never sees the
            // operators fetched for an earlier row.
            List<Operator> ObjList;

            HybrideQuestionManager objHybride = new HybrideQuestionManager();

            
            // Used only for internal-field rows. The field record found by ID supplies the
            // question type used to fetch operators.
            InternalFieldManager objIF = new InternalFieldManager();
            // Separate manager instance on which PanelistByCriteriaGet is called when a run uses a
            // negated operator.
            PanelistProfilingDataManager ObjPanel = new PanelistProfilingDataManager();
            string ExpText = string.Empty;

            List<InternalFields> IFlist;
            // Rebuilt as a new list before every manager call, so filters from one call never
            // reach the next.
            List<KeyValuePair<string, object>> list;
            try
            {


                #region Display
                // A null list skips the whole region and reaches the else branch below, which
                // leaves an empty result.
                if (outputList != null)
                {
                    // An empty list falls through and returns the empty updatedExpList created
                    // above.
                    if (outputList.Count > 0)
                    {


                        // QusID and CatID are the keys of the current run, seeded from the first
                        // row so that row opens the first run. CatID is kept untrimmed, while rows
                        // are compared with trimmed categories. So a first row whose category has
                        // surrounding spaces fails the match and takes the boundary branch with
                        // empty text. Nothing is emitted for it, and the first emitted ElementId
                        // is then 2.
                        string QusID = outputList.FirstOrDefault().QuestionId.ToString();
                        string CatID = outputList.FirstOrDefault().Questioncategory;

                        var ansText = string.Empty;
                        if (outputList.FirstOrDefault().AnswerText != null) {

                            ansText = outputList.FirstOrDefault().AnswerText.ToStringSafe();
                        }
                       
                        // Readable condition for the current run. For example, two rows of one
                        // question give "Gender = Male OR Gender = Female".
                        string text = string.Empty;
                        // Coded form of the same run, for example "Q5 = A$12 OR Q5 = A$15" when
                        // answer ids are used. An internal-field row whose lookup finds nothing
                        // adds to text but not to idtext.
                        string idtext = string.Empty;
                        // Holds the operator of the run's first row only; later rows in the run
                        // leave it unchanged. It alone decides whether the run's panelists are
                        // fetched again when the run is emitted.
                        string nextop = outputList.FirstOrDefault().OperatorText;

                        // This holds the category text, refreshed by every item that joins a group.
                        // It is passed as the last argument of
                        // PanelistByCriteriaGet, so the value it holds at that moment matters.
                        string catext = outputList.FirstOrDefault().QuestioncategoryText;

                        // ElementId of the run being built. It rises by one at each boundary,
                        // whether or not an entry was emitted there.
                        int number = 1;
                        // Panelist ids gathered for the current run. A new list is assigned at
                        // each boundary, so the list handed to an emitted entry is not changed
                        // afterwards.
                        List<int> HomeIds = new List<int>();
                        // Records that a "contains all of" row has seeded HomeIds. After that,
                        // later such rows intersect even when an intersection has left HomeIds
                        // empty, so an empty result stays empty.
                        bool flagIntersect = false;

                        // Each row either extends the current run or closes it and opens a new
                        // one. The last run is emitted after the loop.
                        foreach (QueryOutput item in outputList)
                        {
                            // The row's question id and category, both trimmed, are compared with
                            // the current run's keys.
                            if (item.QuestionId.ToString().Trim() == QusID && item.Questioncategory.Trim() == CatID)
                            {
                                // Each row adds "<question> <operator> <answer>" to the readable
                                // text, with " OR " between rows.
                                if (text == "") text = item.QuestionText.ToString() + " " + item.OperatorText + " " + item.AnswerText;
                                else text = text + " OR " + item.QuestionText.ToString() + " " + item.OperatorText + " " + item.AnswerText;

                               

                                // Value written after "A$" in the coded clause. It stays empty for
                                // fill checks, for hybrid rows and for question types the mapping
                                // below does not cover.
                                string ansid = string.Empty;
                                // Internal fields are recognised by the category text or by the
                                // phrase in the question text. This test runs before the hybrid
                                // test, so a row that matches both is handled as an internal
                                // field.
                                if (item.QuestioncategoryText.Trim() == "Internal Fields" || item.QuestionText.Trim().Contains("Internal Fields"))
                                {

                                    list = new List<KeyValuePair<string, object>>();
                                    list.Add(new KeyValuePair<string, object>("ID", item.QuestionId));
                                    // The internal field is fetched with the row's QuestionId as
                                    // its ID. A null or empty result skips the coded clause for
                                    // this row entirely.
                                    IFlist = objIF.InternalFieldsGet(list);

                                    if (IFlist != null)
                                    {
                                        var objIF1 = IFlist.FirstOrDefault();
                                        if (objIF1 != null)
                                        {
                                            list = new List<KeyValuePair<string, object>>();
                                            list.Add(new KeyValuePair<string, object>("QuestionTypeId", objIF1.QuestionTypeId));
                                            // Operators for internal fields are looked up by the
                                            // field's question type, not by question id.
                                            ObjList = ObjOpertorManager.OperatorGet(list);

                                            // Exact, case-sensitive match. Fill checks carry no
                                            // answer value, so the clause ends with a bare "A$".
                                            if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                            {

                                                ansid = "";

                                            }
                                            else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                            {
                                                if (ObjList != null)
                                                {
                                                    // A null or empty operator list gives type 0, which
                                                    // leaves ansid empty.
                                                    var QsTypeId = ObjList.Count > 0 ? ObjList.FirstOrDefault().QuestionTypeID : 0;
                                                    if (QsTypeId != 0)
                                                    {
                                                        // Types 1 to 4 write the answer text, and types 6, 7
                                                        // and 8 write the answer id. For example, a type-7
                                                        // row with AnswerId 12 yields "A$12".
                                                        if (QsTypeId == 2 || QsTypeId == 1)
                                                        {
                                                            ansid = item.AnswerText.ToString();
                                                        }
                                                        else if (QsTypeId == 4)
                                                        {
                                                            ansid = item.AnswerText;
                                                        }
                                                        else if (QsTypeId == 3)
                                                        {
                                                            ansid = item.AnswerText;
                                                        }
                                                        else if (QsTypeId == 7 || QsTypeId == 8 || QsTypeId == 6)
                                                        {
                                                            ansid = item.AnswerId.ToString();
                                                        }
                                                    }
                                                }

                                            }
                                            else
                                            {
                                                // Every other operator follows the same mapping,
                                                // with one exception. Types 6 and 7 write the answer
                                                // text when the lower-cased operator is "in list" or
                                                // "not in list" and the category number is 17.
                                                if (ObjList != null)
                                                {
                                                    var QsTypeId = ObjList.Count > 0 ? ObjList.FirstOrDefault().QuestionTypeID : 0;
                                                    if (QsTypeId != 0)
                                                    {
                                                        if (QsTypeId == 2 || QsTypeId == 1)
                                                        {
                                                            ansid = item.AnswerText.ToString();
                                                        }
                                                        else if (QsTypeId == 4)
                                                        {
                                                            ansid = item.AnswerText;
                                                        }
                                                        else if (QsTypeId == 3)
                                                        {
                                                            ansid = item.AnswerText;
                                                        }
                                                        else if ((QsTypeId == 6 || QsTypeId == 7) && ((item.OperatorText.ToLower() == "in list" || item.OperatorText.ToLower() == "not in list") && item.Questioncategory.ToIntSafe() == 17))
                                                        {
                                                            // The exception is tested before the id branch, so
                                                            // it takes precedence for types 6 and 7 only.
                                                            ansid = item.AnswerText.ToStringSafe();
                                                        }
                                                        else if (QsTypeId == 8 || QsTypeId == 7 || QsTypeId == 6)
                                                        {
                                                            // Type 8 always writes the id here, as do types 6
                                                            // and 7 outside the list-operator exception.
                                                            ansid = item.AnswerId.ToString();
                                                        }
                                                    }
                                                }


                                            }
                                            // Coded clause for the row, joined to earlier clauses
                                            // with " OR ". For example, QuestionId 40, operator
                                            // "=" and ansid "3" give "Q40 = A$3".
                                            if (idtext == "") idtext = "Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + ansid;
                                            else idtext = idtext + " OR Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + ansid;


                                        }
                                    }
                                }
                                else if(item.QuestioncategoryText.Trim() == "Hybrid" || item.QuestionText.Trim().Contains("Hybrid"))
                                {
                                    // Hybrid rows skip the operator lookup and always add "Q<id>
                                    // <operator> A$" with no value.
                                    ansid = "";
                                    if (idtext == "") idtext = "Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + ansid;
                                    else idtext = idtext + " OR Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + ansid;

                                }
                                else
                                {
                                    // Categories are compared as strings of the integer value of
                                    // the External enum member. External questions filter
                                    // operators by question id and category id; every other
                                    // category filters by question id alone.
                                    if (item.Questioncategory.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.External).ToStringSafe())
                                    {
                                        list = new List<KeyValuePair<string, object>>();
                                        list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                        list.Add(new KeyValuePair<string, object>("QuestionCategoryId", item.Questioncategory.ToIntSafe()));
                                        ObjList = ObjOpertorManager.OperatorGet(list);
                                    }
                                    else
                                    {
                                        list = new List<KeyValuePair<string, object>>();
                                        list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                        ObjList = ObjOpertorManager.OperatorGet(list);
                                    }

                                    // Same answer-value rules as for internal fields, applied to
                                    // the operators fetched for this question.
                                    if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                    {

                                        ansid = "";

                                    }
                                    else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                    {
                                        if (ObjList != null)
                                        {
                                            var QsTypeId = ObjList.Count > 0 ? ObjList.FirstOrDefault().QuestionTypeID : 0;
                                            if (QsTypeId != 0)
                                            {
                                                if (QsTypeId == 2 || QsTypeId == 1)
                                                {
                                                    ansid = item.AnswerText.ToString();
                                                }
                                                else if (QsTypeId == 4)
                                                {
                                                    ansid = item.AnswerText;
                                                }
                                                else if (QsTypeId == 3)
                                                {
                                                    ansid = item.AnswerText;
                                                }
                                                else if (QsTypeId == 7 || QsTypeId == 8 || QsTypeId==6)
                                                {
                                                    ansid = item.AnswerId.ToString();
                                                }
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Non-equality operators: same list-operator exception for
                                        // category 17, then the id fallback for types 6 to 8.
                                        if (ObjList != null)
                                        {
                                            var QsTypeId = ObjList.Count > 0 ? ObjList.FirstOrDefault().QuestionTypeID : 0;
                                            if (QsTypeId != 0)
                                            {
                                                if (QsTypeId == 2 || QsTypeId == 1)
                                                {
                                                    ansid = item.AnswerText.ToString();
                                                }
                                                else if (QsTypeId == 4)
                                                {
                                                    ansid = item.AnswerText;
                                                }
                                                else if (QsTypeId == 3)
                                                {
                                                    ansid = item.AnswerText;
                                                }
                                                else if ((QsTypeId == 6 || QsTypeId == 7) && ((item.OperatorText.ToLower() == "in list" || item.OperatorText.ToLower() == "not in list") && item.Questioncategory.ToIntSafe() == 17))
                                                {
                                                    ansid = item.AnswerText.ToStringSafe();
                                                }
                                                else if (QsTypeId == 8 || QsTypeId == 7 || QsTypeId == 6)
                                                {
                                                    ansid = item.AnswerId.ToString();
                                                }
                                            }
                                        }


                                    }
                                    // Added for every row that is neither an internal field nor
                                    // hybrid, even when ansid stayed empty.
                                    if (idtext == "") idtext = "Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + ansid;
                                    else idtext = idtext + " OR Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + ansid;
                                }


                                // Rows without panelist ids leave HomeIds as it is.
                                if (item.PanelistIds != null)
                                {
                                    // Compared case-insensitively. "contains all of" rows narrow
                                    // the set, and any other operator widens it by appending.
                                    if (item.OperatorText.ToLower().Equals("contains all of"))
                                    {
                                        // The first "contains all of" row seeds the set when
                                        // nothing has been collected yet. For example, {1,2,3}
                                        // then {2,3,4} leaves {2,3}.
                                        if (HomeIds.Count == 0 && flagIntersect == false)
                                        {
                                            foreach (var pannelistId in item.PanelistIds)
                                            {
                                                HomeIds.Add(pannelistId);
                                            }
                                            flagIntersect = true;
                                        }
                                        else
                                        {
                                            // Intersect also drops duplicates. If earlier rows
                                            // with other operators already filled HomeIds, this
                                            // row intersects with those ids instead of seeding.
                                            HomeIds = HomeIds.Intersect(item.PanelistIds).ToList();
                                        }

                                    }
                                    else
                                    {
                                        // Appending keeps duplicates. Rows {1,2} and {2,3} give
                                        // [1,2,2,3] and a PanelistCount of 4.
                                        foreach (var pannelistId in item.PanelistIds)
                                        {
                                            HomeIds.Add(pannelistId);
                                        }
                                    }
                                }

                                // The item's category text refreshes the value held in catext.
                                catext = item.QuestioncategoryText.Trim();
                            }
                            else
                            {
                                // Boundary: the current run closes here. Text is empty only when
                                // no row has joined the run, and then no entry is emitted.
                                if (text != string.Empty)
                                {
                                    // The run's first operator is lower-cased and matched exactly,
                                    // including the apostrophe character in the second literal. A
                                    // match discards the collected ids and asks
                                    // PanelistByCriteriaGet instead.
                                    if (nextop.ToLower().Equals("not in list") || nextop.ToLower().Equals("doesn’t contains all of"))
                                    {
                                        // Selects every row in the whole input with this question
                                        // and category, not only the adjacent run, so repeated
                                        // runs of one question share one answer list. The category
                                        // is compared with CatID without trimming.
                                        IEnumerable<QueryOutput> Qu = outputList.Where(Qus => Qus.QuestionId == Convert.ToInt32(QusID) && Qus.Questioncategory == CatID);
                                        List<QueryOutput> objList = new List<QueryOutput>(Qu);
                                        // Comma-joined answer list passed to
                                        // PanelistByCriteriaGet.
                                        string expressionText = string.Empty;
                                        foreach (QueryOutput qo in objList)
                                        {
                                            // Internal-field rows join raw values unquoted, for
                                            // example "4,9". Other rows join answer ids in single
                                            // quotes, for example "'12','15'".
                                            if (qo.QuestioncategoryText.Trim().ToLower() == "Internal Fields".ToLower())
                                            {
                                                // For internal-field question id 3, the answer texts
                                                // are joined instead of the ids.
                                                if (QusID == 3.ToStringSafe())
                                                {
                                                    if (expressionText == "") expressionText = qo.AnswerText;
                                                    else expressionText = expressionText + "," + qo.AnswerText;
                                                }
                                                else
                                                {
                                                    if (expressionText == "") expressionText =qo.AnswerId.ToStringSafe();
                                                    else expressionText = expressionText + "," + qo.AnswerId.ToStringSafe();
                                                }

                                                
                                            }
                                            else
                                            {
                                                if (expressionText == "") expressionText = "'" + qo.AnswerId + "'";
                                                else expressionText = expressionText + ",'" + qo.AnswerId + "'";
                                            }

                                        }

                                        // Called before the keys are reset, so it receives the
                                        // closing run's id, category and first operator, and the
                                        // category text of its last row. The returned list
                                        // replaces HomeIds entirely.
                                        HomeIds = ObjPanel.PanelistByCriteriaGet(Convert.ToInt32(QusID), expressionText, nextop, CatID, catext);

                                    }

                                    // The entry takes the current HomeIds list itself. The reset
                                    // below assigns a new list, so the ids and count recorded here
                                    // stay as they are.
                                    ExpressionOutput Expressions = new ExpressionOutput();
                                    Expressions.ElementId = number;
                                    Expressions.ExpressionText = text;
                                    Expressions.PanelistIds = HomeIds;
                                    Expressions.QuestionId = QusID;
                                    // Counts list entries, so ids appended twice by different rows
                                    // are counted twice.
                                    Expressions.PanelistCount = HomeIds.Count;
                                    Expressions.ExpressionIdText = idtext;
                                    Expressions.Questioncategory = CatID;
                                    updatedExpList.Add(Expressions);
                                }
                                // The readable and coded texts restart empty for the run this row
                                // opens.
                                text = ""; idtext = "";
                                // Numbering advances at every boundary, so ElementId follows run
                                // order.
                                number++;
                                HomeIds = new List<int>();
                                // Reset so that the new run's first "contains all of" row seeds
                                // the set rather than intersecting.
                                flagIntersect = false;
                                // The row that closes the old run is the first row of the new one,
                                // so its operator, category text and keys become the run's.
                                nextop = item.OperatorText.Trim();
                                // Right after the reset this holds the new group's category text.
                                catext = item.QuestioncategoryText.Trim();
                                // Trimmed here to match the trimmed comparison made against each
                                // row.
                                QusID = item.QuestionId.ToString().Trim();
                                CatID = item.Questioncategory.Trim();

                           

                                // Text was just cleared, so this always starts the new run's
                                // readable text.
                                if (text == "") text = item.QuestionText.ToString() + " " + item.OperatorText + " " + item.AnswerText;
                                else text = text + " OR " + item.QuestionText.ToString() + " " + item.OperatorText + " " + item.AnswerText;

                               

                                // From here to the end of the branch, the opening row is processed
                                // exactly as a continuing row is. Any change to the answer-value
                                // rules has to be made in both places.
                                string ansid = string.Empty;
                                if (item.QuestioncategoryText.Trim() == "Internal Fields" || item.QuestionText.Trim().Contains("Internal Fields"))
                                {

                                    list = new List<KeyValuePair<string, object>>();
                                    list.Add(new KeyValuePair<string, object>("ID", item.QuestionId));
                                    // Same lookup by ID as for a continuing row. No field found
                                    // means no coded clause for this row.
                                    IFlist = objIF.InternalFieldsGet(list);

                                    if (IFlist != null)
                                    {
                                        var objIF1 = IFlist.FirstOrDefault();
                                        if (objIF1 != null)
                                        {
                                            list = new List<KeyValuePair<string, object>>();
                                            list.Add(new KeyValuePair<string, object>("QuestionTypeId", objIF1.QuestionTypeId));
                                            // Operators again come from the internal field's
                                            // question type.
                                            ObjList = ObjOpertorManager.OperatorGet(list);

                                            if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                            {

                                                ansid = "";

                                            }
                                            else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                            {
                                                if (ObjList != null)
                                                {
                                                    // Type 0 from a null or empty operator list leaves
                                                    // ansid empty.
                                                    var QsTypeId = ObjList.Count > 0 ? ObjList.FirstOrDefault().QuestionTypeID : 0;
                                                    if (QsTypeId != 0)
                                                    {
                                                        if (QsTypeId == 2 || QsTypeId == 1)
                                                        {
                                                            ansid = item.AnswerText.ToString();
                                                        }
                                                        else if (QsTypeId == 4)
                                                        {
                                                            ansid = item.AnswerText;
                                                        }
                                                        else if (QsTypeId == 3)
                                                        {
                                                            ansid = item.AnswerText;
                                                        }
                                                        else if (QsTypeId == 7 || QsTypeId == 8 || QsTypeId == 6)
                                                        {
                                                            ansid = item.AnswerId.ToString();
                                                        }
                                                    }
                                                }

                                            }
                                            else
                                            {
                                                if (ObjList != null)
                                                {
                                                    // Non-equality operators keep the category-17 list
                                                    // exception ahead of the id fallback.
                                                    var QsTypeId = ObjList.Count > 0 ? ObjList.FirstOrDefault().QuestionTypeID : 0;
                                                    if (QsTypeId != 0)
                                                    {
                                                        if (QsTypeId == 2 || QsTypeId == 1)
                                                        {
                                                            ansid = item.AnswerText.ToString();
                                                        }
                                                        else if (QsTypeId == 4)
                                                        {
                                                            ansid = item.AnswerText;
                                                        }
                                                        else if (QsTypeId == 3)
                                                        {
                                                            ansid = item.AnswerText;
                                                        }
                                                        else if ((QsTypeId == 6 || QsTypeId == 7) && ((item.OperatorText.ToLower() == "in list" || item.OperatorText.ToLower() == "not in list") && item.Questioncategory.ToIntSafe() == 17))
                                                        {
                                                            ansid = item.AnswerText.ToStringSafe();
                                                        }
                                                        else if (QsTypeId == 8 || QsTypeId == 7 || QsTypeId == 6)
                                                        {
                                                            ansid = item.AnswerId.ToString();
                                                        }
                                                    }
                                                }


                                            }
                                            // Becomes the first clause of the new run's coded
                                            // text, since idtext was cleared above.
                                            if (idtext == "") idtext = "Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + ansid;
                                            else idtext = idtext + " OR Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + ansid;


                                        }
                                    }
                                }
                                else if (item.QuestioncategoryText.Trim() == "Hybrid" || item.QuestionText.Trim().Contains("Hybrid"))
                                {
                                    // Hybrid opening row: no lookup, and the clause ends with an
                                    // empty value.
                                    ansid = "";
                                    if (idtext == "") idtext = "Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + ansid;
                                    else idtext = idtext + " OR Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + ansid;

                                }
                                else
                                {
                                    // Operator lookup for the opening row, filtered the same way
                                    // as for a continuing row.
                                    if (item.Questioncategory.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.External).ToStringSafe())
                                    {
                                        list = new List<KeyValuePair<string, object>>();
                                        list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                        list.Add(new KeyValuePair<string, object>("QuestionCategoryId", item.Questioncategory.ToIntSafe()));
                                        ObjList = ObjOpertorManager.OperatorGet(list);
                                    }
                                    else
                                    {
                                        list = new List<KeyValuePair<string, object>>();
                                        list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                        ObjList = ObjOpertorManager.OperatorGet(list);
                                    }

                                    if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                    {

                                        ansid = "";

                                    }
                                    else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                    {
                                        if (ObjList != null)
                                        {
                                            var QsTypeId = ObjList.Count > 0 ? ObjList.FirstOrDefault().QuestionTypeID : 0;
                                            if (QsTypeId != 0)
                                            {
                                                if (QsTypeId == 2 || QsTypeId == 1)
                                                {
                                                    ansid = item.AnswerText.ToString();
                                                }
                                                else if (QsTypeId == 4)
                                                {
                                                    ansid = item.AnswerText;
                                                }
                                                else if (QsTypeId == 3)
                                                {
                                                    ansid = item.AnswerText;
                                                }
                                                else if (QsTypeId == 7 || QsTypeId == 8 || QsTypeId == 6)
                                                {
                                                    ansid = item.AnswerId.ToString();
                                                }
                                            }
                                        }

                                    }
                                    else
                                    {
                                        if (ObjList != null)
                                        {
                                            // Same mapping as for equality operators, plus the
                                            // category-17 exception for types 6 and 7.
                                            var QsTypeId = ObjList.Count > 0 ? ObjList.FirstOrDefault().QuestionTypeID : 0;
                                            if (QsTypeId != 0)
                                            {
                                                if (QsTypeId == 2 || QsTypeId == 1)
                                                {
                                                    ansid = item.AnswerText.ToString();
                                                }
                                                else if (QsTypeId == 4)
                                                {
                                                    ansid = item.AnswerText;
                                                }
                                                else if (QsTypeId == 3)
                                                {
                                                    ansid = item.AnswerText;
                                                }
                                                else if ((QsTypeId == 6 || QsTypeId == 7) && ((item.OperatorText.ToLower() == "in list" || item.OperatorText.ToLower() == "not in list") && item.Questioncategory.ToIntSafe() == 17))
                                                {
                                                    ansid = item.AnswerText.ToStringSafe();
                                                }
                                                else if (QsTypeId == 8 || QsTypeId == 7 || QsTypeId == 6)
                                                {
                                                    ansid = item.AnswerId.ToString();
                                                }
                                            }
                                        }


                                    }
                                    // The non-hybrid, non-internal opening row always adds its
                                    // clause.
                                    if (idtext == "") idtext = "Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + ansid;
                                    else idtext = idtext + " OR Q" + item.QuestionId.ToString() + " " + item.OperatorText + " A$" + ansid;
                                }


                                // The opening row fills the fresh HomeIds. With flagIntersect
                                // reset, a "contains all of" row copies its ids and sets the flag,
                                // and any other row appends them.
                                if (item.PanelistIds != null)
                                {
                                    if (item.OperatorText.ToLower().Equals("contains all of"))
                                    {
                                        if (HomeIds.Count == 0 && flagIntersect == false)
                                        {
                                            foreach (var pannelistId in item.PanelistIds)
                                            {
                                                HomeIds.Add(pannelistId);
                                            }
                                            flagIntersect = true;
                                        }
                                        else
                                        {
                                            HomeIds = HomeIds.Intersect(item.PanelistIds).ToList();
                                        }

                                    }
                                    else
                                    {
                                        foreach (var pannelistId in item.PanelistIds)
                                        {
                                            HomeIds.Add(pannelistId);
                                        }
                                    }
                                }

                            }
                        }

                        // Emits the last run, which no boundary closes.
                        if (text != string.Empty)
                        {
                            ExpressionOutput Expressions = new ExpressionOutput();
                            // Same negated-operator fetch as at a boundary, using the last run's
                            // keys, first operator and the category text of its last row.
                            if (nextop.ToLower().Equals("not in list") || nextop.ToLower().Equals("doesn’t contains all of"))
                            {
                                IEnumerable<QueryOutput> Qu = outputList.Where(Qus => Qus.QuestionId == Convert.ToInt32(QusID) && Qus.Questioncategory == CatID);
                                List<QueryOutput> objList = new List<QueryOutput>(Qu);
                                string expressionText = string.Empty;
                                foreach (QueryOutput qo in objList)
                                {
                                    if (qo.QuestioncategoryText.Trim().ToLower() == "Internal Fields".ToLower())
                                    {
                                        // Question id 3 again selects answer texts over answer ids
                                        // for internal fields.
                                        if (QusID == 3.ToStringSafe())
                                        {
                                            if (expressionText == "") expressionText = qo.AnswerText;
                                            else expressionText = expressionText + "," + qo.AnswerText;
                                        }
                                        else
                                        {
                                            if (expressionText == "") expressionText = qo.AnswerId.ToStringSafe();
                                            else expressionText = expressionText + "," + qo.AnswerId.ToStringSafe();
                                        }
                                    }
                                    else
                                    {
                                        // Non-internal answers are quoted, giving a list such as
                                        // "'12','15'".
                                        if (expressionText == "") expressionText = "'" + qo.AnswerId + "'";
                                        else expressionText = expressionText + ",'" + qo.AnswerId + "'";
                                    }
                                }

                                // The returned list replaces whatever the last run collected.
                                HomeIds = ObjPanel.PanelistByCriteriaGet(Convert.ToInt32(QusID), expressionText, nextop, CatID, catext);

                            }
                            // Equals the number of boundaries plus one, for example 3 for the
                            // third run when every run emitted.
                            Expressions.ElementId = number;
                            Expressions.ExpressionText = text;
                            Expressions.PanelistIds = HomeIds;
                            // Duplicates from appended rows are counted here as well.
                            Expressions.PanelistCount = HomeIds.Count;
                            Expressions.QuestionId = QusID;
                            Expressions.ExpressionIdText = idtext;
                            Expressions.Questioncategory = CatID;
                            updatedExpList.Add(Expressions);
                        }

                    }
                }
               
                #endregion

                else
                {
                    // Reached only for null input. The caller gets an empty list, not null.
                    updatedExpList = new List<ExpressionOutput>();
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown with its original stack, so callers
                // get the exception and no partial list.
                ExceptionLogger.Log(ex);
                throw;
            }

            // Entries appear in run order, at most one for each run.
            return updatedExpList;
        }

    }
}
