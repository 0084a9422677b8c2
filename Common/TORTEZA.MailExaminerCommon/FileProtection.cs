using System;
using System.IO;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Reads the programs' XML data files. They ship as plain XML, so the text is returned as it
    /// is read; nothing is decoded.
    /// </summary>
    public class FileProtection
    {
        /// <summary>
        /// Returns the XML text of the file; throws when the file cannot be read.
        /// </summary>
        public string DecryptXMLFile(string p_strFilePath)
        {
            return File.ReadAllText(p_strFilePath);
        }
    }
}
