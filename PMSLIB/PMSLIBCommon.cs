namespace System
{
    /// <summary>
    /// Settings shared across the application, filled by SettingsManager and the mail code.
    /// Strings start empty, as callers compare them with string.Empty.
    /// </summary>
    public static class PMSLIBCommon
    {
        public static string AdminEmail { get; set; } = string.Empty;
        public static string EnableAutherization { get; set; } = string.Empty;
        public static string ShowErrorPage { get; set; } = string.Empty;
        public static string PanelStationMailSetting { get; set; } = string.Empty;
        public static string TestMailSetting { get; set; } = string.Empty;
        public static string InterlAppMailSetting { get; set; } = string.Empty;
        public static bool UseTestMailSetting { get; set; }
        public static bool Localization { get; set; }
        public static bool EnableMarketListCaching { get; set; }
        public static bool EnableQuestionListCaching { get; set; }
    }
}
