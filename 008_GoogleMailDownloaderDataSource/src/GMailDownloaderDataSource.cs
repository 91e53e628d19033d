/*
 * Downloads a Gmail account over IMAP folder by folder and reports each folder, message and
 * progress step through events, leaving the writing to subscribers. It also drives calendar,
 * document and contact downloads through helper readers, whose entries go to a FileWriterManager.
 * Start, StartResume and StartDownladingMails connect, list the mailboxes, skip "[Gmail]/All Mail"
 * and search each folder with a date or ALL filter. They then pass the result to IterateHeaders
 * for headers only, or to IterateMails, which fetches full messages in batches and reconnects
 * after failed fetches. The loops share instance state: the stop flag, FolderName, newPath,
 * Message and the percentage fields. ThreadPoolCallback is the thread-pool entry: it counts
 * running users in a static counter, runs GetItems, raises the completion events and signals the
 * done event.
 */
using System;
using Chilkat;
using System.Collections;
using System.Threading;
using System.IO;
using System.Data;

#region log4net
using log4net;
using log4net.Config;

#endregion

using GoogleMailDownloaderDataSource.Events;
using GoogleMailDownloaderDataSource.Events.AggregationEvents;
using GoogleMailDownloaderDataSource.Events.WriterEvents;
using GoogleMailDownloaderDataSource.Classes;

namespace GoogleMailDownloaderDataSource
{
    public partial class GMailDownloaderDataSource : IGMailDownloaderDataSource, DataSource.IDataSource
    {
        #region Private Variables
        /// <summary>
        /// Kept by each instance: stopDownloading() halts this instance's folder loops and mail
        /// fetch loops. IterateMails also sets it to true after failed retries, which stops this
        /// account's download and leaves the downloads of other instances running.
        /// </summary>
        bool m_stopDownLoading = false;
        /// <summary>
        /// m_objEmail_OnLoginFail invokes OnLoginFailure with the user name and, as the second
        /// argument, the error text the mail reader reports.
        /// </summary>
        public delegate void dOnLoginFailure(string p_strUserName, string p_strPassWord);
        /// <summary>
        /// ThreadPoolCallback raises OnAllUsersCompleted with 0 when its decrement of the shared
        /// thread counter reaches zero, that is, when the last running user finishes.
        /// </summary>
        public delegate void dAllUsersCompleted(int p_intThreadCount);
        private const string CLASS_NAME = "GMailDownloaderDataSource";
        
        #region Events

        public event dOnLoginFailure OnLoginFailure;
        public event dAllUsersCompleted OnAllUsersCompleted;

        #endregion End of EVENTS

        /// <summary>
        /// Static logger shared by every instance. The static constructor fetches it from the
        /// "ErrorWarning" logger before any instance constructor runs, so constructors can log
        /// through it.
        /// </summary>
        private static log4net.ILog m_objLogFile;

        /// <summary>
        /// Each instance owns one writer manager. The mail, calendar and contact handlers below
        /// send their entries to it, and GetAllMails releases its writer once the mail download
        /// returns.
        /// </summary>
        private FileWriterManager m_objFileWriteManager;

        /// <summary>
        /// The credentials constructor takes this from DONE_EVENT. ThreadPoolCallback calls Set on
        /// it once a user's items are finished, so it must be assigned before that callback runs.
        /// </summary>
        public System.Threading.ManualResetEvent m_doneEvent;

        /// <summary>
        /// Shared by all instances and threads. ThreadPoolCallback changes it only through
        /// Interlocked, incrementing before GetItems and decrementing afterwards.
        /// </summary>
        public static int m_intCurrentThreadCount=0;
        /// <summary>
        /// Status text carried by the folder, empty-folder and progress events. IterateHeaders sets
        /// it to "Downloading."; until then it is null.
        /// </summary>
        string Message;
        string m_UserName = string.Empty;
        string m_Password = string.Empty;
        string m_strDestFolderPath = string.Empty;
        string m_ErrorMessage = string.Empty;
        /// <summary>
        /// Root directory for SaveEmptyFolder and generateEMLPath, which build
        /// Profile/&lt;user&gt;/&lt;start time factor&gt;/&lt;folder&gt; beneath it.
        /// </summary>
        string m_activeDir = "";
        /// <summary>
        /// Sent as the path argument in every folder and mail event, and passed as the reference
        /// for the top-level mailbox listing. Only SaveEmptyFolder assigns it.
        /// </summary>
        string newPath;
        string newFileName;
        /// <summary>
        /// The mailbox currently being processed, set by each folder loop. The reconnect steps in
        /// IterateMails reselect FolderName, not their fName parameter, so the two must name the
        /// same mailbox.
        /// </summary>
        string FolderName;
        bool m_sslBool;
        bool m_HeaderAndBody = false;
        int m_PortNumber;
        int totalParts;
        /// <summary>
        /// IterateHeaders sets this to 100 divided by its group count, and SaveEmptyFolder sets it
        /// to 100. The folder events report its latest value.
        /// </summary>
        int PercentageFolder;
        /// <summary>
        /// Share of the listed folders reached, computed in each folder loop. For example, the
        /// third folder of eight gives 100 * 3 / 8 = 37 with integer division.
        /// </summary>
        int PercentageWhole;
        int intYear;
        int subfolderCount;
        /// <summary>
        /// Used as the directory level between the user name and the folder in every generated
        /// path. Each of the three start methods sets it before any path is built.
        /// </summary>
        string m_downloadStartTimeFactor;

        /// <summary>
        /// Client shared by the IDataSource methods, AuthenticateSourceUser and
        /// StartDownladingMails, while Start, StartResume and LogIn each use their own temporary
        /// client. It stays null until the IDataSource CreateImapClient or StartDownladingMails
        /// creates it.
        /// </summary>
        Chilkat.Imap imapClient = null;
        #endregion
        //Constructor with the connection settings
        public GMailDownloaderDataSource(string userName, string password,int port, bool ssl, bool HAB, string activeDir)
        {
            // Each instance gets its own writer manager before anything else, so the handlers can
            // write even if the rest of set-up fails.
            m_objFileWriteManager = new FileWriterManager();
            
            // Reads the log4net settings from the application's XML configuration. This runs on
            // every construction and in SetLocalVariables, so a change to that configuration takes
            // effect for later instances.
            log4net.Config.XmlConfigurator.Configure();
            m_UserName = userName;
            m_Password = password;
            m_PortNumber = port;
            m_sslBool = ssl;
            m_HeaderAndBody = HAB;
            m_activeDir = activeDir;
            m_objLogFile.Error("Initialized");

        }

        //Constructor with source credentials
        public GMailDownloaderDataSource(DataSourceCommon.ClsSourceCredentials p_objSourceCredentials)
        {
            m_objFileWriteManager = new FileWriterManager();
            
            string l_strMethodName = (CLASS_NAME);
            // A failure while reading the credentials is logged and not rethrown. The object keeps
            // whichever fields were set before the exception.
            try
            {
                log4net.Config.XmlConfigurator.Configure();
                m_UserName = p_objSourceCredentials.STR_USER_NAME;
                m_Password = p_objSourceCredentials.STR_USER_PASSWORD;
                m_PortNumber = p_objSourceCredentials.INT_PORT;
                m_sslBool = p_objSourceCredentials.BOOL_SSL;
                m_HeaderAndBody = p_objSourceCredentials.BOOL_HAB;
                m_activeDir = p_objSourceCredentials.STR_DESTPATH;
                // Only this constructor sets the done event; the connection-settings constructor
                // and SetLocalVariables leave it as it was.
                m_doneEvent = p_objSourceCredentials.DONE_EVENT;
                m_objLogFile.Error("Initialized");
            }
            catch (Exception oExp)
            {
                m_objLogFile.Error("Clas :" + CLASS_NAME + "Method Name :" + l_strMethodName + oExp.Message + oExp.StackTrace + "\n");
            }
        }

        /// <summary>
        /// Runs once per process, before the first instance, so the shared logger exists for every
        /// constructor.
        /// </summary>
        static GMailDownloaderDataSource()
        {
            m_objLogFile = LogManager.GetLogger("ErrorWarning");
        }

        #region Public properties
        public string USER_NAME
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }
        public string USER_PASSWORD
        {
            get { return m_Password; }
            set { m_Password = value; }
        }
        public string DESTINATION_FOLDER
        {
            get { return m_strDestFolderPath; }
            set { m_strDestFolderPath = value; }
        }
        /// <summary>
        /// After a failed connect it holds the client's LastErrorText. LogIn, Start, StartResume
        /// and StartDownladingMails reset it to null when they begin.
        /// </summary>
        internal string LastErrorMessage
        {
            get { return m_ErrorMessage; }
            set { m_ErrorMessage = value; }
        }
        /// <summary>
        /// Sets the same fields as the credentials constructor except the done event, which it
        /// leaves as it is. It has no try block, so a failure reaches the caller.
        /// </summary>
        public void SetLocalVariables(DataSourceCommon.ClsSourceCredentials p_objSourceCredentials)
        {
            log4net.Config.XmlConfigurator.Configure();
            m_UserName = p_objSourceCredentials.STR_USER_NAME;
            m_Password = p_objSourceCredentials.STR_USER_PASSWORD;
            m_PortNumber = p_objSourceCredentials.INT_PORT;
            m_sslBool = p_objSourceCredentials.BOOL_SSL;
            m_HeaderAndBody = p_objSourceCredentials.BOOL_HAB;
            m_activeDir = p_objSourceCredentials.STR_DESTPATH;
            m_objLogFile.Error("Initialized");
        }

        #endregion End of Public Properties



        #region Private & Internal methods
        /// <summary>
        /// Builds a new client on m_PortNumber with SSL on and PeekMode on. In the IMAP library
        /// PeekMode fetches messages without marking them seen, so a backup leaves the mailbox's
        /// read state as it was. Callers use the out client and ignore the returned flag.
        /// </summary>
        bool CreateImapClient(out Chilkat.Imap p_objClient)
        {
            bool rtnBool = false;
            p_objClient = null;

            try
            {
                p_objClient = new Chilkat.Imap();
                p_objClient.Port = m_PortNumber;
                p_objClient.Ssl = true;

                p_objClient.PeekMode = true;

            }
            catch (Exception e)
            {
                m_objLogFile.Error("CreateImapClient", e);
            }
            return rtnBool;

        }
        //Login function to check the connection to the mailbox
        public bool LogIn(DateTime dtFromDate, DateTime dtToDate, bool headerandbody)
        {
            // Returns the result of ConnectToImapServer for a fresh temporary client: true when
            // the connection succeeds and either the login succeeds or one of the stored
            // credentials is null.
            bool result = false;
            m_ErrorMessage = null;
            // This client is replaced at once by the one CreateImapClient creates through its out
            // parameter.
            Chilkat.Imap imapClientTemp = new Chilkat.Imap();

            try
            {
                CreateImapClient(out imapClientTemp);

                if (!ConnectToImapServer(ref imapClientTemp, m_UserName, m_Password))
                {
                    // Keeps the client's error text so the caller can read it through
                    // LastErrorMessage after LogIn returns false.
                    m_ErrorMessage = imapClientTemp.LastErrorText;
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal("LogIn", e);
            }
            return result;
        }//end of function login.

        /// <summary>
        /// Runs a full mail pass on a temporary client. It returns false if the connection fails or
        /// a stop is requested; otherwise it returns true once any folder has been processed
        /// without an exception.
        /// </summary>
        public bool Start(DateTime dtFromDate, DateTime dtToDate, bool headerandbody, string f_downloadStartTimeFactor,int downloadGroupCount, string backupType)
        {

            m_downloadStartTimeFactor = f_downloadStartTimeFactor;
            bool result = false;

            m_ErrorMessage = null;
            Chilkat.Imap imapClientTemp = new Chilkat.Imap();

            try
            {
                CreateImapClient(out imapClientTemp);
                if (!ConnectToImapServer(ref imapClientTemp, m_UserName, m_Password))
                {
                    m_ErrorMessage = imapClientTemp.LastErrorText;
                    return false;
                }
                Chilkat.Mailboxes boxes;

                // The "*" pattern in getAllFolders lists every mailbox at any depth under newPath.
                boxes = getAllFolders(imapClientTemp, newPath);

                // Subscribers receive the whole mailbox list once, before any folder is selected.
                if (OnMailboxReadEvent != null)
                {
                    OnMailboxReadEvent(this, new OnMailboxReadEventArgs(boxes));
                }

                //Looping Folder by folder to get its emails
                if (boxes != null)
                {
                    for (int folderCount = 0; folderCount < boxes.Count; folderCount++)
                    {

                        try
                        {

                            // The stop flag is checked once per folder, before the folder is
                            // selected. A stop returns false even when earlier folders finished.
                            if (m_stopDownLoading)
                            {
                                m_objLogFile.Debug("Download stopped Explicity");
                                return false;
                            }

                            result = imapClientTemp.SelectMailbox(boxes.GetName(folderCount).ToString());
                            FolderName = boxes.GetName(folderCount).ToString();

                            // Gmail's All Mail holds every message that the other label folders
                            // also list, so skipping it keeps messages from being fetched twice.
                            if (FolderName == @"[Gmail]/All Mail")
                            {
                                continue;
                            }

                            // First folder event for this folder, carrying the current Message
                            // text and the percentage from the previous folder's work.
                            if (OnFolderReadEvent != null)
                            {
                                OnFolderReadEvent(this, new OnFolderReadEventArgs(m_UserName, "imap.gmail.com", FolderName, newPath, boxes.Count, subfolderCount, Message, PercentageFolder));
                            }

                            PercentageWhole = (100 * (folderCount + 1)) / boxes.Count;
                            // Lists the mailboxes under this folder only to count them for the
                            // events.
                            Chilkat.Mailboxes subFolders = getAllFolders(imapClientTemp, FolderName);
                            subfolderCount = subFolders.Count;


                            bool uids = true;
                            string input = "";
                            // getFilterString picks a SINCE/BEFORE date filter for RANGE and
                            // INCREMENTAL backups, and ALL for anything else.
                            string searchString = getFilterString(dtFromDate, dtToDate,backupType);

                            input = "SENTSINCE " + dtFromDate.Date.Day + "-" + getMonthByName(dtFromDate.Date.Month) + "-" + dtFromDate.Date.Year.ToString() + " AND SENTBEFORE " + dtToDate.Date.Day + "-" + getMonthByName(dtToDate.Date.Month) + "-" + dtToDate.Date.Year.ToString();
                            //Getting the list of emails
                            Chilkat.MessageSet messageSet = imapClientTemp.Search(searchString, uids);
                            // A folder with no matches gets OnEmptyFolderReadEvent in place of any
                            // mail events.
                            if ((messageSet.Count != 0) && (messageSet != null))
                            {
                                // When headerandbody is false only headers are fetched, and
                                // each is handed on through OnMailReadEvent.
                                if (!headerandbody)
                                {
                                    retrieveHeaders(messageSet, imapClientTemp, FolderName);
                                }
                                else
                                {
                                    retrieveandCreateEmailClObject(messageSet, imapClientTemp, FolderName,downloadGroupCount);
                                }
                            }
                            else
                            {
                                if (OnEmptyFolderReadEvent != null)
                                {
                                    OnEmptyFolderReadEvent(this, new OnEmptyFolderReadEventArgs(m_UserName, "imap.gmail.com", FolderName, newPath, boxes.Count, subfolderCount, Message, PercentageFolder));
                                }
                            }
                            result = true;
                            // While a stop is in effect the "Completed" event is held back, so a
                            // folder cut short by a stop is not reported as complete.
                            if ((OnFolderReadEvent != null)&&(!m_stopDownLoading))
                            {
                                OnFolderReadEvent(this, new OnFolderReadEventArgs(m_UserName, "imap.gmail.com", FolderName, newPath, boxes.Count, subfolderCount, "Completed", PercentageFolder));
                            }

                        }
                        catch (Exception e)
                        {
                            // A failure in one folder is logged and the loop moves on to the next
                            // folder.
                            m_objLogFile.Fatal(e.Message);
                            m_objLogFile.Fatal(e.StackTrace);
                        }
                    }


                    // One closing progress event carries PercentageWhole as left by the last
                    // folder reached.
                    if ((OnProgressEvent != null))
                    {

                        OnProgressEvent(this, new OnProgressEventArgs(m_UserName, Message, PercentageWhole));

                    }

                }
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
            }
            return result;
        }//End of Start

        /// <summary>
        /// Same as Start, except that it skips the folders named in f_CompletedFolders and starts
        /// folders listed in the hashtable part way through their search results.
        /// </summary>
        public bool StartResume(DateTime dtFromDate, DateTime dtToDate, bool headerandbody, string f_downloadStartTimeFactor, int downloadGroupCount, string backupType, Hashtable f_hashTableInProgressFolders, string f_CompletedFolders)
        {

            m_downloadStartTimeFactor = f_downloadStartTimeFactor;
            string[] completedFolders = null;
            ArrayList arrCompletedFolders = new ArrayList();
            if (f_CompletedFolders==null)
            {
                // A null list becomes " , ", which splits into two single-space entries that match
                // no real folder, so no folder is skipped.
                f_CompletedFolders = " , ";
            }
            
                // Entries are compared exactly, without trimming, so names must be joined by bare
                // commas: "INBOX, Sent" yields " Sent", which does not match "Sent".
                completedFolders = f_CompletedFolders.Split(',');


            if (completedFolders != null)
            {
                for (int i = 0; i < completedFolders.Length; i++)
                {
                    arrCompletedFolders.Add(completedFolders[i]);
                }
            }
            bool result = false;

            m_ErrorMessage = null;
            Chilkat.Imap imapClientTemp = new Chilkat.Imap();

            try
            {
                CreateImapClient(out imapClientTemp);
                if (!ConnectToImapServer(ref imapClientTemp, m_UserName, m_Password))
                {
                    m_ErrorMessage = imapClientTemp.LastErrorText;
                    return false;
                }
                Chilkat.Mailboxes boxes;

                boxes = getAllFolders(imapClientTemp, newPath);
                // This "CallForResume" event goes out before the loop and carries whatever
                // FolderName and subfolderCount this instance last held.
                if (OnFolderReadEvent != null)
                {
                    string l_strMessage = "CallForResume";
                    OnFolderReadEvent(this, new OnFolderReadEventArgs(m_UserName, "imap.gmail.com", FolderName, newPath, boxes.Count, subfolderCount, l_strMessage, PercentageFolder));
                }
                //Looping Folder by folder to get its emails
                if (boxes != null)
                {
                    for (int folderCount = 0; folderCount < boxes.Count; folderCount++)
                    {
                        bool fetchFolder = false;
                        if (m_stopDownLoading)
                        {
                            return false;
                        }

                        result = imapClientTemp.SelectMailbox(boxes.GetName(folderCount).ToString());
                        FolderName = boxes.GetName(folderCount).ToString();

                        if (FolderName == @"[Gmail]/All Mail")
                        {
                            continue;
                        }


                        // The "CallForResume" event is raised for every folder, including
                        // completed ones that are skipped just below.
                        if (OnFolderReadEvent != null)
                        {
                            string l_strMessage = "CallForResume";
                            OnFolderReadEvent(this, new OnFolderReadEventArgs(m_UserName, "imap.gmail.com", FolderName, newPath, boxes.Count, subfolderCount, l_strMessage, PercentageFolder));
                        }


                        // A completed folder has already been selected and announced at this
                        // point; it is only left unsearched.
                        if (arrCompletedFolders.Contains(FolderName))
                        {
                            continue;
                        }

                        PercentageWhole = (100 * (folderCount + 1)) / boxes.Count;
                        Chilkat.Mailboxes subFolders = getAllFolders(imapClientTemp, FolderName);
                        subfolderCount = subFolders.Count;

                        bool uids = true;
                        string input = "";
                        string searchString = getFilterString( dtFromDate,  dtToDate,backupType);

                        input = "SENTSINCE " + dtFromDate.Date.Day + "-" + getMonthByName(dtFromDate.Date.Month) + "-" + dtFromDate.Date.Year.ToString() + " AND SENTBEFORE " + dtToDate.Date.Day + "-" + getMonthByName(dtToDate.Date.Month) + "-" + dtToDate.Date.Year.ToString();
                        //Getting the list of emails
                        Chilkat.MessageSet messageSet = imapClientTemp.Search(searchString, uids);

                        // Keys are folder names; each value is a position in this folder's search
                        // result. For example, a value of 40 with 100 results keeps positions 40
                        // to 99, which is 60 messages.
                        foreach (DictionaryEntry item in f_hashTableInProgressFolders)
                        {
                            if (FolderName == item.Key.ToString())
                            {
                                int mIndex = Convert.ToInt32(item.Value);
                                Chilkat.MessageSet tMessageSet = new Chilkat.MessageSet();

                                // If the saved position is at or past the result count, the new
                                // set stays empty and the folder takes the empty-folder path
                                // below.
                                for (int id = mIndex; id <= messageSet.Count - 1; id++)
                                {
                                    int mID = messageSet.GetId(id);
                                    tMessageSet.InsertId(mID);
                                }
                                messageSet = tMessageSet;
                            }
                        }

                        if ((messageSet.Count != 0) && (messageSet != null))
                        {
                            if (!headerandbody)
                            {
                                retrieveHeaders(messageSet, imapClientTemp, FolderName);
                            }
                            else
                            {
                                retrieveandCreateEmailClObject(messageSet, imapClientTemp, FolderName, downloadGroupCount);
                            }
                        }
                        else
                        {
                            if (OnEmptyFolderReadEvent != null)
                            {
                                OnEmptyFolderReadEvent(this, new OnEmptyFolderReadEventArgs(m_UserName, "imap.gmail.com", FolderName, newPath, boxes.Count, subfolderCount, Message, PercentageFolder));
                            }
                        }
                        result = true;
                        if ((OnFolderReadEvent != null) && (!m_stopDownLoading))
                        {
                            OnFolderReadEvent(this, new OnFolderReadEventArgs(m_UserName, "imap.gmail.com", FolderName, newPath, boxes.Count, subfolderCount, "Completed", PercentageFolder));
                        }
                    }

                    if ((OnProgressEvent != null))
                    {

                        OnProgressEvent(this, new OnProgressEventArgs(m_UserName, Message, PercentageWhole));

                    }

                }
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
            }

            return result;
        }//End of Resume

        /// <summary>
        /// Builds an IMAP SEARCH string from the date parts, using getMonthByName for the month.
        /// For example, a from-date on the 5th of March and a to-date on the 1st of April give
        /// "SINCE 5-MAR-yyyy BEFORE 1-APR-yyyy". In IMAP, SINCE includes its day and BEFORE
        /// excludes its day. backupType must be exactly "RANGE" or "INCREMENTAL", matched
        /// case-sensitively; null or any other value gives "ALL".
        /// </summary>
        public string getFilterString(DateTime dtFromDate, DateTime dtToDate, string backupType)
        {
            string searchString = null;

            if (backupType == "RANGE" || backupType == "INCREMENTAL")
            {
                searchString = "SINCE " + dtFromDate.Date.Day + "-" + getMonthByName(dtFromDate.Date.Month) + "-" + dtFromDate.Date.Year.ToString() + " BEFORE " + dtToDate.Date.Day + "-" + getMonthByName(dtToDate.Date.Month) + "-" + dtToDate.Date.Year.ToString();
            }
            else
            {
                searchString = "ALL";
            }

            return searchString;

        }

        //Iterating through the retrieved mails in groups
        public bool IterateMails(MessageSet ms, string fName, Chilkat.Imap impClient, string UName, string PassWord, int downloadGroupCount)
        {
            // Fetches the found messages in batches of downloadGroupCount, which must be positive;
            // zero throws DivideByZeroException from the batch count. For example, 250 results
            // with a group of 100 give two full batches covering positions 0 to 199, leaving 50.
            // The next pass of the while loop then takes positions 200 to 249 in one set.
            m_objLogFile.Debug("Iterate Mails");
            bool mybool = false;
            int fetchIndex = ms.Count;
            int slotCount = 0;
            int remainingMessages = ms.Count;
            int archivedMessages = 0;

            while (remainingMessages > 0)
            {
                if (remainingMessages < downloadGroupCount)
                {
                    if (m_stopDownLoading)
                    {
                        return false;
                    }

                    try
                    {
                        Chilkat.MessageSet messageSet = new Chilkat.MessageSet();
                        // Takes the last remainingMessages positions of the result. With 250
                        // results and 50 remaining, that is positions 200 to 249.
                        for (int i = ms.Count - remainingMessages; i <= ms.Count - 1; i++)
                        {
                            try
                            {
                                int msgID = ms.GetId(i);
                                messageSet.InsertId(msgID);
                                archivedMessages = archivedMessages + 1;
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.Error(ex.Message);
                                m_objLogFile.Error(ex.StackTrace);
                            }
                        }

                        Chilkat.EmailBundle emailHeader = new Chilkat.EmailBundle();
                        Chilkat.EmailBundle emailBundle = new Chilkat.EmailBundle();
                        // Headers and full messages are fetched for the same set. The header copy
                        // is what gets reported when a full message comes back missing.
                        emailHeader = impClient.FetchHeaders(messageSet);
                        emailBundle = impClient.FetchBundle(messageSet);

                        int fetchRetries = 0;
                        // A failed (null) or empty header fetch, or a failed message fetch, is
                        // treated as a dropped connection. The code waits 20 s, reconnects and
                        // fetches again. After 3 attempts it sets this instance's stop flag and
                        // returns true, which ends this account's download.
                        while (emailHeader == null || emailBundle == null || emailHeader.MessageCount == 0)
                        {
                            fetchRetries++;
                            if (fetchRetries >= 3)
                            {
                                m_objLogFile.Debug("IN -> m_stopDownLoading_TWO = true");
                                m_stopDownLoading = true;
                                return true;
                            }

                            if (OnMailReadEvent != null)
                            {
                                try
                                {
                                    m_objLogFile.Debug("IN -> bundle.MessageCount == 0");
                                    OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, newPath, null, slotCount, "NetworkInterrupt"));
                                }
                                catch (Exception ex)
                                {

                                }
                            }

                            // Waits 20 seconds before reconnecting, giving a dropped connection
                            // time to recover.
                            Thread.Sleep(20000);
                            // Reconnecting means connecting to the server constant again, logging
                            // in with the passed credentials and reselecting the folder, because
                            // the mailbox selection does not survive a new connection.
                            impClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                            impClient.Login(UName, PassWord);
                            bool success = impClient.SelectMailbox(FolderName);
                            emailHeader = impClient.FetchHeaders(messageSet);
                            emailBundle = impClient.FetchBundle(messageSet);
                        }

                        try
                        {
                            string tagValue = null;

                            // The stop flag is checked before each message, so a stop takes effect
                            // between messages, not only between batches.
                            for (int i = 0; i < emailBundle.MessageCount; i++)
                            {
                                try
                                {
                                    if (m_stopDownLoading)
                                    {
                                        return false;
                                    }
                                    Email tEmail = null;
                                    Email email = null;
                                    try
                                    {
                                        // The count goes down before the message is read, so a
                                        // message whose handling throws still counts as done, and
                                        // the while loop cannot spin on it.
                                        remainingMessages--;
                                        tEmail = emailHeader.GetEmail(i);
                                        email = emailBundle.GetEmail(i);

                                        // A missing full message is reported with its header copy
                                        // and a null tag. The code then reconnects and sets i to
                                        // -1, so the for loop's increment restarts it at 0 and the
                                        // bundle is walked again from its first message.
                                        if (email == null)
                                        {
                                            try
                                            {
                                                if (OnMailReadEvent != null)
                                                {
                                                    OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, newPath, tEmail, slotCount, null));
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            remainingMessages--;
                                            impClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                            impClient.Login(UName, PassWord);
                                            bool success = impClient.SelectMailbox(FolderName);
                                            i = -1;
                                            continue;
                                        }
                                    }
                                    catch (Exception exx)
                                    {
                                        // Errors while reading a message are passed on in the
                                        // event's tag as message and stack trace joined by "|", in
                                        // place of being logged.
                                        tagValue = exx.Message + "|" + exx.StackTrace;
                                    }

                                    if (OnMailReadEvent != null)
                                    {
                                        string strSubject = email.Subject;
                                        OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, newPath, email, slotCount, tagValue));
                                        tagValue = null;
                                    }
                                }
                                catch (Exception exx)
                                {
                                    m_objLogFile.Error(exx.Message);
                                    m_objLogFile.Error(exx.StackTrace);
                                }
                            }//end of for
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.Error(ex.Message);
                            m_objLogFile.Error(ex.StackTrace);
                        }

                        // One progress event is raised per fetched batch.
                        if ((OnProgressEvent != null))
                        {

                            OnProgressEvent(this, new OnProgressEventArgs(m_UserName, Message, slotCount));

                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(ex.Message);
                        m_objLogFile.Error(ex.StackTrace);
                    }
                    
                }
                
                else
                {

                    // Number of full batches that fit. With 250 remaining and a group of 100, that
                    // is 2; the 50 left over are handled on the next pass of the while loop.
                    int parts = remainingMessages / downloadGroupCount;

                    int i1 = 0;
                    // The batch window covers positions i1 up to but not including i2, and starts
                    // at position 0 on every entry to this branch.
                    int i2 = downloadGroupCount;
                    int ms1 = 0;

                    m_objLogFile.Debug("Total loops " + parts);
                    for (int j = 1; j <= parts; j++)
                    {
                        try
                        {
                            
                            m_objLogFile.Debug("loops " + j);
                            Chilkat.MessageSet messageSet = new Chilkat.MessageSet();
                            int ss = 0;
                            for (int i = i1; i < i2; i++)
                            {
                                try
                                {
                                    int msgID = ms.GetId(i);
                                    // An id of -1 is left out of the set, but the position still
                                    // counts toward archivedMessages below.
                                    if (msgID == -1)
                                    {
                                        continue;
                                    }
                                    messageSet.InsertId(msgID);
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.Debug(" for (int i = startIndex; i < endIndex; i++)" + parts);
                                }
                                archivedMessages = archivedMessages + 1;
                            }

                            m_objLogFile.Debug("check 1 " + j);
                            Chilkat.EmailBundle emailHeader = new Chilkat.EmailBundle();
                            Chilkat.EmailBundle emailBundle = new Chilkat.EmailBundle();
                            emailHeader = impClient.FetchHeaders(messageSet);
                            emailBundle = impClient.FetchBundle(messageSet);

                            // The window is advanced before the fetch result is checked; the first
                            // retries below step it back, a batch given up leaves it there.
                            i1 = i1 + downloadGroupCount;
                            i2 = i2 + downloadGroupCount;
                            // ss is reset to 0 for every batch, so it is 1 whenever the failure
                            // branch reads it. With a group of 100, a given-up batch raises 99
                            // events and lowers remainingMessages by 99.
                            ss = ss + 1;

                            // On a failed (null) or empty bundle the first two retries step the
                            // window back, repeat the same batch with j reduced by one, and
                            // reconnect.
                            if (emailBundle == null || emailBundle.MessageCount == 0)
                            {
                                Thread.Sleep(20000);
                                // ms1 counts consecutive failed fetches and goes back to 0 after
                                // the next successful batch.
                                ms1 = ms1 + 1;

                                m_objLogFile.Debug("Total loops " + parts);

                                if (ms1 <= 2)
                                {
                                    i1 = i1 - downloadGroupCount;
                                    i2 = i2 - downloadGroupCount;
                                    // Lowering j offsets the for loop's increment, so the same
                                    // batch number runs again and the loop still makes parts
                                    // successful attempts.
                                    j = j - 1;
                                    m_objLogFile.Debug("fetchBundleRetries" + ms1);

                                    impClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                    impClient.Login(UName, PassWord);
                                    bool success = impClient.SelectMailbox(FolderName);
                                    continue;
                                }

                                // On the 3rd and 4th failures the batch is given up. The window,
                                // already on the next batch, stays; one "NetworkInterrupt" event is
                                // raised for each lost slot, and the slots are subtracted from
                                // remainingMessages.
                                if (ms1 < 5)
                                {
                                    if (OnMailReadEvent != null)
                                    {
                                        try
                                        {
                                
                                            m_objLogFile.Debug("IN -> bundle.MessageCount == 0");
                                            for (int i = ss; i < downloadGroupCount; i++)
                                            {
                                                OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, newPath, null, slotCount, "NetworkInterrupt"));
                                            }
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                    }
                                    remainingMessages = remainingMessages - (downloadGroupCount - ss);
                                    m_objLogFile.Debug("fetchBundleRetries" + ms1);

                                    impClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                    impClient.Login(UName, PassWord);
                                    bool success = impClient.SelectMailbox(FolderName);
                                    continue;
                                }

                                // On the 5th consecutive failure the code sets this instance's
                                // stop flag and returns false.
                                if (OnMailReadEvent != null)
                                {
                                    m_objLogFile.Debug("IN -> bundle.MessageCount == 0");
                                    OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, newPath, null, slotCount, "NetworkInterrupt"));
                                }

                                m_objLogFile.Debug("IN -> m_stopDownLoading = true");
                                
                                m_stopDownLoading = true;
                                return false;
                            }
                            else
                            {
                                string tagValue = null;
                                
                                m_objLogFile.Debug("Else part");
                                // A successful batch resets the failure count, so the limits of 2
                                // and 5 apply to consecutive failures only.
                                ms1 = 0;

                                for (int i = 0; i < emailBundle.MessageCount; i++)
                                {
                                    try
                                    {
                                        if (m_stopDownLoading)
                                        {
                                            return false;
                                        }
                                        // As in the short branch, the count goes down before the
                                        // message is read, so a failing message still counts as
                                        // handled.
                                        remainingMessages--;
                                        Email tEmail = null;
                                        Email email = null;
                                        try
                                        {
                                            try
                                            {
                                                tEmail = emailHeader.GetEmail(i);
                                            }
                                            catch (Exception exx)
                                            {
                                                m_objLogFile.Error(exx.Message);
                                                m_objLogFile.Error(exx.StackTrace);
                                            }
                                            email = emailBundle.GetEmail(i);

                                            // Here a missing message is reported with its header
                                            // copy, and after a 20-second wait and a reconnect the
                                            // loop moves on to the next index; unlike the short
                                            // branch, it does not restart the bundle.
                                            if (email == null)
                                            {

                                                try
                                                {
                                                    if (OnMailReadEvent != null)
                                                    {
                                                        OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, newPath, tEmail, slotCount, tagValue));
                                                    }
                                                }
                                                catch (Exception exx)
                                                {
                                                    m_objLogFile.Error(exx.Message);
                                                    m_objLogFile.Error(exx.StackTrace);
                                                }

                                                Thread.Sleep(20000);

                                                impClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                                impClient.Login(UName, PassWord);
                                                bool success = impClient.SelectMailbox(FolderName);
                                                continue;
                                            }
                                        }
                                        catch (Exception exx)
                                        {
                                            tagValue = exx.Message + "|" + exx.StackTrace;
                                        }

                                        if (OnMailReadEvent != null)
                                        {
                                            string strSubject = email.Subject;
                                            OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, newPath, email, slotCount, tagValue));
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        m_objLogFile.Error(ex.Message);
                                        m_objLogFile.Error(ex.StackTrace);
                                    }
                                }//end-for 

                                // One progress event is raised per successful batch.
                                if ((OnProgressEvent != null))
                                {

                                    OnProgressEvent(this, new OnProgressEventArgs(m_UserName, Message, slotCount));

                                }
                            }
                        }
                        
                         catch (Exception ex)
                         {
                             m_objLogFile.Error(ex.Message);
                             m_objLogFile.Error(ex.StackTrace);
                         }
                    }//End of Sets Loop
                }
                // Reached after each pass of the while loop. The method returns true once
                // remainingMessages drops to zero or below.
                mybool = true;

            }//End of While Loop
            

            return mybool;
        }//End of function Iterate

        //Fetching the headers of the messages in sets
        public bool IterateHeaders(MessageSet ms, string fName, Chilkat.Imap impClient, string UName, string PassWord)
        {
            // Headers-only counterpart of IterateMails, with a fixed group size of 100. It fetches
            // no message bodies and raises OnMailReadEvent once per header with a percentage.
            // retrieveHeaders ignores its result.
            bool r = false;
            Chilkat.EmailBundle emailHeader = new Chilkat.EmailBundle();
            int fetchIndex = ms.Count;
            int remainingMessages = ms.Count;
            try
            {
                while (remainingMessages > 0)
                {

                    // Whole groups of 100 messages.
                    int parts = remainingMessages / 100;
                    //totalParts is the total number of sets that is generated for messages retrieved.
                    totalParts = parts + 1;
                    // totalParts is at least 1, so this division is safe. For example, 120
                    // messages give parts 1, totalParts 2, and a folder percentage of 50.
                    PercentageFolder = (100 / totalParts);
                    Message = "Downloading.";

                    #region Fetching Header
                    int lns;

                    int p = 0;


                    // The messages left after the whole groups, e.g. positions 100 to 119 of 120.
                    if (parts == 0)
                    {
                        Chilkat.MessageSet messageSet = new Chilkat.MessageSet();
                        // Takes the positions not yet covered. After two full groups of 250
                        // results this is positions 200 to 249.
                        for (int i = fetchIndex - remainingMessages; i < fetchIndex; i++)
                        {
                            messageSet.InsertId(ms.GetId(i));
                        }
                        emailHeader = impClient.FetchHeaders(messageSet);

                        if (emailHeader == null)
                        {
                            // A failed header fetch ends the method at once, and the remaining
                            // headers of the folder are not reported.
                            return (r);
                        }

                        for (int m = 0; m < emailHeader.MessageCount; m++)
                        {

                            try
                            {
                                // Percentage within this small set: the 3rd header of 20 gives 100
                                // * 3 / 20 = 15.
                                p = (100 * (m + 1)) / emailHeader.MessageCount;
                                Email email = emailHeader.GetEmail(m);
                                if (OnMailReadEvent != null)
                                {
                                    OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, newPath, email, p, null));
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }

                        if ((OnProgressEvent != null))
                        {

                            OnProgressEvent(this, new OnProgressEventArgs(m_UserName, Message, PercentageWhole));

                        }
                        // Marking every message as taken sets remainingMessages to 0 below, which
                        // ends the method.
                        lns = ms.Count;
                    }
                    else
                    {
                        int divider = 0;
                        // Each group reads the next 100 positions: 0 to 99, then 100 to 199.
                        int start_i = 0;
                        int end_i = 100;
                        for (int j = 1; j <= parts; j++)
                        {
                            Chilkat.MessageSet messageSet = new Chilkat.MessageSet();

                            for (int i = start_i; i < end_i; i++)
                            {
                                int msgID = ms.GetId(i);
                                messageSet.InsertId(msgID);
                            }
                            emailHeader = impClient.FetchHeaders(messageSet);
                            if (emailHeader == null)
                            {
                                return (r);
                            }

                            for (int m = 0; m < emailHeader.MessageCount; m++)
                            {
                                // p is computed before divider is incremented, so the first header
                                // reports 0. divider only advances when a handler is attached.
                                // With 250 results, the 101st header (divider 100) reports 40.
                                p = (100 * divider) / ms.Count;
                                Email email = emailHeader.GetEmail(m);

                                if (OnMailReadEvent != null)
                                {
                                    divider = divider + 1;
                                    OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, newPath, email, p, null));
                                }

                            }

                            if ((OnProgressEvent != null))
                            {

                                // The group's progress event carries the last header percentage of
                                // that group.
                                OnProgressEvent(this, new OnProgressEventArgs(m_UserName, Message, p));

                            }

                            start_i = start_i + 100;
                            end_i = end_i + 100;
                        }
                        lns = parts * 100;

                    }

                    // lns counts the messages the whole groups of 100 took. For example, 250
                    // messages give 250 - 200 = 50 left for the next pass.
                    remainingMessages = fetchIndex - lns;
                    lns = remainingMessages;
                    if (lns == 0)
                    {
                        if ((OnProgressEvent != null))
                        {

                            OnProgressEvent(this, new OnProgressEventArgs(fName, Message, PercentageWhole));

                        }
                        return (r);
                    }
                    #endregion
                    
                    if ((OnProgressEvent != null))
                    {

                        OnProgressEvent(this, new OnProgressEventArgs(fName, Message, PercentageWhole));

                    }
                }

                r = true;
            }
            catch (Exception ex)
            {
                r = false;
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return r;
        }//End of function Iterate


        //Function to save email.Not in use
        public void SaveEmlFromMSet(Chilkat.Imap ImapClient, EmailBundle eBundle, string fname, string userName, string passWord, MessageSet mSet)
        {
            // Walks bundle positions 1 to MessageCount and fetches each message afresh by sequence
            // number (false selects sequence numbers, not UIDs). It writes each message through
            // generateEMLPath. A null fetch disconnects, reconnects, logs in, and restarts the
            // walk at the next position.
            int startIndex = 1;
            bool restart = true;

            // The loop repeats only when a null fetch set restart, so a walk that completes
            // without one ends the method.
            while (restart)
            {
                restart = false;
                if (eBundle.MessageCount != 0)
                {
                    for (int j = startIndex; j <= eBundle.MessageCount; j++)
                    {
                        try
                        {

                            Email tEmail = null;
                            Email email = null;
                            try
                            {

                                tEmail = eBundle.GetEmail(j);
                            }
                            catch 
                            {
                            }
                            email = ImapClient.FetchSingle(j,false);
                            EmailClass eClass = new EmailClass(email);

                            if (email == null)
                            {
                                ImapClient.Disconnect();

                                startIndex = j + 1;

                                ImapClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                ImapClient.Login(userName, passWord);
                                restart = true;
                                break;
                            }
                            generateEMLPath(email, intYear, newPath, fname);
                        }

                        catch (Exception ex)
                        {
                            m_objLogFile.Fatal(ex.Message);
                            m_objLogFile.Fatal(ex.StackTrace);
                        }
                    }
                }

            }
        }//End of function saveEML

        /// <summary>
        /// Creates Profile/&lt;user&gt;/&lt;start time factor&gt;/&lt;fname&gt; under m_activeDir,
        /// one level at a time; CreateDirectory does nothing for a level that already exists. The
        /// final path is kept in newPath, so later events carry it. m_downloadStartTimeFactor must
        /// already be set, because Path.Combine throws on a null part.
        /// </summary>
        public void SaveEmptyFolder(string fname, int intYr)
        {
            PercentageFolder = (100);
            intYr = intYear;
            newPath = Path.Combine(m_activeDir, "Profile");
            Directory.CreateDirectory(newPath);
            newFileName = m_UserName;
            newPath = Path.Combine(newPath, newFileName);
            Directory.CreateDirectory(newPath);
            newFileName = m_downloadStartTimeFactor;
            newPath = Path.Combine(newPath, newFileName);
            Directory.CreateDirectory(newPath);
            newFileName = fname;
            newPath = Path.Combine(newPath, newFileName);
            Directory.CreateDirectory(newPath);
            
        }//End of Function SaveEmptyFolder

        //Function to generate email paths and write the email files
        internal void generateEMLPath(Email email, int Year, string Path, string folderName)
        {
            //Acquiring the email body
            var mine = email.GetMime();

            //Getting the year from email
            Year = email.EmailDate.Year;

            //Generating paths
            Path = System.IO.Path.Combine(m_activeDir, "Profile");
            // The Year and Path parameters are overwritten here: the year comes from the message
            // date, and the directory is rebuilt as Profile/<user>/<start time factor>/<folder>.
            Directory.CreateDirectory(Path);
            newFileName = m_UserName;
            Path = System.IO.Path.Combine(Path, newFileName);
            Directory.CreateDirectory(Path);
            newFileName = m_downloadStartTimeFactor;
            Path = System.IO.Path.Combine(Path, newFileName);
            Directory.CreateDirectory(Path);
            newFileName = folderName;
            Path = System.IO.Path.Combine(Path, newFileName);
            Directory.CreateDirectory(Path);
            // The file name is the subject with invalid characters replaced; an empty subject
            // gives just ".eml".
            newFileName = ToFileName(email.Subject.ToString()) + ".eml";
            Path = System.IO.Path.Combine(Path, newFileName);


            //Writing email content in files
            StreamWriter outfile = new StreamWriter(Path, true);
            // The writer was opened in append mode, so two messages with the same subject in one
            // folder end up one after the other in a single .eml file.
            outfile.WriteLine(email.GetMime());
            outfile.Close();
        }//End of function

        //Replaces characters that are not allowed in a single file name
        private static string ToFileName(string p_strName)
        {
            // Swaps every character the platform forbids in file names for an underscore. On
            // Windows, "Re: plan?" becomes "Re_ plan_". Length and reserved names are left as they
            // are.
            char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
            char[] nameChars = p_strName.ToCharArray();
            for (int i = 0; i < nameChars.Length; i++)
            {
                if (Array.IndexOf(invalidChars, nameChars[i]) >= 0)
                {
                    nameChars[i] = '_';
                }
            }
            return new string(nameChars);
        }

        //Fetch header for all mails in a folder
        internal void retrieveHeaders(MessageSet messageSet, Chilkat.Imap imapClient, string folderName)
        {
            // Any exception from the header pass is swallowed here, so the folder loop continues
            // and raises its "Completed" event.
            try
            {
                IterateHeaders(messageSet, folderName, imapClient, m_UserName, m_Password);
            }
            catch (Exception exx)
            {

            }
        }

        /// <summary>
        /// Any exception from the batch download, including the one thrown when the group count is
        /// zero, is swallowed here, so the folder loop carries on.
        /// </summary>
        private void retrieveandCreateEmailClObject(MessageSet messageset, Chilkat.Imap imapClient, string folderName,int downloadGroupCount)
        {
            try
            {
                IterateMails(messageset, folderName, imapClient, m_UserName, m_Password, downloadGroupCount);
            }
            catch (Exception exx)
            {

            }
        }

        #endregion


        #region Static Functions

        /// <summary>
        /// Gives the fixed three-letter upper-case English month names that IMAP dates use,
        /// independent of the current culture. Only 1 to 12 map to a name; anything else returns
        /// "". DateTime.Month is always in that range for the callers shown.
        /// </summary>
        public string getMonthByName(int intnoOfMonth)
        {
            string strMonth = "";

            try
            {
                switch (intnoOfMonth)
                {
                    case 1:
                        strMonth = "JAN";
                        break;
                    case 2:
                        strMonth = "FEB";
                        break;
                    case 3:
                        strMonth = "MAR";
                        break;
                    case 4:
                        strMonth = "APR";
                        break;
                    case 5:
                        strMonth = "MAY";
                        break;
                    case 6:
                        strMonth = "JUN";
                        break;
                    case 7:
                        strMonth = "JUL";
                        break;
                    case 8:
                        strMonth = "AUG";
                        break;
                    case 9:
                        strMonth = "SEP";
                        break;
                    case 10:
                        strMonth = "OCT";
                        break;
                    case 11:
                        strMonth = "NOV";
                        break;
                    case 12:
                        strMonth = "DEC";
                        break;
                    default:
                        break;
                }
            }

            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return strMonth;
        }//End of function select month

        //This function lists all the folders based on the path
        //Returns boxes(Mailboxes)
        internal Chilkat.Mailboxes getAllFolders(Chilkat.Imap imap, string FPath)
        {
            // ListMailboxes takes a reference and a pattern; "*" matches mailboxes at every depth
            // below the reference.
            Chilkat.Mailboxes boxes = null;
            string path = "*";
            string files = FPath;

            try
            {
                boxes = imap.ListMailboxes(files, path);

                if (boxes == null)
                {
                    return null;
                }
            }

            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            // After an exception, boxes is still null, so callers get null both for a failed
            // listing and for an exception.
            return boxes;
        }//End of function


        /// <summary>
        /// Turns SSL on, unlocks the library, connects to the server constant and logs in, raising
        /// the connection and login events on the way. It returns the Connect result when either
        /// credential is null, and otherwise the Login result. m_ErrorMessage is set only when the
        /// connection itself fails.
        /// </summary>
        public bool ConnectToImapServer(ref Chilkat.Imap imapClient, string Username, string Password)
        {
            bool Result = false;
            imapClient.Ssl = true;
            // The library must be unlocked on a client before it can connect, so this happens on
            // every call, ahead of Connect.
            imapClient.UnlockComponent("CHILKAT_UNLOCK_CODE_PLACEHOLDER");


            try
            {
                Result = imapClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);


                if (Result)
                {

                    if (ConnectionSuccessEvent != null)
                    {
                        BackupErrorMessages objErrMessages = new BackupErrorMessages();
                        ConnectionSuccessEvent(this, new ConnectionSuccessEventArgs("imap.gmail.com", BackupErrorMessages.CONNECTION_TO_THE_IMAP_SERVER, "LOGIN TO THE SERVER SUCCESSFUL."));
                    }
                    if ((Username != null) && (Password != null))
                    {

                        Result = imapClient.Login(Username, Password);

                        if (Result)
                        {
                            if (OnLoginSuccessEvent != null)
                            {
                                BackupErrorMessages objErrMessages = new BackupErrorMessages();
                                OnLoginSuccessEvent(this, new OnLoginSuccessEventArgs(m_UserName, BackupErrorMessages.OK, "LOGIN SUCCEEDED."));

                            }

                        }
                        else
                        {
                            if (OnLoginFailureEvent != null)
                            {
                                BackupErrorMessages objErrMessages = new BackupErrorMessages();
                                OnLoginFailureEvent(this, new OnLoginFailureEventArgs(m_UserName, BackupErrorMessages.INCORRECT_USER_NAME_PASSWORD, "LOGIN FAILED BECAUSE OF INCORRECT USER NAME AND PASSWORD."));
                            }
                        }
                    }

                }
                else
                {
                    m_ErrorMessage = imapClient.LastErrorText;

                    if (ConnectionFailureEvent != null)
                    {
                        BackupErrorMessages objErrMessages = new BackupErrorMessages();
                        ConnectionFailureEvent(this, new ConnectionFailureEventArgs("imap.gmail.com", BackupErrorMessages.CONNECTION_TO_THE_IMAP_SERVER, "CONNECTION TO THE IMAP SERVER FAILED."));
                    }
                    m_objLogFile.Error("CONNECTION TO THE IMAP SERVER FAILED.");
                }
            }

            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return Result;
        }

        //To get date in string format
        private string getDateString(DateTime date)
        {
            // ToString("MMM") follows the current culture, so it can give "Mar" or a non-English
            // name, unlike the fixed upper-case names from getMonthByName.
            return (date.Day.ToString() + "-" + date.ToString("MMM") + "-" + date.Year.ToString());
        }//End of function getDateString

        /// <summary>
        /// Sets this instance's stop flag. Pass false before starting a new run, or any earlier
        /// stop will still be in effect.
        /// </summary>
        public bool stopDownloading(bool f_stopDownloading)
        {
            m_stopDownLoading = f_stopDownloading;
            return m_stopDownLoading;
        }
        #endregion

        #region IGMailDownloaderDataSource Functions
        #region IGMailDownloaderDataSource Events
        /// <summary>
        /// This Event Will be occur when authenticate success
        /// </summary>
        public event OnLoginSuccessEventHandler OnLoginSuccessEvent;
        /// <summary>
        /// This Event Will be occur On Login Failure
        /// </summary>
        public event OnLoginFailureEventHandler OnLoginFailureEvent;
        /// <summary>
        /// This Event Will be occur On Import Source Connected
        /// </summary>
        public event ConnectionSuccessEventHandler ConnectionSuccessEvent;
        /// <summary>
        /// This Event Will be occur On Import Source Conection Failed
        /// </summary>
        public event ConnectionFailureEventHandler ConnectionFailureEvent;
        /// <summary>
        /// Raised at the start of each folder with Message, again with "Completed" when the folder
        /// finishes, and in StartResume with "CallForResume".
        /// </summary>
        public event OnFolderReadEventHandler OnFolderReadEvent;
        /// <summary>
        /// This Event Will Occure On Mail Read 
        /// </summary>
        public event OnMailReadEventHandler OnMailReadEvent;

        /// <summary>
        /// Carries the user or folder name, the Message text and a percentage, or slotCount in the
        /// batch loops.
        /// </summary>
        public event OnProgressEventHandler OnProgressEvent;
        public event OnEmptyFolderReadEventHandler OnEmptyFolderReadEvent;
        public event OnMailboxReadEventHandler OnMailboxReadEvent;
        /// <summary>
        /// Relays progress counts from the email, calendar, document and contact readers, each
        /// tagged with its download type and this instance's user name.
        /// </summary>
        public event OnEntryFoundEventHandler OnEntryFound;
        /// <summary>
        /// ThreadPoolCallback raises this after GetItems returns, with the user's name and
        /// destination path.
        /// </summary>
        public event OnUserDownloadingCompltion OnDownloadSuccess;
        
        #endregion End of EVENTS


        #region IGMailDownloaderDataSource Methods

        public bool AuthenticateSourceUser(DataSourceCommon.ClsSourceCredentials p_objSourceCredentials)
        {

            bool Result = false;
            imapClient.Ssl = true;
            imapClient.UnlockComponent("CHILKAT_UNLOCK_CODE_PLACEHOLDER");


            try
            {
                Result = imapClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);


                if (Result)
                {

                    if (ConnectionSuccessEvent != null)
                    {
                        BackupErrorMessages objErrMessages = new BackupErrorMessages();
                        ConnectionSuccessEvent(this, new ConnectionSuccessEventArgs("imap.gmail.com", BackupErrorMessages.CONNECTION_TO_THE_IMAP_SERVER, "LOGIN TO THE SERVER SUCCESSFUL."));
                    }
                    if ((p_objSourceCredentials.STR_USER_NAME != null) && (p_objSourceCredentials.STR_USER_PASSWORD != null))
                    {

                        Result = imapClient.Login(p_objSourceCredentials.STR_USER_NAME, p_objSourceCredentials.STR_USER_PASSWORD);

                        if (Result)
                        {
                            if (OnLoginSuccessEvent != null)
                            {
                                BackupErrorMessages objErrMessages = new BackupErrorMessages();
                                OnLoginSuccessEvent(this, new OnLoginSuccessEventArgs(p_objSourceCredentials.STR_USER_NAME, BackupErrorMessages.OK, "LOGIN SUCCEEDED."));

                            }

                        }
                        else
                        {
                            if (OnLoginFailureEvent != null)
                            {
                                BackupErrorMessages objErrMessages = new BackupErrorMessages();
                                OnLoginFailureEvent(this, new OnLoginFailureEventArgs(p_objSourceCredentials.STR_USER_NAME, BackupErrorMessages.INCORRECT_USER_NAME_PASSWORD, "LOGIN FAILED BECAUSE OF INCORRECT USER NAME AND PASSWORD."));
                            }
                        }
                    }

                }
                else
                {
                    m_ErrorMessage = imapClient.LastErrorText;

                    if (ConnectionFailureEvent != null)
                    {
                        BackupErrorMessages objErrMessages = new BackupErrorMessages();
                        ConnectionFailureEvent(this, new ConnectionFailureEventArgs("imap.gmail.com", BackupErrorMessages.CONNECTION_TO_THE_IMAP_SERVER, "CONNECTION TO THE IMAP SERVER FAILED."));
                    }
                    m_objLogFile.Error("CONNECTION TO THE IMAP SERVER FAILED.");
                }
            }

            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return Result;
        }


        /// <summary>
        /// Entry point for a thread-pool work item whose state must be a ClsGetFileParam; a wrong
        /// type is caught and logged before the counter is touched. It sets the static destination
        /// on MessageClass from this user's options before any download starts.
        /// </summary>
        public void ThreadPoolCallback(Object p_FlieParams)
        {
            try
            {
                DataSourceCommon.ClsGetFileParam objGetFileParam = (DataSourceCommon.ClsGetFileParam)p_FlieParams;

                GoogleMailDownloaderDataSource.Classes.MessageClass.sDestination = objGetFileParam.m_objGMailDownLoadOptions.DESTINATION_FOLDER_WITH_USER;
                
                // The increment comes before GetItems, so a user counts as running for the whole
                // download.
                Interlocked.Increment(ref m_intCurrentThreadCount);
                GetItems(objGetFileParam);

                DataSourceCommon.ClsSourceCredentials objSourceCredentials = objGetFileParam.m_objSourceCredentials;
                GoogleMailDownloaderDataSource.Events.OnUserCompletionEventArgs objDownCompleteEvent = new GoogleMailDownloaderDataSource.Events.OnUserCompletionEventArgs(objSourceCredentials.STR_USER_NAME, objSourceCredentials.STR_DESTPATH);
                if (OnDownloadSuccess != null)
                {
                    OnDownloadSuccess(this, objDownCompleteEvent);
                }

                try 
                {
                    // The done event is set once OnDownloadSuccess has been raised, before the
                    // thread count is decremented.
                    m_doneEvent.Set();
                    
                    // The count that Interlocked.Decrement returns is tested, so only the last
                    // thread to finish sees zero.
                    if (Interlocked.Decrement(ref m_intCurrentThreadCount) == 0)
                    {
                        if (OnAllUsersCompleted != null)
                            OnAllUsersCompleted(0);
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error("ThreadPoolCallback:  : " +ex.Message + ex.StackTrace);
                }
            }

            catch (Exception ex)
            {
                m_objLogFile.Error("ThreadPoolCallback:  : " + ex.Message);
                m_objLogFile.Error("ThreadPoolCallback  " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs each download kind that is enabled: mail, calendar, documents and contacts, in that
        /// order. Any exception is logged and ends the remaining kinds. The return value is always 0.
        /// </summary>
        public uint GetItems(DataSourceCommon.ClsGetFileParam p_objFileParam)
        {
            
            // Both locals are read from the parameter inside the try block, so a null parameter or
            // null options are logged, and 0 is still returned.
            DataSourceCommon.ClsSourceCredentials objSourceCredentials = null;
            DataSourceCommon.ClsGMailDownLoadOptions objGmailDownLoadOptions = null;

            try
            {
                #region Variable Declaration

                objSourceCredentials = p_objFileParam.m_objSourceCredentials;
                objGmailDownLoadOptions = p_objFileParam.m_objGMailDownLoadOptions;


                // The static limit on MessageClass is shared by every running user. An empty or
                // null setting becomes "1".
                if (string.IsNullOrEmpty(objGmailDownLoadOptions.FILE_SIZE_LIMIT))
                {
                    MessageClass.FILE_SIZE_LIMIT = Convert.ToString(1);
                }
                else
                {
                    MessageClass.FILE_SIZE_LIMIT = objGmailDownLoadOptions.FILE_SIZE_LIMIT;
                }                    
                #endregion

                if (objGmailDownLoadOptions.ISEMAIL)
                {
                    GetAllMails(objSourceCredentials, objGmailDownLoadOptions);
                }
                if (objGmailDownLoadOptions.ISCALENDER)
                {
                    GetAllCalendersEntry(objSourceCredentials);
                }

                if (objGmailDownLoadOptions.ISDOCUMENT)
                {
                    GetAllDocuments(objSourceCredentials, objGmailDownLoadOptions);
                }
                if (objGmailDownLoadOptions.ISCONTACT)
                {
                    GetAllContacts(objSourceCredentials);
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("GetItems:  : " + ex.Message + ex.StackTrace);
            }

            return 0;

        }

        /// <summary>
        /// Subscribes both handlers before CreateICSFile so no count or entry is missed. Its own
        /// catch means a calendar failure does not stop GetItems from running the document and
        /// contact downloads.
        /// </summary>
        private void GetAllCalendersEntry(DataSourceCommon.ClsSourceCredentials p_objSourceCredentials)
        {
            try
            {
                GoogleMailDownloaderDataSource.Classes.Calendar objCalender = new GoogleMailDownloaderDataSource.Classes.Calendar(p_objSourceCredentials);
                objCalender.OnCalEvent += new GoogleMailDownloaderDataSource.Classes.Calendar.OnCalEventCreated(m_objCalender_OnCalEvent);
                objCalender.OnCalEntryFoundForWrite += new GoogleMailDownloaderDataSource.Classes.Calendar.OnCalEntryFoundEvent(m_objCalender_OnCalEntryFoundForWrite);
                objCalender.CreateICSFile();
            }
            catch (Exception exx)
            {
                m_objLogFile.Error("GMailDownloaderDataSourceGetAllCalendersEntry" + exx.Message + exx.StackTrace + "\n");
            }
        }

        /// <summary>
        /// Relays the calendar count as OnEntryFound with the CALENDER type; exceptions from
        /// subscribers are swallowed.
        /// </summary>
        private void m_objCalender_OnCalEvent(int iCount)
        {
            try
            {
                if (OnEntryFound != null)
                {
                    OnEntryFoundEventArgs ee = new OnEntryFoundEventArgs(iCount, DataSourceCommon.DOWNLOAD_TYPE.CALENDER, m_UserName);
                    OnEntryFound(this, ee);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Has no catch, so a write failure goes back to the Calendar object that raised the entry.
        /// </summary>
        private void m_objCalender_OnCalEntryFoundForWrite(OnWriteCalenderEntry p_objWriteCalenderEntry)
        {
            m_objFileWriteManager.WriteCalenderEntry(p_objWriteCalenderEntry);
        }

        /// <summary>
        /// Unlike the calendar step there is no catch here, so an exception propagates to GetItems
        /// and is logged there.
        /// </summary>
        private void GetAllContacts(DataSourceCommon.ClsSourceCredentials p_objSourceCredentials)
        {
            GoogleMailDownloaderDataSource.Classes.Contacts objContacts = new GoogleMailDownloaderDataSource.Classes.Contacts(p_objSourceCredentials);
            objContacts.OnContactEvent += new GoogleMailDownloaderDataSource.Classes.Contacts.OnContactEventCreated(m_objContacts_OnContactEvent);
            objContacts.OnContactEntryFoundForWrite += new GoogleMailDownloaderDataSource.Classes.Contacts.OnContactEntryFoundEvent(m_objContacts_OnContactEntryFoundForWrite);
            objContacts.CreateVCard();
        }

        /// <summary>
        /// Contact write failures are swallowed, so the contact reader goes on with the next entry.
        /// </summary>
        private void m_objContacts_OnContactEntryFoundForWrite(OnWriteContactEntry p_objWriteCalenderEntry)
        {
            try
            {
                m_objFileWriteManager.WriteContactEntry(p_objWriteCalenderEntry);

                DataTable dtbl = p_objWriteCalenderEntry.CONTACT_ENTRY_DATA;
            }
            catch (Exception exx)
            {

            }

        }

        private void m_objContacts_OnContactEvent(int iCount)
        {
            try
            {
                if (OnEntryFound != null)
                {
                    OnEntryFoundEventArgs ee = new OnEntryFoundEventArgs(iCount, DataSourceCommon.DOWNLOAD_TYPE.CONTACT, m_UserName);
                    OnEntryFound(this, ee);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Has no catch, so an exception from the mail reader skips ReleaseWriter and reaches
        /// GetItems, which then skips the later kinds.
        /// </summary>
        private void GetAllMails(DataSourceCommon.ClsSourceCredentials p_objSourceCredentials, DataSourceCommon.ClsGMailDownLoadOptions p_objGMailDownLoadOption)
        {
            // All four handlers are attached before any download starts, so every write and count
            // goes through this instance.
            GoogleMailDownloaderDataSource.Reader.Emails objEmail = new GoogleMailDownloaderDataSource.Reader.Emails(p_objSourceCredentials, p_objGMailDownLoadOption);
            objEmail.OnEmailsEvent += new GoogleMailDownloaderDataSource.Reader.Emails.OnEmailsEventCreated(m_objEmail_OnEmailsEvent);
            objEmail.OnWriteEmail += new GoogleMailDownloaderDataSource.Reader.Emails.OnEmlWriteEventHandler(m_objEmail_OnWriteEmail);
            objEmail.OnWriteFileType += new GoogleMailDownloaderDataSource.Reader.Emails.OnWiteFileTypeEventHandler(m_objEmail_OnWriteFileType);
            objEmail.OnLoginFail += new GoogleMailDownloaderDataSource.Reader.Emails.OnLoginFailure(m_objEmail_OnLoginFail);

            // EML saves .eml files, MBOX an .mbox file and PST a .pst file.
            if (p_objGMailDownLoadOption.EMLFORMAT.Equals(DataSourceCommon.OUTPUT_MAILSTORE_TYPE.EML))
            {
                objEmail.DownloadEmails();
            }
            else if (p_objGMailDownLoadOption.EMLFORMAT.Equals(DataSourceCommon.OUTPUT_MAILSTORE_TYPE.MBOX))
            {
                objEmail.DownloadEmailsMBOX();
            }
            else if (p_objGMailDownLoadOption.EMLFORMAT.Equals(DataSourceCommon.OUTPUT_MAILSTORE_TYPE.PST))
            {
                objEmail.DownloadEmailsPST();
            }
            // Runs after whichever download ran, and also when EMLFORMAT matches none of the three
            // formats.
            m_objFileWriteManager.ReleaseWriter();
        }

        /// <summary>
        /// Relays the mail reader's login failure to OnLoginFailure; exceptions from subscribers
        /// are swallowed.
        /// </summary>
        private void m_objEmail_OnLoginFail(string p_uerName, string p_ErrorMess)
        {
            try
            {
                if (OnLoginFailure != null)
                {
                    OnLoginFailure(p_uerName, p_ErrorMess);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reports true to the mail reader even when the writer throws.
        /// </summary>
        private bool m_objEmail_OnWriteFileType(object sender, OnWriteOutputFileFromUserName ee)
        {
            try
            {
                m_objFileWriteManager.WriteTheOutPutFileFromUserName(ee);
                
            }
            catch (Exception ex)
            {
                
            }
            return true;
        }


        /// <summary>
        /// Passes back the writer's result, and false when the writer throws, so the mail reader
        /// can tell that a message was not written.
        /// </summary>
        private bool m_objEmail_OnWriteEmail(object sender, OnWriteEmailEntry ee)
        {
            bool result = false;
            try
            {
                result = m_objFileWriteManager.WriteEmailEntry(ee);
            }
            catch (Exception exx)
            {
                return false;
            }                
            return result;
        }//m_objEmail_OnWriteEmail

        /// <summary>
        /// Relays the email count as OnEntryFound with the EMAIL type; the rate value is not passed
        /// on.
        /// </summary>
        private void m_objEmail_OnEmailsEvent(int iCount, string rate)
        {
            try
            {
                if (OnEntryFound != null)
                {
                    OnEntryFoundEventArgs ee = new OnEntryFoundEventArgs(iCount, DataSourceCommon.DOWNLOAD_TYPE.EMAIL, m_UserName);
                    OnEntryFound(this, ee);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds the document reader with revisions off. GetItems calls the two-argument overload.
        /// </summary>
        private void GetAllDocuments(DataSourceCommon.ClsSourceCredentials p_objSourceCredentials)
        {
            GoogleMailDownloaderDataSource.Classes.Documents objDocument = new GoogleMailDownloaderDataSource.Classes.Documents(p_objSourceCredentials, false);
            objDocument.OnDocEvent += new GoogleMailDownloaderDataSource.Classes.Documents.OnDocEventCreated(m_objDocument_OnDocEvent);
            
            objDocument.DownloadDocs();
        }

        /// <summary>
        /// The revisions setting comes from ISRIVISIONS in the download options.
        /// </summary>
        private void GetAllDocuments(DataSourceCommon.ClsSourceCredentials p_objSourceCredentials, DataSourceCommon.ClsGMailDownLoadOptions p_objGMailDownLoadOption)
        {
            bool bRevisions = p_objGMailDownLoadOption.ISRIVISIONS;
            GoogleMailDownloaderDataSource.Classes.Documents objDocument = new GoogleMailDownloaderDataSource.Classes.Documents(p_objSourceCredentials, bRevisions);
            objDocument.OnDocEvent += new GoogleMailDownloaderDataSource.Classes.Documents.OnDocEventCreated(m_objDocument_OnDocEvent);
            objDocument.DownloadDocs();
        }

        /// <summary>
        /// Relays the document count as OnEntryFound with the DOCUMENT type; the rate is not passed
        /// on.
        /// </summary>
        private void m_objDocument_OnDocEvent(int iCount, double rate)
        {
            try
            {
                if (OnEntryFound != null)
                {
                    OnEntryFoundEventArgs ee = new OnEntryFoundEventArgs(iCount, DataSourceCommon.DOWNLOAD_TYPE.DOCUMENT, m_UserName);
                    OnEntryFound(this, ee);
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        #endregion

        #region DataSource Functions
        /// <summary>
        /// This event Will occur on GetItems completion  
        /// </summary>
		public event DataSource.FolderItemsCompletion eFolderItemsCompletion;
        /// <summary>
        /// This Event will be occur on GetFile completion  
        /// </summary>
		public event DataSource.FileFound eGetFile;
		/// <summary>
		/// Declared for the IDataSource contract alongside the other DataSource events.
		/// </summary>
		public event DataSource.FolderFound eGetFolder;
        /// <summary>
        /// This will be occured for to get the percentage of dowloaded items 
        /// </summary>
		public event DataSource.UpdatePercentage eGetPercentage;

        /// <summary>
        /// Creates the shared client only if it does not exist yet, and otherwise reconfigures the
        /// existing one with the port and SSL setting from the credentials. ConnectToImapServer
        /// later turns SSL on regardless.
        /// </summary>
        bool DataSource.IDataSource.CreateImapClient(DataSourceCommon.ClsSourceCredentials p_objClassSourceCredentials)
        {
            bool rtnBool = false;
            try
            {
                if (p_objClassSourceCredentials.INT_PORT.ToString().Equals(""))
                {
                    rtnBool = false;
                }
                else
                {
                    if(imapClient==null)
                        imapClient = new Chilkat.Imap();
                    imapClient.Port = p_objClassSourceCredentials.INT_PORT;
                    imapClient.Ssl = p_objClassSourceCredentials.BOOL_SSL;
                    rtnBool = true;
                }

            }
            catch (Exception e)
            {
                m_objLogFile.Error("CreateImapClient", e);
            }
            return rtnBool;

        }
        /// <summary>
        /// Same as the ref overload, but on the shared imapClient and with the credentials passed
        /// in. The client must already exist, because it is used before the try block.
        /// </summary>
        public bool ConnectToImapServer(DataSourceCommon.ClsSourceCredentials p_objSourceCredentials)
        {
            bool Result = false;
            imapClient.Ssl = true;
            imapClient.UnlockComponent("CHILKAT_UNLOCK_CODE_PLACEHOLDER");


            try
            {
                Result = imapClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);


                if (Result)
                {

                    if (ConnectionSuccessEvent != null)
                    {
                        BackupErrorMessages objErrMessages = new BackupErrorMessages();
                        ConnectionSuccessEvent(this, new ConnectionSuccessEventArgs("imap.gmail.com", BackupErrorMessages.CONNECTION_TO_THE_IMAP_SERVER, "LOGIN TO THE SERVER SUCCESSFUL."));
                    }
                    if ((p_objSourceCredentials.STR_USER_NAME != null) && (p_objSourceCredentials.STR_USER_PASSWORD != null))
                    {

                        Result = imapClient.Login(p_objSourceCredentials.STR_USER_NAME, p_objSourceCredentials.STR_USER_PASSWORD);

                        if (Result)
                        {
                            if (OnLoginSuccessEvent != null)
                            {
                                BackupErrorMessages objErrMessages = new BackupErrorMessages();
                                OnLoginSuccessEvent(this, new OnLoginSuccessEventArgs(p_objSourceCredentials.STR_USER_NAME, BackupErrorMessages.OK, "LOGIN SUCCEEDED."));

                            }

                        }
                        else
                        {
                            if (OnLoginFailureEvent != null)
                            {
                                BackupErrorMessages objErrMessages = new BackupErrorMessages();
                                OnLoginFailureEvent(this, new OnLoginFailureEventArgs(p_objSourceCredentials.STR_USER_NAME, BackupErrorMessages.INCORRECT_USER_NAME_PASSWORD, "LOGIN FAILED BECAUSE OF INCORRECT USER NAME AND PASSWORD."));
                            }
                        }
                    }

                }
                else
                {
                    m_ErrorMessage = imapClient.LastErrorText;

                    if (ConnectionFailureEvent != null)
                    {
                        BackupErrorMessages objErrMessages = new BackupErrorMessages();
                        ConnectionFailureEvent(this, new ConnectionFailureEventArgs("imap.gmail.com", BackupErrorMessages.CONNECTION_TO_THE_IMAP_SERVER, "CONNECTION TO THE IMAP SERVER FAILED."));
                    }
                    m_objLogFile.Error("CONNECTION TO THE IMAP SERVER FAILED.");
                }
            }

            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return Result;
        }
        /// <summary>
        /// IDataSource form of getAllFolders, with the same listing and the same null result after
        /// a failure.
        /// </summary>
        Chilkat.Mailboxes DataSource.IDataSource.getAllFolders(Chilkat.Imap imap, string FPath)
        {
            Chilkat.Mailboxes boxes = null;
            string path = "*";
            string files = FPath;

            try
            {
                boxes = imap.ListMailboxes(files, path);

                if (boxes == null)
                {
                    return null;
                }
            }

            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return boxes;
        }

        /// <summary>
        /// Start on the shared client, with dates, filter type, header mode and group count taken
        /// from the info object; the login still uses this instance's stored credentials. It
        /// creates the client if needed and returns false on a connection failure or a stop.
        /// </summary>
        public  bool StartDownladingMails(DataSourceCommon.ClsGMailDownLoadInfo p_objClsGMailDownloadInfo)
        {
           
            m_downloadStartTimeFactor = p_objClsGMailDownloadInfo.DOWNLOAD_START_TIME;
            bool result = false;
         
            m_ErrorMessage = null;
            try
            {
                if (imapClient == null)
                    CreateImapClient(out imapClient);
                if (!ConnectToImapServer(ref imapClient, m_UserName, m_Password))
                {
                    m_ErrorMessage = imapClient.LastErrorText;
                    return false;
                }
                Chilkat.Mailboxes boxes;

                boxes = getAllFolders(imapClient, newPath);

                if (OnMailboxReadEvent != null)
                {
                    OnMailboxReadEvent(this, new OnMailboxReadEventArgs(boxes));
                }

                if (OnMailboxReadEvent != null)
                {
                    OnMailboxReadEvent(this, new OnMailboxReadEventArgs(boxes));
                }


                //Looping Folder by folder to get its emails
                if (boxes != null)
                {
                    for (int folderCount = 0; folderCount < boxes.Count; folderCount++)
                    {

                        try
                        {

                            if (m_stopDownLoading)
                            {
                                m_objLogFile.Debug("Download stopped Explicity");
                                return false;
                            }

                            result = imapClient.SelectMailbox(boxes.GetName(folderCount).ToString());
                            FolderName = boxes.GetName(folderCount).ToString();

                            if (FolderName == @"[Gmail]/All Mail")
                            {
                                continue;
                            }

                            if (OnFolderReadEvent != null)
                            {
                                OnFolderReadEvent(this, new OnFolderReadEventArgs(m_UserName, "imap.gmail.com", FolderName, newPath, boxes.Count, subfolderCount, Message, PercentageFolder));
                            }

                            PercentageWhole = (100 * (folderCount + 1)) / boxes.Count;
                            Chilkat.Mailboxes subFolders = getAllFolders(imapClient, FolderName);
                            subfolderCount = subFolders.Count;


                            bool uids = true;
                            string input = "";
                            // The backup type's ToString text must equal "RANGE" or "INCREMENTAL"
                            // exactly for a date filter; any other text searches ALL.
                            string searchString = getFilterString(p_objClsGMailDownloadInfo.DATETIME_FROM, p_objClsGMailDownloadInfo.DATETIME_TO, p_objClsGMailDownloadInfo.BACKUP_TYPE.ToString());

                            input = "SENTSINCE " + p_objClsGMailDownloadInfo.DATETIME_FROM.Date.Day + "-" + getMonthByName(p_objClsGMailDownloadInfo.DATETIME_FROM.Date.Month) + "-" + p_objClsGMailDownloadInfo.DATETIME_FROM.Date.Year.ToString() + " AND SENTBEFORE " + p_objClsGMailDownloadInfo.DATETIME_TO.Date.Day + "-" + getMonthByName(p_objClsGMailDownloadInfo.DATETIME_TO.Date.Month) + "-" + p_objClsGMailDownloadInfo.DATETIME_TO.Date.Year.ToString();
                            //Getting the list of emails
                            Chilkat.MessageSet messageSet = imapClient.Search(searchString, uids);
                            if ((messageSet.Count != 0) && (messageSet != null))
                            {
                                if (!p_objClsGMailDownloadInfo.HAB)
                                {
                                    retrieveHeaders(messageSet, imapClient, FolderName);
                                }
                                else
                                {
                                    // DOWNLOAD_GROUP_COUNT becomes the batch size in IterateMails
                                    // and must be positive.
                                    retrieveandCreateEmailClObject(messageSet, imapClient, FolderName, p_objClsGMailDownloadInfo.DOWNLOAD_GROUP_COUNT);
                                }
                            }
                            else
                            {
                                if (OnEmptyFolderReadEvent != null)
                                {
                                    OnEmptyFolderReadEvent(this, new OnEmptyFolderReadEventArgs(m_UserName, "imap.gmail.com", FolderName, newPath, boxes.Count, subfolderCount, Message, PercentageFolder));
                                }
                            }
                            result = true;
                            if ((OnFolderReadEvent != null) && (!m_stopDownLoading))
                            {
                                OnFolderReadEvent(this, new OnFolderReadEventArgs(m_UserName, "imap.gmail.com", FolderName, newPath, boxes.Count, subfolderCount, "Completed", PercentageFolder));
                            }

                        }
                        catch (Exception e)
                        {
                            m_objLogFile.Fatal(e.Message);
                            m_objLogFile.Fatal(e.StackTrace);
                        }
                    }


                    // One closing progress event with PercentageWhole from the last folder
                    // reached.
                    if ((OnProgressEvent != null))
                    {

                        OnProgressEvent(this, new OnProgressEventArgs(m_UserName, Message, PercentageWhole));

                    }

                }
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
            }
            return result;
        }//End of Start
        #endregion
    }
}
