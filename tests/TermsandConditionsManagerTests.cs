/*
 * Checks that a terms row stored with IsActive set appears, matched by ID, in
 * LoadTermsandConditions.
 */
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class TermsandConditionsManagerTests
    {
        [Fact]
        public void LoadTermsandConditionsListsTheStoredTerms()
        {
            int id = Db.Insert("INSERT INTO TermsandConditions (IsActive) VALUES (1)");

            Assert.Contains(new TermsandConditionsManager().LoadTermsandConditions(), t => t.ID == id);
        }
    }
}
