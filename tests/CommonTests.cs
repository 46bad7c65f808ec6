/*
 * Checks that GetSettingValue returns FromConfig, not the table's FromDb, for
 * PmsConfigOnlySetting, reads a table-only key from Settings, and returns an empty string for an
 * unknown key.
 */
using Xunit;

namespace PMSBL.Tests
{
    public class CommonTests
    {
        [Fact]
        public void GetSettingValueReadsConfigFirstThenTheSettingsTable()
        {
            string key = Db.Unique("Key");
            Db.Insert("INSERT INTO Settings (`Key`, Value) VALUES ('PmsConfigOnlySetting', 'FromDb'), (@p0, 'FromTable')", key);

            Assert.Equal("FromConfig", System.Common.GetSettingValue("PmsConfigOnlySetting"));
            Assert.Equal("FromTable", System.Common.GetSettingValue(key));
            Assert.Equal("", System.Common.GetSettingValue(Db.Unique("Missing")));
        }
    }
}
