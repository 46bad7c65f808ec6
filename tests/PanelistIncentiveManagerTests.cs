/*
 * Tests PanelistIncentiveManager: points awarded and read through history and the export queries,
 * and redemptions kept within the balance on the web and mobile paths. It also covers sweepstakes
 * entries, the web API history with its ref outputs, and imports of voucher codes and offline
 * incentives. Each test builds its own market and panelist through the Panelist helper, so filters
 * by market or panelist pick out that test's rows.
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
    public class PanelistIncentiveManagerTests
    {
        /// <summary>
        /// Fixed transaction day for awarded points; the month and day-range exports below are
        /// queried around it.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2021, 3, 15);

        /// <summary>A market and a panelist in it holding the given points (0: none).</summary>
        private static int Panelist(out int market, int points = 0, int threshold = 0, bool mobileVerified = false)
        {
            // Each call creates a new market, so an export filtered by that market holds just this
            // panelist.
            market = Db.Insert("INSERT INTO Market (MarketName, ThresholdPoints) VALUES (@p0, @p1)", Db.Unique("M"), threshold);
            string email = Db.Unique("p") + "@example.com";
            int panelist = Db.Insert("INSERT INTO Panelist (MarketID, Email, FirstName, IsMobileVerified) VALUES (@p0, @p1, 'Ann', @p2)", market, email, mobileVerified);
            // Points are awarded only when non-zero, so with 0 the panelist has no history row;
            // CampaignID 7 is checked in the history test.
            if (points != 0)
                Assert.True(new PanelistIncentiveManager().PanelistIncentivesSave(new PanelistIncentive { PanelistId = panelist, Points = points, TransactionDate = Day, CampaignID = 7 }));
            return panelist;
        }

        /// <summary>
        /// Reads one id column from each row as int, with Convert taking whatever integer type the
        /// row holds.
        /// </summary>
        private static List<int> Panelists(DataTable dt, string column = "PanelistId")
        {
            return dt.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[column])).ToList();
        }

        [Fact]
        public void AwardedPointsShowInHistoryAndInEveryExportForm()
        {
            int market;
            int panelist = Panelist(out market, 120);
            var manager = new PanelistIncentiveManager();

            DataRow row = manager.PanelistIncentivesHistoryGet(panelist).Rows.Cast<DataRow>().Single();
            Assert.Equal(120, Convert.ToInt32(row["Points"]));
            Assert.Equal(7, Convert.ToInt32(row["CampaignID"]));

            // The month filter is given as year-month text, and the month after the award is
            // expected to leave the panelist out.
            Assert.Contains(panelist, Panelists(manager.PanelistIncemtivesToExcelConvert(market.ToString(), "2021-03")));
            Assert.DoesNotContain(panelist, Panelists(manager.PanelistIncemtivesToExcelConvert(market.ToString(), "2021-04")));
            // A window from the day before to the day after includes the award, and one starting
            // the day after does not.
            Assert.Contains(panelist, Panelists(manager.PanelistIncemtivesToExcelConvert(market.ToString(), Day.AddDays(-1), Day.AddDays(1))));
            Assert.DoesNotContain(panelist, Panelists(manager.PanelistIncemtivesToExcelConvert(market.ToString(), Day.AddDays(1), Day.AddDays(2))));
            // An empty market and month, and the overload with no arguments, are expected to list
            // all panelists.
            Assert.Contains(panelist, Panelists(manager.PanelistIncemtivesToExcelConvert("", "")));
            Assert.Contains(panelist, Panelists(manager.PanelistIncemtivesToExcelConvert()));
            Assert.Contains(panelist, Panelists(manager.PanelistIncemtivesToExcelConvertDemo()));
        }

        [Fact]
        public void RedeemingSpendsPointsOnlyWithinTheBalance()
        {
            int market;
            int panelist = Panelist(out market, 100);
            int item = Db.Insert("INSERT INTO PSCatalog (ItemName) VALUES (@p0)", Db.Unique("Item"));
            var manager = new PanelistIncentiveManager();

            // With a balance of 100, the first 60-point redemption leaves 40, so a second one of
            // 60 is expected to fail and write nothing.
            Assert.True(manager.PanelistRedemptionSave(new PanelistIncentive { PanelistId = panelist, Points = 60, PSCatalogueId = item, CreatedBy = 1 }));
            Assert.False(manager.PanelistRedemptionSave(new PanelistIncentive { PanelistId = panelist, Points = 60, PSCatalogueId = item, CreatedBy = 1 }));

            DataTable history = manager.PanelistIncentivesHistoryGet(panelist);
            Assert.Equal(2, history.Rows.Count);
            // A redemption is stored as a history row with negative points and the catalogue
            // item's id.
            DataRow spent = history.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Points"]) < 0);
            Assert.Equal(-60, Convert.ToInt32(spent["Points"]));
            Assert.Equal(item, Convert.ToInt32(spent["PSCatalogueId"]));
        }

        [Fact]
        public void MobileRedemptionIsFalseWheneverTheProcedureGivesAReason()
        {
            int market;
            int panelist = Panelist(out market, 50);
            int item = Db.Insert("INSERT INTO PSCatalog (ItemName) VALUES (@p0)", Db.Unique("Item"));
            var manager = new PanelistIncentiveManager();
            string error = null;

            // 80 against a balance of 50 fails, with the procedure's reason put in error.
            Assert.False(manager.PanelistRedemptionSaveforMobileAPI(new PanelistIncentive { PanelistId = panelist, Points = 80, PSCatalogueId = item }, ref error));
            Assert.Equal("Insufficient points.", error);
            // Catalogue id -1 matches no item, so this fails too, and neither failure adds a
            // history row.
            Assert.False(manager.PanelistRedemptionSaveforMobileAPI(new PanelistIncentive { PanelistId = panelist, Points = 10, PSCatalogueId = -1 }, ref error));
            Assert.Equal("Unknown catalogue item.", error);
            Assert.Equal(1, manager.PanelistIncentivesHistoryGet(panelist).Rows.Count);

            // Spending exactly the full balance of 50 succeeds, and error is reset to empty.
            Assert.True(manager.PanelistRedemptionSaveforMobileAPI(new PanelistIncentive { PanelistId = panelist, Points = 50, PSCatalogueId = item }, ref error));
            Assert.Equal("", error);
            Assert.Equal(2, manager.PanelistIncentivesHistoryGet(panelist).Rows.Count);
        }

        [Fact]
        public void SweepstakesEntrySpendsPointsOrReportsTheShortfall()
        {
            int market;
            int panelist = Panelist(out market, 30);
            var manager = new PanelistIncentiveManager();

            // 30 points less a 20-point entry leaves 10, reported as AvailablePoints. A second
            // entry needs 20 against 10 and is expected to come back as a row holding ErrorMessage
            // rather than an exception.
            DataTable entry = manager.PanelistSweepStakesave(panelist, 20, 1);
            Assert.True(Convert.ToInt32(entry.Rows[0]["ID"]) > 0);
            Assert.Equal(10, Convert.ToInt32(entry.Rows[0]["AvailablePoints"]));
            Assert.Equal("Insufficient points.", manager.PanelistSweepStakesave(panelist, 20, 1).Rows[0]["ErrorMessage"]);
        }

        [Fact]
        public void WebApiHistoryReportsMobileVerificationAndThreshold()
        {
            int market;
            // 40 points, a market threshold of 500 and a verified mobile number feed the history
            // row and the two ref outputs checked below.
            int panelist = Panelist(out market, 40, 500, true);
            bool verified = false;
            int threshold = 0;

            DataTable dt = new PanelistIncentiveManager().GetPanelistIncentivesHistoryforWebAPI(panelist, ref verified, ref threshold);

            Assert.Equal(40, Convert.ToInt32(dt.Rows[0]["Points"]));
            Assert.True(verified);
            Assert.Equal(500, threshold);
        }

        [Fact]
        public void VoucherCodesAreImportedAndCounted()
        {
            string code = Db.Unique("V");
            var incentive = new PanelistIncentive
            {
                PanelistVoucherCode = new List<PanelistVoucherCode>
                {
                    new PanelistVoucherCode { Email = "a@example.com", VoucherCode = code, Pin = "1", Amount = 9.5m, ExpiryDate = Day, PSCatalogueID = 3 },
                    new PanelistVoucherCode { Email = "b@example.com", VoucherCode = code, Pin = "2", Amount = 9.5m, ExpiryDate = Day, PSCatalogueID = 3 },
                }
            };

            // Two voucher rows share one code, and the returned count is the number of rows saved.
            Assert.Equal(2, new PanelistIncentiveManager().PanelistIncentiveExcelSave(incentive));
            DataTable stored = Db.Query("SELECT Amount, ExpiryDate FROM PanelistVoucherCode WHERE VoucherCode = @p0", code);
            Assert.Equal(2, stored.Rows.Count);
            Assert.Equal(9.5m, Convert.ToDecimal(stored.Rows[0]["Amount"]));
            Assert.Equal(Day, Convert.ToDateTime(stored.Rows[0]["ExpiryDate"]));

            // An incentive with no voucher list is expected to save nothing and return 0.
            Assert.Equal(0, new PanelistIncentiveManager().PanelistIncentiveExcelSave(new PanelistIncentive()));
        }

        [Fact]
        public void OfflineIncentivesAreImportedAndExported()
        {
            int market;
            int panelist = Panelist(out market);
            var manager = new PanelistIncentiveManager();
            var incentive = new PanelistIncentive
            {
                CreatedBy = 5,
                listPanelistOfflineIncentives = new List<PanelistOfflineIncentives> { new PanelistOfflineIncentives { PanelistID = panelist, Points = 25 } }
            };

            Assert.True(manager.PanelistOfflineIncentiveExcelSave(incentive));
            // The export is asked for the current month, so the imported row is expected to be
            // dated at the time of the save.
            DataRow row = manager.PanelistOfflineIncentivesToExcelConvert(market.ToString(), DateTime.Now.ToString("yyyy-MM")).Rows.Cast<DataRow>().Single();
            Assert.Equal(panelist, Convert.ToInt32(row["PanelistID"]));
            Assert.Equal(25, Convert.ToInt32(row["Points"]));

            // A null incentive is expected to return false rather than throw.
            Assert.False(manager.PanelistOfflineIncentiveExcelSave(null));
        }
    }
}
