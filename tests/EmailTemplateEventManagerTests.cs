/*
 * Inserts one EmailTemplateEvent row with a random name and template id. It then checks that the
 * unfiltered list contains the row and that filtering by @TemplateId returns only that row, with
 * its name.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class EmailTemplateEventManagerTests
    {
        [Fact]
        public void ListsTemplateEventsAllAndFiltered()
        {
            int template = EmailTemplateManagerTests.UniqueInt();
            string name = Db.Unique("Event");
            int id = Db.Insert("INSERT INTO EmailTemplateEvent (EventName, TemplateId) VALUES (@p0, @p1)", name, template);
            var manager = new EmailTemplateEventManager();

            Assert.Contains(id, manager.GetEmailTemplateEvent().Select(e => e.ID));
            var found = manager.GetEmailTemplateEvent(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@TemplateId", template) }).Single();
            Assert.Equal(name, found.EventName);
        }
    }
}
