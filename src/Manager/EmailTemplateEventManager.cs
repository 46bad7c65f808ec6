/*
 * Exposes email template events through the generic base class, using two Get overloads that
 * differ only in whether filter criteria are passed. Each overload sets AppendGetSetAfterProcName
 * before it delegates to the inherited Get.
 */
namespace PMSBL.Manager
{
    using PMSBL.Entity;
    using PMSLIB;
    using PMSDAL;
    using System.Data.SqlClient;
    using System.Collections.Generic;

    public class EmailTemplateEventManager : BaseParentChildEntity<EmailTemplateEvent>
    {
        public EmailTemplateEventManager()
        {
            // TableName is set once here as the only entry in ExcludedFieldsForGet, so both Get
            // overloads below run with that exclusion in place.
            ExcludedFieldsForGet = new string[] { "TableName" };
        }
        /// <summary>
        /// Function for GetEmail Template NewEvent.
        /// </summary>
        public List<EmailTemplateEvent> GetEmailTemplateEvent()
        {
            this.AppendGetSetAfterProcName = true;
            return this.Get();
        }

        /// <summary>
        /// Function for Get Email Template NewEvent 
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<EmailTemplateEvent> GetEmailTemplateEvent(List<KeyValuePair<string, object>> list)
        {
            this.AppendGetSetAfterProcName = true;
            return this.Get(list);
        }
    }
}
