using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A points transaction of a panelist.
    /// </summary>
    [Serializable]
    public class Transactiondetails
    {
    }
}
