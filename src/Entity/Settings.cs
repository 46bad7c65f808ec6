using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A named setting value.
    /// </summary>
    [Serializable]
    public class Settings : BaseEntity
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
