/*
 * Covers SettingsManager: adding, reading, filtering and deleting key/value settings, and looking
 * up several keys at once. It also reads a logger's latest error message and picks static or
 * dynamic survey URLs for a project. Finally it loads settings into the PMSLIBCommon statics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class SettingsManagerTests
    {
        [Fact]
        public void SettingsAddStoresASettingReadBackByKeyIdAndFilter()
        {
            string key = Db.Unique("Key");
            var manager = new SettingsManager();

            // SettingsAdd only reports success, so the unique key is how the row is found again.
            Assert.True(manager.SettingsAdd(new Settings { Key = key, Value = "v1" }));

            // A Settings holding only Key yields a list, while the int overload yields one
            // setting.
            Settings byKey = manager.SettingsValueGet(new Settings { Key = key }).Single();
            Assert.Equal("v1", byKey.Value);
            Assert.Equal(key, manager.SettingsValueGet(byKey.ID).Key);
            Assert.Equal(key, manager.SettingsGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", byKey.ID) }).Single().Key);
            Assert.Contains(manager.SettingsAllGet(), s => s.ID == byKey.ID);
        }

        [Fact]
        public void SettingsDeleteRemovesTheSetting()
        {
            int id = Db.Insert("INSERT INTO Settings (`Key`, Value) VALUES (@p0, 'x')", Db.Unique("Key"));
            var manager = new SettingsManager();

            Assert.True(manager.SettingsDelete(new Settings { ID = id }));

            // A deleted id yields null, not an empty setting.
            Assert.Null(manager.SettingsValueGet(id));
        }

        [Fact]
        public void SettingsMultipleValueGetReturnsTheKeysInTheOrderAskedOrNull()
        {
            string first = Db.Unique("Key"), second = Db.Unique("Key");
            Db.Insert("INSERT INTO Settings (`Key`, Value) VALUES (@p0, 'one'), (@p1, 'two')", first, second);
            var manager = new SettingsManager();

            // Keys go in as one comma-separated string, and results follow that order, so second's
            // "two" comes before first's "one".
            var values = manager.SettingsMultipleValueGet(new Settings { Key = second + "," + first }).Select(s => s.Value);

            Assert.Equal(new[] { "two", "one" }, values);
            // An unknown key gives null rather than an empty list.
            Assert.Null(manager.SettingsMultipleValueGet(new Settings { Key = Db.Unique("Missing") }));
        }

        [Fact]
        public void ErrorlogGetGivesTheLatestMessageOfALogger()
        {
            string logger = Db.Unique("Log");
            // Both rows share the logger and come from one insert; the newer message, "new", is
            // expected.
            Db.Insert("INSERT INTO Errorlog (Logger, Message) VALUES (@p0, 'old'), (@p0, 'new')", logger);

            Assert.Equal("new", new SettingsManager().ErrorlogGet(logger));
        }

        [Fact]
        public void SurveyUrlsOfAProjectAreStaticPerSampleOrUnusedDynamicLinks()
        {
            int project = new Random().Next(1000000, int.MaxValue);
            int sample = Db.Insert("INSERT INTO ProjectSample (ProjectId, SurveyUrl) VALUES (@p0, 'http://s/1')", project);
            // One used and one unused dynamic link; only the unused one, with its client ids c1,
            // may come back.
            Db.Insert("INSERT INTO ProjectDynamicLink (ProjectId, DynamicLink, IDsLinkByClient, IsUsed) VALUES (@p0, 'http://d/used', 'u', 1), (@p0, 'http://d/1', 'c1', 0)", project);
            var manager = new SettingsManager();

            Assert.Equal("http://s/1", manager.StaticUrlGet(project, sample));
            // The Extension variant gives the link and its client ids as two strings, the _1
            // variant a list of static URLs, and the New variant a single link.
            Assert.Equal(new[] { "http://d/1", "c1" }, manager.StaticorDynamicUrlGetExtension(project, "Dynamic"));
            Assert.Equal(new[] { "http://s/1" }, manager.StaticorDynamicUrlGet_1(project, "Static"));
            Assert.Equal("http://d/1", manager.StaticorDynamicUrlGetNew(project, "Dynamic"));
        }

        [Fact]
        public void GetSettingsCopiesTheSettingsIntoTheStatics()
        {
            // The statics are saved first and restored in finally, and the inserted rows are
            // deleted there. Other tests therefore see neither the changed values nor the rows.
            string admin = PMSLIBCommon.AdminEmail;
            bool caching = PMSLIBCommon.EnableMarketListCaching, useTest = PMSLIBCommon.UseTestMailSetting;
            string panelMail = PMSLIBCommon.PanelStationMailSetting, testMail = PMSLIBCommon.TestMailSetting;
            string mail = Db.Unique("admin") + "@example.com";
            Db.Insert("INSERT INTO Settings (`Key`, Value) VALUES ('Error_Mail', @p0), ('EnableMarketListCaching', '1')", mail);
            try
            {
                // The Error_Mail value lands in AdminEmail, and the text "1" turns
                // EnableMarketListCaching on.
                Assert.True(new SettingsManager().GetSettings());

                Assert.Equal(mail, PMSLIBCommon.AdminEmail);
                Assert.True(PMSLIBCommon.EnableMarketListCaching);
            }
            finally
            {
                PMSLIBCommon.AdminEmail = admin;
                PMSLIBCommon.EnableMarketListCaching = caching;
                PMSLIBCommon.UseTestMailSetting = useTest;
                PMSLIBCommon.PanelStationMailSetting = panelMail;
                PMSLIBCommon.TestMailSetting = testMail;
                Db.Query("DELETE FROM Settings WHERE (`Key` = 'Error_Mail' AND Value = @p0) OR (`Key` = 'EnableMarketListCaching' AND Value = '1')", mail);
            }
        }
    }
}
