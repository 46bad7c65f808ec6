/*
 * Two serializable records: an FAQ question and answer tagged with category, market and language
 * IDs, and an FAQ category with its language ID.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class FAQ : BaseEntity
    {
        public Int16 FAQCategoryId { get; set; }
        public Int16 MarketId { get; set; }
        public Int16 LanguageId { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
    }

    [Serializable]
    public class FAQCategory : BaseEntity
    {
        public string Category { get; set; }
        public Int16 LanguageId { get; set; }
    }
}
