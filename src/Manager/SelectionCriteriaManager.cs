/*
 * Reads and saves SelectionCriteria records by setting inherited flags and passing the call on to
 * the base class's Get and Save.
 */
using System.Collections.Generic;
using PMSBL.Entity;

namespace PMSBL.Manager
{
    public class SelectionCriteriaManager : BaseParentChildEntity<SelectionCriteria>
    {

        public SelectionCriteriaManager()
        {
        }
       
        public List<SelectionCriteria> SelectionCriteriaGet()
        {
            // Each public method sets this flag itself before calling the base, so it is set
            // whatever an earlier call left behind.
            AppendGetSetAfterProcName = true;
            
            return Get();
        }


        public List<SelectionCriteria> SelectionCriteriaGet(List<KeyValuePair<string, object>> list)
        {
            AppendGetSetAfterProcName = true;
           
            return Get(list);
        }


        public SelectionCriteria SelectionCriteriaSave(SelectionCriteria Obj)
        {
            AppendGetSetAfterProcName = true;
            // The array stays stored on the inherited member after this call, not only passed to
            // Save.
            ExcludedFieldsForSave = new string[] {"IsActive", "ProjectID"};
            SelectionCriteria objModified = Save(Obj, ExcludedFieldsForSave);
            return objModified;
        }



    }
}
