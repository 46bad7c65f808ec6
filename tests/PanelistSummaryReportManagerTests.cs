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
            Db.Insert("INSERT INTO PanelistIncentive (PanelistId, Points, PSCatalogueId) VALUES (@p0, 10, NULL), (@p0, 5, 0), (@p0, 8, 3)", id);

            PanelistSummaryReport byId = new PanelistSummaryReportManager().PanelistSummaryGet(id, null);
            Assert.Equal(id, byId.ID);
            Assert.Equal(2, byId.EarnedHistory.Count);
            Assert.Single(byId.RedemptionHistory);
            Assert.Equal(id, new PanelistSummaryReportManager().PanelistSummaryGet(0, email).ID);
            Assert.Null(new PanelistSummaryReportManager().PanelistSummaryGet(0, ""));
        }
    }
}
