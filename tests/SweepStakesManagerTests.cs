/*
 * Exercises SweepStakesManager end to end on the database. The helpers build fixtures in a fixed
 * order. Market enables sweepstakes for a new market with a ticket value, and Panelist credits
 * points through PanelistIncentiveManager. Draw saves a monthly draw linked to the market, and
 * GroupOf reads back the draw-market group ID that ticket purchases and offers use. The tests then
 * cover several areas: draw edits, copying links to a new draw, market settings, the panelist's
 * offer, buying tickets, threshold-based drawing and the scheduled regional runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PMSBL.Entity;
using PMSBL.Manager;
using Xunit;

namespace PMSBL.Tests
{
    public class SweepStakesManagerTests
    {
        /// <summary>
        /// The 1 passed to SaveSweepStakesMarket matches the argument later given to
        /// GetSweepStakesMarket, which is why that listing finds markets made here; the name
        /// defaults to a unique one.
        /// </summary>
        private static int Market(string name = null, int ticketValue = 10)
        {
            int market = Db.Insert("INSERT INTO Market (MarketName) VALUES (@p0)", name ?? Db.Unique("M"));
            new SweepStakesManager().SaveSweepStakesMarket(market, 1, ticketValue);
            return market;
        }

        /// <summary>
        /// Points arrive as a single incentive entry dated now; GetSweepstakes later reports them
        /// as AvailablePoints (35 in, 35 out), and the fixed first name and language preference
        /// come back from BuyTicket.
        /// </summary>
        private static int Panelist(int market, int points)
        {
            int panelist = Db.Insert("INSERT INTO Panelist (MarketID, FirstName, Email, LanguagePreference) VALUES (@p0, 'Bo', 'bo@example.com', 2)", market);
            new PanelistIncentiveManager().PanelistIncentivesSave(new PanelistIncentive { PanelistId = panelist, Points = points, TransactionDate = DateTime.Now });
            return panelist;
        }

        /// <summary>A draw in the market; due now when due, else a month ahead (so no scheduled run takes it).</summary>
        private static short Draw(int market, short prizes = 1, int threshold = 0, bool due = false)
        {
            var manager = new SweepStakesManager();
            // DrawFrequencyId 2 reads back as Monthly in the draw test below; ThresholdCount 0 by
            // default means tests that never draw do not depend on ticket counts.
            int id = manager.SaveDraw(new SweepStakes { DrawName = Db.Unique("Draw"), Prizes = prizes, ThresholdCount = threshold, DrawFrequencyId = 2, DrawDate = due ? DateTime.Now.AddDays(-1) : DateTime.Now.AddDays(30) });
            manager.SaveDrawGroup(id, market);
            // SaveDraw returns int while the draw methods here take short, so the ID must stay
            // within the short range for this cast to keep its value.
            return (short)id;
        }

        private static int GroupOf(short draw, int market)
        {
            // Reads only the first row; each draw here is linked to one market, so that row is the
            // pair's group, and Rows[0] throws if the draw was never linked to the market.
            return Convert.ToInt32(new SweepStakesManager().DrawMarketGroupGet(market, draw).Rows[0]["DrawMarketGroupID"]);
        }

        private static List<string> Column(DataTable dt, string column)
        {
            // Converts every cell to text so assertions can compare against strings such as "15"
            // whatever the column type; a DBNull cell becomes an empty string.
            return dt.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToList();
        }

        [Fact]
        public void SavedDrawIsReadUpdatedPostponedAndDeleted()
        {
            var manager = new SweepStakesManager();
            // SaveDraw reports a rejected save by returning 0 instead of an ID, here triggered by
            // a 300-character name.
            Assert.Equal(0, manager.SaveDraw(new SweepStakes { DrawName = new string('x', 300) }));
            // Three prizes and a threshold of five tickets, checked back through the read methods
            // below.
            short draw = Draw(Market(), 3, 5);

            // SweepStakesDrawGet filters by name and value pairs; only DrawId is given, so exactly
            // one draw should match.
            SweepStakes saved = manager.SweepStakesDrawGet(new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("DrawId", draw) }).Single();
            Assert.Equal(3, saved.Prizes);
            // A freshly saved draw starts in the Open status, and frequency ID 2 from the helper
            // is resolved to its name.
            Assert.Equal("Monthly", saved.DrawFrequency);
            Assert.Equal("Open", saved.DrawStatusName);
            Assert.Contains(manager.SweepStakesDrawAllGet(), d => d.DrawID == draw);

            // The update changes name, threshold and image together, and SweepStakesedit then
            // returns those new values.
            Assert.True(manager.SweepStakesDrawUpdate(draw, "Renamed", 9, 2, "img.png"));
            DataRow row = manager.SweepStakesedit(draw).Rows[0];
            Assert.Equal("Renamed", row["DrawName"]);
            Assert.Equal(9, Convert.ToInt32(row["ThresholdCount"]));
            Assert.Equal("img.png", row["DrawImage"]);

            // After postponing, CurrentDrawGet still returns the draw with the new date, so
            // postponing keeps a draw current.
            Assert.True(manager.PostponeDraw(draw, new DateTime(2030, 1, 2), 1));
            Assert.Equal(new DateTime(2030, 1, 2), Convert.ToDateTime(manager.CurrentDrawGet(draw).Rows[0]["DrawDate"]));

            // Once deleted, SweepStakesedit returns no row for the draw.
            Assert.True(manager.SweepStakesDelete(new SweepStakes { DrawID = draw }));
            Assert.Equal(0, manager.SweepStakesedit(draw).Rows.Count);
        }

        [Fact]
        public void MarketsAndPrizesLinkToDrawsAndCopyToANewDraw()
        {
            var manager = new SweepStakesManager();
            int market = Market(ticketValue: 15);
            short draw = Draw(market);
            int prize = Db.Insert("INSERT INTO Prize (PrizeName) VALUES (@p0)", Db.Unique("Prize"));
            // The four-argument SaveDrawPrizeGroup links one prize to a draw; the two-argument
            // form below copies a draw's prizes instead.
            manager.SaveDrawPrizeGroup(draw, 0, prize, 1);

            Assert.Contains(draw.ToString(), Column(manager.AvailableDrawsGet(market), "DrawID"));
            // SweepstakesMarketpoints returns the ticket value the Market helper set for the
            // draw's market, 15 here.
            Assert.Equal("15", Column(manager.SweepstakesMarketpoints(draw), "Points").Single());
            Assert.Contains(draw.ToString(), Column(manager.Sweepstakescheck(market, 2), "DrawID"));
            Assert.Contains(prize.ToString(), Column(manager.PrizeGet(), "ID"));
            // The assertion fixes both the frequency names and their order.
            Assert.Equal(new[] { "Weekly", "Monthly", "Quarterly" }, Column(manager.DrawFrequencyGet(), "Frequency"));

            // next starts with no markets or prizes, so each row returned by the copies below
            // comes from draw.
            int next = manager.SaveDraw(new SweepStakes { DrawName = Db.Unique("Next"), DrawDate = DateTime.Now.AddDays(60) });
            // SaveDrawGroup(draw, 0, next) copies draw's market links to next and returns the
            // copied rows: one market linked, one row back.
            Assert.Equal(market.ToString(), Column(manager.SaveDrawGroup(draw, 0, next), "MarketID").Single());
            Assert.Equal(prize.ToString(), Column(manager.SaveDrawPrizeGroup(draw, next), "PrizeID").Single());
            // The copy also records draw as next's parent.
            Assert.Equal(draw, Convert.ToInt16(manager.SweepStakesedit(next).Rows[0]["ParentDrawID"]));
        }

        [Fact]
        public void MarketSettingsAreSavedListedAndDisabled()
        {
            var manager = new SweepStakesManager();
            int market = Market(ticketValue: 25);

            // Points holds the ticket value given to the helper (25), read back as text.
            Assert.Equal("25", Column(manager.SweepStakesMarketValueGet(market), "Points").Single());
            Assert.Contains(market.ToString(), Column(manager.SweepStakesMarketGet(), "MarketId"));
            Assert.Contains(market.ToString(), Column(manager.GetSweepStakesMarket(1), "MarketId"));

            // SweepStakesMarketsUpdate disables the market: IsEnabled becomes 0 and
            // GetSweepStakesMarket(1) no longer lists it.
            Assert.True(manager.SweepStakesMarketsUpdate(market));
            Assert.Equal("0", Column(manager.SweepStakesMarketValueGet(market), "IsEnabled").Single());
            Assert.DoesNotContain(market.ToString(), Column(manager.GetSweepStakesMarket(1), "MarketId"));
        }

        [Fact]
        public void PanelistSeesTheOpenDrawOfTheMarketOrAReason()
        {
            var manager = new SweepStakesManager();
            // A panelist ID that matches nothing yields a message in the result instead of an
            // exception.
            Assert.Equal("Panelist not found.", manager.GetSweepstakes("-1").Message);
            int market = Market(ticketValue: 10);
            int panelist = Panelist(market, 35);

            // With sweepstakes enabled but no draw in the market yet, the offer is refused with a
            // reason.
            WASweepstake none = manager.GetSweepstakes(panelist.ToString());
            Assert.False(none.Status);
            Assert.Equal("No Sweepstakes available.", none.Message);

            short draw = Draw(market);
            // The offer carries the group ID, ticket value 10 and the panelist's 35 points, enough
            // for three tickets.
            WASweepstake offer = manager.GetSweepstakes(panelist.ToString());
            Assert.True(offer.Status);
            Assert.Equal(GroupOf(draw, market), offer.DrawMarketGroupID);
            Assert.Equal(10, offer.TicketValue);
            Assert.Equal(35, offer.AvailablePoints);

            // Disabling the market overrides the open draw: the offer is refused with the
            // not-enabled message.
            manager.SweepStakesMarketsUpdate(market);
            WASweepstake disabled = manager.GetSweepstakes(panelist.ToString());
            Assert.False(disabled.Status);
            Assert.Equal("Sweepstakes are not enabled in your market.", disabled.Message);
        }

        [Fact]
        public void BuyingTicketsSpendsPointsAndReturnsTheTickets()
        {
            var manager = new SweepStakesManager();
            int market = Market(ticketValue: 10);
            int panelist = Panelist(market, 35);
            short draw = Draw(market);
            int group = GroupOf(draw, market);

            // 35 points at 10 per ticket buys 3 tickets for 30 points and leaves 5; Tickets comes
            // back comma-separated, so splitting gives 3 codes.
            WASweepsTakeSave bought = manager.BuyTicket(panelist.ToString(), 3, group);
            Assert.True(bought.Status);
            Assert.Equal(3, bought.Tickets.Split(',').Length);
            Assert.Equal(draw, bought.DrawId);
            Assert.Equal("Bo", bought.FirstName);
            Assert.Equal(2, bought.LanguagePreference);

            // A fourth ticket would cost 10 against the 5 points left, so it is refused and
            // nothing more is sold.
            WASweepsTakeSave refused = manager.BuyTicket(panelist.ToString(), 1, group);
            Assert.False(refused.Status);
            Assert.Equal("Insufficient points.", refused.Message);

            Assert.Equal("3", Column(manager.TicketsSoldGet(draw), "TicketsSold").Single());
            // SweepStakesTicketsGet finds tickets by panelist when one is given, and by ticket
            // code when the panelist is 0.
            Assert.Equal(3, manager.SweepStakesTicketsGet(draw, panelist, null).Rows.Count);
            Assert.Equal(1, manager.SweepStakesTicketsGet(draw, 0, bought.Tickets.Split(',')[1]).Rows.Count);
        }

        [Fact]
        public void AdminSavesATicketForAPointsEntry()
        {
            int market = Market();
            int panelist = Panelist(market, 50);
            short draw = Draw(market);
            // PanelistSweepStakesave records a points entry for the panelist, and its ID ties the
            // ticket saved below to that entry.
            int incentive = Convert.ToInt32(new PanelistIncentiveManager().PanelistSweepStakesave(panelist, 10, 1).Rows[0]["ID"]);
            string ticket = Db.Unique("T");

            // The ticket code is unique, so the panelist's ticket list must hold exactly this one.
            new SweepStakesManager().SaveSweepStakesTicket(ticket, GroupOf(draw, market), incentive, 1);

            Assert.Equal(ticket, Column(new SweepStakesManager().SweepStakesTicketsGet(draw, panelist, null), "Ticket").Single());
        }

        [Fact]
        public void ADrawPicksOneWinnerPerPrizeOnceTheThresholdIsSold()
        {
            var manager = new SweepStakesManager();
            int market = Market(ticketValue: 1);
            int panelist = Panelist(market, 100);
            // Two prizes and a threshold of 4 tickets; at a ticket value of 1, the 100 points
            // cover every ticket bought here.
            short draw = Draw(market, 2, 4);
            manager.SaveDrawPrizeGroup(draw, 0, Db.Insert("INSERT INTO Prize (PrizeName) VALUES ('Phone')"), 1);
            manager.BuyTicket(panelist.ToString(), 3, GroupOf(draw, market));

            // Only 3 of the 4 threshold tickets are sold, so ExecuteDraw returns no winners and
            // the draw stays current.
            Assert.Equal(0, manager.ExecuteDraw(draw).Rows.Count);
            Assert.Equal(1, manager.CurrentDrawGet(draw).Rows.Count);

            manager.BuyTicket(panelist.ToString(), 1, GroupOf(draw, market));
            // The fourth ticket reaches the threshold: two winner rows, one per prize, both for
            // the only panelist, and the draw moves from current to past.
            DataTable winners = manager.ExecuteDraw(draw);
            Assert.Equal(2, winners.Rows.Count);
            Assert.Equal(panelist.ToString(), Column(winners, "PanelistId").Distinct().Single());
            Assert.Equal(0, manager.CurrentDrawGet(draw).Rows.Count);
            Assert.Contains(draw.ToString(), Column(manager.PastDrawGet(draw), "DrawID"));

            // One prize was linked, so PrizeDraw returns a single row pairing it with one of the
            // winning tickets.
            DataRow prize = manager.PrizeDraw(draw).Rows.Cast<DataRow>().Single();
            Assert.Equal("Phone", prize["PrizeName"]);
            Assert.Contains(prize["Ticket"].ToString(), Column(winners, "Ticket"));
        }

        [Fact]
        public void ScheduledRunDrawsTheDueDrawsOfItsRegionOnly()
        {
            var manager = new SweepStakesManager();
            // The market name is its only tie to a region here; AutoDrawMexico draws it and
            // AutoDrawIndia does not.
            int mexico = Market("Mexico", 1);
            int panelist = Panelist(mexico, 10);
            short due = Draw(mexico, due: true);
            short later = Draw(mexico);
            // Only the due draw gets a ticket; later is dated a month ahead and must survive the
            // run untouched.
            manager.BuyTicket(panelist.ToString(), 1, GroupOf(due, mexico));

            // The India run goes first and must leave the due draw alone; the Mexico run then
            // draws it, so it leaves the current list while later stays.
            Assert.DoesNotContain(due.ToString(), Column(manager.AutoDrawIndia(), "DrawID"));
            Assert.Contains(due.ToString(), Column(manager.AutoDrawMexico(), "DrawID"));
            Assert.Equal(0, manager.CurrentDrawGet(due).Rows.Count);
            Assert.Equal(1, manager.CurrentDrawGet(later).Rows.Count);
        }
    }
}
