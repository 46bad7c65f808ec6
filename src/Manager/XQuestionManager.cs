/*
 * Loads question entities with their answer choices from stored procedures and prepares them for
 * display. Callers can override per-question settings such as max length, validation, mandatory,
 * ranges and dates, and grid questions get sub-questions from QuestionManager plus an HTML table
 * from CreateGridTypeQuestionView. Some Get overloads go through the inherited base.Get and first
 * set instance state (ExcludedFieldsForGet, AppendGetSetAfterProcName, CustomProcedure,
 * UserDefinedSPParameter); that state stays on the instance for later calls. Other overloads and
 * the list loaders call procedures through SqlHelper and map the result tables themselves,
 * matching table 1 answer choices to table 0 questions by QId. Polling answers are read back as a
 * raw DataSet and written as a table-valued parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PMSBL.Entity;
using PMSBL.Common;
using PMSDAL;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;
using System.Web;
using PMSLIB;

namespace PMSBL.Manager
{
    /// <summary>
    /// Question manager built on the parent/child base entity, so a question is handled together
    /// with its AnswerChoice children.
    /// </summary>
    public class XQuestionManager : BaseParentChildEntity<PMSBL.Entity.XQuestion>
    {
        /// <summary>
        /// Registers the only child mapping the base class gets here: the parent's AnswerChoice
        /// property is tied to rows of table AnswerChoice whose QuestionId column holds the
        /// parent's ID column, with EnableSmartDBCallingForSave switched on for saves.
        /// </summary>
        public XQuestionManager()
        {
            ChildEntityInfoList = new List<ChildEntityInfo>()
            {
                new ChildEntityInfo() {EnableSmartDBCallingForSave = true,  ParentProperty = new FieldMapping() {EntityFieldName = "AnswerChoice", DatabaseFieldName = "ID"}, 
                ChildProperty = new FieldMapping() {DatabaseFieldName = "QuestionId"},TableName="AnswerChoice"}
            };
        }
        /// <summary>
        /// Loads one question through base.Get using the QuestionGetWithTranslationCheck procedure,
        /// then overlays caller values. MaxLength and Validation replace stored values only when
        /// non-null, so an empty string "" still overwrites. Mandatory and IsNonEditable always
        /// overwrite. Exceptions are logged and rethrown, and a missing question returns null.
        /// </summary>
        public PMSBL.Entity.XQuestion Get(string MaxLength, string Validation, bool Mandatory,int QuestionID,bool IsNonEditable)
        {
            PMSBL.Entity.XQuestion question = null;
            try
            {
                // These fields are left out of what base.Get reads, because they are per-use
                // settings that the caller supplies below, not stored question data.
                this.ExcludedFieldsForGet = new string[] { "MaxLength", "Validation", "MinRange", "MaxRange", "MinDt", "MaxDt", "Sequence", "Mandatory", "IsNonEditable" ,"Answer"};
                this.AppendGetSetAfterProcName = true;
                // CustomProcedure and AppendGetSetAfterProcName are instance state read by the
                // inherited Get, so they must be assigned before base.Get is called on this same
                // instance.
                this.CustomProcedure = "QuestionGetWithTranslationCheck";
                question = base.Get(QuestionID);
                if (question != null)
                {
                    // A null MaxLength keeps whatever base.Get produced. This overload does not
                    // treat whitespace as absent.
                    if (MaxLength != null)
                    {
                        question.MaxLength = MaxLength;

                    }
                    if (Validation != null)
                    {
                        question.Validation = Validation;

                    }
                    question.Mandatory = Mandatory;
                    question.IsNonEditable = IsNonEditable;
                }
            }
            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                throw;
            }
            return question;
        }

        public PMSBL.Entity.XQuestion Get(string MaxLength, string Validation,string MinChar, string MinRange, string MaxRange, DateTime? MinDt, DateTime? MaxDt,
        bool Mandatory, int QuestionID, bool IsNonEditable,int MarketId)
        {
            PMSBL.Entity.XQuestion question = null;
            try
            {
                this.ExcludedFieldsForGet = new string[] { "MaxLength", "Validation", "MinChar","MinRange", "MaxRange", "MinDt", "MaxDt", "Sequence", "Mandatory", "IsNonEditable","Answer" };
                this.AppendGetSetAfterProcName = true;
                this.CustomProcedure = "QuestionGetWithTranslationCheck";
                // @MarketId goes into UserDefinedSPParameter only for a nonzero MarketId. With 0
                // the field is not assigned, so it keeps any list set by an earlier call on this
                // instance.
                if (MarketId != 0)
                {
                    UserDefinedSPParameter = new List<KeyValuePair<string,string>>() { new KeyValuePair<string,string>("@MarketId", MarketId.ToStringSafe()) };
                }                
                question = base.Get(QuestionID);
                if (question != null)
                {
                    // IsNullOrWhiteSpace is used here, unlike the null check on Validation just
                    // below. So "  " for MaxLength is ignored, but "" for Validation still
                    // replaces the stored validation.
                    if (!string.IsNullOrWhiteSpace(MaxLength))
                    {
                        question.MaxLength = MaxLength;

                    }
                    if (Validation != null)
                    {
                        question.Validation = Validation;

                    }
                    question.Mandatory = Mandatory;
                    question.IsNonEditable = IsNonEditable;
                    if (!string.IsNullOrWhiteSpace(MinRange))
                    {
                        question.MinRange = MinRange;

                    }
                    if (!string.IsNullOrWhiteSpace(MaxRange))
                    {
                        question.MaxRange = MaxRange;

                    }
                    // DateTime.MinValue is treated like null, so an uninitialised DateTime from
                    // the caller does not replace the stored MinDt. Overload 337 checks only for
                    // null.
                    if (MinDt != null && MinDt != DateTime.MinValue)
                    {
                        question.MinDt = MinDt;

                    }
                    if (MaxDt != null && MaxDt != DateTime.MinValue)
                    {
                        question.MaxDt = MaxDt;
                    }

                    // The caller's MinChar value is stored in the MinLength property. Blank or
                    // whitespace values leave it unchanged.
                    if (!string.IsNullOrWhiteSpace(MinChar))
                    {
                        question.MinLength = MinChar;
                    }

                    // This overload looks only at IsGridType and does not require QuestionTypeId
                    // to be Grid, unlike the other grid checks in this class. Sub-questions are
                    // fetched with the fixed language argument 6, and the grid HTML is built from
                    // them plus the question's AnswerChoice.
                    if (question.IsGridType.ToBooleanSafe())
                    {
                        QuestionManager objQuestionManager = new QuestionManager();

                        question.SubQuestions = objQuestionManager.QuestionGridSubQuestionGet(question.ID, 6);
                        question.GridTypeQuestionView = CreateGridTypeQuestionView(question);
                    }
                }
                // The decoding sits in its own try block, so a failure is logged and swallowed and
                // the question is still returned. When base.Get returned null, the property access
                // here throws, this block catches it, and the method returns null.
                try
                {
                    // QuestionText and Instructions are stored HTML-encoded and are decoded here
                    // so callers get plain text. The other base.Get overloads in this class decode
                    // too, but the QuestionGetByLanguage overloads do not.
                    question.QuestionText = HttpUtility.HtmlDecode(question.QuestionText);
                    question.Instructions = HttpUtility.HtmlDecode(question.Instructions);
                }
                catch (Exception ex)
                {
                    PMSLIB.ExceptionLogger.Log(ex);
                }

            }

            catch (Exception)
            {
                // Outer failures are rethrown without logging, unlike overload 27.
                throw;
            }

            return question;
        }

        public PMSBL.Entity.XQuestion Get(string MaxLength, string Validation, bool Mandatory, int QuestionID, int CampaignId, bool IsNonEditable)
        {
            PMSBL.Entity.XQuestion question = null;
            try
            {
                // The exclusion list is shorter than in overload 60. Range and date fields are not
                // excluded here, so whatever base.Get maps for them is kept.
                this.ExcludedFieldsForGet = new string[] { "MaxLength", "Validation", "Sequence", "Mandatory", "IsNonEditable", "Answer" };
                this.AppendGetSetAfterProcName = true;
                this.CustomProcedure = "QuestionGetWithTranslationCheck";
                if (CampaignId != 0)
                {
                    UserDefinedSPParameter = new List<KeyValuePair<string, string>>() { new KeyValuePair<string, string>("@CampaignId", CampaignId.ToStringSafe()) };
                }
                question = base.Get(QuestionID);
                if (question != null)
                {
                    if (MaxLength != null)
                    {
                        question.MaxLength = MaxLength;

                    }
                    if (Validation != null)
                    {
                        question.Validation = Validation;

                    }
                    question.Mandatory = Mandatory;
                    question.IsNonEditable = IsNonEditable;


                    if (question.QuestionTypeId == (short)PMSLIB.Enumerations.QuestionType.Grid
                        && question.IsGridType.ToBooleanSafe())
                    {
                        QuestionManager objQuestionManager = new QuestionManager();

                        question.SubQuestions = objQuestionManager.QuestionGridSubQuestionGet(question.ID, 6);

                        question.GridTypeQuestionView = CreateGridTypeQuestionView(question);
                    }
                }
                // Decoding failures, including the null-question case, are logged and swallowed,
                // just as in overload 60.
                try
                {
                    question.QuestionText = HttpUtility.HtmlDecode(question.QuestionText);
                    question.Instructions = HttpUtility.HtmlDecode(question.Instructions);
                }
                catch (Exception ex)
                {
                    PMSLIB.ExceptionLogger.Log(ex);
                }
            }

            catch (Exception)
            {
                throw;
            }

            return question;
        }

        /// <summary>
        /// Builds an HTML table with one header cell per answer choice and one row per
        /// sub-question. Each row holds the sub-question text and an empty cell for each choice. It
        /// returns an empty string unless the question has at least one sub-question and at least
        /// one answer choice. Text is appended exactly as stored.
        /// </summary>
        public string CreateGridTypeQuestionView(PMSBL.Entity.XQuestion question)
        {
            StringBuilder dynamictablecolumns = new StringBuilder();
                if (question != null && question.SubQuestions != null && question.SubQuestions.Count > 0 && question.AnswerChoice != null && question.AnswerChoice.Count > 0)
                {
                    dynamictablecolumns.Append("<table width='100%' class='gridBorder'>");
                    // The first header cell is an empty 30%-wide column that sits above the
                    // sub-question text column.
                    dynamictablecolumns.Append("<tr class='gridtypequestionHeader'><td width='30%' ></td>");
                    foreach (PMSBL.Entity.AnswerChoice an in question.AnswerChoice)
                    {
                        dynamictablecolumns.Append("<td align='center'>" + an.AnswerChoiceText + "</td>");
                    }
                    dynamictablecolumns.Append("</tr>");
                    string striprowclass = string.Empty;
                    bool striprowoddeven = false;
                    // Row classes alternate starting with rgRow. For three sub-questions the rows
                    // get rgRow, rgAltRowb, rgRow, driven by the striprowoddeven flag toggled in
                    // each pass.
                    foreach (PMSBL.Entity.Question q in question.SubQuestions)
                    {
                        if (striprowoddeven == false)
                        {
                            striprowclass = "rgRow";
                            striprowoddeven = true;
                        }
                        else
                        {
                            striprowclass = "rgAltRowb";
                            striprowoddeven = false;
                        }
                        dynamictablecolumns.Append("<tr class='" + striprowclass + "'><td align='center'>" + q.QuestionText + "</td>");
                        if (striprowoddeven == true)
                            striprowclass = "rgAltRowb";
                        else
                            striprowclass = "rgRow";
                        // One empty cell is written per answer choice, so every row has the same
                        // column count as the header: 1 + AnswerChoice.Count.
                        foreach (PMSBL.Entity.AnswerChoice an in question.AnswerChoice)
                        {
                            dynamictablecolumns.Append("<td></td>");
                        }
                        dynamictablecolumns.Append("</tr>");
                    }
                    dynamictablecolumns.Append("</table>");
                }
            return dynamictablecolumns.ToStringSafe();
        }


        /// <summary>
        /// Returns every question via base.Get() with the QuestionGet procedure, excluding only
        /// MaxLength and Validation. It overwrites the instance's CustomProcedure, so later
        /// base.Get calls on this instance see QuestionGet unless they reset it. Exceptions are
        /// logged and rethrown.
        /// </summary>
        public List<XQuestion> GetQuestions()
        {
            try
            {
                this.ExcludedFieldsForGet = new string[] { "MaxLength", "Validation" };
                this.AppendGetSetAfterProcName = true;
                this.CustomProcedure = "QuestionGet";
                List<XQuestion> question = base.Get();
                return question;
            }

            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                throw;
            }

        }


        /// <summary>
        /// Points the caller's command at the QuestionGet_Dependency procedure and runs it through
        /// SqlHelper. The command is passed by ref so the caller keeps the same SqlCommand object.
        /// The list returned comes from QManager.GetQuestions, which changes QManager's own
        /// settings, not from this command's result.
        /// </summary>
        public List<XQuestion> GetQuestions(XQuestionManager QManager, ref SqlCommand outCommand)
        {
            this.ExcludedFieldsForGet = new string[] { "MaxLength", "Validation" };
            SqlHelper helper = new SqlHelper();
            outCommand.CommandText = "QuestionGet_Dependency";
            outCommand.CommandType = CommandType.StoredProcedure;
            List<XQuestion> question = QManager.GetQuestions();
            DataTable dtQuestions = helper.GetDataTableWithoutNullCommand(ref  outCommand);
            return question;
        }

        /// <summary>
        /// Loads one question directly from QuestionGetByLanguage without using base.Get. Table 0's
        /// first row becomes the entity and table 1 becomes its answer choices. Caller overrides
        /// follow the same non-null rule as overload 27, and the text is not HTML-decoded. When
        /// table 0 is empty, or the DataSet is null, the method returns null.
        /// </summary>
        public PMSBL.Entity.XQuestion Get(string MaxLength, string Validation, bool Mandatory, int QuestionID, bool IsNonEditable, int MarketId, int LanguageId)
        {
            PMSBL.Entity.XQuestion question = null;
            List<AnswerChoice> tempAnswerChoicelst = null;
            try
            {
                DataSet questionds = new DataSet();
                SqlCommand command = new SqlCommand("QuestionGetByLanguage");
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ID", QuestionID);
                // @MarketId and @LanguageID are only sent when nonzero, so a 0 leaves them out of
                // the call entirely instead of passing 0.
                if (MarketId != 0) command.Parameters.AddWithValue("@MarketId", MarketId);
                if (LanguageId != 0) command.Parameters.AddWithValue("@LanguageID", LanguageId);
                SqlHelper helper = new SqlHelper();

                questionds = helper.GetDataSet(command);
                // Reading Tables[0] and then Tables[1] assumes the procedure returns at least two
                // result sets whenever it returns any.
                if (questionds != null && questionds.Tables[0].Rows.Count > 0)
                {
                    question = questionds.Tables[0].Rows[0].ConvertToEntity<PMSBL.Entity.XQuestion>();

                    if (question != null)
                    {

                        // When table 1 has no rows, AnswerChoice is left as ConvertToEntity set
                        // it.
                        if (questionds.Tables[1].Rows.Count > 0)
                        {
                            question.AnswerChoice = questionds.Tables[1].ConvertToList<AnswerChoice>();
                        }
                    }
                }
                if (question != null)
                {
                    if (MaxLength != null)
                    {
                        question.MaxLength = MaxLength;

                    }
                    if (Validation != null)
                    {
                        question.Validation = Validation;

                    }
                    question.Mandatory = Mandatory;
                    question.IsNonEditable = IsNonEditable;
                    if (question.QuestionTypeId == (short)PMSLIB.Enumerations.QuestionType.Grid
                        && question.IsGridType.ToBooleanSafe())
                    {
                        QuestionManager objQuestionManager = new QuestionManager();

                        // Sub-question language falls back to 6 when no language was given.
                        // LanguageId 0 gives 6, and LanguageId 3 gives 3.
                        question.SubQuestions = objQuestionManager.QuestionGridSubQuestionGet(question.ID, LanguageId != 0 ? LanguageId : 6);

                        question.GridTypeQuestionView = CreateGridTypeQuestionView(question);
                    }

                }
            }

            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                throw;
            }

            return question;
        }

        /// <summary>
        /// Same direct QuestionGetByLanguage load as overload 273, plus caller overrides for
        /// MinRange, MaxRange, MinDt and MaxDt. Ranges are ignored when blank or whitespace. Dates
        /// are ignored only when null.
        /// </summary>
        public PMSBL.Entity.XQuestion Get(string MaxLength, string Validation, bool Mandatory, int QuestionID, bool IsNonEditable, int MarketId, int LanguageId, string MinRange, string MaxRange, DateTime? MinDt, DateTime? MaxDt)
        {
            PMSBL.Entity.XQuestion question = null;
            List<AnswerChoice> tempAnswerChoicelst = null;
            try
            {
                DataSet questionds = new DataSet();
                SqlCommand command = new SqlCommand("QuestionGetByLanguage");
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ID", QuestionID);
                if (MarketId != 0) command.Parameters.AddWithValue("@MarketId", MarketId);
                if (LanguageId != 0) command.Parameters.AddWithValue("@LanguageID", LanguageId);
                SqlHelper helper = new SqlHelper();

                questionds = helper.GetDataSet(command);
                if (questionds != null && questionds.Tables[0].Rows.Count > 0)
                {
                    question = questionds.Tables[0].Rows[0].ConvertToEntity<PMSBL.Entity.XQuestion>();

                    if (question != null)
                    {

                        if (questionds.Tables[1].Rows.Count > 0)
                        {
                            question.AnswerChoice = questionds.Tables[1].ConvertToList<AnswerChoice>();
                        }
                    }
                }
                if (question != null)
                {
                    if (MaxLength != null)
                    {
                        question.MaxLength = MaxLength;

                    }
                    if (Validation != null)
                    {
                        question.Validation = Validation;

                    }
                    question.Mandatory = Mandatory;
                    question.IsNonEditable = IsNonEditable;                    
                    if (!string.IsNullOrWhiteSpace(MinRange))
                    {
                        question.MinRange = MinRange;

                    }
                    if (!string.IsNullOrWhiteSpace(MaxRange))
                    {
                        question.MaxRange = MaxRange;

                    }
                    // Only null is filtered here, so DateTime.MinValue does overwrite MinDt,
                    // whereas overload 60 would ignore it.
                    if (MinDt != null)
                    {
                        question.MinDt = MinDt;

                    }
                    if (MaxDt != null)
                    {
                        question.MaxDt = MaxDt;

                    }
                    if (question.QuestionTypeId == (short)PMSLIB.Enumerations.QuestionType.Grid
                        && question.IsGridType.ToBooleanSafe())
                    {
                        QuestionManager objQuestionManager = new QuestionManager();

                        // Uses the same fallback as overload 273: language 6 when LanguageId is 0.
                        question.SubQuestions = objQuestionManager.QuestionGridSubQuestionGet(question.ID, LanguageId != 0 ? LanguageId : 6);

                        question.GridTypeQuestionView = CreateGridTypeQuestionView(question);
                    }

                }
            }

            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                throw;
            }

            return question;
        }

        /// <summary>
        /// Loads all questions for a campaign in one call. Table 0 holds the questions and table 1
        /// all their answer choices, and tables 2 and 3 are also converted when they have rows.
        /// Each question gets the choices whose QId equals its ID. Returns null when table 0 is
        /// empty.
        /// </summary>
        public List<XQuestion> QuestionGetByCampaign(int CampaignId, int LanguageId)
        {
            List<XQuestion> lstquestion = null;
            List<AnswerChoice> tempAnswerChoicelst = null;
            List<Entity.Question> tempgridQuestions = null;
            List<AnswerChoice> tempgridAnswerChoicelst = null;

            try
            {
                DataSet questionds = new DataSet();
                SqlCommand command = new SqlCommand("QuestionGetByCampign");
                command.CommandType = CommandType.StoredProcedure;
                // The parameters go through ToIntSafe and ToShortSafe, so @LanguageID is sent as a
                // short. Unlike the single-question loaders, both parameters are always sent, even
                // when zero.
                command.Parameters.AddWithValue("@CampaignId", CampaignId.ToIntSafe());
                command.Parameters.AddWithValue("@LanguageID", LanguageId.ToShortSafe());
                SqlHelper helper = new SqlHelper();
                questionds = helper.GetDataSet(command);
                if (questionds != null && questionds.Tables[0] != null && questionds.Tables[0].Rows.Count > 0)
                {
                    lstquestion = questionds.Tables[0].ConvertToList<XQuestion>();

                    #region Populate attributes of question
                    if (questionds.Tables[1] != null && questionds.Tables[1].Rows.Count > 0)
                    {
                        tempAnswerChoicelst = questionds.Tables[1].ConvertToList<AnswerChoice>();
                    }
                    if (questionds.Tables[2] != null && questionds.Tables[2].Rows.Count > 0)
                    {
                        tempgridQuestions = questionds.Tables[2].ConvertToList<Entity.Question>();
                    }
                    if (questionds.Tables[3] != null && questionds.Tables[3].Rows.Count > 0)
                    {
                        tempgridAnswerChoicelst = questionds.Tables[3].ConvertToList<AnswerChoice>();
                    }

                    if (lstquestion != null && lstquestion.Count > 0)
                    {
                        // The per-question loop runs only when table 1 has rows. When the campaign
                        // has no answer choices at all, questions keep their mapped AnswerChoice
                        // and no grid sub-questions or views are built.
                        if (tempAnswerChoicelst != null && tempAnswerChoicelst.Count > 0)
                        {
                            foreach (XQuestion question in lstquestion)
                            {
                                question.AnswerChoice = tempAnswerChoicelst.Where(an => an.QId == question.ID).ToList();
                                // This loader tests only IsGridType and passes LanguageId straight
                                // through, with no fallback to 6 for zero.
                                if (question.IsGridType.ToBooleanSafe())
                                {
                                    QuestionManager objQuestionManager = new QuestionManager();

                                    question.SubQuestions = objQuestionManager.QuestionGridSubQuestionGet(question.ID, LanguageId);

                                    question.GridTypeQuestionView = CreateGridTypeQuestionView(question);
                                }
                            }
                        }
                    }
                    #endregion
                }
            }

            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                throw;
            }
            return lstquestion;
        }


        /// <summary>
        /// Same multi-table load as QuestionGetByCampaign, but driven by a prescreener through
        /// QuestionGetByPrescreener. Here a grid also requires QuestionTypeId Grid. Sub-questions
        /// use the given LanguageId unchanged.
        /// </summary>
        public List<XQuestion> QuestionGetByPrescreen(int PrescreenerId, int LanguageId)
        {
            List<XQuestion> lstquestion = null;
            List<AnswerChoice> tempAnswerChoicelst = null;
            List<Entity.Question> tempgridQuestions = null;
            List<AnswerChoice> tempgridAnswerChoicelst = null;

            try
            {
                DataSet questionds = new DataSet();
                SqlCommand command = new SqlCommand("QuestionGetByPrescreener");
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@PrescreenerId", PrescreenerId.ToIntSafe());
                command.Parameters.AddWithValue("@LanguageID", LanguageId.ToShortSafe());
                SqlHelper helper = new SqlHelper();
                questionds = helper.GetDataSet(command);
                if (questionds != null && questionds.Tables[0] != null && questionds.Tables[0].Rows.Count > 0)
                {
                    lstquestion = questionds.Tables[0].ConvertToList<XQuestion>();

                    #region Populate attributes of question
                    if (questionds.Tables[1] != null && questionds.Tables[1].Rows.Count > 0)
                    {
                        tempAnswerChoicelst = questionds.Tables[1].ConvertToList<AnswerChoice>();
                    }
                    if (questionds.Tables[2] != null && questionds.Tables[2].Rows.Count > 0)
                    {
                        tempgridQuestions = questionds.Tables[2].ConvertToList<Entity.Question>();
                    }
                    if (questionds.Tables[3] != null && questionds.Tables[3].Rows.Count > 0)
                    {
                        tempgridAnswerChoicelst = questionds.Tables[3].ConvertToList<AnswerChoice>();
                    }

                    if (lstquestion != null && lstquestion.Count > 0)
                    {
                        if (tempAnswerChoicelst != null && tempAnswerChoicelst.Count > 0)
                        {
                            foreach (XQuestion question in lstquestion)
                            {
                                // The filter scans the full choice list once per question, so each
                                // question gets only its own choices. A question with no matching
                                // QId gets an empty list, not null.
                                question.AnswerChoice = tempAnswerChoicelst.Where(an => an.QId == question.ID).ToList();
                                if (question.QuestionTypeId == (short)PMSLIB.Enumerations.QuestionType.Grid
                                    && question.IsGridType.ToBooleanSafe())
                                {
                                    QuestionManager objQuestionManager = new QuestionManager();

                                    question.SubQuestions = objQuestionManager.QuestionGridSubQuestionGet(question.ID, LanguageId);

                                    question.GridTypeQuestionView = CreateGridTypeQuestionView(question);
                                }
                            }
                        }
                    }
                    #endregion
                }
            }

            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                throw;
            }
            return lstquestion;
        }


        /// <summary>
        /// Returns the polling questions for a panelist and market as the raw DataSet from
        /// spGetPollingQuestionByMarket. No entity mapping is done, so callers index the tables
        /// themselves. Errors are rethrown unlogged.
        /// </summary>
        public DataSet GetPollingQuestionByMarket(int PanelistID, int MarketID, string LanguageCulture)
        {
            DataSet ds = new DataSet();

            try
            {

                SqlHelper helper = new SqlHelper();
                SqlCommand cmd = new SqlCommand("spGetPollingQuestionByMarket");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PanelistID", PanelistID);
                cmd.Parameters.AddWithValue("@MarketID", MarketID);

                cmd.Parameters.AddWithValue("@LanguageCulture", LanguageCulture);

                ds = helper.GetDataSet(cmd);
            }
            catch (Exception)
            {
                throw;
            }
            return ds;
        }


        public void InsertPollingData(List<PanelistProfilingData> panelistProfileList)
        {
            try
            {
                DataTable dt = new DataTable();
                // SqlClient maps table-valued parameter columns by position, so this column order
                // and these types have to stay matched to the procedure's table type.
                dt.Columns.Add("ID", typeof(int));
                dt.Columns.Add("PanelistId", typeof(int));
                dt.Columns.Add("QuestionId", typeof(short));
                dt.Columns.Add("Answer", typeof(string));
                dt.Columns.Add("CreatedBy", typeof(short));
                dt.Columns.Add("CreatedDate", typeof(DateTime));
                dt.Columns.Add("ModifiedBy", typeof(short));
                dt.Columns.Add("ModifiedDate", typeof(DateTime));



                if (panelistProfileList != null)
                {


                    if (panelistProfileList.Count > 0)
                    {
                        foreach (var item in panelistProfileList)
                        {
                            // Each row gets ID 0 and null audit columns, so only PanelistId,
                            // QuestionId and Answer come from the caller. QuestionId must convert
                            // to the short column type or Rows.Add throws.
                            dt.Rows.Add(
                                    new object[]{0, item.PanelistId,item.QuestionId, item.Answer,
                                                  null, null, null, null});


                        }

                    }

                    SqlHelper helper = new SqlHelper();
                    SqlCommand cmdInsert = new SqlCommand("spInsertPollingData");
                    cmdInsert.CommandType = CommandType.StoredProcedure;
                    cmdInsert.Parameters.AddWithValue("@PanelistProfilingData", dt);
                    helper.ExecuteQuery(cmdInsert);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs dbo.Getmappedanswers for one answer string and returns its first result as a
        /// DataTable. There is no try/catch, so errors reach the caller without being logged.
        /// </summary>
        public DataTable GetMappedquestions(string Answer)
        {
            DataTable dtdata = new DataTable();
            SqlParameter[] objparm =
            {
                new SqlParameter("@Answer", Answer)
            };

            SqlCommand cmd = new SqlCommand("dbo.Getmappedanswers");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddRange(objparm);
            SqlHelper helper = new SqlHelper();
            dtdata = helper.GetDataTable(cmd);
            return dtdata;

        }

        public List<XQuestion> QuestionGetByPanelistCampign(int PanelistCampaignID,ref string xml,ref string ErrorMessage,ref int PanelistID)
        {
            List<XQuestion> lstquestion = null;
            List<AnswerChoice> tempAnswerChoicelst = null;
            List<Entity.Question> tempgridQuestions = null;
            List<AnswerChoice> tempgridAnswerChoicelst = null;

            try
            {
                DataSet questionds = new DataSet();
                SqlCommand command = new SqlCommand("QuestionGetByPanelistCampign");
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@PanelistCampaignID", PanelistCampaignID);

                // Output parameters need a declared size and type before execution. Both text
                // outputs are declared with size 8000.
                SqlParameter param1 = new SqlParameter("@xml", SqlDbType.NVarChar, 8000);
                param1.Direction = ParameterDirection.Output;
                param1.Value="";
                command.Parameters.Add(param1);

                SqlParameter param2 = new SqlParameter("@ErrorMessage", SqlDbType.VarChar, 8000);
                param2.Direction = ParameterDirection.Output;
                param2.Value = "";
                command.Parameters.Add(param2);


                SqlParameter param3= new SqlParameter("@PanelistID", SqlDbType.Int);
                param3.Direction = ParameterDirection.Output;
                param3.Value = "";
                command.Parameters.Add(param3);


                SqlHelper helper = new SqlHelper();
                questionds = helper.GetDataSet(command);


                // ToStringSafe and ToIntSafe convert whatever the procedure left in the output
                // parameters into the caller's ref variables. This happens before the tables are
                // checked, so the ref values are set even when no questions come back.
                xml = param1.Value.ToStringSafe();
                ErrorMessage = param2.Value.ToStringSafe();
                PanelistID = param3.Value.ToIntSafe();

                // This loader also checks Tables.Count, so a call that returns no result sets
                // gives null instead of failing on Tables[0].
                if (questionds != null && questionds.Tables.Count > 0 && questionds.Tables[0]!=null && questionds.Tables[0].Rows.Count > 0)
                {
                    lstquestion = questionds.Tables[0].ConvertToList<XQuestion>();

                    // The question with ID 2107 is removed before answer choices are attached, so
                    // it never reaches the caller from this method.
                    lstquestion.RemoveAll(x => x.ID == 2107);

                    #region Populate attributes of question
                    if (questionds.Tables[1] != null && questionds.Tables[1].Rows.Count > 0)
                    {
                        tempAnswerChoicelst = questionds.Tables[1].ConvertToList<AnswerChoice>();
                    }
                    if (questionds.Tables[2] != null && questionds.Tables[2].Rows.Count > 0)
                    {
                        tempgridQuestions = questionds.Tables[2].ConvertToList<Entity.Question>();
                    }
                    if (questionds.Tables[3] != null && questionds.Tables[3].Rows.Count > 0)
                    {
                        tempgridAnswerChoicelst = questionds.Tables[3].ConvertToList<AnswerChoice>();
                    }

                    if (lstquestion != null && lstquestion.Count > 0)
                    {
                        if (tempAnswerChoicelst != null && tempAnswerChoicelst.Count > 0)
                        {
                            foreach (XQuestion question in lstquestion)
                            {
                                question.AnswerChoice = tempAnswerChoicelst.Where(an => an.QId == question.ID).ToList();
                                if (question.QuestionTypeId == (short)PMSLIB.Enumerations.QuestionType.Grid
                                    && question.IsGridType.ToBooleanSafe())
                                {
                                    QuestionManager objQuestionManager = new QuestionManager();

                                    question.SubQuestions = objQuestionManager.QuestionGridSubQuestionGet(question.ID, 6);

                                    question.GridTypeQuestionView = CreateGridTypeQuestionView(question);
                                }
                            }
                        }
                    }
                    #endregion
                }
            }

            catch (Exception ex)
            {
                PMSLIB.ExceptionLogger.Log(ex);
                throw;
            }
            return lstquestion;
        }

    }
}
