/*
 * Carries sweepstakes data on top of WSBaseEntity: available points as a decimal, the draw name,
 * its market group ID and a ticket value.
 */
using PMSBL.Entity.PSWebService;


namespace PMSBL.Entity
{
    public class WASweepstake : WSBaseEntity
    {
        public decimal AvailablePoints
        {
            get;
            set;
        }

        public string DrawName
        {
            get;
            set;
        }

        public int DrawMarketGroupID
        {
            get;
            set;
        }
        public int TicketValue
        {
            get;
            set;
        }
    }
}
