namespace PMSBL.Manager
{
    using PMSBL.Entity;
    using PMSLIB;
    using PMSDAL;

    using System;

    public class EmailScheduleManager_SYMELOR : BaseParentChildEntity<EmailSchedule_SYMELOR>
    {
        #region Constructor
        /// <summary>
        /// IsActive and IsEmailScheduled exist only on the entity, so they are left out of both the
        /// save and the get mapping.
        /// </summary>
        public EmailScheduleManager_SYMELOR()
        {
            // pass fields for EmailSchedule_SYMELOR saving which are not present as column in database
            this.ExcludedFieldsForSave = new string[] { "IsActive", "IsEmailScheduled" };
            this.ExcludedFieldsForGet = new string[] { "IsActive", "IsEmailScheduled" };
        }
        #endregion

        #region Methods

        /// <summary>
        /// This function is used for to INSERT Email Schedule.
        /// </summary>
        /// <param name="emailSchedule_SYMELOR">Email Schedule as input</param>
        /// <returns>A Boolean value of True if the Data perfromed normally or False if any exception occure.</returns>
        public bool EmailScheduleForPESave(EmailSchedule_SYMELOR emailSchedule_SYMELOR)
        {
            // Each call switches the shared base to the Get/Set-suffixed procedure name, and the
            // flag stays set on this instance for later calls.
            this.AppendGetSetAfterProcName = true; // override default save procedure
            // This replaces the constructor's exclusion list for the rest of this instance's life,
            // so a later save through this instance also skips the batch, frequency, weekday and
            // time-window fields.
            this.ExcludedFieldsForSave = new string[] { "EmailPerBatch",
                "FrequencyInMinutes",
                "SendOnMonday",
                "SendOnTuesday",
                "SendOnWednesday",
                "SendOnThursday",
                "SendOnFriday",
                "SendOnSaturday",
                "SendOnSunday",
                "TimeFrame",
                "FromTime",
                "ToTime",
                "IsActive"
            };
            EmailSchedule_SYMELOR emailSchedule = Save(emailSchedule_SYMELOR, this.ExcludedFieldsForSave);
            // A null result from Save is the only failure signal; Save's own errors are not
            // surfaced here.
            if (emailSchedule != null) return true;
            else return false;
        }

        #endregion
    }
}
