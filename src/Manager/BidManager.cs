/*
 * Wraps the bid-related stored procedures of a SQL Server database behind one manager class. Most
 * methods build a SqlCommand for a named procedure and add scalar parameters or table-valued
 * parameters built from entity lists. They run it through a fresh SqlHelper and return a status,
 * scalar, table or output values. The save methods share CreateBidTable and CreateOthercostTable,
 * whose column order must match both the order of values each caller passes to Rows.Add and the
 * table types the procedures receive. SaveHSRfpDetails saves a batch of bids in one call and then
 * mails the creator a client-version page through SendMail and GetSmtpClient, which refreshes mail
 * settings held in static fields on PMSLIBCommon.
 */
namespace PMSBL.Manager
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Net;
    using System.Net.Mail;
    using System.Configuration;
    
    using PMSDAL;
    using PMSBL.Common;
    using PMSBL.Entity;
    using PMSLIB;
    using System.Threading;

    /// <summary>
    /// Declares no fields of its own, so every method works only with its arguments and locals, and
    /// one instance can serve any number of calls.
    /// </summary>
    public class BidManager : BaseParentChildEntity<Bid>, IDisposable
    {
        #region constructor
        public BidManager()
        {
        }
        #endregion

        #region Methods


        # region HeathSight Methods
        /// <summary>
        /// Fetches the unique id string for a numeric bid id with getUniqueId and returns the
        /// scalar exactly as SqlHelper.ExecuteScalar hands it back.
        /// </summary>
        public string GetUniqueId(int BidId)
        {
            string result = null;
            try
            {
                SqlCommand cmd = new SqlCommand("getUniqueId");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@BidId", BidId);

                SqlHelper qry = new SqlHelper();

                result = qry.ExecuteScalar(cmd);
            }
            catch (Exception ex)
            {
                // Database errors are not handled here; they propagate to the caller, and result
                // is only returned when the procedure ran.
                throw ex;
            }
            return result;
        }
        /// <summary>
        /// on click of delete button for hso bid,the bid will be deleted.
        /// </summary>
        /// <returns></returns>
        public bool DeleteBid(int bidid)
        {
            bool status;
            try
            {
                SqlCommand cmd = new SqlCommand("spDeleteBid");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@BidId", bidid);

                SqlHelper dal = new SqlHelper();
                // The bool comes straight from SqlHelper.ExecuteQuery and is passed through
                // unchanged, so its meaning is whatever that helper reports for the procedure run.
                status = dal.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;

        }

        /// <summary>
        /// on click of Bid ,the Bid Status will be changed.
        /// </summary>
        /// <returns></returns>
        public bool ChangeBidStatus(int bidid)
        {
            bool status;
            try
            {
                SqlCommand cmd = new SqlCommand("spchangebidstatus");
                cmd.CommandType = CommandType.StoredProcedure;

                // Only the bid id is sent; the status the bid moves to is decided inside
                // spchangebidstatus, not by this code.
                cmd.Parameters.AddWithValue("@BidId", bidid);

                SqlHelper dal = new SqlHelper();
                status = dal.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;

        }


        /// <summary>
        /// Returns the table that GetDataTable produces for getRfpDetails, keyed by a string unique
        /// id rather than the numeric bid id; the empty table created first is replaced by that
        /// result.
        /// </summary>
        public DataTable getRfpDetails(string uniqueid)
        {
            DataTable result = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("getRfpDetails");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UniqueId", uniqueid);
                SqlHelper qry = new SqlHelper();
                result = qry.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Returns a DataSet rather than a single table, so every result set spGetBid produces is
        /// kept, each as its own table in the order the procedure returns them.
        /// </summary>
        public DataSet GetBidDetails(int bidid)
        {
            DataSet result = new DataSet();
            try
            {
                SqlCommand cmd = new SqlCommand("spGetBid");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Bidid", bidid);
                SqlHelper qry = new SqlHelper();
                result = qry.GetDataSet(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
        /// <summary>
        /// Maps each row of spChkUsrAccessToBid onto a Bid through ConvertToList. Failures are
        /// logged and not rethrown, so the caller then receives the empty list created at the
        /// start. An empty result can therefore mean either that no rows matched or that the query
        /// failed.
        /// </summary>
        public List<Bid> ChkBidAccess(int UserID)
        {
            List<Bid> result = new List<Bid>();

            try
            {
                SqlCommand cmd = new SqlCommand("spChkUsrAccessToBid");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", UserID);

                SqlHelper dal = new SqlHelper();

                DataTable dt = dal.GetDataTable(cmd);
                result = dt.ConvertToList<Bid>();

            }
            catch (Exception ex)
            {

                ExceptionLogger.Log(ex);
            }
            return result;
        }
        /// <summary>
        /// Saves the first step of a bid: one bid row plus its audience ids, sent as two
        /// table-valued parameters to spSaveBidBasicDetails_test. BidFlag and BidAudienceFlag are
        /// forwarded unchanged to the procedure. The BIDID output becomes the return value.
        /// revisionid goes in as the current revision and is overwritten with the value the
        /// procedure hands back, so the caller should keep it for the next save.
        /// </summary>
        public int SaveBasicBidDetails(Bid bidobj, List<BidAudience> lstaudobj, bool BidFlag, bool BidAudienceFlag, ref int revisionid)
        {
            int BidQCompleteStatus = 0;
            try
            {
                SqlCommand cmd = new SqlCommand("spSaveBidBasicDetails_test");
                cmd.CommandType = CommandType.StoredProcedure;

                // The bid table has 34 columns but the row below supplies 28 values;
                // DataRowCollection.Add gives the trailing RatecardGenpop, RatecardB2B,
                // SalesOwner, StudyForm, TargetList and ProfitMargin columns their default DBNull,
                // so those fields are never sent from this method.
                DataTable dtBid = CreateBidTable();
                DataTable dtAudience = new DataTable();
                dtAudience.Columns.Add("ID", typeof(int));
                dtAudience.Columns.Add("BidID", typeof(int));
                dtAudience.Columns.Add("AudienceID", typeof(int));
                // With a null bid the bid table goes out with no rows, which is still a valid
                // table-valued parameter.
                if (bidobj != null)
                    dtBid.Rows.Add(bidobj.BidID, bidobj.AccountEntityID, bidobj.BidExecutiveID, bidobj.OppurtunityName, bidobj.MethodologyID
                                    , bidobj.TypeOfStudyID, bidobj.RfpDescription, bidobj.CurrencyID, bidobj.CostingTemplateID, bidobj.RateCardID, bidobj.CreatedBy, bidobj.CreatedDate, bidobj.ModifiedBy, bidobj.ModifiedDate, bidobj.TermsandConditionsID,
                                    bidobj.UniqueId, bidobj.BidStatusID, bidobj.IsActive, bidobj.Comments, bidobj.AllowAccessTo, bidobj.ShowGrandTotal, bidobj.ShowCompositeCPI, bidobj.OfficeLocation, bidobj.ClientName, bidobj.ShowDataCollectionCosts,
                                    bidobj.ClientFileName, bidobj.OtherActivitiesComments, bidobj.CurrencyConversioRate);
                if (lstaudobj != null)
                {
                    foreach (BidAudience objaud in lstaudobj)
                    {
                        // ID and BidID are sent as 0 and only AudienceID comes from the caller, so
                        // tying audience rows to the bid is left to the procedure; a null list
                        // sends an empty table.
                        dtAudience.Rows.Add(0, 0, objaud.AudienceID);
                    }
                }


                // Setting SqlDbType.Structured makes the DataTable travel as a table-valued
                // parameter, whose columns are matched by position, so the order built in
                // CreateBidTable and in the Rows.Add call must agree with the table type in the
                // database.
                SqlParameter p1 = new SqlParameter("Bidtable", dtBid);
                p1.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p1);

                SqlParameter p2 = new SqlParameter("BidAudience", dtAudience);
                p2.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p2);

                cmd.Parameters.AddWithValue("@BidFlag", BidFlag);
                cmd.Parameters.AddWithValue("@BidAudienceFlag", BidAudienceFlag);

                // Declared Output only, so nothing is sent for it; the value set by the procedure
                // is read back after execution.
                SqlParameter pOut1 = new SqlParameter("BIDID", SqlDbType.Int);
                pOut1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(pOut1);
                // InputOutput lets the caller's revision go in and the procedure's revision come
                // back through the same parameter.
                SqlParameter p = new SqlParameter("@RevisionId", revisionid);
                p.SqlDbType = SqlDbType.Int;
                p.Direction = ParameterDirection.InputOutput;
                cmd.Parameters.Add(p);
                SqlHelper qry = new SqlHelper();

                // The bool returned by ExecuteQuery is not examined; the result of the save is
                // taken from the output parameters read next.
                qry.ExecuteQuery(cmd);
                // Output values are only filled in once the command has run, which is why these
                // reads follow ExecuteQuery; BidQCompleteStatus ends up holding the BIDID output.
                BidQCompleteStatus = pOut1.Value.ToIntSafe();
                revisionid = p.Value.ToIntSafe();
            }
            catch (Exception ex)
            {
                throw ex;

            }
            return BidQCompleteStatus;
        }


        /// <summary>
        /// Builds the empty 34-column bid row shape shared by every save method. Adding, removing
        /// or reordering a column here shifts the positional mapping for every caller's Rows.Add
        /// call and for the database table type at once. Callers that pass fewer values leave the
        /// trailing columns null. SaveHSRfpDetails changes CreatedBy to string and appends two more
        /// columns.
        /// </summary>
        private DataTable CreateBidTable()
        {
            DataTable dtBid = new DataTable();
            dtBid.Columns.Add("BidID", typeof(int));
            dtBid.Columns.Add("AccountEntityID", typeof(int));
            dtBid.Columns.Add("BidExecutiveID", typeof(int));
            dtBid.Columns.Add("OppurtunityName", typeof(string));
            dtBid.Columns.Add("MethodologyID", typeof(string));
            dtBid.Columns.Add("TypeOfStudyID", typeof(int));
            dtBid.Columns.Add("RFPDescription", typeof(string));
            dtBid.Columns.Add("CurrencyID", typeof(int));
            dtBid.Columns.Add("CostingTemplateID", typeof(int));
            dtBid.Columns.Add("RateCardID", typeof(int));
            dtBid.Columns.Add("CreatedBy", typeof(int));
            dtBid.Columns.Add("CreatedDate", typeof(DateTime));
            dtBid.Columns.Add("ModifiedBy", typeof(int));
            dtBid.Columns.Add("ModifiedDate", typeof(DateTime));
            dtBid.Columns.Add("TermsandConditionsID", typeof(int));
            dtBid.Columns.Add("UniqueId", typeof(string));
            // BIDStatusID and IsActive are byte columns, so a value outside 0 to 255 fails
            // conversion when a row is added.
            dtBid.Columns.Add("BIDStatusID", typeof(byte));
            dtBid.Columns.Add("IsActive", typeof(byte));
            dtBid.Columns.Add("Comments", typeof(string));
            dtBid.Columns.Add("AllowAccessTo", typeof(string));
            dtBid.Columns.Add("ShowGrandTotal", typeof(bool));
            dtBid.Columns.Add("ShowCompositeCPI", typeof(bool));
            dtBid.Columns.Add("OfficeLocation", typeof(int));
            dtBid.Columns.Add("ClientName", typeof(string));
            dtBid.Columns.Add("ShowDataCollectionCosts", typeof(bool));
            dtBid.Columns.Add("ClientFileName", typeof(string));
            dtBid.Columns.Add("OtherActivitiesComments", typeof(string));
            dtBid.Columns.Add("CurrencyConversioRate", typeof(decimal));
            dtBid.Columns.Add("RatecardGenpop", typeof(int));
            dtBid.Columns.Add("RatecardB2B", typeof(int));
            dtBid.Columns.Add("SalesOwner", typeof(int));
            dtBid.Columns.Add("StudyForm", typeof(int));
            dtBid.Columns.Add("TargetList", typeof(bool));
            dtBid.Columns.Add("ProfitMargin", typeof(int));
            return dtBid;
        }
        /// <summary>
        /// Sixteen-column shape for other-cost lines, used by SaveBidOtherCosts,
        /// SaveFullServiceBidFinalDetails and SaveHSRfpDetails; the last of these appends a BidID
        /// column so lines from several bids can share one table.
        /// </summary>
        private DataTable CreateOthercostTable()
        {
            DataTable dtothercost = new DataTable();
            dtothercost.Columns.Add("CostID", typeof(int));
            dtothercost.Columns.Add("NumberOfMarkets", typeof(int));
            dtothercost.Columns.Add("NumberOfWords", typeof(int));
            dtothercost.Columns.Add("CostPerMarket", typeof(decimal));
            dtothercost.Columns.Add("ToolID", typeof(int));
            dtothercost.Columns.Add("ComplexityID", typeof(int));
            dtothercost.Columns.Add("CostTypeID", typeof(int));
            dtothercost.Columns.Add("TranslationText", typeof(string));
            dtothercost.Columns.Add("NoOfCompletes", typeof(int));
            dtothercost.Columns.Add("PerCompleteCost", typeof(decimal));
            dtothercost.Columns.Add("NoOfOpenEnds", typeof(int));
            dtothercost.Columns.Add("CostPerCodeOrOpenEnd", typeof(decimal));
            dtothercost.Columns.Add("NoOfBanners", typeof(int));
            dtothercost.Columns.Add("CostPerBanner", typeof(decimal));
            dtothercost.Columns.Add("TotalCost", typeof(decimal));
            dtothercost.Columns.Add("FieldTime", typeof(string));
            return dtothercost;
        }
        /// <summary>
        /// Saves the data-collection step: the bid row, standard-template cost lines and vendor
        /// cost lines as three table-valued parameters, with one flag per part forwarded to the
        /// procedure. Like SaveBasicBidDetails, it returns the BIDID output and replaces ReviseId
        /// with the revision the procedure returns.
        /// </summary>
        public int saveBidVendorDataCollectionCosts(Bid bidobj, List<StandardTemplate> lststndtmp, List<BidvendorCost> lstvendr, bool BidFlag, bool StandardtmpFlag, bool vendorFlag, ref int ReviseId)
        {
            int BidQCompleteStatus = 0;
            try
            {
                DataTable dtBid = CreateBidTable();

                DataTable dtStandardTemplate = new DataTable();
                dtStandardTemplate.Columns.Add("ID", typeof(int));
                dtStandardTemplate.Columns.Add("BidID", typeof(int));
                // MarketID is a byte column in this template table, so a market id above 255 fails
                // when its row is added.
                dtStandardTemplate.Columns.Add("MarketID", typeof(byte));
                dtStandardTemplate.Columns.Add("AudienceId", typeof(int));
                dtStandardTemplate.Columns.Add("AudienceSegment", typeof(string));
                dtStandardTemplate.Columns.Add("IR", typeof(string));
                dtStandardTemplate.Columns.Add("CompletesRequired", typeof(string));
                dtStandardTemplate.Columns.Add("Feasibility", typeof(string));
                dtStandardTemplate.Columns.Add("LOIinminutes", typeof(string));
                dtStandardTemplate.Columns.Add("CPI", typeof(string));
                dtStandardTemplate.Columns.Add("TotalCosts", typeof(string));
                dtStandardTemplate.Columns.Add("FieldTime", typeof(string));
                dtStandardTemplate.Columns.Add("TableName", typeof(string));

                DataTable dtBidvendorCost = new DataTable();
                dtBidvendorCost.Columns.Add("VendorCostID", typeof(int));
                dtBidvendorCost.Columns.Add("MarketID", typeof(int));
                dtBidvendorCost.Columns.Add("VendorID", typeof(int));
                dtBidvendorCost.Columns.Add("CompletesRequired", typeof(string));
                dtBidvendorCost.Columns.Add("CompletesFeasible", typeof(string));
                dtBidvendorCost.Columns.Add("CurrencyID", typeof(int));
                dtBidvendorCost.Columns.Add("CPI", typeof(string));
                dtBidvendorCost.Columns.Add("TotalCost", typeof(decimal));
                dtBidvendorCost.Columns.Add("BIDID", typeof(int));
                dtBidvendorCost.Columns.Add("LOI", typeof(string));
                dtBidvendorCost.Columns.Add("CPI_BA", typeof(string));
                dtBidvendorCost.Columns.Add("MethodologyId", typeof(int));
                dtBidvendorCost.Columns.Add("ir", typeof(string));
                dtBidvendorCost.Columns.Add("AudienceId", typeof(int));
                dtBidvendorCost.Columns.Add("Margin", typeof(byte));
                dtBidvendorCost.Columns.Add("TotalCostVendor", typeof(decimal));
                dtBidvendorCost.Columns.Add("vendorCompletesFeasible", typeof(string));
                dtBidvendorCost.Columns.Add("AudienceSegment", typeof(string));

                // Here 30 values are passed, so RatecardGenpop and RatecardB2B are sent while
                // SalesOwner, StudyForm, TargetList and ProfitMargin stay null.
                if (bidobj != null)
                    dtBid.Rows.Add(bidobj.BidID, bidobj.AccountEntityID, bidobj.BidExecutiveID, bidobj.OppurtunityName, bidobj.MethodologyID
                                    , bidobj.TypeOfStudyID, bidobj.RfpDescription, bidobj.CurrencyID, bidobj.CostingTemplateID, bidobj.RateCardID, bidobj.CreatedBy, bidobj.CreatedDate, bidobj.ModifiedBy, bidobj.ModifiedDate, bidobj.TermsandConditionsID,
                                    bidobj.UniqueId, bidobj.BidStatusID, bidobj.IsActive, bidobj.Comments, bidobj.AllowAccessTo, bidobj.ShowGrandTotal, bidobj.ShowCompositeCPI, bidobj.OfficeLocation, bidobj.ClientName, bidobj.ShowDataCollectionCosts,
                                    bidobj.ClientFileName, bidobj.OtherActivitiesComments, bidobj.CurrencyConversioRate, bidobj.RatecardGenpop, bidobj.RatecardB2B);
                // Both lists are optional: a null or empty list leaves its table without rows, and
                // the table is still sent.
                if (lststndtmp != null && lststndtmp.Count > 0)
                {
                    foreach (StandardTemplate st in lststndtmp)
                    {
                        dtStandardTemplate.Rows.Add(st.ID, st.BIDid, st.MarketID, st.AudienceId, st.AudienceSegment, st.IR, st.CompletesRequired, st.Feasibility, st.LOIinminutes, st.CPI, st.TotalCosts, st.FieldTime, st.TableName);
                    }
                }


                if (lstvendr != null)
                {
                    foreach (BidvendorCost BVC in lstvendr)
                    {
                        // Values are placed by position in the order of dtBidvendorCost's columns,
                        // and BVC.Margin must fit the byte Margin column.
                        dtBidvendorCost.Rows.Add(BVC.VendorCostID, BVC.MarketID, BVC.VendorID, BVC.CompletesRequired, BVC.CompletesFeasible, BVC.CurrencyID, BVC.CPI, BVC.TotalCost, BVC.BidID, BVC.LOI, BVC.CPI_BA, BVC.MethodologyId, BVC.Ir, BVC.AudienceId, BVC.Margin, BVC.TotalCostVendor, BVC.VendorCompletesFeasible, BVC.AudienceSegment);

                    }
                }



                SqlCommand cmd = new SqlCommand("spSaveBidVendorDataCollectionCosts_test");
                cmd.CommandType = CommandType.StoredProcedure;


                SqlParameter p1 = new SqlParameter("Bidtable", dtBid);
                p1.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p1);

                SqlParameter p2 = new SqlParameter("@StandardTemplatetable", dtStandardTemplate);
                p2.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p2);

                SqlParameter p3 = new SqlParameter("@BidVendorCost", dtBidvendorCost);
                p3.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p3);


                cmd.Parameters.AddWithValue("@BidFlag", BidFlag);
                cmd.Parameters.AddWithValue("@StandardtmpFlag", StandardtmpFlag);
                cmd.Parameters.AddWithValue("@vendorFlag", vendorFlag);

                // Read after ExecuteQuery; its value becomes this method's return value.
                SqlParameter pOut1 = new SqlParameter("@BIDID", SqlDbType.Int);
                pOut1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(pOut1);

                SqlParameter p = new SqlParameter("@RevisionId", ReviseId);
                p.SqlDbType = SqlDbType.Int;
                p.Direction = ParameterDirection.InputOutput;
                cmd.Parameters.Add(p);
                SqlHelper qry = new SqlHelper();

                qry.ExecuteQuery(cmd);
                BidQCompleteStatus = pOut1.Value.ToIntSafe();
                ReviseId = p.Value.ToIntSafe();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return BidQCompleteStatus;
        }

        /// <summary>
        /// Saves the other-costs step together with the bid row as two table-valued parameters. It
        /// follows the same contract as the other step saves: the BIDID output is returned and
        /// Reviseid is replaced by the revision the procedure returns.
        /// </summary>
        public int SaveBidOtherCosts(Bid bidobj, List<OtherCosts> lstothr, bool BidFlag, bool othrcstFlag, ref int Reviseid)
        {
            int bidqcomplete = 0;
            try
            {
                SqlCommand cmd = new SqlCommand("spSaveBidOtherCosts_test");
                cmd.CommandType = CommandType.StoredProcedure;

                DataTable dtBid = CreateBidTable();
                DataTable dtothercost = CreateOthercostTable();              


                if (bidobj != null) 
                    dtBid.Rows.Add(bidobj.BidID, bidobj.AccountEntityID, bidobj.BidExecutiveID, bidobj.OppurtunityName, bidobj.MethodologyID
                                    , bidobj.TypeOfStudyID, bidobj.RfpDescription, bidobj.CurrencyID, bidobj.CostingTemplateID, bidobj.RateCardID, bidobj.CreatedBy, bidobj.CreatedDate, bidobj.ModifiedBy, bidobj.ModifiedDate, bidobj.TermsandConditionsID,
                                    bidobj.UniqueId, bidobj.BidStatusID, bidobj.IsActive, bidobj.Comments, bidobj.AllowAccessTo, bidobj.ShowGrandTotal, bidobj.ShowCompositeCPI, bidobj.OfficeLocation, bidobj.ClientName, bidobj.ShowDataCollectionCosts,
                                    bidobj.ClientFileName, bidobj.OtherActivitiesComments, bidobj.CurrencyConversioRate);                   

                if (lstothr != null && lstothr.Count > 0)
                {
                    foreach (OtherCosts OC in lstothr)
                    {
                        // Values are matched to columns by position, so this list must follow
                        // CreateOthercostTable's order exactly, with OC.TotalCost filling
                        // TotalCost and OC.FieldTime the last column.
                        dtothercost.Rows.Add(OC.CostID, OC.NumberOfMarkets, OC.NumberOfWords, OC.CostPermarket, OC.ToolID, OC.ComplexityID, OC.CostTypeID, OC.TranslationText, OC.NoOfCompletes, OC.PerCompleteCost, OC.NoOfOpenends, OC.CostPerCodeOrOpenEnd, OC.NoOfBanners, OC.CostPerBanner, OC.TotalCost, OC.FieldTime);
                    }

                }

                SqlParameter p1 = new SqlParameter("Bidtable", dtBid);
                p1.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p1);

                SqlParameter p2 = new SqlParameter("othercoststable", dtothercost);
                p2.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p2);

                cmd.Parameters.AddWithValue("@BidFlag", BidFlag);
                // The other-cost flag is sent here as @OthercostFlag, whereas
                // SaveFullServiceBidFinalDetails sends its flag as @othrcstFlag.
                cmd.Parameters.AddWithValue("@OthercostFlag", othrcstFlag);


                SqlParameter pOut1 = new SqlParameter("BIDID", SqlDbType.Int);
                pOut1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(pOut1);
                SqlParameter p = new SqlParameter("@RevisionId", Reviseid);
                p.SqlDbType = SqlDbType.Int;
                p.Direction = ParameterDirection.InputOutput;
                cmd.Parameters.Add(p);
                SqlHelper qry = new SqlHelper();


                qry.ExecuteQuery(cmd);              
                bidqcomplete = pOut1.Value.ToIntSafe();
                Reviseid = p.Value.ToIntSafe();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return bidqcomplete;
        }


        /// <summary>
        /// Saves the final step of a full-service bid: bid row, other costs, linked documents and
        /// roles as four table-valued parameters. It reads a result table from the procedure and
        /// appends each row's email column to lst. It then returns the BIDID output and updates
        /// ReviseId.
        /// </summary>
        public int SaveFullServiceBidFinalDetails(Bid bidobj,
                                                  List<BidDocumentLibrary> lstdoc, List<OtherCosts> lstothr, List<RolesandResponsibilities> lstrolesandResp,
                                                  bool BidFlag, bool BidDocFlag, bool fieldtimeflag, bool RRflag, ref int ReviseId, ref List<string> lst)
        {
            int BidQCompleteStatus = 0;
            try
            {
                SqlCommand cmd = new SqlCommand("spSaveFullServiceBidFinalDetails_test");
                cmd.CommandType = CommandType.StoredProcedure;
                DataTable dtBid = CreateBidTable();
                DataTable dtothercost = CreateOthercostTable();
                
                DataTable dtBidDocumentLibrary = new DataTable();
                dtBidDocumentLibrary.Columns.Add("ID", typeof(int));
                dtBidDocumentLibrary.Columns.Add("BidID", typeof(int));
                dtBidDocumentLibrary.Columns.Add("DocumentsLinkID", typeof(int));

                DataTable dtbidrolesandResp = new DataTable();
                dtbidrolesandResp.Columns.Add("ID", typeof(int));
                dtbidrolesandResp.Columns.Add("RolesAndResponsbilitiesID", typeof(int));
                dtbidrolesandResp.Columns.Add("IsBArole", typeof(bool));

                if (bidobj != null)
                    dtBid.Rows.Add(bidobj.BidID, bidobj.AccountEntityID, bidobj.BidExecutiveID, bidobj.OppurtunityName, bidobj.MethodologyID
                                    , bidobj.TypeOfStudyID, bidobj.RfpDescription, bidobj.CurrencyID, bidobj.CostingTemplateID, bidobj.RateCardID, bidobj.CreatedBy, bidobj.CreatedDate, bidobj.ModifiedBy, bidobj.ModifiedDate, bidobj.TermsandConditionsID,
                                    bidobj.UniqueId, bidobj.BidStatusID, bidobj.IsActive, bidobj.Comments, bidobj.AllowAccessTo, bidobj.ShowGrandTotal, bidobj.ShowCompositeCPI, bidobj.OfficeLocation, bidobj.ClientName, bidobj.ShowDataCollectionCosts,
                                    bidobj.ClientFileName, bidobj.OtherActivitiesComments, bidobj.CurrencyConversioRate);

                if (lstothr != null && lstothr.Count > 0)
                {
                    foreach (OtherCosts OC in lstothr)
                    {
                        dtothercost.Rows.Add(OC.CostID, OC.NumberOfMarkets, OC.NumberOfWords, OC.CostPermarket, OC.ToolID, OC.ComplexityID, OC.CostTypeID, OC.TranslationText, OC.NoOfCompletes, OC.PerCompleteCost, OC.NoOfOpenends, OC.CostPerCodeOrOpenEnd, OC.NoOfBanners, OC.CostPerBanner, OC.TotalCosts, OC.FieldTime);
                    }

                }

                // Document rows send BidID as 0, keeping only each link's own ID and
                // DocumentsLinkID; a null list sends an empty table.
                if (lstdoc != null)
                {
                    foreach (BidDocumentLibrary BDL in lstdoc)
                    {
                        dtBidDocumentLibrary.Rows.Add(BDL.ID, 0, BDL.DocumentsLinkID);
                    }
                }

                if (lstrolesandResp != null && lstrolesandResp.Count > 0)
                {
                    foreach (RolesandResponsibilities RAR in lstrolesandResp)
                    {
                        // Each role line carries its own ID, the role id and the IsBArole flag, in
                        // that column order.
                        dtbidrolesandResp.Rows.Add(RAR.ID, RAR.RolesAndResponsibilitiesid, RAR.IsBArole);
                    }
                }

                SqlParameter p1 = new SqlParameter("@Bidtable", dtBid);
                p1.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p1);

                SqlParameter p2 = new SqlParameter("@othercoststable", dtothercost);
                p2.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p2);

                SqlParameter p3 = new SqlParameter("@BidDocumentsLibrarytable", dtBidDocumentLibrary);
                p3.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p3);

                SqlParameter p4 = new SqlParameter("@Bidroleandresponsibility", dtbidrolesandResp);
                p4.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p4);

                cmd.Parameters.AddWithValue("@BidFlag", BidFlag);
                cmd.Parameters.AddWithValue("@BidDocFlag", BidDocFlag);
                // fieldtimeflag travels under the parameter name @othrcstFlag.
                cmd.Parameters.AddWithValue("@othrcstFlag", fieldtimeflag);
                cmd.Parameters.AddWithValue("@BidRRFlag", RRflag);

                SqlParameter pOut1 = new SqlParameter("BIDID", SqlDbType.Int);
                pOut1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(pOut1);
                SqlParameter p = new SqlParameter("@RevisionId", ReviseId);
                p.SqlDbType = SqlDbType.Int;
                p.Direction = ParameterDirection.InputOutput;
                cmd.Parameters.Add(p);
                SqlHelper qry = new SqlHelper();
                DataTable dt = new DataTable();
                // GetDataTable both runs the procedure and returns its first result set; the
                // output parameters are read only after it returns.
                dt = qry.GetDataTable(cmd);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // lst is appended to, not replaced. The caller must therefore pass a
                            // non-null list, because Add on null throws and the exception is
                            // rethrown, and any addresses already in it are kept.
                            lst.Add(row["email"].ToStringSafe());
                        }

                    }
                }

                BidQCompleteStatus = pOut1.Value.ToIntSafe();
                ReviseId = p.Value.ToIntSafe();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return BidQCompleteStatus;
        }

        /// <summary>
        /// Sample-only counterpart of the final save. It sends just the bid row and document links,
        /// collects the returned emails into lst, returns the BIDID output and updates ReviseId.
        /// </summary>
        public int SaveSampleOnlyBidFinalDetails(Bid bidobj, List<BidDocumentLibrary> lstdoc,
                                                  bool BidFlag, bool BidDocFlag, ref int ReviseId, ref List<string> lst)
        {


            DataTable dt = new DataTable();
            int BidQCompleteStatus = 0;
            try
            {
                SqlCommand cmd = new SqlCommand("spSaveSampleOnlyBidFinalDetails_test");
                cmd.CommandType = CommandType.StoredProcedure;
                DataTable dtBid = CreateBidTable();               

                DataTable dtBidDocumentLibrary = new DataTable();
                dtBidDocumentLibrary.Columns.Add("ID", typeof(int));
                dtBidDocumentLibrary.Columns.Add("BidID", typeof(int));
                dtBidDocumentLibrary.Columns.Add("DocumentsLinkID", typeof(int));

                if (bidobj != null)
                    dtBid.Rows.Add(bidobj.BidID, bidobj.AccountEntityID, bidobj.BidExecutiveID, bidobj.OppurtunityName, bidobj.MethodologyID
                                    , bidobj.TypeOfStudyID, bidobj.RfpDescription, bidobj.CurrencyID, bidobj.CostingTemplateID, bidobj.RateCardID, bidobj.CreatedBy, bidobj.CreatedDate, bidobj.ModifiedBy, bidobj.ModifiedDate, bidobj.TermsandConditionsID,
                                    bidobj.UniqueId, bidobj.BidStatusID, bidobj.IsActive, bidobj.Comments, bidobj.AllowAccessTo, bidobj.ShowGrandTotal, bidobj.ShowCompositeCPI, bidobj.OfficeLocation, bidobj.ClientName, bidobj.ShowDataCollectionCosts,
                                    bidobj.ClientFileName, bidobj.OtherActivitiesComments, bidobj.CurrencyConversioRate);

                if (lstdoc != null)
                {
                    foreach (BidDocumentLibrary BDL in lstdoc)
                    {
                        // Like the full-service save, document rows go out with BidID 0.
                        dtBidDocumentLibrary.Rows.Add(BDL.ID, 0, BDL.DocumentsLinkID);
                    }
                }

                SqlParameter p1 = new SqlParameter("@Bidtable", dtBid);
                p1.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p1);

                SqlParameter p2 = new SqlParameter("@BidDocumentsLibrarytable", dtBidDocumentLibrary);
                p2.SqlDbType = SqlDbType.Structured;
                cmd.Parameters.Add(p2);

                cmd.Parameters.AddWithValue("@BidFlag", BidFlag);
                cmd.Parameters.AddWithValue("@BidDocFlag", BidDocFlag);


                SqlParameter pOut1 = new SqlParameter("BIDID", SqlDbType.Int);
                pOut1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(pOut1);
                SqlParameter p = new SqlParameter("@RevisionId", ReviseId);
                p.SqlDbType = SqlDbType.Int;
                p.Direction = ParameterDirection.InputOutput;
                cmd.Parameters.Add(p);
                SqlHelper qry = new SqlHelper();
                dt = qry.GetDataTable(cmd);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {

                        // When rows come back, lst is replaced through the ref parameter by a new
                        // list, so addresses the caller had in it are dropped; with no rows the
                        // caller's list, even a null one, is left as it was.
                        lst = new List<string>();
                        foreach (DataRow row in dt.Rows)
                        {
                            lst.Add(row["email"].ToStringSafe());
                        }

                    }
                }
                BidQCompleteStatus = pOut1.Value.ToIntSafe();
                ReviseId = p.Value.ToIntSafe();
            }
            catch (Exception ex)
            {
                throw ex;

            }
            return BidQCompleteStatus;
        }
        # endregion


        public bool UpdateAllowAccessForBid(int Bidid, string AllowaccessTo)
        {
            bool status;
            try
            {
                SqlCommand cmd = new SqlCommand("spUpdateAllowAccessForBid");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@UID", Bidid);
                cmd.Parameters.AddWithValue("@Allowaccessto", AllowaccessTo);

                SqlHelper dal = new SqlHelper();

                status = dal.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                status = false;
            }
            return status;
        }

        public string GetBidAccessDetails(int UID)
        {
            string status;
            try
            {

                SqlCommand cmd = new SqlCommand("spGetBidAccessDetails");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UID", UID);
                SqlHelper dal = new SqlHelper();
                status = dal.ExecuteScalar(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return status;
        }

        /// <summary>
        /// Has nothing to release: this class declares no fields, and every command and SqlHelper
        /// is local to a single call.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Saves a batch of bids in one round trip. Each BidDetails and its child lists are
        /// flattened into seven tables, and the child rows are stamped with their parent's BidID.
        /// Success means SaveHealthSightRfp returned at least one row; the creator of the last
        /// saved bid is then looked up and mailed. Every exception, including those from the mail
        /// step, is logged and swallowed. The result is true once the save returned rows, even if
        /// mailing fails, and false otherwise.
        /// </summary>
        public bool SaveHSRfpDetails(List<BidDetails> objRFPBid)
        {
            bool status = false;
            try
            {
                // BidUniqueId and BidName end up holding the BidID and name of the last non-null
                // element, so with three bids only the third is used for the creator lookup and
                // the mail.
                int BidUniqueId = 0;
                string BidName = string.Empty;
                DataTable dt = CreateBidTable();
                // Changing a column's DataType is only allowed while the table has no rows, so
                // this must happen before the loop. CreatedBy becomes a string, and two untyped,
                // hence string, columns BidUniqueId and EmailId are appended, giving 36 columns.
                dt.Columns["CreatedBy"].DataType = typeof(string);
                dt.Columns.Add("BidUniqueId");
                dt.Columns.Add("EmailId");
                DataTable dtBidAudience = new DataTable();
                dtBidAudience.Columns.Add("ID", typeof(int));
                dtBidAudience.Columns.Add("BidID", typeof(int));
                dtBidAudience.Columns.Add("AudienceID", typeof(int));

                DataTable dtStandardTemplate = new DataTable();
                dtStandardTemplate.Columns.Add("ID", typeof(int));
                dtStandardTemplate.Columns.Add("BidID", typeof(int));
                dtStandardTemplate.Columns.Add("MarketID", typeof(int));
                dtStandardTemplate.Columns.Add("AudienceId", typeof(int));
                dtStandardTemplate.Columns.Add("AudienceSegment", typeof(string));
                dtStandardTemplate.Columns.Add("IR", typeof(string));
                dtStandardTemplate.Columns.Add("CompletesRequired", typeof(string));
                dtStandardTemplate.Columns.Add("Feasibility", typeof(string));
                dtStandardTemplate.Columns.Add("LOIinminutes", typeof(string));
                dtStandardTemplate.Columns.Add("CPI", typeof(string));
                // This template shape has RC, IC, PMfee, IsOtherPhysician, TableId and IsIncluded
                // on top of the columns used by saveBidVendorDataCollectionCosts, and its MarketID
                // is int.
                dtStandardTemplate.Columns.Add(new DataColumn("RC", typeof(string)));
                dtStandardTemplate.Columns.Add(new DataColumn("IC", typeof(string)));
                dtStandardTemplate.Columns.Add(new DataColumn("PMfee", typeof(string)));
                dtStandardTemplate.Columns.Add(new DataColumn("IsOtherPhysician", typeof(bool)));
                dtStandardTemplate.Columns.Add("TotalCosts", typeof(string));
                dtStandardTemplate.Columns.Add("FieldTime", typeof(string));
                dtStandardTemplate.Columns.Add("TableName", typeof(string));
                dtStandardTemplate.Columns.Add(new DataColumn("TableId", typeof(int)));
                dtStandardTemplate.Columns.Add(new DataColumn("IsIncluded", typeof(bool)));

                DataTable dtBidvendorCost = new DataTable();
                dtBidvendorCost.Columns.Add("VendorCostID", typeof(int));
                dtBidvendorCost.Columns.Add("MarketID", typeof(int));
                dtBidvendorCost.Columns.Add("VendorID", typeof(int));
                dtBidvendorCost.Columns.Add("CompletesRequired", typeof(string));
                dtBidvendorCost.Columns.Add("CompletesFeasible", typeof(string));
                dtBidvendorCost.Columns.Add("CurrencyID", typeof(int));
                dtBidvendorCost.Columns.Add("CPI", typeof(string));
                dtBidvendorCost.Columns.Add("TotalCost", typeof(decimal));
                dtBidvendorCost.Columns.Add("BIDID", typeof(int));
                dtBidvendorCost.Columns.Add("LOI", typeof(string));
                dtBidvendorCost.Columns.Add("CPI_BA", typeof(string));
                dtBidvendorCost.Columns.Add("MethodologyId", typeof(int));
                dtBidvendorCost.Columns.Add("ir", typeof(string));
                dtBidvendorCost.Columns.Add("AudienceId", typeof(int));
                dtBidvendorCost.Columns.Add("Margin", typeof(byte));
                dtBidvendorCost.Columns.Add("TotalCostVendor", typeof(decimal));
                dtBidvendorCost.Columns.Add("vendorCompletesFeasible", typeof(string));
                dtBidvendorCost.Columns.Add("AudienceSegment", typeof(string));

                DataTable dtothercost = CreateOthercostTable();
                // The extra BidID column is appended last, so the row add below passes obj.BidID
                // as the seventeenth value after the sixteen cost fields.
                dtothercost.Columns.Add("BidID", typeof(int));                

                DataTable dtBidDocumentLibrary = new DataTable();
                dtBidDocumentLibrary.Columns.Add("ID", typeof(int));
                dtBidDocumentLibrary.Columns.Add("BidID", typeof(int));
                dtBidDocumentLibrary.Columns.Add("DocumentsLinkID", typeof(int));

                DataTable dtbidrolesandResp = new DataTable();
                dtbidrolesandResp.Columns.Add("ID", typeof(int));                
                dtbidrolesandResp.Columns.Add("RolesAndResponsbilitiesID", typeof(int));                
                dtbidrolesandResp.Columns.Add("IsBArole", typeof(bool));

                foreach (BidDetails obj in objRFPBid)
                {
                    if (obj != null)
                    {
                        // Values follow the 36 columns in order. UniqueId gets a new Guid for
                        // every row, so obj.UniqueId is not sent. String.Join turns AllowAccessTo
                        // into one comma-separated string, for example a list holding 4 and 9
                        // becomes "4,9", and null stays null.
                        dt.Rows.Add(obj.BidID, obj.AccountEntityID, obj.BidExecutiveID, obj.OppurtunityName, obj.MethodologyID
                                    , obj.TypeOfStudyID, obj.RfpDescription, obj.CurrencyID, obj.CostingTemplateID, obj.RateCardID, obj.CreatedBy, obj.CreatedDate, obj.ModifiedBy, obj.ModifiedDate, obj.TermsandConditionsID,
                                    Guid.NewGuid(), obj.BidStatusID, obj.IsActive, obj.Comments, (obj.AllowAccessTo != null ? String.Join(",", obj.AllowAccessTo) : null), obj.ShowGrandTotal, obj.ShowCompositeCPI, obj.OfficeLocation, obj.ClientName, obj.ShowDataCollectionCosts,
                                    obj.ClientFileName, obj.OtherActivitiesComments, obj.CurrencyConversioRate, obj.RatecardGenpop, obj.RatecardB2B, obj.SalesOwner, obj.StudyForm,
                                    obj.TargetList, obj.ProfitMargin, obj.BidUniqueId, obj.EmailId);
                        BidUniqueId = obj.BidID;
                        BidName = obj.OppurtunityName;
                    }
                    if (obj.BidAudience != null)
                    {
                        foreach (BidAudience objaud in obj.BidAudience)
                        {
                            // Audience rows take the parent's BidID with ID left at 0.
                            dtBidAudience.Rows.Add(0, obj.BidID, objaud.AudienceID);
                        }
                    }

                    if (obj.StandardTemplate != null && obj.StandardTemplate.Count > 0)
                    {
                        foreach (StandardTemplate st in obj.StandardTemplate)
                        {
                            // st.ID is kept, but the BidID column takes obj.BidID whatever the
                            // template line holds.
                            dtStandardTemplate.Rows.Add(st.ID, obj.BidID, st.MarketID, st.AudienceId, st.AudienceSegment, st.IR, st.CompletesRequired, st.Feasibility, st.LOIinminutes, st.CPI, st.RC, st.IC, st.PMfee, st.IsOtherPhysician, st.TotalCosts, st.FieldTime, st.TableName, st.TableID, st.IsIncluded);
                        }
                    }
                    if (obj.BidVendorCost != null)
                    {
                        foreach (BidvendorCost BVC in obj.BidVendorCost)
                        {
                            // The BIDID column takes obj.BidID rather than BVC.BidID, keeping
                            // every vendor line tied to the bid being flattened.
                            dtBidvendorCost.Rows.Add(BVC.VendorCostID, BVC.MarketID, BVC.VendorID, BVC.CompletesRequired, BVC.CompletesFeasible, BVC.CurrencyID, BVC.CPI, BVC.TotalCost, obj.BidID, BVC.LOI, BVC.CPI_BA, BVC.MethodologyId, BVC.Ir, BVC.AudienceId, BVC.Margin, BVC.TotalCostVendor, BVC.VendorCompletesFeasible, BVC.AudienceSegment);
                        }
                    }

                    if (obj.OtherCost != null && obj.OtherCost.Count > 0)
                    {
                        foreach (var OC in obj.OtherCost)
                        {
                            dtothercost.Rows.Add(OC.CostID, OC.NumberOfMarkets, OC.NumberOfWords, OC.CostPermarket, OC.ToolID, OC.ComplexityID, OC.CostTypeID, OC.TranslationText, OC.NoOfCompletes, OC.PerCompleteCost, OC.NoOfOpenends, OC.CostPerCodeOrOpenEnd, OC.NoOfBanners, OC.CostPerBanner, OC.TotalCost, OC.FieldTime,obj.BidID);
                        }

                    }

                    if (obj.BidDocumentLibrary != null && obj.BidDocumentLibrary.Count > 0)
                    {
                        foreach (BidDocumentLibrary BDL in obj.BidDocumentLibrary)
                        {
                            dtBidDocumentLibrary.Rows.Add(BDL.ID, obj.BidID, BDL.DocumentsLinkID);
                        }
                    }
                    if (obj.BidRolesAndResponsibility != null && obj.BidRolesAndResponsibility.Count > 0)
                    {
                        foreach (RolesandResponsibilities RAR in obj.BidRolesAndResponsibility)
                        {
                            // The ID column is filled with the parent's BidID, followed by the
                            // role id and IsBArole.
                            dtbidrolesandResp.Rows.Add(obj.BidID, RAR.RolesAndResponsibilitiesid, RAR.IsBArole);
                        }
                    }
                }
                // AddWithValue with a DataTable value infers SqlDbType.Structured, so these seven
                // tables go as table-valued parameters without setting the type by hand; the
                // command text is set after the parameters, which is fine since nothing runs
                // before GetDataTable.
                SqlCommand cmd = new SqlCommand();
                SqlHelper oSqlHelper = new SqlHelper();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Bidtable", dt);
                cmd.Parameters.AddWithValue("@StandardTemplatetable", dtStandardTemplate);
                cmd.Parameters.AddWithValue("@BidAudience", dtBidAudience);
                cmd.Parameters.AddWithValue("@BidVendorCost", dtBidvendorCost);
                cmd.Parameters.AddWithValue("@BidDocumentLibrary", dtBidDocumentLibrary);
                cmd.Parameters.AddWithValue("@OtherCost", dtothercost);
                cmd.Parameters.AddWithValue("@RolesandResponsibilities", dtbidrolesandResp);
                cmd.CommandText = "dbo.SaveHealthSightRfp";
                DataTable ds = oSqlHelper.GetDataTable(cmd);
                // Success is judged only by the procedure returning at least one row; the contents
                // of that row are not read.
                if (ds.Rows.Count > 0) status = true;
                if (status)
                {
                    SqlCommand sqlCom = new SqlCommand();
                    sqlCom.CommandType = CommandType.StoredProcedure;
                    // The lookup uses the id of the last bid in the batch, and the first column of
                    // the first returned row is taken as the creator's address.
                    sqlCom.Parameters.AddWithValue("@hsBidid", BidUniqueId);
                    sqlCom.CommandText = "dbo.GetHsRfpCreatedBy";
                    DataTable dreader = oSqlHelper.GetDataTable(sqlCom);
                    if (dreader.Rows.Count > 0)
                    {
                        List<string> mailTo = new List<string> { dreader.Rows[0][0].ToString() };
                        // The numeric bid id is passed as text because SendMail appends it to the
                        // ClientPagePath setting to fetch the page.
                        SendMail(BidUniqueId.ToString(), mailTo, BidName);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return status;
        }


        /// <summary>
        /// Records a file name against a bid whose id arrives as text and is converted with
        /// ToIntSafe. The scalar the procedure returns is discarded; any exception gives false,
        /// otherwise true.
        /// </summary>
        public bool SaveHSbidfile(string BIDID, string fileName)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("spSaveBidFile");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BIDID", BIDID.ToIntSafe());
                cmd.Parameters.AddWithValue("@fileName", fileName);
                SqlHelper qry = new SqlHelper();
                qry.ExecuteScalar(cmd);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Send Mail to RFP creator with client version link after successfull submission of HS RFP.
        /// </summary>
        /// <param name="UniqueId">Return At The time Of SavingRFP</param>
        /// <param name="lst">Created By email Id</param>
        private void SendMail(string UniqueId, List<string> lst, string opportunityname)
        {
            // Only SmtpException is absorbed below; a failed download, a malformed address or a
            // missing setting throws out of this method to its caller.
            try
            {
                string mailBody = string.Empty;
                // The mail body is the HTML of the client page itself, fetched over HTTP from the
                // ClientPagePath setting plus the id and decoded as UTF-8.
                using (var client = new WebClient())
                {
                    client.Encoding = System.Text.Encoding.UTF8;
                    Uri uri = new Uri(System.Configuration.ConfigurationManager.AppSettings["ClientPagePath"] + UniqueId);
                    mailBody = client.DownloadString(uri);
                }
                var mail = new MailMessage();
                mail.From = new MailAddress("Example Panel <noreply@panel.example>");
                mail.Subject = "Client Version - " + opportunityname; ;
                // These literal replacements strip a background image tag, the opening part of a
                // logo image tag and its trailing size attributes; each one only takes effect when
                // the page text matches the string exactly.
                mailBody = mailBody.Replace("<img src=\"/Images/bg_shadow.jpg\" id=\"bgshadow\" alt=\"bgscr\" />", "");
                mailBody = mailBody.Replace("<img src=\"http://203.0.113.7:9393/Images/logoBA.gif\" alt=\"Company Logo\"", "");
                mailBody = mailBody.Replace("width=\"500\" height=\"100\" />", "");
                // Every "../../" relative prefix is swapped for the ExcelDownloadPath setting, so
                // for example "../../files/x.xlsx" becomes that setting followed by
                // "files/x.xlsx", letting links resolve from inside a mail client.
                mailBody = mailBody.Replace("../../", System.Configuration.ConfigurationManager.AppSettings["ExcelDownloadPath"]);
                mail.Body = mailBody;
                mail.IsBodyHtml = true;

                // The client created here is immediately replaced by GetSmtpClient(""), which
                // builds one from the stored mail settings.
                SmtpClient SMTP_SERVER = new SmtpClient();
                SMTP_SERVER = GetSmtpClient("");
                if (lst != null && lst.Count > 0)
                {
                    // One message per recipient: the address is added, the mail sent, then removed
                    // again, so each send goes to a single address; RemoveAt(0) works because To
                    // holds only that entry at this point.
                    foreach (var item in lst)
                    {
                        mail.To.Add(new MailAddress(item));
                        SMTP_SERVER.Send(mail);
                        Thread.Sleep(1);
                        mail.To.RemoveAt(0);
                    }
                }
            }
            catch (SmtpException ex)
            {
            }

        }

        /// <summary>
        /// Builds an SmtpClient, either plainly for a given host name or from a stored settings
        /// string. That string is InterlAppMailSetting when not empty, otherwise
        /// PanelStationMailSetting, and the test setting replaces both when UseTestMailSetting is
        /// true. As a side effect, each call refreshes three static values on PMSLIBCommon, which
        /// any other code reading them will then see.
        /// </summary>
        public static SmtpClient GetSmtpClient(string SMTPServer)
        {

            if (!string.IsNullOrEmpty(SMTPServer))
                return new SmtpClient(SMTPServer);

            SmtpClient client = new SmtpClient();
            string Username = string.Empty, Password = string.Empty, mailsetting = string.Empty;

            // These three values are reloaded on every call, while PanelStationMailSetting is not
            // loaded here and keeps whatever value it already had.
            PMSLIBCommon.InterlAppMailSetting = Common.GetSettingValue("InterlAppMailSetting");
            PMSLIBCommon.TestMailSetting = Common.GetSettingValue("TestMailSetting");
            PMSLIBCommon.UseTestMailSetting = Common.GetSettingValue("UseTestMailSetting").ToBooleanSafe();

            if (PMSLIBCommon.InterlAppMailSetting != string.Empty)
            {
                mailsetting = PMSLIBCommon.InterlAppMailSetting;
            }
            else if (PMSLIBCommon.PanelStationMailSetting != string.Empty)
            {
                mailsetting = PMSLIBCommon.PanelStationMailSetting;
            }

            if (PMSLIBCommon.UseTestMailSetting)
            {
                mailsetting = PMSLIBCommon.TestMailSetting;
            }

            // The setting must be exactly five ';'-separated Key:Value pairs, for instance
            // "Host:h;Port:25;Username:u;Password:p;EnableSsl:true". Any other count skips the
            // loop, leaving the client with its default host and port and empty credentials.
            string[] mailsettingsplit = mailsetting.Split(';');
            if (mailsettingsplit.Length == 5)
            {
                foreach (string set in mailsettingsplit)
                {
                    // Keys are matched with Contains and tested in this order. Only the text
                    // between the first and second ':' is taken as the value, so a value
                    // containing ':' is cut short there, and a pair with no ':' throws.
                    if (set.Split(':').GetValue(0).ToString().Contains("Host"))
                    {
                        client.Host = set.Split(':').GetValue(1).ToString();
                    }
                    else if (set.Split(':').GetValue(0).ToString().Contains("Port"))
                    {
                        // The port text goes through ToIntSafe, and EnableSsl below through
                        // ToBooleanSafe, rather than being parsed directly.
                        client.Port = set.Split(':').GetValue(1).ToIntSafe();
                    }
                    else if (set.Split(':').GetValue(0).ToString().Contains("Username"))
                    {
                        Username = set.Split(':').GetValue(1).ToString();
                    }
                    else if (set.Split(':').GetValue(0).ToString().Contains("Password"))
                    {
                        Password = set.Split(':').GetValue(1).ToString();
                    }
                    else if (set.Split(':').GetValue(0).ToString().Contains("EnableSsl"))
                    {
                        client.EnableSsl = set.Split(':').GetValue(1).ToBooleanSafe();
                    }
                }
            }
            // Credentials are always assigned, with empty strings when no Username or Password
            // pair was found.
            client.Credentials = new NetworkCredential(Username, Password);
            return client;
        }

        /// <summary>
        /// Sends the client-version mail for an existing bid. It looks up the creator with
        /// GetHsRfpCreatedBy, as SaveHSRfpDetails does, and calls SendMail with the id and the
        /// given opportunity name. Exceptions from the lookup or the mail are absorbed by the empty
        /// catch.
        /// </summary>
        public bool RFPEmailSend(int BIDid, string OpportunityName)
        {
            bool status = false;
            try
            {
                SqlCommand dCmd = new SqlCommand();
                SqlHelper dSh = new SqlHelper();
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@hsBidid", BIDid);
                dCmd.CommandText = "dbo.GetHsRfpCreatedBy";
                DataTable dreader = dSh.GetDataTable(dCmd);
                if (dreader.Rows.Count > 0)
                {
                    List<string> mailTo = new List<string> { dreader.Rows[0][0].ToString() };
                    SendMail(BIDid.ToString(), mailTo, OpportunityName);
                }
            }
            catch { }
            return status;
        }

        /// <summary>
        /// Sets a bid's status through spUpdateHSbidStatus; the scalar result is ignored, and the
        /// bool only tells whether an exception occurred.
        /// </summary>
        public bool UpdateBidStatus(int HsBIDID, int BidStatus)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("spUpdateHSbidStatus");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@HsBIDID", HsBIDID);
                cmd.Parameters.AddWithValue("@BidStatus", BidStatus);
                SqlHelper qry = new SqlHelper();
                qry.ExecuteScalar(cmd);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores a follow-up status and remarks for a bid, sending the status as the int value of
        /// BidFollowUpStatus. Enum.Parse here is case-sensitive, so text must match a member name
        /// exactly or be a number. A number maps straight through, for example "3" gives 3, even
        /// when no member has that value. Any exception gives false, success gives true.
        /// </summary>
        public bool bidfollowup(BidFollowUp obj)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("spUpdateBidFollowUp");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BidId", obj.BidId);
                // Enum.Parse throws when the status text is not a BidFollowUpStatus name or
                // number; the row is then left unchanged and false is returned.
                cmd.Parameters.AddWithValue("@FollowupStatus", (int)Enum.Parse(typeof(BidFollowUpStatus), obj.Status.ToStringSafe()));
                cmd.Parameters.AddWithValue("@Remarks", obj.Remarks);
                SqlHelper qry = new SqlHelper();
                qry.ExecuteScalar(cmd);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        #endregion Methods

    }
}
