using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace PMSDAL
{
    /// <summary>
    /// Runs the SqlCommand a manager built on MariaDB through MySqlConnector. Stored procedure
    /// parameters are matched by name against the procedure's own list: the ones the call leaves
    /// out get NULL, an unknown one is an error, Output values are copied back onto the caller's
    /// SqlParameter and a DataTable value goes as a JSON array of row objects.
    /// </summary>
    public class SqlHelper
    {
        private static readonly string connectionString = BuildConnectionString("PMSConnectionString", null);
        private static readonly string russiaConnectionString = BuildConnectionString("PMSConnectionStringRussia", connectionString, "_russia");
        private static readonly ConcurrentDictionary<string, List<MySqlParameter>> procedureParameters = new ConcurrentDictionary<string, List<MySqlParameter>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Regex bareName = new Regex(@"^\s*(\[?dbo\]?\.)?\[?\w+\]?\s*$", RegexOptions.IgnoreCase);

        private MySqlConnection connection;

        #region Connection
        /// <summary>
        /// Opens a connection that the later calls on this instance share until CloseConnection,
        /// enlisted in the ambient transaction if there is one. The SqlConnection returned is
        /// not connected: commands must go through this helper.
        /// </summary>
        public SqlConnection OpenConnection()
        {
            if (connection == null)
            {
                connection = new MySqlConnection(connectionString);
                connection.Open();
            }
            return new SqlConnection();
        }

        public void CloseConnection()
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        private static string BuildConnectionString(string name, string fallback, string databaseSuffix = "")
        {
            // PMS_CONNECTION_STRING, where set, points a run at another database (one per test run);
            // a second connection that the config names then goes to that database + databaseSuffix.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];
            string value = Environment.GetEnvironmentVariable("PMS_CONNECTION_STRING");
            string suffix = !string.IsNullOrEmpty(value) && settings != null ? databaseSuffix : "";
            if (string.IsNullOrEmpty(value))
            {
                value = settings != null ? settings.ConnectionString : fallback;
            }
            if (string.IsNullOrEmpty(value))
            {
                value = "Server=127.0.0.1;Port=3306;Database=pms;User ID=pms;Password=pms;AllowUserVariables=true";
            }
            MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder(value);
            builder.Database += suffix;
            builder.AllowUserVariables = true;
            builder.ConvertZeroDateTime = true;
            builder.AutoEnlist = true;
            builder.UseXaTransactions = false;
            builder.IgnoreCommandTransaction = true;
            builder.GuidFormat = MySqlGuidFormat.None;
            return builder.ConnectionString;
        }
        #endregion Connection

        #region Execute
        public int ExecuteNonQuery(SqlCommand command)
        {
            return Run(command, connectionString, c => c.ExecuteNonQuery());
        }

        /// <summary>
        /// True when the command ran; a database error is thrown, not returned as false.
        /// </summary>
        public bool ExecuteQuery(SqlCommand command)
        {
            ExecuteNonQuery(command);
            return true;
        }

        /// <summary>
        /// The first column of the first row as text, or null when there is no row.
        /// </summary>
        public string ExecuteScalar(SqlCommand command)
        {
            object value = Run(command, connectionString, c => c.ExecuteScalar());
            return value == null ? null : Convert.ToString(value);
        }

        public DataSet GetDataSet(SqlCommand command)
        {
            return Run(command, connectionString, c =>
            {
                DataSet dataSet = new DataSet();
                new MySqlDataAdapter(c).Fill(dataSet);
                return dataSet;
            });
        }

        /// <summary>
        /// The first result set, or an empty table when the command returns none.
        /// </summary>
        public DataTable GetDataTable(SqlCommand command)
        {
            return GetDataTable(command, connectionString);
        }

        public DataTable GetDataTable(string procedureName, List<KeyValuePair<string, string>> parameters)
        {
            return GetDataTable(ProcedureCommand(procedureName, parameters), connectionString);
        }

        /// <summary>
        /// Pages in memory: pageNumber counts from 1. The procedure gets only the caller's
        /// parameters.
        /// </summary>
        public DataTable GetDataTable(SqlCommand command, int pageNumber, int pageSize)
        {
            DataTable table = GetDataTable(command, connectionString);
            int first = Math.Max(pageNumber - 1, 0) * pageSize;
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                if (i < first || i >= first + pageSize)
                {
                    table.Rows.RemoveAt(i);
                }
            }
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// Same as GetDataTable(string, list) on the connection string named
        /// "PMSConnectionStringRussia", or on the main one when that is not configured.
        /// </summary>
        public DataTable GetDataTablerussia(string procedureName, List<KeyValuePair<string, string>> parameters)
        {
            return GetDataTable(ProcedureCommand(procedureName, parameters), russiaConnectionString);
        }

        /// <summary>
        /// Same as GetDataTable; the caller's command is left as it is for reuse.
        /// </summary>
        public DataTable GetDataTableWithoutNullCommand(ref SqlCommand command)
        {
            return GetDataTable(command, connectionString);
        }

        private DataTable GetDataTable(SqlCommand command, string connection)
        {
            return Run(command, connection, c =>
            {
                DataTable table = new DataTable();
                new MySqlDataAdapter(c).Fill(table);
                return table;
            });
        }

        private static SqlCommand ProcedureCommand(string procedureName, List<KeyValuePair<string, string>> parameters)
        {
            SqlCommand command = new SqlCommand(procedureName);
            command.CommandType = CommandType.StoredProcedure;
            if (parameters != null)
            {
                foreach (KeyValuePair<string, string> parameter in parameters)
                {
                    command.Parameters.Add(new SqlParameter(parameter.Key, (object)parameter.Value ?? DBNull.Value));
                }
            }
            return command;
        }
        #endregion Execute

        #region Translation
        /// <summary>
        /// Runs the translated command on this instance's open connection, or on a new one that is
        /// closed afterwards, and copies Output values back onto the caller's parameters.
        /// </summary>
        private T Run<T>(SqlCommand command, string connectionStringToUse, Func<MySqlCommand, T> action)
        {
            MySqlConnection conn = connection ?? new MySqlConnection(connectionStringToUse);
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                using (MySqlCommand mySqlCommand = Translate(command, conn))
                {
                    T result = action(mySqlCommand);
                    foreach (SqlParameter parameter in command.Parameters)
                    {
                        if (parameter.Direction == ParameterDirection.Output || parameter.Direction == ParameterDirection.InputOutput)
                        {
                            string name = Name(parameter.ParameterName);
                            MySqlParameter source = mySqlCommand.Parameters.Cast<MySqlParameter>().FirstOrDefault(p => string.Equals(Name(p.ParameterName), name, StringComparison.OrdinalIgnoreCase));
                            if (source != null)
                            {
                                parameter.Value = source.Value;
                            }
                        }
                    }
                    return result;
                }
            }
            finally
            {
                if (conn != connection)
                {
                    conn.Dispose();
                }
            }
        }

        private static MySqlCommand Translate(SqlCommand command, MySqlConnection conn)
        {
            MySqlCommand mySqlCommand = new MySqlCommand();
            mySqlCommand.Connection = conn;
            mySqlCommand.CommandTimeout = command.CommandTimeout;
            // As on SQL Server, a Text command that is only a procedure name runs that procedure
            // without the command's parameters.
            bool isBareName = command.CommandType == CommandType.Text && bareName.IsMatch(command.CommandText);
            if (command.CommandType == CommandType.Text && !isBareName)
            {
                mySqlCommand.CommandText = command.CommandText;
                foreach (SqlParameter parameter in command.Parameters)
                {
                    MySqlParameter mySqlParameter = new MySqlParameter("@" + Name(parameter.ParameterName), ToMySqlValue(parameter.Value));
                    mySqlParameter.Direction = parameter.Direction;
                    mySqlCommand.Parameters.Add(mySqlParameter);
                }
                return mySqlCommand;
            }

            string procedure = command.CommandText.Trim().Replace("[", "").Replace("]", "");
            if (procedure.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase))
            {
                procedure = procedure.Substring(4);
            }
            mySqlCommand.CommandText = procedure;
            mySqlCommand.CommandType = CommandType.StoredProcedure;

            List<MySqlParameter> declared = procedureParameters.GetOrAdd(procedure, p => DeriveParameters(p, conn));
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            if (!isBareName)
            {
                foreach (SqlParameter parameter in command.Parameters)
                {
                    // SQL Server does not send an input parameter whose Value is null.
                    if (parameter.Value == null && parameter.Direction == ParameterDirection.Input)
                    {
                        continue;
                    }
                    string name = Name(parameter.ParameterName);
                    if (!declared.Any(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase)))
                    {
                        throw new ArgumentException("@" + name + " is not a parameter for procedure " + procedure + ".");
                    }
                    values[name] = ToMySqlValue(parameter.Value);
                }
            }
            foreach (MySqlParameter parameter in declared)
            {
                object value;
                if (!values.TryGetValue(parameter.ParameterName, out value))
                {
                    value = DBNull.Value;
                }
                MySqlParameter mySqlParameter = new MySqlParameter("@" + parameter.ParameterName, value);
                mySqlParameter.Direction = parameter.Direction;
                mySqlCommand.Parameters.Add(mySqlParameter);
            }
            return mySqlCommand;
        }

        /// <summary>
        /// The procedure's parameters in order, named without '@', with their directions.
        /// </summary>
        private static List<MySqlParameter> DeriveParameters(string procedure, MySqlConnection conn)
        {
            using (MySqlCommand command = new MySqlCommand(procedure, conn))
            {
                command.CommandType = CommandType.StoredProcedure;
                MySqlCommandBuilder.DeriveParameters(command);
                List<MySqlParameter> parameters = new List<MySqlParameter>();
                foreach (MySqlParameter parameter in command.Parameters)
                {
                    if (parameter.Direction != ParameterDirection.ReturnValue)
                    {
                        MySqlParameter declared = new MySqlParameter();
                        declared.ParameterName = Name(parameter.ParameterName);
                        declared.Direction = parameter.Direction;
                        parameters.Add(declared);
                    }
                }
                return parameters;
            }
        }

        private static string Name(string parameterName)
        {
            // A name written with a trailing space ("@GroupId ") finds its parameter, as on SQL Server.
            return (parameterName ?? "").Trim().TrimStart('@', '?');
        }

        private static object ToMySqlValue(object value)
        {
            if (value == null || value is DBNull)
            {
                return DBNull.Value;
            }
            if (value is Guid)
            {
                return value.ToString();
            }
            if (value is DataTable)
            {
                return ToJson((DataTable)value);
            }
            return value;
        }

        /// <summary>
        /// A JSON array with one object per row, keyed by column name, for JSON_TABLE.
        /// </summary>
        private static string ToJson(DataTable table)
        {
            StringBuilder json = new StringBuilder("[");
            foreach (DataRow row in table.Rows)
            {
                if (json.Length > 1)
                {
                    json.Append(',');
                }
                json.Append('{');
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    if (i > 0)
                    {
                        json.Append(',');
                    }
                    AppendString(json, table.Columns[i].ColumnName);
                    json.Append(':');
                    AppendValue(json, row[i]);
                }
                json.Append('}');
            }
            return json.Append(']').ToString();
        }

        private static void AppendValue(StringBuilder json, object value)
        {
            if (value == null || value is DBNull)
            {
                json.Append("null");
            }
            else if (value is bool)
            {
                // Text goes as sent; a procedure reads a BOOLEAN column as text through TextBit (db/tables.sql).
                json.Append((bool)value ? "true" : "false");
            }
            else if (value is DateTime)
            {
                AppendString(json, ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            }
            else if (value is Enum)
            {
                json.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
            {
                json.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else
            {
                AppendString(json, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        private static void AppendString(StringBuilder json, string text)
        {
            json.Append('"');
            foreach (char c in text)
            {
                if (c == '"' || c == '\\')
                {
                    json.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    json.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    json.Append(c);
                }
            }
            json.Append('"');
        }
        #endregion Translation
    }
}
