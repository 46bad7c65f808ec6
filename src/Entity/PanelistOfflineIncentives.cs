using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// Points given to a panelist offline.
    /// </summary>
    [Serializable]
    public class PanelistOfflineIncentives
    {
        public int ID { get; set; }
        public int PanelistID { get; set; }
        public int Points { get; set; }
    }
}
