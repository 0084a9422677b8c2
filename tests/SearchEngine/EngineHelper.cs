/*
 * Builds test fixtures for the search engine: it finds the engine DLL beside the test assembly,
 * loads a fresh engine through SearchFactory, and turns mail items, attachments, filters and
 * searches into the IndexParams, Filter and SearchParams objects the engine takes. IndexAll hooks
 * the engine's attachment-data event to a dictionary that Attach fills. It then runs CreateIndex,
 * Index for each item and CloseIndex, all on the one WorkerCounter. Items must therefore be built
 * with Attach before IndexAll runs, and the same dictionary must go to both. MailboxIndex builds a
 * small fixed mailbox this way in its constructor, and Ids turns hit lists into sorted strings for
 * assertions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrinoVex.ISearch;
using TORTEZA.SysMessagingItems;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Filter = PrinoVex.ISearch.ISearch.Filter;
using Result = PrinoVex.ISearch.ISearch.Result;

namespace Tests.SearchEngine
{
    /// <summary>
    /// Loads the engine the way the search program does (SearchFactory + the engine DLL), and
    /// hands it mail items and searches in the engine's own terms.
    /// </summary>
    internal static class EngineHelper
    {
        /// <summary>
        /// Both folders are built from the same first argument. Item writes each folder's
        /// GetUniqueFolderID into the item's m_strFolderID field, and Search turns the listed
        /// folders into READER_ID_FILTER entries on that field.
        /// </summary>
        internal static readonly FolderID Inbox = new FolderID("R1", "Inbox");
        internal static readonly FolderID Sent = new FolderID("R1", "Sent");

        internal static string EngineDllPath
        {
            // The engine DLL is looked for in the test assembly's own directory, so it must be
            // copied to the test output.
            get { return Path.Combine(Path.GetDirectoryName(typeof(EngineHelper).Assembly.Location), "PrinoVex.ISearch.EMLSearch.dll"); }
        }

        internal static string NewFolder()
        {
            // A new GUID on each call gives every index and work folder its own directory under
            // the temp path, so tests and reruns never share one; nothing here deletes it.
            string l_strPath = Path.Combine(Path.GetTempPath(), "SearchEngineTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(l_strPath);
            return l_strPath;
        }

        /// <summary>A fresh factory, so a fresh engine instance.</summary>
        internal static ISearch NewEngine(string p_strIndexFolder)
        {
            ISearch l_objEngine = new SearchFactory().GetSearcher(EngineDllPath, p_strIndexFolder);
            // A null from GetSearcher is turned into an exception that names the DLL path, so a
            // missing DLL fails at setup and not later as a NullReferenceException.
            if (l_objEngine == null)
                throw new InvalidOperationException("SearchFactory found no engine in " + EngineDllPath);
            return l_objEngine;
        }

        /// <summary>One item as a reader hands it over: fields, dates, ID and attachments.</summary>
        internal static IndexParams Item(FolderID p_objFolder, string p_strId, string p_strItemType, string p_strSubject, string p_strBody, DateTime p_dtReceived, string p_strMD5 = null)
        {
            Hashtable l_htFields = new Hashtable();
            l_htFields["ItemType"] = p_strItemType;
            // The folder is stored as an ordinary field named m_strFolderID; Search filters on
            // this same name, so the two must stay in step.
            l_htFields["m_strFolderID"] = p_objFolder.GetUniqueFolderID();
            l_htFields["Subject"] = p_strSubject;
            l_htFields["Body"] = p_strBody;
            // MD5 is added only when one is given, so other items have no MD5 key at all rather
            // than a null value.
            if (p_strMD5 != null)
                l_htFields["MD5"] = p_strMD5;
            Hashtable l_htDates = new Hashtable();
            l_htDates["ReceivedDateTime"] = p_dtReceived;
            // FilePath is the ID plus .eml even for other item types, such as the calendar item.
            // AttachmentObj starts as an empty array so that Attach can append to it.
            return new IndexParams
            {
                FilePath = p_strId + ".eml",
                Fields = l_htFields,
                DateFields = l_htDates,
                Id = new MailID(p_objFolder, p_strId),
                AttachmentObj = new ISearch.AttachField[0],
            };
        }

        internal static IndexParams Mail(FolderID p_objFolder, string p_strId, string p_strSubject, string p_strBody, DateTime p_dtReceived, string p_strMD5 = null)
        {
            // Fixes the item type to eml; the calendar item goes through Item directly with its
            // own type.
            return Item(p_objFolder, p_strId, "eml", p_strSubject, p_strBody, p_dtReceived, p_strMD5);
        }

        /// <summary>Adds an attachment to the item and to the store that answers the engine.</summary>
        internal static void Attach(IndexParams p_objItem, Dictionary<AttachmentID, Attachment> p_dicStore, string p_strId, string p_strName, Attachment p_objAttachment)
        {
            AttachmentID l_objId = new AttachmentID(p_strId);
            // The same AttachmentID object goes into the store and into the item's AttachField.
            // The lookup in IndexAll's event handler finds it when the engine asks back with that
            // ID.
            p_dicStore[l_objId] = p_objAttachment;
            // The array is copied to a list, extended and written back because arrays can't grow.
            // The extension comes from the name, e.g. .txt for notes.txt.
            List<ISearch.AttachField> l_lst = p_objItem.AttachmentObj.ToList();
            l_lst.Add(new ISearch.AttachField { AttachName = p_strName, AttachExt = Path.GetExtension(p_strName), AttachID = l_objId });
            p_objItem.AttachmentObj = l_lst.ToArray();
        }

        internal static Attachment FileAttachment(string p_strName, byte[] p_arrBytes)
        {
            // A plain file attachment: the bytes go in AsArray. Embedded messages are built
            // directly with IsEmbeded and EmbeddedMessage instead, as MailboxIndex does.
            return new Attachment { FileName = p_strName, Extension = Path.GetExtension(p_strName), AsArray = p_arrBytes };
        }

        internal static byte[] Pdf(string p_strText)
        {
            PdfDocumentBuilder l_objBuilder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont l_objFont = l_objBuilder.AddStandard14Font(Standard14Font.Helvetica);
            // One 595 by 842 point page with the text in 12-point Helvetica at (40, 700). This
            // gives the PDF real text, which the index test finds with the search for forecast.
            l_objBuilder.AddPage(595, 842).AddText(p_strText, 12, new PdfPoint(40, 700), l_objFont);
            return l_objBuilder.Build();
        }

        /// <summary>CreateIndex, Index each item, CloseIndex, answering the attachment requests.</summary>
        internal static void IndexAll(ISearch p_objEngine, string p_strIndexFolder, IEnumerable<IndexParams> p_lstItems, Dictionary<AttachmentID, Attachment> p_dicStore)
        {
            // A new work folder on each call becomes every item's AttachFolderPath.
            string l_strWork = NewFolder();
            // The engine asks for attachment content through this event, passing the ID as an
            // object. The cast and the dictionary lookup throw if it asks for anything that Attach
            // did not store.
            p_objEngine.EventGetIndexAttachmentData += l_objId => p_dicStore[(AttachmentID)l_objId];
            WorkerCounter l_objCounter;
            // CreateIndex hands out the WorkerCounter that every Index call and CloseIndex share.
            // The SRC1 and source strings match those passed to CloseIndex, and the index test
            // expects them back as SRC1|source.
            p_objEngine.CreateIndex(p_strIndexFolder, "SRC1", "source", out l_objCounter, "SRC1");
            foreach (IndexParams l_objItem in p_lstItems)
            {
                // The counter, source ID and work folder are stamped on each item just before it
                // is indexed, so items from Item and Mail need none of them set.
                l_objItem.objWorkerCount = l_objCounter;
                l_objItem.FolderID = "SRC1";
                l_objItem.AttachFolderPath = l_strWork;
                p_objEngine.Index(l_objItem);
            }
            // CloseIndex runs only after every item has been passed to Index.
            p_objEngine.CloseIndex(l_objCounter, "SRC1", "source");
        }

        internal static Filter Words(string p_strField, string p_strText, ISearch.Conjuntions p_Conjunction = ISearch.Conjuntions.NONE, string p_strOperand3 = null)
        {
            // Operand1 names the field and Operand2 holds the text. For attachment text the field
            // is the word ATTACHMENT, as the index test uses it.
            return new Filter { Operand1 = p_strField, Operand2 = p_strText, Operand3 = p_strOperand3, Conjuntion = p_Conjunction, Type = ISearch.SearchType.Contains };
        }

        internal static Filter Dates(string p_strField, string p_strFrom, string p_strTo, ISearch.Conjuntions p_Conjunction = ISearch.Conjuntions.NONE)
        {
            // Operand2 and Operand3 carry the from and to bounds as strings, passed to the engine
            // unchanged.
            return new Filter { Operand1 = p_strField, Operand2 = p_strFrom, Operand3 = p_strTo, Conjuntion = p_Conjunction, Type = ISearch.SearchType.SearchDateTime };
        }

        /// <summary>
        /// A search in the engine's terms: the index root (PATH_FILTER ""), the folders to look in
        /// (READER_ID_FILTER), the field filters, and SPL_MESSAGECLASS "ATTACHMENT" for attachments.
        /// </summary>
        internal static SearchParams Search(string p_strIndexFolder, ISearch.SearchMode p_Mode, ISearch.MessagingItemType p_ItemType, FolderID[] p_arrFolders, params Filter[] p_arrFields)
        {
            Dictionary<ISearch.SearchFilterItem, Filter[]> l_dic = new Dictionary<ISearch.SearchFilterItem, Filter[]>();
            // For attachment searches the message-class entry holds one ATTACHMENT filter; for
            // every other item type the key is still present but holds null.
            l_dic[ISearch.SearchFilterItem.SPL_MESSAGECLASS] = p_ItemType == ISearch.MessagingItemType.eMailAttachment ? new[] { new Filter { Operand1 = "ATTACHMENT", Operand2 = "" } } : null;
            l_dic[ISearch.SearchFilterItem.PATH_FILTER] = new[] { new Filter { Operand2 = "" } };
            l_dic[ISearch.SearchFilterItem.FIELDS_FILTER] = p_arrFields;
            // Each folder becomes an OR filter on m_strFolderID, the field that Item writes. Inbox
            // and Sent give two filters; an empty folder array gives an empty array.
            l_dic[ISearch.SearchFilterItem.READER_ID_FILTER] = p_arrFolders.Select(f => new Filter { Operand1 = "m_strFolderID", Operand2 = f.GetUniqueFolderID(), Conjuntion = ISearch.Conjuntions.OR }).ToArray();
            // LOCATION_FILTER is set but empty, so the dictionary always holds all five keys.
            l_dic[ISearch.SearchFilterItem.LOCATION_FILTER] = new Filter[0];
            return new SearchParams { DicFilterObj = l_dic, IndexPath = p_strIndexFolder, objSearchMode = p_Mode, itemType = p_ItemType };
        }

        /// <summary>The IDs of the hits, sorted: mail IDs, attachment IDs or plain string IDs.</summary>
        internal static string[] Ids(List<Result> p_lstResults)
        {
            // A null result list counts as no hits, so assertions can compare it with an empty
            // array.
            if (p_lstResults == null)
                return new string[0];
            // MailID hits give their m_strMailID, AttachmentID hits their unique ID, and anything
            // else its ToString, as the calendar item's plain string ID does. Sorting makes the
            // assertions independent of hit order.
            return p_lstResults.Select(r => r.ItemID is MailID ? ((MailID)r.ItemID).m_strMailID : r.ItemID is AttachmentID ? ((AttachmentID)r.ItemID).GetUniqueID() : r.ItemID.ToString()).OrderBy(s => s).ToArray();
        }
    }

    /// <summary>
    /// A small indexed mailbox shared by the search tests: mails in two folders, one with three
    /// attachments (text, embedded message, PDF), and a calendar item.
    /// </summary>
    public class MailboxIndex
    {
        /// <summary>
        /// Each instance builds its own index in a new folder.
        /// </summary>
        public readonly string IndexFolder;

        public MailboxIndex()
        {
            IndexFolder = EngineHelper.NewFolder();
            Dictionary<AttachmentID, Attachment> l_dicStore;
            // Arguments are evaluated left to right, so Items fills l_dicStore before it is passed
            // as the last argument. The indexing engine is not kept, and the index is closed
            // before the constructor returns.
            EngineHelper.IndexAll(EngineHelper.NewEngine(IndexFolder), IndexFolder, Items(out l_dicStore), l_dicStore);
        }

        internal static List<IndexParams> Items(out Dictionary<AttachmentID, Attachment> p_dicStore)
        {
            // Attach fills the store as the items are built, so it must go to IndexAll together
            // with these same items.
            p_dicStore = new Dictionary<AttachmentID, Attachment>();
            IndexParams l_objM1 = EngineHelper.Mail(EngineHelper.Inbox, "m1", "Quarterly report", "The quick brown fox jumps over the lazy dog", new DateTime(2024, 1, 10, 9, 0, 0));
            EngineHelper.Attach(l_objM1, p_dicStore, "m1-a1", "notes.txt", EngineHelper.FileAttachment("notes.txt", System.Text.Encoding.UTF8.GetBytes("budget figures for march")));
            // The embedded message has its own body text; its word overdue is what the index test
            // finds attachment m1-a2 by.
            Mail l_objForwarded = new Mail { Subject = "Forwarded invoice", Body = "invoice number 4711 is overdue", SenderEmailAddress = "billing@example.com", To = "me@example.com" };
            EngineHelper.Attach(l_objM1, p_dicStore, "m1-a2", "Forwarded invoice.eml", new Attachment { FileName = "Forwarded invoice.eml", Extension = ".eml", IsEmbeded = true, EmbeddedMessage = l_objForwarded });
            EngineHelper.Attach(l_objM1, p_dicStore, "m1-a3", "report.pdf", EngineHelper.FileAttachment("report.pdf", EngineHelper.Pdf("pipeline forecast")));

            IndexParams l_objCalendar = EngineHelper.Item(EngineHelper.Inbox, "c1", "calendar", "Team meeting", "discuss the quarterly numbers", new DateTime(2024, 1, 12, 10, 0, 0));
            // Item set a MailID, but it is replaced here by a plain string, so Ids falls back to
            // ToString and reports c1.
            l_objCalendar.Id = "c1";
            // Only the calendar item carries a Location field.
            l_objCalendar.Fields["Location"] = "Room 4";

            // Five items in all: m1, m2, m3 and the calendar item in Inbox, and m4 in Sent. Of
            // these, only m1 and m4 have report in the subject.
            return new List<IndexParams>
            {
                l_objM1,
                EngineHelper.Mail(EngineHelper.Inbox, "m2", "Lunch plans", "Shall we meet for running practice tomorrow", new DateTime(2024, 2, 15, 12, 0, 0)),
                EngineHelper.Mail(EngineHelper.Inbox, "m3", "Server alert", "Disk usage reached 95 percent on host alpha", new DateTime(2024, 3, 5, 8, 30, 0)),
                EngineHelper.Mail(EngineHelper.Sent, "m4", "Quarterly report draft", "a quick draft for review", new DateTime(2024, 1, 20, 17, 0, 0)),
                l_objCalendar,
            };
        }
    }
}
