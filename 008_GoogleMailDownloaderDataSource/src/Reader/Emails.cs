/*
 * Downloads one account's mail from an IMAP source into PST, MBOX or EML output, and turns the
 * progress it receives into this class's own events and into rows of an error CSV. A constructor
 * stores the account and makes an Emails subfolder under the destination. One of
 * DownloadEmailsPST, DownloadEmailsMBOX or DownloadEmails then builds a BackupEmailProgress,
 * subscribes the private handlers and calls Start. The handlers pass writes, file-type notices and
 * login failures on to subscribers, count the mails read, and log folder or network errors through
 * writeToFile. The Redemption helpers open a PST and set m_objRootFolder, so createNewPST or
 * createPST must run before createFolders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using GoogleMailDownloaderDataSource.Classes;
using GoogleMailDownloaderDataSource.Events.WriterEvents;
using DataSourceCommon;
using System.Windows.Forms;
using Redemption;
using Microsoft.Win32;

namespace GoogleMailDownloaderDataSource.Reader
{
    /// <summary>
    /// One instance serves one account. The download methods share its credentials, its download
    /// path and its running mail count.
    /// </summary>
    class Emails
    {
 
        /// <summary>
        /// Prefix put in front of every log line written from the catch blocks below.
        /// </summary>
        String CLASS_NAME = "Emails";
        /// <summary>
        /// m_strDomain is appended after "@" when the user name has no "@" of its own. The second
        /// constructor sets it to an empty string, so "bob" becomes "bob@".
        /// </summary>
        String m_strUserName, m_strUserPassword, m_strDomain;
        #region "Events and Event handlers and Delegates"
        /// <summary>
        /// Subscribers return whether the email entry was written. objBMail_OnWriteEmail passes
        /// that value back to BackupEmailProgress.
        /// </summary>
        public delegate bool OnEmlWriteEventHandler(object sender, OnWriteEmailEntry ee);
        public event OnEmlWriteEventHandler OnWriteEmail;
        public delegate bool OnWiteFileTypeEventHandler(object sender, OnWriteOutputFileFromUserName ee);
        public event OnWiteFileTypeEventHandler OnWriteFileType;
        /// <summary>
        /// Raised by f_objBackUpProgressMail_OnLoginFailureEvent, and only when the failure carries
        /// a non-empty message.
        /// </summary>
        public delegate void OnLoginFailure(string p_uerName, string p_ErrorMess);
        public event OnLoginFailure OnLoginFail;     
        /// <summary>
        /// Raised once per mail read without error. iCount is the running total and rate carries
        /// the event's Error text as given.
        /// </summary>
        public delegate void OnEmailsEventCreated(int iCount,string rate);
        public event OnEmailsEventCreated OnEmailsEvent;
        #endregion "Events and Event handlers"

        /// <summary>
        /// Redemption session that createPST uses to open or add the destination PST store.
        /// </summary>
        RDOSession m_objRDOSession = null;
        /// <summary>
        /// IPM root of the destination PST, set at the end of createPST. getFolderInstance takes
        /// its store name out of folder paths, and createFolders starts its walk here.
        /// </summary>
        RDOFolder m_objRootFolder;
        /// <summary>
        /// Destination store opened or added by createPST; its default folders are deleted before
        /// it is saved.
        /// </summary>
        RDOPstStore m_objDestPstStore = null;
        
        DataSourceCommon.OUTPUT_MAILSTORE_TYPE m_enumOutputFormat = 0;
        /// <summary>
        /// sDownloadPath always ends in the Emails subfolder that the constructors create.
        /// sDestinationFolder is assigned only by DownloadEmailsMBOX.
        /// </summary>
        string sDestinationFolder, sDownloadPath;
        /// <summary>
        /// Counts successful mail reads for the whole life of the instance; nothing in this class
        /// resets it between downloads.
        /// </summary>
        int iMailsCount = 0;
        char[] m_InvalidCharecterArray;
        private DataSourceCommon.ClsSourceCredentials m_objSourceCredentials = null;
        private DataSourceCommon.ClsGMailDownLoadOptions m_objDownLoadOption = null;
        #region Constructors
        /// <summary>
        /// constructor to perfrom email download to pst or mbox
        /// </summary>
        /// <param name="strUsername"></param>
        /// <param name="strPassword"></param>
        /// <param name="strDomain"></param>
        /// <param name="sOutput"></param>
        /// <param name="sDownloadPath"></param>
        internal Emails(String strUsername, String strPassword, String strDomain, OUTPUT_MAILSTORE_TYPE sOutput, String sDownloadPath)
        {
            // The method signature is kept as a string so that logged errors name the method. The
            // same pattern repeats in every method below.
            String strMethodName = "Emails(String strUsername, String strPassword, String strDomain, DataSourceCommon.OUTPUT_MAILSTORE_TYPE sOutput, String sDownloadPath)";

            // Any failure, such as an invalid path, is logged and swallowed. The object is still
            // built with whatever fields were set before the error.
            try
            {
                m_strUserName = strUsername;
                m_strUserPassword = strPassword;
                m_strDomain = strDomain;

                m_enumOutputFormat = sOutput;
                this.sDownloadPath = sDownloadPath;

                // The caller's path gets an Emails subfolder, e.g. "D:\Out" becomes
                // "D:\Out\Emails". The folder is created if it is missing.
                this.sDownloadPath = Path.Combine(sDownloadPath, "Emails");
                if (!System.IO.Directory.Exists(this.sDownloadPath)) System.IO.Directory.CreateDirectory(this.sDownloadPath);

                m_InvalidCharecterArray = Path.GetInvalidFileNameChars();

            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }
        /// <summary>
        /// constructor to perfrom email download to pst or mbox
        /// </summary>
        /// <param name="p_objSourceCredentials"></param>
        /// <param name="p_objDownLoadOption"></param>
        internal Emails(ClsSourceCredentials p_objSourceCredentials, ClsGMailDownLoadOptions p_objDownLoadOption)
        {
            // Takes credentials and options from objects and also stores them. DownloadEmailsPST
            // reads m_objDownLoadOption, so the PST path needs this constructor.
            String strMethodName = "Emails(DataSourceCommon.ClsSourceCredentials p_objSourceCredentials, DataSourceCommon.ClsGMailDownLoadOptions p_objDownLoadOption)";

            try
            {
                // These values go into the shared ObjectHolder. DownloadEmailsMBOX and
                // DownloadEmails read them back from there instead of from m_objDownLoadOption.
                ObjectHolder.m_bDeleteAfterDownload = p_objDownLoadOption.DELETE_AFTER_DOWNLOAD;
                // The dates are stored as strings and parsed again with Convert.ToDateTime later,
                // so the text must round-trip under the current culture.
                ObjectHolder.strFromDate = p_objDownLoadOption.DOWN_LOAD_START_DATE_TIME.ToString();
                ObjectHolder.strTodate = p_objDownLoadOption.DOWN_LOAD_END_DATE_TIME.ToString();
                m_strUserName = p_objSourceCredentials.STR_USER_NAME;
                m_strUserPassword = p_objSourceCredentials.STR_USER_PASSWORD;
                m_strDomain = "";
                m_enumOutputFormat = p_objDownLoadOption.EMLFORMAT;
                this.m_objSourceCredentials = p_objSourceCredentials;
                this.m_objDownLoadOption = p_objDownLoadOption;
                // Same layout as the other constructor: the destination from the credentials gets
                // an Emails subfolder that is created on demand.
                this.sDownloadPath = p_objSourceCredentials.STR_DESTPATH;
                this.sDownloadPath = Path.Combine(sDownloadPath, "Emails");
                if (!System.IO.Directory.Exists(this.sDownloadPath)) System.IO.Directory.CreateDirectory(this.sDownloadPath);
               
                m_InvalidCharecterArray = Path.GetInvalidFileNameChars();

            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }
        #endregion
        #region To Create  pst in that required folder
        /// <summary>
        /// To Get Folder Instance to create PST Folder structure
        /// </summary>
        /// <param name="p_objFolder"></param>
        /// <param name="f_strFolderToSearch"></param>
        /// <param name="f_strFolderPath"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RDOFolder getFolderInstance(RDOFolder p_objFolder, string f_strFolderToSearch, string f_strFolderPath)
        {
            // Looks only at the direct children of p_objFolder. A child matches when its name and
            // its store-relative, unescaped path both equal the inputs, ignoring case.
            String strMethodName = "getFolderInstance(Redemption.RDOFolder p_objFolder, string f_strFolderToSearch,string f_strFolderPath)";
            try
            {
                // Redemption folder collections are 1-based, so the loop runs from 1 to Count
                // inclusive.
                int iCnt = p_objFolder.Folders.Count;
                for (int iFolderCnt = 1; iFolderCnt <= iCnt; iFolderCnt++)
                {
                    RDOFolder2 objSubFolder = (RDOFolder2)p_objFolder.Folders[iFolderCnt];
                    string f_strFolderPathTmp = objSubFolder.FolderPath;
                    // Removes the store name from the full path. For example "\\MyStore\Inbox"
                    // becomes "\\\Inbox", which is the form createFolders builds.
                    f_strFolderPathTmp = f_strFolderPathTmp.Replace(m_objRootFolder.Store.Name, "");

                    // Path segments are percent-escaped. A folder named "a/b" shows up as "a%2Fb"
                    // and is compared here as "a/b".
                    f_strFolderPathTmp = f_strFolderPathTmp.Replace("%2F", "/");
                    f_strFolderPathTmp = f_strFolderPathTmp.Replace("%25", "%");
                    f_strFolderPathTmp = f_strFolderPathTmp.Replace("%5C", "\\");

                    // Both the folder name and the full path must match. That way a same-named
                    // folder under another parent is not taken.
                    if ((objSubFolder.Name.Equals(f_strFolderToSearch, StringComparison.OrdinalIgnoreCase)
                        && f_strFolderPathTmp.Equals(f_strFolderPath, StringComparison.OrdinalIgnoreCase)))
                    {
                        RDOFolder f_objSubFolder = (RDOFolder)objSubFolder;
                        return f_objSubFolder;
                    }
                    else
                    {
                        if (objSubFolder.Folders.Count > 0)
                        {
                            getFolderInstance((RDOFolder)objSubFolder, f_strFolderToSearch, f_strFolderPath);
                        }
                    }                  
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
            // Reached when no direct child matches or an exception was logged. createFolders
            // treats null as "create it".
            return null;
        }


        /// <summary>
        /// To Create Folder Structure In Pst
        /// </summary>
        /// <param name="p_strFolderPath"></param>
        /// <param name="p_iFolderType"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private RDOFolder createFolders(string p_strFolderPath, int p_iFolderType)
        {
            // Walks a backslash-separated path down from m_objRootFolder, reusing existing folders
            // and adding missing ones with p_iFolderType. It returns the deepest folder.
            String strMethodName = "createFolders(String p_strFolderPath, int p_iFolderType)";
            RDOFolder f_objSubFolder = null;
            String[] f_strFolderNames = null;
            // Starts with two backslashes so the built path matches getFolderInstance's
            // store-stripped FolderPath form.
            String strTmpFolderPath = "\\\\";
            try
            {
                f_objSubFolder = m_objRootFolder;
                // For "Inbox\Work" the segments are "Inbox" and "Work". The paths looked up are
                // "\\\Inbox" and then "\\\Inbox\Work".
                f_strFolderNames = p_strFolderPath.Split('\\');
                RDOFolder f_objFolder;
                for (int f_iFolderCnt = 0; f_iFolderCnt < f_strFolderNames.Length; f_iFolderCnt++)
                {
                    String f_strFolderName = f_strFolderNames[f_iFolderCnt].ToString();
                    strTmpFolderPath += @"\" + f_strFolderName;
                    // The lookup is done in the current parent only, so each level is checked
                    // before descending.
                    f_objFolder = getFolderInstance(f_objSubFolder, f_strFolderName, strTmpFolderPath);
                    if (f_objFolder == null)
                    {

                        // A missing level is created under the current parent with the requested
                        // folder type, and the walk continues inside it.
                        f_objFolder = f_objSubFolder.Folders.Add(f_strFolderName, p_iFolderType);
                    }
                    f_objSubFolder = f_objFolder;
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
            // On an exception, this is the last folder reached, which may be m_objRootFolder
            // itself.
            return f_objSubFolder;
        }
        /// <summary>
        /// Creates new Pst Name eg: filename(1) when given filename exists in sent to location
        /// </summary>
        /// <param name="p_strDestPath"></param>
        /// <param name="p_strPstName"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string getNewPstName(string p_strDestPath, string p_strPstName)
        {
            // Tries the suffixes (1) to (99) and returns the first name whose .pst file does not
            // exist in p_strDestPath.
            String strMethodName = " getNewPstName(string p_strDestPath, string p_strPstName)";
            string strReturnName = null;
            try
            {
                //Looping to get New Possible File Name
                for (Int32 f_iCnt = 1; f_iCnt < 100; f_iCnt++)
                {
                    strReturnName = null;
                    // For "Mail", when Mail.pst and Mail(1).pst exist, the loop stops at
                    // "Mail(2)". If every suffix is taken, the loop ends and "Mail(99)" is
                    // returned.
                    strReturnName = p_strPstName + "(" + f_iCnt + ")";
                    if (!File.Exists(Path.Combine(p_strDestPath, strReturnName + ".pst")))
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
            return strReturnName;
        }
        /// <summary>
        /// Creates PST Create By Logging Into redemption.dll Session
        /// </summary>
        /// <param name="p_bIsUnicode"></param>
        /// <param name="f_strPstName"></param>
        /// <param name="f_strPstPath"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void createPST(bool p_bIsUnicode, string f_strPstName, string f_strPstPath)
        {
            // Opens or creates the PST at f_strPstPath, clears its default folders, saves it, and
            // sets m_objRootFolder for the folder helpers.
            String strMethodName = "createPST(bool p_bIsUnicode, string f_strPstName, string f_strPstPath)";

            try
            {
                // The format follows p_bIsUnicode: 2 when it is true and 3 when it is false.
                int PstType = 1;
                if (!p_bIsUnicode)
                {
                    PstType = 3;
                }
                else
                {
                    PstType = 2;
                }
                try
                {
                    // ValidateIPMTree makes sure the store has an IPM root. The root's folders are
                    // enumerated below.
                    m_objDestPstStore = m_objRDOSession.LogonPstStore(f_strPstPath, PstType, f_strPstName);
                    m_objDestPstStore.ValidateIPMTree();
                }
                catch
                {
                    // If opening the store as a PST fails, the session is logged on and the file
                    // is added as a store. Format 2 is tried first, then 3.
                    m_objRDOSession.Logon();
                    try
                    {
                        m_objDestPstStore = m_objRDOSession.Stores.AddPSTStore(f_strPstPath, 2);
                    }
                    catch
                    {
                        m_objDestPstStore = m_objRDOSession.Stores.AddPSTStore(f_strPstPath, 3);
                    }
                }

                //Deleting Inbox,Senditems etc folders that are created default when Pst is created
                foreach (RDOFolder f_objDefaultTmpFolder in m_objDestPstStore.IPMRootFolder.Folders)
                {
                    f_objDefaultTmpFolder.Delete();
                }


                m_objDestPstStore.Save();
                // Must be set last, because getFolderInstance and createFolders depend on this
                // root.
                m_objRootFolder = m_objDestPstStore.IPMRootFolder;
                
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }
        /// <summary>
        /// creates new PST After Checking for filename availability
        /// </summary>
        /// <param name="p_strDestPstPath"></param>
        /// <param name="p_strOLMName"></param>
        /// <param name="p_bIsUnicode"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void createNewPST(string p_strDestPstPath, string p_strOLMName, bool p_bIsUnicode)
        {
            // Builds "<dir>\<name>.pst". If that file exists, it switches to the next free
            // numbered name from getNewPstName before calling createPST.
            String strMethodName = "createNewPST(string p_strDestPstPath, string p_strOLMName, bool p_bIsUnicode)";
            try
            {
                string f_strOLMName = p_strOLMName;

                string f_strDestPstPath = Path.Combine(p_strDestPstPath, p_strOLMName + ".pst");
                //Checkfor file Existance
                if (File.Exists(f_strDestPstPath))
                {
                    //get ne dest pst path
                    f_strOLMName = getNewPstName(p_strDestPstPath, f_strOLMName);
                    f_strDestPstPath = Path.Combine(p_strDestPstPath, f_strOLMName + ".pst");
                }
                createPST(p_bIsUnicode, f_strOLMName, f_strDestPstPath);
            }

            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }




        #endregion
        #region "For Pst"
        /// <summary>
        /// Downloads emails when user selects the output as pst
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void DownloadEmailsPST()
        {
            // Downloads into a Unicode PST. The format passed to Start is fixed, whatever
            // m_enumOutputFormat holds.
            bool bSuccesss = false;
            BackupEmailProgress f_objBackUpProgressMail = null;
            String strMethodName = "DownloadEmailsPST()";
            try
            {
                string f_strAppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Temp\\" + m_strUserName + "\\";
                if(!Directory.Exists(f_strAppPath)) Directory.CreateDirectory(f_strAppPath);
                // In the PST path, names ending in ".com" or containing "@" are used as given. Any
                // other name gets "@" plus the domain appended. The MBOX and EML paths test only
                // for "@".
                if (m_strUserName.EndsWith(".com") || m_strUserName.Contains("@"))
                {
                    f_objBackUpProgressMail = new BackupEmailProgress(m_strUserName, m_strUserPassword, f_strAppPath, sDownloadPath);
                }
                else
                {
                    f_objBackUpProgressMail = new BackupEmailProgress(m_strUserName + "@" + m_strDomain, m_strUserPassword, f_strAppPath, sDownloadPath);

                }
                // All four progress events are routed to this instance's handlers, which pass them
                // on to this class's own events.
                f_objBackUpProgressMail.OnMailReadEvent += new BackupEmailProgress.OnMailReadEventHandler(objBMail_OnMailReadEvent);
                f_objBackUpProgressMail.OnWriteEmail += new BackupEmailProgress.OnEmlWriteEventHandler(objBMail_OnWriteEmail);
                f_objBackUpProgressMail.OnLoginFailureEvent += new BackupEmailProgress.OnLoginFailureEventHandler(f_objBackUpProgressMail_OnLoginFailureEvent);
                f_objBackUpProgressMail.OnWriteFileType += new BackupEmailProgress.OnCreateFileTypeEventHandeler(objBMail_OnWriteFileType);

                // Dates and the delete-after-download flag come straight from the option object.
                bSuccesss = f_objBackUpProgressMail.Start(m_objDownLoadOption.DOWN_LOAD_START_DATE_TIME, m_objDownLoadOption.DOWN_LOAD_END_DATE_TIME, true, OUTPUT_MAILSTORE_TYPE.OUTPUT_AS_UNICODE_PST, m_objDownLoadOption.DELETE_AFTER_DOWNLOAD);
                // A false result from Start is recorded as one connection-failure row in the error
                // CSV for this user.
                if (!bSuccesss)
                {
                    writeToFile(m_strUserName, "", "", "Connection to imap server failed");
                }

            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally { f_objBackUpProgressMail = null; }
        }

        /// <summary>
        /// handles login failure events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ee"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void f_objBackUpProgressMail_OnLoginFailureEvent(object sender, Events.OnLoginFailureEventArgs ee)
        {
            // Forwards login failures that carry a message. A failure with an empty message is
            // dropped without any log entry.
            String strMethodName = "f_objBackUpProgressMail_OnLoginFailureEvent()";

            try
            {
                if (!string.IsNullOrEmpty(ee.ErrorMessage))
                {
                    if (this.OnLoginFail != null)
                    {
                        this.OnLoginFail(ee.UserName, ee.ErrorMessage);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// object for onWriteFileType event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ee"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void objBMail_OnWriteFileType(object sender, OnWriteOutputFileFromUserName ee)
        {
            // Passes the file-type notice on unchanged, with the original sender, when a
            // subscriber exists.
            String strMethodName = "objBMail_OnWriteFileType()";

            try
            {
                if (this.OnWriteFileType != null)
                {
                    this.OnWriteFileType(sender, ee);
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        #endregion
        #region For Mbox
        /// <summary>
        /// Connects to Source and downloads emails in mbox files
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void DownloadEmailsMBOX()
        {
            // Downloads into MBOX files. The name test checks only for "@", and the dates are
            // parsed from the strings the second constructor stored.
            String strMethodName = "DownloadEmailsMBOX()";
            
            try
            {
                sDestinationFolder = sDownloadPath;
                string f_strAppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Temp\\" + m_strUserName + "\\";
                if (!Directory.Exists(f_strAppPath)) Directory.CreateDirectory(f_strAppPath);
                BackupEmailProgress f_objBackUpProgressMail;

                if (m_strUserName.Contains("@"))
                {
                    f_objBackUpProgressMail = new BackupEmailProgress(m_strUserName, m_strUserPassword, f_strAppPath, sDownloadPath);
                }
                else
                {
                    f_objBackUpProgressMail = new BackupEmailProgress(m_strUserName + "@" + m_strDomain, m_strUserPassword, f_strAppPath, sDownloadPath);
                }

                f_objBackUpProgressMail.OnWriteEmail += new BackupEmailProgress.OnEmlWriteEventHandler(objBMail_OnWriteEmail);
                f_objBackUpProgressMail.OnMailReadEvent += new BackupEmailProgress.OnMailReadEventHandler(objBMail_OnMailReadEvent);

                f_objBackUpProgressMail.OnLoginFailureEvent += new BackupEmailProgress.OnLoginFailureEventHandler(f_objBackUpProgressMail_OnLoginFailureEvent);
                f_objBackUpProgressMail.OnWriteFileType += new BackupEmailProgress.OnCreateFileTypeEventHandeler(objBMail_OnWriteFileType);
                // Convert.ToDateTime throws if the stored strings are missing or unparsable. The
                // catch below logs that and no download starts.
                bool bSuccess = f_objBackUpProgressMail.Start(Convert.ToDateTime(ObjectHolder.strFromDate), Convert.ToDateTime(ObjectHolder.strTodate), true, OUTPUT_MAILSTORE_TYPE.OUTPUT_AS_MBOX, ObjectHolder.m_bDeleteAfterDownload);
                if (!bSuccess)
                {
                    writeToFile(m_strUserName, "", "", "Connection to imap server failed");
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally { }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void objBMail_OnFolderReadEvent(object sender, Events.OnFolderReadEventArgs ee)
        {

        }
        #endregion
        /// <summary>
        /// Appends one row to EmailsError.csv under MessageClass.sDestination. The header line is
        /// written only when the file is first created.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void writeToFile(string UserName, string Subject, string FolderName, string reason)
        {
            String strMethodName = "writeToFile()";
            TextWriter tw = null;
            try
            {
                string f_strDestPath = null;
                f_strDestPath = MessageClass.sDestination.ToString();
                f_strDestPath = MessageClass.sDestination;
                f_strDestPath += "\\EmailsError.csv";
                if (!File.Exists(f_strDestPath))
                {
                    tw = new StreamWriter(f_strDestPath);
                    tw.WriteLine("UserName,FolderName,Subject,Reason");
                }
                else
                    tw = new StreamWriter(f_strDestPath, true);

                // Columns follow the header order: user, folder, subject, reason. The values are
                // joined with commas exactly as given.
                tw.WriteLine(UserName + "," + FolderName + "," + Subject + "," + reason);
                tw.Flush();
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally { if (tw != null) tw.Close(); tw = null; }
        }

        /// <summary>
        /// Connects to Source and downloads emails in .eml format
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void DownloadEmails()
        {
            // Downloads as .eml files. Here sDownloadPath serves as both the working folder and
            // the output folder.
            String strMethodName = "DownloadEmails()";
            bool f_bSuccess = false;
            try
            {
                BackupEmailProgress f_objBackUpProgressMail;

                if (!m_strUserName.Contains("@"))
                {
                    f_objBackUpProgressMail = new BackupEmailProgress(m_strUserName + "@" + m_strDomain, m_strUserPassword, sDownloadPath, sDownloadPath);
                }
                else
                {
                    f_objBackUpProgressMail = new BackupEmailProgress(m_strUserName, m_strUserPassword, sDownloadPath, sDownloadPath);

                }

                // Only three handlers are attached here. File-type notices are not subscribed on
                // the EML path.
                f_objBackUpProgressMail.OnMailReadEvent += new BackupEmailProgress.OnMailReadEventHandler(objBMail_OnMailReadEvent);
                f_objBackUpProgressMail.OnWriteEmail += new BackupEmailProgress.OnEmlWriteEventHandler(objBMail_OnWriteEmail);
                f_objBackUpProgressMail.OnLoginFailureEvent += new BackupEmailProgress.OnLoginFailureEventHandler(f_objBackUpProgressMail_OnLoginFailureEvent);
                f_bSuccess = f_objBackUpProgressMail.Start(Convert.ToDateTime(ObjectHolder.strFromDate), Convert.ToDateTime(ObjectHolder.strTodate), true, OUTPUT_MAILSTORE_TYPE.OUTPUT_AS_EML, ObjectHolder.m_bDeleteAfterDownload);
                if (!f_bSuccess)
                {
                    writeToFile(m_strUserName, "", "", "Connection to imap server failed");
                }
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("CLASS : " + CLASS_NAME + "Method Name:" + strMethodName + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
            finally { }
        }
        /// <summary>
        /// Forwards the write email event to the subscribers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ee"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool objBMail_OnWriteEmail(object sender, OnWriteEmailEntry ee)
        {
            // Returns the subscriber's answer. It returns false when nobody is subscribed or the
            // subscriber throws.
            try
            {

                if (this.OnWriteEmail != null)
                    return this.OnWriteEmail(sender, ee);
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
        /// <summary>
        /// Raises event on mail read
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ee"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void objBMail_OnMailReadEvent(object sender, Events.OnMailReadEventArgs ee)
        {
            // Handles the FolderPath field in order: empty is ignored, the sentinels
            // "NetworkInterrupt", "error" and FOLDERERROR log a CSV row, and anything else counts
            // as one mail read.
            try
            {

                if (string.IsNullOrEmpty(ee.FolderPath))
                {
                    return;
                }

                // Exact, case-sensitive sentinel for a lost connection. It logs one row naming the
                // affected folder.
                if (ee.FolderPath == "NetworkInterrupt")
                {
                    writeToFile(m_strUserName, "", ee.FolderName, "Some emails could not be retrieved due to internet connectivity failure.");
                    return;
                }
                // Matches "error" or FOLDERERROR in any case, but the FOLDERERROR check inside is
                // exact. FOLDERERROR in another case therefore gets the per-email message.
                if (ee.FolderPath.ToLower() == "error" || ee.FolderPath.ToLower() == MessageClass.FOLDERERROR.ToLower())
                {
                    try
                    {
                        if (ee.FolderPath == MessageClass.FOLDERERROR)
                        {
                            writeToFile(m_strUserName, "", ee.FolderName, "Error retrieving emails of this folder");
                            return;
                        }
                        // For hosts other than Gmail, the host name goes into the Subject column
                        // of the CSV row.
                        if (ee.IMAPhostName != "imap.gmail.com")
                        {
                            writeToFile(m_strUserName, ee.IMAPhostName, ee.FolderName, "Email could not be obtained");
                        }
                        else
                        {
                            writeToFile(m_strUserName, "", ee.FolderName, "Email could not be obtained");
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        MessageClass.m_objLogFile.Error("Emails class -> objBMail_OnMailReadEvent 1() : " + ex.Message);
                        MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
                        return;
                    }
                }
                // Only mails that reach this line are counted. Error and sentinel events return
                // earlier and leave the count unchanged.
                iMailsCount++;
                if (this.OnEmailsEvent != null)
                    this.OnEmailsEvent(iMailsCount, ee.Error);
            }
            catch (Exception ex)
            {
                MessageClass.m_objLogFile.Error("Emails class -> objBMail_OnMailReadEvent() : " + ex.Message);
                MessageClass.m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }
    }
}
