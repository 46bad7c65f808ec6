/*
 * Saves and reads external vendor samples by calling stored procedures directly through SqlHelper,
 * bypassing the inherited Save and Get. Each method catches exceptions, logs them through
 * ExceptionLogger and returns a fallback instead of throwing. The fallback is an empty string from
 * the save and an empty DataTable from the two reads. The AppendGetSetAfterProcName flag and the
 * child entity list set in the constructor are read by none of this class's own methods; they
 * configure the inherited base class.
 */
namespace PMSBL.Manager
{
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.Generic;

    using PMSBL.Entity;
    using PMSDAL;
    using PMSLIB;
    using PMSBL.Common;
    using System;
    using BizLogic.Manager;

    public class ExternalSampleManager : BaseParentChildEntity<ExternalSample>, IDisposable
    {
        #region Constructor
        public ExternalSampleManager()
        {
            this.AppendGetSetAfterProcName = true;

            List<ChildEntityInfo> ChildEntityInfo = new List<ChildEntityInfo>();

            // The single ChildEntityInfo entry links the parent's ID database field, under entity
            // field name ExternalSample, to the child's ID in table ExternalSample. The child side
            // has no entity field name.
            ChildEntityInfo.Add(new ChildEntityInfo
            {
                ParentProperty = new FieldMapping
                {
                    EntityFieldName = "ExternalSample",
                    DatabaseFieldName = "ID",
                },
                ChildProperty = new FieldMapping
                {
                    EntityFieldName = null,
                    DatabaseFieldName = "ID",
                },
                TableName = "ExternalSample",

            });

            this.ChildEntityInfoList = ChildEntityInfo;
        }
        #endregion

        #region Methods
        /// <summary>
        /// ExternalSampleSave
        /// </summary>
        /// <param name="externalSample"></param>
        /// <returns></returns>
        public string ExternalSampleSave(ExternalSample externalSample)
        {
            string ProjectSampleId = string.Empty;

            try
            {
                if (externalSample != null)
                {
                    // There are twenty-one parameters, one per entity property. The quality-fail
                    // and panel-duplicate link parameters are filled from the properties
                    // clientqualityfail and panelduplicatelink, so renaming either side must keep
                    // these pairs matched.
                    SqlParameter[] paramArray = new SqlParameter[] {    
                    new SqlParameter("@ExternalVendorId", externalSample.ExternalVendorId),
                    new SqlParameter("@SampleName", externalSample.SampleName),
                    new SqlParameter("@ExternalVendorCompletesLink", externalSample.ExternalVendorCompletesLink),
                    new SqlParameter("@ExternalVendorQuotaFullLink", externalSample.ExternalVendorQuotaFullLink),
                    new SqlParameter("@ExternalVendorTerminatesLink", externalSample.ExternalVendorTerminatesLink),
                    new SqlParameter("@ExternalVendorclientqualityfaillink",externalSample.clientqualityfail),
                    new SqlParameter("@ExternalVendorpanelduplicatelink",externalSample.panelduplicatelink),
                    new SqlParameter("@ResponseNeeded", externalSample.ResponseNeeded),
                    new SqlParameter("@StatusId", externalSample.StatusId),
                    new SqlParameter("@CreatedDate", externalSample.CreatedDate),
                    new SqlParameter("@CreatedBy", externalSample.CreatedBy),
                    new SqlParameter("@ModifiedDate",externalSample.ModifiedDate),
                    new SqlParameter("@ModifiedBy",externalSample.ModifiedBy),
                    new SqlParameter("@IsActive", externalSample.IsActive),
                    new SqlParameter("@ProjectId", externalSample.ProjectId),
                    new SqlParameter("@IsReverseSampling", externalSample.IsReverseSampling),
                    new SqlParameter("@PartnerUrl", externalSample.PartnerUrl),
                    new SqlParameter("@ProjectSampleId", externalSample.ProjectSampleId),
                    new SqlParameter("@UniqueidStatic", externalSample.UniqueidStatic),
                    new SqlParameter("@IsRedirectToPartner",externalSample.IsRedirectToPartner),
                    new SqlParameter("@CostPerInterview",externalSample.CostPerInterview)
                };

                    SqlCommand cmd = new SqlCommand("dbo.ExternalSampleSave");
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(paramArray);
                    SqlHelper sqlHelper = new SqlHelper();
                    // The scalar that SqlHelper.ExecuteScalar hands back as a string becomes the
                    // project sample ID returned to the caller.
                    ProjectSampleId = sqlHelper.ExecuteScalar(cmd);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            // A null externalSample skips the call entirely, and a failure is logged before
            // ProjectSampleId is assigned, so both cases return string.Empty rather than an ID.
            return ProjectSampleId;
        }


        public System.Data.DataTable ExternalSampleGet(int ProjectSampleID)
        {
            // The table is created up front so that a logged exception still returns an empty
            // table rather than null.
            System.Data.DataTable dt = new System.Data.DataTable();

            try
            {

                List<KeyValuePair<string, string>> paramList = new List<KeyValuePair<string, string>>();
                // The int ID travels in its string form because this GetDataTable overload takes
                // string pairs; for example, 15 is sent as "15".
                paramList.Add(new KeyValuePair<string, string>("@ProjectSampleID", ProjectSampleID.ToString()));

                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable("dbo.ExternalSampleGet", paramList);
            }
            catch (System.Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dt;
        }

        public DataTable GetExternalVendorSampleDetails(int VendorID,int ProjectId)
        {
            DataTable dt = new DataTable();

            try
            {
                SqlHelper sqlhelper = new SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.GetExternalVendorSampleDetails");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@VendorID", VendorID);
                cmd.Parameters.AddWithValue("@ProjectId", ProjectId);
                dt = sqlhelper.GetDataTable(cmd);

                // On success the table is returned here. The return after the catch is reached
                // only after an exception and yields the empty table created above.
                return dt;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dt;
        }

        /// <summary>
        /// Nothing is released here: each method creates its own SqlHelper and command locally, and
        /// the class declares no fields of its own that would need releasing.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
