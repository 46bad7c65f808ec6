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
            int first = Db.Insert("INSERT INTO Country (CountryName) VALUES (@p0)", Db.Unique("Country"));
            int second = Db.Insert("INSERT INTO Country (CountryName) VALUES (@p0)", Db.Unique("Country"));

            var ids = new CountryManager().GetCountry().Select(c => c.ID).ToList();

            Assert.Contains(first, ids);
            Assert.Contains(second, ids);
        }
    }
}
