/*
 * Inserts a module group and checks that ModuleGroupGet lists it when called with no arguments and
 * returns just it under an ID filter, given as pairs with dynamic values.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class ModuleGroupManagerTests
    {
        [Fact]
        public void ModuleGroupGetListsAllOrTheOneAsked()
        {
            int id = Db.Insert("INSERT INTO ModuleGroup (CreatedBy) VALUES (3)");
            var manager = new ModuleGroupManager();

            Assert.Contains(manager.ModuleGroupGet(), m => m.ID == id);
            var one = manager.ModuleGroupGet(new List<KeyValuePair<string, dynamic>> { new KeyValuePair<string, dynamic>("ID", id) });
            Assert.Equal(id, one.Single().ID);
        }
    }
}
