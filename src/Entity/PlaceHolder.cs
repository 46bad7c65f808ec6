using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A placeholder usable in templates.
    /// </summary>
    [Serializable]
    public class PlaceHolder : BaseEntity
    {
    }
}
