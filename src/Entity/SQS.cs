/*
 * Settings record for a queue: ID, name, URL, ARN, region and an active flag, all auto-properties
 * with default values.
 */
using System;
using System.Web;
namespace PMSBL.Entity
{
    #region USERMANAGEMENT Entity

    [Serializable]
    public class SQS
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string URL { get; set; }
        public string ARN { get; set; }
        public string Region { get; set; }
        public bool IsActive { get; set; }
    }
    #endregion
}
