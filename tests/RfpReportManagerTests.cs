/*
 * Checks that getreport returns the earliest bid created in a given year and month, and a report
 * with ID 0 for a month without bids.
 */
using System;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class RfpReportManagerTests
    {
        [Fact]
        public void GetreportGivesTheMonthsFirstBidAndNothingForAnEmptyMonth()
        {
            // A random far-future year keeps other bids out of the months checked.
            int year = new Random().Next(3000, 9000);
            // Inserted first but dated April 20, so it must lose to the April 2 bid inserted after
            // it: the pick goes by date, not insertion order.
            int second = Db.Insert("INSERT INTO Bid (OppurtunityName, CreatedDate) VALUES ('b', @p0)", new DateTime(year, 4, 20));
            int first = Db.Insert("INSERT INTO Bid (OppurtunityName, ClientName, CreatedDate) VALUES ('a', 'Acme', @p0)", new DateTime(year, 4, 2));

            var manager = new RfpReportManager();
            var report = manager.getreport(year, 4);
            Assert.Equal(first, report.ID);
            Assert.Equal("a", report.OppurtunityName);
            Assert.Equal("Acme", report.ClientName);
            Assert.Equal(0, manager.getreport(year, 5).ID);
        }
    }
}
