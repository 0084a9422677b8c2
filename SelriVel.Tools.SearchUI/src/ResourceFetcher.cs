using System;

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// Gives the UI text for a key in the language stored in MessageClass, through the local
    /// library the host handed to the search control. Never throws: a missing library or key
    /// gives an empty string.
    /// </summary>
    internal static class ResourceFetcher
    {
        private const string CLASS_NAME = "ResourceFetcher";

        internal static string GetString(string p_strKey)
        {
            return GetStringValue(p_strKey);
        }

        internal static string GetStringValue(string p_strKey)
        {
            string l_strValue = null;
            try
            {
                if (MessageClass.m_objLocalLibrary != null)
                {
                    l_strValue = MessageClass.m_objLocalLibrary.GetString(p_strKey, MessageClass.SELECTED_LANGUAGE);
                }
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "GetStringValue", ex);
            }
            return l_strValue ?? string.Empty;
        }
    }
}
