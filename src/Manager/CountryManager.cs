/*
 * Wraps the inherited Get of BaseParentChildEntity<Country> so callers receive countries as a
 * List<Country>. AppendGetSetAfterProcName is set on the instance before each Get call.
 */
using System.Collections.Generic;
using PMSBL.Common;
using PMSBL.Entity;

namespace PMSBL.Manager
{
   public class CountryManager : BaseParentChildEntity<Country>
    {
       #region Constructors
        public CountryManager()
            : base()
        {

        }
        #endregion

       /// <summary>
       /// This method is used to get Country details.
       /// </summary>
       /// <returns>List<Country></returns>
       public List<Country> GetCountry()
       {
           this.AppendGetSetAfterProcName = true;
           List<Country> boCountry = this.Get();
           return boCountry;
       }
    }
}
