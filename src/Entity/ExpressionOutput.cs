/*
 * Serializable record carrying an expression element's ID, text, question ID and category, with a
 * panelist count, a list of panelist IDs and a list of DataRows.
 */
using System;
using System.Collections.Generic;
using PMSBL.Entity;
using System.Transactions;
using System.Data;
using System.Collections.Concurrent;

namespace PMSBL.Entity
{
    [Serializable]
    public class ExpressionOutput
    {
        public int ElementId { get; set; }
        public String ExpressionText { get; set; }
        public string ExpressionIdText { get; set; }
        public String QuestionId { get; set; }
        public string Questioncategory { get; set; }
        /// <summary>
        /// PanelistCount is stored separately and not derived from either list, so it can differ
        /// from their lengths.
        /// </summary>
        public int PanelistCount { get; set; }
        public List<int> PanelistIds { get; set; }
        public List<DataRow> Panelists { get; set; }
    }
}
