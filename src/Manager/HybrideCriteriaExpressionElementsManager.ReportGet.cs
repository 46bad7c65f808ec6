/*
 * Turns stored criteria expression elements into report rows. Each row carries the question,
 * operator and answer, plus the panelist IDs that match that one criterion. Both methods load the
 * elements through the inherited Get and look up each element's category name. They then route on
 * that name ("Internal Fields", "Hybrid", or anything else as a profiling question), on the
 * operator text, and on a question type read from operator records. That routing decides which
 * answer value goes to the panelist query. The first method passes a market and keeps a base
 * count; the second follows the same routing without either. Every element costs several separate
 * data calls, and any exception is logged and rethrown instead of returning a partial list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PMSBL.Entity;
using PMSDAL.Interfaces;

namespace PMSBL.Manager
{
    public partial class HybrideCriteriaExpressionElementsManager : BaseParentChildEntity<HybrideCriteriaExpressionElements>
    {
        /// <summary>
        /// Returns at most one QueryOutput per element, in the order Get yields them. Elements the
        /// routing below skips get no row, so the result can be shorter than the element list. It
        /// is an empty list, not null, when Get finds nothing. The list parameter serves only as
        /// the filter for Get. Marketid goes unchanged into every PanelistByCountCriteriaGet call.
        /// </summary>
        public List<QueryOutput> HybrideCriteriaExpressionElementsForReportGet(List<KeyValuePair<string, object>> list, int Marketid)
        {
            // Set on this manager before Get runs, so the flag is in effect for the element query;
            // nothing here resets it, so it stays true on the instance afterwards.
            AppendGetSetAfterProcName = true;
            // The helper managers are created once per call and reused for every element.
            // objQueryOutPut, lstOprator and strQuestioncategoryText are also declared outside the
            // loop and reassigned as each element is handled.
            OperatorManager _OperatorManager = new OperatorManager();
            PanelistProfilingDataManager _PanelistProfilingDataManager = new PanelistProfilingDataManager();
            QuestionCategoryManager _QuestionCatgoryManager = new QuestionCategoryManager();
            QueryOutput objQueryOutPut = null;
            List<Operator> lstOprator = null;
            string strQuestioncategoryText = string.Empty;
            List<QuestionCategory> lstQcatgTxt = null;
            // Starts empty and only grows through Add inside the routing branches, which is why
            // callers never receive null from this method.
            List<QueryOutput> lstQueryOutput = new List<QueryOutput>();

            List<InternalFields> list_IF = new List<InternalFields>();
            InternalFieldManager _InternalFieldsManager = new InternalFieldManager();
            // Every data-layer call sits inside this try, so a failure in any lookup for any
            // element aborts the whole report through the catch at the end.
            try
            {

                // Loads the criteria expression elements that match the caller's key/value filter;
                // each one is then handled on its own.
                List<HybrideCriteriaExpressionElements> lst = Get(list);
                // This guard covers both a null and an empty result from Get; either way the loop
                // is skipped and the empty result list is returned.
                if (lst != null && lst.Count > 0)
                {
                    foreach (HybrideCriteriaExpressionElements item in lst)
                    {
                        // A fresh row is built for each element, but it is added to the result
                        // only after a panelist query has run for it. An element that falls
                        // through every branch leaves no trace in the output.
                        objQueryOutPut = new QueryOutput();
                        objQueryOutPut.QuestionId = item.QuestionId;
                        objQueryOutPut.QuestionText = item.QuestionText;
                        objQueryOutPut.OperatorText = item.OperatorText;
                        objQueryOutPut.AnswerId = item.AnswerChoiceId;
                        objQueryOutPut.AnswerText = item.AnswerText;
                        // Questioncategory holds the raw category id as text;
                        // QuestioncategoryText, set below, holds the name looked up from it. Only
                        // the name is used for routing.
                        objQueryOutPut.Questioncategory = item.Category.ToString();
                        // The parameter variable is reused to carry each lookup's arguments.
                        // Assigning a new list only rebinds the local, so the caller's filter list
                        // is not modified.
                        list = new List<KeyValuePair<string, object>>();
                        list.Add(new KeyValuePair<string, object>("ID", item.Category));
                        // Resolves the category id by passing it under the "ID" key.
                        lstQcatgTxt = _QuestionCatgoryManager.QuestionCategoryGet(list);
                        if (lstQcatgTxt != null)
                        {
                            // Only the first category record is used. FirstOrDefault gives null on
                            // an empty list, which makes the name an empty string; that matches
                            // neither named category and sends the element down the profiling
                            // branch.
                            QuestionCategory dt = lstQcatgTxt.FirstOrDefault();
                            strQuestioncategoryText = dt != null ? dt.CategoryName : string.Empty;
                        }

                        // Set before routing, so every row added below carries the category name,
                        // Hybrid rows included.
                        objQueryOutPut.QuestioncategoryText = strQuestioncategoryText;

                        // The trimmed name is compared exactly and case-sensitively. " Hybrid "
                        // reaches the Hybrid branch, but "hybrid" or "Internal fields" fall
                        // through to the profiling-question branch.
                        if (strQuestioncategoryText.Trim() == "Internal Fields")
                        {
                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("ID", item.QuestionId));
                            // For internal fields, the element's QuestionId is passed as the
                            // internal field's ID. If nothing comes back (a null list or no first
                            // record), the element is skipped without a row.
                            list_IF = _InternalFieldsManager.InternalFieldsGet(list);
                            if (list_IF != null)
                            {
                                // Only the first internal field record counts; any further records
                                // returned for the same ID are ignored.
                                InternalFields _IFS = list_IF.FirstOrDefault();
                                
                                if (_IFS != null)
                                {
                                    // For internal fields, operators are fetched by the field
                                    // record's QuestionTypeId. The profiling branch further down
                                    // fetches them by QuestionId instead.
                                    list = new List<KeyValuePair<string, object>>();
                                    list.Add(new KeyValuePair<string, object>("QuestionTypeId", _IFS.QuestionTypeId));
                                    // lstOprator is reassigned here for each internal-field
                                    // element that has a record, so the type checks below read
                                    // this element's operators.
                                    lstOprator = _OperatorManager.OperatorGet(list);
                                    
                                    // Presence checks need no answer value, so an empty string
                                    // goes as the answer and the operator list is not consulted.
                                    // Every internal field that has a record therefore produces a
                                    // row for these two operators.
                                    if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                    {
                                        int PanelistBaseCount;
                                        // QuestionId goes through Convert.ToInt32. A value it
                                        // cannot convert throws, and the catch below logs and
                                        // rethrows it, which ends the whole report.
                                        List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                        // When the call returns null, PanelistIds keeps whatever
                                        // default QueryOutput gives it; only a non-null list
                                        // replaces it.
                                        if (iPanelistId != null)
                                            objQueryOutPut.PanelistIds = iPanelistId;
                                        // PanelistBaseCount is an out argument, so the call always
                                        // assigns it. It is copied into the row even when the
                                        // returned id list was null.
                                        objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                        // The row is added inside each branch right after its own
                                        // query, so an element yields exactly one row or none.
                                        lstQueryOutput.Add(objQueryOutPut);
                                    }
                                    else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                    {
                                        // A null operator list stops the element here with no row;
                                        // the presence-check branch above never reaches this
                                        // guard.
                                        if (lstOprator != null)
                                        {
                                            // The question type is read from the first operator
                                            // record. An empty operator list yields 0 instead of
                                            // calling FirstOrDefault on nothing.
                                            int iQuestionTypeId = lstOprator.Count > 0 ? lstOprator.FirstOrDefault().QuestionTypeID : 0;
                                            // Textbox elements produce no row. Neither does any
                                            // type id not named in the branches below, since the
                                            // chain has no final else.
                                            if (iQuestionTypeId != (int)QuestionTypeEnum.Textbox)
                                            {
                                                // Single response and numeric textbox questions send
                                                // AnswerText as the answer, together with the
                                                // operator, the category id via ToStringSafe, an
                                                // empty category name and the market.
                                                if (iQuestionTypeId == (int)QuestionTypeEnum.Single_Response || iQuestionTypeId == (int)QuestionTypeEnum.Textbox_Numeric)
                                                {
                                                    int PanelistBaseCount;
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                                else if (iQuestionTypeId == (int)QuestionTypeEnum.Place_Holder)
                                                {
                                                    int PanelistBaseCount;
                                                    // Placeholder questions are handled like single
                                                    // response: the stored answer text goes to the query
                                                    // unchanged.
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                                else if (iQuestionTypeId == (int)QuestionTypeEnum.Multi_Response)
                                                {
                                                    int PanelistBaseCount;
                                                    // Multi response also sends AnswerText as one
                                                    // string, exactly as stored on the element, rather
                                                    // than the answer choice id.
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                                else if (iQuestionTypeId == (int)QuestionTypeEnum.Dropdown || iQuestionTypeId == (int)QuestionTypeEnum.Boolean || iQuestionTypeId == (int)QuestionTypeEnum.Scale)
                                                {
                                                    int PanelistBaseCount;
                                                    // Dropdown, Boolean and Scale send the answer choice
                                                    // id as text instead of the answer text. An element
                                                    // with AnswerChoiceId 12 sends "12", while a
                                                    // Single_Response element with AnswerText "Yes"
                                                    // sends "Yes".
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Any operator text other than the four tested above
                                        // repeats the same type dispatch as "=" and "!=".
                                        // Supporting a new question type therefore means editing
                                        // both blocks, plus their twins in the profiling branch
                                        // and in the second method.
                                        if (lstOprator != null)
                                        {
                                            // Same derivation as in the "=" block: the first
                                            // operator's QuestionTypeID, or 0 when the list is
                                            // empty.
                                            int iQuestionTypeId = lstOprator.Count > 0 ? lstOprator.FirstOrDefault().QuestionTypeID : 0;
                                            if (iQuestionTypeId != (int)QuestionTypeEnum.Textbox)
                                            {
                                                if (iQuestionTypeId == (int)QuestionTypeEnum.Single_Response || iQuestionTypeId == (int)QuestionTypeEnum.Textbox_Numeric)
                                                {
                                                    int PanelistBaseCount;
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                                else if (iQuestionTypeId == (int)QuestionTypeEnum.Place_Holder)
                                                {
                                                    int PanelistBaseCount;
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                                else if (iQuestionTypeId == (int)QuestionTypeEnum.Multi_Response)
                                                {
                                                    int PanelistBaseCount;
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                                else if (iQuestionTypeId == (int)QuestionTypeEnum.Dropdown || iQuestionTypeId == (int)QuestionTypeEnum.Boolean || iQuestionTypeId == (int)QuestionTypeEnum.Scale)
                                                {
                                                    int PanelistBaseCount;
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (strQuestioncategoryText.Trim() == "Hybrid")
                        {
                            int PanelistBaseCount;
                            // Hybrid elements skip the operator and type lookups entirely. The
                            // answer text is always sent, and the category goes through ToString
                            // rather than ToStringSafe. The resolved category name is passed as
                            // the fifth argument, where every other branch passes an empty string.
                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strQuestioncategoryText, Marketid, out PanelistBaseCount);
                            if (iPanelistId != null)
                                objQueryOutPut.PanelistIds = iPanelistId;
                            objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                            lstQueryOutput.Add(objQueryOutPut);
                        }
                        else // for Panelist profiling qestions
                        {
                            // Any category other than the two named ones, including an empty name,
                            // is handled as a profiling question.
                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                            lstOprator = _OperatorManager.OperatorGet(list);
                            // The presence check comes before the operator list is read. "Is
                            // filled" and "Is not filled" therefore always yield a row for
                            // profiling questions, even when no operators were found.
                            if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                            {
                                int PanelistBaseCount;
                                // Same arguments as the internal-field presence check: an empty
                                // answer, the category id via ToStringSafe, no category name and
                                // the caller's market.
                                List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                if (iPanelistId != null)
                                    objQueryOutPut.PanelistIds = iPanelistId;
                                objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                lstQueryOutput.Add(objQueryOutPut);
                            }
                            else if (item.OperatorText == "=" || item.OperatorText == "!=")
                            {
                                if (lstOprator != null)
                                {
                                    // Here the type comes from operators fetched by QuestionId. If
                                    // those operators carry the Dropdown type id, an "=" element
                                    // takes the choice-id branch below and sends its
                                    // AnswerChoiceId.
                                    int iQuestionTypeId = lstOprator.Count > 0 ? lstOprator.FirstOrDefault().QuestionTypeID : 0;
                                    if (iQuestionTypeId != (int)QuestionTypeEnum.Textbox)
                                    {
                                        if (iQuestionTypeId == (int)QuestionTypeEnum.Single_Response || iQuestionTypeId == (int)QuestionTypeEnum.Textbox_Numeric)
                                        {
                                            int PanelistBaseCount;
                                            // For an "=" element on a Single_Response question
                                            // with AnswerText "Yes", this call receives "Yes", the
                                            // operator "=", the category id text, an empty
                                            // category name and Marketid.
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                        else if (iQuestionTypeId == (int)QuestionTypeEnum.Place_Holder)
                                        {
                                            int PanelistBaseCount;
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                        else if (iQuestionTypeId == (int)QuestionTypeEnum.Multi_Response)
                                        {
                                            int PanelistBaseCount;
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                        else if (iQuestionTypeId == (int)QuestionTypeEnum.Dropdown || iQuestionTypeId == (int)QuestionTypeEnum.Boolean || iQuestionTypeId == (int)QuestionTypeEnum.Scale)
                                        {
                                            int PanelistBaseCount;
                                            // As in the internal-field branch, choice-based types
                                            // send the answer choice id, while the text-based
                                            // types above send the answer text.
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Operators other than the presence checks, "=" and "!=" dispatch
                                // exactly as the block above, so the two blocks must stay in step.
                                if (lstOprator != null)
                                {
                                    int iQuestionTypeId = lstOprator.Count > 0 ? lstOprator.FirstOrDefault().QuestionTypeID : 0;
                                    if (iQuestionTypeId != (int)QuestionTypeEnum.Textbox)
                                    {
                                        if (iQuestionTypeId == (int)QuestionTypeEnum.Single_Response || iQuestionTypeId == (int)QuestionTypeEnum.Textbox_Numeric)
                                        {
                                            int PanelistBaseCount;
                                            // Text-based types in this fallback block pass
                                            // AnswerText, just as in the "=" block.
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                        else if (iQuestionTypeId == (int)QuestionTypeEnum.Place_Holder)
                                        {
                                            int PanelistBaseCount;
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                        else if (iQuestionTypeId == (int)QuestionTypeEnum.Multi_Response)
                                        {
                                            int PanelistBaseCount;
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                        else if (iQuestionTypeId == (int)QuestionTypeEnum.Dropdown || iQuestionTypeId == (int)QuestionTypeEnum.Boolean || iQuestionTypeId == (int)QuestionTypeEnum.Scale)
                                        {
                                            int PanelistBaseCount;
                                            // Last branch of the profiling path. An element that
                                            // reaches the type checks with a Textbox type or an
                                            // unlisted type id gets no row.
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCountCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToStringSafe(), "", Marketid, out PanelistBaseCount);
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            objQueryOutPut.TotalPanelistBaseCount = PanelistBaseCount;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception goes to the shared logger before being rethrown, so the failure is
                // recorded even when a caller handles it.
                PMSLIB.ExceptionLogger.Log(ex);
                // A bare throw rethrows the same exception with its original stack trace. Rows
                // built for earlier elements are discarded with the local list.
                throw;
            }
            // Reached only when no exception escaped; the list holds the rows for qualifying
            // elements in their original order.
            return lstQueryOutput;
        }

        /// <summary>
        /// Same dispatch as HybrideCriteriaExpressionElementsForReportGet, but it calls
        /// PanelistByCriteriaGet. That call takes no market and returns no base
        /// count, so TotalPanelistBaseCount is never set here. Any change to the branching or to
        /// which answer value is sent should be mirrored in both methods.
        /// </summary>
        public List<QueryOutput> HybrideCriteriaExpressionElementsForReportGetForNewBucket(List<KeyValuePair<string, object>> list)
        {
            // Same setup as the report method. The flag is set before Get, so it applies to the
            // element query here as well.
            AppendGetSetAfterProcName = true;
            OperatorManager _OperatorManager = new OperatorManager();
            PanelistProfilingDataManager _PanelistProfilingDataManager = new PanelistProfilingDataManager();
            QuestionCategoryManager _QuestionCatgoryManager = new QuestionCategoryManager();
            QueryOutput objQueryOutPut = null;
            List<Operator> lstOprator = null;
            string strQuestioncategoryText = string.Empty;
            List<QuestionCategory> lstQcatgTxt = null;
            List<QueryOutput> lstQueryOutput = new List<QueryOutput>();

            List<InternalFields> list_IF = new List<InternalFields>();
            InternalFieldManager _InternalFieldsManager = new InternalFieldManager();
            try
            {

                // Elements are loaded with the caller's filter; no market value takes part
                // anywhere in this path.
                List<HybrideCriteriaExpressionElements> lst = Get(list);
                if (lst != null && lst.Count > 0)
                {
                    foreach (HybrideCriteriaExpressionElements item in lst)
                    {
                        objQueryOutPut = new QueryOutput();
                        objQueryOutPut.QuestionId = item.QuestionId;
                        objQueryOutPut.QuestionText = item.QuestionText;
                        objQueryOutPut.OperatorText = item.OperatorText;
                        objQueryOutPut.AnswerId = item.AnswerChoiceId;
                        objQueryOutPut.AnswerText = item.AnswerText;
                        objQueryOutPut.Questioncategory = item.Category.ToString();
                        list = new List<KeyValuePair<string, object>>();
                        list.Add(new KeyValuePair<string, object>("ID", item.Category));
                        // The category lookup matches the report method: the first record's
                        // CategoryName, or an empty string when the list has no records.
                        lstQcatgTxt = _QuestionCatgoryManager.QuestionCategoryGet(list);
                        if (lstQcatgTxt != null)
                        {
                            QuestionCategory dt = lstQcatgTxt.FirstOrDefault();
                            strQuestioncategoryText = dt != null ? dt.CategoryName : string.Empty;
                        }

                        objQueryOutPut.QuestioncategoryText = strQuestioncategoryText;

                        // Same trimmed, case-sensitive match on "Internal Fields" and "Hybrid";
                        // anything else, including an empty name, is handled as a profiling
                        // question.
                        if (strQuestioncategoryText.Trim() == "Internal Fields")
                        {
                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("ID", item.QuestionId));
                            // The internal field record is found by passing QuestionId as its ID.
                            // A null result or no first record means no row.
                            list_IF = _InternalFieldsManager.InternalFieldsGet(list);
                            if (list_IF != null)
                            {
                                InternalFields _IFS = list_IF.FirstOrDefault();
                                if (_IFS != null)
                                {
                                    list = new List<KeyValuePair<string, object>>();
                                    list.Add(new KeyValuePair<string, object>("QuestionTypeId", _IFS.QuestionTypeId));
                                    // Operators are fetched by the internal field's
                                    // QuestionTypeId. A null result skips the element for every
                                    // operator except the presence checks.
                                    lstOprator = _OperatorManager.OperatorGet(list);
                                    if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                    {
                                        // Presence checks send an empty answer and the category id
                                        // via ToStringSafe. The row is added even when the call
                                        // returns null, keeping PanelistIds at its default.
                                        List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToStringSafe(), "");
                                        if (iPanelistId != null)
                                            objQueryOutPut.PanelistIds = iPanelistId;
                                        lstQueryOutput.Add(objQueryOutPut);
                                    }
                                    else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                    {
                                        if (lstOprator != null)
                                        {
                                            // The type comes from the first operator record, or 0
                                            // for an empty list. Textbox and unlisted types add
                                            // nothing.
                                            int iQuestionTypeId = lstOprator.Count > 0 ? lstOprator.FirstOrDefault().QuestionTypeID : 0;
                                            if (iQuestionTypeId != (int)QuestionTypeEnum.Textbox)
                                            {
                                                if (iQuestionTypeId == (int)QuestionTypeEnum.Single_Response || iQuestionTypeId == (int)QuestionTypeEnum.Textbox_Numeric)
                                                {
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "");
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                                else if (iQuestionTypeId == (int)QuestionTypeEnum.Place_Holder)
                                                {
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "");
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                                else if (iQuestionTypeId == (int)QuestionTypeEnum.Multi_Response)
                                                {
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "");
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                                else if (iQuestionTypeId == (int)QuestionTypeEnum.Dropdown || iQuestionTypeId == (int)QuestionTypeEnum.Boolean || iQuestionTypeId == (int)QuestionTypeEnum.Scale)
                                                {
                                                    // Choice-based types send AnswerChoiceId as text,
                                                    // the same choice the report method makes for these
                                                    // types.
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToStringSafe(), "");
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Fallback operator block with the same dispatch as the
                                        // "=" and "!=" block above.
                                        if (lstOprator != null)
                                        {
                                            int iQuestionTypeId = lstOprator.Count > 0 ? lstOprator.FirstOrDefault().QuestionTypeID : 0;
                                            if (iQuestionTypeId != (int)QuestionTypeEnum.Textbox)
                                            {
                                                if (iQuestionTypeId == (int)QuestionTypeEnum.Single_Response || iQuestionTypeId == (int)QuestionTypeEnum.Textbox_Numeric)
                                                {
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "");
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                                else if (iQuestionTypeId == (int)QuestionTypeEnum.Place_Holder)
                                                {
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "");
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                                else if (iQuestionTypeId == (int)QuestionTypeEnum.Multi_Response)
                                                {
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "");
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                                else if (iQuestionTypeId == (int)QuestionTypeEnum.Dropdown || iQuestionTypeId == (int)QuestionTypeEnum.Boolean || iQuestionTypeId == (int)QuestionTypeEnum.Scale)
                                                {
                                                    List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToStringSafe(), "");
                                                    if (iPanelistId != null)
                                                        objQueryOutPut.PanelistIds = iPanelistId;
                                                    lstQueryOutput.Add(objQueryOutPut);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (strQuestioncategoryText.Trim() == "Hybrid")
                        {
                            // As in the report method, Hybrid elements send the answer text, the
                            // category via ToString and the resolved category name, without any
                            // type lookup.
                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strQuestioncategoryText);
                            if (iPanelistId != null)
                                objQueryOutPut.PanelistIds = iPanelistId;
                            lstQueryOutput.Add(objQueryOutPut);
                        }
                        else // for Panelist profiling qestions
                        {
                            list = new List<KeyValuePair<string, object>>();
                            list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                            // Profiling questions fetch operators by QuestionId, as in the report
                            // method, and the result is reassigned for every such element.
                            lstOprator = _OperatorManager.OperatorGet(list);
                            if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                            {
                                // Presence checks send an empty answer and never read the operator
                                // list, so they yield a row whether or not operators exist.
                                List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToStringSafe(), "");
                                if (iPanelistId != null)
                                    objQueryOutPut.PanelistIds = iPanelistId;
                                lstQueryOutput.Add(objQueryOutPut);
                            }
                            else if (item.OperatorText == "=" || item.OperatorText == "!=")
                            {
                                if (lstOprator != null)
                                {
                                    // Same first-operator type derivation as elsewhere; a null
                                    // operator list skips the element without a row.
                                    int iQuestionTypeId = lstOprator.Count > 0 ? lstOprator.FirstOrDefault().QuestionTypeID : 0;
                                    if (iQuestionTypeId != (int)QuestionTypeEnum.Textbox)
                                    {
                                        if (iQuestionTypeId == (int)QuestionTypeEnum.Single_Response || iQuestionTypeId == (int)QuestionTypeEnum.Textbox_Numeric)
                                        {
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "");
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                        else if (iQuestionTypeId == (int)QuestionTypeEnum.Place_Holder)
                                        {
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "");
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                        else if (iQuestionTypeId == (int)QuestionTypeEnum.Multi_Response)
                                        {
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "");
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                        else if (iQuestionTypeId == (int)QuestionTypeEnum.Dropdown || iQuestionTypeId == (int)QuestionTypeEnum.Boolean || iQuestionTypeId == (int)QuestionTypeEnum.Scale)
                                        {
                                            // Choice-based profiling questions send the answer
                                            // choice id; text-based ones above send the answer
                                            // text.
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToStringSafe(), "");
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (lstOprator != null)
                                {
                                    // Final fallback block for profiling questions; it mirrors the
                                    // "=" and "!=" block and must change along with it.
                                    int iQuestionTypeId = lstOprator.Count > 0 ? lstOprator.FirstOrDefault().QuestionTypeID : 0;
                                    if (iQuestionTypeId != (int)QuestionTypeEnum.Textbox)
                                    {
                                        if (iQuestionTypeId == (int)QuestionTypeEnum.Single_Response || iQuestionTypeId == (int)QuestionTypeEnum.Textbox_Numeric)
                                        {
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "");
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                        else if (iQuestionTypeId == (int)QuestionTypeEnum.Place_Holder)
                                        {
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "");
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                        else if (iQuestionTypeId == (int)QuestionTypeEnum.Multi_Response)
                                        {
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToStringSafe(), "");
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                        else if (iQuestionTypeId == (int)QuestionTypeEnum.Dropdown || iQuestionTypeId == (int)QuestionTypeEnum.Boolean || iQuestionTypeId == (int)QuestionTypeEnum.Scale)
                                        {
                                            // Last choice-based call. The row is added right after
                                            // it, so each element yields at most one row.
                                            List<int> iPanelistId = _PanelistProfilingDataManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToStringSafe(), "");
                                            if (iPanelistId != null)
                                                objQueryOutPut.PanelistIds = iPanelistId;
                                            lstQueryOutput.Add(objQueryOutPut);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logging and rethrow work as in the report method: a failure on any element
                // discards the partial list and reaches the caller.
                PMSLIB.ExceptionLogger.Log(ex);
                throw;
            }
            // Returns the rows in element order; the list is empty when Get found nothing or when
            // no element passed the routing.
            return lstQueryOutput;
        }
    }
}
