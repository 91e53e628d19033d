using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Threading;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2.ICloudReader;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.WebMailReader
{
    /// <summary>
    /// The cloud reader of WebMailReader.dll: lists the folders of an IMAP mailbox and downloads
    /// the mails of a folder as .eml files through EmailEngine2, handing each on as a Mail.
    /// </summary>
    internal class WebMailCloudReader : ICloudReaderExtended
    {
        #region Variables
        private const string CLASS_NAME = "WebMailCloudReader";
        /// <summary>Mails a demo version hands on in all.</summary>
        private const int DEMO_MAIL_LIMIT = 100;

        public event FolderFound eGetFolder;
        public event MailFound eGetMail;
        public event FolderItemsCompletion eFolderItemsCompletion;
        public event SetLastErrorCode eveSetLastErrorCode;
        public event GetDownloadedUIDListForFolder eGetDownloadedUIDListForFolder;

        private ReaderState m_objState;
        private EmailEngine2 m_objEngine;
        private bool m_bResume;
        private volatile bool m_bStopProcess;
        private volatile bool m_bLogOut;
        private ErrorCode_Messages m_LastErrorCode;
        /// <summary>Held by GetFolderItems, so Serialize waits for a download to end.</summary>
        private readonly object m_objBusy = new object();

        // The folder being downloaded.
        private CloudGetParams m_objGetParams;
        private HashSet<string> m_objHandledUIDs;
        private List<string> m_objPreviousUIDs;
        private uint m_uiFolderMailCount;

        /// <summary>What Serialize writes and a resumed reader starts from.</summary>
        [Serializable]
        private class ReaderState
        {
            public Guid ReaderGuid = Guid.NewGuid();
            public string HostName;
            public int PortNumber;
            public string UserName;
            public string Password;
            public string DestinationPath;
            public int DemoDownloadCount;
            public string Separator = "/";
            /// <summary>"folderID|uid" of the mails handed on.</summary>
            public HashSet<string> DownloadedIDs = new HashSet<string>();
            /// <summary>"folderID|uid" of the mails given up after retries.</summary>
            public HashSet<string> SkipIDs = new HashSet<string>();
            public Dictionary<string, Mail> SkippedMails = new Dictionary<string, Mail>();
            /// <summary>UIDs to delete on the server, by folder.</summary>
            public Dictionary<string, List<string>> DeleteUIDs = new Dictionary<string, List<string>>();
        }
        #endregion

        #region Constructor
        /// <summary>
        /// A reader for the account in p_objCreateParam (a CreateCloudParams), or one resumed from
        /// the state file m_strDeSerialiseFilePath when that is given.
        /// </summary>
        internal WebMailCloudReader(CreateParam p_objCreateParam)
        {
            CreateCloudParams objCloudParams = p_objCreateParam as CreateCloudParams;
            if (!string.IsNullOrEmpty(p_objCreateParam.m_strDeSerialiseFilePath) && File.Exists(p_objCreateParam.m_strDeSerialiseFilePath))
            {
                using (FileStream objStream = File.OpenRead(p_objCreateParam.m_strDeSerialiseFilePath))
                    m_objState = (ReaderState)new DataContractSerializer(typeof(ReaderState)).ReadObject(objStream);
                m_bResume = true;
            }
            else
            {
                m_objState = new ReaderState();
                if (objCloudParams != null)
                {
                    m_objState.HostName = objCloudParams.HostName;
                    m_objState.PortNumber = objCloudParams.PortNumber;
                    m_objState.UserName = objCloudParams.UserName;
                    m_objState.Password = objCloudParams.Password;
                }
            }
            if (!string.IsNullOrEmpty(p_objCreateParam.m_strDestinationPath))
                m_objState.DestinationPath = p_objCreateParam.m_strDestinationPath;
            if (string.IsNullOrEmpty(m_objState.DestinationPath))
                m_objState.DestinationPath = Path.Combine(Path.GetTempPath(), "WebMailReader");

            m_objEngine = new EmailEngine2();
            m_objEngine.hostName = m_objState.HostName;
            m_objEngine.PortNumber = m_objState.PortNumber;
            m_objEngine.m_sUserName = m_objState.UserName;
            m_objEngine.m_sPassword = m_objState.Password;
            m_objEngine.m_MailBoxID = m_objState.UserName;
            m_objEngine.m_MailboxReaderID = m_objState.ReaderGuid.ToString();
            m_objEngine.m_bDemoVersion = p_objCreateParam.m_IsDemoVersion;

            m_objEngine.eve_CheckPreviousMailDownload += Engine_CheckPreviousMailDownload;
            m_objEngine.eve_AddSkipMailID += Engine_AddSkipMailID;
            m_objEngine.eve_CheckSkipMailID += Engine_CheckSkipMailID;
            m_objEngine.eve_GetSysEmail += Engine_GetSysEmail;
            m_objEngine.eve_SetInvlidID += Engine_SetInvlidID;
            // StopProcess holds the download at the next mail (asked every 200 ms) until Reset
            // goes on or LOGOUT ends it.
            m_objEngine.eve_CheckPauseStatus += delegate () { if (m_bStopProcess) Thread.Sleep(200); return m_bStopProcess; };
            m_objEngine.eve_CheckLogout += delegate () { return m_bLogOut; };
            m_objEngine.eve_AddUidInvalidList += Engine_AddUidInvalidList;
            m_objEngine.eve_CheckForConnection += delegate (int p_iErrorCode)
            {
                if (eveSetLastErrorCode != null)
                    eveSetLastErrorCode(p_iErrorCode);
            };
        }
        #endregion

        #region ICloudReader
        public Guid m_ReaderGuid
        {
            get { return m_objState.ReaderGuid; }
        }

        public Guid GetReaderGuid()
        {
            return m_objState.ReaderGuid;
        }

        /// <summary>
        /// Logs in and raises eGetFolder with a Folder for each selectable folder. A failed login
        /// leaves LOGIN_FAILED, a failed connection CONNECTION_STATE_ERROR.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Scan(DownloadParams p_objDownloadParams)
        {
            try
            {
                Dictionary<string, int> objMailboxes = new Dictionary<string, int>();
                string strSeparator;
                if (!m_objEngine.ListMailboxes(objMailboxes, out strSeparator))
                {
                    m_LastErrorCode = m_objEngine.LastError;
                    return;
                }
                m_objState.Separator = strSeparator;
                foreach (KeyValuePair<string, int> objMailbox in objMailboxes)
                {
                    int iParentEnd = objMailbox.Key.LastIndexOf(strSeparator, StringComparison.Ordinal);
                    Folder objFolder = new Folder();
                    objFolder.m_objFolderID = GetFolderID(objMailbox.Key);
                    objFolder.m_strFolderName = iParentEnd < 0 ? objMailbox.Key : objMailbox.Key.Substring(iParentEnd + strSeparator.Length);
                    objFolder.m_parentFolderID = iParentEnd < 0 ? string.Empty : objMailbox.Key.Substring(0, iParentEnd);
                    objFolder.m_folderPath = GetFolderPath(objMailbox.Key);
                    objFolder.m_strMailboxName = m_objState.UserName;
                    objFolder.m_FolderType = FolderType.FOLDER_GENERIC;
                    objFolder.FolderItemCount = objMailbox.Value;
                    if (eGetFolder != null)
                        eGetFolder(objFolder);
                }
                m_LastErrorCode = ErrorCode_Messages.TASK_COMPLETED;
            }
            catch (Exception ex)
            {
                m_LastErrorCode = ErrorCode_Messages.CONNECTION_STATE_ERROR;
                EmailEngine2.m_objLogFile.LogError(CLASS_NAME, "Scan", ex);
            }
        }

        /// <summary>
        /// Downloads the mails of the folder (its ID is the IMAP name) that were not handed on
        /// before, within the date filter and the demo limit. The folder is done (TASK_COMPLETED,
        /// eFolderItemsCompletion) when every mail was dealt with; a demo stop gives DEMO_COMPLETED,
        /// LOGOUT (until Reset) StopProcessExplicit, a lost connection CONNECTION_STATE_ERROR.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetFolderItems(CloudGetParams p_objGetParams, FolderID p_objFolderID)
        {
            Monitor.Enter(m_objBusy);
            try
            {
                m_LastErrorCode = ErrorCode_Messages.NO_ERROR;
                m_objEngine.m_bDemoComplete = m_objEngine.m_bDemoVersion && m_objState.DemoDownloadCount >= DEMO_MAIL_LIMIT;
                if (m_objEngine.m_bDemoComplete)
                {
                    m_LastErrorCode = ErrorCode_Messages.DEMO_COMPLETED;
                    return;
                }

                m_objEngine.m_ThrottleValueList = p_objGetParams.IsUseTimeSloatThrottleList ? p_objGetParams.ThrottleValueList : null;
                string strFolder = p_objFolderID.m_strFolderID;
                Dictionary<string, string> objMails = m_objEngine.GetMailFlags(strFolder);
                if (objMails == null)
                {
                    m_LastErrorCode = m_objEngine.LastError;
                    return;
                }

                m_objGetParams = p_objGetParams;
                m_objHandledUIDs = new HashSet<string>();
                m_uiFolderMailCount = 0;
                m_objPreviousUIDs = GetPreviousUIDs(strFolder);

                if (objMails.Count > 0)
                {
                    ThreadData objThreadData = new ThreadData();
                    objThreadData._Params = new ReceiveResponseParams();
                    objThreadData.folderId = GetFolderID(strFolder);
                    objThreadData.folderName = EmailEngine2.GetImapFolderName(strFolder);
                    objThreadData.folderPath = GetFolderPath(strFolder);
                    objThreadData.destinationPath = m_objState.DestinationPath;
                    objThreadData.downLoadParams = p_objGetParams;
                    objThreadData.mailIDDictionary = objMails;
                    objThreadData.ResumeDownload = m_bResume;

                    m_objEngine.LastError = ErrorCode_Messages.NO_ERROR;
                    m_objEngine.iterateMailIDList(objThreadData);
                }

                bool bAllHandled = m_objHandledUIDs.Count >= objMails.Count;
                if (m_objEngine.m_bDemoComplete)
                    m_LastErrorCode = ErrorCode_Messages.DEMO_COMPLETED;
                else if (m_bLogOut)
                    m_LastErrorCode = ErrorCode_Messages.StopProcessExplicit;
                else if (m_objEngine.LastError == ErrorCode_Messages.LOGIN_FAILED)
                    m_LastErrorCode = ErrorCode_Messages.LOGIN_FAILED;
                else
                    m_LastErrorCode = bAllHandled ? ErrorCode_Messages.TASK_COMPLETED : ErrorCode_Messages.CONNECTION_STATE_ERROR;

                if (bAllHandled && m_LastErrorCode == ErrorCode_Messages.TASK_COMPLETED && eFolderItemsCompletion != null)
                {
                    ClsFolderCompletion objCompletion = new ClsFolderCompletion();
                    objCompletion.m_objFolderID = p_objFolderID;
                    objCompletion.m_uiFolderItemsCnt = m_uiFolderMailCount;
                    eFolderItemsCompletion(objCompletion);
                }
            }
            catch (Exception ex)
            {
                m_LastErrorCode = ErrorCode_Messages.CONNECTION_STATE_ERROR;
                EmailEngine2.m_objLogFile.LogError(CLASS_NAME, "GetFolderItems", ex);
            }
            finally
            {
                Monitor.Exit(m_objBusy);
            }
        }

        public int GetLastErrorCode(out string p_strErrorMessage)
        {
            p_strErrorMessage = m_LastErrorCode.ToString();
            return (int)m_LastErrorCode;
        }

        public void Reset()
        {
            m_bStopProcess = false;
            m_bLogOut = false;
        }

        /// <summary>
        /// Pauses: a download in progress waits before its next mail until Reset or LOGOUT.
        /// </summary>
        public void StopProcess()
        {
            m_bStopProcess = true;
        }

        /// <summary>
        /// Ends a download in progress; each download logs in on its own, so no session stays open.
        /// </summary>
        public void LOGOUT()
        {
            m_bLogOut = true;
        }

        /// <summary>
        /// Writes the account, the reader ID, the demo count and the lists of handed-on, skipped
        /// and to-be-deleted mails to p_strFilePath (the password too, so a resume can log in).
        /// A download in progress (told to end by LOGOUT) is waited for up to 30 s, so the lists
        /// hold every mail it handed on.
        /// </summary>
        public void Serialize(string p_strFilePath)
        {
            bool bIdle = Monitor.TryEnter(m_objBusy, 30000);
            try
            {
                using (FileStream objStream = File.Create(p_strFilePath))
                    new DataContractSerializer(typeof(ReaderState)).WriteObject(objStream, m_objState);
            }
            catch (Exception ex)
            {
                EmailEngine2.m_objLogFile.LogError(CLASS_NAME, "Serialize", ex);
            }
            finally
            {
                if (bIdle)
                    Monitor.Exit(m_objBusy);
            }
        }

        public void SetDemoDownloadCount(int p_iCount)
        {
            m_objState.DemoDownloadCount = p_iCount;
        }

        public ArrayList GetSkippedMailList()
        {
            return new ArrayList(m_objState.SkippedMails.Values);
        }

        /// <summary>
        /// Deletes on the server the mails handed on while IsDeleteTheServerMails was set; a folder
        /// whose delete fails stays listed for the next call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteServerMails()
        {
            try
            {
                foreach (KeyValuePair<string, List<string>> objFolder in m_objState.DeleteUIDs.ToList())
                {
                    if (m_objEngine.DeleteMails(objFolder.Key, objFolder.Value))
                        m_objState.DeleteUIDs.Remove(objFolder.Key);
                }
            }
            catch (Exception ex)
            {
                EmailEngine2.m_objLogFile.LogError(CLASS_NAME, "DeleteServerMails", ex);
            }
        }
        #endregion

        #region Engine events
        private bool Engine_CheckPreviousMailDownload(string p_strID, string p_strFolderID)
        {
            string strUid = GetUid(MailID.GetMailIDObject(p_strID).m_strMailID);
            return m_objState.DownloadedIDs.Contains(p_strFolderID + "|" + strUid)
                || (m_objPreviousUIDs != null && m_objPreviousUIDs.Contains(strUid));
        }

        private bool Engine_AddSkipMailID(string p_strUid, string p_strFolderID)
        {
            m_objState.SkipIDs.Add(p_strFolderID + "|" + p_strUid);
            AddSkippedMail(new MailID(m_objEngine.m_MailboxReaderID, m_objEngine.m_MailBoxID, p_strFolderID, p_strUid), null, null);
            return true;
        }

        /// <summary>Called once for each UID the download loop reaches; true skips it.</summary>
        private bool Engine_CheckSkipMailID(string p_strUid, string p_strFolderID)
        {
            m_objHandledUIDs.Add(p_strUid);
            return m_objState.SkipIDs.Contains(p_strFolderID + "|" + p_strUid);
        }

        /// <summary>
        /// Hands the mail on and returns whether the demo limit is now reached.
        /// </summary>
        private bool Engine_GetSysEmail(Mail p_objMail, MailID p_objMailID, MailEntry p_objMailEntry)
        {
            string strFolderID = p_objMailID.m_objFolderID.m_strFolderID;
            if (m_objGetParams.IsCalculateMD5)
            {
                using (MD5 objMD5 = MD5.Create())
                    p_objMail.MD5 = BitConverter.ToString(objMD5.ComputeHash(File.ReadAllBytes(p_objMailEntry.EmlFileName))).Replace("-", "").ToLower();
            }
            m_objState.DownloadedIDs.Add(strFolderID + "|" + p_objMailEntry.Mail_Uid);
            if (m_objGetParams.IsDeleteTheServerMails)
            {
                if (!m_objState.DeleteUIDs.ContainsKey(strFolderID))
                    m_objState.DeleteUIDs.Add(strFolderID, new List<string>());
                m_objState.DeleteUIDs[strFolderID].Add(p_objMailEntry.Mail_Uid);
            }
            m_uiFolderMailCount++;
            if (eGetMail != null)
                eGetMail(p_objMail);
            m_objState.DemoDownloadCount++;
            return m_objEngine.m_bDemoVersion && m_objState.DemoDownloadCount >= DEMO_MAIL_LIMIT;
        }

        private void Engine_SetInvlidID(string p_strID, bool p_bIsRemove, ImproperMailInfo p_objMailInfo)
        {
            MailID objMailID = MailID.GetMailIDObject(p_strID);
            if (p_bIsRemove)
                m_objState.SkippedMails.Remove(objMailID.m_objFolderID.m_strFolderID + "|" + GetUid(objMailID.m_strMailID));
            else
                AddSkippedMail(objMailID, p_objMailInfo.Subject, p_objMailInfo.FolderPath);
        }

        private void Engine_AddUidInvalidList(string p_strFolderName, FolderID p_objFolderID, string p_strEmlFileName, MailID p_objMailID, string p_strUid)
        {
            AddSkippedMail(p_objMailID ?? new MailID(m_objEngine.m_MailboxReaderID, m_objEngine.m_MailBoxID, p_objFolderID.m_strFolderID, p_strUid), null, null);
        }
        #endregion

        #region Helpers
        private void AddSkippedMail(MailID p_objMailID, string p_strSubject, string p_strFolderPath)
        {
            Mail objMail = new Mail();
            objMail.m_objMailID = p_objMailID;
            objMail.Subject = p_strSubject;
            objMail.m_strFolderPath = p_strFolderPath ?? GetFolderPath(p_objMailID.m_objFolderID.m_strFolderID);
            m_objState.SkippedMails[p_objMailID.m_objFolderID.m_strFolderID + "|" + GetUid(p_objMailID.m_strMailID)] = objMail;
        }

        /// <summary>The UID of a mail ID "uid-1" / "uid-0" (read / unread).</summary>
        private static string GetUid(string p_strMailID)
        {
            int iDash = p_strMailID.LastIndexOf('-');
            return iDash < 0 ? p_strMailID : p_strMailID.Substring(0, iDash);
        }

        private FolderID GetFolderID(string p_strFolderName)
        {
            FolderID objFolderID = new FolderID();
            objFolderID.m_strFolderID = p_strFolderName;
            objFolderID.m_objMailboxId = new MailboxID();
            objFolderID.m_objMailboxId.m_strMailboxID = m_objState.UserName;
            objFolderID.m_objMailboxId.m_strReaderID = m_objState.ReaderGuid.ToString();
            return objFolderID;
        }

        /// <summary>"\" and the IMAP name with its parts joined by '\', e.g. "\[Gmail]\Sent Mail".</summary>
        private string GetFolderPath(string p_strFolderName)
        {
            return "\\" + p_strFolderName.Replace(m_objState.Separator, "\\");
        }

        /// <summary>
        /// The UIDs the host saved from this folder before (incremental backup), asked for by the
        /// folder path as the host stores it: without "\[Gmail]" and the outer '\'.
        /// </summary>
        private List<string> GetPreviousUIDs(string p_strFolderName)
        {
            if (eGetDownloadedUIDListForFolder == null)
                return null;
            string strPath = GetFolderPath(p_strFolderName).Replace("\\[Gmail]", "").Trim('\\');
            Dictionary<string, List<string>> objList = eGetDownloadedUIDListForFolder(strPath);
            return objList != null && objList.ContainsKey(strPath) ? objList[strPath] : null;
        }
        #endregion
    }
}
