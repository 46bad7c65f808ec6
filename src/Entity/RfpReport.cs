namespace PMSBL.Entity
{
    /// <summary>
    /// A report row on RFPs.
    /// </summary>
    public class RfpReport : BaseEntity
    {
        public string OppurtunityName { get; set; }
        public string ClientName { get; set; }
    }
}
