/*
 * Builds a fresh market with two panelists, one active and one inactive project, and one campaign
 * entry, then checks the counts both summary methods report for that market.
 */
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PanelSummaryManagerTests
    {
        [Fact]
        public void PanelSummariesCountEachMarketsPanelistsAndProjects()
        {
            string market = Db.Unique("Market");
            // A market id far from the small ids other classes give their panelists' MarketId.
            int id = new System.Random().Next(100000000, 1000000000);
            Db.Query("INSERT INTO Market (ID, MarketName) VALUES (@p0, @p1)", id, market);
            int panelist = Db.Insert("INSERT INTO Panelist (MarketId) VALUES (@p0), (@p0)", id);
            Db.Insert("INSERT INTO Project (MarketId, IsActive) VALUES (@p0, 1), (@p0, 0)", id);
            Db.Insert("INSERT INTO PanelistCampaign (PanelistId) VALUES (@p0)", panelist);

            var survey = new PanelSummaryManager().SurveyPanelSummaryGet().Single(s => s.MarketId == id);
            Assert.Equal(market, survey.Market);
            Assert.Equal(2, survey.PanelistCount);
            // Both projects count toward NumberOfProject, and only the IsActive one counts toward
            // NumberOfLiveProject.
            Assert.Equal(2, survey.NumberOfProject);
            Assert.Equal(1, survey.NumberOfLiveProject);
            var pe = new PanelSummaryManager().PEPanelSummaryGet().Single(s => s.MarketId == id);
            Assert.Equal(market, pe.Market);
            Assert.Equal(2, pe.PanelistCount);
            // The single PanelistCampaign row is the one response expected here.
            Assert.Equal(1, pe.NoOfResponse);
        }
    }
}
