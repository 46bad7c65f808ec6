/*
 * Covers RoleManager: saving a role with module links, overwriting those links on a second save,
 * reading roles with and without an "@ID" filter, deleting a role together with its links, and the
 * three user group lists.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class RoleManagerTests
    {
        /// <summary>
        /// Each call stores a new module under a unique name and gives back its id.
        /// </summary>
        static int Module() { return Db.Insert("INSERT INTO Module (ModuleName) VALUES (@p0)", Db.Unique("Module")); }

        /// <summary>
        /// Sorted so the comparison does not depend on the order the links come back in.
        /// </summary>
        static List<int> ModuleIds(Role role) { return role.RoleModule.Select(m => m.ID).OrderBy(i => i).ToList(); }

        [Fact]
        public void RoleSaveRewritesTheModuleLinksAndDeleteRoleRemovesTheRole()
        {
            int m1 = Module(), m2 = Module(), m3 = Module();
            Role saved = new RoleManager().RoleSave(new Role { RoleModule = new List<BaseEntity> { new BaseEntity { ID = m1 }, new BaseEntity { ID = m2 } } });
            Assert.True(saved.ID > 0);
            Assert.Equal(new List<int> { m1, m2 }, ModuleIds(saved));

            // Swapping m1 and m2 for m3 and saving again must leave only m3 linked, so RoleSave
            // rewrites the links instead of adding to them.
            saved.RoleModule = new List<BaseEntity> { new BaseEntity { ID = m3 } };
            new RoleManager().RoleSave(saved);
            var filter = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@ID", saved.ID) };
            Role read = new RoleManager().RolesGet(filter).Single();
            Assert.Equal(new List<int> { m3 }, ModuleIds(read));
            Assert.Contains(new RoleManager().RolesGet(), r => r.ID == saved.ID);

            Assert.True(new RoleManager().DeleteRole(saved.ID));
            // After deletion RolesGet yields null rather than an empty list, and the COUNT of the
            // role's RoleModule rows, compared as a long, must be zero.
            Assert.Null(new RoleManager().RolesGet(filter));
            Assert.Equal(0L, Db.Query("SELECT COUNT(*) FROM RoleModule WHERE RoleId = @p0", saved.ID).Rows[0][0]);
        }

        [Fact]
        public void GroupListsShowAllGroupsOrOnlyTheRfpOnes()
        {
            string rfp = Db.Unique("Group"), other = Db.Unique("Group");
            Db.Insert("INSERT INTO UserGroups (GroupName, IsRfp) VALUES (@p0, 1), (@p1, 0)", rfp, other);
            var manager = new RoleManager();

            // GetGroupName lists both groups, GetGroupNameRFP only the one with IsRfp = 1, and
            // GetGroupNameOnly gives a one-column table that still holds the non-RFP name.
            List<string> Names(DataTable t) { return t.Rows.Cast<DataRow>().Select(r => (string)r["GroupName"]).ToList(); }
            Assert.Contains(rfp, Names(manager.GetGroupName()));
            Assert.Contains(other, Names(manager.GetGroupName()));
            Assert.Contains(rfp, Names(manager.GetGroupNameRFP()));
            Assert.DoesNotContain(other, Names(manager.GetGroupNameRFP()));
            DataTable only = manager.GetGroupNameOnly();
            Assert.Single(only.Columns);
            Assert.Contains(other, Names(only));
        }
    }
}
