/*
 * Covers SelectionCriteriaQuotaDistributionManager: saving and reading plain and nested quota
 * tables per sample, storing included samples, listing a project's de-dupe projects with their
 * samples, and spreading quota percentages over query outputs. The save methods take DataTables
 * shaped like the page's tables and report false when there is nothing to store. The generate
 * methods match each quota to an output by question and answer, then fill that output's quota
 * fields in place.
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
    public class SelectionCriteriaQuotaDistributionManagerTests
    {
        static readonly Random Rand = new Random();

        [Fact]
        public void QuotaDistributionSaveReplacesTheSampleQuotasThatGetSelectionQuotaReads()
        {
            var m = new SelectionCriteriaQuotaDistributionManager();
            // A random sample id keeps rows from other runs out of the reads below.
            int sample = Rand.Next(1000000, int.MaxValue);
            var t = new DataTable();
            t.Columns.Add("SampleID", typeof(int));
            t.Columns.Add("QuestionID", typeof(int));
            t.Columns.Add("AnswerChoiceID", typeof(int));
            t.Columns.Add("AnswerChoiceText");
            t.Columns.Add("Quota", typeof(decimal));
            t.Columns.Add("Counts", typeof(int));
            // Both a null table and one with columns but no rows are refused.
            Assert.False(m.SelectionCriteriaQuotaDistributionSave(null));
            Assert.False(m.SelectionCriteriaQuotaDistributionSave(t));
            // A null AnswerChoiceText is accepted in a row.
            t.Rows.Add(sample, 5, 12, null, 40.5m, 10);
            t.Rows.Add(sample, 5, 13, "Female", 59.5m, 12);
            Assert.True(m.SelectionCriteriaQuotaDistributionSave(t));
            t.Rows.RemoveAt(0);
            // Saving again with only the Female row must leave just that row, so each save
            // replaces the sample's quotas instead of adding to them.
            Assert.True(m.SelectionCriteriaQuotaDistributionSave(t));

            var quota = m.GetSelectionQuota(sample).Single();
            // Values come back typed: ints for the ids and count, a decimal for the quota.
            Assert.Equal(new object[] { 5, 13, "Female", 59.5m, 12 }, new object[] { quota.QuestionID, quota.AnswerChoiceID, quota.AnswerChoiceText, quota.Quota, quota.Counts });
        }

        [Fact]
        public void NestedQuotaDistributionSaveIsReadBackAsListAndTable()
        {
            var m = new SelectionCriteriaQuotaDistributionManager();
            int sample = Rand.Next(1000000, int.MaxValue);
            var t = new DataTable();
            foreach (string c in new[] { "SampleID", "QuestionID", "Criteria", "AnswerChoiceID", "Options", "Quota", "AnswerChoiceText", "QlevelCount", "IsOpenEnded" }) t.Columns.Add(c);
            Assert.False(m.SelectionCriteriaNestedQuotaDistributionSave(t));
            // All columns are text, as the page's table has them: "True" is stored as true, other text as sent.
            t.Rows.Add(sample, "5#9", "Gender#Age", "12#31", "FALSE", "25", null, "30", "True");

            Assert.True(m.SelectionCriteriaNestedQuotaDistributionSave(t));
            var quota = m.GetSelectionNestedQuotaList(sample).Single();
            // The text cells come back typed: "25" as 25m, "30" as the int 30 and "True" as true.
            // The "#"-joined ids and the "FALSE" in Options stay text.
            Assert.Equal(new object[] { "5#9", "12#31", "FALSE", 25m, 30, true }, new object[] { quota.QuestionID, quota.AnswerChoiceID, quota.Options, quota.Quota, quota.QlevelCount, quota.IsOpenEnded });
            // The table form is compared through ToString, so QlevelCount only has to read as 30.
            Assert.Equal("30", m.GetSelectionNestedQuota(sample).Rows.Cast<DataRow>().Single()["QlevelCount"].ToString());
        }

        [Fact]
        public void IncludeSampleSaveStoresTheIncludedSamples()
        {
            int sample = Db.Insert("INSERT INTO ProjectSample (SampleName) VALUES (@p0)", Db.Unique("S"));

            // The included samples go in as one comma-separated string and are stored as sent.
            Assert.True(new SelectionCriteriaQuotaDistributionManager().IncludeSampleSave(sample, "3,4"));

            Assert.Equal("3,4", Db.Query("SELECT s.IncludedSamples FROM ProjectSample s WHERE s.ID = @p0", sample).Rows[0][0]);
        }

        [Fact]
        public void GetDeDupeProjectByProjectIdListsTheProjectsWithTheirSamples()
        {
            string name = Db.Unique("P");
            int a = Db.Insert("INSERT INTO Project (ProjectName) VALUES (@p0)", name);
            int b = Db.Insert("INSERT INTO Project (ProjectName) VALUES (@p0)", Db.Unique("P"));
            // The de-dupe list is a comma-and-space separated string of ids, read back as projects
            // a then b.
            int me = Db.Insert("INSERT INTO Project (ProjectName, DeDupeProjects) VALUES (@p0, @p1)", Db.Unique("P"), a + ", " + b);
            int s1 = Db.Insert("INSERT INTO ProjectSample (ProjectId, SampleName) VALUES (@p0, 's1')", a);
            int s2 = Db.Insert("INSERT INTO ProjectSample (ProjectId, SampleName) VALUES (@p0, 's2')", a);

            var projects = new SelectionCriteriaQuotaDistributionManager().GetDeDupeProjectByProjectId(me);

            Assert.Equal(new[] { a, b }, projects.Select(p => p.ID));
            Assert.Equal(name, projects[0].ProjectName);
            Assert.Equal(new[] { s1, s2 }, projects[0].ProjectSample.Select(s => s.ID));
            // Project b has no samples and gets an empty list, not null; b itself has no de-dupe
            // projects, so asking for it gives an empty result.
            Assert.Empty(projects[1].ProjectSample);
            Assert.Empty(new SelectionCriteriaQuotaDistributionManager().GetDeDupeProjectByProjectId(b));
        }

        /// <summary>
        /// Builds an output whose panelists are count consecutive ids starting at from; Output(1,
        /// 12, "M", 1, 10) holds 1 to 10.
        /// </summary>
        static QueryOutput Output(int question, int answer, string text, int from, int count)
        {
            return new QueryOutput { QuestionId = question, AnswerId = answer, AnswerText = text, PanelistIds = Enumerable.Range(from, count).ToList() };
        }

        [Fact]
        public void GenerateOutPutListSetsTheQuotaPanelistsOfTheMatchingOutputs()
        {
            var m = new SelectionCriteriaQuotaDistributionManager();
            var pool = Enumerable.Range(1, 30).Select(i => new SamplingPanelists { PanelistId = i }).ToList();
            var outputs = new List<QueryOutput> { Output(1, 12, "M", 1, 10), Output(1, 13, "F", 11, 4), Output(2, 21, "Y", 15, 6) };
            var quotas = new List<SelectionCriteriaQuotaDistribution> {
                new SelectionCriteriaQuotaDistribution { QuestionID = 1, AnswerChoiceID = 12, Quota = 12.5m, Counts = 10 },          // by answer id
                new SelectionCriteriaQuotaDistribution { QuestionID = 1, AnswerChoiceText = "F", Quota = 13.5m, Counts = 4 },       // by text
                new SelectionCriteriaQuotaDistribution { QuestionID = 2, AnswerChoiceText = "Y", Quota = 50m, Counts = 99 } };      // count differs

            // The target total is 20, drawn from a pool of panelists 1 to 30.
            m.GenerateOutPutList(quotas, outputs, 20, pool, null, null, 0);

            // The expected figures fit round-half-to-even: 12.5 gives 12 and 13.5 gives 14. The
            // third quota's Counts of 99 does not match its output's six panelists, so that output
            // stays at 0.
            Assert.Equal(new[] { 12, 14, 0 }, outputs.Select(o => o.QuotaPersent));
            // 12.5% and 13.5% of 20 are 2.5 and 2.7, and each matched output gets its first two
            // panelists; AllPanelistQuotaIds holds all ten of the first output's panelists.
            Assert.Equal(new[] { 1, 2 }, outputs[0].PanelistQuotaIds);
            Assert.Equal(10, outputs[0].AllPanelistQuotaIds.Count);
            Assert.Equal(new[] { 11, 12 }, outputs[1].PanelistQuotaIds);
            Assert.Null(outputs[2].PanelistQuotaIds);

            outputs = new List<QueryOutput> { Output(1, 12, "M", 1, 10), Output(1, 13, "F", 11, 4), Output(2, 21, "Y", 15, 6) };
            // The "1#2" / "12#21" quota with text "0" gives 50 to both the first and third
            // outputs, and the question 1 quota matched by text F gives the second output 25.
            m.GenerateOutPutListNested(new List<SelectionCriteriaNestedQuotaDistribution> {
                new SelectionCriteriaNestedQuotaDistribution { QuestionID = "1#2", AnswerChoiceID = "12#21", AnswerChoiceText = "0", Quota = 50m },
                new SelectionCriteriaNestedQuotaDistribution { QuestionID = "1", AnswerChoiceText = "F", Quota = 25m } }, outputs, 20, pool, null, null, 0);
            Assert.Equal(new[] { 50, 25, 50 }, outputs.Select(o => o.QuotaPersent));
            // Half of 20 would be ten, but the third output only holds panelists 15 to 20, so all
            // six are taken.
            Assert.Equal(new[] { 15, 16, 17, 18, 19, 20 }, outputs[2].PanelistQuotaIds);
        }
    }
}
