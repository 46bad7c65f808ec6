using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A panelist reported as suspect by a client.
    /// </summary>
    [Serializable]
    public class PanelistSuspectCS : BaseEntity
    {
        public int PanelistId { get; set; }
        public string Remark { get; set; }
        public string SuspectedByClientName { get; set; }
    }
}
