/*
 * Two serializable records: one carries a failed email's subject, content bodies, recipient and
 * sender settings, and the other pairs an ID with a status byte.
 */
using System;
using PMSBL.Entity;
using System.Collections.Concurrent;

namespace PMSBL.Entity
{
    [Serializable]
    public class EmailFailed
    {
        public int ID { get; set; }
        public int ReferenceID { get; set; }
        public string MailSubject { get; set; }
        public string Content { get; set; }
        public string TextContent { get; set; }
        public string ToMail { get; set; }
        public string Sender { get; set; }
        public Byte EmailTypeId { get; set; }
        /// <summary>
        /// SendOccurrence and StatusId are nullable, so a missing count or status reads as null
        /// rather than zero.
        /// </summary>
        public Int16? SendOccurrence { get; set; }
        public Byte? StatusId { get; set; }
        /// <summary>
        /// The full EmailSender object sits beside the Sender string, and nothing here keeps the
        /// two in step.
        /// </summary>
        public EmailSender emailSender { get; set; }
    }

    [Serializable]
    public class EmailFailedStatus
    {
        public int ID { get; set; }
        public Byte StatusId { get; set; }
    }

}
