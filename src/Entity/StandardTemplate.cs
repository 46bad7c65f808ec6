/*
 * Holds one line of a standard costing template for a market and audience. It carries the segment
 * text and the figures IR, completes required, feasibility, LOI in minutes, CPI, total costs,
 * field time, RC, IC and PMfee, plus the bid and table it belongs to. Every figure is a string, so
 * a caller doing arithmetic must parse it and handle null or non-numeric text. All string fields
 * start null, and the ints and the bool start at 0 and false.
 */
namespace PMSBL.Entity
{
    public class StandardTemplate : BaseEntity
    {
        private int _MarketID;
        private int _AudienceId;
        private string _AudienceSegment;
        private string _IR;
        private string _CompletesRequired;
        private string _Feasibility;
        private string _LOIinminutes;
        private string _CPI;
        private string _TotalCosts;
        private string _FieldTime;
        /// <summary>
        /// Defaults to 0 until a caller sets it.
        /// </summary>
        private int _BIDid;
        /// <summary>
        /// TableName and TableID are stored separately, and nothing here keeps them consistent.
        /// </summary>
        private string _tableName;
        private string _RC;
        private string _IC;
        private string _PMfee;
        /// <summary>
        /// A plain flag, false by default.
        /// </summary>
        private bool _isOtherPhysician;
        private int _tableID;
        /// <summary>
        /// Nullable, so it can be unset as well as true or false. It is the only auto-property here
        /// and has no named backing field.
        /// </summary>
        public bool? IsIncluded { get; set; }
        public string RC
        {
            get { return _RC; }
            set { _RC = value; }
        }
        public string IC
        {
            get { return _IC; }
            set { _IC = value; }
        }
        public string PMfee
        {
            get { return _PMfee; }
            set { _PMfee = value; }
        }

        public bool IsOtherPhysician
        {
            get { return _isOtherPhysician; }
            set { _isOtherPhysician = value; }
        }
        public int TableID
        {
            get { return _tableID; }
            set { _tableID = value;}
        }
        public string TableName
        {
            get { return _tableName;}
            set { _tableName = value;}
        }
        public int MarketID
        {
            get { return _MarketID; }
            set { _MarketID = value; }
        }

        public int AudienceId
        {
            get { return _AudienceId; }
            set { _AudienceId = value;}
        }

        public string AudienceSegment
        {
            get { return _AudienceSegment; }
            set { _AudienceSegment = value; }
        }

        public string IR
        {
            get { return _IR; }
            set { _IR = value;}
        }

        public string CompletesRequired
        {
            get { return _CompletesRequired; }
            set { _CompletesRequired = value; }
        }

        public string Feasibility
        {
            get { return _Feasibility; }
            set { _Feasibility = value; }
        }

        public string LOIinminutes
        {
            get { return _LOIinminutes; }
            set { _LOIinminutes = value; }
        }

        public string CPI
        {
            get { return _CPI; }
            set { _CPI = value; }
        }

        public string TotalCosts
        {
            get { return _TotalCosts; }
            set { _TotalCosts = value; }
        }

        public string FieldTime
        {
            get { return _FieldTime; }
            set { _FieldTime = value; }
        }

        public int BIDid
        {
            get { return _BIDid; }
            set { _BIDid = value; }
        }
    }
}
