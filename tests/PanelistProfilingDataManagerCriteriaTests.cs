/*
 * Builds criteria fixtures and checks PanelistProfilingDataManager's criterion search, hybrid
 * resolution, reminder, quota and expression-grid methods. CriteriaRows inserts categories, typed
 * questions and panelists with answers, and builds QueryOutput elements. The hybrid tests save
 * those elements through HybrideCriteriaExpressionElementsManager before resolving them. Each test
 * creates its own questions, and most searches are scoped to those questions, so rows from other
 * tests do not enter the expected id lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    /// <summary>Rows the criteria tests make: categories, questions, panelists and their answers.</summary>
    public static class CriteriaRows
    {
        /// <summary>
        /// Returns the new row's id; a null name is replaced by a unique one. The hybrid tests pass
        /// the literal name Hybrid.
        /// </summary>
        public static int Category(string name = null)
        {
            return Db.Insert("INSERT INTO QuestionCategory (CategoryName) VALUES (@p0)", name ?? Db.Unique("Cat"));
        }

        /// <summary>
        /// QuestionTypeId decides how answers are compared. The asserts treat 3 as numeric, 4 as
        /// dates, 6 and 7 as lists of choice ids, and 8 as a dropdown.
        /// </summary>
        public static int Question(int typeId, int categoryId)
        {
            return Db.Insert("INSERT INTO Question (QuestionText, QuestionTypeId, QuestionCategoryId) VALUES (@p0, @p1, @p2)", Db.Unique("Q"), typeId, categoryId);
        }

        /// <summary>A panelist with one answer per (question, answer) pair.</summary>
        public static int Panelist(params object[] answers)
        {
            // Every panelist starts in market 0, so market-scoped tests must move the panelists
            // they want into their market.
            int id = Db.Insert("INSERT INTO Panelist (FirstName, MarketId) VALUES (@p0, 0)", Db.Unique("P"));
            // Arguments come as (question id, answer) pairs; for example, Panelist(q1, "Yes", q2,
            // "15") writes two PanelistProfilingData rows.
            for (int i = 0; i < answers.Length; i += 2)
            {
                // Db.Insert is used here only to run the statement; the returned id is ignored.
                Db.Insert("INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer) VALUES (@p0, @p1, @p2)", id, answers[i], answers[i + 1]);
            }
            return id;
        }

        /// <summary>
        /// answerId defaults to 0 for typed answers. Choice criteria pass the choice id, which the
        /// coded expression then uses in place of answerText (Red becomes A$15).
        /// </summary>
        public static QueryOutput Output(int questionId, int categoryId, string categoryText, string op, string answerText, int answerId = 0)
        {
            // QuestionText is Q followed by the id, the same Qn prefix the coded expressions use.
            return new QueryOutput { QuestionId = questionId, Questioncategory = categoryId.ToString(), QuestioncategoryText = categoryText, OperatorText = op, AnswerText = answerText, AnswerId = answerId, QuestionText = "Q" + questionId };
        }
    }

    public class PanelistProfilingDataManagerCriteriaTests
    {
        /// <summary>
        /// The trailing zeros leave out the sample, campaign and communiqué scopes, following the
        /// argument order the other calls show.
        /// </summary>
        private static List<int> Find(int q, string answer, string op, int cat)
        {
            return new PanelistProfilingDataManager().PanelistByCriteriaGet(q, answer, op, cat.ToString(), "General", 0, 0, 0);
        }

        [Fact]
        public void PanelistByCriteriaGetReturnsExactlyThePanelistsMatchingEachQuestionType()
        {
            int cat = CriteriaRows.Category();
            int text = CriteriaRows.Question(1, cat), number = CriteriaRows.Question(3, cat), date = CriteriaRows.Question(4, cat), choice = CriteriaRows.Question(6, cat);
            // a, b and c answer all four questions, except that c gives an empty text answer and
            // has no date answer.
            int a = CriteriaRows.Panelist(text, "Yes", number, "25", date, "2020-06-01", choice, "15");
            int b = CriteriaRows.Panelist(text, "No", number, "40", date, "2021-06-01", choice, "16");
            int c = CriteriaRows.Panelist(text, "", number, "18", choice, "17");

            Assert.Equal(new[] { a }, Find(text, "Yes", "=", cat));
            // Is filled ignores the answer argument and keeps non-empty text, so c's empty answer
            // drops out.
            Assert.Equal(new[] { a, b }, Find(text, "", "Is filled", cat));
            Assert.Equal(new[] { b }, Find(number, "30", ">", cat));
            // Between splits the low-high pair on the dash. 18-30 keeps 25 and 18, so the lower
            // bound is included.
            Assert.Equal(new[] { a, c }, Find(number, "18-30", "Between", cat));
            // Dates are stored as yyyy-mm-dd while the criterion is written dd/mm/yyyy. Before
            // 31/12/2020 keeps only a's 2020 date.
            Assert.Equal(new[] { a }, Find(date, "31/12/2020", "Before", cat));
            // With 15,16 the expected result holds every panelist whose stored choice appears in
            // the list, so c's 17 is left out.
            Assert.Equal(new[] { a, b }, Find(choice, "15,16", "Contains all of", cat));
            Assert.Equal(new[] { b }, Find(choice, "16", "=", cat));
            // A category id that is not a number is caught: no panelists.
            Assert.Empty(new PanelistProfilingDataManager().PanelistByCriteriaGet(text, "Yes", "=", "x", "General", 0, 0, 0));
        }

        [Fact]
        public void HybridQuestionCombinesItsSavedElementsWithAndOrNot()
        {
            string general = Db.Unique("Cat");
            // hybridCat is a category named Hybrid. The resolves below pass its id together with
            // the category text Hybrid.
            int cat = CriteriaRows.Category(general), hybridCat = CriteriaRows.Category("Hybrid");
            int text = CriteriaRows.Question(1, cat), choice = CriteriaRows.Question(6, cat);
            int a = CriteriaRows.Panelist(text, "Yes", choice, "15");
            int b = CriteriaRows.Panelist(text, "Yes", choice, "16");
            int c = CriteriaRows.Panelist(text, "No", choice, "15");
            int hybrid = Db.Insert("INSERT INTO HybrideQuestion (QuestionText) VALUES (@p0)", Db.Unique("H"));
            // Two elements: text "= Yes" and choice 15, labelled Red. The saved expressions below
            // code the choice by its id, not its label.
            var elements = new List<QueryOutput> { CriteriaRows.Output(text, cat, general, "=", "Yes"), CriteriaRows.Output(choice, cat, general, "=", "Red", 15) };
            Assert.True(new HybrideCriteriaExpressionElementsManager().HybrideCriteriaExpressionElementsSave(elements, hybrid));
            Assert.Equal(new[] { "Q" + text + " = A$Yes", "Q" + choice + " = A$15" },
                Db.Query("SELECT SelectedCriteriaExpression FROM HybrideCriteriaExpressionElements WHERE HybrideQuestionId = @p0 ORDER BY ID", hybrid).Rows.Cast<DataRow>().Select(r => (string)r[0]));

            // Rewrites the hybrid's ExpressionIdText as the two bracketed elements joined by op.
            // It then resolves the hybrid as a Hybrid-category question and sorts the ids.
            Func<string, List<int>> resolve = op =>
            {
                Db.Query("UPDATE HybrideQuestion SET ExpressionIdText = @p0 WHERE ID = @p1", "(Q" + text + " = A$Yes)" + op + "(Q" + choice + " = A$15)", hybrid);
                return new PanelistProfilingDataManager().PanelistByCriteriaGet(hybrid, "", "=", hybridCat.ToString(), "Hybrid", 0, 0, 0).OrderBy(x => x).ToList();
            };
            // AND: only a answered Yes and also chose 15.
            Assert.Equal(new[] { a }, resolve("AND"));
            // The internal-fields variant returns rows, and their PanelistId column gives the same
            // single match.
            Assert.Equal(new[] { a }, new PanelistProfilingDataManager().PanelistByCriteriaGetInternalFields(hybrid, "", "=", hybridCat.ToString(), "Hybrid", 0, 0).Select(r => (int)r["PanelistId"]));
            // OR: a, b and c each meet at least one side.
            Assert.Equal(new[] { a, b, c }, resolve("OR"));
            // NOT reads as the first element without the second: the Yes panelists minus those who
            // chose 15 leaves b.
            Assert.Equal(new[] { b }, resolve("NOT"));

            // An exclusion group of two criteria on the hybrid, closed by the next question, is still resolved as the hybrid.
            Func<QueryOutput> onHybrid = () => CriteriaRows.Output(hybrid, hybridCat, "Hybrid", "Not in list", "");
            // The hybrid's expression is still the NOT form set just above. The group formed by
            // the two hybrid criteria is therefore expected to resolve to b.
            var items = new List<QueryOutput> { onHybrid(), onHybrid(), CriteriaRows.Output(text, cat, general, "=", "Yes") };
            var m = new PanelistProfilingDataManager();
            // The three BindExpressionTable overloads (no scope, three zero scopes, one zero
            // scope) are all expected to give the same first element.
            Assert.Equal(new[] { b }, m.BindExpressionTable(items)[0].PanelistIds);
            Assert.Equal(new[] { b }, m.BindExpressionTable(items, 0, 0, 0)[0].PanelistIds);
            Assert.Equal(new[] { b }, m.BindExpressionTable(items, 0)[0].PanelistIds);
        }

        [Fact]
        public void ReminderCountAndInternalFieldSearchesNarrowAsAsked()
        {
            int cat = CriteriaRows.Category();
            int text = CriteriaRows.Question(1, cat);
            // a and c join the project, and b and c join the market. Each scope therefore keeps a
            // different Yes panelist, while c always fails on its No answer.
            int a = CriteriaRows.Panelist(text, "Yes"), b = CriteriaRows.Panelist(text, "Yes"), c = CriteriaRows.Panelist(text, "No");
            // Both ids follow this run's fresh panelist ids.
            int project = 900000 + a, market = 900000 + b;
            Db.Query("INSERT INTO PanelistSurvey (PanelistId, ProjectId, SampleId) VALUES (@p0, @p1, 0), (@p2, @p1, 0)", a, project, c);
            Db.Query("UPDATE Panelist SET MarketId = @p0 WHERE ID IN (@p1, @p2)", market, b, c);
            var m = new PanelistProfilingDataManager();

            // Scoped to the project, c is in it but answered No, so the result is a alone.
            Assert.Equal(new[] { a }, m.ReminderPanelistByCriteriaGet(text, "Yes", "=", cat.ToString(), "General", 0, 0, 0, null, project, 1));
            int sendOut = Db.Insert("INSERT INTO SendOutPECampaign (IsActive) VALUES (1)");
            // b and c join the send-out; the send-out search again drops c's No and keeps b.
            Db.Query("INSERT INTO PanelistCampaign (PanelistId, SendOutPEId) VALUES (@p0, @p1), (@p2, @p1)", b, sendOut, c);
            Assert.Equal(new[] { b }, m.SendOutReminderPanelistByCriteriaGet(text, "Yes", "=", cat.ToString(), "General", 0, 0, 0, sendOut, null));
            // The count search in the market keeps b. With the out overload, total is 2, the
            // market's two panelists, whatever they answered.
            Assert.Equal(new[] { b }, m.PanelistByCountCriteriaGet(text, "Yes", "=", cat.ToString(), "General", market));
            int total;
            Assert.Equal(new[] { b }, m.PanelistByCountCriteriaGet(text, "Yes", "=", cat.ToString(), "General", market, out total));
            Assert.Equal(2, total);

            // Internal fields compare a Panelist column, named by the InternalFields row.
            int field = Db.Insert("INSERT INTO InternalFields (FieldName, ColumnName, QuestionTypeId) VALUES ('First name', 'FirstName', 1)");
            // c's generated first name is read back so that the criterion matches c alone.
            string name = (string)Db.Query("SELECT FirstName FROM Panelist WHERE ID = @p0", c).Rows[0][0];
            Assert.Equal(new[] { c }, m.PanelistByCriteriaGet(field, name, "=", "4", "Internal Fields", 0, 0, 0));
        }

        [Fact]
        public void QuotaMonitorAudienceIsTheSamplesMatchingPanelists()
        {
            int cat = CriteriaRows.Category(), text = CriteriaRows.Question(1, cat);
            int a = CriteriaRows.Panelist(text, "Yes"), b = CriteriaRows.Panelist(text, "Yes"), c = CriteriaRows.Panelist(text, "No"), d = CriteriaRows.Panelist(text, "Yes");
            // a, c and d sit in sample, while b is in the other sample of the same project.
            int project = ProjectSampleManagerTests.NewProject(), sample = ProjectSampleManagerTests.NewSample(project), other = ProjectSampleManagerTests.NewSample(project);
            Db.Query("INSERT INTO PanelistSurvey (PanelistId, ProjectId, SampleId) VALUES (@p0, @p1, @p2), (@p3, @p1, @p2), (@p4, @p1, @p5), (@p6, @p1, @p2)", a, project, sample, c, b, other, d);
            // Only a is on the campaign and only d is on the communiqué.
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName) VALUES (@p0)", Db.Unique("C")), communique = Db.Insert("INSERT INTO EmailCommunique (MarketId) VALUES (0)");
            Db.Query("INSERT INTO PanelistCampaign (PanelistId, CampaignId) VALUES (@p0, @p1)", a, campaign);
            Db.Query("INSERT INTO EmailCommuniquePanelist (PanelistID, EmailCommuniqueID) VALUES (@p0, @p1)", d, communique);
            // The audience is scoped to sample, plus an optional campaign and communiqué; a zero
            // leaves that scope out.
            Func<int, int, List<int>> audience = (cmp, com) => new PanelistProfilingDataManager().QuotaMonitorPanelistByCriteriaGet(text, "Yes", "=", cat.ToString(), "General", sample, cmp, com, null, project, 0);

            // Sample alone gives the Yes panelists a and d. c is in the sample but answered No,
            // and b is in the other sample.
            Assert.Equal(new[] { a, d }, audience(0, 0));
            // Adding the campaign narrows to a, its only member.
            Assert.Equal(new[] { a }, audience(campaign, 0));
            // Adding the communiqué narrows to d, the only panelist listed on it.
            Assert.Equal(new[] { d }, audience(0, communique));
        }

        [Fact]
        public void QuotaTablesFlagTypedAnswersAndKeepOnlyOptionsWithAStoredQuota()
        {
            // ids fills an element with n panelist ids, q quota ids and a quota percent of 10 × n.
            // The first element (n = 3, q = 2) therefore gives Quota "30", Count 3 and QlevelCount
            // 2.
            Func<QueryOutput, int, int, QueryOutput> ids = (o, n, q) => { o.PanelistIds = Enumerable.Range(1, n).ToList(); o.PanelistQuotaIds = Enumerable.Range(1, q).ToList(); o.QuotaPersent = 10 * n; return o; };
            // Two choice options on question 7 and one typed Yes on question 8. Only the typed one
            // is expected to be flagged IsOpenEnded.
            var items = new List<QueryOutput> { ids(CriteriaRows.Output(7, 1, "General", "=", "Red", 15), 3, 2), ids(CriteriaRows.Output(7, 1, "General", "=", "Blue", 16), 4, 1), ids(CriteriaRows.Output(8, 1, "General", "=", "Yes"), 5, 5) };
            var m = new PanelistProfilingDataManager();

            // 99 is passed as the overall count and appears as OverallCount in the first row.
            var all = m.GenerateDatatable(items, 99).Rows.Cast<DataRow>().ToList();
            Assert.Equal(new[] { false, false, true }, all.Select(r => (bool)r["IsOpenEnded"]));
            Assert.Equal(new object[] { 1, "Red", "30", 3, 2m, 99m }, new[] { "ID", "Options", "Quota", "Count", "QlevelCount", "OverallCount" }.Select(c => all[0][c]));

            // Stored quotas match by question and choice id for choice options, and by answer text
            // for the typed one.
            var stored = new List<SelectionCriteriaQuotaDistribution> { new SelectionCriteriaQuotaDistribution { QuestionID = 7, AnswerChoiceID = 15, Quota = 40, Counts = 8 }, new SelectionCriteriaQuotaDistribution { QuestionID = 8, AnswerChoiceText = "Yes", Quota = 60, Counts = 9 } };
            // With stored quotas, only matched options remain, carrying the stored Quota and
            // Counts (as QlevelCount). Blue has no stored quota and drops out.
            var kept = m.GenerateDatatable(items, 99, stored).Rows.Cast<DataRow>();
            Assert.Equal(new[] { "Red:40:8", "Yes:60:9" }, kept.Select(r => r["Options"] + ":" + r["Quota"] + ":" + r["QlevelCount"]));
            var nested = new List<SelectionCriteriaNestedQuotaDistribution> { new SelectionCriteriaNestedQuotaDistribution { QuestionID = "7", AnswerChoiceID = "16", Quota = 25, QlevelCount = 4 } };
            // The nested variant matches on string ids. Only Blue (question 7, choice 16) has a
            // nested quota, so it alone is kept with 25 and 4.
            Assert.Equal(new[] { "Blue:25:4" }, m.GenerateDatatableNested(items, 99, nested).Rows.Cast<DataRow>().Select(r => r["Options"] + ":" + r["Quota"] + ":" + r["QlevelCount"]));
        }

        [Fact]
        public void ExpressionGridsGroupAdjacentItemsAndTheFinalExpressionCombinesThem()
        {
            int cat = CriteriaRows.Category();
            int choice = CriteriaRows.Question(6, cat), text = CriteriaRows.Question(1, cat);
            Func<List<QueryOutput>> items = () =>
            {
                var red = CriteriaRows.Output(choice, cat, "General", "Contains all of", "Red", 15);
                var blue = CriteriaRows.Output(choice, cat, "General", "Contains all of", "Blue", 16);
                var yes = CriteriaRows.Output(text, cat, "General", "=", "Yes");
                // The same list backs PanelistIds and PanelistQuotaIds, so the grid and quota
                // variants see identical sets.
                red.PanelistIds = red.PanelistQuotaIds = new List<int> { 1, 2, 3 };
                blue.PanelistIds = blue.PanelistQuotaIds = new List<int> { 2, 3, 4 };
                yes.PanelistIds = yes.PanelistQuotaIds = new List<int> { 3, 5 };
                return new List<QueryOutput> { red, blue, yes };
            };
            var m = new PanelistProfilingDataManager();

            // Adjacent criteria on the same question merge into one element, joined by OR in its
            // text. The Yes criterion on another question becomes element 2.
            var grid = m.BindExpressionTable(items());
            Assert.Equal(new[] { 1, 2 }, grid.Select(e => e.ElementId));
            Assert.Equal("Q" + choice + " Contains all of A$15 OR Q" + choice + " Contains all of A$16", grid[0].ExpressionIdText);
            // Element 1 holds 2 and 3, the ids common to red {1,2,3} and blue {2,3,4}.
            Assert.Equal(new[] { 2, 3 }, grid[0].PanelistIds);
            Assert.Equal("Q" + text + " = A$Yes", grid[1].ExpressionIdText);

            var quota = m.BindExpressionTableforQuota(items());
            Assert.Equal(2, quota.Count);
            Assert.Equal("Q" + choice + " Contains all of A$15 OR Q" + choice + " Contains all of A$16", quota[0].ExpressionIdText);

            // AND of {2,3} and {3,5} gives 3.
            Assert.Equal(new[] { 3 }, m.ValidateFinalExpression("Element1 AND Element2", grid));
            // OR gives the union in no fixed order, hence the sort.
            Assert.Equal(new[] { 2, 3, 5 }, m.ValidateFinalExpression("Element1 OR Element2", grid).OrderBy(x => x));
            // NOT keeps the ids of Element1 that are absent from Element2, which leaves 2.
            Assert.Equal(new[] { 2 }, m.ValidateFinalExpression("Element1 NOT Element2", grid));
            // A lone element name with no operator is expected to give a list holding just 0.
            Assert.Equal(new[] { 0 }, m.ValidateFinalExpression("Element1", grid));
            // Number2String(26, true) is expected to give Z, the 26th letter.
            Assert.Equal("Z", m.Number2String(26, true));
        }

        // A hybrid question whose expression negates an element after AND, or at its start.
        [Fact]
        public void HybridExpressionTakesNotAfterAndAndAtTheStart()
        {
            string general = Db.Unique("Cat");
            int cat = CriteriaRows.Category(general), hybridCat = CriteriaRows.Category("Hybrid");
            int text = CriteriaRows.Question(1, cat), check = CriteriaRows.Question(7, cat);
            CriteriaRows.Panelist(text, "Yes", check, "15");
            int b = CriteriaRows.Panelist(text, "Yes", check, "16");
            int c = CriteriaRows.Panelist(text, "No", check, "15");
            int hybrid = Db.Insert("INSERT INTO HybrideQuestion (QuestionText) VALUES (@p0)", Db.Unique("H"));
            new HybrideCriteriaExpressionElementsManager().HybrideCriteriaExpressionElementsSave(new List<QueryOutput> { CriteriaRows.Output(text, cat, general, "=", "Yes"), CriteriaRows.Output(check, cat, general, "=", "Red", 15) }, hybrid);
            Func<string, List<int>> resolve = expression =>
            {
                // {0} and {1} become the two saved elements in brackets, so the expression text
                // matches what was saved.
                Db.Query("UPDATE HybrideQuestion SET ExpressionIdText = @p0 WHERE ID = @p1", string.Format(expression, "(Q" + text + " = A$Yes)", "(Q" + check + " = A$15)"), hybrid);
                return new PanelistProfilingDataManager().PanelistByCriteriaGet(hybrid, "", "=", hybridCat.ToString(), "Hybrid", 0, 0, 0).OrderBy(x => x).ToList();
            };

            // Yes AND NOT 15: of the two Yes panelists, only b chose 16.
            Assert.Equal(new[] { b }, resolve("{0} AND NOT {1}"));
            // NOT Yes AND 15: c answered No and chose 15.
            Assert.Equal(new[] { c }, resolve("NOT {0} AND {1}"));
        }

        // The coded criterion carries the answer the database's question type calls for.
        [Fact]
        public void ExpressionTablesCodeTheAnswerByTheQuestionsType()
        {
            int cat = CriteriaRows.Category();
            int number = CriteriaRows.Question(3, cat), check = CriteriaRows.Question(7, cat), drop = CriteriaRows.Question(8, cat);
            // A number with >, a checkbox choice and a dropdown with !=. Answer ids 15 and 31
            // replace Red and Paris, while the number keeps its typed 20.
            var items = new List<QueryOutput> { CriteriaRows.Output(number, cat, "General", ">", "20"), CriteriaRows.Output(check, cat, "General", "=", "Red", 15), CriteriaRows.Output(drop, cat, "General", "!=", "Paris", 31) };
            var expected = new[] { "Q" + number + " > A$20", "Q" + check + " = A$15", "Q" + drop + " != A$31" };
            var m = new PanelistProfilingDataManager();

            // Both scoped overloads are expected to code the three criteria the same way.
            Assert.Equal(expected, m.BindExpressionTable(items, 0, 0, 0).Select(e => e.ExpressionIdText));
            Assert.Equal(expected, m.BindExpressionTable(items, 0).Select(e => e.ExpressionIdText));
        }
    }
}
