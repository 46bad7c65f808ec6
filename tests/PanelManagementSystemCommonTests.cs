/*
 * Tests static members of PanelManagementSystem.Common: the session-expiry flag read through a
 * hand-built HttpContext, the list and pair forms built from enums, and the routing flag. The
 * session work runs in a separate AppDomain and its three readings come back through that domain's
 * data slots.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Common = PanelManagementSystem.Common;
using PMSLIB;
using Xunit;

namespace PMSBL.Tests
{
    public class PanelManagementSystemCommonTests
    {
        [Fact]
        public void IsSessionExpiredUnlessTheSessionHoldsAnItem()
        {
            // Under Mono an HttpContext switches the domain's configuration to the web one, so it lives in a domain of its own.
            AppDomain web = AppDomain.CreateDomain("web", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // DoCallBack runs the static method inside the new domain, and results can cross
                // back only as domain data, hence the bool array.
                web.DoCallBack(ReadSessionStates);

                Assert.Equal(new[] { true, true, false }, (bool[])web.GetData("states"));
            }
            finally
            {
                AppDomain.Unload(web);
            }
        }

        private static void ReadSessionStates()
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            // Setting Current gives the static IsSessionExpired a context to look at, first with
            // no session at all.
            HttpContext.Current = context;
            bool noSession = Common.IsSessionExpired;
            // Attaches an empty in-process session, which is expected to still count as expired
            // until UserId is stored.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s1", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            bool emptySession = Common.IsSessionExpired;
            context.Session["UserId"] = 1;
            AppDomain.CurrentDomain.SetData("states", new[] { noSession, emptySession, Common.IsSessionExpired });
        }

        [Fact]
        public void GetAllListsAPlaceholderThenEachValueWithItsLowercaseName()
        {
            // Index 0 is the placeholder and each enum name follows in lowercase, so six values
            // give a Count of 7; a non-enum type argument is expected to throw ArgumentException.
            var all = Common.GetAll<Constants.CampaignType>();

            Assert.Equal("----Select----", all[0]);
            Assert.Equal("panelbuilding", all[1]);
            Assert.Equal("popupaprofiler", all[6]);
            Assert.Equal(7, all.Count);
            Assert.Equal("single_response", Common.GetAll<PMSBL.Entity.QuestionTypeEnum>()[1]);
            Assert.Throws<ArgumentException>(() => Common.GetAll<int>());
        }

        [Fact]
        public void BindToEnumPairsEachNameWithItsValueText()
        {
            // Unlike GetAll there is no placeholder, so Count equals the number of values, and
            // each pair's Key and Value are both the name.
            var pairs = Common.BindToEnum(typeof(Constants.CampaignType));

            Assert.Equal(6, pairs.Count);
            Assert.Equal("CustomPanels", pairs[3].Key);
            Assert.Equal("CustomPanels", pairs[3].Value);
        }

        [Fact]
        public void RoutingIsAlwaysOn()
        {
            Assert.True(Common.IsRouting);
        }
    }
}
