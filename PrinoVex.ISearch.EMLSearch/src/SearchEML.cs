/*
 * Runs searches over a mail index by driving a SearchClass. Search picks either a shared
 * SearchClass kept in m_SearchClass (when ThreadSafe is false) or a fresh one that is not kept
 * (when ThreadSafe is true). It then decides whether attachments are included, flags whether the
 * filter values are pure ASCII, and delegates to SearchDocument. GetResults and
 * GetHighlightedToken always use the shared instance, so a non-thread-safe Search must run first.
 * The file also declares interop structs, enums and the COM IFilter interface that describe text
 * chunks pulled from documents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using PrinoVex.ISearch.EMLSearch;
using SearchFilterItem = PrinoVex.ISearch.ISearch.SearchFilterItem;
using MessagingItemType = PrinoVex.ISearch.ISearch.MessagingItemType;




namespace PrinoVex.ISearch.EMLSearch
    
{
    /// <summary>
    /// Thin wrapper that owns one reusable SearchClass and records the index root passed to the
    /// latest Search.
    /// </summary>
    internal class SearchEML
    {
        #region Private Variables
        /// <summary>
        /// Prefix for every log message written by this class.
        /// </summary>
        private string m_ClassName;

        private string m_IndexFolderPath;

        #endregion Private Variables
        /// <summary>
        /// Set only by a Search call whose ThreadSafe flag is false, and reused by all later calls,
        /// including GetResults and GetHighlightedToken.
        /// </summary>
        SearchClass m_SearchClass;

        #region Constructor

        public SearchEML()
        {
            m_ClassName = "SearchEML";
        }

        #endregion Constructor

        #region Internal Methods 

        /// <summary>
        /// Has no catch, so it throws if m_SearchClass was never set by a non-thread-safe Search.
        /// </summary>
        internal List<ISearch.Result> GetResults(GetResultsParams p_GetResultsParams)
        {
            return m_SearchClass.GetResults(p_GetResultsParams);
        }

        /// <summary>
        /// Returns null when any step throws; the exception is logged rather than rethrown.
        /// </summary>
        internal SearchReturnTypeParams Search(SearchParams p_SearchParams)
        {            
            bool blSearchAttachment = false;
            // Only the attachment item type turns the flag on here; for other types, the
            // message-class filter loop below can still turn it on.
            switch (p_SearchParams.itemType)
            {
                case MessagingItemType.MSGL_ATTACHMENT:
                    blSearchAttachment = true;
                    break;
            }
            
            SearchClass objSearchClass;
            ISearch.Filter[] ObjFilter = null;
            SearchReturnTypeParams objSearchReturnTypeParams = null;
            try
            {
                m_IndexFolderPath = p_SearchParams.IndexPath;
                // A thread-safe call gets its own SearchClass and leaves m_SearchClass untouched,
                // so calls on the shared instance won't see this search.
                if (!p_SearchParams.ThreadSafe)
                {

                    if (m_SearchClass == null)
                    {
                        objSearchClass = new SearchClass();
                        m_SearchClass = objSearchClass;

                    }
                    else
                    {
                        objSearchClass = m_SearchClass;
                    }
                }
                else
                {
                    objSearchClass = new SearchClass();
                }
                if (p_SearchParams.DicFilterObj != null)
                {
                    if (p_SearchParams.DicFilterObj.Count > 0)
                    {
                        // Only the SPL_MESSAGECLASS entry is read, so other filter entries affect
                        // neither the attachment flag nor the language check.
                        if (p_SearchParams.DicFilterObj[SearchFilterItem.SPL_MESSAGECLASS] != null)
                        {
                            ObjFilter = p_SearchParams.DicFilterObj[SearchFilterItem.SPL_MESSAGECLASS];

                        }
                    }
                }



                if ((ObjFilter != null) && (ObjFilter.Length > 0))
                {
                    for (int i = 0; i < ObjFilter.Length ; i++)
                    {
                        if (ObjFilter[i] != null)
                        {
                            // The match ignores case because both sides are upper-cased:
                            // "attachment" and "Attachment_Not_Analyzed" both match. The loop
                            // stops at the first match and can only turn the flag on, never off.
                            if (ObjFilter[i].Operand1 != null)
                            {
                                //Check whether the MessageClass Contains the Attachment or not in Parameter List 
                                if ((ObjFilter[i].Operand1.ToString().ToUpper() == "ATTACHMENT") || (ObjFilter[i].Operand1.ToString().ToUpper() == "ATTACHMENT_NOT_ANALYZED".ToUpper()))
                                {
                                    blSearchAttachment = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // With no message-class filter, ObjFilter is null and this evaluates to true.
                objSearchClass.m_blEnglishLanguageTokens = IsAllEnglishLanguageTokens(ObjFilter);
                //Based on Search Parameters. Search the Index


                objSearchReturnTypeParams = objSearchClass.SearchDocument(p_SearchParams,blSearchAttachment);
                
            }
            catch (Exception exec)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> IndexEml ->" + exec.StackTrace + exec.Message);
            }
            return objSearchReturnTypeParams;
        }
 
        /// <summary>
        /// Returns an empty string if the shared SearchClass throws or is still null.
        /// </summary>
        internal string GetHighlightedToken(string body, ISearch.MessagingItemType ItemType)
        {
            string returnType = "";
            try
            {
                returnType = m_SearchClass.GetHighlightedToken(body, ItemType);
            }
            catch (Exception ec)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->GetHighlightedToken" + ec.StackTrace + ec.Message);
            }
            return returnType;              
        }

        /// <summary>
        /// Returns true when no filter's Operand2 contains a character above 0x7F. For example,
        /// "cafe" leaves it true, while "café" makes it false because é is U+00E9. A null or empty
        /// array gives true. A null element or Operand2 throws, and the error is logged. At that
        /// point the result is still true, because any false value has already ended the loop.
        /// </summary>
        internal bool IsAllEnglishLanguageTokens(ISearch.Filter[] p_ObjFilter)
        {
            bool ReturnValue = true;
            string sFunName = "IsAllEnglishLanguageTokens";
            // Matches any single character outside the 7-bit ASCII range.
            Regex objRegex = new Regex(@"[^\x00-\x7F]");
            try
            {

                if (p_ObjFilter != null && p_ObjFilter.Length != 0)
                    for (int i = 0; i < p_ObjFilter.Length; ++i)
                    {
                        if (objRegex.Matches(p_ObjFilter[i].Operand2.ToString()).Count > 0)
                        {
                            ReturnValue = false;
                            break;
                        }
                        else
                            ReturnValue = true;
                    }
            }
            catch (Exception exec)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->" + sFunName + exec.StackTrace + exec.Message);
            }
            return ReturnValue;
        }
        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Returns the EMl index search path
        /// </summary>
        /// <returns></returns>
        private string getEMLFolderPath()
        {
            // Uses the index root stored by the most recent Search; it is null until Search has
            // run.
            return Path.Combine(m_IndexFolderPath, MessageClass.MailFolderName);
        }

        /// <summary>
        /// Returns the Calender index search path
        /// </summary>
        /// <returns></returns>
        private string GetCalendarFolderPath()
        {
            // Same dependency on m_IndexFolderPath as the mail path, joined with the calendar
            // folder name.
            return Path.Combine(m_IndexFolderPath, MessageClass.CalendarFolderName);
        }

        /// <summary>
        /// Returns the attachemnts index search path
        /// </summary>
        /// <returns></returns>
        private string getAttachmentFolderPath()
        {
            // Same dependency on m_IndexFolderPath, joined with the attachment folder name.
            return Path.Combine(m_IndexFolderPath, MessageClass.AttachmentFolder);
        }

        #endregion Private Methods
    }

    #region StructUtility New
    /// <summary>
    /// FullPropSpec
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FULLPROPSPEC
    {
        /// <summary>
        /// Names a property by its property-set GUID plus the PROPSPEC inside that set.
        /// </summary>
        public Guid guidPropSet;
        public PROPSPEC psProperty;
    }

    /// <summary>
    /// ulKind tells which field identifies the property: in the Windows PROPSPEC, 0 means the
    /// lpwstr name and 1 means the numeric propid.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PROPSPEC
    {
        public uint ulKind;
        public uint propid;
        public IntPtr lpwstr;
    }

    /// <summary>
    /// Filled by IFilter.GetChunk to describe the current chunk. The sequential layout, 4-byte
    /// packing and U4 enums make it match the native structure field for field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
    public struct STAT_CHUNK
    {
        public uint idChunk;                                //  Chunk identifier

        [MarshalAs(UnmanagedType.U4)]
        public CHUNK_BREAKTYPE breakType;                   //  Break type at end of the chunk
        [MarshalAs(UnmanagedType.U4)]
        public CHUNKSTATE flags;                            //  Flags

        public uint locale;

        [MarshalAs(UnmanagedType.Struct)]
        public FULLPROPSPEC attribute;
        public uint idChunkSource;                          //  Source of this chunk
        public uint cwcStartSource;                         //  Character offset in source chunk
        public uint cwcLenSource;                           //  Number of chars in the source chunk
    }

    /// <summary>
    /// Identifies a span of characters inside a chunk, and is passed to BindRegion.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 4)]
    public struct FILTERREGION
    {
        public uint idChunk;                                //  Chunk identifier
        public uint cwcStart;                               //  Char offset in source chunk
        public uint cwcExtent;                              //  Number of chars in the source chunk
    }
    #endregion StructUtility New

    #region Enumerations
    /// <summary>
    /// Says what kind of break ends a chunk: none, end of word, sentence, paragraph or chapter.
    /// </summary>
    public enum CHUNK_BREAKTYPE
    {
        CHUNK_NO_BREAK = 0,
        CHUNK_EOW = 1,
        CHUNK_EOS = 2,
        CHUNK_EOP = 3,
        CHUNK_EOC = 4
    }
    /// <summary>
    /// Labels four index categories; three of them match the mail, calendar and attachment folder
    /// helpers.
    /// </summary>
    enum SearchDocument
    {
        Mail = 0,
        Calendar = 1,
        Attachment = 2,
        Contact = 3
    }


    /// <summary>
    /// Says whether a chunk carries text (read with GetText) or a property value (read with
    /// GetValue); the values can be combined.
    /// </summary>
    [Flags]
    public enum CHUNKSTATE
    {
        CHUNK_TEXT = 0x1,
        CHUNK_VALUE = 0x2,
        CHUNK_FILTER_OWNED_VALUE = 0x4
    }

    /// <summary>
    /// Bit flags combined and passed to IFilter.Init to control how text is normalised and which
    /// attributes are returned.
    /// </summary>
    [Flags]
    public enum IFILTER_INIT : uint
    {
        NONE = 0,
        CANON_PARAGRAPHS = 1,
        HARD_LINE_BREAKS = 2,
        CANON_HYPHENS = 4,
        CANON_SPACES = 8,
        APPLY_INDEX_ATTRIBUTES = 0x10,
        APPLY_CRAWL_ATTRIBUTES = 0x100,
        APPLY_OTHER_ATTRIBUTES = 0x20,
        INDEXING_ONLY = 0x40,
        SEARCH_LINKS = 0x80,
        FILTER_OWNED_VALUE_OK = 0x200
    }
    #endregion Enumerations


    /// <summary>
    /// The GUID is the standard Windows IFilter interface ID. Methods must stay in this exact order
    /// because COM calls them by vtable slot.
    /// </summary>
    [Guid("89BCB740-6119-101A-BCB7-00DD010655AF"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IFilter
    {
        [PreserveSig]
        int Init([MarshalAs(UnmanagedType.U4)] IFILTER_INIT grfFlags,
            uint cAttributes, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
                FULLPROPSPEC[] aAttributes, ref uint pdwFlags);

        [PreserveSig]
        int GetChunk(out STAT_CHUNK pStat);

        /// <summary>
        /// pcwcBuffer goes in as the buffer capacity in characters and comes back as the number of
        /// characters written.
        /// </summary>
        [PreserveSig]
        int GetText(ref uint pcwcBuffer, [MarshalAs(UnmanagedType.LPWStr)]
                StringBuilder buffer);

        /// <summary>
        /// Without PreserveSig, a failing HRESULT from this call or BindRegion is raised as an
        /// exception instead of being returned.
        /// </summary>
        void GetValue(ref UIntPtr ppPropValue);

        void BindRegion([MarshalAs(UnmanagedType.Struct)] FILTERREGION origPos
        , ref Guid riid, ref UIntPtr ppunk);
    }
}
