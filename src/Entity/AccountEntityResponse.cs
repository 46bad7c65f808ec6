/*
 * Flat response shapes for an account entity and its office locations, carried as data with no
 * behavior. AccountEntityResponse declares its own audit fields rather than extending BaseEntity,
 * and nests OfficeLocationResponse items through its OfficeLocation list.
 */
using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    public class AccountEntityResponse
    {
        public int Id { get; set; }
        public string OriginParentName { get; set; }
        public string AccountRegionName { get; set; }
        public string AccountEntityName { get; set; }
        public string Region { get; set; }
        /// <summary>
        /// No initializer, so this is null until a caller assigns a list; check it before
        /// iterating.
        /// </summary>
        public List<OfficeLocationResponse> OfficeLocation { get; set; }
        public string AccountManager { get; set; }
        public string ADLead { get; set; }
        public string USSalesLead { get; set; }
        public string EuropeSalesLead { get; set; }
        /// <summary>
        /// Typed as string, not bool, so any text the source supplies is kept exactly as given.
        /// </summary>
        public string IsSalesLead { get; set; }
        public string AccountFocus { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public int? ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }

    }
    public class OfficeLocationResponse
    {
        public int Id { get; set; }
        public string Location { get; set; }
        public string City { get; set; }
        public string EmailId { get; set; }
        public string ClientName { get; set; }
        public string SalesOwner { get; set; }
        public string PhoneNumber { get; set; }
        public string Designation { get; set; }
    }
}
