/*
 * Implements ISearch for EML mail by passing indexing to IndexEML and searching to SearchEML,
 * while this class keeps the shared state. The constructor configures log4net and loads field
 * names from IndexAttribute.xml into static MessageClass fields. CreateIndex must run before Index
 * or CloseIndex, because both use the IndexEML it creates. A non-thread-safe Search caches a
 * SearchEML that GetResult and GetHighlightedToken then read, and ResetSearch discards it.
 * Exceptions are logged and not rethrown, so failures reach callers as null, empty or unchanged
 * results.
 */
namespace PrinoVex.ISearch.EMLSearch
{
    #region References
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    using PrinoVex.ISearch;
    using PrinoVex.ISearch.EMLSearch;
    #endregion
    public class EMLSearch : ISearch
    {
        /// <summary>
        /// Prefix for log messages; it is joined with no separator, giving text such as
        /// "EMLSearchCreateIndex".
        /// </summary>
        private string m_ClassName;
        /// <summary>
        /// Replaced by each CreateIndex call; Index and CloseIndex act on whichever instance was
        /// created last.
        /// </summary>
        private IndexEML ObjIndexEML;
        /// <summary>
        /// Cached searcher used by non-thread-safe searches, and the only one GetResult and
        /// GetHighlightedToken can reach.
        /// </summary>
        private SearchEML m_SearchEML;
        /// <summary>
        /// Static, so StopSearch on any instance sets it for every EMLSearch in the process; being
        /// internal, it is visible to other types in the assembly.
        /// </summary>
        internal static bool m_StopSearch = false;

        public EMLSearch()
        {
            m_ClassName = "EMLSearch";
            try
            {
                // ReadAttribute catches its own errors, so the catch below mainly covers a failing
                // log4net configuration.
                log4net.Config.XmlConfigurator.Configure();
                ReadAttribute();
                m_StopSearch = false;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "EMLSearch" + ex.Message + ex.StackTrace);
            }
        }

        # region CreatingIndex
        public override void CreateIndex(string f_IndexPath, string f_ID, string f_FilePath, out WorkerCounter f_objWorkerCount, string FolderID)
        {
            // An out parameter must be assigned on every path, so the caller gets null if
            // something throws before IndexEML.CreateIndex sets it.
            f_objWorkerCount = null;
            try
            {
                // Index checks this inherited path and refuses to index while it is null or empty.
                IndexPath = f_IndexPath;
                ObjIndexEML = new IndexEML();

                ObjIndexEML.eventPauseIndex -= new IndexEML.PauseIndex(ObjIndexEML_eventPauseIndex);
                ObjIndexEML.eventResumeIndex -= new IndexEML.ResumeIndex(ObjIndexEML_eventResumeIndex);
                ObjIndexEML.eventIndexComplete -= new IndexEML.IndexComplete(ObjIndexEML_eventIndexComplete);
                ObjIndexEML.EventGetIndexAttachmentData -= new IndexEML.GetIndexAttachmentData(ObjIndexEML_EventGetIndexAttachmentData);
                ObjIndexEML.eventReadytToIndex -= new IndexEML.ReadytToIndex(ObjIndexEML_eventRaiseReadyToIndex);
                ObjIndexEML.eventAttachmentCreated -= new IndexEML.AttachmentCreated(ObjIndexEML_eventAttachmentCreated);

                // Each IndexEML event is forwarded to the matching base-class Raise method, so
                // subscribers to this EMLSearch receive indexing events.
                ObjIndexEML.EventGetIndexAttachmentData += new IndexEML.GetIndexAttachmentData(ObjIndexEML_EventGetIndexAttachmentData);
                ObjIndexEML.eventPauseIndex += new IndexEML.PauseIndex(ObjIndexEML_eventPauseIndex);
                ObjIndexEML.eventResumeIndex += new IndexEML.ResumeIndex(ObjIndexEML_eventResumeIndex);
                ObjIndexEML.eventIndexComplete += new IndexEML.IndexComplete(ObjIndexEML_eventIndexComplete);
                ObjIndexEML.eventReadytToIndex += new IndexEML.ReadytToIndex(ObjIndexEML_eventRaiseReadyToIndex);
                ObjIndexEML.eventAttachmentCreated += new IndexEML.AttachmentCreated(ObjIndexEML_eventAttachmentCreated);

                ObjIndexEML.CreateIndex(f_IndexPath, f_ID, f_FilePath, out f_objWorkerCount, FolderID);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "CreateIndex" + ex.Message + ex.StackTrace);
            }
        }

        void ObjIndexEML_eventAttachmentCreated(AttachmentCreatedParam p_objParam)
        {
            this.RaiseAttachmentCreatedEvent(p_objParam);
        }

        /// <summary>
        /// Returns the result of the base-class raise, which lets IndexEML pull attachment data
        /// from the caller during indexing.
        /// </summary>
        object ObjIndexEML_EventGetIndexAttachmentData(object SelectedAttachmentTag)
        {
            return this.RaiseEventGetIndexAttachmentData(SelectedAttachmentTag);
        }

        void ObjIndexEML_eventIndexComplete(string f_ID, string f_FilePath)
        {
            this.RaiseIndexCompleteEvent(f_ID, f_FilePath);
        }

        void ObjIndexEML_eventResumeIndex()
        {
            this.RaiseResumeIndexEvent();
        }

        void ObjIndexEML_eventRaiseReadyToIndex()
        {
            this.RaiseReadyToIndex();
        }

        void ObjIndexEML_eventPauseIndex()
        {
            this.RaisePauseIndexEvent();
        }
        #endregion

        #region closing Index of File

        public override void CloseIndex(WorkerCounter f_objWorkerCount, string FolderID, string filePath)
        {
            try
            {
                // If CreateIndex never ran, ObjIndexEML is null and the resulting
                // NullReferenceException is only logged.
                ObjIndexEML.CloseIndex(f_objWorkerCount, FolderID, filePath);
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "CloseIndex" + ex.Message + ex.StackTrace);
            }
            finally
            {
                f_objWorkerCount = null;
            }
        }

        #endregion

        /// <summary>
        /// Packs the positional arguments into IndexParams. Members not set here, such as
        /// IsDeleteAttachFile and SearchableFieldNames, keep their IndexParams defaults.
        /// </summary>
        public override void Index(string FilePath, System.Collections.Hashtable Fields, System.Collections.Hashtable DateFields, object ID, ISearch.AttachField[] AttachmentObj, WorkerCounter f_objWorkerCount, string FolderID)
        {
            IndexParams objIndexParams = new IndexParams();
            objIndexParams.FilePath = FilePath;
            objIndexParams.Fields = Fields;
            objIndexParams.DateFields = DateFields;
            objIndexParams.Id = ID;
            objIndexParams.AttachmentObj = AttachmentObj;
            objIndexParams.objWorkerCount = f_objWorkerCount;
            objIndexParams.FolderID = FolderID;
            objIndexParams.FieldAndItsIndexType = null;
            Index(objIndexParams);
        }

        public override void Index(IndexParams p_IndexParams)
        {
            try
            {
                MessageClass.ObjLogger.Info("---In Index Method");
                if (ObjIndexEML == null)
                {
                    MessageClass.ObjLogger.Error(m_ClassName + " -> Create Index fails");
                    return;
                }
                if (!string.IsNullOrEmpty(IndexPath))
                {
                    try
                    {
                        // These are static MessageClass flags, so they apply process-wide to this
                        // call and to any later indexing until the next Index call overwrites
                        // them.
                        MessageClass.IsDeleteAttachFile = p_IndexParams.IsDeleteAttachFile;
                        MessageClass.IsCreateUnsupported_Attach = p_IndexParams.IsCreate_Unsupported_Attach;
                        ObjIndexEML.Index(p_IndexParams.FilePath, p_IndexParams.Fields, p_IndexParams.Id, p_IndexParams.DateFields, p_IndexParams.AttachmentObj, p_IndexParams.objWorkerCount, p_IndexParams.FolderID, p_IndexParams.ConcatAllSearchableFieldsIntoNewField, p_IndexParams.SearchableFieldNames, p_IndexParams.AttachFolderPath, p_IndexParams.FieldAndItsIndexType);
                    }
                    catch (Exception ex)
                    {
                        MessageClass.ObjLogger.Error(m_ClassName + " -> IndexEml ->" + ex.StackTrace + ex.Message);
                    }
                }
                else
                {
                    MessageClass.ObjLogger.Error(m_ClassName + "Index Folder Path is Empty");
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "Index" + ex.Message + ex.StackTrace);
            }
            finally
            {
                p_IndexParams = null;
            }
            MessageClass.ObjLogger.Info("---Out Index Method");
        }


        #region GetResults
        /// <summary>
        /// Returns null in three cases: the parameters are null, no non-thread-safe Search has
        /// created m_SearchEML, or the searcher throws. Results from ThreadSafe searches are not
        /// reachable here.
        /// </summary>
        public override List<Result> GetResult(GetResultsParams p_GetResultParams)
        {
            List<ISearch.Result> lstResult = null;
            try
            {
                if (p_GetResultParams != null)
                {
                    if (m_SearchEML != null)
                    {
                        lstResult = m_SearchEML.GetResults(p_GetResultParams);
                    }
                    else
                    {
                      MessageClass.ObjLogger.Error(m_ClassName + "->GetResult ErrorMessage: m_SearchEML object is null.");
                    }
                }
                else
                {
                     MessageClass.ObjLogger.Error(m_ClassName + "->GetResult ErrorMessage: p_GetResultParams object is null.");
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> GetResult Message:'" + ex.Message);
                MessageClass.ObjLogger.Error(m_ClassName + " -> GetResult StackTrace:'" + ex.StackTrace);
            }
            return lstResult;
        }
        #endregion

        #region Search

        /// <summary>
        /// A null p_SearchParams raises a NullReferenceException at the IndexPath check, which is
        /// logged, and null is returned.
        /// </summary>
        public override SearchReturnTypeParams Search(SearchParams p_SearchParams)
        {
            SearchEML objSearchEML;
            SearchReturnTypeParams objSearchReturnType = null;
            try
            {
                if (!string.IsNullOrEmpty(p_SearchParams.IndexPath))
                {
                    // Clears any earlier StopSearch request so it does not cancel this new search.
                    m_StopSearch = false;
                    // With ThreadSafe false, the first call creates and caches a searcher and
                    // later calls reuse it. With ThreadSafe true, each call gets its own uncached
                    // searcher that GetResult cannot see.
                    if (p_SearchParams.ThreadSafe != true)
                    {
                        if (m_SearchEML == null)
                        {
                            objSearchEML = new SearchEML();
                            m_SearchEML = objSearchEML;
                        }
                        else
                        {
                            objSearchEML = m_SearchEML;
                        }
                    }
                    else
                    {
                        objSearchEML = new SearchEML();
                    }

                    objSearchReturnType = objSearchEML.Search(p_SearchParams);
                }
                else
                {
                    MessageClass.ObjLogger.Error(m_ClassName + "Index Folder Path is Empty");
                }
            }
            catch (Exception exc)
            {
                MessageClass.ObjLogger.Error(exc.StackTrace);
                MessageClass.ObjLogger.Error(exc.Message);
            }
            return objSearchReturnType;
        }

        #endregion

        /// <summary>
        /// Only sets the shared flag; stopping depends on code that reads m_StopSearch, and the
        /// next Search or constructor clears it.
        /// </summary>
        public override void StopSearch()
        {
            m_StopSearch = true;
        }
        #region Read Attribute
        /// <summary>
        /// Reads IndexAttribute.xml from the assembly's directory. If the file is absent, the
        /// MessageClass fields keep their existing values. If a node is missing, SelectSingleNode
        /// returns null and the NullReferenceException is logged, leaving fields assigned before it
        /// set and later ones unchanged.
        /// </summary>
        private void ReadAttribute()
        {
            try
            {
                string strExeDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string strIndexAttribPath = Path.Combine(strExeDir, "IndexAttribute.xml");

                if (File.Exists(strIndexAttribPath))
                {
                    XmlTextReader reader = new XmlTextReader(strIndexAttribPath);
                    reader.WhitespaceHandling = WhitespaceHandling.None;
                    // With no resolver, external resources referenced by the file are not fetched
                    // while loading.
                    reader.XmlResolver = null;
                    XmlDocument Doc = new XmlDocument();
                    Doc.Load(reader);
                    // The document is fully loaded into memory, so the reader can be closed before
                    // the nodes are queried.
                    if (reader != null)
                        reader.Close();

                    // These XPath paths are absolute from the document root, so the file must have
                    // an Attributes root element.
                    MessageClass.DocID = Doc.SelectSingleNode("Attributes/Common/DocID").InnerText.ToString();
                    MessageClass.DocIndex = Doc.SelectSingleNode("Attributes/Common/DocIndex").InnerText.ToString();
                    MessageClass.FilePath = Doc.SelectSingleNode("Attributes/Common/FilePath").InnerText.ToString();
                    MessageClass.EMLHashCode = Doc.SelectSingleNode("Attributes/Common/EMLHashCode").InnerText.ToString();
                    MessageClass.DocContent = Doc.SelectSingleNode("Attributes/EML/Content").InnerText.ToString();

                    MessageClass.AttachmentContent = Doc.SelectSingleNode("Attributes/Attachment/Content").InnerText.ToString();
                    MessageClass.AttachmentExt = Doc.SelectSingleNode("Attributes/Attachment/Extention").InnerText.ToString();
                    MessageClass.FileMetaData = Doc.SelectSingleNode("Attributes/Attachment/FileMetaData").InnerText.ToString();
                    MessageClass.LocalDate = Doc.SelectSingleNode("Attributes/EML/Date").InnerText.ToString();

                    reader.Close();
                }

            }
            catch (Exception ExCore)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> ReadAttribute ->" + ExCore.StackTrace + ExCore.Message);
            }
        }
        #endregion

        #region ResetSearch
        /// <summary>
        /// Drops the cached searcher so the next non-thread-safe Search creates a fresh one. Until
        /// then, GetResult returns null and GetHighlightedToken returns "".
        /// </summary>
        public override void ResetSearch()
        {
            try
            {
                m_SearchEML = null;
                GC.Collect();
            }
            catch (Exception ExCore)
            {
                MessageClass.ObjLogger.Error(m_ClassName + " -> ReadAttribute ->" + ExCore.StackTrace + ExCore.Message);
            }
        }
        #endregion

        #region Highlighted
        /// <summary>
        /// Uses the cached searcher; if it is null, the NullReferenceException is logged and "" is
        /// returned.
        /// </summary>
        public override string GetHighlightedToken(string body, ISearch.MessagingItemType ItemType)
        {
            string highlight = "";
            try
            {
                highlight = m_SearchEML.GetHighlightedToken(body, ItemType);

            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error(m_ClassName + "->GetHighlightedToken" + ex.StackTrace + ex.Message);
            }
            return highlight;
        }
        #endregion

    }
}
