/*
 * Covers StaticPagesManager: saving a page with its market, listing all pages, top-level pages or
 * portal pages, and finding a page by name or id inside a market. It also covers deleting a page.
 * Pages are found again by their unique names and returned ids.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class StaticPagesManagerTests
    {
        /// <summary>
        /// Wraps one name and value into the filter list that GetStaticPages takes.
        /// </summary>
        private static List<KeyValuePair<string, object>> Filter(string name, object value)
        {
            return new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>(name, value) };
        }

        [Fact]
        public void SaveStaticPagesStoresThePageWithItsMarket()
        {
            int market = Db.Insert("INSERT INTO Market (IsActive, MarketName, ThresholdPoints) VALUES (1, 'UK', 300)");
            string name = Db.Unique("Page");
            var manager = new StaticPagesManager();

            Assert.True(manager.SaveStaticPages(new StaticPages { PageName = name, PageContent = "<p>hi</p>", Market = new Market { ID = market }, IsActive = true }));

            // The page comes back with its market filled in, name and threshold points included,
            // not just the market id.
            StaticPages page = manager.GetStaticPages(Filter("PageName", name)).Single();
            Assert.Equal("<p>hi</p>", page.PageContent);
            Assert.Equal(market, page.Market.ID);
            Assert.Equal("UK", page.Market.MarketName);
            Assert.Equal(300, page.Market.ThresholdPoints);
        }

        [Fact]
        public void ListsGiveAllPagesTopLevelPagesOrActivePages()
        {
            // ParentID 0 marks the top-level page; the child points at it and is inactive.
            int top = Db.Insert("INSERT INTO StaticPages (PageName, ParentID, IsActive) VALUES (@p0, 0, 1)", Db.Unique("Page"));
            int child = Db.Insert("INSERT INTO StaticPages (PageName, ParentID, IsActive) VALUES (@p0, @p1, 0)", Db.Unique("Page"), top);
            var manager = new StaticPagesManager();

            // StaticPagesGet lists every page, the inactive child too, while the parent and portal
            // lists below leave the child out.
            Assert.Contains(manager.StaticPagesGet(), p => p.ID == child);
            var parents = manager.ParentStaticPagesGet().Select(p => p.ID).ToList();
            Assert.Contains(top, parents);
            Assert.DoesNotContain(child, parents);
            var portal = manager.StaticPagesGetPortal().Select(p => p.ID).ToList();
            Assert.Contains(top, portal);
            Assert.DoesNotContain(child, portal);
        }

        [Fact]
        public void PagesAreFoundByNameOrIdWithinTheirMarket()
        {
            int market = Db.Insert("INSERT INTO Market (IsActive) VALUES (1)");
            string name = Db.Unique("Page");
            int id = Db.Insert("INSERT INTO StaticPages (PageName, MarketID) VALUES (@p0, @p1)", name, market);
            var manager = new StaticPagesManager();

            // The market and page id are passed as strings.
            Assert.Equal(id, manager.StaticPagesByPageName(market.ToString(), name).Single().ID);
            Assert.Equal(name, manager.StaticPagesByID(market.ToString(), id.ToString()).Single().PageName);
            // A market the page is not in gives an empty list, whereas a missing id in
            // GetStaticPages below gives null.
            Assert.Empty(manager.StaticPagesByID((market + 1000000).ToString(), id.ToString()));
        }

        [Fact]
        public void StaticPagesDeleteRemovesThePage()
        {
            int id = Db.Insert("INSERT INTO StaticPages (PageName) VALUES (@p0)", Db.Unique("Page"));
            var manager = new StaticPagesManager();

            Assert.True(manager.StaticPagesDelete(id));

            Assert.Null(manager.GetStaticPages(Filter("ID", id)));
        }
    }
}
