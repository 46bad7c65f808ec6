/*
 * Checks that PlaceHolderGet lists every placeholder when given no filter, and exactly one when
 * filtered by its ID.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PlaceHolderManagerTests
    {
        [Fact]
        public void PlaceHolderGetListsAllOrTheOneAsked()
        {
            int id = Db.Insert("INSERT INTO PlaceHolder (IsActive) VALUES (1)");
            var manager = new PlaceHolderManager();

            Assert.Contains(manager.PlaceHolderGet(), p => p.ID == id);
            // The filter is a list of column-name and value pairs.
            Assert.Equal(id, manager.PlaceHolderGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", id) }).Single().ID);
        }
    }
}
