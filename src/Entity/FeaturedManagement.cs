/*
 * A question entry with an enabled flag, and a grid wrapper holding a list of such entries.
 */
using System.Collections.Generic;

namespace PMSBL.Entity
{
    public class FeaturedManagement
    {
        public int ID { get; set; }
        public string QuestionName { get; set; }
        public string QuestionCategory { get; set; }
        public bool IsEnabled { get; set; }

    }

    public class GridOutput
    {
        public List<FeaturedManagement> GridList { get; set; }
        /// <summary>
        /// GridCount is set separately from GridList and is not computed from it.
        /// </summary>
        public int GridCount { get; set; }
    }
}
