using System;
using System.Windows.Forms;
using GMailBackup.Common;
using PrinoVex.Gadgets;

namespace GMailBackup.Dialog
{
    /// <summary>
    /// Gmail edition: asks for the account and its password and hands them to the main form
    /// through OnGetUserNameAndPassWord when OK is pressed.
    /// </summary>
    public partial class SinleUserCredentials : Form
    {
        public delegate void GetUserNameAndPassWord(string p_strUserName, string p_strUserPassword);
        public event GetUserNameAndPassWord OnGetUserNameAndPassWord;

        public SinleUserCredentials()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (txtUserName.Text.Trim() == "" || txtPassword.Text == "")
            {
                Util.ShowAlert(Constants.CAPTION, Constants.ENTER_MANDATORY_FEILDS_MSG);
                return;
            }
            OnGetUserNameAndPassWord?.Invoke(txtUserName.Text.Trim(), txtPassword.Text);
            DialogResult = DialogResult.OK;
        }
    }
}
