// Local stand-in for the Amazon SES v1 SDK members the code calls: the request and response
// shapes that AmazonSimpleEmailServiceClient hands to an SMTP server.
using System;
using System.Collections.Generic;

namespace Amazon.SimpleEmail.Model
{
    public class SendEmailRequest
    {
        public string Source { get; set; }

        public string ReturnPath { get; set; }

        public Destination Destination { get; set; }

        public Message Message { get; set; }

        public SendEmailRequest WithSource(string source)
        {
            Source = source;
            return this;
        }

        public SendEmailRequest WithReturnPath(string returnPath)
        {
            ReturnPath = returnPath;
            return this;
        }

        public SendEmailRequest WithDestination(Destination destination)
        {
            Destination = destination;
            return this;
        }

        public SendEmailRequest WithMessage(Message message)
        {
            Message = message;
            return this;
        }
    }

    public class Destination
    {
        public List<string> ToAddresses { get; set; } = new List<string>();
    }

    public class Message
    {
        public Message()
        {
        }

        public Message(Content subject, Body body)
        {
            Subject = subject;
            Body = body;
        }

        public Content Subject { get; set; }

        public Body Body { get; set; }
    }

    public class Content
    {
        public Content()
        {
        }

        public Content(string data)
        {
            Data = data;
        }

        public string Data { get; set; }
    }

    /// <summary>
    /// Only an HTML part is modelled; the SDK's Body also has a Text part.
    /// </summary>
    public class Body
    {
        public Content Html { get; set; }

        public Body WithHtml(Content html)
        {
            Html = html;
            return this;
        }
    }

    public class SendEmailResponse
    {
        public SendEmailResult SendEmailResult { get; set; }
    }

    public class SendEmailResult
    {
        public string MessageId { get; set; }
    }

    /// <summary>
    /// Raised when the SMTP server refuses a recipient.
    /// </summary>
    public class MessageRejectedException : Exception
    {
        public MessageRejectedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
