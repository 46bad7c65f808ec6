/*
 * Serializable log row linking a panelist ID to a template ID and template type, with a creation
 * date that may be null.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public  class Emailslog
    {
        public int Id { get; set; }
        public int Panelistid { get; set; }
        public int Templateid { get; set; }
        public int Templatetype { get; set; }
        public DateTime? Createddate { get; set; }                  
    }

}
