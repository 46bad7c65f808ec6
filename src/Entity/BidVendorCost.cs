/*
 * Per-vendor cost line for a bid: market, vendor, audience and methodology ids, completes, LOI,
 * Ir, margin, CPI values and totals, all stored as plain values. BidDetails carries these in its
 * BidVendorCost list. No property computes anything, so totals and CPI hold whatever a caller
 * assigned.
 */
namespace PMSBL.Entity
{
    /// <summary>
    /// The class name uses a lowercase v, so references must spell it BidvendorCost.
    /// </summary>
    public class BidvendorCost : BaseEntity
    {
        #region PrivateVariable

        private int _VendorCostID;
        /// <summary>
        /// byte? keeps market ids within 0 to 255 and allows null when no market is set.
        /// </summary>
        private byte? _MarketID;
        private int _VendorID;
        /// <summary>
        /// Completes counts are strings, so callers must parse them before any arithmetic;
        /// non-numeric text is stored as given.
        /// </summary>
        private string _CompletesRequired;
        private string _CompletesFeasible;
        private int _CurrencyID;
        /// <summary>
        /// decimal per-unit cost; nothing here multiplies it by completes to produce TotalCost.
        /// </summary>
        private decimal _CPI;
        private decimal _TotalCost;
        private int _BidID;
        /// <summary>
        /// Plain int, so only whole numbers fit.
        /// </summary>
        private int _LOI;
        /// <summary>
        /// Second CPI value held beside CPI, with no rule here tying the two.
        /// </summary>
        private decimal _CPI_BA;
        private int _MethodologyId;
        /// <summary>
        /// Nullable byte: null when unset, otherwise a whole number from 0 to 255.
        /// </summary>
        private byte? _ir;
        private int _AudienceId;
        /// <summary>
        /// Nullable byte as well, so only whole numbers 0 to 255 fit and fractional margins cannot
        /// be stored.
        /// </summary>
        private byte? _Margin;
        /// <summary>
        /// Kept separate from TotalCost; this class keeps no relation between them.
        /// </summary>
        private decimal _TotalCostVendor;
        /// <summary>
        /// String like CompletesFeasible, stored independently of it.
        /// </summary>
        private string _vendorCompletesFeasible;
        /// <summary>
        /// Free text, unlike the integer AudienceId, so the two need not agree.
        /// </summary>
        private string _audienceSegment;

        #endregion


        #region Properties
        
        public int VendorCostID
        {
            get
            {
                return _VendorCostID;
            }

            set
            {
                _VendorCostID = value;
            }
        }
        public byte? MarketID
        {
            get
            {
                return _MarketID;
            }

            set
            {
                _MarketID = value;
            }
        }
        public int VendorID
        {
            get
            {
                return _VendorID;
            }

            set
            {
                _VendorID = value;
            }
        }
        public string CompletesRequired
        {
            get
            {
                return _CompletesRequired;
            }

            set
            {
                _CompletesRequired = value;
            }
        }
        public string CompletesFeasible
        {
            get
            {
                return _CompletesFeasible;
            }

            set
            {
                _CompletesFeasible = value;
            }
        }
        public int CurrencyID
        {
            get
            {
                return _CurrencyID;
            }

            set
            {
                _CurrencyID = value;
            }
        }
        public decimal CPI
        {
            get
            {
                return _CPI;
            }

            set
            {
                _CPI = value;
            }
        }
        public decimal TotalCost
        {
            get
            {
                return _TotalCost;
            }

            set
            {
                _TotalCost = value;
            }
        }
        public int BidID
        {
            get
            {
                return _BidID;
            }

            set
            {
                _BidID = value;
            }
        }
        public int LOI
        {
            get
            {
                return _LOI;
            }
            set
            {
                _LOI = value;
            }
        }
        public decimal CPI_BA
        {
            get
            {
                return _CPI_BA;
            }
            set
            {
                _CPI_BA = value;
            }
        }
        public int MethodologyId {
            get {
                return _MethodologyId;
            }
            set {
                _MethodologyId = value;
            }
        }
        public byte? Ir { 
            get{
                return _ir;
            }
            set{
                _ir=value;
            }
        }

        public int AudienceId
        {
            get
            {
                return _AudienceId;
            }
            set
            {
                _AudienceId = value;
            }
        }

        public byte? Margin
        {
            get
            {
                return _Margin;
            }
            set
            {
                _Margin = value;
            }
        }
        public string VendorCompletesFeasible
        {
            get
            {
                return _vendorCompletesFeasible;
            }
            set
            {
                _vendorCompletesFeasible = value;
            }
        }
        public decimal TotalCostVendor {
            get
            {
                return _TotalCostVendor;
            }
            set
            {
                _TotalCostVendor = value;
            }
        }

        public string AudienceSegment
        {
            get
            {
                return _audienceSegment;
            }
            set
            {
                _audienceSegment = value;
            }
        }

        #endregion
    }
}
