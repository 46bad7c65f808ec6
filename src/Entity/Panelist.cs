/*
 * Holds a panel member's account, contact, demographic and status fields together with a list of
 * profiling answers. It has no behaviour, and its flags and dates are nullable, so an unknown
 * value stays null.
 */
using System;
using System.Collections.Generic;

namespace PMSBL.Entity
{
    /// <summary>
    /// A panel member with profiling answers.
    /// </summary>
    [Serializable]
    public class Panelist : BaseEntity
    {
        /// <summary>
        /// This is null unless a caller assigns a list. Each answer in it is a separate
        /// PanelistProfilingData object carrying its own PanelistId, which nothing here checks
        /// against this panelist's id.
        /// </summary>
        public List<PanelistProfilingData> PanelistProfilingData { get; set; }
        public string ErrorMessage { get; set; }
        public string ReasonForUnsubscription { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MobileNo { get; set; }
        public bool? IsMobileVerified { get; set; }
        public string Otp { get; set; }
        public int? CountryId { get; set; }
        public int? LanguagePreference { get; set; }
        public bool? IsDOI { get; set; }
        public string Status { get; set; }
        public DateTime? DateOfLastParticipation { get; set; }
        public DateTime? LastLoginDate { get; set; }
        public string Gender { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string City { get; set; }
        public string Zip { get; set; }
        public bool? IsHaveCar { get; set; }
        public int? SubId { get; set; }
    }
}
