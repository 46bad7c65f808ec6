/*
 * Returns age groups through the inherited Get call, after turning on the base class's
 * AppendGetSetAfterProcName setting for this instance.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using PMSDAL;

namespace PMSBL.Manager
{
    public class AgeGroupManager : BaseParentChildEntity<PMSBL.Entity.AgeGroup>
    {
        public AgeGroupManager() { }
        public List<PMSBL.Entity.AgeGroup> GetAgeGroup()
        {
            AppendGetSetAfterProcName = true;
            var agegrp = Get();
            return agegrp;
        }
    }
}
