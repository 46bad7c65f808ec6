/*
 * Turns audience-filter conditions into SQL comparison fragments, saves batches of panelist
 * profiling answers through stored procedures, and rewrites a boolean condition expression into
 * numbered elements. GetQuestionType finds a question's operator list, maps its first
 * QuestionTypeID to a date, numeric, multi or text kind, and then builds the right-hand side of a
 * WHERE comparison from the chosen operator text and the answer. The second GetQuestionType
 * overload does the same with an operator list the caller supplies. The two save methods copy
 * entity lists into a table-valued parameter, run a stored procedure and return its @Result
 * output. GenerateFinalExpression uses ReplaceChar to hide closing parentheses it has already
 * passed.
 */
using System;
using System.Collections.Generic;
using PMSBL;
using PMSBL.Entity;
using PMSLIB;
using PMSLIB.Enumerations;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Xml.Linq;
using System.IO;
using PMSDAL;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Data;
using System.Transactions;
using System.Linq;
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Configuration;
using System.Reflection;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using System.Reflection.Emit;

namespace PMSBL.Manager
{
    public partial class PanelistProfilingDataManager : BaseParentChildEntity<PanelistProfilingData>
    {
        #region Generate Query

        /// <summary>
        /// Returns the answer rewritten as an operator plus SQL value, such as "= cast('5' as int)"
        /// or "Like  '%abc%'", rather than a question type name. The result is meant to follow a
        /// column name in a WHERE clause. Exceptions are logged and rethrown to the caller.
        /// </summary>
        public string GetQuestionType(int questionId, int categoryId, string categorytext, string opr, string Ans)
        {
            // New manager instances are created on every call, so each operator or field lookup
            // goes to its own manager's get method.
            QueryOutput qoutput = new QueryOutput();
            OperatorManager oman = new OperatorManager();
            QuestionManager qman = new QuestionManager();
            HybrideQuestionManager hman = new HybrideQuestionManager();
            InternalFieldManager iman = new InternalFieldManager();
            string catid = string.Empty;
            List<Operator> oplist;
            List<InternalFields> ipid;
            List<KeyValuePair<string, object>> queryFilter;
            // An empty QType means no operator type was found; the answer is then formatted by the
            // final text branch.
            string QType = "";

            try
            {
                // The question's category is looked up by question ID only when the caller passes
                // category 0 for a category that is neither "Internal Fields" nor "Hybrid";
                // otherwise the given id is used as is.
                if (categorytext.Trim() != "Internal Fields" && categorytext.Trim() != "Hybrid" && categoryId == 0)
                {
                    queryFilter = new List<KeyValuePair<string, object>>();
                    queryFilter.Add(new KeyValuePair<string, object>("ID", questionId));
                    List<Question> qlist = qman.QuestionQueryBuilderGet(queryFilter);
                    if (qlist != null)
                    {
                        Question uq = qlist.FirstOrDefault();
                        catid = uq.QuestionCategoryId.ToString();
                    }
                }
                else
                {
                    catid = categoryId.ToString();
                }

                // Internal fields keep their question type on the InternalFields record, so
                // operators are looked up by that QuestionTypeId rather than by question ID.
                if (categorytext.Trim() == "Internal Fields")
                {
                    queryFilter = new List<KeyValuePair<string, object>>();
                    queryFilter.Add(new KeyValuePair<string, object>("ID", questionId));
                    ipid = iman.InternalFieldsGet(queryFilter);
                    if (ipid != null)
                    {
                        InternalFields f = ipid.FirstOrDefault();
                        if (f != null)
                        {
                            queryFilter = new List<KeyValuePair<string, object>>();
                            queryFilter.Add(new KeyValuePair<string, object>("QuestionTypeId", f.QuestionTypeId));
                            oplist = oman.OperatorGet(queryFilter);
                            if (oplist != null)
                            {
                                // Only the first operator's QuestionTypeID counts; a null or empty
                                // list gives 0, which leaves QType empty.
                                int type = oplist.Count > 0 ? oplist.FirstOrDefault().QuestionTypeID : 0;
                                if (type != 0)
                                {
                                    // In this branch type 4 maps to date, types 3, 6 and 7 map to
                                    // numeric, and any other nonzero type maps to "other".
                                    if (type == 4)
                                    {
                                        QType = "date";
                                    }
                                    else if (type == 3)
                                    {
                                        QType = "numeric";
                                    }
                                    else if (type == 6 || type == 7)  //MultiSelectGrid and Multi SelectImage
                                    {
                                        QType = "numeric";
                                    }
                                    else
                                    {
                                        QType = "other";
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Child-category questions also filter operators by QuestionCategoryId. The
                    // category is compared as strings against the numeric value of the Child
                    // enumeration member.
                    if (categoryId.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.Child).ToStringSafe())
                    {
                        queryFilter = new List<KeyValuePair<string, object>>();
                        queryFilter.Add(new KeyValuePair<string, object>("QuestionId", questionId));
                        queryFilter.Add(new KeyValuePair<string, object>("QuestionCategoryId", categoryId));
                        oplist = oman.OperatorGet(queryFilter);
                    }
                    else
                    {
                        queryFilter = new List<KeyValuePair<string, object>>();
                        queryFilter.Add(new KeyValuePair<string, object>("QuestionId", questionId));
                        oplist = oman.OperatorGet(queryFilter);
                    }

                    if (oplist != null)
                    {
                        // As in the internal-field branch, the first operator decides the type,
                        // and 0 means none was found.
                        int type = oplist.Count > 0 ? oplist.FirstOrDefault().QuestionTypeID : 0;
                        if (type != 0)
                        {
                            // For questions, 4 is date and 3 is numeric. Type 6 is numeric only
                            // for the Child category; otherwise 6, 7 and 8 become "multi" and
                            // everything else becomes "other".
                            if (type == 4)
                            {
                                QType = "date";
                            }
                            else if (type == 3)
                            {
                                QType = "numeric";
                            }
                            else if (type == 6 && categoryId.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.Child).ToStringSafe()) //MultiSelectGrid
                            {
                                QType = "numeric";
                            }
                            else
                            {
                                if (type == 8 || type == 7 || type == 6)  //MultiSelectGrid and Multi SelectImage
                                {
                                    QType = "multi";
                                }
                                else
                                {
                                    QType = "other";
                                }
                            }
                        }
                    }
                }

                // Quotes are doubled before the answer is placed inside SQL string literals.
                if (QType == "date")
                {
                    Ans = Ans.Replace("'", "''");
                    // A hyphen marks a date range. For example, "01/02/2020-05/02/2020" becomes
                    // "convert(date,'01/02/2020',103) AND convert(date,'05/02/2020',103)". Style
                    // 103 makes SQL Server read the text as dd/mm/yyyy, and only the first two
                    // pieces of the split are used.
                    if (Ans.Contains('-'))
                    {
                        string[] dateans = Ans.Split('-');
                        Ans = "convert(date,'" + dateans[0] + "',103) AND convert(date,'" + dateans[1] + "',103)";
                    }
                    else
                    {
                        Ans = "convert(date,'" + Ans + "',103)";
                    }
                    // The operator is compared case-insensitively, except "=" and "!=". "Is
                    // filled" and "Is not filled" discard the answer and compare with an empty
                    // string. After and Before become > and <. Any other operator text is put in
                    // front as written.
                    if (opr == "=" || opr == "!=")
                        Ans = opr + " " + Ans;
                    else if (opr.ToLower() == "Is filled".ToLower())
                        Ans = "!= ''";
                    else if (opr.ToLower() == "Is not filled".ToLower())
                        Ans = "= ''";
                    else if (opr.ToLower() == "After".ToLower())
                        Ans = ">  " + Ans;
                    else if (opr.ToLower() == "Before".ToLower())
                        Ans = "<  " + Ans;
                    else
                    {
                        if (Ans != "")
                            Ans = opr + " " + Ans;
                    }
                }
                else if (QType == "numeric")
                {
                    // A hyphenated numeric answer is treated as a range. With "between" or "in
                    // list", "10-20" becomes "Between 10 AND 20". The values are inserted without
                    // quotes or a cast.
                    if (Ans.Contains('-'))
                    {
                        if (opr == "=" || opr == "!=")
                            Ans = opr + " " + Ans;
                        else if (opr.ToLower() == "Is filled".ToLower())
                            Ans = "!= ''";
                        else if (opr.ToLower() == "Is not filled".ToLower())
                            Ans = "= ''";
                        else if (opr.ToLower() == "in list".ToLower())
                        {
                            // "in list" and "not in list" produce the same Between / Not Between
                            // range as the explicit between operators.
                            Ans = "Between " + Ans.Replace("-", " AND ");
                        }
                        else if (opr.ToLower().Equals("not in list".ToLower()))
                        {
                            Ans = "Not Between " + Ans.Replace("-", " AND ");
                        }
                        else if (opr.ToLower() == "between")
                        {
                            Ans = "Between " + Ans.Replace("-", " AND ");
                        }
                        else if (opr.ToLower() == "not between")
                        {
                            Ans = "Not Between " + Ans.Replace("-", " AND ");
                        }
                        else
                        {
                            if (Ans != "")
                                Ans = opr + " " + Ans;
                        }
                    }
                    else
                    {
                        // For the Child category, "not in list" takes the answer as a comma list
                        // and wraps it unquoted, so "1,2,3" gives " not in ( 1,2,3)".
                        if (opr.ToLower().Equals("not in list".ToLower()) && categoryId.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.Child).ToStringSafe())
                        {
                            Ans = " not in ( " + Ans + ")";
                        }
                        else
                        {
                            // A single value is cast to int with its quotes doubled. For example,
                            // "5" with "in list" gives "= cast('5' as int)". "Is filled" and "Is
                            // not filled" still replace the whole value with an empty-string test.
                            Ans = "cast('" + Ans.Replace("'", "''") + "' as int)";
                            if (opr == "=" || opr == "!=")
                                Ans = opr + " " + Ans;
                            else if (opr.ToLower() == "Is filled".ToLower())
                                Ans = "!= ''";
                            else if (opr.ToLower() == "Is not filled".ToLower())
                                Ans = "= ''";
                            else if (opr.ToLower() == "in list".ToLower())
                            {
                                Ans = "= " + Ans;
                            }
                            else
                            {
                                if (Ans != "")
                                    Ans = opr + " " + Ans;
                            }
                        }
                    }
                }
                else if (QType == "multi")
                {
                    // Multi answers are quoted as strings. "Not in list", "Contains all of" and
                    // "Doesn’t Contains all of" instead wrap the raw answer in an in/not in list,
                    // so the caller must supply it already quoted and comma-separated.
                    Ans = Ans.Replace("'", "''");
                    if (opr == "=" || opr == "!=")
                        Ans = opr + " '" + Ans + "'";
                    else if (opr.ToLower() == "Is filled".ToLower())
                        Ans = "!= ''";
                    else if (opr.ToLower() == "Is not filled".ToLower())
                        Ans = "= ''";
                    else if (opr.ToLower() == "In list".ToLower())
                        Ans = "= '" + Ans + "'";
                    else if (opr.ToLower() == "Not in list".ToLower())
                    {
                        // This list form adds no quotes of its own, so "'a','b'" comes out as "
                        // not in ( ''a'',''b'')" because the quotes were doubled above.
                        Ans = " not in ( " + Ans + ")";
                    }
                    else if (opr.ToLower() == "After".ToLower())
                        Ans = ">  '" + Ans + "'";
                    else if (opr.ToLower() == "Before".ToLower())
                        Ans = "<  '" + Ans + "'";
                    else if (opr.ToLower() == "Contains".ToLower())
                        Ans = "Like  '%" + Ans + "%'";
                    else if (opr.ToLower() == "Doesn't contains".ToLower())
                        Ans = "Not Like  '%" + Ans + "%'";
                    else if (opr.ToLower() == "Contains any of".ToLower())
                        Ans = "= '" + Ans + "'";
                    else if (opr.ToLower() == "Doesn’t contains any of".ToLower())
                        Ans = "!= '" + Ans + "'";
                    else if (opr.ToLower() == "Contains all of".ToLower())
                    {
                        // The "Doesn’t …" operator texts here use a typographic apostrophe, while
                        // "Doesn't contains" uses a straight one; the operator must match that
                        // exact character to reach its branch.
                        Ans = " in ( " + Ans + ")";
                    }
                    else if (opr.ToLower() == "Doesn’t Contains all of".ToLower())
                    {
                        Ans = " not in ( " + Ans + ")";
                    }
                    else
                    {
                        if (Ans != "")
                            Ans = opr + " '" + Ans + "'";
                    }
                }
                else
                {
                    // The text branch also handles an empty QType. Every comparison is against a
                    // quoted string, and "Contains all of" or "Not in list" reduce to a single =
                    // or != on the whole answer.
                    if (Ans != "" && Ans.Contains("'"))
                    {
                        Ans = Ans.Replace("'", "''");
                    }

                    if (opr == "=" || opr == "!=")
                        Ans = opr + " '" + Ans + "'";
                    else if (opr.ToLower() == "Is filled".ToLower())
                        Ans = "!= ''";
                    else if (opr.ToLower() == "Is not filled".ToLower())
                        Ans = "= ''";
                    else if (opr.ToLower() == "In list".ToLower())
                        Ans = "= '" + Ans + "'";
                    else if (opr.ToLower() == "Not in list".ToLower())
                    {
                        // Unlike the multi branch, "Not in list" here is a plain string
                        // inequality, not a list.
                        Ans = "!= '" + Ans + "'";
                    }
                    else if (opr.ToLower() == "After".ToLower())
                        Ans = ">  '" + Ans + "'";
                    else if (opr.ToLower() == "Before".ToLower())
                        Ans = "<  '" + Ans + "'";
                    else if (opr.ToLower() == "Contains".ToLower())
                        Ans = "Like  '%" + Ans + "%'";
                    else if (opr.ToLower() == "Doesn't contains".ToLower())
                        Ans = "Not Like  '%" + Ans + "%'";
                    else if (opr.ToLower() == "Contains any of".ToLower())
                        Ans = "= '" + Ans + "'";
                    else if (opr.ToLower() == "Doesn’t contains any of".ToLower())
                        Ans = "!= '" + Ans + "'";
                    else if (opr.ToLower() == "Contains all of".ToLower())
                    {
                        // "Contains all of" and "Doesn’t Contains all of" compare against the
                        // answer as one value, so "a,b" gives "= 'a,b'".
                        Ans = "= '" + Ans + "'";
                    }
                    else if (opr.ToLower() == "Doesn’t Contains all of".ToLower())
                    {
                        Ans = "!= '" + Ans + "'";
                    }
                    else
                    {
                        if (Ans != "")
                            Ans = opr + " '" + Ans + "'";
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged here and then rethrown unchanged, so callers still see
                // the failure.
                ExceptionLogger.Log(ex);
                throw;
            }

            return Ans;
        }

        /// <summary>
        /// Formats the answer with the same rules as the other overload, but the question type
        /// comes from the oplist argument instead of an OperatorManager query. A caller that
        /// already has the operators can skip that lookup. The caller must pass operators for this
        /// question or field, because only the first entry's QuestionTypeID is read.
        /// </summary>
        public string GetQuestionType(int questionId, int categoryId, string categorytext, string opr, string Ans, List<Operator> oplist)
        {
            QueryOutput qoutput = new QueryOutput();
            OperatorManager oman = new OperatorManager();
            QuestionManager qman = new QuestionManager();
            HybrideQuestionManager hman = new HybrideQuestionManager();
            InternalFieldManager iman = new InternalFieldManager();
            string catid = string.Empty;
            List<InternalFields> ipid;
            List<KeyValuePair<string, object>> queryFilter;
            string QType = "";

            try
            {
                if (categorytext.Trim() != "Internal Fields" && categorytext.Trim() != "Hybrid" && categoryId == 0)
                {
                    queryFilter = new List<KeyValuePair<string, object>>();
                    queryFilter.Add(new KeyValuePair<string, object>("ID", questionId));
                    List<Question> qlist = qman.QuestionQueryBuilderGet(queryFilter);
                    if (qlist != null)
                    {
                        Question uq = qlist.FirstOrDefault();
                        catid = uq.QuestionCategoryId.ToString();
                    }
                }
                else
                {
                    catid = categoryId.ToString();
                }

                if (categorytext.Trim() == "Internal Fields")
                {
                    queryFilter = new List<KeyValuePair<string, object>>();
                    queryFilter.Add(new KeyValuePair<string, object>("ID", questionId));
                    ipid = iman.InternalFieldsGet(queryFilter);
                    if (ipid != null)
                    {
                        InternalFields f = ipid.FirstOrDefault();
                        if (f != null)
                        {
                            queryFilter = new List<KeyValuePair<string, object>>();
                            queryFilter.Add(new KeyValuePair<string, object>("QuestionTypeId", f.QuestionTypeId));
                            // The internal field is still fetched by ID, and the type mapping runs
                            // only if that field exists. The QuestionTypeId filter built just
                            // above is not sent anywhere, so oplist alone decides the type.
                            if (oplist != null)
                            {
                                int type = oplist.Count > 0 ? oplist.FirstOrDefault().QuestionTypeID : 0;
                                if (type != 0)
                                {
                                    if (type == 4)
                                    {
                                        QType = "date";
                                    }
                                    else if (type == 3)
                                    {
                                        QType = "numeric";
                                    }
                                    else if (type == 6 || type == 7)  //MultiSelectGrid and Multi SelectImage
                                    {
                                        QType = "numeric";
                                    }
                                    else
                                    {
                                        QType = "other";
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The category filters are built as in the other overload but are not passed
                    // to any query. With a null or empty oplist, QType stays empty and the text
                    // branch is used.
                    if (categoryId.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.Child).ToStringSafe())
                    {                        
                        queryFilter = new List<KeyValuePair<string, object>>();
                        queryFilter.Add(new KeyValuePair<string, object>("QuestionId", questionId));
                        queryFilter.Add(new KeyValuePair<string, object>("QuestionCategoryId", categoryId));
                    }
                    else
                    {                     
                        queryFilter = new List<KeyValuePair<string, object>>();
                        queryFilter.Add(new KeyValuePair<string, object>("QuestionId", questionId));
                    }

                    // The type mapping matches the first overload: 4 is date, 3 is numeric, 6 with
                    // Child is numeric, 6/7/8 are multi, and anything else is other.
                    if (oplist != null)
                    {
                        int type = oplist.Count > 0 ? oplist.FirstOrDefault().QuestionTypeID : 0;
                        if (type != 0)
                        {
                            if (type == 4)
                            {
                                QType = "date";
                            }
                            else if (type == 3)
                            {
                                QType = "numeric";
                            }
                            else if (type == 6 && categoryId.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.Child).ToStringSafe()) //MultiSelectGrid
                            {
                                QType = "numeric";
                            }
                            else
                            {
                                if (type == 8 || type == 7 || type == 6)  //MultiSelectGrid and Multi SelectImage
                                {
                                    QType = "multi";
                                }
                                else
                                {
                                    QType = "other";
                                }
                            }
                        }
                    }
                }

                // Only this overload records date answers before formatting them.
                if (QType == "date")
                {
                    // The raw answer is appended to the shared logger, which keeps earlier
                    // entries.
                    logger.Append("\r\nAnswerText--" + Ans.ToStringSafe());
                    // The whole accumulated logger text replaces qblogans.txt in the folder named
                    // by the "filepath" app setting on every date condition. An I/O failure here
                    // goes to the catch block and is rethrown.
                    File.WriteAllText(System.Configuration.ConfigurationManager.AppSettings["filepath"].ToStringSafe() + @"\qblogans.txt", logger.ToStringSafe());
                    Ans = Ans.Replace("'", "''");
                    if (Ans.Contains('-'))
                    {
                        string[] dateans = Ans.Split('-');
                        Ans = "convert(date,'" + dateans[0] + "',103) AND convert(date,'" + dateans[1] + "',103)";
                    }
                    else
                    {
                        Ans = "convert(date,'" + Ans + "',103)";
                    }
                    if (opr == "=" || opr == "!=")
                        Ans = opr + " " + Ans;
                    else if (opr.ToLower() == "Is filled".ToLower())
                        Ans = "!= ''";
                    else if (opr.ToLower() == "Is not filled".ToLower())
                        Ans = "= ''";
                    else if (opr.ToLower() == "After".ToLower())
                        Ans = ">  " + Ans;
                    else if (opr.ToLower() == "Before".ToLower())
                        Ans = "<  " + Ans;
                    else
                    {
                        if (Ans != "")
                            Ans = opr + " " + Ans;
                    }
                }
                else if (QType == "numeric")
                {
                    if (Ans.Contains('-'))
                    {
                        if (opr == "=" || opr == "!=")
                            Ans = opr + " " + Ans;
                        else if (opr.ToLower() == "Is filled".ToLower())
                            Ans = "!= ''";
                        else if (opr.ToLower() == "Is not filled".ToLower())
                            Ans = "= ''";
                        else if (opr.ToLower() == "in list".ToLower())
                        {
                            Ans = "Between " + Ans.Replace("-", " AND ");
                        }
                        else if (opr.ToLower().Equals("not in list".ToLower()))
                        {
                            Ans = "Not Between " + Ans.Replace("-", " AND ");
                        }
                        else if (opr.ToLower() == "between")
                        {
                            Ans = "Between " + Ans.Replace("-", " AND ");
                        }
                        else if (opr.ToLower() == "not between")
                        {
                            Ans = "Not Between " + Ans.Replace("-", " AND ");
                        }
                        else
                        {
                            if (Ans != "")
                                Ans = opr + " " + Ans;
                        }
                    }
                    else
                    {
                        if (opr.ToLower().Equals("not in list".ToLower()) && categoryId.ToStringSafe() == Convert.ToInt32(PMSLIB.Enumerations.QuestionCategory.Child).ToStringSafe())
                        {
                            Ans = " not in ( " + Ans + ")";
                        }
                        else
                        {
                            Ans = "cast('" + Ans.Replace("'", "''") + "' as int)";
                            if (opr == "=" || opr == "!=")
                                Ans = opr + " " + Ans;
                            else if (opr.ToLower() == "Is filled".ToLower())
                                Ans = "!= ''";
                            else if (opr.ToLower() == "Is not filled".ToLower())
                                Ans = "= ''";
                            else if (opr.ToLower() == "in list".ToLower())
                            {
                                Ans = "= " + Ans;
                            }
                            else
                            {
                                if (Ans != "")
                                    Ans = opr + " " + Ans;
                            }
                        }
                    }
                }
                else if (QType == "multi")
                {
                    Ans = Ans.Replace("'", "''");
                    if (opr == "=" || opr == "!=")
                        Ans = opr + " '" + Ans + "'";
                    else if (opr.ToLower() == "Is filled".ToLower())
                        Ans = "!= ''";
                    else if (opr.ToLower() == "Is not filled".ToLower())
                        Ans = "= ''";
                    else if (opr.ToLower() == "In list".ToLower())
                        Ans = "= '" + Ans + "'";
                    else if (opr.ToLower() == "Not in list".ToLower())
                    {
                        Ans = " not in ( " + Ans + ")";
                    }
                    else if (opr.ToLower() == "After".ToLower())
                        Ans = ">  '" + Ans + "'";
                    else if (opr.ToLower() == "Before".ToLower())
                        Ans = "<  '" + Ans + "'";
                    else if (opr.ToLower() == "Contains".ToLower())
                        Ans = "Like  '%" + Ans + "%'";
                    else if (opr.ToLower() == "Doesn't contains".ToLower())
                        Ans = "Not Like  '%" + Ans + "%'";
                    else if (opr.ToLower() == "Contains any of".ToLower())
                        Ans = "= '" + Ans + "'";
                    else if (opr.ToLower() == "Doesn’t contains any of".ToLower())
                        Ans = "!= '" + Ans + "'";
                    else if (opr.ToLower() == "Contains all of".ToLower())
                    {
                        Ans = " in ( " + Ans + ")";
                    }
                    else if (opr.ToLower() == "Doesn’t Contains all of".ToLower())
                    {
                        Ans = " not in ( " + Ans + ")";
                    }
                    else
                    {
                        if (Ans != "")
                            Ans = opr + " '" + Ans + "'";
                    }
                }
                else
                {
                    if (Ans != "" && Ans.Contains("'"))
                    {
                        Ans = Ans.Replace("'", "''");
                    }

                    if (opr == "=" || opr == "!=")
                        Ans = opr + " '" + Ans + "'";
                    else if (opr.ToLower() == "Is filled".ToLower())
                        Ans = "!= ''";
                    else if (opr.ToLower() == "Is not filled".ToLower())
                        Ans = "= ''";
                    else if (opr.ToLower() == "In list".ToLower())
                        Ans = "= '" + Ans + "'";
                    else if (opr.ToLower() == "Not in list".ToLower())
                    {
                        Ans = "!= '" + Ans + "'";
                    }
                    else if (opr.ToLower() == "After".ToLower())
                        Ans = ">  '" + Ans + "'";
                    else if (opr.ToLower() == "Before".ToLower())
                        Ans = "<  '" + Ans + "'";
                    else if (opr.ToLower() == "Contains".ToLower())
                        Ans = "Like  '%" + Ans + "%'";
                    else if (opr.ToLower() == "Doesn't contains".ToLower())
                        Ans = "Not Like  '%" + Ans + "%'";
                    else if (opr.ToLower() == "Contains any of".ToLower())
                        Ans = "= '" + Ans + "'";
                    else if (opr.ToLower() == "Doesn’t contains any of".ToLower())
                        Ans = "!= '" + Ans + "'";
                    else if (opr.ToLower() == "Contains all of".ToLower())
                    {
                        Ans = "= '" + Ans + "'";
                    }
                    else if (opr.ToLower() == "Doesn’t Contains all of".ToLower())
                    {
                        Ans = "!= '" + Ans + "'";
                    }
                    else
                    {
                        if (Ans != "")
                            Ans = opr + " '" + Ans + "'";
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }

            return Ans;
        }

        #endregion

        #region PanelistProfilingData proc based functions
        public int PopUpProfilerPanelistProfilingDataSaveMode3(List<PanelistProfilingData> panelistProfileList, List<KeyValuePair<string, object>> list)
        {
            int result = 0;
            List<KeyValuePair<string, object>> queryList = new List<KeyValuePair<string, object>>();
            DataTable table = new DataTable();
            // Column order and types must line up with the procedure's table type, since rows are
            // added by position. QuestionId, CreatedBy and ModifiedBy are short columns, so values
            // outside the Int16 range fail when the row is added.
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("PanelistId", typeof(int));
            table.Columns.Add("QuestionId", typeof(short));
            table.Columns.Add("Answer", typeof(string));
            table.Columns.Add("CreatedBy", typeof(short));
            table.Columns.Add("CreatedDate", typeof(DateTime));
            table.Columns.Add("ModifiedBy", typeof(short));
            table.Columns.Add("ModifiedDate", typeof(DateTime));
            try
            {
                // A null list skips the database call entirely and returns 0. An empty list still
                // calls the procedure, with an empty table.
                if (panelistProfileList != null)
                {
                    if (panelistProfileList.Count > 0)
                    {
                        #region Bind datatable with panelist profiling data
                        // One row per entity is added in list order. The dates go through
                        // ToDateTimeSafe before they are stored in the DateTime columns.
                        foreach (var objPanelistProfileList in panelistProfileList)
                        {
                            table.Rows.Add(objPanelistProfileList.ID, objPanelistProfileList.PanelistId, objPanelistProfileList.QuestionId,
                                objPanelistProfileList.Answer, objPanelistProfileList.CreatedBy, objPanelistProfileList.CreatedDate.ToDateTimeSafe(),
                                objPanelistProfileList.ModifiedBy, objPanelistProfileList.ModifiedDate.ToDateTimeSafe());
                        }
                        #endregion
                    }

                    // Structured marks the DataTable as a table-valued parameter named
                    // @PanelistProfilingData.
                    var cparam = new[]
                    {
                        new SqlParameter("@PanelistProfilingData", table)
                        {
                            SqlDbType = SqlDbType.Structured
                        },
                    };

                    // @Result is output-only and is read back from the command after execution.
                    var op2 = new SqlParameter("@Result", SqlDbType.Int);
                    {
                        op2.Direction = ParameterDirection.Output;
                    }

                    SqlCommand cmd = new SqlCommand("dbo.PopUpProfilerPanelistProfilingDataSaveMode3");
                    // The timeout is 1800 seconds (30 minutes), which allows for large batches.
                    cmd.CommandTimeout = 1800;
                    // Each caller-supplied key/value pair becomes an extra procedure parameter.
                    // The keys must therefore be valid parameter names, and none may repeat
                    // @PanelistProfilingData or @Result.
                    foreach (KeyValuePair<string, object> auditEntry in list)
                    {
                        cmd.Parameters.Add(new SqlParameter(auditEntry.Key, auditEntry.Value));
                    }
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(cparam);
                    cmd.Parameters.Add(op2);
                    SqlHelper sqhelper = new SqlHelper();
                    sqhelper.ExecuteQuery(cmd);
                    // ToIntSafe converts the output value to an int, so a missing or null result
                    // becomes whatever that helper returns for it.
                    result = cmd.Parameters["@Result"].Value.ToIntSafe();
                }
            }
            catch (Exception ex)
            {
                // The failure is logged against this class's type and then swallowed, so result
                // stays 0.
                ex.Log(MethodInfo.GetCurrentMethod().DeclaringType);
            }

            return result;
        }
        /// <summary>
        /// Bind data with SP
        /// Save PanelistProfile
        /// </summary>
        public int PanelistProfileSaveMode3(List<PanelistProfilingData> panelistProfileList, List<KeyValuePair<string, object>> list)
        {
            // Works the same way as the pop-up save but calls dbo.PanelistProfilingDataSaveMode3.
            // It returns @Result, or 0 for a null list or any logged exception.
            int result = 0;
            List<KeyValuePair<string, object>> queryList = new List<KeyValuePair<string, object>>();
            DataTable table = new DataTable();
            // The columns must match the procedure's table type in order and type, because
            // Rows.Add fills them by position.
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("PanelistId", typeof(int));
            table.Columns.Add("QuestionId", typeof(short));
            table.Columns.Add("Answer", typeof(string));
            table.Columns.Add("CreatedBy", typeof(short));
            table.Columns.Add("CreatedDate", typeof(DateTime));
            table.Columns.Add("ModifiedBy", typeof(short));
            table.Columns.Add("ModifiedDate", typeof(DateTime));
            try
            {
                // A null list returns 0 without touching the database, while an empty list still
                // runs the procedure with no rows.
                if (panelistProfileList != null)
                {
                    if (panelistProfileList.Count > 0)
                    {
                        #region Bind datatable with panelist profiling data
                        foreach (var objPanelistProfileList in panelistProfileList)
                        {
                            table.Rows.Add(objPanelistProfileList.ID, objPanelistProfileList.PanelistId, objPanelistProfileList.QuestionId,
                                objPanelistProfileList.Answer, objPanelistProfileList.CreatedBy, objPanelistProfileList.CreatedDate.ToDateTimeSafe(),
                                objPanelistProfileList.ModifiedBy, objPanelistProfileList.ModifiedDate.ToDateTimeSafe());
                        }
                        #endregion
                    }

                    var cparam = new[]
                    {
                        new SqlParameter("@PanelistProfilingData", table)
                        {
                            SqlDbType = SqlDbType.Structured
                        },
                    };

                    var op2 = new SqlParameter("@Result", SqlDbType.Int);
                    {
                        op2.Direction = ParameterDirection.Output;
                    }

                    // Extra parameters from list are added first, then the table parameter, then
                    // the @Result output parameter.
                    SqlCommand cmd = new SqlCommand("dbo.PanelistProfilingDataSaveMode3");
                    cmd.CommandTimeout = 1800;
                    foreach (KeyValuePair<string, object> auditEntry in list)
                    {
                        cmd.Parameters.Add(new SqlParameter(auditEntry.Key, auditEntry.Value));
                    }
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddRange(cparam);
                    cmd.Parameters.Add(op2);
                    SqlHelper sqhelper = new SqlHelper();
                    sqhelper.ExecuteQuery(cmd);
                    result = cmd.Parameters["@Result"].Value.ToIntSafe();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller can only detect failure
                // through the 0 result.
                ExceptionLogger.Log(ex);
            }

            return result;
        }
        #endregion

        #region Final Output For Complex Expression
        /// <summary>
        /// Rewrites a condition expression so each parenthesised term such as "(Q1A$2)" becomes
        /// "Element n", numbered in order of appearance. Each term must sit directly inside its own
        /// parentheses. For example, "(Q1A$2) AND (Q2A$3)" becomes "Element 1 AND Element 2".
        /// Exceptions are logged and rethrown.
        /// </summary>
        public string GenerateFinalExpression(string finalExpression)
        {
            string finalOutput = finalExpression;
            // cou is the running element number, starting at 1 for the first term replaced.
            int cou = 1;
            try
            {
                if (finalOutput != "")
                {
                    // All spaces are removed first, so the index arithmetic below sees only the
                    // raw symbols; spacing is restored around the keywords at the end.
                    finalOutput = finalOutput.Trim().Replace(" ", "");
                    bool loopType;
                    do
                    {
                        // i is the first remaining Q, and j is the first ")" not yet hidden as
                        // '#'.
                        int i = finalOutput.IndexOf("Q");
                        int j = finalOutput.IndexOf(")");
                        // When the first ")" comes after the first Q, it closes that Q term.
                        // Tracing "(Q1A$2)AND(Q2A$3)": i=1 and j=6, so rpl is "Q1A$2". Removing
                        // index 0 and then index 5 drops both parentheses, and the replacement
                        // gives "Element 1AND(Q2A$3)".
                        if (i < j)
                        {
                            string rpl = finalOutput.Substring(i, j - i);
                            // The second Remove uses j-1 because the first Remove shifted every
                            // later character left by one. This relies on the character before the
                            // Q being "(".
                            finalOutput = finalOutput.Remove(i - 1, 1).Remove(j - 1, 1);
                            // Replace changes every copy of rpl, so a term that appears twice gets
                            // the same element number. The inserted text has no Q, so a replaced
                            // term is never found again.
                            finalOutput = finalOutput.Replace(rpl, "Element " + cou.ToString());
                            cou++;
                        }
                        else
                        {
                            // A ")" that comes before the next Q closes an outer group rather than
                            // a term. It is hidden as '#' so the next IndexOf moves past it, and
                            // it is turned back into ")" after the loop.
                            finalOutput = ReplaceChar(finalOutput, j, '#');
                        }
                        // The loop stops once no Q or no "A$" remains in the text.
                        loopType = finalOutput.Contains("Q") && finalOutput.Contains("A$");
                    } while (loopType);

                }
                // Hidden parentheses are restored, and the keywords regain spaces that the earlier
                // space removal took out. "Element" contains none of AND, OR or NOT, so it is not
                // split.
                finalOutput = finalOutput.Replace("#", ")").Replace("AND", " AND ").Replace("OR", " OR ").Replace("NOT", " NOT ");
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
                throw;
            }
            return finalOutput;
        }
        /// <summary>
        /// Returns a copy of input with the character at index replaced. An index outside the
        /// string throws IndexOutOfRangeException.
        /// </summary>
        public string ReplaceChar(string input, int index, char newChar)
        {
            char[] chars = input.ToCharArray();
            chars[index] = newChar;
            return new string(chars);
        }
        #endregion
    }
}
