/*
 * Runs EmailScheduleManager against a live database. Each test inserts its own rows through Db,
 * keyed by random ints from EmailTemplateManagerTests.UniqueInt or by a random EmailType value. It
 * then calls a manager method and reads the outcome back, either through the manager or with plain
 * SQL. The Email, Schedule and IdTable helpers build the Emails rows, the schedule rows and the
 * one-column ID tables that the manager takes. Where a list is not filtered by these keys, the
 * asserts check only for the test's own ids and never count the whole list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using PMSLIB.Enumerations;
using Xunit;

namespace PMSBL.Tests
{
    public class EmailScheduleManagerTests
    {
        /// <summary>
        /// Gives a random key that the tests use for e-mail rows, sender types, samples and
        /// markets, so each test's rows can be told apart from rows already in the tables.
        /// </summary>
        private static int U()
        {
            return EmailTemplateManagerTests.UniqueInt();
        }

        // An e-mail row of a sender type of its own, so only this test's rows match it.
        private static int Email(int type, string sender = null, string columns = "", params object[] values)
        {
            // @p0 and @p1 always carry the type and the sender, so any extra values start at @p2.
            // For Email(t, null, "SampleId", 5) the SQL is INSERT INTO Emails (EmailType, Sender,
            // SampleId) VALUES (@p0, @p1, @p2), with the arguments t, null, 5.
            var all = new List<object> { type, sender };
            all.AddRange(values);
            // An empty column list adds nothing, so a bare call inserts only EmailType and Sender,
            // with no stray comma.
            string names = columns == "" ? "" : ", " + columns;
            string marks = string.Concat(values.Select((v, i) => ", @p" + (i + 2)));
            // Returns what Db.Insert gives back, which the tests use as the new row's ID.
            return Db.Insert("INSERT INTO Emails (EmailType, Sender" + names + ") VALUES (@p0, @p1" + marks + ")", all.ToArray());
        }

        /// <summary>
        /// Adds a schedule row for an e-mail row, unscheduled and at 100 per batch unless told
        /// otherwise. The table argument lets the same insert fill EmailSchedule_SYMELOR.
        /// </summary>
        private static int Schedule(int emailId, DateTime start, int perBatch = 100, bool scheduled = false, string table = "EmailSchedule")
        {
            return Db.Insert("INSERT INTO " + table + " (EmailRowId, BatchStartTime, EmailPerBatch, IsEmailScheduled) VALUES (@p0, @p1, @p2, @p3)", emailId, start, perBatch, scheduled);
        }

        /// <summary>
        /// Builds the one-column ID table that the status-update methods take to know which
        /// recipient rows to mark.
        /// </summary>
        private static DataTable IdTable(params int[] ids)
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(int));
            foreach (int id in ids) table.Rows.Add(id);
            return table;
        }

        [Fact]
        public void SavesAndReadsASchedule()
        {
            int emailRow = U();
            var manager = new EmailScheduleManager();
            var schedule = new EmailSchedule { EmailRowId = emailRow, EmailPerBatch = 250, SendOnMonday = true, BatchStartTime = new DateTime(2030, 1, 2, 3, 4, 5), SamplePageType = "Invite", IsSent = false };

            Assert.True(manager.EmailScheduleSave(schedule));

            var read = manager.EmailScheduleGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@EmailRowId", emailRow) }).Single();
            Assert.Equal((short)250, read.EmailPerBatch);
            Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5), read.BatchStartTime);
            Assert.Equal("Invite", read.SamplePageType);
            Assert.False(read.IsSent);
            Assert.Contains(read.ID, manager.EmailScheduleGet().Select(s => s.ID));
        }

        /// <summary>
        /// EmailScheduleForPESave stores ProjectID but leaves EmailPerBatch and TimeFrame NULL,
        /// even though the entity carries them. Plain SQL is used to see the NULLs.
        /// </summary>
        [Fact]
        public void PESaveLeavesOutTheTimingFields()
        {
            int emailRow = U();
            var schedule = new EmailSchedule { EmailRowId = emailRow, EmailPerBatch = 250, TimeFrame = "x", ProjectID = 7 };

            Assert.True(new EmailScheduleManager().EmailScheduleForPESave(schedule));

            var row = Db.Query("SELECT EmailPerBatch, TimeFrame, ProjectID FROM EmailSchedule WHERE EmailRowId = @p0", emailRow).Rows[0];
            Assert.Equal(DBNull.Value, row["EmailPerBatch"]);
            Assert.Equal(DBNull.Value, row["TimeFrame"]);
            Assert.Equal(7, row["ProjectID"]);
        }

        /// <summary>
        /// The procedure name picks the target table: EmailScheduleSave writes EmailSchedule and
        /// EmailSchedulelogSave writes EmailScheduleLog. One schedule entity serves both calls.
        /// </summary>
        [Fact]
        public void IntegrationSaveRunsTheNamedProcedure()
        {
            int emailRow = U();
            var schedule = new EmailSchedule { EmailRowId = emailRow, ReminderCount = 2, ProjectID = 9, BatchStartTime = DateTime.Now };
            var manager = new EmailScheduleManager();

            Assert.True(manager.EmailScheduleForIntegrationSave(schedule, "EmailScheduleSave"));
            Assert.Equal(2, Db.Scalar("SELECT ReminderCount FROM EmailSchedule WHERE EmailRowId = @p0", emailRow));
            // The log procedure is sent no IsEmailScheduled: its row holds false, which the entity can take.
            Assert.True(manager.EmailScheduleForIntegrationSave(schedule, "EmailSchedulelogSave"));
            Assert.Equal(new object[] { 2, false }, Db.Query("SELECT ReminderCount, IsEmailScheduled FROM EmailScheduleLog WHERE EmailRowId = @p0", emailRow).Rows[0].ItemArray);
            // A procedure that fails gives false, not an exception.
            Assert.False(manager.EmailScheduleForIntegrationSave(schedule, "NoSuchScheduleProcedure"));
        }

        /// <summary>
        /// EmailScheduleLogSave stores the entity's ID as EmailScheduleID. That is why the random
        /// ID is both saved and used for the lookup.
        /// </summary>
        [Fact]
        public void WritesAScheduleLogRow()
        {
            int scheduleId = U();
            var schedule = new EmailSchedule { ID = scheduleId, EmailRowId = 5, EmailPerBatch = 10, SendOnFriday = true, CombinedFinalExpression = "1 AND 2" };

            Assert.True(new EmailScheduleManager().EmailScheduleLogSave(schedule));

            Assert.Equal("1 AND 2", Db.Scalar("SELECT CombinedFinalExpression FROM EmailScheduleLog WHERE EmailScheduleID = @p0", scheduleId));
        }

        /// <summary>
        /// A schedule is due when its BatchStartTime lies before the given moment, so the one an
        /// hour ahead is left out. The PE list takes schedules of e-mails with a SendOutPEId, and
        /// the communique list takes those with an EmailCommuniqueID, so the communique schedule
        /// shows up only in the second list.
        /// </summary>
        [Fact]
        public void DueSchedulesForPEAndCommunique()
        {
            int type = U();
            int pe = Email(type, null, "SendOutPEId", 1);
            int communique = Email(type, null, "EmailCommuniqueID", 2);
            int duePE = Schedule(pe, DateTime.Now.AddHours(-1));
            int laterPE = Schedule(pe, DateTime.Now.AddHours(1));
            int dueCommunique = Schedule(communique, DateTime.Now.AddHours(-1));
            var start = new DateTime(2020, 1, 2, 3, 4, 5);
            // The start time is fixed so that the _SYMELOR read can be checked value for value.
            int symelor = Schedule(pe, start, table: "EmailSchedule_SYMELOR");
            var manager = new EmailScheduleManager();

            var peIds = manager.EmailScheduleForPEGet(DateTime.Now).Select(s => s.ID).ToList();
            Assert.Contains(duePE, peIds);
            Assert.DoesNotContain(laterPE, peIds);
            Assert.DoesNotContain(dueCommunique, peIds);
            Assert.Contains(dueCommunique, manager.EmailScheduleForCommuniqueGet(DateTime.Now).Select(s => s.ID));
            // The _SYMELOR twin reads the due PE schedules of EmailSchedule_SYMELOR.
            var symelorSchedule = manager.EmailScheduleForPEGet_SYMELOR(DateTime.Now).Single(s => s.ID == symelor);
            Assert.Equal(new object[] { pe, start }, new object[] { symelorSchedule.EmailRowId, symelorSchedule.BatchStartTime });
        }

        /// <summary>
        /// Three e-mails share one random sender type: small (500 per batch), large (1500, already
        /// scheduled, sender not in EmailSender) and later (due tomorrow). Each returned item
        /// carries the e-mail row as ID and the schedule row as SchedulerId.
        /// </summary>
        [Fact]
        public void FetchesDueBatchesWithTheirSenders()
        {
            int type = U();
            string senderEmail = Db.Unique("s") + "@mail.example", senderName = Db.Unique("Sender");
            Db.Insert("INSERT INTO EmailSender (SenderName, SenderEmail, Port) VALUES (@p0, @p1, 2525)", senderName, senderEmail);
            int small = Email(type, senderEmail), large = Email(type, Db.Unique("unknown") + "@mail.example"), later = Email(type, senderEmail);
            int smallSchedule = Schedule(small, DateTime.Now.AddMinutes(-5), 500);
            Schedule(large, DateTime.Now.AddMinutes(-5), 1500, scheduled: true);
            Schedule(later, DateTime.Now.AddDays(1));
            Schedule(small, DateTime.Now.AddMinutes(-5), 500, table: "EmailSchedule_SYMELOR");
            var manager = new EmailScheduleManager();
            var senderType = (EmailType)type;

            var batch = manager.EmailScheduleDataGet(DateTime.Now, senderType);
            Assert.Equal(new[] { small, large }, batch.Select(b => b.ID).OrderBy(i => i));
            var first = batch.Single(b => b.ID == small);
            Assert.Equal(smallSchedule, first.SchedulerId);
            Assert.Equal(senderName, first.emailSender.SenderName);
            // A row whose sender is not listed gets no sender.
            Assert.Null(batch.Single(b => b.ID == large).emailSender);

            // Large is the only e-mail with 1500 per batch and IsEmailScheduled set, so it alone
            // comes back from above1000 and from the scheduled list. Nothing reaches above2000.
            Assert.Equal(new[] { large }, manager.EmailScheduleDataGetabove1000(DateTime.Now, senderType).Select(b => b.ID));
            Assert.Empty(manager.EmailScheduleDataGetabove2000(DateTime.Now, senderType));
            Assert.Equal(new[] { large }, manager.EmailScheduleScheduledDataGet(DateTime.Now, senderType).Select(b => b.ID));
            // Only small has a row in EmailSchedule_SYMELOR, so the _SYMELOR fetch returns it
            // alone.
            Assert.Equal(new[] { small }, manager.EmailScheduleDataGet_SYMELOR(DateTime.Now, senderType).Select(b => b.ID));
            // Each partner fetch takes the same arguments and, for these rows, returns the same
            // two due e-mails as EmailScheduleDataGet.
            var partners = new Func<DateTime, EmailType, List<EmailScheduleData>>[] { manager.EmailScheduleDataGetOBRELIN, manager.EmailScheduleDataGetOBRELIN_Aus,
                manager.EmailScheduleDataGetOBRELIN_Indonesia, manager.EmailScheduleDataGetOBRELIN_Remaining, manager.EmailScheduleDataGetCint,
                manager.EmailScheduleDataGetFulcrum, manager.EmailScheduleDataGetSafeCount };
            foreach (var fetch in partners)
            {
                Assert.Equal(2, fetch(DateTime.Now, senderType).Count);
            }
            // Seen from an hour back, both due batches (which start five minutes ago) still lie in
            // the future, so nothing comes back.
            Assert.Empty(manager.EmailScheduleDataGet(DateTime.Now.AddHours(-1), senderType));
        }

        /// <summary>
        /// These fetches take a sample or communique id instead of a batch time. ofCommunique has
        /// no schedule row, yet it is still returned by its id.
        /// </summary>
        [Fact]
        public void FetchesBatchesWithoutBatchTime()
        {
            int type = U(), sample = U(), communique = U();
            int ofSample = Email(type, null, "SampleId", sample);
            int ofCommunique = Email(type, null, "EmailCommuniqueID", communique);
            Schedule(ofSample, DateTime.Now.AddMinutes(-1));
            var manager = new EmailScheduleManager();
            var senderType = (EmailType)type;

            Assert.Equal(new[] { ofSample }, manager.EmailScheduleDataGettest(sample, senderType).Select(b => b.ID));
            Assert.Equal(new[] { ofCommunique }, manager.EmailScheduleDataGetEmailcommuniquetest(communique, senderType).Select(b => b.ID));
            // Without a batch time the procedure takes the present moment.
            Assert.Equal(new[] { ofSample }, manager.EmailScheduleDataGetRedemption(senderType).Select(b => b.ID));
            // The redemption and points-expiry fetches both return only ofSample, the e-mail with
            // a due schedule.
            Assert.Equal(new[] { ofSample }, manager.EmailScheduleDataGetPointsExpiry(senderType).Select(b => b.ID));
        }

        /// <summary>
        /// A panelist reaches a sample through a PanelistSurvey row. The second call returns the
        /// raw table, with the id in a PanelistId column.
        /// </summary>
        [Fact]
        public void ListsRecipientsOfASample()
        {
            int sample = U();
            int panelist = Db.Insert("INSERT INTO Panelist (IsActive) VALUES (1)");
            Db.Insert("INSERT INTO PanelistSurvey (SampleId, PanelistId) VALUES (@p0, @p1)", sample, panelist);
            var manager = new EmailScheduleManager();

            Assert.Equal(new[] { panelist }, manager.PanelistGetBySampleID(sample).Select(p => p.ID));
            Assert.Equal(panelist, manager.PanelistForScheduleGet(sample).Rows.Cast<DataRow>().Single()["PanelistId"]);
        }

        /// <summary>
        /// Two recipients of one e-mail row go through the sent cycle. Marking the first hides it
        /// from PlaceHolderDataGet and stamps the schedule id on it. Marking the second empties the
        /// list. CommuniqueEmailSentResultSave with false then brings both back.
        /// </summary>
        [Fact]
        public void ReadsPlaceholderDataAndMarksMailsSent()
        {
            int emailRow = U(), schedule = U();
            var senderType = (EmailType)U();
            int first = Db.Insert("INSERT INTO EmailRecipient (EmailRowId, Email, FirstName, ClientId) VALUES (@p0, 'a@mail.example', 'Ann', 3)", emailRow);
            int second = Db.Insert("INSERT INTO EmailRecipient (EmailRowId, Email, FirstName) VALUES (@p0, 'b@mail.example', 'Bob')", emailRow);
            var manager = new EmailScheduleManager();

            Assert.Equal(2, manager.PlaceHolderDataGet(emailRow, senderType).Rows.Count);
            Assert.Equal(2, manager.PlaceHolderDataGet_SYMELOR(emailRow, senderType).Rows.Count);
            Assert.Equal(2, manager.PlaceHolderDataGetOBRELIN(emailRow, senderType).Rows.Count);
            // The extra argument filters by ClientId, and only Ann has 3.
            Assert.Equal("Ann", manager.PlaceHolderDataGetOBRELIN(emailRow, senderType, 3).Rows.Cast<DataRow>().Single()["FirstName"]);
            Assert.Equal(2, manager.CommuniquePlaceholdersGet(emailRow).Rows.Count);
            // Sender type None yields null, not an empty table.
            Assert.Null(manager.PlaceHolderDataGet(emailRow, EmailType.None));

            Assert.True(manager.PlaceHolderDataStatusUpdate(IdTable(first), senderType, schedule));
            Assert.Equal(new[] { second }, manager.PlaceHolderDataGet(emailRow, senderType).Rows.Cast<DataRow>().Select(r => (int)r["ID"]));
            Assert.Equal(schedule, Db.Scalar("SELECT EmailScheduleID FROM EmailRecipient WHERE ID = @p0", first));
            Assert.True(manager.PlaceHolderDataStatusUpdate_SYMELOR(IdTable(second), senderType, schedule, emailRow));
            Assert.Empty(manager.PlaceHolderDataGet(emailRow, senderType).Rows);
            // Passing false sets both rows back to not sent, so both are listed again.
            Assert.True(manager.CommuniqueEmailSentResultSave(schedule, IdTable(first, second), false));
            Assert.Equal(2, manager.PlaceHolderDataGet(emailRow, senderType).Rows.Count);
            // Nothing to mark, or sender type None: true without calling the (here unknown) procedure.
            Assert.True(manager.PlaceHolderDataStatusUpdate(IdTable(), senderType, schedule, "NoSuchProcedure"));
            Assert.True(manager.PlaceHolderDataStatusUpdate(IdTable(first), EmailType.None, schedule, emailRow, "NoSuchProcedure"));
            Assert.True(manager.PlaceHolderDataStatusUpdate_SYMELOR(null, senderType, schedule));
        }

        /// <summary>
        /// A schedule marked sent no longer counts as due, and SampleStatusUpdate marks the Emails
        /// row itself.
        /// </summary>
        [Fact]
        public void MarksBatchAndSampleDone()
        {
            int type = U();
            int emailRow = Email(type);
            int schedule = Schedule(emailRow, DateTime.Now.AddMinutes(-1));
            int symelor = Schedule(emailRow, DateTime.Now.AddMinutes(-1), table: "EmailSchedule_SYMELOR");
            var manager = new EmailScheduleManager();

            // A batch not sent makes no call and reports false.
            Assert.False(manager.EmailSchedulerStatusUpdate(false, schedule, "NoSuchProcedure"));
            Assert.True(manager.EmailSchedulerStatusUpdate(true, schedule));
            Assert.True(manager.EmailScheduleGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@ID", schedule) }).Single().IsSent);
            // The only schedule of this type is now sent, so the due fetch is empty even though
            // its start time has passed.
            Assert.Empty(manager.EmailScheduleDataGet(DateTime.Now, (EmailType)type));
            Assert.True(manager.EmailSchedulerStatusUpdate_SYMELOR(true, symelor));
            Assert.Equal(true, Db.Scalar("SELECT IsSent FROM EmailSchedule_SYMELOR WHERE ID = @p0", symelor));

            Assert.True(manager.SampleStatusUpdate((EmailType)type, emailRow));
            Assert.Equal(true, Db.Scalar("SELECT IsSent FROM Emails WHERE ID = @p0", emailRow));
        }

        /// <summary>
        /// One row expired yesterday and one expires in three days. The data list shows both. After
        /// PointsExpiration, the panelist list keeps only the pending row with 20 points.
        /// </summary>
        [Fact]
        public void ExpiresPointsOfAMarket()
        {
            int market = U();
            Db.Insert("INSERT INTO PointsExpiry (PanelistId, MarketId, Points, ExpiryDate) VALUES (1, @p0, 10, @p1)", market, DateTime.Now.AddDays(-1));
            int pending = Db.Insert("INSERT INTO PointsExpiry (PanelistId, MarketId, Points, ExpiryDate) VALUES (2, @p0, 20, @p1)", market, DateTime.Now.AddDays(3));
            var manager = new EmailScheduleManager();

            Assert.Equal(2, manager.PointExpiryDataGet(market).Rows.Count);
            Assert.True(manager.PointsExpiration(market));
            var left = manager.PointExpiryPanelistGet(market).Rows.Cast<DataRow>().Single();
            Assert.Equal(pending, left["ID"]);
            Assert.Equal(20, left["Points"]);
        }

        /// <summary>
        /// Status 1 for one of two panelists gives 1 / 2 = 50 percent for the sample. The first
        /// table's rows are filtered to this sample before reading it.
        /// </summary>
        [Fact]
        public void ReportsResponseRatePerSample()
        {
            int sample = U();
            Db.Insert("INSERT INTO PanelistSurvey (SampleId, PanelistId, PanelistSurveyStatus) VALUES (@p0, 1, 1), (@p0, 2, 0)", sample);

            var rows = new EmailScheduleManager().PBResponseRateAlert().Tables[0].Select("SampleId = " + sample);

            Assert.Equal(50m, Convert.ToDecimal(rows.Single()["ResponseRate"]));
        }
    }
}
