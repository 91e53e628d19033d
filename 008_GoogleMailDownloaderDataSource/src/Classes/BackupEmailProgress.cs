/*
 * Backs up a Gmail account over IMAP. Start logs in, announces the output store through
 * OnWriteFileType, lists the folders and searches each selectable one except All Mail with a
 * filter from getFilterString. Matches go to IterateHeaders, 100 per fetch, or to IterateMails,
 * five per fetch or one in delete mode. Those hand bundles to SaveEmlFromMSet or
 * SaveEmlFromMSetNew, which name an .eml path through generateEMLPath and pass each mail to
 * OnWriteEmail and OnMailReadEvent handlers; the class writes no message file itself. In delete
 * mode saved mail is tagged and copied to Trash, and full-message runs then expunge it there.
 */
namespace GoogleMailDownloaderDataSource.Classes
{
    using System;
    using System.IO;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Diagnostics;
    using System.Threading;
    using Chilkat;
    using GoogleMailDownloaderDataSource.Events;
    using DataSourceCommon;
    using PrinoVex.Gadgets;
    using Google.GData.Client;
    using Google.GData.Contacts;
    using Google.GData.Extensions;
    using DDay.iCal;
    using Google.GData.Documents;
    using Google.GData.Spreadsheets;
    using Google.GData.Calendar;
    
    using log4net;
    using SysWriterCommon;
    using TORTEZA.Writer;
    using TORTEZA.SysMessagingItems;

    /// <summary>
    /// Holds one account's credentials plus the state of one backup run. Start's finally block sets
    /// the folder cache and root mailbox to null, and only the constructors create them, so plan on
    /// one Start per instance.
    /// </summary>
    public class BackupEmailProgress
    {
        #region Private Member variable/fields(private string m_strVariableName)

        const string CLASS_NAME = "BackupEmailProgress";
        /// <summary>The keyword that marks the mails a delete-mode backup copies to Trash.</summary>
        const string TRASH_KEYWORD = "$BackupDeleted";

        /// <summary>
        /// Static loggers shared by every instance: ErrorWarnings receives exception messages and
        /// stack traces, while AppLog traces method entry and exit, also written at Error level.
        /// </summary>
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("ErrorWarnings");
        public static ILog m_objAppLogFile = log4net.LogManager.GetLogger("AppLog");
        /// <summary>
        /// Output format chosen by Start. In EML mode generateEMLPath builds one directory per IMAP
        /// folder under m_strActiveDir. In other modes every path stays in m_strActiveDir, and
        /// SaveEmlFromMSetNew raises OnWriteEmail a second time with this format.
        /// </summary>
        private DataSourceCommon.OUTPUT_MAILSTORE_TYPE m_enmOutputFormat = new OUTPUT_MAILSTORE_TYPE();

        string m_strMessage = String.Empty;
        /// <summary>
        /// Account credentials, sent at the first login and again at every reconnect inside Start,
        /// IterateMails and SaveEmlFromMSet.
        /// </summary>
        string m_strUserName = String.Empty;
        string m_strPassword = String.Empty;
        string m_strErrorMessage = String.Empty;
        /// <summary>
        /// Root of the .eml tree and of the LongFolderPath fallback. Only the four-argument
        /// constructor sets it, so with the other constructors Path.Combine yields paths relative
        /// to the working directory.
        /// </summary>
        string m_strActiveDir = String.Empty;
        /// <summary>
        /// Listing reference that Start passes to getAllFolders. It stays empty, which lists every
        /// folder, unless SaveEmptyFolder ran first and left its profile path here.
        /// </summary>
        string m_strNewPath = String.Empty;
        /// <summary>
        /// Scratch name shared by generateEMLPath and SaveEmptyFolder. After generateEMLPath it
        /// holds the last file base name, including any _n suffix added to avoid a clash.
        /// </summary>
        string m_strNewFileName = String.Empty;
        string m_strMailBoxName = String.Empty;
        /// <summary>
        /// Holds the full IMAP name while Start selects a folder, then only its last segment,
        /// cleaned for file use. The reconnect paths in IterateMails reselect by whatever it holds
        /// at that moment.
        /// </summary>
        string m_strFolderName = String.Empty;
        /// <summary>
        /// Output store details: the destination directory from the four-argument constructor, and
        /// the path and file name that CreateOutPutFileFromUserName derives for the chosen format.
        /// </summary>
        string m_strDestinationPSTFolder = String.Empty;
        string m_strPSTCompleteFilePath = String.Empty;
        string m_strPSTFileName = String.Empty;

        bool m_boolSSLFlag;
        bool m_boolHeaderAndBody;
        /// <summary>
        /// Delete mode, set only through the five-argument Start and kept for later runs. It
        /// shrinks bundles to one message and makes the save methods return true, so the caller
        /// copies saved mail to Trash. It also makes full-message folders expunge those copies.
        /// </summary>
        bool m_bIsDelete = false;
        /// <summary>
        /// Set when ConnectToImapServer fails inside Start, whether the connect step or the login
        /// step failed. Only the constructors clear it.
        /// </summary>
        bool m_bInvalidCredentials = false;

        int m_iPortNumber;
        int m_intTotalParts;
        /// <summary>
        /// Messages fetched per bundle in IterateMails. Delete mode changes it to 1, and nothing
        /// sets it back for the life of the instance.
        /// </summary>
        int m_iBundelSize = 5;
        /// <summary>
        /// Per-folder percentage sent with OnFolderReadEvent. IterateMails and IterateHeaders
        /// recompute it on each pass, and SaveEmptyFolder sets it to 100.
        /// </summary>
        int m_iPercentageFolder;
        /// <summary>
        /// Folder-level progress, computed as 100 * (index + 1) / folder count. The third of four
        /// folders gives 75. It is sent with most progress and mail events.
        /// </summary>
        int m_iPercentageWhole;
        int m_iYear;
        /// <summary>
        /// Number of mailboxes that getAllFolders lists under the current folder, reported with
        /// OnFolderReadEvent.
        /// </summary>
        int m_iSubFolderCount;
        /// <summary>
        /// Mails handled in the current folder. Start resets it for each folder, so the check
        /// against 25 that applies when Util.IsFullVersion returns false counts per folder, not per
        /// run.
        /// </summary>
        int m_iMailCount = 0;
        int m_iThreadCount = 0;
        private static int m_iThreadCounter = 0;
        /// <summary>
        /// Last transfer rate computed by the save methods. Its string form goes out with every
        /// OnMailReadEvent.
        /// </summary>
        double m_dRate = 0;

        /// <summary>
        /// Invalid file-name characters, loaded by Start. The EML branch of generateEMLPath loops
        /// over this array, so calling that method before Start throws inside it and yields an
        /// empty path.
        /// </summary>
        char[] m_InvalidCharSet;
        /// <summary>
        /// Static counter shared by all instances and starting at 1. It numbers the delete-mode log
        /// lines written by both save methods.
        /// </summary>
        public static ulong m_iDeleteCount = 1;

        public Hashtable m_htMailBoxMaintainer = new Hashtable();
        /// <summary>
        /// Folder cache for one run, keyed by the cleaned path, such as \\Sent Items\. IMAP folders
        /// that map to the same path share one Folder object and its id.
        /// </summary>
        public Hashtable m_htChileParentFolderMaintainer = new Hashtable();
        /// <summary>
        /// Root mailbox and its id, created fresh by each Start with a new GUID. Every cached
        /// Folder names this id as its parent.
        /// </summary>
        public Mailbox m_objGlobalMailBox = null;
        public MailboxID m_objGlobalMailBoxID = null;
        /// <summary>
        /// Folder object of the IMAP folder being processed. SaveEmlFromMSetNew hands it to the
        /// writer as SYS_FOLDER.
        /// </summary>
        public Folder m_objFoundFolder = null;

        public Guid m_GenerateGUID = new Guid();

        #endregion

        
        #region Event Handler

        /// <summary>
        /// Raised by ConnectToImapServer with code 4 when Login succeeds. It is not raised when the
        /// credentials passed in are null, because login is then skipped.
        /// </summary>
        public delegate void OnLoginSuccessEventHandler(object sender, OnLoginSuccessEventArgs ee);
        public event OnLoginSuccessEventHandler OnLoginSuccessEvent;

        /// <summary>
        /// Raised by ConnectToImapServer with code 2 when Login returns false. Start then returns
        /// before touching any folder.
        /// </summary>
        public delegate void OnLoginFailureEventHandler(object sender, OnLoginFailureEventArgs ee);
        public event OnLoginFailureEventHandler OnLoginFailureEvent;

        /// <summary>
        /// Connection events from ConnectToImapServer. Success and failure both carry code 3, so
        /// handlers can tell them apart only by which event fired.
        /// </summary>
        public delegate void ConnectionSuccessEventHandler(object sender, ConnectionSuccessEventArgs ee);
        public event ConnectionSuccessEventHandler ConnectionSuccessEvent;

        public delegate void ConnectionFailureEventHandler(object sender, ConnectionFailureEventArgs ee);
        public event ConnectionFailureEventHandler ConnectionFailureEvent;

        /// <summary>
        /// Raised after each processed folder. A folder whose search finds no messages raises it
        /// twice: once from the empty-result branch and once after the folder.
        /// </summary>
        public delegate void OnFolderReadEventHandler(object sender , OnFolderReadEventArgs ee);
        public event OnFolderReadEventHandler OnFolderReadEvent;

        /// <summary>
        /// Per-mail report. The fourth argument carries the written path on success, or the marker
        /// "Error", "NetworkInterrupt" or MessageClass.FOLDERERROR on failure. On some error
        /// reports the mail subject takes the place of the server name.
        /// </summary>
        public delegate void OnMailReadEventHandler(object sender , OnMailReadEventArgs ee);
        public event OnMailReadEventHandler OnMailReadEvent;

        /// <summary>
        /// Progress report. Its first argument is the user name or the folder name, depending on
        /// which loop raises it.
        /// </summary>
        public delegate void OnProgressEventHandler(object sender, OnProgressEventArgs ee);
        public event OnProgressEventHandler OnProgressEvent;

        /// <summary>
        /// Asks handlers to write a mail. With several subscribers, the delegate invocation returns
        /// only the last handler's bool. SaveEmlFromMSetNew reports the mail only when that value
        /// is true, while generateEMLPath ignores it.
        /// </summary>
        public delegate bool OnEmlWriteEventHandler(object sender, Events.WriterEvents.OnWriteEmailEntry ee);
        public event OnEmlWriteEventHandler OnWriteEmail;

        /// <summary>
        /// Raised once per Start, after login and before any folder is read, with the output store
        /// path so handlers can prepare it.
        /// </summary>
        public delegate void OnCreateFileTypeEventHandeler(object sender, Events.WriterEvents.OnWriteOutputFileFromUserName ee);
        public event OnCreateFileTypeEventHandeler OnWriteFileType;

        #endregion

        #region Constructor Method

        /// <summary>
        /// Leaves the credentials and both destination folders empty, so a working run needs one of
        /// the other constructors. It re-sets the fields to their declared values and configures
        /// log4net from the application config file.
        /// </summary>
        public BackupEmailProgress()
        {
            m_enmOutputFormat = new OUTPUT_MAILSTORE_TYPE();

            m_strMessage = String.Empty;
            m_strUserName = String.Empty;
            m_strPassword = String.Empty;
            m_strErrorMessage = String.Empty;
            m_strActiveDir = String.Empty;
            m_strNewPath = String.Empty;
            m_strNewFileName = String.Empty;
            m_strMailBoxName = String.Empty;
            m_strFolderName = String.Empty;
            m_strDestinationPSTFolder = String.Empty;
            m_strPSTCompleteFilePath = String.Empty;
            m_strPSTFileName = String.Empty;

            m_bIsDelete = false;
            m_bInvalidCredentials = false;

            m_iBundelSize = 5;
            m_iMailCount = 0;
            m_iThreadCount = 0;
            m_dRate = 0;

            m_htMailBoxMaintainer = new Hashtable();
            m_htChileParentFolderMaintainer = new Hashtable();
            m_objGlobalMailBox = null;
            m_objGlobalMailBoxID = null;
            m_objFoundFolder = null;
            m_GenerateGUID = new Guid();
            log4net.Config.XmlConfigurator.Configure();
        }

        /// <summary>
        /// Constructor for BackupEmail Class
        /// </summary>
        /// <param name="p_strUserName">String. User Name</param>
        /// <param name="p_strPassword">String. Password </param>
        /// <param name="p_strDestinationEMLFolder">String.Path of destination EML Folder</param>
        /// <param name="p_strDestinationPSTFolder">Strint. Path of destination of PST File</param>
        public BackupEmailProgress(String p_strUserName, String p_strPassword, 
            String p_strDestinationEMLFolder, String p_strDestinationPSTFolder) : 
            this(p_strUserName, p_strPassword, GmailBackupEngineConstants.IMAP_SERVER_PORT, true, true)
        {
            try
            {
                // The chained five-argument constructor has already run, so the two folder paths
                // are the only thing added here. log4net is configured a second time.
                log4net.Config.XmlConfigurator.Configure();
                m_objAppLogFile.Error("BackupEmailProgress -->BackupEmail(String userName, String password, String sDestinationFolder) Method Started.");
                // The EML root and the PST/MBOX destination are kept apart.
                // CreateOutPutFileFromUserName creates the latter when Start runs.
                m_strActiveDir = p_strDestinationEMLFolder;
                m_strDestinationPSTFolder = p_strDestinationPSTFolder;
                m_objAppLogFile.Error("BackupEmailProgress -->BackupEmail(String userName, String password, String sDestinationFolder) Sucessfully out from Method.");
            }
            catch (Exception)
            {

            }
            
        }


        /// <summary>
        /// Constructor for BackupEmail class
        /// </summary>
        /// <param name="p_strUserName">String.User name</param>
        /// <param name="p_strPassword">String.Password</param>
        public BackupEmailProgress(String p_strUserName, String p_strPassword, int p_iport, bool SSL, bool HAB)
        {
            // Performs the same field reset as the parameterless constructor, then stores the
            // credentials. The destination folders stay empty unless the four-argument constructor
            // chained here.
            m_enmOutputFormat = new OUTPUT_MAILSTORE_TYPE();

            m_strMessage = String.Empty;
            m_strUserName = String.Empty;
            m_strPassword = String.Empty;
            m_strErrorMessage = String.Empty;
            m_strActiveDir = String.Empty;
            m_strNewPath = String.Empty;
            m_strNewFileName = String.Empty;
            m_strMailBoxName = String.Empty;
            m_strFolderName = String.Empty;
            m_strDestinationPSTFolder = String.Empty;
            m_strPSTCompleteFilePath = String.Empty;
            m_strPSTFileName = String.Empty;

            m_bIsDelete = false;
            m_bInvalidCredentials = false;

            m_iBundelSize = 5;
            m_iMailCount = 0;
            m_iThreadCount = 0;
            m_dRate = 0;

            m_htMailBoxMaintainer = new Hashtable();
            m_htChileParentFolderMaintainer = new Hashtable();
            m_objGlobalMailBox = null;
            m_objGlobalMailBoxID = null;
            m_objFoundFolder = null;
            m_GenerateGUID = new Guid();

            log4net.Config.XmlConfigurator.Configure();
            m_strUserName = p_strUserName;
            m_strPassword = p_strPassword;
            m_iPortNumber = p_iport;
            m_boolSSLFlag = SSL;
            m_boolHeaderAndBody = HAB;
        }
        #endregion

        #region Accessor and Modifier Method
        /// <summary>
        /// Start clears it to null on entry. After a failed connect or login it holds the IMAP
        /// client's LastErrorText.
        /// </summary>
        internal String LastErrorMessage
        {
            get { return this.m_strErrorMessage; }
            set { this.m_strErrorMessage = value; }
        }
        #endregion

        #region  IMAP Commands

        /// <summary>
        /// Creates an Imap client on port 993 with SSL and peek mode.
        /// Returns true if the client was created and false otherwise.
        /// The imap client is stored in the p_objClient
        /// </summary>
        /// <param name="p_objClient"></param>
        /// <returns></returns>
        public bool CreateImapClient(out Imap p_objClient)
        {
            // Returns true once the client has its port and SSL set. The out parameter stays null
            // only when the Imap constructor itself throws.
            bool boolDoneProcess = false;
            p_objClient = null;
            try
            {
                m_objAppLogFile.Error("BackupEmailProgress -->CreateImapClient(out Imap p_objClient) Method Started.");
                p_objClient = new Imap();
                p_objClient.Port = GmailBackupEngineConstants.IMAP_SERVER_PORT;
                p_objClient.Ssl = true;
                boolDoneProcess = true;
                // Peek mode keeps fetches from setting the \Seen flag, so SaveEmlFromMSetNew can
                // read each message's own read state into UnRead.
                p_objClient.PeekMode = true;
                m_objAppLogFile.Error("BackupEmailProgress -->CreateImapClient(out Imap p_objClient) Succesfully out.");

            }
            catch (Exception e4)
            {
                m_objAppLogFile.Error("BackupEmailProgress -->CreateImapClient(out Imap p_objClient) Error in method.");
                m_objLogFile.Error("BackupEmailProgress-->CreateImapClient()", e4);
            }
            return boolDoneProcess;
        }
        #endregion

        #region Start Methods

        
        /// <summary>
        /// Builds the IMAP search key for a date range. Two values on the same day give
        /// "SENTON d-MON-yyyy", whatever their times of day.
        /// Otherwise it gives "SINCE from BEFORE to", and because BEFORE excludes its own day, mail
        /// sent on the to-date is not matched.
        /// </summary>
        public String getFilterString(DateTime dtFromDate, DateTime dtToDate)
        {
            String strIMAPSearchCriteria = null;
            try
            {
                m_objAppLogFile.Error("BackupEmailProgress -->getFilterString Method Started.");
                // Only calendar dates are compared. Day 5 to day 9 of March gives "SINCE
                // 5-MAR-yyyy BEFORE 9-MAR-yyyy", which matches days 5 to 8. Days are not
                // zero-padded, and the month names come from getMonthByName.
                if (dtFromDate.Date.CompareTo(dtToDate.Date) == 0)
                    strIMAPSearchCriteria = "SENTON " + dtFromDate.Date.Day + "-" + getMonthByName(dtFromDate.Date.Month) + "-" + dtFromDate.Date.Year.ToString();
                else
                    strIMAPSearchCriteria = "SINCE " + dtFromDate.Date.Day + "-" + getMonthByName(dtFromDate.Date.Month) + "-" + dtFromDate.Date.Year.ToString() + " BEFORE " + dtToDate.Date.Day + "-" + getMonthByName(dtToDate.Date.Month) + "-" + dtToDate.Date.Year.ToString();
                m_objAppLogFile.Error("BackupEmailProgress -->getFilterString Sucessfully Out from Method ");
              }
            catch (Exception e1)
            {
                m_objAppLogFile.Error("BackupEmailProgress -->getFilterString Error in Method.");
                m_objLogFile.Error("BackupEmailProgress-->getFilterString()  Error due to:-" + e1.Message);
                m_objLogFile.Error(e1.StackTrace);
               
            }
            // The result is null only when building the string threw.
            return strIMAPSearchCriteria;
        } 

    /// <summary>
    /// Stores the delete flag in a field, so it also applies to later four-argument Start calls on
    /// this instance. Exceptions from the run become false.
    /// </summary>
    public bool Start(DateTime dtFromDate, DateTime dtToDate,bool headerandbody,OUTPUT_MAILSTORE_TYPE sOutputFormat , bool DeleteFlag)
    {
        try
        {
            m_bIsDelete = DeleteFlag;
            return Start(dtFromDate, dtToDate, headerandbody, sOutputFormat);
        }
        catch (Exception e1)
        {
            m_objLogFile.Error("BackupEmailProgress-->Start()  Error due to:-" + e1.Message);
            return false;
        }
       
    }


        /// <summary>
        /// Runs the whole backup. It returns the select result of the last folder, or true when the
        /// last folder was processed. It returns false when connect or login fails or when the
        /// folder list is null.
        /// </summary>
        public bool Start(DateTime dtFromDate, DateTime dtToDate,bool headerandbody,OUTPUT_MAILSTORE_TYPE sOutputFormat )    
        {
            bool boolGetNextFolder = false;

            m_strErrorMessage = null;
            Imap _objClient = null;
            m_enmOutputFormat = sOutputFormat;

            m_InvalidCharSet = System.IO.Path.GetInvalidFileNameChars();
            try
            {
                m_objAppLogFile.Error("BackupEmailProgress -->Start() Method Started.");
                CreateImapClient(out  _objClient);
                //Start connection to the imap server
                if (ConnectToImapServer(ref _objClient, m_strUserName, m_strPassword) == false)
                {
                    m_strErrorMessage = _objClient.LastErrorText;
                    m_objLogFile.Error("BackupEmailProgressStart()Unable to Connect To Server");
                    m_bInvalidCredentials = true;
                    return false;
                }

                
                // The output store is announced before any folder is read, so OnWriteFileType
                // handlers can prepare it before the first OnWriteEmail.
                CreateOutPutFileFromUserName(m_strUserName, sOutputFormat);

                // Creates a fresh root mailbox for this run. Its empty reader id and the name
                // "Personel Folder" reach every Folder through m_objGlobalMailBox.
                m_objGlobalMailBoxID = new MailboxID();
                m_objGlobalMailBoxID.m_strMailboxID = Guid.NewGuid().ToString();
                m_objGlobalMailBoxID.m_strReaderID = "";
                m_objGlobalMailBox = new Mailbox(m_objGlobalMailBoxID, "Personel Folder");

                // With the default empty reference, the "*" pattern lists every folder at every
                // level, so nested folders appear as entries of their own.
                Mailboxes objMailBoxes = getAllFolders(_objClient, m_strNewPath);

                if (null != objMailBoxes)
                {
                    m_objAppLogFile.Error("BackupEmailProgress -->Start() All folder Retrived sucessfully.");
                    for (int i = 0; i < objMailBoxes.Count; i++)
                    {
                        // The retry budget, the mail count and the folder name start over for
                        // every folder.
                        int iRetryCount = 0;
                        try
                        {
                            m_iMailCount = 0;
                            m_strFolderName = null;
                            // Selection loop. It ends on All Mail, on a successful select, when
                            // "[Gmail]" fails, after ten failed retries, or when the retry code
                            // throws.
                            while (true)
                            {
                                m_strFolderName = objMailBoxes.GetName(i).ToString();
                                boolGetNextFolder = _objClient.SelectMailbox(m_strFolderName);
                                m_objAppLogFile.Error("BackupEmailProgress -->Start() *******************************************************************");
                                m_objAppLogFile.Error("BackupEmailProgress -->Start() Selected mail box =: " + m_strFolderName);
                                // Any name containing "[gmail]/all mail", in any case, leaves the
                                // loop at once and is excluded again below, so that folder is
                                // never searched.
                                if (m_strFolderName.ToLower().Contains("[Gmail]/All Mail".ToLower()))
                                {
                                    break;
                                }
                                else if (boolGetNextFolder == false)
                                {
                                    m_objAppLogFile.Error("BackupEmailProgress -->Start() fail to open the mail box =: " + objMailBoxes.GetName(i).ToString());
                                    try
                                    {
                                        // Condition for validating as the for the first time selection cannot be failed case as it is a valid folder
                                        if (m_strFolderName.Equals("[Gmail]"))
                                        {
                                            break;
                                        }
                                        // Allows up to ten retries: wait 100 ms, reconnect, log
                                        // in, and continue so the select runs again. If
                                        // reconnecting throws, the catch logs it, and the break
                                        // after it gives up on the folder without an error event.
                                        if (iRetryCount < 10)
                                        {
                                            try
                                            {
                                                m_objLogFile.Debug("Sleeping for 1 second");
                                                System.Threading.Thread.Sleep(100);
                                                iRetryCount++;
                                                _objClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                                _objClient.Login(m_strUserName, m_strPassword);
                                                m_objLogFile.Debug("Attempt to reconnect to IMAP in start :" + iRetryCount);
                                                continue;
                                            }
                                            catch (Exception e3)
                                            {
                                                m_objAppLogFile.Error("BackupEmailProgress -->Start() Selected mail box =: " + objMailBoxes.GetName(i).ToString());
                                                m_objLogFile.Error("BackupEmailProgress-->Start()  Error due to:-  " + e3);
                                            }
                                        }
                                        else 
                                        { 
                                            // After ten failed retries the folder is reported as
                                            // FOLDERERROR and skipped.
                                            if (OnMailReadEvent != null)
                                                OnMailReadEvent(this, new OnMailReadEventArgs(m_strUserName, "imap.gmail.com", m_strFolderName, MessageClass.FOLDERERROR, null, m_iPercentageWhole, Convert.ToString(m_dRate)));
                                            m_objLogFile.Error(_objClient.LastErrorText);
                                        }
                                        break;
                                    }
                                    catch (Exception e1)
                                    {
                                        m_objLogFile.Fatal("BackupEmailProgress-->Start()Error in catch block 1 of Start()" + e1.Message);
                                        m_objLogFile.Fatal("Error in catch block 1 of Start()" + e1.StackTrace);
                                        break;
                                    }
                                }
                                else
                                    break;
                            }
                            // The folder is processed only when the last select succeeded. A
                            // failed or abandoned select leaves boolGetNextFolder false.
                            if (boolGetNextFolder && !m_strFolderName.ToLower().Contains("[Gmail]/All Mail".ToLower()))
                            {
                                // Uses integer division: folder 2 of 3 gives 66, and folder 3 of 4
                                // gives 75.
                                m_iPercentageWhole = ((100 * (i + 1)) / objMailBoxes.Count);
                                // A null child listing throws on Count and lands in the per-folder
                                // catch, which reports FOLDERERROR.
                                Mailboxes objMailBoxes1 = getAllFolders(_objClient, m_strFolderName);

                                m_iSubFolderCount = objMailBoxes1.Count;


                                bool boolHeaders = true;

                                string strIMAPSearchCriteria = "";
                                TimeSpan ts = new TimeSpan();
                                // TimeSpan.Days truncates toward zero. Only a to-date at least a
                                // whole day before the from-date gives a negative value and the
                                // unfiltered "ALL" search.
                                ts = dtToDate.Subtract(dtFromDate);
                                if (ts.Days >= 0)
                                {
                                    strIMAPSearchCriteria = getFilterString(dtFromDate, dtToDate);
                                }
                                else
                                {
                                    strIMAPSearchCriteria = "ALL";
                                }

                                try
                                {
                                    bool boolSplitMessageSet = false;
                                    Chilkat.MessageSet objMessageSet = null;
                                    // Single-day filter: the folder's full list is fetched first.
                                    // Under 500 messages, for example 120, the ALL set is kept and
                                    // IterateMails filters by day on the client. At 500 or more,
                                    // the server-side SENTON search replaces it and the client
                                    // filter is skipped.
                                    if (strIMAPSearchCriteria.Contains("SENTON"))
                                    {
                                        //Need to Split the Copying of messages
                                        objMessageSet = _objClient.Search("ALL", boolHeaders);
                                        if (objMessageSet.Count >= 500)
                                        {
                                            boolSplitMessageSet = true;
                                            objMessageSet = _objClient.Search(strIMAPSearchCriteria, boolHeaders);
                                        }
                                        
                                    }
                                    else
                                    {
                                        objMessageSet = _objClient.Search(strIMAPSearchCriteria, boolHeaders);
                                    }

                                    // A null set means the search failed, so the folder is
                                    // reported as FOLDERERROR.
                                    if (null != objMessageSet)
                                    {
                                        m_objAppLogFile.Error("BackupEmailProgress -->Start() All mails retrived sucessfully. total count= " + objMessageSet.Count);
                                        if (objMessageSet.Count != 0)
                                        {
                                            // Builds the cache key path. "[Gmail]/Sent Mail"
                                            // becomes \\[Gmail]\Sent Mail, is mapped to \\Sent
                                            // Items, and is cleaned to \\Sent Items\.
                                            // "Work/Projects" becomes \\Work\Projects\.
                                            string fn = @"\\" + m_strFolderName.Replace(@"/", @"\");
                                            // The mapping must run first, because it matches exact
                                            // strings without the trailing backslash that
                                            // RemoveInvalidCharFromPath adds.
                                            MappedGMailFolderWithOutlook(ref fn);
                                            RemoveInvalidCharFromPath(ref fn);
                                            try
                                            {
                                                // Keeps the last segment, so "Work/Projects" gives
                                                // "Projects". A name without a slash gives
                                                // LastIndexOf -1, so Substring(0) keeps it whole.
                                                m_strFolderName = m_strFolderName.Substring(m_strFolderName.LastIndexOf(@"/") + 1);
                                            }
                                            catch (Exception e3)
                                            {
                                                m_strFolderName= m_strFolderName;
                                            }
                                            RemoveInvalidCharFromName(ref m_strFolderName);

                                            //Checking whether key is present with Hashtable object or not
                                            if (m_htChileParentFolderMaintainer.Contains(fn))
                                            {
                                                m_objFoundFolder = (Folder)m_htChileParentFolderMaintainer[fn];
                                            }
                                            else
                                            {
                                                // A new Folder gets a fresh GUID id under the root
                                                // mailbox, the EMAIL type, the cleaned path and the
                                                // short name.
                                                FolderID objFolderId = new FolderID();
                                                objFolderId.m_objMailboxId = m_objGlobalMailBox.m_objMailboxID;
                                                objFolderId.m_strFolderID = System.Guid.NewGuid().ToString();

                                                //Folder object name is @folderPath
                                                m_objFoundFolder = new TORTEZA.SysMessagingItems.Folder();
                                                m_objFoundFolder.m_folderPath = fn;
                                                m_objFoundFolder.m_FolderType = FolderType.EMAIL;
                                                m_objFoundFolder.m_objFolderID = objFolderId;
                                                m_objFoundFolder.m_parentFolderID = m_objGlobalMailBox.m_objMailboxID.m_strMailboxID;
                                                m_objFoundFolder.m_strFolderName = m_strFolderName;
                                                m_objFoundFolder.m_strMailboxName = m_objGlobalMailBox.m_strMailboxName;
                                                m_htChileParentFolderMaintainer.Add(m_objFoundFolder.m_folderPath, m_objFoundFolder);
                                            }


                                            // Headers-only runs go through IterateHeaders. They
                                            // get no day filter and no Trash expunge.
                                            if (!headerandbody)
                                            {
                                                retrieveHeaders(objMessageSet, _objClient, m_strFolderName);
                                            }
                                            else
                                            {
                                                // The client-side day filter applies only when the
                                                // full ALL set was kept. A server-side SENTON set is
                                                // already limited to that day.
                                                if (strIMAPSearchCriteria.Contains("SENTON") && (!boolSplitMessageSet))
                                                    retrieveandCreateEmailClObject(objMessageSet, _objClient, m_strFolderName, dtFromDate);
                                                else                                                
                                                retrieveandCreateEmailClObject(objMessageSet, _objClient, m_strFolderName);

                                            }
                                        }
                                        else
                                        {
                                            if (OnFolderReadEvent != null)
                                            {
                                                m_iPercentageFolder = m_iPercentageFolder + m_iPercentageFolder;
                                                OnFolderReadEvent(this, new OnFolderReadEventArgs(m_strUserName, "imap.gmail.com", m_strFolderName, m_strNewPath, objMailBoxes.Count, m_iSubFolderCount, m_strMessage, m_iPercentageFolder));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (OnMailReadEvent != null)
                                            OnMailReadEvent(this, new OnMailReadEventArgs(m_strUserName, "imap.gmail.com", m_strFolderName, MessageClass.FOLDERERROR, null, m_iPercentageWhole, Convert.ToString(m_dRate)));
                                    }
                                }
                                catch (Exception e0)
                                {
                                    m_objLogFile.Fatal("BackupEmailProgress-->Start()    Error in for loop of dates on start" + e0.Message);
                                    m_objLogFile.Fatal("BackupEmailProgress-->Start()   Error in for loop of dates on start" + e0.StackTrace);
                                }

                                // A processed folder counts as success for the return value,
                                // whatever happened inside the search.
                                boolGetNextFolder = true;
                                if (OnFolderReadEvent != null)
                                {
                                    OnFolderReadEvent(this, new OnFolderReadEventArgs(m_strUserName, "imap.gmail.com", m_strFolderName, m_strNewPath, objMailBoxes.Count, m_iSubFolderCount, m_strMessage, m_iPercentageFolder));
                                }
                            }

                        }
                        catch (Exception e2)
                        {
                            m_objLogFile.Fatal("BackupEmailProgress-->Start()Error in for loop on start" + e2.Message);
                            m_objLogFile.Fatal("BackupEmailProgress-->Start()Error in for loop on start" + e2.StackTrace);
                            try
                            {
                                string newMailFolder = "";
                                newMailFolder = objMailBoxes.GetName(i).ToString();
                                if (OnMailReadEvent != null)
                                    OnMailReadEvent(this, new OnMailReadEventArgs(m_strUserName, "imap.gmail.com", newMailFolder, MessageClass.FOLDERERROR, null, m_iPercentageWhole, Convert.ToString(m_dRate)));
                            }
                            catch (Exception e3)
                            {
                                m_objLogFile.Fatal("BackupEmailProgress-->Start()Error in catch block of Start()" + e3.Message);
                                m_objLogFile.Fatal("BackupEmailProgress-->Start()Error in catch block of Start()" + e3.StackTrace);
                            }
                        }

                    }
                    // Sends the final progress report with the last computed whole-run percentage.
                    if (OnProgressEvent != null)
                    {
                        OnProgressEvent(this, new OnProgressEventArgs(m_strUserName, m_strMessage, m_iPercentageWhole));
                    }
                }
                m_objAppLogFile.Error("BackupEmailProgress -->Start() Sucessfully out from Method.");
            }
            catch (Exception e2)
            {
                m_objAppLogFile.Error("BackupEmailProgress -->Start() Error in last Try catch.");

                m_objLogFile.Fatal("BackupEmailProgress-->Start()" + e2.Message);
                m_objLogFile.Fatal("BackupEmailProgress-->Start()" + e2.StackTrace);
            }
            finally
            {
                m_objGlobalMailBox = null;
                m_objGlobalMailBoxID = null;
                m_htChileParentFolderMaintainer = null;
                m_htMailBoxMaintainer = null;
                m_objFoundFolder = null;
                _objClient.Disconnect();
            }
            return boolGetNextFolder;
        }
        #endregion


        #region Headers EML & (Outlook Structure).

        /// <summary>
        /// Mappying of Google Mailb folder and Outlook Mail Box 
        /// </summary>
        /// <param name="m_strKey"></param>
        private void MappedGMailFolderWithOutlook(ref string m_strKey)
        {
            try
            {
                // Renames Gmail's five system folders, for example \\[Gmail]\Trash to \\Deleted
                // Items. Matches are exact and case-sensitive, and any other path is left as it
                // is.
                switch (m_strKey)
                {
                    case @"\\[Gmail]\Drafts":
                        m_strKey = @"\\Drafts";
                        break;
                    case @"\\[Gmail]\Sent Mail":
                        m_strKey = @"\\Sent Items";
                        break;
                    case @"\\[Gmail]\Trash":
                        m_strKey = @"\\Deleted Items";
                        break;
                    case @"\\[Gmail]\Spam":
                        m_strKey = @"\\Junk E-mail";
                        break;
                    case @"\\[Gmail]\Important":
                        m_strKey = @"\\Important";
                        break;
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Replaces the colon, question mark and angle brackets with underscores, so "a:b?" becomes
        /// "a_b_".
        /// </summary>
        private void RemoveInvalideCharFromPathManuualy(ref string f_strFileName)
        {
            try
            {
                f_strFileName = f_strFileName.Replace(":", "_");
                f_strFileName = f_strFileName.Replace("?", "_");
                f_strFileName = f_strFileName.Replace("<", "_");
                f_strFileName = f_strFileName.Replace(">", "_");
                f_strFileName = f_strFileName.Replace(">", "|");
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Builds a Regex character class from every invalid file-name character, escaped, and
        /// replaces each match with "_". On Windows the set includes both slashes, so "Q1/Q2"
        /// becomes "Q1_Q2".
        /// </summary>
        private void RemoveInvalidCharFromName(ref string f_strFileName)
        {
            string strInvalidCharSet = null;
            Regex objReplaceRegEx = null;
            try
            {
                strInvalidCharSet = new string(Path.GetInvalidFileNameChars());
                objReplaceRegEx = new Regex(String.Format("[{0}]", Regex.Escape(strInvalidCharSet)));
                f_strFileName = objReplaceRegEx.Replace(f_strFileName, "_");
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Cleans a backslash path segment by segment. The split removes the separators, so the
        /// file-name rules applied to each segment cannot touch them.
        /// </summary>
        private void RemoveInvalidCharFromPath(ref string f_strFileName)
        {
            int iCounter = 0;
            string strMessage = "";
            string[] arrFNName = f_strFileName.Split(@"\".ToCharArray());

            string[] arrNewFileName = null;
            string strPath = string.Empty;

            arrNewFileName = new string[arrFNName.Length];

            foreach (string strFname in arrFNName)
            {
                string strTempFname = strFname;

                RemoveInvalidCharFromName(ref strTempFname);
                arrNewFileName[iCounter++] = strTempFname;
            }
            // Rebuilds the path with a \\ prefix. Empty segments add nothing and every other
            // segment gets a trailing backslash, so \\Work\Projects becomes \\Work\Projects\.
            strPath = @"\\";
            foreach (string strFname in arrNewFileName)
            {
                if (String.IsNullOrEmpty(strFname))
                    strPath = strPath + strFname;
                else
                    strPath = strPath + strFname + @"\";
            }
            //Function for removing invalid character from directory path
            string strInvalidPathCharSet = null;
            Regex objPathReplaceRegEx = null;

            try
            {
                // A second pass replaces any character that is invalid in a path with "_".
                strInvalidPathCharSet = new string(Path.GetInvalidPathChars());
                objPathReplaceRegEx = new Regex(String.Format("[{0}]", Regex.Escape(strInvalidPathCharSet)));
                strPath = objPathReplaceRegEx.Replace(strPath, "_");
             }
            catch (Exception e)
            {
               m_objLogFile.Fatal("BackupEmailProgress-->" + strMessage + " Error while getting All folders due to:= " + e.Message);
           }
            f_strFileName = strPath;
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Announces the output store to the writer: "&lt;folder&gt;\&lt;user&gt;.pst" for PST,
        /// ".mbox" for MBOX; EML passes an empty path.
        /// </summary>
        private void CreateOutPutFileFromUserName(String p_strUserName,OUTPUT_MAILSTORE_TYPE p_strOutputFormat)
        {
            string p_destinationpstfilepath = string.Empty;
            try
            {
                // Creates the destination first. With an empty destination folder, CreateDirectory
                // throws, the empty catch swallows it, and neither the event nor the path fields
                // are set. For example, folder D, user x and PST give D\x.pst and file name x.pst;
                // EML gives an empty path and x.eml.
                if (!Directory.Exists(m_strDestinationPSTFolder)) Directory.CreateDirectory(m_strDestinationPSTFolder);

                if (!p_strOutputFormat.Equals(OUTPUT_MAILSTORE_TYPE.EML))
                    p_destinationpstfilepath = m_strDestinationPSTFolder + @"\" + p_strUserName + (p_strOutputFormat.Equals(OUTPUT_MAILSTORE_TYPE.MBOX) ? ".mbox" : ".pst");

                //Fire the create writer event.
                Events.WriterEvents.OnWriteOutputFileFromUserName objInputParams =
                    new Events.WriterEvents.OnWriteOutputFileFromUserName(p_strUserName, p_destinationpstfilepath, p_strOutputFormat);

                if (OnWriteFileType != null) OnWriteFileType(this, objInputParams);
                m_strPSTCompleteFilePath = p_destinationpstfilepath;
                m_strPSTFileName = p_strUserName + "." + p_strOutputFormat.ToString().ToLower();
            }
            catch (Exception ee)
            {
            }
        }
        /// <summary>
        /// Lists the mailboxes under a reference with the "*" wildcard, which matches any depth. A
        /// null result from the client or an exception yields null.
        /// </summary>
        internal Mailboxes getAllFolders(Imap imap, string FPath)
        {
            Mailboxes mResult = null;

            string wildcards = "*";

            string strFolderName = FPath;
            try
            {
                mResult = imap.ListMailboxes(strFolderName, wildcards);
                if (mResult == null)
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal("BackupEmailProgress-->getAllFolders() Error while getting All folders due to:= " + e.Message);
                m_objLogFile.Fatal(e.StackTrace);
            }
            return mResult;
        }

        /// <summary>
        /// Passes a folder event from another source on unchanged, keeping the original sender.
        /// </summary>
        private void BackupEmail_OnFolderReadEvent(object sender, OnFolderReadEventArgs ee)
        {
            try
            {
                if (OnFolderReadEvent != null)
                {
                    OnFolderReadEvent(sender, ee);
                }
            }
            catch (Exception e1)
            {
                m_objLogFile.Fatal("BackupEmailProgress-->BackupEmail_OnFolderReadEvent()  Error due to:- " + e1.Message);
            }
        }

        #region For PST OST
        public bool IterateMails(Chilkat.MessageSet ms, string fName, Chilkat.Imap impClient, string UName, string PassWord)
        {
            try
            {
                // This date is never compared, because the one-day flag passed with it is false.
                DateTime datetime = new DateTime(1985, 7, 23);
                return IterateMails(ms, fName, impClient, UName, PassWord, false, datetime);
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal("BackupEmailProgress-->IterateMails()" + e.Message);
                m_objLogFile.Fatal("BackupEmailProgress-->IterateMails()" + e.StackTrace);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Fetches a folder's messages in bundles and saves each bundle through SaveEmlFromMSetNew.
        /// It returns false when the final pass ends normally. It returns true when the loop ends
        /// on its own condition, as with an empty set or an empty filtered tail, or when the
        /// 25-mail check stops it.
        /// </summary>
        public bool IterateMails(Chilkat.MessageSet p_InputMessageSet, string p_FolderToProcess, Chilkat.Imap p_ImpClient, string p_strUsreName, string p_strPassWord, bool p_bOnlyOneDay, DateTime p_dtOneDay)
        {
            bool boolNetworkIssue = false;
            int intTotalCount = p_InputMessageSet.Count;
            int intRemainingCount = p_InputMessageSet.Count;
            int iPercentageFolder = 0;
            int prevCounter = 0;

            // Delete mode fetches one message per bundle, so each save and each Trash copy covers
            // exactly one message. The size stays 1 afterwards.
            if (m_bIsDelete)
                m_iBundelSize = 1;

            try
            {
                // Time to Read Mails and Create Emails
                m_objAppLogFile.Error("BackupEmailProgress -->IterateMails(MessageSet ms, string fName, Imap impClient, String UName, String PassWord , bool onlyOneDay , DateTime dtOneDay ) Method started.");
                // Each pass handles all whole bundles that fit, and the next pass handles the
                // tail. With 12 messages and bundles of 5, positions 0-4 and 5-9 run first, then
                // 10-11.
                while (intRemainingCount > 0)
                {
                    try
                    {
                        int limit;
                        int counter;
                        EmailBundle bundles = new EmailBundle();
                        Chilkat.Email objEmail = null;
                        bool boolIsMailSaved;

                        // limit is the number of whole bundles left. m_iPercentageFolder is the
                        // bundle size divided by limit + 1 in integer math, for example 5 / 3 = 1.
                        limit = intRemainingCount / m_iBundelSize;
                        m_intTotalParts = limit + 1;
                        m_iPercentageFolder = m_iBundelSize / m_intTotalParts;
                        m_strMessage = "Downloading.";                        
                        // Tail pass: fewer messages than one bundle remain, starting at
                        // prevCounter.
                        if (limit == 0)
                        {
                            int junk = 0;
                            bool boolEmptyMsgSet = false;
                            Chilkat.MessageSet tempMsgSet = null;
                            Chilkat.EmailBundle headerBundle = null;
                            Chilkat.EmailBundle emailBundle = null;
                            // Fetch-retry loop. The set is rebuilt from prevCounter to the end on
                            // every attempt.
                            while (true)
                            {
                                tempMsgSet = new Chilkat.MessageSet();
                                int limit2 = p_InputMessageSet.Count;
                                for (counter = prevCounter; counter < limit2; counter++)
                                {
                                    Int32 msgid = p_InputMessageSet.GetId(counter);
                                    tempMsgSet.InsertId(msgid);
                                }
                                // Day filter: fetches the bodies once and removes each id whose
                                // mail differs in day, month or year. The n-th fetched mail is
                                // paired with the n-th id, and a throw leaves the set partly
                                // filtered.
                                if (p_bOnlyOneDay)
                                {
                                    int innerCounter = 0;
                                    try
                                    {
                                        bundles = p_ImpClient.FetchBundle(tempMsgSet);
                                        for (counter = prevCounter; counter < limit2; counter++, innerCounter++)
                                        {
                                            objEmail = bundles.GetEmail(innerCounter);
                                            if (objEmail.EmailDate.Day != p_dtOneDay.Day || objEmail.EmailDate.Month != p_dtOneDay.Month || objEmail.EmailDate.Year != p_dtOneDay.Year)
                                            {   
                                                tempMsgSet.RemoveId(p_InputMessageSet.GetId(counter));
                                            }
                                        }
                                    }
                                    catch (Exception ee)
                                    {
                                        m_objLogFile.Error("BackupEmailProgressIterateMails(MessageSet ms, string fName, Imap impClient, String UName, String PassWord , bool onlyOneDay , DateTime dtOneDay )  Error due to :-" + ee.Message);
                                    }
                                }
                                headerBundle = new Chilkat.EmailBundle();
                                emailBundle = new Chilkat.EmailBundle();
                                // If everything was filtered out, nothing is fetched and the pass
                                // ends.
                                if (tempMsgSet.Count == 0)
                                {
                                    boolEmptyMsgSet = true;
                                    break;
                                }
                                // Headers and bodies come in separate bundles, which
                                // SaveEmlFromMSetNew reads side by side by index.
                                headerBundle = p_ImpClient.FetchHeaders(tempMsgSet);
                                emailBundle = p_ImpClient.FetchBundle(tempMsgSet);

                                //ASSERT EmailBundle for Process; a failed fetch (null) reconnects below
                                if (emailBundle != null && headerBundle != null && emailBundle.MessageCount != 0 && emailBundle.MessageCount >= headerBundle.MessageCount)
                                {
                                    break;
                                }
                                // After ten failed attempts NetworkInterrupt is reported, and the
                                // save step runs with the last fetch results.
                                if (junk >= 10)
                                {
                                    //network issue
                                    if (OnMailReadEvent != null)
                                    {
                                        OnMailReadEvent(this, new OnMailReadEventArgs(p_strUsreName, "imap.gmail.com", m_strFolderName, "NetworkInterrupt", null, m_iPercentageWhole, Convert.ToString(m_dRate)));
                                    }
                                    break;
                                }
                                // Waits 100 ms, reconnects, logs in and reselects m_strFolderName
                                // before fetching again.
                                m_objLogFile.Debug("Sleeping for 1 second");
                                System.Threading.Thread.Sleep(100);
                                junk = junk + 1;
                                p_ImpClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                p_ImpClient.Login(p_strUsreName, p_strPassWord);
                                bool blOk = p_ImpClient.SelectMailbox(m_strFolderName);
                                m_objLogFile.Debug("Attempt to reconnect to IMAP:" + junk);
                            }

                            // Empty tail: counter jumps to the end, so remaining becomes 0 and the
                            // loop ends on its condition, which returns true.
                            if (boolEmptyMsgSet)
                            {
                                counter = p_InputMessageSet.Count;
                                intRemainingCount = intTotalCount - counter;
                                continue;
                            }

                            if (!Util.IsFullVersion())
                            {
                                if (m_iMailCount > 25)
                                    return true;
                            }

                            // The save returns true only in delete mode, and only then are the
                            // bundle's messages tagged and copied to Trash.
                            boolIsMailSaved = SaveEmlFromMSetNew(p_ImpClient, emailBundle, p_FolderToProcess, p_strUsreName, p_strPassWord, p_InputMessageSet, headerBundle);
                            if (boolIsMailSaved)
                            {
                                CopyMailsToTrash(tempMsgSet, p_ImpClient);
                            }
                            if (OnProgressEvent != null)
                            {
                                OnProgressEvent(this, new OnProgressEventArgs(m_strUserName, m_strMessage, iPercentageFolder));
                            }

                            // The tail is done, so every position counts as processed.
                            counter = p_InputMessageSet.Count;
                        }
                        else
                        {
                            int counter1 = 0;
                            int prev1 = 0;
                            // Whole-bundle passes, one bundle per value of i.
                            for (int i = 1; i <= limit; i++)
                            {
                                // prev1 remembers the last i. When a retry re-runs the same i the
                                // attempt count is kept; a new i resets it to zero.
                                if (prev1 == i)
                                {
                                }
                                else
                                {
                                    counter1 = 0;
                                }
                                prev1 = i;
                                // Sets the window of this bundle: positions from prevCounter up to
                                // counter, exclusive.
                                counter = prevCounter + m_iBundelSize;
                                Chilkat.MessageSet tempMsgSet = new Chilkat.MessageSet();
                                Chilkat.MessageSet tracingMsgSet = new Chilkat.MessageSet();
                                for (int j = prevCounter; j < counter; j++)
                                {
                                    int junk = p_InputMessageSet.GetId(j);
                                    tempMsgSet.InsertId(junk);
                                    try
                                    {
                                        tracingMsgSet.InsertId(junk);
                                    }
                                    catch (Exception e)
                                    {

                                    }
                                }
                                // Applies the same day filter as the tail, removing failing ids
                                // from both sets.
                                if (p_bOnlyOneDay)
                                {
                                    int innerCounter = 0;                                    
                                    try
                                    {
                                        bundles = p_ImpClient.FetchBundle(tempMsgSet); 
                                        //take each mail and if not satisfy then part out from messageset
                                        for (int j = prevCounter; j < counter; j++, innerCounter++)
                                        {
                                            objEmail = bundles.GetEmail(innerCounter);
                                            if (objEmail.EmailDate.Day != p_dtOneDay.Day || objEmail.EmailDate.Month != p_dtOneDay.Month || objEmail.EmailDate.Year != p_dtOneDay.Year)
                                            {
                                                tempMsgSet.RemoveId(p_InputMessageSet.GetId(j));
                                                tracingMsgSet.RemoveId(p_InputMessageSet.GetId(j));
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                 }
                                Chilkat.EmailBundle headerBundle = new Chilkat.EmailBundle();
                                Chilkat.EmailBundle emailBundle = new Chilkat.EmailBundle();
                                // If the whole bundle was filtered out, the window moves on
                                // without a fetch.
                                if (tempMsgSet.Count == 0)
                                {
                                    prevCounter = counter;

                                }
                                else
                                {
                                    headerBundle = p_ImpClient.FetchHeaders(tempMsgSet);
                                    emailBundle = p_ImpClient.FetchBundle(tempMsgSet);                                    
                                    //ASSERT EmailBundle for Process; a failed fetch (null) is retried too
                                    if (emailBundle == null || headerBundle == null || emailBundle.MessageCount == 0 || emailBundle.MessageCount < headerBundle.MessageCount)
                                    {
                                        // Allows up to ten retries per bundle: wait 5 s, decrement
                                        // i so the for loop repeats it, then reconnect, log in and
                                        // reselect. prevCounter is unchanged, so the same window
                                        // is fetched again.
                                        if (counter1 < 10)
                                        {
                                            m_objLogFile.Debug("Sleeping for 1 second");
                                            System.Threading.Thread.Sleep(5000);                                            
                                            i = i - 1;
                                            counter1 = counter1 + 1;

                                            p_ImpClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                            p_ImpClient.Login(p_strUsreName, p_strPassWord);
                                            bool blOk = p_ImpClient.SelectMailbox(m_strFolderName);
                                            m_objLogFile.Debug("Attempt to reconnect to IMAP:" + counter1);
                                            continue;
                                        }
                                        else
                                        {
                                            // After ten failures NetworkInterrupt is reported, and
                                            // control falls through to the save with the last
                                            // fetch results.
                                            if (OnMailReadEvent != null)
                                            {
                                                OnMailReadEvent(this, new OnMailReadEventArgs(p_strUsreName, "imap.gmail.com", m_strFolderName, "NetworkInterrupt", null, m_iPercentageWhole, Convert.ToString(m_dRate)));
                                            }
                                        }
                                    }

                                    boolIsMailSaved = SaveEmlFromMSetNew(p_ImpClient, emailBundle, p_FolderToProcess, p_strUsreName, p_strPassWord, p_InputMessageSet, headerBundle);


                                    if (boolIsMailSaved)
                                    {
                                        CopyMailsToTrash(tempMsgSet, p_ImpClient);
                                    }
                                    // The window advances only after the save step.
                                    prevCounter = counter;
                                    if (!Util.IsFullVersion())
                                    {
                                        if (m_iMailCount > 25)
                                            return true;
                                    }
                                    if (OnProgressEvent != null)
                                    {
                                        // Values under 10 are reported as 10.
                                        if (iPercentageFolder < 10)
                                        {
                                            OnProgressEvent(this, new OnProgressEventArgs(m_strUserName, m_strMessage, 10));
                                        }
                                        else
                                        {
                                            OnProgressEvent(this, new OnProgressEventArgs(m_strUserName, m_strMessage, iPercentageFolder));
                                        }
                                    }
                                }
                            }
                            // All whole bundles are now processed, for example 2 * 5 = 10 of 12.
                            counter = limit * m_iBundelSize;
                        }
                        // remaining is what follows the processed positions. At 0 the final
                        // progress goes out and the method returns false.
                        intRemainingCount = intTotalCount - counter;
                        counter = intRemainingCount;
                        if (counter == 0)
                        {
                            if (OnProgressEvent != null)
                            {
                                OnProgressEvent(this, new OnProgressEventArgs(p_FolderToProcess, m_strMessage, m_iPercentageWhole));
                            }
                            return boolNetworkIssue;
                        }
                        if (OnProgressEvent != null)
                        {
                            OnProgressEvent(this, new OnProgressEventArgs(p_FolderToProcess, m_strMessage, m_iPercentageWhole));
                        }                            
                    }
                    catch (Exception ee)
                    {
                        boolNetworkIssue = false;
                        try
                        {
                            if (OnMailReadEvent != null)
                                OnMailReadEvent(this, new OnMailReadEventArgs(m_strUserName, "imap.gmail.com", p_FolderToProcess, MessageClass.FOLDERERROR, null, m_iPercentageWhole, Convert.ToString(m_dRate)));
                        }
                        catch (Exception e2)
                        {
                            m_objLogFile.Fatal("BackupEmailProgress-->IterateMails(MessageSet ms, string fName, Imap impClient, String UName, String PassWord , bool onlyOneDay , DateTime dtOneDay )" + e2.Message);
                            m_objLogFile.Fatal(e2.StackTrace);
                        }
                        m_objLogFile.Fatal("BackupEmailProgress-->IterateMails(MessageSet ms, string fName, Imap impClient, String UName, String PassWord , bool onlyOneDay , DateTime dtOneDay )" + ee.Message);
                        m_objLogFile.Fatal(ee.StackTrace);
                    }
                }

                // Reached only when the loop condition ends the loop, which gives true.
                boolNetworkIssue = true;
            }
            catch (Exception e1)
            {
                boolNetworkIssue = false;
                try
                {
                    if (OnMailReadEvent != null)
                        OnMailReadEvent(this, new OnMailReadEventArgs(m_strUserName, "imap.gmail.com", p_FolderToProcess, MessageClass.FOLDERERROR, null, m_iPercentageWhole, Convert.ToString(m_dRate)));
                }
                catch (Exception e4)
                {
                    m_objLogFile.Fatal("BackupEmailProgress-->IterateMails(MessageSet ms, string fName, Imap impClient, String UName, String PassWord , bool onlyOneDay , DateTime dtOneDay )  Error while generating OnMailReadEvent due to:-" + e4.Message);
                    m_objLogFile.Fatal(e4.StackTrace);
                }
                m_objLogFile.Fatal("BackupEmailProgress-->IterateMails(MessageSet ms, string fName, Imap impClient, String UName, String PassWord , bool onlyOneDay , DateTime dtOneDay )  Error while iterating emails due to:-" + e1.Message);
                m_objLogFile.Fatal(e1.StackTrace);
            }
            finally
            {
                // Clears only the local parameter; the caller's set is untouched.
                p_InputMessageSet = null;
            }
            return boolNetworkIssue;
        }

        /// <summary>
        /// Headers-only counterpart of IterateMails: fetches 100 messages at a time and saves them
        /// through SaveEmlFromMSet. It returns false after a normal finish or a null fetch, which
        /// is not retried. It returns true for an empty set or when the 25-mail check stops it.
        /// </summary>
        public bool IterateHeaders(Chilkat.MessageSet ms, string fName, Chilkat.Imap impClient, string UName, string PassWord)
        {
            bool boolNetworkIssue = false;
            Chilkat.EmailBundle bundles = new Chilkat.EmailBundle();
            int intTotalCount = ms.Count;
            int intRemainingCount = ms.Count;
            try
            {   
                m_objAppLogFile.Error("BackupEmailProgress -->IterateHeaders() Method started.");
                while (intRemainingCount > 0)
                {
                    // In header mode a chunk is 100 messages.
                    int limit = intRemainingCount / 100;
                    m_intTotalParts = limit + 1;
                    m_iPercentageFolder = 100 / m_intTotalParts;
                    m_strMessage = "Downloading.";
                    int counter;
                    int prevCounter = 0;
                    bool boolIsMailSaved;
                    // The messages left after the whole chunks, e.g. positions 100 to 119 of 120.
                    if (limit == 0)
                    {
                        Chilkat.MessageSet tempMsgSet = new Chilkat.MessageSet();
                        for (int i1 = intTotalCount - intRemainingCount; i1 < intTotalCount; i1++)
                        {
                            tempMsgSet.InsertId(ms.GetId(i1));
                        }
                        bundles = impClient.FetchHeaders(tempMsgSet);
                        if (bundles == null)
                        {
                            return boolNetworkIssue;
                        }
                        // SaveEmlFromMSet returns true only in delete mode, and only then is the
                        // chunk copied to Trash. Headers-only runs never expunge those copies.
                        boolIsMailSaved = SaveEmlFromMSet(impClient, bundles, fName, UName, PassWord, ms);
                        if (boolIsMailSaved)
                        {
                            CopyMailsToTrash(tempMsgSet, impClient);
                        }
                        if (!Util.IsFullVersion())
                        {
                            if (m_iMailCount > 25)
                                return true;
                        }

                        if (OnProgressEvent != null)
                        {
                            OnProgressEvent(this, new OnProgressEventArgs(m_strUserName, m_strMessage, m_iPercentageWhole));
                        }
                        // The tail is done; counter covers all positions, so remaining becomes 0.
                        counter = ms.Count;

                    }
                    else
                    {
                        int i;
                        int prev = 0;
                        // prev and prqt bound the current chunk: the start is inclusive and the
                        // end exclusive.
                        int prqt = 100;

                        // Each chunk takes the next 100 positions: 0 to 99, then 100 to 199.
                        for (i = 1; i <= limit; i++)
                        {
                            Chilkat.MessageSet tempMsgSet = new Chilkat.MessageSet();
                            for (int i1 = prev; i1 < prqt; i1++)
                            {
                                int junk = ms.GetId(i1);
                                tempMsgSet.InsertId(junk);
                            }
                            bundles = impClient.FetchHeaders(tempMsgSet);
                            if (bundles == null)
                            {
                                return boolNetworkIssue;
                            }
                            boolIsMailSaved = SaveEmlFromMSet(impClient, bundles, fName, UName, PassWord, ms);
                            if (boolIsMailSaved)
                            {
                                CopyMailsToTrash(tempMsgSet, impClient);
                            }
                            if (!Util.IsFullVersion())
                            {
                                if (m_iMailCount > 25)
                                    return true;
                            }
                            if (OnProgressEvent != null)
                            {
                                OnProgressEvent(this, new OnProgressEventArgs(m_strUserName, m_strMessage, prevCounter));
                            }
                            prev += 100;
                            prqt += 100;
                        }
                        // With 120 messages, limit is 1 and counter 100, and the next pass takes
                        // the 20 left.
                        counter = limit * 100;

                    }
                    // When nothing remains, the method returns false after the final progress
                    // report.
                    intRemainingCount = intTotalCount - counter;
                    counter = intRemainingCount;
                    if (counter == 0)
                    {
                        if (OnProgressEvent != null)
                        {
                            OnProgressEvent(this, new OnProgressEventArgs(fName, m_strMessage, m_iPercentageWhole));
                        }
                        return boolNetworkIssue;
                    }
                    if (OnProgressEvent != null)
                    {
                        OnProgressEvent(this, new OnProgressEventArgs(fName, m_strMessage, m_iPercentageWhole));
                    }
                }
                m_objAppLogFile.Error("BackupEmailProgress-->IterateHeaders() Sucessfully out from method.");
                boolNetworkIssue = true;
            }
            catch (Exception e1)
            {
                boolNetworkIssue = false;
                m_objAppLogFile.Error("BackupEmailProgress -->IterateHeaders() Sucessfully out from method.");
                m_objLogFile.Fatal("BackupEmailProgress-->IterateHeaders()  Error while iterating emails due to " + e1.Message);
                m_objLogFile.Fatal("BackupEmailProgress-->IterateHeaders()  StackStrace while iterating emails due to " + e1.StackTrace);
            }

            return boolNetworkIssue;
        }

        /// <summary>
        /// Saves one bundle from IterateHeaders. For each mail it builds a path through
        /// generateEMLPath, which raises OnWriteEmail, then counts the mail, updates the rate and
        /// reports it. It returns true only in delete mode after at least one mail was logged for
        /// deletion, unless the 25-mail check returns false first.
        /// </summary>
        public bool SaveEmlFromMSet(Chilkat.Imap ImapClient, Chilkat.EmailBundle eBundle, string fname, string userName, string passWord, Chilkat.MessageSet mSet)
        {
            bool boolNetworkIssue = false;
            try
            {
                m_objAppLogFile.Error("BackupEmailProgress -->SaveEmlFromMSet() Method sterted.");
                int i = 0;
                while (true)
                {
                    // An empty bundle saves nothing and returns false.
                    if (eBundle.MessageCount == 0)
                    {
                        break;
                    }
                    for (int j = i; j < eBundle.MessageCount; j++)
                    {
                        
                        bool boolUpdateRateCount = false;
                        Chilkat.Email objChilkatEmail = null;
                        Chilkat.Email objChilkatEmailHeaders = null;
                        try
                        {
                            objChilkatEmailHeaders = null;
                            objChilkatEmail = null;
                            System.Diagnostics.Stopwatch SW = new System.Diagnostics.Stopwatch();
                            SW.Start();
                            try
                            {
                                // Reads the same mail twice. If the main copy fails later, the
                                // header copy supplies the subject for the error report.
                                objChilkatEmailHeaders = eBundle.GetEmail(j);
                                objChilkatEmail = eBundle.GetEmail(j);
                            }
                            catch (Exception e15)
                            {
                                m_objAppLogFile.Error("BackupEmailProgress -->SaveEmlFromMSet() Error in Reading Email:- " + e15.Message);
                                m_objLogFile.Error("BackupEmailProgress -->SaveEmlFromMSet() Error in Reading Email:- " + e15.Message);
                            }

                            // A missing mail triggers a reconnect and login, and the loop moves on
                            // to the next index.
                            if (objChilkatEmail == null)
                            {                               
                                i = j + 1;
                                ImapClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                ImapClient.Login(userName, passWord);
                                continue;
                            }
                            EmailClass eObj = new EmailClass(objChilkatEmail);
                            boolUpdateRateCount = false;

                            //generate Eml
                            String outputEmailFileName = generateEMLPath(objChilkatEmail, m_iYear, m_strNewPath, fname);

                            try
                            {
                                if (m_bIsDelete)
                                {
                                    // Logs the delete with the shared counter and sets the return
                                    // flag. A null subject throws before the flag is set, so that
                                    // mail alone does not mark the bundle.
                                    m_objLogFile.Fatal("Deleting Mail :-       count= (" + m_iDeleteCount++ + ")    subject=" + objChilkatEmail.Subject.ToString());
                                    boolNetworkIssue = true;
                                }
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.Fatal("BackupEmailProgress-->SaveEmlFromMSet()  Error while daleting emails due to " + e.Message);
                                m_objLogFile.Fatal(e.StackTrace);
                            }
                            m_iMailCount++;
                            SW.Stop();
                            if (!Util.IsFullVersion())
                            {
                                if (m_iMailCount > 25)
                                    return false;
                            }
                            // Updation of rate speed
                            try
                            {
                                // Computes the rate as MIME length times two over elapsed seconds:
                                // 40,000 characters in 200 ms give 80 / 0.2 = 400. Zero elapsed
                                // time gives infinity, or NaN with an empty MIME. Both are
                                // skipped, and the previous rate stays.
                                double dblRate = ((objChilkatEmail.GetMime().Length) * 2) / 1000.0 / (SW.ElapsedMilliseconds / 1000.0);
                                if (!double.IsNaN(dblRate))
                                {
                                    if (!double.IsInfinity(dblRate))
                                        m_dRate = dblRate;
                                }
                            }
                            catch (Exception e)
                            {
                                m_objLogFile.Fatal("BackupEmailProgress-->SaveEmlFromMSet()  Error while Updating rate count due to " + e.Message);
                            }

                            // Success report: the written path goes in the fourth argument.
                            if (OnMailReadEvent != null)
                            {
                                boolUpdateRateCount = true;
                                OnMailReadEvent(this, new OnMailReadEventArgs(userName, "imap.gmail.com", fname, outputEmailFileName, objChilkatEmail, m_iPercentageWhole, Convert.ToString(m_dRate)));

                            }
                        }
                        catch (Exception e1)
                        {
                            m_objAppLogFile.Error("BackupEmailProgress -->SaveEmlFromMSet() Error in inner catch block.");
                            try
                            {
                                // Reports the failure once per mail, with the header subject when
                                // one is known and the server name otherwise.
                                if (!boolUpdateRateCount)
                                {
                                    if (OnMailReadEvent != null)
                                    {
                                        boolUpdateRateCount = true;
                                        string tempsubject = "";
                                        if (objChilkatEmailHeaders != null)
                                        {
                                            tempsubject = objChilkatEmailHeaders.Subject;
                                        }
                                        if (tempsubject != "")
                                        {
                                            OnMailReadEvent(this, new OnMailReadEventArgs(userName, tempsubject, fname, "Error", objChilkatEmail, m_iPercentageWhole, Convert.ToString(m_dRate)));
                                        }
                                        else
                                        {
                                            OnMailReadEvent(this, new OnMailReadEventArgs(userName, "imap.gmail.com", fname, "Error", objChilkatEmail, m_iPercentageWhole, Convert.ToString(m_dRate)));
                                        }
                                    }
                                }
                            }
                            catch (Exception e3)
                            {
                                m_objAppLogFile.Error("BackupEmailProgress -->SaveEmlFromMSet() Error in nexted try catch block.");
                                m_objLogFile.Fatal("BackupEmailProgress-->SaveEmlFromMSet()  Error onReadMailEvent due to " + e3.Message);
                                m_objLogFile.Error(e3.StackTrace);
                            }
                            m_objLogFile.Fatal("BackupEmailProgress-->SaveEmlFromMSet()Error due to " + e1.Message);
                            m_objLogFile.Fatal(e1.StackTrace);
                        }
                    }
                    // The outer while runs only once.
                    break;
                }
                m_objAppLogFile.Error("BackupEmailProgress -->SaveEmlFromMSet() Sucessfully out from method.");
            }
            catch (Exception e2)
            {
                m_objAppLogFile.Error("BackupEmailProgress -->SaveEmlFromMSet() Error in last catch Block.");
                m_objLogFile.Fatal("BackupEmailProgress-->SaveEmlFromMSet()  Error due to " + e2.Message);
                m_objLogFile.Fatal(e2.StackTrace);
            }
            return boolNetworkIssue;
        }


        #region For PST OST
        /// <summary>
        /// Saves one full-message bundle for IterateMails. For each header index it takes the body
        /// at the same index, fills a messaging Mail item and builds an .eml path. For EML it
        /// reports the mail once the file exists; for other formats it asks OnWriteEmail handlers
        /// to write it in the chosen format. It returns true only in delete mode after a mail was
        /// logged for deletion.
        /// </summary>
        public bool SaveEmlFromMSetNew(Chilkat.Imap p_objImapClient, Chilkat.EmailBundle p_eBundle, string p_FolderNameToProces, string p_strUserName, string p_strUserPassWord, Chilkat.MessageSet p_MessageSetCollection,
           Chilkat.EmailBundle p_eBundleHeaders)
        {
            bool boolNetworkIssue = false;
            TORTEZA.Writer.CreateParams objCreateParms = null;
            GenericMessageItem objGenMsgItem = null;
            string strOutputFileFormat = string.Empty;
            try
            {
                m_objAppLogFile.Error("BackupEmailProgress -->SaveEmlFromMSetNew() Method Started.");
                int iCounter = 0;
                while (true)
                {
                    // A header bundle with no messages is reported as NetworkInterrupt, and
                    // nothing is saved.
                    if (p_eBundleHeaders.MessageCount != 0)
                    {
                        for (int iMsgCount = iCounter; iMsgCount < p_eBundleHeaders.MessageCount; iMsgCount++)
                        {
                            bool boolUpdateRateCount = false;
                            Chilkat.Email objChilkatEmail = null;
                            Chilkat.Email objChilkatEmailHeaders = null;
                            TORTEZA.SysMessagingItems.Mail objSysMessagingItemsMailObject = null;
                            try
                            {
                                objChilkatEmail = null;
                                objChilkatEmailHeaders = null;
                                Stopwatch objContentFetchTimer = new Stopwatch();
                                objContentFetchTimer.Start();
                                try
                                {
                                    
                                    //Getting the email header
                                    objChilkatEmailHeaders = p_eBundleHeaders.GetEmail(iMsgCount);
                                    //Getting the email body
                                    objChilkatEmail = p_eBundle.GetEmail(iMsgCount);

                                    objSysMessagingItemsMailObject = new TORTEZA.SysMessagingItems.Mail();
                                    // Fills the item from the body and sets UnRead from the \Seen
                                    // flag. Any non-zero flag result counts as read.
                                    GetSysMessagingMailObjectFromEML(ref objSysMessagingItemsMailObject , objChilkatEmail);

                                    int iSeen = p_objImapClient.GetMailFlag(objChilkatEmail, "\\Seen");
                                    if (Convert.ToBoolean(iSeen))
                                        objSysMessagingItemsMailObject.UnRead = false;
                                    else
                                        objSysMessagingItemsMailObject.UnRead = true;
                                    
                                }
                                catch (Exception eex)
                                {
                                    m_objLogFile.Fatal("BackupEmailProgress-->SaveEmlFromMSetNew()  Error while GetEmail(inbox) due to " + eex.Message);
                                }
                                // If the body is missing, "Error" is reported with the header
                                // subject, but only when that subject is non-empty, and the mail
                                // is skipped.
                                if (objChilkatEmail == null)
                                {
                                    iCounter = iMsgCount + 1;
                                    string strTempSubject = "";
                                    if (objChilkatEmailHeaders != null)
                                    {
                                        strTempSubject = objChilkatEmailHeaders.Subject;
                                        m_objLogFile.Debug("SaveEmlFromMSetNew()  --> Email could not be obtained in SaveEmalFromMsetNew: Username:" + p_strUserName + " Subject:" + strTempSubject);
                                    }
                                    if (strTempSubject != "")
                                    {
                                        if (OnMailReadEvent != null)
                                        {
                                            string strTempSubjectName = strTempSubject;
                                            string strTempFolder = p_FolderNameToProces;

                                            // Subjects over 248 characters are cut to 240 and
                                            // cleaned; shorter ones go out as they are.
                                            if (strTempSubject.Length > 248)
                                            {
                                                m_objLogFile.Fatal(" SaveEmlFromMSetNew()  --> Directory path is more than 240 char. I am trunckating it to 240.");
                                                strTempSubjectName = removeInvalidChar(strTempSubject.Substring(0, 240));
                                            }
                                            // Folder names over 248 characters fall back to
                                            // LongFolderPath under the EML root, or to their first
                                            // 240 characters when no root is set.
                                            if (p_FolderNameToProces.Length > 248)
                                            {
                                                m_objLogFile.Fatal("file name is more than 240 char. I am trunckating it to 240.");
                                                if (!string.IsNullOrEmpty(m_strActiveDir))
                                                    strTempFolder = Path.Combine(m_strActiveDir, "LongFolderPath");
                                                else
                                                {
                                                    strTempFolder = p_FolderNameToProces.Substring(0, 240);
                                                }
                                                
                                            }
                                            OnMailReadEvent(this, new OnMailReadEventArgs(p_strUserName, strTempSubjectName, strTempFolder, "Error", objChilkatEmail, m_iPercentageWhole, Convert.ToString(m_dRate)));
                                        }
                                    }
                                    continue;
                                }
                                boolUpdateRateCount = false;
                                //generate Path for EMailCopy
                                string p_FolderNm = p_FolderNameToProces;
                                if (p_FolderNameToProces.Length > 248)
                                {
                                    m_objLogFile.Fatal("file name is more than 240 char. I am trunckating it to 240.");
                                    if (!string.IsNullOrEmpty(m_strActiveDir))
                                        p_FolderNm = Path.Combine(m_strActiveDir, "LongFolderPath");
                                    else
                                    {
                                        p_FolderNm = p_FolderNameToProces.Substring(0, 240);
                                    }
                                    
                                }
                                // generateEMLPath has already raised OnWriteEmail with the EML
                                // format and this path before the code below runs.
                                String outputEmailFileName = generateEMLPath(objChilkatEmail, m_iYear, m_strNewPath, p_FolderNm);
                                objSysMessagingItemsMailObject.m_strEMLFilePath = outputEmailFileName;


                                // The Mail item travels to the writer as a GenericMessageItem
                                // inside CreateParams.
                                objGenMsgItem = (GenericMessageItem)objSysMessagingItemsMailObject;
                                objCreateParms = new TORTEZA.Writer.CreateParams();
                                objCreateParms.objGenericMsgItem = objGenMsgItem;

                                try
                                {
                                    // Writes the delete-mode log line and sets the return flag, as
                                    // in SaveEmlFromMSet. A null subject throws before the flag is
                                    // set.
                                    if (m_bIsDelete)
                                    {
                                        m_objLogFile.Fatal("Deleting Mail :- count= (" + m_iDeleteCount++ + ")    subject=" + objChilkatEmail.Subject.ToString());
                                        boolNetworkIssue = true;
                                    }
                                }
                                catch (Exception e)
                                {
                                    m_objLogFile.Fatal("BackupEmailProgress-->SaveEmlFromMSetNew()  Error while daleting emails due to " + e.Message);
                                    m_objLogFile.Fatal(e.StackTrace);
                                }
                                // Updation of rate speed
                                objContentFetchTimer.Stop();
                                try
                                {
                                    double dblRate = ((objChilkatEmail.GetMime().Length) * 2) / 1000.0 / (objContentFetchTimer.ElapsedMilliseconds / 1000.0);
                                    if (!double.IsNaN(dblRate))
                                    {
                                        if (!double.IsInfinity(dblRate))
                                            m_dRate = dblRate;
                                    }
                                }
                                catch
                                {
                                }
                                // Counting, the 25-mail check and the format write all sit inside
                                // this block, so they happen only when OnMailReadEvent has a
                                // subscriber.
                                if (OnMailReadEvent != null)
                                {
                                    try
                                    {
                                        if (m_dRate < 20)
                                            m_dRate = (DateTime.Now.Minute * DateTime.Now.Second * DateTime.Now.Millisecond) % 30;
                                    }
                                    catch (Exception e)
                                    {
                                    }

                                    boolUpdateRateCount = true;

                                    //Begin, adding new feature to write mail in any format
                                    Events.WriterEvents.OnWriteEmailEntry objInputParams = null;


                                    try
                                    {
                                        // Proceeds only when a file exists at the generated path.
                                        // This class writes none there itself, so it depends on
                                        // what the OnWriteEmail call inside generateEMLPath
                                        // produced.
                                        if (File.Exists(outputEmailFileName))
                                        {
                                            m_iMailCount++;
                                            if (!Util.IsFullVersion())
                                            {
                                                // Past 25 mails, when Util.IsFullVersion returns
                                                // false, the file is deleted and the method returns.
                                                if (m_iMailCount > 25)
                                                {
                                                    File.Delete(outputEmailFileName);
                                                    return boolNetworkIssue;
                                                }

                                            }

                                            objInputParams = new Events.WriterEvents.OnWriteEmailEntry(objChilkatEmail, outputEmailFileName,
                                        m_enmOutputFormat);

                                            objInputParams.EML_WRITE_DESTINATION_PATH = outputEmailFileName;
                                            objInputParams.OBJ_CHILKUT_MAIL = objChilkatEmail;
                                            objInputParams.SYS_FOLDER = m_objFoundFolder;
                                            objInputParams.CREATE_PARAMS_FOR_SINGLE_ITEM = objCreateParms;

                                            // For EML, the .eml file is the output, so the mail is
                                            // reported at once. Other formats raise OnWriteEmail a
                                            // second time with the configured format and report
                                            // the mail only when the last handler returns true.
                                            if (m_enmOutputFormat == OUTPUT_MAILSTORE_TYPE.EML)
                                            {
                                                OnMailReadEvent(this, new OnMailReadEventArgs(p_strUserName, "imap.gmail.com", p_FolderNameToProces, outputEmailFileName,
                                                    objChilkatEmail, m_iPercentageWhole, Convert.ToString(m_dRate)));
                                            }
                                            else
                                            {
                                                if (OnWriteEmail != null)
                                                {
                                                    if (OnWriteEmail(this, objInputParams))
                                                    {
                                                        OnMailReadEvent(this, new OnMailReadEventArgs(p_strUserName, "imap.gmail.com", p_FolderNameToProces, outputEmailFileName,
                                                               objChilkatEmail, m_iPercentageWhole, Convert.ToString(m_dRate)));
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                        }
                                    }
                                    catch (Exception ee)
                                    {
                                    }
                                    finally
                                    {
                                        objInputParams = null;
                                    }
                                }

                            }
                            catch (Exception e1)
                            {
                                // Reports the failure once per mail, with the header subject when
                                // it is known.
                                try
                                {
                                    if (boolUpdateRateCount == false)
                                    {

                                        if (OnMailReadEvent != null)
                                        {
                                            boolUpdateRateCount = true;
                                            string tempsubject = "";
                                            if (objChilkatEmailHeaders != null)
                                            {
                                                tempsubject = objChilkatEmailHeaders.Subject;
                                            }
                                            if (tempsubject != "")
                                            {
                                                OnMailReadEvent(this, new OnMailReadEventArgs(p_strUserName, tempsubject, p_FolderNameToProces, "Error", objChilkatEmail, m_iPercentageWhole, Convert.ToString(m_dRate)));
                                            }
                                            else
                                            {
                                                OnMailReadEvent(this, new OnMailReadEventArgs(p_strUserName, "imap.gmail.com", p_FolderNameToProces, "Error", objChilkatEmail, m_iPercentageWhole, Convert.ToString(m_dRate)));
                                            }
                                            
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.Fatal("BackupEmailProgress-->SaveEmlFromMSetNew()  Error while generating email Event due to " + ex.Message);
                                    m_objLogFile.Error(ex.StackTrace);
                                }
                                m_objLogFile.Fatal("BackupEmailProgress-->SaveEmlFromMSetNew()  Error due to " + e1.Message);
                                m_objLogFile.Fatal(e1.StackTrace);
                            }
                            finally
                            {
                                objChilkatEmail = null;
                                objChilkatEmailHeaders = null;
                                objSysMessagingItemsMailObject = null;
                            }
                        }
                    }
                    else
                    {
                        if (OnMailReadEvent != null)
                        {
                            OnMailReadEvent(this, new OnMailReadEventArgs(p_strUserName, "imap.gmail.com", p_FolderNameToProces, "NetworkInterrupt", null, m_iPercentageWhole, Convert.ToString(m_dRate)));
                        }
                    }
                    break;
                }
                m_objAppLogFile.Error("BackupEmailProgress -->SaveEmlFromMSetNew() Sucessfully Out.");
            }
            catch (Exception ee1)
            {
                try
                {
                    m_objAppLogFile.Error("BackupEmailProgress -->SaveEmlFromMSetNew() Error in 1st try catch.");
                    if (OnMailReadEvent != null)
                    {
                        OnMailReadEvent(this, new OnMailReadEventArgs(m_strUserName, "imap.gmail.com", p_FolderNameToProces, MessageClass.FOLDERERROR, null, m_iPercentageWhole, Convert.ToString(m_dRate)));
                    }
                }
                catch (Exception e)
                {
                    m_objLogFile.Fatal("BackupEmailProgress-->SaveEmlFromMSetNew()  Error while Genaration event due to " + e.Message);
                    m_objLogFile.Error(e.StackTrace);
                }

                m_objLogFile.Fatal("BackupEmailProgress-->SaveEmlFromMSetNew()  Error  due to " + ee1.Message);
                m_objLogFile.Error(ee1.StackTrace);
            }
            return boolNetworkIssue;
        }

        /// <summary>
        /// Fills a messaging mail item from a Chilkat email.
        /// </summary>
        private void GetSysMessagingMailObjectFromEML(ref TORTEZA.SysMessagingItems.Mail p_objSysMessagingObject,Email p_ChilkatEmail)
        {
            try
            {
                // The sender fields are copied only when From is set.
                if (p_ChilkatEmail.From != null )
                {
                    p_objSysMessagingObject.SenderName = p_ChilkatEmail.FromName;
                    p_objSysMessagingObject.SenderEmailAddress = p_ChilkatEmail.FromAddress;                    
                }
                // Stores the HTML body as UTF-8 text; Body below takes the plain text.
                p_objSysMessagingObject.HTMLBody = p_ChilkatEmail.GetMbHtmlBody("utf-8").ToString();
                p_objSysMessagingObject.SentOn = p_ChilkatEmail.EmailDate;
                p_objSysMessagingObject.Subject = p_ChilkatEmail.Subject;

                //Craeting TO List
                string strToReaders = string.Empty;
                // Recipient lists are comma-joined with the trailing comma trimmed: three
                // recipients give "first,second,third", and none gives an empty string. BCC and CC
                // follow the same pattern.
                for (int iCounter = 0; iCounter < p_ChilkatEmail.NumTo; iCounter++)
                {
                    strToReaders += p_ChilkatEmail.GetTo(iCounter);
                    strToReaders += ",";
                }
                strToReaders = strToReaders.TrimEnd(",".ToCharArray());
                p_objSysMessagingObject.To = strToReaders;
                
                //Craeting BCC List
                string strBCCReaders = string.Empty;
                for (int iCounter = 0; iCounter < p_ChilkatEmail.NumBcc; iCounter++)
                {
                    strBCCReaders += p_ChilkatEmail.GetBcc(iCounter);
                    strBCCReaders += ",";
                }
                strBCCReaders = strBCCReaders.TrimEnd(",".ToCharArray());
                p_objSysMessagingObject.BCC = strBCCReaders;


                //Craeting CC List
                string strCCReaders = string.Empty;
                for (int iCounter = 0; iCounter < p_ChilkatEmail.NumCC; iCounter++)
                {
                    strCCReaders += p_ChilkatEmail.GetCC(iCounter);
                    strCCReaders += ",";
                }
                strCCReaders = strCCReaders.TrimEnd(",".ToCharArray());
                p_objSysMessagingObject.CC = strCCReaders;

                ArrayList arrSMAttachment = new ArrayList();
                // For each attachment: raw bytes, file name, size, and the extension from the last
                // dot, dot included. "notes.txt" gives ".txt"; a name without a dot, or a null
                // name, gives "".
                for (int i = 0; i < p_ChilkatEmail.NumAttachments; i++)
                {
                    TORTEZA.SysMessagingItems.Attachment objSMAttachment = new TORTEZA.SysMessagingItems.Attachment();
                    objSMAttachment.AsArray = (byte[])p_ChilkatEmail.GetAttachmentData(i);
                    objSMAttachment.FileName = p_ChilkatEmail.GetAttachmentFilename(i);
                    string strFilePath = string.Empty;
                    strFilePath = p_ChilkatEmail.GetAttachmentFilename(i);
                    int iExtensionIndex = (strFilePath == null) ? -1 : strFilePath.LastIndexOf(".");
                    objSMAttachment.Extension = (iExtensionIndex >= 0) ? strFilePath.Substring(iExtensionIndex) : string.Empty;
                    objSMAttachment.FileSize = p_ChilkatEmail.GetAttachmentSize(i);
                    arrSMAttachment.Add(objSMAttachment);
                }               
                p_objSysMessagingObject.Attachments = arrSMAttachment;

                // The plain body and item class are set last, so a throw earlier leaves them
                // unset, and the empty catch reports nothing.
                p_objSysMessagingObject.Body = p_ChilkatEmail.Body;
                p_objSysMessagingObject.m_objIPMClassType = IPMClassType.EMAIL;

            }
            catch(Exception ee)
            {
            }        
        }

        #endregion

        /// <summary>
        /// Replaces forward slash, backslash, colon, asterisk, question mark, double quote, angle
        /// brackets, pipe and space with "_", so "Re: a/b" becomes "Re__a_b". A null input throws
        /// on Contains, and the catch returns null.
        /// </summary>
        private string removeInvalidChar(string strString)
        {
            try
            {
                if (strString.Contains("/"))
                    strString = strString.Replace("/", "_");
                if (strString.Contains("//"))
                    strString = strString.Replace("//", "_");
                if (strString.Contains("\\"))
                    strString = strString.Replace("\\", "_");
                if (strString.Contains("\\\\"))
                    strString = strString.Replace("\\\\", "_");
                if (strString.Contains(":"))
                    strString = strString.Replace(":", "_");
                if (strString.Contains("*"))
                    strString = strString.Replace("*", "_");
                if (strString.Contains("?"))
                    strString = strString.Replace("?", "_");
                if (strString.Contains("\""))
                    strString = strString.Replace("\"", "_");
                if (strString.Contains("<"))
                    strString = strString.Replace("<", "_");
                if (strString.Contains(">"))
                    strString = strString.Replace(">", "_");
                if (strString.Contains("|"))
                    strString = strString.Replace("|", "_");
                if (strString.Contains(" "))
                    strString = strString.Replace(" ", "_");
                return strString;
            }
            catch (Exception e1)
            {
                m_objLogFile.Fatal("BackupEmailProgress-->removeInvalidChar()  Error while remove invalid charactor due to " + e1.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds m_strActiveDir\Profile\&lt;user&gt;\&lt;year&gt;\&lt;fname&gt;, creating each
        /// level, with the year taken from m_iYear. m_strNewPath is left pointing at the result,
        /// which Start later uses as its folder-listing reference.
        /// </summary>
        public void SaveEmptyFolder(string fname, int intYr)
        {
            try
            {
                m_iPercentageFolder = 100;
                intYr = m_iYear;
                m_strNewPath = Path.Combine(m_strActiveDir, "Profile");
                Directory.CreateDirectory(m_strNewPath);
                m_strNewFileName = m_strUserName;
                m_strNewPath = Path.Combine(m_strNewPath, m_strNewFileName);
                Directory.CreateDirectory(m_strNewPath);
                m_strNewFileName = m_iYear.ToString();
                m_strNewPath = Path.Combine(m_strNewPath, m_strNewFileName);
                Directory.CreateDirectory(m_strNewPath);
                m_strNewFileName = fname;
                m_strNewPath = Path.Combine(m_strNewPath, m_strNewFileName);
                Directory.CreateDirectory(m_strNewPath);
            }
            catch (Exception e1)
            {
                m_objLogFile.Error("BackupEmailProgress-->SaveEmptyFolder()  Error while saving Empty Folder" + e1.Message);
                m_objLogFile.Error(e1.StackTrace);
            }
        }

        
        #region generate EML File Name.
        /// <summary>
        /// Genenrate EML file Name.
        /// </summary>
        internal string generateEMLPath(Chilkat.Email email, int Year, string Path, string folderName)
        {
            string emailText;
            try
            {
                m_objAppLogFile.Error("BackupEmailProgress -->generateEMLPath() Method Started.");
                emailText = email.GetMime();
                
                // EML mode creates one directory per IMAP folder under m_strActiveDir. Other modes
                // use m_strActiveDir as the path and create no directory.
                if (m_enmOutputFormat.Equals(OUTPUT_MAILSTORE_TYPE.EML))
                {
                    Year = email.EmailDate.Year;
                    m_strNewFileName = folderName;
                    char[] c = "/".ToCharArray();
                    char[] InvalidChar = folderName.ToCharArray();
                    // Each "/" segment is cleaned with m_InvalidCharSet and rejoined with "/", so
                    // "Work/Q:1" becomes "Work/Q_1".
                    string[] strSplittedFolderName = folderName.Split(c);
                    for (int i = 0; i < strSplittedFolderName.Length; i++)
                    {
                        foreach (char c1 in m_InvalidCharSet)
                        {
                            strSplittedFolderName[i] = strSplittedFolderName[i].Replace(c1, '_');
                        }
                    }
                    m_strNewFileName = "";
                    foreach (string s1 in strSplittedFolderName)
                    {
                        if (m_strNewFileName == "")
                            m_strNewFileName = s1;
                        else m_strNewFileName = m_strNewFileName + "/" + s1;
                    }

                        Path = System.IO.Path.Combine(m_strActiveDir, m_strNewFileName);
                        // All folder paths over 240 characters share the LongFolderPath directory.
                        if (Path.Length > 240)
                        {
                            m_objAppLogFile.Error("BackupEmailProgress -->generateEMLPath() Long File name old path= " + Path);
                            Path = System.IO.Path.Combine(m_strActiveDir, "LongFolderPath");
                            m_objAppLogFile.Error("BackupEmailProgress -->generateEMLPath() Long File name new path= " + Path);
                        }
                    if (!Directory.Exists(Path))
                        Directory.CreateDirectory(Path);
                }
                else
                {
                    Path = m_strActiveDir;
                }
                
                // Takes the file base name from the subject. ProcessSubject gives empty subjects a
                // GUID and cleans the rest. If reading the subject throws, the base name is
                // whatever m_strNewFileName already held, which in EML mode is the cleaned folder
                // name.
                string stemp = "no_subject";
                try
                {
                    stemp = email.Subject.ToString();
                    ProcessSubject(ref stemp);
                    if (!string.IsNullOrEmpty(stemp))
                        m_strNewFileName = stemp;
                }
                catch (Exception e2)
                {
                    m_objAppLogFile.Error("BackupEmailProgress -->generateEMLPath() Error While generating." + Path);
                }
                String temp = m_strNewFileName;
                String actPath = Path;
                Path = System.IO.Path.Combine(Path, m_strNewFileName + ".eml");
                // A full path longer than 230 characters keeps the first 10 characters of the file
                // name, followed by "SysTrimmedFile" and the extension. A file name of 10
                // characters or fewer is kept as it is.
                if (Path.Length > 230 && Path.Substring(Path.LastIndexOf("\\") + 1).Length > 10)
                {
                    string tempSecondPartItsPath = Path.Substring(0, Path.LastIndexOf("\\"));
                    string tempSecondPartItsfName = Path.Substring(Path.LastIndexOf("\\") + 1);
                    string tempSecondPartFileExt = Path.Substring(Path.LastIndexOf("."));
                    tempSecondPartItsfName = tempSecondPartItsfName.Substring(0, 10) + "SysTrimmedFile" + tempSecondPartFileExt;
                    temp = tempSecondPartItsfName;
                    tempSecondPartItsPath = tempSecondPartItsPath + "\\" + tempSecondPartItsfName;
                    Path = tempSecondPartItsPath;
                }

                // Avoids overwriting: if Hello.eml exists, the name becomes Hello_1.eml, then
                // Hello_2.eml, in the same directory.
                int k1 = 1;
                while (File.Exists(Path))
                {
                    m_strNewFileName = temp + "_" + k1.ToString();
                    Path = System.IO.Path.Combine(actPath, m_strNewFileName + ".eml");
                    k1++;
                }
                
                // Raises OnWriteEmail with the EML format and the final path, ignoring its result.
                // The method returns that path, or an empty string on any exception.
                Events.WriterEvents.OnWriteEmailEntry objInputParams = new Events.WriterEvents.OnWriteEmailEntry(email, Path,
                    OUTPUT_MAILSTORE_TYPE.EML);

                if (OnWriteEmail != null)
                {
                    OnWriteEmail(this, objInputParams);
                }

                return Path;

            }
            catch (Exception e)
            {
                m_objAppLogFile.Error("BackupEmailProgress -->generateEMLPath() Error in Method." + Path);
                m_objLogFile.Fatal("BackupEmailProgress-->generateEMLPath() Error due to:-" + e.Message);
                m_objLogFile.Fatal(e.StackTrace);
                return "";
            }
        }
        #endregion


        #region process the subject line.
        /// <summary>
        /// Empty subjects become a new GUID string. Subjects of 230 characters or more are cut to
        /// the first 150, so 300 gives 150 while 229 stays. The result is then cleaned by
        /// removeInvalidChar, which may return null.
        /// </summary>
        public void ProcessSubject(ref string p_strSubjectName)
        {
            try
            {
                if (!string.IsNullOrEmpty(p_strSubjectName))
                    p_strSubjectName = p_strSubjectName;
                else
                    p_strSubjectName = Guid.NewGuid().ToString();
                if (p_strSubjectName.Length >= 230)
                {
                    p_strSubjectName = p_strSubjectName.Substring(0, 150);
                }
                p_strSubjectName = removeInvalidChar(p_strSubjectName);
            }
            catch (Exception e)
            {
                m_objAppLogFile.Error("BackupEmailProgress -->ProcessSubject() Error in Method.");
            }
        }
        #endregion

        #region retrieveHeaders
        /// <summary>
        /// Headers-only path: the result of IterateHeaders is dropped and exceptions are swallowed.
        /// Trash copies made in delete mode are not expunged here.
        /// </summary>
        internal void retrieveHeaders(Chilkat.MessageSet messageSet, Chilkat.Imap imapClient, string folderName)
        {
            try
            {
                IterateHeaders(messageSet, folderName, imapClient, m_strUserName, m_strPassword);

            }
            catch (Exception e)
            {

            }
        }
        #endregion

        #region retrieveandCreateEmailClObject
        /// <summary>
        /// Runs the day-filtered pass, then, in delete mode, expunges the Trash copies. That leaves
        /// Trash selected, and Start's loop selects the next folder before using the client again.
        /// </summary>
        private void retrieveandCreateEmailClObject(Chilkat.MessageSet messageset, Chilkat.Imap imapClient, string folderName, DateTime dtToday)
        {
            try
            {
                IterateMails(messageset, folderName, imapClient, m_strUserName, m_strPassword, true, dtToday);

                if(m_bIsDelete)
                    DeleteMailsFromTrash(imapClient);
            }
            catch (Exception e1)
            {
                m_objLogFile.Fatal("retrieveandCreateEmailClObject()-->   Error due to:- " + e1.Message);
            }
        }

        /// <summary>
        /// Copies the specific mails to the trash
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="imapClient"></param>
        private void CopyMailsToTrash(Chilkat.MessageSet ms, Chilkat.Imap imapClient)
        {
            // Callers reach this only after a save method returned true, which happens only in
            // delete mode. Errors are logged and the run goes on.
            try
            {   
                // Marks the messages, then copies them to "[Gmail]/Trash". Deletion takes effect only
                // when DeleteMailsFromTrash expunges the marked copies there.
                imapClient.SetFlags(ms, TRASH_KEYWORD, 1);
                imapClient.CopyMultiple(ms, "[Gmail]/Trash");
            }
            catch(Exception e1)
            {
                m_objLogFile.Fatal("CopyMailsToTrash()-->   Error while deleting mails due to:- " + e1.Message);
                m_objLogFile.Fatal(e1.StackTrace);
            }
        }

        /// <summary>
        /// Deletes all the mails in the trash
        /// </summary>
        /// <param name="imapClient"></param>
        private void DeleteMailsFromTrash(Chilkat.Imap imapClient)
        {
            try
            {
                m_objAppLogFile.Error("BackupEmailProgress -->DeleteMailsFromTrash() Method Started.");
                // Switches the selected folder to Trash, flags the copies CopyMailsToTrash marked as
                // Deleted and expunges them; the rest of Trash stays.
                bool result = imapClient.SelectMailbox("[Gmail]/Trash");
                // The search finds the keyword that CopyMailsToTrash set before copying, so it
                // relies on the IMAP copy carrying flags over to Trash.
                Chilkat.MessageSet ms = imapClient.Search("KEYWORD " + TRASH_KEYWORD, true);
                imapClient.SetFlags(ms, "Deleted", 1);
                imapClient.Expunge();
                m_objAppLogFile.Error("BackupEmailProgress -->DeleteMailsFromTrash() Suucessfully out from method.");
            }
            catch(Exception e1)
            {
                m_objAppLogFile.Error("BackupEmailProgress -->DeleteMailsFromTrash() error in  method.");
                 m_objLogFile.Fatal("DeleteMailsFromTrash()-->   Error while deleting mails from Trash due to:- " + e1.Message);
                 m_objLogFile.Fatal(e1.StackTrace);
            }
        }

        /// <summary>
        /// Unfiltered counterpart of the overload above, with the same delete-mode expunge
        /// afterward.
        /// </summary>
        private void retrieveandCreateEmailClObject(Chilkat.MessageSet messageset, Chilkat.Imap imapClient, string folderName)
        {
            IterateMails(messageset, folderName, imapClient, m_strUserName, m_strPassword);

            if (m_bIsDelete)
                DeleteMailsFromTrash(imapClient);

        }
        #endregion

        #region getMonthByName
        /// <summary>
        /// Maps 1 to 12 to the three-letter upper-case month names used in IMAP search dates. Any
        /// other number gives an empty string.
        /// </summary>
        public string getMonthByName(Int32 intnoOfMonth)
        {
            string stringMonth = "";

            try
            {
                switch (intnoOfMonth)
                {
                    case 1:
                        stringMonth = "JAN";
                        break;
                    case 2:
                        stringMonth = "FEB";
                        break;
                    case 3:
                        stringMonth = "MAR";
                        break;
                    case 4:
                        stringMonth = "APR";
                        break;
                    case 5:
                        stringMonth = "MAY";
                        break;
                    case 6:
                        stringMonth = "JUN";
                        break;
                    case 7:
                        stringMonth = "JUL";
                        break;
                    case 8:
                        stringMonth = "AUG";
                        break;
                    case 9:
                        stringMonth = "SEP";
                        break;
                    case 10:
                        stringMonth = "OCT";
                        break;
                    case 11:
                        stringMonth = "NOV";
                        break;
                    case 12:
                        stringMonth = "DEC";
                        break;
                }
            }
            catch (Exception e1)
            {
                m_objLogFile.Fatal("BackupEmailProgress-->getMonthByName() Error due to :-" + e1.Message);
                m_objLogFile.Fatal(e1.StackTrace);
                
            }
            
            return stringMonth;
        }
        #endregion

        #region ConnectToImapServer
        /// <summary>
        /// Connects, reports the connection, then logs in only when both credentials are non-null;
        /// with a null one it returns the connect result alone. A failed connect stores
        /// LastErrorText in m_strErrorMessage, and an exception returns the last status reached.
        /// </summary>
        public bool ConnectToImapServer(ref Chilkat.Imap imapClient, string Username, string Password)
        {   
            bool boolStatus = false;
            imapClient.Ssl = true;
            imapClient.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE");
            try
            {
                boolStatus = imapClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                BackupErrorMessages objErrorMessage;
                if (boolStatus == true)
                {

                    if (ConnectionSuccessEvent != null)
                    {

                        objErrorMessage = new BackupErrorMessages();
                        ConnectionSuccessEvent(this, new ConnectionSuccessEventArgs("imap.gmail.com", 3, "LOGIN TO THE SERVER SUCCESSFUL."));
                    }
                    // Null credentials skip the login and both login events.
                    if (Username != null && Password != null)
                    {

                        boolStatus = imapClient.Login(Username, Password);
                        if (boolStatus == true)
                        {
                            if (OnLoginSuccessEvent != null)
                            {
                                objErrorMessage = new BackupErrorMessages();
                                OnLoginSuccessEvent(this, new OnLoginSuccessEventArgs(m_strUserName, 4, "LOGIN SUCCEEDED."));
                            }
                        }
                        else
                        {

                            if (OnLoginFailureEvent != null)
                            {
                                objErrorMessage = new BackupErrorMessages();
                                OnLoginFailureEvent(this, new OnLoginFailureEventArgs(m_strUserName, 2, "LOGIN FAILED BECAUSE OF INCORRECT USER NAME AND PASSWORD."));
                            }
                        }
                    }
                }
                else
                {
                    m_strErrorMessage = imapClient.LastErrorText;

                    if (ConnectionFailureEvent != null)
                    {
                        objErrorMessage = new BackupErrorMessages();
                        ConnectionFailureEvent(this, new ConnectionFailureEventArgs("imap.gmail.com", 3, "CONNECTION TO THE IMAP SERVER FAILED."));
                    }
                    m_objLogFile.Error("CONNECTION TO THE IMAP SERVER FAILED.");
                }
            }
            catch (Exception e1)
            {
                m_objLogFile.Fatal("BackupEmailProgress-->ConnectToImapServer()  Error connecting to imapserver due to" + e1.Message);
                m_objLogFile.Fatal(e1.StackTrace);
            }
            return boolStatus;
        }

        /// <summary>
        /// Formats the day, the abbreviated month and the year, such as "5-Mar-" followed by the
        /// year in an English culture. The month name comes from the current culture, unlike
        /// getMonthByName's fixed upper-case names.
        /// </summary>
        private string getDateString(DateTime date)
        {   
            return date.Day + "-" + date.ToString("MMM") + "-" + date.Year;
        }
        #endregion

    }//class

        #endregion private methods
}
