using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A panelist's answer to a profiling question.
    /// </summary>
    [Serializable]
    public class PanelistProfilingData : BaseEntity
    {
        public string Answer { get; set; }
        public string Comments { get; set; }
        public int PanelistId { get; set; }
        public short QuestionId { get; set; }
    }
}
