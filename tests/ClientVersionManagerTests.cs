/*
 * Checks that ClientVersionManager.GetClientData gathers a bid, found by its UniqueId, into a
 * DataSet of four tables: costing, other costs, roles and documents. It also hands the bid's
 * TypeOfStudyID back through the ref argument. The first test inserts each linked row by hand, so
 * every table has one known row. The second test shows that an unknown id sets the ref value to 0
 * and leaves the first table empty.
 */
using System;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class ClientVersionManagerTests
    {
        [Fact]
        public void GetClientDataReturnsTheBidAndItsTypeOfStudy()
        {
            string uniqueId = Guid.NewGuid().ToString();
            int bid = Db.Insert("INSERT INTO Bid (UniqueId, TypeOfStudyID, RfpDescription) VALUES (@p0, 4, 'desc')", uniqueId);
            string market = Db.Unique("M");
            int marketId = Db.Insert("INSERT INTO Market (MarketName) VALUES (@p0)", market);
            // The costing figures are inserted as quoted text, and the assertion below expects
            // them back as the same strings, such as 12.5 and 1250.
            Db.Query("INSERT INTO BidStandardTemplate (BidID, MarketID, AudienceSegment, IR, CompletesRequired, LOIinminutes, CPI, TotalCosts) VALUES (@p0, @p1, 'IT heads', '20', '100', '15', '12.5', '1250')", bid, marketId);
            int complexity = Db.Insert("INSERT INTO Complexity (ComplexityName) VALUES ('High')");
            Db.Query("INSERT INTO BidOtherCost (BidID, CostID, NumberOfWords, ComplexityID, TotalCost) VALUES (@p0, 2, 900, @p1, 300)", bid, complexity);
            int role = Db.Insert("INSERT INTO RolesandResponsibilities (RolesAndResponsibilities) VALUES ('Scripting')");
            Db.Query("INSERT INTO BidRolesAndResponsibilities (BidID, RolesAndResponsibilitiesID) VALUES (@p0, @p1)", bid, role);
            int doc = Db.Insert("INSERT INTO DocumentsLibrary (DocumentsLink) VALUES ('http://docs/1')");
            Db.Query("INSERT INTO BidDocumentLibrary (BidID, DocumentsLinkID) VALUES (@p0, @p1)", bid, doc);
            // The ref argument is overwritten with the bid's TypeOfStudyID, which is 4 here.
            int typeofstudy = 0;

            var data = new ClientVersionManager().GetClientData(uniqueId, ref typeofstudy);

            Assert.Equal(4, typeofstudy);
            var costing = data.Tables[0].Rows[0];
            Assert.Equal(bid, Convert.ToInt32(costing["ID"]));
            // Market comes back as the market's name, joined through MarketID, and the
            // AudienceSegment column is read under the name AudienceorSegment.
            Assert.Equal(new object[] { market, "IT heads", "20", "100", "15", "12.5", "1250" },
                new[] { "Market", "AudienceorSegment", "IR", "CompletesRequired", "LOIinminutes", "CPI", "TotalCosts" }.Select(c => costing[c]));
            // The cost row stores a ComplexityID, but the result carries the complexity's name,
            // High.
            Assert.Equal("High", data.Tables[1].Rows[0]["Complexity"]);
            Assert.Equal(900, Convert.ToInt32(data.Tables[1].Rows[0]["NumberOfWords"]));
            // The roles and documents tables likewise hold the linked names and links rather than
            // the bid's foreign-key ids.
            Assert.Equal("Scripting", data.Tables[2].Rows[0]["RolesAndResponsibilities"]);
            Assert.Equal("http://docs/1", data.Tables[3].Rows[0]["DocumentsLink"]);
        }

        [Fact]
        public void GetClientDataForAnUnknownIdGivesNoRowsAndZero()
        {
            // Starting from 9 shows that the method sets the ref value to 0 when no bid matches.
            int typeofstudy = 9;

            var data = new ClientVersionManager().GetClientData(Guid.NewGuid().ToString(), ref typeofstudy);

            Assert.Equal(0, typeofstudy);
            Assert.Equal(0, data.Tables[0].Rows.Count);
        }
    }
}
