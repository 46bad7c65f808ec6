/*
 * Exercises PanelistManager against a live database. Each test seeds rows with SQL through the Db
 * helper, calls one or more manager methods, then reads the tables back with Db.Scalar or Db.Query
 * to check what was stored or returned. NewPanelist and NewSettings create the panelist and
 * country rows most tests start from. Emails, sessions and device values come from Db.Unique so
 * they differ from rows left by earlier runs. Seeded rows stay in the database, so assertions
 * filter by the ids and unique values each test created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using PMSLIB;
using Xunit;
using WS = PMSBL.Entity.PSWebService;

namespace PMSBL.Tests
{
    public class PanelistManagerTests
    {
        static int NewPanelist(string email, bool active = true, string mobile = null, int? countryId = null, string createdSql = "NOW()")
        {
            return Db.Insert("INSERT INTO Panelist (Email, Password, IsActive, MobileNo, CountryId, CreatedDate) VALUES (@p0, 'pw', @p1, @p2, @p3, " + createdSql + ")", email, active, mobile, countryId);
        }

        /// <summary>
        /// Creates a country with a unique name and a MobileAppSettings row for it. The row holds
        /// the given ISD code, country code 'XX', a mobile maximum length of 10 and a helpdesk
        /// address. Returns the country id; the app-login and contact-us tests expect those exact
        /// values back from the manager.
        /// </summary>
        static int NewSettings(string isd)
        {
            int country = Db.Insert("INSERT INTO Country (CountryName) VALUES (@p0)", Db.Unique("C"));
            // Db.Query is enough here because the id of the settings row is never needed.
            Db.Query("INSERT INTO MobileAppSettings (CountryId, ISDCode, CountryCode, MobileNumberMaxLength, HelpDeskEmailId) VALUES (@p0, @p1, 'XX', 10, 'help@example.org')", country, isd);
            return country;
        }

        [Fact]
        public void SavePanelistStoresThePanelistWithItsProfileRowsAndGetReadsThemBack()
        {
            string email = Db.Unique("reg") + "@example.org";
            // The profiling row needs an existing Question, so a uniquely named one is inserted
            // inline and its id narrowed to short to fit QuestionId.
            var panelist = new Panelist { Email = email, Password = "secret", FirstName = "Ann", City = "Pune", IsDOI = true, DateOfBirth = new DateTime(1990, 5, 6), SubId = 12, PanelistProfilingData = new List<PanelistProfilingData> { new PanelistProfilingData { QuestionId = (short)Db.Insert("INSERT INTO Question (QuestionName) VALUES (@p0)", Db.Unique("Q")), Answer = "Yes" } } };

            Assert.True(new PanelistManager().SavePanelist(panelist));

            // The lookup is by email plus password, and exactly one match is expected, with its
            // profiling children loaded and linked back by PanelistId to the saved ID.
            Panelist saved = new PanelistManager().PanelistGetByIdPassword(email, "secret").Single();
            Assert.Equal(new object[] { "Ann", "Pune", true, new DateTime(1990, 5, 6), 12 }, new object[] { saved.FirstName, saved.City, saved.IsDOI, saved.DateOfBirth, saved.SubId });
            Assert.Equal("Yes", saved.PanelistProfilingData.Single().Answer);
            Assert.Equal(saved.ID, saved.PanelistProfilingData.Single().PanelistId);
            // Filters are passed as column-name/value pairs; with true as the second argument the
            // test expects PanelistProfilingData to come back null.
            var noChildren = new PanelistManager().PanelistGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", saved.ID) }, true).Single();
            Assert.Null(noChildren.PanelistProfilingData);

            saved.Email = email + ".changed";
            saved.LastName = "Lee";
            // Saving an existing panelist is expected to return the updated entity, with changed
            // fields replaced and untouched fields such as FirstName kept.
            var resaved = new PanelistManager().PanelistSave(saved);
            Assert.Equal(new object[] { email + ".changed", "Lee", "Ann" }, new object[] { resaved.Email, resaved.LastName, resaved.FirstName });
            // ChangePassword takes the id as a string; the follow-up lookup combines the changed
            // email with the new password, so it only succeeds if both updates were persisted.
            new PanelistManager().ChangePassword("new", saved.ID.ToString());
            Assert.Single(new PanelistManager().PanelistGetByIdPassword(email + ".changed", "new"));
        }

        [Fact]
        public void PanelistValidateOpensASessionOrTellsWhyNot()
        {
            string email = Db.Unique("login") + "@example.org";
            int id = NewPanelist(email);
            string session = Db.Unique("S");
            var manager = new PanelistManager();

            // A successful login returns the panelist and writes a PanelistSession row keyed by
            // the given PSessionId, carrying its IP.
            Panelist ok = manager.PanelistValidate(email, "pw", new PanelistSession { PSessionId = session, IP = "10.1.1.1" });
            Assert.Equal(id, ok.ID);
            Assert.Equal("10.1.1.1", Db.Scalar("SELECT IP FROM PanelistSession WHERE PSessionId = @p0", session));
            // CheckPanelistSessionID gives 1 for the session id stored for that panelist and 0 for
            // an unknown one.
            Assert.Equal(1, manager.CheckPanelistSessionID(id.ToString(), session));
            Assert.Equal(0, manager.CheckPanelistSessionID(id.ToString(), "other"));

            // A wrong password yields null, unlike the inactive account below, which yields an
            // object carrying an error.
            Assert.Null(manager.PanelistValidate(email, "wrong", new PanelistSession { PSessionId = session }));
            // FacebookId is set to the session string so that the overload which receives that
            // value as its last argument can resolve the panelist.
            Db.Query("UPDATE Panelist SET FacebookId = @p0 WHERE ID = @p1", session, id);
            Assert.Equal(id, manager.PanelistValidate(new PanelistSession { PSessionId = session, DeviceId = "dev" }, null, session).ID);
            // PanelistValidateXmlString returns a DataTable whose first row carries the panelist
            // ID.
            Assert.Equal(id, manager.PanelistValidateXmlString(email, "pw", "dev").Rows[0]["ID"]);

            // An inactive account yields a Panelist with ID 0 and a non-empty ErrorMessage rather
            // than null; this call goes through the five-argument overload with null trailing
            // arguments.
            int inactive = NewPanelist(Db.Unique("off") + "@example.org", false);
            Panelist refused = manager.PanelistValidate(Db.Scalar("SELECT Email FROM Panelist WHERE ID = @p0", inactive).ToString(), "pw", new PanelistSession(), null, null);
            Assert.Equal(0, refused.ID);
            Assert.False(string.IsNullOrEmpty(refused.ErrorMessage));
        }

        [Fact]
        public void PanelistValidateRussiaReadsTheSecondDatabase()
        {
            // The second database is named after the current one with an _russia suffix, so the
            // panelist is inserted there directly through a qualified table name.
            string russia = Db.Scalar("SELECT DATABASE()") + "_russia";
            string email = Db.Unique("ru") + "@example.org";
            Db.Query("INSERT INTO " + russia + ".Panelist (Email, Password, IsActive) VALUES (@p0, 'pw', 1)", email);
            var manager = new PanelistManager();

            // Both overloads of PanelistValidateRussia are expected to find the panelist in the
            // second database.
            Assert.NotNull(manager.PanelistValidateRussia(email, "pw", new PanelistSession { PSessionId = "s" }));
            Assert.NotNull(manager.PanelistValidateRussia(new PanelistSession { PSessionId = "s" }, null, null, email, "pw"));
            // Plain PanelistValidate must not see that row, which shows the two methods read
            // different schemas.
            Assert.Null(manager.PanelistValidate(email, "pw", new PanelistSession { PSessionId = "s" }));
        }

        [Fact]
        public void AppLoginsRegisterTheDeviceAndReturnTheCountrySettings()
        {
            int country = NewSettings("+91");
            string email = Db.Unique("app") + "@example.org";
            int id = NewPanelist(email, true, null, country);
            string device = Db.Unique("D");

            // The mobile/desktop login records the device id with the given device type (2 here)
            // in PanelistTPSAppDeviceIds.
            Assert.Equal(id, new PanelistManager().PanelistValidateforMobileandDeskTopAPP(email, "pw", new PanelistSession { PSessionId = "s" }, 2, device).ID);
            Assert.Equal(2, Convert.ToInt32(Db.Scalar("SELECT AppDeviceTypeID FROM PanelistTPSAppDeviceIds WHERE AppDeviceID = @p0", device)));

            var login = new WS.WebAPIPanelistLogin();
            // The Web API login fills the ref WebAPIPanelistLogin with the ISD code and mobile
            // length of the panelist's country, taken from the settings row NewSettings created.
            Assert.Equal(id, new PanelistManager().PanelistValidateforWebAPI(email, "pw", new PanelistSession { PSessionId = "s", DeviceId = "d" }, 1, "x", ref login).ID);
            Assert.Equal("+91", login.ISDCode);
            Assert.Equal(10, login.MobileNumberMaxLength);

            // Social login finds the panelist by TwitterId, set here to the device string, and is
            // expected to return the panelist with its profiling answers loaded.
            Db.Query("UPDATE Panelist SET TwitterId = @p0 WHERE ID = @p1", device, id);
            Db.Query("INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer) VALUES (@p0, 7, 'social')", id);
            var social = new WS.WebAPIPanelistLogin();
            Assert.Equal("social", new PanelistManager().PanelistValidateSocialMediaLogin(new PanelistSession { PSessionId = "s" }, ref social, device, "2").PanelistProfilingData.Single().Answer);
            Assert.Equal("+91", social.ISDCode);

            // After deactivation the Web API login still returns a panelist object, but with
            // ErrorMessage set.
            Db.Query("UPDATE Panelist SET IsActive = 0 WHERE ID = @p0", id);
            var untouched = new WS.WebAPIPanelistLogin();
            Assert.False(string.IsNullOrEmpty(new PanelistManager().PanelistValidateforWebAPI(email, "pw", new PanelistSession(), 1, "x", ref untouched).ErrorMessage));
        }

        [Fact]
        public void PanelistActivateAndQualityFollowupReadThePanelistOfTheCampaignLink()
        {
            // The panelist starts inactive so the test can see activation flip IsActive.
            int id = NewPanelist(Db.Unique("act") + "@example.org", false);
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignName) VALUES (@p0)", Db.Unique("Cmp"));
            int link = Db.Insert("INSERT INTO PanelistCampaign (PanelistId, CampaignId) VALUES (@p0, @p1)", id, campaign);
            int incentive = Db.Insert("INSERT INTO PanelistIncentive (PanelistId, CampaignID, Points) VALUES (@p0, @p1, 50)", id, campaign);
            int answer = Db.Insert("INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer) VALUES (@p0, 3, 'yes')", id);

            // PanelistActivate takes the PanelistCampaign link id as a string. It returns pairs of
            // the panelist (with profiling rows) and that panelist's incentive for the same
            // campaign.
            var pair = new PanelistManager().PanelistActivate(link.ToString(), "1", "1").Single();
            Assert.Equal(id, pair.Key.ID);
            Assert.Equal(answer, pair.Key.PanelistProfilingData.Single().ID);
            Assert.Equal(50, pair.Value.Points);
            Assert.True(Convert.ToBoolean(Db.Scalar("SELECT IsActive FROM Panelist WHERE ID = @p0", id)));

            // CheckQualityFollowup takes the same link id as an int and is expected to give the
            // same panelist/incentive pairing.
            var followup = new PanelistManager().CheckQualityFollowup(link).Single();
            Assert.Equal("yes", followup.Key.PanelistProfilingData.Single().Answer);
            Assert.Equal(incentive, followup.Value.ID);
            // An unknown link id '0' still yields one pair, with a null panelist key.
            Assert.Null(new PanelistManager().PanelistActivate("0", null, null).Single().Key);
        }

        [Fact]
        public void UnsubscribeJobsDeactivateAndKeepTheReason()
        {
            var manager = new PanelistManager();
            int first = NewPanelist(Db.Unique("u") + "@example.org");
            // PanelistUnsubscribeSave returns the id it deactivated and stores the reason. For an
            // id matching no panelist it returns 0.
            Assert.Equal(first, manager.PanelistUnsubscribeSave(new Panelist { ID = first, ReasonForUnsubscription = "too many mails" }));
            Assert.Equal("too many mails", Db.Scalar("SELECT ReasonForUnsubscription FROM Panelist WHERE ID = @p0 AND IsActive = 0", first));
            Assert.Equal(0, manager.PanelistUnsubscribeSave(new Panelist { ID = -1 }));

            int second = NewPanelist(Db.Unique("u") + "@example.org");
            string unique = Db.Unique("UID");
            // The survey row lets PanelistUnsubscribe find the panelist through its UniqueId; 0 is
            // passed as the panelist id.
            Db.Query("INSERT INTO PanelistSurvey (PanelistId, ProjectId, UniqueId) VALUES (@p0, 1, @p1)", second, unique);
            Assert.True(manager.PanelistUnsubscribe(0, "by link", unique));
            Assert.Equal("by link", Db.Scalar("SELECT ReasonForUnsubscription FROM Panelist WHERE ID = @p0 AND IsActive = 0", second));

            int third = NewPanelist(Db.Unique("u") + "@example.org");
            // PanelistUnsubscribenew stores the reason text on Panelist, while
            // Panelistunsubscribereasonssave writes the numeric reason to
            // PanelistUnsubscribeReason.
            Assert.True(manager.PanelistUnsubscribenew(third, "new"));
            Assert.True(manager.Panelistunsubscribereasonssave(third, 4, "other"));
            Assert.Equal("new", Db.Scalar("SELECT ReasonForUnsubscription FROM Panelist WHERE ID = @p0 AND IsActive = 0", third));
            Assert.Equal(4, Convert.ToInt32(Db.Scalar("SELECT ReasonId FROM PanelistUnsubscribeReason WHERE PanelistId = @p0", third)));
        }

        [Fact]
        public void ScheduledRunsUpdateDatesAndDeleteOldUnscreenedRows()
        {
            int id = NewPanelist(Db.Unique("sch") + "@example.org");
            // This session start is the value UPDATEPANELISTDATA is expected to copy into
            // LastLoginDate.
            Db.Query("INSERT INTO PanelistSession (PanelistId, SessionStart) VALUES (@p0, '2024-02-03 04:05:06')", id);
            // Of the three surveys, only the old one with no status and no modified date is
            // expected to be removed. The old completed survey and the new open one stay.
            int oldOpen = Db.Insert("INSERT INTO PanelistSurvey (PanelistId, ProjectId, CreatedDate) VALUES (@p0, 1, '2000-01-01')", id);
            int oldDone = Db.Insert("INSERT INTO PanelistSurvey (PanelistId, ProjectId, CreatedDate, ModifiedDate, PanelistSurveyStatus) VALUES (@p0, 2, '2000-01-01', '2001-01-01', 1)", id);
            int newOpen = Db.Insert("INSERT INTO PanelistSurvey (PanelistId, ProjectId, CreatedDate) VALUES (@p0, 3, NOW())", id);
            var kept = new Dictionary<string, int>();
            // Each table gets two old rows, for projects 1 and 2. The archive jobs are expected to
            // leave only the project-2 row, whose id is remembered in kept.
            foreach (string table in new[] { "PanelistSurveyReminder", "ReminderPanelist", "PanelistEmailCommunique" })
            {
                Db.Query("INSERT INTO " + table + " (PanelistId, ProjectId, CreatedDate) VALUES (@p0, 1, '2000-01-01')", id);
                kept[table] = Db.Insert("INSERT INTO " + table + " (PanelistId, ProjectId, CreatedDate) VALUES (@p0, 2, '2000-01-01')", id);
            }
            var manager = new PanelistManager();

            // The six jobs take no arguments and each reports success as true.
            Assert.True(manager.UPDATEPANELISTDATA());
            Assert.True(manager.Dateoflastparticipationupdate());
            Assert.True(manager.PanelistSurveydataarchive());
            Assert.True(manager.Panelistsurveyremindersarchive());
            Assert.True(manager.ReminderPanelistarchive());
            Assert.True(manager.Panelistemailcommuniquearchive());

            Assert.Equal(new DateTime(2024, 2, 3, 4, 5, 6), Db.Scalar("SELECT LastLoginDate FROM Panelist WHERE ID = @p0", id));
            // DateOfLastParticipation is taken from the completed survey's ModifiedDate
            // (2001-01-01), not its CreatedDate.
            Assert.Equal(new DateTime(2001, 1, 1), Db.Scalar("SELECT DateOfLastParticipation FROM Panelist WHERE ID = @p0", id));
            var surveys = Db.Query("SELECT ID FROM PanelistSurvey WHERE PanelistId = @p0", id).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToList();
            Assert.Equal(new[] { oldDone, newOpen }, surveys);
            foreach (var table in kept)
            {
                Assert.Equal(table.Value, Convert.ToInt32(Db.Scalar("SELECT ID FROM " + table.Key + " WHERE PanelistId = @p0", id)));
            }
        }

        [Fact]
        public void SurveyListsGiveTheOpenInvitationsAndEncryptedProfilerLinks()
        {
            // One open survey with a link, followed by one completed survey (status 1).
            int id = NewPanelist(Db.Unique("sv") + "@example.org");
            int open = Db.Insert("INSERT INTO PanelistSurvey (PanelistId, ProjectId, SurveyLink) VALUES (@p0, 1, 'http://s/1')", id);
            Db.Query("INSERT INTO PanelistSurvey (PanelistId, ProjectId, PanelistSurveyStatus) VALUES (@p0, 2, 1)", id);
            var manager = new PanelistManager();

            // PanlistAvailableSurveyGet lists only the open invitation.
            Assert.Equal(open, manager.PanlistAvailableSurveyGet(id).Rows.Cast<DataRow>().Single()["ID"]);
            string notification = Db.Unique("N");
            // The Web API variant also registers the notification id as a device of type 2 for the
            // panelist.
            Assert.Equal(open, manager.PanlistSurveyGetWebAPI(id, "2", notification).Rows.Cast<DataRow>().Single()["ID"]);
            Assert.Equal(2, Convert.ToInt32(Db.Scalar("SELECT AppDeviceTypeID FROM PanelistTPSAppDeviceIds WHERE PanelistId = @p0 AND AppDeviceID = @p1", id, notification)));
            // InvitePanelistForSurveyGet returns both invitations regardless of their status.
            Assert.Equal(2, manager.InvitePanelistForSurveyGet(id).Rows.Count);

            // The campaign's questionnaire question has no answer from this panelist, so the
            // campaign shows up as a pending profiler.
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignURL) VALUES ('http://c')");
            Db.Query("INSERT INTO CampaignQuestionnaire (CampaignId, QuestionId) VALUES (@p0, 30001)", campaign);
            int link = Db.Insert("INSERT INTO PanelistCampaign (PanelistId, CampaignId) VALUES (@p0, @p1)", id, campaign);
            // Survey rows come before profiler rows. The profiler link is the campaign URL, then
            // /Campaign/, then an encrypted query string that EncryptedQueryString.Decrypt turns
            // back into ?ID=<link id>_3.
            DataTable both = manager.PanlistAvailableSurveyandProfilerGet(id);
            Assert.Equal("http://s/1", both.Rows[0]["SurveyLink"]);
            string profiler = both.Rows[1]["SurveyLink"].ToString();
            Assert.StartsWith("http://c/Campaign/", profiler);
            Assert.Equal("?ID=" + link + "_3", EncryptedQueryString.Decrypt(profiler.Substring("http://c/Campaign/".Length)));

            // Once the survey is completed, only the profiler row remains, identified by the
            // PanelistCampaign id.
            Db.Query("UPDATE PanelistSurvey SET PanelistSurveyStatus = 1 WHERE ID = @p0", open);
            Assert.Equal(link, manager.PanlistAvailableSurveyandProfilerGet(id).Rows.Cast<DataRow>().Single()["ID"]);
        }

        [Fact]
        public void GetCampaignInfoByPanelistComputesRowAndOverallPercentages()
        {
            int id = NewPanelist(Db.Unique("pc") + "@example.org");
            // Each shape is {questions in the campaign, questions answered}. The first number also
            // sets the campaign's points and the number of days until its end date.
            foreach (int[] shape in new[] { new[] { 8, 3 }, new[] { 5, 5 }, new[] { 0, 0 } })
            {
                int campaign = Db.Insert("INSERT INTO Campaign (CampaignURL, Points, CampaignEndDate) VALUES ('http://c', @p0, CURDATE() + INTERVAL @p0 DAY)", shape[0]);
                Db.Query("INSERT INTO PanelistCampaign (PanelistId, CampaignId) VALUES (@p0, @p1)", id, campaign);
                for (int q = 0; q < shape[0]; q++)
                {
                    // Question ids are derived from the campaign id so each campaign gets its own
                    // set; campaign 57, for example, gets 20570, 20571 and so on.
                    int question = 20000 + campaign * 10 + q;
                    Db.Query("INSERT INTO CampaignQuestionnaire (CampaignId, QuestionId) VALUES (@p0, @p1)", campaign, question);
                    if (q < shape[1])
                        Db.Query("INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer) VALUES (@p0, @p1, 'a')", id, question);
                }
            }
            // overall starts at -1 so the assertion proves the method overwrote the ref value.
            int overall = -1;

            var rows = new PanelistManager().GetCampaignInfoByPanelist(id.ToString(), ref overall);

            // Row percentages are answered divided by total, truncated: 3/8 = 37.5 gives 37, 5/5
            // gives 100, and a campaign with no questions gives 0.
            Assert.Equal(new[] { "37", "100", "0" }, rows.Select(r => r.PercentageOfComplete));
            // The overall figure pools every question rather than averaging the rows: (3+5)/(8+5)
            // = 61.5 gives 61, whereas the row mean would be 45.
            Assert.Equal(61, overall);
            Assert.Equal(new[] { "8", "5", "0" }, rows.Select(r => r.Incentives));
            // Days left equals the interval added to CURDATE() when each campaign was inserted.
            Assert.Equal(new[] { "8", "5", "0" }, rows.Select(r => r.NumberOfDaysLeft));
            // CampaignURL is built like the profiler link, from the row's PanelistCampaignId.
            Assert.Equal("?ID=" + rows[0].PanelistCampaignId + "_3", EncryptedQueryString.Decrypt(rows[0].CampaignURL.Substring("http://c/Campaign/".Length)));
        }

        [Fact]
        public void PanelistStatusupdateSetsOrLogsTheStatusOfEachRow()
        {
            int id = NewPanelist(Db.Unique("st") + "@example.org");
            var table = new DataTable();
            table.Columns.Add("PanelistId", typeof(int));
            table.Columns.Add("Status", typeof(string));
            table.Rows.Add(id, "Blocked");

            // PanelistStatusupdate applies each row's Status to its panelist and, for this one-row
            // input, returns a one-row table.
            Assert.Equal(1, new PanelistManager().PanelistStatusupdate(table).Rows.Count);
            Assert.Equal("Blocked", Db.Scalar("SELECT Status FROM Panelist WHERE ID = @p0", id));
            // PanelistStatusupdateLog writes the same rows into PanelistStatusLog.
            new PanelistManager().PanelistStatusupdateLog(table);
            Assert.Equal("Blocked", Db.Scalar("SELECT Status FROM PanelistStatusLog WHERE PanelistId = @p0", id));
        }

        [Fact]
        public void EmailAndMobileChecksFindRegisteredValues()
        {
            string email = Db.Unique("chk") + "@example.org";
            // A ten-character prefix of a unique value serves as the mobile number.
            string mobile = Db.Unique("9").Substring(0, 10);
            int id = NewPanelist(email, true, mobile);
            var manager = new PanelistManager();

            Assert.Equal(1, manager.PanelistEmailVerify(email));
            Assert.Equal(0, manager.PanelistEmailVerify(email + "x"));
            Assert.Equal(1, manager.PanelistmobileVerify(mobile));
            // CheckDuplicateNo ignores the given panelist id: the owner's own number gives 0,
            // while id 0 finds the number and gives 1.
            Assert.Equal(0, manager.CheckDuplicateNo(mobile, id));
            Assert.Equal(1, manager.CheckDuplicateNo(mobile, 0));
        }

        [Fact]
        public void MobileJobsStoreTheNumberAndRefuseAnotherPanelistsNumber()
        {
            // taken belongs to a different panelist and is used to provoke the duplicate-number
            // errors.
            string taken = Db.Unique("8").Substring(0, 10);
            NewPanelist(Db.Unique("m") + "@example.org", true, taken);
            string email = Db.Unique("m") + "@example.org";
            int id = NewPanelist(email);
            var manager = new PanelistManager();
            string mobile = Db.Unique("7").Substring(0, 10);

            // SaveMobile takes the verified flag and the id as a string; GetIdForMobile hands the
            // number back and returns the flag through out.
            Assert.True(manager.SaveMobile(mobile, true, id.ToString()));
            bool verified;
            Assert.Equal(mobile, manager.GetIdForMobile(id, out verified));
            Assert.True(verified);
            // The tracking call records the generated-code counter, read back as CodeGenerated =
            // 1.
            Assert.True(manager.savetrackingmobileverification(id.ToString(), 1, 0));
            Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT CodeGenerated FROM MobileVerificationTracking WHERE PanelistId = @p0", id)));

            string error = null;
            // MobileVerification returns the generated code and sets error to an empty string on
            // success. The code is stored as Otp, and the number is left marked unverified.
            string code = manager.MobileVerification(id, mobile, ref error);
            Assert.Equal("", error);
            // verifyOtp matches the email together with the code; a wrong code returns no rows.
            Assert.Equal(id, manager.verifyOtp(email, code).Rows[0]["ID"]);
            var got = manager.PanelistGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("ID", id) }, true).Single();
            Assert.Equal(new object[] { mobile, false, code }, new object[] { got.MobileNo, got.IsMobileVerified, got.Otp });
            Assert.Equal(0, manager.verifyOtp(email, "x" + code).Rows.Count);
            // Asking to verify a number owned by another panelist fills error.
            manager.MobileVerification(id, taken, ref error);
            Assert.NotEqual("", error);

            // SaveMobileforMobileApp returns true even when it refuses the number; the refusal
            // comes back through error and MobileNo stays unchanged.
            Assert.True(manager.SaveMobileforMobileApp(id, taken, true, ref error));
            Assert.NotEqual("", error);
            Assert.Equal(mobile, Db.Scalar("SELECT MobileNo FROM Panelist WHERE ID = @p0", id));
        }

        [Fact]
        public void LookupsByEmailReturnThePanelist()
        {
            string email = Db.Unique("lk") + "@example.org";
            int id = NewPanelist(email);
            // Both lookups return the panelist's row for the given email.
            Assert.Equal(id, new PanelistManager().getPanelistbyEmail(email).Rows[0]["ID"]);
            Assert.Equal(id, new PanelistManager().GetPanelistsDetailsforIMI(email).Rows[0]["ID"]);
        }

        [Fact]
        public void AppExtrasComeFromThePanelistsCountry()
        {
            int country = NewSettings("+7");
            int id = NewPanelist(Db.Unique("x") + "@example.org", true, null, country);
            string partner = Db.Unique("P");
            Db.Query("INSERT INTO RewardPartner (CountryId, PartnerName) VALUES (@p0, @p1)", country, partner);
            int campaign = Db.Insert("INSERT INTO Campaign (CampaignXML, CountryId) VALUES ('<c/>', @p0)", country);
            Db.Query("INSERT INTO City (CountryId, CityName) VALUES (@p0, 'Pune')", country);
            var manager = new PanelistManager();

            // GetPanelistGeneralRewards takes the panelist id as a string and returns the reward
            // partners of that panelist's country.
            Assert.Equal(partner, manager.GetPanelistGeneralRewards(id.ToString()).Rows[0]["PartnerName"]);
            Assert.Equal("<c/>", manager.GetCampaignXml(campaign));
            // indiacityname is called with the campaign id and returns the cities of that
            // campaign's country.
            Assert.Equal("Pune", manager.indiacityname(campaign).Rows[0]["CityName"]);
            string help = null, error = null;
            // The helpdesk address comes from the panelist's country settings. For an unknown
            // panelist, help is reset to an empty string and error is filled.
            manager.GetHelpdeskMailForContactUs(id, ref help, ref error);
            Assert.Equal("help@example.org", help);
            manager.GetHelpdeskMailForContactUs(-1, ref help, ref error);
            Assert.Equal("", help);
            Assert.NotEqual("", error);
        }

        [Fact]
        public void MailListsSplitUnconfirmedRegistrationsByAge()
        {
            // Both registrations stay unconfirmed (inactive) and are backdated through createdSql
            // by 2 and 9 days.
            int recent = NewPanelist(Db.Unique("doi") + "@example.org", false, null, null, "NOW() - INTERVAL 2 DAY");
            int old = NewPanelist(Db.Unique("soi") + "@example.org", false, null, null, "NOW() - INTERVAL 9 DAY");
            var manager = new PanelistManager();

            // Doireminderpanelists is expected to pick the recent registration and
            // GetSOIFailedMails the old one, with no overlap for these two ages.
            var reminders = manager.Doireminderpanelists().Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["ID"])).ToList();
            var failed = manager.GetSOIFailedMails().Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["ID"])).ToList();
            Assert.Contains(recent, reminders);
            Assert.DoesNotContain(old, reminders);
            Assert.Contains(old, failed);
            Assert.DoesNotContain(recent, failed);
        }

        [Fact]
        public void ExternalUploadComparesAndSavesNewPanelists()
        {
            string known = Db.Unique("ext") + "@example.org";
            int id = NewPanelist(known);
            string fresh = Db.Unique("ext") + "@example.org";
            var upload = new DataTable();
            upload.Columns.Add("Email");
            upload.Columns.Add("MobileNo");
            // The known email arrives without a mobile number; the fresh one brings one.
            upload.Rows.Add(known, null);
            upload.Rows.Add(fresh, "123");
            // selected names the upload columns to compare on, here only Email.
            var selected = new DataTable();
            selected.Columns.Add("ColumnName");
            selected.Rows.Add("Email");
            var manager = new PanelistManager();

            // ComparePanelist returns only the rows matching existing panelists, carrying their id
            // as PanelistId.
            Assert.Equal(id, manager.ComparePanelist(upload, selected).Rows.Cast<DataRow>().Single()["PanelistId"]);
            // SaveExternalPanelist is expected to insert the fresh email with its mobile number
            // and not to duplicate the known one.
            Assert.True(manager.SaveExternalPanelist(upload));
            Assert.Equal("123", Db.Scalar("SELECT MobileNo FROM Panelist WHERE Email = @p0", fresh));
            Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM Panelist WHERE Email = @p0", known)));
            // GetSpecialtyandSubSpecialty returns a DataSet holding two tables.
            Assert.Equal(2, manager.GetSpecialtyandSubSpecialty().Tables.Count);
        }

        [Fact]
        public void ProjectStatusCountOnProjectListCountsTheProjectsOfEachStatus()
        {
            // Random status ids keep projects from other runs out of the counts.
            int live = new Random().Next(1000000, 9000000);
            Db.Insert("INSERT INTO Project (ProjectName, StatusId) VALUES ('x', @p0), ('y', @p1)", live, live + 1);
            // The live and completed status ids are passed as strings, and exactly one project
            // carries each.
            DataRow counts = new PanelistManager().ProjectStatusCountOnProjectList(live.ToString(), (live + 1).ToString()).Rows[0];
            Assert.Equal(new[] { 1, 1 }, new[] { Convert.ToInt32(counts["LiveCount"]), Convert.ToInt32(counts["CompletedCount"]) });
        }
    }
}
