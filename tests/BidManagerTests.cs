/*
 * Integration tests that run the bid, executive, rate card and project closure managers against a
 * database and check their effects by reading back through the managers or through direct Db
 * queries. A bid is first built by NewBid and saved by SaveBasic, because each later stage needs
 * the returned bid id and takes the revision counter by ref. Names come from Db.Unique and ids
 * from Random, and the lookups with Single rely on them not repeating. The HealthSight test serves
 * the client page from a local HttpListener and then finds the sent mail in Mailbox by its
 * subject.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class BidManagerTests
    {
        static Bid NewBid(string name, string access = "")
        {
            // CreatedBy 5 is the user that ChkBidAccess(5) later finds the bid for, while user 6
            // is not given it.
            return new Bid { OppurtunityName = name, AccountEntityID = 1, MethodologyID = "2", CurrencyID = 1, CreatedBy = 5, CreatedDate = DateTime.Now, IsActive = true, AllowAccessTo = access, CurrencyConversioRate = 1.5m };
        }

        static int SaveBasic(Bid bid, ref int revision)
        {
            // The two audiences 3 and 4 make table 1 of GetBidDetails hold two rows, and a first
            // save with revision 0 sets revision to 1.
            return new BidManager().SaveBasicBidDetails(bid, new List<BidAudience> { new BidAudience { AudienceID = 3 }, new BidAudience { AudienceID = 4 } }, true, true, ref revision);
        }

        [Fact]
        public void BasicDetailsSaveAndReadBack()
        {
            var name = Db.Unique("Bid");
            int revision = 0;
            int id = SaveBasic(NewBid(name), ref revision);
            Assert.True(id > 0);
            Assert.Equal(1, revision);

            var bm = new BidManager();
            DataSet details = bm.GetBidDetails(id);
            Assert.Equal(name, details.Tables[0].Rows[0]["OppurtunityName"]);
            Assert.Equal(2, details.Tables[1].Rows.Count);
            string unique = bm.GetUniqueId(id);
            Assert.False(string.IsNullOrEmpty(unique));
            // The key from GetUniqueId leads back to the same bid, because getRfpDetails returns a
            // row whose BidID equals id.
            Assert.Equal(id, Convert.ToInt32(bm.getRfpDetails(unique).Rows[0]["BidID"]));
            Assert.Contains(bm.ChkBidAccess(5), b => b.BidID == id && b.OppurtunityName == name);
            Assert.DoesNotContain(bm.ChkBidAccess(6), b => b.BidID == id);

            // Saving again with the bid id updates the same bid; a flag left off leaves its part alone.
            var bid = NewBid(name + "2");
            bid.BidID = id;
            revision = 0;
            // With the third flag on and the fourth off, the name is rewritten while the two
            // audience rows from the first save stay, even though the list passed is empty.
            Assert.Equal(id, new BidManager().SaveBasicBidDetails(bid, new List<BidAudience>(), true, false, ref revision));
            details = bm.GetBidDetails(id);
            Assert.Equal(name + "2", details.Tables[0].Rows[0]["OppurtunityName"]);
            Assert.Equal(2, details.Tables[1].Rows.Count);
        }

        [Fact]
        public void VendorAndOtherCostsAreSavedToTheBid()
        {
            int revision = 0;
            var bid = NewBid(Db.Unique("Bid"));
            bid.BidID = SaveBasic(bid, ref revision);
            bid.RatecardGenpop = 8;
            var bm = new BidManager();
            var std = new List<StandardTemplate> { new StandardTemplate { MarketID = 12, AudienceId = 3, IR = "50", CPI = "4.5", TableName = "T1" } };
            var vendors = new List<BidvendorCost> { new BidvendorCost { MarketID = 12, VendorID = 9, CPI = 3.25m, TotalCost = 325m, Margin = 20 } };
            Assert.Equal(bid.BidID, bm.saveBidVendorDataCollectionCosts(bid, std, vendors, true, true, true, ref revision));
            // revision reads 1 after SaveBasic and still reads 1 after this vendor stage.
            Assert.Equal(1, revision);

            var costs = new List<OtherCosts> { new OtherCosts { CostTypeID = 2, NoOfCompletes = 100, PerCompleteCost = 1.5m, TotalCost = 150m, FieldTime = "5" } };
            Assert.Equal(bid.BidID, bm.SaveBidOtherCosts(bid, costs, true, true, ref revision));

            // GetBidDetails tables as these tests read them: 0 the bid, 1 audiences, 2 standard
            // template, 3 vendor costs, 4 other costs, 5 documents, 6 roles.
            DataSet d = bm.GetBidDetails(bid.BidID);
            Assert.Equal(8, Convert.ToInt32(d.Tables[0].Rows[0]["RatecardGenpop"])); // kept by the later stage that sends none
            // The standard template CPI is a string, so it is compared with "4.5", while the
            // vendor cost columns are compared as decimals.
            Assert.Equal("4.5", d.Tables[2].Rows[0]["CPI"]);
            Assert.Equal(325m, Convert.ToDecimal(d.Tables[3].Rows[0]["TotalCost"]));
            Assert.Equal(150m, Convert.ToDecimal(d.Tables[4].Rows[0]["TotalCost"]));
        }

        [Fact]
        public void FinalDetailsSaveAndReturnTheAddressesToNotify()
        {
            int revision = 0;
            // The addresses are separated by a comma and a space, and they come back without the
            // space in the notify lists.
            var bid = NewBid(Db.Unique("Bid"), "x@a.example, y@a.example");
            bid.BidID = SaveBasic(bid, ref revision);
            var bm = new BidManager();
            var docs = new List<BidDocumentLibrary> { new BidDocumentLibrary { DocumentsLinkID = 6 } };
            var roles = new List<RolesandResponsibilities> { new RolesandResponsibilities { RolesAndResponsibilitiesid = 4, IsBArole = true } };

            var full = new List<string> { "earlier@a.example" };
            Assert.Equal(bid.BidID, bm.SaveFullServiceBidFinalDetails(bid, docs, new List<OtherCosts>(), roles, true, true, false, true, ref revision, ref full));
            Assert.Equal(new[] { "earlier@a.example", "x@a.example", "y@a.example" }, full);
            DataSet d = bm.GetBidDetails(bid.BidID);
            Assert.Equal(6, Convert.ToInt32(d.Tables[5].Rows[0]["DocumentsLinkID"]));
            Assert.Equal(4, Convert.ToInt32(d.Tables[6].Rows[0]["RolesAndResponsibilitiesID"]));

            var sample = new List<string> { "earlier@a.example" };
            Assert.Equal(bid.BidID, bm.SaveSampleOnlyBidFinalDetails(bid, docs, true, true, ref revision, ref sample));
            Assert.Equal(new[] { "x@a.example", "y@a.example" }, sample);
        }

        [Fact]
        public void AccessStatusFollowUpFileAndDelete()
        {
            int revision = 0;
            int id = SaveBasic(NewBid(Db.Unique("Bid")), ref revision);
            var bm = new BidManager();
            Assert.True(bm.UpdateAllowAccessForBid(id, "7,8"));
            // The access string "7,8" is stored and returned exactly as given.
            Assert.Equal("7,8", bm.GetBidAccessDetails(id));

            Assert.True(bm.ChangeBidStatus(id));
            Assert.True(bm.bidfollowup(new BidFollowUp { BidId = id, Status = BidFollowUpStatus.NotDone, Remarks = "call back" }));
            Assert.True(bm.SaveHSbidfile(id.ToString(), "rfp.xlsx"));
            var row = Db.Query("SELECT BidStatusID, FollowupStatus, Remarks, ClientFileName FROM Bid WHERE BidID = @p0", id).Rows[0];
            // ChangeBidStatus leaves BidStatusID at 2.
            Assert.Equal(2, Convert.ToInt32(row["BidStatusID"]));
            Assert.Equal((int)BidFollowUpStatus.NotDone, Convert.ToInt32(row["FollowupStatus"]));
            Assert.Equal("call back", row["Remarks"]);
            Assert.Equal("rfp.xlsx", row["ClientFileName"]);

            Assert.True(bm.DeleteBid(id));
            Assert.Equal(0, bm.GetBidDetails(id).Tables[0].Rows.Count);
            // DeleteBid removes the audience rows as well as the bid, so no BidAudience row for
            // the id is left.
            Assert.Equal(0, Db.Query("SELECT * FROM BidAudience WHERE BidID = @p0", id).Rows.Count);
        }

        [Fact]
        public void HealthSightRfpIsSavedAndItsClientPageMailed()
        {
            // Next excludes its upper bound, so the id falls between 100000 and int.MaxValue minus
            // one.
            int hsId = new Random().Next(100000, int.MaxValue);
            var name = Db.Unique("HS");
            // The page has an image with id bgshadow and a relative link, and the name is included
            // so that the mail can be matched to this run.
            string page = "<html><img src=\"/Images/bg_shadow.jpg\" id=\"bgshadow\" alt=\"bgscr\" /><a href=\"../../sheet.xlsx\">sheet</a> " + name + "</html>";
            using (var site = new ClientPageSite(page))
            {
                var rfp = new BidDetails
                {
                    BidID = hsId, OppurtunityName = name, CreatedBy = "hs.user", EmailId = "creator@a.example", AllowAccessTo = new[] { "1", "2" }, IsActive = true,
                    BidAudience = new List<BidAudience> { new BidAudience { AudienceID = 5 } },
                    StandardTemplate = new List<StandardTemplate> { new StandardTemplate { MarketID = 300, CPI = "9" } },
                    BidVendorCost = new List<BidvendorCost> { new BidvendorCost { VendorID = 2, TotalCost = 10m } },
                    OtherCost = new List<OtherCosts> { new OtherCosts { CostTypeID = 1, TotalCost = 20m } },
                    BidDocumentLibrary = new List<BidDocumentLibrary> { new BidDocumentLibrary { DocumentsLinkID = 3 } },
                    BidRolesAndResponsibility = new List<RolesandResponsibilities> { new RolesandResponsibilities { RolesAndResponsibilitiesid = 7 } }
                };
                var bm = new BidManager();
                Assert.True(bm.SaveHSRfpDetails(new List<BidDetails> { rfp }));
                // Saving the RFP fetched the client page for the HealthSight id, which is what the
                // listener recorded as LastPath.
                Assert.Equal("/ClientVersion.aspx?id=" + hsId, site.LastPath);

                var mail = Assert.Single(Mailbox.Find("Client Version - " + name));
                Assert.Contains("creator@a.example", mail);
                Assert.Contains("http://127.0.0.1/files/sheet.xlsx", mail);
                // The mailed page has the relative link rewritten to an absolute files URL and the
                // shadow image taken out.
                Assert.DoesNotContain("bg_shadow", mail);

                var row = Db.Query("SELECT BidID, AllowAccessTo, HsCreatedBy FROM Bid WHERE HsBidID = @p0", hsId).Rows[0];
                // The AllowAccessTo array { "1", "2" } is stored as "1,2", and the local BidID
                // differs from the HealthSight id, so rows are found through HsBidID.
                Assert.Equal("1,2", row["AllowAccessTo"]);
                DataSet d = bm.GetBidDetails(Convert.ToInt32(row["BidID"]));
                // Each of the six lists on the RFP gives exactly one row in tables 1 to 6.
                for (int t = 1; t <= 6; t++) Assert.Equal(1, d.Tables[t].Rows.Count);

                // UpdateBidStatus takes the HealthSight id rather than the local BidID.
                Assert.True(bm.UpdateBidStatus(hsId, 4));
                Assert.Equal(4, Convert.ToInt32(Db.Query("SELECT BidStatusID FROM Bid WHERE HsBidID = @p0", hsId).Rows[0][0]));
                Assert.False(bm.RFPEmailSend(hsId, name + "again")); // always false, the mail goes all the same
                // The changed subject makes Find count only the mail sent by this call.
                Assert.Single(Mailbox.Find("Client Version - " + name + "again"));
            }
        }

        [Fact]
        public void SmtpClientFromSettings()
        {
            var client = BidManager.GetSmtpClient("");
            Assert.Equal("127.0.0.1", client.Host);
            Assert.Equal(2525, client.Port);
            Assert.Equal("u", ((NetworkCredential)client.Credentials).UserName);
            Assert.Equal("named.example", BidManager.GetSmtpClient("named.example").Host);
        }

        /// <summary>The site's client-version page, served on the local port that ClientPagePath names.</summary>
        sealed class ClientPageSite : IDisposable
        {
            /// <summary>
            /// Listens on the scheme, host and port of the ClientPagePath setting, for any path.
            /// </summary>
            readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// Written by the listener thread and read by the test thread only after
            /// SaveHSRfpDetails has returned.
            /// </summary>
            public string LastPath;

            public ClientPageSite(string html)
            {
                // ClientPagePath (tests/App.config) names this port.
                listener.Prefixes.Add(new Uri(System.Configuration.ConfigurationManager.AppSettings["ClientPagePath"]).GetLeftPart(UriPartial.Authority) + "/");
                listener.Start();
                // A background thread does not keep the test process alive if Dispose is never
                // reached.
                new Thread(() =>
                {
                    while (listener.IsListening)
                    {
                        try
                        {
                            // GetContext blocks until a request arrives, and once the listener is
                            // closed it throws, the catch swallows that, and IsListening being
                            // false ends the loop.
                            var c = listener.GetContext();
                            LastPath = c.Request.Url.PathAndQuery;
                            // The same HTML is returned whatever path is asked for.
                            byte[] body = Encoding.UTF8.GetBytes(html);
                            c.Response.OutputStream.Write(body, 0, body.Length);
                            c.Response.Close();
                        }
                        catch (Exception) { }
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose()
            {
                listener.Close();
            }
        }
    }

    public class BidExecutiveAndRateCardTests
    {
        [Fact]
        public void ExecutiveList()
        {
            var name = Db.Unique("Exec");
            // Db.Insert returns the new row's id, which GetExecutiveList must then report with the
            // inserted name.
            int id = Db.Insert("INSERT INTO BidExecutive (BidExecutiveName) VALUES (@p0)", name);
            Assert.Equal(name, new BidExecutiveManager().GetExecutiveList().Single(e => e.ID == id).BidExecutiveName);
        }

        [Fact]
        public void RateCardDropdownCpiAndImage()
        {
            var card = Db.Unique("Card");
            int id = Db.Insert("INSERT INTO RateCard (RateCardName, IsActive) VALUES (@p0, 1)", card);
            // The CPI row covers IR 1 to 50, completes 1 to 500 and LOI 1 to 15 for market India
            // and audience 2.
            Db.Insert("INSERT INTO RateCardCPI (RateCardID, MarketName, AudienceId, IRFrom, IRTo, CompletesFrom, CompletesTo, LoiFrom, LoiTo, CPI) VALUES (@p0, 'India', 2, 1, 50, 1, 500, 1, 15, 6.75)", id);
            var rm = new RateCardManager();
            Assert.Equal(card, rm.LoadRateCarddropdown().Single(r => r.ID == id).RateCardName);
            // IR 30, 200 completes and LOI 10 all fall inside the ranges, giving "6.75", while IR
            // 80 is above 50 and gives null.
            Assert.Equal("6.75", rm.GetCpi("India", 2, card, 30, 200, 10));
            Assert.Null(rm.GetCpi("India", 2, card, 80, 200, 10));

            var image = Db.Unique("data:image/png;base64,");
            rm.insertimage(image);
            // The image text is made unique, so a count of exactly 1 shows that a single row was
            // inserted.
            Assert.Equal(1L, Convert.ToInt64(Db.Query("SELECT COUNT(*) FROM RateCardImage WHERE Image = @p0", image).Rows[0][0]));
        }
    }

    public class opBALTests
    {
        [Fact]
        public void ClosureAndVendorCostsOfAProject()
        {
            int project = new Random().Next(100000, int.MaxValue);
            var inv = Db.Unique("INV");
            var op = new opBAL();
            int closure = op.insertclosure(project, inv, new DateTime(2024, 5, 1), 1200.5, "USD", 300, 12.5, "notes", 10, "USD", 20, "USD", 30, "USD", 40, "USD", 50, "USD", 3, DateTime.Now);
            Assert.True(closure > 0);
            // getClosureid finds the closure by invoice number and returns 0 for a number that has
            // none.
            Assert.Equal(closure, op.getClosureid(inv));
            Assert.Equal(0, op.getClosureid(Db.Unique("none")));

            Assert.True(op.insertVcost(closure, project, 9, 2.5, "EUR", 100, 250, 3, DateTime.Now) > 0);
            DataTable closures = op.ProjectClosuredetails(project);
            Assert.Equal(1200.5, Convert.ToDouble(Assert.Single(closures.Rows.Cast<DataRow>())["Invamt"]));
            DataRow cost = Assert.Single(op.Vendorcostdetails(project).Rows.Cast<DataRow>());
            Assert.Equal(250.0, Convert.ToDouble(cost["Cost"]));
            // The vendor cost row also carries the invoice number of the closure it was saved
            // against.
            Assert.Equal(inv, cost["Invnum"]);
        }
    }
}
