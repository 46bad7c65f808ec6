/*
 * Exercises CampaignThemeManager against the database. Each test first inserts its own Language
 * row through the Db helper, plus Market and Campaign rows where it needs them. It then creates
 * themes through SaveCampaignTheme and checks what the manager's read, assign, search and delete
 * methods return. Names from Db.Unique keep each run's rows apart from older data, so every read
 * is narrowed by the fresh language id instead of counting whole tables. The sequence assertions
 * compare in order, so they expect themes of one language back in the order they were created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class CampaignThemeManagerTests
    {
        /// <summary>
        /// Inserts a language with a fresh unique name and returns its new id. The name comes back
        /// through the out parameter so tests can compare it with the LanguageName the manager
        /// joins in.
        /// </summary>
        static int NewLanguage(out string name)
        {
            name = Db.Unique("Lang");
            return Db.Insert("INSERT INTO Language (LanguageName) VALUES (@p0)", name);
        }

        /// <summary>
        /// Creates the theme through the manager rather than raw SQL, so SaveCampaignTheme with no
        /// ThemeId is what produces each id. A null name falls back to a unique one, which keeps
        /// themes distinct by name.
        /// </summary>
        static int NewTheme(int language, byte type, bool isDefault, string name = null)
        {
            return new CampaignThemeManager().SaveCampaignTheme(new CampaignTheme { LanguageId = language, Type = type, IsDefault = isDefault, ThemeName = name ?? Db.Unique("Theme"), ThemeURL = "http://t" });
        }

        [Fact]
        public void ThemesAreSavedUpdatedReadByLanguageAndTypeAndDeleted()
        {
            string languageName;
            int language = NewLanguage(out languageName);
            CampaignThemeManager manager = new CampaignThemeManager();
            int id = NewTheme(language, 2, false, "Blue");
            int other = NewTheme(language, 3, false);
            Assert.True(id > 0);

            // Saving with an existing ThemeId is expected to update that row and return the same
            // id, not insert a second row.
            Assert.Equal(id, manager.SaveCampaignTheme(new CampaignTheme { ThemeId = id, LanguageId = language, Type = 2, ThemeName = "Green" }));
            // This call carries only the id and the four HTML parts, yet the reads below still
            // find the name Green and the language, so the update must leave those columns alone.
            manager.UpdateCampaignTheme(new CampaignTheme { ThemeId = id, HeaderHTML = "<h/>", RightbarHTML = "<r/>", LefttbarHTML = "<l/>", FooterHTML = "<f/>" });

            // Single throws if a second type 2 theme exists for this language, so it also shows
            // the save above did not add a row.
            CampaignTheme theme = manager.GetCampaignTheme(language, 2).Single();
            Assert.Equal(id, theme.ThemeId);
            Assert.Equal("Green", theme.ThemeName);
            Assert.Equal(languageName, theme.LanguageName);
            Assert.Equal("<l/>", theme.LefttbarHTML);
            Assert.Equal("<f/>", theme.FooterHTML);
            // With no type given, both themes of the language come back, id first and other
            // second.
            Assert.Equal(new[] { id, other }, manager.GetCampaignTheme(language).Select(t => t.ThemeId));
            // The preview read takes the theme id with the same language and type and yields just
            // that theme.
            Assert.Equal("Green", manager.GetThemeForTemPreviewCampaign(id, language, 2).Single().ThemeName);

            manager.DeleteCampaignTheme(other);
            // After the delete, the language's list holds only id.
            Assert.Equal(new[] { id }, manager.GetCampaignTheme(language).Select(t => t.ThemeId));
        }

        [Fact]
        public void AThemeIsAssignedToACampaignAndReadThroughIt()
        {
            string languageName;
            int language = NewLanguage(out languageName);
            int market = Db.Insert("INSERT INTO Market (MarketName, LanguageId) VALUES (@p0, @p1)", Db.Unique("M"), language);
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName, MarketId) VALUES (@p0, @p1)", Db.Unique("C"), market);
            int id = NewTheme(language, 1, false);
            int other = NewTheme(language, 1, false);
            CampaignThemeManager manager = new CampaignThemeManager();

            Assert.True(manager.InsertCampaignTheme(id, campaign, 1, 1));
            Assert.Equal(new[] { id }, manager.GetThemeForCampaign(language, 1, campaign).Select(t => t.ThemeId));
            Assert.Equal(new[] { id }, manager.GetCampaignTheme(language, 1, campaign).Select(t => t.ThemeId));
            // A campaign of 0 drops the campaign filter, so both type 1 themes return, while the
            // real campaign id above narrowed the list to the assigned theme.
            Assert.Equal(new[] { id, other }, manager.GetCampaignTheme(language, 1, 0).Select(t => t.ThemeId));
            // The pre-screener read goes by market and language, and the only theme assigned to a
            // campaign in this market is id, so other is left out.
            Assert.Equal(new[] { id }, manager.GetThemeForPreScreener(market, language).Select(t => t.ThemeId));
            // The parameter list uses the named @CampaignId key, and the first row of the returned
            // DataTable carries the assigned ThemeId.
            var row = manager.GetCampaignWithTheme(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@CampaignId", campaign) }).Rows[0];
            Assert.Equal(id, Convert.ToInt32(row["ThemeId"]));
            // The expected value is the LanguageId stored on the campaign's market row.
            Assert.Equal(language, manager.GetDefaultLanguageForCampaign(1, campaign));

            // ThemeId 0 unassigns the theme; an unknown campaign gives false.
            Assert.True(manager.InsertCampaignTheme(0, campaign, 1, 1));
            Assert.Empty(manager.GetThemeForCampaign(language, 1, campaign));
            Assert.False(manager.InsertCampaignTheme(id, -1, 1, 1));
        }

        [Fact]
        public void DefaultThemesComeWithTheGivenThemeAndOnlyNonZeroFiltersApply()
        {
            string languageName;
            int language = NewLanguage(out languageName);
            int market = Db.Insert("INSERT INTO Market (MarketName, LanguageId) VALUES (@p0, @p1)", Db.Unique("M"), language);
            // Two default themes of different types and one plain type 1 theme, all in the same
            // language.
            int def1 = NewTheme(language, 1, true);
            int def2 = NewTheme(language, 2, true);
            int plain = NewTheme(language, 1, false);
            CampaignThemeManager manager = new CampaignThemeManager();

            // A null theme with zero for the third and fourth arguments applies no filter and
            // returns every default theme of the language, leaving out the plain one.
            Assert.Equal(new[] { def1, def2 }, manager.GetThemeForCampaignWithDefault(null, language, 0, 0).Select(t => t.ThemeId));
            // Passing plain with type 1 puts that theme first, followed only by the type 1
            // default; def2 drops out because its type is 2.
            Assert.Equal(new[] { plain, def1 }, manager.GetThemeForCampaignWithDefault(plain, language, 1, 0).Select(t => t.ThemeId));
            // A theme id of 0 adds no theme, leaving only the type 1 default.
            Assert.Equal(new[] { def1 }, manager.GetThemeForCampaignWithDefault(0, language, 1, 0).Select(t => t.ThemeId));
            // The market row points at the language, and its type 2 default is def2.
            Assert.Equal(def2, manager.GetDefaultThemeId(market, 2));
            // An unknown market gives 0 rather than an exception.
            Assert.Equal(0, manager.GetDefaultThemeId(-1, 2));
        }

        [Fact]
        public void ThemesAreSearchedAndActiveOnesListed()
        {
            string languageName;
            int language = NewLanguage(out languageName);
            string name = Db.Unique("Search");
            // The theme is saved as default so the search result's Default text can be checked.
            int id = NewTheme(language, 1, true, name);
            CampaignThemeManager manager = new CampaignThemeManager();

            // Substring(2) drops the first two characters, so the name search must match part of a
            // name, not the whole name.
            CampaignTheme found = manager.GetAllCampaignTheme(new CampaignTheme { ThemeName = name.Substring(2) }).Single();
            Assert.Equal(id, found.ThemeId);
            Assert.Equal("Yes", found.Default);
            // ThemeNameWithID joins the name and id; for example, the name Searchab12cd34ef with
            // id 42 gives Searchab12cd34ef (42).
            Assert.Equal(name + " (" + id + ")", found.ThemeNameWithID);
            // Language name and theme id each narrow the search to this theme on their own.
            Assert.Equal(new[] { id }, manager.GetAllCampaignTheme(new CampaignTheme { LanguageName = languageName }).Select(t => t.ThemeId));
            Assert.Equal(new[] { id }, manager.GetAllCampaignTheme(new CampaignTheme { ThemeId = id }).Select(t => t.ThemeId));

            // The command runs as Text, so the procedure gets no filter and lists every active theme.
            Assert.Contains(manager.GetActiveTheme(new List<KeyValuePair<string, object>>()), t => t.ThemeId == id);
            // Clearing IsActive straight in the table, without the manager, shows that the active
            // list reads that flag.
            Db.Query("UPDATE CampaignTheme SET IsActive = 0 WHERE ID = @p0", id);
            Assert.DoesNotContain(manager.GetActiveTheme(new List<KeyValuePair<string, object>>()), t => t.ThemeId == id);
        }
    }
}
