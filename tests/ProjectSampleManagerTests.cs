/*
 * Exercises ProjectSampleManager end to end against the database. It covers sample saving and
 * lookups, unique id generation, and drawing panelists into PanelistSurvey entries under each link
 * mode. It also covers custom-sample and reinvite draws, included-sample filters, client ids,
 * reminders, routing, pre-screener links and release. Helpers insert projects, samples and
 * panelists directly and read a sample's entries back in ID order. Each drawn entry stores a
 * client survey link and a panel station link built from Station, whose encrypted segment Station0
 * decrypts to compare with the entry's unique id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using PMSBL.Entity;
using PMSBL.Manager;
using PMSLIB;
using Xunit;

namespace PMSBL.Tests
{
    public class ProjectSampleManagerTests
    {
        /// <summary>
        /// Panel station template. Draws put the encrypted unique id in place of
        /// &lt;#uniqueid#&gt;, and the result keeps the trailing .aspx that Station0 cuts at.
        /// </summary>
        const string Station = "http://ps.test/Survey/ID=<#uniqueid#>.aspx";

        internal static int NewProject(string name = null, int market = 0)
        {
            // Inserts an active project; the name defaults to a unique one and the market to 0.
            // The new id is returned.
            return Db.Insert("INSERT INTO Project (ProjectName, MarketId, IsActive) VALUES (@p0, @p1, 1)", name ?? Db.Unique("Prj"), market);
        }

        internal static int NewSample(int project, string name = "S", bool custom = false)
        {
            // Every helper-made sample gives 25 points, the value that the GetAll and points
            // lookups expect.
            return Db.Insert("INSERT INTO ProjectSample (ProjectId, SampleName, IsCustomSample, Points, IsActive) VALUES (@p0, @p1, @p2, 25, 1)", project, name, custom);
        }

        internal static int NewPanelist()
        {
            return Db.Insert("INSERT INTO Panelist (Email) VALUES (@p0)", Db.Unique("p") + "@test");
        }

        static int[] NewPanelists(int n)
        {
            // Each call inserts a new panelist, so n distinct ids come back in insert order.
            return Enumerable.Range(0, n).Select(i => NewPanelist()).ToArray();
        }

        static DataRow[] Entries(int sample)
        {
            // Ordering by ID lines the rows up with the order in which panelists were passed to a
            // draw.
            return Db.Query("SELECT * FROM PanelistSurvey WHERE SampleId = @p0 ORDER BY ID", sample).Rows.Cast<DataRow>().ToArray();
        }

        static string Station0(DataRow entry)
        {
            // Takes the text after the first ID= (hence the +3) up to .aspx, which is the
            // encrypted part of the stored panel station link. Decrypting it should give back the
            // entry's own unique id.
            string url = entry["PanelStationUrl"].ToString();
            return EncryptedQueryString.Decrypt(url.Substring(url.IndexOf("ID=") + 3).Replace(".aspx", ""));
        }

        static List<KeyValuePair<string, object>> ByProject(int project)
        {
            // A GetAll filter on ProjectId; the keys are column names without @.
            return new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ProjectId", project) };
        }

        [Fact]
        public void SamplesAreSavedListedAndDeletedAndPickListsRead()
        {
            string name = Db.Unique("Prj");
            int project = NewProject(name);
            var sm = new ProjectSampleManager();
            // IncludeSampleIds is stored as given text, so it must come back as 3,4 unchanged.
            var sample = new ProjectSample { ProjectId = project, SampleName = "Adults", SurveyUrl = "http://s.test/a", Points = 40, Quota = 200, IsCustomSample = false, IncludeSampleIds = "3,4" };
            int id = sm.ProjectSampleSave(sample);
            int custom = NewSample(project, custom: true);

            Assert.True(id > 0);
            // GetAll lists the project's samples in ID order, custom ones included.
            Assert.Equal(new[] { id, custom }, sm.ProjectSampleGetAll(ByProject(project)).Select(s => s.ID));
            ProjectSample read = sm.ProjectSampleGetAll(ByProject(project))[0];
            Assert.Equal(new object[] { "Adults", "http://s.test/a", 40, 200, false, "3,4" }, new object[] { read.SampleName, read.SurveyUrl, read.Points, read.Quota, read.IsCustomSample, read.IncludeSampleIds });
            Assert.Equal(25, sm.ProjectSampleGetAll(ByProject(project))[1].Points);

            // An update changes what it is sent and keeps the columns ProjectSampleSave leaves out (set by other jobs).
            Db.Query("UPDATE ProjectSample SET PreScreenerId = 9, IsExternal = 1 WHERE ID = @p0", id);
            // Setting ID on the same entity turns the next save into an update that returns that
            // id.
            sample.ID = id;
            sample.SampleName = "Teens";
            Assert.Equal(id, sm.ProjectSampleSave(sample));
            read = sm.ProjectSampleGetAll(ByProject(project))[0];
            Assert.Equal(new object[] { "Teens", 9, true }, new object[] { read.SampleName, read.PreScreenerId, read.IsExternal });
            var pairs = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("ProjectId", project.ToString()) };
            // This variant takes string pairs and leaves out custom samples, so only the ordinary
            // sample comes back.
            Assert.Equal(new[] { id }, sm.ProjectSampleGetAll_WithoutCustomSample(pairs).Select(s => s.ID));

            // Deleting removes the sample from GetAll, leaving the custom one.
            Assert.True(sm.DeleteSample(id));
            Assert.Equal(new[] { custom }, sm.ProjectSampleGetAll(ByProject(project)).Select(s => s.ID));

            // The table form of ProjectIDNameBind has the project name in its second column. The
            // overload taking a list returns id and name as string pairs.
            Assert.Contains(sm.ProjectIDNameBind().Rows.Cast<DataRow>(), r => r[1].ToString() == name);
            Assert.Contains(new KeyValuePair<string, string>(project.ToString(), name), sm.ProjectIDNameBind(new List<KeyValuePair<string, string>>()));
            // Survey status 1 is named Complete.
            Assert.Contains(new KeyValuePair<string, string>("1", "Complete"), sm.SurveyStatusIDNameBind());
        }

        [Fact]
        public void LookUpsReadTheSampleAndItsProject()
        {
            int project = NewProject(market: 7);
            int sample = NewSample(project);
            var sm = new ProjectSampleManager();

            // These lookups return text: the market 7 set on the project comes back as "7", and
            // the helper's 25 points as "25".
            Assert.Equal(project.ToString(), sm.GetProjectIDbySampleID(sample));
            Assert.Equal("7", sm.GetMarketFromProject(project));
            Assert.Equal("25", sm.GetSamplepointsBySampleID(sample, project));
            // projectexist answers "1" or "0".
            Assert.Equal("1", sm.projectexist(project));
            Assert.Equal("0", sm.projectexist(-1));
            // Sampledrawn gives "0" until a draw stores an entry for the sample, and "1" after.
            Assert.Equal("0", sm.Sampledrawn(sample));
            Assert.True(sm.PanelistSurveyPanelistSave(NewPanelists(1), project, sample, 0, "http://c.test/s", Station, null));
            Assert.Equal("1", sm.Sampledrawn(sample));

            // A sample with no scheduled email gives an empty table. An EmailSchedule row tied to
            // an email of that sample is then found by its ID.
            Assert.Empty(sm.IsSampleExistsEmailSchedule(sample).Rows);
            int mail = Db.Insert("INSERT INTO Emails (Name, SampleId) VALUES ('m', @p0)", sample);
            int schedule = Db.Insert("INSERT INTO EmailSchedule (EmailRowId) VALUES (@p0)", mail);
            Assert.Equal(schedule, Convert.ToInt32(sm.IsSampleExistsEmailSchedule(sample).Rows[0]["ID"]));
        }

        [Fact]
        public void GeneratedUniqueIdsHaveLettersAroundAndInsideTheDigits()
        {
            var sm = new ProjectSampleManager();
            // Two letters, then either one or two digits or two runs of digits split by two
            // letters, then two letters.
            var shape = new Regex("^[A-Z]{2}([0-9]{1,2}|[0-9]+[A-Z]{2}[0-9]+)[A-Z]{2}$");
            // The ids are random, so 200 calls are made to meet both shapes.
            for (int i = 0; i < 200; i++)
            {
                string id = sm.GenrateUniqueID(null);
                Assert.Matches(shape, id);
                string digits = Regex.Replace(id, "[A-Z]", "");
                // With more than two digits, the inner letters follow the first half of them
                // (integer division). In AB123CD456EF the six digits give 6 / 2 + 2 = 5, and the
                // first digit followed by a letter, the 3, sits at index 4, so 4 + 1 = 5.
                if (digits.Length > 2)
                    Assert.Equal(digits.Length / 2 + 2, Regex.Match(id, "[0-9][A-Z]").Index + 1);
            }
            // The long form is two such ids joined, so it matches the pattern twice, and its
            // length stays between 10 and 32.
            string both = sm.GenrateUniqueIDLong(null);
            Assert.Matches("^([A-Z]{2}[0-9A-Z]+?[A-Z]{2}){2}$", both);
            Assert.InRange(both.Length, 10, 32);
        }

        [Fact]
        public void DrawingStoresEntriesWithTheLinksOfEachMode()
        {
            int project = NewProject();
            var sm = new ProjectSampleManager();

            // (a) a link per panelist: "/ID=<#uniqueid#>" appended where the placeholder is missing.
            int a = NewSample(project);
            // With the last flag false, the array supplies each panelist's link in order, and the
            // client link argument is not used.
            Assert.True(sm.PanelistSurveyPanelistSave(NewPanelists(2), project, a, 0, "unused", Station, null, false, false, false,
                new[] { "http://c.test/a", "http://c.test/b?id=<#uniqueid#>" }));
            DataRow[] rows = Entries(a);
            // The first link lacks the placeholder, so /ID= and the id are appended; in the second
            // the placeholder is replaced.
            Assert.Equal("http://c.test/a/ID=" + rows[0]["UniqueId"], rows[0]["SurveyUrl"]);
            Assert.Equal("http://c.test/b?id=" + rows[1]["UniqueId"], rows[1]["SurveyUrl"]);
            Assert.NotEqual(rows[0]["UniqueId"], rows[1]["UniqueId"]);
            // Each panel station link decrypts back to its own entry's unique id.
            Assert.All(rows, r => Assert.Equal(r["UniqueId"], Station0(r)));

            // (b) the client's ids become the UniqueIDs, added to the client link with "?ID=".
            int b = NewSample(project);
            string[] ids = { Db.Unique("C"), Db.Unique("C") };
            // The last flag set makes the array the client's ids, one per panelist in order.
            Assert.True(sm.PanelistSurveyPanelistSave(NewPanelists(2), project, b, 0, "http://c.test/s", Station, null, false, false, true, ids));
            rows = Entries(b);
            Assert.Equal(ids, rows.Select(r => r["UniqueId"].ToString()));
            // The client link has no placeholder, so ?ID= and the client id are added to it.
            Assert.Equal("http://c.test/s?ID=" + ids[1], rows[1]["SurveyUrl"]);
            Assert.Equal(ids[0], Station0(rows[0]));

            // (c) a generated id into the client link's placeholder; SampleSize keeps the first rows only.
            int c = NewSample(project);
            // Sample size 2 with three panelists keeps the first two. Size 0 sets no limit, as the
            // other draws store every panelist.
            Assert.True(sm.PanelistSurveyPanelistSave(NewPanelists(3), project, c, 2, "http://c.test/s?u=<#uniqueid#>&x=1", Station, null));
            rows = Entries(c);
            Assert.Equal(2, rows.Length);
            Assert.Equal("http://c.test/s?u=" + rows[0]["UniqueId"] + "&x=1", rows[0]["SurveyUrl"]);
            // Generated ids are 10 to 32 uppercase letters and digits.
            Assert.Matches("^[A-Z0-9]{10,32}$", rows[0]["UniqueId"].ToString());
            Assert.Equal(rows[1]["UniqueId"], Station0(rows[1]));

            // (d) a placeholder in other letters is replaced all the same, in a panelist's link and in the client link.
            int d = NewSample(project), e = NewSample(project);
            Assert.True(sm.PanelistSurveyPanelistSave(NewPanelists(1), project, d, 0, "unused", Station, null, false, false, false, new[] { "http://c.test/a?id=<#UniqueID#>" }));
            Assert.True(sm.PanelistSurveyPanelistSave(NewPanelists(1), project, e, 0, "http://c.test/s?u=<#UNIQUEID#>", Station, null));
            rows = Entries(d).Concat(Entries(e)).ToArray();
            Assert.Equal(2, rows.Length);
            // Both entries end with = and their own id, so <#UniqueID#> and <#UNIQUEID#> were
            // matched regardless of case.
            Assert.All(rows, r => Assert.EndsWith("=" + r["UniqueId"], r["SurveyUrl"].ToString()));

            // No list: nothing is called; an empty one still runs.
            Assert.False(sm.PanelistSurveyPanelistSave(null, project, c, 0, "http://c.test/s", Station, null));
            // An empty array still runs the draw and returns true, storing nothing.
            Assert.True(sm.PanelistSurveyPanelistSave(new int[0], project, c, 0, "http://c.test/s", Station, null));
        }

        static DataTable CustomRows(int[] panelists, params string[] uniqueIdAndUrl)
        {
            // Builds the input of a custom-sample draw: one row per panelist, taking its unique id
            // and link as the next pair of strings. The same link goes into both SurveyURL and
            // ClientSurveyUrl, so the list must hold two strings per panelist.
            var t = new DataTable();
            t.Columns.Add("PanelistID", typeof(int));
            t.Columns.Add("UniqueID");
            t.Columns.Add("SurveyURL");
            t.Columns.Add("ClientSurveyUrl");
            for (int i = 0; i < panelists.Length; i++)
                t.Rows.Add(panelists[i], uniqueIdAndUrl[2 * i], uniqueIdAndUrl[2 * i + 1], uniqueIdAndUrl[2 * i + 1]);
            return t;
        }

        [Fact]
        public void CustomSamplesKeepTheirOwnIdsWhereTheirLinkHasThePlaceholder()
        {
            int project = NewProject();
            int sample = NewSample(project, custom: true);
            var sm = new ProjectSampleManager();
            string own = Db.Unique("O");
            // The first row brings its own id and a link with the placeholder. The second brings
            // empty strings, so the draw must supply both.
            DataTable input = CustomRows(NewPanelists(2), own, "http://c.test/o?id=<#uniqueid#>", "", "");

            DataTable saved = sm.PanelistSurveyPanelistSaveCustomSample(input, project, sample, 0, "unused", Station, null, false, false, false,
                new[] { "unused", "http://c.test/second" });
            Assert.Equal(2, saved.Rows.Count);
            // The row whose link has the placeholder keeps its own id, which is put into that
            // link.
            Assert.Equal(own, saved.Rows[0]["UniqueID"]);
            Assert.Equal("http://c.test/o?id=" + own, saved.Rows[0]["SurveyUrl"]);
            // The second row takes a generated id and the second link of the array, with /ID=
            // appended as in an ordinary draw.
            Assert.Equal("http://c.test/second/ID=" + saved.Rows[1]["UniqueID"], saved.Rows[1]["SurveyUrl"]);

            // The short overload stores the rows' ids and client links as given, and skips an empty table.
            int other = NewSample(project, custom: true);
            string given = Db.Unique("G");
            // This overload takes only the sample size and the station template.
            saved = sm.PanelistSurveyPanelistSaveCustomSample(CustomRows(NewPanelists(1), given, "http://c.test/g"), project, other, 0, Station);
            DataRow row = Entries(other).Single();
            Assert.Equal(given, row["UniqueId"]);
            Assert.Equal("http://c.test/g", row["SurveyUrl"]);
            Assert.Equal(given, Station0(row));
            Assert.Equal(given, saved.Rows[0]["UniqueID"]);
            // An empty input table gives back a table with no columns.
            Assert.Empty(sm.PanelistSurveyPanelistSaveCustomSample(new DataTable(), project, other, 0, Station).Columns.Cast<DataColumn>());
        }

        [Fact]
        public void ReinviteKeepsTheUniqueIdAndMovesTheEntryToTheNewSample()
        {
            int project = NewProject();
            int first = NewSample(project);
            int second = NewSample(project);
            var sm = new ProjectSampleManager();
            sm.PanelistSurveyPanelistSave(NewPanelists(1), project, first, 0, "http://c.test/s", Station, null);
            DataRow entry = Entries(first).Single();
            var input = new DataTable();
            input.Columns.Add("PanelistID", typeof(int));
            input.Columns.Add("UniqueID");
            input.Columns.Add("SurveyURL");
            // The reinvite input carries the existing entry's panelist and unique id, with an
            // empty survey URL.
            input.Rows.Add(entry["PanelistId"], entry["UniqueId"], "");

            // Reinviting into the second sample moves the entry rather than copying it. The new
            // client link gets ?ID= and the old unique id.
            DataSet result = sm.PanelistSurveyReinvitePanelist(input, project, second, 0, "http://c.test/new", Station, null);

            Assert.Empty(Entries(first));
            DataRow moved = Entries(second).Single();
            Assert.Equal(entry["UniqueId"], moved["UniqueId"]);
            Assert.Equal("http://c.test/new?ID=" + entry["UniqueId"], moved["SurveyUrl"]);
            Assert.Equal(entry["UniqueId"], Station0(moved));
            Assert.Equal(entry["UniqueId"], result.Tables[0].Rows[0]["UniqueID"]);

            // p[0] has another entry in the project (IsExclusive leaves it out), p[3] none in the included sample,
            // and p[4], the third row that qualifies, is past the sample size.
            int[] p = NewPanelists(5);
            int third = NewSample(project), other = NewSample(project), elsewhere = NewProject(), included = NewSample(elsewhere);
            sm.PanelistSurveyPanelistSave(p, project, third, 0, "http://c.test/s", Station, null);
            sm.PanelistSurveyPanelistSave(new[] { p[0] }, project, other, 0, "http://c.test/s", Station, null);
            // The included sample lies in another project and holds p[0], p[1], p[2] and p[4] but
            // not p[3].
            sm.PanelistSurveyPanelistSave(new[] { p[0], p[1], p[2], p[4] }, elsewhere, included, 0, "http://c.test/s", Station, null);
            input.Clear();
            foreach (DataRow r in Entries(third)) input.Rows.Add(r["PanelistId"], r["UniqueId"], "");
            // Size 2, the included sample and both flags narrow the five entries to p[1] and p[2].
            // Only these are moved and returned in the first table.
            result = sm.PanelistSurveyReinvitePanelist(input, project, second, 2, "http://c.test/new", Station, included.ToString(), true, true);
            Assert.Equal(new[] { p[1], p[2] }, result.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["PanelistID"])));
            // Entries not reinvited stay in the third sample.
            Assert.Equal(new[] { p[0], p[3], p[4] }, Entries(third).Select(r => Convert.ToInt32(r["PanelistId"])));
        }

        [Fact]
        public void IncludedSamplesGiveTheirPanelistsNotYetInTheSample()
        {
            int project = NewProject();
            int s1 = NewSample(project), s2 = NewSample(project), target = NewSample(project);
            int[] p = NewPanelists(3);
            var sm = new ProjectSampleManager();
            // p[0] is only in s1, p[1] is in both, and p[2] is in s2 and already in target.
            sm.PanelistSurveyPanelistSave(new[] { p[0], p[1] }, project, s1, 0, "http://c.test/s", Station, null);
            sm.PanelistSurveyPanelistSave(new[] { p[1], p[2] }, project, s2, 0, "http://c.test/s", Station, null);
            sm.PanelistSurveyPanelistSave(new[] { p[2] }, project, target, 0, "http://c.test/s", Station, null);

            // This overload returns the panelists of the listed samples not yet in target, each
            // once: p[2] is left out and p[1] is not repeated.
            Assert.Equal(new[] { p[0], p[1] }, sm.PanelistSurveyPanelistSave(target, project, s1 + "," + s2));
            // Samples with no panelists give null, not an empty array.
            Assert.Null(sm.PanelistSurveyPanelistSave(target, project, "-1"));

            // A draw with IsIncludSample stores only the panelists of the included samples (the new one is in none, p[0]
            // not in s2); the size counts the rows that qualify.
            int drawn = NewSample(project), custom = NewSample(project, custom: true);
            int[] candidates = { NewPanelists(1)[0], p[0], p[2], p[1] };
            // Sample size 2 stops after the two qualifying candidates, p[0] and p[2], so p[1],
            // which comes after them, is not stored.
            Assert.True(sm.PanelistSurveyPanelistSave(candidates, project, drawn, 2, "http://c.test/s", Station, s1 + "," + s2, false, true));
            Assert.Equal(new[] { p[0], p[2] }, Entries(drawn).Select(r => Convert.ToInt32(r["PanelistId"])));
            // Only s2 is included, and the size is 1. p[0] is not in s2, so p[1] is the first that
            // qualifies, and p[2] is cut by the size.
            sm.PanelistSurveyPanelistSaveCustomSample(CustomRows(p, "", "", "", "", "", ""), project, custom, 1, "http://c.test/s", Station, s2.ToString(), false, true);
            Assert.Equal(new[] { p[1] }, Entries(custom).Select(r => Convert.ToInt32(r["PanelistId"])));
        }

        [Fact]
        public void ClientIdsForADrawLeaveOutThoseTheSampleAlreadyCarries()
        {
            int project = NewProject();
            int sample = NewSample(project), other = NewSample(project);
            string[] ids = { Db.Unique("C"), Db.Unique("C"), Db.Unique("C") };
            foreach (string id in ids)
                Db.Insert("INSERT INTO ProjectDynamicLink (ProjectId, DynamicLink, IDsLinkByClient) VALUES (@p0, 'http://c.test/l', @p1)", project, id);
            var sm = new ProjectSampleManager();
            // The draw uses ids[0] as the unique id of the sample's one entry.
            sm.PanelistSurveyPanelistSave(NewPanelists(1), project, sample, 0, "http://c.test/s", Station, null, false, false, true, new[] { ids[0] });

            // For sample, the used ids[0] is left out. For other, which carries none, size 2 keeps
            // the first two.
            Assert.Equal(new[] { ids[1], ids[2] }, sm.IdsAndLinkbyCientGet(project, 5, sample).Rows.Cast<DataRow>().Select(r => r["IDsLinkByClient"].ToString()));
            Assert.Equal(new[] { ids[0], ids[1] }, sm.IdsAndLinkbyCientGet(project, 2, other).Rows.Cast<DataRow>().Select(r => r["IDsLinkByClient"].ToString()));
        }

        [Fact]
        public void SampleRemindersCountStoreAndFilterThePanelistsWithoutOutcome()
        {
            int project = NewProject();
            int sample = NewSample(project);
            int[] p = NewPanelists(3);
            var sm = new ProjectSampleManager();
            sm.PanelistSurveyPanelistSave(p, project, sample, 0, "http://c.test/s", Station, null);
            // p[2] gets status 1, an outcome, so only p[0] and p[1] count for reminders.
            Db.Query("UPDATE PanelistSurvey SET PanelistSurveyStatus = 1 WHERE SampleId = @p0 AND PanelistId = @p1", sample, p[2]);

            // The count is 2 both for the sample and for the project's only sample.
            Assert.Equal(2, Convert.ToInt32(sm.SampleReminderCountGet(sample).Rows[0]["ReminderCount"]));
            Assert.Equal(2, Convert.ToInt32(sm.SampleReminderCountForAllSampleGet(project).Rows.Cast<DataRow>().Single()["ReminderCount"]));
            string query = "SELECT ID FROM Panelist WHERE ID IN (" + p[1] + "," + p[2] + ")";
            // The query's IDs are matched against the sample's panelists without an outcome: of
            // p[1] and p[2], only p[1] remains. Passing sample 0 with the project gives the same
            // list here.
            Assert.Equal(new[] { p[1] }, sm.ReminderPanelistGetForCombinedExpression(query, sample, project));
            Assert.Equal(new[] { p[1] }, sm.ReminderPanelistGetForCombinedExpression(query, 0, project));

            // A null list saves nothing and returns false.
            Assert.False(sm.ReminderPanelistSave(null, project, sample));
            Assert.True(sm.ReminderPanelistSave(new List<int> { p[0], p[1] }, project, sample));
            // Saving a second list for the same sample replaces the first, leaving just p[0].
            Assert.True(sm.ReminderPanelistSave(new List<int> { p[0] }, project, sample));
            DataRow reminded = sm.SampleReminderPanelistGet(sample).Rows.Cast<DataRow>().Single();
            Assert.Equal(p[0], Convert.ToInt32(reminded["PanelistID"]));
            Assert.Single(sm.SampleReminderPanelistGetForAllSamples(project).Rows.Cast<DataRow>());

            // Only the email with SampleReminderID set is a reminder; the invite email without it
            // is not returned.
            int mail = Db.Insert("INSERT INTO Emails (Name, SampleId, ProjectID, SampleReminderID) VALUES ('r', @p0, @p1, 1)", sample, project);
            Db.Insert("INSERT INTO Emails (Name, SampleId, ProjectID) VALUES ('invite', @p0, @p1)", sample, project);
            Assert.Equal(mail, Convert.ToInt32(sm.SampleReminderGet(sample).Rows.Cast<DataRow>().Single()["ID"]));
            Assert.Equal(mail, Convert.ToInt32(sm.SampleReminderGetForAllSamples(project).Rows.Cast<DataRow>().Single()["ID"]));

            int criteria = Db.Insert("INSERT INTO SelectionCriteriaOthers (SampleId) VALUES (@p0)", sample);
            // The criteria id is stored on the email as CriteriaOthersID.
            Assert.True(sm.UpdateCriteriaOthers(mail, criteria));
            Assert.Equal(criteria, Convert.ToInt32(Db.Query("SELECT CriteriaOthersID FROM Emails WHERE ID = @p0", mail).Rows[0][0]));
            // The criteria takes the mail's reminder id of the reminder type.
            Db.Query("UPDATE Emails SET SendOutReminderID = 2 WHERE ID = @p0", mail);
            Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT ReminderID FROM SelectionCriteriaOthers WHERE ID = @p0", criteria)));
            // With the type name SendOutReminder, the criteria takes SendOutReminderID instead, 2
            // rather than 1.
            Assert.True(sm.UpdateCriteriaOthers(mail, criteria, "SendOutReminder"));
            Assert.Equal(2, Convert.ToInt32(Db.Scalar("SELECT ReminderID FROM SelectionCriteriaOthers WHERE ID = @p0", criteria)));
        }

        [Fact]
        public void SendOutRemindersCountStoreAndFilterThePanelistsWhoDidNotOpen()
        {
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName) VALUES (@p0)", Db.Unique("C"));
            // A random send-out id keeps this test's PanelistCampaign rows apart.
            int sendOut = new Random().Next(1000000, int.MaxValue);
            int[] p = NewPanelists(2);
            foreach (int panelist in p)
                Db.Insert("INSERT INTO PanelistCampaign (PanelistId, CampaignId, SendOutPEId, IsEmailOpened) VALUES (@p0, @p1, @p2, @p3)", panelist, campaign, sendOut, panelist == p[1]);
            var sm = new ProjectSampleManager();

            // Only p[0] has not opened, so the count is 1, and the expression filter keeps p[0]
            // from the two ids.
            Assert.Equal(1, Convert.ToInt32(sm.SendOutReminderCountGet(sendOut).Tables[0].Rows[0]["ReminderCount"]));
            Assert.Equal(new[] { p[0] }, sm.SendOutReminderPanelistGetForCombinedExpression("SELECT ID FROM Panelist WHERE ID IN (" + p[0] + "," + p[1] + ")", sendOut, campaign));
            // The saved reminder row is keyed by send-out and campaign.
            Assert.True(sm.SendOutReminderPanelistSave(new List<int> { p[0] }, campaign, sendOut));
            Assert.Equal(p[0], Convert.ToInt32(Db.Query("SELECT PanelistId FROM SendOutReminderPanelist WHERE SendOutId = @p0 AND CampaignId = @p1", sendOut, campaign).Rows[0][0]));

            int mail = Db.Insert("INSERT INTO Emails (Name, SendOutPEId, SendOutReminderID) VALUES ('r', @p0, 1)", sendOut);
            // An email for the send-out with SendOutReminderID set is returned as its reminder.
            Assert.Equal(mail, Convert.ToInt32(sm.SendOutReminderGet(sendOut).Rows.Cast<DataRow>().Single()["ID"]));
        }

        [Fact]
        public void SampleSummaryGroupsConsecutiveSampleNamesByProject()
        {
            string n1 = Db.Unique("P1"), n2 = Db.Unique("P2");
            int p1 = NewProject(n1), p2 = NewProject(n2);
            int s1 = NewSample(p1, "S1"), s2 = NewSample(p1, "S2"), s3 = NewSample(p2, "S3");
            var sm = new ProjectSampleManager();
            sm.PanelistSurveyPanelistSave(NewPanelists(2), p1, s1, 0, "http://c.test/s", Station, null);
            sm.PanelistSurveyPanelistSave(NewPanelists(1), p2, s3, 0, "http://c.test/s", Station, null);

            // Per project, the summary joins its sample names with a comma and a space. It also
            // counts the panelists drawn across all three samples: 2 + 0 + 1 = 3.
            SampleListCount summary = sm.ProjectSampleByIdsGet(s1 + "," + s2 + "," + s3);

            Assert.Equal(new[] { new KeyValuePair<string, string>(n1, "S1, S2"), new KeyValuePair<string, string>(n2, "S3") }, summary.projectsampleList);
            Assert.Equal(3, summary.PanelistCount);
        }

        [Fact]
        public void RoutingFindsLiveSamplesAndStoresTheRoutedEntry()
        {
            int project = NewProject();
            int from = NewSample(project), to = NewSample(project);
            int panelist = NewPanelist();
            var sm = new ProjectSampleManager();
            sm.PanelistSurveyPanelistSave(new[] { panelist }, project, from, 0, "http://c.test/s", Station, null);
            string uid = Entries(from).Single()["UniqueId"].ToString();

            // The first table lists live samples the panelist could be routed to, leaving out the
            // sample of the given unique id. The second holds the panelist id in its first column.
            DataSet live = sm.GetliveProjectsandSamples(uid);
            var samples = live.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["SampleID"])).ToList();
            Assert.Contains(to, samples);
            Assert.DoesNotContain(from, samples);
            Assert.Equal(panelist, Convert.ToInt32(live.Tables[1].Rows[0][0]));

            string routed = Db.Unique("R");
            // The routed entry gets the new unique id, records the original one, and takes the
            // project of the target sample.
            Assert.True(sm.PanelistSurveySaveRouting(panelist, routed, to, "http://c.test/to", "http://ps.test/to", uid));
            DataRow entry = Entries(to).Single();
            Assert.Equal(routed, entry["UniqueId"]);
            Assert.Equal(uid, entry["RoutedFromUniqueID"]);
            Assert.Equal(project, Convert.ToInt32(entry["ProjectId"]));

            // An empty list saves nothing and returns false.
            Assert.False(sm.SavePanelistIdsforRouting(to, new List<SamplingPanelists>()));
            Assert.True(sm.SavePanelistIdsforRouting(to, new List<SamplingPanelists> { new SamplingPanelists { PanelistId = panelist } }));
            Assert.Equal(panelist, Convert.ToInt32(Db.Query("SELECT PanelistId FROM RoutingPanelist WHERE SampleId = @p0", to).Rows[0][0]));

            // The entry with this unique id is marked as opened in PanelistSurvey.
            Assert.True(sm.IsEmailOpenedUpdateSurvey(uid));
            Assert.True(Convert.ToBoolean(Entries(from).Single()["IsEmailOpened"]));
        }

        [Fact]
        public void PreScreenersAttachToOneOrAllSamplesOfTheProject()
        {
            int project = NewProject();
            int s1 = NewSample(project), s2 = NewSample(project);
            var sm = new ProjectSampleManager();

            // Updating one sample returns its id; a sample id that does not exist returns 0.
            Assert.Equal(s1, sm.UpdatePreScreenerInProjectSample(9, project, s1, 3));
            Assert.Equal(0, sm.UpdatePreScreenerInProjectSample(9, project, -1, 3));
            // The multiple form sets the pre-screener on every sample of the project and returns
            // the count, 2.
            Assert.Equal(2, sm.UpdatePreScreenerInMultipalProjectSample(4, project, 3));
            Assert.Equal(new[] { 4, 4 }, Db.Query("SELECT PreScreenerId FROM ProjectSample WHERE ProjectId = @p0", project).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])));
            // A null pre-screener sets the column to NULL.
            Assert.Equal(s2, sm.UpdatePreScreenerInProjectSample(null, project, s2, 3));
            Assert.True(Db.Query("SELECT PreScreenerId FROM ProjectSample WHERE ID = @p0", s2).Rows[0].IsNull(0));
        }

        [Fact]
        public void ReleaseDropsEntriesWithoutOutcomeAndNotificationsAreQueued()
        {
            int project = NewProject();
            int sample = NewSample(project);
            int[] p = NewPanelists(2);
            var sm = new ProjectSampleManager();
            sm.PanelistSurveyPanelistSave(p, project, sample, 0, "http://c.test/s", Station, null);
            Db.Query("UPDATE PanelistSurvey SET PanelistSurveyStatus = 1 WHERE SampleId = @p0 AND PanelistId = @p1", sample, p[1]);

            // Release deletes the sample's entries without a status, so p[1], with status 1, is
            // the one left.
            Assert.True(sm.DeletePanelistSurveyForReleasePanelist(sample));
            Assert.Equal(p[1], Convert.ToInt32(Entries(sample).Single()["PanelistId"]));

            var tokens = new DataTable();
            tokens.Columns.Add("PanelistID", typeof(int));
            tokens.Columns.Add("DeviceToken");
            tokens.Rows.Add(p[0], "token-a");
            // Each token row becomes a PanelistNotifications row for the sample carrying the
            // message.
            sm.InsertNotificationintoDatabase(tokens, "New survey", sample);
            DataRow note = Db.Query("SELECT * FROM PanelistNotifications WHERE SampleId = @p0", sample).Rows[0];
            Assert.Equal("token-a", note["DeviceToken"]);
            Assert.Equal("New survey", note["Message"]);
        }
    }
}
