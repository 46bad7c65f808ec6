/*
 * Inserts a uniquely named currency and checks that Loadcurrencydropdown lists it exactly once,
 * with the inserted id as CurrencyID.
 */
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class CurrencyManagerTests
    {
        [Fact]
        public void LoadcurrencydropdownListsTheCurrenciesWithTheirIds()
        {
            string name = Db.Unique("Cur");
            int id = Db.Insert("INSERT INTO Currency (CurrencyName) VALUES (@p0)", name);

            var currency = new CurrencyManager().Loadcurrencydropdown().Single(c => c.CurrencyName == name);

            Assert.Equal(id, currency.CurrencyID);
        }
    }
}
