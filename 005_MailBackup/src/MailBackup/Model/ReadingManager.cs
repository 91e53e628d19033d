/*
 * Holds the state of one backup run and passes reader callbacks on to the rest of the application
 * as events. The constructor seeds the static item counters and the shared mail count from the
 * current record, calls LoadTheReaderDLLFromXML, and subscribes to the quota-check event. Readers
 * are kept per user name in m_HTUserNameNReaderObj. Stop, pause and resume act on the reader
 * stored for the user and on the process-wide Constants.IsPause and Constants.IsExporting flags.
 * Connectivity is probed by a DNS lookup, and names are stripped of file-name characters before
 * use in a PST.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Threading;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2.ICloudReader;
using TORTEZA.SysMessagingItems;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v2;
using MailBackup.Common;
using LicenseModule.Classes;

namespace MailBackup.Model
{
    internal partial class ReadingManager
    {
        #region Globle Variables 
            private string m_StrSerializePath = string.Empty;
            /// <summary>
            /// Maps a user name to its reader object. PauseDownloading casts each stored value to
            /// ICloudReaderExtended, so any other value type would throw there and the error would
            /// only be logged.
            /// </summary>
            internal Hashtable m_HTUserNameNReaderObj = null;
            private DownloadParams m_ObjDownloadParam = null;
            /// <summary>
            /// Set to true by stop only after the reader's StopProcess returns, and cleared again
            /// when downloading resumes.
            /// </summary>
            private bool m_bStopExplicitly = false;
            private Hashtable m_objReaderDLLList = null;
            private ViewDTO m_ObjViewDTO = null;
            private ArrayList m_ArrDocumentEntry = null;
            private ArrayList m_ArrContactEntry = null;
            private ArrayList m_ArrCalenderEntry = null;
            private string m_strDownloadFolder = string.Empty;
            private DriveService m_ObjDriveService = null;
            private CloudGetParams m_ObjCloudGetParams = null;
            private int CurrentUserID;
            /// <summary>
            /// These counters are static, so all instances share them, and each new ReadingManager
            /// overwrites them with the counts of its current record.
            /// </summary>
            private static int DocumentCounter = 0;
            private static int ContactCounter = 0;
            private static int CalendarCounter = 0;
            private static bool IsPrevReading;
            private int m_TotalDocsCount = 0;
            private Folder m_ContactFolder = null;
            private Folder m_CalendarFolder = null;
            private UserCredential m_UserCredentials = null;
            private int m_ThreadCNT = 0;
            private int m_iErrorCode = 0;
            public ContactItem objContactItem;
            public AppointmentItem objAppointmentItem;
            /// <summary>
            /// Created unsignaled. A resume sets it for about one second and then resets it, so
            /// only threads waiting on it during that window are released.
            /// </summary>
            ManualResetEvent PauseManResetEve = new ManualResetEvent(false);
            ManualResetEvent m_DriveManReset = null;
            public Activate objActivate = null;

            /// <summary>
            /// Static and public. While it stays true, later instances skip the quota-event
            /// subscription in the constructor, so only the first instance's CheckedQouta handler
            /// is attached.
            /// </summary>
            public static bool check = false;

            public event Status OnStatus;
            public event OnInvalidLogin OnLoginFailed;
            internal event ItemFound OnItemFound;
            internal event FolderObjectFound OnFolderObjectFound;
            internal event OtherItemFound OnOtherItemFound;
            internal event OnUpdatePstFolder OnUpdatePstFolders;
            internal event OnUpdatePstItem OnUpdatePstItems;
            internal event CurrDownloadFolder OnCurrentFolder;
            internal event AfterDownloadFolder OnAfterDownloadFolder;
            internal event DownloadCompleted OnDownloadCompleted;
            internal event GetDownloadedUIDListForFolderPath eGetDownloadedUIDListForFolder;

            object tmpLockObj = new object();
            private string m_CalendarEntryID = null;

        private List<string> m_DocumentIDList = new List<string>();
        private List<string> m_CalendarEventIDList = new List<string>();
        private List<string> m_ContactIDList = new List<string>();
   
            private List<string[]> m_ChangeDocPaths = new List<string[]>();

            DataTable m_SkipDocTable = new DataTable();

            TORTEZA.Reader.Reader2.ICloudReader.ErrorCode_Messages LastErrorCode;

            HttpWebRequest m_Request = null;
            HttpWebResponse m_Response = null;
            Stream m_sourceStream = null;

            private Dictionary<string, int> m_DictExportedDocs = new Dictionary<string, int>();
            private List<string> m_ExportFailedDocs = new List<string>();
            private List<Google.Contacts.Contact> m_ExportFailedContacts = new List<Google.Contacts.Contact>();
            private int m_TotalContacts = 0;
            private int m_CalendarsCount = 0;
            private Dictionary<string, int> m_DicCalendars = new Dictionary<string, int>();
            private Dictionary<string, int> m_DicFailedCalendars = new Dictionary<string, int>();
        #endregion
        
        #region Method
            #region internal Methods
                /// <summary>
                /// The view DTO must carry a current record, because its calendar, contact,
                /// document and email counts are read here without a null check.
                /// </summary>
                internal ReadingManager(ViewDTO p_ObjViewDTO)
                {
                    m_ObjViewDTO = p_ObjViewDTO;
                    m_ArrDocumentEntry = new ArrayList();
                    m_ArrContactEntry = new ArrayList();
                    m_ArrCalenderEntry = new ArrayList();
                    m_HTUserNameNReaderObj = new Hashtable();
                    m_objReaderDLLList = new Hashtable();
                    CalendarCounter = m_ObjViewDTO.m_ObjCurrentRecord.CalendarCount;
                    ContactCounter = m_ObjViewDTO.m_ObjCurrentRecord.ContactCount;
                    DocumentCounter = m_ObjViewDTO.m_ObjCurrentRecord.DocumentCount;
                    // Copies the record's email count into the process-wide mail count that
                    // f_Reader2Obj_eGetMail compares against the demo limit.
                    Constants.m_MailCount = m_ObjViewDTO.m_ObjCurrentRecord.EmailCount;
                    
                    LoadTheReaderDLLFromXML();
                    if (check == false)
                    {
                        // The removal only detaches a handler bound to this same instance, which a
                        // new instance never has, so the check flag is what prevents a second
                        // subscription.
                        View.SysFrmBackupProgress.ECheckQouta -= new View.SysFrmBackupProgress.CheckQouta(CheckedQouta);
                        View.SysFrmBackupProgress.ECheckQouta += new View.SysFrmBackupProgress.CheckQouta(CheckedQouta);
                        check = true;
                    }
                }

                /// <summary>
                /// In the demo version, once the shared mail count reaches 100, the item is not
                /// forwarded and Logout runs on a new thread instead. For example, a count of 99
                /// still raises OnItemFound, while a count of 100 starts a logout. Exceptions are
                /// logged twice, once for the message and once for the stack trace.
                /// </summary>
                private void f_Reader2Obj_eGetMail(object p_obj)
                {
                    try
                    {
                        if (Constants.IsDemoVersion && Constants.m_MailCount >= 100)
                        {
                            Thread t1 = new Thread(new ThreadStart(Logout));
                            t1.Start();
                        }
                        else
                        {

                            if (OnItemFound != null)
                                OnItemFound(p_obj);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageConst.m_ExceptionLogger.LogError("ReadingManager", "f_Reader2Obj_eGetMail", ex.Message);
                        MessageConst.m_ExceptionLogger.LogError("ReadingManager", "f_Reader2Obj_eGetMail", ex.StackTrace);
                    }
                }

                /// <summary>
                /// Looks up the reader by the current record's user name. If the lookup throws, or
                /// the reader is null, the exception is only logged and the explicit-stop flag
                /// stays unchanged.
                /// </summary>
                internal void stop()
                {
                    string strFuncName = "stop";
                    TORTEZA.Reader.Reader2.ICloudReader.ICloudReaderExtended rObj = null;
                    try
                    {
                        rObj = GetReaderObject(m_ObjViewDTO.m_ObjCurrentRecord.UserName);
                        rObj.StopProcess();
                        m_bStopExplicitly = true;
                    }
                    catch (Exception ex)
                    {
                        MessageConst.m_ExceptionLogger.LogError("ReadingManager", strFuncName, ex.Message);
                        MessageConst.m_ExceptionLogger.LogError("ReadingManager", strFuncName, ex.StackTrace);
                    }
                }

                #region Action Trigger Methods

                    /// <summary>
                    /// Passes a folder object reported by the reader straight on to
                    /// OnFolderObjectFound subscribers. Any exception they raise is logged and
                    /// swallowed.
                    /// </summary>
                    private void f_Reader2Obj_eGetFolder(object p_obj)
                    {
                        try
                        {
                            if (OnFolderObjectFound != null)
                                OnFolderObjectFound(p_obj);
                        }
                        catch (Exception ex)
                        {
                            MessageConst.m_ExceptionLogger.LogError("ReadingManager", "f_Reader2Obj_eGetFolder", ex.Message);
                            MessageConst.m_ExceptionLogger.LogError("ReadingManager", "f_Reader2Obj_eGetFolder", ex.StackTrace);
                        }
                    }

                    /// <summary>
                    /// The argument must be a boxed bool, or the cast throws and the error is only
                    /// logged. Pausing sets the shared flags, holds the user's reader (StopProcess)
                    /// and raises the status. Resuming also clears the explicit-stop flag and resets
                    /// the user's reader.
                    /// </summary>
                    internal void PauseDownloading(object p_IsPause)
                    {
                        string strUserName = string.Empty;
                        string strStatusTooltip = string.Empty;
                        try
                        {
                            // Takes the user name from the login-info DTO, while stop takes it
                            // from the current record, so both must hold the same name for the two
                            // paths to reach the same reader.
                            strUserName = m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName;
                            ICloudReaderExtended rObj;
                            lock (new object())
                            {
                                if ((bool)p_IsPause)
                                {
                                    MessageConst.m_ExceptionLogger.LogError("", "Status :: ", "Paused.");
                                    Constants.IsPause = true;
                                    Constants.IsExporting = false;
                                    // If no reader is stored for this user, a pause only changes
                                    // the flags and raises the status.
                                    if (m_HTUserNameNReaderObj.ContainsKey(strUserName))
                                        ((ICloudReaderExtended)m_HTUserNameNReaderObj[strUserName]).StopProcess();
                                    
                                    if (OnStatus != null)
                                        OnStatus(Common.Common.DOWNLOAD_PAUSE);
                                }
                                else
                                {
                                    MessageConst.m_ExceptionLogger.LogError("", "Status :: ", "Resume.");
                                    Constants.IsExporting = true;
                                    Constants.IsPause = false;
                                    if (OnStatus != null)
                                        OnStatus(Common.Common.DOWNLOAD_STARTED);
                                    m_bStopExplicitly = false;
                                    if (m_HTUserNameNReaderObj.ContainsKey(strUserName))
                                    {
                                        rObj = (ICloudReaderExtended)m_HTUserNameNReaderObj[strUserName];
                                        rObj.Reset();
                                        // Pulses the event: threads already waiting on it are let
                                        // through during the one-second sleep, and then it is
                                        // closed again for later waits.
                                        PauseManResetEve.Set();
                                        Thread.Sleep(1000);
                                        PauseManResetEve.Reset();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageConst.m_ExceptionLogger.LogError("ReadingManager", "PauseDownloading", ex);
                        }
                    }

                #endregion

                #region CheckInternetConnection
                    /// <summary>
                    /// Appends one row to DocumentsError.csv in the backup destination, through
                    /// UtilityFunctions.writeToFile.
                    /// </summary>
                    internal void writeToFile(string UserName, string DocumentName, string reason,string p_FolerName,string Uid)
                    {
                        UtilityFunctions.writeToFile(UserName, DocumentName, reason, p_FolerName, Uid, m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_strDestPath);
                    }

                    /// <summary>
                    /// this function is used to chaek internt connection is present or not...
                    /// </summary>
                    /// <returns></returns>
                    public bool CheckForInternetConnection()
                    {
                        bool xChkState = false;
                        // Sixty thousand milliseconds, so a failed check blocks the calling thread
                        // for one minute before it returns false.
                        int diff = 60000;
                        try
                        {
                            DateTime dt = DateTime.Now;
                            int iTimeInterval = 0;
                            int iTimeSpan = 0;
                            // A setting that is present but not numeric makes Convert.ToInt32
                            // throw, and that is reported the same way as a lost connection,
                            // including the status event and the one-minute sleep.
                            if (System.Configuration.ConfigurationManager.AppSettings["TimeIntervel"] != null)
                                iTimeInterval = Convert.ToInt32(ConfigurationManager.AppSettings["TimeIntervel"].ToString());
                            if (System.Configuration.ConfigurationManager.AppSettings["TimeSpan"] != null)
                                iTimeSpan = Convert.ToInt32(ConfigurationManager.AppSettings["TimeSpan"].ToString());
                            // Derived from the optional TimeIntervel and TimeSpan settings. For
                            // example, TimeIntervel 2 and TimeSpan 10 give acSleepTime 120000 and
                            // acLoopCount 5. When TimeIntervel is missing or zero, both values are
                            // 0, which avoids a division by zero.
                            int acSleepTime = diff * iTimeInterval;
                            int acLoopCount = iTimeInterval != 0 ? iTimeSpan / iTimeInterval : 0;

                            // A successful name resolution of the configured host counts as being
                            // connected. Any failure to resolve it falls into the catch block and
                            // is treated as disconnected.
                            System.Net.Dns.GetHostEntry(AppSettings.ConnectionCheckHost);
                            xChkState = true;
                        }
                        catch (Exception ex)
                        {
                            // The disconnect status is raised before the sleep, so subscribers
                            // learn of the lost connection while the caller is still blocked.
                            if (OnStatus != null)
                                OnStatus(Common.Common.DOWNLOAD_DISCONNECT);
                            xChkState = false;
                            Thread.Sleep(diff);
                            MessageConst.m_ExceptionLogger.LogError("ReadingManager", "CheckForInternetConnection", ex);
                        }
                        return xChkState;
                    }
                #endregion

                /// <summary>
                /// Strips every character that the platform forbids in file names and then turns
                /// any remaining colon into an underscore. For example, "a/b*c" becomes "abc". A
                /// null or empty name is returned as it was given.
                /// </summary>
                private string RemoveInvalidCharsForPST(string p_strName)
                {
                    if (!string.IsNullOrEmpty(p_strName))
                    {
                        foreach (char cInvalidChar in Path.GetInvalidFileNameChars())
                        {
                            if (p_strName.Contains(cInvalidChar.ToString()))
                                p_strName = p_strName.Replace(cInvalidChar.ToString(), "");
                        }
                        p_strName = p_strName.Replace(":", "_");
                    }
                    return p_strName;
                }
            #endregion

        #endregion
    }
}
