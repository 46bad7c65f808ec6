/*
 * Checks that the PE save of EmailScheduleManager_SYMELOR writes to EmailSchedule_SYMELOR, keeping
 * BatchStartTime and ProjectID but leaving EmailPerBatch NULL.
 */
using System;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class EmailScheduleManager_SYMELORTests
    {
        /// <summary>
        /// The row is keyed by a random EmailRowId, so the plain SQL lookup finds only this test's
        /// row.
        /// </summary>
        [Fact]
        public void SchedulesAPESendOutWithoutTimingFields()
        {
            int emailRow = EmailTemplateManagerTests.UniqueInt();
            var schedule = new EmailSchedule_SYMELOR { EmailRowId = emailRow, EmailPerBatch = 40, BatchStartTime = new DateTime(2031, 5, 6, 7, 8, 9), ProjectID = 3 };

            Assert.True(new EmailScheduleManager_SYMELOR().EmailScheduleForPESave(schedule));

            var row = Db.Query("SELECT EmailPerBatch, BatchStartTime, ProjectID FROM EmailSchedule_SYMELOR WHERE EmailRowId = @p0", emailRow).Rows[0];
            Assert.Equal(DBNull.Value, row["EmailPerBatch"]);
            Assert.Equal(new DateTime(2031, 5, 6, 7, 8, 9), row["BatchStartTime"]);
            Assert.Equal(3, row["ProjectID"]);
        }
    }
}
