/*
 * Holds one panelist login session: device, IP address, session id, start and end times, and a
 * logout message.
 */
using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A panelist's login session.
    /// </summary>
    [Serializable]
    public class PanelistSession : BaseEntity
    {
        public string DeviceId { get; set; }
        public string IP { get; set; }
        public string PSessionId { get; set; }
        public int PanelistId { get; set; }
        public DateTime? SessionStart { get; set; }
        /// <summary>
        /// This stays null until a caller sets it; nothing here fills it.
        /// </summary>
        public DateTime? SessionEnd { get; set; }
        public string LogoutMessage { get; set; }
    }
}
