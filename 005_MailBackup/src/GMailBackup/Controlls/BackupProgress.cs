using System.Windows.Forms;

namespace GMailBackup.Controlls
{
    /// <summary>
    /// The older flow's progress screen; LoginFailedEvent tells the main form a profile's login
    /// failed, Cancel raises CancelDownload.
    /// </summary>
    public partial class BackupProgress : UserControl
    {
        internal delegate void OnLoginFailed();
        internal static event OnLoginFailed LoginFailedEvent;
        internal delegate void OnCancelDownload();
        internal event OnCancelDownload CancelDownload;

        public BackupProgress()
        {
            InitializeComponent();
        }
    }
}
