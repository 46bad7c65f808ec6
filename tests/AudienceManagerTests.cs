/*
 * Checks AudienceManager's readers of the Audience table: FillddlnichefromDB must list an inserted
 * audience with its ID and GroupID, and GetAudience must give only the asked audience for an ID
 * and, with no argument, a list that includes others.
 */
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class AudienceManagerTests
    {
        [Fact]
        public void FillddlnichefromDBListsTheAudiences()
        {
            string name = Db.Unique("Aud");
            int id = Db.Insert("INSERT INTO Audience (AudienceName, GroupID) VALUES (@p0, 2)", name);

            var audience = new AudienceManager().FillddlnichefromDB().Single(a => a.AudienceName == name);

            Assert.Equal(id, audience.AudienceID);
            Assert.Equal(2, audience.GroupID);
        }

        [Fact]
        public void GetAudienceGivesAllOrTheOneAsked()
        {
            int first = Db.Insert("INSERT INTO Audience (AudienceName, GroupID) VALUES (@p0, 1)", Db.Unique("Aud"));
            int second = Db.Insert("INSERT INTO Audience (AudienceName, GroupID) VALUES (@p0, 1)", Db.Unique("Aud"));
            var manager = new AudienceManager();

            // Comparing with a one-element array fails if any other audience comes back for the
            // ID.
            Assert.Equal(new[] { first }, manager.GetAudience(first).Select(a => a.AudienceID));
            Assert.Contains(manager.GetAudience(), a => a.AudienceID == second);
        }
    }
}
