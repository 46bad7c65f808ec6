using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A market lookup row.
    /// </summary>
    [Serializable]
    public class Market : BaseEntity
    {
        public string MarketName { get; set; }
        public int? ThresholdPoints { get; set; }
        public int? LanguageId { get; set; }
    }
}
