/*
 * Exercises CampaignManager against the database: tests insert Campaign, PanelistCampaign,
 * questionnaire, question and profiling rows through Db, call a manager method and check either
 * the rows it writes or the table, list or entity it returns. NewCampaign and Cell are the shared
 * helpers, the first inserting a campaign of a given type and market, the second reading one
 * column of a campaign row back. Tests that count panelists rely on the dated PanelistCampaign
 * rows they insert, so their expected figures follow from those dates and statuses.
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
    public class CampaignManagerTests
    {
        /// <summary>
        /// Type defaults to 1 and market to 0; the value Db.Insert returns is used throughout as
        /// the campaign's ID.
        /// </summary>
        static int NewCampaign(string name, int type = 1, int market = 0)
        {
            return Db.Insert("INSERT INTO Campaign (CampaignName, CampaignTypeId, MarketId) VALUES (@p0, @p1, @p2)", name, type, market);
        }

        /// <summary>
        /// The column name is joined into the SQL text, so only column names go here; Rows[0]
        /// throws when no campaign has the ID.
        /// </summary>
        static object Cell(string column, int id)
        {
            return Db.Query("SELECT " + column + " FROM Campaign WHERE ID = @p0", id).Rows[0][0];
        }

        [Fact]
        public void SavePECampaignStoresTheCoreColumnsAndQuestionnaireAndKeepsTheRest()
        {
            string name = Db.Unique("PE");
            CampaignManager manager = new CampaignManager();
            Campaign campaign = new Campaign { CampaignName = name, MarketId = 7, CampaignTypeId = 2, Points = 5, Cpa = 3m,
                CampaignQuestionnaire = new List<CampaignQuestionnaire> { new CampaignQuestionnaire { PageNumber = 1, Sequence = 2, DisplayExpression = "x" } } };

            int id = manager.SavePECampaign(campaign);

            Assert.True(id > 0);
            // The count pins the exclusion list: adding or dropping a field changes what the save
            // leaves unwritten and fails this assertion.
            Assert.Equal(24, manager.ExcludedFieldsForSave.Length);
            Assert.Equal(name, Cell("CampaignName", id));
            Assert.Equal(5, Convert.ToInt32(Cell("Points", id)));
            // Cpa was given 3 yet reads back as NULL, so the save does not write it.
            Assert.Equal(DBNull.Value, Cell("Cpa", id));
            DataTable q = Db.Query("SELECT PageNumber, Sequence, DisplayExpression FROM CampaignQuestionnaire WHERE CampaignId = @p0", id);
            Assert.Equal(1, q.Rows.Count);
            // Compared through ToString so the check holds whatever numeric type the column reads
            // as.
            Assert.Equal("2", q.Rows[0]["Sequence"].ToString());
            Assert.Equal("x", q.Rows[0]["DisplayExpression"]);

            // An update leaves the columns saved by the attribute methods alone.
            Assert.True(manager.CampaignURLSave(id, "http://u"));
            Assert.Equal(id, manager.SavePECampaign(new Campaign { ID = id, CampaignName = name + "b" }));
            Assert.Equal(name + "b", Cell("CampaignName", id));
            Assert.Equal("http://u", Cell("CampaignURL", id));

            // A save that returns no row keeps the passed ID, and a non-positive one gives 0.
            Assert.Equal(0, manager.SavePECampaign(new Campaign { ID = -5, CampaignName = name }));
        }

        [Fact]
        public void AttributeSavesStoreTheirColumnAndTheXmlSaveReportsItsResult()
        {
            int id = NewCampaign(Db.Unique("Attr"));
            CampaignManager manager = new CampaignManager();

            // Each single-column save must return true and leave its value in the matching column,
            // read back below.
            Assert.True(manager.CampaignClientLinkSave(id, "http://client"));
            Assert.True(manager.CampaignPreScreenerUrlSave(id, "http://pre"));
            Assert.True(manager.CampaignPixelCodeSave(id, "<img/>"));
            Assert.Equal("http://client", Cell("ClientLink", id));
            Assert.Equal("http://pre", Cell("PreScreenerUrl", id));
            Assert.Equal("<img/>", Cell("PixelCode", id));

            KeyValuePair<bool, string> saved = manager.CampaignXMLSave(id, "<c/>", 3);
            Assert.True(saved.Key);
            Assert.Equal("Saved", saved.Value);
            // Status 0 replaces the XML but leaves StatusId at the 3 from the first call.
            manager.CampaignXMLSave(id, "<d/>", 0);
            Assert.Equal("<d/>", Cell("CampaignXML", id));
            Assert.Equal(3, Convert.ToInt32(Cell("StatusId", id)));
            // An ID with no campaign gives this message as the pair's text.
            Assert.Equal("Campaign not found", manager.CampaignXMLSave(-1, "<c/>", 0).Value);
        }

        [Fact]
        public void CampaignStatusSaveSetsStatusAndTheShortFormKeepsEditorAndPopupFlag()
        {
            int id = NewCampaign(Db.Unique("Status"));
            CampaignManager manager = new CampaignManager();

            Assert.True(manager.CampaignStatusSave(id, 2, 11, true));
            Assert.Equal(2, Convert.ToInt32(Cell("StatusId", id)));
            Assert.Equal(11, Convert.ToInt32(Cell("ModifiedBy", id)));

            // The cast to int? picks the two-argument overload, which must change StatusId yet
            // keep ModifiedBy 11 and the pop-up profiler flag the first call set.
            Assert.True(manager.CampaignStatusSave((int?)id, 4));
            Assert.Equal(4, Convert.ToInt32(Cell("StatusId", id)));
            Assert.Equal(11, Convert.ToInt32(Cell("ModifiedBy", id)));
            Assert.True(Convert.ToBoolean(Cell("IsPopProfilerEnable", id)));

            // A null ID still returns true but changes no row, so StatusId stays 4.
            Assert.True(manager.CampaignStatusSave((int?)null, 5));
            Assert.Equal(4, Convert.ToInt32(Cell("StatusId", id)));
        }

        [Fact]
        public void CloneCampaignCopiesTheCampaignAndItsQuestionnaire()
        {
            string name = Db.Unique("Clone");
            int id = NewCampaign(name);
            Db.Insert("INSERT INTO CampaignQuestionnaire (CampaignId, QuestionId, PageNumber, Sequence) VALUES (@p0, 9, 1, 1)", id);

            Assert.True(new CampaignManager().CloneCampaign(id, 77));

            // The clone is found as the one other row with the same name; its questionnaire must
            // carry the copied QuestionId 9.
            DataTable clone = Db.Query("SELECT ID, CreatedBy FROM Campaign WHERE CampaignName = @p0 AND ID <> @p1", name, id);
            Assert.Equal(1, clone.Rows.Count);
            Assert.Equal(77, Convert.ToInt32(clone.Rows[0]["CreatedBy"]));
            Assert.Equal(9, Convert.ToInt32(Db.Query("SELECT QuestionId FROM CampaignQuestionnaire WHERE CampaignId = @p0", clone.Rows[0]["ID"]).Rows[0][0]));
        }

        [Fact]
        public void PickListsFilterByTypeMarketAndSearchTerm()
        {
            string name = Db.Unique("Pick");
            int pb = NewCampaign(name + "a", 1, 200);
            int pe = NewCampaign(name + "b", 2, 201);
            CampaignManager manager = new CampaignManager();

            // Types are passed as a comma-separated string, and each pair holds the campaign ID as
            // text with its name.
            Assert.Contains(manager.CampaignIDNameGet("2"), p => p.Key == pe.ToString() && p.Value == name + "b");
            Assert.DoesNotContain(manager.CampaignIDNameGet("2"), p => p.Key == pb.ToString());
            // The search term must match both campaigns, whose names start with it, across types 1
            // and 2.
            Assert.Equal(2, manager.CampaignIDNameGet("1,2", name).Count);
            // Market 201 leaves only the type 2 campaign; the Where keeps only this test's names,
            // so campaigns already in market 201 do not count.
            Assert.Equal(new[] { pe.ToString() }, manager.CampaignIDNameGetMarketSpecific("1,2", 201).Where(p => p.Value.StartsWith(name)).Select(p => p.Key));
            // The PB list must hold the type 1 campaign and not the type 2 one.
            List<KeyValuePair<string, string>> pbList = manager.CampaignPBIDNameGet();
            Assert.Contains(pbList, p => p.Key == pb.ToString());
            Assert.DoesNotContain(pbList, p => p.Key == pe.ToString());
        }

        [Fact]
        public void CampaignDetailsAreFoundByUtmOrIdAndMarketCheckIsTrueWithoutCampaigns()
        {
            string name = Db.Unique("Utm");
            // A market id apart from the ones other classes give their campaigns.
            int market = new Random().Next(100000000, 1000000000);
            Db.Query("INSERT INTO Market (ID, MarketName) VALUES (@p0, @p1)", market, name);
            int id = Db.Insert("INSERT INTO Campaign (CampaignName, UTMSource, UTMMedium) VALUES (@p0, 'src', 'mail')", name);
            CampaignManager manager = new CampaignManager();

            // A campaign is found by UTM source, medium and name together; another source gives no
            // rows.
            Assert.Equal(id, Convert.ToInt32(manager.getCampaignDetails("src", "mail", name).Rows[0]["ID"]));
            Assert.Equal(0, manager.getCampaignDetails("other", "mail", name).Rows.Count);
            Assert.Equal(name, manager.getCampaignDetails(id).Rows[0]["CampaignName"]);

            // True while the market has no campaign, false once one is created in it.
            Assert.True(manager.CampaignGetByMarketID(market));
            NewCampaign(name, 1, market);
            Assert.False(manager.CampaignGetByMarketID(market));
        }

        [Fact]
        public void EmailIdListsComeFromTheSettings()
        {
            string pb = Db.Unique("pb") + "@x.org," + Db.Unique("pb") + "@x.org";
            string pe = Db.Unique("pe") + "@x.org";
            Db.Insert("INSERT INTO Settings (`Key`, Value) VALUES ('PBEmailIDs', @p0), ('PEEmailIDs', @p1)", pb, pe);

            // The stored comma list comes back unchanged, not split.
            Assert.Equal(pb, new CampaignManager().PBEmailIDsGet());
            Assert.Equal(pe, new CampaignManager().PEEmailIDsGet());
        }

        [Fact]
        public void DashboardsCountTheCampaignsPanelists()
        {
            int id = Db.Insert("INSERT INTO Campaign (CampaignName, Cpa, TotalBudget, StatusId) VALUES (@p0, 2, 100, 3)", Db.Unique("Dash"));
            int other = Db.Insert("INSERT INTO Campaign (CampaignName, StatusId) VALUES (@p0, 4)", Db.Unique("Dash"));
            Db.Insert("INSERT INTO PanelistCampaign (CampaignId, PanelistId, Status, CreatedDate) VALUES (@p0, 900000001, 'Completed', '2020-05-02'), (@p0, 900000002, 'Completed', '2020-06-03'), (@p0, 900000003, 'Completed', '2020-07-04')", id);
            CampaignManager manager = new CampaignManager();

            // MinValue for both dates counts all three rows; a June 1 start counts June 3 and July
            // 4, so a MinValue end sets no upper bound.
            Assert.Equal(3, Convert.ToInt32(manager.PECampaignMetricsGet(id, DateTime.MinValue, DateTime.MinValue).Rows[0]["NoOfClicks"]));
            Assert.Equal(2, Convert.ToInt32(manager.PECampaignMetricsGet(id, new DateTime(2020, 6, 1), DateTime.MinValue).Rows[0]["NoOfClicks"]));
            // With June 1 to 30 only the June 3 row counts.
            Assert.Equal(1, Convert.ToInt32(manager.PEPopupProfilerCampaignMetricsGet(id, new DateTime(2020, 6, 1), new DateTime(2020, 6, 30)).Rows[0]["NoOfClicks"]));
            // The pop-up profiler counts the answers to its two questions: 900000002 answered both, 900000003 one.
            int q1 = Db.Insert("INSERT INTO Question (QuestionName) VALUES ('a')"), q2 = Db.Insert("INSERT INTO Question (QuestionName) VALUES ('b')");
            Db.Insert("INSERT INTO CampaignQuestionnaire (CampaignId, QuestionId) VALUES (@p0, @p1), (@p0, @p2)", id, q1, q2);
            Db.Insert("INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer) VALUES (900000002, @p0, 'x'), (900000002, @p1, 'y'), (900000003, @p0, 'z')", q1, q2);
            DataRow popup = manager.PEPopupProfilerCampaignMetricsGet(id, new DateTime(2020, 6, 1), DateTime.MinValue).Rows[0];
            // Worked: two questions give TotalFeatures 2, the three answers give FeaturesFilled 3,
            // and the one full set of answers gives ProfilesCompleted 1.
            Assert.Equal(new[] { 2, 3, 1 }, new[] { "TotalFeatures", "FeaturesFilled", "ProfilesCompleted" }.Select(c => Convert.ToInt32(popup[c])));

            // Of the two IDs only the campaign with StatusId 3 is listed; all three of its
            // panelists count in total, and the June 3 and July 4 ones from the June 1 date
            // onward.
            DataTable home = manager.PBHomeDetailsGet(id + "," + other, 3, new DateTime(2020, 6, 1));
            Assert.Equal(1, home.Rows.Count);
            Assert.Equal(3, Convert.ToInt32(home.Rows[0]["TotalPanelists"]));
            Assert.Equal(2, Convert.ToInt32(home.Rows[0]["PanelistsThisMonth"]));

            // Three completed times Cpa 2 is 6 spent of a budget of 100, so 6 percent.
            Assert.Equal(6m, Convert.ToDecimal(manager.CampaignBudgetUtilization(id).Rows[0]["BudgetUtilisationInPercent"]));
        }

        [Fact]
        public void PopupProfilerCampaignsAreListedAndTheSchedulerEnrolsTheMarketsPanelists()
        {
            int market = Db.Insert("INSERT INTO Market (MarketName) VALUES (@p0)", Db.Unique("Popup"));
            int id = NewCampaign(Db.Unique("Popup"), 6, market);
            int panelist = Db.Insert("INSERT INTO Panelist (Email, MarketId) VALUES (@p0, @p1)", Db.Unique("p") + "@x.org", market);
            CampaignManager manager = new CampaignManager();
            // Before any status save the campaign is not active, so the market has no pop-up
            // profiler.
            Assert.Equal(0, manager.ActivePopupProfiler(market.ToString()).Rows.Count);

            // Status 1 with the pop-up flag set makes the campaign show as the market's active
            // pop-up profiler.
            manager.CampaignStatusSave(id, 1, 1, true);
            Assert.Equal(id, Convert.ToInt32(manager.ActivePopupProfiler(market.ToString()).Rows[0]["ID"]));
            // Two runs must both succeed and still enrol the market's panelist only once.
            Assert.True(manager.RunProfilerScheduler());
            Assert.True(manager.RunProfilerScheduler());
            Assert.Equal(1, Db.Query("SELECT ID FROM PanelistCampaign WHERE PanelistId = @p0 AND CampaignId = @p1", panelist, id).Rows.Count);
        }

        [Fact]
        public void APanelistsCampaignsCarryTheirFeatureCounts()
        {
            int panelist = Db.Insert("INSERT INTO Panelist (Email, LanguagePreference) VALUES (@p0, 3)", Db.Unique("p") + "@x.org");
            string name = Db.Unique("Feat");
            int id = NewCampaign(name);
            Db.Insert("INSERT INTO CampaignQuestionnaire (CampaignId, QuestionId) VALUES (@p0, 101), (@p0, 102)", id);
            Db.Insert("INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer) VALUES (@p0, 101, 'a')", panelist);
            int pc = Db.Insert("INSERT INTO PanelistCampaign (PanelistId, CampaignId) VALUES (@p0, @p1)", panelist, id);
            CampaignManager manager = new CampaignManager();

            // Single fails unless exactly one campaign is linked; the panelist answered one of the
            // two questionnaire questions, giving 1 of 2 features.
            CampaignFeaturesRatio ratio = manager.PECampaignIDNameGetByPanelistID(panelist).Single();
            Assert.Equal(name, ratio.CampaignName);
            Assert.Equal(pc, ratio.PanelistCampaignId);
            Assert.Equal(2, ratio.TotalFeatures);
            Assert.Equal(1, ratio.FeaturesFilled);
            Assert.Equal(1, manager.PECampaignCountGetByPanelistID(panelist));

            int language;
            // The out parameter carries the panelist's LanguagePreference, 3 here; an unknown
            // panelist gives null instead of a list.
            Assert.Equal(id, manager.GetCampaignListByPanelist(panelist, out language).Single().ID);
            Assert.Equal(3, language);
            Assert.Null(manager.GetCampaignListByPanelist(-1, out language));

            CampaignFeaturesRatio bar = manager.GetPanelistDashboardProgressBarData(panelist);
            Assert.Equal(2, bar.TotalFeatures);
            Assert.Equal(1, bar.FeaturesFilled);

            List<KeyValuePair<string, string>> pairs = manager.CampaignForPanelistCampaignId(pc);
            // Pairs come back as campaign ID then panelist ID, each paired with the campaign name.
            Assert.Equal(new[] { id.ToString(), panelist.ToString() }, pairs.Select(p => p.Key));
            Assert.All(pairs, p => Assert.Equal(name, p.Value));
        }

        [Fact]
        public void SurveyPageLoadChoosesProcedureAndOutputsByMode()
        {
            int panelist = Db.Insert("INSERT INTO Panelist (Email, LanguagePreference) VALUES (@p0, 4)", Db.Unique("p") + "@x.org");
            int id = NewCampaign(Db.Unique("Survey"));
            int pc = Db.Insert("INSERT INTO PanelistCampaign (PanelistId, CampaignId) VALUES (@p0, @p1)", panelist, id);
            CampaignManager manager = new CampaignManager();

            // Mode 0 with a campaign ID writes a SurveyPageLoadHistory row and returns its ID as
            // the single HistoryId pair; mode 2 needs no parameters for a HistoryId pair.
            List<KeyValuePair<string, string>> history = manager.SurveyPageLoad(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@CampaignId", id) }, 0);
            Assert.Equal("HistoryId", history.Single().Key);
            Assert.Equal(id, Convert.ToInt32(Db.Query("SELECT CampaignId FROM SurveyPageLoadHistory WHERE ID = @p0", history[0].Value).Rows[0][0]));
            Assert.Equal("HistoryId", manager.SurveyPageLoad(new List<KeyValuePair<string, object>>(), 2).Single().Key);

            // Both resolve the panelist campaign; only mode 1 (the invitation link) marks the invitation opened.
            foreach (int mode in new[] { 3, 1 })
            {
                var ids = manager.SurveyPageLoad(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@PanelistCampaignId", pc) }, mode);
                // Values come back in this order: panelist, campaign, the panelist's language 4,
                // then the panelist campaign.
                Assert.Equal(new[] { panelist.ToString(), id.ToString(), "4", pc.ToString() }, ids.Select(p => p.Value));
                Assert.Equal(mode == 1, Convert.ToBoolean(Db.Scalar("SELECT COALESCE(IsEmailOpened, 0) FROM PanelistCampaign WHERE ID = @p0", pc)));
            }
            // Mode 4 must raise an exception rather than return.
            Assert.ThrowsAny<Exception>(() => manager.SurveyPageLoad(new List<KeyValuePair<string, object>>(), 4));
        }

        [Fact]
        public void ProfilerClickMobileBrowserInfoIsStoredOnThePanelistCampaign()
        {
            // An empty insert makes a bare PanelistCampaign row for the browser details to land
            // on.
            int pc = Db.Insert("INSERT INTO PanelistCampaign () VALUES ()");

            new CampaignManager().ProfilerClickMobileBrowserInfo(pc, "Safari 17", "iPhone");

            DataTable row = Db.Query("SELECT BrowserNameVersion, BrowserExtraInfo FROM PanelistCampaign WHERE ID = @p0", pc);
            Assert.Equal("Safari 17", row.Rows[0][0]);
            Assert.Equal("iPhone", row.Rows[0][1]);
        }

        // Each questionnaire row's question is stored and comes back with the campaign.
        [Fact]
        public void SavePECampaignStoresEachRowsQuestionAndGetReadsItBack()
        {
            string text = Db.Unique("Feature");
            int q1 = Db.Insert("INSERT INTO Question (QuestionText, QuestionTypeId) VALUES (@p0, 3)", text + "1");
            int q2 = Db.Insert("INSERT INTO Question (QuestionText, QuestionTypeId) VALUES (@p0, 8)", text + "2");
            Campaign campaign = new Campaign { CampaignName = Db.Unique("PE"), TotalBudget = 250m, CampaignDescription = text, CountryId = 4,
                LanguageId = 5, IsQualityFollowUp = true, StatusId = 2, IsPopProfilerEnable = true, CampaignQuestionnaire = new List<CampaignQuestionnaire> {
                new CampaignQuestionnaire { Question = new Question { ID = q1 }, PageNumber = 1, Sequence = 1 },
                new CampaignQuestionnaire { Question = new Question { ID = q2 }, PageNumber = 1, Sequence = 2 } } };

            int id = new CampaignManager().SavePECampaign(campaign);

            // The campaign's budget, description, country, language and flags are stored and read back.
            Campaign read = new CampaignManager().Get(id);
            // StatusId reads back as a byte, so the expected value is cast to match; object
            // equality would fail against an int.
            Assert.Equal(new object[] { 250m, text, 4, 5, true, (byte)2, true },
                new object[] { read.TotalBudget, read.CampaignDescription, read.CountryId, read.LanguageId, read.IsQualityFollowUp, read.StatusId, read.IsPopProfilerEnable });
            // The dashboard reads the same stored budget.
            Assert.Equal(250m, new CampaignDashboardManager().Get(id, null, null).TotalBudget);
            List<CampaignQuestionnaire> rows = read.CampaignQuestionnaire;
            // The rows must come back in the saved order, q1 then q2, each with its question's
            // text and type from the Question table.
            Assert.Equal(new[] { q1, q2 }, rows.Select(r => r.Question.ID));
            Assert.Equal(new[] { text + "1", text + "2" }, rows.Select(r => r.Question.QuestionText));
            Assert.Equal(new byte[] { 3, 8 }, rows.Select(r => r.Question.QuestionTypeId));
        }
    }
}
