/*
 * Covers ClientManager's add, list, bind and delete paths against the database, with each test
 * making its own uniquely named client.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class ClientManagerTests
    {
        [Fact]
        public void ClientAddStoresAClientThatTheListsShow()
        {
            string name = Db.Unique("Client");
            // With the client in market 101, the seed lookup for 102 must not contain it, which
            // shows GetSeedValue filters by market.
            byte market = 101;
            int id = new ClientManager().ClientAdd(new Client { ClientName = name, MarketId = market });
            Assert.True(id > 0);

            Assert.Contains(new ClientManager().ClientGet(new Client { MarketId = market }), c => c.ID == id && c.ClientName == name);
            var filter = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@ClientName", name) };
            Assert.Equal(id, new ClientManager().ClientGet(filter).Single().ID);
            // Both binding lists yield pairs of the id as a string and the name, so this pair
            // matches an entry directly.
            var pair = new KeyValuePair<string, string>(id.ToString(), name);
            Assert.Contains(pair, new ClientManager().ClientIDNameBind());
            Assert.Contains(pair, new ClientManager().GetSeedValue(market));
            Assert.DoesNotContain(pair, new ClientManager().GetSeedValue(market + 1));
            Assert.Contains(new ClientManager().ClientBindGrid().Rows.Cast<DataRow>(), r => (int)r["ID"] == id);
        }

        [Fact]
        public void DeleteClientRemovesTheClient()
        {
            int id = new ClientManager().ClientAdd(new Client { ClientName = Db.Unique("Client"), MarketId = 1 });

            // The first delete reports one affected row, and the filtered read then gives null
            // rather than an empty list.
            Assert.Equal(1, new ClientManager().DeleteClient(id));
            var filter = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@ID", id) };
            Assert.Null(new ClientManager().ClientGet(filter));
            // A repeat delete finds no row and reports 0.
            Assert.Equal(0, new ClientManager().DeleteClient(id));
        }
    }
}
