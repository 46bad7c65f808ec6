/*
 * Describes one sample of a project: its survey link, quota, points and prescreener, and flags
 * marking it as external or custom.
 */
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
        public string SampleName { get; set; }
        public string SurveyUrl { get; set; }
        public bool? IsExternal { get; set; }
        public int? Quota { get; set; }
        /// <summary>
        /// IncludeSampleIds and IncludedSamples are separate text properties; nothing here links or
        /// parses them.
        /// </summary>
        public string IncludeSampleIds { get; set; }
        public int? PreScreenerId { get; set; }
        public int? Points { get; set; }
        public bool? IsCustomSample { get; set; }
        public string IncludedSamples { get; set; }
    }
}
