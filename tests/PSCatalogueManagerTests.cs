/*
 * Takes one catalogue item through PSCatalogueManager's life cycle. It is saved new, found by name
 * to learn its id, read by id and in the full list, renamed through a second save and then
 * deleted. Each step after the first save relies on the id found there.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PSCatalogueManagerTests
    {
        [Fact]
        public void CatalogueItemsAreSavedReadAndDeleted()
        {
            string name = Db.Unique("Item");
            Assert.True(new PSCatalogueManager().SavePSCatalog(new PSCatalog { ItemName = name }));

            PSCatalog saved = new PSCatalogueManager().PSCatalogValueGet(new PSCatalog { ItemName = name }).Single();
            Assert.Equal(name, new PSCatalogueManager().PSCatalogValueGet(saved.ID).ItemName);
            Assert.Contains(new PSCatalogueManager().PSCatalogAllGet(), c => c.ID == saved.ID);

            saved.ItemName = name + "x";
            Assert.True(new PSCatalogueManager().SavePSCatalog(saved));
            var byId = new PSCatalogueManager().PSCatalogGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", saved.ID) });
            Assert.Equal(name + "x", byId.Single().ItemName);

            Assert.True(new PSCatalogueManager().PSCatalogDelete(saved));
            // Once deleted, the by-id read is expected to give null.
            Assert.Null(new PSCatalogueManager().PSCatalogValueGet(saved.ID));
        }
    }
}
