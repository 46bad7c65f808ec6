/*
 * Tests PanelistSessionManager against the test database. One test saves a session row under its
 * session id and reads it back through a column filter. The other lists the device ids of the
 * panelists named in a comma-separated id string. Rows are seeded through the Db helper, and
 * Db.Unique keeps keys apart between runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PanelistSessionManagerTests
    {
        [Fact]
        public void PanelistSessionSaveStoresBySessionIdAndGetReadsItBack()
        {
            string session = Db.Unique("S");
            var manager = new PanelistSessionManager();

            PanelistSession saved = manager.PanelistSessionSave(new PanelistSession { PSessionId = session, IP = "1.2.3.4", PanelistId = 5 });
            // A second save with the same PSessionId changes the first row instead of adding one.
            // The Get below finds a single row with the first save's ID and the new DeviceId, and
            // PanelistId 5 is kept although this call leaves it unset.
            manager.PanelistSessionSave(new PanelistSession { PSessionId = session, IP = "1.2.3.4", DeviceId = "dev" });

            PanelistSession read = manager.PanelistSessionGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("PSessionId", session) }).Single();
            Assert.Equal(saved.ID, read.ID);
            Assert.Equal("dev", read.DeviceId);
            Assert.Equal(5, read.PanelistId);
            // The save fills SessionStart even though neither call set it.
            Assert.NotNull(read.SessionStart);

            // A session's end and logout message come back with it.
            Db.Query("UPDATE PanelistSession SET SessionEnd = '2024-02-03 04:05:06', LogoutMessage = 'bye' WHERE PSessionId = @p0", session);
            read = manager.PanelistSessionGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("PSessionId", session) }).Single();
            Assert.Equal(new DateTime(2024, 2, 3, 4, 5, 6), read.SessionEnd);
            Assert.Equal("bye", read.LogoutMessage);
        }

        [Fact]
        public void GetPanelistDeviceIDGivesTheDevicesOfTheListedPanelists()
        {
            int first = Db.Insert("INSERT INTO Panelist (Email) VALUES (@p0)", Db.Unique("d"));
            int second = Db.Insert("INSERT INTO Panelist (Email) VALUES (@p0)", Db.Unique("d"));
            // Four sessions: the first panelist has device a twice, and the second has b and NULL.
            // The expected result shows that duplicates collapse to one and NULL devices are
            // dropped.
            Db.Query("INSERT INTO PanelistSession (PanelistId, DeviceId) VALUES (@p0, 'a'), (@p0, 'a'), (@p1, 'b'), (@p1, NULL)", first, second);

            // The ids go in as one string joined by a comma and a space.
            var devices = new PanelistSessionManager().GetPanelistDeviceID(first + ", " + second);

            Assert.Equal(new[] { "a", "b" }, devices.Select(d => d.DeviceId));
            // An id that matches no panelist gives an empty list, not null.
            Assert.Empty(new PanelistSessionManager().GetPanelistDeviceID("-1"));
        }
    }
}
