/*
 * Checks the RfpManager lookups behind the RFP form: the autofill details of one stored client,
 * the account entity list and the bid executive list, each found by the id or unique name stored
 * first.
 */
using System.Data;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class RfpManagerTests
    {
        [Fact]
        public void RfpFormSourcesListTheStoredAccountEntitiesAndExecutives()
        {
            string client = Db.Unique("Client");
            int id = AccountEntityManagerTests.SaveClient(client);
            string executive = Db.Unique("Executive");
            Db.Insert("INSERT INTO BidExecutive (BidExecutiveName) VALUES (@p0)", executive);
            var manager = new RfpManager();

            // Pune and Lee are the city and account lead of the client SaveClient stores; Rows[0]
            // needs at least one row back.
            DataRow details = manager.autofillbasedonaccountentity(id).Rows[0];
            Assert.Equal("Pune", details["City"]);
            Assert.Equal("Lee", details["AccountLeadName"]);
            Assert.Contains(manager.FillaccountentityfromDB().Rows.Cast<DataRow>(), r => (int)r["ID"] == id);
            Assert.Contains(manager.FillbidexecutivenamefromDB().Rows.Cast<DataRow>(), r => (string)r["BidExecutiveName"] == executive);
        }
    }
}
