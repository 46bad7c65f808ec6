using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// An item of the rewards catalogue.
    /// </summary>
    [Serializable]
    public class PSCatalog : BaseEntity
    {
        public string ItemName { get; set; }
    }
}
