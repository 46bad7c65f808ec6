/*
 * Bid record extending BaseEntity: ids for the account entity, executive, currency, costing
 * template, rate cards and terms, plus descriptive text, display flags and a conversion rate.
 * Every property only stores and returns a value, with no checks or derived results. Ints default
 * to 0 and most strings to null, but Comments, TCComments and AllowAccessTo start as empty
 * strings. BidDetails extends this class and hides AllowAccessTo and the inherited CreatedBy with
 * differently typed members.
 */
using System;

namespace PMSBL.Entity
{
    public class Bid : BaseEntity
    {
        #region PrivateVariable
        /// <summary>
        /// Separate from the inherited ID, so a bid carries both values and they need not match.
        /// </summary>
        private int _BidID;
        private int _AccountEntityID;
        private int _BidExecutiveID;

        private string _oppurtunityName;
        /// <summary>
        /// Held as a string while TypeOfStudyId and the other ids are ints, so callers cannot treat
        /// it as a number without parsing.
        /// </summary>
        private string _MethodologyID;
        private int _TypeOfStudyId;
        private string _RfpDescription;
        private int _CurrencyID;
        private int _CostingTemplateID;
        private int _RateCardID;
        private int _TermsandConditionsID;
        private int _AttachLinksID;        
        private string _BidExecutiveName;
        private Guid _UniqueId;
        private int _BidStatusId;
        private bool _showGrandTotal;
        /// <summary>
        /// Backs the OfficeLocation property, whose name drops the Id suffix but which still holds
        /// an integer id.
        /// </summary>
        private int _officeLocationId;
        private string _clientName;
        private bool _showDataCollectionCosts;
        private string _clientFileName;
        private string _otherActivitiesComments;
        /// <summary>
        /// decimal avoids binary rounding of the rate; nothing in this class applies it to any
        /// amount.
        /// </summary>
        private decimal _currencyConversioRate;
        /// <summary>
        /// These two ids sit alongside RateCardID with no rule here linking the three.
        /// </summary>
        private int _ratecardgenpop;
        private int _ratecardb2b;
        private bool _showCompositeCPI;
        #endregion

        #region Properties
        public int SalesOwner { get; set; }
        public int StudyForm { get; set; }
        public bool TargetList { get; set; }
        /// <summary>
        /// Plain int, so only whole numbers fit; nothing here checks its range.
        /// </summary>
        public int ProfitMargin { get; set; }
        public int RatecardB2B
        {
            get
            {
                return _ratecardb2b;
            }
            set
            {
                _ratecardb2b = value;
            }
        }
        public int RatecardGenpop
        {
            get
            {
                return _ratecardgenpop;
            }
            set
            {
                _ratecardgenpop = value;
            }
        }
        public decimal CurrencyConversioRate {
            get
            {
                return _currencyConversioRate;
            }
            set
            {
                _currencyConversioRate = value;
            }
        }
        public string ClientFileName
        {
            get
            {
                return _clientFileName;
            }
            set
            {
                _clientFileName = value;
            }
        }
        public string OtherActivitiesComments
        {
            get
            {
                return _otherActivitiesComments;
            }
            set
            {
                _otherActivitiesComments = value;
            }
        }
        public bool ShowDataCollectionCosts
        {
            get
            {
                return _showDataCollectionCosts;
            }
            set
            {
                _showDataCollectionCosts = value;
            }
        }
        public string ClientName
        {
            get
            {
                return _clientName;
            }
            set
            {
                _clientName = value;
            }
        }
        public int OfficeLocation
        {
            get
            {
                return _officeLocationId;
            }
            set
            {
                _officeLocationId = value;
            }
        }
        /// <summary>
        /// Display flags default to false; this class only stores them.
        /// </summary>
        public bool ShowGrandTotal
        {
            get
            {
                return _showGrandTotal;
            }
            set
            {
                _showGrandTotal = value;
            }
        }
        public bool ShowCompositeCPI
        {
            get
            {
                return _showCompositeCPI;
            }
            set
            {
                _showCompositeCPI = value;
            }
        }
        /// <summary>
        /// Reads _Comments, declared further down; C# field order does not matter, and that field's
        /// initializer makes this return an empty string until set.
        /// </summary>
        public string Comments { 
            get
            {
                return _Comments;
            }
            set
            {
                _Comments = value;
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
        public int AccountEntityID
        {
            get
            {
                return _AccountEntityID;
            }

            set
            {
                _AccountEntityID = value;
            }
        }
        public int BidExecutiveID
        {
             get
            {
                return _BidExecutiveID;
            }

            set
            {
                _BidExecutiveID = value;
            } 
        }
        public string OppurtunityName
        {
            get
            {
                return _oppurtunityName;
            }

            set
            {
                _oppurtunityName = value;
            }
        }

        public string MethodologyID
        {
            get
            {
                return _MethodologyID;
            }

            set
            {
                _MethodologyID = value;
            }
        }
        public int TypeOfStudyID
        {
            get
            {
                return _TypeOfStudyId;
            }

            set
            {
                _TypeOfStudyId = value;
            }
        }
        public string RfpDescription
        {
            get
            {
                return _RfpDescription;
            }

            set
            {
                _RfpDescription = value;
            }
        }
       
        /// <summary>
        /// Bid holds this id as well as CurrencyConversioRate; nothing here links the two.
        /// </summary>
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
        public int CostingTemplateID
        {
            get
            {
                return _CostingTemplateID;
            }

            set
            {
                _CostingTemplateID = value;
            }
        }
        public int RateCardID
        {
            get
            {
                return _RateCardID;
            }

            set
            {
                _RateCardID = value;
            }
        }
        public int TermsandConditionsID
        {
            get
            {
                return _TermsandConditionsID;
            }

            set
            {
                _TermsandConditionsID = value;
            }
        }
        public int AttachLinksID
        {
            get
            {
                return _AttachLinksID;
            }

            set
            {
                _AttachLinksID = value;
            }
        }

        public string BidExecutiveName
        {
            get
            {
                return _BidExecutiveName;
            }
            set
            {
                _BidExecutiveName = value;

            }
        }

        /// <summary>
        /// Guid is a value type, so this never returns null; it holds Guid.Empty until assigned,
        /// and this class never generates one.
        /// </summary>
        public System.Guid UniqueId
        {
            get
            {
                return _UniqueId;
            }
            set
            {
                _UniqueId = value;
            }
 
        }
        /// <summary>
        /// Plain int status id; 0 until set, with no check against any list of statuses.
        /// </summary>
        public int BidStatusID
        {
            get
            {
                return _BidStatusId;
            }
            set
            {
                _BidStatusId = value;
            }
        }
        /// <summary>
        /// BidDetails redeclares AllowAccessTo as string[] with new, so through a Bid reference
        /// callers get this string and through a BidDetails reference the array; the two are stored
        /// separately.
        /// </summary>
        private string _AllowAccessTo = string.Empty;
        public string AllowAccessTo
        {
            get
            {
                return _AllowAccessTo;
            }
            set
            {
                _AllowAccessTo = value;
            }
        }

        /// <summary>
        /// Empty-string initializers keep Comments and TCComments non-null until a caller assigns
        /// null.
        /// </summary>
        private string _Comments = string.Empty;
        private string _TCComments = string.Empty;

        public string TCComments
        {
            get
            {
                return _TCComments;
            }
            set
            {
                _TCComments = value;
            }
        }

        #endregion

    }
}
