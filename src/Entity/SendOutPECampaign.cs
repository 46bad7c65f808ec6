/*
 * Describes one send-out of a campaign. It records the campaign ID and panelist filters: a
 * filled-campaign flag, a joining-date window and a reminder cap. It also holds the sender,
 * market, email name and sent flag, the send-out count, the status and the deploy time. Nullable
 * members let callers tell an unset value from zero or false. Non-nullable members default to 0 or
 * false, and the strings to null.
 */
using System;



namespace PMSBL.Entity
{
    #region SENDOUTPECAMPAIGN Entity

    [Serializable]
    public class SendOutPECampaign : BaseEntity
    {
        private int _pECampaignID;
        /// <summary>
        /// Null means no value was given, which is distinct from false.
        /// </summary>
        private bool? _panelistWhoFilledCampaign;
        /// <summary>
        /// Start and end are set independently. Nothing here checks their order, and either bound
        /// may stay null.
        /// </summary>
        private DateTime? _dateOfJoiningStart;
        private DateTime? _dateOfJoiningEnd;
        /// <summary>
        /// byte? limits the cap to 0 through 255, or null.
        /// </summary>
        private byte? _maxNumberOfRemindersSent;
        private string _sender;
        /// <summary>
        /// A byte, so market IDs above 255 cannot be stored. Other entities here use int or short
        /// for MarketID, and converting from those needs an explicit cast.
        /// </summary>
        private byte _marketID;
        private bool _isEmailSent;
        private string _emailName;
        private int? _sendOutCount;
        private int? _campaignStatusId;
        private DateTime? _deployedOn;

        public int PECampaignID
        {
            get { return _pECampaignID; }
            set { _pECampaignID = value; }
        }

        public bool? PanelistWhoFilledCampaign
        {
            get { return _panelistWhoFilledCampaign; }
            set { _panelistWhoFilledCampaign = value; }
        }

        public DateTime? DateOfJoiningStart
        {
            get { return _dateOfJoiningStart; }
            set { _dateOfJoiningStart = value; }
        }

        public DateTime? DateOfJoiningEnd
        {
            get { return _dateOfJoiningEnd; }
            set { _dateOfJoiningEnd = value; }
        }

        public byte? MaxNumberOfRemindersSent
        {
            get { return _maxNumberOfRemindersSent; }
            set { _maxNumberOfRemindersSent = value; }
        }

        public string Sender
        {
            get { return _sender; }
            set { _sender = value; }
        }

        public byte MarketID
        {
            get { return _marketID; }
            set { _marketID = value; }
        }


        public bool IsEmailSent
        {
            get { return _isEmailSent; }
            set { _isEmailSent = value; }
        }

        public string EmailName
        {
            get { return _emailName; }
            set { _emailName = value; }
        }

        public int? SendOutCount
        {
            get { return _sendOutCount; }
            set { _sendOutCount = value; }
        }

        public int? CampaignStatusId
        {
            get { return _campaignStatusId; }
            set { _campaignStatusId = value; }
        }

        public DateTime? DeployedOn
        {
            get { return _deployedOn; }
            set { _deployedOn = value; }
        }
    }

    #endregion
}
