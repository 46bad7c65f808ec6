/*
 * Sends panel emails and records what happened to them. Mail goes either over SMTP, using HTML
 * template files on disk merged through MailDefinition, or through the Amazon SES client; email
 * activity is stored through SqlHelper stored-procedure calls. Template files live under the
 * folder named by the filepath app setting plus htmlfile: GenerateEmail writes them,
 * DeleteGeneratedMail removes them, and the SendMail overloads read them back by template name,
 * record name or GUID, with IsInsideFolder keeping written and deleted paths inside that folder.
 * SMTP clients come from a semicolon-separated settings string parsed by GetSmtpClient or
 * GetDefaultSmtpClient, or from a per-sender EmailSender record. Failed sends are saved as
 * EmailFailed rows that EmailsFailedGet can read back with their senders for resending, and the
 * SourceId field carries a key from Emailslog to a later EmailsStatus call on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using PMSBL.Entity;
using System.Linq;
using PMSDAL;
using PMSLIB;
using System.Net.Mail;
using System.IO;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Collections.Specialized;
using System.Net.Mime;
using System.Data.SqlClient;
using System.Configuration;

namespace PMSBL.Manager
{
    /// <summary>
    /// Derives from BaseParentChildEntity over Emails, whose inherited Get and Save back EmailGet
    /// and EmailSave. Every other member builds its own SqlCommand, SmtpClient or SES client per
    /// call, so instances hold no connections between calls; SourceId is the only per-instance
    /// state this class declares.
    /// </summary>
    public class EmailManager : BaseParentChildEntity<PMSBL.Entity.Emails>
    {
        int SourceId = 0;
        #region Constructor

        public EmailManager() { }
        #endregion

        #region Get Methods

        /// <summary>
        /// Sets the inherited AppendGetSetAfterProcName flag on every call, so the inherited Get
        /// runs with it switched on no matter what an earlier caller on this instance left it as,
        /// and returns the list the base class produces unchanged.
        /// </summary>
        public List<Emails> EmailGet()
        {
            AppendGetSetAfterProcName = true;
            List<Emails> objList = Get();
            return objList;
        }

        /// <summary>
        /// Same as the parameterless overload, but hands the key/value pairs through unchanged as
        /// the parameter list for the inherited Get.
        /// </summary>
        public List<Emails> EmailGet(List<KeyValuePair<string, object>> list)
        {
            AppendGetSetAfterProcName = true;
            List<Emails> objList = Get(list);
            return objList;
        }
        #endregion

        #region Save Methods
        /// <summary>
        /// Sets the same inherited flag before delegating to the inherited Save and returns
        /// whatever entity Save hands back.
        /// </summary>
        public Emails EmailSave(Emails Object)
        {
            AppendGetSetAfterProcName = true;
            Emails objList = Save(Object);
            return objList;
        }
        #endregion

        /// <summary>
        /// Renders the HTML template named by templateObj.TemplateName and sends it to one or more
        /// comma-separated recipients through the client from GetSmtpClient(""). Every failure ends
        /// in a logged false rather than an exception.
        /// </summary>
        public bool SendMail(string tomail, string planText, EmailTemplate templateObj, ListDictionary replacementList)
        {
            bool retValue = false;
            UserManager um = new UserManager();
            EmailTemplateManager etm = new EmailTemplateManager();

            try
            {

                string subject = templateObj.Subject;
                string sender = templateObj.Sender;
                string templatename = templateObj.TemplateName;

                MailMessage myMessage = new MailMessage();
                // An empty template sender falls back to a fixed address. A null sender does not
                // match this test and goes straight to the MailAddress constructor, which throws,
                // so the method returns false.
                if (sender == "")
                    myMessage.From = new MailAddress("test.account@sender.example");
                else
                    myMessage.From = new MailAddress(sender);

                myMessage.Subject = subject;

                StringBuilder builder = new StringBuilder();
                // A comma in tomail splits it into separate To entries. For example, "a@x,b@y"
                // adds two addresses, while a single address is added whole.
                if (tomail.ToCharArray().Contains(',') == true)
                {
                    string[] mailaddress = tomail.Split(',');
                    foreach (string address in mailaddress)
                        myMessage.To.Add(address);
                }
                else
                    myMessage.To.Add(tomail);

                builder.Append(tomail);

                AlternateView plainView = AlternateView.CreateAlternateViewFromString(planText, null, "text/plain");

                myMessage.AlternateViews.Add(plainView);

                // Spaces are removed from the template name to form the file name. For example, a
                // template named "Welcome Mail" is read from <filepath>\htmlfile\WelcomeMail.html,
                // so the file must have been written under that space-free name.
                string bodyfilename = templatename.Replace(" ", "").Trim() + ".html";
                MailDefinition md = new MailDefinition();

                string htmlfilepath = ConfigurationManager.AppSettings["filepath"];
                htmlfilepath = htmlfilepath + "\\htmlfile\\";
                md.BodyFileName = htmlfilepath + bodyfilename;
                md.IsBodyHtml = true;
                md.From = myMessage.From.ToStringSafe();
                md.Subject = subject;
                MailMessage message = new MailMessage();

                // Both branches pass the same recipient text, because builder holds exactly
                // tomail. A MailMessage address collection accepts a comma-separated list, so
                // CreateMailMessage receives every recipient either way.
                if (tomail.ToCharArray().Contains(',') == true)
                {
                    // The message that CreateMailMessage returns replaces myMessage. What is sent
                    // therefore carries md's sender and subject and the file body with each
                    // replacementList key swapped for its value, but none of the alternate views
                    // added above.
                    myMessage = md.CreateMailMessage(tomail.ToStringSafe(), replacementList, new LiteralControl());

                }
                else
                {
                    myMessage = md.CreateMailMessage(builder.ToString(), replacementList, new LiteralControl());
                }
                // Passing an empty server name makes the static GetSmtpClient build the client
                // from the mail settings string instead of a bare client for a named host.
                SmtpClient mailclient = new SmtpClient();
                mailclient = GetSmtpClient("");
                mailclient.Send(myMessage);
                System.Threading.Thread.Sleep(1);
                retValue = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                return false;
            }
            return retValue;
        }

        /// <summary>
        /// Sends one HTML message through Amazon SES with the key pair set in this method. The
        /// template's Subject is used as the subject and its TextContent is used as the HTML body
        /// exactly as stored. The template Sender serves as both source and return path.
        /// </summary>
        public bool sendmailusingAmazon(string tomail, string planText, EmailTemplate templateObj, ListDictionary replacementList,string strGuid)
        {

            bool retValue = false;
            string AWSAccessKey = "<AWS_ACCESS_KEY>";
            string AWSSecretKey = "<AWS_SECRET_KEY>";
            try
            {

                string subject = templateObj.Subject;
                string sender = templateObj.Sender;
                string templatename = templateObj.TemplateName;

                Amazon.SimpleEmail.AmazonSimpleEmailServiceClient client = new Amazon.SimpleEmail.AmazonSimpleEmailServiceClient(AWSAccessKey, AWSSecretKey);
                
                Amazon.SimpleEmail.Model.SendEmailRequest email = new Amazon.SimpleEmail.Model.SendEmailRequest();
                email.WithSource(sender);
                email.WithReturnPath(sender);
                email.Message = new Amazon.SimpleEmail.Model.Message();
                email.Message.Subject = new Amazon.SimpleEmail.Model.Content(templateObj.Subject);
                email.Destination = new Amazon.SimpleEmail.Model.Destination();
                email.Message.Body = new Amazon.SimpleEmail.Model.Body();
                email.Message.Body.Html = new Amazon.SimpleEmail.Model.Content();
                // Clearing ToAddresses first guarantees the request holds only the addresses
                // parsed from tomail below.
                email.Destination.ToAddresses.Clear();
                Amazon.SimpleEmail.Model.Message message = new Amazon.SimpleEmail.Model.Message();
                // Splits on commas as the SMTP overloads do. For example, "a@x,b@y" becomes two
                // entries in Destination.ToAddresses.
                if (tomail.ToCharArray().Contains(',') == true)
                {
                    string[] mailaddress = tomail.Split(',');
                    foreach (string address in mailaddress)
                        email.Destination.ToAddresses.Add(address);
                }
                else
                    email.Destination.ToAddresses.Add(tomail); //Mail Recipients
                email.Message.Body.Html.Data = templateObj.TextContent; //Mail body in HTML
                client.SendEmail(email);

                retValue = true;
            }

            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                return false;
            }

            return retValue;
        }

        /// <summary>
        /// Unlike the four-argument overload, this one keeps the message it built itself and takes
        /// only the rendered body from MailDefinition. Recipients, sender and subject therefore
        /// come from myMessage, and the mail carries both a plain-text and an HTML view.
        /// </summary>
        public bool SendMail(string tomail, string planText, EmailTemplate templateObj, ListDictionary replacementList,string strGuid)
        {
            bool retValue = false;
            UserManager um = new UserManager();
            EmailTemplateManager etm = new EmailTemplateManager();

            try
            {

                string subject = templateObj.Subject;
                string sender = templateObj.Sender;
                string templatename = templateObj.TemplateName;

                MailMessage myMessage = new MailMessage();
                if (sender == "")
                    myMessage.From = new MailAddress("test.account@sender.example");
                else
                    myMessage.From = new MailAddress(sender);

                myMessage.Subject = subject;

                StringBuilder builder = new StringBuilder();
                if (tomail.ToCharArray().Contains(',') == true)
                {
                    string[] mailaddress = tomail.Split(',');
                    foreach (string address in mailaddress)
                        myMessage.To.Add(address);
                }
                else
                    myMessage.To.Add(tomail);

                builder.Append(tomail);

                AlternateView plainView = AlternateView.CreateAlternateViewFromString(planText, null, "text/plain");

                myMessage.AlternateViews.Add(plainView);

                // The body file is chosen by strGuid rather than the template name. For example, a
                // GUID string g reads <filepath>\htmlfile\g.html. GenerateEmail can write such a
                // file when it is given the GUID as its name; if the file is absent, the send
                // fails and returns false.
                string bodyfilename = strGuid + ".html";
                MailDefinition md = new MailDefinition();

                string htmlfilepath = ConfigurationManager.AppSettings["filepath"];
                htmlfilepath = htmlfilepath + "\\htmlfile\\";
                md.BodyFileName = htmlfilepath + bodyfilename;

                md.IsBodyHtml = true;
                md.From = myMessage.From.ToStringSafe();
                md.Subject = subject;
                MailMessage message = new MailMessage();

                // Both branches give CreateMailMessage the same comma-separated recipient text;
                // only the Body of the result is used afterwards.
                if (tomail.ToCharArray().Contains(',') == true)
                {
                    message = md.CreateMailMessage(tomail.ToStringSafe(), replacementList, new LiteralControl());
                }
                else
                {
                    message = md.CreateMailMessage(builder.ToString(), replacementList, new LiteralControl());
                }

            
                // The HTML view is added after the plain-text view. In multipart/alternative the
                // last part is the preferred one, so HTML-capable clients show the rendered
                // template while others fall back to planText.
                AlternateView plainViews = AlternateView.CreateAlternateViewFromString(message.Body, null, "Text/html");
                myMessage.AlternateViews.Add(plainViews);

                SmtpClient mailclient = new SmtpClient();
                mailclient = GetSmtpClient(""); 
                mailclient.Send(myMessage);
                System.Threading.Thread.Sleep(1);

                retValue = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                return false;
            }
            return retValue;
        }

        /*smtp mail internal start*/
        public bool SendMail(string tomail, string planText, EmailTemplate templateObj, ListDictionary replacementList, string guid, out string errorText, int PanelistCampaignID)
        {
            // Sends to exactly one recipient, because tomail is added whole and not split on
            // commas. On failure it saves a failed-email row instead of calling ExceptionLogger,
            // and it hands the exception message back through errorText.
            bool retValue = false;
            UserManager um = new UserManager();
            EmailTemplateManager etm = new EmailTemplateManager();
            // content and builder are declared outside the try so that the catch can save whatever
            // was prepared. content stays empty if the failure happens before the template body is
            // rendered.
            string content = string.Empty;
            MailMessage myMessage = new MailMessage();
            StringBuilder builder = new StringBuilder();

            try
            {

                string subject = templateObj.Subject;
                string sender = templateObj.Sender;
                string templatename = templateObj.TemplateName;

                if (sender == "")
                    myMessage.From = new MailAddress("test.account@sender.example");
                else
                    myMessage.From = new MailAddress(sender);

                myMessage.Subject = subject;
                // MailAddressCollection.Add parses the whole string. A comma-separated list still
                // adds several addresses here, but a value it cannot parse throws and goes to the
                // failed-email path.
                myMessage.To.Add(tomail);

                builder.Append(tomail);

                AlternateView plainView = AlternateView.CreateAlternateViewFromString(planText, null, "text/plain");

                myMessage.AlternateViews.Add(plainView);

                string bodyfilename = guid + ".html";

                MailDefinition md = new MailDefinition();

                string htmlfilepath = ConfigurationManager.AppSettings["filepath"];
                htmlfilepath = htmlfilepath + "\\htmlfile\\";
                md.BodyFileName = htmlfilepath + bodyfilename;

                md.IsBodyHtml = true;
                // Only the Body of the MailDefinition message is used below, so setting its From
                // to the recipient does not change the sender of the mail that is actually sent.
                md.From = tomail;
                md.Subject = subject;

                MailMessage message = md.CreateMailMessage(builder.ToString(), replacementList, new LiteralControl());
                // The rendered body is kept in content so that a later failure stores the merged
                // HTML rather than the raw template.
                content = message.Body;

                
                AlternateView plainViews = AlternateView.CreateAlternateViewFromString(message.Body, null, "Text/html");
                myMessage.AlternateViews.Add(plainViews);

                SmtpClient mailclient = new SmtpClient();
                mailclient = GetSmtpClient(""); 
                mailclient.Send(myMessage);
                System.Threading.Thread.Sleep(1);
                retValue = true;
                
                 // errorText is an out parameter, so it is set on both exits: empty after a
                 // successful send, and the exception message otherwise.
                 errorText = string.Empty;
            }
            catch (Exception ex)
            {
                // Saves the failed send with status Failed_AdditionSMTP, the rendered body, the
                // template's raw TextContent, the recipient text, the template sender and subject,
                // and PanelistCampaignID as ReferenceID. EmailsFailedGet can later return it for
                // resending, and EmailsFailedSave logs and absorbs its own errors.
                EmailsFailedSave(content, templateObj.TextContent, builder.ToStringSafe(), templateObj.Sender, PanelistCampaignID, templateObj.Subject);

                errorText = ex.Message;
                return false;
            }
            return retValue;
        }
        /*smtp mail internal end*/

        /*smtp mailfaq start*/
        public bool SendMailFAQ(string tomail, string subject, string planText, EmailTemplate templateObj, ListDictionary replacementList)
        {
            // Follows the same two-view template flow as the strGuid overload, but for a single
            // recipient. The caller's subject replaces the template subject on both messages, and
            // the body file is chosen by the template name with spaces removed.
            bool retValue = false;
            UserManager um = new UserManager();
            EmailTemplateManager etm = new EmailTemplateManager();
            SmtpClient mailclient = new SmtpClient();
            string content = string.Empty;
            try
            {

                string sender = templateObj.Sender;
                string templatename = templateObj.TemplateName;
                MailMessage myMessage = new MailMessage();
                if (sender == "")
                    myMessage.From = new MailAddress("test.account@sender.example");
                else
                    myMessage.From = new MailAddress(sender);

                myMessage.Subject = subject;
                myMessage.To.Add(tomail);

                StringBuilder builder = new StringBuilder();
                builder.Append(tomail);

                AlternateView plainView = AlternateView.CreateAlternateViewFromString(planText, null, "text/plain");


                myMessage.AlternateViews.Add(plainView);

                // For example, a template named "Help Desk" reads
                // <filepath>\htmlfile\HelpDesk.html.
                string bodyfilename = templatename.Replace(" ", "").Trim() + ".html";
                MailDefinition md = new MailDefinition();

                string htmlfilepath = ConfigurationManager.AppSettings["filepath"];
                htmlfilepath = htmlfilepath + "\\htmlfile\\";
                md.BodyFileName = htmlfilepath + bodyfilename;

                md.IsBodyHtml = true;
                md.From = myMessage.From.ToStringSafe();
                md.Subject = subject;

                MailMessage message = md.CreateMailMessage(builder.ToString(), replacementList, new LiteralControl());
                AlternateView plainViews = AlternateView.CreateAlternateViewFromString(message.Body, null, "Text/html");
     
                myMessage.AlternateViews.Add(plainViews);

                mailclient = GetSmtpClient("");
                mailclient.Send(myMessage);
                System.Threading.Thread.Sleep(1);
                retValue = true;
            }
            catch (Exception ex)
            {
                Exception faqEx = new Exception(ex.Message + content);
                ExceptionLogger.Log(ex);
                return false;
            }
            return retValue;
        }
        /// <summary>
        /// Sends plain text only, with no template file and no default sender. An empty or null
        /// sender makes the MailAddress constructor throw, which ends in a logged false.
        /// </summary>
        public bool SendFAQMail(string tomail,  string subject,string plainText,string sender) {
            bool retValue = false;
            try
            {

                MailMessage myMessage = new MailMessage();
                myMessage.From = new MailAddress(sender);

                myMessage.Subject = subject;

                myMessage.To.Add(tomail);

                AlternateView plainView = AlternateView.CreateAlternateViewFromString(plainText, null, "text/plain");

                myMessage.AlternateViews.Add(plainView);

                SmtpClient mailclient = new SmtpClient();
                mailclient = GetSmtpClient(""); 
                mailclient.Send(myMessage);
                System.Threading.Thread.Sleep(1);
                retValue = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                return false;
            }
            return retValue;
        }
        /*smtp mailfaq end*/

        public bool SendMailPE(string tomail, string planText, Emails emails, ListDictionary replacementList)
        {
            // Runs the template flow keyed on an Emails record instead of an EmailTemplate.
            // Subject and sender come from the record, and the body file is the record's Name with
            // spaces removed plus .html, which is the same name GenerateEmail(Emails) writes.
            bool retValue = false;
            try
            {
                string subject = emails.Subject;
                string sender = emails.Sender;

                MailMessage myMessage = new MailMessage();
                if (sender == "")
                    myMessage.From = new MailAddress("test.account@sender.example");
                else
                    myMessage.From = new MailAddress(sender);

                myMessage.Subject = subject;
                myMessage.To.Add(tomail);

                StringBuilder builder = new StringBuilder();
                builder.Append(tomail);

                AlternateView plainView = AlternateView.CreateAlternateViewFromString(planText, null, "text/plain");
                myMessage.AlternateViews.Add(plainView);

                string bodyfilename = emails.Name.Replace(" ", "").Trim() + ".html";
                MailDefinition md = new MailDefinition();

                string htmlfilepath = ConfigurationManager.AppSettings["filepath"];
                htmlfilepath = htmlfilepath + "\\htmlfile\\";
                md.BodyFileName = htmlfilepath + bodyfilename;

                md.IsBodyHtml = true;
                // Only the rendered Body of this MailDefinition message reaches the sent mail, so
                // its From value does not become the sender.
                md.From = tomail;
                md.Subject = subject;

                MailMessage message = md.CreateMailMessage(builder.ToString(), replacementList, new LiteralControl());
                AlternateView plainViews = AlternateView.CreateAlternateViewFromString(message.Body, null, "Text/html");
                myMessage.AlternateViews.Add(plainViews);

                SmtpClient mailclient = new SmtpClient();
                mailclient = GetSmtpClient("");
                mailclient.Send(myMessage);
                System.Threading.Thread.Sleep(1);
                retValue = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                return false;
            }
            return retValue;
        }

        #region Common Methods

        /// <summary>
        /// Writes emails.Content as &lt;filepath&gt;\htmlfile\&lt;Name without spaces&gt;.html,
        /// replacing any existing file, and then opens it. A name that resolves outside the folder
        /// is refused with an ArgumentException, and every exception is logged and rethrown.
        /// </summary>
        public bool GenerateEmail(Emails emails)
        {
            string filepath = ConfigurationManager.AppSettings["filepath"];
            string markupValue = string.Empty;
            try
            {

                filepath = filepath + "\\htmlfile\\";
                string folder = filepath;
                // folder already ends with a separator, so this adds a second one.
                // Path.GetFullPath inside IsInsideFolder collapses it, and the check still passes
                // for an ordinary name such as "News Letter", which becomes NewsLetter.html.
                filepath = filepath + "\\" + emails.Name.Replace(" ", "").Trim() + ".html";
                if (!IsInsideFolder(folder, filepath))
                    throw new ArgumentException("Invalid email name.");
                FileInfo fi = new FileInfo(filepath);
                // Both branches leave a freshly written file holding the current content. An
                // existing file is deleted first and then written again.
                if (fi.Exists == false)
                {
                    markupValue = filepath;
                    File.WriteAllText(markupValue, emails.Content.ToString());
                    // Process.Start hands the file path to the operating system shell, which opens
                    // it with the default handler for .html on the machine running this code.
                    System.Diagnostics.Process.Start(markupValue);
                }
                else
                {
                    fi.Delete();
                    markupValue = filepath;
                    File.WriteAllText(markupValue, emails.Content.ToString());
                    System.Diagnostics.Process.Start(markupValue);
                }

                return true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
        }

        /// <summary>
        /// Writes Content as &lt;htmlfilepath&gt;\htmlfile\&lt;Name without spaces&gt;.html,
        /// replacing any existing file, but without opening it. The base folder comes from the
        /// caller instead of the app setting, and escaping names are refused and rethrown as in the
        /// other overload.
        /// </summary>
        public bool GenerateEmail(string Name, string Content, string htmlfilepath)
        {
            string markupValue = string.Empty;
            try
            {
                // folder has no trailing separator here; IsInsideFolder appends one before
                // comparing, so the check works the same as in the other overload.
                htmlfilepath = htmlfilepath + "\\htmlfile";
                string folder = htmlfilepath;
                htmlfilepath = htmlfilepath + "\\" + Name.Replace(" ", "").Trim() + ".html";
                if (!IsInsideFolder(folder, htmlfilepath))
                    throw new ArgumentException("Invalid email name.");
                FileInfo fi = new FileInfo(htmlfilepath);
                if (fi.Exists == false)
                {
                    markupValue = htmlfilepath;
                    File.WriteAllText(markupValue, Content.ToString());
                }
                else
                {
                    fi.Delete();
                    markupValue = htmlfilepath;
                    File.WriteAllText(markupValue, Content.ToString());
                }

                return true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
        }

        /// <summary>
        /// Deletes &lt;filepath&gt;\htmlfile\&lt;name without spaces&gt;.html. It returns true only
        /// when a file was actually removed, and false both when the name resolves outside the
        /// folder and when no such file exists.
        /// </summary>
        public bool DeleteGeneratedMail(string name)
        {
            string filepath = ConfigurationManager.AppSettings["filepath"];
            string markupValue = string.Empty;
            try
            {

                filepath = filepath + "\\htmlfile\\";
                string folder = filepath;
                filepath = filepath + name.Replace(" ", "").Trim() + ".html";
                if (!IsInsideFolder(folder, filepath))
                    return false;
                FileInfo fi = new FileInfo(filepath);
                if (fi.Exists == true)
                {
                    fi.Delete();
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
        }

        /// <summary>
        /// Compares full paths after normalising, with the folder forced to end in one separator
        /// and the comparison case-insensitive. For example, folder C:\app\htmlfile and name "..\x"
        /// give C:\app\x.html, which fails the test. A sibling such as C:\app\htmlfile2\a.html also
        /// fails, because the root is compared as C:\app\htmlfile\.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A non-empty server name returns a client set only to that host, with no port, SSL or
        /// credentials applied. An empty or null name builds a client from the shared PMSLIBCommon
        /// mail setting strings as they currently stand, without reloading them.
        /// </summary>
        public static SmtpClient GetSmtpClient(string SMTPServer)
        {
            if (!string.IsNullOrEmpty(SMTPServer))
                return new SmtpClient(SMTPServer);

            // Amazon SES on port 587 with SSL is the starting point. It stays in effect unless a
            // five-entry settings string overrides individual values below.
            SmtpClient mailclient = new SmtpClient();
            mailclient.Host = "email-smtp.us-east-1.amazonaws.com";
            mailclient.Port = 587;
            mailclient.UseDefaultCredentials = false;
            mailclient.EnableSsl = true;

            string username = string.Empty;
            string password = string.Empty;
            string settingValue = string.Empty;          

            // InterlAppMailSetting wins over PanelStationMailSetting when both are non-empty. When
            // UseTestMailSetting is true, TestMailSetting replaces whichever one was chosen.
            if (System.PMSLIBCommon.InterlAppMailSetting != string.Empty)
            {
                settingValue = System.PMSLIBCommon.InterlAppMailSetting;
            }
            else if (System.PMSLIBCommon.PanelStationMailSetting != string.Empty)
            {
                settingValue = System.PMSLIBCommon.PanelStationMailSetting;
            }

            if (System.PMSLIBCommon.UseTestMailSetting)
            {
                // test value getting.
                settingValue = System.PMSLIBCommon.TestMailSetting;
            }

            // The expected form is five Key:Value pairs separated by semicolons. For example,
            // "Host:h;Port:25;Username:u;Password:p;EnableSsl:false" sets all five values.
            string[] settings = settingValue.Split(';');

            // Any other entry count leaves the default host, port and SSL in place and the
            // username and password empty. A trailing semicolon adds an empty sixth entry and so
            // also fails this test.
            if (settings.Length == 5)
            {
                foreach (var item in settings)
                {
                    // Each entry is split on ':' and only parts 0 and 1 are used, so a value
                    // containing a colon is cut at that colon. Keys are matched with Contains, so
                    // a key such as SmtpHost also counts as Host.
                    if (item.Split(':').GetValue(0).ToString().Contains("Host"))
                    {
                        mailclient.Host = item.Split(':').GetValue(1).ToString();
                    }
                    else if (item.Split(':').GetValue(0).ToString().Contains("Port"))
                    {
                        mailclient.Port = (item.Split(':').GetValue(1)).ToIntSafe();
                    }
                    else if (item.Split(':').GetValue(0).ToString().Contains("Username"))
                    {
                        username = item.Split(':').GetValue(1).ToString();
                    }
                    else if (item.Split(':').GetValue(0).ToString().Contains("Password"))
                    {
                        password = item.Split(':').GetValue(1).ToString();
                    }
                    else if (item.Split(':').GetValue(0).ToString().Contains("EnableSsl"))
                    {
                        mailclient.EnableSsl = (item.Split(':').GetValue(1)).ToBooleanSafe();
                    }
                }
            }

            // Credentials are always attached, using empty strings when no usable settings string
            // was found.
            mailclient.Credentials = new System.Net.NetworkCredential(username, password);

            return mailclient;
        }

        /// <summary>
        /// A non-empty server name returns a bare client for that host. Otherwise the client is
        /// fixed to Gmail's SMTP host on port 587 with SSL, using the account name and password
        /// written in this method; nothing here reads settings.
        /// </summary>
        public static SmtpClient GetGmailClient(string SMTPServer)
        {
            if (!string.IsNullOrEmpty(SMTPServer))
                return new SmtpClient(SMTPServer);

            SmtpClient mailclient = new SmtpClient();
            mailclient.Host = "smtp.gmail.com";
            mailclient.Port = 587;
            mailclient.UseDefaultCredentials = false;
            mailclient.EnableSsl = true;

            string username = "mailer.user";
            string password = "<GMAIL_PASSWORD>";
            mailclient.Credentials = new System.Net.NetworkCredential(username, password);

            return mailclient;
        }

        /// <summary>
        /// Saves an email communique row through dbo.EmailCommuniqueSave and returns the first cell
        /// of the first result row converted with ToIntSafe, or 0 when no row comes back. Database
        /// errors are logged and rethrown.
        /// </summary>
        public int EmailCommuniqueSave(int createdBy, byte marketId, int EmailCommuniqueid)
        {
            int result = 0;
            try
            {
                // CreatedDate is the local time of the machine running this code, taken with
                // DateTime.Now, not the database server's clock.
                SqlParameter[] parameters = { new SqlParameter("@ID",EmailCommuniqueid) , new SqlParameter("@MarketId", marketId)
                                     , new SqlParameter("@CreatedBy", createdBy), new SqlParameter("@CreatedDate", DateTime.Now) };

                SqlCommand cmd = new SqlCommand("dbo.EmailCommuniqueSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parameters);

                DataTable dtResult = new DataTable();
                SqlHelper objHelper = new SqlHelper();
                dtResult = objHelper.GetDataTable(cmd);
                if (dtResult != null && dtResult.Rows.Count > 0)
                {
                    result = dtResult.Rows[0][0].ToIntSafe();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Records one recruitment email outcome per address and campaign through
        /// dbo.Recruitmentemailsave. It returns the scalar result converted with ToIntSafe, and
        /// errors are logged and rethrown. errormessage defaults to an empty string rather than
        /// null, so the parameter is always sent.
        /// </summary>
        public int RecruitmentEmailSave(string Email,int Panelistcampaignid,bool issent, string errormessage="") {
            int result = 0;
            try
            {
                SqlParameter[] parameters = { new SqlParameter("@Email",Email) , new SqlParameter("@PanelistCampaignID", Panelistcampaignid)
                                    ,new SqlParameter("@Issent",issent),new SqlParameter("@Errormessage",errormessage) };

                SqlCommand cmd = new SqlCommand("dbo.Recruitmentemailsave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parameters);
        
                SqlHelper objHelper = new SqlHelper();
                result = objHelper.ExecuteScalar(cmd).ToIntSafe();
               
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Updates the sent flag and error text for a panelist campaign through
        /// dbo.UpdateRecruitmentEmailstatus. It returns the bool from SqlHelper.ExecuteQuery, and
        /// exceptions are logged and rethrown.
        /// </summary>
        public bool UpdateRecruitmentEmailstatus(int Panelistcampaignid, bool issent, string errormessage = "")
        {
            bool result;
            try
            {
                SqlParameter[] parameters = { new SqlParameter("@PanelistCampaignID", Panelistcampaignid)
                                    ,new SqlParameter("@Issent",issent),new SqlParameter("@Errormessage",errormessage) };

                SqlCommand cmd = new SqlCommand("dbo.UpdateRecruitmentEmailstatus");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parameters);
                SqlHelper objHelper = new SqlHelper();
                result = objHelper.ExecuteQuery(cmd);
               
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Links a set of panelists to a communique in one call, with the DataTable passed as a
        /// table-valued parameter. Its columns must line up with the table type that
        /// dbo.EmailCommuniquePanelistSave expects. The first result cell is returned, or 0 when
        /// there are no rows.
        /// </summary>
        public int EmailCommuniquePanelistSave(int emailCommuniqueID, DataTable dtPanelistIDs)
        {
            int result = 0;
            try
            {
                SqlParameter[] parameters = { new SqlParameter("@EmailCommuniqueID", emailCommuniqueID) , new SqlParameter("@dtPanelistIDs", dtPanelistIDs) };
                // Structured marks the DataTable as a table-valued parameter, so it is sent to SQL
                // Server as rows rather than as a scalar value.
                parameters[1].SqlDbType = SqlDbType.Structured;

                SqlCommand cmd = new SqlCommand("dbo.EmailCommuniquePanelistSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parameters);

                DataTable dtResult = new DataTable();
                SqlHelper objHelper = new SqlHelper();
                dtResult = objHelper.GetDataTable(cmd);
                if (dtResult != null && dtResult.Rows.Count > 0)
                {
                    result = dtResult.Rows[0][0].ToIntSafe();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Schedule-driven send in which the caller supplies the SMTP client and the base folder,
        /// so nothing here reads the filepath app setting or builds a client. Unlike the template
        /// overloads above, failures are logged and rethrown rather than turned into false.
        /// </summary>
        public bool SendMail(string tomail, string planText, EmailScheduleData emails, ListDictionary replacementList, SmtpClient smtp, string htmlfilepath)
        {
            bool retValue = false;

            StringBuilder builder = new StringBuilder();
            builder.Append(tomail);
            try
            {
                MailMessage myMessage = new MailMessage();
                myMessage.From = new MailAddress(emails.emailSender.SenderEmail);

                myMessage.Subject = emails.Subject;

                // tomail is trimmed before use, both here and for the MailDefinition recipients,
                // so surrounding spaces from a schedule list do not break address parsing.
                myMessage.To.Add(tomail.Trim());

                AlternateView plainView = AlternateView.CreateAlternateViewFromString(planText, null, "text/plain");
                myMessage.AlternateViews.Add(plainView);

                string bodyfilename = emails.Name.Replace(" ", "").Trim() + ".html";
                MailDefinition md = new MailDefinition();
                // The template is read from the htmlfile folder under the caller's htmlfilepath.
                // For example, base D:\site with Name "Reminder One" reads
                // D:\site\htmlfile\ReminderOne.html.
                htmlfilepath = htmlfilepath + "\\htmlfile\\";
                md.BodyFileName = htmlfilepath + bodyfilename;

                md.IsBodyHtml = true;
                md.From = tomail.Trim();
                md.Subject = emails.Subject;

                MailMessage message = md.CreateMailMessage(builder.ToString().Trim(), replacementList, new LiteralControl());
                AlternateView plainViews = AlternateView.CreateAlternateViewFromString(message.Body, null, "Text/html");
                myMessage.AlternateViews.Add(plainViews);

                // smtp belongs to the caller and is neither created nor disposed here, so one
                // client can serve a whole batch of calls.
                smtp.Send(myMessage);
                System.Threading.Thread.Sleep(1);
                retValue = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return retValue;
        }


        /// <summary>
        /// Same as the previous overload, except that the body file is TemplateName plus .html,
        /// used as given with spaces kept. SendMails calls this overload whenever it receives an
        /// SMTP client.
        /// </summary>
        public bool SendMail(string tomail, string planText, EmailScheduleData emails, ListDictionary replacementList, SmtpClient smtp, string htmlfilepath,string TemplateName)
        {
            bool retValue = false;

            StringBuilder builder = new StringBuilder();
            builder.Append(tomail);
            try
            {
                MailMessage myMessage = new MailMessage();
                myMessage.From = new MailAddress(emails.emailSender.SenderEmail);

                myMessage.Subject = emails.Subject;

                myMessage.To.Add(tomail.Trim());

                AlternateView plainView = AlternateView.CreateAlternateViewFromString(planText, null, "text/plain");
                myMessage.AlternateViews.Add(plainView);

                string bodyfilename = TemplateName + ".html";
                MailDefinition md = new MailDefinition();
                htmlfilepath = htmlfilepath + "\\htmlfile\\";
                md.BodyFileName = htmlfilepath + bodyfilename;

                md.IsBodyHtml = true;
                // md.From is the scheduled sender here, but only the rendered Body of md's message
                // reaches the mail that is sent.
                md.From = emails.emailSender.SenderEmail;
                md.Subject = emails.Subject;

                MailMessage message = md.CreateMailMessage(builder.ToString().Trim(), replacementList, new LiteralControl());
                AlternateView plainViews = AlternateView.CreateAlternateViewFromString(message.Body, null, "Text/html");
                myMessage.AlternateViews.Add(plainViews);

                smtp.Send(myMessage);
                System.Threading.Thread.Sleep(1);
                retValue = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return retValue;
        }

        /// <summary>
        /// Resends a stored EmailFailed row exactly as saved, with no template file and no
        /// replacements. Its TextContent becomes the only view of the mail, marked as HTML.
        /// Failures are logged and give false; nothing is rethrown.
        /// </summary>
        public bool SendMail(EmailFailed email, string htmlfilepath,string TemplateName)
        {
            bool retValue = false;

            try
            {
                // The EmailSender overload applies: a row with no matched sender gets the default
                // client built from the settings strings.
                SmtpClient smtp = this.GetSmtpClient(email.emailSender);



                MailMessage myMessage = new MailMessage();
               
                AlternateView plainViews = AlternateView.CreateAlternateViewFromString(email.TextContent, null, "Text/html");
                myMessage.AlternateViews.Add(plainViews);

                // The sender comes from the matched EmailSender record when there is one, and
                // otherwise from the Sender text stored on the row.
                myMessage.From = new MailAddress((email.emailSender?.SenderEmail ?? email.Sender).Trim());

                myMessage.Subject = email.MailSubject.Trim();

                myMessage.To.Add(email.ToMail.Trim());             

                smtp.Send(myMessage);
                System.Threading.Thread.Sleep(1);
      
                retValue = true;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return retValue;
        }

        /// <summary>
        /// Builds a client from one EmailSender record's host, port, SSL flag and credentials. A
        /// null record falls back to GetDefaultSmtpClient, so resends of rows without a matched
        /// sender still go out through the configured settings.
        /// </summary>
        public SmtpClient GetSmtpClient(EmailSender emailSender)
        {
            SmtpClient _smtpClient = null;
            if (emailSender == null)
            {
                _smtpClient = GetDefaultSmtpClient();
            }
            else
            {
                _smtpClient = new SmtpClient();
                _smtpClient.Host = emailSender.Host;
                _smtpClient.Port = emailSender.Port;
                _smtpClient.UseDefaultCredentials = emailSender.UseDefaultCredentials;
                _smtpClient.EnableSsl = emailSender.EnableSSL;
                _smtpClient.Credentials = new System.Net.NetworkCredential(emailSender.UserName, emailSender.Password);
            }
            return _smtpClient;
        }

        /// <summary>
        /// Works like the static GetSmtpClient(""), but first reloads the interlinked-app, test and
        /// use-test values into PMSLIBCommon through System.Common.GetSettingValue. The choice is
        /// therefore made on fresh settings.
        /// </summary>
        public SmtpClient GetDefaultSmtpClient()
        {
            // No host or port is set before parsing. Unless a five-entry string supplies them,
            // they stay at whatever SmtpClient's parameterless constructor picks up from the
            // application's mailSettings configuration.
            SmtpClient mailclient = new SmtpClient();
            string username = string.Empty;
            string password = string.Empty;
            string settingValue = string.Empty;

            // These assignments update shared PMSLIBCommon values, so a later call to the static
            // GetSmtpClient also sees the reloaded settings. PanelStationMailSetting is not
            // reloaded here and keeps whatever value it already had.
            PMSLIBCommon.InterlAppMailSetting = System.Common.GetSettingValue("InterlAppMailSetting");
            PMSLIBCommon.TestMailSetting = System.Common.GetSettingValue("TestMailSetting");
            PMSLIBCommon.UseTestMailSetting = System.Common.GetSettingValue("UseTestMailSetting").ToBooleanSafe();

            if (PMSLIBCommon.InterlAppMailSetting != string.Empty)
            {
                settingValue = PMSLIBCommon.InterlAppMailSetting;
            }
            else if (PMSLIBCommon.PanelStationMailSetting != string.Empty)
            {
                settingValue = PMSLIBCommon.PanelStationMailSetting;
            }

            if (PMSLIBCommon.UseTestMailSetting)
            {
                // test value getting.
                settingValue = PMSLIBCommon.TestMailSetting;
            }

            // Parsing follows the same five-entry Key:Value rule as the static GetSmtpClient. Any
            // other count leaves the host and port from configuration and sends empty credentials.
            string[] settings = settingValue.Split(';');

            if (settings.Length == 5)
            {
                foreach (var item in settings)
                {
                    if (item.Split(':').GetValue(0).ToString().Contains("Host"))
                    {
                        mailclient.Host = item.Split(':').GetValue(1).ToString();
                    }
                    else if (item.Split(':').GetValue(0).ToString().Contains("Port"))
                    {
                        mailclient.Port = (item.Split(':').GetValue(1)).ToIntSafe();
                    }
                    else if (item.Split(':').GetValue(0).ToString().Contains("Username"))
                    {
                        username = item.Split(':').GetValue(1).ToString();
                    }
                    else if (item.Split(':').GetValue(0).ToString().Contains("Password"))
                    {
                        password = item.Split(':').GetValue(1).ToString();
                    }
                    else if (item.Split(':').GetValue(0).ToString().Contains("EnableSsl"))
                    {
                        mailclient.EnableSsl = (item.Split(':').GetValue(1)).ToBooleanSafe();
                    }
                }
            }

            mailclient.Credentials = new System.Net.NetworkCredential(username, password);

            return mailclient;
        }

        /// <summary>
        /// Stores failed emails in bulk through EmailFailedSave. It returns 1 when the call
        /// completes and 0 when it throws, in which case the error is logged and not rethrown.
        /// </summary>
        public int EmailsFailedSave(List<EmailFailed> lstEmailFailed)
        {

            int result = 0;
            DataTable dtEmailsFailed = lstEmailFailed.ConvertToDataTable();
            // The column at index 10 of the table that ConvertToDataTable builds from EmailFailed
            // is dropped, so the remaining columns line up with the @TypeEmailFailed table type.
            // This line sits outside the try, so a table with fewer than eleven columns throws to
            // the caller.
            dtEmailsFailed.Columns.RemoveAt(10);
            try
            {
                SqlParameter pEmailFailed = new SqlParameter("@TypeEmailFailed", dtEmailsFailed);
                pEmailFailed.SqlDbType = SqlDbType.Structured;

                SqlCommand cmd = new SqlCommand("EmailFailedSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(pEmailFailed);
                SqlHelper objHElper = new SqlHelper();
                objHElper.ExecuteQuery(cmd);
                result = 1;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return result;
        }

        /// <summary>
        /// Updates the status of failed emails in bulk through EmailFailedStatusSave, passing every
        /// column ConvertToDataTable produces. It returns 1 on completion and 0 after a logged
        /// error.
        /// </summary>
        public int UpdateEmailFailedStatus(List<EmailFailedStatus> lstEmailFailed)
        {
            int result = 0;
            DataTable dtEmailsFailed = lstEmailFailed.ConvertToDataTable();

            try
            {
                SqlParameter pEmailFailed = new SqlParameter("@TypeEmailFailedStatus", dtEmailsFailed);
                pEmailFailed.SqlDbType = SqlDbType.Structured;

                SqlCommand cmd = new SqlCommand("EmailFailedStatusSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(pEmailFailed);
                SqlHelper objHElper = new SqlHelper();
                objHElper.ExecuteQuery(cmd);
                result = 1;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return result;
        }

        /// <summary>
        /// Wraps one failed send in a single-item list for the bulk save and returns its 1 or 0
        /// result. Errors are logged rather than thrown, which lets callers run this from inside
        /// their own catch blocks.
        /// </summary>
        public int EmailsFailedSave(string Content, string TextContent, string ToMail, string Sender, int ReferenceID, string Subject)
        {
            int result = 0;
            DataTable dt = new DataTable();
            try
            {
                // ID 0 and SendOccurrence 0 mark a new row that has not been resent yet. The
                // status is always Failed_AdditionSMTP, and ReferenceID holds whatever reference
                // the caller passes, such as a panelist campaign ID.
                EmailFailed obj = new EmailFailed()
                {
                    ID = 0,
                    Content = Content,
                    TextContent = TextContent,
                    ToMail = ToMail,
                    Sender = Sender,
                    ReferenceID = ReferenceID,
                    StatusId = (byte)Enumerations.EmailStatus.Failed_AdditionSMTP,
                    SendOccurrence = 0,
                    MailSubject = Subject
                };
                List<EmailFailed> lstEmailFailed = new List<EmailFailed>() { obj };
                result = EmailsFailedSave(lstEmailFailed);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return result;
        }

        /// <summary>
        /// Reads failed emails with the given status from EmailFailedGetWithSender, which returns
        /// two result tables: the failed rows first and the sender records second. It returns null
        /// rather than an empty list when there are no rows, and database errors are logged and
        /// rethrown.
        /// </summary>
        public List<EmailFailed> EmailsFailedGet(Enumerations.EmailStatus status)
        {
            List<EmailFailed> lstemailsFailed = null;
            try
            {
                SqlHelper objHelper = new SqlHelper();
                SqlCommand cmd = new SqlCommand("EmailFailedGetWithSender");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@StatusId", (int)status));

                DataSet ds = objHelper.GetDataSet(cmd);

                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    lstemailsFailed = ds.Tables[0].ConvertToList<EmailFailed>();

                    if (lstemailsFailed != null && lstemailsFailed.Count > 0)
                    {
                        if (ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                        {
                            List<EmailSender> lstEmailSender = ds.Tables[1].ConvertToList<EmailSender>();
                            foreach (var esdRow in lstemailsFailed)
                            {
                                // Each row is matched to the first sender whose SenderEmail
                                // exactly equals the row's Sender. With no match, emailSender
                                // stays null, and the resend later uses the default SMTP client.
                                esdRow.emailSender = lstEmailSender.Find(p => p.SenderEmail == esdRow.Sender);
                            }
                        }

                    }
                }


            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return lstemailsFailed;

        }

        /// <summary>
        /// Sends one scheduled mail. With an SMTP client, it renders the named template file;
        /// without one, it sends through SES and reports the SES message id through MessageId.
        /// MessageId stays empty on the SMTP path, and errors on either path are logged and
        /// rethrown.
        /// </summary>
        public bool SendMails(string tomail, string planText, EmailScheduleData emails, ListDictionary replacementList, SmtpClient smtp, string htmlfilepath, string TemplateName, out string MessageId,AWSCredential awsCredential=null)
        {
            MessageId = string.Empty;
            try
            {
                if (smtp != null)
                {
                    return SendMail(tomail, planText, emails, replacementList, smtp, htmlfilepath, TemplateName);
                }
                else
                {
                    bool retvalue = false;
                    string messageid = string.Empty;
                    // On the SES path, planText is sent as the HTML body and emails.SenderEmail as
                    // the source, with no template file or replacements applied. awsCredential
                    // falls back to the stored defaults when it is null.
                    Amazon.SimpleEmail.Model.SendEmailResponse response = (dynamic)SendMailByAmazonAWS(tomail, emails.Subject, planText, out messageid, emails.SenderEmail, awsCredential: awsCredential);
                    MessageId = messageid;
                    // True only when SES returns a non-empty message id. If SendMailByAmazonAWS
                    // returns null, this member access throws, and the catch below logs and
                    // rethrows the exception.
                    if (response.SendEmailResult.MessageId != string.Empty)
                    {
                        retvalue = true;
                    }

                    return retvalue;
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
        }

        /// <summary>
        /// Sends one HTML message through SES and returns the SendEmailResponse as an object. It
        /// returns null when no usable key pair is available or when an error other than a
        /// rejection occurs; a rejected message is rethrown unlogged so the caller can tell a
        /// refusal apart from other failures.
        /// </summary>
        public object SendMailByAmazonAWS(string mailTo, string subject, string content, out string MessageId, string senderEmail = "", string returnEmail = "", AWSCredential awsCredential = null)
        {
            Amazon.SimpleEmail.Model.SendEmailResponse response = null;
            MessageId = string.Empty;
            try
            {
                if (awsCredential == null)
                     awsCredential = GetDefaultAWSCredential();

                // Both keys must be present for anything to be sent; otherwise the method returns
                // null and MessageId stays empty.
                if (awsCredential != null && !string.IsNullOrEmpty(awsCredential.AWSAccessKey) && !string.IsNullOrEmpty(awsCredential.AWSSecretKey))
                {
                    senderEmail = string.IsNullOrEmpty(senderEmail) ? awsCredential.AWSDefaultEmailSender : senderEmail;
                    // Return path precedence is the explicit returnEmail, then the credential's
                    // AWSReturnEmail, then the resolved sender. For example, with no returnEmail
                    // and an empty AWSReturnEmail, bounces go back to the sender address.
                    returnEmail = string.IsNullOrEmpty(returnEmail) ? (string.IsNullOrEmpty(awsCredential.AWSReturnEmail) ? senderEmail : awsCredential.AWSReturnEmail) : returnEmail;

                    // The using block disposes the SES client after this single request.
                    using (var client = new Amazon.SimpleEmail.AmazonSimpleEmailServiceClient(awsCredential.AWSAccessKey, awsCredential.AWSSecretKey))
                    {
                        var sendRequest = new Amazon.SimpleEmail.Model.SendEmailRequest()
                          .WithDestination(new Amazon.SimpleEmail.Model.Destination() { ToAddresses = { mailTo } })
                          .WithSource(senderEmail)
                          .WithReturnPath(returnEmail)
                          .WithMessage(new Amazon.SimpleEmail.Model.Message(new Amazon.SimpleEmail.Model.Content(subject), new Amazon.SimpleEmail.Model.Body().WithHtml(new Amazon.SimpleEmail.Model.Content(content))));

                        response = client.SendEmail(sendRequest);
                        MessageId = response.SendEmailResult.MessageId;
                    }
                }
            }
            catch (Amazon.SimpleEmail.Model.MessageRejectedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return response;
        }

        /// <summary>
        /// Builds a default SES credential. It returns null when the settings lookup finds nothing,
        /// and otherwise returns an object with the key pair set in this method, plus the sender
        /// and return addresses where enough settings came back.
        /// </summary>
        public AWSCredential GetDefaultAWSCredential()
        {
            AWSCredential objAWSCredential = null;
            try
            {
                // The four keys are requested together as one comma-separated string.
                List<Settings> lstSettings = EmailManager.GetSettings("AWSAccessKey,AWSSecretKey,AWSDefaultEmailSender,AWSReturnEmail");
                if (lstSettings != null && lstSettings.Count > 0)
                {
                    objAWSCredential = new AWSCredential();
                    // The access and secret keys are assigned from literals in this method, not
                    // taken from lstSettings.
                    objAWSCredential.AWSAccessKey = "<AWS_ACCESS_KEY>";
                    if (lstSettings.Count > 1)
                         objAWSCredential.AWSSecretKey = "<AWS_SECRET_KEY>";
                    // The sender and return addresses are taken by position, at indexes 2 and 3.
                    // This depends on the list coming back in the same order as the keys requested
                    // above, and a shorter list leaves the later fields unset.
                    if (lstSettings.Count > 2)
                        objAWSCredential.AWSDefaultEmailSender = lstSettings[2].Value.ToStringSafe();
                    if (lstSettings.Count > 3)
                        objAWSCredential.AWSReturnEmail = lstSettings[3].Value.ToStringSafe();
                }

                return objAWSCredential;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
        }

        /// <summary>
        /// Passes the whole key string, commas included, to
        /// SettingsManager.SettingsMultipleValueGet and returns its list unchanged. Errors are
        /// logged and rethrown.
        /// </summary>
        private static List<Settings> GetSettings(string Key)
        {
            SettingsManager objSettingP = null;
            Settings obj = null;
            try
            {
                objSettingP = new SettingsManager();
                obj = new Settings();
                obj.Key = Key;

                List<Settings> Objlist = null;
                Objlist = objSettingP.SettingsMultipleValueGet(obj);
                return Objlist;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
        }

        #endregion Common Methods

        #region Get Email Communiques
        /// <summary>
        /// Lists communiques for a market through dbo.EmailCommuniqueGet, optionally bounded by
        /// sent-from and sent-to dates passed as strings. Errors are logged and an empty DataTable
        /// is returned rather than thrown.
        /// </summary>
        public DataTable GetEamilCommuniques(int marketid, string fromdate, string todate)
        {
            DataTable dt = new DataTable();
            // Empty dates become null. A SqlParameter whose Value is null is not sent at all, so
            // the procedure applies its own default for that bound.
            if (string.IsNullOrEmpty(fromdate))
                fromdate = null;
            if (string.IsNullOrEmpty(todate))
                todate = null;
            try
            {
                SqlParameter[] parameters = { new SqlParameter("@MarketID", marketid) , new SqlParameter("@SentFrom", fromdate), new SqlParameter("@SentTo", todate) };

                SqlHelper objhelper = new SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailCommuniqueGet");
                cmd.Parameters.AddRange(parameters);
                cmd.CommandType = CommandType.StoredProcedure;
                dt = objhelper.GetDataTable(cmd);

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }

            return dt;
        }
        #endregion

        /// <summary>
        /// Logs a sent Emails record through dbo.EmailslogSave and returns the first result row
        /// mapped back to Emails. On any error, including an empty result where Rows[0] throws, it
        /// logs the error and returns a new blank Emails instead.
        /// </summary>
        public Emails EmailLogSave(Emails Object)
        {
            Emails emails = new Emails();
            try
            {
                SqlParameter[] param = { new SqlParameter("@ID",Object.ID), new SqlParameter("@Subject",Object.Subject),
                                       new SqlParameter("@Sender",Object.Sender),new SqlParameter("@Content",Object.Content),
                                       new SqlParameter("@SampleId",Object.SampleId),
                                       new SqlParameter("@SendOutPEId",Object.SendOutPEId),new SqlParameter("@CampaignId",Object.CampaignId),
                                       new SqlParameter("@IsScheduled",Object.IsScheduled),
                                       new SqlParameter("@CreatedBy",Object.CreatedBy),new SqlParameter("@CreatedDate",Object.CreatedDate),                                          
                                       new SqlParameter("@ModifiedBy",Object.ModifiedBy),new SqlParameter("@ModifiedDate",Object.ModifiedDate),
                                       new SqlParameter("@TemplateId",Object.TemplateId),new SqlParameter("@Name",Object.Name),
                                       new SqlParameter("@IsActive",Object.IsActive),new SqlParameter("@TextContent",Object.TextContent),
                                       new SqlParameter("@Category",Object.Category),new SqlParameter("@SampleReminderID",Object.SampleReminderID),new SqlParameter("@EmailCommuniqueID",Object.EmailCommuniqueID),
                                       new SqlParameter("@IncentiveBatchID",Object.IncentiveBatchID),new SqlParameter("@Projectid",Object.ProjectID),
                                       new SqlParameter("@SendOutReminderID",Object.SendOutReminderID)};

                SqlHelper objhelper = new SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailslogSave");
                cmd.Parameters.AddRange(param);
                cmd.CommandType = CommandType.StoredProcedure;
                DataTable dt = objhelper.GetDataTable(cmd);
                emails = dt.Rows[0].ConvertToEntity<Emails>();

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return emails;
        }

        /// <summary>
        /// Logs that a template was sent to a panelist by wrapping one Emailslog item with Id 0 for
        /// InsertEmailLog. As a side effect, that call stores the returned key in SourceId for a
        /// later EmailsStatus call on this instance.
        /// </summary>
        public int Emailslog(int PanelisID, int Templateid, int Templatetype)
        {
            int result = 0;
            try
            {
                Emailslog obj = new Emailslog()
                {
                    Id = 0,
                    Panelistid = PanelisID,
                    Templateid = Templateid,
                    Templatetype = Templatetype
                };
                List<Emailslog> lstEmailLog = new List<Emailslog>() { obj };
                result = InsertEmailLog(lstEmailLog);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return result;
        }

        /// <summary>
        /// Records a delivery status for a unique email id by wrapping one Emailstatus item for
        /// InsertEmailSent. That call pairs it with the SourceId left by the last Emailslog on this
        /// instance, or 0 if none ran.
        /// </summary>
        public int EmailsStatus(string UniqueId, int StatusId)

        {
            int result = 0;
            try
            {
                Emailstatus obj = new Emailstatus()
                {
                    Id = 0,
                    Uniqueid = UniqueId,
                    Status = StatusId
                };
                List<Emailstatus> lstEmailLog = new List<Emailstatus>() { obj };
                result = InsertEmailSent(lstEmailLog);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return result;
        }

        public int InsertEmailLog(List<Emailslog> lstEmailLog)
        {
            int result = 0;
            DataTable dtTemplateLog = lstEmailLog.ConvertToDataTable();
            try
            {
                SqlParameter paramOut = new SqlParameter("@SourceId", SqlDbType.Int);
                paramOut.Direction = ParameterDirection.Output;

                SqlCommand cmd = new SqlCommand("dbo.DMLEmailLog");
                cmd.CommandType = CommandType.StoredProcedure;
                // Because the value is a DataTable, the parameter type is inferred as Structured
                // without being set explicitly.
                cmd.Parameters.Add(new SqlParameter("@Emailslog", dtTemplateLog));
                cmd.Parameters.Add(paramOut);
                SqlHelper objHElper = new SqlHelper();
                bool retValue = objHElper.ExecuteQuery(cmd);
                result = 1;
                // Output parameters are only filled in after the command has run, so SourceId has
                // to be read after ExecuteQuery.
                SourceId = cmd.Parameters["@SourceId"].Value.ToIntSafe();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return result;
        }

        /// <summary>
        /// Sends the status rows to IsEmailSent together with the SourceId left by the last
        /// InsertEmailLog on this instance. It returns 1 on completion and 0 after a logged error.
        /// </summary>
        public int InsertEmailSent(List<Emailstatus> lstEmailLog)
        {
            int result = 0;
            DataTable dtTEmailSent = lstEmailLog.ConvertToDataTable();
            try
            {
                SqlParameter Source = new SqlParameter("@SourceId", SourceId);

                SqlCommand cmd = new SqlCommand("IsEmailSent");
                cmd.Parameters.Add(new SqlParameter("@Emailstatus", dtTEmailSent));
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(Source);
                SqlHelper objHElper = new SqlHelper();
                objHElper.ExecuteQuery(cmd);
                result = 1;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return result;
        }

        /// <summary>
        /// Marks an email as opened by calling IsEmailOpened with its unique id and status. It
        /// returns 1 on completion and 0 after a logged error, and it does not use SourceId.
        /// </summary>
        public int InsertEmailOpened(string UniqueId, int Status)
        {
            int result = 0;

            try
            {
                SqlParameter Source = new SqlParameter("@UniqueId", UniqueId);

                SqlCommand cmd = new SqlCommand("IsEmailOpened");
                cmd.Parameters.Add(new SqlParameter("@Status", Status));
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(Source);
                SqlHelper objHElper = new SqlHelper();
                objHElper.ExecuteQuery(cmd);
                result = 1;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return result;

        }

    }
}
