using System;
using System.Windows.Forms;
using log4net;

namespace GMailBackup.Controlls
{
    /// <summary>
    /// The older flow's history: every backup run of the database; Cancel raises CancelHistoryReport.
    /// </summary>
    public partial class History : UserControl
    {
        private static readonly ILog m_objLogManager = LogManager.GetLogger("History");
        internal delegate void OnLoadReportHistory();
        internal static event OnLoadReportHistory LoadReportHistory;
        internal delegate void OnBackupResumeStart();
        internal static event OnBackupResumeStart BackupResumeStart;
        internal delegate void OnCancelHistoryReport();
        internal static event OnCancelHistoryReport CancelHistoryReport;

        public History()
        {
            InitializeComponent();
            try
            {
                dataGridViewHistory.DataSource = new BusinessAccessLayer().allBackupHistory();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("History:History--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }
    }
}
