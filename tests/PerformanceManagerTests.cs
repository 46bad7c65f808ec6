/*
 * Runs PerformanceManager's index report and index rebuild against the live schema, using the
 * primary key of the Complexity table as a known index.
 */
using System.Linq;
using System.Data;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PerformanceManagerTests
    {
        [Fact]
        public void ReindexingcalculationReportsEveryIndex()
        {
            DataTable report = new PerformanceManager().ReindexingcalculationGet();

            Assert.Contains(report.Rows.Cast<DataRow>(), r => (string)r["TableName"] == "Complexity" && (string)r["IndexName"] == "PRIMARY");
        }

        [Fact]
        public void AutoreindexingRebuildsAKnownIndexAndRefusesAnUnknownOne()
        {
            var manager = new PerformanceManager();

            DataTable result = manager.Autoreindexing("Complexity", "PRIMARY");

            // The rebuild returns the server's message rows, and the last one reports OK.
            Assert.Equal("OK", result.Rows.Cast<DataRow>().Last()["Msg_text"]);
            // An index name that does not exist makes the call throw instead of returning a table.
            Assert.ThrowsAny<System.Exception>(() => manager.Autoreindexing("Complexity", "NoSuchIndex"));
        }
    }
}
