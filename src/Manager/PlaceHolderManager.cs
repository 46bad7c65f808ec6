/*
 * Fetches placeholder records through the inherited Get of BaseParentChildEntity, either
 * unfiltered or with key/value filter pairs. Both overloads set AppendGetSetAfterProcName on the
 * instance first, and it stays set afterward.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web.Hosting;
using PMSBL.Entity;

namespace PMSBL.Manager
{
    public class PlaceHolderManager : BaseParentChildEntity<PlaceHolder>
    {
        public PlaceHolderManager() { }


        #region Methods

        public List<PlaceHolder> PlaceHolderGet()
        {
            AppendGetSetAfterProcName = true;
            List<PlaceHolder> objPlaceHolder = Get();
            return objPlaceHolder;
        }

        public List<PlaceHolder> PlaceHolderGet(List<KeyValuePair<string, object>> list)
        {
            AppendGetSetAfterProcName = true;
            // The pairs are handed unchanged to the base Get, which builds the procedure call from
            // them.
            List<PlaceHolder> objPlaceHolder = Get(list);
            return objPlaceHolder;
        }


        #endregion
    }
}
