/*
 * Carries one e-mail's text and sender, with the ids that tie it to a template, sample, project
 * and campaign; it has no behaviour of its own.
 */
using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// An email as sent and logged, with its template, sample and campaign links.
    /// </summary>
    [Serializable]
    public class Emails : BaseEntity
    {
        /// <summary>
        /// Non-nullable ids such as this one read 0 when never set. The nullable ids below keep
        /// null for an absent value, but here a zero cannot be told apart from no value.
        /// </summary>
        public int CampaignId { get; set; }
        public string Category { get; set; }
        public string Content { get; set; }
        public int? CriteriaOthersID { get; set; }
        public int? EmailCommuniqueID { get; set; }
        public int? EmailType { get; set; }
        public int IncentiveBatchID { get; set; }
        public bool IsScheduled { get; set; }
        public bool IsSent { get; set; }
        public string Name { get; set; }
        public int ProjectID { get; set; }
        public int SampleId { get; set; }
        public int? SampleReminderID { get; set; }
        public string Sender { get; set; }
        public int? SendOutPEId { get; set; }
        public int? SendOutReminderID { get; set; }
        public string Subject { get; set; }
        public int TemplateId { get; set; }
        public string TextContent { get; set; }
    }
}
