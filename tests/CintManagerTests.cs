/*
 * Checks that GetProjetIdByUniqueId finds a PanelistSurvey row by UniqueId and returns an
 * encrypted PID query string whose value is empty when no row matches.
 */
using PMSBL.Manager;
using PMSLIB;
using Xunit;

namespace PMSBL.Tests
{
    public class CintManagerTests
    {
        [Fact]
        public void GetProjetIdByUniqueIdEncryptsTheProjectIdOrAnEmptyOne()
        {
            string unique = Db.Unique("cint");
            Db.Query("INSERT INTO PanelistSurvey (PanelistId, ProjectId, UniqueId) VALUES (1, 4242, @p0)", unique);

            Assert.Equal("PID=4242", EncryptedQueryString.Decrypt(new CintManager().GetProjetIdByUniqueId(unique)));
            Assert.Equal("PID=", EncryptedQueryString.Decrypt(new CintManager().GetProjetIdByUniqueId(unique + "x")));
        }
    }
}
