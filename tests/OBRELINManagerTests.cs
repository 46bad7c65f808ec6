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
        static List<KeyValuePair<string, string>> Params(string key, object value)
        {
            return new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(key, value.ToString()) };
        }

        [Fact]
        public void GetValueFromKeyMatchesTrimmedKeysIgnoringCase()
        {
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
            Db.Insert("INSERT INTO Integration_Apilist (SampleID, ApiName) VALUES (@p0, 'a'), (@p0, 'b')", sample);

            Assert.Equal(2, OBRELINManager.FetchIntegration_APIListDB(sample).Count);
            Assert.Equal(2, OBRELINManager.GetListFromProcedure<Integration_Apilist>("dbo.API_ApilistGet", Params("@SampleID", sample)).Count);
            Assert.NotNull(OBRELINManager.GetEntityFromProcedure<Integration_Apilist>("dbo.API_ApilistGet", Params("@SampleID", sample)));
            Assert.Null(OBRELINManager.GetEntityFromProcedure<Settings>("dbo.API_ApilistGet", Params("@SampleID", -1)));
            Assert.Equal("b", OBRELINManager.GetDataTableFromProcedure("dbo.API_ApilistGet", Params("@SampleID", sample)).Rows[1]["ApiName"]);

            string name = Db.Unique("Vendor");
            int vendor = VendorMangementManagerTests.AddVendor(name, "India");
            Assert.Equal(@"\docs\book.pdf", OBRELINManager.GetOutputValueFromProcedure("dbo.GetFilepath", Params("@ID", vendor), "@status"));
            Assert.Equal(name, OBRELINManager.ExecuteScalar("dbo.GetInfoText", Params("@VendorID", vendor)));
            Assert.True(OBRELINManager.ExecuteQueryForIntegerOutput("dbo.VendorCount", null) > 0);
            Assert.True(OBRELINManager.ExecuteQuery("dbo.DeleteVendorDetails", Params("@ID", vendor)));
            Assert.Equal(false, Db.Query("SELECT IsActive FROM Vendor WHERE ID = @p0", vendor).Rows[0][0]);
        }

        [Fact]
        public void SaveIntegrationInputInfoLogsTheZipAsNotYetProceeded()
        {
            string zip = Db.Unique("Input") + ".zip";
            Assert.True(OBRELINManager.SaveIntegrationInputInfo(zip, @"\extract\here"));

            var row = Db.Query("SELECT ExtractFilePath, IsProceed, IsDiscarded FROM Integration_InputInfo WHERE InputZipFileName = @p0", zip).Rows[0];
            Assert.Equal(@"\extract\here", row["ExtractFilePath"]);
            Assert.Equal(0L, row["IsProceed"]);
            Assert.Equal(0L, row["IsDiscarded"]);
        }

        [Fact]
        public void GetProjetIdByUniqueIdEncryptsThePidOfTheProject()
        {
            string unique = Guid.NewGuid().ToString();
            int project = Db.Insert("INSERT INTO Project (UniqueId) VALUES (@p0)", unique);

            Assert.Equal("PID=" + project, EncryptedQueryString.Decrypt(OBRELINManager.GetProjetIdByUniqueId(unique)));
            Assert.Equal("PID=", EncryptedQueryString.Decrypt(OBRELINManager.GetProjetIdByUniqueId("unknown")));
        }
    }
}
