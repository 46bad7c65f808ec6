/*
 * Serializable holder for batch email scheduling settings: emails per batch, the interval between
 * batches in minutes, a send flag for each weekday, a time frame with from and to times, the first
 * batch time, and a reminder date and count. It also carries a project ID, a scheduled flag, a
 * sample page type and a combined expression string. Most schedule fields are nullable, so an
 * unset value is null rather than false or zero. The string fields start as String.Empty, so they
 * read as empty rather than null until a caller assigns null. The class only stores values; it
 * does no validation or computing.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class EmailSchedule_SYMELOR : BaseEntity
    {
        #region Variables

        private int _emailRowId;
        /// <summary>
        /// EmailPerBatch is Int16?, so it holds batch sizes only up to 32767, and null means no
        /// batch size was set.
        /// </summary>
        private Int16? _emailPerBatch;
        /// <summary>
        /// FrequencyInMinutes is a decimal, so it can hold a fractional interval such as 0.5 for
        /// thirty seconds.
        /// </summary>
        private decimal? _frequencyInMinutes;
        /// <summary>
        /// Each weekday flag has three states: true, false, or null when never set, so code reading
        /// them must choose how null is treated.
        /// </summary>
        private Boolean? _sendOnMonday;
        private Boolean? _sendOnTuesday;
        private Boolean? _sendOnWednesday;
        private Boolean? _sendOnThursday;
        private Boolean? _sendOnFriday;
        private Boolean? _sendOnSaturday;
        private Boolean? _sendOnSunday;
        /// <summary>
        /// TimeFrame starts as String.Empty, so it reads as empty rather than null until null is
        /// assigned.
        /// </summary>
        private string _timeFrame = String.Empty;
        /// <summary>
        /// FromTime and ToTime are independent full DateTime values, and nothing here checks that
        /// FromTime is earlier than ToTime.
        /// </summary>
        private DateTime? _fromTime;
        private DateTime? _toTime;
        private DateTime? _batchStartTime;
        private DateTime? _reminderDate;
        private int? _reminderCount;
        #endregion

        /// <summary>
        /// IsEmailScheduled is a plain bool, so it reads false until set, unlike the nullable
        /// weekday flags.
        /// </summary>
        public Boolean IsEmailScheduled { get; set; }

        /// <summary>
        /// Starts as String.Empty, so SamplePageType reads as empty rather than null by default.
        /// </summary>
        private string _SamplePageType = String.Empty;

        public string SamplePageType { get { return this._SamplePageType; } set { this._SamplePageType = value; } }

        /// <summary>
        /// Starts as String.Empty, so CombinedFinalExpression reads as empty rather than null by
        /// default.
        /// </summary>
        private string _CombinedFinalExpression = String.Empty;

        public string CombinedFinalExpression { get { return this._CombinedFinalExpression; } set { this._CombinedFinalExpression = value; } }

        #region Properties
        public int EmailRowId
        {
            get { return _emailRowId; }
            set { _emailRowId = value; }
        }

        public Int16? EmailPerBatch
        {
            get { return _emailPerBatch; }
            set { _emailPerBatch = value; }
        }

        public decimal? FrequencyInMinutes
        {
            get { return _frequencyInMinutes; }
            set { _frequencyInMinutes = value; }
        }

        public Boolean? SendOnMonday
        {
            get { return _sendOnMonday; }
            set { _sendOnMonday = value; }
        }

        public Boolean? SendOnTuesday
        {
            get { return _sendOnTuesday; }
            set { _sendOnTuesday = value; }
        }

        public Boolean? SendOnWednesday
        {
            get { return _sendOnWednesday; }
            set { _sendOnWednesday = value; }
        }

        public Boolean? SendOnThursday
        {
            get { return _sendOnThursday; }
            set { _sendOnThursday = value; }
        }

        public Boolean? SendOnFriday
        {
            get { return _sendOnFriday; }
            set { _sendOnFriday = value; }
        }

        public Boolean? SendOnSaturday
        {
            get { return _sendOnSaturday; }
            set { _sendOnSaturday = value; }
        }

        public Boolean? SendOnSunday
        {
            get { return _sendOnSunday; }
            set { _sendOnSunday = value; }
        }

        public string TimeFrame
        {
            get { return _timeFrame; }
            set { _timeFrame = value; }
        }

        public DateTime? FromTime
        {
            get { return _fromTime; }
            set { _fromTime = value; }
        }

        public DateTime? ToTime
        {
            get { return _toTime; }
            set { _toTime = value; }
        }
        /// <summary>
        /// Batch Start Time is Emails first batch time
        /// </summary>
        public DateTime? BatchStartTime
        {
            get { return _batchStartTime; }
            set { _batchStartTime = value; }
        }

        public DateTime? ReminderDate
        {
            get { return _reminderDate; }
            set { _reminderDate = value; }
        }

        public int? ReminderCount
        {
            get { return _reminderCount; }
            set { _reminderCount = value; }
        }

        /// <summary>
        /// ProjectID is a plain int, so an unset value reads as zero rather than null.
        /// </summary>
        public int ProjectID { get; set; }

        #endregion
    }
}
