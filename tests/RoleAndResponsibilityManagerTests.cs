/*
 * Checks that GetRolesandResponsibility lists the stored lines by inserting one uniquely worded
 * responsibility and finding exactly one row with its id and text.
 */
using System.Data;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class RoleAndResponsibilityManagerTests
    {
        [Fact]
        public void GetRolesandResponsibilityListsTheStoredLines()
        {
            string text = Db.Unique("Responsibility");
            int id = Db.Insert("INSERT INTO RolesandResponsibilities (RolesAndResponsibilities, IsBArole) VALUES (@p0, 1)", text);

            DataRow row = new RoleAndResponsibilityManager().GetRolesandResponsibility().Rows.Cast<DataRow>().Single(r => (int)r["ID"] == id);
            Assert.Equal(text, row["RolesAndResponsibilities"]);
        }
    }
}
