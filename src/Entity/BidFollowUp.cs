/*
 * Carries a bid id, a status and remarks, without BaseEntity's audit fields.
 */
namespace PMSBL.Entity
{
    public class BidFollowUp
    {
        #region Properties

        public int BidId { get; set; }
        public BidFollowUpStatus Status { get; set; }
        public string Remarks { get; set; }
        #endregion
    }
}
