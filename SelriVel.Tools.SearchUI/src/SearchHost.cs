using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Threading;
using MimeKit;
using PrinoVex.ISearch;
using SelriVel.UI.MailPreview;
using TORTEZA.SysMessagingItems;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace SelriVel.Tools.SearchUI
{
    /// <summary>
    /// The search program's host: it owns the engine, indexes the mail folder, keeps the items it
    /// read by their IDs, and answers the search control's events. It is the one place where the
    /// search control's requests are put into the engine's terms.
    /// </summary>
    internal class SearchHost
    {
        private const string CLASS_NAME = "SearchHost";
        private const string ENGINE_FILE_NAME = "PrinoVex.ISearch.EMLSearch.dll";
        // The name ending of a field's untokenised copy, as the engine's "AllNotAnalyzed".
        private const string NOT_ANALYZED = "NotAnalyzed";
        private static readonly string[] MAIL_FIELDS = { "Subject", "Body", "SenderName", "SenderEmailAddress", "To", "CC" };

        private readonly string m_strMailFolder;
        private readonly string m_strIndexFolder;
        private readonly FolderID m_objFolderID;
        private readonly ISearch m_objSearcher;
        private readonly Dictionary<string, object> m_dictItems = new Dictionary<string, object>();

        internal readonly string StoreFolder;
        internal readonly string PreviewFolder;

        internal static string ProgramFolder
        {
            get { return Path.GetDirectoryName(typeof(SearchHost).Assembly.Location); }
        }

        internal SearchHost(string p_strMailFolder, string p_strWorkFolder)
        {
            m_strMailFolder = p_strMailFolder;
            m_strIndexFolder = Path.Combine(p_strWorkFolder, "index");
            StoreFolder = Path.Combine(p_strWorkFolder, "store");
            PreviewFolder = Path.Combine(p_strWorkFolder, "preview");
            // Each start indexes the folder anew.
            if (Directory.Exists(m_strIndexFolder))
                Directory.Delete(m_strIndexFolder, true);
            Directory.CreateDirectory(m_strIndexFolder);
            Directory.CreateDirectory(StoreFolder);
            Directory.CreateDirectory(PreviewFolder);

            // All mails of the folder are one folder of one reader.
            m_objFolderID = new FolderID("eml", "1");
            m_objSearcher = new SearchFactory().GetSearcher(Path.Combine(ProgramFolder, ENGINE_FILE_NAME), m_strIndexFolder);
            m_objSearcher.EventGetIndexAttachmentData += new ISearch.GetIndexAttachmentData(GetIndexAttachmentData);
        }

        #region Indexing

        /// <summary>
        /// Reads every .eml file of the mail folder and hands its fields and attachments to the
        /// engine, and every .ics file as a calendar item.
        /// </summary>
        internal void IndexFolder()
        {
            WorkerCounter l_objWorkerCount;
            string l_strFolderID = m_objFolderID.GetUniqueFolderID();
            m_objSearcher.CreateIndex(m_strIndexFolder, l_strFolderID, m_strMailFolder, out l_objWorkerCount, l_strFolderID);
            string[] l_arrFiles = Directory.GetFiles(m_strMailFolder, "*.eml");
            Array.Sort(l_arrFiles, StringComparer.Ordinal);
            for (int i = 0; i < l_arrFiles.Length; i++)
            {
                try
                {
                    Mail l_objMail = ReadMail(MimeMessage.Load(l_arrFiles[i]), new MailID(m_objFolderID, Convert.ToString(i)));
                    l_objMail.m_strEMLFilePath = l_arrFiles[i];
                    l_objMail.FolderPath = Path.GetFileName(m_strMailFolder);
                    l_objMail.Size = new FileInfo(l_arrFiles[i]).Length;
                    m_dictItems[l_objMail.m_objMail_ID.GetUniqueID()] = l_objMail;
                    m_objSearcher.Index(GetIndexParams(l_objMail, l_objWorkerCount));
                }
                catch (Exception ex)
                {
                    SearchUserControl.LogError(CLASS_NAME, "IndexFolder: " + l_arrFiles[i], ex);
                }
            }
            string[] l_arrCalendars = Directory.GetFiles(m_strMailFolder, "*.ics");
            Array.Sort(l_arrCalendars, StringComparer.Ordinal);
            for (int i = 0; i < l_arrCalendars.Length; i++)
            {
                try
                {
                    // The calendar items get IDs of their own, apart from the mails' numbers.
                    AppointmentItem l_objAppointment = ReadAppointment(l_arrCalendars[i], new AppointmentID(m_objFolderID, "ics" + i));
                    m_dictItems[GetItemKey(l_objAppointment.Appointment_ID)] = l_objAppointment;
                    m_objSearcher.Index(GetIndexParams(l_objAppointment, l_objWorkerCount));
                }
                catch (Exception ex)
                {
                    SearchUserControl.LogError(CLASS_NAME, "IndexFolder: " + l_arrCalendars[i], ex);
                }
            }
            m_objSearcher.CloseIndex(l_objWorkerCount, l_strFolderID, m_strMailFolder);
        }

        /// <summary>
        /// Reads the event of an .ics file: its summary, location, description, start and end.
        /// </summary>
        private static AppointmentItem ReadAppointment(string p_strPath, AppointmentID p_objID)
        {
            AppointmentItem l_objAppointment = new AppointmentItem();
            l_objAppointment.Appointment_ID = p_objID;
            l_objAppointment.ICSPath = p_strPath;
            // A folded line goes on in the next line that starts with a space or a tab.
            foreach (string l_strLine in Regex.Replace(File.ReadAllText(p_strPath), "\r?\n[ \t]", string.Empty).Split('\n'))
            {
                int l_iColon = l_strLine.IndexOf(':');
                if (l_iColon < 0)
                    continue;
                string l_strValue = l_strLine.Substring(l_iColon + 1).TrimEnd('\r').Replace("\\n", "\n").Replace("\\N", "\n").Replace("\\,", ",").Replace("\\;", ";").Replace("\\\\", "\\");
                switch (l_strLine.Substring(0, l_iColon).Split(';')[0].ToUpperInvariant())
                {
                    case "SUMMARY": l_objAppointment.Subject = l_strValue; break;
                    case "LOCATION": l_objAppointment.Location = l_strValue; break;
                    case "DESCRIPTION": l_objAppointment.Body = l_strValue; break;
                    case "DTSTART": l_objAppointment.Start = ReadICSDate(l_strValue); break;
                    case "DTEND": l_objAppointment.End = ReadICSDate(l_strValue); break;
                }
            }
            return l_objAppointment;
        }

        /// <summary>
        /// An .ics date: a day, a local time, or a UTC time (ending in Z), given as local time.
        /// </summary>
        private static DateTime ReadICSDate(string p_strValue)
        {
            return DateTime.ParseExact(p_strValue, new string[] { "yyyyMMdd'T'HHmmss'Z'", "yyyyMMdd'T'HHmmss", "yyyyMMdd" }, CultureInfo.InvariantCulture,
                p_strValue.EndsWith("Z") ? DateTimeStyles.AssumeUniversal : DateTimeStyles.AssumeLocal);
        }

        private Mail ReadMail(MimeMessage p_objMessage, MailID p_objMailID)
        {
            Mail l_objMail = new Mail();
            l_objMail.m_objMail_ID = p_objMailID;
            l_objMail.Subject = p_objMessage.Subject;
            MailboxAddress l_objSender = null;
            foreach (MailboxAddress l_objAddress in p_objMessage.From.Mailboxes)
            {
                l_objSender = l_objAddress;
                break;
            }
            if (l_objSender != null)
            {
                l_objMail.SenderName = l_objSender.Name;
                l_objMail.SenderEmailAddress = l_objSender.Address;
            }
            l_objMail.To = p_objMessage.To.ToString();
            l_objMail.CC = p_objMessage.Cc.ToString();
            l_objMail.Body = p_objMessage.TextBody;
            l_objMail.HTMLBody = p_objMessage.HtmlBody;
            l_objMail.InternetCodepage = -1;
            l_objMail.SentOn = p_objMessage.Date.LocalDateTime;
            l_objMail.ReceivedDateTime = p_objMessage.Date.LocalDateTime;

            int l_iIndex = 0;
            foreach (MimeEntity l_objEntity in p_objMessage.Attachments)
            {
                Attachment l_objAttachment = new Attachment();
                l_objAttachment.Attachment_ID = new AttachmentID(p_objMailID.GetUniqueID() + "_" + l_iIndex++);
                MessagePart l_objMessagePart = l_objEntity as MessagePart;
                MimePart l_objPart = l_objEntity as MimePart;
                if (l_objMessagePart != null)
                {
                    Mail l_objEmbedded = ReadMail(l_objMessagePart.Message, new MailID(m_objFolderID, l_objAttachment.Attachment_ID.GetUniqueID()));
                    l_objAttachment.IsEmbeded = true;
                    l_objAttachment.EmbeddedMessage = l_objEmbedded;
                    l_objAttachment.Attachment_ID.m_objItemType = IPMClassType.IPM_NOTE;
                    // The name of an embedded mail is its subject: the result list and the engine
                    // add the extension.
                    l_objAttachment.FileName = l_objEmbedded.Subject ?? "Untitled";
                    l_objAttachment.Extension = ".eml";
                    // Its size is that of the mail as sent, with CRLF line ends.
                    FormatOptions l_objFormat = FormatOptions.Default.Clone();
                    l_objFormat.NewLineFormat = NewLineFormat.Dos;
                    using (MemoryStream l_objStream = new MemoryStream())
                    {
                        l_objMessagePart.Message.WriteTo(l_objFormat, l_objStream);
                        l_objAttachment.FileSize = l_objEmbedded.Size = l_objStream.Length;
                    }
                }
                else if (l_objPart != null)
                {
                    using (MemoryStream l_objStream = new MemoryStream())
                    {
                        l_objPart.Content.DecodeTo(l_objStream);
                        l_objAttachment.AsArray = l_objStream.ToArray();
                    }
                    l_objAttachment.FileName = l_objPart.FileName;
                    l_objAttachment.FileSize = l_objAttachment.AsArray.Length;
                    l_objAttachment.Extension = Path.GetExtension(l_objAttachment.FileName ?? string.Empty);
                }
                m_dictItems[l_objAttachment.Attachment_ID.GetUniqueID()] = l_objAttachment;
                l_objMail.Attachments.Add(l_objAttachment);
            }
            return l_objMail;
        }

        /// <summary>
        /// The index parameters every item of the folder shares: its file, ID and item type, the
        /// folder, and the fields joined into one searchable field.
        /// </summary>
        private IndexParams NewIndexParams(string p_strFilePath, object p_objId, ISearch.ItemType p_itemType, WorkerCounter p_objWorkerCount)
        {
            IndexParams l_objParams = new IndexParams();
            l_objParams.FilePath = p_strFilePath;
            l_objParams.FolderID = m_objFolderID.GetUniqueFolderID();
            l_objParams.Id = p_objId;
            l_objParams.objWorkerCount = p_objWorkerCount;
            l_objParams.AttachFolderPath = PreviewFolder;
            l_objParams.Fields = new Hashtable();
            l_objParams.Fields.Add("ItemType", p_itemType.ToString());
            l_objParams.Fields.Add(MessageClass.FOLDER_ID, m_objFolderID.GetUniqueFolderID());
            l_objParams.DateFields = new Hashtable();
            l_objParams.ConcatAllSearchableFieldsIntoNewField = true;
            return l_objParams;
        }

        private IndexParams GetIndexParams(Mail p_objMail, WorkerCounter p_objWorkerCount)
        {
            IndexParams l_objParams = NewIndexParams(p_objMail.m_strEMLFilePath, p_objMail.m_objMail_ID, ISearch.ItemType.eml, p_objWorkerCount);
            l_objParams.Fields.Add("Subject", p_objMail.Subject);
            l_objParams.Fields.Add("Body", p_objMail.Body ?? p_objMail.HTMLBody);
            l_objParams.Fields.Add("SenderName", p_objMail.SenderName);
            l_objParams.Fields.Add("SenderEmailAddress", p_objMail.SenderEmailAddress);
            l_objParams.Fields.Add("To", p_objMail.To);
            l_objParams.Fields.Add("CC", p_objMail.CC);
            l_objParams.DateFields.Add("SentOn", p_objMail.SentOn);
            l_objParams.DateFields.Add("ReceivedDateTime", p_objMail.ReceivedDateTime);
            l_objParams.SearchableFieldNames = new List<string>(MAIL_FIELDS);
            // Each field also gets an untokenised copy of its whole value, as the advanced search's
            // Starts With / Ends With patterns are written (AdvanceSearchPresenter): lower case,
            // letters and digits only.
            l_objParams.FieldAndItsIndexType = new Dictionary<string, ISearch.IndexType>();
            foreach (string l_strField in MAIL_FIELDS)
            {
                l_objParams.Fields.Add(l_strField + NOT_ANALYZED, Regex.Replace(Convert.ToString(l_objParams.Fields[l_strField]), @"[^\p{L}\p{Nd}]", string.Empty).ToLower());
                l_objParams.FieldAndItsIndexType.Add(l_strField + NOT_ANALYZED, ISearch.IndexType.NoAnalyzed);
            }
            List<ISearch.AttachField> l_lstAttachFields = new List<ISearch.AttachField>();
            foreach (Attachment l_objAttachment in p_objMail.Attachments)
            {
                ISearch.AttachField l_objField = new ISearch.AttachField();
                l_objField.AttachName = l_objAttachment.FileName;
                l_objField.AttachExt = l_objAttachment.Extension;
                l_objField.AttachID = l_objAttachment.Attachment_ID;
                l_lstAttachFields.Add(l_objField);
            }
            l_objParams.AttachmentObj = l_lstAttachFields.ToArray();
            return l_objParams;
        }

        private IndexParams GetIndexParams(AppointmentItem p_objAppointment, WorkerCounter p_objWorkerCount)
        {
            IndexParams l_objParams = NewIndexParams(p_objAppointment.ICSPath, p_objAppointment.Appointment_ID, ISearch.ItemType.calendar, p_objWorkerCount);
            l_objParams.Fields.Add("Subject", p_objAppointment.Subject);
            l_objParams.Fields.Add("Location", p_objAppointment.Location);
            l_objParams.Fields.Add("Body", p_objAppointment.Body);
            l_objParams.DateFields.Add("Start", p_objAppointment.Start);
            l_objParams.DateFields.Add("End", p_objAppointment.End);
            l_objParams.SearchableFieldNames = new List<string>(new string[] { "Subject", "Location", "Body" });
            l_objParams.AttachmentObj = new ISearch.AttachField[0];
            return l_objParams;
        }

        /// <summary>
        /// The engine asks for the attachment it is to index by the attachment's ID. It drops the
        /// bytes of what it gets once they are indexed, so it gets a copy; the preview keeps the
        /// original.
        /// </summary>
        private object GetIndexAttachmentData(object p_objAttachmentID)
        {
            object l_objItem;
            m_dictItems.TryGetValue(GetItemKey(p_objAttachmentID), out l_objItem);
            Attachment l_objAttachment = l_objItem as Attachment;
            if (l_objAttachment == null)
                return null;
            Attachment l_objCopy = new Attachment();
            l_objCopy.Attachment_ID = l_objAttachment.Attachment_ID;
            l_objCopy.FileName = l_objAttachment.FileName;
            l_objCopy.Extension = l_objAttachment.Extension;
            l_objCopy.AsArray = l_objAttachment.AsArray;
            l_objCopy.FileSize = l_objAttachment.FileSize;
            l_objCopy.IsEmbeded = l_objAttachment.IsEmbeded;
            l_objCopy.EmbeddedMessage = l_objAttachment.EmbeddedMessage;
            return l_objCopy;
        }

        #endregion

        #region Search control events

        internal void Attach(SearchUserControl p_objSearchUserControl)
        {
            p_objSearchUserControl.OnSearchClick += new SearchUserControl.StartSearchEventHandler(Search);
            p_objSearchUserControl.OnGetSearchResults += new SearchUserControl.OnGetSearchResultsDelegate(GetResults);
            p_objSearchUserControl.OnResultRequest += new SearchUserControl.requestResultObjectEventHandler(GetResultItem);
            p_objSearchUserControl.OnGetHighlightedTokenEvent += new SearchUserControl.GetHighlightedToken(GetHighlightedToken);
            p_objSearchUserControl.OnStopSearchEngine += new SearchUserControl.StopSearchEngine(m_objSearcher.StopSearch);
            p_objSearchUserControl.OnResetSearch += new SearchUserControl.ResetSearchDelegate(m_objSearcher.ResetSearch);
            p_objSearchUserControl.OnGetFolderID += new SearchUserControl.GetFolderIDs(GetFolderIDs);
            p_objSearchUserControl.GetFieldsToSearchInEvent += new SearchUserControl.GetFieldsToSearchInDelegate(GetFieldsToSearchIn);
            p_objSearchUserControl.GetProperFieldNameEvent += new SearchUserControl.GetProperFieldNameDelegate(GetProperFieldName);
            p_objSearchUserControl.GetOriginalFieldNameEvent += new SearchUserControl.GetOriginalFieldNameDelegate(GetOriginalFieldName);
            p_objSearchUserControl.GetRegexTemplateObjectEvent += new SearchUserControl.GetRegexTemplateObjectDelegate(GetRegexTemplateObject);
            p_objSearchUserControl.KeywordCSVNameAndKeywordList += delegate(string p_strCSVFileName, string p_strKeywordList) { SearchKeywords(p_objSearchUserControl, p_strCSVFileName, p_strKeywordList); };
            // "Export Selected" opens the export view on the checked items; the event is static, so
            // the handler goes with the control.
            ListViewForResults.ExportSelectedBtnClick l_objExport = delegate { ExportSelected(p_objSearchUserControl); };
            ListViewForResults.EventExportBtnClick += l_objExport;
            p_objSearchUserControl.Disposed += delegate { ListViewForResults.EventExportBtnClick -= l_objExport; };
        }

        private void ExportSelected(SearchUserControl p_objSearchUserControl)
        {
            ExportModule.ExportOptionView l_objView = new ExportModule.ExportOptionView(p_objSearchUserControl.GetSelectedItems());
            l_objView.OnRequestItem += new ExportModule.ExportOptionView.RequestItem(GetResultItem);
            l_objView.ShowDialog(p_objSearchUserControl.FindForm());
        }

        /// <summary>
        /// The folders to search: the one folder of the mail folder.
        /// </summary>
        private void GetFolderIDs(out List<object> p_folderIdArray)
        {
            p_folderIdArray = new List<object>(new object[] { m_objFolderID });
        }

        /// <summary>
        /// The fields a predefined template is matched in: the mail's whole text as indexed,
        /// since addresses and numbers span what the analyzer splits into words.
        /// </summary>
        private List<string> GetFieldsToSearchIn(Classes.RegularExpressionDetails p_objExpressionDetails)
        {
            return new List<string>(new string[] { ISearch.FIELD_ALL_NOT_ANALYSED });
        }

        /// <summary>
        /// The index field of an advanced search row: the fields are indexed under the names of
        /// the field list (IndexAttribute.xml); Starts With and Ends With match the untokenised
        /// copy, whose one term is the field's whole value.
        /// </summary>
        private object GetProperFieldName(object p_objFieldName, object p_objSelectedTemplate)
        {
            string l_strTemplate = Convert.ToString(p_objSelectedTemplate);
            return l_strTemplate == "StartsWith" || l_strTemplate == "EndsWith" ? p_objFieldName + NOT_ANALYZED : p_objFieldName;
        }

        /// <summary>
        /// The fields in which the preview highlights the hits of a searched field: the fields that
        /// the "All" fields join, the field an untokenised copy was made of, or the field itself.
        /// </summary>
        private string GetOriginalFieldName(string p_strFieldName)
        {
            if (p_strFieldName == ISearch.FIELD_ALL || p_strFieldName == ISearch.FIELD_ALL_NOT_ANALYSED)
                return string.Join(",", MAIL_FIELDS);
            return p_strFieldName != null && p_strFieldName.EndsWith(NOT_ANALYZED) ? p_strFieldName.Substring(0, p_strFieldName.Length - NOT_ANALYZED.Length) : p_strFieldName;
        }

        /// <summary>
        /// The preview's template for an advanced search row's value: none, so that its words are
        /// highlighted as those of the general search.
        /// </summary>
        private RegularExpressionTemplate GetRegexTemplateObject(string p_strFieldName)
        {
            return RegularExpressionTemplate.NONE;
        }

        /// <summary>
        /// Searches the keywords (typed one per line, or the values of the CSV file) one by one on
        /// a worker thread, writes each keyword's hits as the result file the search control
        /// reads, and has the control load it.
        /// </summary>
        private void SearchKeywords(SearchUserControl p_objSearchUserControl, string p_strCSVFileName, string p_strKeywordList)
        {
            string l_strText = p_strKeywordList;
            if (!string.IsNullOrEmpty(p_strCSVFileName) && File.Exists(p_strCSVFileName))
                l_strText += "\n" + File.ReadAllText(p_strCSVFileName);
            List<string> l_lstKeywords = new List<string>();
            foreach (string l_strKeyword in l_strText.Split(new char[] { '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (l_strKeyword.Trim().Length > 0 && !l_lstKeywords.Contains(l_strKeyword.Trim()))
                    l_lstKeywords.Add(l_strKeyword.Trim());
            }
            Thread l_objThread = new Thread(delegate()
            {
                for (int i = 0; i < l_lstKeywords.Count; i++)
                {
                    try
                    {
                        ISearch.KeywordSearchResult l_objResult = new ISearch.KeywordSearchResult();
                        l_objResult.MailResult = SearchKeyword(l_lstKeywords[i], ISearch.MessagingItemType.MAIL, out l_objResult.TotalMailHits);
                        l_objResult.AttachmentResult = SearchKeyword(l_lstKeywords[i], ISearch.MessagingItemType.ATTACHMENT, out l_objResult.TotalAttachmentHits);
                        string l_strPath = Path.Combine(StoreFolder, "Keyword" + i + ".bin");
                        using (FileStream l_objStream = File.Create(l_strPath))
                            new BinaryFormatter().Serialize(l_objStream, l_objResult);
                        p_objSearchUserControl.LoadKeywordResults(l_lstKeywords[i], l_strPath);
                    }
                    catch (Exception ex)
                    {
                        SearchUserControl.LogError(CLASS_NAME, "SearchKeywords: " + l_lstKeywords[i], ex);
                    }
                }
            });
            l_objThread.IsBackground = true;
            l_objThread.Start();
        }

        private List<ISearch.Result> SearchKeyword(string p_strKeyword, ISearch.MessagingItemType p_itemType, out int p_iTotalHits)
        {
            ISearch.Filter l_objFilter = new ISearch.Filter();
            l_objFilter.Operand1 = ISearch.FIELD_ALL;
            l_objFilter.Operand2 = p_strKeyword;
            SearchParams l_objParams = new SearchParams();
            l_objParams.itemType = p_itemType;
            l_objParams.objSearchMode = ISearch.SearchMode.GeneralSearch;
            l_objParams.DicFilterObj = new Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]>();
            l_objParams.DicFilterObj.Add(ISearch.SearchFilterItem.GlobalQuery, new ISearch.Filter[] { l_objFilter });
            SearchReturnTypeParams l_objResult;
            Search(l_objParams, out l_objResult);
            p_iTotalHits = l_objResult.TotalHits;
            // The result file holds all the keyword's hits, not only the engine's first batch:
            // loading it resets the engine's search, so the rest could not be fetched later.
            if (l_objResult.Results != null && l_objResult.Results.Count < p_iTotalHits)
            {
                GetResultsParams l_objRest = new GetResultsParams();
                l_objRest.itemType = p_itemType;
                l_objRest.StartCount = l_objResult.Results.Count + 1;
                l_objRest.ConsiderPaging = false;
                l_objResult.Results.AddRange(GetResults(l_objRest));
            }
            return l_objResult.Results;
        }

        private void Search(SearchParams p_objParams, out SearchReturnTypeParams p_objResult)
        {
            p_objResult = null;
            try
            {
                p_objResult = m_objSearcher.Search(ToEngineSearch(p_objParams));
            }
            catch (Exception ex)
            {
                SearchUserControl.LogError(CLASS_NAME, "Search", ex);
            }
            // The search control reads the result without a null check.
            if (p_objResult == null)
                p_objResult = new SearchReturnTypeParams();
        }

        private List<ISearch.Result> GetResults(GetResultsParams p_objParams)
        {
            GetResultsParams l_objParams = new GetResultsParams();
            l_objParams.itemType = ToEngineItemType(p_objParams.itemType);
            l_objParams.StartCount = p_objParams.StartCount;
            l_objParams.ConsiderPaging = p_objParams.ConsiderPaging;
            return m_objSearcher.GetResult(l_objParams);
        }

        private string GetHighlightedToken(string p_strBody, ISearch.MessagingItemType p_itemType)
        {
            return m_objSearcher.GetHighlightedToken(p_strBody, ToEngineItemType(p_itemType));
        }

        /// <summary>
        /// The mail, attachment or calendar item that a result's ID names.
        /// </summary>
        private void GetResultItem(object p_objID, out object p_objResultItem)
        {
            m_dictItems.TryGetValue(GetItemKey(p_objID), out p_objResultItem);
        }

        private static string GetItemKey(object p_objID)
        {
            if (p_objID is MailID)
                return ((MailID)p_objID).GetUniqueID();
            if (p_objID is AttachmentID)
                return ((AttachmentID)p_objID).GetUniqueID();
            if (p_objID is AppointmentID)
                return ((AppointmentID)p_objID).m_objFolderID.GetUniqueFolderID() + "_" + ((AppointmentID)p_objID).strCalendarID;
            return Convert.ToString(p_objID);
        }

        #endregion

        #region The search control's terms to the engine's

        /// <summary>
        /// Puts a search of the search control into the engine's terms: the search mode, the item
        /// type, the field filters (GlobalQuery) as FIELDS_FILTER, the folder filters as
        /// READER_ID_FILTER, and the keys the engine reads besides: the index folder (PATH_FILTER),
        /// the message class (SPL_MESSAGECLASS) and the location (LOCATION_FILTER).
        /// </summary>
        private SearchParams ToEngineSearch(SearchParams p_objParams)
        {
            Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]> l_dictFilters = p_objParams.DicFilterObj ?? new Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]>();
            bool l_blAttachment = p_objParams.itemType == ISearch.MessagingItemType.ATTACHMENT;
            bool l_blCalendar = p_objParams.itemType == ISearch.MessagingItemType.CALENDAR || p_objParams.itemType == ISearch.MessagingItemType.APPOINTMENTITEM;
            ISearch.Filter[] l_arrItemType;
            if (l_dictFilters.TryGetValue(ISearch.SearchFilterItem.ItemTypeQuery, out l_arrItemType))
            {
                foreach (ISearch.Filter l_objFilter in l_arrItemType)
                {
                    l_blAttachment |= l_objFilter.Operand2 == ISearch.ItemType.Attachment.ToString();
                    l_blCalendar |= l_objFilter.Operand2 == ISearch.ItemType.CalendarItem.ToString();
                }
            }

            List<ISearch.Filter> l_lstFields = new List<ISearch.Filter>();
            ISearch.Filter[] l_arrFilters;
            if (l_dictFilters.TryGetValue(ISearch.SearchFilterItem.GlobalQuery, out l_arrFilters))
            {
                foreach (ISearch.Filter l_objFilter in l_arrFilters)
                {
                    ISearch.Filter l_objField = new ISearch.Filter();
                    // An attachment's text is in the engine's ATTACHMENT field, not in the
                    // concatenated field of the mail fields.
                    l_objField.Operand1 = l_blAttachment && l_objFilter.Operand1 == ISearch.FIELD_ALL ? MessageClass.ATTACHMENT : l_objFilter.Operand1;
                    l_objField.Operand2 = l_objFilter.Operand2;
                    l_objField.Operand3 = l_objFilter.Operand3;
                    l_objField.Conjuntion = l_objFilter.Conjuntion;
                    l_objField.SeqNo = l_objFilter.SeqNo;
                    l_objField.Type = l_objFilter.Type == ISearch.SearchType.DateTime ? ISearch.SearchType.SearchDateTime : ISearch.SearchType.Contains;
                    l_lstFields.Add(l_objField);
                }
            }

            ISearch.Filter[] l_arrFolders;
            if (!l_dictFilters.TryGetValue(ISearch.SearchFilterItem.FolderFilters, out l_arrFolders) || l_arrFolders.Length == 0)
            {
                ISearch.Filter l_objFolder = new ISearch.Filter();
                l_objFolder.Operand1 = MessageClass.FOLDER_ID;
                l_objFolder.Operand2 = m_objFolderID.GetUniqueFolderID();
                l_objFolder.Conjuntion = ISearch.Conjuntions.OR;
                l_arrFolders = new ISearch.Filter[] { l_objFolder };
            }
            ISearch.Filter l_objPath = new ISearch.Filter();
            l_objPath.Operand2 = string.Empty;
            ISearch.Filter l_objMessageClass = new ISearch.Filter();
            l_objMessageClass.Operand1 = l_blAttachment ? MessageClass.ATTACHMENT : string.Empty;
            l_objMessageClass.Operand2 = string.Empty;

            SearchParams l_objSearch = new SearchParams();
            l_objSearch.IndexPath = m_strIndexFolder;
            l_objSearch.objSearchMode = ToEngineSearchMode(p_objParams.objSearchMode);
            l_objSearch.itemType = l_blAttachment ? ISearch.MessagingItemType.eMailAttachment : l_blCalendar ? ISearch.MessagingItemType.Calendar : ISearch.MessagingItemType.eMail;
            l_objSearch.RemoveDuplicateResults = p_objParams.RemoveDuplicateResults;
            l_objSearch.ThreadSafe = p_objParams.ThreadSafe;
            l_objSearch.DicFilterObj = new Dictionary<ISearch.SearchFilterItem, ISearch.Filter[]>();
            l_objSearch.DicFilterObj.Add(ISearch.SearchFilterItem.FIELDS_FILTER, l_lstFields.ToArray());
            l_objSearch.DicFilterObj.Add(ISearch.SearchFilterItem.READER_ID_FILTER, l_arrFolders);
            l_objSearch.DicFilterObj.Add(ISearch.SearchFilterItem.PATH_FILTER, new ISearch.Filter[] { l_objPath });
            l_objSearch.DicFilterObj.Add(ISearch.SearchFilterItem.SPL_MESSAGECLASS, new ISearch.Filter[] { l_objMessageClass });
            l_objSearch.DicFilterObj.Add(ISearch.SearchFilterItem.LOCATION_FILTER, new ISearch.Filter[0]);
            return l_objSearch;
        }

        private static ISearch.SearchMode ToEngineSearchMode(ISearch.SearchMode p_objMode)
        {
            switch (p_objMode)
            {
                case ISearch.SearchMode.FuzzySearch:
                case ISearch.SearchMode.FuzzyThreeThirdsSearch:
                case ISearch.SearchMode.FuzzyThreeThirdsAndSeparateBlocksSearch:
                case ISearch.SearchMode.WordWheel:
                    return ISearch.SearchMode.eMail_Contains_AND;
                case ISearch.SearchMode.StemSearch:
                    return ISearch.SearchMode.eMail_Contains_WordStem;
                case ISearch.SearchMode.RegularExpression:
                case ISearch.SearchMode.RegularExpressionSearch:
                // The predefined and advanced searches send their patterns as SearchString.
                case ISearch.SearchMode.SearchString:
                    return ISearch.SearchMode.eMail_RegularExpression;
                case ISearch.SearchMode.Proximity:
                case ISearch.SearchMode.ProximitySearch:
                case ISearch.SearchMode.WordWheelProximity:
                case ISearch.SearchMode.PROXIMITY_WITHING0_SENTENCE:
                    return ISearch.SearchMode.eMail_ProximitySearch;
                default:
                    return ISearch.SearchMode.eMail_Contains;
            }
        }

        /// <summary>
        /// The engine keeps each search's results under its item type. The search control names
        /// attachment results ALL (MessageClass.GetMessagingTypeOfISearch).
        /// </summary>
        private static ISearch.MessagingItemType ToEngineItemType(ISearch.MessagingItemType p_itemType)
        {
            switch (p_itemType)
            {
                case ISearch.MessagingItemType.ATTACHMENT:
                case ISearch.MessagingItemType.ALL:
                case ISearch.MessagingItemType.eMailAttachment:
                    return ISearch.MessagingItemType.eMailAttachment;
                case ISearch.MessagingItemType.CALENDAR:
                case ISearch.MessagingItemType.APPOINTMENTITEM:
                case ISearch.MessagingItemType.Calendar:
                    return ISearch.MessagingItemType.Calendar;
                default:
                    return ISearch.MessagingItemType.eMail;
            }
        }

        #endregion
    }
}
