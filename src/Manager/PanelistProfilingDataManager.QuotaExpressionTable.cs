/*
 * Turns quota query results into numbered expression elements, evaluates a boolean expression over
 * those elements to get panelist id arrays, builds quota tables for display, and trims candidate
 * panelist lists to a percentage of a needed sample size. GenerateOutPutList walks an options
 * DataTable, finds the matching QueryOutput for each row and fills its quota ids through
 * GetPanelistByPercent. BindExpressionTableforQuota then groups consecutive QueryOutputs that
 * share question id and category into ExpressionOutput elements numbered from 1.
 * ValidateFinalExpression maps "ElementN" references to letters through Number2String and
 * evaluates them with ExpressionEvaluator against each element's ids. GenerateDatatable and
 * GenerateDatatableNested emit the same ten-column table, taking quota figures either from each
 * item or from a distribution list, and every public method logs exceptions through
 * ExceptionLogger and rethrows them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using PMSDAL;
using PMSLIB;
using Microsoft.VisualBasic;
using System.Collections;
using PMSBL.Entity;
using System.Data.SqlClient;
using PMSDAL.Entity;

namespace PMSBL.Manager
{
    public partial class PanelistProfilingDataManager : BaseParentChildEntity<PanelistProfilingData>
    {

        /// <summary>
        /// To Get converted output in List type
        /// </summary>
        /// <param name="outputList"></param>
        /// <returns>List<ExpressionOutput></returns>

        public List<ExpressionOutput> BindExpressionTableforQuota(List<QueryOutput> outputList)
        {
            DataTable tempTable = new DataTable();
            List<ExpressionOutput> exOutPutList = new List<ExpressionOutput>();
            ExpressionEvaluator ev = new ExpressionEvaluator();
            // Used once per input item to look up the operators recorded for its question; the
            // first operator's QuestionTypeID decides what value follows "A$" in the id-based
            // expression text.
            OperatorManager opMg = new OperatorManager();
            try
            {
                // A null list falls to the else branch and returns an empty list, and an empty
                // list skips all work and returns the list created above, so callers never receive
                // null.
                if (outputList != null)
                {
                    if (outputList.Count > 0)
                    {
                        // The first item seeds the current group key. Groups are runs of
                        // consecutive items with equal QuestionId and Questioncategory, so an
                        // input ordered Q5, Q7, Q5 yields three elements rather than two.
                        string Qid = outputList.FirstOrDefault().QuestionId.ToString();
                        string QuestionCat = outputList.FirstOrDefault().Questioncategory;
                        string AnsText = outputList.FirstOrDefault().AnswerText.ToString();
                        string Temp = string.Empty;
                        string ExpressionfieldText = string.Empty;
                        string PanOptionCat = string.Empty;
                        // Element number of the group being built; it rises by one at every key
                        // change, so elements are numbered 1, 2, 3 in order of first appearance,
                        // and ValidateFinalExpression later turns number 1 into letter A.
                        int ElmntCount = 1;
                        List<int> outputIDList = new List<int>();
                        List<PMSBL.Entity.Operator> _Operator;
                        foreach (QueryOutput Obj in outputList)
                        {
                                                   

                            // Same-key branch: this item joins the open group. For example, Q5
                            // with answers Male and Female followed by Q7 produces element 1
                            // covering both Q5 items and element 2 holding Q7.
                            if (Obj.QuestionId.ToString().Trim() == Qid && Obj.Questioncategory.Trim() == QuestionCat)
                            {

                                // Readable text built from question text, operator and answer
                                // text, with the items of one group joined by " OR ".
                                if (Temp == "")
                                    Temp = Obj.QuestionText.ToString() + " " + Obj.OperatorText + " " + Obj.AnswerText;
                                else
                                    Temp = Temp + " OR " + Obj.QuestionText.ToString() + " " + Obj.OperatorText + " " + Obj.AnswerText;
                                string AnswerString = string.Empty;


                                // The filter is keyed only by "QuestionId", so the lookup depends
                                // on the question and not on the operator chosen for the item.
                                List<KeyValuePair<string, object>> ope = new List<KeyValuePair<string, object>>();
                                ope.Add(new KeyValuePair<string, object>("QuestionId", Obj.QuestionId));

                                _Operator = opMg.OperatorGet(ope);

                                // Fill checks carry no answer, so the id text ends in a bare "A$",
                                // for example "Q12 Is filled A$".
                                if (Obj.OperatorText == "Is filled" || Obj.OperatorText == "Is not filled")
                                {
                                    AnswerString = "";
                                }

                                else if (Obj.OperatorText == "=" || Obj.OperatorText == "!=")
                                {

                                    // When the lookup returns null, or an empty list (the switch
                                    // then sees 0 and matches no case), AnswerString stays empty.
                                    if (_Operator != null)
                                    {
                                        switch (_Operator.Count > 0 ? _Operator.FirstOrDefault().QuestionTypeID : 0)
                                        {

                                            // Question types 1 to 4 put the answer text after
                                            // "A$". Types 6, 7 and 8 share one body, because empty
                                            // case labels stack, and put the numeric AnswerId
                                            // instead. Any other type leaves the value empty.
                                            case 2:
                                                AnswerString = Obj.AnswerText.ToString();
                                                break;

                                            case 1:
                                                AnswerString = Obj.AnswerText.ToString();
                                                break;

                                            case 4:
                                                AnswerString = Obj.AnswerText;
                                                break;


                                            case 3:
                                                AnswerString = Obj.AnswerText;
                                                break;

                                            case 8:


                                            case 7:
                                            case 6:
                                                AnswerString = Obj.AnswerId.ToString();

                                                break;

                                        }
                                    }

                                }

                                else
                                {
                                    // Operators other than equality and the fill checks use the
                                    // same type-to-value mapping as the equality branch.
                                    if (_Operator != null)
                                    {
                                        switch (_Operator.Count > 0 ? _Operator.FirstOrDefault().QuestionTypeID : 0)
                                        {

                                            case 2:
                                                AnswerString = Obj.AnswerText.ToString();
                                                break;

                                            case 1:
                                                AnswerString = Obj.AnswerText.ToString();
                                                break;

                                            case 4:
                                                AnswerString = Obj.AnswerText;
                                                break;


                                            case 3:
                                                AnswerString = Obj.AnswerText;
                                                break;

                                            case 8:


                                            case 7:
                                            case 6:
                                                AnswerString = Obj.AnswerId.ToString();

                                                break;

                                        }
                                    }

                                }

                                // Id-based form of the group, "Q<id> <operator> A$<value>", joined
                                // with " OR ", for example "Q5 = A$Male OR Q5 = A$Female".
                                if (ExpressionfieldText == "")
                                    ExpressionfieldText = "Q" + Obj.QuestionId.ToString() + " " + Obj.OperatorText + " A$" + AnswerString;
                                else
                                    ExpressionfieldText = ExpressionfieldText + " OR Q" + Obj.QuestionId.ToString() + " " + Obj.OperatorText + " A$" + AnswerString;

                                // Quota ids from every item in the group are appended without
                                // removing duplicates, so an id present in two answers is counted
                                // twice in PanelistCount.
                                if (Obj.PanelistQuotaIds != null)
                                {
                                    foreach (int id in Obj.PanelistQuotaIds)
                                    {
                                        outputIDList.Add(id);
                                    }
                                }




                                PanOptionCat = Obj.Questioncategory;

                            }
                            else
                            {

                                // Key change: the finished group is stored before this item starts
                                // a new one. Temp is checked so that an empty accumulator never
                                // produces an element.
                                if (Temp != string.Empty)
                                {
                                    ExpressionOutput expModdal = new ExpressionOutput();
                                    expModdal.ElementId = ElmntCount;
                                    expModdal.ExpressionText = Temp;
                                    // The stored element keeps this list instance; a fresh list is
                                    // created below, so ids added for the next group never leak
                                    // into this element.
                                    expModdal.PanelistIds = outputIDList;
                                    expModdal.QuestionId = Qid;
                                    expModdal.PanelistCount = outputIDList.Count;
                                    expModdal.ExpressionIdText = ExpressionfieldText;
                                    expModdal.Questioncategory = QuestionCat;
                                    exOutPutList.Add(expModdal);
                                }
                               
                                // Accumulators are reset and the element number advances before
                                // the current item is processed as the first member of the new
                                // group.
                                Temp = "";
                                ExpressionfieldText = "";
                                ElmntCount = ElmntCount + 1;
                                outputIDList = new List<int>();

                                // The new key is taken trimmed from the current item, matching the
                                // trimmed comparison used for the following items.
                                Qid = Obj.QuestionId.ToString().Trim();
                                QuestionCat = Obj.Questioncategory.Trim();

                                // Temp was cleared just above, so the first branch always runs
                                // here and the text starts fresh.
                                if (Temp == "")
                                    Temp = Obj.QuestionText.ToString() + " " + Obj.OperatorText + " " + Obj.AnswerText;
                                else
                                    Temp = Temp + " OR " + Obj.QuestionText.ToString() + " " + Obj.OperatorText + " " + Obj.AnswerText;

                                string AnswerString = string.Empty;


                                // Same per-item answer resolution as the same-key branch, applied
                                // to the first item of the new group.
                                List<KeyValuePair<string, object>> ope = new List<KeyValuePair<string, object>>();
                                ope.Add(new KeyValuePair<string, object>("QuestionId", Obj.QuestionId));

                                _Operator = opMg.OperatorGet(ope);

                                if (Obj.OperatorText == "Is filled" || Obj.OperatorText == "Is not filled")
                                {
                                    AnswerString = "";
                                }

                                else if (Obj.OperatorText == "=" || Obj.OperatorText == "!=")
                                {

                                    if (_Operator != null)
                                    {
                                        switch (_Operator.Count > 0 ? _Operator.FirstOrDefault().QuestionTypeID : 0)
                                        {

                                            case 2:
                                                AnswerString = Obj.AnswerText.ToString();
                                                break;

                                            case 1:
                                                AnswerString = Obj.AnswerText.ToString();
                                                break;

                                            case 4:
                                                AnswerString = Obj.AnswerText;
                                                break;


                                            case 3:
                                                AnswerString = Obj.AnswerText;
                                                break;

                                            case 8:


                                            case 7:
                                            case 6:
                                                AnswerString = Obj.AnswerId.ToString();

                                                break;

                                        }
                                    }

                                }

                                else
                                {
                                    if (_Operator != null)
                                    {
                                        switch (_Operator.Count > 0 ? _Operator.FirstOrDefault().QuestionTypeID : 0)
                                        {

                                            case 2:
                                                AnswerString = Obj.AnswerText.ToString();
                                                break;

                                            case 1:
                                                AnswerString = Obj.AnswerText.ToString();
                                                break;

                                            case 4:
                                                AnswerString = Obj.AnswerText;
                                                break;


                                            case 3:
                                                AnswerString = Obj.AnswerText;
                                                break;

                                            case 8:


                                            case 7:
                                            case 6:
                                                AnswerString = Obj.AnswerId.ToString();

                                                break;

                                        }
                                    }

                                }

                                // ExpressionfieldText was also cleared, so this starts the new
                                // group's id text.
                                if (ExpressionfieldText == "")
                                    ExpressionfieldText = "Q" + Obj.QuestionId.ToString() + " " + Obj.OperatorText + " A$" + AnswerString;
                                else
                                    ExpressionfieldText = ExpressionfieldText + " OR Q" + Obj.QuestionId.ToString() + " " + Obj.OperatorText + " A$" + AnswerString;

                                // Quota ids of the new group's first item go into the freshly
                                // created list.
                                if (Obj.PanelistQuotaIds != null)
                                {
                                    foreach (int id in Obj.PanelistQuotaIds)
                                    {
                                        outputIDList.Add(id);
                                    }
                                }

                            }
                        }

                        // The loop only stores a group when the key changes, so the last open
                        // group is stored here after the loop ends.
                        if (Temp != string.Empty)
                        {
                            ExpressionOutput expModdal = new ExpressionOutput();
                            expModdal.ElementId = ElmntCount;
                            expModdal.ExpressionText = Temp;
                            expModdal.PanelistIds = outputIDList;
                            expModdal.PanelistCount = outputIDList.Count;
                            expModdal.QuestionId = Qid;
                            expModdal.ExpressionIdText = ExpressionfieldText;
                            expModdal.Questioncategory = QuestionCat;
                            exOutPutList.Add(expModdal);
                        }
                    }
                }
                else
                {
                    exOutPutList = new List<ExpressionOutput>();
                }
            }

            catch (Exception ex)
            {

                // Logged, then rethrown with a bare throw so that the original stack trace reaches
                // the caller.
                ExceptionLogger.Log(ex);
                throw;
            }
            return exOutPutList;
        }

        /// <summary>
        /// To evaluate the boolean expression
        /// </summary>
        /// <param name="txtExpression"></param>
        /// <param name="outputList"></param>
        /// <returns></returns>
        public int[] ValidateFinalExpression(string txtExpression, List<ExpressionOutput> outputList)
        {
            string _exppreesion = string.Empty;
            ExpressionEvaluator ev = new ExpressionEvaluator();
            // Default result is a one-element array holding 0. It is returned unchanged when the
            // rewritten expression has no operator, or when outputList is null.
            int[] _evaluatedResultArray = new int[1];
            try
            {
                // "Element1 AND Element2" becomes "1 AND 2"; elements are referenced by number
                // only after this point.
                _exppreesion = txtExpression.Replace("Element", "");
                // Parentheses are padded with spaces so the split on single spaces isolates them
                // as separate tokens, for example "(1 OR 2)" becomes "( 1 OR 2 )".
                _exppreesion = _exppreesion.Replace("(", "( ").Replace(")", " )");
                string[] arrayTemp = _exppreesion.Split(' ');
                string updatedExpreesion = "";
                for (int iCount = 0; iCount < arrayTemp.Length; iCount++)
                {
                    // Numeric tokens are replaced by their letters, so 1 becomes "A" and 2 becomes
                    // "B". Keywords and parentheses pass through unchanged.
                    if (arrayTemp[iCount] != "AND" && arrayTemp[iCount] != "OR" && arrayTemp[iCount] != "NOT")
                    {
                        if (Microsoft.VisualBasic.Information.IsNumeric(arrayTemp[iCount]))
                        {
                            arrayTemp[iCount] = Number2String(Convert.ToInt32(arrayTemp[iCount].ToString()), true);
                        }

                    }
                    if (Microsoft.VisualBasic.Information.IsNumeric(arrayTemp[iCount]))
                    {
                        arrayTemp[iCount] = Number2String(Convert.ToInt32(arrayTemp[iCount].ToString()), true);
                    }

                    // Tokens are concatenated with no separator. Tracing "1 AND 2" gives "A",
                    // "AND", "B" and then "AANDB", which the replacements below turn into "A&&B".
                    if (updatedExpreesion == "")
                        updatedExpreesion = arrayTemp[iCount];
                    else
                        updatedExpreesion = updatedExpreesion + arrayTemp[iCount];
                }
                _exppreesion = updatedExpreesion;
                // Keywords are mapped to the symbols ExpressionEvaluator takes: AND to &&, OR to
                // ||, and NOT to !=.
                _exppreesion = _exppreesion.Replace("AND", "&&").Replace("OR", "||").Replace("NOT", "!=");

                // A bare single element such as "Element3" contains no operator, so it is not
                // evaluated and the default array is returned.
                if (_exppreesion.Contains("&&") || _exppreesion.Contains("||") || _exppreesion.Contains("!="))
                    if (_exppreesion.Contains("&&") || _exppreesion.Contains("||") || _exppreesion.Contains("!="))
                    {
                        // The whole expression is wrapped in parentheses before conversion, for
                        // example "A&&B" becomes "(A&&B)".
                        _exppreesion = "(" + _exppreesion + ")";
                        List<ExpressionEvaluator.AtomicExpression> theinFix = new List<ExpressionEvaluator.AtomicExpression>();
                        // The list returned by Postfix is later passed to Evaluate together with
                        // the lookup table of variables.
                        theinFix = ev.Postfix(_exppreesion);
                        Dictionary<string, object> Lu = new Dictionary<string, object>();
                        if (outputList != null)
                        {
                            foreach (ExpressionOutput Obj in outputList)
                            {
                                // Each key is the same letter the expression uses for that
                                // element, and each value is a copy of the element's panelist ids
                                // as an int array. Two elements with the same ElementId make
                                // Dictionary.Add throw, and that error is logged and rethrown.
                                Lu.Add(Number2String(Convert.ToInt32(Obj.ElementId), true), (object)GetIntRepondentList(Obj.PanelistIds));

                            }

                            // The evaluator's result is cast to int[]; any other result type
                            // throws InvalidCastException, which the catch logs and rethrows.
                            _evaluatedResultArray = (int[])ev.Evaluate(theinFix, Lu);
                        }
                    }

                return _evaluatedResultArray;
            }
            catch (Exception excep)
            {

                ExceptionLogger.Log(excep);
                throw;
            }
        }
        /// <summary>
        /// To Evaluate Number to string
        /// </summary>
        /// <param name="number"></param>
        /// <param name="isCaps"></param>
        /// <returns>string</returns>
        public String Number2String(int number, bool isCaps)
        {
            // Offset from ASCII 'A' (65) or 'a' (97): 1 gives 'A', 26 gives 'Z'. Only 1 to 26 map
            // to letters; in caps, 27 gives '[' and 0 gives '@'.
            char c = (char)((isCaps ? 65 : 97) + (number - 1));
            return c.ToString();
        }

        /// <summary>
        /// to Get Integer array
        /// </summary>
        /// <param name="objlist"></param>
        public int[] GetIntRepondentList(List<int> objlist)
        {
            // Copies the list into a new array of the same length in list order, so later changes
            // to the list do not affect the array. A null list throws.
            int[] intarray = new int[objlist.Count];
            int start = 0;
            objlist.CopyTo(intarray);
            return intarray;
        }


        /// <summary>
        /// Get list of integers
        /// </summary>
        /// <param name="objlist"></param>
        /// <returns></returns>
        protected List<int> GetListRepondent(int[] objlist)
        {
            // Copies the array into a new list, keeping order and duplicates; a null array throws.
            List<int> resplist = new List<int>();

            for (int iCount = 0; iCount < objlist.Length; iCount++)
            {

                resplist.Add(objlist[iCount]);
            }

            return resplist;
        }
       
        /// <summary>
        /// Query output
        /// </summary>
        /// <param name="dtTemp"></param>
        /// <param name="listTemp"></param>
        /// <param name="sizeneeded"></param>
        /// <param name="OverallPanelistids"></param>
        /// <returns></returns>
        public List<QueryOutput> GenerateOutPutList(DataTable dtTemp, List<QueryOutput> listTemp, int sizeneeded, List<SamplingPanelists> OverallPanelistids,List<ExpressionOutput> expressionList,DataTable dtExpression,int sampleId)
        {
            try
            {

                // An options table with no rows returns listTemp untouched.
                if (dtTemp.Rows.Count > 0)
                {
                    if (dtTemp.Rows.Count > 0)
                    {
                        DataColumn AnsText = dtTemp.Columns["Options"];
                        DataColumn ChoiceId = dtTemp.Columns["ID"];
                        DataColumn QusId = dtTemp.Columns["QuestionId"];
                        DataColumn PanelistCounts = dtTemp.Columns["Count"];
                        DataColumn QuotaPercent = dtTemp.Columns["Quota"];
                        DataColumn Isopenendd = dtTemp.Columns["IsOpenEnded"];
                        List<int> opList = new List<int>();
                        List<int> opIdlist = new List<int>();
                        PanelistQueryOutput pQuery = new PanelistQueryOutput();
                        // Open-ended rows are sized at 100 percent of sizeneeded instead of the
                        // row's Quota value.
                        int Quota = 100;

                        foreach (DataRow rowObj in dtTemp.Rows)
                        {
                            QueryOutput qusList = new QueryOutput();
                            // Matches on question id, answer text compared as strings, and a
                            // panelist count equal to the row's Count column; the first match
                            // wins. When Find returns null, the member accesses below throw, and
                            // the error is logged and rethrown.
                            qusList = listTemp.Find(Qus => Qus.QuestionId == Convert.ToInt32(rowObj[QusId]) && Qus.AnswerText.ToStringSafe() == rowObj[AnsText].ToStringSafe() && Qus.PanelistIds.Count ==Convert.ToInt32(rowObj[PanelistCounts]));

                            if (Convert.ToBoolean(rowObj[Isopenendd]))
                            {
                                // Candidate ids come from the matched item and are narrowed
                                // against the overall sampling panelists inside
                                // GetPanelistByPercent.
                                pQuery = GetPanelistByPercent(qusList.PanelistIds, qusList.QuestionId, Convert.ToBoolean(rowObj[Isopenendd]), Convert.ToInt32(Quota), sizeneeded, OverallPanelistids,expressionList,dtExpression,sampleId);
                            }
                            else
                            {
                                pQuery = GetPanelistByPercent(qusList.PanelistIds, qusList.QuestionId, Convert.ToBoolean(rowObj[Isopenendd]), Convert.ToInt32(rowObj[QuotaPercent]), sizeneeded, OverallPanelistids,expressionList,dtExpression,sampleId);
                            }
                            if ((pQuery) != null)
                            {
                                // Results are written onto the matched object that lives inside
                                // listTemp, so the list returned at the end carries them; no new
                                // items are created.
                                qusList.PanelistQuotaIds = pQuery.PanelistQuotaIds;
                                qusList.AllPanelistQuotaIds = pQuery.AllPanelistQuotaIds;
                            }


                            // The row's quota percent is stored even for open-ended rows, although
                            // their selection above used 100.
                            qusList.QuotaPersent = Convert.ToInt32(rowObj[QuotaPercent]);



                        }
                    }
                }
            }
            catch (Exception excep)
            {
                ExceptionLogger.Log(excep);

                throw;
            }
            return listTemp;
        }

        /// <summary>
        /// To generate Datatable
        /// </summary>
        /// <param name="queryOutputList"></param>
        /// <param name="overallCount"></param>
        /// <returns></returns>
        public System.Data.DataTable GenerateDatatable(List<QueryOutput> queryOutputList, int overallCount, List<SelectionCriteriaQuotaDistribution> Listquota = null)
        {
            // An empty input returns this DataTable with no columns; a null input throws, and the
            // error is logged and rethrown.
            DataTable dt = new DataTable();

            try
            {
                if (queryOutputList.Count > 0)
                {
                    dt = new DataTable();
                    // Auto-increment ID counting 1, 2, 3; the null passed first in each Rows.Add
                    // lets the column assign its next value.
                    DataColumn AutoId = new DataColumn("ID", typeof(int));
                    AutoId.AutoIncrement = true;
                    AutoId.AutoIncrementSeed = 1;
                    AutoId.AutoIncrementStep = 1;
                    dt.Columns.Add(AutoId);

                    // Column order matches the Rows.Add arguments below: question text, question
                    // id, answer text, answer id, quota, panelist count, per-answer quota count,
                    // the overallCount argument, then the computed flag stored in IsOpenEnded.
                    dt.Columns.Add("Criteria", typeof(string));
                    dt.Columns.Add("QuestionId", typeof(int));
                    dt.Columns.Add("Options", typeof(string));
                    dt.Columns.Add("AnswerChoiceId", typeof(int));
                    dt.Columns.Add("Quota", typeof(string));
                    dt.Columns.Add("Count", typeof(int));
                    dt.Columns.Add("QlevelCount", typeof(decimal));
                    dt.Columns.Add("OverallCount", typeof(decimal));
                    dt.Columns.Add("IsOpenEnded", typeof(bool));

                    foreach (QueryOutput outputObj in queryOutputList)
                    {
                        // Flag rules: a single-item list is always flagged; free text with
                        // AnswerId 0, no '-', outside "Internal Fields" and not empty is flagged;
                        // a hyphenated Internal Fields value is not; anything else is flagged only
                        // if its question appears once in the list.
                        bool addStaticcount = false;
                        if (queryOutputList.Count == 1)
                        {
                            addStaticcount = true;
                        }
                        else
                        {
                            if (outputObj.AnswerId == 0 && !outputObj.AnswerText.ToStringSafe().Contains('-') && outputObj.QuestioncategoryText.ToLower() != "Internal Fields".ToLower() && outputObj.AnswerText.ToStringSafe() != string.Empty)
                            {
                                addStaticcount = true;
                            }
                            else if (outputObj.AnswerText.ToStringSafe().Contains('-') && outputObj.QuestioncategoryText.ToLower() == "Internal Fields".ToLower() && outputObj.AnswerId == 0 && outputObj.AnswerText.ToStringSafe() != string.Empty)
                            {
                                addStaticcount = false;
                            }
                            else
                            {
                                // Counts every item with this question id, the current one
                                // included. For example, Q3 with answers 10 and 11 gives 2, so
                                // neither row is flagged, while a lone Q9 gives 1 and is flagged.
                                var AnsList = queryOutputList.Where(qus => qus.QuestionId == outputObj.QuestionId).Select(qus => qus.AnswerId);
                                if (AnsList.Count() > 1)
                                    addStaticcount = false;
                                else
                                    addStaticcount = true;
                            }
                        }
                        // UniverseSize counts selected quota ids and OverallCount counts matching
                        // panelists; each falls back to 0 when its list is null.
                        int UniverseSize; int OverallCount;
                        if (outputObj.PanelistQuotaIds != null)
                            UniverseSize = outputObj.PanelistQuotaIds.Count;
                        else
                            UniverseSize = 0;

                        if (outputObj.PanelistIds != null)
                            OverallCount = outputObj.PanelistIds.Count;
                        else
                            OverallCount = 0;

                        if (addStaticcount)
                        {
                            OverallCount = outputObj.PanelistIds.Count;
                        }
                        // With a distribution list, quota and per-answer count come from its first
                        // entry with the same question and answer id, or from the same question
                        // and answer text when AnswerId is 0. Items with no matching entry get no
                        // row.
                        if (Listquota != null && Listquota.Count>0)
                        {
                            var Countlist  = Listquota.Where(lt => lt.QuestionID == outputObj.QuestionId & lt.AnswerChoiceID == outputObj.AnswerId).Select(lt =>new {lt.Quota,lt.Counts}).FirstOrDefault();
                            if (outputObj.AnswerId==0)
                            {
                                Countlist = Listquota.Where(lt => lt.QuestionID == outputObj.QuestionId & lt.AnswerChoiceText == outputObj.AnswerText).Select(lt => new {lt.Quota,lt.Counts}).FirstOrDefault();
                            }
                            if (Countlist != null)
                            {
                                dt.Rows.Add(null, outputObj.QuestionText, outputObj.QuestionId, outputObj.AnswerText.ToStringSafe(), outputObj.AnswerId, Convert.ToInt32(Countlist.Quota), OverallCount, Countlist.Counts.ToIntSafe(), overallCount, addStaticcount);
                            }
                                
                        }
                        else
                        {
                            // Without a distribution list, the quota percent and the selected
                            // quota id count come from the item itself.
                            dt.Rows.Add(null, outputObj.QuestionText, outputObj.QuestionId, outputObj.AnswerText.ToStringSafe(), outputObj.AnswerId, outputObj.QuotaPersent, OverallCount, UniverseSize, overallCount, addStaticcount);
                        }

                    }
                }
            }
            catch (Exception excep)
            {
                ExceptionLogger.Log(excep);

                throw;
            }
            return dt;
        }

        /// <summary>
        /// To generate Datatable
        /// </summary>
        /// <param name="queryOutputList"></param>
        /// <param name="overallCount"></param>
        /// <returns></returns>
        public System.Data.DataTable GenerateDatatableNested(List<QueryOutput> queryOutputList, int overallCount, List<SelectionCriteriaNestedQuotaDistribution> Listquota = null)
        {
            // Builds the same table as GenerateDatatable with the same flag rules; only the
            // distribution lookup differs.
            DataTable dt = new DataTable();

            try
            {
                if (queryOutputList.Count > 0)
                {
                    dt = new DataTable();
                    DataColumn AutoId = new DataColumn("ID", typeof(int));
                    AutoId.AutoIncrement = true;
                    AutoId.AutoIncrementSeed = 1;
                    AutoId.AutoIncrementStep = 1;
                    dt.Columns.Add(AutoId);

                    dt.Columns.Add("Criteria", typeof(string));
                    dt.Columns.Add("QuestionId", typeof(int));
                    dt.Columns.Add("Options", typeof(string));
                    dt.Columns.Add("AnswerChoiceId", typeof(int));
                    dt.Columns.Add("Quota", typeof(string));
                    dt.Columns.Add("Count", typeof(int));
                    dt.Columns.Add("QlevelCount", typeof(decimal));
                    dt.Columns.Add("OverallCount", typeof(decimal));
                    dt.Columns.Add("IsOpenEnded", typeof(bool));

                    foreach (QueryOutput outputObj in queryOutputList)
                    {
                        bool addStaticcount = false;
                        if (queryOutputList.Count == 1)
                        {
                            addStaticcount = true;
                        }
                        else
                        {
                            if (outputObj.AnswerId == 0 && !outputObj.AnswerText.ToStringSafe().Contains('-') && outputObj.QuestioncategoryText.ToLower() != "Internal Fields".ToLower() && outputObj.AnswerText.ToStringSafe() != string.Empty)
                            {
                                addStaticcount = true;
                            }
                            else if (outputObj.AnswerText.ToStringSafe().Contains('-') && outputObj.QuestioncategoryText.ToLower() == "Internal Fields".ToLower() && outputObj.AnswerId == 0 && outputObj.AnswerText.ToStringSafe() != string.Empty)
                            {
                                addStaticcount = false;
                            }
                            else
                            {
                                var AnsList = queryOutputList.Where(qus => qus.QuestionId == outputObj.QuestionId).Select(qus => qus.AnswerId);
                                if (AnsList.Count() > 1)
                                    addStaticcount = false;
                                else
                                    addStaticcount = true;
                            }
                        }

                        int UniverseSize; int OverallCount;
                        if (outputObj.PanelistQuotaIds != null)
                            UniverseSize = outputObj.PanelistQuotaIds.Count;
                        else
                            UniverseSize = 0;

                        if (outputObj.PanelistIds != null)
                            OverallCount = outputObj.PanelistIds.Count;
                        else
                            OverallCount = 0;

                        if (addStaticcount)
                        {
                            OverallCount = outputObj.PanelistIds.Count;
                        }
                        if (Listquota != null && Listquota.Count > 0)
                        {
                            // Distribution entries hold ids as strings, so question and answer ids
                            // are converted with ToStringSafe before comparing, and the per-answer
                            // count comes from QlevelCount.
                            var Countlist = Listquota.Where(lt => lt.QuestionID == outputObj.QuestionId.ToStringSafe() & lt.AnswerChoiceID == outputObj.AnswerId.ToStringSafe()).Select(lt => new { lt.Quota, lt.QlevelCount }).FirstOrDefault();
                            if (outputObj.AnswerId == 0)
                            {
                                Countlist = Listquota.Where(lt => lt.QuestionID == outputObj.QuestionId.ToStringSafe() & lt.AnswerChoiceText == outputObj.AnswerText).Select(lt => new { lt.Quota, lt.QlevelCount }).FirstOrDefault();
                            }
                            if (Countlist != null)
                            {
                                dt.Rows.Add(null, outputObj.QuestionText, outputObj.QuestionId, outputObj.AnswerText.ToStringSafe(), outputObj.AnswerId, Convert.ToInt32(Countlist.Quota), OverallCount, Countlist.QlevelCount.ToIntSafe(), overallCount, addStaticcount);
                            }
                        }
                        else
                        {
                            // Without a distribution list, values come from the item exactly as in
                            // GenerateDatatable.
                            dt.Rows.Add(null, outputObj.QuestionText, outputObj.QuestionId, outputObj.AnswerText.ToStringSafe(), outputObj.AnswerId, outputObj.QuotaPersent, OverallCount, UniverseSize, overallCount, addStaticcount);
                        }

                    }
                }
            }
            catch (Exception excep)
            {
                ExceptionLogger.Log(excep);

                throw;
            }
            return dt;
        }


        /// <summary>
        /// To get the panelist ids for a quota percentage
        /// </summary>
        /// <param name="PanelistIds"></param>
        /// <param name="Percentage"></param>
        /// <param name="sizeneeded"></param>
        /// <returns></returns>
        public PanelistQueryOutput GetPanelistByPercent(List<int> PanelistIds, int QuestionId, bool isopenEnded, int Percentage, int sizeneeded, List<SamplingPanelists> overallPanelistIds,List<ExpressionOutput> expressionList,DataTable dtExpression,int sampleId)
        {
            SelectionCriteriaManager selectionCriteriaManager = new SelectionCriteriaManager();

            List<int> PanelistIntList = new List<int>();
            PanelistQueryOutput PanelistObj = new PanelistQueryOutput();
            int Count;

            Random rand = new Random();
            string ExpressionfieldText = string.Empty;
            List<int> unassignedlist = new List<int>();
            List<ExpressionOutput> qExpressionListList = new List<ExpressionOutput>();
            try
            {
                // Target size uses integer division, which truncates: 30 percent of 55 gives 1650
                // / 100 = 16, and 0 percent or an empty sample gives 0.
                Count = Percentage * sizeneeded / 100;
                // The overall pool is every sampling panelist except those whose id is 0.
                IEnumerable<int> overallPanelistIdlist = overallPanelistIds.Where(Qus => Qus.PanelistId != 0).Select(Qus => Qus.PanelistId);

                // Intersect keeps the order of PanelistIds and drops duplicates, so each id
                // appears once. The query is deferred and is re-run at each Count() call and each
                // list copy below.
                IEnumerable<int> intersectedlist = PanelistIds.Intersect(overallPanelistIdlist);
                if (intersectedlist != null)
                {
                    // Fewer candidates than the target: all of them are selected, and
                    // AllPanelistQuotaIds stays null to show the full pool equals the selection.
                    if (intersectedlist.Count() < Count)
                    {
                        PanelistObj.AllPanelistQuotaIds = null;
                        PanelistIntList = new List<int>(intersectedlist);
                        PanelistObj.PanelistQuotaIds = PanelistIntList;

                    }
                    else if (intersectedlist.Count() == Count)
                    {
                        // Exact fit: the selected list and the full list hold the same ids but are
                        // separate list instances.
                        PanelistIntList = new List<int>(intersectedlist);
                        PanelistObj.PanelistQuotaIds = PanelistIntList;
                        PanelistObj.AllPanelistQuotaIds = new List<int>(intersectedlist);
                    }
                    else if (intersectedlist.Count() > Count)
                    {
                        // Surplus: the first Count ids, in PanelistIds order, are selected, and
                        // every candidate is kept in AllPanelistQuotaIds. For example, 40
                        // candidates with a target of 16 select the first 16 and keep all 40.
                        PanelistIntList = new List<int>(intersectedlist);
                        PanelistIntList = PanelistIntList.GetRange(0, Count);
                        PanelistObj.AllPanelistQuotaIds = new List<int>(intersectedlist);
                        PanelistObj.PanelistQuotaIds = PanelistIntList;
                    }
                }
            }
            catch (Exception excep)
            {

                ExceptionLogger.Log(excep);
                throw;
            }
            // Always returns an object; when no branch runs, both id lists keep whatever the new
            // PanelistQueryOutput holds by default.
            return PanelistObj;
        }
    }
}
