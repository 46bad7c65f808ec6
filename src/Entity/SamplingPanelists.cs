using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A panelist drawn for a sample, with bucket and response rate.
    /// </summary>
    [Serializable]
    public class SamplingPanelists
    {
        public int BucketId { get; set; }
        public int BucketPriority { get; set; }
        public int IsBucketIncluded { get; set; }
        public int PanelistId { get; set; }
        public decimal ResponseRate { get; set; }
    }
}
