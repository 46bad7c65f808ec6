using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// The survey link a panelist gets after a prescreener.
    /// </summary>
    [Serializable]
    public class PreScreenerPanelistSurveySample
    {
        public bool IsExternalSample { get; set; }
        public string PanelistUniqueId { get; set; }
        public string SurveyURL { get; set; }
    }
}
