using System;
using System.Windows.Forms;

namespace GMailBackup.Controlls
{
    /// <summary>
    /// The older flow's profile form (RUN_OLDER_CODE "Single User BackUp"): name, account, password,
    /// SSL and backup folder. FrmMain opens it to create a profile or, with Update shown, to edit one;
    /// Cancel raises Cancel or, while editing, CancelUpdate.
    /// </summary>
    public partial class CreateProfile : UserControl
    {
        internal delegate void OnCancel();
        internal event OnCancel Cancel;
        internal delegate void OnCancelUpdate();
        internal event OnCancelUpdate CancelUpdate;
        internal delegate void OnLoadReport();
        internal static event OnLoadReport LoadReport;

        public CreateProfile()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (btnUpdateProfile.Visible)
                CancelUpdate?.Invoke();
            else
                Cancel?.Invoke();
        }
    }
}
