/*
 * Tests PanelistCampaignManager two ways. The first saves a panelist's campaign link, updates the
 * same record and reads it filtered and unfiltered. The second reads the DOI reminder data set,
 * which lists unconfirmed panelists and hands back the portal URL through a ref argument.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PanelistCampaignManagerTests
    {
        [Fact]
        public void PanelistCampaignSaveStoresTheLinkAndGetFindsIt()
        {
            int panelist = Db.Insert("INSERT INTO Panelist (Email) VALUES (@p0)", Db.Unique("p") + "@x.org");
            PanelistCampaignManager manager = new PanelistCampaignManager();

            PanelistCampaign saved = manager.PanelistCampaignSave(new PanelistCampaign { PanelistId = panelist, CampaignId = 12 });
            Assert.True(saved.ID > 0);
            saved.CampaignId = 13;
            // A save with an existing ID is expected to update that record and return it with the
            // same ID.
            Assert.Equal(saved.ID, manager.PanelistCampaignSave(saved).ID);

            // This filter key carries the @ sign, unlike the filter keys the other managers take.
            PanelistCampaign read = manager.PanelistCampaignGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@PanelistId", panelist) }).Single(p => p.ID == saved.ID);
            Assert.Equal(saved.ID, read.ID);
            Assert.Equal(13, read.CampaignId);
            Assert.Contains(manager.PanelistCampaignGet(), p => p.ID == saved.ID);
        }

        [Fact]
        public void DOIReminderDataListsUnconfirmedPanelistsAndThePortalUrl()
        {
            string url = "http://" + Db.Unique("portal");
            Db.Insert("INSERT INTO Settings (`Key`, Value) VALUES ('PortalUrl', @p0)", url);
            int open = Db.Insert("INSERT INTO Panelist (Email, IsDOI) VALUES (@p0, 0)", Db.Unique("p") + "@x.org");
            int done = Db.Insert("INSERT INTO Panelist (Email, IsDOI) VALUES (@p0, 1)", Db.Unique("p") + "@x.org");
            string portal = null;

            // portal starts as null and is expected to be filled through ref with the PortalUrl
            // setting.
            DataSet data = new PanelistCampaignManager().GetDOIReminderMailsData(ref portal);

            Assert.Equal(url, portal);
            var ids = data.Tables[0].Rows.Cast<DataRow>().Select(r => System.Convert.ToInt32(r["PanelistId"])).ToList();
            Assert.Contains(open, ids);
            Assert.DoesNotContain(done, ids);
        }
    }
}
