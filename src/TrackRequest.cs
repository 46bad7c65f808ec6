/*
 * HTTP module that inspects each request path at BeginRequest. A path like /Survey/ID=<key>.aspx
 * has its key decrypted and handed to ProjectSampleManager.IsEmailOpenedUpdateSurvey, after which
 * the request carries on normally. A path like /images/<key>.aspx has its key decrypted, passes a
 * campaign id to SendOutPECampaignManager.IsEmailOpenedUpdatePE when the decrypted text starts
 * with PanelistCampaignID, and is answered with a fixed JPEG.
 */
using PMSLIB;
using System;
using System.Web;
using System.Text.RegularExpressions;
using System.IO;

namespace PMSBL
{
    public class TrackRequest : IHttpModule
    {

        string pattern = @"/images/(?<key>.*)\.aspx";
        string pattern1 = @"/Campaign/(?<key>.*)";


        string pattern2 = @"/Survey/ID=(?<key>.*)\.aspx";
        string logoFile = "~/images/download.jpg";

        public void Dispose()
        {
        }
        public void Init(HttpApplication Appl)
        {
            Appl.BeginRequest += new EventHandler(this.GetImage_BeginRequest);
        }
        public void GetImage_BeginRequest(Object sender, EventArgs args)
        {
            //cast the sender to a HttpApplication object
            HttpApplication app = (HttpApplication)sender;
            string requestedFile = app.Request.Path;

            Regex re = new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);

            Regex re1 = new Regex(pattern2, RegexOptions.Compiled | RegexOptions.IgnoreCase);

            if (re1.IsMatch(requestedFile))
            {
                MatchCollection matches = re1.Matches(requestedFile);
                if (matches != null && matches.Count > 0)
                {
                    string query = matches[0].Groups["key"].Value;
                    string querystring = EncryptedQueryString.Decrypt(query).ToStringSafe();
                    var qCheckEmailOpened = querystring;
                    PMSBL.Manager.ProjectSampleManager psampleObj = new PMSBL.Manager.ProjectSampleManager();
                    bool resflag1 = psampleObj.IsEmailOpenedUpdateSurvey(qCheckEmailOpened);
                }

            }

            if (re.IsMatch(requestedFile))
            {
                MatchCollection matches = re.Matches(requestedFile);
                if (matches != null && matches.Count > 0)
                {
                    string query = matches[0].Groups["key"].Value;
                    string querystring = EncryptedQueryString.Decrypt(query).ToStringSafe();

                    // For a decrypted value such as PanelistCampaignID=42, IndexOf finds the = at
                    // position 18 and Substring(19) leaves 42, which ToIntSafe turns into the id
                    // passed on.
                    if (querystring.StartsWith("PanelistCampaignID"))
                    {
                        int firstIndex =querystring.IndexOf("=");
                        string resultString = querystring.Substring(firstIndex+1);
                        int ida = resultString.ToIntSafe();
                        PMSBL.Manager.SendOutPECampaignManager scamp = new PMSBL.Manager.SendOutPECampaignManager();
                        bool resflag = scamp.IsEmailOpenedUpdatePE(ida);
                    }
                    
                   
                }
                // The image is sent for every /images/ match, whatever the key decrypts to, and
                // ending the response stops the request from reaching any .aspx handler at that
                // path.
                app.Response.ContentType = "image/jpg";
                app.Response.WriteFile(app.Request.MapPath(logoFile));
                app.Response.End();
            }

        }
    }
}
