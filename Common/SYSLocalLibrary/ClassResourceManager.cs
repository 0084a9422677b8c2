using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace SYSLocalLibrary
{
    /// <summary>
    /// Gives the localised strings of a resource file by key and culture name, English when the culture has none.
    /// </summary>
    public class ClassResourceManager
    {
        private static string f_Language = "en-US";
        private readonly ResourceManager m_ResourceManager;

        /// <summary>The default culture name, used when a caller names none.</summary>
        public static string setLanguage
        {
            set { f_Language = value; }
        }

        public ClassResourceManager(string p_strBaseName, Assembly p_Assembly)
        {
            m_ResourceManager = new ResourceManager(p_strBaseName, p_Assembly);
        }

        public string GetString(string p_strKey, string p_strLanguage)
        {
            CultureInfo l_Culture = new CultureInfo(string.IsNullOrEmpty(p_strLanguage) ? f_Language : p_strLanguage);
            return m_ResourceManager.GetString(p_strKey, l_Culture) ?? m_ResourceManager.GetString(p_strKey, CultureInfo.InvariantCulture);
        }
    }
}
