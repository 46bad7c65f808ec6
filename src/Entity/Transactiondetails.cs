using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A points transaction of a panelist.
    /// </summary>
    [Serializable]
    public class Transactiondetails
    {
        public int ID { get; set; }
        public int Points { get; set; }
        public int PSCatalogueId { get; set; }
        public DateTime TransactionDate { get; set; }
    }
}
