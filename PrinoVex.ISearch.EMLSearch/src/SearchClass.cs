/*
 * Runs full-text searches over on-disk Lucene indexes of mail, calendar and attachment items and
 * returns the first page of matches. SearchDocument loads the language list, picks an analyzer,
 * collects the index folders named by the path filters, opens them under one MultiReader searcher,
 * then hands off to the keyword, regular-expression or proximity path according to the search
 * mode. Each path builds a BooleanQuery from the caller's filter dictionary, runs it, turns hits
 * into Result objects until 100 are accepted and, when the call is not thread-safe, stores the
 * searcher and hits per item type in m_SearchDataStructures. GetResults and GetHighlightedToken
 * read those stored entries later, so they depend on an earlier search of the same item type, and
 * duplicate removal by MD5 runs through the shared m_SearchResultsItemIDsList across the first
 * page and every later one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TORTEZA;
using TORTEZA.SysMessagingItems;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;
using Version = Lucene.Net.Util.LuceneVersion;
using PrinoVex.ISearch;
using Contrib.Regex;
using Lucene.Net.Search.Highlight;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using TORTEZA.MailExaminerCommon;
using System.Xml;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Analysis.Cjk;
using System.Threading;
using System.Globalization;
using System.Linq;
using Filter = PrinoVex.ISearch.ISearch.Filter;
using Result = PrinoVex.ISearch.ISearch.Result;
using SearchMode = PrinoVex.ISearch.ISearch.SearchMode;
using SearchFilterItem = PrinoVex.ISearch.ISearch.SearchFilterItem;
using MessagingItemType = PrinoVex.ISearch.ISearch.MessagingItemType;
using Conjuntions = PrinoVex.ISearch.ISearch.Conjuntions;
using SearchType = PrinoVex.ISearch.ISearch.SearchType;

namespace PrinoVex.ISearch.EMLSearch
{
    /// <summary>
    /// Each instance keeps the searcher, analyzer and result lists of its latest search in fields,
    /// so calls on one instance depend on order: SearchDocument sets the state that the search
    /// paths, GetResults and GetHighlightedToken read afterwards, and a new search overwrites it.
    /// </summary>
    class SearchClass
    {
        #region Global Declarations
        /// <summary>
        /// Set to "SearchClass" by the constructor and used as the prefix of every log line written
        /// here.
        /// </summary>
        private string m_ClassName = "";
        /// <summary>
        /// Root folder of the latest search, taken from SearchParams.IndexPath; getSearchFolderPath
        /// resolves path filters relative to it.
        /// </summary>
        string m_IndexFolderPath;
        /// <summary>
        /// Refers to the last index directory opened by SearchDocument; the keyword and proximity
        /// paths test it for null as a sign that at least one index was opened, in this call or an
        /// earlier one.
        /// </summary>
        Lucene.Net.Store.Directory m_Directory;
        /// <summary>
        /// Chosen by SearchDocument from the language list and handed to QueryParser; when no
        /// language rule matches it keeps the analyzer of an earlier call, and it starts null.
        /// </summary>
        Lucene.Net.Analysis.Analyzer m_Analyzer;
        /// <summary>
        /// Searcher over a MultiReader of all index folders found for the latest search; document
        /// numbers in its hits only make sense against this searcher.
        /// </summary>
        IndexSearcher m_SearcherPM;
        /// <summary>
        /// When true, SearchDocument uses the English entry and StandardAnalyzer among several
        /// languages, and GetBooleanQuery splits Contains text into separate words, wrapping each
        /// in '*' in Contains mode; when false the whole text is searched as one quoted phrase.
        /// </summary>
        internal bool m_blEnglishLanguageTokens = false;
        /// <summary>
        /// Maps a reader id to the folder id strings given for it in READER_ID_FILTER; rebuilt at
        /// the start of each search and set back to null when the keyword and proximity paths
        /// finish.
        /// </summary>
        Dictionary<string, List<string>> m_ReaderIdAndItsFolderIDsList;
        /// <summary>
        /// Rebuilt on every SearchDocument call; the m_blUseForSearching flag of each entry decides
        /// which language index folders getSearchFolderPath walks.
        /// </summary>
        Dictionary<string, MessageClass.Language> LanguageDictionary = null;
        /// <summary>
        /// MD5 values of results already returned; a search with hits starts a new list, and
        /// GetResults keeps adding to the same list so later pages skip MD5s returned on earlier
        /// ones.
        /// </summary>
        List<string> m_SearchResultsItemIDsList = null;
        IndexSearcher indexSearcher;
        /// <summary>
        /// Stored state of one search for one item type, enough for GetResults to page through its
        /// hits and for GetHighlightedToken to mark matches without running the query again.
        /// </summary>
        internal class SearchDataStructures
        {
            internal IndexSearcher objMultiSearcher;
            /// <summary>
            /// All hits of the search in score order, at most 1,000,000; GetResults indexes into
            /// this array by page start.
            /// </summary>
            internal ScoreDoc[] scoreDocs;
            /// <summary>
            /// Set to the length of scoreDocs, so it never exceeds the 1,000,000 cap even when the
            /// index matched more documents.
            /// </summary>
            internal int TotalHits;
            /// <summary>
            /// Duplicate rule of the original search, reused by GetResults so later pages filter
            /// the same way as the first.
            /// </summary>
            internal bool RemoveDuplicates;
            /// <summary>
            /// Parsed query used by GetHighlightedToken; only the keyword path fills it, the
            /// regular-expression and proximity paths leave it null.
            /// </summary>
            internal BooleanQuery objBooleanQuery;
            internal Analyzer objAnalyzer;
        }
        /// <summary>
        /// Argument bag for SaveSearchDataStructures: the same values as SearchDataStructures plus
        /// the item type that becomes the dictionary key.
        /// </summary>
        internal class SaveSearchDataStructuresParams
        {
            internal MessagingItemType ItemType;
            internal IndexSearcher objMultiSearcher;
            internal ScoreDoc[] scoreDocs;
            internal int TotalHits;
            internal bool RemoveDuplicates;
            internal BooleanQuery objBooleanQuery;
            internal Analyzer objAnalyzer;
        }
        /// <summary>
        /// Limits BinaryFormatter to types whose assembly is the one defining AttachmentID or the
        /// core library that defines object, for the item ids read from the DocID field.
        /// </summary>
        private sealed class ItemIDSerializationBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                string strAssemblyName = new AssemblyName(assemblyName).Name;
                if (strAssemblyName != typeof(AttachmentID).Assembly.GetName().Name && strAssemblyName != typeof(object).Assembly.GetName().Name)
                {
                    // The exception aborts Deserialize; GetDocumentAndIncludeItInResult catches
                    // it, logs it and skips that hit.
                    throw new SerializationException("Type '" + typeName + "' from assembly '" + assemblyName + "' is not allowed.");
                }
                // Returning null lets the formatter resolve the type itself from the assembly and
                // type names in the stream once the assembly check has passed.
                return null;
            }
        }
        /// <summary>
        /// One stored search per item type; created by the constructor, and a later search of the
        /// same type replaces the entry, so only the newest search of each type can be paged.
        /// </summary>
        Dictionary<MessagingItemType, SearchDataStructures> m_SearchDataStructures;
        #endregion

        #region RegExSearch
        /// <summary>
        /// Lists the index folders to open: for each PATH_FILTER entry and each language flagged
        /// for searching it looks under root/Operand2/&lt;language index folder&gt; for every
        /// nested directory, at any depth, named after the item type's folder. For example root
        /// "idx", Operand2 "caseA" and language folder "Eng" search "idx/caseA/Eng" and below. With
        /// no PATH_FILTER the array is empty, which later gives an empty searcher; on an exception
        /// the method returns null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string[] getSearchFolderPath(string rootIndexFolderPath, bool isAttachSearch, Dictionary<SearchFilterItem, Filter[]> ObjMultiFilter, MessagingItemType p_ItemType)
        {
            string[] folderPaths = null;
            try
            {
                DirectoryInfo indexDirectory = new DirectoryInfo(rootIndexFolderPath);

                List<string> i_objLstOfDirectory = new List<string>();

                string strLanguagePath = "";
                string strSearchFolderType = "";
                // An attachment search always uses the attachment folder whatever the item type;
                // item types without a case in the switch leave the folder name empty.
                if (isAttachSearch == true)
                {
                    strSearchFolderType = MessageClass.AttachmentFolder;
                }
                else
                {
                    switch (p_ItemType)
                    {
                        case MessagingItemType.eMail:
                            strSearchFolderType = MessageClass.MailFolderName;
                            break;
                        case MessagingItemType.Calendar:
                            strSearchFolderType = MessageClass.CalendarFolderName;
                            break;
                        case MessagingItemType.eMailAttachment:
                            strSearchFolderType = MessageClass.AttachmentFolder;
                            break;
                    }
                }
                // Folders are found only through PATH_FILTER entries; other filter kinds play no
                // part in choosing indexes.
                if (ObjMultiFilter != null && ObjMultiFilter.Count > 0 && ObjMultiFilter.ContainsKey(SearchFilterItem.PATH_FILTER) == true)
                {
                    Filter[] objFilter = ObjMultiFilter[SearchFilterItem.PATH_FILTER];

                    if (objFilter != null && objFilter.Length > 0)
                    {
                        for (int i = 0; i < objFilter.Length; i++)
                        {
                            if (objFilter[i] != null && objFilter[i].Operand2 != null)
                            {
                                // The trimmed value is written back into the caller's filter, so
                                // the caller sees the trimmed path afterwards.
                                objFilter[i].Operand2 = objFilter[i].Operand2.Trim();
                                strLanguagePath = Path.Combine(rootIndexFolderPath, objFilter[i].Operand2);
                                // LanguageDictionary must already be loaded, which SearchDocument
                                // does first; if it were null this loop would throw and the method
                                // would return null.
                                foreach (KeyValuePair<string, MessageClass.Language> kpLan in LanguageDictionary)
                                {
                                    MessageClass.Language objLang = (MessageClass.Language)kpLan.Value;
                                    if (objLang.m_blUseForSearching == true)
                                    {
                                        string strFolderPath = strLanguagePath + Path.DirectorySeparatorChar +
                                                               objLang.m_strIndexFolderName;
                                        if (System.IO.Directory.Exists(strFolderPath) == true)
                                        {
                                            DirectoryInfo Dir = new DirectoryInfo(strFolderPath);
                                            foreach (
                                                DirectoryInfo dirindex in
                                                    Dir.GetDirectories(strSearchFolderType,
                                                                       SearchOption.AllDirectories))
                                            {
                                                // The same directory can be reached again through
                                                // repeated path filter values; keeping each full
                                                // path once stops one index from being opened and
                                                // searched twice.
                                                if (i_objLstOfDirectory.Contains(dirindex.FullName) == false)
                                                {
                                                    i_objLstOfDirectory.Add(dirindex.FullName);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                folderPaths = i_objLstOfDirectory.ToArray();
            }
            catch (Exception ex)
            {
                // On any error the method returns null rather than a partial list.
                MessageClass.ObjLogger.Error(m_ClassName + " -> getIndexFolderPath ->" + ex.StackTrace + ex.Message);
            }
            return folderPaths;
        }

        /// <summary>
        /// Entry point for one search: reloads the language list, chooses the analyzer, opens every
        /// index folder found by getSearchFolderPath under one searcher and dispatches on the
        /// search mode. Returns null when the index root does not exist, when the mode matches none
        /// of the three paths, or when a step before the dispatch throws; otherwise it returns the
        /// chosen path's result, which carries null results when nothing matched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal SearchReturnTypeParams SearchDocument(SearchParams p_Params, bool isAttachSearch)
        {
            SearchReturnTypeParams objSearchReturn = null;
            MessageClass.Language objLang = null;
            try
            {
                // Reloaded on every call so m_blUseForSearching flags set during a previous search
                // do not carry over.
                LanguageDictionary = GetLanguageList();
                m_IndexFolderPath = p_Params.IndexPath;

                if (!System.IO.Directory.Exists(m_IndexFolderPath))
                {
                    MessageClass.ObjLogger.Info("Folder does not exist:: " + m_IndexFolderPath);
                    return objSearchReturn;
                }
                else if (LanguageDictionary.Count == 1)
                {
                    foreach (KeyValuePair<string, MessageClass.Language> kp in LanguageDictionary)
                    {
                        objLang = kp.Value;
                        objLang.m_blUseForSearching = true;
                        m_Analyzer = GetAnalyzer(objLang.m_strName);
                    }
                }
                else
                {
                    // With several languages only one is flagged: the entry named "English" when
                    // English tokens are on, otherwise the entry named exactly "korean". If no
                    // entry has that name nothing is flagged, getSearchFolderPath finds no folders
                    // and m_Analyzer keeps its earlier value.
                    foreach (KeyValuePair<string, MessageClass.Language> kp in LanguageDictionary)
                    {
                        objLang = kp.Value;
                        if (m_blEnglishLanguageTokens == true)
                        {
                            if (objLang.m_strName == "English")
                            {
                                objLang.m_blUseForSearching = true;
                                m_Analyzer = new Lucene.Net.Analysis.Standard.StandardAnalyzer(Version.LUCENE_48);
                            }
                        }
                        else
                        {
                            if (objLang.m_strName == "korean")
                            {
                                objLang.m_blUseForSearching = true;
                                if (objLang != null)
                                {
                                    m_Analyzer = GetAnalyzer(objLang.m_strName);
                                }
                                else
                                {
                                    m_Analyzer = new Lucene.Net.Analysis.Standard.StandardAnalyzer(Version.LUCENE_48);
                                }
                            }
                        }
                    }
                }
                // If this returns null after an error, reading its Length throws and the outer
                // catch makes the whole call return null.
                string[] searchFolderPaths = getSearchFolderPath(m_IndexFolderPath, isAttachSearch, p_Params.DicFilterObj, p_Params.itemType);
                // A slot stays null when its path was blank or its index failed to open; such
                // slots are left out of the MultiReader.
                IndexReader[] searchIndexFolderpath = new IndexReader[searchFolderPaths.Length];
                // A failure to open one folder is logged and leaves its slot empty, so the
                // remaining indexes are still searched.
                for (int i = 0; i < searchFolderPaths.Length; i++)
                {
                    try
                    {
                        if (searchFolderPaths[i].Trim().Length > 0)
                        {
                            DirectoryInfo indexDirectory = new DirectoryInfo(searchFolderPaths[i]);

                            // Overwritten on each pass, so after the loop the field refers to the
                            // last folder opened.
                            m_Directory = FSDirectory.Open(indexDirectory);

                            searchIndexFolderpath[i] = DirectoryReader.Open(m_Directory);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageClass.ObjLogger.Error(m_ClassName + " -> SearchDocument ->" + ex.StackTrace + ex.Message);
                    }

                }
                // MultiReader presents all open readers as one index, giving each reader's
                // documents a block of numbers after the previous reader's; with no readers it is
                // an empty index and every query finds nothing.
                m_SearcherPM = new IndexSearcher(new MultiReader(searchIndexFolderpath.Where(r => r != null).ToArray()));

                // The four keyword modes share SearchConcept; they differ only in the wildcard
                // marks GetBooleanQuery adds to each term.
                if (p_Params.objSearchMode == SearchMode.eMail_Contains_AND || p_Params.objSearchMode == SearchMode.eMail_Contains || p_Params.objSearchMode == SearchMode.eMail_Contains_NEAR
                    || p_Params.objSearchMode == SearchMode.eMail_Contains_WordStem)
                {
                    objSearchReturn = SearchConcept(p_Params, isAttachSearch, p_Params.RemoveDuplicateResults, p_Params.itemType, p_Params.ThreadSafe);
                }
                else if (p_Params.objSearchMode == SearchMode.eMail_RegularExpression)
                {
                    objSearchReturn = SearchConceptForRegularExpression(p_Params.DicFilterObj, isAttachSearch, p_Params.RemoveDuplicateResults, p_Params.itemType, p_Params.ThreadSafe);
                }
                else if (p_Params.objSearchMode == SearchMode.eMail_ProximitySearch)
                {
                    objSearchReturn = SearchConceptForProximitySearch(p_Params, isAttachSearch, p_Params.RemoveDuplicateResults, p_Params.itemType, p_Params.ThreadSafe);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> SearchDocument ->" + ex.StackTrace + ex.Message);
            }
            return objSearchReturn;
        }

        /// <summary>
        /// Adds exact term queries for one filter kind: each entry becomes a term on field Operand1
        /// with Operand2 trimmed of spaces and then of ':' at both ends, so " :R7: " gives "R7". OR
        /// and NONE entries go into the OR group as SHOULD, AND entries into the AND group as MUST,
        /// and entries with any other conjunction add nothing. Operand2 is trimmed in place in the
        /// caller's filter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void preparePartialQuery(Dictionary<SearchFilterItem, Filter[]> ObjMultiFilter, SearchFilterItem filterType, BooleanQuery p_objORBooleanQuery, BooleanQuery p_objANDBooleanQuery)
        {
            TermQuery MyQuery = null;
            try
            {
                // A missing key, a null array or an empty array all leave both queries unchanged.
                if (ObjMultiFilter != null && ObjMultiFilter.Count > 0 && ObjMultiFilter.ContainsKey(filterType) == true && ObjMultiFilter[filterType] != null)
                {
                    Filter[] ObjFilter = ObjMultiFilter[filterType];
                    if (ObjFilter != null && ObjFilter.Length > 0)
                    {
                        for (int i = 0; i < ObjFilter.Length; i++)
                        {
                            if (ObjFilter[i] != null && ObjFilter[i].Operand1 != null && ObjFilter[i].Operand2 != null)
                            {
                                ObjFilter[i].Operand2 = ObjFilter[i].Operand2.Trim();
                                ObjFilter[i].Operand2 = ObjFilter[i].Operand2.Trim(new char[] { ':' });
                                // In the keyword and proximity paths the whole query is later
                                // reparsed from its text, so these terms also pass through the
                                // analyzer there.
                                MyQuery = new TermQuery(new Term(ObjFilter[i].Operand1, ObjFilter[i].Operand2));

                                if (ObjFilter[i].Conjuntion == Conjuntions.OR || ObjFilter[i].Conjuntion == Conjuntions.NONE)
                                {
                                    p_objORBooleanQuery.Add(MyQuery, Occur.SHOULD);
                                }
                                if (ObjFilter[i].Conjuntion == Conjuntions.AND)
                                {
                                    p_objANDBooleanQuery.Add(MyQuery, Occur.MUST);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > preparePartialQuery - > " + ex.StackTrace + ex.Message);
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string replaceSpecialChar(string text)
        {
            try
            {
                string[] arrSymbols = new string[] { "\\", "+", "-", "&", "|", "!", "(", ")", "{", "}", "[", "]", "^", "~", "*", "?", ":" };

                for (int i = 0; i < arrSymbols.Length; i++)
                {
                    if (text.Contains(arrSymbols[i]))
                    {
                        text = text.Replace(arrSymbols[i], "\\" + arrSymbols[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > replaceSpecialChar - > " + ex.StackTrace + ex.Message);
            }
            return text;
        }

        /// <summary>
        /// Keyword search: builds the query from the FIELDS_FILTER entries plus reader-ID terms,
        /// reparses its text with the current analyzer, runs it for up to 1,000,000 hits and
        /// converts hits in score order until 100 results are accepted. TotalHits counts the hits
        /// returned, not the results kept after duplicate or attachment filtering. Returns null
        /// when a stop is requested; after an error it returns whatever had been gathered.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        SearchReturnTypeParams SearchConcept(SearchParams searchParam, bool IsAttachmentSearch, bool RemoveDuplicates, MessagingItemType messagingItemType, bool ThreadSafe)
        {
            Filter[] ObjFilter = null;
            List<Result> Result = null;
            int TotalHits = 0;
            SearchReturnTypeParams objSearchReturn = null;
            Dictionary<SearchFilterItem, Filter[]> ObjMultiFilter = searchParam.DicFilterObj;

            try
            {
                List<string> IDsToExclude = new List<string>();
                // Both fields are set by SearchDocument; when either is null the method returns an
                // empty result with TotalHits 0.
                if (m_Directory != null && m_SearcherPM != null)
                {
                    // The indexer needs a FIELDS_FILTER key whenever the dictionary is non-empty;
                    // without it the lookup throws KeyNotFoundException and the outer catch yields
                    // an empty result.
                    if (ObjMultiFilter != null && ObjMultiFilter.Count > 0 && ObjMultiFilter[SearchFilterItem.FIELDS_FILTER] != null)
                    {
                        ObjFilter = ObjMultiFilter[SearchFilterItem.FIELDS_FILTER];
                    }
                    m_ReaderIdAndItsFolderIDsList = GetListOfFolderIDsAndItsReaderID(ObjMultiFilter);
                    BooleanQuery ConjunctionBooleanQuery = GetBooleanQuery(ObjMultiFilter, ObjFilter, searchParam.objSearchMode);

                    // Reparsing the query's text turns marks GetBooleanQuery put into term text
                    // into query syntax: "*word*" becomes a wildcard query, allowed by the next
                    // line despite the leading '*', "word~" a fuzzy query and a quoted term a
                    // phrase, and each term passes through m_Analyzer. The default field is empty
                    // because every clause carries its own field name.
                    QueryParser queryPars = new QueryParser(Version.LUCENE_48, "", m_Analyzer);
                    queryPars.AllowLeadingWildcard = true;
                    string parsedQueryStr = ConjunctionBooleanQuery.ToString();
                    Query query = queryPars.Parse(parsedQueryStr);

                    // EMLSearch.m_StopSearch is checked before searching and between hits; the
                    // return inside try still runs the finally block, but the value returned stays
                    // null.
                    if (EMLSearch.m_StopSearch == true)
                    {
                        return null;
                    }

                    // Hits beyond the first 1,000,000 are dropped and are not reachable by paging
                    // either.
                    ScoreDoc[] scoreDocs = m_SearcherPM.Search(query, 1000000).ScoreDocs;

                    int scoreDocLength = scoreDocs.Length;

                    TotalHits = scoreDocs.Length;
                    // Only calls that are not thread-safe store their state; after a thread-safe
                    // search GetResults and GetHighlightedToken find no entry from it for this
                    // item type.
                    if (ThreadSafe == false)
                    {
                        SaveSearchDataStructuresParams objParams = new SaveSearchDataStructuresParams();
                        objParams.RemoveDuplicates = RemoveDuplicates;
                        objParams.objMultiSearcher = m_SearcherPM;
                        objParams.TotalHits = TotalHits;
                        objParams.scoreDocs = scoreDocs;
                        objParams.objBooleanQuery = (BooleanQuery)query;
                        objParams.objAnalyzer = m_Analyzer;
                        objParams.ItemType = messagingItemType;
                        SaveSearchDataStructures(objParams);
                    }
                    if (scoreDocLength > 0)
                    {
                        // A fresh MD5 list per search; GetResults continues adding to this same
                        // list for later pages.
                        m_SearchResultsItemIDsList = new List<string>();
                        Result = new List<Result>();

                        int count = 0;
                        foreach (ScoreDoc scoreDoc in scoreDocs)
                        {
                            try
                            {
                                // The limit counts accepted results, so when duplicates or
                                // attachment ids are dropped more than 100 documents are read to
                                // fill the page.
                                if (count >= 100)
                                {
                                    break;
                                }
                                if (EMLSearch.m_StopSearch == true)
                                {
                                    return null;
                                }
                                // A hit that throws is logged and skipped without counting toward
                                // the 100.
                                bool bIncludeResult = GetDocumentAndIncludeItInResult(m_SearcherPM, IsAttachmentSearch, RemoveDuplicates, m_ReaderIdAndItsFolderIDsList, Result, scoreDoc.Doc);
                                if (bIncludeResult == true)
                                {
                                    Interlocked.Increment(ref count);
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageClass.ObjLogger.Error(m_ClassName + " - > SearchConcept - > " + ex.StackTrace + ex.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > SearchConcept - > " + ex.StackTrace + ex.Message);
            }
            finally
            {
                // The finally block builds the return value even after an exception, so callers
                // get an object with a null list rather than null.
                ObjFilter = null;
                m_ReaderIdAndItsFolderIDsList = null;
                objSearchReturn = new SearchReturnTypeParams();
                objSearchReturn.Results = Result;
                objSearchReturn.TotalHits = TotalHits;
            }
            return objSearchReturn;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private MessagingItemType GetMessagingItemType(string ItemType)
        {
            MessagingItemType eItemType = MessagingItemType.None;
            try
            {
                if (ItemType.ToLower() == MessagingItemType.eMail.ToString().ToLower())
                {
                    eItemType = MessagingItemType.eMail;
                }
                else if (ItemType.ToLower() == MessagingItemType.Calendar.ToString().ToLower())
                {
                    eItemType = MessagingItemType.Calendar;
                }
                else if (ItemType.ToLower() == MessagingItemType.eMailAttachment.ToString().ToLower())
                {
                    eItemType = MessagingItemType.eMailAttachment;
                }
                else if (ItemType.ToLower() == MessagingItemType.CalendarAttachment.ToString().ToLower())
                {
                    eItemType = MessagingItemType.CalendarAttachment;
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> GetItemType Message:'" + ex.Message);
                MessageClass.ObjLogger.Error(m_ClassName + " -> GetItemType StackTrace:'" + ex.StackTrace);
                return MessagingItemType.None;
            }
            return eItemType;
        }

        /// <summary>
        /// Loads the stored document for one hit number of the given searcher, decodes its DocID
        /// field into an item id and passes it to IncludeResult; returns true only when a Result
        /// was appended. Any failure, such as a missing DocID field or a type rejected by the
        /// binder, is logged and gives false, so the hit is skipped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool GetDocumentAndIncludeItInResult(IndexSearcher multiSearcher, bool IsAttachmentSearch, bool RemoveDuplicates, Dictionary<string, List<string>> ReaderIdAndItsFolderIDsList, List<Result> SearchResult, int DocNumber)
        {
            bool res = false;
            try
            {
                Document doc = multiSearcher.Doc(DocNumber);

                object objItemID = null;
                string MD5 = null;
                // doc.Get gives null when the document has no MD5 field, and Convert.ToString
                // keeps it null; IncludeResult then adds the hit without any duplicate check.
                MD5 = Convert.ToString(doc.Get(MessageClass.MD5));
                string DocFolderID = doc.Get(MessageClass.FolderID);

                objItemID = ByteArrayToObject(BytesOf(doc.GetBinaryValue(MessageClass.DocID)));

                // A mail or calendar search drops hits whose id decodes as an AttachmentID; an
                // attachment search keeps every kind of id.
                if (IsAttachmentSearch == false && objItemID.GetType() == typeof(AttachmentID))
                {
                    return false;
                }
                FolderID objSearchedHitFolderID = FolderID.GetFolderObject(DocFolderID);

                // Duplicate checking uses the field m_SearchResultsItemIDsList rather than a
                // parameter, which is what lets it span the first page and all later pages.
                res = IncludeResult(RemoveDuplicates, m_SearchResultsItemIDsList, ref SearchResult, doc, objItemID, MD5);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> GetDocumentAndIncludeItInResult Message:'" + ex.Message);
                MessageClass.ObjLogger.Error(m_ClassName + " -> GetDocumentAndIncludeItInResult StackTrace:'" + ex.StackTrace);
            }
            return res;
        }

        /// <summary>
        /// Copies the given values into a new stored entry keyed by item type. An existing entry
        /// for that type is replaced and the replacement logged, so only the latest search per item
        /// type can be paged. A null dictionary or null argument is logged and nothing is stored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveSearchDataStructures(SaveSearchDataStructuresParams p_SaveSearchDataStructuresParams)
        {
            try
            {
                if (m_SearchDataStructures != null)
                {
                    if (p_SaveSearchDataStructuresParams != null)
                    {
                        SearchDataStructures objSearchDataStructures = new SearchDataStructures();
                        objSearchDataStructures.RemoveDuplicates = p_SaveSearchDataStructuresParams.RemoveDuplicates;
                        objSearchDataStructures.objMultiSearcher = p_SaveSearchDataStructuresParams.objMultiSearcher;
                        objSearchDataStructures.TotalHits = p_SaveSearchDataStructuresParams.TotalHits;
                        objSearchDataStructures.scoreDocs = p_SaveSearchDataStructuresParams.scoreDocs;
                        objSearchDataStructures.objBooleanQuery = p_SaveSearchDataStructuresParams.objBooleanQuery;
                        objSearchDataStructures.objAnalyzer = p_SaveSearchDataStructuresParams.objAnalyzer;

                        if (m_SearchDataStructures.ContainsKey(p_SaveSearchDataStructuresParams.ItemType) == false)
                        {
                            m_SearchDataStructures.Add(p_SaveSearchDataStructuresParams.ItemType, objSearchDataStructures);
                        }
                        else
                        {
                            MessageClass.ObjLogger.Error(m_ClassName + " - > SaveSearchDataStructures ErrorMsg:' same key already exists in m_SearchDataStructures. So updating its value.");
                            m_SearchDataStructures[p_SaveSearchDataStructuresParams.ItemType] = objSearchDataStructures;
                        }

                    }
                    else
                    {
                        MessageClass.ObjLogger.Error(m_ClassName + " - > SaveSearchDataStructures ErrorMsg:'p_SaveSearchDataStructuresParams object is null.'");
                    }
                }
                else
                {
                    MessageClass.ObjLogger.Error(m_ClassName + " - > SaveSearchDataStructures ErrorMsg:'m_SearchDataStructures object is null.'");
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> SaveSearchDataStructures Message:'" + ex.Message);
                MessageClass.ObjLogger.Error(m_ClassName + " -> SaveSearchDataStructures StackTrace:'" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns a later page of the stored search for the requested item type. StartCount is
        /// 1-based: 101 starts at index 100, while 0 and 1 both start at index 0. With paging on it
        /// stops after 100 accepted results; with paging off it converts every remaining hit. It
        /// returns an empty list when nothing is stored, the start lies past the hits, or an error
        /// occurs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal List<Result> GetResults(GetResultsParams getResultsParams)
        {
            List<Result> Results = null;
            bool RemoveDuplicates = false;
            SearchDataStructures objSearchDataStructures = null;
            try
            {
                Results = new List<Result>();
                if (getResultsParams != null)
                {
                    objSearchDataStructures = GetMultiSearcherObject(getResultsParams.itemType);
                    if (objSearchDataStructures != null)
                    {
                        if (objSearchDataStructures.objMultiSearcher != null)
                        {
                            // Later pages drop duplicates as the search's first page did.
                            RemoveDuplicates = objSearchDataStructures.RemoveDuplicates;
                            int Count = 0;
                            int iStartCount = getResultsParams.StartCount;
                            // Converts the 1-based start to an array index; a start of 0 is
                            // treated like 1.
                            if (iStartCount > 0)
                            {
                                iStartCount--;
                            }

                            // A start past TotalHits gives an empty list; a start equal to
                            // TotalHits passes this check but the loop below runs no passes.
                            if (iStartCount <= objSearchDataStructures.TotalHits)
                            {
                                bool IsAttachmentSearch = false;
                                if (getResultsParams.itemType == MessagingItemType.eMailAttachment)
                                {
                                    IsAttachmentSearch = true;
                                }

                                // The exception is caught by the outer handler, so the caller
                                // receives an empty list and the message appears only in the log.
                                if (objSearchDataStructures.scoreDocs == null || objSearchDataStructures.scoreDocs.Length == 0)
                                {
                                    throw new Exception("scoreDocs is either null or its length is 0 in SavedSearchDataStructures. Please make sure that it is saved properly.");
                                }

                                for (int i = iStartCount; i < objSearchDataStructures.scoreDocs.Length; i++)
                                {
                                    try
                                    {
                                        if (getResultsParams.ConsiderPaging == true)
                                        {
                                            if (Count >= 100)
                                            {
                                                break;
                                            }
                                        }

                                        ScoreDoc scoreDoc = objSearchDataStructures.scoreDocs[i];
                                        // Hits are loaded through the stored searcher, so its
                                        // readers must still be open and unchanged since the
                                        // search that stored them.
                                        bool bIncludeResult = GetDocumentAndIncludeItInResult(objSearchDataStructures.objMultiSearcher, IsAttachmentSearch, RemoveDuplicates, m_ReaderIdAndItsFolderIDsList, Results, scoreDoc.Doc);
                                        if (bIncludeResult == true)
                                        {
                                            Count++;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageClass.ObjLogger.Error(m_ClassName + " -> GetResultsLocation: 'in for Loop' Message:'" + ex.Message);
                                        MessageClass.ObjLogger.Error(m_ClassName + " -> GetResults StackTrace:'" + ex.StackTrace);
                                    }
                                }
                            }
                        }
                        else
                        {
                            MessageClass.ObjLogger.Error(m_ClassName + " -> GetResults ErrorMessage: multiSearcher object is null in saved SearchDataStructures for itemType '" + getResultsParams.itemType.ToString() + "'");
                        }
                    }
                }
                else
                {
                    MessageClass.ObjLogger.Error(m_ClassName + " -> GetResults ErrorMessage: getResultsParams object is null.");
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> GetResults Message:'" + ex.Message);
                MessageClass.ObjLogger.Error(m_ClassName + " -> GetResults StackTrace:'" + ex.StackTrace);
            }
            return Results;
        }

        /// <summary>
        /// Looks up the stored search for an item type; returns null, with a log line naming the
        /// cause, when the dictionary is missing or empty, the type has no entry, or the entry
        /// itself is null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private SearchDataStructures GetMultiSearcherObject(MessagingItemType ItemType)
        {
            SearchDataStructures objSearchDataStructures = null;
            try
            {

                if (m_SearchDataStructures != null && m_SearchDataStructures.Count > 0)
                {
                    if (m_SearchDataStructures.ContainsKey(ItemType) == true)
                    {
                        objSearchDataStructures = m_SearchDataStructures[ItemType];
                        if (objSearchDataStructures == null)
                        {
                            MessageClass.ObjLogger.Error(m_ClassName + " -> GetMultiSearcherObject ErrorMessage: saved SearchDataStructures is null for itemType '" + ItemType.ToString() + "' in m_SearchDataStructures");
                        }
                    }
                    else
                    {
                        MessageClass.ObjLogger.Error(m_ClassName + " -> GetMultiSearcherObject ErrorMessage: unable to find itemType '" + ItemType.ToString() + "' in saved SearchDataStructures.");
                    }
                }
                else
                {
                    MessageClass.ObjLogger.Error(m_ClassName + " -> GetMultiSearcherObject ErrorMessage: there are no saved SearchDataStructures.");
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> GetMultiSearcherObject Message:'" + ex.Message);
                MessageClass.ObjLogger.Error(m_ClassName + " -> GetMultiSearcherObject StackTrace:'" + ex.StackTrace);
            }
            return objSearchDataStructures;
        }

        /// <summary>
        /// Applies the duplicate rule: a hit without an MD5 is always added; with RemoveDuplicates,
        /// a hit whose MD5 is already in the list is skipped, otherwise its MD5 is recorded before
        /// the result is added. For MD5s A, B, A with duplicates removed, the first two are added
        /// and the third returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IncludeResult(bool RemoveDuplicates, List<string> SearchResultsItemIDsList, ref List<Result> SearchResult, Lucene.Net.Documents.Document doc, object objItemID, string MD5)
        {
            bool res = false;
            if (String.IsNullOrEmpty(MD5) == false)
            {
                if (RemoveDuplicates == true)
                {
                    // List.Contains scans the whole list, so each check grows with the number of
                    // results returned so far in this search.
                    if (SearchResultsItemIDsList.Contains(MD5) == false)
                    {
                        SearchResultsItemIDsList.Add(MD5);
                        res = AddResult(ref SearchResult, doc, objItemID, MD5);
                    }
                }
                else
                {
                    res = AddResult(ref SearchResult, doc, objItemID, MD5);
                }
            }
            else
            {
                res = AddResult(ref SearchResult, doc, objItemID, MD5);
            }
            return res;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddResult(ref List<string> SearchResultsItemIDsList, ref List<Result> SearchResult, Lucene.Net.Documents.Document doc, string MD5, bool RemoveDuplicates)
        {
            Result res = null;
            try
            {
                res = new Result();
                if (RemoveDuplicates == true)
                {
                    if (SearchResultsItemIDsList.Contains(MD5) == false)
                    {
                        SearchResultsItemIDsList.Add(MD5);

                        res.ItemID = ByteArrayToObject(BytesOf(doc.GetBinaryValue(MessageClass.DocID)));
                        res.FilePath = doc.Get(MessageClass.FilePath);
                        res.EMLHashCode = doc.Get(MessageClass.EMLHashCode);
                        res.MD5 = MD5;
                        SearchResult.Add(res);
                    }
                }
                else
                {
                    res.ItemID = ByteArrayToObject(BytesOf(doc.GetBinaryValue(MessageClass.DocID)));
                    res.FilePath = doc.Get(MessageClass.FilePath);
                    res.EMLHashCode = doc.Get(MessageClass.EMLHashCode);
                    res.MD5 = MD5;
                    SearchResult.Add(res);
                }

            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > SearchConcept - > " + ex.StackTrace + ex.Message);
            }
            finally
            {
                res = null;
                MD5 = null;
            }
        }


        /// <summary>
        /// Regular-expression search: each FIELDS_FILTER entry becomes a RegexQuery or a date range
        /// through CreateBooleanQuery and runs straight against m_SearcherPM without QueryParser,
        /// so patterns are not analyzed. Results and the hit total come from GetSearchResults; on
        /// an error it returns a result with a null list and a total of 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        SearchReturnTypeParams SearchConceptForRegularExpression(Dictionary<SearchFilterItem, Filter[]> ObjMultiFilter, bool IsAttachmentSearch, bool RemoveDuplicates, MessagingItemType messagingItemType, bool ThreadSafe)
        {
            List<string> IDsToExclude = new List<string>();
            List<Result> lstSearchResults = null;
            BooleanQuery ConjunctionBooleanQuery = null;
            int TotalHits = 0;
            try
            {
                // A fresh MD5 list for this search; duplicate checks in
                // GetDocumentAndIncludeItInResult and in later pages read this field.
                m_SearchResultsItemIDsList = new List<string>();

                // The indexer needs a LOCATION_FILTER key; if it is missing KeyNotFoundException
                // is thrown and the catch below returns an empty result.
                Filter[] ObjFilter = ObjMultiFilter[SearchFilterItem.LOCATION_FILTER];
                m_ReaderIdAndItsFolderIDsList = GetListOfFolderIDsAndItsReaderID(ObjMultiFilter);

                ConjunctionBooleanQuery = CreateBooleanQuery(ObjMultiFilter);
                lstSearchResults = GetSearchResults(ConjunctionBooleanQuery, m_ReaderIdAndItsFolderIDsList, IsAttachmentSearch, ref IDsToExclude, RemoveDuplicates, messagingItemType, ThreadSafe, out TotalHits);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->SearchConceptForRegularExpression:: Message:'" + ex.Message + "'");
                MessageClass.ObjLogger.Error(m_ClassName + "->SearchConceptForRegularExpression:: StackTrace:'" + ex.Message + "'");
            }
            ObjMultiFilter = null;
            return new SearchReturnTypeParams() { Results = lstSearchResults, TotalHits = TotalHits };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private MessagingItemType GetItemType(String itemType)
        {
            MessagingItemType messagingItemType = MessagingItemType.None;
            if (itemType.ToLower() == MessagingItemType.eMail.ToString().ToLower())
            {
                messagingItemType = MessagingItemType.eMail;
            }

            else if (itemType.ToLower() == MessagingItemType.CalendarAttachment.ToString().ToLower())
            {
                messagingItemType = MessagingItemType.CalendarAttachment;
            }

            else if (itemType.ToLower() == MessagingItemType.Calendar.ToString().ToLower())
            {
                messagingItemType = MessagingItemType.Calendar;
            }

            else if (itemType.ToLower() == MessagingItemType.eMailAttachment.ToString().ToLower())
            {
                messagingItemType = MessagingItemType.eMailAttachment;
            }
            return messagingItemType;
        }

        /// <summary>
        /// Groups READER_ID_FILTER folder ids by reader: each Operand2 is parsed by
        /// FolderID.GetFolderObject, its mailbox reader id becomes the key and the raw Operand2
        /// string is added once. For Operand2 values F1, F2, F1 all of reader R the result is { R:
        /// [F1, F2] }. Without the filter the dictionary is empty; a value that fails to parse ends
        /// the loop, keeping the entries already added.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Dictionary<string, List<string>> GetListOfFolderIDsAndItsReaderID(Dictionary<SearchFilterItem, Filter[]> ObjMultiFilter)
        {
            Dictionary<string, List<string>> ListOfFolderIDsAndItsReaderID = null;
            try
            {
                ListOfFolderIDsAndItsReaderID = new Dictionary<string, List<string>>();

                if (ObjMultiFilter != null && ObjMultiFilter.Count > 0 && ObjMultiFilter.ContainsKey(SearchFilterItem.READER_ID_FILTER) == true)
                {
                    Filter[] ObjFilter = ObjMultiFilter[SearchFilterItem.READER_ID_FILTER];

                    if (ObjFilter != null && ObjFilter.Length > 0)
                    {
                        List<string> FolderIDList = null;
                        foreach (Filter objFilter in ObjFilter)
                        {
                            FolderID objFolderID = TORTEZA.SysMessagingItems.FolderID.GetFolderObject(objFilter.Operand2);
                            if (ListOfFolderIDsAndItsReaderID.ContainsKey(objFolderID.m_objMailboxId.m_strReaderID) == false)
                            {
                                FolderIDList = new List<string>();
                                FolderIDList.Add(objFilter.Operand2);
                                ListOfFolderIDsAndItsReaderID.Add(objFolderID.m_objMailboxId.m_strReaderID, FolderIDList);
                            }
                            else
                            {
                                FolderIDList = ListOfFolderIDsAndItsReaderID[objFolderID.m_objMailboxId.m_strReaderID];
                                if (FolderIDList.Contains(objFilter.Operand2) == false)
                                {
                                    FolderIDList.Add(objFilter.Operand2);
                                    ListOfFolderIDsAndItsReaderID[objFolderID.m_objMailboxId.m_strReaderID] = FolderIDList;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->GetListOfFolderIDsAndItsReaderID:: Message:'" + ex.Message + "'");
                MessageClass.ObjLogger.Error(m_ClassName + "->GetListOfFolderIDsAndItsReaderID:: StackTrace:'" + ex.Message + "'");
            }
            ObjMultiFilter = null;
            return ListOfFolderIDsAndItsReaderID;
        }

        /// <summary>
        /// Runs a ready query against m_SearcherPM, stores the hits for paging when the call is not
        /// thread-safe, and converts hits in score order until 100 results are accepted, with
        /// TotalHits set to the number of hits returned. Returns null when a stop is requested, and
        /// an empty list when the query has no clauses or an error occurs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        List<Result> GetSearchResults(BooleanQuery ConjunctionBooleanQuery, Dictionary<string, List<string>> SearchInReaderIDAndItsFolderIDsList, bool IsAttachmentSearch, ref List<string> SearchResultsItemIDsList, bool RemoveDuplicates, MessagingItemType messagingItemType, bool ThreadSafe, out int TotalHits)
        {
            TotalHits = 0;
            List<Result> SearchResult = new List<Result>();

            try
            {
                // A BooleanQuery with no clauses matches nothing, so the search is skipped and
                // TotalHits stays 0.
                if (ConjunctionBooleanQuery != null && ConjunctionBooleanQuery.Clauses != null && ConjunctionBooleanQuery.Clauses.Count > 0)
                {
                    if (SearchResultsItemIDsList == null)
                    {
                        SearchResultsItemIDsList = new List<string>();
                    }

                    ScoreDoc[] scoreDocs = m_SearcherPM.Search(ConjunctionBooleanQuery, 1000000).ScoreDocs;

                    TotalHits = scoreDocs.Length;
                    // This path stores neither the query nor the analyzer, so after a
                    // regular-expression search GetHighlightedToken receives null for both.
                    if (ThreadSafe == false)
                    {
                        SaveSearchDataStructuresParams objParams = new SaveSearchDataStructuresParams();
                        objParams.RemoveDuplicates = RemoveDuplicates;
                        objParams.objMultiSearcher = m_SearcherPM;
                        objParams.TotalHits = TotalHits;
                        objParams.scoreDocs = scoreDocs;
                        objParams.ItemType = messagingItemType;
                        SaveSearchDataStructures(objParams);
                    }
                    if (scoreDocs != null && scoreDocs.Length > 0)
                    {
                        if (IsAttachmentSearch)
                        {
                            MessageClass.ObjLogger.Error(m_ClassName + " - > GetSearchResults - >Attachment Total Hits:" + TotalHits);
                            MessageClass.ObjLogger.Error(m_ClassName + " - > SearchConcept - > Attachment Hits:" + TotalHits);
                        }
                        else
                        {
                            MessageClass.ObjLogger.Error(m_ClassName + " - > GetSearchResults - >Mails Total Hits:" + TotalHits);
                            MessageClass.ObjLogger.Error(m_ClassName + " - > SearchConcept - > Mails Hits:" + TotalHits);
                        }

                        int Count = 0;
                        foreach (ScoreDoc scoreDoc in scoreDocs)
                        {
                            if (Count >= 100)
                            {
                                break;
                            }
                            if (EMLSearch.m_StopSearch == true)
                            {
                                return null;
                            }
                            // Hit conversion goes through the same shared MD5 list as the keyword
                            // path, so duplicates are filtered the same way.
                            bool bIncludeResult = GetDocumentAndIncludeItInResult(m_SearcherPM, IsAttachmentSearch, RemoveDuplicates, SearchInReaderIDAndItsFolderIDsList, SearchResult, scoreDoc.Doc);

                            if (bIncludeResult == true)
                            {
                                Interlocked.Increment(ref Count);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->GetSearchResults:: Message:'" + ex.Message + "'");
                MessageClass.ObjLogger.Error(m_ClassName + "->GetSearchResults:: StackTrace:'" + ex.Message + "'");
            }
            ConjunctionBooleanQuery = null;
            SearchInReaderIDAndItsFolderIDsList = null;
            return SearchResult;
        }


        /// <summary>
        /// Builds one Result from the document's stored FilePath and EMLHashCode fields, with
        /// ItemID already decoded by the caller; returns true once the result is appended, and
        /// false when reading a field or the Add call throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool AddResult(ref List<Result> tempResults, Document hitDocument, object ItemIDObj, string MD5)
        {
            string strMethName = "AddResult";
            Result objResult = null;
            bool blResult = false;
            try
            {
                objResult = new Result();
                objResult.ItemID = ItemIDObj;
                objResult.FilePath = hitDocument.Get(MessageClass.FilePath);
                objResult.EMLHashCode = hitDocument.Get(MessageClass.EMLHashCode);
                objResult.MD5 = MD5;
                tempResults.Add(objResult);
                blResult = true;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->" + strMethName + ":: Message:'" + ex.Message + "'");
                MessageClass.ObjLogger.Error(m_ClassName + "->" + strMethName + ":: StackTrace:'" + ex.Message + "'");
            }
            finally
            {
                objResult = null;
            }
            return blResult;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<Result> MergeResults(List<Result> ANDConjunctionResults, List<Result> ORConjunctionResults)
        {
            List<Result> Results = null;
            ArrayList IDsToExclude = new ArrayList();
            int Count = 0;
            try
            {
                if (ANDConjunctionResults != null && ANDConjunctionResults.Count > 0)
                    Count = ANDConjunctionResults.Count;
                if (ORConjunctionResults != null && ORConjunctionResults.Count > 0)
                {
                    if (Count == 0)
                        Results = ORConjunctionResults;
                    else
                    {
                        Results = new List<Result>();
                        Results.AddRange(ANDConjunctionResults);
                        Results.AddRange(ORConjunctionResults);
                    }
                }
                else
                    Results = ANDConjunctionResults;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->MergeResults:: Message:'" + ex.Message + "'");
                MessageClass.ObjLogger.Error(m_ClassName + "->MergeResults:: StackTrace:'" + ex.Message + "'");
            }
            finally
            {
                ANDConjunctionResults = null;
                ORConjunctionResults = null;
            }
            return Results;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BooleanQuery GetBooleanQueryObject(List<Query> ConjunctionQueries, Occur conjunctionType)
        {
            BooleanQuery ConjunctionBooleanQuery = new BooleanQuery();
            try
            {
                if (ConjunctionQueries != null && ConjunctionQueries.Count > 0)
                {
                    foreach (Query objQuery in ConjunctionQueries)
                    {
                        try
                        {
                            ConjunctionBooleanQuery.Add(objQuery, conjunctionType);
                        }
                        catch (Exception ex)
                        {
                            MessageClass.ObjLogger.Error(m_ClassName + "->GetBooleanQueryObject:: foreach:: Message:'" + ex.Message + "'");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->GetBooleanQueryObject:: Message:'" + ex.Message + "'");
                MessageClass.ObjLogger.Error(m_ClassName + "->GetBooleanQueryObject:: StackTrace:'" + ex.Message + "'");
            }
            finally
            {
                ConjunctionQueries = null;
            }
            return ConjunctionBooleanQuery;
        }

        /// <summary>
        /// Builds the keyword query. Each filter's Conjuntion decides how the next filter joins:
        /// after AND it is MUST, after NOT MUST_NOT, otherwise it joins an OR group that must match
        /// as a whole; the first filter always joins the OR group. With English tokens in Contains
        /// mode, [subject "invoice" AND, body "paid late"] gives +(body:*paid* body:*late*)
        /// +(subject:*invoice*), plus the reader-ID group when present.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BooleanQuery GetBooleanQuery(Dictionary<SearchFilterItem, Filter[]> ObjMultiFilter, Filter[] ObjFilter, SearchMode objSearchMode)
        {
            // The three groups: incBooleans holds top-level MUST and MUST_NOT clauses and is
            // returned; orcBooleans holds reader-ID OR terms; ORConjunctionBooleanQuery holds
            // filters joined by OR.
            Lucene.Net.Search.BooleanQuery incBooleans = new Lucene.Net.Search.BooleanQuery();
            Lucene.Net.Search.BooleanQuery orcBooleans = new Lucene.Net.Search.BooleanQuery();
            Lucene.Net.Search.BooleanQuery ORConjunctionBooleanQuery = new Lucene.Net.Search.BooleanQuery();
            Lucene.Net.Search.BooleanQuery MustConditionSubQuery = null;
            string wildCardLeft = "", wildCardRight = "";
            CStemmer objStemmer = null;
            bool blORConjunctionORQuery = false;

            try
            {
                // Reader-ID entries marked AND go straight into incBooleans as MUST; the others
                // collect in orcBooleans.
                preparePartialQuery(ObjMultiFilter, SearchFilterItem.READER_ID_FILTER, orcBooleans, incBooleans);


                // Sets the marks put around each unquoted word. Contains adds '*' on both sides
                // only with English tokens; otherwise the text is one quoted phrase, which never
                // gets marks. AND appends '~', a fuzzy match after reparsing; WordStem appends '*'
                // to the stem, a prefix match; NEAR leaves words plain. Modes not listed here keep
                // empty marks.
                switch (objSearchMode)
                {
                    case SearchMode.eMail_Contains:
                        if (m_blEnglishLanguageTokens == true)
                        {
                            wildCardLeft = "*";
                            wildCardRight = "*";
                        }
                        else
                        {
                            wildCardLeft = "";
                            wildCardRight = "";
                        }
                        break;
                    case SearchMode.eMail_Contains_NEAR:
                        wildCardLeft = "";
                        wildCardRight = "";
                        break;
                    case SearchMode.eMail_Contains_AND:
                        wildCardLeft = "";
                        wildCardRight = "~";
                        break;
                    case SearchMode.eMail_Contains_WordStem:
                        objStemmer = new CStemmer();
                        wildCardLeft = "";
                        wildCardRight = "*";
                        break;
                }
                
                if (ObjFilter != null && ObjFilter.Length > 0)
                {

                    // Changes the caller's array: the last filter's conjunction is set to NONE
                    // because no filter follows it. If the last element is null this throws and
                    // the query ends up with only the reader-ID clauses.
                    ObjFilter[ObjFilter.Length - 1].Conjuntion = Conjuntions.NONE;
                    for (int i = 0; i < ObjFilter.Length; i++)
                    {
                        if (ObjFilter[i] != null && ObjFilter[i].Operand1 != null && ObjFilter[i].Operand2 != null)
                        {
                            // Filters of other types add nothing to the query.
                            if (ObjFilter[i].Type == SearchType.Contains)
                            {

                                ObjFilter[i].Operand2 = ObjFilter[i].Operand2.Trim();
                                List<string> lstWordsToSearch = null;
                                // With English tokens each word becomes its own term; otherwise
                                // the text is wrapped in quotes so SplitWordsBySpace returns it as
                                // one phrase, for example hello world becomes "hello world".
                                if (m_blEnglishLanguageTokens == true)
                                {
                                    lstWordsToSearch = SplitWordsBySpace(ObjFilter[i].Operand2);
                                }
                                else
                                {
                                    lstWordsToSearch = SplitWordsBySpace("\"" + ObjFilter[i].Operand2 + "\"");
                                }


                                // A multi-word filter after the first gathers its words in a
                                // sub-query that joins the query once, as a unit, by the previous
                                // filter's conjunction.
                                if (lstWordsToSearch.Count > 1)
                                {
                                    if (i > 0)
                                    {
                                        MustConditionSubQuery = new Lucene.Net.Search.BooleanQuery();
                                    }
                                }
                                if (lstWordsToSearch != null && lstWordsToSearch.Count > 0)
                                {
                                    int Count = 1;
                                    foreach (string strWordToSearch in lstWordsToSearch)
                                    {
                                        string wordStr = "";
                                        try
                                        {
                                            wordStr = strWordToSearch;
                                            if (objSearchMode == SearchMode.eMail_Contains_WordStem)
                                            {
                                                // The quotes are stripped before stemming, so quoted
                                                // words are stemmed too in WordStem mode, though
                                                // they receive no wildcard.
                                                wordStr = objStemmer.GetStem(strWordToSearch.Trim(new char[] { '"' }).Trim());
                                            }
                                            Term denterm = null;
                                            // Quoted entries keep their quotes in the term text so
                                            // reparsing turns them into phrase queries; wildcard
                                            // marks are not added to them.
                                            if (strWordToSearch.StartsWith("\"") && strWordToSearch.EndsWith("\""))
                                            {
                                                denterm = new Term(ObjFilter[i].Operand1, wordStr);
                                            }
                                            else
                                            {
                                                denterm = new Term(ObjFilter[i].Operand1, wildCardLeft + wordStr + wildCardRight);
                                            }

                                            TermQuery TermQuery = new TermQuery(denterm);

                                            // Every word of the first filter goes into the OR
                                            // group as SHOULD, even when the filter holds several
                                            // words.
                                            if (i == 0)
                                            {
                                                ORConjunctionBooleanQuery.Add(TermQuery, Occur.SHOULD);
                                                blORConjunctionORQuery = true;
                                            }
                                            else if (lstWordsToSearch.Count == 1)
                                            {
                                                if (ObjFilter[i - 1].Conjuntion == Conjuntions.AND)
                                                {
                                                    incBooleans.Add(TermQuery, Occur.MUST);
                                                }
                                                else if (ObjFilter[i - 1].Conjuntion == Conjuntions.NOT)
                                                {
                                                    incBooleans.Add(TermQuery, Occur.MUST_NOT);
                                                }
                                                else
                                                {
                                                    ORConjunctionBooleanQuery.Add(TermQuery, Occur.SHOULD);
                                                    blORConjunctionORQuery = true;
                                                }
                                            }
                                            else
                                            {
                                                MustConditionSubQuery.Add(TermQuery, Occur.SHOULD);
                                                // Count numbers the words from 1, so the sub-query
                                                // joins once its last word has been added.
                                                if (Count == lstWordsToSearch.Count)
                                                {
                                                    if (ObjFilter[i - 1].Conjuntion == Conjuntions.AND)
                                                    {
                                                        incBooleans.Add(MustConditionSubQuery, Occur.MUST);
                                                    }
                                                    else if (ObjFilter[i - 1].Conjuntion == Conjuntions.NOT)
                                                    {
                                                        incBooleans.Add(MustConditionSubQuery, Occur.MUST_NOT);
                                                    }
                                                    else
                                                    {
                                                        ORConjunctionBooleanQuery.Add(MustConditionSubQuery, Occur.SHOULD);
                                                        blORConjunctionORQuery = true;
                                                    }
                                                }
                                                Count++;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure on one word is logged at debug level and
                                            // only that word is dropped.
                                            MessageClass.ObjLogger.Debug(m_ClassName + " - > SearchConcept - > " + ex.StackTrace + ex.Message);
                                        }
                                    }
                                }
                            }
                            else if (ObjFilter[i].Operand3 != null && ObjFilter[i].Type == SearchType.SearchDateTime)
                            {
                                Query query = GetDateTimeQuery(ObjFilter[i].Operand1, ObjFilter[i].Operand2, ObjFilter[i].Operand3);

                                if (i == 0)
                                {
                                    ORConjunctionBooleanQuery.Add(query, Occur.SHOULD);
                                    blORConjunctionORQuery = true;
                                }
                                else if (ObjFilter[i - 1].Conjuntion == Conjuntions.AND)
                                {
                                    incBooleans.Add(query, Occur.MUST);
                                }
                                else if (ObjFilter[i - 1].Conjuntion == Conjuntions.NOT)
                                {
                                    incBooleans.Add(query, Occur.MUST_NOT);
                                }
                                else
                                {
                                    ORConjunctionBooleanQuery.Add(query, Occur.SHOULD);
                                    blORConjunctionORQuery = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->GetBooleanQuery:: Message:'" + ex.Message + "'");
                MessageClass.ObjLogger.Error(m_ClassName + "->GetBooleanQuery:: StackTrace:'" + ex.Message + "'");
            }
            try
            {
                // The OR group joins as MUST only if something was put into it, so a query made
                // only of AND and NOT filters is not also required to match an empty group.
                if (blORConjunctionORQuery)
                {
                    incBooleans.Add(ORConjunctionBooleanQuery, Occur.MUST);
                }
                // The reader-ID OR terms are added as MUST only when a READER_ID filter produced
                // clauses; an empty group as MUST would match nothing.
                if (orcBooleans.Clauses.Count > 0)
                {
                    incBooleans.Add(orcBooleans, Occur.MUST);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->GetBooleanQuery:: Message:'" + ex.Message + "'");
                MessageClass.ObjLogger.Error(m_ClassName + "->GetBooleanQuery:: StackTrace:'" + ex.Message + "'");
            }

            return incBooleans;
        }

        /// <summary>
        /// Builds the proximity query: each Contains filter becomes one quoted phrase with slop
        /// Operand3 on field Operand1, written as term text that QueryParser later turns into a
        /// phrase query. Operand2 "quarterly report" with Operand3 "5" gives the text "quarterly
        /// report "~5, matching the words within five positions. The first filter joins by its own
        /// conjunction, AND giving MUST and anything else the OR group; later filters, including
        /// date filters, join by the previous filter's conjunction.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BooleanQuery GetBooleanQueryForProximitySearch(Dictionary<SearchFilterItem, Filter[]> ObjMultiFilter, Filter[] ObjFilter, SearchMode objSearchMode)
        {
            Lucene.Net.Search.BooleanQuery incBooleans = new Lucene.Net.Search.BooleanQuery();
            Lucene.Net.Search.BooleanQuery orcBooleans = new Lucene.Net.Search.BooleanQuery();
            Lucene.Net.Search.BooleanQuery readerBooleans = new Lucene.Net.Search.BooleanQuery();

            string strProximityOutcome = "";
            string strTemp = "";
            string strProximityDistance = "";
            bool blMustSubQueryContainsCondition = false;
            try
            {
                // Unlike the keyword path, location filters are also applied here. They form their
                // own group, which must match as well as the phrases.
                preparePartialQuery(ObjMultiFilter, SearchFilterItem.LOCATION_FILTER, readerBooleans, incBooleans);
                preparePartialQuery(ObjMultiFilter, SearchFilterItem.READER_ID_FILTER, readerBooleans, incBooleans);
                // This is the only mode that reaches here, and both strings stay empty, so each
                // word is added as it stands followed by a space.
                if (objSearchMode == SearchMode.eMail_ProximitySearch)
                {
                    strProximityOutcome = "";
                    strTemp = "";
                }
                if (ObjFilter != null && ObjFilter.Length > 0)
                {

                    // Changes the caller's array in the same way as the keyword path: the last
                    // filter has no follower, so its conjunction is reset to NONE.
                    ObjFilter[ObjFilter.Length - 1].Conjuntion = Conjuntions.NONE;
                    for (int i = 0; i < ObjFilter.Length; i++)
                    {
                        if (ObjFilter[i] != null && ObjFilter[i].Operand1 != null && ObjFilter[i].Operand2 != null)
                        {
                            if (ObjFilter[i].Type == SearchType.Contains)
                            {

                                ObjFilter[i].Operand2 = ObjFilter[i].Operand2.Trim();
                                // Operand3 is appended after '~' as the slop, so it needs to be a
                                // whole number of positions for the parser to accept the phrase.
                                strProximityDistance = ObjFilter[i].Operand3;
                                String strQueryAppender = "";
                                // Text is always split into words here, whatever
                                // m_blEnglishLanguageTokens says; quoted groups come back as
                                // single entries.
                                List<string> lstWordsToSearch = SplitWordsBySpace(ObjFilter[i].Operand2);

                                if (lstWordsToSearch != null && lstWordsToSearch.Count > 0)
                                {
                                    strQueryAppender += "\"";
                                    foreach (string strWordToSearch in lstWordsToSearch)
                                    {
                                        string wordStr = strWordToSearch;
                                        try
                                        {
                                            if (strWordToSearch.StartsWith("\"") && strWordToSearch.EndsWith("\""))
                                            {
                                                // Quoted entries lose their quotes and are added
                                                // only when something is left, so an empty "" adds
                                                // nothing to the phrase.
                                                if (!String.IsNullOrEmpty(strWordToSearch.Trim(new char[] { '"' }).Trim()))
                                                {
                                                    strQueryAppender += strProximityOutcome + strWordToSearch.Trim(new char[] { '"' }).Trim() + strTemp + " ";
                                                }
                                            }
                                            else
                                            {
                                                strQueryAppender += strProximityOutcome + strWordToSearch.Trim(new char[] { '"' }) + strTemp + " ";
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageClass.ObjLogger.Debug(m_ClassName + " - > SearchConcept - > " + ex.StackTrace + ex.Message);
                                        }
                                    }
                                    // The closing quote and the distance make the text one phrase
                                    // for QueryParser, e.g. "a b "~3.
                                    strQueryAppender += "\"~" + strProximityDistance;


                                    TermQuery newQuery = new TermQuery(new Term(ObjFilter[i].Operand1, strQueryAppender));

                                    if (i == 0)
                                    {
                                        // For the first filter only AND changes its placement; NOT
                                        // and every other value put it in the OR group.
                                        if (ObjFilter[i].Conjuntion == Conjuntions.AND)
                                        {
                                            incBooleans.Add(newQuery, Occur.MUST);
                                        }
                                        else if (ObjFilter[i].Conjuntion == Conjuntions.OR)
                                        {
                                            orcBooleans.Add(newQuery, Occur.SHOULD);
                                            blMustSubQueryContainsCondition = true;
                                        }
                                        else
                                        {
                                            orcBooleans.Add(newQuery, Occur.SHOULD);
                                            blMustSubQueryContainsCondition = true;
                                        }
                                    }
                                    else
                                    {
                                        if (ObjFilter[i - 1].Conjuntion == Conjuntions.AND)
                                        {
                                            incBooleans.Add(newQuery, Occur.MUST);
                                        }
                                        else if (ObjFilter[i - 1].Conjuntion == Conjuntions.NOT)
                                        {
                                            incBooleans.Add(newQuery, Occur.MUST_NOT);
                                        }
                                        else
                                        {
                                            orcBooleans.Add(newQuery, Occur.SHOULD);
                                            blMustSubQueryContainsCondition = true;
                                        }
                                    }
                                }
                            }
                            else if (ObjFilter[i].Operand3 != null && ObjFilter[i].Type == SearchType.SearchDateTime)
                            {
                                Query query = GetDateTimeQuery(ObjFilter[i].Operand1, ObjFilter[i].Operand2, ObjFilter[i].Operand3);
                                if (i == 0)
                                {
                                    if (ObjFilter[i].Conjuntion == Conjuntions.AND)
                                    {
                                        incBooleans.Add(query, Occur.MUST);
                                    }
                                    else if (ObjFilter[i].Conjuntion == Conjuntions.OR)
                                    {
                                        orcBooleans.Add(query, Occur.SHOULD);
                                        blMustSubQueryContainsCondition = true;
                                    }
                                    else
                                    {
                                        orcBooleans.Add(query, Occur.SHOULD);
                                        blMustSubQueryContainsCondition = true;
                                    }
                                }
                                else
                                {
                                    if (ObjFilter[i - 1].Conjuntion == Conjuntions.AND)
                                    {
                                        incBooleans.Add(query, Occur.MUST);
                                    }
                                    else if (ObjFilter[i - 1].Conjuntion == Conjuntions.NOT)
                                    {
                                        incBooleans.Add(query, Occur.MUST_NOT);
                                    }
                                    else
                                    {
                                        orcBooleans.Add(query, Occur.SHOULD);
                                        blMustSubQueryContainsCondition = true;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->GetBooleanQueryForProximitySearch:: Message:'" + ex.Message + "'");
                MessageClass.ObjLogger.Error(m_ClassName + "->GetBooleanQueryForProximitySearch:: StackTrace:'" + ex.Message + "'");
            }
            try
            {
                if (blMustSubQueryContainsCondition == true)
                {
                    incBooleans.Add(orcBooleans, Occur.MUST);
                }
                if (readerBooleans.Clauses.Count > 0)
                {
                    incBooleans.Add(readerBooleans, Occur.MUST);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->GetBooleanQueryForProximitySearch:: Message:'" + ex.Message + "'");
                MessageClass.ObjLogger.Error(m_ClassName + "->GetBooleanQueryForProximitySearch:: StackTrace:'" + ex.Message + "'");
            }
            return incBooleans;
        }
        /// <summary>
        /// Builds the regular-expression query from FIELDS_FILTER: Contains entries become a
        /// RegexQuery on field Operand1 with Operand2 as pattern, SearchDateTime entries a date
        /// range. The first filter joins by its own conjunction, AND giving MUST and anything else
        /// the OR group; later filters join by the previous filter's conjunction, with NOT giving
        /// MUST_NOT. For [from "a.*" AND, to "b.*" NONE] the result is +from:a.* +to:b.*.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BooleanQuery CreateBooleanQuery(Dictionary<SearchFilterItem, Filter[]> ObjMultiFilter)
        {
            Lucene.Net.Search.BooleanQuery AndConjunctionBooleanQuery = new Lucene.Net.Search.BooleanQuery();
            Lucene.Net.Search.BooleanQuery ORConjunctionBooleanQuery = new Lucene.Net.Search.BooleanQuery();
            string strMethName = "CreateBooleanQuery";
            bool blORConjunctionANDQuery = false;

            int count = 0;
            try
            {
                if (ObjMultiFilter != null && ObjMultiFilter.Count > 0 && ObjMultiFilter.ContainsKey(SearchFilterItem.FIELDS_FILTER) == true)
                {
                    Filter[] ObjFilter = ObjMultiFilter[SearchFilterItem.FIELDS_FILTER];
                    if (ObjFilter != null && ObjFilter.Length > 0)
                    {
                        foreach (Filter objFilter in ObjFilter)
                        {
                            Query query = null;
                            if (objFilter.Type == SearchType.Contains)
                            {
                                query = GetRegexQueryObject(objFilter.Operand1, objFilter.Operand2);
                            }
                            else if (objFilter.Type == SearchType.SearchDateTime)
                            {
                                query = GetDateTimeQuery(objFilter.Operand1, objFilter.Operand2, objFilter.Operand3);
                            }
                                
                            // Unlike the keyword and proximity paths, the last filter's
                            // conjunction is left untouched here; it is read only when it is the
                            // sole filter, as the first filter's own conjunction.
                            if (count == 0)
                            {
                                if (objFilter.Conjuntion == Conjuntions.AND)
                                {
                                    AndConjunctionBooleanQuery.Add(query, Occur.MUST);
                                }
                                else if (objFilter.Conjuntion == Conjuntions.OR)
                                {
                                    ORConjunctionBooleanQuery.Add(query, Occur.SHOULD);
                                    blORConjunctionANDQuery = true;
                                }
                                else
                                {
                                        ORConjunctionBooleanQuery.Add(query, Occur.SHOULD);
                                        blORConjunctionANDQuery = true;
                                }
                            }
                            else
                            {
                                    if (ObjFilter[count - 1].Conjuntion == Conjuntions.AND)
                                    {
                                        AndConjunctionBooleanQuery.Add(query, Occur.MUST);
                                    }
                                    else if (ObjFilter[count - 1].Conjuntion == Conjuntions.OR || ObjFilter[count - 1].Conjuntion == Conjuntions.NONE)
                                    {
                                        ORConjunctionBooleanQuery.Add(query, Occur.SHOULD);
                                        blORConjunctionANDQuery = true;
                                    }
                                    else if (ObjFilter[count - 1].Conjuntion == Conjuntions.NOT)
                                    {
                                        AndConjunctionBooleanQuery.Add(query, Occur.MUST_NOT);
                                    }
                                    else
                                    {
                                        ORConjunctionBooleanQuery.Add(query, Occur.SHOULD);
                                        blORConjunctionANDQuery = true;
                                    }
                                
                            }
                            count++;
                        }
                    }
                }
                // The OR group becomes one MUST clause only when something was put into it.
                if (blORConjunctionANDQuery)
                {
                    AndConjunctionBooleanQuery.Add(ORConjunctionBooleanQuery, Occur.MUST);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->" + strMethName + ":: Message:'" + ex.Message + "'");
                MessageClass.ObjLogger.Error(m_ClassName + "->" + strMethName + ":: StackTrace:'" + ex.Message + "'");
            }
            finally
            {
                ObjMultiFilter = null;
            }
            return AndConjunctionBooleanQuery;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetAllFieldQueryConjunctionWise(Dictionary<SearchFilterItem, Filter[]> ObjMultiFilter, out List<Query> AndConjunctionQueries, out List<Query> ORConjunctionQueries)
        {
            AndConjunctionQueries = new List<Query>();
            ORConjunctionQueries = new List<Query>();
            try
            {
                if (ObjMultiFilter != null && ObjMultiFilter.Count > 0 && ObjMultiFilter.ContainsKey(SearchFilterItem.FIELDS_FILTER) == true)
                {
                    Filter[] ObjFilter = ObjMultiFilter[SearchFilterItem.FIELDS_FILTER];

                    if (ObjFilter != null && ObjFilter.Length > 0)
                    {
                        foreach (Filter objFilter in ObjFilter)
                        {
                            if (objFilter.Conjuntion == Conjuntions.AND)
                            {
                                Query query = GetRegexQueryObject(objFilter.Operand1, objFilter.Operand2);
                                AndConjunctionQueries.Add(query);
                            }
                            else if (objFilter.Conjuntion == Conjuntions.OR || objFilter.Conjuntion == Conjuntions.NONE)
                            {
                                Query query = GetRegexQueryObject(objFilter.Operand1, objFilter.Operand2);
                                ORConjunctionQueries.Add(query);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->GetAllFieldQueryConjunctionWise:: Message:'" + ex.Message + "'");
                MessageClass.ObjLogger.Error(m_ClassName + "->GetAllFieldQueryConjunctionWise:: StackTrace:'" + ex.Message + "'");
            }
            finally
            {
                ObjMultiFilter = null;
            }
        }

        /// <summary>
        /// Wraps field and pattern in a RegexQuery; any exception from construction is swallowed
        /// and null is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Query GetRegexQueryObject(string Field, string Expression)
        {
            Query ExpressionQuery = null;
            try
            {
                ExpressionQuery = new RegexQuery(new Term(Field, Expression));
            }
            catch (Exception)
            {
            }
            return ExpressionQuery;
        }


        /// <summary>
        /// Copies the stored bytes out of a BytesRef; null stays null.
        /// </summary>
        private static byte[] BytesOf(BytesRef p_objBytes)
        {
            if (p_objBytes == null)
                return null;
            // A BytesRef can view a slice of a larger buffer, so only Length bytes starting at
            // Offset are copied; for Offset 16 and Length 40 the copy holds bytes 16 to 55 of the
            // buffer.
            byte[] l_arrBytes = new byte[p_objBytes.Length];
            Array.Copy(p_objBytes.Bytes, p_objBytes.Offset, l_arrBytes, 0, p_objBytes.Length);
            return l_arrBytes;
        }

        /// <summary>
        /// Turns the stored DocID bytes back into an item id object with BinaryFormatter, with
        /// ItemIDSerializationBinder limiting which assemblies the types may come from. A null
        /// array throws at the Write call; the callers catch that and skip the hit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object ByteArrayToObject(byte[] arrBytes)
        {
            MemoryStream memStream = new MemoryStream();
            BinaryFormatter binForm = new BinaryFormatter();
            binForm.Binder = new ItemIDSerializationBinder();
            memStream.Write(arrBytes, 0, arrBytes.Length);
            // Write leaves the position at the end of the stream, so it is rewound before
            // Deserialize reads from the start.
            memStream.Seek(0, SeekOrigin.Begin);
            return binForm.Deserialize(memStream);
        }

        /// <summary>
        /// Splits search text on spaces into unquoted single words and quoted phrases. Words from
        /// one starting with a quote to one ending with a quote are joined and returned wrapped in
        /// quotes; unquoted words have special characters turned into spaces and are split again.
        /// For hello "big cat" c++ the result is hello, "big cat", c. Words after an unclosed quote
        /// are returned as separate words: "big cat gives big and cat.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        List<string> SplitWordsBySpace(string p_value)
        {
            List<string> words = new List<string>();
            try
            {
                string[] wordSplits = p_value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                bool startProcessingQuotedString = false;
                string strword = string.Empty;
                foreach(string split in wordSplits)
                {
                    if (!String.IsNullOrEmpty(split))
                    {
                        // A new opening quote while a phrase is still pending first adds the
                        // pending words as a quoted phrase.
                        if (split.StartsWith("\""))
                        {
                            if (!String.IsNullOrEmpty(strword))
                            {
                                strword = removeSpecialChars_forStandardAnalyzer(strword);
                                strword = "\"" + strword + "\"";
                                words.Add(strword);
                            }
                            if (!String.IsNullOrEmpty(split))
                            {
                                strword = string.Empty;
                                startProcessingQuotedString = true;
                            }else
                            {
                                strword = string.Empty;
                                startProcessingQuotedString = false;
                            }
                        }
                        // Inside a phrase each word loses its quote marks and is added with a
                        // trailing space; a bare quote mark adds nothing.
                        if (startProcessingQuotedString == true)
                        {
                            if (!String.IsNullOrEmpty(split.Trim(new char[] { '"' })))
                            {
                                strword += split.Trim(new char[] { '"' }) + " ";
                            }
                        }
                        else
                        {
                            // Outside a phrase the word is added at once, split into pieces
                            // wherever a special character became a space.
                            strword = split.Trim();
                            strword = removeSpecialChars_forStandardAnalyzer(split);

                            foreach (string singleWord in strword.Split(new[] { ' ' }))
                            {
                                if (!String.IsNullOrEmpty(singleWord))
                                {
                                    words.Add(singleWord);
                                }
                            }
                            strword = string.Empty;
                        }
                        // A closing quote ends the phrase: the trailing space is trimmed, special
                        // characters are cleared and the text is wrapped in quotes. A single
                        // quoted word such as "cat" starts and ends on the same piece and gives
                        // "cat".
                        if (split.EndsWith("\""))
                        {
                            if (!String.IsNullOrEmpty(strword) || split.StartsWith("\"") == false)
                            {
                                if (startProcessingQuotedString == true)
                                {
                                    startProcessingQuotedString = false;
                                    strword = strword.TrimEnd();
                                    if (!String.IsNullOrEmpty(strword))
                                    {
                                        strword = removeSpecialChars_forStandardAnalyzer(strword);
                                        strword = "\"" + strword + "\"";
                                        strword = strword.Trim();
                                        words.Add(strword);
                                    }
                                    strword = string.Empty;
                                }
                            }
                        }
                    }
                }
                // Words left over from an unclosed quote are added one by one, without quotes.
                if (!String.IsNullOrEmpty(strword))
                {
                    strword = removeSpecialChars_forStandardAnalyzer(strword);
                    foreach (string singleWord in strword.Split(new[] { ' ' }))
                    {
                        if (!String.IsNullOrEmpty(singleWord))
                        {
                            words.Add(singleWord);
                        }
                        strword = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - >SplitWordsBySpace - > " + ex.StackTrace + ex.Message);
            }
            return words;
        }


        /// <summary>
        /// Replaces each listed character with a space, so a+b(c) becomes "a b c "; callers split
        /// the result on spaces or keep the spaces inside a phrase. Characters not listed, such as
        /// '*', '?', '-' and '"', are kept.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string removeSpecialChars_forStandardAnalyzer(string p_stringToAdd)
        {
            string stringToAdd = string.Empty;
            char[] charsToRemove = new char[] { '\\', '+', '!', '(', ')', ':', '^', '[', ']', '{', '}', '~', '#'};
            try
            {
                stringToAdd = p_stringToAdd;
                foreach (char charToRemove in charsToRemove)
                {
                    try
                    {
                        stringToAdd = stringToAdd.Replace(charToRemove, ' ');
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - >removeSpecialChars_forStandardAnalyzer - > " + ex.StackTrace + ex.Message);
            }
            finally
            {
                charsToRemove = null;
            }
            return stringToAdd;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string parseDateToString(string p_dateString)
        {
            string strConvertedDateString = string.Empty;
            try
            {
                strConvertedDateString = DateTools.DateToString(DateTime.ParseExact(p_dateString, "MM/dd/yyyy hh:mm:ss:tt", CultureInfo.InvariantCulture), DateResolution.MINUTE);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - >parseDateToString - > " + ex.StackTrace + ex.Message);
            }
            return strConvertedDateString;
        }

        /// <summary>
        /// Proximity search: the same flow as SearchConcept, but the query comes from
        /// GetBooleanQueryForProximitySearch, whose phrase text becomes phrase queries with slop
        /// when reparsed. The stop flag is checked only between hits, not before the search, and
        /// the stored entry holds neither the query nor the analyzer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        SearchReturnTypeParams SearchConceptForProximitySearch(SearchParams searchParam, bool IsAttachmentSearch,
                                                               bool RemoveDuplicates, MessagingItemType messagingItemType,
                                                               bool ThreadSafe)
        {
            Filter[] ObjFilter = null;
            List<Result> Result = null;
            int TotalHits = 0;
            SearchReturnTypeParams objSearchReturn = null;
            Dictionary<SearchFilterItem, Filter[]> ObjMultiFilter = searchParam.DicFilterObj;

            try
            {
                List<string> IDsToExclude = new List<string>();
                // Both fields come from SearchDocument; without them the result is empty with
                // TotalHits 0.
                if (m_Directory != null && m_SearcherPM != null)
                {
                    // As in the keyword path, a non-empty dictionary without FIELDS_FILTER throws
                    // here and the outer catch yields an empty result.
                    if (ObjMultiFilter != null && ObjMultiFilter.Count > 0 &&
                        ObjMultiFilter[SearchFilterItem.FIELDS_FILTER] != null)
                    {
                        ObjFilter = ObjMultiFilter[SearchFilterItem.FIELDS_FILTER];
                    }
                    m_ReaderIdAndItsFolderIDsList = GetListOfFolderIDsAndItsReaderID(ObjMultiFilter);
                    BooleanQuery ConjunctionBooleanQuery = GetBooleanQueryForProximitySearch(ObjMultiFilter, ObjFilter,
                                                                                             searchParam.objSearchMode);

                    QueryParser queryPars = new QueryParser(Version.LUCENE_48, "", m_Analyzer);
                    queryPars.AllowLeadingWildcard = true;
                    string parsedQueryStr = ConjunctionBooleanQuery.ToString();
                    Query query = queryPars.Parse(parsedQueryStr);
                    // topDocs.TotalHits counts every match and can exceed the 1,000,000 returned;
                    // the TotalHits handed back uses the array length, while the log lines show
                    // both values.
                    TopDocs topDocs = m_SearcherPM.Search(query, 1000000);
                    ScoreDoc[] scoreDocs = topDocs.ScoreDocs;

                    int scoreDocLength = scoreDocs.Length;

                    TotalHits = scoreDocs.Length;
                    if (ThreadSafe == false)
                    {
                        SaveSearchDataStructuresParams objParams = new SaveSearchDataStructuresParams();
                        objParams.RemoveDuplicates = RemoveDuplicates;
                        objParams.objMultiSearcher = m_SearcherPM;
                        objParams.TotalHits = TotalHits;
                        objParams.scoreDocs = scoreDocs;
                        objParams.ItemType = messagingItemType;
                        SaveSearchDataStructures(objParams);
                    }
                    if (scoreDocLength > 0)
                    {
                        if (IsAttachmentSearch)
                        {
                            MessageClass.ObjLogger.Error(m_ClassName + " - > SearchConceptForProximitySearch - >Attachment Total Hits:" + topDocs.TotalHits);
                            MessageClass.ObjLogger.Error(m_ClassName + " - > SearchConceptForProximitySearch - > Attachment Hits:" + topDocs.ScoreDocs.Length);
                        }
                        else
                        {
                            MessageClass.ObjLogger.Error(m_ClassName + " - > SearchConceptForProximitySearch - >Mails Total Hits:" + topDocs.TotalHits);
                            MessageClass.ObjLogger.Error(m_ClassName + " - > SearchConceptForProximitySearch - > Mails Hits:" + topDocs.ScoreDocs.Length);
                        }
                        m_SearchResultsItemIDsList = new List<string>();
                        Result = new List<Result>();

                        int Count = 0;
                        foreach (ScoreDoc scoreDoc in scoreDocs)
                        {
                            try
                            {
                                if (Count >= 100)
                                {
                                    break;
                                }
                                if (EMLSearch.m_StopSearch == true)
                                {
                                    return null;
                                }
                                bool bIncludeResult = GetDocumentAndIncludeItInResult(m_SearcherPM, IsAttachmentSearch, RemoveDuplicates, m_ReaderIdAndItsFolderIDsList, Result, scoreDoc.Doc);
                                if (bIncludeResult == true)
                                {
                                    Interlocked.Increment(ref Count);
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageClass.ObjLogger.Error(m_ClassName + " - > SearchConcept - > " + ex.StackTrace + ex.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > SearchConcept - > " + ex.StackTrace + ex.Message);
            }
            finally
            {
                ObjFilter = null;
                m_ReaderIdAndItsFolderIDsList = null;
                objSearchReturn = new SearchReturnTypeParams();
                objSearchReturn.Results = Result;
                objSearchReturn.TotalHits = TotalHits;
            }
            return objSearchReturn;
        }

        /// <summary>
        /// Builds an inclusive range on field operand1 from the date in operand2 to the date in
        /// operand3. Each date is parsed with Convert.ToDateTime under the current culture and
        /// written by DateTools at millisecond resolution as 17 digits, yyyyMMddHHmmssfff. Read as
        /// a number, the lower bound is lowered by one and the upper raised by one, so a stamp
        /// ending 120 becomes ...119 below and ...121 above. A date that cannot be parsed throws to
        /// the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Query GetDateTimeQuery(string operand1, string operand2, string operand3)
        {
            long lTemp = 0;
            string strOperand2FormatedTime = DateTools.DateToString(Convert.ToDateTime(operand2), DateResolution.MILLISECOND);
            if (long.TryParse(strOperand2FormatedTime, out lTemp))
                strOperand2FormatedTime = Convert.ToString(lTemp - 1);
            string strOperand3FormatedTime = DateTools.DateToString(Convert.ToDateTime(operand3), DateResolution.MILLISECOND);
            if (long.TryParse(strOperand3FormatedTime, out lTemp))
                strOperand3FormatedTime = Convert.ToString(lTemp + 1);
            Term strStartDateTerm = new Term(operand1, strOperand2FormatedTime + "*");
            Term EndDateTerm = new Term(operand1, strOperand3FormatedTime + "*");

            // A '*' is added to both bounds as part of the literal text; TermRangeQuery compares
            // terms as text, so it is not treated as a wildcard here.
            return TermRangeQuery.NewStringRange(operand1, strOperand2FormatedTime + "*", strOperand3FormatedTime + "*", true, true);
        }

        /// <summary>
        /// Marks query matches in body with the analyzer and query stored by the latest
        /// non-thread-safe search of that item type; returns null when no entry is stored or an
        /// error occurs. Only the keyword path stores a query and analyzer, so after a
        /// regular-expression or proximity search both are null in the entry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string GetHighlightedToken(string body, MessagingItemType p_ItemType)
        {
            string highlightedToken = null;
            try
            {
                SearchDataStructures objSearchDataStructures = GetMultiSearcherObject(p_ItemType);
                if (objSearchDataStructures != null)
                {
                    TokenHighlighter highlighter = new TokenHighlighter();
                    highlightedToken = highlighter.GetHighlightedToken(body, objSearchDataStructures.objAnalyzer, objSearchDataStructures.objBooleanQuery);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->GetHighlightedToken" + ex.StackTrace + ex.Message);
            }
            return highlightedToken;
        }
        /// <summary>
        /// Reads the indexed languages from the protected XML file: the text is decrypted through
        /// FileProtection, and each Language element whose CreateIndex attribute is exactly "True"
        /// gives an entry keyed by Name, with DisplayName and the IndexFoldeName attribute, spelled
        /// so in the file. A missing file yields a single English entry using folder "Eng"; errors
        /// are logged and the entries read so far are returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Dictionary<string, MessageClass.Language> GetLanguageList()
        {
            string strName = "";
            string strDisplayName = "";
            string strIndexFolderName = "";
            MessageClass.Language objLang = null;
            Dictionary<string, MessageClass.Language> LanguageDictionary = new Dictionary<string, MessageClass.Language>();
            try
            {
                if (!File.Exists(MessageClass.SearchLanguages.XML_File_PATH))
                {
                    objLang = new MessageClass.Language();
                    objLang.m_strName = "English";
                    objLang.m_strDisplayName = "English";
                    objLang.m_strIndexFolderName = "Eng";
                    LanguageDictionary.Add(objLang.m_strName, objLang);
                    // The English entry is added before throwing, so the dictionary returned after
                    // the catch still holds a language to search.
                    throw new Exception("Unable to find readers xml file at location:'" + MessageClass.SearchLanguages.XML_File_PATH + "'");
                }
                string strXmlText = new TORTEZA.MailExaminerCommon.FileProtection().DecryptXMLFile(MessageClass.SearchLanguages.XML_File_PATH);
                // An empty decrypted text gives an empty dictionary, without a log line.
                if (!String.IsNullOrEmpty(strXmlText))
                {
                    XmlDocument Document = new XmlDocument();
                    Document.LoadXml(strXmlText);
                    XmlNodeList LanguageNodeList = Document.GetElementsByTagName("Language");
                    if (LanguageNodeList != null && LanguageNodeList.Count > 0)
                    {
                        foreach (XmlNode LanguageNode in LanguageNodeList)
                        {
                            if (LanguageNode != null && LanguageNode.Name == "Language")
                            {
                                // An element without a CreateIndex attribute throws here, ending
                                // the loop; languages already added are kept.
                                if (LanguageNode.Attributes["CreateIndex"].Value == "True")
                                {
                                    strName = null;
                                    strDisplayName = null;
                                    strIndexFolderName = null;
                                    if (LanguageNode.Attributes["Name"] != null)
                                    {
                                        strName = LanguageNode.Attributes["Name"].Value;
                                    }
                                    if (LanguageNode.Attributes["DisplayName"] != null)
                                    {
                                        strDisplayName = LanguageNode.Attributes["DisplayName"].Value;
                                    }
                                    if (LanguageNode.Attributes["IndexFoldeName"] != null)
                                    {
                                        strIndexFolderName = LanguageNode.Attributes["IndexFoldeName"].Value;
                                    }
                                    objLang = new MessageClass.Language();
                                    objLang.m_strName = strName;
                                    objLang.m_strDisplayName = strDisplayName;
                                    objLang.m_strIndexFolderName = strIndexFolderName;
                                    // A missing Name gives a null key and a repeated Name a
                                    // duplicate key; either makes Add throw and ends the loop with
                                    // the entries added so far.
                                    LanguageDictionary.Add(objLang.m_strName, objLang);
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("Unable to find tag 'Language' in readers xml file.");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > GetLanguageList - > " + ex.StackTrace + ex.Message);
            }
            return LanguageDictionary;
        }

        /// <summary>
        /// Returns CJKAnalyzer, which indexes CJK text as overlapping character pairs, for the
        /// exact lower-case name "korean", and StandardAnalyzer for any other name, null included.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Analyzer GetAnalyzer(string p_strLanName)
        {
            string strMethodName = "GetAnalyzer";
            Analyzer objAnalyzer = null;
            try
            {
                if (p_strLanName == "korean")
                {
                    objAnalyzer = new CJKAnalyzer(Version.LUCENE_48);
                }
                else
                {
                    objAnalyzer = new StandardAnalyzer(Version.LUCENE_48);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > " + strMethodName + " - > " + ex.StackTrace + ex.Message);
            }
            return objAnalyzer;
        }

        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public SearchClass()
        {
            m_ClassName = "SearchClass";
            // Must exist before any search: while it is null SaveSearchDataStructures only logs
            // and GetMultiSearcherObject returns null, so nothing could be paged or highlighted.
            m_SearchDataStructures = new Dictionary<MessagingItemType, SearchDataStructures>();
        }

    }
}
