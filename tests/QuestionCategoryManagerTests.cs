/*
 * Checks QuestionCategoryManager against a category row inserted directly with SQL. The full list
 * and the external-sample list must both contain it, and a filtered get by ID must return only
 * that row.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class QuestionCategoryManagerTests
    {
        [Fact]
        public void QuestionCategoryGetListsAllOrTheOneAsked()
        {
            string name = Db.Unique("Cat");
            int id = Db.Insert("INSERT INTO QuestionCategory (CategoryName) VALUES (@p0)", name);
            var manager = new QuestionCategoryManager();

            Assert.Contains(manager.QuestionCategoryGet(), c => c.ID == id && c.CategoryName == name);
            Assert.Contains(manager.QuestionCategoryExternalSampleGet(), c => c.ID == id);
            // The filter key here is plain "ID", without the "@" prefix that the question tests
            // use.
            var one = manager.QuestionCategoryGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", id) });
            Assert.Equal(name, one.Single().CategoryName);
        }
    }
}
