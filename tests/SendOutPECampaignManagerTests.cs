/*
 * Covers SendOutPECampaignManager: creating or updating a send-out, then inviting panelists either
 * through a market filter or through an ad hoc list. It then follows those invitations through
 * encrypted ids, mail placeholders, sent results and opens. Each invite call takes the id
 * SendOutSave returned and gives back the invited rows with PanelistId and PanelistCampaignID,
 * which the later calls build on.
 */
using System;
using System.Data;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class SendOutPECampaignManagerTests
    {
        /// <summary>
        /// Builds a one-column int table of the given ids, the shape that the ad hoc invite and
        /// sent-result calls take.
        /// </summary>
        static DataTable Ids(string column, params object[] ids)
        {
            DataTable table = new DataTable();
            table.Columns.Add(column, typeof(int));
            foreach (object id in ids) table.Rows.Add(id);
            return table;
        }

        /// <summary>
        /// Sorted so the checks do not depend on the order rows come back in.
        /// </summary>
        static int[] Panelists(DataTable invited)
        {
            return invited.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["PanelistId"])).OrderBy(i => i).ToArray();
        }

        [Fact]
        public void SendOutSaveCreatesTheSendOutAndKeepsItsIdOnUpdate()
        {
            SendOutPECampaignManager manager = new SendOutPECampaignManager();
            // An id of 0 asks for a new send-out and returns its new id.
            int id = manager.SendOutSave(31, 5, 0);
            Assert.True(id > 0);
            // Passing the existing id updates that row in place and returns the same id, with the
            // campaign now 32.
            Assert.Equal(id, manager.SendOutSave(32, 5, id));
            Assert.Equal(32, Convert.ToInt32(Db.Query("SELECT PECampaignID FROM SendOutPECampaign WHERE ID = @p0", id).Rows[0][0]));
        }

        [Fact]
        public void PESendOutInvitesTheMarketsPanelistsMatchingTheFilter()
        {
            int market = Db.Insert("INSERT INTO Market (MarketName) VALUES (@p0)", Db.Unique("M"));
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName, MarketId) VALUES (@p0, @p1)", Db.Unique("C"), market);
            string sql = "INSERT INTO Panelist (Email, MarketId, CreatedDate) VALUES (@p0, @p1, @p2)";
            int early = Db.Insert(sql, Db.Unique("p") + "@x.org", market, new DateTime(2020, 1, 10));
            int late = Db.Insert(sql, Db.Unique("p") + "@x.org", market, new DateTime(2021, 6, 1));
            // Joined inside 2020 but has already completed the campaign.
            int filled = Db.Insert(sql, Db.Unique("p") + "@x.org", market, new DateTime(2020, 2, 1));
            Db.Insert("INSERT INTO PanelistCampaign (PanelistId, CampaignId, Status) VALUES (@p0, @p1, 'Completed')", filled, campaign);
            SendOutPECampaignManager manager = new SendOutPECampaignManager();

            int first = manager.SendOutSave(campaign, 1, 0);
            // Dates cover 2020 and the last flag is false. Late joined in 2021 and filled has
            // completed, so only early is invited.
            DataTable invited = manager.PanelistCampaignPESendOutSave(first, campaign, -1, new DateTime(2020, 1, 1), new DateTime(2020, 12, 31), false);
            Assert.Equal(new[] { early }, Panelists(invited));
            DataRow filter = Db.Query("SELECT * FROM SendOutPECampaign WHERE ID = @p0", first).Rows[0];
            Assert.Equal(new DateTime(2020, 1, 1), filter["DateOfJoiningStart"]);
            // The filter is kept on the send-out row; -1 for the reminder limit is stored as NULL.
            Assert.Equal(DBNull.Value, filter["MaxNumberOfRemindersSent"]);

            // No bounds: -1 and MinValue go as NULL; those who filled the campaign are in when asked for.
            int second = manager.SendOutSave(campaign, 1, 0);
            Assert.Equal(new[] { early, late, filled }.OrderBy(i => i), Panelists(manager.PanelistCampaignPESendOutSave(second, campaign, -1, DateTime.MinValue, DateTime.MinValue, true)));
            Assert.Equal(DBNull.Value, Db.Query("SELECT DateOfJoiningStart FROM SendOutPECampaign WHERE ID = @p0", second).Rows[0][0]);

            // At most one earlier invitation: only the late joiner, invited once so far.
            int third = manager.SendOutSave(campaign, 1, 0);
            // Early was already invited by both earlier send-outs, so a limit of one earlier
            // invitation leaves it out.
            Assert.Equal(new[] { late }, Panelists(manager.PanelistCampaignPESendOutSave(third, campaign, 1, DateTime.MinValue, DateTime.MinValue, true)));
        }

        [Fact]
        public void AdhocSendOutIsListedEncryptedMailedAndOpened()
        {
            // This URL is what the mail placeholders return below.
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName, CampaignURL) VALUES (@p0, 'http://c')", Db.Unique("C"));
            int a = Db.Insert("INSERT INTO Panelist (Email, FirstName) VALUES (@p0, 'Ann')", Db.Unique("p") + "@x.org");
            int b = Db.Insert("INSERT INTO Panelist (Email, FirstName) VALUES (@p0, 'Bob')", Db.Unique("p") + "@x.org");
            SendOutPECampaignManager manager = new SendOutPECampaignManager();
            int sendOut = manager.SendOutSave(campaign, 1, 0);

            DataTable invited = manager.PEAdhocSendOutSave(sendOut, campaign, Ids("PanelistID", a, b));
            Assert.Equal(new[] { a, b }, Panelists(invited));
            // PanelistIDBySendOut joins the invited ids into one comma-separated string in the
            // first cell.
            Assert.Equal(a + "," + b, manager.PanelistIDBySendOut(sendOut).Rows[0][0]);
            Assert.Equal(2, Convert.ToInt32(manager.PECampaignSendOutCountBySendOutID(sendOut).Rows[0][0]));

            int pcA = Convert.ToInt32(invited.Rows[0]["PanelistCampaignID"]);
            int pcB = Convert.ToInt32(invited.Rows[1]["PanelistCampaignID"]);
            DataTable encrypted = new DataTable();
            encrypted.Columns.Add("PanelistCampaignID", typeof(int));
            encrypted.Columns.Add("EncryptedID", typeof(string));
            encrypted.Rows.Add(pcA, "encA");
            Assert.True(manager.EncryptedIDSave(encrypted));
            // Only pcA was given an encrypted id, and the first listed panelist shows encA.
            Assert.Equal("encA", manager.SendOutPanelistListGet(campaign, sendOut).Rows[0]["EncryptedID"]);

            // An Emails row tied to the send-out lets the placeholders be fetched by email id, one
            // row per invited panelist.
            int email = Db.Insert("INSERT INTO Emails (SendOutPEId, Name) VALUES (@p0, 'invite')", sendOut);
            DataTable placeholders = manager.SendOutPEMailPlaceholdersGet(email);
            Assert.Equal(new[] { "Ann", "Bob" }, placeholders.Rows.Cast<DataRow>().Select(r => r["FirstName"]));
            Assert.Equal("http://c", placeholders.Rows[0]["CampaignURL"]);

            // Sent mails leave the to-send list; the other procedure records alike.
            Assert.True(manager.SendOutEmailSentResultSave(9, Ids("PanelistCampaignID", pcA), true));
            Assert.Equal(new[] { b }, Panelists(manager.SendOutPanelistListGet(campaign, sendOut)));
            Assert.True(manager.SendOutEmailSentResultSave_SYMELOR(9, Ids("PanelistCampaignID", pcB), true));
            Assert.Equal(0, manager.SendOutPanelistListGet(campaign, sendOut).Rows.Count);
            // The schedule id 9 passed to the save is written onto the panelist's invitation row.
            Assert.Equal(9, Convert.ToInt32(Db.Query("SELECT EmailScheduleID FROM PanelistCampaign WHERE ID = @p0", pcB).Rows[0][0]));

            Assert.True(manager.IsEmailOpenedUpdatePE(pcA));
            Assert.True(Convert.ToBoolean(Db.Query("SELECT IsEmailOpened FROM PanelistCampaign WHERE ID = @p0", pcA).Rows[0][0]));
        }

        [Fact]
        public void PanelistForScheduleGetListsTheSamplesPanelists()
        {
            // A sample id apart from the small fixed ones other classes give their survey entries.
            int sample = new System.Random().Next(100000000, 1000000000);
            // Inserted through Query with an explicit ID, because the id is chosen here rather
            // than generated.
            Db.Query("INSERT INTO ProjectSample (ID, ProjectId) VALUES (@p0, 1)", sample);
            int panelist = Db.Insert("INSERT INTO Panelist (Email) VALUES (@p0)", Db.Unique("p") + "@x.org");
            // This PanelistSurvey row is what places the panelist in the sample.
            Db.Insert("INSERT INTO PanelistSurvey (PanelistId, SampleId) VALUES (@p0, @p1)", panelist, sample);

            Assert.Equal(new[] { panelist }, Panelists(new SendOutPECampaignManager().PanelistForScheduleGet(sample)));
        }
    }
}
