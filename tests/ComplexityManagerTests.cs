/*
 * Inserts a uniquely named complexity and checks that LoadComplexitydropdown lists it exactly once
 * with the id the insert produced.
 */
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class ComplexityManagerTests
    {
        [Fact]
        public void LoadComplexitydropdownListsTheComplexities()
        {
            string name = Db.Unique("Cx");
            int id = Db.Insert("INSERT INTO Complexity (ComplexityName) VALUES (@p0)", name);

            var complexity = new ComplexityManager().LoadComplexitydropdown().Single(c => c.ComplexityName == name);

            Assert.Equal(id, complexity.ComplexityID);
        }
    }
}
