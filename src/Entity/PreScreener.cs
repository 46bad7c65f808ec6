/*
 * Describes a project's prescreener with its name, test and live links, XML body and market, plus
 * the cloning flags.
 */
using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A prescreener survey of a project.
    /// </summary>
    [Serializable]
    public class PreScreener : BaseEntity
    {
        /// <summary>
        /// This is non-nullable, so it reads 0 when never set, and IsCloned reads false.
        /// </summary>
        public int ClonedPreScreenerID { get; set; }
        public bool IsCloned { get; set; }
        public int MarketID { get; set; }
        public int PreScreenerID { get; set; }
        public string PreScreenerLiveLink { get; set; }
        public string PreScreenerName { get; set; }
        public string PreScreenerTestLink { get; set; }
        public string PrescreenerXML { get; set; }
        public int ProjectID { get; set; }
    }
}
