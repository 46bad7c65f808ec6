namespace PMSBL.Entity
{
    /// <summary>
    /// Holds a document library link. It has the same shape as DocumentsLibrary, so a change to one
    /// does not carry over to the other.
    /// </summary>
    public class DocumentaryLibrary : BaseEntity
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
