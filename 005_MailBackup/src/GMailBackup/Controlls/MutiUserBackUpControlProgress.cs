/*
 * Runs a Gmail backup for several accounts at once and shows each account's progress in a grid.
 * StartMultiUserBackUpBackUp calls GetUserForBackup, which walks the user-to-password dictionary
 * and, for each user, adds a grid row, builds a timestamped destination folder, credentials and
 * download options, creates a data source through the factory and queues it on the thread pool.
 * The data sources raise events from pool threads; the handlers marshal to the UI thread and find
 * the user's row by the name in column 0 to write counts or status. On completion the status
 * cell's Tag holds the store path, and clicking that cell turns it into a link and opens the
 * folder. The loop shares scratch fields with CreateFactoryObject, so user name, password, folder
 * and done event must be set before each call to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Specialized;
using System.Threading;
using log4net;
using GoogleMailDownloaderDataSource;
using GoogleMailDownloaderDataSource.Events;
using DataSourceCommon;

namespace GMailBackup.Controlls
{
    public partial class MutiUserBackUpControlProgress : UserControl
    {
        /// <summary>
        /// Logger name passed to LogManager.GetLogger, so every error this control logs is filed
        /// under it.
        /// </summary>
        private const string CLASSNAME = "MutiUserBackUpControlProgress";
        private BusinessAccessLayer m_objBusinessLogic;
        private ILog m_objLogManager;

        /// <summary>
        /// Content switches copied into each user's ClsGMailDownLoadOptions; both constructors
        /// start them at false.
        /// </summary>
        bool m_boolISEmail;
        bool m_boolISContact;
        bool m_boolISDocument;
        bool m_boolISCalender;
        bool m_boolISRevision;
        /// <summary>
        /// Mail store format passed to every user's options; it is EML unless a caller sets it.
        /// </summary>
        OUTPUT_MAILSTORE_TYPE m_enmOutputFormat;

        /// <summary>
        /// Keys are user names and values are passwords; GetUserForBackup reads users in key order
        /// and reads each value with Convert.ToString.
        /// </summary>
        ListDictionary m_objListDictionary;
        string m_objUserNameStrings;
        /// <summary>
        /// Per-user scratch values: GetUserForBackup overwrites them for every user, and
        /// CreateFactoryObject reads them, so they only hold the user currently being set up.
        /// </summary>
        string m_DestinationFolder;
        string m_DestinationFolderPath;
        string m_strUserName;
        string m_strUserPassword;
        /// <summary>
        /// Done event of the user being set up; it is copied into both the credentials and the data
        /// source.
        /// </summary>
        ManualResetEvent m_doneEvent;
        /// <summary>
        /// Data source most recently made by CreateFactoryObject; GetUserForBackup reads it
        /// straight after the call to queue the work.
        /// </summary>
        GMailDownloaderDataSource m_objIGmailDownloadDs;
        ClsSourceCredentials m_objSorceCredentials;
        /// <summary>
        /// Work item passed to the pool callback; a new instance is made for every user, so
        /// reassigning the field leaves items already queued untouched.
        /// </summary>
        ClsGetFileParam m_objFileParam;
        ClsGMailDownLoadOptions m_objDownLoadOptionHolder;

        /// <summary>
        /// Static, so all instances of this control share one index; GetUserForBackup resets it to
        /// 0 and moves it in step with its loop counter.
        /// </summary>
        private static int m_intListValeMaintainer = 0;

       

        #region Global properties
        /// <summary>
        /// Plain wrappers over the fields above; GetUserForBackup reads them for every user, so
        /// setting them after the run has started has no effect on work already queued.
        /// </summary>
        public bool ISEMAIL
        {
            get { return m_boolISEmail; }
            set { m_boolISEmail = value; }
        }

        public bool ISCONTACT
        {
            get { return m_boolISContact; }
            set { m_boolISContact = value; }
        }

        public bool ISDOCUMENT
        {
            get { return m_boolISDocument; }
            set { m_boolISDocument = value; }
        }

        public bool ISCALENDER
        {
            get { return m_boolISCalender; }
            set { m_boolISCalender = value; }
        }

        public OUTPUT_MAILSTORE_TYPE EMLFORMAT
        {
            get { return m_enmOutputFormat; }
            set { m_enmOutputFormat = value; }
        }

        /// <summary>
        /// Base folder under which each user's timestamped folder is created.
        /// </summary>
        public string DESTINATION_FOLDER_PATH
        {
            get { return m_DestinationFolderPath; }
            set { m_DestinationFolderPath = value; }
        }

        public bool ISRIVISION
        {
            get { return m_boolISRevision; }
            set { m_boolISRevision = value; }
        }

        /// <summary>
        /// Must be set, and hold at least one entry, before a backup starts; a null value makes
        /// GetUserForBackup throw at Count and only log the error.
        /// </summary>
        public ListDictionary USERS_LIST_DICTIONARY
        {
            get { return m_objListDictionary; }
            set { m_objListDictionary = value; }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// Function Name : MutiUserBackUpControlProgress
        /// Argument :
        /// Return Type :
        /// Description : To Initialize the Object
        /// </summary>
        public MutiUserBackUpControlProgress()
        {
            m_objBusinessLogic = new BusinessAccessLayer();
            m_objLogManager = LogManager.GetLogger(CLASSNAME);

            m_boolISEmail = false;
            m_boolISContact = false;
            m_boolISDocument = false;
            m_boolISCalender = false;
            m_boolISRevision = false;
            m_enmOutputFormat = OUTPUT_MAILSTORE_TYPE.EML;

            m_objListDictionary = null;
            m_objUserNameStrings = null;
            m_DestinationFolder = string.Empty;
            m_DestinationFolderPath = string.Empty;
            m_strUserName = string.Empty;
            m_strUserPassword = string.Empty;

            m_objSorceCredentials = null;
            m_objFileParam = null;
            m_objDownLoadOptionHolder = null;

            // The parameterless constructor leaves the user dictionary null and the base folder
            // empty, so a caller must set USERS_LIST_DICTIONARY, DESTINATION_FOLDER_PATH and the
            // switches before starting; the run also needs m_objDownLoadOptionHolder, which stays
            // null here.
            InitializeComponent();
        }

        /// <summary>
        /// Function Name : MutiUserBackUpControlProgress
        /// Argument :
        /// Return Type :
        /// Description : To Initialize the Object
        /// </summary>
        public MutiUserBackUpControlProgress(ClsGMailDownLoadOptions p_objDownLoadOptionHolder, ListDictionary p_objUserListDictionary)
        {
            m_objBusinessLogic = new BusinessAccessLayer();
            m_objLogManager = LogManager.GetLogger(CLASSNAME);

            m_boolISEmail = false;
            m_boolISContact = false;
            m_boolISDocument = false;
            m_boolISCalender = false;
            m_boolISRevision = false;
            m_enmOutputFormat = OUTPUT_MAILSTORE_TYPE.EML;

            m_objListDictionary = null;
            m_objUserNameStrings = null;
            m_DestinationFolder = string.Empty;
            m_DestinationFolderPath = string.Empty;
            m_strUserName = string.Empty;
            m_strUserPassword = string.Empty;

            m_objSorceCredentials = null;
            m_objFileParam = null;
            m_objDownLoadOptionHolder = null;

            InitializeComponent();

            // Runs after InitializeComponent and copies the caller's choices; a null option holder
            // throws here, outside any catch.
            ISEMAIL = p_objDownLoadOptionHolder.ISEMAIL;
            ISCALENDER = p_objDownLoadOptionHolder.ISCALENDER;
            ISCONTACT = p_objDownLoadOptionHolder.ISCONTACT;
            ISDOCUMENT = p_objDownLoadOptionHolder.ISDOCUMENT;
            ISRIVISION = p_objDownLoadOptionHolder.ISRIVISIONS;
            EMLFORMAT = p_objDownLoadOptionHolder.EMLFORMAT;
            USERS_LIST_DICTIONARY = p_objUserListDictionary;
            // Kept so that every user's options can copy its start and end times, delete flag and
            // size limit.
            m_objDownLoadOptionHolder = p_objDownLoadOptionHolder;
            // The folder with user from the options becomes the base path under which the per-user
            // folders are built.
            m_DestinationFolderPath = p_objDownLoadOptionHolder.DESTINATION_FOLDER_WITH_USER;

        }
        #endregion


        #region Public Function
        /// <summary>
        /// Function Name   : StartMultiUserBackUpBackUp
        /// Input Paramter  :
        /// Return Type     :
        /// Description     : Function for Strating the GMail Backup Mechanism
        /// </summary>
        public void StartMultiUserBackUpBackUp()
        {

            // GetUserForBackup catches and logs its own errors, so this catch only sees what
            // escapes it.
            try
            {
                GetUserForBackup();　

            }
            catch (Exception err)
            {
                m_objLogManager.Error("MutiUserBackUpControlProgressStartMultiUserBackUpBackUp--->" + err.Message + err.StackTrace + "\n");
            }
        }

        #endregion

        #region Private Function
        /// <summary>
        /// Function Name   : GetUserForBackup
        /// Input Paramter  :
        /// Return Type     :
        /// Description     : Function for Geting User Name From the user name list dictionry object
        /// </summary>
        internal void GetUserForBackup()
        {

            try

            {
                // Restarts the shared index, so a second run reads the dictionary from its first
                // key again.
                m_intListValeMaintainer = 0;

                // Snapshot of the keys in dictionary order; both the loop and the password lookup
                // index into it.
                string[] keys = new string[this.m_objListDictionary.Count];
                this.m_objListDictionary.Keys.CopyTo(keys, 0);
                // An empty dictionary throws IndexOutOfRangeException here; the catch logs it and
                // the grid keeps its old rows, since clearing comes after.
                string key = keys[0];
                string value = this.m_objListDictionary[key].ToString();

                if (this.sysUserNameGridView.Rows.Count > 0)
                {
                    this.sysUserNameGridView.Rows.Clear();
                }
                if (this.sysUserNameGridView.Rows.Count > 0)
                {
                    this.sysUserNameGridView.Rows.Clear();
                }
                // Lets the cleared grid repaint before the new rows are added.
                Application.DoEvents();

                // One done event, one data source and one queued work item per dictionary entry.
                int intMultiPleUserCount = this.m_objListDictionary.Count;

                ManualResetEvent[] doneEvents = new ManualResetEvent[intMultiPleUserCount];
                

                GMailDownloaderDataSource[] itemArray = new GMailDownloaderDataSource[intMultiPleUserCount];



                for (int intCountVar =0;intCountVar<intMultiPleUserCount;intCountVar++)
                {
                    m_objFileParam = new ClsGetFileParam();
                    
                    // Created unsignaled; the data source and credentials both get this event.
                    doneEvents[intCountVar] = new ManualResetEvent(false);
                    m_strUserName = keys[m_intListValeMaintainer];
                    // The new row holds only the user name in column 0; the count cells stay empty
                    // until entry events arrive, and every handler finds the row by matching this
                    // text exactly.
                    int rowID = this.sysUserNameGridView.Rows.Add(m_strUserName);
                    // Column 5 is Status; the download success and click handlers compare against
                    // this text.
                    this.sysUserNameGridView.Rows[rowID].Cells[5].Value = "In Progress";
                    // Convert.ToString turns a null password value into an empty string instead of
                    // throwing.
                    m_strUserPassword = Convert.ToString(m_objListDictionary[keys[m_intListValeMaintainer]]);
                    m_DestinationFolder = m_DestinationFolderPath;

                    // Gives each user a folder named from the base path, the user and the current
                    // time without zero padding; for example base D:\Backup, user a at 14:05:09
                    // gives D:\Backup\a_14H_5M_9S.
                    this.m_DestinationFolder = this.m_DestinationFolder + "\\" + m_strUserName + "_" + System.DateTime.Now.Hour + "H_" + System.DateTime.Now.Minute + "M_" + System.DateTime.Now.Second + "S";


                    // Must be set before CreateFactoryObject, which reads this field and
                    // m_DestinationFolder when building the credentials.
                    m_doneEvent = doneEvents[intCountVar];

                    // The returned object is ignored; the loop reads m_objIGmailDownloadDs, which
                    // the call has just set.
                    CreateFactoryObject();

                    m_objFileParam.m_objSourceCredentials = m_objSorceCredentials;
                    // Each work item gets its own copy of the options, holding its user's folder.
                    m_objFileParam.m_objGMailDownLoadOptions = new ClsGMailDownLoadOptions(ISEMAIL, ISCONTACT, ISDOCUMENT, ISCALENDER, ISRIVISION, EMLFORMAT, this.m_DestinationFolder,
                        m_objDownLoadOptionHolder.DOWN_LOAD_START_DATE_TIME, m_objDownLoadOptionHolder.DOWN_LOAD_END_DATE_TIME, m_objDownLoadOptionHolder.DELETE_AFTER_DOWNLOAD, m_objDownLoadOptionHolder.FILE_SIZE_LIMIT);
                    m_objFileParam.m_getOnlyFirstLevel = true;
                    // Keeps the shared index equal to intCountVar, so each pass reads the next
                    // key.
                    m_intListValeMaintainer++;

                    // The data source also gets the user's event, beside the copy held in its
                    // credentials.
                    m_objIGmailDownloadDs.m_doneEvent = m_doneEvent;

                    itemArray[intCountVar] = m_objIGmailDownloadDs;

                    // Queues the user's download with its own data source and file param; the work
                    // may start before the loop goes on, so later field changes must not touch
                    // objects already queued.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(m_objIGmailDownloadDs.ThreadPoolCallback), m_objFileParam);
                    // Sets the process-wide pool maximum of worker and I/O threads to 5, limiting
                    // how many downloads run together; it is called again for each user.
                    ThreadPool.SetMaxThreads(5, 5);
                }

            }
            catch (Exception err)
            {
                m_objLogManager.Error("MutiUserBackUpControlProgressGetUserForBackup--->" + err.Message + err.StackTrace + "\n");
            }
        }

        /// <summary>
        /// Function Name : CreateFactoryObject
        /// Argument      :
        /// Return Type   :
        /// Description   : To Craete the Factory Object
        /// </summary>
        private GMailDownloaderDataSource CreateFactoryObject()
        {
            GMailDownloaderDataSourceFactory objDataSourceFactoryVar = null;
            try
            {
                // Built from the scratch fields of the current user: base path, name, password,
                // that user's folder and done event.
                m_objSorceCredentials = new ClsSourceCredentials(m_DestinationFolderPath, m_strUserName, m_strUserPassword, 0, true, true, this.m_DestinationFolder, this.m_doneEvent);
                objDataSourceFactoryVar = new GMailDownloaderDataSourceFactory();
                // The factory is used through IDataSourceFactory and its result cast; a different
                // type would throw InvalidCastException, which the catch logs.
                m_objIGmailDownloadDs = (GMailDownloaderDataSource)((DataSource.IDataSourceFactory)objDataSourceFactoryVar).CreateInstance("", m_objSorceCredentials);
                // Each new data source subscribes the same four handlers, so events from every
                // user arrive in one set of methods that tell users apart by the name in the event
                // arguments.
                m_objIGmailDownloadDs.OnEntryFound += new OnEntryFoundEventHandler(m_objIGmailDownloadDs_OnEntryFound);
                m_objIGmailDownloadDs.OnDownloadSuccess += new GoogleMailDownloaderDataSource.OnUserDownloadingCompltion(m_objIGmailDownloadDs_OnDownloadSuccess);
                m_objIGmailDownloadDs.OnLoginFailure += new GoogleMailDownloaderDataSource.GMailDownloaderDataSource.dOnLoginFailure(m_objIGmailDownloadDs_OnLoginFailure);
                this.m_objIGmailDownloadDs.OnAllUsersCompleted += new GoogleMailDownloaderDataSource.GMailDownloaderDataSource.dAllUsersCompleted(m_objIGmailDownloadDs_OnAllUsersCompleted);

            }
            catch (Exception err)
            {
                m_objLogManager.Error("MutiUserBackUpControlProgressCreateFactoryObject--->" + err.Message + err.StackTrace + "\n");
            }
            finally
            {
            }
            // If creation threw, the catch has logged it and the field still holds whatever it
            // held before.
            return m_objIGmailDownloadDs;
        }

        /// <summary>
        /// Raised by this control when a data source reports that all users are done, with the
        /// thread count it passed.
        /// </summary>
        public delegate void dAllUsersCompleted(int p_intThreadCount);
        public event dAllUsersCompleted OnAllUsersCompleted = null;

        private void m_objIGmailDownloadDs_OnAllUsersCompleted(int p_intThreadCount)
        {
            try
            {
                // Not marshalled to the UI thread, so subscribers run on the thread that raised
                // the source event; exceptions from them are swallowed.
                if (OnAllUsersCompleted != null) OnAllUsersCompleted(p_intThreadCount);
            }
            catch (Exception err)
            {

            }
        }
   


        private void m_objIGmailDownloadDs_OnLoginFailure(string p_strUserName, string p_strPassWord)
        {
            try
            {
                // Raised on a pool thread: the grid is changed on the UI thread, as OnEntryFound does.
                if (this.InvokeRequired)
                {
                    // Invoke blocks the pool thread until the UI thread has run this method again,
                    // where InvokeRequired is false.
                    this.Invoke(new GoogleMailDownloaderDataSource.GMailDownloaderDataSource.dOnLoginFailure(m_objIGmailDownloadDs_OnLoginFailure), p_strUserName, p_strPassWord);
                    return;
                }

                // Marks only the first row whose user name matches exactly; the password argument
                // is not used.
                foreach (DataGridViewRow EachRow in this.sysUserNameGridView.Rows)
                {
                    if (EachRow.Cells[0].Value.ToString().Equals(p_strUserName))
                    {
                       
                        EachRow.Cells[5].Value = "Wrong Credentials";
                        break;
                    }
                }


            }
            catch (Exception err)
            {
                m_objLogManager.Error("MutiUserBackUpControlProgressm_objIGmailDownloadDs_OnLoginFailure--->" + err.Message + err.StackTrace + "\n");
            }
        }


        private delegate void OnUpdateDataGridValues(OnEntryFoundEventArgs ee);
        /// <summary>
        /// Finds the row for the entry's user and writes the count into the column chosen by
        /// download type; with no matching row dgvRow stays null, the write throws, and the catch
        /// logs it.
        /// </summary>
        private void OnUpdateDataGridView(OnEntryFoundEventArgs ee)
        {
            try
            {
                DataGridViewRow dgvRow = null;

                foreach (DataGridViewRow EachRow in this.sysUserNameGridView.Rows)
                {
                    if (EachRow.Cells[0].Value.ToString().Equals(ee.ENTRY_BELONG_USER_NAME))
                    {
                        dgvRow = EachRow;
                        break;
                    }
                }

                foreach (DataGridViewRow EachRow in this.sysUserNameGridView.Rows)
                {
                    if (EachRow.Cells[0].Value.ToString().Equals(ee.ENTRY_BELONG_USER_NAME))
                    {
                        dgvRow = EachRow;
                        break;
                    }
                }


                switch (ee.DOWNLOAD_TYPE)
                {
                    case DOWNLOAD_TYPE.EMAIL:
                        dgvRow.Cells[1].Value = Convert.ToString(ee.ENTRY_COUNT);
                        break;

                    case DOWNLOAD_TYPE.CONTACT:
                        dgvRow.Cells[3].Value = Convert.ToString(ee.ENTRY_COUNT);
                        break;

                    case DOWNLOAD_TYPE.CALENDER:
                        dgvRow.Cells[2].Value = Convert.ToString(ee.ENTRY_COUNT);
                        break;

                    case DOWNLOAD_TYPE.DOCUMENT:
                        dgvRow.Cells[4].Value = Convert.ToString(ee.ENTRY_COUNT);
                        break;
                }
            }
            catch (Exception err)
            {
                m_objLogManager.Error("MutiUserBackUpControlProgressOnUpdateDataGridView--->" + err.Message + err.StackTrace + "\n");
            }
        }

        delegate void OnRequired(object sender, OnEntryFoundEventArgs ee);

        private void m_objIGmailDownloadDs_OnEntryFound(object sender, OnEntryFoundEventArgs ee)
        {
            try
            {
                // Entry events come from pool threads, and grid cells may only be changed on the
                // thread that owns the control.
                if (this.InvokeRequired)
                {
                    OnRequired d = new OnRequired(m_objIGmailDownloadDs_OnEntryFound);
                    // Synchronous, so the pool thread waits until the UI thread has updated the
                    // row.
                    this.Invoke(d, new object[] { sender, ee });
                }
                else
                {
                    
                    DataGridViewRow dgvRow=null;

                    // With no row matching the user, dgvRow stays null and the column write below
                    // throws NullReferenceException, which the catch logs.
                    foreach (DataGridViewRow EachRow in this.sysUserNameGridView.Rows)
                    {
                        if (EachRow.Cells[0].Value.ToString().Equals(ee.ENTRY_BELONG_USER_NAME))
                        {
                            dgvRow = EachRow;
                            break;
                        }
                    }


                    // The download type selects the count column: email goes to 1, calendar to 2
                    // (Calendar Count), contact to 3 (Contact Count) and document to 4. Other types
                    // leave the row unchanged.
                    switch (ee.DOWNLOAD_TYPE)
                    {
                        case DOWNLOAD_TYPE.EMAIL:
                            dgvRow.Cells[1].Value = Convert.ToString(ee.ENTRY_COUNT);
                            break;

                        case DOWNLOAD_TYPE.CONTACT:
                            dgvRow.Cells[3].Value = Convert.ToString(ee.ENTRY_COUNT);
                            break;

                        case DOWNLOAD_TYPE.CALENDER:
                            dgvRow.Cells[2].Value = Convert.ToString(ee.ENTRY_COUNT);
                            break;

                        case DOWNLOAD_TYPE.DOCUMENT:
                            dgvRow.Cells[4].Value = Convert.ToString(ee.ENTRY_COUNT);
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                m_objLogManager.Error("MutiUserBackUpControlProgressm_objIGmailDownloadDs_OnEntryFound--->" + err.Message + err.StackTrace + "\n");
            }

            // Pumps UI messages so the updated counts repaint while downloads go on; it runs after
            // both the marshalling path and the direct path.
            Application.DoEvents();
        }

        // Callback used when each user is completed

        /// <summary>
        /// Function Name : m_objIGmailDownloadDs_OnDownloadSuccess
        /// Argument      : sender - from where
        ///                 ee - Event Argurment for the User Completion
        /// Return Type   : 
        /// Description   : To show the status as the Completion
        /// </summary>
        private  void m_objIGmailDownloadDs_OnDownloadSuccess(object sender, OnUserCompletionEventArgs ee)
        {
            try
            {
                // Raised on a pool thread: the grid is changed on the UI thread, as OnEntryFound does.
                if (this.InvokeRequired)
                {
                    // Re-enters on the UI thread so the row search and cell writes happen there.
                    this.Invoke(new GoogleMailDownloaderDataSource.OnUserDownloadingCompltion(m_objIGmailDownloadDs_OnDownloadSuccess), sender, ee);
                    return;
                }
                // Because the break is inside the inner check, a row marked Wrong Credentials
                // keeps its status and the search goes on over the remaining rows.
                foreach (DataGridViewRow EachRow in this.sysUserNameGridView.Rows)
                {
                    if (EachRow.Cells[0].Value.ToString().Equals(ee.ENTRY_BELONG_USER_NAME))
                    {
                        // A user whose login failed keeps Wrong Credentials even if a success
                        // event follows.
                        if (!EachRow.Cells[5].Value.Equals("Wrong Credentials"))
                        {
                            EachRow.Cells[5].Value = "Downloading Completed(Click Here...)";
                            // The store path sits in the Tag until the user clicks the cell; the
                            // click handler swaps it in as the visible value.
                            EachRow.Cells[5].Tag = ee.ENTRY_DESTINATION_STORE_PATH;
                            break;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                m_objLogManager.Error("MutiUserBackUpControlProgressm_objIGmailDownloadDs_OnDownloadSuccess--->" + err.Message + err.StackTrace + "\n");
            }
        }
        #endregion

        private void MutiUserBackUpControlProgress_Load(object sender, EventArgs e)
        {
            try
            { }
            catch (Exception err)
            {

            }
        }

        

        private void m_objLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // LinkData is cast with as, so data that is not a string becomes null and
                // Process.Start throws, which the catch logs.
                System.Diagnostics.Process.Start(e.Link.LinkData as string);
            }
            catch (Exception err)
            {
                m_objLogManager.Error("MutiUserBackUpControlProgressm_objLinkLabel_LinkClicked--->" + err.Message + err.StackTrace + "\n");
            }

        }

        private void sysUserNameGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Clicks on the column header give RowIndex -1, so the row lookup below throws and
                // the catch only logs it.
                DataGridViewColumn dgvColumn = sysUserNameGridView.Columns[e.ColumnIndex];

                // Matches the column by header text, which the designer sets to Status for column
                // 5.
                if (dgvColumn.HeaderText.Equals("Status"))
                {
                    DataGridViewRow dgvRowTemp = sysUserNameGridView.Rows[e.RowIndex];

                    if (dgvRowTemp.Cells[e.ColumnIndex].Value.ToString().Equals("Downloading Completed(Click Here...)"))
                    {

                        // First click on a finished user: the visible text becomes the store path
                        // held in the Tag, before the cell is replaced.
                        dgvRowTemp.Cells[e.ColumnIndex].Value = dgvRowTemp.Cells[e.ColumnIndex].Tag;

                        DataGridViewLinkCell dgvLink = new DataGridViewLinkCell();

                        dgvLink.Value = dgvRowTemp.Cells[e.ColumnIndex].Value.ToString();
                        dgvLink.LinkColor = System.Drawing.Color.AliceBlue;

                        // Replacing the cell drops the old Tag, but the new link cell's value
                        // already holds the path, so later clicks still open it.
                        sysUserNameGridView[e.ColumnIndex, dgvRowTemp.Index] = dgvLink;
                    }

                    // Reads column 5, the same Status cell as e.ColumnIndex here; after the swap
                    // above it holds the store path.
                    string value = dgvRowTemp.Cells[5].Value.ToString();


                    // Opens only when the status is a path: In Progress and Wrong Credentials are
                    // skipped, so the first click on a completed row converts it and opens the
                    // folder, and later clicks open it again.
                    if (!value.Equals("In Progress"))
                    {
                        if (!value.Equals("Wrong Credentials"))
                        {
                            // The shell opens the folder in its file browser.
                            FrmMain.OpenWithShell(value);
                        }
                    }
                } 

            }
            catch (Exception err)
            {
                m_objLogManager.Error("MutiUserBackUpControlProgresssysUserNameGridView_CellMouseClick--->" + err.Message + err.StackTrace + "\n");
            }
        }
    }
}
