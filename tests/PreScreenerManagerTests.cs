/*
 * Covers PreScreenerManager: saving and updating pre-screeners, the lookups by id, name and
 * project, storing the questionnaire XML, and recording a panelist's testing status in
 * PanelistSurvey. A lookup by id can also take a panelist unique id. It then returns a
 * pre-screener with a null name when the panelist's survey is in another project or the
 * pre-screener is inactive.
 */
using System;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PreScreenerManagerTests
    {
        [Fact]
        public void SaveAndTheListsReadThePreScreener()
        {
            string name = Db.Unique("PS");
            // A random project number far above the seeded ids keeps the project lookups down to
            // this test's two pre-screeners.
            int project = new Random().Next(1000000, int.MaxValue);
            var manager = new PreScreenerManager();
            int id = manager.PreScreenerSave(new PreScreener { PreScreenerName = name, ProjectID = project, IsActive = true, PreScreenerTestLink = "http://t" });
            int inactive = manager.PreScreenerSave(new PreScreener { PreScreenerName = name + "x", ProjectID = project, IsActive = false });
            Assert.True(id > 0);

            Assert.Equal(name, manager.PreScreenerGetByPreScreenerId(id, true).PreScreenerName);
            string uid = Db.Unique("U"), other = Db.Unique("U");
            // uid is entered in this test's project and other in project 1, so the two lookups
            // below differ only in the panelist's project.
            Db.Query("INSERT INTO PanelistSurvey (UniqueId, ProjectId) VALUES (@p0, @p1), (@p2, 1)", uid, project, other);
            Assert.Equal(name, manager.PreScreenerGetByPreScreenerId(id, true, uid).PreScreenerName);
            // A lookup that finds nothing returns an object with a null name, not null itself.
            Assert.Null(manager.PreScreenerGetByPreScreenerId(id, true, other).PreScreenerName);
            Assert.Null(manager.PreScreenerGetByPreScreenerId(inactive, true, uid).PreScreenerName);
            // Both the name and project lists give the two pre-screeners in the order they were
            // saved. Only GetActivePreScreenerByProjectId drops the inactive one.
            Assert.Equal(new[] { id, inactive }, manager.PreScreenerGetByName(name).Select(p => p.PreScreenerID));
            Assert.Equal(new[] { id, inactive }, manager.PreScreenerGetByProjectId(project).Select(p => p.PreScreenerID));
            Assert.Equal(new[] { id }, manager.GetActivePreScreenerByProjectId(project).Select(p => p.PreScreenerID));
            Assert.Contains(manager.PreScreenerGet(), p => p.PreScreenerID == id);

            // Saving with an existing PreScreenerID updates that row and returns the same id. The
            // test link, not sent this time, keeps its earlier value.
            Assert.Equal(id, manager.PreScreenerSave(new PreScreener { PreScreenerID = id, PreScreenerName = name + "b", ProjectID = project, IsActive = true }));
            PreScreener updated = manager.PreScreenerGetByPreScreenerId(id, true);
            Assert.Equal(name + "b", updated.PreScreenerName);
            Assert.Equal("http://t", updated.PreScreenerTestLink);

            // A null pre-screener is not saved, and the call gives 0.
            Assert.Equal(0, manager.PreScreenerSave(null));
        }

        [Fact]
        public void XmlSaveStoresTheQuestionnaire()
        {
            var manager = new PreScreenerManager();
            int id = manager.PreScreenerSave(new PreScreener { PreScreenerName = Db.Unique("PS") });

            // The XML save also stores MarketID, and it returns a true key with the message Saved.
            var result = manager.PreScreenerXMLSave(new PreScreener { PreScreenerID = id, PrescreenerXML = "<XCampiagn/>", MarketID = 3, ModifiedBy = 1 });

            Assert.True(result.Key);
            Assert.Equal("Saved", result.Value);
            PreScreener read = manager.PreScreenerGetByPreScreenerId(id, true);
            Assert.Equal("<XCampiagn/>", read.PrescreenerXML);
            Assert.Equal(3, read.MarketID);
        }

        [Fact]
        public void StatusIsRecordedAndTheSurveyFoundForThePanelist()
        {
            string uid = Db.Unique("U");
            // An external sample with no partner URL and no static unique id is treated as the
            // panelist's own sample.
            int sample = Db.Insert("INSERT INTO ExternalSample (PartnerUrl, UniqueidStatic) VALUES (NULL, NULL)");
            var manager = new PreScreenerManager();

            // The call returns the id of the new PanelistSurvey row for the unique id and stores
            // the survey URL that the lookups read.
            int survey = manager.SavePreScreenerTestingStatus(9, uid, 2, sample, 1, "http://survey");
            Assert.True(survey > 0);
            Assert.Equal("http://survey", manager.GetPreScreenerByPanelistUniqueId(uid).SurveyURL);
            // An unknown unique id gives an object whose SurveyURL is null.
            Assert.Null(manager.GetPreScreenerByPanelistUniqueId(Db.Unique("U")).SurveyURL);

            // The status update returns the same PanelistSurvey id and writes 5 into
            // PanelistSurveyStatus.
            Assert.Equal(survey, manager.UpdatePreScreenerStatusInPanelistSurvey(5, uid, true));
            Assert.Equal(5, Db.Query("SELECT PanelistSurveyStatus FROM PanelistSurvey WHERE ID = @p0", survey).Rows[0][0].ToIntSafe());

            PreScreenerPanelistSurveySample own = manager.GetPreScreenerByExternalSampleId(sample, uid);
            Assert.False(own.IsExternalSample);
            Assert.Equal("http://survey", own.SurveyURL);

            // Once the external sample has a partner URL and a static id, the lookup reports it as
            // external. It then returns those values instead of the panelist's own.
            Db.Query("UPDATE ExternalSample SET PartnerUrl = 'http://partner', UniqueidStatic = 'static' WHERE ID = @p0", sample);
            PreScreenerPanelistSurveySample external = manager.GetPreScreenerByExternalSampleId(sample, uid);
            Assert.True(external.IsExternalSample);
            Assert.Equal("http://partner", external.SurveyURL);
            Assert.Equal("static", external.PanelistUniqueId);
        }
    }
}
