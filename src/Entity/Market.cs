using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A market lookup row.
    /// </summary>
    [Serializable]
    public class Market : BaseEntity
    {
    }
}
