using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A panelist's app device id for notifications.
    /// </summary>
    [Serializable]
    public class PanelistTPSAppDeviceIds : BaseEntity
    {
        public int PanelistId { get; set; }
        public int AppDeviceTypeID { get; set; }
        public string AppDeviceID { get; set; }
    }
}
