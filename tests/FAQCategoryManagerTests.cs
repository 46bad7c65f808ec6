/*
 * Inserts one FAQ category under a random language and checks that GetFAQCategoy lists it with no
 * filter and returns just that row under a LanguageId filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class FAQCategoryManagerTests
    {
        [Fact]
        public void GetFAQCategoyListsAllOrThoseOfALanguage()
        {
            // Drawing from 1000 upward keeps this language apart from the LanguageId 1 rows that
            // FAQManagerTests inserts.
            short language = (short)new Random().Next(1000, short.MaxValue);
            string name = Db.Unique("Cat");
            int id = Db.Insert("INSERT INTO FAQCategory (Category, LanguageId) VALUES (@p0, @p1)", name, language);
            var manager = new FAQCategoryManager();

            Assert.Contains(manager.GetFAQCategoy(), c => c.ID == id);
            var ofLanguage = manager.GetFAQCategoy(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("LanguageId", language) });
            Assert.Equal(name, ofLanguage.Single().Category);
        }
    }
}
