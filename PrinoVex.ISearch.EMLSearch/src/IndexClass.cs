/*
 * Keeps one Lucene IndexWriter per folder ID and builds the documents it indexes from mail text,
 * attachment files, metadata fields and dates. CreateIndex opens or creates the folder's index,
 * picks an analyzer by language and registers the writer and directory in DicIndexObject under
 * lockObj. IndexDocument, CommitIndex and CloseIndex look the writer up by that same ID, so
 * CreateIndex must run first; otherwise those calls only log or do nothing. AddDocumentToIndex
 * does the per-document work and bumps the shared MessageClass counters that CloseIndex reports.
 * Private helpers choose an index subfolder by size and merge full subfolders, deleting the
 * sources on a background thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

using Lucene.Net.Analysis.Cjk;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Util;
using PrinoVex.ISearch;
using System.Text;
using PrinoVex.ISearch.EMLSearch;
using System.Runtime.CompilerServices;
using IndexType = PrinoVex.ISearch.ISearch.IndexType;

namespace PrinoVex.ISearch.EMLSearch
{
    internal class IndexClass : IDisposable
    {
        #region Declaration

        /// <summary>
        /// Prefix for every log message written by this class.
        /// </summary>
        private string m_ClassName = "IndexClass";
        /// <summary>
        /// Holds only the path from the most recent CreateIndex call; nothing later in the class
        /// reads it back per folder.
        /// </summary>
        private string IndexFolderPath;
        /// <summary>
        /// Overwritten by each CreateIndex call; the directory that belongs to a folder ID is the
        /// copy kept in its IndexObject, which CloseIndex disposes.
        /// </summary>
        private Lucene.Net.Store.Directory m_Directory;
        private DirectoryInfo indexDirInfo;
        /// <summary>
        /// Guards DicIndexObject and is held only for lookups, adds and removes, never while Lucene
        /// work runs.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// One writer and directory per folder ID, added by CreateIndex and removed by CloseIndex.
        /// </summary>
        private Dictionary<string, IndexObject> DicIndexObject = new Dictionary<string, IndexObject>();
        private object m_ifilterReaderLock = new object();

        #endregion

        #region CreateIndex - Main method For Indexing Start
        /// <summary>
        /// A missing folder gets a new index in CREATE mode and an existing one is opened in APPEND
        /// mode. If the folder still holds a write lock, the lock is cleared with
        /// IndexWriter.Unlock and opening is retried once. Any other failure is logged and not
        /// rethrown, so the caller sees it only as a missing writer on later calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CreateIndex(string f_IndexFolderPath, string FolderID, string p_strLanguage, out Lucene.Net.Analysis.Analyzer p_analyzer)
        {
            IndexWriter writer = null;
            IndexObject objIndexeObj = null;
            // Assigned before the try so the out parameter has a value on every path.
            p_analyzer = null;
            try
            {
                IndexFolderPath = f_IndexFolderPath;

                //Perform check for FolderExist and create IndexWriter object
                switch (p_strLanguage)
                {
                    // Matching is exact and case-sensitive: "korean" selects CJKAnalyzer, while
                    // "Korean" or any unlisted string falls to the default StandardAnalyzer.
                    case "English":
                        p_analyzer = new StandardAnalyzer(LuceneVersion.LUCENE_48);
                        break;
                    case "korean":
                        p_analyzer = new CJKAnalyzer(LuceneVersion.LUCENE_48);
                        break;
                    default:
                        p_analyzer = new StandardAnalyzer(LuceneVersion.LUCENE_48);
                        break;
                }

                if (!Directory.Exists(IndexFolderPath))
                {
                    indexDirInfo = new DirectoryInfo(IndexFolderPath);
                    m_Directory = Lucene.Net.Store.FSDirectory.Open(indexDirInfo);

                    writer = new IndexWriter(m_Directory, NewConfig(p_analyzer, true));
                }
                else
                {
                    try
                    {
                        indexDirInfo = new DirectoryInfo(IndexFolderPath);
                        m_Directory = Lucene.Net.Store.FSDirectory.Open(indexDirInfo);

                        writer = new IndexWriter(m_Directory, NewConfig(p_analyzer, false));
                    }
                    catch (Lucene.Net.Store.LockObtainFailedException)
                    {
                        indexDirInfo = new DirectoryInfo(IndexFolderPath);
                        m_Directory = Lucene.Net.Store.FSDirectory.Open(indexDirInfo);
                        // Reached only after the first open failed on the lock; Unlock removes the
                        // write lock left in the directory so the second attempt can take it.
                        IndexWriter.Unlock(m_Directory);
                        writer = new IndexWriter(m_Directory, NewConfig(p_analyzer, false));
                    }
                }
                // The merge settings (MergeFactor 800, MaxMergeDocs 100000) come with NewConfig.
                writer.Config.RAMBufferSizeMB = 10d;
                //Add index writer into Dictionary against folder id
                lock (lockObj)
                {
                    // The writer is opened before this lock is taken; only the registration is
                    // guarded, so opening does not block other threads' lookups.
                    objIndexeObj = new IndexObject();
                    objIndexeObj.m_Directory = m_Directory;
                    objIndexeObj.m_Writer = writer;
                    // Dictionary.Add throws on a FolderID that is already registered; the outer
                    // catch logs it and the earlier entry stays in place.
                    DicIndexObject.Add(FolderID, objIndexeObj);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > IndexDocument - > " + ex.StackTrace + ex.Message);
            }
            finally
            {
                objIndexeObj = null;
            }
        }
        #endregion

        #region Add a document to indexwriter
        /// <summary>
        /// Looks up the folder's writer under lockObj, then adds the document outside the lock,
        /// since Lucene's IndexWriter accepts concurrent AddDocument calls. An unknown
        /// IndexFolderID logs an error and returns false. The result is AddDocumentToIndex's
        /// status, which becomes true only for an attachment whose text came through DefaultParser,
        /// so false also comes back for mail, calendar, PDF, CSV and RAR documents that were added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IndexDocument(string filePath, Hashtable Fields, Object DocId, Hashtable datetimeHT, IndexFileType fileType, string emlHashCode, string Content, string IndexFolderID, bool ConcatAllSearchableFieldsIntoNewField, List<string> SearchableFieldNames, Dictionary<string, IndexType> p_FieldNamesAndItsIndexType)
        {
            MessageClass.ObjLogger.Info("---IndexClass--In IndexDocument Method");
            IndexWriter writer = null;
            bool result = false;
            try
            {
                lock (lockObj)
                {
                    if (DicIndexObject.ContainsKey(IndexFolderID))
                    {
                        writer = DicIndexObject[IndexFolderID].m_Writer;
                    }
                }
                if (writer != null)
                {
                    result = AddDocumentToIndex(writer, filePath, Content, Fields, DocId, datetimeHT, fileType, emlHashCode, ConcatAllSearchableFieldsIntoNewField, SearchableFieldNames, p_FieldNamesAndItsIndexType);
                }
                else
                {
                    MessageClass.ObjLogger.Error(m_ClassName + " -> Writer Object is NULL");
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> IndexDocument ->" + ex.StackTrace + ex.Message);
            }
            Fields = null;
            Content = null;
            datetimeHT = null;
            writer = null;
            SearchableFieldNames = null;
            MessageClass.ObjLogger.Info("---IndexClass--Out IndexDocument Method");
            return result;
        }
        #endregion

        #region Optimize And Commit
        /// <summary>
        /// ForceMerge(1, false) starts the merge and returns without waiting for it. Commit then makes
        /// the added documents visible to new readers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CommitIndex(string IndexFolderID)
        {
            IndexWriter writer = null;
            try
            {
                // An unknown IndexFolderID leaves writer null, so nothing is merged or committed
                // and nothing is logged.
                lock (lockObj)
                {
                    if (DicIndexObject.ContainsKey(IndexFolderID))
                    {
                        writer = DicIndexObject[IndexFolderID].m_Writer;
                    }
                }
                if (writer != null)
                {
                    //Optimize index
                    writer.ForceMerge(1, false);

                    //Commit writer operation
                    writer.Commit();
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> CommitIndex ->" + ex.StackTrace + ex.Message);
            }
            finally
            {
                writer = null;
            }
        }

        #endregion

        #region Close IndexWriter
        /// <summary>
        /// The out counts are read from the static MessageClass counters before closing; they are
        /// totals over every folder indexed in this process and are not reset here. The entry is
        /// removed under the lock, so later calls with the same ID find no writer. Disposing a
        /// Lucene IndexWriter commits its pending changes and releases the write lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CloseIndex(string IndexFolderID, out int MailsIndx, out int AttachmentsIndx, out int Calendarindx)
        {
            IndexWriter writer = null;
            Lucene.Net.Store.Directory directory = null;
            MailsIndx = MessageClass.MailsIndexed;
            AttachmentsIndx = MessageClass.AttachmentsIndexed;
            Calendarindx = MessageClass.CalendarIndexed;
            try
            {
                lock (lockObj)
                {
                    if (DicIndexObject.ContainsKey(IndexFolderID))
                    {
                        var indexObj = DicIndexObject[IndexFolderID];
                        writer = indexObj.m_Writer;
                        directory = indexObj.m_Directory;
                        DicIndexObject.Remove(IndexFolderID);
                    }
                }
                if (writer != null)
                {
                    // Lets close the Lucene writer & Directory
                    writer.Dispose();
                    // The directory is disposed only after the writer, which still writes to it
                    // while closing.
                    if (directory != null)
                    {
                        directory.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> CloseIndex ->" + ex.StackTrace + ex.Message);
            }
            finally
            {
                directory = null;
                writer = null;
            }
        }
        #endregion

        #region Core methods

        /// <summary>
        /// add document to the writer to be indexed
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="Content"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AddDocumentToIndex(IndexWriter writer, string FilePath, string Content, Hashtable Fields, Object DocId, Hashtable DateTimeHT, IndexFileType fileType, string emlHashCode, bool ConcatAllSearchableFieldsIntoNewField, List<string> SearchableFieldNames, Dictionary<string, IndexType> p_FieldNamesAndItsIndexType)
        {
            // Builds one Lucene document: attachments get their text from the file at FilePath,
            // mail passes its text in Content, then stored fields for DocId, path and hash, the
            // metadata fields, the dates and the optional combined All fields are added before
            // writer.AddDocument. An error in one metadata or date entry is logged and only that
            // field is skipped.
            MessageClass.ObjLogger.Info("---IndexClass--In AddDocumentToIndex Method");
            Document doc = null;
            // Attachments ignore the Content argument and start empty, so a skipped file type such
            // as .rar is still indexed with empty attachment text; for other types a null Content
            // becomes "".
            Content = fileType == IndexFileType.Attachment ? "" : (Content ?? "");
            bool status = false;
            StringBuilder SearchField = new StringBuilder();
            try
            {
                if (fileType == IndexFileType.Attachment)
                {
                    try
                    {
                        #region Common To attachment types cal file or mails
                        try
                        {
                            string extension = Path.GetExtension(FilePath);
                            // ToUpper makes the extension test case-insensitive: "report.Pdf"
                            // yields ".PDF" and takes this branch.
                            if (!string.IsNullOrEmpty(extension) && extension.ToUpper() == ".PDF")
                            {
                                // PDF text comes from PDFParser; the "empty" message logs for a PDF
                                // with no text (scanned pages).
                                PDFParser objPdfParser = new PDFParser();
                                Content = objPdfParser.Extract(FilePath);
                                if (Content.Trim() == "")
                                {
                                    MessageClass.ObjLogger.Info("--- IFilter ReadContent is Empty or no IFilter Found for FileName:: " + FilePath);
                                }
                            }
                            else if (!string.IsNullOrEmpty(extension) && extension.ToUpper() == ".RAR")
                            {
                                MessageClass.ObjLogger.Info("--- Rar file not indexed. Failed to index file:: " + FilePath);
                            }
                            else if (!string.IsNullOrEmpty(extension) && extension.ToUpper() == ".CSV")
                            {
                                Content = ExtratCSVText(FilePath);
                            }
                            else
                            {
                                // Everything else, including files with no extension, goes through
                                // DefaultParser; an empty FilePath skips extraction and leaves
                                // Content empty.
                                if (!string.IsNullOrEmpty(FilePath))
                                {
                                    string FileType = System.IO.Path.GetExtension(FilePath);

                                    DefaultParser objTikaParser = new DefaultParser();
                                    Content = objTikaParser.Extract(FilePath);
                                    if (string.IsNullOrEmpty(Content))
                                    {
                                        // IntPtr.Size is 4 only in a 32-bit process, so this
                                        // message is logged only there.
                                        if (IntPtr.Size == 4)
                                        {
                                            MessageClass.ObjLogger.Info("Error Extracting text from local filters switch to service Extraction");
                                        }
                                    }

                                    // This branch is the only place status is set, so the method's
                                    // result reflects whether DefaultParser produced text.
                                    if (Content == "")
                                    {
                                        MessageClass.ObjLogger.Info("--- IFilter ReadContent is Empty or no IFilter Found for FileName:: " + FilePath);
                                        Content = "";
                                        status = false;
                                    }
                                    else
                                    {
                                        status = true;
                                    }
                                }
                            }
                        }
                        catch (Exception Ex)
                        {
                            // Any extraction failure leaves Content empty, so the document is
                            // still added, just without attachment text.
                            status = false;
                            Content = "";
                            MessageClass.ObjLogger.Error(Environment.NewLine + m_ClassName + " - > readContent - > FileName:: " + FilePath + Environment.NewLine + Ex.StackTrace + Ex.Message);
                        }
                        #endregion
                    }
                    finally
                    {
                        // Forces a full garbage collection after every attachment, whether
                        // extraction succeeded or threw.
                        GC.Collect();
                    }
                    // if delete option for attached files is enable
                    try
                    {
                        // Deletion happens after extraction and before the document is built, so
                        // the FilePath field still names the removed file; any delete failure is
                        // swallowed by the empty catch.
                        if (MessageClass.IsDeleteAttachFile)
                        {
                            if (File.Exists(FilePath))
                            {
                                File.Delete(FilePath);
                            }
                        }
                    }
                    catch { }
                }
                MessageClass.ObjLogger.Info("---IndexClass--Start adding document.");
                // make a new, empty document
                doc = new Document();
                //add DocId for database field in index.
                if (DocId != null)
                {
                    // StoredField is stored but not indexed, so DocID can be read back from hits
                    // but not searched; the bytes are BinaryFormatter output and need
                    // BinaryFormatter to turn back into the object.
                    doc.Add(new StoredField(MessageClass.DocID, ObjectToByteArray(DocId)));
                }
                if (!string.IsNullOrEmpty(FilePath))
                {
                    // NOT_ANALYZED keeps the whole path as one term, so it matches only exactly.
                    doc.Add(new Field(MessageClass.FilePath, FilePath, Field.Store.YES, Field.Index.NOT_ANALYZED));
                }
                if (!string.IsNullOrEmpty(emlHashCode))
                {
                    doc.Add(new Field(MessageClass.EMLHashCode, emlHashCode, Field.Store.YES, Field.Index.NOT_ANALYZED));
                }
                else
                {
                    // Every document therefore carries the hash field, empty when no hash was
                    // given.
                    doc.Add(new Field(MessageClass.EMLHashCode, "", Field.Store.YES, Field.Index.NOT_ANALYZED));
                }
                //adding content
                if (fileType == IndexFileType.Eml)
                {
                    // Only Eml and Attachment documents get a content field; Calendar documents
                    // carry metadata and dates only.
                    doc.Add(new Field(MessageClass.DocContent, Content, Field.Store.YES, Field.Index.ANALYZED));
                }
                else if (fileType == IndexFileType.Attachment)
                {
                    // The empty catch drops any failure here; if the analyzed field was already
                    // added it stays and the document is still written.
                    try
                    {
                        doc.Add(new Field(MessageClass.AttachmentContent, Content, Field.Store.YES, Field.Index.ANALYZED));
                        // The whole text is also kept as one untokenized term for exact-match
                        // lookup. Oversized terms are cut by LimitTerm.
                        doc.Add(new Field("ATTACHMENT_NOT_ANALYZED", LimitTerm(Content, Field.Index.NOT_ANALYZED), Field.Store.YES, Field.Index.NOT_ANALYZED));
                    }
                    catch { }
                }
                // adding Fields
                if (Fields != null && Fields.Count > 0)
                {
                    foreach (DictionaryEntry obj in Fields)
                    {
                        try
                        {
                            // Entries with a null key or null value are skipped without a log
                            // message.
                            if (obj.Key != null && obj.Value != null)
                            {
                                // Fields absent from p_FieldNamesAndItsIndexType are ANALYZED.
                                // LimitTerm cuts only untokenized values, and the cut string is
                                // also what is stored, so a 10000-character value mapped to
                                // NoAnalyzed is indexed and stored as its first 8000 characters.
                                Field.Index l_Index = GetIndexTypeForField(p_FieldNamesAndItsIndexType, obj.Key.ToString());
                                doc.Add(new Field(obj.Key.ToString(), LimitTerm(obj.Value.ToString(), l_Index), Field.Store.YES, l_Index));

                                if (ConcatAllSearchableFieldsIntoNewField)
                                {
                                    // With the combined field on but SearchableFieldNames null or
                                    // empty, the error below is logged once per metadata entry and
                                    // nothing is appended.
                                    if (SearchableFieldNames != null && SearchableFieldNames.Count > 0)
                                    {
                                        if (SearchableFieldNames.Contains(obj.Key.ToString()))
                                        {
                                            // Each value gets a leading "\r\n", in Hashtable
                                            // enumeration order, which is not insertion order:
                                            // values "Hi" and "Bob" give "\r\nHi\r\nBob" or the
                                            // reverse.
                                            SearchField.Append("\r\n" + obj.Value.ToString());
                                        }
                                    }
                                    else
                                    {
                                        MessageClass.ObjLogger.Error(m_ClassName + " - > AddDocumentToIndex - > SearchableFieldNames list is either null or empty.");
                                    }
                                }
                            }
                        }
                        catch (Exception Ex)
                        {
                            MessageClass.ObjLogger.Error(m_ClassName + " - > AddDocumentToIndex - > " + Ex.StackTrace + Ex.Message);
                        }
                    }
                }

                //adding DateTime
                if (DateTimeHT != null && DateTimeHT.Count > 0)
                {
                    foreach (DictionaryEntry obj in DateTimeHT)
                    {
                        try
                        {
                            if (obj.Key != null && obj.Value != null)
                            {
                                // Convert.ToDateTime accepts a DateTime or a string parsed with
                                // the current culture. DateTools at SECOND resolution writes a
                                // 14-digit yyyyMMddHHmmss string whose text order matches time
                                // order, so range queries work on it. A value that fails to
                                // convert skips only that field.
                                doc.Add(new Field(obj.Key.ToString(), DateTools.DateToString(Convert.ToDateTime(obj.Value), DateResolution.SECOND), Field.Store.YES, Field.Index.NOT_ANALYZED));
                            }
                        }
                        catch (Exception Ex)
                        {
                            MessageClass.ObjLogger.Error(m_ClassName + " - > AddDocumentToIndex - > " + Ex.StackTrace + Ex.Message);
                        }
                    }
                }

                // All and AllNotAnalyzed are added whenever the flag is set, even when no
                // searchable value matched, in which case both hold "".
                if (ConcatAllSearchableFieldsIntoNewField)
                {
                    string str = string.Empty;
                    if (!string.IsNullOrEmpty(SearchField.ToString()))
                    {
                        // Trimming removes the leading "\r\n" left by the first append and any
                        // trailing newlines, and Trim strips other outer whitespace:
                        // "\r\nHi\r\nBob" becomes "Hi\r\nBob".
                        str = SearchField.ToString().TrimEnd('\n', '\r');
                        str = str.TrimStart('\r', '\n');
                        str = str.Trim();
                    }
                    doc.Add(new Field("All", str.ToString(), Field.Store.YES, Field.Index.ANALYZED));
                    doc.Add(new Field("AllNotAnalyzed", LimitTerm(str.ToString(), Field.Index.NOT_ANALYZED), Field.Store.YES, Field.Index.NOT_ANALYZED));
                }

                if (writer != null)
                {
                    writer.AddDocument(doc);
                    // Counters rise only after AddDocument returns, so a throwing AddDocument
                    // leaves them unchanged; Interlocked keeps each increment atomic when several
                    // threads index at once.
                    if (fileType == IndexFileType.Eml)
                    {
                        System.Threading.Interlocked.Increment(ref MessageClass.MailsIndexed);
                    }
                    else if (fileType == IndexFileType.Attachment)
                    {
                        System.Threading.Interlocked.Increment(ref MessageClass.AttachmentsIndexed);

                    }
                    else if (fileType == IndexFileType.Calendar)
                    {
                        System.Threading.Interlocked.Increment(ref MessageClass.CalendarIndexed);
                    }
                }
                else
                {
                    MessageClass.ObjLogger.Error(m_ClassName + " - > AddDocumentToIndex - >  -> ** Writer Object is NULL **");
                }
                MessageClass.ObjLogger.Info("---IndexClass--document added.");
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > AddDocumentToIndex - > " + Ex.StackTrace + Ex.Message);
            }
            finally
            {
                writer = null;
                doc = null;
                Fields = null;
                DateTimeHT = null;
                Content = null;
                SearchableFieldNames = null;
            }
            MessageClass.ObjLogger.Info("---IndexClass--Out AddDocumentToIndex Method");
            return status;
        }

        /// <summary>
        /// Returns ANALYZED unless FieldName is non-empty and present as a key in the map; key
        /// matching follows the passed dictionary's own comparer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Field.Index GetIndexTypeForField(Dictionary<string, IndexType> p_FieldNameAndItsIndexType, string FieldName)
        {
            Field.Index result = Field.Index.ANALYZED;
            try
            {
                if (!string.IsNullOrEmpty(FieldName) && p_FieldNameAndItsIndexType != null && p_FieldNameAndItsIndexType.Count > 0 && p_FieldNameAndItsIndexType.ContainsKey(FieldName))
                {
                    IndexType indexType = p_FieldNameAndItsIndexType[FieldName];
                    result = GetIndexType(indexType);
                }
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > GetIndexTypeForField - >  ErrorMessage:'" + Ex.Message + "' StackTrace:'" + Ex.StackTrace + "'");
            }
            return result;
        }

        /// <summary>
        /// Maps each listed IndexType to the Field.Index of the same meaning; any other value keeps
        /// the ANALYZED default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Field.Index GetIndexType(IndexType p_IndexType)
        {
            Field.Index indexType = Field.Index.ANALYZED;
            try
            {
                if (p_IndexType == IndexType.Analyzed)
                {
                    indexType = Field.Index.ANALYZED;
                }
                else if (p_IndexType == IndexType.AnalyzedNoNorms)
                {
                    indexType = Field.Index.ANALYZED_NO_NORMS;
                }
                else if (p_IndexType == IndexType.No)
                {
                    indexType = Field.Index.NO;
                }
                else if (p_IndexType == IndexType.NoAnalyzed)
                {
                    indexType = Field.Index.NOT_ANALYZED;
                }
                else if (p_IndexType == IndexType.NoAnalyzedNoNorms)
                {
                    indexType = Field.Index.NOT_ANALYZED_NO_NORMS;
                }
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > GetIndexType - >  ErrorMessage:'" + Ex.Message + "' StackTrace:'" + Ex.StackTrace + "'");
            }
            return indexType;
        }

        /// <summary>
        /// Writer settings: a new index or one appended to. MergeFactor 800 lets many segments build
        /// up before a merge, and MaxMergeDocs caps merged segments at 100000 documents. This trades
        /// more open files for fewer merges during bulk indexing.
        /// </summary>
        private static IndexWriterConfig NewConfig(Lucene.Net.Analysis.Analyzer p_analyzer, bool p_blCreate)
        {
            IndexWriterConfig l_objConfig = new IndexWriterConfig(LuceneVersion.LUCENE_48, p_analyzer);
            // CREATE replaces whatever index the directory holds, while APPEND opens an existing
            // one, so callers choose CREATE only when the folder does not exist yet.
            l_objConfig.OpenMode = p_blCreate ? OpenMode.CREATE : OpenMode.APPEND;
            l_objConfig.MergePolicy = new LogByteSizeMergePolicy { MergeFactor = 800, MaxMergeDocs = 100000 };
            return l_objConfig;
        }

        /// <summary>
        /// Lucene refuses a whole document when one untokenized term is longer than 32766 UTF-8
        /// bytes, so such values keep only their first MAX_TERM_CHARS characters.
        /// </summary>
        private const int MAX_TERM_CHARS = 8000;
        /// <summary>
        /// Analyzed types and null values pass through unchanged. A .NET char takes at most 3 UTF-8
        /// bytes, and a surrogate pair takes 4 bytes for 2 chars, so 8000 chars stay at or below
        /// 24000 bytes, under the term limit.
        /// </summary>
        private static string LimitTerm(string p_strValue, Field.Index p_Index)
        {
            if ((p_Index == Field.Index.NOT_ANALYZED || p_Index == Field.Index.NOT_ANALYZED_NO_NORMS) && p_strValue != null && p_strValue.Length > MAX_TERM_CHARS)
                return p_strValue.Substring(0, MAX_TERM_CHARS);
            return p_strValue;
        }

        /// <summary>
        /// Extract text from a CSV file
        /// </summary>
        /// <param name="FilePath"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ExtratCSVText(string FilePath)
        {
            // Returns the raw file text, separators and all, without splitting rows; on a read
            // failure it logs and returns null rather than "".
            string retCSV = null;
            try
            {
                retCSV = File.ReadAllText(FilePath);
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error(Ex.Message);
                MessageClass.ObjLogger.Error(Ex.StackTrace);
            }
            return retCSV;
        }


        /// <summary>
        /// To extract Content using Textextractor service
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="Content"></param>
        /// <param name="Error"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractTextUsingService(string FilePath, ref string Content, ref string Error)
        {
            // Creates a new client for each call and closes it in finally. The service fills Error
            // through the ref argument, and a non-empty Error is logged; if the call throws,
            // Content keeps the caller's value.
            TextExtractorClient.TextExtractor objTextExtractor_WCFClient2 = null;
            try
            {
                objTextExtractor_WCFClient2 = new TextExtractorClient.TextExtractor();
                Content = objTextExtractor_WCFClient2.ExtractTextFromFile(FilePath, ref Error);
                if (!string.IsNullOrEmpty(Error))
                {
                    MessageClass.ObjLogger.Error(Error);
                }
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error(Ex.Message);
                MessageClass.ObjLogger.Error(Ex.StackTrace);
            }
            finally
            {
                if (objTextExtractor_WCFClient2 != null)
                {
                    objTextExtractor_WCFClient2.close();
                }
            }
        }

        /// <summary>
        /// Method to convert object data into byte array
        /// used for Unique refarence indexing
        /// </summary>
        /// <param name="obj">Any type Data Object</param>
        /// <returns>byte[] array</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] ObjectToByteArray(Object obj)
        {
            // BinaryFormatter serializes the whole object graph and needs a [Serializable] type;
            // otherwise Serialize throws, AddDocumentToIndex's outer catch logs it, and that
            // document is not added.
            if (obj == null)
                return null;
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, obj);
            return ms.ToArray();
        }


        /// <summary>
        /// This method Merges the indexes
        /// </summary>
        /// <param name="toBeMergedIndexPath">Contains list of indexes to be merged</param>
        /// <param name="rootIndexFolderPath">Root folder of the indexes</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void mergeIndex(List<string> toBeMergedIndexPath, string rootIndexFolderPath)
        {
            // Picks a target under the merged folder: the first existing subfolder below the
            // MAXMERGEINDEXFILELEN size in MB, else the first free IndexFolderName(n) name with n
            // counting from 1. Sources are added one at a time, so a failing source is logged and
            // skipped while the rest still merge. Only the sources that merged are handed to
            // deleteOldIndexes.
            Lucene.Net.Store.FSDirectory _mergeFSDir;
            DirectoryInfo _indexDir;

            string mergeIndexFolderPath = "";
            Lucene.Net.Analysis.Analyzer tempAnalyzer;
            IndexWriter mergewriter;
            long merger_maxExceedFileSizeInMB;
            bool exists = false;
            string mergedIndexFolderPath;
            string tempStr;

            List<string> Indexes2BDeleted = new List<string>();
            try
            {
                tempAnalyzer = new StandardAnalyzer(LuceneVersion.LUCENE_48);


                mergedIndexFolderPath = Path.Combine(rootIndexFolderPath, MessageClass.MergedIndexFolderName);
                if (!Directory.Exists(mergedIndexFolderPath)) Directory.CreateDirectory(mergedIndexFolderPath);
                DirectoryInfo dirInfo = new DirectoryInfo(mergedIndexFolderPath);

                try
                {
                    // A missing or non-numeric setting throws, either from ToString on null or
                    // from the conversion, and the catch falls back to
                    // MessageClass.MergeIndexFolderLen.
                    merger_maxExceedFileSizeInMB = Convert.ToInt32(ConfigurationManager.AppSettings["MAXMERGEINDEXFILELEN"].ToString());
                }
                catch
                {
                    merger_maxExceedFileSizeInMB = MessageClass.MergeIndexFolderLen;
                }

                string FoldPath = "";
                foreach (DirectoryInfo dir in dirInfo.GetDirectories())
                {
                    FoldPath = "";
                    FoldPath = dir.FullName;
                    // Sizes compare in whole megabytes by integer division: 3500000 bytes gives
                    // 3500000/1024/1024 = 3, so a 3.3 MB folder passes a limit of 4.
                    if (GetDirectorySize(FoldPath) / 1024 / 1024 < merger_maxExceedFileSizeInMB)
                    {
                        mergeIndexFolderPath = FoldPath;
                        exists = true;
                        break;
                    }
                }
                long random = 1;
                if (!exists)
                {
                    // Tries IndexFolderName(1), (2) and so on until a name has no folder; with (1)
                    // and (2) present, (3) is chosen.
                    while (true)
                    {
                        tempStr = null;

                        tempStr = MessageClass.IndexFolderName + "(" + random.ToString() + ")";
                        mergeIndexFolderPath = Path.Combine(mergedIndexFolderPath, tempStr);

                        if (!Directory.Exists(mergeIndexFolderPath)) break;

                        random++;
                    }
                }
                if (!Directory.Exists(mergeIndexFolderPath))
                {
                    // A target that does not exist yet gets a fresh index. An existing one is
                    // appended to, and a leftover write lock is cleared before a single retry.
                    _mergeFSDir = Lucene.Net.Store.FSDirectory.Open(new DirectoryInfo(mergeIndexFolderPath));
                    mergewriter = new IndexWriter(_mergeFSDir, NewConfig(tempAnalyzer, true));
                }
                else
                {
                    try
                    {
                        _mergeFSDir = Lucene.Net.Store.FSDirectory.Open(new DirectoryInfo(mergeIndexFolderPath));
                        mergewriter = new IndexWriter(_mergeFSDir, NewConfig(tempAnalyzer, false));
                    }
                    catch (Lucene.Net.Store.LockObtainFailedException)
                    {
                        _mergeFSDir = Lucene.Net.Store.FSDirectory.Open(new DirectoryInfo(mergeIndexFolderPath));
                        IndexWriter.Unlock(_mergeFSDir);
                        mergewriter = new IndexWriter(_mergeFSDir, NewConfig(tempAnalyzer, false));
                    }

                }



                mergewriter.Config.RAMBufferSizeMB = 50d;

                Lucene.Net.Store.Directory[] dir1 = null;
                for (int i = 0; i < toBeMergedIndexPath.Count; i++)
                {
                    try
                    {
                        dir1 = new Lucene.Net.Store.Directory[1];
                        _indexDir = new DirectoryInfo(toBeMergedIndexPath[i]);

                        dir1[0] = Lucene.Net.Store.FSDirectory.Open(_indexDir);
                        // AddIndexes with Directory arguments copies the source segments into the
                        // target without re-analyzing them, so tempAnalyzer does not touch the
                        // merged documents.
                        mergewriter.AddIndexes(dir1);
                        dir1[0].Dispose();
                        dir1 = null;
                        Indexes2BDeleted.Add(toBeMergedIndexPath[i]);
                    }
                    catch (Exception Ex)
                    {
                        if (dir1 != null)
                        {
                            if (dir1[0] != null)
                            {
                                dir1[0].Dispose();
                            }
                        }
                        dir1 = null;
                        MessageClass.ObjLogger.Error(m_ClassName + " - > mergeIndex:: " + Ex.StackTrace + Ex.Message);
                    }
                }
                // The writer and target are closed before deletion starts, so the merge is
                // finished on disk before any source is removed.
                mergewriter.Dispose();
                _mergeFSDir.Dispose();
                mergewriter = null;
                _mergeFSDir = null;

                object obj = Indexes2BDeleted;
                // Deletion runs on its own thread, so mergeIndex returns without waiting for the
                // old folders to disappear.
                Thread indexing = new Thread(new ParameterizedThreadStart(deleteOldIndexes));
                indexing.Name = "MergeDel";
                indexing.Start(obj);

            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > mergeIndex:: " + Ex.StackTrace + Ex.Message);
            }
        }


        /// <summary>
        /// Deletes Old Indexes used for merging
        /// </summary>
        /// <param name="param">Must be a List<string></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void deleteOldIndexes(Object param)
        {
            // Each folder is deleted recursively and on its own, so one that cannot be removed is
            // logged and the loop goes on. A param that is not a List<string> fails the cast and
            // is logged by the outer catch.
            try
            {

                List<string> toBedeletedIndex = (List<string>)param;

                for (int i = 0; i < toBedeletedIndex.Count; i++)
                {
                    try
                    {
                        System.IO.Directory.Delete(toBedeletedIndex[i], true);
                    }
                    catch (Exception Ex)
                    {
                        MessageClass.ObjLogger.Error(m_ClassName + " - > deleteOldIndexes:: " + Ex.StackTrace + Ex.Message);
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > deleteOldIndexes:: " + Ex.StackTrace + Ex.Message);
            }
        }

        /// <summary>
        /// This method decides the indexfolder path
        /// </summary>
        /// <param name="rootIndexFolderPath"></param>
        /// <returns>the file Path to the new Index</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string getIndexFolderPath(string rootIndexFolderPath)
        {
            // Returns the first non-merged subfolder of the root below the MAXINDEXFILELEN size in
            // MB, so new documents keep going into one folder until it fills. Full folders are
            // collected, and once their count reaches MessageClass.IndexMergeCnt they are merged
            // and the scan stops. If no folder qualifies, a new IndexFolderName(n) path with the
            // lowest free n is returned without creating it.
            string FoldPath = "";
            string tempStr;
            long indexFolderCount = 0;
            List<string> toBeMergedIndexFolderList = new List<string>();
            try
            {
                long maxExceedFileSizeInMB;

                try
                {
                    maxExceedFileSizeInMB = Convert.ToInt32(ConfigurationManager.AppSettings["MAXINDEXFILELEN"].ToString());
                }
                catch
                {
                    maxExceedFileSizeInMB = MessageClass.IndexFolderLen;
                }

                DirectoryInfo dirInfo = new DirectoryInfo(rootIndexFolderPath);

                foreach (DirectoryInfo dir in dirInfo.GetDirectories())
                {
                    FoldPath = "";
                    FoldPath = dir.FullName;
                    // This is a substring test on the full path, so any folder whose path contains
                    // the merged folder name is left out.
                    if (!FoldPath.Contains(MessageClass.MergedIndexFolderName))
                    {
                        if (GetDirectorySize(FoldPath) / 1024 / 1024 < maxExceedFileSizeInMB)
                        {
                            return FoldPath;
                        }
                        else
                        {
                            // Example with IndexMergeCnt 2 and subfolders A, B and C, all full, in
                            // GetDirectories order: A and B are merged, C is not scanned, and a
                            // new folder name is returned. A folder below the limit seen before
                            // the count is reached is returned at once, and no merge happens.
                            indexFolderCount++;
                            toBeMergedIndexFolderList.Add(FoldPath);
                            if (indexFolderCount == MessageClass.IndexMergeCnt)
                            {
                                mergeIndex(toBeMergedIndexFolderList, rootIndexFolderPath);
                                break;
                            }
                        }
                    }
                }
                long i = 1;

                while (true)
                {
                    tempStr = null;
                    tempStr = MessageClass.IndexFolderName + "(" + i.ToString() + ")";
                    FoldPath = Path.Combine(rootIndexFolderPath, tempStr);

                    if (!Directory.Exists(FoldPath))
                    {
                        break;
                    }

                    i++;
                }
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - > getIndexFolderPath:: " + Ex.StackTrace + Ex.Message);
            }
            return FoldPath;
        }

        /// <summary>
        /// Returns the total folder size
        /// </summary>
        /// <param name="DirPath">Pass the string path of folder</param>
        /// <returns>a long value</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static long GetDirectorySize(string DirPath)
        {
            // Sums the byte lengths of all files in the folder and its subfolders; a missing
            // folder throws, and the shown callers catch and log it.
            string[] files = Directory.GetFiles(DirPath, "*.*", SearchOption.AllDirectories);
            long size = 0;
            foreach (string name in files)
            {
                FileInfo info = new FileInfo(name);
                size += info.Length;
            }
            return size;
        }


        /// <summary>
        /// Method to return string formated date to valid DateTools lucene date
        /// </summary>
        /// <param name="p_dateString"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string parseDateToString(string p_dateString)
        {
            // Expects month/day/year, a 12-hour clock and an AM/PM designator after a colon rather
            // than a space, as the format string spells out; any other shape fails ParseExact, is
            // logged, and "" is returned. MINUTE resolution yields a 12-digit yyyyMMddHHmm string
            // without seconds.
            string strDateTime = string.Empty;
            try
            {
                strDateTime = DateTools.DateToString(DateTime.ParseExact(p_dateString, "MM/dd/yyyy hh:mm:ss:tt", CultureInfo.InvariantCulture), DateResolution.MINUTE);
            }
            catch (Exception Ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " - >parseDateToString - > " + Ex.StackTrace + Ex.Message);
            }
            return strDateTime;
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Only records the disposed flag; each folder's writer and directory are released by
        /// CloseIndex, not here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Set by Dispose(bool) so that later calls do nothing.
        /// </summary>
        private bool disposed = false;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }
        #endregion
        #region Declaration
        /// <summary>
        /// Decides how AddDocumentToIndex treats a document: which content field it gets, whether
        /// text is extracted from the file, and which MessageClass counter rises.
        /// </summary>
        internal enum IndexFileType
        {
            Attachment,
            Eml,
            Calendar
        };
        #endregion
    }
}
