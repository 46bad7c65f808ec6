namespace PMSBL.Entity
{
    /// <summary>
    /// Terms and conditions used in bids.
    /// </summary>
    public class TermsandConditions : BaseEntity
    {
    }
}
