/*
 * Lets the user pick whose mail is backed up and passes the choice to subscribers when OK is
 * pressed. The three radio buttons share one handler that enables only the inputs of the chosen
 * mode. OK checks only those inputs, then raises all three events in a fixed order, the checked
 * button first, then the user name and password, then the CSV path. The unused boxes' text goes
 * along as well. The modal dialog closes only after every handler has returned without error.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GMailBackup.Common;
using log4net;
using PrinoVex.Gadgets;

namespace GMailBackup.Dialog
{
    /// <summary>
    /// Google Apps edition: chooses whose mail is backed up, one user with password, the users of a
    /// CSV file or all users of the domain, and hands the choice to the main form through its events
    /// when OK is pressed.
    /// </summary>
    public partial class AdminCredentials : Form
    {
        private static readonly ILog m_objLogManager = LogManager.GetLogger("AdminCredentials");

        public delegate void GetCSVFileName(string p_strCSVFilePath);
        public delegate void GetUserImportRadioButtonFileName(RadioButton p_ImportRadioButton);
        public delegate void GetUserNameAndPassWord(string p_strUserName, string p_strUserPassword);
        public event GetCSVFileName OnGetCSVPath;
        public event GetUserImportRadioButtonFileName OnGetImportRadioButton;
        public event GetUserNameAndPassWord OnGetUserNameAndPassWord;

        public AdminCredentials()
        {
            InitializeComponent();
            // Runs the handler once so the enabled boxes match the radio button the designer
            // checks by default.
            rbtnUsers_CheckedChanged(null, EventArgs.Empty);
        }

        private void rbtnUsers_CheckedChanged(object sender, EventArgs e)
        {
            // A switch fires CheckedChanged for both the old and the new button, so this runs
            // twice, which is harmless because it recomputes everything from the Checked values.
            txtUserName.Enabled = txtPassword.Enabled = rbtnSingleUser.Checked;
            txtCSVPath.Enabled = btnBrowse.Enabled = rbtnCSV.Checked;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog objDialog = new OpenFileDialog { Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*" })
            {
                if (objDialog.ShowDialog(this) == DialogResult.OK)
                    txtCSVPath.Text = objDialog.FileName;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The user name is trimmed but the password is not, so a password of only spaces
                // passes.
                if (rbtnSingleUser.Checked && (txtUserName.Text.Trim() == "" || txtPassword.Text == ""))
                {
                    Util.ShowAlert(Constants.CAPTION, Constants.ENTER_MANDATORY_FEILDS_MSG);
                    return;
                }
                // File.Exists is false for an empty or invalid path, so an empty box also fails
                // here.
                if (rbtnCSV.Checked && !File.Exists(txtCSVPath.Text))
                {
                    Util.ShowAlert(Constants.CAPTION, "Select an existing CSV file of users.");
                    return;
                }
                // All Users is taken when neither of the other two is checked.
                RadioButton objChecked = rbtnSingleUser.Checked ? rbtnSingleUser : rbtnCSV.Checked ? rbtnCSV : rbtnAllUsers;
                OnGetImportRadioButton?.Invoke(objChecked);
                OnGetUserNameAndPassWord?.Invoke(txtUserName.Text.Trim(), txtPassword.Text);
                OnGetCSVPath?.Invoke(txtCSVPath.Text);
                // Reached only when no handler threw; an exception skips this, so the dialog stays
                // open and the error is only logged.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("AdminCredentials:btnOk_Click--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }
    }
}
