/*
 * Checks that GetPanelistNotificationIds reads the app device ids and types for a comma-separated
 * list of panelist ids.
 */
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PanelistTPSAPPDeviceManagerTests
    {
        [Fact]
        public void GetPanelistNotificationIdsGivesTheActiveDevicesOfTheListedPanelists()
        {
            int first = Db.Insert("INSERT INTO Panelist (Email) VALUES (@p0)", Db.Unique("n"));
            int second = Db.Insert("INSERT INTO Panelist (Email) VALUES (@p0)", Db.Unique("n"));
            // The inactive device z is seeded to show that only rows with IsActive 1 come back, x
            // before y.
            Db.Query("INSERT INTO PanelistTPSAppDeviceIds (PanelistId, AppDeviceTypeID, AppDeviceID, IsActive) VALUES (@p0, 1, 'x', 1), (@p1, 2, 'y', 1), (@p1, 2, 'z', 0)", first, second);

            var devices = new PanelistTPSAPPDeviceManager().GetPanelistNotificationIds(first + "," + second);

            Assert.Equal(new[] { "x", "y" }, devices.Select(d => d.AppDeviceID));
            Assert.Equal(2, devices[1].AppDeviceTypeID);
        }
    }
}
