/*
 * Serializable theme record holding HTML fragments for header, side bars and footer, plus a URL,
 * names, language and type. ThemeId is separate from the inherited ID, and the IsDefault bool and
 * Default string are independent properties.
 */
using System;

namespace PMSBL.Entity
{
    [Serializable]
    public class CampaignTheme : BaseEntity
    {
        public int ThemeId { get; set; }
        public byte Type { get; set; }
        public int LanguageId { get; set; }
        public string LanguageName { get; set; }
        public string HeaderHTML { get; set; }
        public string RightbarHTML { get; set; }
        public string LefttbarHTML { get; set; }
        public string FooterHTML { get; set; }
        public string ThemeURL { get; set; }
        public string ThemeName { get; set; }
        public bool IsDefault { get; set; }
        public string Default { get; set; }
        public string ThemeNameWithID { get; set; }
        public string ThemeType { get; set; }
    }
}
