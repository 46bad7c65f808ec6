/*
 * Checks CampaignDashboardManager.Get on one campaign with five PanelistCampaign rows: the figures
 * for a date range count only rows whose CreatedDate falls inside it, the Cumulative figures count
 * all of them, and null dates widen the range to every row. The second test checks the fallbacks:
 * empty text, zero numbers and DateTime.MinValue for NULL columns, and CampaignId 0 for an ID with
 * no row.
 */
using System;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class CampaignDashboardManagerTests
    {
        [Fact]
        public void GetReadsTheCampaignAndCountsItsResponsesInTheDateRange()
        {
            int market = Db.Insert("INSERT INTO Market (MarketName) VALUES (@p0)", Db.Unique("Market"));
            int vendor = Db.Insert("INSERT INTO Vendor (VendorName) VALUES (@p0)", Db.Unique("Vendor"));
            string name = Db.Unique("Campaign");
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName, MarketId, VendorId, LeadsRequired, Cpa, TotalBudget, UTMSource, CampaignTypeId) VALUES (@p0, 1, @p1, 50, 2.5, 100, 'news', 2)", name, vendor);
            Db.Query("UPDATE Campaign SET MarketId = @p0 WHERE ID = @p1", market % 256, campaign);
            // Three rows fall in May, two Completed and one Terminated; the July rows, one
            // Completed and one Started, count only toward the cumulative figures.
            Db.Insert("INSERT INTO PanelistCampaign (CampaignId, PanelistId, Status, CreatedDate) VALUES (@p0, 900000001, 'Completed', '2020-05-02'), (@p0, 900000002, 'Completed', '2020-05-03'), (@p0, 900000003, 'Terminated', '2020-05-04'), (@p0, 900000004, 'Completed', '2020-07-01'), (@p0, 900000005, 'Started', '2020-07-02')", campaign);

            CampaignDashboard d = new CampaignDashboardManager().Get(campaign, new DateTime(2020, 5, 1), new DateTime(2020, 5, 31));
            Assert.Equal(campaign, d.CampaignId);
            Assert.Equal(name, d.CampaignName);
            Assert.Equal(vendor, d.VendorId);
            Assert.Equal(50, d.LeadsRequired);
            Assert.Equal("news", d.UtmSource);
            Assert.Equal(3, d.NoOfClicks);
            Assert.Equal(2, d.Completed);
            Assert.Equal(1, d.Terminated);
            // Worked figures: 2 completed times Cpa 2.5 gives 5 spent, and 5 over 3 clicks gives
            // EPCA 1.67; cumulatively 3 completed times 2.5 gives 7.5, and 7.5 over 5 clicks gives
            // 1.5.
            Assert.Equal(5m, d.BudgetUtilisationInMoney);
            Assert.Equal("RiverSamplingInternal", d.CampaignType);
            Assert.Equal(1.67m, Math.Round(d.EPCA, 2));
            Assert.Equal(3, d.CumulativeCompleted);
            Assert.Equal(1, d.CumulativeTerminated);
            Assert.Equal(1, d.CumulativeStartedNotCompleted);
            Assert.Equal(0, d.CumulativeQuotaFull);
            Assert.Equal(7.5m, d.CumulativeTotalBudgetUtilised);
            Assert.Equal(1.5m, d.CumulativeEPCA);
            Assert.Equal(5, new CampaignDashboardManager().Get(campaign, null, null).NoOfClicks);
        }

        [Fact]
        public void GetGivesZeroEmptyAndMinValueForMissingFigures()
        {
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName) VALUES (NULL)");

            CampaignDashboard d = new CampaignDashboardManager().Get(campaign, null, null);
            Assert.Equal("", d.CampaignName);
            Assert.Equal("", d.VendorName);
            Assert.Equal(0, d.VendorId);
            Assert.Equal(0m, d.Cpa);
            Assert.Equal(0m, d.CR);
            Assert.Equal(DateTime.MinValue, d.CreatedDate);
            Assert.Equal(0, new CampaignDashboardManager().Get(-1, null, null).CampaignId);
            int big = Convert.ToInt32(Db.Scalar("INSERT INTO Campaign (ID) SELECT IFNULL(MAX(ID), 0) + 40000 FROM Campaign; SELECT MAX(ID) FROM Campaign"));
            Assert.Equal(big, new CampaignDashboardManager().Get(big, null, null).CampaignId);
            // Setting AUTO_INCREMENT below the current maximum makes MySQL reset it to the maximum
            // plus one, so after the delete later inserts do not continue from the large ID.
            Db.Query("DELETE FROM Campaign WHERE ID = @p0; ALTER TABLE Campaign AUTO_INCREMENT = 1", big);
        }
    }
}
