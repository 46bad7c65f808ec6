using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// Maps a panelist to an outside id.
    /// </summary>
    [Serializable]
    public class PanelistMapping : BaseEntity
    {
    }
}
