using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A status lookup row.
    /// </summary>
    [Serializable]
    public class Status : BaseEntity
    {
    }
}
