/*
 * Tests the lookups of EmailSenderManager against EmailSender rows that each test inserts with a
 * random name and address. Because of that, filters by name or e-mail find exactly those rows.
 */
using System.Collections.Generic;
using System.Linq;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class EmailSenderManagerTests
    {
        /// <summary>
        /// Inserts a sender with fixed host, port and SSL values. The returned id is what the
        /// lookups are checked against.
        /// </summary>
        private static int Sender(string name, string email)
        {
            return Db.Insert("INSERT INTO EmailSender (SenderName, SenderEmail, Host, Port, EnableSSL) VALUES (@p0, @p1, '127.0.0.1', 2525, 0)", name, email);
        }

        [Fact]
        public void ListsSendersAndFindsOneByEmail()
        {
            string email = Db.Unique("s") + "@mail.example";
            int id = Sender(Db.Unique("Sender"), email);
            var manager = new EmailSenderManager();

            Assert.Contains(id, manager.EmailSenderGet().Select(s => s.ID));
            var found = manager.EmailSenderGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@SenderEmail", email) });
            Assert.Equal(2525, found.Single().Port);
            // A filter that matches no sender gives null, not an empty list.
            Assert.Null(manager.EmailSenderGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("@SenderEmail", Db.Unique("none")) }));
        }

        [Fact]
        public void GetsOneSenderByIdNameOrEmail()
        {
            string name = Db.Unique("Sender"), email = Db.Unique("s") + "@mail.example";
            int id = Sender(name, email);
            var manager = new EmailSenderManager();

            // GetBySenderID takes the id as a string.
            Assert.Equal(email, manager.GetBySenderID(id.ToString()).SenderEmail);
            Assert.Equal(id, manager.GetBySenderName(name).ID);
            Assert.Equal(name, manager.GetByEmail(email).SenderName);
            Assert.Null(manager.GetByEmail(Db.Unique("none")));
            // No value sends no filter: the first sender listed comes back, not null.
            Assert.NotNull(manager.GetByEmail(null));
        }
    }
}
