/*
 * Indexes mail and calendar items into per-language search indexes, and writes each item's
 * attachments to disk so they can be indexed too. CreateIndex must run first. It loads the
 * language list and opens a mail, an attachment and a calendar index for every language. Index
 * then queues one thread-pool work item per language for each item, and CloseIndex waits for the
 * shared WorkerCounter to drain before committing and closing every index. Each work item hashes
 * the item's key fields with MD5, indexes the item by its ItemType, and then stores its
 * attachments one after another, fetching their bytes through EventGetIndexAttachmentData. The
 * pause and resume events fire as ActiveWorkerCount crosses the configured thresholds.
 */
#pragma warning disable 219
#pragma warning disable 162
#pragma warning disable 108
#pragma warning disable 168
using System;
using PrinoVex.ISearch.EMLSearch;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Xml;
using System.Collections.Generic;
using Microsoft.Win32;
using PrinoVex.ISearch;
using TORTEZA.SysMessagingItems;
using TORTEZA.MessagingHelper;
namespace PrinoVex.ISearch.EMLSearch
{
	/// <summary>
	/// An instance holds the state for one run at a time: ID, FilePath, LanguageDictionary and both
	/// extension lists are overwritten by each CreateIndex call.
	/// </summary>
	internal class IndexEML
	{
		/// <summary>
		/// Used as the prefix of every log line written by this class.
		/// </summary>
		private string m_ClassName;
		private string m_IndexFolderPath;
		private string ID;
		private string FilePath;
		/// <summary>
		/// Lower-cased, dot-prefixed extensions from GetFilterList, filled in by CreateIndex.
		/// indexAttachment reads it on worker threads, so CreateIndex must have finished first.
		/// </summary>
		private ArrayList m_SupportedFilterList;
		/// <summary>
		/// Extensions accepted for attachments even when the registry scan in GetFilterList did not
		/// list them.
		/// </summary>
		private ArrayList m_CustomSupportedExtensionList;
		/// <summary>
		/// Keyed by each language's Name. Each value carries that language's three IndexClass
		/// instances. After CreateIndex it is only read, by Index, IndexExecution and CloseIndex.
		/// </summary>
		private Dictionary<string, MessageClass.Language> LanguageDictionary;
		/// <summary>
		/// Held around saveEmbeddedObj so that only one embedded message is converted at a time.
		/// saveEmbeddedObj then takes m_writeAttachmentLock inside it, so the lock order is always
		/// obj1 first and m_writeAttachmentLock second.
		/// </summary>
		private object obj1;
		private int m_threadCnt;
		/// <summary>
		/// Counts IndexExecution work items that have been queued but have not finished. It is
		/// changed with Interlocked and decides when eventReadytToIndex fires.
		/// </summary>
		private int m_MailThreadPoolCnt;
		private object m_AttachmentLock;
		private int m_AttachmentThCount;
		private int m_MaxAttachmetsToProcess;
		private ManualResetEvent m_ReadyToQueueAttachment;
		private object m_AttachmentResetEventLock;
		private string IndexFolderPath;
		/// <summary>
		/// Serializes choosing a free file name and creating that file. Without it, two threads
		/// could both find that "name(1)" does not exist and then write to the same path.
		/// </summary>
		private object m_writeAttachmentLock;
		private int TotalCount;

		/// <summary>
		/// Raised once for each attachment file that storeAttachment writes, with its path, its
		/// unique id and whether indexing succeeded.
		/// </summary>
		public delegate void AttachmentCreated(AttachmentCreatedParam p_objParam);

		/// <summary>
		/// Handlers receive an attachment's AttachID and must return an Attachment or null.
		/// storeAttachment casts the result, so any other type throws, and that exception is
		/// logged.
		/// </summary>
		public delegate object GetIndexAttachmentData(object SelectedAttachmentTag);

		/// <summary>
		/// Raised from CloseIndex with the FolderID passed to it as the first argument and the
		/// source file path as the second.
		/// </summary>
		public delegate void IndexComplete(string f_ID, string f_FilePath);

		public delegate void PauseIndex();

		public delegate void ReadytToIndex();

		public delegate void ResumeIndex();

		/// <summary>
		/// Raised at every check point where ActiveWorkerCount is at or above PAUSE_COUNT. Check
		/// points are in Index, at the end of IndexExecution and at the end of storeAttachment, so
		/// it can fire many times in a row.
		/// </summary>
		public event PauseIndex eventPauseIndex;

		/// <summary>
		/// Raised at the same check points when ActiveWorkerCount is at or below RESUME_COUNT. At a
		/// single check point the pause test runs before the resume test.
		/// </summary>
		public event ResumeIndex eventResumeIndex;

		public event IndexComplete eventIndexComplete;

		public event GetIndexAttachmentData EventGetIndexAttachmentData;

		/// <summary>
		/// Raised when at most one queued work item is still outstanding, so the caller may feed
		/// more items.
		/// </summary>
		public event ReadytToIndex eventReadytToIndex;

		public event AttachmentCreated eventAttachmentCreated;
		
		/// <summary>
		/// Only creates the lock objects and the event. No index is opened until CreateIndex runs.
		/// </summary>
		public IndexEML()
		{
			m_ClassName = "IndexEML";
			obj1 = new object();
			this.m_AttachmentLock = new object();
			this.m_MaxAttachmetsToProcess = 5;
			this.m_ReadyToQueueAttachment = new ManualResetEvent(false);
			this.m_AttachmentResetEventLock = new object();
			this.IndexFolderPath = "D:\\";
			this.m_writeAttachmentLock = new object();
		}
		
		/// <summary>
		/// Sets up one run. It stores the item id and path, creates the WorkerCounter returned to
		/// the caller, and opens three indexes for every language. The caller must later pass the
		/// same WorkerCounter and FolderID to Index and to CloseIndex.
		/// </summary>
		internal void CreateIndex(string IndexFolderPath, string f_ID, string f_FilePath, out WorkerCounter m_objWorkerCount, string FolderID)
		{
			string strPath = "";
			m_objWorkerCount = null;
			try
			{
				this.ID = f_ID;
				this.FilePath = f_FilePath;
				m_IndexFolderPath = IndexFolderPath;
				m_objWorkerCount = new WorkerCounter();
				MessageClass.Language objLanguages = null;
				// GetLanguageList never returns null. When the language file is missing it returns
				// a dictionary holding only English, so the loop below still opens indexes.
				LanguageDictionary = this.GetLanguageList();
				foreach (KeyValuePair<string, MessageClass.Language> Pair in LanguageDictionary)
				{
					objLanguages = Pair.Value;
					// For example, with an index root of C:\Idx and a language folder of Eng, the
					// mail index goes under C:\Idx\Eng\ followed by MessageClass.MailFolderName.
					strPath = this.getEMLIndexFolderPath(objLanguages.m_strIndexFolderName);
					objLanguages.m_objIndexMailClass = new IndexClass();
					// All three CreateIndex calls write to the same m_Analyzer out field, so the
					// value left after the loop comes from the calendar call.
					objLanguages.m_objIndexMailClass.CreateIndex(strPath, GetMailFolderID(FolderID, objLanguages.m_strIndexFolderName), objLanguages.m_strName, out objLanguages.m_Analyzer);
					strPath = this.getAttachmentIndexFolderPath(objLanguages.m_strIndexFolderName);
					objLanguages.m_objIndexAttachClass = new IndexClass();
					objLanguages.m_objIndexAttachClass.CreateIndex(strPath, getAttachFolderID(FolderID, objLanguages.m_strIndexFolderName), objLanguages.m_strName, out objLanguages.m_Analyzer);
					strPath = GetCalendarIndexFolderPath(objLanguages.m_strIndexFolderName);
					objLanguages.m_objIndexCalendarClass = new IndexClass();
					objLanguages.m_objIndexCalendarClass.CreateIndex(strPath, GetCalendarFolderID(FolderID, objLanguages.m_strIndexFolderName), objLanguages.m_strName, out objLanguages.m_Analyzer);
				}
				// Both extension lists are built only after every language succeeds. An exception
				// inside the loop leaves them unset on a new instance.
				m_SupportedFilterList = GetFilterList();
				m_CustomSupportedExtensionList = getCustomSupoortedExtensionList();
			}
			catch (Exception ex)
			{
				// Errors are logged and not rethrown. The caller still gets the WorkerCounter,
				// even when some languages have no indexes.
				MessageClass.ObjLogger.Error(m_ClassName + " -> CreateIndex ->" + ex.StackTrace + ex.Message);
			}
		}
		
		/// <summary>
		/// Returns a fixed list in lower case with a leading dot, because indexAttachment compares
		/// against extension.ToLower().
		/// </summary>
		private ArrayList getCustomSupoortedExtensionList()
		{
			ArrayList suppotedExtensionList = new ArrayList();
			try
			{
				//PDF
				suppotedExtensionList.Add(".pdf");
				//CSV
				suppotedExtensionList.Add(".csv");
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " -> getCustomSupoortedExtensionList ->" + ex.StackTrace + ex.Message);
			}
			return suppotedExtensionList;
		}

		/// <summary>
		/// Ends a run. It blocks until every queued item and every attachment has lowered
		/// ActiveWorkerCount to zero, or until StopIndex is set. It then commits and closes each
		/// index and raises eventIndexComplete.
		/// </summary>
		internal void CloseIndex(WorkerCounter m_objWorkerCount, string FolderID, string filePath)
		{
			try
			{
				int _MailsIndexed = 0;
				int _AttachmentsIndexed = 0;
				int _CalendarIndexed = 0;
				MessageClass.Language objLang = null;
				// Waits only while workers are still outstanding and no stop was requested. The count
				// is checked again after each signal or short timeout, so a signal left over from an
				// earlier item cannot release the wait early and a signal that came before the wait
				// cannot be missed.
				while ((m_objWorkerCount.ActiveWorkerCount != 0) && (m_objWorkerCount.StopIndex == false))
				{
					m_objWorkerCount.AllWorkerCompletedEvent.WaitOne(100);
				}
				// The null checks skip any index that CreateIndex never created because it failed
				// part way through the language loop.
				foreach (KeyValuePair<string, MessageClass.Language> _Pair in LanguageDictionary)
				{
					objLang = _Pair.Value;
					if (objLang.m_objIndexMailClass != null)
					{
						objLang.m_objIndexMailClass.CommitIndex(GetMailFolderID(FolderID, objLang.m_strIndexFolderName));
						// Each CloseIndex call overwrites the three out counters, so the values
						// logged below are those from the last index closed, which is the calendar
						// index of the last language.
						objLang.m_objIndexMailClass.CloseIndex(GetMailFolderID(FolderID, objLang.m_strIndexFolderName), out _MailsIndexed, out _AttachmentsIndexed, out _CalendarIndexed);
					}
					if (objLang.m_objIndexAttachClass != null)
					{
						objLang.m_objIndexAttachClass.CommitIndex(getAttachFolderID(FolderID, objLang.m_strIndexFolderName));
						objLang.m_objIndexAttachClass.CloseIndex(getAttachFolderID(FolderID, objLang.m_strIndexFolderName), out _MailsIndexed, out _AttachmentsIndexed, out _CalendarIndexed);
					}
					if (objLang.m_objIndexCalendarClass != null)
					{
						objLang.m_objIndexCalendarClass.CommitIndex(GetCalendarFolderID(FolderID, objLang.m_strIndexFolderName));
						objLang.m_objIndexCalendarClass.CloseIndex(GetCalendarFolderID(FolderID, objLang.m_strIndexFolderName), out _MailsIndexed, out _AttachmentsIndexed, out _CalendarIndexed);
					}
				}
				// This is logged at Error level so that it appears even when only errors are
				// recorded.
				MessageClass.ObjLogger.Error(m_ClassName + " -> CloseIndex ->" + "****Index Closed****");
				if (eventIndexComplete != null)
				{
					MessageClass.ObjLogger.Error(m_ClassName + "Indexed files count for file:'" + filePath + "' is " + "MailsIndexed:" + _MailsIndexed + " " + "AttachmentsIndexed:" + _AttachmentsIndexed + " CalendarsIndexed :" + _CalendarIndexed);
					// The shared MessageClass counters are reset only when a listener is attached
					// to eventIndexComplete.
					MessageClass.MailsIndexed = 0;
					MessageClass.AttachmentsIndexed = 0;
					MessageClass.CalendarIndexed = 0;
					eventIndexComplete(FolderID, filePath);
				}
				GC.Collect();
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " -> CloseIndex ->" + ex.StackTrace + ex.Message);
			}
			finally
			{
				m_objWorkerCount = null;
				GC.Collect();
			}
		}
		
		/// <summary>
		/// For example, FolderID "F7" with language folder "Eng" gives "F7_Eng" followed by
		/// MessageClass.MailFolderID. CreateIndex, IndexExecution and CloseIndex all build the id
		/// through this helper, so every call for one language uses the same string.
		/// </summary>
		private string GetMailFolderID(string FolderID, string p_strLangFolderName)
		{
			string strID = "";
			try
			{
				strID = FolderID + "_" + p_strLangFolderName + MessageClass.MailFolderID;
			}
			catch (Exception e)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " -> GetMailFolderID ->" + e.StackTrace + e.Message);
			}
			return strID;
		}
		
		/// <summary>
		/// Builds the calendar index id in the same way, for example "F7_Eng" followed by
		/// MessageClass.CalendarFolderID.
		/// </summary>
		private string GetCalendarFolderID(string FolderID, string p_strLangFolderName)
		{
			string strID = "";
			try
			{
				strID = FolderID + "_" + p_strLangFolderName + MessageClass.CalendarFolderID;
			}
			catch (Exception e)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " -> GetCalendarFolderID ->" + e.StackTrace + e.Message);
			}
			return strID;
		}
		
		/// <summary>
		/// Builds the attachment index id in the same way. storeAttachment also calls it, with the
		/// FolderID carried in ThreadPoolData.
		/// </summary>
		private string getAttachFolderID(string FolderID, string p_strLangFolderName)
		{
			string strID = "";
			try
			{
				strID = FolderID + "_" + p_strLangFolderName + MessageClass.AttachFolderID;
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " -> getMailFolderID ->" + ex.StackTrace + ex.Message);
			}
			return strID;
		}

		/// <summary>
		/// Queues one IndexExecution work item per language for a single item. Requires CreateIndex
		/// to have filled LanguageDictionary. It returns before any indexing is done.
		/// </summary>
		internal void Index(string FilePath, Hashtable Fields, object Id, Hashtable datetimeHT, ISearch.AttachField[] AttachmentObj, WorkerCounter f_objWorkerCount, string FolderID, bool ConcatAllSearchableFieldsIntoNewField, List<string> SearchableFieldNames, string p_AttachFolderPath,Dictionary<string, ISearch.IndexType> p_FieldNamesAndItsIndexType)
		{
			MessageClass.ObjLogger.Info("---IndexEML--In Index Method");
			IndexPoolData objIndexPool;
			MessageClass.Language objLanguages = null;
			try
			{
				// Every language's work item gets the same Fields, datetimeHT, AttachmentObj and
				// SearchableFieldNames references, and those work items can run at the same time.
				foreach (KeyValuePair<string, MessageClass.Language> _Pair in LanguageDictionary)
				{
					objLanguages = _Pair.Value;
					objIndexPool = new IndexPoolData();
					objIndexPool.FilePath = FilePath;
					objIndexPool.Fields = Fields;
					objIndexPool.Id = Id;
					objIndexPool.datetimeHT = datetimeHT;
					objIndexPool.AttachmentFieldObj = AttachmentObj;
					objIndexPool.objWorkerCounter = f_objWorkerCount;
					objIndexPool.blDecrementWorkerCounter = true;
					objIndexPool.FolderID = FolderID;
					objIndexPool.ConcatAllSearchableFieldsIntoNewField = ConcatAllSearchableFieldsIntoNewField;
					objIndexPool.SearchableFieldNames = SearchableFieldNames;
					objIndexPool.AttachFolderPath = p_AttachFolderPath;
					objIndexPool.p_FieldNamesAndItsIndexType = p_FieldNamesAndItsIndexType;
					objIndexPool.m_objLanguages = objLanguages;
					// The count is raised before the item is queued. If the worker were queued
					// first, it could finish and lower the count to zero before this increment,
					// and CloseIndex could stop waiting too early.
					Interlocked.Increment(ref f_objWorkerCount.ActiveWorkerCount);
					if ((objIndexPool.objWorkerCounter.ActiveWorkerCount >= System.Convert.ToInt32(MessageClass.PAUSE_COUNT)) && eventPauseIndex != null)
					{
						eventPauseIndex();
					}
					if ((objIndexPool.objWorkerCounter.ActiveWorkerCount <= System.Convert.ToInt32(MessageClass.RESUME_COUNT)) && eventResumeIndex != null)
					{
						eventResumeIndex();
					}
					// Paired with the Interlocked.Decrement at the end of IndexExecution.
					Interlocked.Increment(ref this.m_MailThreadPoolCnt);
					ThreadPool.QueueUserWorkItem(IndexExecution, objIndexPool);
				}
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " -> Index->" + ex.StackTrace + ex.Message);
			}
			finally
			{
				try
				{
					AttachmentObj = null;
					Fields = null;
					SearchableFieldNames = null;
					f_objWorkerCount = null;
				}
				catch (Exception ex)
				{
					MessageClass.ObjLogger.Error(m_ClassName + " -> Index Finally->" + ex.StackTrace + ex.Message);
				}
			}
			MessageClass.ObjLogger.Info("---IndexEML--Out Index Method");
		}
		
		/// <summary>
		/// Runs on a pool thread. It indexes the item in the index that matches its ItemType and
		/// then stores its attachments on the same thread. Its finally block releases this item's
		/// slot in the WorkerCounter.
		/// </summary>
		private void IndexExecution(object IndexObj)
		{
			MessageClass.ObjLogger.Info("---IndexEML--In IndexExecution Method");
			string strHashCode = "";
			string FilePath;
			Hashtable Fields;
			object ItemIndex;
			Hashtable datetimeHT;
			string strFolderID = null;
			Hashtable attachmenttHT = null;
			ISearch.AttachField[] AttachmentObj;
			IndexPoolData objIndexPool = null;
			MessageClass.Language objLang = null;
			try
			{
				objIndexPool = (IndexPoolData)IndexObj;
				FilePath = objIndexPool.FilePath;
				Fields = objIndexPool.Fields;
				ItemIndex = objIndexPool.Id;
				datetimeHT = objIndexPool.datetimeHT;
				AttachmentObj = objIndexPool.AttachmentFieldObj;
				strFolderID = objIndexPool.FolderID;
				objLang = objIndexPool.m_objLanguages;
				// The "eml" comparison is case-sensitive, while calendar and contact are compared
				// in upper case. An item without ItemType is not indexed, and its attachments are
				// still stored with an empty hash.
				if (Fields["ItemType"] != null)
				{
					if (Fields["ItemType"].ToString() == ISearch.ItemType.eml.ToString())
					{
						strHashCode = this.getEMLHashCode(Fields, AttachmentObj);
						// The item's content hash goes to IndexDocument and is later passed to
						// each attachment, which links attachments to their parent item.
						objLang.m_objIndexMailClass.IndexDocument(FilePath, Fields, ItemIndex, datetimeHT, IndexClass.IndexFileType.Eml, strHashCode, "", GetMailFolderID(strFolderID, objLang.m_strIndexFolderName), objIndexPool.ConcatAllSearchableFieldsIntoNewField, objIndexPool.SearchableFieldNames, objIndexPool.p_FieldNamesAndItsIndexType);
					}
					else if (Fields["ItemType"].ToString().ToUpper() == ISearch.ItemType.calendar.ToString().ToUpper())
					{
						strHashCode = this.GetCalendarHashCode(Fields, AttachmentObj);
						objLang.m_objIndexCalendarClass.IndexDocument(FilePath, Fields, ItemIndex, datetimeHT, IndexClass.IndexFileType.Calendar, strHashCode, "", GetCalendarFolderID(strFolderID, objLang.m_strIndexFolderName), objIndexPool.ConcatAllSearchableFieldsIntoNewField, objIndexPool.SearchableFieldNames, objIndexPool.p_FieldNamesAndItsIndexType);
					}
					else if (Fields["ItemType"].ToString().ToUpper() == ISearch.ItemType.contact.ToString().ToUpper())
					{
						// Contact items only get a hash. No index call is made for them here, but
						// their attachments still go through indexAttachment.
						strHashCode = this.getContactHashCode(Fields, AttachmentObj);
					}
				}
				// Each work item builds its own attachment hashtable, so languages do not share
				// it. indexAttachment adds Attachment_Name and Extension to it for each
				// attachment.
				attachmenttHT = new Hashtable();
				if (Fields.Contains("m_strFolderID"))
				{
					attachmenttHT.Add("m_strFolderID", Fields["m_strFolderID"]);
				}
				if (Fields.Contains("ItemType"))
				{
					attachmenttHT.Add("ItemType", Fields["ItemType"]);
				}
				this.indexAttachment(FilePath, ItemIndex, AttachmentObj, strHashCode, attachmenttHT, objIndexPool.objWorkerCounter, strFolderID, objIndexPool.AttachFolderPath, objLang);
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " -> IndexExecution->" + ex.StackTrace + ex.Message);
			}
			finally
			{
				try
				{
					if ((objIndexPool.objWorkerCounter.ActiveWorkerCount >= System.Convert.ToInt32(MessageClass.PAUSE_COUNT)) && eventPauseIndex != null)
					{
						eventPauseIndex();
					}
					if ((objIndexPool.objWorkerCounter.ActiveWorkerCount <= System.Convert.ToInt32(MessageClass.RESUME_COUNT)) && eventResumeIndex != null)
					{
						eventResumeIndex();
					}
					if (objIndexPool.blDecrementWorkerCounter)
					{
						// Only the thread whose decrement brings the count to exactly zero sets
						// AllWorkerCompletedEvent, which releases CloseIndex.
						if (Interlocked.Decrement(ref objIndexPool.objWorkerCounter.ActiveWorkerCount) == 0)
						{
							objIndexPool.objWorkerCounter.AllWorkerCompletedEvent.Set();
						}
					}
					Interlocked.Decrement(ref m_MailThreadPoolCnt);
					// Fires eventReadytToIndex when one or no work items remain. A negative count
					// is reset to zero first.
					if (this.m_MailThreadPoolCnt <= 1)
					{
						if (this.m_MailThreadPoolCnt < 0)
						{
							this.m_MailThreadPoolCnt = 0;
						}
						if (this.eventReadytToIndex != null)
						{
							this.eventReadytToIndex();
						}
					}
					datetimeHT = null;
					attachmenttHT = null;
					Fields = null;
					AttachmentObj = null;
					objIndexPool = null;
					IndexObj = null;
					Fields = null;
				}
				catch (Exception ex)
				{
					MessageClass.ObjLogger.Error(m_ClassName + " -> IndexExecution into Finally->" + ex.StackTrace + ex.Message);
				}
			}
			MessageClass.ObjLogger.Info("---IndexEML--Out IndexExecution Method");
		}

		/// <summary>
		/// Builds the calendar hash from Subject, Location, Start, End and Body in that order, each
		/// trimmed and followed by a comma. For example, Subject "Meet", Location "Room 2", Start
		/// "10:00", no End and Body "Agenda" give "Meet,Room 2,10:00,Agenda,", and that text is
		/// passed to createMD5Hash. Unlike the mail and contact hashes, the body goes in as plain
		/// text with its spaces kept.
		/// </summary>
		private string GetCalendarHashCode(Hashtable Fields, ISearch.AttachField[] AttachmentObj)
		{
			string strHashCode = "";
			StringBuilder s = new StringBuilder();
			try
			{
				if (Fields["Subject"] != null)
				{
					s.Append(Fields["Subject"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["Location"] != null)
				{
					s.Append(Fields["Location"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["Start"] != null)
				{
					s.Append(Fields["Start"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["End"] != null)
				{
					s.Append(Fields["End"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["Body"] != null)
				{
					s.Append(Fields["Body"].ToString().Trim());
					s.Append(",");
				}
				// The attachment count comes first, then the names and extensions joined with no
				// separator. For example, "a" ".doc" and "b" ".xls" give "2,a.docb.xls,". An
				// unnamed attachment adds nothing but is still counted.
				if (AttachmentObj != null && AttachmentObj.Length != 0)
				{
					s.Append(AttachmentObj.Length);
					s.Append(",");
					ISearch.AttachField AObj = null;
					for (int i = 0; i < AttachmentObj.Length; i++)
					{
						AObj = AttachmentObj[i];
						if (!string.IsNullOrEmpty(AObj.AttachName))
						{
							s.Append(AObj.AttachName.Trim());
							if (!string.IsNullOrEmpty(AObj.AttachExt))
							{
								s.Append(AObj.AttachExt.Trim());
							}
						}
						AObj = null;
					}
					s.Append(",");
				}
				strHashCode = createMD5Hash(s.ToString().Trim());
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " -> getHashCode->" + ex.StackTrace + ex.Message);
			}
			return strHashCode;
		}

		/// <summary>
		/// Builds the contact hash from 14 named fields in a fixed order, then the body digest,
		/// then the attachment list. A missing field is simply left out, so an item's hash changes
		/// if any listed field is added, removed or edited.
		/// </summary>
		private string getContactHashCode(Hashtable Fields, ISearch.AttachField[] AttachmentObj)
		{
			string strHashCode = "";
			StringBuilder s = new StringBuilder();
			try
			{
				if (Fields["FullName"] != null)
				{
					s.Append(Fields["FullName"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["MailingAddress"] != null)
				{
					s.Append(Fields["MailingAddress"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["MobileTelephoneNumber"] != null)
				{
					s.Append(Fields["MobileTelephoneNumber"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["BusinessAddress"] != null)
				{
					s.Append(Fields["BusinessAddress"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["BusinessTelephoneNumber"] != null)
				{
					s.Append(Fields["BusinessTelephoneNumber"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["Categories"] != null)
				{
					s.Append(Fields["Categories"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["CompanyName"] != null)
				{
					s.Append(Fields["CompanyName"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["Department"] != null)
				{
					s.Append(Fields["Department"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["EmailAddress"] != null)
				{
					s.Append(Fields["EmailAddress"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["HomeAddress"] != null)
				{
					s.Append(Fields["HomeAddress"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["IMAddress"] != null)
				{
					s.Append(Fields["IMAddress"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["NickName"] != null)
				{
					s.Append(Fields["NickName"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["PrimaryTelephoneNumber"] != null)
				{
					s.Append(Fields["PrimaryTelephoneNumber"].ToString().Trim());
					s.Append(",");
				}
				if (Fields["WebPage"] != null)
				{
					s.Append(Fields["WebPage"].ToString().Trim());
					s.Append(",");
				}
				string str = "";
				if (Fields["Body"] != null)
				{
					str = Fields["Body"].ToString().Trim();
					// The body goes in as its own 32-character MD5 digest, with spaces removed
					// first. "Hi there" and "Hithere" give the same value, but tabs and line
					// breaks still count.
					s.Append(createMD5Hash(str.Replace(" ", string.Empty)));
					s.Append(",");
					str = null;
				}
				if (AttachmentObj != null && AttachmentObj.Length != 0)
				{
					s.Append(AttachmentObj.Length);
					s.Append(",");
					ISearch.AttachField AObj = null;
					for (int i = 0; i < AttachmentObj.Length; i++)
					{
						AObj = AttachmentObj[i];
						if (!string.IsNullOrEmpty(AObj.AttachName))
						{
							s.Append(AObj.AttachName.Trim());
							if (!string.IsNullOrEmpty(AObj.AttachExt))
							{
								s.Append(AObj.AttachExt.Trim());
							}
						}
						AObj = null;
					}
					s.Append(",");
				}
				strHashCode = createMD5Hash(s.ToString().Trim());
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " -> getHashCode->" + ex.StackTrace + ex.Message);
			}
			finally
			{
				Fields = null;
				AttachmentObj = null;
				s = null;
			}
			return strHashCode;
		}
		
		private string getEMLHashCode(Hashtable Fields, ISearch.AttachField[] AttachmentObj)
		{
			MessageClass.ObjLogger.Info("---IndexEML--In getEMLHashCode Method");
			string strHashCode = "";
			StringBuilder Text = new StringBuilder();
			try
			{
				if (Fields["To"] != null)
				{
					Text.Append(Fields["To"].ToString().Trim());
					Text.Append(",");
				}
				if (Fields["CC"] != null)
				{
					Text.Append(Fields["CC"].ToString().Trim());
					Text.Append(",");
				}
				if (Fields["Subject"] != null)
				{
					Text.Append(Fields["Subject"].ToString().Trim());
					Text.Append(",");
				}
				if (Fields["SenderEmailAddress"] != null)
				{
					Text.Append(Fields["SenderEmailAddress"].ToString().Trim());
					Text.Append(",");
				}
				if (Fields["SenderName"] != null)
				{
					Text.Append(Fields["SenderName"].ToString().Trim());
					Text.Append(",");
				}
				if (Fields["SentOn"] != null)
				{
					Text.Append(Fields["SentOn"].ToString().Trim());
					Text.Append(",");
				}
				if (Fields["ReceivedDateTime"] != null)
				{
					Text.Append(Fields["ReceivedDateTime"].ToString().Trim());
					Text.Append(",");
				}
				string str = "";
				if (Fields["Body"] != null)
				{
					str = Fields["Body"].ToString().Trim();
					// Hashing the space-stripped body keeps the hash input short. Edits that only
					// add or remove spaces in the body do not change the item hash.
					Text.Append(createMD5Hash(str.Replace(" ", string.Empty)));
					Text.Append(",");
					str = null;
				}
				if (AttachmentObj != null && AttachmentObj.Length != 0)
				{
					Text.Append(AttachmentObj.Length);
					Text.Append(",");
					ISearch.AttachField AObj = null;
					for (int i = 0; i < AttachmentObj.Length; i++)
					{
						AObj = AttachmentObj[i];
						if (!string.IsNullOrEmpty(AObj.AttachName))
						{
							Text.Append(AObj.AttachName.Trim());
							if (!string.IsNullOrEmpty(AObj.AttachExt))
							{
								Text.Append(AObj.AttachExt.Trim());
							}
						}
						AObj = null;
					}
					Text.Append(",");
				}
				strHashCode = createMD5Hash(Text.ToString().Trim());
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " -> getHashCode->" + ex.StackTrace + ex.Message);
			}
			finally
			{
				Fields = null;
				AttachmentObj = null;
				Text = null;
			}
			MessageClass.ObjLogger.Info("---IndexEML--Out getEMLHashCode Method");
			return strHashCode;
		}
		
		/// <summary>
		/// Goes through an item's attachments in order. Each one passes an extension filter, gets
		/// this attachment's name and extension written into the shared hashtable, and is handed to
		/// storeAttachment on the current thread, so attachments are written one at a time.
		/// </summary>
		private void indexAttachment(string FilePath, object ItemId, ISearch.AttachField[] AttachmentObj, string hashCode, Hashtable attachmentHT, WorkerCounter objWorkerCounter, string f_FolderID, string p_AttachFolderPath, MessageClass.Language p_objLanguage)
		{
			MessageClass.ObjLogger.Info("---IndexClass--In indexAttachment Method");
			string attachmentFileName;
			string extension = "";
			bool Isdo = true;
			ArrayList arrAttachmentFieldTag = new ArrayList();
			ThreadPoolData ThreadPoolObj;
			ISearch.AttachField AObj = null;
			try
			{

				if (AttachmentObj != null && AttachmentObj.Length != 0)
				{
					// MessageClass.FileMetaData is a comma-separated list of field names, stored
					// on each ThreadPoolData as arrFileMetaData.
					string[] FieldsForAttachments = MessageClass.FileMetaData.Split(',');
					arrAttachmentFieldTag.AddRange(FieldsForAttachments);
					m_threadCnt = AttachmentObj.Length;
					for (int i = 0; i < AttachmentObj.Length; i++)
					{
						try
						{
							Isdo = true;
							attachmentFileName = "";
							AObj = null;
							AObj = (ISearch.AttachField)AttachmentObj[i];
							// Null entries in the array are skipped without touching the worker
							// count.
							if (AObj == null)
							{
								continue;
							}
							if (!string.IsNullOrEmpty(AObj.AttachName))
							{
								attachmentFileName = AObj.AttachName.Trim();
							}
							// The extension is appended unless the name already contains it. For
							// example, "report" with ".pdf" becomes "report.pdf", while
							// "report.pdf" stays as it is.
							if (AObj.AttachExt != null)
							{
								if (!attachmentFileName.Contains(AObj.AttachExt))
								{
									attachmentFileName = attachmentFileName + AObj.AttachExt;
								}
							}
							extension = AObj.AttachExt;
							string unSupportedExtensions = MessageClass.ImagesExt;
							if (extension != null)
							{
								// An attachment is treated as unsupported when its extension
								// occurs in the ImagesExt string (this is a substring test) or is
								// missing from the registry list, and it is also absent from the
								// custom list. For example, ".pdf" passes through the custom list
								// even without a registry handler, while ".xyz" is logged and
								// skipped unless IsCreateUnsupported_Attach is set. A null
								// extension skips the filter entirely.
								if (unSupportedExtensions.ToLower().Contains(extension.ToLower()) || !this.m_SupportedFilterList.Contains(extension.ToLower()))
								{
									if (!this.m_CustomSupportedExtensionList.Contains(extension.ToLower()))
									{
										MessageClass.ObjLogger.Info("--- IFilter not Found for FileName:: " + attachmentFileName);
										if (MessageClass.IsCreateUnsupported_Attach)
										{
											Isdo = true;
										}
										else
										{
											continue;
										}
									}
								}
							}
							ThreadPoolObj = new ThreadPoolData();
							ThreadPoolObj.arrFileMetaData = arrAttachmentFieldTag;
							ThreadPoolObj.Id = AObj.AttachID;
							ThreadPoolObj.attachmentFileName = attachmentFileName;
							ThreadPoolObj.hashcode = hashCode;
							ThreadPoolObj.attachmentFields = AObj;
							ThreadPoolObj.attachmentHT = attachmentHT;
							ThreadPoolObj.objWorkerCounter = objWorkerCounter;
							ThreadPoolObj.blDecrementWorkerCounter = true;
							ThreadPoolObj.FolderID = f_FolderID;
							ThreadPoolObj.AttachFolderPath = p_AttachFolderPath;
							ThreadPoolObj.IsDoIndexing = Isdo;
							ThreadPoolObj.DecrementAttachmentTHCount = true;
							// The entries are removed before they are added because this hashtable
							// is reused for every attachment of the item. Hashtable.Add throws on
							// an existing key.
							if (ThreadPoolObj.attachmentHT.ContainsKey("Attachment_Name"))
							{
								ThreadPoolObj.attachmentHT.Remove("Attachment_Name");
							}
							ThreadPoolObj.attachmentHT.Add("Attachment_Name", attachmentFileName);
							if (ThreadPoolObj.attachmentHT.ContainsKey("Extension"))
							{
								ThreadPoolObj.attachmentHT.Remove("Extension");
							}
							ThreadPoolObj.attachmentHT.Add("Extension", extension);
							// This is raised before the synchronous storeAttachment call, whose
							// finally block lowers it again. CloseIndex therefore keeps waiting
							// until every attachment has been written and indexed.
							Interlocked.Increment(ref objWorkerCounter.ActiveWorkerCount);
							string Ext = GetExtension(attachmentFileName);
							// Ext is taken from the composed file name, not from AttachExt. Both
							// branches call storeAttachment. The image branch only differs in
							// clearing DecrementAttachmentTHCount.
							if (IsUnSupportedAttahchmentForIndexing(Ext) == false)
							{
								this.storeAttachment(ThreadPoolObj, p_objLanguage);
								arrAttachmentFieldTag = null;
								AObj = null;
								ThreadPoolObj = null;
							}
							else
							{
								ThreadPoolObj.DecrementAttachmentTHCount = false;
								this.storeAttachment(ThreadPoolObj, p_objLanguage);
							}
						}
						catch (Exception ex)
						{
							MessageClass.ObjLogger.Error(m_ClassName + " - > indexAttachment - > " + ex.StackTrace + ex.Message);
						}
						finally
						{
							arrAttachmentFieldTag = null;
							AObj = null;
							ThreadPoolObj = null;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " - > indexAttachment - > " + ex.StackTrace + ex.Message);
			}
			finally
			{
				ThreadPoolObj = null;
				AttachmentObj = null;
				AObj = null;
				objWorkerCounter = null;
			}
			MessageClass.ObjLogger.Info("---IndexClass--Out indexAttachment Method");
		}
		
		/// <summary>
		/// Returns the text from the last dot onward. For example, "a.b.pdf" gives ".pdf". A name
		/// with no dot, or an empty or null name, gives null.
		/// </summary>
		private string GetExtension(string FileName)
		{
			string strExtension = null;
			try
			{
				if (!string.IsNullOrEmpty(FileName))
				{
					if (FileName.Contains("."))
					{
						strExtension = FileName.Substring(FileName.LastIndexOf("."));
					}
				}
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Info("---IndexEML-> GetExtension-()-> ErrorMessage:'" + ex.Message + "'");
				MessageClass.ObjLogger.Info("---IndexEML-> GetExtension-()-> StackTrace:'" + ex.StackTrace + "'");
			}
			return strExtension;
		}
		
		/// <summary>
		/// this will return true if Extension attached to this Method is Contains in unsupportedList
		/// </summary>
		/// <param name="Ext"></param>
		/// <returns></returns>
		private bool IsUnSupportedAttahchmentForIndexing(string Ext)
		{
			bool IsNotSupported = false;
			try
			{
				if (!string.IsNullOrEmpty(Ext))
				{
					if (MessageClass.ImagesExt.Contains(Ext.ToLower()))
					{
						IsNotSupported = true;
					}
				}
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Info("---IndexEML-> IsUnSupportedAttahchmentForIndexing-()-> ErrorMessage:'" + ex.Message + "'");
				MessageClass.ObjLogger.Info("---IndexEML-> IsUnSupportedAttahchmentForIndexing-()-> StackTrace:'" + ex.StackTrace + "'");
			}
			return IsNotSupported;
		}

		/// <summary>
		/// Returns m_strAttachmentID. If reading it throws, for example on a null argument, the
		/// method returns an empty string instead.
		/// </summary>
		private string ConvertAttachmentIDToString(AttachmentID p_objAttachmentID)
		{
			string _strAttachID = "";
			try
			{
				_strAttachID = p_objAttachmentID.m_strAttachmentID;
			}
			catch (Exception)
			{
				_strAttachID = "";
			}
			return _strAttachID;
		}
		
		/// <summary>
		/// Writes one attachment to disk and indexes it. The attachment's content comes from
		/// EventGetIndexAttachmentData. An embedded message is saved as an .eml file, and any other
		/// attachment is saved as its raw bytes. On every exit, including early returns and
		/// exceptions, the finally block lowers ActiveWorkerCount.
		/// </summary>
		private void storeAttachment(object obj, MessageClass.Language p_objLanguage)
		{
			MessageClass.ObjLogger.Info("---IndexEML--In storeAttachment Method");
			string attachmentPath = string.Empty;
			string attachmentFileName = "";
			string extension = "";
			string myFileName = null;
			string Id = string.Empty;
			byte[] attachmentData = null;
			object itemID;
			BinaryWriter bw = null;
			ISearch.AttachField AObj = null;
			ThreadPoolData Data = null;
			Mail objMail;
			Attachment objAttachment = null;
			AttachmentCreatedParam objAttachParam = null;
			try
			{
				Data = (ThreadPoolData)obj;
				attachmentFileName = Data.attachmentFileName;
				itemID = Data.Id;
				Id = Data.hashcode;
				AObj = Data.attachmentFields;
				Hashtable attachmentHT = Data.attachmentHT;
				myFileName = Data.FolderID;
				char[] invalids = Path.GetInvalidFileNameChars();
				for (int j = 0; j < invalids.Length; j++)
				{
					attachmentFileName = attachmentFileName.Replace(invalids[j].ToString(), "_");
				}
				Guid g = Guid.NewGuid();
				// The file name becomes a new GUID plus the original extension, with the
				// extension's case kept. For example, "Q3 report.PDF" becomes "<guid>.PDF". The
				// sanitizing above therefore only affects which extension Path.GetExtension finds.
				attachmentFileName = g.ToString() + Path.GetExtension(attachmentFileName);

                objAttachment = null;
                if (EventGetIndexAttachmentData != null)
                {
                    objAttachment = (Attachment)EventGetIndexAttachmentData(AObj.AttachID);
                }

                if (objAttachment == null)
				{
					// Returning here still runs the finally block below, so an attachment with no
					// data still releases its worker count.
					return;
				}
				if (objAttachment.IsEmbeded)
				{
					string strSavePath = "";
					objMail = (Mail)objAttachment.EmbeddedMessage;
					lock (obj1)
					{
						// saveEmbeddedObj forces the .eml extension and returns the path it
						// actually wrote, which may carry a "(n)" suffix.
						strSavePath = this.saveEmbeddedObj(objMail, attachmentFileName, Data.AttachFolderPath);
					}
					bool _blIndexEmbAttach = false;
					if (Data.IsDoIndexing)
					{
						try
						{
							// indexAttachment normally sets both keys already. These additions
							// only fill in keys that are missing.
							if (!attachmentHT.ContainsKey("Attachment_Name"))
							{
								attachmentHT.Add("Attachment_Name", AObj.AttachName);
							}
							if (!attachmentHT.ContainsKey("Extension"))
							{
								attachmentHT.Add("Extension", AObj.AttachExt);
							}
							// The attachment is indexed under the parent item's hash (Id). The
							// empty catch swallows indexing errors, so the listener sees IsIndexed
							// false.
							_blIndexEmbAttach = p_objLanguage.m_objIndexAttachClass.IndexDocument(strSavePath, attachmentHT, itemID, null, IndexClass.IndexFileType.Attachment, Id, "", getAttachFolderID(myFileName, p_objLanguage.m_strIndexFolderName), false, null, null);
							if (_blIndexEmbAttach == true)
							{
								attachmentHT = null;
							}
						}
						catch
						{
						}
					}
					else
					{
						_blIndexEmbAttach = false;
					}
					objMail = null;
					try
					{
						// The file is deleted before eventAttachmentCreated is raised, so the path
						// given to listeners may no longer exist on disk.
						if (MessageClass.IsDeleteAttachFile)
						{
							if (File.Exists(strSavePath))
							{
								File.Delete(strSavePath);
							}
						}
					}
					catch
					{
					}
					if (eventAttachmentCreated != null)
					{
						objAttachParam = new AttachmentCreatedParam();
						objAttachParam.p_AttachFilePath = strSavePath;
						// itemID must be an AttachmentID. Any other type makes the cast throw, and
						// the outer catch logs the error.
						objAttachParam.p_UniqAttachId = ((AttachmentID)itemID).GetUniqueID();
						objAttachParam.IsIndexed = _blIndexEmbAttach;
						eventAttachmentCreated(objAttachParam);
					}
				}
				else
				{
					if (!attachmentHT.ContainsKey("Attachment_Name"))
					{
						attachmentHT.Add("Attachment_Name", AObj.AttachName);
					}
					if (!attachmentHT.ContainsKey("Extension"))
					{
						attachmentHT.Add("Extension", AObj.AttachExt);
					}
					attachmentData = objAttachment.AsArray;
					if (attachmentData != null && !string.IsNullOrEmpty(attachmentFileName))
					{
						if (string.IsNullOrEmpty(Data.AttachFolderPath))
						{
							// With no attachment folder configured, files go to
							// MessageClass.TempFolder next to the running assembly. The folder is
							// created if it is missing.
							attachmentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
							attachmentPath = Path.Combine(attachmentPath, MessageClass.TempFolder);
							if (!Directory.Exists(attachmentPath))
							{
								Directory.CreateDirectory(attachmentPath);
							}
						}
						else
						{
							attachmentPath = Data.AttachFolderPath;
						}
						lock (m_writeAttachmentLock)
						{
							string fileName = attachmentFileName;
							string strNewFileName = string.Empty;
							attachmentFileName = Path.Combine(attachmentPath, attachmentFileName);
							// Collisions are resolved by counting upward. If "<guid>.pdf" exists,
							// the method tries "<guid>(1).pdf", then "<guid>(2).pdf", and so on,
							// until it finds a free name.
							if (File.Exists(attachmentFileName))
							{
								Int64 cnt = 1;
								while (true)
								{
									strNewFileName = null;
									strNewFileName = Path.GetFileNameWithoutExtension(fileName) + "(" + cnt + ")" + Path.GetExtension(fileName);
									attachmentFileName = Path.Combine(attachmentPath, strNewFileName);
									if (!File.Exists(attachmentFileName))
									{
										break;
									}
									else
									{
										cnt = cnt + 1;
									}
								}
							}
							try
							{
								// A failed write is only logged. The method still indexes that
								// path and reports it to listeners.
								using (bw = new BinaryWriter(File.OpenWrite(attachmentFileName)))
								{
									bw.Write(attachmentData);
									bw.Flush();
									bw.Close();
								}
							}
							catch (Exception)
							{
								MessageClass.ObjLogger.Error(m_ClassName + " - > storeAttachment: FAILED TO WRITE -> attachmentFileName:" + attachmentFileName);
							}
						}
						bool _blIndexAttach = false;
						if (Data.IsDoIndexing)
						{
							// IsDoIndexing decides whether the written file is indexed. When it is
							// false, the file is still written and reported, with IsIndexed false.
							_blIndexAttach = p_objLanguage.m_objIndexAttachClass.IndexDocument(attachmentFileName, attachmentHT, itemID, null, IndexClass.IndexFileType.Attachment, Id, extension, getAttachFolderID(myFileName, p_objLanguage.m_strIndexFolderName), false, null, null);
							if (_blIndexAttach == true)
							{
								attachmentHT = null;
							}
						}
						else
						{
							_blIndexAttach = false;
						}
						if (eventAttachmentCreated != null)
						{
							objAttachParam = new AttachmentCreatedParam();
							objAttachParam.p_AttachFilePath = attachmentFileName;
							objAttachParam.p_UniqAttachId = ((AttachmentID)itemID).GetUniqueID();
							objAttachParam.IsIndexed = _blIndexAttach;
							eventAttachmentCreated(objAttachParam);
						}
					}
					else
					{
						MessageClass.ObjLogger.Error("FileName::" + attachmentFileName + " Data is Null");
					}
				}
				objAttachment.AsArray = null;
				Data.attachmentFields = null;
				extension = null;
				attachmentData = null;
				return;
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " - > storeAttachment - > " + ex.StackTrace + ex.Message);
			}
			finally
			{
				try
				{
					// This mirrors the end of IndexExecution: the pause and resume checks run
					// first, and then the decrement that can set AllWorkerCompletedEvent.
					if ((Data.objWorkerCounter.ActiveWorkerCount >= System.Convert.ToInt32(MessageClass.PAUSE_COUNT)) && eventPauseIndex != null)
					{
						eventPauseIndex();
					}
					if ((Data.objWorkerCounter.ActiveWorkerCount <= System.Convert.ToInt32(MessageClass.RESUME_COUNT)) && eventResumeIndex != null)
					{
						eventResumeIndex();
					}
					if (Data.blDecrementWorkerCounter)
					{
						if (Interlocked.Decrement(ref Data.objWorkerCounter.ActiveWorkerCount) == 0)
						{
							Data.objWorkerCounter.AllWorkerCompletedEvent.Set();
						}
					}
				}
				catch (Exception ex)
				{
					MessageClass.ObjLogger.Error(m_ClassName + " - > storeAttachment into Finally- > " + ex.StackTrace + ex.Message);
				}
				MessageClass.ObjLogger.Info("---IndexEML--Out storeAttachment Method");
			}
		}
		
		/// <summary>
		/// Writes a byte array to disk and returns the path it chose. If the write fails, the error
		/// is logged and the chosen path is still returned.
		/// </summary>
		private string CreateFileFromByteArray(string p_AppPath, string p_AttachFileName, byte[] p_AttachData)
		{
			BinaryWriter binw = null;
			string strNewFileName = string.Empty;
			string strFN = string.Empty;
			try
			{
				strFN = Path.GetFileName(p_AttachFileName);
				p_AttachFileName = Path.Combine(p_AppPath, p_AttachFileName);
				if (File.Exists(p_AttachFileName))
				{
					Int64 cnt = 1;
					while (true)
					{
						strNewFileName = string.Empty;
						strNewFileName = Path.GetFileNameWithoutExtension(strFN) + "(" + cnt + ")" + Path.GetExtension(strFN);
						p_AttachFileName = Path.Combine(Path.GetDirectoryName(p_AppPath), strNewFileName);
						if (!File.Exists(p_AttachFileName))
						{
							break;
						}
						else
						{
							cnt = cnt + 1;
						}
					}
				}
				try
				{
					using (binw = new BinaryWriter(File.OpenWrite(p_AttachFileName)))
					{
						binw.Write(p_AttachData);
						binw.Flush();
						binw.Close();
					}
				}
				catch
				{
					MessageClass.ObjLogger.Error(m_ClassName + " - > CreateFileFromByteArray() FileName: " + p_AttachFileName);
				}
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " -> CreateFileFromByteArray() -> " + ex.StackTrace + ex.Message);
			}
			return p_AttachFileName;
		}
		
		/// <summary>
		/// This method saves the Email file on the disk and returns the saved path..
		/// </summary>
		/// <param name="objMail"></param>
		/// <param name="FileName"></param>
		/// <returns></returns>
		private string saveEmbeddedObj(Mail objMail, string FileName, string p_AttachFolderPath)
		{
			MessageClass.ObjLogger.Info("---IndexEML--In saveEmbeddedObj Method");
			string strCompleteSavePath = "";
			string attachmentPath = "";
			MailManipulator objManipulateMail = null;
			try
			{
				objManipulateMail = new MailManipulator();
				if (string.IsNullOrEmpty(p_AttachFolderPath))
				{
					attachmentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
					attachmentPath = Path.Combine(attachmentPath, MessageClass.TempFolder);
				}
				else
				{
					attachmentPath = p_AttachFolderPath;
				}
				char[] invalids = Path.GetInvalidFileNameChars();
				for (int j = 0; j < invalids.Length; j++)
				{
					FileName = FileName.Replace(invalids[j].ToString(), "_");
				}
				// The name always ends in .eml, whatever extension it came with. For example,
				// "<guid>.msg" becomes "<guid>.eml".
				FileName = Path.GetFileNameWithoutExtension(FileName) + ".eml";
				strCompleteSavePath = Path.Combine(attachmentPath, FileName);
				lock (m_writeAttachmentLock)
				{
					int cnt = 0;
					// The first collision tries "(1)". The counter goes up until a free name is
					// found.
					while (File.Exists(strCompleteSavePath))
					{
						try
						{
							strCompleteSavePath = Path.Combine(attachmentPath, (Path.GetFileNameWithoutExtension(FileName) + "(" + (cnt = cnt + 1) + ")" + Path.GetExtension(FileName)));
						}
						catch (Exception ex)
						{
							MessageClass.ObjLogger.Error(m_ClassName + " - > saveEmbeddedObj() While() -> " + ex.StackTrace + ex.Message);
						}
					}
					// The conversion runs inside the lock, so the chosen file exists before
					// another thread checks the same name.
					objManipulateMail.convertEmailItemToEml(ref objMail, strCompleteSavePath, attachmentPath);
				}
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " - > saveEmbeddedObj - > " + ex.StackTrace + ex.Message);
			}
			finally
			{
				objMail = null;
				objManipulateMail = null;
			}
			MessageClass.ObjLogger.Info("---IndexEML--Out saveEmbeddedObj Method");
			return strCompleteSavePath;
		}
		
		/// <summary>
		/// Returns the mail index folder for one language under the index root set by CreateIndex.
		/// </summary>
		private string getEMLIndexFolderPath(string f_strLanguageFolderName)
		{
			return Path.Combine(m_IndexFolderPath, f_strLanguageFolderName, MessageClass.MailFolderName);
		}
		
		/// <summary>
		/// Returns the calendar index folder for one language under the same root.
		/// </summary>
		private string GetCalendarIndexFolderPath(string f_strLanguageFolderName)
		{
			return Path.Combine(m_IndexFolderPath, f_strLanguageFolderName, MessageClass.CalendarFolderName);
		}
		
		/// <summary>
		/// Returns the attachment index folder for one language under the same root.
		/// </summary>
		private string getAttachmentIndexFolderPath(string f_strLanguageFolderName)
		{
			return Path.Combine(m_IndexFolderPath, f_strLanguageFolderName, MessageClass.AttachmentFolder);
		}
		
		//This method creates an MD5 hash of the input string and returns it as a hex string
		private string createMD5Hash(string input)
		{
			byte[] inputBytes;
			byte[] hash;
			StringBuilder sb = new StringBuilder();
			try
			{
				// Convert the input string to a byte array and compute the hash.
				System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
				inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
				hash = md5.ComputeHash(inputBytes);
				// Loop through each byte of the hashed data
				for (int i = 0; i < hash.Length; i++)
				{
					sb.Append(hash[i].ToString("X2"));
				}
			}
			catch (Exception ex)
			{
				MessageClass.ObjLogger.Error(m_ClassName + " - > createMD5Hash - > " + ex.StackTrace + ex.Message);
			}
			finally
			{
				input = null;
				inputBytes = null;
				hash = null;
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// Builds the list of extensions that have a registered persistent handler. Names are
		/// lower-cased and duplicates dropped; the list is empty if the Classes key cannot be
		/// opened (no registry, as under Mono).
		/// </summary>
		public ArrayList GetFilterList()
		{
			ArrayList extensions = new ArrayList();
			string progID;
			RegistryKey regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Classes");
			if (regKey == null)
			{
				return extensions;
			}
			// Iterate through all the registry subkeys
			using (regKey)
			{
				foreach (string fext in regKey.GetSubKeyNames())
				{
					// Check if the extension begins with a dot
					if (fext[0] == '.')
					{
						string groveID;
						// Only extensions whose own key has a PersistentHandler subkey are
						// considered.
						RegistryKey extKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Classes\" + fext + @"\PersistentHandler");
						if (extKey != null)
						{
							using (extKey)
							{
								// Find the progID that corresponds to this extension
								progID = (string)extKey.GetValue(null);
							}
							// The extension is added, lower-cased and only once, when the
							// handler's default value is present. The later checks test only the
							// path text built here, which includes that value.
							if (progID != null)
							{
								string grove = @"Software\Classes\CLSID\" + progID + @"\PersistentAddinsRegistered\{89BCB740-6119-101A-BCB7-00DD010655AF}";
								groveID = @"Software\Classes\CLSID\" + grove + @"\InprocServer32";
								if (groveID != null)
								{
									if (grove != null)
									{
										if (groveID.IndexOf("query.dll") < 0)
										{
											if (!extensions.Contains(fext.ToLower()))
											{
												extensions.Add(fext.ToLower());
											}
										}
									}
								}
							}
						}
					}
				}
				return extensions;
			}
		}

		/// <summary>
		/// Reads the encrypted language list and keeps each Language element marked
		/// CreateIndex="True", keyed by its Name. Errors are logged, and whatever was gathered
		/// before the error is returned.
		/// </summary>
		private Dictionary<string, MessageClass.Language> GetLanguageList()
		{
			string Xml_File_PATH = "";
			string strName = "";
			string strDisplayName = "";
			string strIndexFolderName = "";
			MessageClass.Language objLang = null;
			Dictionary<string, MessageClass.Language> LanguageDictionary = new Dictionary<string, MessageClass.Language>();
			try
			{
				// If the file is missing, English with folder "Eng" is added and an exception is
				// thrown. The catch below logs it, and the one-entry dictionary is returned.
				if (!File.Exists(MessageClass.SearchLanguages.XML_File_PATH))
				{
					// HERE WE JUST ADD ENGLISH IN ORDER TO AVOID INDEXING FAILURE IN CASE EML READERS.XML FILE IS MISSING.
					objLang = new MessageClass.Language();
					objLang.m_strName = "English";
					objLang.m_strDisplayName = "English";
					objLang.m_strIndexFolderName = "Eng";
					LanguageDictionary.Add(objLang.m_strName, objLang);
					throw new Exception("Unable to find readers xml file at location:'" + MessageClass.SearchLanguages.XML_File_PATH + "'");
				}
				TORTEZA.MailExaminerCommon.FileProtection ObjFilePro = new TORTEZA.MailExaminerCommon.FileProtection();
				string strXmlStream = ObjFilePro.DecryptXMLFile(MessageClass.SearchLanguages.XML_File_PATH);
				// If the decrypted text is empty, no exception is thrown and an empty dictionary
				// is returned.
				if (!string.IsNullOrEmpty(strXmlStream))
				{
					XmlDocument xmlDoc = new XmlDocument();
					// With XmlResolver set to null, loading does not fetch external DTDs or
					// entities.
					xmlDoc.XmlResolver = null;
					xmlDoc.LoadXml(strXmlStream);
					XmlNodeList nodeList = xmlDoc.GetElementsByTagName("Language");
					if (nodeList != null && nodeList.Count > 0)
					{
						foreach (XmlNode xn in nodeList)
						{
							//HERE WE JUST KEEP THOSE NODES WHICH ARE NAMED AS A 'Language'.
							if (xn != null && xn.Name == "Language")
							{
								strName = null;
								strDisplayName = null;
								strIndexFolderName = null;
								// The value must be exactly "True". An element without the
								// CreateIndex attribute throws, and that ends the loop.
								if (xn.Attributes["CreateIndex"].Value == "True")
								{
									if (xn.Attributes["Name"] != null)
									{
										strName = xn.Attributes["Name"].Value;
									}
									if (xn.Attributes["DisplayName"] != null)
									{
										strDisplayName = xn.Attributes["DisplayName"].Value;
									}
									if (xn.Attributes["IndexFoldeName"] != null)
									{
										// The attribute is read under the name "IndexFoldeName". A
										// missing attribute leaves the folder name null.
										strIndexFolderName = xn.Attributes["IndexFoldeName"].Value;
									}
									objLang = new MessageClass.Language();
									objLang.m_strName = strName;
									objLang.m_strDisplayName = strDisplayName;
									objLang.m_strIndexFolderName = strIndexFolderName;
									// A repeated or missing Name makes Dictionary.Add throw.
									// Languages added before that point are kept, and the rest are
									// dropped.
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
	}
}
