/*
 * Writes messaging items into an Exchange mailbox over EWS, recreating the source folder tree and
 * reporting each item through success or failure events. AddFolder creates each folder level
 * through Office365Engine and caches its FolderId by path in m_objFolderColl. Item writes look up
 * the target folder only in that cache, so folders must be added before their items. With one
 * thread, AddItem writes inline on the first ExchangeService; otherwise it queues pool work that
 * alternates between the factory's two services, throttled by m_intThreadCount and
 * m_objResetEvent. Items that fail while name resolution fails are kept in a file that Resume
 * replays into AddItem.
 */
using TORTEZA.Writer;
using TORTEZA.Writer.IMailboxWriter;
using TORTEZA.SysMessagingItems;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Threading;
using System.Reflection;
using Logger;
using System.Configuration;
using TORTEZA.ADExchangeManager;
using Microsoft.Identity.Client;

namespace Office365EWSWriter
{
    public class Office365EWSWriter : TORTEZA.Writer.IMailboxWriter.ImailBoxWriter2, TORTEZA.Writer.IMailboxWriter.IMailboxWriter, TORTEZA.Writer.IWriter
    {
        #region - Declaration -

        public static ExceptionLogger m_objLogFile = new ExceptionLogger("");
        public ExchangeService m_objExhangeService;
        public Office365Engine m_objOffice365Engine;
        internal Guid m_writerGUID;//Generated at the time of Instantiation dynamically
        /// <summary>
        /// Maps a path key of the form \\Box\Inbox, built by AddFolder, to the FolderId created for
        /// that path; GetFolderID reads it and Release clears it.
        /// </summary>
        private Dictionary<string, FolderId> m_objFolderColl = new Dictionary<string, FolderId>();
        /// <summary>
        /// Left unsignaled at the start; each finished worker calls Set to release one AddItem
        /// caller that is blocked at the thread limit.
        /// </summary>
        private AutoResetEvent m_objResetEvent;
        /// <summary>
        /// Number of queued or running workers: AddItem increments it and each worker's finally
        /// block decrements it.
        /// </summary>
        private int m_intThreadCount;
        /// <summary>
        /// Switches between 0 and 1 under lock(this) to pick which m_objArrParams slot the next
        /// queued item uses.
        /// </summary>
        private int m_intFlag;
        private UserAuthentication m_userAuthenticationHandler;
        private ExportCompleted m_exportCompletedHandler;
        /// <summary>
        /// Two slots that Office365EWSFactory fills with authenticated services; slot 0 also serves
        /// the inline path and AddFolder.
        /// </summary>
        public ThreadParams[] m_objArrParams = new ThreadParams[2];
        /// <summary>
        /// Per-instance file of kept items, named by a fresh GUID inside the SerializedObjects
        /// folder beside the assembly.
        /// </summary>
        private string SerializeobjPath;
        private Queue m_objQueue = new Queue();
        private bool m_IsPaused = false;
        /// <summary>
        /// Kept-item total, copied from the engine when replay starts; ThreadPoolCallBack compares
        /// m_noOfExpoertedSerItem with it to know when to raise ExportCompleted.
        /// </summary>
        private int m_noOfSerItem;
        private int m_noOfExpoertedSerItem;
        private List<string[]> m_SkippedMailList = new List<string[]>();
        /// <summary>
        /// Worker limit read from the MaxThreadCount setting; a value of 1 selects the inline path
        /// in AddItem.
        /// </summary>
        private int m_MaxThreadCount = 1;
        private string m_strTempPath = "";
        /// <summary>
        /// Receives the folder object that marks a successful AddFolder call.
        /// </summary>
        public List<Microsoft.Exchange.WebServices.Data.Folder> folders = new List<Microsoft.Exchange.WebServices.Data.Folder>();
        #endregion
        #region - Events -
        public event TORTEZA.Writer.IMailboxWriter.UserAuthentication eve_UserAuthentication
        {
            // Adds the handler without a lock. CompareExchange stores the combined delegate only
            // if the field still holds the value that was read; otherwise it returns the newer
            // value, which becomes the base of the next try. This way concurrent subscriptions are
            // not lost.
            add
            {
                UserAuthentication userAuthentication = this.m_userAuthenticationHandler;
                while (true)
                {
                    UserAuthentication previousHandler = userAuthentication;
                    UserAuthentication newHandler = (UserAuthentication)Delegate.Combine(previousHandler, value);
                    userAuthentication = Interlocked.CompareExchange(ref this.m_userAuthenticationHandler, newHandler, previousHandler);
                    if ((object)userAuthentication == previousHandler)
                    {
                        break;
                    }
                }
            }
            // Removes the handler with the same retry loop. Removing a handler that is not
            // subscribed leaves the delegate unchanged, and the loop ends on the first exchange
            // when no other thread interferes.
            remove
            {
                UserAuthentication userAuthentication = this.m_userAuthenticationHandler;
                while (true)
                {
                    UserAuthentication previousHandler = userAuthentication;
                    UserAuthentication newHandler = (UserAuthentication)Delegate.Remove(previousHandler, value);
                    userAuthentication = Interlocked.CompareExchange(ref this.m_userAuthenticationHandler, newHandler, previousHandler);
                    if ((object)userAuthentication == previousHandler)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap subscription as eve_UserAuthentication;
        /// RaiseExportCompleted invokes the stored handler.
        /// </summary>
        public event TORTEZA.Writer.IMailboxWriter.ExportCompleted OnExportCompleted
        {
            add
            {
                ExportCompleted exportCompleted = this.m_exportCompletedHandler;
                while (true)
                {
                    ExportCompleted previousHandler = exportCompleted;
                    ExportCompleted newHandler = (ExportCompleted)Delegate.Combine(previousHandler, value);
                    exportCompleted = Interlocked.CompareExchange(ref this.m_exportCompletedHandler, newHandler, previousHandler);
                    if ((object)exportCompleted == previousHandler)
                    {
                        break;
                    }
                }
            }
            remove
            {
                ExportCompleted exportCompleted = this.m_exportCompletedHandler;
                while (true)
                {
                    ExportCompleted previousHandler = exportCompleted;
                    ExportCompleted newHandler = (ExportCompleted)Delegate.Remove(previousHandler, value);
                    exportCompleted = Interlocked.CompareExchange(ref this.m_exportCompletedHandler, newHandler, previousHandler);
                    if ((object)exportCompleted == previousHandler)
                    {
                        break;
                    }
                }
            }
        }
        #endregion
        #region - Constructor -

        /// <summary>
        /// Initialise a new instance of the <see cref="Office365EWSWriter"/> class.
        /// </summary> 
        public Office365EWSWriter(string p_strTempPath)
        {
            

            // Creates the SerializedObjects folder beside the executing assembly for
            // SerializeobjPath; any error is swallowed so construction still finishes.
            try
            {
                if (!Directory.Exists(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SerializedObjects")))
                {
                    System.IO.Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SerializedObjects"));
                }

            }
            catch (Exception ex)
            {

            }
            // A fresh GUID for each instance gives every writer its own kept-items file.
            SerializeobjPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SerializedObjects", Guid.NewGuid().ToString() + ".dat");
            // This second GUID becomes the ReaderID of each ItemInfo the writer reports, and
            // GetWriterID returns it.
            this.m_writerGUID = Guid.NewGuid();//Guid of the Writer 
            m_strTempPath = p_strTempPath;
            this.m_objOffice365Engine = new Office365Engine();
            // The engine gets the same temp path, which the factory has already checked is
            // non-empty.
            m_objOffice365Engine.m_strTempPath = m_strTempPath;
            // Starts unsignaled, so an AddItem call that reaches the thread limit before any
            // worker ends must wait for a worker's Set.
            this.m_objResetEvent = new AutoResetEvent(false);
            this.m_objResetEvent.Reset();
            try
            {
                // A missing MaxThreadCount key throws on ToString and a non-numeric one throws in
                // ToInt32; both land in the catch and give 1. Larger values are capped, so "8"
                // becomes 5.
                m_MaxThreadCount = Convert.ToInt32(ConfigurationManager.AppSettings["MaxThreadCount"].ToString());
                if (m_MaxThreadCount > 5)
                {
                    m_MaxThreadCount = 5;
                }
            }
            catch (Exception ex)
            {
                m_MaxThreadCount = 1;
            }
        }

        #endregion

        #region - Member Functions -
        /// <summary>
        /// Asks the engine to stop exporting; ExportSerializdsItem checks the engine's
        /// isExportStopped before writing each replayed item. Any exception yields false.
        /// </summary>
        public bool StopMailboxWriter()
        {
            bool isSucceeded = false;
            try
            {

                isSucceeded = m_objOffice365Engine.StopExportProcess();

            }
            catch (Exception ex)
            {

            }
            return isSucceeded;
        }
        public object GetSkippedMailList()
        {
            return m_SkippedMailList;
        }
        /// <summary>
        /// Replays this instance's kept-items file. DeSerialize catches its own errors, so this
        /// returns true whenever DeSerialize returns, whatever its result.
        /// </summary>
        public bool Resume()
        {
            string functionName = "Serialize";
            try
            {
                DeSerialize(SerializeobjPath);
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Office365EWSWriter", functionName, ex);
                return false;
            }
        }

        /// <summary>
        /// Always reports false; KeepFailedItem writes failed items through the engine instead.
        /// </summary>
        public bool Serialize(string SerializeobjPath)
        {
            return false;
        }
        /// <summary>
        /// Starts a replay when the engine flags that items were kept; otherwise it reports the
        /// export as complete at once.
        /// </summary>
        public bool DeSerialize(string SerializeobjPath)
        {
            string functionName = "DeSerialize";
            bool isSucceeded = false;
            try
            {
                if (m_objOffice365Engine.m_isItemSerialised)
                {
                    // Unsubscribing first keeps exactly one subscription when Resume runs more
                    // than once, so each raise handles a replayed item only once.
                    m_objOffice365Engine.eve_ExportDeserialisedObj -= ExportSerializdsItem;
                    m_objOffice365Engine.eve_ExportDeserialisedObj += new Office365Engine.ExportDeserialisedObj(ExportSerializdsItem);
                    // Copied before the replay so that threaded workers can compare their count
                    // against it to find the last item.
                    m_noOfSerItem = m_objOffice365Engine.m_noOfSerItem;
                    isSucceeded = m_objOffice365Engine.DeSerializeObjects(SerializeobjPath);
                    // With one thread each kept item is written before DeSerializeObjects returns.
                    if (m_MaxThreadCount == 1)
                    {
                        RaiseExportCompleted();
                    }

                }
                else
                {
                    // Nothing was kept, so the export is already complete.
                    RaiseExportCompleted();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Office365EWSWriter", functionName, ex);

            }

            return isSucceeded;
        }
        /// <summary>
        /// Recreates a replayed item's EML or ICS file from its kept bytes, then sends the item
        /// through AddItem with its original folder.
        /// </summary>
        private void ExportSerializdsItem(SerializeParams p_objSerializeParams)
        {

            FileStream input = null;

            try
            {
                // Once the engine reports the export as stopped, replayed items are dropped
                // without writing and without events.
                if (!m_objOffice365Engine.isExportStopped)
                {
                    GenericMessageItem objGenricMsgItem = p_objSerializeParams.GenericMessageItem;
                    TORTEZA.SysMessagingItems.Folder objSYSFolder = p_objSerializeParams.SysFolderObj;
                    try
                    {
                        // Matches the full runtime type name in upper case. Only Mail and
                        // AppointmentItem open a file, so other item types reach AddItem with
                        // nothing restored.
                        switch (objGenricMsgItem.GetType().ToString().ToUpperInvariant())
                        {
                            case "TORTEZA.SYSMESSAGINGITEMS.MAIL":
                                {
                                    // FileMode.Create replaces any file still at the recorded
                                    // path, so it ends up holding exactly the kept bytes.
                                    input = new FileStream(((Mail)objGenricMsgItem).m_strEMLFilePath, FileMode.Create, FileAccess.Write);

                                    break;
                                }
                            case "TORTEZA.SYSMESSAGINGITEMS.APPOINTMENTITEM":
                                {
                                    input = new FileStream(((AppointmentItem)objGenricMsgItem).ICSPath, FileMode.Create, FileAccess.Write);
                                    break;
                                }
                            case "TORTEZA.SYSMESSAGINGITEMS.CONTACTITEM":
                                {
                                    break;
                                }
                            case "TORTEZA.SYSMESSAGINGITEMS.TASKITEM":
                                {
                                    break;
                                }

                            case "TORTEZA.SYSMESSAGINGITEMS.JOURNALITEM":
                                {
                                    break;
                                }
                            case "TORTEZA.SYSMESSAGINGITEMS.DISTLISTITEM":
                                {
                                    break;
                                }
                            case "TORTEZA.SYSMESSAGINGITEMS.NOTEITEM":
                                {
                                    break;
                                }
                        }
                        if (input != null)
                        {
                            // TempEmlBytes is null when the file was missing at keep time. Length
                            // then throws, the inner catch logs it, and the item still goes on to
                            // AddItem.
                            byte[] message = p_objSerializeParams.TempEmlBytes;
                            input.Write(message, 0, message.Length);
                            input.Close();
                        }

                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("Office365EWSWriter", "-> ExportSerializdsItem: ", ex);
                    }

                    // Only the item is carried over. AddItem picks inline or threaded writing, and
                    // a repeat failure while offline keeps the item again.
                    CreateParams p_CreateParam = new CreateParams();
                    p_CreateParam.objGenericMsgItem = objGenricMsgItem;
                    AddItem(objSYSFolder, p_CreateParam);

                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Office365EWSWriter", "-> ExportSerializdsItem: ", ex);

            }
        }
        /// <summary>
        /// Creates the Exchange folders for each level of a backslash-separated path, reusing
        /// cached ones, with up to three attempts.
        /// </summary>
        public bool AddFolder(TORTEZA.SysMessagingItems.Folder p_objFolder)
        {
            string functionName = "AddFolder";
            bool isSucceeded = false;
            Microsoft.Exchange.WebServices.Data.Folder objFolder = null;
            char[] splitter = { '\\' };
            try
            {
                // An empty path creates nothing and returns false.
                if (string.IsNullOrEmpty(p_objFolder.m_folderPath))
                {
                    return isSucceeded;
                }
                // Each retry restarts at the first segment, but segments created before the error
                // are found in m_objFolderColl and are not created again.
                for (int i = 1; i <= 3; i++)
                {
                    try
                    {
                        if (isSucceeded == true)
                        {
                            break;
                        }
                        // RemoveEmptyEntries drops empty parts, so \\Box\Inbox gives Box and
                        // Inbox, and the keys built below are \\Box and \\Box\Inbox.
                        string[] folderName = p_objFolder.m_folderPath.Split(splitter, StringSplitOptions.RemoveEmptyEntries);
                        string strFidName = @"\";
                        FolderId fid = null;
                        string strFolderType = null;
                        foreach (string folder in folderName)
                        {
                            // A segment equal to the mailbox name is created with type "Note";
                            // every other segment, parents included, uses the folder's own
                            // m_FolderType.
                            if (folder.Equals(p_objFolder.m_strMailboxName))
                            {
                                strFolderType = "Note";
                            }
                            else
                            {
                                strFolderType = p_objFolder.m_FolderType.ToString();
                            }
                            strFidName = strFidName + @"\" + folder;
                            if (m_objFolderColl.ContainsKey(strFidName))
                            {
                                fid = m_objFolderColl[strFidName];
                            }
                            else
                            {
                                // fid is still null only for an uncached first segment, which is
                                // created without a parent FolderId; each later segment goes under
                                // the previous segment's id.
                                if (fid == null)
                                {
                                    objFolder = m_objOffice365Engine.AddFolder(folder, strFolderType, m_objArrParams[0].f_objExchangeService);
                                }
                                else
                                {
                                    objFolder = m_objOffice365Engine.AddFolder(fid, folder, strFolderType, m_objArrParams[0].f_objExchangeService);
                                }
                                fid = objFolder.Id;
                                // Caching right after creation lets later segments and GetFolderID
                                // find the folder; the key cannot be a duplicate because
                                // ContainsKey was false just above.
                                m_objFolderColl.Add(strFidName, objFolder.Id);
                            }

                        }
                        if (null != objFolder)
                        {
                            folders.Add(objFolder);
                            isSucceeded = true;
                        }
                    }
                    catch (ServerBusyException ex)
                    {
                        isSucceeded = false;
                        m_objLogFile.LogError("Office365EWSWriter", functionName, ex);
                        Thread.Sleep(180000);

                    }
                    catch (Exception ex)
                    {
                        isSucceeded = false;
                        if (InternetConnection())
                        {
                            m_objLogFile.LogError("Office365EWSWriter", functionName, ": " + ex.Message + " : " + i.ToString());
                            if (ex.Message.Contains("The underlying connection was closed") || ex.Message.Contains("Unable to read data from the transport connection") || ex.Message.Contains("The mailbox database is temporarily unavailable"))
                            {
                                Thread.Sleep(60000);
                            }
                        }


                    }

                }
           }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Office365EWSWriter", functionName, ex);
            }
            return isSucceeded;
        }


        public bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, CreateParams[] p_objParams)
        {
            throw new NotImplementedException();
        }

        public bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, GenericMessageItem[] p_objItems)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes one item into the folder cached for its path. A null folder or null params skips
        /// all work and returns the initial true. On the threaded path, true only means the work
        /// was queued; the outcome arrives through the events.
        /// </summary>
        public bool AddItem(TORTEZA.SysMessagingItems.Folder p_objFolder, CreateParams p_objParams)
        {
            string functionName = "AddItem";
            bool isSucceeded = true;
            try
            {
                if (p_objFolder != null && p_objParams != null)
                {
                    if (m_MaxThreadCount == 1)
                    {
                        ItemInfo itemInfo = new ItemInfo();
                        itemInfo.ReaderID = m_writerGUID.ToString();
                        // Set to false here so that a missing folder counts as a failure.
                        isSucceeded = false;
                        FolderId objFolderID = GetFolderID(p_objFolder.m_folderPath);
                        string newAccessToken = null;
                        AuthenticationResult authenticationResult = null;
                        if (objFolderID != null)
                        {
                            // Only the first item that reaches this point sets the engine's
                            // current folder; later items leave it unchanged.
                            if (m_objOffice365Engine.m_CurrentFolderID == null)
                            {
                                m_objOffice365Engine.m_CurrentFolderID = objFolderID;
                            }
                            // The token is refreshed when less than 15 minutes 59 seconds remain:
                            // with 10 minutes left it refreshes, with 20 it does not. If no
                            // mapping exists for the user, authenticationResult stays null, the
                            // next line throws, and the catch logs it and returns false without
                            // raising any event.
                            ADOperations.accountMapping.TryGetValue(Office365Engine.userId, out authenticationResult);
                            TimeSpan timeSpan = authenticationResult.ExpiresOn.LocalDateTime.Subtract(DateTime.Now);
                            TimeSpan timeSpan1 = new TimeSpan(0, 15, 59);
                            if (timeSpan < timeSpan1)
                            {
                                TORTEZA.ADExchangeManager.ADOperations.RefreshToken(Office365Engine.userId);
                                ADOperations.tokenMapping.TryGetValue(Office365Engine.userId, out newAccessToken);
                                // Only a non-empty new token replaces the credentials, and only on
                                // slot 0, which this inline path uses.
                                if (!string.IsNullOrEmpty(newAccessToken))
                                {
                                    m_objArrParams[0].f_objExchangeService.Credentials = new OAuthCredentials(newAccessToken);
                                }
                            }
                            isSucceeded = m_objOffice365Engine.addItem(objFolderID, p_objParams.objGenericMsgItem, ref itemInfo, m_objArrParams[0].f_objExchangeService);
                        }
                        // A folder path missing from the cache is logged and then handled as a
                        // failure below.
                        if (objFolderID == null)
                        {
                            m_objLogFile.LogError("Office365EWSWriter", "p_objFolder.m_folderPath is getting null at writer side " + p_objFolder.m_folderPath, "");
                        }
                        if (isSucceeded == true)
                        {
                            RaiseOnExportSuccess(itemInfo);
                        }
                        else
                        {
                            // The item is kept before the failure event is raised; KeepFailedItem
                            // itself keeps it only while offline.
                            KeepFailedItem(p_objFolder, p_objParams.objGenericMsgItem);
                            RaiseOnExportFailure(itemInfo);
                        }
                    }
                    else
                    {
                        CreateParams objCreateParams = p_objParams;
                        // Each call counts itself in, and when the count reaches the limit the
                        // caller waits for a worker's Set. With a limit of 3, the first two calls
                        // queue at once and the third waits. A Set made while nobody waited leaves
                        // the AutoResetEvent signaled, so the next wait returns immediately.
                        if ((Interlocked.Increment(ref m_intThreadCount) >= m_MaxThreadCount && m_intThreadCount >= m_MaxThreadCount))
                        {
                            m_objResetEvent.WaitOne();
                        }
                        // The lock makes choosing a slot and flipping m_intFlag a single step, so
                        // successive items use slots 0, 1, 0, 1.
                        lock (this)
                        {
                            if (m_intFlag == 0)
                            {
                                // The argument array's order (slot, folder, params) must match the
                                // casts in ThreadPoolCallBack.
                                ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadPoolCallBack), new object[] { m_objArrParams[0], p_objFolder, objCreateParams });
                                m_intFlag = 1;
                            }
                            else
                            {
                                ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadPoolCallBack), new object[] { m_objArrParams[1], p_objFolder, objCreateParams });
                                m_intFlag = 0;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Office365EWSWriter", functionName, ex);
            }
            return isSucceeded;
        }
        /// <summary>
        /// Worker for the threaded path: writes one item with its slot's service and raises the
        /// events. Whatever happens inside the try, the finally block releases the throttle.
        /// </summary>
        private void ThreadPoolCallBack(Object p_objThreadParams)
        {
            string functionName = "ThreadPoolCallBack";
            object[] objArgs = (object[])p_objThreadParams;
            ThreadParams objThreadParams = (ThreadParams)objArgs[0];
            TORTEZA.SysMessagingItems.Folder objItemFolder = (TORTEZA.SysMessagingItems.Folder)objArgs[1];
            CreateParams objItemCreateParams = (CreateParams)objArgs[2];
            bool isSucceeded = false;
            try
            {
                FolderId objFolderID = GetFolderID(objItemFolder.m_folderPath);
                if (objFolderID == null)
                {
                    // With no cached folder the worker returns at once: no event is raised and
                    // nothing is kept, though the finally block still runs.
                    return;
                }
                if (m_objOffice365Engine.m_CurrentFolderID == null)
                {
                    m_objOffice365Engine.m_CurrentFolderID = objFolderID;
                }
                ItemInfo itemInfo = new ItemInfo();
                itemInfo.ReaderID = m_writerGUID.ToString();
                GenericMessageItem objGenricMsgItem = objItemCreateParams.objGenericMsgItem;
                //Adding the email to the particular folder
                if (objFolderID != null)
                {
                    isSucceeded = m_objOffice365Engine.addItem(objFolderID, objGenricMsgItem, ref itemInfo, objThreadParams.f_objExchangeService);
                    // While the engine flags a replay, each item whose folder was found is
                    // counted, whether it succeeded or not.
                    if (m_objOffice365Engine.m_isItemDeSerialised)
                    {
                        m_noOfExpoertedSerItem++;
                    }

                }
                if (isSucceeded == true)
                {
                    RaiseOnExportSuccess(itemInfo);
                    if (m_objOffice365Engine.m_isItemDeSerialised)
                    {
                        // ExportCompleted fires when the count reaches the replay total; with 4
                        // kept items, for example, it fires when the fourth worker finishes, on
                        // success or failure alike.
                        if (m_noOfExpoertedSerItem == m_noOfSerItem)
                        {
                            RaiseExportCompleted();
                        }
                    }
                }
                else
                {
                    // On failure, the completion check runs before the item is kept again and
                    // reported.
                    if (m_objOffice365Engine.m_isItemDeSerialised)
                    {
                        if (m_noOfExpoertedSerItem == m_noOfSerItem)
                        {
                            RaiseExportCompleted();
                        }
                    }
                    KeepFailedItem(objItemFolder, objGenricMsgItem);
                    RaiseOnExportFailure(itemInfo);

                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Office365EWSWriter", functionName, ex);
            }
            finally
            {
                // Decrementing and then calling Set frees a slot and wakes one AddItem caller
                // blocked at the limit; clearing IsProcessing marks the slot's params as idle.
                Interlocked.Decrement(ref m_intThreadCount);
                m_objResetEvent.Set();
                objThreadParams.IsProcessing = false;
                GC.Collect();
            }
        }
        /// <summary>
        /// Keeps an item that could not be written because the connection is down, with the bytes
        /// of its EML or ICS file, in the SerializeobjPath file, so that Resume writes it.
        /// </summary>
        private void KeepFailedItem(TORTEZA.SysMessagingItems.Folder p_objFolder, GenericMessageItem p_objItem)
        {
            try
            {
                // A failure while name resolution works is only reported, not kept.
                if (InternetConnection())
                {
                    return;
                }
                SerializeParams objSerializeParams = new SerializeParams { GenericMessageItem = p_objItem, SysFolderObj = p_objFolder };
                string filePath = null;
                // Only Mail and AppointmentItem supply a file path. For other types filePath stays
                // null, File.Exists(null) returns false, and TempEmlBytes stays null.
                switch (p_objItem.GetType().ToString().ToUpperInvariant())
                {
                    case "TORTEZA.SYSMESSAGINGITEMS.MAIL":
                        {
                            filePath = ((Mail)p_objItem).m_strEMLFilePath;
                            break;
                        }
                    case "TORTEZA.SYSMESSAGINGITEMS.APPOINTMENTITEM":
                        {
                            filePath = ((AppointmentItem)p_objItem).ICSPath;
                            break;
                        }
                }
                if (File.Exists(filePath))
                {
                    objSerializeParams.TempEmlBytes = File.ReadAllBytes(filePath);
                }
                // Workers can fail at the same time, so locking the engine lets only one call at a
                // time write the shared file.
                lock (m_objOffice365Engine)
                {
                    m_objOffice365Engine.SeriliazeFailedObject(SerializeobjPath, objSerializeParams);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Office365EWSWriter", "KeepFailedItem", ex);
            }
        }
        /// <summary>
        /// Treats a successful DNS lookup of the InternetCheckHost setting, or of the fixed
        /// fallback host, as online; any lookup exception means offline. It tests name resolution
        /// only, not the Exchange server.
        /// </summary>
        private bool InternetConnection()
        {
            try
            {
                System.Net.Dns.GetHostEntry(ConfigurationManager.AppSettings["InternetCheckHost"] ?? "www.google.com");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Exact, case-sensitive lookup in the AddFolder cache; a path not written in the key form
        /// \\Box\Inbox, or one cleared by Release, gives null.
        /// </summary>
        internal FolderId GetFolderID(string p_folderPath)
        {
            string functionName = "GetFolderID";
            FolderId objFolder = null;
            try
            {
                if (m_objFolderColl.ContainsKey(p_folderPath))
                {
                    objFolder = m_objFolderColl[p_folderPath];
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Office365EWSWriter", functionName, ex);
            }
            return objFolder;
        }

        public bool DiskFullContinue
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public Guid GetWriterID()
        {
            return this.m_writerGUID;
        }
        private TORTEZA.Writer.ExportDriveFull m_exportDriveFullHandler;

        /// <summary>
        /// Uses the same compare-and-swap subscription as eve_UserAuthentication.
        /// </summary>
        public event ExportDriveFull OnExportDriveFull
        {
            add
            {
                ExportDriveFull exportDriveFull = this.m_exportDriveFullHandler;
                while (true)
                {
                    ExportDriveFull previousHandler = exportDriveFull;
                    ExportDriveFull newHandler = (ExportDriveFull)Delegate.Combine(previousHandler, value);
                    exportDriveFull = Interlocked.CompareExchange(ref this.m_exportDriveFullHandler, newHandler, previousHandler);
                    if ((object)exportDriveFull == previousHandler)
                    {
                        break;
                    }
                }
            }
            remove
            {
                ExportDriveFull exportDriveFull = this.m_exportDriveFullHandler;
                while (true)
                {
                    ExportDriveFull previousHandler = exportDriveFull;
                    ExportDriveFull newHandler = (ExportDriveFull)Delegate.Remove(previousHandler, value);
                    exportDriveFull = Interlocked.CompareExchange(ref this.m_exportDriveFullHandler, newHandler, previousHandler);
                    if ((object)exportDriveFull == previousHandler)
                    {
                        break;
                    }
                }
            }
        }

        private TORTEZA.Writer.ExportFailure m_exportFailureHandler;

        /// <summary>
        /// Uses the same compare-and-swap subscription; RaiseOnExportFailure invokes the stored
        /// handler.
        /// </summary>
        public event ExportFailure OnExportFailure
        {
            add
            {
                ExportFailure exportFailure = this.m_exportFailureHandler;
                while (true)
                {
                    ExportFailure previousHandler = exportFailure;
                    ExportFailure newHandler = (ExportFailure)Delegate.Combine(previousHandler, value);
                    exportFailure = Interlocked.CompareExchange(ref this.m_exportFailureHandler, newHandler, previousHandler);
                    if ((object)exportFailure == previousHandler)
                    {
                        break;
                    }
                }
            }
            remove
            {
                ExportFailure exportFailure = this.m_exportFailureHandler;
                while (true)
                {
                    ExportFailure previousHandler = exportFailure;
                    ExportFailure newHandler = (ExportFailure)Delegate.Remove(previousHandler, value);
                    exportFailure = Interlocked.CompareExchange(ref this.m_exportFailureHandler, newHandler, previousHandler);
                    if ((object)exportFailure == previousHandler)
                    {
                        break;
                    }
                }
            }
        }
        private TORTEZA.Writer.ExportSuccess m_exportSuccessHandler;

        /// <summary>
        /// Uses the same compare-and-swap subscription; RaiseOnExportSuccess invokes the stored
        /// handler.
        /// </summary>
        public event ExportSuccess OnExportSuccess
        {
            add
            {
                ExportSuccess exportSuccess = this.m_exportSuccessHandler;
                while (true)
                {
                    ExportSuccess previousHandler = exportSuccess;
                    ExportSuccess newHandler = (ExportSuccess)Delegate.Combine(previousHandler, value);
                    exportSuccess = Interlocked.CompareExchange(ref this.m_exportSuccessHandler, newHandler, previousHandler);
                    if ((object)exportSuccess == previousHandler)
                    {
                        break;
                    }
                }
            }
            remove
            {
                ExportSuccess exportSuccess = this.m_exportSuccessHandler;
                while (true)
                {
                    ExportSuccess previousHandler = exportSuccess;
                    ExportSuccess newHandler = (ExportSuccess)Delegate.Remove(previousHandler, value);
                    exportSuccess = Interlocked.CompareExchange(ref this.m_exportSuccessHandler, newHandler, previousHandler);
                    if ((object)exportSuccess == previousHandler)
                    {
                        break;
                    }
                }
            }
        }
        public void RaiseOnExportDriveFull()
        {
        }
        /// <summary>
        /// Calls the failure handlers synchronously on the calling thread, which is a pool thread
        /// on the threaded path; with no subscribers nothing happens.
        /// </summary>
        public void RaiseOnExportFailure(ItemInfo p_Info)
        {
            if (this.m_exportFailureHandler != null)
            {
                this.m_exportFailureHandler(p_Info);
            }
        }
        /// <summary>
        /// Raised from DeSerialize or from a worker thread, depending on the thread count.
        /// </summary>
        public void RaiseExportCompleted()
        {
            if (this.m_exportCompletedHandler != null)
            {
                this.m_exportCompletedHandler();
            }
        }
        /// <summary>
        /// Like the failure event, this runs handlers on whichever thread wrote the item.
        /// </summary>
        public void RaiseOnExportSuccess(ItemInfo p_Info)
        {
            if (this.m_exportSuccessHandler != null)
            {
                this.m_exportSuccessHandler(p_Info);
            }
        }

        public void RaiseOnFileNameChanged(ExportFileInfo p_objEptFileInfo)
        {
        }
        #endregion

        /// <summary>
        /// Clearing the folder cache makes later items resolve to no folder until AddFolder runs
        /// again.
        /// </summary>
        public void Release()
        {
            if (m_objFolderColl != null)
            {
                m_objFolderColl.Clear();
            }
        }

        private ExportFileNameChanged m_exportFileNameChangedHandler;

        /// <summary>
        /// Uses the same compare-and-swap subscription as eve_UserAuthentication.
        /// </summary>
        public event ExportFileNameChanged onExportFileNameChanged
        {
            add
            {
                ExportFileNameChanged Event = this.m_exportFileNameChangedHandler;
                while (true)
                {
                    ExportFileNameChanged previousHandler = Event;
                    ExportFileNameChanged newHandler = (ExportFileNameChanged)Delegate.Combine(previousHandler, value);
                    Event = Interlocked.CompareExchange(ref this.m_exportFileNameChangedHandler, newHandler, previousHandler);
                    if ((object)Event == previousHandler)
                    {
                        break;
                    }
                }
            }
            remove
            {
                ExportFileNameChanged Event = this.m_exportFileNameChangedHandler;
                while (true)
                {
                    ExportFileNameChanged previousHandler = Event;
                    ExportFileNameChanged newHandler = (ExportFileNameChanged)Delegate.Remove(previousHandler, value);
                    Event = Interlocked.CompareExchange(ref this.m_exportFileNameChangedHandler, newHandler, previousHandler);
                    if ((object)Event == previousHandler)
                    {
                        break;
                    }
                }
            }
        }

        #region IMailboxWriter Members


        public void AppendChunk(TORTEZA.SysMessagingItems.Folder objFolder, TORTEZA.SysMessagingItems.DocumentChunk objDocumentChunk)
        {

        }

        #endregion

        #region ImailBoxWriter2 Members


        public bool Deseriallize(string p_DeserializePath)
        {
            throw new NotImplementedException();
        }

        public DataTable GetMigratedIDCollection(string p_dataFilePath)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
