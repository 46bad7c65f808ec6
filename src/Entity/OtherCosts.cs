/*
 * Holds the counts, per-unit costs and totals of one other-cost line of a bid. Nothing here
 * computes TotalCost from the other members, so it holds whatever a caller sets.
 */
namespace PMSBL.Entity
{
    /// <summary>
    /// An other-cost line of a bid.
    /// </summary>
    public class OtherCosts
    {
        public int ComplexityID { get; set; }
        public int CostID { get; set; }
        public decimal CostPerBanner { get; set; }
        public decimal CostPerCodeOrOpenEnd { get; set; }
        public decimal CostPermarket { get; set; }
        public int CostTypeID { get; set; }
        public string FieldTime { get; set; }
        public int NoOfBanners { get; set; }
        public int NoOfCompletes { get; set; }
        public int NoOfOpenends { get; set; }
        public int NumberOfMarkets { get; set; }
        public int NumberOfWords { get; set; }
        public decimal PerCompleteCost { get; set; }
        public int ToolID { get; set; }
        /// <summary>
        /// TotalCost is a decimal and TotalCosts a string; they are separate properties and neither
        /// is derived from the other.
        /// </summary>
        public decimal TotalCost { get; set; }
        public string TotalCosts { get; set; }
        public string TranslationText { get; set; }
    }
}
