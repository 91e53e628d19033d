/*
 * Runs the main window of a mail backup tool: a fixed menu, header and toolbar, plus one content
 * panel that shows a single screen at a time (welcome, profile, backup, progress, report, history
 * or download options), each built fresh after the previous one is cleared. A Backup request takes
 * one of two paths, chosen by the configured RUN_OLDER_CODE value. The profile path uses
 * CreateProfile, Backup and History, whose static events are hooked to this form once by
 * HookOlderFlowEvents. The other path opens a credentials dialog, builds a CreateMultiUserProfie
 * user list, moves on to DownloadOptions and finally runs MutiUserBackUpControlProgress. Settings
 * pass between these steps through the form's public option fields and ObjectHolder statics, and
 * the constructor registers three DLLs from the startup folder with regsvr32 before the window is
 * built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Threading;
using log4net;
using GMailBackup.Common;
using PrinoVex.Gadgets;
using PrinoVex.UIFramework;
using System.Collections.Specialized;
using GMailBackup.Controlls;
using GMailBackup.Dialog;
using Application = System.Windows.Forms.Application;
using DataSourceCommon;
using System.Net.NetworkInformation;

namespace GMailBackup
{
    /// <summary>
    /// Main window that owns the content panel; every screen change clears panelforUserControl and
    /// docks a newly created user control into it, and toolbar and menu items are switched on or
    /// off to match the screen shown.
    /// </summary>
    public class FrmMain : Form
    {

        #region Constant Declaration
        
        public const string CLASSNAME = "FrmMain";
        

        #endregion

        #region Variable Declaration

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        internal System.Windows.Forms.MenuStrip menuStrip_Main;
        internal System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem profileToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem aboutUsToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem supportToolStripMenuItem;
        internal System.Windows.Forms.Panel panelforUserControl;
        internal System.Windows.Forms.ToolStrip toolStrip_Main;
        internal System.Windows.Forms.ToolStripButton toolStripBtn_CreateProfile;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        internal System.Windows.Forms.ToolStripButton toolStripBtn_Backup;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        internal System.Windows.Forms.ToolStripButton toolStripBtn_History;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripButton toolStripBtn_Support;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        internal System.Windows.Forms.ToolStripButton toolStripBtn_Exit;
        private System.Windows.Forms.ToolStripMenuItem createToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem historyToolStripMenuItem;
        private System.Windows.Forms.ImageList imageListObj;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        internal System.Windows.Forms.ToolStripButton toolStripButton_Home;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        internal System.Windows.Forms.ToolStripButton toolStripButtonBuy;
        private System.Windows.Forms.ToolStripMenuItem helpContentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox picHeader;
        /// <summary>
        /// One static log4net logger named after CLASSNAME, shared by every instance and by the
        /// static Registar_Dlls and OpenWithShell helpers.
        /// </summary>
        protected static readonly ILog m_objLogManager = log4net.LogManager.GetLogger(CLASSNAME);
        /// <summary>
        /// Used only when the application is closed, to write the end time and saved-mail count
        /// into the log history.
        /// </summary>
        private BusinessAccessLayer m_objBAL = new BusinessAccessLayer();       
        /// <summary>
        /// Holds the mode text that selects the backup path; it is overwritten from
        /// ConfigurationManager.RUN_OLDER_CODE on each Backup or Start request, and set to empty
        /// when the backup type dialog is cancelled.
        /// </summary>
        private string m_strSelectedDownLoadMode = System.String.Empty;
        /// <summary>
        /// The user list handed over by CreateMultiUserProfie through OnUpdateDictionary; it stays
        /// null until that event fires and is passed to the progress control by
        /// LoadMultiUserProgressDetails.
        /// </summary>
        private ListDictionary m_objMultiUserListDictionary = null;
        /// <summary>
        /// Public download options, filled in by code outside this form before
        /// LoadMultiUserProgressDetails reads them into ClsGMailDownLoadOptions.
        /// </summary>
        public bool Emails = false;
        public bool Contacts = false;
        public bool Calendar = false;
        public bool Documents = false;
        public bool Revisions = false;
        public bool bMove = false;
        public OUTPUT_MAILSTORE_TYPE EMLFormat = OUTPUT_MAILSTORE_TYPE.EML;
        public string DestinationFolder = System.String.Empty;
        /// <summary>
        /// Replaced by a new WelCome control each time initWelcomeCntrl runs.
        /// </summary>
        private WelCome m_objWelcomeCntrl = null;
        /// <summary>
        /// Set by the admin credentials dialog's OnGetCSVPath event and read when users are
        /// imported from a CSV file.
        /// </summary>
        private string m_strCSVFilePath = System.String.Empty;
        /// <summary>
        /// The radio button object handed over by the admin credentials dialog; its Text is read
        /// after the dialog closes to pick the user source. It stays null if the dialog never
        /// raised OnGetImportRadioButton.
        /// </summary>
        private RadioButton m_ImportUserRadioButton;

        /// <summary>
        /// Defaults to ten years after the moment the form is constructed, while the end date
        /// defaults to that moment itself; both are passed unchanged to ClsGMailDownLoadOptions
        /// unless other code sets them first.
        /// </summary>
        public DateTime m_dtDownLoadStartDateTime = System.DateTime.Now.AddYears(10);
        public DateTime m_dtDownLoadEndDatetime = System.DateTime.Now.AddDays(0);
        public bool m_bDeleteAfterDownLoad = false;
        /// <summary>
        /// Filled by either credentials dialog; the handlers only overwrite on non-empty input, so
        /// values from an earlier dialog survive a later one that returns empty fields.
        /// </summary>
        public string m_strUserNameForSingleUser = System.String.Empty;
        public string m_strUserPasswordSingleUser = System.String.Empty;
        public BACKUP_TYPE m_objBackUpType = BACKUP_TYPE.NONE;

        #endregion

        #region Constructors

        //constructor
        public FrmMain()
        {
            components = null;
            // This line is logged before XmlConfigurator.Configure reads the log4net configuration
            // on the next line.
            m_objLogManager.Info("****************************PrinoVex GMail BackUp MultiUser Execution Starts*********************************\n");
            log4net.Config.XmlConfigurator.Configure();
            // Subscribes to a static event, so the publisher holds a reference to this form until
            // Dispose removes the handler.
            BackupProgress.LoginFailedEvent += new BackupProgress.OnLoginFailed(LoginFailedHandler);
            try
            {
                // Each registration has its own try block, so one failing DLL does not stop the
                // other two from being registered.
                Registar_Dlls(Path.Combine(Application.StartupPath, "Redemption.dll"));
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:FrmMain--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
            try
            {
                Registar_Dlls(Path.Combine(Application.StartupPath, "ChilkatDotNet2.dll"));
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:FrmMain--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
            try
            {
                Registar_Dlls(Path.Combine(Application.StartupPath, "ChilkatMail_v7_9.dll"));
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:FrmMain--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
            
            // The title is the product name, the letter v and the external version with no space
            // between them, then the edition; e.g. name "MailSaver" and version "2.1" give
            // "MailSaverv2.1 - Full Version".
            if (PrinoVex.Gadgets.Util.IsFullVersion())
                this.Text = ConfigurationManager.PRODUCTNAME + "v" + ConfigurationManager.PRODUCTVERSION_EXTERNAL  + " - Full Version";
            else
                this.Text = ConfigurationManager.PRODUCTNAME + "v" + ConfigurationManager.PRODUCTVERSION_EXTERNAL + " - Demo Version";
            // InitializeComponent must run before SetImages, because SetImages changes picHeader
            // and panelforUserControl, which only exist after this call.
            InitializeComponent();
            this.DoubleBuffered = true;
            // Swaps the header and panel images according to ObjectHolder.m_objBackUpTypeHolder,
            // which has to be set before the form is constructed for the right images to show.
            SetImages();
        }
        
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The static events let go of this form.
            if (disposing)
            {
                BackupProgress.LoginFailedEvent -= LoginFailedHandler;
                // With false the method only removes its eight static handlers; removing a handler
                // that was never added does nothing, so this is harmless even if no older-flow
                // screen was shown.
                HookOlderFlowEvents(false);
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: a single-column table fills the form with rows of 30, 87 and 44 pixels
        /// for the menu, header panel and toolbar, and the fourth row takes all remaining height
        /// for panelforUserControl, where every screen is placed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.menuStrip_Main = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profileToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.createToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.historyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutUsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.supportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelforUserControl = new System.Windows.Forms.Panel();
            this.btnStart = new System.Windows.Forms.Button();
            this.toolStrip_Main = new System.Windows.Forms.ToolStrip();
            this.toolStripBtn_Backup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Home = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripBtn_CreateProfile = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripBtn_History = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripBtn_Support = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonBuy = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripBtn_Exit = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picHeader = new System.Windows.Forms.PictureBox();
            this.imageListObj = new System.Windows.Forms.ImageList(this.components);
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.tableLayoutPanel1.SuspendLayout();
            this.menuStrip_Main.SuspendLayout();
            this.panelforUserControl.SuspendLayout();
            this.toolStrip_Main.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.menuStrip_Main, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelforUserControl, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.toolStrip_Main, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 87F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1020, 673);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // menuStrip_Main
            // 
            this.menuStrip_Main.BackColor = System.Drawing.Color.Transparent;
            this.menuStrip_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.menuStrip_Main.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem1});
            this.menuStrip_Main.Location = new System.Drawing.Point(2, 2);
            this.menuStrip_Main.Name = "menuStrip_Main";
            this.menuStrip_Main.Size = new System.Drawing.Size(1016, 30);
            this.menuStrip_Main.TabIndex = 6;
            this.menuStrip_Main.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.profileToolStripMenuItem1,
            this.backupToolStripMenuItem,
            this.historyToolStripMenuItem,
            this.exitToolStripMenuItem1});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(40, 26);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // profileToolStripMenuItem1
            // 
            this.profileToolStripMenuItem1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("profileToolStripMenuItem1.BackgroundImage")));
            this.profileToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createToolStripMenuItem,
            this.viewToolStripMenuItem});
            this.profileToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("profileToolStripMenuItem1.Image")));
            this.profileToolStripMenuItem1.Name = "profileToolStripMenuItem1";
            this.profileToolStripMenuItem1.Size = new System.Drawing.Size(119, 22);
            this.profileToolStripMenuItem1.Text = "Profile";
            this.profileToolStripMenuItem1.Visible = false;
            // 
            // createToolStripMenuItem
            // 
            this.createToolStripMenuItem.BackgroundImage = global::GMailBackup.Properties.Resources.back1;
            this.createToolStripMenuItem.Image = global::GMailBackup.Properties.Resources.create_profile1;
            this.createToolStripMenuItem.Name = "createToolStripMenuItem";
            this.createToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.createToolStripMenuItem.Text = "Create";
            this.createToolStripMenuItem.Click += new System.EventHandler(this.createToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.BackgroundImage = global::GMailBackup.Properties.Resources.back1;
            this.viewToolStripMenuItem.Image = global::GMailBackup.Properties.Resources.view_profile11;
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
            this.viewToolStripMenuItem.Text = "View";
            this.viewToolStripMenuItem.Click += new System.EventHandler(this.viewToolStripMenuItem_Click);
            // 
            // backupToolStripMenuItem
            // 
            this.backupToolStripMenuItem.BackgroundImage = global::GMailBackup.Properties.Resources.back1;
            this.backupToolStripMenuItem.Image = global::GMailBackup.Properties.Resources.backup;
            this.backupToolStripMenuItem.Name = "backupToolStripMenuItem";
            this.backupToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.backupToolStripMenuItem.Text = "Backup";
            this.backupToolStripMenuItem.Click += new System.EventHandler(this.backupToolStripMenuItem_Click);
            // 
            // historyToolStripMenuItem
            // 
            this.historyToolStripMenuItem.BackgroundImage = global::GMailBackup.Properties.Resources.back1;
            this.historyToolStripMenuItem.Image = global::GMailBackup.Properties.Resources.history;
            this.historyToolStripMenuItem.Name = "historyToolStripMenuItem";
            this.historyToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.historyToolStripMenuItem.Text = "History";
            this.historyToolStripMenuItem.Visible = false;
            this.historyToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem1.BackgroundImage")));
            this.exitToolStripMenuItem1.Image = global::GMailBackup.Properties.Resources.exit_icon;
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            this.exitToolStripMenuItem1.Size = new System.Drawing.Size(119, 22);
            this.exitToolStripMenuItem1.Text = "Exit";
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem1_Click);
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutUsToolStripMenuItem1,
            this.supportToolStripMenuItem,
            this.helpContentsToolStripMenuItem});
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new System.Drawing.Size(47, 26);
            this.helpToolStripMenuItem1.Text = "Help";
            // 
            // aboutUsToolStripMenuItem1
            // 
            this.aboutUsToolStripMenuItem1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("aboutUsToolStripMenuItem1.BackgroundImage")));
            this.aboutUsToolStripMenuItem1.Image = global::GMailBackup.Properties.Resources.Abouts;
            this.aboutUsToolStripMenuItem1.Name = "aboutUsToolStripMenuItem1";
            this.aboutUsToolStripMenuItem1.Size = new System.Drawing.Size(164, 22);
            this.aboutUsToolStripMenuItem1.Text = "About Us";
            this.aboutUsToolStripMenuItem1.Click += new System.EventHandler(this.aboutUsToolStripMenuItem1_Click);
            // 
            // supportToolStripMenuItem
            // 
            this.supportToolStripMenuItem.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("supportToolStripMenuItem.BackgroundImage")));
            this.supportToolStripMenuItem.Image = global::GMailBackup.Properties.Resources.support2;
            this.supportToolStripMenuItem.Name = "supportToolStripMenuItem";
            this.supportToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.supportToolStripMenuItem.Text = "Support";
            this.supportToolStripMenuItem.Click += new System.EventHandler(this.supportToolStripMenuItem_Click);
            // 
            // helpContentsToolStripMenuItem
            // 
            this.helpContentsToolStripMenuItem.BackgroundImage = global::GMailBackup.Properties.Resources.back1;
            this.helpContentsToolStripMenuItem.Image = global::GMailBackup.Properties.Resources.help_2;
            this.helpContentsToolStripMenuItem.Name = "helpContentsToolStripMenuItem";
            this.helpContentsToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.helpContentsToolStripMenuItem.Text = "Help Contents";
            this.helpContentsToolStripMenuItem.Click += new System.EventHandler(this.helpContentsToolStripMenuItem_Click);
            // 
            // panelforUserControl
            // 
            this.panelforUserControl.BackColor = System.Drawing.Color.Transparent;
            this.panelforUserControl.BackgroundImage = global::GMailBackup.Properties.Resources.backgroundforGmailBackup;
            this.panelforUserControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelforUserControl.Controls.Add(this.btnStart);
            this.panelforUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelforUserControl.Location = new System.Drawing.Point(2, 169);
            this.panelforUserControl.Margin = new System.Windows.Forms.Padding(0);
            this.panelforUserControl.Name = "panelforUserControl";
            this.panelforUserControl.Size = new System.Drawing.Size(1016, 502);
            this.panelforUserControl.TabIndex = 11;
            // 
            // btnStart
            // 
            this.btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStart.BackColor = System.Drawing.Color.Azure;
            this.btnStart.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnStart.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.btnStart.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(128, 255, 255);
            this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnStart.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStart.Location = new System.Drawing.Point(506, 464);
            this.btnStart.Margin = new System.Windows.Forms.Padding(0);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(26, 0);
            this.btnStart.TabIndex = 0;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Visible = false;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // toolStrip_Main
            // 
            this.toolStrip_Main.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip_Main.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.toolStrip_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtn_Backup,
            this.toolStripButton_Home,
            this.toolStripSeparator5,
            this.toolStripBtn_CreateProfile,
            this.toolStripSeparator3,
            this.toolStripSeparator4,
            this.toolStripBtn_History,
            this.toolStripSeparator1,
            this.toolStripBtn_Support,
            this.toolStripSeparator2,
            this.toolStripSeparator6,
            this.toolStripButtonBuy,
            this.toolStripSeparator7,
            this.toolStripBtn_Exit});
            this.toolStrip_Main.Location = new System.Drawing.Point(2, 123);
            this.toolStrip_Main.Name = "toolStrip_Main";
            this.toolStrip_Main.Size = new System.Drawing.Size(1016, 44);
            this.toolStrip_Main.TabIndex = 12;
            this.toolStrip_Main.Text = "toolStrip1";
            // 
            // toolStripBtn_Backup
            // 
            this.toolStripBtn_Backup.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripBtn_Backup.Image = global::GMailBackup.Properties.Resources.backup4;
            this.toolStripBtn_Backup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtn_Backup.Name = "toolStripBtn_Backup";
            this.toolStripBtn_Backup.Size = new System.Drawing.Size(56, 41);
            this.toolStripBtn_Backup.Text = "Backup";
            this.toolStripBtn_Backup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripBtn_Backup.Click += new System.EventHandler(this.toolStripBtn_Backup_Click);
            // 
            // toolStripButton_Home
            // 
            this.toolStripButton_Home.Enabled = false;
            this.toolStripButton_Home.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripButton_Home.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Home.Image")));
            this.toolStripButton_Home.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Home.Name = "toolStripButton_Home";
            this.toolStripButton_Home.Size = new System.Drawing.Size(47, 41);
            this.toolStripButton_Home.Text = "Home";
            this.toolStripButton_Home.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButton_Home.Visible = false;
            this.toolStripButton_Home.Click += new System.EventHandler(this.toolStripButton_Home_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 44);
            this.toolStripSeparator5.Visible = false;
            // 
            // toolStripBtn_CreateProfile
            // 
            this.toolStripBtn_CreateProfile.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripBtn_CreateProfile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripBtn_CreateProfile.Image")));
            this.toolStripBtn_CreateProfile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtn_CreateProfile.Name = "toolStripBtn_CreateProfile";
            this.toolStripBtn_CreateProfile.Size = new System.Drawing.Size(50, 41);
            this.toolStripBtn_CreateProfile.Text = "Profile";
            this.toolStripBtn_CreateProfile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripBtn_CreateProfile.Visible = false;
            this.toolStripBtn_CreateProfile.Click += new System.EventHandler(this.toolStripBtn_CreateProfile_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 44);
            this.toolStripSeparator3.Visible = false;
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 44);
            this.toolStripSeparator4.Visible = false;
            // 
            // toolStripBtn_History
            // 
            this.toolStripBtn_History.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripBtn_History.Image = global::GMailBackup.Properties.Resources.history;
            this.toolStripBtn_History.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtn_History.Name = "toolStripBtn_History";
            this.toolStripBtn_History.Size = new System.Drawing.Size(55, 41);
            this.toolStripBtn_History.Text = "History";
            this.toolStripBtn_History.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripBtn_History.Visible = false;
            this.toolStripBtn_History.Click += new System.EventHandler(this.toolStripBtn_History_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 44);
            // 
            // toolStripBtn_Support
            // 
            this.toolStripBtn_Support.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripBtn_Support.Image = global::GMailBackup.Properties.Resources.support2;
            this.toolStripBtn_Support.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtn_Support.Name = "toolStripBtn_Support";
            this.toolStripBtn_Support.Size = new System.Drawing.Size(61, 41);
            this.toolStripBtn_Support.Text = "Support";
            this.toolStripBtn_Support.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripBtn_Support.Click += new System.EventHandler(this.toolStripBtn_Support_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 44);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 44);
            this.toolStripSeparator6.Visible = false;
            // 
            // toolStripButtonBuy
            // 
            this.toolStripButtonBuy.AutoSize = false;
            this.toolStripButtonBuy.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripButtonBuy.Image = global::GMailBackup.Properties.Resources.Buy_Now;
            this.toolStripButtonBuy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonBuy.Name = "toolStripButtonBuy";
            this.toolStripButtonBuy.Size = new System.Drawing.Size(61, 41);
            this.toolStripButtonBuy.Text = "  Buy  ";
            this.toolStripButtonBuy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonBuy.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 44);
            // 
            // toolStripBtn_Exit
            // 
            this.toolStripBtn_Exit.AutoSize = false;
            this.toolStripBtn_Exit.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripBtn_Exit.Image = global::GMailBackup.Properties.Resources.exit_icon;
            this.toolStripBtn_Exit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtn_Exit.Name = "toolStripBtn_Exit";
            this.toolStripBtn_Exit.Size = new System.Drawing.Size(61, 41);
            this.toolStripBtn_Exit.Text = "Exit    ";
            this.toolStripBtn_Exit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripBtn_Exit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripBtn_Exit.Click += new System.EventHandler(this.toolStripBtn_Exit_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.picHeader);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(2, 34);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1016, 87);
            this.panel1.TabIndex = 13;
            // 
            // picHeader
            // 
            this.picHeader.BackColor = System.Drawing.Color.Transparent;
            this.picHeader.BackgroundImage = global::GMailBackup.Properties.Resources.Header_Image_For_SingleUser_BackUP;
            this.picHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picHeader.ErrorImage = null;
            this.picHeader.InitialImage = null;
            this.picHeader.Location = new System.Drawing.Point(0, 0);
            this.picHeader.Margin = new System.Windows.Forms.Padding(0);
            this.picHeader.Name = "picHeader";
            this.picHeader.Size = new System.Drawing.Size(1016, 87);
            this.picHeader.TabIndex = 12;
            this.picHeader.TabStop = false;
            // 
            // imageListObj
            // 
            this.imageListObj.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListObj.ImageStream")));
            this.imageListObj.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListObj.Images.SetKeyName(0, "User.ico");
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(1020, 673);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.menuStrip_Main.ResumeLayout(false);
            this.menuStrip_Main.PerformLayout();
            this.panelforUserControl.ResumeLayout(false);
            this.toolStrip_Main.ResumeLayout(false);
            this.toolStrip_Main.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        
        /// <summary>
        /// Picks the header picture and panel background for the edition: the MULTI_USER backup
        /// type gets the apps-backup images, and every other value, NONE included, gets the
        /// single-user images.
        /// </summary>
        private void SetImages()
        {
            if (ObjectHolder.m_objBackUpTypeHolder == BACKUP_TYPE.MULTI_USER)
            {
                this.picHeader.BackColor = System.Drawing.Color.Transparent;
                this.picHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
                this.picHeader.Dock = System.Windows.Forms.DockStyle.Fill;
                this.picHeader.ErrorImage = null;
                this.picHeader.Image = global::GMailBackup.Properties.Resources.header_google_apps_backup;
                this.panelforUserControl.BackgroundImage =global::GMailBackup.Properties.Resources.google_apps_backup;
                this.picHeader.InitialImage = null;
                this.picHeader.Location = new System.Drawing.Point(2, 34);
                this.picHeader.Margin = new System.Windows.Forms.Padding(0);
                this.picHeader.Name = "picHeader";
                this.picHeader.Size = new System.Drawing.Size(1016, 87);
                this.picHeader.TabIndex = 8;
                this.picHeader.TabStop = false;
            }
            else
            {
                this.picHeader.BackColor = System.Drawing.Color.Transparent;
                this.picHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
                this.picHeader.Dock = System.Windows.Forms.DockStyle.Fill;
                this.picHeader.ErrorImage = null;
                this.picHeader.Image = global::GMailBackup.Properties.Resources.Header_Image_For_SingleUser_BackUP;
                this.panelforUserControl.BackgroundImage = global::GMailBackup.Properties.Resources.backgroundforGmailBackup;
                this.picHeader.InitialImage = null;
                this.picHeader.Location = new System.Drawing.Point(2, 34);
                this.picHeader.Margin = new System.Windows.Forms.Padding(0);
                this.picHeader.Name = "picHeader";
                this.picHeader.Size = new System.Drawing.Size(1016, 87);
                this.picHeader.TabIndex = 8;
                this.picHeader.TabStop = false;

                this.picHeader.TabStop = false;
            }
        }
        #region MessageHandlers

        #region LoginFailedhandler
        public void LoginFailedHandler()
        {
        }
        #endregion

        #endregion

        #region public Method

        /// <summary>
        /// Registers a DLL silently by running regsvr32 with /s and the quoted path, without a
        /// window, and blocks the calling thread until regsvr32 exits.
        /// </summary>
        public static void Registar_Dlls(string filePath)
        {
            string args = string.Empty;
            try
            {
                // The path is wrapped in quotes so a startup folder containing spaces reaches
                // regsvr32 as one argument.
                args = "/s \"" + filePath + "\"";
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = "regsvr32.exe";
                proc.StartInfo.Arguments = args;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.Start();
                // The exit code is not read after this wait, so only an exception while starting
                // the process reaches the catch below.
                proc.WaitForExit();
                proc.Close();
            }
            catch (Exception ex)
            {
                // Any failure is both logged and shown to the user in a message box, and the
                // method then returns normally, so the constructor's own catch blocks are not
                // reached from here.
                m_objLogManager.Error("FrmMain:Registar_Dlls--->" + ex.Message + "-" + ex.StackTrace + "\n");
                MessageBox.Show(ex.Message);
            }
            finally
            {
                args = null;
            }
        }

        #endregion

        #region private Methods

       
        //method for showing splash screen

        private void doSplash()
        {
            try
            {
                Splash objSplash = new Splash();
                objSplash.Show();
                objSplash.Opacity = 1;
                // Update paints the splash at once; Sleep then blocks this thread for 3000 ms with
                // no message processing, so the splash must already be drawn before it.
                objSplash.Update();
                System.Threading.Thread.Sleep(3000);
                objSplash.Close();
                objSplash.Dispose();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:doSplash--->" + ex.Message + "-" + ex.StackTrace + "\n");
                // After logging, the exception is rethrown, so the caller decides how a splash
                // failure is handled.
                throw;
            }
        }

        //method when form load
        private void FrmMain_Load(object sender, EventArgs e)
        {
            // In the full edition the Buy button and the separator beside it are hidden; in the
            // demo edition both keep their designer visibility.
            if (PrinoVex.Gadgets.Util.IsFullVersion())
            {
                toolStripButtonBuy.Visible = false;
                toolStripSeparator7.Visible = false;
            }
        }
        /// <summary>
        /// Shows the create-profile control and hooks the static download, report, cancel and
        /// backup-start events (once, as LoadControllBackup and LoadControllHistoryReport do). A
        /// created profile, or its Backup button, leads on to the backup screen.
        /// </summary>
        public void LoadControllProfile()
        {
            try
            {
                CreateProfile objCreateProfile = new CreateProfile();
                objCreateProfile.Cancel += new CreateProfile.OnCancel(ViewHomePage);
                objCreateProfile.ShowBackup += new CreateProfile.OnShowBackup(LoadControllBackup);
                HookOlderFlowEvents();
                // The previous screen is removed before the new control is added, so the panel
                // holds one docked screen at a time.
                panelforUserControl.Controls.Clear();
                objCreateProfile.Dock = DockStyle.Fill;
                panelforUserControl.Controls.Add(objCreateProfile);
                panelforUserControl.Refresh();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:LoadControllProfile--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        /// <summary>
        /// Returns to the welcome screen; used as the cancel, OK and finished target of several
        /// screens.
        /// </summary>
        private void ViewHomePage()
        {
            initWelcomeCntrl();
        }

        /// <summary>
        /// Reuses the create-profile control in edit mode: creating and backup are hidden, the
        /// update button is shown and the mail address is locked while the other fields are filled
        /// from the row passed in.
        /// </summary>
        public void LoadControllProfileForEdit(string f_profileName, string f_destinationFolder,string f_enableSSL, string f_userName,string f_password,int f_profileID)
        {
            try
            {
                CreateProfile objProfile = new CreateProfile();
                objProfile.CancelUpdate += new CreateProfile.OnCancelUpdate(LoadControllViewProfile);
                BusinessAccessLayer objBal = new BusinessAccessLayer();
                panelforUserControl.Controls.Clear();
                objProfile.Dock = DockStyle.Fill;
                panelforUserControl.Controls.Add(objProfile);
                panelforUserControl.Refresh();

                // The fields are set after the control is added to the panel, so its own load-time
                // code runs before these values are written.
                objProfile.btnCreateProfile.Visible = false;
                objProfile.btnBackup.Visible = false;
                objProfile.txtMailId.Enabled = false;
                objProfile.btnUpdateProfile.Visible = true;
                objProfile.txtProfileName.Text = f_profileName;
                objProfile.txtBackupFolder.Text = f_destinationFolder;
                objProfile.txtMailId.Text = f_userName;                
                // The stored password arrives encrypted and is shown decrypted through
                // BusinessAccessLayer.decryptPassword.
                objProfile.txtPassword.Text = objBal.decryptPassword(f_password);
                // The profile ID is kept in a static holder so the update started from the control
                // works on this profile.
                ObjectHolder.PROFILEID = f_profileID;
                // Only the exact string "True" checks SSL; "true", "1" or an empty value leave the
                // box unchecked.
                if (f_enableSSL == "True")                    
                    objProfile.checkBoxSSL.Checked = true;
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:LoadControllProfileForEdit--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }
        /// <summary>
        /// Shows the saved-profile list; editing a row goes to LoadControllProfileForEdit, cancel
        /// returns home, and a delete rebuilds the list by calling this method again, giving a new
        /// control with fresh data.
        /// </summary>
        public void LoadControllViewProfile()
        {
            try
            {
                ViewProfile objViewProfile = new ViewProfile();
                objViewProfile.GridEditProfile += new ViewProfile.OnGridEditProfile(LoadControllProfileForEdit);
                objViewProfile.Cancel += new ViewProfile.OnCancel(ViewHomePage);
                objViewProfile.RefreshOnDelete += new ViewProfile.OnRefreshOnDelete(LoadControllViewProfile);

                // Starting an edit from the grid disables the navigation items, which stay off
                // until EnableMenuItems runs on the next load of this screen.
                objViewProfile.Edit += new ViewProfile.OnEdit(DisableMenuItems);

                panelforUserControl.Controls.Clear();
                objViewProfile.Dock = DockStyle.Fill;
                panelforUserControl.Controls.Add(objViewProfile);
                EnableMenuItems();
               
                panelforUserControl.Refresh();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:LoadControllViewProfile--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }
        

        /// <summary>
        /// The handlers are hooked (once) before the control is created, so events raised while
        /// History is being built already reach this form.
        /// </summary>
        public void LoadControllHistoryReport()
        {
            try
            {
                HookOlderFlowEvents();
                History objHostory = new History();
                panelforUserControl.Controls.Clear();
                objHostory.Dock = DockStyle.Fill;
                panelforUserControl.Controls.Add(objHostory);
                panelforUserControl.Refresh();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:LoadControllHistoryReport--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        //Load Profile UserControl
        public void LoadControllBackup()
        {           
            try
            {
                // Home is enabled so the user can leave the backup screen.
                toolStripButton_Home.Enabled = true;
                
                Backup objBackup = new Backup();
                BusinessAccessLayer objBal = new BusinessAccessLayer();
                // Hooked before the control is created, so events raised while Backup is being
                // built already reach this form.
                HookOlderFlowEvents();
                panelforUserControl.Controls.Clear();
                objBackup.Dock = DockStyle.Fill;
                panelforUserControl.Controls.Add(objBackup);
                panelforUserControl.Refresh();
            }
            catch (Exception ex)
            {
               m_objLogManager.Error("FrmMain:LoadControllBackup--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        public void networkChanged()
        {

        }

        /// <summary>
        /// Hooks the older flow's static events to this form once, however often its screens are
        /// shown (hooked on each visit, one backup start would build a progress control and a report
        /// per visit); p_bHook false only unhooks them.
        /// </summary>
        private void HookOlderFlowEvents(bool p_bHook = true)
        {
            // All eight handlers are removed first; a removal that finds no subscription does
            // nothing, so after this step each handler is subscribed zero times, and the adds
            // below bring it to exactly one.
            BusinessAccessLayer.DownloadStart -= LoadControllBackupProgress;
            CreateProfile.LoadReport -= LoadControllReport;
            Backup.CancelReport -= ViewHomePage;
            ExportManager.DisplayProgress -= LoadControllBackupProgress;
            Backup.BackupStart -= DisableMenuItems;
            History.LoadReportHistory -= LoadControllReport;
            History.BackupResumeStart -= DisableMenuItems;
            History.CancelHistoryReport -= ViewHomePage;
            // With p_bHook false the method stops here, leaving every handler unsubscribed.
            if (!p_bHook)
                return;
            BusinessAccessLayer.DownloadStart += new BusinessAccessLayer.OnDownloadStart(LoadControllBackupProgress);
            CreateProfile.LoadReport += new CreateProfile.OnLoadReport(LoadControllReport);
            Backup.CancelReport += new Backup.OnCancelReport(ViewHomePage);
            ExportManager.DisplayProgress += new ExportManager.OnDisplayProgress(LoadControllBackupProgress);
            Backup.BackupStart += new Backup.OnBackupStart(DisableMenuItems);
            History.LoadReportHistory += new History.OnLoadReportHistory(LoadControllReport);
            History.BackupResumeStart += new History.OnBackupResumeStart(DisableMenuItems);
            History.CancelHistoryReport += new History.OnCancelHistoryReport(ViewHomePage);
        }
        /// <summary>
        /// Turns off navigation while a backup runs; toolStripBtn_Backup is left as it is, while
        /// EnableMenuItems does turn it back on.
        /// </summary>
        public void DisableMenuItems()
        {
            toolStripButton_Home.Enabled = false;
            toolStripBtn_CreateProfile.Enabled = false;
            toolStripBtn_History.Enabled = false;
            profileToolStripMenuItem1.Enabled = false;
            backupToolStripMenuItem.Enabled = false;
            historyToolStripMenuItem.Enabled = false;
        }
        /// <summary>
        /// Turns on every navigation item, Backup included, and is called each time the profile
        /// list is shown.
        /// </summary>
        public void EnableMenuItems()
        {
            toolStripButton_Home.Enabled = true;
            toolStripBtn_CreateProfile.Enabled = true;
            toolStripBtn_Backup.Enabled = true;
            toolStripBtn_History.Enabled = true;
            profileToolStripMenuItem1.Enabled = true;
            backupToolStripMenuItem.Enabled = true;
            historyToolStripMenuItem.Enabled = true;
        }
        /// <summary>
        /// Shows the report screen whose OK button leads back home; it is reached from the profile
        /// and history report events and from cancelling a download.
        /// </summary>
        public void LoadControllReport()
        {
            try
            {
                Report objReport = new Report();
                objReport.OkButton += new Report.OnOkButton(ViewHomePage);
                panelforUserControl.Controls.Clear();
                objReport.Dock = DockStyle.Fill;
                panelforUserControl.Controls.Add(objReport);
                panelforUserControl.Refresh();
                // DoEvents processes pending window messages so the report is painted before
                // control returns to whatever raised the event.
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:LoadControllReport--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        /// <summary>
        /// Shows the progress screen for the profile path; it is the target of both DownloadStart
        /// and DisplayProgress.
        /// </summary>
        public void LoadControllBackupProgress()
        {
            // When called from a thread other than the UI thread, the method re-enters itself
            // through Invoke, which waits until the UI thread has built the control.
            if (this.InvokeRequired)
            {
                BusinessAccessLayer.OnDownloadStart objDelegate = new  BusinessAccessLayer.OnDownloadStart(LoadControllBackupProgress);
                this.Invoke(objDelegate);
            }
            else
            {
                BackupProgress objBackUpProgress = new BackupProgress();
                // Cancelling the download goes straight to the report screen.
                objBackUpProgress.CancelDownload += new BackupProgress.OnCancelDownload(LoadControllReport);
                panelforUserControl.Controls.Clear();
                objBackUpProgress.Dock = DockStyle.Fill;
                panelforUserControl.Controls.Add(objBackUpProgress);
                panelforUserControl.Refresh();
            }
        }

        //Method for showing detail progress details for multiuser
        public void LoadMultiUserProgressDetails()
        {
            // Reads the configured file size limit; an empty or null value becomes the string "1"
            // before it is passed on.
            string strFileSize = ConfigurationManager.FILE_SIZE_LIMIT;
            try
            {
                // Backup and its menu item are turned off for the whole run and are turned on
                // again by the all-users-completed handler or by the catch below.
                toolStripBtn_Backup.Enabled = false;
                backupToolStripMenuItem.Enabled = false;
                if (string.IsNullOrEmpty(strFileSize))
                {
                    strFileSize = Convert.ToString(1);
                }

                //--------------------Download Options Values----------------------------------//
                ClsGMailDownLoadOptions objGMailDownLoadOptions = new ClsGMailDownLoadOptions(Emails, Contacts, Documents, Calendar
                    , Revisions, EMLFormat, DestinationFolder, m_dtDownLoadStartDateTime, m_dtDownLoadEndDatetime, m_bDeleteAfterDownLoad,strFileSize);
                //------------------------------------------------------------------------------//

                MutiUserBackUpControlProgress objMultiUserBackUp = new MutiUserBackUpControlProgress(objGMailDownLoadOptions, m_objMultiUserListDictionary);
                panelforUserControl.Controls.Clear();
                // Subscribed before the backup starts, so a run that finishes at once still
                // reports back to this form.
                objMultiUserBackUp.OnAllUsersCompleted += new MutiUserBackUpControlProgress.dAllUsersCompleted(m_objMultiUserBackUp_OnAllUsersCompleted);
                objMultiUserBackUp.Dock = DockStyle.Fill;
                panelforUserControl.Controls.Add(objMultiUserBackUp);
                // Starts the backup after the control is in the panel, using the option fields and
                // m_objMultiUserListDictionary as they stand at this moment.
                objMultiUserBackUp.StartMultiUserBackUpBackUp();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:LoadMultiUserProgressDetails--->" + ex.Message + "-" + ex.StackTrace + "\n");
                // On any failure Backup and its menu item are turned back on here, as they would
                // otherwise stay disabled.
                toolStripBtn_Backup.Enabled = true;
                backupToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Matches the signature of m_objMultiUserBackUp_OnAllUsersCompleted so that handler can be
        /// passed to Invoke.
        /// </summary>
        public delegate void OnUpdateBackUpButton(int p_intTotalUsersInProcess);

        //Method for UpDating BackUp Button
        public void m_objMultiUserBackUp_OnAllUsersCompleted(int p_intThreadCount)
        {
            // Runs when the progress control reports that all users are done; the count is only
            // passed along when marshalling and is not used otherwise.
            try
            {
                // Off the UI thread the method re-invokes itself synchronously through Invoke, so
                // the controls below are only touched on the UI thread.
                if (this.InvokeRequired)
                {
                    OnUpdateBackUpButton objDelegate = new OnUpdateBackUpButton(m_objMultiUserBackUp_OnAllUsersCompleted);
                    this.Invoke(objDelegate, p_intThreadCount);
                }
                else
                {
                    // Turns Backup back on and tells the user the download finished.
                    toolStripBtn_Backup.Enabled = true;
                    backupToolStripMenuItem.Enabled = true;
                    Util.ShowAlert(Constants.CAPTION, Constants.PRODUCTNAME, "Downloading completed successfully.", Choice.OK, IconType.INFORMATION);
                }
            }
            catch (Exception)
            {
                // If the alert or the invoke throws, the Backup button and menu item are still
                // turned back on, and the exception is not logged.
                toolStripBtn_Backup.Enabled = true;
                backupToolStripMenuItem.Enabled = true;
            }
        }

        //Load Profile UserControl for GoogleApps
        public void LoadMultiUserControllProfile()
        {
            // Asks for credentials in a modal dialog, builds the user list control from decrypted
            // app settings, and either shows it or, for a single user, moves straight to the next
            // step.
            try
            {
                // The type stored in ObjectHolder picks the admin dialog for MULTI_USER and the
                // single-user dialog for every other value.
                if (ObjectHolder.m_objBackUpTypeHolder == BACKUP_TYPE.MULTI_USER)
                {
                    AdminCredentials m_objAdminCredentials = new AdminCredentials();
                    RegisterEventsForAdminCredentials(ref m_objAdminCredentials);
                    // The dialog's events fire while it is open, so the CSV path, radio button and
                    // credentials fields are filled before ShowDialog returns.
                    m_objAdminCredentials.ShowDialog();

                    // On cancel the toolbar is reset so only Backup stays usable, and nothing else
                    // runs.
                    if (DialogResult.Cancel == m_objAdminCredentials.DialogResult)
                    {
                        toolStripBtn_CreateProfile.Enabled = false;
                        toolStripBtn_Backup.Enabled = true;
                        toolStripBtn_History.Enabled = false;
                        profileToolStripMenuItem1.Enabled = false;
                        backupToolStripMenuItem.Enabled = true;
                        historyToolStripMenuItem.Enabled = false;
                        toolStripButton_Home.Enabled = false;
                        return;
                    }

                    //-------------------------------Decrypting Domanname,Admin Name and pass
                    string strDomainName = Util.Decrypt(System.Configuration.ConfigurationManager.AppSettings["DomainName"], true);
                    string strAdminName = Util.Decrypt(System.Configuration.ConfigurationManager.AppSettings["AdminUserName"], true);
                    string strAdminPassword = Util.Decrypt(System.Configuration.ConfigurationManager.AppSettings["AdminPass"], true);
                    //-----------------------------------------------------------------------

                    CreateMultiUserProfie objMultiUserProfile = new CreateMultiUserProfie(strDomainName, strAdminName + "@" + strDomainName, strAdminPassword);

                    //Clear The Grid for First time
                    objMultiUserProfile.ClearGridRows();
                    // When the user list is confirmed, the OnUpdateDictionary handler stores it
                    // and moves on to the download options screen.
                    objMultiUserProfile.OnUpdateDictionary += new CreateMultiUserProfie.UdateDictionary(m_objMultiUserProfile_OnUpdateDictionary);

                    // The user source is chosen by the text of the radio button the dialog
                    // reported; a null field here throws, and the catch at the end logs it.
                    if (this.m_ImportUserRadioButton.Text.Equals("Single User Backup", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A single user is looked up only when both the name and password are
                        // non-empty; otherwise the grid stays as cleared above.
                        if (!string.IsNullOrEmpty(m_strUserNameForSingleUser) && !string.IsNullOrEmpty(m_strUserPasswordSingleUser))
                            objMultiUserProfile.GetSingleUser(m_strUserNameForSingleUser, m_strUserPasswordSingleUser);
                    }
                    else if (this.m_ImportUserRadioButton.Text.Equals("Import From CSV", StringComparison.InvariantCultureIgnoreCase))
                    {
                        objMultiUserProfile.GetAllUserFromCSVFile(m_strCSVFilePath);
                    }
                    else // Default is all users
                    {
                        // Any other radio text, or a button for all users, loads every user from
                        // the server.
                        objMultiUserProfile.GetAllUsersFromServer();
                    }

                    // Unlike the single-user branch, this control is always placed in the panel so
                    // the user can review the list.
                    objMultiUserProfile.Dock = DockStyle.Fill;
                    panelforUserControl.Controls.Clear();
                    panelforUserControl.Controls.Add(objMultiUserProfile);
                }
                else
                {
                    // The single-user dialog reports only a name and password, so no CSV path or
                    // radio button is involved on this path.
                    SinleUserCredentials m_objAdminCredentials = new SinleUserCredentials();
                    RegisterEventsForSingleUserCredentials(ref m_objAdminCredentials);
                    m_objAdminCredentials.ShowDialog();
                    // Cancel resets the toolbar the same way as in the admin branch and returns.
                    if (DialogResult.Cancel == m_objAdminCredentials.DialogResult)
                    {
                        toolStripBtn_CreateProfile.Enabled = false;
                        toolStripBtn_Backup.Enabled = true;
                        toolStripBtn_History.Enabled = false;
                        profileToolStripMenuItem1.Enabled = false;
                        backupToolStripMenuItem.Enabled = true;
                        historyToolStripMenuItem.Enabled = false;
                        toolStripButton_Home.Enabled = false;
                        return;
                    }

                    //-------------------------------Decrypting Domanname,Admin Name and pass
                    string strDomainName = Util.Decrypt(System.Configuration.ConfigurationManager.AppSettings["DomainName"], true);
                    string strAdminName = Util.Decrypt(System.Configuration.ConfigurationManager.AppSettings["AdminUserName"], true);
                    string strAdminPassword = Util.Decrypt(System.Configuration.ConfigurationManager.AppSettings["AdminPass"], true);
                    //-----------------------------------------------------------------------

                    CreateMultiUserProfie objMultiUserProfile = new CreateMultiUserProfie(strDomainName, strAdminName + "@" + strDomainName, strAdminPassword);

                    //Clear The Grid for First time
                    objMultiUserProfile.ClearGridRows();
                    objMultiUserProfile.OnUpdateDictionary += new CreateMultiUserProfie.UdateDictionary(m_objMultiUserProfile_OnUpdateDictionary);
                    // Kept name and password from an earlier dialog are used here as well, because
                    // the handlers never clear these fields.
                    if (!string.IsNullOrEmpty(m_strUserNameForSingleUser) && !string.IsNullOrEmpty(m_strUserPasswordSingleUser))
                        objMultiUserProfile.GetSingleUser(m_strUserNameForSingleUser, m_strUserPasswordSingleUser);

                    // SINGLE_USER skips showing the list and moves straight on with
                    // ProcessOnNextButtonClick; for a value matched by neither case, such as NONE,
                    // nothing is added and the panel keeps its previous screen.
                    BACKUP_TYPE p_objBackUpType = ObjectHolder.m_objBackUpTypeHolder;
                    switch (p_objBackUpType)
                    {
                        case BACKUP_TYPE.SINGLE_USER:
                            objMultiUserProfile.ProcessOnNextButtonClick();
                            break;
                        case BACKUP_TYPE.MULTI_USER:
                            objMultiUserProfile.Dock = DockStyle.Fill;
                            panelforUserControl.Controls.Clear();                            
                            panelforUserControl.Controls.Add(objMultiUserProfile);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:LoadMultiUserControllProfile--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        //Method for RegisterEvents.
        private void RegisterEventsForSingleUserCredentials(ref SinleUserCredentials p_objSingleUserCredentials)
        {
            try
            {
                // Wires the dialog's credentials event to this form before the dialog is shown.
                p_objSingleUserCredentials.OnGetUserNameAndPassWord += new SinleUserCredentials.GetUserNameAndPassWord(p_objSingleUserCredentials_OnGetUserNameAndPassWord);
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:RegisterEventsForSingleUserCredentials--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }


        //Method for on getting user name and password
        private void p_objSingleUserCredentials_OnGetUserNameAndPassWord(string p_strUserName, string p_strUserPassword)
        {
            try
            {
                // Empty input is ignored, so the field keeps whatever earlier value it had.
                if (!string.IsNullOrEmpty(p_strUserName))
                    m_strUserNameForSingleUser = p_strUserName;

                if (!string.IsNullOrEmpty(p_strUserPassword))
                    m_strUserPasswordSingleUser = p_strUserPassword;
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:m_objAdminCredentials_OnGetUserNameAndPassWord--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }
        //Method for RegisterEvents.
        private void RegisterEventsForAdminCredentials(ref AdminCredentials m_objAdminCredentials)
        {
            try
            {
                // All three events must be wired before ShowDialog, because they fire while the
                // dialog is open.
                m_objAdminCredentials.OnGetCSVPath += new AdminCredentials.GetCSVFileName(m_objAdminCredentials_OnGetCSVPath);
                m_objAdminCredentials.OnGetImportRadioButton += new AdminCredentials.GetUserImportRadioButtonFileName(m_objAdminCredentials_OnGetImportRadioButton);
                m_objAdminCredentials.OnGetUserNameAndPassWord += new AdminCredentials.GetUserNameAndPassWord(m_objAdminCredentials_OnGetUserNameAndPassWord);
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:RegisterEventsForAdminCredentials--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        //Method for on getting user name and password
        private void m_objAdminCredentials_OnGetUserNameAndPassWord(string p_strUserName, string p_strUserPassword)
        {
            try
            {
                // Same rule as the single-user handler: only non-empty values replace the stored
                // name and password.
                if (!string.IsNullOrEmpty(p_strUserName))
                    m_strUserNameForSingleUser = p_strUserName;

                if (!string.IsNullOrEmpty(p_strUserPassword))
                    m_strUserPasswordSingleUser = p_strUserPassword;
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:m_objAdminCredentials_OnGetUserNameAndPassWord--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        //Method for ImportUserRadioButton
        private void m_objAdminCredentials_OnGetImportRadioButton(RadioButton p_ImportRadioButton)
        {
            try
            {
                // Keeps a reference to the control itself rather than its text, so the Text read
                // later is whatever the button shows at that time.
                m_ImportUserRadioButton = p_ImportRadioButton;
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:m_objAdminCredentials_OnGetImportRadioButton--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
            finally
            {
            }
        }

        //Method for on Getting CSV File Path
        private void m_objAdminCredentials_OnGetCSVPath(string p_strCSVFilePath)
        {
            try
            {
                m_strCSVFilePath = p_strCSVFilePath;
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:m_objAdminCredentials_OnGetCSVPath--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        #endregion

        #region Event Handlers
        //History tab click
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // History handlers disable the History items while the history screen is shown and
            // enable the others; the first History assignment is repeated further down with the
            // same value.
            toolStripBtn_CreateProfile.Enabled = true;
            toolStripBtn_Backup.Enabled = true;
            toolStripBtn_History.Enabled = false;
            profileToolStripMenuItem1.Enabled = true;
            backupToolStripMenuItem.Enabled = true;
            historyToolStripMenuItem.Enabled = false;
            toolStripButton_Home.Enabled = true;
            toolStripBtn_History.Enabled = false;
            LoadControllHistoryReport();
        }

       
        //new profile creation
        private void createToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LoadControllProfile();
        }

        //Method for viewing profile
        private void viewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LoadControllViewProfile();
        }

        /// <summary>
        /// The Profile button shows the saved-profile list, not the create form, and disables
        /// itself while that list is shown.
        /// </summary>
        private void toolStripBtn_CreateProfile_Click(object sender, EventArgs e)
        {
            toolStripBtn_Backup.Enabled = true;
            toolStripBtn_History.Enabled = true;
            profileToolStripMenuItem1.Enabled = true;
            backupToolStripMenuItem.Enabled = true;
            historyToolStripMenuItem.Enabled = true;
            toolStripButton_Home.Enabled = true;
            toolStripBtn_CreateProfile.Enabled = false;
            LoadControllViewProfile();
        }

        /// <summary>
        /// Closing asks for confirmation; No cancels the close, Yes writes the end time and
        /// saved-mail count to the log history and ends the UI thread's message loop.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (PrinoVex.Gadgets.Util.ShowAlert("Fendevo", ConfigurationManager.PRODUCTNAME, "Are you sure, you want to close this application?", PrinoVex.Gadgets.Choice.YESNO, PrinoVex.Gadgets.IconType.INFORMATION) == System.Windows.Forms.DialogResult.No)
            {
                e.Cancel = true;
            }
            else
            {
                DateTime dteEndTime = DateTime.Now;
                int InResult = 1;
                // The result of the history update is assigned but not read afterwards.
                InResult = m_objBAL.updateLogHistoryOnFrmClosing(dteEndTime, ObjectHolder.MAILSAVEDCOUNT, false);
                // ExitThread ends the message loop on this thread before the form disposes itself.
                Application.ExitThread();
                Dispose();
            }
        }
     
        /// <summary>
        /// Uses the same confirmation and history update as closing, then disposes the form without
        /// calling ExitThread.
        /// </summary>
        private void exitToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (PrinoVex.Gadgets.Util.ShowAlert("Fendevo", ConfigurationManager.PRODUCTNAME, "Are you sure, you want to close this application?", PrinoVex.Gadgets.Choice.YESNO, PrinoVex.Gadgets.IconType.INFORMATION) == System.Windows.Forms.DialogResult.No)
            {

            }
            else
            {
                DateTime ddEndTime = DateTime.Now;
                int InResult = 1;
                InResult = m_objBAL.updateLogHistoryOnFrmClosing(ddEndTime, ObjectHolder.MAILSAVEDCOUNT, false);
                Dispose();
            }
        }

        /// <summary>
        /// Same behaviour as the File &gt; Exit menu item.
        /// </summary>
        private void toolStripBtn_Exit_Click(object sender, EventArgs e)
        {
            if (PrinoVex.Gadgets.Util.ShowAlert("Fendevo", ConfigurationManager.PRODUCTNAME, "Are you sure, you want to close this application?", PrinoVex.Gadgets.Choice.YESNO, PrinoVex.Gadgets.IconType.INFORMATION) == System.Windows.Forms.DialogResult.No)
            {

            }
            else
            {
                DateTime ddEndTime = DateTime.Now;
                int InResult = 1;
                InResult = m_objBAL.updateLogHistoryOnFrmClosing(ddEndTime, ObjectHolder.MAILSAVEDCOUNT, false);
                Dispose();
            }
        }

        /// <summary>
        /// Handles the welcome screen's Start Backup link by choosing the backup path from
        /// RUN_OLDER_CODE, the same way the toolbar Backup button does.
        /// </summary>
        private void welCome1_SendProductLinkEvent(object sender, LinkEventArgs e)
        {
            try
            {
            toolStripBtn_CreateProfile.Enabled = true;
            toolStripBtn_Backup.Enabled = false;
            toolStripBtn_History.Enabled = true;
            profileToolStripMenuItem1.Enabled = true;
            historyToolStripMenuItem.Enabled = true;
            toolStripButton_Home.Enabled = true;
            // An empty setting falls back to "Multi User BackUp" below, so the multi-user path is
            // the default.
            m_strSelectedDownLoadMode = ConfigurationManager.RUN_OLDER_CODE;

            if (string.IsNullOrEmpty(m_strSelectedDownLoadMode))
            {
                m_strSelectedDownLoadMode = "Multi User BackUp";
            }



            // Comparison here is exact and case-sensitive, e.g. a setting of "single user backup"
            // falls into the else branch below.
            if (m_strSelectedDownLoadMode.Equals("Single User BackUp"))
            {
                LoadControllProfile();
            }
            else if (m_strSelectedDownLoadMode.Equals("Multi User BackUp"))
            {

                LoadMultiUserControllProfile();
            }
            else
            {
                // Any unrecognised mode leaves only Backup and its menu item enabled.
                toolStripBtn_CreateProfile.Enabled = false;
                toolStripBtn_Backup.Enabled = true;
                toolStripBtn_History.Enabled = false;
                profileToolStripMenuItem1.Enabled = false;
                backupToolStripMenuItem.Enabled = true;
                historyToolStripMenuItem.Enabled = false;
                toolStripButton_Home.Enabled = false;
            }
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:toolStripBtn_Backup_Click--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        //Method for onHelpLinkClick
        private void helpLink_clicked(object sender, LinkEventArgs e)
        {
            // Builds a help file path from the startup folder and HELPEXTENSION: "pdf" gives
            // Help.pdf, "chm" gives Help.chm, and any other value leaves the folder path itself,
            // which is then opened.
            try
            {
            string filePath = Application.StartupPath.ToString();
            if (ConfigurationManager.HELPEXTENSION == "pdf")
            {
                filePath += "\\Help.pdf";
            }
            else if (ConfigurationManager.HELPEXTENSION == "chm")
            {
                filePath += "\\Help.chm";
            }
            // Any exception, including a missing file, is swallowed without logging.
            OpenWithShell(filePath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the About box; the decrypted BackupType setting "MultiUser", in any letter case,
        /// picks the apps-backup page, any other non-empty value picks the single-user page, and an
        /// empty value shows nothing.
        /// </summary>
        private void aboutUsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            string strBackUpType = string.Empty;
            string strMethodName = "aboutUsToolStripMenuItem1_Click";
            try
            {
                strBackUpType = Util.Decrypt(System.Configuration.ConfigurationSettings.AppSettings["BackupType"], true);
                if (!string.IsNullOrEmpty(strBackUpType))
                {
                    if (strBackUpType.Equals("MultiUser", StringComparison.CurrentCultureIgnoreCase))
                    {
                        Util.ShowAboutUs("PrinoVex", ConfigurationManager.PRODUCTNAME, ConfigurationManager.PRODUCTVERSION_INTERNAL, "http://www.vendor.example/google-apps-email-backup.html");
                    }
                    else
                    {
                        Util.ShowAboutUs("PrinoVex", ConfigurationManager.PRODUCTNAME, ConfigurationManager.PRODUCTVERSION_INTERNAL, "http://www.vendor.example/gmail-backup.html/");
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:" + strMethodName + "--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        /// <summary>
        /// Opens the support chat page in Internet Explorer; the toolbar Support button does the
        /// same.
        /// </summary>
        private void supportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IExplore.exe", "http://messenger.providesupport.com/messenger/SUPPORT_ACCOUNT.html");
        }

        private void toolStripBtn_Support_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("IExplore.exe", "http://messenger.providesupport.com/messenger/SUPPORT_ACCOUNT.html");
        }
        #endregion          

        #region Private Methods

        /// <summary>
        /// Opens a file or folder with the shell. Mono 6.8 starts no opener for a file it cannot run
        /// itself, so there the desktop opener xdg-open takes it (its backslashes made slashes).
        /// </summary>
        internal static void OpenWithShell(string p_strPath)
        {
            // On .NET a failing start throws to the caller; on Mono a Win32Exception falls to
            // xdg-open, e.g. "/opt/app\Help.pdf" becomes "/opt/app/Help.pdf".
            try { Process.Start(p_strPath); }
            catch (Win32Exception) when (Type.GetType("Mono.Runtime") != null) { Process.Start("xdg-open", "\"" + p_strPath.Replace('\\', '/') + "\""); }
        }

        /// <summary>
        /// Writes the method name, message and stack trace as three separate error entries.
        /// </summary>
        public void logException(string methodName, Exception ex)
        {
            m_objLogManager.Error("Method Name:" + methodName + Environment.NewLine);
            m_objLogManager.Error("Message:" + ex.Message + Environment.NewLine);
            m_objLogManager.Error("Stack Trace:" + ex.StackTrace);


        }

        /// <summary>
        /// Toolbar Backup handler; unlike the other entry points it compares the mode text ignoring
        /// case, so "single user backup" also selects the profile path here.
        /// </summary>
        private void toolStripBtn_Backup_Click(object sender, EventArgs e)
        {
            try
            {
                toolStripBtn_CreateProfile.Enabled = true;
                toolStripBtn_Backup.Enabled = true;
                toolStripBtn_History.Enabled = true;
                profileToolStripMenuItem1.Enabled = true;
                historyToolStripMenuItem.Enabled = true;
                toolStripButton_Home.Enabled = true;
                m_strSelectedDownLoadMode = ConfigurationManager.RUN_OLDER_CODE;

                if (string.IsNullOrEmpty(m_strSelectedDownLoadMode))
                {
                    m_strSelectedDownLoadMode = "Multi User BackUp";
                }



                if (m_strSelectedDownLoadMode.Equals("Single User BackUp", StringComparison.CurrentCultureIgnoreCase))
                {
                    LoadControllProfile();
                }
                else if (m_strSelectedDownLoadMode.Equals("Multi User BackUp", StringComparison.CurrentCultureIgnoreCase))
                {

                    LoadMultiUserControllProfile();
                }
                else
                {
                    // An unrecognised mode resets the toolbar so only Backup and its menu item
                    // stay usable.
                    toolStripBtn_CreateProfile.Enabled = false;
                    toolStripBtn_Backup.Enabled = true;
                    toolStripBtn_History.Enabled = false;
                    profileToolStripMenuItem1.Enabled = false;
                    backupToolStripMenuItem.Enabled = true;
                    historyToolStripMenuItem.Enabled = false;
                    toolStripButton_Home.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:toolStripBtn_Backup_Click--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        //Method for After BackUpClick
        public void AfterBackUpClick()
        {
            // Same dispatch as the welcome link, with case-sensitive mode comparison, for callers
            // outside this form.
            try
            {
                toolStripBtn_CreateProfile.Enabled = true;
                toolStripBtn_Backup.Enabled = true;
                toolStripBtn_History.Enabled = true;
                profileToolStripMenuItem1.Enabled = true;
                historyToolStripMenuItem.Enabled = true;
                toolStripButton_Home.Enabled = true;
                m_strSelectedDownLoadMode = ConfigurationManager.RUN_OLDER_CODE;

                if (string.IsNullOrEmpty(m_strSelectedDownLoadMode))
                {
                    m_strSelectedDownLoadMode = "Multi User BackUp";
                }



                if (m_strSelectedDownLoadMode.Equals("Single User BackUp"))
                {
                    LoadControllProfile();
                }
                else if (m_strSelectedDownLoadMode.Equals("Multi User BackUp"))
                {

                    LoadMultiUserControllProfile();
                }
                else
                {
                    toolStripBtn_CreateProfile.Enabled = false;
                    toolStripBtn_Backup.Enabled = true;
                    toolStripBtn_History.Enabled = false;
                    profileToolStripMenuItem1.Enabled = false;
                    backupToolStripMenuItem.Enabled = true;
                    historyToolStripMenuItem.Enabled = false;
                    toolStripButton_Home.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:AfterBackUpClick--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        //Method for Updating Credentials
        private void m_objMultiUserProfile_OnUpdateDictionary(ListDictionary p_objListDictionary)
        {
            try
            {
                // Stores the user list for LoadMultiUserProgressDetails before the options screen
                // replaces the list screen.
                m_objMultiUserListDictionary = p_objListDictionary;
                LoadDownLoadOptionsUserControl();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:m_objMultiUserProfile_OnUpdateDictionary--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        //Method for loading DownLoadOptions User Control
        private void LoadDownLoadOptionsUserControl()
        {
            try
            {
                // Clears the panel first, so the DownloadOptions control becomes the only screen.
                panelforUserControl.Controls.Clear();
                DownloadOptions objDownLoadOptions = new DownloadOptions();
                objDownLoadOptions.Dock = DockStyle.Fill;
                panelforUserControl.Controls.Add(objDownLoadOptions);
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:LoadDownLoadOptionsUserControl--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        //Get BackUp Type
        private void GetBackUpType()
        {
            try
            {
                // Shows the backup type dialog modally; its radio button event sets the mode while
                // it is open, and cancel clears the mode to an empty string.
                BackUpTypeOption m_objTypeOption = new BackUpTypeOption();
                m_objTypeOption.OnAdvaceTypeRecoverClick += new BackUpTypeOption.OnAdvanceTypeOptionBtnClick(m_objBackUpType_OnAdvaceTypeRecoverClick);
                m_objTypeOption.ShowDialog();
                if (DialogResult.Cancel == m_objTypeOption.DialogResult)
                {
                    m_strSelectedDownLoadMode = "";
                }
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:GetBackUpType--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        //Method for Recover Optin
        private void m_objBackUpType_OnAdvaceTypeRecoverClick(RadioButton rb)
        {
            try
            {
                // Only the two known radio texts change the mode; any other text leaves it
                // unchanged.
                switch (rb.Text.ToString())
                {

                    case "Single User BackUp":
                        m_strSelectedDownLoadMode = rb.Text.ToString();
                        break;
                    case "Multi User BackUp":
                        m_strSelectedDownLoadMode = rb.Text.ToString();
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:m_objBackUpType_OnAdvaceTypeRecoverClick--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        //Method for BackUpWorker
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }

        //History tab click
        private void toolStripBtn_History_Click(object sender, EventArgs e)
        {
            try
            {
                // Same item states as the History menu handler, but any exception here is logged.
                toolStripBtn_CreateProfile.Enabled = true;
                toolStripBtn_Backup.Enabled = true;
                toolStripBtn_History.Enabled = false;
                profileToolStripMenuItem1.Enabled = true;
                backupToolStripMenuItem.Enabled = true;
                historyToolStripMenuItem.Enabled = false;
                toolStripButton_Home.Enabled = true;
                toolStripBtn_History.Enabled = false;
                LoadControllHistoryReport();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:toolStripBtn_History_Click--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        //Method for Loading Welcome Entry Pannel
        private void initWelcomeCntrl()
        {
            try
            {
                // Every navigation item except Home is enabled; the Home handler turns Home off
                // after this returns.
                toolStripBtn_CreateProfile.Enabled = true;
                toolStripBtn_Backup.Enabled = true;
                toolStripBtn_History.Enabled = true;
                profileToolStripMenuItem1.Enabled = true;
                backupToolStripMenuItem.Enabled = true;
                historyToolStripMenuItem.Enabled = true;
                panelforUserControl.Controls.Clear();
                // A new WelCome control is created each time, so its link handlers are attached to
                // this instance only.
                m_objWelcomeCntrl = new WelCome();                
                m_objWelcomeCntrl.FirstLink = "Start Backup";
                m_objWelcomeCntrl.FirstLinkText = "Starts the backup process";
                m_objWelcomeCntrl.SecondLinkText = "Read about Prinovex Gmail backup tool and its usage";
                // The product link runs the backup path dispatch and the help link opens the help
                // file.
                m_objWelcomeCntrl.SendProductLinkEvent +=new WelCome.SendEventHandler(welCome1_SendProductLinkEvent);
                m_objWelcomeCntrl.SendHelpLinkEvent += new PrinoVex.UIFramework.WelCome.SendEventHandler(helpLink_clicked);
                m_objWelcomeCntrl.Dock = DockStyle.Fill;
                panelforUserControl.Controls.Add(m_objWelcomeCntrl);
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:initWelcomeCntrl--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        private void toolStripButton_Home_Click(object sender, EventArgs e)
        {
            initWelcomeCntrl();
            // Home is disabled because the welcome screen is already shown.
            toolStripButton_Home.Enabled = false;
        }

        #endregion

        /// <summary>
        /// Adds two extended window styles to the form each time its handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams handleparam = base.CreateParams;
                // WS_EX_COMPOSITED and then WS_EX_LAYERED; a layered window needs its alpha set,
                // which OnHandleCreated does.
                handleparam.ExStyle |= 0x02000000;
                handleparam.ExStyle |= 0x00080000;
                return handleparam;
            }
        }

        /// <summary>
        /// Native call used only on Windows, to give the layered form its opacity.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetLayeredWindowAttributes(IntPtr hwnd, uint crKey, byte bAlpha, uint dwFlags);

        /// <summary>
        /// Gives the layered window full opacity each time its handle is created, so Windows draws it.
        /// Mono has no user32 and draws the form without it.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (Type.GetType("Mono.Runtime") == null)
                SetLayeredWindowAttributes(this.Handle, 0, 255, 0x00000002);
        }

        /// <summary>
        /// Menu Backup handler; it disables the toolbar Backup button but leaves its own menu item
        /// as it was, then dispatches on the mode with case-sensitive comparison.
        /// </summary>
        private void backupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                toolStripBtn_CreateProfile.Enabled = true;
                toolStripBtn_Backup.Enabled = false;
                toolStripBtn_History.Enabled = true;
                profileToolStripMenuItem1.Enabled = true;
                historyToolStripMenuItem.Enabled = true;
                toolStripButton_Home.Enabled = true;
                m_strSelectedDownLoadMode = ConfigurationManager.RUN_OLDER_CODE;

                if (string.IsNullOrEmpty(m_strSelectedDownLoadMode))
                {
                    m_strSelectedDownLoadMode = "Multi User BackUp";
                }



                if (m_strSelectedDownLoadMode.Equals("Single User BackUp"))
                {
                    LoadControllProfile();
                }
                else if (m_strSelectedDownLoadMode.Equals("Multi User BackUp"))
                {

                    LoadMultiUserControllProfile();
                }
                else
                {
                    toolStripBtn_CreateProfile.Enabled = false;
                    toolStripBtn_Backup.Enabled = true;
                    toolStripBtn_History.Enabled = false;
                    profileToolStripMenuItem1.Enabled = false;
                    backupToolStripMenuItem.Enabled = true;
                    historyToolStripMenuItem.Enabled = false;
                    toolStripButton_Home.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:backupToolStripMenuItem_Click--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // The stored backup type picks the purchase link: MULTI_USER uses BUYLINK, and every
            // other value uses the single-user link, both opened in Internet Explorer.
            BACKUP_TYPE p_objBackUpType = ObjectHolder.m_objBackUpTypeHolder;
            switch (p_objBackUpType)
            {
                case BACKUP_TYPE.MULTI_USER: System.Diagnostics.Process.Start("IExplore.exe", ConfigurationManager.BUYLINK); break;
                default: System.Diagnostics.Process.Start("IExplore.exe", ConfigurationManager.BUYLINK_FOR_SINGLEUSER); break;
            }
        }

        private void helpContentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string filePath = Application.StartupPath.ToString();
                // Help.chm is preferred when both files exist; if neither is in the startup folder
                // nothing happens and nothing is logged.
                if (File.Exists(filePath + "\\Help.chm"))
                {
                    filePath += "\\Help.chm";
                    OpenWithShell(filePath);
                }
                else if (File.Exists(filePath + "\\Help.pdf"))
                {
                    filePath += "\\Help.pdf";
                    OpenWithShell(filePath);
                }
               
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:helpContentsToolStripMenuItem_Click--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                toolStripBtn_CreateProfile.Enabled = true;
                toolStripBtn_Backup.Enabled = true;
                toolStripBtn_History.Enabled = true;
                profileToolStripMenuItem1.Enabled = true;
                historyToolStripMenuItem.Enabled = true;
                toolStripButton_Home.Enabled = true;
                // The hidden Start button runs the same mode dispatch as AfterBackUpClick, with
                // exact, case-sensitive comparison.
                m_strSelectedDownLoadMode = ConfigurationManager.RUN_OLDER_CODE;

                if (string.IsNullOrEmpty(m_strSelectedDownLoadMode))
                {
                    m_strSelectedDownLoadMode = "Multi User BackUp";
                }



                if (m_strSelectedDownLoadMode.Equals("Single User BackUp"))
                {
                    LoadControllProfile();
                }
                else if (m_strSelectedDownLoadMode.Equals("Multi User BackUp"))
                {

                    LoadMultiUserControllProfile();
                }
                else
                {
                    toolStripBtn_CreateProfile.Enabled = false;
                    toolStripBtn_Backup.Enabled = true;
                    toolStripBtn_History.Enabled = false;
                    profileToolStripMenuItem1.Enabled = false;
                    backupToolStripMenuItem.Enabled = true;
                    historyToolStripMenuItem.Enabled = false;
                    toolStripButton_Home.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogManager.Error("FrmMain:btnStart_Click--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }
    }
}
