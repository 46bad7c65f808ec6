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
            int year = new Random().Next(3000, 9000);
            int second = Db.Insert("INSERT INTO Bid (OppurtunityName, CreatedDate) VALUES ('b', @p0)", new DateTime(year, 4, 20));
            int first = Db.Insert("INSERT INTO Bid (OppurtunityName, CreatedDate) VALUES ('a', @p0)", new DateTime(year, 4, 2));

            var manager = new RfpReportManager();
            Assert.Equal(first, manager.getreport(year, 4).ID);
            Assert.Equal(0, manager.getreport(year, 5).ID);
        }
    }
}
