/*
 * Runs one mailbox backup by linking a reading manager, which pulls folders and items from the
 * account, to a writing manager, which exports them to disk, and passes their progress on to the
 * screens through its own events. Mail items from the reader are placed in a per-user Queue held
 * in m_HTUserIdNQue. DeQueItems, on its own writer thread, drains that queue into the writer, and
 * both sides lock on m_HTUserIdNQue. ReadUserMailBox logs in and scans; ScanFolderList starts a
 * new backup, and CreateReaderObject resumes a saved one. Each creates the writer, downloads the
 * chosen categories and ends through DownloadComplete, which raises completion and appends CSV
 * reports. Export results are counted per folder, and for messages they are also stored in an
 * incremental database; shared Constants flags (IsPause, IsLogOut, IsExporting, IsComplete) steer
 * every stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using MailBackup.Common;
using DataSourceCommon;
using MailBackup.Model;
using TORTEZA.Reader.Reader2.ICloudReader;

namespace MailBackup.Presenter
{
    /// <summary>
    /// Class gets called from form
    /// </summary>
    class Manager
    {
        /// <summary>
        /// The reader of the current session, replaced by ReadUserMailBox and by
        /// CreateReaderObject; RegisterReaderManagerEvents wires its events to the handlers below
        /// right after each replacement.
        /// </summary>
        private ReadingManager m_ObjReaderMang;
        /// <summary>
        /// Replaced on each CreateWriterObject call, so every backup or resume writes through a
        /// fresh writer with its own event wiring.
        /// </summary>
        private WritingManager m_ObjWriterMang;
        /// <summary>
        /// Maps a user name to that user's item Queue, and is also the lock object for every
        /// Enqueue, Peek and Dequeue. ReadMaibox or CreateReaderObject must add the entry before
        /// items arrive; otherwise GetQue returns null and EnQueItems drops the item with a logged
        /// exception.
        /// </summary>
        private Hashtable m_HTUserIdNQue;
        private ViewDTO m_ObjViewDTO;
        /// <summary>
        /// The queue the writer thread drains. DeQueItems takes it from m_HTUserIdNQue, so it stays
        /// null until a writer thread has started; the drain waits in
        /// ReaderMang_OnDownloadCompleted, ScanFolderList and getSerializePath look at its Count.
        /// </summary>
        public Queue f_ObjQue;
        public string m_AccessToken;
        public string m_RefreshToken;
        private string m_DestinationPath;
        /// <summary>
        /// Maps a folder path, with its leading backslashes removed, to the item count the reader
        /// reported for it; only the first report for a path is kept.
        /// </summary>
        public Dictionary<string, int> m_DicFolderWiseCount;
        /// <summary>
        /// Counts successfully exported messages per folder. The key has its leading backslashes
        /// removed and ends with Constants.BACKSLASH, so "Inbox" and "Inbox" plus that separator
        /// fall on one entry. ScanFolderList clears it at the start of each backup.
        /// </summary>
        public Dictionary<string, int> m_DicFolderWiseSuccessCount;
        /// <summary>
        /// Collects the subject of every failed item, keyed the same way as the success counts;
        /// WriteStatisticsInCSVFile writes these subjects to FailedItemsExportReport.csv.
        /// </summary>
        public Dictionary<string, List<string>> m_DicFolderWiseFailureDetails;
        /// <summary>
        /// Counts failed items per folder under the same key as the success counts. Every item type
        /// is counted here, while the success tally counts messages only.
        /// </summary>
        public Dictionary<string, int> m_DicFolderWiseFailureCount;
        /// <summary>
        /// Handle to the incremental database. Each InitIncrementalManager call replaces it with a
        /// new, freshly opened manager.
        /// </summary>
        private IncrementalBKPManager m_objBKPManager;
        public bool IsIncrementalBackup;
        /// <summary>
        /// Only the output-format flags of this filter are read (for UID records and UID queries);
        /// CreateWriterObject sets them again on every run. The filter that goes to the reader is a
        /// separate local one built in ScanFolderList.
        /// </summary>
        private Filter m_ObjFilter = null;
        /// <summary>The writer thread last started (DeQueItems).</summary>
        private Thread m_WriterThread = null;

        //Deligates in respective order

        internal event FolderFound OnFolderFound;
        /// <summary>
        /// Raised both with counts of non-mail items from the reader and with mail counts from the
        /// writer; in both cases the count is wrapped in an EntryFound together with the logged-in
        /// user name.
        /// </summary>
        internal event ItemFound OnItemFound;
        internal event CurrentDownloadFolder OnCurrentFolder;
        internal event DownloadFolder OnDownloadFolder;
        internal event DownloadCompleted OnDownloadCompleted;
        internal event UpdateStatus OnUpdateStatus;
        /// <summary>
        /// Relays the writer's file-name change to the screens unchanged.
        /// </summary>
        internal event FileNameChanged eFileNameChanged;
        /// <summary>
        /// Raised only when ScanFolderList could not use the plain user folder and created a
        /// numbered one instead.
        /// </summary>
        internal event UpdateDestPath eUpdateDestPath;

        /// <summary>
        /// Constructor
        /// </summary>
        internal Manager()
        {
            // A new manager starts with no reader, writer or view; ReadUserMailBox or
            // CreateReaderObject supplies them before the download methods can be used.
            m_ObjReaderMang = null;
            m_ObjWriterMang = null;
            m_HTUserIdNQue = null;
            m_ObjViewDTO = null;
            m_AccessToken = null;
            m_RefreshToken = null;
            m_DestinationPath = string.Empty;
            m_DicFolderWiseCount = new Dictionary<string, int>();
            m_DicFolderWiseSuccessCount = new Dictionary<string, int>();
            m_DicFolderWiseFailureDetails = new Dictionary<string, List<string>>();
            m_DicFolderWiseFailureCount = new Dictionary<string, int>();
            m_objBKPManager = null;
            IsIncrementalBackup = false;
            // Created once and kept for the manager's lifetime, so AddCompletedRecordinDataBase
            // and the UID query can read its flags even before the first CreateWriterObject.
            m_ObjFilter = new Filter();
            f_ObjQue = null;
            // The table must exist before ReadMaibox or CreateReaderObject adds a queue, and
            // before any lock on it is taken.
            m_HTUserIdNQue = new Hashtable();
        }

        /// <summary>
        /// Forwards the writer's file-name change. The try keeps an exception thrown in a screen
        /// handler from reaching the writer; the exception is only logged.
        /// </summary>
        private void WriterMang_eFileNameChanged(ExportFileInfo p_ObjExportInfo)
        {
            try
            {
                if (eFileNameChanged != null)
                    eFileNameChanged(p_ObjExportInfo);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "WriterMang_eFileNameChanged", ex);
            }
        }

        /// <summary>
        /// Checks the status and session just gets completed when thread finished completes
        /// </summary>
        private void ReaderMang_OnDownloadCompleted()
        {
            // Handler for the reader's completion. It waits until the writer queue is empty, so
            // the counts and CSV reports include every queued item, and then runs the shared
            // completion path.
            try
            {
                // When no writer thread was started, f_ObjQue is still null and completion goes
                // ahead at once.
                if (f_ObjQue != null)
                {
                    while (f_ObjQue.Count != 0)
                        ;
                }
                // ScanFolderList may also call this; DownloadComplete's IsComplete check lets
                // completion be raised once, although the CSV files are appended on every call.
                DownloadComplete();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "ReaderMang_OnDownloadCompleted", ex);
            }
        }

        /// <summary>
        /// Passes the reader's status text to the screens; a handler exception is logged and does
        /// not reach the reader.
        /// </summary>
        private void ReaderMang_OnStatus(string p_StatusVal)
        {
            try
            {
                if (OnUpdateStatus != null)
                    OnUpdateStatus(p_StatusVal);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "ReaderMang_OnStatus", ex);
            }
        }

        /// <summary>
        /// Gives a folder found by the reader straight to the writer. CreateWriterObject must have
        /// run first; there is no try here, so any exception goes back to the reader that raised
        /// the event.
        /// </summary>
        private void ReaderMang_OnUpdatePstFolders(Folder p_ObjFolder)
        {

            m_ObjWriterMang.AddFolder(p_ObjFolder);
        }

        /// <summary>
        /// The writer's AddItems result goes back through the delegate's return value, so the
        /// reader learns whether the writer accepted the items. The method is internal and can also
        /// be called directly.
        /// </summary>
        internal bool ReaderMang_OnUpdatePstItems(CreateParams p_CreateParams, Folder p_ObjFolder)
        {
            return m_ObjWriterMang.AddItems(p_CreateParams, p_ObjFolder);

        }

        private void ReaderMang_OnFolderFound(object p_FolderObj)
        {
            // The reader must pass a string. The cast sits before the try, so an
            // InvalidCastException goes back to the reader instead of being logged.
            string p_strFolderName = (string)p_FolderObj;
            try
            {
                if (OnCurrentFolder != null)
                    OnCurrentFolder(p_strFolderName);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "ReaderMang_OnFolderFound", ex);
            }
        }

        /// <summary>
        /// Counts of items other than mail are wrapped with the current user name and download
        /// type. m_ObjViewDTO must be set, or the resulting NullReferenceException is logged and
        /// the count is lost.
        /// </summary>
        private void ReaderMang_OnOtherItemFound(int p_iItemCount, DOWNLOAD_TYPE p_enmDownload_Type)
        {
            try
            {
                EntryFound entryfound = new EntryFound(p_iItemCount, p_enmDownload_Type, m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName);
                if (OnItemFound != null)
                    OnItemFound(entryfound);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "m_ObjReaderMang_OnOtherItemFound", ex);
            }
        }

        /// <summary>
        /// The item is queued rather than written here, so the reader's thread does not wait for
        /// the export; DeQueItems writes it later on the writer thread.
        /// </summary>
        private void ReaderMang_OnItemFound(object p_ItemObj)
        {
            try
            {
                EnQueItems(p_ItemObj);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "m_ObjReaderMang_OnItemFound", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", "m_ObjReaderMang_OnItemFound", ex.StackTrace);
            }
        }

        /// <summary>
        /// Passes a folder object to the screens and records its item count. The count is recorded
        /// only inside the subscriber check, so it is stored only while some screen handles
        /// OnFolderFound.
        /// </summary>
        private void ReaderMang_OnFolderObjectFound(object p_FolderObj)
        {
            try
            {
                if (OnFolderFound != null)
                {
                    OnFolderFound(p_FolderObj);

                    // A non-Folder object throws InvalidCastException here, which is logged; the
                    // screens have already been notified at that point.
                    Folder obj = (Folder)p_FolderObj;
                    if (obj != null)
                    {
                        // The key drops leading backslashes only, e.g. "\Inbox\Work" becomes
                        // "Inbox\Work"; unlike the success and failure keys, no trailing separator
                        // is added.
                        string FolderObj = obj.m_folderPath.TrimStart('\\');
                        if (!m_DicFolderWiseCount.ContainsKey(FolderObj))
                        {
                            // The first count reported for a path is kept, and later reports for
                            // the same path are ignored.
                            m_DicFolderWiseCount.Add(FolderObj, obj.FolderItemCount);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "m_ObjReaderMang_OnFolderObjectFound", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", "m_ObjReaderMang_OnFolderObjectFound", ex.StackTrace);
            }
        }

        /// <summary>
        /// The writer reports a running mail count as a boxed int; it is sent to the screens as an
        /// EMAIL entry. A non-int object fails the cast, and the exception is logged.
        /// </summary>
        private void WriterMang_onItemFound(object p_Obj)
        {
            int iCount = 0;
            try
            {
                iCount = (int)p_Obj;
                EntryFound objViewDTO = new EntryFound(iCount, DOWNLOAD_TYPE.EMAIL, m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName);
                if (OnItemFound != null)
                    OnItemFound(objViewDTO);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "WriterMang_onItemFound", ex);
            }

        }

        /// <summary>
        /// Tells the screens the reader has finished one folder; FolderwiseDownload raises the same
        /// screen event when it finishes a folder itself.
        /// </summary>
        private void ReaderMang_OnAfterDownloadFolder()
        {
            try
            {
                if (OnDownloadFolder != null)
                    OnDownloadFolder();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "ReaderMang_OnAfterDownloadFolder ", ex);
            }
        }

        /// <summary>
        /// Unlike ReaderMang_OnFolderFound, the reader's object is passed on as it is, without a
        /// cast to string.
        /// </summary>
        private void ReaderMang_OnCurrentFolder(object p_objEntry)
        {
            try
            {
                if (OnCurrentFolder != null)
                    OnCurrentFolder(p_objEntry);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "", ex);
            }
        }

        /// <summary>
        /// Returns the user's queue, or null when none is registered. A null user name makes
        /// Hashtable.ContainsKey throw ArgumentNullException, which is logged, and null is
        /// returned.
        /// </summary>
        internal Queue GetQue(string p_strUserName)
        {
            Queue objQueue = null;
            try
            {
                if (m_HTUserIdNQue.ContainsKey(p_strUserName))
                {
                    objQueue = (Queue)m_HTUserIdNQue[p_strUserName];
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "GetQue", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", "GetQue", ex.StackTrace);
            }
            return objQueue;
        }

        /// <summary>
        /// Equeue items in Queue.
        /// </summary>
        /// <param name="p_ItemObj"></param>
        private void EnQueItems(object p_ItemObj)
        {
            string p_strUserName = string.Empty;
            Queue objQueue = null;
            try
            {
                // The queue is chosen by the logged-in user in m_ObjViewDTO, which must already be
                // set; DeQueItems looks up the same key.
                p_strUserName = m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName;
                objQueue = GetQue(p_strUserName);
                // System.Collections.Queue is not synchronized, so this lock matches the Peek and
                // Dequeue locks in DeQueItems on the writer thread.
                lock (m_HTUserIdNQue)
                {
                    objQueue.Enqueue(p_ItemObj);
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "EnQueItems", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", "EnQueItems", ex.StackTrace);
            }
        }

        /// <summary>
        /// Register Writer Manager Events
        /// </summary>
        private void RegisterWriterManagerEvents()
        {
            // Removing each handler before adding it means a second call on the same writer still
            // leaves exactly one subscription; removing a handler that is not attached has no
            // effect.
            try
            {
                m_ObjWriterMang.onItemFound -= new WritingManager.ItemFound(WriterMang_onItemFound);
                m_ObjWriterMang.eFileNameChanged -= new WritingManager.FileNameChanged(WriterMang_eFileNameChanged);
                m_ObjWriterMang.onItemExportSuccess -= new WritingManager.ItemExportSuccess(M_ObjWriterMang_onItemExportSuccess);
                m_ObjWriterMang.onItemExportFailure -= new WritingManager.ItemExportFailure(M_ObjWriterMang_onItemExportFailure);

                m_ObjWriterMang.onItemExportFailure += new WritingManager.ItemExportFailure(M_ObjWriterMang_onItemExportFailure);
                m_ObjWriterMang.onItemExportSuccess += new WritingManager.ItemExportSuccess(M_ObjWriterMang_onItemExportSuccess);
                m_ObjWriterMang.onItemFound += new WritingManager.ItemFound(WriterMang_onItemFound);
                m_ObjWriterMang.eFileNameChanged += new WritingManager.FileNameChanged(WriterMang_eFileNameChanged);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "RegisterWriterManagerEvents", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", "RegisterWriterManagerEvents", ex.StackTrace);
            }
        }

        /// <summary>
        /// Tallies a failed export. Any item type counts, and the item's subject is stored for the
        /// failed-items report.
        /// </summary>
        private void M_ObjWriterMang_onItemExportFailure(ItemInfo p_ObjItemInfo)
        {
            try
            {
                // Normalizes the key the same way as the success handler, e.g. a path "\Inbox"
                // becomes "Inbox" plus Constants.BACKSLASH, so the success and failure tallies for
                // a folder line up in the CSV rows.
                string strFolderPath = p_ObjItemInfo.FolderPath.TrimStart('\\');
                if (!(strFolderPath.EndsWith(Constants.BACKSLASH)))
                {
                    strFolderPath += Constants.BACKSLASH;
                }
                if (m_DicFolderWiseFailureCount.ContainsKey(strFolderPath))
                {
                    m_DicFolderWiseFailureCount[strFolderPath]++;
                }
                else
                {
                    m_DicFolderWiseFailureCount[strFolderPath] = 1;
                }
                if (m_DicFolderWiseFailureDetails.ContainsKey(strFolderPath))
                {
                    m_DicFolderWiseFailureDetails[strFolderPath].Add(p_ObjItemInfo.Subject);
                }
                else
                {
                    List<string> Failuredetails = new List<string>();
                    Failuredetails.Add(p_ObjItemInfo.Subject);
                    m_DicFolderWiseFailureDetails[strFolderPath] = Failuredetails;
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", " M_ObjWriterMang_onItemExportFailure", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", " M_ObjWriterMang_onItemExportFailure", ex.StackTrace);
            }
        }

        /// <summary>
        /// Only messages are tallied and recorded; successes of other item types are ignored here.
        /// </summary>
        private void M_ObjWriterMang_onItemExportSuccess(ItemInfo p_ObjItemInfo)
        {
            try
            {
                if (p_ObjItemInfo.Type == ItemType.Message)
                {
                    // The UID record is written before the count goes up. A failure there is
                    // logged inside AddCompletedRecordinDataBase and does not stop the count.
                    AddCompletedRecordinDataBase(p_ObjItemInfo);
                    string strFolderPath = p_ObjItemInfo.FolderPath.TrimStart('\\');
                    if (!(strFolderPath.EndsWith(Constants.BACKSLASH)))
                    {
                        strFolderPath += Constants.BACKSLASH;
                    }
                    if (m_DicFolderWiseSuccessCount.ContainsKey(strFolderPath))
                    {
                        m_DicFolderWiseSuccessCount[strFolderPath]++;
                    }
                    else
                    {
                        m_DicFolderWiseSuccessCount[strFolderPath] = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", " M_ObjWriterMang_onItemExportSuccess", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", " M_ObjWriterMang_onItemExportSuccess", ex.StackTrace);
            }
        }

        /// <summary>
        /// Stores the exported message's UID under its folder path, once for each output format
        /// selected in m_ObjFilter. The reader can later read these records back through
        /// M_ObjReaderMang_eGetDownloadedUIDListForFolder.
        /// </summary>
        private void AddCompletedRecordinDataBase(ItemInfo p_ObjItemInfo)
        {
            try
            {
                if (p_ObjItemInfo.Type == ItemType.Message)
                {
                    // When the entry ID is null, or the UID cannot be derived, the record is
                    // stored with an empty UID.
                    string Uid = GetUIDFromEntryID(p_ObjItemInfo.ExportedEntryID);
                    Dictionary<string, string> UIDENtry = new Dictionary<string, string>();
                    try
                    {
                        string FolderPath = p_ObjItemInfo.FolderPath;
                        try
                        {
                            // The steps below turn the writer's folder path into the database key;
                            // e.g. "\\Archive\[Gmail]\Sent" first loses its leading backslashes
                            // and then its "\[Gmail]" segment, giving "Archive\Sent".
                            if (FolderPath.EndsWith(Constants.BACKSLASH))
                            {
                                FolderPath = FolderPath.TrimEnd('\\');
                            }
                            // Leading backslashes are trimmed only when the path starts with two
                            // of them; a path with one leading backslash keeps it.
                            if (FolderPath.StartsWith(@"\\"))
                            {
                                FolderPath = FolderPath.TrimStart('\\');
                                FolderPath = FolderPath.TrimStart('\\');
                            }
                            if (FolderPath.Contains(@"[Gmail]"))
                            {
                                // Only the segment with a backslash in front is removed, so a path
                                // that starts with "[Gmail]" keeps it.
                                FolderPath = FolderPath.Replace(@"\[Gmail]", "");
                                FolderPath.Trim(' ');
                            }
                        }
                        catch (Exception)
                        {

                        }
                        // Each call builds a fresh one-entry dictionary, so Add cannot hit a
                        // duplicate key here.
                        UIDENtry.Add(FolderPath, Uid);
                        // The format checks are independent: with both EML and PDF selected, the
                        // same UID is inserted into both format tables.
                        if (m_ObjFilter.f_bisRBEML)
                            m_objBKPManager.InsertFolderTableRecords(UIDENtry, Model.WriterType.EML);
                        if (m_ObjFilter.f_bisRBMBOX)
                            m_objBKPManager.InsertFolderTableRecords(UIDENtry, Model.WriterType.MBOX);
                        if (m_ObjFilter.f_bisRBMSG)
                            m_objBKPManager.InsertFolderTableRecords(UIDENtry, Model.WriterType.MSG);
                        if (m_ObjFilter.f_bisRBPST)
                            m_objBKPManager.InsertFolderTableRecords(UIDENtry, Model.WriterType.PST);
                        if (m_ObjFilter.f_bisRBPDF)
                            m_objBKPManager.InsertFolderTableRecords(UIDENtry, Model.WriterType.PDF);
                    }
                    catch (Exception ex)
                    {
                        MessageConst.m_ExceptionLogger.LogError("Manager", " AddCompletedRecordinDataBase", ex.Message);
                        MessageConst.m_ExceptionLogger.LogError("Manager", " AddCompletedRecordinDataBase", ex.StackTrace);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", " AddCompletedRecordinDataBase", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", " AddCompletedRecordinDataBase", ex.StackTrace);
            }
        }

        /// <summary>
        /// Derives the UID from an exported entry ID: the mail ID parsed by MailID.GetMailIDObject,
        /// cut before its last '-', e.g. "abc-12" gives "abc". A mail ID with no '-' makes
        /// Substring(0, -1) throw, which is logged, and string.Empty is returned.
        /// </summary>
        private string GetUIDFromEntryID(string ExportedEntryID)
        {
            string EID = string.Empty;
            try
            {
                if (ExportedEntryID != null)
                {
                    MailID objMailID = MailID.GetMailIDObject(ExportedEntryID);
                    EID = objMailID.m_strMailID.Substring(0, objMailID.m_strMailID.LastIndexOf('-'));
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", " GetUIDFromEntryID", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", " GetUIDFromEntryID", ex.StackTrace);
            }
            return EID;
        }

        /// <summary>
        /// Register Reader Manager Events
        /// </summary>
        private void RegisterReaderManagerEvents()
        {
            // Same remove-then-add pattern as for the writer, so handlers are never attached twice
            // to one reader.
            try
            {
                m_ObjReaderMang.OnItemFound -= new ReadingManager.ItemFound(ReaderMang_OnItemFound);
                m_ObjReaderMang.OnFolderObjectFound -= new ReadingManager.FolderObjectFound(ReaderMang_OnFolderObjectFound);
                m_ObjReaderMang.OnOtherItemFound -= new ReadingManager.OtherItemFound(ReaderMang_OnOtherItemFound);
                m_ObjReaderMang.OnUpdatePstFolders -= new ReadingManager.OnUpdatePstFolder(ReaderMang_OnUpdatePstFolders);
                m_ObjReaderMang.OnUpdatePstItems -= new ReadingManager.OnUpdatePstItem(ReaderMang_OnUpdatePstItems);
                m_ObjReaderMang.OnCurrentFolder -= new ReadingManager.CurrDownloadFolder(ReaderMang_OnCurrentFolder);
                m_ObjReaderMang.OnAfterDownloadFolder -= new ReadingManager.AfterDownloadFolder(ReaderMang_OnAfterDownloadFolder);
                m_ObjReaderMang.OnStatus -= new ReadingManager.Status(ReaderMang_OnStatus);
                m_ObjReaderMang.OnDownloadCompleted -= new ReadingManager.DownloadCompleted(ReaderMang_OnDownloadCompleted);

                m_ObjReaderMang.OnItemFound += new ReadingManager.ItemFound(ReaderMang_OnItemFound);
                m_ObjReaderMang.OnFolderObjectFound += new ReadingManager.FolderObjectFound(ReaderMang_OnFolderObjectFound);
                m_ObjReaderMang.OnOtherItemFound += new ReadingManager.OtherItemFound(ReaderMang_OnOtherItemFound);
                m_ObjReaderMang.OnUpdatePstFolders += new ReadingManager.OnUpdatePstFolder(ReaderMang_OnUpdatePstFolders);
                m_ObjReaderMang.OnUpdatePstItems += new ReadingManager.OnUpdatePstItem(ReaderMang_OnUpdatePstItems);
                m_ObjReaderMang.OnCurrentFolder += new ReadingManager.CurrDownloadFolder(ReaderMang_OnCurrentFolder);
                m_ObjReaderMang.OnAfterDownloadFolder += new ReadingManager.AfterDownloadFolder(ReaderMang_OnAfterDownloadFolder);
                m_ObjReaderMang.OnStatus += new ReadingManager.Status(ReaderMang_OnStatus);
                m_ObjReaderMang.OnDownloadCompleted += new ReadingManager.DownloadCompleted(ReaderMang_OnDownloadCompleted);
                m_ObjReaderMang.eGetDownloadedUIDListForFolder += new ReadingManager.GetDownloadedUIDListForFolderPath(M_ObjReaderMang_eGetDownloadedUIDListForFolder);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "RegisterReaderManagerEvents", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", "RegisterReaderManagerEvents", ex.StackTrace);
            }
        }

        /// <summary>
        /// Answers the reader's question about which UIDs of a folder are already backed up. With
        /// Constants.IsIncremental set, the result holds one entry, FolderPath mapped to the UID
        /// list; otherwise it is empty.
        /// </summary>
        private Dictionary<string, List<string>> M_ObjReaderMang_eGetDownloadedUIDListForFolder(string FolderPath)
        {
            Dictionary<string, List<string>> Dictdata = new Dictionary<string, List<string>>();
            List<string> strFolderNameList = null;
            string FolderKey = null;
            try
            {
                if (MailBackup.Common.Constants.IsIncremental)
                {
                    // When several formats are selected, each match overwrites the list, so the
                    // last match in the order EML, PST, MBOX, MSG, PDF decides, e.g. EML and PDF
                    // selected gives the PDF list.
                    if (m_ObjFilter.f_bisRBEML)
                        strFolderNameList = m_objBKPManager.GetGivenFolderPathUIDs(FolderPath, Model.WriterType.EML);
                    if (m_ObjFilter.f_bisRBPST)
                        strFolderNameList = m_objBKPManager.GetGivenFolderPathUIDs(FolderPath, Model.WriterType.PST);
                    if (m_ObjFilter.f_bisRBMBOX)
                        strFolderNameList = m_objBKPManager.GetGivenFolderPathUIDs(FolderPath, Model.WriterType.MBOX);
                    if (m_ObjFilter.f_bisRBMSG)
                        strFolderNameList = m_objBKPManager.GetGivenFolderPathUIDs(FolderPath, Model.WriterType.MSG);
                    if (m_ObjFilter.f_bisRBPDF)
                        strFolderNameList = m_objBKPManager.GetGivenFolderPathUIDs(FolderPath, Model.WriterType.PDF);
                    Dictdata.Add(FolderPath, strFolderNameList);
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", " M_ObjReaderMang_eGetDownloadedUIDListForFolder ", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", " M_ObjReaderMang_eGetDownloadedUIDListForFolder ", ex.StackTrace);
            }
            return Dictdata;
        }

        /// <summary>
        /// Function gets called if Scanning is done
        /// </summary>
        /// <param name="p_ObjViewDTO"></param>
        internal void ReadUserMailBox(ViewDTO p_ObjViewDTO)
        {
            string p_strUserName = string.Empty;
            string p_strPassWord = string.Empty;
            try
            {
                //Assign Viewdto to Member Variable.
                m_ObjViewDTO = p_ObjViewDTO;

                //Create new READINGMANAGER object for new username.

                m_ObjReaderMang = new ReadingManager(m_ObjViewDTO);

                //registering reader's event's delegate.

                RegisterReaderManagerEvents();

                //Creating ThreadData for passing data to thread start method and Initiliaze The Thread.

                ReadThreadData p_ObjReadThreadData = new ReadThreadData();

                // The user name and password go to ReadMaibox through the thread-data object,
                // although ReadMaibox is called directly here rather than started on a thread.
                p_ObjReadThreadData.m_strUserName = m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName;
                p_ObjReadThreadData.m_strPassWord = m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strPassword;

                ReadMaibox(p_ObjReadThreadData);

                // Opens the incremental database after the scan; CreateWriterObject opens it again
                // when the backup starts.
                InitIncrementalManager();

            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "ReadUserMailBox", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", "ReadUserMailBox", ex.StackTrace);
            }
        }

        /// <summary>
        /// return export type of the current record.
        /// </summary>
        /// <param name="p_ObjViewDTO"></param>
        /// <returns></returns>
        private ExportType checkExportType(ViewDTO p_ObjViewDTO)
        {
            ExportType enmExportType = ExportType.EML;
            try
            {
                enmExportType = (ExportType)p_ObjViewDTO.m_ObjCurrentRecord.ExportType;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager->", "checkCategory :: ", ex.Message);
            }
            return enmExportType;
        }

        /// <summary>
        /// Takes List of selected folder
        /// </summary>
        /// <param name="p_ObjFolderList"></param>
        /// <param name="p_ObjViewDTO"></param>
        internal void ScanFolderList(List<TORTEZA.SysMessagingItems.Folder> p_ObjFolderList, ViewDTO p_ObjViewDTO)
        {
            string strPassword = string.Empty;
            string p_strUserName = string.Empty;
            string f_strDestPathUser = string.Empty;
            bool IsChanged = false;
            try
            {
                // Clearing IsPause and setting IsExporting lets the writer loop wait for items
                // instead of leaving at once.
                Constants.IsPause = false;
                Constants.IsExporting = true;
                // The report of a new backup counts its own mails only, not those of an earlier
                // backup of this session.
                m_DicFolderWiseSuccessCount.Clear();
                m_DicFolderWiseFailureCount.Clear();
                m_DicFolderWiseFailureDetails.Clear();
                // The current record takes the user, destination and choices of the screens.
                m_ObjViewDTO.m_ObjCurrentRecord.UserName = p_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName;
                m_ObjViewDTO.m_ObjCurrentRecord.DestinationPath = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_strDestPath;
                m_ObjViewDTO.m_ObjCurrentRecord.IsEmailSelect = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect;
                m_ObjViewDTO.m_ObjCurrentRecord.IsCalendarSelect = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect;
                m_ObjViewDTO.m_ObjCurrentRecord.IsContactSelect = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect;
                m_ObjViewDTO.m_ObjCurrentRecord.IsDocumentSelect = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect;
                m_ObjViewDTO.m_ObjCurrentRecord.IsDeleteAfterDownload = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsDeleteAfterDownload;
                // The run's start time keys its FolderId rows, which a finished folder removes.
                m_ObjViewDTO.m_ObjCurrentRecord.DateTime = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtStartDownloadTime;
                p_strUserName = m_ObjViewDTO.m_ObjCurrentRecord.UserName;
                f_strDestPathUser = m_ObjViewDTO.m_ObjCurrentRecord.DestinationPath + "\\" + m_ObjViewDTO.m_ObjCurrentRecord.UserName;
                f_strDestPathUser = GetNewDestPath(f_strDestPathUser, ref IsChanged);
                if (eUpdateDestPath != null && IsChanged)
                    eUpdateDestPath(f_strDestPathUser);
                // The final path must reach the backup options (DeQueItems reads it as the write
                // target), m_DestinationPath (where the CSV files go) and the current record
                // (CreateWriterObject reads it) before the writer is created below.
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_strDestPath = m_DestinationPath = f_strDestPathUser;
                m_ObjViewDTO.m_ObjCurrentRecord.DestinationPath = f_strDestPathUser;
                // Not a resume; the writer thread is started here only when email is selected.
                CreateWriterObject(p_ObjViewDTO, p_strUserName, f_strDestPathUser, false);
                // A separate filter for the reader carries categories, formats, the delete option,
                // the throttle slot and the destination; m_ObjFilter only tracks the formats.
                Filter p_Filter = new Filter();
                p_strUserName = p_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName;
                strPassword = p_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strPassword;
                p_Filter.f_bisEmailSelect = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect;
                p_Filter.f_bisCalendarSelect = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect;
                p_Filter.f_bisContactSelect = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect;
                p_Filter.f_bisDocSelect = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect;
                p_Filter.f_bisRBEML = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBEML;
                p_Filter.f_bisRBMBOX = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBMBOX;
                p_Filter.f_bisRBMSG = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBMSG;
                p_Filter.f_bisRBPST = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBPST;
                p_Filter.f_bisRBPDF = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBPDF;
                p_Filter.f_bIsDeleteAfterDownload = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsDeleteAfterDownload;
                p_Filter.f_DTThrottleVal = p_ObjViewDTO.m_ObjSysFrmThrottlingDTO.m_DTObjTimeSlot;
                p_Filter.f_strDestPath = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_strDestPath;

                // Without time intervals the date fields keep the Filter defaults.
                if (p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bIsTimeIntervals)
                {
                    p_Filter.f_DtFromDate = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtFromDate;
                    p_Filter.f_DtToDate = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_DtToDate;
                }
                if (p_ObjFolderList == null)
                    MessageConst.m_ExceptionLogger.LogInformation("Manager::ScanFolderList::FOLDER list is null");
                if (p_ObjFolderList.Count == 0)
                    MessageConst.m_ExceptionLogger.LogInformation("Manager::ScanFolderList::FOLDER list count is zero");
                // Mail folders are downloaded only when email is selected and no pause is pending;
                // the other categories follow in the fixed order calendar, contact, document.
                if (p_Filter.f_bisEmailSelect && !Constants.IsPause)
                    FolderwiseDownload(p_ObjFolderList, p_strUserName, p_Filter);
                // A pause holds the remaining stages until resumed; a logout while paused skips
                // them, the logout and the report.
                ReadingManager.HoldWhilePaused();
                if (Constants.IsPause)
                    return;
                m_ObjReaderMang.GetSkippedMailList();
                if (!Constants.IsPause)
                {
                    m_ObjReaderMang.Logout();
                    // This marker, copied into History by getSerializePath, records that the email
                    // stage finished.
                    m_ObjViewDTO.m_ObjCurrentRecord.LastEmailID = "COMPLETED";
                }
                if (!Constants.IsLogOut)
                {

                    m_ObjReaderMang.Logout();
                    m_ObjViewDTO.m_ObjCurrentRecord.LastEmailID = "COMPLETED";
                }
                // Calendars are exported only when Constants.IsAspose is unset. The PST and PDF
                // flags tell the reader which output to build for them.
                if (!Constants.IsAspose)
                {
                    if (p_Filter.f_bisCalendarSelect && !Constants.IsPause)
                        CalendarDownload(p_strUserName, strPassword, f_strDestPathUser, p_Filter.f_bisRBPST, p_Filter.f_bisRBPDF);
                    if (p_Filter.f_bisCalendarSelect && !Constants.IsPause && !Constants.IsLogOut)
                    {
                        // "Complete" is set only when the stage was neither paused nor cut off by
                        // logout, so a resume can tell finished stages from unfinished ones.
                        m_ObjViewDTO.m_ObjCurrentRecord.LastCalendarID = "Complete";
                    }
                }
                // Contacts follow the same pattern as calendars: download unless paused, then mark
                // done unless paused or logged out.
                if (p_Filter.f_bisContactSelect && !Constants.IsPause)
                    ContactDownload(p_strUserName, strPassword, f_strDestPathUser, p_Filter.f_bisRBPST, p_Filter.f_bisRBPDF);
                if (p_Filter.f_bisContactSelect && !Constants.IsPause && !Constants.IsLogOut)
                {
                    m_ObjViewDTO.m_ObjCurrentRecord.LastContactID = "Complete";
                }
                // Documents are saved under the user folder with no format flags.
                if (p_Filter.f_bisDocSelect && !Constants.IsPause)
                    DocumentDownload(f_strDestPathUser);
                if (p_Filter.f_bisDocSelect && !Constants.IsPause && !Constants.IsLogOut)
                {
                    m_ObjViewDTO.m_ObjCurrentRecord.LastDocumentID = "Complete";
                }
                ReadingManager.HoldWhilePaused();
                // After a logout neither the queue drain nor the completion runs from here.
                if (!Constants.IsPause && !Constants.IsLogOut)
                {
                    if (f_ObjQue != null)
                    {
                        while (f_ObjQue.Count != 0)
                            ;
                    }
                    // Also reachable from the reader's own completion handler; the IsComplete
                    // check in DownloadComplete keeps completion to a single raise.
                    DownloadComplete();
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager->", "ScanFolderList :: ", ex.Message);
            }
        }

        /// <summary>
        /// May run from both ReaderMang_OnDownloadCompleted and ScanFolderList. The IsComplete flag
        /// lets OnDownloadCompleted fire at most once, and never while paused (a pause holds it
        /// until resumed).
        /// WriteStatisticsInCSVFile still runs on every call, and AppendAllText appends another
        /// header block each time.
        /// </summary>
        internal void DownloadComplete()
        {
            try
            {
                // Sets the in-memory AppSettings value only; nothing here saves it to the config
                // file.
                // The settings are read-only at run time (it throws), which must not stop completion.
                try { ConfigurationManager.AppSettings["MailCount"] = Constants.m_MailCount.ToString(); } catch (Exception) { }
                // A pause while the queue drained holds the completion until resumed.
                ReadingManager.HoldWhilePaused();
                // With no subscriber the flags are not touched, so IsComplete and IsExporting stay
                // as they were.
                if (OnDownloadCompleted != null && Constants.IsPause != true)
                {
                    if (Constants.IsComplete != true)
                    {
                        // IsComplete is set before the event is raised, so a second call arriving
                        // during or after the handler skips the block.
                        Constants.IsComplete = true;
                        // Clearing IsExporting ends DeQueItems' wait for new items and lets its
                        // finally block release a non-PST writer.
                        Constants.IsExporting = false;
                        OnDownloadCompleted();
                    }

                }
                // Runs whether or not the completion event was raised, including while paused.
                WriteStatisticsInCSVFile();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager->", "DownloadComplete :: ", ex.Message);
            }
        }

        /// <summary>
        /// Appends the per-folder report to ExportReport.csv in the user folder: one header line,
        /// then one "path,success,failed" row per folder that has at least one success.
        /// </summary>
        private void WriteStatisticsInCSVFile()
        {
            try
            {
                // Nothing is written when no destination was set for this session or email was not
                // selected.
                if (!String.IsNullOrEmpty(m_DestinationPath) && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect)
                {
                    System.IO.File.AppendAllText(m_DestinationPath + @"\ExportReport.csv", " FolderPath ,Success Count, Failed Count " + Environment.NewLine);
                    foreach (string strFolder in m_DicFolderWiseSuccessCount.Keys)
                    {
                        try
                        {
                            // With PDF selected the success tally is halved by integer division,
                            // e.g. 7 becomes 3.
                            if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBPDF)
                                System.IO.File.AppendAllText(m_DestinationPath + @"\ExportReport.csv", strFolder + @"," + (m_DicFolderWiseSuccessCount[strFolder] / 2).ToString() + ",");
                            else
                                System.IO.File.AppendAllText(m_DestinationPath + @"\ExportReport.csv", strFolder + @"," + m_DicFolderWiseSuccessCount[strFolder].ToString() + ",");
                            // A folder with successes but no failures gets a 0 in the failed
                            // column. Failures in folders without any success appear only in
                            // FailedItemsExportReport.csv.
                            if (m_DicFolderWiseFailureCount.ContainsKey(strFolder))
                            {
                                System.IO.File.AppendAllText(m_DestinationPath + @"\ExportReport.csv", m_DicFolderWiseFailureCount[strFolder].ToString() + Environment.NewLine);
                            }
                            else
                            {
                                System.IO.File.AppendAllText(m_DestinationPath + @"\ExportReport.csv", "0" + Environment.NewLine);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one folder row is logged, and the remaining rows are
                            // still written.
                            MessageConst.m_ExceptionLogger.LogError("Manager->", "WriteStatisticsInCSVFile :: " + strFolder, ex.Message);
                        }
                    }
                    // The failed-items file is written only when at least one failure was
                    // recorded; each "folder,subject" row is followed by an empty line.
                    if (m_DicFolderWiseFailureDetails != null && m_DicFolderWiseFailureDetails.Count > 0)
                    {
                        System.IO.File.AppendAllText(m_DestinationPath + @"\FailedItemsExportReport.csv", "FolderPath,Subject" + Environment.NewLine);
                        foreach (string strFolder in m_DicFolderWiseFailureDetails.Keys)
                        {
                            foreach (string subject in m_DicFolderWiseFailureDetails[strFolder])
                            {
                                System.IO.File.AppendAllText(m_DestinationPath + @"\FailedItemsExportReport.csv", strFolder + "," + subject + Environment.NewLine + Environment.NewLine);
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager->", "WriteStatisticsInCSVFile :: ", ex.Message);
            }
        }

        /// <summary>
        /// Picks a folder name not yet in use and creates it. If the path is free, it is created
        /// and IsChanged stays false. Otherwise numbering starts at (2) because of the
        /// pre-increment, e.g. "u1" taken gives "u1(2)", then "u1(3)", skipping names held by files
        /// as well. No try here, so an I/O failure ends ScanFolderList through its catch.
        /// </summary>
        private static string GetNewDestPath(string f_strDestPathUser, ref bool IsChanged)
        {
            IsChanged = false;
            if (!Directory.Exists(f_strDestPathUser))
            {
                Directory.CreateDirectory(f_strDestPathUser);
            }
            else
            {
                IsChanged = true;
                int i = 1;
                string Dest = f_strDestPathUser;
                while ((Directory.Exists(Dest)) || File.Exists(Dest))
                {
                    Dest = f_strDestPathUser + "(" + ++i + ")";
                }
                f_strDestPathUser = Dest;
                Directory.CreateDirectory(f_strDestPathUser);
            }

            return f_strDestPathUser;
        }

        /// <summary>
        /// Creates Writing Manager member class Object for writing messages to Folder.
        /// </summary>
        /// <param name="p_ObjViewDTO"></param>
        /// <param name="p_strUserName"></param>
        private void CreateWriterObject(ViewDTO p_ObjViewDTO, string p_strUserName, string p_strDestPathUser, bool p_IsResume)
        {
            try
            {
                // A new writer for each run, built from the selected folders and the record's
                // email count.
                m_ObjWriterMang = new WritingManager(m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_LstSelectedFolders, m_ObjViewDTO.m_ObjCurrentRecord.EmailCount);

                //registering delegates
                RegisterWriterManagerEvents();

                WriteThreadData f_ObjWriteThreadData = new WriteThreadData();
                f_ObjWriteThreadData.m_strUserName = p_strUserName;
                f_ObjWriteThreadData.m_strDestPath = m_ObjViewDTO.m_ObjCurrentRecord.DestinationPath;
                // WriteMailbox replaces this value with GetWriterType, so the option screens
                // decide the writer's format, not the stored record.
                f_ObjWriteThreadData.m_enmExportType = checkExportType(p_ObjViewDTO);
                f_ObjWriteThreadData.isResume = p_IsResume;
                // Runs synchronously, so the writer is set up before the writer thread below
                // starts taking items.
                WriteMailbox(f_ObjWriteThreadData);
                if (m_ObjViewDTO.m_ObjCurrentRecord.IsEmailSelect)
                {
                    StartWriterThread();
                }
                // These format flags decide which tables AddCompletedRecordinDataBase fills and
                // which UID list the reader gets back.
                m_ObjFilter.f_bisRBEML = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBEML;
                m_ObjFilter.f_bisRBMBOX = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBMBOX;
                m_ObjFilter.f_bisRBMSG = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBMSG;
                m_ObjFilter.f_bisRBPST = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBPST;
                m_ObjFilter.f_bisRBPDF = p_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBPDF;
                InitIncrementalManager();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "CreateWriterObject", ex);
            }
        }

        /// <summary>
        /// Each call starts a new foreground thread, since Thread is foreground by default, and it
        /// keeps the process alive until DeQueItems returns. Only the newest thread is held in
        /// m_WriterThread.
        /// </summary>
        private void StartWriterThread()
        {
            m_WriterThread = new Thread(new ThreadStart(DeQueItems));
            m_WriterThread.Start();
        }

        /// <summary>
        /// A calendar export failure is logged so that the contact and document stages can still
        /// run.
        /// </summary>
        private void CalendarDownload(string f_strUserName, string f_strPassword, string f_strDestPathUser, bool p_bIsPst, bool p_bIsPdf)
        {
            try
            {
                m_ObjReaderMang.CreateICSFile(f_strUserName, f_strDestPathUser, p_bIsPst, p_bIsPdf);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "CalendarDownload", ex);
            }
        }        

        /// <summary>
        /// Resuming waits for the old writer thread to leave its loop (it leaves when the pause
        /// began and its queue is empty; one still writing after 30 s goes on as the writer), then
        /// clears IsPause and starts a new one, which would leave at once while IsPause is set. The
        /// reader is paused or resumed on a separate thread, so this call returns at once.
        /// </summary>
        internal void PauseDownlodProcess(bool p_IsPause)
        {
            try
            {
                // A pause never joins or starts a writer. A resume waits up to 30 000 ms for the
                // old writer; Join returns false on timeout, and then no second writer is started.
                bool l_bNewWriter = p_IsPause == false && (m_WriterThread == null || m_WriterThread.Join(30000));
                Constants.IsPause = p_IsPause;
                if (l_bNewWriter)
                    StartWriterThread();
                // The reader gets the flag as a boxed bool on its own thread. IsPause is already
                // set when this runs, so a failure here, such as a null reader, leaves the flag
                // changed and is only logged.
                Thread thread = new Thread(new ParameterizedThreadStart(m_ObjReaderMang.PauseDownloading));
                thread.Start(p_IsPause);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "PauseDownlodProcess", ex);
            }
        }

        /// <summary>
        /// A contact export failure is logged so that the document stage can still run.
        /// </summary>
        private void ContactDownload(string f_strUserName, string f_strPassword, string f_strDestPathUser, bool p_IsPst, bool p_IsPdf)
        {
            try
            {
                m_ObjReaderMang.CreateVCard(f_strUserName, f_strDestPathUser, p_IsPst, p_IsPdf);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "ContactDownload", ex);
            }
        }

        /// <summary>
        /// Document download failures are logged, and ScanFolderList goes on to completion.
        /// </summary>
        private void DocumentDownload(string f_strDestPathUser)
        {
            try
            {
                m_ObjReaderMang.DownloadDocs(f_strDestPathUser);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "DocumentDownload", ex);
            }
        }

        /// <summary>
        /// Resume path: rebuilds the reader from the state file at p_strDeserializePath, registers
        /// a fresh queue as the only entry, and runs writer creation and the scan on a
        /// BackgroundWorker, so this call returns at once.
        /// </summary>
        internal void CreateReaderObject(string p_strDeserializePath)
        {
            //new created user name 
            string p_strUserName = string.Empty;
            Queue objQueue = null;
            try
            {
                p_strUserName = m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName;
                objQueue = new Queue();
                m_ObjReaderMang = new ReadingManager(m_ObjViewDTO);
                // Replaces the shared user-to-reader table in Constants with an empty one for this
                // resume.
                Constants.m_HTUserNameNReaderObj = new Hashtable();
                RegisterReaderManagerEvents();
                // Clearing first keeps the Add below from throwing on a user who already has a
                // queue.
                m_HTUserIdNQue.Clear();
                m_ObjReaderMang.IntializeReader(p_strDeserializePath);
                InitIncrementalManager();
                m_HTUserIdNQue.Add(p_strUserName, objQueue);
                BackgroundWorker f_objBackWorker = new BackgroundWorker();
                f_objBackWorker.WorkerReportsProgress = true;
                f_objBackWorker.WorkerSupportsCancellation = true;
                f_objBackWorker.DoWork += new DoWorkEventHandler(f_objBackWorker_DoWork);
                if (!f_objBackWorker.IsBusy)
                {
                    f_objBackWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "CreateReaderObject", ex);
            }
        }

        private void InitIncrementalManager()
        {
            try
            {
                string p_strIBHPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                m_objBKPManager = new IncrementalBKPManager();
                p_strIBHPath = m_objBKPManager.CreateDatabase("Incremental", p_strIBHPath);
                m_objBKPManager.GetConnection(p_strIBHPath);
                m_objBKPManager.OpenConnection();
                m_objBKPManager.createFolderPathTable();
                m_objBKPManager.createUIDTables();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", " InitIncrementalManager ", ex);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It reuses the user and destination stored in the saved
        /// record, so no new numbered folder is created. It creates the writer in resume mode and
        /// then scans. This path never calls DownloadComplete itself; completion depends on the
        /// reader raising OnDownloadCompleted.
        /// </summary>
        private void f_objBackWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Constants.IsExporting = true;
                Constants.IsPause = false;
                string p_strUserName = m_ObjViewDTO.m_ObjCurrentRecord.UserName;
                string p_strDestPathUser = m_ObjViewDTO.m_ObjCurrentRecord.DestinationPath;
                m_DestinationPath = p_strDestPathUser;
                CreateWriterObject(m_ObjViewDTO, p_strUserName, p_strDestPathUser, true);
                m_ObjReaderMang.ScanFolderItems();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "f_objBackWorker_DoWork", ex);
            }
        }

        /// <summary>
        /// Downloads the selected folders one at a time on the calling thread, telling the screens
        /// as each one starts and finishes.
        /// </summary>
        private void FolderwiseDownload(List<TORTEZA.SysMessagingItems.Folder> p_ObjFolderList, string f_strUserName, Filter f_ObjFilter)
        {
            try
            {
                if (!Constants.IsPause)
                {
                    for (int i = 0; i < p_ObjFolderList.Count; i++)
                    {
                        Folder p_ObjItem = null;
                        try
                        {
                            p_ObjItem = p_ObjFolderList[i];
                            int iErrorCode = 0;
                            // A pause between two folders holds the next one.
                            ReadingManager.HoldWhilePaused();
                            if (!Constants.IsPause)
                            {

                                // In the demo version, once m_MailCount reaches 100 (e.g. 100 or
                                // more), each remaining folder is reported finished without
                                // downloading; iErrorCode is still 0 at that point, so the error
                                // check passes.
                                if (Constants.IsDemoVersion && !(Constants.m_MailCount < 100))
                                {
                                    if (OnDownloadFolder != null && !Constants.IsPause &&
                                        !(iErrorCode == (int)ErrorCode_Messages.NETWORK_NOT_AVAILABLE || iErrorCode == (int)ErrorCode_Messages.LOGIN_FAILED))
                                        OnDownloadFolder();
                                    continue;
                                }
                                if (OnCurrentFolder != null)
                                    OnCurrentFolder(p_ObjItem.m_strFolderName);
                                // Blocks until the reader has fetched this folder's items; those
                                // items come back through OnItemFound into the queue.
                                m_ObjReaderMang.GetFolderItems(f_strUserName, p_ObjItem.m_objFolderID, f_ObjFilter);
                                if (Constants.IsLogOut)
                                    break;
                                while (Constants.IsPause)
                                {
                                    if (Constants.IsLogOut)
                                        break;
                                }
                                // Read after the folder is done, so it reflects this folder's
                                // download.
                                iErrorCode = m_ObjReaderMang.GetLastErrorCode();
                                // NETWORK_NOT_AVAILABLE and LOGIN_FAILED are not counted as a finished folder;
                                // they are only logged.
                                if (OnDownloadFolder != null && !Constants.IsPause &&
                                    !(iErrorCode == (int)ErrorCode_Messages.NETWORK_NOT_AVAILABLE || iErrorCode == (int)ErrorCode_Messages.LOGIN_FAILED))
                                    OnDownloadFolder();
                                else
                                    MessageConst.m_ExceptionLogger.LogError("Manager", "FolderwiseDownload::" + p_ObjItem.m_strFolderName + ":: ErroCode :: ", iErrorCode.ToString());
                            }
                            else
                            {
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure in one folder is logged, and the loop moves on to the next
                            // one.
                            MessageConst.m_ExceptionLogger.LogError("Manager", "FolderwiseDownload::foreach :: ", ex);
                        }
                        if (Constants.IsLogOut)
                            break;
                    }
                    // Server mails are deleted only after the folder loop and only when no pause
                    // is pending.
                    if ((f_ObjFilter.f_bIsDeleteAfterDownload) && !Constants.IsPause)
                        m_ObjReaderMang.DeleteServerMails();
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "FolderwiseDownload", ex);
            }
        }

        /// <summary>
        /// Clears IsExporting, saves the stopped reader, waits for the writer, and copies the
        /// per-category resume markers into p_CurrentHistory, so a later resume can continue where
        /// this run stopped.
        /// </summary>
        internal string getSerializePath(string p_strUserName, ref History p_CurrentHistory)
        {
            string strDeserializeFilePath = string.Empty;
            try
            {
                Constants.IsExporting = false;
                // The reader writes its stopped state and returns the file path that
                // CreateReaderObject later takes for the resume.
                strDeserializeFilePath = m_ObjReaderMang.getSerializePath(p_strUserName);
                // Every mail the stopped reader handed on is written and counted before the caller
                // keeps the counts: the writer drains the queue (one left by a pause is started
                // again) and is waited for.
                if ((m_WriterThread == null || m_WriterThread.Join(30000)) && f_ObjQue != null && f_ObjQue.Count > 0)
                    StartWriterThread();
                // Each Join can block for up to 30 000 ms, so this call may wait about a minute in
                // total before the markers are copied.
                if (m_WriterThread != null)
                    m_WriterThread.Join(30000);
                // These markers are the "COMPLETED" and "Complete" values ScanFolderList set for
                // finished stages.
                p_CurrentHistory.LastEmailID = m_ObjViewDTO.m_ObjCurrentRecord.LastEmailID;
                p_CurrentHistory.LastContactID = m_ObjViewDTO.m_ObjCurrentRecord.LastContactID;
                p_CurrentHistory.LastCalendarID = m_ObjViewDTO.m_ObjCurrentRecord.LastCalendarID;
                p_CurrentHistory.LastDocumentID = m_ObjViewDTO.m_ObjCurrentRecord.LastDocumentID;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "getSerializePath", ex);
            }
            return strDeserializeFilePath;
        }

        /// <summary>
        /// Called directly, so it runs on the caller's thread. The reader logs in with the confirm
        /// option set to true, and the user's queue is registered before Scan so that items found
        /// during the scan can be queued.
        /// </summary>
        internal void ReadMaibox(object p_ObjThreadData)
        {
            //store username and password
            string p_strUserName = string.Empty;
            string p_strPassWord = string.Empty;
            //thread-safe Queue
            Queue objQueue = null;
            bool p_OptionConfirm = true;
            try
            {
                //creating new queue for user and adding to hashconatiner
                objQueue = new Queue();
                //Read Viewdto from thread start object obj.
                ReadThreadData f_ReadThreadData = (ReadThreadData)p_ObjThreadData;
                p_strUserName = f_ReadThreadData.m_strUserName;
                p_strPassWord = f_ReadThreadData.m_strPassWord;
                m_ObjReaderMang.IntializeReader(p_strUserName, p_strPassWord, p_OptionConfirm);

                // Hashtable.Add throws ArgumentException if the user already has a queue; that is
                // logged and Scan is skipped. ResetUserQueue clears the table to allow a new
                // login.
                m_HTUserIdNQue.Add(p_strUserName, objQueue);
                m_ObjReaderMang.Scan(p_strUserName);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "ReadMaibox", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", "ReadMaibox", ex.StackTrace);
            }
        }

        internal void WriteMailbox(object p_ObjWriteThreadData)
        {
            WriteThreadData f_ObjWriteThreadData = null;
            string p_strUserName = string.Empty;
            string p_strDestPathUser = string.Empty;
            // Evaluated outside the try, so an exception here reaches the caller. The chosen
            // format is stored in the record and later read by checkExportType and by DeQueItems'
            // release check.
            ExportType enmExportType = GetWriterType();
            m_ObjViewDTO.m_ObjCurrentRecord.ExportType = (int)enmExportType;
            string l_strDestinationPath = string.Empty;
            try
            {
                f_ObjWriteThreadData = (WriteThreadData)p_ObjWriteThreadData;
                f_ObjWriteThreadData.m_enmExportType = enmExportType;
                p_strUserName = f_ObjWriteThreadData.m_strUserName;
                p_strDestPathUser = f_ObjWriteThreadData.m_strDestPath;
                m_ObjWriterMang.m_isResume = f_ObjWriteThreadData.isResume;
                l_strDestinationPath = p_strDestPathUser;

                // PST needs an initialized writer only when email, calendar or contact is
                // selected. MSG, MBOX and PDF are initialized in all cases, and EML is not
                // initialized here.
                if ((enmExportType == ExportType.PST) && ((m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect == true)
                 || (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect == true) || (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect == true)))
                {
                    m_ObjWriterMang.IntializeWriter(l_strDestinationPath, GetWriterType(), p_strUserName, p_strDestPathUser);
                }
                else if ((enmExportType == ExportType.MSG) || (enmExportType == ExportType.MBOX) || (enmExportType == ExportType.PDF))
                {
                    m_ObjWriterMang.IntializeWriter(l_strDestinationPath, GetWriterType(), p_strUserName, p_strDestPathUser);
                }

            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "WriteMailbox", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", "WriteMailbox", ex.StackTrace);
            }
        }

        /// <summary>
        /// Picks one writer format in the priority PST, MSG, MBOX, PDF, with EML as the fallback;
        /// e.g. PST and PDF both selected gives PST.
        /// </summary>
        private ExportType GetWriterType()
        {
            try
            {
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBPST)
                {
                    return ExportType.PST;
                }
                else if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBMSG)
                {
                    return ExportType.MSG;
                }
                else if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBMBOX)
                {
                    return ExportType.MBOX;
                }
                else if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisRBPDF)
                {
                    return ExportType.PDF;
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "GetWriterType", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", "GetWriterType", ex.StackTrace);
            }
            return ExportType.EML;
        }

        /// <summary>
        /// Writer loop, run on its own thread. It drains this user's queue into the writing
        /// manager, polling every 500 ms while the queue is empty and an export is running. It
        /// stops once the demo limit of 100 mails is reached, or on logout or when the export is
        /// complete or paused and the queue is empty.
        /// </summary>
        internal void DeQueItems()
        {
            //user name
            string p_strUserName = string.Empty;
            string f_strDestPathUser = string.Empty;
            string strDestination = string.Empty;
            object f_ItemObj = null;
            try
            {
                // This event is never set, so WaitOne(500) works as a 500 ms sleep between checks
                // of an empty queue.
                ManualResetEvent hadLookedAtFirstCharManually = new ManualResetEvent(false);
                p_strUserName = m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName;
                f_strDestPathUser = m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_strDestPath;
                strDestination = f_strDestPathUser;
                // The queue is looked up once at start and kept in f_ObjQue for the whole loop, so
                // the drain waits elsewhere see the queue this thread writes from.
                if (m_HTUserIdNQue.ContainsKey(p_strUserName))
                    f_ObjQue = (Queue)m_HTUserIdNQue[p_strUserName];
                while (true)
                {
                    try
                    {
                        if (Constants.IsDemoVersion && !(Constants.m_MailCount < 100))
                        {
                            break;
                        }
                        // Waits only while an export is running; once IsExporting is cleared, an
                        // empty queue moves straight to the exit checks below.
                        while ((f_ObjQue != null) && f_ObjQue.Count == 0 && (Constants.IsExporting == true))
                        {
                            if (Constants.IsDemoVersion && !(Constants.m_MailCount < 100))
                            {
                                break;
                            }
                            if (Constants.IsLogOut)
                                break;
                            hadLookedAtFirstCharManually.WaitOne(500);
                        }
                        // Peek rather than Dequeue, so the item stays in the queue while the
                        // writer handles it.
                        lock (m_HTUserIdNQue)
                        {
                            if (f_ObjQue.Count > 0)
                                f_ItemObj = f_ObjQue.Peek();
                        }
                        // On logout the queue is still written out, as the reader's saved state
                        // counts those mails as done.
                        if (Constants.IsLogOut && f_ItemObj == null)
                            break;
                        // Taken off the queue once written, so the drain waits see it empty only
                        // when every item is written and counted.
                        if (f_ItemObj != null)
                        {
                            // Written outside the lock, so the reader can keep queuing new items
                            // during a slow export.
                            m_ObjWriterMang.AddItem(f_ItemObj, f_strDestPathUser);
                            lock (m_HTUserIdNQue)
                                f_ObjQue.Dequeue();
                        }
                        // Leaves once completion or a pause has been signalled and nothing is left
                        // to write; a new writer thread is started on resume.
                        if ((Constants.IsComplete == true || Constants.IsPause) && f_ObjQue.Count == 0)
                        {
                            break;
                        }
                        // Cleared so the next pass peeks again and does not write the same item
                        // twice.
                        if (f_ItemObj != null)
                            f_ItemObj = null;
                    }
                    catch (Exception ex)
                    {
                        MessageConst.m_ExceptionLogger.LogError("Manager", "DeQueItems", ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("Manager", "DeQueItems", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Manager", "DeQueItems", ex.StackTrace);
            }
            finally
            {
                if (f_ItemObj != null)
                    f_ItemObj = null;
                // The writer is released only when the export has ended without a pause and the
                // format is not PST.
                if (Constants.IsExporting == false && m_ObjViewDTO.m_ObjCurrentRecord.ExportType != (int)ExportType.PST)
                {
                    if (Constants.IsPause == false)
                        m_ObjWriterMang.ReleaseWriter();
                }
            }
        }

        /// <summary>
        /// Drops every user's queue, so the next ReadMaibox can add one for the same user. A
        /// running writer thread keeps its own reference in f_ObjQue.
        /// </summary>
        internal void ResetUserQueue()
        {
            m_HTUserIdNQue.Clear();
        }

        /// <summary>
        /// Drops the handlers of the screens at logout, so that a screen of the last session (a
        /// progress screen with its completion message) does not answer the next backup; the
        /// screens of the next login subscribe anew.
        /// </summary>
        internal void ResetScreenEvents()
        {
            // Only this class's own events are cleared; the handlers wired to the reader and
            // writer stay in place.
            OnFolderFound = null;
            OnItemFound = null;
            OnCurrentFolder = null;
            OnDownloadFolder = null;
            OnDownloadCompleted = null;
            OnUpdateStatus = null;
            eFileNameChanged = null;
            eUpdateDestPath = null;
        }

        #region Delegates
        /// <summary>
        /// Signatures of the screen events. The object parameters carry what the handlers pass on,
        /// such as a Folder, a folder name or an EntryFound.
        /// </summary>
        internal delegate void FolderFound(Object p_ItemObj);
        internal delegate void ItemFound(Object p_objEntry);
        internal delegate void CurrentDownloadFolder(Object p_objEntry);
        internal delegate void DownloadFolder();
        internal delegate void DownloadCompleted();
        internal delegate void UpdateStatus(string p_DownloadStatus);
        internal delegate void FileNameChanged(ExportFileInfo p_ObjExportInfo);
        internal delegate void UpdateDestPath(string p_strChangedDestPath);
        #endregion
    }
}
