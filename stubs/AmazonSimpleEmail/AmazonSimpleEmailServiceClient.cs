// Local stand-in for the Amazon SES v1 SDK members the code calls: instead of calling SES it
// hands the mail to an SMTP server (appSettings "SesSmtpHost"/"SesSmtpPort", default
// 127.0.0.1:2525).
using System;
using System.Configuration;
using System.Net.Mail;
using Amazon.SimpleEmail.Model;

namespace Amazon.SimpleEmail
{
    public class AmazonSimpleEmailServiceClient : IDisposable
    {
        /// <summary>
        /// The keys are accepted for the callers' sake; the SMTP server is not given them.
        /// </summary>
        public AmazonSimpleEmailServiceClient(string accessKey, string secretKey)
        {
        }

        /// <summary>
        /// Sends the HTML body to every ToAddresses entry. The return path becomes the envelope
        /// sender. A recipient the server refuses raises MessageRejectedException.
        /// </summary>
        public SendEmailResponse SendEmail(SendEmailRequest request)
        {
            string host = ConfigurationManager.AppSettings["SesSmtpHost"] ?? "127.0.0.1";
            int port = int.Parse(ConfigurationManager.AppSettings["SesSmtpPort"] ?? "2525");
            using (SmtpClient smtp = new SmtpClient(host, port))
            using (MailMessage mail = new MailMessage())
            {
                mail.From = new MailAddress(request.Source);
                if (!string.IsNullOrEmpty(request.ReturnPath))
                {
                    mail.Sender = new MailAddress(request.ReturnPath);
                }
                foreach (string address in request.Destination.ToAddresses)
                {
                    mail.To.Add(address);
                }
                mail.Subject = request.Message.Subject.Data;
                mail.Body = request.Message.Body.Html.Data;
                mail.IsBodyHtml = true;
                try
                {
                    smtp.Send(mail);
                }
                catch (SmtpFailedRecipientException ex)
                {
                    throw new MessageRejectedException(ex.Message, ex);
                }
            }
            return new SendEmailResponse { SendEmailResult = new SendEmailResult { MessageId = Guid.NewGuid().ToString() } };
        }

        public void Dispose()
        {
        }
    }
}
