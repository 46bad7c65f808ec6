/*
 * Holds a tool's ID and name behind plain properties. The ID defaults to 0 and the name to null.
 */
namespace PMSBL.Entity
{
    #region Tool Entity

    public class Tool : BaseEntity
    {
        private int _ToolID;
        private string _ToolName;
      
        public int ToolID
        {
            get { return _ToolID; }
            set { _ToolID = value; }
        }

        public string ToolName
        {
            get { return _ToolName; }
            set { _ToolName = value; }
        }
        
    }
    #endregion
}
