/*
 * Checks AccountEntityManager: a client stored through SaveRfpClient must be found by its ID and
 * in the full list, and a save that fails must give a DataSet with no tables instead of throwing.
 */
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class AccountEntityManagerTests
    {
        /// <summary>
        /// SaveRfpClient's DataSet holds two or more tables: the second carries the saved
        /// PhoneNumber, and the first an ID column that must read as an int for the cast.
        /// </summary>
        public static int SaveClient(string client)
        {
            var request = new AccountEntityRequest { ClientName = client, OriginParentName = "Parent", AccountManager = "Ann", ADLead = "Lee", City = "Pune", OfficeLocation = "West", EmailId = "c@example.com", CreatedBy = "7", PhoneNumber = "123" };
            DataSet saved = new AccountEntityManager().SaveRfpClient(request);
            Assert.Equal("123", saved.Tables[1].Rows[0]["PhoneNumber"]);
            return (int)saved.Tables[0].Rows[0]["ID"];
        }

        [Fact]
        public void SaveRfpClientStoresAnAccountEntityThatTheFormsLoad()
        {
            string client = Db.Unique("Client");
            int id = SaveClient(client);

            AccountEntity entity = new AccountEntityManager().autofillbasedonaccountentity(id);
            Assert.Equal(id, entity.AccountEntityID);
            Assert.Equal(client, entity.AccountEntityName);
            Assert.Equal("Ann", entity.AccountManagerName);
            // An ID with no row still gives an entity, with AccountEntityID left at 0.
            Assert.Equal(0, new AccountEntityManager().autofillbasedonaccountentity(-1).AccountEntityID);
            Assert.Contains(new AccountEntityManager().FillaccountentityfromDB(), e => e.ID == id && e.ClientName == client);
        }

        [Fact]
        public void SaveRfpClientGivesAnEmptyDataSetOnError()
        {
            string tooLong = new string('x', 300);
            Assert.Empty(new AccountEntityManager().SaveRfpClient(new AccountEntityRequest { ClientName = tooLong }).Tables);
        }
    }
}
