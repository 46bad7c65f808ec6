/*
 * Serializable placement of a Question in a campaign, with a page number, a sequence and a display
 * expression string, extending BaseEntity.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class CampaignQuestionnaire : BaseEntity
    {
        #region PrivateVariable

        /// <summary>
        /// No initializer, so Question is null until assigned.
        /// </summary>
        private Question _question;
        private int _campaignId;
        /// <summary>
        /// Page number and sequence are bytes, so each fits only 0 to 255.
        /// </summary>
        private byte _pageNumber;
        private byte _sequence;
        /// <summary>
        /// Starts empty rather than null; this class stores the expression text without evaluating
        /// it.
        /// </summary>
        private string _displayExpression = string.Empty;
        #endregion

        #region Properties

        public Question Question
        {
            get
            {
                return _question;
            }

            set
            {
                _question = value;
            }
        }
        public int CampaignId
        {
            get
            {
                return _campaignId;
            }

            set
            {
                _campaignId = value;
            }
        }
        public byte PageNumber
        {
            get
            {
                return _pageNumber;
            }

            set
            {
                _pageNumber = value;
            }
        }
        public byte Sequence
        {
            get
            {
                return _sequence;
            }

            set
            {
                _sequence = value;
            }
        }
        public string DisplayExpression
        {
            get { return _displayExpression; }
            set { _displayExpression = value; }
        }
        #endregion
    }
}
