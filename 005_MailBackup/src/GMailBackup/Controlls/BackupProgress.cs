using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GMailBackup.Common;
using GMailBackup.Entities;
using GoogleMailDownloaderDataSource;
using GoogleMailDownloaderDataSource.Events;
using log4net;
using PrinoVex.Gadgets;

namespace GMailBackup.Controlls
{
    /// <summary>
    /// The older flow's progress screen: backs up the profile that ObjectHolder holds (a new run, or
    /// the run ObjectHolder.BACKUPID resumed) with 008's BackupEmail, each mail as
    /// ObjectHolder.ACTIVEDIR\&lt;IMAP folder&gt;\&lt;subject&gt;.eml, at most Constants.DEMOMAILCOUNT in
    /// the demo version, keeping the ObjectHolder counts, the run's history row and its error log.
    /// LoginFailedEvent tells the main form a login failed. A cancelled run ends with
    /// CancelDownload, any other with CreateProfile's LoadReport: both show the report.
    /// </summary>
    public partial class BackupProgress : UserControl
    {
        private static readonly ILog m_objLogManager = LogManager.GetLogger("BackupProgress");
        internal delegate void OnLoginFailed();
        internal static event OnLoginFailed LoginFailedEvent;
        internal delegate void OnCancelDownload();
        internal event OnCancelDownload CancelDownload;
        private readonly BusinessAccessLayer m_objBAL = new BusinessAccessLayer();
        private Thread m_objWorker;
        private bool m_bCancelled = false;
        private int m_intFoldersDone = 0;
        /// <summary>Why the run ended early (login, connection, demo limit): status and message.</summary>
        private string m_strEndStatus = null;
        private string m_strEndMessage = null;

        public BackupProgress()
        {
            InitializeComponent();
            Load += (s, e) => StartBackup();
        }

        /// <summary>Opens the run's history row (a resumed run reopens its own) and starts the download.</summary>
        private void StartBackup()
        {
            try
            {
                ObjectHolder.MAILDOWNLOADCOUNT = 0;
                if (!ObjectHolder.ISRESUME)
                {
                    ObjectHolder.MAILSAVEDCOUNT = ObjectHolder.ERRORCOUNT = 0;
                    ObjectHolder.DOWNLOADSTARTTIME_FOLDERNAME = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                    ObjectHolder.ACTIVEDIR = Path.Combine(ObjectHolder.DESTINATION_FOLDER, ObjectHolder.USERNAME + "_" + ObjectHolder.DOWNLOADSTARTTIME_FOLDERNAME);
                    ObjectHolder.BACKUPID = m_objBAL.createBackupHistory(new EntBackupHistory { m_profileID = ObjectHolder.PROFILEID.ToString(), m_activeDir = ObjectHolder.ACTIVEDIR,
                        m_status = "In Progress", m_startDate = DateTime.Now, m_backupType = "FULL", m_outputFormat = "EML", m_fromDate = DateTime.MinValue, m_toDate = DateTime.Now });
                }
                Directory.CreateDirectory(ObjectHolder.ACTIVEDIR);
                UpdateLog("In Progress", false);
                ShowState(Constants.CONNECTING, 0);
                m_objWorker = new Thread(Download) { IsBackground = true };
                m_objWorker.Start();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("BackupProgress:StartBackup--->" + ex.Message + "-" + ex.StackTrace + "\n");
                Finish(false);
            }
        }

        /// <summary>The worker: runs BackupEmail over the profile's account, then ends the run on the UI thread.</summary>
        private void Download()
        {
            bool l_bDone = false;
            try
            {
                BackupEmail.stopDownloading(false);
                BackupEmail l_objEngine = new BackupEmail(ObjectHolder.USERNAME, ObjectHolder.PASSWORD, ObjectHolder.PORT, ObjectHolder.ENABLESSL, true, ObjectHolder.ACTIVEDIR);
                l_objEngine.OnLoginSuccessEvent += (s, e) => ShowState(Constants.LOGIN_SUCCESS_STATUS_MSG, -1);
                l_objEngine.OnLoginFailureEvent += (s, e) => EndEarly("Login Failed", e.ErrorMessage);
                l_objEngine.ConnectionFailureEvent += (s, e) => EndEarly("Connection Failed", e.ErrorMessage);
                l_objEngine.OnFolderReadEvent += OnFolderRead;
                l_objEngine.OnMailReadEvent += OnMailRead;
                l_objEngine.OnProgressEvent += (s, e) => ShowState(null, e.Percentage);
                l_bDone = ObjectHolder.ISRESUME
                    ? l_objEngine.StartResume(DateTime.MinValue, DateTime.Now, true, ObjectHolder.DOWNLOADSTARTTIME_FOLDERNAME, Constants.DOWNLOADGROUPCOUNT, "FULL", SavedPerFolder(), null)
                    : l_objEngine.Start(DateTime.MinValue, DateTime.Now, true, ObjectHolder.DOWNLOADSTARTTIME_FOLDERNAME, Constants.DOWNLOADGROUPCOUNT, "FULL");
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("BackupProgress:Download--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
            try
            {
                BeginInvoke(new Action<bool>(Finish), l_bDone);
            }
            catch (InvalidOperationException)
            {
                // The screen is gone (the program is closing): its exit closes the history row.
            }
        }

        /// <summary>A login or connection failure: logged as the run's error, the run ends.</summary>
        private void EndEarly(string p_strStatus, string p_strMessage)
        {
            m_strEndStatus = p_strStatus;
            m_strEndMessage = p_strMessage;
            LogError("", "", p_strMessage);
            ShowState(p_strMessage, -1);
        }

        private void OnFolderRead(object sender, OnFolderReadEventArgs e)
        {
            if (e.Message == "Completed")
                m_intFoldersDone++;
            ShowState(Constants.DOWNLOAD_MAIL_STATUS_MSG + " " + e.FolderName, m_intFoldersDone * 100 / Math.Max(1, e.FolderCount));
        }

        /// <summary>
        /// Saves a read mail, or logs it as an error; past the demo limit the first mail left out is
        /// logged with the demo message and the download is stopped.
        /// </summary>
        private void OnMailRead(object sender, OnMailReadEventArgs e)
        {
            ObjectHolder.MAILDOWNLOADCOUNT++;
            string l_strError = e.EmailCLS == null ? e.Error ?? "The mail could not be read." : e.Error;
            if (l_strError == null && !Util.IsFullVersion() && ObjectHolder.MAILSAVEDCOUNT >= Constants.DEMOMAILCOUNT)
            {
                BackupEmail.stopDownloading(true);
                m_strEndStatus = "Demo Limit";
                m_strEndMessage = l_strError = Constants.MSGDEMOMAIL + Constants.DEMOMAILCOUNT + " mails.";
            }
            if (l_strError == null)
                l_strError = Save(e.FolderName, e.EmailCLS);
            if (l_strError == null)
                ObjectHolder.MAILSAVEDCOUNT++;
            else
                LogError(e.FolderName, e.EmailCLS == null ? "" : e.EmailCLS.Subject, l_strError);
            UpdateLog(null, false);
            ShowState(null, -1);
        }

        /// <summary>Writes the mail's MIME text as ACTIVEDIR\folder\subject.eml (subject_1.eml, ... when taken); its error, or null.</summary>
        private static string Save(string p_strFolder, Chilkat.Email p_objMail)
        {
            try
            {
                string l_strDir = Path.Combine(ObjectHolder.ACTIVEDIR, p_strFolder);
                string l_strName = string.Join("_", p_objMail.Subject.Split((new string(Path.GetInvalidFileNameChars()) + "\\/:*?\"<>|").ToCharArray()));
                l_strName = l_strName.Length == 0 ? "No Subject" : l_strName.Length > 100 ? l_strName.Substring(0, 100) : l_strName;
                string l_strPath = Path.Combine(l_strDir, l_strName + ".eml");
                for (int i = 1; File.Exists(l_strPath); i++)
                    l_strPath = Path.Combine(l_strDir, l_strName + "_" + i + ".eml");
                Directory.CreateDirectory(l_strDir);
                File.WriteAllText(l_strPath, p_objMail.GetMime());
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>For a resumed run: the mails saved in each folder of ACTIVEDIR, which BackupEmail passes over.</summary>
        private static Hashtable SavedPerFolder()
        {
            Hashtable l_htSaved = new Hashtable();
            foreach (string l_strDir in Directory.GetDirectories(ObjectHolder.ACTIVEDIR, "*", SearchOption.AllDirectories))
                l_htSaved[l_strDir.Substring(ObjectHolder.ACTIVEDIR.Length + 1).Replace('\\', '/')] = Directory.GetFiles(l_strDir, "*.eml").Length;
            return l_htSaved;
        }

        private void LogError(string p_strFolder, string p_strSubject, string p_strMessage)
        {
            ObjectHolder.ERRORCOUNT++;
            m_objBAL.createErrorLog(ObjectHolder.BACKUPID, p_strFolder, p_strSubject, p_strMessage);
        }

        /// <summary>The run's counts in its history row; with a status, its state too (p_bEnded: closed now).</summary>
        private void UpdateLog(string p_strStatus, bool p_bEnded)
        {
            m_objBAL.updateBackupHistory(ObjectHolder.BACKUPID, ObjectHolder.MAILSAVEDCOUNT, ObjectHolder.ERRORCOUNT, p_strStatus, p_bEnded);
        }

        /// <summary>Shows the status line (when given), the counts and, never going back, the percentage.</summary>
        private void ShowState(string p_strStatus, int p_intPercent)
        {
            if (InvokeRequired)
            {
                try { BeginInvoke(new Action<string, int>(ShowState), p_strStatus, p_intPercent); }
                catch (InvalidOperationException) { }
                return;
            }
            lblStatus.Text = p_strStatus ?? lblStatus.Text;
            lblCount.Text = "Saved: " + ObjectHolder.MAILSAVEDCOUNT + "    Errors: " + ObjectHolder.ERRORCOUNT;
            progressBar.Value = Math.Max(progressBar.Value, p_intPercent);
        }

        /// <summary>Closes the run's history row with its status, says how it ended, and shows the report.</summary>
        private void Finish(bool p_bDone)
        {
            btnCancel.Enabled = false;
            string l_strStatus = m_strEndStatus ?? (!m_bCancelled && p_bDone ? "Completed" : "Interrupted");
            UpdateLog(l_strStatus, true);
            if (l_strStatus == "Login Failed")
                LoginFailedEvent?.Invoke();
            if (m_bCancelled)
            {
                CancelDownload?.Invoke();
                return;
            }
            Util.ShowAlert(Constants.PRODUCTNAME, m_strEndMessage ?? (p_bDone ? Constants.BACKUPCOMPLETED + ObjectHolder.ACTIVEDIR : Constants.INTERRUPT_BACKUP_MSG));
            CreateProfile.ShowReport();
        }

        /// <summary>The screen goes with the program: its download stops (the exit closes the history row).</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                BackupEmail.stopDownloading(true);
            base.Dispose(disposing);
        }

        /// <summary>Asks first; the run stops after the mail in hand and then shows the report.</summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (m_objWorker == null)
                CancelDownload?.Invoke();
            else if (Util.ShowAlert(Constants.COMPANY_NAME, Constants.PRODUCTNAME, Constants.MSGCANCELCONFIRMATION, Choice.YESNO, IconType.QUESTION) == DialogResult.Yes)
            {
                m_bCancelled = true;
                btnCancel.Enabled = false;
                ShowState(Constants.STOP_BACKUP_STATUS_MSG, -1);
                BackupEmail.stopDownloading(true);
            }
        }
    }
}
