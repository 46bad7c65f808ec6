using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// A dynamic survey link of a project.
    /// </summary>
    [Serializable]
    public class ProjectDynamicLink : BaseEntity
    {
        public string DynamicLink { get; set; }
        public string IDsLinkByClient { get; set; }
        public bool IsUsed { get; set; }
        public List<ProjectDynamicLink> ProjectDynamicTableType { get; set; }
        public int ProjectId { get; set; }
    }
}
