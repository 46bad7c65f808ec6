/*
 * Holds account records as plain data: AccountEntity carries numeric IDs for an account and its
 * related region, manager, origin parent, lead, sales, category and client, plus separate
 * display-name strings, while AccountEntityRequest carries account details entirely as text.
 * Neither type validates, converts or links its values; callers fill and read them directly.
 */
using System;
using PMSBL.Common;

namespace PMSBL.Entity
{
    /// <summary>
    /// With this attribute, runtime formatters that honour it serialize the private backing fields
    /// below, so renaming those fields can change the serialized form.
    /// </summary>
    [Serializable]
    public class AccountEntity : BaseEntity
    {

        #region fields
        private int _AccountEntityID;
        private string _AccountEntityName;
        private int _AccountRegionID;
        private int _AccountManagerID;
        private int _OriginParentID;
        private int _AccountLeadID;
        private int _SalesID;
        private int _ClientCategoryID;
        private int _ClientID;
        private int _isapproved;
        #endregion

        #region Properties

        /// <summary>
        /// These name strings are independent auto-properties; setting an ID below does not update
        /// its matching name, so both must be set together to stay consistent.
        /// </summary>
        public string AccountRegionName { get; set; }
        public string AccountManagerName { get; set; }
        public string OriginParentName { get; set; }
        public string AccountLeadName { get; set; }
        public string ClientCategoryName { get; set; }
        public string ClientName { get; set; }
        public string SalesLead { get; set; }
        public int AccountEntityID
        {
            get { return _AccountEntityID; }
            set { _AccountEntityID = value; }
        }
        public string AccountEntityName
        {
            get { return _AccountEntityName; }
            set { _AccountEntityName = value; }
        }
        public int AccountRegionID
        {
            get { return _AccountRegionID; }
            set { _AccountRegionID = value; }
        }
        public int AccountManagerID
        {
            get { return _AccountManagerID; }
            set { _AccountManagerID = value; }
        }
        public int OriginParentID
        {
            get { return _OriginParentID; }
            set { _OriginParentID = value; }
        }
        public int AccountLeadID
        {
            get { return _AccountLeadID; }
            set { _AccountLeadID = value; }
        }
        public int SalesID
        {
            get { return _SalesID; }
            set { _SalesID = value; }
        }
        public int ClientCategoryID
        {
            get { return _ClientCategoryID; }
            set { _ClientCategoryID = value; }
        }
        public int ClientID
        {
            get { return _ClientID; }
            set { _ClientID = value; }
        }
        /// <summary>
        /// Stored as an int rather than a bool; no range is enforced, so any integer is accepted.
        /// </summary>
        public int Isapproved
        {
            get { return _isapproved; }
            set { _isapproved = value; }
        }
        #endregion
    }

    /// <summary>
    /// Every member is a string, including CreatedDate and PhoneNumber, so no format check happens
    /// here and unset members stay null.
    /// </summary>
    public class AccountEntityRequest
    {

        public string EmailId { get; set; }
        public string OriginParentName { get; set; }
        public string OfficeLocation { get; set; }
        public string ClientName { get; set; }
        public string AccountManager { get; set; }
        public string ADLead { get; set; }
        public string AccountFocus { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedDate { get; set; }
        public string SalesOwner { get; set; }
        public string PhoneNumber { get; set; }
        public string Designation { get; set; }
    }
}
