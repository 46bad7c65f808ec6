namespace PMSBL.Entity
{
    /// <summary>
    /// A rate card used in bid costing.
    /// </summary>
    public class RateCard : BaseEntity
    {
        public string RateCardName { get; set; }
    }
}
