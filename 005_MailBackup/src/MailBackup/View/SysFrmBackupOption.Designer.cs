namespace MailBackup.View
{
    partial class SysFrmBackupOption
    {
        private DevComponents.DotNetBar.Controls.CheckBoxX rbtnICS;

        #region Component Designer generated code

        /// <summary>
        /// Builds the controls: an Options tab (folder tree, format, naming, destination,
        /// categories, incremental) and a Filters tab (time interval), with Start below.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Drawing.Color l_TextColor = System.Drawing.Color.FromArgb(92, 92, 92);
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.stcOptionFilter = new DevComponents.DotNetBar.SuperTabControl();
            this.superTabControlPanelOptions = new DevComponents.DotNetBar.SuperTabControlPanel();
            this.stiOptions = new DevComponents.DotNetBar.SuperTabItem();
            this.superTabControlPanelFilters = new DevComponents.DotNetBar.SuperTabControlPanel();
            this.stiFilters = new DevComponents.DotNetBar.SuperTabItem();
            this.pnlMainOptions = new System.Windows.Forms.Panel();
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlTable = new System.Windows.Forms.Panel();
            this.lblSelectFolders = new DevComponents.DotNetBar.LabelX();
            this.pnlFolder = new System.Windows.Forms.Panel();
            this.advTreeView = new DevComponents.AdvTree.AdvTree();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.Processing = new DevComponents.DotNetBar.Controls.CircularProgress();
            this.ImgList = new System.Windows.Forms.ImageList(this.components);
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lblSelectFormat = new DevComponents.DotNetBar.LabelX();
            this.panelEmailFormat1 = new System.Windows.Forms.Panel();
            this.cmbSelect_EmailFormat = new System.Windows.Forms.ComboBox();
            this.checkBox_outlookmust = new System.Windows.Forms.CheckBox();
            this.checkBox1_SaveAttachmentOnDisk = new System.Windows.Forms.CheckBox();
            this.checkBox_SaveAttachmentOnDisk = new System.Windows.Forms.CheckBox();
            this.lbl_OutlookMust = new System.Windows.Forms.Label();
            this.pnlExportType = new System.Windows.Forms.Panel();
            this.rbtnPst = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.rbtnPdf = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.rbtnMbox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.rbtnEML = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.rbtnMsg = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.rbtnICS = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lbl_NamingConvention = new System.Windows.Forms.Label();
            this.cmb_NamingConvention = new System.Windows.Forms.ComboBox();
            this.lblSelectDestination = new DevComponents.DotNetBar.LabelX();
            this.pnlDestinationPath = new System.Windows.Forms.Panel();
            this.tlpDestinationPath = new System.Windows.Forms.TableLayoutPanel();
            this.txtDestinationPath = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.pnlBrowse = new System.Windows.Forms.Panel();
            this.btnBrowse = new MailBackup.View.SysControls.SysButton();
            this.panel8 = new System.Windows.Forms.Panel();
            this.btnApplyFilter = new System.Windows.Forms.Button();
            this.btnDeleteAfterDownload = new System.Windows.Forms.Button();
            this.lblSelectCategory = new DevComponents.DotNetBar.LabelX();
            this.pnlSelectCategory = new System.Windows.Forms.Panel();
            this.btnMails = new System.Windows.Forms.Button();
            this.btnContacts = new System.Windows.Forms.Button();
            this.btnCalendar = new System.Windows.Forms.Button();
            this.btnDocument = new System.Windows.Forms.Button();
            this.lblNoteSelectCategory = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblNoteContactselect = new System.Windows.Forms.Label();
            this.lblNoteCalendarSelect = new System.Windows.Forms.Label();
            this.panel_Incremental = new System.Windows.Forms.Panel();
            this.btn_IncreBackup = new System.Windows.Forms.Button();
            this.lbl_IncreBackup = new System.Windows.Forms.Label();
            this.pnlMainFilters = new System.Windows.Forms.Panel();
            this.tlpFilters = new System.Windows.Forms.TableLayoutPanel();
            this.btnDateFilters = new DevComponents.DotNetBar.LabelX();
            this.pnlTimeIntervals = new System.Windows.Forms.Panel();
            this.btnTimeInterval = new System.Windows.Forms.Button();
            this.pnlDateFilter = new System.Windows.Forms.Panel();
            this.pnlDateControls = new System.Windows.Forms.Panel();
            this.lblFrom = new System.Windows.Forms.Label();
            this.dateTimeFrom = new System.Windows.Forms.DateTimePicker();
            this.lblTo = new System.Windows.Forms.Label();
            this.dateTimeTo = new System.Windows.Forms.DateTimePicker();
            this.pnlStart = new System.Windows.Forms.Panel();
            this.btnStart = new MailBackup.View.SysControls.SysButton();
            this.tlpMain.SuspendLayout();
            this.stcOptionFilter.SuspendLayout();
            this.superTabControlPanelOptions.SuspendLayout();
            this.superTabControlPanelFilters.SuspendLayout();
            this.pnlMainOptions.SuspendLayout();
            this.tableMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlTable.SuspendLayout();
            this.pnlFolder.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.panelEmailFormat1.SuspendLayout();
            this.pnlExportType.SuspendLayout();
            this.pnlDestinationPath.SuspendLayout();
            this.tlpDestinationPath.SuspendLayout();
            this.pnlBrowse.SuspendLayout();
            this.panel8.SuspendLayout();
            this.pnlSelectCategory.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel_Incremental.SuspendLayout();
            this.pnlMainFilters.SuspendLayout();
            this.tlpFilters.SuspendLayout();
            this.pnlTimeIntervals.SuspendLayout();
            this.pnlDateFilter.SuspendLayout();
            this.pnlDateControls.SuspendLayout();
            this.pnlStart.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.stcOptionFilter, 0, 0);
            this.tlpMain.Controls.Add(this.pnlStart, 0, 1);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 2;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpMain.TabIndex = 0;
            // 
            // stcOptionFilter: tab 0 is Options, tab 1 is Filters
            // 
            this.stcOptionFilter.Controls.Add(this.superTabControlPanelOptions);
            this.stcOptionFilter.Controls.Add(this.superTabControlPanelFilters);
            this.stcOptionFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stcOptionFilter.Name = "stcOptionFilter";
            this.stcOptionFilter.TabIndex = 0;
            // 
            // superTabControlPanelOptions / stiOptions
            // 
            this.superTabControlPanelOptions.BackColor = System.Drawing.Color.White;
            this.superTabControlPanelOptions.Controls.Add(this.pnlMainOptions);
            this.superTabControlPanelOptions.Name = "superTabControlPanelOptions";
            this.superTabControlPanelOptions.TabItem = this.stiOptions;
            this.stiOptions.AttachedControl = this.superTabControlPanelOptions;
            this.stiOptions.Text = "Options";
            // 
            // superTabControlPanelFilters / stiFilters (enabled by Apply Filter)
            // 
            this.superTabControlPanelFilters.BackColor = System.Drawing.Color.White;
            this.superTabControlPanelFilters.Controls.Add(this.pnlMainFilters);
            this.superTabControlPanelFilters.Name = "superTabControlPanelFilters";
            this.superTabControlPanelFilters.TabItem = this.stiFilters;
            this.stiFilters.AttachedControl = this.superTabControlPanelFilters;
            this.stiFilters.Text = "Filters";
            this.stiFilters.Enabled = false;
            // 
            // pnlMainOptions
            // 
            this.pnlMainOptions.Controls.Add(this.tableMain);
            this.pnlMainOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMainOptions.Name = "pnlMainOptions";
            this.pnlMainOptions.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMainOptions_Paint);
            // 
            // tableMain: row 0 folders and options, rows 1-4 categories, row 5 incremental
            // 
            this.tableMain.ColumnCount = 1;
            this.tableMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableMain.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableMain.Controls.Add(this.lblSelectCategory, 0, 1);
            this.tableMain.Controls.Add(this.pnlSelectCategory, 0, 2);
            this.tableMain.Controls.Add(this.lblNoteSelectCategory, 0, 3);
            this.tableMain.Controls.Add(this.panel1, 0, 4);
            this.tableMain.Controls.Add(this.panel_Incremental, 0, 5);
            this.tableMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableMain.Name = "tableMain";
            this.tableMain.RowCount = 6;
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.tableMain.Paint += new System.Windows.Forms.PaintEventHandler(this.tableMain_Paint);
            // 
            // tableLayoutPanel1: folder tree on the left, format and destination on the right
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel1.Controls.Add(this.pnlTable, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlMain, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1_Paint);
            // 
            // pnlTable
            // 
            this.pnlTable.Controls.Add(this.pnlFolder);
            this.pnlTable.Controls.Add(this.lblSelectFolders);
            this.pnlTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTable.Name = "pnlTable";
            // 
            // lblSelectFolders
            // 
            this.lblSelectFolders.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSelectFolders.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblSelectFolders.ForeColor = l_TextColor;
            this.lblSelectFolders.Name = "lblSelectFolders";
            this.lblSelectFolders.Size = new System.Drawing.Size(300, 28);
            this.lblSelectFolders.Text = "Select Folders";
            // 
            // pnlFolder: the folder tree, with the progress indicator until the folder list comes
            // 
            this.pnlFolder.BackColor = System.Drawing.Color.White;
            this.pnlFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFolder.Controls.Add(this.Processing);
            this.pnlFolder.Controls.Add(this.advTreeView);
            this.pnlFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFolder.Name = "pnlFolder";
            this.pnlFolder.Size = new System.Drawing.Size(300, 260);
            // 
            // advTreeView
            // 
            this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            this.advTreeView.BackColor = System.Drawing.Color.White;
            this.advTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.advTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advTreeView.Name = "advTreeView";
            this.advTreeView.NodesConnector = this.nodeConnector1;
            this.advTreeView.TabIndex = 0;
            this.advTreeView.Visible = false;
            this.advTreeView.AfterCheck += new DevComponents.AdvTree.AdvTreeCellEventHandler(this.advTreeView_AfterCheck);
            this.advTreeView.NodeClick += new DevComponents.AdvTree.TreeNodeMouseEventHandler(this.advTreeView_NodeClick);
            // 
            // Processing
            // 
            this.Processing.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.Processing.Location = new System.Drawing.Point(90, 120);
            this.Processing.Name = "Processing";
            this.Processing.Size = new System.Drawing.Size(120, 16);
            this.Processing.Paint += new System.Windows.Forms.PaintEventHandler(this.Processing_Paint);
            // 
            // ImgList: blank placeholders; 3 and 4 are the tree's checked and unchecked boxes
            // 
            this.ImgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ImgList.ImageSize = new System.Drawing.Size(16, 16);
            this.ImgList.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.ImgList.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.ImgList.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.ImgList.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.ImgList.Images.Add(new System.Drawing.Bitmap(16, 16));
            // 
            // pnlMain
            // 
            this.pnlMain.AutoScroll = true;
            this.pnlMain.Controls.Add(this.lblSelectFormat);
            this.pnlMain.Controls.Add(this.panelEmailFormat1);
            this.pnlMain.Controls.Add(this.lblSelectDestination);
            this.pnlMain.Controls.Add(this.pnlDestinationPath);
            this.pnlMain.Controls.Add(this.panel8);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(470, 290);
            this.pnlMain.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMain_Paint);
            // 
            // lblSelectFormat
            // 
            this.lblSelectFormat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblSelectFormat.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblSelectFormat.ForeColor = l_TextColor;
            this.lblSelectFormat.Location = new System.Drawing.Point(0, 0);
            this.lblSelectFormat.Name = "lblSelectFormat";
            this.lblSelectFormat.Size = new System.Drawing.Size(470, 28);
            this.lblSelectFormat.Text = "Select Format";
            // 
            // panelEmailFormat1: format list, its options, and the naming convention
            // 
            this.panelEmailFormat1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panelEmailFormat1.Controls.Add(this.cmbSelect_EmailFormat);
            this.panelEmailFormat1.Controls.Add(this.checkBox_outlookmust);
            this.panelEmailFormat1.Controls.Add(this.checkBox1_SaveAttachmentOnDisk);
            this.panelEmailFormat1.Controls.Add(this.checkBox_SaveAttachmentOnDisk);
            this.panelEmailFormat1.Controls.Add(this.lbl_OutlookMust);
            this.panelEmailFormat1.Controls.Add(this.pnlExportType);
            this.panelEmailFormat1.Controls.Add(this.lbl_NamingConvention);
            this.panelEmailFormat1.Controls.Add(this.cmb_NamingConvention);
            this.panelEmailFormat1.Location = new System.Drawing.Point(0, 30);
            this.panelEmailFormat1.Name = "panelEmailFormat1";
            this.panelEmailFormat1.Size = new System.Drawing.Size(470, 118);
            this.panelEmailFormat1.Paint += new System.Windows.Forms.PaintEventHandler(this.panelEmailFormat1_Paint);
            // 
            // cmbSelect_EmailFormat: indexes PST, PDF, MBOX, EML, MSG, VCF, ICS
            // 
            this.cmbSelect_EmailFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSelect_EmailFormat.Items.AddRange(new object[] { "PST", "PDF", "MBOX", "EML", "MSG", "VCF (Contacts)", "ICS (Calendar)" });
            this.cmbSelect_EmailFormat.Location = new System.Drawing.Point(10, 4);
            this.cmbSelect_EmailFormat.Name = "cmbSelect_EmailFormat";
            this.cmbSelect_EmailFormat.Size = new System.Drawing.Size(160, 23);
            this.cmbSelect_EmailFormat.TabIndex = 0;
            this.cmbSelect_EmailFormat.SelectedIndexChanged += new System.EventHandler(this.cmbSelect_EmailFormat_SelectedIndexChanged);
            // 
            // checkBox_outlookmust (PST)
            // 
            this.checkBox_outlookmust.ForeColor = l_TextColor;
            this.checkBox_outlookmust.Location = new System.Drawing.Point(180, 4);
            this.checkBox_outlookmust.Name = "checkBox_outlookmust";
            this.checkBox_outlookmust.Size = new System.Drawing.Size(280, 24);
            this.checkBox_outlookmust.Text = "Outlook must";
            this.checkBox_outlookmust.Visible = false;
            this.checkBox_outlookmust.CheckedChanged += new System.EventHandler(this.checkBox_outlookmust_CheckedChanged);
            // 
            // checkBox1_SaveAttachmentOnDisk (PDF)
            // 
            this.checkBox1_SaveAttachmentOnDisk.ForeColor = l_TextColor;
            this.checkBox1_SaveAttachmentOnDisk.Location = new System.Drawing.Point(180, 4);
            this.checkBox1_SaveAttachmentOnDisk.Name = "checkBox1_SaveAttachmentOnDisk";
            this.checkBox1_SaveAttachmentOnDisk.Size = new System.Drawing.Size(280, 24);
            this.checkBox1_SaveAttachmentOnDisk.Text = "Save attachments on disk";
            this.checkBox1_SaveAttachmentOnDisk.Visible = false;
            this.checkBox1_SaveAttachmentOnDisk.CheckedChanged += new System.EventHandler(this.checkBox1_SaveAttachmentOnDisk_CheckedChanged);
            this.checkBox1_SaveAttachmentOnDisk.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged_1);
            // 
            // checkBox_SaveAttachmentOnDisk
            // 
            this.checkBox_SaveAttachmentOnDisk.ForeColor = l_TextColor;
            this.checkBox_SaveAttachmentOnDisk.Location = new System.Drawing.Point(180, 28);
            this.checkBox_SaveAttachmentOnDisk.Name = "checkBox_SaveAttachmentOnDisk";
            this.checkBox_SaveAttachmentOnDisk.Size = new System.Drawing.Size(280, 24);
            this.checkBox_SaveAttachmentOnDisk.Text = "Save attachments on disk";
            this.checkBox_SaveAttachmentOnDisk.Visible = false;
            this.checkBox_SaveAttachmentOnDisk.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // lbl_OutlookMust (PST)
            // 
            this.lbl_OutlookMust.ForeColor = l_TextColor;
            this.lbl_OutlookMust.Location = new System.Drawing.Point(180, 30);
            this.lbl_OutlookMust.Name = "lbl_OutlookMust";
            this.lbl_OutlookMust.Size = new System.Drawing.Size(280, 20);
            this.lbl_OutlookMust.Text = "Outlook must be installed to write PST.";
            this.lbl_OutlookMust.Visible = false;
            this.lbl_OutlookMust.Click += new System.EventHandler(this.lbl_OutlookMust_Click);
            // 
            // pnlExportType: the chosen format, shown as radio-style boxes that the list sets
            // 
            this.pnlExportType.Controls.Add(this.rbtnPst);
            this.pnlExportType.Controls.Add(this.rbtnPdf);
            this.pnlExportType.Controls.Add(this.rbtnMbox);
            this.pnlExportType.Controls.Add(this.rbtnEML);
            this.pnlExportType.Controls.Add(this.rbtnMsg);
            this.pnlExportType.Controls.Add(this.rbtnICS);
            this.pnlExportType.Enabled = false;
            this.pnlExportType.Location = new System.Drawing.Point(10, 54);
            this.pnlExportType.Name = "pnlExportType";
            this.pnlExportType.Size = new System.Drawing.Size(450, 26);
            // 
            // rbtnPst
            // 
            this.rbtnPst.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbtnPst.Location = new System.Drawing.Point(0, 0);
            this.rbtnPst.Name = "rbtnPst";
            this.rbtnPst.Size = new System.Drawing.Size(72, 24);
            this.rbtnPst.Text = "PST";
            this.rbtnPst.CheckedChanged += new System.EventHandler(this.rbtnPst_CheckedChanged);
            this.rbtnPst.Paint += new System.Windows.Forms.PaintEventHandler(this.rbtnPst_Paint);
            // 
            // rbtnPdf
            // 
            this.rbtnPdf.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbtnPdf.Location = new System.Drawing.Point(74, 0);
            this.rbtnPdf.Name = "rbtnPdf";
            this.rbtnPdf.Size = new System.Drawing.Size(72, 24);
            this.rbtnPdf.Text = "PDF";
            this.rbtnPdf.CheckedChanged += new System.EventHandler(this.rbtnPdf_CheckedChanged);
            this.rbtnPdf.Paint += new System.Windows.Forms.PaintEventHandler(this.rbtnPdf_Paint);
            // 
            // rbtnMbox
            // 
            this.rbtnMbox.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbtnMbox.Location = new System.Drawing.Point(148, 0);
            this.rbtnMbox.Name = "rbtnMbox";
            this.rbtnMbox.Size = new System.Drawing.Size(72, 24);
            this.rbtnMbox.Text = "MBOX";
            this.rbtnMbox.CheckedChanged += new System.EventHandler(this.rbtnMbox_CheckedChanged);
            this.rbtnMbox.Paint += new System.Windows.Forms.PaintEventHandler(this.rbtnMbox_Paint);
            // 
            // rbtnEML
            // 
            this.rbtnEML.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbtnEML.Location = new System.Drawing.Point(222, 0);
            this.rbtnEML.Name = "rbtnEML";
            this.rbtnEML.Size = new System.Drawing.Size(72, 24);
            this.rbtnEML.Text = "EML";
            this.rbtnEML.CheckedChanged += new System.EventHandler(this.rbtnEML_CheckedChanged);
            this.rbtnEML.Paint += new System.Windows.Forms.PaintEventHandler(this.rbtnEML_Paint);
            // 
            // rbtnMsg
            // 
            this.rbtnMsg.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbtnMsg.Location = new System.Drawing.Point(296, 0);
            this.rbtnMsg.Name = "rbtnMsg";
            this.rbtnMsg.Size = new System.Drawing.Size(72, 24);
            this.rbtnMsg.Text = "MSG";
            this.rbtnMsg.CheckedChanged += new System.EventHandler(this.rbtnMsg_CheckedChanged);
            this.rbtnMsg.Paint += new System.Windows.Forms.PaintEventHandler(this.rbtnMsg_Paint);
            // 
            // rbtnICS
            // 
            this.rbtnICS.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
            this.rbtnICS.Location = new System.Drawing.Point(370, 0);
            this.rbtnICS.Name = "rbtnICS";
            this.rbtnICS.Size = new System.Drawing.Size(72, 24);
            this.rbtnICS.Text = "ICS";
            this.rbtnICS.CheckedChanged += new System.EventHandler(this.rbtnICS_CheckedChanged);
            this.rbtnICS.Paint += new System.Windows.Forms.PaintEventHandler(this.rbtnICS_Paint);
            this.rbtnICS.Paint += new System.Windows.Forms.PaintEventHandler(this.rbtnICS_Paint_1);
            // 
            // lbl_NamingConvention / cmb_NamingConvention: indexes 0-15 as the writer reads them
            // 
            this.lbl_NamingConvention.ForeColor = l_TextColor;
            this.lbl_NamingConvention.Location = new System.Drawing.Point(10, 90);
            this.lbl_NamingConvention.Name = "lbl_NamingConvention";
            this.lbl_NamingConvention.Size = new System.Drawing.Size(120, 20);
            this.lbl_NamingConvention.Text = "Naming Convention";
            this.cmb_NamingConvention.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cmb_NamingConvention.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_NamingConvention.Items.AddRange(new object[] {
            "Subject",
            "Subject_DD_MM_YYYY",
            "From_Subject_YYYY_MM_DD",
            "DD_MM_YYYY_From_Subject",
            "YYYY_MM_DD_From_Subject",
            "MM_DD_YYYY_Subject_From",
            "YYYY_MM_DD_Subject",
            "Subject_DD_MM_YYYY_HH_MM_SS",
            "From_Subject_YYYY_MM_DD_HH_MM_SS",
            "DD_MM_YYYY_HH_MM_SS_From_Subject",
            "YYYY_MM_DD_HH_MM_SS_From_Subject",
            "MM_DD_YYYY_HH_MM_SS_Subject_From",
            "YYYY_MM_DD_HH_MM_SS_Subject",
            "MD5 Hash",
            "From_To_Cc",
            "Auto Increment"});
            this.cmb_NamingConvention.Location = new System.Drawing.Point(135, 86);
            this.cmb_NamingConvention.Name = "cmb_NamingConvention";
            this.cmb_NamingConvention.Size = new System.Drawing.Size(325, 23);
            this.cmb_NamingConvention.TabIndex = 1;
            this.cmb_NamingConvention.SelectedIndexChanged += new System.EventHandler(this.cmb_NamingConvention_SelectedIndexChanged);
            // 
            // lblSelectDestination
            // 
            this.lblSelectDestination.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblSelectDestination.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblSelectDestination.ForeColor = l_TextColor;
            this.lblSelectDestination.Location = new System.Drawing.Point(0, 150);
            this.lblSelectDestination.Name = "lblSelectDestination";
            this.lblSelectDestination.Size = new System.Drawing.Size(470, 28);
            this.lblSelectDestination.Text = "Select Destination";
            // 
            // pnlDestinationPath: path box and Browse
            // 
            this.pnlDestinationPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlDestinationPath.Controls.Add(this.tlpDestinationPath);
            this.pnlDestinationPath.Location = new System.Drawing.Point(0, 180);
            this.pnlDestinationPath.Name = "pnlDestinationPath";
            this.pnlDestinationPath.Size = new System.Drawing.Size(470, 34);
            this.tlpDestinationPath.ColumnCount = 2;
            this.tlpDestinationPath.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDestinationPath.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlpDestinationPath.Controls.Add(this.txtDestinationPath, 0, 0);
            this.tlpDestinationPath.Controls.Add(this.pnlBrowse, 1, 0);
            this.tlpDestinationPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpDestinationPath.Name = "tlpDestinationPath";
            this.tlpDestinationPath.RowCount = 1;
            this.tlpDestinationPath.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.txtDestinationPath.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDestinationPath.Name = "txtDestinationPath";
            this.txtDestinationPath.TabIndex = 2;
            this.pnlBrowse.Controls.Add(this.btnBrowse);
            this.pnlBrowse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBrowse.Name = "pnlBrowse";
            this.btnBrowse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowse.ForeColor = l_TextColor;
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            this.btnBrowse.MouseEnter += new System.EventHandler(this.btnBrowse_MouseEnter);
            this.btnBrowse.MouseLeave += new System.EventHandler(this.btnBrowse_MouseLeave);
            // 
            // panel8: Apply Filter and Delete After Download toggles
            // 
            this.panel8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel8.Controls.Add(this.btnApplyFilter);
            this.panel8.Controls.Add(this.btnDeleteAfterDownload);
            this.panel8.Location = new System.Drawing.Point(0, 222);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(470, 40);
            this.SetToggleButton(this.btnApplyFilter, "btnApplyFilter", "Apply Filter", new System.Drawing.Point(10, 4), 150, Common.Constants.ProductBtnUncheckedImage);
            this.btnApplyFilter.Click += new System.EventHandler(this.btnApplyFilter_Click);
            this.btnApplyFilter.MouseEnter += new System.EventHandler(this.btnApplyFilter_MouseEnter);
            this.btnApplyFilter.MouseLeave += new System.EventHandler(this.btnApplyFilter_MouseLeave);
            this.SetToggleButton(this.btnDeleteAfterDownload, "btnDeleteAfterDownload", "Delete After Download", new System.Drawing.Point(170, 4), 240, Common.Constants.ProductBtnUncheckedImage);
            this.btnDeleteAfterDownload.Click += new System.EventHandler(this.btnDeleteAfterDownload_Click);
            this.btnDeleteAfterDownload.MouseEnter += new System.EventHandler(this.btnDeleteAfterDownload_MouseEnter);
            this.btnDeleteAfterDownload.MouseLeave += new System.EventHandler(this.btnDeleteAfterDownload_MouseLeave);
            // 
            // lblSelectCategory
            // 
            this.lblSelectCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSelectCategory.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblSelectCategory.ForeColor = l_TextColor;
            this.lblSelectCategory.Name = "lblSelectCategory";
            this.lblSelectCategory.Text = "Select Category";
            // 
            // pnlSelectCategory: the item types, all selected at load
            // 
            this.pnlSelectCategory.Controls.Add(this.btnMails);
            this.pnlSelectCategory.Controls.Add(this.btnContacts);
            this.pnlSelectCategory.Controls.Add(this.btnCalendar);
            this.pnlSelectCategory.Controls.Add(this.btnDocument);
            this.pnlSelectCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSelectCategory.Name = "pnlSelectCategory";
            this.pnlSelectCategory.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSelectCategory_Paint);
            this.SetToggleButton(this.btnMails, "btnMails", "Emails", new System.Drawing.Point(10, 4), 130, Common.Constants.ActiveCheckBoxImage);
            this.btnMails.Click += new System.EventHandler(this.btnMails_Click);
            this.btnMails.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnMails_KeyPress);
            this.btnMails.MouseEnter += new System.EventHandler(this.btnMails_MouseEnter);
            this.btnMails.MouseLeave += new System.EventHandler(this.btnMails_MouseLeave);
            this.SetToggleButton(this.btnContacts, "btnContacts", "Contacts", new System.Drawing.Point(150, 4), 130, Common.Constants.ActiveCheckBoxImage);
            this.btnContacts.Click += new System.EventHandler(this.btnContacts_Click);
            this.btnContacts.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.btnContacts_KeyPress);
            this.btnContacts.MouseEnter += new System.EventHandler(this.btnContacts_MouseEnter);
            this.btnContacts.MouseLeave += new System.EventHandler(this.btnContacts_MouseLeave);
            this.SetToggleButton(this.btnCalendar, "btnCalendar", "Calendars", new System.Drawing.Point(290, 4), 130, Common.Constants.ActiveCheckBoxImage);
            this.btnCalendar.Click += new System.EventHandler(this.btnCalendar_Click);
            this.btnCalendar.MouseClick += new System.Windows.Forms.MouseEventHandler(this.btnCalendar_MouseClick);
            this.btnCalendar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnCalendar_MouseUp);
            this.btnCalendar.MouseEnter += new System.EventHandler(this.btnCalendar_MouseEnter);
            this.btnCalendar.MouseLeave += new System.EventHandler(this.btnCalendar_MouseLeave);
            this.SetToggleButton(this.btnDocument, "btnDocument", "Documents", new System.Drawing.Point(430, 4), 130, Common.Constants.ActiveCheckBoxImage);
            this.btnDocument.Click += new System.EventHandler(this.btnDocument_Click);
            this.btnDocument.MouseEnter += new System.EventHandler(this.btnDocument_MouseEnter);
            this.btnDocument.MouseLeave += new System.EventHandler(this.btnDocument_MouseLeave);
            // 
            // lblNoteSelectCategory, panel1 (VCF / ICS notes)
            // 
            this.lblNoteSelectCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNoteSelectCategory.ForeColor = l_TextColor;
            this.lblNoteSelectCategory.Name = "lblNoteSelectCategory";
            this.lblNoteSelectCategory.Text = "Note: select the item types to back up.";
            this.panel1.Controls.Add(this.lblNoteContactselect);
            this.panel1.Controls.Add(this.lblNoteCalendarSelect);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.lblNoteContactselect.ForeColor = l_TextColor;
            this.lblNoteContactselect.Location = new System.Drawing.Point(0, 0);
            this.lblNoteContactselect.Name = "lblNoteContactselect";
            this.lblNoteContactselect.Size = new System.Drawing.Size(600, 20);
            this.lblNoteContactselect.Text = "Note: VCF saves contacts only.";
            this.lblNoteContactselect.Visible = false;
            this.lblNoteCalendarSelect.ForeColor = l_TextColor;
            this.lblNoteCalendarSelect.Location = new System.Drawing.Point(0, 0);
            this.lblNoteCalendarSelect.Name = "lblNoteCalendarSelect";
            this.lblNoteCalendarSelect.Size = new System.Drawing.Size(600, 20);
            this.lblNoteCalendarSelect.Text = "Note: ICS saves calendars only.";
            this.lblNoteCalendarSelect.Visible = false;
            this.lblNoteCalendarSelect.Click += new System.EventHandler(this.lblNoteCalendarSelect_Click);
            // 
            // panel_Incremental: Tag holds whether incremental backup is on
            // 
            this.panel_Incremental.Controls.Add(this.btn_IncreBackup);
            this.panel_Incremental.Controls.Add(this.lbl_IncreBackup);
            this.panel_Incremental.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Incremental.Name = "panel_Incremental";
            this.SetToggleButton(this.btn_IncreBackup, "btn_IncreBackup", "Incremental Backup", new System.Drawing.Point(10, 4), 180, Common.Constants.ProductBtnUncheckedImage);
            this.btn_IncreBackup.Tag = false;
            this.btn_IncreBackup.Click += new System.EventHandler(this.btn_IncreBackup_Click);
            this.btn_IncreBackup.MouseEnter += new System.EventHandler(this.btn_IncreBackup_MouseEnter);
            this.btn_IncreBackup.MouseLeave += new System.EventHandler(this.btn_IncreBackup_MouseLeave);
            this.lbl_IncreBackup.ForeColor = l_TextColor;
            this.lbl_IncreBackup.Location = new System.Drawing.Point(200, 12);
            this.lbl_IncreBackup.Name = "lbl_IncreBackup";
            this.lbl_IncreBackup.Size = new System.Drawing.Size(500, 20);
            this.lbl_IncreBackup.Text = "Only new items are backed up.";
            this.lbl_IncreBackup.Visible = false;
            // 
            // pnlMainFilters / tlpFilters: header, time interval toggle, From and To dates
            // 
            this.pnlMainFilters.Controls.Add(this.tlpFilters);
            this.pnlMainFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMainFilters.Name = "pnlMainFilters";
            this.pnlMainFilters.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMainFilters_Paint);
            this.tlpFilters.ColumnCount = 1;
            this.tlpFilters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpFilters.Controls.Add(this.btnDateFilters, 0, 0);
            this.tlpFilters.Controls.Add(this.pnlTimeIntervals, 0, 1);
            this.tlpFilters.Controls.Add(this.pnlDateFilter, 0, 2);
            this.tlpFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpFilters.Name = "tlpFilters";
            this.tlpFilters.RowCount = 3;
            this.tlpFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.tlpFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.btnDateFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnDateFilters.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnDateFilters.Name = "btnDateFilters";
            this.btnDateFilters.Text = "Filter Options";
            this.pnlTimeIntervals.Controls.Add(this.btnTimeInterval);
            this.pnlTimeIntervals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTimeIntervals.Name = "pnlTimeIntervals";
            this.SetToggleButton(this.btnTimeInterval, "btnTimeInterval", "Time Intervals", new System.Drawing.Point(10, 4), 180, Common.Constants.ProductBtnUncheckedImage);
            this.btnTimeInterval.Click += new System.EventHandler(this.btnTimeInterval_Click);
            this.pnlDateFilter.Controls.Add(this.pnlDateControls);
            this.pnlDateFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDateFilter.Name = "pnlDateFilter";
            this.pnlDateControls.Controls.Add(this.lblFrom);
            this.pnlDateControls.Controls.Add(this.dateTimeFrom);
            this.pnlDateControls.Controls.Add(this.lblTo);
            this.pnlDateControls.Controls.Add(this.dateTimeTo);
            this.pnlDateControls.Location = new System.Drawing.Point(10, 0);
            this.pnlDateControls.Name = "pnlDateControls";
            this.pnlDateControls.Size = new System.Drawing.Size(560, 40);
            this.lblFrom.Enabled = false;
            this.lblFrom.ForeColor = l_TextColor;
            this.lblFrom.Location = new System.Drawing.Point(0, 10);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(50, 20);
            this.lblFrom.Text = "From";
            this.dateTimeFrom.Enabled = false;
            this.dateTimeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimeFrom.Location = new System.Drawing.Point(55, 6);
            this.dateTimeFrom.Name = "dateTimeFrom";
            this.dateTimeFrom.Size = new System.Drawing.Size(200, 23);
            this.dateTimeFrom.MouseHover += new System.EventHandler(this.dateTimeFrom_MouseHover);
            this.lblTo.Enabled = false;
            this.lblTo.ForeColor = l_TextColor;
            this.lblTo.Location = new System.Drawing.Point(280, 10);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(40, 20);
            this.lblTo.Text = "To";
            this.dateTimeTo.Enabled = false;
            this.dateTimeTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimeTo.Location = new System.Drawing.Point(325, 6);
            this.dateTimeTo.Name = "dateTimeTo";
            this.dateTimeTo.Size = new System.Drawing.Size(200, 23);
            this.dateTimeTo.MouseHover += new System.EventHandler(this.dateTimeTo_MouseHover);
            // 
            // pnlStart
            // 
            this.pnlStart.Controls.Add(this.btnStart);
            this.pnlStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStart.Name = "pnlStart";
            this.pnlStart.Size = new System.Drawing.Size(814, 44);
            this.btnStart.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStart.ForeColor = l_TextColor;
            this.btnStart.Location = new System.Drawing.Point(664, 4);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(140, 36);
            this.btnStart.TabIndex = 10;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            this.btnStart.MouseEnter += new System.EventHandler(this.btnStart_MouseEnter);
            this.btnStart.MouseLeave += new System.EventHandler(this.btnStart_MouseLeave);
            // 
            // SysFrmBackupOption
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tlpMain);
            this.ForeColor = l_TextColor;
            this.Name = "SysFrmBackupOption";
            this.Size = new System.Drawing.Size(820, 540);
            this.Load += new System.EventHandler(this.SysFrmBackupOption_Load);
            this.pnlStart.ResumeLayout(false);
            this.pnlDateControls.ResumeLayout(false);
            this.pnlDateFilter.ResumeLayout(false);
            this.pnlTimeIntervals.ResumeLayout(false);
            this.tlpFilters.ResumeLayout(false);
            this.pnlMainFilters.ResumeLayout(false);
            this.panel_Incremental.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlSelectCategory.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.pnlBrowse.ResumeLayout(false);
            this.tlpDestinationPath.ResumeLayout(false);
            this.tlpDestinationPath.PerformLayout();
            this.pnlDestinationPath.ResumeLayout(false);
            this.pnlExportType.ResumeLayout(false);
            this.panelEmailFormat1.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.pnlFolder.ResumeLayout(false);
            this.pnlTable.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableMain.ResumeLayout(false);
            this.pnlMainOptions.ResumeLayout(false);
            this.superTabControlPanelFilters.ResumeLayout(false);
            this.superTabControlPanelOptions.ResumeLayout(false);
            this.stcOptionFilter.ResumeLayout(false);
            this.tlpMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A flat toggle button with its check image on the right, as SetButtonCheckedProperties
        /// and SetButtonUnCheckedProperties restyle it.
        /// </summary>
        private void SetToggleButton(System.Windows.Forms.Button p_Button, string p_Name, string p_Text, System.Drawing.Point p_Location, int p_Width, System.Drawing.Image p_Image)
        {
            p_Button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            p_Button.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(92, 92, 92);
            p_Button.ForeColor = System.Drawing.Color.FromArgb(92, 92, 92);
            p_Button.Image = p_Image;
            p_Button.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            p_Button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            p_Button.Location = p_Location;
            p_Button.Name = p_Name;
            p_Button.Size = new System.Drawing.Size(p_Width, 32);
            p_Button.Text = p_Text;
            p_Button.UseVisualStyleBackColor = true;
        }

        #endregion
    }
}
