/*
 * Tests SelectionCriteriaExpressionElementManager against the database. Each test saves a
 * SelectionCriteria for a sample and stores QueryOutput elements under its ID. The elements are
 * then read back, either as the stored expression strings or as the panelists they match.
 * RoutingRows builds the shared setup for the routing tests: a project with a source sample
 * holding two panelist entries, and a target sample whose one criterion only the first panelist
 * meets. The routing lookups take an entry key of the form "U" + panelist + "_" + sample. The
 * asserts expect "sample_panelist" back, with 0 as the sample part when no sample fits.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class SelectionCriteriaExpressionElementManagerTests
    {
        [Fact]
        public void SavedElementsOfASampleResolveToTheirPanelists()
        {
            // Adding a freshly created category ID to the offset gives a sample number that
            // differs on each run. The Single() lookup below needs exactly one criteria row for
            // the sample.
            int sample = 800000 + CriteriaRows.Category();
            var criteria = new SelectionCriteriaManager().SelectionCriteriaSave(new SelectionCriteria { SampleId = sample, CombinedFinalExpression = "x" });
            // Single() throws unless exactly one row carries this SampleId, so this also checks
            // that the save wrote one row and not more.
            Assert.Equal(sample, new SelectionCriteriaManager().SelectionCriteriaGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("SampleId", sample) }).Single().SampleId);

            string general = Db.Unique("Cat");
            int cat = CriteriaRows.Category(general);
            int text = CriteriaRows.Question(1, cat), choice = CriteriaRows.Question(8, cat);
            // Panelist a answers Yes and choice 15, and b answers No and 16. Only the element
            // values Yes and 16 tell them apart below.
            int a = CriteriaRows.Panelist(text, "Yes", choice, "15"), b = CriteriaRows.Panelist(text, "No", choice, "16");
            var yes = CriteriaRows.Output(text, cat, general, "=", "Yes");
            var red = CriteriaRows.Output(choice, cat, general, "=", "Red", 16);
            // The expected strings below show how each element is written. The first keeps the
            // answer text, as "A$Yes". The second stores the value 16 rather than the label Red,
            // as "A$16".
            yes.QuestionTypeID = 1;
            red.QuestionTypeID = 8;
            var m = new SelectionCriteriaExpressionElementManager();
            Assert.True(m.SelectionCriteriaExpressionElementSave(new List<QueryOutput> { yes, red }, criteria.ID));
            // Ordering by ID checks that the save writes one row per output, in the list's order.
            Assert.Equal(new[] { "Q" + text + " = A$Yes", "Q" + choice + " = A$16" },
                Db.Query("SELECT SelectedCriteriaExpression FROM SelectionCriteriaExpressionElement WHERE SelectionCriteriaId = @p0 ORDER BY ID", criteria.ID).Rows.Cast<DataRow>().Select(r => (string)r[0]));

            // Elements come back in save order. Index 0 is the Yes element, which only a meets.
            // Index 1 is the 16 element, which only b meets.
            var resolved = m.SelectionCriteriaExpressionElementGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("SampleId", sample) }, sample);
            Assert.Equal(2, resolved.Count);
            Assert.Equal(new[] { a }, resolved[0].PanelistIds);
            Assert.Equal(new[] { b }, resolved[1].PanelistIds);
        }

        // A zip code dropdown with "in list" keeps the listed codes, not a choice id, and is matched on them.
        [Fact]
        public void AZipCodeListIsMatchedOnItsCodes()
        {
            int sample = 800000 + CriteriaRows.Category();
            var criteria = new SelectionCriteriaManager().SelectionCriteriaSave(new SelectionCriteria { SampleId = sample, CombinedFinalExpression = "x" });
            int zip = CriteriaRows.Question(8, 1);
            int a = CriteriaRows.Panelist(zip, "75001"), b = CriteriaRows.Panelist(zip, "13001");
            // Both panelists are put in the sample's market, which is the market number passed to
            // both lookups. That way only their answer codes decide the match.
            Db.Query("UPDATE Panelist SET MarketId = @p0 WHERE ID IN (@p1, @p2)", sample, a, b);
            // The listed code is 75001, which only a answered; b's 13001 is not in the list. So
            // both lookups expecting [a] show that the match is on the code.
            var codes = CriteriaRows.Output(zip, 1, "Geography", "in list", "75001", 16);
            codes.QuestionTypeID = 8;
            var m = new SelectionCriteriaExpressionElementManager();
            Assert.True(m.SelectionCriteriaExpressionElementSave(new List<QueryOutput> { codes }, criteria.ID));
            var list = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("SampleId", sample) };
            Assert.Equal(new[] { a }, m.SelectionCriteriaExpressionElementGet(list, sample).Single().PanelistIds);
            // The routing lookup must resolve the same saved element to the same panelist as the
            // plain lookup.
            Assert.Equal(new[] { a }, m.RoutingSelectionCriteriaExpressionElementGet(list, sample).Single().PanelistIds);
        }

        [Fact]
        public void RoutingResolvesASamplesElementsWithinTheMarket()
        {
            int to;
            int[] r = RoutingRows(out to);
            // Only panelist a, who meets Q = Yes, is moved into market 500000 + to. Resolving in
            // that market finds a, and resolving in the next market number finds no one.
            Db.Query("UPDATE Panelist SET MarketId = @p0 WHERE ID = @p1", 500000 + to, r[0]);
            var list = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("SampleId", to) };
            var m = new SelectionCriteriaExpressionElementManager();
            Assert.Equal(new[] { r[0] }, m.RoutingSelectionCriteriaExpressionElementGet(list, 500000 + to).Single().PanelistIds);
            // Single() still succeeds with no match: the element comes back with an empty panelist
            // list.
            Assert.Empty(m.RoutingSelectionCriteriaExpressionElementGet(list, 500001 + to).Single().PanelistIds);
        }

        // A panelist's entry (in sample "from") and a live sample "to" of the same project whose one criterion is Q = Yes.
        static int[] RoutingRows(out int to)
        {
            int project = ProjectSampleManagerTests.NewProject();
            int from = ProjectSampleManagerTests.NewSample(project);
            to = ProjectSampleManagerTests.NewSample(project);
            string general = Db.Unique("Cat");
            int cat = CriteriaRows.Category(general), text = CriteriaRows.Question(1, cat);
            int a = CriteriaRows.Panelist(text, "Yes"), b = CriteriaRows.Panelist(text, "No");
            // The combined expression uses the same Q<id> = A$Yes form that the element save
            // writes for a text answer.
            var criteria = new SelectionCriteriaManager().SelectionCriteriaSave(new SelectionCriteria { SampleId = to, CombinedFinalExpression = "(Q" + text + " = A$Yes)" });
            var yes = CriteriaRows.Output(text, cat, general, "=", "Yes");
            yes.QuestionTypeID = 1;
            Assert.True(new SelectionCriteriaExpressionElementManager().SelectionCriteriaExpressionElementSave(new List<QueryOutput> { yes }, criteria.ID));
            // Both panelists get an entry in sample "from" with UniqueId U<panelist>_<from>. That
            // is the key the lookup tests pass in.
            foreach (int p in new[] { a, b })
                Db.Query("INSERT INTO PanelistSurvey (PanelistId, ProjectId, SampleId, UniqueId) VALUES (@p0, @p1, @p2, @p3)", p, project, from, "U" + p + "_" + from);
            // Callers index the result, so the order [a, b, from] must stay as it is.
            return new[] { a, b, from };
        }

        [Fact]
        public void GetSampleforPanelistFindsTheLiveSampleWhoseCriteriaThePanelistMeets()
        {
            int to;
            int[] r = RoutingRows(out to);
            // For a, who meets the criterion, both managers answer to + "_" + a. For b, who does
            // not, the sample part is 0.
            Assert.Equal(to + "_" + r[0], new SelectionCriteriaExpressionElementManager().GetSampleforPanelist("U" + r[0] + "_" + r[2]));
            Assert.Equal(to + "_" + r[0], new SelectionCriteriaOthersExpressionElementManager().GetSampleforPanelist("U" + r[0] + "_" + r[2]));
            Assert.Equal("0_" + r[1], new SelectionCriteriaExpressionElementManager().GetSampleforPanelist("U" + r[1] + "_" + r[2]));
        }

        [Fact]
        public void GetRoutingSampleIdforPanelistFindsTheLiveSampleRoutingThePanelist()
        {
            int to;
            int[] r = RoutingRows(out to);
            // Only a is recorded as routed to sample to. b is neither recorded nor meets Q = Yes,
            // so it gets the 0 prefix.
            Assert.True(new ProjectSampleManager().SavePanelistIdsforRouting(to, new List<SamplingPanelists> { new SamplingPanelists { PanelistId = r[0] } }));
            Assert.Equal(to + "_" + r[0], new SelectionCriteriaExpressionElementManager().GetRoutingSampleIdforPanelist("U" + r[0] + "_" + r[2]));
            Assert.Equal("0_" + r[1], new SelectionCriteriaExpressionElementManager().GetRoutingSampleIdforPanelist("U" + r[1] + "_" + r[2]));
        }
    }
}
