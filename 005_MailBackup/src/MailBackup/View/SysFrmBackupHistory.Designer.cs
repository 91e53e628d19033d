namespace MailBackup.View
{
    partial class SysFrmBackupHistory
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.DataGridView dgvHistory;
        private SysNoHistory ctlNoHistory;
        private System.Windows.Forms.Button btnNewBackup;
        private System.Windows.Forms.Button btnResume;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Header, the history grid (or the no-history placeholder in its place), Resume and New
        /// Backup.
        /// </summary>
        private void InitializeComponent()
        {
            System.Drawing.Font l_Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblHeader = new System.Windows.Forms.Label();
            this.dgvHistory = new System.Windows.Forms.DataGridView();
            this.ctlNoHistory = new SysNoHistory();
            this.btnNewBackup = new System.Windows.Forms.Button();
            this.btnResume = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHistory)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHeader
            // 
            this.lblHeader.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold);
            this.lblHeader.ForeColor = System.Drawing.Color.FromArgb(92, 92, 92);
            this.lblHeader.Location = new System.Drawing.Point(20, 10);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(400, 28);
            this.lblHeader.Text = "Backup History";
            // 
            // dgvHistory
            // 
            string[] l_Columns = { "User", "Date", "Destination", "Progress", "Emails", "Calendars", "Contacts", "Documents" };
            foreach (string l_strColumn in l_Columns)
                this.dgvHistory.Columns.Add("col" + l_strColumn, l_strColumn);
            this.dgvHistory.AllowUserToAddRows = false;
            this.dgvHistory.AllowUserToDeleteRows = false;
            this.dgvHistory.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dgvHistory.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvHistory.BackgroundColor = System.Drawing.Color.White;
            this.dgvHistory.Location = new System.Drawing.Point(20, 45);
            this.dgvHistory.MultiSelect = false;
            this.dgvHistory.Name = "dgvHistory";
            this.dgvHistory.ReadOnly = true;
            this.dgvHistory.RowHeadersVisible = false;
            this.dgvHistory.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvHistory.Size = new System.Drawing.Size(804, 320);
            this.dgvHistory.TabIndex = 0;
            // 
            // ctlNoHistory
            // 
            this.ctlNoHistory.Location = new System.Drawing.Point(20, 45);
            this.ctlNoHistory.Name = "ctlNoHistory";
            this.ctlNoHistory.Size = new System.Drawing.Size(801, 128);
            this.ctlNoHistory.TabIndex = 1;
            this.ctlNoHistory.Visible = false;
            // 
            // btnNewBackup
            // 
            this.btnNewBackup.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnNewBackup.Font = l_Font;
            this.btnNewBackup.Location = new System.Drawing.Point(704, 380);
            this.btnNewBackup.Name = "btnNewBackup";
            this.btnNewBackup.Size = new System.Drawing.Size(120, 30);
            this.btnNewBackup.TabIndex = 2;
            this.btnNewBackup.Text = "New Backup";
            this.btnNewBackup.UseVisualStyleBackColor = true;
            this.btnNewBackup.Click += new System.EventHandler(this.btnNewBackup_Click);
            // 
            // btnResume
            // 
            this.btnResume.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnResume.Font = l_Font;
            this.btnResume.Location = new System.Drawing.Point(574, 380);
            this.btnResume.Name = "btnResume";
            this.btnResume.Size = new System.Drawing.Size(120, 30);
            this.btnResume.TabIndex = 3;
            this.btnResume.Text = "Resume";
            this.btnResume.UseVisualStyleBackColor = true;
            this.btnResume.Click += new System.EventHandler(this.btnResume_Click);
            // 
            // SysFrmBackupHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.dgvHistory);
            this.Controls.Add(this.ctlNoHistory);
            this.Controls.Add(this.btnNewBackup);
            this.Controls.Add(this.btnResume);
            this.Name = "SysFrmBackupHistory";
            this.Size = new System.Drawing.Size(844, 430);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHistory)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
