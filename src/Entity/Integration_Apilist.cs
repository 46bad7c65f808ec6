using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// An API entry of an outside integration.
    /// </summary>
    [Serializable]
    public class Integration_Apilist
    {
    }
}
