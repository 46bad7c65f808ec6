using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A panelist's status in a project survey.
    /// </summary>
    [Serializable]
    public class PanelistSurvey
    {
        public int PanelistSurveyStatus { get; set; }
        public int ProjectId { get; set; }
        public string UniqueId { get; set; }
    }
}
