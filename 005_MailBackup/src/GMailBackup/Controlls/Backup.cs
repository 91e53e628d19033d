using System.Windows.Forms;

namespace GMailBackup.Controlls
{
    /// <summary>
    /// The older flow's backup screen; BackupStart tells the main form a profile backup began,
    /// Cancel raises CancelReport.
    /// </summary>
    public partial class Backup : UserControl
    {
        internal delegate void OnCancelReport();
        internal static event OnCancelReport CancelReport;
        internal delegate void OnBackupStart();
        internal static event OnBackupStart BackupStart;

        public Backup()
        {
            InitializeComponent();
        }
    }
}
