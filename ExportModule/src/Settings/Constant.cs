namespace ExportModule.Settings
{
    /// <summary>
    /// Values shared by the export settings pages.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// Set while a settings page holds a value the export must not run with (e.g. an invalid date range).
        /// </summary>
        public static bool m_IsInvalidSettings;
        public static string m_Product = "Export";
    }
}
