/*
 * Drives EmailManager and a few small mail-related managers against the database and a local test
 * mailbox, where sent mail is looked up by subject with Mailbox.Find. Body files are written with
 * Mailbox.WriteBody under the configured filepath folder. Templates and Emails records find these
 * files by name with spaces removed. The static constructor loads the settings once, before any
 * test, so the mail settings are in place when the sends read them. Subjects come from Db.Unique,
 * so each lookup sees only the mail sent by its own test.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mail;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class EmailManagerTests
    {
        /// <summary>
        /// The folder from the filepath app setting, used for writing body files and passed to the
        /// send methods that take a folder.
        /// </summary>
        static readonly string Root = ConfigurationManager.AppSettings["filepath"];

        static EmailManagerTests()
        {
            new SettingsManager().GetSettings(); // what the site does at start: mail settings into PMSLIBCommon
        }

        /// <summary>
        /// Writes the body file under the template's name with spaces removed and returns a
        /// template with a unique subject. Its TextContent differs from the file body, so an
        /// assertion on the body text shows which of the two was sent.
        /// </summary>
        static EmailTemplate Template(string name, string body)
        {
            Mailbox.WriteBody(Root, name.Replace(" ", ""), body);
            return new EmailTemplate { TemplateName = name, Subject = Db.Unique("Subj"), Sender = "panel@sender.example", TextContent = "<p>text</p>" };
        }

        [Fact]
        public void EmailSaveStoresAndEmailGetReadsBack()
        {
            var name = Db.Unique("Mail");
            // CampaignId, EmailType and IsSent are set to values other than their defaults so the
            // read-back can check them.
            var saved = new EmailManager().EmailSave(new Emails { Name = name, Subject = "Hello", Content = "<p>c</p>", CampaignId = 7, IsActive = true, EmailType = 3, IsSent = true });
            Assert.True(saved.ID > 0);
            int criteria = Db.Insert("INSERT INTO SelectionCriteriaOthers (ProjectQuotaName) VALUES (@p0)", name);
            // A different manager, ProjectSampleManager, stores the criteria link, and EmailGet is
            // expected to return it as CriteriaOthersID.
            Assert.True(new ProjectSampleManager().UpdateCriteriaOthers(saved.ID, criteria));
            var got = Assert.Single(new EmailManager().EmailGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@Name", name) }));
            Assert.Equal(new object[] { 7, 3, true, criteria }, new object[] { got.CampaignId, got.EmailType, got.IsSent, got.CriteriaOthersID });

            // A sample mail without a campaign: its NULL links and flag are listed as 0 / false, and the list goes on past it.
            var category = Db.Unique("Cat");
            // This row sets only Category and SendOutPEId, leaving the campaign, sample, template
            // and other links NULL.
            int bare = Db.Insert("INSERT INTO Emails (Category, SendOutPEId) VALUES (@p0, 4)", category);
            int next = Db.Insert("INSERT INTO Emails (Category, CampaignId, SampleId, IsScheduled) VALUES (@p0, 8, 9, 1)", category);
            var listed = new EmailManager().EmailGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@Category", category) });
            // Both rows come back in insertion order, bare before next.
            Assert.Equal(new[] { bare, next }, listed.Select(e => e.ID));
            var first = listed[0];
            Assert.Equal(new object[] { 0, 0, 0, 0, 0, false, 4 }, new object[] { first.CampaignId, first.SampleId, first.TemplateId, first.ProjectID, first.IncentiveBatchID, first.IsScheduled, first.SendOutPEId });
            Assert.Equal(new object[] { 8, 9, true }, new object[] { listed[1].CampaignId, listed[1].SampleId, listed[1].IsScheduled });

            saved.Subject = "Changed";
            // EmailLogSave writes the changed subject to the same Emails row and returns the mail
            // with its id, type, sent flag and criteria still intact.
            var logged = new EmailManager().EmailLogSave(saved);
            Assert.Equal(new object[] { saved.ID, 3, true, criteria }, new object[] { logged.ID, logged.EmailType, logged.IsSent, logged.CriteriaOthersID });
            Assert.Equal("Changed", Db.Query("SELECT Subject FROM Emails WHERE ID = @p0", saved.ID).Rows[0][0]);
        }

        [Fact]
        public void SendMailFillsTheTemplateFileAndSplitsRecipients()
        {
            var name = Db.Unique("Welcome ");
            var t = Template(name, "<p>Dear ##Name##</p>");
            var who = Db.Unique("ann");
            // The recipient string joins two addresses with a comma, and the ListDictionary maps
            // each placeholder to its replacement text.
            bool sent = new EmailManager().SendMail(who + "@a.example," + who + "@b.example", "plain", t, new ListDictionary { { "##Name##", who + "X" } });

            Assert.True(sent);
            // A single message under this subject is expected, and it names the second address
            // too.
            var mail = Assert.Single(Mailbox.Find(t.Subject));
            Assert.Contains(who + "X", mail);
            Assert.Contains(who + "@b.example", mail);
        }

        [Fact]
        public void SendMailWithGuidBodyAndErrorText()
        {
            string guid = Guid.NewGuid().ToString("N");
            // The body file is named by a bare guid; the template's name x has no file, so the
            // greeting can only come from the guid file passed to this overload.
            Mailbox.WriteBody(Root, guid, "<p>Hi ##Who##</p>");
            var t = new EmailTemplate { TemplateName = "x", Subject = Db.Unique("Subj"), Sender = "panel@sender.example", TextContent = "text" };
            var em = new EmailManager();

            Assert.True(em.SendMail("g@a.example", "plain", t, new ListDictionary { { "##Who##", "Gus" } }, guid));
            Assert.Contains("Hi Gus", Assert.Single(Mailbox.Find(t.Subject)));

            string error;
            // The overload with an error out parameter and a reference number leaves the error
            // empty when the send succeeds.
            Assert.True(em.SendMail("h@a.example", "plain", t, new ListDictionary { { "##Who##", "Hal" } }, guid, out error, 11));
            Assert.Equal("", error);
            // Both sends share one subject, so two messages are now expected under it.
            Assert.Equal(2, Mailbox.Find(t.Subject, 2).Length);

            // A missing body file fails the send: the mail is kept as failed, for a later resend.
            int reference = new Random().Next(100000, int.MaxValue);
            Assert.False(em.SendMail("i@a.example", "plain", t, new ListDictionary(), "missing" + guid, out error, reference));
            Assert.NotEqual("", error);
            var row = Db.Query("SELECT ToMail, StatusId, SendOccurrence FROM EmailFailed WHERE ReferenceID = @p0", reference).Rows[0];
            Assert.Equal("i@a.example", row["ToMail"]);
            Assert.Equal((int)Enumerations.EmailStatus.Failed_AdditionSMTP, Convert.ToInt32(row["StatusId"]));
            // The failed row starts with a send count of 0; the failed-mail test below shows a
            // status update raising it to 1.
            Assert.Equal(0, Convert.ToInt32(row["SendOccurrence"]));
        }

        [Fact]
        public void SendMailPEAndFAQMails()
        {
            var name = Db.Unique("PE mail");
            Mailbox.WriteBody(Root, name.Replace(" ", ""), "<p>Survey for ##P##</p>");
            var em = new EmailManager();
            var subject = Db.Unique("PE");
            // SendMailPE takes an Emails record instead of a template and finds its body file by
            // Name with spaces removed. The send still succeeds with an empty Sender.
            Assert.True(em.SendMailPE("pe@a.example", "plain", new Emails { Name = name, Subject = subject, Sender = "" }, new ListDictionary { { "##P##", "Pat" } }));
            Assert.Contains("Survey for Pat", Assert.Single(Mailbox.Find(subject)));

            var t = Template(Db.Unique("FAQ "), "<p>Q from ##Q##</p>");
            var faq = Db.Unique("FAQ");
            // SendMailFAQ takes its subject as a separate argument rather than from the template,
            // so the mail is looked up under faq.
            Assert.True(em.SendMailFAQ("faq@a.example", faq, "plain", t, new ListDictionary { { "##Q##", "Quinn" } }));
            Assert.Contains("Q from Quinn", Assert.Single(Mailbox.Find(faq)));

            var plain = Db.Unique("Plain");
            // SendFAQMail sends the given text as is, with no template or body file.
            Assert.True(em.SendFAQMail("faq@a.example", plain, "just text " + plain, "help@sender.example"));
            Assert.Single(Mailbox.Find(plain));
            // With an empty sender address it returns false.
            Assert.False(em.SendFAQMail("faq@a.example", plain, "text", ""));
        }

        [Fact]
        public void GenerateAndDeleteBodyFilesStayInsideTheFolder()
        {
            var em = new EmailManager();
            var name = Db.Unique("Body ");
            // A fresh temporary root with its own htmlfile subfolder keeps these writes out of the
            // shared filepath folder.
            string root = Path.Combine(Path.GetTempPath(), Db.Unique("root"));
            Directory.CreateDirectory(Path.Combine(root, "htmlfile"));
            Assert.True(em.GenerateEmail(name, "<p>one</p>", root));
            // A second call with the same name overwrites the file, as the read below shows.
            Assert.True(em.GenerateEmail(name, "<p>two</p>", root));
            Assert.Equal("<p>two</p>", File.ReadAllText(Path.Combine(root, "htmlfile", name.Replace(" ", "") + ".html")));
            // A name that climbs out of the folder with .. parts raises ArgumentException instead
            // of being written.
            Assert.Throws<ArgumentException>(() => em.GenerateEmail("..\\..\\evil", "x", root));

            // DeleteGeneratedMail takes only a name, so the file it removes is placed under Root,
            // not under the temporary folder.
            Mailbox.WriteBody(Root, name.Replace(" ", ""), "x");
            Assert.True(em.DeleteGeneratedMail(name));
            // A second delete finds no file and returns false, and a name leading outside the
            // folder also returns false.
            Assert.False(em.DeleteGeneratedMail(name));
            Assert.False(em.DeleteGeneratedMail("..\\outside"));
        }

        [Fact]
        public void GenerateEmailWritesTheBodyUnderFilepath()
        {
            var name = Db.Unique("Gen ");
            // The Emails overload takes no folder; it writes under Root's htmlfile folder, using
            // the name with its spaces removed.
            string file = Path.Combine(Root, "htmlfile", name.Replace(" ", "") + ".html");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Only the written file is checked here, so any exception after the write is ignored.
            try { new EmailManager().GenerateEmail(new Emails { Name = name, Content = "<p>gen</p>" }); }
            catch (Exception) { } // Process.Start of the written file, as written: see the report
            Assert.Equal("<p>gen</p>", File.ReadAllText(file));
        }

        [Fact]
        public void SchedulerSendsThroughTheCallersClientOrSes()
        {
            var em = new EmailManager();
            // The data and its emailSender carry different sender addresses, so the SES send below
            // can show which one it uses.
            var data = new EmailScheduleData { Subject = Db.Unique("Sched"), Name = "n", SenderEmail = "ses@sender.example", emailSender = new EmailSender { SenderEmail = "sched@sender.example" } };
            // This body file keeps the space in its name, matching the name argument passed to
            // SendMails.
            Mailbox.WriteBody(Root, "Sched Name", "<p>Hello ##N##</p>");
            string messageId;
            // With a caller's SmtpClient, the mail goes through that client with the named body
            // file, and the placeholder is filled from the dictionary.
            Assert.True(em.SendMails("s@a.example", "plain", data, new ListDictionary { { "##N##", "Sam" } }, new SmtpClient("127.0.0.1", 2525), Root, "Sched Name", out messageId));
            Assert.Contains("Hello Sam", Assert.Single(Mailbox.Find(data.Subject)));

            data.Subject = Db.Unique("Ses");
            var keys = new AWSCredential { AWSAccessKey = "k", AWSSecretKey = "s" };
            // With no client but with AWS keys, the send goes through Amazon SES using the given
            // HTML as the body, and a non-empty message id comes back.
            Assert.True(em.SendMails("t@a.example", "<p>ses body</p>", data, null, null, Root, "x", out messageId, keys));
            Assert.NotEqual("", messageId);
            var mail = Assert.Single(Mailbox.Find(data.Subject));
            Assert.Contains("ses body", mail);
            Assert.Contains("ses@sender.example", mail);
        }

        [Fact]
        public void SesSenderAndReturnPathFallBack()
        {
            var em = new EmailManager();
            string id;
            var subject = Db.Unique("Aws");
            var keys = new AWSCredential { AWSAccessKey = "k", AWSSecretKey = "s", AWSDefaultEmailSender = "default@sender.example" };
            // The credential names a default sender but no return address, and both the From and
            // the Sender headers carry that default.
            Assert.NotNull(em.SendMailByAmazonAWS("u@a.example", subject, "<p>x</p>", out id, awsCredential: keys));
            var mail = Assert.Single(Mailbox.Find(subject));
            Assert.Contains("From: default@sender.example", mail);
            Assert.Contains("Sender: default@sender.example", mail);

            var none = Db.Unique("Aws");
            // A credential with only an access key yields null and an empty id; the empty Find at
            // the end shows nothing was sent.
            Assert.Null(em.SendMailByAmazonAWS("u@a.example", none, "<p>x</p>", out id, awsCredential: new AWSCredential { AWSAccessKey = "k" }));
            Assert.Equal("", id);

            var t = new EmailTemplate { Subject = Db.Unique("Amz"), Sender = "amz@sender.example", TextContent = "<p>amazon text</p>" };
            // sendmailusingAmazon uses the template's TextContent as the body and accepts
            // comma-separated recipients.
            Assert.True(em.sendmailusingAmazon("v@a.example,w@a.example", "plain", t, new ListDictionary(), "g"));
            var sent = Assert.Single(Mailbox.Find(t.Subject));
            Assert.Contains("amazon text", sent);
            Assert.Contains("w@a.example", sent);
            Assert.Empty(Mailbox.Find(none, 0));
        }

        [Fact]
        public void SesSendTakesItsCredentialsFromTheSettings()
        {
            string sender = Db.Unique("d") + "@sender.example", bounce = Db.Unique("r") + "@sender.example";
            // The four settings rows go in with one statement, and the finally block deletes ids
            // first through first + 3, treating them as consecutive.
            int first = Db.Insert("INSERT INTO Settings (`Key`, Value) VALUES ('AWSReturnEmail', @p0), ('AWSDefaultEmailSender', @p1), ('AWSSecretKey', 's'), ('AWSAccessKey', 'k')", bounce, sender);
            try
            {
                var data = new EmailScheduleData { Subject = Db.Unique("SesSettings") };
                string messageId;
                // No credential is passed, so the SES keys, default sender and return address are
                // read from the settings rows just added.
                Assert.True(new EmailManager().SendMails("x@a.example", "<p>from settings</p>", data, null, null, Root, "x", out messageId));
                var mail = Assert.Single(Mailbox.Find(data.Subject));
                Assert.Contains("From: " + sender, mail);
                // From carries the AWSDefaultEmailSender value, while the Sender header carries
                // AWSReturnEmail.
                Assert.Contains("Sender: " + bounce, mail);
            }
            finally { Db.Query("DELETE FROM Settings WHERE ID BETWEEN @p0 AND @p0 + 3", first); }
        }

        [Fact]
        public void FailedMailsAreReadWithTheirSenderResentAndMarked()
        {
            var em = new EmailManager();
            string sender = Db.Unique("s") + "@sender.example";
            // This sender row points at the local SMTP host, so a failed mail stored under this
            // address can be resent through it.
            Db.Insert("INSERT INTO EmailSender (SenderEmail, Host, Port, UserName, Password, EnableSSL, UseDefaultCredentials) VALUES (@p0, '127.0.0.1', 2525, 'u', 'p', 0, 0)", sender);
            var subject = Db.Unique("Failed");
            // The save reports one stored row, and the sender address later links the failed mail
            // to its EmailSender row.
            Assert.Equal(1, em.EmailsFailedSave("<p>c</p>", "<p>resent body</p>", "f@a.example", sender, 5, subject));
            var orphanSubject = Db.Unique("Orphan");
            // No EmailSender row exists for this address, which covers the fallback path.
            em.EmailsFailedSave("<p>c</p>", "<p>orphan body</p>", "o@a.example", Db.Unique("x") + "@nosender.example", 5, orphanSubject);

            // Both saved mails are expected in the Failed_AdditionSMTP list, each carrying its
            // sender row when one exists.
            var failed = em.EmailsFailedGet(Enumerations.EmailStatus.Failed_AdditionSMTP);
            var mine = failed.Single(f => f.MailSubject == subject);
            Assert.Equal(sender, mine.emailSender.SenderEmail);
            // The resend uses the mail's own sender settings and delivers the stored body.
            Assert.True(em.SendMail(mine, Root, "x"));
            Assert.Contains("resent body", Assert.Single(Mailbox.Find(subject)));

            // No sender row: the mail goes through the default client from the settings.
            var orphan = failed.Single(f => f.MailSubject == orphanSubject);
            Assert.Null(orphan.emailSender);
            Assert.True(em.SendMail(orphan, Root, "x"));
            Assert.Single(Mailbox.Find(orphanSubject));

            // Setting status 3 updates one row and also counts the send, raising SendOccurrence
            // from 0 to 1.
            Assert.Equal(1, em.UpdateEmailFailedStatus(new List<EmailFailedStatus> { new EmailFailedStatus { ID = mine.ID, StatusId = 3 } }));
            var row = Db.Query("SELECT StatusId, SendOccurrence FROM EmailFailed WHERE ID = @p0", mine.ID).Rows[0];
            Assert.Equal(3, Convert.ToInt32(row["StatusId"]));
            Assert.Equal(1, Convert.ToInt32(row["SendOccurrence"]));
        }

        [Fact]
        public void CommuniquesAndTheirPanelists()
        {
            var em = new EmailManager();
            // A random market byte from 1 to 254 keeps this test's communiques apart from those of
            // other runs.
            byte market = (byte)new Random().Next(1, 255);
            int id = em.EmailCommuniqueSave(3, market, 0);
            Assert.True(id > 0);
            var panelists = new DataTable();
            panelists.Columns.Add("PanelistID", typeof(int));
            panelists.Rows.Add(101);
            panelists.Rows.Add(102);
            // Each DataTable row holds one panelist id, and the save reports how many it stored,
            // here 2.
            Assert.Equal(2, em.EmailCommuniquePanelistSave(id, panelists));

            var list = em.GetEamilCommuniques(market, "", "");
            // The list is a DataTable with a Panelists count for each communique; DataTable.Select
            // picks this id, and the count is read as a 64-bit number.
            Assert.Equal(2L, Convert.ToInt64(list.Select("ID = " + id)[0]["Panelists"]));
            // Empty date strings applied no range above, while a past range that holds none of
            // this run's activity leaves the new communique out.
            Assert.Empty(em.GetEamilCommuniques(market, "2000-01-01", "2000-01-02").Select("ID = " + id));
        }

        [Fact]
        public void RecruitmentMailStatus()
        {
            var em = new EmailManager();
            // A random campaign-panelist id makes the RecruitmentEmail row unique to this run.
            int pc = new Random().Next(100000, int.MaxValue);
            Assert.True(em.RecruitmentEmailSave("r@a.example", pc, false, "") > 0);
            // The update is keyed by that id and sets the sent flag and message, which read back
            // as 1 and ok.
            Assert.True(em.UpdateRecruitmentEmailstatus(pc, true, "ok"));
            var row = Db.Query("SELECT Issent, Errormessage FROM RecruitmentEmail WHERE PanelistCampaignID = @p0", pc).Rows[0];
            Assert.Equal(1, Convert.ToInt32(row["Issent"]));
            Assert.Equal("ok", row["Errormessage"]);
        }

        [Fact]
        public void MailLogSentAndOpenedTracking()
        {
            var em = new EmailManager();
            int panelist = new Random().Next(100000, int.MaxValue);
            Assert.Equal(1, em.Emailslog(panelist, 4, 1));
            // The log id is read back with MAX(Id) for this panelist, so it belongs to the row
            // just written.
            int logId = Convert.ToInt32(Db.Query("SELECT MAX(Id) FROM Emailslog WHERE Panelistid = @p0", panelist).Rows[0][0]);
            string uid = Guid.NewGuid().ToString();
            // EmailsStatus creates a status row under the new unique id whose Sourceid is the
            // latest log row, so it has to follow the Emailslog call.
            Assert.Equal(1, em.EmailsStatus(uid, 1));
            Assert.Equal(logId, Convert.ToInt32(Db.Query("SELECT Sourceid FROM Emailstatus WHERE Uniqueid = @p0", uid).Rows[0][0]));

            // Recording an open sets that row's Status to the given value, 2.
            Assert.Equal(1, em.InsertEmailOpened(uid, 2));
            Assert.Equal(2, Convert.ToInt32(Db.Query("SELECT Status FROM Emailstatus WHERE Uniqueid = @p0", uid).Rows[0][0]));
        }

        [Fact]
        public void SmtpSettingsPrecedenceAndValues()
        {
            var client = EmailManager.GetSmtpClient("");
            Assert.Equal("127.0.0.1", client.Host);
            Assert.Equal(2525, client.Port);
            Assert.False(client.EnableSsl);
            // A non-empty argument is used as the client's host.
            Assert.Equal("named.example", EmailManager.GetSmtpClient("named.example").Host);

            // The static test-mail values are saved here and restored in finally, because other
            // tests read them.
            string before = PMSLIBCommon.TestMailSetting;
            try
            {
                // The test setting wins when switched on; a value keeps only its first ':' piece.
                PMSLIBCommon.TestMailSetting = "Host:localhost;Port:2525;Username:t;Password:pw:extra;EnableSsl:false";
                PMSLIBCommon.UseTestMailSetting = true;
                client = EmailManager.GetSmtpClient("");
                Assert.Equal("localhost", client.Host);
                Assert.Equal("pw", ((System.Net.NetworkCredential)client.Credentials).Password);
            }
            finally
            {
                PMSLIBCommon.UseTestMailSetting = false;
                PMSLIBCommon.TestMailSetting = before;
            }
        }
    }

    /// <summary>
    /// Tests for the managers that work beside EmailManager: the SYMELOR email save, storage of
    /// decoded emails, and SQS queue listing with bounce updates.
    /// </summary>
    public class EmailSmallManagersTests
    {
        [Fact]
        public void SymelorEmailSave()
        {
            // The returned record carries the new id and keeps the CreatedBy value passed in.
            var saved = new EmailManager_SYMELOR().EmailSave(new Emails_SYMELOR { CreatedBy = 9, IsActive = true });
            Assert.True(saved.ID > 0);
            Assert.Equal(9, saved.CreatedBy);
        }

        [Fact]
        public void SaveDecodedEmail()
        {
            var email = Db.Unique("d") + "@a.example";
            // Only the sixty-day flag is set, so the thirty-day flag is stored as 0.
            Assert.True(new EmailDecodeManager().SaveDecodedEmail(new EmailDecode { Email = email, EncodedMail = "PGI+", SixtyDaysRetention = true }));
            var row = Db.Query("SELECT EncodedMail, ThirtyDaysRetention, SixtyDaysRetention FROM EmailDecode WHERE Email = @p0", email).Rows[0];
            Assert.Equal("PGI+", row[0]);
            Assert.Equal(0, Convert.ToInt32(row[1]));
            Assert.Equal(1, Convert.ToInt32(row[2]));
            // A null record returns false.
            Assert.False(new EmailDecodeManager().SaveDecodedEmail(null));
        }

        [Fact]
        public void SqsListAndBounces()
        {
            var name = Db.Unique("Queue");
            int id = Db.Insert("INSERT INTO SQS (Name, URL, Region, IsActive) VALUES (@p0, 'http://127.0.0.1/q', 'local', 1)", name);
            // The queue list includes the inserted row under its id and name.
            Assert.Equal(name, new SQSManager().GetSQS().Single(q => q.ID == id).Name);

            var sqs = new SQSManager();
            var bounces = new DataTable();
            bounces.Columns.Add("MessageId", typeof(string));
            // Null and a table with no rows both return false; with one MessageId row, the update
            // returns true and one EmailBounce row appears for that id.
            Assert.False(sqs.BounceEmailStatusUpdate(null));
            Assert.False(sqs.BounceEmailStatusUpdate(bounces));
            string messageId = Guid.NewGuid().ToString();
            bounces.Rows.Add(messageId);
            Assert.True(sqs.BounceEmailStatusUpdate(bounces));
            Assert.Equal(1L, Convert.ToInt64(Db.Query("SELECT COUNT(*) FROM EmailBounce WHERE MessageId = @p0", messageId).Rows[0][0]));
        }
    }
}
