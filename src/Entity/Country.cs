using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A country lookup row.
    /// </summary>
    [Serializable]
    public class Country : BaseEntity
    {
        public string CountryName { get; set; }
    }
}
