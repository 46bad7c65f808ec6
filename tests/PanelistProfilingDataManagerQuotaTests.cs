/*
 * Checks the quota and sample-draw logic of PanelistProfilingDataManager. MakePanel stores 20
 * panelists with two answers each and turns them into QueryOutput lists, one per answer; the draw
 * methods use these to map answers to panelists. SampleWithCriteria supplies a sample id whose
 * criterion ANDs the two questions. QuotaTable and Answer build quota tables and hand-made answers
 * for tests that need no database. Several draw methods modify the DataTable or pool list they
 * receive, and the tests read those changes back.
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
    /// <summary>The quota and sample-draw jobs of PanelistProfilingDataManager (.8 and .9).</summary>
    public class PanelistProfilingDataManagerQuotaTests
    {
        /// <summary>
        /// Random question and sample ids keep each test's rows apart from other data in the shared
        /// tables.
        /// </summary>
        static readonly Random Rand = new Random();

        /// <summary>20 stored panelists: gender M/F by age Y/O, 5 in each cell, their answers saved
        /// through PanelistMyProfileSave and read back as one QueryOutput per answer.</summary>
        class Panel
        {
            /// <summary>
            /// The two question ids; Age is always Gender + 1.
            /// </summary>
            public short Gender, Age;
            /// <summary>
            /// The four answer texts are unique per panel, so Of can look each one up with Single.
            /// </summary>
            public string M = Db.Unique("M"), F = Db.Unique("F"), Y = Db.Unique("Y"), O = Db.Unique("O");
            public List<int> Ids = new List<int>();
            public List<QueryOutput> Output;
            public List<SamplingPanelists> Pool;
            public List<int> Of(string answer) { return Output.Single(o => o.AnswerText == answer).PanelistIds; }
        }

        static Panel MakePanel()
        {
            // Gender is at most 31999, so Age = Gender + 1 still fits in a short.
            var p = new Panel { Gender = (short)Rand.Next(20000, 32000) };
            p.Age = (short)(p.Gender + 1);
            var rows = new List<PanelistProfilingData>();
            for (int i = 0; i < 20; i++)
            {
                int id = Db.Insert("INSERT INTO Panelist (Email) VALUES (@p0)", Db.Unique("quota"));
                p.Ids.Add(id);
                // The first ten panelists answer M and the last ten F; even indexes answer Y and
                // odd ones O, so each of the four gender/age cells holds exactly five.
                rows.Add(new PanelistProfilingData { PanelistId = id, QuestionId = p.Gender, Answer = i < 10 ? p.M : p.F });
                rows.Add(new PanelistProfilingData { PanelistId = id, QuestionId = p.Age, Answer = i % 2 == 0 ? p.Y : p.O });
            }
            Assert.True(new PanelistProfilingDataManager().PanelistMyProfileSave(rows, new List<KeyValuePair<string, object>>()));
            // The stored answers are grouped by question and answer into the QueryOutput shape the
            // draw methods consume, with a placeholder question text.
            p.Output = Db.Query("SELECT d.PanelistId, d.QuestionId, d.Answer FROM PanelistProfilingData d WHERE d.QuestionId IN (@p0, @p1) AND FIND_IN_SET(d.PanelistId, @p2) ORDER BY d.QuestionId, d.Answer, d.PanelistId",
                    p.Gender, p.Age, string.Join(",", p.Ids)).Rows.Cast<DataRow>()
                .GroupBy(r => new { Q = Convert.ToInt32(r["QuestionId"]), A = r["Answer"].ToString() })
                .Select(g => new QueryOutput { QuestionId = g.Key.Q, QuestionText = "Question " + g.Key.Q, AnswerText = g.Key.A, OperatorText = "=", Questioncategory = "1",
                    PanelistIds = g.Select(r => Convert.ToInt32(r["PanelistId"])).ToList() }).ToList();
            // Every panelist enters the pool with priority 1 and its bucket included.
            p.Pool = p.Ids.Select(id => new SamplingPanelists { PanelistId = id, BucketPriority = 1, IsBucketIncluded = 1 }).ToList();
            return p;
        }

        /// <summary>A sample whose selection criterion combines its two questions with AND.</summary>
        static int SampleWithCriteria()
        {
            int sample = Rand.Next(1000000, int.MaxValue);
            Db.Insert("INSERT INTO SelectionCriteria (SampleId, ProjectID, CombinedFinalExpression) VALUES (@p0, 1, @p1)", sample, "(Q1A$1)AND(Q2A$2)");
            return sample;
        }

        /// <summary>
        /// Arguments alternate answer text and quota percentage, so QuotaTable("X", 50, "Y", 25)
        /// yields the rows X/50 and Y/25.
        /// </summary>
        static DataTable QuotaTable(params object[] optionQuota)
        {
            var t = new DataTable();
            t.Columns.Add("Options");
            t.Columns.Add("Quota");
            for (int i = 0; i < optionQuota.Length; i += 2) t.Rows.Add(optionQuota[i], optionQuota[i + 1]);
            return t;
        }

        static QueryOutput Answer(int question, string text, params int[] ids)
        {
            return new QueryOutput { QuestionId = question, QuestionText = "Question " + question, AnswerText = text, PanelistIds = ids.ToList() };
        }

        [Fact]
        public void PanelistMyProfileSaveReplacesTheAnswersOfEachQuestion()
        {
            var m = new PanelistProfilingDataManager();
            int id = Db.Insert("INSERT INTO Panelist (Email) VALUES (@p0)", Db.Unique("my"));
            short q = (short)Rand.Next(20000, 32000);
            var none = new List<KeyValuePair<string, object>>();
            // Saving the same question a second time replaces 'old' with both new answers instead
            // of appending to it.
            Assert.True(m.PanelistMyProfileSave(new List<PanelistProfilingData> { new PanelistProfilingData { PanelistId = id, QuestionId = q, Answer = "old" } }, none));
            Assert.True(m.PanelistMyProfileSave(new List<PanelistProfilingData> { new PanelistProfilingData { PanelistId = id, QuestionId = q, Answer = "a" },
                new PanelistProfilingData { PanelistId = id, QuestionId = q, Answer = "b" } }, none));

            var answers = Db.Query("SELECT d.Answer FROM PanelistProfilingData d WHERE d.PanelistId = @p0 ORDER BY d.Answer", id).Rows.Cast<DataRow>().Select(r => r[0].ToString());
            Assert.Equal(new[] { "a", "b" }, answers);
            // A null answer list makes the save return false.
            Assert.False(m.PanelistMyProfileSave(null, none));
        }

        [Fact]
        public void DrawSamplePanelistsFillsEachQuotaCellByItsPercentages()
        {
            var p = MakePanel();
            var m = new PanelistProfilingDataManager();
            // Percentage quotas: 50/50 on gender and 60/40 on age, for a sample of 10.
            var quota = QuotaTable(p.M, 50, p.F, 50, p.Y, 60, p.O, 40);
            var exp = new List<ExpressionOutput> { new ExpressionOutput { QuestionId = p.Gender.ToString() }, new ExpressionOutput { QuestionId = p.Age.ToString() } };

            // One row per gender/age pair: 0.5 x 0.6 x 10 = 3 for the Y cells and 0.5 x 0.4 x 10 =
            // 2 for the O cells.
            DataTable comb = m.GetCombinationTabel(p.Output, exp, quota, 10);
            // The draw must return ten distinct panelists, with each cell's Count taken from the
            // panelists holding both of its answers.
            List<int> drawn = m.DrawSamplePanelists(comb, p.Output, p.Pool, SampleWithCriteria(), 10);

            Assert.Equal(4, comb.Rows.Count);
            Assert.Equal(10, drawn.Distinct().Count());
            foreach (DataRow r in comb.Rows)
            {
                Assert.Equal(r[1].ToString() == p.Y ? "3" : "2", r["Count"].ToString());
                Assert.Equal(r["Count"].ToString(), drawn.Count(p.Of(r[0].ToString()).Intersect(p.Of(r[1].ToString())).Contains).ToString());
            }
        }

        [Fact]
        public void DrawSamplePanelistsNestedFillsEachRowAndWritesBackWhatItPlaced()
        {
            var p = MakePanel();
            var t = new DataTable();
            foreach (string c in new[] { "Gender", "Age", "Quota", "QlevelCount", "OverallCount", "ID" }) t.Columns.Add(c);
            t.Columns.Add("IsOpenEnded", typeof(bool));
            // Each row gives a cell's gender and age answers, its quota text, the target
            // QlevelCount, the overall count and an id; IsOpenEnded is typed bool so it reads as a
            // flag.
            t.Rows.Add(p.M, p.Y, "30", 3, 20, 1, false);
            t.Rows.Add(p.M, p.O, "20", 2, 20, 2, false);
            t.Rows.Add(p.F, p.Y, "90", 9, 20, 3, false);   // only 5 there: all of them
            t.Rows.Add(p.F, p.O, "40", 4, 20, 4, true);    // open ended: nobody

            // After the draw, QlevelCount holds what was actually placed: 3, 2, all 5 of the F/Y
            // cell though 9 were asked, and 0 for the open-ended row, 10 in total.
            List<int> drawn = new PanelistProfilingDataManager().DrawSamplePanelistsNested(t, p.Output, p.Pool, SampleWithCriteria(), 20);

            Assert.Equal(new[] { "3", "2", "5", "0" }, t.Rows.Cast<DataRow>().Select(r => r["QlevelCount"].ToString()));
            Assert.Equal(10, drawn.Distinct().Count());
            Assert.Equal(3, drawn.Count(p.Of(p.M).Intersect(p.Of(p.Y)).Contains));
            Assert.Equal(5, drawn.Count(p.Of(p.F).Intersect(p.Of(p.Y)).Contains));

            // A row with one answer column draws from that answer's panelists.
            var single = new DataTable();
            single.Columns.Add("Gender");
            single.Columns.Add("QlevelCount");
            single.Columns.Add("IsOpenEnded", typeof(bool));
            single.Rows.Add(p.M, 4, false);
            drawn = new PanelistProfilingDataManager().DrawSamplePanelistsNested(single, p.Output, p.Pool, SampleWithCriteria(), 20);
            Assert.Equal(4, drawn.Count);
            Assert.All(drawn, id => Assert.Contains(id, p.Of(p.M)));
        }

        [Fact]
        public void GetOverAllCountByQuotaCombinesTheQuotaPanelistsByTheSampleCriterion()
        {
            var p = MakePanel();
            // Only the M and Y outputs are passed, each with PanelistQuotaIds set to its full id
            // list.
            var outputs = p.Output.Where(o => o.AnswerText == p.M || o.AnswerText == p.Y).ToList();
            outputs.ForEach(o => o.PanelistQuotaIds = o.PanelistIds);

            // The sample's AND criterion intersects the two lists, leaving the five panelists who
            // are both M and Y.
            int[] ids = new PanelistProfilingDataManager().GetOverAllCountByQuota(outputs, SampleWithCriteria());

            Assert.Equal(p.Of(p.M).Intersect(p.Of(p.Y)).OrderBy(i => i), ids.OrderBy(i => i));
            // Null outputs yield an empty array.
            Assert.Empty(new PanelistProfilingDataManager().GetOverAllCountByQuota(null, SampleWithCriteria()));
        }

        [Fact]
        public void GetCombinationTabelMultipliesTheQuotasOfEachCombination()
        {
            var m = new PanelistProfilingDataManager();
            var exp = new List<ExpressionOutput> { new ExpressionOutput { QuestionId = "1" }, new ExpressionOutput { QuestionId = "2" } };
            var answers = new List<QueryOutput> { Answer(1, "X"), Answer(2, "Y"), Answer(2, "Z") };

            // 0.5 x 0.25 x 100 = 12.5 and 0.5 x 0.27 x 100 = 13.5: rounded to even.
            DataTable t = m.GetCombinationTabel(answers, exp, QuotaTable("X", 50, "Y", 25, "Z", 27), 100);
            // Columns are named after the question text of each expression, followed by Count.
            Assert.Equal(new[] { "Question 1", "Question 2", "Count" }, t.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "X|Y|12", "X|Z|14" }, t.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));

            // No quota at all: the whole sample size.
            Assert.Equal("100", m.GetCombinationTabel(answers, exp, QuotaTable(), 100).Rows[0]["Count"].ToString());

            // An answer with a quota of 0, or with no quota row, counts as 100% wherever it stands.
            exp.Add(new ExpressionOutput { QuestionId = "3" });
            answers = new List<QueryOutput> { Answer(1, "A"), Answer(2, "B"), Answer(2, "B2"), Answer(3, "C") };
            t = m.GetCombinationTabel(answers, exp, QuotaTable("A", 50, "B2", 0, "C", 40), 100);
            // 50% x 100% x 40% x 100 = 20 for both the B row (no quota row) and the B2 row (quota
            // 0).
            Assert.Equal(new[] { "20", "20" }, t.Rows.Cast<DataRow>().Select(r => r["Count"].ToString()));
            // QuotaPercentage turns percentages into fractions, mapping a quota of 0 to 1.
            Assert.Equal(new[] { 0.5m, 1m, 0.4m }, m.QuotaPercentage(QuotaTable("A", 50, "B2", 0, "C", 40)).Select(q => q.Percentage));
        }

        [Fact]
        public void GetPanelistByPriorityFillsHigherPrioritiesFirstAndZeroLast()
        {
            var pool = new List<SamplingPanelists>();
            // Three panelists at each of priorities 0, 1 and 2, interleaved so that pool order
            // alone cannot produce the expected result.
            int[] order = { 0, 2, 1, 0, 2, 1, 0, 2, 1 };
            for (int i = 0; i < order.Length; i++) pool.Add(new SamplingPanelists { PanelistId = 100 + i, BucketPriority = order[i] });
            var m = new PanelistProfilingDataManager();
            Func<int, int> priority = id => pool.Single(s => s.PanelistId == id).BucketPriority;

            // Five picks take all three priority-2 panelists, then two of priority 1. Eight picks
            // reach priority 0 only for the last two.
            var five = m.GetPanelistByPriority(pool, pool.Select(s => s.PanelistId).ToList(), 5);
            Assert.Equal(5, five.Distinct().Count());
            Assert.Equal(new[] { 2, 2, 2, 1, 1 }, five.Select(priority));
            var two = m.GetPanelistByPriority(pool, pool.Select(s => s.PanelistId).ToList(), 2);
            Assert.Equal(new[] { 2, 2 }, two.Select(priority));
            var eight = m.GetPanelistByPriority(pool, pool.Select(s => s.PanelistId).ToList(), 8);
            Assert.Equal(new[] { 2, 2, 2, 1, 1, 1, 0, 0 }, eight.Select(priority));
        }

        [Fact]
        public void SingleQuestionDrawsTakeTheirTargetsAndBucketsAsWritten()
        {
            var m = new PanelistProfilingDataManager();
            var outputs = new List<QueryOutput> { Answer(1, "M", 1, 2, 3, 4), Answer(1, "F", 5, 6, 7, 8) };
            // Panelist 1 sits in an excluded bucket. pool() builds a fresh list for each call
            // because the nested draw modifies the list it gets.
            Func<List<SamplingPanelists>> pool = () => Enumerable.Range(1, 8).Select(i => new SamplingPanelists { PanelistId = i, IsBucketIncluded = i == 1 ? 0 : 1 }).ToList();
            var t = new DataTable();
            t.Columns.Add("Answer");
            t.Columns.Add("QlevelCount");
            t.Columns.Add("Count");
            // The M row is padded with spaces and has QlevelCount 3 and Count 1; the F row has 2
            // and 4.
            t.Rows.Add(" M ", 3, 1);
            t.Rows.Add("F", 2, 4);

            // Nested: answers trimmed, QlevelCount targets, the excluded bucket dropped from the caller's pool.
            var callerPool = pool();
            // The nested draw trims ' M ', targets QlevelCount and removes the excluded panelist
            // from callerPool (8 becomes 7), so M's three come from 2, 3 and 4.
            var nested = m.GetPanelistforSingleQusNested(outputs, t, 10, callerPool);
            Assert.Equal(7, callerPool.Count);
            Assert.Equal(3, nested.Count(new[] { 2, 3, 4 }.Contains));
            Assert.Equal(2, nested.Count(new[] { 5, 6, 7, 8 }.Contains));
            Assert.Equal(5, nested.Count);

            // Plain: the Count column and the answer as written (" M " matches no one, so only F's four are drawn).
            t.Rows[0]["Answer"] = "M";
            // The plain draw targets the Count column instead: one M panelist and all four F.
            var plain = m.GetPanelistforSingleQus(outputs, t, 10, pool());
            Assert.Equal(1, plain.Count(new[] { 1, 2, 3, 4 }.Contains));
            Assert.Equal(4, plain.Count(new[] { 5, 6, 7, 8 }.Contains));
            t.Rows[0]["Answer"] = " M ";
            // The untrimmed ' M ' matches no answer text, so only the F panelists are drawn.
            Assert.Equal(new[] { 5, 6, 7, 8 }, m.GetPanelistforSingleQus(outputs, t, 10, pool()).OrderBy(id => id));
        }

        [Fact]
        public void DrawSamplePanelistsOldDropsExcludedBucketsUnlessNoneWouldRemain()
        {
            var m = new PanelistProfilingDataManager();
            var outputs = new List<QueryOutput> { Answer(1, "M", 1, 2, 3) };
            var t = new DataTable();
            t.Columns.Add("Answer");
            t.Columns.Add("Count");
            t.Rows.Add("M", 3);
            // Panelist 1 leaves IsBucketIncluded unset, which the old draw treats as excluded; 2
            // and 3 are included.
            var pool = new List<SamplingPanelists> { new SamplingPanelists { PanelistId = 1 }, new SamplingPanelists { PanelistId = 2, IsBucketIncluded = 1 }, new SamplingPanelists { PanelistId = 3, IsBucketIncluded = 1 } };
            // The conversion lists every pool id, whatever its bucket.
            Assert.Equal(new[] { 1, 2, 3 }, m.GetIntRepondentListbySamplingPanelists(pool));

            // The old draw removes the excluded panelist from the caller's pool, so only 2 and 3
            // are drawn though 3 were asked.
            var drawn = m.DrawSamplePanelists_old(t, outputs, pool, SampleWithCriteria(), 3);
            Assert.Equal(new[] { 2, 3 }, pool.Select(s => s.PanelistId));
            Assert.Equal(new[] { 2, 3 }, drawn.OrderBy(i => i));

            // When no panelist would remain included, the pool is kept whole and both are drawn.
            pool = new List<SamplingPanelists> { new SamplingPanelists { PanelistId = 1 }, new SamplingPanelists { PanelistId = 2 } };
            drawn = m.DrawSamplePanelists_old(t, outputs, pool, SampleWithCriteria(), 3);
            Assert.Equal(2, pool.Count);
            Assert.Equal(new[] { 1, 2 }, drawn.OrderBy(i => i));
        }
    }
}
