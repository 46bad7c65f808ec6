/*
 * Saves a static content item and checks that Save returns it with a new ID, which Get then uses
 * to read back CreatedBy.
 */
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class PSStaticContentManagerTests
    {
        [Fact]
        public void SaveAndGetStaticContent()
        {
            var manager = new PSStaticContentManager();

            PSStaticContent saved = manager.Save(new PSStaticContent { CreatedBy = 4, IsActive = true });

            Assert.NotEqual(0, saved.ID);
            Assert.Equal(4, manager.Get(saved.ID).CreatedBy);
        }
    }
}
