/*
 * Exercises QuestionTypeManager from save to delete. A save assigns a nonzero ID, and Get reads
 * back the stored fields. A second Save with that ID renames the type, and Delete only clears
 * IsActive, since Get still finds the row afterwards.
 */
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class QuestionTypeManagerTests
    {
        [Fact]
        public void SaveGetAndSoftDeleteAQuestionType()
        {
            var manager = new QuestionTypeManager();
            QuestionType saved = manager.Save(new QuestionType { CreatedBy = 5, IsActive = true, Name = "Grid" });
            Assert.NotEqual(0, saved.ID);
            Assert.Equal(5, manager.Get(saved.ID).CreatedBy);
            Assert.Equal("Grid", manager.Get(saved.ID).Name);
            saved.Name = "Slider";
            Assert.Equal("Slider", manager.Save(saved).Name);

            manager.Delete(saved);

            Assert.False(manager.Get(saved.ID).IsActive);
        }
    }
}
