using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// A campaign with its questionnaire rows.
    /// </summary>
    [Serializable]
    public class Campaign : BaseEntity
    {
        public List<CampaignQuestionnaire> CampaignQuestionnaire { get; set; }
    }
}
