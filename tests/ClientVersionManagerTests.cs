using System;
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
            int typeofstudy = 0;

            var data = new ClientVersionManager().GetClientData(uniqueId, ref typeofstudy);

            Assert.Equal(4, typeofstudy);
            Assert.Equal(bid, Convert.ToInt32(data.Tables[0].Rows[0]["ID"]));
        }

        [Fact]
        public void GetClientDataForAnUnknownIdGivesNoRowsAndZero()
        {
            int typeofstudy = 9;

            var data = new ClientVersionManager().GetClientData(Guid.NewGuid().ToString(), ref typeofstudy);

            Assert.Equal(0, typeofstudy);
            Assert.Equal(0, data.Tables[0].Rows.Count);
        }
    }
}
