/*
 * Defines the data passed between the mail indexing code and its worker threads, plus the
 * constants and counters shared across the program. ThreadPoolData carries one attachment or
 * embedded-file job, and IndexPoolData carries one document to be indexed together with its
 * fields, dates and attachment fields. Both can share a WorkerCounter through objWorkerCounter,
 * and a flag on each says whether that counter should be decremented. MessageClass is a static
 * holder of Lucene field names, storage folder names, metadata keys, stop words, extension lists,
 * thread-pool sizes and running totals, all as mutable static fields. Language groups the three
 * IndexClass objects and the Analyzer used for one language.
 */
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.IO;

using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Miscellaneous;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.QueryParsers;
using System.Resources;

using PrinoVex.ISearch;
using AttachField = PrinoVex.ISearch.ISearch.AttachField;
using IndexType = PrinoVex.ISearch.ISearch.IndexType;

using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System.Diagnostics.Contracts;



namespace PrinoVex.ISearch.EMLSearch
{
    /// <summary>
    /// This class contains the information about the task to be executed by thread pool
    /// </summary>
    class ThreadPoolData
    {
        /// <summary>
        /// Starts as an empty string rather than null, so string operations on it work before a
        /// name is assigned.
        /// </summary>
        internal string attachmentFileName = "";
        internal AttachField attachmentFields;
        internal object Id;
        internal ArrayList arrFileMetaData;
        internal string hashcode;
        internal string embeddedFilePath;
        internal string FolderID;
        internal string AttachFolderPath;
        /// <summary>
        /// Defaults to false, so objWorkerCounter is not decremented for this job unless a caller
        /// sets the flag.
        /// </summary>
        internal bool blDecrementWorkerCounter = false;
        internal bool isEmbedded = false;
        /// <summary>
        /// Defaults to true, so a job is indexed unless a caller turns this off.
        /// </summary>
        internal bool IsDoIndexing = true;
        internal WorkerCounter objWorkerCounter;
        internal Hashtable attachmentHT;
        internal bool DecrementAttachmentTHCount = false;
        /// <summary>
        /// Constructor
        /// </summary>
        public ThreadPoolData()
        {

        }
    }
    /// <summary>
    /// This class contains the information about the indexing task to be executed by thread pool
    /// </summary>
    class IndexPoolData
    {        
        internal string FilePath;
        internal Hashtable Fields;        
        internal object Id;
        internal Hashtable datetimeHT;        
        internal AttachField[] AttachmentFieldObj;
        internal WorkerCounter objWorkerCounter;
        internal bool blDecrementWorkerCounter = false;
        internal string FolderID;
        /// <summary>
        /// Defaults to false, and SearchableFieldNames is not initialized here, so it stays null
        /// until a caller assigns a list.
        /// </summary>
        internal bool ConcatAllSearchableFieldsIntoNewField = false;        
        internal List<string> SearchableFieldNames;
        internal string AttachFolderPath;
        internal Dictionary<string, IndexType> p_FieldNamesAndItsIndexType;
        internal MessageClass.Language m_objLanguages;
        /// <summary>
        /// Constructor
        /// </summary>
        public IndexPoolData()
        {

        }
    }
    
    /// <summary>
    /// This class contains variables which will be used commonly all over the sourecode
    /// </summary>
    static class MessageClass
    {
        /// <summary>
        /// Every part of the code logs through this one static logger, since it is created once
        /// when MessageClass is first used.
        /// </summary>
        internal static log4net.ILog ObjLogger = LogManager.GetLogger("");
        internal static long IndexFolderLen = 50;
        internal static long MergeIndexFolderLen = 900;
        internal static string IndexFolderName = "CDTIndex";
        internal static string MergedIndexFolderName = "MergedCDTIndex";
        internal static string DocContent = "EML";
        internal static string AttachmentContent = "ATTACHMENT";
        internal static string AttachmentExt = "ATTACHMENT_EXT";
        internal static string LocalDate = "LOCALDATE";
        internal static string DocID = "DocId";
        internal static string DocIndex = "IndexNo";
        internal static string FilePath = "FilePath";
        internal static string EMLHashCode = "EMLHashCode";
        internal static string MailID = "m_strMailID";
        internal static string FolderID = "m_strFolderID";
        internal static string MD5 = "MD5";
        internal static string ItemType = "ItemType";
        internal static string AttachmentFolder = "AttachmentStorage";
        internal static string MailFolderName = "MailStorage";
        internal static string CalendarFolderName = "CalendarStorage";
        internal static string TempFolder = @"TempFolder";

        /// <summary>
        /// Holds 29 metadata keys in one comma-separated string. Some keys contain spaces or
        /// parentheses, such as "character count (w/spaces)" and "editing time (mins)", so any
        /// split must be on commas only and never on whitespace.
        /// </summary>
        internal static string FileMetaData = "title,author,subject,company,comments,application,version,category,keywords,manager," +
                                      "last author,word count,page count,paragraph count,line count,character count," +
                                      "character count (w/spaces),byte count,presentation format,slide count,note count,hidden slides," +
                                      "multimedia clips,date created,date last printed,date last saved,editing time (mins),revision,isshared";

        /// <summary>
        /// A fixed array of 35 common English words; the array is static and writable, so any
        /// change to its elements is seen by all code that reads it.
        /// </summary>
        internal static string[] EnglishStopWords = new string[]{"I", "a", "an", "and", "are", "as", "at", "be", "but", "by",
                                                                    "for", "if", "in", "into", "is", "it",
                                                                    "if", "no", "not", "of", "on", "or", "such",
                                                                    "that", "the", "their", "then", "there", "these",
                                                                    "they", "this", "to", "was", "will", "with"};

        /// <summary>
        /// Extensions are listed in lowercase with a leading dot and separated by commas. Despite
        /// the name, the list also covers audio, video, executable, library, drawing and signature
        /// types.
        /// </summary>
        internal static string ImagesExt = ".jpeg,.tiff,.gif,.jpg,.png,.bmp,.jfif,.mp3,.dat,.exe,.dll,.dwg,.p7s,.wmv";

        /// <summary>
        /// These three suffixes all begin with an underscore and set the mail, attachment and
        /// calendar folder IDs apart.
        /// </summary>
        internal static string MailFolderID = "_Email";
        internal static string AttachFolderID = "_Attachment";
        internal static string CalendarFolderID = "_Calendar";

        internal static bool IsDeleteAttachFile = true;

        internal static bool IsCreateUnsupported_Attach = false;

        //Setting thread pool variable to their default values
        internal static int MAX_THREADS = 50;
        internal static int PAUSE_COUNT = 25;
        internal static int RESUME_COUNT = 5;
        internal static int IndexMergeCnt = 10;
        /// <summary>
        /// The three totals start at zero and are plain static ints; nothing shown here resets them
        /// between runs.
        /// </summary>
        internal static int MailsIndexed = 0;
        internal static int AttachmentsIndexed = 0;
        internal static int CalendarIndexed = 0;

        /// <summary>
        /// Holds language specific information
        /// </summary>
        internal class SearchLanguages
        {
            /// <summary>
            /// Computed once, when the type is first used, from the folder of the running assembly.
            /// For example, an assembly in /app/bin gives /app/bin/XML/SearchLanguages.xml.
            /// </summary>
            internal static string XML_File_PATH = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "XML", "SearchLanguages.xml");
        }
        /// <summary>
        /// Class to hold language details.
        /// </summary>
        internal class Language
        {
            internal string m_strName;
            internal string m_strDisplayName;
            internal string m_strIndexFolderName;
            /// <summary>
            /// Each language keeps separate IndexClass objects for mail, attachments and calendar
            /// items; all three stay null until assigned.
            /// </summary>
            internal IndexClass m_objIndexMailClass;
            internal IndexClass m_objIndexAttachClass;
            internal IndexClass m_objIndexCalendarClass;
            internal bool m_blUseForSearching;
            internal Analyzer m_Analyzer;

            /// <summary>
            /// Only the three name strings are set to empty. The IndexClass references and
            /// m_Analyzer stay null and m_blUseForSearching stays false until a caller sets them.
            /// </summary>
            public Language()
            {
                m_strName = "";
                m_strDisplayName = "";
                m_strIndexFolderName = "";
            }
        }
        /// <summary>
        /// Class to store language list.
        /// </summary>
        internal class Languages
        {
        }
    }
}
