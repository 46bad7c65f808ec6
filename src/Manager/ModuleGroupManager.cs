using System.Collections.Generic;
using PMSBL.Entity;


namespace PMSBL.Manager
{
    public class ModuleGroupManager:BaseParentChildEntity<ModuleGroup>
    {
        #region Constructors
        public ModuleGroupManager()
            : base()
        {

        }
        #endregion

        /// <summary>
        /// This method is used to get ModuleGroupGet details.
        /// </summary>
        /// <returns>List<ModuleGroup></returns>
        public List<ModuleGroup> ModuleGroupGet()
        {
            // Must be set before Get so the procedure name carries the Get suffix.
            this.AppendGetSetAfterProcName = true;
            List<ModuleGroup> moduleGroupList = this.Get();
            return moduleGroupList;
        }

        /// <summary>
        /// This method is used to get ModuleGroupGet list.
        /// </summary>
        /// <param name="list">List<KeyValuePair<string,object>> lst</param>
        /// <returns>List<ModuleGroup> </returns>
        public List<ModuleGroup> ModuleGroupGet(List<KeyValuePair<string, dynamic>> list)
        {
            this.AppendGetSetAfterProcName = true;
            // Filters by the given parameter pairs; names must match the procedure's parameters.
            List<ModuleGroup> moduleGroupList = this.Get(list);
            return moduleGroupList;
        }
    }
}
