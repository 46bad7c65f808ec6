/*
 * Exercises the static helpers of OBRELINManager and two of its instance methods against the
 * database. It covers key lookup in configuration lists and the procedure runners that give lists,
 * entities, tables, output values and scalars. It also covers input-file logging, encrypted
 * project ids and data handed to procedures the caller names. Two tests create a stored procedure
 * under a unique name and check the manager's call through what that procedure writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using PMSLIB;
using Xunit;

namespace PMSBL.Tests
{
    public class OBRELINManagerTests
    {
        /// <summary>
        /// Wraps one procedure parameter as the string pair list the helpers take; the value goes
        /// through ToString, so numbers are passed as text.
        /// </summary>
        static List<KeyValuePair<string, string>> Params(string key, object value)
        {
            return new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(key, value.ToString()) };
        }

        [Fact]
        public void GetValueFromKeyMatchesTrimmedKeysIgnoringCase()
        {
            // The two entries differ only in case and padding, and the first is expected to win,
            // because lookup trims both sides and ignores case.
            var config = new List<Integration_Configuration> { new Integration_Configuration { KeyName = " PortalURL ", KeyValue = "first" }, new Integration_Configuration { KeyName = "portalurl", KeyValue = "second" } };
            Assert.Equal("first", OBRELINManager.GetValueFromKey(config, "PORTALURL "));
            Assert.Equal("", OBRELINManager.GetValueFromKey(config, "Missing"));
            var market = new List<Integration_MarketConfiguration> { new Integration_MarketConfiguration { KeyName = "Panel ", KeyValue = "p" } };
            Assert.Equal("p", OBRELINManager.GetValueFromKey_MarketConfig(market, " panel"));
            Assert.Equal("", OBRELINManager.GetValueFromKey_MarketConfig(market, "x"));
        }

        [Fact]
        public void ProcedureHelpersRunTheNamedProcedure()
        {
            int sample = new Random().Next(100000, int.MaxValue);
            // Both rows go in with one statement, and the assertion below takes the second row's
            // id to be a + 1.
            int a = Db.Insert("INSERT INTO Integration_Apilist (SampleID, ApiName, ApiUrl) VALUES (@p0, 'a', 'http://a'), (@p0, 'b', 'http://b')", sample);

            var apis = OBRELINManager.FetchIntegration_APIListDB(sample);
            // The list is expected in insert order, with each row's ID, SampleID, ApiName and
            // ApiUrl mapped.
            Assert.Equal(new[] { a + ":" + sample + ":a:http://a", (a + 1) + ":" + sample + ":b:http://b" }, apis.Select(x => x.ID + ":" + x.SampleID + ":" + x.ApiName + ":" + x.ApiUrl));
            Assert.Equal("http://b", OBRELINManager.GetListFromProcedure<Integration_Apilist>("dbo.API_ApilistGet", Params("@SampleID", sample))[1].ApiUrl);
            Assert.NotNull(OBRELINManager.GetEntityFromProcedure<Integration_Apilist>("dbo.API_ApilistGet", Params("@SampleID", sample)));
            // Sample -1 has no rows, so the entity helper is expected to return null.
            Assert.Null(OBRELINManager.GetEntityFromProcedure<Settings>("dbo.API_ApilistGet", Params("@SampleID", -1)));
            Assert.Equal("b", OBRELINManager.GetDataTableFromProcedure("dbo.API_ApilistGet", Params("@SampleID", sample)).Rows[1]["ApiName"]);

            string name = Db.Unique("Vendor");
            int vendor = VendorMangementManagerTests.AddVendor(name, "India");
            // The helper is expected to return the value GetFilepath leaves in its @status output
            // for the new vendor.
            Assert.Equal(@"\docs\book.pdf", OBRELINManager.GetOutputValueFromProcedure("dbo.GetFilepath", Params("@ID", vendor), "@status"));
            Assert.Equal(name, OBRELINManager.ExecuteScalar("dbo.GetInfoText", Params("@VendorID", vendor)));
            Assert.True(OBRELINManager.ExecuteQueryForIntegerOutput("dbo.VendorCount", null) > 0);
            // DeleteVendorDetails is expected to deactivate the vendor rather than remove its row,
            // as the IsActive check below shows.
            Assert.True(OBRELINManager.ExecuteQuery("dbo.DeleteVendorDetails", Params("@ID", vendor)));
            Assert.Equal(false, Db.Query("SELECT IsActive FROM Vendor WHERE ID = @p0", vendor).Rows[0][0]);
        }

        [Fact]
        public void GetPanelStationUrlGivesTheFirstOfTheKeysAsked()
        {
            string url = "http://127.0.0.1/" + Db.Unique("survey");
            // Settings rows are shared across tests, so both are removed in finally. The method is
            // expected to return InternalSurveyUrl although a PortalURL row exists too.
            int portal = Db.Insert("INSERT INTO Settings (`Key`, Value) VALUES ('PortalURL', 'http://127.0.0.1/portal')");
            int survey = Db.Insert("INSERT INTO Settings (`Key`, Value) VALUES ('InternalSurveyUrl', @p0)", url);
            try { Assert.Equal(url, OBRELINManager.GetPanelStationUrl()); }
            finally { Db.Query("DELETE FROM Settings WHERE ID IN (@p0, @p1)", portal, survey); }
        }

        [Fact]
        public void SaveIntegrationInputInfoLogsTheZipAsNotYetProceeded()
        {
            string zip = Db.Unique("Input") + ".zip";
            Assert.True(OBRELINManager.SaveIntegrationInputInfo(zip, @"\extract\here"));

            var row = Db.Query("SELECT ExtractFilePath, IsProceed, IsDiscarded FROM Integration_InputInfo WHERE InputZipFileName = @p0", zip).Rows[0];
            Assert.Equal(@"\extract\here", row["ExtractFilePath"]);
            // The flags come back as 64-bit integers, so the expected values must be 0L.
            Assert.Equal(0L, row["IsProceed"]);
            Assert.Equal(0L, row["IsDiscarded"]);
        }

        [Fact]
        public void GetProjetIdByUniqueIdEncryptsThePidOfTheProject()
        {
            string unique = Guid.NewGuid().ToString();
            int project = Db.Insert("INSERT INTO Project (IsActive) VALUES (1)");
            Db.Query("INSERT INTO PanelistSurvey (ProjectId, UniqueId) VALUES (@p0, @p1)", project, unique);

            Assert.Equal("PID=" + project, EncryptedQueryString.Decrypt(OBRELINManager.GetProjetIdByUniqueId(unique)));
            // An unknown UniqueId still yields an encrypted string, which holds PID= with no
            // number.
            Assert.Equal("PID=", EncryptedQueryString.Decrypt(OBRELINManager.GetProjetIdByUniqueId("unknown")));
        }
            [Fact]
        public void SaveCompleteFeedHandsTheFeedRowsToTheCallersProcedure()
        {
            string procedure = Db.Unique("SaveFeed"), client = Db.Unique("Client");
            // The temporary procedure takes the three arguments SaveCompleteFeed passes and reads
            // the third as a JSON array. It writes one Integration_Apilist row per element, with
            // ApiName set to the client and ApiUrl to the operation and the email.
            Db.Query("CREATE PROCEDURE " + procedure + "(IN ClientID VARCHAR(50), IN UpdateOperationType VARCHAR(20), IN Integration_BAPartnerApiDataMap_UsType TEXT) "
                + "INSERT INTO Integration_Apilist (ApiName, ApiUrl) SELECT ClientID, CONCAT(UpdateOperationType, ':', f.Email) "
                + "FROM JSON_TABLE(Integration_BAPartnerApiDataMap_UsType, '$[*]' COLUMNS (Email VARCHAR(100) PATH '$.Email')) f");
            var feed = new System.Data.DataTable();
            feed.Columns.Add("Email");
            feed.Rows.Add("a@example.com");
            feed.Rows.Add("b@example.com");

            new OBRELINManager().SaveCompleteFeed(client, feed, "Insert", procedure);
            var urls = Db.Query("SELECT ApiUrl FROM Integration_Apilist WHERE ApiName = @p0 ORDER BY ApiUrl", client).Rows.Cast<System.Data.DataRow>().Select(r => r[0]);
            Assert.Equal(new object[] { "Insert:a@example.com", "Insert:b@example.com" }, urls);
        }

        [Fact]
        public void AddProjectSavesStepOneAndThenStepThreeUnderTheNewId()
        {
            string procedure = Db.Unique("SaveProject");
            // Keeps Project's non-generic and Nullable<T> properties, minus two names, as the
            // procedure's parameters, so they line up with what AddProject sends.
            var names = typeof(Project).GetProperties().Where(p => !p.PropertyType.IsGenericType || p.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                .Select(p => p.Name).Except(new[] { "CompletesPercentage", "ProjectNameWithID" });
            // When ID is empty the procedure inserts a project with CreatedBy = StepID; otherwise
            // it sets ModifiedBy = StepID. Either way it selects the ID, so the row shows which
            // StepID each call carried.
            Db.Query("CREATE PROCEDURE " + procedure + "(" + string.Join(", ", names.Select(n => "IN " + n + " TEXT")) + ") BEGIN "
                + "IF IFNULL(ID, 0) = 0 THEN INSERT INTO Project (CreatedBy) VALUES (StepID); SET ID = LAST_INSERT_ID(); "
                + "ELSE UPDATE Project p SET p.ModifiedBy = StepID WHERE p.ID = ID; END IF; SELECT ID AS ID; END");
            var project = new Project();

            // Expected to call the procedure with StepID 1 to create the row, store the returned
            // id on project.ID, then call again with StepID 3.
            new OBRELINManager().AddProject(project, procedure);
            var row = Db.Query("SELECT CreatedBy, ModifiedBy FROM Project WHERE ID = @p0", project.ID).Rows[0];
            Assert.Equal(1, row["CreatedBy"]);
            Assert.Equal(3, row["ModifiedBy"]);
            Assert.Equal(3, project.StepID);
        }
    }
}
