/*
 * Wraps panelist mapping data access over the inherited base entity class. The constructor names
 * the columns to exclude from get and save. Each get or save sets AppendGetSetAfterProcName before
 * handing off to the base Get or Save.
 */
using System.Collections.Generic;
using PMSBL;
using PMSDAL;
using PMSLIB;
using PMSBL.Entity;

namespace PMSBL.Manager
{
   public class PanelistMappingManager : BaseParentChildEntity<PanelistMapping>
    {
       public PanelistMappingManager()
	   {
           // The same five names are set for save and get, once in the constructor, before any get
           // or save can run.
           ExcludedFieldsForSave = new string[] { "CreatedDate", "ModifiedDate", "CreatedBy", "ModifiedBy", "IsActive" };
           ExcludedFieldsForGet = new string[] { "CreatedDate", "ModifiedDate", "CreatedBy", "ModifiedBy", "IsActive" };
       }

       /// <summary>
       /// Get Panelist Mapping Details
       /// </summary>
       /// <returns>List<PanelistMapping></returns>
       public List<PanelistMapping> PanelistMappingGet()
       {
           AppendGetSetAfterProcName = true;

           List<PanelistMapping> mList = Get();

           return mList;
       }


       public List<PanelistMapping> PanelistMappingGet(List<KeyValuePair<string, object>> list)
       {
           AppendGetSetAfterProcName = true;
           List<PanelistMapping> mList = Get(list);

           return mList;
       }
       /// <summary>
       /// To Save panelist mapping details
       /// </summary>
       public bool PanelistMappingSave(PanelistMapping mappingObj)
       {
           AppendGetSetAfterProcName = true;
           PanelistMapping mList = Save(mappingObj);

           // Reduces the saved result to a bool: a null result or an ID of 0 gives false, while a
           // returned mapping with ID 12 gives true.
           if (mList != null)
           {
               if (mList.ID != 0) return true;
               else return false;
           }
           else
               return false;
       }
	 }
}
