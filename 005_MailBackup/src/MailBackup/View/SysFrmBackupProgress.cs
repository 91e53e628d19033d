/*
 * A UserControl that shows a running backup and keeps the current history record up to date as it
 * goes. The constructor restores counts, percentage and increment from that record, creates the
 * presenter, subscribes to presenter and navigator events, and only then calls ReadResources,
 * which fills the label texts through the setters. Event handlers write counts and percentage back
 * into the record and pass control changes through RunOnUI. The pause button switches the
 * presenter between paused and running, and a resume goes ahead only if the ECheckQouta check
 * allows it.
 */
using DataSourceCommon;
using MailBackup.Common;
using MailBackup.Presenter;
using System;
using System.Data;
using System.Windows.Forms;

namespace MailBackup.View
{
    /// <summary>
    /// Progress screen of a running backup: current folder, item counts per category, rate,
    /// progress bar, destination and the pause/resume button.
    /// </summary>
    public partial class SysFrmBackupProgress : UserControl
    {
        #region Class Members
        private Navigator m_ObjNavigator;
        private ViewDTO m_ObjViewDTO;
        private Manager m_ObjManager;
        private SysFrmBackupProgressPresenter m_ObjProgressPresenter;
        private DateTime m_DtStartTime;
        private float m_fIncrementVal;
        /// <summary>
        /// Running percentage as a float, so fractional increments add up; it is shown and stored
        /// truncated to an int.
        /// </summary>
        private float m_fPercentage;
        private bool m_bIsPaused;
        /// <summary>
        /// Keeps the localized pause text, so a resume can put it back on the button after
        /// "Resume".
        /// </summary>
        private string m_strPauseText = "Pause";
        /// <summary>
        /// Kept so Presenter_OnChangedDestPath can rebuild the label with the same header.
        /// </summary>
        private string m_strDestPathHeader = string.Empty;

        /// <summary>
        /// Raised on resume so that the reading manager checks the demo state and licence quota
        /// (it sets Constants.IsContinue).
        /// </summary>
        public delegate void CheckQouta();
        public static event CheckQouta ECheckQouta;

        /// <summary>
        /// The demo/quota check of a resume through ECheckQouta; false when the backup may not go
        /// on.
        /// </summary>
        internal static bool CheckResumeQouta()
        {
            // IsResume is set even when no handler is subscribed; in that case the check always
            // passes.
            Constants.IsResume = true;
            if (ECheckQouta == null)
                return true;
            ECheckQouta();
            return Constants.IsContinue;
        }
        #endregion

        #region Texts set by the presenter
        internal string LblCountsText { set { lblCounts.Text = value; } }
        internal string LblCurrentFolderNameText { set { lblCurrentFolderName.Text = value; } }
        internal string LblRateText { set { lblRate.Text = value; } }
        /// <summary>
        /// While paused, the button shows "Resume", so a new pause text is only stored and appears
        /// on the next resume.
        /// </summary>
        internal string BtnPauseText { set { m_strPauseText = value; if (!m_bIsPaused) btnPause.Text = value; } }
        internal string LblProgressText { set { lblProgress.Text = value; } }
        internal string LblStatusText { set { lblStatus.Text = value; } }
        internal string LblUnitText { set { lblUnit.Text = value; } }
        internal string DgvColItemName { set { dgvCounts.Columns[0].HeaderText = value; } }
        internal string DgvColItemCount { set { dgvCounts.Columns[1].HeaderText = value; } }
        internal string DestinationPathHeader
        {
            set
            {
                m_strDestPathHeader = value;
                // Reads m_ObjViewDTO, so this setter only works after the constructor has assigned
                // it.
                lblDestinationPath.Text = value + " " + m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_strDestPath;
            }
        }
        #endregion

        #region Constructor
        internal SysFrmBackupProgress(Navigator p_ObjNavigator, ViewDTO p_ObjViewDTO, Manager p_ObjManager)
        {
            m_ObjNavigator = p_ObjNavigator;
            m_ObjViewDTO = p_ObjViewDTO;
            m_ObjManager = p_ObjManager;
            InitializeComponent();

            // A resumed backup continues from the counts and percentage of its history row.
            History l_Record = m_ObjViewDTO.m_ObjCurrentRecord;
            // The four restored counts are summed and passed to the presenter.
            int l_iOldCount = l_Record.EmailCount + l_Record.CalendarCount + l_Record.ContactCount + l_Record.DocumentCount;
            m_fIncrementVal = l_Record.IncrementVal;
            m_fPercentage = l_Record.Percentage;
            // The row order must match the row indexes 0 to 3 that Presenter_OnItemFound picks per
            // download type.
            dgvCounts.Rows.Add("Emails", l_Record.EmailCount);
            dgvCounts.Rows.Add("Calendars", l_Record.CalendarCount);
            dgvCounts.Rows.Add("Contacts", l_Record.ContactCount);
            dgvCounts.Rows.Add("Documents", l_Record.DocumentCount);
            // ProgressBar uses its default range of 0 to 100, so the value is clamped, e.g. a
            // stored 104.6 becomes 100 and -2 becomes 0.
            pbProgress.Value = Math.Min(100, Math.Max(0, (int)m_fPercentage));
            // The rate clock starts when this control is built, not when the history record was
            // first started.
            m_DtStartTime = DateTime.Now;

            m_ObjProgressPresenter = new SysFrmBackupProgressPresenter(p_ObjNavigator, p_ObjManager, this, l_iOldCount);
            RegisterEvents();
            // Called after RegisterEvents and after m_ObjViewDTO is set, because the
            // DestinationPathHeader setter depends on it.
            m_ObjProgressPresenter.ReadResources();
        }
        #endregion

        #region Private Methods
        private void RegisterEvents()
        {
            try
            {
                m_ObjProgressPresenter.OnFolderObjectFound += new SysFrmBackupProgressPresenter.FolderObjectFound(Presenter_OnFolderObjectFound);
                m_ObjProgressPresenter.OnItemFound += new SysFrmBackupProgressPresenter.ItemFound(Presenter_OnItemFound);
                m_ObjProgressPresenter.OnDownloadedFolder += new SysFrmBackupProgressPresenter.DownloadedFolder(Presenter_OnDownloadedFolder);
                m_ObjProgressPresenter.OnDownloadComplete += new SysFrmBackupProgressPresenter.DownloadComplete(Presenter_OnDownloadComplete);
                m_ObjProgressPresenter.OnDownloadingStatus += new SysFrmBackupProgressPresenter.DownloadingStatus(Presenter_OnDownloadingStatus);
                m_ObjProgressPresenter.OnChangedDestPath += new SysFrmBackupProgressPresenter.ChangedDestPath(Presenter_OnChangedDestPath);
                m_ObjNavigator.OnUpdatePerc += new Navigator.UpdatePerc(Navigator_OnUpdatePerc);
            }
            catch (Exception ex)
            {
                // If one subscription throws, the error is logged and the subscriptions after it
                // are not made.
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgress", "RegisterEvents", ex);
            }
        }

        /// <summary>
        /// The model raises its events on worker threads; controls are changed on the UI thread.
        /// </summary>
        private void RunOnUI(MethodInvoker p_Action)
        {
            try
            {
                // BeginInvoke queues the delegate and returns, so a delegate that reads fields
                // sees their values when it runs, not when it was queued.
                if (InvokeRequired)
                    BeginInvoke(p_Action);
                else
                    p_Action();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgress", "RunOnUI", ex);
            }
        }

        private void SetPercentage(float p_fPercentage)
        {
            // Only the upper bound is applied here; the lower bound is applied when the bar is
            // set.
            m_fPercentage = Math.Min(100f, p_fPercentage);
            m_ObjViewDTO.m_ObjCurrentRecord.Percentage = (int)m_fPercentage;
            RunOnUI(delegate
            {
                pbProgress.Value = Math.Max(0, (int)m_fPercentage);
                lblProgressValue.Text = ((int)m_fPercentage).ToString() + " %";
            });
        }
        #endregion

        #region Event Handlers
        private void Navigator_OnUpdatePerc(float p_PercVal)
        {
            // Share of the progress bar that one finished folder or category adds; the history
            // row keeps it for a resume.
            m_fIncrementVal = p_PercVal;
            // Stored in the record as well, so a resumed backup starts with the same step.
            m_ObjViewDTO.m_ObjCurrentRecord.IncrementVal = p_PercVal;
        }

        private void Presenter_OnFolderObjectFound(object p_FolderObj)
        {
            RunOnUI(delegate { lblCurrentFolderValue.Text = Convert.ToString(p_FolderObj); });
        }

        private void Presenter_OnItemFound(object p_ItemObj)
        {
            // A payload that is not an EntryFound is ignored.
            EntryFound l_Entry = p_ItemObj as EntryFound;
            if (l_Entry == null)
                return;
            History l_Record = m_ObjViewDTO.m_ObjCurrentRecord;
            int l_iRow;
            switch (l_Entry.m_enmDownloadType)
            {
                // Each category count is assigned the entry's count, not added to it, and the
                // switch also picks the matching grid row.
                case DOWNLOAD_TYPE.EMAIL: l_Record.EmailCount = l_Entry.m_iEntryCnt; l_iRow = 0; break;
                case DOWNLOAD_TYPE.CALENDER: l_Record.CalendarCount = l_Entry.m_iEntryCnt; l_iRow = 1; break;
                case DOWNLOAD_TYPE.CONTACT: l_Record.ContactCount = l_Entry.m_iEntryCnt; l_iRow = 2; break;
                case DOWNLOAD_TYPE.DOCUMENT: l_Record.DocumentCount = l_Entry.m_iEntryCnt; l_iRow = 3; break;
                // An unknown download type changes neither the record nor the grid.
                default: return;
            }
            // The total is summed on the calling thread before marshalling and includes every
            // category, restored counts too.
            int l_iTotal = l_Record.EmailCount + l_Record.CalendarCount + l_Record.ContactCount + l_Record.DocumentCount;
            RunOnUI(delegate
            {
                dgvCounts.Rows[l_iRow].Cells[1].Value = l_Entry.m_iEntryCnt;
                lblRateValue.Text = m_ObjProgressPresenter.CalculateRate(m_DtStartTime, l_iTotal);
            });
        }

        private void Presenter_OnDownloadedFolder()
        {
            // Adds one increment per finished folder, e.g. 37.5 + 12.5 gives 50, and 95 + 10 is
            // capped at 100.
            SetPercentage(m_fPercentage + m_fIncrementVal);
        }

        private void Presenter_OnDownloadComplete(DataTable p_objDataTable)
        {
            // The bar is set to 100 on completion, whatever the increments had added up to.
            SetPercentage(100);
            RunOnUI(delegate
            {
                // Disabling pause stops any further pause or resume after the backup has finished.
                btnPause.Enabled = false;
                lblCurrentFolderValue.Text = string.Empty;
                string l_strMessage = "Backup completed.";
                // Each row of the table counts as one file that was renamed, and the note is added
                // only when there is at least one row.
                if (p_objDataTable != null && p_objDataTable.Rows.Count > 0)
                    l_strMessage += " " + p_objDataTable.Rows.Count.ToString() + " file name(s) were changed to be valid on disk.";
                Messages.ShowAlert(AppSettings.ProductTitle, l_strMessage, Messages.Choice.OK, Messages.IconType.INFORMATION);
            });
        }

        private void Presenter_OnDownloadingStatus(string p_status)
        {
            RunOnUI(delegate { lblStatus.Text = p_status; });
        }

        private void Presenter_OnChangedDestPath(string p_strChangedDestPath)
        {
            // Uses the header stored by DestinationPathHeader; before that setter runs, the header
            // is empty.
            RunOnUI(delegate { lblDestinationPath.Text = m_strDestPathHeader + " " + p_strChangedDestPath; });
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            try
            {
                if (!m_bIsPaused)
                {
                    // The presenter is paused first, then the button and status show the paused
                    // state.
                    m_ObjProgressPresenter.PauseDownloading(true);
                    m_bIsPaused = true;
                    btnPause.Text = "Resume";
                    lblStatus.Text = Common.Common.DOWNLOAD_PAUSE;
                    return;
                }

                // A resume goes on only when the demo/quota check lets it.
                Constants.IsResume = true;
                if (ECheckQouta != null)
                {
                    // The handler is expected to set Constants.IsContinue, which is read right
                    // after it returns.
                    ECheckQouta();
                    if (!Constants.IsContinue)
                        return;
                }
                m_ObjProgressPresenter.PauseDownloading(false);
                m_bIsPaused = false;
                // Brings back the localized pause text kept by BtnPauseText.
                btnPause.Text = m_strPauseText;
                lblStatus.Text = Common.Common.DOWNLOAD_STARTED;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmBackupProgress", "btnPause_Click", ex);
            }
        }
        #endregion
    }
}
