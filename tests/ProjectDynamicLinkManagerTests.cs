/*
 * Follows client-supplied dynamic links for a project. A batch is saved through its nested
 * ProjectDynamicTableType list and then downloaded in order with its used flags. Its unused client
 * ids are then offered to a sample draw through ProjectSampleManager.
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
    public class ProjectDynamicLinkManagerTests
    {
        [Fact]
        public void SavedLinksAreDownloadedAndTheUnusedOnesHandedOutForADraw()
        {
            // The project comes from the helper shared with ProjectSampleManagerTests.
            int project = ProjectSampleManagerTests.NewProject();
            string id1 = Db.Unique("L"), id2 = Db.Unique("L");
            var batch = new ProjectDynamicLink
            {
                ProjectDynamicTableType = new List<ProjectDynamicLink>
                {
                    new ProjectDynamicLink { ProjectId = project, DynamicLink = "http://c.test/1", IDsLinkByClient = id1, CreatedBy = 4, CreatedDate = DateTime.Now },
                    new ProjectDynamicLink { ProjectId = project, DynamicLink = "http://c.test/2", IDsLinkByClient = id2, IsUsed = true, CreatedBy = 4 },
                }
            };

            // The save returns the stored rows, whose client ids come back in batch order.
            DataTable saved = new ProjectDynamicLinkManager().ProjectDynamicLinkLSave(batch);
            Assert.Equal(new[] { id1, id2 }, saved.Rows.Cast<DataRow>().Select(r => r["IDsLinkByClient"].ToString()));

            DataTable download = new ProjectDynamicLinkManager().ProjectDynamicLinksDownload(project);
            Assert.Equal(new[] { "http://c.test/1", "http://c.test/2" }, download.Rows.Cast<DataRow>().Select(r => r["DynamicLink"].ToString()));
            // The second link keeps the IsUsed flag it was saved with.
            Assert.Equal(new[] { false, true }, download.Rows.Cast<DataRow>().Select(r => Convert.ToBoolean(r["IsUsed"])));

            // The draw takes the client's unused ids, at most the sample size.
            DataTable free = new ProjectSampleManager().IdsAndLinkbyCientGet(project, 5, 0);
            // With sample size 5 and sample 0, only id1 comes back, since id2 was saved as used.
            Assert.Equal(id1, free.Rows.Cast<DataRow>().Single()["IDsLinkByClient"]);

            // A batch without its list is logged; nothing is saved.
            Assert.Empty(new ProjectDynamicLinkManager().ProjectDynamicLinkLSave(new ProjectDynamicLink()).Rows);
            // A null batch gives the same empty table.
            Assert.Empty(new ProjectDynamicLinkManager().ProjectDynamicLinkLSave(null).Rows);
        }
    }
}
