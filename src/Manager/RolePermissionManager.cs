/*
 * Reads and saves RolePermission entities through the inherited Get and Save of
 * BaseParentChildEntity<RolePermission>, setting AppendGetSetAfterProcName on the instance before
 * each call. The read has two overloads: one with no filter, and one that passes a list of named
 * dynamic values to Get.
 */
using System.Collections.Generic;
using PMSBL.Common;
using PMSBL.Entity;


namespace PMSBL.Manager
{
    public class RolePermissionManager:BaseParentChildEntity<PMSBL.Entity.RolePermission>
    {

        #region Constructors
        public RolePermissionManager()
            : base()
        {

        }
        #endregion

         /// <summary>
        /// This method is used to get RolePermission details.
        /// </summary>
        /// <returns>List<RolePermission></returns>
        public List<RolePermission> RolePermissionGet()
        {
            this.AppendGetSetAfterProcName = true;
            List<RolePermission> RolePermissionList = this.Get();
            return RolePermissionList;
        }

        /// <summary>
        /// This method is used to get RolePermission list.
        /// </summary>
        /// <param name="list">List<KeyValuePair<string,object>> lst</param>
        /// <returns>List<RolePermission> </returns>
        public List<RolePermission> RolePermissionGet(List<KeyValuePair<string, dynamic>> list)
        {
            this.AppendGetSetAfterProcName = true;
            List<RolePermission> RolePermissionList = this.Get(list);
            return RolePermissionList;
        }

        /// <summary>
        /// Returns true whenever Save returns without throwing; the result carries no other
        /// information about the save.
        /// </summary>
        public bool RolePermissionSave(RolePermission rolePermissionObj)
        {
            this.AppendGetSetAfterProcName = true;
            this.Save(rolePermissionObj);
            return true;
        }
        
    }
}
