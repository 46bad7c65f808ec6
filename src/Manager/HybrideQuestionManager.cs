/*
 * Passes the caller's filters unchanged to the base class Get and returns the HybrideQuestion
 * rows.
 */
using System.Collections.Generic;
using PMSBL.Entity;

namespace PMSBL.Manager
{
    public class HybrideQuestionManager : BaseParentChildEntity<HybrideQuestion>
    {
        public List<HybrideQuestion> HybrideQuestionGet(List<KeyValuePair<string, object>> filters)
        {
            // This is set on the instance before Get runs and stays set afterwards.
            AppendGetSetAfterProcName = true;
            return Get(filters);
        }
    }
}
