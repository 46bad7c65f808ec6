/*
 * Checks that a saved status gets a nonzero ID and reads back with its creator, and that Delete
 * keeps the status readable but with IsActive false.
 */
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class StatusManagerTests
    {
        [Fact]
        public void SaveGetAndSoftDeleteAStatus()
        {
            var manager = new StatusManager();
            Status saved = manager.Save(new Status { CreatedBy = 7, IsActive = true });
            Assert.NotEqual(0, saved.ID);
            Assert.Equal(7, manager.Get(saved.ID).CreatedBy);

            manager.Delete(saved);

            Assert.False(manager.Get(saved.ID).IsActive);
        }
    }
}
