/*
 * Tests EmailTemplateManager: template lists filtered by category, market, sample, campaign or
 * purpose, template save and delete, HTML files written from stored content, categories, portals
 * and sent mails. Each test inserts rows with random names and keys from UniqueInt or Db.Unique,
 * so filtered lists can be compared exactly. The other test classes in this namespace also use
 * UniqueInt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class EmailTemplateManagerTests
    {
        /// <summary>
        /// Maps a new GUID's hash into 1000..1000000999. A hash of -1234567890 gives -234567890
        /// after the modulo, 234567890 after Math.Abs and 234568890 in the end.
        /// </summary>
        internal static int UniqueInt()
        {
            return Math.Abs(Guid.NewGuid().GetHashCode() % 1000000000) + 1000;
        }

        /// <summary>
        /// Stores the name wrapped in &lt;p&gt; tags as Content, which the HTML-file test expects
        /// to find in the written file.
        /// </summary>
        private static int Template(string name, string category = null, int? market = null, int? campaign = null)
        {
            return Db.Insert("INSERT INTO EmailTemplate (TemplateName, Content, Category, Market, CampaignId) VALUES (@p0, @p1, @p2, @p3, @p4)",
                name, "<p>" + name + "</p>", category, market, campaign);
        }

        /// <summary>
        /// Some getters give null when nothing matches, so null becomes an empty list and the
        /// comparisons stay simple.
        /// </summary>
        private static List<int> Ids(IEnumerable<EmailTemplate> templates)
        {
            return templates == null ? new List<int>() : templates.Select(t => t.ID).ToList();
        }

        /// <summary>
        /// Two templates share a category but sit in neighbouring markets, so each market filter
        /// picks one and the category filter picks both.
        /// </summary>
        [Fact]
        public void ListsTemplatesFilteredByCategoryAndMarket()
        {
            string category = Db.Unique("Cat");
            int market = UniqueInt();
            int first = Template(Db.Unique("T"), category, market);
            int second = Template(Db.Unique("T"), category, market + 1);
            var manager = new EmailTemplateManager();

            Assert.Contains(first, Ids(manager.GetEmailTemplate()));
            Assert.Equal(new[] { first }, Ids(manager.GetEmailTemplate(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", first) })));
            Assert.Equal(new[] { first, second }, Ids(manager.GetEmailTemplateCategoryWise(category)));
            Assert.Equal(new[] { second }, Ids(manager.GetEmailTemplateCategoryandMarketWise(category, market + 1)));
            // No market given: @Market is not sent, so every market of the category comes back.
            Assert.Equal(new[] { first, second }, Ids(manager.GetEmailTemplateCategoryandMarketWise(category)));
            Assert.Equal(new[] { first }, Ids(manager.GetEmailTemplateMarketWise(market)));
            Assert.Null(manager.GetEmailTemplateCategoryWise(Db.Unique("None")));
        }

        /// <summary>
        /// linked reaches the sample only through SampleEmailTemplateSave. The market filter for
        /// redemption returns only the Redemption-category template, even though linked shares its
        /// market.
        /// </summary>
        [Fact]
        public void TemplatesForSampleCampaignMarketAndRedemption()
        {
            string category = Db.Unique("Cat");
            int market = UniqueInt(), sample = UniqueInt(), campaign = UniqueInt();
            int linked = Template(Db.Unique("T"), category, market);
            int ofCampaign = Template(Db.Unique("T"), null, null, campaign);
            int redemption = Template(Db.Unique("T"), "Redemption", market);
            var manager = new EmailTemplateManager();
            manager.SampleEmailTemplateSave(sample, linked);

            Assert.Equal(new[] { linked }, Ids(manager.GetEmailTemplateCategorySampleWise(0, sample)));
            Assert.Equal(new[] { ofCampaign }, Ids(manager.GetEmailTemplateCategoryCampaignWise(campaign)));
            Assert.Equal(new[] { linked }, Ids(manager.GetEmailTemplateCategoryMarketWise(category, market)));
            Assert.Equal(new[] { redemption }, Ids(manager.GetEmailTemplateForRedemption(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@Market", market) })));
            // A sample with no linked template gives null.
            Assert.Null(manager.GetEmailTemplateCategorySampleWise(0, UniqueInt()));
        }

        [Fact]
        public void LinksTemplateToSampleAndListsTheLinks()
        {
            int sample = UniqueInt();
            string name = Db.Unique("T");
            int template = Template(name);

            new EmailTemplateManager().SampleEmailTemplateSave(sample, template);

            var rows = new EmailTemplateManager().GetEmailtemplateSampleWise(sample);
            Assert.Single(rows.Rows);
            Assert.Equal(name, rows.Rows[0]["TemplateName"]);
        }

        /// <summary>
        /// The key is stored as the template name, with category PointsExpiry. The base, India and
        /// NZ key lookups all find it, and the market lookup finds it by market. An unknown key
        /// gives an empty table rather than null.
        /// </summary>
        [Fact]
        public void PointsExpiryTemplatesByKeyAndByMarket()
        {
            string key = Db.Unique("Expiry");
            int market = UniqueInt();
            int template = Template(key, "PointsExpiry", market);
            var manager = new EmailTemplateManager();

            Assert.Equal(template, manager.GetEmailtemplatePointsExpiry(key).Rows[0]["ID"]);
            Assert.Equal(template, manager.GetEmailtemplatePointsExpiryIndia(key).Rows[0]["ID"]);
            Assert.Equal(template, manager.GetEmailtemplatePointsExpiryNZ(key).Rows[0]["ID"]);
            Assert.Equal(template, manager.GetEmailtemplatePointsExpirynew(market).Rows[0]["ID"]);
            Assert.Empty(manager.GetEmailtemplatePointsExpiryBrazil(Db.Unique("None")).Rows);
        }

        /// <summary>
        /// A template with ID 0 is inserted. Once the stored ID is set on the entity, the same save
        /// updates that row instead.
        /// </summary>
        [Fact]
        public void SavesUpdatesAndDeletesATemplate()
        {
            string name = Db.Unique("T");
            var manager = new EmailTemplateManager();
            string category = Db.Unique("Cat");
            int market = UniqueInt(), campaign = UniqueInt();
            var template = new EmailTemplate { TemplateName = name, Subject = "Hello", Content = "<b>x</b>", Sender = "a@b.example", CreatedDate = DateTime.Now,
                Category = category, Market = market, CampaignId = campaign };

            Assert.True(manager.EmailTemplateSave(template));
            // The template is stored with its category, market and campaign, and the category-and-market list reads them back.
            EmailTemplate read = manager.GetEmailTemplateCategoryandMarketWise(category, market).Single();
            Assert.Equal(new object[] { name, category, market, campaign }, new object[] { read.TemplateName, read.Category, read.Market, read.CampaignId });
            int id = read.ID;
            template.ID = id;
            template.Subject = "Changed";
            Assert.True(manager.EmailTemplateSave(template));
            Assert.Equal("Changed", Db.Query("SELECT Subject FROM EmailTemplate WHERE ID = @p0", id).Rows[0][0]);

            Assert.True(manager.EmailTemplateDelete(id));
            Assert.Empty(Db.Query("SELECT ID FROM EmailTemplate WHERE ID = @p0", id).Rows);
        }

        /// <summary>
        /// Files go to the htmlfile folder under the filepath app setting, which is created here so
        /// that the writes can succeed.
        /// </summary>
        [Fact]
        public void WritesAndDeletesTemplateHtmlFiles()
        {
            string folder = Path.Combine(System.Configuration.ConfigurationManager.AppSettings["filepath"], "htmlfile");
            Directory.CreateDirectory(folder);
            string name = Db.Unique("My Template ");
            int id = Template(name);
            // The expected file name is the template name without spaces, plus .html.
            string file = Path.Combine(folder, name.Replace(" ", "") + ".html");
            File.WriteAllText(file, "old");
            var manager = new EmailTemplateManager();

            // An existing file is replaced; the name loses its spaces.
            Assert.True(manager.GenerateEmailTemplate(id));
            Assert.Equal("<p>" + name + "</p>", File.ReadAllText(file));

            string guid = Guid.NewGuid().ToString();
            // Given a GUID, the template's stored content is written under that GUID instead of
            // the template name. The string overload writes the given text as it stands.
            Assert.True(manager.GenerateEmailTemplate(id, guid));
            Assert.Equal("<p>" + name + "</p>", File.ReadAllText(Path.Combine(folder, guid + ".html")));
            string other = Guid.NewGuid().ToString();
            Assert.True(manager.GenerateEmailTemplate(other, "given"));
            Assert.Equal("given", File.ReadAllText(Path.Combine(folder, other + ".html")));
            File.Delete(Path.Combine(folder, guid + ".html"));
            File.Delete(Path.Combine(folder, other + ".html"));

            // Deleting by template name removes the file and returns true. With the file gone, a
            // second delete returns false.
            Assert.True(manager.DeleteGeneratedTemplate(name));
            Assert.False(File.Exists(file));
            Assert.False(manager.DeleteGeneratedTemplate(name));
            // An unknown template id finds no row, and the error is rethrown.
            Assert.ThrowsAny<Exception>(() => manager.GenerateEmailTemplate(-1));
        }

        /// <summary>
        /// ID 0 adds a category and a known ID renames it. The list is a DataTable, searched here
        /// with a filter expression.
        /// </summary>
        [Fact]
        public void SavesListsAndDeletesCategories()
        {
            string category = Db.Unique("Cat");
            var manager = new EmailTemplateManager();

            Assert.True(manager.EmailTemplateCategorySave(0, category));
            var row = manager.EmailTemplateCategoryGet().Select("Category = '" + category + "'").Single();
            int id = Convert.ToInt32(row["ID"]);
            Assert.True(manager.EmailTemplateCategorySave(id, category + "x"));
            // An unknown id updates nothing, so the procedure answers "0".
            Assert.False(manager.EmailTemplateCategorySave(-1, category));

            Assert.True(manager.DeleteCategory(id));
            Assert.Empty(manager.EmailTemplateCategoryGet().Select("ID = " + id));
        }

        /// <summary>
        /// Filtering the portal DataTable by the random name must find exactly the one inserted
        /// row.
        /// </summary>
        [Fact]
        public void ListsPortalNames()
        {
            string name = Db.Unique("Portal");
            Db.Insert("INSERT INTO Portal (PortalName) VALUES (@p0)", name);

            Assert.Single(new EmailTemplateManager().GetPortalName().Select("PortalName = '" + name + "'"));
        }

        /// <summary>
        /// Of two Emails rows with the same sample and campaign, only the one with IsSent set is
        /// listed by either call.
        /// </summary>
        [Fact]
        public void ListsMailsSentForSampleAndCampaign()
        {
            int sample = UniqueInt(), campaign = UniqueInt();
            int sent = Db.Insert("INSERT INTO Emails (SampleId, CampaignId, IsSent) VALUES (@p0, @p1, 1)", sample, campaign);
            Db.Insert("INSERT INTO Emails (SampleId, CampaignId, IsSent) VALUES (@p0, @p1, 0)", sample, campaign);
            var manager = new EmailTemplateManager();

            Assert.Equal(new[] { sent }, manager.GetSentEmailSampleWise(sample).Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r["ID"])));
            Assert.Equal(new[] { sent }, manager.GetSentEmailsViaCampaignID(campaign).Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r["ID"])));
        }
    }
}
