namespace PMSBL.Entity
{
    /// <summary>
    /// Campaign Type Class allows to hold Campaign Type Data while processing
    /// </summary>
    [System.SerializableAttribute()]
    public class CampaignType : BaseEntity
    {
        //Fields
        private byte _id;
        /// <summary>
        /// Name and CampaignCategory start as empty strings, so a new instance reads back non-null.
        /// The setters do no checking, so null can still be assigned later.
        /// </summary>
        private string _name = string.Empty;
        private string _campaignCategory = string.Empty;
        private bool _default = false;
        //properties
        /// <summary>
        /// Property to hold CType ID
        /// </summary>
        public byte Id
        {
            get
            {
                return _id;
            }
            set
            {
                // Id is a byte, so only values 0 to 255 fit. Callers holding wider integers must
                // range-check before converting.
                _id = value;
            }
        }
        /// <summary>
        /// Property to hold CType Name
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        /// <summary>
        /// Property to hold category of CType
        /// </summary>
        public string CampaignCategory
        {
            get
            {
                return _campaignCategory;
            }
            set
            {
                _campaignCategory = value;
            }
        }
        /// <summary>
        /// Property to identify the default CType
        /// </summary>
        public bool Default
        {
            get
            {
                return _default;
            }
            set
            {
                _default = value;
            }
        }
    }
}
