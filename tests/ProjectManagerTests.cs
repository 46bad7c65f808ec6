/*
 * Integration tests that run ProjectManager against a live database through the Db helper. Each
 * test inserts its own Project, ProjectSample and PanelistSurvey rows, either directly or through
 * the helpers below, then calls manager methods and checks what they return or what they wrote.
 * Names come from Db.Unique, and numeric keys such as users, markets, groups and quotas come from
 * Random. That lets the tests share one database with earlier runs, and most assertions count only
 * rows tied to those values. Nothing is deleted afterwards, so a test can assert exact counts only
 * where its filter reaches its own rows alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class ProjectManagerTests
    {
        /// <summary>
        /// Every project made here gets StepID 0, StatusId 7 and DeDupeProjects '11,12', which
        /// ProjectInformationAndStatusFlags reads back. NULLIF turns the default group 0 into NULL,
        /// so only callers that pass a group put the project in one. The value Db.Insert returns is
        /// used throughout as the new project's ID.
        /// </summary>
        static int NewProject(string name, int market = 0, int group = 0, int required = 0, int createdBy = 0, string access = null)
        {
            return Db.Insert("INSERT INTO Project (ProjectName, StepID, MarketId, ProjectGroupID, RequiredCompletes, CreatedBy, UsersAllowAccess, StatusId, DeDupeProjects) VALUES (@p0, 0, @p1, NULLIF(@p2, 0), @p3, @p4, @p5, 7, '11,12')",
                name, market, group, required, createdBy, access);
        }

        /// <summary>
        /// Quota is always 5, which is why the two monitor rows in the quota test add up to 10. The
        /// default URL is shared, so tests that check a sample's URL pass their own.
        /// </summary>
        static int NewSample(int project, bool external = false, string url = "http://survey.test/s")
        {
            return Db.Insert("INSERT INTO ProjectSample (ProjectId, SampleName, SurveyUrl, IsExternal, Quota) VALUES (@p0, 'S', @p1, @p2, 5)", project, url, external);
        }

        /// <summary>
        /// Returns the generated UniqueId rather than the insert result, because the manager's
        /// entry methods look entries up by UniqueId. With the defaults, status 0 and panelist 0
        /// stand for an untouched entry with no real panelist.
        /// </summary>
        static string NewEntry(int project, int sample, int status = 0, int panelist = 0, bool test = false)
        {
            string uid = Db.Unique("U");
            Db.Insert("INSERT INTO PanelistSurvey (UniqueId, ProjectId, SampleId, PanelistSurveyStatus, PanelistId, IsTestLink) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", uid, project, sample, status, panelist, test);
            return uid;
        }

        /// <summary>
        /// Maps each StatusId to its Total. For example, rows (1,2) and (2,1) become {1:2, 2:1}.
        /// ToDictionary throws on a repeated StatusId, so a result that splits one status over two
        /// rows fails the test instead of passing unnoticed.
        /// </summary>
        static Dictionary<int, int> Counts(DataTable t)
        {
            return t.Rows.Cast<DataRow>().ToDictionary(r => Convert.ToInt32(r["StatusId"]), r => Convert.ToInt32(r["Total"]));
        }

        [Fact]
        public void ProjectsAddSavesTheProjectWithItsSamplesAndReadsThemBack()
        {
            var pm = new ProjectManager();
            // A random creator ID makes the CreatedBy filter further down match only this project,
            // so Single does not see rows from earlier runs.
            int user = new Random().Next(100000, 900000);
            string name = Db.Unique("Prj");
            // The project has no ID, so ProjectsAdd inserts it together with both samples and
            // returns the new ID.
            int id = pm.ProjectsAdd(new Project { ProjectName = name, StepID = 3, UsersAllowAccess = "5,6", CreatedBy = user, ProjectSample = new List<ProjectSample> { new ProjectSample { SampleName = "A", SurveyUrl = "http://s.test/a", IsExternal = true, Points = 10 }, new ProjectSample { SampleName = "B", IsCustomSample = true } } });
            Assert.True(id > 0);
            Assert.True(pm.AppendGetSetAfterProcName);

            Project read = new ProjectManager().ProjectGetByID(id);
            Assert.Equal(3, read.StepID);
            Assert.Equal(name, read.ProjectName);
            Assert.Equal("5,6", read.UsersAllowAccess);
            // Both samples were stored under the project ID that ProjectsAdd returned, and
            // ProjectGetByID loads them back in the order they were added.
            Assert.Equal(new[] { id, id }, read.ProjectSample.Select(s => s.ProjectId));
            Assert.Equal(new object[] { "A", "http://s.test/a", true, 10, "B", true }, new object[] { read.ProjectSample[0].SampleName, read.ProjectSample[0].SurveyUrl,
                read.ProjectSample[0].IsExternal, read.ProjectSample[0].Points, read.ProjectSample[1].SampleName, read.ProjectSample[1].IsCustomSample });

            read.StepID = 4;
            read.ProjectName = name + "b";
            // The project read back now carries its ID, so saving it again returns that same ID.
            // The Single calls below show that this updated the row instead of adding a second
            // one.
            Assert.Equal(id, pm.ProjectsAdd(read));
            List<Project> mine = new ProjectManager().ProjectGetAll(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("CreatedBy", user) });
            Assert.Equal(4, mine.Single().StepID);
            Assert.Equal(name + "b", mine.Single().ProjectName);
            // ProjectGetAll leaves ProjectSample null, unlike ProjectGetByID, so code that needs
            // the samples must load the project by ID.
            Assert.Null(mine.Single().ProjectSample);
            Assert.Equal(name + "b", new ProjectManager().ProjectGetAll().Single(p => p.ID == id).ProjectName);

            // A save the database refuses comes back as 0.
            Assert.Equal(0, pm.ProjectsAdd(new Project { UsersAllowAccess = new string('x', 2000) }));
            // An ID with no row gives null, not an empty Project.
            Assert.Null(new ProjectManager().ProjectGetByID(-1));
        }

        [Fact]
        public void FilterProjectsPickListsAndDashboardSearchFindTheProject()
        {
            string name = Db.Unique("Prj");
            var pm = new ProjectManager();
            int id = pm.ProjectsAdd(new Project { ProjectName = name });
            var found = new KeyValuePair<int, string>(id, name);

            // The filter keys carry the @ prefix. With @StepID set to null, the unique name alone
            // selects exactly this one project.
            Assert.Equal(new[] { found }, pm.FilterProjects(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@ProjectName", name), new KeyValuePair<string, object>("@StepID", null) }).Select(p => new KeyValuePair<int, string>(p.ID, p.ProjectName)));
            // ProjectIDNameBind gives both the ID and the name as strings, so the expected pair
            // converts the ID with ToString.
            Assert.Contains(new KeyValuePair<string, string>(id.ToString(), name), pm.ProjectIDNameBind());
            // The int overload with 0 returns a list that includes the new project. The string
            // overload below filters by name down to exactly this project.
            Assert.Contains(found, pm.ProjectIDNameOnDashboardGet(0).Select(p => new KeyValuePair<int, string>(p.ID, p.ProjectName)));
            Assert.Equal(new[] { found }, pm.ProjectIDNameOnDashboardGet(name).Select(p => new KeyValuePair<int, string>(p.ID, p.ProjectName)));

            string topic = Db.Unique("Topic");
            // The topic is inserted straight into the table, and SurveyTopicBind is expected to
            // list it as an (ID string, name) pair.
            int topicId = Db.Insert("INSERT INTO SurveyTopic (SurveyTopicName) VALUES (@p0)", topic);
            Assert.Contains(new KeyValuePair<string, string>(topicId.ToString(), topic), pm.SurveyTopicBind());
        }

        [Fact]
        public void FilterProjectNameBasedOnRoleKeepsAllowedAndOwnProjects()
        {
            // These projects exist only in memory, so this test needs no database. Grants are
            // comma lists, and d's list has a space before "1".
            var a = new Project { ID = 1, UsersAllowAccess = "11,21", CreatedBy = 1 };
            var b = new Project { ID = 2, UsersAllowAccess = "3", CreatedBy = 9 };
            var c = new Project { ID = 3, UsersAllowAccess = "4,1", CreatedBy = 1 };
            var d = new Project { ID = 4, UsersAllowAccess = "21, 1", CreatedBy = 9 };
            var list = new List<Project> { a, b, c, d };
            var pm = new ProjectManager();

            // For the SuperAdministrator role the method returns the very list it was given,
            // unfiltered; Assert.Same checks that it is the same instance.
            Assert.Same(list, pm.FilterProjectNameBasedOnRole(list, "1", (int)PMSLIB.Enumerations.RoleType.SuperAdministrator, "Admin"));
            // User 1 is not among "11,21" (a is kept as its creator), and c, granted and created, comes once.
            Assert.Equal(new[] { 4, 3, 1 }, pm.FilterProjectNameBasedOnRole(list, "1", 5, "PM").Select(p => p.ID));
            // A user that matches no grant and no creator gets an empty result.
            Assert.Empty(pm.FilterProjectNameBasedOnRole(list, "x", 5, "PM"));
            // A project whose UsersAllowAccess is null makes a non-admin filter throw
            // NullReferenceException, so callers must not pass such projects.
            Assert.Throws<NullReferenceException>(() => pm.FilterProjectNameBasedOnRole(new List<Project> { new Project() }, "1", 5, "PM"));
        }

        [Fact]
        public void ProjectInformationAndStatusFlags()
        {
            string name = Db.Unique("Prj");
            int id = NewProject(name);
            var pm = new ProjectManager();

            // ProjectGetInformation takes the ID as a string, and its first row carries the
            // project's name.
            Assert.Equal(name, pm.ProjectGetInformation(id.ToString()).Rows[0]["ProjectName"]);
            // 7 and '11,12' below are the fixed values that NewProject writes.
            Assert.Equal(7, pm.ProjectStatusGet(id));
            Assert.Contains(pm.GetProjectStatus().Rows.Cast<DataRow>(), r => Convert.ToInt32(r["ProjectId"]) == id);
            Assert.Equal("11,12", pm.GetDeDupeProject(id));

            // The result goes from 0 to 1 once a single ProjectRedirectLink row exists for the
            // project.
            Assert.Equal(0, pm.Projectredirectscheck(id));
            Db.Insert("INSERT INTO ProjectRedirectLink (ProjectId, StatusId, RedirectUrl) VALUES (@p0, 1, 'http://end.test/c')", id);
            Assert.Equal(1, pm.Projectredirectscheck(id));

            // The project counts as having a drawn sample as soon as one PanelistSurvey entry
            // exists for it; the sample row alone is not enough.
            Assert.False(pm.CheckIfSampleDrawnForProject(id));
            NewEntry(id, NewSample(id));
            Assert.True(pm.CheckIfSampleDrawnForProject(id));

            // The method returns the schedule rows themselves, so the row count is the check.
            Assert.Equal(0, pm.IsProjectInEmailSchedule(id).Rows.Count);
            Db.Insert("INSERT INTO EmailSchedule (ProjectID) VALUES (@p0)", id);
            Assert.Equal(1, pm.IsProjectInEmailSchedule(id).Rows.Count);
        }

        [Fact]
        public void StatusCountsAndExportsCountTheProjectsEntries()
        {
            int id = NewProject(Db.Unique("Prj"));
            // s1 is internal and s2 external. The ExternalSample row below links s2 to a vendor.
            int s1 = NewSample(id), s2 = NewSample(id, true);
            // This panelist is the only one with a city and a profiling answer. Their entry on s1
            // is the third one inserted, which the Excel checks below reach as row index 2.
            int panelist = Db.Insert("INSERT INTO Panelist (Email, City) VALUES (@p0, 'Lyon')", Db.Unique("p") + "@x.org");
            string colour = Db.Unique("Colour"), size = Db.Unique("Size");
            int q = Db.Insert("INSERT INTO Question (QuestionName, QuestionCategoryId) VALUES (@p0, 3)", colour);
            int q2 = Db.Insert("INSERT INTO Question (QuestionName, QuestionCategoryId) VALUES (@p0, 1)", size);
            int field = Db.Insert("INSERT INTO InternalFields (FieldName, ColumnName) VALUES ('Town', 'City')");
            Db.Insert("INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer, IsActive) VALUES (@p0, @p1, 'Blue', 1)", panelist, q);
            // Five entries: on s1 two of status 1, one of status 2 for the panelist, and one
            // test-link entry of status 1; on s2 one of status 3. Because the project total below
            // is {1:2, 2:1, 3:1}, the test-link entry is not counted there.
            NewEntry(id, s1, 1); NewEntry(id, s1, 1); NewEntry(id, s1, 2, panelist); NewEntry(id, s2, 3); NewEntry(id, s1, 1, 0, true);
            Db.Insert("INSERT INTO ExternalSample (ProjectSampleId, ProjectId, ExternalVendorId) VALUES (@p0, @p1, 0)", s2, id);
            var pm = new ProjectManager();
            var prj = new Project { ID = id };

            // 1 appears twice, and 2 and 3 once each; the test-link complete is missing from this
            // total.
            Assert.Equal(new Dictionary<int, int> { { 1, 2 }, { 2, 1 }, { 3, 1 } }, Counts(pm.ProjectStatusCountByProjectID(prj)));
            // Table 0 holds the internal sample's counts and table 1 the external sample's, so
            // status 3 from s2 shows up only in the second table.
            DataSet split = pm.ProjectStatusCount_External_Internal_ByProjectID(prj);
            Assert.Equal(new Dictionary<int, int> { { 1, 2 }, { 2, 1 } }, Counts(split.Tables[0]));
            Assert.Equal(new Dictionary<int, int> { { 3, 1 } }, Counts(split.Tables[1]));
            Assert.Equal(new Dictionary<int, int> { { 1, 2 }, { 2, 1 } }, Counts(pm.ProjectStatusCountBySampleID(s1)));
            // Only the test-link entry is counted here: one entry of status 1.
            Assert.Equal(new Dictionary<int, int> { { 1, 1 } }, Counts(pm.PanelistSurveyTestingCount(prj)));
            // A null project gives an empty table rather than an exception.
            Assert.Empty(pm.ProjectStatusCountByProjectID(null).Rows.Cast<DataRow>());

            // The random StatusId keeps the LiveCount check to this one inserted project. Passing
            // it with the next value gives a count of 1.
            int live = new Random().Next(1000000, 9000000);
            Db.Insert("INSERT INTO Project (ProjectName, StatusId) VALUES ('x', @p0)", live);
            Assert.Equal(1, Convert.ToInt32(pm.ProjectStatusCountOnProjectList(live.ToString(), (live + 1).ToString()).Rows[0]["LiveCount"]));

            // Unlike the status counts, this export returns all five entries, including the test
            // link and the external sample's entry.
            Assert.Equal(5, pm.PanelistToExcelGet(prj).Rows.Count);
            // A column per listed question with the panelist's answer; CategoryID keeps that category's questions,
            // and for internal fields (4) gives the Panelist column the field names.
            DataTable excel = pm.PanelistToExcelGet(id, s1, q + "," + q2);
            // s1 has four entries, test link included. Only index 2, the profiled panelist's
            // entry, has the answer Blue; the others hold empty strings.
            Assert.Equal(4, excel.Rows.Count);
            Assert.Equal(new[] { "", "", "Blue", "" }, excel.Rows.Cast<DataRow>().Select(r => r[colour].ToString()));
            Assert.True(excel.Columns.Contains(size));
            // q is in category 3 and q2 in category 1, so asking for category 3 drops the Size
            // column and keeps Colour.
            excel = pm.PanelistToExcelGet(id, s1, q + "," + q2, 3);
            Assert.Equal("Blue", excel.Rows[2][colour]);
            Assert.False(excel.Columns.Contains(size));
            // The field ID is passed in the question list. Its Town column takes the value from
            // Panelist.City for the same row at index 2.
            Assert.Equal("Lyon", pm.PanelistToExcelGet(id, s1, field.ToString(), 4).Rows[2]["Town"]);
            // The sample-only overload returns the same four s1 entries.
            Assert.Equal(4, pm.PanelistToExcelGet(s1).Rows.Count);
            Assert.Equal(1, pm.PanelistToExcelGetInExternalSample(s2).Rows.Count);

            DataTable overview = pm.ProjectSampleOverviewGetByProjectID(id);
            // s1 counts 2 completes and s2 counts 0. The test-link entry of status 1 is left out
            // of Completes as well.
            Assert.Equal(new[] { 2, 0 }, overview.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["Completes"])));
        }

        [Fact]
        public void VendorKeyMethodsReadTheVendorsSamplesAndRejectAMalformedKey()
        {
            // The vendor key is a GUID string, and every method below takes it as a string.
            string key = Guid.NewGuid().ToString();
            int vendor = Db.Insert("INSERT INTO Vendor (VendorKey) VALUES (@p0)", key);
            int p1 = NewProject(Db.Unique("Prj")), p2 = NewProject(Db.Unique("Prj"));
            int s1 = NewSample(p1, true), s2 = NewSample(p2, true);
            // The vendor's sample row for p1 has StatusId 1 and its row for p2 has StatusId 2. The
            // status-filtered methods below select on these values.
            Db.Insert("INSERT INTO ExternalSample (ExternalVendorId, ProjectId, ProjectSampleId, StatusId) VALUES (@p0, @p1, @p2, 1)", vendor, p1, s1);
            Db.Insert("INSERT INTO ExternalSample (ExternalVendorId, ProjectId, ProjectSampleId, StatusId) VALUES (@p0, @p1, @p2, 2)", vendor, p2, s2);
            NewEntry(p1, s1, 1); NewEntry(p1, s1, 2);
            var pm = new ProjectManager();

            // Both of the vendor's ExternalSample rows come back.
            Assert.Equal(2, pm.ProjectSampleOverviewGetByVendorID(key).Rows.Count);
            // p1 has one entry of status 1 and one of status 2, and only the first counts as a
            // complete.
            Assert.Equal(1, Convert.ToInt32(pm.ProjectSampleOverviewGetByVendorProjectID(key, p1).Rows.Cast<DataRow>().Single()["Completes"]));
            // p1's vendor sample has status 1, so asking for status 2 on p1 gives nothing; asking
            // for status 2 alone gives p2.
            Assert.Empty(pm.ProjectSampleOverviewGetByVendorProjectStatusID(key, p1, 2).Rows.Cast<DataRow>());
            Assert.Equal(p2, Convert.ToInt32(pm.ProjectSampleOverviewGetByVendorStatusID(key, 2).Rows.Cast<DataRow>().Single()["ProjectId"]));
            // Only one of p1's two entries is returned for these arguments.
            Assert.Single(pm.ExportByVendorID(key, p1, 2).Rows.Cast<DataRow>());

            // A key that is not a GUID gives an empty table with no columns instead of an
            // exception, so callers must check Columns before reading fields.
            DataTable bad = pm.ProjectSampleOverviewGetByVendorID("not-a-guid");
            Assert.Equal(0, bad.Columns.Count);
        }

        [Fact]
        public void QuotaMonitorRowsAreSavedReadAndDeleted()
        {
            int project = NewProject(Db.Unique("Prj"));
            int sample = NewSample(project);
            int quota = new Random().Next(1000000, 9000000);
            // The column names match those SaveProjectQuotaMonitorDetails reads. Every column is
            // typed object, so the values go in exactly as written in the rows below.
            var grid = new DataTable();
            foreach (string c in new[] { "ID", "SampleId", "AnswerChoiceId", "QuestionID", "Criteria", "Options", "AchievedCount", "TotalPanelist", "OperatorText", "Quota", "QlevelCount", "QuestionCategoryId", "CategoryName", "TotalAchievedcount", "ProjectId", "QuotaId", "QuotaType" })
                grid.Columns.Add(c, typeof(object));
            // ID is DBNull, so both rows are new. They differ in answer, AchievedCount (5 and 6)
            // and QuotaType (false and true), and these differences drive the reads below.
            grid.Rows.Add(DBNull.Value, sample, "4", "12", "Q12 = A$Yes", "Yes", 5, 40, "=", 5, 0, 1, "Profile", 5, project, quota, false);
            grid.Rows.Add(DBNull.Value, sample, "5", "12", "Q12 = A$No", "No", 6, 40, "=", 5, 0, 1, "Profile", 6, project, quota, true);
            var pm = new ProjectManager();

            // A null grid is refused with false.
            Assert.False(pm.SaveProjectQuotaMonitorDetails(null, project, sample, quota));
            Assert.True(pm.SaveProjectQuotaMonitorDetails(grid, project, sample, quota));
            // Saving the same grid twice still leaves two rows, as SampleQuota shows next, so a
            // save replaces the quota's rows rather than adding to them.
            Assert.True(pm.SaveProjectQuotaMonitorDetails(grid, project, sample, quota));

            DataTable rows = pm.SampleQuota(project);
            Assert.Equal(new[] { 40, 40 }, rows.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["TotalPanelist"])));
            // Quota is added up per sample: 5 + 5 = 10. AchievedCount gives 5 + 6 = 11.
            Assert.Equal(10, Convert.ToInt32(pm.GetSamplesQuotaByProjectID(project).Rows[0]["Quota"]));
            Assert.Equal(11, Convert.ToInt32(pm.GetProjectQuotaByProjectID(project).Compute("SUM(AchievedCount)", "")));
            // The plain criteria come from the QuotaType false row and the nested criteria from
            // the QuotaType true row.
            Assert.Equal("Q12 = A$Yes", pm.GetSampleCriteriaByProjectIDSampleID(project, sample).Rows.Cast<DataRow>().Single()["Criteria"]);
            Assert.Equal("Q12 = A$No", pm.GetSampleNestedCriteriaByProjectIDSampleID(project, sample).Tables[0].Rows.Cast<DataRow>().Single()["Criteria"]);
            // The status is 1 while monitor rows exist for the quota and 0 after they are deleted.
            Assert.Equal(1, pm.GetProjectQuotaMonitorStatus(quota));
            // Passing true selects the QuotaType true row, whose option is No.
            Assert.Equal("No", pm.GetProjectQuotaMonitorDetailsProjectIDQuotaID(project, quota, true).Rows.Cast<DataRow>().Single()["Options"]);
            Assert.Equal(2, pm.GetProjectQuotaMonitorCriteriaByProjectIDQuotaID(project, quota).Rows.Count);

            // This removes both rows of the quota, which the two checks below confirm.
            pm.DeleteProjectQuotaMonitorByProjectIDQuotaID(project, quota);
            Assert.Equal(0, pm.SampleQuota(project).Rows.Count);
            Assert.Equal(0, pm.GetProjectQuotaMonitorStatus(quota));

            Db.Insert("INSERT INTO SelectionCriteria (SampleId, ProjectID, CombinedFinalExpression) VALUES (@p0, @p1, 'Q1 = A$1')", sample, project);
            // The other criteria are keyed by type and ReminderID. The lookups below find the row
            // with reminder 9 and nothing with 8.
            Db.Insert("INSERT INTO SelectionCriteriaOthers (SampleId, ProjectId, CriteriaType, CombinedFinalExpression, ReminderID) VALUES (@p0, @p1, 2, 'Q2 = A$2', 9)", sample, project);
            Assert.Equal("Q1 = A$1", pm.FilterCriteriaOfSample(sample).Rows[0]["CombinedFinalExpression"]);
            Assert.Equal("Q2 = A$2", pm.GetFilterCriteriaByType(sample, project, 2, 9).Rows[0]["CombinedFinalExpression"]);
            Assert.Equal(0, pm.GetFilterCriteriaByType(sample, project, 2, 8).Rows.Count);
        }

        [Fact]
        public void DeDupeProjectsGetSplitsThePastedText()
        {
            // "101, 102,,103" split on commas gives 101, 102 and 103. The space is trimmed, and
            // the empty piece between the two commas is dropped. Each part becomes a row in a
            // column named Data.
            DataTable parts = new ProjectManager().DeDupeProjectsGet("101, 102,,103", ",");
            Assert.Equal(new[] { "101", "102", "103" }, parts.Rows.Cast<DataRow>().Select(r => (string)r["Data"]));
        }

        [Fact]
        public void RedirectLinksAreReusedClonedAndTheClientUrlIsSet()
        {
            // A random group keeps the group lookup to this source project. The target is created
            // without a group.
            int group = new Random().Next(1000000, 9000000);
            int source = NewProject(Db.Unique("Prj"), 1, group), target = NewProject(Db.Unique("Prj"));
            NewSample(source, false, "http://survey.test/a");
            // The source project gets two redirect links, a complete link with status 1 and a
            // terminate link with status 2. The clone checks expect them in that order.
            Db.Insert("INSERT INTO ProjectRedirectLink (ProjectId, StatusId, RedirectUrl) VALUES (@p0, 1, 'http://end.test/c'), (@p0, 2, 'http://end.test/t')", source);
            var pm = new ProjectManager();

            Assert.Contains(pm.RedirectLink().Rows.Cast<DataRow>(), r => Convert.ToInt32(r["ProjectId"]) == source);
            Assert.Equal(2, pm.RedirectLink(source).Rows.Count);
            Assert.Equal(2, pm.RedirectLink(source, group).Rows.Count);
            Assert.Equal(2, pm.CloneLink(source).Rows.Count);
            // Cloning into the target returns the copied URLs. GetEndpagelinks then finds both on
            // the target, so the clone writes rows and does not just read them.
            Assert.Equal(new[] { "http://end.test/c", "http://end.test/t" }, pm.CloneLink(source, target).Rows.Cast<DataRow>().Select(r => (string)r["RedirectUrl"]));
            Assert.Equal(2, pm.GetEndpagelinks(target).Rows.Count);
            // ReuseSRFDetail returns the project's own row, with its ID in the ID column.
            Assert.Equal(source, Convert.ToInt32(pm.ReuseSRFDetail(source).Rows[0]["ID"]));

            // Setting the client URL leaves the sample's SurveyUrl unchanged; the link row then
            // shows both values.
            Assert.True(pm.UpdateClientSurveyURL(source, "http://client.test/x"));
            DataRow link = pm.GetProjectLinkbyID(source.ToString()).Rows[0];
            Assert.Equal("http://survey.test/a", link["SurveyUrl"]);
            Assert.Equal("http://client.test/x", link["ClientSurveyURL"]);
        }

        [Fact]
        public void RoutingFindsThePanelistsSurveys()
        {
            int project = NewProject(Db.Unique("Prj"));
            int internalSample = NewSample(project, false, "http://survey.test/in"), externalSample = NewSample(project, true);
            // A random panelist ID keeps the lookups on this panelist's own entries.
            int panelist = new Random().Next(1000000, 9000000);
            // uid is a pending entry on the internal sample, and done is the same panelist's
            // complete on the external sample. The entry below belongs to a different panelist.
            string uid = NewEntry(project, internalSample, 0, panelist), done = NewEntry(project, externalSample, 1, panelist);
            NewEntry(project, internalSample, 1);
            var pm = new ProjectManager();

            Assert.Equal("http://survey.test/in", pm.GetEligibleSurvey(uid));
            // Starting from done, only the panelist's other entry, uid, comes back. Neither done
            // itself nor the other panelist's entry is included.
            Assert.Equal(new[] { uid }, pm.GetEligibleSurveys(done).Rows.Cast<DataRow>().Select(r => (string)r["UniqueId"]));
            // The type follows the IsExternal flag of the entry's sample.
            Assert.Equal("Internal", pm.GetPanelistType(uid, project));
            Assert.Equal("External", pm.GetPanelistType(done, project));
            Assert.Equal("http://survey.test/in", pm.GETSurveyUrl(internalSample).Rows[0]["SurveyUrl"]);
            Assert.Equal("http://survey.test/in", pm.GETSurveyUrlByUniqueid(uid).Rows[0]["SurveyUrl"]);
            // uid's sample has one complete, the other panelist's entry.
            Assert.Equal(1, Convert.ToInt32(pm.GetCompletesUrl(uid).Rows[0]["Completes"]));
            Assert.Equal(internalSample, pm.GetSampleIDByUniqueID(uid));
            // An unknown UniqueId gives 0 rather than an exception.
            Assert.Equal(0, pm.GetSampleIDByUniqueID("missing"));
        }

        [Fact]
        public void PanelistSurveySaveRecordsTheEntry()
        {
            string uid = Db.Unique("U");
            int project = NewProject(Db.Unique("Prj"));
            int sample = NewSample(project);
            var pm = new ProjectManager();
            // The values are read by position. The row check below shows index 1 as PanelistId, 3
            // as ProjectId, 4 as SampleId, 7 as the browser and 9 as IsMobilebrowser, which turns
            // "True" into true.
            Assert.Equal("Success", pm.PanelistSurveySave(new List<string> { uid, "5", "http://survey.test/x", project.ToString(), sample.ToString(), "1", "http://client.test", "Firefox 1", "extra", "True" }));
            Assert.True(pm.UpdatePanelistSurveyIPAddress(uid, "10.0.0.1"));
            Assert.True(pm.PanelistSurveyPreviouspageurlsave(uid, "http://prev.test", true));
            DataRow row = Db.Query("SELECT * FROM PanelistSurvey WHERE UniqueId = @p0", uid).Rows[0];
            Assert.Equal(new object[] { 5, project, sample, "Firefox 1", true, "10.0.0.1", "http://prev.test", true },
                new[] { row["PanelistId"], row["ProjectId"], row["SampleId"], row["BrowserNameVersion"], row["IsMobilebrowser"], row["IPAddress"], row["Previouspage"], row["Ishttps"] });

            // A list that is too short gives an empty string instead of "Success" and does not
            // throw.
            Assert.Equal("", pm.PanelistSurveySave(new List<string> { Db.Unique("U"), "5" }));
        }

        [Fact]
        public void ProjectStatusupdateMailsTheTeamWhenTheLastCompleteArrives()
        {
            // Mail is read from the "new" folder under PMS_MAILDIR, or under /tmp/pms-mail when
            // that variable is not set.
            string maildir = Path.Combine(Environment.GetEnvironmentVariable("PMS_MAILDIR") ?? "/tmp/pms-mail", "new");
            // The mail step writes HTML files into this folder, so it must exist first.
            Directory.CreateDirectory("/tmp/pms-files/htmlfile");
            // Sets the mail settings in the "Key:value;" form to a local server on port 2525.
            System.PMSLIBCommon.InterlAppMailSetting = "Host:127.0.0.1;Port:2525;Username:u;Password:p;EnableSsl:false";
            // The template is added only when missing, because the database is shared with earlier
            // runs.
            if (Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM EmailTemplate WHERE TemplateName = 'Project Completed Successfully'")) == 0)
                Db.Insert("INSERT INTO EmailTemplate (TemplateName, Subject, Sender, Content, TextContent) VALUES ('Project Completed Successfully', 'Project completed', 'pms@sender.test', '<p>Hello #ToName#, #ProjectName# (#ProjectID#) is complete.</p>', 'complete')");
            string mail = Db.Unique("sm") + "@team.test";
            int user = Db.Insert("INSERT INTO User (Email) VALUES (@p0)", mail);
            string name = Db.Unique("Prj");
            // The project needs 2 completes, and its access list holds only the new user's ID, so
            // that user's address is the one that should receive the mail.
            int project = NewProject(name, 0, 0, 2, 0, user.ToString());
            int sample = NewSample(project);
            string first = NewEntry(project, sample), second = NewEntry(project, sample), third = NewEntry(project, sample);
            var pm = new ProjectManager();
            // Counts only mail to this user for this project. #ToName# is expected to read "Team
            // member", and #ProjectName# and #ProjectID# are expected to be filled in.
            Func<int> mailsToTeam = () => Directory.GetFiles(maildir).Select(File.ReadAllText).Count(m => m.Contains("To: " + mail) && m.Contains("Hello Team member, " + name + " (" + project + ") is complete."));

            List<string> entry = pm.ProjectStatusupdate(new PanelistSurvey { UniqueId = first, PanelistSurveyStatus = 1, ProjectId = project });
            // The result holds seven values: the UniqueId, "0", the project, the sample, "1", an
            // empty string and the project name.
            Assert.Equal(new[] { first, "0", project.ToString(), sample.ToString(), "1", "", name }, entry);
            // One complete out of the 2 required, so no mail yet.
            Assert.Equal(0, mailsToTeam());

            Assert.Equal(name, pm.ProjectStatusupdate(new PanelistSurvey { UniqueId = second, PanelistSurveyStatus = 1, ProjectId = project })[6]);
            // The second complete reaches the required count, and exactly one mail is sent.
            Assert.Equal(1, mailsToTeam());
            // No HTML file written into the folder still holds the #ProjectID# placeholder.
            Assert.DoesNotContain(Directory.GetFiles("/tmp/pms-files/htmlfile"), f => File.ReadAllText(f).Contains("(#ProjectID#) is complete"));

            // Past the required completes no further mail goes out.
            pm.ProjectStatusupdate(new PanelistSurvey { UniqueId = third, PanelistSurveyStatus = 1, ProjectId = project });
            Assert.Equal(1, mailsToTeam());
            // An unknown UniqueId gives an empty list.
            Assert.Empty(pm.ProjectStatusupdate(new PanelistSurvey { UniqueId = "missing", PanelistSurveyStatus = 1, ProjectId = project }));
        }

        [Fact]
        public void ProjectStatusupdateWithNoTeamAddressesSendsNoMail()
        {
            int project = NewProject(Db.Unique("Prj"), 0, 0, 1);
            string uid = NewEntry(project, NewSample(project));
            var pm = new ProjectManager();
            // With no access list there are no addresses, yet the update below still returns all
            // seven values.
            Assert.Equal("", pm.SMMailIDsGet(project));
            Assert.Equal(7, pm.ProjectStatusupdate(new PanelistSurvey { UniqueId = uid, PanelistSurveyStatus = 1, ProjectId = project }).Count);
        }

        [Fact]
        public void BulkStatusUpdateCaptureAndValidation()
        {
            string name = Db.Unique("Prj");
            int project = NewProject(name);
            int sample = NewSample(project);
            string a = NewEntry(project, sample), b = NewEntry(project, sample);
            var pm = new ProjectManager();

            List<string> check = pm.ProjectStatusupdateValidation(new PanelistSurvey { UniqueId = a, PanelistSurveyStatus = 2, ProjectId = project });
            // Differs from the ProjectStatusupdate result only at index 4 ("0") and index 5 ("1").
            Assert.Equal(new[] { a, "0", project.ToString(), sample.ToString(), "0", "1", name }, check);
            // The overload with separate arguments returns the same list as the PanelistSurvey
            // form.
            Assert.Equal(check, pm.ProjectStatusupdateValidation(a, project, 2));

            // The table's columns are UniqueID and StatusID, the second typed int.
            var table = new DataTable();
            table.Columns.Add("UniqueID");
            table.Columns.Add("StatusID", typeof(int));
            table.Rows.Add(a, 2);
            table.Rows.Add(b, 3);
            // One row comes back for each input row, and each entry's status is written; b ends up
            // with 3.
            DataTable updated = pm.PanelistSurveyStatusupdate(table);
            Assert.Equal(2, updated.Rows.Count);
            Assert.Equal(3, Convert.ToInt32(Db.Scalar("SELECT PanelistSurveyStatus FROM PanelistSurvey WHERE UniqueId = @p0", b)));
        }

        [Fact]
        public void SurveyStatusFinishingPageValidationAndExternalReturnUrl()
        {
            int market = new Random().Next(1000000, 9000000);
            int project = NewProject(Db.Unique("Prj"), market);
            int sample = NewSample(project, true);
            // The sample's vendor has separate complete and terminate links. Status 2 picks the
            // terminate link.
            Db.Insert("INSERT INTO ExternalSample (ProjectSampleId, ProjectId, ExternalVendorCompletesLink, ExternalVendorTerminatesLink) VALUES (@p0, @p1, 'http://vendor.test/c', 'http://vendor.test/t')", sample, project);
            Db.Insert("INSERT INTO FinishingPageTemplate (MarketID, TemplateType, TemplateContent) VALUES (@p0, 2, '<p>Thanks</p>')", market);
            // uid is a test-link entry and other a normal one; the testing checks below tell them
            // apart.
            string uid = NewEntry(project, sample, 0, 0, true), other = NewEntry(project, sample);
            var pm = new ProjectManager();

            Assert.Equal("http://vendor.test/t", pm.GetUrlForExternalsample(2, uid));
            // The template is picked by the project's market and the given template type, 2 here.
            Assert.Equal("<p>Thanks</p>", pm.GetFinishingPageTemplate(uid, 2));
            Assert.Equal(project, Convert.ToInt32(pm.GetSurveySatus(uid).Rows[0]["ProjectId"]));
            Assert.Equal(1, pm.GetSurveySatusIsMobile(uid, "Acme", "A1", "UA").Rows.Count);
            // After this call with true, the stored device model is A2.
            Assert.Equal(1, pm.GetSurveySatusIsMobile(uid, "Acme", "A2", "UA", true).Rows.Count);
            Assert.Equal("A2", Db.Scalar("SELECT MobiledeviceModel FROM PanelistSurvey WHERE UniqueId = @p0", uid));
            // Both overloads give 1 for the test-link entry, and the normal entry gives 0.
            Assert.Equal(1, pm.PanelistsurveytestingGet(uid, project));
            Assert.Equal(1, pm.PanelistsurveytestingGet(uid));
            Assert.Equal(0, pm.PanelistsurveytestingGet(other));

            pm.UpdatePanelistSurveyIPAddress(uid, "10.1.1.1");
            pm.UpdatePanelistSurveyIPAddress(other, "10.1.1.1");
            // Both entries share an IP, so uid sees one other entry with the same IP.
            Assert.Equal(1, Convert.ToInt32(pm.UserValidtionstatus(uid).Rows[0]["SameIPCount"]));
            // Terminating sets the entry's status to 2.
            Assert.True(pm.UserValidationterminate(uid));
            Assert.Equal(2, Convert.ToInt32(Db.Scalar("SELECT PanelistSurveyStatus FROM PanelistSurvey WHERE UniqueId = @p0", uid)));
        }

        [Fact]
        public void ProjectGroupsAndRateCard()
        {
            var pm = new ProjectManager();
            // Read before the project below takes this group number. Once it has, a new call
            // returns a larger number.
            int group = pm.ProjectGroupIDGet();
            int market = new Random().Next(1000000, 9000000);
            int id = NewProject(Db.Unique("Prj"), market, group);
            Assert.True(pm.ProjectGroupIDGet() > group);
            Assert.Equal(id, Convert.ToInt32(pm.ProjectGroupIDGetALL(group.ToString()).Rows.Cast<DataRow>().Single()["ID"]));
            Assert.Contains(pm.ProjectGroupIDGetALL().Rows.Cast<DataRow>(), r => Convert.ToInt32(r["ID"]) == id);
            // True only for the market actually used in the group.
            Assert.True(pm.CheckSameMarketInGroup(market, group));
            Assert.False(pm.CheckSameMarketInGroup(market + 1, group));

            int speciality = new Random().Next(1000000, 9000000);
            Db.Insert("INSERT INTO RateCard (IR, LOI, Speciality, Rate) VALUES (30, 15, @p0, 420)", speciality);
            // The rate matches on IR, LOI and Speciality together. Changing IR to 31 gives 0.
            Assert.Equal(420, pm.API_Ratecardget(30, 15, speciality));
            Assert.Equal(0, pm.API_Ratecardget(31, 15, speciality));
        }

        // The capture needs SQL Server (README); on MariaDB it fails, and the connection it opened is given back all the same.
        [Fact]
        public void CaptureReleasesTheConnectionItOpens()
        {
            // Counts open sessions on the current database from information_schema.PROCESSLIST.
            Func<long> sessions = () => Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE DB = DATABASE()"));
            long before = sessions();
            // Three calls, so a session left open by each call would raise the count above its
            // starting value.
            for (int i = 0; i < 3; i++)
                new ProjectManager().capturepaneliststatusfeaturesdetails(new PanelistSurvey(), "1", "2", "s");
            // The count must not grow, whatever the calls themselves did.
            Assert.True(sessions() <= before);
        }
    }
}
