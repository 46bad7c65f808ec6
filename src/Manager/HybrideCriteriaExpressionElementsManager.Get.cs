/*
 * Builds one QueryOutput row per stored criteria-expression element and fills each row with the
 * panelist IDs that the element's condition selects. The method loads the elements through the
 * inherited Get, resolves each element's category name through QuestionCategoryManager, and
 * fetches an operator list through OperatorManager. That operator list is keyed either by the
 * element's question ID or by an internal field's question type. It then passes the element's
 * question, operator, answer and category to PanelistProfilingDataManager.PanelistByCriteriaGet.
 * Which overload of that call runs depends on whether a sample ID, a campaign or email communique
 * ID, or none of them is given. Elements that never reach a panelist lookup are left out of the
 * result, and any exception is logged and rethrown.
 */
using PMSBL.Parent;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data.Sql;
using System.Data.SqlClient;
using PMSBL.Entity;
using PMSBL.Mapper;
using PMSLIB;

namespace PMSBL.Manager
{
    public partial class HybrideCriteriaExpressionElementsManager : BaseParentChildEntity<Entity.HybrideCriteriaExpressionElements>
    {

        #region Methods

        /// <summary>
        /// Returns rows in the order Get returned the elements, minus any element that is dropped
        /// on the way. The list argument filters only the first Get call. After that the local
        /// variable is reassigned to new filter lists, so this method adds nothing to the caller's
        /// list object. A non-zero sampleId takes precedence over the other two IDs: sampleId 4
        /// with campaignID 9 still takes the sample path. When all three IDs are 0, the lookups run
        /// without any sample, campaign or communique argument.
        /// </summary>
        public List<QueryOutput> HybrideCriteriaExpressionElementsGet(List<KeyValuePair<String, Object>> list, int sampleId, int campaignID, int emailCommuniqueId)
        {
            // This inherited flag is set before the Get call below, so that lookup runs with the
            // flag turned on.
            AppendGetSetAfterProcName = true;
            // The helper managers are created once per call and reused for every element in the
            // loop, so each element's lookups go through these same instances.
            OperatorManager OM = new OperatorManager();
            PanelistProfilingDataManager PPDM = new PanelistProfilingDataManager();
            HybrideQuestionManager HQM = new HybrideQuestionManager();
            QuestionCategoryManager QCM = new QuestionCategoryManager();
            InternalFieldManager IFM = new InternalFieldManager();
            // Declared outside the loop but given a new QueryOutput on each pass, so rows already
            // added to the result are never overwritten by later elements.
            PMSBL.Entity.QueryOutput queryOutput;
            List<PMSBL.Entity.Operator> oper;
            // Holds the resolved category name. The branch choice below compares its trimmed
            // value, while the untrimmed value is what gets passed to the panelist lookups as the
            // category-text argument.
            string QuestionCategoryText = string.Empty;
            List<PMSBL.Entity.QuestionCategory> lstQuestionCategory;
            List<PMSBL.Entity.InternalFields> lstIF;
            // Created before the try block, so a null or empty result from Get produces an empty
            // list rather than null.
            List<QueryOutput> lstQueryOutput = new List<QueryOutput>();
            try
            {
                // This is the only call in the method that sees the caller's filter pairs; every
                // lookup after it builds its own single-pair filter.
                List<Entity.HybrideCriteriaExpressionElements> lstCriteria = Get(list);

                // A null or empty element list skips the loop, and the empty lstQueryOutput is
                // returned unchanged.
                if (lstCriteria != null && lstCriteria.Count > 0)
                {
                    foreach (Entity.HybrideCriteriaExpressionElements HCEE in lstCriteria)
                    {
                        // The display fields are copied onto the row before any lookup, so every
                        // row that is added carries them whether or not PanelistIds gets filled.
                        // Note that AnswerChoiceId is stored in AnswerId.
                        queryOutput = new PMSBL.Entity.QueryOutput();
                        queryOutput.QuestionId = HCEE.QuestionId;
                        queryOutput.QuestionText = HCEE.QuestionText;
                        queryOutput.OperatorText = HCEE.OperatorText;
                        queryOutput.AnswerId = HCEE.AnswerChoiceId;
                        queryOutput.AnswerText = HCEE.AnswerText;
                        // The category is kept in its ToString form. The same form is passed as
                        // the category argument to every PanelistByCriteriaGet call below.
                        queryOutput.Questioncategory = HCEE.Category.ToString();

                        // Reassigning list replaces it with a single "ID" filter for the category
                        // lookup. Each later lookup in the loop likewise builds a new list instead
                        // of adding to this one.
                        list = new List<KeyValuePair<string, object>>();
                        list.Add(new KeyValuePair<string, object>("ID", HCEE.Category));
                        lstQuestionCategory = QCM.QuestionCategoryGet(list);
                        if (lstQuestionCategory != null)
                        {
                            // Only the first matching category is used. An empty result gives a
                            // null QC, and then an empty name.
                            PMSBL.Entity.QuestionCategory QC = lstQuestionCategory.FirstOrDefault();
                            QuestionCategoryText = QC != null ? QC.CategoryName : string.Empty;
                        }

                        // The row stores the resolved name, so a row whose category lookup matched
                        // nothing carries an empty QuestioncategoryText, and that empty text falls
                        // into the general branch below.
                        queryOutput.QuestioncategoryText = QuestionCategoryText;
                        // Sample path: every PanelistByCriteriaGet call in this block uses the
                        // six-argument overload, with sampleId as the last argument.
                        if (sampleId != 0)
                        {
                            // Trim lets a name such as " Internal Fields " still match. The
                            // comparison is case-sensitive, so "internal fields" falls through to
                            // the general branch.
                            if (QuestionCategoryText.Trim() == "Internal Fields")
                            {
                                // In this branch the element's QuestionId is used as the internal
                                // field's own ID for the lookup, not as a question ID.
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("ID", HCEE.QuestionId));
                                lstIF = IFM.InternalFieldsGet(list);
                                if (lstIF != null)
                                {
                                    // If no internal field has that ID, or the lookup returns
                                    // null, nothing is added and the element is missing from the
                                    // result.
                                    InternalFields IF = lstIF.FirstOrDefault();
                                    if (IF != null)
                                    {
                                        // Operators for an internal field are filtered by that
                                        // field's QuestionTypeId. The general branch instead
                                        // filters OperatorGet by the element's QuestionId.
                                        list = new List<KeyValuePair<string, object>>();
                                        list.Add(new KeyValuePair<string, object>("QuestionTypeId", IF.QuestionTypeId));
                                        oper = OM.OperatorGet(list);
                                        // Operator matching here is exact and case-sensitive. A
                                        // fill check needs no answer, so it passes an empty string
                                        // and never looks at the operator list fetched above.
                                        if (HCEE.OperatorText == "Is filled" || HCEE.OperatorText == "Is not filled")
                                        {
                                            // Convert.ToInt32 throws if QuestionId cannot be
                                            // converted. The catch at the end logs and rethrows
                                            // the exception, so one bad element fails the whole
                                            // call and no partial list is returned.
                                            List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), "", HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                            // When the lookup returns null, PanelistIds keeps the
                                            // value a new QueryOutput starts with, and the row is
                                            // still added.
                                            if (plst != null)
                                                queryOutput.PanelistIds = plst;

                                            lstQueryOutput.Add(queryOutput);
                                        }
                                        else if (HCEE.OperatorText == "=" || HCEE.OperatorText == "!=")
                                        {
                                            // Equality operators: a null operator list adds
                                            // nothing, so the element never reaches
                                            // lstQueryOutput.
                                            if (oper != null)
                                            {
                                                // The question type is read from the first operator
                                                // returned. An empty operator list gives 0, and the
                                                // check below then drops the element.
                                                int QuestionTypeId = oper.Count > 0 ? oper.FirstOrDefault().QuestionTypeID : 0;
                                                // Only types 1, 2, 3, 4, 6, 7 and 8 have a branch
                                                // below. Any other type, such as 5, is not added,
                                                // just like type 0.
                                                if (QuestionTypeId != 0)
                                                {
                                                    // Types 1 and 2 send the element's AnswerText as the
                                                    // value to match.
                                                    if (QuestionTypeId == 2 || QuestionTypeId == 1)
                                                    {
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;
                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 4)
                                                    {
                                                        // Type 4 goes through exactly the same call as types
                                                        // 1 and 2, passing AnswerText.
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 3)
                                                    {
                                                        // Type 3 also passes AnswerText. In this path its
                                                        // call is identical to those for types 1, 2 and 4.
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 8 || QuestionTypeId == 7 || QuestionTypeId == 6)
                                                    {
                                                        // Types 6, 7 and 8 normally match on the chosen
                                                        // answer's ID instead of its text. For example,
                                                        // AnswerChoiceId 42 is sent as "42".
                                                        List<int> plst;
                                                        // Internal field 3 is the exception: for it the
                                                        // AnswerText is sent even for these types. This
                                                        // check appears only in the internal-fields
                                                        // branches; the general branches always send the
                                                        // choice ID for types 6 to 8.
                                                        if (Convert.ToInt32(HCEE.QuestionId) != 3)
                                                            plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerChoiceId.ToString(), HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                        else
                                                            plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);

                                                        // Whichever of the two calls ran, its result is
                                                        // handled the same way. A null result leaves
                                                        // PanelistIds untouched, and the row is added either
                                                        // way.
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                }
                                            }
                                        }
                                        else

                                        {
                                            // Any operator text other than the four matched above
                                            // lands here, including fill checks spelled in a
                                            // different case. The type dispatch repeats the
                                            // equality block, and PanelistByCriteriaGet receives
                                            // the operator text itself.
                                            if (oper != null)
                                            {
                                                // The same first-operator rule applies here: if no
                                                // operators come back, the type is 0 and the element
                                                // is dropped.
                                                int QuestionTypeId = oper.Count > 0 ? oper.FirstOrDefault().QuestionTypeID : 0;
                                                if (QuestionTypeId != 0)
                                                {
                                                    // Types 1 and 2 pass AnswerText together with
                                                    // whatever operator text the element holds.
                                                    if (QuestionTypeId == 2 || QuestionTypeId == 1)
                                                    {
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 4)
                                                    {
                                                        // Type 4 follows the same call as types 1 and 2.
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 3)
                                                    {
                                                        // Type 3 passes AnswerText here as well.
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 8 || QuestionTypeId == 7 || QuestionTypeId == 6)
                                                    {
                                                        // The same choice-ID rule as in the equality block:
                                                        // the answer's ID as text, except for internal field
                                                        // 3.
                                                        List<int> plst;
                                                        if (Convert.ToInt32(HCEE.QuestionId) != 3)
                                                            plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerChoiceId.ToString(), HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                        else
                                                            plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);

                                                        // A null result leaves PanelistIds at its initial
                                                        // value, but the row is still added.
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (QuestionCategoryText.Trim() == "Hybrid")
                            {
                                // Hybrid elements skip the operator lookup and the type dispatch
                                // entirely and always pass an empty answer. Their AnswerText and
                                // AnswerChoiceId never reach the lookup, and every Hybrid element
                                // in this path is added.
                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), "", HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                if (plst != null)
                                    queryOutput.PanelistIds = plst;
                                lstQueryOutput.Add(queryOutput);
                            }
                            else
                            {
                                // General questions, including elements whose category name
                                // resolved to empty: operators are filtered by the element's own
                                // QuestionId.
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("QuestionId", HCEE.QuestionId));
                                oper = OM.OperatorGet(list);
                                // As in the internal-fields branch, a fill check passes an empty
                                // answer and does not use the operators just fetched.
                                if (HCEE.OperatorText == "Is filled" || HCEE.OperatorText == "Is not filled")
                                {
                                    List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), "", HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                    if (plst != null)
                                        queryOutput.PanelistIds = plst;

                                    lstQueryOutput.Add(queryOutput);
                                }
                                else if (HCEE.OperatorText == "=" || HCEE.OperatorText == "!=")
                                {
                                    // A null operator list adds nothing for this element.
                                    if (oper != null)
                                    {
                                        // An empty operator list gives type 0, and the element is
                                        // dropped by the next check.
                                        int QuestionTypeId = oper.Count > 0 ? oper.FirstOrDefault().QuestionTypeID : 0;
                                        if (QuestionTypeId != 0)
                                        {
                                            // Text-answer types 1 and 2 send AnswerText.
                                            if (QuestionTypeId == 2 || QuestionTypeId == 1)
                                            {
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 4)
                                            {
                                                // Type 4 sends AnswerText, the same as types 1 and
                                                // 2.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 3)
                                            {
                                                // Type 3 sends AnswerText, the same as types 1, 2
                                                // and 4.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 8 || QuestionTypeId == 7 || QuestionTypeId == 6)
                                            {
                                                // Unlike the internal-fields branch, there is no
                                                // QuestionId 3 exception here. Types 6 to 8 always
                                                // send AnswerChoiceId as text, so AnswerChoiceId 7
                                                // becomes "7".
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerChoiceId.ToString(), HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Any other operator: the type dispatch mirrors the equality
                                    // block above, with the same argument for each type.
                                    if (oper != null)
                                    {
                                        // Type 0, from an empty operator list, drops the element.
                                        int QuestionTypeId = oper.Count > 0 ? oper.FirstOrDefault().QuestionTypeID : 0;
                                        if (QuestionTypeId != 0)
                                        {
                                            if (QuestionTypeId == 2 || QuestionTypeId == 1)
                                            {
                                                // Types 1 and 2 pass AnswerText with the element's
                                                // operator text.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 4)
                                            {
                                                // Type 4 matches on AnswerText.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 3)
                                            {
                                                // Type 3 matches on AnswerText.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 8 || QuestionTypeId == 7 || QuestionTypeId == 6)
                                            {
                                                // Types 6 to 8 pass the choice ID as text, with no
                                                // QuestionId exception in this branch.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerChoiceId.ToString(), HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        else if (campaignID != 0 || emailCommuniqueId != 0)
                        {
                            // Campaign or communique path: reached only when sampleId is 0 and
                            // campaignID or emailCommuniqueId is non-zero. For example, campaignID
                            // 0 with emailCommuniqueId 7 comes here. Every lookup in this block
                            // uses the eight-argument overload, which passes sampleId (0 here),
                            // campaignID and emailCommuniqueId.
                            if (QuestionCategoryText.Trim() == "Internal Fields")
                            {
                                // As in the sample path, the element's QuestionId is used as the
                                // internal field's ID.
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("ID", HCEE.QuestionId));
                                lstIF = IFM.InternalFieldsGet(list);
                                if (lstIF != null)
                                {
                                    // No matching internal field means no row for this element.
                                    InternalFields IF = lstIF.FirstOrDefault();
                                    if (IF != null)
                                    {
                                        // Operators are again filtered by the field's
                                        // QuestionTypeId, not by the question ID.
                                        list = new List<KeyValuePair<string, object>>();
                                        list.Add(new KeyValuePair<string, object>("QuestionTypeId", IF.QuestionTypeId));
                                        oper = OM.OperatorGet(list);
                                        // A fill check passes an empty answer, and the operator
                                        // list is not used for it.
                                        if (HCEE.OperatorText == "Is filled" || HCEE.OperatorText == "Is not filled")
                                        {
                                            // The three scope IDs are passed as received. A zero
                                            // emailCommuniqueId is still passed as 0 when only
                                            // campaignID is set.
                                            List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), "", HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                            if (plst != null)
                                                queryOutput.PanelistIds = plst;

                                            lstQueryOutput.Add(queryOutput);
                                        }
                                        else if (HCEE.OperatorText == "=" || HCEE.OperatorText == "!=")
                                        {
                                            // Equality operators need a non-null operator list, or
                                            // the element is dropped.
                                            if (oper != null)
                                            {
                                                // The first operator's QuestionTypeID decides the
                                                // branch. An empty list gives 0, and nothing is
                                                // added.
                                                int QuestionTypeId = oper.Count > 0 ? oper.FirstOrDefault().QuestionTypeID : 0;
                                                if (QuestionTypeId != 0)
                                                {
                                                    if (QuestionTypeId == 2 || QuestionTypeId == 1)
                                                    {
                                                        // Types 1 and 2 pass AnswerText along with all three
                                                        // scope IDs.
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 4)
                                                    {
                                                        // Type 4 passes AnswerText, the same as types 1 and
                                                        // 2.
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 3)
                                                    {
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), "", sampleId, campaignID, emailCommuniqueId);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 8 || QuestionTypeId == 7 || QuestionTypeId == 6)
                                                    {
                                                        // Types 6 to 8 send the choice ID, except for
                                                        // internal field 3, which sends AnswerText.
                                                        List<int> plst;
                                                        if (Convert.ToInt32(HCEE.QuestionId) != 3)
                                                            plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerChoiceId.ToString(), HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                        else
                                                            plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);

                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                }
                                            }
                                        }
                                        else

                                        {
                                            // Other operators repeat the type dispatch, passing
                                            // the same answer value for each type as the equality
                                            // block.
                                            if (oper != null)
                                            {
                                                // An empty operator list gives type 0, and the
                                                // element is dropped.
                                                int QuestionTypeId = oper.Count > 0 ? oper.FirstOrDefault().QuestionTypeID : 0;
                                                if (QuestionTypeId != 0)
                                                {
                                                    if (QuestionTypeId == 2 || QuestionTypeId == 1)
                                                    {
                                                        // Types 1 and 2 pass AnswerText.
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 4)
                                                    {
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 3)
                                                    {
                                                        // Type 3 in this block passes QuestionCategoryText
                                                        // like the other types.
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 8 || QuestionTypeId == 7 || QuestionTypeId == 6)
                                                    {
                                                        // The choice-ID rule applies again: the answer's ID
                                                        // as text, or AnswerText for internal field 3.
                                                        List<int> plst;
                                                        if (Convert.ToInt32(HCEE.QuestionId) != 3)
                                                            plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerChoiceId.ToString(), HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                        else
                                                            plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);

                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (QuestionCategoryText.Trim() == "Hybrid")
                            {
                                // Hybrid elements in this path also skip operator lookup and pass
                                // an empty answer, now with the campaign and communique IDs.
                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), "", HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                if (plst != null)
                                    queryOutput.PanelistIds = plst;
                                lstQueryOutput.Add(queryOutput);
                            }
                            else
                            {
                                // General questions: operators are filtered by the element's
                                // QuestionId.
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("QuestionId", HCEE.QuestionId));
                                oper = OM.OperatorGet(list);
                                // Fill checks pass an empty answer, and the operator list goes
                                // unused.
                                if (HCEE.OperatorText == "Is filled" || HCEE.OperatorText == "Is not filled")
                                {
                                    List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), "", HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                    if (plst != null)
                                        queryOutput.PanelistIds = plst;

                                    lstQueryOutput.Add(queryOutput);
                                }
                                else if (HCEE.OperatorText == "=" || HCEE.OperatorText == "!=")
                                {
                                    if (oper != null)
                                    {
                                        // As elsewhere, type 0 from an empty operator list means
                                        // nothing is added.
                                        int QuestionTypeId = oper.Count > 0 ? oper.FirstOrDefault().QuestionTypeID : 0;
                                        if (QuestionTypeId != 0)
                                        {
                                            if (QuestionTypeId == 2 || QuestionTypeId == 1)
                                            {
                                                // Types 1 and 2 pass AnswerText.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 4)
                                            {
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 3)
                                            {
                                                // Type 3 passes AnswerText.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 8 || QuestionTypeId == 7 || QuestionTypeId == 6)
                                            {
                                                // Types 6 to 8 always send the choice ID here, with
                                                // no QuestionId 3 exception.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerChoiceId.ToString(), HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Other operators: the same dispatch as the equality block,
                                    // scoped by campaign and communique IDs.
                                    if (oper != null)
                                    {
                                        // The type comes from the first operator, or is 0 when the
                                        // list is empty.
                                        int QuestionTypeId = oper.Count > 0 ? oper.FirstOrDefault().QuestionTypeID : 0;
                                        if (QuestionTypeId != 0)
                                        {
                                            if (QuestionTypeId == 2 || QuestionTypeId == 1)
                                            {
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 4)
                                            {
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 3)
                                            {
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 8 || QuestionTypeId == 7 || QuestionTypeId == 6)
                                            {
                                                // Types 6 to 8 send AnswerChoiceId as text.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerChoiceId.ToString(), HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText, sampleId, campaignID, emailCommuniqueId);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Unscoped path: all three IDs are 0. Every lookup here uses the
                            // five-argument overload, which has no sample, campaign or communique
                            // argument.
                            if (QuestionCategoryText.Trim() == "Internal Fields")
                            {
                                // The element's QuestionId is used as the internal field's ID.
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("ID", HCEE.QuestionId));
                                lstIF = IFM.InternalFieldsGet(list);
                                if (lstIF != null)
                                {
                                    // Without a matching internal field, the element adds no row.
                                    InternalFields IF = lstIF.FirstOrDefault();
                                    if (IF != null)
                                    {
                                        // Operators are filtered by the internal field's
                                        // QuestionTypeId.
                                        list = new List<KeyValuePair<string, object>>();
                                        list.Add(new KeyValuePair<string, object>("QuestionTypeId", IF.QuestionTypeId));
                                        oper = OM.OperatorGet(list);
                                        // Fill checks pass an empty answer, and the fetched
                                        // operators are not used.
                                        if (HCEE.OperatorText == "Is filled" || HCEE.OperatorText == "Is not filled")
                                        {
                                            List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), "", HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                            if (plst != null)
                                                queryOutput.PanelistIds = plst;

                                            lstQueryOutput.Add(queryOutput);
                                        }
                                        else if (HCEE.OperatorText == "=" || HCEE.OperatorText == "!=")
                                        {
                                            // A null operator list drops the element from the
                                            // result.
                                            if (oper != null)
                                            {
                                                // The first operator's type decides the branch. An
                                                // empty list gives 0, and nothing is added.
                                                int QuestionTypeId = oper.Count > 0 ? oper.FirstOrDefault().QuestionTypeID : 0;
                                                if (QuestionTypeId != 0)
                                                {
                                                    if (QuestionTypeId == 2 || QuestionTypeId == 1)
                                                    {
                                                        // Types 1 and 2 pass AnswerText with no scope
                                                        // arguments.
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 4)
                                                    {
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 3)
                                                    {
                                                        // Type 3 passes AnswerText here.
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 8 || QuestionTypeId == 7 || QuestionTypeId == 6)
                                                    {
                                                        // Types 6 to 8 send the choice ID as text, except
                                                        // for internal field 3, which sends AnswerText.
                                                        List<int> plst;
                                                        if (Convert.ToInt32(HCEE.QuestionId) != 3)
                                                            plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerChoiceId.ToString(), HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                        else
                                                            plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);

                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                }
                                            }
                                        }
                                        else

                                        {
                                            // Any other operator text repeats the type dispatch
                                            // with the same answer values.
                                            if (oper != null)
                                            {
                                                // Type 0 from an empty operator list drops the
                                                // element.
                                                int QuestionTypeId = oper.Count > 0 ? oper.FirstOrDefault().QuestionTypeID : 0;
                                                if (QuestionTypeId != 0)
                                                {
                                                    if (QuestionTypeId == 2 || QuestionTypeId == 1)
                                                    {
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 4)
                                                    {
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 3)
                                                    {
                                                        List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                    else if (QuestionTypeId == 8 || QuestionTypeId == 7 || QuestionTypeId == 6)
                                                    {
                                                        // Same choice-ID rule, with the QuestionId 3
                                                        // exception for internal fields.
                                                        List<int> plst;
                                                        if (Convert.ToInt32(HCEE.QuestionId) != 3)
                                                            plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerChoiceId.ToString(), HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                        else
                                                            plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);

                                                        if (plst != null)
                                                            queryOutput.PanelistIds = plst;

                                                        lstQueryOutput.Add(queryOutput);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (QuestionCategoryText.Trim() == "Hybrid")
                            {
                                // Unscoped Hybrid elements pass an empty answer and skip the
                                // operator lookup, and every one of them is added.
                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), "", HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                if (plst != null)
                                    queryOutput.PanelistIds = plst;
                                lstQueryOutput.Add(queryOutput);
                            }
                            else
                            {
                                // General questions: the filter is the element's QuestionId.
                                list = new List<KeyValuePair<string, object>>();
                                list.Add(new KeyValuePair<string, object>("QuestionId", HCEE.QuestionId));
                                oper = OM.OperatorGet(list);
                                // Fill checks ignore the operators just fetched and pass an empty
                                // answer.
                                if (HCEE.OperatorText == "Is filled" || HCEE.OperatorText == "Is not filled")
                                {
                                    List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), "", HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                    if (plst != null)
                                        queryOutput.PanelistIds = plst;

                                    lstQueryOutput.Add(queryOutput);
                                }
                                else if (HCEE.OperatorText == "=" || HCEE.OperatorText == "!=")
                                {
                                    if (oper != null)
                                    {
                                        // An empty operator list gives type 0, and the element is
                                        // dropped.
                                        int QuestionTypeId = oper.Count > 0 ? oper.FirstOrDefault().QuestionTypeID : 0;
                                        if (QuestionTypeId != 0)
                                        {
                                            if (QuestionTypeId == 2 || QuestionTypeId == 1)
                                            {
                                                // Types 1 and 2 send AnswerText.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 4)
                                            {
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 3)
                                            {
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 8 || QuestionTypeId == 7 || QuestionTypeId == 6)
                                            {
                                                // Types 6 to 8 send the choice ID as text, so
                                                // AnswerChoiceId 42 goes out as "42". There is no
                                                // QuestionId exception in this branch.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerChoiceId.ToString(), HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Other operators repeat the equality dispatch without any
                                    // scope IDs.
                                    if (oper != null)
                                    {
                                        // The type comes from the first operator, or is 0 when
                                        // none are returned.
                                        int QuestionTypeId = oper.Count > 0 ? oper.FirstOrDefault().QuestionTypeID : 0;
                                        if (QuestionTypeId != 0)
                                        {
                                            if (QuestionTypeId == 2 || QuestionTypeId == 1)
                                            {
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 4)
                                            {
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 3)
                                            {
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerText, HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                lstQueryOutput.Add(queryOutput);
                                            }
                                            else if (QuestionTypeId == 8 || QuestionTypeId == 7 || QuestionTypeId == 6)
                                            {
                                                // Types 6 to 8 send the choice ID as text.
                                                List<int> plst = PPDM.PanelistByCriteriaGet(Convert.ToInt32(HCEE.QuestionId), HCEE.AnswerChoiceId.ToString(), HCEE.OperatorText, HCEE.Category.ToString(), QuestionCategoryText);
                                                if (plst != null)
                                                    queryOutput.PanelistIds = plst;

                                                // Like every add in this method, this runs only
                                                // after a lookup call. Elements that hit no branch
                                                // never produce a row.
                                                lstQueryOutput.Add(queryOutput);
                                            }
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
                // The exception is logged first. The bare throw then rethrows the same exception
                // with its original stack trace, so the caller gets the failure and no list.
                ExceptionLogger.Log(ex);
                throw;
            }
            // Reached only when no exception occurred. The list may be empty if no elements were
            // found or none reached a lookup.
            return lstQueryOutput;
        }

        #endregion
    }
}
