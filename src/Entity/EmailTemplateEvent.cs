/*
 * Pairs an event name and a table name with a template ID.
 */
namespace PMSBL.Entity
{
    public class EmailTemplateEvent : BaseEntity
    {
        public string EventName { get; set; }
        public string TableName { get; set; }
        public int TemplateId { get; set; }
        
    }
}
