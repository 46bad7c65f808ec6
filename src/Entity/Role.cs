using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// A user role and the modules it may use.
    /// </summary>
    [Serializable]
    public class Role : BaseEntity
    {
        public List<BaseEntity> RoleModule { get; set; }
    }
}
