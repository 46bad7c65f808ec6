using System;
using PMSBL.Entity;
using PMSBL.Manager;

namespace Example
{
    /// <summary>Reads the countries through CountryManager, as a page of the site would, and prints them.</summary>
    public static class Program
    {
        public static void Main()
        {
            var countries = new CountryManager().GetCountry();
            Console.WriteLine("{0} countries", countries == null ? 0 : countries.Count);
            foreach (Country country in countries ?? new System.Collections.Generic.List<Country>())
            {
                Console.WriteLine("{0} {1}", country.ID, country.CountryName);
            }
        }
    }
}
