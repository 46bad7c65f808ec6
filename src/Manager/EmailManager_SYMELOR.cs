/*
 * Saves an Emails_SYMELOR entity through the inherited Save of BaseParentChildEntity and returns
 * the entity that Save gives back.
 */
using System;
using PMSDAL;
using System.Data.SqlClient;
using PMSLIB;
using System.Web;
using PMSBL.Utilities;

namespace PMSBL.Manager {
    public class EmailManager_SYMELOR: BaseParentChildEntity<Entity.Emails_SYMELOR>{

        public EmailManager_SYMELOR() { }
        public Entity.Emails_SYMELOR EmailSave(Entity.Emails_SYMELOR Object)
        {
            // Set on every call before Save runs, so the base class sees it during this save.
            AppendGetSetAfterProcName = true;

            Entity.Emails_SYMELOR blockIDs = Save(Object);

            return blockIDs;
        }
        
    }
}
