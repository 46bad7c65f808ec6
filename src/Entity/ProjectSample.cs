using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A sample of a project.
    /// </summary>
    [Serializable]
    public class ProjectSample : BaseEntity
    {
        public int ProjectId { get; set; }
    }
}
