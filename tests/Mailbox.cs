using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace PMSBL.Tests
{
    /// <summary>Mails the local SMTP server delivered (maildir new/), found by a unique text they hold.</summary>
    public static class Mailbox
    {
        static readonly string Dir = Path.Combine(Environment.GetEnvironmentVariable("PMS_MAILDIR") ?? "/tmp/pms-mail", "new");

        /// <summary>Every delivered message holding the text, raw, with base64 and quoted-printable parts decoded and appended.</summary>
        public static string[] Find(string text, int expected = 1)
        {
            string[] found = new string[0];
            for (int i = 0; i < 50 && found.Length < expected; i++)
            {
                if (i > 0) Thread.Sleep(100);
                found = Directory.Exists(Dir) ? Directory.GetFiles(Dir).Select(Decode).Where(m => m.Contains(text)).ToArray() : found;
            }
            return found;
        }

        static string Decode(string file)
        {
            string raw = File.ReadAllText(file);
            StringBuilder all = new StringBuilder(raw.Replace("=\r\n", "").Replace("=\n", ""));
            foreach (string block in raw.Split(new[] { "\n\n", "\r\n\r\n" }, StringSplitOptions.None))
            {
                try { all.Append(Encoding.UTF8.GetString(Convert.FromBase64String(block.Split('-')[0].Trim()))); }
                catch (FormatException) { }
            }
            return all.ToString();
        }

        /// <summary>Writes a mail body file under &lt;root&gt;/htmlfile, as the site's template editor does.</summary>
        public static void WriteBody(string root, string name, string html)
        {
            Directory.CreateDirectory(Path.Combine(root, "htmlfile"));
            File.WriteAllText(Path.Combine(root, "htmlfile", name + ".html"), html);
        }
    }
}
