/*
 * Holds an email address, an encoded form of it and three retention flags, with no logic of its
 * own.
 */
namespace PMSBL.Entity
{
    public class EmailDecode
    {
        private string email;
        private string encodedMail;
        /// <summary>
        /// Each retention flag starts false and is set on its own; the class does not keep the
        /// thirty-, sixty- and ninety-day flags mutually exclusive, so callers decide what more
        /// than one set flag means.
        /// </summary>
        private bool thirtyDaysRetention = false;

        public string Email
        {
            get { return this.email; }
            set { this.email = value; }
        }

        public string EncodedMail
        {
            get { return this.encodedMail; }
            set { this.encodedMail = value; }
        }

        public bool ThirtyDaysRetention
        {
            get { return this.thirtyDaysRetention; }
            set { this.thirtyDaysRetention = value; }
        }
        private bool sixtyDaysRetention = false;

        public bool SixtyDaysRetention
        {
            get { return this.sixtyDaysRetention; }
            set { this.sixtyDaysRetention = value; }
        }
        private bool ninetyDaysRetention = false;

        public bool NinetyDaysRetention
        {
            get { return this.ninetyDaysRetention; }
            set { this.ninetyDaysRetention = value; }
        }
    }
}
