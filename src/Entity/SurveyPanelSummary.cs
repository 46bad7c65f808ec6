/*
 * Holds one market's panel figures: panelists, projects, live projects, invites and responses. It
 * also has the SNC, C, T and QF counts and two cumulative rates as decimals.
 */
using System;
using System.Web;
namespace PMSBL.Entity
{
    #region PanelSummary Entity

    [Serializable]
    public class SurveyPanelSummary : BaseEntity
    {
        public int MarketId { get; set; }
        /// <summary>
        /// Market here is a name string, unlike the Market object on StaticPages.
        /// </summary>
        public string Market { get; set; }
        public int PanelistCount { get; set; }
        public int NumberOfProject { get; set; }
        public int NumberOfLiveProject { get; set; }
        public int TotalInvites { get; set; }
        public int NoOfResponse { get; set; }
        public int SNC { get; set; }
        public int C { get; set; }
        public int T { get; set; }
        public int QF { get; set; }
        public decimal CumulativeResponseRate { get; set; }
        public decimal CumulativeCompletionRate { get; set; }
    }
    #endregion
}
