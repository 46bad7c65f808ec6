namespace PMSBL.Entity
{
    /// <summary>
    /// Same members as DocumentaryLibrary. The two types are separate and cannot be assigned to
    /// each other.
    /// </summary>
    public class DocumentsLibrary : BaseEntity
    {

        int _ID;
        string _DocumentsLink;

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Gets or sets the documents link.
        /// </summary>
        /// <value>The documents link.</value>
        public string DocumentsLink
        {
            get { return _DocumentsLink; }
            set { _DocumentsLink = value; }
        }

    }

}
