/*
 * The profile rows are read once into m_objProfiles, and the combo items are added in the same
 * order, so a combo index is also a row index. Start hands that row to ExportManager after raising
 * BackupStart.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GMailBackup.Common;
using log4net;
using PrinoVex.Gadgets;

namespace GMailBackup.Controlls
{
    /// <summary>
    /// The older flow's backup screen: the saved profiles, the newest chosen. Start raises
    /// BackupStart and backs the chosen profile up through ExportManager; Cancel raises CancelReport.
    /// </summary>
    public partial class Backup : UserControl
    {
        private static readonly ILog m_objLogManager = LogManager.GetLogger("Backup");
        internal delegate void OnCancelReport();
        internal static event OnCancelReport CancelReport;
        internal delegate void OnBackupStart();
        internal static event OnBackupStart BackupStart;
        private DataTable m_objProfiles;

        public Backup()
        {
            InitializeComponent();
            try
            {
                m_objProfiles = new BusinessAccessLayer().allProfileDetail().Tables[0];
                foreach (DataRow l_objRow in m_objProfiles.Rows)
                    cmbProfile.Items.Add(l_objRow["PROFILENAME"] + " (" + l_objRow["USERNAME"] + ")");
                // With no profiles this is -1, so nothing is chosen and Start only shows the
                // alert.
                cmbProfile.SelectedIndex = cmbProfile.Items.Count - 1;
            }
            catch (Exception ex)
            {
                // If the profiles cannot be read, the list stays empty and Start then only shows
                // the alert.
                m_objLogManager.Error("Backup:Backup--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            if (cmbProfile.SelectedIndex < 0)
            {
                Util.ShowAlert(Constants.PRODUCTNAME, Constants.MSGENTERALLPROFILEDETAIL);
                return;
            }
            // BackupStart is raised before the export begins, so its listeners act first.
            BackupStart?.Invoke();
            ExportManager.Export(m_objProfiles.Rows[cmbProfile.SelectedIndex]);
        }
    }
}
