using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A group of application modules.
    /// </summary>
    [Serializable]
    public class ModuleGroup : BaseEntity
    {
    }
}
