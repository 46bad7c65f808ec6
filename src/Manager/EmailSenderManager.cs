namespace PMSBL.Manager
{
    using PMSBL.Entity;
    using PMSLIB;
    using PMSDAL;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.Generic;

    /// <summary>
    /// Sender lookups go through one procedure, dbo.EmailSenderGet, and each lookup sends only the
    /// filter it was given.
    /// </summary>
    public class EmailSenderManager : BaseParentChildEntity<EmailSender>
    {
        #region Methods

        #region Email Sender
        /// <summary>
        /// Function for Email Sender Get.
        /// </summary>
        public List<EmailSender> EmailSenderGet()
        {
            this.AppendGetSetAfterProcName = true;
            return this.Get();
        }

        /// <summary>
        /// Function for Get Email Sender By ID, Name or Email and to check email exists or not
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<EmailSender> EmailSenderGet(List<KeyValuePair<string, object>> list)
        {
            // The pairs in the list are passed to the base Get as procedure filters, for example
            // by ID, name or email when checking whether an email already exists.
            this.AppendGetSetAfterProcName = true;
            return this.Get(list);
        }

        /// <summary>
        /// Function for Email Sender Get By ID.
        /// </summary>
        /// <param name="ID">The Criteria as input on which to get the EmailSender</param>
        /// <returns>A EmailSender list</returns>
        public EmailSender GetBySenderID(string ID)
        {
            SqlHelper sqlHelper = new SqlHelper();
            EmailSender emailSenderList = null;
            SqlCommand cmd = new SqlCommand("dbo.EmailSenderGet");
            cmd.CommandType = CommandType.StoredProcedure;
            // A null ID adds no parameter, so the procedure runs unfiltered and the first row
            // returned is taken.
            if (ID != null)
            {
                cmd.Parameters.Add(new SqlParameter("@ID", ID));
            }
            DataTable dt = sqlHelper.GetDataTable(cmd);
            // Only the first row is mapped; when no rows come back the result is null, so callers
            // must check for null.
            if (dt != null && dt.Rows.Count > 0)
            {
                //Updating Fields
                emailSenderList = dt.Rows[0].ConvertToEntity<EmailSender>();
            }

            return emailSenderList;
        }

        /// <summary>
        /// Function for Email Sender Get By Sender Name.
        /// </summary>
        /// <param name="SenderName">The Criteria as input on which to get the EmailSender</param>
        /// <returns>A EmailSender list</returns>
        public EmailSender GetBySenderName(string SenderName)
        {
            SqlHelper sqlHelper = new SqlHelper();
            EmailSender emailSenderList = null;
            SqlCommand cmd = new SqlCommand("dbo.EmailSenderGet");
            cmd.CommandType = CommandType.StoredProcedure;
            // A null name sends no filter, so this returns whichever sender the procedure lists
            // first.
            if (SenderName != null)
            {
                cmd.Parameters.Add(new SqlParameter("@SenderName", SenderName));
            }
            DataTable dt = sqlHelper.GetDataTable(cmd);
            if (dt != null && dt.Rows.Count > 0)
            {
                //Updating Fields
                emailSenderList = dt.Rows[0].ConvertToEntity<EmailSender>();
            }

            return emailSenderList;
        }

        /// <summary>
        /// Function for Email Sender Get By Sender Email.
        /// </summary>
        /// <param name="SenderEmail">The Email which are used to search</param>
        /// <returns>A EmailSender list</returns>
        public EmailSender GetByEmail(string SenderEmail)
        {
            SqlHelper sqlHelper = new SqlHelper();
            EmailSender emailSenderList = null;
            SqlCommand cmd = new SqlCommand("dbo.EmailSenderGet");
            cmd.CommandType = CommandType.StoredProcedure;
            // A null email sends no filter, so this returns whichever sender the procedure lists
            // first rather than null.
            if (SenderEmail != null)
            {
                cmd.Parameters.Add(new SqlParameter("@SenderEmail", SenderEmail));
            }
            DataTable dt = sqlHelper.GetDataTable(cmd);
            // Any further matching rows are ignored, so duplicate emails surface only as the first
            // one.
            if (dt != null && dt.Rows.Count > 0)
            {
                //Updating Fields
                emailSenderList = dt.Rows[0].ConvertToEntity<EmailSender>();
            }

            return emailSenderList;
        }

        #endregion Email Sender

        #endregion Methods

    }
}
