/*
 * Wraps stored procedures for projects, samples, quotas and panelist survey routing. Most methods
 * build a SqlCommand of type StoredProcedure, bind SqlParameter objects or name/value string
 * pairs, and pass it to a new SqlHelper that returns a DataTable, DataSet, scalar string or flag.
 * The constructor registers the ProjectSample child table with the BaseParentChildEntity base. The
 * entity methods set the base's AppendGetSetAfterProcName and exclusion members before calling its
 * Save or Get. Most wrappers catch every exception, log it through ExceptionLogger and return an
 * empty or zero value, so a failure looks like an empty result. ProjectStatusupdate also sends a
 * completion email when the procedure reports the project complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMSBL.Entity;
using System.Data;
using System.Data.SqlClient;
using PMSDAL;
using PMSLIB;
using System.Collections.Specialized;
using System.Runtime.Remoting.Metadata.W3cXsd2001;


namespace PMSBL.Manager
{
    /// <summary>
    /// Combines the parent/child entity persistence inherited from
    /// BaseParentChildEntity&lt;Project&gt; with many procedure wrappers. The wrappers keep nothing
    /// between calls: each builds its own command and SqlHelper. The base members set by the entity
    /// methods are never reset by this class, so a later call on the same instance still sees
    /// whatever an earlier call set.
    /// </summary>
    public class ProjectManager : BaseParentChildEntity<Entity.Project>, IDisposable
    {
        #region "Constructor"
        /// <summary>
        /// Sets up the one child relationship the base class uses for Project: rows of the
        /// ProjectSample table belong to a project through the ProjectId column on the child side
        /// and the ID column on the parent side.
        /// </summary>
        public ProjectManager()
        {
            List<ChildEntityInfo> childEntityInfoList = new List<ChildEntityInfo>();

            ChildEntityInfo childEntityInfo = new ChildEntityInfo();
            // The parent side pairs the entity member name ProjectSample with the database column
            // ID.
            childEntityInfo.ParentProperty = new FieldMapping() { EntityFieldName = "ProjectSample", DatabaseFieldName = "ID" };
            // The child side has no entity member name, only the ProjectId column of the child
            // table.
            childEntityInfo.ChildProperty = new FieldMapping() { EntityFieldName = null, DatabaseFieldName = "ProjectId" };
            childEntityInfo.TableName = "ProjectSample";
            childEntityInfoList.Add(childEntityInfo);

            // Assigned once at construction, so every base Save and Get on this instance works
            // with this one-entry list. Another child table would need its own ChildEntityInfo
            // appended before this assignment.
            this.ChildEntityInfoList = childEntityInfoList;
        }
        #endregion

        #region "Project- Operational"
        /// <summary>
        /// Adds the new or update existing project
        /// </summary>
        /// <param name="prj">The projct entity</param>
        /// <returns>Project ID to the AddProject.aspx</returns>
        public int ProjectsAdd(Entity.Project prj)
        {
            //To save a value in column readonlyform, just comment the column name here 
            ExcludedFieldsForSave = new string[] { "CompletesPercentage", "ProjectNameWithID" };
            // Both base members are set on the instance before Save so that they apply to this
            // call. ExcludedFieldsForSave keeps CompletesPercentage and ProjectNameWithID out of
            // the write.
            AppendGetSetAfterProcName = true;
            // Save receives the project and the exclusion array and returns the saved entity,
            // which may be null.
            Entity.Project prjReturned = Save(prj, ExcludedFieldsForSave);
            // A null result and an ID of 0 are both reported as 0, so callers can treat 0 as "not
            // saved". Otherwise the returned entity's ID is passed back; for example, a save that
            // comes back with ID 1024 returns 1024.
            if ((prjReturned == null) || (prjReturned.ID == 0))
                return 0;
            else
                return prjReturned.ID;
        }

        /// <summary>
        /// Gets the Project specified by ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns>Returns the first object of Project Type</returns>
        public Entity.Project ProjectGetByID(int ID)
        {
            // Sets the same proc-name flag as ProjectsAdd before the base Get. The caller receives
            // the base result as it is, so it must handle both null and an entity whose ID is 0.
            AppendGetSetAfterProcName = true;
            Entity.Project ret = Get(ID);
            if ((ret == null) || (ret.ID == 0))
                return ret;
            else
                return ret;
        }

        /// <summary>
        /// Returns all projects through the parameterless base Get. Unlike the filtered overload,
        /// it does not set ExcludedAllOneToManyFieldsForGet itself.
        /// </summary>
        public List<Entity.Project> ProjectGetAll()
        {
            AppendGetSetAfterProcName = true;
            List<Entity.Project> projlst = Get();
            return projlst;
        }

        /// <summary>
        /// The three RedirectLink overloads call the same dbo.ReuseRedirectLinks procedure with
        /// zero, one or two parameters, so the procedure has to accept calls that omit some of
        /// them. This overload sends none.
        /// </summary>
        public DataTable RedirectLink()
        {
            // Created up front so the method returns an empty table, not null, when the call
            // throws and the exception is only logged.
            DataTable dtLinks = new DataTable();
            try
            {
                SqlHelper sqlHelper = new SqlHelper();
                SqlCommand sqlCommand = new SqlCommand("dbo.ReuseRedirectLinks");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                // GetDataTable is given the complete command, whose procedure name and command
                // type are already set.
                dtLinks = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
            return dtLinks;
        }
        public DataTable RedirectLink(int projectID)
        {
            DataTable dtLinks = new DataTable();            
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", projectID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.ReuseRedirectLinks");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                // The parameters are attached before the SqlHelper is created. The order of these
                // two steps does not matter, because the command is only passed to the helper on
                // the next lines.
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtLinks = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
            return dtLinks;
        }

        public DataTable RedirectLink(int pID, int projectID)
        {
            DataTable dtLinks = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", pID), new SqlParameter("@ProjectGroupID", projectID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.ReuseRedirectLinks");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtLinks = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
            return dtLinks;
        }

        /// <summary>
        /// Builds key/value pairs from the first two columns of SurveyTopicDetails, with column 0
        /// as the key and column 1 as the value, both through ToString. There is no try/catch here,
        /// so a database error reaches the caller instead of being logged.
        /// </summary>
        public List<KeyValuePair<string, string>> SurveyTopicBind()
        {
            List<KeyValuePair<string, string>> lt = new List<KeyValuePair<string, string>>();
            SqlHelper sqlHelper = new SqlHelper();
            DataTable DT = new DataTable();
            // Uses the overload that takes a procedure name and a parameter list; null is passed
            // as the list.
            DT= sqlHelper.GetDataTable("SurveyTopicDetails", null);
             foreach (DataRow Row in DT.Rows)
                {
                    // A result with fewer than two columns throws IndexOutOfRangeException here.
                    // Duplicate keys are all kept, because the result is a List rather than a
                    // dictionary.
                    lt.Add(new KeyValuePair<string, string>(Row[0].ToString(), Row[1].ToString()));
                }
            return lt;
        }

       
        public DataTable CloneLink(int pID)
        {
            DataTable dtLinks = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", pID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.CloneRedirectLinks");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtLinks = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
            return dtLinks;
        }
        public DataTable CloneLink(int pID,int cloneProjectID)
        {
            DataTable dtLinks = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", pID) ,new SqlParameter("@CloneProjectID", cloneProjectID ) 
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.CloneRedirectLinks");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtLinks = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
            return dtLinks;
        }
        /// <summary>
        /// Looks up rows for a panelist's unique ID string through dbo.Uservalidationstatusget. The
        /// string is passed on without any checks.
        /// </summary>
        public DataTable UserValidtionstatus(string Uniqueid)
        {
            DataTable dtValidationrtype = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@Uniqueid", Uniqueid)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.Uservalidationstatusget");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtValidationrtype = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
            return dtValidationrtype;
        }
        //ReuseExistingProjectSRF
        public DataTable ReuseSRFDetail(int projectID)
        {
            // Returns the rows of dbo.ReuseExistingProjectSRF for one project, or an empty table
            // after logging a failure.
            DataTable ReuseSRFdetails = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", projectID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.ReuseExistingProjectSRF");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                ReuseSRFdetails = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
            return ReuseSRFdetails;
        }
        #endregion

        #region "Project- Operational- ProjectQuotaMonitor"

        /// <Summary>
        /// Return the Project object list
        /// <param name="list"></param>
        /// </Summary>
        public List<Entity.Project> ProjectGetAll(List<KeyValuePair<string, object>> list)
        {
            // Filtered project list through the base Get(list). The key/value pairs are handed to
            // the base unchanged, after the proc-name flag has been set.
            AppendGetSetAfterProcName = true;
            //this boolean is set true to fetch only the needed field to display in the project list for optimization purpose.            
            ExcludedAllOneToManyFieldsForGet = true;
            // The exclusion flag set just above applies to this base read.
            List<Entity.Project> projlst = Get(list);
            return projlst;
        }

        /// <summary>
        /// Filtered project list read straight from dbo.ProjectGetFilter rather than through the
        /// base Get. Every filter value is turned into a string, so the procedure receives, for
        /// example, the int 42 as the text "42" and must convert it itself.
        /// </summary>
        public List<Project> FilterProjects(List<KeyValuePair<string, object>> list)
        {
            DataTable dt = new DataTable();
            List<KeyValuePair<string, string>> Sqlparam = new List<KeyValuePair<string, string>>();
            List<Entity.Project> prjs = new List<Entity.Project>();
            try
            {

                foreach (KeyValuePair<string, object> item in list)
                {
                    // Both key and value go through ToStringSafe, so the key must already be the
                    // procedure parameter name expected by GetDataTable.
                    Sqlparam.Add(new KeyValuePair<string, string>(item.Key.ToStringSafe(), item.Value.ToStringSafe()));
                }
                // A new helper is created per call, as in every method here.
                SqlHelper sqlHelper = new SqlHelper();
                //this boolean is set true to fetch only the needed field to display in the project list for optimization purpose.            
                ExcludedAllOneToManyFieldsForGet = true;
                //Added for Api Enhancement
                dt = sqlHelper.GetDataTable("dbo.ProjectGetFilter", Sqlparam);

                // Conversion only runs when rows exist. An empty result and a logged failure both
                // return the empty list created above, never null.
                if (dt.Rows.Count > 0)
                {

                    // ConvertToEntityList builds the Project list from the table rows; null is
                    // passed as its second argument.
                    prjs = ConvertToEntityList<Entity.Project>(dt, null);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return prjs;
        }


        /// <summary>
        /// Sends the two caller-chosen status values as strings by name to
        /// dbo.ProjectStatusCountOnList and returns its table unchanged.
        /// </summary>
        public DataTable ProjectStatusCountOnProjectList(string ProjectStatusLive, string ProjectStatusCompleted)
        {
            DataTable dtProjectsBySample = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> sqlParam = new List<KeyValuePair<string, string>>();
              
                sqlParam.Add(new KeyValuePair<string, string>("@ProjectStatusLive", ProjectStatusLive));
                sqlParam.Add(new KeyValuePair<string, string>("@ProjectStatusCompleted", ProjectStatusCompleted));

                SqlHelper sqlHelper = new SqlHelper();
                // Uses the name-and-pairs form of GetDataTable, so no SqlCommand is built here.
                dtProjectsBySample = sqlHelper.GetDataTable("dbo.ProjectStatusCountOnList", sqlParam);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtProjectsBySample;
        }
        /// <summary>
        /// Only prj.ID is read, so a Project with just its ID set is enough. A null prj throws
        /// inside the try and yields an empty table after logging.
        /// </summary>
        public DataTable ProjectStatusCountByProjectID(Entity.Project prj)
        {
            DataTable dtProjectsBySample = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", prj.ID)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.ProjectStatusCountByProjectID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtProjectsBySample = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtProjectsBySample;
        }
        public DataSet ProjectStatusCount_External_Internal_ByProjectID(Entity.Project prj)
        {
            DataSet dtProjectsBySample = new DataSet();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", prj.ID)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.ProjectStatusCount_External_Internal_ByProjectID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtProjectsBySample = sqlHelper.GetDataSet(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtProjectsBySample;
        }

        /// <summary>
        /// PanelistToExcelGet has four overloads. This one sends only the project's ID to
        /// dbo.PanelistToExcelGet.
        /// </summary>
        public DataTable PanelistToExcelGet(Entity.Project prj)
        {
            DataTable dtProject = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", prj.ID)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.PanelistToExcelGet");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtProject = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtProject;
        }

        public DataTable PanelistToExcelGet(int ProjectID, int SampleID, string QuestionIds)
        {
            DataTable dtProject = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", ProjectID),                                              
                                              new SqlParameter("@SampleId", SampleID),
                                              new SqlParameter("@QuestionIds", QuestionIds)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.PanelistToExcelGet");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtProject = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtProject;
        }

        public DataTable PanelistToExcelGet(int ProjectID, int SampleID, string QuestionIds,int CategoryId)
        {
            DataTable dtProject = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", ProjectID),                                              
                                              new SqlParameter("@SampleId", SampleID),
                                              new SqlParameter("@QuestionIds", QuestionIds),
                                              new SqlParameter("@CategoryID",CategoryId)
                                          };

                // The procedure name differs from the three-argument overload, so the two
                // overloads can return different column sets.
                SqlCommand sqlCommand = new SqlCommand("dbo.Panelisttoexcelget_internalfields3");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtProject = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtProject;
        }
        /// <summary>
        /// Keyed by sample only and calls dbo.PanelistToExcelGetBySampleID. A single int argument
        /// selects this overload, while an Entity.Project argument selects the project overload.
        /// </summary>
        public DataTable PanelistToExcelGet(int sampleID)
        {
            DataTable dtProject = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@SampleID", sampleID)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.PanelistToExcelGetBySampleID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtProject = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtProject;
        }
        /// <summary>
        /// Takes the project ID as a string and uses the name-and-pairs form of GetDataTable.
        /// Whatever GetProjectInformation returns is passed back unchanged.
        /// </summary>
        public DataTable ProjectGetInformation(string ProjectID)
        {
            DataTable dtProject = new DataTable();
            var sqlparam = new List<KeyValuePair<string, string>>();
            try
            {
                sqlparam.Add(new KeyValuePair<string, string>("@ProjectID", ProjectID));
                SqlHelper sqlHelper = new SqlHelper();
                dtProject = sqlHelper.GetDataTable("GetProjectInformation", sqlparam);

                if (dtProject.Rows.Count > 0)
                {

                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtProject;
        }
        public DataTable PanelistToExcelGetInExternalSample(int sampleID)
        {
            DataTable dtProject = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@SampleID", sampleID)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.PanelistToExcelExternalGetBySampleID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtProject = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtProject;
        }
        
        //Samples

        /// <summary> picks up all the projects for "projectlist" page
        /// <param name="projectId"></param>
        /// </Summary>
        public DataTable ProjectSampleOverviewGetByProjectID(int projectId)
        {
            // Returns the sample overview rows of one project from
            // dbo.ProjectSampleOverviewGetByProjectID.
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", projectId)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.ProjectSampleOverviewGetByProjectID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }

        /// <summary>
        /// Each vendor method sends VendorKey as a UniqueIdentifier parameter. new Guid throws
        /// FormatException for a malformed key and ArgumentNullException for null; both happen
        /// inside the try, so a bad key returns an empty table after logging and never reaches the
        /// database.
        /// </summary>
        public DataTable ProjectSampleOverviewGetByVendorID(string VendorKey)
        {
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlCommand sqlCommand = new SqlCommand("dbo.GetExternalSampleforAPIVendors");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.Add("@VendorKey", SqlDbType.UniqueIdentifier);
                // The parameter type is set explicitly before the value is assigned, so the key is
                // sent as a GUID rather than as text.
                sqlCommand.Parameters["@VendorKey"].Value = new Guid(VendorKey);

                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }
        public DataTable ProjectSampleOverviewGetByVendorProjectID(string VendorKey, int ProjectId)
        {
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlCommand sqlCommand = new SqlCommand("dbo.GetExtSampleforVendorProject");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.Add("@VendorKey", SqlDbType.UniqueIdentifier);
                sqlCommand.Parameters["@VendorKey"].Value = new Guid(VendorKey);
                sqlCommand.Parameters.AddWithValue("@ProjectId", ProjectId);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }
        /// <summary>
        /// Narrows the vendor's external samples by both project and status.
        /// </summary>
        public DataTable ProjectSampleOverviewGetByVendorProjectStatusID(string VendorKey, int ProjectId, int StatusId)
        {
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlCommand sqlCommand = new SqlCommand("dbo.GetExtSampleforVendorProjectStatus");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.Add("@VendorKey", SqlDbType.UniqueIdentifier);
                sqlCommand.Parameters["@VendorKey"].Value = new Guid(VendorKey);
                sqlCommand.Parameters.AddWithValue("@ProjectId", ProjectId);
                sqlCommand.Parameters.AddWithValue("@StatusId", StatusId);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }
        /// <summary>
        /// Vendor samples filtered by status only, with no project parameter.
        /// </summary>
        public DataTable ProjectSampleOverviewGetByVendorStatusID(string VendorKey, int StatusId)
        {
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlCommand sqlCommand = new SqlCommand("dbo.GetExtSampleforVendorStatus");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.Add("@VendorKey", SqlDbType.UniqueIdentifier);
                sqlCommand.Parameters["@VendorKey"].Value = new Guid(VendorKey);
                sqlCommand.Parameters.AddWithValue("@StatusId", StatusId);

                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }
        public DataTable ExportByVendorID(string VendorKey, int Projectid, int StatusId)
        {
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlCommand sqlCommand = new SqlCommand("dbo.GetExternalSampleforAPIVendorsExport");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.Add("@VendorKey", SqlDbType.UniqueIdentifier);
                sqlCommand.Parameters["@VendorKey"].Value = new Guid(VendorKey);

                sqlCommand.Parameters.AddWithValue("@Projectid", Projectid);
                sqlCommand.Parameters.AddWithValue("@statusid", StatusId);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }

        /// <summary>Gets the Samples Quota by project id
        /// <param name="projectId"></param>
        /// </Summary>
        public DataTable GetSamplesQuotaByProjectID(int projectId)
        {
            // Quota rows for the samples of one project from dbo.GetSamplesQuotaByProjectID.
            DataTable dtSampleQuotaJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", projectId)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.GetSamplesQuotaByProjectID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleQuotaJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleQuotaJoins;
        }

        public DataTable GetProjectQuotaByProjectID(int projectId)
        {
            DataTable dtSampleQuotaJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", projectId)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.GetProjectQuotaByProjectID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleQuotaJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleQuotaJoins;
        }

        /// <summary>
        /// Criteria rows for one project and sample pair.
        /// </summary>
        public DataTable GetSampleCriteriaByProjectIDSampleID(int projectId, int sampleId)
        {
            DataTable dtSampleQuotaJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", projectId),
                                              new SqlParameter("@SampleId", sampleId)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.GetSampleCriteriaByProjectIDSampleID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleQuotaJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleQuotaJoins;
        }

        /// <summary>
        /// Reads one scalar and converts it with ToIntSafe. A logged failure also yields 0, so a 0
        /// result cannot tell a failure apart from a status of 0.
        /// </summary>
        public int GetProjectQuotaMonitorStatus(int Quotaid)
        {
            int IsAchieved = 0;
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@quotaid", Quotaid),
                                          };

                // The procedure name has no dbo. prefix, so SQL Server resolves it through the
                // connecting user's default schema.
                SqlCommand sqlCommand = new SqlCommand("getProjectQuotaMonitorStatus");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();

                IsAchieved = sqlHelper.ExecuteScalar(sqlCommand).ToIntSafe();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return IsAchieved;
        }

        /// <summary>
        /// QuotaType is a bool and becomes a bit parameter. It is sent together with ProjectId and
        /// QuotaId to select the monitor detail rows.
        /// </summary>
        public DataTable GetProjectQuotaMonitorDetailsProjectIDQuotaID(int ProjectId, int QuotaId,bool QuotaType)
        {
            DataTable dtSampleQuotaJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", ProjectId),
                                              new SqlParameter("@QuotaId", QuotaId),
                                              new SqlParameter("@QuotaType",QuotaType)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.GetProjectQuotaMonitorDetailsProjectIDQuotaID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleQuotaJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleQuotaJoins;
        }

        /// <summary>
        /// Criteria rows of one quota in one project.
        /// </summary>
        public DataTable GetProjectQuotaMonitorCriteriaByProjectIDQuotaID(int projectId, int QuotaId)
        {
            DataTable dtSampleQuotaJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", projectId),
                                              new SqlParameter("@QuotaId", QuotaId)                                              
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.GetProjectQuotaMonitorCriteriaByProjectIDQuotaID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleQuotaJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleQuotaJoins;
        }

        /// <summary>
        /// The delete runs through GetDataTable, so the method returns whatever rows the procedure
        /// selects. An empty table on its own does not tell a completed delete apart from a logged
        /// failure.
        /// </summary>
        public DataTable DeleteProjectQuotaMonitorByProjectIDQuotaID(int projectId, int QuotaId)
        {
            DataTable dtSampleQuotaJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", projectId),
                                              new SqlParameter("@QuotaId", QuotaId)                                              
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.DeleteProjectQuotaMonitorByProjectIDQuotaID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleQuotaJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleQuotaJoins;
        }

        /// <summary>
        /// Copies the caller's quota rows into a new table with a fixed 17-column schema and sends
        /// it as a table-valued parameter to dbo.SaveProjectQuotaMonitorDetails. It returns false
        /// without calling the database when dt is null, and false after logging on any failure,
        /// including a missing source column.
        /// </summary>
        public bool SaveProjectQuotaMonitorDetails(DataTable dt, int ProjectId, int SampleId, int QuotaId)
        {
            Boolean _flag = false;
            try
            {
                if (dt != null)
                {
                    // A DataTable table-valued parameter is matched to the SQL table type by
                    // column position, so the order and types here must follow the table type
                    // declared for @ProjectQuotaDetailsType.
                    DataTable dttable = new DataTable();
                    dttable.Columns.Add("ID", typeof(Int32));
                    dttable.Columns.Add("SampleId", typeof(Int32));
                    dttable.Columns.Add("AnswerChoiceId", typeof(string));
                    dttable.Columns.Add("QuestionID", typeof(string));
                    dttable.Columns.Add("Criteria", typeof(string));
                    dttable.Columns.Add("Options", typeof(string));
                    dttable.Columns.Add("AchievedCount", typeof(int));
                    dttable.Columns.Add("TotalPanelist", typeof(int));
                    dttable.Columns.Add("OperatorText", typeof(string));
                    dttable.Columns.Add("Quota", typeof(Int32));
                    dttable.Columns.Add("QlevelCount", typeof(Int32));
                    dttable.Columns.Add("QuestionCategoryId", typeof(Int32));
                    dttable.Columns.Add("CategoryName", typeof(string));
                    dttable.Columns.Add("TotalAchievedcount", typeof(Int32));
                    dttable.Columns.Add("ProjectId", typeof(Int32));
                    dttable.Columns.Add("QuotaId", typeof(Int32));
                    dttable.Columns.Add("QuotaType", typeof(Boolean));
                    // One target row per source row, in the same order; an empty dt still sends an
                    // empty table.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Values are added by position in the column order above. Numeric fields
                        // pass through ToIntSafe and text through ToStringSafe, while ID and
                        // QuotaType are copied as raw objects and must therefore convert to Int32
                        // and Boolean.
                        dttable.Rows.Add(dt.Rows[i]["ID"], dt.Rows[i]["SampleId"].ToIntSafe(), dt.Rows[i]["AnswerChoiceId"].ToStringSafe(), dt.Rows[i]["QuestionID"].ToStringSafe(), dt.Rows[i]["Criteria"].ToStringSafe(), dt.Rows[i]["Options"].ToStringSafe(), dt.Rows[i]["AchievedCount"].ToIntSafe(), dt.Rows[i]["TOTALPANELIST"].ToIntSafe(), dt.Rows[i]["OperatorText"].ToStringSafe(), dt.Rows[i]["Quota"].ToIntSafe(), dt.Rows[i]["QlevelCount"].ToIntSafe(), dt.Rows[i]["QuestionCategoryId"].ToIntSafe(), dt.Rows[i]["CategoryName"].ToStringSafe(), dt.Rows[i]["TotalAchievedcount"].ToIntSafe(), dt.Rows[i]["ProjectId"].ToIntSafe(), dt.Rows[i]["QuotaId"].ToIntSafe(), dt.Rows[i]["QuotaType"]);
                    }
                    // The project, sample and quota IDs travel as separate scalars beside the
                    // table, even though each row also carries ProjectId and QuotaId.
                    SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", ProjectId),
                                              new SqlParameter("@SampleID", SampleId),
                                              new SqlParameter("@QuotaId", QuotaId),
                                              new SqlParameter("@ProjectQuotaDetailsType",dttable)
                                          };
                    // Marks the fourth parameter as Structured so that the DataTable is sent as a
                    // table-valued parameter rather than a scalar.
                    SQLParam[3].SqlDbType = SqlDbType.Structured;
                    SqlCommand sqlCommand = new SqlCommand("dbo.SaveProjectQuotaMonitorDetails");
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.AddRange(SQLParam);
                    SqlHelper sqlHelper = new SqlHelper();
                    // The result is what ExecuteQuery reports for the call.
                    _flag = sqlHelper.ExecuteQuery(sqlCommand);
                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return _flag;
        }

        #endregion


        #region "Project- Operational- PanelistLinktrack"
        /// <summary>Gets the Nested Criteria by project id
        /// <param name="projectId"></param>
        /// </Summary>
        public DataSet GetSampleNestedCriteriaByProjectIDSampleID(int projectId, int sampleId)
        {
            // Returns a DataSet so that all result sets the procedure produces for one project and
            // sample stay together; callers read the tables by position.
            DataSet dtSampleNestedCriteriaJoins = new DataSet();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectId", projectId),
                                              new SqlParameter("@SampleId", sampleId)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.GetSampleNestedCriteriaByProjectIDSampleID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleNestedCriteriaJoins = sqlHelper.GetDataSet(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleNestedCriteriaJoins;
        }


        /// <summary>
        /// Status counts for a single sample.
        /// </summary>
        public DataTable ProjectStatusCountBySampleID(int sampleID)
        {
            DataTable dtProjectStatus = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@SampleID", sampleID)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.ProjectStatusCountBySampleID");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtProjectStatus = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtProjectStatus;
        }
        #endregion
        #region "Project- Sample- Deduplicate"
        /// <summary>Gets the data to be de-de-duped
        /// <param name="RowData"></param>
        /// <param name="SplitOn"></param>
        /// </Summary>
        public DataTable DeDupeProjectsGet(string RowData, string SplitOn)
        {
            // Sends the raw text and the separator string by name to dbo.PrcSplit and returns
            // whatever rows it produces, or an empty table after logging.
            DataTable dtDeDupe = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> sqlParam = new List<KeyValuePair<string, string>>();

                sqlParam.Add(new KeyValuePair<string, string>("@RowData", RowData));
                sqlParam.Add(new KeyValuePair<string, string>("@SplitOn", SplitOn));

                SqlHelper sqlHelper = new SqlHelper();
                dtDeDupe = sqlHelper.GetDataTable("dbo.PrcSplit", sqlParam);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtDeDupe;
        }

        #endregion

        #region "Project- Sample- Routing"
        /// <summary>
        /// Builds id/name pairs from the first two columns of ProjectIDNameGet, with column 0 as
        /// the key. Like SurveyTopicBind, it has no try/catch, so errors reach the caller.
        /// </summary>
        public List<KeyValuePair<string, string>> ProjectIDNameBind()
        {
            List<KeyValuePair<string, string>> projects = new List<KeyValuePair<string, string>>();
            SqlHelper sqlHelper = new SqlHelper();
            DataTable dtprojects = sqlHelper.GetDataTable("ProjectIDNameGet", null);
            foreach (DataRow dtrow in dtprojects.Rows)
            {
                projects.Add(new KeyValuePair<string, string>(dtrow[0].ToString(), dtrow[1].ToString()));
            }
            return projects;
        }
        #endregion
        #region Updated the Monitor Dashbased on the role
        /// <summary>
        /// Runs ProjectIDNameOnDashboardGet without parameters and maps the table to Project
        /// objects with ConvertToList. It returns an empty list after logging on failure.
        /// </summary>
        public List<Project> ProjectIDNameOnDashboardGet(int UserID)
        {
            List<Project> projectsList = new List<Project>();

            try
            {
                // The brackets quote the procedure name as a SQL identifier; with no schema prefix
                // it resolves through the default schema.
                SqlCommand cmd = new SqlCommand("[ProjectIDNameOnDashboardGet]");
                cmd.CommandType = CommandType.StoredProcedure;
                SqlHelper sqlHelper = new SqlHelper();
                DataTable dtProjects = sqlHelper.GetDataTable(cmd);
                projectsList = dtProjects.ConvertToList<Project>();

            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }

            return projectsList;
        }
        #endregion
        #region "Panelist-Routing"

        /// <summary>
        /// Returns the single scalar from dbo.RoutingSurvey as a string, or an empty string after a
        /// logged failure.
        /// </summary>
        public string GetEligibleSurvey(string UniqueID)
        {
            string URL = string.Empty;
            try
            {
                SqlParameter[] SQLParam = {
                                               new SqlParameter("@UniqueID", UniqueID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.RoutingSurvey");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                URL = sqlHelper.ExecuteScalar(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return URL;
        }
        /// <summary>
        /// Multi-row counterpart that calls dbo.RoutingSurvey_new and returns its whole table
        /// instead of one scalar.
        /// </summary>
        public DataTable GetEligibleSurveys(string UniqueID)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                               new SqlParameter("@UniqueID", UniqueID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.RoutingSurvey_new");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dt;
        }


        /// <summary>
        /// Scalar lookup for one unique ID within a project, using the unqualified procedure
        /// GetPanelistType.
        /// </summary>
        public string GetPanelistType(string UniqueID, int ProjectID)
        {
            string PType = string.Empty;
            try
            {
                SqlParameter[] SQLParam = {
                                               new SqlParameter("@UniqueID", UniqueID),
                                               new SqlParameter("@ProjectID", ProjectID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("GetPanelistType");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                PType = sqlHelper.ExecuteScalar(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return PType;
        }


        public List<string> ProjectStatusupdate(PanelistSurvey panel)
        {
            List<string> ProjectStatusDetails = new List<string>();
            try
            {
                SqlParameter[] SQLParam = {
                                           new SqlParameter("@UniqueID", panel.UniqueId),
                                           new SqlParameter("@StatusID", panel.PanelistSurveyStatus),
                                           new SqlParameter("@ProjectNID", panel.ProjectId)
                                          };
                // The output parameter is added after the three inputs. Its value is only filled
                // in once the command has run, so it is read after GetDataTable.
                SqlParameter param = new SqlParameter("@IsProjectComplete", System.Data.SqlDbType.Bit);
                param.Direction = ParameterDirection.Output;
                param.ParameterName = "@IsProjectComplete";
                SqlCommand sqlCommand = new SqlCommand("dbo.ProjectStatusupdate");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                sqlCommand.Parameters.Add(param);
                SqlHelper sqlHelper = new SqlHelper();


                // Each returned row must have at least seven columns. Rows are appended flat, so
                // two rows give 14 entries, with the second row starting at index 7.
                foreach (DataRow Row in sqlHelper.GetDataTable(sqlCommand).Rows)
                {
                    ProjectStatusDetails.Add(Row[0].ToString());
                    ProjectStatusDetails.Add(Row[1].ToString());
                    ProjectStatusDetails.Add(Row[2].ToString());
                    ProjectStatusDetails.Add(Row[3].ToString());
                    ProjectStatusDetails.Add(Row[4].ToString());
                    ProjectStatusDetails.Add(Row[5].ToString());
                    ProjectStatusDetails.Add(Row[6].ToString());

                }

                // ToBooleanSafe turns the output bit into the flag that gates all of the mail work
                // below.
                bool flag = param.Value.ToBooleanSafe();

                if (flag)
                {
                    EmailTemplateManager emailManager = new EmailTemplateManager();
                    EmailManager sendMail = new EmailManager();
                    bool sendStatusForOwner = false;
                    string MailID = string.Empty;
                    string ReceiverName = string.Empty;
                    // The project ID is converted with ToIntSafe before the lookup, because
                    // SMMailIDsGet takes an int.
                    string Exceptionid = SMMailIDsGet(panel.ProjectId.ToIntSafe());
                    // Only one trailing comma is removed: "A,B," becomes "A,B", while "A,B,,"
                    // becomes "A,B,".
                    if (!string.IsNullOrEmpty(Exceptionid) && Exceptionid[Exceptionid.Length - 1] == ',')
                        Exceptionid = Exceptionid.Remove(Exceptionid.Length - 1);

                    // Mail is only attempted when the trimmed string is non-empty. The whole
                    // string is then used as the recipient value, with the fixed receiver name
                    // below.
                    if (Exceptionid != null && Exceptionid != string.Empty)
                    {
                        ReceiverName = "Team member";
                        MailID = Exceptionid.ToStringSafe();
                        List<KeyValuePair<string, object>> sqlParam = new List<KeyValuePair<string, object>>();

                        // The template is looked up by the fixed name "Project Completed
                        // Successfully". A template stored under any other name is not found by
                        // this lookup.
                        sqlParam.Add(new KeyValuePair<string, object>("TemplateName", "Project Completed Successfully"));
                        List<EmailTemplate> templateLst = emailManager.GetEmailTemplate(sqlParam);
                        if (templateLst != null)
                        {

                            // A fresh GUID per call keys the generated template, and the same
                            // value has to be passed to GenerateEmailTemplate, SendMail and
                            // DeleteGeneratedTemplate.
                            string htmlPageGUID = System.Guid.NewGuid().ToStringSafe();
                            // Only the first matching template is used.
                            EmailTemplate et = templateLst.FirstOrDefault();

                        
                            // Sending only happens when generating the template from et.Content
                            // reports success.
                            if (emailManager.GenerateEmailTemplate(htmlPageGUID, et.Content))
                            {

                                // The placeholders #ToName#, #ProjectName# and #ProjectID# are
                                // filled from the fixed receiver name, the seventh value of the
                                // first returned row, and the panel's project ID. This relies on
                                // at least one row having been read above.
                                ListDictionary replacements = new ListDictionary();
                                replacements.Add("#ToName#", ReceiverName.ToStringSafe());
                                replacements.Add("#ProjectName#", ProjectStatusDetails[6].ToStringSafe());
                                replacements.Add("#ProjectID#", panel.ProjectId.ToStringSafe());
                                string plainText = et.TextContent;
                                if (MailID.Length > 0)
                                {
                                    // The plain-text body, the template, the replacements and the
                                    // GUID all go to SendMail together.
                                    sendStatusForOwner = sendMail.SendMail(MailID.ToStringSafe(), plainText, et, replacements, htmlPageGUID);

                                    // Deletion follows the send, so the generated template still
                                    // exists while SendMail uses it. If SendMail throws, control
                                    // jumps to the catch and this step does not run.
                                    emailManager.DeleteGeneratedTemplate(htmlPageGUID);
                                }

                            }

                        }

                    }

                }

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);

            }
            return ProjectStatusDetails;
        }

        /// <summary>
        /// Records the panelist's status together with a question ID, an answer choice ID and a
        /// sample type through usp_panelistsurveydatacapture. Unlike most methods, it opens the
        /// connection through SqlHelper and executes the command directly. Failures are only
        /// logged, and nothing is returned.
        /// </summary>
        public void capturepaneliststatusfeaturesdetails(PanelistSurvey p, string qid, string anschoiceid, string sampletype)
        {
            
            List<string> ProjectStatusDetails = new List<string>();
            SqlHelper sqlHelper = new SqlHelper();
            try
            {
                // The command is bound to this open connection, so OpenConnection must come first
                // and CloseConnection must be called on the same SqlHelper instance.
                SqlConnection conn = sqlHelper.OpenConnection();

                SqlCommand cmd = new SqlCommand("usp_panelistsurveydatacapture", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                List<SqlParameter> Params = new List<SqlParameter>();
                Params.Add(new SqlParameter("@UniqueID", p.UniqueId));
                Params.Add(new SqlParameter("@StatusID", p.PanelistSurveyStatus));
                Params.Add(new SqlParameter("@ProjectNID", p.ProjectId)); 
                Params.Add(new SqlParameter("@QId", qid));
                Params.Add(new SqlParameter("@Ansid", anschoiceid));
                Params.Add(new SqlParameter("@sampletype", sampletype));

                // The six parameters are added one by one, in the order built above.
                foreach (SqlParameter Param in Params)
                {
                    cmd.Parameters.Add(Param);
                }
                // ExecuteNonQuery runs on the connection opened above.
                int result = cmd.ExecuteNonQuery();
                
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);

            }
            finally
            {
                // The finally block closes the connection whether the command succeeded or threw.
                sqlHelper.CloseConnection();
            }
        }
        /// <summary>
        /// Same three inputs as ProjectStatusupdate, but calls dbo.ProjectStatusupdateValidation
        /// with no output parameter and no mail. Rows are flattened into seven strings each, in
        /// column order.
        /// </summary>
        public List<string> ProjectStatusupdateValidation(PanelistSurvey panel)
        {
            List<string> ProjectStatusDetails = new List<string>();
            try
            {
                SqlParameter[] SQLParam = {
                                           new SqlParameter("@UniqueID", panel.UniqueId),
                                           new SqlParameter("@StatusID", panel.PanelistSurveyStatus),
                                           new SqlParameter("@ProjectNID", panel.ProjectId)                                           
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.ProjectStatusupdateValidation");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);               
                SqlHelper sqlHelper = new SqlHelper();
                DataTable dt = new DataTable();
                dt = sqlHelper.GetDataTable(sqlCommand);
                if (dt != null)
                {
                    foreach (DataRow Row in sqlHelper.GetDataTable(sqlCommand).Rows)
                    {
                        ProjectStatusDetails.Add(Row[0].ToString());
                        ProjectStatusDetails.Add(Row[1].ToString());
                        ProjectStatusDetails.Add(Row[2].ToString());
                        ProjectStatusDetails.Add(Row[3].ToString());
                        ProjectStatusDetails.Add(Row[4].ToString());
                        ProjectStatusDetails.Add(Row[5].ToString());
                        ProjectStatusDetails.Add(Row[6].ToString());

                    }
                }


            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);

            }
            return ProjectStatusDetails;
        }
        /// <summary>
        /// Overload that takes the three values directly. Its argument order is unique ID, project,
        /// status, while the parameters are bound by name.
        /// </summary>
        public List<string> ProjectStatusupdateValidation(string uniqueid,int ProjectId,int Statusid)
        {
            List<string> ProjectStatusDetails = new List<string>();
            try
            {
                SqlParameter[] SQLParam = {
                                           new SqlParameter("@UniqueID", uniqueid),
                                           new SqlParameter("@StatusID", Statusid),
                                           new SqlParameter("@ProjectNID", ProjectId)                                           
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.ProjectStatusupdateValidation");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                DataTable dt = new DataTable();
                dt = sqlHelper.GetDataTable(sqlCommand);
                if (dt != null)
                {
                    foreach (DataRow Row in sqlHelper.GetDataTable(sqlCommand).Rows)
                    {
                        ProjectStatusDetails.Add(Row[0].ToString());
                        ProjectStatusDetails.Add(Row[1].ToString());
                        ProjectStatusDetails.Add(Row[2].ToString());
                        ProjectStatusDetails.Add(Row[3].ToString());
                        ProjectStatusDetails.Add(Row[4].ToString());
                        ProjectStatusDetails.Add(Row[5].ToString());
                        ProjectStatusDetails.Add(Row[6].ToString());

                    }
                }


            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);

            }
            return ProjectStatusDetails;
        }
        public DataTable PanelistSurveyStatusupdate(DataTable PanelistSurveyStatusTable)
        {
            // Starts as null rather than as an empty table, so a logged failure returns null and
            // callers must check for it.
            DataTable dt = null;
            try
            {
                SqlParameter[] SQLParam = {
                                           new SqlParameter("@PanelistSurveyStatusTable", PanelistSurveyStatusTable) 
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.PanelistSurveyStatusupdate");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable(sqlCommand);

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);

            }
            return dt;
        }
        /// <summary>
        /// Saves a panelist survey entry from a list of at least ten strings read by position: 0
        /// unique ID, 1 panelist ID, 2 survey URL, 3 project ID, 4 sample ID, 5 mode, 6 client URL,
        /// 7 browser name and version, 8 extra browser info, 9 mobile flag. Entries after index 9
        /// are ignored.
        /// </summary>
        public string PanelistSurveySave(List<string> listPnlsurveyValues)
        {
            string returnMessage = string.Empty;
            try
            {
                // A list with fewer than ten entries throws ArgumentOutOfRangeException here,
                // inside the try, so nothing is saved and an empty string is returned.
                SqlParameter[] SQLParam = {
                                           new SqlParameter("@UniqueID", listPnlsurveyValues[0]),                                           
                                           new SqlParameter("@PanelistID", listPnlsurveyValues[1]),
                                           new SqlParameter("@SurveyUrl", listPnlsurveyValues[2]),
                                           new SqlParameter("@ProjectID", listPnlsurveyValues[3]),
                                           new SqlParameter("@SampleID", listPnlsurveyValues[4]),
                                           new SqlParameter("@Mode", listPnlsurveyValues[5]),
                                           new SqlParameter("@ClientUrl",listPnlsurveyValues[6]),
                                           new SqlParameter("@BrowserNameVersion",listPnlsurveyValues[7]),
                                           new SqlParameter("@BrowserExtraInfo",listPnlsurveyValues[8]),
                                           new SqlParameter("@IsMobilebrowser",listPnlsurveyValues[9])
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.PanelistSurveySave");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                // The scalar result is returned as the string produced by ExecuteScalar.
                returnMessage = sqlHelper.ExecuteScalar(sqlCommand);


            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);

            }
            return returnMessage;
        }
        /// <summary>
        /// Testing counts for a project; only prj.ID is used.
        /// </summary>
        public DataTable PanelistSurveyTestingCount(Entity.Project prj)
        {
            DataTable dtProjectStatus = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", prj.ID)                                            
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.PanelistSurveyTestingCount");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtProjectStatus = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtProjectStatus;
        }

        /// <summary>
        /// Scalar URL for an external-sample panelist at a given status. The argument order differs
        /// from the parameter listing, but binding is by name.
        /// </summary>
        public string GetUrlForExternalsample(int StatusID, string UniqueID)
        {
            string URL = string.Empty;
            try
            {
                SqlParameter[] SQLParam = {
                                               new SqlParameter("@UniqueID", UniqueID),
                                                  new SqlParameter("@StatusID", StatusID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.GetUrlForExternalsample");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                URL = sqlHelper.ExecuteScalar(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return URL;



        }
        /// <summary>
        /// Returns the scalar from dbo.GetDeDupeProject as a raw string, with no conversion, or an
        /// empty string after a logged failure.
        /// </summary>
        public string GetDeDupeProject(int ProjectID)
        {

            string Flag = string.Empty;
            try
            {
                SqlParameter[] SQLParam = {
                                               new SqlParameter("@ProjectID", ProjectID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.GetDeDupeProject");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                Flag = sqlHelper.ExecuteScalar(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return Flag;
        }


        /// <Summary>
        /// Get the Project Finishing page template for the smsurveydesign instructions.
        /// </Summary>
        public string GetFinishingPageTemplate(string UniqueID, int TemplateTypeID)
        {
            // Returns the page content for a panelist and template type as the raw scalar string,
            // or an empty string on failure.
            string pageContents = string.Empty;
            try
            {
                SqlParameter[] SQLParam = {
                                               new SqlParameter("@UniqueID", UniqueID),
                                               new SqlParameter("@TemplateTypeID",TemplateTypeID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.GetFinishingPageTemplate");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                pageContents = sqlHelper.ExecuteScalar(sqlCommand);

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return pageContents;
        }

        /// <summary>
        /// Get the Survey status to redirect the page for the custom design
        /// </summary>
        /// <param name="UniqueID"></param>
        /// <returns></returns>
        public DataTable GetSurveySatus(string UniqueID)
        {
            // Status rows for the panelist's unique ID.
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                           new SqlParameter("@UniqueID",UniqueID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.GetSurveySatus");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);

                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable(sqlCommand);

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dt;
        }

        /// <summary>
        /// Sends the unique ID together with the device manufacturer, the device model and the
        /// user-agent string to dbo.GetSurveySatus_Ismobile.
        /// </summary>
        public DataTable GetSurveySatusIsMobile(string UniqueID, string MobiledeviceManufac, string MobiledeviceModel, string UA_string)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                           new SqlParameter("@UniqueID",UniqueID),new SqlParameter("@MobiledeviceManufac",MobiledeviceManufac),new SqlParameter("@MobiledeviceModel",MobiledeviceModel),new SqlParameter("@UA_string",UA_string)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.GetSurveySatus_Ismobile");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);

                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable(sqlCommand);

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dt;
        }
        /// <Summary>
        /// Checks whether the project is in the email schedule.
        /// </Summary>
        public DataTable IsProjectInEmailSchedule(int projectID)
        {
            // Returns the rows of dbo.IsProjectInEmailSchedule for the project; the method itself
            // does not interpret them.
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", projectID)
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.IsProjectInEmailSchedule");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }


        /// <Summary>
        /// Get the Sample Creteria for the sample to filter it.
        /// </Summary>
        public DataTable FilterCriteriaOfSample(int SampleID)
        {
            // Criteria rows for a sample from the unqualified procedure GetSampleCreteria.
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@SampleID", SampleID)
                                          };

                SqlCommand sqlCommand = new SqlCommand("GetSampleCreteria");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }

        /// <Summary>
        /// Get the Sample redirect link for the project.
        /// </Summary>
        public DataTable GETSurveyUrl(int SampleID)
        {
            // URL rows for a sample from the unqualified procedure GETSurveyUrl.
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@SampleID", SampleID)
                                          };

                SqlCommand sqlCommand = new SqlCommand("GETSurveyUrl");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }

        /// <summary>
        /// Same kind of lookup keyed by the panelist's unique ID, calling GetSurveyurlbyuniquied.
        /// </summary>
        public DataTable GETSurveyUrlByUniqueid(string uniqueid)
        {
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@Uniqueid", uniqueid)
                                          };

                SqlCommand sqlCommand = new SqlCommand("GetSurveyurlbyuniquied");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }


        /// <Summary>
        /// Get the Complets Count/Quota
        /// </Summary>
        public DataTable GetCompletesUrl(string UniqueID)
        {
            // Runs testing_ProjectUrl for the unique ID through the name-and-pairs form of
            // GetDataTable and returns its table unchanged.
            bool status = false;
            DataTable dt = new DataTable();
            var sqlparam = new List<KeyValuePair<string, string>>();
            try
            {
                sqlparam.Add(new KeyValuePair<string, string>("@UniqueID", UniqueID));
                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable("testing_ProjectUrl", sqlparam);

                if (dt.Rows.Count > 0)
                {

                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dt;
        }

        /// <summary>
        /// Link rows for a project ID passed as a string.
        /// </summary>
        public DataTable GetProjectLinkbyID(string ProjectID)
        {
            bool status = false;
            DataTable dt = new DataTable();
            var sqlparam = new List<KeyValuePair<string, string>>();
            try
            {
                sqlparam.Add(new KeyValuePair<string, string>("@ProjectID", ProjectID));
                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable("GetProjectLinkbyID", sqlparam);

                if (dt.Rows.Count > 0)
                {

                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dt;
        }

        #endregion

        /// <summary>
        /// The shown class creates its SqlHelper and commands inside each method, so disposing an
        /// instance releases nothing here.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Reads the sample ID as a string scalar and converts it with ToIntSafe on return. After a
        /// failure, the empty string is what gets converted.
        /// </summary>
        public int GetSampleIDByUniqueID(string uniqueID)
        {
            string SampleId = string.Empty;
            try
            {
                SqlParameter[] SQLParam = {
                                               new SqlParameter("@uniqueID", uniqueID)                                               
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.SampleIDByUniqueIDGet");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                SampleId = sqlHelper.ExecuteScalar(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return SampleId.ToIntSafe();
        }
        #region "group commands"
        /// <Summary>
        /// Get the Project group ID.
        /// </Summary>
        public int ProjectGroupIDGet()
        {

            // Scalar from a parameterless procedure, converted to int on return.
            string ProjectGroupID = string.Empty;
            try
            {

                SqlCommand sqlCommand = new SqlCommand("dbo.ProjectGroupIDGet");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                SqlHelper sqlHelper = new SqlHelper();
                ProjectGroupID = sqlHelper.ExecuteScalar(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return ProjectGroupID.ToIntSafe();
        }
        public DataTable ProjectGroupIDGetALL()
        {
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlCommand sqlCommand = new SqlCommand("dbo.ProjectGroupIDGetAll");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }
        /// <summary>
        /// The group ID is passed as a string.
        /// </summary>
        public DataTable ProjectGroupIDGetALL(string projectgroupid)
        {
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = 
                {
                    new SqlParameter("@projectgroupid",projectgroupid)
                };
                SqlCommand sqlCommand = new SqlCommand("dbo.ProjectGroupIDGetAll");

                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }
        /// <summary>
        /// Returns true when dbo.validatemarketforGroupid returns at least one row for the market
        /// and group pair. An empty result or a logged failure gives false.
        /// </summary>
        public bool CheckSameMarketInGroup(int marketid, int groupid)
        {
            bool result = false;
            DataTable ValidResult = new DataTable();
            try
            {
                SqlParameter[] SQLParam = 
                                            {
                                               new SqlParameter("@marketid",marketid),
                                               new SqlParameter("@projectgroupid",groupid)
                                            };
                SqlCommand sqlCommand = new SqlCommand("dbo.validatemarketforGroupid");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                ValidResult = sqlHelper.GetDataTable(sqlCommand);
                if (ValidResult.Rows.Count > 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }

            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
            return result;

        }

        /// <summary>
        /// Returns true only when the scalar text is exactly "1". A "0", a "True", the empty string
        /// left by a failure, or a padded " 1" all give false.
        /// </summary>
        public bool CheckIfSampleDrawnForProject(int projectID)
        {
            string ifDrawn = string.Empty;
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", projectID)
                                          };



                SqlCommand sqlCommand = new SqlCommand("dbo.CheckIfSampleDrawn");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                ifDrawn = sqlHelper.ExecuteScalar(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            if (ifDrawn == "1")
                return true;
            else
                return false;
        }

        /// <Summary>
        /// Updates the SMSurveyDesignURL for the project.
        /// </Summary>		
        public bool UpdateClientSurveyURL(int projectID, string url)
        {
            // Updates the project's client survey URL and returns ExecuteQuery's flag, or false
            // after a logged failure.
            bool flag = false;
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", projectID),
                                              new SqlParameter("@URL", url) 
                                          };

                SqlCommand sqlCommand = new SqlCommand("dbo.ClientSurveyURLUpdate");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                flag = sqlHelper.ExecuteQuery(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return flag;
        }
        /// <Summary>
        /// Updates the PanelistSurvey IP table.
        /// </Summary>		
        ///
        public bool UpdatePanelistSurveyIPAddress(string Uniqueid, string IPAddress)
        {
            // Stores the IP address for the survey row identified by the unique ID, and returns
            // ExecuteQuery's flag.
            bool flag = false;
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@Uniqueid", Uniqueid),
                     new SqlParameter("@IPAddress", IPAddress)                       
                                          }; 

                SqlCommand sqlCommand = new SqlCommand("dbo.PanelistSurveyIPAddresssave");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                flag = sqlHelper.ExecuteQuery(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return flag;
        }

        /// <summary>
        /// Stores the previous page together with the HTTPS indicator; the bool becomes a bit
        /// parameter.
        /// </summary>
        public bool PanelistSurveyPreviouspageurlsave(string Uniqueid, string Previouspage, bool Ishttps)
        {
            bool flag = false;
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@Uniqueid", Uniqueid),
                     new SqlParameter("@Previouspage", Previouspage), 
                                           new SqlParameter("@Ishttps", Ishttps)   
                                          }; 

                SqlCommand sqlCommand = new SqlCommand("dbo.PanelistSurveyPreviouspageurlsave");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                flag = sqlHelper.ExecuteQuery(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return flag;
        }

        /// <Summary>
        /// Updates the Terminate Status if user got invalidated.
        /// </Summary>		
        ///
        public bool UserValidationterminate(string Uniqueid)
        {
            // Sends only the unique ID. The returned flag is ExecuteQuery's result, or false on
            // failure.
            bool flag = false;
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@Uniqueid", Uniqueid)
                                           
                                          }; 

                SqlCommand sqlCommand = new SqlCommand("dbo.Surveyvalidationterminates");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                flag = sqlHelper.ExecuteQuery(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return flag;
        }


        /// <Summary>
        /// Get the mail IDs to notify for the project.
        /// </Summary>
        public string SMMailIDsGet(int projectID)
        {

            // Returns the raw scalar string from dbo.SMEmailIDsGet. ProjectStatusupdate strips one
            // trailing comma from it before using it as the mail recipient value.
            string MarketName = string.Empty;
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", projectID)
                                          };           
                SqlCommand sqlCommand = new SqlCommand("dbo.SMEmailIDsGet");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                MarketName = sqlHelper.ExecuteScalar(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return MarketName;
        }

        /// <Summary>
        /// Get the Project status.
        /// </Summary>
        public int ProjectStatusGet(int ProjectID)
        {

            // Scalar converted with ToIntSafe. A result of 0 comes back both for a stored value of
            // 0 and after a logged failure.
            int ProjectStatus = 0;
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", ProjectID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.GetProjectStatus");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                ProjectStatus = sqlHelper.ExecuteScalar(sqlCommand).ToIntSafe();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return ProjectStatus.ToIntSafe(); ;
        }



        #region
        public int PanelistsurveytestingGet(string uniqueid, int ProjectID = 0)
        {

            int ProjectStatus = 0;
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", ProjectID),
                     new SqlParameter("@UniqueID", uniqueid)                       
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.PanelistsurveytestingGet");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                ProjectStatus = sqlHelper.ExecuteScalar(sqlCommand).ToIntSafe();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return ProjectStatus.ToIntSafe(); ;
        }
        #endregion

        /// <summary>
        /// Integer result of dbo.Projectredirectscheck, or 0 after a failure.
        /// </summary>
        public int Projectredirectscheck(int ProjectID)
        {

            int status = 0;
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@ProjectID", ProjectID)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.Projectredirectscheck");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                status = sqlHelper.ExecuteScalar(sqlCommand).ToIntSafe();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return status.ToIntSafe(); ;
        }
        /// <Summary>
        /// Get the Sample Creteria for the sample to filter it.
        /// </Summary>
        public DataTable GetFilterCriteriaByType(int sampleid, int projectid, int criteriatype, int reminderID)
        {
            // Criteria rows for a sample, project, criteria type and reminder ID, from the
            // unqualified procedure GetFilterCriteriaForOthers.
            DataTable dtSampleJoins = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@SampleID", sampleid),                                              
                                              new SqlParameter("@ProjectID",projectid),
                                              new SqlParameter("@CriteriaType",criteriatype),
                                              new SqlParameter("@ReminderID",reminderID)
                                          };

                SqlCommand sqlCommand = new SqlCommand("GetFilterCriteriaForOthers");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dtSampleJoins = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dtSampleJoins;
        }

        public DataTable GetSurveySatusIsMobile(string UniqueID, string MobiledeviceManufac, string MobiledeviceModel, string UA_string, bool IsMobAppClick)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                                           new SqlParameter("@UniqueID",UniqueID),
                                           new SqlParameter("@MobiledeviceManufac",MobiledeviceManufac),
                                           new SqlParameter("@MobiledeviceModel",MobiledeviceModel),
                                           new SqlParameter("@UA_string",UA_string),
                                           new SqlParameter("@IsMobAppClick",IsMobAppClick)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.GetSurveySatus_Ismobile");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);

                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable(sqlCommand);

            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dt;
        }
        /// <summary>
        /// End-page link rows for one project from dbo.Getendpagelinksbyproject.
        /// </summary>
        public DataTable GetEndpagelinks(int Projectid)
        {
            DataTable dt = new DataTable();
            try
            {
                SqlParameter[] SQLParam = {
                     new SqlParameter("@Projectid",Projectid)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.Getendpagelinksbyproject");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                dt = sqlHelper.GetDataTable(sqlCommand);
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
            return dt;
        }


        //code added to fetch and filter project from project id and name from dashboard
        public List<Project> ProjectIDNameOnDashboardGet(string strSearchTerm)
        {
            // Search variant of the dashboard lookup. It returns an empty list after logging on
            // failure.
            List<Project> projectsList = new List<Project>();

            try
            {
                SqlCommand cmd = new SqlCommand("[ProjectIDNameOnDashboardGetTest]");
                cmd.CommandType = CommandType.StoredProcedure;

                // The term is bound as VarChar with size 100, so ADO.NET truncates a longer input
                // value to 100 characters when sending it.
                cmd.Parameters.Add("@chvSearchTerm", SqlDbType.VarChar, 100).Value = strSearchTerm;
                SqlHelper sqlHelper = new SqlHelper();
                DataTable dtProjects = sqlHelper.GetDataTable(cmd);
                // ConvertToList maps the returned columns onto Project members.
                projectsList = dtProjects.ConvertToList<Project>();
            }
            catch (Exception e)
            {
                ExceptionLogger.Log(e);
            }
            return projectsList;
        }

        //code added for filtering project name based on role
        public List<Project> FilterProjectNameBasedOnRole(List<Project> lt, string loggedInUserID, int roleID, string RoleName)
        {
            // Returns the projects a user may see. A super administrator gets the input list
            // itself, as the same reference and in its original order. Anyone else gets the
            // projects whose UsersAllowAccess lists the user plus those the user created, each
            // once, sorted by descending ID. Example: user "7"; project 5 with access "3, 7",
            // project 8 created by 7, project 9 both. Access gives [5, 9], the creator filter adds
            // 8, and the result is [9, 8, 5].
            List<Project> lstProject;
            List<Project> lstProjectTemp;

            int superAdminRole;
            try
            {
                lstProject = new List<Project>();
                lstProjectTemp = new List<Project>();


                // Parses the role's name back into the enum and casts it, which gives the integer
                // value of SuperAdministrator to compare with roleID.
                superAdminRole = (int)Enum.Parse(typeof(PMSLIB.Enumerations.RoleType), ((PMSLIB.Enumerations.RoleType.SuperAdministrator).ToStringSafe()));

                string[] senderId = { loggedInUserID };

                if (roleID == superAdminRole)
                {
                    // The caller's list is returned as it is, with no filtering or sorting.
                    lstProjectTemp = lt;
                }
                else
                {
                    // senderId holds one element, so this keeps projects whose comma-separated
                    // UsersAllowAccess lists the logged-in user ID.
                    lstProjectTemp = lt.Where(m => senderId.Any(c => m.UsersAllowAccess.Split(',').Any(u => u.Trim() == c))).ToList();
                    // The user ID string is converted with ToIntSafe for comparison with the
                    // integer CreatedBy.
                    lstProject = lt.Where(m => m.CreatedBy == loggedInUserID.ToIntSafe()).ToList();
                    // A project that matches both filters is kept once.
                    lstProjectTemp.AddRange(lstProject.Except(lstProjectTemp));
                    // Sorting only happens in this branch, so super administrator results keep the
                    // caller's order.
                    lstProjectTemp = lstProjectTemp.OrderByDescending(m1 => m1.ID).ToList();
                }

            }

            catch (Exception e)
            {
                // Unlike the data wrappers, this method logs the exception with RoleName and then
                // rethrows it, so the caller sees the failure.
                ExceptionLogger.Log(e, RoleName);
                 throw;
            }
            return lstProjectTemp;


        }


        /// <summary>
        /// There is no try/catch here, so a database error propagates to the caller. The procedure
        /// takes no parameters.
        /// </summary>
        public DataTable GetProjectStatus()
        {
            DataTable dt = new DataTable();

            SqlCommand cmd = new SqlCommand("dbo.API_GetProjectStatus ");
            cmd.CommandType = CommandType.StoredProcedure;
            SqlHelper sqlHelper = new SqlHelper();
            dt = sqlHelper.GetDataTable(cmd);

            return dt;

        }

        /// <summary>
        /// Sample quota rows for a project. Like GetProjectStatus, it lets exceptions propagate.
        /// </summary>
        public DataTable SampleQuota(int ProjectId)
        {
            DataTable dt = new DataTable();

            SqlCommand cmd = new SqlCommand("dbo.Getsamplequota ");
            cmd.CommandType = CommandType.StoredProcedure;
            // AddWithValue infers an Int parameter from the int argument.
            cmd.Parameters.AddWithValue("@ProjectId",ProjectId);
            SqlHelper sqlHelper = new SqlHelper();
            dt = sqlHelper.GetDataTable(cmd);

            return dt;

        }

        /// <summary>
        /// Sends IR, LOI and Speciality to dbo.API_Ratecardget and returns the scalar converted to
        /// int, or 0 after a logged failure, so 0 is ambiguous.
        /// </summary>
        public int API_Ratecardget(int IR, int LOI,int Speciality)
        {

            int ratecardvalue = 0;
            try
            {
                SqlParameter[] SQLParam = {
                                              new SqlParameter("@IR", IR),new SqlParameter("@LOI", LOI),new SqlParameter("@Speciality", Speciality)
                                          };
                SqlCommand sqlCommand = new SqlCommand("dbo.API_Ratecardget");
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddRange(SQLParam);
                SqlHelper sqlHelper = new SqlHelper();
                ratecardvalue = sqlHelper.ExecuteScalar(sqlCommand).ToIntSafe();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return ratecardvalue.ToIntSafe();
        }
        #endregion
    }
}
