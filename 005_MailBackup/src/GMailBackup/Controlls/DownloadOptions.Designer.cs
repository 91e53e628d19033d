namespace GMailBackup.Controlls
{
    partial class DownloadOptions
    {
        private void InitializeComponent()
        {
            this.panelHeader = new System.Windows.Forms.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.grpCategory = new System.Windows.Forms.GroupBox();
            this.chkEmails = new System.Windows.Forms.CheckBox();
            this.chkContacts = new System.Windows.Forms.CheckBox();
            this.chkCalendar = new System.Windows.Forms.CheckBox();
            this.chkDocuments = new System.Windows.Forms.CheckBox();
            this.chkRevisions = new System.Windows.Forms.CheckBox();
            this.grpFormat = new System.Windows.Forms.GroupBox();
            this.rbtnEML = new System.Windows.Forms.RadioButton();
            this.rbtnPST = new System.Windows.Forms.RadioButton();
            this.rbtnMBOX = new System.Windows.Forms.RadioButton();
            this.lblDestination = new System.Windows.Forms.Label();
            this.txtDestination = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkDateFilter = new System.Windows.Forms.CheckBox();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.lblTo = new System.Windows.Forms.Label();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.chkDelete = new System.Windows.Forms.CheckBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.panelHeader.SuspendLayout();
            this.grpCategory.SuspendLayout();
            this.grpFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.BackgroundImage = global::GMailBackup.Properties.Resources.sectionheader;
            this.panelHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelHeader.Controls.Add(this.lblHeader);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Size = new System.Drawing.Size(700, 31);
            this.lblHeader.AutoSize = true;
            this.lblHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblHeader.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Location = new System.Drawing.Point(7, 8);
            this.lblHeader.Text = "Download Options";
            // 
            // grpCategory
            // 
            this.grpCategory.Controls.AddRange(new System.Windows.Forms.Control[] { this.chkEmails, this.chkContacts, this.chkCalendar, this.chkDocuments, this.chkRevisions });
            this.grpCategory.Location = new System.Drawing.Point(20, 45);
            this.grpCategory.Size = new System.Drawing.Size(300, 165);
            this.grpCategory.Text = "Select Category";
            this.chkEmails.AutoSize = true;
            this.chkEmails.Checked = true;
            this.chkEmails.Location = new System.Drawing.Point(15, 25);
            this.chkEmails.Text = "Emails";
            this.chkContacts.AutoSize = true;
            this.chkContacts.Location = new System.Drawing.Point(15, 52);
            this.chkContacts.Text = "Contacts";
            this.chkCalendar.AutoSize = true;
            this.chkCalendar.Location = new System.Drawing.Point(15, 79);
            this.chkCalendar.Text = "Calendars";
            this.chkDocuments.AutoSize = true;
            this.chkDocuments.Location = new System.Drawing.Point(15, 106);
            this.chkDocuments.Text = "Documents";
            this.chkDocuments.CheckedChanged += new System.EventHandler(this.Options_CheckedChanged);
            this.chkRevisions.AutoSize = true;
            this.chkRevisions.Enabled = false;
            this.chkRevisions.Location = new System.Drawing.Point(35, 133);
            this.chkRevisions.Text = "With document revisions";
            // 
            // grpFormat
            // 
            this.grpFormat.Controls.AddRange(new System.Windows.Forms.Control[] { this.rbtnEML, this.rbtnPST, this.rbtnMBOX });
            this.grpFormat.Location = new System.Drawing.Point(340, 45);
            this.grpFormat.Size = new System.Drawing.Size(300, 110);
            this.grpFormat.Text = "Mail format";
            this.rbtnEML.AutoSize = true;
            this.rbtnEML.Checked = true;
            this.rbtnEML.Location = new System.Drawing.Point(15, 25);
            this.rbtnEML.Text = "EML (one file per mail)";
            this.rbtnPST.AutoSize = true;
            this.rbtnPST.Location = new System.Drawing.Point(15, 52);
            this.rbtnPST.Text = "PST (Outlook)";
            this.rbtnMBOX.AutoSize = true;
            this.rbtnMBOX.Location = new System.Drawing.Point(15, 79);
            this.rbtnMBOX.Text = "MBOX";
            // 
            // destination, dates, delete, start
            // 
            this.lblDestination.AutoSize = true;
            this.lblDestination.Location = new System.Drawing.Point(20, 228);
            this.lblDestination.Text = "Destination folder *";
            this.txtDestination.Location = new System.Drawing.Point(170, 225);
            this.txtDestination.Size = new System.Drawing.Size(410, 20);
            this.btnBrowse.Location = new System.Drawing.Point(590, 223);
            this.btnBrowse.Size = new System.Drawing.Size(50, 24);
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            this.chkDateFilter.AutoSize = true;
            this.chkDateFilter.Location = new System.Drawing.Point(20, 265);
            this.chkDateFilter.Text = "Only mails from";
            this.chkDateFilter.CheckedChanged += new System.EventHandler(this.Options_CheckedChanged);
            this.dtpFrom.Enabled = false;
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFrom.Location = new System.Drawing.Point(170, 262);
            this.dtpFrom.Size = new System.Drawing.Size(120, 20);
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(305, 265);
            this.lblTo.Text = "to";
            this.dtpTo.Enabled = false;
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpTo.Location = new System.Drawing.Point(335, 262);
            this.dtpTo.Size = new System.Drawing.Size(120, 20);
            this.chkDelete.AutoSize = true;
            this.chkDelete.Location = new System.Drawing.Point(20, 300);
            this.chkDelete.Text = "Delete from server after download";
            this.btnStart.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnStart.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btnStart.Location = new System.Drawing.Point(270, 345);
            this.btnStart.Size = new System.Drawing.Size(140, 33);
            this.btnStart.Text = "Start Backup";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // DownloadOptions
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.grpCategory, this.grpFormat, this.lblDestination, this.txtDestination, this.btnBrowse,
                this.chkDateFilter, this.dtpFrom, this.lblTo, this.dtpTo, this.chkDelete, this.btnStart, this.panelHeader });
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "DownloadOptions";
            this.Size = new System.Drawing.Size(700, 400);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.grpCategory.ResumeLayout(false);
            this.grpCategory.PerformLayout();
            this.grpFormat.ResumeLayout(false);
            this.grpFormat.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.GroupBox grpCategory;
        internal System.Windows.Forms.CheckBox chkEmails;
        internal System.Windows.Forms.CheckBox chkContacts;
        internal System.Windows.Forms.CheckBox chkCalendar;
        internal System.Windows.Forms.CheckBox chkDocuments;
        internal System.Windows.Forms.CheckBox chkRevisions;
        private System.Windows.Forms.GroupBox grpFormat;
        internal System.Windows.Forms.RadioButton rbtnEML;
        internal System.Windows.Forms.RadioButton rbtnPST;
        internal System.Windows.Forms.RadioButton rbtnMBOX;
        private System.Windows.Forms.Label lblDestination;
        internal System.Windows.Forms.TextBox txtDestination;
        private System.Windows.Forms.Button btnBrowse;
        internal System.Windows.Forms.CheckBox chkDateFilter;
        internal System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.Label lblTo;
        internal System.Windows.Forms.DateTimePicker dtpTo;
        internal System.Windows.Forms.CheckBox chkDelete;
        internal System.Windows.Forms.Button btnStart;
    }
}
