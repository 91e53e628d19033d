/*
 * Sets up and drives the mail reader objects for a backup run, then reacts to the status, error
 * and folder events those readers raise. An IntializeReader overload loads a reader through
 * CreateReaderObject and wires its events with RegisterReaderEvents. It stores the reader by user
 * name in both the instance map m_HTUserNameNReaderObj and the shared Constants map, where Scan
 * and GetReaderObject later look it up. Error codes arrive in the shared field m_iErrorCode;
 * ProcessAccErrorCode and the CheckInternetConnection overloads turn them into pause, disconnect
 * or reconnect steps, polling in SleepForInterval until a connection, a pause or an explicit stop.
 * Contact helpers build an export table and a Google Contacts request from an OAuth token.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;

using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.Reader.Reader2.ICloudReader;
using TORTEZA.ReaderManager;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using Google.Contacts;
using Google.GData.Client;
using Google.Apis.Auth.OAuth2.Responses;

using MailBackup.Common;
using MailBackup.Model;

namespace MailBackup.Model
{
    partial class ReadingManager
    {
        #region Methods


        /// <summary>
        /// Builds a reader from a deserialize path and makes it the reader for the logged-in user.
        /// Any exception is logged and swallowed, so a failed setup leaves the caller with no
        /// reader and no error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void IntializeReader(string p_strDeserializePath)
        {
            string strUserName = string.Empty;
            string strActiveReaderGuid = string.Empty;
            ICloudReaderExtended objReader2 = null;
            CreateParam m_objCrProps = new CreateParam();
            string strUserNameKey = string.Empty;
            // Starts from an empty instance map, so this overload leaves at most the one reader it
            // creates in that map.
            m_HTUserNameNReaderObj.Clear();

            // Files left in TORTEZATemp by an earlier run are cleared before the new reader
            // starts writing there.
            string strDestPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\TORTEZATemp";

            // Cleanup runs before the folder is created. On a first run the folder does not exist
            // yet, and DeleteTempEmlFiles swallows the error from that case.
            DeleteTempEmlFiles(strDestPath);
            
            if (!Directory.Exists(strDestPath))
            {
                Directory.CreateDirectory(strDestPath);
            }

            // The same path goes to the reader as its deserialize source and, further down, into
            // m_StrSerializePath. Loading and saving therefore use one file.
            m_objCrProps.m_strDeSerialiseFilePath = p_strDeserializePath;

            CheckItemType m_objScanObjectList = new CheckItemType();
            m_objScanObjectList.bChkAll = true;
            m_objScanObjectList.bCkhMail = true;

            m_objCrProps.m_IsDemoVersion = Constants.IsDemoVersion;

            string strKey = "{YOUR-READER-KEY}";

            object[] obj = { m_objCrProps, strKey };
            try
            {
                strUserName = m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName;

                string p_strDLLPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\WebMailReader.dll";

                string p_strTempPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\CDTPLTemp";

                if (!Directory.Exists(p_strTempPath))
                    Directory.CreateDirectory(p_strTempPath);

                m_StrSerializePath = p_strDeserializePath;

                // CreateReaderObject returns null when its DLL list has no entry. Events and the
                // GUID are then skipped, but null is still stored under the user name below.
                objReader2 = CreateReaderObject(p_strDLLPath, obj);

                if (objReader2 != null)
                {
                    RegisterReaderEvents(objReader2);
                    strActiveReaderGuid = objReader2.GetReaderGuid().ToString();
                }

                if (m_HTUserNameNReaderObj.Count > 0)
                {
                    TORTEZA.Reader.Reader2.ICloudReader.ICloudReaderExtended rderObj = null;

                    foreach (TORTEZA.Reader.Reader2.ICloudReader.ICloudReaderExtended rObj in m_HTUserNameNReaderObj.Values)
                    {
                        rderObj = rObj;
                        rderObj.eGetFolder -= new FolderFound(f_Reader2Obj_eGetFolder);
                        rderObj.eGetMail -= new MailFound(f_Reader2Obj_eGetMail);
                        rderObj.eFolderItemsCompletion -= new FolderItemsCompletion(f_Reader2Obj_eFolderItemsCompletion);
                    }
                    rderObj = null;


                    if (m_HTUserNameNReaderObj.ContainsKey(strUserName))
                    {
                        m_HTUserNameNReaderObj.Remove(strUserName);
                    }
                }

                // The user name comes from the login DTO. Any existing entry is replaced in the
                // shared map by a remove followed by an add, because Hashtable.Add throws on a
                // duplicate key.
                m_HTUserNameNReaderObj.Add(strUserName, objReader2);

                if (!Constants.m_HTUserNameNReaderObj.ContainsKey(strUserName))
                {
                    Constants.m_HTUserNameNReaderObj.Add(strUserName, objReader2);
                }
                else
                {
                    Constants.m_HTUserNameNReaderObj.Remove(strUserName);
                    Constants.m_HTUserNameNReaderObj.Add(strUserName, objReader2);
                }
            }
            catch (Exception ex)
            {
                // Message and stack trace go out as two separate log entries.
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "IntializeReader", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "IntializeReader", ex.StackTrace);
            }
        }
        /// <summary>
        /// Deletes every file directly inside p_TempPath; subfolders are left alone. A file that
        /// cannot be deleted (for example one still open) is skipped, and the loop goes on. A
        /// missing or unreadable folder makes GetFiles throw, and the outer catch ignores that too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DeleteTempEmlFiles(string p_TempPath)
        {
            try
            {
                string[] filePaths = Directory.GetFiles(p_TempPath);

                for (int i = 0; i < filePaths.Length; i++)
                {
                    try
                    {
                        File.Delete(filePaths[i]);
                    }
                    catch
                    { }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Builds the IMAP connection and download settings from an account's credentials. A reader
        /// is created only when p_bisEmailSelect is true; otherwise this call only stores
        /// m_ObjDownloadParam and makes sure the temp folder exists. Errors during reader creation
        /// are logged and swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void IntializeReader(string p_strUserName, string p_strPassWord, bool p_bisEmailSelect)
        {
            string strUserName = string.Empty;
            string strActiveReaderGuid = string.Empty;
            ICloudReaderExtended objReader2 = null;
            CreateCloudParams createCloudPrms = new CreateCloudParams();
            string strDestPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\TORTEZATemp";

            if (!Directory.Exists(strDestPath))
            {
                Directory.CreateDirectory(strDestPath);
            }

            // The host is picked by the domain in the user name. A name with neither domain leaves
            // HostName at its default, and only port and credentials are set.
            if (p_strUserName.Contains("@gmail."))
                createCloudPrms.HostName = Common.AppSettings.ImapServerName;
            else if (p_strUserName.Contains("@googlemail."))
                createCloudPrms.HostName = Settings.GetSettingValue("ServerType1");

            // Convert.ToInt32 throws on a non-numeric port setting before the try block below, so
            // that exception reaches the caller.
            createCloudPrms.PortNumber = Convert.ToInt32(Common.AppSettings.PortNumber);
            createCloudPrms.m_strDestinationPath = strDestPath;
            createCloudPrms.UserName = p_strUserName;
            createCloudPrms.Password = p_strPassWord;
            createCloudPrms.m_IsDemoVersion = Constants.IsDemoVersion;

            CheckItemType m_objScanObjectList = new CheckItemType();
            m_objScanObjectList.bChkAll = true;
            m_objScanObjectList.bCkhMail = true;

            // Scan options: folder-level scan in ScanExport mode with one worker thread, fetching
            // full messages rather than headers only.
            DownloadParams objDlParam = new DownloadParams();
            objDlParam.m_objScanType = ScanType.Folder;
            objDlParam.m_objMode = Mode.ScanExport;
            objDlParam.m_iNumOfThreadsInPool = 1;
            objDlParam.m_ObjScanObjectList = m_objScanObjectList;
            objDlParam.DownloadOnlyHeaders = false;
            objDlParam.IsDownloadAll_MAIL = false;

            // Scan reads this field. In this file only this overload sets it, so it must run
            // before Scan for the scan to use these options.
            m_ObjDownloadParam = objDlParam;

            string strKey = "{YOUR-READER-KEY}";

            object[] obj = { createCloudPrms, strKey };
            if (p_bisEmailSelect)
            {
                try
                {
                    string p_strDLLPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\WebMailReader.dll";

                    string p_strTempPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\CDTPLTemp";

                    if (!Directory.Exists(p_strTempPath))
                        Directory.CreateDirectory(p_strTempPath);

                    // Each call makes a new serialize file name, CDTPLTemp\<new GUID>.dat, so
                    // repeated setups don't overwrite each other's state file.
                    m_StrSerializePath = p_strTempPath + "\\" + Guid.NewGuid().ToString() + ".dat";

                    objReader2 = CreateReaderObject(p_strDLLPath, obj);
                    RegisterReaderEvents(objReader2);

                    strActiveReaderGuid = objReader2.GetReaderGuid().ToString();

                    // Existing entries in both maps are replaced rather than added again, because
                    // Hashtable.Add throws on a duplicate key. The shared map is created on first
                    // use.
                    if (m_HTUserNameNReaderObj.ContainsKey(p_strUserName))
                        m_HTUserNameNReaderObj.Remove(p_strUserName);

                    m_HTUserNameNReaderObj.Add(p_strUserName, objReader2);

                    if (Constants.m_HTUserNameNReaderObj == null)
                        Constants.m_HTUserNameNReaderObj = new Hashtable();

                    if (!Constants.m_HTUserNameNReaderObj.ContainsKey(p_strUserName))
                    {
                        Constants.m_HTUserNameNReaderObj.Add(p_strUserName, objReader2);
                    }
                    else
                    {
                        Constants.m_HTUserNameNReaderObj.Remove(p_strUserName);
                        Constants.m_HTUserNameNReaderObj.Add(p_strUserName, objReader2);
                    }
                }
                catch (Exception ex)
                {
                    MessageConst.m_ExceptionLogger.LogError("ReadingManager", "IntializeReader", ex.Message);
                    MessageConst.m_ExceptionLogger.LogError("ReadingManager", "IntializeReader", ex.StackTrace);
                }
            }
        }
        /// <summary>
        /// Starts the download for the reader stored under p_strUserName, using m_ObjDownloadParam.
        /// Hashtable returns null for a missing key, so an unknown user makes objReader.Scan throw.
        /// That exception is caught and logged, after DOWNLOAD_STARTED may already have been
        /// reported.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Scan(string p_strUserName)
        {
            string lastError = string.Empty;
            ICloudReaderExtended objReader = null;
            try
            {
                objReader = (ICloudReaderExtended)m_HTUserNameNReaderObj[p_strUserName];

                if (OnStatus != null)
                    OnStatus(Common.Common.DOWNLOAD_STARTED);

                objReader.Scan(m_ObjDownloadParam);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "Scan", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "Scan", ex.StackTrace);
            }
        }


        /// <summary>
        /// Turns the last reader error into pause, reconnect or login-failure handling. Every
        /// decision reads the field m_iErrorCode, which the reconnect call below can overwrite
        /// before the LOGIN_FAILED check. Exceptions are logged and not rethrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessAccErrorCode(int p_iErrorCode, string p_strUserName, CloudGetParams p_objCloudGetParams, FolderID p_objFolderID)
        {
            string errMsg = string.Empty;
            try
            {
                // UserAbort stops the scan; unless the user stopped it on purpose it becomes a pause,
                // except in the demo version once 100 mails are counted, where IsPause is set to
                // false.
                if (m_iErrorCode == (int)Constants.ErrorCode.UserAbort)
                {
                    MessageConst.m_ExceptionLogger.LogError("ReadingManager", "ProcessAccErrorCode", "stopexplicitly", null);
                    if (!m_bStopExplicitly)
                    {
                        if (Constants.IsDemoVersion && Constants.m_MailCount >= 100)
                            Constants.IsPause = false;
                        else
                            Constants.IsPause = true;
                    }
                }

                // NO_ERROR, NETWORK_NOT_AVAILABLE and CONNECTION_STATE_ERROR go down the reconnect path;
                // only NETWORK_NOT_AVAILABLE raises the disconnect
                // event and the network log entry.
                if (m_iErrorCode == (int)ErrorCode_Messages.NETWORK_NOT_AVAILABLE || m_iErrorCode == (int)ErrorCode_Messages.CONNECTION_STATE_ERROR || m_iErrorCode == (int)ErrorCode_Messages.NO_ERROR)
                {
                    try
                    {
                        if (OnStatus != null && m_iErrorCode == (int)ErrorCode_Messages.NETWORK_NOT_AVAILABLE)
                            OnStatus(Common.Common.DOWNLOAD_DISCONNECT);
                    }
                    catch (Exception ex)
                    {
                        MessageConst.m_ExceptionLogger.LogError("ReadingManager", "ProcessAccErrorCode", ex);
                    }

                    if (m_iErrorCode == (int)ErrorCode_Messages.NETWORK_NOT_AVAILABLE)
                    {
                        MessageConst.m_ExceptionLogger.LogError("ReadingManager", "ProcessAccErrorCode", "NetworkNorAvaliable", null);
                    }

                    if (m_iErrorCode == (int)Constants.ErrorCode.UserAbort)
                    {
                        Constants.IsPause = true;
                    }

                    // The reconnect loop runs only when not paused. It keeps retrying the folder
                    // until the task completes, a pause is set or no reader is found, and it
                    // returns the last code for the checks that follow.
                    if (!Constants.IsPause)
                    {
                        m_iErrorCode = CheckInternetConnection(p_strUserName, p_objCloudGetParams, p_objFolderID);
                    }

                    // When paused, DOWNLOAD_PAUSE is reported only if the user did not stop the
                    // run explicitly.
                    if (Constants.IsPause)
                    {
                        if (OnStatus != null && !m_bStopExplicitly)
                        {
                            OnStatus(Common.Common.DOWNLOAD_PAUSE);
                        }
                        if (!m_bStopExplicitly)
                        {
                            Constants.IsPause = true;
                        }
                    }
                }

                // LOGIN_FAILED is passed to OnLoginFailed with the user name; the check uses m_iErrorCode after any
                // update from the reconnect path above.
                if (m_iErrorCode == (int)ErrorCode_Messages.LOGIN_FAILED)
                {
                    OnLoginFailed(p_strUserName);
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "ProcessAccErrorCode", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "ProcessAccErrorCode", ex.StackTrace);
            }
        }
        /// <summary>
        /// To Check Internet Connection
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CheckInternetConnection()
        {
            string lasterror = string.Empty;
            DateTime d1 = DateTime.Now;
            int valswitch = 0;
            int valsec = 0;
            // The wait between retries is 30000 ms times the TimeIntervel setting; TimeIntervel =
            // 2 gives 60000 ms. A missing setting leaves it at 0, so SleepForInterval returns at
            // once and the loop retries with no wait. A non-numeric setting throws, which ends the
            // method through the catch.
            int factor = 30000;
            try
            {
                if (System.Configuration.ConfigurationManager.AppSettings["TimeIntervel"] != null)
                    valswitch = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["TimeIntervel"].ToString());
                if (System.Configuration.ConfigurationManager.AppSettings["TimeSpan"] != null)
                    valsec = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["TimeSpan"].ToString());
                int val = factor * valswitch;
                if (valswitch != 0)
                {
                    float diff = valsec / valswitch;
                }
                // Loops until a pause is set or a connection is found, reporting
                // DOWNLOAD_DISCONNECT after each failed check. This overload never changes
                // m_iErrorCode itself; it returns whatever value the field holds.
                while (true)
                {
                    if (Constants.IsPause)
                    {
                        break;
                    }
                    else if (!CheckForInternetConnection())
                    {
                        OnStatus(Common.Common.DOWNLOAD_DISCONNECT);
                        SleepForInterval(val);
                    }
                    else
                    {
                        // UserAbort marks a stop, so waiting threads are not released in that case.
                        if (m_iErrorCode != (int)Constants.ErrorCode.UserAbort)
                        {
                            if (PauseManResetEve != null && !Constants.IsPause)
                            {
                                // Setting and then at once resetting the event wakes the threads
                                // waiting on it now, while later waits block again.
                                PauseManResetEve.Set();
                                PauseManResetEve.Reset();
                            }
                        }

                        OnStatus(Common.Common.DOWNLOAD_STARTED);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "CheckInternetConnection", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "CheckInternetConnection", ex.StackTrace);
            }

            return m_iErrorCode;
        }

        /// <summary>
        /// To Check Internet Connection
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CheckInternetConnection(string p_UserName, CloudGetParams p_objCloudParam, FolderID p_objFolderID)
        {
            string lasterror = string.Empty;
            ICloudReaderExtended objCloudReader = null;
            try
            {
                DateTime d1 = DateTime.Now;
                int valswitch = 0;
                int valsec = 0;
                int factor = 30000;
                if (System.Configuration.ConfigurationManager.AppSettings["TimeIntervel"] != null)
                    valswitch = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["TimeIntervel"].ToString());
                if (System.Configuration.ConfigurationManager.AppSettings["TimeSpan"] != null)
                    valsec = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["TimeSpan"].ToString());
                // Same wait as the parameterless overload: 30000 ms times TimeIntervel, or no wait
                // when the setting is absent.
                int val = factor * valswitch;
                if (valswitch != 0)
                {
                    float diff = valsec / valswitch;
                }
                while (true)
                {
                    if (Constants.IsPause)
                    {
                        break;
                    }
                    else if (!CheckForInternetConnection())
                    {
                        SleepForInterval(val);
                    }
                    else
                    {
                        if (m_iErrorCode != (int)Constants.ErrorCode.UserAbort)
                            OnStatus(Common.Common.DOWNLOAD_STARTED);

                        // Once online, the user's reader is reset (unless paused) and asked again
                        // for the items of the given folder. Its last error code becomes the new
                        // m_iErrorCode, so the loop repeats until that code is TaskCompleted or
                        // another exit applies.
                        objCloudReader = GetReaderObject(p_UserName);
                        if (!Constants.IsPause)
                            objCloudReader.Reset();

                        if (objCloudReader != null)
                        {
                            // Locking on the reader keeps this GetFolderItems call from
                            // overlapping other code that locks the same reader object.
                            lock (objCloudReader)
                            {
                                objCloudReader.GetFolderItems(p_objCloudParam, p_objFolderID);
                            }
                        }
                        // With no reader for the user the loop exits, and the error code stays as
                        // it was.
                        if (objCloudReader != null)
                            m_iErrorCode = objCloudReader.GetLastErrorCode(out lasterror);
                        else
                            break;

                        // Any code other than TaskCompleted keeps the loop going, reporting
                        // DOWNLOAD_DISCONNECT when the network is unavailable. A pause or an
                        // explicit user abort ends it.
                        if (m_iErrorCode == (int)Constants.ErrorCode.TaskCompleted)
                        {
                            break;
                        }
                        else if (OnStatus != null && m_iErrorCode == (int)ErrorCode_Messages.NETWORK_NOT_AVAILABLE)
                        {
                            OnStatus(Common.Common.DOWNLOAD_DISCONNECT);

                        }
                        if (m_bStopExplicitly && m_iErrorCode == (int)Constants.ErrorCode.UserAbort)
                        {
                            if (OnStatus != null && !m_bStopExplicitly)
                                OnStatus(Common.Common.DOWNLOAD_DISCONNECT);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "CheckInternetConnection", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "CheckInternetConnection", ex.StackTrace);
            }
            return m_iErrorCode;
        }

        /// <summary>
        /// To Get the Reader Object
        /// </summary>
        /// <param name="p_UserName">UserName</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ICloudReaderExtended GetReaderObject(string p_UserName)
        {
            // Looks in the instance map first and falls back to the shared Constants map. It
            // returns null when neither map has the user.
            ICloudReaderExtended objCloudReader = null;
            if (m_HTUserNameNReaderObj.ContainsKey(p_UserName))
                objCloudReader = (ICloudReaderExtended)m_HTUserNameNReaderObj[p_UserName];

            if (objCloudReader == null)
            {
                objCloudReader = (ICloudReaderExtended)Constants.m_HTUserNameNReaderObj[p_UserName];
            }
            return objCloudReader;
        }
        /// <summary>
        /// To Sleep the Thread
        /// </summary>
        /// <param name="val">int value indicatiing the sleep interval</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SleepForInterval(int val)
        {
            // Sleeps in 10 ms steps instead of one long sleep, so a pause or explicit stop ends
            // the wait within about 10 ms. For val = 60000, i runs 10, 20, … 60000, which is at
            // most 6000 sleeps, about 60 seconds. Any val below 10 means no sleep at all.
            int time = 10;
            int i = time;
            try
            {
                while (i <= val)
                {
                    if (Constants.IsPause || m_bStopExplicitly)
                    {
                        break;
                    }
                    else
                    {
                        Thread.Sleep(time);
                        i = i + time;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "SleppForInterval", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "SleppForInterval", ex.StackTrace);
            }
        }
        /// <summary>
        /// To Register for Reader Events
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterReaderEvents(ICloudReaderExtended f_Reader2Obj)
        {
            try
            {
                // Each handler is removed before it is added. Removing a delegate that is not
                // attached does nothing, so repeated calls on the same reader leave exactly one
                // subscription per event instead of several.
                f_Reader2Obj.eGetFolder -= new FolderFound(f_Reader2Obj_eGetFolder);
                f_Reader2Obj.eGetFolder += new FolderFound(f_Reader2Obj_eGetFolder);

                f_Reader2Obj.eGetMail -= new MailFound(f_Reader2Obj_eGetMail);
                f_Reader2Obj.eGetMail += new MailFound(f_Reader2Obj_eGetMail);

                f_Reader2Obj.eFolderItemsCompletion -= new FolderItemsCompletion(f_Reader2Obj_eFolderItemsCompletion);
                f_Reader2Obj.eFolderItemsCompletion += new FolderItemsCompletion(f_Reader2Obj_eFolderItemsCompletion);

                f_Reader2Obj.eveSetLastErrorCode -= new TORTEZA.Reader.Reader2.ICloudReader.SetLastErrorCode(f_Reader2Obj_eveSetLastErrorCode);
                f_Reader2Obj.eveSetLastErrorCode += new TORTEZA.Reader.Reader2.ICloudReader.SetLastErrorCode(f_Reader2Obj_eveSetLastErrorCode);

                f_Reader2Obj.eGetDownloadedUIDListForFolder -= new TORTEZA.Reader.Reader2.ICloudReader.GetDownloadedUIDListForFolder(F_Reader2Obj_eGetDownloadedUIDListForFolder);
                f_Reader2Obj.eGetDownloadedUIDListForFolder += new TORTEZA.Reader.Reader2.ICloudReader.GetDownloadedUIDListForFolder(F_Reader2Obj_eGetDownloadedUIDListForFolder);

            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "RegisterReaderEvents", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "RegisterReaderEvents", ex.StackTrace);
            }
        }


        /// <summary>
        /// Returns, through eGetDownloadedUIDListForFolder, the UIDs already downloaded for a folder; null when no handler is
        /// set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<string, List<string>> F_Reader2Obj_eGetDownloadedUIDListForFolder(string p_FolderPath)
        {
            Dictionary<string, List<string>> dList = null;
            // The reader's request is passed straight on to this class's own event, so whoever
            // subscribes to eGetDownloadedUIDListForFolder supplies the UID list.
            if (eGetDownloadedUIDListForFolder != null)
                dList = eGetDownloadedUIDListForFolder(p_FolderPath);

            return dList;
        }

        /// <summary>
        /// NETWORK_NOT_AVAILABLE and CONNECTION_STATE_ERROR show as disconnected in the UI; every other
        /// code shows as started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void f_Reader2Obj_eveSetLastErrorCode(int p_ErrorCode)
        {
            // Exceptions from the status handler are logged here and not passed back into the
            // reader that raised the event.
            try
            {
                if (OnStatus != null)
                {
                    if (p_ErrorCode == (int)ErrorCode_Messages.NETWORK_NOT_AVAILABLE || p_ErrorCode == (int)ErrorCode_Messages.CONNECTION_STATE_ERROR)
                        OnStatus(Common.Common.DOWNLOAD_DISCONNECT);
                    else
                        OnStatus(Common.Common.DOWNLOAD_STARTED);
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "f_Reader2Obj_eveSetLastErrorCode", ex);
            }
        }

        /// <summary>
        /// Runs when the reader reports that a folder's items are finished. It deletes that
        /// folder's row from the SQLite FolderId table for the current record, so the folder no
        /// longer shows as pending for that run. Failures are logged only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void f_Reader2Obj_eFolderItemsCompletion(ClsFolderCompletion p_ClsFolderCompletion)
        {
            try
            {
                string p_strFolderId = p_ClsFolderCompletion.m_objFolderID.m_strFolderID;
                SqlLiteDataBase objSQLiteDB = SqlLiteDataBase.GetInstance();

                // Doubling single quotes keeps a folder id such as a'b inside the quoted literal
                // as 'a''b'. A null id is concatenated as an empty string, giving FolderId=''.
                string strSafeFolderId = p_strFolderId == null ? null : p_strFolderId.Replace("'", "''");
                // The match is a text comparison, so only rows whose DateTime is stored in exactly
                // the yyyy-MM-dd HH:mm:ss form are deleted.
                string p_strQuery = "delete from FolderId WHERE DateTime='" + m_ObjViewDTO.m_ObjCurrentRecord.DateTime.ToString("yyyy-MM-dd HH:mm:ss") + "' AND FolderId='" + strSafeFolderId + "'";

                objSQLiteDB.ExecuteQuery(p_strQuery, objSQLiteDB.m_oSQLiteConnection);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "f_Reader2Obj_eFolderItemsCompletion", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "f_Reader2Obj_eFolderItemsCompletion", ex.StackTrace);
            }
        }

        /// <summary>
        /// To Creae the Reader Object
        /// </summary>
        /// <param name="p_strDLLPath">strDLL Path</param>
        /// <param name="p_parms">object[]</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ICloudReaderExtended CreateReaderObject(string p_strDLLPath, object[] p_parms)
        {
            ICloudReaderExtended reader2 = null;
            ReaderManager readerMgr = new ReaderManager();
            string strDLLPath = string.Empty, strClsName = string.Empty;
            object[] arrOfObj = null;

            // dllName is fixed, so the switch always takes the WebMailReader branch. The entry in
            // m_objReaderDLLList is an object array whose first element is a DLL file name
            // relative to the executable's folder.
            ReaderDLLNames dllName = ReaderDLLNames.WebMailReader;

            switch (dllName)
            {
                case ReaderDLLNames.oauthWebMailReader:
                    arrOfObj = (object[])m_objReaderDLLList[ReaderDLLNames.oauthWebMailReader.ToString()];
                    break;
                case ReaderDLLNames.WebMailReader:
                    arrOfObj = (object[])m_objReaderDLLList[ReaderDLLNames.WebMailReader.ToString()];
                    break;
            }

            // With no list entry, null is returned. Otherwise ReaderManager.GetReader loads the
            // DLL, is given the entry's second element and the parameter array, and its result is
            // cast to ICloudReaderExtended; a result of another type throws InvalidCastException
            // to the caller.
            if (arrOfObj != null)
            {
                strDLLPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + arrOfObj[0]?.ToString();
                reader2 = (ICloudReaderExtended)readerMgr.GetReader(strDLLPath, arrOfObj[1].ToString(), p_parms);
            }

            return reader2;
        }      
        
        /// <summary>
        /// To Get the Download File Path
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetFilePath(string sDownloadFilePath, string strExt)
        {
            MessageConst.m_ExceptionLogger.LogInformation("DocumentLog:-  ReadingManager-->GetFilePath  Method started.");
            string strFilePath = sDownloadFilePath;
            // Finds a free file name by numbering. For C:\d\a.eml with strExt "eml", it tries
            // a.eml, then a(1).eml, a(2).eml and so on. Each candidate is built from the original
            // path, so numbers never stack as a(1)(2).
            for (int i = 1; i < 1000; i++)
            {
                try
                {
                    if (File.Exists(strFilePath))
                    {
                        // strExt gets the dot added here, so callers pass it without one. After
                        // 999 taken names, the last name built, a(999).eml, is returned without a
                        // check. A path with no dot makes Substring throw on each pass; each
                        // exception is logged and the original path is returned.
                        strFilePath = sDownloadFilePath.Substring(0, sDownloadFilePath.LastIndexOf('.')) + "(" + i.ToString() + ")." + strExt;
                    }
                    else
                        break;
                }
                catch (Exception ex)
                {
                    MessageConst.m_ExceptionLogger.LogInformation("Documents Class -> DownloadDocs() Error while cheching file exist or not Due to:-  " + ex.Message);
                    MessageConst.m_ExceptionLogger.LogInformation(Environment.NewLine + "Stack Strace :: " + ex.StackTrace);
                }
            }
            MessageConst.m_ExceptionLogger.LogInformation("DocumentLog:-  ReadingManager-->GetFilePath  Sucessfully Out.");
            return strFilePath;
        }

        #region CostomContact
        /// <summary>
        /// Builds an empty contact table for export. DataColumnCollection.Add(string) creates
        /// string columns, so every field, including Birthday and ImageByteArray, holds text.
        /// Columns get their indexes in the order they are added here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataTable CreateDataTable()
        {
            DataTable dt = new DataTable();
            try
            {
                dt.Columns.Add("Last Name");
                dt.Columns.Add("Middle Name");
                dt.Columns.Add("First Name");
                dt.Columns.Add("Name");
                dt.Columns.Add("Gender");
                dt.Columns.Add("Company");
                dt.Columns.Add("Department");
                dt.Columns.Add("Job Title");
                dt.Columns.Add("Business Phone");
                dt.Columns.Add("Home Phone");
                dt.Columns.Add("Home Fax");
                dt.Columns.Add("Mobile Phone");
                dt.Columns.Add("Business Fax");
                dt.Columns.Add("Home POBox");
                dt.Columns.Add("Business POBox");
                dt.Columns.Add("Home Street");
                dt.Columns.Add("Home City");
                dt.Columns.Add("Home State");
                dt.Columns.Add("Title");
                dt.Columns.Add("Home Country/Region");
                dt.Columns.Add("Home Postal Code");
                dt.Columns.Add("Business Street");
                dt.Columns.Add("Business City");
                dt.Columns.Add("Business State");
                dt.Columns.Add("Business Postal Code");
                dt.Columns.Add("Office Location");
                dt.Columns.Add("Business Country/Region");
                dt.Columns.Add("Personal Web Page");
                dt.Columns.Add("Business Web Page");
                dt.Columns.Add("E-mail Address");
                dt.Columns.Add("Alternate Emails");
                dt.Columns.Add("Other POBox");
                dt.Columns.Add("Other Street");
                dt.Columns.Add("Other City");
                dt.Columns.Add("Other State");
                dt.Columns.Add("Other Country/Region");
                dt.Columns.Add("Other Postal Code");
                dt.Columns.Add("Birthday");
                dt.Columns.Add("Notes");
                dt.Columns.Add("Nickname");
                dt.Columns.Add("Pager");
                dt.Columns.Add("IM Address");
                dt.Columns.Add("RelationType");
                dt.Columns.Add("RelationWith");
                dt.Columns.Add("Children");
                dt.Columns.Add("Other Phone");
                dt.Columns.Add("Other Fax");
                dt.Columns.Add("Assistant Phone");
                dt.Columns.Add("Callback Phone");
                dt.Columns.Add("Car Phone");
                dt.Columns.Add("Company Phone");
                dt.Columns.Add("ISDN Phone");
                dt.Columns.Add("Primary Phone");
                dt.Columns.Add("Radio Phone");
                dt.Columns.Add("TTY_TDD Phone");
                dt.Columns.Add("Telex Phone");
                dt.Columns.Add("Anniversary");
                dt.Columns.Add("ImageByteArray");
                dt.Columns.Add("GoogleTalk");
                dt.Columns.Add("AIM");
                dt.Columns.Add("Skype");
                dt.Columns.Add("QQ");
                dt.Columns.Add("ICQ");
                dt.Columns.Add("MSN");
                dt.Columns.Add("Yahoo");
                dt.Columns.Add("JabberID");
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "createDataTable", ex);
            }
            return dt;
        }

        /// <summary>
        /// Builds a Google Contacts request authorized with the OAuth access token from
        /// p_ToKenResponse. A null token response throws inside the try, and the method then
        /// returns null after logging.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ContactsRequest createContactsRequest(string p_username, TokenResponse p_ToKenResponse)
        {
            ContactsRequest cRequest = null;
            try
            {
                RequestSettings rSettings = new RequestSettings(GoogleAccountCredentials.ApplicationName, p_ToKenResponse.AccessToken);
                // With AutoPaging on, feeds read through this request fetch further pages on their
                // own, so callers get every contact rather than only the first page.
                rSettings.AutoPaging = true;
                cRequest = new ContactsRequest(rSettings);

                if (cRequest != null)
                    MessageConst.m_ExceptionLogger.LogInformation(p_username + "=> ContactsRequest  is created.");
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("ReadingManager", "createContactsRequest", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("Stack Trace", null, ex.StackTrace);
            }
            return cRequest;
        }
        #endregion
        #endregion Methods

    }

}
