using System.Xml;

namespace ExportModule.Settings
{
    /// <summary>
    /// The export settings XML (ExportSettings.xml) and the attribute names its nodes are read by.
    /// </summary>
    public static class XMLDoc
    {
        public static string m_strAttribName = "Name";
        public static string m_strAttribValue = "Value";
        public static string m_strAttribDisplayName = "DisplayName";
        public static string m_strAttribDisplayValue = "DisplayValue";
        public static string m_strAttribBackColor = "BackColor";
        public static string m_strAttribForeColor = "ForeColor";
        public static string m_strAttribFont = "Font";
        public static string m_strSameDates = "SameDates";

        /// <summary>
        /// The whole export settings document, loaded by ExportOptionView.
        /// </summary>
        public static XmlDocument m_xmlDoc;
    }
}
