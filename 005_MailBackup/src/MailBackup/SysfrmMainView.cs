/*
 * Builds the application's one Manager and one Navigator, gives both to the presenter, and then
 * reacts to what the Navigator raises instead of switching screens itself. Views arrive through
 * OnUpdateUI, are moved onto the UI thread, and are either shown modally or made the only control
 * in pnlContent. The user name label also holds the login state: non-empty text means logged in,
 * and that decides which toolstrip buttons are visible and where Home leads. Logout and closing
 * follow one rule: while Constants.IsExporting is set the user must confirm, and both then set
 * Constants.IsLogOut and save the recent history before anything else.
 */
using MailBackup.Common;
using MailBackup.Presenter;
using System;
using System.Windows.Forms;

namespace MailBackup
{
    /// <summary>
    /// Main window of Mail Backup: a toolstrip above a panel that hosts the screen the Navigator
    /// hands over; dialogs (About, Throttling) are shown modally.
    /// </summary>
    public partial class SysfrmMainView : Form
    {
        #region Class Members
        /// <summary>
        /// Created once in the constructor and passed to every navigation, so all screens work on
        /// the same Manager.
        /// </summary>
        private Manager m_ObjManager;
        private Navigator m_ObjNavigator;
        private SysFrmMainViewPresenter m_ObjPresenter;
        #endregion

        #region Toolstrip Texts
        /// <summary>
        /// Write-only setters that change only the caption of a toolstrip item; layout and click
        /// handlers stay as InitializeComponent set them.
        /// </summary>
        internal string ToolStripBtnAboutUsText { set { tsBtnAboutUs.Text = value; } }
        internal string ToolStripBtnBackupText { set { tsBtnBackup.Text = value; } }
        internal string ToolStripBtnBuyText { set { tsBtnActivate.Text = value; } }
        internal string ToolStripBtnHelpText { set { tsBtnHelp.Text = value; } }
        internal string ToolStripBtnLogoutText { set { tsBtnLogout.Text = value; } }
        internal string ToolStripBtnPrefText { set { tsBtnPref.Text = value; } }
        internal string ToolStripBtnSupportText { set { tsBtnSupport.Text = value; } }
        internal string ToolStripBtnHomeText { set { tsBtnHome.Text = value; } }
        internal string ToolStripBuyText { set { tsBtnBuy.Text = value; } }
        #endregion

        #region Constructor
        public SysfrmMainView()
        {
            InitializeComponent();
            // Any failure below is only logged, so the window is still created with some of these
            // steps undone, for example without the Navigator handlers attached.
            try
            {
                m_ObjManager = new Manager();
                m_ObjNavigator = new Navigator();
                m_ObjPresenter = new SysFrmMainViewPresenter(this, m_ObjNavigator, m_ObjManager);

                // Settings first, then the shared resource manager, then the texts that use both.
                m_ObjPresenter.ReadAppSetting();
                m_ObjPresenter.Init();
                m_ObjPresenter.ReadResources();
                this.Text = AppSettings.ProductTitle;

                // Attached before the first NavigateToView call below, so a view change raised by
                // that call already reaches this form.
                m_ObjNavigator.OnUpdateUI += new Navigator.updateUI(Navigator_OnUpdateUI);
                m_ObjNavigator.OnUpdateUserName += new Navigator.UpdateUserName(Navigator_OnUpdateUserName);
                m_ObjNavigator.OnChangeResourceFile += new Navigator.ChangeResourceFile(Navigator_OnChangeResourceFile);

                // Backup and Logout stay hidden until a non-empty user name arrives through
                // OnUpdateUserName.
                SetLoggedIn(false);
                m_ObjNavigator.NavigateToView(ViewNames.SysFrmLoginInfo, m_ObjManager);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysfrmMainView", "SysfrmMainView", ex);
            }
        }
        #endregion

        #region Navigator Events
        /// <summary>
        /// Forms are shown as dialogs; any other control replaces the hosted screen.
        /// </summary>
        private void Navigator_OnUpdateUI(ViewNames p_View, object p_Obj)
        {
            try
            {
                // The Navigator may raise this from a worker thread; BeginInvoke queues the same
                // call on the UI thread and returns at once without waiting for it to run.
                if (InvokeRequired)
                {
                    BeginInvoke(new Navigator.updateUI(Navigator_OnUpdateUI), new object[] { p_View, p_Obj });
                    return;
                }
                // Form is tested first because every Form is also a Control; in the other order a
                // dialog would be docked into the panel. ShowDialog(this) blocks this handler
                // until the dialog closes.
                if (p_Obj is Form)
                {
                    ((Form)p_Obj).ShowDialog(this);
                }
                else if (p_Obj is Control)
                {
                    // Controls.Clear removes the previous view without disposing it; SuspendLayout
                    // and ResumeLayout keep the panel from laying out between the removal and the
                    // add.
                    Control l_View = (Control)p_Obj;
                    pnlContent.SuspendLayout();
                    pnlContent.Controls.Clear();
                    l_View.Dock = DockStyle.Fill;
                    pnlContent.Controls.Add(l_View);
                    pnlContent.ResumeLayout();
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysfrmMainView", "Navigator_OnUpdateUI", ex);
            }
        }

        private void Navigator_OnUpdateUserName(string p_UserName)
        {
            // The same thread hop as in Navigator_OnUpdateUI, because the label may only be
            // changed on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Navigator.UpdateUserName(Navigator_OnUpdateUserName), new object[] { p_UserName });
                return;
            }
            // The label text is the login state that IsLoggedIn reads; null or empty counts as
            // logged out and hides Backup and Logout again.
            tsLblUserName.Text = p_UserName;
            SetLoggedIn(!string.IsNullOrEmpty(p_UserName));
        }

        private void Navigator_OnChangeResourceFile()
        {
            // Rereads the texts after the Navigator reports a changed resource file.
            m_ObjPresenter.ReadResources();
        }
        #endregion

        #region Toolstrip Handlers
        private void tsBtnHome_Click(object sender, EventArgs e)
        {
            // Logged in, Home is the history screen; otherwise the login screen.
            m_ObjNavigator.NavigateToView(IsLoggedIn() ? ViewNames.SysFrmBackupHistory : ViewNames.SysFrmLoginInfo, m_ObjManager);
        }

        private void tsBtnBackup_Click(object sender, EventArgs e)
        {
            // A click while logged out does nothing; the button is hidden then in any case.
            if (IsLoggedIn())
                m_ObjNavigator.NavigateToView(ViewNames.SysFrmBackupOption, m_ObjManager);
        }

        private void tsBtnPref_Click(object sender, EventArgs e)
        {
            // Preferences opens the throttling view through the presenter, not through the
            // Navigator.
            m_ObjPresenter.LoadThrottlingView();
        }

        private void tsBtnAboutUs_Click(object sender, EventArgs e)
        {
            m_ObjPresenter.LoadAboutUsView();
        }

        private void tsBtnHelp_Click(object sender, EventArgs e)
        {
            // Help, Support and Buy Now each only open the matching address stored in AppSettings.
            UtilityFunctions.OpenLink(AppSettings.HelpWebsite);
        }

        private void tsBtnSupport_Click(object sender, EventArgs e)
        {
            UtilityFunctions.OpenLink(AppSettings.SupportWebsite);
        }

        private void tsBtnBuy_Click(object sender, EventArgs e)
        {
            UtilityFunctions.OpenLink(AppSettings.BuyWebsite);
        }

        private void tsBtnActivate_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the activation window of the licence module (modal).
                new LicenseModule.MainClass();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysfrmMainView", "tsBtnActivate_Click", ex);
            }
        }

        private void tsBtnLogout_Click(object sender, EventArgs e)
        {
            try
            {
                // Short-circuit: the question is asked only while a backup is exporting, and any
                // answer but Yes leaves everything as it is.
                if (Constants.IsExporting && DialogResult.Yes != Messages.ShowAlert(AppSettings.ProductTitle, "A backup is running. Do you want to stop it and log out?", Messages.Choice.YESNO, Messages.IconType.QUESTION))
                    return;
                Logout();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysfrmMainView", "tsBtnLogout_Click", ex);
            }
        }
        #endregion

        #region Form Events
        private void SysfrmMainView_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Any answer but Yes sets e.Cancel, which keeps the window open with the backup
                // still running.
                if (Constants.IsExporting)
                {
                    if (DialogResult.Yes != Messages.ShowAlert(AppSettings.ProductTitle, "A backup is running. Do you want to stop it and exit?", Messages.Choice.YESNO, Messages.IconType.QUESTION))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                // The same two steps that start Logout, in the same order.
                Constants.IsLogOut = true;
                m_ObjPresenter.SaveRecentHisoryDetails();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysfrmMainView", "SysfrmMainView_FormClosing", ex);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Stops a running backup (its state is kept in the history), drops all screens and
        /// returns to the login screen.
        /// </summary>
        private void Logout()
        {
            // IsLogOut is set before the history is saved and before the worker is stopped.
            Constants.IsLogOut = true;
            m_ObjPresenter.SaveRecentHisoryDetails();
            try
            {
                // Stopping may throw; the catch logs only the message and the rest of the teardown
                // still runs.
                m_ObjNavigator.StopBackgroundworker();
            }
            catch (Exception ex)
            {
                // No backup option screen was built in this session.
                MessageConst.m_ExceptionLogger.LogError("SysfrmMainView", "Logout", ex.Message);
            }
            // Clearing these flags lets the next login start without a backup marked as running,
            // paused or complete.
            Constants.IsExporting = false;
            Constants.IsComplete = false;
            Constants.IsPause = false;
            // The queue, screen events and user controls are all reset so nothing from this user
            // carries over to the next one.
            m_ObjManager.ResetUserQueue();
            m_ObjManager.ResetScreenEvents();
            m_ObjNavigator.ResetAllUserControls();
            // An empty label is what IsLoggedIn reads as logged out.
            tsLblUserName.Text = string.Empty;
            SetLoggedIn(false);
            m_ObjNavigator.NavigateToView(ViewNames.SysFrmLoginInfo, m_ObjManager);
        }

        private bool IsLoggedIn()
        {
            // Set by Navigator_OnUpdateUserName and cleared by Logout; no other field holds the
            // login state.
            return !string.IsNullOrEmpty(tsLblUserName.Text);
        }

        private void SetLoggedIn(bool p_IsLoggedIn)
        {
            // Only Backup and Logout depend on login; every other button stays visible.
            tsBtnBackup.Visible = p_IsLoggedIn;
            tsBtnLogout.Visible = p_IsLoggedIn;
        }
        #endregion
    }
}
