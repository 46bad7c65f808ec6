using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// The e-mail schedule of EmailScheduleManager: the same members as EmailSchedule_SYMELOR,
    /// under the name its procedures (EmailScheduleGet/EmailScheduleSave) are derived from.
    /// </summary>
    [Serializable]
    public class EmailSchedule : EmailSchedule_SYMELOR
    {
        /// <summary>
        /// Set when the batch has gone out (EmailSchedulerStatusUpdate); null means not sent.
        /// </summary>
        public Boolean? IsSent { get; set; }
    }
}
