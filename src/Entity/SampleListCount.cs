/*
 * Pairs a list of string key/value pairs with a panelist count.
 */
using System.Collections.Generic;



namespace PMSBL.Entity
{
    public class SampleListCount
    {
        public List<KeyValuePair<string, string>> projectsampleList { get; set; }
        public int PanelistCount { get; set; }

       
    }
}
