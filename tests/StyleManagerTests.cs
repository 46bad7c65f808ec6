/*
 * Exercises StyleManager against the database. SaveStyle keeps one style per market, so a second
 * save replaces the header and footer instead of adding a row. DeleteStyle takes the market ID as
 * a string and leaves that market's StyleGet result empty. MarketThemeGet lists markets with their
 * name, threshold points and language.
 */
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class StyleManagerTests
    {
        [Fact]
        public void SaveStyleAddsThenReplacesTheMarketsStyle()
        {
            int market = Db.Insert("INSERT INTO Market (IsActive) VALUES (1)");
            var manager = new StyleManager();

            Assert.True(manager.SaveStyle(new PSStyle { MarketID = market, HeaderFilePath = "h1", FooterFilePath = "f1" }));
            Assert.True(manager.SaveStyle(new PSStyle { MarketID = market, HeaderFilePath = "h2", FooterFilePath = "f2" }));

            // Single fails if the second save added a row instead of replacing the first, so this
            // line enforces the one-style-per-market rule.
            PSStyle style = manager.StyleGet(market).Single();
            Assert.Equal("h2", style.HeaderFilePath);
            Assert.Equal("f2", style.FooterFilePath);
            // The parameterless StyleGet must also include this market's style, not only the
            // market-filtered overload.
            Assert.Contains(manager.StyleGet(), s => s.MarketID == market);
        }

        [Fact]
        public void DeleteStyleRemovesTheMarketsStyle()
        {
            int market = Db.Insert("INSERT INTO Market (IsActive) VALUES (1)");
            Db.Insert("INSERT INTO PSStyle (MarketID, HeaderFilePath) VALUES (@p0, 'h')", market);
            var manager = new StyleManager();

            Assert.True(manager.DeleteStyle(market.ToString()));

            Assert.Empty(manager.StyleGet(market));
        }

        [Fact]
        public void MarketThemeGetListsTheMarkets()
        {
            string name = Db.Unique("M");
            int market = Db.Insert("INSERT INTO Market (IsActive, MarketName, ThresholdPoints, LanguageId) VALUES (1, @p0, 500, 6)", name);

            Market read = new StyleManager().MarketThemeGet().Single(m => m.ID == market);
            Assert.Equal(name, read.MarketName);
            Assert.Equal(500, read.ThresholdPoints);
            Assert.Equal(6, read.LanguageId);
        }
    }
}
