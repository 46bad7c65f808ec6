using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// An email template with its sender, subject and body.
    /// </summary>
    [Serializable]
    public class EmailTemplate : BaseEntity
    {
        public string Content { get; set; }
        public string Sender { get; set; }
        public string Subject { get; set; }
        public string TemplateName { get; set; }
        public string TextContent { get; set; }
        public string Category { get; set; }
        public int? Market { get; set; }
        public int? CampaignId { get; set; }
    }
}
