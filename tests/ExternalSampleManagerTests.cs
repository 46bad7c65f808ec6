/*
 * Saves an external sample through ExternalSampleManager, saves it again under the returned id as
 * an update, then reads it back by id and by vendor and project. The id string from the first save
 * links every later call, so the steps must run in this order.
 */
using System;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class ExternalSampleManagerTests
    {
        [Fact]
        public void ExternalSampleSaveMakesTheSampleThatGetAndVendorDetailsRead()
        {
            var m = new ExternalSampleManager();
            int project = Db.Insert("INSERT INTO Project (ProjectName) VALUES (@p0)", Db.Unique("P"));
            // A random vendor id from a high range lets GetExternalVendorSampleDetails find just
            // this sample, so Single() below can hold.
            int vendor = new Random().Next(1000000, int.MaxValue);
            var sample = new ExternalSample { ExternalVendorId = vendor, ProjectId = project, SampleName = Db.Unique("ext"), ExternalVendorCompletesLink = "http://v/c",
                clientqualityfail = "http://v/q", panelduplicatelink = "http://v/d", StatusId = 1, CostPerInterview = 2.5m, IsRedirectToPartner = true, CreatedBy = 1 };

            string id = m.ExternalSampleSave(sample);
            Assert.Equal(project, Convert.ToInt32(Db.Query("SELECT s.ProjectId FROM ProjectSample s WHERE s.ID = @p0 AND s.IsExternal", id).Rows[0][0]));
            // Setting ProjectSampleId turns the next save into an update, and the test expects the
            // same id back rather than a new row.
            sample.ProjectSampleId = int.Parse(id);
            sample.SampleName = Db.Unique("renamed");
            Assert.Equal(id, m.ExternalSampleSave(sample));

            DataRow row = m.ExternalSampleGet(int.Parse(id)).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { sample.SampleName, "http://v/c", "http://v/q", "http://v/d", 2.5m, true },
                new[] { row["SampleName"], row["ExternalVendorCompletesLink"], row["clientqualityfail"], row["panelduplicatelink"], row["CostPerInterview"], Convert.ToBoolean(row["IsRedirectToPartner"]) });
            Assert.Equal(id, m.GetExternalVendorSampleDetails(vendor, project).Rows.Cast<DataRow>().Single()["ProjectSampleId"].ToString());
            // A null sample is expected to give an empty string rather than an exception.
            Assert.Equal("", m.ExternalSampleSave(null));
        }
    }
}
