using PMSBL.Entity;
using PMSDAL;
using PMSLIB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;

namespace PMSBL.Manager
{
    /// <summary>
    ///  Class - SelectionCriteriaOthersManager
    /// </summary>
    public class SelectionCriteriaOthersManager : BaseParentChildEntity<SelectionCriteriaOthers>
    {
        #region [Constructor 1.0.0.0]

        /// <summary>
        /// Purpose to initialize class variables
        /// </summary>
        public SelectionCriteriaOthersManager() { }

        #endregion

        #region [Method 1.0.0.0]

        /// <summary>
        /// This method is a get method used to Get the list of object SelectionCriteriaOthers based on criteria that used for this project
        /// </summary>
        /// <returns></returns>
        public List<SelectionCriteriaOthers> SelectionCriteriaGet()
        {
            // Get() builds the procedure name from the entity name; this flag puts the Get suffix
            // after that name, so it must be set before every call.
            this.AppendGetSetAfterProcName = true;
            List<SelectionCriteriaOthers> objSelectionCriteriaOthers = Get();
            return objSelectionCriteriaOthers;
        }

        /// <summary>
        /// This method is a get method used to Get the list of object SelectionCriteriaOthers based on the List of Key Value Pair passed as input
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<SelectionCriteriaOthers> SelectionCriteriaOthersGet(List<KeyValuePair<string, object>> list)
        {
            // The flag is set again here because any earlier call on this instance may have
            // changed it; the key value pairs become the procedure's filter parameters.
            this.AppendGetSetAfterProcName = true;
            List<SelectionCriteriaOthers> objList = Get(list);
            return objList;
        }

        /// <summary>
        /// This method is used to save the Object of SlectionCriteriaAndQuota
        /// </summary>
        /// <param name="Obj"></param>
        /// <returns></returns>		
        public SelectionCriteriaOthers SelectionCriteriaOthersSave(SelectionCriteriaOthers Obj)
        {
            this.AppendGetSetAfterProcName = true;
            // IsActive is left out of the save parameters, so a save through this path never
            // changes the stored active state.
            this.ExcludedFieldsForSave = new string[] { "IsActive" };
            // The returned object is the one Save yields, which may hold values set by the
            // database such as a new ID.
            SelectionCriteriaOthers objSelectionCriteriaOthers = Save(Obj, this.ExcludedFieldsForSave);
            return objSelectionCriteriaOthers;
        }

        /// <summary>
        /// Method to save project quota monitoring
        /// </summary>
        /// <param name="ObjSCO"></param>
        /// <param name="objPQM"></param>
        /// <returns></returns>
        public int SelectionCriteriaOthersSaveWithQuotaMonitor(SelectionCriteriaOthers ObjSCO, ProjectQuotaMonitor objPQM)
        {
            int flag = 0;
            // The quota monitor only contributes its Name; the procedure is given the criteria row
            // and the quota name in one call.
            SqlParameter[] parms = new SqlParameter[] 
			{
						new SqlParameter("@ID",ObjSCO.ID),
						new SqlParameter("@SampleId",ObjSCO.SampleId),
						new SqlParameter("@ProjectID",ObjSCO.ProjectId),
						new SqlParameter("@CriteriaType",ObjSCO.CriteriaType),
						new SqlParameter("@CombinedFinalExpression ",ObjSCO.CombinedFinalExpression),
						new SqlParameter("@CreatedBy",ObjSCO.CreatedBy),
						new SqlParameter("@CreatedDate",ObjSCO.CreatedDate),
						new SqlParameter("@ModifiedBy",ObjSCO.ModifiedBy),
						new SqlParameter("@ModifiedDate",ObjSCO.ModifiedDate),
                        new SqlParameter("@ProjectQuotaName",objPQM.Name)
			};

            SqlCommand cmd = new SqlCommand("dbo.SelectionCriteriaOthersSaveWithQuotaMonitor");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(parms);
            SqlHelper helper = new SqlHelper();
            // The scalar result is converted to an int flag; a null scalar converts to zero, the
            // same as the initial value.
            flag = Convert.ToInt32(helper.ExecuteScalar(cmd));
            return flag;
        }
        #endregion

    }
}
