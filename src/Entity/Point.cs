using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A panelist's points.
    /// </summary>
    [Serializable]
    public class Point : BaseEntity
    {
    }
}
