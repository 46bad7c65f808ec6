/*
 * Serializable holder for four strings, an access key pair and two email settings, with no
 * behavior; each auto-property stays null until a caller assigns it.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class AWSCredential
    {
        #region Properties

        public string AWSAccessKey
        {
            get;
            set;
        }
        public string AWSSecretKey
        {
            get;
            set;
        }


        public string AWSDefaultEmailSender
        {
            get;
            set;
        }
        public string AWSReturnEmail
        {
            get;
            set;
        }
        #endregion
    }
}
