/*
 * Lists every backup run from BusinessAccessLayer in a read-only grid and acts on the selected row
 * through static events that the host subscribes to. The selected run is found through the row's
 * bound DataRowView, and 0 stands for no selection. Report puts the run's id and user name into
 * ObjectHolder before raising its event, so the report screen can read them there.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GMailBackup.Common;
using log4net;

namespace GMailBackup.Controlls
{
    /// <summary>
    /// The older flow's history: every backup run of the database. Report shows the chosen run's
    /// report (LoadReportHistory), Resume goes on with it (BackupResumeStart, then the progress
    /// screen through BusinessAccessLayer.resumeBackup); Cancel raises CancelHistoryReport.
    /// </summary>
    public partial class History : UserControl
    {
        private static readonly ILog m_objLogManager = LogManager.GetLogger("History");
        internal delegate void OnLoadReportHistory();
        /// <summary>
        /// The events are static, so one subscription serves every History instance, and a handler
        /// stays attached after a control is gone.
        /// </summary>
        internal static event OnLoadReportHistory LoadReportHistory;
        internal delegate void OnBackupResumeStart();
        internal static event OnBackupResumeStart BackupResumeStart;
        internal delegate void OnCancelHistoryReport();
        internal static event OnCancelHistoryReport CancelHistoryReport;
        private readonly BusinessAccessLayer m_objBAL = new BusinessAccessLayer();

        public History()
        {
            InitializeComponent();
            try
            {
                // If loading fails, the grid stays empty and the error is only logged.
                dataGridViewHistory.DataSource = m_objBAL.allBackupHistory();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("History:History--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        /// <summary>The BACKUPID of the chosen run, 0 when none is chosen.</summary>
        private int SelectedRun()
        {
            // CurrentRow is null for an empty grid, and the cast yields null for rows not bound to
            // a DataRowView; both give 0.
            DataRowView l_objRun = dataGridViewHistory.CurrentRow == null ? null : dataGridViewHistory.CurrentRow.DataBoundItem as DataRowView;
            return l_objRun == null ? 0 : Convert.ToInt32(l_objRun["BACKUPID"]);
        }

        private void btnReport_Click(object sender, EventArgs e)
        {
            try
            {
                ObjectHolder.BACKUPID = SelectedRun();
                // With no run chosen, id 0 finds no log rows, so Rows[0] throws into the catch and
                // no report opens, although BACKUPID is already set.
                ObjectHolder.USERNAME = Convert.ToString(m_objBAL.getCurrentBackupLogDetail(ObjectHolder.BACKUPID.ToString()).Rows[0]["USERNAME"]);
                LoadReportHistory?.Invoke();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("History:btnReport_Click--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        private void btnResume_Click(object sender, EventArgs e)
        {
            try
            {
                // resumeBackup runs first; if it throws, BackupResumeStart is not raised.
                m_objBAL.resumeBackup(SelectedRun());
                BackupResumeStart?.Invoke();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("History:btnResume_Click--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }
    }
}
