using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// A panel member with profiling answers.
    /// </summary>
    [Serializable]
    public class Panelist : BaseEntity
    {
        public List<PanelistProfilingData> PanelistProfilingData { get; set; }
        public string ErrorMessage { get; set; }
        public string ReasonForUnsubscription { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
