/*
 * Backs up a Gmail account over IMAP with the Chilkat library. It connects and logs in, lists
 * every mailbox, searches each one for all mail or for a date range, and fetches either headers
 * only or whole messages in batches. Start and StartResume drive a run: ConnectToImapServer, then
 * getAllFolders, then for each folder getFilterString followed by retrieveHeaders or
 * retrieveandCreateEmailClObject. Each message reaches subscribers through OnMailReadEvent, with
 * folder, progress and error events around it; generateEMLPath and SaveEmptyFolder write files and
 * folders under activeDir/Profile/user/start-factor/folder. Instance fields carry the current
 * folder, save path, progress figures and last error between these calls, and one static flag
 * stops the loops of every instance.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using GoogleMailDownloaderDataSource.Events;
using log4net;

using Chilkat;

using GoogleMailDownloaderDataSource.Classes;


namespace  GoogleMailDownloaderDataSource
{
    /// <summary>
    /// One instance holds one account's credentials and target directory. Start, StartResume and
    /// the helpers read and overwrite the same fields, so runs on one instance share that state.
    /// </summary>
    public class BackupEmail
    {
        #region Events
        /// <summary>
        /// Raised by ConnectToImapServer after Login returns true. The args carry the user name
        /// stored by the constructor, not the Username argument passed in.
        /// </summary>
        public event OnLoginSuccessEventHandler OnLoginSuccessEvent;
        public delegate void OnLoginSuccessEventHandler(object sender, OnLoginSuccessEventArgs ee);

        /// <summary>
        /// Raised when Login returns false. The message text is fixed and does not reflect the
        /// client's LastErrorText.
        /// </summary>
        public event OnLoginFailureEventHandler OnLoginFailureEvent;
        public delegate void OnLoginFailureEventHandler(object sender, OnLoginFailureEventArgs ee);

        /// <summary>
        /// Raised as soon as Connect succeeds, before any login attempt, so it also fires when the
        /// login that follows fails.
        /// </summary>
        public event ConnectionSuccessEventHandler ConnectionSuccessEvent;
        public delegate void ConnectionSuccessEventHandler(object sender, ConnectionSuccessEventArgs ee);

        /// <summary>
        /// Raised when Connect returns false, after LastErrorMessage has been set from the client's
        /// error text.
        /// </summary>
        public event ConnectionFailureEventHandler ConnectionFailureEvent;
        public delegate void ConnectionFailureEventHandler(object sender, ConnectionFailureEventArgs ee);

        /// <summary>
        /// Raised several times per folder. Start raises it before the search with m_strMessage as
        /// the status and again with "Completed". StartResume raises it with "CallForResume" once
        /// before its folder loop and once per selected folder, then with "Completed".
        /// </summary>
        public event OnFolderReadEventHandler OnFolderReadEvent;
        public delegate void OnFolderReadEventHandler(object sender, OnFolderReadEventArgs ee);

        /// <summary>
        /// Raised instead of any mail events when a folder's search finds nothing, or when a resume
        /// offset leaves no ids to fetch.
        /// </summary>
        public event OnEmptyFolderReadEventHandler OnEmptyFolderReadEvent;
        public delegate void OnEmptyFolderReadEventHandler(object sender, OnEmptyFolderReadEventArgs ee);

        /// <summary>
        /// Carries one message per call: a whole Email, a headers-only Email, or null with
        /// "NetworkInterrupt" when a fetch failed. The count it carries is loopCount in
        /// IterateMails and a per-folder percentage in IterateHeaders.
        /// </summary>
        public event OnMailReadEventHandler OnMailReadEvent;
        public delegate void OnMailReadEventHandler(object sender, OnMailReadEventArgs ee);

        public event OnMailDownloadErrorEventHandler OnMailDownloadErrorEvent;
        public delegate void OnMailDownloadErrorEventHandler(object sender, OnMailDownloadErrorEventArgs ee);

        /// <summary>
        /// Its third value is PercentageWhole from Start, StartResume and the end of
        /// IterateHeaders, perfolder from each IterateHeaders window, and loopCount from
        /// IterateMails.
        /// </summary>
        public event OnProgressEventHandler OnProgressEvent;
        public delegate void OnProgressEventHandler(object sender, OnProgressEventArgs ee);

        /// <summary>
        /// Raised once per Start run with the full mailbox list, before any folder is selected. The
        /// list is null when listing failed. StartResume does not raise it.
        /// </summary>
        public event OnMailboxReadEventHandler OnMailboxReadEvent;
        public delegate void OnMailboxReadEventHandler(object sender, OnMailboxReadEventArgs ee);
        #endregion
        #region Global_Declaration_Region
        /// <summary>
        /// One static logger shared by all instances. Exceptions throughout the class are written
        /// here at Fatal or Error level and then not rethrown.
        /// </summary>
        public static ILog m_objLogFile = LogManager.GetLogger("ErrorWarning");//To log files

        private BackupEmail m_objBackUpEmail = null;

        /// <summary>
        /// Status text sent in folder and progress events. Only IterateHeaders changes it, setting
        /// it to "Downloading.".
        /// </summary>
        private string m_strMessage = string.Empty;
        private string m_strUserName = string.Empty;
        private string m_strPassword = string.Empty;
        private string m_strErrorMessage = string.Empty;
        /// <summary>
        /// Root directory under which SaveEmptyFolder and generateEMLPath build
        /// Profile/user/start-factor/folder.
        /// </summary>
        private string m_stractiveDir = string.Empty;
        /// <summary>
        /// Set only by SaveEmptyFolder. Start and StartResume pass it to getAllFolders as the
        /// listing reference, and every event reports it as the path.
        /// </summary>
        private string m_strNewPath = string.Empty;
        private string m_strNewFileName = string.Empty;
        /// <summary>
        /// Name of the folder being processed. IterateMails reselects this folder after every
        /// reconnect, so it must name the folder whose ids are being fetched.
        /// </summary>
        private string m_strFolderName = string.Empty;

        private bool m_bFlagsslBool = false;
        private bool m_bFlagHeaderAndBody = false;
        /// <summary>
        /// Static, so one stop request halts the loops of every instance. It stays set until
        /// stopDownloading(false) is called.
        /// </summary>
        private static bool m_bFlagstopDownLoading = false;    

        /// <summary>
        /// Applied to the Chilkat client in CreateImapClient, before Connect runs.
        /// </summary>
        private int m_PortNumber = 0;
        /// <summary>
        /// totalParts and PercentageFolder are written by IterateHeaders, and SaveEmptyFolder sets
        /// PercentageFolder to 100. Folder events raised later send whatever value the previous
        /// folder left.
        /// </summary>
        private int totalParts = 0;
        private int PercentageFolder = 0;
        /// <summary>
        /// Share of the folder list reached, computed as 100 * (index + 1) / count with integer
        /// division. For example, the 2nd of 3 folders gives 66.
        /// </summary>
        private int PercentageWhole = 0;
        private int intYear = 0;

        /// <summary>
        /// Number of mailboxes listed under the current folder. It is used only in folder events.
        /// </summary>
        private int subfolderCount = 0; 

        /// <summary>
        /// Directory segment between the user name and the folder name in saved paths. Start or
        /// StartResume must set it before SaveEmptyFolder or generateEMLPath run, because
        /// Path.Combine rejects null.
        /// </summary>
        private string m_downloadStartTimeFactor = null;
        #endregion

        #region Getters_And_Setters
        /// <summary>
        /// Error text from the last failed connect or login. LogIn, Start and StartResume reset it
        /// to null on entry.
        /// </summary>
        internal string LastErrorMessage
        {
            get
            {
                return m_strErrorMessage;
            }
            set
            {
                m_strErrorMessage = value;
            }
        }

        #endregion

        #region Constructor_Creating_The_Class_Object
        /// <summary>
        /// To create the BackUpEmail class object
        /// </summary>
        public BackupEmail(string userName, string password, int port, bool ssl, bool HAB, string activeDir)
        {
            //To Configure the Log4net configuration file
            log4net.Config.XmlConfigurator.Configure();
            // No connection is opened here. These values feed every later connect and login,
            // including the reconnects inside IterateMails, which receive the stored user name and
            // password through the retrieve helpers.
            m_strUserName = userName;
            m_strPassword = password;
            m_PortNumber = port;
            m_bFlagsslBool = ssl;
            m_bFlagHeaderAndBody = HAB;
            m_stractiveDir = activeDir;
            m_objLogFile.Error("Initialized");
        }
        #endregion

        #region Creating_Imap_Client
        /// <summary>
        /// Function to create the IMAP client object
        /// </summary>
        private bool CreateImapClient(out Imap p_objClient)
        {
            bool _needsToReturn = false;
            p_objClient = null;
            try
            {
                // A new Chilkat client replaces any object the caller held; the callers keep only
                // this out value and ignore the bool result.
                p_objClient = new Imap();
                p_objClient.Port = m_PortNumber;
                p_objClient.Ssl = true;
                // Peek mode stops fetches from setting the server's \Seen flag, so backing up does
                // not mark mail as read.
                p_objClient.PeekMode = true;
            }
            catch (Exception ex)
            {
                // If construction fails, p_objClient can still be null, and the caller's next call
                // on it throws inside the caller's own try block.
                m_objLogFile.Error("CreateImapClient", ex);
            }
            return _needsToReturn;
        }
        #endregion

        #region Logging_Into_The_Server_For_Custom_Actions
        /// <summary>
        /// Validate the user for custom date range using Login to the Imap mail server
        /// 
        /// Notes: Need to use this function before we call the "public bool Start". This is actually 
        /// a fix added to the source code as mails are not showing 
        /// </summary>
        /// <returns></returns>
        public bool LogIn(DateTime dtFromDate, DateTime dtToDate, bool headerandbody)
        {
            //Boolean value to return from the function
            bool _needsToReturn = false;

            //To store the Error messages
            m_strErrorMessage = null;

            //Create Imap client object
            Chilkat.Imap ImapClient = new Imap();

            try
            {
                // The client built here lives only for this call and is not stored, so Start and
                // StartResume each open their own connection afterwards.
                CreateImapClient(out ImapClient);
                if (!ConnectToImapServer(ref ImapClient, m_strUserName, m_strPassword))
                {
                    // ConnectToImapServer records the error text only for a failed connect; this
                    // line also captures a failed login.
                    m_strErrorMessage = ImapClient.LastErrorText;
                    _needsToReturn = false;
                }
                else
                {
                    _needsToReturn = true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("LogIn", ex);
            }
            return _needsToReturn;
        }
        #endregion

        #region Start_The_Functionality
        //This function is used to start all the below functions in order to start the download
        /// <summary>
        ///  This is a front facing function which would be called by the plugin hosting application
        /// </summary>
        /// <returns></returns>        
        public bool Start(DateTime dtFromDate, DateTime dtToDate, bool headerandbody, string f_downloadStartTimeFactor, int downloadGroupCount, string backupType)
        {            
            // Stored first because the save paths built by SaveEmptyFolder and generateEMLPath use
            // it as a directory name.
            m_downloadStartTimeFactor = f_downloadStartTimeFactor;

            //Boolean value to return from the function
            bool _needsToReturn = false;

            //To store the Error messages
            m_strErrorMessage = null;

            //Create Imap client object
            Chilkat.Imap ImapClient = null;

            try
            {
                // Each run opens a fresh connection. The iterate methods, and their reconnects,
                // all reuse this one client object.
                CreateImapClient(out ImapClient);
                if (!ConnectToImapServer(ref ImapClient, m_strUserName, m_strPassword))
                {
                    m_strErrorMessage = ImapClient.LastErrorText;
                    return false;
                }
                // Lists every mailbox under m_strNewPath with the "*" pattern. A null result skips
                // the folder loop, so the run returns false after the mailbox event.
                Mailboxes mailboxes = getAllFolders(ImapClient, m_strNewPath);

                if (this.OnMailboxReadEvent != null)
                {
                    this.OnMailboxReadEvent(this, new OnMailboxReadEventArgs(mailboxes));
                }
                if (mailboxes != null)
                {
                    for (int folderIndex = 0; folderIndex < mailboxes.Count; folderIndex++)
                    {
                        try
                        {

                            // Checked before each folder. When IterateMails stops mid-folder, the
                            // rest of this iteration still runs, the "Completed" event is held
                            // back by the same flag, and the next pass returns false here.
                            if (m_bFlagstopDownLoading)
                            {
                                m_objLogFile.Debug("Download stopped Explicity");
                                return false;
                            }
                            // Unlike StartResume, a failed select does not skip the folder. If the
                            // search that follows returns null, reading ms.Count throws and the
                            // catch below moves on to the next folder.
                            _needsToReturn = ImapClient.SelectMailbox(mailboxes.GetName(folderIndex).ToString());
                            m_strFolderName = mailboxes.GetName(folderIndex).ToString();

                            // Skip All Mails folder as this has to also inlude the labelled folders.

                            if (m_strFolderName == "[Gmail]/All Mail")
                            {
                                // A skipped folder raises no events and does not advance
                                // PercentageWhole.
                                continue;
                            }


                            if (this.OnFolderReadEvent != null)
                            {
                                // This event carries the m_strMessage and PercentageFolder left by
                                // the previous folder, because IterateHeaders updates them only
                                // after the search.
                                this.OnFolderReadEvent(this, new OnFolderReadEventArgs(m_strUserName, "imap.gmail.com", m_strFolderName, m_strNewPath, mailboxes.Count, subfolderCount, m_strMessage, PercentageFolder)); 
                            }

                            
                            // For example, with 4 folders the third gives 100 * 3 / 4 = 75.
                            PercentageWhole = (100 * (folderIndex + 1) / mailboxes.Count);
                            // Sub-mailboxes are listed only for the count sent in events; their
                            // messages are reached when the outer loop gets to them. If this
                            // listing fails, subMailboxes is null, the next line throws, and the
                            // folder is skipped.
                            Mailboxes subMailboxes = getAllFolders(ImapClient, m_strFolderName);
                            subfolderCount = subMailboxes.Count;
                            bool matchDateRange = true;
                            string condition = "";
                            // The search uses filterString, whose SINCE and BEFORE keys compare
                            // each message's internal date on the server, not its Date header.
                            string filterString = getFilterString(dtFromDate, dtToDate, backupType);
                            condition = "SENTSINCE " + dtFromDate.Date.Day + "-" + getMonthByName(dtFromDate.Date.Month) +
                                "-" + dtFromDate.Date.Year.ToString() + " AND SENTBEFORE " + dtToDate.Date.Day + "-" +
                                getMonthByName(dtToDate.Date.Month) + "-" + dtToDate.Date.Year.ToString();
                            // Passing true makes Chilkat return UIDs rather than sequence numbers,
                            // so the ids still name the same messages after the reconnects
                            // IterateMails may perform.
                            MessageSet ms = ImapClient.Search(filterString, matchDateRange);
                            if (ms.Count != 0 && ms != null)
                            {
                                // With headerandbody false, only headers are fetched, in groups of
                                // 100. With true, whole messages are fetched in groups of
                                // downloadGroupCount.
                                if (!headerandbody)
                                {
                                    retrieveHeaders(ms, ImapClient, m_strFolderName);
                                }
                                else
                                {
                                    retrieveandCreateEmailClObject(ms, ImapClient, m_strFolderName, downloadGroupCount);
                                }
                            }
                            else
                            {
                                if (this.OnEmptyFolderReadEvent != null)
                                {
                                    this.OnEmptyFolderReadEvent(this, new OnEmptyFolderReadEventArgs(m_strUserName, "imap.gmail.com", m_strFolderName, m_strNewPath, mailboxes.Count, subfolderCount, m_strMessage, PercentageFolder));
                                }
                            }
                            // Set even when the iteration inside stopped or failed, because both
                            // iterate methods report problems through events and their results are
                            // discarded.
                            _needsToReturn = true;
                            if (this.OnFolderReadEvent != null && !m_bFlagstopDownLoading)
                            {
                                this.OnFolderReadEvent(this, new OnFolderReadEventArgs(m_strUserName, "imap.gmail.com", m_strFolderName, m_strNewPath, mailboxes.Count, subfolderCount, "Completed", PercentageFolder));
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure in one folder is logged, and the loop continues with the
                            // next folder.
                            m_objLogFile.Fatal(ex.Message);
                            m_objLogFile.Fatal(ex.StackTrace);
                        }
                      
                    }
                    if (this.OnProgressEvent != null)
                    {
                        // The last folder's share of the whole, e.g. 100 after the last folder.
                        this.OnProgressEvent(this, new OnProgressEventArgs(m_strUserName, m_strMessage, PercentageWhole));
                    }
                }
               
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }

            // The result reflects the last folder handled: true once its iteration finished,
            // otherwise the last SelectMailbox result or false.
            return _needsToReturn;
        }

        // Function To Start from where we set close
        public bool StartResume(DateTime dtFromDate, DateTime dtToDate, bool headerandbody, 
            string f_downloadStartTimeFactor, int downloadGroupCount, string backupType, Hashtable f_hashTableInProgressFolders, string f_CompletedFolders)
        {
            m_downloadStartTimeFactor = f_downloadStartTimeFactor;
            //Boolean value to return from the function
            bool _needsToReturn = false;

            //To store the Error messages
            m_strErrorMessage = null;

            //Create Imap client object
            Chilkat.Imap ImapClient = null;

            // make an ArrayList on the completed folders
            string[] TempCompletedFolders = null;
            // Completed folder names arrive as one comma-separated string. Each piece is compared
            // verbatim with spaces kept, so "INBOX, Sent" yields "INBOX" and " Sent".
            System.Collections.ArrayList CompletedFolders = new System.Collections.ArrayList();
            if (f_CompletedFolders == null)
            {
                // A null list becomes a string whose pieces are two single spaces, which match no
                // folder name.
                f_CompletedFolders = " , ";
            }
            string temp = f_CompletedFolders;
            TempCompletedFolders = temp.Split(new char[] { ',' });
            if (TempCompletedFolders != null)
            {
                for (int index = 0; index < TempCompletedFolders.Length; index++)
                {
                    CompletedFolders.Add(TempCompletedFolders[index]);
                }
            }

            try
            {
                CreateImapClient(out ImapClient);
                if (!ConnectToImapServer(ref ImapClient, m_strUserName, m_strPassword))
                {
                    m_strErrorMessage = ImapClient.LastErrorText;
                    return false;
                }
                // Lists folders from m_strNewPath, as Start does. If the listing fails and a
                // folder subscriber exists, mailboxes.Count in the event below throws and the
                // outer catch ends the resume with false.
                Mailboxes mailboxes = getAllFolders(ImapClient, m_strNewPath);

                if (this.OnFolderReadEvent != null)
                {
                    // This first event goes out before any folder is selected, so its folder name,
                    // counts and percentage are those left from an earlier run on this instance.
                    String TName = "CallForResume";
                    this.OnFolderReadEvent(this, new OnFolderReadEventArgs(m_strUserName, "imap.gmail.com", m_strFolderName, m_strNewPath, mailboxes.Count, subfolderCount, TName, PercentageFolder));
                }

                if (mailboxes != null)
                {
                    for (int folderIndex = 0; folderIndex < mailboxes.Count; folderIndex++)
                    {
                        // There is no per-folder try block here, unlike in Start, so any exception
                        // in one folder ends the whole resume through the outer catch.
                        if (m_bFlagstopDownLoading)
                        {
                            return false;
                        }
                        _needsToReturn = ImapClient.SelectMailbox(mailboxes.GetName(folderIndex).ToString());
                        m_strFolderName = mailboxes.GetName(folderIndex).ToString();

                        // Skip All Mails folder as this has to also inlude the labelled folders,
                        // and a folder that can't be selected (e.g. "[Gmail]", which only holds
                        // others): its search would throw and end the whole resume.
                        if (m_strFolderName == "[Gmail]/All Mail" || !_needsToReturn)
                        {
                            continue;
                        }

                        if (this.OnFolderReadEvent != null)
                        {
                            String TName = "CallForResume";
                            this.OnFolderReadEvent(this, new OnFolderReadEventArgs(m_strUserName, "imap.gmail.com", m_strFolderName, m_strNewPath, mailboxes.Count, subfolderCount, TName, PercentageFolder));
                        }
                        // Completed folders are skipped only after the CallForResume event has
                        // been raised for them.
                        if (CompletedFolders.Contains(m_strFolderName))
                        {
                            continue;
                        }
                        PercentageWhole = (100 * (folderIndex + 1) / mailboxes.Count);
                        Mailboxes subMailboxes = getAllFolders(ImapClient, m_strFolderName);
                        subfolderCount = subMailboxes.Count;
                        bool matchDateRange = true;
                        string condition = "";                        
                        string filterString = getFilterString(dtFromDate, dtToDate, backupType);
                        condition = "SENTSINCE " + dtFromDate.Date.Day + "-" + getMonthByName(dtFromDate.Date.Month) +
                            "-" + dtFromDate.Date.Year.ToString() + " AND SENTBEFORE " + dtToDate.Date.Day + "-" +
                            getMonthByName(dtToDate.Date.Month) + "-" + dtToDate.Date.Year.ToString();
                        MessageSet ms = ImapClient.Search(filterString, matchDateRange);

                        // Clean the folder which we had processed
                        foreach (DictionaryEntry keyVal in f_hashTableInProgressFolders)
                        {
                            if (m_strFolderName == keyVal.Key.ToString())
                            {
                                int ll = 0;
                                // Ids from this index to the end are kept. With 100 results and a
                                // stored value of 40, ids 40 to 99 remain (60 of them). A value at
                                // or past ms.Count leaves an empty set, which is reported as an
                                // empty folder.
                                ll = Convert.ToInt32( keyVal.Value);
                                MessageSet ms1 = new MessageSet();
                                for (int i = ll; i <= ms.Count-1; i++)
                                {
                                    int temp1 = ms.GetId( i );
                                    ms1.InsertId(temp1);
                                }
                                ms = ms1;
                             }
                        }

                        if (ms.Count != 0 && ms != null)
                        {
                            if (!headerandbody)
                            {
                                retrieveHeaders(ms, ImapClient, m_strFolderName);
                            }
                            else
                            {
                                retrieveandCreateEmailClObject(ms, ImapClient, m_strFolderName, downloadGroupCount);
                            }
                        }
                        else
                        {
                            if (this.OnEmptyFolderReadEvent != null)  
                            {
                                this.OnEmptyFolderReadEvent(this, new OnEmptyFolderReadEventArgs(m_strUserName, "imap.gmail.com", m_strFolderName, m_strNewPath, mailboxes.Count, subfolderCount, m_strMessage, PercentageFolder));
                            }
                        }
                        _needsToReturn = true;
                        if (this.OnFolderReadEvent != null && !m_bFlagstopDownLoading)
                        {
                            
                            this.OnFolderReadEvent(this, new OnFolderReadEventArgs(m_strUserName, "imap.gmail.com", m_strFolderName, m_strNewPath, mailboxes.Count, subfolderCount, "Completed", PercentageFolder));
                        }
                    }
                    if (this.OnProgressEvent != null)
                    {
                        this.OnProgressEvent(this, new OnProgressEventArgs(m_strUserName, m_strMessage, PercentageWhole));
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }

            return _needsToReturn;
        }

        /// <summary>
        /// Builds the IMAP SEARCH criteria. Only the exact, case-sensitive values "RANGE" and
        /// "INCREMENTAL" get a date range; any other backupType, null included, searches ALL.
        /// </summary>
        public string getFilterString(DateTime dtFromDate, DateTime dtToDate, string backupType)
        {
            string filterString = null;
            if (backupType == "RANGE" || backupType == "INCREMENTAL")
            {
                // SINCE includes its day and BEFORE excludes its day, so the to-date itself is
                // left out. From the 3rd to the 9th of March gives SINCE 3-MAR-YYYY BEFORE
                // 9-MAR-YYYY, covering the 3rd to the 8th. Days are not zero-padded.
                filterString = "SINCE " + dtFromDate.Date.Day + "-" + getMonthByName(dtFromDate.Date.Month) + "-" +
                                                      dtFromDate.Date.Year.ToString() + " BEFORE " + dtToDate.Date.Day + "-" +
                                                      getMonthByName(dtToDate.Date.Month) + "-" + dtToDate.Date.Year.ToString();
            }
            else
            {
                filterString = "ALL";
            }
            return filterString;
        }

        #endregion

        #region Iterating_Through_Messages
        /// <summary>
        /// This function iterates through the messages and downloads them to the user defined location.
        /// </summary>
        /// <param name="ms">
        /// A MessageSet containing the unique ids of IMAP messages
        /// </param>
        /// <returns>
        ///  A boolean value indicating the success or failure of the operation.
        /// </returns>
        public bool IterateMails(MessageSet ms, string fName, Chilkat.Imap impClient, string UName, string PassWord, int downloadGroupCount)
        {
            // Walks the ids in windows of downloadGroupCount, fetching each window twice (headers,
            // then whole messages) and raising OnMailReadEvent per message. Full windows are taken
            // from index 0 while a whole group remains, and the shorter tail is fetched in the
            // else branch. For example, 250 ids with a group of 100 gives windows 0-99 and
            // 100-199, leaving 50, then 200-249.
            m_objLogFile.Debug("Iterate Mails");


            bool chilKatFet = false;

            bool _needsToReturn = false;
            int TotalMessagesCount = ms.Count;
            // loopCount is never changed, so every mail and progress event raised in this method
            // carries 0 as its count.
            int loopCount = 0;
            int remainingMessages = ms.Count;
            int overallcount = 0;

            // Peek mode keeps the whole-message fetches below from setting \Seen on the server.
            impClient.PeekMode = true;

            // Each pass lowers remainingMessages by one per message taken from a fetched bundle,
            // and by the skipped slots after failures. The loop ends at 0 or below. An empty ms
            // returns false without fetching.
            while (remainingMessages > 0)
            {
                if (m_bFlagstopDownLoading)
                {
                    return (false);
                }
                // The full-window branch runs while at least one whole group remains; pagecounts
                // is the number of whole groups at that moment.
                if (remainingMessages >= downloadGroupCount)
                {
                    int len = ms.Count;
                    // downloadGroupCount must be above zero. This division sits outside every try
                    // block, so zero throws DivideByZeroException out of the method.
                    int pagecounts = remainingMessages / downloadGroupCount;
                    int startIndex = 0;
                    int endIndex = downloadGroupCount;

                    // Counts consecutive failed whole-message fetches across windows. A window
                    // that returns messages resets it to 0.
                    int fetchBundleRetries = 0;
                    m_objLogFile.Debug("Total loops " + pagecounts.ToString());
                    for (int j = 1; j <= pagecounts; j++)
                    {
                        try
                        {
                            m_objLogFile.Debug("loops " + j.ToString());
                            MessageSet ms50 = new MessageSet();

                            int loopsthrough = 0;
                            // Copies ids startIndex to endIndex-1 into the window. An id of -1 is
                            // left out, so a window can hold fewer ids than the group size.
                            for (int i = startIndex; i < endIndex; i++)  // Changed as we had download Error's
                            {
                                try 
                                {
                                    int count = ms.GetId(i);
                                    if (count == -1)
                                        continue;                                    
                                    ms50.InsertId(count); // Changed as we had download Error's
                                }

                                catch(Exception ex)
                                {
                                    m_objLogFile.Debug(" for (int i = startIndex; i < endIndex; i++)" + pagecounts.ToString());
                                }
                                overallcount++;

                            }


                            m_objLogFile.Debug("check 1 " + j.ToString());

                            EmailBundle bundle = new EmailBundle();
                            EmailBundle bundlealt = new EmailBundle();
                            // Two round trips per window. The header bundle supplies headerMail
                            // for reports when a whole message is missing. Both bundles are read
                            // by the same index, so their order must match.
                            bundle = impClient.FetchHeaders(ms50);
                            bundlealt = impClient.FetchBundle(ms50);

                            // The window advances before the result is checked; the retry branch
                            // steps it back.
                            startIndex = startIndex + downloadGroupCount;
                            endIndex = endIndex + downloadGroupCount;
                            // loopsthrough is reset for each window, so it is 1 when read below.
                            loopsthrough++;  // Added as we had download interruptions


                            // A failed (null) or empty full-message bundle is treated as a dropped
                            // connection. The pause is 20 seconds before each retry.
                            if (bundlealt == null || bundlealt.MessageCount == 0)
                            {

                                Thread.Sleep(20000);

                                fetchBundleRetries++;

                                m_objLogFile.Debug("Total loops " + pagecounts.ToString());
                                
                                // The first and second consecutive failures retry the same window:
                                // startIndex, endIndex and j are stepped back, and the connection
                                // is rebuilt before the for loop repeats that j.
                                if (fetchBundleRetries <= 2)
                                {

                                    startIndex = startIndex - downloadGroupCount;
                                    endIndex = endIndex - downloadGroupCount;
                                    j--;  // Added to retry once lost
                                
                                    m_objLogFile.Debug("fetchBundleRetries" + fetchBundleRetries);

                                    // Reconnects on the same client and reselects m_strFolderName.
                                    // The results are not checked, so a failed reconnect shows up
                                    // as the next fetch failing.
                                    impClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                    impClient.Login(UName, PassWord);
                                    chilKatFet = impClient.SelectMailbox(m_strFolderName);


                                    continue;
                                }
                                else
                                {
                                    // The third and fourth failures give up on this window without
                                    // stepping back, so the loop moves on to the next one.
                                    if (fetchBundleRetries < 5)
                                    {
                                        // The window, advanced after the fetch, is already on the next set.
                                        if (this.OnMailReadEvent != null)
                                        {
                                            try
                                            {
                                                m_objLogFile.Debug("IN -> bundle.MessageCount == 0");
                                                // Starting at loopsthrough (1), this raises
                                                // downloadGroupCount - 1 NetworkInterrupt events,
                                                // for example 49 for a group of 50. The line after
                                                // lowers remainingMessages by the same 49, so the
                                                // abandoned window still counts toward ending the
                                                // loop.
                                                for (int i = loopsthrough; i < downloadGroupCount; i++)
                                                {
                                                    this.OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, m_strNewPath, null, loopCount, "NetworkInterrupt"));
                                                }
                                            }
                                            catch (Exception ex)
                                            {

                                            }
                                        }

                                        remainingMessages = remainingMessages - (downloadGroupCount - loopsthrough);
                                        m_objLogFile.Debug("fetchBundleRetries" + fetchBundleRetries);
                                        impClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                        impClient.Login(UName, PassWord);
                                        chilKatFet = impClient.SelectMailbox(m_strFolderName);
                                        continue;

                                    }
                                    else
                                    {
                                        // The fifth consecutive failure raises one
                                        // NetworkInterrupt event and sets the static stop flag,
                                        // which halts every instance until stopDownloading(false)
                                        // is called, then returns false.
                                        if (this.OnMailReadEvent != null)
                                        {
                                            m_objLogFile.Debug("IN -> bundle.MessageCount == 0");
                                            this.OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, m_strNewPath, null, loopCount, "NetworkInterrupt"));
                                        }
                                        m_objLogFile.Debug("IN -> m_stopDownLoading = true");
                                        m_bFlagstopDownLoading = true;
                                        return false;
                                    }
                                }
                            }
                            else // Main Else Part
                            {

                                int i = 0;
                                string errorString = null;

                                m_objLogFile.Debug("Else part");

                                fetchBundleRetries = 0;

                                // Iterates over what came back, which can be fewer than the ids
                                // requested. Only these messages decrement remainingMessages.
                                for (; i < bundlealt.MessageCount; i++)
                                {
                                    try
                                    {
                                        if (m_bFlagstopDownLoading)
                                        {
                                            return false;
                                        }
                                        remainingMessages--;  // You have used one mail so decrease its count
                                        
                                        Chilkat.Email headerMail = null;
                                        Chilkat.Email mail = null;

                                        try
                                        {
                                            try 
                                            {
                                                headerMail = bundle.GetEmail(i); // Now you have headers so just use it in a try catch not expecting it to fail at all
                                            }
                                            catch (Exception ex)
                                            {
                                                m_objLogFile.Error(ex.Message);
                                                m_objLogFile.Error(ex.StackTrace);                                             
                                            }

                                            mail = bundlealt.GetEmail(i);
                                            Boolean setSeenFlag = false;
                                            chilKatFet = false;


                                            // A return of 0 means the message has no \Seen flag;
                                            // a null message has none to read and is reported below.
                                            int flag = mail == null ? 1 : impClient.GetMailFlag(mail, "SEEN");

                                            if (flag == 0)
                                            {
                                                Console.WriteLine("This Is UnSeen Mail" + mail.Subject.ToString());
                                                chilKatFet = impClient.SetMailFlag(mail, "SEEN", 0);                                            
                                                if (!chilKatFet)
                                                    Console.WriteLine(impClient.LastErrorText + "\r\n");
                                            }

                                            if (mail == null)
                                            {
                                                try
                                                {
                                                    if (this.OnMailReadEvent != null)
                                                    {
                                                        // Only the headers came: reported as missing, as the other interrupts are.
                                                        this.OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, m_strNewPath, headerMail, loopCount, errorString ?? "NetworkInterrupt"));
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    m_objLogFile.Error(ex.Message);
                                                    m_objLogFile.Error(ex.StackTrace);
                                                }

                                                // The next message is still read from the bundle
                                                // already in memory; the reconnect serves the
                                                // fetches of later windows.
                                                System.Threading.Thread.Sleep(20000);
                                                impClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                                impClient.Login(UName, PassWord);
                                                chilKatFet = impClient.SelectMailbox(m_strFolderName);

                                                continue;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // The exception text is kept and sent with this
                                            // message's event below, then cleared.
                                            errorString = ex.Message + "|" + ex.StackTrace;
                                        }

                                        if (this.OnMailReadEvent != null)
                                        {
                                            String subj = mail.Subject;
                                            this.OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, m_strNewPath, mail, loopCount, errorString));
                                            errorString = null;
                                        }


                                    }
                                    catch (Exception ex)
                                    {
                                        m_objLogFile.Error(ex.Message);
                                        m_objLogFile.Error(ex.StackTrace);
                                    }
                              
                                }

                                if (this.OnProgressEvent != null)
                                {
                                    // Progress is raised once per window that returned messages.
                                    this.OnProgressEvent(this, new OnProgressEventArgs(m_strUserName, m_strMessage, loopCount));
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.Error(ex.Message);
                            m_objLogFile.Error(ex.StackTrace);
                        }
                    }
                }
                else
                {
                    try
                    {
                        MessageSet ms50 = new MessageSet();
                        // startIndex is ms.Count - remainingMessages, which relies on earlier
                        // windows having consumed ids in order from index 0.
                        int startIndex = ms.Count - remainingMessages;
                        while (startIndex <= ms.Count - 1)
                        {
                            try
                            {
                                int count = ms.GetId(startIndex);
                                ms50.InsertId(count);
                                overallcount++;
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.Error(ex.Message);
                                m_objLogFile.Error(ex.StackTrace);
                            }
                            startIndex++;
                        }

                        EmailBundle bundle = new EmailBundle();
                        EmailBundle bundlealt = new EmailBundle();
                      
                        bundle = impClient.FetchHeaders(ms50);
                        bundlealt = impClient.FetchBundle(ms50);

                        int retryCounter = 0;
                        // Here the retry watches the header bundle, and either bundle failing
                        // (null). On the third failed fetch the global stop flag is set and true
                        // is returned.
                        while (bundle == null || bundlealt == null || bundle.MessageCount == 0)
                        {
                            retryCounter++;
                            if (retryCounter >= 3)
                            {
                                m_objLogFile.Debug("IN -> m_stopDownLoading_TWO = true");
                                m_bFlagstopDownLoading = true;
                                return true;
                            }

                            if (this.OnMailReadEvent != null)
                            {
                                try
                                {
                                    m_objLogFile.Debug("IN -> bundle.MessageCount == 0");
                                    this.OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, m_strNewPath, null, loopCount, "NetworkInterrupt"));
                                }
                                catch (Exception ex)
                                {
                                }
                            }

                            // Each retry waits, reconnects, reselects the folder and fetches both
                            // bundles again.
                            System.Threading.Thread.Sleep(20000);
                            // need to retry the checkout... seems to fail very often the first time round..   
                            impClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                            impClient.Login(UName, PassWord);
                            chilKatFet = impClient.SelectMailbox(m_strFolderName);
                            bundle = impClient.FetchHeaders(ms50);
                            bundlealt = impClient.FetchBundle(ms50);
                        }

                       try
                       {
                           string errorString = null;
                           for (int i = 0;
                                 i < bundlealt.MessageCount; i++)
                           {
                              
                               try
                               {
                                   if (m_bFlagstopDownLoading)
                                   {
                                       return false;
                                   }
                                   Chilkat.Email mail = null; 


                                   Chilkat.Email headerMail = null; // This is the header mail object thats being used for parsing additional info.
                               
                                   try
                                   {
                                       remainingMessages--;  
                                       headerMail  = bundle.GetEmail(i);
                                       mail = bundlealt.GetEmail(i);
                                       // A missing whole message is reported with its header copy
                                       // and no error text. The client then reconnects without the
                                       // pause used in the full-window branch.
                                       if (mail == null)
                                       {
                                           try
                                           {
                                               if (this.OnMailReadEvent != null)
                                               {
                                                   this.OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, m_strNewPath, headerMail, loopCount, null));
                                               }
                                           }
                                           catch
                                           { }
                                           remainingMessages--;

                                           impClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                           impClient.Login(UName, PassWord);
                                           chilKatFet = impClient.SelectMailbox(m_strFolderName);

                                           continue;
                                       }
                                   }
                                   catch (Exception ex)
                                   {
                                       errorString = ex.Message + "|" + ex.StackTrace;
                                   }

                                   if (this.OnMailReadEvent != null)
                                   {
                                       String subj = mail.Subject;
                                       this.OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, m_strNewPath, mail, loopCount, errorString));
                                       errorString = null;
                                   }
                               }
                               catch (Exception ex)
                               {
                                   m_objLogFile.Error(ex.Message);
                                   m_objLogFile.Error(ex.StackTrace);
                               }

                              
                           }
                       }
                       catch (Exception ex)
                       {
                           m_objLogFile.Error(ex.Message);
                           m_objLogFile.Error(ex.StackTrace);
                       }
                       // One progress event is raised for the tail window.
                       if (this.OnProgressEvent != null)
                       {
                           this.OnProgressEvent(this, new OnProgressEventArgs(m_strUserName, m_strMessage, loopCount));
                       }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(ex.Message);
                        m_objLogFile.Error(ex.StackTrace);
                    }



                }
                // Reached after each pass that did not return early; the while loop then checks
                // remainingMessages again.
                _needsToReturn = true;
            }
            return _needsToReturn;
        }
        #endregion

        #region Iterate_Through_Headers
        /// <summary>
        /// This downloads the headers of the emails in the messageset that is passed to this function
        /// </summary>
        /// <param name="ms">
        /// A MessageSet containing the unique ids of IMAP messages
        /// </param>
        /// <returns>
        ///  A boolean value indicating the success or failure of the operation.
        /// </returns>
        public bool IterateHeaders(MessageSet ms, string fName, Imap impClient, string UName, string PassWord)
        {

            //Condition SET START
            //Boolean variable to return
            bool _needsToReturn = false;
            //Object to hold the emails
            EmailBundle emailBundle = new EmailBundle();
            // Fetches headers only, in windows of 100 ids, and raises OnMailReadEvent per header
            // with a per-folder percentage. The totalParts, PercentageFolder and m_strMessage set
            // below are what Start sends in its next folder events.
            int TotalMessagesCount = ms.Count;
            int remainingMessages = ms.Count;
            //Condition SET END

            try
            {
                while (remainingMessages > 0)
                {
                    // Counts whole groups of 100 ids. With 120 ids: 1 part, totalParts 2,
                    // PercentageFolder 50.
                    int No0fparts = remainingMessages / 100;
                    totalParts = No0fparts + 1;
                    PercentageFolder = (100 / totalParts);
                    m_strMessage = "Downloading.";

                    int perfolder = 0;
                    // Fewer than 100 remain, so they are fetched at once and remainingMessages
                    // becomes 0. With 120 ids these are the ids 100 to 119.
                    if (No0fparts == 0)
                    {
                        MessageSet msRest = new MessageSet();
                        for (int i = TotalMessagesCount - remainingMessages; i < TotalMessagesCount; i++)
                        {
                            msRest.InsertId(ms.GetId(i));
                        }
                        // A null header bundle ends the method at once, leaving the rest of the
                        // folder unread and raising no further events.
                        emailBundle = impClient.FetchHeaders(msRest);

                        if (emailBundle == null)
                        {
                            return _needsToReturn;
                        }

                        // Exceptions for single headers are dropped silently, so one bad header
                        // does not stop the rest.
                        for (int i = 0; i < emailBundle.MessageCount; i++)
                        {
                            try
                            {
                                // perfolder counts within this last fetch only. For example, the
                                // 3rd of 4 headers gives 75.
                                perfolder = (100 * (i + 1) / emailBundle.MessageCount);
                                Email mail = emailBundle.GetEmail(i);
                                if (this.OnMailReadEvent != null)
                                {
                                    this.OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, m_strNewPath, mail, perfolder, null));
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        if (this.OnProgressEvent != null)
                        {
                            this.OnProgressEvent(this, new OnProgressEventArgs(m_strUserName, m_strMessage, PercentageWhole));
                        }
                        // TotalMessagesCount equals ms.Count, so remainingMessages becomes 0 and
                        // the check below ends the method.
                        remainingMessages = TotalMessagesCount - ms.Count;
                    }
                    else
                    {
                        int OverAllCounter = 0;
                        // Each part reads the next 100 ids: 0 to 99, then 100 to 199, and so on.
                        int startIndex = 0;
                        int endIndex = 100;
                        // Takes exactly No0fparts windows of 100. Every index up to No0fparts *
                        // 100 - 1 is read, which the division keeps within ms.
                        for (int PartNo = 1; PartNo <= No0fparts; PartNo++)
                        {
                            MessageSet ms100 = new MessageSet();

                            for (int i = startIndex; i < endIndex; i++)
                            {
                                int count = ms.GetId(i);
                                ms100.InsertId(count);
                            }

                            emailBundle = impClient.FetchHeaders(ms100);

                            if (emailBundle == null)
                            {
                                return _needsToReturn;
                            }

                            for (int i = 0; i < emailBundle.MessageCount; i++)
                            {
                                // The percentage is taken before OverAllCounter grows, and
                                // OverAllCounter grows only when a subscriber exists. With 250
                                // ids, the 101st header reports 100 * 100 / 250 = 40.
                                perfolder = (100 * (OverAllCounter) / ms.Count);
                                Email mail = emailBundle.GetEmail(i);
                                if (this.OnMailReadEvent != null)
                                {
                                    OverAllCounter += 1;
                                    this.OnMailReadEvent(this, new OnMailReadEventArgs(UName, "imap.gmail.com", fName, m_strNewPath, mail, perfolder, null));
                                }
                            }

                            if (this.OnProgressEvent != null)
                            {
                                this.OnProgressEvent(this, new OnProgressEventArgs(m_strUserName, m_strMessage, perfolder));
                            }

                            startIndex = startIndex + 100;
                            endIndex = endIndex + 100;

                        }
                        // Leaves the ids after the last full window for the next pass, for example
                        // 250 - 200 = 50. An exact multiple of 100 leaves 0 and ends the method
                        // below.
                        int rem = No0fparts * 100;
                        remainingMessages = TotalMessagesCount - rem;
                    }

                    if (remainingMessages == 0)
                    {
                        if (this.OnProgressEvent != null)
                        {
                            // Here fName fills the slot that the other progress events use for the
                            // user name.
                            this.OnProgressEvent(this, new OnProgressEventArgs(fName, m_strMessage, PercentageWhole));
                        }
                        return _needsToReturn;
                    }
                    if (this.OnProgressEvent != null)
                    {
                        this.OnProgressEvent(this, new OnProgressEventArgs(fName, m_strMessage, PercentageWhole));

                    }
                }
                _needsToReturn = true;
            }
            catch (Exception ex)
            {
                _needsToReturn = false;
                m_objLogFile.Fatal(ex.Message);//Printing the exception message
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return _needsToReturn;
        }
        #endregion

        #region Creating_New_EML_file
        /// <summary>
        /// This function saves the emails using chilkat from the message set that is passed to it. It uses the chilkat objects to save them.
        /// </summary>
        /// <param name="ImapClient">
        /// The IMAP client that has all the settings
        /// </param>
        /// <param name="eBundle">
        /// The Email bundle containing the email data
        /// </param>
        /// <param name="fname">
        /// The name of the folder
        /// </param>
        public void SaveEmlFromMSet(Imap ImapClient, EmailBundle eBundle, string fname, string userName, string passWord, MessageSet mSet)
        {
            // Writes each message in the bundle to an .eml file through generateEMLPath. The index
            // i runs from 1 through eBundle.MessageCount and serves both as the bundle index and
            // as the sequence number fetched by FetchSingle, where false selects sequence numbers,
            // not UIDs.
            int startInd = 1;
            bool restartLoop = true;

            // Runs again only after a null fetch. The client is reconnected and the walk resumes
            // at the next index, so the message that came back null is not fetched again.
            while (restartLoop)
            {
                restartLoop = false;
                // An empty bundle writes nothing. A null eBundle throws here, outside the try
                // blocks.
                if (eBundle.MessageCount != 0)
                {
                    for (int i = startInd; i <= eBundle.MessageCount; i++)
                    {
                        try
                        {
                            Chilkat.Email headerMail = null;
                            Chilkat.Email mail = null;

                            try
                            {
                                headerMail = eBundle.GetEmail(i);
                            }
                            catch
                            {
                            }
                            mail = ImapClient.FetchSingle(i, false);
                            EmailClass saveEmail = new EmailClass(mail);

                            //Save MIME code to eml file
                            if (mail == null)
                            {
                                ImapClient.Disconnect();
                                startInd = i + 1;
                                ImapClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                                ImapClient.Login(userName, passWord);
                                restartLoop = true;
                                break;
                            }

                            generateEMLPath(mail, intYear, m_strNewPath, fname);
                        }
                        catch (Exception ex)
                        {
                            // A failing message is logged, and the walk continues with the next
                            // index.
                            m_objLogFile.Fatal(ex.Message);
                            m_objLogFile.Fatal(ex.StackTrace);
                        }
                    }
                }
            }
        }
        #endregion

        #region Creating_Empty_Folder
        /// <summary>
        /// This is a function for creating empty folders when they have no email
        /// </summary>
        /// <param name="fname">
        ///     Folder name that needs to be created
        /// </param>
        public void SaveEmptyFolder(string fname, int intYr)
        {
            // Sets PercentageFolder to 100 for later folder events, then creates
            // activeDir/Profile/user/start-factor/fname one level at a time. CreateDirectory does
            // nothing for levels that already exist.
            PercentageFolder = 100;
            intYr = intYear;
            m_strNewPath = Path.Combine(m_stractiveDir, "Profile");
            Directory.CreateDirectory(m_strNewPath);
            m_strNewFileName = m_strUserName;
            m_strNewPath = Path.Combine(m_strNewPath, m_strNewFileName);
            Directory.CreateDirectory(m_strNewPath);
            // Start or StartResume must set m_downloadStartTimeFactor first, or Path.Combine
            // throws on null.
            m_strNewFileName = m_downloadStartTimeFactor;
            m_strNewPath = Path.Combine(m_strNewPath, m_strNewFileName);
            Directory.CreateDirectory(m_strNewPath);

            m_strNewFileName = fname;
            // The full path stays in m_strNewPath. Later Start and StartResume runs use it as
            // their listing reference, and every event reports it.
            m_strNewPath = Path.Combine(m_strNewPath, m_strNewFileName);
            Directory.CreateDirectory(m_strNewPath);
        }
        #endregion

        #region Generating_EML_File_Path
        /// <summary>
        /// This function generates the path for the eml file using the email object passed to it
        /// </summary>
        /// <param name="email">
        /// The Email object
        /// </param>
        /// <param name="Year">
        /// The inbox year
        /// </param>
        /// <param name="Path">
        /// The path
        /// </param>
        /// <param name="folderName">
        /// The name of the folder
        /// </param>
        internal void generateEMLPath(Chilkat.Email email, int Year, string Path, string folderName)
        {
            String mime = email.GetMime();
            // The Year and Path arguments are overwritten, so only email and folderName decide the
            // location: activeDir/Profile/user/start-factor/folderName/subject.eml.
            Year = email.EmailDate.Year;
            Path = System.IO.Path.Combine(m_stractiveDir, "Profile");
            System.IO.Directory.CreateDirectory(Path);
            m_strNewFileName = m_strUserName;
            Path = System.IO.Path.Combine(Path, m_strNewFileName);
            System.IO.Directory.CreateDirectory(Path);
            m_strNewFileName = m_downloadStartTimeFactor;
            Path = System.IO.Path.Combine(Path, m_strNewFileName);
            System.IO.Directory.CreateDirectory(Path);

            m_strNewFileName = folderName; 
            Path = System.IO.Path.Combine(Path, m_strNewFileName);
            System.IO.Directory.CreateDirectory(Path);
            // Subject must not be null, since ToString is called on it. The folder name is used
            // unsanitised, so a "/" in it nests directories. A name already taken gets "_1", "_2"
            // and so on, e.g. "Hello.eml", then "Hello_1.eml".
            m_strNewFileName = ToFileName(email.Subject.ToString());
            Path = System.IO.Path.Combine(Path, m_strNewFileName + ".eml");
            for (int k1 = 1; File.Exists(Path); k1++)
            {
                Path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path), m_strNewFileName + "_" + k1 + ".eml");
            }
            // Append mode only ever opens a new file, because the loop above moved past existing
            // names. WriteLine adds a line break after the MIME text.
            StreamWriter sw = new StreamWriter(Path, true);
            sw.WriteLine(email.GetMime());
            sw.Close();
        }

        /// <summary>
        /// Replaces every character the platform forbids in file names with '_', leaving length and
        /// all other characters unchanged. On Windows, "Q3: plan/draft?" becomes "Q3_ plan_draft_".
        /// A null name throws.
        /// </summary>
        private static string ToFileName(string name)
        {
            char[] invalid = System.IO.Path.GetInvalidFileNameChars();
            System.Text.StringBuilder sb = new System.Text.StringBuilder(name.Length);
            foreach (char c in name)
            {
                sb.Append(Array.IndexOf(invalid, c) >= 0 ? '_' : c);
            }
            return sb.ToString();
        }
        #endregion

        #region Retrieving_Headers_Of_The_Email_Messages
        /// <summary>
        /// Function to retrieve the headers and download only the headers for the selected date range
        /// </summary>
        /// <param name="messageSet"></param>
        /// <param name="imapClient"></param>
        /// <param name="folderName"></param>
        internal void retrieveHeaders(MessageSet messageSet, Imap imapClient, string folderName)
        {
            //To get headers from all files
            IterateHeaders(messageSet, folderName, imapClient, m_strUserName, m_strPassword);
        }
        #endregion

        #region Retrieving_Body_Of_The_Messages
        /// <summary>
        /// This function iterates through the messages retrieving the header and body and setting the respective folder structure
        /// </summary>
        /// <param name="messageset"></param>
        /// <param name="imapClient"></param>
        /// <param name="folderName"></param>
        private void retrieveandCreateEmailClObject(MessageSet messageset, Chilkat.Imap imapClient, string folderName, int downloadGroupCount)
        {
            //To get header and body from all files
            IterateMails(messageset, folderName, imapClient, m_strUserName, m_strPassword, downloadGroupCount);
        }
        #endregion

        #region Getting_Month_Name
        /// <summary>
        /// This function gets the month name given the month number.
        /// </summary>
        /// <param name="intnoOfMonth">
        /// Number of the month
        /// </param>
        /// <returns></returns>
        public string getMonthByName(int intnoOfMonth)
        {
            
            // Returns the uppercase three-letter English month used in IMAP dates, so 1 gives
            // "JAN". Any number outside 1 to 12 returns an empty string.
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
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return strMonth;
        }


        #endregion
     
     
        

        #region Getting_All_Folders_Or_Mailboxes
        /// <summary>
        /// This function gets all the mailboxes or folders using the chilkat inbuilt options.
        /// </summary>
        /// <param name="imap">
        /// Connection to the imap server
        /// </param>
        /// <param name="FPath">
        /// Folder path - this is IMAAP specific. and is required for the Chilkat mailboxes.
        /// </param>
        /// <returns></returns>
        internal Mailboxes getAllFolders(Imap imap, string FPath)
        {
            // Returns null both when ListMailboxes returns null and when it throws; in the second
            // case the exception is logged first.
            Mailboxes ma = null;
            // The "*" pattern matches names at every hierarchy level under the reference FPath.
            string rName = "*";
            string sFName = FPath;
            try
            {
                ma = imap.ListMailboxes(sFName, rName);
                if (ma == null)
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }

            return ma;
        }
        #endregion

        #region Validating_The_User_FOR_A_CONNECTION
        /// <summary>
        /// Function to validate the user using Chilkat. This function calls the Create IMAP client function which creates the object as well against which we log in.
        /// </summary>
        /// <returns></returns>
        public bool ConnectToImapServer(ref Imap imapClient, string Username, string Password)
        {
            bool _needsToReturn = false;
           
            // The client is used as passed in. It must not be null, and its Port must already be
            // set, as CreateImapClient does.
            imapClient.Ssl = true;
            imapClient.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE");

            //Connect to the server...
            try
            {
                // The host comes from GmailBackupEngineConstants.IMAP_SERVER_NAME, while the
                // events below name imap.gmail.com in fixed text.
                _needsToReturn = imapClient.Connect(GmailBackupEngineConstants.IMAP_SERVER_NAME);
                if (_needsToReturn)
                {
                    if (this.ConnectionSuccessEvent != null)
                    {                        
                        BackupErrorMessages errorMessage = new BackupErrorMessages();
                        this.ConnectionSuccessEvent(this, new ConnectionSuccessEventArgs("imap.gmail.com", 3, "LOGIN TO THE SERVER SUCCESSFUL."));

                    }

                    // With a null user name or password, no login is tried and the result is the
                    // Connect result alone, so true can mean connected but not logged in.
                    if (Username != null && Password != null)
                    {
                        _needsToReturn = imapClient.Login(Username, Password);
                        if (_needsToReturn)
                        {
                            if (this.OnLoginSuccessEvent != null)
                            {
                                BackupErrorMessages errorMessage = new BackupErrorMessages();
                                this.OnLoginSuccessEvent(this, new OnLoginSuccessEventArgs(m_strUserName, 4, "LOGIN SUCCEEDED."));
                            }
                        }
                        else
                        {
                            if (this.OnLoginFailureEvent != null)
                            {
                                BackupErrorMessages errorMessage = new BackupErrorMessages();
                                this.OnLoginFailureEvent(this, new OnLoginFailureEventArgs(m_strUserName, 2, "LOGIN FAILED BECAUSE OF INCORRECT USER NAME AND PASSWORD."));
                            }
                        }
                    }
                }
                else
                {
                    // Only a failed connect is recorded here; a failed login leaves
                    // LastErrorMessage to the caller.
                    m_strErrorMessage = imapClient.LastErrorText;
                    if (this.ConnectionFailureEvent != null)
                    {
                        BackupErrorMessages errorMessage = new BackupErrorMessages();
                        this.ConnectionFailureEvent(this, new ConnectionFailureEventArgs("imap.gmail.com", 3, "CONNECTION TO THE IMAP SERVER FAILED."));

                    }
                    m_objLogFile.Error("CONNECTION TO THE IMAP SERVER FAILED.");
                }
            }
            catch (Exception ex)
            {
                // An exception returns whatever _needsToReturn held at that point, which is true
                // if Connect succeeded and Login then threw.
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return _needsToReturn;
        }

        #endregion

        #region Creating_Different_Date_Format
        /// <summary>
        /// This function removes any dependency on the incoming date and outputs a suitable date structure for the chilkat search filters.
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        private string getDateString(DateTime date)
        {
            // ToString("MMM") follows the current culture, so the month text can differ from the
            // fixed uppercase names from getMonthByName; an English culture gives "Mar", not
            // "MAR".
            return date.Day + "-" + date.ToString("MMM") + "-" + date.Year;
        }

        #endregion

        #region Code_Go_End
        /// <summary>
        /// To Stop Downloading
        /// </summary>
        public static bool stopDownloading(bool f_stopDownloading)
        {
            // Start, StartResume and IterateMails read this flag before each folder, window and
            // message. IterateMails also sets it after repeated fetch failures, and Start and
            // StartResume return false at once while it is set, so it must be reset to false
            // before starting again.
            m_bFlagstopDownLoading = f_stopDownloading;
            return m_bFlagstopDownLoading;
        }
        #endregion

    }
}
