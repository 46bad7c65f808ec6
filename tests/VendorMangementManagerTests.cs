/*
 * Drives VendorMangementManager through adding, searching, editing, file paths, deleting, pick
 * lists and ratings, mostly checking the status strings its methods return. AddVendor is shared by
 * the tests. It inserts a vendor with fixed details and three document paths. It then finds the
 * vendor's ID again by name through Id, which needs exactly one matching row.
 */
using System;
using System.Data;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class VendorMangementManagerTests
    {
        /// <summary>
        /// Single throws unless exactly one row comes back, and the cast expects the ID column to
        /// be an int.
        /// </summary>
        static int Id(DataTable t) { return (int)t.Rows.Cast<DataRow>().Single()["ID"]; }

        public static int AddVendor(string name, string country)
        {
            // The document paths are stored in the order book, rate, E28; GetFilepath, GetRatepath
            // and GetEpath read them back in that order of meaning.
            Assert.Equal("Vendor added successfully", new VendorMangementManager().InsertVendorDetails(name, "1 Road", 2, "Active", "GenPop", "Online", "ok", country, @"\docs\book.pdf", @"\docs\rate.pdf", @"\docs\e28.pdf", 7));
            return Id(new VendorMangementManager().SearchVendorDetails(name));
        }

        [Fact]
        public void VendorsAreAddedFoundUpdatedAndDeleted()
        {
            string name = Db.Unique("Vendor"), country = Db.Unique("Country");
            int id = AddVendor(name, country);
            var m = new VendorMangementManager();
            // The same name and country is refused as a duplicate even though every other field
            // differs.
            Assert.Equal("Vendor already exists", m.InsertVendorDetails(name, "", 1, "", "", "", "", country, "", "", "", 7));

            Assert.Equal(id, Id(m.SearchDetails(country)));
            // Dropping the first two characters still finds the vendor, so the name search matches
            // on part of the name; a different country finds nothing.
            Assert.Equal(id, Id(m.SearchVendorDetails(name.Substring(2), country)));
            Assert.Empty(m.SearchVendorDetails(name, "Elsewhere").Rows);
            Assert.Equal("1 Road", m.GetDataonEdit(id).Rows[0]["VenderAdress"]);
            Assert.Equal(@"\docs\e28.pdf", m.GetDataonEditlink(id).Rows[0]["E28Path"]);
            Assert.Equal(@"\docs\book.pdf", m.GetFilepath(id));

            // UpdateVendorDetails replaces all three paths (b2, r2, e2), which the path getters
            // then return.
            Assert.Equal("Vendor updated successfully", m.UpdateVendorDetails(id, name, "2 Road", 3, "Active", "B2B", "CATI", "", country, "b2", "r2", "e2", 8));
            Assert.Equal("r2", m.GetRatepath(id));
            Assert.Equal("e2", m.GetEpath(id));
            // UpdateVendor changes the details but takes no paths, so GetFilepath still returns b2
            // afterwards.
            Assert.Equal("Vendor updated successfully", m.UpdateVendor(id, name, "3 Road", 1, "Active", "B2B", "CATI", "", country, 8));
            Assert.Equal("3 Road", m.GetDataonEdit(id).Rows[0]["VenderAdress"]);
            Assert.Equal("b2", m.GetFilepath(id));
            // An ID that matches no vendor gives "Vendor not found" instead of an update.
            Assert.Equal("Vendor not found", m.UpdateVendor(-1, name, "", 1, "", "", "", "", country, 8));

            Assert.True(Convert.ToInt64(m.GetVendorCount().Rows[0][0]) > 0);
            Assert.Contains(m.GetVendorDetails().Rows.Cast<DataRow>(), r => (int)r["ID"] == id);
            // After deletion GetVendorDetails no longer lists the vendor, and GetFilepath for an
            // unknown ID returns an empty string, not null.
            Assert.Equal("Vendor deleted successfully", m.DeleteVendorDetails(id, 8));
            Assert.DoesNotContain(m.GetVendorDetails().Rows.Cast<DataRow>(), r => (int)r["ID"] == id);
            Assert.Equal("", m.GetFilepath(-1));
        }

        [Fact]
        public void PickListsShowTheStoredCountriesAndStatuses()
        {
            string country = Db.Unique("Country"), status = Db.Unique("Status");
            Db.Insert("INSERT INTO Country (CountryName) VALUES (@p0)", country);
            Db.Insert("INSERT INTO VendorStatus (StatusName) VALUES (@p0)", status);
            var m = new VendorMangementManager();

            // Each pick list must include the unique name stored just before, matched on its name
            // column.
            Assert.Contains(m.GetCountryList().Rows.Cast<DataRow>(), r => (string)r["CountryName"] == country);
            Assert.Contains(m.GetStatusList().Rows.Cast<DataRow>(), r => (string)r["StatusName"] == status);
        }

        [Fact]
        public void RatingsAreStoredOncePerProjectAndVendor()
        {
            int vendor = AddVendor(Db.Unique("Vendor"), "India");
            int project = Db.Insert("INSERT INTO Project (IsActive) VALUES (1)");
            Db.Insert("INSERT INTO ProjectVendor (ProjectId, VendorId) VALUES (@p0, @p1)", project, vendor);
            var m = new VendorMangementManager();

            // GetVendorList lists vendors linked to the project; only this vendor is linked, so Id
            // finds exactly one row.
            Assert.Equal(vendor, Id(m.GetVendorList(project)));
            // No rating exists yet for the pair, so the check returns no rows.
            Assert.Empty(m.CheckForRatings(project, vendor).Rows);
            Assert.Equal("Rating added successfully", m.InsertRatings(project, vendor, 4, 3, 5, 4, "good", "", 4.5m, 7));
            // Only one rating is kept per project and vendor pair: the second insert is refused
            // and the first rating, 4.5, stays.
            Assert.Equal("Rating already exists", m.InsertRatings(project, vendor, 1, 1, 1, 1, "", "", 1, 7));
            Assert.Equal(4.5m, m.CheckForRatings(project, vendor).Rows.Cast<DataRow>().Single()["Rating"]);
            Assert.Equal(project, m.GetdetailedRatinglist(vendor).Rows.Cast<DataRow>().Single()["ProjectId"]);
            // NoOfRatings comes back as a long, and the vendor ID is passed as a string here.
            Assert.Equal(1L, m.GetInfoText(vendor.ToString()).Rows[0]["NoOfRatings"]);
        }
    }
}
