/*
 * Serializable data holder for one email status: identifiers, a numeric status and an optional
 * update time.
 */
using System;

namespace PMSBL
{
    [Serializable]
    public class Emailstatus
    {
        public int Id { get; set; }
        public int Sourceid { get; set; }
        public string Uniqueid { get; set; }
        public int Status { get; set; }
        public DateTime? Updatedtime { get; set; }
    }

}
