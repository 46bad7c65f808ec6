/*
 * Saves and downloads a project's dynamic links. ProjectDynamicLinkLSave copies the link rows of
 * one entity into a DataTable and sends it as a table-valued parameter, then returns whatever the
 * save procedure selects. ProjectDynamicLinksDownload reads a project's links into a DataTable.
 * The constructor sets the inherited BaseParentChildEntity configuration for this entity. Both
 * methods start from an empty DataTable, and that is what callers receive when an exception is
 * logged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using PMSBL.Helper;
using PMSDAL;
using PMSLIB;
using PMSBL.Entity;

namespace PMSBL.Manager
{
    /// <summary>
    /// This class contains all the business logic related to ProjectDynamicLink.
    /// </summary>
    public class ProjectDynamicLinkManager: BaseParentChildEntity<ProjectDynamicLink>
    {
        /// <summary>
        /// Sets the inherited flag and a single ChildEntityInfo on the instance at construction, so
        /// inherited calls on this manager run with them.
        /// </summary>
        public ProjectDynamicLinkManager()
        {
            AppendGetSetAfterProcName = true;
            //child entity defination
            var project = new List<ChildEntityInfo>();
            // Maps the parent entity field ProjectDynamicLink to the database column ProjectId and
            // the child to the column ID, on table ProjectDynamicLink; the child EntityFieldName
            // is left null.
            project.Add(new ChildEntityInfo()
            {
                ParentProperty = new FieldMapping() { EntityFieldName = "ProjectDynamicLink", DatabaseFieldName = "ProjectId" },
                ChildProperty = new FieldMapping() { EntityFieldName = null, DatabaseFieldName = "ID" },
                TableName = "ProjectDynamicLink"
            });
            this.ChildEntityInfoList = project;
        }

        /// <summary>
        /// Method to save link details.
        /// </summary>
        /// <param name="projectDynamicEntity"></param>
        /// <returns></returns>
        public DataTable ProjectDynamicLinkLSave(ProjectDynamicLink projectDynamicEntity)
        {
            var ProjectDynamicLinkDataTable = new DataTable();

            // The columns are added in the order the table-valued parameter is matched by
            // position, and Rows.Add below fills them in the same order.
            ProjectDynamicLinkDataTable.Columns.Add("ProjectId", typeof(int));
            ProjectDynamicLinkDataTable.Columns.Add("DynamicLink", typeof(string));
            ProjectDynamicLinkDataTable.Columns.Add("IDsLinkByClient", typeof(string));
            ProjectDynamicLinkDataTable.Columns.Add("IsUsed", typeof(bool));
            // CreatedBy is typed as short, so entity values must fit in the short range when a row
            // is added.
            ProjectDynamicLinkDataTable.Columns.Add("CreatedBy", typeof(short));
            ProjectDynamicLinkDataTable.Columns.Add("CreatedDate", typeof(DateTime));
            bool result = false;
            DataTable dtdb = new DataTable();        

            try
            {
                // With a null entity the loop is skipped, and the procedure still runs with an
                // empty table.
                if (projectDynamicEntity != null)
                {
                    foreach (var entity in projectDynamicEntity.ProjectDynamicTableType)
                    {
                        ProjectDynamicLinkDataTable.Rows.Add(entity.ProjectId, entity.DynamicLink, entity.IDsLinkByClient, entity.IsUsed, entity.CreatedBy, entity.CreatedDate);
                    }
                }

                var projectDynamicParam = new[]
                                      {
                                               new SqlParameter("@ProjectDynamicLinkTbl", ProjectDynamicLinkDataTable),                                             
                                      };

                var projectDynamicCmd = new SqlCommand("dbo.ProjectDynamicLinkSave") { CommandType = CommandType.StoredProcedure };
                // CommandTimeout is in seconds, so 5000 allows about 83 minutes for a large batch
                // of links.
                projectDynamicCmd.CommandTimeout = 5000;
                projectDynamicCmd.Parameters.AddRange(projectDynamicParam);
                var dataHelper = new SqlHelper();
                // GetDataTable is used instead of ExecuteQuery, so the rows the save procedure
                // selects are handed back to the caller.
                dtdb = dataHelper.GetDataTable(projectDynamicCmd);

            }
            catch (SqlException ex)
            {
                ExceptionLogger.Log(ex);
            }
            catch (Exception ex)
            {
                // SqlException is handled and logged by the catch above, so only non-SQL
                // failures are logged here.
                ExceptionLogger.Log(ex);
            }
            return dtdb;
        }

        /// <summary>
        /// This method is used to download the dynamic links of a project.
        /// </summary>
        /// <param name="projectID"> represents ProjectId </param>
        /// <returns> Returns DataTable. Empty DataTable if records are not exist or on exception.</returns>
        public DataTable ProjectDynamicLinksDownload(int projectID)
        {
            DataTable dataTable = new DataTable();
            try
            {
                // The project id is the only input; the returned table has whatever columns
                // dbo.ProjectDynamicLinkDownload selects.
                var parameters = new SqlParameter[]
                                 {
                                     new SqlParameter("@ProjectId",projectID)
                                 };
                var getEntityData = new SqlCommand("dbo.ProjectDynamicLinkDownload");
                getEntityData.CommandType = CommandType.StoredProcedure;
                getEntityData.Parameters.AddRange(parameters);

                var dataHelper = new SqlHelper();
                dataTable = dataHelper.GetDataTable(getEntityData);


            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            // Returns the table as read, or the empty table created above if the call threw.
            return dataTable;
        }
    }
}
