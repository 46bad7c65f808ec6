using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// A research project with its samples.
    /// </summary>
    [Serializable]
    public class Project : BaseEntity
    {
        public List<ProjectSample> ProjectSample { get; set; }
        public int StepID { get; set; }
        public string UsersAllowAccess { get; set; }
        public string ProjectName { get; set; }
    }
}
