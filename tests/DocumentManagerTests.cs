/*
 * Saves a document link through DocumentManager and reads it back by its assigned id. Delete then
 * keeps the row but clears IsActive, since Get still finds it afterwards.
 */
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class DocumentManagerTests
    {
        [Fact]
        public void SaveGetAndSoftDeleteADocumentLink()
        {
            string link = "http://docs/" + Db.Unique("d");
            var manager = new DocumentManager();

            DocumentsLibrary saved = manager.Save(new DocumentsLibrary { DocumentsLink = link, IsActive = true });
            Assert.NotEqual(0, saved.ID);
            Assert.Equal(link, manager.Get(saved.ID).DocumentsLink);

            manager.Delete(saved);

            Assert.False(manager.Get(saved.ID).IsActive);
        }
    }
}
