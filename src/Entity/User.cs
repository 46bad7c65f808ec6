using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// An application user.
    /// </summary>
    [Serializable]
    public class User : BaseEntity
    {
    }
}
