/*
 * Turns saved criterion elements into QueryOutput rows whose PanelistIds come from panelist
 * lookups, one element at a time. For each element, the inherited Get supplies the saved fields
 * and QuestionCategoryManager supplies the category name. For non-Hybrid names, OperatorManager
 * then supplies operator rows, keyed by an internal field's QuestionTypeId for Internal Fields
 * elements and by the element's QuestionId for every other name. The operator text and the first
 * operator row's QuestionTypeID choose the answer value sent onward. sampleId, campaignID,
 * emailCommuniqueId and three session keys choose which PanelistProfilingDataManager call runs,
 * and that call's result becomes the row's PanelistIds.
 */
#region Using
using PMSBL.Entity;
using PMSDAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
#endregion


namespace PMSBL.Manager
{
    /// <summary>
    /// Business manager for the saved elements of a hybrid criteria expression. It turns each
    /// element into a QueryOutput row that carries the panelist IDs matching that one criterion.
    /// The base class supplies the Get call used to load the elements.
    /// </summary>
    public partial class HybrideCriteriaExpressionElementsManager : BaseParentChildEntity<HybrideCriteriaExpressionElements>
    {
        /// <summary>
        /// Returns one QueryOutput per loaded element that reaches a panelist lookup, in the order
        /// Get returns the elements. An element is left out, with no placeholder, when any of these
        /// holds: its internal field is not found, its operator list is null, the first operator's
        /// QuestionTypeID is 0, or that type is not 1, 2, 3, 4, 6, 7 or 8. The caller therefore
        /// cannot assume the result has one row per element. Choosing the lookup takes three steps.
        /// First, sampleId decides between the started-campaign path and the not-started path.
        /// Second, the category name decides how operators are found. Third, the session flags
        /// decide which of the three panelist lookups runs. The method reads
        /// HttpContext.Current.Session, so it needs a live request with session state. Outside a
        /// request, HttpContext.Current is null and the first session read throws.
        /// </summary>
        public List<QueryOutput> HybrideCriteriaExpressionElementsGetForSendOutReminderAndSampleReminder(List<KeyValuePair<string, object>> list, int sampleId, int campaignID, int emailCommuniqueId, int projectId, int isAProjectLevelReminder)
        {
            // This is set before Get(list) runs so the base lookup uses it. Nothing here resets
            // it, so it stays true on this instance for any later call.
            AppendGetSetAfterProcName = true;
            // These managers are created on every call and are only used inside this method, so
            // nothing is shared between calls through them.
            OperatorManager objOpManager = new OperatorManager();
            // Every PanelistIds value in the result comes from this instance. It is filled through
            // ReminderPanelistByCriteriaGet with eleven arguments,
            // SendOutReminderPanelistByCriteriaGet with ten, or PanelistByCriteriaGet with six,
            // eight or five. The plain overload depends on the path: six when sampleId is set,
            // eight when only campaignID or emailCommuniqueId is set, and five when all three are
            // 0.
            PanelistProfilingDataManager objPanManager = new PanelistProfilingDataManager();
            HybrideQuestionManager objManger = new HybrideQuestionManager();
            // Called once per element, before any branching, to turn the element's Category value
            // into the name that selects the Internal Fields, Hybrid or general branch.
            QuestionCategoryManager objQC = new QuestionCategoryManager();
            // Used only for elements whose category name is Internal Fields. The field row it
            // returns supplies the QuestionTypeId that keys the operator lookup for that element.
            InternalFieldManager objInterMgr = new InternalFieldManager();
            QueryOutput objTemp;
            // Holds the operator rows for the element in hand. The Internal Fields and general
            // branches assign it before reading it. The Hybrid branches pass null in its place
            // instead of reading it, so rows loaded for one element never reach another element's
            // lookup.
            List<Entity.Operator> lstOperator;
            // Starts empty. If the first element's category lookup returns null, the empty name
            // matches neither Internal Fields nor Hybrid, and that element takes the general
            // branch.
            string strCategory = string.Empty;
            List<QuestionCategory> lstQC;
            // Holds the internal field rows for the element in hand. Only its first entry is read,
            // and only inside the Internal Fields branches.
            List<InternalFields> lstIF;
            // The result list is created up front, so the method returns an empty list, never
            // null, when there are no elements. The catch block rethrows instead of returning this
            // list.
            List<QueryOutput> lstTemp = new List<QueryOutput>();
            // The try spans Get and the whole loop. A failure in any manager call, a session read
            // or a Convert.ToInt32 is logged once below and then reaches the caller. Session is
            // read only inside a branch that is about to run a panelist lookup, so a call whose
            // elements all drop out earlier never touches HttpContext.
            try
            {
                // The caller's filter pairs are used only here. Later steps assign new lists to
                // the parameter, which replaces the local reference and leaves the caller's list
                // object unchanged.
                List<HybrideCriteriaExpressionElements> lstHCEE = Get(list);
                // A null or empty element list skips all the work, and the empty lstTemp is
                // returned.
                if (lstHCEE != null && lstHCEE.Count > 0)
                {
                    // Each pass makes its own data calls. A category lookup always runs. Internal
                    // Fields adds an internal field lookup and an operator lookup, other
                    // non-Hybrid names add one operator lookup, and Hybrid adds none. At most one
                    // panelist lookup follows, so one element can cost up to four calls.
                    foreach (var item in lstHCEE)
                    {
                        #region Convert Entity to Query Output Entity
                        // A new QueryOutput is made for each element. Each row added to lstTemp is
                        // therefore its own object, and setting PanelistIds on one row never
                        // changes another.
                        objTemp = new QueryOutput();
                        // QuestionId is copied as stored. The same value later keys the internal
                        // field lookup and the general-category operator lookup, and it reaches
                        // every panelist lookup after Convert.ToInt32.
                        objTemp.QuestionId = item.QuestionId;
                        objTemp.QuestionText = item.QuestionText;
                        objTemp.OperatorText = item.OperatorText;
                        // The choice ID is kept on the row as AnswerId. For question types 6, 7
                        // and 8, most lookups below also receive it, as text, in place of
                        // AnswerText.
                        objTemp.AnswerId = item.AnswerChoiceId;
                        // AnswerText is stored for every element, including those whose lookup
                        // receives the choice ID text or an empty string instead.
                        objTemp.AnswerText = item.AnswerText;
                        // Questioncategory holds the category ID as text. The readable category
                        // name is stored separately in QuestioncategoryText below, and the
                        // branching that follows uses only the name.
                        objTemp.Questioncategory = item.Category.ToString();
                        #endregion

                        #region Retrieve the question category and store it in "objTemp".
                        //Retrieve the question category and store it in "objTemp".
                        list = new List<KeyValuePair<string, object>>();
                        // The category is looked up by its "ID" key, using the element's Category
                        // value.
                        list.Add(new KeyValuePair<string, object>("ID", item.Category));
                        // The method's own list parameter is reused as a scratch filter for every
                        // query in this loop. Each query gets a newly created list, so keys from
                        // one query never leak into the next.
                        lstQC = objQC.QuestionCategoryGet(list);
                        if (lstQC != null)
                        {
                            // Only the first category row returned is used; any further rows are
                            // ignored.
                            QuestionCategory objQ = lstQC.FirstOrDefault();
                            // When the category list is empty, FirstOrDefault gives null and the
                            // name becomes empty. An empty name matches neither Internal Fields
                            // nor Hybrid, so the element goes to the general branch.
                            strCategory = objQ != null ? objQ.CategoryName : string.Empty;
                        }
                        // Every later branch compares this name, so it decides which kind of
                        // lookup the element gets.
                        objTemp.QuestioncategoryText = strCategory;
                        #endregion

                        // A non-zero sampleId selects this whole started-campaign path, whatever
                        // campaignID and emailCommuniqueId hold. For example, sampleId = 5 with
                        // campaignID = 12 still comes here. In this path the plain
                        // PanelistByCriteriaGet receives sampleId but not the campaign or
                        // communique IDs.
                        if (sampleId != 0)
                        {
                            #region if Campaign is started already then do this filtering of panelist on the basis of Hybrid Expression Builder

                            // This is an exact, case-sensitive match after trimming surrounding
                            // spaces. A name such as "internal fields" does not match and falls
                            // through to the general branch at the bottom.
                            if (strCategory.Trim() == "Internal Fields")
                            {   
                                #region Check value of 'isReminderPanelistFilter' in HttpContext
                                // Internal fields are looked up by "ID" using the element's
                                // QuestionId. Here QuestionId names an internal field, not a
                                // question.
                                list = new List<KeyValuePair<string, object>>();
                                // QuestionId is passed to the internal field query unconverted;
                                // only the panelist lookups apply Convert.ToInt32 to it.
                                list.Add(new KeyValuePair<string, object>("ID", item.QuestionId));
                                // If the internal field lookup returns null, or an empty list, the
                                // element produces no output row.
                                lstIF = objInterMgr.InternalFieldsGet(list);
                                // The internal field's QuestionTypeId, not anything stored on the
                                // element, decides which operator rows load. Two elements on
                                // different internal fields of the same type therefore receive the
                                // same operator list.
                                if (lstIF != null)
                                {
                                    // An empty list passes the null check above, and
                                    // FirstOrDefault then returns null. An empty result and a null
                                    // result therefore both end with no row for the element.
                                    var objIF = lstIF.FirstOrDefault();
                                    // The first internal field row supplies the question type used
                                    // to load operators.
                                    if (objIF != null)
                                    {
                                        // A new list is made so the operator query carries only
                                        // the QuestionTypeId key, and not the ID key used for the
                                        // internal field.
                                        list = new List<KeyValuePair<string, object>>();
                                        // For internal fields, operators are loaded by the field's
                                        // QuestionTypeId. The general branch loads them by
                                        // QuestionId instead. Mixing the two keys up would load a
                                        // different operator list.
                                        list.Add(new KeyValuePair<string, object>("QuestionTypeId", objIF.QuestionTypeId));
                                        // The rows loaded here are used twice. The first row's
                                        // QuestionTypeID chooses the answer value for comparison
                                        // operators, and the whole list goes to the reminder and
                                        // send-out lookups. For Is filled and Is not filled the
                                        // list is passed on as it is, even when it is null or
                                        // empty.
                                        lstOperator = objOpManager.OperatorGet(list);

                                        // The presence operators need no answer value, so an empty
                                        // answer string is passed to every lookup in this branch.
                                        // The question type is not checked here, so these
                                        // operators work for any internal field type.
                                        if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                        {
                                            // Lookup priority: the reminder filter comes first,
                                            // then the send-out reminder, then the plain lookup.
                                            // ProjectQuotaType is read only when
                                            // IsReminderPanelistFilter is present; if that key is
                                            // missing, the && stops before it, even when
                                            // ProjectQuotaType says "true". Both flags are
                                            // compared after ToLower, so any casing of "true"
                                            // matches.
                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                            {
                                                // The reminder lookup is the only one that gets
                                                // projectId and isAProjectLevelReminder. If it
                                                // returns null, the ?? keeps whatever PanelistIds a
                                                // new QueryOutput starts with.
                                                objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                // Exactly one Add runs for each element that reaches
                                                // a lookup. That rule keeps rows and elements
                                                // matched one to one wherever a row is produced.
                                                lstTemp.Add(objTemp);
                                            }
                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                            {
                                                // The send-out lookup runs only when
                                                // IsReminderPanelistFilter is missing, or when
                                                // neither flag is "true". It receives the
                                                // SendOutReminder session value converted with
                                                // ToIntSafe, together with the operator list.
                                                objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                // The row is added whether or not the lookup
                                                // returned panelists. A row's presence therefore
                                                // only shows that a lookup ran, not that any
                                                // panelist matched.
                                                lstTemp.Add(objTemp);
                                            }
                                            else
                                            {
                                                // This is the plain lookup for a started campaign.
                                                // It is limited to sampleId and gets neither
                                                // campaignID, emailCommuniqueId nor the operator
                                                // list.
                                                objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                // Convert.ToInt32 on QuestionId runs while the
                                                // call's arguments are evaluated. If it throws, the
                                                // lookup never runs, no row is added for the
                                                // element, and the catch below logs and rethrows.
                                                lstTemp.Add(objTemp);
                                            }
                                        }
                                        else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                        {
                                            // If the operator list is null, nothing is added for
                                            // this element.
                                            if (lstOperator != null)
                                            {
                                                // The question type is taken from the first operator
                                                // row only; the other rows can differ without effect
                                                // here.
                                                int quesTypeId = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                                // A type of 0 means no row is produced for the
                                                // element.
                                                if (quesTypeId != 0)
                                                {
                                                    // Types 1 and 2 compare against AnswerText.
                                                    if (quesTypeId == 2 || quesTypeId == 1)
                                                    {
                                                        // Example: IsReminderPanelistFilter with text
                                                        // "False" and ProjectQuotaType with text "TRUE"
                                                        // lower to "false" and "true", so the reminder
                                                        // lookup runs. With IsReminderPanelistFilter absent
                                                        // and SendOutReminder present, the send-out lookup
                                                        // runs whatever ProjectQuotaType holds. With neither
                                                        // key present, the plain lookup runs.
                                                        if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                        {
                                                            // Types 1 and 2 send AnswerText as the compared
                                                            // value. An element with AnswerText "25" sends "25"
                                                            // here, whatever its AnswerChoiceId holds.
                                                            objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                        {
                                                            // The send-out lookup takes ten arguments. The first
                                                            // eight match the reminder call, the ninth is the
                                                            // SendOutReminder session value and the tenth is the
                                                            // operator list; projectId and
                                                            // isAProjectLevelReminder are not sent.
                                                            objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else
                                                        {
                                                            // The six-argument plain overload receives neither
                                                            // operator rows nor the campaign and communique IDs.
                                                            // Beyond the question, answer and category, only the
                                                            // operator text and sampleId narrow it.
                                                            objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                    }
                                                    else if (quesTypeId == 4)
                                                    {
                                                        // Type 4 sends exactly the same arguments as types 1
                                                        // and 2 in this path. Because it is a separate
                                                        // branch, a change made to one branch's call does
                                                        // not carry over to the other.
                                                        if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                        {
                                                            // projectId and isAProjectLevelReminder are passed
                                                            // through unchanged; this method never reads or
                                                            // tests them itself.
                                                            objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                        {
                                                            // SendOutReminder is read twice, once for the null
                                                            // test above and once here for the value passed as
                                                            // the ninth argument.
                                                            objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else
                                                        {
                                                            // Worked call: sampleId = 5, type 4, AnswerText "10"
                                                            // and operator "=" give
                                                            // PanelistByCriteriaGet(QuestionId as int, "10",
                                                            // "=", category ID text, category name, 5).
                                                            objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                    }
                                                    else if (quesTypeId == 3)
                                                    {
                                                        // Type 3 also matches the type 1, 2 and 4 calls in
                                                        // this path. Types 1 to 4 are merged into one
                                                        // condition only in the path where all three IDs are
                                                        // 0.
                                                        if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                        {
                                                            // As in the other AnswerText branches, the operator
                                                            // list is the ninth argument. Here it comes from the
                                                            // query keyed by the internal field's
                                                            // QuestionTypeId.
                                                            objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                        {
                                                            // The converted SendOutReminder value is the only
                                                            // session value passed on; the two flag keys only
                                                            // choose the branch.
                                                            objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else
                                                        {
                                                            objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                    }
                                                    else if (quesTypeId == 6 || quesTypeId == 7 || quesTypeId == 8)
                                                    {
                                                        // Types 6, 7 and 8 share one branch and one session
                                                        // test, so they pass the same arguments and differ
                                                        // only in the type value read from the operator
                                                        // rows.
                                                        if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                        {
                                                            // Example: an element whose QuestionId converts to 3
                                                            // sends its AnswerText. One whose QuestionId
                                                            // converts to 17, with AnswerChoiceId 42, sends the
                                                            // text "42". Only one of the two reminder calls
                                                            // runs, and its result is stored; when it returns
                                                            // null, the row's existing PanelistIds is kept.
                                                            objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) : objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder)) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                        {
                                                            // Convert.ToInt32(item.QuestionId) runs once for the
                                                            // test and again inside whichever call is chosen.
                                                            // Both evaluations see the same value because
                                                            // nothing in between changes item.
                                                            objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) : objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator)) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else
                                                        {
                                                            // The QuestionId test chooses between two
                                                            // six-argument calls. This test appears only in the
                                                            // Internal Fields branches; the general-category
                                                            // branches for types 6 to 8 always send the choice
                                                            // ID text.
                                                            objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) : objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId)) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // If OperatorGet returned null, this element is
                                            // dropped from the result.
                                            if (lstOperator != null)
                                            {
                                                // As above, only the first operator row's
                                                // QuestionTypeID is used.
                                                int quesTypeId = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                                // An empty operator list yields type 0 here, which
                                                // skips the element. So does any type outside 1 to 4
                                                // and 6 to 8.
                                                if (quesTypeId != 0)
                                                {
                                                    // Types 1 and 2 pass AnswerText, the same as in the
                                                    // equality branch.
                                                    if (quesTypeId == 2 || quesTypeId == 1)
                                                    {
                                                        // This branch takes every operator text other than
                                                        // the presence pair and the equality pair. Those
                                                        // tests are exact and case-sensitive, so a value
                                                        // such as "is filled" also lands here and is handled
                                                        // by type like any comparison.
                                                        if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                        {
                                                            // This call is identical to the type 1 and 2 call in
                                                            // the equality branch. The operator text, passed
                                                            // through unchanged, is the only value that differs
                                                            // between the two cases.
                                                            objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                        {
                                                            // Under the send-out flag the same AnswerText and
                                                            // operator rows are passed, with the session value
                                                            // placed just before the operator list.
                                                            objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else
                                                        {
                                                            // For a started campaign the plain call is limited
                                                            // by sampleId alone. This holds for every operator
                                                            // branch in this path.
                                                            objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                    }
                                                    else if (quesTypeId == 4)
                                                    {
                                                        if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                        {
                                                            // Type 4 under the reminder flag sends the same
                                                            // eleven arguments as types 1 and 2, with AnswerText
                                                            // in second place.
                                                            objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                        {
                                                            // Type 4 under the send-out flag is again identical
                                                            // to the type 1 and 2 call.
                                                            objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else
                                                        {
                                                            // With neither flag set, type 4 goes to the
                                                            // six-argument plain lookup, so sampleId is its last
                                                            // argument.
                                                            objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                    }
                                                    else if (quesTypeId == 3)
                                                    {
                                                        // The three session keys are read again from Session
                                                        // here rather than reused from an earlier test. Each
                                                        // element therefore sees the session values as they
                                                        // are when it is processed.
                                                        if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                        {
                                                            // The reminder call for type 3 sends AnswerText,
                                                            // like types 1, 2 and 4.
                                                            objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                        {
                                                            // Type 3 under the send-out flag passes the session
                                                            // value and the operator rows, as the other
                                                            // AnswerText branches do.
                                                            objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else
                                                        {
                                                            // The plain type 3 call uses the six-argument
                                                            // overload and AnswerText.
                                                            objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                    }
                                                    else if (quesTypeId == 6 || quesTypeId == 7 || quesTypeId == 8)
                                                    {
                                                        // Types 6 to 8 under the other operators follow the
                                                        // same QuestionId test as under "=" and "!=".
                                                        if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                        {
                                                            // Example: QuestionId 3 with AnswerText "A" sends
                                                            // "A". QuestionId 9 with AnswerChoiceId 0 sends "0",
                                                            // because the choice ID is converted with ToString
                                                            // whatever its value.
                                                            objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) : objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder)) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                        {
                                                            // Only one send-out call runs. Both forms pass the
                                                            // converted SendOutReminder value and the operator
                                                            // rows; they differ only in the answer value.
                                                            objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) : objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator)) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                        else
                                                        {
                                                            // With neither session flag set, the plain
                                                            // six-argument call receives AnswerText for
                                                            // QuestionId 3 and the choice ID text for any other
                                                            // ID.
                                                            objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) : objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId)) ?? objTemp.PanelistIds;
                                                            lstTemp.Add(objTemp);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                            else if (strCategory.Trim() == "Hybrid")
                            {
                                #region Check value of 'isReminderPanelistFilter' in HttpContext
                                // The same session priority applies here as in the other branches:
                                // the reminder filter first, then SendOutReminder, then the plain
                                // lookup.
                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                {
                                    // The operator list is null on purpose in this branch. The
                                    // element's question type plays no part for Hybrid.
                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, null, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                    // Every Hybrid element that reaches this branch yields exactly
                                    // one row, whichever session branch runs, because no operator
                                    // or type check can stop it.
                                    lstTemp.Add(objTemp);
                                }
                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                {
                                    // The send-out Hybrid call passes null as its final argument,
                                    // the operator-list position, as the reminder call above does.
                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), null) ?? objTemp.PanelistIds;
                                    lstTemp.Add(objTemp);
                                }
                                else
                                {
                                    // This plain Hybrid lookup is again limited to sampleId only.
                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                    // Here QuestionId goes straight to the lookup as an int.
                                    // Unlike Internal Fields, Hybrid runs no query that maps it to
                                    // another row first.
                                    lstTemp.Add(objTemp);
                                }
                                #endregion
                            }
                            else
                            {
                                #region 
                                // Any category other than "Internal Fields" and "Hybrid" is
                                // handled here. Operators are loaded by the "QuestionId" key, so
                                // the element's question decides the operator list.
                                list = new List<KeyValuePair<string, object>>();
                                // Keying by QuestionId means elements on the same question share
                                // one operator list, and therefore one first QuestionTypeID,
                                // whatever answer each element holds.
                                list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                // This assignment replaces the operator list left over from any
                                // earlier element, so lists never carry over between elements.
                                lstOperator = objOpManager.OperatorGet(list);

                                // The presence operators skip the type check entirely and pass an
                                // empty answer. They produce a row even when the operator list is
                                // null.
                                if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                {
                                    // The same three-way session priority applies, and
                                    // ProjectQuotaType is again read only when
                                    // IsReminderPanelistFilter exists.
                                    if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                    {
                                        // For a presence operator in a general category the
                                        // operator list may be null. It is passed on as it is,
                                        // since no type is read in this branch.
                                        objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                        lstTemp.Add(objTemp);
                                    }
                                    else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                    {
                                        // The send-out form again passes an empty answer, with the
                                        // session value ahead of the operator list.
                                        objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                        lstTemp.Add(objTemp);
                                    }
                                    else
                                    {
                                        // The plain lookup for a presence operator sends an empty
                                        // answer, with sampleId as its sixth argument.
                                        objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                        lstTemp.Add(objTemp);
                                    }
                                }
                                else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                {
                                    // Only exactly "=" or "!=" reaches this branch. Unlike the
                                    // presence branch just above, a null operator list here yields
                                    // no row.
                                    if (lstOperator != null)
                                    {
                                        // The first operator row decides the type for the whole
                                        // element.
                                        int quesTypeId = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                        // A zero type, whether it comes from an empty list or from
                                        // a first row whose QuestionTypeID is 0, ends the element
                                        // here without a row.
                                        if (quesTypeId != 0)
                                        {
                                            // Types 1 and 2 pass AnswerText.
                                            if (quesTypeId == 2 || quesTypeId == 1)
                                            {
                                                // The session test is evaluated fresh for each
                                                // element. Changing a session key between two calls
                                                // of this method changes which lookup runs for every
                                                // element of the later call.
                                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                {
                                                    // General category, types 1 and 2, reminder flag:
                                                    // AnswerText is sent along with the operator rows
                                                    // that were keyed by QuestionId.
                                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                {
                                                    // The send-out form for types 1 and 2 in a general
                                                    // category receives the same answer and operator
                                                    // rows as the reminder form, plus the session value.
                                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else
                                                {
                                                    // The plain six-argument form receives no operator
                                                    // rows and no campaign IDs, only sampleId.
                                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                            }
                                            else if (quesTypeId == 4)
                                            {
                                                // Type 4 in a general category uses the same session
                                                // test and the same AnswerText arguments as types 1
                                                // and 2.
                                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                {
                                                    // The reminder call for type 4 sends AnswerText and
                                                    // the operator rows keyed by QuestionId.
                                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                {
                                                    // The send-out call for type 4 matches the type 1
                                                    // and 2 send-out call.
                                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else
                                                {
                                                    // The plain call for type 4 is limited by sampleId.
                                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                            }
                                            else if (quesTypeId == 3)
                                            {
                                                // Type 3 in a general category repeats the type 1, 2
                                                // and 4 calls unchanged.
                                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                {
                                                    // The reminder call for type 3 sends AnswerText, as
                                                    // the types above do.
                                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                {
                                                    // The send-out call for type 3 passes the session
                                                    // value before the operator rows.
                                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else
                                                {
                                                    // The plain call for type 3 uses the six-argument
                                                    // overload.
                                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                            }
                                            else if (quesTypeId == 6 || quesTypeId == 7 || quesTypeId == 8)
                                            {
                                                // Types 6, 7 and 8 in a general category always send
                                                // the choice ID text. There is no QuestionId test
                                                // here, unlike the Internal Fields branches.
                                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                {
                                                    // The reminder variant receives the choice ID text
                                                    // together with projectId and
                                                    // isAProjectLevelReminder.
                                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                {
                                                    // The send-out variant receives the choice ID text
                                                    // and the SendOutReminder session value.
                                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else
                                                {
                                                    // The plain variant receives the choice ID text and
                                                    // the sampleId limit.
                                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // For other operator texts the same null test applies, so a
                                    // null operator list yields no row.
                                    if (lstOperator != null)
                                    {
                                        // Count > 0 makes FirstOrDefault return the first entry,
                                        // so an empty list gives type 0 and a skipped element
                                        // rather than a null dereference.
                                        int quesTypeId = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                        // Example: operator rows whose first QuestionTypeID is 4
                                        // go to the type 4 branch. A first value of 5 matches no
                                        // branch below, and the element is dropped.
                                        if (quesTypeId != 0)
                                        {
                                            // Types 1 and 2 pass AnswerText.
                                            if (quesTypeId == 2 || quesTypeId == 1)
                                            {
                                                // This other-operators block sends exactly the same
                                                // calls, type by type, as the equality block above.
                                                // The two blocks differ only in which operator texts
                                                // reach them.
                                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                {
                                                    // The reminder call for types 1 and 2 sends
                                                    // AnswerText and the operator rows.
                                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                {
                                                    // The send-out call for types 1 and 2 adds the
                                                    // session value before the operator rows.
                                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else
                                                {
                                                    // The plain call for types 1 and 2 is limited by
                                                    // sampleId only.
                                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                            }
                                            else if (quesTypeId == 4)
                                            {
                                                // Type 4 mirrors types 1 and 2 in this block.
                                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                {
                                                    // The reminder call for type 4 sends AnswerText.
                                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                {
                                                    // The send-out call for type 4 matches the one for
                                                    // types 1 and 2.
                                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else
                                                {
                                                    // The plain call for type 4 uses the six-argument
                                                    // overload.
                                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                            }
                                            else if (quesTypeId == 3)
                                            {
                                                // Type 3 mirrors types 1, 2 and 4 in this block.
                                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                {
                                                    // The reminder call for type 3 sends AnswerText with
                                                    // the operator rows.
                                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                {
                                                    // The send-out call for type 3 passes the converted
                                                    // session value.
                                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else
                                                {
                                                    // The plain call for type 3 is limited by sampleId.
                                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                            }
                                            else if (quesTypeId == 6 || quesTypeId == 7 || quesTypeId == 8)
                                            {
                                                // Types 6 to 8 in this block send the choice ID
                                                // text, with no QuestionId test.
                                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                {
                                                    // The reminder call sends AnswerChoiceId.ToString(),
                                                    // so a choice ID of 42 is sent as "42".
                                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                {
                                                    // The send-out call sends the same choice ID text
                                                    // plus the session value.
                                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else
                                                {
                                                    // The plain call sends the choice ID text and
                                                    // sampleId.
                                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                            #endregion
                        }
                        else
                        {
                            #region if Campaign is not started yet then do this filtering of panelist on the basis of Hybrid Expression Builder for Send out Reminder
                            // This is the path for a campaign that has not started: sampleId is 0.
                            // It is taken when either the campaign ID or the email communique ID
                            // is non-zero. For example, sampleId = 0, campaignID = 12 and
                            // emailCommuniqueId = 0 come here. Here the plain
                            // PanelistByCriteriaGet also receives campaignID and
                            // emailCommuniqueId, and sampleId is still passed as 0.
                            if (campaignID != 0 || emailCommuniqueId != 0)
                            {
                                // The category match is exact and case-sensitive after trimming,
                                // as in the started-campaign path.
                                if (strCategory.Trim() == "Internal Fields")
                                {
                                    /*
                                        Extra Condition pass in "PanelistByCriteriaGet" : campaignId, emailCommuniqueId.
                                        For Send out Reminder
                                     */
                                    #region Check value of 'isReminderPanelistFilter' in HttpContext
                                    list = new List<KeyValuePair<string, object>>();
                                    // The internal field is found by "ID" using the element's
                                    // QuestionId.
                                    list.Add(new KeyValuePair<string, object>("ID", item.QuestionId));
                                    // The internal field query here is built the same way as in
                                    // the started path. Only the arguments of the later panelist
                                    // lookups differ.
                                    lstIF = objInterMgr.InternalFieldsGet(list);
                                    // A null result or a missing first row gives no output row for
                                    // this element.
                                    if (lstIF != null)
                                    {
                                        // FirstOrDefault returns null for an empty list, which
                                        // ends the element with no row.
                                        var objIF = lstIF.FirstOrDefault();
                                        if (objIF != null)
                                        {
                                            // A fresh list keeps the operator query free of the ID
                                            // key used just above.
                                            list = new List<KeyValuePair<string, object>>();
                                            // For internal fields, operators are again loaded by
                                            // the field's QuestionTypeId rather than by
                                            // QuestionId.
                                            list.Add(new KeyValuePair<string, object>("QuestionTypeId", objIF.QuestionTypeId));
                                            // As in the started path, these rows feed both the
                                            // type choice and the reminder and send-out lookups.
                                            lstOperator = objOpManager.OperatorGet(list);

                                            // The presence operators pass an empty answer for
                                            // every question type.
                                            if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                            {
                                                // Session priority is unchanged: the reminder filter
                                                // first, then SendOutReminder, then the plain
                                                // lookup.
                                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                {
                                                    // sampleId is 0 here, so the reminder lookup
                                                    // receives 0, campaignID and emailCommuniqueId as
                                                    // its sixth to eighth arguments.
                                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                {
                                                    // The send-out lookup also sees sampleId as 0 in
                                                    // this path, with the campaign and communique IDs
                                                    // after it.
                                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else
                                                {
                                                    // Unlike the started-campaign path, the plain lookup
                                                    // here adds campaignID and emailCommuniqueId after
                                                    // sampleId, which is 0 in this path.
                                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                            }
                                            else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                            {
                                                // "=" and "!=" need a non-null operator list and a
                                                // non-zero first type; otherwise the element is
                                                // skipped.
                                                if (lstOperator != null)
                                                {
                                                    // Same first-row rule as before: an empty list gives
                                                    // 0, and the element is dropped.
                                                    int quesTypeId = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                                    if (quesTypeId != 0)
                                                    {
                                                        // Types 1 and 2 pass AnswerText, with campaign and
                                                        // communique IDs included in the plain lookup.
                                                        if (quesTypeId == 2 || quesTypeId == 1)
                                                        {
                                                            // The session tests in this path are the same as in
                                                            // the started path. Only the plain lookup's
                                                            // arguments change.
                                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                            {
                                                                // Example: campaignID = 12 and emailCommuniqueId = 0
                                                                // send 0, 12, 0 as the sixth to eighth arguments.
                                                                objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                            {
                                                                // The send-out call for types 1 and 2 passes the
                                                                // same three IDs, then the session value and the
                                                                // operator rows.
                                                                objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else
                                                            {
                                                                // The eight-argument plain overload receives
                                                                // sampleId (0), then campaignID and
                                                                // emailCommuniqueId, with no operator rows.
                                                                objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                        }
                                                        else if (quesTypeId == 4)
                                                        {
                                                            // Type 4 repeats the type 1 and 2 calls in this
                                                            // path.
                                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                            {
                                                                // The reminder call for type 4 sends AnswerText with
                                                                // the three IDs.
                                                                objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                            {
                                                                // The send-out call for type 4 matches the one for
                                                                // types 1 and 2.
                                                                objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else
                                                            {
                                                                // The plain call for type 4 uses the eight-argument
                                                                // overload.
                                                                objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                        }
                                                        else if (quesTypeId == 3)
                                                        {
                                                            // Type 3 repeats the same calls in this path.
                                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                            {
                                                                // The reminder call for type 3 sends AnswerText.
                                                                objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                            {
                                                                // The send-out call for type 3 passes the converted
                                                                // session value.
                                                                objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else
                                                            {
                                                                // The plain call for type 3 carries campaignID and
                                                                // emailCommuniqueId.
                                                                objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                        }
                                                        else if (quesTypeId == 6 || quesTypeId == 7 || quesTypeId == 8)
                                                        {
                                                            // Types 6 to 8 share one branch here too.
                                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                            {
                                                                // The QuestionId test from the started path repeats
                                                                // here: 3 sends AnswerText, and any other ID sends
                                                                // the choice ID text.
                                                                objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) : objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder)) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                            {
                                                                // Only one send-out call runs. Both forms carry the
                                                                // three IDs and the operator rows.
                                                                objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) : objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator)) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else
                                                            {
                                                                // Both arms of this test use the eight-argument
                                                                // plain overload, so the campaign and communique IDs
                                                                // are sent either way.
                                                                objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) : objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId)) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Operators other than the presence pair and "=" /
                                                // "!=" follow the same type split as the equality
                                                // branch above.
                                                if (lstOperator != null)
                                                {
                                                    // A list that has entries but whose first
                                                    // QuestionTypeID is 0 is treated the same as an
                                                    // empty list.
                                                    int quesTypeId = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                                    // A zero type ends the element with no row.
                                                    if (quesTypeId != 0)
                                                    {
                                                        // Types 1 and 2 pass AnswerText; the plain lookup
                                                        // includes campaignID and emailCommuniqueId.
                                                        if (quesTypeId == 2 || quesTypeId == 1)
                                                        {
                                                            // Other operators in this path repeat the equality
                                                            // branch's calls exactly.
                                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                            {
                                                                // The reminder call for types 1 and 2 sends
                                                                // AnswerText and the three IDs.
                                                                objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                            {
                                                                // The send-out call for types 1 and 2 passes the
                                                                // session value before the operator rows.
                                                                objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else
                                                            {
                                                                objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                        }
                                                        else if (quesTypeId == 4)
                                                        {
                                                            // Type 4 mirrors types 1 and 2 here.
                                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                            {
                                                                // The reminder call for type 4 sends AnswerText.
                                                                objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                            {
                                                                // The send-out call for type 4 matches the type 1
                                                                // and 2 call.
                                                                objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else
                                                            {
                                                                // The plain call for type 4 uses the eight-argument
                                                                // overload.
                                                                objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                        }
                                                        else if (quesTypeId == 3)
                                                        {
                                                            // Type 3 mirrors the calls above.
                                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                            {
                                                                // The reminder call for type 3 sends AnswerText.
                                                                objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                            {
                                                                // The send-out call for type 3 passes the session
                                                                // value.
                                                                objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else
                                                            {
                                                                // The plain call for type 3 carries the campaign and
                                                                // communique IDs.
                                                                objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                        }
                                                        else if (quesTypeId == 6 || quesTypeId == 7 || quesTypeId == 8)
                                                        {
                                                            // Types 6 to 8 keep the QuestionId test in this
                                                            // Internal Fields branch.
                                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                            {
                                                                // For QuestionId 3 the reminder call sends
                                                                // AnswerText; for any other ID it sends the choice
                                                                // ID text.
                                                                objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) : objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder)) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                            {
                                                                // The send-out ternary works in the same way, with
                                                                // the session value in ninth place.
                                                                objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) : objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator)) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else
                                                            {
                                                                // Both plain arms use the eight-argument overload.
                                                                objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) : objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId)) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                                else if (strCategory.Trim() == "Hybrid")
                                {
                                    /*
                                        Extra Condition pass in "PanelistByCriteriaGet" : campaignId, emailCommuniqueId.
                                        For Send out Reminder
                                     */
                                    #region Check value of 'isReminderPanelistFilter' in HttpContext
                                    if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                    {
                                        // Campaign and communique IDs are passed here while
                                        // sampleId is 0, so the reminder lookup sees the
                                        // not-started context.
                                        objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, null, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                        // Each Hybrid element in this path gets a row from
                                        // whichever of the three lookups runs.
                                        lstTemp.Add(objTemp);
                                    }
                                    else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                    {
                                        // The send-out Hybrid call passes null as its operator
                                        // list, as in the started path.
                                        objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), null) ?? objTemp.PanelistIds;
                                        lstTemp.Add(objTemp);
                                    }
                                    else
                                    {
                                        // The plain Hybrid lookup includes campaignID and
                                        // emailCommuniqueId in this path.
                                        objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                        lstTemp.Add(objTemp);
                                    }
                                    #endregion
                                }
                                else
                                {
                                    #region

                                    /*
                                        Extra Condition pass in "PanelistByCriteriaGet" : campaignId, emailCommuniqueId.
                                        For Send out Reminder
                                     */
                                    list = new List<KeyValuePair<string, object>>();
                                    // Other categories load operators by "QuestionId", and this
                                    // assignment replaces any list left over from an earlier
                                    // element.
                                    list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                    // Elements that share a question share this operator list and
                                    // its first QuestionTypeID.
                                    lstOperator = objOpManager.OperatorGet(list);

                                    // The presence operators produce a row even when OperatorGet
                                    // returns null, because no type is read here.
                                    if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                    {
                                        // The presence-operator session test is the same three-way
                                        // choice as elsewhere.
                                        if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                        {
                                            // For a presence operator in a general category, the
                                            // reminder lookup gets an empty answer, the three IDs
                                            // and the operator rows.
                                            objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                            lstTemp.Add(objTemp);
                                        }
                                        else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                        {
                                            // The send-out form likewise sends an empty answer and
                                            // the session value.
                                            objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                            lstTemp.Add(objTemp);
                                        }
                                        else
                                        {
                                            // The plain lookup in this path carries campaignID and
                                            // emailCommuniqueId.
                                            objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                            lstTemp.Add(objTemp);
                                        }
                                    }
                                    else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                    {
                                        // If the operator list is null, or its first type is 0,
                                        // the "=" / "!=" element produces no row.
                                        if (lstOperator != null)
                                        {
                                            // An empty operator list yields 0 and no row.
                                            int quesTypeId = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                            // Types outside 1 to 4 and 6 to 8 fall through every
                                            // branch below without a row.
                                            if (quesTypeId != 0)
                                            {
                                                // Types 1 and 2 pass AnswerText.
                                                if (quesTypeId == 2 || quesTypeId == 1)
                                                {
                                                    // General category, types 1 and 2: the session test
                                                    // chooses one of three lookups.
                                                    if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                    {
                                                        // The reminder call sends AnswerText and the
                                                        // QuestionId-keyed operator rows.
                                                        objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                    {
                                                        // The send-out call adds the session value before
                                                        // the operator rows.
                                                        objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else
                                                    {
                                                        // The plain call is the eight-argument overload with
                                                        // AnswerText.
                                                        objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                }
                                                else if (quesTypeId == 4)
                                                {
                                                    // Type 4 repeats the type 1 and 2 calls here.
                                                    if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                    {
                                                        // The reminder call for type 4 sends AnswerText.
                                                        objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                    {
                                                        // The send-out call for type 4 matches the one
                                                        // above.
                                                        objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else
                                                    {
                                                        // The plain call for type 4 carries campaignID and
                                                        // emailCommuniqueId.
                                                        objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                }
                                                else if (quesTypeId == 3)
                                                {
                                                    // Type 3 repeats the same calls.
                                                    if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                    {
                                                        // The reminder call for type 3 sends AnswerText.
                                                        objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                    {
                                                        // The send-out call for type 3 passes the session
                                                        // value.
                                                        objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else
                                                    {
                                                        // The plain call for type 3 uses the eight-argument
                                                        // overload.
                                                        objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                }
                                                else if (quesTypeId == 6 || quesTypeId == 7 || quesTypeId == 8)
                                                {
                                                    // Types 6 to 8 in a general category send the choice
                                                    // ID text, with no QuestionId test.
                                                    if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                    {
                                                        // A choice ID of 42 is sent as the text "42" to the
                                                        // reminder lookup.
                                                        objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                    {
                                                        // The send-out call sends the same choice ID text.
                                                        objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else
                                                    {
                                                        // The plain call sends the choice ID text and the
                                                        // three IDs.
                                                        objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Remaining operators split by type in the same way as the
                                        // equality branch.
                                        if (lstOperator != null)
                                        {
                                            // An empty list again gives type 0.
                                            int quesTypeId = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                            // A zero type yields no row.
                                            if (quesTypeId != 0)
                                            {
                                                // Types 1 and 2 pass AnswerText.
                                                if (quesTypeId == 2 || quesTypeId == 1)
                                                {
                                                    // Other operators in a general category repeat the
                                                    // equality block's calls exactly.
                                                    if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                    {
                                                        // The reminder call for types 1 and 2 sends
                                                        // AnswerText.
                                                        objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                    {
                                                        // The send-out call for types 1 and 2 passes the
                                                        // session value.
                                                        objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else
                                                    {
                                                        // The plain call for types 1 and 2 uses the
                                                        // eight-argument overload.
                                                        objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                }
                                                else if (quesTypeId == 4)
                                                {
                                                    // Type 4 mirrors types 1 and 2.
                                                    if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                    {
                                                        // The reminder call for type 4 sends AnswerText.
                                                        objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                    {
                                                        // The send-out call for type 4 matches the one
                                                        // above.
                                                        objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else
                                                    {
                                                        // The plain call for type 4 carries the campaign and
                                                        // communique IDs.
                                                        objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                }
                                                else if (quesTypeId == 3)
                                                {
                                                    // Type 3 mirrors the calls above.
                                                    if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                    {
                                                        // The reminder call for type 3 sends AnswerText.
                                                        objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                    {
                                                        // The send-out call for type 3 passes the session
                                                        // value.
                                                        objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else
                                                    {
                                                        // The plain call for type 3 uses the eight-argument
                                                        // overload.
                                                        objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                }
                                                else if (quesTypeId == 6 || quesTypeId == 7 || quesTypeId == 8)
                                                {
                                                    // Types 6 to 8 send the choice ID text here.
                                                    if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                    {
                                                        // The reminder call sends the choice ID text with
                                                        // the three IDs.
                                                        objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                    {
                                                        // The send-out call sends the same choice ID text.
                                                        objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                    else
                                                    {
                                                        // The plain call sends the choice ID text and
                                                        // carries campaignID and emailCommuniqueId.
                                                        objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId) ?? objTemp.PanelistIds;
                                                        lstTemp.Add(objTemp);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                            else
                            {
                                // This is reached only when sampleId, campaignID and
                                // emailCommuniqueId are all 0. The plain PanelistByCriteriaGet
                                // then takes only five arguments and no sample or campaign limit.
                                // The reminder and send-out lookups still receive the three zero
                                // IDs.
                                if (strCategory.Trim() == "Internal Fields")
                                {
                                    #region Check value of 'isReminderPanelistFilter' in HttpContext
                                    // The internal field is looked up by "ID" using QuestionId, as
                                    // in the other paths.
                                    list = new List<KeyValuePair<string, object>>();
                                    // Even when all three IDs are 0, the internal field is still
                                    // looked up by QuestionId before anything else.
                                    list.Add(new KeyValuePair<string, object>("ID", item.QuestionId));
                                    // A null result ends the element with no row.
                                    lstIF = objInterMgr.InternalFieldsGet(list);
                                    // A null list or a missing first row means the element is left
                                    // out.
                                    if (lstIF != null)
                                    {
                                        // An empty result gives null here and also ends the
                                        // element.
                                        var objIF = lstIF.FirstOrDefault();
                                        if (objIF != null)
                                        {
                                            list = new List<KeyValuePair<string, object>>();
                                            // QuestionTypeId is read from the first internal field
                                            // row; later rows are ignored.
                                            list.Add(new KeyValuePair<string, object>("QuestionTypeId", objIF.QuestionTypeId));
                                            // Operators are loaded by the internal field's
                                            // QuestionTypeId here as well.
                                            lstOperator = objOpManager.OperatorGet(list);

                                            // The presence operators pass an empty answer to all
                                            // three lookups.
                                            if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                            {
                                                // The reminder and send-out lookups below still
                                                // receive sampleId, campaignID and
                                                // emailCommuniqueId, all 0 here.
                                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                {
                                                    // Example: with all IDs 0, the reminder call sends
                                                    // 0, 0, 0 as its sixth to eighth arguments, followed
                                                    // by the operator rows, projectId and
                                                    // isAProjectLevelReminder.
                                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                {
                                                    // The send-out call sends 0, 0, 0, then the session
                                                    // value and the operator rows.
                                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else
                                                {
                                                    // The plain lookup has no sampleId, campaignID or
                                                    // emailCommuniqueId here, so it is not limited to a
                                                    // sample or campaign.
                                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                            }
                                            else if (item.OperatorText == "=" || item.OperatorText == "!=")
                                            {
                                                // "=" and "!=" need a non-null operator list and a
                                                // non-zero first type.
                                                if (lstOperator != null)
                                                {
                                                    // The same first-row rule applies to QuestionTypeID.
                                                    int quesTypeId = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                                    // A zero type ends the element with no row.
                                                    if (quesTypeId != 0)
                                                    {
                                                        // In this path, types 1, 2, 3 and 4 share one branch
                                                        // because they pass identical arguments: AnswerText
                                                        // plus the category name.
                                                        if (quesTypeId == 2 || quesTypeId == 1 || quesTypeId == 4 || quesTypeId == 3)
                                                        {
                                                            // With type 3, for example, the element takes this
                                                            // branch and sends AnswerText, exactly as type 1
                                                            // would.
                                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                            {
                                                                // The reminder call sends AnswerText and three zero
                                                                // IDs.
                                                                objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                            {
                                                                // The send-out call passes the session value before
                                                                // the operator rows.
                                                                objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else
                                                            {
                                                                // The plain lookup uses the five-argument form with
                                                                // AnswerText.
                                                                objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                        }
                                                        else if (quesTypeId == 6 || quesTypeId == 7 || quesTypeId == 8)
                                                        {
                                                            // Types 6 to 8 keep the QuestionId test in this
                                                            // path's Internal Fields branch.
                                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                            {
                                                                // For QuestionId 3 the reminder call sends
                                                                // AnswerText; for any other ID it sends the choice
                                                                // ID text.
                                                                objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) : objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder)) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                            {
                                                                // The send-out ternary works in the same way.
                                                                objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) : objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator)) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else
                                                            {
                                                                // Both arms call the five-argument plain overload:
                                                                // QuestionId 3 sends AnswerText, and any other ID
                                                                // sends the choice ID text.
                                                                objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory) : objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory)) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Other operators follow the same merged split: 1 to
                                                // 4 in one branch, 6 to 8 in another.
                                                if (lstOperator != null)
                                                {
                                                    // An empty operator list yields 0 and no row.
                                                    int quesTypeId = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                                    // Types outside 1 to 4 and 6 to 8 produce no row.
                                                    if (quesTypeId != 0)
                                                    {
                                                        // Types 1 to 4 pass AnswerText.
                                                        if (quesTypeId == 2 || quesTypeId == 1 || quesTypeId == 4 || quesTypeId == 3)
                                                        {
                                                            // Other operators repeat the equality branch's calls
                                                            // here too.
                                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                            {
                                                                // The reminder call sends AnswerText and three zero
                                                                // IDs.
                                                                objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                            {
                                                                // The send-out call passes the session value.
                                                                objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else
                                                            {
                                                                // The plain lookup again has no sample or campaign
                                                                // limit.
                                                                objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                        }
                                                        else if (quesTypeId == 6 || quesTypeId == 7 || quesTypeId == 8)
                                                        {
                                                            // Types 6 to 8 under other operators keep the
                                                            // QuestionId test.
                                                            if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                            {
                                                                // For QuestionId 3 the reminder call sends
                                                                // AnswerText; for any other ID it sends the choice
                                                                // ID text.
                                                                objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) : objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder)) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                            {
                                                                // The send-out ternary chooses the answer value in
                                                                // the same way.
                                                                objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) : objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator)) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                            else
                                                            {
                                                                // Both plain arms use the five-argument overload.
                                                                objTemp.PanelistIds = (Convert.ToInt32(item.QuestionId) == 3 ? objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory) : objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory)) ?? objTemp.PanelistIds;
                                                                lstTemp.Add(objTemp);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                                else if (strCategory.Trim() == "Hybrid")
                                {
                                    #region Check value of 'isReminderPanelistFilter' in HttpContext
                                    // Hybrid in this path passes null operators and an empty
                                    // answer. Only the reminder and send-out lookups get the three
                                    // zero IDs.
                                    if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                    {
                                        // The reminder call receives three zero IDs and null
                                        // operator rows; projectId and isAProjectLevelReminder are
                                        // still passed.
                                        objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, null, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                        lstTemp.Add(objTemp);
                                    }
                                    else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                    {
                                        // The send-out Hybrid call passes null for the operator
                                        // list.
                                        objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), null) ?? objTemp.PanelistIds;
                                        lstTemp.Add(objTemp);
                                    }
                                    else
                                    {
                                        // The plain Hybrid lookup uses the five-argument form,
                                        // with no sample or campaign limit.
                                        objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory) ?? objTemp.PanelistIds;
                                        lstTemp.Add(objTemp);
                                    }
                                    #endregion
                                }
                                else
                                {
                                    #region
                                    // Other categories load operators by "QuestionId", and this
                                    // assignment replaces any earlier element's list.
                                    list = new List<KeyValuePair<string, object>>();
                                    list.Add(new KeyValuePair<string, object>("QuestionId", item.QuestionId));
                                    // This is the only operator query in this general branch. The
                                    // code below reads it only when the operator is not a presence
                                    // operator.
                                    lstOperator = objOpManager.OperatorGet(list);

                                    // The presence operators pass an empty answer and produce a
                                    // row whatever the operator list holds.
                                    if (item.OperatorText == "Is filled" || item.OperatorText == "Is not filled")
                                    {
                                        // The presence-operator session test chooses one of three
                                        // lookups, as elsewhere.
                                        if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                        {
                                            // The reminder call sends an empty answer, three zero
                                            // IDs and the operator rows.
                                            objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                            lstTemp.Add(objTemp);
                                        }
                                        else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                        {
                                            // The send-out call sends an empty answer and the
                                            // session value.
                                            objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                            lstTemp.Add(objTemp);
                                        }
                                        else
                                        {
                                            // The plain lookup has no sample or campaign limit.
                                            objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), "", item.OperatorText, item.Category.ToString(), strCategory) ?? objTemp.PanelistIds;
                                            lstTemp.Add(objTemp);
                                        }
                                    }
                                    else if (lstOperator != null)
                                    {
                                        // The first operator row's QuestionTypeID decides the
                                        // branch; 0 produces no row.
                                        int quesTypeId = lstOperator.Count > 0 ? lstOperator.FirstOrDefault().QuestionTypeID : 0;
                                        // Here "=", "!=" and every other non-presence operator
                                        // share one block and are handled alike. The block is
                                        // reached only when the operator list is non-null, and a
                                        // zero type yields no row.
                                        if (quesTypeId != 0)
                                        {
                                            // Types 1 to 4 pass AnswerText.
                                            if (quesTypeId == 2 || quesTypeId == 1 || quesTypeId == 4 || quesTypeId == 3)
                                            {
                                                // Types 1 to 4 share this session test.
                                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                {
                                                    // The reminder call sends AnswerText and three zero
                                                    // IDs.
                                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                {
                                                    // The send-out call passes the session value before
                                                    // the operator rows.
                                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else
                                                {
                                                    // The plain lookup uses the five-argument form with
                                                    // AnswerText.
                                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerText, item.OperatorText, item.Category.ToString(), strCategory) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                            }
                                            else if (quesTypeId == 6 || quesTypeId == 7 || quesTypeId == 8)
                                            {
                                                // Types 6 to 8 in a general category send the choice
                                                // ID text even in this path.
                                                if (HttpContext.Current.Session["IsReminderPanelistFilter"] != null && (HttpContext.Current.Session["IsReminderPanelistFilter"].ToStringSafe().ToLower() == "true" || HttpContext.Current.Session["ProjectQuotaType"].ToStringSafe().ToLower() == "true"))
                                                {
                                                    // The reminder call sends the choice ID text, so a
                                                    // choice ID of 42 is sent as "42".
                                                    objTemp.PanelistIds = objPanManager.ReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, lstOperator, projectId, isAProjectLevelReminder) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else if (HttpContext.Current.Session["SendOutReminder"] != null)
                                                {
                                                    // The send-out call sends the same choice ID text.
                                                    objTemp.PanelistIds = objPanManager.SendOutReminderPanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory, sampleId, campaignID, emailCommuniqueId, HttpContext.Current.Session["SendOutReminder"].ToIntSafe(), lstOperator) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                                else
                                                {
                                                    // The plain lookup uses the five-argument form with
                                                    // the choice ID text.
                                                    objTemp.PanelistIds = objPanManager.PanelistByCriteriaGet(Convert.ToInt32(item.QuestionId), item.AnswerChoiceId.ToString(), item.OperatorText, item.Category.ToString(), strCategory) ?? objTemp.PanelistIds;
                                                    lstTemp.Add(objTemp);
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and then rethrown with "throw;", which keeps the original
                // stack trace. A failure partway through the loop returns no partial list, because
                // the return below is never reached.
                PMSLIB.ExceptionLogger.Log(ex);
                // This line is reached only after Log returns. If Log itself throws, that
                // exception propagates instead of the original one.
                throw;
            }
            // Rows are returned in the order they were added. Elements that reached no lookup have
            // no row.
            return lstTemp;
        }
    }
}
