/*
 * Runs the web site in a separate mono process, shared by the test class as an xUnit class
 * fixture, and checks email tracking over HTTP. Each test stores a row and requests a URL that
 * carries an EncryptedQueryString-encrypted key. It then reads that row's IsEmailOpened flag back.
 * The image URL returns the site's download.jpg for a matching key, a foreign key and an
 * unreadable key alike. The survey link marks its row and then ends in a 404.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using PMSLIB;
using Xunit;

namespace PMSBL.Tests
{
    /// <summary>The site web/ served on 127.0.0.1 (web/bin/WebHost.exe, the stand-in for xsp4), with TrackRequest registered.</summary>
    public sealed class WebSite : IDisposable
    {
        /// <summary>
        /// The port must match the 18915 passed to the host process when it starts.
        /// </summary>
        public const string Url = "http://127.0.0.1:18915";
        public readonly string Root;
        readonly Process host;

        public WebSite()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output folder until a parent holds web/bin; at the root
            // GetDirectoryName returns null and Path.Combine throws, so a missing folder ends in
            // an exception, not a loop.
            while (!Directory.Exists(Path.Combine(dir, "web", "bin")))
                dir = Path.GetDirectoryName(dir);
            Root = Path.Combine(dir, "web");
            // The host inherits PMS_CONNECTION_STRING, so it uses the tests' database.
            host = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Root, "bin", "WebHost.exe") + "\" \"" + Root + "\" 18915") { UseShellExecute = false });
            // Polls up to 100 times, 200 ms apart, about 20 seconds: any HTTP response, even an
            // error status, means the host is listening, while a WebException without a response
            // means it is not yet; if every try fails the constructor returns anyway.
            for (int i = 0; i < 100; i++)
            {
                try { Get("/"); return; }
                catch (WebException ex) when (ex.Response != null) { return; }
                catch (WebException) { Thread.Sleep(200); }
            }
        }

        public static byte[] Get(string path)
        {
            // A non-success status surfaces as a WebException carrying the response, which the
            // survey test relies on.
            using (var client = new WebClient())
                return client.DownloadData(Url + path);
        }

        public void Dispose()
        {
            // WaitForExit blocks until the killed host has ended, so the process is gone when the
            // fixture is disposed.
            host.Kill();
            host.WaitForExit();
        }
    }

    public class TrackRequestTests : IClassFixture<WebSite>
    {
        readonly WebSite site;

        public TrackRequestTests(WebSite site)
        {
            this.site = site;
        }

        static bool Opened(string table, string where, object value)
        {
            // Table and column names are joined into the SQL text while the value is a parameter,
            // so only the fixed names from these tests go there; a NULL flag counts as not opened.
            object v = Db.Query("SELECT IsEmailOpened FROM " + table + " WHERE " + where + " = @p0", value).Rows[0][0];
            return v != DBNull.Value && Convert.ToBoolean(v);
        }

        [Fact]
        public void TheTrackingImageMarksTheSendOutMailOpened()
        {
            int campaign = Db.Insert("INSERT INTO PanelistCampaign (PanelistId, IsEmailOpened) VALUES (@p0, 0)", ProjectSampleManagerTests.NewPanelist());
            int other = Db.Insert("INSERT INTO PanelistCampaign (PanelistId, IsEmailOpened) VALUES (@p0, 0)", ProjectSampleManagerTests.NewPanelist());
            byte[] image = File.ReadAllBytes(Path.Combine(site.Root, "images", "download.jpg"));

            // The key is encrypted into the file name before .aspx; a matching PanelistCampaignID
            // gets the image and marks that row opened.
            Assert.Equal(image, WebSite.Get("/images/" + EncryptedQueryString.Encrypt("PanelistCampaignID=" + campaign) + ".aspx"));
            Assert.True(Opened("PanelistCampaign", "ID", campaign));

            // Any other key still gets the image and marks nothing.
            Assert.Equal(image, WebSite.Get("/images/" + EncryptedQueryString.Encrypt("Other=" + other) + ".aspx"));
            Assert.Equal(image, WebSite.Get("/images/not-a-key.aspx"));
            Assert.False(Opened("PanelistCampaign", "ID", other));
        }

        [Fact]
        public void FollowingTheSurveyLinkMarksTheSurveyMailOpened()
        {
            string uid = Db.Unique("U");
            Db.Insert("INSERT INTO PanelistSurvey (UniqueId, PanelistSurveyStatus) VALUES (@p0, 0)", uid);

            // The request goes on to the survey page, which this site does not have.
            var error = Assert.Throws<WebException>(() => WebSite.Get("/Survey/ID=" + EncryptedQueryString.Encrypt(uid) + ".aspx"));
            // The 404 comes from the survey page the request is passed on to, after the mark has
            // been written.
            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)error.Response).StatusCode);
            Assert.True(Opened("PanelistSurvey", "UniqueId", uid));
        }
    }
}
