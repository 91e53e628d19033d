/*
 * Signs a user in to a mail account and sets the interface language. A click copies the user name,
 * password and remember-me choice off the controls and hands them to a background worker, which
 * calls SysFrmLoginInfoPresenter.ValidateUser. While it runs, the presenter can report progress;
 * the UI thread answers through the presenter's m_Proceed and its reset event. On success the user
 * name goes into the current record and the backup options view is loaded, unless
 * CheckRecentHistory handles it. Each language combo entry maps to a code by position, and folder
 * lists found by the presenter are passed on to this view's own subscribers.
 */
using MailBackup.Common;
using MailBackup.Model;
using MailBackup.Presenter;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MailBackup.View
{
    /// <summary>
    /// Login screen: user name, password, remember-me and language; the sign-in runs on a
    /// background worker through SysFrmLoginInfoPresenter.
    /// </summary>
    public partial class SysFrmLoginInfo : UserControl
    {
        #region Class Members
        private Navigator m_ObjNavigator;
        private ViewDTO m_ObjViewDTO;
        private Manager m_ObjManager;
        private SysFrmLoginInfoPresenter m_ObjLoginPresenter;
        private BackgroundWorker m_ObjLoginWorker;
        /// <summary>
        /// Set while Load fills the controls. Setting cmbLanguage.SelectedItem raises
        /// SelectedIndexChanged, and this flag stops that handler from overwriting
        /// AppSettings.AppLanguage or reloading the texts a second time.
        /// </summary>
        private bool m_bLoading;

        internal delegate void FolderList(Hashtable p_ObjFolderList);
        /// <summary>
        /// Raised again for this view's subscribers whenever the presenter reports a folder list.
        /// </summary>
        internal event FolderList OnFolderListFound;
        /// <summary>
        /// Has the same signature as ShowLoginError, so Invoke can call that method again on the UI
        /// thread.
        /// </summary>
        private delegate void ShowError(string p_strError);

        /// <summary>
        /// Language names as GetComboBoxText returns them, with the codes the presenter switches on.
        /// </summary>
        private static readonly string[,] m_Languages = {
            { "English", "en-US" }, { "français", "fr" }, { "Deutsch", "de-De" }, { "português", "pt-PT" },
            { "español", "es-ES" }, { "italiano", "it" }, { "русский", "ru" }, { "Netherlands", "nl" },
            { "Indonesia", "id" }, { "日本の", "ja" }, { "中文", "zh-CN" } };
        #endregion

        #region Texts set by the presenter
        /// <summary>
        /// Write-only setters the presenter uses to put translated texts on the controls after a
        /// language change.
        /// </summary>
        internal string Lbl_LoginHeaderText { set { lblLoginHeader.Text = value; } }
        internal string Lbl_UserNameText { set { lblUserName.Text = value; } }
        internal string Lbl_PasswordText { set { lblPassword.Text = value; } }
        internal string Ckb_RememberCredentialText { set { chkRememberCredential.Text = value; } }
        internal string BtnLoginText { set { btnLogin.Text = value; } }
        internal string LblSelectLanguage { set { lblSelectLanguage.Text = value; } }
        internal string LblSingleUser { set { lblSingleUser.Text = value; } }
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run before the items are added, because it creates cmbLanguage.
        /// The presenter is built last and receives this view, so it can reach the controls and the
        /// text setters.
        /// </summary>
        internal SysFrmLoginInfo(Navigator p_ObjNavigator, ViewDTO p_ObjViewDTO, Manager p_ObjManager)
        {
            m_ObjNavigator = p_ObjNavigator;
            m_ObjViewDTO = p_ObjViewDTO;
            m_ObjManager = p_ObjManager;
            InitializeComponent();
            // Items are added in the row order of m_Languages, so a combo index is also a row
            // index: index 2, "Deutsch", gives the code "de-De".
            for (int i = 0; i < m_Languages.GetLength(0); i++)
                cmbLanguage.Items.Add(m_Languages[i, 0]);
            m_ObjLoginPresenter = new SysFrmLoginInfoPresenter(p_ObjNavigator, p_ObjManager, this, p_ObjViewDTO);
            m_ObjLoginPresenter.OnFolderList += new SysFrmLoginInfoPresenter.FolderList(LoginPresenter_OnFolderList);
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Shows a sign-in error; may be called from the login worker thread.
        /// </summary>
        internal void ShowLoginError(string p_strError)
        {
            try
            {
                // Through the view: the hidden label has no window of its own to invoke on.
                if (InvokeRequired)
                {
                    // Invoke blocks the worker until the UI thread has run this method again;
                    // there InvokeRequired is false and the label is set.
                    Invoke(new ShowError(ShowLoginError), new object[] { p_strError });
                    return;
                }
                lblError.Text = p_strError;
                lblError.Visible = true;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfo", "ShowLoginError", ex);
            }
        }
        #endregion

        #region Event Handlers
        private void SysFrmLoginInfo_Load(object sender, EventArgs e)
        {
            m_bLoading = true;
            try
            {
                // The single-user line is shown only for the SingleUserGoogleApps product.
                lblSingleUser.Visible = Constants.ProductName == Product.SingleUserGoogleApps;
                // The language may come from a marker file that GetComboBoxText reads (gr.txt, ...):
                // the texts of this screen and the toolbar are read after it, and the choice saved.
                cmbLanguage.SelectedItem = m_ObjLoginPresenter.GetComboBoxText();
                m_ObjLoginPresenter.ChangeResourceFile();

                // Remembered credentials are stored encrypted in the Login table.
                List<string> l_LstUserPass = m_ObjLoginPresenter.GetUserNamePass();
                // Only a list of exactly two entries, user name then password, is used. Anything
                // else leaves the fields empty and the box unchecked.
                if (l_LstUserPass != null && l_LstUserPass.Count == 2)
                {
                    txtUserName.Text = StringCipher.Decrypt(l_LstUserPass[0], "Password");
                    txtPassword.Text = StringCipher.Decrypt(l_LstUserPass[1], "Password");
                    chkRememberCredential.Checked = true;
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfo", "SysFrmLoginInfo_Load", ex);
            }
            // Cleared outside the try, so a failed load still lets later language changes through.
            m_bLoading = false;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            try
            {
                // A second click or Enter press while a sign-in is running is ignored.
                if (m_ObjLoginWorker != null && m_ObjLoginWorker.IsBusy)
                    return;
                lblError.Visible = false;
                btnLogin.Enabled = false;
                Constants.IsLogOut = false;
                // The DTO gets the password and the remember flag here. Its user name is filled in
                // by ValidateUser, and RunWorkerCompleted reads it from there.
                m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strPassword = txtPassword.Text;
                m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_bRememberCred = chkRememberCredential.Checked;

                m_ObjLoginWorker = new BackgroundWorker();
                m_ObjLoginWorker.WorkerReportsProgress = true;
                m_ObjLoginWorker.DoWork += new DoWorkEventHandler(LoginWorker_DoWork);
                m_ObjLoginWorker.ProgressChanged += new ProgressChangedEventHandler(LoginWorker_ProgressChanged);
                m_ObjLoginWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoginWorker_RunWorkerCompleted);
                // Values are read from the controls now, on the UI thread, and passed as an array,
                // because DoWork runs on another thread. The user name is trimmed; the password is
                // not.
                m_ObjLoginWorker.RunWorkerAsync(new object[] { txtUserName.Text.Trim(), txtPassword.Text, chkRememberCredential.Checked });
            }
            catch (Exception ex)
            {
                // The button is enabled again here only if starting the worker failed; otherwise
                // RunWorkerCompleted enables it.
                btnLogin.Enabled = true;
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfo", "btnLogin_Click", ex);
            }
        }

        private void LoginWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            object[] l_Args = (object[])e.Argument;
            object l_Worker = sender;
            // The worker is passed by ref so the presenter can report progress through it. An
            // exception thrown here reaches RunWorkerCompleted as e.Error, and the bool result
            // becomes e.Result.
            e.Result = m_ObjLoginPresenter.ValidateUser((string)l_Args[0], (string)l_Args[1], (bool)l_Args[2], ref l_Worker);
        }

        /// <summary>
        /// 1: the Google data needs a sign-in in the browser, ask to proceed; 2: access was denied.
        /// The presenter waits on its event until it is set here.
        /// </summary>
        private void LoginWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // The worker is created on the UI thread, so ProgressChanged is raised there and
                // can show message boxes.
                if (e.ProgressPercentage == 1)
                {
                    // m_Proceed is written before the event is set, so the worker reads the answer
                    // once it wakes.
                    m_ObjLoginPresenter.m_Proceed = DialogResult.Yes == Messages.ShowAlert(AppSettings.ProductTitle,
                        "To back up calendars, contacts and documents, allow access to your Google account in the browser. Continue?",
                        Messages.Choice.YESNO, Messages.IconType.QUESTION);
                }
                else if (e.ProgressPercentage == 2)
                {
                    Messages.ShowAlert(AppSettings.ProductTitle, "Access to the Google account was denied.", Messages.Choice.OK, Messages.IconType.ERROR);
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfo", "LoginWorker_ProgressChanged", ex);
            }
            finally
            {
                // Placed in finally so the waiting worker is released whatever the dialog does,
                // and for any progress value.
                if (m_ObjLoginPresenter.m_ManResetEve != null)
                    m_ObjLoginPresenter.m_ManResetEve.Set();
            }
        }

        private void LoginWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Runs first, so every path below, whether an error or a failed sign-in, leaves
                // the button usable.
                btnLogin.Enabled = true;
                if (e.Error != null)
                {
                    MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfo", "LoginWorker_RunWorkerCompleted", e.Error);
                    // Returning here also avoids reading e.Result, which throws when Error is set.
                    return;
                }
                if ((bool)e.Result)
                {
                    // The user name with its domain, as ValidateUser stored it.
                    string l_strUserName = m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName;
                    m_ObjViewDTO.m_ObjCurrentRecord.UserName = l_strUserName;
                    // When CheckRecentHistory returns false, the backup options view is loaded
                    // from here.
                    if (!m_ObjLoginPresenter.CheckRecentHistory(l_strUserName, m_ObjViewDTO))
                        m_ObjLoginPresenter.LoadBackupOptionView();
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfo", "LoginWorker_RunWorkerCompleted", ex);
            }
        }

        private void LoginPresenter_OnFolderList(Hashtable p_ObjFolderList)
        {
            try
            {
                // The null check covers a view that has no subscribers.
                if (OnFolderListFound != null)
                    OnFolderListFound(p_ObjFolderList);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfo", "LoginPresenter_OnFolderList", ex);
            }
        }

        private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Also skips a selection of -1, which has no row in m_Languages.
                if (m_bLoading || cmbLanguage.SelectedIndex < 0)
                    return;
                AppSettings.AppLanguage = m_Languages[cmbLanguage.SelectedIndex, 1];
                // Reloads this screen's texts for the new language through the presenter.
                m_ObjLoginPresenter.ChangeResourceFile();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfo", "cmbLanguage_SelectedIndexChanged", ex);
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the password box goes through the same handler, including its busy check.
            if (e.KeyCode == Keys.Enter)
                btnLogin_Click(sender, e);
        }

        /// <summary>
        /// The three note links open two Google help pages and the product website taken from
        /// AppSettings.
        /// </summary>
        private void lnkLbl_auth_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UtilityFunctions.OpenLink("https://support.google.com/accounts/answer/185833");
        }

        private void lnkLbl_Apps_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UtilityFunctions.OpenLink("https://support.google.com/mail/answer/7126229");
        }

        private void linkLabel_Policy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UtilityFunctions.OpenLink(AppSettings.ProductWebsite);
        }
        #endregion
    }
}
