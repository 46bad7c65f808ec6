/*
 * Checks PanelistSummaryReportManager.PanelistSummaryGet, which finds a panelist by id or, when
 * the id is 0, by email. It then adds up his incentive rows into points earned and redeemed and
 * lists each kind as a history.
 */
using System;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PanelistSummaryReportManagerTests
    {
        [Fact]
        public void PanelistSummaryGetFindsThePanelistByIdOrEmailWithHisHistories()
        {
            string email = Db.Unique("p") + "@example.com";
            int id = Db.Insert("INSERT INTO Panelist (Email) VALUES (@p0)", email);
            // Rows with PSCatalogueId NULL or 0 count as earned (10 + 5 = 15), and the row with
            // catalogue 3 counts as redeemed (8). The earned history comes back oldest first, so 5
            // comes before 10.
            Db.Insert("INSERT INTO PanelistIncentive (PanelistId, Points, PSCatalogueId, TransactionDate) VALUES (@p0, 10, NULL, '2020-01-02'), (@p0, 5, 0, '2020-01-01'), (@p0, 8, 3, '2020-02-03')", id);

            PanelistSummaryReport byId = new PanelistSummaryReportManager().PanelistSummaryGet(id, null);
            Assert.Equal(id, byId.ID);
            Assert.Equal(email, byId.Email);
            Assert.Equal(15, byId.PointsEarned);
            Assert.Equal(8, byId.PointsRedeemed);
            Assert.Equal(new[] { 5, 10 }, byId.EarnedHistory.Select(t => t.Points));
            Assert.Equal(new DateTime(2020, 1, 1), byId.EarnedHistory[0].TransactionDate);
            Transactiondetails redeemed = Assert.Single(byId.RedemptionHistory);
            Assert.Equal(3, redeemed.PSCatalogueId);
            Assert.Equal(8, redeemed.Points);
            Assert.Equal(id, new PanelistSummaryReportManager().PanelistSummaryGet(0, email).ID);
            // With id 0 and an empty email no panelist is found, and null is returned.
            Assert.Null(new PanelistSummaryReportManager().PanelistSummaryGet(0, ""));
        }
    }
}
