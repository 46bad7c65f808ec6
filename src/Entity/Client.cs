/*
 * Serializable client record with a name that defaults to an empty string and a byte market id
 * limited to 0 through 255.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class Client : BaseEntity
    {
        #region PrivateVariable
        private byte _marketId;
        private string _ClientName = string.Empty;
        #endregion

        #region Properties
        public string ClientName
        {
            get { return _ClientName; }
            set { _ClientName = value; }
        }
        public byte MarketId
        {
            get { return _marketId; }
            set { _marketId = value; }
        }
        #endregion
    }
}
