/*
 * Checks that RolePermissionSave stores a permission that RolePermissionGet returns, both
 * unfiltered and through an "@ID" filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class RolePermissionManagerTests
    {
        [Fact]
        public void RolePermissionSaveStoresAPermissionThatGetReturns()
        {
            // RolePermissionSave only reports success, so a random CreatedBy marks the saved row
            // for finding it again.
            int user = new Random().Next(100000, int.MaxValue);
            Assert.True(new RolePermissionManager().RolePermissionSave(new RolePermission { CreatedBy = user, IsActive = true }));

            RolePermission saved = new RolePermissionManager().RolePermissionGet().Single(p => p.CreatedBy == user);
            var filter = new List<KeyValuePair<string, dynamic>> { new KeyValuePair<string, dynamic>("@ID", saved.ID) };
            Assert.Equal(user, new RolePermissionManager().RolePermissionGet(filter).Single().CreatedBy);
        }
    }
}
