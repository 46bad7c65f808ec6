/*
 * Reads and writes email-schedule data through SQL Server stored procedures. Generic entity get
 * and save go through the BaseParentChildEntity base class. Every other method builds a
 * StoredProcedure SqlCommand and hands it to a new PMSDAL.SqlHelper, which returns a DataTable, a
 * DataSet or a bool. Most EmailScheduleData fetches share one shape: they send a batch start time
 * and a sender type, map the first result set to EmailScheduleData rows, and give each row the
 * EmailSender from the second result set whose SenderEmail matches. Placeholder fetches return raw
 * DataTables, and the status-update methods send IDs, or a DataTable as @IDTable, back to update
 * procedures; several of these let the caller name a different procedure. The class declares no
 * fields; it only sets inherited exclusion lists and a flag before calling the base, and failures
 * are handled in more than one way, as noted on each method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace PMSBL.Manager
{
    /// <summary>
    /// Get, Save, ConvertToEntityList, ExcludedFieldsForSave, ExcludedFieldsForGet and
    /// AppendGetSetAfterProcName all come from the generic base class, with EmailSchedule as the
    /// entity type that its Get and Save work on.
    /// </summary>
    public class EmailScheduleManager : BaseParentChildEntity<Entity.EmailSchedule>
    {
        /// <summary>
        /// The constructor seeds the inherited exclusion lists that the base Get and Save calls
        /// below run with, unless a method replaces them first.
        /// </summary>
        public EmailScheduleManager()
            : base()
        {
            // Both lists start with the same two names. The save list is replaced outright, not
            // extended, by EmailScheduleForPESave, and that replacement stays on this instance for
            // any later call that reads ExcludedFieldsForSave.
            this.ExcludedFieldsForSave = new string[] { "IsActive", "IsEmailScheduled" };
            this.ExcludedFieldsForGet = new string[] { "IsActive", "IsEmailScheduled" };
        }

        /// <summary>
        /// Unfiltered fetch through the base Get. The result is whatever the base returns; this
        /// method adds no mapping or null handling of its own.
        /// </summary>
        public List<Entity.EmailSchedule> EmailScheduleGet()
        {
            // The flag is set again on every call rather than once in the constructor, so each
            // base call sees it as true whatever an earlier call on this instance did with it.
            this.AppendGetSetAfterProcName = true;
            return base.Get();
        }

        /// <summary>
        /// Filtered fetch: the name/value pairs are passed unchanged to the base Get, so their
        /// names and value types must suit whatever that overload does with them.
        /// </summary>
        public List<Entity.EmailSchedule> EmailScheduleGet(List<KeyValuePair<string, object>> list)
        {
            this.AppendGetSetAfterProcName = true;
            return base.Get(list);
        }

        /// <summary>
        /// Returns true when the base Save hands back an entity and false when it hands back null;
        /// an exception thrown by the base Save is not caught here and reaches the caller.
        /// </summary>
        public bool EmailScheduleSave(Entity.EmailSchedule Object)
        {
            this.AppendGetSetAfterProcName = true;
            Entity.EmailSchedule obj = base.Save(Object);
            if (obj != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Saves a schedule while leaving out the batching, frequency, weekday and time-window
        /// fields, then reports success the same way EmailScheduleSave does, by whether Save
        /// returned a non-null entity.
        /// </summary>
        public bool EmailScheduleForPESave(Entity.EmailSchedule emailSchedule)
        {
            this.AppendGetSetAfterProcName = true;
            // Thirteen names: the two batch settings, the seven weekday flags, the three
            // time-window fields and IsActive. IsEmailScheduled, which the constructor's list
            // excluded, is not in this one. The new array is stored in the inherited field and
            // also passed explicitly to Save.
            this.ExcludedFieldsForSave = new string[] { "EmailPerBatch","FrequencyInMinutes","SendOnMonday","SendOnTuesday","SendOnWednesday","SendOnThursday","SendOnFriday","SendOnSaturday","SendOnSunday","TimeFrame","FromTime","ToTime","IsActive"};
            Entity.EmailSchedule obj = Save(emailSchedule, ExcludedFieldsForSave);
            if (obj != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Saves a schedule through a procedure named by the caller, sending eight fixed
        /// parameters. It reports true only when the procedure returns at least one row that
        /// converts to an entity. Any exception, including one from a missing procedure or a failed
        /// conversion, is logged and turned into false.
        /// </summary>
        public bool EmailScheduleForIntegrationSave(Entity.EmailSchedule emailSchedule, String spname)
        {
            bool response = false;
            try
            {
                // No connection is set on the command here; it is passed as built to
                // SqlHelper.GetDataTable, which runs it.
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = spname;

                // AddWithValue infers each SQL type from the runtime type of the property value.
                // If a property holds a C# null, the parameter carries no value, and SqlClient
                // does not send that as SQL NULL.
                cmd.Parameters.AddWithValue("@EmailRowId", emailSchedule.EmailRowId);
                cmd.Parameters.AddWithValue("@BatchStartTime", emailSchedule.BatchStartTime);
                cmd.Parameters.AddWithValue("@CreatedBy", emailSchedule.CreatedBy);
                cmd.Parameters.AddWithValue("@CreatedDate", emailSchedule.CreatedDate);
                cmd.Parameters.AddWithValue("@ReminderDate", emailSchedule.ReminderDate);
                cmd.Parameters.AddWithValue("@ReminderCount", emailSchedule.ReminderCount);
                cmd.Parameters.AddWithValue("@SamplePageType", emailSchedule.SamplePageType);
                cmd.Parameters.AddWithValue("@ProjectID", emailSchedule.ProjectID);

                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                DataTable dt = new DataTable();
                dt = sh.GetDataTable(cmd);

                // The first row is read without a row-count check. If the procedure returns no
                // rows, Rows[0] throws IndexOutOfRangeException, which the catch below logs, and
                // the method returns false.
                var entitylist = ConvertToEntity<Entity.EmailSchedule>(dt.Rows[0]);
                if (entitylist != null)
                {
                   response = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers see only the false result and
                // not the cause.
                PMSLIB.ExceptionLogger.Log(ex);
            }
            return response;
        }

        /// <summary>
        /// Fetches the schedule rows for one batch start time from dbo.EmailSchedulePEGet.
        /// Exceptions from SqlHelper are not caught here.
        /// </summary>
        public List<Entity.EmailSchedule> EmailScheduleForPEGet(DateTime batchStartTime)
        {
            List<Entity.EmailSchedule> list = new List<Entity.EmailSchedule>();



            // Unlike the EmailScheduleData fetches further down, this sends the batch start time
            // as a DateTime value, not through ToStringSafe, so SqlClient infers a date-time
            // parameter type.
            SqlParameter[] param ={
                                new SqlParameter{ ParameterName="@BatchStartTime",
                                                    Value=batchStartTime
                                                }                                                
                            };

            SqlCommand cmd = new SqlCommand("dbo.EmailSchedulePEGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(param);
            PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
            DataTable dt = sh.GetDataTable(cmd);
            // A null table or one with no rows leaves the freshly created list in place, so
            // callers always get a list, never null. For example, zero rows returns a list with
            // Count 0.
            if (dt != null && dt.Rows.Count > 0)
            {
                list = dt.ConvertToList<Entity.EmailSchedule>();
            }

            return list;
        }

        /// <summary>
        /// Same shape as EmailScheduleForPEGet, differing only in the procedure it calls. It
        /// returns an empty list when nothing comes back, and lets SqlHelper exceptions through.
        /// </summary>
        public List<Entity.EmailSchedule> EmailScheduleForPEGet_SYMELOR(DateTime batchStartTime)
        {
            List<Entity.EmailSchedule> list = new List<Entity.EmailSchedule>();



            SqlParameter[] param ={
                                new SqlParameter{ ParameterName="@BatchStartTime",
                                                    Value=batchStartTime
                                                }                                                
                            };

            // This uses the same procedure that EmailScheduleDataGet_SYMELOR calls, but here only
            // @BatchStartTime is sent and only the first result set is read.
            SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGet_SYMELOR");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(param);
            PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
            // GetDataTable returns a single table, so any further result sets the procedure
            // produces are not read here.
            DataTable dt = sh.GetDataTable(cmd);
            if (dt != null && dt.Rows.Count > 0)
            {
                list = dt.ConvertToList<Entity.EmailSchedule>();
            }

            return list;
        }

        /// <summary>
        /// Same shape as EmailScheduleForPEGet, against dbo.EmailScheduleCommuniqueGet, with the
        /// batch time sent as a DateTime value. An empty or null result gives an empty list.
        /// </summary>
        public List<Entity.EmailSchedule> EmailScheduleForCommuniqueGet(DateTime batchStartTime)
        {
            List<Entity.EmailSchedule> list = new List<Entity.EmailSchedule>();
            
            SqlParameter[] param ={
                                new SqlParameter{ ParameterName="@BatchStartTime",
                                                    Value=batchStartTime
                                                }                                                
                            };

            SqlCommand cmd = new SqlCommand("dbo.EmailScheduleCommuniqueGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(param);
            PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
            DataTable dt = sh.GetDataTable(cmd);
            if (dt != null && dt.Rows.Count > 0)
            {
                list = dt.ConvertToList<Entity.EmailSchedule>();
            }

            return list;
        }

        /// <summary>
        /// Loads panelists for a sample ID. Any exception is logged and yields an empty list, so an
        /// empty result does not tell a caller whether the sample had no panelists or the call
        /// failed.
        /// </summary>
        public List<Entity.Panelist> PanelistGetBySampleID(int SampleID)
        {
            List<Entity.Panelist> list = new List<Entity.Panelist>();
            DataTable dt = new DataTable();
            try
            {
                List<KeyValuePair<string, string>> conditional = new List<KeyValuePair<string, string>>();

                // This SqlHelper overload takes string pairs, so the integer ID is sent as its
                // decimal text, for example 42 becomes "42". The procedure has to accept or
                // convert that text.
                conditional.Add(new KeyValuePair<string, string>("@SampleID", SampleID.ToString()));
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                // This is the name-plus-pairs overload of GetDataTable, not the SqlCommand
                // overload used elsewhere in this class; how it builds the command is up to
                // SqlHelper.
                dt = sh.GetDataTable("dbo.PanelistGetBySampleID", conditional);

                // If GetDataTable returned null, reading Rows throws NullReferenceException; the
                // catch logs it and the empty list is returned.
                if (dt.Rows.Count > 0)
                {
                    // The early return gives the same result as falling through to the final
                    // return; both return this list.
                    list = base.ConvertToEntityList<Entity.Panelist>(dt);
                    return list;
                }

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
            }
            

            return list;
        }

        /// <summary>
        /// Returns the placeholder table for one communique email as SqlHelper gives it, with no
        /// mapping or row check. Exceptions are not caught here.
        /// </summary>
        public DataTable CommuniquePlaceholdersGet(int emailID)
        {
            DataTable dt = new DataTable();

            SqlParameter[] param ={
                                new SqlParameter{ ParameterName="@EmailId",
                                                    Value=emailID                                       
                                                }
                                };

            SqlCommand cmd = new SqlCommand("dbo.EmailCommuniqueMailPlaceholdersGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(param);
            PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
            // The table created above is discarded and replaced by SqlHelper's result, so a null
            // from SqlHelper reaches the caller as null.
            dt = sh.GetDataTable(cmd);

            return dt;
        }

        public bool CommuniqueEmailSentResultSave(int emailScheduleID, DataTable dtPanelistCommuniqueID, bool status)
        {
            bool response = false;

            // Because @PanelistCommuniqueIDs is Structured, the DataTable's columns must match, in
            // order and type, the user-defined table type the procedure declares for it. The other
            // two parameters have their types inferred from their values.
            SqlParameter[] param ={
                                    new SqlParameter{ ParameterName="@EmailScheduleID",
                                                        Value=emailScheduleID                                       
                                                    },
                                    new SqlParameter{ ParameterName="@Result",
                                                        Value=status
                                                    },
                                    new SqlParameter{ ParameterName="@PanelistCommuniqueIDs",
                                                        Value=dtPanelistCommuniqueID,
                                                        SqlDbType=SqlDbType.Structured
                                                    },

                                };

            SqlCommand cmd = new SqlCommand("dbo.EmailCommuniqueEmailSentResultSave");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(param);
            PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
            // Whatever ExecuteQuery reports is returned as is; this method adds no interpretation
            // of row counts.
            response = sh.ExecuteQuery(cmd);

            return response;
        }

        public List<Entity.EmailScheduleData> EmailScheduleDataGetEmailcommuniquetest(int Emailcommuniqueid, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>(); 
            
            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                // The brackets are SQL identifier quoting, so the procedure called is
                // dbo.EmailScheduleDataGetemailcommuniquetest.
                SqlCommand cmd = new SqlCommand("dbo.[EmailScheduleDataGetemailcommuniquetest]");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@Emailcommuniqueid", Emailcommuniqueid));
                // The enum is sent as its underlying integer, so the procedure sees the numeric
                // value of SenderType, not its name.
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                // Tables[0] throws rather than returning null when the set has no tables, so the
                // procedure must return at least one result set. The null check only guards the
                // Rows access.
                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        // Senders are matched by linear search, which picks the first sender whose
                        // SenderEmail equals the row's SenderEmail using case-sensitive ordinal
                        // string comparison. A row whose address matches no sender gets null.
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                // After logging, throw without an argument rethrows the same exception with its
                // original stack trace, so callers must handle failures themselves.
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }
                        
             return list;
        }

        /// <summary>
        /// Core per-batch email data fetch. It sends the batch start time and sender type to
        /// dbo.EmailScheduleDataGet and maps result set 0 to EmailScheduleData. When that list is
        /// non-empty and result set 1 has rows, it attaches to each row the EmailSender whose
        /// SenderEmail matches. Failures are logged and rethrown.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGet(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>(); 
            
            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGet");
                cmd.CommandType = CommandType.StoredProcedure;
                // The batch time goes through ToStringSafe and is sent as a string, so SqlClient
                // infers a character parameter type, and the procedure receives whatever text
                // format that method produces.
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                // GetDataSet keeps every result set the procedure returns, which the sender lookup
                // depends on, unlike the GetDataTable fetches above.
                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    // When result set 0 has no rows, the empty list created above is returned and
                    // result set 1 is never read.
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        // Result set 1 is read only when the first produced rows. In that case the
                        // set must contain a second table, because Tables[1] throws
                        // IndexOutOfRangeException when it is missing. That exception is then
                        // logged and rethrown.
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        // Matching cost is rows times senders. For example, 1,000 data rows and 20
                        // senders means up to 20,000 comparisons. With data rows for a@x, b@x and
                        // c@x and senders a@x and b@x, the third row's emailSender becomes null.
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so the caller sees the original exception; no partial list is
                // returned on failure.
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }
                        
             return list;
        }

        /// <summary>
        /// Same fetch as EmailScheduleDataGet but against the _SYMELOR procedure. The same rules
        /// hold: two result sets are expected when the first has rows, and failures are logged and
        /// rethrown.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGet_SYMELOR(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();

            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGet_SYMELOR");
                cmd.CommandType = CommandType.StoredProcedure;
                // The _SYMELOR variant sends the same parameters as EmailScheduleDataGet, so swapping
                // procedures needs no change on the caller's side.
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        // The sender matching here is identical to EmailScheduleDataGet's; a
                        // change to one copy has to be repeated in every copy.
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }

        public List<Entity.EmailScheduleData> EmailScheduleDataGetRedemption(PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();
            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGet");
                cmd.CommandType = CommandType.StoredProcedure;
                // Only @SenderType is sent; the sender-type value alone distinguishes this call
                // from the per-batch one.
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet ds = sh.GetDataSet(cmd);

                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    list = ds.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                    {
                        var esList = ds.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }
        /// <summary>
        /// Per-batch fetch against dbo.EmailScheduleDataGetabove1000, with the same parameters, the
        /// same two-result-set mapping and the same log-and-rethrow handling as
        /// EmailScheduleDataGet.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGetabove1000(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>(); 
            
            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                // Only the procedure name separates this method from its siblings; which rows it
                // returns is decided by the procedure, not by this code.
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGetabove1000");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }
                        
             return list;
        }

        /// <summary>
        /// Per-batch fetch against dbo.EmailScheduleDataGetabove2000. Parameters, sender matching
        /// and error handling are the same as in EmailScheduleDataGet.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGetabove2000(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>(); 
            
            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGetabove2000");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }
                        
             return list;
        }

        /// <summary>
        /// Per-batch fetch against dbo.EmailScheduleDataGetabove3000, shaped exactly like
        /// EmailScheduleDataGet.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGetabove3000(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>(); 
            
            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGetabove3000");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }
                        
             return list;
        }

        /// <summary>
        /// Per-batch fetch against dbo.EmailScheduleDataGetabove3001. It is a separate procedure
        /// from the above3000 one, though this method's code differs from that one's only in the
        /// name.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGetabove3001(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>(); 
            
            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGetabove3001");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }
                        
             return list;
        }

        /// <summary>
        /// Per-batch fetch against dbo.EmailScheduleDataGetabove5000, with the same parameters,
        /// mapping and log-and-rethrow handling as the other per-batch fetches.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGetabove5000(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>(); 
            
            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGetabove5000");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }
                        
             return list;
        }

        /// <summary>
        /// Per-batch fetch against dbo.EmailScheduleScheduledDataGet, whose name is bracket-quoted.
        /// Mapping, sender attachment and error handling follow EmailScheduleDataGet.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleScheduledDataGet(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();

            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.[EmailScheduleScheduledDataGet]");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }

        /// <summary>
        /// Same as EmailScheduleScheduledDataGet but against
        /// dbo.EmailScheduleScheduledDataGetabove3000.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleScheduledDataGetabove3000(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();

            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.[EmailScheduleScheduledDataGetabove3000]");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }

        /// <summary>
        /// Per-batch fetch against dbo.EmailScheduleDataGetOBRELIN with a raised command timeout.
        /// Otherwise it has the same parameters, two-result-set mapping and log-and-rethrow
        /// handling as EmailScheduleDataGet.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGetOBRELIN(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();

            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGetOBRELIN");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
 // CommandTimeout is in seconds, so 4800 allows the procedure 80 minutes before SqlClient aborts
 // it. Setting it between the two parameter additions changes nothing, since stored-procedure
 // parameters bind by name.
 cmd.CommandTimeout = 4800;
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }

        /// <summary>
        /// The OBRELIN regional fetches share one shape and the long timeout. Only the procedure name
        /// changes.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGetOBRELIN_Aus(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {

            // The list starts empty, so an empty result set 0 returns Count 0 rather than null.
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();

            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                // The procedure name ends in lowercase australia while the method ends in _Aus;
                // the method name does not have to match the procedure name.
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGetOBRELIN_australia");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
 cmd.CommandTimeout = 4800;
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }

        /// <summary>
        /// Regional OBRELIN fetch against dbo.EmailScheduleDataGetOBRELIN_indonesia, with the same
        /// 4800-second timeout, parameters and mapping as EmailScheduleDataGetOBRELIN.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGetOBRELIN_Indonesia(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {

            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();

            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGetOBRELIN_indonesia");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
 cmd.CommandTimeout = 4800;
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }

        /// <summary>
        /// OBRELIN fetch against dbo.EmailScheduleDataGetOBRELIN_Remaining, with the same long
        /// timeout and the same two-result-set mapping as the other OBRELIN fetches.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGetOBRELIN_Remaining(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();

            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGetOBRELIN_Remaining");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
 cmd.CommandTimeout = 4800;
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }

        /// <summary>
        /// Per-batch fetch against dbo.EmailScheduleDataGetCint, also with the 4800-second timeout.
        /// Parameters, sender matching and log-and-rethrow handling are unchanged from
        /// EmailScheduleDataGet.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGetCint(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {

            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();

            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGetCint");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
 cmd.CommandTimeout = 4800;
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }

        /// <summary>
        /// Per-batch fetch against dbo.EmailScheduleDataGetFulcrum, with the 4800-second timeout
        /// and the usual mapping of result set 0 to data rows and result set 1 to senders.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGetFulcrum(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {

            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();

            try
            {   
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGetFulcrum");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
 cmd.CommandTimeout = 4800;
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }

        /// <summary>
        /// Per-batch fetch against dbo.EmailScheduleDataGetSafeCount, with the 4800-second timeout.
        /// What the procedure returns is up to the procedure; this code maps it like every other
        /// per-batch fetch.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGetSafeCount(DateTime batchStartTime, PMSLIB.Enumerations.EmailType SenderType)
        {

            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();

            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGetSafeCount");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@BatchStartTime", batchStartTime.ToStringSafe()));
 cmd.CommandTimeout = 4800;
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet dsSheduleData = sh.GetDataSet(cmd);

                if (dsSheduleData.Tables[0] != null && dsSheduleData.Tables[0].Rows.Count > 0)
                {
                    list = dsSheduleData.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && dsSheduleData.Tables[1] != null && dsSheduleData.Tables[1].Rows.Count > 0)
                    {
                        var esList = dsSheduleData.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }


        /// <summary>
        /// Runs dbo.PointsExpiration for one market and returns ExecuteQuery's bool. Exceptions are
        /// not caught, so SqlHelper failures reach the caller.
        /// </summary>
        public bool PointsExpiration(int Marketid)
        {
            bool response = false;
            PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();

            SqlParameter[] param ={
                            new SqlParameter{ ParameterName="@Marketid",
                                                Value=Marketid
                                            }
                        };
            SqlCommand cmd = new SqlCommand("dbo.PointsExpiration");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(param);
            response = sh.ExecuteQuery(cmd);
            return response;
        }

        public List<Entity.EmailScheduleData> EmailScheduleDataGetPointsExpiry(PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();
            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGet");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet ds = sh.GetDataSet(cmd);

                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    list = ds.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                    {
                        var esList = ds.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }
        /// <summary>
        /// Loads email data for one sample ID and sender type from dbo.EmailScheduleDataGettest,
        /// with sender attachment and log-and-rethrow handling as in EmailScheduleDataGet.
        /// </summary>
        public List<Entity.EmailScheduleData> EmailScheduleDataGettest(int Sampleid, PMSLIB.Enumerations.EmailType SenderType)
        {
            List<Entity.EmailScheduleData> list = new List<Entity.EmailScheduleData>();

            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailScheduleDataGettest");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@Sampleid", Sampleid));

                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                DataSet ds = sh.GetDataSet(cmd);

                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    list = ds.Tables[0].ConvertToList<Entity.EmailScheduleData>();

                    //get list of emailsenders
                    if (list != null && list.Count > 0 && ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                    {
                        var esList = ds.Tables[1].ConvertToList<Entity.EmailSender>();
                        foreach (var esdRow in list)
                        {
                            //assign emailsender to email data row
                            esdRow.emailSender = esList.Find(p => p.SenderEmail == esdRow.SenderEmail);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex); throw;
            }

            return list;
        }
        /// <summary>
        /// Returns the panelist table for one sample straight from SqlHelper, with no row check. A
        /// null result is returned as null, and exceptions propagate.
        /// </summary>
        public DataTable PanelistForScheduleGet(int SampleID)
        {
            PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
            DataTable dt = null;

            SqlCommand cmd = new SqlCommand("dbo.PanelistForScheduleGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@SampleID", SampleID));

            dt = sh.GetDataTable(cmd);

            return dt;
        }

        /// <summary>
        /// Returns the placeholder table for an ID and sender type. For SenderType None it returns
        /// null without calling the database, so callers must handle a null table.
        /// </summary>
        public DataTable PlaceHolderDataGet(int ID, PMSLIB.Enumerations.EmailType SenderType)
        {
            DataTable dt = null;

            // The None check comes before any SqlHelper or command is created, so no database call
            // happens for None.
            if (SenderType != PMSLIB.Enumerations.EmailType.None)
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.PlaceHolderDataGet");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@ID", ID));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                dt = sh.GetDataTable(cmd);
            }

            return dt;
        }

        /// <summary>
        /// Same as PlaceHolderDataGet but against the _SYMELOR procedure, including the null result
        /// for SenderType None.
        /// </summary>
        public DataTable PlaceHolderDataGet_SYMELOR(int ID, PMSLIB.Enumerations.EmailType SenderType)
        {
            DataTable dt = null;

            if (SenderType != PMSLIB.Enumerations.EmailType.None)
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.PlaceHolderDataGet_SYMELOR");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@ID", ID));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                dt = sh.GetDataTable(cmd);
            }

            return dt;
        }

        /// <summary>
        /// Returns dbo.PointsExpiry_split's table for one market, passed straight through with no
        /// checks. Exceptions propagate.
        /// </summary>
        public DataTable PointExpiryDataGet(int MarketId)
        {
            DataTable dt = null;
            PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
            SqlCommand cmd = new SqlCommand("dbo.PointsExpiry_split");
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@MarketID", MarketId));

            dt = sh.GetDataTable(cmd);

            return dt;
        }
        /// <summary>
        /// Returns dbo.PointsExpirypanelist's table for one market. The dt assignment from
        /// SqlHelper is the only result, so a null from SqlHelper reaches the caller.
        /// </summary>
        public DataTable PointExpiryPanelistGet(int MarketId)
        {
            DataTable dt = null;
            PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
            SqlCommand cmd = new SqlCommand("dbo.PointsExpirypanelist");
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@MarketID", MarketId));

            dt = sh.GetDataTable(cmd);

            return dt;
        }

        public DataTable PlaceHolderDataGetOBRELIN(int ID, PMSLIB.Enumerations.EmailType SenderType, int client = 0)
        {
            DataTable dt = null;

            if (SenderType != PMSLIB.Enumerations.EmailType.None)
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.PlaceHolderDataGetOBRELIN");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@ID", ID));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

                // With the default of 0, or any negative value, @Client is left out entirely, so
                // the procedure receives no @Client parameter rather than a zero. For example,
                // client 7 sends @Client = 7, while client 0 sends only @ID and @SenderType.
                if (client > 0)
                {
                    cmd.Parameters.AddWithValue("@Client", client);
                }

                dt = sh.GetDataTable(cmd);
            }

            return dt;
        }

        /// <summary>
        /// Sends a placeholder table back to an update procedure along with the sender type and
        /// schedule ID. A null or empty table, or SenderType None, skips the database and returns
        /// true.
        /// </summary>
        public bool PlaceHolderDataStatusUpdate(DataTable dtPlaceHolder, PMSLIB.Enumerations.EmailType SenderType, int EmailScheduleID, string sp = null)
        {
            // Starting at true means a skipped update reports success. Only the branch that
            // actually calls the database replaces this value with ExecuteQuery's result.
            bool response = true;
            if (dtPlaceHolder != null && dtPlaceHolder.Rows.Count > 0 && SenderType != PMSLIB.Enumerations.EmailType.None)
            {
                response = false;
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                // Passing a procedure name runs that procedure with the same three parameters;
                // null selects dbo.PlaceHolderDataStatusUpdate. An empty string is not null and is
                // used as given.
                if (sp == null)
                {
                    sp = "dbo.PlaceHolderDataStatusUpdate";
                }
                SqlCommand cmd = new SqlCommand(sp);
                cmd.CommandType = CommandType.StoredProcedure;

                // Given a DataTable value, SqlClient infers the parameter as a table-valued
                // (Structured) parameter, so the table's columns must match the table type the
                // procedure declares for @IDTable.
                cmd.Parameters.Add(new SqlParameter("@IDTable", dtPlaceHolder));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));


                cmd.Parameters.Add(new SqlParameter("@EmailScheduleID", EmailScheduleID));

                response = sh.ExecuteQuery(cmd);
            }

            return response;
        }

        /// <summary>
        /// Fixed-procedure form of PlaceHolderDataStatusUpdate for the _SYMELOR procedure. It has
        /// the same skip rule, returning true when there is nothing to update or the sender type is
        /// None.
        /// </summary>
        public bool PlaceHolderDataStatusUpdate_SYMELOR(DataTable dtPlaceHolder, PMSLIB.Enumerations.EmailType SenderType, int EmailScheduleID)
        {
            bool response = true;
            if (dtPlaceHolder != null && dtPlaceHolder.Rows.Count > 0 && SenderType != PMSLIB.Enumerations.EmailType.None)
            {
                response = false;
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                
                SqlCommand cmd = new SqlCommand("dbo.PlaceHolderDataStatusUpdate_SYMELOR");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@IDTable", dtPlaceHolder));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));


                cmd.Parameters.Add(new SqlParameter("@EmailScheduleID", EmailScheduleID));

                response = sh.ExecuteQuery(cmd);
            }

            return response;
        }

        /// <summary>
        /// Runs a sample status update for a sender type and email row ID through
        /// dbo.SampleStatusUpdate, or through the procedure the caller names. There is no guard, so
        /// it always calls the database, and exceptions propagate.
        /// </summary>
        public bool SampleStatusUpdate(PMSLIB.Enumerations.EmailType SenderType, int EmailRowId, string spname = null)
        {
            bool response = false;

            PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
            if (spname == null)
            {
                spname = "dbo.SampleStatusUpdate";
            }

            SqlCommand cmd = new SqlCommand(spname);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));

            cmd.Parameters.Add(new SqlParameter("@EmailRowId", EmailRowId));

            response = sh.ExecuteQuery(cmd);

            return response;
        }

        public bool PlaceHolderDataStatusUpdate(DataTable dtPlaceHolder, PMSLIB.Enumerations.EmailType SenderType, int EmailScheduleID, int EmailRowId, string sp = null)
        {
            // As in the three-argument overload, a skipped update returns true.
            bool response = true;
            if (dtPlaceHolder != null && dtPlaceHolder.Rows.Count > 0 && SenderType != PMSLIB.Enumerations.EmailType.None)
            {
                response = false;
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                if (sp == null)
                {
                    sp = "dbo.PlaceHolderDataStatusUpdate";
                }
                SqlCommand cmd = new SqlCommand(sp);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@IDTable", dtPlaceHolder));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));


                cmd.Parameters.Add(new SqlParameter("@EmailScheduleID", EmailScheduleID));


                // The parameter name is @EmailRowID, while SampleStatusUpdate sends @EmailRowId.
                // SQL Server parameter names are not case-sensitive, so both bind to a parameter
                // of that name.
                cmd.Parameters.Add(new SqlParameter("@EmailRowID", EmailRowId));

                response = sh.ExecuteQuery(cmd);
            }

            return response;
        }

        public bool PlaceHolderDataStatusUpdate_SYMELOR(DataTable dtPlaceHolder, PMSLIB.Enumerations.EmailType SenderType, int EmailScheduleID, int EmailRowId)
        {
            bool response = true;
            if (dtPlaceHolder != null && dtPlaceHolder.Rows.Count > 0 && SenderType != PMSLIB.Enumerations.EmailType.None)
            {
                response = false;
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                
                SqlCommand cmd = new SqlCommand("dbo.PlaceHolderDataStatusUpdate_SYMELOR");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@IDTable", dtPlaceHolder));
                cmd.Parameters.Add(new SqlParameter("@SenderType", (int)SenderType));


                cmd.Parameters.Add(new SqlParameter("@EmailScheduleID", EmailScheduleID));


                cmd.Parameters.Add(new SqlParameter("@EmailRowID", EmailRowId));

                response = sh.ExecuteQuery(cmd);
            }

            return response;
        }

        /// <summary>
        /// Marks a schedule through dbo.EmailSchedulerStatusUpdate, or a named procedure, only when
        /// IsBatchSent is true. Unlike PlaceHolderDataStatusUpdate, a skipped call returns false,
        /// so false can mean either that nothing was sent or that ExecuteQuery reported false.
        /// </summary>
        public bool EmailSchedulerStatusUpdate(bool IsBatchSent, int EmailScheduleID, string sp = null)
        {
            bool response = false;
            // With IsBatchSent false, no SqlHelper or command is created at all.
            if (IsBatchSent)
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                if (sp == null)
                {
                    sp = "dbo.EmailSchedulerStatusUpdate";
                }

                SqlCommand cmd = new SqlCommand(sp);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@EmailScheduleID", EmailScheduleID));

                response = sh.ExecuteQuery(cmd);
            }

            return response;
        }

        /// <summary>
        /// Fixed-procedure _SYMELOR form of EmailSchedulerStatusUpdate, returning false when
        /// IsBatchSent is false.
        /// </summary>
        public bool EmailSchedulerStatusUpdate_SYMELOR(bool IsBatchSent, int EmailScheduleID)
        {
            bool response = false;
            if (IsBatchSent)
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                
                SqlCommand cmd = new SqlCommand("dbo.EmailSchedulerStatusUpdate_SYMELOR");
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@EmailScheduleID", EmailScheduleID));

                response = sh.ExecuteQuery(cmd);
            }

            return response;
        }

        /// <summary>
        /// Runs dbo.PBResponseRateAlert with no parameters and returns every result set it produces
        /// as a DataSet.
        /// </summary>
        public DataSet PBResponseRateAlert()
        {
            DataSet ds = null;
            
            try
            {
                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();

                SqlCommand cmd = new SqlCommand("dbo.PBResponseRateAlert");
                cmd.CommandType = CommandType.StoredProcedure;
                // 20000 seconds is about five hours and thirty-three minutes, the longest timeout
                // in this class.
                cmd.CommandTimeout = 20000;
                ds = sh.GetDataSet(cmd);
            }
            catch (Exception)
            {
                // Rethrows without logging, so unlike the EmailScheduleData fetches, no log entry
                // is written here.
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Writes a full schedule record to dbo.EmailSchedulelogSave, sending every field
        /// explicitly instead of using the base Save and its exclusion lists. It returns true only
        /// when the procedure returns a row that converts to an entity.
        /// </summary>
        public bool EmailScheduleLogSave(Entity.EmailSchedule Object)
        {
            Entity.EmailSchedule obj = null;
            try
            {
                // Twenty-five parameters are sent, including IsEmailScheduled, which the
                // constructor's lists exclude from base saves. A null Object throws here, inside
                // the try, and ends as a logged false. A property holding a C# null gives a
                // parameter that SqlClient does not send as SQL NULL.
                SqlParameter[] param ={
                                new SqlParameter{ ParameterName="@ID",
                                                    Value=Object.ID
                                                },
                                new SqlParameter{ ParameterName="@EmailRowId",
                                                    Value=Object.EmailRowId
                                                },
                                new SqlParameter{ ParameterName="@EmailPerBatch",
                                                    Value=Object.EmailPerBatch
                                                },
                                new SqlParameter{ ParameterName="@FrequencyInMinutes",
                                                    Value=Object.FrequencyInMinutes
                                                },
                                new SqlParameter{ ParameterName="@SendOnMonday",
                                                    Value=Object.SendOnMonday
                                                },
                               new SqlParameter{ ParameterName="@SendOnTuesday",
                                                    Value=Object.SendOnTuesday
                                                },
                               new SqlParameter{ ParameterName="@SendOnWednesday",
                                                    Value=Object.SendOnWednesday
                                                },
                               new SqlParameter{ ParameterName="@SendOnThursday",
                                                    Value=Object.SendOnThursday
                                                },
                               new SqlParameter{ ParameterName="@SendOnFriday",
                                                    Value=Object.SendOnFriday
                                                },
                               new SqlParameter{ ParameterName="@SendOnSaturday",
                                                    Value=Object.SendOnSaturday
                                                },
                               new SqlParameter{ ParameterName="@SendOnSunday",
                                                    Value=Object.SendOnSunday
                                                },
                               new SqlParameter{ ParameterName="@TimeFrame",
                                                    Value=Object.TimeFrame
                                                },
                               new SqlParameter{ ParameterName="@FromTime",
                                                    Value=Object.FromTime
                                                },
                               new SqlParameter{ ParameterName="@ToTime",
                                                    Value=Object.ToTime
                                                },
                                new SqlParameter{ ParameterName="@BatchStartTime",
                                                    Value=Object.BatchStartTime
                                                },
                               new SqlParameter{ ParameterName="@CreatedBy",
                                                    Value=Object.CreatedBy
                                                },
                               new SqlParameter{ ParameterName="@CreatedDate",
                                                    Value=Object.CreatedDate
                                                },
                               new SqlParameter{ ParameterName="@ModifiedBy",
                                                    Value=Object.ModifiedBy
                                                },
                               new SqlParameter{ ParameterName="@ModifiedDate",
                                                    Value=Object.ModifiedDate
                                                },
                               new SqlParameter{ ParameterName="@IsEmailScheduled",
                                                    Value=Object.IsEmailScheduled
                                                },
                               new SqlParameter{ ParameterName="@ReminderDate",
                                                    Value=Object.ReminderDate
                                                },
                               new SqlParameter{ ParameterName="@ReminderCount",
                                                    Value=Object.ReminderCount
                                                },
                               new SqlParameter{ ParameterName="@SamplePageType",
                                                    Value=Object.SamplePageType
                                                },
                               new SqlParameter{ ParameterName="@CombinedFinalExpression",
                                                    Value=Object.CombinedFinalExpression
                                                },
                               new SqlParameter{ ParameterName="@ProjectID",
                                                    Value=Object.ProjectID
                                                },
                            };

                PMSDAL.SqlHelper sh = new PMSDAL.SqlHelper();
                SqlCommand cmd = new SqlCommand("dbo.EmailSchedulelogSave");
                // Parameters and command type can be set in either order; both are only read when
                // SqlHelper runs the command.
                cmd.Parameters.AddRange(param);
                cmd.CommandType = CommandType.StoredProcedure;
                DataTable dt = sh.GetDataTable(cmd);
                // As in EmailScheduleForIntegrationSave, Rows[0] is read with no count check. A
                // procedure that returns no rows causes an IndexOutOfRangeException that is caught
                // below, leaving obj null.
                obj = dt.Rows[0].ConvertToEntity<Entity.EmailSchedule>();
                
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, leaving obj null so that the method
                // reports false.
                PMSLIB.ExceptionLogger.Log(ex);
            }
            // Success is decided only by whether a converted entity exists; the entity itself is
            // not returned or checked further.
            if (obj != null)
                return true;
            else
                return false;
            
        }
    }
}
