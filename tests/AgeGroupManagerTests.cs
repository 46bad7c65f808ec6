/*
 * Inserts an 18 to 24 band and checks that GetAgeGroup lists exactly one band with that ID,
 * carrying the inserted text and both bounds; Single throws on none or on a duplicate.
 */
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class AgeGroupManagerTests
    {
        [Fact]
        public void GetAgeGroupReturnsTheStoredBands()
        {
            string text = Db.Unique("Age");
            int id = Db.Insert("INSERT INTO AgeGroup (StartNumber, EndNumber, Text) VALUES (18, 24, @p0)", text);

            var band = new AgeGroupManager().GetAgeGroup().Single(a => a.ID == id);

            Assert.Equal(text, band.Text);
            Assert.Equal(18, band.StartNumber);
            Assert.Equal(24, band.EndNumber);
        }
    }
}
