using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A quota line monitored for a project.
    /// </summary>
    [Serializable]
    public class ProjectQuotaMonitor
    {
        public string Name { get; set; }
    }
}
