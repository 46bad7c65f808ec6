using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// Static content of the panel site.
    /// </summary>
    [Serializable]
    public class PSStaticContent : BaseEntity
    {
    }
}
