/*
 * Inserts two uniquely named countries and checks that GetCountry returns each one under the id
 * its insert produced. ToDictionary would throw if any id appeared twice in the list.
 */
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class CountryManagerTests
    {
        [Fact]
        public void GetCountryReturnsTheStoredCountries()
        {
            string firstName = Db.Unique("Country"), secondName = Db.Unique("Country");
            int first = Db.Insert("INSERT INTO Country (CountryName) VALUES (@p0)", firstName);
            int second = Db.Insert("INSERT INTO Country (CountryName) VALUES (@p0)", secondName);

            var names = new CountryManager().GetCountry().ToDictionary(c => c.ID, c => c.CountryName);

            Assert.Equal(firstName, names[first]);
            Assert.Equal(secondName, names[second]);
        }
    }
}
