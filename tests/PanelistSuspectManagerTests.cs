/*
 * Follows the suspect-panelist flow of PanelistSuspectManager. An Excel-style batch is saved, and
 * the saved rows make up the mailing list. Marking a row as mailed then takes it off that list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PanelistSuspectManagerTests
    {
        [Fact]
        public void SuspectsAreSavedMailedAndMarkedSent()
        {
            string email = Db.Unique("sus") + "@example.org";
            int id = Db.Insert("INSERT INTO Panelist (Email) VALUES (@p0)", email);
            var manager = new PanelistSuspectManager();

            DataSet result = manager.PanelistSuspectExcelSave(new List<PanelistSuspectCS> {
                new PanelistSuspectCS { PanelistId = id, Remark = "speeder", SuspectedByClientName = "Client", CreatedBy = 1, CreatedDate = DateTime.Now },
                new PanelistSuspectCS { PanelistId = -1, Remark = "unknown" } });
            // The first result table holds the rows saved for existing panelists. The second holds
            // the ids that matched no panelist, here -1.
            Assert.Equal(id, result.Tables[0].Rows.Cast<DataRow>().Single()["Panelistid"]);
            Assert.Equal(-1, result.Tables[1].Rows.Cast<DataRow>().Single()["Panelistid"]);

            DataTable toMail = manager.PanelistSuspectedgetForSendingmail();
            DataRow mine = toMail.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["PanelistId"]) == id);
            Assert.Equal(email, mine["Email"]);
            Assert.Equal("Client", mine["SuspectedBy"]);

            // Clone copies only the schema, so the table sent to the status update carries just
            // this test's row.
            DataTable sent = toMail.Clone();
            sent.ImportRow(mine);
            Assert.True(manager.PanelistSuspectisMailSentStatusUpdate(sent));
            Assert.DoesNotContain(manager.PanelistSuspectedgetForSendingmail().Rows.Cast<DataRow>(), r => Convert.ToInt32(r["PanelistId"]) == id);
            // An empty table with the same columns makes the status update return false.
            Assert.False(manager.PanelistSuspectisMailSentStatusUpdate(sent.Clone()));
        }
    }
}
