/*
 * Holds one step: its ID and name, the URLs for its selected and unselected states, the control
 * and method names it refers to, and a completion flag.
 */
using System;
using System.Web;
namespace PMSBL.Entity
{
    #region USERMANAGEMENT Entity

    [Serializable]
    public class Step
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string SelectedUrl { get; set; }
        public string UnSelectedUrl { get; set; }
        public string ControlName { get; set; }
        public string MethodName { get; set; }
        public bool CompletionStatus { get; set; }
    }
    #endregion
}
