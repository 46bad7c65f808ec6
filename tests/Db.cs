using System;
using System.Data;
using System.Data.SqlClient;
using PMSDAL;
using Xunit;

// The jobs share static settings (PMSLIBCommon, the config system): test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PMSBL.Tests
{
    /// <summary>Rows a test makes for itself, written with plain SQL through the project's SqlHelper.</summary>
    public static class Db
    {
        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static DataTable Query(string sql, params object[] values)
        {
            SqlCommand command = new SqlCommand(sql) { CommandType = CommandType.Text };
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return new SqlHelper().GetDataTable(command);
        }

        public static object Scalar(string sql, params object[] values)
        {
            return Query(sql, values).Rows[0][0];
        }

        public static int Insert(string sql, params object[] values)
        {
            return Convert.ToInt32(Scalar(sql + "; SELECT LAST_INSERT_ID()", values));
        }
    }
}
