using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// Email entity of the SYMELOR email fork.
    /// </summary>
    [Serializable]
    public class Emails_SYMELOR : BaseEntity
    {
    }
}
