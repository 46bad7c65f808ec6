/*
 * Maps entity classes to stored procedures by naming convention and uses reflection to turn entity
 * properties into SQL parameters and result rows back into entities, including nested child
 * entities. Get methods build a procedure named "Get" plus the table name (or the table name plus
 * "Get"), add filter parameters, run it through SqlHelper and pass the rows to
 * ConvertToEntityList, which calls ConvertToEntity per row. ConvertToEntity loads each child
 * listed in ChildEntityInfoList by calling GetFilteredEntityList, or by reading prefixed columns
 * of the same row, and so recurses down the object graph. Save methods send an entity's properties
 * to the save procedure and then save its child lists through SaveEntityList, using the key read
 * from the row that procedure returns. The exclusion arrays, flags and CustomProcedure are
 * instance state read by all of these, and several public overloads overwrite them before running,
 * so a value set by one call carries into later calls on the same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;
using PMSDAL;
using PMSBL.Entity;
using PMSLIB;
using System.Transactions;
using System.ComponentModel;
namespace PMSBL.Manager
{
    /// <summary>
    /// T needs a parameterless constructor because the get and convert paths create new entities by
    /// reflection. It must derive from BaseEntity because Delete sets IsActive and SaveEntity casts
    /// single child objects to BaseEntity.
    /// </summary>
    public class BaseParentChildEntity<T> where T : BaseEntity, new()
    {
        #region Properties
        /// <summary>
        /// Starts empty, so TableNamePrefix.ToStringSafe() + item.TableName leaves child table
        /// names unchanged until a prefix is assigned.
        /// </summary>
        private string _TableNamePrefix = "";
        /// <summary>
        /// Each item links a property path on the parent (ParentProperty.EntityFieldName, dotted
        /// for nested levels such as "Lines.Product") and its database column to the matching field
        /// on the child. Null means no child handling at all. IsChildProperty and GetChildProperty
        /// enumerate it without a null check, so every caller tests it first.
        /// </summary>
        protected List<ChildEntityInfo> ChildEntityInfoList { get; set; }

        /// <summary>
        /// Base for every conventional procedure name. The default constructor sets it to the last
        /// segment of T's full name, so a type "A.B.Order" gives "GetOrder" and "SaveOrder", or
        /// "OrderGet" and "OrderSave" when AppendGetSetAfterProcName is set.
        /// </summary>
        protected string TableName { get; set; }

        /// <summary>
        /// Also prepended to the table name of every child entity in the save and load paths, so
        /// child procedures follow the same prefix.
        /// </summary>
        public string TableNamePrefix
        {
            get
            {
                return _TableNamePrefix;
            }
            set
            {
                // The prefix is joined to whatever TableName holds at that moment. TableName
                // "Order" with prefix "x_" becomes "x_Order", and a second assignment of "x_"
                // gives "x_x_Order", while the getter reports only the last prefix.
                TableName = value + TableName;
                _TableNamePrefix = value;
            }
        }

        protected List<FieldMapping> FieldMapping { get; set; }

        /// <summary>
        /// Read by both IsExcludedPropertyForSave and IsExcludedPropertyFroGet. Entries are
        /// compared case-insensitively with property names or dotted child paths such as
        /// "Lines.Notes".
        /// </summary>
        public string[] ExcludedFields { get; set; }

        /// <summary>
        /// Consulted only for child properties in ConvertToEntity. Plain column-to-property mapping
        /// ignores it, and Get(string[]) overwrites it for the whole instance.
        /// </summary>
        public string[] ExcludedFieldsForGet { get; set; }

        /// <summary>
        /// Save(T) and Save(T, string[]) replace this array before every save, so a value assigned
        /// directly lasts only until one of them runs.
        /// </summary>
        public string[] ExcludedFieldsForSave { get; set; }

        /// <summary>
        /// ConvertToEntity skips child loading entirely only when both this flag and
        /// ExcludedAllOneToOneFieldsForGet are true. This flag alone suppresses list-typed
        /// (generic) child properties.
        /// </summary>
        public bool ExcludedAllOneToManyFieldsForGet { get; set; }

        /// <summary>
        /// Suppresses non-generic single-object child properties in ConvertToEntity. List children
        /// are still loaded unless the one-to-many flag is also set.
        /// </summary>
        public bool ExcludedAllOneToOneFieldsForGet { get; set; }

        /// <summary>
        /// Only the constructors that take a table name set this to true. The parameterless ones
        /// leave it false, so their saves run without a TransactionScope unless the caller sets it.
        /// </summary>
        public bool ApplyTransaction { get; set; }

        /// <summary>
        /// Switches every conventional procedure name from prefix form ("GetX", "SaveX") to suffix
        /// form ("XGet", "XSave"). The "Delete" prefix used for many-to-many links does not follow
        /// it.
        /// </summary>
        public bool AppendGetSetAfterProcName { get; set; }

        /// <summary>
        /// When non-empty it replaces the conventional procedure in the non-paged and paged
        /// Get(filterList, ...) and Get(tableName) methods. GetCount, GetFilteredEntityList and
        /// every save still use the conventional names.
        /// </summary>
        public string CustomProcedure { get; set; }

        /// <summary>
        /// Added only when CustomProcedure is in use, before any filter parameters. Values are
        /// always sent as strings.
        /// </summary>
        public List<KeyValuePair<string, string>> UserDefinedSPParameter { get; set; }
        #endregion Properties

        private SqlHelper sqlHelper = new SqlHelper();
        #region Constructors
        /// <summary>
        /// Leaves ChildEntityInfoList null and ApplyTransaction false, so child handling is off and
        /// saves are not wrapped in a transaction.
        /// </summary>
        public BaseParentChildEntity()
        {
            Type type = typeof(T);
            string[] arrTableName = type.FullName.Split('.');
            TableName = arrTableName[arrTableName.Length - 1];
        }

        /// <summary>
        /// For subclasses whose table name differs from the entity type name. It also turns on
        /// transactional saves.
        /// </summary>
        protected BaseParentChildEntity(string tableName)
        {
            TableName = tableName;
            ApplyTransaction = true;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the table name still comes from T. Child
        /// configuration is kept by reference, so later edits to the caller's list affect this
        /// instance.
        /// </summary>
        public BaseParentChildEntity(List<ChildEntityInfo> childEntityInfoList) : this()
        {
            try
            {
                ChildEntityInfoList = childEntityInfoList;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }

        /// <summary>
        /// Combines an explicit table name, transactional saves and child configuration, which is
        /// the setup needed for the recursive save of child lists.
        /// </summary>
        public BaseParentChildEntity(string tableName, List<ChildEntityInfo> childEntityInfoList)
            : this(tableName)
        {
            try
            {
                ChildEntityInfoList = childEntityInfoList;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }
        #endregion Constructor

        #region Methods
        #region Get Methods
        /// <summary>
        /// Returns the first row the get procedure yields for an "ID" filter, or null when there
        /// are none.
        /// </summary>
        public virtual T Get(int id)
        {
            return Get(id, TableName);
        }

        public virtual List<T> Get(string field, object value)
        {
            return Get(field, value, TableName);
        }

        /// <summary>
        /// Any extra rows the procedure returns are converted and then discarded, because only
        /// entityList[0] is used.
        /// </summary>
        protected virtual T Get(int id, string tableName)
        {
            List<T> entityList = Get(new KeyValuePair<string, object>("ID", id), tableName);

            if (entityList != null && entityList.Count > 0)
            {
                return entityList[0];
            }
            return null;
        }

        protected virtual List<T> Get(string field, object value, string tableName)
        {
            return Get(new KeyValuePair<string, object>(field, value), tableName);
        }

        /// <summary>
        /// Every pair becomes one procedure parameter with its key as the parameter name, in list
        /// order.
        /// </summary>
        public virtual List<T> Get(List<KeyValuePair<string, object>> filterList)
        {

            return Get(filterList, TableName);
        }

        public virtual List<T> Get(KeyValuePair<string, object> filter, string tableName)
        {
            List<KeyValuePair<string, object>> filterList = new List<KeyValuePair<string, object>>();
            filterList.Add(filter);
            return Get(filterList, tableName);
        }

        /// <summary>
        /// Returns null, not an empty list, both when the procedure yields no rows and when
        /// conversion fails. The database call itself sits outside the try, so connection or
        /// procedure errors reach the caller. Conversion errors are logged by ConvertToEntityList,
        /// rethrown, and logged here again before null is returned.
        /// </summary>
        public virtual List<T> Get(List<KeyValuePair<string, object>> filterList, string tableName)
        {
            Type t = typeof(T);
            T entity = new T();

            DataTable table;
            SqlCommand command;
            if (AppendGetSetAfterProcName)
            {
                command = new SqlCommand(tableName + "Get");
            }
            else
            {
                command = new SqlCommand("Get" + tableName);

            }
            // A non-empty CustomProcedure discards the conventional command just built. The custom
            // parameters go in first and the filter parameters are then appended to the same
            // procedure.
            if (CustomProcedure != null && CustomProcedure != string.Empty)
            {
                command = new SqlCommand(CustomProcedure);
                if (UserDefinedSPParameter != null)
                {
                    foreach (KeyValuePair<string, string> customValue in UserDefinedSPParameter)
                    {
                        command.Parameters.Add(new SqlParameter(customValue.Key, customValue.Value));
                    }
                }
            }

            // Set after the optional replacement so that whichever command survives runs as a
            // stored procedure.
            command.CommandType = CommandType.StoredProcedure;
            foreach (KeyValuePair<string, object> filter in filterList)
            {
                command.Parameters.Add(new SqlParameter(filter.Key, filter.Value));
            }

            SqlHelper sqlHelper = new SqlHelper();
            table = sqlHelper.GetDataTable(command);
            try
            {
                if (table.Rows.Count > 0)
                {
                    //Converting Data Table to Object List
                    return ConvertToEntityList<T>(table);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return null;
        }

        /// <summary>
        /// The count reuses the Get procedure, not a separate count procedure. It is the number
        /// of rows that procedure returns.
        /// </summary>
        public virtual int GetCount(KeyValuePair<string, object> filter, string tableName)
        {
            List<KeyValuePair<string, object>> filterList = new List<KeyValuePair<string, object>>();
            filterList.Add(filter);
            return GetCount(filterList, tableName);
        }

        /// <summary>
        /// Runs the same get procedure and counts its rows, so the whole result set is fetched.
        /// Unlike Get it ignores CustomProcedure, and any failure, including a database error, is
        /// logged and reported as 0, the same as an empty result.
        /// </summary>
        public virtual int GetCount(List<KeyValuePair<string, object>> filterList, string tableName)
        {
            SqlCommand command;
            if (AppendGetSetAfterProcName)
            {
                command = new SqlCommand(tableName + "Get");
            }
            else
            {
                command = new SqlCommand("Get" + tableName);
            }

            command.CommandType = CommandType.StoredProcedure;
            foreach (KeyValuePair<string, object> filter in filterList)
            {
                command.Parameters.Add(new SqlParameter(filter.Key, filter.Value));
            }
            int count = 0;
            try
            {
                SqlHelper sqlHelper = new SqlHelper();
                count = sqlHelper.GetDataTable(command).Rows.Count;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return count;
        }

        public virtual List<T> Get()
        {
            return Get(TableName);
        }

        /// <summary>
        /// The exclusion array is stored on the instance, so it also applies to every later get on
        /// this object until it is replaced.
        /// </summary>
        public virtual List<T> Get(string[] excludedFields)
        {
            ExcludedFieldsForGet = excludedFields;
            return Get(TableName);
        }

        /// <summary>
        /// Same flow as the filtered Get, but the procedure receives only the custom parameters, if
        /// any. No rows gives null. Database errors propagate, and conversion errors are logged and
        /// give null.
        /// </summary>
        protected virtual List<T> Get(string tableName)
        {
            DataTable table;
            SqlCommand command;
            if (AppendGetSetAfterProcName)
            {
                command = new SqlCommand(tableName + "Get");
            }
            else
            {
                command = new SqlCommand("Get" + tableName);

            }
            if (CustomProcedure != null && CustomProcedure != string.Empty)
            {
                command = new SqlCommand(CustomProcedure);
                if (UserDefinedSPParameter != null)
                {
                    foreach (KeyValuePair<string, string> customValue in UserDefinedSPParameter)
                    {
                        command.Parameters.Add(new SqlParameter(customValue.Key, customValue.Value));
                    }
                }
            }
            command.CommandType = CommandType.StoredProcedure;
            SqlHelper sqlHelper = new SqlHelper();
            table = sqlHelper.GetDataTable(command);
            try
            {
                if (table.Rows.Count > 0)
                {
                    //Converting Data Table to Object List
                    return ConvertToEntityList<T>(table);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return null;
        }
        #endregion Get Methods

        #region Save Methods

        /// <summary>
        /// Replaces ExcludedFieldsForSave with a single fixed field name, discarding any earlier
        /// value. Inside the scope, Complete runs only if SaveEntity returns. An exception leaves
        /// the scope uncompleted so it rolls back, is logged, and the method returns the entity
        /// that was passed in. A caller therefore cannot tell failure from success by the result
        /// alone.
        /// </summary>
        public virtual T Save(T entity)
        {
            try
            {
                if (ApplyTransaction)
                {
                    using (TransactionScope scope = new TransactionScope())
                    {
                        ExcludedFieldsForSave = new string[1] { "CampaignThemeId" };
                        entity = SaveEntity<T>(entity, TableName);
                        scope.Complete();
                    }
                }
                else
                {
                    ExcludedFieldsForSave = new string[1] { "CampaignThemeId" };
                    entity = SaveEntity<T>(entity, TableName);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return entity;
        }

        /// <summary>
        /// Same transaction and error handling as Save(T), but the caller's array becomes the save
        /// exclusion list. Null clears the save-specific exclusions and leaves only ExcludedFields.
        /// </summary>
        public virtual T Save(T entity, string[] excludedFields)
        {
            try
            {
                if (ApplyTransaction)
                {
                    using (TransactionScope scope = new TransactionScope())
                    {
                        ExcludedFieldsForSave = excludedFields;
                        entity = SaveEntity<T>(entity, TableName);
                        scope.Complete();
                    }
                }
                else
                {
                    ExcludedFieldsForSave = excludedFields;
                    entity = SaveEntity<T>(entity, TableName);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return entity;
        }
        /// <summary>
        /// Works in four stages: build parameters from the entity, run the save procedure, save
        /// list-typed children using the key from the returned row, then return that row as a new
        /// entity. parentEntityTrail is the dotted path of this entity under the root.
        /// parentDBField and parentValue carry the parent's key. IsM2MRelation sends only the
        /// single link field named by M2MRelationInfo.
        /// </summary>
        public virtual U SaveEntity<U>(U entity, string tableName, string parentEntityTrail = null, string parentDBField = null, int parentValue = 0, bool IsM2MRelation = false, FieldMapping M2MRelationInfo = null) where U : BaseEntity, new()
        {
            Type t = typeof(U);

            SqlCommand command;
            if (AppendGetSetAfterProcName)
            {
                command = new SqlCommand(tableName + "Save");
            }
            else
            {
                command = new SqlCommand("Save" + tableName);

            }

            command.CommandType = CommandType.StoredProcedure;
            try
            {
                // In the normal case every non-child, non-excluded property becomes a parameter.
                // For a many-to-many link only one property is sent, as "@" plus its database
                // name, together with the parent key below.
                if (!IsM2MRelation)
                {
                    ConvertToSqlParameterCollection(entity, command.Parameters, parentEntityTrail);
                }
                else
                {
                    PropertyInfo type = t.GetProperty(M2MRelationInfo.EntityFieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                    if (type != null)
                    {
                        object propertyValue = type.GetValue(entity, null);
                        command.Parameters.AddWithValue("@" + M2MRelationInfo.DatabaseFieldName, propertyValue);
                    }
                }
                //Set parent's Id in child's DB field
                if (!string.IsNullOrWhiteSpace(parentDBField))
                {
                    command.Parameters.AddWithValue("@" + parentDBField, parentValue);
                }

                // The first pass over child configuration only adds parameters. No child is saved
                // yet because the parent's key is not known until the procedure returns.
                if (ChildEntityInfoList != null)
                {
                    //If current object is parent of other Entities adding properties in parameter 
                    foreach (ChildEntityInfo item in ChildEntityInfoList)
                    {
                        if (!IsExcludedPropertyForSave(item.ParentProperty.EntityFieldName))
                        {
                            if (string.IsNullOrWhiteSpace(parentEntityTrail))
                            {
                                // At the root only top-level paths such as "Customer" qualify.
                                // Dotted paths belong to deeper levels and are handled when the
                                // recursion reaches them.
                                if (!item.ParentProperty.EntityFieldName.Contains('.'))
                                {
                                    PropertyInfo type = t.GetProperty(item.ParentProperty.EntityFieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                                    if (type != null)
                                    {
                                        // A single child object contributes one scalar: the
                                        // child's ChildProperty value is sent under the parent's
                                        // database field name. For example, entity.Customer.ID
                                        // would be sent as "@CustomerID". A null child object adds
                                        // nothing.
                                        if (!type.PropertyType.IsGenericType)
                                        {
                                            PropertyInfo subtype = type.PropertyType.GetProperty(item.ChildProperty.EntityFieldName);
                                            BaseEntity subEntity = (BaseEntity)type.GetValue(entity, null);
                                            if (null != subtype && subEntity != null)
                                            {
                                                object subPropertyValue = subtype.GetValue(subEntity, null);
                                                command.Parameters.AddWithValue("@" + item.ParentProperty.DatabaseFieldName, subPropertyValue);
                                            }
                                        }
                                        else
                                        {
                                            // With smart saving, the whole list goes in this same
                                            // call as a table-valued parameter named after the
                                            // entity field. ConvertToTable is found by name and
                                            // closed over the list's element type.
                                            if (item.EnableSmartDBCallingForSave)
                                            {
                                                MethodInfo smartDBcalling = GetType().GetMethod("ConvertToTable");
                                                DataTable entityDBAsTable = new DataTable();
                                                object P_Value = type.GetValue(entity, null);
                                                entityDBAsTable = smartDBcalling.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { P_Value }) as DataTable;
                                                var param633 = new SqlParameter("@" + item.ParentProperty.EntityFieldName, entityDBAsTable);
                                                param633.SqlDbType = SqlDbType.Structured;
                                                command.Parameters.Add(param633);

                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // At a nested level an item qualifies when its path contains the
                                // trail and exactly one segment remains after removing it. With
                                // trail "Lines", "Lines.Product" yields "Product", while
                                // "Lines.Product.Category" is left for a deeper call.
                                if (item.ParentProperty.EntityFieldName.Contains(parentEntityTrail) && !item.ParentProperty.EntityFieldName.Replace(parentEntityTrail + ".", "").Contains('.'))
                                {
                                    PropertyInfo type = t.GetProperty(item.ParentProperty.EntityFieldName.Replace(parentEntityTrail + ".", ""), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                                    if (type != null)
                                    {
                                        if (!type.PropertyType.IsGenericType)
                                        {
                                            PropertyInfo subtype = type.DeclaringType.GetProperty(item.ChildProperty.EntityFieldName);
                                            BaseEntity subEntity = (BaseEntity)type.GetValue(entity, null);
                                            if (null != subtype && subEntity != null)
                                            {
                                                object subPropertyValue = subtype.GetValue(subEntity, null);
                                                command.Parameters.AddWithValue("@" + item.ParentProperty.DatabaseFieldName, subPropertyValue);
                                            }
                                        }
                                        if (item.EnableSmartDBCallingForSave)
                                        {
                                            MethodInfo smartDBcalling = GetType().GetMethod("ConvertToTable");
                                            DataTable entityDBAsTable = new DataTable();
                                            object P_Value = type.GetValue(entity, null);
                                            entityDBAsTable = smartDBcalling.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { P_Value }) as DataTable;
                                            var param54 = new SqlParameter("@" + item.ParentProperty.EntityFieldName, entityDBAsTable);
                                            param54.SqlDbType = SqlDbType.Structured;
                                            command.Parameters.Add(param54);

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            // Runs outside any try here, so database errors go straight to the caller, where Save
            // logs them and rolls back its scope.
            SqlHelper sqlHelper = new SqlHelper();
            DataTable table = sqlHelper.GetDataTable(command);
            try
            {
                // The second pass saves list-typed children that are not sent as table-valued
                // parameters. It needs the save procedure to return at least one row: with no
                // rows, child lists are silently skipped.
                if (ChildEntityInfoList != null)
                {
                    foreach (ChildEntityInfo item in ChildEntityInfoList)
                    {
                        if (!IsExcludedPropertyForSave(item.ParentProperty.EntityFieldName))
                        {
                            if (string.IsNullOrWhiteSpace(parentEntityTrail))
                            {
                                if (!item.ParentProperty.EntityFieldName.Contains('.'))
                                {
                                    PropertyInfo type = t.GetProperty(item.ParentProperty.EntityFieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                                    if (type != null)
                                    {
                                        if (!type.PropertyType.IsGenericType)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            if (!item.EnableSmartDBCallingForSave)
                                            {
                                                // Example: item ParentProperty {"Lines", "OrderID"}
                                                // and ChildProperty "OrderID", with the returned row
                                                // holding OrderID 42. This calls
                                                // SaveEntityList(order.Lines, prefix +
                                                // item.TableName, "Lines", "OrderID", 42, false,
                                                // null), and each line is saved with @OrderID = 42.
                                                if (table.Rows.Count > 0)
                                                {
                                                    // The key is read from the returned column named by
                                                    // ParentProperty.DatabaseFieldName. If that column
                                                    // is missing, an exception aborts the rest of this
                                                    // loop and is logged and rethrown.
                                                    int parentId = table.Rows[0][item.ParentProperty.DatabaseFieldName].ToIntSafe();
                                                    // Resolved by name on the runtime type so a subclass
                                                    // override is used. The argument array must stay in
                                                    // the same order as SaveEntityList's seven
                                                    // parameters.
                                                    MethodInfo so = GetType().GetMethod("SaveEntityList");
                                                    object listObject;
                                                    // A many-to-many item also passes
                                                    // ManytoManyChildProperty, so SaveEntityList first
                                                    // deletes existing links and then sends only that
                                                    // one field per element.
                                                    if (item.IsManytoManyRelation)
                                                    {
                                                        listObject = so.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { type.GetValue(entity, null), TableNamePrefix.ToStringSafe() + item.TableName, item.ParentProperty.EntityFieldName, item.ChildProperty.DatabaseFieldName, parentId, true, item.ManytoManyChildProperty });
                                                    }
                                                    else
                                                    {
                                                        listObject = so.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { type.GetValue(entity, null), TableNamePrefix.ToStringSafe() + item.TableName, item.ParentProperty.EntityFieldName, item.ChildProperty.DatabaseFieldName, parentId, false, null });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (item.ParentProperty.EntityFieldName.Contains(parentEntityTrail) && !item.ParentProperty.EntityFieldName.Replace(parentEntityTrail + ".", "").Contains('.'))
                                {
                                    PropertyInfo type = t.GetProperty(item.ParentProperty.EntityFieldName.Replace(parentEntityTrail + ".", ""), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                                    if (type != null)
                                    {
                                        if (!type.PropertyType.IsGenericType)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            if (!item.EnableSmartDBCallingForSave)
                                            {
                                                // At nested levels the key is read the same way,
                                                // from the row returned by the nested entity's own
                                                // save procedure.
                                                if (table.Rows.Count > 0)
                                                {
                                                    int parentId = table.Rows[0][item.ParentProperty.DatabaseFieldName].ToIntSafe();
                                                    MethodInfo so = GetType().GetMethod("SaveEntityList");
                                                    object listObject;
                                                    if (item.IsManytoManyRelation)
                                                    {
                                                        listObject = so.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { type.GetValue(entity, null), TableNamePrefix.ToStringSafe() + item.TableName, item.ParentProperty.EntityFieldName, item.ChildProperty.DatabaseFieldName, parentId, true, item.ManytoManyChildProperty });
                                                    }
                                                    else
                                                    {
                                                        listObject = so.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { type.GetValue(entity, null), TableNamePrefix.ToStringSafe() + item.TableName, item.ParentProperty.EntityFieldName, item.ChildProperty.DatabaseFieldName, parentId, false, null });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }

            // Only the root save converts the first returned row into a fresh entity, which runs
            // ConvertToEntity's child loading with further get calls. Nested saves, a save with no
            // returned rows, or a failed conversion return the object that was passed in.
            try
            {
                if (table.Rows.Count > 0 && parentEntityTrail.ToStringSafe()=="")
                {
                    return ConvertToEntity<U>(table.Rows[0]);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return entity;
        }
        
        /// <summary>
        /// Same shape as Save(T, string[]), but the caller names the procedure. Errors are logged
        /// through the Log extension with this class's type instead of ExceptionLogger.
        /// </summary>
        public virtual T API_Save(T entity, string stpName, string[] excludedFields)
        {
            try
            {
                if (ApplyTransaction)
                {
                    using (TransactionScope scope = new TransactionScope())
                    {
                        ExcludedFieldsForSave = excludedFields;
                        entity = API_SaveEntity<T>(entity, stpName);
                        scope.Complete();
                    }
                }
                else
                {
                    ExcludedFieldsForSave = excludedFields;
                    entity = API_SaveEntity<T>(entity, stpName);
                }
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return entity;
        }

        /// <summary>
        /// Same stages as SaveEntity, but the top-level procedure is always stpName as given,
        /// whatever AppendGetSetAfterProcName says. Child lists are still saved through
        /// SaveEntityList with conventional names. Errors while building parameters and saving
        /// children are logged but not rethrown, so execution continues past them.
        /// </summary>
        public virtual U API_SaveEntity<U>(U entity, string stpName, string parentEntityTrail = null, string parentDBField = null, int parentValue = 0, bool IsM2MRelation = false, FieldMapping M2MRelationInfo = null) where U : BaseEntity, new()
        {
            Type t = typeof(U);

            SqlCommand command;
            if (AppendGetSetAfterProcName)
            {
                command = new SqlCommand(stpName);
            }
            else
            {
                command = new SqlCommand(stpName);

            }

            command.CommandType = CommandType.StoredProcedure;
            try
            {
                if (!IsM2MRelation)
                {
                    ConvertToSqlParameterCollection(entity, command.Parameters, parentEntityTrail);
                }
                else
                {
                    PropertyInfo type = t.GetProperty(M2MRelationInfo.EntityFieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                    if (type != null)
                    {
                        object propertyValue = type.GetValue(entity, null);
                        command.Parameters.AddWithValue("@" + M2MRelationInfo.DatabaseFieldName, propertyValue);
                    }
                }
                //Set parent's Id in child's DB field
                if (!string.IsNullOrWhiteSpace(parentDBField))
                {
                    command.Parameters.AddWithValue("@" + parentDBField, parentValue);
                }

                // Unlike SaveEntity, single child objects at the root read ChildProperty from the
                // property's declaring type rather than from the child's own type.
                if (ChildEntityInfoList != null)
                {
                    //If current object is parent of other Entities adding properties in parameter 
                    foreach (ChildEntityInfo item in ChildEntityInfoList)
                    {
                        if (!IsExcludedPropertyForSave(item.ParentProperty.EntityFieldName))
                        {
                            if (string.IsNullOrWhiteSpace(parentEntityTrail))
                            {
                                if (!item.ParentProperty.EntityFieldName.Contains('.'))
                                {
                                    PropertyInfo type = t.GetProperty(item.ParentProperty.EntityFieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                                    if (type != null)
                                    {
                                        if (!type.PropertyType.IsGenericType)
                                        {
                                            PropertyInfo subtype = type.DeclaringType.GetProperty(item.ChildProperty.EntityFieldName);
                                            BaseEntity subEntity = (BaseEntity)type.GetValue(entity, null);
                                            if (null != subtype && subEntity != null)
                                            {
                                                object subPropertyValue = subtype.GetValue(subEntity, null);
                                                command.Parameters.AddWithValue("@" + item.ParentProperty.DatabaseFieldName, subPropertyValue);
                                            }
                                        }
                                        else
                                        {
                                            if (item.EnableSmartDBCallingForSave)
                                            {
                                                MethodInfo smartDBcalling = this.GetType().GetMethod("ConvertToTable");
                                                DataTable entityDBAsTable = new DataTable();
                                                object P_Value = type.GetValue(entity, null);
                                                entityDBAsTable = smartDBcalling.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { P_Value }) as DataTable;

                                                SqlParameter smartParam = new SqlParameter("@" + item.ParentProperty.EntityFieldName, entityDBAsTable);
                                                smartParam.SqlDbType = SqlDbType.Structured;
                                                command.Parameters.Add(smartParam);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (item.ParentProperty.EntityFieldName.Contains(parentEntityTrail) && !item.ParentProperty.EntityFieldName.Replace(parentEntityTrail + ".", "").Contains('.'))
                                {
                                    PropertyInfo type = t.GetProperty(item.ParentProperty.EntityFieldName.Replace(parentEntityTrail + ".", ""), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                                    if (type != null)
                                    {
                                        if (!type.PropertyType.IsGenericType)
                                        {
                                            PropertyInfo subtype = type.DeclaringType.GetProperty(item.ChildProperty.EntityFieldName);
                                            BaseEntity subEntity = (BaseEntity)type.GetValue(entity, null);
                                            if (null != subtype && subEntity != null)
                                            {
                                                object subPropertyValue = subtype.GetValue(subEntity, null);
                                                command.Parameters.AddWithValue("@" + item.ParentProperty.DatabaseFieldName, subPropertyValue);
                                            }
                                        }
                                        if (item.EnableSmartDBCallingForSave)
                                        {
                                            MethodInfo smartDBcalling = this.GetType().GetMethod("ConvertToTable");
                                            DataTable entityDBAsTable = new DataTable();
                                            object P_Value = type.GetValue(entity, null);
                                            entityDBAsTable = smartDBcalling.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { P_Value }) as DataTable;
                                            SqlParameter smartParam = new SqlParameter("@" + item.ParentProperty.EntityFieldName, entityDBAsTable);
                                            smartParam.SqlDbType = SqlDbType.Structured;
                                            command.Parameters.Add(smartParam);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged without rethrow, so the procedure below still runs with whatever
                // parameters were added before the failure.
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            SqlHelper sqlHelper = new SqlHelper();
            DataTable table = sqlHelper.GetDataTable(command);
            try
            {
                // Child lists are saved exactly as in SaveEntity. Exceptions raised from
                // SaveEntityList here are logged and swallowed, so API_Save may complete its
                // transaction after a partial child save.
                if (ChildEntityInfoList != null)
                {
                    foreach (ChildEntityInfo item in ChildEntityInfoList)
                    {
                        if (!IsExcludedPropertyForSave(item.ParentProperty.EntityFieldName))
                        {
                            if (string.IsNullOrWhiteSpace(parentEntityTrail))
                            {
                                if (!item.ParentProperty.EntityFieldName.Contains('.'))
                                {
                                    PropertyInfo type = t.GetProperty(item.ParentProperty.EntityFieldName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                                    if (type != null)
                                    {
                                        if (!type.PropertyType.IsGenericType)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            if (!item.EnableSmartDBCallingForSave)
                                            {
                                                if (table.Rows.Count > 0)
                                                {
                                                    int parentId = table.Rows[0][item.ParentProperty.DatabaseFieldName].ToIntSafe();
                                                    MethodInfo so = this.GetType().GetMethod("SaveEntityList");
                                                    object listObject;
                                                    if (item.IsManytoManyRelation)
                                                    {
                                                        listObject = so.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { type.GetValue(entity, null), TableNamePrefix.ToStringSafe() + item.TableName, item.ParentProperty.EntityFieldName, item.ChildProperty.DatabaseFieldName, parentId, true, item.ManytoManyChildProperty });
                                                    }
                                                    else
                                                    {
                                                        listObject = so.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { type.GetValue(entity, null), TableNamePrefix.ToStringSafe() + item.TableName, item.ParentProperty.EntityFieldName, item.ChildProperty.DatabaseFieldName, parentId, false, null });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (item.ParentProperty.EntityFieldName.Contains(parentEntityTrail) && !item.ParentProperty.EntityFieldName.Replace(parentEntityTrail + ".", "").Contains('.'))
                                {
                                    PropertyInfo type = t.GetProperty(item.ParentProperty.EntityFieldName.Replace(parentEntityTrail + ".", ""), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                                    if (type != null)
                                    {
                                        if (!type.PropertyType.IsGenericType)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            if (!item.EnableSmartDBCallingForSave)
                                            {
                                                if (table.Rows.Count > 0)
                                                {
                                                    int parentId = table.Rows[0][item.ParentProperty.DatabaseFieldName].ToIntSafe();
                                                    MethodInfo so = this.GetType().GetMethod("SaveEntityList");
                                                    object listObject;
                                                    if (item.IsManytoManyRelation)
                                                    {
                                                        listObject = so.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { type.GetValue(entity, null), TableNamePrefix.ToStringSafe() + item.TableName, item.ParentProperty.EntityFieldName, item.ChildProperty.DatabaseFieldName, parentId, true, item.ManytoManyChildProperty });
                                                    }
                                                    else
                                                    {
                                                        listObject = so.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { type.GetValue(entity, null), TableNamePrefix.ToStringSafe() + item.TableName, item.ParentProperty.EntityFieldName, item.ChildProperty.DatabaseFieldName, parentId, false, null });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }

            try
            {
                if (table.Rows.Count > 0 && parentEntityTrail.ToStringSafe() == "")
                {
                    return ConvertToEntity<U>(table.Rows[0]);
                }
            }
            catch (Exception ex)
            {
                ex.Log(MethodBase.GetCurrentMethod().DeclaringType);
            }
            return entity;
        }
        /// <summary>
        /// No transaction and no change to the exclusion arrays. Each element is saved through
        /// SaveEntity, and the input list is returned unchanged.
        /// </summary>
        public virtual List<T> Save(List<T> entityList)
        {
            return SaveEntityList<T>(entityList, TableName);
        }

        /// <summary>
        /// For a many-to-many relation, the "Delete" procedure first removes every existing link
        /// for the parent key and the list is then saved in full, so the saved set replaces the old
        /// one. A null list after that delete leaves the parent with no links. Results from
        /// SaveEntity are discarded, so the returned list holds the caller's objects, not database
        /// output.
        /// </summary>
        public virtual List<U> SaveEntityList<U>(List<U> entityList, string tableName, string parentEntityTrail = null, string parentDBField = null, int parentValue = 0, bool IsM2MRelation = false, FieldMapping M2MRelationInfo = null) where U : BaseEntity, new()
        {
            try
            {
                if (IsM2MRelation)
                {
                    SqlCommand command = new SqlCommand("Delete" + tableName);
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("@" + parentDBField, parentValue);
                    SqlHelper sqlHelper = new SqlHelper();
                    sqlHelper.ExecuteQuery(command);
                }
                if (entityList != null)
                {
                    foreach (U entity in entityList)
                    {
                        SaveEntity<U>(entity, tableName, parentEntityTrail, parentDBField, parentValue, IsM2MRelation, M2MRelationInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure part way through is logged and rethrown. Elements before it stay saved
                // unless an outer transaction rolls them back.
                ExceptionLogger.Log(ex);
                throw;
            }
            return entityList;
        }

        #endregion Save Methods

        #region Delete Methods

        /// <summary>
        /// A soft delete: IsActive is set false on the caller's object, which is then sent through
        /// the normal save procedure with no transaction and with whatever save exclusions are
        /// currently set.
        /// </summary>
        public virtual void Delete(T entity)
        {
            Delete(entity, TableName);
        }

        protected virtual void Delete(T entity, string tableName)
        {
            entity.IsActive = false;
            SaveEntity(entity, tableName);
        }
        #endregion Delete Methods

        #region Other Methods
        /// <summary>
        /// Used through reflection by ConvertToEntity to load children. It passes the trail on so
        /// the children's own children are resolved by path. All filter values are strings. No rows
        /// or any error gives null. It never uses CustomProcedure.
        /// </summary>
        public virtual List<U> GetFilteredEntityList<U>(List<KeyValuePair<string, string>> filters, string tableName, string parentEntityTrail = null) where U : BaseEntity, new()
        {
            Type t = typeof(U);
            List<U> entityList = new List<U>();
            DataTable table;
            SqlCommand command;
            if (AppendGetSetAfterProcName)
            {
                command = new SqlCommand(tableName + "Get");
            }
            else
            {
                command = new SqlCommand("Get" + tableName);

            }
            command.CommandType = CommandType.StoredProcedure;
            try
            {
                if (filters != null)
                {
                    foreach (KeyValuePair<string, string> filter in filters)
                    {
                        command.Parameters.Add(new SqlParameter(filter.Key, filter.Value));
                    }
                }

                SqlHelper sqlHelper = new SqlHelper();
                table = sqlHelper.GetDataTable(command);
                if (table.Rows.Count > 0)
                {
                    entityList = ConvertToEntityList<U>(table, parentEntityTrail);
                    return entityList;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return null;
        }

        /// <summary>
        /// Two passes over one row. First, each column is copied into the property of the same
        /// name, ignoring case, unless that property is a configured child. Then each configured
        /// child at this level is loaded. smartDBCallingPrefix selects columns like "Customer.Name"
        /// with prefix "Customer" and maps them to Name.
        /// </summary>
        public virtual U ConvertToEntity<U>(DataRow tableRow, string parentEntityTrail = null, string smartDBCallingPrefix = null) where U : BaseEntity, new()
        {
            Type t = typeof(U);
            U entity = new U();
            //Converting Data to Object Property
            foreach (DataColumn column in tableRow.Table.Columns)
            {
                string columnName = column.ColumnName;

                PropertyInfo type;

                string ColumnNameWithoutPrefix;
                if (string.IsNullOrWhiteSpace(smartDBCallingPrefix))
                {
                    ColumnNameWithoutPrefix = column.ColumnName;
                }
                else
                {
                    // Columns without the prefix get an empty name, which matches no property, so
                    // a smart one-to-one child reads only its own prefixed columns from the shared
                    // row.
                    if (column.ColumnName.Contains(smartDBCallingPrefix + "."))
                    {
                        ColumnNameWithoutPrefix = column.ColumnName.Replace(smartDBCallingPrefix + ".", "");
                    }
                    else
                    {
                        ColumnNameWithoutPrefix = "";
                    }
                }
                type = t.GetProperty(ColumnNameWithoutPrefix.ToLower(), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);

                if (type != null)
                {
                    ChildEntityInfo childEntityInfo = null;
                    // Child configuration is matched by full path, so "Product" under trail
                    // "Lines" is looked up as "Lines.Product".
                    string fieldName = string.IsNullOrWhiteSpace(parentEntityTrail) ? type.Name : parentEntityTrail + "." + type.Name;
                    if (ChildEntityInfoList != null)
                        childEntityInfo = GetChildProperty(fieldName);
                    if (childEntityInfo == null)
                    {
                        // Convert.ChangeType handles widening between column and property types,
                        // for example an int column into a decimal property. Nullable properties
                        // are converted to their underlying type first.
                        object value = tableRow[columnName];

                        bool isNullableVariable = Nullable.GetUnderlyingType(type.PropertyType) != null;
                        if (isNullableVariable)
                        {
                            if (value is DBNull)
                            {
                                value = null;
                            }
                            else
                            {
                                // DBNull on a nullable property becomes null. On a non-nullable
                                // property, Convert.ChangeType throws for DBNull and aborts the
                                // whole row. ConvertToEntityList then stops, logs the error and
                                // rethrows it.
                                value = Convert.ChangeType(value, Nullable.GetUnderlyingType(type.PropertyType));
                            }
                        }
                        else
                        {
                            value = Convert.ChangeType(value, type.PropertyType);
                        }

                        type.SetValue(entity, value, null);
                    }
                }
            }

            //Get Object property for which current row is referenced by foreign key

            if (ChildEntityInfoList != null)
            {
                // Child loading costs at least one procedure call per row per child, unless smart
                // one-to-one reading is on, so these flags and the exclusion lists are the main
                // way to keep large reads cheap.
                if (!ExcludedAllOneToManyFieldsForGet || !ExcludedAllOneToOneFieldsForGet)
                {
                    foreach (ChildEntityInfo item in ChildEntityInfoList)
                    {
                        String propertyName2 = item.ParentProperty.EntityFieldName;
                        if (!IsExcludedPropertyFroGet(propertyName2))
                        {
                            // Strips the trail and any dots, so with trail "Lines" the path
                            // "Lines.Product" becomes "Product" before it is matched against U's
                            // properties.
                            if (parentEntityTrail != null)
                            {
                                propertyName2 = propertyName2.Replace(parentEntityTrail, "");
                                propertyName2 = propertyName2.Replace(".", "");
                            }
                            PropertyInfo type = t.GetProperty(propertyName2, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                            if (type != null)
                            {
                                string fieldName = string.IsNullOrWhiteSpace(parentEntityTrail) ? type.Name : parentEntityTrail + "." + type.Name;
                                //Filters for getting child entities
                                object value = null;
                                List<KeyValuePair<string, string>> filters = new List<KeyValuePair<string, string>>();
                                // The child is found by its ChildProperty column equal to this
                                // row's ParentProperty column, passed as a string. The row must
                                // contain that column, or the indexer throws and the whole row
                                // fails.
                                KeyValuePair<string, string> filter = new KeyValuePair<string, string>(item.ChildProperty.DatabaseFieldName, tableRow[item.ParentProperty.DatabaseFieldName].ToString());
                                filters.Add(filter);
                                if (item.IsExtendedOnetoOneRelation)
                                {
                                    filter = new KeyValuePair<string, string>(item.ExtendedOnetoOneChildProperty.DatabaseFieldName, tableRow[item.ExtendedOnetoOneChildProperty.DatabaseFieldName].ToString());
                                    filters.Add(filter);
                                }
                                MethodInfo so = GetType().GetMethod("GetFilteredEntityList");
                                // A non-generic property is one child object. It is loaded only
                                // when the parent key in this row is not DBNull, so a null foreign
                                // key leaves the property at its default.
                                if (!type.PropertyType.IsGenericType)
                                {
                                    if (!ExcludedAllOneToOneFieldsForGet)
                                    {
                                        if (tableRow[item.ParentProperty.DatabaseFieldName] != DBNull.Value)
                                        {
                                            object filteredEntityList;
                                            // Smart reading builds the child from this same row.
                                            // The column prefix defaults to the property's type
                                            // name, so a property of type Customer reads columns
                                            // "Customer.ID", "Customer.Name", and
                                            // SmartDBCallingPrefix overrides that.
                                            if (item.EnableSmartDBCalling)
                                            {
                                                so = GetType().GetMethod("ConvertToEntity");

                                                string LocalPrefix = type.PropertyType.Name;
                                                if (!string.IsNullOrWhiteSpace(item.SmartDBCallingPrefix))
                                                {
                                                    LocalPrefix = item.SmartDBCallingPrefix;
                                                }


                                                value = so.MakeGenericMethod(type.PropertyType).Invoke(this, new object[] { tableRow, fieldName, LocalPrefix });
                                            }
                                            else
                                            {
                                                //Passing entityType to get generic filtered entity list
                                                filteredEntityList = so.MakeGenericMethod(type.PropertyType).Invoke(this, new object[] { filters, item.TableName, fieldName });
                                                if (filteredEntityList != null)
                                                {
                                                    if ((filteredEntityList as IList).Count > 0)
                                                    {

                                                        value = (filteredEntityList as IList)[0];
                                                    }
                                                }
                                            }
                                            type.SetValue(entity, value, null);
                                        }
                                    }
                                }
                                else
                                {
                                    // A list child with no matching rows is set to null rather
                                    // than an empty list, because GetFilteredEntityList returns
                                    // null for zero rows.
                                    if (!ExcludedAllOneToManyFieldsForGet)
                                    {
                                        //Passing entityType to get generic filtered entity list
                                        value = so.MakeGenericMethod(type.PropertyType.GetGenericArguments()[0]).Invoke(this, new object[] { filters, TableNamePrefix.ToStringSafe() + item.TableName, fieldName });
                                        type.SetValue(entity, value, null);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return entity;
        }

        /// <summary>
        /// Rows are converted in order. The first failing row ends the loop, and the error is
        /// logged and rethrown.
        /// </summary>
        public virtual List<U> ConvertToEntityList<U>(DataTable table, string parentEntityTrail = null) where U : BaseEntity, new()
        {

            Type t = typeof(U);
            List<U> EntityList = new List<U>();

            try
            {
                foreach (DataRow row in table.Rows)
                {

                    U entity = ConvertToEntity<U>(row, parentEntityTrail);
                    EntityList.Add(entity);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return EntityList;
        }

        protected virtual DataTable ConvertToDataTable(object obj)
        {
            PropertyInfo[] properties = obj.GetType().GetProperties();
            DataTable table = new DataTable();
            foreach (PropertyInfo p in properties)
            {
                table.Columns.Add(p.Name, p.GetType());
            }
            DataRow row = table.NewRow();
            foreach (PropertyInfo p in properties)
            {
                row[p.Name] = p.GetValue(obj, null);
            }
            return table;
        }

        /// <summary>
        /// Each public property of the object's runtime type becomes one parameter, unless it is a
        /// configured child or excluded under its full path (trail plus "." plus name). Null values
        /// are sent as DBNull. Any error is logged and the partly filled collection is returned.
        /// </summary>
        protected virtual SqlParameterCollection ConvertToSqlParameterCollection(object obj, SqlParameterCollection sqlParameterCollection, string parentEntityTrail = null)
        {

            PropertyInfo[] properties = obj.GetType().GetProperties();
            try
            {
                foreach (System.Reflection.PropertyInfo p in properties)
                {
                    if ((ChildEntityInfoList == null || !IsChildProperty(parentEntityTrail == null ? p.Name : parentEntityTrail + "." + p.Name)) && !IsExcludedPropertyForSave(parentEntityTrail == null ? p.Name : parentEntityTrail + "." + p.Name))
                    {
                        string typeName = "";
                        // Unwraps Nullable<T>, so a DateTime? property takes the explicit DateTime
                        // branch just like a DateTime.
                        if (p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                        {
                            typeName = p.PropertyType.GetGenericArguments()[0].Name;
                        }
                        else
                        {
                            typeName = p.PropertyType.Name;
                        }
                        switch (typeName)
                        {
                            // DateTime parameters are typed explicitly and use the bare property
                            // name. All other types use "@" plus the name and let AddWithValue
                            // infer the SQL type from the value.
                            case "DateTime":
                                sqlParameterCollection.Add(new SqlParameter(p.Name, SqlDbType.DateTime));
                                sqlParameterCollection[p.Name].Value = p.GetValue(obj, null) ?? DBNull.Value;
                                break;
                            default:
                                if (p.GetValue(obj, null) != null)
                                {
                                    sqlParameterCollection.AddWithValue("@" + p.Name, p.GetValue(obj, null));
                                }
                                else
                                {
                                    sqlParameterCollection.AddWithValue("@" + p.Name, DBNull.Value);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return sqlParameterCollection;
        }

        /// <summary>
        /// Matches on the full configured path, ignoring case. A bare property name counts only at
        /// the root or when the caller has already added the trail.
        /// </summary>
        protected virtual bool IsChildProperty(string propertyName)
        {
            if (ChildEntityInfoList.Where(o => o.ParentProperty.EntityFieldName.ToLower() == propertyName.ToLower()).Count() > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// True when the name appears in either the save-specific list or the shared list, ignoring
        /// case. Null arrays count as empty.
        /// </summary>
        protected virtual bool IsExcludedPropertyForSave(string propertyName)
        {
            if (ExcludedFieldsForSave != null)
            {
                foreach (string ePropertyName in ExcludedFieldsForSave)
                {
                    if (ePropertyName.ToLower() == propertyName.ToLower())
                    {
                        return true;
                    }
                }
            }

            if (ExcludedFields != null)
            {
                foreach (string ePropertyName in ExcludedFields)
                {
                    if (ePropertyName.ToLower() == propertyName.ToLower())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Get-side counterpart of IsExcludedPropertyForSave, checking ExcludedFieldsForGet and
        /// then the shared ExcludedFields.
        /// </summary>
        protected virtual bool IsExcludedPropertyFroGet(string propertyName)
        {
            if (ExcludedFieldsForGet != null)
            {
                foreach (string ePropertyName in ExcludedFieldsForGet)
                {
                    if (ePropertyName.ToLower() == propertyName.ToLower())
                    {
                        return true;
                    }
                }
            }

            if (ExcludedFields != null)
            {
                foreach (string ePropertyName in ExcludedFields)
                {
                    if (ePropertyName.ToLower() == propertyName.ToLower())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// SingleOrDefault gives null when no item has this path and throws when two items share it
        /// ignoring case, so each parent path may be configured only once.
        /// </summary>
        protected virtual ChildEntityInfo GetChildProperty(string propertyName)
        {
            return ChildEntityInfoList.Where(o => o.ParentProperty.EntityFieldName.ToLower() == propertyName.ToLower()).SingleOrDefault();
        }

        /// <summary>
        /// Builds a table-valued parameter body from a list. Columns follow TypeDescriptor property
        /// order, and values are bound to the table type in SQL Server by position, so both orders
        /// must match. Nullable properties become columns of their underlying type because
        /// DataTable columns cannot be Nullable&lt;T&gt;.
        /// </summary>
        public virtual DataTable ConvertToTable<U>(IList<U> data)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(U));
            DataTable table = new DataTable();
            for (int i = 0; i < properties.Count; i++)
            {
                PropertyDescriptor property = properties[i];
                bool isNullableVariable = Nullable.GetUnderlyingType(property.PropertyType) != null;
                if (isNullableVariable)
                {
                    table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType));
                }
                else
                {
                    table.Columns.Add(property.Name, property.PropertyType);
                }
            }
            // One buffer is reused for every row, which is fine because Rows.Add copies the values
            // into a new DataRow.
            object[] values = new object[properties.Count];
            // A null list throws here. The exception reaches the reflection call in SaveEntity and
            // is logged there and rethrown.
            foreach (U item in data)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = properties[i].GetValue(item);
                }
                table.Rows.Add(values);
            }
            return table;
        }

        #endregion Other Methods

        #region PagedMethods
        /// <summary>
        /// Paged variants mirror the plain filtered Get and pass page number and size to SqlHelper,
        /// which applies them.
        /// </summary>
        public virtual List<T> Get(string field, object value, int PageNumber, int PageSize)
        {

            return Get(field, value, TableName, PageNumber, PageSize);
        }

        protected virtual List<T> Get(string field, object value, string tableName, int PageNumber, int PageSize)
        {
            return Get(new KeyValuePair<string, object>(field, value), tableName, PageNumber, PageSize);
        }

        public virtual List<T> Get(KeyValuePair<string, object> filter, string tableName, int PageNumber, int PageSize)
        {
            List<KeyValuePair<string, object>> filterList = new List<KeyValuePair<string, object>>();
            filterList.Add(filter);
            return Get(filterList, tableName, PageNumber, PageSize);
        }

        /// <summary>
        /// Identical to the non-paged filtered Get, including CustomProcedure handling and null for
        /// no rows or a failed conversion, except that the query goes through the paged
        /// GetDataTable overload.
        /// </summary>
        public virtual List<T> Get(List<KeyValuePair<string, object>> filterList, string tableName, int PageNumber, int PageSize)
        {
            Type t = typeof(T);
            T entity = new T();

            DataTable table;
            SqlCommand command;
            if (AppendGetSetAfterProcName)
            {
                command = new SqlCommand(tableName + "Get");
            }
            else
            {
                command = new SqlCommand("Get" + tableName);

            }
            if (CustomProcedure != null && CustomProcedure != string.Empty)
            {
                command = new SqlCommand(CustomProcedure);
                if (UserDefinedSPParameter != null)
                {
                    foreach (KeyValuePair<string, string> customValue in UserDefinedSPParameter)
                    {
                        command.Parameters.Add(new SqlParameter(customValue.Key, customValue.Value));
                    }
                }
            }

            command.CommandType = CommandType.StoredProcedure;
            foreach (KeyValuePair<string, object> filter in filterList)
            {
                command.Parameters.Add(new SqlParameter(filter.Key, filter.Value));
            }

            SqlHelper sqlHelper = new SqlHelper();
            table = sqlHelper.GetDataTable(command, PageNumber, PageSize);
            try
            {
                if (table.Rows.Count > 0)
                {
                    //Converting Data Table to Object List
                    return ConvertToEntityList<T>(table);
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return null;

        }
        #endregion PagedMethods
        #endregion Methods


        /// <summary>
        /// Maps the first result set of the question procedure into Question objects by hand,
        /// without the reflection conversion or child loading. Errors are logged and the list built
        /// so far is returned, so a failure midway yields a partial list, not null.
        /// </summary>
        public List<Question> QlibquestionGET()
        {
            {

                DataSet dt = new DataSet();
                Question favbzone = new Question();
                List<Question> favevent = new List<Question>();


                try
                {


                    SqlCommand command = new SqlCommand("dbo.Questionget");
                    command.CommandType = CommandType.StoredProcedure;

                    SqlHelper sqlHelper = new SqlHelper();
                    dt = sqlHelper.GetDataSet(command);




                    foreach (DataRow dr in dt.Tables[0].Rows)
                    {

                        // A DBNull or non-integer oldfeatureid becomes 0 through the "as int?"
                        // cast. The other columns go through Convert, which turns DBNull into an
                        // empty string for the text fields.
                        favevent.Add(new Question() { ID = Convert.ToInt16(dr["id"]), OldFeatureID = dr["oldfeatureid"] as int? ?? 0, QuestionName = Convert.ToString(dr["questionname"]), QuestionText = Convert.ToString(dr["questiontext"]), QuestionCategory = Convert.ToString(dr["QuestionCategory"]), QuestionType = Convert.ToString(dr["QuestionType"]), QuestionTypeId = Convert.ToByte(dr["questiontypeid"]) });
                    }


                }


                catch (Exception ex)
                {
                    ExceptionLogger.Log(ex);
                }
                return favevent;

            }
        }
        



    }
}
