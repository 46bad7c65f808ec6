/*
 * Wraps panelist campaign data access over the inherited base entity class. The get and save
 * methods set AppendGetSetAfterProcName before handing off to the base Get or Save.
 * GetDOIReminderMailsData instead builds its own stored procedure command. It returns the
 * procedure's result sets as a DataSet and hands back a portal URL through its ref parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PMSBL;
using PMSDAL;
using PMSLIB;
using PMSBL.Entity;

namespace PMSBL.Manager
{
   public class PanelistCampaignManager : BaseParentChildEntity<PanelistCampaign>
    {
       public PanelistCampaignManager()
	   {
       }

       /// <summary>
       /// Get Panelist Campaign Details
       /// </summary>
       /// <returns>List<PanelistCampaign></returns>
       public List<PanelistCampaign> PanelistCampaignGet()
       {
           // The flag is set on every call before Get runs, so this method does not rely on an
           // earlier call having set it.
           AppendGetSetAfterProcName = true;

           List<PanelistCampaign> mList = Get();

           return mList;
       }


       public List<PanelistCampaign> PanelistCampaignGet(List<KeyValuePair<string, object>> list)
       {
           AppendGetSetAfterProcName = true;
           List<PanelistCampaign> mList = Get(list);

           return mList;
       }
       /// <summary>
       /// To Save panelist campaign details
       /// </summary>
       public PanelistCampaign PanelistCampaignSave(PanelistCampaign Obj)
       {
           AppendGetSetAfterProcName = true;
           PanelistCampaign mList = Save(Obj);

           return mList;
       }

       public DataSet GetDOIReminderMailsData(ref String PortalUrl)
        {

            DataSet Out = new DataSet();
            try
            {
                 // Output parameter sized to 400 characters, which the procedure fills alongside
                 // its result sets.
                 SqlParameter obj_portalurl = new SqlParameter("@PortalUrl", SqlDbType.VarChar, 400);
                 obj_portalurl.Direction = ParameterDirection.Output;

                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "spGetDOIReminderMailsData";
                cmd.Parameters.Add(obj_portalurl);
                SqlHelper Obj = new SqlHelper();
                Out = Obj.GetDataSet(cmd);
                // Read only after GetDataSet has run the command, because ADO.NET fills output
                // parameters after execution.
                PortalUrl = obj_portalurl.Value.ToStringSafe();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            return Out;
        }
	 }
}
