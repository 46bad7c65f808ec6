/*
 * Checks that PreScreenerPanelistSave replaces a panelist's answers for one pre-screener, and that
 * PreScreenerPanelistGet reads them back through parameter-named filters.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PreScreenerPanelistDataManagerTests
    {
        [Fact]
        public void SaveReplacesThePanelistsAnswersAndGetReadsThem()
        {
            int prescreener = new PreScreenerManager().PreScreenerSave(new PreScreener { PreScreenerName = Db.Unique("PS") });
            string panelist = Db.Unique("U");
            var manager = new PreScreenerPanelistDataManager();
            // The filter keys carry the @ prefix of the query parameters they fill, unlike the
            // plain column names used by other getters.
            var key = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@PreScreenerId", prescreener), new KeyValuePair<string, object>("@PanelistUniqueId", panelist) };

            Assert.Equal(1, manager.PreScreenerPanelistSave(new List<PreScreenerPanelistData>
            {
                new PreScreenerPanelistData { PreScreenerId = prescreener, PanelistUniqueId = panelist, QuestionId = 4, Answer = "a" },
                new PreScreenerPanelistData { PreScreenerId = prescreener, PanelistUniqueId = panelist, QuestionId = 5, Answer = "b" }
            }, prescreener, panelist));
            // Answers come back in the order saved, question 4 before 5.
            Assert.Equal(new[] { "a", "b" }, manager.PreScreenerPanelistGet(key).Select(d => d.Answer));

            // A null list leaves the stored answers alone and returns 0, so both answers are still
            // there.
            Assert.Equal(0, manager.PreScreenerPanelistSave(null, prescreener, panelist));
            Assert.Equal(2, manager.PreScreenerPanelistGet(key).Count);
            // An empty list deletes the answers and returns 1. After that the getter returns null
            // rather than an empty list.
            Assert.Equal(1, manager.PreScreenerPanelistSave(new List<PreScreenerPanelistData>(), prescreener, panelist));
            Assert.Null(manager.PreScreenerPanelistGet(key));
        }
    }
}
