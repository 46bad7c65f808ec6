using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A language lookup row.
    /// </summary>
    [Serializable]
    public class Language : BaseEntity
    {
    }
}
