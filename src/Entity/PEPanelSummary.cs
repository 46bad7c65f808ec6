using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// Panel summary of a PE campaign.
    /// </summary>
    [Serializable]
    public class PEPanelSummary
    {
    }
}
