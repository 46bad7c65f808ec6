using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// An API entry of an outside integration.
    /// </summary>
    [Serializable]
    public class Integration_Apilist
    {
        public int ID { get; set; }
        public int SampleID { get; set; }
        public string ApiName { get; set; }
        public string ApiUrl { get; set; }
    }
}
