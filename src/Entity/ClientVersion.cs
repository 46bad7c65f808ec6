/*
 * Serializable flat record of study text, sample and cost figures, terms, roles, document links
 * and market, together with translation and coding cost inputs, extending BaseEntity. Sample and
 * cost figures such as IR, CPI and TotalCosts are strings, while the translation and coding
 * figures are ints. No property computes anything: each getter returns what its setter stored, so
 * totals and per-unit costs are only as consistent as the code that fills them.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class ClientVersion : BaseEntity
    {
        #region PrivateVariable

        private int _TypeOfStudyID;
        /// <summary>
        /// RFP text, target cities and audience are free text with no structure imposed.
        /// </summary>
        private string _RFPDescription;
        private string _TargetCities;
        private string _AudienceorSegment;
        /// <summary>
        /// IR through TotalCosts are strings, so callers must parse them before arithmetic, and
        /// non-numeric text is stored as given.
        /// </summary>
        private string _IR;
        private string _CompletesRequired;
        private string _Feasibility;
        private string _LOIinminutes;
        private string _CPI;
        private string _TotalCosts;
        /// <summary>
        /// FieldTime is an int, unlike the string figures above, so only whole numbers fit.
        /// </summary>
        private int _FieldTime;
        /// <summary>
        /// Terms and roles are held as text here, whereas Bid and BidRolesAndResponsibilities refer
        /// to them by integer ids.
        /// </summary>
        private string _TermsandConditions;
        private string _RolesAndResponsibilities;
        /// <summary>
        /// Document links as one string, while BidDetails holds them as a list of
        /// BidDocumentLibrary rows.
        /// </summary>
        private string _DocumentsLink;
        /// <summary>
        /// Market is a string here but a nullable byte id on BidvendorCost.
        /// </summary>
        private string _Market;
        /// <summary>
        /// Lowercase costid has its own field and is unrelated to the inherited ID.
        /// </summary>
        private int _costid;

        /// <summary>
        /// Translation inputs are ints; nothing here multiplies markets, words or per-market cost
        /// to derive a total.
        /// </summary>
        private int _NumberOfMarkets;
        private int _NumberOfWords;
        private int _TranslationCostPerMarket;
        /// <summary>
        /// Integer tool id held beside the ToolUsed string; no code keeps the two consistent.
        /// </summary>
        private int _toolID;
        /// <summary>
        /// Complexity is text here, even though a Complexity entity with an integer ComplexityID
        /// also exists.
        /// </summary>
        private string _Complexity;
        private string _CostTypeName;
        private string _TranslationText;
        /// <summary>
        /// Coding inputs are ints, so a fractional cost per code or open end cannot be stored.
        /// </summary>
        private int _NoOfCompletes;
        private int _NoOfOpenEnds;
        private int _CostPerCodeOrOpenEnd;
        /// <summary>
        /// Integer TotalCost is distinct from the string TotalCosts; each has its own field and
        /// neither is derived from the other.
        /// </summary>
        private int _TotalCost;
        /// <summary>
        /// Stored as assigned; nothing here divides TotalCost by NoOfCompletes, so zero completes
        /// causes no error inside this class.
        /// </summary>
        private int _PerCompleteCost;
        private string _ToolUsed;

        #endregion

        #region Properties

        public int TypeOfStudyID
        {
            get
            {
                return _TypeOfStudyID;
            }
            set
            {
                _TypeOfStudyID = value;
            }
        }
        public string RFPDescription
        {
            get
            {
                return _RFPDescription;
            }
            set
            {
                _RFPDescription = value;
            }
        }
        public string TargetCities
        {
            get
            {
                return _TargetCities;
            }
            set
            {
                _TargetCities = value;
            }
        }
        public string AudienceorSegment
        {
            get
            {
                return _AudienceorSegment;
            }
            set
            {
                _AudienceorSegment = value;
            }
        }
        public string IR
        {
            get
            {
                return _IR;
            }
            set
            {
                _IR = value;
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
        public string Feasibility
        {
            get
            {
                return _Feasibility;
            }
            set
            {
                _Feasibility = value;
            }
        }
        public string LOIinminutes
        {
            get
            {
                return _LOIinminutes;
            }
            set
            {
                _LOIinminutes = value;
            }
        }
        public string CPI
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
        public string TotalCosts
        {
            get
            {
                return _TotalCosts;
            }
            set
            {
                _TotalCosts = value;
            }
        }
        public int FieldTime
        {
            get
            {
                return _FieldTime;
            }
            set
            {
                _FieldTime = value;
            }
        }
        public string TermsandConditions
        {
            get
            {
                return _TermsandConditions;
            }
            set
            {
                _TermsandConditions = value;
            }
        }
        public string RolesAndResponsibilities
        {
            get
            {
                return _RolesAndResponsibilities;
            }
            set
            {
                _RolesAndResponsibilities = value;
            }
        }

        public string Market
        {
            get
            {
                return _Market;
            }

            set
            {
                _Market = value;
            }
        }
        public int costid
        {
            get
            {
                return _costid;
            }

            set
            {
                _costid = value;
            }
        }

        public int NumberOfMarkets
        {
            get
            {
                return _NumberOfMarkets;
            }
            set
            {
                _NumberOfMarkets = value;
            }
        }
        public int NumberOfWords
        {
            get
            {
                return _NumberOfWords;
            }

            set
            {
                _NumberOfWords = value;
            }
        }
        public int TranslationCostPerMarket
        {
            get
            {
                return _TranslationCostPerMarket;
            }

            set
            {
                _TranslationCostPerMarket = value;
            }
        }
        public int toolID
        {
            get
            {
                return _toolID;
            }

            set
            {
                _toolID = value;
            }
        }
        public string Complexity
        {
            get
            {
                return _Complexity;
            }

            set
            {
                _Complexity = value;
            }
        }
        public string CostTypeName
        {
            get
            {
                return _CostTypeName;
            }

            set
            {
                _CostTypeName = value;
            }
        }
        public string TranslationText
        {
            get
            {
                return _TranslationText;
            }

            set
            {
                _TranslationText = value;
            }
        }
        public int NoOfCompletes
        {
            get
            {
                return _NoOfCompletes;
            }
            set
            {
                _NoOfCompletes = value;
            }
        }
        public int PerCompleteCost
        {
            get
            {
                return _PerCompleteCost;
            }
            set
            {
                _PerCompleteCost = value;
            }
        }
        public int NoOfOpenEnds
        {
            get
            {
                return _NoOfOpenEnds;
            }
            set
            {
                _NoOfOpenEnds = value;
            }
        }
        public int CostPerCodeOrOpenEnd
        {
            get
            {
                return _CostPerCodeOrOpenEnd;
            }
            set
            {
                _CostPerCodeOrOpenEnd = value;
            }
        }
        public int TotalCost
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

        public string DocumentsLink
        {
            get
            {
                return _DocumentsLink;
            }

            set
            {
                _DocumentsLink = value;
            }
        }

        public string ToolUsed {
            get
            {
                return _ToolUsed;
            }
            set
            {
                _ToolUsed = value;
            }
        }

        #endregion
    }
}
