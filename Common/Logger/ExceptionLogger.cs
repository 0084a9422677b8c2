/*
 * Wraps one log4net logger, chosen once in the constructor, and prefixes each error or debug entry
 * with "Class -> Function" so the log shows where it came from.
 */
using System;
using log4net;

namespace Logger
{
    /// <summary>
    /// Writes the programs' error and debug lines through log4net, under the name given.
    /// </summary>
    public class ExceptionLogger
    {
        private readonly ILog m_Log;

        public ExceptionLogger(string p_strName)
        {
            // A null or empty name falls back to "ExceptionLogger"; the logger comes from the
            // log4net repository of this class's assembly, whose configuration decides where lines
            // go.
            m_Log = LogManager.GetLogger(typeof(ExceptionLogger).Assembly, string.IsNullOrEmpty(p_strName) ? "ExceptionLogger" : p_strName);
        }

        public void LogError(string p_strClass, string p_strFunction, Exception p_Exception)
        {
            m_Log.Error(p_strClass + " -> " + p_strFunction, p_Exception);
        }

        public void LogError(string p_strClass, string p_strFunction, string p_strMessage)
        {
            m_Log.Error(p_strClass + " -> " + p_strFunction + " :: " + p_strMessage);
        }

        public void LogDebug(string p_strClass, string p_strFunction, Exception p_Exception)
        {
            m_Log.Debug(p_strClass + " -> " + p_strFunction, p_Exception);
        }

        public void LogDebug(string p_strMessage)
        {
            m_Log.Debug(p_strMessage);
        }
    }
}
