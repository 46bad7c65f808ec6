using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A panelist's answer to a prescreener question.
    /// </summary>
    [Serializable]
    public class PreScreenerPanelistData : BaseEntity
    {
        public string Answer { get; set; }
        public int PanelistId { get; set; }
        public string PanelistUniqueId { get; set; }
        public int PreScreenerId { get; set; }
        public int ProjectId { get; set; }
        public int QuestionId { get; set; }
    }
}
