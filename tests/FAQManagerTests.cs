/*
 * Inserts a fresh FAQ category with one question under it and checks that GetFAQ, filtered by
 * FAQCategoryId, and FAQGet each return exactly that FAQ.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class FAQManagerTests
    {
        [Fact]
        public void FAQsAreListedByCategory()
        {
            int category = Db.Insert("INSERT INTO FAQCategory (Category, LanguageId) VALUES (@p0, 1)", Db.Unique("Cat"));
            Db.Insert("INSERT INTO FAQ (FAQCategoryId, MarketId, LanguageId, Question, Answer) VALUES (@p0, 1, 1, 'Q?', 'A.')", category);
            var manager = new FAQManager();

            var faq = manager.GetFAQ(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("FAQCategoryId", category) }).Single();
            Assert.Equal("A.", faq.Answer);
            // FAQGet is passed the category id, not an FAQ id, and gives a DataTable rather than
            // entities.
            Assert.Equal("Q?", manager.FAQGet(category).Rows.Cast<System.Data.DataRow>().Single()["Question"]);
        }
    }
}
