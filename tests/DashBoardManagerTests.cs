/*
 * Checks DashBoardManager's bid search and revision list. The bids are inserted with fixed
 * creation dates, so each filter has a known outcome.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class DashBoardManagerTests
    {
        [Fact]
        public void GetSearchListAppliesEachGivenFilter()
        {
            string name = Db.Unique("Opportunity");
            int old = Db.Insert("INSERT INTO Bid (OppurtunityName, ClientName, CreatedDate) VALUES (@p0, 'Acme', '2001-01-10')", name);
            int recent = Db.Insert("INSERT INTO Bid (OppurtunityName, ClientName, CreatedDate) VALUES (@p0, 'Other', '2001-03-10')", name);

            // Runs the search with the given named filters and returns the BidID column in result
            // order.
            List<int> Search(params KeyValuePair<string, object>[] filters)
            {
                return new DashBoardManager().GetSearchList(filters.ToList()).Rows.Cast<DataRow>().Select(r => (int)r["BidID"]).ToList();
            }
            var byName = new KeyValuePair<string, object>("@OppurtunityName", name);
            // The name filter alone matches both bids, with the newer one first.
            Assert.Equal(new List<int> { recent, old }, Search(byName));
            Assert.Equal(new List<int> { old }, Search(byName, new KeyValuePair<string, object>("@ClientName", "Acme")));
            // A from-date between the two creation dates keeps only the later bid.
            Assert.Equal(new List<int> { recent }, Search(byName, new KeyValuePair<string, object>("@BidCreationFromDate", new DateTime(2001, 2, 1))));
            // A to-date equal to the older bid's creation day still includes that bid, so the
            // bound is inclusive; Keyword also matches on the opportunity name.
            Assert.Equal(new List<int> { old }, Search(new KeyValuePair<string, object>("@Keyword", name), new KeyValuePair<string, object>("@BidCreationToDate", new DateTime(2001, 1, 10))));
        }

        [Fact]
        public void GetRevisionsReturnsTheBidsRevisionsInOrder()
        {
            int bid = Db.Insert("INSERT INTO Bid (OppurtunityName) VALUES (@p0)", Db.Unique("Bid"));
            // The revisions are inserted as 2 then 1, so the ascending result shows that
            // GetRevisions sorts by revision number rather than by insertion order.
            Db.Insert("INSERT INTO BidRevision (BidID, RevisionNo) VALUES (@p0, 2), (@p0, 1)", bid);

            var revisions = new DashBoardManager().GetRevisions(bid).Rows.Cast<DataRow>().Select(r => (int)r["RevisionNo"]).ToList();
            Assert.Equal(new List<int> { 1, 2 }, revisions);
        }
    }
}
