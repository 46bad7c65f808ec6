using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace PMSBL
{
    /// <summary>
    /// Conversions that fall back to the type's default instead of throwing, DataTable/entity
    /// mapping by property name, and logging of exceptions with the declaring type.
    /// </summary>
    public static class MyExtensionMethods
    {
        /// <summary>
        /// null and DBNull give string.Empty, so callers can compare the result with string.Empty.
        /// </summary>
        public static string ToStringSafe(this object value)
        {
            return value == null || value is DBNull ? string.Empty : value.ToString();
        }

        public static int ToIntSafe(this object value)
        {
            int result;
            int.TryParse(value.ToStringSafe(), NumberStyles.Any, CultureInfo.CurrentCulture, out result);
            return result;
        }

        public static short ToShortSafe(this object value)
        {
            short result;
            short.TryParse(value.ToStringSafe(), NumberStyles.Any, CultureInfo.CurrentCulture, out result);
            return result;
        }

        public static decimal ToDecimalSafe(this object value)
        {
            decimal result;
            decimal.TryParse(value.ToStringSafe(), NumberStyles.Any, CultureInfo.CurrentCulture, out result);
            return result;
        }

        /// <summary>
        /// Accepts bool, "true"/"false" in any case, and numbers, where any non-zero number is true.
        /// </summary>
        public static bool ToBooleanSafe(this object value)
        {
            bool result;
            decimal number;
            string text = value.ToStringSafe();
            if (bool.TryParse(text, out result))
            {
                return result;
            }
            return decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number) && number != 0;
        }

        public static DateTime ToDateTimeSafe(this object value)
        {
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            DateTime result;
            DateTime.TryParse(value.ToStringSafe(), out result);
            return result;
        }

        public static List<T> ConvertToList<T>(this DataTable table) where T : new()
        {
            List<T> list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                list.Add(row.ConvertToEntity<T>());
            }
            return list;
        }

        /// <summary>
        /// Sets each public property whose name matches a column, ignoring case. Columns without a
        /// property are skipped, DBNull leaves the property at its default.
        /// </summary>
        public static T ConvertToEntity<T>(this DataRow row) where T : new()
        {
            T entity = new T();
            foreach (DataColumn column in row.Table.Columns)
            {
                PropertyInfo property = typeof(T).GetProperty(column.ColumnName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                object value = row[column];
                if (property == null || !property.CanWrite || value is DBNull)
                {
                    continue;
                }
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(entity, Convert.ChangeType(value, type), null);
            }
            return entity;
        }

        /// <summary>
        /// One column per public property (Nullable as its underlying type), one row per item.
        /// </summary>
        public static DataTable ConvertToDataTable<T>(this IList<T> items)
        {
            PropertyInfo[] properties = typeof(T).GetProperties();
            DataTable table = new DataTable();
            foreach (PropertyInfo property in properties)
            {
                table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            }
            foreach (T item in items)
            {
                object[] values = new object[properties.Length];
                for (int i = 0; i < properties.Length; i++)
                {
                    values[i] = properties[i].GetValue(item, null) ?? DBNull.Value;
                }
                table.Rows.Add(values);
            }
            return table;
        }

        public static void Log(this Exception ex, Type declaringType)
        {
            PMSLIB.ExceptionLogger.Log(ex, declaringType.FullName);
        }

        /// <summary>
        /// Every combination that takes one item from each sequence, in order.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> CartesianProduct<T>(this IEnumerable<IEnumerable<T>> sequences)
        {
            IEnumerable<IEnumerable<T>> product = new[] { Enumerable.Empty<T>() };
            foreach (IEnumerable<T> sequence in sequences)
            {
                IEnumerable<IEnumerable<T>> current = product;
                product = current.SelectMany(combination => sequence, (combination, item) => combination.Concat(new[] { item })).ToList();
            }
            return product;
        }
    }
}

namespace System.MyExtensionMethods
{
}
