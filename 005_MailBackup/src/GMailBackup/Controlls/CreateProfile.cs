using System;
using System.Data;
using System.Windows.Forms;
using GMailBackup.Common;
using log4net;
using PrinoVex.Gadgets;

namespace GMailBackup.Controlls
{
    /// <summary>
    /// The older flow's profile form (RUN_OLDER_CODE "Single User BackUp"): name, account, password,
    /// SSL and backup folder. FrmMain opens it to create a profile or, with Update shown, to edit one;
    /// Cancel raises Cancel or, while editing, CancelUpdate. A created profile, or Backup, raises
    /// ShowBackup (the backup screen); LoadReport asks for the report of a finished run.
    /// </summary>
    public partial class CreateProfile : UserControl
    {
        private static readonly ILog m_objLogManager = LogManager.GetLogger("CreateProfile");
        internal delegate void OnCancel();
        internal event OnCancel Cancel;
        internal delegate void OnCancelUpdate();
        internal event OnCancelUpdate CancelUpdate;
        internal delegate void OnLoadReport();
        internal static event OnLoadReport LoadReport;
        internal delegate void OnShowBackup();
        internal event OnShowBackup ShowBackup;
        private readonly BusinessAccessLayer m_objBAL = new BusinessAccessLayer();

        public CreateProfile()
        {
            InitializeComponent();
        }

        /// <summary>Shows the report of the run that ObjectHolder.BACKUPID names.</summary>
        internal static void ShowReport()
        {
            LoadReport?.Invoke();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (btnUpdateProfile.Visible)
                CancelUpdate?.Invoke();
            else
                Cancel?.Invoke();
        }

        /// <summary>Stores the profile (the demo version keeps at most DEMOPROFILECOUNT), then shows the backup screen.</summary>
        private void btnCreateProfile_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable l_objProfiles = m_objBAL.allProfileDetail().Tables[0];
                if (!Util.IsFullVersion() && l_objProfiles.Rows.Count >= Constants.DEMOPROFILECOUNT)
                    Util.ShowAlert(Constants.PRODUCTNAME, Constants.MSGDEMOPROFILE + Constants.DEMOPROFILECOUNT + " profiles.");
                else if (IsValid(l_objProfiles, 0) && m_objBAL.createProfile(txtProfileName.Text.Trim(), txtMailId.Text.Trim(), txtPassword.Text, checkBoxSSL.Checked, txtBackupFolder.Text.Trim()))
                {
                    Util.ShowAlert(Constants.PRODUCTNAME, Constants.MSGPROFILECREATEDSUCCESSFULLY);
                    ShowBackup?.Invoke();
                }
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("CreateProfile:btnCreateProfile_Click--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        /// <summary>Stores the changes of the profile ObjectHolder.PROFILEID names, then goes back to the list.</summary>
        private void btnUpdateProfile_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsValid(m_objBAL.allProfileDetail().Tables[0], ObjectHolder.PROFILEID)
                    && m_objBAL.updateProfile(ObjectHolder.PROFILEID, txtProfileName.Text.Trim(), txtPassword.Text, checkBoxSSL.Checked, txtBackupFolder.Text.Trim()))
                {
                    Util.ShowAlert(Constants.PRODUCTNAME, Constants.MSGPROFILEUPDATESUCCESSFULLY);
                    CancelUpdate?.Invoke();
                }
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("CreateProfile:btnUpdateProfile_Click--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            ShowBackup?.Invoke();
        }

        /// <summary>
        /// Every field filled in (an empty one gets its message), name and folder within 255
        /// characters, and no profile but p_intProfileId of the same name; else says what is wrong.
        /// </summary>
        private bool IsValid(DataTable p_objProfiles, int p_intProfileId)
        {
            string l_strMessage = txtProfileName.Text.Trim() == "" ? Constants.MSGENTERALLPROFILEDETAIL
                : txtMailId.Text.Trim() == "" ? Constants.MSGENTERUNAME
                : txtPassword.Text == "" ? Constants.MSGENTERPWD
                : txtBackupFolder.Text.Trim() == "" ? Constants.MSGENTERALLPROFILEDETAIL
                : txtProfileName.Text.Trim().Length > 255 ? Constants.MSG_PROFILE_MUST_LESSTHAN_255C
                : txtBackupFolder.Text.Trim().Length > 255 ? Constants.MSG_FOLDER_MUST_LESSTHAN_255C : null;
            foreach (DataRow l_objRow in p_objProfiles.Rows)
                if (l_strMessage == null && Convert.ToInt32(l_objRow["PROFILEID"]) != p_intProfileId
                    && string.Equals(Convert.ToString(l_objRow["PROFILENAME"]), txtProfileName.Text.Trim(), StringComparison.OrdinalIgnoreCase))
                    l_strMessage = Constants.MSGALREADYEXIST;
            if (l_strMessage != null)
                Util.ShowAlert(Constants.PRODUCTNAME, l_strMessage);
            return l_strMessage == null;
        }
    }
}
