/*
 * Saves a PanelistMapping tagged with CreatedBy 77, takes its id as the highest ID carrying that
 * tag, and checks that both the filtered and the unfiltered PanelistMappingGet return it.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PanelistMappingManagerTests
    {
        [Fact]
        public void PanelistMappingSaveStoresAMappingThatGetFinds()
        {
            var manager = new PanelistMappingManager();
            Assert.True(manager.PanelistMappingSave(new PanelistMapping { CreatedBy = 77 }));

            // MAX(ID) picks the row just saved, because earlier runs may have left rows with the
            // same CreatedBy.
            int id = System.Convert.ToInt32(Db.Query("SELECT MAX(ID) FROM PanelistMapping WHERE CreatedBy = 77").Rows[0][0]);
            Assert.Equal(id, manager.PanelistMappingGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", id) }).Single().ID);
            Assert.Contains(manager.PanelistMappingGet(), m => m.ID == id);
        }
    }
}
