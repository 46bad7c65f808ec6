/*
 * Covers saving other selection criteria and their expression elements, then resolving each
 * element to the panelists whose stored answers match it. CriteriaRows builds the category,
 * questions, answering panelists and query outputs. The element save turns each output into a
 * "Q{question} op A${value}" text, which the get and routing calls match against a sample's or
 * market's panelists.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class SelectionCriteriaOthersExpressionElementManagerTests
    {
        [Fact]
        public void OtherCriteriaSaveAndTheirElementsResolveToTheirPanelists()
        {
            // Offset from a newly created category id, so the sample id differs between runs.
            int sample = 700000 + CriteriaRows.Category();
            var others = new SelectionCriteriaOthersManager();
            var saved = others.SelectionCriteriaOthersSave(new SelectionCriteriaOthers { SampleId = sample, ProjectId = 5, CriteriaType = 2, CombinedFinalExpression = "e" });
            // This filter key is plain "ID", without the "@" the role filters use.
            Assert.Equal(2, others.SelectionCriteriaOthersGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", saved.ID) }).Single().CriteriaType);
            // Returns the new row's id; the quota monitor's Name lands in ProjectQuotaName.
            int monitored = others.SelectionCriteriaOthersSaveWithQuotaMonitor(new SelectionCriteriaOthers { SampleId = sample + 1, CombinedFinalExpression = "m" }, new ProjectQuotaMonitor { Name = "Quota A" });
            Assert.Equal("Quota A", Db.Query("SELECT ProjectQuotaName FROM SelectionCriteriaOthers WHERE ID = @p0", monitored).Rows[0][0]);

            string general = Db.Unique("Cat");
            int cat = CriteriaRows.Category(general);
            int number = CriteriaRows.Question(3, cat), choice = CriteriaRows.Question(7, cat);
            // Panelist a answers 20 and choice 15; b answers 40 and choice 16.
            int a = CriteriaRows.Panelist(number, "20", choice, "15"), b = CriteriaRows.Panelist(number, "40", choice, "16");
            var older = CriteriaRows.Output(number, cat, general, ">", "30");
            var red = CriteriaRows.Output(choice, cat, general, "=", "Red", 15);
            older.QuestionTypeID = 3;
            red.QuestionTypeID = 7;
            var m = new SelectionCriteriaOthersExpressionElementManager();
            Assert.True(m.SelectionCriteriaOthersExpressionElementSave(new List<QueryOutput> { older, red }, saved.ID));
            // The type 7 expression holds the 15 passed to Output, not the text Red; the type 3
            // one holds the typed 30.
            Assert.Equal(new[] { "Q" + number + " > A$30", "Q" + choice + " = A$15" },
                Db.Query("SELECT SelectedCriteriaOthersExpression FROM SelectionCriteriaOthersExpressionElements WHERE SelectionCriteriaOthersID = @p0 ORDER BY ID", saved.ID).Rows.Cast<DataRow>().Select(r => (string)r[0]));

            // Tracing the answers: only b's 40 is over 30, and only a chose 15.
            var resolved = m.SelectionCriteriaOthersExpressionElementGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("SampleId", sample) }, sample);
            Assert.Equal(new[] { b }, resolved[0].PanelistIds);
            Assert.Equal(new[] { a }, resolved[1].PanelistIds);

            red.QuotaPercentage = 40;
            // The row keeps the element's expression as AnswerChoiceText and the new 40 as a
            // decimal QuotaPercentage.
            Assert.True(m.SelectionCriteriaExternalSampleSave(new List<QueryOutput> { red }, sample));
            var row = Db.Query("SELECT AnswerChoiceText, QuotaPercentage FROM SelectionCriteriaExternalSample WHERE SampleID = @p0", sample).Rows[0];
            Assert.Equal("Q" + choice + " = A$15", row[0]);
            Assert.Equal(40m, row[1]);
        }

        [Fact]
        public void RoutingResolvesOtherCriteriaWithinTheMarket()
        {
            string general = Db.Unique("Cat");
            int cat = CriteriaRows.Category(general), text = CriteriaRows.Question(1, cat);
            // Both panelists answer Yes, but only a is moved to market 500000 + a, so routing
            // within that market returns a alone.
            int a = CriteriaRows.Panelist(text, "Yes");
            CriteriaRows.Panelist(text, "Yes");
            Db.Query("UPDATE Panelist SET MarketId = @p0 WHERE ID = @p1", 500000 + a, a);
            var saved = new SelectionCriteriaOthersManager().SelectionCriteriaOthersSave(new SelectionCriteriaOthers { SampleId = 700000 + a, CombinedFinalExpression = "e" });
            var yes = CriteriaRows.Output(text, cat, general, "=", "Yes");
            yes.QuestionTypeID = 1;
            var m = new SelectionCriteriaOthersExpressionElementManager();
            Assert.True(m.SelectionCriteriaOthersExpressionElementSave(new List<QueryOutput> { yes }, saved.ID));
            var list = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("SelectionCriteriaOthersID", saved.ID) };
            Assert.Equal(new[] { a }, m.RoutingSelectionCriteriaExpressionElementGet(list, 500000 + a).Single().PanelistIds);
        }
    }
}
