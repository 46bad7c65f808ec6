/*
 * Works with DocumentsLibrary entities solely through members inherited from
 * BaseParentChildEntity, since it declares none of its own.
 */
using PMSDAL;
using System.Data.SqlClient;
using PMSBL.Entity;
using PMSLIB;
namespace PMSBL.Manager
{
    public class DocumentManager : BaseParentChildEntity<PMSBL.Entity.DocumentsLibrary>
    {
        public DocumentManager()
        {

        }

        
    }
}
