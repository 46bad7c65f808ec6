/*
 * Manages roles through the inherited parent-child entity base and reads group lists through
 * stored procedures. The constructor declares a many-to-many link from a role's RoleModule
 * collection to Module rows through ModuleId, which the base uses when reading and saving. The
 * role read and save methods set AppendGetSetAfterProcName before delegating to the base. Delete
 * and the group lookups build their own commands and log exceptions instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PMSBL.Entity;
using PMSLIB;

using PMSDAL;
namespace PMSBL.Manager
{
    public class RoleManager : BaseParentChildEntity<Role>
    {
        /// <summary>
        /// Maps the role's ID to Module.ID and, because the relation is many-to-many, each child's
        /// ID to the ModuleId column.
        /// </summary>
        public RoleManager()
        {
            var lstChildEntityInfo = new List<ChildEntityInfo>();
            lstChildEntityInfo.Add(new ChildEntityInfo()
            {
                ParentProperty = new FieldMapping() { EntityFieldName = "RoleModule", DatabaseFieldName = "ID" },
                ChildProperty = new FieldMapping() { EntityFieldName = null, DatabaseFieldName = "ID" },
                TableName = "Module",
                IsManytoManyRelation = true,
                ManytoManyChildProperty = new FieldMapping() { EntityFieldName = "ID", DatabaseFieldName = "ModuleId" },
            });
            ChildEntityInfoList = lstChildEntityInfo;
        }
        /// <summary>
        /// Returns a list of roles
        /// </summary>
        /// <returns></returns>
        public List<Role> RolesGet()
        {
            // Set before each base call because it is instance state that the base reads during
            // Get.
            AppendGetSetAfterProcName = true;
            var list = Get();
            return list;
        }
        /// <summary>
        /// Returns a list of roles
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<Role> RolesGet(List<KeyValuePair<string, object>> list)
        {
            AppendGetSetAfterProcName = true;
            var lst = Get(list);
            return lst;
        }
        /// <summary>
        /// Save Role
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public Role RoleSave(Role role)
        {
            AppendGetSetAfterProcName = true;
            Role roles = new Role();
            // The base Save's result is returned whether or not its ID is positive.
            roles = Save(role);
            if (roles != null && roles.ID > 0)
                return roles;
            return roles;
        }
        /// <summary>
        /// Delete Role By Role Id
        /// </summary>
        /// <returns></returns>
        public bool DeleteRole(int RoleId)
        {
            bool isSuccess = false;
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            try
            {
                // The ID goes to dbo.RoleDelete as a string name-value pair, and the returned
                // table is discarded.
                list.Add(new KeyValuePair<string, string>("ID",RoleId.ToString()));
                var sqlHelper = new SqlHelper();
                sqlHelper.GetDataTable("dbo.RoleDelete", list);
               
                // Success means only that no exception was raised; the procedure's result is not
                // inspected.
                isSuccess = true;
            }
            catch(Exception ex)
            { isSuccess = false;
            ExceptionLogger.Log(ex);
            
            }
            return isSuccess;
        }
        /// <summary>
        /// Getting Group Name for Ric
        /// </summary>
        /// <returns></returns>
        public DataTable GetGroupName()
        {
            // When the call fails the empty table is returned, since the exception is logged
            // rather than rethrown; the RFP and name-only lookups below follow the same pattern
            // with their own procedures.
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("UserGroupsGet");
                cmd.CommandType = CommandType.StoredProcedure;
                var sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable(cmd);

               
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dt;
        }
        /// <summary>
        /// Getting Group Name for Rfp
        /// </summary>
        /// <returns></returns>
        public DataTable GetGroupNameRFP()
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("UserGroupsGetRFP");
                cmd.CommandType = CommandType.StoredProcedure;
                var sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dt;
        }
        /// <summary>
        /// Getting Group Name for only
        /// </summary>
        /// <returns></returns>
        public DataTable GetGroupNameOnly()
        {
            DataTable dt = new DataTable();
            try
            {
                // Same pattern as above, calling GetGroupNameOnly with no parameters.
                SqlCommand cmd = new SqlCommand("GetGroupNameOnly");
                cmd.CommandType = CommandType.StoredProcedure;
                var sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable(cmd);
                
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dt;
        }
    }
}
