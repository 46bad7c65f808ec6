/*
 * Exercises BucketsManager against the database. A bucket is saved and read back by name, then
 * updated through its stored id, then placed in a group so that the group lookups, the group list
 * and a row count can be checked. Names come from Db.Unique, so rows left by other runs do not
 * match the Single lookups.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class BucketsManagerTests
    {
        [Fact]
        public void SavedBucketsAreListedAndUpdatedByTheirId()
        {
            string name = Db.Unique("B");
            var m = new BucketsManager();
            var bucket = new Buckets();
            bucket.BucketTableList.Add(new BucketTable { BucketName = name, Criteria = "Q1 = A$1", IsIncluded = true, Priority = 2 });
            Assert.True(m.BucketSave(bucket));
            var saved = m.BucketsGet().Single(b => b.BucketName == name);
            Assert.Equal("Q1 = A$1", saved.Criteria);
            Assert.True(saved.IsIncluded);

            // The bucket and its rows are kept in session state between the two saves.
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(new System.IO.MemoryStream(), bucket);
            // The row carries the stored ID into BucketNewSave. The name filter below expects a
            // single row holding the new criteria, so this save has to change the existing bucket
            // in place.
            bucket.BucketTableList[0].ID = saved.ID;
            bucket.BucketTableList[0].Criteria = "Q2 = A$2";
            Assert.True(m.BucketNewSave(bucket));
            var filter = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("BucketName", name) };
            Assert.Equal("Q2 = A$2", m.BucketsAllGet(filter).Single().Criteria);

            int group = Db.Insert("INSERT INTO BucketGroup (GroupName) VALUES (@p0)", Db.Unique("G"));
            Db.Query("UPDATE Buckets SET BucketGroupID = @p0 WHERE ID = @p1", group, saved.ID);
            Assert.Equal(saved.ID, m.BucketsGetbyBucketGroupID(group).Single().ID);
            Assert.Contains(m.BucketGroupGet().Rows.Cast<System.Data.DataRow>(), r => (int)r["ID"] == group);
            Db.Query("INSERT INTO Buckets (BucketName, BucketGroupID) VALUES (@p0, @p1)", Db.Unique("B"), group);
            // Two Buckets rows now point at the group: the saved bucket, moved there above, and
            // the one just inserted. So GetCount on BucketGroupID is expected to return 2.
            Assert.Equal(2, m.GetCount(new KeyValuePair<string, object>("BucketGroupID", group), "Buckets"));
            // A null bucket still calls the procedure, with no rows.
            Assert.True(m.BucketSave(null));
        }
    }
}
