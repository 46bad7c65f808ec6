/*
 * Runs HybrideCriteriaExpressionElementsManager end to end. Each test builds a category, questions
 * and answering panelists through CriteriaRows, then saves criterion elements against a new
 * HybrideQuestion row. It then checks which panelist ids the manager resolves for that hybrid. The
 * reminder and send-out lookups read a flag from the HttpContext session, so Resolve runs them in
 * a separate AppDomain. That domain gets its inputs through SetData and hands its ids back through
 * GetData. The report, new-bucket and campaign lookups are called directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class HybrideCriteriaExpressionElementsManagerTests
    {
        [Fact]
        public void SendOutAndReminderLookupsFollowTheSessionFlags()
        {
            string general = Db.Unique("Cat");
            int cat = CriteriaRows.Category(general), text = CriteriaRows.Question(1, cat);
            int a = CriteriaRows.Panelist(text, "Yes"), b = CriteriaRows.Panelist(text, "Yes"), e = CriteriaRows.Panelist(text, "Yes");
            CriteriaRows.Panelist(text, "No");
            // The project id is built from this run's fresh panelist id, so it changes from run to
            // run.
            int project = 600000 + a;
            // Only a and b are in the project; b and e join the send-out below. Each session flag
            // therefore picks out a different pair of the Yes panelists.
            Db.Query("INSERT INTO PanelistSurvey (PanelistId, ProjectId, SampleId) VALUES (@p0, @p1, 0), (@p2, @p1, 0)", a, project, b);
            int sendOut = Db.Insert("INSERT INTO SendOutPECampaign (IsActive) VALUES (1)");
            Db.Query("INSERT INTO PanelistCampaign (PanelistId, SendOutPEId) VALUES (@p0, @p1), (@p2, @p1)", b, sendOut, e);
            int hybrid = Db.Insert("INSERT INTO HybrideQuestion (QuestionText) VALUES (@p0)", Db.Unique("H"));
            // Saving the single "= Yes" element links the text question to the hybrid that Resolve
            // looks up by ID.
            new HybrideCriteriaExpressionElementsManager().HybrideCriteriaExpressionElementsSave(new List<QueryOutput> { CriteriaRows.Output(text, cat, general, "=", "Yes") }, hybrid);

            // With the reminder flag TRUE, the result narrows to the project's panelists a and b.
            // The panelist who answered No never appears.
            Assert.Equal(new[] { a, b }, Resolve(hybrid, project, "IsReminderPanelistFilter", "TRUE"));
            // The SendOutReminder key holds the send-out id as a string. The expected result is
            // that send-out's panelists, b and e, not the project's panelists.
            Assert.Equal(new[] { b, e }, Resolve(hybrid, project, "SendOutReminder", sendOut.ToString()));
            // With the flag set to false, no project narrowing applies and every Yes panelist
            // comes back.
            Assert.Equal(new[] { a, b, e }, Resolve(hybrid, project, "IsReminderPanelistFilter", "false"));

            // A numeric criterion with an operator other than = or != compares its answer in the reminder and send-out lookups too.
            int number = CriteriaRows.Question(3, cat), old = CriteriaRows.Panelist(number, "40"), young = CriteriaRows.Panelist(number, "20");
            // old (40) and young (20) are added to both the project and the send-out, so only the
            // "> 30" comparison can separate them.
            Db.Query("INSERT INTO PanelistSurvey (PanelistId, ProjectId, SampleId) VALUES (@p0, @p1, 0), (@p2, @p1, 0)", old, project, young);
            Db.Query("INSERT INTO PanelistCampaign (PanelistId, SendOutPEId) VALUES (@p0, @p1), (@p2, @p1)", old, sendOut, young);
            int over = Db.Insert("INSERT INTO HybrideQuestion (QuestionText) VALUES (@p0)", Db.Unique("H"));
            // A second hybrid keeps the numeric element apart from the first hybrid's "= Yes"
            // element.
            new HybrideCriteriaExpressionElementsManager().HybrideCriteriaExpressionElementsSave(new List<QueryOutput> { CriteriaRows.Output(number, cat, general, ">", "30") }, over);
            Assert.Equal(new[] { old }, Resolve(over, project, "IsReminderPanelistFilter", "TRUE"));
            Assert.Equal(new[] { old }, Resolve(over, project, "SendOutReminder", sendOut.ToString()));
        }

        [Fact]
        public void ReportCountsOfAHybridQuestionStayInTheMarket()
        {
            string general = Db.Unique("Cat");
            int cat = CriteriaRows.Category(general), hybridCat = CriteriaRows.Category("Hybrid"), text = CriteriaRows.Question(1, cat);
            int a = CriteriaRows.Panelist(text, "Yes"), b = CriteriaRows.Panelist(text, "Yes");
            // The market id follows this run's panelist id, and only a is moved into it below.
            int market = 500000 + a;
            Db.Query("UPDATE Panelist SET MarketId = @p0 WHERE ID = @p1", market, a);
            // ExpressionIdText holds the hybrid's own expression, written in the Q…/A$… form that
            // the saved element uses.
            int hybrid = Db.Insert("INSERT INTO HybrideQuestion (QuestionText, ExpressionIdText) VALUES (@p0, @p1)", Db.Unique("H"), "(Q" + text + " = A$Yes)");
            new HybrideCriteriaExpressionElementsManager().HybrideCriteriaExpressionElementsSave(new List<QueryOutput> { CriteriaRows.Output(text, cat, general, "=", "Yes") }, hybrid);

            var report = new HybrideCriteriaExpressionElementsManager().HybrideCriteriaExpressionElementsForReportGet(
                new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", hybrid) }, market);
            // b also answered Yes but stays in market 0, so the market-scoped report holds a
            // alone.
            Assert.Equal(new[] { a }, report.Single().PanelistIds);
            int total;
            // The hybrid's id is passed as the question id under the Hybrid category. The out
            // total is expected to be 1, the single panelist in the market.
            Assert.Equal(new[] { a }, new PanelistProfilingDataManager().PanelistByCountCriteriaGet(hybrid, "", "=", hybridCat.ToString(), "Hybrid", market, out total));
            Assert.Equal(1, total);
        }

        [Fact]
        public void NewBucketCountsEveryMarketAndCampaignScopeKeepsTheCampaignsPanelists()
        {
            string general = Db.Unique("Cat");
            int cat = CriteriaRows.Category(general), text = CriteriaRows.Question(1, cat);
            int a = CriteriaRows.Panelist(text, "Yes"), b = CriteriaRows.Panelist(text, "Yes");
            CriteriaRows.Panelist(text, "No");
            // Only a is moved into a market of its own, yet both a and b are expected below.
            Db.Query("UPDATE Panelist SET MarketId = @p0 WHERE ID = @p1", 500000 + a, a);
            int hybrid = Db.Insert("INSERT INTO HybrideQuestion (QuestionText) VALUES (@p0)", Db.Unique("H"));
            new HybrideCriteriaExpressionElementsManager().HybrideCriteriaExpressionElementsSave(new List<QueryOutput> { CriteriaRows.Output(text, cat, general, "=", "Yes") }, hybrid);
            var list = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", hybrid) };

            // The new-bucket report takes no market, and it is expected to return every Yes
            // panelist whatever their market.
            Assert.Equal(new[] { a, b }, new HybrideCriteriaExpressionElementsManager().HybrideCriteriaExpressionElementsForReportGetForNewBucket(list).Single().PanelistIds);

            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName) VALUES (@p0)", Db.Unique("C"));
            // Only b joins the campaign, so with no sample id (second argument 0) the campaign id
            // narrows the result to b.
            Db.Query("INSERT INTO PanelistCampaign (CampaignId, PanelistId) VALUES (@p0, @p1)", campaign, b);
            var m = new HybrideCriteriaExpressionElementsManager();
            Assert.Equal(new[] { b }, m.HybrideCriteriaExpressionElementsGet(list, 0, campaign, 0).Single().PanelistIds);
            // A sample id wins over the campaign: the sample lookup does not narrow to the campaign.
            Assert.Equal(new[] { a, b }, m.HybrideCriteriaExpressionElementsGet(list, 900000 + a, campaign, 0).Single().PanelistIds);
        }

        // Under Mono an HttpContext switches the domain's configuration to the web one, so it lives in a domain of its own.
        private static int[] Resolve(int hybrid, int project, string key, string value)
        {
            // The domain reuses the current domain's setup, so it loads the same configuration
            // file. Any switch to web configuration stays inside this domain.
            AppDomain web = AppDomain.CreateDomain("web", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                web.SetData("args", new object[] { hybrid, project, key, value });
                // DoCallBack takes a parameterless delegate, so the inputs travel through SetData
                // and the ids come back through GetData.
                web.DoCallBack(ResolveInSession);
                return (int[])web.GetData("ids");
            }
            finally
            {
                // Unloading in finally drops the domain and its HttpContext even when the callback
                // throws.
                AppDomain.Unload(web);
            }
        }

        /// <summary>
        /// Runs inside the web domain. It builds a request with an in-process session, sets the one
        /// flag named by args[2] to args[3], and runs the reminder lookup for the project in
        /// args[1]. It stores the sorted ids under "ids".
        /// </summary>
        private static void ResolveInSession()
        {
            object[] args = (object[])AppDomain.CurrentDomain.GetData("args");
            new PMSDAL.SqlHelper(); // reads its connection string before the web configuration takes over
            // The request is built from empty strings and a localhost URL, and its response writes
            // to a throwaway StringWriter.
            var context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s1", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            // Only one key is set per call, so the other flag is absent from the session during
            // each lookup.
            context.Session[(string)args[2]] = args[3];
            var list = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", args[0]) };
            var result = new HybrideCriteriaExpressionElementsManager().HybrideCriteriaExpressionElementsGetForSendOutReminderAndSampleReminder(list, 1, 0, 0, (int)args[1], 1);
            // Ids from every result element are flattened and sorted, so the asserts can compare
            // ordered arrays.
            AppDomain.CurrentDomain.SetData("ids", result.SelectMany(r => r.PanelistIds).OrderBy(x => x).ToArray());
        }

        // A dropdown (type 8) criterion is counted by its answer choice id.
        [Fact]
        public void ReportCountsADropdownCriterionByItsAnswerChoice()
        {
            string general = Db.Unique("Cat");
            int cat = CriteriaRows.Category(general), drop = CriteriaRows.Question(8, cat);
            // Dropdown answers are stored as choice ids in text: a and the third panelist chose
            // 15, and b chose 16.
            int a = CriteriaRows.Panelist(drop, "15"), b = CriteriaRows.Panelist(drop, "16");
            CriteriaRows.Panelist(drop, "15");
            int market = 500000 + a;
            // The third panelist stays in market 0. Within the market only a chose 15, while a and
            // b make up the market's base.
            Db.Query("UPDATE Panelist SET MarketId = @p0 WHERE ID IN (@p1, @p2)", market, a, b);
            int hybrid = Db.Insert("INSERT INTO HybrideQuestion (QuestionText) VALUES (@p0)", Db.Unique("H"));
            // The element carries answer id 15 alongside the text Red. Because the stored answers
            // are choice ids, the match is expected on 15.
            new HybrideCriteriaExpressionElementsManager().HybrideCriteriaExpressionElementsSave(new List<QueryOutput> { CriteriaRows.Output(drop, cat, general, "=", "Red", 15) }, hybrid);

            var report = new HybrideCriteriaExpressionElementsManager().HybrideCriteriaExpressionElementsForReportGet(
                new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", hybrid) }, market);
            Assert.Equal(new[] { a }, report.Single().PanelistIds);
            // The base count is expected to be 2, the market's two panelists, whatever they
            // answered.
            Assert.Equal(2, report.Single().TotalPanelistBaseCount);
        }
    }
}
