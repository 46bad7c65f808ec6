/*
 * Builds market-specific expression records from profiling query rows in one pass. Local variables
 * hold the current group's key, opening operator, readable text, coded text and panelist ids. A
 * row with the same key extends them. A row with a new key emits the held group and then restarts
 * them from itself, and a flush after the loop emits the last group. Each row's coded answer comes
 * from the internal field lookup, the operator lookup and the question type. Groups opened with a
 * negative list operator take their ids from PanelistByCountCriteriaGet, called on a second
 * instance of this manager with the market id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Transactions;
using PMSBL.DAL;
using PMSBL.Entity;
using PMSLIB;
using System.Linq;
using Amazon.Runtime;
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;

namespace PMSBL.Manager
{
    /// <summary>
    /// Turns profiling query rows into one ExpressionOutput per group. A group is a run of
    /// consecutive rows that share QuestionId and Questioncategory. Callers must sort or group the
    /// rows beforehand: if the same question and category appear in two runs apart from each other,
    /// they produce two separate expressions.
    /// </summary>
    public partial class PanelistProfilingDataManager : BaseParentChildEntity<PanelistProfilingData>
    {
        #region "Function"
        /// <summary>
        /// Returns an empty list when outputList is null or has no rows. Any exception is logged
        /// and rethrown, so callers never get a partial list. ElementId numbers the groups from 1
        /// in the order they are met.
        /// </summary>
        public List<ExpressionOutput> BindExpressionTable(List<QueryOutput> outputList, int marketId)
         {
             DataTable ExpressionTable = new DataTable();
             List<ExpressionOutput> exOutputList = new List<ExpressionOutput>();
             ExpressionEvaluator exEvaluator = new ExpressionEvaluator();
             // opmanager serves every operator lookup below. Each lookup replaces opgetList for
             // the current row, and the code reads only the QuestionTypeID of the first entry
             // returned.
             OperatorManager opmanager = new OperatorManager();
             // opgetList is declared once for the whole method but assigned again before each use,
             // so a row never codes its answer from the operator list of an earlier row.
             List<Operator> opgetList;
             HybrideQuestionManager HQmanager = new HybrideQuestionManager();
             // IFmanager resolves internal-field rows. The row's QuestionId is passed as the
             // internal field's ID, and that field's QuestionTypeId then keys the operator lookup.
             InternalFieldManager IFmanager = new InternalFieldManager();
             // This is a separate instance of this same manager. It is used only for the exclusion
             // lookup that runs when a group with a negative list operator is emitted, either at a
             // break or in the final flush.
             PanelistProfilingDataManager ppdmanager = new PanelistProfilingDataManager();

            string Temp_Type = string.Empty;
            List<InternalFields> InternalFldList;
            // filters is rebuilt as a new list before each lookup, so no key from an earlier
            // lookup carries into the next. The keys used are ID, QuestionTypeId, QuestionId and
            // QuestionCategoryId.
            List<KeyValuePair<string, object>> filters;
             try
             {
                 if (outputList != null)
                 {
                     // When outputList is not null but has no rows, nothing inside this block
                     // runs. The list created at the top is then returned empty, the same result a
                     // null input gets from the else branch below.
                     if (outputList.Count > 0)
                     {
                         // The first row seeds the current group key, so it always matches and
                         // opens the first group. Questioncategory holds the category id as a
                         // string, while QuestioncategoryText holds its display name.
                         string QusID = outputList.FirstOrDefault().QuestionId.ToString();
                         // QusID and CatID together form the group key, and both are strings.
                         // QuestionId is turned into text before each comparison, so question 12
                         // matches the stored key "12".
                         string CatID = outputList.FirstOrDefault().Questioncategory;
                         string Temp_UserText = string.Empty;
                         if (outputList.FirstOrDefault().AnswerText != null)
                         {
                             Temp_UserText = outputList.FirstOrDefault().AnswerText.ToStringSafe();
                         }
                         // Temp_use holds the readable text of the open group and Temp_use1 its
                         // coded text. An empty Temp_use means no group is open yet, and both the
                         // break and the final flush test for that before emitting anything.
                         string Temp_use = string.Empty;
                         string Temp_use1 = string.Empty;
                         // Only the first row's operator is kept for the group. If rows in one
                         // group use different operators, the exclusion check when the group is
                         // closed uses the operator of the row that opened it.
                         string Temp_Operator = outputList.FirstOrDefault().OperatorText;
                         // Temp_cat starts as the category display name. Further down it is
                         // set to the display name again for rows that join the group, and when a
                         // new group opens. Whichever value it holds
                         // when the group closes is what gets passed to
                         // PanelistByCountCriteriaGet.
                         string Temp_cat = outputList.FirstOrDefault().QuestioncategoryText;

                         // Temp_ElementID goes up by one at every group break, whether or not that
                         // break emitted a group. The final flush uses the value as it stands.
                         int Temp_ElementID = 1;
                         // QstPanelistID holds only the open group's ids. At a break it is
                         // replaced with a new list rather than cleared, so a list already stored
                         // in an emitted ExpressionOutput is not changed when later groups are
                         // filled.
                         List<int> QstPanelistID = new List<int>();
                         // firstQR records whether a "contains all of" row has already seeded the
                         // group's id set. Without it, an intersection that became empty could not
                         // be told apart from a group that has not started yet, and the next row
                         // would re-seed the set instead of keeping it empty.
                         bool firstQR = false;
                         // Each row either extends the current group or closes it and opens a new
                         // one. The final group is never closed inside this loop and is flushed
                         // after it.
                         foreach (QueryOutput BLExpression in outputList)
                         {
                             // The incoming values are trimmed before comparison because QusID and
                             // CatID are stored trimmed once a new group has been opened.
                             if (BLExpression.QuestionId.ToString().Trim() == QusID && BLExpression.Questioncategory.Trim() == CatID)
                             {
                                 // The readable text joins a group's rows with OR, for example
                                 // "Age = 25 OR Age = 30".
                                 if (Temp_use == "") Temp_use = BLExpression.QuestionText.ToString() + " " + BLExpression.OperatorText + " " + BLExpression.AnswerText;
                                 else Temp_use = Temp_use + " OR " + BLExpression.QuestionText.ToString() + " " + BLExpression.OperatorText + " " + BLExpression.AnswerText;

                                 // Expresion_ID is the answer part of this row's coded term. It is
                                 // set again for every row, and each branch below leaves it empty
                                 // when no coding rule fits the row's operator and question type.
                                 string Expresion_ID = string.Empty;

                                 // Internal fields are recognised either by category name or by
                                 // the question text. Their operator type comes from the field's
                                 // own QuestionTypeId rather than from the question id.
                                 if (BLExpression.QuestioncategoryText.Trim() == "Internal Fields" || BLExpression.QuestionText.Trim().Contains("Internal Fields"))
                                 {
                                     // Here the question id serves as the internal field's ID in
                                     // the lookup.
                                     filters = new List<KeyValuePair<string, object>>();
                                     filters.Add(new KeyValuePair<string, object>("ID", BLExpression.QuestionId));
                                     InternalFldList = IFmanager.InternalFieldsGet(filters);
                                     // If the field lookup returns null or no entry, this row adds
                                     // nothing to the coded text. ExpressionIdText then has fewer
                                     // OR terms than ExpressionText, because the readable text
                                     // already includes the row.
                                     if (InternalFldList != null)
                                     {
                                         InternalFields InternalFldEntity = InternalFldList.FirstOrDefault();
                                         if (InternalFldEntity != null)
                                         {
                                             // This operator lookup is keyed by the internal
                                             // field's QuestionTypeId rather than by question id.
                                             // The type that decides the coding therefore comes
                                             // from the field record.
                                             filters = new List<KeyValuePair<string, object>>();
                                             filters.Add(new KeyValuePair<string, object>("QuestionTypeId", InternalFldEntity.QuestionTypeId));
                                             opgetList = opmanager.OperatorGet(filters);
                                             // Fill-state operators carry no answer value, so the
                                             // coded term ends in a bare "A$", for example "Q12 Is
                                             // filled A$".
                                             if (BLExpression.OperatorText == "Is filled" || BLExpression.OperatorText == "Is not filled")
                                             {
                                                 // Fill-state rows ignore the operator list entirely.
                                                 // The lookup above still runs, but nothing reads its
                                                 // result for these operators.
                                                 Expresion_ID = "";
                                             }
                                             else if (BLExpression.OperatorText == "=" || BLExpression.OperatorText == "!=")
                                             {
                                                 // Only the first operator row's QuestionTypeID
                                                 // decides how the answer is coded. If no branch
                                                 // matches, or the type is 0, Expresion_ID stays
                                                 // empty and the term ends in "A$".
                                                 if (opgetList != null)
                                                 {
                                                     // OpTypeId falls back to 0 when the lookup returns
                                                     // an empty list. With 0, every branch below is
                                                     // skipped and the answer stays empty.
                                                     int OpTypeId = opgetList.Count > 0 ? opgetList.FirstOrDefault().QuestionTypeID : 0;
                                                     if (OpTypeId != 0)
                                                     {
                                                         // Types 1 to 4 code the answer by its text, so for
                                                         // these types the coded and readable answers are the
                                                         // same text. The literal checks come first, so an
                                                         // enum member whose value is 1, 2, 3 or 4 would be
                                                         // handled here before the List, Numeric and
                                                         // AutoPunch test.
                                                         if (OpTypeId == 2 || OpTypeId == 1)
                                                         {
                                                             Expresion_ID = BLExpression.AnswerText.ToString();
                                                         }
                                                         else if (OpTypeId == 4)
                                                         {
                                                             Expresion_ID = BLExpression.AnswerText;
                                                         }
                                                         else if (OpTypeId == 3)
                                                         {
                                                             Expresion_ID = BLExpression.AnswerText;
                                                         }
                                                         else if (OpTypeId == (int)PMSLIB.Enumerations.QuestionType.List || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.Numeric || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.AutoPunch)
                                                         {
                                                             // List, Numeric and AutoPunch questions are coded by
                                                             // AnswerId. For these, the readable text shows the
                                                             // answer text while the coded text shows the id, for
                                                             // example "Age = Young" alongside "Q12 = A$5".
                                                             Expresion_ID = BLExpression.AnswerId.ToString();
                                                         }
                                                     }
                                                 }
                                             }
                                             else
                                             {
                                                 // This branch covers every operator other than the
                                                 // fill-state and equality operators, such as list
                                                 // and contains operators. Its only difference from
                                                 // the equality branch is the extra Geo list rule.
                                                 if (opgetList != null)
                                                 {
                                                     int OpTypeId = opgetList.Count > 0 ? opgetList.FirstOrDefault().QuestionTypeID : 0;
                                                     if (OpTypeId != 0)
                                                     {
                                                         if (OpTypeId == 2 || OpTypeId == 1)
                                                         {
                                                             Expresion_ID = BLExpression.AnswerText.ToString();
                                                         }
                                                         else if (OpTypeId == 4)
                                                         {
                                                             Expresion_ID = BLExpression.AnswerText;
                                                         }
                                                         else if (OpTypeId == 3)
                                                         {
                                                             Expresion_ID = BLExpression.AnswerText;
                                                         }
                                                         else if ((OpTypeId == (int)PMSLIB.Enumerations.QuestionType.MultipleSelect || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.SingleSelect) &&
                                                             (BLExpression.OperatorText.ToLower() == "in list" || BLExpression.OperatorText.ToLower() == "not in list") &&
                                                             BLExpression.Questioncategory.ToIntSafe() == (int)PMSLIB.Enumerations.QuestionCategory.Geo)
                                                         {
                                                             // Geo single-select and multiple-select questions
                                                             // used with "in list" or "not in list" are coded by
                                                             // answer text, not by id. Other combinations of
                                                             // these types go on to the List, Numeric and
                                                             // AutoPunch test and stay empty if that test also
                                                             // fails.
                                                             Expresion_ID = BLExpression.AnswerText.ToStringSafe();
                                                         }
                                                         else if (OpTypeId == (int)PMSLIB.Enumerations.QuestionType.List || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.Numeric || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.AutoPunch)
                                                         {
                                                             Expresion_ID = BLExpression.AnswerId.ToString();
                                                         }
                                                     }
                                                 }
                                             }
                                             // The coded text mirrors the readable text, one term
                                             // per row joined with OR. For example, with answer
                                             // ids 5 and 7: "Q12 = A$5 OR Q12 = A$7".
                                             if (Temp_use1 == "") Temp_use1 = "Q" + BLExpression.QuestionId.ToString() + " " + BLExpression.OperatorText + " A$" + Expresion_ID;
                                             else Temp_use1 = Temp_use1 + " OR Q" + BLExpression.QuestionId.ToString() + " " + BLExpression.OperatorText + " A$" + Expresion_ID;
                                         }
                                     }
                                 }
                                 else if (BLExpression.QuestioncategoryText.Trim() == "Hybrid" || BLExpression.QuestionText.Trim().Contains("Hybrid"))
                                 {
                                     // Hybrid rows skip every lookup and get an empty answer,
                                     // giving a coded term such as "Q40 = A$". Only the readable
                                     // text keeps the answer. A row that matches both the
                                     // internal-field test and this one is handled as an internal
                                     // field, because that test comes first.
                                     Expresion_ID = "";
                                     if (Temp_use1 == "") Temp_use1 = "Q" + BLExpression.QuestionId.ToString() + " " + BLExpression.OperatorText + " A$" + Expresion_ID;
                                     else Temp_use1 = Temp_use1 + " OR Q" + BLExpression.QuestionId.ToString() + " " + BLExpression.OperatorText + " A$" + Expresion_ID;

                                 }
                                 else
                                 {
                                     // For Geo questions the operator lookup is also narrowed by
                                     // category, because a Geo question id on its own may match
                                     // operators from another category.
                                     if (BLExpression.Questioncategory.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.Geo).ToStringSafe())
                                     {
                                         // Both the question id and the category id go into this
                                         // filter. ToIntSafe converts the category string to a
                                         // number for the lookup.
                                         filters = new List<KeyValuePair<string, object>>();
                                         filters.Add(new KeyValuePair<string, object>("QuestionId", BLExpression.QuestionId));
                                         filters.Add(new KeyValuePair<string, object>("QuestionCategoryId", BLExpression.Questioncategory.ToIntSafe()));
                                         opgetList = opmanager.OperatorGet(filters);
                                     }
                                     else
                                     {
                                         // Questions outside Geo are looked up by question id
                                         // alone.
                                         filters = new List<KeyValuePair<string, object>>();
                                         filters.Add(new KeyValuePair<string, object>("QuestionId", BLExpression.QuestionId));
                                         opgetList = opmanager.OperatorGet(filters);
                                     }
                                     // Regular questions follow the same coding rules as internal
                                     // fields. Only the source of the operator list differs: here
                                     // it comes from the question id, not from an internal field's
                                     // type.
                                     if (BLExpression.OperatorText == "Is filled" || BLExpression.OperatorText == "Is not filled")
                                     {
                                         Expresion_ID = "";
                                     }
                                     else if (BLExpression.OperatorText == "=" || BLExpression.OperatorText == "!=")
                                     {
                                         if (opgetList != null)
                                         {
                                             // As before, an empty operator list gives type 0, and
                                             // the row's answer is left empty.
                                             int OpTypeId = opgetList.Count > 0 ? opgetList.FirstOrDefault().QuestionTypeID : 0;
                                             if (OpTypeId != 0)
                                             {
                                                 if (OpTypeId == 2 || OpTypeId == 1)
                                                 {
                                                     Expresion_ID = BLExpression.AnswerText.ToString();
                                                 }
                                                 else if (OpTypeId == 4)
                                                 {
                                                     Expresion_ID = BLExpression.AnswerText;
                                                 }
                                                 else if (OpTypeId == 3)
                                                 {
                                                     Expresion_ID = BLExpression.AnswerText;
                                                 }
                                                 else if (OpTypeId == (int)PMSLIB.Enumerations.QuestionType.List || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.Numeric || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.AutoPunch)
                                                 {
                                                     // For example, a List question with answer id 9 and
                                                     // operator "=" adds the term "Q15 = A$9".
                                                     Expresion_ID = BLExpression.AnswerId.ToString();
                                                 }
                                             }
                                         }
                                     }
                                     else
                                     {
                                         // Every remaining operator comes here, including the
                                         // contains and list operators that also control how
                                         // panelist ids are combined below.
                                         if (opgetList != null)
                                         {
                                             int OpTypeId = opgetList.Count > 0 ? opgetList.FirstOrDefault().QuestionTypeID : 0;
                                             if (OpTypeId != 0)
                                             {
                                                 if (OpTypeId == 2 || OpTypeId == 1)
                                                 {
                                                     Expresion_ID = BLExpression.AnswerText.ToString();
                                                 }
                                                 else if (OpTypeId == 4)
                                                 {
                                                     Expresion_ID = BLExpression.AnswerText;
                                                 }
                                                 else if (OpTypeId == 3)
                                                 {
                                                     Expresion_ID = BLExpression.AnswerText;
                                                 }
                                                 else if ((OpTypeId == (int)PMSLIB.Enumerations.QuestionType.MultipleSelect || OpTypeId== (int)PMSLIB.Enumerations.QuestionType.SingleSelect) &&
                                                     (BLExpression.OperatorText.ToLower() == "in list" || BLExpression.OperatorText.ToLower() == "not in list") && 
                                                     BLExpression.Questioncategory.ToIntSafe() == (int)PMSLIB.Enumerations.QuestionCategory.Geo)
                                                 {
                                                     // ToStringSafe is used here where the other text
                                                     // branches use the text directly. A Geo list answer
                                                     // is therefore turned into text through that helper
                                                     // before it is written into the term.
                                                     Expresion_ID = BLExpression.AnswerText.ToStringSafe();
                                                 }
                                                 else if (OpTypeId == (int)PMSLIB.Enumerations.QuestionType.List || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.Numeric || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.AutoPunch)
                                                 {
                                                     Expresion_ID = BLExpression.AnswerId.ToString();
                                                 }
                                             }
                                         }
                                     }
                                     // The term is added whether or not a coding rule matched. An
                                     // unmatched row still contributes "Q<id> <operator> A$" to
                                     // the coded text.
                                     if (Temp_use1 == "") Temp_use1 = "Q" + BLExpression.QuestionId.ToString() + " " + BLExpression.OperatorText + " A$" + Expresion_ID;
                                     else Temp_use1 = Temp_use1 + " OR Q" + BLExpression.QuestionId.ToString() + " " + BLExpression.OperatorText + " A$" + Expresion_ID;
                                 }

                                 // Rows without panelist ids add nothing to the set. With
                                 // "contains all of", such a row also does not reduce the
                                 // intersection.
                                 if (BLExpression.PanelistIds != null)
                                 {
                                     // For "contains all of" the group's set is the intersection
                                     // of every row's ids: the first row seeds the set and each
                                     // later row narrows it. For example, {1,2,3} and then {2,3,4}
                                     // leave {2,3}.
                                     if (BLExpression.OperatorText.ToLower().Equals("contains all of"))
                                     {
                                         // Seeding needs both an empty set and firstQR cleared. If
                                         // earlier rows in the group used another operator and
                                         // already added ids, a "contains all of" row intersects
                                         // with those instead: {1,2} followed by {2,3} leaves {2}.
                                         if (QstPanelistID.Count == 0 && !firstQR)
                                         {
                                             foreach (int pId in BLExpression.PanelistIds)
                                             {
                                                 QstPanelistID.Add(pId);
                                             }
                                             // Once firstQR is set, every later "contains all of"
                                             // row in this group intersects, even after the set
                                             // has become empty.
                                             firstQR = true;
                                         }
                                         else
                                         {
                                             // Intersect also removes duplicates from the result.
                                             QstPanelistID = QstPanelistID.Intersect(BLExpression.PanelistIds).ToList();
                                         }
                                     }
                                     else
                                     {
                                         // Every other operator simply appends ids, which gives a
                                         // union. Duplicates are kept, so PanelistCount counts a
                                         // panelist once for each row that lists them.
                                         foreach (int pId in BLExpression.PanelistIds)
                                         {
                                             QstPanelistID.Add(pId);
                                         }
                                     }
                                 }

                                 // Keeps the category display name for any row
                                 // that joins an existing group.
                                 Temp_cat = BLExpression.QuestioncategoryText.Trim();
                             }
                             else
                             {
                                 // Temp_use is empty here only when no row has joined a group yet.
                                 // In that case nothing is emitted, and the break only sets up the
                                 // new group from the current row.
                                 if (Temp_use != string.Empty)
                                 {
                                     // For negative operators the ids gathered from the rows are
                                     // discarded and replaced with panelists found by the
                                     // exclusion lookup. The string comparison needs the exact
                                     // typographic apostrophe used here.
                                     if (Temp_Operator.ToLower().Equals("not in list") || Temp_Operator.ToLower().Equals("doesn’t contains all of"))
                                     {
                                         // This filter scans the whole input, not just the current
                                         // run, so rows for the same question and category
                                         // elsewhere in the list also contribute answers to the
                                         // lookup.
                                         IEnumerable<QueryOutput> filteredRecords =
                                            outputList.Where(Qus => Qus.QuestionId == Convert.ToInt32(QusID) && Qus.Questioncategory == CatID);
                                         // Building this list runs the Where query. It calls
                                         // Convert.ToInt32(QusID) once for each row of the whole
                                         // input and compares the category exactly as stored,
                                         // without the trimming applied when a group opens.
                                         List<QueryOutput> filteredRecordsList = new List<QueryOutput>(filteredRecords);
                                         // questionIds gathers the answer of every matching row,
                                         // joined by commas without spaces, in input order.
                                         // Repeated answers are kept.
                                         string questionIds = string.Empty;
                                         // The internal-field test here looks only at the category
                                         // text, not at the question text as the coding branches
                                         // do. It is made for each matching row rather than once
                                         // for the group.
                                         foreach (QueryOutput qo in filteredRecordsList)
                                         {
                                             // Internal-field answers are passed as a bare comma
                                             // list. All other answers are quoted, for example
                                             // "'5','7'".
                                             if (qo.QuestioncategoryText.Trim().ToLower() == "Internal Fields".ToLower())
                                             {
                                                 // For internal field question 3 the answer text is
                                                 // sent instead of the answer id.
                                                 if (QusID == 3.ToStringSafe())
                                                 {
                                                     // The comparison is textual, so only a group key of
                                                     // exactly "3" sends answer text here. For example,
                                                     // answers A and B become "A,B".
                                                     if (questionIds == "") questionIds = qo.AnswerText;
                                                     else questionIds = questionIds + "," + qo.AnswerText;
                                                 }
                                                 else
                                                 {
                                                     // For other internal fields the ids are joined bare,
                                                     // for example ids 5 and 7 become "5,7".
                                                     if (questionIds == "") questionIds = qo.AnswerId.ToStringSafe(); else questionIds = questionIds + "," + qo.AnswerId.ToStringSafe();
                                                 }
                                             }
                                             else
                                             {
                                                 if (questionIds == "") questionIds = "'" + qo.AnswerId + "'"; else questionIds = questionIds + ",'" + qo.AnswerId + "'";
                                             }
                                         }

                                         // QusID must parse as an integer. This call fails for a
                                         // non-numeric question id, and the exception goes to the
                                         // outer catch.
                                         QstPanelistID = ppdmanager.PanelistByCountCriteriaGet(Convert.ToInt32(QusID), questionIds, Temp_Operator, CatID, Temp_cat, marketId);
                                     }
                                     // The group just closed still carries the values set up by
                                     // the previous rows. They are read here, before being reset
                                     // below.
                                     ExpressionOutput objExpression1 = new ExpressionOutput();
                                     // The emitted record takes the group key strings as they were
                                     // stored. CatID is trimmed for groups opened at a break and
                                     // left as given for the first group.
                                     objExpression1.ElementId = Temp_ElementID;
                                     objExpression1.ExpressionText = Temp_use;
                                     objExpression1.PanelistIds = QstPanelistID;
                                     objExpression1.QuestionId = QusID;
                                     // PanelistCount is the size of the final list. For a union
                                     // group it includes repeats, for a "contains all of" group it
                                     // is the size of the intersection, and for an exclusion group
                                     // it is whatever count the lookup returned.
                                     objExpression1.PanelistCount = QstPanelistID.Count;
                                     objExpression1.ExpressionIdText = Temp_use1;
                                     objExpression1.Questioncategory = CatID;
                                     // Records are added in the order their groups close, which is
                                     // input order, and ElementId grows with each one.
                                     exOutputList.Add(objExpression1);

                                 }
                                 // All per-group state is reset, including firstQR, so that the
                                 // intersection logic in the next group starts fresh.
                                 Temp_use = "";
                                 // Resetting Temp_use1 matters as much as resetting Temp_use,
                                 // because the coding steps below add a term without a leading OR
                                 // only when the text is empty.
                                 Temp_use1 = "";
                                 // The new group takes the next number here, before any of its
                                 // rows are coded.
                                 Temp_ElementID++;
                                 QstPanelistID = new List<int>();
                                 firstQR = false;
                                 // The new group's operator, category and key are taken from the
                                 // current row. As in the matching branch, Temp_cat is set to the
                                 // display name here.
                                 Temp_Operator = BLExpression.OperatorText.Trim();
                                 Temp_cat = BLExpression.QuestioncategoryText.Trim();
                                 // The key is stored trimmed to match the trimmed values compared
                                 // at the top of the loop, so the following rows with the same
                                 // question and category join this group.
                                 QusID = BLExpression.QuestionId.ToString().Trim();
                                 CatID = BLExpression.Questioncategory.Trim();
                                 // Temp_use was just cleared, so only the first branch here can
                                 // run. The new group begins with this row's text.
                                 if (Temp_use == "") Temp_use = BLExpression.QuestionText.ToString() + " " + BLExpression.OperatorText + " " + BLExpression.AnswerText;
                                 else Temp_use = Temp_use + " OR " + BLExpression.QuestionText.ToString() + " " + BLExpression.OperatorText + " " + BLExpression.AnswerText;

                                 // This repeats the per-row coding used above, but into
                                 // Temp_expre, because the row that opens a group must also
                                 // contribute its own term.
                                 string Temp_expre = string.Empty;
                                 // This lookup and type chain repeats the one in the joining
                                 // branch. Any change to how answers are coded must be made in
                                 // both places, in each of the Internal Fields, Hybrid and regular
                                 // paths.
                                 if (BLExpression.QuestioncategoryText.Trim() == "Internal Fields" || BLExpression.QuestionText.Trim().Contains("Internal Fields"))
                                 {
                                     filters = new List<KeyValuePair<string, object>>();
                                     filters.Add(new KeyValuePair<string, object>("ID", BLExpression.QuestionId));
                                     // As before, the question id is used as the internal field's
                                     // ID.
                                     InternalFldList = IFmanager.InternalFieldsGet(filters);
                                     if (InternalFldList != null)
                                     {
                                         InternalFields InternalFldEntity = InternalFldList.FirstOrDefault();
                                         // If no field record is found, the opening row adds no
                                         // coded term, and Temp_use1 stays empty until a later row
                                         // in the group adds one.
                                         if (InternalFldEntity != null)
                                         {
                                             filters = new List<KeyValuePair<string, object>>();
                                             filters.Add(new KeyValuePair<string, object>("QuestionTypeId", InternalFldEntity.QuestionTypeId));
                                             // The field's QuestionTypeId keys the operator
                                             // lookup, exactly as in the joining branch.
                                             opgetList = opmanager.OperatorGet(filters);
                                             if (BLExpression.OperatorText == "Is filled" || BLExpression.OperatorText == "Is not filled")
                                             {
                                                 Temp_expre = "";
                                             }
                                             else if (BLExpression.OperatorText == "=" || BLExpression.OperatorText == "!=")
                                             {
                                                 if (opgetList != null)
                                                 {
                                                     // An empty operator list gives type 0, which leaves
                                                     // Temp_expre empty.
                                                     int OpTypeId = opgetList.Count > 0 ? opgetList.FirstOrDefault().QuestionTypeID : 0;
                                                     if (OpTypeId != 0)
                                                     {
                                                         if (OpTypeId == 2 || OpTypeId == 1)
                                                         {
                                                             // Types 1 to 4 code by answer text here too, ahead
                                                             // of the enum-based id rule.
                                                             Temp_expre = BLExpression.AnswerText.ToString();
                                                         }
                                                         else if (OpTypeId == 4)
                                                         {
                                                             Temp_expre = BLExpression.AnswerText;
                                                         }
                                                         else if (OpTypeId == 3)
                                                         {
                                                             Temp_expre = BLExpression.AnswerText;
                                                         }
                                                         else if (OpTypeId == (int)PMSLIB.Enumerations.QuestionType.List || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.Numeric || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.AutoPunch)
                                                         {
                                                             // List, Numeric and AutoPunch answers are coded by
                                                             // id, as in the joining branch.
                                                             Temp_expre = BLExpression.AnswerId.ToString();
                                                         }
                                                     }
                                                 }
                                             }
                                             else
                                             {
                                                 // This branch handles operators other than
                                                 // fill-state and equality, which are the only ones
                                                 // that can reach the Geo list rule below.
                                                 if (opgetList != null)
                                                 {
                                                     int OpTypeId = opgetList.Count > 0 ? opgetList.FirstOrDefault().QuestionTypeID : 0;
                                                     if (OpTypeId != 0)
                                                     {
                                                         if (OpTypeId == 2 || OpTypeId == 1)
                                                         {
                                                             Temp_expre = BLExpression.AnswerText.ToString();
                                                         }
                                                         else if (OpTypeId == 4)
                                                         {
                                                             Temp_expre = BLExpression.AnswerText;
                                                         }
                                                         else if (OpTypeId == 3)
                                                         {
                                                             Temp_expre = BLExpression.AnswerText;
                                                         }
                                                         else if ((OpTypeId == (int)PMSLIB.Enumerations.QuestionType.MultipleSelect || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.SingleSelect) &&
                                                             (BLExpression.OperatorText.ToLower() == "in list" || BLExpression.OperatorText.ToLower() == "not in list") &&
                                                             BLExpression.Questioncategory.ToIntSafe() == (int)PMSLIB.Enumerations.QuestionCategory.Geo)
                                                         {
                                                             // Geo select questions with a list operator keep
                                                             // their answer text, the same as when they join a
                                                             // group.
                                                             Temp_expre = BLExpression.AnswerText.ToStringSafe();
                                                         }
                                                         else if (OpTypeId == (int)PMSLIB.Enumerations.QuestionType.List || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.Numeric || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.AutoPunch)
                                                         {
                                                             Temp_expre = BLExpression.AnswerId.ToString();
                                                         }
                                                     }
                                                 }
                                             }
                                             // Temp_use1 was cleared at the break, so the opening
                                             // row's term starts the coded text with no leading
                                             // OR.
                                             if (Temp_use1 == "") Temp_use1 = "Q" + BLExpression.QuestionId.ToString() + " " + BLExpression.OperatorText + " A$" + Temp_expre;
                                             else Temp_use1 = Temp_use1 + " OR Q" + BLExpression.QuestionId.ToString() + " " + BLExpression.OperatorText + " A$" + Temp_expre;
                                         }
                                     }
                                 }
                                 else if (BLExpression.QuestioncategoryText.Trim() == "Hybrid" || BLExpression.QuestionText.Trim().Contains("Hybrid"))
                                 {
                                     // The opening Hybrid row also gets an empty answer and no
                                     // lookup.
                                     Temp_expre = "";
                                     if (Temp_use1 == "") Temp_use1 = "Q" + BLExpression.QuestionId.ToString() + " " + BLExpression.OperatorText + " A$" + Temp_expre;
                                     else Temp_use1 = Temp_use1 + " OR Q" + BLExpression.QuestionId.ToString() + " " + BLExpression.OperatorText + " A$" + Temp_expre;
                                 }
                                 else
                                 {
                                     // The Geo lookup also filters by category, the same as for
                                     // rows that join an existing group.
                                     if (BLExpression.Questioncategory.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.Geo).ToStringSafe())
                                     {
                                         // For Geo, the category id narrows the operator lookup
                                         // here just as it does for joining rows.
                                         filters = new List<KeyValuePair<string, object>>();
                                         filters.Add(new KeyValuePair<string, object>("QuestionId", BLExpression.QuestionId));
                                         filters.Add(new KeyValuePair<string, object>("QuestionCategoryId", BLExpression.Questioncategory.ToIntSafe()));
                                         opgetList = opmanager.OperatorGet(filters);
                                     }
                                     else
                                     {
                                         filters = new List<KeyValuePair<string, object>>();
                                         filters.Add(new KeyValuePair<string, object>("QuestionId", BLExpression.QuestionId));
                                         opgetList = opmanager.OperatorGet(filters);
                                     }
                                     // A fill-state operator leaves the answer empty whatever the
                                     // question type, giving terms such as "Q12 Is not filled A$".
                                     if (BLExpression.OperatorText == "Is filled" || BLExpression.OperatorText == "Is not filled")
                                     {
                                         Temp_expre = "";
                                     }
                                     else if (BLExpression.OperatorText == "=" || BLExpression.OperatorText == "!=")
                                     {
                                         if (opgetList != null)
                                         {
                                             // With no operator rows, OpTypeId is 0 and Temp_expre
                                             // stays empty.
                                             int OpTypeId = opgetList.Count > 0 ? opgetList.FirstOrDefault().QuestionTypeID : 0;
                                             if (OpTypeId != 0)
                                             {
                                                 if (OpTypeId == 2 || OpTypeId == 1)
                                                 {
                                                     Temp_expre = BLExpression.AnswerText.ToString();
                                                 }
                                                 else if (OpTypeId == 4)
                                                 {
                                                     Temp_expre = BLExpression.AnswerText;
                                                 }
                                                 else if (OpTypeId == 3)
                                                 {
                                                     Temp_expre = BLExpression.AnswerText;
                                                 }
                                                 else if (OpTypeId == (int)PMSLIB.Enumerations.QuestionType.List || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.Numeric || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.AutoPunch)
                                                 {
                                                     Temp_expre = BLExpression.AnswerId.ToString();
                                                 }
                                             }
                                         }
                                     }
                                     else
                                     {
                                         if (opgetList != null)
                                         {
                                             int OpTypeId = opgetList.Count > 0 ? opgetList.FirstOrDefault().QuestionTypeID : 0;
                                             if (OpTypeId != 0)
                                             {
                                                 if (OpTypeId == 2 || OpTypeId == 1)
                                                 {
                                                     Temp_expre = BLExpression.AnswerText.ToString();
                                                 }
                                                 else if (OpTypeId == 4)
                                                 {
                                                     Temp_expre = BLExpression.AnswerText;
                                                 }
                                                 else if (OpTypeId == 3)
                                                 {
                                                     Temp_expre = BLExpression.AnswerText;
                                                 }
                                                 else if ((OpTypeId == (int)PMSLIB.Enumerations.QuestionType.MultipleSelect || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.SingleSelect) &&
                                                     (BLExpression.OperatorText.ToLower() == "in list" || BLExpression.OperatorText.ToLower() == "not in list") &&
                                                     BLExpression.Questioncategory.ToIntSafe() == (int)PMSLIB.Enumerations.QuestionCategory.Geo)
                                                 {
                                                     // This is the same Geo list rule, coding by answer
                                                     // text through ToStringSafe.
                                                     Temp_expre = BLExpression.AnswerText.ToStringSafe();
                                                 }
                                                 else if (OpTypeId == (int)PMSLIB.Enumerations.QuestionType.List || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.Numeric || OpTypeId == (int)PMSLIB.Enumerations.QuestionType.AutoPunch)
                                                 {
                                                     Temp_expre = BLExpression.AnswerId.ToString();
                                                 }
                                             }
                                         }
                                     }
                                     // The opening row's term is added even when no coding rule
                                     // matched, in the form "Q<id> <operator> A$".
                                     if (Temp_use1 == "") Temp_use1 = "Q" + BLExpression.QuestionId.ToString() + " " + BLExpression.OperatorText + " A$" + Temp_expre;
                                     else Temp_use1 = Temp_use1 + " OR Q" + BLExpression.QuestionId.ToString() + " " + BLExpression.OperatorText + " A$" + Temp_expre;
                                 }

                                 // The row that opens a group seeds the id set. For "contains all
                                 // of" it sets firstQR, so that later rows intersect with it.
                                 if (BLExpression.PanelistIds != null)
                                 {
                                     // QstPanelistID was just replaced with an empty list and
                                     // firstQR cleared, so a "contains all of" row always takes
                                     // the seeding branch here.
                                     if (BLExpression.OperatorText.ToLower().Equals("contains all of"))
                                     {
                                         if (QstPanelistID.Count == 0 && !firstQR)
                                         {
                                             foreach (int pId in BLExpression.PanelistIds)
                                             {
                                                 QstPanelistID.Add(pId);
                                             }
                                             firstQR = true;
                                         }
                                         else
                                         {
                                             QstPanelistID = QstPanelistID.Intersect(BLExpression.PanelistIds).ToList();
                                         }
                                     }
                                     else
                                     {
                                         // Any other operator appends the opening row's ids,
                                         // starting the union that later rows of the group extend.
                                         foreach (int pId in BLExpression.PanelistIds)
                                         {
                                             QstPanelistID.Add(pId);
                                         }
                                     }
                                 }
                             }
                         }
                         // Flushes the last group, which the loop never closes. It applies the
                         // same exclusion lookup and builds the same output as a mid-loop close.
                         if (Temp_use != string.Empty)
                         {
                             // The record is filled only after any exclusion lookup has replaced
                             // QstPanelistID, so PanelistIds and PanelistCount describe the same
                             // list.
                             ExpressionOutput objExpression = new ExpressionOutput();
                             // Temp_Operator is the operator of the row that opened the last
                             // group.
                             if (Temp_Operator.ToLower().Equals("not in list") || Temp_Operator.ToLower().Equals("doesn’t contains all of"))
                             {
                                 // This uses the same whole-input filter as a break. A question
                                 // split over several runs therefore contributes all of its
                                 // answers again for each of its groups.
                                 IEnumerable<QueryOutput> filteredRecords =
                                    outputList.Where(Qus => Qus.QuestionId == Convert.ToInt32(QusID) && Qus.Questioncategory == CatID);
                                 List<QueryOutput> filteredRecordsList = new List<QueryOutput>(filteredRecords);
                                 // The answers are joined with the same quoting rules as at a
                                 // break: bare for internal fields and quoted for everything else.
                                 string questionIds = string.Empty;
                                 foreach (QueryOutput qo in filteredRecordsList)
                                 {
                                     if (qo.QuestioncategoryText.Trim().ToLower() == "Internal Fields".ToLower())
                                     {
                                         // This is the same textual check for question 3 as at a
                                         // break, switching internal-field answers from ids to
                                         // text.
                                         if (QusID == 3.ToStringSafe())
                                         {
                                             if (questionIds == "") questionIds = qo.AnswerText;
                                             else questionIds = questionIds + "," + qo.AnswerText;
                                         }
                                         else
                                         {
                                             if (questionIds == "") questionIds = qo.AnswerId.ToStringSafe(); else questionIds = questionIds + "," + qo.AnswerId.ToStringSafe();
                                         }
                                     }
                                     else
                                     {
                                         if (questionIds == "") questionIds = "'" + qo.AnswerId + "'"; else questionIds = questionIds + ",'" + qo.AnswerId + "'";
                                     }
                                 }

                                 // This is the same call as at a break. Temp_cat holds the display
                                 // name of the last row that opened or joined this group.
                                 QstPanelistID = ppdmanager.PanelistByCountCriteriaGet(Convert.ToInt32(QusID), questionIds, Temp_Operator, CatID, Temp_cat, marketId);
                             }
                             // Temp_ElementID already includes the increment from each earlier
                             // group break, so the last group gets the next sequential number.
                             objExpression.ElementId = Temp_ElementID;
                             objExpression.ExpressionText = Temp_use;
                             objExpression.PanelistIds = QstPanelistID; 
                             // The count is taken after any exclusion lookup, so it matches the
                             // list stored just above.
                             objExpression.PanelistCount = QstPanelistID.Count;
                             objExpression.QuestionId = QusID;
                             objExpression.ExpressionIdText = Temp_use1;
                             objExpression.Questioncategory = CatID;
                             // The last group is added after all the others, so the list stays in
                             // input order.
                             exOutputList.Add(objExpression);
                         }
                     }
                 }
                 else
                 {
                     // A null input gives an empty list, never null.
                     exOutputList = new List<ExpressionOutput>();
                 }
             }
             catch (Exception ex)
             {
                 // The exception is logged and rethrown unchanged, so the caller sees the original
                 // stack and no partial results.
                 ExceptionLogger.Log(ex);
                 throw;
             }
             // This return is reached only when no exception occurred. The list holds one entry
             // for each group emitted, and each entry's ids belong to that entry alone.
             return exOutputList;
         }
        #endregion
    }
}
