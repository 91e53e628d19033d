/*
 * Drives a mail-backup login screen. It localizes the view's labels, checks the user name and
 * password, signs in to an IMAP server over TLS, and for the Gmail product also runs a Google
 * OAuth sign-in. After a successful check, ValidateUser starts a BackgroundWorker whose DoWork
 * asks Manager to read the mailbox. Manager raises OnFolderFound for each folder, which fills
 * m_HTFolderID, and on completion OnFolderList hands the whole table to subscribers. TcpClientObj
 * and SslStreamObj are shared between the password-based authenticate method and Execute, which
 * writes tagged commands and reads the replies. The OAuth path blocks its worker thread on
 * m_ManResetEve after ReportProgress and resumes only when something else sets that event, then
 * reads m_Proceed.
 */
using TORTEZA.SysMessagingItems;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3;
using Google.Apis.Drive.v2;
using Google.Apis.Services;
using log4net;
using MailBackup.Common;
using MailBackup.Model;
using MailBackup.View;
using SYSLocalLibrary;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace MailBackup.Presenter
{
    /// <summary>
    /// Presenter for the login view: it holds the view, the navigator, the Manager and the shared
    /// ViewDTO, and keeps the open IMAP connection between calls.
    /// </summary>
    internal class SysFrmLoginInfoPresenter
    {
        #region class private members

        Navigator m_ObjNavigator;
        Manager m_ObjManager;
        ViewDTO m_ObjViewDTO;
        SysFrmLoginInfo m_ObjLoginInfoView;
        /// <summary>
        /// Folder objects keyed by their m_objFolderID. Filled on the worker thread while the
        /// mailbox is read, then passed as a whole, never copied, to OnFolderList.
        /// </summary>
        Hashtable m_HTFolderID;
        /// <summary>
        /// Set by DomainMapper when IDN conversion fails during the regex replace inside
        /// IsValidEmail; IsValidEmail clears it first, so it only reflects the latest call.
        /// </summary>
        private bool invalid;
        private UserCredential _userCredentials;
        /// <summary>
        /// Per-user folder under GoogleApiAuth next to the executable, where the OAuth token store
        /// keeps its files.
        /// </summary>
        private string m_TokenResponsePath;
        /// <summary>
        /// Stays null until ValidateUser with remember-me, GetUserNames or GetUserNamePass fetches
        /// the singleton. CheckRecentHistory uses it without fetching it, so one of those must have
        /// run first.
        /// </summary>
        SqlLiteDataBase m_SqlLiteDataBase = null;
        /// <summary>
        /// Read right after the wait in the OAuth method: false makes that method return false
        /// without contacting Google.
        /// </summary>
        internal bool m_Proceed = default(bool);
        /// <summary>
        /// Created lazily by the OAuth method and used to park the worker thread until another
        /// caller sets it.
        /// </summary>
        internal ManualResetEvent m_ManResetEve;
        #endregion

        #region class public members

        /// <summary>
        /// Opened by the password-based AutheticateSigleUserForBackUp; Execute checks Connected on
        /// it and reconnects when it is down.
        /// </summary>
        public TcpClient TcpClientObj;
        /// <summary>
        /// TLS layer over TcpClientObj's network stream; Execute writes commands to it and reads
        /// replies from it, then closes it in its finally block.
        /// </summary>
        public SslStream SslStreamObj;

        #endregion
        #region class events

        /// <summary>
        /// Raised once per background read, from RunWorkerCompleted, with the folder table gathered
        /// by OnFolderFound.
        /// </summary>
        internal event FolderList OnFolderList; 
        internal delegate void FolderList(Hashtable p_Obj);

        #endregion

        #region class Constructor

        /// <summary>
        /// The History assignment below runs outside any try, so p_ObjViewDTO must not be null.
        /// Event registration comes last, after m_HTFolderID exists, because the handler adds
        /// straight into that table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal SysFrmLoginInfoPresenter(Navigator p_ObjNavigator,
            Manager p_ObjManager, SysFrmLoginInfo p_ObjLoginInfoView,
            ViewDTO p_ObjViewDTO)
        {
            m_ObjNavigator = null;
            m_ObjManager = null;
            m_ObjViewDTO = null;
            m_ObjLoginInfoView = null;
            m_HTFolderID = null;
            invalid = false;
            _userCredentials = null;
            m_TokenResponsePath = null;
            m_SqlLiteDataBase = null;
            m_Proceed = false;
            TcpClientObj = null;
            SslStreamObj = null;
            m_ManResetEve = null;

            m_ObjNavigator = p_ObjNavigator;
            m_ObjManager = p_ObjManager;
            m_ObjLoginInfoView = p_ObjLoginInfoView;
            m_ObjViewDTO = p_ObjViewDTO;

            m_HTFolderID = new Hashtable();

            // Each new presenter starts the shared DTO with a fresh History record for the
            // session.
            m_ObjViewDTO.m_ObjCurrentRecord = new History();

            // Subscribes once, so every folder Manager reports during ReadUserMailBox is added to
            // m_HTFolderID.
            this.RegisterManagerEvents();
        }

        #endregion

        #region Event Handler(s)

        /// <summary>
        /// This Method is called when any folder found from the mail server.
        /// </summary>
        /// <param name="p_ItemObj">Object to read from</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_ObjManager_OnFolderFound(object p_ItemObj)
        {
            // Runs on whatever thread Manager raises OnFolderFound from, which here is the
            // BackgroundWorker thread started in ValidateUser.
            Folder m_ObjFolder = null;

            try
            {
                m_ObjFolder = (Folder)p_ItemObj;
              
                // Hashtable.Add throws on a key already present, so a second folder with the same
                // ID is logged and dropped and the first entry is kept. A payload that is not a
                // Folder fails the cast above and is logged the same way.
                m_HTFolderID.Add(m_ObjFolder.m_objFolderID, m_ObjFolder);
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "m_ObjManager_OnFolderFound", p_Exception.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "m_ObjManager_OnFolderFound", p_Exception.StackTrace);
            }
        }

        #endregion

        #region BackGround WOrker Event Handler(s)
        /// <summary>
        /// Fires after DoWork ends. DoWork and ReadMailBox catch every exception, so this always
        /// runs as a normal completion, and the table may be partial or empty when reading failed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void f_objBackWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // No subscriber means the gathered folders are kept but never delivered.
                if (OnFolderList != null)
                    OnFolderList(m_HTFolderID);
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "f_objBackWorker_RunWorkerCompleted", p_Exception.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "f_objBackWorker_RunWorkerCompleted", p_Exception.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void f_objBackWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Blocks the worker thread until Manager has finished reading; folders reach
                // m_HTFolderID through OnFolderFound during this call.
                ReadMailBox();
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "f_objBackWorker_DoWork", p_Exception.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "f_objBackWorker_DoWork", p_Exception.StackTrace);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Called only from the constructor. Calling it again would attach a second handler, so
        /// each folder would be added twice and the second Add would fail on the duplicate key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterManagerEvents()
        {
            try
            {
                m_ObjManager.OnFolderFound += new Manager.FolderFound(m_ObjManager_OnFolderFound);
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "RegisterManagerEvents", p_Exception.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "RegisterManagerEvents", p_Exception.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadMailBox()
        {
            try
            {
                // Manager reads from the DTO, which already holds the domain-completed user name
                // that ValidateUser stored.
                m_ObjManager.ReadUserMailBox(m_ObjViewDTO);
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "ReadMailBox", p_Exception.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "ReadMailBox", p_Exception.StackTrace);
            }
        }

        #endregion

        #region Internal Method

        /// <summary>
        /// Sets the header text by product; a product value not listed leaves the header as it was.
        /// It then loads the shared labels from resources in AppSettings.AppLanguage. The switch
        /// makes one language-specific info label visible and gives the three link labels a
        /// localized "click here" text and a position picked to sit over the matching phrase in
        /// that label. The match is case-sensitive and exact, so German needs "de-De" exactly, and
        /// an unlisted code changes no visibility or links.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void InitializeResource()
        {
            try
            {
                ClassResourceManager m_ObjRM = Common.Common.GetResourceManager();
                // Exactly one branch can apply because each compares the same
                // Constants.ProductName value.
                if (Constants.ProductName == Product.GmailBackup)
                {
                    m_ObjLoginInfoView.Lbl_LoginHeaderText = m_ObjRM.GetString("LOGIN_GMAIL_TITLE", AppSettings.AppLanguage);
                }
                else if (Constants.ProductName == Product.SingleUserGoogleApps)
                {
                    m_ObjLoginInfoView.Lbl_LoginHeaderText = m_ObjRM.GetString("LOGIN_SINGLE_USER_GOOGLE_APPS_BACKUP_TITLE", AppSettings.AppLanguage);
                }
                else if (Constants.ProductName == Product.YahooBackup)
                {
                    m_ObjLoginInfoView.Lbl_LoginHeaderText = m_ObjRM.GetString("LOGIN_YAHOO_TITLE", AppSettings.AppLanguage);
                }
                else if (Constants.ProductName == Product.HotMailBackup)
                {
                    m_ObjLoginInfoView.Lbl_LoginHeaderText = m_ObjRM.GetString("LOGIN_HOTMAIL_TITLE", AppSettings.AppLanguage);
                }

                m_ObjLoginInfoView.Lbl_UserNameText = m_ObjRM.GetString("LOGININFO_LBL_USERNAME", AppSettings.AppLanguage);
                m_ObjLoginInfoView.Lbl_PasswordText = m_ObjRM.GetString("LOGININFO_LBL_PASSWORD", AppSettings.AppLanguage);
                m_ObjLoginInfoView.Ckb_RememberCredentialText = m_ObjRM.GetString("LOGININFO_CKB_REMEMBERCREDENDIAL", AppSettings.AppLanguage);
                m_ObjLoginInfoView.BtnLoginText = m_ObjRM.GetString("LOGIN_LOGIN_BTN_TEXT", AppSettings.AppLanguage);

                m_ObjLoginInfoView.LblSelectLanguage = m_ObjRM.GetString("SELECT_LANGUAGE", AppSettings.AppLanguage);
                m_ObjLoginInfoView.LblSingleUser = m_ObjRM.GetString("MESSAGE_SINGLE_USER_GOOGLE_APPS", AppSettings.AppLanguage);

                switch (AppSettings.AppLanguage)
                {
                    // The en-US branch sets ten of the language labels and does not touch
                    // labelX_CN.
                    case "en-US":
                        m_ObjLoginInfoView.labelX_It.Visible = false;
                        m_ObjLoginInfoView.labelX_Ru.Visible = false;
                        m_ObjLoginInfoView.labelX_Tn.Visible = false;
                        m_ObjLoginInfoView.labelX_Id.Visible = false;
                        m_ObjLoginInfoView.labelX_EN.Visible = true;
                        m_ObjLoginInfoView.labelX_PT.Visible = false;
                        m_ObjLoginInfoView.labelX_Ger.Visible = false;
                        m_ObjLoginInfoView.labelX_Jp.Visible = false;
                        m_ObjLoginInfoView.labelX_Fr.Visible = false;
                        m_ObjLoginInfoView.labelX_Spanish.Visible = false;

                        m_ObjLoginInfoView.lnkLbl_auth.Text = "Click here";
                        m_ObjLoginInfoView.lnkLbl_Apps.Text = "Click here";
                        m_ObjLoginInfoView.linkLabel_Policy.Text = "Click here";
                        // Locations are pixel offsets inside the parent control, so each language
                        // has its own set.
                        m_ObjLoginInfoView.lnkLbl_auth.Location = new System.Drawing.Point(110, 48);
                        m_ObjLoginInfoView.lnkLbl_Apps.Location = new System.Drawing.Point(170, 48);
                        m_ObjLoginInfoView.linkLabel_Policy.Location = new System.Drawing.Point(145, 65);
                        break;

                    case "fr":
                        m_ObjLoginInfoView.labelX_It.Visible = false;
                        m_ObjLoginInfoView.labelX_Ru.Visible = false;
                        m_ObjLoginInfoView.labelX_Tn.Visible = false;
                        m_ObjLoginInfoView.labelX_Id.Visible = false;
                        m_ObjLoginInfoView.labelX_EN.Visible = false;
                        m_ObjLoginInfoView.labelX_PT.Visible = false;
                        m_ObjLoginInfoView.labelX_Ger.Visible = false;
                        m_ObjLoginInfoView.labelX_Jp.Visible = false;
                        m_ObjLoginInfoView.labelX_Fr.Visible = true;
                        m_ObjLoginInfoView.labelX_Spanish.Visible = false;
                        m_ObjLoginInfoView.labelX_CN.Visible = false;

                        m_ObjLoginInfoView.lnkLbl_auth.Text = "cliquez ici";
                        m_ObjLoginInfoView.lnkLbl_Apps.Text = "cliquez ici";
                        m_ObjLoginInfoView.linkLabel_Policy.Text = "cliquez ici";
                        m_ObjLoginInfoView.lnkLbl_auth.Location = new System.Drawing.Point(405, 64);
                        m_ObjLoginInfoView.lnkLbl_Apps.Location = new System.Drawing.Point(170, 80);
                        m_ObjLoginInfoView.linkLabel_Policy.Location = new System.Drawing.Point(150, 95);
                        break;

                    case "ja":
                        m_ObjLoginInfoView.labelX_It.Visible = false;
                        m_ObjLoginInfoView.labelX_Ru.Visible = false;
                        m_ObjLoginInfoView.labelX_Tn.Visible = false;
                        m_ObjLoginInfoView.labelX_Id.Visible = false;
                        m_ObjLoginInfoView.labelX_EN.Visible = false;
                        m_ObjLoginInfoView.labelX_PT.Visible = false;
                        m_ObjLoginInfoView.labelX_Ger.Visible = false;
                        m_ObjLoginInfoView.labelX_Jp.Visible = true;
                        m_ObjLoginInfoView.labelX_Fr.Visible = false;
                        m_ObjLoginInfoView.labelX_Spanish.Visible = false;
                        m_ObjLoginInfoView.labelX_CN.Visible = false;

                        m_ObjLoginInfoView.lnkLbl_auth.Text = "ここをクリック";
                        m_ObjLoginInfoView.lnkLbl_Apps.Text = "ここをクリック";
                        m_ObjLoginInfoView.linkLabel_Policy.Text = "ここをクリック";
                        m_ObjLoginInfoView.lnkLbl_auth.Location = new System.Drawing.Point(150, 62);
                        m_ObjLoginInfoView.lnkLbl_Apps.Location = new System.Drawing.Point(185, 80);
                        m_ObjLoginInfoView.linkLabel_Policy.Location = new System.Drawing.Point(150, 95);
                        break;

                    case "pt-PT":
                        m_ObjLoginInfoView.labelX_It.Visible = false;
                        m_ObjLoginInfoView.labelX_Ru.Visible = false;
                        m_ObjLoginInfoView.labelX_Tn.Visible = false;
                        m_ObjLoginInfoView.labelX_Id.Visible = false;
                        m_ObjLoginInfoView.labelX_EN.Visible = false;
                        m_ObjLoginInfoView.labelX_PT.Visible = true;
                        m_ObjLoginInfoView.labelX_Ger.Visible = false;
                        m_ObjLoginInfoView.labelX_Jp.Visible = false;
                        m_ObjLoginInfoView.labelX_Fr.Visible = false;
                        m_ObjLoginInfoView.labelX_Spanish.Visible = false;
                        m_ObjLoginInfoView.labelX_CN.Visible = false;

                        m_ObjLoginInfoView.lnkLbl_auth.Text = "Clique aqui";
                        m_ObjLoginInfoView.lnkLbl_Apps.Text = "Clique aqui";
                        m_ObjLoginInfoView.linkLabel_Policy.Text = "Clique aqui";
                        m_ObjLoginInfoView.lnkLbl_auth.Location = new System.Drawing.Point(415, 47);
                        m_ObjLoginInfoView.lnkLbl_Apps.Location = new System.Drawing.Point(175, 65);
                        m_ObjLoginInfoView.linkLabel_Policy.Location = new System.Drawing.Point(145, 80);
                        break;

                    case "es-ES":
                        m_ObjLoginInfoView.labelX_CN.Visible = false;
                        m_ObjLoginInfoView.labelX_It.Visible = false;
                        m_ObjLoginInfoView.labelX_Ru.Visible = false;
                        m_ObjLoginInfoView.labelX_Tn.Visible = false;
                        m_ObjLoginInfoView.labelX_Id.Visible = false;
                        m_ObjLoginInfoView.labelX_EN.Visible = false;
                        m_ObjLoginInfoView.labelX_PT.Visible = false;
                        m_ObjLoginInfoView.labelX_Ger.Visible = false;
                        m_ObjLoginInfoView.labelX_Jp.Visible = false;
                        m_ObjLoginInfoView.labelX_Fr.Visible = false;
                        m_ObjLoginInfoView.labelX_CN.Visible = false;
                        m_ObjLoginInfoView.labelX_Spanish.Visible = true;

                        m_ObjLoginInfoView.lnkLbl_auth.Text = "haga clic aquí";
                        m_ObjLoginInfoView.lnkLbl_Apps.Text = "haga clic aquí";
                        m_ObjLoginInfoView.linkLabel_Policy.Text = "haga clic aquí";
                        m_ObjLoginInfoView.lnkLbl_auth.Location = new System.Drawing.Point(50, 80);
                        m_ObjLoginInfoView.lnkLbl_Apps.Location = new System.Drawing.Point(170, 95);
                        m_ObjLoginInfoView.linkLabel_Policy.Location = new System.Drawing.Point(150, 110);
                        break;

                    case "zh-CN":
                        m_ObjLoginInfoView.labelX_It.Visible = false;
                        m_ObjLoginInfoView.labelX_Ru.Visible = false;
                        m_ObjLoginInfoView.labelX_Tn.Visible = false;
                        m_ObjLoginInfoView.labelX_Id.Visible = false;
                        m_ObjLoginInfoView.labelX_EN.Visible = false;
                        m_ObjLoginInfoView.labelX_CN.Visible = true;
                        m_ObjLoginInfoView.labelX_PT.Visible = false;
                        m_ObjLoginInfoView.labelX_Ger.Visible = false;
                        m_ObjLoginInfoView.labelX_Jp.Visible = false;
                        m_ObjLoginInfoView.labelX_Fr.Visible = false;
                        m_ObjLoginInfoView.labelX_Spanish.Visible = false;
                        m_ObjLoginInfoView.lnkLbl_auth.Text = "点击这里";
                        m_ObjLoginInfoView.lnkLbl_Apps.Text = "点击这里";
                        m_ObjLoginInfoView.linkLabel_Policy.Text = "点击这里";
                        // Builds the Chinese notice in code instead of loading it from resources.
                        StringBuilder m_objStr = new StringBuilder();
                        m_objStr.AppendLine("注意：如果您无法连接到您的 Gmail 帐户时遇到问题，请确保您");
                        m_objStr.AppendLine("");
                        m_objStr.AppendLine("1.使用 ‘应用密码' 登录工具，即使启用了两步验证。");
                        m_objStr.AppendLine("");
                        m_objStr.AppendLine("2. 开启 'IMAP' 的访问权限。");
                        m_objStr.AppendLine("");
                        m_objStr.AppendLine("PrinoVex Privacy Policy.");

                        // AppendLine ends each of the seven lines with Environment.NewLine, so the
                        // text carries seven "<br />" tags, including one at the end, and no raw
                        // newlines.
                        m_ObjLoginInfoView.labelX_CN.Text = m_objStr.ToString().Replace(Environment.NewLine, "<br />");
                        m_ObjLoginInfoView.lnkLbl_auth.Location = new System.Drawing.Point(445, 32);
                        m_ObjLoginInfoView.linkLabel_Policy.Location = new System.Drawing.Point(160, 97);
                        m_ObjLoginInfoView.lnkLbl_Apps.Location = new System.Drawing.Point(190, 62);
                        break;

                    case "it":
                        m_ObjLoginInfoView.labelX_EN.Visible = false;
                        m_ObjLoginInfoView.labelX_CN.Visible = false;
                        m_ObjLoginInfoView.labelX_PT.Visible = false;
                        m_ObjLoginInfoView.labelX_It.Visible = true;
                        m_ObjLoginInfoView.labelX_Ru.Visible = false;
                        m_ObjLoginInfoView.labelX_Ger.Visible = false;
                        m_ObjLoginInfoView.labelX_Jp.Visible = false;
                        m_ObjLoginInfoView.labelX_Fr.Visible = false;
                        m_ObjLoginInfoView.labelX_Tn.Visible = false;
                        m_ObjLoginInfoView.labelX_Id.Visible = false;
                        m_ObjLoginInfoView.labelX_Spanish.Visible = false;

                        m_ObjLoginInfoView.lnkLbl_auth.Text = "Clicca qui";
                        m_ObjLoginInfoView.lnkLbl_Apps.Text = "Clicca qui";
                        m_ObjLoginInfoView.linkLabel_Policy.Text = "Clicca qui";
                        m_ObjLoginInfoView.lnkLbl_auth.Location = new System.Drawing.Point(410, 49);
                        m_ObjLoginInfoView.linkLabel_Policy.Location = new System.Drawing.Point(160, 98);
                        m_ObjLoginInfoView.lnkLbl_Apps.Location = new System.Drawing.Point(230, 80);
                        break;

                    case "ru":

                        m_ObjLoginInfoView.labelX_EN.Visible = false;
                        m_ObjLoginInfoView.labelX_CN.Visible = false;
                        m_ObjLoginInfoView.labelX_PT.Visible = false;
                        m_ObjLoginInfoView.labelX_It.Visible = false;
                        m_ObjLoginInfoView.labelX_Ru.Visible = true;
                        m_ObjLoginInfoView.labelX_Ger.Visible = false;
                        m_ObjLoginInfoView.labelX_Jp.Visible = false;
                        m_ObjLoginInfoView.labelX_Fr.Visible = false;
                        m_ObjLoginInfoView.labelX_Tn.Visible = false;
                        m_ObjLoginInfoView.labelX_Id.Visible = false;
                        m_ObjLoginInfoView.labelX_Spanish.Visible = false;

                        m_ObjLoginInfoView.lnkLbl_auth.Text = "Кликните сюда";
                        m_ObjLoginInfoView.lnkLbl_Apps.Text = "Кликните сюда";
                        m_ObjLoginInfoView.linkLabel_Policy.Text = "Кликните сюда";
                        m_ObjLoginInfoView.lnkLbl_auth.Location = new System.Drawing.Point(210, 65);
                        m_ObjLoginInfoView.linkLabel_Policy.Location = new System.Drawing.Point(145, 98);
                        m_ObjLoginInfoView.lnkLbl_Apps.Location = new System.Drawing.Point(275, 80);
                        break;

                    case "nl":

                        m_ObjLoginInfoView.labelX_EN.Visible = false;
                        m_ObjLoginInfoView.labelX_CN.Visible = false;
                        m_ObjLoginInfoView.labelX_PT.Visible = false;
                        m_ObjLoginInfoView.labelX_It.Visible = false;
                        m_ObjLoginInfoView.labelX_Ru.Visible = false;
                        m_ObjLoginInfoView.labelX_Ger.Visible = false;
                        m_ObjLoginInfoView.labelX_Jp.Visible = false;
                        m_ObjLoginInfoView.labelX_Fr.Visible = false;
                        m_ObjLoginInfoView.labelX_Tn.Visible = true;
                        m_ObjLoginInfoView.labelX_Id.Visible = false;
                        m_ObjLoginInfoView.labelX_Spanish.Visible = false;

                        m_ObjLoginInfoView.lnkLbl_auth.Text = "Klik hier";
                        m_ObjLoginInfoView.lnkLbl_Apps.Text = "Klik hier";
                        m_ObjLoginInfoView.linkLabel_Policy.Text = "Klik hier";
                        m_ObjLoginInfoView.lnkLbl_auth.Location = new System.Drawing.Point(445, 64);
                        m_ObjLoginInfoView.linkLabel_Policy.Location = new System.Drawing.Point(160, 113);
                        m_ObjLoginInfoView.lnkLbl_Apps.Location = new System.Drawing.Point(290, 95);
                        break;

                    // The braces only scope this case's statements; the break inside them still
                    // leaves the switch.
                    case "id":
                        {
                            m_ObjLoginInfoView.labelX_EN.Visible = false;
                            m_ObjLoginInfoView.labelX_CN.Visible = false;
                            m_ObjLoginInfoView.labelX_PT.Visible = false;
                            m_ObjLoginInfoView.labelX_It.Visible = false;
                            m_ObjLoginInfoView.labelX_Ru.Visible = false;
                            m_ObjLoginInfoView.labelX_Ger.Visible = false;
                            m_ObjLoginInfoView.labelX_Jp.Visible = false;
                            m_ObjLoginInfoView.labelX_Fr.Visible = false;
                            m_ObjLoginInfoView.labelX_Tn.Visible = false;
                            m_ObjLoginInfoView.labelX_Id.Visible = true;
                            m_ObjLoginInfoView.labelX_Spanish.Visible = false;

                            m_ObjLoginInfoView.lnkLbl_auth.Text = "Klik disini";
                            m_ObjLoginInfoView.lnkLbl_Apps.Text = "Klik disini";
                            m_ObjLoginInfoView.linkLabel_Policy.Text = "Klik disini";
                            m_ObjLoginInfoView.lnkLbl_auth.Location = new System.Drawing.Point(300, 65);
                            m_ObjLoginInfoView.linkLabel_Policy.Location = new System.Drawing.Point(160, 112);
                            m_ObjLoginInfoView.lnkLbl_Apps.Location = new System.Drawing.Point(260, 95);
                            break;
                        }

                    case "de-De":

                        m_ObjLoginInfoView.labelX_It.Visible = false;
                        m_ObjLoginInfoView.labelX_Ru.Visible = false;
                        m_ObjLoginInfoView.labelX_Tn.Visible = false;
                        m_ObjLoginInfoView.labelX_Id.Visible = false;
                        m_ObjLoginInfoView.labelX_EN.Visible = false;
                        m_ObjLoginInfoView.labelX_PT.Visible = false;
                        m_ObjLoginInfoView.labelX_Ger.Visible = true;
                        m_ObjLoginInfoView.labelX_Jp.Visible = false;
                        m_ObjLoginInfoView.labelX_Fr.Visible = false;
                        m_ObjLoginInfoView.labelX_Spanish.Visible = false;
                        m_ObjLoginInfoView.labelX_CN.Visible = false;

                        m_ObjLoginInfoView.lnkLbl_auth.Text = "Klick hier";
                        m_ObjLoginInfoView.lnkLbl_Apps.Text = "Klick hier";
                        m_ObjLoginInfoView.linkLabel_Policy.Text = "Klick hier";
                        m_ObjLoginInfoView.lnkLbl_auth.Location = new System.Drawing.Point(473, 64);
                        m_ObjLoginInfoView.lnkLbl_Apps.Location = new System.Drawing.Point(190, 80);
                        m_ObjLoginInfoView.linkLabel_Policy.Location = new System.Drawing.Point(150, 95);
                        break;
                }
            }
            catch (Exception p_Exception)
            {
                // Any failure, such as a missing control or resource, stops the relabelling
                // part-way; labels set before it keep their new values.
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "InitializeResource", p_Exception);
            }
        }

        /// <summary>
        /// Hands the same Manager to the next view, so the session and the mailbox read continue
        /// there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadBackupOptionView()
        {
            try
            {
                    m_ObjNavigator.NavigateToView(ViewNames.SysFrmBackupOption, m_ObjManager);              
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "LoadBackupOptionView", p_Exception);
            }
        }

        /// <summary>
        /// Checks run cheapest first, and each failure shows its message and returns false before
        /// any network sign-in: empty fields, a space in the name, no DNS, and a wrong domain for
        /// the product. Every product then signs in over IMAP; Gmail must also pass OAuth.
        /// p_BGWorker must be a BackgroundWorker with WorkerReportsProgress on, because the OAuth
        /// method casts it and calls ReportProgress. A true result means the mailbox read has only
        /// been started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool ValidateUser(string p_strUserName, string p_strPassword, bool p_RememberMe, ref object p_BGWorker)
        {
            bool l_Login = false;
            bool l_Validate = false;

            try
            {
                // A null user name throws here and ends in the catch, so the method returns false.
                if (string.IsNullOrEmpty(p_strUserName.ToString()) || string.IsNullOrEmpty(p_strPassword))
                {
                    m_ObjLoginInfoView.ShowLoginError(Common.Common.MESSAGE_ENTER_CREDENTIALS);
                    return false;
                }

                if (p_strUserName.Contains(" "))
                {
                    m_ObjLoginInfoView.ShowLoginError("Invalid user name.");
                    return false;
                }

                // Runs after the cheap text checks so an offline machine still gets their messages
                // first.
                if (!InternetConnectionCheck())
                {
                    m_ObjLoginInfoView.ShowLoginError(Common.Common.MESSAGE_NO_INTERNET_CONNECTION);
                    return false;
                }

                // "alice" becomes "alice" plus Constants.Domain; "alice@host" is left as typed.
                p_strUserName = DomainCheck(p_strUserName);

                // Stored before the domain check, so a name that is rejected still stays in the
                // DTO.
                m_ObjViewDTO.m_ObjSysFrmLoginInfoDTO.m_strUserName = p_strUserName;
                if (Product.YahooBackup == Constants.ProductName)
                {
                    if (!p_strUserName.Contains("@yahoo.") && !p_strUserName.Contains("@yahoo.net") && !p_strUserName.Contains("@ymail.com"))
                    {
                        m_ObjLoginInfoView.ShowLoginError(Common.Common.MESSAGE_NOT_SUPPORTED_DOMAIN);
                        return false;
                    }
                }
                else if (Constants.ProductName == Product.GmailBackup)
                {
                    if (!p_strUserName.Contains("@gmail.") && !p_strUserName.Contains("@googlemail."))
                    {
                        m_ObjLoginInfoView.ShowLoginError(Common.Common.MESSAGE_NOT_SUPPORTED_DOMAIN);
                        return false;
                    }
                }
                else if (Product.HotMailBackup == Constants.ProductName)
                {
                    if (!p_strUserName.Contains("@live.com") && !p_strUserName.Contains("@hotmail.com") && !p_strUserName.Contains("@outlook"))
                    {
                        m_ObjLoginInfoView.ShowLoginError(Common.Common.MESSAGE_NOT_SUPPORTED_DOMAIN);
                        return false;
                    }
                }

                // Opens TcpClientObj/SslStreamObj and shows its own error messages when the
                // sign-in fails.
                l_Validate = AutheticateSigleUserForBackUp(p_strUserName, p_strPassword);

                // Gmail needs the IMAP login and the OAuth grant to both succeed; the OAuth step
                // runs only when the IMAP login passed.
                if (Constants.ProductName == Product.GmailBackup & l_Validate)
                {
                    l_Validate = AutheticateSigleUserForBackUp(p_strUserName, ref p_BGWorker);
                }

                if (l_Validate)
                {
                    l_Login = true;

                    // A fresh worker for each successful login. RunWorkerAsync returns at once, so
                    // this method returns true while the mailbox read continues, and the folders
                    // arrive later through OnFolderList.
                    BackgroundWorker f_objBackWorker = new BackgroundWorker();
                    f_objBackWorker.WorkerReportsProgress = true;
                    f_objBackWorker.WorkerSupportsCancellation = true;
                    f_objBackWorker.DoWork += new DoWorkEventHandler(f_objBackWorker_DoWork);
                    f_objBackWorker.RunWorkerCompleted += f_objBackWorker_RunWorkerCompleted;
                    if (f_objBackWorker.IsBusy != true)
                    {
                        f_objBackWorker.RunWorkerAsync();
                    }

                    // Runs the create and delete statements held by the database object, then
                    // stores the user name and password, each passed through StringCipher.Encrypt.
                    if (p_RememberMe)
                    {
                        m_SqlLiteDataBase = SqlLiteDataBase.GetInstance();
                        m_SqlLiteDataBase.ExecuteQuery(m_SqlLiteDataBase.m_CreateLoginTable, m_SqlLiteDataBase.m_oSQLiteConnection);
                        m_SqlLiteDataBase.ExecuteQuery(m_SqlLiteDataBase.m_DeleteFromLogin, m_SqlLiteDataBase.m_oSQLiteConnection);
                        string encryptedUser = StringCipher.Encrypt(p_strUserName, "Password");
                        string encryptedPassword = StringCipher.Encrypt(p_strPassword, "Password");
                        m_SqlLiteDataBase.ExecuteQuery("insert into Login(Username,Password) values('" + encryptedUser + "','" + encryptedPassword + "')", m_SqlLiteDataBase.m_oSQLiteConnection);
                    }
                }
                else
                {
                    l_Login = false;
                }
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "ValidateUser", p_Exception);
            }

            return l_Login;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool CheckRecentHistory(string p_Username, ViewDTO p_ViewDto)
        {
            try
            {
                m_SqlLiteDataBase.ExecuteQuery(m_SqlLiteDataBase.m_CreateHistoryTable, m_SqlLiteDataBase.m_oSQLiteConnection);
                List<History> UserHistory = m_SqlLiteDataBase.GetRecentHistory("select * from History where Username ='" + p_Username.ToLower().Replace("'", "''") + "'");
                if (UserHistory.Count > 0)
                {
                    p_ViewDto.m_HistoryDto = UserHistory;
                    m_ObjNavigator.NavigateToView(ViewNames.SysFrmBackupHistory, m_ObjManager);
                    return true;
                }
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "CheckRecentHistory", p_Exception);
            }
            return false;
        }

        /// <summary>
        /// Appends Constants.Domain only when the name has no "@" anywhere. A null name throws
        /// inside the try, is logged, and null is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string DomainCheck(string p_strUserName)
        {
            try
            {
                if (!p_strUserName.Contains("@"))
                {
                    p_strUserName += Constants.Domain;
                }
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "DomainCheck", p_Exception);
            }

            return p_strUserName;
        }

        /// <summary>
        /// Treats a successful DNS lookup of AppSettings.ConnectionCheckHost as "online"; the
        /// resolved entry is not used. A failed lookup is logged and returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool InternetConnectionCheck()
        {
            try
            {
                var host = Dns.GetHostEntry(AppSettings.ConnectionCheckHost);
                return true;
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "InternetConnectionCheck()", p_Exception);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        string DomainMapper(Match match)
        {
            // IdnMapping class with default property values.
            IdnMapping idn = new IdnMapping();

            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                invalid = true;
            }
            return match.Groups[1].Value + domainName;
        }

        /// <summary>
        /// Validates in two stages: the domain is first converted from Unicode to ASCII, then the
        /// whole address is matched against a format pattern. Null, empty, a failed conversion or
        /// any regex exception all return false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsValidEmail(string strIn)
        {
            invalid = false;
            if (String.IsNullOrEmpty(strIn))
                return false;

            // Use IdnMapping class to convert Unicode domain names.            
            try
            {
                // Matching starts at the first "@" and runs to the end of the string, so every
                // character after that first "@" is treated as the domain.
                strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper,RegexOptions.None);
            }
            catch
            {
                return false;
            }

            if (invalid)
                return false;

            // Return true if strIn is in valid e-mail format.
            try
            {
                return Regex.IsMatch(strIn, @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" + @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,24}))$", RegexOptions.IgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// OAuth sign-in that requests read-only calendar, Drive and contacts scopes. Before the
        /// first authorization of a user it reports progress 1 and waits for m_Proceed. It then
        /// authorizes with a per-user file store and confirms the grant by fetching the Drive About
        /// resource and refreshing the token. It blocks on .Result throughout, so it must run on a
        /// worker thread, never on the UI thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AutheticateSigleUserForBackUp(string Username, ref object p_BGworkerObj)
        {
            bool validate = false;
            string functionName = "AutheticateSigleUserForBackUp (String)";
            DriveService service = null;
            try
            {
                var scopes = new[] {
                        CalendarService.Scope.CalendarReadonly,
                        CalendarService.Scope.CalendarEventsReadonly,
                        DriveService.Scope.DriveReadonly,
                        DriveService.Scope.DriveMetadataReadonly,
                        "https://www.googleapis.com/auth/contacts.readonly" };

                var secrets = new ClientSecrets()
                {
                    ClientId = GoogleAccountCredentials.ClientID,
                    ClientSecret = GoogleAccountCredentials.ClientSecret

                };
                m_TokenResponsePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\GoogleApiAuth\\" + Username.Substring(0, Username.LastIndexOf('@'));

                // FileDataStore names each file "<full type name>-<key>", and the key is the user
                // name, so this tests whether a token for this user is already stored.
                if (!File.Exists(m_TokenResponsePath + "\\Google.Apis.Auth.OAuth2.Responses.TokenResponse-" + Username))
                {
                    if (m_ManResetEve == null)
                    {
                        m_ManResetEve = new ManualResetEvent(false);
                    }
                    // Reset before reporting, so a signal left over from an earlier round cannot
                    // release the wait early; the Reset after the wait readies the event for the
                    // next round.
                    m_ManResetEve.Reset();
                    ((BackgroundWorker)p_BGworkerObj).ReportProgress(1);
                    // Blocks until whoever handles progress value 1 sets m_ManResetEve, after
                    // writing m_Proceed.
                    m_ManResetEve.WaitOne();
                    m_ManResetEve.Reset();
                    if (m_Proceed == false)
                        return false;
                }

                var store = new Google.Apis.Util.Store.FileDataStore(m_TokenResponsePath, true);
                // With no stored token, GoogleWebAuthorizationBroker asks the user to approve
                // access, by default in a browser, and saves the resulting token in the store.
                _userCredentials = GoogleWebAuthorizationBroker.AuthorizeAsync(
                        secrets,
                        scopes,
                        Username,
                        CancellationToken.None, store).Result;

                service = new DriveService(new BaseClientService.Initializer()
                {
                    HttpClientInitializer = _userCredentials,
                    ApplicationName = "",
                });

                //inorder to refresh the token
                if (_userCredentials == null)
                    GoogleWebAuthorizationBroker.ReauthorizeAsync(_userCredentials, CancellationToken.None);

                if (_userCredentials != null)
                {
                    // Fields "*" asks for every About field; Execute throws when the credential is
                    // rejected, which sends control to the catch.
                    var UserContacts = service.About.Get();
                    UserContacts.Fields = "*";
                    var contacts = UserContacts.Execute();
                    String userEmailAddress;
                    userEmailAddress = contacts.User.EmailAddress;
                    // The login counts as valid only when a token refresh also succeeds.
                    if (_userCredentials.RefreshTokenAsync(CancellationToken.None).Result)
                    {
                        validate = true;
                    }
                }
                return validate;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", functionName, ex);
                // A denied consent is reported as progress 2, and the thread waits until the
                // handler sets the event before returning false.
                if (ex.InnerException.Message == @"Error:""access_denied"", Description:"""", Uri:""""")
                {
                    if (m_ManResetEve == null)
                    {
                        m_ManResetEve = new ManualResetEvent(false);
                    }
                    m_ManResetEve.Reset();
                    ((BackgroundWorker)p_BGworkerObj).ReportProgress(2);
                    m_ManResetEve.WaitOne();

                }
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", functionName, ex);
                return validate = false;
            }
        }

        /// <summary>
        /// Sends one command tagged "$" and collects the reply lines. When the connection has
        /// dropped, it first signs in again through the password-based method, which replaces
        /// TcpClientObj and SslStreamObj. The reader and stream are closed when the call ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringBuilder Execute(string Command, string User, string Password)
        {
            StringBuilder l_Responce = null;
            string Answer = null;
            StreamReader Reader = null;
            System.IO.Stream stream = null;
            try
            {
                if (!TcpClientObj.Connected)
                {
                    AutheticateSigleUserForBackUp(User, Password);
                }
                stream = SslStreamObj;
                l_Responce = new StringBuilder();
                SslStreamObj.Flush();
                stream.Flush();
                stream = SslStreamObj;
                // "$" is the IMAP tag, which is why the reply checks look for "$ OK" and "$ NO".
                string message = "$ " + Command + "\r\n";
                if (TcpClientObj.Connected && SslStreamObj.CanWrite)
                {
                    byte[] s = Encoding.UTF8.GetBytes(message.ToCharArray());
                    stream.Write(s, 0, s.Length);
                }
                Reader = new StreamReader(stream);


                // The server greeting sent on connect is not read anywhere else, so it is the
                // first line collected. ReadLine strips line endings, and "\r\n" is appended back,
                // which is why callers compare with endings such as "...failed.\r\n".
                while ((Answer = Reader.ReadLine()) != null)
                {
                    l_Responce.Append(Answer);
                    l_Responce.Append("\r\n");
                    // A LOGIN stops at the first tagged final line, whether it reports success or
                    // failure. Other commands read until the stream ends; a read that passes the
                    // 120000 ms timeout throws, is logged, and the lines gathered so far are still
                    // returned.
                    if (Command.Contains("LOGIN") && ChkForSuccessfulResponse(Answer))
                    {
                        break;
                    }
                }
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "Execute", p_Exception);
            }
            finally
            {
                Reader.Close();
                stream.Close();
            }

            return l_Responce;
        }

        /// <summary>
        /// "Successful" here means "final": it returns true for success lines and for the known
        /// failure and logout lines alike, so Execute knows when to stop reading. Null or empty
        /// input returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ChkForSuccessfulResponse(string response)
        {
            if (!String.IsNullOrEmpty(response))
            {
                try
                {
                    if (response.Contains("$ OK") || response.Contains("Success") || response.Contains("$ OK AUTHENTICATE")
                        || response.ToLower().EndsWith("logged in\r\n") || response.EndsWith("$ NO [AUTHENTICATIONFAILED] Invalid credentials(Failure)")
                        || response.EndsWith("$ NO [AUTHENTICATIONFAILED] LOGIN Invalid credentials") || response.EndsWith("$ NO [AUTHENTICATIONFAILED] Invalid credentials (Failure)")
                        || response.EndsWith("$ NO LOGIN failed.") || response.EndsWith("BYE IMAP4rev1 Server logging out"))
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception p_Exception)
                {
                    MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "ChkForSuccessfulResponse", p_Exception);
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the global Constants.UserName, connects to AppSettings.ImapServerName on
        /// AppSettings.PortNumber, starts TLS against that host name, then sends LOGIN. Known
        /// invalid-credential replies show the invalid-credentials message; a BYE or an empty reply
        /// closes both objects and shows the unable-to-connect message. Any other reply counts as
        /// success, and a failed connect or TLS handshake is logged and returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AutheticateSigleUserForBackUp(string Username, string Password)
        {
            try
            {
                Constants.UserName = Username;
                string Responce = string.Empty;
                Int32 port = Convert.ToInt32(AppSettings.PortNumber);
                TcpClientObj = new TcpClient(AppSettings.ImapServerName, port);
                // 120000 ms is two minutes, the longest a read on the socket or TLS stream waits
                // before throwing.
                TcpClientObj.ReceiveTimeout = 120000;

                if (TcpClientObj.Connected)
                {
                    SslStreamObj = new SslStream(TcpClientObj.GetStream());
                    SslStreamObj.ReadTimeout = 120000;
                    SslStreamObj.AuthenticateAsClient(AppSettings.ImapServerName);
                    // An address that fails IsValidEmail sends no LOGIN, so Responce stays empty
                    // and the flow ends in the unable-to-connect branch.
                    if (IsValidEmail(Username))
                    {
                        // Backslashes are doubled before quotes are escaped: the password p"q\
                        // becomes p\"q\\. In the other order, the backslash added for each quote
                        // would be doubled again.
                        string quotedPassword = (Password ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
                        Responce = Execute("LOGIN " + Username + " \"" + quotedPassword + "\"", Username, Password).ToString();
                    }

                    // These endings must match Execute's output exactly, including the "\r\n" it
                    // adds after each line.
                    if (Responce.EndsWith("$ NO [AUTHENTICATIONFAILED] LOGIN Invalid credentials\r\n") ||
                        Responce.Contains("$ NO [AUTHENTICATIONFAILED] Invalid credentials (Failure)\r\n") || Responce.EndsWith("$ NO LOGIN failed.\r\n"))
                    {
                        m_ObjLoginInfoView.ShowLoginError(Common.Common.MESSAGE_INVALID_CREDENTIALS);
                        return false;
                    }
                    else if (Responce.EndsWith("BYE IMAP4rev1 Server logging out\r\n") || string.IsNullOrEmpty(Responce))
                    {
                        TcpClientObj.Close();
                        SslStreamObj.Close();
                        m_ObjLoginInfoView.ShowLoginError(Common.Common.MESSAGE_UNABLE_TO_CONNECT);
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "AutheticateSigleUserForBackUp", p_Exception);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Lists the saved user names from SqlDataBase.db next to the executable. Whether the file
        /// exists is checked before the connection is opened, because opening may create an empty
        /// database. On a first run, or on any error, it returns null rather than an empty list, so
        /// callers must handle null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<string> GetUserNames()
        {
            List<string> lLstUserName = null;

            try
            {
                m_SqlLiteDataBase = SqlLiteDataBase.GetInstance();
                string startupath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\SqlDataBase.db";
                bool flag = false;
                if (File.Exists(startupath))
                {
                    flag = true;
                }
                SQLiteConnection sqlite_conn = m_SqlLiteDataBase.GetConnection(startupath);
                m_SqlLiteDataBase.OpenConnection(sqlite_conn);
                if (flag)
                {
                    lLstUserName = m_SqlLiteDataBase.GetUserNames("select * from Login", sqlite_conn);
                }
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "GetDataTable", p_Exception);
            }
            return lLstUserName;
        }

        /// <summary>
        /// Reads the saved login rows from Constants.DatabasePath. The create-table statement runs
        /// first, so the select also works on a new database. Returns null on any error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<string> GetUserNamePass()
        {
            List<string> LstUserNamePass = null;
            try
            {
                m_SqlLiteDataBase = SqlLiteDataBase.GetInstance();
                SQLiteConnection sqlite_conn = m_SqlLiteDataBase.GetConnection(Constants.DatabasePath);
                m_SqlLiteDataBase.OpenConnection(sqlite_conn);
                m_SqlLiteDataBase.ExecuteQuery(m_SqlLiteDataBase.m_CreateLoginTable, sqlite_conn);
                LstUserNamePass = m_SqlLiteDataBase.GetUserNamePass("select * from Login");
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "GetUserNamePass", p_Exception);
            }

            return LstUserNamePass;
        }

        /// <summary>
        /// Order matters: this view is relabelled first, then the main form, and only then is the
        /// language saved, so it is kept for the next start.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ChangeResourceFile()
        {
            try
            {
                InitializeResource();
                m_ObjNavigator.ChangeMainFormResources();
                Settings.SetSettingValue("AppLanguage", AppSettings.AppLanguage);
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "ChangeResourceFile", p_Exception);
            }
        }

        /// <summary>
        /// Applies a one-time language marker file if one is present, deleting it after use, then
        /// returns the display name for the current language. Only the first marker found, in the
        /// order en, gr, ja, pt, sp, fr, is used per call: with both gr.txt and fr.txt present,
        /// this call picks "de-De" and the next picks "fr". The lookup ignores case, and any
        /// unmatched code, en-US, or an error returns "English".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetComboBoxText()
        {
            try
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                if (System.IO.File.Exists(path + "\\en.txt"))
                {
                    AppSettings.AppLanguage = "en-US";
                    System.IO.File.Delete(path + "\\en.txt");
                }
                else if (System.IO.File.Exists(path + "\\gr.txt"))
                {
                    // "de-De" is the exact spelling InitializeResource's case-sensitive switch
                    // expects.
                    AppSettings.AppLanguage = "de-De";
                    System.IO.File.Delete(path + "\\gr.txt");
                }
                else if (System.IO.File.Exists(path + "\\ja.txt"))
                {
                    AppSettings.AppLanguage = "ja";
                    System.IO.File.Delete(path + "\\ja.txt");
                }
                else if (System.IO.File.Exists(path + "\\pt.txt"))
                {
                    AppSettings.AppLanguage = "pt-PT";
                    System.IO.File.Delete(path + "\\pt.txt");
                }
                else if (System.IO.File.Exists(path + "\\sp.txt"))
                {
                    AppSettings.AppLanguage = "es-ES";
                    System.IO.File.Delete(path + "\\sp.txt");
                }
                else if (System.IO.File.Exists(path + "\\fr.txt"))
                {
                    AppSettings.AppLanguage = "fr";
                    System.IO.File.Delete(path + "\\fr.txt");
                }

                switch (AppSettings.AppLanguage.ToLower())
                {
                    case "fr":
                        return "français";
                    case "de-de":
                        return "Deutsch";
                    case "pt-pt":
                        return "português";
                    case "zh-cn":
                        return "中文";
                    case "it":
                        return "italiano";
                    case "ru":
                        return "русский";
                    case "nl":
                        return "Netherlands";
                    case "id":
                        return "Indonesia";                   
                    case "ja":
                        return "日本の";
                    case "es-es":
                        return "español";
                }
            }
            catch (Exception p_Exception)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmLoginInfoPresenter", "GetComboBoxText", p_Exception);
            }
            return "English";
        }

        #endregion
    }
}
