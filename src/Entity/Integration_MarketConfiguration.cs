using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A key and value setting of an outside integration for one market.
    /// </summary>
    [Serializable]
    public class Integration_MarketConfiguration
    {
        public string KeyName { get; set; }
        public string KeyValue { get; set; }
    }
}
