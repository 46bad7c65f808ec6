/*
 * Describes an externally sourced sample: its cost per interview, the vendor links for completes,
 * quota-full and terminates, and the partner redirect flags, as a plain Serializable property bag.
 */
using System;

namespace PMSBL.Entity
{
    /// <summary>
    /// A sample bought from an external vendor, with the vendor's redirect links.
    /// </summary>
    [Serializable]
    public class ExternalSample : BaseEntity
    {
        /// <summary>
        /// Lower-case names such as this one and panelduplicatelink still match columns of any case
        /// when filled through ConvertToEntity, because it looks up properties ignoring case.
        /// </summary>
        public string clientqualityfail { get; set; }
        public decimal CostPerInterview { get; set; }
        public string ExternalVendorCompletesLink { get; set; }
        public int ExternalVendorId { get; set; }
        public string ExternalVendorQuotaFullLink { get; set; }
        public string ExternalVendorTerminatesLink { get; set; }
        public bool IsRedirectToPartner { get; set; }
        public bool IsReverseSampling { get; set; }
        public string panelduplicatelink { get; set; }
        public string PartnerUrl { get; set; }
        public int ProjectId { get; set; }
        public int ProjectSampleId { get; set; }
        public string ResponseNeeded { get; set; }
        public string SampleName { get; set; }
        public byte? StatusId { get; set; }
        public string UniqueidStatic { get; set; }
    }
}
