/*
 * Reads and writes bucket records through SQL Server stored procedures, either through the
 * inherited generic Get or by building SqlCommand objects that SqlHelper runs. The save methods
 * flatten a bucket's BucketTableList into a ten-column DataTable and send it as one table-valued
 * parameter, so all rows go to the database in a single call. The read methods map the returned
 * rows to Buckets with the inherited ConvertToEntityList, or return the raw DataTable for bucket
 * groups. The save and query methods built here catch exceptions, log them through ExceptionLogger
 * and return a fallback value (false, an empty list or an empty table) instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PMSBL.Entity;
using PMSDAL;
using PMSLIB;

namespace PMSBL.Manager
{
    public class BucketsManager : BaseParentChildEntity<Buckets>, IDisposable
    {
        public BucketsManager()
        {

        }

        /// <summary>
        /// Turns on AppendGetSetAfterProcName and then hands the caller's name/value filters to the
        /// inherited Get; unlike the other reads in this class, exceptions from that call are not
        /// caught here.
        /// </summary>
        public List<Buckets> BucketsAllGet(List<KeyValuePair<string, object>> bList)
        {
            AppendGetSetAfterProcName = true;
            List<Buckets> entities = Get(bList);
            return entities;
        }


        /// <summary>
        /// Sends every entry of bucket.BucketTableList to dbo.BucketsSave in one call and returns
        /// what SqlHelper.ExecuteQuery reports, or false if anything throws along the way.
        /// </summary>
        public bool BucketSave(Buckets bucket)
        {
            // Rows.Add below fills these columns by position, so the order and types here must
            // stay aligned with that argument list; a value that cannot be stored in its column
            // type makes Rows.Add throw, which is logged and yields false.
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("BucketName", typeof(string));
            dt.Columns.Add("Criteria", typeof(string));
            dt.Columns.Add("IsIncluded",  typeof(bool));
            dt.Columns.Add("IsActive",  typeof(bool));
            dt.Columns.Add("Priority", typeof(short));
            dt.Columns.Add("CreatedBy", typeof(short));
            dt.Columns.Add("CreatedDate", typeof(DateTime));
            dt.Columns.Add("ModifiedBy", typeof(short));
            dt.Columns.Add("ModifiedDate", typeof(DateTime));
            bool result = false;


            try
            {
                // A null bucket is not rejected: the procedure is still called with an empty
                // table. A null BucketTableList makes the foreach throw a NullReferenceException,
                // which ends in the catch with false.
                if (bucket != null)
                {
                    foreach (var item in bucket.BucketTableList)
			        {
			            dt.Rows.Add(item.ID,item.BucketName,item.Criteria,item.IsIncluded,item.IsActive,item.Priority,item.CreatedBy,item.CreatedDate,item.ModifiedBy,item.ModifiedDate);
			        }
                }

                // Because the value is a DataTable, ADO.NET sends it as a structured, table-valued
                // parameter.
                SqlParameter[] parameters = { new SqlParameter("@BucketTable", dt) };
                SqlCommand cmd = new SqlCommand("dbo.BucketsSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parameters);
                SqlHelper objSql = new SqlHelper();
                result = objSql.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers only ever see false and get
                // no exception.
                ExceptionLogger.Log(ex);
            }

            return result;
        }

        /// <summary>
        /// Returns the mapped rows of dbo.BucketsGet. When there are no rows, or when the call
        /// throws, it returns the empty list created up front, so callers cannot tell those two
        /// cases apart.
        /// </summary>
        public List<Buckets> BucketsGet()
        {
            DataTable dt = new DataTable();
            List<Buckets> BucketList = new List<Buckets>();
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.BucketsGet");
                cmd.CommandType = CommandType.StoredProcedure;
                SqlHelper objSql = new SqlHelper();
                dt = objSql.GetDataTable(cmd);

                // Mapping runs only when at least one row came back; otherwise control falls
                // through to the empty list.
                if (dt.Rows.Count > 0)
                {
                    return ConvertToEntityList<Entity.Buckets>(dt);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return BucketList;

        }


        public List<Buckets> BucketsGetbyBucketGroupID(int BucketGroupID)
        {
            DataTable dt = new DataTable();
            List<Buckets> BucketList = new List<Buckets>();
            try
            {
                SqlParameter[] parameters = { new SqlParameter("@BucketGroupID", BucketGroupID) };
                SqlCommand cmd = new SqlCommand("dbo.BucketsGetbyBucketGroupID");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parameters);
                SqlHelper objSql = new SqlHelper();
                dt = objSql.GetDataTable(cmd);

                if (dt.Rows.Count > 0)
                {
                    return ConvertToEntityList<Entity.Buckets>(dt);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return BucketList;

        }

        /// <summary>
        /// Returns the result of dbo.BucketGroupGet without mapping it; if GetDataTable throws, the
        /// fresh DataTable with no columns and no rows is returned instead.
        /// </summary>
        public DataTable BucketGroupGet()
        {
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.BucketGroupGet");
                cmd.CommandType = CommandType.StoredProcedure;
                SqlHelper objSql = new SqlHelper();
                dt = objSql.GetDataTable(cmd);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return dt;

        }

        /// <summary>
        /// Releases nothing; implementing IDisposable lets callers wrap the manager in a using
        /// statement.
        /// </summary>
        public void Dispose()
        {
        }




        /// <summary>
        /// Identical to BucketSave, including the column layout and the null handling, but it calls
        /// dbo.BucketsNewSave, so both column lists must be changed together if the row shape
        /// changes.
        /// </summary>
        public bool BucketNewSave(Buckets bucket)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("BucketName", typeof(string));
            dt.Columns.Add("Criteria", typeof(string));
            dt.Columns.Add("IsIncluded", typeof(bool));
            dt.Columns.Add("IsActive", typeof(bool));
            dt.Columns.Add("Priority", typeof(short));
            dt.Columns.Add("CreatedBy", typeof(short));
            dt.Columns.Add("CreatedDate", typeof(DateTime));
            dt.Columns.Add("ModifiedBy", typeof(short));
            dt.Columns.Add("ModifiedDate", typeof(DateTime));
            bool result = false;


            try
            {
                if (bucket != null)
                {
                    foreach (var item in bucket.BucketTableList)
                    {
                        dt.Rows.Add(item.ID, item.BucketName, item.Criteria, item.IsIncluded, item.IsActive, item.Priority, item.CreatedBy, item.CreatedDate, item.ModifiedBy, item.ModifiedDate);
                    }
                }

                SqlParameter[] parameters = { new SqlParameter("@BucketTable", dt) };
                SqlCommand cmd = new SqlCommand("dbo.BucketsNewSave");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parameters);
                SqlHelper objSql = new SqlHelper();
                result = objSql.ExecuteQuery(cmd);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }

            return result;
        }
    }
}
