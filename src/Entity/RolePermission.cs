using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A permission of a role.
    /// </summary>
    [Serializable]
    public class RolePermission : BaseEntity
    {
    }
}
