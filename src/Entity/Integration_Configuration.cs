using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A key and value setting of an outside integration.
    /// </summary>
    [Serializable]
    public class Integration_Configuration
    {
        public string KeyName { get; set; }
        public string KeyValue { get; set; }
    }
}
