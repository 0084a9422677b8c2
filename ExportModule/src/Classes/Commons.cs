using TORTEZA.Writer.SysWriterCommon;
using ExportModule.Settings;
using SYSLocalLibrary;
using System.Windows.Forms;

// Commons stores the application wide commonly used global values.
namespace ExportModule.Classes.Commons
{
        /// <summary>
        /// Provides access to the objects created in the application.
        /// </summary>
        public class ClassObjects
        {
            /// <summary>
            /// Provides access to the resource string manager for the application domain.
            /// </summary>
            public static ClassResourceManager ResourceStrManager;
        }

        /// <summary>
        /// Provides access to the strings defined in this application.
        /// </summary>
        public class Strings
        {
            /// <summary>
            /// Gets or sets the language in which this application should display all its string contents.
            /// </summary>
            public static string AppLanguage = "en-US";
        }
}
