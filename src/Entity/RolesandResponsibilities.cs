namespace PMSBL.Entity
{
    /// <summary>
    /// A role and responsibility line of a bid.
    /// </summary>
    public class RolesandResponsibilities
    {
        public int ID { get; set; }
        public bool IsBArole { get; set; }
        public int RolesAndResponsibilitiesid { get; set; }
    }
}
