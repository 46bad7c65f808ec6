/*
 * Runs rate-card stored procedures through PMSDAL.SqlHelper. One fills a dropdown list of RateCard
 * entities, one asks the database for a CPI string from market, rate card, audience, IR, completes
 * and LOI values, and one stores an image string. Each method builds its own SqlCommand and
 * SqlHelper, so the calls share no command state and can be made in any order.
 */
using System;
using System.Collections.Generic;
using PMSBL.Entity;
using System.Data;

namespace PMSBL.Manager
{
    public class RateCardManager : BaseParentChildEntity<RateCard>
    {
        /// <summary>
        /// Starts from an empty list, so callers get an empty, non-null list when the procedure
        /// returns a null table or zero rows. Only otherwise are the rows mapped to RateCard
        /// through the inherited ConvertToEntityList.
        /// </summary>
        public List<PMSBL.Entity.RateCard> LoadRateCarddropdown()
        {
            List<RateCard> ratecardlist = new List<RateCard>();
            DataTable ratecard = new DataTable();
            PMSDAL.SqlHelper helper = new PMSDAL.SqlHelper();
            System.Data.SqlClient.SqlCommand queryCommand = new System.Data.SqlClient.SqlCommand();
            queryCommand.CommandType = System.Data.CommandType.StoredProcedure;
            queryCommand.CommandText = "dbo.spbindratecarddropdown";
            ratecard = helper.GetDataTable(queryCommand);
            if (ratecard != null && ratecard.Rows.Count > 0)
            {
                ratecardlist = ConvertToEntityList<RateCard>(ratecard, null);

            }
            return ratecardlist;
            
        }

        #region getCPI.CR
        /// <summary>
        /// The six values go to GetCPI as named parameters, so their order in the Parameters
        /// collection does not matter. The result is the string that ExecuteScalar returns, and any
        /// exception reaches the caller.
        /// </summary>
        public string GetCpi(string market, Int32 audienceId,string ratecard,int ir, int completes, int loi)
        {
            string cpi;
            try
            {
                System.Data.SqlClient.SqlCommand queryCommand = new System.Data.SqlClient.SqlCommand("GetCPI");
                queryCommand.CommandType = CommandType.StoredProcedure;
                queryCommand.Parameters.AddWithValue("@MarketName", market);
                queryCommand.Parameters.AddWithValue("@RateCardName", ratecard);
                queryCommand.Parameters.AddWithValue("@AudienceId", audienceId);
                queryCommand.Parameters.AddWithValue("@IR", ir);
                queryCommand.Parameters.AddWithValue("@Completes", completes);
                queryCommand.Parameters.AddWithValue("@Loi", loi);

                PMSDAL.SqlHelper helper = new PMSDAL.SqlHelper();
                cpi = helper.ExecuteScalar(queryCommand);
            }
            catch (Exception)
            {
                throw;
            }
            return cpi;
        }
        #endregion

       
            public void insertimage(string img)
                {
                    try
                    {
                        System.Data.SqlClient.SqlCommand queryCommand = new System.Data.SqlClient.SqlCommand("insertimage");
                        queryCommand.CommandType = CommandType.StoredProcedure;
                        queryCommand.Parameters.AddWithValue("@image", img);
                        PMSDAL.SqlHelper helper = new PMSDAL.SqlHelper();
                        helper.ExecuteQuery(queryCommand);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }


                }
                
        #region Constructors

        public RateCardManager()
            : base()
        {

        }

        #endregion
    }
}
