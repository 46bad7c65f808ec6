/*
 * Serializable record for one scheduled email, holding its subject, content bodies and sender
 * details, plus optional links to a sample, campaign, template, send-out, communique, reminder or
 * project.
 */
using System;
using PMSBL.Entity;
using System.Transactions;
using System.Collections.Concurrent;


namespace PMSBL.Entity
{
    [Serializable]
    public class EmailScheduleData
    {
        public int SchedulerId { get; set; }
        public int ID { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// The sender appears both as a full EmailSender and as the separate SenderEmail and
        /// SenderID strings; nothing here keeps them consistent.
        /// </summary>
        public EmailSender emailSender { get; set; }
        public string SenderEmail { get; set; }
        public string SenderID { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Each optional reference is Nullable&lt;int&gt;, so null marks an absent link, distinct
        /// from an ID of zero.
        /// </summary>
        public Nullable<int> SampleId { get; set; }
        public Nullable<int> CampaignId { get; set; }
        public Nullable<int> TemplateId { get; set; }
        public string Name { get; set; }
        public string TextContent { get; set; }
        public Nullable<int> SendOutPEId { get; set; }
        public Nullable<int> EmailCommuniqueID { get; set; }
        public Nullable<int> EmailType { get; set; }       
        public Nullable<int> SampleReminderID { get; set; }
        public Nullable<int> SendOutReminderID { get; set; }
        public Nullable<int> ProjectId { get; set; }
    }
}
