/*
 * Carries the data for a sweepstakes save on top of WSBaseEntity. It holds ticket text, a ticket
 * value, the draw ID and name, a language preference, and the entrant's first name, last name and
 * email.
 */
using PMSBL.Entity.PSWebService;


namespace PMSBL.Entity
{
    public class WASweepsTakeSave : WSBaseEntity
    {
        /// <summary>
        /// Tickets is a string while TicketValue is an int.
        /// </summary>
        public string Tickets
        {
            get;
            set;
        }

        public int TicketValue
        {
            get;
            set;
        }

        public int DrawId
        {
            get;
            set;
        }

        public string DrawName
        {
            get;
            set;
        }
        /// <summary>
        /// A plain int with no range check.
        /// </summary>
        public int LanguagePreference
        {
            get;
            set;
        }
        public string FirstName
        {
            get;
            set;
        }
        public string LastName
        {
            get;
            set;
        }
        public string Email
        {
            get;
            set;
        }
    }
}
