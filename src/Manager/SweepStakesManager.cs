/*
 * Wraps the database stored procedures behind the sweepstakes screens: creating, editing,
 * postponing, deleting and running draws; market settings; prizes; tickets; and the per-market
 * automatic draws. Draw records are saved and listed through the inherited Save and Get, steered
 * by the inherited ExcludedFieldsForSave and AppendGetSetAfterProcName fields. These fields stay
 * set on the instance, so each such method sets them again before calling the base. Every other
 * method builds a StoredProcedure SqlCommand, runs it through a fresh SqlHelper and returns a
 * DataTable or a bool. Most of them log exceptions and return an empty table or false, while
 * GetSweepstakes and BuyTicket rethrow to their callers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using PMSBL.Entity;
using PMSDAL;


namespace PMSBL.Manager
{
    /// <summary>
    /// Draw entities pass through the inherited Save and Get; the many raw procedure calls below
    /// bypass that base machinery and talk to SqlHelper directly.
    /// </summary>
    public class SweepStakesManager : BaseParentChildEntity<SweepStakes>
    {
        /// <summary>
        /// Saves one draw through the base Save and returns the resulting DrawID as an int, or 0
        /// when nothing usable came back.
        /// </summary>
        public int SaveDraw(SweepStakes Draw)
        {
            // These property names are left out of the save. Because this assigns an inherited
            // field, the list stays on the instance after the call.
            ExcludedFieldsForSave = new string[] { "DrawID", "ParentDrawId", "DrawType", "IsActive", "DrawFrequency", "DrawStatusName", "MarketId", "MarketName" };
            // Set again before each base call, because the flag lives on the shared instance and
            // another method may have changed it.
            AppendGetSetAfterProcName = true;
            SweepStakes SavedDraw;
            SavedDraw = Save(Draw, ExcludedFieldsForSave);
            // A null result and an entity whose DrawID is still 0 both map to 0, so callers can
            // treat 0 as "not saved" without checking for null.
            if (SavedDraw == null || SavedDraw.DrawID == 0)
                return 0;
            return Convert.ToInt32(SavedDraw.DrawID);

        }

        public DataTable SaveDrawGroup(int DrawId, int MarketId = 0, int NewDrawId = 0)
        {
            // Created up front so that, if building or running the command throws, the caller
            // receives this empty table rather than null.
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={new SqlParameter ("@MarketID",MarketId),
                                       new SqlParameter ("@DrawID",DrawId),
                                        new SqlParameter ("@NewDrawId",NewDrawId)};

                SqlCommand cmd = new SqlCommand("DrawMarketGroupSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so an empty table here can mean either a
                // failure or a procedure that returned no rows.
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Same pattern as SaveDrawGroup: unspecified NewDrawID, PrizeID and PrizeTypeID are sent
        /// as 0 rather than left out.
        /// </summary>
        public DataTable SaveDrawPrizeGroup(int DrawID, int NewDrawID = 0, int PrizeID = 0, int PrizeTypeID = 0)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={new SqlParameter ("@DrawID",DrawID),
                                       new SqlParameter ("@NewDrawID",NewDrawID),
                                       new SqlParameter ("@PrizeID",PrizeID),
                                        new SqlParameter ("@PrizeTypeID",PrizeTypeID)};

                SqlCommand cmd = new SqlCommand("DrawPrizeGroupSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// IsEnabled is an int flag, not a bool, and is passed through unchanged together with the
        /// market's points value.
        /// </summary>
        public DataTable SaveSweepStakesMarket(int MarketId, int IsEnabled, int Points)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={new SqlParameter ("@MarketId",MarketId),
                                        new SqlParameter ("@IsEnabled",IsEnabled),
                                        new SqlParameter ("@Points", Points)};

                SqlCommand cmd = new SqlCommand("SweepStakesmarketsSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Records one ticket string against a draw-market group and panellist incentive with the
        /// given status id; the resulting rows are returned as-is.
        /// </summary>
        public DataTable SaveSweepStakesTicket(string Ticket, int DrawMarketGroupID, int PanellistIncentiveID, int TicketStatusID)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={new SqlParameter ("@Ticket",Ticket),
                                        new SqlParameter ("@DrawMarketGroupID",DrawMarketGroupID),
                                        new SqlParameter ("@PanellistIncentiveID",PanellistIncentiveID),
                                        new SqlParameter ("@TicketStatusID", TicketStatusID)};

                SqlCommand cmd = new SqlCommand("SweepStakesTicketsSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Lists every draw through the base Get without filters, with the procedure-name flag set
        /// first for the same reason as in SaveDraw.
        /// </summary>
        public List<SweepStakes> SweepStakesDrawAllGet()
        {
            AppendGetSetAfterProcName = true;
            List<SweepStakes> l = Get();
            return l;
        }

        /// <summary>
        /// The key/value pairs are handed to the base Get unchanged as its filter list; the flag is
        /// set again before the call.
        /// </summary>
        public List<SweepStakes> SweepStakesDrawGet(List<KeyValuePair<string, object>> list)
        {
            AppendGetSetAfterProcName = true;
            List<SweepStakes> l = Get(list);
            return l;
        }

        /// <summary>
        /// Takes no parameters and returns whatever rows the PrizeGet procedure yields, or an empty
        /// table on failure.
        /// </summary>
        public DataTable PrizeGet()
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("PrizeGet");
                cmd.CommandType = CommandType.StoredProcedure;
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Calls SweepstakesMarketStatus, which differs from the GetSweepStakesMarkets procedure
        /// used by GetSweepStakesMarket even though both take a step number. Here step defaults to
        /// 0 and is then sent as 0.
        /// </summary>
        public DataTable SweepStakesMarketGet(int step = 0)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={
                                     
                                        new SqlParameter ("@step",step)};

                SqlCommand cmd = new SqlCommand("SweepstakesMarketStatus");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Loads a single draw by id through the SweepStakesGet procedure and returns its rows for
        /// editing.
        /// </summary>
        public DataTable SweepStakesedit(int DrawId)
        {
            DataTable dt = new DataTable();

            try
            {
                SqlParameter[] param ={
                                      new SqlParameter ("@DrawId",DrawId)};

                SqlCommand cmd = new SqlCommand("SweepStakesGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }

            return dt;
        }

        /// <summary>
        /// Step has no default here, unlike SweepStakesMarketGet, so callers must always pass it.
        /// </summary>
        public DataTable GetSweepStakesMarket(int Step)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={
                                        new SqlParameter ("@Step",Step)};

                SqlCommand cmd = new SqlCommand("GetSweepStakesMarkets");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Returns the stored sweepstakes values for one market by running SweepStakesMarketsGet
        /// with the market id.
        /// </summary>
        public DataTable SweepStakesMarketValueGet(int MarketId)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={
                                        new SqlParameter ("@MarketId",MarketId)};

                SqlCommand cmd = new SqlCommand("SweepStakesMarketsGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        public DataTable AvailableDrawsGet(int MarketId)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={
                                        new SqlParameter ("@MarketId",MarketId)};

                SqlCommand cmd = new SqlCommand("AvailableDrawsGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// The tickets string is passed through as-is. If it is null, the parameter's Value is
        /// null, and ADO.NET does not send that as SQL NULL.
        /// </summary>
        public DataTable SweepStakesTicketsGet(int DrawId, int Panelistid, string tickets)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={
                                        new SqlParameter ("@DrawId",DrawId),
                                         new SqlParameter ("@Panelistid",Panelistid),
                                          new SqlParameter ("@Tickets",tickets)};

                SqlCommand cmd = new SqlCommand("SweepStakesTicketsGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Runs SweepStakesWinners for the draw, and the resulting winner rows come back as the
        /// table.
        /// </summary>
        public DataTable ExecuteDraw(int DrawId)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={
                                        new SqlParameter ("@DrawId",DrawId)};

                SqlCommand cmd = new SqlCommand("SweepStakesWinners");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        public DataTable DrawMarketGroupGet(int MarketId, int DrawId)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={
                                        new SqlParameter ("@MarketId",MarketId),
                                        new SqlParameter ("@DrawId",DrawId)};

                SqlCommand cmd = new SqlCommand("AvailableDrawsGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Looks up one draw by its id via CurrentDrawGet.
        /// </summary>
        public DataTable CurrentDrawGet(int DrawId)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={
                                        new SqlParameter ("@DrawId",DrawId)};
                SqlCommand cmd = new SqlCommand("CurrentDrawGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Keyed by the parent draw id rather than a draw id, so it returns rows for draws under
        /// that parent.
        /// </summary>
        public DataTable PastDrawGet(int ParentdrawId)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={
                                        new SqlParameter ("@ParentDrawId",ParentdrawId)};

                SqlCommand cmd = new SqlCommand("PastDrawGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Returns the TicketsSoldGet rows for one draw.
        /// </summary>
        public DataTable TicketsSoldGet(int DrawId)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={
                                        new SqlParameter ("@DrawId",DrawId)};

                SqlCommand cmd = new SqlCommand("TicketsSoldGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Deletes a draw by id and reports whether the call completed. It returns true if no
        /// exception was raised, or false after logging one.
        /// </summary>
        public bool SweepStakesDelete(SweepStakes sweepStakes)
        {
            bool TID = false;
            var ID = new List<KeyValuePair<string, string>>();
            try
            {
                // A null argument throws NullReferenceException here; the catch below logs it and
                // the method returns false.
                ID.Add(new KeyValuePair<string, string>("ID", sweepStakes.DrawID.ToString()));
                SqlHelper SqlHelperobj = new SqlHelper();
                // Uses the SqlHelper overload that takes a procedure name and string pairs. The
                // returned table is discarded, because success is judged only by the absence of an
                // exception.
                SqlHelperobj.GetDataTable("dbo.DrawDelete", ID);
                TID = true;
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return TID;
        }

        /// <summary>
        /// Returns the bool from ExecuteQuery directly, or false if anything throws. DrawDate goes
        /// as a DateTime parameter together with the new frequency id.
        /// </summary>
        public bool PostponeDraw(int DrawId, DateTime DrawDate, int DrawFrequency)
        {
            bool dt = false;
            var params1 = new List<KeyValuePair<string, string>>();
            try
            {
                SqlParameter[] param ={
                                     new SqlParameter ("@DrawId",DrawId),
                                     new SqlParameter ("@DrawDate",DrawDate),
                                     new SqlParameter ("@DrawFrequency",DrawFrequency)};

                SqlCommand cmd = new SqlCommand("dbo.PostponeDraw");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Same bool pattern as PostponeDraw, with the market id as the only parameter.
        /// </summary>
        public bool SweepStakesMarketsUpdate(int MarketId)
        {
            bool dt = false;
            var params1 = new List<KeyValuePair<string, string>>();
            try
            {
                SqlParameter[] param ={
                                        new SqlParameter ("@MarketId",MarketId)};
                                     

                SqlCommand cmd = new SqlCommand("dbo.SweepStakesMarketsupdate");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Returns the market point rows for one draw from SweepstakesMarketpoints.
        /// </summary>
        public DataTable SweepstakesMarketpoints(int DrawId)
        {
            String PID = string.Empty;
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={new SqlParameter ("@DrawId",DrawId)};
                                     
                SqlCommand cmd = new SqlCommand("SweepstakesMarketpoints");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// All five values are sent on every call, so an update cannot leave a field out. A null
        /// DrawName or DrawImage gives a parameter with a null Value, which is not sent as SQL
        /// NULL.
        /// </summary>
        public bool SweepStakesDrawUpdate(int DrawId, string DrawName, int Threshold, int Prizes, string DrawImage)
        {
            bool dt = false;
            var params1 = new List<KeyValuePair<string, string>>();
            try
            {
                SqlParameter[] param ={
                                     new SqlParameter ("@DrawId",DrawId),
                                     new SqlParameter ("@DrawName",DrawName),
                                     new SqlParameter ("@Threshold",Threshold),
                                     new SqlParameter ("@Prizes",Prizes),
                                      new SqlParameter ("@DrawImage",DrawImage)
                                        };

                SqlCommand cmd = new SqlCommand("dbo.SweepStakesupdate");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Returns the list of draw frequencies.
        /// </summary>
        public DataTable DrawFrequencyGet()
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("DrawFrequencyGet");
                cmd.CommandType = CommandType.StoredProcedure;
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Passes the market id and frequency to Sweepstakescheck and returns its rows unchanged;
        /// the caller interprets them.
        /// </summary>
        public DataTable Sweepstakescheck(int Marketid, int frequency)
        {
            DataTable dt = new DataTable();

            try
            {
                SqlParameter[] param ={                                      
                                        new SqlParameter ("@MarketId",Marketid),
                                        new SqlParameter ("@Frequency",frequency)
                                        };


                SqlCommand cmd = new SqlCommand("Sweepstakescheck");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Runs the PrizeDraw procedure for one draw id and returns its rows.
        /// </summary>
        public DataTable PrizeDraw(int DrawId)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] param ={
                                        new SqlParameter ("@DrawId",DrawId)};

                SqlCommand cmd = new SqlCommand("PrizeDraw");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(param);
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Five parameterless AutoDraw methods differ only in the procedure they run, one per
        /// market, and each returns its rows or an empty table after a logged failure.
        /// </summary>
        public DataTable AutoDrawIndia()
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("AutoDrawIndia");
                cmd.CommandType = CommandType.StoredProcedure;
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Same shape as AutoDrawIndia, running AutoDrawGlobal.
        /// </summary>
        public DataTable AutoDrawGlobal()
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("AutoDrawGlobal");
                cmd.CommandType = CommandType.StoredProcedure;
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        public DataTable AutoDrawChina()
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("AutoDrawChina");
                cmd.CommandType = CommandType.StoredProcedure;
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        public DataTable AutoDrawBrazil()
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("AutoDrawBrazil");
                cmd.CommandType = CommandType.StoredProcedure;
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        public DataTable AutoDrawMexico()
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("AutoDrawMexico");
                cmd.CommandType = CommandType.StoredProcedure;
                SqlHelper sq = new SqlHelper();
                dt = sq.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return dt;
        }

        /// <summary>
        /// Fetches the current sweepstake offer for one panelist and returns it as a status object
        /// instead of a table. Exceptions are rethrown rather than logged.
        /// </summary>
        public WASweepstake GetSweepstakes(string panelistId)
        {
            WASweepstake waSweepstake = new WASweepstake();
            try
            {
                DataTable dt = new DataTable();
                SqlCommand cmd = new SqlCommand("dbo.GetPanelistSweepsTakesDetails");
                cmd.CommandType = CommandType.StoredProcedure;
                // The id arrives as a string and is converted with ToIntSafe before being sent.
                cmd.Parameters.AddWithValue("@PanelistID", panelistId.ToIntSafe());


                SqlHelper SqlHelperobj = new SqlHelper();
                dt = SqlHelperobj.GetDataTable(cmd);
                // A null or empty result becomes Status false with a fixed message, so callers
                // never see an object with neither data nor message.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The presence of an ErrorMessage column, not a status value, selects the
                    // error path. The message is taken from the first row only.
                    if (dt.Columns["ErrorMessage"] != null)
                    {
                        waSweepstake.Status = false;
                        waSweepstake.Message = dt.Rows[0]["ErrorMessage"].ToStringSafe();
                        return waSweepstake;
                    }
                    else
                    {
                        // Only the first row is read; any further rows are ignored.
                        waSweepstake.DrawMarketGroupID = dt.Rows[0]["DrawMarketGroupID"].ToIntSafe();
                        waSweepstake.DrawName = dt.Rows[0]["DrawName"].ToStringSafe();
                        waSweepstake.TicketValue = dt.Rows[0]["TicketValue"].ToIntSafe();
                        waSweepstake.AvailablePoints = dt.Rows[0]["AvailablePoints"].ToIntSafe();
                        waSweepstake.Status = true;
                    }
                }
                else
                {
                    waSweepstake.Status = false;
                    waSweepstake.Message = "No Sweepstakes available.";
                    return waSweepstake;
                }

            }
            catch (Exception ex)
            {
                // Rethrown to the caller, unlike most methods in this class, which log and return
                // a default.
                throw ex;
            }
            return waSweepstake;
        }

        /// <summary>
        /// Buys the given number of tickets for a panelist in a draw-market group. On success it
        /// returns the issued tickets and the panelist's contact details, and exceptions are
        /// rethrown.
        /// </summary>
        public WASweepsTakeSave BuyTicket(string PanelistId, int NumberofTickets, int DrawMarketGroupID)
        {
            WASweepsTakeSave saveSweepstake = new WASweepsTakeSave();
            try
            {
                DataTable dt = new DataTable();
                SqlCommand cmd = new SqlCommand("PanelistSweepstakesTicketSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PanelistID", PanelistId.ToIntSafe());
                cmd.Parameters.AddWithValue("@NumberOfTickets", NumberofTickets);
                cmd.Parameters.AddWithValue("@DrawMarketGroupID", DrawMarketGroupID);


                SqlHelper SqlHelperobj = new SqlHelper();
                dt = SqlHelperobj.GetDataTable(cmd);
                // If the procedure returns no rows, no property is set and the object is returned
                // as constructed, with no message explaining why.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // As in GetSweepstakes, an ErrorMessage column marks failure and its first-row
                    // value becomes the message.
                    if (dt.Columns["ErrorMessage"] != null)
                    {
                        saveSweepstake.Status = false;
                        saveSweepstake.Message = dt.Rows[0]["ErrorMessage"].ToStringSafe();
                    }
                    else
                    {

                        saveSweepstake.Status = true;
                        // Tickets is read as a single string from the first row, however many
                        // tickets were requested.
                        saveSweepstake.Tickets = dt.Rows[0]["Tickets"].ToStringSafe();
                        saveSweepstake.TicketValue = dt.Rows[0]["TicketValue"].ToIntSafe();
                        saveSweepstake.FirstName = dt.Rows[0]["FirstName"].ToStringSafe();
                        saveSweepstake.LastName = dt.Rows[0]["LastName"].ToStringSafe();
                        saveSweepstake.LanguagePreference = dt.Rows[0]["LanguagePreference"].ToIntSafe();
                        saveSweepstake.Email = dt.Rows[0]["Email"].ToStringSafe();
                        saveSweepstake.DrawId = dt.Rows[0]["DrawId"].ToIntSafe();
                        saveSweepstake.DrawName = dt.Rows[0]["DrawName"].ToStringSafe();
                    }
                }

            }
            catch (Exception ex)
            {
                // Rethrown so that callers see purchase failures.
                throw ex;
            }
            return saveSweepstake;
        }
    }
}
