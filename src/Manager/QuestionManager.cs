/*
 * Reads, saves, deletes and checks Question records and their answer choices, on top of the base
 * parent-child entity class. Some methods pass key/value parameter lists to the base Get, using
 * the AppendGetSetAfterProcName and field-exclusion settings held on the instance. The others
 * build a SqlCommand for a named stored procedure and run it through a new SqlHelper. Methods that
 * map rows by hand log and rethrow errors, while save, delete and association checks log them and
 * return 0, false or null. The association checks return true when the procedure reports a count
 * of zero.
 */
namespace PMSBL.Manager
{
    #region NameSpace

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using PMSBL.Entity;
    using PMSDAL;
    using System.Linq;
    using PMSLIB;

    #endregion NameSpace

    public class QuestionManager : BaseParentChildEntity<Question>
    {
        #region Constructor
        /// <summary>
        /// Registers AnswerChoice as the single child entity of Question, pairing the parent's ID
        /// database field with the child's QuestionId column. It also lists QId in
        /// ExcludedFieldsForGet.
        /// </summary>
        public QuestionManager()
        {
            this.ExcludedFieldsForGet = new string[] { "QId" };
            List<ChildEntityInfo> childEntityInfoList = new List<ChildEntityInfo>();

            ChildEntityInfo childEntityInfo = new ChildEntityInfo();

            childEntityInfo.EnableSmartDBCallingForSave = true;
            childEntityInfo.ParentProperty = new FieldMapping { EntityFieldName = "AnswerChoice", DatabaseFieldName = "ID" };
            childEntityInfo.ChildProperty = new FieldMapping { EntityFieldName = null, DatabaseFieldName = "QuestionId" };
            childEntityInfo.TableName = "AnswerChoice";
            childEntityInfoList.Add(childEntityInfo);

            this.ChildEntityInfoList = childEntityInfoList;
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Sends five named parameters to the base Get without setting AppendGetSetAfterProcName,
        /// so whatever value an earlier call on this instance left applies. Zero IDs and null
        /// strings are passed through unchanged, and how they filter is up to the query.
        /// </summary>
        public List<Question> QuestionSearch(int questionID, int questionCategoryID, int questionTypeID, string questionText, string questionName)
        {
            List<Question> list;
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@ID", questionID));
            parameters.Add(new KeyValuePair<string, object>("@QuestionCategoryId", questionCategoryID));
            parameters.Add(new KeyValuePair<string, object>("@QuestionTypeId", questionTypeID));
            parameters.Add(new KeyValuePair<string, object>("@QuestionName", questionName));
            parameters.Add(new KeyValuePair<string, object>("@QuestionText", questionText));
            list = this.Get(parameters);
            return list;
        }

        public List<Question> QuestionSearch(int questionID, int oldFeatureID, int questionCategoryID, int questionTypeID, string questionText, string questionName)
        {
            List<Question> list;
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            parameters.Add(new KeyValuePair<string, object>("@ID", questionID));
            parameters.Add(new KeyValuePair<string, object>("@OldFeatureID", oldFeatureID));
            parameters.Add(new KeyValuePair<string, object>("@QuestionCategoryId", questionCategoryID));
            parameters.Add(new KeyValuePair<string, object>("@QuestionTypeId", questionTypeID));
            parameters.Add(new KeyValuePair<string, object>("@QuestionName", questionName));
            parameters.Add(new KeyValuePair<string, object>("@QuestionText", questionText));
            list = this.Get(parameters);
            return list;
        }




        /// <summary>
        /// Runs dbo.QuestionSearchByIdandTextGet and maps only ID and QuestionName from the first
        /// result table, so every other Question property keeps its default. A null ID becomes 0
        /// and a null name becomes an empty string. A null DataSet or one with no tables gives an
        /// empty list, not null, and any exception is logged and rethrown.
        /// </summary>
        public List<Question> QuestionSearchByIdandTextGet(string searchtext, int CategoryId)
        {
            DataSet ds = new DataSet();
            List<Question> lstquestions = new List<Question>();
            string tableName = string.Empty;
            try
            {
                SqlParameter[] parms = new SqlParameter[2] {
					new SqlParameter("@SearchText", searchtext),
					new SqlParameter("@Category", CategoryId)
				};
                SqlCommand sqlComm = new SqlCommand("dbo.QuestionSearchByIdandTextGet");
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddRange(parms);
                SqlHelper objSqlHelper = new SqlHelper();
                ds = objSqlHelper.GetDataSet(sqlComm);
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            Question objQuestion = new Question();

                            if (!dr.IsNull("ID"))
                                objQuestion.ID = Convert.ToInt32(dr["ID"]);
                            else
                                objQuestion.ID = 0;

                            if (!dr.IsNull("QuestionName"))
                                objQuestion.QuestionName = Convert.ToString(dr["QuestionName"]);
                            else
                                objQuestion.QuestionName = "";

                            lstquestions.Add(objQuestion);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return lstquestions;
        }

        /// <summary>
        /// Unlike QuestionSearch, this always sets AppendGetSetAfterProcName before the base Get.
        /// </summary>
        public List<Question> QuestionGet(List<KeyValuePair<string, object>> list)
        {
            this.AppendGetSetAfterProcName = true;
            List<Question> questionList = this.Get(list);
            return questionList;
        }

        /// <summary>
        /// Get question for query builder
        /// </summary>
        public List<Question> QuestionQueryBuilderGet(List<KeyValuePair<string, object>> list)
        {
            this.AppendGetSetAfterProcName = true;
            // These exclusion settings stay on the instance after this call. A later base Get
            // through the same QuestionManager, such as QuestionGet, therefore runs with them
            // still in place unless something resets them.
            this.ExcludedAllOneToManyFieldsForGet = true;
            this.ExcludedFields = new string[] { "QuestionTypeId", "Instructions", "QuestionCategory", "QuestionType" };
            List<Question> questionList = this.Get(list);
            return questionList;
        }

        /// <summary>
        /// Calls the same dbo.QuestionQueryBuilderGet procedure as the parameterless overload, but
        /// with four filters. Rows are mapped as in QuestionSearchByIdandTextGet: ID and
        /// QuestionName only, with nulls turned into 0 and an empty string, and errors are logged
        /// and rethrown.
        /// </summary>
        public List<Question> QuestionQueryBuilderGet(int ID, string questionName, string questionText, int CategoryId)
        {
            DataSet ds = new DataSet();
            List<Question> question = new List<Question>();
            string tableName = string.Empty;
            try
            {
                SqlParameter[] parms = new SqlParameter[4] {
					new SqlParameter("@ID", ID),
					new SqlParameter("@QuestionName", questionName),
					new SqlParameter("@QuestionText", questionText),
					new SqlParameter("@QuestionCategoryId", CategoryId)
				};
                SqlCommand sqlComm = new SqlCommand("dbo.QuestionQueryBuilderGet");
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddRange(parms);
                SqlHelper objSqlHelper = new SqlHelper();
                ds = objSqlHelper.GetDataSet(sqlComm);
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            Question objQuestion = new Question();

                            if (!dr.IsNull("ID"))
                                objQuestion.ID = Convert.ToInt32(dr["ID"]);
                            else
                                objQuestion.ID = 0;

                            if (!dr.IsNull("QuestionName"))
                                objQuestion.QuestionName = Convert.ToString(dr["QuestionName"]);
                            else
                                objQuestion.QuestionName = "";

                            question.Add(objQuestion);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return question;
        }

        /// <summary>
        /// Sends no parameters, so the procedure runs with whatever parameter defaults it declares.
        /// Mapping and error handling match the four-filter overload.
        /// </summary>
        public List<Question> QuestionQueryBuilderGet()
        {
            DataSet ds = new DataSet();
            List<Question> questions = new List<Question>();
            string tableName = string.Empty;
            try
            {
                SqlCommand sqlComm = new SqlCommand("dbo.QuestionQueryBuilderGet");
                sqlComm.CommandType = CommandType.StoredProcedure;
                SqlHelper objSqlHelper = new SqlHelper();
                ds = objSqlHelper.GetDataSet(sqlComm);
                if (ds != null)
                {
                    if (ds.Tables.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            Question objQuestion = new Question();

                            if (!dr.IsNull("ID"))
                                objQuestion.ID = Convert.ToInt32(dr["ID"]);
                            else
                                objQuestion.ID = 0;

                            if (!dr.IsNull("QuestionName"))
                                objQuestion.QuestionName = Convert.ToString(dr["QuestionName"]);
                            else
                                objQuestion.QuestionName = "";

                            questions.Add(objQuestion);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return questions;
        }

        /// <summary>
        /// Returns the raw DataSet from GetAllQuestionsWithCategory without mapping it, so the
        /// caller must know the table layout. Errors are logged and rethrown.
        /// </summary>
        public DataSet GetAllQuestions()
        {
            DataSet ds = new DataSet();
            DataTable dtResult = new DataTable();
            List<Question> question = new List<Question>();
            string tableName = string.Empty;
            try
            {

                SqlCommand sqlComm = new SqlCommand("GetAllQuestionsWithCategory");
                sqlComm.CommandType = CommandType.StoredProcedure;
                SqlHelper objSqlHelper = new SqlHelper();
                ds = objSqlHelper.GetDataSet(sqlComm);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return ds;
        }

        /// <summary>
        /// Same as GetAllQuestions, but runs GetAllQuestionsForExternalSampleWithCategory.
        /// </summary>
        public DataSet GetAllQuestionsExternalSample()
        {
            DataSet ds = new DataSet();
            DataTable dtResult = new DataTable();
            List<Question> question = new List<Question>();
            string tableName = string.Empty;
            try
            {

                SqlCommand sqlComm = new SqlCommand("GetAllQuestionsForExternalSampleWithCategory");
                sqlComm.CommandType = CommandType.StoredProcedure;
                SqlHelper objSqlHelper = new SqlHelper();
                ds = objSqlHelper.GetDataSet(sqlComm);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return ds;
        }

        /// <summary>
        /// Saves a question and its answer choices in one procedure call, sending the choices as a
        /// table-valued parameter. It returns the procedure's scalar result converted with
        /// ToIntSafe. It returns 0 when question is null, since no call is made then, and 0 after
        /// logging when the call throws.
        /// </summary>
        public int QuestionSave(Question question)
        {
            int returnId = 0;
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            // Column order here must match the table type the procedure expects, because a
            // DataTable sent as a structured parameter is matched by column position. The values
            // given to Rows.Add below are also positional and must follow this same order.
            DataTable dtAnswerChoice = new DataTable();
            dtAnswerChoice.Columns.Add("ID", typeof(int));
            dtAnswerChoice.Columns.Add("AnswerChoiceSequence", typeof(short));
            dtAnswerChoice.Columns.Add("AnswerChoiceText", typeof(string));
            dtAnswerChoice.Columns.Add("IsThisDefaultAnswer", typeof(bool));
            dtAnswerChoice.Columns.Add("CreatedBy", typeof(short));
            dtAnswerChoice.Columns.Add("CreatedDate", typeof(DateTime));
            dtAnswerChoice.Columns.Add("ModifiedBy", typeof(short));
            dtAnswerChoice.Columns.Add("ModifiedDate", typeof(DateTime));
            dtAnswerChoice.Columns.Add("IsActive", typeof(bool));
            dtAnswerChoice.Columns.Add("IsNoneoftheAbove", typeof(bool));
            dtAnswerChoice.Columns.Add("ParentAnswerChoice", typeof(int));
            dtAnswerChoice.Columns.Add("KeepPosition", typeof(bool));
            dtAnswerChoice.Columns.Add("BeforeAnswerText", typeof(string));

            try
            {
                if (question != null)
                {
                    // A null or empty AnswerChoice list still sends the table, just with zero
                    // rows.
                    if (question.AnswerChoice != null && question.AnswerChoice.Count > 0)
                    {
                        foreach (AnswerChoice answerchoice in question.AnswerChoice)
                        {
                            dtAnswerChoice.Rows.Add(answerchoice.ID, answerchoice.AnswerChoiceSequence, answerchoice.AnswerChoiceText,
                                                   answerchoice.IsThisDefaultAnswer, answerchoice.CreatedBy, answerchoice.CreatedDate,
                                                   answerchoice.ModifiedBy, answerchoice.ModifiedDate, answerchoice.IsActive,
                                                   answerchoice.IsNoneoftheAbove, answerchoice.ParentAnswerChoice, answerchoice.KeepPosition,
                                                   answerchoice.BeforeAnswerText);
                        }
                    }

                    // @AnswerChoice sits at index 11, counting @ID as 0, and the Structured type
                    // set below relies on that index. Inserting a parameter before it would mark
                    // the wrong one.
                    SqlParameter[] parms = new SqlParameter[18] { 
					new SqlParameter("@ID", question.ID), 
					new SqlParameter("@QuestionCategoryId", question.QuestionCategoryId), 
					new SqlParameter("@QuestionTypeId", question.QuestionTypeId), 
					new SqlParameter("@QuestionName", question.QuestionName), 
					new SqlParameter("@QuestionText", question.QuestionText), 
					new SqlParameter("@Instructions", question.Instructions), 
					new SqlParameter("@CreatedDate", question.CreatedDate), 
					new SqlParameter("@CreatedBy", question.CreatedBy), 
					new SqlParameter("@ModifiedDate", question.ModifiedDate), 
					new SqlParameter("@ModifiedBy", question.ModifiedBy), 
					new SqlParameter("@IsActive", question.IsActive), 
					new SqlParameter("@AnswerChoice", dtAnswerChoice), 
					new SqlParameter("@IsRandom", question.IsRandom), 
					new SqlParameter("@IsGridType ", question.IsGridType), 
					new SqlParameter("@GroupId ", question.GroupId), 
					new SqlParameter("@IsHtmlType ", question.IsHtmlType), 
					new SqlParameter("@TextBeforeAnswer", question.TextBeforeAnswer), 
					new SqlParameter("@TextAfterAnswer", question.TextAfterAnswer)
				};
                // Marks the DataTable parameter as table-valued so its rows are sent as a set.
                parms[11].SqlDbType = SqlDbType.Structured;

                SqlCommand sqlComm = new SqlCommand("dbo.QuestionSave");
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddRange(parms);
                SqlHelper objSqlHelper = new SqlHelper();
                returnId = objSqlHelper.ExecuteScalar(sqlComm).ToIntSafe();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return returnId;
        }

        /// <summary>
        /// Returns true when no panel member has used the choice, meaning it may be deleted. When
        /// the query fails, this returns false.
        /// </summary>
        public bool IsAnswerChoicePanelistAssociated(int questionID, int answerChoiceID)
        {
            // The count comes from the first cell of the first row, and with no rows it stays 0.
            // For example, a count of 2 returns false, while 0 or an empty result returns true.
            int count = 0;
            DataTable dtResult = new DataTable();
            // SqlParameters bind by name, so their array order does not have to follow the
            // method's argument order.
            SqlParameter[] parms = new SqlParameter[2] { new SqlParameter("@AnswerChoiceID", answerChoiceID), new SqlParameter("@QuestionID", questionID) };

            SqlCommand sqlComm = new SqlCommand("dbo.IsAnswerChoicePanelistAssociated");
            sqlComm.CommandType = CommandType.StoredProcedure;
            sqlComm.Parameters.AddRange(parms);

            try
            {
                SqlHelper objSqlHelper = new SqlHelper();
                dtResult = objSqlHelper.GetDataTable(sqlComm);
                if (dtResult != null && dtResult.Rows.Count > 0)
                    count = dtResult.Rows[0][0].ToIntSafe();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                return false;
            }
            return count <= 0;
        }

        /// <summary>
        /// Returns whatever SqlHelper.ExecuteQuery reports. If the call throws, the error is logged
        /// and false is returned, so false covers both outcomes.
        /// </summary>
        public bool DeleteAnswerChoice(int questionID, int answerChoiceID, int modifiedByID)
        {
            bool isDeleted = false;
            SqlParameter[] parms = new SqlParameter[3] { new SqlParameter("@AnswerChoiceID", answerChoiceID), new SqlParameter("@QuestionID", questionID), new SqlParameter("@ModifiedBy", modifiedByID) };

            SqlCommand sqlComm = new SqlCommand("dbo.AnswerChoiceDelete");
            sqlComm.CommandType = CommandType.StoredProcedure;
            sqlComm.Parameters.AddRange(parms);

            try
            {
                SqlHelper objSqlHelper = new SqlHelper();
                isDeleted = objSqlHelper.ExecuteQuery(sqlComm);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return isDeleted;
        }


        /// <summary>
        /// True means the question has no panel member answers. A failed query gives false.
        /// </summary>
        public bool IsQuestionPanelistAssociated(int questionID)
        {
            // As in IsAnswerChoicePanelistAssociated, an empty result leaves the count at 0 and
            // gives true.
            int count = 0;
            DataTable dtResult = new DataTable();
            SqlParameter[] parms = new SqlParameter[1] { new SqlParameter("@QuestionID", questionID) };

            SqlCommand sqlComm = new SqlCommand("dbo.IsQuestionPanelistAssociated");
            sqlComm.CommandType = CommandType.StoredProcedure;
            sqlComm.Parameters.AddRange(parms);

            try
            {
                SqlHelper objSqlHelper = new SqlHelper();
                dtResult = objSqlHelper.GetDataTable(sqlComm);
                if (dtResult != null && dtResult.Rows.Count > 0)
                    count = dtResult.Rows[0][0].ToIntSafe();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                return false;
            }
            return count <= 0;
        }

        /// <summary>
        /// Takes ModifiedBy, ModifiedDate and IsActive from the passed question rather than setting
        /// them here. The parameters are built before the try, so a null question throws to the
        /// caller instead of returning false. A failing procedure call is logged and returns false.
        /// </summary>
        public bool QuestionDelete(Question question)
        {
            bool isDeleted = false;
            SqlParameter[] parms = new SqlParameter[4] { new SqlParameter("@QuestionID", question.ID), new SqlParameter("@ModifiedBy", question.ModifiedBy), new SqlParameter("@ModifiedDate", question.ModifiedDate), new SqlParameter("@IsActive", question.IsActive) };

            SqlCommand sqlComm = new SqlCommand("dbo.QuestionDelete");
            sqlComm.CommandType = CommandType.StoredProcedure;
            sqlComm.Parameters.AddRange(parms);

            try
            {
                SqlHelper objSqlHelper = new SqlHelper();
                isDeleted = objSqlHelper.ExecuteQuery(sqlComm);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return isDeleted;
        }


        /// <summary>
        /// Returns null without a query when QuestionId is 0 or negative, and also returns null
        /// when the base Get finds no rows or throws, logging the error. Otherwise it copies
        /// QuestionText from the first returned question only and takes QuestionId from the
        /// argument, not from the result.
        /// </summary>
        public MappedQuestion GetMappedQuestion(int QuestionId, int isMappedQuestion = 0)
        {
            MappedQuestion objMappedQuestion = null;

            try
            {
                if (QuestionId > 0)
                {
                    this.AppendGetSetAfterProcName = true;
                    List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
                    parameters.Add(new KeyValuePair<string, object>("@ID", QuestionId));
                    parameters.Add(new KeyValuePair<string, object>("@IsMappedQuestion", isMappedQuestion));
                    List<Question> questionList = this.Get(parameters);
                    if (questionList != null && questionList.Count > 0)
                    {
                        objMappedQuestion = new MappedQuestion()
                        {
                            QuestionId = QuestionId,
                            QuestionText = questionList[0].QuestionText
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }

            return objMappedQuestion;
        }
        
        /// <summary>
        /// Loads the questions of one grid group and attaches their answer choices. dbo.QuestionGet
        /// returns questions in the first table and choices in the second, and each choice goes to
        /// the question whose ID equals its QId. For example, choices with QId 10, 10 and 11 give
        /// question 10 two choices, and a question with no match gets an empty list. Errors are
        /// logged and rethrown.
        /// </summary>
        public List<Question> QuestionGridSubQuestionGet(int GroupId, int LanguageId = 6)
        {
            DataSet ds = new DataSet();
            List<Question> questionList = new List<Question>();
            List<AnswerChoice> answerChoiceList = new List<AnswerChoice>();
            string tableName = string.Empty;
            try
            {
                SqlParameter[] parms = new SqlParameter[2] { new SqlParameter("@GroupId", GroupId), new SqlParameter("@LanguageId", LanguageId) };
                SqlCommand sqlComm = new SqlCommand("dbo.QuestionGet");
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddRange(parms);
                SqlHelper objSqlHelper = new SqlHelper();
                ds = objSqlHelper.GetDataSet(sqlComm);
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                    {
                        questionList = ds.Tables[0].ConvertToList<Question>();
                    }
                    // Tables[1] is read whenever any table exists, so the procedure must return a
                    // second result set. With only one, the index throws, and the error is logged
                    // and rethrown.
                    if (ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                    {
                        answerChoiceList = ds.Tables[1].ConvertToList<AnswerChoice>();
                    }
                }
                if (questionList != null && questionList.Count > 0)
                {
                    List<AnswerChoice> tempanswerChoiceList = null;
                    for (int j = 0; j < questionList.Count; j++)
                    {
                        tempanswerChoiceList = new List<AnswerChoice>();
                        // Scans the whole choice list once per question, so the work grows with
                        // questions times choices.
                        tempanswerChoiceList = answerChoiceList.Where(q => q.QId == questionList[j].ID).ToList();
                        questionList[j].AnswerChoice = tempanswerChoiceList;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return questionList;
        }


        /// <summary>
        /// Sends GridTypeSchema unchanged for the group. Returns ExecuteQuery's result, or false
        /// after logging an exception.
        /// </summary>
        public bool QuestionGridTypeSchemaSave(int GroupId, string GridTypeSchema)
        {
            bool isSaved = false;
            try
            {
                SqlParameter[] parms = new SqlParameter[2] { new SqlParameter("@GroupId", GroupId), new SqlParameter("@GridTypeSchema", GridTypeSchema) };
                SqlCommand sqlComm = new SqlCommand("dbo.QuestionGridTypeSchemaSave");
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddRange(parms);

                SqlHelper objSqlHelper = new SqlHelper();
                isSaved = objSqlHelper.ExecuteQuery(sqlComm);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return isSaved;
        }

        /// <summary>
        /// Identifies choices by parent choice ID, the value QuestionSave sends in the
        /// ParentAnswerChoice column, rather than by question. A thrown error is logged and gives
        /// false.
        /// </summary>
        public bool DeleteAnswerChoiceGridType(int parentanswerChoiceID, int modifiedByID)
        {
            bool isDeleted = false;
            SqlParameter[] parms = new SqlParameter[2] { new SqlParameter("@ParentAnswerChoiceID", parentanswerChoiceID), new SqlParameter("@ModifiedBy", modifiedByID) };

            SqlCommand sqlComm = new SqlCommand("dbo.AnswerChoiceGridTypeDelete");
            sqlComm.CommandType = CommandType.StoredProcedure;
            sqlComm.Parameters.AddRange(parms);

            try
            {
                SqlHelper objSqlHelper = new SqlHelper();
                isDeleted = objSqlHelper.ExecuteQuery(sqlComm);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return isDeleted;
        }

        /// <summary>
        /// True means no panel member answers for that parent choice within the group; a failed
        /// query gives false.
        /// </summary>
        public bool IsAnswerChoicePanelistAssociatedForGridType(int groupquestionID, int parentanswerChoiceID)
        {
            // No rows leaves the count at 0 and returns true, while a positive count or a failed
            // call returns false.
            int count = 0;
            DataTable dtResult = new DataTable();
            SqlParameter[] parms = new SqlParameter[2] { new SqlParameter("@ParentAnswerChoiceID", parentanswerChoiceID), new SqlParameter("@GroupQuestionID", groupquestionID) };

            SqlCommand sqlComm = new SqlCommand("dbo.IsAnswerChoicePanelistAssociatedForGridType");
            sqlComm.CommandType = CommandType.StoredProcedure;
            sqlComm.Parameters.AddRange(parms);

            try
            {
                SqlHelper objSqlHelper = new SqlHelper();
                dtResult = objSqlHelper.GetDataTable(sqlComm);
                if (dtResult != null && dtResult.Rows.Count > 0)
                    count = dtResult.Rows[0][0].ToIntSafe();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                return false;
            }
            return count <= 0;
        }

        /// <summary>
        /// Follows the same rule as IsQuestionPanelistAssociated: it returns true for a count of 0
        /// or no rows, and false for a positive count or a failed call.
        /// </summary>
        public bool IsQuestionPanelistAssociatedGridType(int questionID)
        {
            int count = 0;
            DataTable dtResult = new DataTable();
            SqlParameter[] parms = new SqlParameter[1] { new SqlParameter("@QuestionID", questionID) };

            SqlCommand sqlComm = new SqlCommand("dbo.IsQuestionPanelistAssociatedGridType");
            sqlComm.CommandType = CommandType.StoredProcedure;
            sqlComm.Parameters.AddRange(parms);

            try
            {
                SqlHelper objSqlHelper = new SqlHelper();
                dtResult = objSqlHelper.GetDataTable(sqlComm);
                if (dtResult != null && dtResult.Rows.Count > 0)
                    count = dtResult.Rows[0][0].ToIntSafe();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                return false;
            }
            return count <= 0;
        }

        /// <summary>
        /// Runs dbo.QuestionGridTypeDelete for the question, recording modifiedBy. Returns
        /// ExecuteQuery's result, or false after a logged exception.
        /// </summary>
        public bool QuestionGridTypeDelete(int questionId, int modifiedBy)
        {
            bool isDeleted = false;
            SqlParameter[] parms = new SqlParameter[2] { new SqlParameter("@QuestionID", questionId), new SqlParameter("@ModifiedBy", modifiedBy) };

            SqlCommand sqlComm = new SqlCommand("dbo.QuestionGridTypeDelete");
            sqlComm.CommandType = CommandType.StoredProcedure;
            sqlComm.Parameters.AddRange(parms);

            try
            {
                SqlHelper objSqlHelper = new SqlHelper();
                isDeleted = objSqlHelper.ExecuteQuery(sqlComm);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
            return isDeleted;
        }
        #endregion Methods
    }
}
