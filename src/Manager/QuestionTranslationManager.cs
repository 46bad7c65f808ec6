/*
 * Reads and saves question translations and their answer-choice translations through stored
 * procedures and the inherited parent-child entity base. The constructor registers the
 * answer-choice table as the single child, linked by its QuestionTranslationId column. The generic
 * Get calls read the excluded-field settings that each method assigns on the instance beforehand.
 * Saving packs the answer choices into a table-valued parameter, so one procedure call carries the
 * translation and all its choices. The group lookup reads two result sets and attaches each answer
 * choice to the question whose ID matches its QtId.
 */
using PMSDAL;
using PMSLIB;
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.MyExtensionMethods;
using PMSBL.Entity;
using System.Dynamic;
namespace PMSBL.Manager
{
    public class QuestionTranslationManager : BaseParentChildEntity<QuestionTranslation>
    {
        /// <summary>
        /// Excludes QtId from generic reads by default and describes the child relation:
        /// AnswerChoiceTranslation rows whose QuestionTranslationId column points at the parent ID,
        /// with smart DB calling enabled for saves.
        /// </summary>
        public QuestionTranslationManager()
        {
            base.ExcludedFieldsForGet = new string[] { "QtId" };
            var lstChildEntityInfo = new List<ChildEntityInfo>();
            lstChildEntityInfo.Add(new ChildEntityInfo() {
                EnableSmartDBCallingForSave = true,
                ParentProperty = new FieldMapping() { EntityFieldName = "AnswerChoiceTranslation", DatabaseFieldName = "ID" },
                ChildProperty = new FieldMapping() { EntityFieldName = null, DatabaseFieldName = "QuestionTranslationId" },
                TableName = "AnswerChoiceTranslation"
            });

            ChildEntityInfoList = lstChildEntityInfo;
        }

        public List<QuestionTranslation> QuestionTranslationByQuestionIDGet(int questionID)
        {
            // These settings are assigned on the instance rather than passed to Get, so Get reads
            // them from shared state; the QuestionTranslation collection is skipped along with
            // QtId.
            ExcludedAllOneToManyFieldsForGet = true;
            List<QuestionTranslation> list = new List<QuestionTranslation>();
            KeyValuePair<string, object> questionIdParam = new KeyValuePair<string, object>("@QuestionID", questionID);

            ExcludedFieldsForGet = new string[] { "QtId", "QuestionTranslation" };
            // Filters by @QuestionID against the base TableName.
            list = Get(questionIdParam, TableName);
            return list;

        }
        public List<AnswerChoiceTranslation> QuestionTranslationAnswerChoiceGet( int questionID,int questionTranslationID)
        {
            // Runs dbo.AnswerChoiceTranslationGet with both IDs and maps each returned row to an
            // AnswerChoiceTranslation through ConvertToList, replacing the empty list created
            // here.
            List<AnswerChoiceTranslation> list = new List<AnswerChoiceTranslation>();
            SqlParameter[] parameters = new SqlParameter[]
            {
                  new SqlParameter("@QuestionId", questionID),
                  new SqlParameter("@QuestionTranslationId",questionTranslationID)
            };

            SqlCommand cmd = new SqlCommand("dbo.AnswerChoiceTranslationGet");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(parameters);
            var sqlHelper = new SqlHelper();
            var dt = sqlHelper.GetDataTable(cmd);

            list = dt.ConvertToList<AnswerChoiceTranslation>();
            return list;
        }

        public bool QuestionTranslationSave(QuestionTranslation questionTranslation)
        {
            bool isuccess = false;

            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();



            // Rows are added positionally below, so the column order and types here must match the
            // table type the procedure expects for @AnswerChoiceTranslation.
            DataTable dtAnswer = new DataTable();
            dtAnswer.Columns.Add("ID", typeof(int));
            dtAnswer.Columns.Add("AnswerChoiceId", typeof(int));
            dtAnswer.Columns.Add("AnswerChoiceText", typeof(string));
            dtAnswer.Columns.Add("LanguageId", typeof(byte));
            dtAnswer.Columns.Add("CreatedBy", typeof(short));
            dtAnswer.Columns.Add("CreatedDate", typeof(DateTime));
            dtAnswer.Columns.Add("ModifiedBy", typeof(short));
            dtAnswer.Columns.Add("ModifiedDate", typeof(DateTime));
            dtAnswer.Columns.Add("IsActive", typeof(bool));
            dtAnswer.Columns.Add("BeforeAnswerText", typeof(string));

            try
            {
                if (questionTranslation != null)
                {

                   
                    // With no answer choices the table stays empty but is still sent, so the
                    // procedure receives an empty set of rows.
                    if (questionTranslation.AnswerChoiceTranslation != null && questionTranslation.AnswerChoiceTranslation.Count > 0)
                    {
                        foreach (var i in questionTranslation.AnswerChoiceTranslation)
                        {
                            // Values follow the column order declared above; for example
                            // LanguageId lands in the byte column and BeforeAnswerText in the last
                            // one.
                            dtAnswer.Rows.Add(i.ID, i.AnswerChoiceId, i.AnswerChoiceText, i.LanguageId, i.CreatedBy, i.CreatedDate, i.ModifiedBy, i.ModifiedDate, i.IsActive, i.BeforeAnswerText);
                        }
                    }

                    SqlParameter[] parameters = new SqlParameter[]
                {
                  new SqlParameter("@ID", questionTranslation.ID), new SqlParameter("@QuestionId",questionTranslation.QuestionId),
                              new SqlParameter("@QuestionText", questionTranslation.QuestionText),
                              new SqlParameter("@Instructions",questionTranslation.Instructions), new SqlParameter("@CreatedDate",questionTranslation.CreatedDate), new SqlParameter("@CreatedBy", questionTranslation.CreatedBy),
                              new SqlParameter("@ModifiedDate", questionTranslation.ModifiedDate), new SqlParameter("@ModifiedBy",questionTranslation.ModifiedBy), new SqlParameter("@IsActive",questionTranslation.IsActive ), new SqlParameter("@LanguageId",questionTranslation.LanguageId),

                             new SqlParameter("@AnswerChoiceTranslation", dtAnswer),
                               new SqlParameter("@TextBeforeAnswer",questionTranslation.TextBeforeAnswer),
                                new SqlParameter("@TextAfterAnswer",questionTranslation.TextAfterAnswer)
                };
                    // Index 10 is the eleventh entry, @AnswerChoiceTranslation; marking it
                    // Structured sends the DataTable as a table-valued parameter, so adding or
                    // reordering parameters before it means updating this index.
                    parameters[10].SqlDbType = SqlDbType.Structured;

                    SqlCommand cmd = new SqlCommand("dbo.QuestionTranslationSave");
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(parameters);
                    var sqlHelper = new SqlHelper();
                   // The result of ExecuteQuery becomes the return value; a null translation skips
                   // the call and leaves it false.
                   isuccess= sqlHelper.ExecuteQuery(cmd);


                }
            }
            catch (Exception ex)
            { ExceptionLogger.Log(ex);}

            // Exceptions are logged and swallowed, so false covers both an unsuccessful save and a
            // thrown error.
            return isuccess;
        }
        /// <summary>
        /// Get All Questions For sub Question
        /// </summary>
        /// <returns></returns>
        public List<QuestionTranslation> QuestionTranslationSubQuestionGet(int GroupId, int languageId)
        {
            DataSet ds = new DataSet();
            var questionList = new List<QuestionTranslation>();
            var answerChoice = new List<AnswerChoiceTranslation>();
            var criteria = string.Empty;
            try
            {

                SqlParameter[] parameters = new SqlParameter[]
                {
                  new SqlParameter("@GroupId",GroupId), new SqlParameter("@LanguageID",languageId)
                };

                SqlCommand cmd = new SqlCommand("dbo.QuestionTranslationGet ");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddRange(parameters);
                var sqlHelper = new SqlHelper();
                // Questions are read from the first table of the data set and their answer choices
                // from the second.
                ds = sqlHelper.GetDataSet(cmd);
                if (ds != null && ds.Tables.Count > 0)
                {
                    if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                    {
                        questionList = ds.Tables[0].ConvertToList<QuestionTranslation>();
                    }
                    if (ds.Tables[1] != null && ds.Tables[1].Rows.Count > 0)
                    {
                        answerChoice = ds.Tables[1].ConvertToList<AnswerChoiceTranslation>();
                    }

                }

                // Each question gets the answer choices whose QtId equals its ID; for example a
                // question with ID 7 receives every choice row with QtId 7, and a question with no
                // matches gets an empty list.
                if (questionList != null && questionList.Count > 0)
                {
                    List<AnswerChoiceTranslation> answer = null;
                    for (int i = 0; i < questionList.Count; i++)
                    {
                        answer = new List<AnswerChoiceTranslation>();
                        answer = answerChoice.Where(q => q.QtId == questionList[i].ID).ToList();

                        questionList[i].AnswerChoiceTranslation = answer;
                    }


                }
            }
            catch (Exception ex)
            {
                // Unlike the save path, errors here are logged and then rethrown to the caller.
                ExceptionLogger.Log(ex);
                throw;
            }

            return questionList;
        }

   }
}
