using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// Panelist ids found for quotas.
    /// </summary>
    [Serializable]
    public class PanelistQueryOutput
    {
        public List<int> AllPanelistQuotaIds { get; set; }
        public List<int> PanelistQuotaIds { get; set; }
    }
}
