namespace PMSBL.Entity
{
    /// <summary>
    /// A report row on RFPs.
    /// </summary>
    public class RfpReport : BaseEntity
    {
    }
}
