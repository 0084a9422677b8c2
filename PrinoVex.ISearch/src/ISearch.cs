/*
 * Defines the abstract contract that a search engine implements. A subclass builds an index
 * through CreateIndex, one of the Index overloads and CloseIndex, which all take a WorkerCounter,
 * then answers queries through Search and GetResult. Progress and requests go back to the host as
 * events, which subclasses can only fire through the protected Raise helpers. Nested enums and
 * data classes supply the modes, item types, filters and results passed across that boundary.
 * Several enums hold separate groups of names, each group numbered on from the last.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PrinoVex.ISearch
{
    public abstract class ISearch
    {
        public bool HasResult = false; 
        /// <summary>
        /// SearchFactory.GetSearcher sets this right after construction to the folder it is given;
        /// CreateIndex and SearchParams each also carry their own index path.
        /// </summary>
        public string IndexPath = ""; 
        /// <summary>
        /// These are compile-time constants, so their values are copied into every assembly that
        /// uses them; changing one means rebuilding those callers as well.
        /// </summary>
        public const string FIELD_ALL = "All";
        public const string FIELD_ALL_NOT_ANALYSED = "AllNotAnalyzed";
        public const string AttachmentContent_Not_Analyzed = "ATTACHMENT_NOT_ANALYZED";
        
        #region Delegates

        public delegate void FileIndexed(string p_strFilePath);
        public delegate void IndexComplete(string f_ID, string f_FilePath);
        public delegate void AttachmentCreated(AttachmentCreatedParam p_objParam);
        public delegate void PauseIndex();
        public delegate void ResumeIndex();
        /// <summary>
        /// Unlike the other delegates this one returns a value, so the host can hand data back for
        /// the tag it receives.
        /// </summary>
        public delegate object GetIndexAttachmentData(object SelectedAttachmentTag);
        public delegate void ReadytToIndex();
        
        #endregion

        #region Events

        /// <summary>
        /// Field-like events can only be invoked inside ISearch itself, so derived engines fire
        /// them through the protected Raise methods below.
        /// </summary>
        public event FileIndexed eventFileIndexed;
        public event IndexComplete eventIndexComplete;
        public event AttachmentCreated eventAttachmentCreated; 
        public event PauseIndex eventPauseIndex;
        public event ResumeIndex eventResumeIndex;
        public event GetIndexAttachmentData EventGetIndexAttachmentData; 
        public event ReadytToIndex eventReadytToIndex;

        /// <summary>
        /// Each Raise helper calls every subscriber in turn, and does nothing when no handler is
        /// attached instead of throwing on a null delegate.
        /// </summary>
        protected void RaiseFileIndexedEvent(string p_strFilePath)
        {
            if (eventFileIndexed != null)
                eventFileIndexed(p_strFilePath);
        }

        protected void RaisePauseIndexEvent()
        {
            if (eventPauseIndex != null)
                eventPauseIndex();
        }

        protected void RaiseReadyToIndex()
        {
            if (eventReadytToIndex != null)
                eventReadytToIndex();
        }

        protected void RaiseResumeIndexEvent()
        {
            if (eventResumeIndex != null)
                eventResumeIndex();
        }

        protected void RaiseIndexCompleteEvent(string f_ID, string f_FilePath)
        {
            if (eventIndexComplete != null)
                eventIndexComplete(f_ID, f_FilePath);
        }

        protected void RaiseAttachmentCreatedEvent(AttachmentCreatedParam p_objParam)
        {
            if (eventAttachmentCreated != null)
                eventAttachmentCreated(p_objParam);
        }

        /// <summary>
        /// Returns null when no handler is attached; when several are attached, all of them run and
        /// only the last one's return value comes back, as with any multicast delegate.
        /// </summary>
        protected object RaiseEventGetIndexAttachmentData(object SelectedAttachmentTag)
        {
            object  TextualBody = null;
            if (EventGetIndexAttachmentData != null)
                TextualBody = EventGetIndexAttachmentData(SelectedAttachmentTag);
            return TextualBody;
        }
        
        #endregion
        
        #region Abstract Methods
        /// <summary>
        /// Because of the out parameter, every implementation must assign a WorkerCounter before
        /// returning; Index and CloseIndex also take a counter.
        /// </summary>
        public abstract void CreateIndex(string IndexPath, string ID, string FilePath, out WorkerCounter f_objWorkerCount, string FolderID);

        public abstract void CloseIndex(WorkerCounter f_objWorkerCount, string FolderID, string filePath);
        /// <summary>
        /// This is the positional form of indexing. IndexParams carries the same values plus
        /// per-field index types, field concatenation options and attachment file flags.
        /// </summary>
        public abstract void Index(string FilePath,
               Hashtable Fields,
               Hashtable DateFields,
               object Id,
               AttachField[] AttachmentObj,
               WorkerCounter f_objWorkerCount, string FolderID);

        /// <summary>
        /// This method can be used to index in generic parametrized way, use this method to create index for all the 
        /// new objects using different API
        /// </summary>
        /// <param name="p_IndexParams">
        /// Contains object with all necessary input details required for indexing
        /// </param>
        public abstract void Index(IndexParams p_IndexParams);

        /// <summary>
        /// Returns the result list together with TotalHits; GetResult then takes an item type and a
        /// start count, so results can be fetched in pages after a search.
        /// </summary>
        public abstract SearchReturnTypeParams Search(SearchParams p_SearchParams);

        public abstract List<Result> GetResult(GetResultsParams p_GetResultParams);

        public abstract void ResetSearch();

        public abstract void StopSearch();

        public abstract string GetHighlightedToken(string Body, MessagingItemType ItemType);

        #endregion

        /// <summary>
        /// This class is used for attachment field for indexing
        /// </summary>
        public class AttachField
        {
            public string AttachName;
            public string AttachExt;
            public object AttachID;

            /// <summary>
            /// All three fields start null until the caller sets them.
            /// </summary>
            public AttachField()
            {

            }
        }

        #region Enums

        /// <summary>
        /// Values never repeat across groups, so GeneralSearch (0), GENERALSEARCH (6) and
        /// GENERAL_SEARCH (7) are distinct and never compare equal; code that switches on the mode
        /// has to list every spelling it accepts.
        /// </summary>
        public enum SearchMode
        {
            GeneralSearch = 0,
            RegularExpressionSearch = 1,
            WildcardSearch = 2,
            FuzzySearch = 3,
            StemSearch = 4,
            ProximitySearch = 5,
            // names used by the search program
            GENERALSEARCH = 6,
            GENERAL_SEARCH = 7,
            RegularExpression = 8,
            FuzzyThreeThirdsSearch = 9,
            FuzzyThreeThirdsAndSeparateBlocksSearch = 10,
            WordWheel = 11,
            WordWheelProximity = 12,
            PROXIMITY_WITHING0_SENTENCE = 13,
            Proximity = 14,
            SearchString = 15,
            WILDCARD = 16,
            WILDCARD_SEARCH = 17,
            ACCURATE = 18,
            ANY = 19,
            ALL = 20,
            Live = 21,
            // modes the Lucene engine handles
            eMail_Contains = 22,
            eMail_Contains_AND = 23,
            eMail_Contains_NEAR = 24,
            eMail_Contains_WordStem = 25,
            eMail_RegularExpression = 26,
            eMail_ProximitySearch = 27,
        }

        /// <summary>
        /// The same rule holds here: ATTACHMENT (6) and Attachment (10) differ only in case, but
        /// they are separate values.
        /// </summary>
        public enum ItemType
        {
            Mail = 0,
            Calendar = 1,
            Contact = 2,
            Task = 3,
            Notes = 4,
            Journal = 5,
            ATTACHMENT = 6,
            // names used by the search program
            MailItem = 7,
            CalendarItem = 8,
            ContactItem = 9,
            Attachment = 10,
            // values the Lucene engine reads from the indexed "ItemType" field
            eml = 11,
            calendar = 12,
            contact = 13,
        }

        /// <summary>
        /// Email (7) and eMail (11) are separate values, and so are NONE (3) and None (15); a
        /// comparison against one spelling does not match the other.
        /// </summary>
        [Serializable]
        public enum MessagingItemType
        {
            MAIL = 0,
            CONTACTITEM = 1,
            ATTACHMENT = 2,
            NONE = 3,
            APPOINTMENTITEM = 4,
            // names used by the search program
            CALENDAR = 5,
            Email = 7,
            NOTES = 8,
            SKYPE = 9,
            ALL = 10,
            // names used by the Lucene engine
            eMail = 11,
            Calendar = 12,
            eMailAttachment = 13,
            CalendarAttachment = 14,
            None = 15,
            MSGL_ATTACHMENT = 16,
        }

        /// <summary>
        /// NONE is 0, so it is what a Filter's Conjuntion holds when nobody sets it.
        /// </summary>
        public enum Conjuntions
        {
            NONE = 0, 
            AND = 1,
            OR = 2,
            NOT = 3,
        };

        /// <summary>
        /// String is 0, so a Filter whose Type is never assigned is treated as SearchType.String.
        /// </summary>
        public enum SearchType
        {
            String = 0,
            DateTime = 1,
            // names used by the search program
            ExactMatch = 2,
            _General = 3,
            // names used by the Lucene engine
            Contains = 4,
            SearchDateTime = 5,
        }

        /// <summary>
        /// EqualTo is 0 and is therefore the default value for any unassigned Operators field.
        /// </summary>
        public enum Operators
        {
            EqualTo = 0,
            GreaterThan = 1,
            LessThan = 2,
            NotEqualTo = 3,
            GreaterThanEqualto = 4,
            LessThanEqualTo = 5,
        }

        /// <summary>
        /// NO (0) and No (7), and NOT_ANALYZED (2) and NoAnalyzed (8), are separate values;
        /// IndexParams.FieldAndItsIndexType maps each field name to one of them.
        /// </summary>
        public enum IndexType
        {
            NO = 0,
            ANALYZED = 1,
            NOT_ANALYZED = 2,
            NOT_ANALYZED_NO_NORMS = 3,
            ANALYZED_NO_NORMS = 4,
            // names used by the Lucene engine
            Analyzed = 5,
            AnalyzedNoNorms = 6,
            No = 7,
            NoAnalyzed = 8,
            NoAnalyzedNoNorms = 9,
        }

        /// <summary>
        /// This is the key type of SearchParams.DicFilterObj, where each key maps to one array of
        /// Filter entries.
        /// </summary>
        public enum SearchFilterItem
        {
            Fields = 0,
            Folders = 1,
            ReaderIds = 2,
            ItemType = 3,
            // keys used by the search program
            GlobalQuery = 4,
            ItemTypeQuery = 5,
            FolderFilters = 6,
            ReaderFilters = 7,
            // keys the Lucene engine reads
            SPL_MESSAGECLASS = 8,
            PATH_FILTER = 9,
            FIELDS_FILTER = 10,
            READER_ID_FILTER = 11,
            LOCATION_FILTER = 12,
        }

        #endregion

        /// <summary>
        /// This class is used for the filtration of ISearch search
        /// </summary>
        [Serializable]
        public class Filter
        {
            public string Operand1;
            public string Operand2;
            public string Operand3;
            public Conjuntions Conjuntion;
            public int SeqNo;
            public SearchType Type;
        }

        /// <summary>
        /// This class is used by the ISearch Dll module to return search results
        /// </summary>        
        [Serializable]
        public class Result
        {
            /// <summary>
            /// ItemID is typed object, like the Id that Index takes.
            /// </summary>
            public object ItemID;
            public string FilePath;
            public string EMLHashCode;
            public string MD5;
        }      

        /// <summary>
        /// This class is used for retrieving search results
        /// </summary>
        [Serializable]
        public class KeywordSearchResult
        {
            /// <summary>
            /// Results are split into one list per category, and each list is paired with its own
            /// total count below. SearchedReaderId is a non-generic ArrayList, so its elements come
            /// back as object.
            /// </summary>
            public List<Result> MailResult;
            public List<Result> AttachmentResult;
            public List<Result> CalendarResult;
            public ArrayList SearchedReaderId;
            public int TotalMailHits;
            public int TotalAttachmentHits;
            public int TotalCalendarHits;
        }
    }
}
