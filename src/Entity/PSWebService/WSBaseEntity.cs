using System;

namespace PMSBL.Entity.PSWebService
{
    /// <summary>
    /// Base of the web service responses: whether the call succeeded and a message.
    /// </summary>
    [Serializable]
    public class WSBaseEntity
    {
        public bool Status { get; set; }
        public string Message { get; set; }
    }
}
